/*
 * Extends the base vertex with the modeling tools' editing state: a soft-selection weight and the
 * draw colour derived from it, skin-weight increments, open-border tests, links between base-mesh
 * and subdivided-mesh vertices through index arrays on the component, cloning and isolation, and
 * upkeep of the vertex's smooth and attaching groups when polygons are replaced, split, added or
 * removed. Most of the work is in static methods that take the vertex as their first argument, and
 * the instance forms at the end forward to them with this. Group edits go through Vsg and Vag,
 * which return references into the component's per-vertex arrays at vertexIndexInArray, so the
 * vertex must already sit in those arrays. The methods that change which polygons a group holds
 * mostly call FillAttachingGroupPolyArrayListFromSmoothGroup before touching the attaching groups.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using LanlaNor.AnimationDesign;

namespace LanlaNor
{
    /// <summary>
    /// The designer's vertex: BaseVertex plus the editing state of the modeling tools (soft
    /// selection weight, split partner, subdivision links) and instance forms of the base statics.
    /// </summary>
    public partial class Vertex : BaseVertex
    {
        /// <summary>
        /// Nested value types for subdivision crease data. Each assigned flag marks whether its
        /// contents were filled in, because a default struct cannot otherwise be told apart from
        /// one holding real zeros.
        /// </summary>
        public struct SubdivisionInfo
        {
            public bool assigned;

            public struct CreaseInfo
            {
                public bool assigned;
                public CreaseContents contents;
            }

            /// <summary>
            /// Each crease side is stored both as fixed pairs (A1/A2, B1/B2) and as arrays. The
            /// type is a struct, so copying it copies the array references rather than the arrays
            /// themselves.
            /// </summary>
            public struct CreaseContents
            {
                public bool cornerCreased;
                public int creaseCornerVertexIndex;
                public int creaseCornerVertexVAGIndex;
                public float creaseSideEdgeDividePos1;
                public float creaseSideEdgeDividePos2;
                public int creaseSideVertexIndexA1;
                public int creaseSideVertexIndexA2;
                public int creaseSideVertexIndexB1;
                public int creaseSideVertexIndexB2;
                public int creaseSideVertexVAGIndexA1;
                public int creaseSideVertexVAGIndexA2;
                public int creaseSideVertexVAGIndexB1;
                public int creaseSideVertexVAGIndexB2;
                public float[] arCreaseSideEdgeDividePos;
                public int[] arCreaseSideVertexIndexA;
                public int[] arCreaseSideVertexIndexB;
                public int[] arCreaseSideVertexVAGIndexA;
                public int[] arCreaseSideVertexVAGIndexB;
            }
        }

        #region colours
        /// <summary>
        /// These colours are static and shared by every vertex, so changing one recolours all
        /// weighted vertices the next time they are drawn.
        /// </summary>
        public static Color SelectedColor = Color.Red;
        public static Color MiddleWeightColor = Color.Yellow;
        public static Color ZeroWeightColor = Color.Blue;
        /// <summary>
        /// Kept as an ARGB int because GetDrawColor returns ints, and this is returned as-is for
        /// weight 0.
        /// </summary>
        public static int vertexNormalColor = Color.Black.ToArgb();
        #endregion

        #region fields
        /// <summary>
        /// Soft-selection weight: 1 for selected, 0 for untouched, in between for falloff.
        /// </summary>
        public float weight;
        /// <summary>
        /// Starts at 1 rather than 0. CopyBasicInfo carries it over to clones.
        /// </summary>
        public float chamferWeight = 1f;
        /// <summary>
        /// The partner vertex a split/extrude created from this one (and back).
        /// </summary>
        public Vertex splitVertex;
        /// <summary>
        /// True for a subdivided vertex that sits on a vertex of the base mesh.
        /// </summary>
        public bool isOriginalSubVertex;
        /// <summary>
        /// Starts at -1. The index arrays read later in this file also use -1 to mean no entry.
        /// </summary>
        public int Batched_verticeLink_index = -1;
        #endregion

        /// <summary>
        /// Only ties the vertex to its component. It does not put the vertex into the component's
        /// arrays, so Clone calls AddVertexIntoArray itself before using any per-vertex index.
        /// </summary>
        public Vertex(BaseComponent component)
            : base(component)
        {
        }

        public bool Hidden
        {
            // Property form of the static IsHidden check, for callers that bind to properties.
            get { return IsHidden(this); }
        }

        #region weight and colour
        /// <summary>
        /// A null vertex is ignored. The weight is stored unclamped, and GetDrawColor limits its
        /// magnitude to 1 only when it picks a colour.
        /// </summary>
        public static void SetVertexWeight(Vertex vertex, float weight)
        {
            if (vertex != null)
            {
                vertex.weight = weight;
            }
        }

        /// <summary>
        /// Weight 0 draws in the normal colour; otherwise the colour runs from the middle colour to
        /// the selected colour (positive) or the zero-weight colour (negative).
        /// </summary>
        public static int GetDrawColor(Vertex vertex)
        {
            // Example: weight 0.5 blends halfway from MiddleWeightColor towards SelectedColor, and
            // weight 3 is capped to 1, so it gives the same colour as weight 1.
            if (vertex.weight > 0f)
            {
                return ColorOperator.Lerp(MiddleWeightColor, SelectedColor, Math.Min(1f, vertex.weight)).ToArgb();
            }
            else if (vertex.weight < 0f)
            {
                // The weight is negated so the fraction is positive. Example: -0.25 gives a
                // quarter of the way from the middle colour towards ZeroWeightColor.
                return ColorOperator.Lerp(MiddleWeightColor, ZeroWeightColor, Math.Min(1f, -vertex.weight)).ToArgb();
            }
            return vertexNormalColor;
        }

        /// <summary>
        /// Adds amount to the skin weight of the given bone frame (adding the frame when missing),
        /// then normalises the vertex's weights.
        /// </summary>
        public static void IncreaseBlendingWeight(Vertex vertex, int frameIndex, float amount)
        {
            BaseComponent c = vertex.component;
            // A component without skin data is left untouched, and no normalisation runs either.
            if (c.ar_VertexSkinInfos == null)
            {
                return;
            }
            // Null arrays count as empty, so a vertex with no bones yet can still receive its
            // first frame.
            int[] frames = c.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices ?? new int[0];
            float[] weights = c.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights ?? new float[0];
            int at = Array.IndexOf(frames, frameIndex);
            if (at < 0)
            {
                // A frame the vertex does not hold has no weight to lower, so a zero or negative
                // amount returns before anything changes.
                if (amount <= 0f)
                {
                    return;
                }
                // Both arrays grow together, so index at names the same frame in each. The new
                // weight slot starts at 0 before amount is added.
                Array.Resize(ref frames, frames.Length + 1);
                Array.Resize(ref weights, weights.Length + 1);
                at = frames.Length - 1;
                frames[at] = frameIndex;
            }
            // The weight is clamped to 0..1. Examples: 0.7 + 0.5 gives 1, and 0.2 - 0.5 gives 0. A
            // frame clamped to 0 stays in the list.
            weights[at] = Math.Max(0f, Math.Min(1f, weights[at] + amount));
            // Array.Resize allocates new arrays, so the references must be written back into the
            // skin info or the growth would be lost.
            c.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices = frames;
            c.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights = weights;
            // Normalisation runs last, after the raw clamped weight is stored, so the value
            // written at the clamp step is not the final one.
            NormalizeBlendingWeights(vertex);
        }
        #endregion

        #region topology state
        /// <summary>
        /// A vertex is open when one of its edges has a face on one side only.
        /// </summary>
        public static bool IsOpenVertex(Vertex vertex)
        {
            // An edge missing either side's polygon is a border edge, and one is enough to stop
            // the scan. A vertex with no edges returns false.
            foreach (BaseEdge e in GetEdgeArray(vertex))
            {
                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsTwoOpenEdgesVertex(Vertex vertex)
        {
            // Every edge is counted, with no early exit. Exactly two border edges returns true,
            // while one, three or more returns false.
            int open = 0;
            foreach (BaseEdge e in GetEdgeArray(vertex))
            {
                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                {
                    open++;
                }
            }
            return open == 2;
        }
        #endregion

        #region subdivision links
        /// <summary>
        /// Maps a subdivided vertex to the base-mesh vertex it comes from; null when it has none.
        /// </summary>
        public static Vertex GetTopSubParentVertex(Vertex vertex)
        {
            // Both components are cast to the designer's Component. The link lives in the
            // subdivided component's array, indexed by this vertex's slot.
            Component comp = (Component)vertex.component;
            Component topComp = (Component)comp.baseMeshComponent;
            // The lookup is skipped, returning null, if the index array is missing, there is no
            // base-mesh component, or this vertex's slot lies outside the array.
            if (comp.vertexSubdivisionInfosTopParentVertexIndex != null && topComp != null &&
                vertex.vertexIndexInArray > -1 && vertex.vertexIndexInArray < comp.vertexSubdivisionInfosTopParentVertexIndex.Length)
            {
                int topIndex = comp.vertexSubdivisionInfosTopParentVertexIndex[vertex.vertexIndexInArray];
                // An entry of -1 means the subdivided vertex has no base-mesh parent.
                if (topIndex > -1)
                {
                    return (Vertex)topComp.ar_Vertexs[topIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a base-mesh vertex to its vertex in the most subdivided mesh; null when it has none.
        /// </summary>
        public static Vertex GetSubVertex(Vertex vertex)
        {
            Component comp = (Component)vertex.component;
            Component subComp = (Component)comp.mostSubDivisionMeshComponent;
            // Mirrors GetTopSubParentVertex in the other direction, using the base component's
            // array and its mostSubDivisionMeshComponent.
            if (comp.vertexSubdivisionInfosSubVertexIndex != null && subComp != null &&
                vertex.vertexIndexInArray > -1 && vertex.vertexIndexInArray < comp.vertexSubdivisionInfosSubVertexIndex.Length)
            {
                int subIndex = comp.vertexSubdivisionInfosSubVertexIndex[vertex.vertexIndexInArray];
                // The stored index is also range-checked against the subdivided mesh's vertex
                // array, so an index beyond it yields null instead of an exception.
                if (subIndex > -1 && subIndex < subComp.ar_Vertexs.Length)
                {
                    return (Vertex)subComp.ar_Vertexs[subIndex];
                }
            }
            return null;
        }
        #endregion

        #region creation
        /// <summary>
        /// Copies the editing state (flags, weights, groups holder) from source to target; the
        /// position and links are left alone.
        /// </summary>
        public static void CopyBasicInfo(Vertex source, Vertex target)
        {
            // Only flags and weights are copied. Position, edges, groups, splitVertex and
            // Batched_verticeLink_index stay as the target had them.
            target.weight = source.weight;
            target.chamferWeight = source.chamferWeight;
            target.isOriginalSubVertex = source.isOriginalSubVertex;
            target.selfHidden = source.selfHidden;
            target.normalCustomized = source.normalCustomized;
            target.vertexGroupHolder = source.vertexGroupHolder;
            target.generalFlag = source.generalFlag;
            target.generalFlag1 = source.generalFlag1;
            target.generalFlag2 = source.generalFlag2;
            target.generalFlag3 = source.generalFlag3;
        }

        /// <summary>
        /// A new vertex in the same component at the same position, with the same edges, smooth
        /// groups and attaching groups; skin weights are left to the caller.
        /// </summary>
        public static Vertex Clone(Vertex vertex)
        {
            BaseComponent c = vertex.component;
            Vertex newVertex = new Vertex(c);
            CopyBasicInfo(vertex, newVertex);
            // An isolated vertex gets its own position holder and returns before entering the
            // component's arrays, so it takes no edges or groups.
            if (vertex.isIsolated)
            {
                newVertex.refVPos = new ReferenceVector3(GetVertexPosition_General(vertex));
                return newVertex;
            }
            // The new vertex must be added first so that its vertexIndexInArray (j) is valid for
            // the array writes that follow.
            c.AddVertexIntoArray(newVertex);
            int i = vertex.vertexIndexInArray, j = newVertex.vertexIndexInArray;
            c.ar_VertexGeometryInfos[j] = c.ar_VertexGeometryInfos[i];
            // The clone is handed the source's edge array, so both vertices refer to the same edge
            // objects.
            AssignEdges(newVertex, GetEdgeArray(vertex));
            // Clone takes the target (j) first and the source (i) second.
            VertexSmoothGroupInfo.Clone(ref c.ar_VertexSmoothGroupInfos[j], ref c.ar_VertexSmoothGroupInfos[i]);
            VertexAttachingGroupInfo.Clone(ref c.ar_VertexAttachingGroupInfos[j], ref c.ar_VertexAttachingGroupInfos[i]);
            return newVertex;
        }

        /// <summary>
        /// Drops the vertex's editing links once it has moved into the isolated-vertex store.
        /// </summary>
        public static void MakeAsIsolated(Vertex vertex)
        {
            // Isolated vertices keep their position in refVPos, as Clone shows, so one is created
            // at the origin when missing.
            if (vertex.refVPos == null)
            {
                vertex.refVPos = new ReferenceVector3(Vector3.Zero);
            }
            vertex.isIsolated = true;
            // Clears the hidden and occluded flags along with the smooth-group record and split
            // partner, so an isolated vertex carries no state from the mesh it left.
            vertex.polyHidden = false;
            vertex.subdivisionHidden = false;
            vertex.occluded = false;
            vertex.vertexSmoothGroupInfoRecord = null;
            vertex.splitVertex = null;
        }
        #endregion

        #region edge links
        public static void ReplaceEdge(Vertex vertex, BaseEdge oldEdge, BaseEdge newEdge)
        {
            // Only the first match is replaced. The array is passed back through AssignEdges
            // instead of being relied on as edited in place. If oldEdge is absent, nothing
            // changes.
            BaseEdge[] edges = GetEdgeArray(vertex);
            for (int i = 0; i < edges.Length; i++)
            {
                if (edges[i] == oldEdge)
                {
                    edges[i] = newEdge;
                    AssignEdges(vertex, edges);
                    return;
                }
            }
        }
        #endregion

        #region polygon links (smooth and attaching groups)
        /// <summary>
        /// Number of smooth groups and attaching groups, for the loops below.
        /// </summary>
        static int NumVsg(BaseVertex v)
        {
            // NumVsg and NumVag give the loop bounds used by the group-editing methods below.
            return v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].numSmoothGroups;
        }
        static int NumVag(BaseVertex v)
        {
            return v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups;
        }
        /// <summary>
        /// Group 0 is stored inline and the rest in the extended array, shifted by one. Example: i
        /// = 3 reads smoothGroupsExtended[2]. The result is returned by ref so callers edit the
        /// component's array element in place, not a copy.
        /// </summary>
        static ref VertexSmoothGroup Vsg(BaseVertex v, int i)
        {
            if (i == 0)
            {
                return ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0;
            }
            return ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroupsExtended[i - 1];
        }
        /// <summary>
        /// Same layout as Vsg: index 0 is attachingGroup0, and i &gt; 0 is
        /// attachingGroupsExtended[i - 1].
        /// </summary>
        static ref VertexAttachingGroup Vag(BaseVertex v, int i)
        {
            if (i == 0)
            {
                return ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroup0;
            }
            return ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended[i - 1];
        }

        /// <summary>
        /// Puts polyNew where polyOld was, in every smooth and attaching group.
        /// </summary>
        public static void ReplacePoly(BaseVertex vertex, int polyOld, int polyNew)
        {
            // The parallel subdivision build reaches one vertex from several polygons at once.
            lock (vertex)
            {
                FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
                for (int i = 0; i < NumVsg(vertex); i++)
                {
                    // The group-level ReplacePoly takes the new index before the old one, so the
                    // arguments here are in the reverse order from this method's own parameters.
                    VertexSmoothGroup.ReplacePoly(ref Vsg(vertex, i), polyNew, polyOld);
                }
                for (int i = 0; i < NumVag(vertex); i++)
                {
                    VertexAttachingGroup.ReplacePoly(ref Vag(vertex, i), polyNew, polyOld);
                }
            }
        }
        public static void ReplacePoly(BaseVertex vertex, BasePolygon polyOld, BasePolygon polyNew)
        {
            // Polygons are turned into their array indices, so both must already be placed in the
            // component's polygon array.
            ReplacePoly(vertex, polyOld.polyIndexInArray, polyNew.polyIndexInArray);
        }

        /// <summary>
        /// Every group holding one of oldPolys drops them and takes newPoly instead.
        /// </summary>
        public static void ReplacePolys(Vertex vertex, ArrayList oldPolys, BasePolygon newPoly)
        {
            FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
            for (int i = 0; i < NumVsg(vertex); i++)
            {
                // Smooth groups use the list overload, while attaching groups are handled by hand
                // below.
                VertexSmoothGroup.ReplacePoly(ref Vsg(vertex, i), oldPolys, newPoly);
            }
            for (int i = 0; i < NumVag(vertex); i++)
            {
                // In each attaching group every old polygon found is removed, and newPoly is then
                // added once if anything was removed. Example: a group holding P1, P2 and Q with
                // oldPolys P1 and P2 ends up holding Q and newPoly. Groups holding none of the old
                // polygons are left as they were.
                bool found = false;
                foreach (BasePolygon p in oldPolys)
                {
                    if (VertexAttachingGroup.ContainsPoly(ref Vag(vertex, i), p))
                    {
                        VertexAttachingGroup.RemovePoly(ref Vag(vertex, i), p);
                        found = true;
                    }
                }
                if (found && !VertexAttachingGroup.ContainsPoly(ref Vag(vertex, i), newPoly))
                {
                    VertexAttachingGroup.AddPoly(ref Vag(vertex, i), newPoly);
                }
            }
        }

        /// <summary>
        /// The polygon was split: polyOld is replaced by the first new polygon and the others join
        /// the same groups.
        /// </summary>
        public static void SplitPoly(BaseVertex vertex, int polyOld, params int[] polysNew)
        {
            FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
            for (int i = 0; i < NumVsg(vertex); i++)
            {
                // Only groups holding polyOld change. Example: splitting 7 into 12 and 13 turns a
                // group of 7 and 4 into one holding 12, 4 and 13. polysNew needs at least one
                // entry whenever polyOld is found, because polysNew[0] is read.
                if (VertexSmoothGroup.ContainsPoly(ref Vsg(vertex, i), polyOld))
                {
                    VertexSmoothGroup.ReplacePoly(ref Vsg(vertex, i), polysNew[0], polyOld);
                    for (int k = 1; k < polysNew.Length; k++)
                    {
                        VertexSmoothGroup.AddPoly(ref Vsg(vertex, i), polysNew[k]);
                    }
                }
            }
            for (int i = 0; i < NumVag(vertex); i++)
            {
                if (VertexAttachingGroup.ContainsPoly(ref Vag(vertex, i), polyOld))
                {
                    VertexAttachingGroup.ReplacePoly(ref Vag(vertex, i), polysNew[0], polyOld);
                    for (int k = 1; k < polysNew.Length; k++)
                    {
                        VertexAttachingGroup.AddPoly(ref Vag(vertex, i), polysNew[k]);
                    }
                }
            }
        }
        public static void SplitPoly(BaseVertex vertex, BasePolygon polyOld, params BasePolygon[] polysNew)
        {
            // Indices keep the order of polysNew, so the first polygon is still the one that takes
            // polyOld's place.
            int[] indices = new int[polysNew.Length];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = polysNew[i].polyIndexInArray;
            }
            SplitPoly(vertex, polyOld.polyIndexInArray, indices);
        }
        public static void SplitPoly(BaseVertex vertex, BasePolygon polyOld, ArrayList polysNew)
        {
            // ToArray with typeof(BasePolygon) throws if the list holds anything that is not a
            // BasePolygon.
            SplitPoly(vertex, polyOld, (BasePolygon[])polysNew.ToArray(typeof(BasePolygon)));
        }

        /// <summary>
        /// polyNew joins every group that holds refPoly.
        /// </summary>
        public static void AddPolyWithReferencePoly(BaseVertex vertex, int refPoly, int polyNew)
        {
            FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
            for (int i = 0; i < NumVsg(vertex); i++)
            {
                // The second test prevents a duplicate entry. Example: if refPoly 5 is in smooth
                // groups 0 and 2, polyNew joins both. If refPoly is in no group, polyNew is left
                // ungrouped.
                if (VertexSmoothGroup.ContainsPoly(ref Vsg(vertex, i), refPoly) && !VertexSmoothGroup.ContainsPoly(ref Vsg(vertex, i), polyNew))
                {
                    VertexSmoothGroup.AddPoly(ref Vsg(vertex, i), polyNew);
                }
            }
            for (int i = 0; i < NumVag(vertex); i++)
            {
                if (VertexAttachingGroup.ContainsPoly(ref Vag(vertex, i), refPoly) && !VertexAttachingGroup.ContainsPoly(ref Vag(vertex, i), polyNew))
                {
                    VertexAttachingGroup.AddPoly(ref Vag(vertex, i), polyNew);
                }
            }
        }

        /// <summary>
        /// Drops poly from the vertex's groups; the tidy renumbers the smooth groups, so the
        /// attaching groups are matched to them again.
        /// </summary>
        public static void RemovePoly(BaseVertex vertex, BasePolygon poly)
        {
            ModelUtil.RemoveVertexPolysForWelding(vertex, poly);
            AssignAttachingSmoothGroup(vertex);
        }

        public static void OffsetPolyIndex(BaseVertex vertex, int offset)
        {
            // The same offset is applied to every smooth and attaching group, so both sets stay
            // keyed to one polygon numbering. Unlike the methods above, it does not refill the
            // attaching groups first.
            for (int i = 0; i < NumVsg(vertex); i++)
            {
                VertexSmoothGroup.OffsetPolyIndex(ref Vsg(vertex, i), offset);
            }
            for (int i = 0; i < NumVag(vertex); i++)
            {
                VertexAttachingGroup.OffsetPolyIndex(ref Vag(vertex, i), offset);
            }
        }

        /// <summary>
        /// Drops groups left without polygons.
        /// </summary>
        public static void FindVertexEmptyFaceGroups(Vertex vertex)
        {
            // Isolated vertices have no group entries in the component arrays, so there is nothing
            // to tidy.
            if (vertex.isIsolated)
            {
                return;
            }
            TidyUpSmoothGroupArray(vertex);
            TidyUpAttachingGroupArray(vertex);
        }

        /// <summary>
        /// After the vertex lost polygons (its edges changed), every group keeps only the polygons
        /// still reached through its edges. A vertex left with none takes the groups of
        /// referenceVertex's remaining polygons it shares, or a fresh grouping.
        /// </summary>
        public static void UpdateGroupingsAfterPolysRemoved(Vertex vertex, Vertex referenceVertex)
        {
            // valid holds the polygons still reachable through the vertex's current edges, and
            // grouped holds those the smooth groups still list.
            ArrayList valid = GetAllPolysFromEdges(vertex);
            ArrayList grouped = GetAllPolysFromSmoothGroups(vertex);
            ArrayList toRemove = new ArrayList();
            // Any grouped polygon no longer reachable through an edge is marked for removal.
            foreach (BasePolygon p in grouped)
            {
                if (!valid.Contains(p))
                {
                    toRemove.Add(p);
                }
            }
            FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
            if (toRemove.Count > 0)
            {
                // The same list is removed from both smooth and attaching groups, so the two sets
                // stay aligned.
                RemoveSmoothGroupPolys(vertex, toRemove);
                VertexAttachingGroupInfo.RemoveAttachingGroupPolys(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray], toRemove);
            }
            // Removal can leave groups empty, and the tidy calls drop them before the check for
            // missing polygons.
            TidyUpSmoothGroupArray(vertex);
            TidyUpAttachingGroupArray(vertex);
            ArrayList missing = new ArrayList();
            ArrayList nowGrouped = GetAllPolysFromSmoothGroups(vertex);
            // missing holds reachable polygons that no smooth group holds, such as polygons gained
            // along with new edges.
            foreach (BasePolygon p in valid)
            {
                if (!nowGrouped.Contains(p))
                {
                    missing.Add(p);
                }
            }
            if (missing.Count > 0)
            {
                // Even one missing polygon triggers a full regroup, which replaces the groups kept
                // above.
                BuildPolygonGroupingsAfterNewPolysAdded(vertex);
            }
        }

        /// <summary>
        /// Regroups the vertex over all polygons around it, by smoothing flags, and rebuilds its
        /// attaching groups to match.
        /// </summary>
        public static void BuildPolygonGroupingsAfterNewPolysAdded(Vertex vertex)
        {
            if (vertex.isIsolated)
            {
                return;
            }
            // Smooth groups are rebuilt first over every polygon reachable through the edges, then
            // the attaching groups are matched to them.
            AssignSmoothGroupNew(vertex, GetAllPolysFromEdges(vertex));
            AssignAttachingSmoothGroup(vertex);
        }

        /// <summary>
        /// Makes polys one attaching group with the given UV. With maintainOriginalUV, the UV of the
        /// group that held the first of them is kept instead.
        /// </summary>
        public static void BuildPolyAttachingGroup(Vertex vertex, ArrayList polys, float u, float v, bool maintainOriginalUV)
        {
            FillAttachingGroupPolyArrayListFromSmoothGroup(vertex);
            // polys[0] is cast to BasePolygon, so the list must hold polygons. An empty list skips
            // the lookup and keeps the given u and v.
            if (maintainOriginalUV && polys.Count > 0)
            {
                for (int i = 0; i < NumVag(vertex); i++)
                {
                    if (VertexAttachingGroup.ContainsPoly(ref Vag(vertex, i), (BasePolygon)polys[0]))
                    {
                        // The search stops at the first attaching group holding polys[0]. Example:
                        // if that group's UV is (0.2, 0.3), the new group gets (0.2, 0.3) whatever
                        // u and v were passed.
                        Vector2 uv = GetUVValue(vertex, i);
                        u = uv.X;
                        v = uv.Y;
                        break;
                    }
                }
            }
            // The polygons leave every attaching group first and the tidy drops any group this
            // empties, so the group added next holds them exactly once.
            VertexAttachingGroupInfo.RemoveAttachingGroupPolys(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray], polys);
            TidyUpAttachingGroupArray(vertex);
            AddAttachingGroup(vertex, polys, u, v);
        }
        #endregion

        #region instance forms of the statics
        /// <summary>
        /// Each instance form passes this to the static of the same name. The new keyword hides the
        /// base-class member of the same signature.
        /// </summary>
        public new bool ContainedInComponent() { return ContainedInComponent(this); }
        public bool IsHidden() { return IsHidden(this); }
        /// <summary>
        /// ConvertAll casts each element, so it throws if an element is a base edge or base vertex
        /// that is not the designer's type.
        /// </summary>
        public new Edge[] GetEdgeArray() { return Array.ConvertAll(GetEdgeArray(this), e => (Edge)e); }
        public Vertex[] GetAdjVertexArray() { return Array.ConvertAll(GetAdjVertexArray(this), v => (Vertex)v); }
        public int NumVertexEdges() { return NumVertexEdges(this); }
        public new void AddEdge(BaseEdge edge) { AddEdge(this, edge); }
        public new void RemoveEdge(BaseEdge edge) { RemoveEdge(this, edge); }
        public void ReplaceEdge(BaseEdge oldEdge, BaseEdge newEdge) { ReplaceEdge(this, oldEdge, newEdge); }
        public void AssignEdges(BaseEdge[] edges) { AssignEdges(this, edges); }
        public void AssignEdges(ArrayList edges) { AssignEdges(this, edges); }
        public new bool Contains(BaseVertex[] verts) { return Contains(this, verts); }
        public Vertex GetSymmetricalVertex() { return (Vertex)GetSymmetricalVertex(this); }
        public bool IsSymmetricalPositive() { return IsSymmetricalPositive(this); }
        public bool IsSymmetricalNegative() { return IsSymmetricalNegative(this); }
        public bool IsSymmetricalCenter() { return IsSymmetricalCenter(this); }
        public new ArrayList GetAllPolysFromSmoothGroups() { return GetAllPolysFromSmoothGroups(this); }
        public ArrayList GetAllPolysFromEdges() { return GetAllPolysFromEdges(this); }
        public void AssignAttachingSmoothGroup() { AssignAttachingSmoothGroup(this); }
        public void AssignSmoothGroupNew() { AssignSmoothGroupNew(this); }
        public void AssignSmoothGroupNew(ArrayList polys) { AssignSmoothGroupNew(this, polys); }
        public void FillAttachingGroupPolyArrayListFromSmoothGroup() { FillAttachingGroupPolyArrayListFromSmoothGroup(this); }
        public void AddSmoothGroup(ref VertexSmoothGroup vsg) { AddSmoothGroup(this, ref vsg); }
        public void AddSmoothGroups(ArrayList vsgs) { AddSmoothGroups(this, vsgs); }
        public void AddSmoothGroups(VertexSmoothGroup[] vsgs) { AddSmoothGroups(this, vsgs); }
        public void ClearSmoothGroups() { ClearSmoothGroups(this); }
        public void AssignAttachingGroup(ref VertexAttachingGroup vag) { AssignAttachingGroup(this, ref vag); }
        public void AssignAttachingGroups(ArrayList vags) { AssignAttachingGroups(this, vags); }
        public void AssignAttachingGroups(VertexAttachingGroup[] vags) { AssignAttachingGroups(this, vags); }
        public void AddAttachingGroup(ref VertexAttachingGroup vag) { AddAttachingGroup(this, ref vag); }
        public void AddAttachingGroups(ArrayList vags) { AddAttachingGroups(this, vags); }
        public void AddAttachingGroups(VertexAttachingGroup[] vags) { AddAttachingGroups(this, vags); }
        public void ClearAttachingGroups() { ClearAttachingGroups(this); }
        public void SmoothWhole() { SmoothWhole(this); }
        public new void SetSmoothingGroupBaseOnThresholdAngle(float thresholdAngle, bool updateSymmetryVertexRequired, bool maintainOldEdgeHardenState)
        {
            SetSmoothingGroupBaseOnThresholdAngle(this, thresholdAngle, updateSymmetryVertexRequired, maintainOldEdgeHardenState);
        }
        public bool SoftenSelectedEdges() { return SoftenSelectedEdges(this); }
        public new Vector3 GetVertexPosition_General() { return GetVertexPosition_General(this); }
        public Vector3 ComputeWorldPosition() { return ComputeWorldPosition(this); }
        public Vector3 GetAverageNormal(bool selectedPolysOnly) { return GetAverageNormal(this, selectedPolysOnly); }
        public Vector3 GetAverageNormal(ArrayList polys) { return GetAverageNormal(this, polys); }
        public Vector3 GetTransformVector(bool selectedPolysOnly) { return GetTransformVector(this, selectedPolysOnly); }
        public Vector3 GetTransformVector(ArrayList polys) { return GetTransformVector(this, polys); }
        public bool GetOpenEdgeNormals(out Vector3 edgeNormalOut, out Vector3 faceNormalOut) { return GetOpenEdgeNormals(this, out edgeNormalOut, out faceNormalOut); }
        public bool IsConcaveBorderVertes(out BaseEdge eA, out BaseEdge eB) { return IsConcaveBorderVertes(this, out eA, out eB); }
        public void GetRetopProjectInfo(out Vector3 projPt, out Vector3 projDir) { GetRetopProjectInfo(this, out projPt, out projDir); }
        public void GetOrderedEdgesAndPolys(out ArrayList arEdges, out ArrayList arPolys) { GetOrderedEdgesAndPolys(this, out arEdges, out arPolys); }
        public bool IsOpenVertex() { return IsOpenVertex(this); }
        public Vertex GetSubVertex() { return GetSubVertex(this); }
        public Vertex GetTopSubParentVertex() { return GetTopSubParentVertex(this); }
        public void ReplacePoly(BasePolygon polyOld, BasePolygon polyNew) { ReplacePoly(this, polyOld, polyNew); }
        public void ReplacePolys(ArrayList oldPolys, BasePolygon newPoly) { ReplacePolys(this, oldPolys, newPoly); }
        public void SplitPoly(BasePolygon polyOld, params BasePolygon[] polysNew) { SplitPoly(this, polyOld, polysNew); }
        public void UpdateGroupingsAfterPolysRemoved(Vertex referenceVertex) { UpdateGroupingsAfterPolysRemoved(this, referenceVertex); }
        #endregion
    }
}
