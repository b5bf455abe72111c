/*
 * Implements the UV editor's geometry commands: mirroring one vertex onto its partner, flipping,
 * aligning, relaxing, even spacing, straightening, gridifying, snapping, island rotation and U
 * shift, and brush strokes. Most commands first return if the designer's UI is blocked, then
 * gather the unlocked vertices they may move, which are usually the selected ones. Before writing
 * any vagu/vagv value they open an undo key with CreateTemperaryUVMoveKey and commit it with
 * ConfirmUVMoveKey. They finish with FullRender and UpdateMeshUVMappings so the new UVs are
 * redrawn and written back to the mesh. Several commands use the shared generalFlag on vertices or
 * faces as a scratch mark to intersect a selection with an island. Unfold, pack, project and
 * relax-from-existing are passed straight to the owning operation.
 */
#define TRACE
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
	// The UVUnwrapOp class - inherits from BaseModelingOperation
	public partial class UVUnwrapOp : BaseModelingOperation
	{
        #region SHOW THE UV FORM, private methods

        private partial class UVUnwrapFormDerived : UVUnwrapForm
		{
            // Implement UVUnwrapForm methods

            #region UVUnwrapForm concrete overrides and user methods

            protected override void DoSymmetry(object objA, object objB)
            {
                // The undo key is opened before anything is touched, so the catch block below can
                // restore the earlier state with RecoverFromTemperaryKey if any step throws.
                CreateTemperaryUVMoveKey("Symmetry UV vertex", true);
                try
                {
                    UVVertex vertA = (UVVertex)objA;
                    UVVertex vertB = (UVVertex)objB;
                    // A locked partner keeps its coordinates, but it is still passed to the
                    // symmetry checker below.
                    if (!vertB.locked)
                    {
                        // With Alt held the partner copies U; otherwise U is negated, mirroring
                        // across U = 0. For example, vertA at (0.3, 0.6) gives vertB (-0.3, 0.6)
                        // normally and (0.3, 0.6) with Alt.
                        if (Key_Alt_Down)
                        {
                            vertB.vagu = vertA.vagu;
                        }
                        else
                        {
                            vertB.vagu = -vertA.vagu;
                        }
                        vertB.vagv = vertA.vagv;
                    }
                    // Only when a checker exists and reports symmetry as possible is the new pair
                    // also spread to the other vertices it links.
                    if (symmetryChecker != null && symmetryChecker.symmetryPossible)
                    {
                        // AddVertex returns a table that maps each vertex to its mirror partner,
                        // or null when nothing new is found; every pair is then given the same U/V
                        // rule as the pair above.
                        Hashtable newSymmetry = symmetryChecker.AddVertex(vertA, vertB);
                        if (newSymmetry != null)
                        {
                            foreach (UVVertex vert in newSymmetry.Keys)
                            {
                                UVVertex key = (UVVertex)newSymmetry[vert];
                                // Self-paired entries, unselectable partners and locked partners
                                // are skipped, so only free vertices on the other side move.
                                if (vert != key && key.selectable && !key.locked)
                                {
                                    if (Key_Alt_Down)
                                    {
                                        key.vagu = vert.vagu;
                                    }
                                    else
                                    {
                                        key.vagu = -vert.vagu;
                                    }
                                    key.vagv = vert.vagv;
                                }
                            }
                            // The checker is rebuilt after every successful addition, so the next
                            // DoSymmetry call works from the new pairing.
                            CreateSymmetryChecker();
                        }
                    }
                    // The key is committed only if every step above finished without an exception.
                    ConfirmUVMoveKey();
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }

                    operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                // Rendering and the mesh update run on both the success and the failure path, so
                // the view shows either the new or the restored UVs.
                FullRender();
                UpdateMeshUVMappings();

            }

            /// <summary>
            /// Mirrors the unlocked selected vertices across a line through a pivot, after the user
            /// picks the pivot in a dialog; vertical flips V, otherwise U is flipped. At least two
            /// unlocked vertices are needed.
            /// </summary>
            protected override void Flip(bool vertical)
            {
                // Returns at once while the designer is blocked, so a flip never runs during
                // another UI process.
                if (operation.modelDesigner.UIProcessBlocked) return;

                ArrayList selectedVertices = new ArrayList();
                // Locked vertices are left out of the set, so they neither move nor take part in
                // the pivot.
                foreach (UVVertex vert in selectedUVVerticesInternal)
                {
                    if (!vert.locked)
                    {
                        selectedVertices.Add(vert);
                    }
                }

                if (selectedVertices.Count > 1)
                {
                    bool extraOption = true;

                    // The dialog only supplies pivot options; cancelling it leaves the UVs and the
                    // undo history untouched.
                    UVFlipOption optionForm = new UVFlipOption(operation.modelDesigner.graphicWindow, null);

                    if (operation.modelDesigner.graphicWindow.ShowDialog(optionForm) == DialogResult.OK)
                    {
                        // not used anymore
                        bool massCenter = optionForm.UseMassCenter;
                        bool upper = optionForm.UseMinValue;
                        bool lower = optionForm.UseMaxValue;

                        // The undo key is created and confirmed before any coordinate changes.
                        CreateTemperaryUVMoveKey("Flip UV vertex", false);
                        ConfirmUVMoveKey();

                        // logic
                        SlimDX.Vector3 flipCenter = SlimDX.Vector3.Zero;
                        int centerCount = 0;
                        float minU = float.MaxValue;
                        float minV = float.MaxValue;
                        float maxU = float.MinValue;
                        float maxV = float.MinValue;

                        // A single pass gathers the sum for the mean and the min/max bounds on
                        // both axes. The count is at least two here, so the division below cannot
                        // be by zero.
                        foreach (UVVertex vert in selectedVertices)
                        {
                            centerCount++;
                            flipCenter += new SlimDX.Vector3(vert.vagu, vert.vagv, 0);

                            if (minU > vert.vagu) minU = vert.vagu;
                            if (minV > vert.vagv) minV = vert.vagv;
                            if (maxU < vert.vagu) maxU = vert.vagu;
                            if (maxV < vert.vagv) maxV = vert.vagv;
                        }
                        flipCenter = flipCenter * (1.0f / centerCount);

                        if (extraOption)
                        {
                            // The min option puts the pivot on the lowest value of the flipped
                            // axis and the max option on the highest; with neither, the mean is
                            // kept. For example, V values 0.2, 0.4 and 0.9 give a mean pivot of
                            // 0.5, a min pivot of 0.2 and a max pivot of 0.9.
                            if (upper)
                            {
                                if (vertical)
                                    flipCenter.Y = minV;
                                else
                                    flipCenter.X = minU;
                            }
                            else if (lower)
                            {
                                if (vertical)
                                    flipCenter.Y = maxV;
                                else
                                    flipCenter.X = maxU;
                            }
                        }

                        // Each vertex is moved by the inverse translation so the pivot sits at the
                        // origin, one axis is negated, and it is moved back. With the mean pivot
                        // 0.5, V values 0.2, 0.4, 0.9 become 0.8, 0.6, 0.1; with the min pivot 0.2
                        // they become 0.2, 0.0, -0.5.
                        SlimDX.Matrix mat = SlimDX.Matrix.Translation(flipCenter);
                        SlimDX.Matrix matInv = SlimDX.Matrix.Invert(mat);

                        foreach (UVVertex vert in selectedVertices)
                        {
                            SlimDX.Vector3 v = new SlimDX.Vector3(vert.vagu, vert.vagv, 0);
                            v = SlimDX.Vector3.TransformCoordinate(v, matInv);

                            if (vertical)
                                v.Y = -v.Y;
                            else
                                v.X = -v.X;

                            v = SlimDX.Vector3.TransformCoordinate(v, mat);

                            vert.vagu = v.X;
                            vert.vagv = v.Y;
                        }

                        // drawing
                        FullRender();
                        UpdateMeshUVMappings();
                    }
                }
            }

            /// <summary>
            /// Mirrors the V coordinate of every unlocked selected vertex across V = 0.5, the
            /// middle of the unit tile, with no dialog.
            /// </summary>
            public override void FlipV()
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                int count = 0;
                // The loop stops at the first unlocked vertex, so count ends as 0 or 1 and only
                // tells whether there is anything to flip.
                foreach (UVVertex vert in selectedUVVerticesInternal)
                {
                    if (!vert.locked)
                    {
                        count++;
                        if (count > 0) break;
                    }
                }

                if (count > 0)
                {
                    CreateTemperaryUVMoveKey("Flip UV vertex V", false);
                    ConfirmUVMoveKey();

                    // logic
                    SlimDX.Vector3 flipCenter = SlimDX.Vector3.Zero;
                    
                    int centerCount = 0;

                    foreach (UVVertex vert in selectedUVVerticesInternal)
                    {
                        if (!vert.locked)
                        {
                            centerCount++;
                            flipCenter += new SlimDX.Vector3(vert.vagu, vert.vagv, 0);
                        }
                    }

                    if (centerCount > 0)
                    {
                        flipCenter = flipCenter * (1.0f / centerCount);

                        foreach (UVVertex vert in selectedUVVerticesInternal)
                        {
                            if (!vert.locked)
                            {
                                // V becomes 1 - V, so 0.2 becomes 0.8 and 1.3, outside the tile,
                                // becomes -0.3.
                                vert.vagv = 1.0f - vert.vagv;
                            }
                        }
                    }

                    // drawing
                    FullRender();
                    UpdateMeshUVMappings();
                }
            }


            /// <summary>
            /// Same as FlipV but on U: each unlocked selected vertex gets U = 1 - U, mirroring
            /// across U = 0.5.
            /// </summary>
            public override void FlipU()
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                int count = 0;
                // As in FlipV, this loop only checks that at least one unlocked vertex is
                // selected.
                foreach (UVVertex vert in selectedUVVerticesInternal)
                {
                    if (!vert.locked)
                    {
                        count++;
                        if (count > 0) break;
                    }
                }

                if (count > 0)
                {
                    CreateTemperaryUVMoveKey("Flip UV vertex U", false);
                    ConfirmUVMoveKey();

                    // logic
                    SlimDX.Vector3 flipCenter = SlimDX.Vector3.Zero;

                    int centerCount = 0;

                    foreach (UVVertex vert in selectedUVVerticesInternal)
                    {
                        if (!vert.locked)
                        {
                            centerCount++;
                            flipCenter += new SlimDX.Vector3(vert.vagu, vert.vagv, 0);
                        }
                    }
                    if (centerCount > 0)
                    {
                        flipCenter = flipCenter * (1.0f / centerCount);

                        foreach (UVVertex vert in selectedUVVerticesInternal)
                        {
                            if (!vert.locked)
                            {
                                // For example, U 0.25 becomes 0.75, and U 1.0 becomes 0.0.
                                vert.vagu = 1.0f - vert.vagu;
                            }
                        }
                    }

                    // drawing
                    FullRender();
                    UpdateMeshUVMappings();
                }
            }
            /// <summary>
            /// Routes a relax request by its numeric type: 0 calls RelaxEdgeAngle with true, 1
            /// calls RelaxEdgeAngle with false, 2 calls RelaxFaceAngle and 3 calls RelaxCenter.
            /// Each gets the loop count and the weight.
            /// </summary>
            protected override void Relax(int relaxType, int loop, float relaxWeight)
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                // 0 - edge length
                // 1 - edge angle 
                // 2 - faceangle
                // 3 - center

                if (HasContents)
                {
                    if (relaxType == 0)
                    {
                        RelaxEdgeAngle(loop, relaxWeight, true);
                    }
                    else if (relaxType == 1)
                    {
                        RelaxEdgeAngle(loop, relaxWeight, false);
                    }
                    else if (relaxType == 2)
                    {
                        RelaxFaceAngle(loop, relaxWeight);
                    }
                    else if (relaxType == 3)
                    {
                        RelaxCenter(loop, relaxWeight);
                    }
                    // The mesh mappings are refreshed for any type once there are contents,
                    // including a type outside 0 to 3 that relaxes nothing.
                    UpdateMeshUVMappings();
                }
            }

            /// <summary>
            /// Sets one axis of a group of vertices to that group's mean. In edge mode each
            /// selected edge loop is aligned on its own; in other modes all unlocked selected
            /// vertices form one group.
            /// </summary>
            public override void AlignUV(bool onU)
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                // special function for edge level only

                if (objectMode == ObjectMode.edge)
                {
                    // Loops are gathered from every island first, so the mode can show a message
                    // and stop before any undo key exists.
                    ArrayList loops = new ArrayList();
                    foreach (UVIsland island in uvIslands)
                    {
                        ArrayList aclock;
                        ArrayList unselected;
                        foreach (ArrayList edges in island.GetSelectedEdgeLoops(false, false, out aclock, out unselected))
                        {
                            loops.Add(edges);
                        }
                    }
                    if (loops.Count == 0)
                    {
                        ((AnimationDesignGraphicWindow)this.graphicWindow).myMessageBox.Show("AlignUV operation works with selected edges only in edge mode.", "",
                                 MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                    // One undo key covers the alignment of every loop.
                    CreateTemperaryUVMoveKey(onU ? "Allign U" : "Allign V", true);
                    ConfirmUVMoveKey();
                    foreach (ArrayList list in loops)
                    {
                        SlimDX.Vector3 center = SlimDX.Vector3.Zero;
                        int centerCount = 0;
                        float sumU = 0;
                        float sumV = 0;
                        // Only unlocked vertices count toward the mean, and only they are moved.
                        foreach (UVVertex v in list)
                        {
                            if (!v.locked)
                            {
                                sumU += v.vagu;
                                sumV += v.vagv;
                                centerCount++;
                            }
                        }
                        // A loop with fewer than two unlocked vertices is left alone, since
                        // averaging a single value changes nothing.
                        if (centerCount > 1)
                        {
                            sumU *= (1.0f / centerCount);
                            sumV *= (1.0f / centerCount);

                            foreach (UVVertex v in list)
                            {
                                if (!v.locked)
                                {
                                    // Only the chosen axis is overwritten. For example, U values
                                    // 0.1, 0.2 and 0.6 all become 0.3 when onU is true, and their
                                    // V values stay.
                                    if (onU)
                                    {
                                        v.vagu = sumU;
                                    }
                                    else
                                    {
                                        v.vagv = sumV;
                                    }
                                }
                            }
                        }
                    }
                    FullRender();
                    UpdateMeshUVMappings();
                    // Edge mode ends here, so the vertex-wide alignment below only runs in the
                    // other modes.
                    return;
                }
                int count = 0;
                // The scan stops as soon as a second unlocked vertex is found, since two are
                // enough to need an alignment.
                foreach (UVVertex vert in selectedUVVerticesInternal)
                {
                    if (!vert.locked)
                    {
                        count++;
                        if (count > 1) break;
                    }
                }

                if (count > 1)
                {
                    CreateTemperaryUVMoveKey(onU ? "Allign U" : "Allign V", false);
                    ConfirmUVMoveKey();

                    // logic
                    SlimDX.Vector3 center = SlimDX.Vector3.Zero;
                    int centerCount = 0;
                    float sumU = 0;
                    float sumV = 0;
                    foreach (UVVertex vert in selectedUVVerticesInternal)
                    {
                        if (!vert.locked)
                        {
                            sumU += vert.vagu;
                            sumV += vert.vagv;
                            centerCount++;
                        }
                    }
                    // The count equals the scan above, so it is at least two and the division is
                    // safe.
                    if (centerCount > 1)
                    {
                        sumU *= (1.0f / centerCount);
                        sumV *= (1.0f / centerCount);

                        foreach (UVVertex vert in selectedUVVerticesInternal)
                        {
                            if (!vert.locked)
                            {
                                if (onU)
                                {
                                    vert.vagu = sumU;
                                }
                                else
                                {
                                    vert.vagv = sumV;
                                }
                            }
                        }
                    }

                    // drawing
                    FullRender();
                    UpdateMeshUVMappings();
                }
            }

            /// <summary>
            /// Moves the vertices of each selected edge loop along a curve fitted through them, so
            /// they end up evenly spaced in the loop's order. Only edge mode is accepted.
            /// </summary>
            public override void EvenSpace()
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                if (objectMode != ObjectMode.edge)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).myMessageBox.Show("Even Space only works in edge mode.", "",
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                // create the character if it does not exist
                if (chSpline == null)
                {
                    // The helper spline character is created on the first call and kept in
                    // chSpline, so later calls reuse the same open curve instead of creating
                    // another character.
                    Curve spline = new Curve();
                    spline.points = new ArrayList();
                    CharacterHolder ch = CharacterHolder.CreateCharacter(operation.modelDesigner,
                        "Spline", null, spline, null, false, false, false);
                    ((BasicVisibleObject)ch.character).UpdateFrameMatrices();
                    ((CurveCharacter)ch.character).lineList = false;

                    spline.NaturalizeWithOwnMethodEnabled = true;
                    spline.isEnclosed = false;

                    chSpline = ch;
                }

                // get the edges
                ArrayList edgeList = new ArrayList();
                // One island may give several selected loops, and every loop is processed on its
                // own.
                foreach (UVIsland island in uvIslands)
                {
                    // could be multiple per island...

                    ArrayList aclock;
                    ArrayList unselected;
                    foreach (ArrayList edges in island.GetSelectedEdgeLoops(false, false, out aclock, out unselected))
                    {
                        edgeList.Add(edges);
                    }
                }
                ArrayList legitList = new ArrayList();
                foreach (ArrayList list in edgeList)
                {
                    // Loops with two or fewer vertices are dropped, since a third vertex is needed
                    // for a curve through them to change any spacing.
                    if (list.Count > 2)
                    {
                        legitList.Add(list);
                    }
                }
                edgeList = legitList;

                if (edgeList.Count == 0)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).myMessageBox.Show("No workable edge selection loops found.", "",
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // do the spacing
                CreateTemperaryUVMoveKey("UV even spacing", true);
                ConfirmUVMoveKey();

                CurveCharacter chCurve = (CurveCharacter)chSpline.character;
                Curve curve = (Curve)chCurve.curves[0];

                // UV points are moved into the curve's local space with the inverse of its holding
                // matrix before they become curve points.
                SlimDX.Matrix mtxIn = SlimDX.Matrix.Invert(chCurve.GetCurveHoldingMatrix());

                // Each loop replaces the curve's points, so the single helper curve holds the
                // current loop only while that loop is being processed.
                foreach (ArrayList uvs in edgeList)
                {
                    ArrayList curvePts = new ArrayList();
                    foreach (UVVertex vertex in uvs)
                    {
                        curvePts.Add(new CubicPoint(SlimDX.Vector3.TransformCoordinate(
                            new SlimDX.Vector3(vertex.vagu, vertex.vagv, 0), mtxIn)));
                    }

                    // logic
                    curve.points = curvePts;
                    // The curve's derived data is rebuilt from the new points before division
                    // points are asked for.
                    CurveCharacter.ComputeDataFromAllPoints(curve, false);

                    // even spacing
                    ArrayList normals;
                    // As many division points are requested as the loop has vertices, so index v
                    // of the result belongs to vertex v of the loop.
                    SlimDX.Vector3[] newPositions = CreateCurveOp.CreateCBCurveDivisionPoints(chSpline, uvs.Count, true, null, out normals);

                    for (int v = 0; v < uvs.Count; v++)
                    {
                        // Only X and Y of each division point are written back, as the new U and V
                        // of the vertex with the same index.
                        UVVertex vert = (UVVertex)uvs[v];
                        vert.vagu = newPositions[v].X;
                        vert.vagv = newPositions[v].Y;
                    }
                }
                // drawing
                FullRender();
                UpdateMeshUVMappings();
            }

            /// <summary>
            /// Passed straight to the owning operation, which does the work and the undo handling.
            /// </summary>
            protected override void RelaxFromExistingUVs()
            {
                operation.RelaxFromExistingUVs();
            }

            /// <summary>
            /// Without any selected UV vertex the whole object is unfolded; otherwise the
            /// operation's XAtalsUnfold is called with true.
            /// </summary>
            protected override void LSCMUnfold()
            {
                if (selectedUVVerticesInternal == null || selectedUVVerticesInternal.Count == 0)
                {
                    // do whole object basically
                    XAtlasUnfoldWhole();
                    return;
                }
                operation.XAtalsUnfold(true);
            }
            /// <summary>
            /// Same fallback as LSCMUnfold, but the selected case calls XAtalsUnfold with false.
            /// </summary>
            protected override void XAtlasUnfold()
            {
                if (selectedUVVerticesInternal == null || selectedUVVerticesInternal.Count == 0)
                {
                    // do whole object basically
                    XAtlasUnfoldWhole();
                    return;
                }
                operation.XAtalsUnfold(false);
            }
            protected override void XAtlasUnfoldWhole()
            {
                operation.XAtlasUnfold_Whole();
            }
            /// <summary>
            /// Passes the tile flag and the U/V offsets to the operation's pack routine unchanged.
            /// </summary>
            public override void Pack(bool isTilePack, int offsetU, int offsetV)
            {
                operation.XAtlasPack(isTilePack, offsetU, offsetV);
            }
            protected override void ProjectUnwrap()
            {
                operation.ProjectUnwrap();
            }

            /// <summary>
            /// Asks every island to straighten itself. Edge mode needs a selected edge; other modes
            /// need any selected vertex.
            /// </summary>
            public override void Straighten()
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                if (ComponentCurrent == null) return;
                bool singled = false;
                // Only the first selected edge matters here; the search stops as soon as one is
                // found.
                if (objectMode == ObjectMode.edge)
                {
                    foreach (UVEdge edge in uvPolyEdges)
                    {
                        if (edge.selected)
                        {
                            singled = true;
                            break;
                        }
                    }
                }
                else if (selectedUVVerticesInternal.Count > 0)
                {
                    singled = true;
                }

                if (!singled)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).myMessageBox.Show("Straighten operation works with selected edges only in edge mode. In other modes, it works on islands with some vertex selections.", "",
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                // The current cursor is saved so it can be restored after the work, whether or not
                // an island changed.
                Cursor cur = this.Cursor;
                this.Cursor = Cursors.WaitCursor;


                // The key is opened before any island changes so that a thrown exception can be
                // rolled back.
                CreateTemperaryUVMoveKey("Straigten UV", true);
                try
                {
                    bool success = false;
                    // Every island is asked to straighten, even after one has succeeded, so each
                    // one with a suitable selection is processed.
                    foreach (UVIsland island in uvIslands)
                    {
                        if (island.Straighten())
                        {
                            success = true;
                        }
                    }

                    // The key is confirmed only when at least one island reports success.
                    if (success)
                    {
                        ConfirmUVMoveKey();

                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }

                FullRender();
                UpdateMeshUVMappings();
                // The cursor is restored after rendering; an exception above is caught, so this
                // line is still reached.
                this.Cursor = cur;
            }

            public override void Gridify()
            {
                Gridify(false);
            }

            public override void Gridify_Proportional()
            {
                Gridify(true);
            }

            /// <summary>
            /// Runs each island's Gridify with the proportional flag, with the same undo pattern as
            /// Straighten: open a key, confirm it only if some island reports success, and roll
            /// back on an exception.
            /// </summary>
            private void Gridify(bool proportional)
            {
                if (operation.modelDesigner.UIProcessBlocked) return;

                if (!HasContents) return;

                // A null or empty selection is rejected with a message before any undo key is
                // created.
                if (selectedUVVerticesInternal == null || selectedUVVerticesInternal.Count == 0)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).myMessageBox.Show("Gridify operation works in UV islands with some UV vertex selected.", "",
                             MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }


                CreateTemperaryUVMoveKey("Gridify UV", true);
                try
                {
                    bool success = false;
                    foreach (UVIsland island in uvIslands)
                    {
                        // Each island decides from its own selection whether it can gridify, and
                        // any single success is enough to keep the key.
                        if (island.Gridify(proportional)) success = true;
                    }
                    if (success)
                    {
                        ConfirmUVMoveKey();
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }

                FullRender();
                UpdateMeshUVMappings();
                FullRender();
            }

            /// <summary>
            /// Snaps each unlocked selected vertex onto a selectable vertex that is not selected.
            /// The candidate kept is the first one after sorting by a comparer built from the moved
            /// vertex's pos.
            /// </summary>
            protected override void SnapMove()
            {
                if (selectedUVVerticesInternal.Count > 0)
                {

                    // two parts - find hanging UV vertices
                    ArrayList orphanVertices = new ArrayList();
                    // Candidates are the selectable vertices outside the selection, so a selected
                    // vertex is never snapped onto another selected one.
                    foreach (UVVertex vert in uvVerticesInternal)
                    {
                        if (vert.selectable)
                        {
                            if (!selectedUVVerticesInternal.Contains(vert))
                            {
                                orphanVertices.Add(vert);
                            }
                        }
                    }

                    // When every selectable vertex is selected there is nothing to snap to, so
                    // nothing moves and nothing is redrawn.
                    if (orphanVertices.Count > 0)
                    {
                        foreach (UVVertex vert in selectedUVVerticesInternal)
                        {
                            if (!vert.locked)
                            {
                                // The list is sorted again for each moved vertex, since the
                                // comparer depends on that vertex's position; a single candidate
                                // needs no sort.
                                if (orphanVertices.Count > 1)
                                {
                                    orphanVertices.Sort(new UVVertexSortClass(vert.pos));
                                }
                                UVVertex orphan = (UVVertex)orphanVertices[0];
                                // Both the pos and the UV pair are copied, so the snapped vertex
                                // matches its target in the view and in the mesh.
                                vert.pos = orphan.pos;
                                vert.vagu = orphan.vagu;
                                vert.vagv = orphan.vagv;
                            }
                        }
                        // drawing
                        FullRender();
                        UpdateMeshUVMappings();
                    }
                }
            }

            /// <summary>
            /// Rotates each island whose selection inside it has exactly two vertices, so that the
            /// line through them lies parallel to the U axis (onU) or the V axis. The angle is
            /// found in UV space and the rotation is done in window pixels.
            /// </summary>
            protected override void IslandAlign(bool onU)
            {
                if (selectedUVVerticesInternal != null)
                {
                    if (selectedUVVerticesInternal.Count > 1)
                    {
                        // Maps each island to be rotated to its angle in radians; islands with no
                        // usable pair are not added.
                        Hashtable affected = new Hashtable(); // key is UV island and value is angular rotation

                        // compute the rotation angles....
                        foreach (UVIsland uv in uvIslands)
                        {
                            // Flags are cleared on this island's vertices and then set on every
                            // selected vertex, so scanning the island afterwards yields its
                            // selected vertices only.
                            foreach (UVVertex vert in uv.uvVertices)
                            {
                                vert.generalFlag = false;
                            }
                            foreach (UVVertex vert in selectedUVVerticesInternal)
                            {
                                vert.generalFlag = true;
                            }
                            ArrayList selected = new ArrayList();
                            foreach (UVVertex vert in uv.uvVertices)
                            {
                                if (vert.generalFlag)
                                {
                                    selected.Add(vert);
                                }
                            }
                            // An island with one selected vertex, or with more than two, is
                            // skipped.
                            if (selected.Count == 2)
                            {
                                UVVertex v1 = (UVVertex)selected[0];
                                UVVertex v2 = (UVVertex)selected[1];

                                SlimDX.Vector3 v1v = new SlimDX.Vector3(v1.vagu, v1.vagv, 0);
                                SlimDX.Vector3 dir = My3DUtil.NormalizeVector3(new SlimDX.Vector3(v2.vagu, v2.vagv, 0) - v1v);

                                // Two selected vertices at the same UV position give no direction,
                                // so the island is left alone.
                                if (dir != SlimDX.Vector3.Zero)
                                {
                                    float radian = 0;
                                    if (onU)
                                    {
                                        radian = My3DUtil.GetAngleBetweenTwoVectors(dir, new SlimDX.Vector3(1, 0, 0), new SlimDX.Vector3(0, 0, 1));
                                    }
                                    else
                                    {
                                        radian = My3DUtil.GetAngleBetweenTwoVectors(dir, new SlimDX.Vector3(0, 1, 0), new SlimDX.Vector3(0, 0, 1));
                                    }
                                    // Angles beyond 90 degrees are folded to the equivalent turn
                                    // toward the opposite axis direction, so no island turns more
                                    // than a quarter turn. For example, 150 degrees becomes -30,
                                    // and -120 becomes 60.
                                    if (Math.Abs(radian) > ((float)Math.PI * 0.5f))
                                    {
                                        radian = -Math.Sign(radian) * ((float)Math.PI - Math.Abs(radian));
                                    }


                                    affected[uv] = radian;
                                }
                            }
                        }
                        // The undo key is created only when at least one island will rotate.
                        if (affected.Keys.Count > 0)
                        {
                            CreateTemperaryUVMoveKey("Rotate uv island", true);
                            ConfirmUVMoveKey();
                            foreach (UVIsland uv in affected.Keys)
                            {
                                float radian = (float)affected[uv];
                                // The texture is drawn centred in the UV window and shifted by
                                // offset. For a window of 800 by 600, a texture of 512 by 512 and
                                // no offset, startPoint is (144, 44), and U 0.5 maps to x 400.
                                Point p = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
                                Size size = textureSize;
                                Point startPoint = new Point(p.X + offset.X - (size.Width / 2), p.Y + offset.Y - (size.Height / 2));

                                // convert UV to vaguePos, and store original position as the new rotation pivot point
                                SlimDX.Vector2 rotateCenter = SlimDX.Vector2.Zero;
                                int rotateCenterCount = 0;
                                // Each vertex's pixel position is stored in prevPos, and the
                                // island's pixel centroid becomes the pivot of the rotation.
                                foreach (UVVertex vert in uv.uvVertices)
                                {
                                    vert.prevPos = new SlimDX.Vector2(
                                        size.Width * vert.vagu + startPoint.X,
                                        size.Height * vert.vagv + startPoint.Y);
                                    rotateCenter += new SlimDX.Vector2(vert.prevPos.X, vert.prevPos.Y);
                                    rotateCenterCount++;
                                }
                                rotateCenter *= (1.0f / rotateCenterCount);

                                // rotate
                                RotateItems(startPoint, size, rotateCenter, radian, uv.uvVertices);

                            }

                            // drawing
                            FullRender();
                            UpdateMeshUVMappings();
                        }
                    }
                }
            }

            /// <summary>
            /// Shifts each island that has exactly one selected vertex in U so that this vertex
            /// lands on U = 0. V is not changed.
            /// </summary>
            protected override void IslandAlignUOrigin()
            {
                if (selectedUVVerticesInternal != null)
                {
                    if (selectedUVVerticesInternal.Count > 0)
                    {
                        // Maps each island to be moved to the U offset its whole vertex set will
                        // receive.
                        Hashtable affected = new Hashtable(); // key is UV island and value is the U shift

                        foreach (UVIsland uv in uvIslands)
                        {
                            foreach (UVVertex vert in uv.uvVertices)
                            {
                                vert.generalFlag = false;
                            }
                            // As in IslandAlign, every selected vertex is flagged after this
                            // island's flags are cleared, so only this island's selected vertices
                            // are picked up.
                            foreach (UVVertex vert in selectedUVVerticesInternal)
                            {
                                vert.generalFlag = true;
                            }
                            ArrayList selected = new ArrayList();
                            foreach (UVVertex vert in uv.uvVertices)
                            {
                                if (vert.generalFlag)
                                {
                                    selected.Add(vert);
                                }
                            }
                            if (selected.Count == 1)
                            {
                                UVVertex v1 = (UVVertex)selected[0];
                                // The shift is the negated U of the selected vertex. For example,
                                // U 2.3 gives a shift of -2.3, so that vertex moves to 0 and the
                                // rest of the island keeps its spacing.
                                affected[uv] = -v1.vagu;
                            }
                        }
                        if (affected.Keys.Count > 0)
                        {
                            CreateTemperaryUVMoveKey("U origin align island", true);
                            ConfirmUVMoveKey();
                            foreach (UVIsland uv in affected.Keys)
                            {
                                float ushift = (float)affected[uv];
                                foreach (UVVertex v in uv.uvVertices)
                                {
                                    // Every vertex of the island moves by the same amount, so the
                                    // island's shape is kept.
                                    v.vagu += ushift;
                                }
                            }

                            // drawing
                            FullRender();
                            UpdateMeshUVMappings();
                        }
                    }
                }
            }

            /// <summary>
            /// Applies one brush dab at pixel (x, y): it weights the vertices within the radius and
            /// then relaxes them (task 0), relaxes the faces around them (task 1), or paints the
            /// selection (task 2). Returns true only when something changed.
            /// </summary>
            protected override bool PerformBrushAction(int task, int x, int y, float radius, float weightIn, int weightStyle)
            {
                if (HasContents)
                {
                    SlimDX.Vector2 pos = new SlimDX.Vector2(x, y);
                    // The square around the brush is a cheap first filter, and the true distance
                    // test below then keeps only the vertices inside the circle.
                    Rectangle area = new Rectangle(x - (int)radius, y - (int)radius, 2 * (int)radius, 2 * (int)radius);
                    ArrayList affectedList = new ArrayList();

                    foreach (UVVertex v in uvVerticesInternal)
                    {
                        if (v.selectable && area.Contains(v.pos))
                        {
                            SlimDX.Vector2 dis = new SlimDX.Vector2(v.pos.X, v.pos.Y) - pos;
                            float disLen = dis.Length();

                            if (disLen < radius)
                            {
                                affectedList.Add(v);
                                float weightFactor = 0;
                                // The weight grows with distance from the centre: style 0 uses
                                // sqrt(d/r), style 1 (d/r)^2, style 2 d/r and style 3 a constant
                                // 1; any other style gives 0. For d = 5, r = 10 and weightIn = 0.8
                                // the weights are about 0.566, 0.2, 0.4 and 0.8.
                                if (weightStyle == 0)
                                {
                                    weightFactor = (disLen / radius);
                                    weightFactor = (float)Math.Sqrt(weightFactor);
                                }
                                else if (weightStyle == 1)
                                {
                                    weightFactor = (disLen / radius);
                                    weightFactor *= weightFactor;
                                }
                                else if (weightStyle == 2)
                                {
                                    weightFactor = (disLen / radius);
                                }
                                else if (weightStyle == 3)
                                {
                                    weightFactor = 1.0f;
                                }
                                weightFactor *= weightIn;
                                // The weight is stored on the vertex for the relax calls to read;
                                // vertices outside the circle keep whatever weight they had.
                                v.weight = weightFactor;
                            }
                        }
                    }

                    if (affectedList.Count > 0)
                    {
                        int mode = task;

                        if (mode == 0)
                        {
                            RelaxCenter(affectedList, 0);
                            FullRender();
                            UpdateMeshUVMappings();
                            return true;
                        }
                        else if (mode == 1)
                        {
                            // Every face touching an affected vertex is marked first, so that the
                            // next pass can list each face once.
                            foreach (UVVertex v in affectedList)
                            {
                                foreach (UVFace pface in v.uvFaces)
                                {
                                    pface.generalFlag = true;
                                }
                            }
                            // add special flag...
                            ArrayList faceList = new ArrayList();
                            foreach (UVVertex v in affectedList)
                            {
                                foreach (UVFace pface in v.uvFaces)
                                {
                                    // A face is added the first time it is met and its mark is
                                    // cleared at once, so later vertices that share it skip it and
                                    // all marks end cleared.
                                    if (pface.generalFlag)
                                    {
                                        faceList.Add(pface);
                                        pface.generalFlag = false;
                                    }
                                }
                            }

                            RelaxFaceAngle(affectedList, faceList, 0);
                            FullRender();
                            UpdateMeshUVMappings();
                            return true;
                        }
                        else if (mode == 2)
                        {
                            // Flags end as true exactly for selected vertices, so the branches
                            // below can tell which affected vertices are already selected.
                            foreach (UVVertex v in affectedList)
                            {
                                v.generalFlag = false;
                            }
                            foreach (UVVertex v in selectedUVVerticesInternal)
                            {
                                v.generalFlag = true;
                            }
                            // With the exclude operator, affected vertices that are already
                            // selected are deselected; otherwise affected vertices not yet
                            // selected are added. When no vertex changes state, the dab returns
                            // false.
                            if (selectionOperator == ModelDesigner.SelectionOperator.exclude)
                            {
                                ArrayList removeVert = new ArrayList();
                                foreach (UVVertex v in affectedList)
                                {
                                    if (v.generalFlag)
                                    {
                                        removeVert.Add(v);
                                    }
                                }
                                if (removeVert.Count > 0)
                                {
                                    RemoveSelectedItem(removeVert);
                                    // drawing
                                    FullRender();
                                    UpdateMeshUVMappings();
                                    return true;
                                }
                            }
                            else
                            {
                                ArrayList addVert = new ArrayList();
                                foreach (UVVertex v in affectedList)
                                {
                                    if (!v.generalFlag)
                                    {
                                        addVert.Add(v);
                                    }
                                }
                                if (addVert.Count > 0)
                                {
                                    AddSelectedItem(addVert);
                                    // drawing
                                    FullRender();
                                    UpdateMeshUVMappings();
                                    return true;
                                }
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Calls Orient on every island that contains at least one selected vertex, under one
            /// undo key and with a wait cursor shown during the work.
            /// </summary>
            public override void OrientIslands()
            {
                if (selectedUVVerticesInternal != null)
                {
                    if (selectedUVVerticesInternal.Count > 0)
                    {
                        Cursor cur = this.Cursor;
                        this.Cursor = Cursors.WaitCursor;

                        ArrayList affected = new ArrayList();

                        foreach (UVIsland uv in uvIslands)
                        {
                            foreach (UVVertex vert in uv.uvVertices)
                            {
                                vert.generalFlag = false;
                            }
                            // Same flag trick as IslandAlign: clearing this island's flags and
                            // then flagging all selected vertices lets the scan below detect a
                            // selection inside the island.
                            foreach (UVVertex vert in selectedUVVerticesInternal)
                            {
                                vert.generalFlag = true;
                            }
                            bool selected = false;
                            foreach (UVVertex vert in uv.uvVertices)
                            {
                                if (vert.generalFlag)
                                {
                                    selected = true;
                                    break;
                                }
                            }
                            if (selected)
                            {
                                affected.Add(uv);
                            }
                        }
                        // Without an affected island no undo key is created, but the mesh update
                        // and redraw below still run.
                        if (affected.Count > 0)
                        {
                            CreateTemperaryUVMoveKey("Orient island", true);
                            ConfirmUVMoveKey();
                            foreach (UVIsland uv in affected)
                            {
                                uv.Orient();
                            }
                        }
                        this.Cursor = cur;

                        // drawing
                        UpdateMeshUVMappings();
                        FullRender();
                    }
                }
            }
            #endregion

            /// <summary>
            /// True when the menu entry for confining similarity work to shown islands is checked.
            /// </summary>
            private bool ConfineToSimilarIslandsOnly
            {
                get
                {
                    return mnuConfineSimilarToWhowIslandOnly.Checked;
                }
            }

            /// <summary>
            /// Reads the checked state of the symmetrical-similar check box.
            /// </summary>
            private bool IsSimilarSymmetrical
            {
                get
                {
                    return cbxSymmetricalSimilar.Checked;
                }
            }

            /// <summary>
            /// One minus the control's value, clamped to the range 0.001 to 9.999. For example, a
            /// value of 0.25 gives 0.75, a value of 1 gives 0.001, and a value of -20 gives 9.999.
            /// </summary>
            private float SimilarWeight
            {
                get
                {
                    return Math.Max(0.001f, Math.Min(9.999f, 1.0f - nudCtrlPairSimilar.GetValue()));
                }
            }
        }
        #endregion
    }

    // END CLASS DEFINITION UVUnwrapOp
}
