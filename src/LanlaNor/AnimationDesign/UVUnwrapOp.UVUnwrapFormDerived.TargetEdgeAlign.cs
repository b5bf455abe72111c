/*
 * Aligns one UV edge, or a loop of selected UV edges, onto another edge or loop in the UV editor,
 * and can sew the two sides into one seam. With no second edge given, a border edge is matched
 * with its twin, which is the other UV edge wrapping the same mesh edge. The side whose midpoint
 * is nearest the cursor stays put, and the other island is posed and sewn onto it without a
 * dialog. With two edges, matching selection loops from FindMatchingSelectionLoops go through the
 * loop option dialog; otherwise the two single edges go through the edge option dialog. Each path
 * that changes UVs first opens a temporary move key, then confirms it, hands it to the seam
 * conversion as a sew step, or recovers from it. The method ends by flagging flip state,
 * re-rendering and refreshing mesh UV mappings, which the early returns skip.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using SlimDX;

    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// objA is the edge whose island moves by default and objB the target edge; a null objB
            /// asks for a twin snap of objA. Both arguments are cast to UVEdge before any check, so
            /// objA must be a UVEdge.
            /// </summary>
            protected override void TargetEdgeAlign(object objA, object objB)
            {
                // Set only when objB is null and objA is a border edge. It suppresses both option
                // dialogs, forces the loop search below, and lets the cursor position decide which
                // side moves.
                var snapToTwin = false;

                var uVEdge = (UVEdge)objA;
                var selectedEdge2 = (UVEdge)objB;
                // A UV edge with a missing face lies on an island border. If objB is null but the
                // edge has both faces, no twin search happens and selectedEdge2 stays null.
                if (objB == null)
                {
                    if (uVEdge.faceA == null || uVEdge.faceB == null)
                    {
                        snapToTwin = true;
                        // The twin is the first other entry of uvPolyEdges that wraps the same
                        // polyEdge, i.e. the other UV side of the same mesh edge.
                        foreach (UVEdge twinCandidate in this.uvPolyEdges)
                        {
                            if (twinCandidate != uVEdge && twinCandidate.polyEdge == uVEdge.polyEdge)
                            {
                                selectedEdge2 = twinCandidate;
                                break;
                            }
                        }
                        // A border edge with no twin sits on an open mesh border, so nothing
                        // changes; like the other early returns, this skips the render and mapping
                        // refresh at the end.
                        if (selectedEdge2 == null)
                        {
                            return;
                        }
                    }
                }
                // Each island is the first one in uvIslands whose edge list contains the edge. All
                // further work needs both islands to be found.
                UVIsland edgeIsland = null;
                UVIsland edge2Island = null;
                foreach (UVIsland edgeIslandCandidate in this.uvIslands)
                {
                    if (edgeIslandCandidate.uvEdges.Contains(uVEdge))
                    {
                        edgeIsland = edgeIslandCandidate;
                        break;
                    }
                }
                foreach (UVIsland edge2IslandCandidate in this.uvIslands)
                {
                    if (edge2IslandCandidate.uvEdges.Contains(selectedEdge2))
                    {
                        edge2Island = edge2IslandCandidate;
                        break;
                    }
                }
                if ((edgeIsland != null) && (edge2Island != null))
                {
                    // Twins in the same island can't be joined by moving one island relative to
                    // the other, so the snap is dropped.
                    if (snapToTwin && (edgeIsland == edge2Island))
                    {
                        return;
                    }
                    // In snap mode the user's selection on both islands is saved and replaced by
                    // the clicked edge plus the border edges from GetMatchingBorderEdges.
                    // FindMatchingSelectionLoops then sees only the seam to close, and the saved
                    // selection is put back right after the search.
                    ArrayList savedEdgeSelection = null;
                    ArrayList savedEdge2Selection = null;
                    if (snapToTwin)
                    {
                        savedEdgeSelection = new ArrayList();
                        foreach (UVEdge edgeIslandEdgeToSave in edgeIsland.uvEdges)
                        {
                            if (edgeIslandEdgeToSave.selected)
                            {
                                savedEdgeSelection.Add(edgeIslandEdgeToSave);
                            }
                        }
                        savedEdge2Selection = new ArrayList();
                        foreach (UVEdge edge2IslandEdgeToSave in edge2Island.uvEdges)
                        {
                            if (edge2IslandEdgeToSave.selected)
                            {
                                savedEdge2Selection.Add(edge2IslandEdgeToSave);
                            }
                        }
                        // Called while the user's selection is still in place, before every edge
                        // of both islands is deselected below.
                        ArrayList matchingBorderEdges = this.GetMatchingBorderEdges(uVEdge, edge2Island, selectedEdge2);
                        foreach (UVEdge edgeIslandEdgeToClear in edgeIsland.uvEdges)
                        {
                            edgeIslandEdgeToClear.selected = false;
                        }
                        foreach (UVEdge island2Edge in edge2Island.uvEdges)
                        {
                            island2Edge.selected = false;
                        }
                        // The clicked edge must end up selected, because the loop search condition
                        // below also requires uVEdge.selected.
                        uVEdge.selected = true;
                        foreach (UVEdge matchingBorderEdge in matchingBorderEdges)
                        {
                            matchingBorderEdge.selected = true;
                        }
                    }
                    // When the search below is skipped or finds no matching pair, the loop branch
                    // does not apply. The method then falls to the single-edge branch, or in snap
                    // mode changes nothing.
                    ArrayList edgeLoop = null;
                    ArrayList edge2Loop = null;
                    ArrayList edge1LoopVertices = null;
                    ArrayList edge2LoopVertices = null;
                    ArrayList additionalEdgeLoops = new ArrayList();
                    ArrayList additionalEdge2Loops = new ArrayList();
                    ArrayList additionalEdge1LoopVertices = new ArrayList();
                    ArrayList additionalEdge2LoopVertices = new ArrayList();
                    // Loop matching runs in edge or polygon selection mode, or always for a twin
                    // snap, and only if the clicked edge is part of the selection. In snap mode
                    // all three conditions hold here, so the search always runs.
                    if (((this.cbxEdge.Checked || this.cbxPolygon.Checked) || snapToTwin) && (uVEdge.selected && (edge2Island != null)))
                    {
                        this.FindMatchingSelectionLoops(edgeIsland, edge2Island, uVEdge, selectedEdge2, out edgeLoop, out edge2Loop, out edge1LoopVertices, out edge2LoopVertices, out additionalEdgeLoops, out additionalEdge2Loops, out additionalEdge1LoopVertices, out additionalEdge2LoopVertices);
                    }
                    // Each island is cleared and its saved selection reselected, undoing the
                    // temporary one-seam selection. Only snap mode saved a selection, so both
                    // lists are null otherwise.
                    if (savedEdgeSelection != null)
                    {
                        foreach (UVEdge edgeIslandEdgeToReset in edgeIsland.uvEdges)
                        {
                            edgeIslandEdgeToReset.selected = false;
                        }
                        foreach (UVEdge savedEdge in savedEdgeSelection)
                        {
                            savedEdge.selected = true;
                        }
                    }
                    if (savedEdge2Selection != null)
                    {
                        foreach (UVEdge edge2IslandEdgeToReset in edge2Island.uvEdges)
                        {
                            edge2IslandEdgeToReset.selected = false;
                        }
                        foreach (UVEdge savedEdge2 in savedEdge2Selection)
                        {
                            savedEdge2.selected = true;
                        }
                    }
                    // A twin snap handles a single seam loop. If the search found extra loops, the
                    // snap is abandoned after the selection has been restored.
                    if (snapToTwin && (additionalEdgeLoops.Count > 0))
                    {
                        return;
                    }
                    // In snap mode, alignTarget decides which edge stays fixed: the one whose
                    // window-space midpoint is nearer the cursor. Say the cursor is 10 px from
                    // uVEdge's midpoint and 40 px from the twin's; 10 > 40 is false, so
                    // alignTarget stays true, and the swap makes the twin's island move onto the
                    // clicked edge. Outside snap mode alignTarget is false and objA's island
                    // moves.
                    bool alignTarget = snapToTwin;
                    if (snapToTwin)
                    {
                        // The cursor is converted to UV window client coordinates so it can be
                        // compared with the GetUVWindowPoint results.
                        Point cursorPoint = this.ctrlUVWindow.PointToClient(Cursor.Position);
                        Vector2 cursorPosition = new Vector2((float)cursorPoint.X, (float)cursorPoint.Y);
                        Vector2 edgeStartOnWindow = base.GetUVWindowPoint(uVEdge.vertA.vagu, uVEdge.vertA.vagv);
                        Vector2 edgeEndOnWindow = base.GetUVWindowPoint(uVEdge.vertB.vagu, uVEdge.vertB.vagv);
                        Vector2 edge2StartOnWindow = base.GetUVWindowPoint(selectedEdge2.vertA.vagu, selectedEdge2.vertA.vagv);
                        Vector2 edge2EndOnWindow = base.GetUVWindowPoint(selectedEdge2.vertB.vagu, selectedEdge2.vertB.vagv);
                        Vector2 edgeMidOnWindow = 0.5f * (edgeStartOnWindow + edgeEndOnWindow);
                        Vector2 edge2MidOnWindow = 0.5f * (edge2StartOnWindow + edge2EndOnWindow);
                        float edgeMidCursorDistance = (edgeMidOnWindow - cursorPosition).Length();
                        float edge2MidCursorDistance = (edge2MidOnWindow - cursorPosition).Length();
                        // On a tie alignTarget stays true, so the twin side moves.
                        if (edgeMidCursorDistance > edge2MidCursorDistance)
                        {
                            alignTarget = false;
                        }
                    }
                    // Swaps roles so that uVEdge/edgeIsland is always the side that moves and
                    // selectedEdge2/edge2Island the side it moves to.
                    if (alignTarget)
                    {
                        UVEdge swappedEdge = uVEdge;
                        uVEdge = selectedEdge2;
                        selectedEdge2 = swappedEdge;
                        // The islands are swapped only when they differ. Both are non-null inside
                        // this block, so the null test never changes the outcome.
                        if ((edge2Island != null) && (edge2Island != edgeIsland))
                        {
                            UVIsland swappedIsland = edgeIsland;
                            edgeIsland = edge2Island;
                            edge2Island = swappedIsland;
                        }
                    }
                    // The loop branch needs two found loops with equal edge counts and equal
                    // vertex counts, because from here on vertices are paired by index.
                    if (((edgeLoop != null) && (edge2Loop != null)) && (edgeLoop.Count == edge2Loop.Count)
                        && ((edge1LoopVertices != null) && (edge2LoopVertices != null)) && (edge1LoopVertices.Count == edge2LoopVertices.Count))
                    {
                        // The loops follow the swapped edges. The extra loops are not swapped, but
                        // alignTarget is true only in snap mode, which has already returned if any
                        // extra loops exist.
                        if (alignTarget)
                        {
                            ArrayList swappedLoop = edgeLoop;
                            edgeLoop = edge2Loop;
                            edge2Loop = swappedLoop;
                            ArrayList swappedLoopVertices = edge1LoopVertices;
                            edge1LoopVertices = edge2LoopVertices;
                            edge2LoopVertices = swappedLoopVertices;
                        }
                        // The main loop goes first, then each extra loop in order, into flat
                        // lists. Index pairing across the combined lists relies on each extra loop
                        // lining up with its partner in order and length; the count check above
                        // covers only the main loops.
                        ArrayList combinedEdgeLoop = new ArrayList();
                        ArrayList combinedEdge2Loop = new ArrayList();
                        ArrayList combinedEdge1LoopVertices = new ArrayList();
                        ArrayList combinedEdge2LoopVertices = new ArrayList();
                        // These hold only the main loops' vertices. Auto pose below builds its
                        // chords and lengths from them, while alignment uses the combined lists.
                        ArrayList edge1LoopVerticesToUseInForm = edge1LoopVertices;
                        ArrayList edge2LoopVerticesToUseInForm = edge2LoopVertices;
                        foreach (object mainEdgeLoopEdge in edgeLoop)
                        {
                            combinedEdgeLoop.Add(mainEdgeLoopEdge);
                        }
                        foreach (object mainEdge2LoopEdge in edge2Loop)
                        {
                            combinedEdge2Loop.Add(mainEdge2LoopEdge);
                        }
                        foreach (object mainEdge1LoopVertex in edge1LoopVertices)
                        {
                            combinedEdge1LoopVertices.Add(mainEdge1LoopVertex);
                        }
                        foreach (object mainEdge2LoopVertex in edge2LoopVertices)
                        {
                            combinedEdge2LoopVertices.Add(mainEdge2LoopVertex);
                        }
                        for (int i = 0; i < additionalEdgeLoops.Count; i++)
                        {
                            ArrayList extraEdgeLoop = (ArrayList)additionalEdgeLoops[i];
                            foreach (object extraEdgeLoopEdge in extraEdgeLoop)
                            {
                                combinedEdgeLoop.Add(extraEdgeLoopEdge);
                            }
                        }
                        for (int j = 0; j < additionalEdge2Loops.Count; j++)
                        {
                            ArrayList extraEdge2Loop = (ArrayList)additionalEdge2Loops[j];
                            foreach (object extraEdge2LoopEdge in extraEdge2Loop)
                            {
                                combinedEdge2Loop.Add(extraEdge2LoopEdge);
                            }
                        }
                        for (int k = 0; k < additionalEdge1LoopVertices.Count; k++)
                        {
                            ArrayList extraEdge1LoopVertices = (ArrayList)additionalEdge1LoopVertices[k];
                            foreach (object extraEdge1LoopVertex in extraEdge1LoopVertices)
                            {
                                combinedEdge1LoopVertices.Add(extraEdge1LoopVertex);
                            }
                        }
                        for (int m = 0; m < additionalEdge2LoopVertices.Count; m++)
                        {
                            ArrayList extraEdge2LoopVertices = (ArrayList)additionalEdge2LoopVertices[m];
                            foreach (object extraEdge2LoopVertex in extraEdge2LoopVertices)
                            {
                                combinedEdge2LoopVertices.Add(extraEdge2LoopVertex);
                            }
                        }
                        edgeLoop = combinedEdgeLoop;
                        edge2Loop = combinedEdge2Loop;
                        edge1LoopVertices = combinedEdge1LoopVertices;
                        edge2LoopVertices = combinedEdge2LoopVertices;
                        // samePolyAligment is true when every index pair refers to the same mesh
                        // vertex, meaning the two loops are the two UV sides of one seam; only
                        // then can the result be sewn. An empty list leaves it true.
                        bool samePolyAligment = true;
                        for (int n = 0; n < edge1LoopVertices.Count; n++)
                        {
                            UVVertex pairedVertex1 = (UVVertex)edge1LoopVertices[n];
                            UVVertex pairedVertex2 = (UVVertex)edge2LoopVertices[n];
                            if (pairedVertex1.vertex != pairedVertex2.vertex)
                            {
                                samePolyAligment = false;
                                break;
                            }
                        }
                        // These defaults apply to a twin snap, which shows no dialog: exact target
                        // positions, no averaging, sewing requested, auto pose on, and whole
                        // islands affected.
                        DialogResult loopAlignDialogResult = DialogResult.OK;
                        bool useAveragedPositionForAlignment = false;
                        bool moveEdgeLoop2ToMatch1 = true;
                        bool autoPose = true;
                        bool isSelectionAffected = false;
                        if (!snapToTwin)
                        {
                            // The dialog receives samePolyAligment, and its choices are read after
                            // ShowDialog and before Dispose. Cancelling leaves the result not OK,
                            // so nothing moves, but the render at the end still runs.
                            UVEdgeLoopAlignOptionForm loopAlignOptionForm = new UVEdgeLoopAlignOptionForm(samePolyAligment, base.graphicWindow, null);
                            loopAlignDialogResult = loopAlignOptionForm.ShowDialog();
                            useAveragedPositionForAlignment = loopAlignOptionForm.avePos;
                            moveEdgeLoop2ToMatch1 = loopAlignOptionForm.weld;
                            autoPose = loopAlignOptionForm.AutoPose;
                            isSelectionAffected = loopAlignOptionForm.AffectSelectedOnly;
                            loopAlignOptionForm.Dispose();
                        }
                        if (loopAlignDialogResult == DialogResult.OK)
                        {
                            // Opens the temporary undo key. Every path below closes it by
                            // confirming it, unconfirming it for a sew, or recovering from it.
                            base.CreateTemperaryUVMoveKey("Target uv edge align", true);
                            ArrayList aToZPositions = null;
                            // Auto pose moves the whole moving island so that its main loop
                            // roughly lies on the target loop before exact alignment; it needs two
                            // different islands. aToZPositions keeps the island's positions from
                            // before any mirror or pose, in uvVertices order, as the before state
                            // for the sew undo.
                            if (autoPose && edgeIsland != edge2Island)
                            {
                                aToZPositions = new ArrayList();
                                for (int poseVertexIndex = 0; poseVertexIndex < edgeIsland.uvVertices.Count; poseVertexIndex++)
                                {
                                    UVVertex poseVertex = (UVVertex)edgeIsland.uvVertices[poseVertexIndex];
                                    aToZPositions.Add(new Vector2(poseVertex.vagu, poseVertex.vagv));
                                }
                                // Mirroring is considered only when both clicked edges are island
                                // borders.
                                if ((uVEdge.faceA == null) || (uVEdge.faceB == null))
                                {
                                    if ((selectedEdge2.faceA == null) || (selectedEdge2.faceB == null))
                                    {
                                        // Each loop is judged flipped by majority vote. An edge
                                        // counts as flipped if its faceA is flipped, or failing
                                        // that its faceB. Ties count as unflipped, so 2 flipped
                                        // against 1 unflipped marks the loop flipped, while 1
                                        // against 1 does not.
                                        int unflippedEdgeCount = 0;
                                        int flippedEdgeCount = 0;
                                        foreach (UVEdge edgeLoopEdge in edgeLoop)
                                        {
                                            if ((edgeLoopEdge.faceA != null) && UVFace.Flipped(edgeLoopEdge.faceA))
                                            {
                                                flippedEdgeCount++;
                                            }
                                            else if ((edgeLoopEdge.faceB != null) && UVFace.Flipped(edgeLoopEdge.faceB))
                                            {
                                                flippedEdgeCount++;
                                            }
                                            else
                                            {
                                                unflippedEdgeCount++;
                                            }
                                        }
                                        bool edgeLoopFlipped = flippedEdgeCount > unflippedEdgeCount;
                                        unflippedEdgeCount = 0;
                                        flippedEdgeCount = 0;
                                        foreach (UVEdge edge2LoopEdge in edge2Loop)
                                        {
                                            if ((edge2LoopEdge.faceA != null) && UVFace.Flipped(edge2LoopEdge.faceA))
                                            {
                                                flippedEdgeCount++;
                                            }
                                            else if ((edge2LoopEdge.faceB != null) && UVFace.Flipped(edge2LoopEdge.faceB))
                                            {
                                                flippedEdgeCount++;
                                            }
                                            else
                                            {
                                                unflippedEdgeCount++;
                                            }
                                        }
                                        bool edge2LoopFlipped = flippedEdgeCount > unflippedEdgeCount;
                                        // When the loops disagree, the moving island is mirrored
                                        // in u (u becomes 1 - u), which reverses its winding to
                                        // match the target side. The pose below places the island
                                        // afterwards, so where the mirror leaves it does not
                                        // matter.
                                        if (edgeLoopFlipped != edge2LoopFlipped)
                                        {
                                            foreach (UVVertex mirroredVertex in edgeIsland.uvVertices)
                                            {
                                                mirroredVertex.vagu = 1f - mirroredVertex.vagu;
                                            }
                                        }
                                    }
                                }
                                // Each chord runs from the first to the last vertex of its main
                                // loop. UVs are lifted into the XZ plane with Y at zero so that a
                                // Y-up frame can be built around each chord.
                                UVVertex edgeLoopFirstVertex = (UVVertex)edge1LoopVerticesToUseInForm[0];
                                UVVertex edgeLoopLastVertex = (UVVertex)edge1LoopVerticesToUseInForm[edge1LoopVerticesToUseInForm.Count - 1];
                                UVVertex edge2LoopFirstVertex = (UVVertex)edge2LoopVerticesToUseInForm[0];
                                UVVertex edge2LoopLastVertex = (UVVertex)edge2LoopVerticesToUseInForm[edge2LoopVerticesToUseInForm.Count - 1];
                                Vector2 edgeLoopFirstUV = new Vector2(edgeLoopFirstVertex.vagu, edgeLoopFirstVertex.vagv);
                                Vector2 edgeLoopLastUV = new Vector2(edgeLoopLastVertex.vagu, edgeLoopLastVertex.vagv);
                                Vector2 edge2LoopFirstUV = new Vector2(edge2LoopFirstVertex.vagu, edge2LoopFirstVertex.vagv);
                                Vector2 edge2LoopLastUV = new Vector2(edge2LoopLastVertex.vagu, edge2LoopLastVertex.vagv);
                                Vector2 edgeChordMid = 0.5f * (edgeLoopFirstUV + edgeLoopLastUV);
                                Vector2 edgeChord = edgeLoopLastUV - edgeLoopFirstUV;
                                Vector2 edge2ChordMid = 0.5f * (edge2LoopFirstUV + edge2LoopLastUV);
                                Vector2 edge2Chord = edge2LoopLastUV - edge2LoopFirstUV;
                                Vector3 edgeChordDirection = My3DUtil.NormalizeVector3(new Vector3(edgeChord.X, 0f, edgeChord.Y));
                                Vector3 edge2ChordDirection = My3DUtil.NormalizeVector3(new Vector3(edge2Chord.X, 0f, edge2Chord.Y));
                                // If either chord has zero length, for example because its first
                                // and last vertex coincide, there is no direction. The pose is
                                // then skipped and the island keeps its possibly mirrored place.
                                if ((edgeChordDirection != Vector3.Zero) && (edge2ChordDirection != Vector3.Zero))
                                {
                                    Vector3 up = new Vector3(0f, 1f, 0f);
                                    Vector3 edgeChordSide = Vector3.Cross(edgeChordDirection, up);
                                    Vector3 edge2ChordSide = Vector3.Cross(edge2ChordDirection, up);
                                    // Matrix.Translation supplies the chord midpoint in the fourth
                                    // row, and the three rows above it are overwritten with chord
                                    // direction, up, and their cross product. Under SlimDX's
                                    // row-vector convention, the matrix therefore maps chord-local
                                    // coordinates into UV space.
                                    Matrix edgeChordFrame = Matrix.Translation(new Vector3(edgeChordMid.X, 0f, edgeChordMid.Y));
                                    edgeChordFrame.M11 = edgeChordDirection.X;
                                    edgeChordFrame.M12 = edgeChordDirection.Y;
                                    edgeChordFrame.M13 = edgeChordDirection.Z;
                                    edgeChordFrame.M21 = up.X;
                                    edgeChordFrame.M22 = up.Y;
                                    edgeChordFrame.M23 = up.Z;
                                    edgeChordFrame.M31 = edgeChordSide.X;
                                    edgeChordFrame.M32 = edgeChordSide.Y;
                                    edgeChordFrame.M33 = edgeChordSide.Z;
                                    var edge2ChordFrame = Matrix.Translation(new Vector3(edge2ChordMid.X, 0f, edge2ChordMid.Y));
                                    edge2ChordFrame.M11 = edge2ChordDirection.X;
                                    edge2ChordFrame.M12 = edge2ChordDirection.Y;
                                    edge2ChordFrame.M13 = edge2ChordDirection.Z;
                                    edge2ChordFrame.M21 = up.X;
                                    edge2ChordFrame.M22 = up.Y;
                                    edge2ChordFrame.M23 = up.Z;
                                    edge2ChordFrame.M31 = edge2ChordSide.X;
                                    edge2ChordFrame.M32 = edge2ChordSide.Y;
                                    edge2ChordFrame.M33 = edge2ChordSide.Z;
                                    // Loop lengths are summed along the main loops' polylines
                                    // rather than taken from the chords.
                                    float edgeLoopLength = 0f;
                                    for (int edgeLoopVertexIndex = 0; edgeLoopVertexIndex < (edge1LoopVerticesToUseInForm.Count - 1); edgeLoopVertexIndex++)
                                    {
                                        UVVertex currentVertex = (UVVertex)edge1LoopVerticesToUseInForm[edgeLoopVertexIndex];
                                        UVVertex nextVertex = (UVVertex)edge1LoopVerticesToUseInForm[edgeLoopVertexIndex + 1];
                                        edgeLoopLength += (new Vector2(currentVertex.vagu, currentVertex.vagv) - new Vector2(nextVertex.vagu, nextVertex.vagv)).Length();
                                    }
                                    float edge2LoopLength = 0f;
                                    for (int edge2LoopVertexIndex = 0; edge2LoopVertexIndex < (edge2LoopVerticesToUseInForm.Count - 1); edge2LoopVertexIndex++)
                                    {
                                        UVVertex currentVertex = (UVVertex)edge2LoopVerticesToUseInForm[edge2LoopVertexIndex];
                                        UVVertex nextVertex = (UVVertex)edge2LoopVerticesToUseInForm[edge2LoopVertexIndex + 1];
                                        edge2LoopLength += (new Vector2(currentVertex.vagu, currentVertex.vagv) - new Vector2(nextVertex.vagu, nextVertex.vagv)).Length();
                                    }
                                    // This is the scale factor from the moving loop to the target:
                                    // a moving loop of length 0.2 and a target of 0.5 give 2.5.
                                    // Both chords are non-zero here, so both lengths are positive.
                                    // A ratio above 1e6 or below 1e-6 falls back to 1, leaving the
                                    // island unscaled.
                                    float loopLengthRatio = edge2LoopLength / edgeLoopLength;
                                    if ((loopLengthRatio > 1000000f) || (loopLengthRatio < 1E-06f))
                                    {
                                        loopLengthRatio = 1f;
                                    }
                                    // The inverse moving frame takes a point into the moving
                                    // chord's local frame, the uniform scale resizes it, and the
                                    // target frame places it. The moving chord's midpoint lands on
                                    // the target's midpoint and its direction on the target's
                                    // direction. Y is always zero, so the scale acts only in the
                                    // UV plane.
                                    Matrix poseTransform = Matrix.Invert(edgeChordFrame) * Matrix.Scaling(new Vector3(loopLengthRatio, loopLengthRatio, loopLengthRatio)) * edge2ChordFrame;
                                    foreach (UVVertex posedVertex in edgeIsland.uvVertices)
                                    {
                                        // Each vertex goes through the pose as (u, 0, v) and is
                                        // read back from X and Z.
                                        Vector3 posedPosition = Vector3.TransformCoordinate(new Vector3(posedVertex.vagu, 0f, posedVertex.vagv), poseTransform);
                                        posedVertex.vagu = posedPosition.X;
                                        posedVertex.vagv = posedPosition.Z;
                                    }
                                }
                            }
                            // targetPositions holds the target positions, and edgeLoopToUseInUndo the
                            // midpoints of each pair used for averaged alignment.
                            ArrayList targetPositions = new ArrayList();
                            ArrayList edgeLoopToUseInUndo = new ArrayList();
                            // These are computed after the pose, so they use the posed moving
                            // positions. Example: a moving vertex at (0.2, 0.4) paired with a
                            // target at (0.3, 0.4) gives target (0.3, 0.4) and midpoint (0.25,
                            // 0.4).
                            for (int pairIndex = 0; pairIndex < edge1LoopVertices.Count; pairIndex++)
                            {
                                UVVertex movingLoopVertex = (UVVertex)edge1LoopVertices[pairIndex];
                                UVVertex targetLoopVertex = (UVVertex)edge2LoopVertices[pairIndex];
                                Vector2 position1 = new Vector2(movingLoopVertex.vagu, movingLoopVertex.vagv);
                                Vector2 targetPosition = new Vector2(targetLoopVertex.vagu, targetLoopVertex.vagv);
                                targetPositions.Add(targetPosition);
                                edgeLoopToUseInUndo.Add((position1 + targetPosition) * 0.5f);
                            }
                            // vertices holds the before positions and loopPositionsAfter the after
                            // positions, both in step with loopMovedVertices.
                            ArrayList loopMovedVertices = new ArrayList();
                            ArrayList vertices = new ArrayList();
                            ArrayList loopPositionsAfter = new ArrayList();
                            // Starting positions for the sew undo: pre-pose positions for the
                            // moving island when auto pose ran, current ones otherwise, followed
                            // by the target island. The order must match loopMovedVertices.
                            for (int islandVertexIndex = 0; islandVertexIndex < edgeIsland.uvVertices.Count; islandVertexIndex++)
                            {
                                UVVertex islandVertex = (UVVertex)edgeIsland.uvVertices[islandVertexIndex];
                                loopMovedVertices.Add(islandVertex);
                                if (aToZPositions != null)
                                {
                                    vertices.Add(aToZPositions[islandVertexIndex]);
                                }
                                else
                                {
                                    vertices.Add(new Vector2(islandVertex.vagu, islandVertex.vagv));
                                }
                            }
                            // When both loops lie in one island, that island's vertices are
                            // appended a second time here, and the after list below does the same.
                            foreach (UVVertex edge2IslandVertex in edge2Island.uvVertices)
                            {
                                loopMovedVertices.Add(edge2IslandVertex);
                                vertices.Add(new Vector2(edge2IslandVertex.vagu, edge2IslandVertex.vagv));
                            }
                            // This path covers loops inside one island and the affect-selected
                            // option. The two branches after it cover loops on two separate
                            // islands.
                            if ((edgeIsland == edge2Island) || isSelectionAffected)
                            {
                                if (useAveragedPositionForAlignment)
                                {
                                    // Both loops' edges and vertices are joined into one list
                                    // each, so a single Align call on edgeIsland pulls every
                                    // paired vertex toward its shared midpoint.
                                    ArrayList alignEdges = new ArrayList();
                                    foreach (UVEdge alignEdgeFromLoop1 in edgeLoop)
                                    {
                                        alignEdges.Add(alignEdgeFromLoop1);
                                    }
                                    foreach (UVEdge alignEdgeFromLoop2 in edge2Loop)
                                    {
                                        alignEdges.Add(alignEdgeFromLoop2);
                                    }
                                    ArrayList alignVertices = new ArrayList();
                                    foreach (UVVertex alignVertexFromLoop1 in edge1LoopVertices)
                                    {
                                        alignVertices.Add(alignVertexFromLoop1);
                                    }
                                    foreach (UVVertex alignVertexFromLoop2 in edge2LoopVertices)
                                    {
                                        alignVertices.Add(alignVertexFromLoop2);
                                    }
                                    ArrayList alignPositions = new ArrayList();
                                    // Always true here, so alignPositions always gets the midpoints,
                                    // twice, to line up with the combined edge and vertex lists.
                                    if (useAveragedPositionForAlignment)
                                    {
                                        foreach (Vector2 averagedPosition in edgeLoopToUseInUndo)
                                        {
                                            alignPositions.Add(averagedPosition);
                                        }
                                        foreach (Vector2 averagedPositionForLoop2 in edgeLoopToUseInUndo)
                                        {
                                            alignPositions.Add(averagedPositionForLoop2);
                                        }
                                    }
                                    else
                                    {
                                        foreach (Vector2 targetPositionForLoop1 in targetPositions)
                                        {
                                            alignPositions.Add(targetPositionForLoop1);
                                        }
                                        foreach (Vector2 targetPositionForLoop2 in targetPositions)
                                        {
                                            alignPositions.Add(targetPositionForLoop2);
                                        }
                                    }
                                    // With affect-selected on, the averaged path makes no Align
                                    // call, so the loop vertices stay where they are.
                                    if (!isSelectionAffected)
                                    {
                                        edgeIsland.Align(alignEdges, alignVertices, alignPositions);
                                    }
                                }
                                else
                                {
                                    // Without averaging, each moving loop vertex is copied
                                    // straight onto its paired target vertex. No other island
                                    // vertex moves in this step.
                                    for (int snapIndex = 0; snapIndex < edge1LoopVertices.Count; snapIndex++)
                                    {
                                        UVVertex snappedVertex = (UVVertex)edge1LoopVertices[snapIndex];
                                        UVVertex snapTargetVertex = (UVVertex)edge2LoopVertices[snapIndex];
                                        snappedVertex.vagu = snapTargetVertex.vagu;
                                        snappedVertex.vagv = snapTargetVertex.vagv;
                                    }
                                }
                            }
                            else if (useAveragedPositionForAlignment)
                            {
                                // Across two islands with averaging, each island aligns its own
                                // loop to the pair midpoints, so the two sides meet halfway.
                                edgeIsland.Align(edgeLoop, edge1LoopVertices, edgeLoopToUseInUndo);
                                edge2Island.Align(edge2Loop, edge2LoopVertices, edgeLoopToUseInUndo);
                            }
                            else
                            {
                                // Otherwise only the moving island is aligned, with its loop
                                // pulled onto the target positions; the target island stays put.
                                edgeIsland.Align(edgeLoop, edge1LoopVertices, targetPositions);
                            }
                            // Sewing replaces the temporary key with a sew step whose undo covers
                            // the before-and-after UVs of both islands. loopPositionsAfter is the after state,
                            // in the same vertex order as loopMovedVertices.
                            if (moveEdgeLoop2ToMatch1 && samePolyAligment)
                            {
                                base.UnconfirmUVMoveKey();
                                // The moving loop's vertices and the target loop's vertices are
                                // passed as the two sides to join, paired by index.
                                ArrayList loopSewVerticesA = edge1LoopVertices;
                                ArrayList redoVerticesToMove = edge2LoopVertices;
                                foreach (UVVertex sewnVertex in edgeIsland.uvVertices)
                                {
                                    loopPositionsAfter.Add(new Vector2(sewnVertex.vagu, sewnVertex.vagv));
                                }
                                foreach (UVVertex sewTargetVertex in edge2Island.uvVertices)
                                {
                                    loopPositionsAfter.Add(new Vector2(sewTargetVertex.vagu, sewTargetVertex.vagv));
                                }
                                // Before the seam conversion, each edge of the combined moving
                                // loop has the isUVPeltEdge flag cleared for its mesh edge, in its
                                // component's aid info.
                                foreach (UVEdge sewnEdge in edgeLoop)
                                {
                                    ((Component)sewnEdge.polyEdge.component).ar_EdgeModelingAidInfos[sewnEdge.polyEdge.edgeIndexInArray].isUVPeltEdge = false;
                                }
                                this.operation.ConvertPeltEdgeSelectionToUVSeams(loopSewVerticesA, redoVerticesToMove, loopMovedVertices, vertices, loopPositionsAfter, "Sew UV");
                            }
                            else if (snapToTwin)
                            {
                                // Weld is always on in snap mode, so a twin snap reaches this
                                // branch only when the loops are not the two sides of one seam.
                                // Its temporary key goes to RecoverFromTemperaryKey rather than
                                // being confirmed.
                                this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                            else
                            {
                                // A plain loop align keeps its result as a move step.
                                base.ConfirmUVMoveKey();
                            }
                        }
                    }
                    else if (!snapToTwin)
                    {
                        // Two border edges whose mesh vertices match, either directly or
                        // crosswise, are the two sides of one seam. For example, a moving edge P→Q
                        // against a target edge Q→P matches crosswise.
                        var isSamePosition = false;
                        if (((uVEdge.faceA == null) || (uVEdge.faceB == null))
                            && ((selectedEdge2.faceA == null) || (selectedEdge2.faceB == null)))
                        {
                            if ((uVEdge.vertA.vertex == selectedEdge2.vertA.vertex) && (uVEdge.vertB.vertex == selectedEdge2.vertB.vertex))
                            {
                                isSamePosition = true;
                            }
                            else if ((uVEdge.vertA.vertex == selectedEdge2.vertB.vertex) && (uVEdge.vertB.vertex == selectedEdge2.vertA.vertex))
                            {
                                isSamePosition = true;
                            }
                        }
                        // The seam test is passed to the edge dialog, and below it also decides
                        // whether a weld gets sewn.
                        bool isSelectionAffected = isSamePosition;
                        UVEdgeAlignOptionForm edgeAlignOptionForm = new UVEdgeAlignOptionForm(isSelectionAffected, base.graphicWindow, null);
                        // The dialog's return value is not read; only its three flags matter. With
                        // none of them set, nothing moves, but the render at the end still runs.
                        edgeAlignOptionForm.ShowDialog();
                        bool align = edgeAlignOptionForm.align;
                        bool alignScale = edgeAlignOptionForm.alignScale;
                        bool weldScale = edgeAlignOptionForm.weldScale;
                        edgeAlignOptionForm.Dispose();
                        if ((align || alignScale) || weldScale)
                        {
                            base.CreateTemperaryUVMoveKey("Target uv edge align", true);
                            // The moving island's before positions, in uvVertices order and taken
                            // before any mirror, serve as the before state for the sew undo.
                            ArrayList aToZPositions = new ArrayList();
                            foreach (UVVertex beforeVertex in edgeIsland.uvVertices)
                            {
                                aToZPositions.Add(new Vector2(beforeVertex.vagu, beforeVertex.vagv));
                            }
                            if (edgeIsland != edge2Island)
                            {
                                // A weld across two islands checks whether each edge touches a
                                // flipped face, testing faceA first and then faceB. When only one
                                // of the edges does, the moving island is mirrored in u, and the
                                // align that follows moves the mirrored island into place.
                                if (weldScale)
                                {
                                    bool edgeTouchesFlippedFace = false;
                                    if ((uVEdge.faceA != null) && UVFace.Flipped(uVEdge.faceA))
                                    {
                                        edgeTouchesFlippedFace = true;
                                    }
                                    else if ((uVEdge.faceB != null) && UVFace.Flipped(uVEdge.faceB))
                                    {
                                        edgeTouchesFlippedFace = true;
                                    }
                                    bool edge2TouchesFlippedFace = false;
                                    if ((selectedEdge2.faceA != null) && UVFace.Flipped(selectedEdge2.faceA))
                                    {
                                        edge2TouchesFlippedFace = true;
                                    }
                                    else if ((selectedEdge2.faceB != null) && UVFace.Flipped(selectedEdge2.faceB))
                                    {
                                        edge2TouchesFlippedFace = true;
                                    }
                                    if (edgeTouchesFlippedFace != edge2TouchesFlippedFace)
                                    {
                                        foreach (UVVertex mirroredIslandVertex in edgeIsland.uvVertices)
                                        {
                                            mirroredIslandVertex.vagu = 1f - mirroredIslandVertex.vagu;
                                        }
                                    }
                                }
                            }
                            // Only a weld of one seam keeps the target edge's own direction; in
                            // every other case the direction may be reversed below.
                            var useScaleAlignmentForAffect1Only = true;
                            if (weldScale)
                            {
                                if (isSelectionAffected)
                                {
                                    useScaleAlignmentForAffect1Only = false;
                                }
                            }
                            // UVs are read after any mirror and stored as (u, v, 0) so that the
                            // rotation can be taken about Z.
                            Vector3 edgeStart = new Vector3(uVEdge.vertA.vagu, uVEdge.vertA.vagv, 0f);
                            Vector3 edgeEnd = new Vector3(uVEdge.vertB.vagu, uVEdge.vertB.vagv, 0f);
                            Vector3 edge2Start = new Vector3(selectedEdge2.vertA.vagu, selectedEdge2.vertA.vagv, 0f);
                            Vector3 edge2End = new Vector3(selectedEdge2.vertB.vagu, selectedEdge2.vertB.vagv, 0f);
                            // For a crosswise seam the target's ends are swapped, so the moving
                            // edge's start lands on the UV vertex belonging to the same mesh
                            // vertex.
                            if (weldScale && (uVEdge.vertA.vertex == selectedEdge2.vertB.vertex) && (uVEdge.vertB.vertex == selectedEdge2.vertA.vertex))
                            {
                                Vector3 swappedEnd = edge2Start;
                                edge2Start = edge2End;
                                edge2End = swappedEnd;
                            }
                            Vector3 edgeMid = 0.5f * (edgeStart + edgeEnd);
                            Vector3 edge2Mid = 0.5f * (edge2Start + edge2End);
                            Vector3 edgeVector = edgeEnd - edgeStart;
                            Vector3 edge2Vector = edge2End - edge2Start;
                            Vector3 edgeDirection = My3DUtil.NormalizeVector3(edgeVector);
                            Vector3 edge2Direction = My3DUtil.NormalizeVector3(edge2Vector);
                            // Target-to-source length ratio. A zero-length moving edge gives
                            // Infinity or NaN, but then edgeDirection is zero and this branch is
                            // skipped.
                            float edgeLengthRatio = edge2Vector.Length() / edgeVector.Length();
                            if ((edgeDirection != Vector3.Zero) && (edge2Direction != Vector3.Zero))
                            {
                                // If the two directions point more than 90 degrees apart, the
                                // target direction is reversed so the island turns the short way.
                                // For example, +u against -u gives a dot product of -1 and a turn
                                // of 0 instead of 180 degrees. A seam weld skips this because its
                                // ends are already paired.
                                if (useScaleAlignmentForAffect1Only && (Vector3.Dot(edgeDirection, edge2Direction) < 0f))
                                {
                                    edge2Direction = -edge2Direction;
                                }
                                float angleBetweenTwoVectors = My3DUtil.GetAngleBetweenTwoVectors(edgeDirection, edge2Direction, new Vector3(0f, 0f, 1f));
                                Matrix edgeMidTranslation = Matrix.Translation(edgeMid);
                                Matrix edge2MidTranslation = Matrix.Translation(edge2Mid);
                                if ((align || alignScale) || weldScale)
                                {
                                    ArrayList edgeMovedVertices = new ArrayList();
                                    ArrayList vertices = new ArrayList();
                                    foreach (UVVertex edgeMovedVertex in edgeIsland.uvVertices)
                                    {
                                        edgeMovedVertices.Add(edgeMovedVertex);
                                    }
                                    // Plain align keeps the island's size, while the two scaling
                                    // modes stretch it in u and v by the length ratio; a 0.1 edge
                                    // aligned onto a 0.3 edge is scaled by 3.
                                    Matrix scaleMatrix = Matrix.Identity;
                                    if (alignScale || weldScale)
                                    {
                                        scaleMatrix = Matrix.Scaling(edgeLengthRatio, edgeLengthRatio, 1f);
                                    }
                                    // The transform moves the edge midpoint to the origin, rotates
                                    // about Z, scales, then moves to the target midpoint. With no
                                    // rotation, midpoints (0.2, 0.2) and (0.6, 0.2) and ratio 2
                                    // take a vertex at (0.3, 0.2) to (0.1, 0), then (0.2, 0), then
                                    // (0.8, 0.2).
                                    Matrix alignTransform = ((Matrix.Invert(edgeMidTranslation)
                                        * Matrix.RotationZ(angleBetweenTwoVectors))
                                        * scaleMatrix)
                                        * edge2MidTranslation;
                                    foreach (UVVertex transformedVertex in edgeIsland.uvVertices)
                                    {
                                        Vector3 transformedPosition = new Vector3(transformedVertex.vagu, transformedVertex.vagv, 0f);
                                        transformedPosition = Vector3.TransformCoordinate(transformedPosition, alignTransform);
                                        transformedVertex.vagu = transformedPosition.X;
                                        transformedVertex.vagv = transformedPosition.Y;
                                    }
                                    // Only a weld of two sides of one seam is sewn. The temporary
                                    // key is unconfirmed so that the sew call receives
                                    // aToZPositions as the before state and the positions gathered
                                    // below as the after state.
                                    if (weldScale && isSelectionAffected)
                                    {
                                        base.UnconfirmUVMoveKey();
                                        ArrayList edgeSewVerticesA = new ArrayList();
                                        ArrayList edgeSewVerticesB = new ArrayList();
                                        // Pairs the UV vertices by matching end. If the ends are
                                        // the same mesh vertices they pair directly, otherwise
                                        // crosswise.
                                        if ((uVEdge.vertA.vertex == selectedEdge2.vertA.vertex) && (uVEdge.vertB.vertex == selectedEdge2.vertB.vertex))
                                        {
                                            edgeSewVerticesA.Add(uVEdge.vertA);
                                            edgeSewVerticesA.Add(uVEdge.vertB);
                                            edgeSewVerticesB.Add(selectedEdge2.vertA);
                                            edgeSewVerticesB.Add(selectedEdge2.vertB);
                                        }
                                        else
                                        {
                                            edgeSewVerticesA.Add(uVEdge.vertA);
                                            edgeSewVerticesA.Add(uVEdge.vertB);
                                            edgeSewVerticesB.Add(selectedEdge2.vertB);
                                            edgeSewVerticesB.Add(selectedEdge2.vertA);
                                        }
                                        // After positions follow the same uvVertices order as
                                        // edgeMovedVertices and aToZPositions, and only the moving
                                        // island is listed. The next line clears the edge's pelt
                                        // flag before the conversion joins the paired end
                                        // vertices.
                                        foreach (UVVertex afterVertex in edgeIsland.uvVertices)
                                        {
                                            vertices.Add(new Vector2(afterVertex.vagu, afterVertex.vagv));
                                        }
                                        ((Component)uVEdge.polyEdge.component).ar_EdgeModelingAidInfos[uVEdge.polyEdge.edgeIndexInArray].isUVPeltEdge = false;
                                        this.operation.ConvertPeltEdgeSelectionToUVSeams(edgeSewVerticesA, edgeSewVerticesB, edgeMovedVertices, aToZPositions, vertices, "Sew UV");
                                    }
                                    else
                                    {
                                        // Any other edge align is kept as a plain move step.
                                        base.ConfirmUVMoveKey();
                                    }
                                }
                            }
                            else
                            {
                                // A zero-length edge on either side gives no direction, so nothing
                                // is transformed and the temporary key goes to
                                // RecoverFromTemperaryKey instead of being confirmed.
                                this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                        }
                    }
                }
                // This runs on every path that reaches the end, including cancelled dialogs and
                // snaps that moved nothing; only the early returns above skip it.
                base.FlipStateUpdateNeeded = true;
                base.FullRender();
                base.UpdateMeshUVMappings();
            }
        }
    }
}
