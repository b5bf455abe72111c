/*
 * Builds and previews an extrusion of the selected open (border) edges of the editable mesh
 * objects. ExtrudPreview picks each component with a selected, visible open edge, using the base
 * mesh when the component is subdivided, and takes a temporary undo key. It then builds one
 * ExtrudeUnit per component. Construct turns each single route of selected edges into an
 * OpenEdgeSelectionGroup holding the new vertex ring, its bridge edges, optional inner rings and
 * per-edge and per-vertex normals. After construction the component's arrays are tidied, the mesh
 * is updated and the original positions recorded, in that order, before MoveExtrudeGroup moves all
 * units by the panel amount. Any failure rolls the mesh back through the temporary key.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp : BaseExtrudeOp
    {
        private partial class ExtrudeUnit
        {
            /// <summary>
            /// Only stores the operation and component; no geometry is built until Construct is
            /// called.
            /// </summary>
            public ExtrudeUnit(ExtrudeEdgeOp op, Component component)
            {
                this.op = op;
                this.component = component;
            }

            /// <summary>
            /// Builds the extrusion of the component's selected open edges: one group per single
            /// route of them, with a new chain of vertices bridged to the route by quads. The
            /// new vertices start on the route; their positions are recorded as the originals the
            /// moves start from. Per route edge the horizontal (in the face, outwards) and
            /// vertical (face) normals are kept; per new vertex the mean of its edges' normals.
            /// </summary>
            public void Construct()
            {
                ArrayList routes;
                ArrayList loopModes;
                // routes is a list of edge lists and loopModes holds one bool per route at the
                // same index, telling whether that route is closed.
                ExtrudeEdgeOp.FindSingleRoutSelectedEdges(this.component, true, out routes, out loopModes);
                // Symmetry tracking applies only when the designer's symmetry flag is on and the
                // component has an axis, meaning symmetryAxis is not -1.
                bool symmetric = op.modelDesigner.IsSymmetryFlagOn && this.component.symmetryAxis > -1;
                for (int r = 0; r < routes.Count; r++)
                {
                    // The group gets its own copy of the route's edge list.
                    ArrayList edges = new ArrayList((ArrayList)routes[r]);
                    if (edges.Count == 0)
                    {
                        continue;
                    }
                    OpenEdgeSelectionGroup oesg = new OpenEdgeSelectionGroup();
                    oesg.edges = edges;
                    oesg.closed = (bool)loopModes[r];
                    oesg.seperateExtrusion = false;
                    oesg.normalsH = new ArrayList();
                    oesg.normalsV = new ArrayList();
                    Vector3 sumH = Vector3.Zero, sumV = Vector3.Zero;
                    foreach (Edge e in edges)
                    {
                        Vector3 faceNormal = Vector3.Zero, edgeNormal = Vector3.Zero;
                        // A border edge has a polygon on one side only; whichever side is set is
                        // used.
                        Polygon p = (Polygon)(e.GetPolyA() != null ? e.GetPolyA() : e.GetPolyB());
                        // With no polygon the zero normals are still added, so normalsH and
                        // normalsV stay index-aligned with edges.
                        if (p != null)
                        {
                            ExtrudeEdgeOp.ComputeBorderEdgeNormals(this.component, e, p, out faceNormal, out edgeNormal);
                        }
                        oesg.normalsH.Add(edgeNormal);
                        oesg.normalsV.Add(faceNormal);
                        sumH += edgeNormal;
                        sumV += faceNormal;
                        if (symmetric)
                        {
                            foreach (BaseVertex bv in new BaseVertex[] { e.GetVertA(), e.GetVertB() })
                            {
                                // Centre vertices count for neither side. Any other vertex marks
                                // whether the selection touches the positive or the negative half.
                                if (!this.component.ar_VertexSymmetryInfos[bv.vertexIndexInArray].symmetryCenter)
                                {
                                    if (this.component.ar_VertexSymmetryInfos[bv.vertexIndexInArray].symmetryPositive)
                                        this.hasSelectedPositiveEdge = true;
                                    else
                                        this.hasSelectedNegativeEdge = true;
                                }
                            }
                        }
                    }

                    ArrayList extrudedVertices, initialVertices, extrudedEdges, bridgeEdges;
                    ExtrudeEdgeOp.ConstructEdgeExtrude_Static(oesg.seperateExtrusion, edges, oesg.closed, true,
                        out extrudedVertices, out initialVertices, out extrudedEdges, out bridgeEdges);
                    // A route that yields no new vertices gets no group.
                    if (extrudedVertices.Count == 0)
                    {
                        continue;
                    }
                    // The panel's Segments: each further ring is extruded from the last one; the
                    // inner rings stay evenly between the border and the outer ring.
                    ArrayList innerRings = new ArrayList();
                    // For example, with Segment 3 the loop runs for s = 1 and 2. innerRings ends
                    // up holding the first two rings, and extrudedVertices and extrudedEdges hold
                    // the third, outermost ring. With Segment 1 or less the loop does not run and
                    // innerRings stays empty.
                    for (int s = 1; s < op.Segment; s++)
                    {
                        ArrayList ringVertices, ringInitialVertices, ringBridgeEdges;
                        innerRings.Add(extrudedVertices);
                        ExtrudeEdgeOp.ConstructEdgeExtrude_Static(false, extrudedEdges, oesg.closed, true,
                            out ringVertices, out ringInitialVertices, out extrudedEdges, out ringBridgeEdges);
                        extrudedVertices = ringVertices;
                        bridgeEdges.AddRange(ringBridgeEdges);
                    }
                    for (int s = 0; s < innerRings.Count; s++)
                    {
                        ArrayList ring = (ArrayList)innerRings[s];
                        for (int i = 0; i < ring.Count; i++)
                        {
                            // Ring s sits at fraction (s + 1) / Segment between the border vertex
                            // and the outer-ring vertex with the same index. With Segment 3 that
                            // gives 1/3 and 2/3. This relies on every ring having the same vertex
                            // count and order as initialVertices.
                            oesg.edgeInsertVerts.Add(new EdgeInsertVertex((Vertex)ring[i], (s + 1f) / op.Segment, (Vertex)initialVertices[i], (Vertex)extrudedVertices[i]));
                            this.affectedVertices.Add(ring[i]);
                        }
                    }
                    oesg.extrudedVertices = extrudedVertices;
                    oesg.iniVerts = initialVertices;
                    oesg.extrudedEdges = extrudedEdges;
                    oesg.bridgeEdges = bridgeEdges;
                    // The group's single direction is the normalised sum of the horizontal normals
                    // when op.extrudeHorizontaly is set, otherwise of the vertical normals.
                    oesg.aveNormal = My3DUtil.NormalizeVector3(op.extrudeHorizontaly ? sumH : sumV);

                    // Per-vertex normals: vertex i lies between route edges i-1 and i.
                    oesg.normals = new ArrayList();
                    // For example, with three open edges and four outer vertices: vertex 0 uses
                    // H0, vertex 1 uses H0+H1, vertex 2 uses H1+H2 and vertex 3 uses H2 only,
                    // since i < n fails. On a closed route, vertex 0 instead adds the last edge's
                    // normal to H0.
                    int n = oesg.normalsH.Count;
                    for (int i = 0; i < extrudedVertices.Count; i++)
                    {
                        Vector3 sum = Vector3.Zero;
                        if (i < n)
                            sum += (Vector3)oesg.normalsH[i];
                        if (i > 0)
                            sum += (Vector3)oesg.normalsH[i - 1];
                        else if (oesg.closed)
                            sum += (Vector3)oesg.normalsH[n - 1];
                        oesg.normals.Add(My3DUtil.NormalizeVector3(sum));
                    }

                    Vector3 center = Vector3.Zero;
                    foreach (Vertex v in extrudedVertices)
                    {
                        // Only outer-ring vertices are recorded as moving vertices; inner rings
                        // follow through edgeInsertVerts.
                        Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                        oesg.vertex_originalPostion_table[v] = pos;
                        oesg.updateVertices.Add(v);
                        this.affectedVertices.Add(v);
                        center += pos;
                    }
                    // The division is safe because the count was checked to be non-zero above.
                    oesg.geoCenter = center / extrudedVertices.Count;
                    // Called only after every field of the group has been filled.
                    oesg.BuildLocalExtrudeInfo();
                    this.openEdgeSelectionGroups.Add(oesg);
                }
                // A unit counts as constructed only if at least one route produced a group.
                this.constructed = this.openEdgeSelectionGroups.Count > 0;
                if (this.constructed)
                {
                    this.RemoveDeletedVerticesInUpdateVertices();
                }
            }

            /// <summary>Pushes the moved vertices to the displayed mesh.</summary>
            public void UpdateMovedVertices()
            {
                if (this.component.subdivisionComponent != null)
                {
                    // A subdivided component is updated through its subdivision mesh, which also
                    // takes the symmetry flag. A plain component is deformed directly. Both paths
                    // mark the component as transformed.
                    Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(this.component, this.affectedVertices, op.modelDesigner.IsSymmetryFlagOn);
                }
                else
                {
                    this.component.UpdateAfterDeforming(this.affectedVertices);
                }
                this.component.changeFlags.transformed = true;
            }
        }

        /// <summary>
        /// Builds the preview extrusion of the selected open edges of the editable mesh objects
        /// and moves it by the panel's amount. A temporary undo key is made first; on failure the
        /// mesh is rolled back. Returns whether the key was made and the preview built.
        /// </summary>
        private bool ExtrudPreview()
        {
            // All preview state is cleared first, so a failed or empty call leaves no units from
            // an earlier call.
            bool changed = false;
            this.extruded = false;
            this.beveled = false;
            this.extrudeGroupSorted = false;
            this.extrudeUnits.Clear();
            if (modelDesigner.characterCurrent == null || !modelDesigner.characterCurrent.isMeshObject)
            {
                // Returns before any undo key is made when there is no current mesh object.
                return false;
            }
            float amount = Ctrl.nudPtxPairExtrude.Value;

            // These three lists are parallel: index k holds a character, its chosen components and
            // a copy of each component's polygon list for the undo key.
            ArrayList chsWithUndo = new ArrayList();
            ArrayList chsWithUndosComponents = new ArrayList();
            ArrayList chsWithUndosPolys = new ArrayList();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                ArrayList componentsWithUndo = new ArrayList();
                ArrayList polysWithUndos = new ArrayList();
                foreach (Component c in ch.components)
                {
                    if (c.Disabled)
                    {
                        continue;
                    }
                    // For a subdivided component the edit is made on its base mesh.
                    Component cReal = c.Subdivided ? (Component)c.baseMeshComponent : c;
                    bool hasOpenSelected = false;
                    foreach (Edge edge in cReal.ar_Edges)
                    {
                        // Null slots in the edge array are skipped. A component qualifies on its
                        // first selected, visible open edge.
                        if (edge != null && edge.selected && !edge.IsHidden() && Edge.IsOpenEdge(edge))
                        {
                            hasOpenSelected = true;
                            break;
                        }
                    }
                    if (hasOpenSelected)
                    {
                        componentsWithUndo.Add(cReal);
                        polysWithUndos.Add(new ArrayList(cReal.ar_Polys));
                    }
                }
                if (componentsWithUndo.Count > 0)
                {
                    chsWithUndo.Add(ch);
                    chsWithUndosComponents.Add(componentsWithUndo);
                    chsWithUndosPolys.Add(polysWithUndos);
                }
            }
            if (chsWithUndo.Count == 0)
            {
                return false;
            }

            ModelDesigner.UndoRedoManager.UndoRedoFlags undoRedoFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
            if (modelDesigner.IsSymmetryFlagOn)
            {
                undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
            }
            // The key is made before any geometry changes so that RecoverFromTemperaryKey can
            // return the mesh to this state.
            modelDesigner.undoRedoManager.CreateTemperaryChamferEdgeKey(chsWithUndo, chsWithUndosComponents, chsWithUndosPolys, undoRedoFlags);
            try
            {
                // These sums run over every group of every unit, apart from each group's own
                // aveNormal.
                Vector3 sumH = Vector3.Zero, sumV = Vector3.Zero;
                foreach (ArrayList components in chsWithUndosComponents)
                {
                    foreach (Component c in components)
                    {
                        ExtrudeUnit unit = new ExtrudeUnit(this, c);
                        unit.Construct();
                        if (!unit.constructed)
                        {
                            continue;
                        }
                        this.extrudeUnits.Add(unit);
                        foreach (OpenEdgeSelectionGroup oesg in unit.openEdgeSelectionGroups)
                        {
                            foreach (Vector3 v in oesg.normalsH) sumH += v;
                            foreach (Vector3 v in oesg.normalsV) sumV += v;
                        }
                        // The new geometry may leave free slots in the arrays, which the
                        // position record below must not meet.
                        c.TidyUpSubobjectArrays();
                        c.UpdateMesh();
                        // Must follow TidyUpSubobjectArrays and UpdateMesh so the recorded
                        // positions match the final arrays.
                        unit.RecordVertexOriginalPositions();
                    }
                }
                // Shared directions for moving all groups in one direction.
                this.averageNormalH = My3DUtil.NormalizeVector3(sumH);
                this.averageNormalV = My3DUtil.NormalizeVector3(sumV);
                if (this.extrudeUnits.Count > 0)
                {
                    this.extrudeGroupSorted = true;
                    // This is a non-final move with no cursor direction, and it pushes the moved
                    // vertices to the displayed meshes.
                    this.MoveExtrudeGroup(false, amount, Vector3.Zero, true);
                    foreach (ExtrudeUnit unit in this.extrudeUnits)
                    {
                        // The smoothing groups are set using the segment count.
                        unit.SetSmoothingGroup(this.Segment);
                        // the new border becomes the selection, as the polygon extrude keeps its moved polygons
                        foreach (OpenEdgeSelectionGroup oesg in unit.openEdgeSelectionGroups)
                        {
                            foreach (Edge edge in oesg.edges)
                            {
                                edge.selected = false;
                            }
                            foreach (Edge edge in oesg.extrudedEdges)
                            {
                                edge.selected = true;
                            }
                        }
                        // The component's other selections are synced with the new edge selection.
                        unit.component.SynclonizeSelectionByEdges();
                    }
                    changed = true;
                }
                else
                {
                    // When no unit was built, the key is rolled back and the call returns false.
                    modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown only in debugging mode. Either way the units are
                // dropped and the mesh rolled back, and since changed is set last in the try
                // block, the call returns false.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                this.extruded = false;
                this.extrudeGroupSorted = false;
                this.extrudeUnits.Clear();
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
            }
            return changed;
        }

        /// <summary>
        /// Moves every constructed unit by amount (along cursorDir when extruding in the cursor
        /// direction). finalUpdate ends the move on each unit; updateMesh pushes the moved
        /// vertices to the displayed meshes.
        /// </summary>
        protected void MoveExtrudeGroup(bool finalUpdate, float amount, Vector3 cursorDir, bool updateMesh)
        {
            // minDist starts at the largest float and is passed by reference through every unit in
            // turn, so each unit gets the value the previous units left.
            float minDist = float.MaxValue;
            foreach (ExtrudeUnit unit in this.extrudeUnits)
            {
                ReferenceFloat snappingAmount;
                // The snapping amount each unit returns is not used here.
                unit.MoveExtrudeGroup(amount, cursorDir, null, false, out snappingAmount, ref minDist);
                if (updateMesh)
                {
                    unit.UpdateMovedVertices();
                }
                if (finalUpdate)
                {
                    unit.FinalUpdate();
                }
            }
        }
    }
}
