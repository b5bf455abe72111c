using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelFormatConverter
    {
        private partial class Collada
        {
            #region Create Effect(Material)

            void Write_effect_Element(XmlWriter writer, SkinMaterial skm)
            {
                writer.WriteStartElement("effect");
                // This id must be the same as the "#name-fx" url written in library_materials.
                writer.WriteAttributeString("id", (string)exportMiscInfo.skinMaterial_name_talble[skm] + "-fx");
                writer.WriteStartElement("profile_COMMON");

                if (skm.fileNameOnObject != null)
                {
                    // A texture file with no image name gets no sampler. Write_phong_Element still
                    // references "-sampler" whenever exportTexture is on.
                    string sampler2DName = (string)exportMiscInfo.txFileName_imageName_table[skm.fileNameOnObject];
                    if (sampler2DName != null)
                    {
                        writer.WriteStartElement("newparam");
                        writer.WriteAttributeString("sid", sampler2DName + "-surface");
                        writer.WriteStartElement("surface");
                        writer.WriteAttributeString("type", "2D");
                        writer.WriteElementString("init_from", sampler2DName);
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteStartElement("newparam");
                        writer.WriteAttributeString("sid", sampler2DName + "-sampler");
                        writer.WriteStartElement("sampler2D");
                        writer.WriteElementString("source", sampler2DName + "-surface");
                        writer.WriteElementString("minfilter", "LINEAR_MIPMAP_LINEAR");
                        writer.WriteElementString("magfilter", "LINEAR");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                }

                writer.WriteStartElement("technique");
                writer.WriteAttributeString("sid", "common");
                Write_phong_Element(writer, skm);
                writer.WriteEndElement();

                writer.WriteStartElement("extra");
                writer.WriteStartElement("technique");
                writer.WriteAttributeString("profile", AbstractGraphicWindow.ProdName);
                writer.WriteElementString("diffuse", GetColorString(skm.material.Diffuse.ToColor()));
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            void Write_phong_Element(XmlWriter writer, SkinMaterial skm)
            {
                writer.WriteStartElement("phong");
                WriteSimpleColorElement(writer, "emission", skm.material.Emissive.ToColor());
                WriteSimpleColorElement(writer, "ambient", skm.material.Ambient.ToColor());
                
                if (exportMiscInfo.exportTexture && skm.fileNameOnObject != null)
                {
                    writer.WriteStartElement("diffuse");
                    writer.WriteElementString("texture", exportMiscInfo.txFileName_imageName_table[skm.fileNameOnObject] + "-sampler");
                    writer.WriteEndElement();
                }
                else
                {
                    WriteSimpleColorElement(writer, "diffuse", skm.material.Diffuse.ToColor());
                }
                
                WriteSimpleColorElement(writer, "specular", skm.material.Specular.ToColor());
                writer.WriteStartElement("shininess");
                // Power is the specular exponent and is written as the phong shininess.
                writer.WriteElementString("float", ModelFormatConverter.GetTrimedFloatString(skm.material.Power));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            void WriteSimpleColorElement(XmlWriter writer, String elementName, Color color)
            {
                writer.WriteStartElement(elementName);
                writer.WriteElementString("color", GetColorString(color));
                writer.WriteEndElement();
            }

            #endregion

            #region Create library_materials

            void Write_library_materials_Element(XmlWriter writer)
            {
                //Here we list all materials that are needed
                if (exportMiscInfo.usedMaterials.Count > 0)
                {
                    writer.WriteStartElement("library_materials");
                    foreach (SkinMaterial skm in exportMiscInfo.usedMaterials)
                    {
                        String skm_name = (string)exportMiscInfo.skinMaterial_name_talble[skm];
                        writer.WriteStartElement("material");
                        writer.WriteAttributeString("id", skm_name);
                        writer.WriteStartElement("instance_effect");
                        writer.WriteAttributeString("url", "#" + skm_name + "-fx");
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }

            #endregion

            #region Create 'library_lights'

            void Write_library_lights_Element(XmlWriter writer)
            {
                writer.WriteStartElement("library_lights");

                for (int i = 0; i < exportMiscInfo.lightObjects.Count; i++)
                {
                    AbstractGraphicWindow.LightObject light = (AbstractGraphicWindow.LightObject)exportMiscInfo.lightObjects[i];
                    Write_light_Element(writer, light, i);
                } //for

                //To export ambient light
                Write_light_Element(writer, null, -1);

                writer.WriteEndElement();
            }

            void Write_light_Element(XmlWriter writer, AbstractGraphicWindow.LightObject light, int lightIndex)
            {
                string light_name;
                if (lightIndex > -1)
                {
                    light_name = "light_" + lightIndex.ToString();
                }
                else //ambient
                {
                    light_name = "ambient_light";
                }

                writer.WriteStartElement("light");
                writer.WriteAttributeString("id", light_name);
                writer.WriteAttributeString("name", light_name);
                writer.WriteStartElement("technique_common");
                if (lightIndex > -1)
                {
                    writer.WriteStartElement("directional");
                    writer.WriteStartElement("color");
                    Color ls = light.Diffuse;
                    string ls1 = ModelFormatConverter.GetTrimedFloatString(ls.R / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(ls.G / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(ls.B / 255f);

                    writer.WriteString(ls1);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                else //ambient
                {
                    writer.WriteStartElement("ambient");
                    writer.WriteStartElement("color");
                    Color ls = exportMiscInfo.ambientColor;
                    string ls1 = ModelFormatConverter.GetTrimedFloatString(ls.R / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(ls.G / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(ls.B / 255f);
                    writer.WriteString(ls1);
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                if (light != null)
                {
                    writer.WriteStartElement("technique");
                    writer.WriteAttributeString("profile", AbstractGraphicWindow.ProdName);
                    writer.WriteStartElement("light_ambient_color");
                    writer.WriteString(
                        ModelFormatConverter.GetTrimedFloatString(
                        light.Ambient.R / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(
                        light.Ambient.G / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(light.Ambient.B / 255f));
                    writer.WriteEndElement();
                    writer.WriteStartElement("light_specular_color");
                    writer.WriteString(
                        ModelFormatConverter.GetTrimedFloatString(
                        light.Specular.R / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(
                        light.Specular.G / 255f) + " " +
                        ModelFormatConverter.GetTrimedFloatString(light.Specular.B / 255f));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            #endregion

            #region Create 'library_controllers'

            void Write_library_controllers_Element(XmlWriter writer)
            {
                writer.WriteStartElement("library_controllers");

                foreach (BaseComponent bec in exportMiscInfo.characterHolder.components)
                {
                    FrameDerived[] fmes = bec.GetFrames();
                    // Only components that have frames get a skin controller. Components without
                    // frames keep only their geometry.
                    if (fmes != null && fmes.Length > 0)
                    {
                        Write_controller_Element(writer, bec);
                    }
                } //end foreach

                writer.WriteEndElement();
            }

            void Write_controller_Element(XmlWriter writer, BaseComponent component)
            {
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                String controller_name = "skin-" + component_name;
                writer.WriteStartElement("controller");
                writer.WriteAttributeString("id", controller_name);
                writer.WriteAttributeString("name", controller_name);
                Write_skin_Element(writer, component);
                writer.WriteEndElement();
            }

            /// <summary>
            /// Bone weights and joints is taken care of here
            /// </summary>
            void Write_skin_Element(XmlWriter writer, BaseComponent component)
            {
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                writer.WriteStartElement("skin"); //source attribute is required

                writer.WriteAttributeString("source", "#" + component_name);

                writer.WriteStartElement("bind_shape_matrix");
                // The bind shape matrix is the root frame's combined transform. The inverse bind
                // matrices below are built relative to this same matrix.
                String mtStr = GetMatrixString(component.frame.CombinedTransformationMatrix);
                writer.WriteString(mtStr);
                writer.WriteEndElement();

                WriteSkinSources(writer, component);
                
                writer.WriteEndElement();
            }

            void WriteSkinSources(XmlWriter writer, BaseComponent component)
            {
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                FrameDerived[] frames = component.GetFrames();
                Matrix[] offsetMatrices = component.GetOffsetMatrices();

                //For joints name array
                writer.WriteStartElement("source");
                String jointArrayName = component_name + "-joints";
                writer.WriteAttributeString("id", jointArrayName);
                writer.WriteStartElement("Name_array ");
                writer.WriteAttributeString("id", jointArrayName + "-array");

                writer.WriteAttributeString("count", frames.Length.ToString());

                foreach (FrameDerived frame in frames)
                {
                    // The names are separated by spaces, so frame names must contain no
                    // whitespace. The order sets the joint indices used in the v list.
                    writer.WriteString((string)exportMiscInfo.frame_name_talble[frame] + " ");
                } //end foreach
                writer.WriteEndElement();

                writer.WriteStartElement("technique_common");
                writer.WriteStartElement("accessor");
                writer.WriteAttributeString("source", "#" + jointArrayName);
                writer.WriteAttributeString("count", frames.Length.ToString());
                writer.WriteAttributeString("stride", "1");

                writer.WriteStartElement("param");
                writer.WriteAttributeString("name", "JOINT"); 

                writer.WriteAttributeString("type", "Name"); 
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                //For bind_pose matrices source
                writer.WriteStartElement("source");
                String bindPoseName = component_name + "-bind-pose";
                writer.WriteAttributeString("id", bindPoseName);
                writer.WriteStartElement("float_array");
                writer.WriteAttributeString("id", bindPoseName + "-array");

                // The count is 16 floats for each offset matrix. The loop walks frames.Length, so
                // the two arrays must be the same length.
                writer.WriteAttributeString("count", (16 * offsetMatrices.Length).ToString());

                string str = string.Empty;
                FrameDerived rtframe = component.frame;
                Matrix mt;
                for (int i = 0; i < frames.Length; i++)
                {
                    FrameDerived frame = frames[i];
                    mt = offsetMatrices[i];

                    // Negating the third row undoes a handedness flip on the joint's frame. The
                    // next block negates the third column when the root frame is flipped. M33 is
                    // negated once for each flip, so it ends up positive when both frames are
                    // flipped.
                    if (frame.isRightHandedChanged)
                    {
                        mt.M31 = -mt.M31;
                        mt.M32 = -mt.M32;
                        mt.M33 = -mt.M33;
                    }
                    if (rtframe.isRightHandedChanged)
                    {
                        mt.M13 = -mt.M13;
                        mt.M23 = -mt.M23;
                        mt.M33 = -mt.M33;
                        mt.M43 = -mt.M43;
                    }
                    // The offset matrix is inverted to get a bone pose, which is multiplied by the
                    // root frame's combined transform, then inverted again. So the matrix written
                    // is (inverse(offset) * rootCombined)⁻¹, relative to the bind_shape_matrix
                    // written above. A singular offset matrix cannot be inverted.
                    mt = Matrix.Invert(mt) * component.frame.CombinedTransformationMatrix;
                    str = GetMatrixString(Matrix.Invert(mt));
                    writer.WriteString(str);
                } //for i
                writer.WriteEndElement();

                writer.WriteStartElement("technique_common");
                writer.WriteStartElement("accessor");
                writer.WriteAttributeString("source", "#" + bindPoseName);
                writer.WriteAttributeString("count", offsetMatrices.Length.ToString());
                writer.WriteAttributeString("stride", "16");

                writer.WriteStartElement("param");
                writer.WriteAttributeString("name", "TRANSFORM");
                writer.WriteAttributeString("type", "float4x4");
                writer.WriteEndElement();

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                //Bone weights 
                ArrayList vcount_list = new ArrayList();
                // Index 0 is fixed at weight 1 and index 1 at weight 0, so exact 1 and 0 weights
                // reuse these entries. Every other weight gets its own entry, even if it repeats,
                // for example 0.5, 0.5 gives indices 2 and 3.
                ArrayList weights_list = new ArrayList(); //It's allowed to have redundant weight.
                weights_list.Add(1f);
                weights_list.Add(0f);

                ArrayList v_list = new ArrayList();
                ArrayList weightIndex_list = new ArrayList();
                foreach (BaseVertex v in component.ar_Vertexs)
                {
                    // A vertex with no blending frames still writes a vcount of 0. This keeps
                    // vcount at one entry per vertex in ar_Vertexs order, and the vertex_weights
                    // count uses totalNumVertexs, so the two must agree.
                    if (v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices != null &&
                        v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices.Length > 0)
                    {
                        vcount_list.Add(v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices.Length);
                        for (int i = 0; i < v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices.Length; i++)
                        {
                            float weight = v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingWeights[i];
                            if (weight == 1.0f)
                            {
                                weightIndex_list.Add(0);
                            }
                            else if (weight == 0.0f)
                            {
                                weightIndex_list.Add(1);
                            }
                            else
                            {
                                weightIndex_list.Add(weights_list.Count);
                                weights_list.Add(weight);
                            }
                            // The joint index is used directly as a position in the joint
                            // Name_array. So blendingFrameIndices must index GetFrames() in the
                            // same order.
                            v_list.Add(v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices[i]);
                        } //for i
                    }
                    else
                    {
                        vcount_list.Add(0);
                    }
                } //end foreach

                writer.WriteStartElement("source");
                String weightsName = component_name + "-weights";
                writer.WriteAttributeString("id", weightsName);

                writer.WriteStartElement("float_array");
                writer.WriteAttributeString("id", weightsName + "-array");

                writer.WriteAttributeString("count", weights_list.Count.ToString());

                foreach (float weight in weights_list)
                {
                    writer.WriteString(ModelFormatConverter.GetTrimedFloatString(weight) + " ");
                }
                writer.WriteEndElement();

                writer.WriteStartElement("technique_common");
                writer.WriteStartElement("accessor");
                writer.WriteAttributeString("source", "#" + weightsName);
                writer.WriteAttributeString("count", weights_list.Count.ToString());
                writer.WriteAttributeString("stride", "1");

                writer.WriteStartElement("param");
                writer.WriteAttributeString("name", "WEIGHT");
                writer.WriteAttributeString("type", "float");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();

                writer.WriteStartElement("joints");
                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "JOINT");
                writer.WriteAttributeString("source", "#" + jointArrayName);
                writer.WriteEndElement();
                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INV_BIND_MATRIX");
                writer.WriteAttributeString("source", "#" + bindPoseName);
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("vertex_weights");
                writer.WriteAttributeString("count", component.totalNumVertexs.ToString());
                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "JOINT");
                writer.WriteAttributeString("source", "#" + jointArrayName);
                writer.WriteAttributeString("offset", "0");
                writer.WriteEndElement();
                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "WEIGHT");
                writer.WriteAttributeString("source", "#" + weightsName);
                writer.WriteAttributeString("offset", "1");
                writer.WriteEndElement();
                writer.WriteStartElement("vcount");
                foreach (int i in vcount_list)
                {
                    writer.WriteString(i.ToString() + " ");
                }
                writer.WriteEndElement();
                writer.WriteStartElement("v");
                for (int i = 0; i < v_list.Count; i++)
                {
                    // Each pair is a joint index at offset 0 and a weight index at offset 1,
                    // matching the two inputs declared above.
                    writer.WriteString((int)v_list[i] + " " + (int)weightIndex_list[i] + " ");
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            #endregion

            #region Create 'library_geometries'

            void Write_library_geometries_Element(XmlWriter writer)
            {
                writer.WriteStartElement("library_geometries");
                foreach (BaseComponent component in exportMiscInfo.characterHolder.components)
                {
                    Write_geometry_Element(writer, component);
                } //end foreach
                writer.WriteEndElement();
            }

            void Write_geometry_Element(XmlWriter writer, BaseComponent component)
            {
                writer.WriteStartElement("geometry");
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                writer.WriteAttributeString("id", component_name);
                writer.WriteAttributeString("name", component_name);
                Write_mesh_Element(writer, component);
                writer.WriteEndElement();
            }

            void Write_mesh_Element(XmlWriter writer, BaseComponent component)
            {
                writer.WriteStartElement("mesh");

                // This is created before the loops below, which write normal and UV indices into
                // ar_VertexAttachingGroupMiscInfos. Write_triangles_Element later reads those
                // indices back.
                VertexAttachingGroupMiscInfo.Create(component);

                int numberOfNormal = 0;
                int numberOfUV = 0;

                ArrayList ar_vPos = new ArrayList();
                ArrayList ar_vColor = new ArrayList();
                ArrayList ar_vNormal = new ArrayList();
                ArrayList ar_vCoord = new ArrayList();
                ArrayList ar_tangent = new ArrayList();
                ArrayList ar_bitangent = new ArrayList();
                foreach (BaseVertex v in component.ar_Vertexs)
                {
                    ar_vPos.Add(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                    ar_vColor.Add(component.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                    // Normals are numbered globally in vertex order and then smooth-group order.
                    // Each stored index is that normal's position in the normal source, for
                    // example vertex 0 with 2 groups takes 0 and 1, and vertex 1 starts at 2.
                    for (int i = 0; i < component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i ++)
                    {
                        if (i == 0)
                        {
                            ar_vNormal.Add(component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0.normal);
                            v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray].smoothGroup0.index = numberOfNormal;
                        }
                        else
                        {
                            ar_vNormal.Add(component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1].normal);
                            v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1].index = numberOfNormal;
                        }
                        numberOfNormal++;
                    }

                    // UVs, tangents and binormals are added together, so position k in the UV list
                    // and in the tangent lists refers to the same attaching group. The stored
                    // index is that shared position.
                    for (int i = 0; i < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i ++)
                    {
                        if (i == 0)
                        {
                            ar_vCoord.Add(new Vector2(
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.u,
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0.v));
                            VertexAttachingGroup.TextrueTangentInfo tgi =
                                VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(
                                ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, v);
                            ar_tangent.Add(tgi.txTangent);
                            ar_bitangent.Add(tgi.txBitangent);
                            v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray].attachingGroup0.index = numberOfUV;
                        }
                        else
                        {
                            ar_vCoord.Add(new Vector2(
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].u,
                                v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1].v));
                            VertexAttachingGroup.TextrueTangentInfo tgi =
                                VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(
                                ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1], v);
                            ar_tangent.Add(tgi.txTangent);
                            ar_bitangent.Add(tgi.txBitangent);
                            v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray].attachingGroupsExtended[i-1].index = numberOfUV;
                        }
                        numberOfUV++;
                    }
                }

                #region 'source' write source values
                string componentName = (string)exportMiscInfo.component_name_talble[component];
                string posSourceID = componentName + "-Pos";
                string normalSourceID = componentName + "-0-Normal";
                string tangentSourceID = componentName + "-Tangent";//Why remove '1-'? They may be two different VSGs.
                string bitangentSourceID = componentName + "-Binormal";
                string colorSourceID = componentName + "-Color";
                string uvSourceID = componentName + "-map";
                Write_Vector3_source_Element(writer, ar_vPos, posSourceID);
                Write_Vector3_source_Element(writer, ar_vNormal, normalSourceID);
                if (exportMiscInfo.exportTexture)
                {
                    if (exportMiscInfo.flipV)//Blender Z flipped y position
                    {
                        // When V is flipped, the binormals are negated so the tangent frame
                        // matches the mirrored V direction. Only the binormal source changes.
                        for (int i = 0; i < ar_bitangent.Count; i++)
                        {
                            ar_bitangent[i] = -(Vector3)ar_bitangent[i];
                        }
                    }
                    Write_Vector3_source_Element(writer, ar_tangent, tangentSourceID);
                    Write_Vector3_source_Element(writer, ar_bitangent, bitangentSourceID);
                }
                if (exportMiscInfo.exportVertexColor)
                {
                    Write_Color_source_Element(writer, ar_vColor, colorSourceID);
                }

                if (exportMiscInfo.exportTexture)
                {
                    Write_UV_source_Element(writer, ar_vCoord, uvSourceID);
                }
                #endregion


                String verticesID;
                #region Append 'vertices'
                writer.WriteStartElement("vertices");
                verticesID = componentName + "-vertices"; 
                writer.WriteAttributeString("id", verticesID);
                Write_input_Element(writer, "POSITION", "#" + posSourceID, -1);
                writer.WriteEndElement(); 
                #endregion

                //Here we need to collect all polygon groups and the group names
                ArrayList usedPolygonGroups = new ArrayList();
                ArrayList polygonGroupNames = new ArrayList();
                if (exportMiscInfo.exportGrouping)
                {
                    //First clear all flags
                    foreach (BasePolygon poly in component.ar_Polys)
                    {
                        if (poly.polygonGroupHolder != null)
                        {
                            foreach (GeneralGroup gpg in poly.polygonGroupHolder.groups)
                            {
                                gpg.generalFlag = false;
                            }
                        }
                    }

                    //Get all used polyon groups
                    foreach (BasePolygon poly in component.ar_Polys)
                    {
                        if (poly.polygonGroupHolder != null)
                        {
                            foreach (GeneralGroup gpg in poly.polygonGroupHolder.groups)
                            {
                                if (gpg.generalFlag == false)
                                {
                                    usedPolygonGroups.Add(gpg);
                                    gpg.generalFlag = true;
                                    // Group names are stripped of whitespace because
                                    // polygroupnames is a space-separated list. They are then made
                                    // unique within this component before being stored.
                                    gpg.name = My3DUtil.RemoveWhiteSpaceInName(gpg.name);
                                    gpg.name = My3DUtil.GetUniqueName(polygonGroupNames, gpg.name);
                                    polygonGroupNames.Add(gpg.name);
                                }
                            }
                        }
                    }

                    //Assign an index for each used group
                    for (int i = 0; i < usedPolygonGroups.Count; i++)
                    {
                        ((GeneralGroup)usedPolygonGroups[i]).index = i;
                    }
                } //if (exportMiscInfo.exportGrouping)

                ArrayList materialList = component.characterHolder.GetMaterialList();
                // There is one extra pass with skm left null to collect polygons that have no
                // material. That batch is written without a material attribute.
                for (int i = 0; i < materialList.Count + 1; i ++)
                {
                    SkinMaterial skm = null;
                    if (i < materialList.Count)
                    {
                        skm = (SkinMaterial)materialList[i];
                    }

                    //填写mrt信息
                    String mtrName = null;
                    if (skm != null)
                    {
                        mtrName = (string)exportMiscInfo.skinMaterial_name_talble[skm];
                    }

                    //把多边形按Material收集好
                    ArrayList polyListXXX = new ArrayList();
                    foreach (BasePolygon bpg in component.ar_Polys)
                    {
                        if (bpg.skinMaterial != null && bpg.skinMaterial == skm
                            || bpg.skinMaterial == null && skm == null)
                        {
                            polyListXXX.Add(bpg);
                        }
                    } //end foreach
                    if (polyListXXX.Count > 0)
                    {
                        //Partition again among the material group
                        if (exportMiscInfo.exportGrouping)
                        {
                            // Each pass takes the first remaining polygon and all polygons in the
                            // same polygon groups. That set is then split by exact smoothFlags, so
                            // every batch written shares its material, group set and smooth flags.
                            while (polyListXXX.Count > 0)
                            {
                                ArrayList polyList = new ArrayList();
                                BasePolygon firstBpg = (BasePolygon)polyListXXX[0];
                                polyList.Add(firstBpg); //First polygon;
                                polyListXXX.Remove(firstBpg);
                                // The loop only reads polyListXXX. Matching polygons are removed
                                // afterwards, because removing items while a foreach runs would
                                // throw.
                                foreach (BasePolygon bpg in polyListXXX)
                                {
                                    if (GeneralGroupHolder.SameGroup(
                                        firstBpg.polygonGroupHolder, bpg.polygonGroupHolder))
                                    {
                                        polyList.Add(bpg);
                                    } //if same faceGroup
                                } //foreach

                                foreach (object bpg in polyList) //Remove from origninal allpolys
                                {
                                    polyListXXX.Remove(bpg);
                                }//foreach

                                //Further partition within the same node and material and faceGroup group
                                while (polyList.Count > 0)
                                {
                                    ArrayList polyList2 = new ArrayList();
                                    BasePolygon firstBpg2 = (BasePolygon)polyList[0];
                                    polyList2.Add(firstBpg2); //First polygon;
                                    polyList.Remove(firstBpg2);
                                    foreach (BasePolygon bpg in polyList)
                                    {
                                        if (bpg.smoothFlags == firstBpg2.smoothFlags)
                                        {
                                            polyList2.Add(bpg);
                                        } //if same smoothFlag
                                    } //foreach

                                    foreach (object bpg in polyList2) //Remove from origninal allpolys
                                    {
                                        polyList.Remove(bpg);
                                    }//foreach

                                    if (exportMiscInfo.polylist)
                                    {
                                        Write_polylist_Element(writer, component,
                                            polyList2, mtrName, verticesID,
                                            posSourceID, normalSourceID, tangentSourceID,
                                            bitangentSourceID, colorSourceID, uvSourceID);
                                    }
                                    else
                                    {
                                        Write_triangles_Element(writer, component,
                                            polyList2, mtrName, verticesID,
                                            posSourceID, normalSourceID, tangentSourceID,
                                            bitangentSourceID, colorSourceID, uvSourceID);
                                    }
                                } //while (polyList.Count > 0)
                            }
                        }
                        else
                        {
                            if (exportMiscInfo.polylist)
                            {
                                Write_polylist_Element(writer, component,
                                    polyListXXX, mtrName, verticesID,
                                    posSourceID, normalSourceID, tangentSourceID,
                                    bitangentSourceID, colorSourceID, uvSourceID);
                            }
                            else
                            {
                                Write_triangles_Element(writer, component,
                                    polyListXXX, mtrName, verticesID,
                                    posSourceID, normalSourceID, tangentSourceID,
                                    bitangentSourceID, colorSourceID, uvSourceID);
                            }
                        } //if (exportMiscInfo.exportGrouping)
                    } //if (polyListXXX.Count > 0)
                } //end for

                // Group names are written in index order, so the indices in each triangles name
                // point into this list.
                WritePolygonGroupNames(writer, component, usedPolygonGroups);

                #region Close 'mesh'
                writer.WriteEndElement(); 
                #endregion
            }

            void WritePolygonGroupNames(XmlWriter writer, BaseComponent component, ArrayList polyGroups)
            {
                if (exportMiscInfo.exportGrouping)
                {
                    if (polyGroups.Count > 0)
                    {
                        writer.WriteStartElement("extra");
                        writer.WriteStartElement("technique");
                        writer.WriteAttributeString("profile", AbstractGraphicWindow.ProdName);
                        writer.WriteStartElement("polygroupnames");
                        foreach (GeneralGroup gpg in polyGroups)
                        {
                            writer.WriteString(
                                gpg.name + " "
                                );
                        }
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                        writer.WriteEndElement();
                    } //if (usedPolygonGroups.Count > 0)
                }
            }

            void Write_triangles_Element(XmlWriter writer, BaseComponent component,
                ArrayList polys, String mtrName,
                String verticesID, String positionSourceID,
                String normalSourceID, String tangentSourceID, String bitangentSourceID, 
                String vertexColorSourceID, String uvSourceID)
            {
                writer.WriteStartElement("triangles");
                if (exportMiscInfo.exportGrouping)
                {
                    // polys[0] stands for the whole batch. The caller only groups polygons that
                    // share a polygon-group set and smooth flags, so the name is the same for
                    // every member. An empty list would throw here.
                    BasePolygon polyXXX = (BasePolygon)polys[0];
                    string groupName = string.Empty;
                    if (polyXXX.polygonGroupHolder != null)
                    {
                        foreach (GeneralGroup gpg in
                            polyXXX.polygonGroupHolder.groups)
                        {
                            // The name is group indices joined by '^' and then the smooth flags,
                            // for example groups 0 and 2 with flags 5 give "0^2^5". These indices
                            // come from the numbering in Write_mesh_Element.
                            groupName += gpg.index.ToString() + "^";
                        }
                    }
                    groupName += polyXXX.smoothFlags.ToString();
                    writer.WriteAttributeString("name", groupName);
                }
                if (mtrName != null)
                {
                    writer.WriteAttributeString("material", mtrName);
                }

                //Count the number of triangles that in the polys ArrayList
                int numTri = 0;

                foreach (BasePolygon bpg in polys)
                {
                    // This must match the fan below: each polygon adds numVertexs_XXX - 2
                    // triangles, so a pentagon adds 3. A polygon with fewer than 3 vertices would
                    // make the count too low.
                    numTri += bpg.component.ar_PolyVertexInfos[bpg.polyIndexInArray].numVertexs_XXX - 2;
                }

                writer.WriteAttributeString("count", numTri.ToString());

                int currentOffset = 0;
                
                Write_input_Element(writer, "VERTEX", "#" + verticesID, currentOffset++);
                Write_input_Element(writer, "NORMAL", "#" + normalSourceID, currentOffset++);
                if (exportMiscInfo.exportTexture)
                {
                    Write_input_Element(writer, "TANGENT", "#" + tangentSourceID, currentOffset++);
                    Write_input_Element(writer, "BINORMAL", "#" + bitangentSourceID, currentOffset++);
                }
                if (exportMiscInfo.exportVertexColor)
                {
                    Write_input_Element(writer, "COLOR", "#" + vertexColorSourceID, currentOffset++);
                }
                if (exportMiscInfo.exportTexture)
                {
                    Write_input_Element(writer, "TEXCOORD", "#" + uvSourceID, currentOffset++);
                }

                // Each corner writes one index per input in offset order: vertex, normal, tangent
                // and binormal, colour, then texcoord. The tangent and binormal pair is written
                // after the texcoord index below. A reader matches indices to inputs by offset, so
                // keep the two orders the same.
                writer.WriteStartElement("p");

                foreach (BasePolygon poly in polys)
                {
                    //Start the seletion using a naturally occuring vertex
                    BaseVertex[] bvertices = BasePolygon.GetVertexArray(poly);
                    BaseVertex first = bvertices[0];
                    
                    //Second for the triangulation
                    for (int i = 0; i < bvertices.Length - 2; i++)
                    {
                        BaseVertex second = bvertices[i + 1];
                        BaseVertex third = bvertices[i + 2];

                        ArrayList tris = new ArrayList();//Triangle been written
                        tris.Add(first);
                        tris.Add(second);
                        tris.Add(third);
                        foreach (BaseVertex v in tris)
                        {
                            // The VERTEX index is the vertex's own array index. This is valid
                            // because ar_vPos was filled in ar_Vertexs order. That order must
                            // match vertexIndexInArray for this index to hit the right position.
                            writer.WriteString(v.vertexIndexInArray.ToString() + " "); //Vertex index is always the same

                            //normal source item index
                            int snVsgIndex = 0;
                            for (int k = 0; k < v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; k++)
                            {
                                bool found = false;
                                if (k == 0)
                                {
                                    if (VertexSmoothGroup.ContainsPoly(
                                        ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, poly))
                                    {
                                        snVsgIndex = v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray].smoothGroup0.index;
                                        found = true;
                                    }
                                }
                                else
                                {
                                    if (VertexSmoothGroup.ContainsPoly(
                                        ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[k - 1], poly))
                                    {
                                        snVsgIndex = v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray].smoothGroupsExtended[k - 1].index;
                                        found = true;
                                    }
                                }
                                if (found)
                                {
                                    break;
                                }
                            }
                            writer.WriteString(snVsgIndex.ToString() + " ");

                            //Is polgon containing texture?
                            if (exportMiscInfo.exportTexture)
                            {
                                int txVagIndex = 0;
                                VertexAttachingGroup[] ar_vag =
                                    VertexAttachingGroupInfo.GetVertexAttachingGroupArray(
                                    ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]);
                                VertexAttachingGroupMiscData[] ar_vagmi =
                                    VertexAttachingGroupMiscInfo.GetVertexAttachingGroupArray(
                                    ref v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray]);
                                for (int k = 0; k < ar_vag.Length; k++)
                                {
                                    // The match is tested against smoothGroup0 only, not the
                                    // smooth group found above. If no attaching group contains the
                                    // polygon, the index stays 0 and points at the first UV of the
                                    // whole component.
                                    if (VertexAttachingGroup.ContainsPoly(
                                        ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0,
                                        ref ar_vag[k], poly))
                                    {
                                        txVagIndex = ar_vagmi[k].index;
                                        break;
                                    }
                                }
                                // The same attaching-group index is written twice because the
                                // tangent and binormal sources are filled one per UV entry, in the
                                // same order as the UV source. One index therefore addresses both
                                // arrays.
                                writer.WriteString(txVagIndex.ToString() + " ");
                                writer.WriteString(txVagIndex.ToString() + " ");
                            }

                            if (exportMiscInfo.exportVertexColor)
                            {
                                // Colours were collected in the same per-vertex order as
                                // positions, so the vertex index also addresses the colour source.
                                writer.WriteString(v.vertexIndexInArray.ToString() + " ");
                            }

                            // This index is written in the TEXCOORD slot. It uses the same lookup
                            // as the tangent index, so the UV entry and the tangent entry for a
                            // corner are always the same position.
                            if (exportMiscInfo.exportTexture)
                            {
                                int tangentIndex = 0;
                                VertexAttachingGroup[] ar_vag =
                                    VertexAttachingGroupInfo.GetVertexAttachingGroupArray(
                                    ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray]);
                                VertexAttachingGroupMiscData[] ar_vagmi =
                                    VertexAttachingGroupMiscInfo.GetVertexAttachingGroupArray(
                                    ref v.component.ar_VertexAttachingGroupMiscInfos[v.vertexIndexInArray]);
                                for (int k = 0; k < ar_vag.Length; k++)
                                {
                                    if (VertexAttachingGroup.ContainsPoly(
                                        ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0,
                                        ref ar_vag[k], poly))
                                    {
                                        tangentIndex = ar_vagmi[k].index;
                                        break;
                                    }
                                }
                                writer.WriteString(tangentIndex.ToString() + " ");
                            }
                        } //endforeach
                    } //for
                } //end foreach

                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            #endregion
        }
    }
}
