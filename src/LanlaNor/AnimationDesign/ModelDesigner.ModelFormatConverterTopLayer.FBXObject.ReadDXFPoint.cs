using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class FBXObject
            {
                /// <summary>
                /// Reads a loose DXF point from the lines gathered outside any other entity. The
                /// buffer is kept from the last POINT marker on; once its 10, 20 and 30 group codes
                /// (x, y, z) have their values, the point goes to vertices and the buffer empties.
                /// </summary>
                private static void ReadDXFPoint(ArrayList lineGeneral, ArrayList vertices)
                {
                    int start = -1;
                    for (int i = lineGeneral.Count - 1; i >= 0; i--)
                    {
                        string s = ((string)lineGeneral[i]).Trim();
                        if (string.Compare(s, "POINT", true) == 0 || string.Compare(s, "AcDbPoint", true) == 0)
                        {
                            start = i;
                            break;
                        }
                    }
                    if (start < 0)
                    {
                        // Only the last line is kept while no point has started, so the buffer stays small.
                        if (lineGeneral.Count > 1) lineGeneral.RemoveRange(0, lineGeneral.Count - 1);
                        return;
                    }
                    if (start > 0) lineGeneral.RemoveRange(0, start);

                    float x = 0f, y = 0f, z = 0f;
                    bool hasX = false, hasY = false, hasZ = false;
                    for (int i = 1; i + 1 < lineGeneral.Count; i += 2)
                    {
                        string code = ((string)lineGeneral[i]).Trim();
                        string value = ((string)lineGeneral[i + 1]).Trim();
                        if (code == "10" && !hasX) hasX = float_TryParse(value, out x);
                        else if (code == "20" && !hasY) hasY = float_TryParse(value, out y);
                        else if (code == "30" && !hasZ) hasZ = float_TryParse(value, out z);
                    }
                    if (hasX && hasY && hasZ)
                    {
                        vertices.Add(new Vector3(x, y, z));
                        lineGeneral.Clear();
                    }
                }
            }
        }
    }
}
