/*
 * Turns retopology polygons into mesh. BuildPatchInfo keeps only the polygons that have a corner
 * tied to the hint line and passes them, with the shared point list, to CreateMesh.
 * CreateGeometryCore_Used lends extra edge lines to chCurves for one run of the screen-data
 * geometry core and reports the splines of any new patch. EdgeDragUnit.CreateMesh_Fill lays a quad
 * grid over its horizontal splines and hands it to the owner's CreateMesh. The lent edge lines are
 * taken out of chCurves again even when the core throws.
 */
using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo
        {
            /// <summary>
            /// The patch for the hint line: the polygons found that run along the hint line are
            /// built into the mesh. Returns false when no polygon touches the hint line.
            /// </summary>
            bool BuildPatchInfo(CharacterHolder hintObj, ArrayList polyHolders, ArrayList finalPts, ArrayList extraLines,
                int loopCountIndex, bool use3DLineIntersectChecking, bool isNormalCreation)
            {
                // A polygon qualifies as soon as one connect point of any of its corners belongs
                // to a line whose curve object is hintObj; the breaks stop scanning that polygon
                // at the first match.
                ArrayList patchPolys = new ArrayList();
                foreach (PolyHolder ph in polyHolders)
                {
                    bool onHint = false;
                    foreach (FinalPoint fp in ph.polyPts)
                    {
                        foreach (ConnectPoint cp in fp.connectPts)
                        {
                            if (cp.line != null && cp.line.chCurve == hintObj)
                            {
                                onHint = true;
                                break;
                            }
                        }
                        if (onHint) break;
                    }
                    if (onHint)
                    {
                        patchPolys.Add(ph);
                    }
                }
                // With no polygon on the hint line no mesh is built, and the caller learns this
                // from false.
                if (patchPolys.Count == 0)
                {
                    return false;
                }
                // Only the matching polygons go in, but finalPts is passed whole, not filtered
                // down to the corners of these polygons.
                CreateMesh(patchPolys, finalPts, isNormalCreation, use3DLineIntersectChecking);
                return true;
            }

            /// <summary>
            /// Runs the geometry core with the edge lines taking part as drawn lines for this pass
            /// only; createdCurves returns the splines of the patch it laid (empty when none).
            /// </summary>
            void CreateGeometryCore_Used(CharacterHolder hintObj, bool isPatchSecondTry, ArrayList intersectTestObjects,
                bool isForNewLineProcessing, bool canCheckIntersectDistance, bool doSmoothTransform, bool use3DLineIntersectChecking,
                bool forMeshGenerating, bool forPathchFetching, ArrayList linesToRemove, bool forScrDataGenerating,
                ArrayList edgeLineCurves, out ArrayList createdCurves)
            {
                // createdCurves is assigned first, so it is an empty list whenever no new patch
                // results.
                createdCurves = new ArrayList();
                ArrayList added = new ArrayList();
                // Only curves not already in chCurves are added and remembered in added, so the
                // finally block removes exactly those and never a line that was there before; a
                // null edgeLineCurves adds nothing.
                if (edgeLineCurves != null)
                {
                    foreach (CharacterHolder ch in edgeLineCurves)
                    {
                        if (!chCurves.Contains(ch))
                        {
                            chCurves.Add(ch);
                            added.Add(ch);
                        }
                    }
                }
                // The patch reference is kept so that afterwards it shows whether the core set a
                // different Patch object.
                Patch patchBefore = patch;
                try
                {
                    ArrayList finalPts, scrLinesBuilt;
                    CreateGeometryCore_ScrDataGenerating(hintObj, isPatchSecondTry, intersectTestObjects, isForNewLineProcessing,
                        canCheckIntersectDistance, use3DLineIntersectChecking, forMeshGenerating, forScrDataGenerating, forPathchFetching,
                        out finalPts, out scrLinesBuilt);
                }
                finally
                {
                    // This runs even when the core throws, so the lent edge lines never stay in
                    // chCurves.
                    foreach (CharacterHolder ch in added)
                    {
                        chCurves.Remove(ch);
                    }
                }
                // Only a patch object other than the one before counts as new; if the core left
                // patch unchanged or null, createdCurves stays empty.
                if (patch != null && patch != patchBefore)
                {
                    createdCurves.AddRange(patch.splines);
                }
            }

            private partial class EdgeDragUnit
            {
                /// <summary>
                /// Builds the fill mesh of the spline grid: grid point (a, b) is point b of horizontal
                /// spline a; border points keep the vertex they are tied to. Returns the mesh made.
                /// </summary>
                ArrayList CreateMesh_Fill()
                {
                    ArrayList objs = new ArrayList();
                    // At least two horizontal splines are needed to form a row of quads; otherwise
                    // an empty list is returned.
                    if (splinesH == null || splinesH.Length < 2)
                    {
                        return objs;
                    }
                    int rows = splinesH.Length;
                    // The column count comes from the first spline only. A longer spline has its
                    // extra points ignored by the b < cols check, and a shorter one leaves null
                    // cells in the grid.
                    int cols = ((Curve)((CurveCharacter)splinesH[0].character).curves[0]).points.Count;
                    FinalPoint[,] grid = new FinalPoint[rows, cols];
                    ArrayList finalPts = new ArrayList();
                    for (int a = 0; a < rows; a++)
                    {
                        CurveCharacter cc = (CurveCharacter)splinesH[a].character;
                        Curve curve = (Curve)cc.curves[0];
                        Matrix m = cc.GetCurveHoldingMatrix();
                        for (int b = 0; b < cols && b < curve.points.Count; b++)
                        {
                            CubicPoint cp = (CubicPoint)curve.points[b];
                            FinalPoint fp = new FinalPoint(new ArrayList(), true);
                            // Positions are taken into world space through the curve's holding
                            // matrix; vertexSnap is null when the point's obj is not a Vertex.
                            fp.vPos = Vector3.TransformCoordinate(cp.vPos, m);
                            fp.refVPos = new ReferenceVector3(fp.vPos);
                            fp.vertexSnap = cp.obj as Vertex;
                            // index equals the point's position in finalPts.
                            fp.index = finalPts.Count;
                            finalPts.Add(fp);
                            grid[a, b] = fp;
                        }
                    }
                    ArrayList polyHolders = new ArrayList();
                    for (int a = 0; a < rows - 1; a++)
                    {
                        for (int b = 0; b < cols - 1; b++)
                        {
                            // A quad is made only when all four corners exist: for example, three
                            // splines of four points give 2 × 3 = 6 quads, and fewer where a
                            // shorter spline leaves gaps.
                            if (grid[a, b] == null || grid[a, b + 1] == null || grid[a + 1, b + 1] == null || grid[a + 1, b] == null)
                            {
                                continue;
                            }
                            // Corners run along row a and then back along row a+1, which gives the
                            // same winding for every quad.
                            ArrayList loop = new ArrayList { grid[a, b], grid[a, b + 1], grid[a + 1, b + 1], grid[a + 1, b] };
                            polyHolders.Add(new PolyHolder(loop, op.modelDesigner, true));
                        }
                    }
                    if (polyHolders.Count == 0)
                    {
                        return objs;
                    }
                    // A null component from CreateMesh leaves the returned list empty.
                    Component created = op.CreateMesh(polyHolders, finalPts, true, true);
                    if (created != null)
                    {
                        objs.Add(created);
                    }
                    return objs;
                }
            }
        }
    }
}
