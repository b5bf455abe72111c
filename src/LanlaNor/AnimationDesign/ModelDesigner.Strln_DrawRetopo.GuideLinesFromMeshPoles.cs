/*
 * Builds retopology guide curves from the pole vertices of visible, quad-dominant reference
 * meshes, and also provides an order-insensitive check for matching polygon borders.
 * CreateGuideLinesFromExistingMeshPoles_Core works in two phases. First it walks edge loops
 * outward from each pole and records world positions, world normals, a loop flag and the source
 * vertices in parallel lists indexed by line. Then it turns each recorded line into a curve object
 * and drops any that match an existing curve or one created earlier in the same run. Surviving
 * curves reach chCurves and the undo manager only after WaitForScrDataProcessingCompleted returns
 * and the side thread has not been cancelled.
 */
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : System.Windows.Forms.UserControl, IVertexSelector

    {
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
            /// <summary>
            /// Forwards the holder to DisposeCurveObject and does nothing else.
            /// </summary>
            private void DisposeCurveObject_CreateGeometryCore_Old(CharacterHolder ch)
            {
                DisposeCurveObject(ch);
            }
            private void CreateGuideLinesFromExistingMeshPoles_Core()
            {
                LanlaNor.AbstractGraphicWindow.RefProcessCount.f = 50;
                // Candidate meshes come only from the scene explorer's retopo reference objects;
                // holders flagged hidden_XXX are skipped whole.
                System.Collections.ArrayList objList = modelDesigner.sceneExplorerControl.retopoReferenceObjects;
                System.Collections.ArrayList destObjs = new System.Collections.ArrayList();
                foreach (CharacterHolder ch in objList)
                {
                    if (ch.hidden_XXX) continue;
                    foreach (Component meshComponent in ch.components)
                    {
                        // The 200000 cap is tested against the length of the vertex array.
                        if (meshComponent.Subdivided || meshComponent.hidden || meshComponent.ar_Vertexs.Length > 200000) continue;
                        // Counts polygons that have exactly four vertices.
                        int triangleFaceNum = 0;
                        for (int i3 = 0; i3 < meshComponent.ar_Polys.Length; i3++)
                        {
                            if (meshComponent.ar_PolyVertexInfos[i3].numVertexs_XXX == 4)
                            {
                                triangleFaceNum++;
                            }
                        }
                        // A component qualifies when four-vertex polygons make up at least half of
                        // its polygons. For example, 60 of 100 passes (60 >= 50) and 49 of 100
                        // fails. A component with no polygons also passes, since 0 >= 0.
                        if (triangleFaceNum >= (float)(meshComponent.ar_Polys.Length) * 0.5f)
                        {
                            destObjs.Add(meshComponent);
                        }
                    }
                }
                // When nothing qualifies, the user gets an information box and no curves are
                // created.
                if (destObjs.Count == 0)
                {
                    modelDesigner.graphicWindow.myMessageBox.Show("No suitable mesh was found.\r\nThe mesh must be in reference object list, must be less than 200000 polygons and not mainly in triangle faces.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (destObjs.Count > 0)
                {
                    // The first four lists are parallel: entry k of each describes the same line.
                    // allForIgnoreCheckLists only gathers pole positions, and later its count is
                    // shown as the number of poles.
                    System.Collections.ArrayList allPointsList = new System.Collections.ArrayList();
                    System.Collections.ArrayList allAverageNormalsList = new System.Collections.ArrayList();
                    System.Collections.ArrayList allIsLoopList = new System.Collections.ArrayList();
                    System.Collections.ArrayList allVertsLists = new System.Collections.ArrayList();
                    System.Collections.ArrayList allForIgnoreCheckLists = new System.Collections.ArrayList();
                    foreach (Component meshComponent in destObjs)
                    {
                        if (meshComponent.Subdivided || meshComponent.hidden || meshComponent.ar_Vertexs.Length > 200000) continue;

                        int triangleFaceNum = 0;
                        for (int i3 = 0; i3 < meshComponent.ar_Polys.Length; i3++)
                        {
                            if (meshComponent.ar_PolyVertexInfos[i3].numVertexs_XXX == 4)
                            {
                                triangleFaceNum++;
                            }
                        }
                        if (triangleFaceNum >= (float)(meshComponent.ar_Polys.Length) * 0.5f)
                        {
                            System.Collections.ArrayList poles = new System.Collections.ArrayList();
                            foreach (Vertex v in meshComponent.ar_Vertexs)
                            {
                                if (!v.selfHidden)
                                {
                                    // A pole is a visible vertex whose edge count is not four and
                                    // which is not open. For example, an interior five-edge vertex
                                    // is a pole, while a border vertex is never one, whatever its
                                    // valence.
                                    if (meshComponent.ar_VertexEdgeInfos[v.vertexIndexInArray].numEdges != 4 && !Vertex.IsOpenVertex(v))
                                    {
                                        poles.Add(v);
                                        allForIgnoreCheckLists.Add(BaseVertex.ComputeWorldPosition(v));
                                    }
                                }
                            }
                            foreach (Vertex v in poles)
                            {
                                // Cancellation only ends the pole loop of the current component.
                                // Later components still collect their poles but stop here too,
                                // and the curve-building phase checks the flag again.
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                    break;
                                // Each edge leaving the pole seeds its own walk, so a five-edge
                                // pole starts five walks.
                                foreach (BaseEdge ge in BaseVertex.GetEdgeArray(v))
                                {

                                    Edge edge = (Edge)ge;
                                    System.Collections.ArrayList lineVerts = new System.Collections.ArrayList();

                                    bool isLoop = false;
                                    BaseVertex csrVert = v;
                                    BaseEdge csrEdge = edge;
                                    // At each regular vertex (four edges, not open),
                                    // Util.GetCrossOppositeEge picks the edge that carries on
                                    // across that vertex. The walk ends when it returns to the
                                    // starting pole, which makes a loop, or when it reaches
                                    // another pole or an open vertex, which is appended as the end
                                    // point.
                                    do
                                    {
                                        lineVerts.Add(csrVert);
                                        BaseVertex a = BaseEdge.GetVertA(csrEdge);
                                        BaseVertex b = BaseEdge.GetVertB(csrEdge);
                                        BaseVertex c = a == csrVert ? b : a;
                                        // On returning to the start, the start vertex is not
                                        // appended a second time; the closure is carried by the
                                        // loop flag and later by curve.isEnclosed.
                                        if (c == v)
                                        {
                                            isLoop = true;
                                            break;
                                        }
                                        if (meshComponent.ar_VertexEdgeInfos[((Vertex)c).vertexIndexInArray].numEdges != 4 || Vertex.IsOpenVertex((Vertex)c))
                                        {
                                            lineVerts.Add(c);
                                            break;
                                        }
                                        else
                                        {
                                            csrEdge = Util.GetCrossOppositeEge((Edge)csrEdge, (Vertex)c);
                                            csrVert = c;
                                        }
                                    } while (csrEdge != null && !csrVert.selfHidden);

                                    // A walk that holds only its start vertex produces no line.
                                    if (lineVerts.Count > 1)
                                    {
                                        if (lineVerts.Count > 2)
                                        {
                                            if (!isLoop)
                                            {
                                                lineVerts = new System.Collections.ArrayList() { lineVerts[0], lineVerts[1] };
                                            }
                                        }
                                        // A line counts as already recorded when an earlier one
                                        // has the same length and the same end vertices in either
                                        // order, and every vertex matches along the way, compared
                                        // in reverse when the endpoints are swapped. For example,
                                        // neighbouring poles P and Q give [P,Q] from P and [Q,P]
                                        // from Q; the second matches in reverse and is skipped.
                                        bool isAlreadyProcessed = false;
                                        Vertex a1 = (Vertex)lineVerts[0];
                                        Vertex b1 = (Vertex)lineVerts[lineVerts.Count - 1];
                                        foreach (System.Collections.ArrayList l in allVertsLists)
                                        {
                                            if (l.Count == lineVerts.Count)
                                            {
                                                Vertex a2 = (Vertex)l[0];
                                                Vertex b2 = (Vertex)l[l.Count - 1];
                                                if ((a2 == a1 && b2 == b1) || (a2 == b1 && b2 == a1))
                                                {
                                                    isAlreadyProcessed = true;
                                                    for (int i = 0; i < lineVerts.Count; i++)
                                                    {
                                                        Vertex v1 = (Vertex)lineVerts[i];
                                                        Vertex v2 = (Vertex)l[i];
                                                        // When the endpoints are swapped, index i of this
                                                        // line is compared with index Count-1-i of the
                                                        // earlier one.
                                                        if (a2 == b1 && b2 == a1)
                                                        {
                                                            v2 = (Vertex)l[l.Count - 1 - i];
                                                        }
                                                        if (v1 != v2)
                                                        {
                                                            isAlreadyProcessed = false;
                                                            break;
                                                        }
                                                    }
                                                    if (isAlreadyProcessed)
                                                        break;
                                                }
                                            }
                                        }
                                        if (!isAlreadyProcessed)
                                        {
                                            // All four parallel lists get their entry together, so
                                            // one index still refers to the same line in each.
                                            System.Collections.ArrayList pointsList = new System.Collections.ArrayList();
                                            System.Collections.ArrayList averageNormalsList = new System.Collections.ArrayList();
                                            allPointsList.Add(pointsList);
                                            allAverageNormalsList.Add(averageNormalsList);
                                            allIsLoopList.Add(isLoop);
                                            allVertsLists.Add(lineVerts);

                                            foreach (Vertex lineV in lineVerts)
                                            {
                                                pointsList.Add(BaseVertex.ComputeWorldPosition(lineV));
                                                // The averaged vertex normal is brought into world
                                                // space with TransformNormal, which ignores
                                                // translation, using the frame's combined matrix. It
                                                // is then normalized so it can serve as a snap
                                                // normal beside the world position.
                                                averageNormalsList.Add(My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(lineV, false), meshComponent.frame.CombinedTransformationMatrix)));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //The data gathering is really time consuming, so must to do some threadsafe opertions.
                    if (allPointsList.Count > 0)
                    {
                        System.Collections.ArrayList allNewlyCreatedLines = new System.Collections.ArrayList();
                        // The curve-building phase reads the parallel lists back through the same
                        // index.
                        for (int lineIndex = 0; lineIndex < allPointsList.Count; lineIndex++)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                break;
                            System.Collections.ArrayList vertsPointsList = (System.Collections.ArrayList)allPointsList[lineIndex];
                            System.Collections.ArrayList averageNormalsList = (System.Collections.ArrayList)allAverageNormalsList[lineIndex];
                            bool isLoop = (bool)allIsLoopList[lineIndex];
                            if (vertsPointsList.Count > 1)
                            {
                                // When no curve object can be created, the line is skipped.
                                CharacterHolder ch = CreateACurveObject(false);
                                if (ch != null)
                                {
                                    CurveCharacter chr = (CurveCharacter)ch.character;
                                    LanlaNor.Curve curve = (LanlaNor.Curve)chr.curves[0];
                                    curve.isEnclosed = isLoop;
                                    // The stored points are in world space, so the inverse of the
                                    // curve's holding matrix converts them into the curve's own
                                    // space before they become control points.
                                    Matrix holdingMatrix = Matrix.Invert(chr.GetCurveHoldingMatrix());
                                    for (int i = 0; i < vertsPointsList.Count; i++)
                                    {
                                        Vector3 v = (Vector3)vertsPointsList[i];
                                        Vector3 n = (Vector3)averageNormalsList[i];
                                        LanlaNor.CubicPoint p = new LanlaNor.CubicPoint(Vector3.TransformCoordinate(v, holdingMatrix));
                                        // Each control point keeps the world-space normal of its
                                        // source vertex as its snap normal.
                                        p.refSnapNormal = new ReferenceVector3(n);
                                        curve.points.Add(p);
                                    }
                                    // Segment setup runs once every point of the line is in the
                                    // curve and before it is compared with other curves.
                                    LanlaNor.CurveCharacter.SetupCurveSegment(chr, 0);
                                    bool isIdentical = false;
                                    // A new curve is compared first with the committed curves in
                                    // chCurves and then with the curves accepted earlier in this
                                    // run. Duplicates are disposed at once, so they never reach
                                    // the undo record.
                                    foreach (CharacterHolder fromList in chCurves)
                                    {
                                        if (IsTwoLineIdentical(ch, fromList))
                                        {
                                            isIdentical = true;
                                            break;
                                        }
                                    }
                                    if (!isIdentical)
                                    {
                                        foreach (CharacterHolder fromList in allNewlyCreatedLines)
                                        {
                                            if (IsTwoLineIdentical(ch, fromList))
                                            {
                                                isIdentical = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!isIdentical)
                                    {
                                        allNewlyCreatedLines.Add(ch);
                                    }
                                    else
                                    {
                                        DisposeCurveObject(ch);
                                    }
                                    
                                }

                            }
                        }
                        
                        if (allNewlyCreatedLines.Count > 0)
                        {
                            // Curves are committed only after this wait. If the side thread was
                            // cancelled, every curve created in this run is disposed and nothing
                            // is recorded.
                            WaitForScrDataProcessingCompleted();
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                            {
                                foreach (CharacterHolder ch in allNewlyCreatedLines)
                                {
                                    DisposeCurveObject(ch);
                                }
                            }
                            else {
                                // The batch is registered with the undo manager as one step and
                                // then appended to chCurves.
                                undoRedoManager.AddLines(allNewlyCreatedLines, "Create pole lines");
                                foreach (CharacterHolder ch in allNewlyCreatedLines)
                                {
                                    chCurves.Add(ch);
                                }
                                // Poles are counted across every processed component, while lines
                                // are counted only after duplicate removal.
                                modelDesigner.graphicWindow.myMessageBox.Show("Poles: " + allForIgnoreCheckLists.Count + "\r\nLines: " + allNewlyCreatedLines.Count);
                            }
                        }
                    
                    }
                }
            }
            /// <summary>
            /// Returns true when some list in arPolyPts has the same number of points as polyPts
            /// and each of its points is contained in polyPts, whatever the order.
            /// </summary>
            private bool IsDuplicatedPolyBorder(System.Collections.ArrayList arPolyPts, System.Collections.ArrayList polyPts)
            {
                bool isAdding = true;
                foreach (System.Collections.ArrayList pts in arPolyPts)
                {
                    // Only lists of equal size are compared. For example, [A,B,C] matches [C,A,B],
                    // while [A,B] never matches [A,B,C].
                    if (pts.Count == polyPts.Count)
                    {
                        bool isInArray = true;
                        foreach (FinalPoint p1 in pts)
                        {
                            // Contains goes through FinalPoint's equality, so what counts as a
                            // match depends on how FinalPoint compares.
                            if (!polyPts.Contains(p1))
                            {
                                isInArray = false;
                                break;
                            }
                        }
                        if (isInArray)
                        {
                            isAdding = false;
                            break;
                        }
                    }
                }
                // isAdding turns false only when a match was found. An empty arPolyPts therefore
                // gives false, and two empty point lists give true.
                return !isAdding;
            }
        }
    }
}
