/*
 * Moves one mesh vertex along a smooth curve that runs through its edge loop, or only measures
 * where the vertex sits along that curve. The method first finds the two edges through the vertex
 * that make up the loop. On a vertex with four edges it uses the selection state to choose them,
 * and on a vertex with three edges it takes the unselected border edges. It then looks for edges
 * that carry the loop on past each neighbour. It builds a two-point cubic curve between the two
 * neighbours and, where those continuing edges exist, aims the curve's end tangents along them.
 * The vertex's share of the straight-line path from one neighbour to the other becomes the curve
 * parameter, which is either returned or used to place the vertex.
 */
using SlimDX;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns true once a loop is found and a position has been measured or written, and false
        /// otherwise, in which case originalPosition stays 0. With retrieveOriginalPositionOnly
        /// set, the mesh is not touched and originalPosition receives the measured ratio. Otherwise
        /// a relaxPosition that is not NaN replaces the measured ratio. So NaN keeps the vertex at
        /// its current proportional spot on the smooth curve, and 0.5 moves it to half the curve's
        /// length.
        /// </summary>
        public static bool LoopRelaxVertex_Original(Vertex vertex, bool retrieveOriginalPositionOnly, float relaxPosition, out float originalPosition)
        {
            // Receives the evaluated curve position that becomes the vertex's new position; pointA
            // and pointB only take GetPoint's other two outputs.
            Vector3 point = new Vector3();
            Vector3 pointA = new Vector3();
            Vector3 pointB = new Vector3();
            originalPosition = 0f;
            // The loop edges are the two edges through the vertex that form the loop. The cross
            // edges are edges that continue the loop beyond each neighbour. Any of them stays null
            // when no such edge is found.
            Edge crossEdgeA = null;
            Edge loopEdgeA = null;
            Edge loopEdgeB = null;
            Edge crossEdgeB = null;
            // These are checked below wherever a cross edge is missing; when one is non-null it
            // serves as the outer end of the vertex chain on that side.
            Vertex outerVertexA = null;
            Vertex outerVertexB = null;
            // The number of edges chooses the case: four edges go through the selection test and
            // three edges go through the border test. Any other count leaves the loop edges null,
            // so the method returns false.
            BaseEdge[] edgeArray = BaseVertex.GetEdgeArray(vertex);
            if (edgeArray.Length == 4)
            {
                // The edges are copied into an ArrayList so that edges can be removed as they are
                // classified. After both removals below, exactly two edges are left in list[0] and
                // list[1].
                ArrayList list = new ArrayList();
                foreach (Edge edge in edgeArray)
                {
                    list.Add(edge);
                }
                Edge innerEdge = null;
                Edge oppositeInnerEdge = null;
                // Takes the first edge that has a polygon on both sides. Removing from the list
                // inside its own foreach works only because break follows at once; without it, the
                // enumerator would throw on the next step.
                foreach (Edge candidate in list)
                {
                    if ((BaseEdge.GetPolyA(candidate) != null) && (BaseEdge.GetPolyB(candidate) != null))
                    {
                        innerEdge = candidate;
                        list.Remove(candidate);
                        break;
                    }
                }
                if (innerEdge != null)
                {
                    // Looks for an edge that shares neither polygon with innerEdge. Such an edge
                    // does not border either face next to innerEdge, so it lies across the vertex
                    // from innerEdge. A candidate with a null polygon side can still match,
                    // because null differs from both of innerEdge's polygons.
                    foreach (Edge candidate in list)
                    {
                        if (((BaseEdge.GetPolyA(candidate) != BaseEdge.GetPolyA(innerEdge)) && (BaseEdge.GetPolyA(candidate) != BaseEdge.GetPolyB(innerEdge))) && ((BaseEdge.GetPolyB(candidate) != BaseEdge.GetPolyA(innerEdge)) && (BaseEdge.GetPolyB(candidate) != BaseEdge.GetPolyB(innerEdge))))
                        {
                            oppositeInnerEdge = candidate;
                            list.Remove(candidate);
                            break;
                        }
                    }
                }
                // If either edge of the pair was not found, the loop edges stay null and the
                // method ends up returning false.
                if ((innerEdge != null) && (oppositeInnerEdge != null))
                {
                    // These are the two edges that were not paired off, so they form the other
                    // pair across the vertex.
                    Edge remainingA = (Edge)list[0];
                    Edge remainingB = (Edge)list[1];
                    // The loop runs across the selection. If innerEdge or its opposite is selected
                    // and neither remaining edge is, the remaining pair becomes the loop. If
                    // neither edge of the first pair is selected but a remaining edge is, the
                    // first pair becomes the loop. Any other pattern, such as selections in both
                    // pairs or no selection at all, finds no loop.
                    if (innerEdge.selected || oppositeInnerEdge.selected)
                    {
                        if (!remainingA.selected && !remainingB.selected)
                        {
                            loopEdgeA = remainingA;
                            loopEdgeB = remainingB;
                        }
                    }
                    else if (!innerEdge.selected && !oppositeInnerEdge.selected)
                    {
                        if (remainingA.selected || remainingB.selected)
                        {
                            loopEdgeA = innerEdge;
                            loopEdgeB = oppositeInnerEdge;
                        }
                    }
                    if ((loopEdgeA != null) && (loopEdgeB != null))
                    {
                        // The conditional argument is whichever end of the loop edge is not the
                        // vertex, that is, the neighbour. The chain code below expects the
                        // returned edge to touch that neighbour.
                        crossEdgeA = GetCrossOppositeEge(loopEdgeA, (BaseEdge.GetVertA(loopEdgeA) != vertex) ? BaseEdge.GetVertA(loopEdgeA) : BaseEdge.GetVertB(loopEdgeA));
                        crossEdgeB = GetCrossOppositeEge(loopEdgeB, (BaseEdge.GetVertA(loopEdgeB) != vertex) ? BaseEdge.GetVertA(loopEdgeB) : BaseEdge.GetVertB(loopEdgeB));
                        // When the first lookup finds nothing on a side, the open-edge variant is
                        // tried. If that also returns null, the side keeps no cross edge and the
                        // branches below handle it.
                        if (crossEdgeA == null)
                        {
                            crossEdgeA = GetHalfCrossOppositeEge_OpenedEdge(loopEdgeA, (BaseEdge.GetVertA(loopEdgeA) != vertex) ? BaseEdge.GetVertA(loopEdgeA) : BaseEdge.GetVertB(loopEdgeA));
                        }
                        if (crossEdgeB == null)
                        {
                            crossEdgeB = GetHalfCrossOppositeEge_OpenedEdge(loopEdgeB, (BaseEdge.GetVertA(loopEdgeB) != vertex) ? BaseEdge.GetVertA(loopEdgeB) : BaseEdge.GetVertB(loopEdgeB));
                        }
                    }
                }
            }
            else if (edgeArray.Length == 3)
            {
                // Collects border edges, meaning edges missing a polygon on one side, that are not
                // selected. The first one goes into loopEdgeA and any later ones into loopEdgeB,
                // so if there are more than two, the last one wins.
                foreach (Edge edge in edgeArray)
                {
                    if ((BaseEdge.GetPolyA(edge) == null) || (BaseEdge.GetPolyB(edge) == null))
                    {
                        if (!edge.selected)
                        {
                            if (loopEdgeA == null)
                            {
                                // The continue keeps the same edge from also being assigned to
                                // loopEdgeB.
                                loopEdgeA = edge;
                                continue;
                            }
                            loopEdgeB = edge;
                        }
                    }
                }
                // Same continuation lookup as in the four-edge case, with the open-edge variant as
                // the fallback.
                if ((loopEdgeA != null) && (loopEdgeB != null))
                {
                    crossEdgeA = GetCrossOppositeEge(loopEdgeA, (BaseEdge.GetVertA(loopEdgeA) != vertex) ? BaseEdge.GetVertA(loopEdgeA) : BaseEdge.GetVertB(loopEdgeA));
                    crossEdgeB = GetCrossOppositeEge(loopEdgeB, (BaseEdge.GetVertA(loopEdgeB) != vertex) ? BaseEdge.GetVertA(loopEdgeB) : BaseEdge.GetVertB(loopEdgeB));
                    if (crossEdgeA == null)
                    {
                        crossEdgeA = GetHalfCrossOppositeEge_OpenedEdge(loopEdgeA, (BaseEdge.GetVertA(loopEdgeA) != vertex) ? BaseEdge.GetVertA(loopEdgeA) : BaseEdge.GetVertB(loopEdgeA));
                    }
                    if (crossEdgeB == null)
                    {
                        crossEdgeB = GetHalfCrossOppositeEge_OpenedEdge(loopEdgeB, (BaseEdge.GetVertA(loopEdgeB) != vertex) ? BaseEdge.GetVertA(loopEdgeB) : BaseEdge.GetVertB(loopEdgeB));
                    }
                }
            }
            // Both cases meet here. Without a pair of loop edges, nothing is built and the method
            // returns false.
            if ((loopEdgeA != null) && (loopEdgeB != null))
            {
                // neighbourA is the far end of loopEdgeA. It is used to pick chain[1] in the
                // branches that have no crossEdgeA to locate the neighbour from.
                Vertex neighbourA = (Vertex)((BaseEdge.GetVertA(loopEdgeA) != vertex) ? BaseEdge.GetVertA(loopEdgeA) : BaseEdge.GetVertB(loopEdgeA));
                if (BaseEdge.GetVertA(loopEdgeB) == vertex)
                {
                    Vertex neighbourB = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                }
                else
                {
                    Vertex neighbourB = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                }
                Curve curve = null;
                Vertex curveStart = null;
                Vertex curveMiddle = null;
                Vertex curveEnd = null;
                // There are four branches, one for each combination of found cross edges. Each
                // ends with curveStart on neighbour A, curveMiddle on the vertex itself, and
                // curveEnd on neighbour B. Only the chain's length and its indices differ.
                if ((crossEdgeA != null) && (crossEdgeB != null))
                {
                    // The chain order is: [0] the far end of crossEdgeA, [1] neighbour A, [2] the
                    // vertex, [3] neighbour B, and [4] the far end of crossEdgeB.
                    Vertex[] chain = new Vertex[5];
                    // chain[0] is the end of crossEdgeA that does not lie on loopEdgeA.
                    if ((BaseEdge.GetVertA(crossEdgeA) != BaseEdge.GetVertA(loopEdgeA)) && (BaseEdge.GetVertA(crossEdgeA) != BaseEdge.GetVertB(loopEdgeA)))
                    {
                        chain[0] = (Vertex)BaseEdge.GetVertA(crossEdgeA);
                    }
                    else
                    {
                        chain[0] = (Vertex)BaseEdge.GetVertB(crossEdgeA);
                    }
                    // chain[1] is the end of loopEdgeA that crossEdgeA touches, which is the
                    // neighbour on that side.
                    if ((BaseEdge.GetVertA(loopEdgeA) == BaseEdge.GetVertA(crossEdgeA)) || (BaseEdge.GetVertA(loopEdgeA) == BaseEdge.GetVertB(crossEdgeA)))
                    {
                        chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                    }
                    else
                    {
                        chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                    }
                    // chain[2] is the end that loopEdgeB shares with loopEdgeA, which is the
                    // vertex being relaxed.
                    if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                    {
                        chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                    }
                    else
                    {
                        chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                    }
                    // chain[3] is the end of crossEdgeB that lies on loopEdgeB, which is neighbour
                    // B, and chain[4] is the other end of crossEdgeB.
                    if ((BaseEdge.GetVertA(crossEdgeB) == BaseEdge.GetVertA(loopEdgeB)) || (BaseEdge.GetVertA(crossEdgeB) == BaseEdge.GetVertB(loopEdgeB)))
                    {
                        chain[3] = (Vertex)BaseEdge.GetVertA(crossEdgeB);
                        chain[4] = (Vertex)BaseEdge.GetVertB(crossEdgeB);
                    }
                    else
                    {
                        chain[3] = (Vertex)BaseEdge.GetVertB(crossEdgeB);
                        chain[4] = (Vertex)BaseEdge.GetVertA(crossEdgeB);
                    }
                    curveStart = chain[1];
                    curveMiddle = chain[2];
                    curveEnd = chain[3];
                    // The curve has only the two neighbours as control points. The vertex's
                    // current position therefore does not shape the curve; it only sets the ratio
                    // used further down.
                    curve = new Curve();
                    curve.points = new ArrayList();
                    curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                    curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                    // Segments must exist before tangents are calculated. With two points,
                    // segments[0] is the span between them and is evaluated at the end.
                    curve.SetupSegments(false);
                    // The automatic tangents are computed first, because only their lengths are
                    // kept below.
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                    // directionStart is the unit direction from chain[0] into neighbour A, the way
                    // the loop arrives at it. directionEnd runs from neighbour B out to chain[4],
                    // the way the loop leaves.
                    Vector3 directionStart = My3DUtil.NormalizeVector3(chain[1].component.ar_VertexGeometryInfos[chain[1].vertexIndexInArray].vPos_XXX - chain[0].component.ar_VertexGeometryInfos[chain[0].vertexIndexInArray].vPos_XXX);
                    Vector3 directionEnd = My3DUtil.NormalizeVector3(chain[4].component.ar_VertexGeometryInfos[chain[4].vertexIndexInArray].vPos_XXX - chain[3].component.ar_VertexGeometryInfos[chain[3].vertexIndexInArray].vPos_XXX);
                    // Each tangent keeps its automatic length but takes the loop's direction. For
                    // example, an automatic tangent of length 2 combined with direction (1,0,0)
                    // becomes (2,0,0). This makes the curve run smoothly into the loop beyond each
                    // neighbour.
                    Vector3 tangentStart = ((CubicPoint)curve.points[0]).outTangent.Length() * directionStart;
                    Vector3 tangentEnd = ((CubicPoint)curve.points[1]).outTangent.Length() * directionEnd;
                    ((CubicPoint)curve.points[0]).Tangent = tangentStart;
                    ((CubicPoint)curve.points[1]).Tangent = tangentEnd;
                }
                else if ((crossEdgeA != null) && (crossEdgeB == null))
                {
                    // Only crossEdgeA was found. The five-vertex chain is used only when an outer
                    // vertex is available for the B side.
                    if (outerVertexB != null)
                    {
                        Vertex[] chain = new Vertex[5];
                        if ((BaseEdge.GetVertA(crossEdgeA) != BaseEdge.GetVertA(loopEdgeA)) && (BaseEdge.GetVertA(crossEdgeA) != BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertA(crossEdgeA);
                        }
                        else
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertB(crossEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeA) == BaseEdge.GetVertA(crossEdgeA)) || (BaseEdge.GetVertA(loopEdgeA) == BaseEdge.GetVertB(crossEdgeA)))
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        // With no crossEdgeB, chain[3] is taken as the end of loopEdgeB away from
                        // the vertex, that is, neighbour B.
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        else
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        // The outer vertex on the B side stands where the far end of crossEdgeB
                        // would otherwise go.
                        chain[4] = outerVertexB;
                        curveStart = chain[1];
                        curveMiddle = chain[2];
                        curveEnd = chain[3];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        Vector3 directionStart = My3DUtil.NormalizeVector3(chain[1].component.ar_VertexGeometryInfos[chain[1].vertexIndexInArray].vPos_XXX - chain[0].component.ar_VertexGeometryInfos[chain[0].vertexIndexInArray].vPos_XXX);
                        Vector3 directionEnd = My3DUtil.NormalizeVector3(chain[4].component.ar_VertexGeometryInfos[chain[4].vertexIndexInArray].vPos_XXX - chain[3].component.ar_VertexGeometryInfos[chain[3].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentStart = ((CubicPoint)curve.points[0]).outTangent.Length() * directionStart;
                        Vector3 tangentEnd = ((CubicPoint)curve.points[1]).outTangent.Length() * directionEnd;
                        ((CubicPoint)curve.points[0]).Tangent = tangentStart;
                        ((CubicPoint)curve.points[1]).Tangent = tangentEnd;
                    }
                    else
                    {
                        // With no B-side continuation, the chain has four vertices. Only the start
                        // tangent is redirected, and the end tangent keeps its automatic value.
                        Vertex[] chain = new Vertex[4];
                        if ((BaseEdge.GetVertA(crossEdgeA) != BaseEdge.GetVertA(loopEdgeA)) && (BaseEdge.GetVertA(crossEdgeA) != BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertA(crossEdgeA);
                        }
                        else
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertB(crossEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeA) == BaseEdge.GetVertA(crossEdgeA)) || (BaseEdge.GetVertA(loopEdgeA) == BaseEdge.GetVertB(crossEdgeA)))
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        else
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        // The indices match the five-vertex chain, so start, middle and end are
                        // still neighbour A, the vertex and neighbour B.
                        curveStart = chain[1];
                        curveMiddle = chain[2];
                        curveEnd = chain[3];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        Vector3 directionStart = My3DUtil.NormalizeVector3(chain[1].component.ar_VertexGeometryInfos[chain[1].vertexIndexInArray].vPos_XXX - chain[0].component.ar_VertexGeometryInfos[chain[0].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentStart = ((CubicPoint)curve.points[0]).outTangent.Length() * directionStart;
                        ((CubicPoint)curve.points[0]).Tangent = tangentStart;
                    }
                }
                else if ((crossEdgeA == null) && (crossEdgeB != null))
                {
                    // Only crossEdgeB was found. This mirrors the previous branch, with the outer
                    // vertex on the A side as the optional far end.
                    if (outerVertexA != null)
                    {
                        Vertex[] chain = new Vertex[5];
                        chain[0] = outerVertexA;
                        // With no crossEdgeA to locate the shared end, neighbour A is found by
                        // comparing each end of loopEdgeA with neighbourA.
                        if (BaseEdge.GetVertA(loopEdgeA) == neighbourA)
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        else
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        if ((BaseEdge.GetVertA(crossEdgeB) == BaseEdge.GetVertA(loopEdgeB)) || (BaseEdge.GetVertA(crossEdgeB) == BaseEdge.GetVertB(loopEdgeB)))
                        {
                            chain[3] = (Vertex)BaseEdge.GetVertA(crossEdgeB);
                            chain[4] = (Vertex)BaseEdge.GetVertB(crossEdgeB);
                        }
                        else
                        {
                            chain[3] = (Vertex)BaseEdge.GetVertB(crossEdgeB);
                            chain[4] = (Vertex)BaseEdge.GetVertA(crossEdgeB);
                        }
                        curveStart = chain[1];
                        curveMiddle = chain[2];
                        curveEnd = chain[3];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        Vector3 directionStart = My3DUtil.NormalizeVector3(chain[1].component.ar_VertexGeometryInfos[chain[1].vertexIndexInArray].vPos_XXX - chain[0].component.ar_VertexGeometryInfos[chain[0].vertexIndexInArray].vPos_XXX);
                        Vector3 directionEnd = My3DUtil.NormalizeVector3(chain[4].component.ar_VertexGeometryInfos[chain[4].vertexIndexInArray].vPos_XXX - chain[3].component.ar_VertexGeometryInfos[chain[3].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentStart = ((CubicPoint)curve.points[0]).outTangent.Length() * directionStart;
                        Vector3 tangentEnd = ((CubicPoint)curve.points[1]).outTangent.Length() * directionEnd;
                        ((CubicPoint)curve.points[0]).Tangent = tangentStart;
                        ((CubicPoint)curve.points[1]).Tangent = tangentEnd;
                    }
                    else
                    {
                        // This chain is shifted down by one: [0] neighbour A, which is the end of
                        // loopEdgeA not on loopEdgeB, then [1] the vertex, [2] neighbour B, and
                        // [3] the far end of crossEdgeB.
                        Vertex[] chain = new Vertex[4];
                        if ((BaseEdge.GetVertA(loopEdgeA) != BaseEdge.GetVertA(loopEdgeB)) && (BaseEdge.GetVertA(loopEdgeA) != BaseEdge.GetVertB(loopEdgeB)))
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        if ((BaseEdge.GetVertA(crossEdgeB) == BaseEdge.GetVertA(loopEdgeB)) || (BaseEdge.GetVertA(crossEdgeB) == BaseEdge.GetVertB(loopEdgeB)))
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertA(crossEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertB(crossEdgeB);
                        }
                        else
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertB(crossEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertA(crossEdgeB);
                        }
                        // Because of the shift, start, middle and end come from indices 0 to 2
                        // instead of 1 to 3.
                        curveStart = chain[0];
                        curveMiddle = chain[1];
                        curveEnd = chain[2];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        // Only the end tangent is redirected, along the direction from neighbour B
                        // out to the far end of crossEdgeB.
                        Vector3 directionEnd = My3DUtil.NormalizeVector3(chain[3].component.ar_VertexGeometryInfos[chain[3].vertexIndexInArray].vPos_XXX - chain[2].component.ar_VertexGeometryInfos[chain[2].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentEnd = ((CubicPoint)curve.points[1]).outTangent.Length() * directionEnd;
                        ((CubicPoint)curve.points[1]).Tangent = tangentEnd;
                    }
                }
                else if ((crossEdgeA == null) && (crossEdgeB == null))
                {
                    // Neither cross edge was found, so any continuation comes only from the outer
                    // vertices.
                    if ((outerVertexA != null) && (outerVertexB != null))
                    {
                        Vertex[] chain = new Vertex[5];
                        chain[0] = outerVertexA;
                        if (BaseEdge.GetVertA(loopEdgeA) == neighbourA)
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        else
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        chain[4] = outerVertexB;
                        curveStart = chain[1];
                        curveMiddle = chain[2];
                        curveEnd = chain[3];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        Vector3 directionStart = My3DUtil.NormalizeVector3(chain[1].component.ar_VertexGeometryInfos[chain[1].vertexIndexInArray].vPos_XXX - chain[0].component.ar_VertexGeometryInfos[chain[0].vertexIndexInArray].vPos_XXX);
                        Vector3 directionEnd = My3DUtil.NormalizeVector3(chain[4].component.ar_VertexGeometryInfos[chain[4].vertexIndexInArray].vPos_XXX - chain[3].component.ar_VertexGeometryInfos[chain[3].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentStart = ((CubicPoint)curve.points[0]).outTangent.Length() * directionStart;
                        Vector3 tangentEnd = ((CubicPoint)curve.points[1]).outTangent.Length() * directionEnd;
                        ((CubicPoint)curve.points[0]).Tangent = tangentStart;
                        ((CubicPoint)curve.points[1]).Tangent = tangentEnd;
                    }
                    else if (outerVertexA != null)
                    {
                        // Only the A side has an outer vertex. The chain runs outer A, neighbour
                        // A, vertex, neighbour B, and only the start tangent is redirected.
                        Vertex[] chain = new Vertex[4];
                        chain[0] = outerVertexA;
                        if (BaseEdge.GetVertA(loopEdgeA) == neighbourA)
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        else
                        {
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                            chain[3] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        curveStart = chain[1];
                        curveMiddle = chain[2];
                        curveEnd = chain[3];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        Vector3 directionStart = My3DUtil.NormalizeVector3(chain[1].component.ar_VertexGeometryInfos[chain[1].vertexIndexInArray].vPos_XXX - chain[0].component.ar_VertexGeometryInfos[chain[0].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentStart = ((CubicPoint)curve.points[0]).outTangent.Length() * directionStart;
                        ((CubicPoint)curve.points[0]).Tangent = tangentStart;
                    }
                    else if (outerVertexB != null)
                    {
                        // Only the B side has an outer vertex. The chain runs neighbour A, vertex,
                        // neighbour B, outer B, using indices 0 to 2 for the curve, and only the
                        // end tangent is redirected.
                        Vertex[] chain = new Vertex[4];
                        if ((BaseEdge.GetVertA(loopEdgeA) != BaseEdge.GetVertA(loopEdgeB)) && (BaseEdge.GetVertA(loopEdgeA) != BaseEdge.GetVertB(loopEdgeB)))
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        chain[3] = outerVertexB;
                        curveStart = chain[0];
                        curveMiddle = chain[1];
                        curveEnd = chain[2];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                        Vector3 directionEnd = My3DUtil.NormalizeVector3(chain[3].component.ar_VertexGeometryInfos[chain[3].vertexIndexInArray].vPos_XXX - chain[2].component.ar_VertexGeometryInfos[chain[2].vertexIndexInArray].vPos_XXX);
                        Vector3 tangentEnd = ((CubicPoint)curve.points[1]).outTangent.Length() * directionEnd;
                        ((CubicPoint)curve.points[1]).Tangent = tangentEnd;
                    }
                    else
                    {
                        // There is no continuation on either side. The chain is just neighbour A,
                        // the vertex and neighbour B, and both tangents keep their automatically
                        // calculated values.
                        Vertex[] chain = new Vertex[3];
                        if ((BaseEdge.GetVertA(loopEdgeA) != BaseEdge.GetVertA(loopEdgeB)) && (BaseEdge.GetVertA(loopEdgeA) != BaseEdge.GetVertB(loopEdgeB)))
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertA(loopEdgeA);
                        }
                        else
                        {
                            chain[0] = (Vertex)BaseEdge.GetVertB(loopEdgeA);
                        }
                        if ((BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertA(loopEdgeA)) || (BaseEdge.GetVertA(loopEdgeB) == BaseEdge.GetVertB(loopEdgeA)))
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                            chain[2] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                        }
                        else
                        {
                            chain[1] = (Vertex)BaseEdge.GetVertB(loopEdgeB);
                            chain[2] = (Vertex)BaseEdge.GetVertA(loopEdgeB);
                        }
                        curveStart = chain[0];
                        curveMiddle = chain[1];
                        curveEnd = chain[2];
                        curve = new Curve();
                        curve.points = new ArrayList();
                        curve.points.Add(new CubicPoint(curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX));
                        curve.points.Add(new CubicPoint(curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX));
                        curve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(curve);
                    }
                }
                if (curve != null)
                {
                    // Segment lengths are needed because the segment is evaluated at a distance
                    // along it and not at a raw 0..1 parameter.
                    curve.ComputeSegmentLength(false);
                    // The ratio is the straight distance from neighbour A to the vertex divided by
                    // that distance plus the distance from the vertex to neighbour B. For example,
                    // distances of 1 and 3 give 1 / (1 + 3) = 0.25. The ratio uses straight edge
                    // lengths, not the curve's own length.
                    float ratio = (curveMiddle.component.ar_VertexGeometryInfos[curveMiddle.vertexIndexInArray].vPos_XXX - curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX).Length() / ((curveMiddle.component.ar_VertexGeometryInfos[curveMiddle.vertexIndexInArray].vPos_XXX - curveStart.component.ar_VertexGeometryInfos[curveStart.vertexIndexInArray].vPos_XXX).Length() + (curveEnd.component.ar_VertexGeometryInfos[curveEnd.vertexIndexInArray].vPos_XXX - curveMiddle.component.ar_VertexGeometryInfos[curveMiddle.vertexIndexInArray].vPos_XXX).Length());
                    // If the vertex and both neighbours coincide, both distances are 0 and 0/0
                    // gives NaN. The ratio is then set to 0, which places the vertex at neighbour
                    // A.
                    if (float.IsInfinity(ratio) || float.IsNaN(ratio))
                    {
                        ratio = 0f;
                    }
                    // In measure-only mode the method returns before anything changes in the mesh.
                    if (retrieveOriginalPositionOnly)
                    {
                        originalPosition = ratio;
                        return true;
                    }
                    // NaN is the signal for keeping the measured ratio. Any other value, including
                    // one outside 0..1, is used as given.
                    if (!float.IsNaN(relaxPosition))
                    {
                        ratio = relaxPosition;
                    }
                    ((CubicCurveSegment)curve.segments[0]).GetPoint(ratio * curve.segLengths[0], out point, out pointA, out pointB);
                    // The point was evaluated at ratio times the segment's length. For example,
                    // 0.25 on a curve of length 8 is 2 units from neighbour A. That point
                    // overwrites the vertex's stored position.
                    vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = point;
                    return true;
                }
            }
            // Reached when no pair of loop edges was identified. originalPosition is still 0 and
            // the vertex is unchanged.
            return false;
        }
        
    }
}
