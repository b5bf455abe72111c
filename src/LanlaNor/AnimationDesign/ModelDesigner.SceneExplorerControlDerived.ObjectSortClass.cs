/*
 * Orders objects for the object list: btnRefresh_Click sorts a copy of the scene's objects with
 * one of these, built from the list's sort column and direction. Compare picks a key by sortType,
 * compares the two keys, then flips the sign for a descending sort. NumPoints and Size work out
 * the point-count and size keys.
 */
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class SceneExplorerControlDerived
        {
            /// <summary>
            /// Sorts objects (CharacterHolders) by the column the object list shows: 0 name,
            /// 1 face count, 2 vertex count (point count for a spline), 3 bounding-box size,
            /// 4 object type. accent true sorts ascending, false descending.
            /// </summary>
            public class ObjectSortClass : IComparer
            {
                /// <summary>
                /// 1 faces, 2 points, 3 size, 4 type text; any other value, 0 among them, sorts by
                /// name.
                /// </summary>
                private int sortType;
                /// <summary>
                /// True keeps Compare's result and false negates it, so the same key sorts either
                /// way.
                /// </summary>
                private bool accent;

                public ObjectSortClass(int sortType, bool accent)
                {
                    this.sortType = sortType;
                    this.accent = accent;
                }

                /// <summary>
                /// A non-mesh curve object with at least one curve counts only its first curve's
                /// points: curves of 5 and 7 points give 5. Every other object gives NumVertices.
                /// </summary>
                private static int NumPoints(CharacterHolder ch)
                {
                    if (!ch.isMeshObject && ch.CharacterObject is CurveCharacter && ((CurveCharacter)ch.CharacterObject).curves.Count > 0)
                    {
                        return ((Curve)((CurveCharacter)ch.CharacterObject).curves[0]).points.Count;
                    }
                    return ch.NumVertices;
                }

                private static float Size(CharacterHolder ch)
                {
                    // Same box the size column shows: an instance uses its source's box scaled by
                    // its largest instance scale.
                    CharacterHolder box = ch;
                    float k = 1f;
                    if (ch.isInstance && ch.instanceSourceCharacterHolder != null)
                    {
                        box = ch.instanceSourceCharacterHolder;
                        k = Math.Max(ch.vInstanceScale.X, Math.Max(ch.vInstanceScale.Y, ch.vInstanceScale.Z));
                    }
                    // Each side is scaled by k, so the volume grows by k cubed. A 1 x 2 x 3 source
                    // box with instance scale (2, 1, 1) gives 2·2·2·6 = 48.
                    return k * box.boundingBoxWidthExternal * k * box.boundingBoxHeightExternal * k * box.boundingBoxLengthExternal;
                }

                public int Compare(Object left, Object right)
                {
                    // A null on either side counts as equal rather than throwing.
                    if (left == null || right == null) return 0;
                    CharacterHolder chL = (CharacterHolder)left;
                    CharacterHolder chR = (CharacterHolder)right;
                    int result;
                    switch (this.sortType)
                    {
                        case 1:
                            result = chL.NumFaces.CompareTo(chR.NumFaces);
                            break;
                        case 2:
                            result = NumPoints(chL).CompareTo(NumPoints(chR));
                            break;
                        case 3:
                            result = Size(chL).CompareTo(Size(chR));
                            break;
                        case 4:
                            // String.Compare puts a null text before any other text.
                            result = String.Compare(chL.ObjectTypeString, chR.ObjectTypeString);
                            break;
                        default:
                            result = String.Compare(chL.name, chR.name);
                            break;
                    }
                    return this.accent ? result : -result;
                }
            }
        }
    }
}
