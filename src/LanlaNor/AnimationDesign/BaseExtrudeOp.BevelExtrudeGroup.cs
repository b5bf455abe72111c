/*
 * Drives the bevel, inset and push-pull stage of an extrusion. It records the highlighted
 * sub-objects and the polygon selection, so they can be put back when an inset flips to an outset
 * through the undo manager. ComputeExtrudeCenter, which ends by calling ComputeMatrixSystem, finds
 * each group's border edges, its local center and the original vertex positions, and builds the
 * per-group and shared selection matrices. BevelExtrudeGroupFromCueInfo turns cursor movement into
 * a distance or a scale factor. BevelExtrudeGroup then places border vertices from their recorded
 * original positions, either along stored move directions or relative to the group center.
 * Starting a push-pull resets the stepping accumulators and carries the surviving generated
 * polygons and edges into per-component tables.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseExtrudeOp: BaseModelingOperation
	{

		/// <summary>
		/// Forwards to Util only when the unit permits symmetry updates; otherwise the mirrored
		/// vertex keeps its position.
		/// </summary>
		private void UpdateSymmetricalVertexPosition(ExtrudeUnit u, BaseVertex v, Vector3 vPos)
        {
            if (u.CanUpdateSymmetry == false)
            {
                return;
            }
            Util.UpdateSymmetricalVertexPosition(v, vPos);
        }

        /// <summary>
        /// True only for an extrude that creates new polygons, is neither the inset nor the
        /// extrude-bevel tool, and has both auto weld and weld snapping enabled; it is the same
        /// condition as IsInPushPullMode.
        /// </summary>
        bool RemoveOverlappingPolysEnabled
        {
            get
            {
                return createNewPoly && !isInsetTool && !isExtrudeBevelTool && AutoWeldEnabled && AutoWeldSnapEnabled;
            }
        }

        /// <summary>
        /// Resets the extrude total and the stepping accumulators, anchors the push-pull reference
        /// at the current cursor, and for each extrude unit stores the generated geometry that
        /// still exists into the per-component push-pull tables.
        /// </summary>
        void StartNewPushPullExtrusion()
        {
            TotalExtrudeAmount = 0f;
            accumulatedMove = 0f;
            performedMove = 0f;
            lastScaleReading = 0;
            pushPullStarted = true;
            pushPullExtrudeWaiting = true;
            // The reference point and the mouse-down point both come from the same cursor reading,
            // so later cursor deltas are measured from where this push-pull began.
            refPtPushPull = new ReferencePoint(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
            mouseLeftBtnDownPt = new Vector2(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
            // Clearing these references makes the next stepping computation start from the freshly
            // zeroed accumulators.
            refAccumulatedMove = null;
            refPerformedMove = null;
            refLastScaleReading = null;
            // Before any units exist only the counters are reset and the tables stay untouched.
            if (ot != null)
            {
                foreach (ExtrudeUnit u in ot)
                {
                    // killList gathers the unit's generated polygons that are still contained in a
                    // component; they are copied into keepList, which becomes the component's new
                    // polygon record.
                    ArrayList killList = new ArrayList();
                    foreach (Polygon p in u.generatedPolys)
                    {
                        if (p.ContainedInComponent())
                        {
                            killList.Add(p);
                        }
                    }
                    ArrayList keepList = new ArrayList();
                    foreach (Polygon p in killList)
                    {
                        keepList.Add(p);
                    }
                    // A missing entry reads as null here, so the first time a component is seen it
                    // gets an empty list to merge from.
                    if (component_pushPullPolys_tb[u.component] == null)
                    {
                        component_pushPullPolys_tb[u.component] = new ArrayList();
                    }
                    // Earlier recorded polygons that still exist are appended after the current
                    // ones; unlike the edge merge below, no duplicate check is made here.
                    ArrayList arOldPolys = (ArrayList)component_pushPullPolys_tb[u.component];
                    foreach (Polygon p in arOldPolys)
                    {
                        if (p.ContainedInComponent())
                        {
                            keepList.Add(p);
                        }
                    }
                    // The old list is emptied and the entry is replaced by keepList rather than
                    // mutated in place.
                    arOldPolys.Clear();
                    component_pushPullPolys_tb[u.component] = keepList;

                    // killList2 collects each edge once: edges of surviving generated polygons,
                    // then weld smooth-group edges, then previously recorded edges, all filtered
                    // to those still in a component. Contains is a linear search, so the cost
                    // grows with the square of the edge count.
                    ArrayList killList2 = new ArrayList();
                    foreach (Polygon p in u.generatedPolys)
                    {
                        if (p.ContainedInComponent())
                        {
                            Edge[] eArray = p.GetEdgeArray();
                            foreach (Edge e in eArray)
                            {
                                if (killList2.Contains(e) == false)
                                {
                                    killList2.Add(e);
                                }
                            }
                        }
                    }
                    foreach (Edge e in u.edgesToSetSmoothGroup_Weld)
                    {
                        if (e.ContainedInComponent() && killList2.Contains(e) == false)
                        {
                            killList2.Add(e);
                        }
                    }
                    if (component_pushPullEdges_tb[u.component] == null)
                    {
                        component_pushPullEdges_tb[u.component] = new ArrayList();
                    }
                    ArrayList arOldEdges = (ArrayList)component_pushPullEdges_tb[u.component];
                    foreach (Edge e in arOldEdges)
                    {
                        if (e.ContainedInComponent() && killList2.Contains(e) == false)
                        {
                            killList2.Add(e);
                        }
                    }
                    arOldEdges.Clear();
                    // The merged edge list replaces the old one for this component.
                    component_pushPullEdges_tb[u.component] = killList2;

                }
            }
        }


		/// <summary>
		/// Same test as RemoveOverlappingPolysEnabled; both change together if any of these flags
		/// change.
		/// </summary>
		public bool IsInPushPullMode
        {
			get
			{
                return createNewPoly && !isInsetTool && !isExtrudeBevelTool && AutoWeldEnabled && AutoWeldSnapEnabled;
			}
		}

        /// <summary>
        /// Read live from the main menu check state on every access, so toggling the menu affects
        /// the next move immediately.
        /// </summary>
        bool UseMoveStepValueInPushPullMode
        {
            get
            {
                return modelDesigner.mainForm.mnuUseMoveStepValueInPushPull.Checked;
            }
        }
        /// <summary>
        /// Forces a single segment for the overlapping style and in push-pull mode. For example,
        /// Segment = 3 with push-pull active yields 1; otherwise Segment is returned unchanged.
        /// </summary>
        int SegmentUsed
		{
			get
			{
				if (this.IsOverlappingStyle == true)
					return 1;
                if (this.IsInPushPullMode)
                {
                    return 1;
                }
				return Segment;
			}
		}

        /// <summary>
        /// Runs only once a push-pull has started and units exist. It asks every group to restore
        /// its snapped geometry, tidies a unit's component arrays if anything came back, and then
        /// clears the units array, so nothing may use the units after it.
        /// </summary>
        protected void RestoreSnappedExtrudeGroups()
        {
            if (pushPullStarted && ot != null && ot.Count > 0)
            {
                foreach (ExtrudeUnit ExtrudeUnit in ot)
                {
                    // The flag makes TidyUpSubobjectArrays run at most once per unit, even when
                    // several groups restore geometry.
                    bool bSomethingRestored = false;
                    foreach (Object o in ExtrudeUnit.extrudeGroups)
                    {
                        ExtrudeGroup extrudeGroup = (ExtrudeGroup)o;
                        if (extrudeGroup.RestoredSnappedGeo())
                        {
                            bSomethingRestored = true;
                        }
                    }
                    if (bSomethingRestored)
                    {
                        ExtrudeUnit.component.TidyUpSubobjectArrays();
                    }
                }
                // Clearing happens only inside the guard; when no push-pull has started, the units
                // array is left as is.
                this.ClearExtrudeUnitsArray();
            }
        }

        void PerformAutoWeldSnap()
        {

        }

        /// <summary>
        /// Returns true as soon as any constructed group has an extruded vertex (a key of its
        /// original-position table) still in a component. A null or empty units collection, or
        /// groups with no table, give false.
        /// </summary>
        protected bool CanSwitchToPushPullFreeMove()
        {
            if (ot != null && ot.Count > 0)
            {
                foreach (ExtrudeUnit ExtrudeUnit in ot)
                {
                    foreach (ExtrudeGroup extrudeGroup in ExtrudeUnit.extrudeGroups)
                    {
                        if (extrudeGroup.constructed)
                        {
                            if (extrudeGroup.extrudedVertexOriginalPositionTable != null)
                            {
                                foreach (Vertex v in extrudeGroup.extrudedVertexOriginalPositionTable.Keys)
                                {
                                    if (v.ContainedInComponent())
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Captures the engine's highlighted polygon, edge and vertex. An element that belongs to a
        /// subdivision-generated component is replaced by its top base-mesh parent, and a flag
        /// remembers that it came from the subdivided view.
        /// </summary>
        protected void RecordHighlightedSubobjects()
        {
            highlightedPolygonOnActivation = modelDesigner.streamLineEngine.HighlightedPoly;
            highlightedEdgeOnActivation = modelDesigner.streamLineEngine.HighlightedEdge;
            highlightedVertexOnActivation = modelDesigner.streamLineEngine.HighlightedVertex;
            // Flags are reset first so a stale true from an earlier activation never carries over
            // to a non-subdivided highlight.
            highlightedPolygonOnActivation_Subd = false;
            highlightedEdgeOnActivation_Subd = false;
            highlightedVertexOnActivation_Subd = false;
            if (highlightedPolygonOnActivation != null && highlightedPolygonOnActivation.component.subdivisionParentComponent != null)
            {
                highlightedPolygonOnActivation_Subd = true;
                highlightedPolygonOnActivation = Polygon.GetTopSubParentPoly(highlightedPolygonOnActivation);
            }
            if (highlightedEdgeOnActivation != null && highlightedEdgeOnActivation.component.subdivisionParentComponent != null)
            {
                highlightedEdgeOnActivation_Subd = true;
                highlightedEdgeOnActivation = Edge.GetTopSubParentEdge(highlightedEdgeOnActivation);
            }
            if (highlightedVertexOnActivation != null && highlightedVertexOnActivation.component.subdivisionParentComponent != null)
            {
                highlightedVertexOnActivation_Subd = true;
                highlightedVertexOnActivation = Vertex.GetTopSubParentVertex(highlightedVertexOnActivation);
            }
        }

        /// <summary>
        /// Puts back only the recorded elements that are still in a component. Those recorded from
        /// a subdivided view are mapped down again, but only if their component currently has a
        /// subdivision component; otherwise the base element itself is highlighted.
        /// </summary>
        protected void RestoreHighlightedSubobjects()
        {
            Polygon p = highlightedPolygonOnActivation;
            if (p != null && p.ContainedInComponent())
            {
                if (highlightedPolygonOnActivation_Subd && p.component.subdivisionComponent != null)
                {
                    // A base polygon maps to several sub-polygons; the first one is chosen as the
                    // representative highlight, and the first sub-edge is used the same way below.
                    p = Polygon.GetSubPolys(p)[0];
                }
                modelDesigner.streamLineEngine.HighlightedPoly = p;
            }
            Edge e = highlightedEdgeOnActivation;
            if (e != null && e.ContainedInComponent())
            {
                if (highlightedEdgeOnActivation_Subd && e.component.subdivisionComponent != null)
                {
                    e = (Edge)Edge.GetSubEdges(e)[0];
                }
                modelDesigner.streamLineEngine.HighlightedEdge = e;
            }
            Vertex v = highlightedVertexOnActivation;
            if (v != null && v.ContainedInComponent())
            {
                if (highlightedVertexOnActivation_Subd && v.component.subdivisionComponent != null)
                {
                    v = Vertex.GetSubVertex(v);
                }
                modelDesigner.streamLineEngine.HighlightedVertex = v;
            }
        }

        /// <summary>
        /// Builds three parallel lists: characters, each character's components, and for each
        /// component its selected polygons. Index i in each list refers to the same character, and
        /// index j inside it to the same component.
        /// </summary>
        protected void RecordPolygonSelection()
        {
            rCharacters_Record = new ArrayList();
            rArComponents_Record = new ArrayList();
            rArPolys_Record = new ArrayList();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                ArrayList arComponents = new ArrayList();
                ArrayList arPolysComplex = new ArrayList();
                foreach (Component component in ch.components)
                {
                    // Disabled components are skipped entirely.
                    if (!component.Disabled)
                    {
                        Component c = component;
                        // For a subdivided component the selection is read from its base-mesh
                        // component, so the record holds base polygons.
                        if (component.Subdivided)
                        {
                            c = (Component)component.baseMeshComponent;
                        }
                        ArrayList arPolys = new ArrayList();
                        foreach (Polygon p in c.ar_Polys)
                        {
                            if (p.selected)
                            {
                                arPolys.Add(p);
                            }
                        }
                        // Components with no selected polygons, and characters left with no such
                        // components, are left out of the record.
                        if (arPolys.Count > 0)
                        {
                            arComponents.Add(c);
                            arPolysComplex.Add(arPolys);
                        }
                    }
                }
                if (arComponents.Count > 0)
                {
                    rCharacters_Record.Add(ch);
                    rArComponents_Record.Add(arComponents);
                    rArPolys_Record.Add(arPolysComplex);
                }
            }


        }

        /// <summary>
        /// RecordPolygonSelection must have run first, because the record lists are read without a
        /// null check. Polygons deleted since recording are dropped, and the replace operator makes
        /// each component's selection exactly the survivors, which may be none.
        /// </summary>
        protected void RestorePolygonSelection()
        {
            for (int i = 0; i < rCharacters_Record.Count; i++)
            {
                CharacterHolder ch = (CharacterHolder)rCharacters_Record[i];
                ArrayList arComponents = (ArrayList)rArComponents_Record[i];
                ArrayList arPolysComplex = (ArrayList)rArPolys_Record[i];
                for (int j = 0; j < arComponents.Count; j++)
                {
                    Component component = (Component)arComponents[j];
                    ArrayList arPolysFound = (ArrayList)arPolysComplex[j];
                    ArrayList arInComponent = new ArrayList();
                    foreach (Polygon p in arPolysFound)
                    {
                        if (p.ContainedInComponent())
                        {
                            arInComponent.Add(p);
                        }
                    }
                    component.MergePolygonSelection(arInComponent, ModelDesigner.SelectionOperator.replace);
                }
            }

        }

        /// <summary>
        /// Per constructed group it computes the local center of the unique vertices of its
        /// included polygons and saves each vertex's original local position in the unit's table.
        /// It also sums their world positions into extrudeCenter, then builds the shared selection
        /// matrix and each group's matrices.
        /// </summary>
        protected void ComputeMatrixSystem()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && ot.Count > 0)
            {
                extrudeCenter = Vector3.Zero;
                int c = 0;
                foreach (ExtrudeUnit u in ot)
                {
                    foreach (ExtrudeGroup g in u.extrudeGroups)
                    {
                        if (g.constructed)
                        {
                            int v = 0;
                            Vector3 gct = Vector3.Zero;
                            ArrayList polyscanned = g.includedPolys;
                            foreach (Object o in polyscanned)
                            {
                                Polygon p = (Polygon)o;
                                Vertex[] vArray = ((Polygon)p).GetVertexArray();
                                foreach (Vertex w in vArray)
                                {
                                    w.generalFlag = false;
                                }
                            }
                            foreach (Object o in polyscanned)
                            {
                                Polygon p = (Polygon)o;
                                Vertex[] vArray = ((Polygon)p).GetVertexArray();
                                foreach (Vertex w in vArray)
                                {
                                    if (!w.generalFlag)
                                    {
                                        w.generalFlag = true;
                                        if (u.vertexOriginalPositionTable == null)
                                        {
                                            u.vertexOriginalPositionTable = new Hashtable();
                                        }
                                        // The position is stored in local space; a vertex reached
                                        // again from another group in the same unit overwrites its
                                        // entry with the same value.
                                        u.vertexOriginalPositionTable[w] = w.component.ar_VertexGeometryInfos[w.vertexIndexInArray].vPos_XXX;
                                        gct += w.component.ar_VertexGeometryInfos[w.vertexIndexInArray].vPos_XXX;
                                        v++;
                                        // The world position uses the unit's component transform,
                                        // so extrudeCenter averages across components in world
                                        // space.
                                        Vector3 vc = Vector3.TransformCoordinate(w.component.ar_VertexGeometryInfos[w.vertexIndexInArray].vPos_XXX, u.component.frame.CombinedTransformationMatrix);
                                        extrudeCenter += vc;
                                        c++;
                                    }
                                }
                            }
                            // A group with no vertices keeps a zero center instead of dividing by
                            // zero.
                            if (v > 0)
                            {
                                gct *= 1.0f / (float)v;
                            }
                            g.vCenter = gct;
                        }
                    }
                }

                if (c > 0)
                {
                    extrudeCenter *= 1.0f / c;
                }

                // The shared frame puts its X axis along averageNormal with the origin at the
                // world center. A reference selection matrix, when present, overrides both, and
                // the center is then taken as that matrix's translation.
                selectionMatrix = My3DUtil.BuildMatrixFromXAxis(averageNormal) * Matrix.Translation(extrudeCenter);
                if (refSelectionMatrix != null)
                {   
                    selectionMatrix = refSelectionMatrix.matrix;
                    extrudeCenter = Vector3.TransformCoordinate(Vector3.Zero, selectionMatrix);
                }
                foreach (ExtrudeUnit u in ot)
                {
                    foreach (ExtrudeGroup g in u.extrudeGroups)
                    {
                        if (g.constructed)
                        {
                            // The group matrix is in the component's local space; the offset
                            // matrix expresses that frame relative to the shared selection frame
                            // by going to world space and then through the inverse shared matrix.
                            g.selectionMatrix = My3DUtil.BuildMatrixFromXAxis(g.vNormal) * Matrix.Translation(g.vCenter);
                            g.selectionOffsetMatrix = g.selectionMatrix * g.component.frame.CombinedTransformationMatrix * Matrix.Invert(selectionMatrix);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds each constructed group's border edges and flags their vertices, then defers to
        /// ComputeMatrixSystem. That call recomputes the group centers and the shared and per-group
        /// matrices, so the matrices built here are superseded.
        /// </summary>
        protected void ComputeExtrudeCenter()
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && ot.Count > 0)
            {
                extrudeCenter = Vector3.Zero;
                int c = 0;
                // If no polygon in any unit's component is selected, the highlighted polygon is
                // selected temporarily so the border test below treats it as part of the
                // selection; it is deselected again afterwards.
                Polygon p = modelDesigner.streamLineEngine.HighlightedPoly;
                bool bAnyPolyedSelected = false;
                foreach (ExtrudeUnit u in ot)
                {
                    foreach (Polygon polyCheck in u.component.ar_Polys)
                    {
                        if (polyCheck.selected)
                        {
                            bAnyPolyedSelected = true;
                            break;
                        }
                    }
                    if (bAnyPolyedSelected)
                    {
                        break;
                    }
                }
                if (bAnyPolyedSelected)
                {
                    p = null;
                }
                if (p != null)
                {
                    p.selected = true;
                }

                // When following the inside shape for an inset, ComputeVertexInsetMoveDirections
                // runs before the border edges are gathered.
                if ( this.FollowInsideShapInInset )
                {
                    ComputeVertexInsetMoveDirections();
                }
                foreach (ExtrudeUnit u in ot)
                {
                    foreach (ExtrudeGroup g in u.extrudeGroups)
                    {
                        if (g.constructed)
                        {
                            ArrayList arTemp = new ArrayList();
                            foreach ( Object o in g.includedPolys)
                            {
                                Polygon tp = (Polygon)o;
                                Edge[] eArray = tp.GetEdgeArray();
                                foreach (Edge e in eArray)
                                {
                                    // An edge counts as a border when at least one side polygon is
                                    // missing or unselected. For example, an edge between two
                                    // selected polygons is skipped, while a mesh-boundary edge
                                    // with no PolyB is kept.
                                    if ((e.GetPolyA() == null || e.GetPolyA().selected == false) ||
                                        (e.GetPolyB() == null || e.GetPolyB().selected == false))
                                    {
                                        arTemp.Add(e);
                                    }
                                }
                            }
                            // setup generalFlags for BaseVertex in the BorderEdges
                            foreach (Edge e in arTemp)
                            {
                                e.GetVertA().generalFlag = true;
                                e.GetVertB().generalFlag = true;
                            }
                            // BevelExtrudeGroup walks this list and reuses its order to index the
                            // group's random factors.
                            g.borderEdges = arTemp;  
                        }
                    }
                }
                if (p != null)
                {
                    p.selected = false;
                }
                if (c > 0)
                {
                    this.extrudeCenter *= 1.0f/(float)c;
                }

				selectionMatrix = My3DUtil.BuildMatrixFromXAxis(averageNormal)
					* Matrix.Translation(extrudeCenter);
                
                foreach (ExtrudeUnit u in ot)
                {
                    foreach (ExtrudeGroup g in u.extrudeGroups)
                    {
                        if (g.constructed)
                        {
                            g.selectionMatrix = My3DUtil.BuildMatrixFromXAxis(g.vNormal) * Matrix.Translation(g.vCenter);
                            g.selectionOffsetMatrix = g.selectionMatrix * g.component.frame.CombinedTransformationMatrix * Matrix.Invert(selectionMatrix);
                        }
                    }
                }
            }
            // Called even when the guard above fails; ComputeMatrixSystem applies the same guard
            // itself.
            this.ComputeMatrixSystem();
        }

        /// <summary>
        /// Queues raw cursor movement instead of applying it: an existing cue object accumulates
        /// the amount, otherwise a new one is created. The inset/outset swap below clears the cue.
        /// </summary>
        protected void BevelExtrudeGroup(int cursorMove)
        {
            if (bevelExtrudeGroupCueInfo != null)
            {
                bevelExtrudeGroupCueInfo.AddAmount(cursorMove);
            }
            else
            {
                bevelExtrudeGroupCueInfo = new BevelExtrudeGroupCueInfo(this, cursorMove);
            }
        }
        /// <summary>
        /// Applies a queued cursor movement. Fine-increment mode first scales the movement down,
        /// then one of two modes applies it: a scale factor about the group centers, or a distance
        /// along move directions with stepping.
        /// </summary>
        protected void BevelExtrudeGroupFromCueInfo(float cursorMove)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                bool isFineIncr = modelDesigner.IsSmallTransformIncreament;
                if (isFineIncr)
                {
                    cursorMove = cursorMove * AbstractGraphicWindow.fineTransformNavigateSpeed;
                }
                if (IsScaleInsetStyle )
                {
                    ReferencePoint ptRef = null;
                    float angleReferenceAmount = 0;
                    bool a = graphicWindow.MayaStyleScaleStepping;
                    bool cma = graphicWindow.MayaStyleScaleSteppingAbsolute;

                    ReferenceVector3 vRef = null;
                    Vector3 transPoint = Vector3.Zero;
                    // Only oj, the scale result, is used afterwards: it is shown with four
                    // decimals and passed as the scale factor, with a distance of 0.
                    My3DUtil.ComputeScaleValue(-cursorMove, a, cma, true, true, true,
                        this.steppingEnabledScale, this.stepValueScale, ptRef, angleReferenceAmount,
                        ref ok, ref oj, ref oh, ref ol, ref oq, ref oo, ref om, ref vRef, ref transPoint);
                
                    // The transformation origin is set once, at the cursor position of the first
                    // move, and left alone on later moves.
                    if (AbstractGraphicWindow.ptTransformationOrigin == null)
                    {
                        AbstractGraphicWindow.ptTransformationOrigin =
                            new ReferencePoint(this.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, this.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                    }

                    AbstractGraphicWindow.strTransformationValueDisplay = oj.ToString("f4");

                    this.BevelExtrudeGroup( 0.0f, oj);
                }
                else
                {
                    // Distance mode converts pixels to a world distance based on the view depth of
                    // the selection.
                    float cmove = ComputeBevelAmountFromMouseMove(cursorMove);
                    if (modelDesigner.EnsureSteppingHappeningInExtrusion)
                    {
                        float stepValueSet = this.graphicWindow.MoveSteppingValueSet;
                        // Rescales the distance so that one stepping pixel interval equals one
                        // move step. For example, a step value of 0.5 with an interval worth 0.1
                        // gives a ratio of 5; a zero interval amount would give Infinity, so that
                        // ratio is ignored.
                        if (stepValueSet != 0)
                        {
                            float amt1pixel = this.ComputeExtrudeAmountFromMouseMove(this.modelDesigner.graphicWindow.SteppingPixelInterval);
                            float suggestedRatio = stepValueSet / amt1pixel;
                            if (!float.IsInfinity(suggestedRatio) && !float.IsNaN(suggestedRatio))
                            {
                                cmove *= suggestedRatio;
                            }
                        }

                    }
                    
                    // Stepping snaps the delta using the accumulators that
                    // StartNewPushPullExtrusion resets.
                    cmove = My3DUtil.ComputeIncreaseValue_Move(cmove, this.steppingEnabled, this.stepValue, ref accumulatedMove, ref performedMove, ref lastScaleReading);
                    float newAmount = totalBevelAmount + cmove;

                    

                    // When an inset would go negative and a temporary undo record exists, the
                    // operation switches instead: the sign flips, the temporary record is
                    // recovered, the highlight and polygon selection are restored, and the units
                    // and cue are cleared so the extrusion is rebuilt. For example, total 0.2 plus
                    // delta -0.3 gives -0.1, which becomes 0.1. No bevel is applied on this call.
                    if (this.InsetOutsetInterchangeable && newAmount < 0 && isInsetTool && extrudeGroupSorted && modelDesigner.undoRedoManager.HasTemperaryRecord)
                    {
                        newAmount = -newAmount;
                        modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;
                        modelDesigner.undoRedoManager.CreatePrerecordedSubobjectSelectionRecord();
                        RestoreHighlightedSubobjects();
                        RestorePolygonSelection();
                        extrudeGroupSorted = false;
                        ClearExtrudeUnitsArray();
                        initialPoly = null;
                        initialPoly2 = null;
                        bevelExtrudeGroupCueInfo = null;
                        this.TotalBevelAmount = newAmount;
                    }
                    else
                    {
                        // The bevel is applied with the running total, not the delta, because
                        // BevelExtrudeGroup places vertices from their recorded original
                        // positions.
                        this.TotalBevelAmount = newAmount;
                        this.BevelExtrudeGroup(totalBevelAmount);
                    }
                    AbstractGraphicWindow.strTransformationValueDisplay = My3DUtil.ConvertFloatValueToUnitString(this.TotalBevelAmount);

                }
                // Views are refreshed only when updateAllViews is set.
                if (updateAllViews)
                {
                    this.graphicWindow.UpdateAllViews();
                }

            }
        }


        /// <summary>
        /// Compute the bevel amount from mouse move.
        /// </summary>
        /// <param name="cursorMove">cursor move</param>
        /// <returns>float bevel amount</returns>
        protected float ComputeBevelAmountFromMouseMove(float cursorMove )
        {
			// Uses the depth of the selection center along the view direction times tan(22.5°) as
			// half the visible height at that depth. Moving the cursor over the whole back buffer
			// height then covers the full visible height. Example: depth 10 gives about 4.14; a
			// 40-pixel move on an 800-pixel buffer gives 2 × 4.14 × 40 / 800 ≈ 0.41.
			if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
                LanlaNor.AbstractGraphicWindow.PresentTarget pt = this.graphicWindow.selectedPresentTarget;
                Vector3 vUp = pt.vEyeLookAtPt - pt.vEyePt;
                vUp.Normalize();
                Vector3 vTar = selectionCenter - pt.vEyePt;
                // If the selection center lies outside the clipping planes, the look-at point is
                // used to measure depth instead.
                if (pt.cursorClerk.IsWorldPointBetweenClippingPlane(selectionCenter) == false)
                {
                    vTar = pt.vEyeLookAtPt - pt.vEyePt;
                }
                float actualSizeFulfillWindow = Math.Abs(Vector3.Dot(vUp, vTar)) * (float)Math.Tan(LanlaNor.Geometry.DegreeToRadian(45f / 2));

                // The depth size is clamped between 0 and 1000 object radii, which limits how
                // large one pixel can become far from the object.
                actualSizeFulfillWindow = (float)Math.Max(     0 * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, actualSizeFulfillWindow);
                actualSizeFulfillWindow = (float)Math.Min(  1000 * modelDesigner.characterCurrent.CharacterObject.ObjectRadius, actualSizeFulfillWindow);
                
                
				float amt = 2 * actualSizeFulfillWindow * cursorMove / this.graphicWindow.selectedPresentTarget.backBufferHeight;
                return amt;
			}
            // With no current mesh character the movement converts to zero.
            return 0;
        }

        /// <summary>
        /// A plain distance bevel uses a scale factor of 1.
        /// </summary>
        protected void BevelExtrudeGroup(float amount)
        {
            BevelExtrudeGroup(amount, 1);
        }

        /// <summary>
        /// Places each border vertex of every constructed group from its original position. For an
        /// inset outset, or in scale-inset style, the extruded partner vertex moves instead.
        /// World-space amount is turned into a local length by averaging the lengths of the three
        /// world axis vectors under the inverse frame transform, keeping the sign. For example, a
        /// frame scaled by 2 turns amount 1 into 0.5.
        /// </summary>
        protected void BevelExtrudeGroup(float amount, float scaleFactor)
        {
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && ot.Count > 0)
            {
                Vector3 xFactor = new Vector3(amount, 0, 0);
                Vector3 yFactor = new Vector3(0, amount, 0);
                Vector3 zFactor = new Vector3(0, 0, amount);
                foreach (ExtrudeUnit u in ot)
                {
                    foreach (ExtrudeGroup g in u.extrudeGroups)
                    {
                        if (g.constructed)
                        {
                            beveled = true;
                            Matrix iMatrix = Matrix.Invert(u.component.frame.CombinedTransformationMatrix);
                            Vector3 xXXCF = Vector3.TransformNormal(xFactor, iMatrix);
                            Vector3 zXXCF = Vector3.TransformNormal(zFactor, iMatrix);
                            Vector3 yXXCF = Vector3.TransformNormal(yFactor, iMatrix);
                            float xxLength = (float)(Math.Sign(amount) * (xXXCF.Length() + zXXCF.Length() + yXXCF.Length()) / 3);

                            // Prepare for randomization
                            bool randomEnabledX;
                            // Border vertices are flagged here and the flag is cleared on first
                            // visit, so a vertex shared by two border edges is moved only once.
                            foreach (Edge e in g.borderEdges)
                            {
                                e.GetVertA().generalFlag = true;
                                e.GetVertB().generalFlag = true;
                            }

                            randomEnabledX = RandomWeight > 0.001f;
                            // The random factors are created once per group and reused on later
                            // calls, so the jitter stays stable while dragging. Each factor lies
                            // in [1 − w, 1) for w = RandomWeight; w = 0.3 gives 0.7 to 1.0, and a
                            // weight of 0.001 or less gives exactly 1.
                            if (g.randoms == null)
                            {
                                float tempRandoms = RandomWeight;
                                g.randoms = new float[g.borderEdges.Count];
                                for (int i = 0; i < g.borderEdges.Count; ++i)
                                {
                                    g.randoms[i] = 1;
                                    if (randomEnabledX)
                                    {
                                        g.randoms[i] = 1 - tempRandoms + tempRandoms * (float)random.NextDouble();
                                    }
                                }
                            }

                            for (int i = 0; i < g.borderEdges.Count; i++)
                            {
                                Edge e = (Edge)g.borderEdges[i];
                                // Here we use a randomizer to compute a new xxLength
                                float localxxLength = xxLength;
                                // If the border edge count has changed since the factors were
                                // made, the uniform length is used instead.
                                if (randomEnabledX && g.randoms != null && g.randoms.Length == g.borderEdges.Count)
                                {
                                    localxxLength = g.randoms[i] * xxLength;
                                }

                                // Only work on edges in this component
                                if (e.ContainedInComponent())
                                {
                                    // Both endpoints are processed; a vertex shared by two border
                                    // edges takes the random factor of whichever edge reaches it
                                    // first.
                                    for (int j = 0; j < 2; ++j)
                                    {
                                        Vertex v;
                                        if (j == 0)
                                        {
                                            v = (Vertex)e.GetVertA();
                                        }
                                        else
                                        {
                                            v = (Vertex)e.GetVertB();
                                        }
                                        if (v.generalFlag)
                                        {
                                            v.generalFlag = false;
                                            // Vertices without a move-direction table or without a
                                            // recorded original position are left untouched.
                                            if (u.vertexMoveDirTable != null && u.vertexOriginalPositionTable[v] != null)
                                            {
                                                // When new polygons are created, v must map through
                                                // extrudedVertex_originalVertex_table and v2 is the
                                                // mapped vertex; without new polygons, v2 is v
                                                // itself.
                                                if (g.extrudedVertex_originalVertex_table[v] != null || createNewPoly == false)
                                                {
                                                    Vertex v2;
                                                    if (createNewPoly == false)
                                                    {
                                                        v2 = v;
                                                    }
                                                    else
                                                    {
                                                        v2 = (Vertex)g.extrudedVertex_originalVertex_table[v];
                                                    }
                                                    if (v.ContainedInComponent() && v2.ContainedInComponent())
                                                    {
                                                        // A move direction is required from either vertex;
                                                        // if neither has one, both stay in place.
                                                        if (u.vertexMoveDirTable[v] != null || u.vertexMoveDirTable[v2] != null)
                                                        {
                                                            // Scale style sets position = center + scaleFactor ×
                                                            // (original − center). Example: center at the
                                                            // origin, original (2,0,0), factor 0.5 gives
                                                            // (1,0,0). For an outset, v2 is scaled and v is
                                                            // reset to its original position.
                                                            if (IsScaleInsetStyle == true)
                                                            {
                                                                if (this.OutsetStyle == true)
                                                                {
                                                                    Vector3 moveVector = (Vector3)u.vertexOriginalPositionTable[v] - g.vCenter;
                                                                    v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX =
                                                                         g.vCenter + scaleFactor * moveVector;
                                                                    // Each written position is passed through
                                                                    // ConfinePositionValue and then mirrored through
                                                                    // MoveSymmetryVertex.
                                                                    v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX =
                                                                        Util.ConfinePositionValue(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX);
                                                                    MoveSymmetryVertex(u, v2);

                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = (Vector3)u.vertexOriginalPositionTable[v];
                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                                    MoveSymmetryVertex(u, v);
                                                                }
                                                                else
                                                                {
                                                                    Vector3 moveVector = (Vector3)u.vertexOriginalPositionTable[v] - g.vCenter;
                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = g.vCenter + scaleFactor * (moveVector);
                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                                    MoveSymmetryVertex(u, v);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // The direction of v is preferred; v2's is used only
                                                                // when v has none.
                                                                Vector3 moveDir;
                                                                if (u.vertexMoveDirTable[v] != null)
                                                                {
                                                                    moveDir = (Vector3)u.vertexMoveDirTable[v];
                                                                }
                                                                else
                                                                {
                                                                    moveDir = (Vector3)u.vertexMoveDirTable[v2];

                                                                }
                                                                // Outset moves v2 against the direction from v's
                                                                // original position and resets v. Otherwise v moves
                                                                // along the direction by the local length, so a
                                                                // negative amount moves it backwards.
                                                                if (isInsetTool && this.OutsetStyle)                                                            
                                                                {
                                                                    v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX =
                                                                        (Vector3)u.vertexOriginalPositionTable[v] -
                                                                        localxxLength * (moveDir);
                                                                    v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX = Util.ConfinePositionValue(v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX);
                                                                    MoveSymmetryVertex(u, v2);

                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                                                                        (Vector3)u.vertexOriginalPositionTable[v];
                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                                                                          Util.ConfinePositionValue(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                                    MoveSymmetryVertex(u, v);
                                                                }
                                                                else
                                                                {
                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                                                                        (Vector3)u.vertexOriginalPositionTable[v] +
                                                                         localxxLength * (moveDir);
                                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX =
                                                                        Util.ConfinePositionValue(v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                                                                    MoveSymmetryVertex(u, v);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Once all border vertices are placed, each unit moves its edge-insert vertices
                // and the mesh vertex positions are updated once.
                foreach (ExtrudeUnit u in ot)
                {
                    u.MoveEdgeInsertVertices();
                }
                UpdateMeshVertexPosition();
            }
        }


        /// <summary>
        /// Converts a pixel move to an amount worth 3 per back-buffer height, with negative amounts
        /// capped at −1. On a 600-pixel buffer, −300 gives −min(1, 1.5) = −1, while +300 gives 1.5.
        /// The amount is applied as a distance bevel with a scale factor of 1.
        /// </summary>
        private void BevelExtrudeGroup_Scale(int cursorMove)
  		{
            int sign = Math.Sign(cursorMove);
            cursorMove = Math.Abs(cursorMove);
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                float amt;
                if (sign < 0)
                {
                    amt = sign * Math.Min(1f,(3f * cursorMove / this.graphicWindow.selectedPresentTarget.backBufferHeight));
                }
                else
                {
                    amt = sign * 3f * cursorMove / this.graphicWindow.selectedPresentTarget.backBufferHeight;
                }
                BevelExtrudeGroup(amt);
                if (updateAllViews)
                {
                    this.graphicWindow.UpdateAllViews();
                }
            }
        }

		


    }
}
