/*
 * Computes crease data for one subdivision level in three parallel passes over a component and its
 * parent level. The first pass walks parent polygons. Each polygon that touches a creased parent
 * vertex gets a crease record in the component's slot at parent vertex count plus parent edge
 * count plus the polygon index. That record takes either a corner form with two side edges or a
 * per-edge form. The second pass derives each component vertex's averaged crease weight, crease
 * edge count, and open-edge and adjacent-crease flags from its edges. The third pass, which must
 * follow the second, marks vertices lying between crease vertices.
 */
using System;
using System.Collections.Concurrent;
using SlimDX;

using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Fills the component's per-vertex crease arrays and per-polygon crease records from
        /// parent topology and the component's edge divide positions, which this method reads but
        /// never writes. With updateAll every polygon and vertex is processed; otherwise only those
        /// whose update flag is true are touched, and all others keep whatever values they already
        /// hold. subdivisionLevel is only compared against 1, and s2ECrease only gates the corner
        /// form of the polygon records; neither affects the vertex passes.
        /// </summary>
        public static void ComputeSubdivisionInfosForComponentXXX(Component component, bool updateAll, Component parentComponent, int subdivisionLevel, bool s2ECrease)
        {
            // The parent's vertex and edge totals are offsets into the component's
            // vertex-subdivision arrays: slots [0, V) follow parent vertices, [V, V+E) follow
            // parent edges, and V+E+i follows parent polygon i. For example, with V = 8 and E =
            // 12, edge 5's divide position is read at 13 and polygon 2's crease record is written
            // at 22.
            int parentComponent_totalNumVertexs = parentComponent.totalNumVertexs;
            int parentComponent_totalNumEdges = parentComponent.totalNumEdges;
            BasePolygon[] parentComponent_ar_Polys = parentComponent.ar_Polys;
            bool[] parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag = parentComponent.polySubdivisionInfosSubdivisionInfoUpdateFlag;
            // Read-only here: the parent's per-vertex crease weights decide whether a polygon gets
            // a crease record at all, so they must already hold their values before this runs.
            float[] parentComponent_vertexSubdivisionInfosCreaseWeight = parentComponent.vertexSubdivisionInfosCreaseWeight;
            BaseVertex[] component_ar_Vertexs = component.ar_Vertexs;
            // Read-only here, at V plus the edge index; a value within 1E-07 of 0.5 is treated as
            // not offset, and any other value makes the edge an offset edge.
            float[] component_vertexSubdivisionInfosEdgeDividePos = component.vertexSubdivisionInfosEdgeDividePos;
            // Written only at V+E+i for each processed parent polygon i, which keeps parallel
            // iterations of the first pass on disjoint elements.
            Vertex.SubdivisionInfo.CreaseInfo[] component_vertexSubdivisionInfosCreaseInfo = component.vertexSubdivisionInfosCreaseInfo;
            // Per component vertex; together with updateAll it selects which vertices the second
            // and third passes recompute.
            bool[] component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag = component.vertexSubdivisionInfosSubdivisionInfoUpdateFlag;
            // Written by the second pass, then read by the third pass for neighbouring vertices.
            float[] component_vertexSubdivisionInfosCreaseWeight = component.vertexSubdivisionInfosCreaseWeight;
            int[] component_vertexSubdivisionInfosNumberCreaseEdges = component.vertexSubdivisionInfosNumberCreaseEdges;
            bool[] component_vertexSubdivisionInfosHasOpenEdges = component.vertexSubdivisionInfosHasOpenEdges;
            bool[] component_vertexSubdivisionInfosHasAdjCreaseEdges = component.vertexSubdivisionInfosHasAdjCreaseEdges;
            // Only the third pass touches this array; vertices it skips keep their earlier flag,
            // and those earlier flags are still read when their neighbours are processed.
            bool[] component_vertexSubdivisionInfosIsBetweenCreaseVertices = component.vertexSubdivisionInfosIsBetweenCreaseVertices;

            // Partitioner.Create throws when the upper bound is not greater than the lower, so a
            // zero polygon count must skip the pass instead of creating an empty range.
            if (parentComponent.numPolysXXXTemp > 0)
            {
                // Polygons are split into contiguous index ranges processed concurrently. Each
                // iteration reads parent topology and component divide positions and writes only
                // record V+E+i, so no two ranges write the same element.
                Parallel.ForEach(
                    Partitioner.Create(0, parentComponent.numPolysXXXTemp),
                    (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            // A skipped polygon keeps the crease record from an earlier run
                            // unchanged, including its assigned flag.
                            if (updateAll || parentComponent_polySubdivisionInfosSubdivisionInfoUpdateFlag[i])
                            {
                                // The concrete Polygon serves only as the key for the
                                // attaching-group membership tests below.
                                Polygon polygon = (Polygon)parentComponent_ar_Polys[i];
                                // These defaults are what gets stored for whichever form is not
                                // used: the corner fields stay zero or false in the per-edge form,
                                // and the array fields stay null in the corner form.
                                bool creased = false;
                                bool cornerCreased = false;
                                int creaseCornerVertexIndex = 0;
                                int creaseCornerVertexVAGIndex = 0;
                                float creaseSideEdgeDividePos1 = 0f;
                                int creaseSideVertexIndexA = 0;
                                int creaseSideVertexIndexB = 0;
                                int creaseSideVertexVAGIndexA = 0;
                                int creaseSideVertexVAGIndexB = 0;
                                float creaseSideEdgeDividePos2 = 0f;
                                int creaseSideVertexIndexA2 = 0;
                                int creaseSideVertexIndexB2 = 0;
                                int creaseSideVertexVAGIndexA2 = 0;
                                int creaseSideVertexVAGIndexB2 = 0;
                                float[] arCreaseSideEdgeDividePos = null;
                                int[] arCreaseSideVertexIndexA = null;
                                int[] arCreaseSideVertexIndexB = null;
                                int[] arCreaseSideVertexVAGIndexA = null;
                                int[] arCreaseSideVertexVAGIndexB = null;
                                // Set when any polygon vertex has a nonzero parent crease weight;
                                // the scan stops at the first such vertex, since one is enough to
                                // make the polygon creased.
                                bool hasCreasedVertex = false;
                                for (int j = 0; j < parentComponent.ar_PolyVertexInfos[i].numVertexs_XXX; j++)
                                {
                                    int vertexIndex = 0;
                                    // Polygon vertex lists keep their first four entries in named
                                    // fields and the rest in vertexsExtended, so from j = 4 on,
                                    // position j maps to vertexsExtended[j - 4]. Polygon edge
                                    // lists below use the same layout with edgesExtended.
                                    switch (j)
                                    {
                                        case 0:
                                            vertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex0;
                                            break;

                                        case 1:
                                            vertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex1;
                                            break;

                                        case 2:
                                            vertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex2;
                                            break;

                                        case 3:
                                            vertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex3;
                                            break;

                                        default:
                                            vertexIndex = parentComponent.ar_PolyVertexInfos[i].vertexsExtended[j - 4];
                                            break;
                                    }

                                    // Exact comparison with zero: any nonzero weight, however
                                    // small or negative, marks the polygon.
                                    if (parentComponent_vertexSubdivisionInfosCreaseWeight[vertexIndex] != 0f)
                                    {
                                        hasCreasedVertex = true;
                                        break;
                                    }
                                }
                                // numOffsetEdges counts polygon edges whose divide position is not
                                // 0.5. cornerIndex records the polygon position of a vertex shared
                                // by two consecutive offset edges, or stays -1 when no two offset
                                // edges are neighbours in the edge list.
                                int numOffsetEdges = 0;
                                int cornerIndex = -1;
                                // The offset-edge scan runs only for polygons that will get a
                                // record; for the others, numOffsetEdges and cornerIndex stay at 0
                                // and -1 and are never used.
                                if (hasCreasedVertex)
                                {
                                    // numEdges is the modulus for the wrap-around of previous and
                                    // next positions below.
                                    int numEdges = parentComponent.ar_PolyEdgeInfos[i].numEdges_XXX;
                                    // Edges are visited in list order and cornerIndex is
                                    // overwritten on each match, so when several adjacent offset
                                    // pairs exist the last one found wins.
                                    for (int j = 0; j < numEdges; j++)
                                    {
                                        int edgeIndex = 0;
                                        switch (j)
                                        {
                                            case 0:
                                                edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge0;
                                                break;

                                            case 1:
                                                edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge1;
                                                break;

                                            case 2:
                                                edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge2;
                                                break;

                                            case 3:
                                                edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge3;
                                                break;

                                            default:
                                                edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[j - 4];
                                                break;
                                        }

                                        // Edge divide positions sit after the V parent-vertex
                                        // slots, hence the offset by
                                        // parentComponent_totalNumVertexs. A stored 0.5 is not
                                        // offset, while 0.45, which is 0.05 away, is.
                                        if (Math.Abs(component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndex] - 0.5f) > 1E-07f)
                                        {
                                            numOffsetEdges++;
                                            int prevEdgeIndex = 0;
                                            // The previous position wraps around: adding numEdges
                                            // before subtracting 1 keeps the left operand
                                            // non-negative. For a quad at j = 0 the index is (4 +
                                            // 0 - 1) % 4 = 3, the last edge, rather than -1.
                                            switch (((numEdges + j) - 1) % numEdges)
                                            {
                                                case 0:
                                                    prevEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge0;
                                                    break;

                                                case 1:
                                                    prevEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge1;
                                                    break;

                                                case 2:
                                                    prevEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge2;
                                                    break;

                                                case 3:
                                                    prevEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge3;
                                                    break;

                                                default:
                                                    // Wrapped positions of 4 or more live in
                                                    // edgesExtended, shifted down by the four named
                                                    // fields.
                                                    prevEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[((numEdges + j) - 1) % numEdges - 4];
                                                    break;
                                            }

                                            int nextEdgeIndex = 0;
                                            // The next position also wraps: for a quad at j = 3 it
                                            // is (3 + 1) % 4 = 0.
                                            switch ((j + 1) % numEdges)
                                            {
                                                case 0:
                                                    nextEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge0;
                                                    break;

                                                case 1:
                                                    nextEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge1;
                                                    break;

                                                case 2:
                                                    nextEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge2;
                                                    break;

                                                case 3:
                                                    nextEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge3;
                                                    break;

                                                default:
                                                    nextEdgeIndex = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[(j + 1) % numEdges - 4];
                                                    break;
                                            }

                                            // If the previous edge is also offset, the shared
                                            // vertex is at position j; if instead the next edge
                                            // is, it is at position j + 1, wrapped. Vertex c is
                                            // taken as the one between edges c - 1 and c, matching
                                            // how prevEdge and nextEdge are chosen later. On a
                                            // quad with only edges 1 and 2 offset, j = 1 sees edge
                                            // 2 and sets 2, and j = 2 sees edge 1 and sets 2
                                            // again, giving numOffsetEdges = 2 and cornerIndex =
                                            // 2.
                                            if (Math.Abs(component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + prevEdgeIndex] - 0.5f) > 1E-07f)
                                            {
                                                cornerIndex = j;
                                            }
                                            else if (Math.Abs(component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + nextEdgeIndex] - 0.5f) > 1E-07f)
                                            {
                                                // Wrapping matters at the list end: on a quad with
                                                // edges 3 and 0 offset, j = 3 yields (3 + 1) % 4 =
                                                // 0, and j = 0 also yields 0 through its previous
                                                // edge 3.
                                                cornerIndex = (j + 1) % numEdges;
                                            }
                                        }
                                    }
                                }

                                // Every polygon with a creased vertex gets a record; the choice
                                // below is only between the corner form and the per-edge form.
                                if (hasCreasedVertex)
                                {
                                    creased = true;
                                    // The same edge count is read again for the branches below,
                                    // where it also sizes the per-edge arrays.
                                    int numEdges = parentComponent.ar_PolyEdgeInfos[i].numEdges_XXX;
                                    // The corner form needs all four conditions: s2ECrease is
                                    // false, exactly two edges are offset, those two are
                                    // neighbours, and the level is above 1. Some polygons fall
                                    // through to the per-edge form. A quad whose offset edges are
                                    // 0 and 2 has numOffsetEdges = 2 but cornerIndex = -1. A quad
                                    // with three offset edges has numOffsetEdges = 3. Every
                                    // polygon does when s2ECrease is true or subdivisionLevel is 1
                                    // or less.
                                    if (!s2ECrease && (numOffsetEdges == 2) && (cornerIndex > -1) && (subdivisionLevel > 1))
                                    {
                                        // The parent vertex at the corner position, looked up with
                                        // the same four-named-fields layout as the vertex list.
                                        int cornerVertex = 0;
                                        switch (cornerIndex)
                                        {
                                            case 0:
                                                cornerVertex = parentComponent.ar_PolyVertexInfos[i].vertex0;
                                                break;

                                            case 1:
                                                cornerVertex = parentComponent.ar_PolyVertexInfos[i].vertex1;
                                                break;

                                            case 2:
                                                cornerVertex = parentComponent.ar_PolyVertexInfos[i].vertex2;
                                                break;

                                            case 3:
                                                cornerVertex = parentComponent.ar_PolyVertexInfos[i].vertex3;
                                                break;

                                            default:
                                                cornerVertex = parentComponent.ar_PolyVertexInfos[i].vertexsExtended[cornerIndex - 4];
                                                break;
                                        }

                                        // The edge before the corner, at position cornerIndex - 1
                                        // wrapped; for cornerIndex = 0 on a triangle that is (3 +
                                        // 0 - 1) % 3 = 2.
                                        int prevEdge = 0;
                                        switch (((numEdges + cornerIndex) - 1) % numEdges)
                                        {
                                            case 0:
                                                prevEdge = parentComponent.ar_PolyEdgeInfos[i].edge0;
                                                break;

                                            case 1:
                                                prevEdge = parentComponent.ar_PolyEdgeInfos[i].edge1;
                                                break;

                                            case 2:
                                                prevEdge = parentComponent.ar_PolyEdgeInfos[i].edge2;
                                                break;

                                            case 3:
                                                prevEdge = parentComponent.ar_PolyEdgeInfos[i].edge3;
                                                break;

                                            default:
                                                prevEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[((numEdges + cornerIndex) - 1) % numEdges - 4];
                                                break;
                                        }

                                        int nextEdge = 0;
                                        // The edge after the corner sits at position cornerIndex
                                        // itself, so the corner's two edges are c - 1 and c, the
                                        // same pair that set cornerIndex in the scan above.
                                        switch (cornerIndex)
                                        {
                                            case 0:
                                                nextEdge = parentComponent.ar_PolyEdgeInfos[i].edge0;
                                                break;

                                            case 1:
                                                nextEdge = parentComponent.ar_PolyEdgeInfos[i].edge1;
                                                break;

                                            case 2:
                                                nextEdge = parentComponent.ar_PolyEdgeInfos[i].edge2;
                                                break;

                                            case 3:
                                                nextEdge = parentComponent.ar_PolyEdgeInfos[i].edge3;
                                                break;

                                            default:
                                                nextEdge = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[cornerIndex - 4];
                                                break;
                                        }

                                        // creaseCornerVertexIndex is looked up by the same
                                        // position as cornerVertex, so it holds the same parent
                                        // vertex index.
                                        cornerCreased = true;
                                        switch (cornerIndex)
                                        {
                                            case 0:
                                                creaseCornerVertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex0;
                                                break;

                                            case 1:
                                                creaseCornerVertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex1;
                                                break;

                                            case 2:
                                                creaseCornerVertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex2;
                                                break;

                                            case 3:
                                                creaseCornerVertexIndex = parentComponent.ar_PolyVertexInfos[i].vertex3;
                                                break;

                                            default:
                                                creaseCornerVertexIndex = parentComponent.ar_PolyVertexInfos[i].vertexsExtended[cornerIndex - 4];
                                                break;
                                        }

                                        // Finds which attaching group of the corner vertex
                                        // contains this polygon. Group 0 is tested through the
                                        // smoothGroup0 and attachingGroup0 pair; groups from 1 up
                                        // are tested through attachingGroupsExtended[g - 1]. The
                                        // first match stops the search. If the vertex has no
                                        // groups, or none contains the polygon, the index stays 0,
                                        // which looks the same as a match in group 0.
                                        creaseCornerVertexVAGIndex = 0;
                                        for (int g = 0; g < parentComponent.ar_VertexAttachingGroupInfos[cornerVertex].numAttachingGroups; g++)
                                        {
                                            bool found = false;
                                            if (g == 0)
                                            {
                                                if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[cornerVertex].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[cornerVertex].attachingGroup0, polygon))
                                                {
                                                    creaseCornerVertexVAGIndex = g;
                                                    found = true;
                                                }
                                            }
                                            else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[cornerVertex].attachingGroupsExtended[g - 1], polygon))
                                            {
                                                creaseCornerVertexVAGIndex = g;
                                                found = true;
                                            }

                                            if (found)
                                            {
                                                break;
                                            }
                                        }

                                        creaseSideVertexIndexA = 0;
                                        creaseSideVertexIndexB = 0;
                                        creaseSideEdgeDividePos1 = 0f;
                                        creaseSideVertexVAGIndexA = 0;
                                        creaseSideVertexVAGIndexB = 0;
                                        // The corner may be either end of the previous edge, so
                                        // the far end is whichever of vertA and vertB it is not.
                                        // When the corner is vertA, the divide position is kept as
                                        // stored; otherwise it is replaced by 1 minus it, so both
                                        // cases measure from the same end relative to the corner.
                                        if (parentComponent.ar_EdgeGeometryInfos[prevEdge].vertA == cornerVertex)
                                        {
                                            creaseSideVertexIndexB = parentComponent.ar_EdgeGeometryInfos[prevEdge].vertB;
                                            creaseSideEdgeDividePos1 = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + prevEdge];
                                            // The far vertex's attaching group containing this
                                            // polygon is searched the same way as the corner's,
                                            // defaulting to 0.
                                            for (int g = 0; g < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertB].numAttachingGroups; g++)
                                            {
                                                bool found = false;
                                                if (g == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertB].attachingGroup0, polygon))
                                                    {
                                                        creaseSideVertexVAGIndexB = g;
                                                        found = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertB].attachingGroupsExtended[g - 1], polygon))
                                                {
                                                    creaseSideVertexVAGIndexB = g;
                                                    found = true;
                                                }

                                                if (found)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            creaseSideVertexIndexB = parentComponent.ar_EdgeGeometryInfos[prevEdge].vertA;
                                            // The corner is vertB, so the position is mirrored: a
                                            // stored 0.3 becomes 0.7, making it comparable with
                                            // the vertA case above, where it is taken as stored.
                                            creaseSideEdgeDividePos1 = 1f - component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + prevEdge];
                                            for (int g = 0; g < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertA].numAttachingGroups; g++)
                                            {
                                                bool found = false;
                                                if (g == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertA].attachingGroup0, polygon))
                                                    {
                                                        creaseSideVertexVAGIndexB = g;
                                                        found = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[prevEdge].vertA].attachingGroupsExtended[g - 1], polygon))
                                                {
                                                    creaseSideVertexVAGIndexB = g;
                                                    found = true;
                                                }

                                                if (found)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        // The second side repeats the same steps for the edge
                                        // after the corner, filling the fields whose names end in
                                        // 2.
                                        creaseSideVertexIndexA2 = 0;
                                        creaseSideVertexIndexB2 = 0;
                                        creaseSideEdgeDividePos2 = 0f;
                                        creaseSideVertexVAGIndexA2 = 0;
                                        creaseSideVertexVAGIndexB2 = 0;
                                        // Same orientation rule as for the previous edge: kept as
                                        // stored when the corner is vertA, mirrored as 1 minus the
                                        // value otherwise.
                                        if (parentComponent.ar_EdgeGeometryInfos[nextEdge].vertA == cornerVertex)
                                        {
                                            creaseSideVertexIndexB2 = parentComponent.ar_EdgeGeometryInfos[nextEdge].vertB;
                                            creaseSideEdgeDividePos2 = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + nextEdge];
                                            for (int g = 0; g < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertB].numAttachingGroups; g++)
                                            {
                                                bool found = false;
                                                if (g == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertB].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertB].attachingGroup0, polygon))
                                                    {
                                                        creaseSideVertexVAGIndexB2 = g;
                                                        found = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertB].attachingGroupsExtended[g - 1], polygon))
                                                {
                                                    creaseSideVertexVAGIndexB2 = g;
                                                    found = true;
                                                }

                                                if (found)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            creaseSideVertexIndexB2 = parentComponent.ar_EdgeGeometryInfos[nextEdge].vertA;
                                            creaseSideEdgeDividePos2 = 1f - component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + nextEdge];
                                            for (int g = 0; g < parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertA].numAttachingGroups; g++)
                                            {
                                                bool found = false;
                                                if (g == 0)
                                                {
                                                    if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertA].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertA].attachingGroup0, polygon))
                                                    {
                                                        creaseSideVertexVAGIndexB2 = g;
                                                        found = true;
                                                    }
                                                }
                                                else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[parentComponent.ar_EdgeGeometryInfos[nextEdge].vertA].attachingGroupsExtended[g - 1], polygon))
                                                {
                                                    creaseSideVertexVAGIndexB2 = g;
                                                    found = true;
                                                }

                                                if (found)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Per-edge form: one entry per polygon edge, in polygon
                                        // edge order, so entry e describes the edge at position e.
                                        // These arrays are new for every processed polygon and are
                                        // stored in the record by reference below.
                                        arCreaseSideEdgeDividePos = new float[numEdges];
                                        arCreaseSideVertexIndexA = new int[numEdges];
                                        arCreaseSideVertexIndexB = new int[numEdges];
                                        arCreaseSideVertexVAGIndexA = new int[numEdges];
                                        arCreaseSideVertexVAGIndexB = new int[numEdges];
                                        for (int e = 0; e < numEdges; e++)
                                        {
                                            int edgeIndex = 0;
                                            switch (e)
                                            {
                                                case 0:
                                                    edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge0;
                                                    break;

                                                case 1:
                                                    edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge1;
                                                    break;

                                                case 2:
                                                    edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge2;
                                                    break;

                                                case 3:
                                                    edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edge3;
                                                    break;

                                                default:
                                                    edgeIndex = parentComponent.ar_PolyEdgeInfos[i].edgesExtended[e - 4];
                                                    break;
                                            }

                                            // Unlike the corner form, the position is stored
                                            // without mirroring, and both edge ends are recorded
                                            // next to it in vertA, vertB order.
                                            arCreaseSideEdgeDividePos[e] = component_vertexSubdivisionInfosEdgeDividePos[parentComponent_totalNumVertexs + edgeIndex];
                                            arCreaseSideVertexIndexA[e] = parentComponent.ar_EdgeGeometryInfos[edgeIndex].vertA;
                                            arCreaseSideVertexIndexB[e] = parentComponent.ar_EdgeGeometryInfos[edgeIndex].vertB;
                                            // Side 0 looks up the attaching group of vertA that
                                            // contains this polygon, and side 1 does the same for
                                            // vertB; each defaults to 0 when no group matches.
                                            for (int side = 0; side < 2; side++)
                                            {
                                                int index = (side == 0) ? parentComponent.ar_EdgeGeometryInfos[edgeIndex].vertA : parentComponent.ar_EdgeGeometryInfos[edgeIndex].vertB;
                                                // found is declared inside the side loop, so the
                                                // search for vertB is not cut short by a match
                                                // already found for vertA.
                                                bool found = false;
                                                for (int g = 0; g < parentComponent.ar_VertexAttachingGroupInfos[index].numAttachingGroups; g++)
                                                {
                                                    if (g == 0)
                                                    {
                                                        if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexSmoothGroupInfos[index].smoothGroup0, ref parentComponent.ar_VertexAttachingGroupInfos[index].attachingGroup0, polygon))
                                                        {
                                                            if (side == 0)
                                                            {
                                                                arCreaseSideVertexVAGIndexA[e] = g;
                                                            }
                                                            else
                                                            {
                                                                arCreaseSideVertexVAGIndexB[e] = g;
                                                            }

                                                            found = true;
                                                        }
                                                    }
                                                    else if (VertexAttachingGroup.ContainsPoly(ref parentComponent.ar_VertexAttachingGroupInfos[index].attachingGroupsExtended[g - 1], polygon))
                                                    {
                                                        if (side == 0)
                                                        {
                                                            arCreaseSideVertexVAGIndexA[e] = g;
                                                        }
                                                        else
                                                        {
                                                            arCreaseSideVertexVAGIndexB[e] = g;
                                                        }

                                                        found = true;
                                                    }

                                                    if (found)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The whole record is overwritten field by field, including the
                                // fields of the unused form, which receive the zero, false or null
                                // defaults set above. As a result nothing from an earlier run
                                // survives in the record of a processed creased polygon.
                                if (creased)
                                {
                                    // Marks the record live; the writes that follow fill its
                                    // contents in place through the array element.
                                    if (!component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned)
                                    {
                                        component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned = true;
                                    }

                                    // cornerCreased tells which form the record holds: true for
                                    // the single corner with its two side fields, false for the
                                    // per-edge arrays.
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.cornerCreased = cornerCreased;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseCornerVertexIndex = creaseCornerVertexIndex;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseCornerVertexVAGIndex = creaseCornerVertexVAGIndex;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideEdgeDividePos1 = creaseSideEdgeDividePos1;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexA1 = creaseSideVertexIndexA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexB1 = creaseSideVertexIndexB;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexA1 = creaseSideVertexVAGIndexA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexB1 = creaseSideVertexVAGIndexB;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideEdgeDividePos2 = creaseSideEdgeDividePos2;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexA2 = creaseSideVertexIndexA2;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexIndexB2 = creaseSideVertexIndexB2;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexA2 = creaseSideVertexVAGIndexA2;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.creaseSideVertexVAGIndexB2 = creaseSideVertexVAGIndexB2;
                                    // These are the arrays allocated for this polygon, or null in
                                    // the corner form, so a corner record never carries per-edge
                                    // arrays from an earlier run.
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideEdgeDividePos = arCreaseSideEdgeDividePos;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexIndexA = arCreaseSideVertexIndexA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexIndexB = arCreaseSideVertexIndexB;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexVAGIndexA = arCreaseSideVertexVAGIndexA;
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].contents.arCreaseSideVertexVAGIndexB = arCreaseSideVertexVAGIndexB;
                                }
                                else
                                {
                                    // Only the assigned flag is cleared; the record's other fields
                                    // keep their old values, and only assigned shows that they no
                                    // longer apply.
                                    component_vertexSubdivisionInfosCreaseInfo[parentComponent_totalNumVertexs + parentComponent_totalNumEdges + i].assigned = false;
                                }
                            }
                        }
                    });
            }

            // Same guard as for polygons: an empty vertex count would make Partitioner.Create
            // throw, and this one check skips both vertex passes.
            if (component.numVertexsXXXTemp > 0)
            {
                // Second pass, per component vertex. Each iteration reads edge data and writes
                // only the four arrays at its own index i, plus two flags on the Vertex at
                // ar_Vertexs[i].
                Parallel.ForEach(
                    Partitioner.Create(0, component.numVertexsXXXTemp),
                    (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            // Vertices that are not processed keep their crease arrays from
                            // earlier, and the third pass still reads them as neighbours.
                            if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                            {
                                // Processed vertices get generalFlag set to true and generalFlag1
                                // set to false; nothing in this method reads these flags
                                // afterwards.
                                Vertex vertex = (Vertex)component_ar_Vertexs[i];
                                vertex.generalFlag = true;
                                vertex.generalFlag1 = false;
                                float creaseWeight = 0f;
                                int numberCreaseEdges = 0;
                                bool hasOpenEdges = false;
                                bool hasAdjacentCreaseEdges = false;
                                // Vertex edge lists keep eight entries in the named fields edge0
                                // through edge7 and the rest in edgesExtended, indexed from j - 8.
                                for (int j = 0; j < component.ar_VertexEdgeInfos[i].numEdges; j++)
                                {
                                    int edgeIndex = 0;
                                    switch (j)
                                    {
                                        case 0:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge0;
                                            break;

                                        case 1:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge1;
                                            break;

                                        case 2:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge2;
                                            break;

                                        case 3:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge3;
                                            break;

                                        case 4:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge4;
                                            break;

                                        case 5:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge5;
                                            break;

                                        case 6:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge6;
                                            break;

                                        case 7:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge7;
                                            break;

                                        default:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edgesExtended[j - 8];
                                            break;
                                    }

                                    // Only edges with nonzero crease weight are counted; their
                                    // weights are summed for the average below, so zero-weight
                                    // edges do not dilute it.
                                    if (component.ar_EdgeSubdCreaseValues[edgeIndex].creaseWeight != 0f)
                                    {
                                        numberCreaseEdges++;
                                        creaseWeight += component.ar_EdgeSubdCreaseValues[edgeIndex].creaseWeight;
                                    }

                                    // A negative polyA or polyB is treated as a missing polygon on
                                    // that side, and one such edge is enough to set hasOpenEdges.
                                    if ((component.ar_EdgeGeometryInfos[edgeIndex].polyA < 0) || (component.ar_EdgeGeometryInfos[edgeIndex].polyB < 0))
                                    {
                                        hasOpenEdges = true;
                                    }
                                }

                                // The guard avoids dividing by zero, so a vertex with no crease
                                // edges keeps creaseWeight 0. For example, edges weighted 2 and 1
                                // give 3 * (1 / 2) = 1.5.
                                if (numberCreaseEdges > 0)
                                {
                                    creaseWeight *= 1f / ((float)numberCreaseEdges);
                                }

                                // Adjacency needs at least two crease edges; with zero or one the
                                // pair search is skipped and hasAdjacentCreaseEdges stays false.
                                if (numberCreaseEdges > 1)
                                {
                                    for (int j = 0; j < component.ar_VertexEdgeInfos[i].numEdges; j++)
                                    {
                                        int edgeIndex = 0;
                                        switch (j)
                                        {
                                            case 0:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge0;
                                                break;

                                            case 1:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge1;
                                                break;

                                            case 2:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge2;
                                                break;

                                            case 3:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge3;
                                                break;

                                            case 4:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge4;
                                                break;

                                            case 5:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge5;
                                                break;

                                            case 6:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge6;
                                                break;

                                            case 7:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edge7;
                                                break;

                                            default:
                                                edgeIndex = component.ar_VertexEdgeInfos[i].edgesExtended[j - 8];
                                                break;
                                        }

                                        if (component.ar_EdgeSubdCreaseValues[edgeIndex].creaseWeight != 0f)
                                        {
                                            // Starting k after j tests each unordered pair of
                                            // edges once; any pair with a non-creased edge is
                                            // skipped.
                                            for (int k = j + 1; k < component.ar_VertexEdgeInfos[i].numEdges; k++)
                                            {
                                                int otherEdgeIndex = 0;
                                                switch (k)
                                                {
                                                    case 0:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge0;
                                                        break;

                                                    case 1:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge1;
                                                        break;

                                                    case 2:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge2;
                                                        break;

                                                    case 3:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge3;
                                                        break;

                                                    case 4:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge4;
                                                        break;

                                                    case 5:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge5;
                                                        break;

                                                    case 6:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge6;
                                                        break;

                                                    case 7:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edge7;
                                                        break;

                                                    default:
                                                        otherEdgeIndex = component.ar_VertexEdgeInfos[i].edgesExtended[k - 8];
                                                        break;
                                                }

                                                if (component.ar_EdgeSubdCreaseValues[otherEdgeIndex].creaseWeight != 0f)
                                                {
                                                    // Two crease edges count as adjacent when they share
                                                    // a polygon on either side. The > -1 checks on the
                                                    // other edge stop two open edges from matching
                                                    // through their negative sides; without them, two
                                                    // edges each with polyB = -1 would appear to share a
                                                    // polygon.
                                                    if (((component.ar_EdgeGeometryInfos[otherEdgeIndex].polyA > -1) && ((component.ar_EdgeGeometryInfos[otherEdgeIndex].polyA == component.ar_EdgeGeometryInfos[edgeIndex].polyA) || (component.ar_EdgeGeometryInfos[otherEdgeIndex].polyA == component.ar_EdgeGeometryInfos[edgeIndex].polyB))) || ((component.ar_EdgeGeometryInfos[otherEdgeIndex].polyB > -1) && ((component.ar_EdgeGeometryInfos[otherEdgeIndex].polyB == component.ar_EdgeGeometryInfos[edgeIndex].polyA) || (component.ar_EdgeGeometryInfos[otherEdgeIndex].polyB == component.ar_EdgeGeometryInfos[edgeIndex].polyB))))
                                                    {
                                                        hasAdjacentCreaseEdges = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        // The inner break leaves only the k loop, so this second
                                        // check ends the j loop once one adjacent pair has been
                                        // found.
                                        if (hasAdjacentCreaseEdges)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // Results are written for every processed vertex and overwrite
                                // earlier values, even when they fall back to zero or false.
                                component_vertexSubdivisionInfosCreaseWeight[i] = creaseWeight;
                                component_vertexSubdivisionInfosNumberCreaseEdges[i] = numberCreaseEdges;
                                component_vertexSubdivisionInfosHasOpenEdges[i] = hasOpenEdges;
                                component_vertexSubdivisionInfosHasAdjCreaseEdges[i] = hasAdjacentCreaseEdges;
                            }
                        }
                    });

                // Third pass: a range size equal to the vertex count makes Partitioner.Create
                // yield one range that covers every vertex. Only one worker therefore runs the
                // body, over increasing indices.
                Parallel.ForEach(
                    Partitioner.Create(0, component.numVertexsXXXTemp, component.numVertexsXXXTemp),
                    (range, loopState) =>
                    {
                        for (int i = range.Item1; i < range.Item2; i++)
                        {
                            if (updateAll || component_vertexSubdivisionInfosSubdivisionInfoUpdateFlag[i])
                            {
                                // A vertex is between crease vertices when at least two of its
                                // edge neighbours qualify. foundOne marks the first qualifying
                                // neighbour; the second sets isBetween and ends the scan.
                                bool foundOne = false;
                                bool isBetween = false;
                                for (int j = 0; j < component.ar_VertexEdgeInfos[i].numEdges; j++)
                                {

                                    int edgeIndex = 0;
                                    switch (j)
                                    {
                                        case 0:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge0;
                                            break;

                                        case 1:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge1;
                                            break;

                                        case 2:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge2;
                                            break;

                                        case 3:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge3;
                                            break;

                                        case 4:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge4;
                                            break;

                                        case 5:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge5;
                                            break;

                                        case 6:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge6;
                                            break;

                                        case 7:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edge7;
                                            break;

                                        default:
                                            edgeIndex = component.ar_VertexEdgeInfos[i].edgesExtended[j - 8];
                                            break;
                                    }


                                    // The neighbour is the end of the edge that is not i: vertA,
                                    // unless vertA equals i, in which case vertB.
                                    int otherVertex = (component.ar_EdgeGeometryInfos[edgeIndex].vertA != i) ? component.ar_EdgeGeometryInfos[edgeIndex].vertA : component.ar_EdgeGeometryInfos[edgeIndex].vertB;
                                    // This pass reads isBetweenCreaseVertices of neighbours, so it
                                    // runs as a single range in index order, and a neighbour counts
                                    // only if its flag was already set when it is read. Crease weights read here were all
                                    // written by the previous loop, which finishes before this one
                                    // starts.
                                    if (component_vertexSubdivisionInfosIsBetweenCreaseVertices[otherVertex] || (component_vertexSubdivisionInfosCreaseWeight[otherVertex] != 0f))
                                    {
                                        // Take a vertex with three neighbours where only the
                                        // second has a nonzero crease weight: foundOne becomes
                                        // true and isBetween stays false. A second qualifying
                                        // neighbour would set isBetween to true.
                                        if (!foundOne)
                                        {
                                            foundOne = true;
                                        }
                                        else
                                        {
                                            isBetween = true;
                                            break;
                                        }
                                    }
                                }

                                // Written only for processed vertices. A processed vertex with
                                // fewer than two qualifying neighbours is set to false, and
                                // vertices with higher indices in this same pass then read that
                                // value.
                                component_vertexSubdivisionInfosIsBetweenCreaseVertices[i] = isBetween;
                            }
                        }
                    });
            }
        }
    }
}
