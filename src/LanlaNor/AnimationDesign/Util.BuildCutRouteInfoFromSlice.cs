/*
 * Slices a mesh component with a plane and returns where they meet as polylines of 3D positions,
 * each with a closed flag. Vertices are first sorted by their signed offset from the plane. Edges
 * whose endpoints lie on opposite sides get a fractional crossing position. Polygons that reach
 * across the plane receive per-polygon cut points on the component's modelling aid records. Those
 * cut points are integrated, split into junction-connected groups and junction-free chains, and
 * traced into routes that are written to two parallel output lists. The per-polygon and per-edge
 * cut state is then cleared again.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LanlaNor;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Threading.Tasks;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region BuildCutRouteInfoFromSlice
        /// <summary>
        /// Fills arPoints with one ArrayList of positions per traced route and arCloseFlags with
        /// the matching bool at the same index. planePt and planeNormal are given in the space that
        /// the frame's combined matrix maps into. scrPtA and scrPtB are screen points: when
        /// limitToScrLine is true, only polygons whose projected edges or vertices touch the
        /// segment between them are cut. When limitToScrLine is false, every visible polygon that
        /// spans the plane is cut.
        /// </summary>
        public static void BuildCutRouteInfoFromSlice(Component component, SlimDX.Vector3 planePt, SlimDX.Vector3 planeNormal, SlimDX.Vector2 scrPtA, SlimDX.Vector2 scrPtB, bool limitToScrLine, out ArrayList arPoints, out ArrayList arCloseFlags)
        {
            // Selects which of the four per-target screen projection sets to read. Index 1, 2 or 3
            // picks that set, and any other index, 0 included, falls back to set 0.
            int presentTargetIndex = component.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            float[] ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX0;
            if (presentTargetIndex == 1)
            {
                ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX3;
            }

            // The Y and Z arrays follow the same index rule, so X, Y and Z always come from one
            // set.
            float[] ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY0;
            if (presentTargetIndex == 1)
            {
                ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY3;
            }

            float[] ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ0;
            if (presentTargetIndex == 1)
            {
                ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ1;
            }
            else if (presentTargetIndex == 2)
            {
                ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ2;
            }
            else if (presentTargetIndex == 3)
            {
                ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ3;
            }

            // The outputs are created before the empty check, so a component with no polygons
            // still returns two empty, non-null lists.
            arPoints = new ArrayList();
            arCloseFlags = new ArrayList();

            if (component.ar_Polys.Length == 0)
            {
                return;
            }

            // Moves the plane into the component's own space with the inverse combined matrix, so
            // the stored vertex positions can be tested without transforming each vertex by the
            // frame.
            planePt = SlimDX.Vector3.TransformCoordinate(planePt, SlimDX.Matrix.Invert(component.frame.CombinedTransformationMatrix));
            planeNormal = SlimDX.Vector3.TransformNormal(planeNormal, SlimDX.Matrix.Invert(component.frame.CombinedTransformationMatrix));

            // Clears cut data left by any earlier run, so the passes below see only this slice's
            // results.
            foreach (Polygon poly in component.ar_Polys)
            {
                component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
            }

            // Called before any of the screen-space checks below read the per-vertex screen
            // arrays.
            component.UpdateVertexScreenPositionInfo();

            // The snap distance scales with the component's bounding radius. A vertex closer to
            // the plane than snapRange counts as lying on it, and snapRange2 widens each polygon's
            // extent for the spanning test.
            float snapRange = My3DUtil.GetSnapRange_Fine(component.boundingRadius);
            float snapRange2 = 2.0f * snapRange;


            // Working arrays indexed like ar_Polys, ar_Vertexs and ar_Edges. polyFlages marks
            // polygons lying wholly to one side, vertCutFlags marks vertices snapped onto the
            // plane, and ar_VertPositions holds each vertex's signed offset along the plane normal
            // axis.
            bool[] polyFlages = new bool[component.ar_Polys.Length];
            bool[] vertCutFlags = new bool[component.ar_Vertexs.Length];
            float[] edgeCutPositions = new float[component.ar_Edges.Length];
            // -1 marks an edge as not crossed. Real crossing fractions lie strictly between 0 and
            // 1, so the later comparisons with -1 keep the two cases apart.
            for (int i = 0; i < edgeCutPositions.Length; i++)
            {
                edgeCutPositions[i] = -1.0f;
            }
            float[] ar_VertPositions = new float[component.ar_Vertexs.Length];

            // Builds a frame whose X axis follows the plane normal and whose origin is planePt.
            // After inversion, the X of any transformed point is its signed offset along that
            // axis, which is zero on the plane.
            SlimDX.Matrix matTemp = My3DUtil.BuildMatrixFromXAxis(planeNormal);
            matTemp.M41 = planePt.X;
            matTemp.M42 = planePt.Y;
            matTemp.M43 = planePt.Z;
            matTemp = SlimDX.Matrix.Invert(matTemp);

            // Runs serially when multithreading is off or there is nothing to process. Otherwise
            // Partitioner.Create splits the index range into chunks for Parallel.ForEach. Each
            // index is written only by its own iteration, so the shared arrays need no locking.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Vertexs.Length < 1)
            {
                for (int i = 0; i < component.ar_Vertexs.Length; i++)
                {
                    // Null slots are skipped and keep their default offset 0 and flag false.
                    if (component.ar_Vertexs[i] != null)
                    {
                        ar_VertPositions[i] = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i].vPos_XXX, matTemp).X;
                        // Example: with snapRange 0.01, an offset of -0.004 marks the vertex as on
                        // the plane, while an offset of 0.02 does not.
                        vertCutFlags[i] = Math.Abs(ar_VertPositions[i]) < snapRange;
                    }
                }
            }
            else
            {
                // Same classification as the serial loop, applied one partition range at a time.
                Parallel.ForEach(Partitioner.Create(0, component.ar_Vertexs.Length), (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        if (component.ar_Vertexs[i] != null)
                        {
                            ar_VertPositions[i] = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i].vPos_XXX, matTemp).X;
                            vertCutFlags[i] = Math.Abs(ar_VertPositions[i]) < snapRange;
                        }
                    }
                });
            }


            // The edge pass reads offsets written by the vertex pass. That pass has fully
            // finished, because Parallel.ForEach returns only after all ranges complete.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Edges.Length < 1)
            {
                for (int i = 0; i < component.ar_Edges.Length; i++)
                {
                    if (component.ar_Edges[i] != null)
                    {
                        float fVal0 = ar_VertPositions[component.ar_EdgeGeometryInfos[i].vertA];
                        float fVal1 = ar_VertPositions[component.ar_EdgeGeometryInfos[i].vertB];
                        // An edge counts as crossed only when neither end is snapped and the two
                        // offsets have opposite signs. An edge with a snapped end is represented
                        // by that vertex's own cut point instead.
                        if (!vertCutFlags[component.ar_EdgeGeometryInfos[i].vertA] &&
                            !vertCutFlags[component.ar_EdgeGeometryInfos[i].vertB] &&
                            (fVal0 * fVal1) < 0.0f)
                        {
                            // Gives the fraction of the way from vertA to vertB at which the plane
                            // passes, by linear interpolation of the offsets. Example: offsets -1
                            // and 3 give 1 / (1 + 3) = 0.25. Opposite signs guarantee a nonzero
                            // denominator.
                            float temp = Math.Abs(fVal0) / (Math.Abs(fVal0) + Math.Abs(fVal1));
                            edgeCutPositions[i] = temp;
                        }
                    }
                }
            }
            else
            {
                // Parallel form of the edge pass; each iteration writes only edgeCutPositions[i].
                Parallel.ForEach(Partitioner.Create(0, component.ar_Edges.Length), (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        if (component.ar_Edges[i] != null)
                        {
                            float fVal0 = ar_VertPositions[component.ar_EdgeGeometryInfos[i].vertA];
                            float fVal1 = ar_VertPositions[component.ar_EdgeGeometryInfos[i].vertB];
                            if (!vertCutFlags[component.ar_EdgeGeometryInfos[i].vertA] &&
                                !vertCutFlags[component.ar_EdgeGeometryInfos[i].vertB] &&
                                (fVal0 * fVal1) < 0.0f)
                            {
                                float temp = Math.Abs(fVal0) / (Math.Abs(fVal0) + Math.Abs(fVal1));
                                edgeCutPositions[i] = temp;
                            }
                        }
                    }
                });
            }


            // Spanning test: finds each non-null polygon's lowest and highest vertex offset.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Polys.Length < 1)
            {
                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        float maximum = float.MinValue;
                        float minimum = float.MaxValue;


                        // The first four corner indices live in vertex0 to vertex3, and any
                        // further ones in vertexsExtended, starting at index j - 4.
                        for (int j = 0; (int)j < (int)component.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                        {
                            switch (j)
                            {
                                case 0:
                                {
                                    if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0])
                                    {
                                        maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0];
                                    }
                                    if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0])
                                    {
                                        minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0];
                                    }
                                    break;
                                }
                                case 1:
                                {
                                    if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1])
                                    {
                                        maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1];
                                    }

                                    if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1])
                                    {
                                        minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1];
                                    }
                                    break;
                                }
                                case 2:
                                {
                                    if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2])
                                    {
                                        maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2];
                                    }

                                    if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2])
                                    {
                                        minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2];
                                    }
                                    break;
                                }
                                case 3:
                                {
                                    if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3])
                                    {
                                        maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3];
                                    }

                                    if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3])
                                    {
                                        minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3];
                                    }
                                    break;
                                }
                                default:
                                {
                                    if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]])
                                    {
                                        maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]];
                                    }
                                    if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]])
                                    {
                                        minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]];
                                    }
                                    break;
                                }
                            }
                        }
                        // Widening by snapRange2 keeps polygons that only graze the plane.
                        // Example: offsets 0.5 to 2.0 with snapRange2 0.02 give 0.48 and 2.02, a
                        // positive product, so the polygon is flagged as off the plane. Offsets
                        // -0.01 to 1.0 give -0.03 and 1.02, a negative product, so it stays a
                        // candidate.
                        maximum += snapRange2;
                        minimum -= snapRange2;

                        // True means every vertex lies on one side by more than snapRange2, and
                        // the cut passes below skip the polygon.
                        polyFlages[i] = (maximum * minimum > 0.0f);
                    }
                }
            }
            else
            {
                // Parallel form of the spanning test; each iteration writes only polyFlages[i].
                Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        if (component.ar_Polys[i] != null)
                        {
                            float maximum = float.MinValue;
                            float minimum = float.MaxValue;

                            for (int j = 0; (int)j < (int)component.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                            {
                                switch (j)
                                {
                                    case 0:
                                    {
                                        if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0])
                                        {
                                            maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0];
                                        }
                                        if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0])
                                        {
                                            minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex0];
                                        }
                                        break;
                                    }
                                    case 1:
                                    {
                                        if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1])
                                        {
                                            maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1];
                                        }

                                        if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1])
                                        {
                                            minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex1];
                                        }
                                        break;
                                    }
                                    case 2:
                                    {
                                        if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2])
                                        {
                                            maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2];
                                        }

                                        if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2])
                                        {
                                            minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex2];
                                        }
                                        break;
                                    }
                                    case 3:
                                    {
                                        if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3])
                                        {
                                            maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3];
                                        }

                                        if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3])
                                        {
                                            minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertex3];
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        if (maximum < ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]])
                                        {
                                            maximum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]];
                                        }
                                        if (minimum > ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]])
                                        {
                                            minimum = ar_VertPositions[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]];
                                        }
                                        break;
                                    }
                                }
                            }
                            maximum += snapRange2;
                            minimum -= snapRange2;

                            polyFlages[i] = (maximum * minimum > 0.0f);

                        }
                    }
                });
            }

            // Serially gives every visible candidate polygon exactly one PolygonCut with an empty
            // point list. This runs before the parallel pass below, which reads that PolygonCut as
            // cuts[0].
            for (int i = 0; i < component.ar_Polys.Length; i++)
            {
                if (component.ar_Polys[i] != null)
                {
                    Polygon poly = (Polygon)component.ar_Polys[i];
                    // Hidden polygons and polygons flagged as off the plane keep the null cuts set
                    // at the start.
                    if (!poly.hidden && !polyFlages[i])
                    {
                        ModelDesigner.PolygonCut polyCut = new ModelDesigner.PolygonCut(poly);
                        polyCut.cutPoints = new ArrayList();

                        component.ar_PolygonModelingAidInfos[i].cuts = new ArrayList();
                        component.ar_PolygonModelingAidInfos[i].cuts.Add(polyCut);
                    }
                }
            }
            // Decides for each candidate whether it is really cut and, if so, fills its cut point
            // list. Each iteration writes only to its own polygon's aid record.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Polys.Length < 1)
            {
                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        Polygon poly = (Polygon)component.ar_Polys[i];
                        if (!poly.hidden && !polyFlages[i])
                        {
                            // atEdge means the polygon takes part in the cut. With limitToScrLine
                            // set, the polygon must also touch the screen segment from scrPtA to
                            // scrPtB.
                            bool atEdge = false;
                            if (limitToScrLine)
                            {
                                // First test: does any of the polygon's edges, projected to the
                                // screen, cross the segment? Edges for which GetEdgeScreenPoints
                                // returns false are not tested.
                                foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                                {
                                    float edgeStartX = 0.0f;
                                    float edgeStartY = 0.0f;
                                    float edgeEndX = 0.0f;
                                    float edgeEndY = 0.0f;
                                    if (component.GetEdgeScreenPoints(edge, out edgeStartX, out edgeStartY, out edgeEndX, out edgeEndY))
                                    {
                                        if (My3DUtil.TwoLinesIntersect(new SlimDX.Vector2(edgeStartX, edgeStartY), new SlimDX.Vector2(edgeEndX, edgeEndY), scrPtA, scrPtB))
                                        {
                                            atEdge = true;
                                            break;
                                        }
                                    }
                                }

                                // Second test, reached only when no edge crossed. Only vertices
                                // whose screen depth lies strictly between 0 and 1 are checked,
                                // using FindMouseOverLinePosition with the 2.0f tolerance
                                // argument.
                                if (!atEdge)
                                {
                                    foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                                    {
                                        if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0.0f &&
                                            ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1.0f)
                                        {
                                            float temp = 0.0f;
                                            if (My3DUtil.FindMouseOverLinePosition(
                                                new System.Drawing.PointF(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray]),
                                                new System.Drawing.PointF(scrPtA.X, scrPtA.Y),
                                                new System.Drawing.PointF(scrPtB.X, scrPtB.Y),
                                                2.0f,
                                                out temp))
                                            {
                                                atEdge = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without the screen limit, every visible polygon that spans the
                                // plane is cut.
                                atEdge = true;
                            }

                            // Polygons rejected here keep their empty PolygonCut; the cleanup pass
                            // after this one sets their cuts to null.
                            if (atEdge)
                            {
                                component.ar_PolygonModelingAidInfos[i].cut = true;
                                // Points are appended to the list created in the setup pass:
                                // vertex points first in corner order, then edge points in edge
                                // order.
                                ArrayList arTempCutPoints = ((ModelDesigner.PolygonCut)component.ar_PolygonModelingAidInfos[i].cuts[0]).cutPoints;
                                // Each snapped vertex becomes a cut point holding that vertex.
                                // Corners after the fourth are read from vertexsExtended.
                                for (int j = 0; (int)j < (int)component.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                        {
                                            if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex0])
                                            {
                                                break;
                                            }

                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex0] as Vertex;

                                            break;
                                        }
                                        case 1:
                                        {
                                            if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex1])
                                            {
                                                break;
                                            }

                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex1] as Vertex;
                                            break;
                                        }
                                        case 2:
                                        {
                                            if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex2])
                                            {
                                                break;
                                            }

                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex2] as Vertex;
                                            break;
                                        }
                                        case 3:
                                        {
                                            if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex3])
                                            {
                                                break;
                                            }

                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex3] as Vertex;

                                            break;
                                        }
                                        default:
                                        {
                                            if (vertCutFlags[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]])
                                            {
                                                ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                arTempCutPoints.Add(cutPoint);

                                                cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]] as Vertex;
                                            }
                                            break;
                                        }
                                    }
                                }

                                // Each crossed edge of the polygon becomes a cut point holding the
                                // edge and its crossing fraction measured from vertA. Edges still
                                // at -1 are skipped.
                                for (int j = 0; (int)j < (int)component.ar_PolyEdgeInfos[i].numEdges_XXX; j++)
                                {
                                    switch (j)
                                    {
                                        case 0:
                                        {
                                            if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge0] <= -1.0f)
                                            {
                                                break;
                                            }

                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge0] as Edge;
                                            cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge0];

                                            break;
                                        }
                                        case 1:
                                        {
                                            if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge1] <= -1.0f)
                                            {
                                                break;
                                            }
                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge1] as Edge;
                                            cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge1];

                                            break;
                                        }
                                        case 2:
                                        {
                                            if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge2] <= -1.0f)
                                            {
                                                break;
                                            }

                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge2] as Edge;
                                            cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge2];

                                            break;
                                        }
                                        case 3:
                                        {
                                            if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge3] <= -1.0f)
                                            {
                                                break;
                                            }
                                            ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                            arTempCutPoints.Add(cutPoint);

                                            cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge3] as Edge;
                                            cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge3];

                                            break;
                                        }
                                        default:
                                        {
                                            // Edges after the fourth come from edgesExtended. The
                                            // > -1 test here is the same condition as the <= -1
                                            // skip in the other cases.
                                            if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edgesExtended[j - 4]] > -1.0f)
                                            {
                                                ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                arTempCutPoints.Add(cutPoint);

                                                cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edgesExtended[j - 4]] as Edge;
                                                cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edgesExtended[j - 4]];

                                            }
                                            break;
                                        }
                                    }
                                }
                                // A polygon that passed the tests but has no snapped vertex and no
                                // crossed edge drops its cuts, so it is not collected below.
                                if (arTempCutPoints.Count == 0)
                                {
                                    component.ar_PolygonModelingAidInfos[i].cuts = null;                                    
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                // Parallel form of the same pass, with identical per-polygon logic.
                Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        if (component.ar_Polys[i] != null)
                        {
                            Polygon poly = (Polygon)component.ar_Polys[i];
                            if (!poly.hidden && !polyFlages[i])
                            {
                                bool atEdge = false;
                                if (limitToScrLine)
                                {
                                    foreach (Edge edge in BasePolygon.GetEdgeArray(poly))
                                    {
                                        float edgeStartX = 0.0f;
                                        float edgeStartY = 0.0f;
                                        float edgeEndX = 0.0f;
                                        float edgeEndY = 0.0f;
                                        if (component.GetEdgeScreenPoints(edge, out edgeStartX, out edgeStartY, out edgeEndX, out edgeEndY))
                                        {
                                            if (My3DUtil.TwoLinesIntersect(new SlimDX.Vector2(edgeStartX, edgeStartY), new SlimDX.Vector2(edgeEndX, edgeEndY), scrPtA, scrPtB))
                                            {
                                                atEdge = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!atEdge)
                                    {
                                        foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                                        {
                                            if (ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] > 0.0f &&
                                                ar_VertexScrPresentInfosScrZ[vertex.vertexIndexInArray] < 1.0f)
                                            {
                                                float temp = 0.0f;
                                                if (My3DUtil.FindMouseOverLinePosition(
                                                    new System.Drawing.PointF(ar_VertexScrPresentInfosScrX[vertex.vertexIndexInArray], ar_VertexScrPresentInfosScrY[vertex.vertexIndexInArray]),
                                                    new System.Drawing.PointF(scrPtA.X, scrPtA.Y),
                                                    new System.Drawing.PointF(scrPtB.X, scrPtB.Y),
                                                    2.0f,
                                                    out temp))
                                                {
                                                    atEdge = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    atEdge = true;
                                }

                                if (atEdge)
                                {
                                    component.ar_PolygonModelingAidInfos[i].cut = true;
                                    ArrayList arTempCutPoints = ((ModelDesigner.PolygonCut)component.ar_PolygonModelingAidInfos[i].cuts[0]).cutPoints;
                                    // Vertex cut points for this polygon, as in the serial branch.
                                    for (int j = 0; (int)j < (int)component.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                                    {
                                        switch (j)
                                        {
                                            case 0:
                                                {
                                                    if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex0])
                                                    {
                                                        break;
                                                    }

                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex0] as Vertex;

                                                    break;
                                                }
                                            case 1:
                                                {
                                                    if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex1])
                                                    {
                                                        break;
                                                    }

                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex1] as Vertex;
                                                    break;
                                                }
                                            case 2:
                                                {
                                                    if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex2])
                                                    {
                                                        break;
                                                    }

                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex2] as Vertex;
                                                    break;
                                                }
                                            case 3:
                                                {
                                                    if (!vertCutFlags[component.ar_PolyVertexInfos[i].vertex3])
                                                    {
                                                        break;
                                                    }

                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertex3] as Vertex;

                                                    break;
                                                }
                                            default:
                                                {
                                                    if (vertCutFlags[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]])
                                                    {
                                                        ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                        arTempCutPoints.Add(cutPoint);

                                                        cutPoint.vertex = component.ar_Vertexs[component.ar_PolyVertexInfos[i].vertexsExtended[j - 4]] as Vertex;
                                                    }
                                                    break;
                                                }
                                        }
                                    }

                                    // Edge cut points for this polygon, as in the serial branch.
                                    for (int j = 0; (int)j < (int)component.ar_PolyEdgeInfos[i].numEdges_XXX; j++)
                                    {
                                        switch (j)
                                        {
                                            case 0:
                                                {
                                                    if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge0] <= -1.0f)
                                                    {
                                                        break;
                                                    }

                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge0] as Edge;
                                                    cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge0];

                                                    break;
                                                }
                                            case 1:
                                                {
                                                    if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge1] <= -1.0f)
                                                    {
                                                        break;
                                                    }
                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge1] as Edge;
                                                    cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge1];

                                                    break;
                                                }
                                            case 2:
                                                {
                                                    if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge2] <= -1.0f)
                                                    {
                                                        break;
                                                    }

                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge2] as Edge;
                                                    cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge2];

                                                    break;
                                                }
                                            case 3:
                                                {
                                                    if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edge3] <= -1.0f)
                                                    {
                                                        break;
                                                    }
                                                    ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                    arTempCutPoints.Add(cutPoint);

                                                    cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edge3] as Edge;
                                                    cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edge3];

                                                    break;
                                                }
                                            default:
                                                {
                                                    if (edgeCutPositions[component.ar_PolyEdgeInfos[i].edgesExtended[j - 4]] > -1.0f)
                                                    {
                                                        ModelDesigner.CutPoint cutPoint = new ModelDesigner.CutPoint();

                                                        arTempCutPoints.Add(cutPoint);

                                                        cutPoint.edge = component.ar_Edges[component.ar_PolyEdgeInfos[i].edgesExtended[j - 4]] as Edge;
                                                        cutPoint.edgePosition = edgeCutPositions[component.ar_PolyEdgeInfos[i].edgesExtended[j - 4]];

                                                    }
                                                    break;
                                                }
                                        }
                                    }
                                    if (arTempCutPoints.Count == 0)
                                    {
                                        component.ar_PolygonModelingAidInfos[i].cuts = null;
                                    }
                                }
                            }
                        }
                    }
                });
            }


            // Cleanup: a candidate whose cut list is empty, or whose single PolygonCut has no
            // points, is reset to null. This catches the polygons the screen-line test rejected,
            // which still hold the empty PolygonCut from the setup pass.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Polys.Length < 1)
            {
                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null && !((Polygon)component.ar_Polys[i]).hidden && !polyFlages[i] && component.ar_PolygonModelingAidInfos[i].cuts != null)
                    {
                        if (component.ar_PolygonModelingAidInfos[i].cuts.Count == 0)
                        {
                            component.ar_PolygonModelingAidInfos[i].cuts = null;
                        }
                        else if (component.ar_PolygonModelingAidInfos[i].cuts.Count == 1)
                        {
                            ModelDesigner.PolygonCut pcTemp = (ModelDesigner.PolygonCut)component.ar_PolygonModelingAidInfos[i].cuts[0];
                            if (pcTemp.cutPoints == null || pcTemp.cutPoints.Count == 0)
                            {
                                component.ar_PolygonModelingAidInfos[i].cuts = null;
                            }
                        }
                    }
                }
            }
            else
            {
                // Parallel form of the cleanup; each iteration changes only its own record.
                Parallel.ForEach(Partitioner.Create(0, component.ar_Polys.Length), (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        if (component.ar_Polys[i] != null && !((Polygon)component.ar_Polys[i]).hidden && !polyFlages[i] && component.ar_PolygonModelingAidInfos[i].cuts != null)
                        {
                            if (component.ar_PolygonModelingAidInfos[i].cuts.Count == 0)
                            {
                                component.ar_PolygonModelingAidInfos[i].cuts = null;
                            }
                            else if (component.ar_PolygonModelingAidInfos[i].cuts.Count == 1)
                            {
                                ModelDesigner.PolygonCut pcTemp = (ModelDesigner.PolygonCut)component.ar_PolygonModelingAidInfos[i].cuts[0];
                                if (pcTemp.cutPoints == null || pcTemp.cutPoints.Count == 0)
                                {
                                    component.ar_PolygonModelingAidInfos[i].cuts = null;
                                }
                            }
                        }
                    }
                });
            }

            // Collects the polygons still holding cuts. These are the only polygons integrated
            // below and the only ones reset at the end.
            ArrayList polysWithCuts = new ArrayList();
            foreach (Polygon poly in component.ar_Polys)
            {
                if (component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts != null
                    && component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts.Count > 0)
                {
                    polysWithCuts.Add(poly);
                }
            }

            // IntegrateCutPoints turns the per-polygon points into the list of cut points used
            // from here on. The neighbour lists (adjCutPts) read below are consulted only after
            // this call.
            ArrayList cutPoints = IntegrateCutPoints(polysWithCuts, true);

            // Cut points with more than two neighbours are junctions where the cut branches; a
            // plain chain point has at most two.
            ArrayList cutPointsWrong = new ArrayList();

            foreach (Polygon poly in polysWithCuts)
            {
                if (component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts != null)
                {
                    foreach (ModelDesigner.PolygonCut polyCut in component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts)
                    {
                        foreach (ModelDesigner.CutPoint cutPoint in polyCut.cutPoints)
                        {
                            // The Contains check keeps each junction once, even when it is reached
                            // through more than one polygon's list.
                            if (cutPoint.adjCutPts.Count > 2 && !cutPointsWrong.Contains(cutPoint))
                            {
                                cutPointsWrong.Add(cutPoint);
                            }
                        }
                    }
                }
            }

            // Grows routes out of the junctions until every junction is covered by some grown set,
            // collecting the resulting CutJoint objects in cutJoints. Here cutPointAdded is
            // indexed like cutPointsWrong.
            ArrayList cutJoints = new ArrayList();
            bool[] cutPointAdded = new bool[cutPointsWrong.Count];
            while (true)
            {
                ModelDesigner.CutPoint cutPointTemp = null;
                // Picks an uncovered junction; since the loop has no break, the highest such index
                // wins.
                for (int i = 0; i < cutPointAdded.Length; i++)
                {
                    if (!cutPointAdded[i])
                    {
                        cutPointTemp = (ModelDesigner.CutPoint)cutPointsWrong[i];
                    }
                }

                // All junctions are covered, which includes the case where there are no junctions
                // at all.
                if (cutPointTemp == null)
                {
                    break;
                }

                ArrayList cutRouteTemp = new ArrayList();

                // GrowCutRouteFromCutJointNew fills cutRouteTemp with the CutJoint objects reached
                // from the start point.
                GrowCutRouteFromCutJointNew(cutPointTemp, null, cutRouteTemp, true);

                // Every returned joint is kept, and the junction it wraps is marked as covered.
                // The outer loop ends only once every junction is marked, which relies on each
                // grown set including a joint for its start point.
                foreach (ModelDesigner.CutJoint cutJoint in cutRouteTemp)
                {
                    cutJoints.Add(cutJoint);
                    for (int i = 0; i < cutPointAdded.Length; i++)
                    {
                        if ((ModelDesigner.CutPoint)cutPointsWrong[i] == cutJoint.cutPoint)
                        {
                            cutPointAdded[i] = true;
                            break;
                        }
                    }
                }
            }


            // Released here because the array is recreated with a different length for the joint
            // grouping below.
            cutPointAdded = null;

            // Resets the addedToCutRoute mark on all cut points; the route-joining step below
            // reuses it as scratch.
            foreach (ModelDesigner.CutPoint cutPoint in cutPoints)
            {
                cutPoint.addedToCutRoute = false;
            }
            // generalFlag_XXX starts true for every point and is cleared for each point on a route
            // that passes through a junction. The points left true belong to chains and loops with
            // no junction.
            foreach (ModelDesigner.CutPoint cutPoint in cutPoints)
            {
                cutPoint.generalFlag_XXX = true;
            }
            foreach (ModelDesigner.CutJoint cutJoint in cutJoints)
            {
                foreach (ModelDesigner.CutRoute cutRoute in cutJoint.cutPoint.cutRoutes)
                {
                    foreach (ModelDesigner.CutPoint cutPoint in cutRoute.cutPoints)
                    {
                        cutPoint.generalFlag_XXX = false;
                    }
                }
            }

            // cutPointNew holds those junction-free points, which are traced separately after the
            // junction groups.
            ArrayList cutPointNew = new ArrayList();
            foreach (ModelDesigner.CutPoint cutPoint in cutPoints)
            {
                if (cutPoint.generalFlag_XXX)
                {
                    cutPointNew.Add(cutPoint);
                }
            }
            // Groups the joints into connected sets by breadth-first search. Two joints fall in
            // one group when a cut route of one names the other as cutJointA or cutJointB. Here
            // cutPointAdded is indexed like cutJoints.
            ArrayList cutJointGroups = new ArrayList();
            cutPointAdded = new bool[cutJoints.Count];
            while (true)
            {
                // The first unvisited joint seeds the next group; when none is left, grouping is
                // done.
                ModelDesigner.CutJoint cutJointTemp = null;
                for (int i = 0; i < cutPointAdded.Length; i++)
                {
                    if (!cutPointAdded[i])
                    {
                        cutJointTemp = (ModelDesigner.CutJoint)cutJoints[i];
                        break;
                    }
                }
                if (cutJointTemp == null)
                {
                    break;
                }

                ArrayList cutJointsTemp = new ArrayList();
                // The group list is registered before it is filled, so the joints appended below
                // land in it directly.
                cutJointGroups.Add(cutJointsTemp);
                ArrayList cutJointsTempNext = new ArrayList();
                cutJointsTempNext.Add(cutJointTemp);
                // The flag is set when a joint is queued, not when it is processed, so a joint
                // reached by two routes is queued only once.
                cutJointTemp.flag = true;
                while (cutJointsTempNext.Count > 0)
                {
                    // Moves the current frontier into the group and marks those joints as visited
                    // in cutPointAdded.
                    foreach (ModelDesigner.CutJoint cutJoint in cutJointsTempNext)
                    {
                        cutJointsTemp.Add(cutJoint);
                        for (int i = 0; i < cutPointAdded.Length; i++)
                        {
                            if (cutJoints[i] == cutJoint)
                            {
                                cutPointAdded[i] = true;
                                break;
                            }
                        }
                    }
                    // Builds the next frontier from the joints at both ends of every route leaving
                    // the current joints, leaving out joints already flagged.
                    ArrayList cutJointsFound = new ArrayList();
                    foreach (ModelDesigner.CutJoint cutJoint in cutJointsTempNext)
                    {
                        foreach (ModelDesigner.CutRoute cutRoute in cutJoint.cutPoint.cutRoutes)
                        {
                            if (cutRoute.cutJointA != null && !cutRoute.cutJointA.flag)
                            {
                                cutJointsFound.Add(cutRoute.cutJointA);
                                cutRoute.cutJointA.flag = true;
                            }
                            if (cutRoute.cutJointB != null && !cutRoute.cutJointB.flag)
                            {
                                cutJointsFound.Add(cutRoute.cutJointB);
                                cutRoute.cutJointB.flag = true;
                            }
                        }
                    }
                    // When no new joints are found, the frontier is empty and this group is
                    // complete.
                    cutJointsTempNext = cutJointsFound;
                }
            }
            cutPointAdded = null;

            // Traces each group into routes and keeps the longest one for output.
            foreach (ArrayList cutJointGroup in cutJointGroups)
            {
                ArrayList newRoutes = new ArrayList();

                // GrowCutRouteNew starts from the first joint's cut point, fills firstRoute and
                // may add more routes to newRoutes. The branches it produces are paired up below.
                ModelDesigner.CutRoute firstRoute = new ModelDesigner.CutRoute();
                newRoutes.Add(firstRoute);
                ModelDesigner.CutPoint startPoint = ((ModelDesigner.CutJoint)cutJointGroup[0]).cutPoint;
                ModelDesigner.CutPoint endPoint = null;
                GrowCutRouteNew(startPoint, null, true, true, firstRoute, newRoutes, false, ref endPoint, true, true);

                ArrayList closedRoutes = new ArrayList();
                // Two routes that start at the same cut point are two branches leaving it. Joining
                // one, reversed, with the other forms a single route that passes through that
                // point.
                for (int i = 0; i < newRoutes.Count; i++)
                {
                    ModelDesigner.CutRoute cutRoute1 = (ModelDesigner.CutRoute)newRoutes[i];
                    bool added = false;

                    for (int j = i + 1; j < newRoutes.Count; j++)
                    {
                        ModelDesigner.CutRoute cutRoute2 = (ModelDesigner.CutRoute)newRoutes[j];
                        // The empty-route check comes first because cutRoute1's first point is
                        // read in the same condition.
                        if (cutRoute1.cutPoints.Count > 0 && cutRoute1.cutPoints[0] == cutRoute2.cutPoints[0])
                        {
                            // A joined route is built only when it is longer than the current
                            // best. The shared start counts once, so its length is the sum minus
                            // 1. Example: [S, a, b] and [S, c] join to 3 + 2 - 1 = 4 points.
                            if (closedRoutes.Count == 0 || cutRoute1.cutPoints.Count + cutRoute2.cutPoints.Count - 1 > ((ModelDesigner.CutRoute)closedRoutes[0]).cutPoints.Count)
                            {
                                // Clears cutRoute1's marks and then sets cutRoute2's, so a point
                                // of cutRoute1 is marked exactly when it also lies on cutRoute2.
                                foreach (ModelDesigner.CutPoint cutPoint in cutRoute1.cutPoints)
                                {
                                    cutPoint.addedToCutRoute = false;
                                }
                                foreach (ModelDesigner.CutPoint cutPoint in cutRoute2.cutPoints)
                                {
                                    cutPoint.addedToCutRoute = true;
                                }

                                // Any shared point other than the common start means the branches
                                // overlap, and they are not joined.
                                bool commonPoint = false;
                                foreach (ModelDesigner.CutPoint cutPoint in cutRoute1.cutPoints)
                                {
                                    if (cutPoint != cutRoute2.cutPoints[0])
                                    {
                                        if (cutPoint.addedToCutRoute)
                                        {
                                            commonPoint = true;
                                            break;
                                        }
                                    }
                                }
                                if (!commonPoint)
                                {
                                    // Lists cutRoute2 backwards without its first point, then all
                                    // of cutRoute1. The earlier example gives [c, S, a, b].
                                    ArrayList newCutPoints = new ArrayList();
                                    for (int k = cutRoute2.cutPoints.Count - 1; k > 0; k--)
                                    {
                                        newCutPoints.Add(cutRoute2.cutPoints[k]);
                                    }
                                    foreach (ModelDesigner.CutPoint cutPoint in cutRoute1.cutPoints)
                                    {
                                        newCutPoints.Add(cutPoint);
                                    }

                                    ModelDesigner.CutRoute crNew = new ModelDesigner.CutRoute();
                                    crNew.cutPoints = newCutPoints;

                                    // closedRoutes[0] holds the best joined route so far. A longer
                                    // one clears the old point list and takes its place.
                                    if (closedRoutes.Count == 0)
                                    {
                                        closedRoutes.Add(crNew);
                                    }
                                    else
                                    {
                                        ((ModelDesigner.CutRoute)closedRoutes[0]).cutPoints.Clear();
                                        closedRoutes[0] = crNew;
                                    }

                                    added = true;
                                }
                            }
                        }
                    }

                    // A route that did not start a join with any later route is appended as it is.
                    if (!added)
                    {
                        closedRoutes.Add(cutRoute1);
                    }
                }

                // Chooses the route with the most cut points. The strict comparison keeps the
                // first of equal routes, and empty routes are never chosen because max starts at
                // 0.
                ModelDesigner.CutRoute maxCutRoute = null;
                float max = 0.0f;
                ModelDesigner.CutRoute maxCutRoute2 = null;
                ModelDesigner.CutRoute maxCutRoute3 = null;
                ModelDesigner.CutRoute maxCutRoute4 = null;
                foreach (ModelDesigner.CutRoute cutRoute in closedRoutes)
                {
                    // Length here is the number of cut points, not a geometric length.
                    float length = cutRoute.cutPoints.Count;

                    if (max < length)
                    {
                        max = length;
                        maxCutRoute = cutRoute;
                    }
                }

                // Only routes placed in this list are written to the output for this group.
                ArrayList orderedClosedRoutes = new ArrayList();
                if (maxCutRoute != null)
                {
                    orderedClosedRoutes.Add(maxCutRoute);
                }
                if (maxCutRoute2 != null)
                {
                    orderedClosedRoutes.Add(maxCutRoute2);
                }
                if (maxCutRoute3 != null)
                {
                    orderedClosedRoutes.Add(maxCutRoute3);
                }
                if (maxCutRoute4 != null)
                {
                    orderedClosedRoutes.Add(maxCutRoute4);
                }


                foreach (ModelDesigner.CutRoute cutRoute in orderedClosedRoutes)
                {
                    // A route needs at least two cut points to form a line.
                    if (cutRoute.cutPoints.Count < 2)
                    {
                        continue;
                    }

                    ArrayList points = new ArrayList();

                    // Converts cut points to positions, leaving out a final point that repeats the
                    // first one on a route already marked closed.
                    for (int i = 0; i < cutRoute.cutPoints.Count; i++)
                    {                        
                        if (cutRoute.closed && i == cutRoute.cutPoints.Count - 1 && cutRoute.cutPoints[0] == cutRoute.cutPoints[i])
                        {
                            break;
                        }

                        ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)cutRoute.cutPoints[i];
                        points.Add(ModelDesigner.CutPoint.GetPosition(cp));
                    }
                    
                    // A route reduced to a single position produces no output.
                    if (points.Count <= 1)
                    {
                        continue;
                    }

                    // Closure checks, in order: start and end are direct neighbours in either
                    // direction, then two hops apart, then geometrically close. The position list
                    // is already built, so setting closed here never drops a point.
                    ModelDesigner.CutPoint cutPointStart = (ModelDesigner.CutPoint)cutRoute.cutPoints[0];
                    ModelDesigner.CutPoint cutPointEnd = (ModelDesigner.CutPoint)cutRoute.cutPoints[cutRoute.cutPoints.Count - 1];
                    if (cutPointStart.adjCutPts != null)
                    {
                        foreach (ModelDesigner.CutPoint adjCut in cutPointStart.adjCutPts)
                        {
                            if (adjCut == cutPointEnd)
                            {
                                cutRoute.closed = true;
                                break;
                            }
                        }
                    }


                    // Reverse direction: the end lists the start as a neighbour.
                    if (!cutRoute.closed && cutPointEnd.adjCutPts != null)
                    {
                        foreach (ModelDesigner.CutPoint adjCut in cutPointEnd.adjCutPts)
                        {
                            if (adjCut == cutPointStart)
                            {
                                cutRoute.closed = true;
                                break;
                            }
                        }
                    }

                    // Two-hop test: some neighbour of the start is adjacent to the end. The inner
                    // break leaves only the inner loop, so the flag is checked again to leave the
                    // outer one.
                    if (!cutRoute.closed && cutPointStart.adjCutPts != null)
                    {
                        foreach (ModelDesigner.CutPoint adjCutPointTemp in cutPointStart.adjCutPts)
                        {
                            if (adjCutPointTemp.adjCutPts != null)
                            {
                                foreach (ModelDesigner.CutPoint adjCut in adjCutPointTemp.adjCutPts)
                                {
                                    if (adjCut == cutPointEnd)
                                    {
                                        cutRoute.closed = true;
                                        break;
                                    }
                                }
                            }
                            if (cutRoute.closed)
                            {
                                break;
                            }
                        }
                    }
                    // The same two-hop test, seen from the end's side.
                    if (!cutRoute.closed && cutPointEnd.adjCutPts != null)
                    {
                        foreach (ModelDesigner.CutPoint adjCutPointTemp in cutPointEnd.adjCutPts)
                        {
                            if (adjCutPointTemp.adjCutPts != null)
                            {
                                foreach (ModelDesigner.CutPoint adjCut in adjCutPointTemp.adjCutPts)
                                {
                                    if (adjCut == cutPointStart)
                                    {
                                        cutRoute.closed = true;
                                        break;
                                    }
                                }
                            }
                            if (cutRoute.closed)
                            {
                                break;
                            }
                        }
                    }

                    // Fallback: a route whose end gap is under a tenth of its total polyline
                    // length is treated as closed. Example: segments summing to 10 with ends 0.8
                    // apart count as closed, while ends 1.5 apart stay open.
                    if (!cutRoute.closed)
                    {
                        float totalLength = 0.0f;
                        for (int i = 0; i < cutRoute.cutPoints.Count - 1; i++)
                        {
                            SlimDX.Vector3 segmentStartPos = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)cutRoute.cutPoints[i]);
                            SlimDX.Vector3 segmentEndPos = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)cutRoute.cutPoints[i + 1]);

                            totalLength += (segmentStartPos - segmentEndPos).Length();
                        }

                        SlimDX.Vector3 routeStartPos = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)cutRoute.cutPoints[0]);
                        SlimDX.Vector3 routeEndPos = ModelDesigner.CutPoint.GetPosition((ModelDesigner.CutPoint)cutRoute.cutPoints[cutRoute.cutPoints.Count - 1]);
                        // Straight-line gap between the two ends of the route.
                        float lengthTemp = (routeStartPos - routeEndPos).Length();
                        if (lengthTemp < totalLength / 10.0f)
                        {
                            cutRoute.closed = true;
                        }
                    }

                    // arPoints and arCloseFlags are always appended together, so their indices
                    // stay matched.
                    arPoints.Add(points);
                    arCloseFlags.Add(cutRoute.closed);

                }
            }

            // Traces the junction-free points. Each pass takes the first remaining point and
            // removes it from cutPointNew, together with whatever its route covers.
            ArrayList jointOnlyRoutes = new ArrayList();
            while (cutPointNew.Count > 0)
            {
                ModelDesigner.CutPoint cutPoint = (ModelDesigner.CutPoint)cutPointNew[0];
                // Points with no neighbours, or marked isLoopCut, produce no route.
                if (cutPoint.adjCutPts.Count == 0 || cutPoint.isLoopCut)
                {
                    cutPointNew.Remove(cutPoint);
                    continue;
                }
                else if (cutPoint.adjCutPts.Count == 1)
                {
                    ModelDesigner.CutRoute cutRoute = new ModelDesigner.CutRoute();

                    ArrayList newCutRoutes = new ArrayList();
                    ModelDesigner.CutPoint endCutPoint = null;
                    GrowCutRouteNew(cutPoint, null, true, true, cutRoute, newCutRoutes, false, ref endCutPoint, true, true);
                    jointOnlyRoutes.Add(cutRoute);
                    foreach (ModelDesigner.CutPoint tracedPoint in cutRoute.cutPoints)
                    {
                        cutPointNew.Remove(tracedPoint);
                    }
                }
                else if (cutPoint.adjCutPts.Count == 2)
                {
                    ModelDesigner.CutRoute cutRoute = new ModelDesigner.CutRoute();
                    ArrayList newCutRoutes = new ArrayList();
                    ModelDesigner.CutPoint endCutPoint = null;
                    GrowCutRouteNew(cutPoint, cutPoint.adjCutPts[0] as ModelDesigner.CutPoint, true, true, cutRoute, newCutRoutes, false, ref endCutPoint, true, true);
                    if (!cutRoute.closed)
                    {
                        GrowCutRouteNew(cutPoint, cutPoint.adjCutPts[1] as ModelDesigner.CutPoint, false, true, cutRoute, newCutRoutes, false, ref endCutPoint, true, true);
                    }
                    else
                    {
                        // A closed loop gets its first point appended at the end; the output step
                        // below drops the last point of a closed route, which removes exactly this
                        // repeat.
                        cutRoute.cutPoints.Add(cutRoute.cutPoints[0]);
                    }
                    jointOnlyRoutes.Add(cutRoute);
                    foreach (ModelDesigner.CutPoint tracedPoint in cutRoute.cutPoints)
                    {
                        cutPointNew.Remove(tracedPoint);
                    }
                }

            }

            // Converts the junction-free routes to output, skipping the last point of closed
            // routes.
            foreach (ModelDesigner.CutRoute cutRoute in jointOnlyRoutes)
            {
                ArrayList points = new ArrayList();
                for (int i = 0; i < cutRoute.cutPoints.Count; i++)
                {
                    if (cutRoute.closed && i == cutRoute.cutPoints.Count - 1)
                    {
                        break;
                    }
                    ModelDesigner.CutPoint cp = (ModelDesigner.CutPoint)cutRoute.cutPoints[i];
                    points.Add(ModelDesigner.CutPoint.GetPosition(cp));
                }

                // A route is dropped when any consecutive pair of its points shares a hidden
                // polygon. Pairs with no common polygon are not checked.
                bool onHiddenPoly = false;
                for (int i = 0; i < cutRoute.cutPoints.Count - 1; i++)
                {
                    ModelDesigner.CutPoint cutPoint1 = (ModelDesigner.CutPoint)cutRoute.cutPoints[i];
                    ModelDesigner.CutPoint cutPoint2 = (ModelDesigner.CutPoint)cutRoute.cutPoints[i + 1];
                    // GetCommonPolygonsBtw2CutPoints returns the polygons the two cut points have
                    // in common.
                    ArrayList commonPolygons = ModelDesigner.CutPoint.GetCommonPolygonsBtw2CutPoints(cutPoint1, cutPoint2);
                    if (commonPolygons.Count > 0)
                    {
                        bool allVisible = true;
                        foreach (Polygon poly in commonPolygons)
                        {
                            if (poly.hidden)
                            {
                                allVisible = false;
                                break;
                            }
                        }
                        if (!allVisible)
                        {
                            onHiddenPoly = true;
                            break;
                        }
                    }
                }

                // A route needs more than three positions. Example: a closed loop stored as [a, b,
                // c, a] yields three positions and is not output.
                if (points.Count > 3 && !onHiddenPoly)
                {
                    arPoints.Add(points);
                    arCloseFlags.Add(cutRoute.closed);
                }
            }

            // Clears the cut records of the polygons collected above before returning.
            foreach (Polygon poly in polysWithCuts)
            {
                component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
            }
            // The cutRoute of the edge aid record is reset for every edge in ar_Edges, not only
            // the crossed ones.
            foreach (Edge edge in component.ar_Edges)
            {
                component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].cutRoute = null;
            }
        }
        #endregion
    }
}
