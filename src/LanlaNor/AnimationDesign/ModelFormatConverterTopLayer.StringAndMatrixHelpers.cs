using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Text;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// How node rotations are written to a Collada file; the numbers are the items of the
            /// export option list (ZYX, XYZ, axis-angle).
            /// </summary>
            public enum RotationStyle { RotationZYX, RotationXYZ, RotationAxis }

            /// <summary>
            /// Writes the value with six decimals and drops trailing zeros, and the dot when
            /// nothing follows it: 1.5 gives "1.5", 2 gives "2". Always with '.' decimals.
            /// </summary>
            public static string GetTrimedFloatString(float value)
            {
                string text = GetNoneTrimedFloatString(value);
                return text.TrimEnd('0').TrimEnd('.');
            }

            /// <summary>
            /// Writes the value with exactly six decimals and '.' as the decimal mark.
            /// </summary>
            public static string GetNoneTrimedFloatString(float value)
            {
                return value.ToString("f6", CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Makes a name usable as one token of an OBJ or MTL line: every whitespace character
            /// becomes '_'. Null stays null.
            /// </summary>
            public static string RegulateStringOBJ(string text)
            {
                if (text == null)
                {
                    return null;
                }
                StringBuilder sb = new StringBuilder(text.Length);
                foreach (char c in text)
                {
                    sb.Append(char.IsWhiteSpace(c) ? '_' : c);
                }
                return sb.ToString();
            }

            /// <summary>
            /// The matrix that takes a position of a right-handed file with the given up axis
            /// into the program's left-handed, Y-up space (row vectors: v * m). Y-up flips Z;
            /// Z-up maps (x, y, z) to (x, z, y); X-up maps (x, y, z) to (-y, x, -z).
            /// </summary>
            public static Matrix GetConvertMatrix(UpAxisType upAxisType)
            {
                Matrix m = new Matrix();
                m.M44 = 1f;
                switch (upAxisType)
                {
                    case UpAxisType.Z_UP:
                        m.M11 = 1f; m.M23 = 1f; m.M32 = 1f;
                        break;
                    case UpAxisType.X_UP:
                        m.M12 = 1f; m.M21 = -1f; m.M33 = -1f;
                        break;
                    default:
                        m.M11 = 1f; m.M22 = 1f; m.M33 = -1f;
                        break;
                }
                return m;
            }

            /// <summary>
            /// Writes the materials to an OBJ material (.mtl) file, the reverse of ReadOBJMaterial:
            /// Ka, Kd, Ks, opacity d (capped at 1), power Ns (capped at 1000) and, when textures
            /// are exported, map_Kd: the texture's original path when keepCurrentTexturesPath is
            /// set, else the name of the copy written beside the OBJ file.
            /// </summary>
            protected internal void WriteOBJMaterial(ArrayList materials, string fileName, bool exportTexture, bool keepCurrentTexturesPath = false)
            {
                using (System.IO.StreamWriter w = new System.IO.StreamWriter(fileName, false, Encoding.Default))
                {
                    foreach (SkinMaterial sm in materials)
                    {
                        w.WriteLine();
                        w.WriteLine("newmtl " + sm.name);
                        w.WriteLine("Ka " + GetColorStringOBJ(sm.material.Ambient.ToColor()));
                        w.WriteLine("Kd " + GetColorStringOBJ(sm.material.Diffuse.ToColor()));
                        w.WriteLine("Ks " + GetColorStringOBJ(sm.material.Specular.ToColor()));
                        w.WriteLine("d " + GetTrimedFloatString(Math.Min(1f, sm.material.Diffuse.Alpha)));
                        w.WriteLine("Ns " + GetTrimedFloatString(Math.Min(1000f, sm.material.Power)));
                        if (exportTexture && sm.fileNameOnObject != null)
                        {
                            w.WriteLine("map_Kd " + (keepCurrentTexturesPath && sm.fileNameOriginal != null ? sm.fileNameOriginal : sm.fileNameOnObject));
                        }
                    }
                }
            }

            private static string GetColorStringOBJ(Color color)
            {
                return GetTrimedFloatString(color.R / 255f) + " " + GetTrimedFloatString(color.G / 255f) + " " + GetTrimedFloatString(color.B / 255f);
            }

            private partial class Collada
            {
                /// <summary>
                /// What the running Collada export writes and the names it gave to each object;
                /// filled before the writers run and read by all of them.
                /// </summary>
                public class ExportMiscInfo
                {
                    public bool exportTexture;
                    public bool exportVertexColor;
                    public bool exportGrouping;
                    public bool flipV;
                    public bool polylist;
                    public bool forSceneExporting;
                    public bool traditionalAnimationScaling;
                    public RotationStyle rotationStyle = RotationStyle.RotationZYX;
                    public UpAxisType upAxisType = UpAxisType.Y_UP;
                    public Color ambientColor = Color.Black;
                    // The asset's contributor, written when not empty.
                    public string author;
                    // The single holder exported, or, for a scene, its characters and lights.
                    public BaseCharacterHolder characterHolder;
                    public ArrayList characters = new ArrayList();
                    public ArrayList lightObjects = new ArrayList();
                    // The SkinMaterials used by the exported meshes, each once.
                    public ArrayList usedMaterials = new ArrayList();
                    // Object -> name (string) tables, and frame -> its component.
                    public Hashtable component_name_talble = new Hashtable();
                    public Hashtable frame_name_talble = new Hashtable();
                    public Hashtable skinMaterial_name_talble = new Hashtable();
                    public Hashtable frame_component_table = new Hashtable();
                    // Texture file name -> image id, and -> the file name written beside the export.
                    public Hashtable txFileName_imageName_table = new Hashtable();
                    public Hashtable txFileName_txFilenameNew_table = new Hashtable();
                }

                public static ExportMiscInfo exportMiscInfo = new ExportMiscInfo();

                /// <summary>
                /// A colour as Collada writes it: "r g b a", each 0 to 1.
                /// </summary>
                public static string GetColorString(Color color)
                {
                    return GetTrimedFloatString(color.R / 255f) + " " + GetTrimedFloatString(color.G / 255f) + " "
                        + GetTrimedFloatString(color.B / 255f) + " " + GetTrimedFloatString(color.A / 255f);
                }

                /// <summary>
                /// A matrix as Collada writes it: column vectors, row by row, so the transpose of
                /// the program's row-vector matrix (the translation ends rows one to three).
                /// </summary>
                public static string GetMatrixString(Matrix m)
                {
                    float[] values = {
                        m.M11, m.M21, m.M31, m.M41, m.M12, m.M22, m.M32, m.M42,
                        m.M13, m.M23, m.M33, m.M43, m.M14, m.M24, m.M34, m.M44 };
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < values.Length; i++)
                    {
                        if (i > 0) sb.Append(' ');
                        sb.Append(GetTrimedFloatString(values[i]));
                    }
                    return sb.ToString();
                }

                /// <summary>
                /// The reverse of GetMatrixString: sixteen numbers of a Collada matrix into the
                /// program's row-vector matrix. Fewer than sixteen numbers give the identity.
                /// </summary>
                public static Matrix ReadMatrixFromFloatArray(float[] v)
                {
                    if (v == null || v.Length < 16)
                    {
                        return Matrix.Identity;
                    }
                    Matrix m = new Matrix();
                    m.M11 = v[0]; m.M21 = v[1]; m.M31 = v[2]; m.M41 = v[3];
                    m.M12 = v[4]; m.M22 = v[5]; m.M32 = v[6]; m.M42 = v[7];
                    m.M13 = v[8]; m.M23 = v[9]; m.M33 = v[10]; m.M43 = v[11];
                    m.M14 = v[12]; m.M24 = v[13]; m.M34 = v[14]; m.M44 = v[15];
                    return m;
                }

                public static Matrix ReadMatrixFromString(string text)
                {
                    return ReadMatrixFromFloatArray(ReadFloatArrayFromString(text));
                }

                /// <summary>
                /// A program-space transform expressed in the right-handed space of a file with
                /// the given up axis: c * m * inverse(c), c being GetConvertMatrix(upAxisType).
                /// </summary>
                public static Matrix ConvertToRightHanded(Matrix m, UpAxisType upAxisType)
                {
                    Matrix c = GetConvertMatrix(upAxisType);
                    return c * m * Matrix.Invert(c);
                }
            }
        }
    }
}
