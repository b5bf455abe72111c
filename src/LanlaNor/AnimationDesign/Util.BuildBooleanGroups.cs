/*
 * Performs the mesh stage of a boolean operation between two block units, A and B. When the
 * operation is not a plain add, it rebuilds the adjacency graph of A's cut points and drops every
 * cluster that contains a junction. It orders the remaining points into open or closed chains and
 * turns each chain into a BooleanCutRoute. The routes decide which polygons lie on the inner side;
 * those are selected and split off. The flag arguments then pick one outcome: cut, union or add,
 * intersect, path chamfer, A minus B, B minus A, or chop. BooleanUnion moves B's kept polygons
 * into A's component and welds the open vertices and free-sided edges that the routes pair up.
 */
namespace LanlaNor.AnimationDesign
{
    using SlimDX;
    using System;
    using System.Collections;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public partial class Util
    {
        /// <summary>
        /// Runs the cut-point analysis, then dispatches on the flags. add skips the analysis, and
        /// after splitting, cut ends the method. The remaining flags are tested in a fixed order:
        /// union or add, intersect, isForPathChamfer, subtractAB, subtractBA, chop. Only the first
        /// true flag in that order takes effect. Both units are changed in place: polygon
        /// selection, component arrays and item lists.
        /// </summary>
        private static void BuildBooleanGroups(BooleanBlockUnit bluA, BooleanBlockUnit bluB, bool add, bool union, bool intersect, bool subtractAB, bool subtractBA, bool chop, bool cut, bool refine, bool split, bool removeInside, bool removeOutside, bool adpaptComponentAMaterial, bool isForPathChamfer)
        {
            int indexA;
            int indexB;
            // Stays empty when add is true, so a plain add reaches BooleanUnion with no routes and
            // nothing gets welded.
            ArrayList booleanCutRoutes = new ArrayList();
            if (!add)
            {
                // Keeps only the holders that have no representingVertex; the filtered list
                // replaces the unit's list.
                ArrayList remainingHoldersA = new ArrayList();
                foreach (ModelDesigner.FaceCutPointHolder holder in bluA.faceCutPointHolders)
                {
                    if (holder.representingVertex == null)
                    {
                        remainingHoldersA.Add(holder);
                    }
                }
                bluA.faceCutPointHolders.Clear();
                bluA.faceCutPointHolders = remainingHoldersA;
                ArrayList remainingHoldersB = new ArrayList();
                foreach (ModelDesigner.FaceCutPointHolder holder in bluB.faceCutPointHolders)
                {
                    if (holder.representingVertex == null)
                    {
                        remainingHoldersB.Add(holder);
                    }
                }
                bluB.faceCutPointHolders.Clear();
                bluB.faceCutPointHolders = remainingHoldersB;
                // Points each holder's adjacency list at its saved list, skipping faces flagged
                // outsideCutRange. The pruning below removes entries from whatever list
                // adjCutPointHolders refers to.
                foreach (Face face in bluA.faces)
                {
                    if (!face.outsideCutRange)
                    {
                        foreach (ModelDesigner.FaceCutPointHolder holder in face.faceCutPointHolders)
                        {
                            holder.adjCutPointHolders = holder.adjCutPointHoldersSave;
                        }
                    }
                }
                foreach (Face face in bluB.faces)
                {
                    if (!face.outsideCutRange)
                    {
                        foreach (ModelDesigner.FaceCutPointHolder holder in face.faceCutPointHolders)
                        {
                            holder.adjCutPointHolders = holder.adjCutPointHoldersSave;
                        }
                    }
                }
                // Working copy of A's holders. B's holders are reached only through
                // cutPtHolderOnBooleanObject, and removing entries from this copy leaves
                // bluA.faceCutPointHolders unchanged.
                ArrayList faceCutPointHolders = new ArrayList();
                foreach (ModelDesigner.FaceCutPointHolder holder in bluA.faceCutPointHolders)
                {
                    faceCutPointHolders.Add(holder);
                }
                // Cuts each link that IsUnsplitableConnection rejects, in both directions and on
                // the mirrored holders as well, so the two graphs stay symmetric. Rejected links
                // are collected first because an ArrayList cannot be changed while it is being
                // enumerated.
                foreach (ModelDesigner.FaceCutPointHolder holder in faceCutPointHolders)
                {
                    ArrayList unsplitableHolders = new ArrayList();
                    foreach (ModelDesigner.FaceCutPointHolder adjacent in holder.adjCutPointHolders)
                    {
                        if (BooleanCutRoute.IsUnsplitableConnection(holder, adjacent))
                        {
                            unsplitableHolders.Add(adjacent);
                        }
                    }
                    foreach (ModelDesigner.FaceCutPointHolder adjacent in unsplitableHolders)
                    {
                        holder.adjCutPointHolders.Remove(adjacent);
                        adjacent.adjCutPointHolders.Remove(holder);
                        holder.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove(adjacent.cutPtHolderOnBooleanObject);
                        adjacent.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove(holder.cutPtHolderOnBooleanObject);
                    }
                }
                // generalFlag serves as the visited mark for the flood fill below. Only holders
                // still in the working list are cleared here.
                foreach (ModelDesigner.FaceCutPointHolder holder in faceCutPointHolders)
                {
                    holder.generalFlag = false;
                }
                // A holder with three or more neighbours is a junction and cannot lie on a single
                // route. Its whole connected cluster is flooded level by level, removed from the
                // working list and flagged, and the search repeats until no junction remains.
                // Example: a T-shaped cluster whose centre has neighbours P, Q and R is discarded
                // whole, so none of its holders can form a chain. Each round removes at least the
                // junction itself, so the loop ends.
                while (true)
                {
                    ModelDesigner.FaceCutPointHolder branchHolder = null;
                    foreach (ModelDesigner.FaceCutPointHolder candidate in faceCutPointHolders)
                    {
                        if (candidate.adjCutPointHolders.Count >= 3)
                        {
                            branchHolder = candidate;
                            break;
                        }
                    }
                    if (branchHolder == null)
                    {
                        break;
                    }
                    ArrayList currentLevel = new ArrayList { branchHolder };
                    while (currentLevel.Count > 0)
                    {
                        // A neighbour can be queued twice within one level. Removing a holder that
                        // is already gone from the list does nothing, and the flag keeps it from
                        // being queued again on later levels.
                        ArrayList nextLevel = new ArrayList();
                        foreach (ModelDesigner.FaceCutPointHolder current in currentLevel)
                        {
                            faceCutPointHolders.Remove(current);
                            current.generalFlag = true;
                            foreach (ModelDesigner.FaceCutPointHolder adjacent in current.adjCutPointHolders)
                            {
                                if (!adjacent.generalFlag)
                                {
                                    nextLevel.Add(adjacent);
                                }
                            }
                        }
                        currentLevel = nextLevel;
                    }
                }
                // After junction removal every remaining holder has at most two neighbours, so its
                // first two adjacency entries cover them all. Each pass takes the first remaining
                // holder and grows the longest path through it.
                ArrayList chains = new ArrayList();
                while (faceCutPointHolders.Count > 0)
                {
                    ArrayList chain = new ArrayList();
                    ModelDesigner.FaceCutPointHolder start = (ModelDesigner.FaceCutPointHolder) faceCutPointHolders[0];
                    bool isChain = true;
                    bool isClosed = false;
                    ArrayList forwardPart = new ArrayList { start };
                    // A holder with no neighbours gives a one-element list. That list is discarded
                    // below, but the holder is still taken out of the working list.
                    if (start.adjCutPointHolders.Count > 0)
                    {
                        ModelDesigner.FaceCutPointHolder previous = null;
                        ModelDesigner.FaceCutPointHolder current = start;
                        // Forward walk: each step takes whichever of the first two adjacency
                        // entries is not the holder just left. Example: line S-R-Q-P with start Q
                        // and Q's adjacency [P, R]. Entry 0 is P, and P's only neighbour is Q,
                        // which is the previous holder, so the walk stops with [Q, P].
                        while (current != null)
                        {
                            ModelDesigner.FaceCutPointHolder next = null;
                            if (((ModelDesigner.FaceCutPointHolder) current.adjCutPointHolders[0]) != previous)
                            {
                                next = (ModelDesigner.FaceCutPointHolder) current.adjCutPointHolders[0];
                            }
                            else if (current.adjCutPointHolders.Count > 1)
                            {
                                next = (ModelDesigner.FaceCutPointHolder) current.adjCutPointHolders[1];
                            }
                            // Reaching start again after at least three holders marks a closed
                            // loop. For example, A→B→C→A gives [A, B, C] with no backward walk,
                            // and start is not appended a second time.
                            if ((next == start) && (forwardPart.Count > 2))
                            {
                                isClosed = true;
                                break;
                            }
                            previous = current;
                            current = next;
                            if (current == null)
                            {
                                break;
                            }
                            forwardPart.Add(current);
                        }
                        // For an open chain, walks from start in the other direction. previous is
                        // seeded with forwardPart[1] so that the first step skips it. In the
                        // S-R-Q-P example, Q's entry 0 is P, so R is taken, then S, giving [R, S].
                        ArrayList backwardPart = new ArrayList();
                        if (!isClosed)
                        {
                            previous = null;
                            if (forwardPart.Count > 1)
                            {
                                previous = (ModelDesigner.FaceCutPointHolder) forwardPart[1];
                            }
                            current = start;
                            while (current != null)
                            {
                                ModelDesigner.FaceCutPointHolder next = null;
                                if (((ModelDesigner.FaceCutPointHolder) current.adjCutPointHolders[0]) != previous)
                                {
                                    next = (ModelDesigner.FaceCutPointHolder) current.adjCutPointHolders[0];
                                }
                                else if (current.adjCutPointHolders.Count > 1)
                                {
                                    next = (ModelDesigner.FaceCutPointHolder) current.adjCutPointHolders[1];
                                }
                                // Getting back to start on this side throws a bare Exception. It
                                // is outside the try block below, so it leaves this method.
                                if ((next == start) && (backwardPart.Count > 1))
                                {
                                    throw new Exception();
                                }
                                previous = current;
                                current = next;
                                if (current == null)
                                {
                                    break;
                                }
                                backwardPart.Add(current);
                            }
                        }
                        // Inserting each backward holder at index 0 reverses that part in front of
                        // the forward part. [Q, P] becomes [R, Q, P], then [S, R, Q, P], which is
                        // ordered from one end of the chain to the other.
                        for (int j = 0; j < backwardPart.Count; j++)
                        {
                            forwardPart.Insert(0, backwardPart[j]);
                        }
                    }
                    chain = forwardPart;
                    // Only chains of two or more holders become routes.
                    isChain = chain.Count > 1;
                    if (isChain)
                    {
                        chains.Add(chain);
                    }
                    // Removes the chain's holders from the working list, using generalFlag as the
                    // mark; chain members are left with the flag cleared. start is always in the
                    // chain, so each pass shrinks the list and the loop ends.
                    foreach (ModelDesigner.FaceCutPointHolder holder in faceCutPointHolders)
                    {
                        holder.generalFlag = true;
                    }
                    foreach (ModelDesigner.FaceCutPointHolder holder in chain)
                    {
                        holder.generalFlag = false;
                    }
                    ArrayList remaining = new ArrayList();
                    foreach (ModelDesigner.FaceCutPointHolder holder in faceCutPointHolders)
                    {
                        if (holder.generalFlag)
                        {
                            remaining.Add(holder);
                        }
                    }
                    faceCutPointHolders = remaining;
                }
                // Route construction can throw. In debug mode the error is shown and rethrown.
                // Otherwise it is rethrown unless cut is set, in which case the method returns. At
                // that point holders are already filtered and pruned, but no polygon has been
                // touched.
                try
                {
                    foreach (ArrayList chainHolders in chains)
                    {
                        if (chainHolders.Count > 1)
                        {
                            BooleanCutRoute route = new BooleanCutRoute(chainHolders);
                            booleanCutRoutes.Add(route);
                        }
                    }
                }
                catch (Exception exception)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(exception.ToString());
                        throw exception;
                    }
                    if (!cut)
                    {
                        throw exception;
                    }
                    return;
                }
                // Clears the border-edge flag of each unit edge in the component's per-edge info
                // array, indexed by edgeIndexInArray.
                foreach (Edge edge in bluA.edges)
                {
                    bluA.component.ar_EdgeFaceInfos[edge.edgeIndexInArray].isBooleanBorderEdge = false;
                }
                foreach (Edge edge in bluB.edges)
                {
                    bluB.component.ar_EdgeFaceInfos[edge.edgeIndexInArray].isBooleanBorderEdge = false;
                }
                // Recomputes normals and clears selection and inner/outer marks. B's polygons also
                // lose their booleanPolyGroup link before new groups are built.
                foreach (Polygon polygon in bluA.polys)
                {
                    polygon.ComputeNormals();
                    polygon.selected = false;
                    polygon.component.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].isOuter = false;
                    polygon.component.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].isInner = false;
                }
                foreach (Polygon polygon in bluB.polys)
                {
                    polygon.ComputeNormals();
                    polygon.component.ar_PolygonFaceInfos[polygon.polyIndexInArray].booleanPolyGroup = null;
                    polygon.selected = false;
                    polygon.component.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].isOuter = false;
                    polygon.component.ar_PolygonModelingAidInfos[polygon.polyIndexInArray].isInner = false;
                }
                // Clears inner/outer for every entry of each component's info array, including
                // polygons that are not in the units' lists.
                for (indexA = 0; indexA < bluA.component.ar_PolygonModelingAidInfos.Length; indexA++)
                {
                    bluA.component.ar_PolygonModelingAidInfos[indexA].isInner = false;
                    bluA.component.ar_PolygonModelingAidInfos[indexA].isOuter = false;
                }
                for (indexB = 0; indexB < bluB.component.ar_PolygonModelingAidInfos.Length; indexB++)
                {
                    bluB.component.ar_PolygonModelingAidInfos[indexB].isInner = false;
                    bluB.component.ar_PolygonModelingAidInfos[indexB].isOuter = false;
                }
                // Every route sets polygon boolean nature in a separate pass before any route
                // builds groups. Groups from all routes accumulate in one shared list.
                foreach (BooleanCutRoute route in booleanCutRoutes)
                {
                    route.SetPolygonBooleanNature();
                }
                ArrayList polygonGroups = new ArrayList();
                foreach (BooleanCutRoute route in booleanCutRoutes)
                {
                    route.BuildBooleanPolygonGroup(polygonGroups);
                }
                foreach (ModelDesigner.BooleanPolygonGroup group in polygonGroups)
                {
                    // Valid, non-empty groups that are not outer become selected. This selection
                    // defines the selected and other sets used by every branch below.
                    if ((group.isValid && (group.polys.Count > 0)) && !group.isOuter)
                    {
                        foreach (Polygon polygon in group.polys)
                        {
                            polygon.selected = true;
                        }
                    }
                }
            }
            // These four lists stay empty when add is true.
            ArrayList selectedPolysA = new ArrayList();
            ArrayList otherPolysA = new ArrayList();
            ArrayList selectedPolysB = new ArrayList();
            ArrayList otherPolysB = new ArrayList();
            if (!add)
            {
                // Partitions A by selection and passes A's selected set to SplitPolygons. Tidy-up
                // and RefreshItems for A finish before B is partitioned the same way.
                foreach (Polygon polygon in bluA.polys)
                {
                    if (polygon.selected)
                    {
                        selectedPolysA.Add(polygon);
                    }
                    else
                    {
                        otherPolysA.Add(polygon);
                    }
                }
                SplitPolygons(bluA.component, selectedPolysA, true, false);
                bluA.component.TidyUpSubobjectArrays();
                bluA.RefreshItems();
                foreach (Polygon polygon in bluB.polys)
                {
                    if (polygon.selected)
                    {
                        selectedPolysB.Add(polygon);
                    }
                    else
                    {
                        otherPolysB.Add(polygon);
                    }
                }
                SplitPolygons(bluB.component, selectedPolysB, true, false);
                bluB.component.TidyUpSubobjectArrays();
                bluB.RefreshItems();
                // A cut with split stops here, after splitting, with nothing removed.
                if (cut && split)
                {
                    return;
                }
            }
            // Start time for the duration recorded in the subtractAB branch.
            DateTime now = DateTime.Now;
            // cut ends the method whatever the removal flags are. With neither removeInside nor
            // removeOutside, only the split result remains.
            if (cut)
            {
                if (removeInside)
                {
                    // Deletes the selected sets from both components; the units' item lists are
                    // not updated here.
                    RemovePolygons(bluA.component, selectedPolysA);
                    RemovePolygons(bluB.component, selectedPolysB);
                }
                else if (removeOutside)
                {
                    // Flips selection so that the other sets are selected, then removes those sets
                    // from the components and the item lists. The inside pieces are kept.
                    foreach (Polygon polygon in selectedPolysA)
                    {
                        polygon.selected = false;
                    }
                    foreach (Polygon polygon in otherPolysA)
                    {
                        polygon.selected = true;
                    }
                    foreach (Polygon polygon in selectedPolysB)
                    {
                        polygon.selected = false;
                    }
                    foreach (Polygon polygon in otherPolysB)
                    {
                        polygon.selected = true;
                    }
                    RemovePolygons(bluA.component, otherPolysA);
                    RemovePolygons(bluB.component, otherPolysB);
                    bluA.RemoveItems(otherPolysA);
                    bluB.RemoveItems(otherPolysB);
                }
                return;
            }
            if (union || add)
            {
                // Plain add has no routes or selection, so it takes every non-null polygon of B's
                // component instead of B's other set.
                if (add)
                {
                    otherPolysB.Clear();
                    foreach (Polygon polygon in bluB.component.ar_Polys)
                    {
                        if (polygon != null)
                        {
                            otherPolysB.Add(polygon);
                        }
                    }
                }
                // After the union moves B's kept polygons into A, the selected inner sets of both
                // units are deleted.
                BooleanUnion(bluA, bluB, otherPolysB, booleanCutRoutes, adpaptComponentAMaterial);
                RemovePolygons(bluA.component, selectedPolysA);
                RemovePolygons(bluB.component, selectedPolysB);
                bluA.RemoveItems(selectedPolysA);
                bluB.RemoveItems(selectedPolysB);
            }
            else if (intersect)
            {
                // Keeps the inside: after BooleanIntersect, all of A's component is deselected,
                // and A's other polygons are selected and then removed.
                BooleanIntersect(bluA, bluB, selectedPolysA, selectedPolysB, booleanCutRoutes, adpaptComponentAMaterial);
                foreach (Polygon polygon in bluA.component.ar_Polys)
                {
                    if (polygon != null)
                    {
                        polygon.selected = false;
                    }
                }
                foreach (Polygon polygon in otherPolysA)
                {
                    polygon.selected = true;
                }
                RemovePolygons(bluA.component, otherPolysA);
            }
            else if (isForPathChamfer)
            {
                // Passes selectedPolysA to RemovePolygonsFromComponent with B's and A's
                // components. It then runs BooleanSubtractAB once with the final flag false; there
                // is no mirrored pass.
                RemovePolygonsFromComponent(bluB.component, bluA.component, selectedPolysA, true);
                BooleanSubtractAB(bluA, bluB, selectedPolysA, selectedPolysB, booleanCutRoutes, false, adpaptComponentAMaterial);
            }
            else if (subtractAB)
            {
                // Reverses the normal record of every vertex in B's component before B's inner
                // polygons move to A.
                foreach (Vertex vertex in bluB.component.ar_Vertexs)
                {
                    if ((vertex != null) && (vertex.vertexSmoothGroupInfoRecord != null))
                    {
                        VertexSmoothGroupInfoRecord.ReverseNormal(vertex.vertexSmoothGroupInfoRecord);
                    }
                }
                // The inner sets swap components, B's into A and A's into B, and both units' item
                // lists are updated to match.
                MovePolygonsBtwComponents(bluA.component, bluB.component, selectedPolysB, true);
                bluA.AddItems(selectedPolysB);
                bluB.RemoveItems(selectedPolysB);
                MovePolygonsBtwComponents(bluB.component, bluA.component, selectedPolysA, true);
                bluB.AddItems(selectedPolysA);
                bluA.RemoveItems(selectedPolysA);
                // First subtraction on A. The mirrored call, with the final flag true, runs only
                // when A's component has no characterHolder or that holder is not a boolean
                // object.
                BooleanSubtractAB(bluA, bluB, selectedPolysA, selectedPolysB, booleanCutRoutes, false, adpaptComponentAMaterial);
                if ((bluA.component.characterHolder == null) || !bluA.component.characterHolder.isBooleanObj)
                {
                    BooleanSubtractAB(bluB, bluA, selectedPolysB, selectedPolysA, booleanCutRoutes, true, adpaptComponentAMaterial);
                }
                // Elapsed milliseconds since now, truncated to int. boolean_MeshOpTime1 holds this
                // run's value and boolean_MeshOpTime accumulates it, then now moves to the end
                // time.
                DateTime end = DateTime.Now;
                TimeSpan span = end - now;
                now = end;
                boolean_MeshOpTime1 = (int)span.TotalMilliseconds;
                boolean_MeshOpTime += (int)span.TotalMilliseconds;
            }
            else if (subtractBA)
            {
                // Mirrors subtractAB, except that A's normals are reversed and the other sets, not
                // the inner ones, swap components before BooleanSubtractBA. The mirrored call uses
                // the same characterHolder test.
                foreach (Vertex vertex in bluA.component.ar_Vertexs)
                {
                    if ((vertex != null) && (vertex.vertexSmoothGroupInfoRecord != null))
                    {
                        VertexSmoothGroupInfoRecord.ReverseNormal(vertex.vertexSmoothGroupInfoRecord);
                    }
                }
                MovePolygonsBtwComponents(bluA.component, bluB.component, otherPolysB, true);
                bluA.AddItems(otherPolysB);
                bluB.RemoveItems(otherPolysB);
                MovePolygonsBtwComponents(bluB.component, bluA.component, otherPolysA, true);
                bluB.AddItems(otherPolysA);
                bluA.RemoveItems(otherPolysA);
                BooleanSubtractBA(bluA, bluB, selectedPolysA, otherPolysB, booleanCutRoutes, false, adpaptComponentAMaterial);
                if ((bluA.component.characterHolder == null) || !bluA.component.characterHolder.isBooleanObj)
                {
                    BooleanSubtractBA(bluB, bluA, selectedPolysB, otherPolysA, booleanCutRoutes, true, adpaptComponentAMaterial);
                }
            }
            else if (chop)
            {
                BooleanChop(bluA, bluB, selectedPolysA, otherPolysA, selectedPolysB, booleanCutRoutes, adpaptComponentAMaterial);
            }
        }

        /// <summary>
        /// Does nothing when polysB is empty. Otherwise it moves polysB into A's component and
        /// welds the seam. Each route holder's result vertex is paired with its mirror's result
        /// vertex, and open pairs in one component merge into the A-side vertex. Route edge pairs
        /// that then share both endpoints and have a free polygon side merge into edgeA. Removed
        /// vertices and edges are dropped from bluA, and polysB may take a material from A.
        /// </summary>
        private static void BooleanUnion(BooleanBlockUnit bluA, BooleanBlockUnit bluB, ArrayList polysB, ArrayList booleanCutRoutes, bool adpaptComponentAMaterial)
        {
            if (polysB.Count != 0)
            {
                ArrayList removedVertices = new ArrayList();
                ArrayList removedEdges = new ArrayList();
                ArrayList mergedVertices = new ArrayList();
                SkinMaterial skinMaterial = null;
                // The first skin material found on A's polygons serves as a later fallback.
                foreach (Polygon polygon in bluA.polys)
                {
                    if (polygon.skinMaterial != null)
                    {
                        skinMaterial = polygon.skinMaterial;
                        break;
                    }
                }
                // The welding below runs after this move and only pairs vertices and edges that
                // share a component.
                MovePolygonsBtwComponents(bluA.component, bluB.component, polysB, true);
                bluA.AddItems(polysB);
                bluB.RemoveItems(polysB);
                foreach (BooleanCutRoute route in booleanCutRoutes)
                {
                    foreach (ModelDesigner.FaceCutPointHolder holder in route.route)
                    {
                        Vertex targetVertex = holder.resultVertex;
                        Vertex booleanVertex = holder.cutPtHolderOnBooleanObject.resultVertex;
                        // A pair is welded only when both vertices exist, share a component and
                        // are open; every other pair is left alone.
                        if (targetVertex != null && booleanVertex != null && targetVertex.component == booleanVertex.component)
                        {
                            if (targetVertex.IsOpenVertex() && booleanVertex.IsOpenVertex())
                            {
                                mergedVertices.Add(targetVertex);
                                // Each edge of the B-side vertex is re-pointed at whichever end
                                // held that vertex and added to the target's edge list. Polygons
                                // then swap the vertex.
                                foreach (Edge edge in booleanVertex.GetEdgeArray())
                                {
                                    if (edge.GetVertA() == booleanVertex)
                                    {
                                        edge.SetVertA(targetVertex);
                                    }
                                    else
                                    {
                                        edge.SetVertB(targetVertex);
                                    }
                                    targetVertex.AddEdge(edge);
                                }
                                foreach (Polygon poly in booleanVertex.GetAllPolysFromSmoothGroups())
                                {
                                    poly.ReplaceVertex(booleanVertex, targetVertex);
                                }
                                booleanVertex.FillAttachingGroupPolyArrayListFromSmoothGroup();
                                targetVertex.FillAttachingGroupPolyArrayListFromSmoothGroup();
                                // Organic characters recompute the target's smooth groups from the
                                // polygons around its edges; other characters copy the B-side
                                // vertex's groups from the component info array. Attaching groups
                                // are always copied. All of this is read before the B-side vertex
                                // is removed from A's arrays.
                                if ((bluA.component.characterHolder != null) && bluA.component.characterHolder.isOrganicType)
                                {
                                    targetVertex.AssignSmoothGroupNew(targetVertex.GetAllPolysFromEdges());
                                }
                                else
                                {
                                    VertexSmoothGroup[] vertexSmoothGroupArray = VertexSmoothGroupInfo.GetVertexSmoothGroupArray(ref booleanVertex.component.ar_VertexSmoothGroupInfos[booleanVertex.vertexIndexInArray]);
                                    targetVertex.AddSmoothGroups(vertexSmoothGroupArray);
                                }
                                VertexAttachingGroup[] vertexAttachingGroupArray = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref booleanVertex.component.ar_VertexAttachingGroupInfos[booleanVertex.vertexIndexInArray]);
                                targetVertex.AddAttachingGroups(vertexAttachingGroupArray);
                                targetVertex.AssignAttachingSmoothGroup();
                                bluA.component.RemoveVertexFromArray(booleanVertex);
                                removedVertices.Add(booleanVertex);
                            }
                        }
                    }
                }
                // Set from the first same-component edgeA that has a polygon; it outranks the
                // A-polygon fallback.
                SkinMaterial material2 = null;
                foreach (BooleanCutRoute route in booleanCutRoutes)
                {
                    // edgesA and edgesB are read in parallel by index.
                    for (int k = 0; k < route.edgesA.Count; k++)
                    {
                        Edge edgeA = (Edge)route.edgesA[k];
                        Edge edgeB = (Edge)route.edgesB[k];
                        if (edgeA != null && edgeB != null && edgeA.component == edgeB.component)
                        {
                            if (material2 == null)
                            {
                                if (edgeA.GetPolyA() != null)
                                {
                                    material2 = edgeA.GetPolyA().skinMaterial;
                                }
                                else if (edgeA.GetPolyB() != null)
                                {
                                    material2 = edgeA.GetPolyB().skinMaterial;
                                }
                            }
                            // Endpoints may match in either order, e.g. edgeA (v1, v2) and edgeB
                            // (v2, v1).
                            if ((edgeB.GetVertA() == edgeA.GetVertA() && edgeB.GetVertB() == edgeA.GetVertB()) ||
                                (edgeB.GetVertA() == edgeA.GetVertB() && edgeB.GetVertB() == edgeA.GetVertA()))
                            {
                                // Both edges need a free polygon side. edgeB's polygon, if any,
                                // fills edgeA's empty side, PolyA first. edgeB then leaves both
                                // endpoint edge lists and that polygon, and is removed from A's
                                // edge array.
                                if (edgeB.GetPolyA() == null || edgeB.GetPolyB() == null)
                                {
                                    if (edgeA.GetPolyA() == null || edgeA.GetPolyB() == null)
                                    {
                                        Polygon poly = (edgeB.GetPolyA() != null) ? edgeB.GetPolyA() : edgeB.GetPolyB();
                                        if (poly != null)
                                        {
                                            if (edgeA.GetPolyA() == null)
                                            {
                                                edgeA.SetPolyA(poly);
                                            }
                                            else
                                            {
                                                edgeA.SetPolyB(poly);
                                            }
                                        }
                                        edgeA.GetVertA().RemoveEdge(edgeB);
                                        edgeA.GetVertB().RemoveEdge(edgeB);
                                        if (poly != null)
                                        {
                                            poly.ReplaceEdge(edgeB, edgeA);
                                        }
                                        bluA.component.RemoveEdgeFromArray(edgeB);
                                        removedEdges.Add(edgeB);
                                    }
                                }
                            }
                        }
                    }
                }
                // Drops the welded-away vertices and edges from bluA's item lists.
                RemoveItems(bluA, removedVertices, removedEdges);
                // Priority order: seam edge material, first A polygon material, the component's
                // first used material, the character holder's first used material, then its first
                // listed material. If all of these are empty, material stays null.
                SkinMaterial material = null;
                if (material2 != null)
                {
                    material = material2;
                }
                else if (skinMaterial != null)
                {
                    material = skinMaterial;
                }
                if (material == null)
                {
                    if ((bluA.component.skinMaterialsUsed != null) && (bluA.component.skinMaterialsUsed.Count > 0))
                    {
                        material = (SkinMaterial)bluA.component.skinMaterialsUsed[0];
                    }
                    else if (bluA.component.characterHolder != null)
                    {
                        ArrayList usedMaterialList = bluA.component.characterHolder.GetUsedMaterialList();
                        if (usedMaterialList.Count > 0)
                        {
                            material = (SkinMaterial)usedMaterialList[0];
                        }
                        else
                        {
                            usedMaterialList = bluA.component.characterHolder.GetMaterialList();
                            if (usedMaterialList.Count > 0)
                            {
                                material = (SkinMaterial)usedMaterialList[0];
                            }
                        }
                    }
                }
                // The moved polygons take this material, possibly null, only when
                // adpaptComponentAMaterial is set.
                if (adpaptComponentAMaterial)
                {
                    foreach (Polygon polygon in polysB)
                    {
                        polygon.skinMaterial = material;
                    }
                }
                // Smooth groups are optimised only when at least one vertex was merged.
                if ((mergedVertices.Count > 0) && (polysB.Count > 0))
                {
                    OptimizeSmoothGroupAfterBoolean(mergedVertices, polysB);
                }
                // Runs even when no vertex was merged, using the replace operator.
                SetBooleanEdgesAsSelected(mergedVertices, ModelDesigner.SelectionOperator.replace);
            }
        }
    }
}
