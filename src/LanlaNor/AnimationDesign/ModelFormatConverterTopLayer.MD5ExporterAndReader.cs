using System;
using System.Collections;
using System.IO;
using System.Text;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// What the running MD5 export writes; filled before Object_md5.Export runs and read by it.
            /// </summary>
            private class MD5Exporter
            {
                public class ExportMiscInfo
                {
                    // An unregistered product samples no animation (see AnimationSampler).
                    public bool productRegistered;
                    public UpAxisType upAxisType = UpAxisType.Y_UP;
                    // The holder exported, and the library animations (AnimationSampler.AnimationSet) written beside it.
                    public BaseCharacterHolder characterHolder;
                    public ArrayList animationSets = new ArrayList();
                    // Texture file name -> the file name written beside the export.
                    public Hashtable txFileName_txFilenameNew_table = new Hashtable();
                }

                public static ExportMiscInfo exportMiscInfo = new ExportMiscInfo();
            }

            private partial class Object_md5
            {
                // The .md5mesh file written, and its folder (with a trailing separator) where the
                // .md5anim and texture files go.
                private string fileName;
                private string filePath;
                private BaseGraphicWindow graphicWindow;

                public Object_md5(BaseGraphicWindow graphicWindow, string fileName)
                {
                    this.graphicWindow = graphicWindow;
                    this.fileName = fileName;
                    string folder = Path.GetDirectoryName(fileName);
                    this.filePath = string.IsNullOrEmpty(folder) ? string.Empty : folder + Path.DirectorySeparatorChar;
                }

                /// <summary>The next line of the file, null at its end.</summary>
                private static char[] ReadLine(StreamReader sr)
                {
                    string line = sr.ReadLine();
                    return line != null ? line.ToCharArray() : null;
                }

                /// <summary>
                /// The words of a line: a quoted text is one word (without its quotes) and a "//"
                /// comment ends the line. Null for a line without words.
                /// </summary>
                private static string[] GetWords(char[] chars)
                {
                    ArrayList words = new ArrayList();
                    StringBuilder word = new StringBuilder();
                    bool quoted = false;
                    for (int i = 0; i < chars.Length; i++)
                    {
                        char c = chars[i];
                        if (quoted)
                        {
                            if (c == '"')
                            {
                                words.Add(word.ToString());
                                word.Length = 0;
                                quoted = false;
                            }
                            else
                            {
                                word.Append(c);
                            }
                        }
                        else if (c == '"')
                        {
                            quoted = true;
                        }
                        else if (c == '/' && i + 1 < chars.Length && chars[i + 1] == '/')
                        {
                            break;
                        }
                        else if (char.IsWhiteSpace(c))
                        {
                            if (word.Length > 0)
                            {
                                words.Add(word.ToString());
                                word.Length = 0;
                            }
                        }
                        else
                        {
                            word.Append(c);
                        }
                    }
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                    }
                    return words.Count > 0 ? (string[])words.ToArray(typeof(string)) : null;
                }
            }
        }
    }
}
