/*
 * Converts one mesh component of the model into a COLLADA `<mesh>` element, writing through an
 * XmlWriter. Write_mesh_Element first walks every vertex and collects positions, colors, normals,
 * UVs, tangents and bitangents into flat lists. While doing so it stores each normal's and each UV
 * group's list position in the component's ar_VertexAttachingGroupMiscInfos. It then writes the
 * enabled `<source>` elements and a `<vertices>` element. Next it hands polygons, split by
 * material and optionally by polygon group and smooth flags, to Write_triangles_Element or
 * Write_polylist_Element. Those writers read the stored positions back as per-corner indices, so
 * the mesh pass must run before them, and the input order they declare must match the order they
 * write indices.
 */
namespace LanlaNor.AnimationDesign {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;
    using LanlaNor;
    using SlimDX;
    using SlimDX.Direct3D9;
    
    public partial class ModelDesigner : IVertexSelector {
        public partial class ModelFormatConverterTopLayer {
            private partial class Collada {
                /// <summary>
                /// Builds the whole `&lt;mesh&gt;` element for one component: the data sources
                /// first, then one face element per material (or per material, polygon group and
                /// smooth flag set), then the group-name extra. It mutates the component's misc
                /// info indices, the groups' generalFlag, name and index, and, through the helpers,
                /// nothing else it returns.
                /// </summary>
                private void Write_mesh_Element(XmlWriter writer, BaseComponent component) {
                    writer.WriteStartElement("mesh");
                    // Called before the gathering loop below, which writes normal and UV list
                    // positions into the component's ar_VertexAttachingGroupMiscInfos entries that
                    // the face writers later read.
                    VertexAttachingGroupMiscInfo.Create(component);
                    // vertexCount counts vertices, normalCount counts emitted normals (one per smooth group per
                    // vertex), and texCoordCount counts emitted UV/tangent entries (one per attaching group
                    // per vertex).
                    int vertexCount = 0;
                    int normalCount = 0;
                    int texCoordCount = 0;
                    ArrayList positionValues = new ArrayList();
                    ArrayList colorValues = new ArrayList();
                    ArrayList normalValues = new ArrayList();
                    ArrayList uvValues = new ArrayList();
                    ArrayList tangentValues = new ArrayList();
                    ArrayList bitangentValues = new ArrayList();
                    // Positions and colors get exactly one entry per vertex in ar_Vertexs order.
                    // The face writers emit each vertex's vertexIndexInArray as both its position
                    // and its color index, which relies on ar_Vertexs being in vertexIndexInArray
                    // order.
                    foreach (BaseVertex vertex in component.ar_Vertexs) {
                        positionValues.Add(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                        colorValues.Add(component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor);
                        // Normals are emitted one per smooth group, in group order: smoothGroup0
                        // first, then smoothGroupsExtended[0], [1] and so on. For example, if
                        // vertex A has two smooth groups and vertex B has one, A's normals sit at
                        // 0 and 1 and B's at 2, leaving normalCount at 3.
                        for (int i = 0; i < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++) {
                            if (i == 0) {
                                normalValues.Add(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal);
                                // Records where this normal landed in normalValues, so a face
                                // corner can find its normal by locating the smooth group that
                                // contains its polygon.
                                vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray].smoothGroup0.index = normalCount;
                            } else {
                                normalValues.Add(component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].normal);
                                vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].index = normalCount;
                            }
                            normalCount++;
                        }
                        // Each attaching group emits one UV, one tangent and one bitangent at the
                        // same position texCoordCount. That is why one index can address the TEXCOORD,
                        // TEXTANGENT and TEXBINORMAL sources together.
                        for (int j = 0; j < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; j++) {
                            if (j == 0) {
                                uvValues.Add(new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v));
                                // Each attaching group's tangent and bitangent are computed here
                                // from the group, passed by ref, and the vertex, so they come out
                                // in the same order as the UVs.
                                VertexAttachingGroup.TextrueTangentInfo info = VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, vertex);
                                tangentValues.Add(info.txTangent);
                                bitangentValues.Add(info.txBitangent);
                                // The stored texCoordCount is later written for the TEXTANGENT, TEXBINORMAL and
                                // TEXCOORD inputs of every face corner that uses this group.
                                vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray].attachingGroup0.index = texCoordCount;
                            } else {
                                uvValues.Add(new Vector2(vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j - 1].u, vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j - 1].v));
                                VertexAttachingGroup.TextrueTangentInfo info2 = VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j - 1], vertex);
                                tangentValues.Add(info2.txTangent);
                                bitangentValues.Add(info2.txBitangent);
                                vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray].attachingGroupsExtended[j - 1].index = texCoordCount;
                            }
                            texCoordCount++;
                        }
                        vertexCount++;
                    }
                    // The component's export name comes from exportMiscInfo.component_name_talble,
                    // and every source id is built by suffixing it. For example, a name "Body"
                    // gives "Body-Pos", "Body-0-Normal", "Body-Tangent", "Body-Binormal",
                    // "Body-Color" and "Body-map".
                    string componentId = (string) exportMiscInfo.component_name_talble[component];
                    string positionSourceID = componentId + "-Pos";
                    string normalSourceID = componentId + "-0-Normal";
                    string tangentSourceID = componentId + "-Tangent";
                    string sourceName = componentId + "-Binormal";
                    string vertexColorSourceID = componentId + "-Color";
                    string uvSourceID = componentId + "-map";
                    // Positions are always written. The other sources are written only when the
                    // matching option is on, and the face writers test the same options so that
                    // they never reference a source that was skipped.
                    this.Write_Vector3_source_Element(writer, positionValues, positionSourceID);
                    // Normals depend only on the daeExport_exportNormals setting, not on any
                    // exportMiscInfo flag. The face writers check the same setting before adding a
                    // NORMAL input.
                    if (ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportNormals) {
                        this.Write_Vector3_source_Element(writer, normalValues, normalSourceID);
                    }
                    if (exportMiscInfo.exportTexture) {
                        // With flipV set, every bitangent is negated before it is written, e.g.
                        // (0, 1, 0) becomes (0, -1, 0). The UVs are written unchanged by this
                        // method.
                        if (exportMiscInfo.flipV) {
                            for (int k = 0; k < bitangentValues.Count; k++) {
                                bitangentValues[k] = (Vector3) (-((Vector3) bitangentValues[k]));
                            }
                        }
                        // Tangents require exportTexture as well as the tangent setting. The face
                        // writers test the same pair of conditions before adding TEXTANGENT/TEXBINORMAL
                        // inputs.
                        if (ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportTxTangents) {
                            this.Write_Vector3_source_Element(writer, tangentValues, tangentSourceID);
                            this.Write_Vector3_source_Element(writer, bitangentValues, sourceName);
                        }
                    }
                    // Colors form one entry per vertex, which is why the face writers can reuse
                    // the vertex index as the COLOR index.
                    if (exportMiscInfo.exportVertexColor) {
                        this.Write_Color_source_Element(writer, colorValues, vertexColorSourceID);
                    }
                    if (exportMiscInfo.exportTexture) {
                        this.Write_UV_source_Element(writer, uvValues, uvSourceID);
                    }
                    // The `<vertices>` element wraps the position source under one id that every
                    // face element's VERTEX input points to. Passing -1 as the offset makes
                    // Write_input_Element leave the offset attribute off.
                    writer.WriteStartElement("vertices");
                    string verticesID = componentId + "-vertices";
                    writer.WriteAttributeString("id", verticesID);
                    this.Write_input_Element(writer, "POSITION", "#" + positionSourceID, -1);
                    writer.WriteEndElement();
                    ArrayList polygonGroups = new ArrayList();
                    ArrayList groupNames = new ArrayList();
                    // generalFlag serves as a visited mark. The first pass clears it on every
                    // group reachable from this component's polygons, because the second pass
                    // skips groups whose flag is already true.
                    if (exportMiscInfo.exportGrouping) {
                        foreach (BasePolygon polygon in component.ar_Polys) {
                            if (polygon.polygonGroupHolder != null) {
                                foreach (GeneralGroup group in polygon.polygonGroupHolder.groups) {
                                    group.generalFlag = false;
                                }
                            }
                        }
                        // Collects each distinct group once, in the order of its first appearance
                        // while scanning polygons and each polygon's groups.
                        foreach (BasePolygon polygon2 in component.ar_Polys) {
                            if (polygon2.polygonGroupHolder != null) {
                                foreach (GeneralGroup group2 in polygon2.polygonGroupHolder.groups) {
                                    if (!group2.generalFlag) {
                                        polygonGroups.Add(group2);
                                        group2.generalFlag = true;
                                        // Whitespace is stripped because `<polygroupnames>`
                                        // separates names with spaces. GetUniqueName is checked
                                        // against names already taken in this component, and the
                                        // result is stored back on the group, so the model's group
                                        // name itself changes.
                                        group2.name = My3DUtil.RemoveWhiteSpaceInName(group2.name);
                                        group2.name = My3DUtil.GetUniqueName(groupNames, group2.name);
                                        groupNames.Add(group2.name);
                                    }
                                }
                            }
                        }
                        // A group's index is its position in polygonGroups. It becomes the number written
                        // in face element names and also the position of its name in
                        // <polygroupnames>.
                        for (int m = 0; m < polygonGroups.Count; m++) {
                            ((GeneralGroup) polygonGroups[m]).index = m;
                        }
                    }
                    // The loop runs one pass more than there are materials. The final pass leaves
                    // key null and gathers polygons that have no material. For example, with two
                    // materials, n = 0 and 1 handle those materials and n = 2 handles null.
                    ArrayList materialList = component.characterHolder.GetMaterialList();
                    for (int n = 0; n < (materialList.Count + 1); n++) {
                        SkinMaterial key = null;
                        if (n < materialList.Count) {
                            key = (SkinMaterial) materialList[n];
                        }
                        string mtrName = null;
                        if (key != null) {
                            // When key is null, mtrName stays null, and the face writers then omit
                            // the material attribute.
                            mtrName = (string) exportMiscInfo.skinMaterial_name_talble[key];
                        }
                        ArrayList materialPolys = new ArrayList();
                        foreach (BasePolygon polygon3 in component.ar_Polys) {
                            // A polygon joins this pass only if its material is this key, or if
                            // both are null. A polygon whose material is neither null nor in
                            // materialList matches no pass and is not written.
                            if (((polygon3.skinMaterial != null) && (polygon3.skinMaterial == key)) || ((polygon3.skinMaterial == null) && (key == null))) {
                                materialPolys.Add(polygon3);
                            }
                        }
                        // Materials with no polygons produce no face element at all.
                        if (materialPolys.Count > 0) {
                            if (exportMiscInfo.exportGrouping) {
                                // Repeatedly takes the first remaining polygon and pulls out every
                                // other polygon with the same set of groups according to
                                // GeneralGroupHolder.SameGroup, until the material's list is
                                // empty.
                                while (materialPolys.Count > 0) {
                                    ArrayList groupPolys = new ArrayList();
                                    BasePolygon item = (BasePolygon) materialPolys[0];
                                    groupPolys.Add(item);
                                    // The seed is removed before the scan so it is not matched
                                    // against itself. The matches are removed only after the
                                    // foreach ends, because removing from an ArrayList while
                                    // enumerating it throws InvalidOperationException.
                                    materialPolys.Remove(item);
                                    foreach (BasePolygon polygon5 in materialPolys) {
                                        if (GeneralGroupHolder.SameGroup(item.polygonGroupHolder, polygon5.polygonGroupHolder)) {
                                            groupPolys.Add(polygon5);
                                        }
                                    }
                                    foreach (object obj2 in groupPolys) {
                                        materialPolys.Remove(obj2);
                                    }
                                    // Splits each group set again by exact smoothFlags equality.
                                    // For example, polygons with flags 1, 2 and 1 form two
                                    // elements, {first, third} and {second}, each written
                                    // separately. Within one element, every polygon then shares
                                    // both groups and smoothing, which is what the element's name
                                    // attribute encodes.
                                    while (groupPolys.Count > 0) {
                                        ArrayList smoothPolys = new ArrayList();
                                        BasePolygon polygon6 = (BasePolygon) groupPolys[0];
                                        smoothPolys.Add(polygon6);
                                        groupPolys.Remove(polygon6);
                                        foreach (BasePolygon polygon7 in groupPolys) {
                                            if (polygon7.smoothFlags == polygon6.smoothFlags) {
                                                smoothPolys.Add(polygon7);
                                            }
                                        }
                                        foreach (object obj3 in smoothPolys) {
                                            groupPolys.Remove(obj3);
                                        }
                                        // exportMiscInfo.polylist chooses between one `<polylist>`
                                        // with n-gons kept whole and one `<triangles>` with n-gons
                                        // fan-triangulated. smoothPolys always holds at least the
                                        // seed polygon, which the writers rely on when they read
                                        // polys[0].
                                        if (exportMiscInfo.polylist) {
                                            this.Write_polylist_Element(writer, component, smoothPolys, mtrName, verticesID, positionSourceID, normalSourceID, tangentSourceID, sourceName, vertexColorSourceID, uvSourceID);
                                        } else {
                                            this.Write_triangles_Element(writer, component, smoothPolys, mtrName, verticesID, positionSourceID, normalSourceID, tangentSourceID, sourceName, vertexColorSourceID, uvSourceID);
                                        }
                                    }
                                }
                            } else if (exportMiscInfo.polylist) {
                                this.Write_polylist_Element(writer, component, materialPolys, mtrName, verticesID, positionSourceID, normalSourceID, tangentSourceID, sourceName, vertexColorSourceID, uvSourceID);
                            } else {
                                this.Write_triangles_Element(writer, component, materialPolys, mtrName, verticesID, positionSourceID, normalSourceID, tangentSourceID, sourceName, vertexColorSourceID, uvSourceID);
                            }
                        }
                    }
                    // Written after all face elements, so every group's index has already been
                    // used in the element names it is listed for.
                    this.WritePolygonGroupNames(writer, component, polygonGroups);
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Emits the group names inside an `&lt;extra&gt;&lt;technique profile=...&gt;`
                /// block, where the profile comes from AbstractGraphicWindow.ProdName. The Nth name
                /// corresponds to group index N in the face element names. Nothing is written when
                /// grouping is off or no polygon has a group.
                /// </summary>
                private void WritePolygonGroupNames(XmlWriter writer, BaseComponent component, ArrayList polyGroups) {
                    if (exportMiscInfo.exportGrouping && (polyGroups.Count > 0)) {
                        writer.WriteStartElement("extra");
                        writer.WriteStartElement("technique");
                        writer.WriteAttributeString("profile", AbstractGraphicWindow.ProdName);
                        writer.WriteStartElement("polygroupnames");
                        foreach (GeneralGroup group in polyGroups) {
                            // Each name is followed by a space, including the last one. For
                            // example, groups "Arm" and "Leg" become "Arm Leg ".
                            writer.WriteString(group.name + " ");
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }
                
                /// <summary>
                /// Writes the given polygons as one `&lt;triangles&gt;` element. Each polygon is
                /// fan-triangulated from its first vertex, and every corner writes one index per
                /// declared input.
                /// </summary>
                private void Write_triangles_Element(XmlWriter writer, BaseComponent component, ArrayList polys, string mtrName, string verticesID, string positionSourceID, string normalSourceID, string tangentSourceID, string bitangentSourceID, string vertexColorSourceID, string uvSourceID) {
                    writer.WriteStartElement("triangles");
                    // The name attribute joins the group indices of the first polygon, each
                    // followed by '^', and then its smoothFlags. For example, groups with indices
                    // 0 and 3 and smoothFlags 5 give "0^3^5". Reading polys[0] requires a
                    // non-empty list.
                    if (exportMiscInfo.exportGrouping) {
                        BasePolygon polygon = (BasePolygon) polys[0];
                        string str = string.Empty;
                        if (polygon.polygonGroupHolder != null) {
                            foreach (GeneralGroup group in polygon.polygonGroupHolder.groups) {
                                str = str + group.index + "^";
                            }
                        }
                        str = str + polygon.smoothFlags;
                        writer.WriteAttributeString("name", str);
                    }
                    if (mtrName != null) {
                        writer.WriteAttributeString("material", mtrName);
                    }
                    // Each n-sided polygon yields n - 2 fan triangles. For example, a quad and a
                    // pentagon give 2 + 3 = 5. This assumes numVertexs_XXX matches the length of
                    // GetVertexArray, which drives the loop below.
                    int triangleCount = 0;
                    foreach (BasePolygon polygon2 in polys) {
                        triangleCount += polygon2.component.ar_PolyVertexInfos[polygon2.polyIndexInArray].numVertexs_XXX - 2;
                    }
                    writer.WriteAttributeString("count", triangleCount.ToString());
                    // Offsets are assigned in declaration order: VERTEX, then NORMAL, TEXTANGENT,
                    // TEXBINORMAL, COLOR and TEXCOORD, skipping any that are disabled. The corner
                    // loop below writes its indices in exactly this order under the same
                    // conditions, so adding or reordering an input requires the same change in
                    // both places.
                    int offset = 0;
                    this.Write_input_Element(writer, "VERTEX", "#" + verticesID, offset);
                    offset++;
                    if (ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportNormals) {
                        this.Write_input_Element(writer, "NORMAL", "#" + normalSourceID, offset);
                        offset++;
                    }
                    if (exportMiscInfo.exportTexture && ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportTxTangents) {
                        this.Write_input_Element(writer, "TEXTANGENT", "#" + tangentSourceID, offset);
                        offset++;
                        this.Write_input_Element(writer, "TEXBINORMAL", "#" + bitangentSourceID, offset);
                        offset++;
                    }
                    if (exportMiscInfo.exportVertexColor) {
                        this.Write_input_Element(writer, "COLOR", "#" + vertexColorSourceID, offset);
                        offset++;
                    }
                    if (exportMiscInfo.exportTexture) {
                        this.Write_input_Element(writer, "TEXCOORD", "#" + uvSourceID, offset);
                        offset++;
                    }
                    writer.WriteStartElement("p");
                    foreach (BasePolygon polygon3 in polys) {
                        // The fan pairs vertex 0 with each consecutive edge. For a quad v0 v1 v2
                        // v3, the triangles are (v0, v1, v2) and (v0, v2, v3).
                        BaseVertex[] vertexArray = BasePolygon.GetVertexArray(polygon3);
                        BaseVertex vertex = vertexArray[0];
                        for (int i = 0; i < (vertexArray.Length - 2); i++) {
                            BaseVertex vertex2 = vertexArray[i + 1];
                            BaseVertex vertex3 = vertexArray[i + 2];
                            ArrayList cornerVertices = new ArrayList();
                            cornerVertices.Add(vertex);
                            cornerVertices.Add(vertex2);
                            cornerVertices.Add(vertex3);
                            foreach (BaseVertex cornerVertex in cornerVertices) {
                                // Index for the VERTEX input, which also serves as the index into
                                // the position source.
                                writer.WriteString(cornerVertex.vertexIndexInArray.ToString() + " ");
                                if (ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportNormals) {
                                    // Searches the corner vertex's smooth groups in the same order
                                    // Write_mesh_Element used, and takes the stored normal
                                    // position of the first group that contains this polygon. If
                                    // no group matches, 0 is written.
                                    int normalIndex = 0;
                                    for (int j = 0; j < cornerVertex.component.ar_VertexSmoothGroupInfos[cornerVertex.vertexIndexInArray].numSmoothGroups; j++) {
                                        bool groupFound = false;
                                        if (j == 0) {
                                            if (VertexSmoothGroup.ContainsPoly(ref cornerVertex.component.ar_VertexSmoothGroupInfos[cornerVertex.vertexIndexInArray].smoothGroup0, polygon3)) {
                                                normalIndex = cornerVertex.component.ar_VertexAttachingGroupMiscInfos[cornerVertex.vertexIndexInArray].smoothGroup0.index;
                                                groupFound = true;
                                            }
                                        } else if (VertexSmoothGroup.ContainsPoly(ref cornerVertex.component.ar_VertexSmoothGroupInfos[cornerVertex.vertexIndexInArray].smoothGroupsExtended[j - 1], polygon3)) {
                                            normalIndex = cornerVertex.component.ar_VertexAttachingGroupMiscInfos[cornerVertex.vertexIndexInArray].smoothGroupsExtended[j - 1].index;
                                            groupFound = true;
                                        }
                                        if (groupFound) {
                                            break;
                                        }
                                    }
                                    writer.WriteString(normalIndex.ToString() + " ");
                                }
                                if (exportMiscInfo.exportTexture && ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportTxTangents) {
                                    // The tangent and bitangent of an attaching group share its
                                    // index, so the same number is written twice: once for TEXTANGENT
                                    // and once for TEXBINORMAL.
                                    int tangentIndex = 0;
                                    // The attaching-group array and the misc-data array are
                                    // indexed by the same k, so entry k of the misc data holds the
                                    // texCoordCount stored for attaching group k.
                                    VertexAttachingGroup[] vertexAttachingGroupArray = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray]);
                                    VertexAttachingGroupMiscData[] vertexAttachingGroupMiscDataArray = VertexAttachingGroupMiscInfo.GetVertexAttachingGroupArray(ref cornerVertex.component.ar_VertexAttachingGroupMiscInfos[cornerVertex.vertexIndexInArray]);
                                    // Picks the first attaching group for which
                                    // VertexAttachingGroup.ContainsPoly, given the vertex's
                                    // smoothGroup0, that group and this polygon, returns true. If
                                    // none matches, index 0 is written.
                                    for (int k = 0; k < vertexAttachingGroupArray.Length; k++) {
                                        if (VertexAttachingGroup.ContainsPoly(ref cornerVertex.component.ar_VertexSmoothGroupInfos[cornerVertex.vertexIndexInArray].smoothGroup0, ref vertexAttachingGroupArray[k], polygon3)) {
                                            tangentIndex = vertexAttachingGroupMiscDataArray[k].index;
                                            break;
                                        }
                                    }
                                    writer.WriteString(tangentIndex.ToString() + " ");
                                    writer.WriteString(tangentIndex.ToString() + " ");
                                }
                                if (exportMiscInfo.exportVertexColor) {
                                    // COLOR reuses the vertex index because the color source holds
                                    // exactly one entry per vertex.
                                    writer.WriteString(cornerVertex.vertexIndexInArray.ToString() + " ");
                                }
                                if (exportMiscInfo.exportTexture) {
                                    // Uses the same lookup as the tangent index, so TEXCOORD gets
                                    // the same number that was written for TEXTANGENT and
                                    // TEXBINORMAL.
                                    int uvIndex = 0;
                                    VertexAttachingGroup[] groupArray2 = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref cornerVertex.component.ar_VertexAttachingGroupInfos[cornerVertex.vertexIndexInArray]);
                                    VertexAttachingGroupMiscData[] dataArray2 = VertexAttachingGroupMiscInfo.GetVertexAttachingGroupArray(ref cornerVertex.component.ar_VertexAttachingGroupMiscInfos[cornerVertex.vertexIndexInArray]);
                                    for (int m = 0; m < groupArray2.Length; m++) {
                                        if (VertexAttachingGroup.ContainsPoly(ref cornerVertex.component.ar_VertexSmoothGroupInfos[cornerVertex.vertexIndexInArray].smoothGroup0, ref groupArray2[m], polygon3)) {
                                            uvIndex = dataArray2[m].index;
                                            break;
                                        }
                                    }
                                    writer.WriteString(uvIndex.ToString() + " ");
                                }
                            }
                        }
                    }
                    // Closes `<p>`, then `<triangles>`.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Writes the given polygons as one `&lt;polylist&gt;` element, with each polygon
                /// kept whole. `&lt;vcount&gt;` gives each polygon's corner count, and `&lt;p&gt;`
                /// gives its corners in GetVertexArray order, using the same per-corner index
                /// layout as Write_triangles_Element.
                /// </summary>
                private void Write_polylist_Element(XmlWriter writer, BaseComponent component, ArrayList polys, string mtrName, string verticesID, string positionSourceID, string normalSourceID, string tangentSourceID, string bitangentSourceID, string vertexColorSourceID, string uvSourceID) {
                    writer.WriteStartElement("polylist");
                    // Builds the same "group indices ^ smoothFlags" name as the triangles writer,
                    // from polys[0], so the list must not be empty.
                    if (exportMiscInfo.exportGrouping) {
                        BasePolygon polygon = (BasePolygon) polys[0];
                        string str = string.Empty;
                        if (polygon.polygonGroupHolder != null) {
                            foreach (GeneralGroup group in polygon.polygonGroupHolder.groups) {
                                str = str + group.index + "^";
                            }
                        }
                        str = str + polygon.smoothFlags;
                        writer.WriteAttributeString("name", str);
                    }
                    if (mtrName != null) {
                        writer.WriteAttributeString("material", mtrName);
                    }
                    // For a polylist, count is the number of polygons, not triangles.
                    writer.WriteAttributeString("count", polys.Count.ToString());
                    // Input order and conditions match the corner loop below and the triangles
                    // writer, so either writer produces the same index layout per corner.
                    int offset = 0;
                    this.Write_input_Element(writer, "VERTEX", "#" + verticesID, offset);
                    offset++;
                    if (ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportNormals) {
                        this.Write_input_Element(writer, "NORMAL", "#" + normalSourceID, offset);
                        offset++;
                    }
                    if (exportMiscInfo.exportTexture && ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportTxTangents) {
                        this.Write_input_Element(writer, "TEXTANGENT", "#" + tangentSourceID, offset);
                        offset++;
                        this.Write_input_Element(writer, "TEXBINORMAL", "#" + bitangentSourceID, offset);
                        offset++;
                    }
                    if (exportMiscInfo.exportVertexColor) {
                        this.Write_input_Element(writer, "COLOR", "#" + vertexColorSourceID, offset);
                        offset++;
                    }
                    if (exportMiscInfo.exportTexture) {
                        this.Write_input_Element(writer, "TEXCOORD", "#" + uvSourceID, offset);
                        offset++;
                    }
                    // One corner count per polygon, each followed by a space. For example, a quad
                    // and a triangle give "4 3 ". A reader uses these counts to split `<p>`, so
                    // they must match the number of corners written for each polygon.
                    writer.WriteStartElement("vcount");
                    foreach (BasePolygon polygon3 in polys) {
                        writer.WriteString(polygon3.component.ar_PolyVertexInfos[polygon3.polyIndexInArray].numVertexs_XXX.ToString() + " ");
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("p");
                    foreach (BasePolygon polygon4 in polys) {
                        // Each corner writes its indices in input order: vertex, normal, tangent
                        // twice, color, UV, skipping any that are disabled.
                        foreach (BaseVertex vertex in BasePolygon.GetVertexArray(polygon4)) {
                            writer.WriteString(vertex.vertexIndexInArray.ToString() + " ");
                            if (ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportNormals) {
                                // Same smooth-group search as in the triangles writer. The first
                                // group containing this polygon supplies the normal index, and 0
                                // is used if none does.
                                int normalIndex = 0;
                                for (int j = 0; j < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; j++) {
                                    bool groupFound = false;
                                    if (j == 0) {
                                        if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, polygon4)) {
                                            normalIndex = vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray].smoothGroup0.index;
                                            groupFound = true;
                                        }
                                    } else if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j - 1], polygon4)) {
                                        normalIndex = vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray].smoothGroupsExtended[j - 1].index;
                                        groupFound = true;
                                    }
                                    if (groupFound) {
                                        break;
                                    }
                                }
                                writer.WriteString(normalIndex.ToString() + " ");
                            }
                            if (exportMiscInfo.exportTexture && ModelDesigner.SceneIO.FileFormatOptionSettingFormDerived.customSettingsUsed.daeExport_exportTxTangents) {
                                int tangentIndex = 0;
                                VertexAttachingGroup[] vertexAttachingGroupArray = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                                VertexAttachingGroupMiscData[] vertexAttachingGroupMiscDataArray = VertexAttachingGroupMiscInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray]);
                                // First-match search over the attaching groups, with k indexing
                                // both parallel arrays. The result, or 0 if nothing matches, is
                                // written for both TEXTANGENT and TEXBINORMAL.
                                for (int k = 0; k < vertexAttachingGroupArray.Length; k++) {
                                    if (VertexAttachingGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertexAttachingGroupArray[k], polygon4)) {
                                        tangentIndex = vertexAttachingGroupMiscDataArray[k].index;
                                        break;
                                    }
                                }
                                writer.WriteString(tangentIndex.ToString() + " ");
                                writer.WriteString(tangentIndex.ToString() + " ");
                            }
                            if (exportMiscInfo.exportVertexColor) {
                                writer.WriteString(vertex.vertexIndexInArray.ToString() + " ");
                            }
                            if (exportMiscInfo.exportTexture) {
                                int uvIndex = 0;
                                VertexAttachingGroup[] groupArray2 = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                                VertexAttachingGroupMiscData[] dataArray2 = VertexAttachingGroupMiscInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupMiscInfos[vertex.vertexIndexInArray]);
                                // Same lookup as the tangent index above, so the UV index equals
                                // the tangent index for this corner.
                                for (int m = 0; m < groupArray2.Length; m++) {
                                    if (VertexAttachingGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref groupArray2[m], polygon4)) {
                                        uvIndex = dataArray2[m].index;
                                        break;
                                    }
                                }
                                writer.WriteString(uvIndex.ToString() + " ");
                            }
                        }
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Writes one `&lt;input&gt;` with its semantic and source reference. Any negative
                /// offset leaves the offset attribute out, which is how the `&lt;vertices&gt;`
                /// input is written without one.
                /// </summary>
                private void Write_input_Element(XmlWriter writer, string semantic, string source, int offset) {
                    writer.WriteStartElement("input");
                    writer.WriteAttributeString("semantic", semantic);
                    writer.WriteAttributeString("source", source);
                    if (offset > -1) {
                        writer.WriteAttributeString("offset", offset.ToString());
                    }
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Writes a `&lt;source&gt;` with one float per value and an accessor of stride 1
                /// that has a single param named paramName. Every element of values must be a boxed
                /// float, or the foreach cast throws.
                /// </summary>
                private void Write_Float_source_Element(XmlWriter writer, ArrayList values, string sourceName, string paramName) {
                    writer.WriteStartElement("source");
                    writer.WriteAttributeString("id", sourceName);
                    writer.WriteStartElement("float_array");
                    writer.WriteAttributeString("id", sourceName + "-array");
                    writer.WriteAttributeString("count", values.Count.ToString());
                    foreach (float num in values) {
                        writer.WriteString(ModelFormatConverterTopLayer.GetTrimedFloatString(num) + " ");
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("technique_common");
                    writer.WriteStartElement("accessor");
                    writer.WriteAttributeString("source", "#" + sourceName + "-array");
                    writer.WriteAttributeString("count", values.Count.ToString());
                    writer.WriteAttributeString("stride", "1");
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", paramName);
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Writes a `&lt;source&gt;` of 3D vectors. The float_array count is three times
                /// the number of vectors, while the accessor count is the vector count. For
                /// example, 5 vectors give a float_array count of 15, an accessor count of 5 and a
                /// stride of 3. Each value must be a boxed Vector3.
                /// </summary>
                private void Write_Vector3_source_Element(XmlWriter writer, ArrayList values, string sourceName) {
                    writer.WriteStartElement("source");
                    writer.WriteAttributeString("id", sourceName);
                    writer.WriteStartElement("float_array");
                    writer.WriteAttributeString("id", sourceName + "-array");
                    writer.WriteAttributeString("count", (3 * values.Count).ToString());
                    foreach (Vector3 vector in values) {
                        string str = string.Empty;
                        // Each component is formatted by GetTrimedFloatString and followed by a
                        // space, so consecutive vectors run on as one space-separated list.
                        str = str + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.X) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.Y) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.Z) + " ";
                        writer.WriteString(str);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("technique_common");
                    writer.WriteStartElement("accessor");
                    writer.WriteAttributeString("source", "#" + sourceName + "-array");
                    writer.WriteAttributeString("count", values.Count.ToString());
                    writer.WriteAttributeString("stride", "3");
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "X");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "Y");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "Z");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Same layout as the Vector3 writer but with four floats per value, so the array
                /// count is 4 × n and the stride is 4. The params are named X, Y, Z and ANGLE. Each
                /// value must be a boxed Vector4.
                /// </summary>
                private void Write_Vector4_source_Element(XmlWriter writer, ArrayList values, string sourceName) {
                    writer.WriteStartElement("source");
                    writer.WriteAttributeString("id", sourceName);
                    writer.WriteStartElement("float_array");
                    writer.WriteAttributeString("id", sourceName + "-array");
                    writer.WriteAttributeString("count", (4 * values.Count).ToString());
                    foreach (Vector4 vector in values) {
                        string str = string.Empty;
                        str = str + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.X) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.Y) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.Z) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.W) + " ";
                        writer.WriteString(str);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("technique_common");
                    writer.WriteStartElement("accessor");
                    writer.WriteAttributeString("source", "#" + sourceName + "-array");
                    writer.WriteAttributeString("count", values.Count.ToString());
                    writer.WriteAttributeString("stride", "4");
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "X");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "Y");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "Z");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "ANGLE");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                
                /// <summary>
                /// Writes the UV `&lt;source&gt;` with two floats per entry and params S and T. For
                /// example, 10 UVs give a float_array count of 20 and an accessor count of 10.
                /// Entries follow texCoordCount order, which is the index the face writers emit for
                /// TEXCOORD.
                /// </summary>
                private void Write_UV_source_Element(XmlWriter writer, ArrayList values, string sourceName) {
                    writer.WriteStartElement("source");
                    writer.WriteAttributeString("id", sourceName);
                    writer.WriteStartElement("float_array");
                    writer.WriteAttributeString("id", sourceName + "-array");
                    writer.WriteAttributeString("count", (2 * values.Count).ToString());
                    foreach (Vector2 vector in values) {
                        string str = string.Empty;
                        str = str + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.X) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(vector.Y) + " ";
                        writer.WriteString(str);
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("technique_common");
                    writer.WriteStartElement("accessor");
                    writer.WriteAttributeString("source", "#" + sourceName + "-array");
                    writer.WriteAttributeString("count", values.Count.ToString());
                    writer.WriteAttributeString("stride", "2");
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "S");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteStartElement("param");
                    writer.WriteAttributeString("name", "T");
                    writer.WriteAttributeString("type", "float");
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
        }
    }
}
