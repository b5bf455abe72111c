/*
 * Runs the iterative UV relax loop for a UV unwrap window and maps each UV vertex's coordinates
 * into window pixels. RelaxEdgeAngleIteration starts one relaxer object per processor and builds
 * one relax group per island with movable vertices. It then drives those groups for a number of
 * iterations, rendering and reporting progress at spaced intervals, and afterwards stops the
 * worker threads and closes the iteration form. RelaxCenter_New and RelaxEdge each move vertex UVs
 * (vagu, vagv) in place. UpdateVertexWindowPosition turns those UVs into clamped pixel positions,
 * and Draw runs it before every draw.
 */
using SlimDX;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static LanlaNor.AbstractGraphicWindow;
using static LanlaNor.My3DUtil;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived : UVUnwrapForm
        {
            /// <summary>
            /// paramObjects must hold, in order, an int iteration count, a float extra weight and a
            /// bool face-relax flag; the unboxing casts throw if the types differ.
            /// </summary>
            private void RelaxEdgeAngleIteration(ModelDesigner.IterationForm iterationForm, object[] paramObjects)
            {
                faceAnlgeRelaxers = new ArrayList();
                faceAnlgeRelaxThreads = new ArrayList();
                // One relaxer is created per processor, but only relaxers after the first get a
                // started thread; the first relaxer has no thread here.
                for (int i = 0; i < operation.numProcessors; i++)
                {
                    FaceAnlgeRelaxer faceAnlgeRelaxer = new FaceAnlgeRelaxer();
                    faceAnlgeRelaxers.Add(faceAnlgeRelaxer);
                    if (i > 0)
                    {
                        Thread meshNormalUpdateThread = new Thread(new ThreadStart(faceAnlgeRelaxer.Run));
                        meshNormalUpdateThread.IsBackground = true;
                        meshNormalUpdateThread.Priority = ThreadPriority.Highest;
                        faceAnlgeRelaxThreads.Add(meshNormalUpdateThread);
                        meshNormalUpdateThread.Start();
                    }
                }

                int iterations = (int)paramObjects[0];
                float additionalWeight = (float)paramObjects[1];
                bool faceRelax = (bool)paramObjects[2];

                ComputeInitialElementRelaxLength();
                ArrayList faceAngleRelaxGroups = new ArrayList();
                // The flags are reset only for this island's vertices, but every selected or
                // soft-selected vertex is then flagged. Collecting from uvIsland.uvVertices keeps
                // only this island's flagged vertices in the group.
                foreach (UVIsland uvIsland in uvIslands)
                {
                    foreach (UVVertex uvVert in uvIsland.uvVertices)
                    {
                        uvVert.generalFlag = false;
                    }
                    foreach (UVVertex uvVert2 in selectedUVVerticesInternal)
                    {
                        // Locked or unselectable vertices stay unflagged, so they are never handed
                        // to a relax group as movable.
                        if (!uvVert2.locked && uvVert2.selectable)
                        {
                            uvVert2.generalFlag = true;
                        }
                    }
                    foreach (UVVertex uvVert3 in softSelectedUVVertices)
                    {
                        if (!uvVert3.locked && uvVert3.selectable)
                        {
                            uvVert3.generalFlag = true;
                        }
                    }

                    ArrayList verts = new ArrayList();
                    ArrayList lockedVerts = new ArrayList();
                    foreach (UVVertex uvVert in uvIsland.uvVertices)
                    {
                        if (uvVert.generalFlag)
                        {
                            verts.Add(uvVert);
                        }
                    }
                    bool isSphere = false;
                    // Islands with no movable vertex get no group. lockedVerts is passed empty and
                    // isSphere as false.
                    if (verts.Count > 0)
                    {
                        EdgeAngleRelaxGroup edgeAngleRelaxGroup = new EdgeAngleRelaxGroup(this, uvIsland, verts, lockedVerts, isSphere, iterations, additionalWeight, faceRelax);
                        faceAngleRelaxGroups.Add(edgeAngleRelaxGroup);
                    }
                }

                // With no groups, no move key is created and no relaxing starts, but the thread
                // and form cleanup below still runs.
                if (faceAngleRelaxGroups.Count > 0)
                {

                    string altName = "UV vertex" + (faceRelax ? "+face" : "") + " relax";
                    // The move key is created and confirmed before any vertex moves.
                    CreateTemperaryUVMoveKey(altName, false);
                    ConfirmUVMoveKey();
                    int frameInterval = OnStartRelaxing(iterations);
                    float minRelaxDisplayTimeInterval = GetMinRelaxDisplayTimeInterval(iterations);
                    float relaxStartTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                    int displayIterationInterval = GetInterationPosDisplayInterval(iterations);
                    for (int iteration = 0; iteration < iterations; iteration++)
                    {
                        // Progress is the fraction of iterations started, e.g. iteration 25 of 100
                        // gives 0.25.
                        iterationForm.dataInitializingProgress = (float)iteration / iterations;
                        foreach (EdgeAngleRelaxGroup faceAngleRelaxGroup in faceAngleRelaxGroups)
                        {
                            faceAngleRelaxGroup.Relax(iteration);
                        }
                        // Iteration 0 never renders. A non-positive frameInterval turns off
                        // intermediate rendering.
                        if (iteration > 0 && frameInterval > 0 && iteration % frameInterval == 0)
                        {
                            // Spins until at least minRelaxDisplayTimeInterval has passed since
                            // the previous render, so visible frames are spaced in time even when
                            // iterations are fast.
                            while ((DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - relaxStartTime) <= minRelaxDisplayTimeInterval)
                                ;
                            relaxStartTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                            FullRender();
                        }
                        // Iteration 0 always satisfies this test, so the starting position is
                        // reported at once.
                        if (iteration % displayIterationInterval == 0)
                        {
                            DisplayInterationPosition(iteration);
                            iterationForm.iteratingPos = iteration;
                        }
                        // An exit request takes effect only after the current iteration's relax
                        // and display steps.
                        if (iterationForm.exiting)
                        {
                            break;
                        }
                    }
                    OnEndRelaxing();
                }
                // Cleanup runs whether the loop finished or exited early. The worker threads are
                // aborted rather than joined.
                faceAnlgeRelaxers.Clear();
                foreach (Thread meshNormalUpdateThread2 in faceAnlgeRelaxThreads)
                {
                    meshNormalUpdateThread2.Abort();
                }
                faceAnlgeRelaxThreads.Clear();
                iterationForm.CloseForm();
            }

            /// <summary>
            /// Pulls each vertex toward the average UV of its edge neighbours by the fraction
            /// weight. Vertices are updated in list order, so later vertices already see the moved
            /// positions of earlier ones. Example: neighbours at (0,0) and (1,0) average to
            /// (0.5,0); a vertex at (1,1) with weight 0.5 moves to (0.75,0.5). Locked vertices are
            /// not skipped here.
            /// </summary>
            private void RelaxCenter_New(ArrayList verts, float weight)
            {
                foreach (UVVertex uvVert in verts)
                {
                    float vertCount = 0;
                    Vector2 targetPos = Vector2.Zero;
                    foreach (UVEdge uvEdge in uvVert.uvEdges)
                    {
                        UVVertex otherUVVert = uvEdge.vertA != uvVert ? uvEdge.vertA : uvEdge.vertB;
                        targetPos += new Vector2(otherUVVert.vagu, otherUVVert.vagv);
                        vertCount += 1f;
                    }
                    // A vertex with no edges keeps its position; without this check the average
                    // would divide by zero.
                    if (vertCount > 0)
                    {
                        targetPos /= vertCount;
                        uvVert.vagu = uvVert.vagu + (float)(weight * (targetPos.X - uvVert.vagu));
                        uvVert.vagv = uvVert.vagv + (float)(weight * (targetPos.Y - uvVert.vagv));
                    }
                }
            }

            /// <summary>
            /// Moves each unlocked vertex so that UV edge lengths approach the mesh edge lengths,
            /// scaled to the current overall UV size. Lengths and directions are cached before any
            /// vertex moves, so every move in one call is based on the starting layout.
            /// </summary>
            private void RelaxEdge(ArrayList verts, float weight)
            {
                // The first pass marks every edge touching a listed vertex. The second pass clears
                // each mark on first visit, so an edge shared by two listed vertices is measured
                // and summed once.
                foreach (UVVertex uvVert in verts)
                {
                    foreach (UVEdge uvEdge in uvVert.uvEdges)
                    {
                        uvEdge.generalFlag = true;
                    }
                }
                float totalEdgeLengthInMesh = 0f;
                float totalUVEdgeLength = 0f;
                foreach (UVVertex uvVert in verts)
                {
                    foreach (UVEdge uvEdge in uvVert.uvEdges)
                    {
                        if (uvEdge.generalFlag)
                        {
                            uvEdge.generalFlag = false;
                            Vector2 vagUV = new Vector2(uvEdge.vertA.vagu, uvEdge.vertA.vagv);
                            Vector2 vagUV2 = new Vector2(uvEdge.vertB.vagu, uvEdge.vertB.vagv);
                            Vector2 vagUV3 = vagUV2 - vagUV;
                            uvEdge.lengthUV = vagUV3.Length();
                            uvEdge.uvDir = NormalizeVector2(vagUV3);
                            // Edges with only one endpoint in verts still count toward both
                            // totals, although their outside endpoint is not moved here.
                            totalEdgeLengthInMesh += uvEdge.lengthInMesh;
                            totalUVEdgeLength += uvEdge.lengthUV;
                        }
                    }
                }
                // scaleFactor converts mesh length into the UV size the layout currently has.
                // Example: total UV length 5 over total mesh length 10 gives 0.5.
                float scaleFactor = totalUVEdgeLength / totalEdgeLengthInMesh;
                foreach (UVVertex uvVert in verts)
                {
                    if (!uvVert.locked)
                    {
                        uvVert.vMove = Vector2.Zero;
                        foreach (UVEdge uvEdge in uvVert.uvEdges)
                        {
                            float scaledLength = scaleFactor * uvEdge.lengthInMesh;
                            // A positive spreadFactor means the edge is shorter than its target.
                            // uvDir points from vertA to vertB, so negating for vertA makes both
                            // ends move apart. Example: target 0.5*2 = 1, current 0.8, weight 0.5:
                            // vertB moves 0.1 along uvDir and vertA 0.1 against it.
                            float spreadFactor = scaledLength - uvEdge.lengthUV;
                            if (uvEdge.vertA == uvVert)
                            {
                                spreadFactor = -spreadFactor;
                            }
                            uvVert.vMove += weight * spreadFactor * uvEdge.uvDir;
                        }
                        // The move is the sum over all of the vertex's edges, applied at once.
                        // Neighbours' later moves still use the cached lengthUV and uvDir.
                        uvVert.vagu = uvVert.vagu + ((Vector2)uvVert.vMove).X;
                        uvVert.vagv = uvVert.vagv + ((Vector2)uvVert.vMove).Y;
                    }
                }
            }

            protected override float NumRrelaxDisplayFrames
            {
                get
                {
                    // When the simple unfold checkbox is checked, the count is fixed at 2;
                    // otherwise the base class decides.
                    if (operation.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.cbxSimpleUnfold.Checked)
                    {
                        return 2f;
                    }
                    else
                    {
                        return base.NumRrelaxDisplayFrames;
                    }
                }
            }

            /// <summary>
            /// Maps a UV coordinate to window pixels. The texture is centred in the control and
            /// shifted by offset, and UV (0,0) is its top-left corner. Example: client 800x600,
            /// zero offset, texture 512x512 gives txPt (144,44), so UV (0.5,0.5) maps to (400,300).
            /// </summary>
            public Vector2 GetUVWindowPoint(float x, float y)
            {
                Point windowCenter = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
                Point txPt = new Point(windowCenter.X + offset.X - textureSize.Width / 2, windowCenter.Y + offset.Y - textureSize.Height / 2);

                float vx = (txPt.X + x * textureSize.Width);
                float v = (txPt.Y + y * textureSize.Height);
                return new Vector2(vx, v);
            }

            public override void UpdateVertexWindowPosition()
            {
                try
                {
                    Point windowCenter = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
                    Size txSize = textureSize;
                    Point txPt = new Point(windowCenter.X + offset.X - txSize.Width / 2, windowCenter.Y + offset.Y - txSize.Height / 2);

                    // Runs sequentially when multithreading is disabled or there are no vertices.
                    // Otherwise index ranges are partitioned, and each vertex is written by
                    // exactly one range.
                    if (MultiThreadingDisabled || uvVerticesInternal.Count < 1)
                    {
                        for (int i = 0; i < uvVerticesInternal.Count; i++)
                        {
                            UVVertex uvVert = (UVVertex)uvVerticesInternal[i];
                            // Adding half with the value's sign before the int cast rounds half
                            // away from zero. Example: vagu 0.3 with width 512 gives 153.6+0.5 =
                            // 154.1, so 154; vagu -0.3 gives -154.
                            uvVert.pos.X = txPt.X + (int)(uvVert.vagu * txSize.Width + Math.Sign(uvVert.vagu) * 0.5f);
                            uvVert.pos.Y = txPt.Y + (int)(uvVert.vagv * txSize.Height + Math.Sign(uvVert.vagv) * 0.5f);

                            uvVert.vPos.X = txPt.X + uvVert.vagu * txSize.Width;
                            uvVert.vPos.Y = txPt.Y + uvVert.vagv * txSize.Height;

                            // The float position is tested because a NaN or infinite UV gives an
                            // int cast with no meaningful result; the pixel coordinate is zeroed
                            // instead.
                            if (Single.IsNaN(uvVert.vPos.X) || Single.IsInfinity(uvVert.vPos.X))
                            {
                                uvVert.pos.X = 0;
                            }
                            if (Single.IsNaN(uvVert.vPos.Y) || Single.IsInfinity(uvVert.vPos.Y))
                            {
                                uvVert.pos.Y = 0;
                            }
                            // Magnitudes are clamped to maxDrawDimention with the sign kept, so
                            // far-off vertices stay within a drawable range.
                            uvVert.pos.X = Math.Sign(uvVert.pos.X) * Math.Min(maxDrawDimention, Math.Abs(uvVert.pos.X));
                            uvVert.pos.Y = Math.Sign(uvVert.pos.Y) * Math.Min(maxDrawDimention, Math.Abs(uvVert.pos.Y));

                            if (Single.IsNaN(uvVert.vPos.X) || Single.IsInfinity(uvVert.vPos.X))
                            {
                                uvVert.vPos.X = 0;
                            }
                            if (Single.IsNaN(uvVert.vPos.Y) || Single.IsInfinity(uvVert.vPos.Y))
                            {
                                uvVert.vPos.Y = 0;
                            }
                            uvVert.vPos.X = Math.Sign(uvVert.vPos.X) * Math.Min(maxDrawDimentionF, Math.Abs(uvVert.vPos.X));
                            uvVert.vPos.Y = Math.Sign(uvVert.vPos.Y) * Math.Min(maxDrawDimentionF, Math.Abs(uvVert.vPos.Y));
                        }
                    }
                    else
                    {
                        Parallel.ForEach(Partitioner.Create(0, uvVerticesInternal.Count), (range, loopState) =>
                        {
                            for (int i = range.Item1; i < range.Item2; i++)
                            {
                                UVVertex uvVert = (UVVertex)uvVerticesInternal[i];
                                uvVert.pos.X = txPt.X + (int)(uvVert.vagu * txSize.Width + Math.Sign(uvVert.vagu) * 0.5f);
                                uvVert.pos.Y = txPt.Y + (int)(uvVert.vagv * txSize.Height + Math.Sign(uvVert.vagv) * 0.5f);

                                uvVert.vPos.X = txPt.X + uvVert.vagu * txSize.Width;
                                uvVert.vPos.Y = txPt.Y + uvVert.vagv * txSize.Height;

                                if (Single.IsNaN(uvVert.vPos.X) || Single.IsInfinity(uvVert.vPos.X))
                                {
                                    uvVert.pos.X = 0;
                                }
                                if (Single.IsNaN(uvVert.vPos.Y) || Single.IsInfinity(uvVert.vPos.Y))
                                {
                                    uvVert.pos.Y = 0;
                                }
                                uvVert.pos.X = Math.Sign(uvVert.pos.X) * Math.Min(maxDrawDimention, Math.Abs(uvVert.pos.X));
                                uvVert.pos.Y = Math.Sign(uvVert.pos.Y) * Math.Min(maxDrawDimention, Math.Abs(uvVert.pos.Y));

                                if (Single.IsNaN(uvVert.vPos.X) || Single.IsInfinity(uvVert.vPos.X))
                                {
                                    uvVert.vPos.X = 0;
                                }
                                if (Single.IsNaN(uvVert.vPos.Y) || Single.IsInfinity(uvVert.vPos.Y))
                                {
                                    uvVert.vPos.Y = 0;
                                }
                                uvVert.vPos.X = Math.Sign(uvVert.vPos.X) * Math.Min(maxDrawDimentionF, Math.Abs(uvVert.vPos.X));
                                uvVert.vPos.Y = Math.Sign(uvVert.vPos.Y) * Math.Min(maxDrawDimentionF, Math.Abs(uvVert.vPos.Y));
                            }
                        });
                    }

                }
                catch (Exception ex)
                {
                    if (DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }

            public override void Draw(bool drawBase, bool noWait)
            {
                // Positions are refreshed even when drawing is skipped below, so window positions
                // stay in step with the UVs.
                UpdateVertexWindowPosition();
                // In quick unwrap mode with animation display off, nothing is drawn.
                if (operation != null && operation.isInQuickUnwrapMode && !operation.modelDesigner.mainForm.polygonModControl.uvUnwrapCtrl.ShowAnimation)
                {
                    return;
                }
                base.Draw(drawBase, noWait);
            }

            protected override void DrawGrid(Point txPt)
            {
                // In direct draw mode, neither the GDI grid nor the rendered grid is produced.
                if (operation.IsInDirectDrawMode)
                {
                    return;
                }
                DrawGrid_Core(txPt);
            }

            protected override void RenderGrid(Point txPt)
            {
                if (operation.IsInDirectDrawMode)
                {
                    return;
                }
                RenderGrid_Core(txPt);
            }

            protected override void DrawEdgeDistortionInfo(Graphics graphics)
            {
                // The distortion bar is shown only when there is exactly one pelt unfold group,
                // since it reads that single group's min and max strings.
                if (operation.peltUnfoldGroups != null && operation.peltUnfoldGroups.Count == 1)
                {
                    try
                    {
                        UnfoldGroup unfoldGroup = (UnfoldGroup)operation.peltUnfoldGroups[0];
                        // All offsets and sizes pass through GetLineWidth, so the bar sits near
                        // the bottom-left and scales with the interface. The min and max texts
                        // fill two 160-wide cells side by side.
                        Point outlinePos = new Point(GetLineWidth(40), ctrlUVWindow.ClientSize.Height - GetLineWidth(24));
                        Size outlineSize = new Size(GetLineWidth(330), GetLineWidth(20));
                        Rectangle backgroundRectangle = new Rectangle(outlinePos, outlineSize);
                        using (Brush backgroundBrush = new SolidBrush(Color.Silver))
                        {
                            graphics.FillRectangle(backgroundBrush, backgroundRectangle);
                        }

                        using (Brush textBrush = new SolidBrush(Color.Black))
                        {
                            // The font size is multiplied by GUIScale to match the scaled layout.
                            // The font is disposed explicitly after both strings are drawn.
                            Font nodeFont = new Font("Microsoft Sans Serif", 8.25f * GUIScale, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

                            string minDistortionString = "Min edge distortion: " + unfoldGroup.minEdgeDistortionString;
                            RectangleF minDistortionRect = new Rectangle(new Point(outlinePos.X + GetLineWidth(3), outlinePos.Y + GetLineWidth(3)), new Size(GetLineWidth(160), GetLineWidth(16)));
                            graphics.DrawString(minDistortionString, nodeFont, textBrush, minDistortionRect);
                            string maxDistortionString = "Max edge distortion: " + unfoldGroup.maxEdgeDistortionString;
                            RectangleF maxDistortionRect = new Rectangle(new Point(outlinePos.X + GetLineWidth(163), outlinePos.Y + GetLineWidth(3)), new Size(GetLineWidth(160), GetLineWidth(16)));
                            graphics.DrawString(maxDistortionString, nodeFont, textBrush, maxDistortionRect);
                            nodeFont.Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (DebugingStatic)
                        {
                            MessageBox.Show(ex.ToString());
                        }
                    }
                }
            }

            protected override void DrawItems(Graphics graphics, Size txSize, Point txPt)
            {
                // Forwards to DrawItemsCore with both trailing flags false.
                DrawItemsCore(graphics, txSize, txPt, false, false);
            }
        }
    }
}
