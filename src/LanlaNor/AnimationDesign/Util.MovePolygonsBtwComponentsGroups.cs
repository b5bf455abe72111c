/*
 * Rewrites the polygon indices stored in a vertex's smooth-group and attaching-group records after
 * polygons move into componentA, mapping each index through RemapIndex with the
 * polyArrModifications table. Both entry methods look up the vertex's record by
 * v.vertexIndexInArray and walk its groups. Group 0 sits in an inline field, and later groups sit
 * in an extended array. Every write goes through ref or into array elements, so the stored records
 * themselves change.
 */
using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// After polygons moved into componentA, rewrites the polygon indices held by every smooth
        /// group of v (now in componentA) through polyArrModifications (old index to new).
        /// </summary>
        static void MovePolygonsBtwComponentsSmoothGroup(Component componentA, BaseVertex v, Hashtable polyArrModifications)
        {
            // numSmoothGroups bounds the walk; with 0 groups nothing is touched.
            for (int i = 0; i < componentA.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    RemapSmoothGroupPolys(ref componentA.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyArrModifications);
                }
                else
                {
                    // Group i lives at smoothGroupsExtended[i - 1] because group 0 is inline; with
                    // numSmoothGroups 3 the walk is smoothGroup0, extended[0], extended[1].
                    RemapSmoothGroupPolys(ref componentA.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1], polyArrModifications);
                }
            }
        }

        /// <summary>
        /// The first numPolys entries of the group (poly0..poly7, then polysExtended) are remapped.
        /// </summary>
        static void RemapSmoothGroupPolys(ref VertexSmoothGroup vsg, Hashtable table)
        {
            // numPolys decides how many inline slots are live; with n = 3 only poly0, poly1 and
            // poly2 are remapped and the rest stay as they are.
            int n = vsg.numPolys;
            if (n > 0) vsg.poly0 = RemapIndex(vsg.poly0, table);
            if (n > 1) vsg.poly1 = RemapIndex(vsg.poly1, table);
            if (n > 2) vsg.poly2 = RemapIndex(vsg.poly2, table);
            if (n > 3) vsg.poly3 = RemapIndex(vsg.poly3, table);
            if (n > 4) vsg.poly4 = RemapIndex(vsg.poly4, table);
            if (n > 5) vsg.poly5 = RemapIndex(vsg.poly5, table);
            if (n > 6) vsg.poly6 = RemapIndex(vsg.poly6, table);
            if (n > 7) vsg.poly7 = RemapIndex(vsg.poly7, table);
            // Past eight polygons the extra ones are in polysExtended, and every element of that
            // array is remapped.
            if (n > 8 && vsg.polysExtended != null)
            {
                RemapPolyIndices(vsg.polysExtended, table);
            }
        }

        static void RemapPolyIndices(int[] polys, Hashtable table)
        {
            // A null array means there is nothing to remap.
            if (polys == null)
            {
                return;
            }
            for (int j = 0; j < polys.Length; j++)
            {
                // Each element is overwritten in place, so callers holding the same array see the
                // new indices.
                polys[j] = RemapIndex(polys[j], table);
            }
        }

        /// <summary>
        /// The attaching-group counterpart of MovePolygonsBtwComponentsSmoothGroup: the polygon
        /// lists of each attaching group of v and of its nested smooth groups are remapped.
        /// </summary>
        static void MovePolygonsBtwComponentsAttachingGroup(Component componentA, BaseVertex v, Hashtable polyArrModifications)
        {
            for (int i = 0; i < componentA.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    RemapAttachingGroupPolys(ref componentA.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, polyArrModifications);
                }
                else
                {
                    RemapAttachingGroupPolys(ref componentA.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1], polyArrModifications);
                }
            }
        }

        static void RemapAttachingGroupPolys(ref VertexAttachingGroup vag, Hashtable table)
        {
            // Only the polysExtended lists are rewritten here, this group's and each nested smooth
            // group's. No inline poly fields or numPolys counts are read.
            RemapPolyIndices(vag.polysExtended, table);
            for (int i = 0; i < vag.numSmoothGroups; i++)
            {
                // Nested smooth group 0 is inline and group i is at smoothGroupsExtended[i - 1],
                // the same layout used for vertex smooth groups.
                RemapPolyIndices(i == 0 ? vag.smoothGroup0.polysExtended : vag.smoothGroupsExtended[i - 1].polysExtended, table);
            }
        }
    }
}
