/*
 * Manages a component's vertex storage as parallel arrays that are all indexed by a vertex's
 * vertexIndexInArray: ar_Vertexs holds the vertex objects, and the geometry, symmetry, edge,
 * smooth group, attaching group, flag, mesh-vertex-index and threading-flag arrays hold their
 * per-vertex records. Vertices are appended after lastVertexIndex, and ExpandVertexArray grows all
 * the arrays together. Removal only nulls a slot and decrements totalNumVertexs, which leaves
 * gaps. TidyUpVertexArray later closes those gaps and translates every stored vertex index in
 * symmetry info, edges and polygons through an old-to-new map, so raw indices held elsewhere no
 * longer match once it runs. CopyVertexAttributes copies one slot's nested records from another
 * component, and the edge helpers append edges to ar_Edges the same way and carry their geometry
 * and crease values across components.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor
{
    public partial class BaseComponent
    {
        /// <summary>
        /// Copies every per-vertex record of slot indexPrev in sourceComponent into slot
        /// destVertexIndex of this component; sourceComponent may be this, which copies between two
        /// slots. destVertexIndex must already exist in all destination arrays, for example
        /// reserved through AddVertexIntoArray. The source counts must also agree with the sizes of
        /// the source's extended arrays; otherwise an index or null error is thrown partway and the
        /// destination is left partly written.
        /// </summary>
        public void CopyVertexAttributes(int destVertexIndex, BaseComponent sourceComponent, int indexPrev)
        {
            // Geometry and symmetry records move by plain assignment, unlike the nested records
            // below, whose arrays are allocated anew for the destination.
            ar_VertexGeometryInfos[destVertexIndex] = sourceComponent.ar_VertexGeometryInfos[indexPrev];
            ar_VertexSymmetryInfos[destVertexIndex] = sourceComponent.ar_VertexSymmetryInfos[indexPrev];
            // Edge info is written field by field: the count, then the eight inline slots edge0 to
            // edge7, then the overflow array.
            ar_VertexEdgeInfos[destVertexIndex].numEdges = sourceComponent.ar_VertexEdgeInfos[indexPrev].numEdges;
            ar_VertexEdgeInfos[destVertexIndex].edge0 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge0;
            ar_VertexEdgeInfos[destVertexIndex].edge1 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge1;
            ar_VertexEdgeInfos[destVertexIndex].edge2 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge2;
            ar_VertexEdgeInfos[destVertexIndex].edge3 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge3;
            ar_VertexEdgeInfos[destVertexIndex].edge4 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge4;
            ar_VertexEdgeInfos[destVertexIndex].edge5 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge5;
            ar_VertexEdgeInfos[destVertexIndex].edge6 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge6;
            ar_VertexEdgeInfos[destVertexIndex].edge7 = sourceComponent.ar_VertexEdgeInfos[indexPrev].edge7;
            // A fresh overflow array is built, so the destination and the source do not share one.
            // When the source has none, the destination's existing edgesExtended is left as it was
            // and is not cleared.
            if (sourceComponent.ar_VertexEdgeInfos[indexPrev].edgesExtended!=null)
            {
                ar_VertexEdgeInfos[destVertexIndex].edgesExtended = new int[sourceComponent.ar_VertexEdgeInfos[indexPrev].edgesExtended.Length];
                for (int j = 0;j<sourceComponent.ar_VertexEdgeInfos[indexPrev].edgesExtended.Length;j++)
                {
                    ar_VertexEdgeInfos[destVertexIndex].edgesExtended[j] = sourceComponent.ar_VertexEdgeInfos[indexPrev].edgesExtended[j];
                }
            }
            // Smooth groups are stored as one inline group, smoothGroup0, plus an overflow array
            // for the rest, so a count of 3 maps to smoothGroup0, smoothGroupsExtended[0] and
            // smoothGroupsExtended[1].
            ar_VertexSmoothGroupInfos[destVertexIndex].numSmoothGroups = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].numSmoothGroups;
            if (sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended !=null)
            {
                // The array is only allocated here, with the source's length; the loop below fills
                // one element for each group past the first.
                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended = new VertexSmoothGroup[sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended.Length];
            }
            for (int j = 0;j<sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].numSmoothGroups;j++)
            {                
                // Group 0 lives inline, and later groups are read from smoothGroupsExtended at j -
                // 1.
                if (j==0)
                {
                    ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.normal = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.normal;
                    ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.numPolys = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.numPolys;
                    // The overflow polygon array gets the source's length but is filled only
                    // through the switch below, up to numPolys.
                    if (sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.polysExtended != null)
                    {
                        ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.polysExtended = new int[sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.polysExtended.Length];
                    }
                    // Polygon k goes to inline field polyk for k below 8 and to polysExtended[k -
                    // 8] from 8 on; with numPolys 10, poly0 to poly7 and then polysExtended[0] and
                    // [1] are copied. Inline fields at or past numPolys are not written and keep
                    // the destination's previous values.
                    for (int k = 0;k< sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.numPolys;k++)
                    {
                        switch(k)
                        {
                            case 0:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly0 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly0;
                                break;
                            case 1:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly1 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly1;
                                break;
                            case 2:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly2 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly2;
                                break;
                            case 3:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly3 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly3;
                                break;
                            case 4:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly4 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly4;
                                break;
                            case 5:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly5 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly5;
                                break;
                            case 6:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly6 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly6;
                                break;
                            case 7:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.poly7 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.poly7;
                                break;
                            // This case is reached only when numPolys exceeds 8, which requires
                            // polysExtended on both sides to hold at least numPolys - 8 entries.
                            default:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroup0.polysExtended[k-8] = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroup0.polysExtended[k-8];
                                break;
                        }
                    }
                } else
                {
                    // Overflow group j - 1 gets the same copy as smoothGroup0. The destination's
                    // smoothGroupsExtended must exist here, either allocated above or already
                    // present.
                    ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j-1].normal = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].normal;
                    ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].numPolys = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].numPolys;
                    if (sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].polysExtended!=null)
                    {
                        ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].polysExtended = new int[sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].polysExtended.Length];
                    }
                    // Uses the same inline-then-overflow polygon layout as smoothGroup0: slots 0
                    // to 7 are inline and the rest sit at k - 8.
                    for (int k = 0; k < sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].numPolys; k++)
                    {
                        switch (k)
                        {
                            case 0:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly0 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly0;
                                break;
                            case 1:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly1 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly1;
                                break;
                            case 2:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly2 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly2;
                                break;
                            case 3:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly3 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly3;
                                break;
                            case 4:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly4 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly4;
                                break;
                            case 5:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly5 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly5;
                                break;
                            case 6:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly6 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly6;
                                break;
                            case 7:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].poly7 = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].poly7;
                                break;
                            default:
                                ar_VertexSmoothGroupInfos[destVertexIndex].smoothGroupsExtended[j - 1].polysExtended[k - 8] = sourceComponent.ar_VertexSmoothGroupInfos[indexPrev].smoothGroupsExtended[j - 1].polysExtended[k - 8];
                                break;
                        }
                    }
                }
            }
            // Attaching groups follow the same inline-plus-overflow layout: attachingGroup0 comes
            // first, then attachingGroupsExtended[l - 1].
            ar_VertexAttachingGroupInfos[destVertexIndex].numAttachingGroups = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].numAttachingGroups;
            if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended !=null)
            {
                ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended = new VertexAttachingGroup[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended.Length];
            }
            for (int l = 0;l< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].numAttachingGroups;l++)
            {
                if (l==0)
                {
                    // u and v are copied for each attaching group. The group's own polygon list is
                    // held only in polysExtended and is copied whole by its Length rather than
                    // bounded by a count.
                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.u = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.u;
                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.v = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.v;
                    if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.polysExtended !=null)
                    {
                        ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.polysExtended = new int[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.polysExtended.Length];
                        for (int j = 0;j< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.polysExtended.Length;j++)
                        {
                            ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.polysExtended[j] = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.polysExtended[j];
                        }
                    }
                    // Each attaching group nests its own smooth groups, again with smoothGroup0
                    // inline and the rest in smoothGroupsExtended at j - 1.
                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.numSmoothGroups = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.numSmoothGroups;
                    if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended !=null)
                    {
                        ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroupsExtended = new VertexAttachingSmoothGroup[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended.Length];
                    }
                    for (int j = 0;j<sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.numSmoothGroups;j++)
                    {
                        if (j==0)
                        {
                            // Each attaching smooth group carries a vertexSmoothGroup value and a
                            // polysExtended list, which is copied element by element over its full
                            // length.
                            ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroup0.vertexSmoothGroup = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroup0.vertexSmoothGroup;
                            if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroup0.polysExtended !=null)
                            {
                                ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroup0.polysExtended = new int[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroup0.polysExtended.Length];
                                for (int k=0;k< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroup0.polysExtended.Length;k++)
                                {
                                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroup0.polysExtended[k] = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroup0.polysExtended[k];
                                }
                            }
                        } else
                        {
                            ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroupsExtended[j-1].vertexSmoothGroup = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended[j-1].vertexSmoothGroup;
                            if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended[j-1].polysExtended !=null)
                            {
                                ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroupsExtended[j-1].polysExtended = new int[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended[j-1].polysExtended.Length];
                                for (int k=0;k< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended[j-1].polysExtended.Length;k++)
                                {
                                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroup0.smoothGroupsExtended[j-1].polysExtended[k] = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroup0.smoothGroupsExtended[j-1].polysExtended[k];
                                }
                            }
                        }
                    }
                } else
                {
                    // Overflow attaching group l - 1 gets the same copy as attachingGroup0, except
                    // for how its nested smooth group array is sized.
                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].u = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].u;
                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].v = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].v;
                    if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].polysExtended !=null)
                    {
                        ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].polysExtended = new int[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].polysExtended.Length];
                        for (int j = 0;j< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].polysExtended.Length;j++)
                        {
                            ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].polysExtended[j] = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].polysExtended[j];
                        }
                    }
                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].numSmoothGroups = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].numSmoothGroups;
                    // Here the nested overflow array is sized as numSmoothGroups - 1 rather than
                    // from the source array's length, and it is allocated only when the count
                    // exceeds 1; with 3 smooth groups it gets 2 slots, for groups 1 and 2.
                    if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].numSmoothGroups>1)
                    {
                        ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroupsExtended = new VertexAttachingSmoothGroup[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].numSmoothGroups-1];
                    }
                    for (int j = 0;j< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].numSmoothGroups;j++)
                    {
                        if (j==0)
                        {
                            ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroup0.vertexSmoothGroup = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroup0.vertexSmoothGroup;
                            if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroup0.polysExtended !=null)
                            {
                                ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroup0.polysExtended = new int[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroup0.polysExtended.Length];
                                for (int k=0;k< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroup0.polysExtended.Length;k++)
                                {
                                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroup0.polysExtended[k] = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroup0.polysExtended[k];
                                }
                            }
                        } else
                        {
                            ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].vertexSmoothGroup = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].vertexSmoothGroup;
                            if (sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].polysExtended !=null)
                            {
                                ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].polysExtended = new int[sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].polysExtended.Length];
                                for (int k=0;k< sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].polysExtended.Length;k++)
                                {
                                    ar_VertexAttachingGroupInfos[destVertexIndex].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].polysExtended[k] = sourceComponent.ar_VertexAttachingGroupInfos[indexPrev].attachingGroupsExtended[l-1].smoothGroupsExtended[j-1].polysExtended[k];
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Appends vertex at the slot after lastVertexIndex and claims it for this component. Slots
        /// below lastVertexIndex that RemoveVertexFromArray freed are never reused here; the array
        /// only grows at the end until TidyUpVertexArray compacts it.
        /// </summary>
        public void AddVertexIntoArray(BaseVertex vertex)
        {
            vertex.component = this;
            // When the last slot is taken, ExpandVertexArray(1) grows the vertex array and all its
            // parallel info arrays by one. With Length 4 and lastVertexIndex 3, the arrays become
            // length 5 and the vertex goes to index 4.
            if (this.lastVertexIndex == this.ar_Vertexs.Length - 1)
            {
                ExpandVertexArray(1);
            }
            int index = this.lastVertexIndex + 1;
            this.ar_Vertexs[index] = vertex;
            // vertexIndexInArray is the key that the parallel arrays and the other methods use to
            // find this vertex's records, so it must match the slot.
            this.ar_Vertexs[index].vertexIndexInArray = index;
            this.lastVertexIndex += 1;
            // totalNumVertexs counts live vertices and lastVertexIndex marks the highest used
            // slot, so the two differ once removals have left gaps.
            this.totalNumVertexs += 1;
            vertex.isIsolated = false;
        }

        /// <summary>
        /// Moves a vertex out of the isolated-vertex storage into the main vertex array and carries
        /// its position into the geometry record of its new slot.
        /// </summary>
        public void AddVertexIntoArrayFromISOVertexArray(BaseVertex vertex)
        {
            // The position is read before any removal; if refVPos is null, the stored position is
            // Vector3.Zero.
            Vector3 vPos = Vector3.Zero;
            if (vertex.refVPos != null)
            {
                vPos = vertex.refVPos.v;
            }
            this.RemoveISOVertexFromArray(vertex);
            AddVertexIntoArray(vertex);
            // By this point AddVertexIntoArray has set vertexIndexInArray to the new slot, so the
            // position lands in the right geometry record. refVPos is cleared afterwards.
            this.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = vPos;
            vertex.refVPos = null;
        }

        /// <summary>
        /// Frees one slot by nulling it. Out-of-range indices and already empty slots are ignored,
        /// so passing the same index twice decrements totalNumVertexs only once. lastVertexIndex
        /// and the parallel info arrays are not touched, and the old records stay at that index
        /// until TidyUpVertexArray drops them.
        /// </summary>
        public virtual void RemoveVertexFromArray(int index)
        {
            if (index > -1 && index < this.ar_Vertexs.Length && this.ar_Vertexs[index] != null)
            {
                this.ar_Vertexs[index] = null;
                this.totalNumVertexs--;
            }
        }

        //Removes 'vertex' only if 'vertex' is referenced properly (vertexIndexInArray) and 'vertex' exists in ar_Vertexs array indexed location.
        public virtual void RemoveVertexFromArray(BaseVertex vertex)
        {
            if (vertex != null && BaseVertex.ContainedInComponent(vertex) == true)
            {
                // The call goes through the virtual index overload, so an override of that
                // overload applies here as well.
                this.RemoveVertexFromArray(vertex.vertexIndexInArray);
            }
        }

        /// <summary>
        /// Removes each vertex in the list through the single-vertex overload, and a null or empty
        /// list does nothing. Null items are skipped by that overload, but any item that is not a
        /// BaseVertex makes the foreach cast throw.
        /// </summary>
        public virtual void RemoveVertexsFromArray(ArrayList vertexsIn)
        {
            if (vertexsIn != null && vertexsIn.Count > 0)
            {
                foreach (BaseVertex v in vertexsIn)
                {
                    this.RemoveVertexFromArray(v);
                }
            }
        }

        /// <summary>
        /// Array form of the same loop; null entries are skipped by the single-vertex overload.
        /// </summary>
        public virtual void RemoveVertexsFromArray(BaseVertex[] vertexsIn)
        {
            if (vertexsIn != null && vertexsIn.Length > 0)
            {
                foreach (BaseVertex v in vertexsIn)
                {
                    this.RemoveVertexFromArray(v);
                }
            }
        }

        /// <summary>
        /// Removes by slot index. Each item is unboxed to int, so the list may hold only boxed
        /// ints, and out-of-range or repeated indices are ignored by the index overload.
        /// </summary>
        public virtual void RemoveVertexsByIndicesFromArray(ArrayList vertexsIndices)
        {
            if (vertexsIndices != null && vertexsIndices.Count > 0)
            {
                foreach (int vertexIndex in vertexsIndices)
                {
                    this.RemoveVertexFromArray(vertexIndex);
                }
            }
        }

        /// <summary>
        /// Same as the ArrayList version, for a typed int array.
        /// </summary>
        public virtual void RemoveVertexsByIndicesFromArray(int[] vertexsIndices)
        {
            if (vertexsIndices != null && vertexsIndices.Length > 0)
            {
                foreach (int vertexIndex in vertexsIndices)
                {
                    this.RemoveVertexFromArray(vertexIndex);
                }
            }
        }

        /// <summary>
        /// Empties the vertex storage by replacing every parallel array with a zero-length one and
        /// setting lastVertexIndex to -1. The next AddVertexIntoArray sees -1 == 0 - 1 and expands
        /// with amount 1 - (0 - 1 - (-1)) = 1, giving arrays of length 1 with the vertex at index
        /// 0. Edge and polygon records that hold vertex indices are left as they are, as are the
        /// saved info arrays.
        /// </summary>
        public virtual void ClearVertexArray()
        {
            this.totalNumVertexs = 0; this.lastVertexIndex = -1;
            this.ar_Vertexs = new BaseVertex[0];
            this.ar_VertexGeometryInfos = new VertexGeometryInfo[0]; this.ar_VertexSymmetryInfos = new VertexSymmetryInfo[0];
            this.ar_VertexEdgeInfos = new VertexEdgeInfo[0]; this.ar_VertexFlags = new VertexFlag[0]; this.ar_VertexMeshVerticesIndexInfos = new VertexMeshVerticesIndexInfo[0];
            this.ar_VertexSmoothGroupInfos = new VertexSmoothGroupInfo[0]; this.ar_VertexAttachingGroupInfos = new VertexAttachingGroupInfo[0];
            this.ar_BaseVertexThreadingFlags = new bool[0];
        }

        /// <summary>
        /// Builds a new list of the live vertices in slot order. It scans the whole array,
        /// including spare capacity, and skips null slots, so once gaps exist a vertex's list
        /// position need not equal its vertexIndexInArray.
        /// </summary>
        public ArrayList ConvertVertexArrayToArrayList()
        {
            ArrayList list = new ArrayList();
            foreach (BaseVertex bv in this.ar_Vertexs)
            {
                if (bv != null)
                {
                    list.Add(bv);
                }
            }
            return list;
        }

        /// <summary>
        /// Ensures that at least amount free slots exist after lastVertexIndex, growing every
        /// parallel vertex array to the same new length when they do not.
        /// </summary>
        public virtual void ExpandVertexArray(int amount)
        {
            // Subtracts the free slots already past lastVertexIndex, so amount becomes the number
            // of slots still missing. With Length 10, lastVertexIndex 7 and a request for 3, two
            // slots are free, amount becomes 1 and the arrays grow to 11. A zero or negative
            // result means there is already room, and nothing changes.
            amount = amount - (this.ar_Vertexs.Length - 1 - this.lastVertexIndex);
            if (amount > 0)
            {
                int newVertexArraySize = this.ar_Vertexs.Length + amount;
                BaseVertex[] vPosBuffer = new BaseVertex[newVertexArraySize];
                // Existing entries are copied to the front of each new array, so every vertex
                // keeps its index.
                if (this.ar_Vertexs.Length > 0)
                {
                    this.ar_Vertexs.CopyTo(vPosBuffer, 0);
                }
                this.ar_Vertexs = vPosBuffer;
                VertexSmoothGroupInfo[] vertexSmoothGroupBuffer = new VertexSmoothGroupInfo[newVertexArraySize];
                if (this.ar_VertexSmoothGroupInfos.Length > 0)
                {
                    this.ar_VertexSmoothGroupInfos.CopyTo(vertexSmoothGroupBuffer, 0);
                }
                this.ar_VertexSmoothGroupInfos = vertexSmoothGroupBuffer;

                VertexAttachingGroupInfo[] vertexAttachingGroupBuffer = new VertexAttachingGroupInfo[newVertexArraySize];
                if (this.ar_VertexAttachingGroupInfos.Length > 0)
                {
                    this.ar_VertexAttachingGroupInfos.CopyTo(vertexAttachingGroupBuffer, 0);
                }
                this.ar_VertexAttachingGroupInfos = vertexAttachingGroupBuffer;
                
                
                VertexGeometryInfo[] vertGeoBuffer = new VertexGeometryInfo[newVertexArraySize];
                if (this.ar_VertexGeometryInfos.Length > 0)
                {
                    this.ar_VertexGeometryInfos.CopyTo(vertGeoBuffer, 0);
                }
                this.ar_VertexGeometryInfos = vertGeoBuffer;

                VertexSymmetryInfo[] vertSymBuffer = new VertexSymmetryInfo[newVertexArraySize];
                if (this.ar_VertexSymmetryInfos.Length > 0)
                {
                    this.ar_VertexSymmetryInfos.CopyTo(vertSymBuffer, 0);
                }
                this.ar_VertexSymmetryInfos = vertSymBuffer;

                VertexEdgeInfo[] vertEdgeInfoBuffer = new VertexEdgeInfo[newVertexArraySize];
                if (this.ar_VertexEdgeInfos.Length > 0)
                {
                    this.ar_VertexEdgeInfos.CopyTo(vertEdgeInfoBuffer, 0);
                }
                this.ar_VertexEdgeInfos = vertEdgeInfoBuffer;
                // The flag, mesh-vertex-index and threading-flag arrays are allocated fresh at the
                // new length, so their previous contents are not carried over.
                this.ar_VertexFlags = new VertexFlag[newVertexArraySize];
                this.ar_VertexMeshVerticesIndexInfos = new VertexMeshVerticesIndexInfo[newVertexArraySize];
                this.ar_BaseVertexThreadingFlags = new bool[newVertexArraySize];
                // Only the newly appended slots, from newVertexArraySize - amount up, get
                // defaults: blue vertex colour, no subdivision hard corner, and no symmetry
                // partner (symmetryNone true, symmetryVertexIndex -1).
                for (int i = 0; i < amount; i++)
                {
                    this.ar_VertexGeometryInfos[newVertexArraySize - amount + i].vertexColor = Color.Blue.ToArgb();
                    this.ar_VertexGeometryInfos[newVertexArraySize - amount + i].isSubdHardCorner = false;
                    this.ar_VertexSymmetryInfos[newVertexArraySize - amount + i].symmetryNone = true;
                    this.ar_VertexSymmetryInfos[newVertexArraySize - amount + i].symmetryVertexIndex = -1;
                }
            }
        }

        /// <summary>
        /// Compacts the vertex storage by dropping null slots, then rewrites every stored vertex
        /// index in symmetry info, edges and polygons to point at the new positions. Spare capacity
        /// is trimmed too, so afterwards Length equals the live count and the next add expands
        /// again.
        /// </summary>
        public virtual void TidyUpVertexArray()
        {
            int vertexArrayAmount = 0;
            // Only slots up to lastVertexIndex can hold vertices, so the count stops there.
            for (int i = 0; i <= this.lastVertexIndex; i++)
            {
                if (this.ar_Vertexs[i] != null)
                {
                    vertexArrayAmount++;
                }
            }
            // The arrays are rebuilt when there are gaps or spare slots; when every slot is live,
            // the arrays and indices stay as they are.
            if (vertexArrayAmount != this.ar_Vertexs.Length)
            {
                BaseVertex[] vPosBuffer = new BaseVertex[vertexArrayAmount];
                VertexSmoothGroupInfo[] vertexSmoothGroupBuffer = new VertexSmoothGroupInfo[vertexArrayAmount];
                VertexAttachingGroupInfo[] vertexAttachingGroupBuffer = new VertexAttachingGroupInfo[vertexArrayAmount];
                VertexGeometryInfo[] vertGeoBuffer = new VertexGeometryInfo[vertexArrayAmount];
                VertexSymmetryInfo[] vertSymBuffer = new VertexSymmetryInfo[vertexArrayAmount];
                VertexEdgeInfo[] vertEdgeBuffer = new VertexEdgeInfo[vertexArrayAmount];

                int incrementor = 0;
                // tempIndices maps each old slot to its new slot. For slots [A, null, B] with
                // lastVertexIndex 2, it becomes [0, 0, 1]: A stays at 0 and B moves to 1. Entries
                // for removed slots keep their default of 0.
                int[] tempIndices = new int[this.ar_Vertexs.Length];
                for (int i = 0; i <= this.lastVertexIndex; i++)
                {
                    if (this.ar_Vertexs[i] != null)
                    {
                        tempIndices[i] = incrementor;
                        vPosBuffer[incrementor] = this.ar_Vertexs[i];
                        vertexSmoothGroupBuffer[incrementor] = this.ar_VertexSmoothGroupInfos[i];
                        vertexAttachingGroupBuffer[incrementor] = this.ar_VertexAttachingGroupInfos[i];
                        vertGeoBuffer[incrementor] = this.ar_VertexGeometryInfos[i];
                        vertSymBuffer[incrementor] = this.ar_VertexSymmetryInfos[i];
                        vertEdgeBuffer[incrementor] = this.ar_VertexEdgeInfos[i];

                        incrementor++;
                    }
                }

                this.ar_Vertexs = vPosBuffer;
                this.ar_VertexSmoothGroupInfos = vertexSmoothGroupBuffer;
                this.ar_VertexAttachingGroupInfos = vertexAttachingGroupBuffer;
                this.ar_VertexGeometryInfos = vertGeoBuffer;
                this.ar_VertexSymmetryInfos = vertSymBuffer;
                this.ar_VertexEdgeInfos = vertEdgeBuffer;
                // As in ExpandVertexArray, the flag, mesh-vertex-index and threading-flag arrays
                // are recreated empty rather than compacted.
                this.ar_VertexFlags = new VertexFlag[vertexArrayAmount];
                this.ar_VertexMeshVerticesIndexInfos = new VertexMeshVerticesIndexInfo[vertexArrayAmount];
                this.ar_BaseVertexThreadingFlags = new bool[vertexArrayAmount];

                // Every slot is live after compaction, so each vertex can be given its new index
                // directly.
                for (int i = 0; i < this.ar_Vertexs.Length; i++)
                {
                    this.ar_Vertexs[i].vertexIndexInArray = i;
                    // Symmetry partners are remapped only while a symmetry axis is set
                    // (symmetryAxis above -1) and the partner index is non-negative and within the
                    // old range; a partner of -1 stays -1.
                    if (this.symmetryAxis > -1 && this.ar_VertexSymmetryInfos[i].symmetryVertexIndex > -1)
                    {
                        if (this.ar_VertexSymmetryInfos[i].symmetryVertexIndex < tempIndices.Length)
                        {
                            this.ar_VertexSymmetryInfos[i].symmetryVertexIndex = tempIndices[this.ar_VertexSymmetryInfos[i].symmetryVertexIndex];
                        }
                    }
                }
                // With no gaps left, the highest used slot is the last one.
                this.lastVertexIndex = this.ar_Vertexs.Length - 1;

                // Edges store their two endpoint vertices as indices into the vertex array. Each
                // non-negative endpoint is translated through tempIndices, so edges keep pointing
                // at the same vertices.
                for (int i = 0; i <= this.lastEdgeIndex; i++)
                {
                    if (this.ar_Edges[i] != null)
                    {
                        if (this.ar_EdgeGeometryInfos[i].vertA > -1)
                        {
                            this.ar_EdgeGeometryInfos[i].vertA = tempIndices[this.ar_EdgeGeometryInfos[i].vertA];
                        }
                        if (this.ar_EdgeGeometryInfos[i].vertB > -1)
                        {
                            this.ar_EdgeGeometryInfos[i].vertB = tempIndices[this.ar_EdgeGeometryInfos[i].vertB];
                        }
                    }
                }

                // Each live polygon's first numVertexs_XXX vertex indices are translated the same
                // way. Positions 0 to 3 sit in vertex0 to vertex3 and the rest in vertexsExtended
                // at j - 4, so a five-sided polygon keeps its fifth vertex in vertexsExtended[0].
                for (int i = 0; i <= this.lastPolyIndex; i++)
                {
                    if (this.ar_Polys[i] != null)
                    {
                        for (int j = 0; j < this.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                    this.ar_PolyVertexInfos[i].vertex0 = tempIndices[this.ar_PolyVertexInfos[i].vertex0];
                                    break;
                                case 1:
                                    this.ar_PolyVertexInfos[i].vertex1 = tempIndices[this.ar_PolyVertexInfos[i].vertex1];
                                    break;
                                case 2:
                                    this.ar_PolyVertexInfos[i].vertex2 = tempIndices[this.ar_PolyVertexInfos[i].vertex2];
                                    break;
                                case 3:
                                    this.ar_PolyVertexInfos[i].vertex3 = tempIndices[this.ar_PolyVertexInfos[i].vertex3];
                                    break;
                                default:
                                    this.ar_PolyVertexInfos[i].vertexsExtended[j - 4] = tempIndices[this.ar_PolyVertexInfos[i].vertexsExtended[j - 4]];
                                    break;
                            }
                        }
                    }
                }
            }
        }

        public virtual void SaveCurrentVertexArrayInfos()
        {
        }

        /// <summary>
        /// Drops the saved smooth group, attaching group and edge info arrays by setting them to
        /// null; the live arrays are untouched.
        /// </summary>
        public virtual void ClearSavedVertexArrayInfos()
        {
            this.ar_VertexSmoothGroupInfosSaved = null;
            this.ar_VertexAttachingGroupInfosSaved = null;
            this.ar_VertexEdgeInfosSaved = null;
        }

        public virtual void RestoreVertexData(BaseVertex vertex)
        {
        }

        /// <summary>
        /// Clears every per-vertex threading flag. The array's length follows the vertex array as
        /// ExpandVertexArray, TidyUpVertexArray or ClearVertexArray last set it.
        /// </summary>
        public void ResetVertexThreadingFlags()
        {
            for (int i = 0; i < this.ar_BaseVertexThreadingFlags.Length; i++)
            {
                this.ar_BaseVertexThreadingFlags[i] = false;
            }
        }

        /// <summary>
        /// Appends edge to this component and carries over its geometry and crease value from
        /// sourceComponent. The source index must be read first, because AddEdgeIntoArray
        /// overwrites edgeIndexInArray with the edge's new slot here. The source component's arrays
        /// are only read.
        /// </summary>
        public virtual void MoveEdgeFromOtherComponent(BaseComponent sourceComponent, BaseEdge edge)
        {
            int sourceEdgeIndex = edge.edgeIndexInArray;
            this.AddEdgeIntoArray(edge);
            // Written at the edge's new index, which must be valid in ar_EdgeGeometryInfos and
            // ar_EdgeSubdCreaseValues as well as in ar_Edges.
            this.ar_EdgeGeometryInfos[edge.edgeIndexInArray] = sourceComponent.ar_EdgeGeometryInfos[sourceEdgeIndex];
            this.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray] = sourceComponent.ar_EdgeSubdCreaseValues[sourceEdgeIndex];
        }

        /// <summary>
        /// Works like MoveEdgeFromOtherComponent, but the data come from a separate sourceEdge,
        /// whose component and slot are read before the new edge object is appended; sourceEdge
        /// itself stays where it is.
        /// </summary>
        public virtual void CopyEdgeFromOtherComponent(BaseEdge sourceEdge, BaseEdge edge)
        {
            BaseComponent sourceComponent = sourceEdge.component;
            int sourceEdgeIndex = sourceEdge.edgeIndexInArray;
            this.AddEdgeIntoArray(edge);
            this.ar_EdgeGeometryInfos[edge.edgeIndexInArray] = sourceComponent.ar_EdgeGeometryInfos[sourceEdgeIndex];
            this.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray] = sourceComponent.ar_EdgeSubdCreaseValues[sourceEdgeIndex];
        }

        /// <summary>
        /// Appends edge after lastEdgeIndex and claims it for this component. Like the vertex
        /// version, it never fills gaps below lastEdgeIndex, and it increments both lastEdgeIndex
        /// and totalNumEdges.
        /// </summary>
        public virtual void AddEdgeIntoArray(BaseEdge edge)
        {
            edge.component = this;
            if (this.lastEdgeIndex == this.ar_Edges.Length - 1)
            {
                ExpandEdgeArray(1);  //an added index in expand...
            }
            int index = this.lastEdgeIndex + 1;
            this.ar_Edges[index] = edge;
            this.ar_Edges[index].edgeIndexInArray = index;
            this.lastEdgeIndex += 1;
            this.totalNumEdges += 1;
        }

        /// <summary>
        /// Performs the same steps as AddEdgeIntoArray, but as a separate virtual member, so
        /// overriding one does not change the other.
        /// </summary>
        public virtual void AddEdgeIntoArrayT(BaseEdge edge)
        {
            edge.component = this;
            if (this.lastEdgeIndex == this.ar_Edges.Length - 1)
            {
                ExpandEdgeArray(1);  //an added index in expand...
            }
            int index = this.lastEdgeIndex + 1;
            this.ar_Edges[index] = edge;
            this.ar_Edges[index].edgeIndexInArray = index;
            this.lastEdgeIndex += 1;
            this.totalNumEdges += 1;
        }
    }
}
