/*
 * Stores small per-vertex lists (edge indices, mesh vertex indices and smooth groups) in value
 * types that keep the first entries in fields on the struct and any further entries in an overflow
 * array. For edges and mesh vertex indices, eight entries are inline and the ninth onward spill
 * over, so lists of eight or fewer allocate no extra array. Smooth groups keep only the first
 * inline. A count field in each struct says how many slots are live, and the getters size their
 * results from it. Adding, removing and tidying smooth groups flatten the groups to an array,
 * change it, and write it back through AssignSmoothGroups.
 */
namespace LanlaNor
{

    /// <summary>
    /// Holds one vertex's edges as indices into a component's edge array rather than as object
    /// references: edge0 to edge7 take the first eight and edgesExtended takes the rest.
    /// </summary>
    public struct VertexEdgeInfo
    {
        #region Fields
        /// <summary>
        /// Number of live edge slots. Slots past it may keep values from an earlier assignment and
        /// are never read by the methods below.
        /// </summary>
        public short numEdges;
        public int edge0;
        public int edge1;
        public int edge2;
        public int edge3;
        public int edge4;
        public int edge5;
        public int edge6;
        public int edge7;
        /// <summary>
        /// Edges from the ninth on, at position i - 8. It is null when numEdges is eight or less,
        /// so it is read only when the count exceeds eight.
        /// </summary>
        public int[] edgesExtended;
        #endregion

        #region Static Methods
        /// <summary>
        /// Passed by ref because the struct is a value type; without ref only a copy would change.
        /// It stores each edge's edgeIndexInArray in input order. For 10 edges, edgesExtended gets
        /// length 2 and edges[8] and edges[9] land at its positions 0 and 1. An empty array sets
        /// the count to zero and leaves edge0 to edge7 untouched.
        /// </summary>
        public static void AssignEdges(ref VertexEdgeInfo vei, BaseEdge[] edges)
        {
            vei.numEdges = (short)edges.Length;
            if (vei.numEdges > 8)
            {
                // The overflow array is allocated before the loop so the default branch has
                // somewhere to write, and it is sized exactly to the entries past the eighth.
                vei.edgesExtended = new int[vei.numEdges - 8];
            }
            else
            {
                vei.edgesExtended = null;
            }
            for (int i = 0; i < vei.numEdges; i++)
            {
                // Maps a flat position onto its named slot or overflow position, so input order is
                // kept across both.
                switch (i)
                {
                    case 0:
                        vei.edge0 = edges[i].edgeIndexInArray;
                        break;
                    case 1:
                        vei.edge1 = edges[i].edgeIndexInArray;
                        break;
                    case 2:
                        vei.edge2 = edges[i].edgeIndexInArray;
                        break;
                    case 3:
                        vei.edge3 = edges[i].edgeIndexInArray;
                        break;
                    case 4:
                        vei.edge4 = edges[i].edgeIndexInArray;
                        break;
                    case 5:
                        vei.edge5 = edges[i].edgeIndexInArray;
                        break;
                    case 6:
                        vei.edge6 = edges[i].edgeIndexInArray;
                        break;
                    case 7:
                        vei.edge7 = edges[i].edgeIndexInArray;
                        break;
                    default:
                        vei.edgesExtended[i - 8] = edges[i].edgeIndexInArray;
                        break;
                }
            }
        }

        /// <summary>
        /// Each element is cast to BaseEdge up front, so an element of another type throws
        /// InvalidCastException before any field of vei changes.
        /// </summary>
        public static void AssignEdges(ref VertexEdgeInfo vei, System.Collections.ArrayList edges)
        {
            BaseEdge[] baseEdges = new BaseEdge[edges.Count];
            for (int i = 0; i < edges.Count; i++)
            {
                baseEdges[i] = (BaseEdge)edges[i];
            }
            AssignEdges(ref vei, baseEdges);
        }

