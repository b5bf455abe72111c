/*
 * Writes a character's meshes as a Wavefront OBJ text file, with an optional MTL material file and
 * copies of texture images. ExportToOBJ_NotUsed first folds an up-axis conversion into each
 * frame's combined matrix and bakes that matrix into vertex positions and normals, reversing
 * polygon winding where needed. It then flattens all components into shared numbered lists of
 * positions, texture coordinates and normals, keeping a per-component map from vertex slot to
 * position index. Materials and groups that polygons use are collected and given OBJ-ready unique
 * names, through NameMaterialsForOBJ and a matching group loop. Faces are written in polygon
 * order, and the MTL and images follow once the OBJ writer closes; the character's matrices,
 * vertices, winding and names stay changed after the call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SlimDX;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// Gives the materials names fit for OBJ lines (and their texture names), each unique
            /// among them, as the OBJ writers write them.
            /// </summary>
            internal static void NameMaterialsForOBJ(ArrayList materials)
            {
                // Names are cleaned in their own pass first, so that the uniqueness pass below
                // compares cleaned names with cleaned names.
                foreach (SkinMaterial material in materials)
                {
                    material.name = RegulateStringOBJ(material.name);
                    // The texture name is cleaned as well, because it later becomes the file name
                    // of the copied image beside the OBJ file.
                    material.fileNameOnObject = RegulateStringOBJ(material.fileNameOnObject);
                }
                foreach (SkinMaterial material_i in materials)
                {
                    // For each material the list is rebuilt from the current names, so a name
                    // changed for an earlier material is already seen when a later one is checked.
                    // The default material's name and the literal "default" are added, so no
                    // exported material can clash with the "usemtl default" line the face list
                    // writes for polygons without a material.
                    ArrayList otherNames = new ArrayList();
                    foreach (SkinMaterial material_j in materials)
                    {
                        if (material_j != material_i)
                        {
                            otherNames.Add(material_j.name);
                        }
                    }
                    otherNames.Add(SkinMaterial.DefaultMaterial.name);
                    otherNames.Add("default");
                    material_i.name = My3DUtil.GetUniqueName(otherNames, material_i.name);
                }
            }

            /// <summary>
            /// Exports to fileName. exportTexture adds vt lines, texture indices in faces, the MTL
            /// file and the image copies; exportNormal adds vn lines and normal indices. The
            /// character's own data is changed in place and is not restored, so afterwards it holds
            /// the converted matrices, positions, normals, winding and cleaned names.
            /// </summary>
            private void ExportToOBJ_NotUsed(BaseCharacterHolder characterHolder, string fileName, bool exportTexture, bool exportNormal)
            {
                //----------- coordinate system convertion
                SlimDX.Matrix convertTo = SlimDX.Matrix.Identity;
                // The starting matrix is the identity with Z negated, a mirror on Z. It stays in
                // use for every up-axis setting other than 0 and 2.
                convertTo.M11 = 1;
                convertTo.M12 = 0f;
                convertTo.M13 = 0f;
                convertTo.M21 = 0f;
                convertTo.M22 = 1f;
                convertTo.M23 = 0f;
                convertTo.M31 = 0f;
                convertTo.M32 = 0f;
                convertTo.M33 = -1f;

                // From the shared export options, 0 picks the X-up conversion and 2 the Z-up one;
                // any other value keeps the Z mirror built above.
                int obj_upAxisType = SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.objExport_upAxisType;
                if (obj_upAxisType == 0)
                {
                    convertTo = GetConvertMatrix(UpAxisType.X_UP);
                }
                else if (obj_upAxisType == 2)
                {
                    convertTo = GetConvertMatrix(UpAxisType.Z_UP);
                }
                // The inverse is applied after each frame's own transform, since SlimDX multiplies
                // row vectors on the left, so a vertex goes first through its frame and then
                // through the conversion.
                SlimDX.Matrix convertFrom = SlimDX.Matrix.Invert(convertTo);
                foreach (FrameDerived frame in characterHolder.CharacterObject.allFrames)
                {
                    // The frame's matrix is overwritten, so every call applies the conversion
                    // again on top of the matrix a previous call left behind.
                    frame.CombinedTransformationMatrix = frame.CombinedTransformationMatrix * convertFrom;
                }
                foreach (BaseComponent component in characterHolder.components)
                {
                    foreach (BaseVertex vertex in component.ar_Vertexs)
                    {
                        // vertexIndexInArray indexes the component's parallel per-vertex arrays.
                        // TransformCoordinate treats the position as a point, so the translation
                        // of the matrix is applied.
                        component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =
                            SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX,
                            component.frame.CombinedTransformationMatrix);
                        // A vertex holds numSmoothGroups normals: group 0 sits in smoothGroup0 and
                        // group k (k ≥ 1) in smoothGroupsExtended[k-1]. Normals go through
                        // TransformNormal, which ignores translation, and are normalized again
                        // because scaling in the matrix would change their length.
                        for (int k = 0; k < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; k++)
                        {
                            if (k == 0)
                            {
                                component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal = My3DUtil.NormalizeVector3(
                                    SlimDX.Vector3.TransformNormal(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal,
                                    component.frame.CombinedTransformationMatrix));
                            }
                            else
                            {
                                component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[k - 1].normal = My3DUtil.NormalizeVector3(
                                    SlimDX.Vector3.TransformNormal(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[k - 1].normal,
                                    component.frame.CombinedTransformationMatrix));
                            }
                        }
                    }
                    // When IsMatrixLeftHanded reports false, each polygon keeps its first vertex
                    // and takes the rest in reverse, which reverses its winding. For example
                    // A,B,C,D becomes A,D,C,B.
                    if (!My3DUtil.IsMatrixLeftHanded(component.frame.CombinedTransformationMatrix))
                    {
                        foreach (BasePolygon poly in component.ar_Polys)
                        {
                            ArrayList vertexsRe = new ArrayList();
                            BaseVertex[] vertexs = BasePolygon.GetVertexArray(poly);
                            vertexsRe.Add(vertexs[0]);
                            for (int k = vertexs.Length - 1; k > 0; k--)
                            {
                                vertexsRe.Add(vertexs[k]);
                            }
                            BasePolygon.AssignVertexs(poly, vertexsRe);
                        }
                    }
                }
                //------------------------------------
                ArrayList polys = new ArrayList();
                // Each entry's index field equals its place in its list. Face lines write index+1,
                // because OBJ counts from 1.
                ArrayList points_OBJ = new ArrayList();
                ArrayList point_OBJ_VSGs = new ArrayList();
                ArrayList point_OBJ_VAGs = new ArrayList();
                Hashtable pointToObjPointIndexes = new Hashtable(); // BaseComponent vs. int[] (each vertex's index in points_OBJ array)
                foreach (BaseComponent component in characterHolder.components)
                {
                    foreach (BasePolygon polygon in component.ar_Polys)
                    {
                        polys.Add(polygon);
                    }
                    int[] vertexIndexs = new int[component.ar_Vertexs.Length];
                    // The map holds one array per component; its slots hold places in points_OBJ,
                    // and the face list reads it back through the component each polygon belongs
                    // to.
                    pointToObjPointIndexes[component] = vertexIndexs;
                    for (int i_point = 0; i_point < component.ar_Vertexs.Length; i_point++)
                    {
                        BaseVertex vertex = component.ar_Vertexs[i_point];
                        Point_OBJ point = new Point_OBJ(vertex);
                        points_OBJ.Add(point);
                        point.index = points_OBJ.Count - 1;
                        vertexIndexs[i_point] = point.index;
                        // One normal entry is made per smooth group of the vertex, and its vsg
                        // value records which group it came from, so the face list can test that
                        // group for membership.
                        point.vsgPoints = new Point_OBJ_VSG[component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups];
                        for (int j_vsg = 0; j_vsg < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; j_vsg++)
                        {
                            SlimDX.Vector3 normal;
                            if (j_vsg == 0)
                            {
                                normal = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal;
                            }
                            else
                            {
                                normal = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j_vsg - 1].normal;
                            }
                            Point_OBJ_VSG vsg = new Point_OBJ_VSG(j_vsg, normal);
                            point_OBJ_VSGs.Add(vsg);
                            vsg.index = point_OBJ_VSGs.Count - 1;
                            point.vsgPoints[j_vsg] = vsg;
                        }
                        // One texture-coordinate entry is made per attaching group, with group 0
                        // in attachingGroup0 and group k in attachingGroupsExtended[k-1], in the
                        // same layout as the smooth groups.
                        point.vagPoints = new Point_OBJ_VAG[vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups];
                        for (int j_vag = 0; j_vag < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; j_vag++)
                        {
                            VertexAttachingGroup vag;
                            if (j_vag == 0)
                            {
                                vag = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0;
                            }
                            else
                            {
                                vag = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j_vag - 1];
                            }
                            Point_OBJ_VAG vag_OBJ = new Point_OBJ_VAG(j_vag, vag.u, vag.v);
                            point_OBJ_VAGs.Add(vag_OBJ);
                            vag_OBJ.index = point_OBJ_VAGs.Count - 1;
                            point.vagPoints[j_vag] = vag_OBJ;
                        }
                    }
                }

                int faceCount = 0;
                foreach (BasePolygon poly in polys)
                {
                    // Each polygon with n vertices adds n−2, the triangle count of a fan split: a
                    // quad adds 2 and a triangle 1. The total is used only for the header comment
                    // line.
                    faceCount = faceCount + poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2;
                }
                // The cleaned name is written after "o" below.
                characterHolder.name = RegulateStringOBJ(characterHolder.name);

                ArrayList materials_1 = characterHolder.GetMaterialList();
                ArrayList materials_3 = new ArrayList();
                // generalFlag works as a scratch mark. It is cleared on every listed material, set
                // on every material a polygon points to, and then the marked ones are taken in
                // list order, so materials no polygon uses are left out of naming and of the MTL
                // file.
                if (materials_1.Count > 0)
                {
                    foreach (SkinMaterial material in materials_1)
                    {
                        material.generalFlag = false;
                    }
                    foreach (BaseComponent component in characterHolder.components)
                    {
                        foreach (BasePolygon polygon in component.ar_Polys)
                        {
                            if (polygon.skinMaterial != null)
                            {
                                polygon.skinMaterial.generalFlag = true;
                            }
                        }
                    }
                    foreach (SkinMaterial material in materials_1)
                    {
                        if (material.generalFlag)
                        {
                            materials_3.Add(material);
                        }
                    }
                }
                // Renaming happens before any line is written, so the usemtl lines and the MTL
                // file see the same names.
                NameMaterialsForOBJ(materials_3);
                ArrayList groups_1 = new ArrayList();
                // Groups use the same marking. Every group's flag is cleared before any is
                // collected, so a flag left over from earlier use cannot hide a group; in the
                // second pass each group is added once, in first-seen order.
                foreach (BasePolygon poly in polys)
                {
                    if (poly.polygonGroupHolder != null)
                    {
                        foreach (GeneralGroup group in poly.polygonGroupHolder.groups)
                        {
                            group.generalFlag = false;
                        }
                    }
                }
                foreach (BasePolygon poly in polys)
                {
                    if (poly.polygonGroupHolder != null)
                    {
                        foreach (GeneralGroup group in poly.polygonGroupHolder.groups)
                        {
                            if (!group.generalFlag)
                            {
                                groups_1.Add(group);
                                group.generalFlag = true;
                            }
                        }
                    }
                }
                foreach (GeneralGroup group in groups_1)
                {
                    group.name = RegulateStringOBJ(group.name);
                }
                // Group names are made unique only among the groups themselves; unlike materials,
                // no names are reserved.
                foreach (GeneralGroup group_i in groups_1)
                {
                    ArrayList otherNames = new ArrayList();
                    foreach (GeneralGroup group_j in groups_1)
                    {
                        if (group_j != group_i)
                        {
                            otherNames.Add(group_j.name);
                        }
                    }
                    group_i.name = My3DUtil.GetUniqueName(otherNames, group_i.name);
                }

                ArrayList materialPolys = new ArrayList();
                // The extra pass, where i_material equals the count, fills a bucket for the
                // default material, which takes polygons with no material and polygons pointing at
                // the default material object. Empty buckets are dropped, so materialPolys holds
                // only materials that at least one polygon uses.
                for (int i_material = 0; i_material < materials_3.Count + 1; i_material++)
                {
                    SkinMaterial material;
                    if (i_material == materials_3.Count)
                    {
                        material = SkinMaterial.DefaultMaterial;
                    }
                    else
                    {
                        material = (SkinMaterial)materials_3[i_material];
                    }
                    ArrayList relevantPolys = new ArrayList();
                    foreach (BasePolygon poly in polys)
                    {
                        if (poly.skinMaterial != null)
                        {
                            if (poly.skinMaterial == material)
                            {
                                relevantPolys.Add(poly);
                            }
                        }
                        else
                        {
                            if (material == SkinMaterial.DefaultMaterial)
                            {
                                relevantPolys.Add(poly);
                            }
                        }
                    }
                    if (relevantPolys.Count > 0)
                    {
                        materialPolys.Add(new MaterialPolygon(material, relevantPolys));
                    }
                }

                using StreamWriter sw = new StreamWriter(fileName, false, Encoding.Default);
                // These header lines are OBJ comments that report the counts gathered above.
                sw.WriteLine("#     Vertices: " + points_OBJ.Count);
                sw.WriteLine("#        Faces: " + faceCount);
                sw.WriteLine("#    Materials: " + materialPolys.Count);
                sw.WriteLine();
                sw.WriteLine("o " + characterHolder.name);
                ArrayList materialOfMTLs = new ArrayList();
                // Only non-default materials go to the MTL file, in materialPolys order.
                foreach (MaterialPolygon mp in materialPolys)
                {
                    if (mp.skinMaterial != SkinMaterial.DefaultMaterial)
                    {
                        materialOfMTLs.Add(mp.skinMaterial);
                    }
                }
                string materialFileName = null;
                if (materialOfMTLs.Count > 0)
                {
                    // The MTL name comes from the OBJ file name with ".mtl". The mtllib line is
                    // written only when some non-default material exists.
                    materialFileName = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName) + ".mtl";
                    sw.WriteLine();
                    sw.WriteLine("mtllib " + materialFileName);
                }
                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("# vertex list");
                sw.WriteLine();
                // Positions are read from the geometry transformed earlier, in points_OBJ order,
                // so v line i+1 belongs to point index i.
                for (int i = 0; i < points_OBJ.Count; i++)
                {
                    Point_OBJ point = (Point_OBJ)points_OBJ[i];
                    sw.WriteLine("v " + GetTrimedFloatString(point.vertx.component.ar_VertexGeometryInfos[point.vertx.vertexIndexInArray].vPos_XXX.X) + " " +
                                 GetTrimedFloatString(point.vertx.component.ar_VertexGeometryInfos[point.vertx.vertexIndexInArray].vPos_XXX.Y) + " " +
                                 GetTrimedFloatString(point.vertx.component.ar_VertexGeometryInfos[point.vertx.vertexIndexInArray].vPos_XXX.Z));
                }
                if (exportTexture)
                {
                    sw.WriteLine();
                    sw.WriteLine();
                    sw.WriteLine("# texture coords");
                    sw.WriteLine();
                    // A vt line is written for every attaching group of every vertex, in creation
                    // order, so the line numbers match each entry's index+1.
                    for (int i = 0; i < point_OBJ_VAGs.Count; i++)
                    {
                        Point_OBJ_VAG vag = (Point_OBJ_VAG)point_OBJ_VAGs[i];
                        sw.WriteLine("vt " + GetTrimedFloatString(vag.u) + " " + GetTrimedFloatString(vag.v));
                    }
                }
                if (exportNormal)
                {
                    sw.WriteLine();
                    sw.WriteLine();
                    sw.WriteLine("# vertex normals");
                    sw.WriteLine();
                    // A vn line is written for every smooth group of every vertex, so line numbers
                    // match each entry's index+1 as well.
                    for (int i = 0; i < point_OBJ_VSGs.Count; i++)
                    {
                        Point_OBJ_VSG vsg = (Point_OBJ_VSG)point_OBJ_VSGs[i];
                        sw.WriteLine("vn " + GetTrimedFloatString(vsg.normal.X) + " " + GetTrimedFloatString(vsg.normal.Y) + " " + GetTrimedFloatString(vsg.normal.Z));
                    }
                }

                sw.WriteLine();
                sw.WriteLine();
                sw.WriteLine("# face list");
                sw.WriteLine();
                {
                    // These hold the last material, group and smoothing value written. A null
                    // material never equals a polygon's material, so the first face always gets a
                    // usemtl line; -1 forces the first s line. Lines are written only on change
                    // and polygons go in component order, so materials A, B, A on three polygons
                    // write three usemtl lines.
                    SkinMaterial material = null;
                    GeneralGroup group = null;
                    int s_group = -1;
                    foreach (BasePolygon poly in polys)
                    {
                        SkinMaterial material_1 ;
                        if (poly.skinMaterial != null)
                        {
                            material_1 = poly.skinMaterial;
                        }
                        else
                        {
                            material_1 = SkinMaterial.DefaultMaterial;
                        }
                        // Only the first group a polygon belongs to is written. A null here, after
                        // a non-null group, is written as a bare "g" below.
                        GeneralGroup group_1 = null;
                        if (poly.polygonGroupHolder != null)
                        {
                            if (poly.polygonGroupHolder.groups.Count > 0)
                            {
                                group_1 = (GeneralGroup)poly.polygonGroupHolder.groups[0];
                            }
                        }
                        // smoothFlags is written as the s value as it stands; 0 becomes "s off".
                        int s_group_1 = poly.smoothFlags;
                        if (material != material_1)
                        {
                            material = material_1;
                            if (material == SkinMaterial.DefaultMaterial)
                            {
                                sw.WriteLine("usemtl default");
                            }
                            else
                            {
                                sw.WriteLine("usemtl " + material.name);
                            }
                        }
                        if (group != group_1)
                        {
                            group = group_1;
                            sw.WriteLine(group != null ? "g " + group.name : "g");
                        }
                        if (s_group != s_group_1)
                        {
                            s_group = s_group_1;
                            if (s_group == 0)
                            {
                                sw.WriteLine("s off");
                            }
                            else
                            {
                                sw.WriteLine("s " + s_group);
                            }
                        }

                        // The component's map turns the vertex's slot into its place in
                        // points_OBJ.
                        int[] vertexIndexes_1 = (int[])pointToObjPointIndexes[poly.component];
                        string s_f = "f";
                        BaseVertex[] vertexS = BasePolygon.GetVertexArray(poly);
                        foreach (BaseVertex vertex__xxx in vertexS)
                        {
                            s_f = s_f + " ";
                            Point_OBJ point = (Point_OBJ)points_OBJ[vertexIndexes_1[vertex__xxx.vertexIndexInArray]];
                            // A corner starts as the 1-based position index. With textures it
                            // becomes "v/vt" and with normals "v/vt/vn", or "v//vn" when only
                            // normals are on. For example, point 4 with texture entry 9 and normal
                            // entry 2 gives "5/10/3".
                            string s_point_separated_split = point.index + 1 + "";
                            if (exportTexture)
                            {
                                bool isFound = false;
                                // The first attaching group of this vertex that contains the
                                // polygon supplies the texture index. For group 0 the test takes
                                // smoothGroup0 along with attachingGroup0.
                                foreach (Point_OBJ_VAG vag_obj in point.vagPoints)
                                {
                                    bool isFound_1 = false;
                                    if (vag_obj.vag == 0)
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(ref vertex__xxx.component.ar_VertexSmoothGroupInfos[vertex__xxx.vertexIndexInArray].smoothGroup0,
                                            ref vertex__xxx.component.ar_VertexAttachingGroupInfos[vertex__xxx.vertexIndexInArray].attachingGroup0, poly))
                                        {
                                            s_point_separated_split = s_point_separated_split + "/" + (vag_obj.index + 1);
                                            isFound = true;
                                            isFound_1 = true;
                                        }
                                    }
                                    else
                                    {
                                        if (VertexAttachingGroup.ContainsPoly(ref vertex__xxx.component.ar_VertexAttachingGroupInfos[vertex__xxx.vertexIndexInArray].
                                            attachingGroupsExtended[vag_obj.vag - 1], poly))
                                        {
                                            s_point_separated_split = s_point_separated_split + "/" + (vag_obj.index + 1);
                                            isFound = true;
                                            isFound_1 = true;
                                        }
                                    }
                                    if (isFound_1)
                                    {
                                        break;
                                    }
                                }
                                if (!isFound)
                                {
                                    s_point_separated_split = s_point_separated_split + "/1";
                                }
                            }
                            else if (exportNormal)
                            {
                                s_point_separated_split = s_point_separated_split + "/";
                            }

                            if (exportNormal)
                            {
                                bool isFound = false;
                                foreach (Point_OBJ_VSG vsg_obj in point.vsgPoints)
                                {
                                    if (vsg_obj.vsg == 0)
                                    {
                                        if (VertexSmoothGroup.ContainsPoly(ref vertex__xxx.component.ar_VertexSmoothGroupInfos[vertex__xxx.vertexIndexInArray].smoothGroup0, poly))
                                        {
                                            s_point_separated_split = s_point_separated_split + "/" + (vsg_obj.index + 1);
                                            isFound = true;
                                        }
                                    }
                                    else
                                    {
                                        if (VertexSmoothGroup.ContainsPoly(ref vertex__xxx.component.ar_VertexSmoothGroupInfos[vertex__xxx.vertexIndexInArray].
                                            smoothGroupsExtended[vsg_obj.vsg - 1], poly))
                                        {
                                            s_point_separated_split = s_point_separated_split + "/" + (vsg_obj.index + 1);
                                            isFound = true;
                                        }
                                    }
                                    if (isFound)
                                    {
                                        break;
                                    }
                                }
                                if (!isFound)
                                {
                                    s_point_separated_split = s_point_separated_split + "/1";
                                }
                            }
                            s_f = s_f + s_point_separated_split;
                        }
                        sw.WriteLine(s_f);
                    }
                    sw.WriteLine();
                    sw.WriteLine("# End of file");
                    // The OBJ file is closed before the MTL file and images are written. An
                    // exception before this point closes the writer as it leaves its using scope.
                    sw.Close();
                    // WriteOBJMaterial is given the non-default materials and the name already
                    // written on the mtllib line.
                    if (materialFileName != null)
                    {
                        WriteOBJMaterial(materialOfMTLs, materialFileName, exportTexture);
                    }
                    if (exportTexture)
                    {
                        // Images are saved in the OBJ file's folder under each material's cleaned
                        // fileNameOnObject.
                        string path = AnimationStorer.GetFilePathFromFileFullName(fileName);
                        // When characterID is -1, each used material's image is copied from its
                        // fileNameOriginal, if that file exists, overwriting any file already
                        // there. Otherwise images are fetched from the character's source through
                        // CharacterSourceClerk.
                        if (characterHolder.CharacterObject.characterID == -1)
                        {
                            foreach (SkinMaterial materialToCopy in materials_3)
                            {
                                if (materialToCopy.fileNameOriginal != null)
                                {
                                    try
                                    {
                                        FileInfo fileOriginal = new FileInfo(materialToCopy.fileNameOriginal);
                                        if (fileOriginal.Exists)
                                        {
                                            fileOriginal.CopyTo(path + materialToCopy.fileNameOnObject, true);
                                        }
                                    }
                                    catch (System.Exception theException)
                                    {
                                        // A failure affects only this material's image; the rest
                                        // are still copied, and the error is shown only when
                                        // DebugingStatic is set.
                                        if (AbstractGraphicWindow.DebugingStatic)
                                        {
                                            System.Windows.Forms.MessageBox.Show(theException.ToString());
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            ArrayList textureFileNamesOnSource, textureFileContents; ArrayList texterResXs;
                            // Three lists come back; textureFileNamesOnSource and
                            // textureFileContents are matched by position, and each content entry
                            // is either a file path string or the image bytes.
                            AnimationStorer.CharacterSourceClerk.GetTextureFileInfo((int)characterHolder.CharacterObject.characterID, 100, out textureFileNamesOnSource, out textureFileContents, out texterResXs);
                            foreach (MaterialPolygon mp in materialPolys)
                            {
                                // materialPolys can include the default material, so its
                                // fileNameOnObject is checked here as well. Only the first source
                                // entry whose name equals fileNameOnSource is used.
                                if (mp.skinMaterial.fileNameOnObject != null)
                                {
                                    for (int i_a = 0; i_a < textureFileNamesOnSource.Count; i_a++)
                                    {
                                        if ((string)textureFileNamesOnSource[i_a] == mp.skinMaterial.fileNameOnSource)
                                        {
                                            string fileFullName = path + mp.skinMaterial.fileNameOnObject;
                                            try
                                            {
                                                object entry = textureFileContents[i_a];
                                                // A path entry is copied unless it already names the
                                                // destination file, since a file cannot be copied
                                                // onto itself; a byte entry is written to a newly
                                                // created file.
                                                if (entry is string)
                                                {
                                                    if ((string)entry != fileFullName)
                                                    {
                                                        File.Copy((string)entry, fileFullName, true);
                                                    }
                                                }
                                                else
                                                {
                                                    byte[] fileData = (byte[])entry;
                                                    FileStream fs = new FileStream(fileFullName, FileMode.Create);
                                                    try
                                                    {
                                                        fs.Write(fileData, 0, fileData.Length);
                                                    }
                                                    finally
                                                    {
                                                        fs.Close();
                                                    }
                                                }
                                            }
                                            catch (System.Exception theException)
                                            {
                                                if (AbstractGraphicWindow.DebugingStatic)
                                                {
                                                    System.Windows.Forms.MessageBox.Show(theException.ToString());
                                                }
                                            }
                                            // The byte array is dropped after writing, so a later
                                            // material with the same source file finds the written
                                            // file's name and copies that file.
                                            textureFileContents[i_a] = fileFullName; //free memory
                                            // Only the first matching source entry is written for
                                            // each material.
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
}
