/*
 * Writes the COLLADA XML sections of a character export: effects and materials, lights, skin
 * controllers and geometries. Every method reads from the shared exportMiscInfo, whose tables map
 * materials, components, frames and texture file names to the names used as element ids, and
 * writes through one XmlWriter. Each method closes every element it opens, so callers can nest the
 * calls freely. Ids written here are cross-referenced by "#" urls: materials point at "<name>-fx"
 * effects, and each skin's source points at the geometry id of its component.
 */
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
    // These Collada pieces belong to the one Collada class of ModelDesigner.ModelFormatConverterTopLayer
    // (its readers are in 002 ModelDesigner.38-42); ModelFormatConverter derives from that converter.
    public partial class ModelDesigner { public partial class ModelFormatConverterTopLayer
    {
        private partial class Collada
        {
            #region Create Effect(Material)

            /// <summary>
            /// Writes one effect whose id is the material's table name plus "-fx", the same string
            /// Write_library_materials_Element puts in its instance_effect url. The order inside
            /// profile_COMMON is optional surface and sampler newparams, then the phong technique,
            /// then an extra technique under the product profile.
            /// </summary>
            void Write_effect_Element(XmlWriter writer, SkinMaterial skm)
            {
                writer.WriteStartElement("effect");
                writer.WriteAttributeString("id", (string)exportMiscInfo.skinMaterial_name_talble[skm] + "-fx");
                writer.WriteStartElement("profile_COMMON");

                if (skm.fileNameOnObject != null)
                {
                    // A texture file with no image name gets no sampler. Write_phong_Element then
                    // writes a plain diffuse colour instead of a "-sampler" reference.
                    string sampler2DName = (string)exportMiscInfo.txFileName_imageName_table[skm.fileNameOnObject];
                    if (sampler2DName != null)
                    {
                        // The surface sid is "<image>-surface", the sampler's source names that
                        // sid, and Write_phong_Element's diffuse texture names "<image>-sampler".
                        // These three strings have to stay in step or the texture chain breaks.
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
                        // Trilinear mipmapped filtering when minifying, plain linear filtering
                        // when magnifying.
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

                // The material's diffuse colour is written here whether or not the phong diffuse
                // below became a texture, so the colour stays in the file in both cases.
                writer.WriteStartElement("extra");
                writer.WriteStartElement("technique");
                writer.WriteAttributeString("profile", AbstractGraphicWindow.ProdName);
                writer.WriteElementString("diffuse", GetColorString(skm.material.Diffuse.ToColor()));
                writer.WriteEndElement();
                writer.WriteEndElement();

                // These two closes end profile_COMMON and then effect.
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            /// <summary>
            /// The children follow the sequence the COLLADA schema requires inside phong: emission,
            /// ambient, diffuse, specular, shininess. Reordering them gives a document that fails
            /// schema validation.
            /// </summary>
            void Write_phong_Element(XmlWriter writer, SkinMaterial skm)
            {
                writer.WriteStartElement("phong");
                WriteSimpleColorElement(writer, "emission", skm.material.Emissive.ToColor());
                WriteSimpleColorElement(writer, "ambient", skm.material.Ambient.ToColor());
                
                // Besides the image name lookup that Write_effect_Element does, this also checks
                // exportTexture. With exportTexture off, the sampler params written above remain
                // in the effect, but diffuse falls back to a colour.
                if (exportMiscInfo.exportTexture && skm.fileNameOnObject != null &&
                    exportMiscInfo.txFileName_imageName_table[skm.fileNameOnObject] != null)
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
                // Shininess is the material's Power value, formatted by GetTrimedFloatString.
                writer.WriteElementString("float", ModelFormatConverter.GetTrimedFloatString(skm.material.Power));
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            /// <summary>
            /// Wraps one colour as
            /// &lt;elementName&gt;&lt;color&gt;…&lt;/color&gt;&lt;/elementName&gt;, with the text
            /// produced by GetColorString.
            /// </summary>
            void WriteSimpleColorElement(XmlWriter writer, String elementName, Color color)
            {
                writer.WriteStartElement(elementName);
                writer.WriteElementString("color", GetColorString(color));
                writer.WriteEndElement();
            }

            #endregion

            #region Create library_materials

            /// <summary>
            /// Writes nothing at all when usedMaterials is empty, so no empty library_materials
            /// element appears. Each material id is its table name, and its instance_effect points
            /// at the matching "-fx" effect.
            /// </summary>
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

            /// <summary>
            /// Lights are named light_0 to light_{n-1} in lightObjects order. One extra
            /// "ambient_light" entry follows with index -1, so library_lights holds at least that
            /// one light even when lightObjects is empty.
            /// </summary>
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

            /// <summary>
            /// lightIndex selects the mode. An index of 0 or more writes a directional light from
            /// light.Diffuse. An index of -1 writes an ambient light from
            /// exportMiscInfo.ambientColor, and then light is expected to be null.
            /// </summary>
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
                    // Byte channels are scaled into 0..1 and alpha is dropped. For example, R=255,
                    // G=128, B=0 becomes 1, about 0.502 and 0; the exact digits depend on
                    // GetTrimedFloatString.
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
                // Closes technique_common for both branches.
                writer.WriteEndElement();

                // Only real light objects get the product-profile technique carrying their ambient
                // and specular colours. The ambient-only entry, where light is null, skips it.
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

            /// <summary>
            /// A controller is written only for components whose GetFrames returns at least one
            /// frame. Components without frames still get a geometry but no skin.
            /// </summary>
            void Write_library_controllers_Element(XmlWriter writer)
            {
                writer.WriteStartElement("library_controllers");

                foreach (BaseComponent bec in exportMiscInfo.characterHolder.components)
                {
                    FrameDerived[] fmes = bec.GetFrames();
                    if (fmes != null && fmes.Length > 0)
                    {
                        Write_controller_Element(writer, bec);
                    }
                } //end foreach

                writer.WriteEndElement();
            }

            /// <summary>
            /// The controller id is "skin-" plus the component's table name; the skin inside it
            /// carries the actual data.
            /// </summary>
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
                // The skin's source "#<component name>" refers to the geometry id written by
                // Write_geometry_Element. The bind shape matrix is the component frame's
                // CombinedTransformationMatrix, the same matrix WriteSkinSources builds the
                // inverse bind matrices against.
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                writer.WriteStartElement("skin"); //source attribute is required

                writer.WriteAttributeString("source", "#" + component_name);

                writer.WriteStartElement("bind_shape_matrix");
                String mtStr = GetMatrixString(component.frame.CombinedTransformationMatrix);
                writer.WriteString(mtStr);
                writer.WriteEndElement();

                WriteSkinSources(writer, component);
                
                writer.WriteEndElement();
            }

            /// <summary>
            /// Writes three sources in turn (joint names, inverse bind matrices, weights), then the
            /// joints and vertex_weights elements that reference them. frames and offsetMatrices
            /// are used as parallel arrays. Position i gives joint i, and joint i is also the index
            /// stored in the v list.
            /// </summary>
            void WriteSkinSources(XmlWriter writer, BaseComponent component)
            {
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                FrameDerived[] frames = component.GetFrames();
                Matrix[] offsetMatrices = component.GetOffsetMatrices();

                //For joints name array
                writer.WriteStartElement("source");
                String jointArrayName = component_name + "-joints";
                writer.WriteAttributeString("id", jointArrayName);
                writer.WriteStartElement("Name_array");
                writer.WriteAttributeString("id", jointArrayName + "-array");

                // The count is the number of frame names. The names are written space-separated in
                // frames order, with a trailing space.
                writer.WriteAttributeString("count", frames.Length.ToString());

                foreach (FrameDerived frame in frames)
                {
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

                // The count is 16 floats per offset matrix. The loop below indexes offsetMatrices
                // by frame position, so it needs at least one offset matrix per frame.
                writer.WriteAttributeString("count", (16 * offsetMatrices.Length).ToString());

                string str = string.Empty;
                FrameDerived rtframe = component.frame;
                Matrix mt;
                for (int i = 0; i < frames.Length; i++)
                {
                    FrameDerived frame = frames[i];
                    mt = offsetMatrices[i];

                    // A joint frame flagged isRightHandedChanged negates the third row, M31 to
                    // M33. A flagged component root frame negates the third column, M13, M23, M33
                    // and M43. When both are flagged, M33 is negated twice and keeps its original
                    // sign.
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
                    // mt becomes inverse(offset) × root combined. Inverting that again gives
                    // inverse(root combined) × offset, which is the offset expressed relative to
                    // the bind shape matrix written in Write_skin_Element.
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
                // The weights table is seeded with 1 at index 0 and 0 at index 1, so every exact 1
                // or 0 weight shares those two entries. Any other weight is appended every time it
                // occurs, even if the same value is already present.
                ArrayList weights_list = new ArrayList(); //It's allowed to have redundant weight.
                weights_list.Add(1f);
                weights_list.Add(0f);

                ArrayList v_list = new ArrayList();
                ArrayList weightIndex_list = new ArrayList();
                // Each vertex in ar_Vertexs adds one vcount entry. Each influence adds a joint
                // index to v_list and a weight index to weightIndex_list. For example, joints
                // [2,5] with weights [0.7,0.3] give vcount 2, v "2 2 5 3", and a weights table of
                // 1 0 0.7 0.3.
                foreach (BaseVertex v in component.ar_Vertexs)
                {
                    // Skin info is read through the vertex's own component and vertexIndexInArray,
                    // not through the loop's component. A null or empty blendingFrameIndices
                    // counts as no influences.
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
                            v_list.Add(v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices[i]);
                        } //for i
                    }
                    else
                    {
                        // A vertex with no influences still gets a vcount entry, 0, so vcount
                        // stays aligned with vertex order while v gets nothing for it.
                        vcount_list.Add(0);
                    }
                } //end foreach

                writer.WriteStartElement("source");
                String weightsName = component_name + "-weights";
                writer.WriteAttributeString("id", weightsName);

                writer.WriteStartElement("float_array");
                writer.WriteAttributeString("id", weightsName + "-array");

                // Both count and the accessor count take the final table size, which includes the
                // two seeded entries.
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

                // joints pairs each name in the joint array with the inverse bind matrix at the
                // same position.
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
                // The count comes from totalNumVertexs, while vcount has one entry per ar_Vertexs
                // item. A reader matching vcount entries to vertices needs these two numbers to
                // agree.
                writer.WriteAttributeString("count", component.totalNumVertexs.ToString());
                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "JOINT");
                writer.WriteAttributeString("source", "#" + jointArrayName);
                // JOINT at offset 0 and WEIGHT at offset 1 make each v pair read as joint index
                // then weight index, the order written at the end of this method.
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
                    // Pairs are written by position, since v_list and weightIndex_list grow
                    // together in the influence loop.
                    writer.WriteString((int)v_list[i] + " " + (int)weightIndex_list[i] + " ");
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            #endregion

            #region Create 'library_geometries'

            /// <summary>
            /// Every component gets a geometry, including those skipped for controllers, so each
            /// skin source url has a target.
            /// </summary>
            void Write_library_geometries_Element(XmlWriter writer)
            {
                writer.WriteStartElement("library_geometries");
                foreach (BaseComponent component in exportMiscInfo.characterHolder.components)
                {
                    Write_geometry_Element(writer, component);
                } //end foreach
                writer.WriteEndElement();
            }

            /// <summary>
            /// The geometry id and name are the component's table name, the value the skin source
            /// url and the "skin-" controller id are built from. The mesh itself comes from
            /// Write_mesh_Element.
            /// </summary>
            void Write_geometry_Element(XmlWriter writer, BaseComponent component)
            {
                writer.WriteStartElement("geometry");
                String component_name = (string)exportMiscInfo.component_name_talble[component];
                writer.WriteAttributeString("id", component_name);
                writer.WriteAttributeString("name", component_name);
                Write_mesh_Element(writer, component);
                writer.WriteEndElement();
            }

            #endregion
        }
    }
}
}
