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
            /// Aligns edge objA onto edge objB, or, with no objB, aligns a border edge onto the
            /// other UV edge that shares its polygon edge. With matching selection loops it aligns
            /// whole loops and can sew them; otherwise it aligns the single edge pair. A temporary
            /// undo key is opened before any change and is then confirmed, unconfirmed for a sew,
            /// or rolled back.
            /// </summary>
            protected override void TargetEdgeAlign(object objA, object objB)
            {
                // Set only when objB is null and objA is a border edge; this drives the no-dialog
                // "snap to twin" path.
                var flag = false;

                var uVEdge = (UVEdge)objA;
                var selectedEdge2 = (UVEdge)objB;
                // Without a target, only a border edge (one face missing) can find a partner; an
                // inner edge without objB goes on with a null target, finds no island for it, and
                // ends with only the redraw calls.
                if (objB == null)
                {
                    if (uVEdge.faceA == null || uVEdge.faceB == null)
                    {
                        flag = true;
                        foreach (UVEdge edge2 in this.uvPolyEdges)
                        {
                            // Another UV edge on the same polygon edge is the same mesh edge cut
                            // into a seam elsewhere in the UV layout.
                            if (edge2 != uVEdge && edge2.polyEdge == uVEdge.polyEdge)
                            {
                                selectedEdge2 = edge2;
                                break;
                            }
                        }
                        // No twin on the same polygon edge means there is nothing to align to.
                        if (selectedEdge2 == null)
                        {
                            return;
                        }
                    }
                }
                // Each edge is looked up in the island that holds it; the first match wins if an
                // edge were ever listed twice.
                UVIsland item = null;
                UVIsland island2 = null;
                foreach (UVIsland island3 in this.uvIslands)
                {
                    if (island3.uvEdges.Contains(uVEdge))
                    {
                        item = island3;
                        break;
                    }
                }
                foreach (UVIsland island4 in this.uvIslands)
                {
                    if (island4.uvEdges.Contains(selectedEdge2))
                    {
                        island2 = island4;
                        break;
                    }
                }
                if ((item != null) && (island2 != null))
                {
                    // Snapping a border edge onto its twin in the same island is not handled here.
                    if (flag && (item == island2))
                    {
                        return;
                    }
                    ArrayList array = null;
                    ArrayList list4 = null;
                    // The user's selection on both islands is saved, replaced by the edge and its
                    // matching border edges for the loop search, and put back afterwards, so the
                    // twin path leaves the visible selection unchanged.
                    if (flag)
                    {
                        array = new ArrayList();
                        foreach (UVEdge edge3 in item.uvEdges)
                        {
                            if (edge3.selected)
                            {
                                array.Add(edge3);
                            }
                        }
                        list4 = new ArrayList();
                        foreach (UVEdge edge4 in island2.uvEdges)
                        {
                            if (edge4.selected)
                            {
                                list4.Add(edge4);
                            }
                        }
                        ArrayList list5 = this.GetMatchingBorderEdges(uVEdge, island2, selectedEdge2);
                        foreach (UVEdge edge5 in item.uvEdges)
                        {
                            edge5.selected = false;
                        }
                        foreach (UVEdge island2Edge in island2.uvEdges)
                        {
                            island2Edge.selected = false;
                        }
                        uVEdge.selected = true;
                        foreach (UVEdge edge6 in list5)
                        {
                            edge6.selected = true;
                        }
                    }
                    ArrayList edgeLoop = null;
                    ArrayList edge2Loop = null;
                    ArrayList edge1LoopVertices = null;
                    ArrayList edge2LoopVertices = null;
                    ArrayList additionalEdgeLoops = new ArrayList();
                    ArrayList additionalEdge2Loops = new ArrayList();
                    ArrayList additionalEdge1LoopVertices = new ArrayList();
                    ArrayList additionalEdge2LoopVertices = new ArrayList();
                    // Loops are searched only in edge or polygon mode or on the twin path, and
                    // only from a selected first edge; otherwise the loop lists stay null and the
                    // single-edge branch runs.
                    if (((this.cbxEdge.Checked || this.cbxPolygon.Checked) || flag) && (uVEdge.selected && (island2 != null)))
                    {
                        this.FindMatchingSelectionLoops(item, island2, uVEdge, selectedEdge2, out edgeLoop, out edge2Loop, out edge1LoopVertices, out edge2LoopVertices, out additionalEdgeLoops, out additionalEdge2Loops, out additionalEdge1LoopVertices, out additionalEdge2LoopVertices);
                    }
                    // Restores the selection saved above, now that the loop search has used the
                    // temporary one.
                    if (array != null)
                    {
                        foreach (UVEdge edge7 in item.uvEdges)
                        {
                            edge7.selected = false;
                        }
                        foreach (UVEdge edge8 in array)
                        {
                            edge8.selected = true;
                        }
                    }
                    if (list4 != null)
                    {
                        foreach (UVEdge edge9 in island2.uvEdges)
                        {
                            edge9.selected = false;
                        }
                        foreach (UVEdge edge10 in list4)
                        {
                            edge10.selected = true;
                        }
                    }
                    // On the twin path, extra disjoint loops make the match ambiguous, so nothing
                    // is changed.
                    if (flag && (additionalEdgeLoops.Count > 0))
                    {
                        return;
                    }
                    // On the twin path, the edge whose midpoint is nearer the cursor (in UV window
                    // pixels) stays put and the other island moves; a tie keeps the swap. Outside
                    // that path alignTarget is false and the order is as passed.
                    bool alignTarget = flag;
                    if (flag)
                    {
                        Point point2 = this.ctrlUVWindow.PointToClient(Cursor.Position);
                        Vector2 vector = new Vector2((float)point2.X, (float)point2.Y);
                        Vector2 v = base.GetUVWindowPoint(uVEdge.vertA.vagu, uVEdge.vertA.vagv);
                        Vector2 vector4 = base.GetUVWindowPoint(uVEdge.vertB.vagu, uVEdge.vertB.vagv);
                        Vector2 vector6 = base.GetUVWindowPoint(selectedEdge2.vertA.vagu, selectedEdge2.vertA.vagv);
                        Vector2 vector8 = base.GetUVWindowPoint(selectedEdge2.vertB.vagu, selectedEdge2.vertB.vagv);
                        Vector2 vector10 = 0.5f * (v + vector4);
                        Vector2 vector11 = 0.5f * (vector6 + vector8);
                        float num3 = (vector10 - vector).Length();
                        float num4 = (vector11 - vector).Length();
                        if (num3 > num4)
                        {
                            alignTarget = false;
                        }
                    }
                    // Swaps roles so that uVEdge/item is always the side that moves and
                    // selectedEdge2/island2 the side it moves to.
                    if (alignTarget)
                    {
                        UVEdge edge11 = uVEdge;
                        uVEdge = selectedEdge2;
                        selectedEdge2 = edge11;
                        if ((island2 != null) && (island2 != item))
                        {
                            UVIsland island5 = item;
                            item = island2;
                            island2 = island5;
                        }
                    }
                    // Loop alignment needs both loops with equal edge counts and equal vertex
                    // counts so the vertices can be paired by index.
                    if (((edgeLoop != null) && (edge2Loop != null)) && (edgeLoop.Count == edge2Loop.Count)
                        && ((edge1LoopVertices != null) && (edge2LoopVertices != null)) && (edge1LoopVertices.Count == edge2LoopVertices.Count))
                    {
                        // The loops were found before the role swap, so they are swapped here too
                        // to stay paired with uVEdge and selectedEdge2.
                        if (alignTarget)
                        {
                            ArrayList list8 = edgeLoop;
                            edgeLoop = edge2Loop;
                            edge2Loop = list8;
                            ArrayList list9 = edge1LoopVertices;
                            edge1LoopVertices = edge2LoopVertices;
                            edge2LoopVertices = list9;
                        }
                        ArrayList combinedEdgeLoop = new ArrayList();
                        ArrayList combinedEdge2Loop = new ArrayList();
                        ArrayList combinedEdge1LoopVertices = new ArrayList();
                        ArrayList combinedEdge2LoopVertices = new ArrayList();
                        // The auto-pose fit uses only the main loop's end points, so it keeps
                        // these lists before the extra loops are appended.
                        ArrayList edge1LoopVerticesToUseInForm = edge1LoopVertices;
                        ArrayList edge2LoopVerticesToUseInForm = edge2LoopVertices;
                        // Main loop first, then each extra loop in order on both sides, so index n
                        // still pairs the same vertices across the two lists.
                        foreach (object edge12 in edgeLoop)
                        {
                            combinedEdgeLoop.Add(edge12);
                        }
                        foreach (object edge13 in edge2Loop)
                        {
                            combinedEdge2Loop.Add(edge13);
                        }
                        foreach (object vertex in edge1LoopVertices)
                        {
                            combinedEdge1LoopVertices.Add(vertex);
                        }
                        foreach (object vertex2 in edge2LoopVertices)
                        {
                            combinedEdge2LoopVertices.Add(vertex2);
                        }
                        for (int i = 0; i < additionalEdgeLoops.Count; i++)
                        {
                            ArrayList list10 = (ArrayList)additionalEdgeLoops[i];
                            foreach (object edge14 in list10)
                            {
                                combinedEdgeLoop.Add(edge14);
                            }
                        }
                        for (int j = 0; j < additionalEdge2Loops.Count; j++)
                        {
                            ArrayList list11 = (ArrayList)additionalEdge2Loops[j];
                            foreach (object edge15 in list11)
                            {
                                combinedEdge2Loop.Add(edge15);
                            }
                        }
                        for (int k = 0; k < additionalEdge1LoopVertices.Count; k++)
                        {
                            ArrayList list12 = (ArrayList)additionalEdge1LoopVertices[k];
                            foreach (object vertex3 in list12)
                            {
                                combinedEdge1LoopVertices.Add(vertex3);
                            }
                        }
                        for (int m = 0; m < additionalEdge2LoopVertices.Count; m++)
                        {
                            ArrayList list13 = (ArrayList)additionalEdge2LoopVertices[m];
                            foreach (object vertex4 in list13)
                            {
                                combinedEdge2LoopVertices.Add(vertex4);
                            }
                        }
                        edgeLoop = combinedEdgeLoop;
                        edge2Loop = combinedEdge2Loop;
                        edge1LoopVertices = combinedEdge1LoopVertices;
                        edge2LoopVertices = combinedEdge2LoopVertices;
                        bool samePolyAligment = true;
                        // True only when every paired vertex is the same mesh vertex, meaning the
                        // loops are two sides of one cut and can be sewn.
                        for (int n = 0; n < edge1LoopVertices.Count; n++)
                        {
                            UVVertex vertex5 = (UVVertex)edge1LoopVertices[n];
                            UVVertex vertex6 = (UVVertex)edge2LoopVertices[n];
                            if (vertex5.vertex != vertex6.vertex)
                            {
                                samePolyAligment = false;
                                break;
                            }
                        }
                        DialogResult oK = DialogResult.OK;
                        bool useAveragedPositionForAlignment = false;
                        bool moveEdgeLoop2ToMatch1 = true;
                        bool autoPose = true;
                        bool isSelectionAffected = false;
                        // The twin path skips the dialog and uses the defaults: snap to the
                        // target, sew, auto pose, whole island.
                        if (!flag)
                        {
                            UVEdgeLoopAlignOptionForm form = new UVEdgeLoopAlignOptionForm(samePolyAligment, base.graphicWindow, null);
                            oK = form.ShowDialog();
                            useAveragedPositionForAlignment = form.avePos;
                            moveEdgeLoop2ToMatch1 = form.weld;
                            autoPose = form.AutoPose;
                            isSelectionAffected = form.AffectSelectedOnly;
                            form.Dispose();
                        }
                        if (oK == DialogResult.OK)
                        {
                            // Records the undo state before any UV is changed; every branch below
                            // must confirm, unconfirm or roll back this key.
                            base.CreateTemperaryUVMoveKey("Target uv edge align", true);
                            ArrayList aToZPositions = null;
                            // Auto pose moves the whole island into place before the vertex snap.
                            // aToZPositions keeps the island's positions from before the pose, as
                            // the starting state for the sew undo.
                            if (autoPose && item != island2)
                            {
                                aToZPositions = new ArrayList();
                                for (int num6 = 0; num6 < item.uvVertices.Count; num6++)
                                {
                                    UVVertex vertex7 = (UVVertex)item.uvVertices[num6];
                                    aToZPositions.Add(new Vector2(vertex7.vagu, vertex7.vagv));
                                }
                                // Mirroring is considered only when both edges are borders. Each
                                // loop counts as flipped if more of its edges touch a flipped face
                                // than not; a tie counts as not flipped. Different results mirror
                                // u as 1-u on the moving island.
                                if ((uVEdge.faceA == null) || (uVEdge.faceB == null))
                                {
                                    if ((selectedEdge2.faceA == null) || (selectedEdge2.faceB == null))
                                    {
                                        int num7 = 0;
                                        int num8 = 0;
                                        foreach (UVEdge edge16 in edgeLoop)
                                        {
                                            if ((edge16.faceA != null) && UVFace.Flipped(edge16.faceA))
                                            {
                                                num8++;
                                            }
                                            else if ((edge16.faceB != null) && UVFace.Flipped(edge16.faceB))
                                            {
                                                num8++;
                                            }
                                            else
                                            {
                                                num7++;
                                            }
                                        }
                                        bool flag3 = num8 > num7;
                                        num7 = 0;
                                        num8 = 0;
                                        foreach (UVEdge edge17 in edge2Loop)
                                        {
                                            if ((edge17.faceA != null) && UVFace.Flipped(edge17.faceA))
                                            {
                                                num8++;
                                            }
                                            else if ((edge17.faceB != null) && UVFace.Flipped(edge17.faceB))
                                            {
                                                num8++;
                                            }
                                            else
                                            {
                                                num7++;
                                            }
                                        }
                                        bool flag4 = num8 > num7;
                                        if (flag3 != flag4)
                                        {
                                            foreach (UVVertex vertex8 in item.uvVertices)
                                            {
                                                vertex8.vagu = 1f - vertex8.vagu;
                                            }
                                        }
                                    }
                                }
                                // The loops are treated as chords from first to last vertex. Each
                                // chord gets a frame in the XZ plane: its midpoint as origin, its
                                // direction as X, up as Y and X×up as Z.
                                UVVertex vertex9 = (UVVertex)edge1LoopVerticesToUseInForm[0];
                                UVVertex vertex10 = (UVVertex)edge1LoopVerticesToUseInForm[edge1LoopVerticesToUseInForm.Count - 1];
                                UVVertex vertex11 = (UVVertex)edge2LoopVerticesToUseInForm[0];
                                UVVertex vertex12 = (UVVertex)edge2LoopVerticesToUseInForm[edge2LoopVerticesToUseInForm.Count - 1];
                                Vector2 vector12 = new Vector2(vertex9.vagu, vertex9.vagv);
                                Vector2 vector13 = new Vector2(vertex10.vagu, vertex10.vagv);
                                Vector2 vector14 = new Vector2(vertex11.vagu, vertex11.vagv);
                                Vector2 vector15 = new Vector2(vertex12.vagu, vertex12.vagv);
                                Vector2 vector16 = 0.5f * (vector12 + vector13);
                                Vector2 vector17 = vector13 - vector12;
                                Vector2 vector18 = 0.5f * (vector14 + vector15);
                                Vector2 vector19 = vector15 - vector14;
                                Vector3 vec = My3DUtil.NormalizeVector3(new Vector3(vector17.X, 0f, vector17.Y));
                                Vector3 vector21 = My3DUtil.NormalizeVector3(new Vector3(vector19.X, 0f, vector19.Y));
                                // A loop whose first and last vertices coincide, such as a closed
                                // loop, has no direction, so the pose step is skipped.
                                if ((vec != Vector3.Zero) && (vector21 != Vector3.Zero))
                                {
                                    Vector3 up = new Vector3(0f, 1f, 0f);
                                    Vector3 vector24 = Vector3.Cross(vec, up);
                                    Vector3 vector25 = Vector3.Cross(vector21, up);
                                    Matrix matrix = Matrix.Translation(new Vector3(vector16.X, 0f, vector16.Y));
                                    matrix.M11 = vec.X;
                                    matrix.M12 = vec.Y;
                                    matrix.M13 = vec.Z;
                                    matrix.M21 = up.X;
                                    matrix.M22 = up.Y;
                                    matrix.M23 = up.Z;
                                    matrix.M31 = vector24.X;
                                    matrix.M32 = vector24.Y;
                                    matrix.M33 = vector24.Z;
                                    var matrix2 = Matrix.Translation(new Vector3(vector18.X, 0f, vector18.Y));
                                    matrix2.M11 = vector21.X;
                                    matrix2.M12 = vector21.Y;
                                    matrix2.M13 = vector21.Z;
                                    matrix2.M21 = up.X;
                                    matrix2.M22 = up.Y;
                                    matrix2.M23 = up.Z;
                                    matrix2.M31 = vector25.X;
                                    matrix2.M32 = vector25.Y;
                                    matrix2.M33 = vector25.Z;
                                    // Scale is the ratio of the target loop's polyline length to
                                    // the moving loop's. For example, lengths 2 and 3 give a scale
                                    // of 1.5.
                                    float num9 = 0f;
                                    for (int num10 = 0; num10 < (edge1LoopVerticesToUseInForm.Count - 1); num10++)
                                    {
                                        UVVertex currentVertex = (UVVertex)edge1LoopVerticesToUseInForm[num10];
                                        UVVertex nextVertex = (UVVertex)edge1LoopVerticesToUseInForm[num10 + 1];
                                        num9 += (new Vector2(currentVertex.vagu, currentVertex.vagv) - new Vector2(nextVertex.vagu, nextVertex.vagv)).Length();
                                    }
                                    float num11 = 0f;
                                    for (int num12 = 0; num12 < (edge2LoopVerticesToUseInForm.Count - 1); num12++)
                                    {
                                        UVVertex currentVertex = (UVVertex)edge2LoopVerticesToUseInForm[num12];
                                        UVVertex nextVertex = (UVVertex)edge2LoopVerticesToUseInForm[num12 + 1];
                                        num11 += (new Vector2(currentVertex.vagu, currentVertex.vagv) - new Vector2(nextVertex.vagu, nextVertex.vagv)).Length();
                                    }
                                    float num13 = num11 / num9;
                                    // Degenerate ratios, including the ones from a zero-length
                                    // loop, fall back to 1 so the island is not blown up or
                                    // collapsed.
                                    if ((num13 > 1000000f) || (num13 < 1E-06f))
                                    {
                                        num13 = 1f;
                                    }
                                    // Maps the moving frame to the origin, scales it, then places
                                    // it in the target frame. This rotates and moves the island so
                                    // its chord lies on the target's.
                                    Matrix matrix3 = Matrix.Invert(matrix) * Matrix.Scaling(new Vector3(num13, num13, num13)) * matrix2;
                                    foreach (UVVertex vertex13 in item.uvVertices)
                                    {
                                        Vector3 vector26 = Vector3.TransformCoordinate(new Vector3(vertex13.vagu, 0f, vertex13.vagv), matrix3);
                                        vertex13.vagu = vector26.X;
                                        vertex13.vagv = vector26.Z;
                                    }
                                }
                            }
                            // list15 holds the target positions, and edgeLoopToUseInUndo the
                            // midpoints of each pair used for averaged alignment.
                            ArrayList list15 = new ArrayList();
                            ArrayList edgeLoopToUseInUndo = new ArrayList();
                            for (int num14 = 0; num14 < edge1LoopVertices.Count; num14++)
                            {
                                UVVertex vertex14 = (UVVertex)edge1LoopVertices[num14];
                                UVVertex vertex15 = (UVVertex)edge2LoopVertices[num14];
                                Vector2 position1 = new Vector2(vertex14.vagu, vertex14.vagv);
                                Vector2 vector28 = new Vector2(vertex15.vagu, vertex15.vagv);
                                list15.Add(vector28);
                                edgeLoopToUseInUndo.Add((position1 + vector28) * 0.5f);
                            }
                            ArrayList list17 = new ArrayList();
                            ArrayList vertices = new ArrayList();
                            ArrayList list24 = new ArrayList();
                            // Starting positions for the sew undo: pre-pose positions for the
                            // moving island when auto pose ran, current ones otherwise, followed
                            // by the target island. The order must match list17.
                            for (int num15 = 0; num15 < item.uvVertices.Count; num15++)
                            {
                                UVVertex vertex16 = (UVVertex)item.uvVertices[num15];
                                list17.Add(vertex16);
                                if (aToZPositions != null)
                                {
                                    vertices.Add(aToZPositions[num15]);
                                }
                                else
                                {
                                    vertices.Add(new Vector2(vertex16.vagu, vertex16.vagv));
                                }
                            }
                            foreach (UVVertex vertex17 in island2.uvVertices)
                            {
                                list17.Add(vertex17);
                                vertices.Add(new Vector2(vertex17.vagu, vertex17.vagv));
                            }
                            // For one island, or for selected-only alignment, vertices are moved
                            // directly rather than through one island Align per side.
                            if ((item == island2) || isSelectionAffected)
                            {
                                if (useAveragedPositionForAlignment)
                                {
                                    ArrayList list18 = new ArrayList();
                                    foreach (UVEdge edge22 in edgeLoop)
                                    {
                                        list18.Add(edge22);
                                    }
                                    foreach (UVEdge edge23 in edge2Loop)
                                    {
                                        list18.Add(edge23);
                                    }
                                    ArrayList list19 = new ArrayList();
                                    foreach (UVVertex vertex18 in edge1LoopVertices)
                                    {
                                        list19.Add(vertex18);
                                    }
                                    foreach (UVVertex vertex19 in edge2LoopVertices)
                                    {
                                        list19.Add(vertex19);
                                    }
                                    ArrayList list20 = new ArrayList();
                                    // Always true here, so list20 always gets the midpoints,
                                    // twice, to line up with the combined edge and vertex lists.
                                    if (useAveragedPositionForAlignment)
                                    {
                                        foreach (Vector2 averagedPosition in edgeLoopToUseInUndo)
                                        {
                                            list20.Add(averagedPosition);
                                        }
                                        foreach (Vector2 vector35 in edgeLoopToUseInUndo)
                                        {
                                            list20.Add(vector35);
                                        }
                                    }
                                    else
                                    {
                                        foreach (Vector2 vector36 in list15)
                                        {
                                            list20.Add(vector36);
                                        }
                                        foreach (Vector2 vector37 in list15)
                                        {
                                            list20.Add(vector37);
                                        }
                                    }
                                    // With affect-selected-only and averaged position, no vertex
                                    // is moved in this branch.
                                    if (!isSelectionAffected)
                                    {
                                        item.Align(list18, list19, list20);
                                    }
                                }
                                else
                                {
                                    // Plain snap: each moving vertex takes its partner's UV
                                    // exactly.
                                    for (int num20 = 0; num20 < edge1LoopVertices.Count; num20++)
                                    {
                                        UVVertex vertex22 = (UVVertex)edge1LoopVertices[num20];
                                        UVVertex vertex23 = (UVVertex)edge2LoopVertices[num20];
                                        vertex22.vagu = vertex23.vagu;
                                        vertex22.vagv = vertex23.vagv;
                                    }
                                }
                            }
                            else if (useAveragedPositionForAlignment)
                            {
                                // Averaged mode moves both islands onto the shared midpoints;
                                // otherwise only the moving island goes to the target.
                                item.Align(edgeLoop, edge1LoopVertices, edgeLoopToUseInUndo);
                                island2.Align(edge2Loop, edge2LoopVertices, edgeLoopToUseInUndo);
                            }
                            else
                            {
                                item.Align(edgeLoop, edge1LoopVertices, list15);
                            }
                            // Sewing replaces the temporary key with a sew step whose undo covers
                            // the before-and-after UVs of both islands. list24 is the after state,
                            // in the same vertex order as list17.
                            if (moveEdgeLoop2ToMatch1 && samePolyAligment)
                            {
                                base.UnconfirmUVMoveKey();
                                ArrayList list22 = edge1LoopVertices;
                                ArrayList redoVerticesToMove = edge2LoopVertices;
                                foreach (UVVertex vertex24 in item.uvVertices)
                                {
                                    list24.Add(new Vector2(vertex24.vagu, vertex24.vagv));
                                }
                                foreach (UVVertex vertex25 in island2.uvVertices)
                                {
                                    list24.Add(new Vector2(vertex25.vagu, vertex25.vagv));
                                }
                                // Clears the pelt flag on the moving loop's mesh edges before they
                                // are turned into seams.
                                foreach (UVEdge edge24 in edgeLoop)
                                {
                                    ((Component)edge24.polyEdge.component).ar_EdgeModelingAidInfos[edge24.polyEdge.edgeIndexInArray].isUVPeltEdge = false;
                                }
                                this.operation.ConvertPeltEdgeSelectionToUVSeams(list22, redoVerticesToMove, list17, vertices, list24, "Sew UV");
                            }
                            else if (flag)
                            {
                                // The twin path without a sew rolls back all its changes.
                                this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                            else
                            {
                                base.ConfirmUVMoveKey();
                            }
                        }
                    }
                    else if (!flag)
                    {
                        // The edges can be sewn only when both are borders of the same mesh edge,
                        // in either direction; the dialog only offers "affect selected" in that
                        // case.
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
                        bool isSelectionAffected = isSamePosition;
                        UVEdgeAlignOptionForm form2 = new UVEdgeAlignOptionForm(isSelectionAffected, base.graphicWindow, null);
                        form2.ShowDialog();
                        bool align = form2.align;
                        bool alignScale = form2.alignScale;
                        bool weldScale = form2.weldScale;
                        form2.Dispose();
                        // Cancelling all three options changes nothing, and no undo key is made.
                        if ((align || alignScale) || weldScale)
                        {
                            base.CreateTemperaryUVMoveKey("Target uv edge align", true);
                            // Positions before any transform, used as the "before" state if a sew
                            // follows.
                            ArrayList aToZPositions = new ArrayList();
                            foreach (UVVertex vertex26 in item.uvVertices)
                            {
                                aToZPositions.Add(new Vector2(vertex26.vagu, vertex26.vagv));
                            }
                            if (item != island2)
                            {
                                // The moving island is mirrored (u becomes 1-u) when exactly one
                                // of the two edges touches a flipped face, so its winding matches
                                // before the weld.
                                if (weldScale)
                                {
                                    bool flag9 = false;
                                    if ((uVEdge.faceA != null) && UVFace.Flipped(uVEdge.faceA))
                                    {
                                        flag9 = true;
                                    }
                                    else if ((uVEdge.faceB != null) && UVFace.Flipped(uVEdge.faceB))
                                    {
                                        flag9 = true;
                                    }
                                    bool flag10 = false;
                                    if ((selectedEdge2.faceA != null) && UVFace.Flipped(selectedEdge2.faceA))
                                    {
                                        flag10 = true;
                                    }
                                    else if ((selectedEdge2.faceB != null) && UVFace.Flipped(selectedEdge2.faceB))
                                    {
                                        flag10 = true;
                                    }
                                    if (flag9 != flag10)
                                    {
                                        foreach (UVVertex vertex27 in item.uvVertices)
                                        {
                                            vertex27.vagu = 1f - vertex27.vagu;
                                        }
                                    }
                                }
                            }
                            // Without a sew, an edge pointing the other way is flipped so the
                            // island turns by less than 90 degrees. For a sew the true direction
                            // is kept so the matching ends meet.
                            var useScaleAlignmentForAffect1Only = true;
                            if (weldScale)
                            {
                                if (isSelectionAffected)
                                {
                                    useScaleAlignmentForAffect1Only = false;
                                }
                            }
                            Vector3 vector39 = new Vector3(uVEdge.vertA.vagu, uVEdge.vertA.vagv, 0f);
                            Vector3 vector40 = new Vector3(uVEdge.vertB.vagu, uVEdge.vertB.vagv, 0f);
                            Vector3 vector41 = new Vector3(selectedEdge2.vertA.vagu, selectedEdge2.vertA.vagv, 0f);
                            Vector3 vector42 = new Vector3(selectedEdge2.vertB.vagu, selectedEdge2.vertB.vagv, 0f);
                            // For a sew with the edges running in opposite directions, the target
                            // ends are swapped so vertA goes onto the same mesh vertex.
                            if (weldScale && (uVEdge.vertA.vertex == selectedEdge2.vertB.vertex) && (uVEdge.vertB.vertex == selectedEdge2.vertA.vertex))
                            {
                                Vector3 vector43 = vector41;
                                vector41 = vector42;
                                vector42 = vector43;
                            }
                            Vector3 vector44 = 0.5f * (vector39 + vector40);
                            Vector3 vector45 = 0.5f * (vector41 + vector42);
                            Vector3 vector46 = vector40 - vector39;
                            Vector3 vector47 = vector42 - vector41;
                            Vector3 vector48 = My3DUtil.NormalizeVector3(vector46);
                            Vector3 vector49 = My3DUtil.NormalizeVector3(vector47);
                            // Target-to-source length ratio. A zero-length moving edge gives
                            // Infinity or NaN, but then vector48 is zero and this branch is
                            // skipped.
                            float num22 = vector47.Length() / vector46.Length();
                            if ((vector48 != Vector3.Zero) && (vector49 != Vector3.Zero))
                            {
                                if (useScaleAlignmentForAffect1Only && (Vector3.Dot(vector48, vector49) < 0f))
                                {
                                    vector49 = -vector49;
                                }
                                float angleBetweenTwoVectors = My3DUtil.GetAngleBetweenTwoVectors(vector48, vector49, new Vector3(0f, 0f, 1f));
                                Matrix matrix5 = Matrix.Translation(vector44);
                                Matrix matrix6 = Matrix.Translation(vector45);
                                if ((align || alignScale) || weldScale)
                                {
                                    ArrayList list25 = new ArrayList();
                                    ArrayList vertices = new ArrayList();
                                    foreach (UVVertex vertex28 in item.uvVertices)
                                    {
                                        list25.Add(vertex28);
                                    }
                                    Matrix matrix7 = Matrix.Identity;
                                    if (alignScale || weldScale)
                                    {
                                        matrix7 = Matrix.Scaling(num22, num22, 1f);
                                    }
                                    // Moves the moving edge's midpoint to the origin, rotates it
                                    // by the angle between the edges about the UV normal, scales
                                    // it if asked, and puts it on the target midpoint.
                                    Matrix matrix8 = ((Matrix.Invert(matrix5)
                                        * Matrix.RotationZ(angleBetweenTwoVectors))
                                        * matrix7)
                                        * matrix6;
                                    foreach (UVVertex vertex29 in item.uvVertices)
                                    {
                                        Vector3 vector50 = new Vector3(vertex29.vagu, vertex29.vagv, 0f);
                                        vector50 = Vector3.TransformCoordinate(vector50, matrix8);
                                        vertex29.vagu = vector50.X;
                                        vertex29.vagv = vector50.Y;
                                    }
                                    if (weldScale && isSelectionAffected)
                                    {
                                        base.UnconfirmUVMoveKey();
                                        ArrayList list26 = new ArrayList();
                                        ArrayList list27 = new ArrayList();
                                        // Pairs the UV vertices by matching end. If the ends are
                                        // the same mesh vertices they pair directly, otherwise
                                        // crosswise.
                                        if ((uVEdge.vertA.vertex == selectedEdge2.vertA.vertex) && (uVEdge.vertB.vertex == selectedEdge2.vertB.vertex))
                                        {
                                            list26.Add(uVEdge.vertA);
                                            list26.Add(uVEdge.vertB);
                                            list27.Add(selectedEdge2.vertA);
                                            list27.Add(selectedEdge2.vertB);
                                        }
                                        else
                                        {
                                            list26.Add(uVEdge.vertA);
                                            list26.Add(uVEdge.vertB);
                                            list27.Add(selectedEdge2.vertB);
                                            list27.Add(selectedEdge2.vertA);
                                        }
                                        foreach (UVVertex vertex30 in item.uvVertices)
                                        {
                                            vertices.Add(new Vector2(vertex30.vagu, vertex30.vagv));
                                        }
                                        ((Component)uVEdge.polyEdge.component).ar_EdgeModelingAidInfos[uVEdge.polyEdge.edgeIndexInArray].isUVPeltEdge = false;
                                        this.operation.ConvertPeltEdgeSelectionToUVSeams(list26, list27, list25, aToZPositions, vertices, "Sew UV");
                                    }
                                    else
                                    {
                                        base.ConfirmUVMoveKey();
                                    }
                                }
                            }
                            else
                            {
                                // A degenerate edge gives no direction, so the temporary key is
                                // rolled back, which also undoes any mirroring.
                                this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                            }
                        }
                    }
                }
                // Flip state, rendering and mesh UV mappings are refreshed on every path,
                // including the early exits that fall through here.
                base.FlipStateUpdateNeeded = true;
                base.FullRender();
                base.UpdateMeshUVMappings();
            }
        }
    }
}
