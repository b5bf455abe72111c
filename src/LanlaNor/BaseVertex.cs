/*
 * Per-vertex editing logic for a polygon mesh component. A vertex object holds only its owning
 * component and its slot index. Its edges, smooth groups, attaching groups, symmetry record, skin
 * weights and position live in parallel arrays on the component, indexed by vertexIndexInArray, so
 * many static methods here need a linked vertex (isIsolated false, index in range). Isolated
 * vertices keep their position in refVPos instead. Hardening, softening and symmetry mirroring
 * first rebuild the vertex's smooth groups and then call AssignAttachingSmoothGroup, so each
 * attaching group's split by smooth group matches the new groups. The geometry part derives
 * normals and an offset (transform) vector from the surrounding polygons, partly by solving small
 * linear systems for a vector with dot product 1 against chosen face normals, while other helpers
 * walk the edge fan, handle open borders and normalize up to four skin blending weights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SlimDX.Direct3D9;
using SlimDX;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// Summary description for BaseVertex.
    /// </summary>
    public partial class BaseVertex
    {
        #region fields
        /// <summary>
        /// Read and written in place of the component's geometry array whenever isIsolated is true,
        /// by GetVertexPosition_General, SetVertexPosition_General and ComputeWorldPosition; an
        /// isolated vertex must have it assigned before its position is read or set.
        /// </summary>
        public ReferenceVector3 refVPos; // available only for isolated vertex

        // Isolated vertex is new created vertex which has no assoicated editing data structure yet.
        // Or vertex already exists but its editing data structure is destroyed (e.g. by deleting whole polygon array
        // or change-over operation).
        public bool isIsolated = true;

        // An isolated vertex will take value -1. Otherwise, the attribute will store the vertex's index in its online vertex
        // collection array, i.e. component.ar_Vertexs.
        public int vertexIndexInArray = -1;

        // Attribute for general state(e.g. selected/unselected, hidden/shown) of polygon. In pratice, the render engine needs two types of
        // states, hidden and shown, for display, edit and export purposes. The state inforamtion is stored in vertexGroupHolder object.
        public GeneralGroupHolder vertexGroupHolder;

        public bool isolatedHidden;

        // Polygon may be hidden by replacing of another vertex.
        public bool selfHidden = false;

        // Polygon may be hidden by sharing common polys with other hidden polygon
        public bool polyHidden = false;

        /// <summary>
        /// IsHidden counts this flag, together with selfHidden and polyHidden, only for a linked
        /// vertex; for an isolated vertex IsHidden looks at selfHidden alone.
        /// </summary>
        public bool subdivisionHidden = false;

        public bool occluded = false;   // Indicates the vertex can't be "seen" from camera/view 

        public bool generalFlag;
        public bool generalFlag1;
        public bool generalFlag2;
        public bool generalFlag3;

        // Stores character component which vertex belongs to
        public BaseComponent component;

        // Vertex smooth group & attaching group information is kept at component level
        public VertexSmoothGroupInfoRecord vertexSmoothGroupInfoRecord;
        public bool normalCustomized = false;
        #endregion

        #region constructor
        /// <summary>
        /// Only records the owning component. The vertex starts isolated with index -1, and nothing
        /// here links it into component.ar_Vertexs; until vertexIndexInArray is set and isIsolated
        /// cleared, the static methods that index the component arrays by vertexIndexInArray must
        /// not be called for it.
        /// </summary>
        public BaseVertex(BaseComponent component)
        {
            this.component = component;
        }
        #endregion

        #region static initiation value
        /// <summary>
        /// Cosine cut-offs for SetSmoothingGroupBaseOnThresholdAngleInternal. A threshold angle
        /// below 0.1 degrees has a cosine above dot0 (about 0.9999985) and makes every two-sided
        /// edge hard. One above 179.9 degrees has a cosine below dot180 (about -0.9999985) and
        /// makes every two-sided edge soft. Between the two, the per-edge dot product decides.
        /// Equal or exactly opposite normals at the extremes therefore get a fixed answer rather
        /// than one that depends on float rounding of the dot product.
        /// </summary>
        private static float dot180 = (float)Math.Cos(Geometry.DegreeToRadian(179.9f));
        private static float dot0 = (float)Math.Cos(Geometry.DegreeToRadian(0.1f));
        #endregion

        #region skin blending data attributes
        /// <summary>
        /// Pairs one bone (frame) index with its weight, so ApplySkinWeight can sort the pairs by
        /// weight while each index stays attached to its own weight.
        /// </summary>
        private class SkinBlendingUnit
        {
            public int boneIndex;
            public float weight;

            public SkinBlendingUnit(int boneIndex, float weight)
            {
                this.boneIndex = boneIndex;
                this.weight = weight;
            }
        }

        /// <summary>
        /// Orders SkinBlendingUnit objects by weight, largest first: a smaller left weight returns
        /// 1, a larger one -1, and equal weights 0. A null on either side compares as equal.
        /// ApplySkinWeight relies on this descending order to keep the four heaviest influences.
        /// </summary>
        private class SkinBlendingUnitSortClass : IComparer
        {
            #region IComparer Members


            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                SkinBlendingUnit leftObj = (SkinBlendingUnit)left;
                SkinBlendingUnit rightObj = (SkinBlendingUnit)right;

                if (leftObj != null && rightObj != null)
                {
                    if (leftObj.weight == rightObj.weight)
                    {
                        return 0;
                    }
                    else if (leftObj.weight < rightObj.weight)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }

                return 0;
            }

            #endregion
        }
        #endregion

        #region skin blending functions
        /// <summary>
        /// Replaces the skin blending data of the vertex with at most four bone influences.
        /// Repeated bone indices keep only their first occurrence, the survivors are sorted by
        /// weight descending, the first four go into parallel arrays, and NormalizeBlendingWeights
        /// rescales them. Example: bones [3,5,3,7,9,2] with weights [0.1,0.4,0.2,0.05,0.3,0.15]
        /// drop the second 3 (its 0.2 is discarded, not added). They sort to 5:0.4, 9:0.3, 2:0.15,
        /// 3:0.1, 7:0.05, the first four are kept, and their sum of 0.95 normalizes them to about
        /// 0.421, 0.316, 0.158 and 0.105.
        /// </summary>
        public static void ApplySkinWeight(BaseVertex vertex, ArrayList boneIndices, ArrayList weights)
        {
            // Nothing happens when the component has no skin info array. Otherwise the old arrays
            // are cleared first, so a null or empty boneIndices leaves the vertex with no blending
            // data at all rather than with its previous weights. vertexIndexInArray is used
            // directly as the slot index, so the vertex must be linked.
            if (vertex.component.ar_VertexSkinInfos != null)
            {
                vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices = null;
                vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights = null;

                if (boneIndices != null && boneIndices.Count > 0)
                {
                    // Marks every later repeat of a bone index for skipping, so the first
                    // occurrence wins. The scan compares each pair, so its cost grows with the
                    // square of the influence count.
                    bool[] skip = new bool[boneIndices.Count];
                    for (int i = 0; i < skip.Length; i++)
                    {
                        skip[i] = false;
                    }
                    for (int i = 0; i < boneIndices.Count; i++)
                    {
                        int frameIndex = (int)boneIndices[i];
                        for (int j = i + 1; j < boneIndices.Count; j++)
                        {
                            int laterFrameIndex = (int)boneIndices[j];
                            if (laterFrameIndex == frameIndex)
                            {
                                skip[j] = true;
                            }
                        }
                    }

                    ArrayList blendingUnits = new ArrayList();
                    for (int i = 0; i < boneIndices.Count; i++)
                    {
                        if (!skip[i])
                        {
                            // weights is read at the same position as boneIndices, so it needs at
                            // least as many entries. Its elements must be boxed floats, because
                            // unboxing a boxed double or int to float throws.
                            blendingUnits.Add(new SkinBlendingUnit((int)boneIndices[i], (float)weights[i]));
                        }
                    }

                    if (blendingUnits.Count > 0)
                    {
                        // Sorting with SkinBlendingUnitSortClass puts the heaviest influence
                        // first, so the truncation below keeps the largest weights. ArrayList.Sort
                        // is not stable, so units of equal weight may come out in either order.
                        blendingUnits.Sort(new SkinBlendingUnitSortClass());

                        // At most four influences are stored. Lighter ones are dropped before
                        // normalization, so the kept weights are scaled up to sum to 1 without
                        // them.
                        int valueCount = Math.Min(4, blendingUnits.Count);

                        vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices = new int[valueCount];
                        vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights = new float[valueCount];

                        for (int i = 0; i < valueCount; i++)
                        {
                            SkinBlendingUnit blendingUnit = (SkinBlendingUnit)blendingUnits[i];
                            vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices[i] = blendingUnit.boneIndex;
                            vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] = blendingUnit.weight;
                        }

                        // Runs on the arrays just written. A zero or non-finite sum ends in equal
                        // weights of 1/n, as traced in NormalizeBlendingWeights.
                        NormalizeBlendingWeights(vertex);
                    }
                }
            }
        }
        #endregion

        #region link functions
        /// <summary>
        /// True only when the vertex sits in the ar_ISOVertexs slot named by its own
        /// vertexIndexInArray. The identity check catches a vertex whose index points at a slot now
        /// held by a different vertex. A null vertex, a null component, index -1, or an index past
        /// the array end each give false rather than an exception.
        /// </summary>
        public static bool ContainedInComponentISO(BaseVertex vert)
        {
            if (vert != null && vert.component != null && vert.vertexIndexInArray > -1 && vert.vertexIndexInArray < vert.component.ar_ISOVertexs.Length && vert.component.ar_ISOVertexs[vert.vertexIndexInArray] == vert)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same test as ContainedInComponentISO, made against the main vertex array ar_Vertexs.
        /// GetRetopProjectInfo uses it to decide whether geometry data can be read for the vertex.
        /// </summary>
        public static bool ContainedInComponent(BaseVertex vert)
        {
            if (vert != null && vert.component != null && vert.vertexIndexInArray > -1 && vert.vertexIndexInArray < vert.component.ar_Vertexs.Length && vert.component.ar_Vertexs[vert.vertexIndexInArray] == vert)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region symmetry func
        /// <summary>
        /// Returns the mirrored partner of a linked vertex, or null. The component needs a symmetry
        /// axis (symmetryAxis &gt; -1), and the vertex's symmetry record must be neither none nor
        /// center. The stored symmetryVertexIndex must lie below totalNumVertexs and name a vertex
        /// other than v itself, so a record pointing back to v also gives null.
        /// </summary>
        public static BaseVertex GetSymmetricalVertex(BaseVertex v)
        {
            if (!v.isIsolated && v.component.symmetryAxis > -1 && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter)
            {
                var symVertIndex = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex;
                if (symVertIndex > -1 && symVertIndex < v.component.totalNumVertexs && v.component.ar_Vertexs[symVertIndex] != v)
                {
                    return v.component.ar_Vertexs[symVertIndex];
                }
            }

            return null;
        }
        /// <summary>
        /// Classifies a raw position against the component's mirror plane: X for axis 0, Y for axis
        /// 1, and Z for any larger axis value. The dead zone around the plane scales with the
        /// component's bounding radius. With no symmetry axis all three position tests return
        /// false.
        /// </summary>
        public static bool IsSymmetricalPositive(BaseComponent c, SlimDX.Vector3 vPos)
        {
            if (c.symmetryAxis > -1)
            {
                // Example: a bounding radius of 100 gives a threshold of 0.001, so X = 0.0005
                // counts as center rather than positive, while X = 0.002 is positive. A zero
                // radius makes the threshold 0, and only an exact zero counts as center.
                float thresHold = 0.00001f * c.boundingRadius;
                switch (c.symmetryAxis)
                {
                    case 0: // X axis
                        {
                            return vPos.X > thresHold;
                        }
                    case 1: // Y axis
                        {
                            return vPos.Y > thresHold;
                        }
                    default:
                        {
                            return vPos.Z > thresHold;
                        }
                }
            }

            return false;
        }
        /// <summary>
        /// Mirror image of the positive test: strictly below minus the threshold. A value exactly
        /// on the threshold is center in IsSymmetricalCenter, so the three position tests do not
        /// overlap.
        /// </summary>
        public static bool IsSymmetricalNegative(BaseComponent c, SlimDX.Vector3 vPos)
        {
            if (c.symmetryAxis > -1)
            {
                float thresHold = 0.00001f * c.boundingRadius;
                switch (c.symmetryAxis)
                {
                    case 0: // X axis
                        {
                            return vPos.X < -thresHold;
                        }
                    case 1: // Y axis
                        {
                            return vPos.Y < -thresHold;
                        }
                    default:
                        {
                            return vPos.Z < -thresHold;
                        }
                }
            }

            return false;
        }
        /// <summary>
        /// Uses &lt;= so that a coordinate exactly at plus or minus the threshold is center,
        /// completing the split with the strict tests in IsSymmetricalPositive and
        /// IsSymmetricalNegative.
        /// </summary>
        public static bool IsSymmetricalCenter(BaseComponent c, SlimDX.Vector3 vPos)
        {
            if (c.symmetryAxis > -1)
            {
                float thresHold = 0.00001f * c.boundingRadius;
                switch (c.symmetryAxis)
                {
                    case 0: // X axis
                        {
                            return Math.Abs(vPos.X) <= thresHold;
                        }
                    case 1: // Y axis
                        {
                            return Math.Abs(vPos.Y) <= thresHold;
                        }
                    default:
                        {
                            return Math.Abs(vPos.Z) <= thresHold;
                        }
                }
            }

            return false;
        }
        /// <summary>
        /// Reads the stored symmetry record of a linked vertex; isolated vertices always give
        /// false. When the record is marked symmetryNone, AssignNonSymmetricalVertexState first
        /// classifies the current position, the answer is taken from the refreshed center and
        /// positive flags, and symmetryNone is then put back to its saved value.
        /// </summary>
        public static bool IsSymmetricalPositive(BaseVertex v)
        {
            if (v.isIsolated)
            {
                return false;
            }

            // Saving symmetryNone and restoring it afterwards leaves the none flag as it was. The
            // center and positive flags written by AssignNonSymmetricalVertexState do stay
            // changed. With no symmetry axis nothing is recomputed, so a record marked none yields
            // false.
            bool none = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone;
            if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone)
            {
                AssignNonSymmetricalVertexState(v);
            }
            bool positive = !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive;
            v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone = none;

            return positive;
        }
        /// <summary>
        /// Same pattern as the positive query: negative means not none, not center, and
        /// symmetryPositive false. The result relies on symmetryPositive being current, because a
        /// center classification does not rewrite that flag.
        /// </summary>
        public static bool IsSymmetricalNegative(BaseVertex v)
        {
            if (v.isIsolated)
            {
                return false;
            }

            bool none = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone;
            if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone)
            {
                AssignNonSymmetricalVertexState(v);
            }
            bool negative = !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter && !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive;
            v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone = none;

            return negative;
        }
        /// <summary>
        /// Center needs only symmetryNone false and symmetryCenter true; the positive flag is not
        /// consulted.
        /// </summary>
        public static bool IsSymmetricalCenter(BaseVertex v)
        {
            if (v.isIsolated)
            {
                return false;
            }

            bool none = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone;
            if (v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone)
            {
                AssignNonSymmetricalVertexState(v);
            }
            bool center = !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone && v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter;
            v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone = none;

            return center;
        }
        /// <summary>
        /// Classifies a position for a component without touching any vertex record. With no
        /// symmetry axis the result is none. Otherwise it starts as center and switches to positive
        /// or negative only when the coordinate on the axis lies beyond the component's snapping
        /// size. This dead zone comes from BaseComponent.RetrieveSnappingSize, not from the
        /// bounding radius used by the IsSymmetrical* position tests, so the two families can
        /// disagree for points near the plane.
        /// </summary>
        public static void GetSymmetricalState(BaseComponent component, SlimDX.Vector3 vPos, out bool symmetryNone, out bool symmetryCenter, out bool symmetryPositive)
        {
            symmetryNone = true;
            symmetryCenter = false;
            symmetryPositive = false;
            if (component.symmetryAxis > -1)
            {
                float thresHold = BaseComponent.RetrieveSnappingSize(component);
                symmetryNone = false;
                symmetryCenter = true;
                switch (component.symmetryAxis)
                {
                    case 0: // X axis
                        {
                            if (vPos.X > thresHold)
                            {
                                symmetryCenter = false;
                                symmetryPositive = true;
                            }
                            else if (vPos.X < -thresHold)
                            {
                                symmetryCenter = false;
                                symmetryPositive = false;
                            }
                            break;
                        }
                    case 1: // Y axis
                        {
                            if (vPos.Y > thresHold)
                            {
                                symmetryCenter = false;
                                symmetryPositive = true;
                            }
                            else if (vPos.Y < -thresHold)
                            {
                                symmetryCenter = false;
                                symmetryPositive = false;
                            }
                            break;
                        }
                    default:
                        {
                            if (vPos.Z > thresHold)
                            {
                                symmetryCenter = false;
                                symmetryPositive = true;
                            }
                            else if (vPos.Z < -thresHold)
                            {
                                symmetryCenter = false;
                                symmetryPositive = false;
                            }
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Writes the symmetry record of a linked vertex from its current position, using the same
        /// snapping-size dead zone as GetSymmetricalState. It does nothing for an isolated vertex
        /// or for a component without a symmetry axis; the record then keeps its old values,
        /// symmetryNone included.
        /// </summary>
        public static void AssignNonSymmetricalVertexState(BaseVertex v)
        {
            if (v.isIsolated)
            {
                return;
            }

            if (v.component.symmetryAxis > -1)
            {
                float thresHold = BaseComponent.RetrieveSnappingSize(v.component);
                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone = false;
                // Center is the default, and the switch below clears it only outside the dead
                // zone. When the vertex ends up center, symmetryPositive is not written and keeps
                // whatever it held before.
                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = true;
                switch (v.component.symmetryAxis)
                {
                    case 0: // X axis
                        {
                            if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X > thresHold)
                            {
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = false;
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive = true;
                            }
                            else if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.X < -thresHold)
                            {
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = false;
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive = false;
                            }
                            break;
                        }
                    case 1: // Y axis
                        {
                            if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y > thresHold)
                            {
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = false;
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive = true;
                            }
                            else if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y < -thresHold)
                            {
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = false;
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive = false;
                            }
                            break;
                        }
                    default:
                        {
                            if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z > thresHold)
                            {
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = false;
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive = true;
                            }
                            else if (v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Z < -thresHold)
                            {
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter = false;
                                v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive = false;
                            }
                            break;
                        }
                }
            }
        }
        #endregion

        #region attaching & smoothing groups
        /// <summary>
        /// Collapses a linked vertex that has several attaching groups into one. The polygons of
        /// every other group are added to the first group, that merged group replaces the whole
        /// attaching list, and AssignAttachingSmoothGroup then rebuilds its split by smooth group.
        /// A vertex with zero or one attaching group is left unchanged.
        /// </summary>
        public static void SortAttachingGroupsForExporting(BaseVertex vertex)
        {
            if (vertex.isIsolated)
            {
                return;
            }

            if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups > 1)
            {
                VertexAttachingGroup[] vags = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                VertexAttachingGroup mergedGroup = vags[0];
                for (int i = 1; i < vags.Length; i++)
                {
                    VertexAttachingGroup otherGroup = vags[i];

                    // Each extra group's polygons are read through
                    // VertexAttachingGroup.GetPolyArray, which is also given smoothGroup0 of the
                    // vertex, and are added to mergedGroup, which becomes the only attaching group
                    // through AssignAttachingGroup.
                    VertexAttachingGroup.AddPolys(ref mergedGroup, VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref otherGroup));
                }
                // Order matters here. AssignAttachingSmoothGroup counts polygons across all
                // attaching groups and re-splits each group, so it has to run after the list has
                // shrunk to the single merged group.
                AssignAttachingGroup(vertex, ref mergedGroup);
                AssignAttachingSmoothGroup(vertex);
            }
        }

        // Get common polygon of two vertices, need to use smooth group info to get polygon list.
        public static BasePolygon GetCommonPolygon(BaseVertex vertexA, BaseVertex vertexB)
        {
            // Returns the first polygon, in vertexA's smooth-group order, that also appears among
            // vertexB's smooth-group polygons, or null when they share none. Both lists come from
            // smooth groups, so a polygon outside every smooth group of a vertex is not seen. The
            // comparison is by reference, and the cost is the product of the two list sizes.
            ArrayList aryPolysA = GetAllPolysFromSmoothGroups(vertexA);
            ArrayList aryPolysB = GetAllPolysFromSmoothGroups(vertexB);
            foreach (BasePolygon polyA in aryPolysA)
            {
                foreach (BasePolygon polyB in aryPolysB)
                {
                    if (polyA == polyB)
                    {
                        return polyA;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Stops as soon as a second match is found. Matches are counted per pair of list entries,
        /// so a polygon listed twice in one vertex's smooth groups would be counted twice.
        /// </summary>
        public static bool HaveMultipleCommonPolygons(BaseVertex vertexA, BaseVertex vertexB)
        {
            ArrayList aryPolysA = GetAllPolysFromSmoothGroups(vertexA);
            ArrayList aryPolysB = GetAllPolysFromSmoothGroups(vertexB);
            int nCountCommon = 0;
            foreach (BasePolygon polyA in aryPolysA)
            {
                foreach (BasePolygon polyB in aryPolysB)
                {
                    if (polyA == polyB)
                    {
                        nCountCommon++;
                        if (nCountCommon == 2)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first smooth-group polygon of the vertex that lies on either side of the
        /// edge, or null. Both sides are tested for each polygon in turn, so the result follows the
        /// vertex's polygon order rather than the edge's polyA/polyB order. For an open edge the
        /// missing side is null.
        /// </summary>
        public static BasePolygon GetCommonPolygon(BaseVertex vertex, BaseEdge edge)
        {
            BasePolygon retVal = null;
            ArrayList polys = GetAllPolysFromSmoothGroups(vertex);
            foreach (BasePolygon poly in polys)
            {
                if (poly == BaseEdge.GetPolyA(edge) || poly == BaseEdge.GetPolyB(edge))
                {
                    retVal = poly;
                    break;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Membership test over the polygons of every smooth group of the vertex; a polygon outside
        /// all smooth groups counts as not shared.
        /// </summary>
        public static bool HaveCommonPolygon(BaseVertex vertex, BasePolygon poly)
        {
            ArrayList polys = GetAllPolysFromSmoothGroups(vertex);
            return polys.Contains(poly);
        }
        /// <summary>
        /// Lists the edges around a linked vertex in slot order. The edge record keeps its first
        /// eight edge indices inline as edge0..edge7 and any further ones in edgesExtended, so slot
        /// i maps to edgeI for i &lt; 8 and to edgesExtended[i - 8] after that, with numEdges
        /// bounding the walk. Entries whose ar_Edges slot is null are skipped, so the result can be
        /// shorter than numEdges.
        /// </summary>
        public static ArrayList GetAllEdges(BaseVertex vertex)
        {
            ArrayList edges = new ArrayList();

            for (int i = 0; i < vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                BaseEdge edge = null;
                switch (i)
                {
                    case 0:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0];
                            break;
                        }
                    case 1:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1];
                            break;
                        }
                    case 2:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2];
                            break;
                        }
                    case 3:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3];
                            break;
                        }
                    case 4:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4];
                            break;
                        }
                    case 5:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5];
                            break;
                        }
                    case 6:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6];
                            break;
                        }
                    case 7:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7];
                            break;
                        }
                    default:
                        {
                            // Example: with numEdges 10, slots 8 and 9 read edgesExtended[0] and
                            // edgesExtended[1].
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]];
                            break;
                        }
                }

                if (edge != null)
                {
                    edges.Add(edge);
                }
            }

            return edges;
        }
        /// <summary>
        /// Collects each distinct polygon on either side of the vertex's edges, using the polygons'
        /// generalFlag as a visited mark. The first pass clears the flag on every neighbouring
        /// polygon. The second pass adds a polygon the first time it is met and sets its flag. In a
        /// closed fan of four quads, each quad is reached through two edges but listed once. Every
        /// returned polygon is left with generalFlag true, so a caller using that flag for its own
        /// marking has to set it again after this call.
        /// </summary>
        public static ArrayList GetAllPolysFromEdges(BaseVertex vertex)
        {
            ArrayList allPolys = new ArrayList();

            for (int i = 0; i < vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                BaseEdge edge;
                switch (i)
                {
                    case 0:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0];
                            break;
                        }
                    case 1:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1];
                            break;
                        }
                    case 2:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2];
                            break;
                        }
                    case 3:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3];
                            break;
                        }
                    case 4:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4];
                            break;
                        }
                    case 5:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5];
                            break;
                        }
                    case 6:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6];
                            break;
                        }
                    case 7:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7];
                            break;
                        }
                    default:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]];
                            break;
                        }
                }

                // Clearing first is what makes the deduplication work: a polygon left marked by an
                // earlier operation would otherwise be skipped in the second pass.
                if (BaseEdge.GetPolyA(edge) != null)
                {
                    BaseEdge.GetPolyA(edge).generalFlag = false;
                }

                if (BaseEdge.GetPolyB(edge) != null)
                {
                    BaseEdge.GetPolyB(edge).generalFlag = false;
                }
            }

            for (int i = 0; i < vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                BaseEdge edge;
                switch (i)
                {
                    case 0:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0];
                            break;
                        }
                    case 1:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1];
                            break;
                        }
                    case 2:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2];
                            break;
                        }
                    case 3:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3];
                            break;
                        }
                    case 4:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4];
                            break;
                        }
                    case 5:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5];
                            break;
                        }
                    case 6:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6];
                            break;
                        }
                    case 7:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7];
                            break;
                        }
                    default:
                        {
                            edge = vertex.component.ar_Edges[vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]];
                            break;
                        }
                }

                // The result follows edge slot order, with polyA before polyB for each edge. Open
                // edges contribute only their existing side.
                if (BaseEdge.GetPolyA(edge) != null && !BaseEdge.GetPolyA(edge).generalFlag)
                {
                    allPolys.Add(BaseEdge.GetPolyA(edge));

                    BaseEdge.GetPolyA(edge).generalFlag = true;
                }

                if (BaseEdge.GetPolyB(edge) != null && !BaseEdge.GetPolyB(edge).generalFlag)
                {
                    allPolys.Add(BaseEdge.GetPolyB(edge));

                    BaseEdge.GetPolyB(edge).generalFlag = true;
                }
            }

            return allPolys;
        }
        /// <summary>
        /// Applies VertexSmoothGroup.SetAllPolysGeneralFlagFromSmoothGroups to each smooth group of
        /// the vertex. Smooth group 0 is stored inline as smoothGroup0 and group i (i &gt;= 1) as
        /// smoothGroupsExtended[i - 1], with numSmoothGroups bounding the loop. The other per-group
        /// loops in this class use the same mapping.
        /// </summary>
        public static void SetAllPolysGeneralFlagFromSmoothGroups(BaseVertex vertex)
        {
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.SetAllPolysGeneralFlagFromSmoothGroups(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0);
                }
                else
                {
                    VertexSmoothGroup.SetAllPolysGeneralFlagFromSmoothGroups(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                }
            }
        }
        /// <summary>
        /// Feeds each smooth group of the vertex, in index order, to
        /// VertexSmoothGroup.FillPolyWithGeneralFlagOn with the same shared list, so all groups
        /// append into polys.
        /// </summary>
        public static void FillPolyWithGeneralFlagOn(BaseVertex vertex, ArrayList polys)
        {
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.FillPolyWithGeneralFlagOn(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, polys);
                }
                else
                {
                    VertexSmoothGroup.FillPolyWithGeneralFlagOn(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], polys);
                }
            }
        }
        /// <summary>
        /// Concatenates the polygons of all smooth groups of the vertex into a new list, group 0
        /// first. The common-polygon tests, AssignSmoothGroupNew and the symmetry mirroring take
        /// this list as the set of polygons around the vertex.
        /// </summary>
        public static ArrayList GetAllPolysFromSmoothGroups(BaseVertex vertex)
        {
            ArrayList polys = new ArrayList();

            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.FillPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, polys);
                }
                else
                {
                    VertexSmoothGroup.FillPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], polys);
                }
            }

            return polys;
        }
        /// <summary>
        /// Same walk as GetAllPolysFromSmoothGroups, but it collects polygon indices as boxed ints
        /// instead of polygon objects. AssignAttachingSmoothGroup removes entries from this list by
        /// value.
        /// </summary>
        public static ArrayList GetAllPolyIndicesFromSmoothGroups(BaseVertex vertex)
        {
            ArrayList polys = new ArrayList();

            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.FillPolyIndexList(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, polys);
                }
                else
                {
                    VertexSmoothGroup.FillPolyIndexList(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], polys);
                }
            }

            return polys;
        }
        /// <summary>
        /// Runs VertexSmoothGroup.SetAllPolyFlagFromSmoothGroups on each smooth group, in index
        /// order.
        /// </summary>
        public static void SetAllPolyFlagFromSmoothGroups(BaseVertex vertex)
        {
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    VertexSmoothGroup.SetAllPolyFlagFromSmoothGroups(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0);
                }
                else
                {
                    VertexSmoothGroup.SetAllPolyFlagFromSmoothGroups(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                }
            }
        }
        /// <summary>
        /// Returns one list per smooth group in index order, so position i of the result
        /// corresponds to smooth group i. A group with no polygons still yields an empty list,
        /// because the list is added before it is filled. GetAverageNormal_UseSmoothGroup and the
        /// transform-vector methods rely on this to treat each smooth group as one surface.
        /// </summary>
        public static ArrayList GetPolyGroupsFromSmoothGroups(BaseVertex vertex)
        {
            ArrayList polyGroups = new ArrayList();

            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    ArrayList polys = new ArrayList();
                    polyGroups.Add(polys);

                    VertexSmoothGroup.FillPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, polys);
                }
                else
                {
                    ArrayList polys = new ArrayList();
                    polyGroups.Add(polys);

                    VertexSmoothGroup.FillPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], polys);
                }
            }

            return polyGroups;
        }
        /// <summary>
        /// Concatenates the polygons of every attaching group of the vertex. Each group is read
        /// through VertexAttachingGroup.GetPolyArray, which is also given smoothGroup0. Entries are
        /// added without a duplicate check, so a polygon present in two attaching groups would be
        /// listed twice.
        /// </summary>
        public static ArrayList GetAllPolysFromAttachingGroups(BaseVertex vertex)
        {
            ArrayList polys = new ArrayList();

            VertexAttachingGroup[] vertexAttachingGroups = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
            for (int i = 0; i < vertexAttachingGroups.Length; i++)
            {
                BasePolygon[] ar_poly = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertexAttachingGroups[i]);
                foreach (BasePolygon groupPolyOfVertex in ar_poly)
                {
                    polys.Add(groupPolyOfVertex);
                }
            }

            return polys;
        }
        #region smoothgroup
        /// <summary>
        /// Assign a smooth group to a vertex which has no smooth group attached before. The original and new smooth group
        /// share same attaching group.
        /// </summary>
        /// <param name="vertex"></param>
        /// <param name="polys"></param>
        public static void AssignSmoothGroupOneDivisionOnly(BaseVertex vertex, ArrayList polys /* polygon on one side of hard edge */)
        {
            // Clear old smooth group if it is needed
            ClearSmoothGroups(vertex);

            // Assign new smooth group
            ArrayList vsgs = new ArrayList();

            // The new group takes exactly the polygons passed in. vsgs always holds this one
            // group, so the vertex ends with one smooth group even when polys is empty. Attaching
            // groups are not rebuilt here.
            VertexSmoothGroup vsg = new VertexSmoothGroup();
            VertexSmoothGroup.AssignPolys(ref vsg, polys);
            vsgs.Add(vsg);

            AddSmoothGroups(vertex, vsgs);
        }
        /// <summary>
        /// Regroups the vertex's current polygons by their smoothFlags. The list is built before
        /// the overload calls ClearSmoothGroups, so the polygons survive the clear.
        /// </summary>
        public static void AssignSmoothGroupNew(BaseVertex vertex)
        {
            AssignSmoothGroupNew(vertex, GetAllPolysFromSmoothGroups(vertex));
        }
        /// <summary>
        /// Greedy grouping by smoothing-flag bits. Take the first remaining polygon as head, then
        /// repeatedly move in any remaining polygon whose flags share a bit with the union so far
        /// (or both are zero), growing the union each time, until a full scan finds no match.
        /// Example: flags [1,2,3,0,0] give head 1; 2 fails (1&amp;2=0), 3 joins (union 3), and 2
        /// joins on the next scan; the zeros fail against union 3. The next head is 0 and the other
        /// 0 joins, giving two groups. The caller's list is emptied.
        /// </summary>
        public static void AssignSmoothGroupNew(BaseVertex vertex, ArrayList polys)
        {
            ClearSmoothGroups(vertex);

            // In organic mode every polygon matches, so the vertex ends with a single smooth group
            // holding all its polygons. A null component or characterHolder counts as non-organic
            // here, whereas SetSmoothingGroupBaseOnThresholdAngleInternal treats a missing holder
            // like an organic one.
            bool organicMode = vertex.component != null && vertex.component.characterHolder != null && vertex.component.characterHolder.isOrganicType;
            ArrayList allSmoothGrouping = new ArrayList();
            while (polys.Count > 0)
            {
                ArrayList smoothGrouping = new ArrayList();
                VertexSmoothGroup vsg = new VertexSmoothGroup();

                BasePolygon polyHead = (BasePolygon)polys[0];
                polys.Remove(polyHead);
                smoothGrouping.Add(polyHead);
                int groupFlag = polyHead.smoothFlags;

                while (polys.Count > 0)
                {
                    bool notMatched = true;
                    foreach (BasePolygon poly in polys)
                    {
                        if (organicMode || (groupFlag & poly.smoothFlags) != 0 || (groupFlag == 0 && poly.smoothFlags == 0))
                        {
                            notMatched = false;
                            // Removing from polys inside the foreach works only because the loop
                            // breaks right away, before the enumerator moves on. The outer while
                            // then starts a new scan from the front, so a polygon skipped earlier
                            // can still join once the union has grown.
                            polys.Remove(poly);
                            smoothGrouping.Add(poly);
                            groupFlag |= poly.smoothFlags;

                            break;
                        }
                    }

                    if (notMatched)
                    {
                        break;
                    }
                }

                VertexSmoothGroup.AssignPolys(ref vsg, smoothGrouping);
                allSmoothGrouping.Add(vsg);
            }

            AddSmoothGroups(vertex, allSmoothGrouping);
        }

        /// <summary>
        /// Writes the stored normal of smooth group vsg, where 0 is inline and others are
        /// smoothGroupsExtended[vsg - 1]. vsg must lie between 0 and numSmoothGroups - 1 and the
        /// vertex must be linked, because the index goes straight into the arrays.
        /// </summary>
        public static void SetNormal(BaseVertex vertex, int vsg, SlimDX.Vector3 normal)
        {
            if (vsg == 0)
            {
                vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal = normal;
            }
            else
            {
                vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[vsg - 1].normal = normal;
            }
        }
        /// <summary>
        /// Reads the normal stored for smooth group vsg, with the same index mapping and
        /// preconditions as SetNormal.
        /// </summary>
        public static SlimDX.Vector3 GetNormal(BaseVertex vertex, int vsg)
        {
            if (vsg == 0)
            {
                return vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.normal;
            }
            else
            {
                return vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[vsg - 1].normal;
            }
        }
        #endregion

        #region attachinggroup
        /// <summary>
        /// Rebuilds, for each attaching group of the vertex, its attaching smooth groups, which
        /// record which smooth group each of its polygons belongs to. With one smooth group and one
        /// attaching group, or when the consistency checks below fail, it falls back to
        /// Set1Vsg1VagVertexAttachingStates. That call resets the attaching data to a single group
        /// and, if there is more than one smooth group, merges them all into one.
        /// </summary>
        public static void AssignAttachingSmoothGroup(BaseVertex vertex)
        {
            if (vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups == 1 && vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups == 1)
            {
                // Just use 1vsg plus 1vag status. It is the primitive status of this vertex need not any change.
                Set1Vsg1VagVertexAttachingStates(vertex);
                return;
            }

            // A null polysExtended on attaching group 0 means its polygon list has not been filled
            // yet. It is filled here with every smooth-group polygon index of the vertex, minus
            // those already claimed by attaching groups 1 and up, so group 0 takes the remainder.
            // Example: smooth groups hold polygons {4,7,9,12} and group 1 holds {9}, so group 0
            // becomes [4,7,12]. If nothing remains, the vertex is reset to the one-group state.
            if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended == null)
            {
                ArrayList polysInVSGs = GetAllPolyIndicesFromSmoothGroups(vertex);
                for (int i = 0; i < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; i++)
                {
                    if (i == 0)
                    {
                        // Group 0 is the one being filled, so it contributes nothing to subtract.
                        continue;
                    }
                    else
                    {
                        foreach (int pindex in VertexAttachingGroup.GetPolyIndexList(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1]))
                        {
                            // ArrayList.Remove removes only the first equal boxed int, so an index
                            // listed twice among the smooth groups would keep one copy.
                            polysInVSGs.Remove(pindex);
                        }
                    }
                }

                if (polysInVSGs.Count > 0)
                {
                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended = new int[polysInVSGs.Count];
                    for (int i = 0; i < polysInVSGs.Count; i++)
                    {
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended[i] = (int)polysInVSGs[i];
                    }
                }
                else
                {
                    // Just use 1vsg plus 1vag status. It is the primitive status of this vertex need not any change.
                    Set1Vsg1VagVertexAttachingStates(vertex);
                    return;
                }
            }

            // Consistency check: the number of polygons across all smooth groups (their numPolys)
            // must equal the total length of the attaching groups' polysExtended arrays, the same
            // array filled above with the remainder for group 0. A mismatch takes the reset path.
            int totalPolyCountInVSGs = 0;
            for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    totalPolyCountInVSGs += vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.numPolys;
                }
                else
                {
                    totalPolyCountInVSGs += vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].numPolys;
                }
            }

            int totalPolyCountInVAGs = 0;
            for (int i = 0; i < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    totalPolyCountInVAGs += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended.Length;
                }
                else
                {
                    totalPolyCountInVAGs += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1].polysExtended.Length;
                }
            }
            if (totalPolyCountInVSGs != totalPolyCountInVAGs)
            {
                // Something wrong in attaching groups, just use 1vsg plus 1vag status. It is the primitive status of this vertex need not any change.
                Set1Vsg1VagVertexAttachingStates(vertex);
                return;
            }

            // Only after the counts agree is each attaching group re-split by smooth group: group
            // 0 inline, the others through attachingGroupsExtended[i - 1].
            for (int i = 0; i < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    AssignAttachingSmoothGroup(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, vertex);
                }
                else
                {
                    AssignAttachingSmoothGroup(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[i - 1], vertex);
                }
            }
        }
        /// <summary>
        /// Splits one attaching group's polygons by the smooth group each belongs to. For every
        /// polygon, the lowest-index smooth group containing it is found, and polygons are bucketed
        /// by that index in order of first appearance. Each bucket becomes a
        /// VertexAttachingSmoothGroup that stores the smooth-group index. Example: polygons P1, P2,
        /// P3 in smooth groups 2, 0, 2 give entries [group 2: P1, P3] and [group 0: P2]. A polygon
        /// found in no smooth group is left out. The old entries are cleared before the new ones
        /// are added.
        /// </summary>
        private static void AssignAttachingSmoothGroup(ref VertexAttachingGroup vag, BaseVertex vertex)
        {
            ArrayList smoothGroups = new ArrayList();
            ArrayList smoothGroupPolyGroups = new ArrayList();

            BasePolygon[] vagPolys = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vag);
            foreach (BasePolygon poly in vagPolys)
            {
                int vsgFound = -1;
                for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                {
                    if (i == 0)
                    {
                        if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, poly))
                        {
                            vsgFound = i;
                        }
                    }
                    else
                    {
                        if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], poly))
                        {
                            vsgFound = i;
                        }
                    }

                    if (vsgFound != -1)
                    {
                        break;
                    }
                }

                if (vsgFound != -1)
                {
                    // smoothGroups holds boxed ints, so IndexOf matches by value.
                    // smoothGroupPolyGroups is kept parallel to it, with the bucket for
                    // smoothGroups[k] at position k.
                    int idx = smoothGroups.IndexOf(vsgFound);
                    if (idx == -1)
                    {
                        smoothGroups.Add(vsgFound);
                        smoothGroupPolyGroups.Add(new ArrayList());
                        idx = smoothGroups.Count - 1;
                    }

                    ((ArrayList)smoothGroupPolyGroups[idx]).Add(poly);
                }
            }

            VertexAttachingGroup.ClearVertexAttachingSmoothGroups(ref vag);
            ArrayList newAttachingSmoothGroups = new ArrayList();
            for (int vsg = 0; vsg < smoothGroups.Count; vsg++)
            {
                VertexAttachingSmoothGroup vasg = new VertexAttachingSmoothGroup();
                // The double cast first unboxes the stored int and then narrows it to short, so a
                // smooth-group index above 32767 would wrap.
                vasg.vertexSmoothGroup = (short)(int)smoothGroups[vsg];
                VertexAttachingSmoothGroup.AssignPolys(ref vasg, (ArrayList)smoothGroupPolyGroups[vsg]);
                newAttachingSmoothGroups.Add(vasg);
            }
            VertexAttachingGroup.AddVertexAttachingSmoothGroups(ref vag, newAttachingSmoothGroups);
        }
        #endregion
        #endregion

        #region attaching & smoothing groups
        /// <summary>
        /// Sets the texture coordinates of one attaching group. vagIndex 0 writes attachingGroup0.
        /// Other values write attachingGroupsExtended[vagIndex - 1] only when that array exists and
        /// the index lies inside it. Out-of-range indices, negative ones included, are ignored
        /// without error, and so is a vertex index outside ar_VertexAttachingGroupInfos; an
        /// isolated vertex (index -1) therefore changes nothing.
        /// </summary>
        public static void AssignUVValue(BaseVertex vertex, int vagIndex, float u, float v)
        {
            if (vertex.vertexIndexInArray > -1 && vertex.vertexIndexInArray < vertex.component.ar_VertexAttachingGroupInfos.Length)
            {
                if (vagIndex == 0)
                {
                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = u;
                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = v;
                }
                else if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended != null && (vagIndex - 1) > -1 && (vagIndex - 1) < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended.Length)
                {
                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[(vagIndex - 1)].u = u;
                    vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[(vagIndex - 1)].v = v;
                }
            }
        }
        /// <summary>
        /// Returns the u and v of attaching group vagIndex as a Vector2, using the same bounds
        /// rules as AssignUVValue. An index that fails them, or an isolated vertex, yields (0, 0),
        /// which cannot be told apart from a real zero coordinate.
        /// </summary>
        public static Vector2 GetUVValue(BaseVertex vertex, int vagIndex)
        {
            float u = 0.0f;
            float v = 0.0f;

            if (vertex.vertexIndexInArray > -1 && vertex.vertexIndexInArray < vertex.component.ar_VertexAttachingGroupInfos.Length)
            {
                if (vagIndex == 0)
                {
                    u = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u;
                    v = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v;
                }
                else if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended != null && (vagIndex - 1) > -1 && (vagIndex - 1) < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended.Length)
                {
                    u = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[(vagIndex - 1)].u;
                    v = vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[(vagIndex - 1)].v;
                }
            }

            return new Vector2(u, v);
        }
        #endregion

        #region soft hard edge wise
        /// <summary>
        /// Splits the polygons around the vertex into runs separated by selected edges.
        /// ModelUtil.GetVertexEdgeGroup returns parallel lists, one edge list and one polygon list
        /// per fan. Walking a fan, a selected edge j (j &gt; 0) starts a new run, and polygon j
        /// joins the current run. Example: a closed fan with edges e0..e3, polygons p0..p3 and only
        /// e2 selected gives {p0,p1} and {p2,p3}, and the wrap-around merge below then joins them.
        /// If e0 is selected too, the two runs stay apart.
        /// </summary>
        public static ArrayList GetVertexPolyGroupsBySelectedEdgesAndOpenEdges(BaseVertex vertex)
        {
            ArrayList edgeGroups;
            ArrayList polyGroups;
            int direction1Count = 0;
            ModelUtil.GetVertexEdgeGroup(vertex, out edgeGroups, out polyGroups, out direction1Count);
            ArrayList edgePolyConnectedPolyGroup = new ArrayList();
            for (int i = 0; i < edgeGroups.Count; i++)
            {
                ArrayList edges = (ArrayList)edgeGroups[i];
                ArrayList polys = (ArrayList)polyGroups[i];
                ArrayList connectedPolyGroups = new ArrayList();
                ArrayList connectedPolyGroup = null;
                for (int j = 0; j < polys.Count; j++)
                {
                    // edges[j] is read for every polygon index j, so each fan must list at least
                    // as many edges as polygons.
                    BaseEdge edge = (BaseEdge)edges[j];

                    if (j == 0)
                    {
                        connectedPolyGroup = new ArrayList();
                        connectedPolyGroups.Add(connectedPolyGroup);
                    }
                    else
                    {
                        if (edge.selected)
                        {
                            // The previous edge is selected, start a new connected poly grouping
                            connectedPolyGroup = new ArrayList();
                            connectedPolyGroups.Add(connectedPolyGroup);
                        }
                    }

                    BasePolygon poly = null;
                    if (j < polys.Count)
                    {
                        poly = (BasePolygon)polys[j];
                    }

                    if (poly != null)
                    {
                        connectedPolyGroup.Add(poly);
                    }
                }

                if (connectedPolyGroups.Count > 1)
                {
                    // Merge first and last polyGroups if the first edge in the group is not selected and facing
                    BaseEdge edge0 = (BaseEdge)edges[0];
                    // A two-sided, unselected e0 means the last run continues across e0 into the
                    // first, so the two form one region. An open or selected e0 is a real
                    // boundary, and both runs stay.
                    if (BaseEdge.GetPolyA(edge0) != null && BaseEdge.GetPolyB(edge0) != null && !edge0.selected)
                    {
                        ArrayList polyGroupA = (ArrayList)connectedPolyGroups[0];
                        ArrayList polyGroupB = (ArrayList)connectedPolyGroups[connectedPolyGroups.Count - 1];

                        foreach (BasePolygon poly in polyGroupB)
                        {
                            polyGroupA.Add(poly);
                        }

                        connectedPolyGroups.Remove(polyGroupB);
                    }
                }

                foreach (ArrayList connectedGroup in connectedPolyGroups)
                {
                    // Runs from all fans are flattened into one list; which fan a run came from is
                    // not kept.
                    edgePolyConnectedPolyGroup.Add(connectedGroup);
                }
            }

            return edgePolyConnectedPolyGroup;
        }
        /// <summary>
        /// Harden selected edge by assigning new smooth group to the polygons after softening.
        /// </summary>
        public static void HardenSelectedEdges(BaseVertex vertex)
        {
            // For organic components this method leaves the smooth groups untouched.
            if (vertex.component.characterHolder != null && vertex.component.characterHolder.isOrganicType)
            {
                return;
            }
            ArrayList polyGroups = GetVertexPolyGroupsBySelectedEdgesAndOpenEdges(vertex);

            // Each run from the current edge selection becomes one smooth group, replacing all
            // previous groups. AssignAttachingSmoothGroup then rebuilds the attaching split from
            // the new groups.
            ClearSmoothGroups(vertex);

            ArrayList vsgs = new ArrayList();
            foreach (ArrayList polys in polyGroups)
            {
                VertexSmoothGroup vsg = new VertexSmoothGroup();
                VertexSmoothGroup.AssignPolys(ref vsg, polys);
                vsgs.Add(vsg);
            }

            AddSmoothGroups(vertex, vsgs);

            AssignAttachingSmoothGroup(vertex);
        }

        /// <summary>
        /// Soften selected edge by modifying smooth group belonging to the polygons.
        /// </summary>
        public static bool SoftenSelectedEdges(BaseVertex vertex)
        {
            bool smoothed = false;
            // With fewer than two smooth groups nothing can be merged, and false is returned.
            // Otherwise, for each selected two-sided edge, the smooth groups holding its two
            // polygons are looked up. When they differ, every polygon of polygon B's group is
            // added to polygon A's group, and B's group is removed. Example: groups 0 {p0,p1} and
            // 1 {p2} with the edge between p1 and p2 selected leave group 0 as {p0,p1,p2} and
            // group 1 gone. The return value tells whether any merge happened.
            if (vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups > 1)
            {
                ArrayList selectedEdges = new ArrayList();
                BaseEdge[] edgeArr = GetEdgeArray(vertex);
                for (int i = 0; i < edgeArr.Length; i++)
                {
                    BaseEdge edge = edgeArr[i];
                    // Only selected two-sided edges are collected, since an open edge has no
                    // second polygon to merge with.
                    if (edge.selected && BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyB(edge) != null)
                    {
                        selectedEdges.Add(edge);
                    }
                }

                foreach (BaseEdge edge in selectedEdges)
                {
                    int svgA = -1;
                    int svgB = -1;
                    // Lookups run afresh for each edge, so they see the groups as left by earlier
                    // merges and removals. The loop does not stop at the first match, so if a
                    // polygon appears in several groups the highest index wins.
                    for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                    {
                        if (i == 0)
                        {
                            if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, BaseEdge.GetPolyA(edge)))
                            {
                                svgA = i;
                            }
                            if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, BaseEdge.GetPolyB(edge)))
                            {
                                svgB = i;
                            }
                        }
                        else
                        {
                            if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], BaseEdge.GetPolyA(edge)))
                            {
                                svgA = i;
                            }
                            if (VertexSmoothGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], BaseEdge.GetPolyB(edge)))
                            {
                                svgB = i;
                            }
                        }
                    }

                    if (svgA != -1 && svgB != -1 && svgA != svgB)
                    {
                        smoothed = true;

                        BasePolygon[] polys;
                        if (svgB == 0)
                        {
                            polys = VertexSmoothGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0);
                        }
                        else
                        {
                            polys = VertexSmoothGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[svgB - 1]);
                        }
                        if (svgA == 0)
                        {
                            VertexSmoothGroup.AddPolys(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, polys);
                        }
                        else
                        {
                            VertexSmoothGroup.AddPolys(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[svgA - 1], polys);
                        }

                        // Removal follows the copy, and RemoveSmoothGroup takes svgB as the index
                        // stands at this point.
                        RemoveSmoothGroup(vertex, svgB);
                    }
                }

                // The attaching split is rebuilt once, after all merges, and only if something
                // changed.
                if (smoothed)
                {
                    AssignAttachingSmoothGroup(vertex);
                }
            }

            return smoothed;
        }

        /// <summary>
        /// Adjust the hardness of sharp edges in an entire object
        /// An angle of 180 degrees would result in all edges being set to hard
        /// An angle of 0 degrees would set all edges to soft
        /// Values between 180 and 0 would result in surfaces having both edge types
        /// </summary>
        /// <param name="thresholdAngle">The smoothGroup angle in radian.</param>
        public static void SetSmoothingGroupBaseOnThresholdAngle(BaseVertex vertex, float thresholdAngle, bool updateSymmetryVertexRequired, bool maintainOldEdgeHardenState)
        {
            // Converts the angle, given in radians, to its cosine once, so the per-edge test
            // compares dot products instead of angles. Example: 30 degrees (about 0.5236 rad)
            // gives a threshold cosine of about 0.866.
            SetSmoothingGroupBaseOnThresholdAngleInternal(vertex, (float)Math.Cos(thresholdAngle), updateSymmetryVertexRequired, maintainOldEdgeHardenState);
        }


        /// <summary>
        /// Classifies each two-sided edge of the vertex as hard or soft, then drives
        /// HardenSelectedEdges and SoftenSelectedEdges through edge.selected, which those two
        /// methods read. The caller's edge selection is saved before and restored after. Open edges
        /// are not classified. When requested, the result is copied to the mirrored vertex.
        /// </summary>
        private static void SetSmoothingGroupBaseOnThresholdAngleInternal(BaseVertex vertex, float thresholdAngleCos, bool updateSymmetryVertexRequired, bool maintainOldEdgeHardenState)
        {
            ArrayList hardEdges = new ArrayList();
            ArrayList softEdges = new ArrayList();
            BaseEdge[] edges = GetEdgeArray(vertex);
            foreach (BaseEdge edge in edges)
            {
                if (BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyB(edge) != null)
                {
                    Vector3 normalA = Vector3.Zero;
                    Vector3 normalB = Vector3.Zero;

                    for (int i = 0; i < 2; i++)
                    {
                        BasePolygon poly = i == 0 ? BaseEdge.GetPolyA(edge) : BaseEdge.GetPolyB(edge);
                        // Each side's polygon normals are recomputed before use, so the comparison
                        // reflects the polygon's current shape. The area-based polygon normal is
                        // what gets compared.
                        BasePolygon.ComputeNormals(poly); // Re-compute the poly-level normals indeedly.
                        Vector3 normal = BasePolygon.GetPolygonNormalBaseOnArea(poly);
                        if (i == 0)
                        {
                            normalA = normal;
                        }
                        else
                        {
                            normalB = normal;
                        }
                    }

                    bool hardEdge;
                    // Without a character holder, or for an organic one, every edge is soft. When
                    // maintainOldEdgeHardenState is set and the edge carries
                    // autoSmoothIngnoreFlag, its previous state is reused: wasHardEdgeA if this
                    // vertex is the edge's vertA, else wasHardEdgeB.
                    if (vertex.component.characterHolder == null || vertex.component.characterHolder.isOrganicType)
                    {
                        hardEdge = false;
                    }
                    else if (maintainOldEdgeHardenState && edge.autoSmoothIngnoreFlag)
                    {
                        if (vertex == BaseEdge.GetVertA(edge))
                        {
                            hardEdge = edge.wasHardEdgeA;
                        }
                        else
                        {
                            hardEdge = edge.wasHardEdgeB;
                        }
                    }
                    else if (thresholdAngleCos > dot0)
                    {
                        // Threshold below 0.1 degrees: every remaining two-sided edge is hard.
                        hardEdge = true;
                    }
                    else if (thresholdAngleCos < dot180)
                    {
                        // Threshold above 179.9 degrees: every remaining two-sided edge is soft.
                        hardEdge = false;
                    }
                    else
                    {
                        // Hard when the normals differ by more than the threshold angle. Example
                        // with a 30-degree threshold (cosine 0.866): faces 45 degrees apart give a
                        // dot product of 0.707 < 0.866, so the edge is hard; faces 10 degrees
                        // apart give 0.985, so it is soft; coplanar faces give 1, so it is soft.
                        hardEdge = Vector3.Dot(normalA, normalB) < thresholdAngleCos;
                    }

                    if (hardEdge)
                    {
                        hardEdges.Add(edge);
                    }
                    else
                    {
                        softEdges.Add(edge);
                    }
                }
            }

            // Saves the current selection, because both passes below overwrite edge.selected on
            // this vertex's edges.
            ArrayList oldSelectedEdges = new ArrayList();
            foreach (BaseEdge edge in edges)
            {
                if (edge.selected)
                {
                    oldSelectedEdges.Add(edge);
                }
            }

            // Pass 1 selects only the hard edges, so HardenSelectedEdges cuts the polygon fan at
            // each of them and rebuilds the smooth groups from the runs.
            foreach (BaseEdge edge in edges)
            {
                edge.selected = false;
            }

            foreach (BaseEdge edge in hardEdges)
            {
                edge.selected = true;
            }
            HardenSelectedEdges(vertex);

            // Pass 2 selects only the soft edges, so SoftenSelectedEdges merges any smooth groups
            // still split across a soft edge. Open edges stay deselected in both passes.
            foreach (BaseEdge edge in edges)
            {
                edge.selected = false;
            }

            foreach (BaseEdge edge in softEdges)
            {
                edge.selected = true;
            }
            SoftenSelectedEdges(vertex);

            // Clears both classified sets and re-selects the saved edges. Open edges were already
            // cleared above, so the selection ends as it was on entry.
            foreach (BaseEdge edge in hardEdges)
            {
                edge.selected = false;
            }

            foreach (BaseEdge edge in softEdges)
            {
                edge.selected = false;
            }

            foreach (BaseEdge edge in oldSelectedEdges)
            {
                edge.selected = true;
            }

            // Components without a holder are treated like organic ones, as above.
            if (updateSymmetryVertexRequired && vertex.component.characterHolder != null && !vertex.component.characterHolder.isOrganicType)
            {
                // Mirroring runs after this vertex's groups are final, because
                // SetSmoothingGroupOnSymmetryVertex copies them.
                SetSmoothingGroupOnSymmetryVertex(vertex);
            }
        }
        /// <summary>
        /// Copies the smooth-group split of a non-center vertex onto its mirrored partner. For each
        /// smooth group of this vertex, every polygon is mapped to its mirror polygon, and the
        /// mapped polygons that surround the partner and are not yet taken form a new group.
        /// Partner polygons left unmatched keep their old grouping. The partner's smooth groups are
        /// then replaced and its attaching split rebuilt. Nothing happens without a symmetry axis,
        /// for a center vertex, or when no partner is found.
        /// </summary>
        public static void SetSmoothingGroupOnSymmetryVertex(BaseVertex vertex)
        {
            if (vertex.component.symmetryAxis > -1 && !vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter)
            {
                BaseVertex symmetricalVert = GetSymmetricalVertex(vertex);
                if (symmetricalVert != null)
                {
                    // The partner's polygon set; mapped polygons outside it are ignored.
                    ArrayList allPolys = GetAllPolysFromSmoothGroups(symmetricalVert);

                    ArrayList handledPolys = new ArrayList();
                    // Snapshot of the partner's current groups as lists. Matched polygons are
                    // removed from them, so only the unmatched remainder is carried over at the
                    // end.
                    ArrayList[] currSVGPolys = new ArrayList[symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].numSmoothGroups];
                    for (int i = 0; i < currSVGPolys.Length; i++)
                    {
                        if (i == 0)
                        {
                            currSVGPolys[i] = VertexSmoothGroup.GetPolyList(symmetricalVert.component, ref symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].smoothGroup0);
                        }
                        else
                        {
                            currSVGPolys[i] = VertexSmoothGroup.GetPolyList(symmetricalVert.component, ref symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                        }
                    }

                    ArrayList newSVGs = new ArrayList();
                    for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                    {
                        ArrayList newSVGPolys = new ArrayList();

                        BasePolygon[] vertPolys;
                        if (i == 0)
                        {
                            vertPolys = VertexSmoothGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0);
                        }
                        else
                        {
                            vertPolys = VertexSmoothGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                        }

                        foreach (BasePolygon polyA in vertPolys)
                        {
                            // When GetSymmetricalPolygon gives null but the polygon itself also
                            // surrounds the partner, as a polygon spanning the mirror plane can,
                            // the polygon maps to itself.
                            BasePolygon polyB = BasePolygon.GetSymmetricalPolygon(polyA);
                            
                            if (polyB == null && allPolys.Contains(polyA))
                            {
                                polyB = polyA;
                            }
                            // handledPolys keeps a partner polygon from entering two new groups
                            // when two source polygons map to it.
                            if (polyB != null && allPolys.Contains(polyB) && !handledPolys.Contains(polyB))
                            {
                                handledPolys.Add(polyB);
                                newSVGPolys.Add(polyB);

                                // Remove it from old polys
                                foreach (ArrayList polys in currSVGPolys)
                                {
                                    polys.Remove(polyB);
                                }
                            }
                        }

                        // Empty results do not become groups, so the partner can end with fewer
                        // groups than this vertex has.
                        if (newSVGPolys.Count > 0)
                        {
                            VertexSmoothGroup vsg = new VertexSmoothGroup();
                            VertexSmoothGroup.AssignPolys(ref vsg, newSVGPolys);
                            newSVGs.Add(vsg);
                        }
                    }

                    // Each non-empty remainder is written back into the partner's original group
                    // slot and then added after the mirrored groups, keeping its old grouping.
                    for (int i = 0; i < symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].numSmoothGroups; i++)
                    {
                        if (currSVGPolys[i].Count > 0)
                        {
                            if (i == 0)
                            {
                                VertexSmoothGroup.AssignPolys(ref symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].smoothGroup0, currSVGPolys[i]);
                                newSVGs.Add(symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].smoothGroup0);
                            }
                            else
                            {
                                VertexSmoothGroup.AssignPolys(ref symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].smoothGroupsExtended[i - 1], currSVGPolys[i]);
                                newSVGs.Add(symmetricalVert.component.ar_VertexSmoothGroupInfos[symmetricalVert.vertexIndexInArray].smoothGroupsExtended[i - 1]);
                            }
                        }
                    }

                    // AssignSmoothGroups replaces the partner's groups with the mirrored ones
                    // followed by the remainders. The attaching split is rebuilt afterwards,
                    // because the smooth-group indices it stores now refer to the new numbering.
                    AssignSmoothGroups(symmetricalVert, newSVGs);

                    AssignAttachingSmoothGroup(symmetricalVert);

                }
            }
        }
        #endregion

        #region blending weight function
        /// <summary>
        /// Normalize sum of blending weights to 1.0 -- obselete
        /// </summary>
        public static void NormalizeBlendingWeights_Obselete(BaseVertex vertex)
        {
            // Variant normalization loop. When the reciprocal of the sum is finite, each weight is
            // divided by the sum; otherwise all weights become 1/n. Any weight that becomes
            // infinite or NaN after division is set to 0, and the whole pass repeats on the
            // updated weights. Example: [2,1,1] sums to 4 and becomes [0.5,0.25,0.25] in one pass;
            // [0,0,0] has sum 0 and becomes [1/3,1/3,1/3]. blendingWeights must be non-null
            // whenever blendingFrameIndices is non-empty.
            if (vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices != null && vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length > 0)
            {
                if (vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length > 0)
                {
                    bool needBlendingWeightReAssignment;
                    do
                    {
                        needBlendingWeightReAssignment = false;

                        float sum = 0.0f;
                        foreach (float weight in vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights)
                        {
                            sum += weight;
                        }

                        if (sum != 0.0f && !float.IsNaN(1.0f / sum) && !float.IsInfinity(1.0f / sum))
                        {
                            for (int i = 0; i < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length; i++)
                            {
                                vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] /= sum;
                                if (float.IsInfinity(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i]) || float.IsNaN(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i]))
                                {
                                    vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] = 0.0f;
                                    needBlendingWeightReAssignment = true;
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length; i++)
                            {
                                vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] = 1.0f / vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length;
                            }
                        }
                    } while (needBlendingWeightReAssignment);
                }
                else
                {
                    vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices = null;
                    vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights = null;
                }
            }
        }
        /// <summary>
        /// Rescales the weights of a linked vertex so they sum to 1. Each weight is divided by the
        /// sum; if any quotient is infinite or NaN, all weights become 1/n instead. A final check
        /// also falls back to 1/n when the new sum is off 1 by more than 0.0001. Example: [0.6,0.2]
        /// sums to 0.8 and becomes [0.75,0.25]; [0,0] gives 0/0 = NaN and becomes [0.5,0.5]; [1,-1]
        /// gives 1/0 = infinity and becomes [0.5,0.5]. Negative weights with a finite non-zero sum,
        /// such as [2,-1], pass through unchanged.
        /// </summary>
        public static void NormalizeBlendingWeights(BaseVertex vertex)
        {
            if (vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices != null && vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length > 0)
            {
                if (vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length > 0)
                {
                    bool isValid = true;

                    float sum = 0.0f;
                    foreach (float weight in vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights)
                    {
                        sum += weight;
                    }

                    for (int i = 0; i < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length; i++)
                    {
                        // The loop stops at the first invalid quotient and leaves later weights
                        // undivided, but the fallback below then overwrites every weight.
                        vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] /= sum;
                        if (float.IsInfinity(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i]) || float.IsNaN(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i]))
                        {
                            isValid = false;
                            break;
                        }
                    }

                    if (!isValid)
                    {
                        for (int i = 0; i < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length; i++)
                        {
                            vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] = 1.0f / vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length;
                        }
                    }

                    // The weights are summed again; if the total differs from 1 by more than
                    // 0.0001, equal weights are used.
                    sum = 0.0f;
                    foreach (float weight in vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights)
                    {
                        sum += weight;
                    }
                    if (Math.Abs(1.0f - sum) > 0.0001f)
                    {
                        for (int i = 0; i < vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length; i++)
                        {
                            vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights[i] = 1.0f / vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length;
                        }
                    }
                }
                else
                {
                    vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices = null;
                    vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights = null;
                }
            }
        }
        #endregion

        #region computing function
        /// <summary>
        /// Transforms the stored local position as a point (translation included) by the frame's
        /// combined matrix. It reads the component arrays directly, so the vertex must be linked.
        /// ComputeWorldPosition also handles isolated vertices and a missing frame, and it uses
        /// CombinedTransformationMatrix rather than combined.
        /// </summary>
        public static SlimDX.Vector3 GetWorldPosition(BaseVertex vertex)
        {
            return SlimDX.Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, vertex.component.frame.combined);
        }
        /// <summary>
        /// For a vertex found in the component's vertex array, projPt is its world position, and
        /// projDir is the average normal of all surrounding polygons transformed as a direction (no
        /// translation). projDir is not normalized afterwards, so a scaling frame changes its
        /// length. Any other vertex gets zero for both outputs.
        /// </summary>
        public static void GetRetopProjectInfo(BaseVertex vertex, out SlimDX.Vector3 projPt, out SlimDX.Vector3 projDir)
        {
            if (ContainedInComponent(vertex))
            {
                projPt = SlimDX.Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, vertex.component.frame.combined);
                projDir = SlimDX.Vector3.TransformNormal(GetAverageNormal(vertex, false), vertex.component.frame.CombinedTransformationMatrix);
            }
            else
            {
                projPt = SlimDX.Vector3.Zero;
                projDir = SlimDX.Vector3.Zero;
            }
        }
        /// <summary>
        /// Returns the polygon's border-averaged normal together with the polygon's corner angle at
        /// this vertex, measured between the edges to its previous and next vertex in the polygon's
        /// vertex order. The neighbours wrap around: for a four-vertex polygon and i = 0, the
        /// previous index is (4 + 0 - 1) % 4 = 3 and the next is 1. If the vertex is not one of the
        /// polygon's vertices, angle stays 0. The transform-vector code uses the angle as a
        /// per-polygon weight.
        /// </summary>
        public static void GetPolygonNormalAtVertex(BaseVertex vertex, BasePolygon poly, out SlimDX.Vector3 normal, out float angle)
        {
            normal = BasePolygon.GetAverageNormalBaseOnBorder(poly);
            angle = 0.0f;

            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
            for (int i = 0; i < verts.Length; i++)
            {
                if (verts[i] == vertex)
                {
                    BaseVertex vPre = verts[(verts.Length + i - 1) % verts.Length];
                    BaseVertex vNext = verts[(i + 1) % verts.Length];

                    SlimDX.Vector3 toPrevVertex = vPre.component.ar_VertexGeometryInfos[vPre.vertexIndexInArray].vPos_XXX - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                    SlimDX.Vector3 toNextVertex = vNext.component.ar_VertexGeometryInfos[vNext.vertexIndexInArray].vPos_XXX - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                    angle = My3DUtil.GetAngleBetweenTwoVectors(toNextVertex, toPrevVertex);

                    break;
                }
            }
        }
        /// <summary>
        /// Sums the border-averaged normal of every polygon in every smooth group of the vertex and
        /// normalizes the total. Polygon indices come from the inline slots poly0..poly7 of each
        /// group and from polysExtended[j - 8] beyond eight, the same layout as the edge slots.
        /// </summary>
        public static SlimDX.Vector3 ComputeAverageNormalFromAllPolys(BaseVertex vertex)
        {
            BaseComponent component = vertex.component;
            SlimDX.Vector3 normal = SlimDX.Vector3.Zero;
            for (int i = 0; i < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
            {
                if (i == 0)
                {
                    for (int j = 0; j < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.numPolys; j++)
                    {
                        int polyIndex = -1;
                        switch (j)
                        {
                            case 0:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly0;
                                    break;
                                }
                            case 1:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly1;
                                    break;
                                }
                            case 2:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly2;
                                    break;
                                }
                            case 3:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly3;
                                    break;
                                }
                            case 4:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly4;
                                    break;
                                }
                            case 5:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly5;
                                    break;
                                }
                            case 6:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly6;
                                    break;
                                }
                            case 7:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.poly7;
                                    break;
                                }
                            default:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.polysExtended[j - 8];
                                    break;
                                }
                        }

                        normal += BasePolygon.GetAverageNormalBaseOnBorder(component, polyIndex);
                    }
                }
                else
                {
                    for (int j = 0; j < component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].numPolys; j++)
                    {
                        int polyIndex = -1;
                        switch (j)
                        {
                            case 0:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly0;
                                    break;
                                }
                            case 1:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly1;
                                    break;
                                }
                            case 2:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly2;
                                    break;
                                }
                            case 3:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly3;
                                    break;
                                }
                            case 4:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly4;
                                    break;
                                }
                            case 5:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly5;
                                    break;
                                }
                            case 6:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly6;
                                    break;
                                }
                            case 7:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].poly7;
                                    break;
                                }
                            default:
                                {
                                    polyIndex = component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1].polysExtended[j - 8];
                                    break;
                                }
                        }

                        normal += BasePolygon.GetAverageNormalBaseOnBorder(component, polyIndex);
                    }
                }
            }

            return My3DUtil.NormalizeVector3(normal);
        }

        /// <summary>
        /// Largest angle between the corner normals of any two surrounding polygons at this vertex.
        /// Each polygon's normal is the cross product of the edge to the next vertex with the edge
        /// to the previous vertex, normalized, and a degenerate result is zeroed. The smallest
        /// pairwise dot product is turned back into an angle by Geometry.DotToAngle. Fewer than two
        /// polygons give 0. A zero normal has dot product 0 with everything, so it reads as a right
        /// angle.
        /// </summary>
        public static float GetMaxNormalAngle(BaseVertex vertex)
        {
            ArrayList polys = GetAllPolysFromEdges(vertex);

            Vector3[] polyNormals = new Vector3[polys.Count];
            for (int i = 0; i < polys.Count; i++)
            {
                BasePolygon poly = (BasePolygon)polys[i];
                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                for (int j = 0; j < verts.Length; j++)
                {
                    if (verts[j] == vertex)
                    {
                        int j_pre = j - 1;
                        if (j_pre < 0)
                        {
                            j_pre += verts.Length;
                        }
                        // Wrap-around neighbours: j = 0 takes the last vertex as previous, and the
                        // final vertex takes vertex 0 as next.
                        int j_nex = (j + 1) % verts.Length;

                        Vector3 V1 = poly.component.ar_VertexGeometryInfos[verts[j_nex].vertexIndexInArray].vPos_XXX - poly.component.ar_VertexGeometryInfos[verts[j].vertexIndexInArray].vPos_XXX;
                        Vector3 V2 = poly.component.ar_VertexGeometryInfos[verts[j_pre].vertexIndexInArray].vPos_XXX - poly.component.ar_VertexGeometryInfos[verts[j].vertexIndexInArray].vPos_XXX;
                        Vector3 n = SlimDX.Vector3.Cross(V1, V2);
                        n.Normalize();
                        // The length is checked after Normalize; a result off unit length by more
                        // than 0.1, as from parallel or zero-length corner edges, is replaced by
                        // zero.
                        if (Math.Abs(1.0f - n.Length()) > 0.1f)
                        {
                            n = Vector3.Zero;
                        }

                        polyNormals[i] = n;
                        break;
                    }
                }
            }

            if (polyNormals.Length > 1)
            {
                float dotMin = float.MaxValue;
                for (int i = 0; i < polyNormals.Length; i++)
                {
                    for (int j = i + 1; j < polyNormals.Length; j++)
                    {
                        float dot = SlimDX.Vector3.Dot(polyNormals[i], polyNormals[j]);
                        if (dotMin > dot)
                        {
                            dotMin = dot;
                        }
                    }
                }

                return (float)Geometry.DotToAngle(dotMin);
            }
            else
            {
                return 0.0f;
            }
        }

        /// <summary>
        /// Border-averaged normal of the surrounding polygons found through the edges, optionally
        /// only the selected ones. Each polygon adds its border normal once, and the sum is
        /// normalized. When selectedPolysOnly leaves nothing, the result is the zero vector.
        /// </summary>
        public static SlimDX.Vector3 GetAverageNormal(BaseVertex vertex, bool selectedPolysOnly)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            ArrayList polys = GetAllPolysFromEdges(vertex);
            ArrayList selectedPolys = new ArrayList();
            foreach (BasePolygon poly in polys)
            {
                if (!selectedPolysOnly || poly.selected)
                {
                    selectedPolys.Add(poly);
                }
            }

            retVal = GetAverageNormal(vertex, selectedPolys);

            return retVal;
        }
        /// <summary>
        /// Averages within each smooth group first and then across groups, so each smooth group
        /// weighs the same however many polygons it has. Only polygons that are in both polys and a
        /// smooth group count. Example: a group of three polygons facing +Y and a group of one
        /// facing +X give group normals (0,1,0) and (1,0,0), and the result (0.707,0.707,0) rather
        /// than one leaning toward +Y. An empty polys list, or one sharing nothing with the smooth
        /// groups, returns zero.
        /// </summary>
        public static SlimDX.Vector3 GetAverageNormal_UseSmoothGroup(BaseVertex vertex, ArrayList polys)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            if (polys.Count > 0)
            {
                ArrayList polyGroups = GetPolyGroupsFromSmoothGroups(vertex);
                ArrayList connectedPolyGroups = new ArrayList();
                foreach (ArrayList poysByVSG in polyGroups)
                {
                    ArrayList connectedPolyGroup = new ArrayList();
                    foreach (BasePolygon poly in poysByVSG)
                    {
                        if (polys.Contains(poly))
                        {
                            connectedPolyGroup.Add(poly);
                        }
                    }
                    if (connectedPolyGroup.Count > 0)
                    {
                        connectedPolyGroups.Add(connectedPolyGroup);
                    }
                }

                if (connectedPolyGroups.Count > 0)
                {
                    foreach (ArrayList connectedPolyGroup in connectedPolyGroups)
                    {
                        SlimDX.Vector3 vNormal = SlimDX.Vector3.Zero;
                        for (int i = 0; i < connectedPolyGroup.Count; i++)
                        {
                            BasePolygon poly = (BasePolygon)connectedPolyGroup[i];
                            SlimDX.Vector3 borderAvgNormal = BasePolygon.GetAverageNormalBaseOnBorder(poly);
                            vNormal += borderAvgNormal;
                        }

                        vNormal = My3DUtil.NormalizeVector3(vNormal);
                        retVal += vNormal;
                    }
                    retVal = My3DUtil.NormalizeVector3(retVal);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Normalized sum of the border normals of the given polygons; an empty list returns zero.
        /// </summary>
        public static SlimDX.Vector3 GetAverageNormal(BaseVertex vertex, ArrayList polys)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            if (polys.Count > 0)
            {
                for (int i = 0; i < polys.Count; i++)
                {
                    BasePolygon poly = (BasePolygon)polys[i];
                    SlimDX.Vector3 vNormal = BasePolygon.GetAverageNormalBaseOnBorder(poly);
                    retVal += vNormal;
                }

                retVal = My3DUtil.NormalizeVector3(retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Builds the polygon list like GetAverageNormal (all neighbours found through the edges,
        /// or only the selected ones) and hands it to GetTransformVector, which uses the
        /// smooth-group based solver.
        /// </summary>
        public static SlimDX.Vector3 GetTransformVector(BaseVertex vertex, bool selectedPolysOnly)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            ArrayList polys = GetAllPolysFromEdges(vertex);
            ArrayList selectedPolys = new ArrayList();
            foreach (BasePolygon poly in polys)
            {
                if (!selectedPolysOnly || poly.selected)
                {
                    selectedPolys.Add(poly);
                }
            }

            retVal = GetTransformVector(vertex, selectedPolys);

            return retVal;
        }


        /// <summary>
        /// Delegates to GetTransformVector_UseSmoothGroup. The result is an offset whose length can
        /// exceed 1, not a unit normal.
        /// </summary>
        public static SlimDX.Vector3 GetTransformVector(BaseVertex vertex, ArrayList polys)
        {
            SlimDX.Vector3 smoothGroupTransform = GetTransformVector_UseSmoothGroup(vertex, polys);
            return smoothGroupTransform;
        }
        /// <summary>
        /// Computes an offset for moving the vertex. It looks for a vector with dot product about 1
        /// against each distinct face direction around the vertex, so that moving along it shifts
        /// each surrounding face plane by about the same distance. Each polygon in polys that
        /// belongs to a smooth group yields its border normal scaled by its corner angle. With a
        /// single vector, the result is that normal, normalized. With several, nearby directions
        /// are clustered, and the method then tries an exact three-plane solution, a pairwise
        /// four-plane solution, a three-representative solution, and finally a stretched mean.
        /// </summary>
        public static SlimDX.Vector3 GetTransformVector_UseSmoothGroup(BaseVertex vertex, ArrayList polys)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;
            if (polys.Count > 0)
            {
                // Intersects polys with each smooth group. Groups sharing no polygon with polys
                // are dropped, so connectedPolyGroups can be shorter than the group list.
                ArrayList polyGroups = GetPolyGroupsFromSmoothGroups(vertex);
                ArrayList connectedPolyGroups = new ArrayList();
                foreach (ArrayList poysByVSG in polyGroups)
                {
                    ArrayList connectedPolyGroup = new ArrayList();
                    foreach (BasePolygon poly in poysByVSG)
                    {
                        if (polys.Contains(poly))
                        {
                            connectedPolyGroup.Add(poly);
                        }
                    }
                    if (connectedPolyGroup.Count > 0)
                    {
                        connectedPolyGroups.Add(connectedPolyGroup);
                    }
                }

                if (connectedPolyGroups.Count > 0)
                {
                    ArrayList individualPolyNormals = new ArrayList();
                    ArrayList meshNormalMagnitudes = new ArrayList();

                    bool needSumup = false;
                    foreach (ArrayList connectedPolyGroup in connectedPolyGroups)
                    {
                        SlimDX.Vector3 vNormal = SlimDX.Vector3.Zero;
                        float vMagnitude = 0.0f;

                        for (int i = 0; i < connectedPolyGroup.Count; i++)
                        {
                            BasePolygon poly = (BasePolygon)connectedPolyGroup[i];
                            SlimDX.Vector3 vDir;
                            float mag;
                            // Each polygon's border normal is scaled by its corner angle at the
                            // vertex, so a wide corner pulls harder than a sliver; a 90-degree
                            // quad corner weighs three times a 30-degree triangle corner. The
                            // scaled vector and the angle are kept at the same position in
                            // individualPolyNormals and meshNormalMagnitudes.
                            GetPolygonNormalAtVertex(vertex, poly, out vDir, out mag);
                            vDir *= mag;
                            if (needSumup)
                            {
                                vNormal += vDir;
                                vMagnitude += mag;
                            }
                            else
                            {
                                retVal += vDir;
                                individualPolyNormals.Add(vDir);
                                meshNormalMagnitudes.Add(mag);
                            }
                        }

                        if (needSumup)
                        {
                            vNormal = My3DUtil.NormalizeVector3(vNormal);
                            retVal += vNormal;

                            individualPolyNormals.Add(vNormal);
                            meshNormalMagnitudes.Add(vMagnitude);
                        }
                    }

                    // Angle-weighted average direction of unit length. It is the answer when there
                    // is only one candidate, and the reference direction for the choices below.
                    retVal = My3DUtil.NormalizeVector3(retVal);

                    if (individualPolyNormals.Count > 1)
                    {
                        #region try to find 2 normals to represent the transform vector
                        bool succeedFlag = false;

                        // Clustering runs only with three or more candidates. It flood-fills: take
                        // the first unclustered normal, then repeatedly add every unclustered
                        // normal within 15 degrees of any newly added member, until none joins,
                        // and then start the next cluster. Each cluster is replaced by the
                        // normalized sum of its members and the sum of their angles. Example:
                        // in-plane directions at 0, 10, 22 and 90 degrees form {0,10,22} by
                        // chaining (22 lies within 15 of 10) and {90}.
                        if (individualPolyNormals.Count > 2)
                        {
                            #region first attempt: cavity clustering
                            float cavityClusterCosAngle = Geometry.DegreeToRadian(15.0f);
                            ArrayList cavityCluster = new ArrayList();
                            bool[] normalClusterred = new bool[individualPolyNormals.Count];
                            while (true)
                            {
                                ArrayList normalCluster = new ArrayList();
                                ArrayList normalContainers = new ArrayList();
                                int normalHead = -1;
                                for (int i = 0; i < individualPolyNormals.Count; i++)
                                {
                                    if (!normalClusterred[i])
                                    {
                                        normalHead = i;
                                        normalContainers.Add(normalHead);
                                        normalClusterred[i] = true;
                                        break;
                                    }
                                }

                                if (normalContainers.Count == 0)
                                {
                                    break;
                                }

                                cavityCluster.Add(normalCluster);
                                while (normalContainers.Count > 0)
                                {
                                    foreach (int containerIndex in normalContainers)
                                    {
                                        normalCluster.Add(containerIndex);
                                    }

                                    ArrayList newContainers = new ArrayList();
                                    foreach (int containerIndex in normalContainers)
                                    {
                                        SlimDX.Vector3 normalContainer = (SlimDX.Vector3)individualPolyNormals[containerIndex];

                                        for (int j = 0; j < individualPolyNormals.Count; j++)
                                        {
                                            // Angles are measured between the stored vectors,
                                            // which are normals scaled by corner angles, so only
                                            // their directions matter here.
                                            if (!normalClusterred[j] && My3DUtil.GetAngleBetweenTwoVectors((SlimDX.Vector3)individualPolyNormals[j], normalContainer) < cavityClusterCosAngle)
                                            {
                                                newContainers.Add(j);
                                                normalClusterred[j] = true;
                                            }
                                        }
                                    }
                                    normalContainers = newContainers;
                                }
                            }

                            // Summing the scaled members before normalizing lets a wider corner
                            // pull the cluster direction harder. The cluster's weight is the total
                            // corner angle of its members.
                            ArrayList individualPolyNormals_tmp = new ArrayList();
                            ArrayList meshNormalMagnitudes_tmp = new ArrayList();
                            foreach (ArrayList normalCluster in cavityCluster)
                            {
                                SlimDX.Vector3 clusteredTransform = SlimDX.Vector3.Zero;
                                float clusteredMagnitude = 0.0f;
                                foreach (int normalIndex in normalCluster)
                                {
                                    clusteredTransform += ((SlimDX.Vector3)individualPolyNormals[normalIndex]);
                                    clusteredMagnitude += (float)meshNormalMagnitudes[normalIndex];
                                }

                                clusteredTransform = My3DUtil.NormalizeVector3(clusteredTransform);
                                individualPolyNormals_tmp.Add(clusteredTransform);
                                meshNormalMagnitudes_tmp.Add(clusteredMagnitude);
                            }

                            individualPolyNormals = individualPolyNormals_tmp;
                            meshNormalMagnitudes = meshNormalMagnitudes_tmp;
                            #endregion
                        }

                        #region deal with three and four
                        // Exactly three directions after clustering: solve for the vector with dot
                        // product 1 against each of them (GetTransformVector_3Normals). A zero
                        // result marks a near-singular system, and the later attempts are tried.
                        if (individualPolyNormals.Count == 3)
                        {
                            SlimDX.Vector3 normalA = (SlimDX.Vector3)individualPolyNormals[0];
                            SlimDX.Vector3 normalB = (SlimDX.Vector3)individualPolyNormals[1];
                            SlimDX.Vector3 normalC = (SlimDX.Vector3)individualPolyNormals[2];

                            SlimDX.Vector3 trans = GetTransformVector_3Normals(normalA, normalB, normalC);
                            if (trans != SlimDX.Vector3.Zero)
                            {
                                retVal = trans;
                                succeedFlag = true;
                            }
                        }
                        else if (individualPolyNormals.Count == 4)
                        {
                            // Four directions. The first is paired with the one whose dot product
                            // with the mean is closest to its own, and the cross product of that
                            // pair is used to find a direction dirCross1 that splits the four into
                            // two pairs.
                            SlimDX.Vector3 avgNormal = SlimDX.Vector3.Zero;
                            foreach (SlimDX.Vector3 normal in individualPolyNormals)
                            {
                                avgNormal += normal;
                            }
                            avgNormal *= 1.0f / individualPolyNormals.Count;

                            // Find the normal whose dot with the average normal is closest to the one of the first normal
                            SlimDX.Vector3 dir1 = (SlimDX.Vector3)individualPolyNormals[0];
                            SlimDX.Vector3 dir2 = SlimDX.Vector3.Zero;
                            int dir2Index = -1;
                            float dotAvgNormal = SlimDX.Vector3.Dot(dir1, avgNormal);
                            float dotMin = float.MaxValue;
                            for (int i = 1; i < 4; i++)
                            {
                                SlimDX.Vector3 vTst = (SlimDX.Vector3)individualPolyNormals[i];
                                float dif = Math.Abs(SlimDX.Vector3.Dot(vTst, avgNormal) - dotAvgNormal);
                                if (dif < dotMin)
                                {
                                    dotMin = dif;
                                    dir2 = vTst;
                                    dir2Index = i;
                                }
                            }

                            if (dir2 != SlimDX.Vector3.Zero)
                            {
                                // If the pair's cross product lies within snapRangeAngleRadian of
                                // the mean, the split is rejected. Otherwise dirCross1, the
                                // normalized cross of dirCross with the mean, lies across the mean
                                // and separates the directions by the sign of their dot product
                                // with it.
                                SlimDX.Vector3 dirCross = SlimDX.Vector3.Cross(dir1, dir2);
                                if (My3DUtil.GetAngleBetweenTwoVectors(dirCross, avgNormal) > My3DUtil.snapRangeAngleRadian)
                                {
                                    SlimDX.Vector3 dirCross1 = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(dirCross, avgNormal));
                                    if (dirCross1 != SlimDX.Vector3.Zero)
                                    {
                                        SlimDX.Vector3 v1 = SlimDX.Vector3.Zero;
                                        SlimDX.Vector3 v2 = SlimDX.Vector3.Zero;
                                        SlimDX.Vector3 v3 = SlimDX.Vector3.Zero;
                                        SlimDX.Vector3 v4 = SlimDX.Vector3.Zero;
                                        foreach (SlimDX.Vector3 n in individualPolyNormals)
                                        {
                                            // Directions with a negative dot product fill v1 and
                                            // then v2, positive ones fill v3 and then v4. A third
                                            // direction on one side overwrites v2 or v4, and a dot
                                            // product of exactly 0 places nothing.
                                            float dot = SlimDX.Vector3.Dot(n, dirCross1);
                                            if (dot < 0)
                                            {
                                                if (v1 == SlimDX.Vector3.Zero)
                                                {
                                                    v1 = n;
                                                }
                                                else
                                                {
                                                    v2 = n;
                                                }
                                            }
                                            else if (dot > 0)
                                            {
                                                if (v3 == SlimDX.Vector3.Zero)
                                                {
                                                    v3 = n;
                                                }
                                                else
                                                {
                                                    v4 = n;
                                                }
                                            }
                                        }

                                        // If the sign split did not fill all four slots, the
                                        // pairing falls back to the first direction with the first
                                        // remaining one, and dir2 with the last remaining one.
                                        if (v1 == SlimDX.Vector3.Zero || v2 == SlimDX.Vector3.Zero || v3 == SlimDX.Vector3.Zero || v4 == SlimDX.Vector3.Zero)
                                        {
                                            v1 = dir1;
                                            v2 = SlimDX.Vector3.Zero;
                                            v3 = dir2;
                                            v4 = SlimDX.Vector3.Zero;
                                            for (int i = 1; i < individualPolyNormals.Count; i++)
                                            {
                                                if (i != dir2Index)
                                                {
                                                    if (v2 == SlimDX.Vector3.Zero)
                                                    {
                                                        v2 = (SlimDX.Vector3)individualPolyNormals[i];
                                                    }
                                                    else
                                                    {
                                                        v4 = (SlimDX.Vector3)individualPolyNormals[i];
                                                    }
                                                }
                                            }
                                        }

                                        if (v1 != SlimDX.Vector3.Zero && v2 != SlimDX.Vector3.Zero && v3 != SlimDX.Vector3.Zero && v4 != SlimDX.Vector3.Zero)
                                        {
                                            // All four are rotated by the inverse into the frame
                                            // whose X axis is tied to dirCross1. There each pair
                                            // is solved in the YZ plane only, and their X
                                            // components are ignored.
                                            SlimDX.Matrix matTrans = My3DUtil.BuildMatrixFromXAxis(dirCross1);
                                            SlimDX.Matrix matInv = SlimDX.Matrix.Invert(matTrans);
                                            v1 = SlimDX.Vector3.TransformNormal(v1, matInv);
                                            v2 = SlimDX.Vector3.TransformNormal(v2, matInv);
                                            v3 = SlimDX.Vector3.TransformNormal(v3, matInv);
                                            v4 = SlimDX.Vector3.TransformNormal(v4, matInv);

                                            SlimDX.Vector3 vComputed1 = SlimDX.Vector3.Zero;
                                            SlimDX.Vector3 vComputed2 = SlimDX.Vector3.Zero;
                                            for (int i = 0; i < 2; i++)
                                            {
                                                SlimDX.Vector3 va;
                                                SlimDX.Vector3 vb;
                                                if (i == 0)
                                                {
                                                    va = v1;
                                                    vb = v2;
                                                }
                                                else
                                                {
                                                    va = v3;
                                                    vb = v4;
                                                }
                                                // Solves y*a + z*b = 1 for both vectors of the pair,
                                                // where a and b are each vector's Y and Z
                                                // components, by Cramer's rule: X = (b2 - b1)/(a1 b2
                                                // - a2 b1) and Y = (a1 - a2)/(a1 b2 - a2 b1), with
                                                // the code writing the second with both signs
                                                // flipped. Example: va = (.,1,0) and vb = (.,0,1)
                                                // give X = 1 and Y = 1, the vector (0,1,1), whose
                                                // dot product with both is 1.
                                                float a1 = va.Y;
                                                float b1 = va.Z;
                                                float c1 = 1.0f;
                                                float a2 = vb.Y;
                                                float b2 = vb.Z;
                                                float c2 = 1.0f;
                                                float a3 = 0.0f;

                                                float A1 = c1 * b2 - c2 * b1;
                                                float B1 = a1 * b2 - a2 * b1;
                                                float C1 = c1 * a2 - c2 * a1;
                                                float D1 = b1 * a2 - b2 * a1;
                                                // The solution is accepted only while each
                                                // coordinate stays below 100 in magnitude. This also
                                                // rejects a zero determinant without dividing by it,
                                                // since |A1| < 0 cannot hold. A rejected pair leaves
                                                // its vComputed at zero.
                                                if (Math.Abs(A1) < Math.Abs(100 * B1) && Math.Abs(C1) < Math.Abs(100 * D1))
                                                {
                                                    float X = A1 / B1;
                                                    float Y = C1 / D1;
                                                    if (i == 0)
                                                    {
                                                        vComputed1 = new SlimDX.Vector3(a3, X, Y);
                                                    }
                                                    else
                                                    {
                                                        vComputed2 = new SlimDX.Vector3(a3, X, Y);
                                                    }
                                                }
                                            }

                                            // Two different results are only accepted when both partner normals lie close to the dividing plane
                                            if (My3DUtil.GetAngleBetweenTwoVectors(vComputed1, vComputed2) > Geometry.DegreeToRadian(0.1f))
                                            {
                                                if (!(Math.Abs(v2.X) < 0.05f) || !(Math.Abs(v4.X) < 0.05f))
                                                {
                                                    vComputed1 = SlimDX.Vector3.Zero;
                                                    vComputed2 = SlimDX.Vector3.Zero;
                                                }
                                            }

                                            // Both pair solutions must exist. They are mapped back
                                            // through matTrans and averaged.
                                            if (vComputed1 != SlimDX.Vector3.Zero && vComputed2 != SlimDX.Vector3.Zero)
                                            {
                                                vComputed1 = SlimDX.Vector3.TransformNormal(vComputed1, matTrans);
                                                vComputed2 = SlimDX.Vector3.TransformNormal(vComputed2, matTrans);
                                                retVal = 0.5f * (vComputed1 + vComputed2);
                                                succeedFlag = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region All specific cases other than 3 and 4.
                        // Reached when no exact solution was accepted and more than three
                        // directions remain, as with four that failed or five and more. Three
                        // representative normals are chosen and passed to
                        // GetTransformVector_3Normals.
                        if (!succeedFlag && individualPolyNormals.Count > 3)
                        {
                            // Main normal: the one with the largest magnitude
                            SlimDX.Vector3 normalMain = SlimDX.Vector3.Zero;
                            int mainIndex = -1;
                            float magnitudeMax = float.MinValue;
                            float angleMain = float.MinValue;
                            for (int i = 0; i < individualPolyNormals.Count; i++)
                            {
                                SlimDX.Vector3 normal = (SlimDX.Vector3)individualPolyNormals[i];
                                float mag = (float)meshNormalMagnitudes[i];
                                float angle = My3DUtil.GetAngleBetweenTwoVectors(normal, retVal);
                                bool replaced = false;
                                if (mainIndex != -1)
                                {
                                    // A normal whose magnitude is within 10% of magnitudeMax and
                                    // which lies farther from the average replaces the current
                                    // main one. The comparison divides by magnitudeMax, so a zero
                                    // magnitude gives infinity or NaN and no replacement happens.
                                    if (Math.Abs((mag - magnitudeMax) / magnitudeMax) < 0.1f && angle > angleMain)
                                    {
                                        normalMain = normal;
                                        mainIndex = i;
                                        angleMain = angle;
                                        replaced = true;
                                    }
                                }

                                if (!replaced && mag > magnitudeMax)
                                {
                                    normalMain = normal;
                                    mainIndex = i;
                                    magnitudeMax = mag;
                                    angleMain = angle;
                                }
                            }

                            if (mainIndex != -1)
                            {
                                // Second normal: the one farthest from the main normal, weighted by magnitude
                                SlimDX.Vector3 normalSecond = SlimDX.Vector3.Zero;
                                int secondIndex = -1;
                                SlimDX.Vector3 normalThird = SlimDX.Vector3.Zero;
                                int thirdIndex = -1;
                                float scoreMax = float.MinValue;
                                for (int i = 0; i < individualPolyNormals.Count; i++)
                                {
                                    if (i != mainIndex)
                                    {
                                        SlimDX.Vector3 normal = (SlimDX.Vector3)individualPolyNormals[i];
                                        float mag = (float)meshNormalMagnitudes[i];
                                        float score = My3DUtil.GetAngleBetweenTwoVectors(normal, normalMain) * mag;
                                        bool tied = false;
                                        if (secondIndex != -1)
                                        {
                                            // A later candidate within 10% of the best score so
                                            // far becomes the third normal instead of replacing
                                            // the second, even if its score is slightly higher.
                                            // Example: scores 1.0 then 1.05 leave 1.0 as second
                                            // and 1.05 as third, while a later 2.0 lies outside
                                            // 10%, becomes the second and clears the third. A best
                                            // score of 0 makes the ratio non-finite, so no tie is
                                            // recorded then.
                                            if (Math.Abs((score - scoreMax) / scoreMax) < 0.1f)
                                            {
                                                normalThird = normal;
                                                thirdIndex = i;
                                                tied = true;
                                            }
                                        }

                                        if (!tied && score > scoreMax)
                                        {
                                            normalSecond = normal;
                                            secondIndex = i;
                                            scoreMax = score;
                                            normalThird = SlimDX.Vector3.Zero;
                                            thirdIndex = -1;
                                        }
                                    }
                                }

                                if (secondIndex != -1)
                                {
                                    // Third normal: the one farthest from both, weighted by magnitude
                                    if (thirdIndex == -1)
                                    {
                                        // A third normal is searched only when no tie supplied
                                        // one: the candidate with the largest sum of angles to the
                                        // main and second normals, multiplied by its weight.
                                        scoreMax = float.MinValue;
                                        for (int i = 0; i < individualPolyNormals.Count; i++)
                                        {
                                            if (i != mainIndex && i != secondIndex)
                                            {
                                                SlimDX.Vector3 normal = (SlimDX.Vector3)individualPolyNormals[i];
                                                float mag = (float)meshNormalMagnitudes[i];
                                                float score = (My3DUtil.GetAngleBetweenTwoVectors(normal, normalMain) + My3DUtil.GetAngleBetweenTwoVectors(normal, normalSecond)) * mag;
                                                if (score > scoreMax)
                                                {
                                                    normalThird = normal;
                                                    thirdIndex = i;
                                                    scoreMax = score;
                                                }
                                            }
                                        }
                                    }

                                    if (thirdIndex != -1)
                                    {
                                        SlimDX.Vector3 trans = GetTransformVector_3Normals(normalMain, normalSecond, normalThird);
                                        if (trans != SlimDX.Vector3.Zero)
                                        {
                                            retVal = trans;
                                            succeedFlag = true;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region The final final attempt
                        // Final fallback: normalize each non-zero candidate, take their normalized
                        // mean, and stretch it by the average of 1/|cos| between each candidate
                        // and the mean. Example: (1,0,0) and (0,1,0) give mean (0.707,0.707,0),
                        // each cosine is 0.707, the factor is 1.414, and the result is (1,1,0),
                        // whose dot product with each input is 1. The 0.01 floor on the cosine
                        // caps each candidate's factor at 100 for directions nearly at right
                        // angles to the mean.
                        if (!succeedFlag)
                        {
                            retVal = SlimDX.Vector3.Zero;

                            // Normalize the non-zero vectors first.
                            for (int i = 0; i < individualPolyNormals.Count; i++)
                            {
                                SlimDX.Vector3 n1 = (SlimDX.Vector3)individualPolyNormals[i];
                                if (n1 != SlimDX.Vector3.Zero)
                                {
                                    individualPolyNormals[i] = My3DUtil.NormalizeVector3(n1);
                                }
                            }

                            foreach (SlimDX.Vector3 normal in individualPolyNormals)
                            {
                                retVal += normal;
                            }
                            retVal = My3DUtil.NormalizeVector3(retVal);

                            float totalWeight = 0.0f;
                            int nonZeroCount = 0;
                            for (int i = 0; i < individualPolyNormals.Count; i++)
                            {
                                SlimDX.Vector3 normal = (SlimDX.Vector3)individualPolyNormals[i];
                                if (normal != SlimDX.Vector3.Zero)
                                {
                                    float cosAngle = Math.Max(0.01f, Math.Abs(SlimDX.Vector3.Dot(normal, retVal)));

                                    totalWeight += 1.0f / cosAngle;
                                    nonZeroCount++;
                                }
                            }
                            // Zero candidates are left out of the average, so a degenerate corner
                            // does not dilute the factor.
                            if (nonZeroCount > 0)
                            {
                                retVal *= totalWeight / nonZeroCount;
                            }
                        }
                        #endregion

                        #endregion
                    }
                }
                else
                {
                    // Something went wrong?? -- This means the vertex has smooth group inconsistency!
                    retVal = SlimDX.Vector3.Zero;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Variant transform-vector method that orders the edges and polygons around the vertex
        /// with ModelUtil.OrderVertexEgesAndPolys instead of reading smooth groups. It trims the
        /// fans to runs of polygons in polys, weights each polygon's normal by its corner angle,
        /// and merges polygons across the edges with the smallest surrounding angles. It then
        /// clusters within 1 degree and applies the three-normal solve or the stretched-mean
        /// fallback.
        /// </summary>
        public static SlimDX.Vector3 GetTransformVector_UseSmoothGroup_Obselete(BaseVertex vertex, ArrayList polys)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;
            ArrayList individualPolyNormals = new ArrayList();
            if (polys.Count > 0)
            {
                ArrayList edgeGrouping;
                ArrayList polyGrouping;
                ModelUtil.OrderVertexEgesAndPolys(vertex, false, out edgeGrouping, out polyGrouping);

                // Clip unselected polygons from edge and polygon list
                if (polys.Count != GetAllPolysFromEdges(vertex).Count)
                {
                    // When polys is a strict subset of the neighbours, each fan is cut into runs
                    // of consecutive polygons that are in polys. For a closed fan (equal edge and
                    // polygon counts) the walk starts at the first polygon in polys, so a run is
                    // not split at index 0. Each run keeps its edges plus the edge that closes it.
                    ArrayList newEdgeGrouping = new ArrayList();
                    ArrayList newPolyGrouping = new ArrayList();
                    for (int i = 0; i < edgeGrouping.Count; i++)
                    {
                        ArrayList edges = (ArrayList)edgeGrouping[i];
                        ArrayList polysAttach = (ArrayList)polyGrouping[i];

                        // Find the first selected polygon and remember the index
                        int semiCycleStartIndex = 0;
                        if (edges.Count == polysAttach.Count)
                        {
                            for (int j = 0; j < edges.Count; j++)
                            {
                                BasePolygon poly = (BasePolygon)polysAttach[j];
                                if (polys.Contains(poly))
                                {
                                    semiCycleStartIndex = j;
                                    break;
                                }
                            }
                        }

                        ArrayList edgesInterConnected = new ArrayList();
                        ArrayList polysInterConnected = new ArrayList();
                        BaseEdge edgePrevious = null;

                        for (int j = 0; j < edges.Count - 1; j++)
                        {
                            int adjustedX = (j + semiCycleStartIndex) % edges.Count;
                            BasePolygon poly = (BasePolygon)polysAttach[adjustedX];
                            if (polys.Contains(poly))
                            {
                                edgesInterConnected.Add(edges[adjustedX]);
                                polysInterConnected.Add(polysAttach[adjustedX]);
                                edgePrevious = (BaseEdge)edges[(adjustedX + 1) % edges.Count];
                            }
                            else
                            {
                                if (edgesInterConnected.Count > 0)
                                {
                                    edgesInterConnected.Add(edgePrevious);

                                    newEdgeGrouping.Add(edgesInterConnected);
                                    newPolyGrouping.Add(polysInterConnected);

                                    edgesInterConnected = new ArrayList();
                                    polysInterConnected = new ArrayList();
                                }
                            }
                        }

                        if (edgesInterConnected.Count > 0)
                        {
                            if ((object)edgePrevious != edgesInterConnected[0])
                            {
                                edgesInterConnected.Add(edgePrevious);
                            }
                            newEdgeGrouping.Add(edgesInterConnected);
                            newPolyGrouping.Add(polysInterConnected);
                        }
                    }

                    edgeGrouping = newEdgeGrouping;
                    polyGrouping = newPolyGrouping;
                }

                // Compute their normals around the vertex
                ArrayList polyGroupNormals = new ArrayList();
                ArrayList polyGroupNormalMagnitudes = new ArrayList();
                int totalNumGroupedPolys = 0;
                SlimDX.Vector3 trivialNormal = SlimDX.Vector3.Zero;
                foreach (ArrayList polysAttach in polyGrouping)
                {
                    SlimDX.Vector3[] normals = new SlimDX.Vector3[polysAttach.Count];
                    polyGroupNormals.Add(normals);

                    float[] magnitudes = new float[polysAttach.Count];
                    polyGroupNormalMagnitudes.Add(magnitudes);

                    for (int j = 0; j < polysAttach.Count; j++)
                    {
                        totalNumGroupedPolys++;

                        BasePolygon poly = (BasePolygon)polysAttach[j];

                        SlimDX.Vector3 vNormal;
                        float mag;
                        GetPolygonNormalAtVertex(vertex, poly, out vNormal, out mag);
                        normals[j] = vNormal;
                        trivialNormal = vNormal;
                        magnitudes[j] = mag;
                    }
                }

                // A single polygon short-circuits: its border normal is returned without scaling.
                if (totalNumGroupedPolys == 1)
                {
                    return trivialNormal;
                }

                // Sum up the polygon angles on both sides of every edge
                ArrayList edgeAngleUnits = new ArrayList();
                ArrayList mergeFlagGroups = new ArrayList();
                for (int i = 0; i < edgeGrouping.Count; i++)
                {
                    ArrayList edgesAttach = (ArrayList)edgeGrouping[i];
                    ArrayList polysAttach = (ArrayList)polyGrouping[i];
                    float[] magnitudes = (float[])polyGroupNormalMagnitudes[i];

                    bool[] mergeFlags = new bool[edgesAttach.Count];
                    mergeFlagGroups.Add(mergeFlags);

                    // Each edge gets the sum of the corner angles of the polygons before and after
                    // it in the fan. In an open fan (fewer polygons than edges) the first and last
                    // edges have a polygon on one side only, so their sums have one term. In a
                    // closed fan the first edge also sees the last polygon.
                    for (int j = 0; j < edgesAttach.Count; j++)
                    {
                        float preFowardSize = 0.0f;
                        float nexBackwardSize = 0.0f;

                        if (j == 0)
                        {
                            nexBackwardSize = magnitudes[j];
                            if (polysAttach.Count == edgesAttach.Count)
                            {
                                preFowardSize = magnitudes[polysAttach.Count - 1];
                            }
                        }
                        else if (j == edgesAttach.Count - 1)
                        {
                            preFowardSize = magnitudes[j - 1];
                            if (polysAttach.Count == edgesAttach.Count)
                            {
                                nexBackwardSize = magnitudes[j];
                            }
                        }
                        else
                        {
                            preFowardSize = magnitudes[j - 1];
                            nexBackwardSize = magnitudes[j];
                        }

                        edgeAngleUnits.Add(new EdgeAngleUnit(i, j, preFowardSize + nexBackwardSize));
                    }
                }

                // EdgeAngleUnitSortClass orders edges by ascending angle sum, with NaN sums last.
                if (edgeAngleUnits.Count > 1)
                {
                    edgeAngleUnits.Sort(new EdgeAngleUnitSortClass());
                }

                // Mark the edges with the smallest angle sums, the polygons beside them are merged
                for (int i = 0; i < totalNumGroupedPolys - 3; i++)
                {
                    // The totalNumGroupedPolys - 3 edges with the smallest sums are marked for
                    // merging, stopping at the first NaN. For a single closed fan of N polygons
                    // and N edges this leaves three unmarked edges and so three normal groups.
                    // Example: six triangles around a vertex mark the three edges with the
                    // smallest neighbouring angles.
                    EdgeAngleUnit unit = (EdgeAngleUnit)edgeAngleUnits[i];
                    if (float.IsNaN(unit.angle))
                    {
                        break;
                    }

                    ((bool[])mergeFlagGroups[unit.group])[unit.index] = true;
                }

                for (int i = 0; i < edgeGrouping.Count; i++)
                {
                    ArrayList edges = (ArrayList)edgeGrouping[i];
                    ArrayList polysAttach = (ArrayList)polyGrouping[i];
                    SlimDX.Vector3[] normals = (SlimDX.Vector3[])polyGroupNormals[i];
                    float[] magnitudes = (float[])polyGroupNormalMagnitudes[i];
                    bool[] mergeFlags = (bool[])mergeFlagGroups[i];

                    // In a closed fan the walk starts at the first unmarked edge, so a merged run
                    // is not split at the wrap-around.
                    int startIndex = 0;
                    if (edges.Count == polysAttach.Count)
                    {
                        for (int k = 0; k < edges.Count; k++)
                        {
                            if (!mergeFlags[k])
                            {
                                startIndex = k;
                                break;
                            }
                        }
                    }

                    ArrayList normalGroups = new ArrayList();
                    ArrayList normalGroup = new ArrayList();
                    for (int k = 0; k < edges.Count; k++)
                    {
                        // An open fan has one edge more than it has polygons. Its last edge has no
                        // polygon after it and ends the walk.
                        if (k == edges.Count - 1 && edges.Count != polysAttach.Count)
                        {
                            break;
                        }

                        int edgeSlot = (k + startIndex) % edges.Count;
                        // An unmarked edge closes the current group and starts the next; across a
                        // marked edge the following polygon joins the same group.
                        if (!mergeFlags[edgeSlot] && normalGroup.Count > 0)
                        {
                            normalGroups.Add(normalGroup);
                            normalGroup = new ArrayList();
                        }

                        normalGroup.Add(new NormalPolygAngleUnit(normals[edgeSlot], magnitudes[edgeSlot]));
                    }

                    if (normalGroup.Count > 0)
                    {
                        normalGroups.Add(normalGroup);
                    }

                    // Each group's normal is the corner-angle-weighted sum of its members,
                    // normalized. The descending sort by angle only changes the order of
                    // summation.
                    foreach (ArrayList normalSubGroup in normalGroups)
                    {
                        if (normalSubGroup.Count > 1)
                        {
                            normalSubGroup.Sort(new NormalPolygAngleUnitSortClass());
                        }

                        SlimDX.Vector3 vNormal = SlimDX.Vector3.Zero;
                        foreach (NormalPolygAngleUnit unit in normalSubGroup)
                        {
                            vNormal += unit.normal * unit.polyAngle;
                        }

                        vNormal = My3DUtil.NormalizeVector3(vNormal);
                        individualPolyNormals.Add(vNormal);
                    }
                }
            }

            if (individualPolyNormals.Count > 0)
            {
                if (individualPolyNormals.Count > 1)
                {
                    bool succeedFlag = false;

                    if (individualPolyNormals.Count > 2)
                    {
                        #region cavity clustering
                        // Same flood-fill clustering as in GetTransformVector_UseSmoothGroup but
                        // within 1 degree, and each cluster is replaced by the plain mean of its
                        // members without normalizing.
                        float cavityClusterCosAngle = Geometry.DegreeToRadian(1.0f);
                        ArrayList cavityCluster = new ArrayList();
                        bool[] normalClusterred = new bool[individualPolyNormals.Count];
                        while (true)
                        {
                            ArrayList normalCluster = new ArrayList();
                            ArrayList normalContainers = new ArrayList();
                            for (int i = 0; i < individualPolyNormals.Count; i++)
                            {
                                if (!normalClusterred[i])
                                {
                                    normalContainers.Add(i);
                                    normalClusterred[i] = true;
                                    break;
                                }
                            }

                            if (normalContainers.Count == 0)
                            {
                                break;
                            }

                            cavityCluster.Add(normalCluster);
                            while (normalContainers.Count > 0)
                            {
                                foreach (int containerIndex in normalContainers)
                                {
                                    normalCluster.Add(containerIndex);
                                }

                                ArrayList newContainers = new ArrayList();
                                foreach (int containerIndex in normalContainers)
                                {
                                    SlimDX.Vector3 normalContainer = (SlimDX.Vector3)individualPolyNormals[containerIndex];

                                    for (int j = 0; j < individualPolyNormals.Count; j++)
                                    {
                                        if (!normalClusterred[j] && My3DUtil.GetAngleBetweenTwoVectors((SlimDX.Vector3)individualPolyNormals[j], normalContainer) < cavityClusterCosAngle)
                                        {
                                            newContainers.Add(j);
                                            normalClusterred[j] = true;
                                        }
                                    }
                                }
                                normalContainers = newContainers;
                            }
                        }

                        ArrayList individualPolyNormals_tmp = new ArrayList();
                        foreach (ArrayList normalCluster in cavityCluster)
                        {
                            SlimDX.Vector3 clusteredTransform = SlimDX.Vector3.Zero;
                            foreach (int normalIndex in normalCluster)
                            {
                                clusteredTransform += (SlimDX.Vector3)individualPolyNormals[normalIndex];
                            }

                            clusteredTransform *= 1.0f / normalCluster.Count;
                            individualPolyNormals_tmp.Add(clusteredTransform);
                        }

                        individualPolyNormals = individualPolyNormals_tmp;
                        #endregion
                    }

                    foreach (SlimDX.Vector3 normal in individualPolyNormals)
                    {
                        retVal += normal;
                    }
                    // Plain mean of the candidates, not normalized. It is the reference for the
                    // cosine weights and is stretched by their average below.
                    retVal *= 1.0f / individualPolyNormals.Count;

                    if (individualPolyNormals.Count == 3)
                    {
                        SlimDX.Vector3 normalA = (SlimDX.Vector3)individualPolyNormals[0];
                        SlimDX.Vector3 normalB = (SlimDX.Vector3)individualPolyNormals[1];
                        SlimDX.Vector3 normalC = (SlimDX.Vector3)individualPolyNormals[2];

                        SlimDX.Vector3 trans = GetTransformVector_3Normals(normalA, normalB, normalC);
                        if (trans != SlimDX.Vector3.Zero)
                        {
                            retVal = trans;
                            succeedFlag = true;
                        }
                    }

                    if (!succeedFlag)
                    {
                        float totalWeight = 0.0f;
                        int nonZeroCount = 0;
                        foreach (SlimDX.Vector3 normal in individualPolyNormals)
                        {
                            if (normal != SlimDX.Vector3.Zero)
                            {
                                float cosAngle = Math.Max(0.01f, Math.Abs(SlimDX.Vector3.Dot(normal, retVal)));
                                totalWeight += 1.0f / cosAngle;
                                nonZeroCount++;
                            }
                        }
                        if (nonZeroCount > 0)
                        {
                            retVal *= totalWeight / nonZeroCount;
                        }
                    }
                }
                else
                {
                    // One candidate: its normalized group normal is returned directly.
                    retVal = (SlimDX.Vector3)individualPolyNormals[0];
                }
            }

            return retVal;
        }
        /// <summary>
        /// Second variant transform-vector method. Per smooth group it averages border normals
        /// without corner weighting, clusters the directions within 1 degree, and hands three or
        /// four of them to GetTransformVector_3Normals or GetTransformVector_4Normals, falling back
        /// to the stretched mean.
        /// </summary>
        public static SlimDX.Vector3 GetTransformVector_UseSmoothGroup_Obselete2(BaseVertex vertex, ArrayList polys)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;
            if (polys.Count > 0)
            {
                ArrayList polyGroups = GetPolyGroupsFromSmoothGroups(vertex);
                ArrayList connectedPolyGroups = new ArrayList();
                foreach (ArrayList poysByVSG in polyGroups)
                {
                    ArrayList connectedPolyGroup = new ArrayList();
                    foreach (BasePolygon poly in poysByVSG)
                    {
                        if (polys.Contains(poly))
                        {
                            connectedPolyGroup.Add(poly);
                        }
                    }
                    if (connectedPolyGroup.Count > 0)
                    {
                        connectedPolyGroups.Add(connectedPolyGroup);
                    }
                }

                if (connectedPolyGroups.Count > 0)
                {
                    ArrayList individualPolyNormals = new ArrayList();
                    ArrayList meshNormalMagnitudes = new ArrayList();


                    foreach (ArrayList connectedPolyGroup in connectedPolyGroups)
                    {
                        SlimDX.Vector3 vNormal = SlimDX.Vector3.Zero;
                        float vMagnitude = 0.0f;
                        for (int i = 0; i < connectedPolyGroup.Count; i++)
                        {
                            BasePolygon poly = (BasePolygon)connectedPolyGroup[i];
                            SlimDX.Vector3 borderAvgNormal = BasePolygon.GetAverageNormalBaseOnBorder(poly);
                            vNormal += borderAvgNormal;
                        }
                        vNormal = My3DUtil.NormalizeVector3(vNormal);
                        individualPolyNormals.Add(vNormal);
                        meshNormalMagnitudes.Add(vMagnitude);
                        retVal += vNormal;
                    }

                    retVal = My3DUtil.NormalizeVector3(retVal);

                    if (individualPolyNormals.Count > 1)
                    {
                        #region try to find 2 normals to represent the transform vector
                        bool succeedFlag = false;

                        if (individualPolyNormals.Count > 2)
                        {
                            #region first attempt: cavity clustering -- obselete
                            float cavityClusterCosAngle = Geometry.DegreeToRadian(1.0f);
                            ArrayList cavityCluster = new ArrayList();
                            bool[] normalClusterred = new bool[individualPolyNormals.Count];
                            while (true)
                            {
                                ArrayList normalCluster = new ArrayList();
                                ArrayList normalContainers = new ArrayList();
                                int normalHead = -1;
                                for (int i = 0; i < individualPolyNormals.Count; i++)
                                {
                                    if (!normalClusterred[i])
                                    {
                                        normalHead = i;

                                        normalContainers.Add(normalHead);
                                        normalClusterred[i] = true;
                                        break;
                                    }
                                }

                                if (normalContainers.Count == 0)
                                {
                                    break;
                                }

                                cavityCluster.Add(normalCluster);
                                while (normalContainers.Count > 0)
                                {
                                    foreach (int containerIndex in normalContainers)
                                    {
                                        normalCluster.Add(containerIndex);
                                    }

                                    ArrayList newContainers = new ArrayList();
                                    foreach (int containerIndex in normalContainers)
                                    {
                                        SlimDX.Vector3 normalContainer = (SlimDX.Vector3)individualPolyNormals[containerIndex];

                                        for (int j = 0; j < individualPolyNormals.Count; j++)
                                        {
                                            if (!normalClusterred[j] && My3DUtil.GetAngleBetweenTwoVectors((SlimDX.Vector3)individualPolyNormals[j], normalContainer) < cavityClusterCosAngle)
                                            {
                                                newContainers.Add(j);
                                                normalClusterred[j] = true;
                                            }
                                        }
                                    }
                                    normalContainers = newContainers;
                                }
                            }

                            ArrayList individualPolyNormals_tmp = new ArrayList();
                            ArrayList meshNormalMagnitudes_tmp = new ArrayList();
                            foreach (ArrayList normalCluster in cavityCluster)
                            {
                                SlimDX.Vector3 clusteredTransform = SlimDX.Vector3.Zero;
                                float clusteredMagnitude = 0.0f;
                                foreach (int normalIndex in normalCluster)
                                {
                                    clusteredTransform += (SlimDX.Vector3)individualPolyNormals[normalIndex] * ((float)(meshNormalMagnitudes[normalIndex]));
                                    clusteredMagnitude += (float)meshNormalMagnitudes[normalIndex];
                                }

                                clusteredTransform = My3DUtil.NormalizeVector3(clusteredTransform);
                                individualPolyNormals_tmp.Add(clusteredTransform);
                                meshNormalMagnitudes_tmp.Add(clusteredMagnitude);
                            }

                            individualPolyNormals = individualPolyNormals_tmp;
                            meshNormalMagnitudes = meshNormalMagnitudes_tmp;
                            #endregion
                        }

                        #region deal with three
                        if (individualPolyNormals.Count == 3)
                        {
                            SlimDX.Vector3 normalA = (SlimDX.Vector3)individualPolyNormals[0];
                            SlimDX.Vector3 normalB = (SlimDX.Vector3)individualPolyNormals[1];
                            SlimDX.Vector3 normalC = (SlimDX.Vector3)individualPolyNormals[2];

                            SlimDX.Vector3 trans = GetTransformVector_3Normals(normalA, normalB, normalC);
                            if (trans != SlimDX.Vector3.Zero)
                            {
                                retVal = trans;
                                succeedFlag = true;
                            }
                        }
                        else if (individualPolyNormals.Count == 4)
                        {
                            SlimDX.Vector3 normalA = (SlimDX.Vector3)individualPolyNormals[0];
                            SlimDX.Vector3 normalB = (SlimDX.Vector3)individualPolyNormals[1];
                            SlimDX.Vector3 normalC = (SlimDX.Vector3)individualPolyNormals[2];
                            SlimDX.Vector3 normalD = (SlimDX.Vector3)individualPolyNormals[3];

                            // Four directions go to the shared four-normal routine. Unlike the
                            // inline four-normal code of GetTransformVector_UseSmoothGroup, it has
                            // no pairing fallback and no agreement check between the two pair
                            // solutions.
                            SlimDX.Vector3 trans = GetTransformVector_4Normals(normalA, normalB, normalC, normalD);
                            if (trans != SlimDX.Vector3.Zero)
                            {
                                retVal = trans;
                                succeedFlag = true;
                            }
                        }
                        #endregion

                        #region The final attempt
                        // Stretches the normalized mean, computed before clustering, by the
                        // average of 1/max(0.01, |cos|) between that mean and each non-zero
                        // candidate.
                        if (!succeedFlag)
                        {
                            float totalWeight = 0.0f;
                            int nonZeroCount = 0;
                            for (int i = 0; i < individualPolyNormals.Count; i++)
                            {
                                SlimDX.Vector3 normal = (SlimDX.Vector3)individualPolyNormals[i];
                                if (normal != SlimDX.Vector3.Zero)
                                {
                                    float cosAngle = Math.Max(0.01f, Math.Abs(SlimDX.Vector3.Dot(normal, retVal)));
                                    totalWeight += 1.0f / cosAngle;
                                    nonZeroCount++;
                                }
                            }
                            if (nonZeroCount > 0)
                            {
                                retVal *= totalWeight / nonZeroCount;
                            }
                        }
                        #endregion

                        #endregion
                    }
                }
                else
                {
                    // Something went wrong?? -- This means the vertex has smooth group inconsistency!
                    retVal = SlimDX.Vector3.Zero;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Solves for the vector w with dot product 1 against n1, n2 and n3, so that moving along w
        /// shifts all three face planes by the same unit distance when the normals have unit
        /// length. The normals are first expressed in the frame of the matrix built from n3, where
        /// w.X is fixed at 1; n1 and n2 then give two linear equations in w.Y and w.Z, solved by
        /// Cramer's rule, and w is mapped back. Example in that frame: n3 = (1,0,0), n1 = (0,1,0)
        /// and n2 = (0,0,1) give w = (1,1,1), the cube-corner offset.
        /// </summary>
        private static SlimDX.Vector3 GetTransformVector_3Normals(Vector3 n1, Vector3 n2, Vector3 n3)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            SlimDX.Matrix mat = My3DUtil.BuildMatrixFromXAxis(n3);
            SlimDX.Matrix invMat = SlimDX.Matrix.Invert(mat);
            n1 = SlimDX.Vector3.TransformNormal(n1,invMat);
            n2 = SlimDX.Vector3.TransformNormal(n2,invMat);
            n3 = SlimDX.Vector3.TransformNormal(n3,invMat);

            float a1 = n1.X;
            float b1 = n1.Y;
            float c1 = n1.Z;
            // d = 1 - x: with w.X = 1, the condition n.w = 1 leaves n.Y*w.Y + n.Z*w.Z = 1 - n.X
            // for each of n1 and n2.
            float d1 = 1.0f - a1;
            float a2 = n2.X;
            float b2 = n2.Y;
            float c2 = n2.Z;
            float d2 = 1.0f - a2;
            float a3 = 1.0f;

            // A1/B1 and C1/D1 are Cramer's rule for w.Y and w.Z with determinant B1 = b1 c2 - b2
            // c1. D1 equals -B1 and C1 carries the matching sign, so Y comes out right. Example:
            // n1 = (0,1,0) and n2 = (0,0,1) give A1 = 1, B1 = 1, C1 = -1 and D1 = -1, so X = 1 and
            // Y = 1.
            float A1 = d1 * c2 - d2 * c1;
            float B1 = b1 * c2 - b2 * c1;
            float C1 = d1 * b2 - d2 * b1;
            float D1 = c1 * b2 - c2 * b1;
            // Bounding |A1| by 100|B1| keeps |w.Y| under 100 and rejects B1 = 0 without dividing,
            // and the second test does the same for w.Z. Near-parallel normals therefore return
            // zero instead of a huge offset.
            if (Math.Abs(A1) < Math.Abs(100 * B1) && Math.Abs(C1) < Math.Abs(100 * D1))
            {
                float X = A1 / B1;
                float Y = C1 / D1;
                // TransformNormal applies only the 3x3 part of mat, so w goes back to the caller's
                // frame without translation.
                retVal = SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(a3, X, Y), mat);
            }

            return retVal;
        }
        /// <summary>
        /// Four-plane version. The normal whose dot product with the mean is closest to that of the
        /// first normal becomes its partner, and their cross product gives a direction dirCross1
        /// across the mean. The four normals are sorted into two on each side of it, each pair is
        /// solved for a vector with dot product 1 against both in the plane perpendicular to
        /// dirCross1, and the mean of the two solutions is returned. Zero comes back if the split
        /// fails or either pair has no bounded solution.
        /// </summary>
        private static SlimDX.Vector3 GetTransformVector_4Normals(Vector3 N1, Vector3 N2, Vector3 N3, Vector3 N4)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            Vector3[] ns = new Vector3[] { N1, N2, N3, N4 };
            Vector3 avgNormal = SlimDX.Vector3.Zero;
            foreach (Vector3 normal in ns)
            {
                avgNormal += normal;
            }
            avgNormal *= 1.0f / ns.Length;

            // Find the normal whose dot with the average normal is closest to the one of the first normal
            Vector3 dir1 = ns[0];
            Vector3 dir2 = Vector3.Zero;

            // Example: a dot product with the mean of 0.8 for the first normal and 0.78, 0.5 and
            // 0.79 for the others selects the last one (difference 0.01) as dir2.
            float dotAvgNormal = SlimDX.Vector3.Dot(dir1, avgNormal);
            float dotMin = float.MaxValue;
            for (int i = 1; i < 4; i++)
            {
                Vector3 vTst = ns[i];
                float dif = Math.Abs(SlimDX.Vector3.Dot(vTst, avgNormal) - dotAvgNormal);
                if (dif < dotMin)
                {
                    dotMin = dif;
                    dir2 = vTst;
                }
            }

            if (dir2 != SlimDX.Vector3.Zero)
            {
                Vector3 dirCross = SlimDX.Vector3.Cross(dir1, dir2);
                // if the dirCross is close to the avgNormal, it won't be a good choice, ignore the result this case.
                if (My3DUtil.GetAngleBetweenTwoVectors(dirCross, avgNormal) > My3DUtil.snapRangeAngleRadian)
                {
                    Vector3 dirCross1 = SlimDX.Vector3.Cross(dirCross, avgNormal);
                    // if the dirCross1 has zero length, it means the angle between dirCross and avgNormal is too small, need to ignore the result in this case.
                    dirCross1 = My3DUtil.NormalizeVector3(dirCross1);
                    if (dirCross1 != SlimDX.Vector3.Zero)
                    {
                        Vector3 v1 = Vector3.Zero;
                        Vector3 v2 = Vector3.Zero;
                        Vector3 v3 = Vector3.Zero;
                        Vector3 v4 = Vector3.Zero;
                        // Only strictly negative or strictly positive dot products are placed. A
                        // third normal on one side overwrites the second slot, which leaves a slot
                        // on the other side empty, so the method then returns zero.
                        foreach (Vector3 n in ns)
                        {
                            float dot = SlimDX.Vector3.Dot(n, dirCross1);
                            if (dot < 0)
                            {
                                if (v1 == Vector3.Zero)
                                {
                                    v1 = n;
                                }
                                else
                                {
                                    v2 = n;
                                }
                            }
                            else if (dot > 0)
                            {
                                if (v3 == Vector3.Zero)
                                {
                                    v3 = n;
                                }
                                else
                                {
                                    v4 = n;
                                }
                            }
                        }

                        if (v1 != Vector3.Zero && v2 != Vector3.Zero && v3 != Vector3.Zero && v4 != Vector3.Zero)
                        {
                            SlimDX.Matrix matTrans = My3DUtil.BuildMatrixFromXAxis(dirCross1);
                            SlimDX.Matrix matInv = SlimDX.Matrix.Invert(matTrans);
                            v1 = SlimDX.Vector3.TransformNormal(v1, matInv);
                            v2 = SlimDX.Vector3.TransformNormal(v2, matInv);
                            v3 = SlimDX.Vector3.TransformNormal(v3, matInv);
                            v4 = SlimDX.Vector3.TransformNormal(v4, matInv);

                            Vector3 vComputed1 = Vector3.Zero;
                            Vector3 vComputed2 = Vector3.Zero;
                            for (int i = 0; i < 2; i++)
                            {
                                Vector3 va;
                                Vector3 vb;
                                if (i == 0)
                                {
                                    va = v1;
                                    vb = v2;
                                }
                                else
                                {
                                    va = v3;
                                    vb = v4;
                                }
                                // Each pair is solved for (0, Y, Z) with dot product 1 against
                                // both in the rotated frame. X is set to 0, so components along
                                // dirCross1 are ignored. Example: (.,1,0) and (.,0,1) give
                                // (0,1,1).
                                float a1 = va.Y;
                                float b1 = va.Z;
                                float c1 = 1.0f;
                                float a2 = vb.Y;
                                float b2 = vb.Z;
                                float c2 = 1.0f;
                                float a3 = 0.0f;

                                float A1 = c1 * b2 - c2 * b1;
                                float B1 = a1 * b2 - a2 * b1;
                                float C1 = c1 * a2 - c2 * a1;
                                float D1 = b1 * a2 - b2 * a1;
                                if (Math.Abs(A1) < Math.Abs(100 * B1) && Math.Abs(C1) < Math.Abs(100 * D1))
                                {
                                    float X = A1 / B1;
                                    float Y = C1 / D1;
                                    if (i == 0)
                                    {
                                        vComputed1 = SlimDX.Vector3.TransformNormal(new Vector3(a3, X, Y), matTrans);
                                    }
                                    else
                                    {
                                        vComputed2 = SlimDX.Vector3.TransformNormal(new Vector3(a3, X, Y), matTrans);
                                    }
                                }
                            }

                            // Both pair solutions must be non-zero. Their mean is returned without
                            // checking how far apart they are.
                            if (vComputed1 != SlimDX.Vector3.Zero && vComputed2 != SlimDX.Vector3.Zero)
                            {
                                retVal = (vComputed1 + vComputed2) * 0.5f;
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// For future development, e.g. extend the angle to more than 90.
        /// </summary>
        private static SlimDX.Vector3 GetTransformVector_5Normals(Vector3 n1, Vector3 n2, Vector3 n3, Vector3 n4, Vector3 n5)
        {
            SlimDX.Vector3 retVal = SlimDX.Vector3.Zero;

            Vector3 vTrans = GetTransformVector_3Normals(n1, n2, n3);
            if (vTrans != Vector3.Zero)
            {
                // vNormalY lies in the plane of n4 and n5, at right angles to n4. Removing that
                // component from the three-plane solution keeps its parts along n4 and along that
                // plane's normal. The projection is flipped to face n4 if needed and scaled to dot
                // product 1 with n4, for example by 2 when its dot product is 0.5, and the result
                // is the mean of it and the three-plane solution.
                Vector3 vNormalY = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(SlimDX.Vector3.Cross(n4, n5), n4));
                Vector3 vTransProjXZ = vTrans - SlimDX.Vector3.Dot(vTrans, vNormalY) * vNormalY;
                vTransProjXZ = My3DUtil.NormalizeVector3(vTransProjXZ);
                float dot = SlimDX.Vector3.Dot(vTransProjXZ, n4);
                if (dot < 0)
                {
                    dot = -dot;
                    vTransProjXZ = -vTransProjXZ;
                }
                // A dot product of 0.01 or less with n4 would need a factor above 100, and zero is
                // returned instead.
                if (dot > 0.01f)
                {
                    float mag = 1.0f / dot;
                    vTransProjXZ *= mag;
                    retVal = 0.5f * (vTrans + vTransProjXZ);
                }
            }


            return retVal;
        }
        #endregion

        #region border(open edge) handling
        /// <summary>
        /// Returns the centre of the axis-aligned bounding box of the non-null vertices, not their
        /// average: X values 1, 2 and 4 give 2.5 rather than 2.33. Each vertex is read from its own
        /// component's geometry array, so all of them must be linked. An empty or all-null list
        /// keeps the sentinels, and (min + max) / 2 then works out to (0,0,0), because the opposite
        /// sentinels cancel exactly.
        /// </summary>
        public static SlimDX.Vector3 ComputeGeometryCenter(BaseComponent component, ArrayList vertices)
        {
            float minX = 2147483647.0f;
            float maxX = -2147483647.0f;
            float minY = 2147483647.0f;
            float maxY = -2147483647.0f;
            float minZ = 2147483647.0f;
            float maxZ = -2147483647.0f;
            foreach (BaseVertex vert in vertices)
            {
                if (vert != null)
                {
                    if (minX > vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X)
                    {
                        minX = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X;
                    }
                    if (maxX < vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X)
                    {
                        maxX = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.X;
                    }

                    if (minY > vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y)
                    {
                        minY = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y;
                    }
                    if (maxY < vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y)
                    {
                        maxY = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Y;
                    }

                    if (minZ > vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z)
                    {
                        minZ = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z;
                    }
                    if (maxZ < vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z)
                    {
                        maxZ = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX.Z;
                    }
                }
            }

            float spanX = maxX - minX;
            float spanZ = maxZ - minZ;
            float spanY = maxY - minY;
            return new SlimDX.Vector3(minX + spanX / 2, minY + spanY / 2, minZ + spanZ / 2);
        }
        /// <summary>
        /// For a vertex on exactly two open edges (edges missing a polygon on one side), averages
        /// their border normals: the fNormalOutEdge values into edgeNormalOut and the
        /// fNormalOutFace values into faceNormalOut, each normalized before and after summing.
        /// Zero, one, or three or more open edges return false with both outputs zero. A third open
        /// edge ends the scan at once.
        /// </summary>
        public static bool GetOpenEdgeNormals(BaseVertex vert, out SlimDX.Vector3 edgeNormalOut, out SlimDX.Vector3 faceNormalOut)
        {
            edgeNormalOut = SlimDX.Vector3.Zero;
            faceNormalOut = SlimDX.Vector3.Zero;

            BaseEdge edgeA = null;
            BaseEdge edgeB = null;
            Vector3 edgeNormalA = SlimDX.Vector3.Zero;
            Vector3 edgeNormalB = SlimDX.Vector3.Zero;
            Vector3 faceNormalA = SlimDX.Vector3.Zero;
            Vector3 faceNormalB = SlimDX.Vector3.Zero;
            BaseEdge[] edges = GetEdgeArray(vert);
            int nCnt = 0;
            for (int i = 0; i < edges.Length; i++)
            {
                BaseEdge edge = edges[i];
                if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                {
                    nCnt++;
                    if (nCnt == 3)
                    {
                        edgeA = null;
                        edgeB = null;
                        break;
                    }

                    Vector3 fNormalOutFace;
                    Vector3 fNormalOutEdge;
                    BaseEdge.ComputeBorderEdgeNormals(edge, out fNormalOutFace, out fNormalOutEdge);
                    if (edgeA == null)
                    {
                        edgeA = edge;
                        edgeNormalA = My3DUtil.NormalizeVector3(fNormalOutEdge);
                        faceNormalA = My3DUtil.NormalizeVector3(fNormalOutFace);
                    }
                    else
                    {
                        edgeB = edge;
                        edgeNormalB = My3DUtil.NormalizeVector3(fNormalOutEdge);
                        faceNormalB = My3DUtil.NormalizeVector3(fNormalOutFace);
                    }
                }
            }

            if (nCnt == 2 && edgeA != null && edgeB != null)
            {
                edgeNormalOut = My3DUtil.NormalizeVector3(edgeNormalA + edgeNormalB);
                faceNormalOut = My3DUtil.NormalizeVector3(faceNormalA + faceNormalB);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Same open-edge scan as GetOpenEdgeNormals, but only the averaged second normal from
        /// ComputeBorderEdgeNormals is returned, wrapped in a new ReferenceVector3, or null when
        /// the vertex is not on exactly two open edges.
        /// </summary>
        public static ReferenceVector3 GetEdgeNormal(BaseVertex vert)
        {
            BaseEdge edgeA = null;
            BaseEdge edgeB = null;
            Vector3 normalA = SlimDX.Vector3.Zero;
            Vector3 normalB = SlimDX.Vector3.Zero;
            BaseEdge[] edges = GetEdgeArray(vert);
            int nCnt = 0;
            for (int i = 0; i < edges.Length; i++)
            {
                BaseEdge edge = edges[i];
                if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                {
                    nCnt++;
                    if (nCnt == 3)
                    {
                        edgeA = null;
                        edgeB = null;
                        break;
                    }

                    Vector3 fNormalOut0;
                    Vector3 fNormalOut1;
                    BaseEdge.ComputeBorderEdgeNormals(edge, out fNormalOut0, out fNormalOut1);
                    if (edgeA == null)
                    {
                        edgeA = edge;
                        normalA = My3DUtil.NormalizeVector3(fNormalOut1);
                    }
                    else
                    {
                        edgeB = edge;
                        normalB = My3DUtil.NormalizeVector3(fNormalOut1);
                    }
                }
            }

            if (nCnt == 2 && edgeA != null && edgeB != null)
            {
                return new ReferenceVector3(My3DUtil.NormalizeVector3(normalA + normalB));
            }

            return null;
        }
        /// <summary>
        /// Returns the two open edges' second border normals separately, each transformed as a
        /// direction by its edge's component frame matrix and then normalized, so unlike the other
        /// two helpers they are in world space. True only for exactly two open edges. When false is
        /// returned, the outputs can still hold values written during the scan, for example vDirA
        /// when there is a single open edge.
        /// </summary>
        public static bool GetEdgeNormal(BaseVertex vert, out SlimDX.Vector3 vDirA, out SlimDX.Vector3 vDirB)
        {
            BaseEdge edgeA = null;
            BaseEdge edgeB = null;
            vDirA = SlimDX.Vector3.Zero;
            vDirB = SlimDX.Vector3.Zero;
            BaseEdge[] edges = GetEdgeArray(vert);
            int nCnt = 0;
            for (int i = 0; i < edges.Length; i++)
            {
                BaseEdge edge = edges[i];
                if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                {
                    nCnt++;
                    if (nCnt == 3)
                    {
                        edgeA = null;
                        edgeB = null;
                        break;
                    }

                    Vector3 fNormalOut0;
                    Vector3 fNormalOut1;
                    BaseEdge.ComputeBorderEdgeNormals(edge, out fNormalOut0, out fNormalOut1);
                    fNormalOut1 = SlimDX.Vector3.TransformNormal(fNormalOut1, edge.component.frame.CombinedTransformationMatrix);
                    if (edgeA == null)
                    {
                        edgeA = edge;
                        vDirA = My3DUtil.NormalizeVector3(fNormalOut1);
                    }
                    else
                    {
                        edgeB = edge;
                        vDirB = My3DUtil.NormalizeVector3(fNormalOut1);
                    }
                }
            }

            return nCnt == 2 && edgeA != null && edgeB != null;
        }

        /// <summary>
        /// Detects a concave corner on an open border. The vertex must have exactly two open edges
        /// leading to two different neighbours. If the angle between the directions to those
        /// neighbours is under 145 degrees (dot product above cos 145, about -0.819), the border
        /// bends here. It counts as concave when the vector to the neighbours' midpoint has a
        /// positive dot product with the second border normal of both edges. eA and eB report the
        /// open edges found: a third open edge resets both to null, and with a single one eB stays
        /// null.
        /// </summary>
        public static bool IsConcaveBorderVertes(BaseVertex v, out BaseEdge eA, out BaseEdge eB)
        {
            BaseEdge[] edges = GetEdgeArray(v);
            eA = null;
            eB = null;
            foreach (BaseEdge e in edges)
            {
                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                {
                    if (eA == null)
                    {
                        eA = e;
                        continue;
                    }
                    else
                    {
                        if (eB == null)
                        {
                            eB = e;
                            continue;
                        }
                        else
                        {
                            eA = null;
                            eB = null;
                            break;
                        }
                    }
                }
            }

            if (eA != null && eB != null)
            {
                BaseVertex vA = BaseEdge.GetVertA(eA) != v ? BaseEdge.GetVertA(eA) : BaseEdge.GetVertB(eA);
                BaseVertex vB = BaseEdge.GetVertA(eB) != v ? BaseEdge.GetVertA(eB) : BaseEdge.GetVertB(eB);
                if (vA != vB)
                {
                    // Ask left & right
                    SlimDX.Vector3 toVertA = My3DUtil.NormalizeVector3(v.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX - v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                    SlimDX.Vector3 toVertB = v.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX - v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                   

                    toVertB = My3DUtil.NormalizeVector3(toVertB);

                    // Example: neighbours at right angles give a dot product of 0 > -0.819, so the
                    // midpoint test runs; neighbours in a straight line give -1, and the method
                    // returns false.
                    if (SlimDX.Vector3.Dot(toVertA, toVertB) > (float)Math.Cos(Geometry.DegreeToRadian(145.0f)))
                    {
                        // Ask Up & Down 
                       SlimDX.Vector3 toMidpoint = 0.5f*(v.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX+v.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX)
                           - v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        Vector3 eANormalUp;
                        Vector3 eANormalDown;
                        BaseEdge.ComputeBorderEdgeNormals(eA, out eANormalUp, out eANormalDown);
                        Vector3 eBNormalUp;
                        Vector3 eBNormalDown;
                        BaseEdge.ComputeBorderEdgeNormals(eB, out eBNormalUp, out eBNormalDown);

                        // The normal and middle line point to two side of current point.
                        if (SlimDX.Vector3.Dot(toMidpoint, eANormalDown) > 0.0f && SlimDX.Vector3.Dot(toMidpoint, eBNormalDown) > 0.0f)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region Static handling
        /// <summary>
        /// Copies an ArrayList of vertices into a typed array. null gives an empty array, and an
        /// element that is not a BaseVertex throws InvalidCastException.
        /// </summary>
        public static BaseVertex[] Convert(ArrayList verts)
        {
            if (verts == null)
            {
                verts = new ArrayList();
            }

            BaseVertex[] retVal = new BaseVertex[verts.Count];
            for (int i = 0; i < verts.Count; i++)
            {
                retVal[i] = (BaseVertex)verts[i];
            }

            return retVal;
        }
        /// <summary>
        /// Copies a vertex array into a new ArrayList, nulls included; a null array gives an empty
        /// list.
        /// </summary>
        public static ArrayList Convert(BaseVertex[] verts)
        {
            if (verts == null)
            {
                verts = new BaseVertex[0];
            }

            ArrayList retVal = new ArrayList();
            foreach (BaseVertex vert in verts)
            {
                retVal.Add(vert);
            }

            return retVal;
        }

        /// <summary>
        /// Linear search comparing with ==; verts must not be null.
        /// </summary>
        public static bool Contains(BaseVertex vert, BaseVertex[] verts)
        {
            for (int i = 0; i < verts.Length; i++)
            {
                if (verts[i] == vert)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Position of the first matching entry, or -1.
        /// </summary>
        public static int IndexOf(BaseVertex vert, BaseVertex[] verts)
        {
            for (int i = 0; i < verts.Length; i++)
            {
                if (verts[i] == vert)
                {
                    return i;
                }
            }

            return -1;
        }
        #endregion

        #region link handling
        /// <summary>
        /// Appends edge to the vertex's edge record by reading the current edges, adding the new
        /// one at the end and reassigning the whole list. Adding an edge that is already present
        /// lists it twice.
        /// </summary>
        public static void AddEdge(BaseVertex vert, BaseEdge edge)
        {
            BaseEdge[] currentEdges = VertexEdgeInfo.GetEdgeArray(vert.component, ref vert.component.ar_VertexEdgeInfos[vert.vertexIndexInArray]);
            ArrayList updatedEdges = new ArrayList();
            foreach (BaseEdge e in currentEdges)
            {
                updatedEdges.Add(e);
            }
            updatedEdges.Add(edge);

            VertexEdgeInfo.AssignEdges(ref vert.component.ar_VertexEdgeInfos[vert.vertexIndexInArray], updatedEdges);
        }
        /// <summary>
        /// Rebuilds the edge list without any occurrence of edge. An edge that is not present
        /// leaves the list with the same entries.
        /// </summary>
        public static void RemoveEdge(BaseVertex vert, BaseEdge edge)
        {
            BaseEdge[] currentEdges = VertexEdgeInfo.GetEdgeArray(vert.component, ref vert.component.ar_VertexEdgeInfos[vert.vertexIndexInArray]);
            ArrayList updatedEdges = new ArrayList();
            foreach (BaseEdge e in currentEdges)
            {
                if (e != edge)
                {
                    updatedEdges.Add(e);
                }
            }

            VertexEdgeInfo.AssignEdges(ref vert.component.ar_VertexEdgeInfos[vert.vertexIndexInArray], updatedEdges);
        }
        /// <summary>
        /// Compares the stored edge indices with edge.edgeIndexInArray rather than comparing edge
        /// objects, over the inline slots edge0..edge7 and then edgesExtended. A null edge gives
        /// false.
        /// </summary>
        public static bool ContainsEdge(BaseVertex vert, BaseEdge edge)
        {
            if (edge != null)
            {
                BaseComponent component = vert.component;
                for (int i = 0; i < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; i++)
                {
                    switch (i)
                    {
                        case 0:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 1:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 2:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 3:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 4:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 5:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 6:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        case 7:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7 == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                        default:
                            {
                                if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[i - 8] == edge.edgeIndexInArray)
                                {
                                    return true;
                                }
                                break;
                            }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Drops all edges of the vertex by setting numEdges to 0 and releasing edgesExtended. The
        /// inline slots keep their old indices, but the loops in this class stop at numEdges.
        /// </summary>
        public static void ClearEdges(BaseVertex vert)
        {
            vert.component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges = 0;
            vert.component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended = null;
        }

        /// <summary>
        /// First edge of vertA whose other end is vertB and which borders polygon p, or null. Only
        /// vertA's edge list is searched.
        /// </summary>
        public static BaseEdge GetCommonEdge(BaseVertex vertA, BaseVertex vertB, BasePolygon p)
        {
            BaseEdge[] edges = GetEdgeArray(vertA);
            foreach (BaseEdge edge in edges)
            {
                if (BaseEdge.GetVertA(edge) == vertB || BaseEdge.GetVertB(edge) == vertB)
                {
                    if (BaseEdge.GetPolyA(edge) == p || BaseEdge.GetPolyB(edge) == p)
                    {
                        return edge;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// First edge of vertA whose endpoints include vertB, or null; if several edges join the
        /// two vertices, the first in vertA's slot order wins.
        /// </summary>
        public static BaseEdge GetCommonEdge(BaseVertex vertA, BaseVertex vertB)
        {
            BaseEdge[] edges = GetEdgeArray(vertA);
            foreach (BaseEdge edge in edges)
            {
                if (BaseEdge.GetVertA(edge) == vertB || BaseEdge.GetVertB(edge) == vertB)
                {
                    return edge;
                }
            }

            return null;
        }

        /// <summary>
        /// True as soon as one of the vertex's edges is selected. Slots holding -1 are skipped
        /// instead of being used as array indices.
        /// </summary>
        public static bool ConnectedToAnySelectedEdges(BaseVertex vert)
        {
            BaseComponent component = vert.component;
            for (int i = 0; i < component.ar_VertexEdgeInfos[vert.vertexIndexInArray].numEdges; i++)
            {
                switch (i)
                {
                    case 0:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge0].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 1:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge1].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge2].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 3:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge3].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 4:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge4].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 5:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge5].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 6:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge6].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    case 7:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7 > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edge7].selected)
                            {
                                return true;
                            }
                            break;
                        }
                    default:
                        {
                            if (component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[i - 8] > -1 && component.ar_Edges[component.ar_VertexEdgeInfos[vert.vertexIndexInArray].edgesExtended[i - 8]].selected)
                            {
                                return true;
                            }
                            break;
                        }
                }
            }

            return false;
        }

        #endregion

        #region edge handling
        /// <summary>
        /// Replace the vertex's edge list with the given edges. Both overloads forward to
        /// VertexEdgeInfo.AssignEdges on the vertex's slot.
        /// </summary>
        public static void AssignEdges(BaseVertex vertex, BaseEdge[] edges)
        {
            VertexEdgeInfo.AssignEdges(ref vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray], edges);
        }
        public static void AssignEdges(BaseVertex vertex, ArrayList edges)
        {
            VertexEdgeInfo.AssignEdges(ref vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray], edges);
        }

        /// <summary>
        /// Isolated vertices have no edge record and get an empty array; linked ones read the
        /// component's record for their slot.
        /// </summary>
        public static BaseEdge[] GetEdgeArray(BaseVertex vertex)
        {

            BaseComponent component = vertex.component;
            if (vertex.isIsolated)
            {
                return new BaseEdge[0];
            }
            else
            {
                return VertexEdgeInfo.GetEdgeArray(component, ref component.ar_VertexEdgeInfos[vertex.vertexIndexInArray]);
            }
        }

        /// <summary>
        /// Neighbouring vertices through the edges; empty for an isolated vertex.
        /// </summary>
        public static BaseVertex[] GetAdjVertexArray(BaseVertex vertex)
        {

            BaseComponent component = vertex.component;
            if (vertex.isIsolated)
            {
                return new BaseVertex[0];
            }
            else
            {
                return VertexEdgeInfo.GetAdjVertexArray(component, vertex.vertexIndexInArray, ref component.ar_VertexEdgeInfos[vertex.vertexIndexInArray]);
            }
        }
        /// <summary>
        /// Reads numEdges directly, so unlike GetEdgeArray it needs a linked vertex.
        /// </summary>
        public static int NumVertexEdges(BaseVertex vertex)
        {
            return vertex.component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges;
        }

        /// <summary>
        /// Sets generalFlag on every edge of the vertex; SetEdgeGeneralFlag1, 2 and 3 below do the
        /// same for generalFlag1 to generalFlag3. Every slot up to numEdges is used as an index
        /// without a -1 check, so the record must hold valid indices.
        /// </summary>
        public static void SetEdgeGeneralFlag(BaseVertex vertex, bool state)
        {

            BaseComponent component = vertex.component;
            for (int i = 0; i < component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                switch (i)
                {
                    case 0:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0].generalFlag = state;
                        break;
                    case 1:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1].generalFlag = state;
                        break;
                    case 2:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2].generalFlag = state;
                        break;
                    case 3:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3].generalFlag = state;
                        break;
                    case 4:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4].generalFlag = state;
                        break;
                    case 5:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5].generalFlag = state;
                        break;
                    case 6:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6].generalFlag = state;
                        break;
                    case 7:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7].generalFlag = state;
                        break;
                    default:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]].generalFlag = state;
                        break;
                }
            }
        }
        public static void SetEdgeGeneralFlag1(BaseVertex vertex, bool state)
        {

            BaseComponent component = vertex.component;
            for (int i = 0; i < component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                switch (i)
                {
                    case 0:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0].generalFlag1 = state;
                        break;
                    case 1:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1].generalFlag1 = state;
                        break;
                    case 2:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2].generalFlag1 = state;
                        break;
                    case 3:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3].generalFlag1 = state;
                        break;
                    case 4:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4].generalFlag1 = state;
                        break;
                    case 5:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5].generalFlag1 = state;
                        break;
                    case 6:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6].generalFlag1 = state;
                        break;
                    case 7:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7].generalFlag1 = state;
                        break;
                    default:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]].generalFlag1 = state;
                        break;
                }
            }
        }
        public static void SetEdgeGeneralFlag2(BaseVertex vertex, bool state)
        {

            BaseComponent component = vertex.component;
            for (int i = 0; i < component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                switch (i)
                {
                    case 0:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0].generalFlag2 = state;
                        break;
                    case 1:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1].generalFlag2 = state;
                        break;
                    case 2:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2].generalFlag2 = state;
                        break;
                    case 3:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3].generalFlag2 = state;
                        break;
                    case 4:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4].generalFlag2 = state;
                        break;
                    case 5:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5].generalFlag2 = state;
                        break;
                    case 6:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6].generalFlag2 = state;
                        break;
                    case 7:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7].generalFlag2 = state;
                        break;
                    default:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]].generalFlag2 = state;
                        break;
                }
            }
        }
        public static void SetEdgeGeneralFlag3(BaseVertex vertex, bool state)
        {

            BaseComponent component = vertex.component;
            for (int i = 0; i < component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].numEdges; i++)
            {
                switch (i)
                {
                    case 0:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge0].generalFlag3 = state;
                        break;
                    case 1:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge1].generalFlag3 = state;
                        break;
                    case 2:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge2].generalFlag3 = state;
                        break;
                    case 3:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge3].generalFlag3 = state;
                        break;
                    case 4:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge4].generalFlag3 = state;
                        break;
                    case 5:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge5].generalFlag3 = state;
                        break;
                    case 6:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge6].generalFlag3 = state;
                        break;
                    case 7:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edge7].generalFlag3 = state;
                        break;
                    default:
                        component.ar_Edges[component.ar_VertexEdgeInfos[vertex.vertexIndexInArray].edgesExtended[i - 8]].generalFlag3 = state;
                        break;
                }
            }
        }
        #endregion

        #region vertex adjacency
        /// <summary>
        /// Distinct vertices of all polygons in the vertex's smooth groups, in first-seen order. No
        /// entry is excluded, so the vertex itself can appear among them.
        /// </summary>
        public static ArrayList GetAdjVertices_Polygon(BaseVertex vertex)
        {
            ArrayList verts = new ArrayList();

            ArrayList polys = GetAllPolysFromSmoothGroups(vertex);
            foreach (BasePolygon poly in polys)
            {
                BaseVertex[] vertArr = BasePolygon.GetVertexArray(poly);
                foreach (BaseVertex v in vertArr)
                {
                    if (!verts.Contains(v))
                    {
                        verts.Add(v);
                    }
                }
            }

            return verts;
        }
        /// <summary>
        /// For each ordered edge chain from GetOrderedEdges, an int array holding, in chain order,
        /// the index in component.ar_Vertexs of each edge's other endpoint. The result is a list of
        /// int[] rather than of vertex objects.
        /// </summary>
        public static ArrayList GetOrderedAdjVertices(BaseVertex vertex)
        {
            BaseComponent component = vertex.component;
            ArrayList retVal = new ArrayList();

            ArrayList edges = GetOrderedEdges(vertex);
            foreach (ArrayList edgeArr in edges)
            {
                int[] adjVertIndices = new int[edgeArr.Count];
                retVal.Add(adjVertIndices);
                int i = 0;
                foreach (int edgeIndex in edgeArr)
                {
                    int vIndex;
                    if (component.ar_EdgeGeometryInfos[edgeIndex].vertA != vertex.vertexIndexInArray)
                    {
                        vIndex = component.ar_EdgeGeometryInfos[edgeIndex].vertA;
                    }
                    else
                    {
                        vIndex = component.ar_EdgeGeometryInfos[edgeIndex].vertB;
                    }
                    adjVertIndices[i] = vIndex;
                    i++;
                }
            }

            return retVal;
        }
        /// <summary>
        /// Edge chains only; the matching polygon chains are discarded.
        /// </summary>
        public static ArrayList GetOrderedEdges(BaseVertex vertex)
        {
            ArrayList edges, polys;
            GetOrderedEdgesAndPolys(vertex, out edges, out polys);
            return edges;
        }
        /// <summary>
        /// Orders the edges around a linked vertex into chains in which consecutive edges share a
        /// polygon, and records those polygons, all as indices. Each chain starts from an
        /// unprocessed open edge when there is one, so an open fan is walked from an end; otherwise
        /// from any unprocessed edge. Example: a closed fan of edges e0..e3 with polygons p01, p12,
        /// p23, p30 between them visits e1 via p01, e2 via p12 and e3 via p23, and the closing step
        /// adds p30, giving four edges and four polygons. An open fan e0, e1, e2 gives three edges
        /// and two polygons.
        /// </summary>
        public static void GetOrderedEdgesAndPolys(BaseVertex vertex, out ArrayList arEdges, out ArrayList arPolys)
        {
            BaseComponent component = vertex.component;
            arEdges = new ArrayList();
            arPolys = new ArrayList();
            BaseEdge[] edgesArray = GetEdgeArray(vertex);

            bool[] processedFlag = new bool[edgesArray.Length];

            while (true)
            {
                BaseEdge edgeStart = null;
                for (int i = 0; i < edgesArray.Length; i++)
                {
                    if (!processedFlag[i])
                    {
                        // A negative polyA or polyB marks an open edge.
                        if (component.ar_EdgeGeometryInfos[edgesArray[i].edgeIndexInArray].polyA < 0 || component.ar_EdgeGeometryInfos[edgesArray[i].edgeIndexInArray].polyB < 0)
                        {
                            edgeStart = edgesArray[i];
                            processedFlag[i] = true;
                            break;
                        }
                    }
                }

                if (edgeStart == null)
                {
                    for (int i = 0; i < edgesArray.Length; i++)
                    {
                        if (!processedFlag[i])
                        {
                            edgeStart = edgesArray[i];
                            processedFlag[i] = true;
                            break;
                        }
                    }
                }

                if (edgeStart == null)
                {
                    break;
                }

                ArrayList edgeCycle = new ArrayList();
                ArrayList polyCycle = new ArrayList();
                arEdges.Add(edgeCycle);
                arPolys.Add(polyCycle);

                edgeCycle.Add(edgeStart.edgeIndexInArray);
                int edgeStartIndex = edgeStart.edgeIndexInArray;
                // Each step searches the unprocessed edges for one sharing polyA or polyB with the
                // current edge; the shared polygon is recorded and that edge becomes current. A
                // chain ends when no unprocessed edge shares a polygon, so a vertex joining two
                // separate fans yields two chains.
                while (true)
                {
                    int polyA = component.ar_EdgeGeometryInfos[edgeStartIndex].polyA;
                    int polyB = component.ar_EdgeGeometryInfos[edgeStartIndex].polyB;
                    int foundEdgeIndex = -1;
                    for (int i = 0; i < edgesArray.Length; i++)
                    {
                        if (!processedFlag[i])
                        {
                            int edgeIndex = edgesArray[i].edgeIndexInArray;
                            int polyAInner = component.ar_EdgeGeometryInfos[edgeIndex].polyA;
                            int polyBInner = component.ar_EdgeGeometryInfos[edgeIndex].polyB;

                            if (polyAInner > -1)
                            {
                                if (polyAInner == polyA || polyAInner == polyB)
                                {
                                    foundEdgeIndex = edgeIndex;
                                    polyCycle.Add(polyAInner);
                                    processedFlag[i] = true;
                                    break;
                                }
                            }

                            if (polyBInner > -1)
                            {
                                if (polyBInner == polyA || polyBInner == polyB)
                                {
                                    foundEdgeIndex = edgeIndex;
                                    polyCycle.Add(polyBInner);
                                    processedFlag[i] = true;
                                    break;
                                }
                            }
                        }
                    }

                    if (foundEdgeIndex < 0)
                    {
                        break;
                    }
                    else
                    {
                        edgeStartIndex = foundEdgeIndex;
                        edgeCycle.Add(edgeStartIndex);
                    }
                }

                // Add other one polygon
                if (edgeCycle.Count > 1)
                {
                    // Closing polygon: if the first and last edges of the chain share a polygon
                    // (the last edge's polyA is checked first), it is appended. For a closed fan
                    // this is the polygon between the last edge and the first. A two-edge chain
                    // that starts at an open edge is skipped, because its only shared polygon was
                    // already recorded.
                    int firstEdgeIndex = (int)edgeCycle[0];
                    int lastEdgeIndex = (int)edgeCycle[edgeCycle.Count - 1];

                    int firstPolyA = component.ar_EdgeGeometryInfos[firstEdgeIndex].polyA;
                    int firstPolyB = component.ar_EdgeGeometryInfos[firstEdgeIndex].polyB;
                    int lastPolyA = component.ar_EdgeGeometryInfos[lastEdgeIndex].polyA;
                    int lastPolyB = component.ar_EdgeGeometryInfos[lastEdgeIndex].polyB;

                    if (edgeCycle.Count == 2)
                    {
                        if (firstPolyA < 0 || firstPolyB < 0)
                        {
                            continue;
                        }
                    }

                    if (lastPolyA > -1)
                    {
                        if (lastPolyA == firstPolyA || lastPolyA == firstPolyB)
                        {
                            polyCycle.Add(lastPolyA);
                            continue;
                        }
                    }

                    if (lastPolyB > -1)
                    {
                        if (lastPolyB == firstPolyA || lastPolyB == firstPolyB)
                        {
                            polyCycle.Add(lastPolyB);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Other endpoint of each of the vertex's edges, in slot order, looked up by index in
        /// component c. Here vertex is a slot index, not a BaseVertex.
        /// </summary>
        public static BaseVertex[] GetAdjVertices_Edge(BaseComponent c, int vertex)
        {
            BaseVertex[] vertices = new BaseVertex[c.ar_VertexEdgeInfos[vertex].numEdges];
            for (int i = 0; i < vertices.Length; i++)
            {
                int edgeIndex = -1;
                switch (i)
                {
                    case 0:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge0;
                        break;
                    case 1:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge1;
                        break;
                    case 2:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge2;
                        break;
                    case 3:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge3;
                        break;
                    case 4:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge4;
                        break;
                    case 5:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge5;
                        break;
                    case 6:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge6;
                        break;
                    case 7:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edge7;
                        break;
                    default:
                        edgeIndex = c.ar_VertexEdgeInfos[vertex].edgesExtended[i - 8];
                        break;
                }

                int vIndexA = c.ar_EdgeGeometryInfos[edgeIndex].vertA;
                int vIndexB = c.ar_EdgeGeometryInfos[edgeIndex].vertB;

                vertices[i] = (vIndexA != vertex) ? c.ar_Vertexs[vIndexA] : c.ar_Vertexs[vIndexB];
            }

            return vertices;
        }
        #endregion

        #region attaching group functions
        public static void FillAttachingGroupPolyArrayListFromSmoothGroup(BaseVertex vertex)
        {
            // Assumption: if the attachingGroup0's polyExtended attribute is null, this means the vertex is a newly created vertext, which is the only one moved by the user manually.
            if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended == null)
            {
                VertexAttachingGroup.FillPolyArrayListFromSmoothGroup(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0);
            }
        }
        #endregion

        #region smooth & attach group handling
        /// <summary>
        /// Thin wrappers: each forwards to the VertexSmoothGroupInfo operation of the same name on
        /// this vertex's slot in ar_VertexSmoothGroupInfos. They need a linked vertex, and none of
        /// them rebuilds attaching groups; AssignAttachingSmoothGroup has to be called separately
        /// to bring those in line.
        /// </summary>
        public static void AssignSmoothGroup(BaseVertex vert, ref VertexSmoothGroup vsg)
        {
            VertexSmoothGroupInfo.AssignSmoothGroup(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], ref vsg);
        }
        public static void AssignSmoothGroups(BaseVertex vert, ArrayList ar)
        {
            VertexSmoothGroupInfo.AssignSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], ar);
        }
        public static void AssignSmoothGroups(BaseVertex vert, VertexSmoothGroup[] ar)
        {
            VertexSmoothGroupInfo.AssignSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], ar);
        }
        public static void AddSmoothGroup(BaseVertex vert, ref VertexSmoothGroup vsg)
        {
            VertexSmoothGroupInfo.AddSmoothGroup(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], ref vsg);
        }
        /// <summary>
        /// An empty list returns before the info record is touched; the array overload below does
        /// the same.
        /// </summary>
        public static void AddSmoothGroups(BaseVertex vert, ArrayList vsgsIn)
        {
            if (vsgsIn.Count == 0)
            {
                return;
            }

            VertexSmoothGroupInfo.AddSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], vsgsIn);
        }
        public static void AddSmoothGroups(BaseVertex vert, VertexSmoothGroup[] vsgsIn)
        {
            if (vsgsIn.Length == 0)
            {
                return;
            }

            VertexSmoothGroupInfo.AddSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], vsgsIn);
        }
        public static void RemoveSmoothGroup(BaseVertex vert, int vsg)
        {
            VertexSmoothGroupInfo.RemoveSmoothGroup(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], vsg);
        }
        public static void RemoveSmoothGroups(BaseVertex vert, int[] vsgs)
        {
            VertexSmoothGroupInfo.RemoveSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], vsgs);
        }
        public static void RemoveSmoothGroups(BaseVertex vert, ArrayList vsgs)
        {
            VertexSmoothGroupInfo.RemoveSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], vsgs);
        }
        public static void RemoveSmoothGroupPolys(BaseVertex vert, ArrayList polysIn)
        {
            VertexSmoothGroupInfo.RemoveSmoothGroupPolys(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], polysIn);
        }
        public static void TidyUpSmoothGroupArray(BaseVertex vert)
        {
            VertexSmoothGroupInfo.TidyUpSmoothGroupArray(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray]);
        }
        public static void ClearSmoothGroups(BaseVertex vert)
        {
            VertexSmoothGroupInfo.ClearSmoothGroups(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray]);
        }
        public static bool SmoothGroupContainsPoly(BaseVertex vert, int vsg, BasePolygon poly)
        {
            return VertexSmoothGroupInfo.SmoothGroupContainsPoly(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], vsg, poly);
        }
        public static void RemapSmoothGroupPolyIndex(BaseVertex vert, int[] polyIndexMap)
        {
            VertexSmoothGroupInfo.RemapPolyIndex(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], polyIndexMap);
        }
        public static void RemapSmoothGroupPolyIndex(BaseVertex vert, Hashtable polyIndexMap)
        {
            VertexSmoothGroupInfo.RemapPolyIndex(ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray], polyIndexMap);
        }
        /// <summary>
        /// Resets the attaching data of the vertex to its simplest form: one attaching group with
        /// polysExtended set to null, and one attaching smooth group referring to smooth group 0.
        /// If the vertex does not have exactly one smooth group, all smooth-group polygons are
        /// pooled into group 0 and the other groups dropped, so hard-edge splits at this vertex are
        /// lost. A vertex with zero smooth groups ends with one empty group.
        /// </summary>
        public static void Set1Vsg1VagVertexAttachingStates(BaseVertex vertex)
        {
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups = 1;
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended = null;
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended = null;
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.numSmoothGroups = 1;
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.smoothGroupsExtended = null;
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.smoothGroup0.vertexSmoothGroup = 0;
            vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.smoothGroup0.polysExtended = null;

            if (vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups != 1)
            {
                ArrayList allPolys = new ArrayList();
                for (int i = 0; i < vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups; i++)
                {
                    if (i == 0)
                    {
                        VertexSmoothGroup.FillPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, allPolys);
                    }
                    else
                    {
                        VertexSmoothGroup.FillPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended[i - 1], allPolys);
                    }
                }

                vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups = 1;
                vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroupsExtended = null;
                VertexSmoothGroup.AssignPolys(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, allPolys);
            }
        }

        /// <summary>
        /// Merges all smooth groups and also collapses the attaching split.
        /// </summary>
        public static void SmoothWhole(BaseVertex v)
        {
            SmoothWhole(v, true);
        }
        /// <summary>
        /// With more than one smooth group, replaces them by one group holding all their polygons,
        /// which makes the vertex fully smooth. When attachingGroupToo is set, a single attaching
        /// group triggers the full reset of Set1Vsg1VagVertexAttachingStates. With several
        /// attaching groups, each one has its attaching smooth groups merged into a single entry
        /// referring to smooth group 0. A vertex with one smooth group is left untouched.
        /// </summary>
        public static void SmoothWhole(BaseVertex v, bool attachingGroupToo)
        {
            if (v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups > 1)
            {
                VertexSmoothGroup vsg = new VertexSmoothGroup();
                ArrayList allPolys = GetAllPolysFromSmoothGroups(v);
                VertexSmoothGroup.AssignPolys(ref vsg, allPolys);
                AssignSmoothGroup(v, ref vsg);

                if (attachingGroupToo)
                {
                    if (v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups == 1)
                    {
                        // Just use 1vsg plus 1vag status. It is the primitive status of this vertex need not any change.
                        Set1Vsg1VagVertexAttachingStates(v);
                        return;
                    }

                    for (int i = 0; i < v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups; i++)
                    {
                        if (i == 0)
                        {
                            SmoothWhole(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0, vsg);
                        }
                        else
                        {
                            SmoothWhole(v.component, ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1], vsg);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Gathers every polygon of every attaching smooth group of vag into one array, sized by
        /// the sum of their polysExtended lengths. These become a single entry referring to smooth
        /// group 0, which is then vag's only attaching smooth group.
        /// </summary>
        private static void SmoothWhole(BaseComponent c, ref VertexAttachingGroup vag, VertexSmoothGroup vsgNew)
        {
            int polyCount = 0;
            VertexAttachingSmoothGroup[] vasgs = VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vag);
            foreach (VertexAttachingSmoothGroup vasg in vasgs)
            {
                polyCount += vasg.polysExtended.Length;
            }

            BasePolygon[] allPolys = new BasePolygon[polyCount];
            polyCount = 0;
            for (int i = 0; i < vasgs.Length; i++)
            {
                BasePolygon[] vasgPolys = VertexAttachingSmoothGroup.GetPolyArray(c, ref vasgs[i]);
                foreach (BasePolygon p in vasgPolys)
                {
                    allPolys[polyCount] = p;
                    polyCount++;
                }
            }

            VertexAttachingSmoothGroup newVasg = new VertexAttachingSmoothGroup();
            newVasg.vertexSmoothGroup = 0;
            VertexAttachingSmoothGroup.AssignPolys(ref newVasg, allPolys);
            VertexAttachingGroup.AssignVertexAttachingSmoothGroups(ref vag, new VertexAttachingSmoothGroup[] { newVasg });
        }
        /// <summary>
        /// For each pair (polysA[i], polysB[i]), finds the first smooth group holding polysB[i] but
        /// not polysA[i], takes its polygon indices and clears it. Those indices are then added to
        /// the first group holding polysA[i] but not polysB[i]. A pair already sharing a group, or
        /// whose polysB[i] sits in no group without polysA[i], changes nothing. polysB needs at
        /// least as many entries as polysA. Cleared groups stay in the list, empty, and attaching
        /// groups are not rebuilt.
        /// </summary>
        public static void MergeSmoothGroups(BaseVertex v, int[] polysA, int[] polysB)
        {
            for (int i = 0; i < polysA.Length; i++)
            {
                int polyA = polysA[i];
                int polyB = polysB[i];
                int[] polyGroup = null;

                bool foundFlag = false;
                for (int j = 0; j < v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; j++)
                {
                    if (j == 0)
                    {
                        if (VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyB) && !VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyA))
                        {
                            foundFlag = true;
                            polyGroup = VertexSmoothGroup.GetPolyIndexArray(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0);
                            VertexSmoothGroup.Clear(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0);
                        }
                    }
                    else
                    {
                        if (VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyB) && !VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyA))
                        {
                            foundFlag = true;
                            polyGroup = VertexSmoothGroup.GetPolyIndexArray(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1]);
                            VertexSmoothGroup.Clear(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1]);
                        }
                    }

                    if (foundFlag)
                    {
                        break;
                    }
                }

                if (polyGroup != null && polyGroup.Length > 0)
                {
                    foundFlag = false;
                    for (int j = 0; j < v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups; j++)
                    {
                        if (j == 0)
                        {
                            if (VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyA) && !VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyB))
                            {
                                foundFlag = true;
                                VertexSmoothGroup.AddPolys(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0, polyGroup);
                            }
                        }
                        else
                        {
                            if (VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyA) && !VertexSmoothGroup.ContainsPoly(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyB))
                            {
                                foundFlag = true;
                                VertexSmoothGroup.AddPolys(ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[j - 1], polyGroup);
                            }
                        }

                        if (foundFlag)
                        {
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region vertex attaching group & uv handling
        /// <summary>
        /// Wrappers over VertexAttachingGroupInfo for this vertex's slot; like the smooth-group
        /// wrappers, they need a linked vertex.
        /// </summary>
        public static void AssignAttachingGroup(BaseVertex vert, ref VertexAttachingGroup vag)
        {
            VertexAttachingGroupInfo.AssignAttachingGroup(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], ref vag);
        }
        public static void AssignAttachingGroups(BaseVertex vert, ArrayList ar)
        {
            VertexAttachingGroupInfo.AssignAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], ar);
        }
        public static void AssignAttachingGroups(BaseVertex vert, VertexAttachingGroup[] ar)
        {
            VertexAttachingGroupInfo.AssignAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], ar);
        }
        // obselete not to use
        public static void AddAttachingGroup(BaseVertex vertex, ArrayList polys, float u, float v)
        {
            VertexAttachingGroup vag = new VertexAttachingGroup();
            VertexAttachingGroup.AssignPolys(ref vag, polys);
            vag.u = u;
            vag.v = v;
            AddAttachingGroup(vertex, ref vag);
        }
        public static void AddAttachingGroup(BaseVertex vert, ref VertexAttachingGroup vag)
        {
            VertexAttachingGroupInfo.AddAttachingGroup(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], ref vag);
        }
        /// <summary>
        /// Empty input returns before the record is touched; the array overload behaves the same
        /// way.
        /// </summary>
        public static void AddAttachingGroups(BaseVertex vert, ArrayList vagsIn)
        {
            if (vagsIn.Count == 0)
            {
                return;
            }

            VertexAttachingGroupInfo.AddAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], vagsIn);
        }
        public static void AddAttachingGroups(BaseVertex vert, VertexAttachingGroup[] vagsIn)
        {
            if (vagsIn.Length == 0)
            {
                return;
            }

            VertexAttachingGroupInfo.AddAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], vagsIn);
        }
        /// <summary>
        /// This function remove attaching group based on the comparison value of VertexAttachingGroup instance.
        /// </summary>
        public static void RemoveAttachingGroups(BaseVertex vert, ArrayList vagsIn)
        {
            if (vagsIn.Count == 0)
            {
                return;
            }

            VertexAttachingGroup[] oldAry = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray]);
            ArrayList newAryList = new ArrayList();
            foreach (VertexAttachingGroup vag in oldAry)
            {
                // vagsIn.Contains compares with Equals, and that decides whether a group is
                // removed. The remaining groups keep their order and replace the whole attaching
                // list.
                if (!vagsIn.Contains(vag))
                {
                    newAryList.Add(vag);
                }
            }

            VertexAttachingGroupInfo.AssignAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], newAryList);
        }
        /// <summary>
        /// This function remove attaching group based on index of VertexAttachingGroup instance in VertexAttachingGroupInfo info.
        /// </summary>
        public static void RemoveAttachingGroups_IndexBased(BaseVertex vert, ArrayList vagsIn)
        {
            if (vagsIn.Count == 0)
            {
                return;
            }

            // vagsIn holds boxed int positions: 0 for attachingGroup0 and k for
            // attachingGroupsExtended[k - 1]. Each kept group is cloned into a new array in its
            // original order, and that array replaces the list. Example: three groups with vagsIn
            // {1} keep groups 0 and 2.
            ArrayList indexStayed = new ArrayList();
            for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (!vagsIn.Contains(i))
                {
                    indexStayed.Add(i);
                }
            }

            VertexAttachingGroup[] retAry = new VertexAttachingGroup[indexStayed.Count];
            for (int i = 0; i < indexStayed.Count; i++)
            {
                int j = (int)indexStayed[i];
                if (j == 0)
                {
                    VertexAttachingGroup.Clone(ref retAry[i], ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0);
                }
                else
                {
                    VertexAttachingGroup.Clone(ref retAry[i], ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[j - 1]);
                }
            }

            VertexAttachingGroupInfo.AssignAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], retAry);
        }
        public static void TidyUpAttachingGroupArray(BaseVertex vert)
        {
            VertexAttachingGroupInfo.TidyUpAttachingGroupArray(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray]);
        }
        public static void ClearAttachingGroups(BaseVertex vert)
        {
            VertexAttachingGroupInfo.ClearAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray]);
        }
        public static void RemapAttachingGroupPolyIndex(BaseVertex vert, int[] polyIndexMap)
        {
            VertexAttachingGroupInfo.RemapPolyIndex(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], polyIndexMap);
        }
        #endregion

        #region State functions
        /// <summary>
        /// An isolated vertex honours only selfHidden; a linked one is also hidden through its
        /// polygons or by subdivision.
        /// </summary>
        public static bool IsHidden(BaseVertex vertex)
        {
            if (vertex.isIsolated)
            {
                return vertex.selfHidden;
            }
            else
            {
                return vertex.selfHidden || vertex.polyHidden || vertex.subdivisionHidden;
            }
        }
        #endregion

        #region vertex attribute handling
        /// <summary>
        /// Local position from refVPos for an isolated vertex, otherwise from the component's
        /// geometry array; SetVertexPosition_General writes to the same place.
        /// </summary>
        public static SlimDX.Vector3 GetVertexPosition_General(BaseVertex vertex)
        {
            if (vertex.isIsolated)
            {
                return vertex.refVPos.v;
            }
            else
            {
                return vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
            }
        }
        public static void SetVertexPosition_General(BaseVertex vertex, SlimDX.Vector3 vPos)
        {
            if (vertex.isIsolated)
            {
                vertex.refVPos.v = vPos;
            }
            else
            {
                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = vPos;
            }
        }
        /// <summary>
        /// World position of slot vertex in component c, transformed as a point by the frame's
        /// CombinedTransformationMatrix. Without a frame the local position is returned.
        /// </summary>
        public static SlimDX.Vector3 ComputeWorldPosition(BaseComponent c, int vertex)
        {
            if (c != null && c.frame != null)
            {
                return SlimDX.Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex].vPos_XXX, c.frame.CombinedTransformationMatrix);
            }
            else
            {
                return c.ar_VertexGeometryInfos[vertex].vPos_XXX;
            }
        }
        /// <summary>
        /// Works for isolated vertices (position from refVPos) and for components without a frame,
        /// where the local position is returned unchanged.
        /// </summary>
        public static SlimDX.Vector3 ComputeWorldPosition(BaseVertex vertex)
        {
            SlimDX.Vector3 vPos;
            if (vertex.isIsolated)
            {
                vPos = vertex.refVPos.v;
            }
            else
            {
                vPos = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
            }

            if (vertex.component != null && vertex.component.frame != null)
            {
                return SlimDX.Vector3.TransformCoordinate(vPos, vertex.component.frame.CombinedTransformationMatrix);
            }
            else
            {
                return vPos;
            }
        }
        /// <summary>
        /// Same result as ComputeWorldPosition(vert).
        /// </summary>
        public static SlimDX.Vector3 GetVertexWorldPosition(BaseVertex vert)
        {
            return ComputeWorldPosition(vert);
        }
        public static void SetVertexWorldPosition(BaseVertex vert, SlimDX.Vector3 vPos)
        {
        }
        #endregion

        #region Composite operations
        /// <summary>
        /// Marks the vertex's own smooth-group record as modified when it has one, then calls
        /// BaseEdge.SetSurroundingVerticesNormalModifyFlags for each of its edges. A null vertex
        /// does nothing. An isolated vertex has no edges, so only its record can be flagged.
        /// </summary>
        public static void SetSurroundingVerticesNormalModifyFlags(BaseVertex vert)
        {
            if (vert != null)
            {
                if (vert.vertexSmoothGroupInfoRecord != null)
                {
                    vert.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                }

                foreach (BaseEdge e in GetEdgeArray(vert))
                {
                    BaseEdge.SetSurroundingVerticesNormalModifyFlags(e);
                }
            }
        }
        #endregion

        #region private static type & classes
        /// <summary>
        /// One entry per fan edge in the OrderVertexEgesAndPolys-based transform-vector method: the
        /// fan index, the edge position in that fan, and the summed corner angle of the polygons
        /// beside it.
        /// </summary>
        private class EdgeAngleUnit
        {
            public int group;
            public int index;
            public float angle;

            public EdgeAngleUnit(int group, int index, float angle)
            {
                this.group = group;
                this.index = index;
                this.angle = angle;
            }
        }
        /// <summary>
        /// Sorts EdgeAngleUnit by ascending angle with NaN last, so the loop that marks merge edges
        /// uses every real value before it reaches a NaN and stops.
        /// </summary>
        public class EdgeAngleUnitSortClass : IComparer
        {
            #region IComparer Members


            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                EdgeAngleUnit leftObj = (EdgeAngleUnit)left;
                EdgeAngleUnit rightObj = (EdgeAngleUnit)right;
                if (leftObj==rightObj)
                {
                    return 0;
                }
                if (float.IsNaN(leftObj.angle) && float.IsNaN(rightObj.angle))
                {
                    return 0;
                }
                else if (float.IsNaN(leftObj.angle))
                {
                    return 1;
                }
                else if (float.IsNaN(rightObj.angle))
                {
                    return -1;
                }
                else
                {
                    if (leftObj.angle < rightObj.angle)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            #endregion
        }
        /// <summary>
        /// A normal paired with the corner angle used as its weight.
        /// </summary>
        private class NormalPolygAngleUnit
        {
            public SlimDX.Vector3 normal;
            public float polyAngle;

            public NormalPolygAngleUnit(SlimDX.Vector3 normal, float polyAngle)
            {
                this.normal = normal;
                this.polyAngle = polyAngle;
            }
        }
        /// <summary>
        /// Sorts NormalPolygAngleUnit by descending polyAngle: a smaller left angle returns 1.
        /// </summary>
        public class NormalPolygAngleUnitSortClass : IComparer
        {
            #region IComparer Members


            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                NormalPolygAngleUnit leftObj = (NormalPolygAngleUnit)left;
                NormalPolygAngleUnit rightObj = (NormalPolygAngleUnit)right;
                if (leftObj == rightObj)
                {
                    return 0;
                }
                else
                {
                    if (leftObj.polyAngle < rightObj.polyAngle)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }

            #endregion
        }
        #endregion

    }
}
