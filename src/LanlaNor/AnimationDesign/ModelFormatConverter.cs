/*
 * Writes one or more character holders to a Wavefront OBJ text file, then writes an MTL material
 * file and the texture images beside it. A first pass over each holder changes the model in place.
 * It can regroup polygons, applies the frame and up-axis transform and the scale to positions and
 * normals, and reverses the winding of polygons under frames that are not left-handed. The same
 * pass gathers points, normals, texture coordinates, used materials and groups into per-holder
 * lists. A second pass reads those lists back by holder index and writes v, vt, vn and f lines,
 * with running offsets so that face indices stay global and 1-based. A single CC3-style component
 * with stored index maps is written in its stored element order and split into group runs; every
 * other case uses a plain layout, and the OBJ writer is closed before the MTL file and the
 * textures are written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The ModelFormatConverter class converts the ThreeD object to target model formats
    /// such as OBJ. It builds on ModelDesigner.ModelFormatConverterTopLayer, whose readers and
    /// Collada classes it shares.
    /// </summary>
    public partial class ModelFormatConverter : ModelDesigner.ModelFormatConverterTopLayer
    {
        /// <summary>
        /// Exports every BaseCharacterHolder in characterHolders into one OBJ stream. When writer
        /// is null, a StreamWriter is opened on fileName here. In every case, fileName still names
        /// the MTL file and the folder that receives the textures. The method changes holders,
        /// frames, vertex data, polygon winding, material names and group names in place, so a
        /// caller that keeps using the model sees the transformed and renamed data. writerClosed is
        /// assigned only on the success path, right after the writer is closed.
        /// </summary>
        private void ExportToOBJ(
            ArrayList characterHolders, string fileName, StreamWriter writer, bool exportTexture, bool keepCurrentTexturesPath,
            bool exportNormal, bool exportVertexColor, float scale, bool regroupPolygonsByObjects, bool regroupPolygonsByMeshes, int upAxis, bool isCC3Style, out bool writerClosed)
        {
            // The CC3 layout is kept only for exactly one holder with exactly one component whose
            // isCC3StyleImport flag is set. Any other input forces the plain layout for the whole
            // export, including the header and footer comment lines.
            if (characterHolders.Count != 1 || ((BaseCharacterHolder)characterHolders[0]).components.Count != 1 || !((BaseComponent)((BaseCharacterHolder)characterHolders[0]).components[0]).isCC3StyleImport)
            {
                isCC3Style = false;
            }
            ArrayList mergeMeshes = new ArrayList(); // 保存ObjMesh顶点的ArrayList
            ArrayList pointNumberList = new ArrayList(); // 保存ObjMesh三角面数量的ArrayList
            ArrayList pointsList_VAG = new ArrayList(); // 保存ObjMesh贴图坐标的ArrayList
            ArrayList pointsList_VSG = new ArrayList(); // 保存ObjMesh法向量的ArrayList
            // These lists get one entry per holder, added in the same order at the end of the
            // first loop, and the writing loop reads them back by the same index. finalMaterials
            // works differently: it gathers distinct materials across all holders for the single
            // MTL file.
            ArrayList multipleMeshHolderList = new ArrayList();
            ArrayList mergePointTables = new ArrayList();
            ArrayList mergeMatList = new ArrayList();
            ArrayList finalMaterials = new ArrayList();
            foreach (BaseCharacterHolder characterHolder in characterHolders)
            {
                // With either regroup option, every polygon loses its current group holder and
                // gets a new one holding a single group, so any imported groups are dropped.
                // Object regrouping uses the holder's name and mesh regrouping uses the
                // component's Name.
                if (regroupPolygonsByObjects || regroupPolygonsByMeshes)
                {
                    foreach (BaseComponent mesh in characterHolder.components)
                    {
                        // A new group object is made per component even when regrouping by object,
                        // so a holder with two components gets two groups with the same name. The
                        // uniqueness pass further down sees them as two separate groups.
                        GeneralGroup group = new GeneralGroup(regroupPolygonsByObjects ? characterHolder.name : mesh.Name);
                        foreach (BasePolygon poly in mesh.ar_Polys)
                        {
                            poly.polygonGroupHolder = new GeneralGroupHolder();
                            poly.polygonGroupHolder.groups.Add(group);
                        }
                    }
                }

                // The base matrix is identity except M33 = -1, which mirrors Z: (1, 2, 3) maps to
                // (1, 2, -3). The explicit assignments restate identity for the rest of the upper
                // 3x3. X_UP and Z_UP replace it entirely with what GetConvertMatrix returns, and
                // any other upAxis value keeps the mirror.
                Matrix baseTransformation = Matrix.Identity;
                baseTransformation.M11 = 1.0f; baseTransformation.M12 = 0.0f; baseTransformation.M13 = 0.0f;
                baseTransformation.M21 = 0.0f; baseTransformation.M22 = 1.0f; baseTransformation.M23 = 0.0f;
                baseTransformation.M31 = 0.0f; baseTransformation.M32 = 0.0f; baseTransformation.M33 = -1.0f;
                if (upAxis == (int)ModelFormatConverter.UpAxisType.X_UP)
                {
                    baseTransformation = GetConvertMatrix(ModelFormatConverter.UpAxisType.X_UP);
                }
                else if (upAxis == (int)ModelFormatConverter.UpAxisType.Z_UP)
                {
                    baseTransformation = GetConvertMatrix(ModelFormatConverter.UpAxisType.Z_UP);
                }
                // The inverse is multiplied onto each frame's combined matrix, so under SlimDX's
                // row-vector convention it applies after the frame's own transform; the Z mirror
                // is its own inverse. The frames are changed in place, so a second export of the
                // same holder applies the correction again.
                Matrix reverseTransformation = Matrix.Invert(baseTransformation);
                foreach (FrameDerived frame in characterHolder.CharacterObject.allFrames)
                {
                    frame.CombinedTransformationMatrix *= reverseTransformation;
                }
                foreach (BaseComponent mesh in characterHolder.components)
                {
                    // Each position is moved by the combined matrix first and scaled second, so
                    // the scale also multiplies any translation. With scale 2, a vertex that lands
                    // at (0, 1, 0) is stored as (0, 2, 0).
                    foreach (BaseVertex vertex in mesh.ar_Vertexs)
                    {
                        mesh.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(mesh.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, mesh.frame.CombinedTransformationMatrix);
                        mesh.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX *= scale;
                        // Each smooth group of a vertex carries its own normal: group 0 is in
                        // smoothGroup0 and group i is in smoothGroupsExtended[i - 1].
                        // TransformNormal ignores translation, and NormalizeVector3 restores unit
                        // length, which a scaling matrix would otherwise change.
                        for (int i = 0; i < mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                        {
                            if (i == 0)
                            {
                                mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal =
                                    My3DUtil.NormalizeVector3(Vector3.TransformNormal(mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal, mesh.frame.CombinedTransformationMatrix));
                            }
                            else
                            {
                                mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal =
                                    My3DUtil.NormalizeVector3(Vector3.TransformNormal(mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal, mesh.frame.CombinedTransformationMatrix));
                            }
                        }
                    }
                    // When the combined matrix is not left-handed, each polygon keeps its first
                    // vertex and reverses the rest, so a, b, c, d becomes a, d, c, b. This flips
                    // the winding of every polygon in that component.
                    if (!My3DUtil.IsMatrixLeftHanded(mesh.frame.CombinedTransformationMatrix))
                    {
                        foreach (BasePolygon poly in mesh.ar_Polys)
                        {
                            ArrayList tempVertexBuild = new ArrayList();
                            BaseVertex[] tempVertexList = BasePolygon.GetVertexArray(poly);
                            tempVertexBuild.Add(tempVertexList[0]);
                            for (int i = tempVertexList.Length - 1; i > 0; i--)
                            {
                                tempVertexBuild.Add(tempVertexList[i]);
                            }
                            BasePolygon.AssignVertexs(poly, tempVertexBuild);
                        }
                    }
                }

                // Second stage for this holder: flatten all components into holder-wide lists.
                // Each vertex becomes one Point_OBJ, each of its smooth groups one normal entry,
                // and each attaching group one texture entry. Every entry's index is its position
                // in its own list, which is the zero-based OBJ index before maps and offsets.
                ArrayList tempPolygonList = new ArrayList();
                ArrayList tempPointsList = new ArrayList();
                ArrayList tempPointsList_VSG = new ArrayList();
                ArrayList tempPointsList_VAG = new ArrayList();
                Hashtable mergePointTable = new Hashtable();
                foreach (BaseComponent mesh in characterHolder.components)
                {
                    foreach (BasePolygon poly in mesh.ar_Polys)
                    {
                        tempPolygonList.Add(poly);
                    }
                    // pointTable is stored under the component and turns a component-local vertex
                    // index into the holder-wide point index. With a first component of 3 vertices
                    // and a second of 2, the tables are [0, 1, 2] and [3, 4]; faces use them to
                    // find their Point_OBJ.
                    int[] pointTable = new int[mesh.ar_Vertexs.Length];
                    mergePointTable[mesh] = pointTable;
                    for (int i = 0; i < mesh.ar_Vertexs.Length; i++)
                    {
                        BaseVertex vertex = mesh.ar_Vertexs[i];
                        Point_OBJ point = new Point_OBJ(vertex);
                        tempPointsList.Add(point);
                        point.index = tempPointsList.Count - 1;
                        pointTable[i] = point.index;
                        // A vertex with two smooth groups yields two normal entries with
                        // consecutive indices. vsgPoints[j] keeps the entry for group j, so that a
                        // face corner can later pick the group that contains its polygon.
                        point.vsgPoints = new Point_OBJ_VSG[mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups];
                        for (int j = 0; j < mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; j++)
                        {
                            Vector3 vsg;
                            if (j == 0)
                            {
                                vsg = mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal;
                            }
                            else
                            {
                                vsg = mesh.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j - 1].normal;
                            }
                            Point_OBJ_VSG pointVSG = new Point_OBJ_VSG(j, vsg);
                            tempPointsList_VSG.Add(pointVSG);
                            pointVSG.index = tempPointsList_VSG.Count - 1;
                            point.vsgPoints[j] = pointVSG;
                        }
                        // Texture coordinates follow the same pattern through attaching groups,
                        // read via vertex.component: group 0 is attachingGroup0 and group j is
                        // attachingGroupsExtended[j - 1].
                        point.vagPoints = new Point_OBJ_VAG[vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups];
                        for (int j = 0; j < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; j++)
                        {
                            VertexAttachingGroup vag;
                            if (j == 0)
                            {
                                vag = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0;
                            }
                            else
                            {
                                vag = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j - 1];
                            }
                            // V goes back to OBJ's bottom-left origin, as the library's OBJ
                            // reader flipped it (and its 3DS, SMD and Collada writers flip it back).
                            Point_OBJ_VAG pointVAG = new Point_OBJ_VAG(j, vag.u, 1f - vag.v);
                            tempPointsList_VAG.Add(pointVAG);
                            pointVAG.index = tempPointsList_VAG.Count - 1;
                            point.vagPoints[j] = pointVAG;
                        }
                    }
                }

                // Counts triangles as if each polygon were split into a fan, adding n - 2 for n
                // vertices: a quad adds 2 and a pentagon adds 3. The total only feeds the Faces
                // comment line of the plain layout.
                int polyVertexCount = 0;
                foreach (BasePolygon poly in tempPolygonList)
                {
                    polyVertexCount += poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;
                }

                // The holder name is replaced by its RegulateStringOBJ form, since it is written
                // after the o keyword.
                characterHolder.name = RegulateStringOBJ(characterHolder.name);
                ArrayList tempMatList = characterHolder.GetMaterialList();
                ArrayList localList = new ArrayList();
                // generalFlag is scratch state on each material. All flags in the holder's list
                // are cleared, each polygon marks the material it references, and only marked
                // materials enter localList, in GetMaterialList order. A listed material that no
                // polygon uses is dropped, and an empty list leaves localList empty.
                if (tempMatList.Count > 0)
                {
                    foreach (SkinMaterial mat in tempMatList)
                    {
                        mat.generalFlag = false;
                    }
                    foreach (BaseComponent msh in characterHolder.components)
                    {
                        foreach (BasePolygon pol in msh.ar_Polys)
                        {
                            if (pol.skinMaterial != null)
                            {
                                pol.skinMaterial.generalFlag = true;
                            }
                        }
                    }
                    foreach (SkinMaterial mat in tempMatList)
                    {
                        if (mat.generalFlag)
                        {
                            localList.Add(mat);
                        }
                    }
                }
                // Names are regulated before the uniqueness pass, so clashes are checked on the
                // strings that will actually appear on usemtl lines and in the MTL file.
                foreach (SkinMaterial localMat in localList)
                {
                    localMat.name = RegulateStringOBJ(localMat.name);
                    localMat.fileNameOnObject = RegulateStringOBJ(localMat.fileNameOnObject);
                }
                // Each material name is checked against the other used material names, the default
                // material's name, and the literal default that face lists write for polygons
                // without a material. Renaming goes in list order, so a later material is compared
                // with the already renamed earlier ones.
                foreach (SkinMaterial localMat in localList)
                {
                    ArrayList localMatNameList = new ArrayList();
                    foreach (SkinMaterial mat in localList)
                    {
                        if (mat != localMat)
                        {
                            localMatNameList.Add(mat.name);
                        }
                    }
                    localMatNameList.Add(SkinMaterial.DefaultMaterial.name);
                    localMatNameList.Add("default");
                    localMat.name = My3DUtil.GetUniqueName(localMatNameList, localMat.name);
                }

                // generate groups
                ArrayList tempGeneralGroupList = new ArrayList();
                // Distinct groups are collected in first-seen polygon order, with the same
                // clear-then-mark use of generalFlag as for materials. A group shared by many
                // polygons enters tempGeneralGroupList only once.
                foreach (BasePolygon pol in tempPolygonList)
                {
                    if (pol.polygonGroupHolder != null)
                    {
                        foreach (GeneralGroup group in pol.polygonGroupHolder.groups)
                        {
                            group.generalFlag = false;
                        }
                    }
                }
                foreach (BasePolygon pol in tempPolygonList)
                {
                    if (pol.polygonGroupHolder != null)
                    {
                        foreach (GeneralGroup group in pol.polygonGroupHolder.groups)
                        {
                            if (!group.generalFlag)
                            {
                                tempGeneralGroupList.Add(group);
                                group.generalFlag = true;
                            }
                        }
                    }
                }
                foreach (GeneralGroup group in tempGeneralGroupList)
                {
                    group.name = RegulateStringOBJ(group.name);
                }
                // Group names get the same regulate-then-make-unique treatment as material names,
                // but no default names are reserved for them.
                foreach (GeneralGroup localGroup in tempGeneralGroupList)
                {
                    ArrayList localGroupNameList = new ArrayList();
                    foreach (GeneralGroup group in tempGeneralGroupList)
                    {
                        if (group != localGroup)
                        {
                            localGroupNameList.Add(group.name);
                        }
                    }
                    localGroup.name = My3DUtil.GetUniqueName(localGroupNameList, localGroup.name);
                }

                // pack polygons by material
                ArrayList packedPolygons = new ArrayList();
                // The loop runs localList.Count + 1 times. The extra last pass uses
                // SkinMaterial.DefaultMaterial and gathers polygons whose material is null or is
                // that material. With 2 used materials, passes 0 and 1 collect their own polygons
                // and pass 2 collects the rest. Empty packs are skipped, so if every polygon has a
                // listed material there is no default pack.
                for (int matSeed = 0; matSeed < localList.Count + 1; matSeed++)
                {
                    SkinMaterial localMat;
                    if (matSeed == localList.Count)
                    {
                        localMat = SkinMaterial.DefaultMaterial;
                    }
                    else
                    {
                        localMat = (SkinMaterial)localList[matSeed];
                    }
                    ArrayList tempPolysList = new ArrayList();
                    foreach (BasePolygon poly in tempPolygonList)
                    {
                        if (poly.skinMaterial != null)
                        {
                            if (poly.skinMaterial == localMat)
                            {
                                tempPolysList.Add(poly);
                            }
                        }
                        else
                        {
                            if (localMat == SkinMaterial.DefaultMaterial)
                            {
                                tempPolysList.Add(poly);
                            }
                        }
                    }
                    if (tempPolysList.Count > 0)
                    {
                        System.Diagnostics.Debug.Assert(localMat != null);
                        packedPolygons.Add(new MaterialPolygon(localMat, tempPolysList));
                    }
                }
                // finalMaterials gains each non-default material once per Contains across all
                // holders. Only these materials are passed to the MTL writer, so the default
                // material never gets an MTL entry.
                foreach (MaterialPolygon polys in packedPolygons)
                {
                    if (polys.skinMaterial != SkinMaterial.DefaultMaterial && !finalMaterials.Contains(polys.skinMaterial))
                    {
                        finalMaterials.Add(polys.skinMaterial);
                    }
                }

                // These Adds keep the per-holder lists aligned, so entry i of every list belongs
                // to characterHolders[i].
                mergeMeshes.Add(tempPointsList);
                pointNumberList.Add(polyVertexCount);
                multipleMeshHolderList.Add(packedPolygons);
                pointsList_VAG.Add(tempPointsList_VAG);
                pointsList_VSG.Add(tempPointsList_VSG);
                mergePointTables.Add(mergePointTable);
                mergeMatList.Add(localList);
            }
            String outMaterialFile = null;
            bool ownsWriter = false;
            // When no writer was supplied, one is opened on fileName and ownsWriter records that,
            // so the catch below closes only a writer this method opened.
            if (null == writer)
            {
                writer = new StreamWriter(fileName);
                ownsWriter = true;
            }
            try
            {
            // The header comment, and the blank line before mtllib, are left out in CC3 mode. At
            // this point isCC3Style still has the value decided before the first loop.
            if (!isCC3Style)
            {
                writer.WriteLine("# Exported from " + AbstractGraphicWindow.ProdName + " (" + AbstractGraphicWindow.Version + ")");
                writer.WriteLine();
            }
            // An mtllib line is written only when some holder uses a non-default material. The MTL
            // name is what GetFileNameNoExtensionFromFullName returns for fileName plus .mtl; if
            // outMaterialFile stays null, no MTL file is written later.
            if (finalMaterials.Count > 0)
            {
                outMaterialFile = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName) + ".mtl";
                if (!isCC3Style)
                {
                    writer.WriteLine();
                }
                writer.WriteLine("mtllib " + outMaterialFile);
            }
            // OBJ indices are 1-based and count from the start of the file, so each holder's
            // indices are shifted by the v, vn and vt lines already written. If holder 0 writes 8
            // v lines, holder 1's first vertex is referenced as 0 + 1 + 8 = 9.
            int preNum = 0;
            int preVertexNormalNum = 0;
            int preVertexTextureNum = 0;
            for (int i = 0; i < characterHolders.Count; i++)
            {
                int tempPolyVertexCount = 0;
                int tempVertexNormalCount = 0;
                int tempVertexTextureCount = 0;
                BaseCharacterHolder holder = (BaseCharacterHolder)characterHolders[i];
                ArrayList tempTotalList = (ArrayList)mergeMeshes[i];
                int polyVertexCount = (int)pointNumberList[i];
                ArrayList tempPointsList = (ArrayList)multipleMeshHolderList[i];
                ArrayList vsgPointList = (ArrayList)pointsList_VSG[i];
                ArrayList vagPointList = (ArrayList)pointsList_VAG[i];
                Hashtable pointTable = (Hashtable)mergePointTables[i];
                // CC3 mode is narrowed again for each holder. Once it is false it stays false for
                // later holders and for the footer check after the loop.
                isCC3Style = isCC3Style && characterHolders.Count == 1 && holder.components.Count == 1;
                int[] vIndexMap = null;
                int[] vtIndexMap = null;
                int[] vnIndexMap = null;
                Vector3[] vs = null;
                int[] vColors = null;
                // vs and vColors start in Point_OBJ order and hold the positions already
                // transformed and scaled by the first pass, plus each vertex's packed color.
                vs = new Vector3[tempTotalList.Count];
                vColors = new int[tempTotalList.Count];
                for (int j = 0; j < tempTotalList.Count; j++)
                {
                    Point_OBJ p = (Point_OBJ)tempTotalList[j];
                    vs[j] = p.vertx.component.ar_VertexGeometryInfos[p.vertx.vertexIndexInArray].vPos_XXX;
                    vColors[j] = p.vertx.component.ar_VertexGeometryInfos[p.vertx.vertexIndexInArray].vertexColor;
                }
                // vts stays null without exportTexture, and vns stays null without exportNormal.
                // The code below reads them only under those same flags, or in the CC3 layout,
                // which needs both.
                Vector2[] vts = null;
                if (exportTexture)
                {
                    vts = new Vector2[vagPointList.Count];
                    for (int j = 0; j < vagPointList.Count; j++)
                    {
                        Point_OBJ_VAG p = (Point_OBJ_VAG)vagPointList[j];
                        vts[j] = new Vector2(p.u, p.v);
                    }
                }
                Vector3[] vns = null;
                if (exportNormal)
                {
                    vns = new Vector3[vsgPointList.Count];
                    for (int j = 0; j < vsgPointList.Count; j++)
                    {
                        Point_OBJ_VSG p = (Point_OBJ_VSG)vsgPointList[j];
                        vns[j] = p.normal;
                    }
                }
                // In CC3 mode each array is reordered through a map stored on the component,
                // giving each export position its output slot; a map whose length differs from the
                // export count is dropped. For vIndexMap [2, 0, 1] and vs [A, B, C], vs2 becomes
                // [B, C, A]. Slots at or past vLength are skipped, vIndexMap2 slots are filled
                // from the vsExtra arrays, and slots covered by neither stay zero.
                if (isCC3Style)
                {
                    BaseComponent msh = (BaseComponent)holder.components[0];
                    if (null != tempTotalList)
                    {
                        vIndexMap = msh.vIndexMap;
                        if (null != vIndexMap && vIndexMap.Length != tempTotalList.Count)
                        {
                            vIndexMap = null;
                        }
                        if (null != vIndexMap)
                        {
                            Vector3[] vs2 = new Vector3[msh.vLength];
                            int[] vColors2 = new int[msh.vLength];
                            for (int j = 0; j < vIndexMap.Length; j++)
                            {
                                if (vIndexMap[j] < vs2.Length)
                                {
                                    vs2[vIndexMap[j]] = vs[j];
                                    vColors2[vIndexMap[j]] = vColors[j];
                                }
                            }
                            for (int j = 0; j < msh.vIndexMap2.Length; j++)
                            {
                                vs2[msh.vIndexMap2[j]] = new Vector3(msh.vsExtraX[j], msh.vsExtraY[j], msh.vsExtraZ[j]);
                            }
                            vs = vs2;
                            vColors = vColors2;
                        }
                    }
                    // Texture coordinates are reordered the same way, using vtIndexMap, vtLength,
                    // vtIndexMap2 and the vtsExtra arrays.
                    if (exportTexture)
                    {
                        if (null != vagPointList)
                        {
                            vtIndexMap = msh.vtIndexMap;
                            if (null != vtIndexMap && vtIndexMap.Length != vagPointList.Count)
                            {
                                vtIndexMap = null;
                            }
                            if (null != vtIndexMap)
                            {
                                Vector2[] vts2 = new Vector2[msh.vtLength];
                                for (int j = 0; j < vtIndexMap.Length; j++)
                                {
                                    if (vtIndexMap[j] < vts2.Length)
                                    {
                                        vts2[vtIndexMap[j]] = vts[j];
                                    }
                                }
                                for (int j = 0; j < msh.vtIndexMap2.Length; j++)
                                {
                                    vts2[msh.vtIndexMap2[j]] = new Vector2(msh.vtsExtraX[j], msh.vtsExtraY[j]);
                                }
                                vts = vts2;
                            }
                        }
                    }
                    // Normals are reordered likewise, using vnIndexMap, vnLength, vnIndexMap2 and
                    // the vnsExtra arrays.
                    if (exportNormal)
                    {
                        if (null != vsgPointList)
                        {
                            vnIndexMap = msh.vnIndexMap;
                            if (null != vnIndexMap && vnIndexMap.Length != vsgPointList.Count)
                            {
                                vnIndexMap = null;
                            }
                            if (null != vnIndexMap)
                            {
                                Vector3[] vns2 = new Vector3[msh.vnLength];
                                for (int j = 0; j < vnIndexMap.Length; j++)
                                {
                                    if (vnIndexMap[j] < vns2.Length)
                                    {
                                        vns2[vnIndexMap[j]] = vns[j];
                                    }
                                }
                                for (int j = 0; j < msh.vnIndexMap2.Length; j++)
                                {
                                    vns2[msh.vnIndexMap2[j]] = new Vector3(msh.vnsExtraX[j], msh.vnsExtraY[j], msh.vnsExtraZ[j]);
                                }
                                vns = vns2;
                            }
                        }
                    }
                }
                // The grouped CC3 layout needs both the texture and the normal map, so it also
                // needs exportTexture and exportNormal; otherwise the plain layout is used.
                // vIndexMap can still be set in that case, and the plain layout then writes the
                // reordered vs and maps face indices through it too.
                if (vtIndexMap == null || vnIndexMap == null)
                {
                    isCC3Style = false;
                }
                // These lists run in parallel, with one entry per run: the group, its polygons,
                // and the smallest and largest 1-based v, vt and vn index its face corners refer
                // to.
                bool canMapGroup = false;
                ArrayList localRanges = new ArrayList();
                ArrayList localRanges_Polys = new ArrayList();
                ArrayList localRanges_P_MinV = new ArrayList();
                ArrayList localRanges_P_MaxV = new ArrayList();
                ArrayList localRanges_P_MinVT = new ArrayList();
                ArrayList localRanges_P_MaxVT = new ArrayList();
                ArrayList localRanges_P_MinVN = new ArrayList();
                ArrayList localRanges_P_MaxVN = new ArrayList();
                if (isCC3Style)
                {
                    canMapGroup = true;
                    ArrayList allPolys = new ArrayList();
                    foreach (BaseComponent msh in holder.components)
                    {
                        foreach (BasePolygon pol in msh.ar_Polys)
                        {
                            allPolys.Add(pol);
                        }
                    }
                    // Runs are built only if every polygon has at least one group. A single
                    // ungrouped polygon leaves localRanges empty, and the plain layout is written
                    // instead.
                    foreach (BasePolygon pol in allPolys)
                    {
                        if (pol.polygonGroupHolder == null || pol.polygonGroupHolder.groups.Count <= 0)
                        {
                            canMapGroup = false;
                            break;
                        }
                    }
                    if (canMapGroup)
                    {

                        GeneralGroup preGroup = null;
                        ArrayList preGroup_Polys = new ArrayList();
                        ArrayList preGroup_P_Vs = new ArrayList();
                        ArrayList preGroup_P_VTs = new ArrayList();
                        ArrayList preGroup_P_VNs = new ArrayList();
                        // Polygons are walked in component order and split into runs of
                        // consecutive polygons that share their first group. A group that
                        // reappears after another one starts a new run, so one group can own
                        // several runs.
                        foreach (BasePolygon pol in allPolys)
                        {
                            if (!canMapGroup)
                            {
                                localRanges.Clear();
                                localRanges_Polys.Clear();
                                localRanges_P_MinV.Clear();
                                localRanges_P_MaxV.Clear();
                                localRanges_P_MinVT.Clear();
                                localRanges_P_MaxVT.Clear();
                                localRanges_P_MinVN.Clear();
                                localRanges_P_MaxVN.Clear();
                                break;
                            }
                            GeneralGroup group = null;
                            if (pol.polygonGroupHolder != null && pol.polygonGroupHolder.groups.Count > 0)
                            {
                                group = (GeneralGroup)pol.polygonGroupHolder.groups[0];
                            }
                            if (preGroup != group && group != null)
                            {
                                // Closing a run records the minimum and maximum index of each
                                // kind; v indices [5, 3, 9] give minimum 3 and maximum 9. vt and
                                // vn values are -1 for corners where no group matched, so their
                                // minimum can be -1.
                                if (preGroup_Polys.Count > 0)
                                {
                                    localRanges.Add(preGroup);
                                    localRanges_Polys.Add(preGroup_Polys);
                                    // int.MaxValue and int.MinValue are starting values that the
                                    // first real index replaces.
                                    int localMin = int.MaxValue;
                                    int localMax = int.MinValue;
                                    foreach (int value in preGroup_P_Vs)
                                    {
                                        if (localMin > value)
                                        {
                                            localMin = value;
                                        }
                                        if (localMax < value)
                                        {
                                            localMax = value;
                                        }
                                    }
                                    int localMinVT = int.MaxValue;
                                    int localMaxVT = int.MinValue;
                                    foreach (int value in preGroup_P_VTs)
                                    {
                                        if (localMinVT > value)
                                        {
                                            localMinVT = value;
                                        }
                                        if (localMaxVT < value)
                                        {
                                            localMaxVT = value;
                                        }
                                    }
                                    int localMinVN = int.MaxValue;
                                    int localMaxVN = int.MinValue;
                                    foreach (int value in preGroup_P_VNs)
                                    {
                                        if (localMinVN > value)
                                        {
                                            localMinVN = value;
                                        }
                                        if (localMaxVN < value)
                                        {
                                            localMaxVN = value;
                                        }
                                    }
                                    localRanges_P_MinV.Add(localMin);
                                    localRanges_P_MaxV.Add(localMax);
                                    localRanges_P_MinVT.Add(localMinVT);
                                    localRanges_P_MaxVT.Add(localMaxVT);
                                    localRanges_P_MinVN.Add(localMinVN);
                                    localRanges_P_MaxVN.Add(localMaxVN);
                                }
                                preGroup_Polys = new ArrayList();
                                preGroup_P_Vs = new ArrayList();
                                preGroup_P_VTs = new ArrayList();
                                preGroup_P_VNs = new ArrayList();
                                preGroup = group;
                            }
                            preGroup_Polys.Add(pol);
                            // Each corner's index is computed exactly as the face line will write
                            // it: point index, then vIndexMap if present, then + 1 + preNum.
                            int[] mergeIndex = (int[])pointTable[pol.component];
                            BaseVertex[] vertexArray = BasePolygon.GetVertexArray(pol);
                            foreach (BaseVertex vertex in vertexArray)
                            {
                                Point_OBJ point = (Point_OBJ)tempTotalList[mergeIndex[vertex.vertexIndexInArray]];
                                int indexToUse = point.index;
                                if (null != vIndexMap)
                                {
                                    indexToUse = vIndexMap[indexToUse];
                                }
                                int realIndex = indexToUse + 1 + preNum;
                                int vnIndex = -1;
                                int vtIndex = -1;
                                // The first texture entry whose attaching group contains this
                                // polygon is used, and the search stops there. Group 0 is tested
                                // together with smooth group 0; extended groups are tested on
                                // their own.
                                if (exportTexture)
                                {
                                    foreach (Point_OBJ_VAG vagPoint in point.vagPoints)
                                    {
                                        bool possible = false;
                                        if (vagPoint.vag == 0)
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0,
                                                ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, pol))
                                            {
                                                int localVagIndex = vagPoint.index;
                                                if (vtIndexMap != null)
                                                {
                                                    localVagIndex = vtIndexMap[localVagIndex];
                                                }
                                                // vtIndex is the 1-based index after mapping: mapped
                                                // entry 4, with no earlier holders, gives 5.
                                                vtIndex = localVagIndex + 1 + preVertexTextureNum;
                                                possible = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagPoint.vag - 1], pol))
                                            {
                                                int localVagIndex = vagPoint.index;
                                                if (vtIndexMap != null)
                                                {
                                                    localVagIndex = vtIndexMap[localVagIndex];
                                                }
                                                vtIndex = localVagIndex + 1 + preVertexTextureNum;
                                                possible = true;
                                            }
                                        }
                                        if (possible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                // Normals take the first smooth group that contains the polygon,
                                // mapped through vnIndexMap and shifted by preVertexNormalNum.
                                if (exportNormal)
                                {
                                    foreach (Point_OBJ_VSG vsgPoint in point.vsgPoints)
                                    {
                                        bool possible = false;
                                        if (vsgPoint.vsg == 0)
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, pol))
                                            {
                                                int localVsgIndex = vsgPoint.index;
                                                if (vnIndexMap != null)
                                                {
                                                    localVsgIndex = vnIndexMap[localVsgIndex];
                                                }
                                                vnIndex = localVsgIndex + 1 + preVertexNormalNum;
                                                possible = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[vsgPoint.vsg - 1], pol))
                                            {
                                                int localVsgIndex = vsgPoint.index;
                                                if (vnIndexMap != null)
                                                {
                                                    localVsgIndex = vnIndexMap[localVsgIndex];
                                                }
                                                vnIndex = localVsgIndex + 1 + preVertexNormalNum;
                                                possible = true;
                                            }
                                        }
                                        if (possible)
                                        {
                                            break;
                                        }
                                    }
                                }
                                preGroup_P_Vs.Add(realIndex);
                                preGroup_P_VTs.Add(vtIndex);
                                preGroup_P_VNs.Add(vnIndex);
                            }
                        }
                        // The last run has no following group change to close it, so it is
                        // recorded here after the loop.
                        if (preGroup_Polys.Count > 0)
                        {
                            localRanges.Add(preGroup);
                            localRanges_Polys.Add(preGroup_Polys);
                            int localMin = int.MaxValue;
                            int localMax = int.MinValue;
                            foreach (int value in preGroup_P_Vs)
                            {
                                if (localMin > value)
                                {
                                    localMin = value;
                                }
                                if (localMax < value)
                                {
                                    localMax = value;
                                }
                            }
                            int localMinVT = int.MaxValue;
                            int localMaxVT = int.MinValue;
                            foreach (int value in preGroup_P_VTs)
                            {
                                if (localMinVT > value)
                                {
                                    localMinVT = value;
                                }
                                if (localMaxVT < value)
                                {
                                    localMaxVT = value;
                                }
                            }
                            int localMinVN = int.MaxValue;
                            int localMaxVN = int.MinValue;
                            foreach (int value in preGroup_P_VNs)
                            {
                                if (localMinVN > value)
                                {
                                    localMinVN = value;
                                }
                                if (localMaxVN < value)
                                {
                                    localMaxVN = value;
                                }
                            }
                            localRanges_P_MinV.Add(localMin);
                            localRanges_P_MaxV.Add(localMax);
                            localRanges_P_MinVT.Add(localMinVT);
                            localRanges_P_MaxVT.Add(localMaxVT);
                            localRanges_P_MinVN.Add(localMinVN);
                            localRanges_P_MaxVN.Add(localMaxVN);
                        }
                    }
                }
                // For each run, the v, vn and vt lines are written under a "# group" comment,
                // followed by the "g" line and the faces of that run. The start is where the
                // previous run's output ended. The end reaches
                // up to one before the next run's minimum. The last run goes all the way to the
                // end of each array, so every element is written.
                if (isCC3Style && canMapGroup && localRanges.Count > 0)
                {
                    // pMin values are zero-based array positions, while the recorded maxima are
                    // 1-based and include preNum. CC3 mode occurs only for a single holder, so
                    // preNum is 0 and index - 1 is the array position. A maximum of 9 therefore
                    // writes positions up to 8, which are OBJ indices 1 to 9.
                    int pMinV = 0;
                    int pMinVN = 0;
                    int pMinVT = 0;
                    for (int j = 0; j < localRanges.Count; j++)
                    {
                        GeneralGroup group = (GeneralGroup)localRanges[j];
                        ArrayList groupPolys = (ArrayList)localRanges_Polys[j];
                        int pv = pMinV;
                        int pvt = pMinVT;
                        int pvn = pMinVN;
                        int nv = (int)localRanges_P_MaxV[j];
                        int nvt = (int)localRanges_P_MaxVT[j];
                        int nvn = (int)localRanges_P_MaxVN[j];
                        if (j == localRanges.Count - 1)
                        {
                            nv = tempTotalList.Count;
                            nvt = vts.Length;
                            nvn = vns.Length;
                        }
                        else
                        {
                            // Entries between runs that no face refers to go to the earlier run.
                            // With a maximum of 9 and a next minimum of 13, nv becomes max(9, 12)
                            // = 12, so this run writes positions up to 11 and the next run starts
                            // at position 12, index 13.
                            int npv = (int)localRanges_P_MinV[j + 1];
                            int npvt = (int)localRanges_P_MinVT[j + 1];
                            int npvn = (int)localRanges_P_MinVN[j + 1];
                            nv = Math.Max(nv, npv - 1);
                            nvt = Math.Max(nvt, npvt - 1);
                            nvn = Math.Max(nvn, npvn - 1);
                        }
                        writer.WriteLine("# " + group.name);
                        for (int k = pv; k < nv; k++)
                        {
                            if (exportVertexColor)
                            {
                                // The color int is read as ARGB and each channel is scaled to the
                                // range 0 to 1. For 0xFF80FF00, R 128 gives about 0.502, G 255
                                // gives 1 and B 0 gives 0. Alpha is not written.
                                System.Drawing.Color color = System.Drawing.Color.FromArgb(vColors[k]);
                                float red = Math.Max(0, Math.Min(1, (float)color.R / 255.0f));
                                float green = Math.Max(0, Math.Min(1, (float)color.G / 255.0f));
                                float blue = Math.Max(0, Math.Min(1, (float)color.B / 255.0f));
                                string line = "v " + GetNoneTrimedFloatString(vs[k].X) + " " + GetNoneTrimedFloatString(vs[k].Y) + " " + GetNoneTrimedFloatString(vs[k].Z)
                                    + " " + GetNoneTrimedFloatString(red) + " " + GetNoneTrimedFloatString(green) + " " + GetNoneTrimedFloatString(blue);
                                writer.WriteLine(line);
                            }
                            else
                            {
                                // The CC3 layout formats numbers with GetNoneTrimedFloatString,
                                // while the plain layout below uses GetTrimedFloatString.
                                writer.WriteLine("v " + GetNoneTrimedFloatString(vs[k].X) + " " + GetNoneTrimedFloatString(vs[k].Y) + " " + GetNoneTrimedFloatString(vs[k].Z));
                            }
                            // Counts the v lines actually written, so that preNum after this
                            // holder matches the file.
                            tempPolyVertexCount++;
                        }
                        if (exportNormal)
                        {
                            for (int k = pvn; k < nvn; k++)
                            {
                                writer.WriteLine("vn " + GetNoneTrimedFloatString(vns[k].X) + " " + GetNoneTrimedFloatString(vns[k].Y) + " " + GetNoneTrimedFloatString(vns[k].Z));
                                tempVertexNormalCount++;
                            }
                        }
                        if (exportTexture)
                        {
                            for (int k = pvt; k < nvt; k++)
                            {
                                writer.WriteLine("vt " + GetNoneTrimedFloatString(vts[k].X) + " " + GetNoneTrimedFloatString(vts[k].Y));
                                tempVertexTextureCount++;
                            }
                        }
                        // The next run starts where this one stopped. Math.Max keeps each start
                        // from moving back, so no element is written twice.
                        pMinV = Math.Max(pMinV, nv);
                        pMinVN = Math.Max(pMinVN, nvn);
                        pMinVT = Math.Max(pMinVT, nvt);
                        writer.WriteLine("g " + group.name);
                        // Material and smoothing state reset for every run. The first face of each
                        // g block is preceded by a usemtl line, and by an s line unless its
                        // smoothFlags is -1.
                        SkinMaterial matBefore = null;
                        int smoothFlag = -1;
                        foreach (BasePolygon pol in groupPolys)
                        {
                            SkinMaterial matNow;
                            if (pol.skinMaterial != null)
                            {
                                matNow = pol.skinMaterial;
                            }
                            else
                            {
                                matNow = SkinMaterial.DefaultMaterial;
                            }
                            int smoothFlagNow = pol.smoothFlags;
                            if (matBefore != matNow && matNow != null)
                            {
                                matBefore = matNow;
                                if (matBefore == SkinMaterial.DefaultMaterial)
                                {
                                    writer.WriteLine("usemtl default");
                                }
                                else
                                {
                                    writer.WriteLine("usemtl " + matBefore.name);
                                }
                            }
                            if (smoothFlag != smoothFlagNow)
                            {
                                smoothFlag = smoothFlagNow;
                                // Smoothing flag 0 is written as s off; any other value is written
                                // as its number.
                                if (smoothFlag == 0)
                                {
                                    writer.WriteLine("s off");
                                }
                                else
                                {
                                    writer.WriteLine("s " + smoothFlag);
                                }
                            }
                            // Each corner becomes v, v/vt, v//vn or v/vt/vn, depending on the two
                            // export flags. With both flags on, point 4, texture entry 2 and
                            // normal entry 6 give 5/3/7 when there are no maps or offsets.
                            int[] pIndexs = (int[])pointTable[pol.component];
                            String polyString = "f";
                            foreach (BaseVertex vertex in BasePolygon.GetVertexArray(pol))
                            {
                                polyString += " ";
                                Point_OBJ point = (Point_OBJ)tempTotalList[pIndexs[vertex.vertexIndexInArray]];
                                // Face indices here go through vIndexMap when it is present. The
                                // vt and vn parts of each face index also go through their maps.
                                int realIndex_XXX = (null != vIndexMap ? vIndexMap[point.index] : point.index) + 1 + preNum;
                                string oldSValue = realIndex_XXX.ToString();
                                if (exportTexture)
                                {
                                    bool localExported = false;
                                    foreach (Point_OBJ_VAG vagPoint in point.vagPoints)
                                    {
                                        bool possible = false;
                                        if (vagPoint.vag == 0)
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0,
                                                ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, pol))
                                            {
                                                int localVagIndex = vagPoint.index;
                                                if (vtIndexMap != null)
                                                {
                                                    localVagIndex = vtIndexMap[localVagIndex];
                                                }
                                                oldSValue += "/" + (localVagIndex + 1 + preVertexTextureNum).ToString();
                                                localExported = true;
                                                possible = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagPoint.vag - 1], pol))
                                            {
                                                int localVagIndex = vagPoint.index;
                                                if (vtIndexMap != null)
                                                {
                                                    localVagIndex = vtIndexMap[localVagIndex];
                                                }
                                                oldSValue += "/" + (localVagIndex + 1 + preVertexTextureNum).ToString();
                                                localExported = true;
                                                possible = true;
                                            }
                                        }
                                        if (possible)
                                        {
                                            break;
                                        }
                                    }
                                    // If no attaching group of the vertex contains the polygon,
                                    // the corner refers to vt 1, the first texture coordinate line
                                    // in the file.
                                    if (!localExported)
                                    {
                                        oldSValue += "/1";
                                    }
                                }
                                else
                                {
                                    // Without texture coordinates, a normal index still needs an
                                    // empty vt slot, which produces the double slash.
                                    if (exportNormal)
                                    {
                                        oldSValue += "/";
                                    }
                                }
                                if (exportNormal)
                                {
                                    bool localExported = false;
                                    // The normal search stops as soon as one entry has been
                                    // appended. If none matched, vn 1 is written.
                                    foreach (Point_OBJ_VSG vsgPoint in point.vsgPoints)
                                    {
                                        if (vsgPoint.vsg == 0)
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, pol))
                                            {
                                                int localVsgIndex = vsgPoint.index;
                                                if (vnIndexMap != null)
                                                {
                                                    localVsgIndex = vnIndexMap[localVsgIndex];
                                                }
                                                oldSValue += "/" + (localVsgIndex + 1 + preVertexNormalNum).ToString();
                                                localExported = true;
                                            }
                                        }
                                        else
                                        {
                                            if (VertexSmoothGroup.ContainsPoly(
                                                ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[vsgPoint.vsg - 1], pol))
                                            {
                                                int localVsgIndex = vsgPoint.index;
                                                if (vnIndexMap != null)
                                                {
                                                    localVsgIndex = vnIndexMap[localVsgIndex];
                                                }
                                                oldSValue += "/" + (localVsgIndex + 1 + preVertexNormalNum).ToString();
                                                localExported = true;
                                            }
                                        }
                                        if (localExported)
                                        {
                                            break;
                                        }
                                    }
                                    if (!localExported)
                                    {
                                        oldSValue += "/1";
                                    }
                                }
                                polyString += oldSValue;
                            }
                            writer.WriteLine(polyString);
                        }
                    }
                }
                else
                {
                    // Plain layout: an o line with the holder name and comment counts, then all v
                    // lines, then vt, then vn, then the face list. The Materials count is the
                    // number of material packs, including the default pack when there is one.
                    writer.WriteLine();
                    writer.WriteLine("o " + holder.name);
                    writer.WriteLine();
                    writer.WriteLine("#     Vertices: " + tempTotalList.Count);
                    writer.WriteLine("#        Faces: " + polyVertexCount);
                    writer.WriteLine("#    Materials: " + tempPointsList.Count);
                    writer.WriteLine();
                    writer.WriteLine("# vertex list");
                    writer.WriteLine();
                    for (int j = 0; j < vs.Length; j++)
                    {
                        if (exportVertexColor)
                        {
                            System.Drawing.Color color = System.Drawing.Color.FromArgb(vColors[j]);
                            float red = Math.Max(0, Math.Min(1, (float)color.R / 255.0f));
                            float green = Math.Max(0, Math.Min(1, (float)color.G / 255.0f));
                            float blue = Math.Max(0, Math.Min(1, (float)color.B / 255.0f));
                            string line = "v " + GetTrimedFloatString(vs[j].X) + " " + GetTrimedFloatString(vs[j].Y) + " " + GetTrimedFloatString(vs[j].Z)
                                + " " + GetTrimedFloatString(red) + " " + GetTrimedFloatString(green) + " " + GetTrimedFloatString(blue);
                            writer.WriteLine(line);
                        }
                        else
                        {
                            writer.WriteLine("v " + GetTrimedFloatString(vs[j].X) + " " + GetTrimedFloatString(vs[j].Y) + " " + GetTrimedFloatString(vs[j].Z));
                        }
                    }
                    // This holder adds its point count to preNum.
                    tempPolyVertexCount = tempTotalList.Count;
                    if (exportTexture)
                    {
                        writer.WriteLine();
                        writer.WriteLine("# texture coords");
                        writer.WriteLine();
                        for (int j = 0; j < vts.Length; j++)
                        {
                            writer.WriteLine("vt " + GetTrimedFloatString(vts[j].X) + " " + GetTrimedFloatString(vts[j].Y));
                            tempVertexTextureCount++;
                        }
                    }
                    if (exportNormal)
                    {
                        writer.WriteLine();
                        writer.WriteLine("# vertex normals");
                        writer.WriteLine();
                        for (int j = 0; j < vns.Length; j++)
                        {
                            writer.WriteLine("vn " + GetTrimedFloatString(vns[j].X) + " " + GetTrimedFloatString(vns[j].Y) + " " + GetTrimedFloatString(vns[j].Z));
                            tempVertexNormalCount++;
                        }
                    }
                    writer.WriteLine();
                    writer.WriteLine("# face list");
                    writer.WriteLine();
                    // Faces are written in component and polygon order, not by material pack, so a
                    // usemtl line repeats whenever neighbouring polygons switch material.
                    ArrayList allPolys = new ArrayList();
                    foreach (BaseComponent msh in holder.components)
                    {
                        foreach (BasePolygon pol in msh.ar_Polys)
                        {
                            allPolys.Add(pol);
                        }
                    }
                    // matBefore, groupBefore and smoothFlag carry over between this holder's
                    // polygons, so usemtl, g and s lines appear only when the value changes.
                    SkinMaterial matBefore = null;
                    GeneralGroup groupBefore = null;
                    int smoothFlag = -1;
                    foreach (BasePolygon pol in allPolys)
                    {
                        SkinMaterial matNow;
                        if (pol.skinMaterial != null)
                        {
                            matNow = pol.skinMaterial;
                        }
                        else
                        {
                            matNow = SkinMaterial.DefaultMaterial;
                        }
                        GeneralGroup groupNow = null;
                        if (pol.polygonGroupHolder != null && pol.polygonGroupHolder.groups.Count > 0)
                        {
                            groupNow = (GeneralGroup)pol.polygonGroupHolder.groups[0];
                        }
                        int smoothFlagNow = pol.smoothFlags;
                        if (matBefore != matNow && matNow != null)
                        {
                            matBefore = matNow;
                            if (matBefore == SkinMaterial.DefaultMaterial)
                            {
                                writer.WriteLine("usemtl default");
                            }
                            else
                            {
                                writer.WriteLine("usemtl " + matBefore.name);
                            }
                        }
                        // An ungrouped polygon that follows a grouped one writes a bare g line,
                        // which ends the previous group. Ungrouped polygons at the start write
                        // none.
                        if (null != groupNow)
                        {
                            if (groupBefore != groupNow)
                            {
                                groupBefore = groupNow;
                                writer.WriteLine("g " + groupBefore.name);
                            }
                        }
                        else if (null != groupBefore)
                        {
                            groupBefore = null;
                            writer.WriteLine("g ");
                        }
                        if (smoothFlag != smoothFlagNow)
                        {
                            smoothFlag = smoothFlagNow;
                            if (smoothFlag == 0)
                            {
                                writer.WriteLine("s off");
                            }
                            else
                            {
                                writer.WriteLine("s " + smoothFlag);
                            }
                        }
                        // Face corners are built the same way as in the CC3 branch, with the same
                        // fallback to index 1.
                        int[] pIndexs = (int[])pointTable[pol.component];
                        String polyString = "f";
                        foreach (BaseVertex vertex in BasePolygon.GetVertexArray(pol))
                        {
                            polyString += " ";
                            Point_OBJ point = (Point_OBJ)tempTotalList[pIndexs[vertex.vertexIndexInArray]];
                            int realIndex_XXX = (null != vIndexMap ? vIndexMap[point.index] : point.index) + 1 + preNum;
                            string oldSValue = realIndex_XXX.ToString();
                            if (exportTexture)
                            {
                                bool localExported = false;
                                foreach (Point_OBJ_VAG vagPoint in point.vagPoints)
                                {
                                    bool possible = false;
                                    if (vagPoint.vag == 0)
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(
                                            ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0,
                                            ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, pol))
                                        {
                                            int localVagIndex = vagPoint.index;
                                            if (vtIndexMap != null)
                                            {
                                                localVagIndex = vtIndexMap[localVagIndex];
                                            }
                                            oldSValue += "/" + (localVagIndex + 1 + preVertexTextureNum).ToString();
                                            localExported = true;
                                            possible = true;
                                        }
                                    }
                                    else
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(
                                            ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagPoint.vag - 1], pol))
                                        {
                                            int localVagIndex = vagPoint.index;
                                            if (vtIndexMap != null)
                                            {
                                                localVagIndex = vtIndexMap[localVagIndex];
                                            }
                                            oldSValue += "/" + (localVagIndex + 1 + preVertexTextureNum).ToString();
                                            localExported = true;
                                            possible = true;
                                        }
                                    }
                                    if (possible)
                                    {
                                        break;
                                    }
                                }
                                if (!localExported)
                                {
                                    oldSValue += "/1";
                                }
                            }
                            else
                            {
                                if (exportNormal)
                                {
                                    oldSValue += "/";
                                }
                            }
                            if (exportNormal)
                            {
                                bool localExported = false;
                                foreach (Point_OBJ_VSG vsgPoint in point.vsgPoints)
                                {
                                    if (vsgPoint.vsg == 0)
                                    {
                                        if (VertexSmoothGroup.ContainsPoly(
                                            ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, pol))
                                        {
                                            int localVsgIndex = vsgPoint.index;
                                            if (vnIndexMap != null)
                                            {
                                                localVsgIndex = vnIndexMap[localVsgIndex];
                                            }
                                            oldSValue += "/" + (localVsgIndex + 1 + preVertexNormalNum).ToString();
                                            localExported = true;
                                        }
                                    }
                                    else
                                    {
                                        if (VertexSmoothGroup.ContainsPoly(
                                            ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[vsgPoint.vsg - 1], pol))
                                        {
                                            int localVsgIndex = vsgPoint.index;
                                            if (vnIndexMap != null)
                                            {
                                                localVsgIndex = vnIndexMap[localVsgIndex];
                                            }
                                            oldSValue += "/" + (localVsgIndex + 1 + preVertexNormalNum).ToString();
                                            localExported = true;
                                        }
                                    }
                                    if (localExported)
                                    {
                                        break;
                                    }
                                }
                                if (!localExported)
                                {
                                    oldSValue += "/1";
                                }
                            }
                            polyString += oldSValue;
                        }
                        writer.WriteLine(polyString);
                    }
                }

                // The offsets grow by what this holder wrote, so the next holder's faces refer to
                // its own lines.
                preNum += tempPolyVertexCount;
                preVertexNormalNum += tempVertexNormalCount;
                preVertexTextureNum += tempVertexTextureCount;
            }
            // isCC3Style now holds its value as narrowed by the last holder.
            if (!isCC3Style)
            {
                writer.WriteLine();
                writer.WriteLine("# End of file");
            }
            }
            catch
            {
                // On any failure, a writer opened here is closed and the exception is rethrown; a
                // caller's writer is left open. Nothing after the try block runs, so no MTL file
                // or texture is produced.
                if (ownsWriter)
                {
                    writer.Close();
                }
                throw;
            }
            // On success the writer is closed whether or not it was passed in, and writerClosed
            // tells the caller so.
            writer.Close();
            writerClosed = true;
            // This is the directory of fileName with a trailing separator; the MTL file and every
            // texture are written there.
            string localDirecPath = AnimationStorer.GetFilePathFromFileFullName(fileName, false) + Path.DirectorySeparatorChar;
            if (outMaterialFile != null)
            {
                // WriteOBJMaterial receives finalMaterials, the full MTL path and the two texture
                // flags.
                this.WriteOBJMaterial(finalMaterials, localDirecPath + outMaterialFile, exportTexture, keepCurrentTexturesPath);
            }
            for (int i = 0; i < characterHolders.Count; i++)
            {
                BaseCharacterHolder holder = (BaseCharacterHolder)characterHolders[i];
                ArrayList localMultipleList = (ArrayList)multipleMeshHolderList[i];
                ArrayList localUsedList = (ArrayList)mergeMatList[i];
                if (exportTexture)
                {
                    // A holder whose characterID is -1 copies each used material's texture from
                    // fileNameOriginal to fileNameOnObject in the output folder, overwriting any
                    // existing file. Nothing is copied when keepCurrentTexturesPath is set, and a
                    // source file that does not exist is skipped.
                    if (holder.CharacterObject.characterID == -1)
                    {
                        foreach (SkinMaterial mat in localUsedList)
                        {
                            if (mat.fileNameOriginal != null && !keepCurrentTexturesPath)
                            {
                                try
                                {
                                    FileInfo info = new FileInfo(mat.fileNameOriginal);
                                    if (info.Exists)
                                    {
                                        info.CopyTo(localDirecPath + mat.fileNameOnObject, true);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Copy errors are swallowed and shown in a message box only
                                    // when DebugingStatic is set; the export then moves on to the
                                    // next material.
                                    if (AbstractGraphicWindow.DebugingStatic)
                                    {
                                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For other holders, texture bytes come from GetTextureFileInfo for the
                        // holder's characterID. For each material pack, the buffer whose name
                        // equals fileNameOnSource is written to fileNameOnObject. This branch does
                        // not check keepCurrentTexturesPath.
                        ArrayList outFileNames, outFileBuffers, bufLens;
                        AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(holder.CharacterObject.characterID, 100, out outFileNames, out outFileBuffers, out bufLens);
                        foreach (MaterialPolygon multiple in localMultipleList)
                        {
                            // The default pack's material is checked here as well, through its own
                            // fileNameOnObject.
                            if (multiple.skinMaterial.fileNameOnObject != null)
                            {
                                for (int i2 = 0; i2 < outFileNames.Count; i2++)
                                {
                                    if ((string)outFileNames[i2] == multiple.skinMaterial.fileNameOnSource)
                                    {
                                        string outputFilePath = localDirecPath + multiple.skinMaterial.fileNameOnObject;
                                        try
                                        {
                                            byte[] fileBuf = (byte[])outFileBuffers[i2];
                                            // A null buffer writes no file, and FileMode.Create
                                            // truncates any existing file at the output path.
                                            if (fileBuf != null)
                                            {
                                                using (FileStream fs2 = new FileStream(outputFilePath, FileMode.Create))
                                                {
                                                    fs2.Write(fileBuf, 0, fileBuf.Length);
                                                    fs2.Close();
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            if (AbstractGraphicWindow.DebugingStatic)
                                            {
                                                System.Windows.Forms.MessageBox.Show(ex.ToString());
                                            }
                                        }
                                        // The buffer is cleared after its first match. Another
                                        // pack naming the same source then finds null and writes
                                        // nothing, and the list no longer holds those bytes.
                                        outFileBuffers[i2] = null;
                                        break;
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
