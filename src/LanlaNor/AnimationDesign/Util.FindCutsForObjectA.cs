/*
 * Finds where edges of object B cross faces of object A in a boolean operation. Each face of bluA
 * that is not marked out of range flags the bluB vertices that lie near its plane. It then turns
 * its bounding box, widened by booleanSnapRange, into a cell range of bluB's cubicCellContainer
 * grid, and tests each distinct FaceEdge stored in those cells. Edges of the kind chosen by
 * objectBCutPtTarget that pass a proximity test go to FindEdgeCutOnSingleFace. hasCutPoint reports
 * whether any tested edge ended up holding cut points.
 */
using System;
using System.Threading.Tasks;
using SlimDX;
using static LanlaNor.AnimationDesign.ModelDesigner;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Faces and edges already marked outsideCutRange, as MarkFacesOutsideCutRange marks them,
        /// are skipped here.
        /// </summary>
        private static void FindCutsForObjectA(Component c, Util.BooleanBlockUnit bluA, Util.BooleanBlockUnit bluB, float booleanSnapRange, CutPointTarget objectBCutPtTarget, CutPointTarget objectACutPtTarget, out bool hasCutPoint)
        {
            hasCutPoint = false;
            {
                // An out parameter cannot be used inside a lambda. Iterations therefore set this
                // local, only ever to true, and it is copied out after the loop returns.
                bool hasCutPointTemp = false;

                Parallel.ForEach(bluA.facesPartitioner, (range, loopState) =>
                {
                for (int j = range.Item1; j < range.Item2; j++)
                {
                    // Faces of A are split among threads by bluA.facesPartitioner.
                    Face faceA = (Face)bluA.faces[j];
                    if (!faceA.outsideCutRange)
                    {
                        Vertex vlA = faceA.vertices[0];
                        Vertex vlA1 = faceA.vertices[1];
                        Vertex vlA2 = faceA.vertices[2];
                        SlimDX.Vector3 f1pl = faceA.normal;

                        foreach (Vertex v2 in bluB.vertices)
                        {
                            // A zero normal skips the test and leaves every flag unchanged.
                            // Otherwise generalFlag is set when B's vertex lies within
                            // booleanSnapRange of the plane through faceA's first vertex, measured
                            // as the dot product with the normal.
                            if (f1pl != SlimDX.Vector3.Zero)
                            {
                                if (Math.Abs(SlimDX.Vector3.Dot(bluB.vertexWorldPositions[v2.vertexIndexInArray] - bluA.vertexWorldPositions[vlA.vertexIndexInArray], f1pl)) < booleanSnapRange)
                                {
                                    v2.generalFlag = true;
                                }
                                else
                                {
                                    v2.generalFlag = false;
                                }
                            }
                        }

                        SlimDX.Vector3 v3 = faceA.bxPos;
                        float v5 = faceA.bxWx;
                        float v6 = faceA.bxWy;
                        float v7 = faceA.bxWz;
                        float v8 = booleanSnapRange;
                        // Each axis becomes a cell range: index = (coordinate - origin) / cell
                        // size, truncated and capped at segs-1. A coordinate at or below the
                        // origin, or an infinite or NaN quotient such as a zero cell size gives,
                        // keeps index 0. For example, with origin 0, incX 2 and segsX 10, minx2 5
                        // gives cell 2, and maxx2 25 gives 12, capped to 9.
                        float minx2 = v3.X - v8;
                        float maxx2 = v3.X + v5 + v8;
                        int range2 = 0;
                        if (minx2 > bluB.cubicCellContainer.vOrigin.X)
                        {
                            float temp = (minx2 - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                            if (!float.IsInfinity(temp) && !float.IsNaN(temp))
                            {
                                range2 = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)temp);
                            }
                        }
                        int maxRange2 = 0;
                        if (maxx2 > bluB.cubicCellContainer.vOrigin.X)
                        {
                            float temp = (maxx2 - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                            if (!float.IsInfinity(temp) && !float.IsNaN(temp))
                            {
                                maxRange2 = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)temp);
                            }
                        }
                        float miny2 = v3.Y - v8;
                        float maxy2 = v3.Y + v6 + v8;
                        int cbind2 = 0;
                        if (miny2 > bluB.cubicCellContainer.vOrigin.Y)
                        {
                            float temp = (miny2 - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                            if (!float.IsInfinity(temp) && !float.IsNaN(temp))
                            {
                                cbind2 = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)temp);
                            }
                        }
                        int cbmaxind2 = 0;
                        if (maxy2 > bluB.cubicCellContainer.vOrigin.Y)
                        {
                            float temp = (maxy2 - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                            if (!float.IsInfinity(temp) && !float.IsNaN(temp))
                            {
                                cbmaxind2 = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)temp);
                            }
                        }
                        float minz2 = v3.Z - v8;
                        float maxz2 = v3.Z + v7 + v8;
                        int cbiind2 = 0;
                        if (minz2 > bluB.cubicCellContainer.vOrigin.Z)
                        {
                            float temp = (minz2 - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                            if (!float.IsInfinity(temp) && !float.IsNaN(temp))
                            {
                                cbiind2 = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)temp);
                            }
                        }
                        int cbimaxind2 = 0;
                        if (maxz2 > bluB.cubicCellContainer.vOrigin.Z)
                        {
                            float temp = (maxz2 - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                            if (!float.IsInfinity(temp) && !float.IsNaN(temp))
                            {
                                cbimaxind2 = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)temp);
                            }
                        }

                        // alFE2 records the edges already tested for this face, because one
                        // FaceEdge can be stored in several cells.
                        System.Collections.ArrayList alFE2 = new System.Collections.ArrayList();
                        for (int bback = range2; bback <= maxRange2; bback++)
                        {
                            for (int bligne = cbind2; bligne <= cbmaxind2; bligne++)
                            {
                                for (int bcol = cbiind2; bcol <= cbimaxind2; bcol++)
                                {
                                    if (bluB.cubicCellContainer.cells[bback, bligne, bcol] != null)
                                    {
                                        // A cell's objects are indices into bluB.faceEdges.
                                        System.Collections.ArrayList alFEIndsTemp = bluB.cubicCellContainer.cells[bback, bligne, bcol].objects;
                                        if (alFEIndsTemp != null)
                                        {
                                            foreach (int feInd in alFEIndsTemp)
                                            {
                                                FaceEdge fe = (FaceEdge)bluB.faceEdges[feInd];

                                                if (!alFE2.Contains(fe))
                                                {
                                                    alFE2.Add(fe);

                                                    // Together the two tests keep only diagonals (edge
                                                    // null) when objectBCutPtTarget is internalEdge, and
                                                    // only mesh edges (edge set) for any other target.
                                                    if (objectBCutPtTarget != CutPointTarget.internalEdge || fe.edge == null)
                                                    {
                                                        if (objectBCutPtTarget == CutPointTarget.internalEdge || fe.edge != null)
                                                        {
                                                            if (!fe.outsideCutRange)
                                                            {
                                                                // A quick box test comes before the exact cut. The
                                                                // centres must be closer on every axis than both
                                                                // radii plus twice the snap range; radii 1 and 2
                                                                // with a snap of 0.1 give a limit of 3.2.
                                                                float checkLen = fe.radius + faceA.radius + 2.0f * booleanSnapRange;
                                                                if (Math.Abs(fe.center.X - faceA.center.X) < checkLen &&
                                                                    Math.Abs(fe.center.Y - faceA.center.Y) < checkLen &&
                                                                    Math.Abs(fe.center.Z - faceA.center.Z) < checkLen)
                                                                {
                                                                    FindEdgeCutOnSingleFace(booleanSnapRange, fe, faceA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget);
                                                                    // cutPoints is read after FindEdgeCutOnSingleFace
                                                                    // runs, so any cut point on the edge at that moment
                                                                    // sets the flag.
                                                                    if (fe.cutPoints.Count > 0) { hasCutPointTemp = true; }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        alFE2.Clear();
                    }
                }
                });

                hasCutPoint = hasCutPointTemp;
            }
        }
    }
}
