/*
 * Rescales and places the UVs of an unfolded polygon group into one cell of a square grid inside
 * the unit square, and runs the iterative pelt pull that moves border vertices toward targets on a
 * pulling circle and relaxes the rest. ResetUVSizeAfterUnfold works on per-polygon vertex
 * attachments (VertVag entries), while ResetUVSize works on the group's vertexInfos and, in pelt
 * mode, first rescales about pulingCenter. PeltPull hands loop and weight to an iteration form
 * that calls PeltPullIteration, which repeats pull and relax rounds, enlarging the pull radius
 * between rounds with IncreasePullRadiusSize. BuildBorderMatrices fills the per-edge frames that
 * DeformInnerVertices compares to carry inner vertices along with the border.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
using DirectX = global::DXUtil;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Perform UV unwrapping (UVW mapping) for given components. Users can pull or release the result using custom tools. Unwrapping is 
    /// also performed on strokes, but only used as visual feedback to peltpulling.
    /// The implemenation is based on angle based flatten (ABF+, and ABF+ plus), Attempts
    /// to optimize angle and edge length simeltaneuosly. It may generate results with unsatisfactory angle or length. User will be noticed for such cases.
    /// </summary>
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        #region Nested Classes

        // one polygon group, vertices of which share uv value
        partial class UnfoldGroup
        {
            /// <summary>
            /// reset uvs, making all uvs within [0, 1]
            /// </summary>
            public void ResetUVSizeAfterUnfold(int totalGroups, int groupPos, bool isPelt)
            {
                // A single group in pelt mode skips the whole method, so it keeps its current UV
                // scale and placement; every other case is fitted into a grid cell.
                if (totalGroups > 1 || !isPelt)
                {
                    // Gathers one entry for each vertex of each polygon: the first attaching group
                    // of that vertex whose owning polygons include the polygon. A vertex with no
                    // such group adds nothing.
                    ArrayList vertVags = new ArrayList();
                    foreach (Polygon poly in polys)
                    {
                        foreach (Vertex vertex in poly.GetVertexArray())
                        {
                            VertexAttachingGroup[] avags = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                            for (int idxVag = 0; idxVag < avags.Length; ++idxVag)
                            {
                                VertexAttachingGroup vag = avags[idxVag];
                                BasePolygon[] owners = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vag);
                                // The break after the first match means a (vertex, polygon) pair
                                // contributes at most one entry, even if several attaching groups
                                // list the polygon.
                                if (BasePolygon.Contains(poly, owners))
                                {
                                    vertVags.Add(new VertVag(vertex, idxVag));
                                    break;
                                }
                            }
                        }
                    }

                    // do not ues elegant mathed .nomal uv values may vary slightyly. find them and simplify and make them equal
                    for (int inthVertVag = 0; inthVertVag < vertVags.Count; ++inthVertVag)
                    {
                        // Pairwise scan over all entries: any later unmarked entry with the same
                        // vertex and the same vag as this one is marked through generalFlag. One
                        // entry per vertex and vag pair survives, so the final loop applies the
                        // mapping once per pair. The scan is quadratic in the entry count.
                        VertVag outerVertVag = (VertVag)vertVags[inthVertVag];
                        if (!outerVertVag.generalFlag)
                        {
                            for (int ithVertVag = inthVertVag + 1; ithVertVag < vertVags.Count; ithVertVag++)
                            {
                                VertVag innerVertVag = (VertVag)vertVags[ithVertVag];
                                if (!innerVertVag.generalFlag && innerVertVag.vertex == outerVertVag.vertex && innerVertVag.vag == outerVertVag.vag)
                                {
                                    innerVertVag.generalFlag = true; // mark invalidated;
                                }
                            }
                        }
                    }

                    // Only the unmarked entries are kept; these are the entries that get moved.
                    ArrayList realVertVags = new ArrayList();
                    foreach (VertVag vertVag in vertVags)
                    {
                        if (!vertVag.generalFlag)
                        {
                            realVertVags.Add(vertVag);
                        }
                    }

                    // Number of grid rows and columns, e.g. 5 groups give ceil(sqrt(5)) =
                    // ceil(2.236) = 3, a 3 by 3 grid whose cells are 1/3 wide.
                    int numRow = (int)Math.Ceiling(Math.Sqrt(totalGroups));
                    // Bounding box of the kept entries. If none were kept, the final loop has
                    // nothing to move.
                    float minu = float.MaxValue, maxu = float.MinValue, minv = float.MaxValue, maxv = float.MinValue;
                    foreach (VertVag realVertVag in realVertVags)
                    {
                        if (minu > realVertVag.vagu) minu = realVertVag.vagu;
                        if (maxu < realVertVag.vagu) maxu = realVertVag.vagu;
                        if (minv > realVertVag.vagv) minv = realVertVag.vagv;
                        if (maxv < realVertVag.vagv) maxv = realVertVag.vagv;
                    }

                    float spacing = 0.1f;
                    float spaceSize = 1.0f / numRow;
                    // The longer side of the bounding box sets one uniform factor, so the group's
                    // aspect ratio is preserved.
                    float scale = (float)Math.Max(maxu - minu, maxv - minv);
                    // The longer side is made 80% of a cell, leaving a 10% margin on each side.
                    // Example: 3 rows give spaceSize 0.333 and a usable side of 0.8 * 0.333 =
                    // 0.267; a 2 by 1 box has scale 2, so scaleFactor is 0.133.
                    float scaleFactor = (1.0f - 2 * spacing) * spaceSize / scale;

                    // A zero-sized box (all UVs equal) gives an infinite factor, and a tiny box
                    // gives a huge one. In both cases the method returns and leaves the UVs as
                    // they were.
                    if (float.IsNaN(scaleFactor) || float.IsInfinity(scaleFactor) || scaleFactor > 1e8) return;

                    // Cells are filled row by row. Example: with 3 rows, groupPos 4 gives col 1
                    // and row 1.
                    int col = groupPos % numRow;
                    int row = groupPos / numRow;
                    // This is the cell's lower corner plus the 10% margin. For col 1, row 1 of 3
                    // it is (0.333 + 0.033, 0.333 + 0.033) = (0.367, 0.367), and the box minimum
                    // is moved onto this point.
                    Vector2 center = new Vector2((float)col / numRow + spacing * spaceSize, (float)row / numRow + spacing * spaceSize);
                    Vector2 pos = new Vector2(minu, minv);
                    Vector2 delta = center - pos;

                    foreach (VertVag realVertVag in realVertVags)
                    {
                        // The entry is scaled about the box minimum and then shifted by delta, so
                        // the minimum lands on center. The far edge of the longer side ends at
                        // center plus 0.8 of a cell, i.e. 0.9 of the way across the cell.
                        realVertVag.vagu = pos.X + scaleFactor * (realVertVag.vagu - pos.X) + delta.X;
                        realVertVag.vagv = pos.Y + scaleFactor * (realVertVag.vagv - pos.Y) + delta.Y;
                    }
                    
                }
            }

            /// <param name="isPelt">if peltPull is performed, uv scale is kept to that before unwarpping, otherwise uvs will have the same scale and all vaslues are within 1 by 1 square</param>
            public void ResetUVSize(int totalGroups, int groupPos, bool isPelt)
            {
                // Same gating as ResetUVSizeAfterUnfold: a lone pelt group is left untouched.
                if (totalGroups > 1 || !isPelt)
                {
                    // pull radius or pelt tool radius is kept constant
                    float viewScale = 1.0f;
                    // In pelt mode the UVs are first scaled about pulingCenter by the initial
                    // radius over the current radius. This returns the group's distance from the
                    // pulling center to its initial value; e.g. initial 1 and current 2 give
                    // viewScale 0.5. Outside pelt mode the factor stays 1.
                    if (isPelt)
                    {
                        float uvRadiusToPullingCenter = GetUVRadiusToPullingCenter();
                        viewScale = uvRadiusToPullingCenter_Ini / uvRadiusToPullingCenter;
                    }

                    // A current radius of zero makes viewScale infinite, and NaN values can also
                    // arise. Such factors skip only this rescale; the grid fit below still runs.
                    if (!float.IsInfinity(viewScale) && !float.IsNaN(viewScale) && viewScale < 1e8)
                    {
                        foreach (VertexInfo vertexInfo in vertexInfos)
                        {
                            vertexInfo.vagu = pulingCenter.X + viewScale * (vertexInfo.vagu - pulingCenter.X);
                            vertexInfo.vagv = pulingCenter.Y + viewScale * (vertexInfo.vagv - pulingCenter.Y);
                        }
                    }

                    // make all uvs within [0.5 SmallestUnit, 1- 0.5 SmallestUnit]
                    int numRow = (int)Math.Ceiling(Math.Sqrt(totalGroups));
                    float minu = float.MaxValue, maxu = float.MinValue, minv = float.MaxValue, maxv = float.MinValue;
                    foreach (VertexInfo vertexInfo in vertexInfos)
                    {
                        // Hole-fill vertices take no part in the bounding box, so they cannot
                        // widen the fitted area. The final loop likewise leaves their coordinates
                        // unchanged.
                        if (!vertexInfo.isHoleFillVertex)
                        {
                            if (minu > vertexInfo.vagu) minu = vertexInfo.vagu;
                            if (maxu < vertexInfo.vagu) maxu = vertexInfo.vagu;
                            if (minv > vertexInfo.vagv) minv = vertexInfo.vagv;
                            if (maxv < vertexInfo.vagv) maxv = vertexInfo.vagv;
                        }
                    }

                    float spacing = 0.1f;
                    float spaceSize = 1.0f / numRow;
                    float scale = (float)Math.Max(maxu - minu, maxv - minv);
                    // Same fit as in ResetUVSizeAfterUnfold: the longer side becomes 80% of a
                    // cell, with a 10% margin on each side.
                    float scaleFactor = (1.0f - 2 * spacing) * spaceSize / scale;

                    if (float.IsNaN(scaleFactor) || float.IsInfinity(scaleFactor) || scaleFactor > 1e8) return;

                    int col = groupPos % numRow;
                    int row = groupPos / numRow;
                    Vector2 center = new Vector2((float)col / numRow + spacing * spaceSize, (float)row / numRow + spacing * spaceSize);
                    Vector2 pos = new Vector2(minu, minv);
                    Vector2 delta = center - pos;

                    foreach (VertexInfo vertexInfo in vertexInfos)
                    {
                        if (!vertexInfo.isHoleFillVertex)
                        {
                            // Scales about the box minimum, then translates that minimum onto the
                            // cell corner plus margin.
                            vertexInfo.vagu = pos.X + scaleFactor * (vertexInfo.vagu - pos.X) + delta.X;
                            vertexInfo.vagv = pos.Y + scaleFactor * (vertexInfo.vagv - pos.Y) + delta.Y;
                        }
                    }
                }
            }
            
            /// <summary>
            /// Doubles the static pull step on every call. It doubles the pulling circle's radius
            /// only when the farthest main-border vertex lies more than half the current radius
            /// from pulingCenter. Example: radius 1 and farthest vertex 0.7 give a new radius of 2.
            /// </summary>
            private void IncreasePullRadiusSize()
            {
                float scale = 2.0f;
                staticPullAmount *= scale;

                float maxDist = 0;
                foreach (VertexInfo vertexInfo in mainBorder.vertexInfos)
                {
                    float dist = (new Vector2(vertexInfo.vagu, vertexInfo.vagv) - pulingCenter).Length();
                    if (dist > maxDist) maxDist = dist;
                }

                if (maxDist > 0.5f * pulingCircleRadius)
                {
                    float radiusNew = scale * pulingCircleRadius;
                    pulingCircleRadius = radiusNew;
                    foreach (VertexInfo dstVert in mainBorder.vertexInfos)
                    {
                        // Each border vertex's target moves out onto the new circle at its stored
                        // angle. Example: angle 0 and radius 2 place the target at pulingCenter +
                        // (2, 0).
                        dstVert.posInPullingCircle = pulingCenter + new Vector2(radiusNew * (float)Math.Cos(dstVert.anglePosInPullingCircle), radiusNew * (float)Math.Sin(dstVert.anglePosInPullingCircle));
                    }
                }
            }

            void ConfinePullingCircle(bool setCirclePullPoints)
            {
            }
            
            /// <summary>
            /// Builds a frame for each main-border edge: the x axis runs from vertA to vertB, z is
            /// (0, 0, 1), y is z cross x, and the translation in row 4 is the edge midpoint.
            /// Example: A(0,0) and B(2,0) give x = (1,0,0), y = (0,1,0) and translation (1,0,0).
            /// mats needs at least as many entries as the border has edges. A zero-length edge
            /// leaves its slot unchanged.
            /// </summary>
            void BuildBorderMatrices(Matrix[] mats)
            {
                if (mainBorder != null)
                {
                    for (int inth = 0; inth < mainBorder.edgeInfos.Count; inth++)
                    {
                        EdgeInfo edgeInfo = (EdgeInfo)mainBorder.edgeInfos[inth];
                        
                        Vector3 va = new Vector3(edgeInfo.vertA.vagu, edgeInfo.vertA.vagv, 0);
                        Vector3 vb = new Vector3(edgeInfo.vertB.vagu, edgeInfo.vertB.vagv, 0);
                        Vector3 center = .5f * (va + vb);
                        Vector3 xAxis = My3DUtil.NormalizeVector3(vb - va);
                        if (xAxis != Vector3.Zero)
                        {
                            Vector3 zAxis = new Vector3(0, 0, 1);
                            Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
                            mats[inth] = Matrix.Translation(new Vector3(center.X, center.Y, 0));
                            mats[inth].M11 = xAxis.X;
                            mats[inth].M12 = xAxis.Y;
                            mats[inth].M13 = xAxis.Z;
                            mats[inth].M21 = yAxis.X;
                            mats[inth].M22 = yAxis.Y;
                            mats[inth].M23 = yAxis.Z;
                            mats[inth].M31 = zAxis.X;
                            mats[inth].M32 = zAxis.Y;
                            mats[inth].M33 = zAxis.Z;
                        }
                    }
                }
               
            }

            /// <summary>
            /// Moves each non-border vertex along with the border. For every edge i, the point is
            /// expressed in the edge's previous frame and mapped out through its current frame by
            /// inverse(prev) * now. The mapped points are then blended with weights that fall off
            /// with distance to each edge's previous midpoint. borderMats_Prev and borderMats_Now
            /// must have the same length and matching order.
            /// </summary>
            void DeformInnerVertices()
            {
                // The serial path is taken when multithreading is disabled or the list is empty.
                // Otherwise the parallel branch below does the same work over index ranges.
                if (AbstractGraphicWindow.MultiThreadingDisabled || vertexInfos.Count < 1)
                {
                    for (int idx = 0; idx < vertexInfos.Count; idx++)
                    {
                        VertexInfo vertex = (VertexInfo)vertexInfos[idx];
                        if (!vertex.isBorderVertex)
                        {
                            Vector3 vagPre = new Vector3(vertex.vagu, vertex.vagv, 0);
                            Vector3 vagNext = Vector3.Zero;
                            ArrayList vagRelativeList = new ArrayList();
                            ArrayList distances = new ArrayList();
                            
                            float minDist = float.MaxValue, maxDist = 0;
                            for (int ith = 0; ith < borderMats_Prev.Length; ith++)
                            {
                                Matrix matrixFrom = borderMats_Prev[ith];
                                Matrix matrixTo = borderMats_Now[ith];
                                Matrix relativeMat = Matrix.Invert(matrixFrom) * matrixTo;

                                Vector3 vagRelative = Vector3.TransformCoordinate(vagPre, relativeMat);
                                vagRelativeList.Add(vagRelative);

                                // Distance from the vertex to the edge's previous midpoint, read
                                // from the translation row M41..M43.
                                float distance = (new Vector3(matrixFrom.M41, matrixFrom.M42, matrixFrom.M43) - vagPre).Length();
                                distances.Add(distance);
                                if (minDist > distance) minDist = distance;
                                if (maxDist < distance) maxDist = distance;
                            }

                            float totalWeight = 0;
                            for (int ith = 0; ith < borderMats_Prev.Length; ith++)
                            {
                                Vector3 vagRelative = (Vector3)vagRelativeList[ith];
                                // The nearest edge gets weight 1, and the others get less in
                                // proportion to how much farther they are, relative to the largest
                                // distance.
                                float weight = 1 - ((float)distances[ith] - minDist) / maxDist;
                                // Raising w to 1/w sharpens the falloff: 1 stays 1, 0.5 becomes
                                // 0.25, and 0.25 becomes about 0.0039. Far edges therefore
                                // contribute little.
                                weight = (float)Math.Pow(weight, 1 / weight);

                                vagNext += weight * vagRelative;
                                totalWeight += weight;
                            }
                            // Dividing by the weight sum makes the result a weighted average of
                            // the mapped positions.
                            vagNext /= totalWeight;
                            vertex.vagu = vagNext.X;
                            vertex.vagv = vagNext.Y;
                        }
                    }
                }
                else
                {
                    // Each range worker writes only to its own vertices and reads only their own
                    // UVs plus the shared matrices. Chunks therefore never write data that another
                    // chunk reads.
                    Parallel.ForEach(Partitioner.Create(0, vertexInfos.Count), (range, loopState) =>
                    {
                        for (int idx = range.Item1; idx < range.Item2; idx++)
                        {
                            VertexInfo vertex = (VertexInfo)vertexInfos[idx];
                            if (!vertex.isBorderVertex)
                            {
                                Vector3 vagPre = new Vector3(vertex.vagu, vertex.vagv, 0);
                                Vector3 vagNext = Vector3.Zero;
                                ArrayList vagRelativeList = new ArrayList();
                                ArrayList distances = new ArrayList();
                                float minDist = float.MaxValue, maxDist = 0;

                                for (int ith = 0; ith < borderMats_Prev.Length; ith++)
                                {
                                    Matrix matrixFrom = borderMats_Prev[ith];
                                    Matrix matrixTo = borderMats_Now[ith];
                                    Matrix relativeMat = Matrix.Invert(matrixFrom) * matrixTo;

                                    Vector3 vagRelative = Vector3.TransformCoordinate(vagPre, relativeMat);
                                    vagRelativeList.Add(vagRelative);

                                    float distance = (new Vector3(matrixFrom.M41, matrixFrom.M42, matrixFrom.M43) - vagPre).Length();
                                    distances.Add(distance);
                                    if (minDist > distance) minDist = distance;
                                    if (maxDist < distance) maxDist = distance;
                                }

                                float totalWeight = 0;
                                for (int ith = 0; ith < borderMats_Prev.Length; ith++)
                                {
                                    Vector3 vagRelative = (Vector3)vagRelativeList[ith];
                                    float weight = 1 - ((float)distances[ith] - minDist) / maxDist;
                                    weight = (float)Math.Pow(weight, 1 / weight);

                                    vagNext += weight * vagRelative;
                                    totalWeight += weight;
                                }
                                vagNext /= totalWeight;
                                vertex.vagu = vagNext.X;
                                vertex.vagv = vagNext.Y;
                            }
                        }
                    });
                }
            }

            public void PeltPull(int loop, float weight, bool canCreateKey, float processPos, ref bool cancelled, ModelDesigner.IterationForm iterationFormIn)
            {
                // Nothing is done when there is no unwrap form, the form has no components, or the
                // group has no main border.
                if (uvUnwrapOp.uvUnwrapForm == null || uvUnwrapOp.uvUnwrapForm.components.Count == 0 || mainBorder == null) // no need to perform pull on component
                    return;

                // PeltPullIteration unboxes index 0 as int and index 1 as float, so both the order
                // and the exact types matter.
                object[] paramObjects = new object[] { loop, weight };
                ModelDesigner.IterationForm iterationForm;
                // A supplied form is refilled with this iteration and run in place. Otherwise a
                // new form is created and shown modally on the graphic window.
                if (iterationFormIn != null)
                {
                    iterationForm = iterationFormIn;
                    iterationForm.Polulate(new ModelDesigner.IterationForm.IterationFunction(PeltPullIteration), uvUnwrapOp.uvUnwrapForm.OnIterationClosed, paramObjects, processPos);
                    iterationForm.PerformAction();
                }
                else
                {
                    uvUnwrapOp.uvUnwrapForm.OnIterationFormLoad();
                    iterationForm = new ModelDesigner.IterationForm(new ModelDesigner.IterationForm.IterationFunction(PeltPullIteration), uvUnwrapOp.uvUnwrapForm.OnIterationClosed, paramObjects, processPos, uvUnwrapOp.graphicWindow, null);
                    uvUnwrapOp.graphicWindow.ShowDialog(iterationForm);
                }

                // Reports cancellation to the caller when the user left the iteration form.
                if (iterationForm.exiting) cancelled = true;
            }

            /// <summary>
            /// Runs the pelt pull for this group. Each round repeats a pull step, edge relaxing and
            /// an overlap check loop times. Up to four rounds run, with the pull radius growing
            /// between them. Afterwards it computes edge distortion, stops the relaxer threads,
            /// closes the form and restores the cursor.
            /// </summary>
            public void PeltPullIteration(ModelDesigner.IterationForm iterationForm, object[] paramObjects)
            {
                faceAnlgeRelaxers = new ArrayList();
                faceAnlgeRelaxThreads = new ArrayList();

                // One relaxer is created per processor. The first gets no thread of its own; each
                // of the others runs Run on a background thread at highest priority.
                for (int inth = 0; inth < uvUnwrapOp.numProcessors; inth++)
                { // run on seperate thread may reduce processing time in multi core system
                    FaceAnlgeRelaxer faceAnlgeRelaxer = new FaceAnlgeRelaxer(this);
                    faceAnlgeRelaxers.Add(faceAnlgeRelaxer);
                    if (inth > 0)
                    {
                        Thread thread = new Thread(new ThreadStart(faceAnlgeRelaxer.Run));
                        thread.IsBackground = true;
                        thread.Priority = ThreadPriority.Highest;
                        faceAnlgeRelaxThreads.Add(thread);
                        thread.Start();
                    }
                }
                
                int loop = (int)paramObjects[0];
                float weight = (float)paramObjects[1];

                // The current cursor is saved here and restored at the end of the method.
                Cursor curCursor = uvUnwrapOp.modelDesigner.mainForm.Cursor;
                uvUnwrapOp.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
             
                // Only vertices still contained in a component are recorded for the undo key.
                ArrayList verts = new ArrayList();
                foreach (VertexInfo vertexInfo in vertexInfos)
                {
                    if (vertexInfo.vertex != null && vertexInfo.vertex.ContainedInComponent())
                        verts.Add(vertexInfo.vertex);
                }

                if (uvUnwrapOp.IsInPeltMode)
                {
                    // In pelt mode the undo key is recorded and confirmed before any UV is moved,
                    // so undo returns to the pre-pull state.
                    uvUnwrapOp.modelDesigner.undoRedoManager.CreateTemperaryVertexUVMoveKey("Pelt pull", uvUnwrapOp.uvUnwrapForm.ComponentCurrent, verts);
                    uvUnwrapOp.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                }

                int displayInteval = uvUnwrapOp.uvUnwrapForm.OnStartRelaxing(loop);
                float minDisplayInteval = uvUnwrapOp.uvUnwrapForm.GetMinRelaxDisplayTimeInterval(loop);
                float timer = DirectX.Timer(DirectXTimer.GetAbsoluteTime);
                int interationPosDisplayInterval = uvUnwrapOp.uvUnwrapForm.GetInterationPosDisplayInterval(loop);
                bool converged = false;
                for (int inthReprocess = 0; inthReprocess < 4; inthReprocess++)
                {
                    for (int inthIteration = 0; inthIteration < loop; inthIteration++)
                    {
                        // The form's progress shows the fraction of the current round's iterations
                        // done, e.g. iteration 25 of 100 shows 0.25.
                        iterationForm.dataInitializingProgress = (float)inthIteration / loop;

                        UpdateBorderRegion();
                        bool allInsideBorderVertexInBorderRegion = true;
                        // The inside check runs only outside pelt mode and when border faces do
                        // not overlap. Otherwise the flag stays true, and the pull is decided by
                        // overlap and useExistingUVs alone.
                        if (!uvUnwrapOp.IsInPeltMode && !IsBorderFacesOverlapped())
                        {
                            foreach (VertexInfo vertexInfo in vertexInfos)
                            {
                                if (!vertexInfo.isBorderVertex)
                                {
                                    if (!IsInsideBorderRegion(vertexInfo.vagu, vertexInfo.vagv))
                                    {
                                        allInsideBorderVertexInBorderRegion = false;
                                        break;
                                    }
                                }
                            }
                        }
        
                        // pulling not necessary if existing uvs becomes good enough
                        // pull 
                        if (!allInsideBorderVertexInBorderRegion || IsBorderFacesOverlapped() || !useExistingUVs)
                        {
                            float realWeight = weight;
                            // When existing UVs are in use and no vertex overlaps, the weight
                            // drops to 0 and the pull step below is skipped.
                            if (useExistingUVs && DetectOverlappingVertices().Count == 0) realWeight = 0; // obvously, pelt tool is not needed to divert falty uv faces

                            if (realWeight > 0)
                            { // only use border vertex poistions for now
                                // All vertices are reset and flagged first. Only unlocked,
                                // non-crossing main-border vertices then get a pull, so only they
                                // have a nonzero numPulls and move in the try loop.
                                foreach (VertexInfo vertexInfo in vertexInfos) { vertexInfo.generalFlag = true; vertexInfo.vPull = Vector2.Zero; vertexInfo.numPulls = 0; }
                                foreach (VertexInfo dstVert in mainBorder.vertexInfos)
                                {
                                    if (!dstVert.uvVertex.locked && !dstVert.isCrossingBorderVertex)
                                    {
                                        dstVert.generalFlag = false;

                                        Vector2 posOnBorder = new Vector2(dstVert.vagu, dstVert.vagv);

                                        // static pull amount, position on pulling circle is adjusted toward the pulling center. 
                                        // This will eliminate overlapping cases, with small amount of distortion growth
                                        Vector2 dirOnPullingCircle = My3DUtil.NormalizeVector2(dstVert.posInPullingCircle - posOnBorder); ;
                                        // The pull has a fixed length, realWeight *
                                        // staticPullAmount, aimed at the vertex's target on the
                                        // circle. Example: weight 0.5 and amount 0.02 give a step
                                        // of 0.01.
                                        dstVert.vPull += realWeight * staticPullAmount * dirOnPullingCircle;
                                        dstVert.numPulls++;
                                    }
                                }

                                // Positions are saved so they can be restored if the pull never
                                // keeps inner vertices inside the border.
                                foreach (VertexInfo vertexInfo in vertexInfos)
                                {
                                    vertexInfo.uSave = vertexInfo.vagu;
                                    vertexInfo.vSave = vertexInfo.vagv;
                                }

                                bool cancel = false;
                                // Up to 10 tries, each moving the pulled vertices by the same step
                                // again. As soon as every inner vertex lies inside the border
                                // region, the pull is kept. If all tries fail or the user exits,
                                // the saved positions are restored.
                                for (int inthTry = 0; inthTry < 10; ++inthTry)
                                { // try to keep inside vertices within region of boundary.
                                    foreach (VertexInfo vertexInfo in vertexInfos)
                                    {
                                        if (vertexInfo.numPulls != 0)
                                        {
                                            Vector2 newPos = new Vector2(vertexInfo.vagu, vertexInfo.vagv) + vertexInfo.vPull * (1.0f / vertexInfo.numPulls);

                                            // A NaN or infinite position is not applied; only a
                                            // debugging session shows a message about it.
                                            if (!float.IsInfinity(newPos.X) && !float.IsNaN(newPos.X) && !float.IsInfinity(newPos.Y) && !float.IsNaN(newPos.Y))
                                            {
                                                vertexInfo.vagu = newPos.X;
                                                vertexInfo.vagv = newPos.Y;

                                                // The pull string shortens by one step per applied
                                                // move. It is only updated while the result stays
                                                // above minStaticPullAmount.
                                                float stringLength = vertexInfo.pullStringLength - realWeight * staticPullAmount;
                                                if (stringLength > minStaticPullAmount) vertexInfo.pullStringLength = stringLength;
                                            }
                                            else
                                            {
                                                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show("uv value invalid in pelt pull");
                                            }
                                        }
                                    }

                                    UpdateBorderRegion();
                                    bool allInsideBorderVertexInRegion = true;
                                    foreach (VertexInfo vertexInfo in vertexInfos)
                                    {
                                        if (!vertexInfo.isBorderVertex)
                                        {
                                            if (!IsInsideBorderRegion(vertexInfo.vagu, vertexInfo.vagv))
                                            {
                                                allInsideBorderVertexInRegion = false;
                                                break;
                                            }
                                        }
                                    }
                                    // Each UpdateBorderRegion inside the try loop is paired with
                                    // this dispose before the next try.
                                    DisposeBorderRegion();

                                    if (allInsideBorderVertexInRegion)
                                    {
                                        cancel = true;
                                        break;
                                    }
                                    else
                                    {
                                        if (iterationForm.exiting) break;
                                    }
                                }
                                if (!cancel)
                                {
                                    foreach (VertexInfo vertexInfo in vertexInfos)
                                    {
                                        vertexInfo.vagu = vertexInfo.uSave;
                                        vertexInfo.vagv = vertexInfo.vSave;
                                    }
                                }
                            }
                        
                            if (iterationForm.exiting) break;
                        }

                        // relax edge and face angles
                        for (int i = 0; i < 10; i++)
                        { // increase number of inner relaxing loop (may not applicable in multicore system)
                            // Ten relax passes run. The first passes false for the third argument
                            // and the later ones pass true. In pelt mode each pass is rendered.
                            PeltRelaxEdgeInternal(i == 0 ? 0.1f : 0.1f, true, i > 0);
                            if (uvUnwrapOp.IsInPeltMode)
                                uvUnwrapOp.uvUnwrapForm.FullRender(); 
                        }

                        ConfinePullingCircle(false);

                        if (uvUnwrapOp.CanDelayDisplayVisualProgress2)
                        {
                            // Waits until minDisplayInteval has passed since the last mark, but
                            // only while CanDelayDisplayVisualProgress holds. It then resets the
                            // mark for the next iteration.
                            do
                            {
                            } while (uvUnwrapOp.CanDelayDisplayVisualProgress && DirectX.Timer(DirectXTimer.GetAbsoluteTime) - timer <= minDisplayInteval);
                            timer = DirectX.Timer(DirectXTimer.GetAbsoluteTime);

                            // A full render runs on the first and last iterations and on every
                            // displayInteval-th one. Other iterations only update the vertex
                            // window positions.
                            if (uvUnwrapOp.IsInPeltMode && (inthIteration == 0 || inthIteration == loop - 1 || displayInteval > 0 && (inthIteration % displayInteval) == 0))
                                uvUnwrapOp.uvUnwrapForm.FullRender(); // remderring is of long job
                            else
                                uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
                        }


                        // interationPosDisplayInterval must be nonzero. With 5, positions are
                        // shown at iterations 0, 5, 10 and so on.
                        if (inthIteration % interationPosDisplayInterval == 0)
                        {
                            uvUnwrapOp.uvUnwrapForm.DisplayInterationPosition(inthIteration); // do not allow changing jump, due to postion detection error
                            iterationForm.iteratingPos = inthIteration;
                        }

                        // Outside pelt mode, the group counts as converged when no vertex overlaps
                        // and no inner vertex lies outside the border region. The break ends this
                        // round, and converged stops further rounds.
                        if (!uvUnwrapOp.IsInPeltMode)
                        {
                            ArrayList overlappingVertices = DetectOverlappingVertices(); // outside vertices appear not properly were touching border region.

                            // do not inrease wieght, because of numerical problem. It has to be performed on another thread
                            UpdateBorderRegion();
                            ArrayList outsideVertices = new ArrayList();
                            foreach (VertexInfo vertexInfo in vertexInfos)
                            {
                                if (!vertexInfo.isBorderVertex)
                                {
                                    if (!IsInsideBorderRegion(vertexInfo.vagu, vertexInfo.vagv))
                                    {
                                        outsideVertices.Add(vertexInfo);
                                    }
                                }
                            }

                            if (overlappingVertices.Count == 0 && outsideVertices.Count == 0)
                            {
                                converged = true;
                                break;
                            }

                            // relax only JUST overlapping vertices including outside vertexes
                            ArrayList vertsTemp = new ArrayList();
                            // generalFlag marks outside vertices not yet listed. Overlapping ones
                            // go in first and clear their flag, so a vertex in both lists is added
                            // once. Example: outside {A, B} and overlapping {B, C} give [B, C, A].
                            foreach (VertexInfo vertexInfo in outsideVertices) { vertexInfo.generalFlag = true; }
                            foreach (VertexInfo vertexInfo in overlappingVertices) { vertsTemp.Add(vertexInfo); vertexInfo.generalFlag = false; }
                            foreach (VertexInfo vertexInfo in outsideVertices) { if (vertexInfo.generalFlag) vertsTemp.Add(vertexInfo); }
                            // 100 smoothing passes, each moving every listed vertex 1% toward the
                            // mean of its edge neighbours. Example: (0,0) with neighbours (1,0)
                            // and (0,1) moves to (0.005, 0.005).
                            for (int inthRedundent = 0; inthRedundent < 100; inthRedundent++) // more redundent relaxing may help
                            {
                                if (AbstractGraphicWindow.MultiThreadingDisabled || vertsTemp.Count < 1)
                                {
                                    for (int idx = 0; idx < vertsTemp.Count; idx++)
                                    {
                                        VertexInfo vertexInfo = (VertexInfo)vertsTemp[idx];

                                        Vector2 va2D = Vector2.Zero;
                                        foreach (EdgeInfo edgeInfo in vertexInfo.edgeInfos)
                                        {
                                            VertexInfo vert = (edgeInfo.vertA != vertexInfo) ? edgeInfo.vertA : edgeInfo.vertB;
                                            va2D += new Vector2(vert.vagu, vert.vagv);
                                        }
                                        va2D /= vertexInfo.edgeInfos.Count;

                                        // New positions go to uSave and vSave and are committed
                                        // only after the pass. Every vertex therefore reads its
                                        // neighbours' pre-pass positions, which keeps the parallel
                                        // branch from seeing partial updates.
                                        vertexInfo.uSave = vertexInfo.vagu + 0.01f * (va2D.X - vertexInfo.vagu);
                                        vertexInfo.vSave = vertexInfo.vagv + 0.01f * (va2D.Y - vertexInfo.vagv);
                                    }
                                }
                                else
                                {
                                    Parallel.ForEach(Partitioner.Create(0, vertsTemp.Count), (range, loopState) =>
                                    {
                                        for (int idx = range.Item1; idx < range.Item2; idx++)
                                        {
                                            VertexInfo vertexInfo = (VertexInfo)vertsTemp[idx];

                                            Vector2 va2D = Vector2.Zero;
                                            foreach (EdgeInfo edgeInfo in vertexInfo.edgeInfos)
                                            {
                                                VertexInfo vert = (edgeInfo.vertA != vertexInfo) ? edgeInfo.vertA : edgeInfo.vertB;
                                                va2D += new Vector2(vert.vagu, vert.vagv);
                                            }
                                            va2D /= vertexInfo.edgeInfos.Count;

                                            vertexInfo.uSave = vertexInfo.vagu + 0.01f * (va2D.X - vertexInfo.vagu);
                                            vertexInfo.vSave = vertexInfo.vagv + 0.01f * (va2D.Y - vertexInfo.vagv);
                                        }
                                    });
                                }

                                // Commits the pass for all listed vertices at once.
                                foreach (VertexInfo vertexInfo in vertsTemp)
                                {
                                    vertexInfo.vagu = vertexInfo.uSave;
                                    vertexInfo.vagv = vertexInfo.vSave;
                                }
                            }
                        }
                        if (iterationForm.exiting) break;
                    }
                    // At the end of each round the vertex windows are updated, pelt mode renders,
                    // and the form is told that relaxing ended.
                    uvUnwrapOp.uvUnwrapForm.UpdateVertexWindowPosition();
                    if (uvUnwrapOp.IsInPeltMode)
                        uvUnwrapOp.uvUnwrapForm.FullRender();

                    uvUnwrapOp.uvUnwrapForm.OnEndRelaxing();

                    // The rounds stop after the first one when existing UVs are used, in pelt
                    // mode, on convergence or on exit. Otherwise the pull radius grows and another
                    // round runs, up to four in all.
                    if ((useExistingUVs || uvUnwrapOp.IsInPeltMode || converged || iterationForm.exiting) || (useExistingUVs && hasLockedVerts))
                    {
                        break;
                    }
                    else
                    { // increase pulling radius,
                        IncreasePullRadiusSize();
                    }
                }

                // Edge distortion is computed once, after the final round.
                ComputeEdgeDistortionInfo();
                
                // The relaxer threads are aborted and both lists are emptied, so the next call
                // starts new relaxers.
                faceAnlgeRelaxers.Clear();
                foreach (Thread thread in faceAnlgeRelaxThreads)
                {
                    thread.Abort();
                }
                faceAnlgeRelaxThreads.Clear();

                // A stand-alone form is left open; any other form is closed here.
                if (!iterationForm.isStandAloneForm)
                    iterationForm.CloseForm();

                uvUnwrapOp.modelDesigner.mainForm.Cursor = curCursor;
            }

            /// <summary>
            /// Uses the same early exit as PeltPull. It always shows a new modal form that calls
            /// PeltReleaseIteration with loop and weight in that order, and passes no progress
            /// position.
            /// </summary>
            public void PeltRelease(int loop, float weight, bool canCreateKey)
            {
                if (uvUnwrapOp.uvUnwrapForm == null || uvUnwrapOp.uvUnwrapForm.components.Count == 0 || mainBorder == null) // no need to perform pull on component
                    return;

                object[] paramObjects = new object[] { loop, weight };
                uvUnwrapOp.uvUnwrapForm.OnIterationFormLoad();
                ModelDesigner.IterationForm iterationForm = new ModelDesigner.IterationForm(new ModelDesigner.IterationForm.IterationFunction(PeltReleaseIteration), uvUnwrapOp.uvUnwrapForm.OnIterationClosed, paramObjects, uvUnwrapOp.graphicWindow, null);
                uvUnwrapOp.graphicWindow.ShowDialog(iterationForm);
            }
        }
        #endregion
    }
}
