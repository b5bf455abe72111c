/*
 * Helpers of the polygon creation operation that extrude edges and vertices, extend an edge with a
 * polygon, bridge two open edges, cap a border hole, build a polygon from picked points and lay a
 * quad strip between two splines. Extrusion state lives in shared fields: the unit lists and the
 * vertex-to-unit table are emptied together and pruned together, so lookups stay in step with the
 * lists. Mesh-changing steps open a temporary undo key first; FinishEdgeBridging confirms it at
 * the end, and CreateVertexExtrusion recovers from it on failure. Screen points become creation
 * points through GetSnapPoint, which falls back from snapping to the retopo surface or the view
 * plane.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class PolygonCreateOp
    {
        /// <summary>Alt held: an extrusion drags the edge itself instead of creating polygons.</summary>
        private bool DummyExtrusion
        {
            // True only for Alt alone; Alt together with Ctrl or Shift does not count.
            get { return modelDesigner.mainForm.Key_Alt_Down && !modelDesigner.mainForm.Key_Ctrl_Down && !modelDesigner.mainForm.Key_Shift_Down; }
        }

        /// <summary>Drops the edge and vertex extrusion units of the last extrusion.</summary>
        private void ClearEdgeExtrusionInfo()
        {
            // Both unit lists and the vertex lookup table are emptied together, so the table never
            // points at units that are no longer listed; the transform targets are dropped and the
            // amount goes back to zero.
            edgeExtrusionUnits.Clear();
            vertexExtrusionUnits.Clear();
            vertex_vertexExtrusionUnit_table.Clear();
            transformingEdges = null;
            transformingVertex = null;
            totalExtrudeAmount = 0f;
        }

        /// <summary>Forgets vertex units whose vertex is no longer in the component (merged or deleted by the rebuild).</summary>
        private void RemoveDeletedVerticesInUpdateVertices(Component component)
        {
            // Runs backwards so that RemoveAt does not shift the entries still to be visited.
            for (int i = vertexExtrusionUnits.Count - 1; i >= 0; i--)
            {
                VertexExtrusionUnit unit = (VertexExtrusionUnit)vertexExtrusionUnits[i];
                // A unit goes when its vertex now belongs to another component or is no longer
                // contained in its own; the table entry goes with it.
                if (unit.vertex.component != component || !BaseVertex.ContainedInComponent(unit.vertex))
                {
                    vertexExtrusionUnits.RemoveAt(i);
                    vertex_vertexExtrusionUnit_table.Remove(unit.vertex);
                }
            }
        }

        /// <summary>
        /// Per edge, in world space: the direction it is extruded along (in the plane of its
        /// polygon, away from it; across the view for a free edge) and its own direction.
        /// </summary>
        private void ComputeEdgeNormals(Component component, ArrayList edges, out ArrayList normals, out ArrayList directions)
        {
            normals = new ArrayList();
            directions = new ArrayList();
            // The view direction runs from the eye to the look-at point and is used only for edges
            // without a polygon.
            AbstractGraphicWindow.PresentTarget target = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;
            Vector3 viewDir = My3DUtil.NormalizeVector3(target.vEyeLookAtPt - target.vEyePt);
            foreach (Edge edge in edges)
            {
                Vector3 a = BaseVertex.ComputeWorldPosition(edge.GetVertA());
                Vector3 b = BaseVertex.ComputeWorldPosition(edge.GetVertB());
                Vector3 dir = My3DUtil.NormalizeVector3(b - a);
                // Polygon A is used when present, else polygon B.
                BasePolygon poly = edge.GetPolyA() != null ? edge.GetPolyA() : edge.GetPolyB();
                Vector3 normal;
                if (poly != null)
                {
                    BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
                    Vector3 center = Vector3.Zero;
                    Vector3 n = Vector3.Zero;
                    // Sums the vertex positions for the centre and builds the face normal by
                    // Newell's method, which also gives a usable normal for a face that is not
                    // quite planar.
                    for (int i = 0; i < verts.Length; i++)
                    {
                        Vector3 p = BaseVertex.ComputeWorldPosition(verts[i]);
                        Vector3 q = BaseVertex.ComputeWorldPosition(verts[(i + 1) % verts.Length]);
                        center += p;
                        n.X += (p.Y - q.Y) * (p.Z + q.Z);
                        n.Y += (p.Z - q.Z) * (p.X + q.X);
                        n.Z += (p.X - q.X) * (p.Y + q.Y);
                    }
                    center /= verts.Length;
                    // Crossing the edge direction with the face normal gives a vector in the face
                    // plane at right angles to the edge.
                    normal = My3DUtil.NormalizeVector3(Vector3.Cross(dir, My3DUtil.NormalizeVector3(n)));
                    // Flips it to point away from the face centre. Example: a square in the XY
                    // plane centred on the origin, edge from (1,-1,0) to (1,1,0), dir (0,1,0);
                    // with n = (0,0,-1) the cross product is (-1,0,0), its dot with midpoint
                    // (1,0,0) minus centre is -1, so it becomes (1,0,0).
                    if (Vector3.Dot(normal, 0.5f * (a + b) - center) < 0)
                    {
                        normal = -normal;
                    }
                }
                else
                {
                    // A free edge is pushed across the view, at right angles to both the edge and
                    // the view direction; its sign is not adjusted.
                    normal = My3DUtil.NormalizeVector3(Vector3.Cross(dir, viewDir));
                }
                // normals and directions stay parallel to edges by index.
                normals.Add(normal);
                directions.Add(dir);
            }
        }

        /// <summary>
        /// The run of open edges through edge: the whole border loop, or the part the selected edge
        /// marks; in the lesser mode the run stops where it has turned more than totalRadianLimit.
        /// </summary>
        private void CollectLoopEdgeOpen(Edge edge, Edge selectedEdge, bool autoMultiEdges, float totalRadianLimit, bool userMultiEdges, bool userMultiEdgesLesser,
            bool twoIndicationEdgesTheSame, bool useSelectedEdge, out ArrayList openLoopEdges, out bool anyClosedLoop)
        {
            // The selected edge bounds the run only when it is used and differs from the clicked
            // edge.
            Edge refEdge = useSelectedEdge && !twoIndicationEdgesTheSame ? selectedEdge : null;
            modelDesigner.CollectOpenLoopEdges(edge, refEdge, autoMultiEdges, userMultiEdges, userMultiEdgesLesser, out openLoopEdges);
            // With no run found, the clicked edge alone is the run.
            if (openLoopEdges == null || openLoopEdges.Count == 0)
            {
                openLoopEdges = new ArrayList() { edge };
            }
            // NaN turns the turn limit off; the edge must also be in the run to have a starting
            // index.
            if (!float.IsNaN(totalRadianLimit) && openLoopEdges.Contains(edge))
            {
                int start = openLoopEdges.IndexOf(edge);
                int first = start, last = start;
                // Walks outward from the clicked edge, first backwards (side -1), then forwards
                // (side +1), with the turn total reset for each side.
                for (int side = -1; side <= 1; side += 2)
                {
                    float turned = 0f;
                    for (int i = start + side; i >= 0 && i < openLoopEdges.Count; i += side)
                    {
                        Edge e0 = (Edge)openLoopEdges[i - side];
                        Edge e1 = (Edge)openLoopEdges[i];
                        Vector3 d0 = BaseVertex.ComputeWorldPosition(e0.GetVertB()) - BaseVertex.ComputeWorldPosition(e0.GetVertA());
                        Vector3 d1 = BaseVertex.ComputeWorldPosition(e1.GetVertB()) - BaseVertex.ComputeWorldPosition(e1.GetVertA());
                        // The absolute dot product ignores how each edge is oriented, so two edges
                        // pointing opposite ways count as no turn; Min keeps rounding above 1 from
                        // making Acos return NaN.
                        float cos = Math.Abs(Vector3.Dot(My3DUtil.NormalizeVector3(d0), My3DUtil.NormalizeVector3(d1)));
                        turned += (float)Math.Acos(Math.Min(1f, cos));
                        // The edge that pushes the total past the limit is left out. Example:
                        // limit 1.5 with turns of 0.5, 0.6 and 0.7 on one side gives 1.1 after two
                        // edges and 1.8 at the third, so only two edges are kept on that side.
                        if (turned > totalRadianLimit)
                        {
                            break;
                        }
                        if (side < 0)
                        {
                            first = i;
                        }
                        else
                        {
                            last = i;
                        }
                    }
                }
                // Keeps first through last inclusive.
                openLoopEdges = openLoopEdges.GetRange(first, last - first + 1);
            }
            anyClosedLoop = false;
            // Only a run of more than two edges can be closed: the first and last edges must share
            // an end vertex.
            if (openLoopEdges.Count > 2)
            {
                Edge f = (Edge)openLoopEdges[0];
                Edge l = (Edge)openLoopEdges[openLoopEdges.Count - 1];
                anyClosedLoop = f.GetVertA() == l.GetVertA() || f.GetVertA() == l.GetVertB() || f.GetVertB() == l.GetVertA() || f.GetVertB() == l.GetVertB();
            }
        }

        /// <summary>
        /// Pulls a new vertex out of source, joined to it by a new edge, under a temporary undo key;
        /// the new vertex becomes extrusionVertex.
        /// </summary>
        private bool CreateVertexExtrusion(Vertex source, bool updateMesh, out Edge createdEdge)
        {
            createdEdge = null;
            Component component = (Component)source.component;
            try
            {
                // The temporary key is opened before any change, so the catch block can undo a
                // partly made extrusion.
                modelDesigner.undoRedoManager.CreateTemperary("Extrude vertex", null, component);
                Vertex newVertex = new Vertex(component);
                // The new vertex starts at the source vertex's stored position.
                component.AddISOVertexIntoArray(newVertex, component.ar_VertexGeometryInfos[source.vertexIndexInArray].vPos_XXX);
                Util.CreateAnEdgeBtwTwoVertices(component, source, newVertex, out createdEdge);
                extrusionVertex = newVertex;
                // The mesh is only flagged as stale; it is rebuilt here only when updateMesh is
                // set, so a caller can batch several extrusions before one rebuild.
                component.meshNotUpdated = true;
                if (updateMesh)
                {
                    component.UpdateMesh();
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception text is shown only in debugging mode.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                // Rolls back to the temporary key, clears extrusionVertex and returns false.
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                extrusionVertex = null;
                return false;
            }
        }

        /// <summary>
        /// What the cursor points at for the extension polygon: the point it would add (refPt), the
        /// vertex or edge of the extension edge's mesh it would join (adjVert, adjEdge: a vertex
        /// that is no end of the extension edge, an edge sharing one end with it), and the vertex and
        /// edge actually under the cursor.
        /// </summary>
        private void CollectUnderCursorExtensionItem(out ReferenceVector3 refPt, out Vertex adjVert, out Edge adjEdge, out Vertex adjVertActual, out Edge adjEdgeActual)
        {
            refPt = null;
            adjVert = null;
            adjEdge = null;
            AbstractGraphicWindow.PresentTarget target = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;
            float x = target.cursorClerk.xCurrent;
            float y = target.cursorClerk.yCurrent;
            // The actual highlighted vertex and edge are reported even when no extension edge is
            // set.
            adjVertActual = modelDesigner.streamLineEngine.HighlightedVertex;
            adjEdgeActual = modelDesigner.streamLineEngine.HighlightedEdge;
            // With no extension edge, refPt, adjVert and adjEdge stay null and no snap point is
            // computed.
            if (extensionEdge == null)
            {
                return;
            }
            BaseVertex endA = extensionEdge.GetVertA();
            BaseVertex endB = extensionEdge.GetVertB();
            // A highlighted vertex wins over a highlighted edge; it must lie in the same mesh and
            // not be an end of the extension edge.
            if (adjVertActual != null && adjVertActual.component == extensionEdge.component && adjVertActual != endA && adjVertActual != endB)
            {
                adjVert = adjVertActual;
                refPt = new ReferenceVector3(BaseVertex.ComputeWorldPosition(adjVert));
            }
            else if (adjEdgeActual != null && adjEdgeActual != extensionEdge && adjEdgeActual.component == extensionEdge.component)
            {
                BaseVertex a = adjEdgeActual.GetVertA(), b = adjEdgeActual.GetVertB();
                bool sharesA = a == endA || a == endB;
                bool sharesB = b == endA || b == endB;
                // Exactly one end must be shared; the point added is the far end. Example:
                // extension edge A-B and highlighted edge B-C give refPt at C, while an edge from
                // A to B or one touching neither end is rejected.
                if (sharesA != sharesB)
                {
                    adjEdge = adjEdgeActual;
                    refPt = new ReferenceVector3(BaseVertex.ComputeWorldPosition(sharesA ? b : a));
                }
            }
            // Otherwise the point comes from the snap settings, without real-time snapping.
            if (refPt == null)
            {
                refPt = GetSnapPoint(x, y, false);
            }
        }

        /// <summary>
        /// A click while an extension edge is set: the left button adds the extension polygon, the
        /// right button ends the extension.
        /// </summary>
        private void ProcessExtensionPolyCreation(MouseEventArgs e, bool isMouseDown)
        {
            // The left button is handled on both press and release; the right button only on
            // press.
            if (e.Button == MouseButtons.Left)
            {
                CreateExtensionPoly(e);
            }
            else if (e.Button == MouseButtons.Right && isMouseDown)
            {
                // Clearing all extension fields ends the extension, and the cleared state is shown
                // by the view update after any click.
                extensionEdge = null;
                extensionAdjEdge = null;
                extensionAdjVertex = null;
                extensionNonAdjVertex = null;
                extensionPoint = null;
                extensionPolyVerts = null;
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Shortcut for an unconstrained point whose mesh is not needed.
        /// </summary>
        private ReferenceVector3 GetSnapPoint(float x, float y, bool realTimeSnap)
        {
            Component componentUnderCursor;
            return GetSnapPoint(x, y, realTimeSnap, false, out componentUnderCursor);
        }

        /// <summary>
        /// The creation point for a screen point: the snap point of the operation's snap settings
        /// (grid snaps left out for a constrained point), else the point on the retopo reference
        /// surface or on the view plane; componentUnderCursor is the mesh of the snapped item.
        /// </summary>
        private ReferenceVector3 GetSnapPoint(float x, float y, bool realTimeSnap, bool constrainedPoint, out Component componentUnderCursor)
        {
            componentUnderCursor = null;
            object snappedObject;
            // A constrained point keeps every snap setting except the two grid snaps.
            ReferenceVector3 pt = modelDesigner.GetSnapPoint(realTimeSnap, null, x, y, SnapToPlane, SnapToGridPoint && !constrainedPoint, SnapToGridLine && !constrainedPoint,
                SnapToFace, SnapToPolyCenter, SnapToEdge, SnapToEdgeMidPoint, SnapToVertex, SnapToSpline, SnapToObject, SnapToMesh, null, out snappedObject);
            // Only a snapped vertex, edge or polygon yields a mesh; any other snapped object
            // leaves componentUnderCursor null.
            if (snappedObject is BaseVertex)
            {
                componentUnderCursor = (Component)((BaseVertex)snappedObject).component;
            }
            else if (snappedObject is BaseEdge)
            {
                componentUnderCursor = (Component)((BaseEdge)snappedObject).component;
            }
            else if (snappedObject is BasePolygon)
            {
                componentUnderCursor = (Component)((BasePolygon)snappedObject).component;
            }
            // With no snap, retopo mode uses the point on the retopo reference surface, otherwise
            // the point on the viewport plane.
            if (pt == null)
            {
                pt = modelDesigner.sceneExplorerControl.RetopoModeEnabled ? CreateCurveOp.GetRetopoSnapPoint(modelDesigner, x, y) : modelDesigner.GetViewportPlaneSnapPoint(x, y);
            }
            // Real-time calls also store the point in creationSnapPt.
            if (realTimeSnap)
            {
                creationSnapPt = pt;
            }
            return pt;
        }

        /// <summary>Caps the hole bordered by edge (as the cap hole tool does for a clicked border).</summary>
        private void CapHole(Edge edge)
        {
            // An edge of a subdivided mesh is mapped to its top parent edge, so the hole is capped
            // in the base mesh.
            if (edge.component.subdivisionParentComponent != null)
            {
                edge = Edge.GetTopSubParentEdge(edge);
            }
            // Only a border edge, missing a polygon on at least one side, is capped; a null parent
            // edge ends the call.
            if (edge == null || (edge.GetPolyA() != null && edge.GetPolyB() != null))
            {
                return;
            }
            Component component = (Component)edge.component;
            Util.BuildBorders(component);
            Border border = component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].border;
            // Borders with branches are skipped; the segment count comes from the cap hole panel.
            if (border != null && !border.hasBranches)
            {
                ArrayList newEdges;
                BorderCapHoleOp.CapHoles(modelDesigner, (int)modelDesigner.mainForm.edgeModControl.borderCapHoleCtrl.nudSegment.Value, border, out newEdges);
            }
            // Border data is built only for this call, so afterwards the list is cleared and each
            // edge's border reference reset, leaving no stale borders behind.
            component.borders.Clear();
            foreach (Edge e in component.ar_Edges)
            {
                // ar_Edges can hold null slots, which are skipped.
                if (e != null)
                {
                    component.ar_EdgeModelingAidInfos[e.edgeIndexInArray].border = null;
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Makes the polygon through the creation points, in the mesh of the first picked vertex,
        /// else the current object's first mesh while it is selected, else (as the retopo drawing
        /// does when no mesh is selected, so the unselected reference stays untouched) in a new
        /// empty mesh object.
        /// </summary>
        private void CreatePolygon(bool canOptimizeRetopoFaceWinding)
        {
            Component cmp = null;
            // The mesh is taken from the first picked entry that is a Vertex; other entries are
            // skipped.
            foreach (object obj in selectedVertices)
            {
                if (obj is Vertex)
                {
                    cmp = (Component)((Vertex)obj).component;
                    break;
                }
            }
            if (cmp == null && modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && modelDesigner.characterCurrent.Selected && modelDesigner.characterCurrent.components.Count > 0)
            {
                cmp = (Component)modelDesigner.characterCurrent.components[0];
            }
            // A new empty mesh object is made only when there are more than two points, so too few
            // points never leave an empty object behind; it becomes the current object.
            if (cmp == null && selectedVertices.Count > 2)
            {
                CharacterHolder newCharacter = CharacterHolder.CreateEmptyMeshCharacter(modelDesigner, false);
                modelDesigner.CharacterCurrent = newCharacter;
                cmp = (Component)newCharacter.components[0];
            }
            // A polygon needs a mesh, at least three points and one run-through edge entry per
            // point; otherwise the creation points are dropped.
            if (cmp == null || selectedVertices.Count < 3 || runThroughEdges.Count != selectedVertices.Count)
            {
                ClearCreationPoints();
                return;
            }
            bool windingReversed;
            ArrayList newVerts;
            // The lists are handed over as copies, not as the operation's own lists.
            CreatePolygonFromSelectedVertices(cmp, new ArrayList(selectedVertices), new ArrayList(runThroughEdges), true, true, true, true, true,
                canOptimizeRetopoFaceWinding, out windingReversed, out newVerts);
            modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Bridges the selected open edge to the open edge under the cursor with a polygon.</summary>
        private void FinishEdgeBridging()
        {
            Edge edgeA = selectedEdge;
            Edge edgeB = edgeUnderCursor;
            // Bridging state is cleared before the checks, so even a rejected bridge ends
            // bridging.
            selectedEdge = null;
            selectedEdgeIsForBridging = false;
            // Both edges must exist, differ and lie in the same mesh.
            if (edgeA == null || edgeB == null || edgeA == edgeB || edgeA.component != edgeB.component)
            {
                return;
            }
            Component component = (Component)edgeA.component;
            // A key may already have been opened when bridging began; a new one is opened only if
            // not, and the flag is reset for the next bridge.
            if (!bridgingTemporaryKeyCreated)
            {
                modelDesigner.undoRedoManager.CreateTemperary("Bridge edges", null, component);
            }
            bridgingTemporaryKeyCreated = false;
            // Smooth group data is recorded before the change and reapplied after the mesh
            // rebuild.
            BaseComponent.RecordVertexSmoothGroupInfoRecord(component);
            ArrayList createdEdges;
            Polygon createdPoly;
            Util.CreatePolygonFromTwoOpenEdges(edgeA, edgeB, null, null, out createdEdges, out createdPoly);
            // With symmetry on, the other side is rebuilt from the side edgeA lies on.
            if (modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
            {
                Util.RebuildSymmetrySide(component, !Edge.IsSymmetricalNegative(edgeA));
            }
            component.UpdateMesh();
            BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, modelDesigner.IsSymmetryFlagOn);
            ((CharacterHolder)component.characterHolder).ComputeProfileData();
            // The key is confirmed only after the mesh and profile data are updated.
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.undoRedoManager.RemoveRedundantData();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The spline point within 8 pixels of the screen point, found along the visible splines (position as a share 0..1 of the spline).</summary>
        private void DetectUnderCursorSplineHolder(int x, int y, ref SplineHolder detected, ref float posInCurve)
        {
            AbstractGraphicWindow.PresentTarget target = ((AbstractGraphicWindow)graphicWindow).selectedPresentTarget;
            Vector2 cursor = new Vector2(x, y);
            // Starts at 8 pixels; since best carries across splines, the closest point over all
            // visible splines wins.
            float best = 8f;
            foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
            {
                CurveCharacter curveCh = ch.character as CurveCharacter;
                if (curveCh == null || ch.hidden_XXX)
                {
                    continue;
                }
                // Each spline is sampled at 65 points, a step of 1/64 of its length, so the
                // position found is only that fine.
                const int samples = 64;
                for (int i = 0; i <= samples; i++)
                {
                    float pos = (float)i / samples;
                    Vector3 p = curveCh.GetPoint(0, pos, true);
                    // Points outside the clipping planes are skipped.
                    if (!target.cursorClerk.IsWorldPointBetweenClippingPlane(p))
                    {
                        continue;
                    }
                    float d = (target.cursorClerk.GetScreenPtFromWorldSpacePt(p) - cursor).Length();
                    if (d < best)
                    {
                        best = d;
                        // A new holder is made only when the closest point moves to another
                        // spline; otherwise only its position changes. With nothing within 8
                        // pixels, detected and posInCurve keep the caller's values.
                        if (detected == null || detected.curveCharacter != curveCh)
                        {
                            detected = new SplineHolder(curveCh, 0);
                        }
                        posInCurve = pos;
                        detected.positionInCurve = pos;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a strip of quads between the first two picked splines, each divided into the
        /// retopo panel's number of segments, in the current mesh; the strip is held under a
        /// temporary undo key (opened here when createKey) until FinalizeSplineApply confirms it.
        /// </summary>
        private void ApplySpline(bool createKey)
        {
            // Needs two picked splines and a current mesh object with at least one component.
            if (selectedSplineHolders.Count < 2 || modelDesigner.characterCurrent == null || !modelDesigner.characterCurrent.isMeshObject
                || modelDesigner.characterCurrent.components.Count == 0)
            {
                return;
            }
            Component cmp = (Component)modelDesigner.characterCurrent.components[0];
            CurveCharacter splineA = ((SplineHolder)selectedSplineHolders[0]).curveCharacter;
            CurveCharacter splineB = ((SplineHolder)selectedSplineHolders[1]).curveCharacter;
            // At least one segment, even if the panel gives zero or less.
            int segments = Math.Max(1, modelDesigner.mainForm.edgeModControl.retopoCtrl.Segments);
            if (createKey)
            {
                modelDesigner.undoRedoManager.CreateTemperary("Apply spline", null, cmp);
            }
            BaseComponent.RecordVertexSmoothGroupInfoRecord(cmp);
            // prevA and prevB hold the vertices made at the far side of the previous quad, so each
            // quad reuses them instead of duplicating vertices; the first quad starts from plain
            // positions.
            object prevA = null, prevB = null;
            for (int i = 0; i < segments; i++)
            {
                Vector3 a0 = splineA.GetPoint(0, (float)i / segments, true);
                Vector3 a1 = splineA.GetPoint(0, (float)(i + 1) / segments, true);
                Vector3 b0 = splineB.GetPoint(0, (float)i / segments, true);
                Vector3 b1 = splineB.GetPoint(0, (float)(i + 1) / segments, true);
                // Points may be positions or existing vertices, in the order start and end on
                // spline A, then end and start on spline B.
                ArrayList verts = new ArrayList() { prevA ?? (object)a0, a1, b1, prevB ?? (object)b0 };
                // From the second quad on, the edge between the carried-over vertices already
                // exists and is looked up for the shared side.
                ArrayList edges = new ArrayList() { null, null, null, prevA != null ? FindEdgeBetween((Vertex)prevB, (Vertex)prevA) : null };
                bool windingReversed;
                ArrayList newVerts;
                CreatePolygonFromSelectedVertices(cmp, verts, edges, false, i == 0, false, false, false, false, out windingReversed, out newVerts);
                // The new vertices nearest the quad's far corners are carried forward. Example:
                // with 4 segments, the quad over 0 to 0.25 passes its vertices nearest A(0.25) and
                // B(0.25) to the quad over 0.25 to 0.5.
                prevA = ClosestVertex(newVerts, a1);
                prevB = ClosestVertex(newVerts, b1);
                // If no new vertex came back, the strip ends early.
                if (prevA == null || prevB == null)
                {
                    break;
                }
            }
            if (modelDesigner.IsSymmetryFlagOn && cmp.symmetryAxis > -1)
            {
                Util.RebuildSymmetrySide(cmp, true);
            }
            cmp.UpdateMesh();
            BaseComponent.ApplyVertexSmoothGroupInfoRecord(cmp, modelDesigner.IsSymmetryFlagOn);
            ((CharacterHolder)cmp.characterHolder).ComputeProfileData();
            splineApplied = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Returns the first edge of a that ends at b, or null when none does.
        /// </summary>
        private static Edge FindEdgeBetween(Vertex a, Vertex b)
        {
            foreach (BaseEdge e in BaseVertex.GetEdgeArray(a))
            {
                if (BaseEdge.GetVertA(e) == b || BaseEdge.GetVertB(e) == b)
                {
                    return (Edge)e;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null for an empty list; on a tie the earlier vertex is kept.
        /// </summary>
        private static Vertex ClosestVertex(ArrayList verts, Vector3 worldPos)
        {
            Vertex best = null;
            float bestDist = float.MaxValue;
            foreach (Vertex v in verts)
            {
                float d = (BaseVertex.ComputeWorldPosition(v) - worldPos).Length();
                if (d < bestDist)
                {
                    bestDist = d;
                    best = v;
                }
            }
            return best;
        }
    }
}
