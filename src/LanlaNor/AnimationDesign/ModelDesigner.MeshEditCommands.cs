/*
 * These are designer commands that edit the selected meshes and objects: symmetry, mirror and
 * in-place instances, smoothing and hard edges, capping and bridging borders, flipping, mesh
 * smooth, aligning to what is under the cursor, connecting, welding, density and subdivision
 * flags. Most of them return at once while UIProcessBlocked is set. The undo-tracked edits first
 * collect the meshes and elements to change, and open a temporary undo key only when something was
 * found. They then apply the change, call UpdateMesh on each mesh, confirm the key, flag the
 * selection as changed and redraw every view. New instances are handed in one batch to
 * OnInfoAddRemoveCharacterHolder.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region symmetry

        /// <summary>Works out the mesh symmetry about the X (0), Y (1) or Z (2) axis, as the symmetry tool's "All" does.</summary>
        private void CalculateSymmetryAlongAxis(int axis)
        {
            // The command does nothing while a process blocks user input. The same guard opens
            // most commands below.
            if (UIProcessBlocked)
            {
                return;
            }
            CalculateSymmetryCtrl ctrl = mainForm.vertexModControl.calculateSymmetryCtrl;
            // Exactly one radio button ends up checked for axis 0, 1 or 2. Any other value leaves
            // all three unchecked before calculateAll runs.
            ctrl.rdbSkinSymmetryX.Checked = axis == 0;
            ctrl.rdbSkinSymmetryY.Checked = axis == 1;
            ctrl.rdbSkinSymmetryZ.Checked = axis == 2;
            // calculateAll is a delegate that may be unset. In that case only the views are
            // redrawn.
            if (ctrl.calculateAll != null)
            {
                ctrl.calculateAll();
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// These parameterless wrappers let each axis be bound as its own command: X is 0, Y is 1
        /// and Z is 2.
        /// </summary>
        private void CalculateSymmetry_X() { CalculateSymmetryAlongAxis(0); }
        private void CalculateSymmetry_Y() { CalculateSymmetryAlongAxis(1); }
        private void CalculateSymmetry_Z() { CalculateSymmetryAlongAxis(2); }

        /// <summary>Works out the symmetry of each selected mesh from its selected edges (topologically).</summary>
        private void CalculateSymmetryTopologicallyFromEdge()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            bool any = false;
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList edges = new ArrayList();
                foreach (Edge e in mesh.ar_Edges)
                {
                    // Only edges that are selected and not hidden are collected. A mesh with none
                    // of them is skipped, not cleared.
                    if (e != null && e.selected && !e.IsHidden()) edges.Add(e);
                }
                // A true result from the core for any single mesh is enough to request the
                // symmetry display.
                if (edges.Count > 0 && CalculateSymmetryTopologicallyFromSelectedEdge_Core(mesh, edges, true))
                {
                    any = true;
                }
            }
            if (any)
            {
                // This is set only when at least one mesh succeeded, so a failed attempt leaves
                // the display state unchanged.
                symmetryShowRequired = true;
                graphicWindow.UpdateAllViews();
            }
        }

        #endregion

        #region instances

        /// <summary>Adds an instance of each selected object mirrored across the world plane whose normal is the given axis.</summary>
        private void CreateMirrorInstance(Vector3 mirrorAxis)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList instances = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                // Only mesh characters are mirrored. Each mirror starts from the identity matrix,
                // and a null result is dropped.
                if (!ch.isMeshObject)
                {
                    continue;
                }
                CharacterHolder mirrored = ch.CreateMirrorInstance(Matrix.Identity, mirrorAxis, false);
                if (mirrored != null)
                {
                    instances.Add(mirrored);
                }
            }
            if (instances.Count > 0)
            {
                // All new instances go into one call. Nothing is called when no instance was made.
                this.OnInfoAddRemoveCharacterHolder("Create mirror instance", null, null, instances, null, null, null, null, null, false, true, false);
            }
        }

        /// <summary>
        /// The vector is the mirror plane's normal. For example, (1, 0, 0) mirrors across the YZ
        /// plane.
        /// </summary>
        private void CreateMirrorInstance_X() { CreateMirrorInstance(new Vector3(1, 0, 0)); }
        private void CreateMirrorInstance_Y() { CreateMirrorInstance(new Vector3(0, 1, 0)); }
        private void CreateMirrorInstance_Z() { CreateMirrorInstance(new Vector3(0, 0, 1)); }

        #endregion

        #region edges

        /// <summary>
        /// Sets the smoothing of the selected meshes from their edge angles: the selected edges in
        /// edge mode, every edge otherwise.
        /// </summary>
        private void AutoSmooth()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList edges = new ArrayList();
                foreach (Edge e in mesh.ar_Edges)
                {
                    // Outside edge mode every existing edge is taken, whether selected or not. In
                    // edge mode only the selected ones are taken. For example, in polygon mode a
                    // mesh with 12 edges passes all 12.
                    if (e != null && (currentObjectMode != ObjectMode.edge || e.selected)) edges.Add(e);
                }
                // A mesh with no qualifying edge is not smoothed or updated.
                if (edges.Count > 0)
                {
                    Util.AutoSmooth(mesh, edges);
                    mesh.UpdateMesh();
                }
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Makes the selected edges hard (the smoothing splits along them).</summary>
        private void HardenSelectedEdges()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            foreach (Component mesh in SelectedEditableMeshes())
            {
                // done stops a vertex shared by two selected edges from being hardened twice. For
                // example, a run of 3 connected selected edges touches 4 vertices, which gives 4
                // calls instead of 6.
                Hashtable done = new Hashtable();
                bool changed = false;
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e == null || !e.selected) continue;
                    foreach (BaseVertex v in new BaseVertex[] { BaseEdge.GetVertA(e), BaseEdge.GetVertB(e) })
                    {
                        if (done.ContainsKey(v)) continue;
                        done[v] = true;
                        // Hardening works per vertex, on that vertex's selected edges, so both
                        // ends of every selected edge are visited.
                        BaseVertex.HardenSelectedEdges(v);
                        changed = true;
                    }
                }
                // Only a mesh where at least one vertex was hardened is updated.
                if (changed)
                {
                    mesh.UpdateMesh();
                }
            }
            graphicWindow.UpdateAllViews();
        }

        #endregion
        #region pivots

        /// <summary>Puts the meshes' pivots of the current object on its base matrix (the pivot tool does it).</summary>
        private void AlignMeshPivotToBaseMatrix()
        {
            characterPivotOp.AlignMeshPivotToBaseMatrix();
        }

        #endregion
        #region borders and bridges

        /// <summary>Bridges the selected border edges with one row of polygons.</summary>
        private void BridgeSelectedEdges()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            BridgeSelectedEdgesInternal(false, 0, 0, 0f);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Caps the selected borders with the segment count of the cap hole panel.</summary>
        private void CapHole()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList newEdges;
            // Borders are rebuilt on each selected mesh before CapHoles runs, so the holes are
            // found from the mesh as it is now.
            foreach (Component mesh in SelectedEditableMeshes()) mesh.BuildBorders();
            // The segment count is read from the panel's numeric control and truncated to an int
            // by the cast.
            BorderCapHoleOp.CapHoles(this, (int)mainForm.edgeModControl.borderCapHoleCtrl.nudSegment.Value, null, out newEdges);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Caps the selected borders with a single polygon each, without the options dialog.</summary>
        private void CapHoleDefault()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList newEdges;
            foreach (Component mesh in SelectedEditableMeshes()) mesh.BuildBorders();
            // This does the same as CapHole but with a fixed segment count of 1 and an extra false
            // argument.
            BorderCapHoleOp.CapHoles(this, 1, null, out newEdges, false);
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region instant instance

        /// <summary>Adds an instance of each selected object at the object's own place.</summary>
        private void CreateInstantInstance()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList instances = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                // For an instance, the copy is made from its source, so an instance of an instance
                // still refers to the original. The source must be a mesh.
                CharacterHolder source = ch.isInstance && ch.instanceSourceCharacterHolder != null ? ch.instanceSourceCharacterHolder : ch;
                if (!source.isMeshObject)
                {
                    continue;
                }
                // A null result means no copy was made, and that character is skipped.
                CharacterHolder inst = source.CreateInstance(true);
                if (inst != null)
                {
                    if (ch.isInstance)
                    {
                        // Copying instanceBaseMatrix puts the new instance where the selected
                        // instance sits, not where its source sits. For a non-instance the copy
                        // keeps whatever placement CreateInstance gives it.
                        inst.instanceBaseMatrix = ch.instanceBaseMatrix;
                    }
                    instances.Add(inst);
                }
            }
            if (instances.Count > 0)
            {
                this.OnInfoAddRemoveCharacterHolder("Create instance", null, null, instances, null, null, null, null, null, false, true, false);
            }
        }

        #endregion
        #region flipping and smoothing

        /// <summary>Reverses the facing of the polygons the builder picks in each mesh, as one undo step.</summary>
        private void FlipPolygonsOf(ArrayList meshes, Func<Component, ArrayList> pick, string description)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // comps[i] and polyLists[i] belong together. chs holds each mesh's character once, for
            // the undo key.
            ArrayList chs = new ArrayList(), comps = new ArrayList(), polyLists = new ArrayList();
            foreach (Component mesh in meshes)
            {
                ArrayList polys = pick(mesh);
                // A mesh where pick finds nothing is left out entirely, so it is not recorded in
                // the undo key.
                if (polys.Count == 0) continue;
                comps.Add(mesh);
                polyLists.Add(polys);
                if (!chs.Contains(mesh.characterHolder)) chs.Add(mesh.characterHolder);
            }
            if (comps.Count == 0)
            {
                // With nothing to flip, no undo key is opened at all.
                return;
            }
            // The key is opened before the first flip and confirmed only after the last mesh is
            // done. If it were confirmed earlier, the later meshes would fall outside that undo
            // step.
            undoRedoManager.CreateTemperaryPolygonCreateKey(description, chs, comps, polyLists, null);
            for (int i = 0; i < comps.Count; i++)
            {
                Component mesh = (Component)comps[i];
                // The symmetry box's state is read for each mesh and passed on to the flip.
                Util.FlipPolygons(mesh, (ArrayList)polyLists[i], IsSymmetryFlagOn);
                mesh.UpdateMesh();
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private static ArrayList VisiblePolygonsOf(Component mesh, bool selectedOnly)
        {
            ArrayList polys = new ArrayList();
            foreach (Polygon p in mesh.ar_Polys)
            {
                // Null slots and hidden polygons are never taken. With selectedOnly set, a polygon
                // must also be selected.
                if (p != null && !p.hidden && (!selectedOnly || p.selected)) polys.Add(p);
            }
            return polys;
        }

        /// <summary>Every polygon of the selected objects.</summary>
        private void FlipCharacter()
        {
            FlipPolygonsOf(SelectedEditableMeshes(), delegate (Component m) { return VisiblePolygonsOf(m, false); }, "Flip objects");
        }

        /// <summary>Every polygon of the selected meshes of the current object.</summary>
        private void FlipComponent()
        {
            ArrayList meshes = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                // A mesh is chosen when either it or its subdivision mesh is selected. Selecting
                // the smoothed level therefore still flips the mesh beneath it.
                if (mesh.Selected || (mesh.subdivisionComponent != null && mesh.subdivisionComponent.Selected)) meshes.Add(mesh);
            }
            FlipPolygonsOf(meshes, delegate (Component m) { return VisiblePolygonsOf(m, false); }, "Flip meshes");
        }

        /// <summary>The selected polygons.</summary>
        private void FlipPolygons()
        {
            FlipPolygonsOf(SelectedEditableMeshes(), delegate (Component m) { return VisiblePolygonsOf(m, true); }, "Flip polygons");
        }

        public void cbxFlip_Click(object sender, EventArgs e)
        {
            FlipComponent();
        }

        /// <summary>Subdivides (mesh smooth) the selected meshes of the current object by the given levels.</summary>
        private void MeshSmoothSelectedComponent(int level)
        {
            if (UIProcessBlocked || characterCurrent == null || !characterCurrent.isMeshObject)
            {
                return;
            }
            ArrayList comps = new ArrayList();
            foreach (Component c in characterCurrent.components)
            {
                // Only selected, enabled meshes of the current object are smoothed. Other selected
                // objects are ignored.
                if (c.Selected && !c.Disabled) comps.Add(c);
            }
            if (comps.Count == 0)
            {
                return;
            }
            // The key lists the current object and the chosen meshes, with null polygon lists.
            undoRedoManager.CreateTemperaryPolygonCreateKey("Mesh smooth", new ArrayList { characterCurrent }, comps, null, null);
            bool any = false;
            foreach (Component c in comps)
            {
                Component smoothed = c;
                // The |= keeps track of whether SmoothComponent reported a change for any mesh.
                // One mesh returning false does not cancel the others.
                any |= SubdivideOp.SmoothComponent(ref smoothed, level);
            }
            // When no mesh changed, UnconfirmTemperaryKey withdraws the open key, so the no-op
            // leaves no step behind. Profile data is recomputed only after a real change.
            if (any)
            {
                undoRedoManager.ConfirmTemperaryKey();
                characterCurrent.ComputeProfileData();
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            graphicWindow.UpdateAllViews();
        }

        public void MeshSmoothSelectedComponent1() { MeshSmoothSelectedComponent(1); }
        public void MeshSmoothSelectedComponent2() { MeshSmoothSelectedComponent(2); }

        #endregion
        #region align to what is under the cursor

        /// <summary>
        /// Moves the selected objects onto the object (or, with toMesh, the mesh) under the
        /// cursor: its position, its orientation, or both, as one undo step.
        /// </summary>
        private void AlignToUnderPt(bool toMesh, bool position, bool orientation)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList selected = AllSelectedCharacters;
            if (selected.Count == 0)
            {
                return;
            }
            AbstractGraphicWindow.CursorClerk clerk = graphicWindow.selectedPresentTarget.cursorClerk;
            object snapped;
            // The selected characters are added to the shared snapping exclusion list only for the
            // pick, so the pick cannot land on them. Only the entries added here are removed, in
            // finally. Entries that were already present stay, and the list is restored even if
            // the pick throws.
            ArrayList excluded = TransformManager.excludeSnappingObjects;
            ArrayList added = new ArrayList();
            foreach (CharacterHolder ch in selected)
            {
                if (!excluded.Contains(ch)) { excluded.Add(ch); added.Add(ch); }
            }
            try
            {
                // The two flags before the final null carry !toMesh and toMesh, which choose
                // between object and mesh picking. The hit comes back in snapped.
                GetSnapPoint(false, null, clerk.xCurrent, clerk.yCurrent, false, false, false, false, false, false, false, false, false, !toMesh, toMesh, null, out snapped);
            }
            finally
            {
                foreach (object o in added) excluded.Remove(o);
            }
            Matrix target;
            // The target is either the hit object's base matrix or the hit mesh frame's combined
            // transform after normalizing. A hit of the wrong kind, or no hit, ends the command
            // before any undo key is opened.
            if (!toMesh && snapped is CharacterHolder)
            {
                target = ((BasicVisibleObject)((CharacterHolder)snapped).CharacterObject).BaseMatrix;
            }
            else if (toMesh && snapped is Component)
            {
                target = My3DUtil.NormalizeMatrix(((Component)snapped).frame.CombinedTransformationMatrix);
            }
            else
            {
                return;
            }
            // One key covers every selected character, including those skipped below.
            undoRedoManager.CreateTemperaryCharacterManipulationKey("Align to object under cursor", selected);
            foreach (CharacterHolder ch in selected)
            {
                // The hit object itself and instances are not moved.
                if (ch == snapped || ch.isInstance) continue;
                // The flags passed are "position only" and "orientation only". For example,
                // PosOnly (true, false) passes true, false, while full alignment (true, true)
                // passes false, false.
                ChangeCharacterBaseMatrix(ch, target, position && !orientation, orientation && !position, false);
                ch.ComputeProfileData();
            }
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        public void AlignToUnderPtObject() { AlignToUnderPt(false, true, true); }
        public void AlignToUnderPtObjectPosOnly() { AlignToUnderPt(false, true, false); }
        public void AlignToUnderPtObjectOrientationOnly() { AlignToUnderPt(false, false, true); }
        public void AlignToUnderPtMesh() { AlignToUnderPt(true, true, true); }
        public void AlignToUnderPtMeshPosOnly() { AlignToUnderPt(true, true, false); }
        public void AlignToUnderPtMeshOrientationOnly() { AlignToUnderPt(true, false, true); }

        #endregion
        #region connect vertices

        /// <summary>
        /// Joins the selected vertices that share a polygon with new edges, splitting the
        /// polygon (neighbours in the polygon's order, where no edge joins them yet).
        /// </summary>
        private void ConnectVertices()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList chs = new ArrayList(), meshes = new ArrayList(), pairsOfMeshes = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList pairs = new ArrayList();
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p == null || p.hidden) continue;
                    ArrayList sel = new ArrayList();
                    // The selected vertices are collected in the polygon's own vertex order. A
                    // weight of 1 marks a vertex as selected.
                    foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                    {
                        if (((Vertex)v).weight == 1f) sel.Add(v);
                    }
                    if (sel.Count < 2) continue;
                    // Two selected vertices give one pair. With n above two there are n pairs
                    // going round, the last one joining back to the first. For example, if A, C
                    // and E of a hexagon A to F are selected, the pairs are AC, CE and EA. A pair
                    // already joined by an edge is dropped.
                    int count = sel.Count == 2 ? 1 : sel.Count;
                    for (int i = 0; i < count; i++)
                    {
                        BaseVertex a = (BaseVertex)sel[i], b = (BaseVertex)sel[(i + 1) % sel.Count];
                        if (BaseVertex.GetCommonEdge(a, b) == null) pairs.Add(new BaseVertex[] { a, b });
                    }
                }
                if (pairs.Count > 0)
                {
                    meshes.Add(mesh);
                    pairsOfMeshes.Add(pairs);
                    if (!chs.Contains(mesh.characterHolder)) chs.Add(mesh.characterHolder);
                }
            }
            if (meshes.Count == 0)
            {
                return;
            }
            // Every pair is found before the key is opened, so nothing is recorded when no pair
            // exists.
            undoRedoManager.CreateTemperaryConnectEdgeKey(chs, null, null, null);
            for (int i = 0; i < meshes.Count; i++)
            {
                Component mesh = (Component)meshes[i];
                foreach (BaseVertex[] pair in (ArrayList)pairsOfMeshes[i])
                {
                    // An earlier split may already have joined the pair or separated it.
                    if (BaseVertex.GetCommonEdge(pair[0], pair[1]) == null && Util.OnSamePolygon(pair[0], pair[1]))
                    {
                        Edge created;
                        Util.CreateAnEdgeBtwTwoVertices(mesh, (Vertex)pair[0], (Vertex)pair[1], out created);
                    }
                }
                mesh.UpdateMesh();
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        #endregion
        #region mesh density

        /// <summary>
        /// Shows the density options for the selected meshes (the selected polygons in polygon
        /// mode); its Go runs IncMeshDensityProcess, Accept keeps the result and Cancel undoes it.
        /// </summary>
        private void IncMeshDensity()
        {
            // Nothing opens when no mesh is selected. The form is made once and reused until it is
            // disposed, with IncMeshDensityProcess as its work.
            if (UIProcessBlocked || SelectedEditableMeshes().Count == 0)
            {
                return;
            }
            if (IncMeshDensityForm.frm == null || IncMeshDensityForm.frm.IsDisposed)
            {
                IncMeshDensityForm.frm = new IncMeshDensityForm(graphicWindow, null, new System.Threading.ThreadStart(IncMeshDensityProcess));
            }
            // WorkOnSelectionOnly is set again on every show, so reopening the form in another
            // mode updates it.
            IncMeshDensityForm.frm.WorkOnSelectionOnly = currentObjectMode == ObjectMode.polygon;
            IncMeshDensityForm.frm.Show();
        }

        /// <summary>
        /// Go's side-thread work: triangulates and densifies each selected mesh under one temporary
        /// undo key, which stays open for the form's Accept or Cancel.
        /// </summary>
        private void IncMeshDensityProcess()
        {
            // The two flags bracket the work. KeyCreating is true while it runs, and KeyCreated is
            // set before KeyCreating is cleared.
            IncMeshDensityForm.KeyCreating = true;
            // The list is read once, so the loop edits exactly the meshes the key was created for.
            ArrayList meshes = SelectedEditableMeshes();
            undoRedoManager.CreateTemperary("Increase mesh density", null, meshes);
            foreach (Component mesh in meshes)
            {
                // The densifier splits and flips triangles, so the polygons are triangulated first.
                foreach (Polygon p in VisiblePolygonsOf(mesh, currentObjectMode == ObjectMode.polygon))
                    if (p.ContainedInComponent()) Util.TriangulatPolygon(mesh, p);
                mesh.TidyUpSubobjectArrays();
                // The same polygon-mode test is passed as the last argument.
                Util.IncComponentDesity(mesh, null, false, currentObjectMode == ObjectMode.polygon);
                mesh.UpdateMesh();
                // This runs once per mesh, so a character with three selected meshes recomputes
                // its profile three times.
                mesh.characterHolder.ComputeProfileData();
            }
            IncMeshDensityForm.KeyCreated = true;
            IncMeshDensityForm.KeyCreating = false;
            changeFlags.selectionChanged = true;
        }

        #endregion
        #region subdivision and smoothing flags

        /// <summary>Marks the selected vertices as hard corners of the subdivision surface.</summary>
        private void MarkAsSubdHardCorner()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList chs = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                if (!chs.Contains(mesh.characterHolder)) chs.Add(mesh.characterHolder);
            }
            if (chs.Count == 0)
            {
                return;
            }
            // The key holds each affected character once. The edit loop then reads
            // SelectedEditableMeshes again.
            undoRedoManager.CreateTemperary("Mark as subd hard corner", null, chs);
            foreach (Component mesh in SelectedEditableMeshes())
            {
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    if (v != null && v.weight == 1f)
                    {
                        // Only selected (weight 1) vertices are marked. The mark lives in
                        // ar_VertexGeometryInfos at the vertex's array index, and this command
                        // only sets marks, never clears them.
                        mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].isSubdHardCorner = true;
                    }
                }
                mesh.UpdateMesh();
            }
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Clears the harden and soften marks of the selected edges (of every edge when none is selected).</summary>
        private void ClearEdgeHardenSoftenFlag()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList chs = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                if (!chs.Contains(mesh.characterHolder)) chs.Add(mesh.characterHolder);
            }
            if (chs.Count == 0)
            {
                return;
            }
            undoRedoManager.CreateTemperary("Clear edge harden/soften flags", null, chs);
            foreach (Component mesh in SelectedEditableMeshes())
            {
                // The choice is made per mesh. A mesh with selected edges clears only those, while
                // another selected mesh with no selected edge has every edge cleared.
                bool anySelected = false;
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected) { anySelected = true; break; }
                }
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e == null || (anySelected && !e.selected)) continue;
                    mesh.ar_EdgeModelingAidInfos[e.edgeIndexInArray].hardenFlag = false;
                    mesh.ar_EdgeModelingAidInfos[e.edgeIndexInArray].softenFlag = false;
                }
            }
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        #endregion
        #region border bridge and its spline modifier

        /// <summary>Fills between the selected borders with flat polygons (the border bridge tool's flat bridge).</summary>
        private void BridgeBorders()
        {
            if (UIProcessBlocked)
            {
                return;
            }
            borderBridgeOp.DoFlatBridge();
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Keeps the bridge shaped by the modifier spline.</summary>
        private void FinalizeSplineModifier()
        {
            // Outside spline modify mode this does nothing, not even a redraw. The cancel command
            // below behaves the same way.
            if (borderBridgeOp.IsInSplineModifyMode)
            {
                borderBridgeOp.FinalizeModifier();
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>Drops the bridge shaping by the modifier spline.</summary>
        private void CancelSplineModifier()
        {
            if (borderBridgeOp.IsInSplineModifyMode)
            {
                borderBridgeOp.CancelModifier();
                graphicWindow.UpdateAllViews();
            }
        }

        /// <summary>The HUD line naming the two ways out of spline modify mode; null when not in it.</summary>
        public string GetInSplineModifyModeToolsInfoString()
        {
            if (!borderBridgeOp.IsInSplineModifyMode)
            {
                return null;
            }
            // The line is built from the two menu items' texts, so renaming an item changes the
            // HUD line too.
            return mainForm.mnuFinalizeSplineModifier.Text + "  /  " + mainForm.mnuCancelSplineModifier.Text;
        }

        #endregion
        #region weld

        /// <summary>The all-purpose weld is the vertex weld tool.</summary>
        private void ActivateAllpurposeWeld()
        {
            OpenVertexWeldTool();
        }

        /// <summary>"Weld 2 Loops" with the weld panel's threshold.</summary>
        private void BridgeWeld()
        {
            // If reading the threshold fails, it stays 0, and then only pairs at distance 0 are
            // welded.
            float value = 0f;
            try
            {
                value = mainForm.vertexModControl.vertexWeldCtrl.nCmbxThreshold.Value;
            }
            catch
            {
            }
            BridgeWeldInner(value);
        }

        /// <summary>
        /// Welds two selected edge runs of a mesh vertex by vertex (the second run's vertices onto
        /// the first's), when both have as many vertices; pairs further apart than threshold stay
        /// (NaN: any distance). The second run is turned (and for loops, rotated) to lie closest.
        /// </summary>
        public void BridgeWeldInner(float threshold)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            ArrayList chs = new ArrayList(), meshes = new ArrayList(), pairLists = new ArrayList();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                // The mesh is used only when it has exactly two runs. One or three runs skip it.
                ArrayList runs = CollectAllLoopEdges(mesh, false);
                if (runs.Count != 2) continue;
                bool closedA = IsRunClosed((ArrayList)runs[0]);
                bool closedB = IsRunClosed((ArrayList)runs[1]);
                ArrayList a = LoopEdgesToVertices((ArrayList)runs[0], closedA);
                ArrayList b = LoopEdgesToVertices((ArrayList)runs[1], closedB);
                // Both runs must have the same vertex count, be non-empty, and be either both open
                // or both closed.
                if (a.Count != b.Count || a.Count == 0 || closedA != closedB) continue;
                ArrayList best = null;
                float bestSum = float.MaxValue;
                // Open runs are tried forward and reversed only. Closed runs are also tried from
                // every starting offset. For example, two closed loops of 8 vertices give 2 × 8 =
                // 16 trials, while open runs give 2.
                int shifts = closedA ? b.Count : 1;
                for (int dir = 0; dir < 2; dir++)
                {
                    ArrayList candidate = new ArrayList(b);
                    if (dir == 1) candidate.Reverse();
                    for (int shift = 0; shift < shifts; shift++)
                    {
                        float sum = 0;
                        for (int i = 0; i < a.Count; i++)
                        {
                            // The score is the summed world distance from each a[i] to the
                            // candidate vertex at position i plus shift. The lowest sum wins, and
                            // on a tie the first one found is kept.
                            sum += (BaseVertex.ComputeWorldPosition((BaseVertex)a[i]) - BaseVertex.ComputeWorldPosition((BaseVertex)candidate[(i + shift) % candidate.Count])).Length();
                        }
                        if (sum < bestSum)
                        {
                            bestSum = sum;
                            best = new ArrayList();
                            for (int i = 0; i < a.Count; i++) best.Add(candidate[(i + shift) % candidate.Count]);
                        }
                    }
                }
                ArrayList pairs = new ArrayList();
                for (int i = 0; i < a.Count; i++)
                {
                    float d = (BaseVertex.ComputeWorldPosition((BaseVertex)a[i]) - BaseVertex.ComputeWorldPosition((BaseVertex)best[i])).Length();
                    // Each pair puts the second-run vertex first. For example, with a threshold of
                    // 0.1 and pair distances of 0.05 and 0.2, only the first pair is welded.
                    if (float.IsNaN(threshold) || d <= threshold) pairs.Add(new Vertex[] { (Vertex)best[i], (Vertex)a[i] });
                }
                // A mesh with no pair close enough is dropped before the undo key.
                if (pairs.Count == 0) continue;
                meshes.Add(mesh);
                pairLists.Add(pairs);
                if (!chs.Contains(mesh.characterHolder)) chs.Add(mesh.characterHolder);
            }
            if (meshes.Count == 0)
            {
                return;
            }
            undoRedoManager.CreateTemperaryWeldKey(chs, meshes, null, null);
            for (int i = 0; i < meshes.Count; i++)
            {
                Component mesh = (Component)meshes[i];
                foreach (Vertex[] pair in (ArrayList)pairLists[i])
                {
                    // The symmetry box's state is passed to each weld.
                    Util.Weld2Vertices(pair[0], pair[1], false, false, IsSymmetryFlagOn, true, true, null);
                }
                mesh.UpdateMesh();
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Whether an ordered run of edges comes round to its start.</summary>
        private static bool IsRunClosed(ArrayList run)
        {
            bool closed;
            // RunWorldPoints reports closure through its out value. The points themselves are not
            // needed here.
            RunWorldPoints(run, out closed);
            return closed;
        }

        #endregion
    }
}
