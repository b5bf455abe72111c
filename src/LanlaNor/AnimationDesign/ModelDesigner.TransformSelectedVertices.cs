/*
 * Gathers editing commands that reposition selected vertices, whole characters or the workplane.
 * The vertex commands all go through TransformSelectedVertices. It first collects, for each
 * selected editable character, the base meshes of its enabled components and their selected
 * vertices, and opens a temporary vertex-position undo record. A VertexMapping then builds, per
 * mesh, a function from a world position to a new one, and ApplyVertexMapping writes the results
 * back in local space and refreshes symmetry, normals, subdivision and smoothing groups. Move by
 * last measurement, flatten, and loop relax or tidy differ only in the mapping they supply. The
 * workplane commands build a quarter-turn rotation for the chosen plane and apply it inside a
 * frame taken from the manipulator or a saved transform.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region move by last measurement

        /// <summary>
        /// Moves the selection by the last measured vector (kept by the measure tool), restricted
        /// to the axes given (x, y, z), in the opposite direction with opposite. Objects are moved
        /// in object mode, otherwise the selected vertices (or those of the selected edges or
        /// polygons) of the selected editable meshes.
        /// </summary>
        private void MoveByLastMeasurement(bool x, bool y, bool z, bool opposite, string description)
        {
            // Without a kept measurement, or while the UI is blocked, no move and no undo step is
            // made.
            if (UIProcessBlocked || refLastMeasurement == null)
            {
                return;
            }
            // Axes not asked for are zeroed: a measurement of (2,3,4) with only y and z gives
            // (0,3,4), and with opposite (0,-3,-4).
            Vector3 delta = new Vector3(x ? refLastMeasurement.v.X : 0, y ? refLastMeasurement.v.Y : 0, z ? refLastMeasurement.v.Z : 0);
            if (opposite)
            {
                delta = -delta;
            }
            // A zero result, for example an axis the measurement has no extent on, returns before
            // any undo key is created.
            if (delta == Vector3.Zero)
            {
                return;
            }
            // In object mode whole characters move instead of vertices.
            if (currentObjectMode == ObjectMode.body)
            {
                ArrayList chs = AllSelectedCharacters;
                if (chs.Count == 0)
                {
                    return;
                }
                // The temporary key captures the characters before any change and is confirmed
                // after the loop, so all of them move as one undo step.
                undoRedoManager.CreateTemperaryCharacterManipulationKey(description, chs);
                foreach (CharacterHolder ch in chs)
                {
                    // Multiplying on the right by the translation (SlimDX row-vector convention)
                    // shifts the character in world space, not along its own axes.
                    ch.CharacterObject.BaseMatrix = ch.CharacterObject.BaseMatrix * Matrix.Translation(delta);
                    ch.modified = true;
                }
                undoRedoManager.ConfirmTemperaryKey();
                graphicWindow.UpdateAllViews();
                return;
            }
            // In every other element mode the selected vertices get the same world offset.
            MoveSelectedVertices(delta, description);
        }

        /// <summary>The vertices the current element mode's selection covers in one editable mesh.</summary>
        private ArrayList GetSelectionVertices(Component mesh)
        {
            // found keeps a vertex shared by several selected edges or polygons from being listed,
            // and so mapped, more than once.
            Hashtable found = new Hashtable();
            ArrayList verts = new ArrayList();
            if (currentObjectMode == ObjectMode.edge)
            {
                // Edge mode takes both end vertices of each selected edge.
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && e.selected)
                    {
                        foreach (BaseVertex v in new BaseVertex[] { BaseEdge.GetVertA(e), BaseEdge.GetVertB(e) })
                        {
                            if (!found.ContainsKey(v)) { found[v] = true; verts.Add(v); }
                        }
                    }
                }
            }
            else if (currentObjectMode == ObjectMode.polygon)
            {
                // Polygon mode takes every vertex of each selected polygon.
                foreach (Polygon p in mesh.ar_Polys)
                {
                    if (p != null && p.selected)
                    {
                        foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                        {
                            if (!found.ContainsKey(v)) { found[v] = true; verts.Add(v); }
                        }
                    }
                }
            }
            else
            {
                // In vertex mode a vertex counts only when its weight is exactly 1; any other
                // weight leaves it out.
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    if (v != null && v.weight == 1f)
                    {
                        verts.Add(v);
                    }
                }
            }
            // Vertices come back in the order found, and ApplyVertexMapping moves them in that
            // order.
            return verts;
        }

        /// <summary>Moves the selected vertices of the selected editable meshes by a world vector, as one undo step.</summary>
        private void MoveSelectedVertices(Vector3 delta, string description)
        {
            // The same captured delta is added to every vertex of every mesh, whatever the mesh.
            TransformSelectedVertices(description, delegate (Component mesh, ArrayList verts) { return delegate (BaseVertex v, Vector3 p) { return p + delta; }; });
        }

        /// <summary>Gives, for the selected vertices of one mesh, the function from a world position to its new one.</summary>
        private delegate Func<BaseVertex, Vector3, Vector3> VertexMapping(Component mesh, ArrayList verts);

        /// <summary>Moves the selected vertices of the selected editable meshes through a mapping of world positions, as one undo step (returned; null when nothing moved).</summary>
        private UndoRedoManager.Record TransformSelectedVertices(string description, VertexMapping mapping)
        {
            // The default form confirms the move as an undo step of its own.
            return TransformSelectedVertices(description, mapping, true);
        }

        /// <summary>As above; with newUndoStep false the move joins the last undo step, which keeps the state from before both.</summary>
        private UndoRedoManager.Record TransformSelectedVertices(string description, VertexMapping mapping, bool newUndoStep)
        {
            // Three parallel lists: chs[i] goes with comsOfChs[i] (its meshes) and vertsOfChs[i]
            // (one vertex list per mesh, in the same order), the shape the undo record is built
            // from.
            ArrayList chs = new ArrayList(), comsOfChs = new ArrayList(), vertsOfChs = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
            {
                ArrayList coms = new ArrayList(), vertsOfComs = new ArrayList();
                foreach (Component component in ch.components)
                {
                    // Disabled components are neither moved nor recorded.
                    if (component.Disabled)
                    {
                        continue;
                    }
                    // A subdivided component is edited through its base mesh; ApplyVertexMapping
                    // then rebuilds the subdivision from it.
                    Component mesh = component.Subdivided ? component.baseMeshComponent : component;
                    ArrayList verts = GetSelectionVertices(mesh);
                    // Meshes with nothing selected, and characters left with no such mesh, are
                    // dropped, so the record holds only what moves.
                    if (verts.Count > 0)
                    {
                        coms.Add(mesh);
                        vertsOfComs.Add(verts);
                    }
                }
                if (coms.Count > 0)
                {
                    chs.Add(ch);
                    comsOfChs.Add(coms);
                    vertsOfChs.Add(vertsOfComs);
                }
            }
            // With nothing selected anywhere, no undo key is created and null is returned.
            if (chs.Count == 0)
            {
                return null;
            }
            // The record captures the vertex positions before anything moves.
            UndoRedoManager.Record record = undoRedoManager.CreateTemperaryVertexPositionRecord(description, chs, comsOfChs, null, vertsOfChs, false);
            try
            {
                for (int i = 0; i < chs.Count; i++)
                {
                    ArrayList coms = (ArrayList)comsOfChs[i];
                    ArrayList vertsOfComs = (ArrayList)vertsOfChs[i];
                    for (int j = 0; j < coms.Count; j++)
                    {
                        Component mesh = (Component)coms[j];
                        ArrayList verts = (ArrayList)vertsOfComs[j];
                        // The mapping is built for a mesh before any of its vertices move, so
                        // per-mesh values it works out (flatten's centre and normal, loop
                        // positions) come from the unmoved mesh.
                        ApplyVertexMapping(mesh, verts, mapping(mesh, verts));
                    }
                    ((CharacterHolder)chs[i]).ComputeProfileData();
                }
                // Without a new undo step the temporary key is dropped instead of confirmed; the
                // record is still returned to the caller.
                if (newUndoStep)
                {
                    undoRedoManager.ConfirmTemperaryKey();
                }
                else
                {
                    undoRedoManager.ClearTemporaryKey();
                }
            }
            catch (Exception ex)
            {
                // The exception text is shown only when debugging is on; otherwise the failure is
                // silent.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(ex.ToString());
                }
                // Positions are restored from the temporary key, and null tells the caller nothing
                // moved.
                undoRedoManager.RecoverFromTemperaryKey();
                record = null;
            }
            // These run on success and on failure alike.
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
            return record;
        }

        /// <summary>Moves the given vertices of one mesh to the world positions map gives them, mirrors following, and updates the mesh (its subdivision too).</summary>
        private void ApplyVertexMapping(Component mesh, ArrayList verts, Func<BaseVertex, Vector3, Vector3> map)
        {
            // The smoothing-group record taken here is reapplied and cleared only after the
            // normals are rebuilt below, so the two calls must stay in that order.
            BaseComponent.RecordVertexSmoothGroupInfoRecord(mesh);
            // Mappings work in world space, but positions are stored in the mesh's local space.
            // For a frame that only translates by (10,0,0), world (12,1,0) is stored as (2,1,0).
            Matrix toLocal = Matrix.Invert(mesh.frame.CombinedTransformationMatrix);
            foreach (BaseVertex v in verts)
            {
                // The mapping receives the vertex and its current world position.
                Vector3 world = map(v, BaseVertex.ComputeWorldPosition(v));
                mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(world, toLocal);
                // With symmetry on and a mesh that has a symmetry axis, the mirrored partner takes
                // the matching position.
                if (IsSymmetryFlagOn && mesh.symmetryAxis > -1)
                {
                    Util.UpdateSymmetricalVertexPosition(v, mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX);
                }
            }
            // Normals are rebuilt only for the vertices the move touches.
            ArrayList normalAffectedVerts = Component.GetNormalAffectedVerts(mesh, verts);
            // With a subdivision the subdivided mesh is rebuilt from the moved base; otherwise the
            // base mesh updates itself.
            if (mesh.subdivisionComponent != null)
            {
                Component.UpdateSubdivisionComponentAfterBaseComponentTransformedAndClearNormalCustomizedFlag(mesh, normalAffectedVerts, IsSymmetryFlagOn);
            }
            else
            {
                mesh.UpdateAfterDeformingAndClearNormalCustomizedFlag(normalAffectedVerts);
            }
            BaseComponent.ApplyVertexSmoothGroupInfoRecord(mesh, false);
            BaseComponent.ClearVertexSmoothGroupInfoRecord(mesh);
        }

        /// <summary>
        /// Public commands: the flags pick the axes and direction, and each opposite-direction
        /// variant shares the undo description of its forward form.
        /// </summary>
        public void MoveByLastMeasurement() { MoveByLastMeasurement(true, true, true, false, "Move By Last Measurement"); }
        public void MoveByLastMeasurementX() { MoveByLastMeasurement(true, false, false, false, "Move By Last Measurement X"); }
        public void MoveByLastMeasurementY() { MoveByLastMeasurement(false, true, false, false, "Move By Last Measurement Y"); }
        public void MoveByLastMeasurementZ() { MoveByLastMeasurement(false, false, true, false, "Move By Last Measurement Z"); }
        public void MoveByLastMeasurementXY() { MoveByLastMeasurement(true, true, false, false, "Move By Last Measurement XY"); }
        public void MoveByLastMeasurementYZ() { MoveByLastMeasurement(false, true, true, false, "Move By Last Measurement YZ"); }
        public void MoveByLastMeasurementZX() { MoveByLastMeasurement(true, false, true, false, "Move By Last Measurement ZX"); }
        public void MoveByLastMeasurementOppositeDirection() { MoveByLastMeasurement(true, true, true, true, "Move By Last Measurement"); }
        public void MoveByLastMeasurementXOppositeDirection() { MoveByLastMeasurement(true, false, false, true, "Move By Last Measurement X"); }
        public void MoveByLastMeasurementYOppositeDirection() { MoveByLastMeasurement(false, true, false, true, "Move By Last Measurement Y"); }
        public void MoveByLastMeasurementZOppositeDirection() { MoveByLastMeasurement(false, false, true, true, "Move By Last Measurement Z"); }
        public void MoveByLastMeasurementXYOppositeDirection() { MoveByLastMeasurement(true, true, false, true, "Move By Last Measurement XY"); }
        public void MoveByLastMeasurementYZOppositeDirection() { MoveByLastMeasurement(false, true, true, true, "Move By Last Measurement YZ"); }
        public void MoveByLastMeasurementZXOppositeDirection() { MoveByLastMeasurement(true, false, true, true, "Move By Last Measurement ZX"); }

        #endregion

        #region workplane from transforms

        /// <summary>
        /// Shows the workplane on a plane of the frame mat: axisIndex 0 its YZ plane, 1 its ZX
        /// plane, 2 its XY plane (the rotations AlignWorkPlaneToWorld uses, put into the frame).
        /// </summary>
        private void AlignWorkPlaneToFrame(Matrix mat, int axisIndex, string description)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // For 0, the first two rows become (0,-1,0) and (1,0,0), a quarter turn about Z. For
            // 2, rows two and three become (0,0,1) and (0,-1,0), a quarter turn about X. Axis 1,
            // or any other value, keeps the identity.
            Matrix r = Matrix.Identity;
            if (axisIndex == 0)
            {
                r.M21 = 1; r.M22 = 0; r.M23 = 0;
                r.M11 = 0; r.M12 = -1; r.M13 = 0;
            }
            else if (axisIndex == 2)
            {
                r.M21 = 0; r.M22 = 0; r.M23 = 1;
                r.M31 = 0; r.M32 = -1; r.M33 = 0;
            }
            undoRedoManager.CreateTemproraryWorkplaneKey(description);
            // r comes first, so the turn is taken about the frame's own axes, and the frame is
            // passed through My3DUtil.NormalizeMatrix before use.
            graphicWindow.workPlane.AssignMatrix(r * My3DUtil.NormalizeMatrix(mat));
            graphicWindow.workPlane.matrixChanged = true;
            undoRedoManager.ConfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        private void AlignWorkPlaneToSavedTransform(int axisIndex, string description)
        {
            // Without a saved transform nothing happens.
            if (transformManager.matTransformSaved != null)
            {
                AlignWorkPlaneToFrame(transformManager.matTransformSaved.matrix, axisIndex, description);
            }
        }

        public void AlignWorkPlaneToSavedTransformYZ() { AlignWorkPlaneToSavedTransform(0, "Align workplane to saved transform YZ"); }
        public void AlignWorkPlaneToSavedTransformZX() { AlignWorkPlaneToSavedTransform(1, "Align workplane to saved transform ZX"); }
        public void AlignWorkPlaneToSavedTransformXY() { AlignWorkPlaneToSavedTransform(2, "Align workplane to saved transform XY"); }
        public void AlignWorkPlaneToCurrentTransformYZ() { AlignWorkPlaneToFrame(transformManager.MatTransform, 0, "Align workplane to current transform YZ"); }
        public void AlignWorkPlaneToCurrentTransformZX() { AlignWorkPlaneToFrame(transformManager.MatTransform, 1, "Align workplane to current transform ZX"); }
        public void AlignWorkPlaneToCurrentTransformXY() { AlignWorkPlaneToFrame(transformManager.MatTransform, 2, "Align workplane to current transform XY"); }

        /// <summary>Puts the workplane at the selection, in the frame the manipulator takes from it.</summary>
        public void AlignWorkPlaneToSelection()
        {
            // Selections and the transform are rebuilt first so MatTransform reflects the current
            // selection. Axis 1 keeps the identity turn, so the workplane takes the frame as it
            // is.
            transformManager.BuildSelectionsAndTransformatrix();
            AlignWorkPlaneToFrame(transformManager.MatTransform, 1, "Align workplane to selection");
        }

        /// <summary>Gives the workplane the manipulator's frame as its free space (all of it, or its position or orientation only).</summary>
        private void AssignWorkplaneOffsetMatrix(bool positionOnly, bool orientationOnly)
        {
            // The normalised manipulator frame is passed on with both flags, all within one
            // workplane undo step.
            undoRedoManager.CreateTemproraryWorkplaneKey("Assign workplane free space");
            graphicWindow.workPlane.AssignOffsetMatrix(My3DUtil.NormalizeMatrix(transformManager.MatTransform), positionOnly, orientationOnly);
            undoRedoManager.ConfirmTemperaryKey();
        }

        public void AssignWorkplaneOffsetMatrix() { AssignWorkplaneOffsetMatrix(false, false); }
        public void AssignWorkplaneOffsetMatrixPositionOnly() { AssignWorkplaneOffsetMatrix(true, false); }
        public void AssignWorkplaneOffsetMatrixOrientationOnly() { AssignWorkplaneOffsetMatrix(false, true); }

        #endregion
        #region flatten

        /// <summary>
        /// Moves the selected vertices of each mesh onto one plane: through their centre, facing
        /// the average normal of the polygons they cover wholly (of all polygons around them when
        /// they cover none).
        /// </summary>
        private void FlattenSubobjectSelection()
        {
            // Flattening works only on vertices, edges or polygons, not on whole objects.
            if (UIProcessBlocked || currentObjectMode == ObjectMode.body)
            {
                return;
            }
            TransformSelectedVertices("Flatten", delegate (Component mesh, ArrayList verts)
            {
                // The centre is the plain average of the world positions; Math.Max keeps an empty
                // list from dividing by zero.
                Vector3 center = Vector3.Zero;
                foreach (BaseVertex v in verts)
                {
                    center += BaseVertex.ComputeWorldPosition(v);
                }
                center /= Math.Max(1, verts.Count);
                Vector3 normal = GetSelectionNormal(mesh, verts);
                // Each point loses its offset from the centre along the normal. With normal
                // (0,0,1) and centre z 2, (1,1,5) becomes (1,1,2); a zero normal leaves points
                // unchanged.
                return delegate (BaseVertex v, Vector3 p) { return p - normal * Vector3.Dot(p - center, normal); };
            });
        }

        /// <summary>
        /// The unit world normal of the given vertices of a mesh: the average normal of the polygons
        /// they cover wholly (of all polygons around them when they cover none); zero when there are none.
        /// </summary>
        internal static Vector3 GetSelectionNormal(Component mesh, ArrayList verts)
        {
            // normal sums only the polygons lying wholly in the selection; normalAround sums every
            // polygon touching it.
            Vector3 normal = Vector3.Zero;
            Vector3 normalAround = Vector3.Zero;
            // polys keeps a polygon reached from several vertices from being counted twice.
            Hashtable polys = new Hashtable();
            foreach (BaseVertex v in verts)
            {
                foreach (BasePolygon p in BaseVertex.GetAllPolysFromEdges(v))
                {
                    if (!polys.ContainsKey(p))
                    {
                        polys[p] = true;
                        normalAround += BasePolygon.GetPolygonNormalBaseOnArea(p);
                        // A polygon counts as covered only when every one of its vertices is in
                        // verts.
                        if (Array.TrueForAll(BasePolygon.GetVertexArray(p), verts.Contains))
                            normal += BasePolygon.GetPolygonNormalBaseOnArea(p);
                    }
                }
            }
            // Falls back to the surrounding polygons when no polygon is wholly covered.
            if (normal.LengthSquared() == 0f) normal = normalAround;
            // TransformNormal ignores the frame's translation, so only its rotation and scale
            // carry the sum into world space before normalising.
            return My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, mesh.frame.CombinedTransformationMatrix));
        }

        #endregion
        #region loop relax and tidy

        /// <summary>
        /// New world positions for the inner vertices of each selected loop run: relaxing moves
        /// each toward (or, with snapToMiddle, onto) the middle of its two loop neighbours; tidying
        /// spaces the vertices evenly along the run. The custom option repeats the pass ten times.
        /// </summary>
        private Hashtable ComputeLoopAdjustedPositions(Component mesh, bool tidy, bool snapToMiddle, bool custom)
        {
            // result maps vertex to new world position; vertices absent from it keep their
            // position in AdjustLoops.
            Hashtable result = new Hashtable();
            foreach (ArrayList run in CollectAllLoopEdges(mesh, false))
            {
                bool closed;
                ArrayList verts = new ArrayList();
                // points and the vertex list are used in parallel: verts[i] sits at points[i].
                ArrayList points = RunWorldPoints(run, out closed);
                foreach (BaseVertex v in LoopEdgesToVertices(run, closed)) verts.Add(v);
                int n = points.Count;
                // With fewer than three points there is no inner vertex to move.
                if (n < 3)
                {
                    continue;
                }
                Vector3[] pos = (Vector3[])points.ToArray(typeof(Vector3));
                // The custom option runs ten passes; every other combination runs one.
                int passes = custom ? 10 : 1;
                for (int pass = 0; pass < passes; pass++)
                {
                    // Tidy respaces first, and then snaps to midpoints only when snapToMiddle is
                    // set.
                    if (tidy)
                    {
                        pos = EvenlySpaced(pos, closed);
                    }
                    // next starts as a copy, so each pass reads only the previous pass's
                    // positions, and the ends of an open run keep theirs.
                    Vector3[] next = (Vector3[])pos.Clone();
                    for (int i = 0; i < n; i++)
                    {
                        if (!closed && (i == 0 || i == n - 1)) continue;
                        // Neighbours wrap around for a closed run: with n 5, point 0 averages
                        // points 4 and 1.
                        Vector3 mid = (pos[(i - 1 + n) % n] + pos[(i + 1) % n]) * 0.5f;
                        // Tidy without snapToMiddle keeps the even spacing. For (0,0,0), (1,2,0),
                        // (2,0,0) open, the middle point's midpoint is (1,0,0): relax moves it
                        // halfway, to (1,1,0), and snapToMiddle puts it there.
                        if (!tidy || snapToMiddle)
                        {
                            next[i] = snapToMiddle ? mid : Vector3.Lerp(pos[i], mid, 0.5f);
                        }
                    }
                    pos = next;
                }
                // All n vertices are written, including ends that did not move.
                for (int i = 0; i < n; i++)
                {
                    result[verts[i]] = pos[i];
                }
            }
            return result;
        }

        /// <summary>Points moved along their polyline so they lie at equal distances (ends kept for an open one).</summary>
        private static Vector3[] EvenlySpaced(Vector3[] pts, bool closed)
        {
            // acc[i] is the length along the polyline up to point i; a closed run adds the segment
            // back to point 0.
            int n = pts.Length;
            int segs = closed ? n : n - 1;
            float[] acc = new float[segs + 1];
            for (int i = 0; i < segs; i++)
            {
                acc[i + 1] = acc[i] + (pts[(i + 1) % n] - pts[i]).Length();
            }
            float total = acc[segs];
            Vector3[] result = (Vector3[])pts.Clone();
            // When all points coincide, the copy comes back unchanged.
            if (total <= 0)
            {
                return result;
            }
            int count = closed ? n : n - 1;
            // Point 0 always keeps its place. For an open run the last point is kept too; a closed
            // run respaces the rest along the whole loop.
            for (int k = 1; k < (closed ? n : n - 1); k++)
            {
                // Target length from the start. For open lengths 1 and 3 (acc 0,1,4), k 1 gives d
                // 2, found in segment 1 at t (2-1)/3, one third.
                float d = total * k / count;
                int s = 0;
                while (s < segs - 1 && acc[s + 1] < d) s++;
                float len = acc[s + 1] - acc[s];
                // A zero-length segment gives t 0, which avoids dividing by zero.
                float t = len > 0 ? (d - acc[s]) / len : 0;
                result[k] = Vector3.Lerp(pts[s], pts[(s + 1) % n], t);
            }
            return result;
        }

        private void AdjustLoops(bool tidy, bool snapToMiddle, bool custom, string description)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            // Loop positions are worked out per mesh from all its runs, but only vertices both
            // selected and present in newPos move.
            TransformSelectedVertices(description, delegate (Component mesh, ArrayList verts)
            {
                Hashtable newPos = ComputeLoopAdjustedPositions(mesh, tidy, snapToMiddle, custom);
                return delegate (BaseVertex v, Vector3 p) { return newPos.ContainsKey(v) ? (Vector3)newPos[v] : p; };
            });
        }

        /// <summary>
        /// Relax moves halfway, MidPos snaps to midpoints, and Custom snaps over ten passes; the
        /// tidy variants space evenly, MidPosition then snaps, and Advanced does both over ten
        /// passes.
        /// </summary>
        private void LoopRelax() { AdjustLoops(false, false, false, "Loop Relax"); }
        private void LoopRelax_MidPos() { AdjustLoops(false, true, false, "Loop Relax"); }
        private void LoopRelax_Custom() { AdjustLoops(false, true, true, "Loop Relax"); }
        private void LoopTidyStandard() { AdjustLoops(true, false, false, "Loop Tidy"); }
        private void LoopTidyMidPosition() { AdjustLoops(true, true, false, "Loop Tidy"); }
        private void LoopTidyAdvanced() { AdjustLoops(true, true, true, "Loop Tidy"); }

        #endregion
    }
}
