/*
 * Adds three edge-based editing operations to the model designer and a property that holds the
 * state of a loop slide. Each operation first returns early while the UI is blocked or the object
 * mode does not fit. It then reads edges from the base-mesh component of each subdivided
 * component, so it works on cage edges rather than on subdivided ones. The two operations that
 * change the scene or the selection wrap that change in an undo key, which is created as temporary
 * and later confirmed, unconfirmed or recovered. Ring growth walks from polygon to polygon through
 * the quad and triangle opposite-edge helpers. Splitting uses the generalFlag on polygons and
 * vertices as scratch marks and resets each mark before reading it.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;
using System.Windows.Forms;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Turns selected edges into guide-line characters in world space. If no visible edge is
        /// selected, it uses the edge highlighted by the stream-line engine instead. Candidates
        /// that match an existing guide line, or a candidate accepted earlier in the same call, are
        /// dropped. The rest are registered in one add-character call.
        /// </summary>
        private void CreateGuidLineObjectsFromEdgeSelection()
        {
            if (this.UIProcessBlocked)
            {
                return;
            }
            if (currentObjectMode != ObjectMode.edge)
            {
                return;
            }

            // Each new guide gets a unique name against this list. Each accepted name is then
            // added to the list, so a later guide in the same call cannot take it.
            ArrayList names = AllExitingCharacterNames;
            ArrayList missingCharacterList = new ArrayList();
            bool edgeSelectedFound = false;

            int count = 0;
            // Count rises only when a guide character is actually created. The inner loops stop
            // once count reaches 19, so the selected-edge pass creates at most 19 guides.
            int LIMIT = 19;
            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
            {
                if (count > LIMIT)
                {
                    break;
                }
                // Instances, hidden characters and frozen characters contribute no guides.
                // Disabled components are skipped below.
                if (ch.isInstance)
                {
                    continue;
                }
                if (ch.hidden_XXX)
                {
                    continue;
                }
                if (ch.freezed)
                {
                    continue;
                }
                foreach (Component com in ch.components)
                {
                    if (count >= LIMIT)
                    {
                        break;
                    }
                    if (com.Disabled)
                    {
                        continue;
                    }

                    Component target = com;
                    // A subdivided component is replaced by its base mesh, so guides follow the
                    // cage edges and not the finer subdivided edges.
                    if (target.Subdivided)
                    {
                        target = target.baseMeshComponent;
                    }
                    foreach (LanlaNor.BaseEdge edge in target.ar_Edges)
                    {
                        // Hidden edges are skipped even when they are selected. A selection made
                        // only of hidden edges therefore leaves edgeSelectedFound false and falls
                        // through to the highlighted-edge case.
                        Edge me = (Edge)edge;
                        if (count >= LIMIT)
                        {
                            break;
                        }
                        if (BaseEdge.IsHidden(me))
                        {
                            continue;
                        }
                        if (me.selected)
                        {
                            edgeSelectedFound = true;
                            // Both endpoints are converted to world positions, so the guide lies
                            // where the edge appears in the scene, whatever the object transform
                            // is.
                            Vector3 ptA = Vertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertA(me));
                            Vector3 ptB = Vertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertB(me));
                            CharacterHolder chGuid = CharacterHolder.CreateGuidLineCharacter(this, ptA, ptB);
                            if (chGuid != null)
                            {
                                chGuid.name = My3DUtil.GetUniqueName(names, chGuid.name);
                                names.Add(chGuid.name);
                                missingCharacterList.Add(chGuid);
                                count++;
                            }
                        }

                    }
                }
            }

            // This fallback runs only when no visible selected edge was found. It does not check
            // the 19-guide count or whether the edge is hidden.
            Edge he = this.streamLineEngine.HighlightedEdge;
            if (!edgeSelectedFound && he != null)
            {
                Component lowerCom = he.component;
                // A highlighted edge can belong to a subdivided mesh.
                // edgeSubdivisionInfosTopParentEdgeIndex maps its index to the index of its top
                // parent edge in the base mesh, and that base edge supplies the endpoints.
                if (lowerCom.Subdivided)
                {
                    int top_index = lowerCom.edgeSubdivisionInfosTopParentEdgeIndex[he.edgeIndexInArray];
                    lowerCom = lowerCom.baseMeshComponent;
                    he = (Edge)lowerCom.ar_Edges[top_index];
                }
                Vector3 ptA = Vertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertA(he));
                Vector3 ptB = Vertex.ComputeWorldPosition((Vertex)BaseEdge.GetVertB(he));
                CharacterHolder chGuid = CharacterHolder.CreateGuidLineCharacter(this, ptA, ptB);
                if (chGuid != null)
                {
                    chGuid.name = My3DUtil.GetUniqueName(names, chGuid.name);
                    names.Add(chGuid.name);
                    missingCharacterList.Add(chGuid);
                }
            }

            // Removes duplicates. The endpoints of each candidate line are transformed by their
            // character's ObjectMatrix. They are compared with every existing guide-line character
            // and then with the candidates already accepted. The tolerance is 100 times
            // VolumeScaleSnapRange. Because candidates are checked in the order they were created,
            // the first of two matching candidates is kept.
            if (missingCharacterList.Count > 0)
            {
                ArrayList newCharHolderList = new ArrayList();
                foreach (CharacterHolder ch in missingCharacterList)
                {
                    // diff stays true only if none of the candidate's guide lines matches. A
                    // single matching line rejects the whole character.
                    bool diff = true;
                    foreach (GuidLine gline in ch.guidLines)
                    {
                        Vector3 ptA = Vector3.TransformCoordinate(gline.vPtA, ch.character.ObjectMatrix);
                        Vector3 ptB = Vector3.TransformCoordinate(gline.vPtB, ch.character.ObjectMatrix);
                        foreach (CharacterHolder gh in this.guidlineCharacters)
                        {
                            foreach (GuidLine gline2 in gh.guidLines)
                            {
                                Vector3 ptA2 = Vector3.TransformCoordinate(gline2.vPtA, gh.character.ObjectMatrix);
                                Vector3 ptB2 = Vector3.TransformCoordinate(gline2.vPtB, gh.character.ObjectMatrix);
                                if (My3DUtil.IsTwoLinesIdentical(ptA, ptB, ptA2, ptB2, 100f * My3DUtil.VolumeScaleSnapRange))
                                {
                                    diff = false;
                                    break;
                                }
                            }
                            if (!diff)
                            {
                                break;
                            }
                        }
                        // This break leaves the loop over the candidate's own lines once a match
                        // against existing guides is found. The check against new candidates is
                        // then skipped.
                        if (!diff)
                        {
                            break;
                        }
                        foreach (CharacterHolder gh in newCharHolderList)
                        {
                            foreach (GuidLine gline2 in gh.guidLines)
                            {
                                Vector3 ptA2 = Vector3.TransformCoordinate(gline2.vPtA, gh.character.ObjectMatrix);
                                Vector3 ptB2 = Vector3.TransformCoordinate(gline2.vPtB, gh.character.ObjectMatrix);
                                if (My3DUtil.IsTwoLinesIdentical(ptA, ptB, ptA2, ptB2, 100f * My3DUtil.VolumeScaleSnapRange))
                                {
                                    diff = false;
                                    break;
                                }
                            }
                            if (!diff)
                            {
                                break;
                            }
                        }
                        if (!diff)
                        {
                            break;
                        }
                    }
                    if (diff)
                    {
                        newCharHolderList.Add(ch);
                    }
                }
                // If every candidate was a duplicate, nothing is registered and the views are not
                // redrawn. The rejected guide characters are simply dropped.
                if (newCharHolderList.Count > 0)
                {
                    // The accepted guides go in the add-list position of the call, under the label
                    // "Create guidline objects".
                    this.OnInfoAddRemoveCharacterHolder("Create guidline objects", null, null, null, null, null, null, newCharHolderList, null, true, false, false, null);
                    this.graphicWindow.UpdateAllViews();
                }
            }
        }

        /// <summary>
        /// Splits the selected interior edges of every selected editable mesh character. A
        /// collection pass runs first and changes nothing. The mesh is changed only after a
        /// temporary undo key has recorded the affected polygons.
        /// </summary>
        private void SplitSelectedEdges()
        {
            if (this.UIProcessBlocked)
            {
                return;
            }
            // Runs in vertex, edge or polygon mode. Outside edge mode it also needs the
            // stream-line engine to be element-sensitive.
            if (!(this.currentObjectMode == ObjectMode.vertex || this.currentObjectMode == ObjectMode.edge || this.currentObjectMode == ObjectMode.polygon))
            {
                return;
            }
            if (!(this.currentObjectMode == ObjectMode.edge || this.streamLineEngine.isElementSensitive))
            {
                return;
            }
            // The current character must be a mesh object. The loop below still processes all
            // selected editable mesh characters, not only the current one.
            if (this.characterCurrent != null && this.characterCurrent.isMeshObject)
            {
                // chLst holds one entry per character. The other four lists hold one nested list
                // per character, and each nested list holds one entry per component. The second
                // pass reads them with the same indices i and j, so they must be filled in step.
                ArrayList chLst = new ArrayList();
                ArrayList comLst = new ArrayList();
                ArrayList edgeToSplitListList = new ArrayList();
                ArrayList isMirrorPostiveList = new ArrayList();
                ArrayList afterSplitPolyListList = new ArrayList();
                foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
                {
                    ArrayList comLst1 = new ArrayList();
                    ArrayList edgeToSplitListList1 = new ArrayList();
                    ArrayList isMirrorPostiveList1 = new ArrayList();
                    ArrayList afterSplitPolyListList1 = new ArrayList();
                    foreach (Component com in ch.components)
                    {
                        if (com.Disabled)
                        {
                            continue;
                        }

                        Component com1 = com;
                        if (com1.Subdivided)
                        {
                            com1 = com1.baseMeshComponent;
                        }
                        ArrayList edgeToSplitList = new ArrayList();
                        foreach (LanlaNor.BaseEdge edge in com1.ar_Edges)
                        {
                            Edge me = (Edge)edge;
                            if (me.selected && !BaseEdge.IsHidden(me))
                            {
                                // Only edges with a polygon on both sides are candidates, so
                                // boundary edges are never split.
                                if (BaseEdge.GetPolyA(me) != null && BaseEdge.GetPolyB(me) != null)
                                {
                                    bool applicable = false;
                                    // An edge is kept if
                                    // GetVertexPolyGroupsBySelectedEdgesAndOpenEdges returns more
                                    // than one group for either of its endpoints.
                                    for (int j = 0; j < 2; j++)
                                    {
                                        Vertex testTV = null;
                                        if (j == 0)
                                        {
                                            testTV = (Vertex)BaseEdge.GetVertA(me);
                                        }
                                        else
                                        {
                                            testTV = (Vertex)BaseEdge.GetVertB(me);
                                        }
                                        ArrayList polyGrps = BaseVertex.GetVertexPolyGroupsBySelectedEdgesAndOpenEdges(testTV);
                                        if (polyGrps.Count > 1)
                                        {
                                            applicable = true;
                                            break;
                                        }
                                    }
                                    if (applicable)
                                    {
                                        edgeToSplitList.Add(me);
                                    }
                                }
                            }
                        }
                        // Decides which half is rebuilt from the other after the split. Edges that
                        // are neither positive nor negative are not counted, and a tie counts as
                        // positive. Example: 2 positive and 3 negative edges give false, while 2
                        // and 2 give true.
                        bool isMirrorPostive = true;
                        if (this.IsSymmetryFlagOn && com1.symmetryAxis > -1)
                        {
                            ArrayList symEdgeList1 = new ArrayList();
                            ArrayList symEdgeList2 = new ArrayList();
                            foreach (Edge edge in edgeToSplitList)
                            {
                                if (Edge.IsSymmetricalPositive(edge))
                                {
                                    symEdgeList1.Add(edge);
                                }
                                else
                                {
                                    if (Edge.IsSymmetricalNegative(edge))
                                    {
                                        symEdgeList2.Add(edge);
                                    }
                                }
                            }
                            if (symEdgeList2.Count > symEdgeList1.Count)
                            {
                                isMirrorPostive = false;
                            }
                            else
                            {
                                isMirrorPostive = true;
                            }
                        }

                        if (edgeToSplitList.Count > 0)
                        {
                            comLst1.Add(com1);
                            isMirrorPostiveList1.Add(isMirrorPostive);
                            edgeToSplitListList1.Add(edgeToSplitList);

                            // Clears the mark on every polygon. Each polygon touching any edge at
                            // either endpoint of a split edge is then marked. These marked
                            // polygons are the ones handed to the undo key.
                            foreach (LanlaNor.BasePolygon poly in com1.ar_Polys)
                            {
                                ((Polygon)poly).generalFlag = false;
                            }
                            foreach (Edge edge in edgeToSplitList)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    Vertex tv = null;
                                    if (i == 0)
                                    {
                                        tv = (Vertex)BaseEdge.GetVertA(edge);
                                    }
                                    else
                                    {
                                        tv = (Vertex)BaseEdge.GetVertB(edge);
                                    }
                                    // The vertex's edge array is copied into a new list before it
                                    // is walked.
                                    ArrayList tempEdgeList = new ArrayList(BaseVertex.GetEdgeArray(tv));
                                    foreach (Edge tedge in tempEdgeList)
                                    {
                                        if (BaseEdge.GetPolyA(tedge) != null)
                                        {
                                            BaseEdge.GetPolyA(tedge).generalFlag = true;
                                        }
                                        if (BaseEdge.GetPolyB(tedge) != null)
                                        {
                                            BaseEdge.GetPolyB(tedge).generalFlag = true;
                                        }
                                    }
                                }
                            }
                            {
                                ArrayList afterSplitPolyToBeDeleteList = new ArrayList();
                                afterSplitPolyListList1.Add(afterSplitPolyToBeDeleteList);
                                foreach (Polygon poly in com1.ar_Polys)
                                {
                                    // When symmetry is on and the component has a symmetry axis,
                                    // every polygon of the component is listed, whatever its mark.
                                    if (poly.generalFlag || (this.IsSymmetryFlagOn && com1.symmetryAxis > -1))
                                    {
                                        afterSplitPolyToBeDeleteList.Add(poly);
                                    }
                                }
                            }
                        }
                    }
                    // A character is recorded only if at least one of its components has an edge
                    // to split. This keeps the nested lists free of empty character entries.
                    if (comLst1.Count > 0)
                    {
                        chLst.Add(ch);
                        comLst.Add(comLst1);
                        edgeToSplitListList.Add(edgeToSplitListList1);
                        isMirrorPostiveList.Add(isMirrorPostiveList1);
                        afterSplitPolyListList.Add(afterSplitPolyListList1);
                    }
                }
                if (chLst.Count > 0)
                {
                    Cursor oldCur = this.mainForm.Cursor;
                    this.mainForm.Cursor = Cursors.WaitCursor;
                    UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();
                    if (this.IsSymmetryFlagOn)
                    {
                        flags.vertexSymmetryInfoClearingSuppressed = true;
                    }
                    // The temporary key is created before any edge is split. It receives the
                    // per-component polygon lists, so the change can be undone or rolled back if
                    // an exception occurs.
                    this.undoRedoManager.CreateTemperaryBreakEdgeKey("Split edges", chLst, comLst, afterSplitPolyListList, flags);
                    foreach (ArrayList comLst1 in comLst)
                    {
                        // Smooth-group information is recorded per character before the split. It
                        // is reapplied to each component after the rebuild and cleared for every
                        // character at the end.
                        BaseComponent.RecordVertexSmoothGroupInfoRecord(comLst1);
                    }
                    // Rendering stays blocked while the topology is inconsistent. It is unblocked
                    // after the try/catch whether the split succeeded or not.
                    this.graphicWindow.renderBlocked = true;
                    try
                    {
                        bool ok = false;
                        for (int i = 0; i < chLst.Count; i++)
                        {
                            CharacterHolder ch = (CharacterHolder)chLst[i];
                            ArrayList comLst1 = (ArrayList)comLst[i];
                            ArrayList edgeToSplitListList1 = (ArrayList)edgeToSplitListList[i];
                            ArrayList isMirrorPostiveList1 = (ArrayList)isMirrorPostiveList[i];
                            for (int j = 0; j < comLst1.Count; j++)
                            {
                                Component com = (Component)comLst1[j];
                                bool isMirrorPostive = (bool)isMirrorPostiveList1[j];
                                ArrayList edgeToSplitList = (ArrayList)edgeToSplitListList1[j];
                                // Both arrays are expanded by the number of edges to split before
                                // any split runs; the vertex array gets one extra slot.
                                com.ExpandVertexArray(edgeToSplitList.Count + 1);
                                com.ExpandEdgeArray(edgeToSplitList.Count);
                                ArrayList pivotVertexList = new ArrayList();
                                // Collects the endpoints without duplicates. Every endpoint is
                                // marked first. The first time an endpoint is met, its mark is
                                // cleared and it is added. Example: the edges A-B and B-C give the
                                // pivots A, B and C, and B appears once. All vertex marks end up
                                // false again.
                                foreach (Edge edge in edgeToSplitList)
                                {
                                    BaseEdge.GetVertA(edge).generalFlag = true;
                                    BaseEdge.GetVertB(edge).generalFlag = true;
                                }
                                foreach (Edge edge in edgeToSplitList)
                                {
                                    if (BaseEdge.GetVertA(edge).generalFlag)
                                    {
                                        BaseEdge.GetVertA(edge).generalFlag = false;
                                        pivotVertexList.Add(BaseEdge.GetVertA(edge));
                                    }
                                    if (BaseEdge.GetVertB(edge).generalFlag)
                                    {
                                        BaseEdge.GetVertB(edge).generalFlag = false;
                                        pivotVertexList.Add(BaseEdge.GetVertB(edge));
                                    }
                                }
                                // All edges are split before any pivot vertex is split. The pivot
                                // pass therefore sees the edges as already separated.
                                foreach (Edge edge in edgeToSplitList)
                                {
                                    Util.CreateSplitEdge((Edge)edge, true, false);
                                }
                                foreach (Vertex tv in pivotVertexList)
                                {
                                    Util.SplitPivotVertex(com, tv);
                                }
                                ok = true;
                                // With symmetry on, one half is rebuilt from the other, using the
                                // side chosen during collection.
                                if (this.IsSymmetryFlagOn && com.symmetryAxis > -1)
                                {
                                    Util.RebuildSymmetrySide(com, isMirrorPostive);
                                }

                                // The mesh is updated before the selection is synchronized from
                                // edges, and before smooth groups and subdivision are reapplied.
                                com.UpdateMesh();

                                com.SynclonizeSelectionByEdges();
                                if (!this.IsSymmetryFlagOn)
                                {
                                    BaseComponent.ClearSymmetryInfo(com);
                                }
                                BaseComponent.ApplyVertexSmoothGroupInfoRecord(com, this.IsSymmetryFlagOn);
                                // A component that had a subdivision is subdivided again at its
                                // stored level, so the smooth mesh matches the new cage.
                                if (com.subdivisionComponent != null)
                                {
                                    Component.SubDivideComponent(com, com.subdivisionLevel);
                                }
                                // Merging an empty list with replace clears the edge selection
                                // after the split.
                                com.MergeEdgeSelection(new ArrayList(), SelectionOperator.replace);

                            }
                            // Profile data is recomputed once per character, after all of its
                            // components are done.
                            ch.ComputeProfileData();
                        }
                        if (ok)
                        {
                            this.undoRedoManager.ConfirmTemperaryKey();
                            this.undoRedoManager.RemoveRedundantData();
                            this.changeFlags.selectionChanged = true;
                        }
                        else
                        {
                            this.undoRedoManager.UnconfirmTemperaryKey();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is shown only in debug mode. In every case the mesh is
                        // restored from the temporary key.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            System.Windows.Forms.MessageBox.Show(ex.ToString());
                        }
                        this.undoRedoManager.RecoverFromTemperaryKey();
                    }
                    this.graphicWindow.renderBlocked = false;
                    this.changeFlags.selectionChanged = true;
                    foreach (CharacterHolder ch in chLst)
                    {
                        BaseComponent.ClearVertexSmoothGroupInfoRecord(ch.components);

                    }
                    this.mainForm.Cursor = oldCur;
                }
            }
            // Recorded as the last shortcut whenever the mode checks pass, even if no edge
            // qualified for splitting.
            this.graphicWindow.SetLastShortcutOperation("Common Modeling Shortcut Tools", "Split");
        }
        /// <summary>
        /// Grows the edge selection along rings. For each selected edge, the edge index+1 polygon
        /// steps away on each side is selected. With growAll the pass repeats on the enlarged
        /// selection until a pass adds nothing. Example with index 0 on a strip of quads: the first
        /// pass selects the opposite edge in each adjacent quad. Later passes continue until the
        /// strip ends or the ring closes on edges that are already selected.
        /// </summary>
        private void GrowSiblingLoopEdges(int index, bool growAll)
        {
            if (this.UIProcessBlocked)
            {
                return;
            }
            if (!(this.currentObjectMode == ObjectMode.vertex || this.currentObjectMode == ObjectMode.edge || this.currentObjectMode == ObjectMode.polygon))
            {
                return;
            }
            if (!(this.currentObjectMode == ObjectMode.edge || this.streamLineEngine.isElementSensitive))
            {
                return;
            }
            if (this.characterCurrent != null)
            {
                if (!this.characterCurrent.hidden_XXX)
                {
                    if (this.characterCurrent.isMeshObject)
                    {
                        Cursor oldCur = this.mainForm.Cursor;
                        this.mainForm.Cursor = Cursors.WaitCursor;
                        int orgindex = index;
                        bool chOk = false;
                        // A temporary selection key is taken before any selected flag changes. It
                        // is confirmed if any component changed and unconfirmed otherwise.
                        this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
                        foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
                        {
                            foreach (Component com in ch.components)
                            {
                                if (com.Disabled)
                                {
                                    continue;
                                }

                                Component target = com;
                                // The walk and the selection merge both work on baseMeshComponent.
                                target = target.baseMeshComponent;
                                bool found = false;
                                if (true)
                                {
                                    ArrayList selEdgeList;
                                    do
                                    {
                                        // The selection is read again on each pass, so edges
                                        // selected in one pass seed the next one.
                                        selEdgeList = new ArrayList();
                                        foreach (Edge edge in target.ar_Edges)
                                        {
                                            if (edge.selected)
                                            {
                                                selEdgeList.Add(edge);
                                            }
                                        }
                                        bool edgeFound = false;
                                        if (selEdgeList.Count > 0)
                                        {
                                            foreach (Edge edge in selEdgeList)
                                            {
                                                Edge edge1, edge2;
                                                FindNextAdjRingEdge(edge, orgindex, out edge1, out edge2);
                                                if (edge1 != null)
                                                {
                                                    // Only edges that were not selected count as growth.
                                                    // Reaching edges that are already selected is what
                                                    // ends a growAll loop on a closed ring.
                                                    if (!edge1.selected)
                                                    {
                                                        edge1.selected = true;
                                                        edgeFound = true;
                                                        found = true;
                                                    }
                                                }
                                                if (edge2 != null)
                                                {
                                                    if (!edge2.selected)
                                                    {
                                                        edge2.selected = true;
                                                        edgeFound = true;
                                                        found = true;
                                                    }
                                                }
                                            }
                                        }
                                        if (!growAll)
                                        {
                                            break;
                                        }
                                        if (edgeFound == false)
                                        {
                                            break;
                                        }
                                    }
                                    while (true);
                                }
                                if (found)
                                {
                                    ArrayList finalEdgeList = new ArrayList();
                                    foreach (Edge edge in target.ar_Edges)
                                    {
                                        if (edge.selected)
                                        {
                                            finalEdgeList.Add(edge);
                                        }
                                    }
                                    // The edges' selected flags were set directly. Replacing the
                                    // component selection with every flagged edge brings the
                                    // component's selection state into line with them.
                                    target.MergeEdgeSelection(finalEdgeList, SelectionOperator.replace);
                                    chOk = true;
                                }
                            }
                        }
                        if (chOk)
                        {
                            this.undoRedoManager.ConfirmTemperaryKey();
                            // Soft selection is rebuilt only when the selection actually grew.
                            this.BuildSoftSelection();
                        }
                        else
                        {
                            this.undoRedoManager.UnconfirmTemperaryKey();
                        }
                        this.mainForm.Cursor = oldCur;
                        this.changeFlags.selectionChanged = true;
                        this.graphicWindow.UpdateAllViews();
                    }
                }
            }
        }
        /// <summary>
        /// Walks outward from the edge, first through PolyA (the result goes in edge1) and then
        /// through PolyB (edge2). In each polygon it takes the edge opposite the one it entered
        /// through and crosses into the polygon on the other side of that edge. level counts the
        /// crossings from zero: level 0 gives the opposite edge in the adjacent polygon, and level
        /// 1 gives the one in the polygon after that. The side's result is null if the walk stops
        /// first.
        /// </summary>
        private void FindNextAdjRingEdge(Edge edge, int level, out Edge edge1, out Edge edge2)
        {
            edge1 = null;
            edge2 = null;
            for (int i = 0; i < 2; i++)
            {
                BasePolygon tpoly = null;
                if (i == 0)
                {
                    tpoly = BaseEdge.GetPolyA(edge);
                }
                else
                {
                    tpoly = BaseEdge.GetPolyB(edge);
                }
                Edge resultEdge = null;
                if (tpoly != null)
                {
                    BaseEdge tempEdge = edge;
                    BasePolygon tempPoly = tpoly;
                    int divCount = -1;
                    do
                    {
                        int eCount = BasePolygon.GetEdgeArray(tempPoly).Length;
                        Edge edgeTemp = null;
                        // Only quads and triangles continue the walk. Any other polygon, or a
                        // hidden one, yields no opposite edge and ends this side.
                        if (eCount == 4)
                        {
                            edgeTemp = this.GetQuadPolyOppositeEdge(tempPoly, tempEdge);
                        }
                        else
                        {
                            if (eCount == 3)
                            {
                                edgeTemp = this.GetTriPolyOppositeEdge(tempPoly, tempEdge);
                            }
                        }
                        if (edgeTemp == null)
                        {
                            break;
                        }
                        // divCount starts at -1, so the first opposite edge found is step 0.
                        divCount++;
                        if (divCount == level)
                        {
                            resultEdge = edgeTemp;
                            break;
                        }
                        tempEdge = edgeTemp;
                        // The next polygon is whichever polygon of the opposite edge is not the
                        // current one. At an open boundary this is null and ends the loop.
                        tempPoly = BaseEdge.GetPolyA(edgeTemp) != tempPoly ? BaseEdge.GetPolyA(edgeTemp) : BaseEdge.GetPolyB(edgeTemp);
                    }
                    while (tempPoly != null);
                }
                if (i == 0)
                {
                    edge1 = resultEdge;
                }
                else
                {
                    edge2 = resultEdge;
                }
            }
        }
        /// <summary>
        /// Returns the edge two positions along in the quad's edge array. For example, an edge at
        /// index 3 gives the edge at index 1. The result is null if the polygon is hidden, is not a
        /// quad, or does not contain the edge.
        /// </summary>
        private Edge GetQuadPolyOppositeEdge(BasePolygon poly, BaseEdge edge)
        {
            if (poly != null && !poly.hidden)
            {
                BaseEdge[] al = BasePolygon.GetEdgeArray(poly);
                if (al.Length == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (al[i] == edge)
                        {
                            BaseEdge resultEdge = al[(i + 2) % 4];
                            return (Edge)resultEdge;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Lets a ring pass through a triangle. This happens only when at least one of the
        /// triangle's edges borders a neighbour whose numEdges_XXX is greater than 3. It then
        /// returns the first edge other than the entry edge where each side has either no polygon
        /// or a polygon with exactly 3 edges. If there is no such edge, or no such neighbour, the
        /// result is null.
        /// </summary>
        private Edge GetTriPolyOppositeEdge(BasePolygon poly, BaseEdge edge)
        {
            Component com = (Component)poly.component;

            if (poly != null && !poly.hidden)
            {
                BaseEdge[] al = BasePolygon.GetEdgeArray(poly);
                if (al.Length == 3)
                {
                    bool validChain = false;
                    foreach (Edge ed in al)
                    {
                        if (BaseEdge.GetPolyA(ed) != null && BaseEdge.GetPolyA(ed) != poly)
                        {
                            if (com.ar_PolyEdgeInfos[BaseEdge.GetPolyA(ed).polyIndexInArray].numEdges_XXX > 3)
                            {
                                validChain = true;
                                break;
                            }
                        }
                        if (BaseEdge.GetPolyB(ed) != null && BaseEdge.GetPolyB(ed) != poly)
                        {
                            if (com.ar_PolyEdgeInfos[BaseEdge.GetPolyB(ed).polyIndexInArray].numEdges_XXX > 3)
                            {
                                validChain = true;
                                break;
                            }
                        }
                    }
                    if (validChain)
                    {
                        foreach (Edge ed in al)
                        {
                            if (edge != ed)
                            {
                                if (BaseEdge.GetPolyA(ed) == null || com.ar_PolyEdgeInfos[BaseEdge.GetPolyA(ed).polyIndexInArray].numEdges_XXX == 3)
                                {
                                    if (BaseEdge.GetPolyB(ed) == null || com.ar_PolyEdgeInfos[BaseEdge.GetPolyB(ed).polyIndexInArray].numEdges_XXX == 3)
                                    {
                                        return ed;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Setting the property to null calls FinalUpdate on the held info before it is dropped.
        /// Setting a new non-null value replaces the old one without calling FinalUpdate. Setting
        /// null again when nothing is held does nothing.
        /// </summary>
        private LoopSlideInfo loopSlideInfo
        {
            get
            {
                return this.loopSlideInfoInternal;
            }
            set
            {
                if (value == null)
                {
                    if (this.loopSlideInfoInternal != null)
                    {
                        this.loopSlideInfoInternal.FinalUpdate();
                    }
                }
                this.loopSlideInfoInternal = value;
            }
        }
    }
}
