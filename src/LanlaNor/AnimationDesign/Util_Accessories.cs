/*
 * Chops a boolean cut out of a model and rebuilds the surfaces along the cut. BooleanChop moves
 * the cut-off polygons from component B into component A. It adds flipped duplicates of them, then
 * welds each cut vertex onto its paired border vertex and merges coinciding open edges. It does
 * this twice: first for the moved polygons, then for their duplicates, which it finds through the
 * original-to-copy hashtables. OptimizeSmoothGroupAfterBoolean and SetBooleanEdgesAsSelected then
 * fix smooth-group bits at the seam and record each border edge loop. RemoveVertexInBtwTwoEdges
 * takes out a vertex that has exactly two edges, by welding, by deleting triangles through
 * RemoveOpenVertex, or by merging the two edges.
 */
using System;
using System.Collections;
using LanlaNor;
using SelectionOperator = LanlaNor.AnimationDesign.ModelDesigner.SelectionOperator;

namespace LanlaNor.AnimationDesign
{

    public partial class Util
    {
        /// <summary>
        /// The order of steps matters here. Polygons are moved and duplicated first, vertices are
        /// welded before edges so that the edge-coincidence tests compare shared vertex objects,
        /// and materials are copied to the duplicates only after the optional material override.
        /// Removed vertices and edges are purged from bluA only once both passes have finished.
        /// </summary>
        private static void BooleanChop(BooleanBlockUnit bluA, BooleanBlockUnit bluB, ArrayList polysA1, ArrayList polysA2, ArrayList polysB, ArrayList booleanCutRoutes, bool adpaptComponentAMaterial)
        {
            // With nothing to chop, the method returns before any component, unit or material is
            // touched.
            if (polysB.Count == 0)
            {
                return;
            }

            // Every vertex and edge deleted in either pass is collected here and handed to
            // RemoveItems on bluA at the end, so the unit's lists match the component.
            ArrayList removedVerticesOfFromTheListOfBlockBVertices = new ArrayList();
            ArrayList removedEdgesOfFromTheListOfBlockBEdges = new ArrayList();

            // This is the first non-null material on bluA's polygons, taken before the chopped
            // polygons are moved across. It is only the second choice in the material fallback
            // chain further down.
            SkinMaterial blockBMaterial = null;
            foreach (Polygon brushPoly in bluA.polys)
            {
                if (brushPoly.skinMaterial != null)
                {
                    blockBMaterial = brushPoly.skinMaterial;
                    break;
                }
            }

            // The chopped polygons change owner from B's component to A's component, and the next
            // two calls keep the two units' item lists in step with that move.
            Util.MovePolygonsBtwComponents(bluA.component, bluB.component, polysB, true);

            bluA.AddItems(polysB);
            bluB.RemoveItems(polysB);

            ArrayList flippedPolys;
            ArrayList flipPolyNewEdges;
            ArrayList flipPolyRemovedEdges;
            Hashtable newAndOld_polyHashTable;
            Hashtable newAndOld_vertexHashTable;
            Hashtable newAndOld_edgeHashTable;
            // The hashtables map each original polygon, edge and vertex of polysB to its
            // duplicate. The second pass and the material copy read them as table[original].
            Util.DuplicatePolygons(bluA.component, polysB, false, out flippedPolys, out flipPolyNewEdges, out flipPolyRemovedEdges, out newAndOld_polyHashTable, out newAndOld_edgeHashTable, out newAndOld_vertexHashTable);

            // The duplicates join bluA and then have their orientation reversed, so each chopped
            // polygon gets a back-facing twin at the same place.
            bluA.AddItems(flippedPolys);
            Util.FlipPolygons(bluA.component, flippedPolys);

            ArrayList allBorderVertsOfTheComponentA = new ArrayList();

            // First pass: each cut point pairs a border vertex on A with the matching vertex on
            // the boolean object, and the object vertex is folded into the border vertex.
            foreach (Util.BooleanCutRoute cutRoute in booleanCutRoutes)
            {
                foreach (ModelDesigner.FaceCutPointHolder cutPtHoldItem in cutRoute.route)
                {
                    Vertex borderVert = cutPtHoldItem.resultVertex;
                    Vertex cutVert = cutPtHoldItem.cutPtHolderOnBooleanObject.resultVertex;

                    // A vertex that has no splitVertex stands for itself, so both sides always
                    // resolve to a vertex before the checks below.
                    if (borderVert.splitVertex == null)
                        borderVert.splitVertex = borderVert;
                    if (cutVert.splitVertex == null)
                        cutVert.splitVertex = cutVert;

                    if (borderVert.splitVertex != null && cutVert.splitVertex != null)
                    {
                        Vertex borderVert_component_2 = borderVert.splitVertex;
                        Vertex cutVert_component_2 = cutVert.splitVertex;

                        // The weld is done only when both resolved vertices now sit in the same
                        // component and both are open; any other pair is skipped with nothing
                        // changed.
                        if (borderVert_component_2 != null && cutVert_component_2 != null &&
                                borderVert_component_2.component == cutVert_component_2.component &&
                                Vertex.IsOpenVertex(borderVert_component_2) && Vertex.IsOpenVertex(cutVert_component_2))
                        {
                            // These border vertices feed the smooth-group fix and the recorded
                            // edge loop for the chopped side.
                            allBorderVertsOfTheComponentA.Add(borderVert_component_2);

                            //now REMOVING THE VERTEX ON THE CHARACTER_2

                            foreach (Edge edgeA in cutVert_component_2.GetEdgeArray())
                            {
                                // Each edge of the cut vertex is re-pointed at the border vertex
                                // on whichever end held the cut vertex, and the border vertex
                                // adopts the edge. After this loop the cut vertex has no remaining
                                // users through its edges.
                                if (edgeA.GetVertA() == cutVert_component_2)
                                {
                                    edgeA.SetVertA(borderVert_component_2);
                                }
                                else
                                {
                                    edgeA.SetVertB(borderVert_component_2);
                                }
                                borderVert_component_2.AddEdge(edgeA);
                            }

                            //now REPLACES THE VERTICES ON POLYGONS

                            foreach (Polygon poly in cutVert_component_2.GetAllPolysFromSmoothGroups())
                            {
                                // Polygons reached through the cut vertex's smooth groups swap it
                                // for the border vertex, so their vertex lists match the
                                // re-pointed edges.
                                poly.ReplaceVertex(cutVert_component_2, borderVert_component_2);
                            }

                            // The attaching-group polygon lists of both vertices are rebuilt now
                            // that the polygons have changed, and before groups are transferred.
                            cutVert_component_2.FillAttachingGroupPolyArrayListFromSmoothGroup();
                            borderVert_component_2.FillAttachingGroupPolyArrayListFromSmoothGroup();

                            // For organic characters the border vertex gets a fresh smooth group
                            // built from every polygon around it. Otherwise it inherits the groups
                            // stored in cutVert's slot of its component's info arrays.
                            if (bluA.component.characterHolder != null && bluA.component.characterHolder.isOrganicType)
                            {
                                borderVert_component_2.AssignSmoothGroupNew(borderVert_component_2.GetAllPolysFromEdges());
                            }
                            else
                            {
                                VertexSmoothGroup[] sgArr = VertexSmoothGroupInfo.GetVertexSmoothGroupArray(ref cutVert.component.ar_VertexSmoothGroupInfos[cutVert.vertexIndexInArray]);
                                borderVert_component_2.AddSmoothGroups(sgArr);
                            }

                            // Attaching groups are carried over from cutVert's slot in the same
                            // way, and AssignAttachingSmoothGroup then runs on the border vertex.
                            VertexAttachingGroup[] vagArray = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref cutVert.component.ar_VertexAttachingGroupInfos[cutVert.vertexIndexInArray]);

                            borderVert_component_2.AddAttachingGroups(vagArray);
                            borderVert_component_2.AssignAttachingSmoothGroup();

                            // The cut vertex leaves the component's arrays now and is purged from
                            // bluA's lists at the end.
                            bluA.component.RemoveVertexFromArray(cutVert_component_2);
                            removedVerticesOfFromTheListOfBlockBVertices.Add(cutVert_component_2);
                        }
                    }
                }
            }

