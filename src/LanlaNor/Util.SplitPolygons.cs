/*
 * Implements topology helpers for editable polygon meshes. They split a selection of polygons away
 * from the rest along its boundary, detach vertices shared by selected and unselected polygons,
 * reorder mirrored polygons so their winding agrees, unify and flip facing, and build plane cuts
 * across a polygon. Most routines read and write per-index side arrays on the Component (modeling
 * aid, geometry and skin infos), keyed by polyIndexInArray, edgeIndexInArray or
 * vertexIndexInArray, so the objects passed in must belong to that component. Several routines use
 * the generalFlag and generalFlag1 fields as scratch marks and set them afresh before use.
 * FlipPolygons reverses winding and, when asked, hands each flipped polygon and its mirror to
 * RewindPolygonOnResymmetry, which realigns the mirror.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using SlimDX;
namespace LanlaNor
{
    namespace AnimationDesign
    {
        public partial class Util
        {
            /// <summary>
            /// Returns true when any boundary split reported a major modification. The three out
            /// lists run in parallel: entry i of each holds the fixed vertices, split vertices and
            /// split edges of the i-th boundary processed, in group order and then boundary order.
            /// When breakPivotVertex is false and pivot vertices were duplicated, one more pair
            /// (original border vertices and their copies) is appended to ar_fixedVerts and
            /// ar_splitVerts only, so ar_splitEdges can then be one entry shorter than the other
            /// two.
            /// </summary>
            public static bool SplitPolygons(Component component, ArrayList polys, bool markSplitItemLink, bool splitOpenEdge, bool breakPivotVertex, out ArrayList ar_fixedVerts, out ArrayList ar_splitVerts, out ArrayList ar_splitEdges)
            {
                ar_fixedVerts = new ArrayList();
                ar_splitVerts = new ArrayList();
                ar_splitEdges = new ArrayList();

                bool isMAJOR_MODIFICATION = false;

                // The polygons are copied into a new list, which is handed to
                // BuildPolygonSelectionGroups in place of polys.
                ArrayList listA = new ArrayList();
                foreach (Polygon poly in polys)
                {
                    listA.Add(poly);
                }

                // Each group supplies its polygons, its edge boundaries and its border vertices,
                // all of which are used below.
                ArrayList groups = BuildPolygonSelectionGroups(listA);

                //allocate newGeometryInfo in memory before actual Splitting
                int numEdgeToAlloc = 0;
                // Each boundary edge is counted once as a new edge and once as a new vertex. For
                // example, two boundaries of 6 and 4 edges reserve 10 edges and 10 vertices. No
                // polygons are reserved.
                int numVertexToAlloc = 0;
                int numPolygonToAlloc = 0;

                foreach (PolygonSelectionGroup group in groups)
                {
                    foreach (ArrayList boundary in group.edgeBoundarys)
                    {
                        numEdgeToAlloc += boundary.Count;
                        numVertexToAlloc += boundary.Count;
                    }
                }
                component.AllocateNewGeometryInMemory(numEdgeToAlloc, numVertexToAlloc, numPolygonToAlloc);

                // Splits each boundary in turn, after marking which side of it SplitAlongEdgs
                // should treat as positive.
                foreach (PolygonSelectionGroup group in groups)
                {
                    foreach (ArrayList boundary in group.edgeBoundarys)
                    {
                        // Cancellation breaks out of only the remaining boundaries of the current
                        // group. The outer loop still moves on to later groups, where this check
                        // runs again at their first boundary.
                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                        {
                            break;
                        }

                        // First every polygon touching a boundary edge is marked positive. Then
                        // the group's own polygons and all their edges are cleared below. After
                        // both loops, the positive marks from this pass remain on the neighbouring
                        // polygons outside the group. Running the two loops in the other order
                        // would leave the group's own boundary polygons marked positive as well.
                        foreach (Edge edge in boundary)
                        {
                            BasePolygon polyA = BaseEdge.GetPolyA(edge);
                            BasePolygon polyB = BaseEdge.GetPolyB(edge);
                            if (polyA != null)
                            {
                                component.ar_PolygonModelingAidInfos[polyA.polyIndexInArray].OnPositiveSide = true;
                            }
                            if (polyB != null)
                            {
                                component.ar_PolygonModelingAidInfos[polyB.polyIndexInArray].OnPositiveSide = true;
                            }
                        }
                        foreach (Polygon polygon in group.polys)
                        {
                            component.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].OnPositiveSide = false;
                            foreach (Edge edge in BasePolygon.GetEdgeArray(polygon))
                            {
                                component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = false;
                            }
                        }
                        bool hasMajorModification = false;

                        ArrayList fixedVerts;
                        ArrayList splitVerts;
                        // Splits along this boundary using the side marks just set. The returned
                        // edges and the fixed and split vertex lists are stored at the same index
                        // in the three out lists.
                        ArrayList splitEdges = SplitAlongEdgs(boundary, null, false, component, false, markSplitItemLink, splitOpenEdge, out hasMajorModification, out fixedVerts, out splitVerts);
                        ar_fixedVerts.Add(fixedVerts);
                        ar_splitVerts.Add(splitVerts);
                        ar_splitEdges.Add(splitEdges);

                        // A major modification on any single boundary makes the whole call return
                        // true.
                        if (hasMajorModification)
                        {
                            isMAJOR_MODIFICATION = true;
                        }
                    }
                }

                //when breakPivotVertex flag is false , each selected boundary vertex will be duplicated, 
                //selected polygons will transplant to the duplicated vertex
                if (!breakPivotVertex)
                {
                    // borderVerts and copiedBorderVerts stay index-aligned: the copy at position i
                    // was cloned from the vertex at position i.
                    ArrayList borderVerts = new ArrayList();
                    ArrayList copiedBorderVerts = new ArrayList();
                    foreach (PolygonSelectionGroup group1 in groups)
                    {

                        foreach (Vertex bv in group1.borderVerts)
                        {
                            if (bv != null)
                            {
                                ArrayList edgeGroups;
                                ArrayList verts;
                                int numFlips;
                                // edgeGroups holds the fans of edges around the vertex. A vertex
                                // with only one fan has nothing to separate and is skipped.
                                ModelUtil.GetVertexEdgeGroup(bv, out edgeGroups, out verts, out numFlips);
                                if (edgeGroups.Count > 1)
                                {
                                    ArrayList unselectedGroups = new ArrayList();
                                    ArrayList selectedGroups = new ArrayList();
                                    bool unqualified = false;//vertex on the border of the selection arear should have 1 selected fan 
                                    //and 1 unselected fan.
                                    foreach (ArrayList fan in edgeGroups)
                                    {
                                        // A fan is classified by the selection state of the
                                        // polygons on both sides of its edges. A fan whose edges
                                        // have no polygons at all lands in neither list and is
                                        // ignored.
                                        bool hasSelectedEdge = false;
                                        bool hasUnselectedEdge = false;
                                        foreach (Edge edge in fan)
                                        {
                                            BasePolygon polyA = BaseEdge.GetPolyA(edge);
                                            BasePolygon polyB = BaseEdge.GetPolyB(edge);
                                            if (polyA != null)
                                            {
                                                if (polyA.selected)
                                                {
                                                    hasSelectedEdge = true;
                                                }
                                                else
                                                {
                                                    hasUnselectedEdge = true;
                                                }
                                            }
                                            if (polyB != null)
                                            {
                                                if (polyB.selected)
                                                {
                                                    hasSelectedEdge = true;
                                                }
                                                else
                                                {
                                                    hasUnselectedEdge = true;
                                                }
                                            }
                                        }
                                        // A mixed fan means the selection border passes through
                                        // the fan itself. Such a vertex cannot be split by whole
                                        // fans, so it is left unchanged.
                                        if (hasSelectedEdge && hasUnselectedEdge)
                                        {
                                            unqualified = true;
                                            break;
                                        }
                                        else if (hasUnselectedEdge)
                                        {
                                            unselectedGroups.Add(fan);
                                        }
                                        else if (hasSelectedEdge)
                                        {
                                            selectedGroups.Add(fan);
                                        }
                                    }
                                    // Only a vertex with no mixed fan and at least one fan of each
                                    // kind is duplicated. For example, fans {selected},
                                    // {unselected}, {selected} give two fans to the copy and one
                                    // to the original.
                                    if ((!unqualified) && (selectedGroups.Count > 0) && (unselectedGroups.Count > 0))
                                    {
                                        Vertex vertex = bv;
                                        // The clone gets the original's colour and hard-corner
                                        // flag and, when present, its skin indices and weights,
                                        // copied into newly allocated arrays rather than shared.
                                        Vertex newVertex = Vertex.Clone(vertex);
                                        borderVerts.Add(bv);
                                        copiedBorderVerts.Add(newVertex);
                                        component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vertexColor = component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor;

                                        component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].isSubdHardCorner = component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].isSubdHardCorner;

                                        // Skin data is copied only when the component has skin
                                        // infos and the source vertex has a non-empty index array.
                                        // The weights array is then copied at its own length
                                        // alongside the indices.
                                        if (vertex.component.ar_VertexSkinInfos != null)
                                        {
                                            int[] indics = vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices;
                                            if (indics != null && indics.Length > 0)
                                            {
                                                newVertex.component.ar_VertexSkinInfos[newVertex.vertexIndexInArray].blendingFrameIndices = new int[vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length];

                                                vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.CopyTo(newVertex.component.ar_VertexSkinInfos[newVertex.vertexIndexInArray].blendingFrameIndices, 0);
                                                newVertex.component.ar_VertexSkinInfos[newVertex.vertexIndexInArray].blendingWeights = new float[vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.Length];
                                                vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights.CopyTo(newVertex.component.ar_VertexSkinInfos[newVertex.vertexIndexInArray].blendingWeights, 0);
                                            }
                                        }

                                        // With markSplitItemLink set, the two vertices are linked
                                        // both ways through splitVertex.
                                        if (markSplitItemLink)
                                        {
                                            vertex.splitVertex = newVertex;
                                            newVertex.splitVertex = vertex;
                                        }
                                        // Edges from all unselected fans are pooled into one list,
                                        // and edges from all selected fans into another.
                                        ArrayList unselectedEdges = new ArrayList();

                                        ArrayList selectedEdges = new ArrayList();
                                        foreach (ArrayList eg in selectedGroups)
                                        {
                                            foreach (Edge edge in eg)
                                            {
                                                selectedEdges.Add(edge);
                                            }
                                        }
                                        foreach (ArrayList eg in unselectedGroups)
                                        {
                                            foreach (Edge edge in eg)
                                            {
                                                unselectedEdges.Add(edge);
                                            }
                                        }
                                        // The original keeps the unselected fans and the clone
                                        // takes the selected ones, so the selected polygons end up
                                        // on the new vertex. Groupings are refreshed on each side
                                        // after its edges are reassigned; the clone's refresh is
                                        // given the original vertex.
                                        BaseVertex.AssignEdges(vertex, unselectedEdges);
                                        Vertex.UpdateGroupingsAfterPolysRemoved(vertex, null);
                                        BaseVertex.AssignEdges(newVertex, selectedEdges);
                                        Vertex.UpdateGroupingsAfterPolysRemoved(newVertex, vertex);
                                        SetNewVertexSymmetryNatrue(newVertex, vertex);
                                    }
                                }
                            }
                        }
                    }

                    // The extra pair is appended only when at least one vertex was duplicated.
                    if (borderVerts.Count > 0)
                    {
                        ar_fixedVerts.Add(borderVerts);
                        ar_splitVerts.Add(copiedBorderVerts);
                    }
                }
                return isMAJOR_MODIFICATION;
            }

            /// <summary>
            /// Repeatedly detaches vertices whose surrounding polygons are partly selected, working
            /// in passes over the list. Each pass clears generalFlag on every listed vertex, calls
            /// CreateSplitVertex on each mixed vertex, and flags those for which it returns null.
            /// The next pass runs on the unflagged vertices, which include both split vertices and
            /// vertices that were not mixed. Looping stops when a pass splits nothing or no
            /// unflagged vertex remains.
            /// </summary>
            private static void SplitPivotVertex(Component component, ArrayList vertices)
            {
                while (true)
                {
                    foreach (Vertex v in vertices)
                    {
                        v.generalFlag = false;
                    }
                    bool successtd3 = false;

                    foreach (Vertex vert in vertices)
                    {
                        // Scanning stops as soon as both a selected and an unselected polygon have
                        // been seen.
                        ArrayList allPolys = BaseVertex.GetAllPolysFromSmoothGroups(vert);
                        bool hasSelectedFace = false;
                        bool hasUnselectedFace = false;

                        foreach (Polygon face in allPolys)
                        {

                            if (face.selected)
                            {
                                hasSelectedFace = true;
                            }
                            else
                            {
                                hasUnselectedFace = true;
                            }
                            if (hasSelectedFace && hasUnselectedFace)
                            {
                                break;
                            }
                        }
                        if (hasSelectedFace && hasUnselectedFace)
                        {
                            Vertex newvert = CreateSplitVertex(vert);
                            if (newvert != null)
                            {
                                successtd3 = true;
                            }
                            else
                            {
                                vert.generalFlag = true;
                            }
                        }
                    }
                    // A pass with no successful split ends the loop, so it cannot repeat forever
                    // on vertices that will not split.
                    if (!successtd3)
                    {
                        break;
                    }
                    ArrayList newvertices = new ArrayList();
                    foreach (Vertex vertt in vertices)
                    {
                        if (vertt.generalFlag != true)
                        {
                            newvertices.Add(vertt);
                        }
                    }
                    if (newvertices.Count == 0)
                    {
                        break;
                    }
                    vertices = newvertices;
                }
            }

            /// <summary>
            /// Moves the selected polygons around vertex onto a clone, leaving the unselected ones
            /// on the original, and returns the clone. It returns null without changing anything
            /// when all surrounding polygons share one selection state, including when there are
            /// none.
            /// </summary>
            private static Vertex CreateSplitVertex(Vertex vertex)
            {
                ArrayList selectedPolys = new ArrayList();
                ArrayList unselectedPolys = new ArrayList();

                ArrayList allPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
                foreach (Polygon poly in allPolys)
                {

                    if (poly.selected)
                    {
                        selectedPolys.Add(poly);
                    }
                    else
                    {
                        unselectedPolys.Add(poly);
                    }

                }
                if (selectedPolys.Count == 0 || unselectedPolys.Count == 0)
                {
                    return null;
                }
                else
                {

                    // In each selected polygon, the clone replaces the vertex in the polygon
                    // itself and in each edge whose A or B end is the vertex (the A end is checked
                    // first). That edge and polygon are then detached from the original's lists.
                    Vertex newVertex = Vertex.Clone(vertex);
                    foreach (Polygon sp in selectedPolys)
                    {

                        BasePolygon.ReplaceVertex(sp, vertex, newVertex);
                        foreach (Edge edge in BasePolygon.GetEdgeArray(sp))
                        {

                            if (BaseEdge.GetVertA(edge) == vertex)
                            {

                                BaseEdge.SetVertA(edge, newVertex);
                            }
                            else if (BaseEdge.GetVertB(edge) == vertex)
                            {
                                BaseEdge.SetVertB(edge, newVertex);
                            }

                            BaseVertex.RemoveEdge(vertex, edge);
                        }


                        ModelUtil.RemoveVertexPolysForWelding(vertex, sp);
                    }
                    // The unselected polygons' edges, and the polygons themselves, are removed
                    // from the clone's lists.
                    foreach (Polygon up in unselectedPolys)
                    {
                        foreach (Edge ue in BasePolygon.GetEdgeArray(up))
                        {

                            BaseVertex.RemoveEdge(newVertex, ue);
                        }
                        ModelUtil.RemoveVertexPolysForWelding(newVertex, up);
                    }
                    // Smooth groups are rebuilt on both vertices once the polygon sets are final,
                    // and basic info is copied across last.
                    BaseVertex.AssignAttachingSmoothGroup(vertex);
                    BaseVertex.AssignAttachingSmoothGroup(newVertex);
                    Vertex.CopyBasicInfo(vertex, newVertex);
                    return newVertex;
                }
            }

            /// <summary>
            /// Rewinds each mirrored polygon pair once, and only when the component has a symmetry
            /// axis (symmetryAxis above -1). generalFlag marks polygons not yet handled. The first
            /// flagged polygon met becomes the source and its mirror the target, and both flags are
            /// cleared, so the mirror is not later handled as a source. The order in ar_Polys
            /// therefore decides which side of each pair sets the winding.
            /// </summary>
            public static void RewindPolygonOnResymmetry(Component c)
            {
                if (c.symmetryAxis > -1)
                {
                    foreach (BasePolygon p in c.ar_Polys)
                    {
                        if (p != null)
                        {
                            p.generalFlag = true;
                        }
                    }
                    foreach (BasePolygon poly in c.ar_Polys)
                    {
                        if (poly != null && poly.generalFlag)
                        {
                            poly.generalFlag = false;
                            BasePolygon symPoly = BasePolygon.GetSymmetricalPolygon(poly);
                            if (symPoly != null)
                            {
                                symPoly.generalFlag = false;
                                RewindPolygonOnResymmetry(poly, symPoly);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reorders targetPoly's vertices and edges to the mirrored, reversed winding of
            /// sourcePoly. This happens only when the target already holds exactly those elements
            /// in some rotation of its own order or of its reversal. Otherwise, or when vertex or
            /// edge counts differ, the target is left unchanged.
            /// </summary>
            public static void RewindPolygonOnResymmetry(BasePolygon sourcePoly, BasePolygon targetPoly)
            {
                BaseVertex[] sv = BasePolygon.GetVertexArray(sourcePoly);
                BaseEdge[] se = BasePolygon.GetEdgeArray(sourcePoly);
                BaseVertex[] tv = BasePolygon.GetVertexArray(targetPoly);
                BaseEdge[] te = BasePolygon.GetEdgeArray(targetPoly);
                if (sv.Length == tv.Length)
                {
                    if (sv.Length == tv.Length)
                    {
                        if (se.Length == te.Length)
                        {
                            BaseVertex[] reversedSv = new BaseVertex[sv.Length];
                            BaseEdge[] reversedSe = new BaseEdge[se.Length];
                            //reserse source poly temporarily
                            for (int i = 0; i < sv.Length; i++)
                            {
                                // Keeps vertex 0 in place and reverses the rest: with 4 vertices
                                // the order becomes 0,3,2,1.
                                reversedSv[i] = sv[((sv.Length - i) % sv.Length)];
                            }

                            for (int i = 0; i < se.Length; i++)
                            {
                                // Edges are fully reversed, giving 3,2,1,0 for 4 edges. This
                                // matches the vertex order above when edge i joins vertex i and
                                // vertex i+1.
                                reversedSe[i] = se[((se.Length - 1 - i) % se.Length)];
                            }

                            sv = reversedSv;
                            se = reversedSe;

                            // Each element is swapped for its mirror counterpart; an element with
                            // no counterpart is kept as it is.
                            for (int i = 0; i < sv.Length; i++)
                            {
                                BaseVertex svtx = BaseVertex.GetSymmetricalVertex(sv[i]);
                                if (svtx != null)
                                {
                                    sv[i] = svtx;
                                }
                                BaseEdge sed = BaseEdge.GetSymmetricalEdge(se[i]);
                                if (sed != null)
                                {
                                    se[i] = sed;
                                }

                            }

                            // There are two attempts: first the target as it stands, then the
                            // target reversed the same way as the source.
                            for (int i = 0; i < 2; i++)
                            {
                                if (i == 1)
                                {
                                    BaseVertex[] reversedTv = new BaseVertex[tv.Length];
                                    BaseEdge[] reversedTe = new BaseEdge[te.Length];
                                    for (int j = 0; j < tv.Length; j++)
                                    {
                                        reversedTv[j] = tv[(tv.Length - j) % tv.Length];
                                        reversedTe[j] = te[(tv.Length - j - 1) % tv.Length];
                                    }
                                    tv = reversedTv;
                                    te = reversedTe;
                                }

                                // Finds where the source's first vertex sits in the target. If it
                                // is absent, this attempt cannot match.
                                int svIndex = -1;
                                for (int svci = 0; svci < tv.Length; svci++)
                                {
                                    if (tv[svci] == sv[0])
                                    {
                                        svIndex = svci;
                                        break;
                                    }
                                }

                                if (svIndex > -1)
                                {
                                    bool reversed = false;
                                    // The comparison runs when a rotation is needed or on the
                                    // reversed attempt. An unreversed target that already starts
                                    // at that vertex skips it.
                                    if ((svIndex > 0) || (reversed) || (i > 0))
                                    {
                                        // Rotates the target to start at svIndex. With tv =
                                        // [B,C,D,A] and sv[0] = A, svIndex is 3, and the copy
                                        // reads tv[3], tv[0], tv[1], tv[2] = A,B,C,D.
                                        BaseVertex[] copiedTv = new BaseVertex[tv.Length];
                                        BaseEdge[] copiedTe = new BaseEdge[te.Length];
                                        for (int j = 0; j < tv.Length; j++)
                                        {

                                            if (reversed)
                                            {
                                                copiedTv[j] = tv[(tv.Length + svIndex - j) % tv.Length];
                                                copiedTe[j] = te[(tv.Length + svIndex - j) % tv.Length]; ;
                                            }
                                            else
                                            {
                                                copiedTv[j] = tv[(tv.Length + svIndex + j) % tv.Length];
                                                copiedTe[j] = te[(tv.Length + svIndex + j) % tv.Length]; ;
                                            }
                                        }


                                        // Every vertex and edge must match position by position.
                                        // Only then is the source order written into the target,
                                        // and the method returns without trying the other attempt.
                                        bool isSCSWHCSP = true;
                                        for (int j = 0; j < tv.Length; j++)
                                        {
                                            if ((copiedTv[j] != sv[j]) || (copiedTe[j] != se[j]))
                                            {
                                                isSCSWHCSP = false;
                                            }
                                        }
                                        if (isSCSWHCSP)
                                        {
                                            BasePolygon.AssignVertexs(targetPoly, sv);
                                            BasePolygon.AssignEdges(targetPoly, se);
                                            return;
                                        }

                                    }
                                }
                            }
                        }

                    }
                }
            }

            /// <summary>
            /// Makes the given polygons face consistently through a breadth-first walk over shared
            /// edges, then flips those that disagree with the start of their connected region. The
            /// walk prefers to start at a border polygon, so border polygons keep their winding
            /// where possible.
            /// </summary>
            public static void UnifyPolygonFacing(Component c, ArrayList polys)
            {
                // polyMask and isBorderPoly are indexed by polyIndexInArray, so each listed
                // polygon's index must be below ar_Polys.Length.
                bool[] polyMask = new bool[c.ar_Polys.Length];
                foreach (Polygon p in polys)
                {
                    polyMask[p.polyIndexInArray] = true;
                }

                // A listed polygon is a border polygon when any of its edges has a polygon on the
                // other side that is not in the list. Open edges with no neighbour do not count.
                bool[] isBorderPoly = new bool[c.ar_Polys.Length];
                foreach (Polygon p in polys)
                {
                    foreach (Edge edge in BasePolygon.GetEdgeArray(p))
                    {
                        BasePolygon ap = BaseEdge.GetPolyA(edge);
                        BasePolygon bp = BaseEdge.GetPolyB(edge);
                        // otherPoly is the polygon across the edge from p: polyA is taken unless
                        // it is p itself.
                        BasePolygon otherPoly = ap != p ? ap : bp;
                        if (otherPoly != null)
                        {
                            if (!polyMask[otherPoly.polyIndexInArray])
                            {
                                isBorderPoly[p.polyIndexInArray] = true;
                            }
                        }
                    }
                }
                // generalFlag marks polygons to flip and starts false everywhere. generalFlag1
                // marks visited polygons and starts true for unlisted ones, which keeps the walk
                // inside the list.
                foreach (Polygon poly in c.ar_Polys)
                {
                    if (poly != null)
                    {
                        poly.generalFlag = false;
                        poly.generalFlag1 = false;
                        if (!polyMask[poly.polyIndexInArray])
                        {
                            poly.generalFlag1 = true;
                        }
                    }
                }

                //flip polys , leave the border polys unchanged as much as we can
                while (true)
                {
                    // Each outer iteration handles one connected region of unvisited listed
                    // polygons. The loop ends once all of them are visited.
                    Polygon startPoly = null;
                    foreach (Polygon p in polys)
                    {
                        if (!p.generalFlag1)
                        {
                            if (isBorderPoly[p.polyIndexInArray])
                            {
                                startPoly = p;
                                break;
                            }
                        }
                    }
                    // With no unvisited border polygon left, any unvisited listed polygon starts
                    // the next region, for example a region with no border at all.
                    if (startPoly == null)
                    {
                        foreach (Polygon p in polys)
                        {
                            if (!p.generalFlag1)
                            {
                                startPoly = p;
                                break;
                            }
                        }
                    }
                    if (startPoly == null)
                    {
                        break;
                    }
                    // The start polygon keeps generalFlag false, so its own winding is the
                    // reference for its whole region.
                    ArrayList traversedPolys = new ArrayList();
                    traversedPolys.Add(startPoly);
                    while (traversedPolys.Count > 0)
                    {
                        // Marks the current ring as visited. Neighbours are also marked as they
                        // are queued, so each polygon is queued only once.
                        foreach (object o in traversedPolys)
                        {
                            ((Polygon)o).generalFlag1 = true;
                        }

                        ArrayList currentRing = new ArrayList();
                        foreach (Polygon p in traversedPolys)
                        {
                            foreach (Edge edge in BasePolygon.GetEdgeArray(p))
                            {
                                Polygon ap1 = (Polygon)BaseEdge.GetPolyA(edge);
                                Polygon bp1 = (Polygon)BaseEdge.GetPolyB(edge);
                                Polygon otherPoly = ap1 != p ? ap1 : bp1;
                                if (otherPoly != null)
                                {
                                    if (!otherPoly.generalFlag1)
                                    {
                                        otherPoly.generalFlag1 = true;
                                        currentRing.Add(otherPoly);
                                        // The first polygon to reach a neighbour decides the
                                        // neighbour's flag. The neighbour copies p's flip mark
                                        // when the two agree across the shared edge, and takes the
                                        // opposite when Is2PolysFlipped reports them reversed.
                                        // Later neighbours do not recheck it.
                                        bool reverseFacing = Is2PolysFlipped(p, otherPoly, (Vertex)BaseEdge.GetVertA(edge), (Vertex)BaseEdge.GetVertB(edge));
                                        if (reverseFacing)
                                        {
                                            otherPoly.generalFlag = !p.generalFlag;
                                        }
                                        else
                                        {
                                            otherPoly.generalFlag = p.generalFlag;
                                        }
                                    }
                                }
                            }
                        }
                        traversedPolys = currentRing;
                    }
                }
                // Only listed polygons can have generalFlag set here, because unlisted ones were
                // cleared and never visited.
                ArrayList flippingFace = new ArrayList();
                foreach (Polygon p in c.ar_Polys)
                {
                    if (p != null)
                    {
                        if (p.generalFlag)
                        {
                            flippingFace.Add(p);
                        }
                    }
                }
                FlipPolygons(c, flippingFace);
            }

            /// <summary>
            /// Flips without touching mirror polygons.
            /// </summary>
            public static void FlipPolygons(Component component, ArrayList polys)
            {
                FlipPolygons(component, polys, false);
            }
            /// <summary>
            /// Reverses each polygon's winding in place. With symmetrically set and a symmetry axis
            /// defined, each flipped polygon's mirror is rewound to match. The mirror is skipped
            /// when it is null or is in the same list, since it is then flipped itself.
            /// </summary>
            public static void FlipPolygons(Component component, ArrayList polys, bool symmetrically)
            {
                foreach (Polygon poly in polys)
                {
                    // Vertex 0 stays first and the rest are reversed: [v0,v1,v2,v3] becomes
                    // [v0,v3,v2,v1].
                    BaseVertex[] vertices = BasePolygon.GetVertexArray(poly);
                    ArrayList allVerts = new ArrayList();
                    allVerts.Add(vertices[0]);
                    for (int i = vertices.Length - 1; i > 0; i--)
                    {
                        allVerts.Add(vertices[i]);
                    }
                    BasePolygon.AssignVertexs(poly, allVerts);

                    ArrayList edges = new ArrayList();
                    BaseEdge[] es = BasePolygon.GetEdgeArray(poly);
                    // Edges are reversed completely: [e0,e1,e2,e3] becomes [e3,e2,e1,e0].
                    for (int i = es.Length - 1; i > -1; i--)
                    {
                        edges.Add(es[i]);
                    }
                    BasePolygon.AssignEdges(poly, edges);

                    if (symmetrically)
                    {
                        if (component.symmetryAxis > -1)
                        {
                            Polygon symPoly = (Polygon)BasePolygon.GetSymmetricalPolygon(poly);
                            if ((symPoly != null) && (!polys.Contains(symPoly)))
                            {
                                RewindPolygonOnResymmetry(poly, symPoly);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Reports whether any other polygon around the vertex (taken from its smooth groups)
            /// is already marked as cut. If so, cutOnExistingLine tells whether one of those cuts
            /// has a cut point on this very vertex. BuildPolyCutsBaseOnFirstVertex relies on this
            /// to reuse points on existing cuts instead of testing the plane.
            /// </summary>
            private static bool VertexCutDependsOnExistingCutLine(Vertex vertex, Polygon poly, out bool cutOnExistingLine)
            {
                cutOnExistingLine = false;
                bool hasExistingCutline = false;
                ArrayList allPolys = BaseVertex.GetAllPolysFromSmoothGroups(vertex);
                if (allPolys.Count > 0)
                {
                    Component pdComponent = (Component)vertex.component;
                    foreach (Polygon pol in allPolys)
                    {
                        if (pol != poly)
                        {
                            if (pdComponent.ar_PolygonModelingAidInfos[pol.polyIndexInArray].cut)
                            {
                                hasExistingCutline = true;
                                if (pdComponent.ar_PolygonModelingAidInfos[pol.polyIndexInArray].cuts != null)
                                {
                                    foreach (ModelDesigner.PolygonCut pc in pdComponent.ar_PolygonModelingAidInfos[pol.polyIndexInArray].cuts)
                                    {
                                        foreach (ModelDesigner.CutPoint cp in pc.cutPoints)
                                        {
                                            // break leaves only the cut-point loop. The remaining
                                            // cuts and polygons are still scanned, though both
                                            // results are already settled.
                                            if (cp.vertex == vertex)
                                            {
                                                cutOnExistingLine = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }

                return hasExistingCutline;
            }

            /// <summary>
            /// Does the same check across an edge: looks at the polygon on the other side of edge
            /// from poly and, if it is cut, checks whether one of its cut points lies on this edge.
            /// If so, that point's position along the edge is returned in edgeCutPos. With no
            /// polygon on the other side, both flags are false and the position is 0.
            /// </summary>
            private static bool EdgeCutDependsOnExistingCutline(Edge edge, Polygon poly, out bool cutOnExistingLine, out float edgeCutPos)
            {
                cutOnExistingLine = false;
                edgeCutPos = 0;
                bool hasExistingLine = false;
                Polygon symPyl = BaseEdge.GetPolyA(edge) != poly ? (Polygon)BaseEdge.GetPolyA(edge) : (Polygon)BaseEdge.GetPolyB(edge);

                if (symPyl != null)
                {
                    Component pdComponent = (Component)symPyl.component;
                    if (pdComponent.ar_PolygonModelingAidInfos[symPyl.polyIndexInArray].cut)
                    {
                        hasExistingLine = true;
                        if (pdComponent.ar_PolygonModelingAidInfos[symPyl.polyIndexInArray].cuts != null)
                        {

                            foreach (ModelDesigner.PolygonCut spc in pdComponent.ar_PolygonModelingAidInfos[symPyl.polyIndexInArray].cuts)
                            {
                                foreach (ModelDesigner.CutPoint scp in spc.cutPoints)
                                {

                                    // When several cuts of the neighbour touch this edge, the
                                    // position from the last one in list order is kept, because
                                    // break leaves only the inner loop.
                                    if ((scp.edge == edge))
                                    {
                                        cutOnExistingLine = true;
                                        edgeCutPos = scp.edgePosition;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                }
                return hasExistingLine;
            }


            /// <summary>
            /// Returns true when the vertex lies within snapRange of the plane, measured as |dot(p
            /// - planePt, planeNormal)|. That is a true distance only for a unit-length normal, and
            /// a value equal to snapRange counts as off the plane.
            /// </summary>
            private static bool DoesVertexSitsOnCutPlane(float snapRange, Polygon poly, Vertex vertex, Vector3 planePt, Vector3 planeNormal)
            {
                bool onCutLine = false;
                Vector3 p1 = vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                float p1p2dotprod = System.Math.Abs(Vector3.Dot(p1 - planePt, planeNormal));

                if (p1p2dotprod < snapRange)
                {
                    onCutLine = true;
                }
                return onCutLine;
            }

            /// <summary>
            /// Returns the cut position measured from vertex A toward vertex B, as a fraction of
            /// the edge length.
            /// </summary>
            private static float GetEdgeCutPosition(Edge edge, Vector3 planePt, Vector3 planeNormal)
            {
                Vertex v1 = (Vertex)BaseEdge.GetVertA(edge);
                Vertex v2 = (Vertex)BaseEdge.GetVertB(edge);
                Vector3 p1 = v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
                Vector3 p2 = v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX;
                return GetLineCutPosition(p1, p2, planePt, planeNormal);
            }

            /// <summary>
            /// Returns t, where the infinite line through ptStart and ptEnd meets the plane, as a
            /// fraction of the segment: 0 at ptStart and 1 at ptEnd. Values outside 0..1 are
            /// returned unclamped.
            /// </summary>
            public static float GetLineCutPosition(Vector3 ptStart, Vector3 ptEnd, Vector3 planePt, Vector3 planeNormal)
            {
                float edgCutPos = float.NegativeInfinity;
                Vector3 p1 = ptStart;
                Vector3 p2 = ptEnd;
                Vector3 dir = p2 - p1;
                float length = (p2 - p1).Length();
                float cp_nmlProj = Vector3.Dot(dir, planeNormal);
                float cp_p1p2dotprod = Vector3.Dot(planePt - p1, planeNormal);

                // float.NegativeInfinity is returned when the line is parallel to the plane or
                // ptStart lies exactly on it. Callers testing 0 < t < 1 therefore treat both cases
                // as no crossing.
                if ((cp_p1p2dotprod != 0) && (cp_nmlProj != 0))
                {
                    // Example: ptStart (0,0,0), ptEnd (2,0,0), and a plane through (0.5,0,0) with
                    // normal (1,0,0) give cp_nmlProj = 2, cp_p1p2dotprod = 0.5, t = 0.25 and cutPt
                    // = (0.5,0,0).
                    float t = cp_p1p2dotprod / cp_nmlProj;
                    if ((!float.IsInfinity(t)) && (!float.IsNaN(t)))
                    {
                        // Projecting cutPt onto the normalised direction and dividing by the
                        // length gives t again: 0.5 / 2 = 0.25 in the example.
                        Vector3 cutPt = p1 + t * dir;
                        dir.Normalize();
                        edgCutPos = Vector3.Dot(cutPt - p1, dir) / length;
                    }
                }

                return edgCutPos;

            }

            /// <summary>
            /// Builds cut lines across poly that all start at its first vertex. Vertices 1..n-1 are
            /// tested as cut points and inner edges as crossings; cut points on existing
            /// neighbouring cut lines take precedence over the plane test. Each new PolygonCut goes
            /// into the cuts list in the polygon's modeling aid info, which is created on first
            /// use.
            /// </summary>
            private static void BuildPolyCutsBaseOnFirstVertex(float snapRange, Vector3 planePt, Vector3 planeNormal, Polygon poly)
            {
                Component pdComponent = (Component)poly.component;
                BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
                bool foundCutPoint = false;
                ModelDesigner.PolygonCut poc = null;
                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);

                // foundCutPoint carries over between iterations: it is true when the previous
                // vertex was taken as a vertex cut point, and poc then holds that cut.
                for (int k = 1; k < verts.Length; k++)
                {
                    Vertex vertex = (Vertex)verts[k];

                    //cut point can be a vertex
                    Edge edge = null;
                    bool hasCutPointOnVertex = false;
                    bool cutOnExistingLine;
                    // When a neighbouring polygon already has cuts, the vertex counts only if one
                    // of them passes through it, and the plane is not tested. Otherwise the vertex
                    // counts when it lies within snapRange of the plane.
                    if (VertexCutDependsOnExistingCutLine(vertex, poly, out cutOnExistingLine))
                    {
                        hasCutPointOnVertex = cutOnExistingLine;
                    }
                    else if (DoesVertexSitsOnCutPlane(snapRange, poly, vertex, planePt, planeNormal))
                    {
                        hasCutPointOnVertex = true;
                    }
                    //cut point can sit on an edge between used vertice
                    bool pesOnEdge = false;
                    float edgCutPos = 0;
                    // An edge crossing is looked for only when neither this vertex nor the
                    // previous one is a vertex cut point, and only from k = 2. The edge index k-1
                    // therefore runs from 1 to n-2.
                    if (!foundCutPoint)
                    {
                        if (!hasCutPointOnVertex)
                        {
                            if (k > 1)
                            {
                                edge = (Edge)edges[k - 1];
                                bool cutOnExistingLine1;

                                // Existing cuts on the neighbour across the edge again take
                                // precedence. Otherwise the plane must cross strictly inside the
                                // edge, so a crossing at an endpoint, or a NegativeInfinity
                                // result, is rejected.
                                if (EdgeCutDependsOnExistingCutline(edge, poly, out cutOnExistingLine1, out edgCutPos))
                                {
                                    pesOnEdge = cutOnExistingLine1;
                                }
                                else
                                {
                                    edgCutPos = GetEdgeCutPosition(edge, planePt, planeNormal);
                                    if (edgCutPos > 0 && edgCutPos < 1)
                                    {
                                        pesOnEdge = true;
                                    }
                                }

                            }

                        }
                    }



                    if (hasCutPointOnVertex)
                    {

                        // A new run of vertex cut points starts a cut from vertex 0 to this
                        // vertex. acrossFaces gets k-2 and k-1 when they fall within 0..n-3. For a
                        // quad, k = 1 adds only 0, k = 2 adds 0 and 1, and k = 3 adds only 1.
                        if (!foundCutPoint)
                        {
                            ModelDesigner.PolygonCut pc = new ModelDesigner.PolygonCut(poly);
                            ModelDesigner.CutPoint cp1 = new ModelDesigner.CutPoint();
                            cp1.vertex = (Vertex)verts[0];
                            ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                            cp2.vertex = vertex;
                            ModelDesigner.PolygonCut.AddCutPoint(pc, cp1);
                            ModelDesigner.PolygonCut.AddCutPoint(pc, cp2);
                            if (k - 2 > -1)
                            {
                                pc.acrossFaces.Add(k - 2);
                            }
                            if (k - 1 < verts.Length - 2)
                            {
                                pc.acrossFaces.Add(k - 1);
                            }
                            if (pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts == null)
                            {
                                pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = new ArrayList();
                            }
                            pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Add(pc);
                            poc = pc;
                        }
                        else
                        {
                            // Consecutive vertex cut points extend the same cut, which is then
                            // marked isLoopCut, and add k-1 to its acrossFaces.
                            ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                            cp2.vertex = vertex;
                            ModelDesigner.PolygonCut.AddCutPoint(poc, cp2);
                            poc.acrossFaces.Add(k - 1);
                            poc.isLoopCut = true;
                        }
                        foundCutPoint = true;
                    }
                    else
                    {
                      
                        // A vertex that is not a cut point ends the current run, so the next
                        // vertex cut point starts a new cut.
                        foundCutPoint = false;
                    }
                    // An edge crossing always gets its own two-point cut, from vertex 0 to edge
                    // k-1 at edgCutPos, with crossing index k-2.
                    if (pesOnEdge)
                    {
                        ModelDesigner.PolygonCut pc = new ModelDesigner.PolygonCut(poly);
                        ModelDesigner.CutPoint cp1 = new ModelDesigner.CutPoint();
                        cp1.vertex = (Vertex)verts[0];
                        ModelDesigner.CutPoint cp2 = new ModelDesigner.CutPoint();
                        cp2.edge = (Edge)edges[k - 1];
                        cp2.edgePosition = edgCutPos;
                        ModelDesigner.PolygonCut.AddCutPoint(pc, cp1);
                        ModelDesigner.PolygonCut.AddCutPoint(pc, cp2);
                        pc.acrossFaces.Add(k - 2);

                        if (pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts == null)
                        {
                            pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = new ArrayList();
                        }
                        pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Add(pc);
                    }
                }

                // If the polygon's cuts list is still missing or empty, a cut holding only vertex
                // 0 is added. A list that already held cuts from earlier calls suppresses this.
                if ((pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts == null) || (pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Count == 0))
                {
                    if (pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts == null)
                    {
                        pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = new ArrayList();
                    }
                    ModelDesigner.PolygonCut pc1 = new ModelDesigner.PolygonCut(poly);
                    ModelDesigner.CutPoint cp11 = new ModelDesigner.CutPoint();
                    cp11.vertex = (Vertex)verts[0];
                    ModelDesigner.PolygonCut.AddCutPoint(pc1, cp11);
                    pdComponent.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Add(pc1);
                }
            }
        }   

    }
}