        /// <summary>
        /// Turns the stored indices back into edge objects by indexing c.ar_Edges, in the order
        /// AssignEdges stored them. Every stored index must still be valid for that component's
        /// edge array, or IndexOutOfRangeException is thrown.
        /// </summary>
        public static BaseEdge[] GetEdgeArray(BaseComponent c, ref VertexEdgeInfo vei)
        {
            BaseEdge[] baseEdges = new BaseEdge[vei.numEdges];
            for (int i = 0; i < vei.numEdges; i++)
            {
                switch (i)
                {
                    case 0:
                        baseEdges[i] = c.ar_Edges[vei.edge0];
                        break;
                    case 1:
                        baseEdges[i] = c.ar_Edges[vei.edge1];
                        break;
                    case 2:
                        baseEdges[i] = c.ar_Edges[vei.edge2];
                        break;
                    case 3:
                        baseEdges[i] = c.ar_Edges[vei.edge3];
                        break;
                    case 4:
                        baseEdges[i] = c.ar_Edges[vei.edge4];
                        break;
                    case 5:
                        baseEdges[i] = c.ar_Edges[vei.edge5];
                        break;
                    case 6:
                        baseEdges[i] = c.ar_Edges[vei.edge6];
                        break;
                    case 7:
                        baseEdges[i] = c.ar_Edges[vei.edge7];
                        break;
                    default:
                        baseEdges[i] = c.ar_Edges[vei.edgesExtended[i - 8]];
                        break;
                }
            }
            return baseEdges;
        }

        /// <summary>
        /// Finds the vertex at the other end of each stored edge. For each edge it reads both
        /// endpoint indices from c.ar_EdgeGeometryInfos, picks the one that is not vertexIndex, and
        /// resolves it through c.ar_Vertexs. The result has one entry per edge, in edge order.
        /// </summary>
        public static BaseVertex[] GetAdjVertexArray(BaseComponent c, int vertexIndex, ref VertexEdgeInfo vei)
        {
            BaseVertex[] baseVerts = new BaseVertex[vei.numEdges];
            for (int i = 0; i < vei.numEdges; i++)
            {
                int edgeIndex;
                switch (i)
                {
                    case 0:
                        edgeIndex = vei.edge0;
                        break;
                    case 1:
                        edgeIndex = vei.edge1;
                        break;
                    case 2:
                        edgeIndex = vei.edge2;
                        break;
                    case 3:
                        edgeIndex = vei.edge3;
                        break;
                    case 4:
                        edgeIndex = vei.edge4;
                        break;
                    case 5:
                        edgeIndex = vei.edge5;
                        break;
                    case 6:
                        edgeIndex = vei.edge6;
                        break;
                    case 7:
                        edgeIndex = vei.edge7;
                        break;
                    default:
                        edgeIndex = vei.edgesExtended[i - 8];
                        break;
                }
                int vertIndexA = c.ar_EdgeGeometryInfos[edgeIndex].vertA;
                int vertIndexB = c.ar_EdgeGeometryInfos[edgeIndex].vertB;
                // Endpoint A wins unless it is the vertex itself. With vertA 5, vertB 9 and
                // vertexIndex 9, the result is vertex 5; with vertexIndex 5 it is vertex 9. If
                // neither endpoint equals vertexIndex, A is returned; if both do, B is returned,
                // which is the vertex itself.
                if (vertIndexA != vertexIndex)
                {
                    baseVerts[i] = c.ar_Vertexs[vertIndexA];
                }
                else
                {
                    baseVerts[i] = c.ar_Vertexs[vertIndexB];
                }
            }
            return baseVerts;
        }
        #endregion
    }// end struct VertexEdgeInfo

    /// <summary>
    /// Uses the same inline-eight-plus-overflow layout as VertexEdgeInfo, here listing mesh vertex
    /// indices for one vertex. Its methods work on an element inside the caller's array rather than
    /// on a ref parameter.
    /// </summary>
    public struct VertexMeshVerticesIndexInfo
    {
        #region Fields
        /// <summary>
        /// Live entry count; GetVertexMeshVerticesIndices sizes its result from it.
        /// </summary>
        public int numMeshVerts;
        public int meshVerticesIndex0;
        public int meshVerticesIndex1;
        public int meshVerticesIndex2;
        public int meshVerticesIndex3;
        public int meshVerticesIndex4;
        public int meshVerticesIndex5;
        public int meshVerticesIndex6;
        public int meshVerticesIndex7;
        /// <summary>
        /// Indices from the ninth on; null when there are eight or fewer.
        /// </summary>
        public int[] meshVerticesIndicesExtended;
        #endregion