            // This holds the first polygon material found on a merged edge and is the first choice
            // for the chopped polygons' material.
            SkinMaterial skinMaterial = null;

            #region handling edge split

            // edgesA[k] pairs with edgesB[k], so edgesB must hold at least as many entries as
            // edgesA. As with vertices, an edge without a splitEdge stands for itself.
            foreach (Util.BooleanCutRoute cutRoute in booleanCutRoutes)
            {
                for (int k = 0; k < cutRoute.edgesA.Count; k++)
                {
                    Edge edgeA = (Edge)cutRoute.edgesA[k];
                    Edge edgeB = (Edge)cutRoute.edgesB[k];

                    Component componentA = (Component)edgeA.component;
                    Component componentB = (Component)edgeB.component;

                    if (componentA.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].splitEdge == null)
                    {
                        componentA.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].splitEdge = edgeA;
                    }

                    if (componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge == null)
                    {
                        componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge = edgeB;
                    }

                    if (componentA.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].splitEdge != null && componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge != null)
                    {
                        Edge edgeA_componentB = componentA.ar_EdgeModelingAidInfos[edgeA.edgeIndexInArray].splitEdge;
                        Edge edgeB_componentB = componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge;

                        // Only edges that ended up in the same component are merged.
                        if (edgeA_componentB != null && edgeB_componentB != null && edgeA_componentB.component == edgeB_componentB.component)
                        {
                            // The material is read from the A-side edge's PolyA, or from its PolyB
                            // if PolyA is empty, and it is set only once.
                            if (skinMaterial == null)
                            {
                                if (edgeA_componentB.GetPolyA() != null)
                                {
                                    skinMaterial = edgeA_componentB.GetPolyA().skinMaterial;
                                }
                                else if (edgeA_componentB.GetPolyB() != null)
                                {
                                    skinMaterial = edgeA_componentB.GetPolyB().skinMaterial;
                                }
                            }

                            // The edges coincide when their ends match in either direction. For
                            // example, (v1,v2) matches (v2,v1). This only works because the first
                            // pass already welded the vertices together.
                            if ((edgeB_componentB.GetVertA() == edgeA_componentB.GetVertA() && edgeB_componentB.GetVertB() == edgeA_componentB.GetVertB()) ||
                                (edgeB_componentB.GetVertA() == edgeA_componentB.GetVertB() && edgeB_componentB.GetVertB() == edgeA_componentB.GetVertA()))
                            {
                                // Both edges must be open, with at least one empty polygon side,
                                // so that merging them leaves one edge with a polygon on each
                                // side.
                                if (edgeB_componentB.GetPolyA() == null || edgeB_componentB.GetPolyB() == null)
                                {
                                    if (edgeA_componentB.GetPolyA() == null || edgeA_componentB.GetPolyB() == null)
                                    {
                                        // The B edge's only polygon fills the empty side of the A
                                        // edge.
                                        Polygon newPoly_componentB = edgeB_componentB.GetPolyA() != null ? edgeB_componentB.GetPolyA() : edgeB_componentB.GetPolyB();

                                        if (newPoly_componentB != null)
                                        {
                                            if (edgeA_componentB.GetPolyA() == null)
                                            {
                                                edgeA_componentB.SetPolyA(newPoly_componentB);
                                            }
                                            else
                                            {
                                                edgeA_componentB.SetPolyB(newPoly_componentB);
                                            }
                                        }

                                        // The B edge is unhooked from both of its vertices,
                                        // replaced by the A edge inside its polygon, and then
                                        // dropped from the component and recorded for the final
                                        // purge.
                                        edgeB_componentB.GetVertA().RemoveEdge(edgeB_componentB);
                                        edgeB_componentB.GetVertB().RemoveEdge(edgeB_componentB);

                                        Polygon.ReplaceEdge(newPoly_componentB, edgeB_componentB, edgeA_componentB);

                                        bluA.component.RemoveEdgeFromArray(edgeB_componentB);
                                        removedEdgesOfFromTheListOfBlockBEdges.Add(edgeB_componentB);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Material fallback order: a material found on a merged edge, then bluA's first
            // polygon material, then the component's first used material, then the character's
            // first used material, then the character's first listed material. It stays null if
            // every one of these is empty.
            if (skinMaterial == null)
            {
                skinMaterial = blockBMaterial;
            }

            if (skinMaterial == null)
            {
                if (bluA.component.skinMaterialsUsed != null && bluA.component.skinMaterialsUsed.Count > 0)
                {
                    skinMaterial = (SkinMaterial)bluA.component.skinMaterialsUsed[0];
                }
                else if (bluA.component.characterHolder != null)
                {
                    ArrayList usedMaterialList = bluA.component.characterHolder.GetUsedMaterialList();
                    if (usedMaterialList.Count > 0)
                    {
                        skinMaterial = (SkinMaterial)usedMaterialList[0];
                    }
                    else
                    {
                        usedMaterialList = bluA.component.characterHolder.GetMaterialList();
                        if (usedMaterialList.Count > 0)
                        {
                            skinMaterial = (SkinMaterial)usedMaterialList[0];
                        }
                    }
                }
            }

            // When the flag is set, every chopped polygon takes the chosen material, even if that
            // material is null.
            if (adpaptComponentAMaterial)
            {
                foreach (Polygon poly in polysB)
                {
                    poly.skinMaterial = skinMaterial;
                }
            }

            #endregion handling edge split

            // The smooth-group fix runs only if at least one vertex was welded.
            if (allBorderVertsOfTheComponentA.Count > 0 && polysB.Count > 0)
            {
                Util.OptimizeSmoothGroupAfterBoolean(allBorderVertsOfTheComponentA, polysB);
            }

            // The first edge loop is stored with the replace operator, and the copy's loop below
            // uses include.
            Util.SetBooleanEdgesAsSelected(allBorderVertsOfTheComponentA, SelectionOperator.replace);


            // This runs after the optional material override, so each duplicate picks up the
            // material its original ends with.
            foreach (Polygon key in newAndOld_polyHashTable.Keys)
            {
                ((Polygon)newAndOld_polyHashTable[key]).skinMaterial = key.skinMaterial;
            }

            #region handling edge split of the copy (component 2)

            // Second pass, on the flipped copies: the border vertex is used as it is, and the cut
            // side is the duplicate of cutVert's split vertex. It relies on that split vertex
            // having been duplicated. Unlike the first pass, there is no open or same-component
            // check.
            ArrayList allBorderVertsOfTheComponentB = new ArrayList();

            foreach (Util.BooleanCutRoute cutRoute in booleanCutRoutes)
            {
                foreach (ModelDesigner.FaceCutPointHolder cutPtHoldItem in cutRoute.route)
                {
                    Vertex borderVert = cutPtHoldItem.resultVertex;
                    Vertex cutVert = cutPtHoldItem.cutPtHolderOnBooleanObject.resultVertex;

                    if (cutVert.splitVertex == null)
                    {
                        cutVert.splitVertex = cutVert;
                    }

                    if (cutVert.splitVertex != null)
                    {
                        Vertex borderVert_component2 = borderVert;
                        Vertex cutVert_component2 = (Vertex)newAndOld_vertexHashTable[cutVert.splitVertex];

                        // The same border vertices can appear in both lists because both surfaces
                        // are sewn to them.
                        allBorderVertsOfTheComponentB.Add(borderVert_component2);

                        //now REMOVING THE VERTEX ON THE CHARACTER_2

                        foreach (Edge edgeB in cutVert_component2.GetEdgeArray())
                        {
                            if (edgeB.GetVertA() == cutVert_component2)
                            {
                                edgeB.SetVertA(borderVert_component2);
                            }
                            else
                            {
                                edgeB.SetVertB(borderVert_component2);
                            }
                            borderVert_component2.AddEdge(edgeB);
                        }

                        //now REPLACES THE VERTICES ON POLYGONS

                        foreach (Polygon poly in cutVert_component2.GetAllPolysFromSmoothGroups())
                        {
                            poly.ReplaceVertex(cutVert_component2, borderVert_component2);
                        }

                        cutVert_component2.FillAttachingGroupPolyArrayListFromSmoothGroup();
                        borderVert_component2.FillAttachingGroupPolyArrayListFromSmoothGroup();

                        // Attaching groups and then smooth groups always come from the duplicate's
                        // own slot here; there is no organic-character branch in this pass.
                        VertexAttachingGroup[] vagArray = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref cutVert_component2.component.ar_VertexAttachingGroupInfos[cutVert_component2.vertexIndexInArray]);

                        borderVert_component2.AddAttachingGroups(vagArray);

                        VertexSmoothGroup[] vsgArray = VertexSmoothGroupInfo.GetVertexSmoothGroupArray(ref cutVert_component2.component.ar_VertexSmoothGroupInfos[cutVert_component2.vertexIndexInArray]);

                        borderVert_component2.AddSmoothGroups(vsgArray);

                        borderVert_component2.AssignAttachingSmoothGroup();

                        // The duplicate cut vertex is removed from the component and recorded,
                        // just like the originals.
                        bluA.component.RemoveVertexFromArray(cutVert_component2);
                        removedVerticesOfFromTheListOfBlockBVertices.Add(cutVert_component2);
                    }
                }
            }

            //IN THE OTHER DESTINATION (COPY),

            foreach (Util.BooleanCutRoute cutRoute in booleanCutRoutes)
            {
                // The edges of the copy are merged the same way, except that the A edge is used
                // directly and the B edge is the duplicate of B's split edge. No material is
                // collected in this loop.
                for (int k = 0; k < cutRoute.edgesA.Count; k++)
                {
                    Edge edgeA = (Edge)cutRoute.edgesA[k];
                    Edge edgeB = (Edge)cutRoute.edgesB[k];

                    Component componentA = (Component)edgeA.component;
                    Component componentB = (Component)edgeB.component;

                    // This usually finds splitEdge already set by the first pass and reads it
                    // unchanged.
                    if (componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge == null)
                    {
                        componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge = edgeB;
                    }

                    if (componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge != null)
                    {
                        Edge edgeA_componentB = edgeA;
                        Edge edgeB_componentB = (Edge)newAndOld_edgeHashTable[componentB.ar_EdgeModelingAidInfos[edgeB.edgeIndexInArray].splitEdge];

                        // The same coincidence test, in either direction, depends on the second
                        // vertex pass having put the duplicate edges on the border vertices.
                        if ((edgeB_componentB.GetVertA() == edgeA_componentB.GetVertA() && edgeB_componentB.GetVertB() == edgeA_componentB.GetVertB()) ||
                            (edgeB_componentB.GetVertA() == edgeA_componentB.GetVertB() && edgeB_componentB.GetVertB() == edgeA_componentB.GetVertA()))
                        {
                            // Only an open duplicate edge next to an open border edge is merged,
                            // which closes the seam between the copy and A.
                            if (edgeB_componentB.GetPolyA() == null || edgeB_componentB.GetPolyB() == null)
                            {
                                if (edgeA_componentB.GetPolyA() == null || edgeA_componentB.GetPolyB() == null)
                                {
                                    Polygon newPoly_componentB = edgeB_componentB.GetPolyA() != null ? edgeB_componentB.GetPolyA() : edgeB_componentB.GetPolyB();

                                    if (newPoly_componentB != null)
                                    {
                                        if (edgeA_componentB.GetPolyA() == null)
                                        {
                                            edgeA_componentB.SetPolyA(newPoly_componentB);
                                        }
                                        else
                                        {
                                            edgeA_componentB.SetPolyB(newPoly_componentB);
                                        }
                                    }

                                    // The duplicate edge is detached, replaced inside its polygon,
                                    // and removed, just like the first pass.
                                    edgeB_componentB.GetVertA().RemoveEdge(edgeB_componentB);
                                    edgeB_componentB.GetVertB().RemoveEdge(edgeB_componentB);

                                    Polygon.ReplaceEdge(newPoly_componentB, edgeB_componentB, edgeA_componentB);

                                    bluA.component.RemoveEdgeFromArray(edgeB_componentB);
                                    removedEdgesOfFromTheListOfBlockBEdges.Add(edgeB_componentB);
                                }
                            }
                        }
                    }
                }
            }

            // The purge happens only now, after both passes, because the lookups above still index
            // edge and vertex info arrays.
            RemoveItems(bluA, removedVerticesOfFromTheListOfBlockBVertices, removedEdgesOfFromTheListOfBlockBEdges);

            if (allBorderVertsOfTheComponentB.Count > 0 && polysB.Count > 0)
            {
                // The flipped copies are gathered in polysB order through the polygon table, so
                // the smooth-group fix for the second seam sees only the duplicates.
                ArrayList flippedPolysArray = new ArrayList();
                foreach (Polygon poly in polysB)
                {
                    flippedPolysArray.Add(newAndOld_polyHashTable[poly]);
                }

                OptimizeSmoothGroupAfterBoolean(allBorderVertsOfTheComponentB, flippedPolysArray);
            }

            // The copy's border edges go in as a second edge group, next to the first.
            SetBooleanEdgesAsSelected(allBorderVertsOfTheComponentB, SelectionOperator.include);
            #endregion handling edge split of the copy (component 2)
        }

        #region misc boolean support functions 
        /// <summary>
        /// The polygons around the border vertices are split into boolean polygons (collected in
        /// removablePolys) and all others (collected in originalPolyArray). The method acts only
        /// if, at some border vertex, a boolean polygon and a neighbouring polygon share a
        /// smooth-group bit. It then moves the shared groups on the boolean polygons to groups that
        /// neither side uses.
        /// </summary>
        private static void OptimizeSmoothGroupAfterBoolean(ArrayList borderVerts, ArrayList booleanPolys)
        {
            ArrayList originalPolyArray = new ArrayList();
            ArrayList removablePolys = new ArrayList();

            bool processEngaged = false;
            foreach (Vertex vert in borderVerts)
            {
                // For each vertex, the temporary list originalPoly_tmpArray gathers boolean
                // polygons and removablePoly_tmpArray gathers the rest; the names are swapped
                // relative to the contents. These lists stop filling once an overlap has been
                // found.
                ArrayList removablePoly_tmpArray = new ArrayList();
                ArrayList originalPoly_tmpArray = new ArrayList();

                foreach (Polygon poly in vert.GetAllPolysFromEdges())
                {
                    if (booleanPolys.Contains(poly))
                    {
                        if (!processEngaged && !originalPoly_tmpArray.Contains(poly))
                        {
                            originalPoly_tmpArray.Add(poly);
                        }

                        if (!removablePolys.Contains(poly))
                        {
                            removablePolys.Add(poly);
                        }
                    }
                    else
                    {
                        if (!processEngaged && !removablePoly_tmpArray.Contains(poly))
                        {
                            removablePoly_tmpArray.Add(poly);
                        }

                        if (!originalPolyArray.Contains(poly))
                        {
                            originalPolyArray.Add(poly);
                        }
                    }
                }

                // The bitwise AND test flags the first pair, across the seam, that shares any
                // smooth-group bit. The union lists keep growing after that for every vertex.
                if (!processEngaged)
                {
                    foreach (Polygon poly_outer in originalPoly_tmpArray)
                    {
                        foreach (Polygon poly_inner in removablePoly_tmpArray)
                        {
                            if ((poly_outer.smoothFlags & poly_inner.smoothFlags) != 0)
                            {
                                processEngaged = true;
                            }
                        }
                    }
                }
            }

            if (!processEngaged)
            {
                return; // if processEngaged flag is false at this point, we can say its okay with the smooth group of the model
            }

            // Each of these loops ORs together the smoothFlags of one set: the neighbours, the
            // boolean polygons at the border, and all boolean polygons.
            int originalPolyArray_smoothFlags = 0;
            foreach (Polygon poly in originalPolyArray)
            {
                originalPolyArray_smoothFlags |= poly.smoothFlags;
            }

            int removablePolys_smoothFlags = 0;
            foreach (Polygon poly in removablePolys)
            {
                removablePolys_smoothFlags |= poly.smoothFlags;
            }

            int booleanPolys_smoothFlags = 0;
            foreach (Polygon poly in booleanPolys)
            {
                booleanPolys_smoothFlags |= poly.smoothFlags;
            }

            Polygon.GetSmoothGroups(originalPolyArray_smoothFlags);

            Polygon.GetSmoothGroups(removablePolys_smoothFlags);

            Polygon.GetSmoothGroups(booleanPolys_smoothFlags);

            int weirdSmoothFlags;

            // These are the bits shared by the neighbours and the border boolean polygons, which
            // are the groups that will be renamed.
            int removablePolyAndOriginalPolySmoothFlags = originalPolyArray_smoothFlags & removablePolys_smoothFlags;

            // This holds every bit used either by the neighbours or by any boolean polygon; no new
            // group may come from these.
            int commonSmoothFlags = originalPolyArray_smoothFlags | booleanPolys_smoothFlags;

            weirdSmoothFlags = 0;
            // Each BitInts entry not fully covered by commonSmoothFlags counts as free. For
            // example, an entry 2 with common 5 (binary 101) is added, because 2 & 5 = 0 differs
            // from 2.
            for (int k = 0; k < My3DUtil.BitInts.Length; k++)
            {
                if ((My3DUtil.BitInts[k] & commonSmoothFlags) != My3DUtil.BitInts[k])
                {
                    weirdSmoothFlags |= My3DUtil.BitInts[k];
                }
            }

            if (removablePolyAndOriginalPolySmoothFlags != 0)
            {
                // Both lists come from Polygon.GetSmoothGroups and are read as ints. The k-th
                // shared group is paired with the k-th free group.
                ArrayList dupped = Polygon.GetSmoothGroups(removablePolyAndOriginalPolySmoothFlags);
                ArrayList aweirdSmoothGroupInts = Polygon.GetSmoothGroups(weirdSmoothFlags);

                // Renaming happens only when there are at least as many free groups as shared
                // ones. For example, shared [a,b] and free [c,d,e] map a to c and b to d, while
                // three shared and two free change nothing.
                if (dupped.Count <= aweirdSmoothGroupInts.Count)
                {
                    ArrayList matchedWeirdSmoothGroupInts = new ArrayList();
                    for (int k = 0; k < dupped.Count; k++)
                    {
                        matchedWeirdSmoothGroupInts.Add(aweirdSmoothGroupInts[k]);
                    }

                    // Every boolean polygon, not just those at the border, that contains a shared
                    // group has that group swapped for its paired free group. The neighbours keep
                    // their bits.
                    foreach (Polygon newPoly in booleanPolys)
                    {
                        for (int k = 0; k < dupped.Count; k++)
                        {
                            int organicPolySmoothInt = (int)dupped[k];
                            int newPolySmoothInt = (int)matchedWeirdSmoothGroupInts[k];

                            if (Polygon.ContainsSmoothGroup(newPoly, organicPolySmoothInt))
                            {
                                Polygon.RemoveSmoothGroup(newPoly, organicPolySmoothInt);
                                Polygon.AddSmoothGroup(newPoly, newPolySmoothInt);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The border vertices are treated as a closed loop. For each consecutive pair (the last
        /// wraps to the first, so with 4 vertices index 3 pairs with 0), the edge joining them is
        /// collected, and the loop is stored as one group on the character.
        /// </summary>
        private static void SetBooleanEdgesAsSelected(ArrayList borderVerts, SelectionOperator selectionOp)
        {
            // Loops of two or fewer vertices, and components whose character is missing or is not
            // a boolean object, are ignored. The component is taken from the first vertex only.
            if (borderVerts.Count > 2)
            {
                Component comp = (Component)((Vertex)borderVerts[0]).component;

                if (comp.characterHolder != null && comp.characterHolder.isBooleanObj)
                {
                    ArrayList containedBorderEdges = new ArrayList();
                    for (int i = 0; i < borderVerts.Count; i++)
                    {
                        Vertex vert1 = (Vertex)borderVerts[i];
                        Vertex vert2 = (Vertex)borderVerts[(i + 1) % borderVerts.Count];
                        BaseEdge[] borderEdges2 = vert1.GetEdgeArray();

                        bool found = false;
                        foreach (Edge e in borderEdges2)
                        {
                            // Since e belongs to vert1, matching vert2 on either end means e joins
                            // the pair; each edge is added only once.
                            if (e.GetVertA() == vert2 || e.GetVertB() == vert2)
                            {
                                found = true;
                                if (!containedBorderEdges.Contains(e))
                                {
                                    containedBorderEdges.Add(e);
                                }
                                break;
                            }
                        }
                        // When the neighbour in the list is not directly connected, every edge
                        // from vert1 to any border vertex is taken instead, which covers lists
                        // whose order does not follow the loop.
                        if (!found)
                        {
                            foreach (Edge e in borderEdges2)
                            {
                                // This picks the end of e that is not vert1.
                                BaseVertex connectedVert = e.GetVertA() != vert1 ? e.GetVertA() : e.GetVertB();
                                if (borderVerts.Contains(connectedVert))
                                {
                                    found = true;
                                    if (!containedBorderEdges.Contains(e))
                                    {
                                        containedBorderEdges.Add(e);
                                    }
                                }
                            }
                        }
                    }

                    // The group list is created on first use. Each qualifying call appends exactly
                    // one group, which can be empty.
                    if (comp.characterHolder.booleanEdgeGroups == null)
                    {
                        comp.characterHolder.booleanEdgeGroups = new ArrayList();
                    }

                    comp.characterHolder.booleanEdgeGroups.Add(containedBorderEdges);
                }
            }
        }

        #endregion misc boolean support functions

        /// <summary>
        /// Every polygon reached through the vertex's smooth groups is marked selected and handed
        /// to RemovePolygons, which reports the vertices left isolated. The method always returns
        /// true.
        /// </summary>
        private static bool RemoveOpenVertex(Component component, Vertex vertex, out ArrayList islatedVertices)
        {
            islatedVertices = null;

            ArrayList polyArr = vertex.GetAllPolysFromSmoothGroups();

            foreach (Polygon poly in polyArr)
            {
                poly.selected = true;
            }

            ArrayList removedPolyListTmp;
            RemovePolygons(component, polyArr, out islatedVertices, out removedPolyListTmp);
            return true;
        }

        /// <summary>
        /// This overload is for callers that don't need the merged edge; it discards it.
        /// </summary>
        private static bool RemoveVertexInBtwTwoEdges(Component component, Vertex vertex, bool polygonRemoveAllowed, out ArrayList isolatedVertices)
        {
            Edge newEdgeObtainedFromRemovingVertex;
            return RemoveVertexInBtwTwoEdges(component, vertex, polygonRemoveAllowed, out isolatedVertices, out newEdgeObtainedFromRemovingVertex);
        }

        /// <summary>
        /// This applies only to a vertex with exactly two edges; any other count returns false with
        /// both outputs null. It tries a weld first, then triangle removal, then merging the two
        /// edges into one.
        /// </summary>
        private static bool RemoveVertexInBtwTwoEdges(Component component, Vertex vertex, bool polygonRemoveAllowed, out ArrayList isolatedVertices, out Edge newEdge)
        {
            isolatedVertices = null;
            newEdge = null;

            BaseEdge[] edgeArray = vertex.GetEdgeArray();

            if (edgeArray.Length != 2)
                return false;

            Edge edge_A = (Edge)edgeArray[0];
            Edge edge_B = (Edge)edgeArray[1];

            // These are the far ends of the two edges, the neighbours on either side of the
            // vertex.
            BaseVertex vertB_ofEdgeA = edge_A.GetVertA() != vertex ? edge_A.GetVertA() : edge_A.GetVertB();
            BaseVertex vertB_ofEdgeB = edge_B.GetVertA() != vertex ? edge_B.GetVertA() : edge_B.GetVertB();

            // if there is the case that two connected vertices of this vertex edge array are connected with edge,
            // we perform weld operation instead of edge and polygon removing operations.
            BaseEdge[] edgeArray_of_vertBEdgeA = vertB_ofEdgeA.GetEdgeArray();
            // The weld is chosen only when the connecting edge between the two neighbours borders
            // the same polygon as edge_A, which makes that polygon a triangle. If Weld2Vertices
            // fails, the method falls through to the other strategies, and on success newEdge
            // stays null.
            foreach (Edge edge in edgeArray_of_vertBEdgeA)
            {
                if ((edge.GetVertA() == vertB_ofEdgeB) || (edge.GetVertB() == vertB_ofEdgeB))
                {
                    BasePolygon poly0 = edge.GetPolyA();
                    BasePolygon poly1 = edge.GetPolyB();

                    if ((poly0 != null && (poly0 == edge_A.GetPolyA() || poly0 == edge_A.GetPolyB())) ||
                        (poly1 != null && (poly1 == edge_A.GetPolyA() || poly1 == edge_A.GetPolyB())))
                    {
                        if (ModelUtil.Weld2Vertices(vertex, vertB_ofEdgeA, false, false, false, true, false, null))
                        {
                            return true;
                        }
                    }
                }
            }

            Edge edgeA = (Edge)edgeArray[0];
            Edge edgeB = (Edge)edgeArray[1];

            Polygon polyA = (Polygon)edgeA.GetPolyA();
            Polygon polyB = (Polygon)edgeA.GetPolyB();

            // Removing the vertex from a three-edged polygon of edgeA would leave it with two
            // edges, so the polygons are deleted instead when that is allowed; otherwise the
            // method returns false. Only edgeA's polygons are checked.
            if (polyA != null)
            {
                if (component.ar_PolyEdgeInfos[polyA.polyIndexInArray].numEdges_XXX == 3)
                    return polygonRemoveAllowed && RemoveOpenVertex(component, vertex, out isolatedVertices);
            }

            if (polyB != null)
            {
                if (component.ar_PolyEdgeInfos[polyB.polyIndexInArray].numEdges_XXX == 3)
                    return polygonRemoveAllowed && RemoveOpenVertex(component, vertex, out isolatedVertices);
            }

            // EdgeA is stretched over both neighbours and replaces edgeB at vertexB. For example,
            // A–V–B with edgeA (A,V) and edgeB (V,B) becomes the single edge (A,B).
            Vertex vertexA = edgeA.GetVertA() != vertex ? (Vertex)edgeA.GetVertA() : (Vertex)edgeA.GetVertB();
            Vertex vertexB = edgeB.GetVertA() != vertex ? (Vertex)edgeB.GetVertA() : (Vertex)edgeB.GetVertB();

            edgeA.SetVertA(vertexA);
            edgeA.SetVertB(vertexB);

            vertexB.ReplaceEdge(edgeB, edgeA);

            if (polyA != null)
            {
                // Each polygon drops edgeB and rebuilds its vertex order from its edges. A polygon
                // that cannot be rebuilt raises an exception after the edges have already been
                // changed.
                polyA.RemoveEdge(edgeB);

                if (!polyA.SetVerticesBaseOnEdges())
                    throw new Exception();
            }

            if (polyB != null)
            {
                polyB.RemoveEdge(edgeB);

                if (!polyB.SetVerticesBaseOnEdges())
                    throw new Exception();
            }

            // The vertex and edgeB leave the component's arrays, and edgeA is returned as the edge
            // that now spans the gap.
            component.RemoveVertexFromArray(vertex);
            component.RemoveEdgeFromArray(edgeB);

            newEdge = edgeA;

            return true;
        }
    }
}
