using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Xml;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>Scale applied to the positions of imported models.</summary>
            public static float worldScale = 1.0f;

            private partial class Collada
            {
                /// <summary>What the running Collada import was asked to do, and the up axis the file declares.</summary>
                public class ImportMiscInfo
                {
                    public UpAxisType upAxisType = UpAxisType.Y_UP;
                    public bool flipTextureCoordV;
                    public bool usingBindMatrixForInitialPose;
                    public bool ignoreMaterialsInFile;
                }

                public static ImportMiscInfo importMiscInfo = new ImportMiscInfo();

                // The libraries of the document, each an ArrayList of its Library_... objects.
                public ArrayList ar_library_lights = new ArrayList();
                public ArrayList ar_library_materials = new ArrayList();
                public ArrayList ar_library_geometries = new ArrayList();
                public ArrayList ar_library_controllers = new ArrayList();
                public ArrayList ar_library_visual_scenes = new ArrayList();
                // The effects of the library_effects, and the file of each image id of the library_images.
                public ArrayList ar_effect = new ArrayList();
                public Hashtable image_fileName_table = new Hashtable();

                /// <summary>The whitespace-separated words of an attribute or text.</summary>
                public static string[] ReadWordArrayFromString(string text)
                {
                    return SplitWords(text);
                }

                /// <summary>Reads the integers of the element the reader sits on (a v, vcount or p element).</summary>
                public static int[] ReadIntArrayFromIntArrayElement(XmlTextReader reader)
                {
                    string[] words = SplitWords(ReadElementText(reader));
                    int[] values = new int[words.Length];
                    for (int i = 0; i < words.Length; i++)
                    {
                        values[i] = int.Parse(words[i], CultureInfo.InvariantCulture);
                    }
                    return values;
                }

                public static uint[] ReadUIntArrayFromIntArrayElement(XmlTextReader reader)
                {
                    string[] words = SplitWords(ReadElementText(reader));
                    uint[] values = new uint[words.Length];
                    for (int i = 0; i < words.Length; i++)
                    {
                        values[i] = uint.Parse(words[i], CultureInfo.InvariantCulture);
                    }
                    return values;
                }

                /// <summary>Reads a float4x4 element (such as bind_shape_matrix) into the program's matrix.</summary>
                public static Matrix ReadMatrixFromfloat4x4Element(XmlTextReader reader)
                {
                    return ReadMatrixFromString(ReadElementText(reader));
                }

                /// <summary>"r g b [a]", each 0 to 1, as a colour; a missing alpha is opaque.</summary>
                public static Color ReadColorFromString(string text)
                {
                    float[] v = ReadFloatArrayFromString(text);
                    if (v.Length < 3)
                    {
                        return Color.Empty;
                    }
                    Func<float, int> toByte = f => Math.Max(0, Math.Min(255, (int)Math.Round(f * 255f)));
                    return Color.FromArgb(v.Length > 3 ? toByte(v[3]) : 255, toByte(v[0]), toByte(v[1]), toByte(v[2]));
                }

                /// <summary>Writes the vertex colours (ARGB ints) as a source of R, G, B floats.</summary>
                private void Write_Color_source_Element(XmlWriter writer, ArrayList values, string sourceName)
                {
                    writer.WriteStartElement("source");
                    writer.WriteAttributeString("id", sourceName);
                    writer.WriteStartElement("float_array");
                    writer.WriteAttributeString("id", sourceName + "-array");
                    writer.WriteAttributeString("count", (3 * values.Count).ToString());
                    foreach (int argb in values)
                    {
                        Color c = Color.FromArgb(argb);
                        writer.WriteString(ModelFormatConverterTopLayer.GetTrimedFloatString(c.R / 255f) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(c.G / 255f) + " " + ModelFormatConverterTopLayer.GetTrimedFloatString(c.B / 255f) + " ");
                    }
                    writer.WriteEndElement();
                    writer.WriteStartElement("technique_common");
                    writer.WriteStartElement("accessor");
                    writer.WriteAttributeString("source", "#" + sourceName + "-array");
                    writer.WriteAttributeString("count", values.Count.ToString());
                    writer.WriteAttributeString("stride", "3");
                    foreach (string param in new string[] { "R", "G", "B" })
                    {
                        writer.WriteStartElement("param");
                        writer.WriteAttributeString("name", param);
                        writer.WriteAttributeString("type", "float");
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }

                private partial class Model
                {
                    /// <summary>The polygon groups (GeneralGroup) of the model, matched by name across its meshes.</summary>
                    public ArrayList polyGroups = new ArrayList();
                    /// <summary>Several top-level nodes: a new root frame was made above them.</summary>
                    public bool isRootFrameNew;
                }
            }
        }
    }
}
