/*
 * Writes parts of a COLLADA document through a forward-only XmlWriter: per-frame animation tracks,
 * the visual scene's node tree, the geometry or controller instances with their material bindings,
 * and the image and effect libraries. Every method opens and closes its own elements, so it leaves
 * the writer at the nesting depth it found it. Ids, sids and "#" references are all built from the
 * name tables in exportMiscInfo, so those tables must be filled before any writer runs. The
 * animation channels only resolve if their "id/sid" targets match the sids that the node writer
 * gives its transform elements.
 */
using System;

using System.Collections;

using System.Xml;


using SlimDX;
using SlimDX.Direct3D9;


using System.Drawing.Imaging;

using LanlaNor;
using LanlaNor.FileManager;



using AbstractGraphicWindow = LanlaNor.AbstractGraphicWindow;




namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// pull the responsibilities of dae file export out of class MeshInfo;
    /// </summary>
    // These Collada pieces belong to the one Collada class of ModelDesigner.ModelFormatConverterTopLayer
    // (its readers are in the ModelDesigner pieces); ModelFormatConverter derives from that converter.
    public partial class ModelDesigner { public partial class ModelFormatConverterTopLayer
    {
        private partial class Collada
        {
            #region animation element writing


            /// <summary>
            /// Writes one &lt;animation&gt; for a frame's Z-angle track. It holds a time input
            /// source, an output source of Z angles in degrees and an interpolation source, then a
            /// sampler that joins the three by "#id" and a channel that drives
            /// "frame_name/rotateZ.ANGLE". That target resolves only when the node writer gives the
            /// frame a rotate element with sid "rotateZ", which it does in the XYZ and ZYX rotation
            /// styles.
            /// </summary>
            private void Write_Animation_RotationZ(XmlWriter writer, ModelFormatConverter.AnimationSampler.FramePoseInfoHolder framePoseInfoHolder)
            {
                FrameDerived frame = framePoseInfoHolder.frame;


                // A Hashtable indexer returns null for a missing key, and concatenating null gives
                // an empty string. The frame therefore needs an entry here, because every id below
                // and the channel target are built from this name, and the node writer uses the
                // same name as the node id.
                string frame_name = (string)exportMiscInfo.frame_name_talble[frame];








                // Worked example: for the frame name "Armature_Bone_yaw" the ids are
                // "Armature_Bone_yaw_rotateZ_ANGLE" plus the suffixes "-input", "-output",
                // "-interpolations" and "-sampler".
                string rotationZ_name = frame_name + "_rotateZ_ANGLE";
            // 	<animation id="Armature_Bone_yaw_rotateZ_ANGLE">

                writer.WriteStartElement("animation");
                writer.WriteAttributeString("id", rotationZ_name);

            //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-input">
            //          <float_array id="Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11">
            //          0 0.1666667 0.3333333 0.5 0.6666667 0.8333334 1 1.166667 1.333333 1.5 1.666667
            //          </float_array>
            //          <technique_common>
            //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11" stride="1">
            //              <param name="TIME" type="float"/>
            //            </accessor>
            //          </technique_common>
            //        </source>



                string rotateZAngleInputSourceName = rotationZ_name + "-input";

                // The input source holds one time per pose, so its count equals the number of
                // values the output loop below adds.
                this.WriteAnimationInputSource(writer, framePoseInfoHolder, rotateZAngleInputSourceName);










            //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-output">
            //          <float_array id="Armature_Bone_yaw_rotateZ_ANGLE-output-array" count="11">-1.585927
            //            -27.66588 -29.9557 -31.05604 -31.44387 -31.25211 -30.38717 -29.21416 -27.82504 
            //            -26.18425 -24.56949</float_array>
            //          <technique_common>
            //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-output-array" count="11" 
            //            stride="1">
            //              <param name="ANGLE" type="float"/>
            //            </accessor>
            //          </technique_common>
            //        </source>


                string rotateZ_AngleOutputSourceName = rotationZ_name + "-output";


                // Holds one boxed float per pose in the order of FramePoseInfos, so output value i
                // pairs with input time i.
                System.Collections.ArrayList rotateZOutput_floatList = new ArrayList();

                foreach(ModelFormatConverter.AnimationSampler.FramePoseInfoHolder.FramePoseInfo framePoseInfo in framePoseInfoHolder.FramePoseInfos)
                {
                    float angleZ = 0;
                    // RotationXYZ reads the angle from the XYZ decomposition, and every other
                    // style, ZYX and axis-angle alike, reads the ZYX one. This pairing matches the
                    // order in which the node writer decomposes the static rotation.
                    if (exportMiscInfo.rotationStyle == ModelFormatConverter.RotationStyle.RotationXYZ)
                    {
                        // The stored angles are radians and COLLADA rotate angles are degrees; the
                        // node writer converts the same way. For example, π/6 becomes 30.
                        angleZ = LanlaNor.Geometry.RadianToDegree(framePoseInfo.angleZ_xyz);
                    }
                    else
                    {
                        angleZ = LanlaNor.Geometry.RadianToDegree(framePoseInfo.angleZ_zyx);
                    }


                    rotateZOutput_floatList.Add(angleZ);
                }


                // The last argument is the accessor's param name. ANGLE is the member the channel
                // target ".ANGLE" selects.
                this.Write_Float_source_Element(writer, rotateZOutput_floatList, rotateZ_AngleOutputSourceName, "ANGLE");




            //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-interpolation">
            //          <Name_array id="Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" count="11">
            //          LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR</Name_array>
            //          <technique_common>
            //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" 
            //            count="11" stride="1">
            //              <param name="INTERPOLATION" type="Name"/>
            //            </accessor>
            //          </technique_common>
            //        </source>


                string rotateZ_AngleInterpolationSourceName = rotationZ_name + "-interpolations";

                // Each key gets LINEAR interpolation. The id here has the suffix
                // "-interpolations", and the sampler below refers to it by that exact string.
                WriteAnimationInterpolationSource(writer, framePoseInfoHolder, rotateZ_AngleInterpolationSourceName);
                


            //        <sampler id="Armature_Bone_yaw_rotateZ_ANGLE-sampler">
            //          <input semantic="INPUT" source="#Armature_Bone_yaw_rotateZ_ANGLE-input"/>
            //          <input semantic="OUTPUT" source="#Armature_Bone_yaw_rotateZ_ANGLE-output"/>
            //          <input semantic="INTERPOLATION" source= 
            //          "#Armature_Bone_yaw_rotateZ_ANGLE-interpolation"/>
            //        </sampler>



                writer.WriteStartElement("sampler");
                // The channel below refers to this sampler id. Each input inside it points at a
                // source written above, using "#" plus the id that was passed to that source's
                // writer.
                writer.WriteAttributeString("id", rotationZ_name + "-sampler");

                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INPUT");

                writer.WriteAttributeString("source", "#" + rotateZAngleInputSourceName);

                // Each input is an empty element and is closed before the next one opens, so all
                // three stay children of the sampler.
                writer.WriteEndElement();


                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "OUTPUT");


                writer.WriteAttributeString("source", "#" + rotateZ_AngleOutputSourceName);

                writer.WriteEndElement();

                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INTERPOLATION");

                writer.WriteAttributeString("source", "#" + rotateZ_AngleInterpolationSourceName);

                writer.WriteEndElement();


                // Closes the sampler so that the channel that follows is its sibling inside the
                // animation.
                writer.WriteEndElement();

            //        <channel source="#Armature_Bone_yaw_rotateZ_ANGLE-sampler" 
            //target="Armature_Bone_yaw/rotateZ.ANGLE"/>



                writer.WriteStartElement("channel");

                writer.WriteAttributeString("source", "#" + rotationZ_name + "-sampler");
                // The target path is node id, then "/", then sid, with ".ANGLE" selecting the
                // single angle value of the rotate element whose sid is "rotateZ".
                writer.WriteAttributeString("target", frame_name + "/rotateZ.ANGLE");

                writer.WriteEndElement();

                //	</animation>

                writer.WriteEndElement();
            }





            /// <summary>
            /// Writes one &lt;animation&gt; that drives a frame's whole axis-angle rotation. Each
            /// output key has four values: the axis X, Y and Z, then the angle in degrees. The
            /// channel targets "frame_name/rotate", which matches the single rotate element with
            /// sid "rotate" that the node writer emits in the RotationAxis style.
            /// </summary>
            private void Write_Animation_Rotation(XmlWriter writer, ModelFormatConverter.AnimationSampler.FramePoseInfoHolder framePoseInfoHolder)
            {
                FrameDerived frame = framePoseInfoHolder.frame;


                string frame_name = (string)exportMiscInfo.frame_name_talble[frame];








                // The inline sample XML below shows a Z-angle track. Here every id starts with
                // frame_name + "_rotate" instead.
                string rotationName = frame_name + "_rotate";
                // 	<animation id="Armature_Bone_yaw_rotateZ_ANGLE">

                writer.WriteStartElement("animation");
                writer.WriteAttributeString("id", rotationName);

                //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-input">
                //          <float_array id="Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11">
                //          0 0.1666667 0.3333333 0.5 0.6666667 0.8333334 1 1.166667 1.333333 1.5 1.666667
                //          </float_array>
                //          <technique_common>
                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11" stride="1">
                //              <param name="TIME" type="float"/>
                //            </accessor>
                //          </technique_common>
                //        </source>



                string rotateAngleInputSourceName = rotationName + "-input";

                // The time source has the same layout as in the Z-angle track. Only the id prefix
                // differs.
                this.WriteAnimationInputSource(writer, framePoseInfoHolder, rotateAngleInputSourceName);










                //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-output">
                //          <float_array id="Armature_Bone_yaw_rotateZ_ANGLE-output-array" count="11">-1.585927
                //            -27.66588 -29.9557 -31.05604 -31.44387 -31.25211 -30.38717 -29.21416 -27.82504 
                //            -26.18425 -24.56949</float_array>
                //          <technique_common>
                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-output-array" count="11" 
                //            stride="1">
                //              <param name="ANGLE" type="float"/>
                //            </accessor>
                //          </technique_common>
                //        </source>


                string rotate_AngleOutputSourceName = rotationName + "-output";


                // Holds one Vector4 per pose, in pose order, so key i lines up with time i.
                System.Collections.ArrayList rotateOutput_Vector4List = new ArrayList();

                foreach (ModelFormatConverter.AnimationSampler.FramePoseInfoHolder.FramePoseInfo framePoseInfo in framePoseInfoHolder.FramePoseInfos)
                {
                    // The axis is copied as is and only the angle is converted. For example, axis
                    // (0,0,1) with angle π/2 gives the key (0, 0, 1, 90).
                    Vector4 angleAxis = new Vector4(framePoseInfo.rotationAxis.X, framePoseInfo.rotationAxis.Y, framePoseInfo.rotationAxis.Z, LanlaNor.Geometry.RadianToDegree(framePoseInfo.rotationAngle));

                    rotateOutput_Vector4List.Add(angleAxis);
                }


                // Vector4 keys are written as a source whose id is the output name referenced by
                // the sampler below.
                this.Write_Vector4_source_Element(writer, rotateOutput_Vector4List, rotate_AngleOutputSourceName);




                //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-interpolation">
                //          <Name_array id="Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" count="11">
                //          LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR</Name_array>
                //          <technique_common>
                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" 
                //            count="11" stride="1">
                //              <param name="INTERPOLATION" type="Name"/>
                //            </accessor>
                //          </technique_common>
                //        </source>


                string rotate_AngleInterpolationSourceName = rotationName + "-interpolations";

                // Gives the same number of LINEAR tokens as there are keys in the output source.
                this.WriteAnimationInterpolationSource(writer, framePoseInfoHolder, rotate_AngleInterpolationSourceName);



                //        <sampler id="Armature_Bone_yaw_rotateZ_ANGLE-sampler">
                //          <input semantic="INPUT" source="#Armature_Bone_yaw_rotateZ_ANGLE-input"/>
                //          <input semantic="OUTPUT" source="#Armature_Bone_yaw_rotateZ_ANGLE-output"/>
                //          <input semantic="INTERPOLATION" source= 
                //          "#Armature_Bone_yaw_rotateZ_ANGLE-interpolation"/>
                //        </sampler>



                writer.WriteStartElement("sampler");
                // The sampler id is rotationName + "-sampler", and the channel's source attribute
                // repeats the same string with "#".
                writer.WriteAttributeString("id", rotationName + "-sampler");

                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INPUT");

                writer.WriteAttributeString("source", "#" + rotateAngleInputSourceName);

                writer.WriteEndElement();


                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "OUTPUT");


                writer.WriteAttributeString("source", "#" + rotate_AngleOutputSourceName);

                writer.WriteEndElement();

                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INTERPOLATION");

                writer.WriteAttributeString("source", "#" + rotate_AngleInterpolationSourceName);

                writer.WriteEndElement();


                // Closes the sampler before the channel is opened.
                writer.WriteEndElement();

                //        <channel source="#Armature_Bone_yaw_rotateZ_ANGLE-sampler" 
                //target="Armature_Bone_yaw/rotateZ.ANGLE"/>



                writer.WriteStartElement("channel");

                writer.WriteAttributeString("source", "#" + rotationName + "-sampler");
                
                // The target has no member selector, so the channel drives all four values of the
                // rotate element with sid "rotate".
                writer.WriteAttributeString("target", frame_name + "/rotate");

                writer.WriteEndElement();

                //	</animation>

                writer.WriteEndElement();
            }



            /// <summary>
            /// Writes one &lt;animation&gt; for a frame's scale. The animationScaling flag picks
            /// both the data and the target. When it is false, the keys come from vScaleMatrix and
            /// drive sid "scale". When it is true, the keys come from the animation scale and drive
            /// sid "scale_animation". Both variants can be written for one frame because their ids
            /// differ.
            /// </summary>
            private void Write_Animation_Scale(XmlWriter writer, ModelFormatConverter.AnimationSampler.FramePoseInfoHolder framePoseInfoHolder, bool animationScaling)
            {
                FrameDerived frame = framePoseInfoHolder.frame;


                string frame_name = (string)exportMiscInfo.frame_name_talble[frame];








                string scaleName = frame_name + "_scale";

                // Worked example: for the frame "Bone", animationScaling true gives the id
                // "Bone_scale_animation" and false gives "Bone_scale", so both tracks can sit side
                // by side in the document.
                if (animationScaling)
                {
                    scaleName = frame_name + "_scale_animation";
                }
                else
                {
                    scaleName = frame_name + "_scale";
                }




                // 	<animation id="Armature_Bone_yaw_rotateZ_ANGLE">

                writer.WriteStartElement("animation");
                writer.WriteAttributeString("id", scaleName);

                //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-input">
                //          <float_array id="Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11">
                //          0 0.1666667 0.3333333 0.5 0.6666667 0.8333334 1 1.166667 1.333333 1.5 1.666667
                //          </float_array>
                //          <technique_common>
                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11" stride="1">
                //              <param name="TIME" type="float"/>
                //            </accessor>
                //          </technique_common>
                //        </source>



                string StringScaleInputSourceName = scaleName + "-input";

                // The time source is shared in layout with the rotation tracks, so all tracks of a
                // frame have identical key times.
                this.WriteAnimationInputSource(writer, framePoseInfoHolder, StringScaleInputSourceName);










                //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-output">
                //          <float_array id="Armature_Bone_yaw_rotateZ_ANGLE-output-array" count="11">-1.585927
                //            -27.66588 -29.9557 -31.05604 -31.44387 -31.25211 -30.38717 -29.21416 -27.82504 
                //            -26.18425 -24.56949</float_array>
                //          <technique_common>
                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-output-array" count="11" 
                //            stride="1">
                //              <param name="ANGLE" type="float"/>
                //            </accessor>
                //          </technique_common>
                //        </source>


                string scale_OutputSourceName = scaleName + "-output";


                // Holds one Vector3 per pose, in pose order.
                System.Collections.ArrayList scaleOutput_Vector3List = new ArrayList();

                foreach (ModelFormatConverter.AnimationSampler.FramePoseInfoHolder.FramePoseInfo framePoseInfo in framePoseInfoHolder.FramePoseInfos)
                {
                    Vector3 scale = new Vector3();

                    // There are three cases. The matrix scale is used when animationScaling is
                    // false. The ratio to the parent's animation scale is used when
                    // traditionalAnimationScaling is set. Otherwise the frame's own animation
                    // scale is used unchanged.
                    if (!animationScaling)
                    {
                        scale = framePoseInfo.vScaleMatrix;
                    }
                    else if (exportMiscInfo.traditionalAnimationScaling)
                    {
                        // The division is done per component. Worked example: an animation scale
                        // of (2,4,1) with a parent animation scale of (2,2,1) gives the key
                        // (1,2,1).
                        scale = new Vector3(framePoseInfo.vScaleAnimation.X / framePoseInfo.vScaleAnimationParent.X,
                        framePoseInfo.vScaleAnimation.Y / framePoseInfo.vScaleAnimationParent.Y,
                        framePoseInfo.vScaleAnimation.Z / framePoseInfo.vScaleAnimationParent.Z);
                    }
                    else
                    {
                        // The animation scale goes in as is, without reference to the parent.
                        scale = framePoseInfo.vScaleAnimation;
                    }


                    scaleOutput_Vector3List.Add(scale);
                }


                // The keys are written as a Vector3 source under the output id that the sampler
                // references.
                this.Write_Vector3_source_Element(writer, scaleOutput_Vector3List, scale_OutputSourceName);




                //        <source id="Armature_Bone_yaw_rotateZ_ANGLE-interpolation">
                //          <Name_array id="Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" count="11">
                //          LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR LINEAR</Name_array>
                //          <technique_common>
                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" 
                //            count="11" stride="1">
                //              <param name="INTERPOLATION" type="Name"/>
                //            </accessor>
                //          </technique_common>
                //        </source>


                string scale_InterpolationSourceName = scaleName + "-interpolations";

                // Adds one LINEAR token per key, which keeps the interpolation count equal to the
                // input and output counts.
                this.WriteAnimationInterpolationSource(writer, framePoseInfoHolder, scale_InterpolationSourceName);



                //        <sampler id="Armature_Bone_yaw_rotateZ_ANGLE-sampler">
                //          <input semantic="INPUT" source="#Armature_Bone_yaw_rotateZ_ANGLE-input"/>
                //          <input semantic="OUTPUT" source="#Armature_Bone_yaw_rotateZ_ANGLE-output"/>
                //          <input semantic="INTERPOLATION" source= 
                //          "#Armature_Bone_yaw_rotateZ_ANGLE-interpolation"/>
                //        </sampler>



                writer.WriteStartElement("sampler");
                // The channel below repeats this sampler id behind "#".
                writer.WriteAttributeString("id", scaleName + "-sampler");


                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INPUT");

                writer.WriteAttributeString("source", "#" + StringScaleInputSourceName);

                writer.WriteEndElement();


                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "OUTPUT");


                writer.WriteAttributeString("source", "#" + scale_OutputSourceName);

                writer.WriteEndElement();

                writer.WriteStartElement("input");
                writer.WriteAttributeString("semantic", "INTERPOLATION");

                writer.WriteAttributeString("source", "#" + scale_InterpolationSourceName);

                writer.WriteEndElement();


                // Closes the sampler so that the channel becomes its sibling.
                writer.WriteEndElement();

                //        <channel source="#Armature_Bone_yaw_rotateZ_ANGLE-sampler" 
                //target="Armature_Bone_yaw/rotateZ.ANGLE"/>



                writer.WriteStartElement("channel");

                writer.WriteAttributeString("source", "#" + scaleName + "-sampler");
                
                // The node writer emits two scale elements per frame, with sid "scale" and sid
                // "scale_animation". Each variant of this track drives only its own element.
                if (animationScaling)
                {
                    writer.WriteAttributeString("target", frame_name + "/scale_animation");
                }
                else
                {
                    writer.WriteAttributeString("target", frame_name + "/scale");
                }

                writer.WriteEndElement();

                //	</animation>

                writer.WriteEndElement();
            }







            /// <summary>
            /// Writes a &lt;source&gt; of key times shared by every animation track. It contains a
            /// float_array with one time per pose and a technique_common accessor with a single
            /// TIME param and stride 1. The sampler's INPUT refers to it by inputSourceName.
            /// </summary>
            private void WriteAnimationInputSource(XmlWriter writer, ModelFormatConverter.AnimationSampler.FramePoseInfoHolder framePoseInfoHolder
                , string inputSourceName)
            {
                writer.WriteStartElement("source");
                writer.WriteAttributeString("id", inputSourceName);

                writer.WriteStartElement("float_array");
                writer.WriteAttributeString("id", inputSourceName + "-array");

                // The count must equal the number of values written by the loop. Both come from
                // FramePoseInfos, so they agree as long as the list is not changed in between.
                writer.WriteAttributeString("count", framePoseInfoHolder.FramePoseInfos.Count.ToString());


                foreach (ModelFormatConverter.AnimationSampler.FramePoseInfoHolder.FramePoseInfo framePoseInfo in framePoseInfoHolder.FramePoseInfos)
                {
                    // Each time is followed by a space, which gives the whitespace-separated list
                    // COLLADA arrays use. The text ends with one trailing space.
                    writer.WriteString(ModelFormatConverter.GetTrimedFloatString(framePoseInfo.time) + " ");

                }


                // Closes float_array before technique_common is opened, because the accessor is a
                // sibling of the array inside the source and not its child.
                writer.WriteEndElement();



                writer.WriteStartElement("technique_common");



                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-input-array" count="11" 
                //stride="1">
                //              <param name="TIME" type="float"/>
                //            </accessor>

                writer.WriteStartElement("accessor");

                // The accessor reaches the array through "#" plus the array id written above. Both
                // strings are built as inputSourceName + "-array".
                writer.WriteAttributeString("source", "#" + inputSourceName + "-array");
                // With stride 1, the accessor count equals the array count. For example, 11 poses
                // give count 11 on both.
                writer.WriteAttributeString("count", framePoseInfoHolder.FramePoseInfos.Count.ToString());
                writer.WriteAttributeString("stride", "1");


                writer.WriteStartElement("param");
                writer.WriteAttributeString("name", "TIME");
                writer.WriteAttributeString("type", "float");


                // Closes param, then accessor.
                writer.WriteEndElement();
                writer.WriteEndElement();



                // Closes technique_common and then source, which returns the writer to the
                // enclosing animation element.
                writer.WriteEndElement(); writer.WriteEndElement();
            }


            /// <summary>
            /// Writes a &lt;source&gt; whose Name_array holds one LINEAR token per key, with an
            /// accessor that has a single INTERPOLATION param of type Name and stride 1. The
            /// sampler's INTERPOLATION input refers to it by interpolationSourceName.
            /// </summary>
            private void WriteAnimationInterpolationSource(XmlWriter writer, ModelFormatConverter.AnimationSampler.FramePoseInfoHolder framePoseInfoHolder
                , string interpolationSourceName)
            {
                // The count is read once, so the array count attribute, the number of tokens and
                // the accessor count are equal. For example, 11 poses give 11 "LINEAR " tokens and
                // count 11 in both places.
                int count = framePoseInfoHolder.FramePoseInfos.Count;
                writer.WriteStartElement("source");
                writer.WriteAttributeString("id", interpolationSourceName);




                writer.WriteStartElement("Name_array");
                writer.WriteAttributeString("id", interpolationSourceName + "-array");

                writer.WriteAttributeString("count", count.ToString());



                for (int i = 0; i < count; i++)
                {
                    // Each token ends with a space, so consecutive writes form one
                    // whitespace-separated list.
                    writer.WriteString("LINEAR ");
                }


                // Closes Name_array so that technique_common becomes its sibling inside the
                // source.
                writer.WriteEndElement();



                writer.WriteStartElement("technique_common");



                //            <accessor source="#Armature_Bone_yaw_rotateZ_ANGLE-interpolation-array" count="11" 
                //stride="1">
                //              <param name="INTERPOLATION" type="Name"/>
                //            </accessor>

                writer.WriteStartElement("accessor");

                // Built with the same "-array" suffix as the Name_array id above, so the "#"
                // reference resolves.
                writer.WriteAttributeString("source", "#" + interpolationSourceName + "-array");
                writer.WriteAttributeString("count", count.ToString());
                writer.WriteAttributeString("stride", "1");


                writer.WriteStartElement("param");
                writer.WriteAttributeString("name", "INTERPOLATION");
                writer.WriteAttributeString("type", "Name");


                writer.WriteEndElement();
                writer.WriteEndElement();




                // Closes technique_common, then source.
                writer.WriteEndElement(); writer.WriteEndElement();
            }

        
            




            #endregion





            /// <summary>
            /// Writes library_visual_scenes with one visual_scene whose id is "DefaultScene". It
            /// holds either the node tree of a single character or, for scene export, one node per
            /// character plus one per light.
            /// </summary>
            private void Write_library_visual_scenes_Element(XmlWriter writer)
            {
                writer.WriteStartElement("library_visual_scenes");


                writer.WriteStartElement("visual_scene");

                writer.WriteAttributeString("id", "DefaultScene");



                if (!exportMiscInfo.forSceneExporting)
                {
                    // Starts at the character's root frame. The recursive overload writes children
                    // nested inside each node and siblings after it, so the whole frame tree
                    // becomes the scene's nodes.
                    Write_node_Element(writer, exportMiscInfo.characterHolder.CharacterObject.frameRoot);
                }
                else
                {
                    // In scene export, character nodes and then light nodes are written as direct
                    // children of the visual_scene.
                    Write_node_Element(writer, exportMiscInfo.characters, exportMiscInfo.lightObjects);
                }


                // Closes visual_scene, then library_visual_scenes.
                writer.WriteEndElement();

                writer.WriteEndElement();

            }


            /// <summary>
            /// Writes scene-export nodes. For each character it writes a node with a translate,
            /// rotations in the configured style and a uniform scale. It then writes one node per
            /// light plus a final ambient-light node, each holding an instance_light. None of these
            /// nodes has child nodes or geometry instances.
            /// </summary>
            private void Write_node_Element(XmlWriter writer, ArrayList characters, ArrayList lightObjects)
            {
                //<node id="Armature_Bone_yaw" name="Armature_Bone_yaw" sid="Armature_Bone_yaw">

                foreach (Character character in characters)
                {
                    writer.WriteStartElement("node");

                    // A null or empty characterGuid is replaced by the literal text "null" as the
                    // node id.
                    writer.WriteAttributeString("id", (character.characterGuid != null && character.characterGuid != string.Empty) ? character.characterGuid : "null");
                    writer.WriteAttributeString("name", character.characterName);
                    // The sid is built from meshGUID, with the same "null" fallback.
                    writer.WriteAttributeString("sid", (character.meshGUID != null && character.meshGUID != string.Empty) ? character.meshGUID : "null");


                    writer.WriteAttributeString("type", Collada.NodeType.NODE.ToString());

                    //             <translate sid="translate">-0.0008737445 5.052653 8.170755</translate>
                    //          <rotate sid="rotate">1 0 0 -89.96182</rotate>
                    //          <rotate sid="rotate">0 1 0 -0.0009393692</rotate>
                    //          <rotate sid="rotate">0 0 1 -0.001907811</rotate>
                    //          <scale sid="scale">1 1 1</scale>

                    Matrix matrix_original = My3DUtil.NormalizeMatrix(((BasicVisibleObject)character).ObjectMatrix);
                    // Multiplying by the inverse of the normalized matrix leaves the part of
                    // ObjectMatrix that normalization took out.
                    Matrix matrix_scale = ((BasicVisibleObject)character).ObjectMatrix * Matrix.Invert(matrix_original);


                    Vector3 originalXAxis = new Vector3(matrix_scale.M11, matrix_scale.M12, matrix_scale.M13);
                    // Only the length of the first row is measured, and it is written for all
                    // three axes. Worked example: a first row of (0, 2, 0) gives length 2, and the
                    // scale element reads "2 2 2".
                    float scale = originalXAxis.Length();


                    // The conversion runs after the scale is measured, so the scale comes from the
                    // unconverted matrix. The translation and rotations come from the converted
                    // one.
                    matrix_original = ConvertToRightHanded(matrix_original, exportMiscInfo.upAxisType);


                    // SlimDX matrices keep the translation in the fourth row, M41 to M43.
                    Vector3 translation = new Vector3(matrix_original.M41, matrix_original.M42, matrix_original.M43);

                    writer.WriteStartElement("translate");


                    writer.WriteAttributeString("sid", "translate");


                    writer.WriteString(ModelFormatConverter.GetTrimedFloatString(translation.X) + " "
                        + ModelFormatConverter.GetTrimedFloatString(translation.Y) + " "
                        + ModelFormatConverter.GetTrimedFloatString(translation.Z));



                    writer.WriteEndElement();



                    Matrix matrix = matrix_original;


                    // There are three rotation styles. A value other than these three writes no
                    // rotate element, and the node then carries only translate and scale.
                    if (exportMiscInfo.rotationStyle == RotationStyle.RotationAxis)
                    {

                        #region rotation express that conform to the collada specification

                        // Converting to a quaternion first gives a single axis and angle for the
                        // rotate element.
                        Quaternion rotationQuaternion = Quaternion.RotationMatrix(matrix);

                        Vector3 rotationAxis = new Vector3(1, 0, 0);

                        float angle = 0;
                        // The axis starts as (1,0,0) and the angle as 0. Both are passed by
                        // reference and receive the result.
                        My3DUtil.QuaternionToAxisAngle(rotationQuaternion, ref rotationAxis, ref angle);


                        writer.WriteStartElement("rotate");

                        writer.WriteAttributeString("sid", "rotate");


                        writer.WriteString(ModelFormatConverter.GetTrimedFloatString(rotationAxis.X) + " "
                            + ModelFormatConverter.GetTrimedFloatString(rotationAxis.Y) + " "
                            + ModelFormatConverter.GetTrimedFloatString(rotationAxis.Z) + " "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angle)));

                        writer.WriteEndElement();

                        #endregion
                    }
                    else if (exportMiscInfo.rotationStyle == RotationStyle.RotationXYZ)
                    {
                        float angleX = 0, angleY = 0, angleZ = 0;
                        // XYZ style writes three single-axis rotate elements in X, Y, Z order,
                        // with sids "rotateX", "rotateY" and "rotateZ".
                        My3DUtil.GetMatrixRotationRepresentationXYZ(matrix, 0, 0, 0, false, ref angleX, ref angleY, ref angleZ);



                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateX");


                        writer.WriteString("1 0 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleX)));
                        writer.WriteEndElement();



                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateY");

                        writer.WriteString("0 1 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleY)));

                        writer.WriteEndElement();


                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateZ");

                        writer.WriteString("0 0 1 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleZ)));

                        writer.WriteEndElement();

                    }
                    else if (exportMiscInfo.rotationStyle == RotationStyle.RotationZYX)
                    {
                        float angleX = 0, angleY = 0, angleZ = 0;




                        // ZYX style uses the ZYX decomposition and writes the elements in Z, Y, X
                        // order. The sids are the same as in XYZ, so a "rotateZ.ANGLE" channel
                        // finds its target in either style.
                        My3DUtil.GetMatrixRotationRepresentationZYX(matrix, 0, 0, 0, false, ref angleX, ref angleY, ref angleZ);




                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateZ");

                        writer.WriteString("0 0 1 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleZ)));

                        writer.WriteEndElement();




                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateY");

                        writer.WriteString("0 1 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleY)));

                        writer.WriteEndElement();






                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateX");


                        writer.WriteString("1 0 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleX)));
                        writer.WriteEndElement();

                    }



                    // The same single value is written for X, Y and Z.
                    writer.WriteStartElement("scale");
                    writer.WriteAttributeString("sid", "scale");

                    writer.WriteString(ModelFormatConverter.GetTrimedFloatString(scale) + " "
                        + ModelFormatConverter.GetTrimedFloatString(scale) + " "
                        + ModelFormatConverter.GetTrimedFloatString(scale));
                    writer.WriteEndElement();

                    // Closes the character node. It has no nested nodes and no instance elements.
                    writer.WriteEndElement();
                }


                // The loop runs lightObjects.Count + 1 times, and the last pass writes the ambient
                // light. Worked example: with two lights, i = 0, 1, 2 gives the ids "light_0",
                // "light_1" and "ambient_light".
                for (int i = 0; i < lightObjects.Count + 1; i++)
                {
                    
                    // For the ambient pass lightObject stays null, which keeps the identity
                    // orientation below.
                    AbstractGraphicWindow.LightObject lightObject = null;
                    String ID = "";

                    if (i < lightObjects.Count)
                    {
                        lightObject = (AbstractGraphicWindow.LightObject)lightObjects[i];
                        ID = "light_" + i.ToString();
                    }
                    else
                    {
                        ID = "ambient_light";
                    }
                    
                    writer.WriteStartElement("node");

                    // The "_node" suffix keeps node ids apart from the light ids that
                    // instance_light refers to.
                    writer.WriteAttributeString("id", ID + "_node");
                    writer.WriteAttributeString("name", ID + "_node");
                    writer.WriteAttributeString("sid", ID + "_node");


                    writer.WriteAttributeString("type", Collada.NodeType.NODE.ToString());

                    //             <translate sid="translate">-0.0008737445 5.052653 8.170755</translate>
                    //          <rotate sid="rotate">1 0 0 -89.96182</rotate>
                    //          <rotate sid="rotate">0 1 0 -0.0009393692</rotate>
                    //          <rotate sid="rotate">0 0 1 -0.001907811</rotate>
                    //          <scale sid="scale">1 1 1</scale>

                    Vector3 objectCenter = Vector3.Zero;
                    // Light nodes are always placed at the origin, and only their orientation is
                    // written.
                    Vector3 translation = objectCenter;

                    writer.WriteStartElement("translate");


                    writer.WriteAttributeString("sid", "translate");


                    writer.WriteString(ModelFormatConverter.GetTrimedFloatString(translation.X) + " "
                        + ModelFormatConverter.GetTrimedFloatString(translation.Y) + " "
                        + ModelFormatConverter.GetTrimedFloatString(translation.Z));



                    writer.WriteEndElement();

                    // This identity matrix is the orientation of the ambient node.
                    Matrix matrix = Matrix.Identity;
                    
                    if (lightObject != null)
                    {
                        // A directional light's orientation is a matrix built with its direction
                        // as the X axis.
                        matrix = My3DUtil.BuildMatrixFromXAxis(lightObject.Direction);
                    }
                    // Light orientations get the same handedness and up-axis conversion as the
                    // characters.
                    matrix = ConvertToRightHanded(matrix, exportMiscInfo.upAxisType);


                    // Rotations are written in the same three styles, with the same sids and
                    // element order as the character nodes.
                    if (exportMiscInfo.rotationStyle == RotationStyle.RotationAxis)
                    {

                        #region rotation express that conform to the collada specification

                        Quaternion rotationQuaternion = Quaternion.RotationMatrix(matrix);

                        Vector3 rotationAxis = new Vector3(1, 0, 0);

                        float angle = 0;
                        My3DUtil.QuaternionToAxisAngle(rotationQuaternion, ref rotationAxis, ref angle);


                        writer.WriteStartElement("rotate");

                        writer.WriteAttributeString("sid", "rotate");


                        writer.WriteString(ModelFormatConverter.GetTrimedFloatString(rotationAxis.X) + " "
                            + ModelFormatConverter.GetTrimedFloatString(rotationAxis.Y) + " "
                            + ModelFormatConverter.GetTrimedFloatString(rotationAxis.Z) + " "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angle)));

                        writer.WriteEndElement();

                        #endregion
                    }
                    else if (exportMiscInfo.rotationStyle == RotationStyle.RotationXYZ)
                    {
                        float angleX = 0, angleY = 0, angleZ = 0;
                        My3DUtil.GetMatrixRotationRepresentationXYZ(matrix, 0, 0, 0, false, ref angleX, ref angleY, ref angleZ);



                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateX");


                        writer.WriteString("1 0 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleX)));
                        writer.WriteEndElement();



                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateY");

                        writer.WriteString("0 1 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleY)));

                        writer.WriteEndElement();


                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateZ");

                        writer.WriteString("0 0 1 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleZ)));

                        writer.WriteEndElement();

                    }
                    else if (exportMiscInfo.rotationStyle == RotationStyle.RotationZYX)
                    {
                        float angleX = 0, angleY = 0, angleZ = 0;




                        My3DUtil.GetMatrixRotationRepresentationZYX(matrix, 0, 0, 0, false, ref angleX, ref angleY, ref angleZ);




                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateZ");

                        writer.WriteString("0 0 1 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleZ)));

                        writer.WriteEndElement();




                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateY");

                        writer.WriteString("0 1 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleY)));

                        writer.WriteEndElement();






                        writer.WriteStartElement("rotate");
                        writer.WriteAttributeString("sid", "rotateX");


                        writer.WriteString("1 0 0 "
                            + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleX)));
                        writer.WriteEndElement();

                    }






                    // The url is "#" plus the ID without "_node", so it points at a light whose id
                    // is exactly "light_i" or "ambient_light".
                    writer.WriteStartElement("instance_light");

                    writer.WriteAttributeString("url", "#" + ID);

                    writer.WriteEndElement();







                    // Closes the light node, which contains only its transforms and the
                    // instance_light.
                    writer.WriteEndElement();
                }
            }




            /// <summary>
            /// Writes a frame and, through recursion, its whole subtree. A node gets translate,
            /// rotations in the configured style, a scale for the frame's own scaling and a unit
            /// scale with sid "scale_animation". If a component is attached, a controller or
            /// geometry instance follows. The first child is written inside the node, and the next
            /// sibling after the node closes, so the COLLADA nesting mirrors the frame tree. The
            /// recursion also walks sibling chains, so its depth grows with both tree depth and the
            /// number of siblings.
            /// </summary>
            private void Write_node_Element(XmlWriter writer, FrameDerived frame)
            {
                string frame_name = (string)exportMiscInfo.frame_name_talble[frame];
                // A frame with no component entry gives null here, and such a node holds only
                // transforms and child nodes.
                BaseComponent component = (BaseComponent)exportMiscInfo.frame_component_table[frame];





                //        <node id="Armature_Bone_yaw" name="Armature_Bone_yaw" sid="Armature_Bone_yaw">
                //          <translate sid="translate">-0.0008737445 5.052653 8.170755</translate>
                //          <rotate sid="rotate">1 0 0 -89.96182</rotate>
                //          <rotate sid="rotate">0 1 0 -0.0009393692</rotate>
                //          <rotate sid="rotate">0 0 1 -0.001907811</rotate>
                //          <scale sid="scale">1 1 1</scale>

                writer.WriteStartElement("node");

                // id and sid are the frame name, which lets "#id" URI fragments and "id/sid"
                // target paths resolve. The name is the frame name too, except that the root
                // node carries the object's name, which the importer gives the object.
                writer.WriteAttributeString("id", frame_name);
                // The name is the frame name, except on the character's root frame, where the
                // holder's name is used instead.
                writer.WriteAttributeString("name", frame == exportMiscInfo.characterHolder.CharacterObject.frameRoot ? exportMiscInfo.characterHolder.name : frame_name);
                writer.WriteAttributeString("sid", frame_name);


                writer.WriteAttributeString("type", Collada.NodeType.NODE.ToString());

                // The translation is read from the fourth row of transformPrev, while the rotation
                // and scale below come from TransformMatrixPrev.
                Vector3 translation = new Vector3(frame.transformPrev.M41, frame.transformPrev.M42, frame.transformPrev.M43);

                writer.WriteStartElement("translate");


                writer.WriteAttributeString("sid", "translate");


                writer.WriteString(ModelFormatConverter.GetTrimedFloatString(translation.X) + " "
                    + ModelFormatConverter.GetTrimedFloatString(translation.Y) + " "
                    + ModelFormatConverter.GetTrimedFloatString(translation.Z));



                writer.WriteEndElement();





                // SlimDX Matrix is a struct, so the field writes below change only this local copy
                // and not the frame.
                Matrix matrixPrev = frame.TransformMatrixPrev;


                // TransformNormal ignores the translation, so each result is the matrix's row for
                // that axis, scale included.
                Vector3 originalXAxis = Vector3.TransformNormal(new Vector3(1, 0, 0), matrixPrev);
                Vector3 originalYAxis = Vector3.TransformNormal(new Vector3(0, 1, 0), matrixPrev);
                Vector3 originalZAxis = Vector3.TransformNormal(new Vector3(0, 0, 1), matrixPrev);

                Vector3 normalizedX = originalXAxis;
                normalizedX.Normalize();

                // The Z axis is rebuilt as the normalized cross product of X and the original Y,
                // and Y is then rebuilt from Z and X. This gives an orthonormal basis that follows
                // X exactly. Worked example: axes (2,0,0), (0,3,0) and (0,0,4) give X (1,0,0), Z
                // (0,0,1) and Y (0,1,0).
                Vector3 normalizedZ = Vector3.Cross(normalizedX, originalYAxis);
                normalizedZ.Normalize();

                // Z and X are unit length and perpendicular, so their cross product is already
                // unit length and needs no normalizing.
                Vector3 normalizedY = Vector3.Cross(normalizedZ, normalizedX);



                // Only the 3x3 rotation part is replaced. The fourth row and column stay as they
                // were in TransformMatrixPrev.
                matrixPrev.M11 = normalizedX.X;
                matrixPrev.M12 = normalizedX.Y;
                matrixPrev.M13 = normalizedX.Z;



                matrixPrev.M21 = normalizedY.X;
                matrixPrev.M22 = normalizedY.Y;
                matrixPrev.M23 = normalizedY.Z;


                matrixPrev.M31 = normalizedZ.X;
                matrixPrev.M32 = normalizedZ.Y;
                matrixPrev.M33 = normalizedZ.Z;




                // The rotation styles, sids and element orders are the same as in the scene-export
                // overload, so the same animation channels apply to either kind of node.
                if (exportMiscInfo.rotationStyle == RotationStyle.RotationAxis)
                {

                    #region rotation express that conform to the collada specification

                    Quaternion rotationQuaternion = Quaternion.RotationMatrix(matrixPrev);

                    Vector3 rotationAxis = new Vector3(1, 0, 0);

                    float angle = 0;
                    My3DUtil.QuaternionToAxisAngle(rotationQuaternion, ref rotationAxis, ref angle);


                    writer.WriteStartElement("rotate");

                    writer.WriteAttributeString("sid", "rotate");


                    writer.WriteString(ModelFormatConverter.GetTrimedFloatString(rotationAxis.X) + " "
                        + ModelFormatConverter.GetTrimedFloatString(rotationAxis.Y) + " "
                        + ModelFormatConverter.GetTrimedFloatString(rotationAxis.Z) + " "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angle)));

                    writer.WriteEndElement();

                    #endregion
                }
                else if (exportMiscInfo.rotationStyle == RotationStyle.RotationXYZ)
                {
                    float angleX = 0, angleY = 0, angleZ = 0;
                    My3DUtil.GetMatrixRotationRepresentationXYZ(matrixPrev, 0, 0, 0, false, ref angleX, ref angleY, ref angleZ);



                    writer.WriteStartElement("rotate");
                    writer.WriteAttributeString("sid", "rotateX");


                    writer.WriteString("1 0 0 "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleX)));
                    writer.WriteEndElement();



                    writer.WriteStartElement("rotate");
                    writer.WriteAttributeString("sid", "rotateY");

                    writer.WriteString("0 1 0 "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleY)));

                    writer.WriteEndElement();


                    writer.WriteStartElement("rotate");
                    writer.WriteAttributeString("sid", "rotateZ");

                    writer.WriteString("0 0 1 "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleZ)));

                    writer.WriteEndElement();

                }
                else if (exportMiscInfo.rotationStyle == RotationStyle.RotationZYX)
                {
                    float angleX = 0, angleY = 0, angleZ = 0;




                    My3DUtil.GetMatrixRotationRepresentationZYX(matrixPrev, 0, 0, 0, false, ref angleX, ref angleY, ref angleZ);




                    writer.WriteStartElement("rotate");
                    writer.WriteAttributeString("sid", "rotateZ");

                    writer.WriteString("0 0 1 "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleZ)));

                    writer.WriteEndElement();




                    writer.WriteStartElement("rotate");
                    writer.WriteAttributeString("sid", "rotateY");

                    writer.WriteString("0 1 0 "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleY)));

                    writer.WriteEndElement();






                    writer.WriteStartElement("rotate");
                    writer.WriteAttributeString("sid", "rotateX");


                    writer.WriteString("1 0 0 "
                        + ModelFormatConverter.GetTrimedFloatString(LanlaNor.Geometry.RadianToDegree(angleX)));
                    writer.WriteEndElement();

                }



                // The scale per axis is the length of each transformed unit axis. In the example
                // above it is "2 3 4". originalZAxis is used only here and not for the rotation.
                Vector3 scaling = new Vector3(originalXAxis.Length(), originalYAxis.Length(), originalZAxis.Length());

                writer.WriteStartElement("scale");
                writer.WriteAttributeString("sid", "scale");

                writer.WriteString(ModelFormatConverter.GetTrimedFloatString(scaling.X) + " "
                    + ModelFormatConverter.GetTrimedFloatString(scaling.Y) + " "
                    + ModelFormatConverter.GetTrimedFloatString(scaling.Z));
                writer.WriteEndElement();



                // The static value is always (1,1,1). A channel targeting
                // "frame_name/scale_animation" supplies the animated values for this separate
                // element.
                Vector3 scaling_animation = new Vector3(1, 1, 1);

                writer.WriteStartElement("scale");
                writer.WriteAttributeString("sid", "scale_animation");

                writer.WriteString(ModelFormatConverter.GetTrimedFloatString(scaling_animation.X) + " "
                    + ModelFormatConverter.GetTrimedFloatString(scaling_animation.Y) + " "
                    + ModelFormatConverter.GetTrimedFloatString(scaling_animation.Z));
                writer.WriteEndElement();













                //            <node type="NODE">
                //              <instance_controller url="#REF_armatureinhalf">
                //                <skeleton>#Armature_Bone_pitch</skeleton>
                //                <bind_material>
                //                  <technique_common>
                //                    <instance_material symbol="REF_steel-47806477057703424-01dee918-009-053" 
                //target="#material1">
                //                      <bind_vertex_input semantic="TEX0" input_semantic="TEXCOORD" 
                //input_set="0"/>
                //                    </instance_material>
                //                  </technique_common>
                //                </bind_material>
                //              </instance_controller>
                //            </node>

                if (component != null)
                {
                    // A component that returns frames is bound to a skeleton and gets an
                    // instance_controller. One with a null or empty frame array gets a plain
                    // instance_geometry.
                    FrameDerived[] frames = component.GetFrames();
                    if (frames != null && frames.Length > 0)
                    {
                        this.Write_instance_controller_Element(writer, component);
                    }
                    else
                    {
                        this.Write_instance_geometry_Element(writer, component);
                    }
                }

                // The child subtree is written before this node closes, so it nests inside it.
                if (frame.FirstChild != null)
                {
                    this.Write_node_Element(writer, (FrameDerived)frame.FirstChild);
                }




                // This node is closed before the sibling is written, so the sibling becomes a peer
                // under the same parent.
                writer.WriteEndElement();

                if (frame.Sibling != null)
                {
                    this.Write_node_Element(writer, (FrameDerived)frame.Sibling);
                }
            }


            /// <summary>
            /// Writes an instance_controller. Its url is "#skin-" plus the component's listed name,
            /// so it resolves only against a controller with that id. The skeleton element points
            /// at the node of the root frame of the component's character.
            /// </summary>
            private void Write_instance_controller_Element(XmlWriter writer, BaseComponent component)
            {
                writer.WriteStartElement("instance_controller");

                writer.WriteAttributeString("url", "#skin-" + (string)exportMiscInfo.component_name_talble[component]);
                writer.WriteElementString("skeleton", "#" + (string)exportMiscInfo.frame_name_talble[component.characterHolder.CharacterObject.frameRoot]);


                // Writes the material bindings inside the controller instance.
                Write_bind_material_Element(writer, component);



                writer.WriteEndElement();
            }


            /// <summary>
            /// Writes an instance_geometry whose url is "#" plus the component's listed name,
            /// followed by its material bindings.
            /// </summary>
            private void Write_instance_geometry_Element(XmlWriter writer, BaseComponent component)
            {
                writer.WriteStartElement("instance_geometry");

                writer.WriteAttributeString("url", "#" + (string)exportMiscInfo.component_name_talble[component]);


                Write_bind_material_Element(writer, component);



                //                <instance_geometry url="#REF_steel-47806477057703424-01dee918-009-053">
                //                  <bind_material>
                //                    <technique_common>
                //                      <instance_material symbol="REF_steel-47806477057703424-01dee918-009-053" 
                //target="#material1">
                //                        <bind_vertex_input semantic="TEX0" input_semantic="TEXCOORD" 
                //input_set="0"/>
                //                      </instance_material>
                //                    </technique_common>
                //                  </bind_material>
                //                </instance_geometry>






                writer.WriteEndElement();
            }


            /// <summary>
            /// Writes a bind_material element for the materials that the component's polygons
            /// actually use, in the order of the character's material list and each one only once.
            /// The generalFlag field of each material is used as scratch space, so its value after
            /// this call reflects only this component.
            /// </summary>
            private void Write_bind_material_Element(XmlWriter writer, BaseComponent component)
            {

                //              <bind_material>
                //                    <technique_common>
                //                      <instance_material symbol="REF_steel-47806477057703424-01dee918-009-053" 
                //target="#material1">
                //                        <bind_vertex_input semantic="TEX0" input_semantic="TEXCOORD" 
                //input_set="0"/>
                //                      </instance_material>
                //                    </technique_common>
                //                  </bind_material>




                ArrayList usedSkinMaterials = new ArrayList();


                // This is the full material list of the component's character. It can contain
                // materials that none of this component's polygons use.
                ArrayList skinMateials = component.characterHolder.GetMaterialList();

                foreach (SkinMaterial skinMaterial in skinMateials)
                {
                    // All flags are cleared first, so marks left by an earlier component cannot
                    // carry over.
                    skinMaterial.generalFlag = false;
                }



                // Polygons without a material are skipped. Many polygons sharing one material set
                // the same flag, so that material is still collected only once.
                foreach (BasePolygon poly in component.ar_Polys)
                {
                    if (poly.skinMaterial != null)
                    {
                        poly.skinMaterial.generalFlag = true;
                    }
                }



                // A material that a polygon uses but that is missing from the character's list is
                // never collected.
                foreach (SkinMaterial skinMaterial in skinMateials)
                {
                    if (skinMaterial.generalFlag)
                    {
                        usedSkinMaterials.Add(skinMaterial);
                    }
                }




                writer.WriteStartElement("bind_material");
                writer.WriteStartElement("technique_common");

                foreach (SkinMaterial skinMaterial in usedSkinMaterials)
                {
                    // The symbol and the target share the listed name, and the target refers to it
                    // with "#" in front.
                    string listed_skinMaterialName = (string)exportMiscInfo.skinMaterial_name_talble[skinMaterial];

                    writer.WriteStartElement("instance_material");

                    writer.WriteAttributeString("symbol", listed_skinMaterialName);

                    writer.WriteAttributeString("target", "#" + listed_skinMaterialName);


                    // The TEX0-to-TEXCOORD set 0 binding is written only when textures are
                    // exported and the material has a file name.
                    if (exportMiscInfo.exportTexture && skinMaterial.fileNameOnObject != null)
                    {
                        writer.WriteStartElement("bind_vertex_input");
                        writer.WriteAttributeString("semantic", "TEX0");
                        writer.WriteAttributeString("input_semantic", "TEXCOORD");
                        writer.WriteAttributeString("input_set", "0");

                        writer.WriteEndElement();
                    }




                    writer.WriteEndElement();
                }



                // Closes technique_common, then bind_material.
                writer.WriteEndElement(); writer.WriteEndElement();
            }






            /// <summary>
            /// Writes library_images with one image per entry of txFileName_imageName_table. The
            /// image id and name come from that table, and init_from takes the file name mapped
            /// from the same source key in txFileName_txFilenameNew_table.
            /// </summary>
            private void Write_library_images_Element(XmlWriter writer)
            {
                // The whole library is skipped unless texture export is on, at least one material
                // is in use, and at least one texture file name is recorded.
                if (exportMiscInfo.exportTexture && exportMiscInfo.usedMaterials.Count > 0 && exportMiscInfo.txFileName_imageName_table.Keys.Count > 0)
                {
                    //<library_images>
                    writer.WriteStartElement("library_images");



                    // Hashtable keys come back in no defined order, so the order of the images in
                    // the output can differ from the order in which they were added.
                    foreach (string txSourceFileName in exportMiscInfo.txFileName_imageName_table.Keys)
                    {
                        string imageName = (string)exportMiscInfo.txFileName_imageName_table[txSourceFileName];

                        writer.WriteStartElement("image");
                        writer.WriteAttributeString("id", imageName);
                        writer.WriteAttributeString("name", imageName);


                        // init_from takes the new file name mapped from the source file name, not
                        // the source name itself.
                        writer.WriteElementString("init_from", (string)exportMiscInfo.txFileName_txFilenameNew_table[txSourceFileName]);



                        writer.WriteEndElement();
                    }









                    //  </library_images>
                    writer.WriteEndElement();
                }
            }



            /// <summary>
            /// Writes library_effects with one effect per used material, in the order of
            /// usedMaterials. Nothing is written when that list is empty.
            /// </summary>
            private void Write_library_effects_Element(XmlWriter writer)
            {
                if (exportMiscInfo.usedMaterials.Count > 0)
                {
                    writer.WriteStartElement("library_effects");


                    foreach (SkinMaterial skinMaterial in exportMiscInfo.usedMaterials)
                    {
                        // Each effect is written by Write_effect_Element, one call per material.
                        Write_effect_Element(writer, skinMaterial);
                    }



                    writer.WriteEndElement();
                }
            }



        
        }


    }
}
}
