/*
 * Edge-focused mesh editing commands for the model designer. Three shortcuts wrap LoopSpace with
 * different flag pairs. StraightenEdges collects open chains of selected edges per character and
 * component, then moves their inner vertices onto straight lines inside one undo record. Copy and
 * paste of edge crease values share the edgeCreaseInfoCopys field, so a copy must come before any
 * paste has effect. Two-edge selectors build loops or rings through CollectLoopEdges and merge
 * them inside temporary selection keys. The Open*Tool methods toggle the current operation, and
 * RemovePolygons gates deletion behind mode checks and an options dialog. Shared state includes
 * the current object mode and operation, the streamLineEngine highlight, the undoRedoManager
 * temporary key and changeFlags.selectionChanged.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using SlimDX;
using SlimDX.Direct3D9;
using Microsoft.Win32;
using LanlaNor;
using System.Diagnostics;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector // Deep functionality. // the heart and core engine. // in short, most of graphic editing logic happens here  
    {
        #region Process Edge Loop/Ring/Path Sel
        /// <summary>
        /// Runs LoopSpace with both flags false, then records the group and command name through
        /// SetLastShortcutOperation; SpaceLoop and EvenVertexSpacing differ from it only in the
        /// flags they pass and the name they record.
        /// </summary>
        public void CurveLoop()
        {
            LoopSpace(false, false);
            this.graphicWindow.SetLastShortcutOperation("Subobject Shortcut Tools", "Curve Loop");
        }
        /// <summary>
        /// Same LoopSpace call with the first flag set and the second cleared.
        /// </summary>
        private void SpaceLoop()
        {
            LoopSpace(true, false);
            this.graphicWindow.SetLastShortcutOperation("Subobject Shortcut Tools", "Space Loop");
        }
        private void SmoothEdgLoop()
        {
        }
        /// <summary>
        /// The only LoopSpace wrapper here that sets the second flag; both flags are true.
        /// </summary>
        private void EvenVertexSpacing()
        {
            LoopSpace(true, true);
            this.graphicWindow.SetLastShortcutOperation("Subobject Shortcut Tools", "Even Vertex Spacing");
        }
        /// <summary>
        /// Works in two passes. The first pass gathers, per character and per base component, the
        /// open routes of selected edges and the vertices they touch, without changing geometry.
        /// The second pass, inside a temporary vertex-position undo record, moves each inner route
        /// vertex onto the straight segment between the route's two end vertices. It then refreshes
        /// normals, symmetry and subdivision.
        /// </summary>
        private void StraightenEdges()
        {
            // Returns early while the UI is blocked; the shortcut is then not recorded either.
            if (UIProcessBlocked)
            {
                return;
            }
            // Only vertex, edge and polygon modes qualify. In vertex or polygon mode, the second
            // check also requires streamLineEngine.isElementSensitive, while edge mode always
            // passes that check.
            if (this.currentObjectMode != ObjectMode.vertex && this.currentObjectMode != ObjectMode.edge
                && this.currentObjectMode != ObjectMode.polygon)
            {
                return;
            }
            if (this.currentObjectMode != ObjectMode.edge && !this.streamLineEngine.isElementSensitive)
            {
                return;
            }
            if (this.characterCurrent != null && this.characterCurrent.isMeshObject)
            {
                // Read once, so every moved vertex in this run is either projected onto the retopo
                // reference or none is.
                bool needCalculateRetopoPolyNormal = this.sceneExplorerControl.HasRetopoReferenceObject;
                Cursor cursor = this.mainForm.Cursor;
                this.mainForm.Cursor = Cursors.WaitCursor;
                // These outer lists run in parallel: entry i of each belongs to allCharacters[i].
                // Within each entry, the inner lists run in parallel per component index, so every
                // add below must happen together to keep the indices aligned.
                ArrayList allCharacters = new ArrayList();
                ArrayList allComponentss = new ArrayList();
                ArrayList allVertsChg = new ArrayList();
                ArrayList allStraightLoop_CoresOfverts = new ArrayList();
                ArrayList operationComponents = new ArrayList();
                ArrayList operationCoreVerts = new ArrayList();
                ArrayList allOperationVertsChgs = new ArrayList();
                foreach (CharacterHolder character in this.AllSelectedEditableMeshCharacters)
                {
                    ArrayList canc_characterComponents = new ArrayList();
                    ArrayList canc_characterCoreVertss = new ArrayList();
                    ArrayList canc_characterVertslChgs = new ArrayList();
                    ArrayList canc_characterStraightLoop_CoresOfvertss = new ArrayList();
                    ArrayList canc_characterOperationComponents = new ArrayList();
                    ArrayList canc_characterOperationVertsChgs = new ArrayList();
                    foreach (Component component in character.components)
                    {
                        if (!component.Disabled)
                        {
                            // Selection and geometry edits apply to the base mesh, so a subdivided
                            // component is swapped for its baseMeshComponent.
                            Component baseComponent = component;
                            if (baseComponent.Subdivided)
                            {
                                baseComponent = baseComponent.baseMeshComponent;
                            }
                            foreach (Edge e in baseComponent.ar_Edges)
                            {
                                // Clears edge flags on the base mesh; after this reset the
                                // !ee.generalFlag test below is true for every edge.
                                e.generalFlag = false;
                            }
                            // selEdges is only used to test whether any visible selected edge
                            // exists before the route search runs.
                            ArrayList selEdges = new ArrayList();
                            foreach (Edge ee in baseComponent.ar_Edges)
                            {
                                if (!BaseEdge.IsHidden(ee) && ee.selected && !ee.generalFlag)
                                {
                                    selEdges.Add(ee);
                                }
                            }
                            if (selEdges.Count > 0)
                            {
                                ArrayList allEdgesLoopsNonSngle;
                                ArrayList isLoops;
                                // Fills two parallel lists: each entry of allEdgesLoopsNonSngle is
                                // one route of selected edges, and the matching isLoops entry
                                // tells whether that route closes on itself.
                                ExtrudeEdgeOp.FindSingleRoutSelectedEdges(baseComponent, false, out allEdgesLoopsNonSngle, out isLoops);
                                ArrayList edgesLoopsNonSngle = new ArrayList();
                                if (allEdgesLoopsNonSngle.Count > 0)
                                {
                                    for (int i = 0; i < allEdgesLoopsNonSngle.Count; i++)
                                    {
                                        ArrayList edgesLoopsInfo = (ArrayList)allEdgesLoopsNonSngle[i];
                                        bool isLoop = (bool)isLoops[i];
                                        // Keeps only open routes of two or more edges. For
                                        // example, a lone selected edge or a closed ring is
                                        // dropped, while a three-edge open chain is kept.
                                        if (!isLoop && edgesLoopsInfo.Count > 1)
                                        {
                                            edgesLoopsNonSngle.Add(edgesLoopsInfo);
                                        }
                                    }
                                }
                                if (edgesLoopsNonSngle.Count > 0)
                                {
                                    ArrayList vertsChg = new ArrayList();
                                    ArrayList coreVerts = new ArrayList();
                                    foreach (Vertex vv in baseComponent.ar_Vertexs)
                                    {
                                        // Vertex flags are reset and then set for every endpoint
                                        // of every kept edge. Scanning ar_Vertexs afterwards lists
                                        // each shared vertex once, in array order rather than
                                        // route order.
                                        vv.generalFlag = false;
                                    }
                                    foreach (ArrayList edgesLoop in edgesLoopsNonSngle)
                                    {
                                        foreach (Edge edge in edgesLoop)
                                        {
                                            BaseEdge.GetVertA(edge).generalFlag = true;
                                            BaseEdge.GetVertB(edge).generalFlag = true;
                                        }
                                    }

                                    foreach (Vertex vert in baseComponent.ar_Vertexs)
                                    {
                                        if (vert.generalFlag)
                                        {
                                            vertsChg.Add(vert);
                                            coreVerts.Add(vert);
                                            // With symmetry on, a mirrored partner is added to
                                            // coreVerts only, never to vertsChg. Vertices marked
                                            // symmetryNone or symmetryCenter get no partner, and
                                            // Contains prevents a partner from being added twice.
                                            if (baseComponent.symmetryAxis > -1 && IsSymmetryFlagOn
                                                    && !baseComponent.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryNone
                                                    && !baseComponent.ar_VertexSymmetryInfos[vert.vertexIndexInArray].symmetryCenter)
                                            {
                                                Vertex symCoVerts = Util.GetSymmetricalVertex(vert);
                                                if (symCoVerts != null && !coreVerts.Contains(symCoVerts))
                                                {
                                                    coreVerts.Add(symCoVerts);
                                                }
                                            }
                                        }
                                    }
                                    if (coreVerts.Count > 0)
                                    {
                                        // Each list gets exactly one entry per qualifying
                                        // component, so index ii refers to the same component
                                        // across all of them.
                                        canc_characterComponents.Add(baseComponent);
                                        canc_characterVertslChgs.Add(null);
                                        canc_characterStraightLoop_CoresOfvertss.Add(vertsChg);
                                        canc_characterCoreVertss.Add(coreVerts);
                                        canc_characterOperationComponents.Add(edgesLoopsNonSngle);
                                    }
                                }
                            }
                        }
                    }
                    if (canc_characterComponents.Count > 0)
                    {
                        allCharacters.Add(character);
                        allComponentss.Add(canc_characterComponents);
                        allVertsChg.Add(canc_characterVertslChgs);
                        allStraightLoop_CoresOfverts.Add(canc_characterStraightLoop_CoresOfvertss);
                        operationCoreVerts.Add(canc_characterCoreVertss);
                        allOperationVertsChgs.Add(canc_characterOperationVertsChgs);
                        operationComponents.Add(canc_characterOperationComponents);
                    }
                }
                // Nothing is recorded or redrawn when no character had an open selected route.
                if (allCharacters.Count > 0)
                {
                    graphicWindow.inTweakIteration = true;
                    // The position record is created before any vertex moves, so
                    // ConfirmTemperaryKey or RecoverFromTemperaryKey below can close or roll back
                    // this single step.
                    undoRedoManager.CreateTemperaryVertexPositionRecord(
                        "Straighten edges", 
                        allCharacters, 
                        allComponentss, 
                        allVertsChg, 
                        operationCoreVerts,
                        false);
                    try
                    {
                        for (int i = 0; i < allCharacters.Count; i++)
                        {
                            CharacterHolder canc_character = (CharacterHolder)allCharacters[i];
                            ArrayList canc_characterComponents = (ArrayList)allComponentss[i];
                            ArrayList canc_characterStraightLoop_CoresOfvertss = (ArrayList)allStraightLoop_CoresOfverts[i];
                            ArrayList canc_characterCoreVertss = (ArrayList)operationCoreVerts[i];
                            ArrayList canc_characterOperationComponents = (ArrayList)operationComponents[i];
                            for (int ii = 0; ii < canc_characterComponents.Count; ii++)
                            {
                                Component canc_component = (Component)canc_characterComponents[ii];

                                // The collected component is already a base component; the check
                                // keeps later edits on the base mesh either way.
                                if (canc_component.Subdivided)
                                {
                                    canc_component = canc_component.baseMeshComponent;
                                }
                                BaseComponent.RecordVertexSmoothGroupInfoRecord(canc_component);
                                ArrayList canc_componentVertssChg = (ArrayList)canc_characterStraightLoop_CoresOfvertss[ii];
                                ArrayList canc_componentCoreVertss = (ArrayList)canc_characterCoreVertss[ii];
                                ArrayList operationComponent = (ArrayList)canc_characterOperationComponents[ii];
                                foreach (ArrayList edgesLoopInfo0 in operationComponent)
                                {
                                    ArrayList orderedEdgeLoop;
                                    bool isClosedLoop;
                                    // Turns an unordered route into a vertex sequence from one end
                                    // to the other, and reports whether it is closed.
                                    RetrievOrderdVerticesFromEdgeLoop(edgesLoopInfo0, out orderedEdgeLoop, out isClosedLoop);
                                    // At least three ordered vertices are needed for there to be
                                    // an inner vertex to move; closed results are skipped.
                                    if (!isClosedLoop && orderedEdgeLoop.Count > 2)
                                    {
                                        float distance = 0;
                                        // distances holds one length per segment, so there is one
                                        // fewer entry than there are vertices.
                                        float[] distances = new float[orderedEdgeLoop.Count - 1];
                                        for (int iii = 0; iii < orderedEdgeLoop.Count - 1; iii++)
                                        {
                                            Vertex vertI = (Vertex)orderedEdgeLoop[iii];
                                            Vertex vertI_1 = (Vertex)orderedEdgeLoop[iii + 1];
                                            float d
                                                = (vertI.component.ar_VertexGeometryInfos[vertI.vertexIndexInArray].vPos_XXX
                                                - vertI_1.component.ar_VertexGeometryInfos[vertI_1.vertexIndexInArray].vPos_XXX).Length();
                                            distance += d;
                                            distances[iii] = d;
                                        }
                                        // Turns segment lengths into running totals. For example,
                                        // lengths 1, 2, 1 become 1, 3, 4, with total distance 4.
                                        for (int iii = 1; iii < orderedEdgeLoop.Count - 1; iii++)
                                        {
                                            distances[iii] += distances[iii - 1];
                                        }
                                        // The two end vertices are never moved; they fix the
                                        // straight line that the inner vertices land on.
                                        Vertex vert0 = (Vertex)orderedEdgeLoop[0];
                                        Vertex vert_1 = (Vertex)orderedEdgeLoop[orderedEdgeLoop.Count - 1];
                                        for (int iii = 1; iii < orderedEdgeLoop.Count - 1; iii++)
                                        {
                                            Vertex vertI = (Vertex)orderedEdgeLoop[iii];
                                            // The share of arc length up to vertex iii. With the
                                            // totals 1, 3, 4 above, vertex 1 gets 1/4 and vertex 2
                                            // gets 3/4, so the spacing proportions of the original
                                            // chain are kept.
                                            float ratio = distances[iii - 1] / distance;
                                            // A route whose points all coincide has a total length
                                            // of 0, which gives NaN here; such vertices are left
                                            // where they are.
                                            if (!float.IsInfinity(ratio) && !float.IsNaN(ratio))
                                            {
                                                // Linear interpolation in component-local space:
                                                // start + ratio * (end - start).
                                                vertI.component.ar_VertexGeometryInfos[vertI.vertexIndexInArray].vPos_XXX = vert0.component.ar_VertexGeometryInfos[vert0.vertexIndexInArray].vPos_XXX + ratio * (vert_1.component.ar_VertexGeometryInfos[vert_1.vertexIndexInArray].vPos_XXX - vert0.component.ar_VertexGeometryInfos[vert0.vertexIndexInArray].vPos_XXX);
                                            }
                                        }
                                    }
                                }


                                // With a retopo reference present, each vertex in the route (not
                                // its mirror) is cast along its averaged normal onto the reference
                                // surface.
                                if (needCalculateRetopoPolyNormal)
                                {
                                    // Normals are refreshed first so that GetAverageNormal
                                    // reflects the straightened positions.
                                    canc_component.UpdateNormals(canc_componentVertssChg, false);
                                    foreach (Vertex vert in canc_componentVertssChg)
                                    {
                                        Vector3 averageVertextNormal = BaseVertex.GetAverageNormal(vert, false);
                                        // The ray origin and direction are moved to world space
                                        // through the frame's combined matrix, because the
                                        // intersection query works in world space.
                                        Vector3 startP = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, canc_component.frame.CombinedTransformationMatrix);
                                        Vector3 dir = Vector3.TransformNormal(averageVertextNormal, canc_component.frame.CombinedTransformationMatrix);
                                        Polygon intersectedPoly;
                                        Vector3 intersectedPos;
                                        sceneExplorerControl.GetNonScreenIntersectPoint(startP, dir, out intersectedPoly, out intersectedPos);
                                        // When the ray misses, the vertex keeps its straightened
                                        // position.
                                        if (intersectedPoly != null)
                                        {
                                            // The hit point goes back to local space through the
                                            // inverse of the same matrix.
                                            vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(intersectedPos, Matrix.Invert(canc_component.frame.CombinedTransformationMatrix));
                                        }
                                    }
                                }
                                // Mirrored partners follow the final, possibly projected,
                                // positions of the route vertices.
                                if (IsSymmetryFlagOn && canc_component.symmetryAxis > -1)
                                {
                                    foreach (Vertex vert in canc_componentVertssChg)
                                    {
                                        Util.UpdateSymmetricalVertexPosition(vert, vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                                    }
                                }
                                // coreVerts includes mirrored partners, so the normal update also
                                // covers the mirrored side.
                                ArrayList normalAffectedVerts = Component.GetNormalAffectedVerts(canc_component, canc_componentCoreVertss);
                                // A component with a subdivision level rebuilds that level from
                                // the base mesh; otherwise only the base mesh is updated after the
                                // deformation.
                                if (canc_component.subdivisionComponent != null)
                                {
                                    Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(canc_component, normalAffectedVerts, IsSymmetryFlagOn);
                                }
                                else
                                {
                                    canc_component.UpdateAfterDeformingAndClearNormalCustomizedFlag(normalAffectedVerts);
                                }
                                BaseComponent.ApplyVertexSmoothGroupInfoRecord(canc_component, false);
                                BaseComponent.ClearVertexSmoothGroupInfoRecord(canc_component);
                            }
                        }
                        // Reached only if every component finished without an exception; this
                        // makes the record a permanent undo step.
                        undoRedoManager.ConfirmTemperaryKey();
                    }
                    catch (Exception ex)
                    {
                        // In debug mode the exception text is shown before rollback; otherwise the
                        // failure is silent.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                        // Restores the positions saved by the temporary record, undoing any
                        // partial moves.
                        undoRedoManager.RecoverFromTemperaryKey();
                    }
                    // Runs after both success and rollback so each touched character's profile
                    // matches its current geometry.
                    foreach (CharacterHolder character in allCharacters)
                    {
                        character.ComputeProfileData();
                    }
                    this.graphicWindow.inTweakIteration = false;
                    // Marks the selection as changed and redraws every view after the geometry
                    // edit.
                    this.changeFlags.selectionChanged = true;
                    this.graphicWindow.UpdateAllViews();
                }
                // The cursor saved before the wait cursor is restored here, in the same branch
                // that changed it.
                this.mainForm.Cursor = cursor;
            }
            this.graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", "Straighten Edges");
        }

        /// <summary>
        /// Draws highlight lines for a list of edges, choosing the edge level from the component of
        /// the first edge only. A null or empty list draws nothing.
        /// </summary>
        private void RenderEdgeHighlight(ArrayList edges_Selected)
        {
            if (edges_Selected != null && edges_Selected.Count > 0)
            {
                // The view-projection product is computed once and reused for every edge drawn.
                Matrix m_View_Projection = this.graphicWindow.matView * this.graphicWindow.matProj;
                Component baseComponent = ((Edge)edges_Selected[0]).component;
                // The edges belong to a subdivision level: each is traced up to its top base-mesh
                // parent, and every sub-edge of that parent is drawn.
                if (baseComponent.subdivisionParentComponent != null)
                {
                    foreach (object ot in edges_Selected)
                    {
                        ArrayList subEdges = Edge.GetSubEdges(Edge.GetTopSubParentEdge((Edge)ot));
                        foreach (Edge sube in subEdges)
                        {
                            this.streamLineEngine.RenderEdge(sube, m_View_Projection);
                        }
                    }
                }
                else if (baseComponent.subdivisionComponent != null)
                {
                    // The edges belong to a base mesh that has a subdivision level: each base
                    // edge's sub-edges are drawn instead of the edge itself.
                    foreach (object ot in edges_Selected)
                    {
                        ArrayList subEdges = Edge.GetSubEdges((Edge)ot);
                        foreach (Edge sube in subEdges)
                        {
                            this.streamLineEngine.RenderEdge(sube, m_View_Projection);
                        }
                    }
                }
                else
                {
                    // With no subdivision relationship, the edges are drawn as they are.
                    foreach (Edge edge in edges_Selected)
                    {
                        this.streamLineEngine.RenderEdge(edge, m_View_Projection);
                    }
                }
            }
        }
        /// <summary>
        /// Copies crease weight, bias and the two bias weights from a route of selected edges into
        /// edgeCreaseInfoCopys. Runs only when the highlighted edge lies on a subdivided component
        /// and is an end of an open selected route. In every other case the stored copy is left
        /// unchanged.
        /// </summary>
        private void CopyEdgeCreaseWeights()
        {
            Edge highLightedEdge = this.streamLineEngine.HighlightedEdge;
            if (highLightedEdge != null)
            {
                Component component = highLightedEdge.component;
                if (component.Subdivided)
                {
                    component = component.baseMeshComponent;
                    // Crease values live on the base mesh, so the highlighted sub-edge is mapped
                    // to its top parent edge before the route search.
                    highLightedEdge = Edge.GetTopSubParentEdge(highLightedEdge);
                    ArrayList allEdgesLoopsNonSngle;
                    ArrayList isLoops;
                    ExtrudeEdgeOp.FindSingleRoutSelectedEdges(component, false, out allEdgesLoopsNonSngle, out isLoops);
                    for (int c = 0; c < allEdgesLoopsNonSngle.Count; c++)
                    {
                        ArrayList edges = (ArrayList)allEdgesLoopsNonSngle[c];
                        bool isLoop = (bool)isLoops[c];
                        // Only the route that holds the highlighted edge is used; the loop stops
                        // after it whether or not anything was copied.
                        if (edges.Contains(highLightedEdge))
                        {
                            // Closed routes and middle edges are rejected, because the copy order
                            // needs a definite starting end.
                            if (isLoop || (edges[0] != highLightedEdge && edges[edges.Count - 1] != highLightedEdge))
                            {
                                break;
                            }
                            // The previous copy is replaced by a new array that holds one entry
                            // per route edge.
                            this.edgeCreaseInfoCopys = new EdgeCreaseInfoCopy[edges.Count];
                            for (int i = 0; i < edges.Count; i++)
                            {
                                // Entry 0 is always the highlighted edge. For a route e0, e1, e2
                                // with e2 highlighted, the entries come from e2, e1, e0 in that
                                // order.
                                if (edges[0] == highLightedEdge)
                                {
                                    Edge edge = (Edge)edges[i];
                                    this.edgeCreaseInfoCopys[i] = new EdgeCreaseInfoCopy(
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight,
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias,
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA,
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB);
                                }
                                else
                                {
                                    Edge edge = (Edge)edges[edges.Count - 1 - i];
                                    this.edgeCreaseInfoCopys[i] = new EdgeCreaseInfoCopy(
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight,
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias,
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA,
                                        component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB);
                                }
                            }
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Discards the core's result, which other callers can use to tell whether anything was
        /// written.
        /// </summary>
        private void PasteEdgeCreaseWeights()
        {
            PasteEdgeCreaseWeightsCore();
        }
        /// <summary>
        /// Writes the copied crease values onto the open selected route whose end is highlighted,
        /// starting from that end. Returns true only when the values were written, the undo key was
        /// taken and the crease effect was refreshed.
        /// </summary>
        private bool PasteEdgeCreaseWeightsCore()
        {
            bool pasted = false;

            if (this.edgeCreaseInfoCopys != null)
            {
                Edge highLightedEdge = this.streamLineEngine.HighlightedEdge;
                if (highLightedEdge != null)
                {
                    Component component = highLightedEdge.component;
                    if (component.Subdivided)
                    {
                        component = component.baseMeshComponent;
                        // Mirrors the copy step: the highlighted sub-edge is mapped to the base
                        // mesh, and the same end-of-open-route rule applies.
                        highLightedEdge = Edge.GetTopSubParentEdge(highLightedEdge);
                        ArrayList allEdgesLoopsNonSngle;
                        ArrayList isLoops;
                        ExtrudeEdgeOp.FindSingleRoutSelectedEdges(component, false, out allEdgesLoopsNonSngle, out isLoops);
                        for (int c = 0; c < allEdgesLoopsNonSngle.Count; c++)
                        {
                            ArrayList edges = (ArrayList)allEdgesLoopsNonSngle[c];
                            bool isLoop = (bool)isLoops[c];
                            if (edges.Contains(highLightedEdge))
                            {
                                if (isLoop || (edges[0] != highLightedEdge && edges[edges.Count - 1] != highLightedEdge))
                                {
                                    break;
                                }
                                ArrayList edgesA = new ArrayList();
                                ArrayList edgesInfoA = new ArrayList();
                                for (int i = 0; i < edges.Count; i++)
                                {
                                    // Copies only as many values as both sides hold. A three-value
                                    // copy pasted onto a five-edge route fills the first three
                                    // edges from the highlighted end; onto a two-edge route it
                                    // uses only the first two values.
                                    if (i < this.edgeCreaseInfoCopys.Length)
                                    {
                                        Edge edge;
                                        Edge coEdge;
                                        if (edges[0] == highLightedEdge)
                                        {
                                            edge = (Edge)edges[i];
                                        }
                                        else
                                        {
                                            edge = (Edge)edges[edges.Count - 1 - i];
                                        }
                                        edgesA.Add(edge);
                                        edgesInfoA.Add(this.edgeCreaseInfoCopys[i]);
                                        // With symmetry on, each mirrored edge receives the same
                                        // copied values as its source edge.
                                        if (this.IsSymmetryFlagOn && component.symmetryAxis > -1)
                                        {
                                            coEdge = Util.GetSymmetricalEdge(edge);
                                            if (coEdge != null)
                                            {
                                                edgesA.Add(coEdge);
                                                edgesInfoA.Add(this.edgeCreaseInfoCopys[i]);
                                            }
                                        }
                                    }
                                }
                                if (edgesA.Count <= 0)
                                {
                                    break;
                                }
                                // Builds the nested list shape the undo manager expects:
                                // characters, then per-character component lists, then
                                // per-component edge groups, here holding one character, one
                                // component and one edge list.
                                ArrayList charactersA = new ArrayList();
                                charactersA.Add(component.characterHolder);

                                ArrayList componentsA = new ArrayList();
                                ArrayList components = new ArrayList();
                                components.Add(component);
                                componentsA.Add(components);

                                ArrayList edgeGroupsA = new ArrayList();

                                ArrayList edgeGroup = new ArrayList();
                                edgeGroup.Add(edgesA);
                                edgeGroupsA.Add(edgeGroup);

                                {
                                    // The key is created and confirmed while the edges still hold
                                    // their old values; the writes below come after it.
                                    this.undoRedoManager.CreateTemporaryEdgeCreaseKey(charactersA,
                                          componentsA,
                                          edgeGroupsA);
                                    this.undoRedoManager.ConfirmTemperaryKey();
                                }
                                for (int i = 0; i < edgesA.Count; i++)
                                {
                                    Edge edge = (Edge)edgesA[i];
                                    EdgeCreaseInfoCopy editPoint = (EdgeCreaseInfoCopy)edgesInfoA[i];
                                    component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight = editPoint.creaseWeight;
                                    // Clearing autCreaseWeightSet marks each pasted weight as set
                                    // by this paste rather than automatically.
                                    component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet = false;
                                    component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBias = editPoint.creaseBias;
                                    component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightA = editPoint.creaseBiasWeightA;
                                    component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseBiasWeightB = editPoint.creaseBiasWeightB;
                                }
                                // Applies the new crease values to the subdivision result after
                                // all edges are written.
                                Component.RefreshSubdivisionCreaseEffect(component);
                                pasted = true;
                                break;
                            }
                        }
                    }
                }
            }

            return pasted;
        }
        /// <summary>
        /// Selects the loop through the clicked edge, using prevPointSelectedEdge as the partner
        /// edge, and merges it into the component selection inside one undo step. Returns false
        /// when no loop was found.
        /// </summary>
        private bool EdgeLoopSelect(Edge edgeUnderPoint)
        {
            ArrayList edgeLoop;
            // An edge missing a polygon on either side lies on an open border, so the border
            // walker is used instead of the quad-loop walker.
            if (BaseEdge.GetPolyA(edgeUnderPoint) == null || BaseEdge.GetPolyB(edgeUnderPoint) == null)
            {
                this.CollectOpenLoopEdges(edgeUnderPoint, this.prevPointSelectedEdge, true, false, true, out edgeLoop);
            }
            else
            {
                this.CollectLoopEdges(edgeUnderPoint, this.prevPointSelectedEdge, true, false, true, true, false, false, out edgeLoop);
            }
            if (edgeLoop != null && edgeLoop.Count > 0)
            {
                // The temporary key brackets MergeEdgeSelection, so the new selection becomes one
                // undoable step.
                this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
                // An empty hot-key list is passed, so the selection operator comes from
                // GetSelectionOperator with no tool keys given.
                edgeUnderPoint.component.MergeEdgeSelection(edgeLoop, GetSelectionOperator(new ArrayList()));
                this.undoRedoManager.ConfirmTemperaryKey();
                this.changeFlags.selectionChanged = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Selects the loop walked from edgeB toward edgeA, but only when both edges lie on it.
        /// Returns false for the same edge twice or when no shared loop is found. It can also set
        /// up loop-slide data at the click point.
        /// </summary>
        private bool EdgeLoopSelectRangeFromTwoEdges(Edge edgeA, Edge edgeB, Point selectionPoint, bool createSlideInfo, ArrayList toolHotKeys)
        {
            if (edgeA != edgeB)
            {
                ArrayList edgeLoop = null;
                // The border test is made on edgeB, the edge the walk starts from.
                if (BaseEdge.GetPolyA(edgeB) == null || BaseEdge.GetPolyB(edgeB) == null)
                {
                    this.CollectOpenLoopEdges(edgeB, edgeA, false, true, true, out edgeLoop);
                }
                else
                {
                    this.CollectLoopEdges(edgeB, edgeA, false, true, true, true, false,false, out edgeLoop);
                }
                if (edgeLoop != null)
                {
                    // Requiring both edges in the result rejects clicks on two edges that do not
                    // share a loop.
                    if (edgeLoop.Contains(edgeA) && edgeLoop.Contains(edgeB))
                    {
                        this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
                        // A separate list is merged into the selection, while edgeLoop itself is
                        // handed to CreateLoopSlideInfo below.
                        ArrayList traverseEdges = new ArrayList();
                        foreach (object at in edgeLoop)
                        {
                            traverseEdges.Add(at);
                        }
                        edgeA.component.MergeEdgeSelection(traverseEdges, GetSelectionOperator(toolHotKeys));
                        this.undoRedoManager.ConfirmTemperaryKey();
                        if (createSlideInfo)
                        {
                            CreateLoopSlideInfo(edgeB, edgeLoop, selectionPoint, null);
                        }
                        this.changeFlags.selectionChanged = true;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Like the range version, but it walks the whole loop with no stop edge and selects only
        /// the part that GetGapSelection derives from the two edges.
        /// </summary>
        private bool EdgeLoopSelectGapFromTwoEdges(Edge edgeA, Edge edgeB,  ArrayList toolHotKeys)
        {
            if (edgeA != edgeB)
            {
                ArrayList edgeLoop = null;
                if (BaseEdge.GetPolyA(edgeB) == null || BaseEdge.GetPolyB(edgeB) == null)
                {
                    // A null stop edge lets the walk cover the full loop, so GetGapSelection can
                    // choose its subset from the complete sequence.
                    this.CollectOpenLoopEdges(edgeB, null, true, false, true, out edgeLoop);
                }
                else
                {
                    this.CollectLoopEdges(edgeB, null, true, false, true, true,false ,false, out edgeLoop);
                }
                if (edgeLoop != null)
                {
                    if (edgeLoop.Contains(edgeA) && edgeLoop.Contains(edgeB))
                    {
                        this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
                        ArrayList edgeLoopGap = My3DUtil.GetGapSelection(edgeA, edgeB, edgeLoop);
                        edgeA.component.MergeEdgeSelection(edgeLoopGap, GetSelectionOperator(toolHotKeys));
                        this.undoRedoManager.ConfirmTemperaryKey();
                        this.changeFlags.selectionChanged = true;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Ring counterpart of the range selector. It always uses CollectLoopEdges with the ring
        /// flag pair (false, true in the sixth and seventh places), so open-border edges get no
        /// separate walker.
        /// </summary>
        private bool EdgeRingSelectRangeFromTwoEdges(Edge edgeA, Edge edgeB, ArrayList toolHotKeys)
        {
            if (edgeA != edgeB)
            {
                ArrayList edgeLoop = null;
                this.CollectLoopEdges(edgeB, edgeA, false, true, true, false, true,false, out edgeLoop);
                if (edgeLoop != null)
                {
                    if (edgeLoop.Contains(edgeA) && edgeLoop.Contains(edgeB))
                    {
                        // Here the undo key is created and confirmed before the merge, unlike the
                        // loop selectors, which confirm after merging.
                        this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
                        this.undoRedoManager.ConfirmTemperaryKey();
                        ArrayList traverseEdges = new ArrayList();
                        foreach (object at in edgeLoop)
                        {
                            traverseEdges.Add(at);
                        }
                        edgeA.component.MergeEdgeSelection(traverseEdges, GetSelectionOperator(toolHotKeys));
                       
                        this.changeFlags.selectionChanged = true;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Ring counterpart of the gap selector: it walks the full ring with no stop edge, then
        /// keeps the gap subset between the two edges.
        /// </summary>
        private bool EdgeRingSelectGapFromTwoEdges(Edge edgeA, Edge edgeB, ArrayList toolHotKeys)
        {
            if (edgeA != edgeB)
            {
                ArrayList edgeLoop = null;
                this.CollectLoopEdges(edgeB, null, true, false, true, false, true,false, out edgeLoop);
                if (edgeLoop != null)
                {
                    if (edgeLoop.Contains(edgeA) && edgeLoop.Contains(edgeB))
                    {
                        this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
                        this.undoRedoManager.ConfirmTemperaryKey();
                        ArrayList edgeLoopGap =My3DUtil.GetGapSelection(edgeA, edgeB, edgeLoop);
                        edgeA.component.MergeEdgeSelection(edgeLoopGap, GetSelectionOperator(toolHotKeys));
                       
                        this.changeFlags.selectionChanged = true;
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion
        #region Modifications: Edge/Vert Bevel/Cut/Extrusion
        /// <summary>
        /// Toggle: when the cut operation is not active, it switches to edge mode if needed and
        /// activates it; when it is active, it closes it. A non-mesh current character blocks the
        /// command, while a null character does not.
        /// </summary>
        private void OpenEdgeCutTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.cutOperation)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.cutOperation;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same toggle as the cut tool, for extrudeEdgeOp.
        /// </summary>
        private void OpenEdgeExtrudeTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.extrudeEdgeOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.extrudeEdgeOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same toggle for borderBridgeOp, also forcing edge mode.
        /// </summary>
        private void OpenEdgeBridgeHolesTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.borderBridgeOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.borderBridgeOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same toggle for borderCapHoleOp.
        /// </summary>
        private void OpenEdgeCapHoleTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.borderCapHoleOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.borderCapHoleOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same toggle for connectEdgeOp.
        /// </summary>
        private void OpenEdgeConnectTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.connectEdgeOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.connectEdgeOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same toggle for chamferEdgeOp.
        /// </summary>
        private void OpenEdgeChamferTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.chamferEdgeOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.chamferEdgeOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        
        /// <summary>
        /// Same toggle for subDivisionEdgeSelectOp.
        /// </summary>
        private void OpenEdgeSubDSelectTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.subDivisionEdgeSelectOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.subDivisionEdgeSelectOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same toggle for edgeSubdCreaseOp.
        /// </summary>
        private void OpenEdgeCreseSubdTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.edgeSubdCreaseOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.edgeSubdCreaseOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }



        /// <summary>
        /// Toggles polygonCreateOp. Unlike the edge tools, it keeps vertex, edge or polygon mode as
        /// is and switches to polygon mode only from any other mode.
        /// </summary>
        private void OpenRetopoTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.polygonCreateOp)
            {
                if (this.currentObjectMode != ObjectMode.polygon && this.currentObjectMode != ObjectMode.edge
                    && this.currentObjectMode != ObjectMode.vertex)
                {
                    this.CurrentObjectMode = ObjectMode.polygon;
                }
                this.CurrentOperation = this.polygonCreateOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// Same edge-mode toggle for edgePathSelectOp.
        /// </summary>
        private void OpenEdgePathSelectTool()
        {
            if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
            {
                return;
            }
            if (this.currentOperation != this.edgePathSelectOp)
            {
                if (this.currentObjectMode != ObjectMode.edge)
                {
                    this.CurrentObjectMode = ObjectMode.edge;
                }
                this.CurrentOperation = this.edgePathSelectOp;
            }
            else
            {
                this.CloseCurrentOperation();
            }
        }
        /// <summary>
        /// After an edge operation, switches to edge mode unless the draw-mesh tool is active or
        /// tweakOp is the current operation.
        /// </summary>
        private void OnEdgeOperationPerformed()
        {
            if (this.streamLineEngine.IsDrawMeshToolActivated)
                return;
            if (this.currentOperation == this.tweakOp)
            {
                return;
            }
            if (this.currentObjectMode != ObjectMode.edge)
            {
                // Selection conversion is switched off only around the mode change, so the
                // existing selection is kept as it is. The flag must be reset afterwards, or later
                // mode changes would skip conversion too.
                this.ConvertSelectionOnObjectModeChangedDisabled = true;
                this.CurrentObjectMode = ObjectMode.edge;
                this.ConvertSelectionOnObjectModeChangedDisabled = false;
            }
        }
        private void RemovePolygons()
        {
            RemovePolygons(false);
        }
        /// <summary>
        /// Same mode rules as StraightenEdges, except that polygon mode is the one that skips the
        /// isElementSensitive check.
        /// </summary>
        private void RemovePolygons(bool deleteIsolatedVertices)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            if (this.currentObjectMode != ObjectMode.vertex && this.currentObjectMode != ObjectMode.edge
                && this.currentObjectMode != ObjectMode.polygon)
            {
                return;
            }
            if (this.currentObjectMode != ObjectMode.polygon && !this.streamLineEngine.isElementSensitive)
            {
                return;
            }
            // The wait cursor covers the dialog and the deletion; the saved cursor is restored
            // afterwards.
            Cursor cursor = this.mainForm.Cursor;
            this.mainForm.Cursor = Cursors.WaitCursor;
            RemovePolygonsInternal(deleteIsolatedVertices);
            this.mainForm.Cursor = cursor;
        }
        private void RemovePolygonsInternal(bool deleteIsolatedVertices)
        {
            this.RemovePolygonsInternalCore(deleteIsolatedVertices, false);
        }
        /// <summary>
        /// The value of deleteIsolatedVertices passed in is not used: it is taken from
        /// RemovePolygonOptions.RemoveIsolatedVerticesStatic, and is forced to true while the
        /// draw-mesh tool is active.
        /// </summary>
        private void RemovePolygonsInternalCore(bool deleteIsolatedVertices, bool usePresetOptions)
        {
            deleteIsolatedVertices = true;
            Polygon highLightedPolygon = this.streamLineEngine.HighlightedPoly;
            RemovePolygonOptions removePolygonOptions = new RemovePolygonOptions(this.graphicWindow, null);
            // With usePresetOptions the dialog is skipped and the stored static option is used;
            // otherwise only OK continues.
            if ((usePresetOptions)
                ||
                this.graphicWindow.ShowDialog(removePolygonOptions) == DialogResult.OK)
            {
                deleteIsolatedVertices = RemovePolygonOptions.RemoveIsolatedVerticesStatic;
            }
            else
            {
                // Cancelling the dialog deletes nothing, leaves the options unreset and records no
                // shortcut.
                return;
            }
            if (this.streamLineEngine.IsDrawMeshToolActivated)
            {
                // While the draw-mesh tool is active, isolated vertices are always deleted,
                // whatever the dialog returned.
                deleteIsolatedVertices = true;
            }
            this.streamLineEngine.HighlightedPoly = highLightedPolygon;
            // The three-argument overload does the actual deletion, with the option resolved
            // above.
            RemovePolygonsInternalCore(deleteIsolatedVertices, null, null);
            // The static options are reset only after a deletion has run, so a later preset call
            // reads whatever has been stored since.
            RemovePolygonOptions.Reset();
            this.graphicWindow.SetLastShortcutOperation("Common Modeling Shortcut Tools", "Delete");
        }
        #endregion
    }
}
