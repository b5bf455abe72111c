/*
 * Reads one family of COLLADA elements from an XmlTextReader into in-memory objects: channel, the
 * instance elements for controllers, geometry, nodes and lights, their material bindings, and the
 * lookat, matrix, rotate, scale, skew and translate transforms. Most Read methods follow one
 * pattern. They note the element's name, take its attributes, and stop early on a self-closing
 * element. They then walk child nodes, handing unknown child elements to DummyRead, until the
 * matching end tag. A different end tag, or input that runs out first, raises a plain Exception.
 * Each transform class derives from TransformObject, which gives a node its Matrix and lets the
 * current values be snapshotted with SaveValues and brought back with RestoreValues.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Web;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    // These Collada pieces belong to the one Collada class of ModelDesigner.ModelFormatConverterTopLayer
    // (its readers are in the ModelDesigner pieces); ModelFormatConverter derives from that converter.
    public partial class ModelDesigner { public partial class ModelFormatConverterTopLayer
    {
        private partial class Collada
        {

			        private partial class Channel
			        {


				

				        /// <summary>
				        /// Reads a channel element's source and target attributes and skips any
				        /// child elements it contains, returning once the reader reaches the
				        /// channel's own end tag.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        // The element name is captured before the attribute loop because
					        // MoveToNextAttribute repositions the reader, after which Name reports
					        // the attribute's name instead.
					        string starting = reader.Name;
					        // This is read before the attributes for the same reason:
					        // IsEmptyElement is true only while the reader sits on the element
					        // node itself, so it would be false once the reader is on an
					        // attribute.
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "source") source = reader.Value;
						        if (reader.Name == "target") target = reader.Value;
					        }
					        // A self-closing element has no end tag to wait for. Returning here
					        // keeps the loop below from reading past the element into its
					        // siblings.
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        // A child's end tag reaching this point means that child
								        // was not consumed by its own reader, so the reader has
								        // drifted out of step. This check stops parsing instead of
								        // carrying on in the wrong place.
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        // Reached only if the input ends before the element's end tag.
					        throw new Exception();
				        }
			        }			

			        /// <summary>
			        /// Holds one instance_controller: the referenced url, any skeleton root texts,
			        /// and the material binding. Read does not set the controller field.
			        /// </summary>
			        private class Instance_controller
			        {
				        private string name;
				        private string sid;
				        public string url;
				
				        public Controller controller;

				        /// <summary>
				        /// The text of each skeleton child, in document order. An entry is null
				        /// when that skeleton element was self-closing or had no text.
				        /// </summary>
				        public ArrayList ar_skeleton = new ArrayList();
				        public Bind_material bind_material;
				
				        /// <summary>
				        /// Reads the name, sid and url attributes, then collects skeleton texts and
				        /// a bind_material. If several bind_material children appear, each new one
				        /// replaces the last.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "name") name = reader.Value;
						        if (reader.Name == "sid") sid = reader.Value;
						        if (reader.Name == "url") url = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        case "skeleton":
										        ar_skeleton.Add(ReadSkeleton(reader));
										        break;
									        case "bind_material":
										        bind_material = new Bind_material();
										        bind_material.Read(reader);
										        break;
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }
				
				        /// <summary>
				        /// Returns the text content of one skeleton element. Nested elements are
				        /// skipped, and if several text nodes occur, the last one is kept.
				        /// </summary>
				        public string ReadSkeleton(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        string text;

					        // The loop has no body. It only moves the reader across the
					        // attributes, which skeleton does not use.
					        while (reader.MoveToNextAttribute())
					        {
					        }
					        // A self-closing skeleton has no text, so null is returned without
					        // reading further.
					        if (empty) return null;

					        text = null;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        text = reader.Value;
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return text;
						        }
					        }
					        throw new Exception();
				        }
			        }						

			        /// <summary>
			        /// Holds one instance_geometry: its url reference and an optional material
			        /// binding. The geometry field is not set by Read.
			        /// </summary>
			        private class Instance_geometry
			        {
				        private string name;
				        private string sid;
				        public string url;
				        public Geometry geometry;
				        public Bind_material bind_material;
				
				        /// <summary>
				        /// Same walk as Instance_controller.Read without skeletons. Only
				        /// bind_material children are kept, and the last one wins if repeated.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "name") name = reader.Value;
						        if (reader.Name == "sid") sid = reader.Value;
						        if (reader.Name == "url") url = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        case "bind_material":
										        bind_material = new Bind_material();
										        bind_material.Read(reader);
										        break;
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }				        
			        }			        

			        /// <summary>
			        /// Keeps only the url of an instance_node element.
			        /// </summary>
			        private class Instance_node
			        {
				        public string url;

				        /// <summary>
				        /// Reads only the url attribute. Unlike the other readers here, it neither
				        /// walks child nodes nor looks for an end tag, so the caller receives the
				        /// reader still positioned on the element's attributes.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "url") url = reader.Value;
					        }
				        }
			        }			

			        /// <summary>
			        /// Holds one instance_light's name, sid and url. Its children are all skipped,
			        /// and the light field is not set by Read.
			        /// </summary>
			        private class Instance_light
			        {
				        private string name;
				        private string sid;
				        public string url;
				
				        public Light light;
				
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "name") name = reader.Value;
						        if (reader.Name == "sid") sid = reader.Value;
						        if (reader.Name == "url") url = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }
			        }			        

			        /// <summary>
			        /// Collects the instance_material entries found under a bind_material's
			        /// technique_common children. Other children are skipped.
			        /// </summary>
			        private class Bind_material
			        {
				        /// <summary>
				        /// Instance_material objects in document order. If there are several
				        /// technique_common blocks, their entries are all appended to this one
				        /// list.
				        /// </summary>
				        public ArrayList ar_instance_material = new ArrayList();

				        /// <summary>
				        /// Passes each technique_common child to Read_technique_common and skips
				        /// anything else until the bind_material end tag.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        case "technique_common":
										        Read_technique_common(reader);
										        break;
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }
				
				        /// <summary>
				        /// Reads the instance_material children of one technique_common element
				        /// into ar_instance_material, each read in full before it is added.
				        /// </summary>
				        private void Read_technique_common(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        case "instance_material":
										        Instance_material im = new Instance_material();
										        im.Read(reader);
										        ar_instance_material.Add(im);
										        break;
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }
			        }				

			        /// <summary>
			        /// One instance_material: the symbol used by the geometry, the target material
			        /// reference, and its bind and bind_vertex_input children. The material field
			        /// is not set by Read.
			        /// </summary>
			        private class Instance_material
			        {
				        public string symbol;
				        public string target;
				        /// <summary>The symbol as the bound geometry's face sets name the material: '#', the geometry id, then the symbol; set when the node is linked.</summary>
				        public string m_symbol;
				        private string sid;
				        private string name;
				
				        public ColladaMaterial material;

				        /// <summary>
				        /// Bind and Bind_vertex_input objects are kept only in these private lists.
				        /// Nothing outside this class reads them.
				        /// </summary>
				        private ArrayList ar_bind = new ArrayList();
				        private ArrayList ar_bind_vertex_input = new ArrayList();
				
				        /// <summary>
				        /// Reads name, sid, symbol and target, then parses each bind and
				        /// bind_vertex_input child. Each child object is added to its list before
				        /// its own Read runs, so an exception during that Read leaves a partly
				        /// filled entry in the list.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "name") name = reader.Value;
						        if (reader.Name == "sid") sid = reader.Value;
						        if (reader.Name == "symbol") symbol = reader.Value;
						        if (reader.Name == "target") target = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        case "bind":
										        Bind b = new Bind();
										        ar_bind.Add(b);
										        b.Read(reader);
										        break;
									        case "bind_vertex_input":
										        Bind_vertex_input bvi = new Bind_vertex_input();
										        ar_bind_vertex_input.Add(bvi);
										        bvi.Read(reader);
										        break;
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        /// <summary>
				        /// One bind child, holding its semantic and target attributes. Its children
				        /// are skipped.
				        /// </summary>
				        private class Bind
				        {
					        private string semantic;
					        private string target;
					
					        public void Read(XmlTextReader reader)
					        {
						        string starting = reader.Name;
						        bool empty = reader.IsEmptyElement;
						        while (reader.MoveToNextAttribute())
						        {
							        if (reader.Name == "semantic") semantic = reader.Value;
							        if (reader.Name == "target") target = reader.Value;
						        }
						        if (empty) return;
						        while (reader.Read())
						        {
							        switch (reader.NodeType)
							        {
								        case XmlNodeType.Element:
									        switch (reader.Name)
									        {
										        default:
											        DummyRead(reader);
											        break;
									        }
									        break;
								        case XmlNodeType.EndElement:
									        if (reader.Name != starting)
									        {
										        throw new Exception();
									        }						
									        return;
							        }
						        }
						        throw new Exception();
					        }
				        }				        

				        /// <summary>
				        /// One bind_vertex_input child: semantic, input_semantic and the numeric
				        /// input_set.
				        /// </summary>
				        private class Bind_vertex_input
				        {
					        private string semantic;
					        private string input_semantic;
					        private uint input_set;
					
					        public void Read(XmlTextReader reader)
					        {
						        string starting = reader.Name;
						        bool empty = reader.IsEmptyElement;
						        while (reader.MoveToNextAttribute())
						        {
							        if (reader.Name == "semantic") semantic = reader.Value;
							        if (reader.Name == "input_semantic") input_semantic = reader.Value;
							        // uint.Parse throws on text that is not an unsigned integer,
							        // such as "-1" or an empty value. That failure aborts the
							        // whole read. When the attribute is absent, input_set stays 0.
							        if (reader.Name == "input_set") input_set = uint.Parse(reader.Value);
						        }
						        if (empty) return;
						        while (reader.Read())
						        {
							        switch (reader.NodeType)
							        {
								        case XmlNodeType.Element:
									        switch (reader.Name)
									        {
										        default:
											        DummyRead(reader);
											        break;
									        }
									        break;
								        case XmlNodeType.EndElement:
									        if (reader.Name != starting)
									        {
										        throw new Exception();
									        }						
									        return;
							        }
						        }
						        throw new Exception();
					        }
				        }
			        }			

			        /// <summary>
			        /// Lookat transform: an eye point, a point looked at and an up vector, with a
			        /// matching Save copy of each used by SaveValues and RestoreValues.
			        /// </summary>
			        private class Lookat : TransformObject
			        {
				        public Vector3 vEyePt;
				        /// <summary>
				        /// The defaults look along negative Z with Y up, and they apply when the
				        /// element has no text. vEyePt defaults to the zero vector.
				        /// </summary>
				        public Vector3 vLookatPoint = new Vector3(0, 0, -1);
				        public Vector3 vEyeUp = new Vector3(0, 1, 0);

				        public Vector3 vEyePtSave;
				        public Vector3 vLookatPointSave = new Vector3(0, 0, -1);
				        public Vector3 vEyeUpSave = new Vector3(0, 1, 0);
				        public Lookat(Node node) : base(node) {}

				        /// <summary>
				        /// Takes the sid attribute, then parses the element text as nine floats:
				        /// eye, look-at point, up. Fewer than nine values makes the indexing throw
				        /// IndexOutOfRangeException. If there are several text nodes, the last one
				        /// wins.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "sid") sid = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        float[] values = ReadFloatArrayFromString(reader.Value);
								        vEyePt = new Vector3(values[0], values[1], values[2]);
								        vLookatPoint = new Vector3(values[3], values[4], values[5]);
								        vEyeUp = new Vector3(values[6], values[7], values[8]);
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        public override void SaveValues()
				        {
					        // Vector3 is a struct, so these assignments copy the values. Later
					        // changes to the live fields leave the saved copies unchanged.
					        vEyePtSave = vEyePt;
					        vLookatPointSave = vLookatPoint;
					        vEyeUpSave = vEyeUp;
				        }

				        public override void RestoreValues()
				        {
					        vEyePt = vEyePtSave;
					        vLookatPoint = vLookatPointSave;
					        vEyeUp = vEyeUpSave;
				        }

				        /// <summary>
				        /// Builds a rotation whose rows are, in order, up cross back, up, and back,
				        /// where back is the unit vector from the look-at point toward the eye. The
				        /// eye position adds no translation. Example: eye (0,0,0), look-at (0,0,-1)
				        /// and up (0,1,0) give back (0,0,1) and cross (1,0,0), so the result is the
				        /// identity.
				        /// </summary>
				        public override Matrix Matrix
				        {
					        get
					        {
                                Matrix mat = Matrix.Identity;
						        Vector3 a = vEyeUp;
						        a.Normalize();
						        Vector3 b = vEyePt - vLookatPoint;
						        b.Normalize();
						        // The basis is filled in only when both of the two
						        // normalized vectors have length within 0.1 of one. Otherwise the
						        // identity is returned. Normalize leaves a zero vector at length
						        // zero, so an up vector of zero or an eye point equal to the
						        // look-at point can fail this test.
						        if (Math.Abs(1 - a.Length()) < 0.1f && Math.Abs(1 - b.Length()) < 0.1f)
						        {
							        // The cross product is not renormalized. It is a unit vector
							        // only when up and back are perpendicular, so a tilted up
							        // vector leaves the basis non-orthonormal.
							        Vector3 c = Vector3.Cross(a, b);
							        mat.M11 = c.X;
							        mat.M12 = c.Y;
							        mat.M13 = c.Z;
							        mat.M21 = a.X;
							        mat.M22 = a.Y;
							        mat.M23 = a.Z;
							        mat.M31 = b.X;
							        mat.M32 = b.Y;
							        mat.M33 = b.Z;
						        }
                                return mat;
					        }
				        }
			        }			

			        /// <summary>
			        /// Matrix transform that keeps a full matrix parsed from the element's text. It
			        /// starts as the identity.
			        /// </summary>
			        private class Collada_Matrix : TransformObject
			        {
				        public Matrix matrixInternal = Matrix.Identity;
				        public Matrix matrixInternalSave = Matrix.Identity;
				
				        public Collada_Matrix(Node node) : base(node) {}

				        /// <summary>
				        /// Takes the sid attribute and parses the text through
				        /// ReadMatrixFromString. A self-closing matrix element leaves the identity
				        /// in place.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "sid") sid = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        matrixInternal = ReadMatrixFromString(reader.Value);
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        /// <summary>
				        /// Matrix is a struct, so the saved copy is independent of later edits to
				        /// matrixInternal.
				        /// </summary>
				        public override void SaveValues()
				        {
					        matrixInternalSave = matrixInternal;
				        }

				        public override void RestoreValues()
				        {
					        matrixInternal = matrixInternalSave;
				        }

				        public override Matrix Matrix
				        {
					        get { return matrixInternal; }
				        }
			        }			        

			        /// <summary>
			        /// Rotate transform: an axis and an angle. The default axis (1,0,0) with angle
			        /// 0 gives the identity.
			        /// </summary>
			        private class Rotate : TransformObject
			        {
				        public Vector3 vAxis = new Vector3(1, 0, 0);
				        public float angle;

				        public Vector3 vAxisSave = new Vector3(1, 0, 0);
				        public float angleSave;
				
				        public Rotate(Node node) : base(node) {}

				        /// <summary>
				        /// Parses four floats: the axis from values 0 to 2, and the angle from
				        /// value 3.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "sid") sid = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        float[] values = ReadFloatArrayFromString(reader.Value);
								        vAxis = new Vector3(values[0], values[1], values[2]);
								        // The angle passes through DegreeToRadian before it is
								        // stored, and Matrix.RotationAxis in the getter takes
								        // radians. For example, a text value of 90 would be stored
								        // as about 1.5708.
								        angle = (float)LanlaNor.Geometry.DegreeToRadian(values[3]);
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        public override void SaveValues()
				        {
					        angleSave = angle;
					        vAxisSave = vAxis;
				        }

				        public override void RestoreValues()
				        {
					        angle = angleSave;
					        vAxis = vAxisSave;
				        }

				        public override Matrix Matrix
				        {
					        // The axis is passed to RotationAxis as stored. Read does not
					        // normalize it.
					        get { return Matrix.RotationAxis(vAxis, angle); }
				        }
			        }			

			        /// <summary>
			        /// Scale transform holding per-axis factors.
			        /// </summary>
			        private class Scale : TransformObject
			        {
				        /// <summary>
				        /// This defaults to the zero vector. A self-closing scale element therefore
				        /// produces a matrix that collapses every point to the origin.
				        /// </summary>
				        public Vector3 vScale;
				        public Vector3 vScaleSave;
				
				        public Scale (Node node) : base(node) {}

				        /// <summary>
				        /// Parses three floats into vScale. The same index and last-text-wins rules
				        /// as the other transforms apply.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "sid") sid = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        float[] values = ReadFloatArrayFromString(reader.Value);
								        vScale = new Vector3(values[0], values[1], values[2]);
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        public override void SaveValues()
				        {
					        vScaleSave = vScale;
				        }

				        public override void RestoreValues()
				        {
					        vScale = vScaleSave;
				        }

				        public override Matrix Matrix
				        {
					        get { return Matrix.Scaling(vScale); }
				        }
			        }			        

			        /// <summary>
			        /// Transform read from seven floats: an angle, an axis and a position. Its
			        /// Matrix combines a translation by vPos with a rotation about vAxis.
			        /// </summary>
			        private class Skew : TransformObject
			        {
				        public float angle;
				        public Vector3 vAxis;
				        public Vector3 vPos;

				        public float angleSave;
				        public Vector3 vAxisSave;
				        public Vector3 vPosSave;
				
				        public Skew (Node node) : base(node) {}

				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "sid") sid = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        // Value 0 is the angle, which goes through DegreeToRadian.
								        // Values 1 to 3 are the axis and values 4 to 6 the
								        // position. Fewer than seven values throws
								        // IndexOutOfRangeException.
								        float[] values = ReadFloatArrayFromString(reader.Value);
								        angle = (float)LanlaNor.Geometry.DegreeToRadian(values[0]);
								        vAxis = new Vector3(values[1], values[2], values[3]);
								        vPos = new Vector3(values[4], values[5], values[6]);
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        public override void SaveValues()
				        {
					        angleSave = angle;
					        vAxisSave = vAxis;
					        vPosSave = vPos;
				        }

				        public override void RestoreValues()
				        {
					        angle = angleSave;
					        vAxis = vAxisSave;
					        vPos = vPosSave;
				        }

				        public override Matrix Matrix
				        {
					        // SlimDX treats vectors as rows, so in this product a point is first
					        // translated by vPos and then rotated about vAxis through the origin.
					        // With all fields at their zero defaults, this is an identity
					        // translation times a rotation about a zero axis.
					        get { return Matrix.Translation(vPos) * Matrix.RotationAxis(vAxis, angle); }
				        }
			        }			

			        /// <summary>
			        /// Translate transform holding an offset, which defaults to the zero vector.
			        /// </summary>
			        private class Translate : TransformObject
			        {
				        public Vector3 vPos;
				        public Vector3 vPosSave;

				        public Translate (Node node) : base(node) {}

				        /// <summary>
				        /// Parses three floats into vPos. A self-closing element keeps the zero
				        /// offset, which gives the identity matrix.
				        /// </summary>
				        public void Read(XmlTextReader reader)
				        {
					        string starting = reader.Name;
					        bool empty = reader.IsEmptyElement;
					        while (reader.MoveToNextAttribute())
					        {
						        if (reader.Name == "sid") sid = reader.Value;
					        }
					        if (empty) return;
					        while (reader.Read())
					        {
						        switch (reader.NodeType)
						        {
							        case XmlNodeType.Element:
								        switch (reader.Name)
								        {
									        default:
										        DummyRead(reader);
										        break;
								        }
								        break;
							        case XmlNodeType.Text:
								        float[] values = ReadFloatArrayFromString(reader.Value);
								        vPos = new Vector3(values[0], values[1], values[2]);
								        break;
							        case XmlNodeType.EndElement:
								        if (reader.Name != starting)
								        {
									        throw new Exception();
								        }						
								        return;
						        }
					        }
					        throw new Exception();
				        }

				        public override void SaveValues()
				        {
					        vPosSave = vPos;
				        }

				        public override void RestoreValues()
				        {
					        vPos = vPosSave;
				        }

				        public override Matrix Matrix
				        {
					        get { return Matrix.Translation(vPos); }
				        }
			        }			        

			        /// <summary>
			        /// Base of the transform classes. It records the owning node and the sid read
			        /// from the element. Its default Matrix is the identity, and by default
			        /// SaveValues and RestoreValues do nothing.
			        /// </summary>
			        private class TransformObject
			        {
				        public Node node;
				        /// <summary>
				        /// Set by each subclass's Read from the sid attribute. It stays null when
				        /// the attribute is absent.
				        /// </summary>
				        public string sid;

				        /// <summary>
				        /// Each subclass overrides this to turn its current field values into one
				        /// matrix, recomputed on every get rather than cached.
				        /// </summary>
				        public virtual Matrix Matrix
				        {
					        get { return Matrix.Identity; }
				        }

				        public TransformObject(Node node)
				        {
					        this.node = node;
				        }

				        /// <summary>
				        /// Subclasses override this pair to copy their live values into the Save
				        /// fields and back. Restoring before any save brings back the Save fields'
				        /// initial values.
				        /// </summary>
				        public virtual void SaveValues() {}
				        public virtual void RestoreValues() {}
			        }			        

			        private partial class Library_controllers
			        {
				        private string name;
				        private string id;
			        }			
		        }		
    }
}
}