        #region Static Methods
        /// <summary>
        /// Copies the indices of the entry at vertIndex into a new array of numMeshVerts elements.
        /// A count of zero yields an empty array, and changing the result does not touch the stored
        /// struct.
        /// </summary>
        public static int[] GetVertexMeshVerticesIndices(int vertIndex, VertexMeshVerticesIndexInfo[] ar_VertexMeshVerticesIndexInfos)
        {
            int[] vertIndices = new int[ar_VertexMeshVerticesIndexInfos[vertIndex].numMeshVerts];
            for (int i = 0; i < vertIndices.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex0;
                        break;
                    case 1:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex1;
                        break;
                    case 2:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex2;
                        break;
                    case 3:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex3;
                        break;
                    case 4:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex4;
                        break;
                    case 5:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex5;
                        break;
                    case 6:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex6;
                        break;
                    case 7:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex7;
                        break;
                    default:
                        vertIndices[i] = ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended[i - 8];
                        break;
                }
            }
            return vertIndices;
        }

        /// <summary>
        /// Each write goes through ar_VertexMeshVerticesIndexInfos[vertIndex] directly, which
        /// changes the array element in place; copying the element to a local first would change
        /// only the copy. For 11 indices, the count becomes 11, the overflow array gets length 3,
        /// and indices[8] to indices[10] go to its positions 0 to 2.
        /// </summary>
        public static void SetVertexMeshVerticesIndices(int vertIndex, VertexMeshVerticesIndexInfo[] ar_VertexMeshVerticesIndexInfos, int[] indices)
        {
            ar_VertexMeshVerticesIndexInfos[vertIndex].numMeshVerts = indices.Length;
            if (indices.Length > 8)
            {
                ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended = new int[indices.Length - 8];

            }
            else
            {
                ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended = null;
            }
            for (int i = 0; i < indices.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex0 = indices[i];
                        break;
                    case 1:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex1 = indices[i];
                        break;
                    case 2:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex2 = indices[i];
                        break;
                    case 3:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex3 = indices[i];
                        break;
                    case 4:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex4 = indices[i];
                        break;
                    case 5:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex5 = indices[i];
                        break;
                    case 6:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex6 = indices[i];
                        break;
                    case 7:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex7 = indices[i];
                        break;
                    default:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended[i - 8] = indices[i];
                        break;
                }
            }
        }

        /// <summary>
        /// Follows the same layout rules, but each element is unboxed with (int), so it must hold a
        /// boxed int. A bad element throws after the count and overflow array have already been
        /// replaced.
        /// </summary>
        public static void SetVertexMeshVerticesIndices(int vertIndex, VertexMeshVerticesIndexInfo[] ar_VertexMeshVerticesIndexInfos, System.Collections.ArrayList indices)
        {
            ar_VertexMeshVerticesIndexInfos[vertIndex].numMeshVerts = indices.Count;
            if (indices.Count > 8)
            {
                ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended = new int[indices.Count - 8];

            }
            else
            {
                ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended = null;
            }
            for (int i = 0; i < indices.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex0 = (int)indices[i];
                        break;
                    case 1:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex1 = (int)indices[i];
                        break;
                    case 2:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex2 = (int)indices[i];
                        break;
                    case 3:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex3 = (int)indices[i];
                        break;
                    case 4:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex4 = (int)indices[i];
                        break;
                    case 5:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex5 = (int)indices[i];
                        break;
                    case 6:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex6 = (int)indices[i];
                        break;
                    case 7:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndex7 = (int)indices[i];
                        break;
                    default:
                        ar_VertexMeshVerticesIndexInfos[vertIndex].meshVerticesIndicesExtended[i - 8] = (int)indices[i];
                        break;
                }
            }
        }
        #endregion
    }// end struct VertexMeshVerticesIndexInfo

    /// <summary>
    /// Holds a vertex's smooth groups with only the first inline in smoothGroup0; the second group
    /// onward sit in smoothGroupsExtended at position index - 1. The methods address groups by a
    /// flat index in which 0 is smoothGroup0.
    /// </summary>
    public struct VertexSmoothGroupInfo
    {
        #region Fields
        /// <summary>
        /// The Assign methods keep smoothGroupsExtended at length numSmoothGroups - 1 when this
        /// count is two or more, and null otherwise; ConstructVertexSmoothGroupArray relies on
        /// that.
        /// </summary>
        public short numSmoothGroups;
        public VertexSmoothGroup smoothGroup0;
        public VertexSmoothGroup[] smoothGroupsExtended;
        #endregion

        #region Static Methods
        /// <summary>
        /// Copies the source's count and passes each group through VertexSmoothGroup.Clone. With a
        /// count of zero nothing else is copied, and with one the destination's
        /// smoothGroupsExtended is left as it was. With two or more, a new overflow array is
        /// created, so the two structs do not share it.
        /// </summary>
        public static void Clone(ref VertexSmoothGroupInfo vsgInfo, ref VertexSmoothGroupInfo vsgInfoSource)
        {
            vsgInfo.numSmoothGroups = vsgInfoSource.numSmoothGroups;
            switch (vsgInfo.numSmoothGroups)
            {
                case 0:
                    break;
                case 1:
                    VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, ref vsgInfoSource.smoothGroup0);
                    break;
                default:
                    VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, ref vsgInfoSource.smoothGroup0);
                    // The array is sized from the source's overflow length rather than its count,
                    // so the source must already follow the length rule.
                    vsgInfo.smoothGroupsExtended = new VertexSmoothGroup[vsgInfoSource.smoothGroupsExtended.Length];
                    for (int i = 0; i < vsgInfo.smoothGroupsExtended.Length; i++)
                    {
                        VertexSmoothGroup.Clone(ref vsgInfo.smoothGroupsExtended[i], ref vsgInfoSource.smoothGroupsExtended[i]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Replaces whatever was held with exactly one group, cloned from vsg.
        /// </summary>
        public static void AssignSmoothGroup(ref VertexSmoothGroupInfo vsgInfo, ref VertexSmoothGroup vsg)
        {
            vsgInfo.numSmoothGroups = 1;
            VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, ref vsg);
            vsgInfo.smoothGroupsExtended = null;
        }

        /// <summary>
        /// Rebuilds the struct from a list of boxed VertexSmoothGroup values: the first goes to
        /// smoothGroup0 and the rest into a fresh overflow array of Count - 1. For three groups,
        /// the overflow gets length 2 and holds list items 1 and 2. With an empty list,
        /// smoothGroup0 keeps its old value behind a count of zero.
        /// </summary>
        public static void AssignSmoothGroups(ref VertexSmoothGroupInfo vsgInfo, System.Collections.ArrayList ar)
        {
            vsgInfo.numSmoothGroups = (short)ar.Count;
            switch (vsgInfo.numSmoothGroups)
            {
                case 0:
                    vsgInfo.smoothGroupsExtended = null;
                    break;
                case 1:
                    VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, (VertexSmoothGroup)ar[0]);
                    vsgInfo.smoothGroupsExtended = null;
                    break;
                default:
                    VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, (VertexSmoothGroup)ar[0]);
                    vsgInfo.smoothGroupsExtended = new VertexSmoothGroup[ar.Count - 1];
                    for (int i = 0; i < vsgInfo.smoothGroupsExtended.Length; i++)
                    {
                        VertexSmoothGroup.Clone(ref vsgInfo.smoothGroupsExtended[i], (VertexSmoothGroup)ar[i + 1]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Array overload with the same layout. The add methods and RemoveSmoothGroups end by
        /// calling it to write their result back into vsgInfo.
        /// </summary>
        public static void AssignSmoothGroups(ref VertexSmoothGroupInfo vsgInfo, VertexSmoothGroup[] ar)
        {
            vsgInfo.numSmoothGroups = (short)ar.Length;
            switch (vsgInfo.numSmoothGroups)
            {
                case 0:
                    vsgInfo.smoothGroupsExtended = null;
                    break;
                case 1:
                    VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, ref ar[0]);
                    vsgInfo.smoothGroupsExtended = null;
                    break;
                default:
                    VertexSmoothGroup.Clone(ref vsgInfo.smoothGroup0, ref ar[0]);
                    vsgInfo.smoothGroupsExtended = new VertexSmoothGroup[ar.Length - 1];
                    for (int i = 0; i < vsgInfo.smoothGroupsExtended.Length; i++)
                    {
                        VertexSmoothGroup.Clone(ref vsgInfo.smoothGroupsExtended[i], ref ar[i + 1]);
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a flat copy of all groups, with index 0 being smoothGroup0.
        /// </summary>
        public static VertexSmoothGroup[] GetVertexSmoothGroupArray(ref VertexSmoothGroupInfo vsgInfo)
        {
            return ConstructVertexSmoothGroupArray(ref vsgInfo, 0);
        }

        /// <summary>
        /// Builds an array of numSmoothGroups + extendedLength, clones the existing groups into the
        /// front, and leaves the last extendedLength slots at their default value for the caller to
        /// fill. With three groups and extendedLength 2, the array has five slots and 0 to 2 are
        /// filled. The overflow loop runs to smoothGroupsExtended.Length, so it depends on that
        /// array holding exactly numSmoothGroups - 1 groups.
        /// </summary>
        public static VertexSmoothGroup[] ConstructVertexSmoothGroupArray(ref VertexSmoothGroupInfo vsgInfo, int extendedLength)
        {
            VertexSmoothGroup[] vsgs = new VertexSmoothGroup[vsgInfo.numSmoothGroups + extendedLength];
            switch (vsgInfo.numSmoothGroups)
            {
                case 0:
                    break;
                case 1:
                    VertexSmoothGroup.Clone(ref vsgs[0], ref vsgInfo.smoothGroup0);
                    break;
                default:
                    VertexSmoothGroup.Clone(ref vsgs[0], ref vsgInfo.smoothGroup0);
                    for (int i = 0; i < vsgInfo.smoothGroupsExtended.Length; i++)
                    {
                        VertexSmoothGroup.Clone(ref vsgs[i + 1], ref vsgInfo.smoothGroupsExtended[i]);
                    }
                    break;
            }
            return vsgs;
        }

        /// <summary>
        /// Appends one group by copying it into the spare last slot; AssignSmoothGroups then clones
        /// the whole array back into vsgInfo.
        /// </summary>
        public static void AddSmoothGroup(ref VertexSmoothGroupInfo vsgInfo, ref VertexSmoothGroup vsg)
        {
            VertexSmoothGroup[] vsgs = ConstructVertexSmoothGroupArray(ref vsgInfo, 1);
            vsgs[vsgs.Length - 1] = vsg;
            AssignSmoothGroups(ref vsgInfo, vsgs);
        }

        /// <summary>
        /// Appends list items after the existing groups. The slot numSmoothGroups + i is computed
        /// before AssignSmoothGroups runs, so it uses the old count: with two groups and three new
        /// ones, the new ones go to slots 2, 3 and 4. Each item must be a boxed VertexSmoothGroup.
        /// </summary>
        public static void AddSmoothGroups(ref VertexSmoothGroupInfo vsgInfo, System.Collections.ArrayList vsgsIn)
        {
            VertexSmoothGroup[] vsgs = ConstructVertexSmoothGroupArray(ref vsgInfo, vsgsIn.Count);
            for (int i = 0; i < vsgsIn.Count; i++)
            {
                vsgs[vsgInfo.numSmoothGroups + i] = (VertexSmoothGroup)vsgsIn[i];
            }
            AssignSmoothGroups(ref vsgInfo, vsgs);
        }

        /// <summary>
        /// Array version of the same append, with the same old-count slot numbering.
        /// </summary>
        public static void AddSmoothGroups(ref VertexSmoothGroupInfo vsgInfo, VertexSmoothGroup[] vsgsIn)
        {
            VertexSmoothGroup[] vsgs = ConstructVertexSmoothGroupArray(ref vsgInfo, vsgsIn.Length);
            for (int i = 0; i < vsgsIn.Length; i++)
            {
                vsgs[vsgInfo.numSmoothGroups + i] = vsgsIn[i];
            }
            AssignSmoothGroups(ref vsgInfo, vsgs);
        }

        /// <summary>
        /// Collects the flat index of every group whose numPolys is zero and passes them to
        /// RemoveSmoothGroups. That method leaves the struct unchanged when the list is empty.
        /// </summary>
        public static void RemoveEmptySmoothGroups(ref VertexSmoothGroupInfo vsgInfo)
        {
            System.Collections.ArrayList emptySGIndices = new System.Collections.ArrayList();
            for (int i = 0; i < vsgInfo.numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    if (vsgInfo.smoothGroup0.numPolys == 0)
                    {
                        emptySGIndices.Add(i);
                    }
                }
                else if (vsgInfo.smoothGroupsExtended[i - 1].numPolys == 0)
                {
                    emptySGIndices.Add(i);
                }
            }
            int[] removalArray = new int[emptySGIndices.Count];
            for (int i = 0; i < emptySGIndices.Count; i++)
            {
                removalArray[i] = (int)emptySGIndices[i];
            }
            RemoveSmoothGroups(ref vsgInfo, removalArray);
        }

        /// <summary>
        /// Removes one group by flat index; an index outside 0 to numSmoothGroups - 1 is ignored.
        /// </summary>
        public static void RemoveSmoothGroup(ref VertexSmoothGroupInfo vsgInfo, int vsg)
        {
            int[] vsgsIn = new int[] { vsg };
            RemoveSmoothGroups(ref vsgInfo, vsgsIn);
        }

        /// <summary>
        /// Marks the flat indices to drop in a flag array, keeps the unmarked groups in their old
        /// order, and writes them back through AssignSmoothGroups. Out-of-range indices are
        /// skipped, and a duplicate just sets the same flag again. With four groups and input {1,
        /// 3, 7}, 7 is ignored, groups 0 and 2 remain, and the old smoothGroupsExtended[1] becomes
        /// the only overflow entry. Removing every group sets the count to zero.
        /// </summary>
        public static void RemoveSmoothGroups(ref VertexSmoothGroupInfo vsgInfo, int[] vsgsIn)
        {
            if (vsgInfo.numSmoothGroups > 0)
            {
                bool[] vsgRemoveFlag = new bool[vsgInfo.numSmoothGroups];
                for (int i = 0; i < vsgsIn.Length; i++)
                {
                    if (vsgsIn[i] > -1 && vsgsIn[i] < vsgInfo.numSmoothGroups)
                    {
                        vsgRemoveFlag[vsgsIn[i]] = true;
                    }
                }

                System.Collections.ArrayList vsgList = new System.Collections.ArrayList();
                for (int i = 0; i < vsgInfo.numSmoothGroups; i++)
                {
                    if (!vsgRemoveFlag[i])
                    {
                        vsgList.Add(i);
                    }
                }

                // Rebuilds only when at least one group was flagged, so a call that removes
                // nothing leaves both the inline slot and the overflow array as they are.
                if (vsgList.Count != vsgInfo.numSmoothGroups)
                {
                    VertexSmoothGroup[] retainedVSGs = new VertexSmoothGroup[vsgList.Count];
                    for (int i = 0; i < vsgList.Count; i++)
                    {
                        int vsgIndex = (int)vsgList[i];
                        // Flat index 0 is the inline slot; other indices are read from the
                        // overflow array at index - 1.
                        if (vsgIndex == 0)
                        {
                            retainedVSGs[i] = vsgInfo.smoothGroup0;
                        }
                        else
                        {
                            retainedVSGs[i] = vsgInfo.smoothGroupsExtended[vsgIndex - 1];
                        }
                    }
                    AssignSmoothGroups(ref vsgInfo, retainedVSGs);
                }
            }
        }

        /// <summary>
        /// Each item is unboxed to int, so every list item must be a boxed int.
        /// </summary>
        public static void RemoveSmoothGroups(ref VertexSmoothGroupInfo vsgInfo, System.Collections.ArrayList vsgsIn)
        {
            int[] arrayToPass = new int[vsgsIn.Count];
            for (int i = 0; i < vsgsIn.Count; i++)
            {
                arrayToPass[i] = (int)vsgsIn[i];
            }
            RemoveSmoothGroups(ref vsgInfo, arrayToPass);
        }

        /// <summary>
        /// Calls VertexSmoothGroup.RemovePolys on every live group with the same list. No group is
        /// dropped here; TidyUpSmoothGroupArray or RemoveEmptySmoothGroups drop those whose
        /// numPolys is zero.
        /// </summary>
        public static void RemoveSmoothGroupPolys(ref VertexSmoothGroupInfo vsgInfo, System.Collections.ArrayList polysIn)
        {
            for (int i = 0; i < vsgInfo.numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.RemovePolys(ref vsgInfo.smoothGroup0, polysIn);
                }
                else
                {
                    VertexSmoothGroup.RemovePolys(ref vsgInfo.smoothGroupsExtended[i - 1], polysIn);
                }
            }
        }

        /// <summary>
        /// Drops groups whose numPolys is zero and keeps the others in order. The first pass only
        /// decides whether any group is empty and stops at the first one found, so the rebuild runs
        /// only when needed. With poly counts 3, 0 and 5, the result has two groups: the old
        /// smoothGroup0 and the old third group, now at overflow position 0.
        /// </summary>
        public static void TidyUpSmoothGroupArray(ref VertexSmoothGroupInfo vsgInfo)
        {
            bool removeNeeded = false;
            switch (vsgInfo.numSmoothGroups)
            {
                case 0:
                    break;
                case 1:
                    if (vsgInfo.smoothGroup0.numPolys == 0)
                    {
                        removeNeeded = true;
                    }
                    break;
                default:
                    if (vsgInfo.smoothGroup0.numPolys == 0)
                    {
                        removeNeeded = true;
                    }
                    else
                    {
                        for (int i = 0; i < vsgInfo.smoothGroupsExtended.Length; i++)
                        {
                            if (vsgInfo.smoothGroupsExtended[i].numPolys == 0)
                            {
                                removeNeeded = true;
                                break;
                            }
                        }
                    }
                    break;
            }
            if (removeNeeded)
            {
                VertexSmoothGroup[] vsgBefore = GetVertexSmoothGroupArray(ref vsgInfo);
                // Holds boxed copies of the non-empty groups in their old order; the ArrayList
                // overload of AssignSmoothGroups writes them back.
                System.Collections.ArrayList vsgList = new System.Collections.ArrayList();
                switch (vsgInfo.numSmoothGroups)
                {
                    case 0:
                        break;
                    case 1:
                        if (vsgInfo.smoothGroup0.numPolys != 0)
                        {
                            vsgList.Add(vsgInfo.smoothGroup0);
                        }
                        break;
                    default:
                        if (vsgInfo.smoothGroup0.numPolys != 0)
                        {
                            vsgList.Add(vsgInfo.smoothGroup0);
                        }
                        for (int i = 0; i < vsgInfo.smoothGroupsExtended.Length; i++)
                        {
                            if (vsgInfo.smoothGroupsExtended[i].numPolys != 0)
                            {
                                vsgList.Add(vsgInfo.smoothGroupsExtended[i]);
                            }
                        }
                        break;
                }
                AssignSmoothGroups(ref vsgInfo, vsgList);
            }
        }

        /// <summary>
        /// Unlike assigning an empty list, this also resets smoothGroup0 to its default value.
        /// </summary>
        public static void ClearSmoothGroups(ref VertexSmoothGroupInfo vsgInfo)
        {
            vsgInfo.numSmoothGroups = 0;
            vsgInfo.smoothGroup0 = new VertexSmoothGroup();
            vsgInfo.smoothGroupsExtended = null;
        }

        /// <summary>
        /// Tests one group, chosen by flat index vsg, through VertexSmoothGroup.ContainsPoly. The
        /// index is not checked against numSmoothGroups, so the caller must pass one below the
        /// count; an index of 0 reads smoothGroup0 even when the count is zero.
        /// </summary>
        public static bool SmoothGroupContainsPoly(ref VertexSmoothGroupInfo vsgInfo, int vsg, BasePolygon poly)
        {
            if (vsg == 0)
            {
                return VertexSmoothGroup.ContainsPoly(ref vsgInfo.smoothGroup0, poly);
            }
            else
            {
                return VertexSmoothGroup.ContainsPoly(ref vsgInfo.smoothGroupsExtended[vsg - 1], poly);
            }
        }

        /// <summary>
        /// Applies the index map to each live group through VertexSmoothGroup.RemapPolyIndex, in
        /// flat index order.
        /// </summary>
        public static void RemapPolyIndex(ref VertexSmoothGroupInfo vsgInfo, int[] polyIndexMap)
        {
            for (int i = 0; i < vsgInfo.numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.RemapPolyIndex(ref vsgInfo.smoothGroup0, polyIndexMap);
                }
                else
                {
                    VertexSmoothGroup.RemapPolyIndex(ref vsgInfo.smoothGroupsExtended[i - 1], polyIndexMap);
                }
            }
        }

        /// <summary>
        /// Runs the same pass with the map held in a Hashtable.
        /// </summary>
        public static void RemapPolyIndex(ref VertexSmoothGroupInfo vsgInfo, System.Collections.Hashtable polyIndexMap)
        {
            for (int i = 0; i < vsgInfo.numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.RemapPolyIndex(ref vsgInfo.smoothGroup0, polyIndexMap);
                }
                else
                {
                    VertexSmoothGroup.RemapPolyIndex(ref vsgInfo.smoothGroupsExtended[i - 1], polyIndexMap);
                }
            }
        }
        #endregion

    }// end struct VertexSmoothGroupInfo
}
