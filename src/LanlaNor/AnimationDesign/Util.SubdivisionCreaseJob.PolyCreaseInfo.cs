/*
 * Computes crease data for one subdivision step of a parent mesh: where each edge's new vertex
 * sits along its edge, and, for each polygon touching a creased vertex, what its new face point
 * needs about creased sides. ComputeEdgeDividePositions writes a divide position between 0 and 1
 * for each new edge vertex. ComputePolyCreaseInfo then reads those positions, so it must run only
 * after the edge pass has covered every edge its polygons use. Both take a half-open index range
 * and a ParallelLoopState, which matches a range-partitioned Parallel.ForEach, and each call
 * writes only the entries for the indices in its range. The helpers read parent topology in which
 * edge and vertex lists keep a few inline fields plus an overflow array.
 */
using DevExpress.XtraEditors;
using LanlaNor;
using Microsoft.Win32;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using System.Windows.Forms;
using Point = System.Drawing.Point;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private sealed partial class SubdivisionCreaseJob
        {
            /// <summary>
            /// Edge pass. For each edge in [Item1, Item2), it finds the fraction along the edge,
            /// measured from vertA, where the new vertex sits; 0.5 is the midpoint and larger
            /// values move it toward vertB.
            /// </summary>
            internal void ComputeEdgeDividePositions(Tuple<int, int> range, ParallelLoopState loopState)
            {
                for (int edge = range.Item1; edge < range.Item2; edge++)
                {
                    // When updateAll is false, only edges flagged for update are recomputed; the
                    // rest keep the positions already stored.
                    if (!updateAll && !parentComponent_edgeSubdivisionInfosSubdivisionInfoUpdateFlag[edge])
                        continue;

                    // New edge vertices are numbered after all parent vertices, so edge e produces
                    // vertex totalNumVertexs + e.
                    int newVertex = parentComponent_totalNumVertexs + edge;
                    // A first-level subdivision, or even spacing, puts the new vertex at the
                    // midpoint and skips all the weighting below.
                    if (subdivisionLevel == 1 | evenEdgeSpacingOnCreaseSubdivision)
                    {
                        component_vertexSubdivisionInfosEdgeDividePos[newVertex] = 0.5f;
                        continue;
                    }

                    int vertA = parentComponent.ar_EdgeGeometryInfos[edge].vertA;
                    int vertB = parentComponent.ar_EdgeGeometryInfos[edge].vertB;
                    // The new vertex lies between crease vertices only if each endpoint is itself
                    // creased or already marked as between crease vertices. This flag is written
                    // only on this weighted path.
                    component_vertexSubdivisionInfosIsBetweenCreaseVertices[newVertex] =
                        (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[vertA] || parentComponent_vertexSubdivisionInfosCreaseWeight[vertA] != 0f)
                        && (parentComponent_vertexSubdivisionInfosIsBetweenCreaseVertices[vertB] || parentComponent_vertexSubdivisionInfosCreaseWeight[vertB] != 0f);

                    bool edgeCreased = parentComponent.ar_EdgeSubdCreaseValues[edge].creaseWeight != 0f;
                    int polyA = parentComponent.ar_EdgeGeometryInfos[edge].polyA;
                    int polyB = parentComponent.ar_EdgeGeometryInfos[edge].polyB;
                    float weightA = 0f;
                    float weightB = 0f;

                    // For each endpoint, average the crease weights of the other creased edges
                    // meeting there. If this edge is creased, only neighbours bordering one of its
                    // two polygons are counted.
                    for (int side = 0; side < 2; side++)
                    {
                        int vertex = side == 0 ? vertA : vertB;
                        float sum = 0f;
                        int count = 0;
                        for (int slot = 0; slot < parentComponent.ar_VertexEdgeInfos[vertex].numEdges; slot++)
                        {
                            int other = GetVertexEdge(vertex, slot);
                            if (other == edge || parentComponent.ar_EdgeSubdCreaseValues[other].creaseWeight == 0f)
                                continue;
                            if (edgeCreased && !SharesPoly(other, polyA, polyB))
                                continue;
                            count++;
                            sum += parentComponent.ar_EdgeSubdCreaseValues[other].creaseWeight;
                        }
                        if (count > 0)
                            sum *= 1f / count;
                        // On an interior creased edge whose endpoint has exactly one counted
                        // neighbour, that endpoint's weight becomes 0 when s2ECrease is set or the
                        // vertex lacks adjacent crease edges, so that end adds nothing to the
                        // shift.
                        if (edgeCreased && polyA != -1 && polyB != -1 && count == 1
                            && (s2ECrease || !parentComponent_vertexSubdivisionInfosHasAdjCreaseEdges[vertex]))
                            sum = 0f;

                        if (side == 0)
                            weightA = sum;
                        else
                            weightB = sum;
                    }

                    // A positive difference moves the vertex toward vertB. Levels 1 and 2 both end
                    // with level 1 here, so neither cubes the difference.
                    float difference = weightB - weightA;
                    int level = subdivisionLevel;
                    if (subdivisionLevel > 1)
                        level--;
                    // Each pass cubes the difference, keeping its sign and shrinking magnitudes
                    // below 1. Example: subdivisionLevel 3 gives one pass, so weightA 0 and
                    // weightB 0.8 give 0.512 and a position of 0.756; subdivisionLevel 2 gives no
                    // pass and a position of 0.9.
                    for (int i = 0; i < level - 1; i++)
                        difference *= difference * difference;

                    // Clamping keeps the vertex on the edge when weights differ by more than 1; a
                    // difference of 3 would otherwise give 2.0.
                    component_vertexSubdivisionInfosEdgeDividePos[newVertex] = Math.Max(0f, Math.Min(1f, 0.5f + difference * 0.5f));
                }
            }

            /// <summary>
            /// Polygon pass. For each polygon touching a creased vertex, it records either one
            /// creased corner or per-edge divide data in the crease info of the polygon's face
            /// point. Other polygons are marked unassigned.
            /// </summary>
            internal void ComputePolyCreaseInfo(Tuple<int, int> range, ParallelLoopState loopState)
            {
                for (int polyIndex = range.Item1; polyIndex < range.Item2; polyIndex++)
                {
                    if (!updateAll && !parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag[polyIndex])
                        continue;

                    // These defaults stay in the stored info for the mode not chosen: the scalar
                    // corner fields stay zero in per-edge mode, and the arrays stay null in corner
                    // mode.
                    BasePolygon poly = parentComponent_ar_Polys[polyIndex];
                    bool cornerCreased = false;
                    int cornerVertex = 0;
                    int cornerVag = 0;
                    float sideDividePos1 = 0f;
                    int sideVertexB1 = 0;
                    int sideVagB1 = 0;
                    float sideDividePos2 = 0f;
                    int sideVertexB2 = 0;
                    int sideVagB2 = 0;
                    float[] dividePositions = null;
                    int[] sideVertexA = null;
                    int[] sideVertexB = null;
                    int[] sideVagA = null;
                    int[] sideVagB = null;

                    // Only a vertex with a nonzero crease weight starts crease handling; creased
                    // edges alone do not.
                    bool touchesCreasedVertex = false;
                    for (int slot = 0; slot < parentComponent.ar_PolyVertexInfos[polyIndex].numVertexs_XXX; slot++)
                    {
                        if (parentComponent_vertexSubdivisionInfosCreaseWeight[GetPolyVertex(polyIndex, slot)] != 0f)
                        {
                            touchesCreasedVertex = true;
                            break;
                        }
                    }

                    if (touchesCreasedVertex)
                    {
                        int numEdges = parentComponent.ar_PolyEdgeInfos[polyIndex].numEdges_XXX;
                        // Counts edges whose new vertex left the midpoint and looks for two
                        // neighbouring ones; vertex slot k is taken as the corner shared by edge
                        // slots k-1 and k. Example on a quad with edge slots 1 and 2 off-centre:
                        // slot 1 sees its next edge off-centre and slot 2 sees its previous one,
                        // so both give cornerSlot 2.
                        int offCentreEdges = 0;
                        int cornerSlot = -1;
                        for (int slot = 0; slot < numEdges; slot++)
                        {
                            if (!IsOffCentre(GetPolyEdge(polyIndex, slot)))
                                continue;
                            offCentreEdges++;
                            int previousEdge = GetPolyEdge(polyIndex, (numEdges + slot - 1) % numEdges);
                            int nextEdge = GetPolyEdge(polyIndex, (slot + 1) % numEdges);
                            if (IsOffCentre(previousEdge))
                                cornerSlot = slot;
                            else if (IsOffCentre(nextEdge))
                                cornerSlot = (slot + 1) % numEdges;
                        }

                        // Corner mode needs exactly two off-centre edges that are neighbours,
                        // s2ECrease off and a level above 1. Three off-centre edges, or two that
                        // are not adjacent, fall through to the per-edge arrays.
                        if (!s2ECrease && offCentreEdges == 2 && cornerSlot > -1 && subdivisionLevel > 1)
                        {
                            int corner = GetPolyVertex(polyIndex, cornerSlot);
                            int previousEdge = GetPolyEdge(polyIndex, (numEdges + cornerSlot - 1) % numEdges);
                            int cornerEdge = GetPolyEdge(polyIndex, cornerSlot);
                            cornerCreased = true;
                            cornerVertex = corner;
                            cornerVag = FindAttachingGroup(corner, poly);
                            // Both sides are read with positions measured from the corner, and
                            // each side's far endpoint is stored as its B vertex.
                            ReadCreaseSide(previousEdge, corner, poly, out sideDividePos1, out sideVertexB1, out sideVagB1);
                            ReadCreaseSide(cornerEdge, corner, poly, out sideDividePos2, out sideVertexB2, out sideVagB2);
                        }
                        else
                        {
                            // Per-edge mode keeps, for each edge slot of the polygon, the stored
                            // position and both endpoints with their attaching groups.
                            dividePositions = new float[numEdges];
                            sideVertexA = new int[numEdges];
                            sideVertexB = new int[numEdges];
                            sideVagA = new int[numEdges];
                            sideVagB = new int[numEdges];
                            for (int slot = 0; slot < numEdges; slot++)
                            {
                                int edge = GetPolyEdge(polyIndex, slot);
                                dividePositions[slot] = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edge];
                                sideVertexA[slot] = parentComponent.ar_EdgeGeometryInfos[edge].vertA;
                                sideVertexB[slot] = parentComponent.ar_EdgeGeometryInfos[edge].vertB;
                                sideVagA[slot] = FindAttachingGroup(sideVertexA[slot], poly);
                                sideVagB[slot] = FindAttachingGroup(sideVertexB[slot], poly);
                            }
                        }
                    }

                    // Face points follow the parent vertices and the edge points in the new
                    // numbering, so each polygon owns one crease info slot past both ranges.
                    int infoIndex = parentComponent_totalNumVertexs + parentComponent_totalNumEdges + polyIndex;
                    if (touchesCreasedVertex)
                    {
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].assigned = true;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.cornerCreased = cornerCreased;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseCornerVertexIndex = cornerVertex;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseCornerVertexVAGIndex = cornerVag;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideEdgeDividePos1 = sideDividePos1;
                        // The A-side fields are written as 0 in both modes; in corner mode the
                        // corner itself is held in creaseCornerVertexIndex.
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexIndexA1 = 0;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexIndexB1 = sideVertexB1;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexVAGIndexA1 = 0;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexVAGIndexB1 = sideVagB1;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideEdgeDividePos2 = sideDividePos2;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexIndexA2 = 0;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexIndexB2 = sideVertexB2;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexVAGIndexA2 = 0;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.creaseSideVertexVAGIndexB2 = sideVagB2;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.arCreaseSideEdgeDividePos = dividePositions;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.arCreaseSideVertexIndexA = sideVertexA;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.arCreaseSideVertexIndexB = sideVertexB;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.arCreaseSideVertexVAGIndexA = sideVagA;
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].contents.arCreaseSideVertexVAGIndexB = sideVagB;
                    }
                    else
                    {
                        // Only the flag is cleared; earlier contents are left as they were.
                        component_vertexSubdivisionInfosCreaseInfo[infoIndex].assigned = false;
                    }
                }
            }

            /// <summary>
            /// Orients an edge away from the corner. Stored positions are measured from vertA, so
            /// the value is flipped when the corner is vertB; for example, a stored 0.7 becomes
            /// 0.3. Also returns the far endpoint and its attaching group for this polygon.
            /// </summary>
            private void ReadCreaseSide(int edge, int corner, BasePolygon poly, out float dividePos, out int otherVertex, out int vag)
            {
                if (parentComponent.ar_EdgeGeometryInfos[edge].vertA == corner)
                {
                    otherVertex = parentComponent.ar_EdgeGeometryInfos[edge].vertB;
                    dividePos = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edge];
                }
                else
                {
                    otherVertex = parentComponent.ar_EdgeGeometryInfos[edge].vertA;
                    dividePos = 1f - component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edge];
                }
                vag = FindAttachingGroup(otherVertex, poly);
            }

            private bool IsOffCentre(int edge)
            {
                // The 1e-07 tolerance treats positions equal to 0.5 up to float rounding as
                // centred.
                return Math.Abs(component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edge] - 0.5f) > 1e-07f;
            }

            private bool SharesPoly(int edge, int polyA, int polyB)
            {
                // A polygon index of -1 marks a missing side, as on a boundary edge. It never
                // counts as a match, even when the polyA or polyB passed in is also -1.
                int otherPolyA = parentComponent.ar_EdgeGeometryInfos[edge].polyA;
                int otherPolyB = parentComponent.ar_EdgeGeometryInfos[edge].polyB;
                return otherPolyA != -1 && (otherPolyA == polyA || otherPolyA == polyB)
                    || otherPolyB != -1 && (otherPolyB == polyA || otherPolyB == polyB);
            }

            /// <summary>
            /// Returns the first attaching group at the vertex that contains the polygon. Group 0
            /// is checked through the smooth group together with the first attaching group; group k
            /// above 0 comes from attachingGroupsExtended[k - 1]. Returns 0 when no group contains
            /// the polygon or the vertex has no groups.
            /// </summary>
            private int FindAttachingGroup(int vertex, BasePolygon poly)
            {
                for (int group = 0; group < parentComponent.ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; group++)
                {
                    bool contains = group == 0
                        ? VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[vertex].attachingGroup0, poly)
                        : VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[group - 1], poly);
                    if (contains)
                        return group;
                }
                return 0;
            }

            private int GetVertexEdge(int vertex, int slot)
            {
                // The first eight edges are inline fields and later ones sit in edgesExtended from
                // slot 8; callers keep slot below numEdges.
                switch (slot)
                {
                    case 0: return parentComponent.ar_VertexEdgeInfos[vertex].edge0;
                    case 1: return parentComponent.ar_VertexEdgeInfos[vertex].edge1;
                    case 2: return parentComponent.ar_VertexEdgeInfos[vertex].edge2;
                    case 3: return parentComponent.ar_VertexEdgeInfos[vertex].edge3;
                    case 4: return parentComponent.ar_VertexEdgeInfos[vertex].edge4;
                    case 5: return parentComponent.ar_VertexEdgeInfos[vertex].edge5;
                    case 6: return parentComponent.ar_VertexEdgeInfos[vertex].edge6;
                    case 7: return parentComponent.ar_VertexEdgeInfos[vertex].edge7;
                    default: return parentComponent.ar_VertexEdgeInfos[vertex].edgesExtended[slot - 8];
                }
            }

            private int GetPolyEdge(int poly, int slot)
            {
                // Four edges are inline and later ones sit in edgesExtended from slot 4; callers
                // keep slot below numEdges_XXX.
                switch (slot)
                {
                    case 0: return parentComponent.ar_PolyEdgeInfos[poly].edge0;
                    case 1: return parentComponent.ar_PolyEdgeInfos[poly].edge1;
                    case 2: return parentComponent.ar_PolyEdgeInfos[poly].edge2;
                    case 3: return parentComponent.ar_PolyEdgeInfos[poly].edge3;
                    default: return parentComponent.ar_PolyEdgeInfos[poly].edgesExtended[slot - 4];
                }
            }

            private int GetPolyVertex(int poly, int slot)
            {
                // Four vertices are inline and later ones sit in vertexsExtended from slot 4;
                // callers keep slot below numVertexs_XXX, or below the edge count on the corner
                // path.
                switch (slot)
                {
                    case 0: return parentComponent.ar_PolyVertexInfos[poly].vertex0;
                    case 1: return parentComponent.ar_PolyVertexInfos[poly].vertex1;
                    case 2: return parentComponent.ar_PolyVertexInfos[poly].vertex2;
                    case 3: return parentComponent.ar_PolyVertexInfos[poly].vertex3;
                    default: return parentComponent.ar_PolyVertexInfos[poly].vertexsExtended[slot - 4];
                }
            }
        }
    }
}
