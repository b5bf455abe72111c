/*
 * Caps open holes in mesh components by filling the edge loops of their borders with new geometry.
 * Clicking an edge that lacks a polygon on one side rebuilds that component's borders and caps the
 * unbranched border the edge lies on; btnApply_Click caps every selected unbranched border in the
 * selected editable mesh characters. Both go through the static CapHoles, which can ask for a
 * segment count in a dialog and then gathers border groups and surrounding polygons per character
 * and per component. It then records a temporary undo key and caps each component, refreshing
 * smoothing, symmetry and subdivision. The key is confirmed if anything was capped, unconfirmed if
 * nothing was, and restored from if an exception is thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Modeling operation that caps holes, either one at a time on click or for all selected
    /// borders at once.
    /// </summary>
    public class BorderCapHoleOp : BaseModelingOperation
    {
        /// <summary>
        /// The base receives the cap-hole checkbox and settings control of the edge modeling panel;
        /// the settings group box and help topic are set here.
        /// </summary>
        public BorderCapHoleOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxCapHole, modelDesigner.mainForm.edgeModControl.borderCapHoleCtrl)
        {
            this.helpKeyString = "Topics\\Modeling\\Border Section\\Cap Hole.htm";
            this.gbxSettings = this.modelDesigner.mainForm.edgeModControl.borderCapHoleCtrl.gbxMain;
            this.itemSelectionOpLocked = true;
        }

        /// <summary>
        /// Reports whatever ModelDesigner.ClearSelection returns.
        /// </summary>
        public override bool ClearHoldingData()
        {
            return this.modelDesigner.ClearSelection();
        }

        #region Event Handling
        /// <summary>
        /// Only a left click does any capping, and base.OnMouseDown runs afterwards for every
        /// button.
        /// </summary>
        public override void OnMouseDown(Object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Edge edge = this.modelDesigner.streamLineEngine.HighlightedEdge;
                // An edge on a component derived by subdivision is swapped for the edge returned
                // by Edge.GetTopSubParentEdge, so the border lookup below runs on that edge's
                // component.
                if (edge != null && edge.component.subdivisionParentComponent != null)
                {
                    edge = Edge.GetTopSubParentEdge(edge);
                }
                if (edge != null)
                {
                    // Only an open edge, one with no polygon on side A or on side B, starts
                    // capping; clicks on interior edges fall through to the base handler.
                    if (LanlaNor.BaseEdge.GetPolyA(edge) == null || LanlaNor.BaseEdge.GetPolyB(edge) == null)
                    {
                        // The current cursor is kept so it can be put back once the wait cursor is
                        // no longer needed.
                        Cursor cur = this.graphicWindow.mainForm.Cursor;
                        this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                        this.modelDesigner.graphicWindow.SetRenderTargetCursor(Cursors.WaitCursor);

                        Component component0 = (Component)edge.component;
                        // Borders are rebuilt before the lookup below, which reads the border
                        // recorded for the clicked edge at its edgeIndexInArray.
                        Util.BuildBorders(component0);

                        // Branched borders, and edges with no border recorded, are not capped, but
                        // the cursor is still restored below.
                        if (component0.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border != null && !component0.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border.hasBranches)
                        {
                            ArrayList newEdges;
                            // Passing the clicked border as borderIn limits capping to that
                            // border, since the selection test in CapHoles matches it by
                            // reference. The spinner value is only the starting segment count,
                            // because withOptions defaults to true and the dialog replaces it.
                            BorderCapHoleOp.CapHoles(modelDesigner, (int)this.modelDesigner.mainForm.edgeModControl.borderCapHoleCtrl.nudSegment.Value, component0.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border, out newEdges);

                            // The component's border list and every per-edge border reference are
                            // cleared after capping, so the next click must call BuildBorders
                            // again instead of reading stale borders.
                            component0.borders.Clear();

                            foreach (Edge edge0 in component0.ar_Edges)
                            {
                                // ar_Edges can hold null slots, so those are skipped.
                                if (edge0 != null)
                                {
                                    component0.ar_EdgeModelingAidInfos[edge0.edgeIndexInArray].border = null;
                                }
                            }

                        }
                        this.graphicWindow.mainForm.Cursor = cur;
                        this.modelDesigner.graphicWindow.ResetCursor();
                    }
                }
            }

            base.OnMouseDown(sender, e);
        }

        /// <summary>
        /// Does nothing while UIProcessBlocked is set. Passing null for borderIn makes CapHoles cap
        /// every selected unbranched border in every collected component; the returned edge list is
        /// not used here.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if(this.modelDesigner.UIProcessBlocked)
            {
                return;
            }
            ArrayList newEdges;
            BorderCapHoleOp.CapHoles(this.modelDesigner, (int)this.modelDesigner.mainForm.edgeModControl.borderCapHoleCtrl.nudSegment.Value, null, out newEdges);
        }
        #endregion

        /// <summary>
        /// Returns true only when at least one border was processed and no exception was thrown.
        /// newEdges gathers the edges that Util.CapHoles creates across all components. With
        /// withOptions false, the dialog is skipped and numSegments is used as passed.
        /// </summary>
        public static bool CapHoles(ModelDesigner modelDesigner, int numSegments, Border borderIn, out ArrayList newEdges, bool withOptions = true)
        {
            // Assigned first so that every early return hands the caller an empty list.
            newEdges = new ArrayList();

            // With options, the dialog sets the final segment count and triangle setting; the
            // passed segment count is replaced by the dialog value, and cancelling returns false
            // with an empty edge list before anything changes.
            if (withOptions)
            {
                CapHoleOption capHoleOption = new CapHoleOption(modelDesigner.KeepTrianglesInHoleCapping, modelDesigner.graphicWindow, null);
                if (modelDesigner.graphicWindow.ShowDialog(capHoleOption) == DialogResult.OK)
                {
                    numSegments = capHoleOption.Segs;
                    modelDesigner.KeepTrianglesInHoleCapping = capHoleOption.KeepTriangles;
                }
                else
                {
                    return false;
                }
            }
            bool result = false;
            // When there is no current character, or the current character has hidden_XXX set,
            // nothing is collected and false is returned.
            if ((modelDesigner.characterCurrent != null) && !modelDesigner.characterCurrent.hidden_XXX)
            {

                // Five parallel lists indexed by character: the character, its component list, its
                // front-side flags, its region polygons and its border groups. The inner
                // per-character lists are parallel again per component, so index jj in each of
                // them refers to the same component.
                ArrayList capHoleCharacters = new ArrayList();
                ArrayList capHoleCharComponents = new ArrayList();
                ArrayList capHoleCharIsFrontSides = new ArrayList();
                ArrayList capHoleCharRegionPolys = new ArrayList();
                ArrayList capHoleCharBorders = new ArrayList();
                foreach (CharacterHolder tmpChar in modelDesigner.AllSelectedEditableMeshCharacters)
                {
                    ArrayList capHoleComponents = new ArrayList();
                    ArrayList capHoleIsFrontSides = new ArrayList();
                    ArrayList capHoleRegionPolys = new ArrayList();
                    ArrayList capHoleBorders = new ArrayList();

                    // Disabled components are skipped. A subdivided component is replaced by its
                    // baseMeshComponent, so borders and polygons are taken from that base mesh.
                    foreach (Component component0 in tmpChar.components)
                    {
                        if (!component0.Disabled)
                        {
                            Component component = component0;
                            if (component.Subdivided)
                            {
                                component = (Component)component.baseMeshComponent;
                            }
                            bool isFrontSide = true;
                            ArrayList borders0 = new ArrayList();
                            ArrayList borders1 = new ArrayList();
                            ArrayList borders2 = new ArrayList();
                            ArrayList bordersOthers = new ArrayList();
                            foreach (Border border in component.borders)
                            {
                                // With no borderIn, selected unbranched borders qualify; otherwise
                                // only the border that is reference-equal to borderIn does.
                                if ((borderIn == null && border.selected && !border.hasBranches) || (border == borderIn))
                                {
                                    // With symmetry on and an axis set, each border is sorted by
                                    // side: edges only on the positive side go to borders1, edges
                                    // only on the negative side go to borders2, and mixed or
                                    // unsided borders go to bordersOthers.
                                    if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                                    {
                                        bool oneHasPositive = false;
                                        bool oneHasNegative = false;
                                        foreach (Edge ed in border.edges)
                                        {
                                            if (Edge.IsSymmetricalPositive(ed))
                                            {
                                                oneHasPositive = true;
                                            }
                                            if (Edge.IsSymmetricalNegative(ed))
                                            {
                                                oneHasNegative = true;
                                            }
                                        }
                                        if (oneHasPositive && !oneHasNegative)
                                        {
                                            borders1.Add(border);
                                        }
                                        else if (!oneHasPositive && oneHasNegative)
                                        {
                                            borders2.Add(border);
                                        }
                                        else
                                        {
                                            bordersOthers.Add(border);
                                        }
                                    }
                                    else
                                    {
                                        borders0.Add(border);
                                    }
                                }
                            }

                            // The side holding more borders is capped, and a tie goes to the
                            // positive (front) side. For example, two negative borders against one
                            // positive gives isFrontSide false and borders0 holding the two
                            // negative borders plus any others; the positive border is left out.
                            if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                if (borders2.Count > borders1.Count)
                                {
                                    isFrontSide = false;
                                    borders0 = borders2;
                                    foreach (Border border in bordersOthers)
                                    {
                                        borders0.Add(border);
                                    }
                                }
                                else
                                {
                                    isFrontSide = true;
                                    borders0 = borders1;
                                    foreach (Border border in bordersOthers)
                                    {
                                        borders0.Add(border);
                                    }
                                }
                            }

                            // All edges of the chosen borders are flattened; a component with none
                            // adds no entries to any of the parallel lists.
                            ArrayList edges = new ArrayList();
                            foreach (Border border in borders0)
                            {
                                foreach (Edge edge in border.edges)
                                {
                                    edges.Add(edge);
                                }
                            }
                            if (edges.Count > 0)
                            {
                                capHoleComponents.Add(component);
                                capHoleIsFrontSides.Add(isFrontSide);
                                capHoleBorders.Add(borders0);

                                // generalFlag is cleared on every polygon and then set on each
                                // polygon touching any vertex of a border edge. This marks the
                                // ring of faces around the hole as the region handed to the undo
                                // key.
                                foreach (Polygon poly in component.ar_Polys)
                                {
                                    poly.generalFlag = false;
                                }

                                foreach (Edge edge in edges)
                                {
                                    for (int ii = 0; ii < 2; ii++)
                                    {
                                        Vertex vert;
                                        if (ii == 0)
                                        {
                                            vert = (Vertex)LanlaNor.BaseEdge.GetVertA(edge);
                                        }
                                        else
                                        {
                                            vert = (Vertex)LanlaNor.BaseEdge.GetVertB(edge);
                                        }
                                        foreach (Edge edge0 in LanlaNor.BaseVertex.GetEdgeArray(vert))
                                        {
                                            if (LanlaNor.BaseEdge.GetPolyA(edge0) != null)
                                            {
                                                LanlaNor.BaseEdge.GetPolyA(edge0).generalFlag = true;
                                            }
                                            if (LanlaNor.BaseEdge.GetPolyB(edge0) != null)
                                            {
                                                LanlaNor.BaseEdge.GetPolyB(edge0).generalFlag = true;
                                            }
                                        }
                                    }
                                }
                                ArrayList capHolePolysA = new ArrayList();
                                capHoleRegionPolys.Add(capHolePolysA);
                                foreach (Polygon poly in component.ar_Polys)
                                {
                                    // With symmetry active on this component, every polygon is
                                    // included, which matches the whole-side
                                    // Util.RebuildSymmetrySide call made later under the same
                                    // condition.
                                    if (poly.generalFlag || (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1))
                                    {
                                        capHolePolysA.Add(poly);
                                    }
                                }
                            }
                        }
                    }

                    // A character is recorded only when at least one of its components has border
                    // edges to cap.
                    if (capHoleComponents.Count > 0)
                    {
                        capHoleCharacters.Add(tmpChar);
                        capHoleCharComponents.Add(capHoleComponents);
                        capHoleCharIsFrontSides.Add(capHoleIsFrontSides);
                        capHoleCharRegionPolys.Add(capHoleRegionPolys);
                        capHoleCharBorders.Add(capHoleBorders);
                    }
                }
                // If nothing was collected, no undo key is created, the cursor is untouched and
                // false is returned.
                if (capHoleCharacters.Count != 0)
                {
                    Cursor cur = modelDesigner.graphicWindow.mainForm.Cursor;
                    modelDesigner.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;

                    ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoType = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                    if (modelDesigner.IsSymmetryFlagOn)
                    {
                        // With symmetry on, the undo flags set
                        // vertexSymmetryInfoClearingSuppressed.
                        undoRedoType.vertexSymmetryInfoClearingSuppressed = true;
                    }
                    // The temporary key is built from the region polygons before any mesh change.
                    // It is later confirmed, unconfirmed, or used to recover after an exception.
                    modelDesigner.undoRedoManager.CreateTemperaryCapHoleKey(capHoleCharacters, capHoleCharComponents, capHoleCharRegionPolys, undoRedoType);

                    foreach (ArrayList components in capHoleCharComponents)
                    {
                        // Vertex smooth group records are taken for every collected component
                        // before editing. They are applied per capped component below and cleared
                        // for all characters after the try block, whatever the outcome.
                        LanlaNor.BaseComponent.RecordVertexSmoothGroupInfoRecord(components);
                    }
                    
                    try
                    {
                        // Walks the parallel lists by index, so their orders must stay in step.
                        for (int ii = 0; ii < capHoleCharacters.Count; ii++)
                        {
                            CharacterHolder holder = (CharacterHolder)capHoleCharacters[ii];
                            ArrayList components = (ArrayList)capHoleCharComponents[ii];
                            ArrayList isFrontSides = (ArrayList)capHoleCharIsFrontSides[ii];
                            ArrayList borders = (ArrayList)capHoleCharBorders[ii];

                            for (int jj = 0; jj < components.Count; jj++)
                            {
                                Component component0 = (Component)components[jj];
                                ArrayList ar_Vertices = new ArrayList();

                                Component.RecordEdgeSmoothingStates(component0);

                                // References to the vertices that exist before capping are copied
                                // into a separate array, so the new vertices can be told apart
                                // from the old ones once capping is done.
                                BaseVertex[] oldVertices = new BaseVertex[component0.ar_Vertexs.Length];
                                for (int kk = 0; kk < oldVertices.Length; kk++)
                                {
                                    oldVertices[kk] = component0.ar_Vertexs[kk];
                                }

                                ArrayList modifyVertices = new ArrayList();

                                bool isFrontSide = (bool)isFrontSides[jj];
                                ArrayList borders1 = (ArrayList)borders[jj];

                                bool hasCapped = false;

                                // The first pass only adds up the expected new geometry, so that
                                // AllocateNewGeometryInMemory is called once before any border is
                                // capped. With numSegments at 0, a six-edge border adds 0
                                // vertices, 0 edges and 1 + 6 = 7 polygons; with a positive count,
                                // ComputeNewGeometryForEdgeBridging supplies the figures.
                                int numExpectedNewVert = 0;
                                int numExpectedNewEdge = 0;
                                int numExpectedNewPolys = 0;
                                foreach (Border border0 in borders1)
                                {
                                    int numVert = 0, numEdge = 0, numNewPolys;
                                    int numSegmentsFinal = 1;

                                    if (numSegments > 0)
                                    {
                                        Util.ComputeNewGeometryForEdgeBridging(numSegments, border0.edges.Count, out numVert, out numEdge, out numSegmentsFinal);
                                    }
                                    numExpectedNewVert += numVert;
                                    numExpectedNewEdge += numEdge;
                                    numExpectedNewPolys += numSegmentsFinal + border0.edges.Count;
                                    // When normalsModifiedBeforeOperation is set, every border
                                    // vertex that has a smooth group record is marked
                                    // smoothGroupModified. Vertices without a record are skipped.
                                    if (component0.normalsModifiedBeforeOperation)
                                    {
                                        foreach (Edge edge0 in border0.edges)
                                        {
                                            LanlaNor.BaseVertex v0 = LanlaNor.BaseEdge.GetVertA(edge0);
                                            if (v0.vertexSmoothGroupInfoRecord != null)
                                            {
                                                v0.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                            }
                                            LanlaNor.BaseVertex v1 = LanlaNor.BaseEdge.GetVertB(edge0);
                                            if (v1.vertexSmoothGroupInfoRecord != null)
                                            {
                                                v1.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                            }
                                        }
                                    }
                                }
                                component0.AllocateNewGeometryInMemory(numExpectedNewVert, numExpectedNewEdge, numExpectedNewPolys);

                                ArrayList deletedBorders = new ArrayList();

                                // result and hasCapped are set before Util.CapHoles runs. If that
                                // call throws, the catch below resets result to false.
                                foreach (Border border0 in borders1)
                                {
                                    result = true;
                                    hasCapped = true;

                                    deletedBorders.Add(border0);
                                    foreach (Edge edge0 in border0.edges)
                                    {
                                        // Both endpoints of each border edge are gathered so that
                                        // their smoothing is recomputed later; shared endpoints
                                        // appear more than once, which is harmless for flag
                                        // setting.
                                        modifyVertices.Add(LanlaNor.BaseEdge.GetVertA(edge0));
                                        modifyVertices.Add(LanlaNor.BaseEdge.GetVertB(edge0));
                                    }
                                    
                                    ArrayList newEdges0;
                                    Util.CapHoles(component0, border0, numSegments, out newEdges0);
                                    // Each new edge is appended to the caller's list, and its
                                    // endpoints are added once each to ar_Vertices.
                                    foreach (Edge newEdge in newEdges0)
                                    {
                                        newEdges.Add(newEdge);
                                        if (!ar_Vertices.Contains(LanlaNor.BaseEdge.GetVertA(newEdge)))
                                        {
                                            ar_Vertices.Add(LanlaNor.BaseEdge.GetVertA(newEdge));
                                        }
                                        if (!ar_Vertices.Contains(LanlaNor.BaseEdge.GetVertB(newEdge)))
                                        {
                                            ar_Vertices.Add(LanlaNor.BaseEdge.GetVertB(newEdge));
                                        }
                                    }
                                }

                                // Capped borders are removed from the component's border list so
                                // they are no longer offered for capping.
                                foreach (object obj in deletedBorders)
                                {
                                    component0.borders.Remove(obj);
                                }

                                if (hasCapped)
                                {
                                    foreach (LanlaNor.BaseEdge edge in component0.ar_Edges)
                                    {
                                        if (edge != null)
                                        {
                                            Edge.SetupOldNewFlag((Edge)edge);
                                        }
                                    }
                                    // The three flag passes leave generalFlag set only on vertices
                                    // added by capping and on border vertices. For example, with
                                    // 100 old vertices, an 8-vertex border and one added centre
                                    // vertex, 9 vertices get their smoothing groups recomputed
                                    // from the hard-edge threshold angle.
                                    foreach (LanlaNor.BaseVertex vert in component0.ar_Vertexs)
                                    {
                                        if (vert != null)
                                        {
                                            vert.generalFlag = true;
                                        }
                                    }
                                    foreach (LanlaNor.BaseVertex vert in oldVertices)
                                    {
                                        if (vert != null)
                                        {
                                            vert.generalFlag = false;
                                        }
                                    }
                                    foreach (LanlaNor.BaseVertex vert in modifyVertices)
                                    {
                                        vert.generalFlag = true;
                                    }
                                    foreach (LanlaNor.BaseVertex vert in component0.ar_Vertexs)
                                    {
                                        if (vert != null && vert.generalFlag)
                                        {
                                            BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(vert, Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle), false, true);
                                        }
                                    }
                                    
                                    // With symmetry on and an axis set, the other side is rebuilt
                                    // from the side chosen earlier, as given by isFrontSide.
                                    if (modelDesigner.IsSymmetryFlagOn && component0.symmetryAxis > -1)
                                    {
                                        Util.RebuildSymmetrySide(component0, isFrontSide);
                                    }
                                    // The mesh is updated after the topology change and before
                                    // selection is synchronised from edges.
                                    component0.UpdateMesh();
                                    
                                    component0.SynclonizeSelectionByEdges();
                                    component0.selected = false;
                                    // The recorded smooth group info is reapplied, and symmetry
                                    // info is cleared when symmetry is off.
                                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(component0, modelDesigner.IsSymmetryFlagOn);
                                    if (!modelDesigner.IsSymmetryFlagOn)
                                    {
                                        BaseComponent.ClearSymmetryInfo(component0);
                                    }

                                    // A component that has a subdivision mesh is subdivided again
                                    // at its stored level so the result reflects the capped base
                                    // mesh.
                                    if (component0.subdivisionComponent != null)
                                    {
                                        Component.SubDivideComponent(component0, component0.subdivisionLevel);
                                    }
                                }
                            }
                            // Profile data is recomputed once per character after all of its
                            // components are handled.
                            holder.ComputeProfileData();
                        }

                        // On success, the temporary key is confirmed, redundant undo data is
                        // removed, the selection is flagged as changed and all views are redrawn.
                        // Otherwise the key is unconfirmed.
                        if (result)
                        {
                            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                            modelDesigner.undoRedoManager.RemoveRedundantData();
                            modelDesigner.changeFlags.selectionChanged = true;

                            modelDesigner.graphicWindow.UpdateAllViews();
                        }
                        else
                        {
                            modelDesigner.undoRedoManager.UnconfirmTemperaryKey();
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception shows its details only in debug mode, then the mesh is
                        // recovered from the temporary key and false is returned; newEdges still
                        // holds any edges added before the failure.
                        if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(e.ToString());
                        }

                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        result = false;
                    }
                    // Runs after both success and failure, releasing the smooth group records
                    // taken before editing.
                    foreach (object obj in capHoleCharacters)
                    {
                        BaseComponent.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)obj).components);
                    }
                    // Only the main form's cursor is put back here; the render target cursor is
                    // not changed.
                    modelDesigner.graphicWindow.mainForm.Cursor = cur;
                }
            }
            return result;
        }
    }
}
