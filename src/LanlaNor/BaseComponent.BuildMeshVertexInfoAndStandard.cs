/*
 * Maps each vertex's corners in the polygon data onto mesh vertex indices and fills the matching
 * vertex buffers, under three edge styles. A vertex holds attaching groups, which carry a UV pair,
 * and each attaching group holds smooth groups, which list the polygons touching the vertex;
 * per-vertex smooth-group normals sit in ar_VertexSmoothGroupInfos. Soft edges give every polygon
 * in a group one shared index, polygon-based hard edges give each polygon its own, and
 * triangle-based hard edges give each triangle its own. The counting passes (BuildMeshStandard,
 * BuildMeshSoftEdgeStyle) store indices in the groups, which the _2 passes later read to write
 * positions, normals and lookup maps.
 */
using SlimDX;
using System;

namespace LanlaNor
{
    public partial class BaseComponent
    {

        /// <summary>
        /// Writes the one mesh vertex index given by the caller into the corner slot of every
        /// polygon in this smooth group that uses the vertex, so all those polygons share one mesh
        /// vertex and the edge renders soft. poly_meshVertex_positions[p] is where polygon p's
        /// block of corner slots starts in poly_meshVertex_mappings.
        /// </summary>
        private void BuildMeshVertexInfoSoftEdgeStyle_2(ref VertexSmoothGroup vsg, int vertex, int meshVertexIndex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            // The first eight polygons are stored inline as poly0 to poly7; any more sit in
            // polysExtended, offset by eight, so polyIndex 9 reads polysExtended[1].
            for (int polyIndex = 0; polyIndex < vsg.numPolys; polyIndex++)
            {

                int tmpPoly = 0;
                switch (polyIndex)
                {
                    case 0:
                        tmpPoly = vsg.poly0;
                        break;
                    case 1:
                        tmpPoly = vsg.poly1;
                        break;
                    case 2:
                        tmpPoly = vsg.poly2;
                        break;
                    case 3:
                        tmpPoly = vsg.poly3;
                        break;
                    case 4:
                        tmpPoly = vsg.poly4;
                        break;
                    case 5:
                        tmpPoly = vsg.poly5;
                        break;
                    case 6:
                        tmpPoly = vsg.poly6;
                        break;
                    case 7:
                        tmpPoly = vsg.poly7;
                        break;
                    default:
                        tmpPoly = vsg.polysExtended[polyIndex - 8];
                        break;
                }

                // numVertexs_XXX is the polygon's corner count and bounds the search for the
                // vertex among its corners.
                int tmpMax = ar_PolyVertexInfos[tmpPoly].numVertexs_XXX;

                for (int polyVertex = 0; polyVertex < tmpMax; polyVertex++)
                {

                    int tmpVertex = 0;
                    // Corners 0 to 3 are inline fields and the rest live in vertexsExtended,
                    // offset by four, so corner 5 reads vertexsExtended[1].
                    switch (polyVertex)
                    {
                        case 0:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex0;
                            break;
                        case 1:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex1;
                            break;
                        case 2:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex2;
                            break;
                        case 3:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex3;
                            break;
                        default:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertexsExtended[polyVertex - 4];
                            break;
                    }

                    // Only the first corner equal to the vertex is written, and a polygon that has
                    // no such corner gets no write at all.
                    if (tmpVertex == vertex)
                    {

                        // The slot is the polygon's block start plus the corner number: a block
                        // starting at 12 with the match at corner 2 writes slot 14.
                        poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + polyVertex] = meshVertexIndex;
                        break;
                    }
                }

            }

        }

        /// <summary>
        /// Does the same corner-to-index write for an attaching smooth group, whose polygon list is
        /// held entirely in polysExtended with no inline slots, so the loop runs over that array's
        /// length.
        /// </summary>
        private void BuildMeshVertexInfoSoftEdgeStyle_2(ref VertexAttachingSmoothGroup vasg, int vertex, int meshVertexIndex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions) {
            for (int polyIndex = 0; polyIndex < vasg.polysExtended.Length; polyIndex++) {

                int tmpPoly = vasg.polysExtended[polyIndex];

                int tmpMax = ar_PolyVertexInfos[tmpPoly].numVertexs_XXX;

                for (int polyVertex = 0; polyVertex < tmpMax; polyVertex++) {

                    int tmpVertex = 0;
                    switch (polyVertex) {
                        case 0:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex0;
                            break;
                        case 1:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex1;
                            break;
                        case 2:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex2;
                            break;
                        case 3:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex3;
                            break;
                        default:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertexsExtended[polyVertex - 4];
                            break;
                    }

                    // The same first-match rule as the smooth-group version applies, so one slot
                    // at most is written per polygon.
                    if (tmpVertex == vertex)
                    {

                        poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + polyVertex] = meshVertexIndex;
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Entry point for polygon-based hard edges: visits the vertex's attaching groups, taking
        /// group 0 from the inline field and group i from attachingGroupsExtended[i - 1].
        /// </summary>
        private void BuildMeshVertexInfoPolygonBaseHardEdgeStyle(int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            for (int attachingGroupIndex = 0; attachingGroupIndex < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; attachingGroupIndex++)
            {

                // Generate attaching group for each, in any order.
                if (attachingGroupIndex == 0)
                {
                    BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                }
                else
                {
                    BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1], vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                }

            }

        }
        /// <summary>
        /// Dispatches on the attaching group's smooth-group count; every smooth group reached here
        /// takes fresh mesh vertex indices from the numMeshVertices field.
        /// </summary>
        private void BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            // Generate smooth group for each, in any order.
            short numSmoothGroups = vag.numSmoothGroups;
            switch (numSmoothGroups)
            {

                // An attaching group with no smooth groups touches no mapping slot and consumes no
                // mesh vertex index.
                case 0:

                    break;

                case 1:
                    // When the single smooth group carries no polygon list of its own
                    // (polysExtended null), the polygons are taken from the vertex's first smooth
                    // group in ar_VertexSmoothGroupInfos instead.
                    if (vag.smoothGroup0.polysExtended != null)
                    {
                        BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    else
                    {
                        BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    break;

                // Two or more groups: smoothGroup0 first, then each entry of smoothGroupsExtended
                // in order, which fixes the order in which indices are handed out.
                default:

                    BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);

                    for (int smoothGroupIndex = 0; smoothGroupIndex < vag.smoothGroupsExtended.Length; smoothGroupIndex++)
                    {
                        BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref vag.smoothGroupsExtended[smoothGroupIndex], vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    break;

            }

        }

        /// <summary>
        /// Unlike the soft-edge version, this takes numMeshVertices as the index and advances it
        /// once per polygon, so each polygon around the vertex gets a distinct mesh vertex and the
        /// edges stay hard.
        /// </summary>
        private void BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref VertexSmoothGroup vsg, int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            // Polygons are read with the same inline-then-extended layout as the soft-edge pass,
            // eight inline then polysExtended[polyIndex - 8].
            for (int polyIndex = 0; polyIndex < vsg.numPolys; polyIndex++)
            {

                int tmpPoly = 0;
                switch (polyIndex)
                {
                    case 0:
                        tmpPoly = vsg.poly0;
                        break;
                    case 1:
                        tmpPoly = vsg.poly1;
                        break;
                    case 2:
                        tmpPoly = vsg.poly2;
                        break;
                    case 3:
                        tmpPoly = vsg.poly3;
                        break;
                    case 4:
                        tmpPoly = vsg.poly4;
                        break;
                    case 5:
                        tmpPoly = vsg.poly5;
                        break;
                    case 6:
                        tmpPoly = vsg.poly6;
                        break;
                    case 7:
                        tmpPoly = vsg.poly7;
                        break;
                    default:
                        tmpPoly = vsg.polysExtended[polyIndex - 8];
                        break;
                }

                int tmpMax = ar_PolyVertexInfos[tmpPoly].numVertexs_XXX;

                for (int polyVertex = 0; polyVertex < tmpMax; polyVertex++)
                {

                    int tmpVertex = 0;
                    switch (polyVertex)
                    {
                        case 0:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex0;
                            break;
                        case 1:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex1;
                            break;
                        case 2:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex2;
                            break;
                        case 3:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex3;
                            break;
                        default:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertexsExtended[polyVertex - 4];
                            break;
                    }

                    if (tmpVertex == vertex)
                    {

                        // The polygon's matching corner receives the current value of the shared
                        // counter, not a value passed by the caller.
                        poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + polyVertex] = numMeshVertices;
                        break;
                    }

                }

                // The counter advances after every polygon, whether or not a corner matched:
                // starting at 10, three polygons receive 10, 11 and 12 and the counter ends at 13.
                numMeshVertices++;

            }

        }

        /// <summary>
        /// Attaching-smooth-group form of the polygon-based hard-edge pass: the same per-polygon
        /// numbering, with polygons read from polysExtended.
        /// </summary>
        private void BuildMeshVertexInfoPolygonBaseHardEdgeStyle(ref VertexAttachingSmoothGroup vasg, int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            for (int polyIndex = 0; polyIndex < vasg.polysExtended.Length; polyIndex++)
            {

                int tmpPoly = vasg.polysExtended[polyIndex];
                int tmpMax = ar_PolyVertexInfos[tmpPoly].numVertexs_XXX;

                for (int polyVertex = 0; polyVertex < tmpMax; polyVertex++)
                {

                    int tmpVertex = 0;
                    switch (polyVertex)
                    {
                        case 0:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex0;
                            break;
                        case 1:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex1;
                            break;
                        case 2:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex2;
                            break;
                        case 3:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex3;
                            break;
                        default:
                            tmpVertex = ar_PolyVertexInfos[tmpPoly].vertexsExtended[polyVertex - 4];
                            break;
                    }

                    if (tmpVertex == vertex)
                    {

                        poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + polyVertex] = numMeshVertices;
                        break;
                    }

                }

                // One new index per visited polygon, as in the smooth-group form.
                numMeshVertices++;

            }

        }

        /// <summary>
        /// Entry point for triangle-based hard edges, walking attaching groups the same way as the
        /// polygon-based entry; here a mesh vertex is made per triangle rather than per polygon.
        /// </summary>
        private void BuildMeshVertexInfoTriangleBaseHardEdgeStyle(int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            for (int attachingGroupIndex = 0; attachingGroupIndex < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; attachingGroupIndex++)
            {

                // Generate attaching group for each, in any order.
                if (attachingGroupIndex == 0)
                {
                    BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                }
                else
                {
                    BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1], vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                }

            }

        }
        /// <summary>
        /// The same smooth-group dispatch as the polygon-based pass, including the fallback to
        /// ar_VertexSmoothGroupInfos when the single group's polysExtended is null.
        /// </summary>
        private void BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref VertexAttachingGroup vag, int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            // Generate smooth group for each, in any order.
            short numSmoothGroups = vag.numSmoothGroups;
            switch (numSmoothGroups)
            {

                case 0:

                    break;

                case 1:
                    if (vag.smoothGroup0.polysExtended != null)
                    {
                        BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    else
                    {
                        BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    break;

                default:

                    BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, poly_meshVertex_mappings, poly_meshVertex_positions);

                    for (int smoothGroupIndex = 0; smoothGroupIndex < vag.smoothGroupsExtended.Length; smoothGroupIndex++)
                    {
                        BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref vag.smoothGroupsExtended[smoothGroupIndex], vertex, poly_meshVertex_mappings, poly_meshVertex_positions);
                    }
                    break;

            }

        }

        /// <summary>
        /// Gives the vertex a separate mesh vertex in every triangle it belongs to. A polygon's
        /// slot block holds three slots per triangle, filled either from an explicit triFaces list
        /// or from an implied fan.
        /// </summary>
        private void BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref VertexSmoothGroup vsg, int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            for (int polyIndex = 0; polyIndex < vsg.numPolys; polyIndex++)
            {

                int tmpPoly = 0;
                switch (polyIndex)
                {
                    case 0:
                        tmpPoly = vsg.poly0;
                        break;
                    case 1:
                        tmpPoly = vsg.poly1;
                        break;
                    case 2:
                        tmpPoly = vsg.poly2;
                        break;
                    case 3:
                        tmpPoly = vsg.poly3;
                        break;
                    case 4:
                        tmpPoly = vsg.poly4;
                        break;
                    case 5:
                        tmpPoly = vsg.poly5;
                        break;
                    case 6:
                        tmpPoly = vsg.poly6;
                        break;
                    case 7:
                        tmpPoly = vsg.poly7;
                        break;
                    default:
                        tmpPoly = vsg.polysExtended[polyIndex - 8];
                        break;
                }

                // With a triFaces list, each triangle names its corners by corner number within
                // the polygon, and slots are laid out triangle by triangle, three per triangle.
                if (ar_PolyVertexInfos[tmpPoly].triFaces != null)
                {
                    for (int polyVertexIndex = 0; polyVertexIndex < ar_PolyVertexInfos[tmpPoly].triFaces.Length; polyVertexIndex++)
                    {

                        int polyVertexPt0 = 0;
                        // pt0 is a corner number, not a vertex id; it is turned into a vertex id
                        // through the same inline-then-vertexsExtended rule, offset by four.
                        switch (ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt0)
                        {
                            case 0:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                                case 2:
                                    polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex2;
                                    break;
                                case 3:
                                    polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex3;
                                    break;
                                default:
                                    polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertexsExtended[ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt0 - 4];
                                    break;
                        }

                        int polyVertexPt1 = 0;
                        switch (ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt1)
                        {
                            case 0:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertexsExtended[ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt1 - 4];
                                break;
                        }

                        int polyVertexPt2 = 0;
                        switch (ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt2)
                        {
                            case 0:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertexsExtended[ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt2 - 4];
                                break;
                        }

                        // The corners are tested in the order pt0, pt1, pt2 and only the first
                        // match is written, at block start plus triangle times three plus the
                        // corner's place: block 20, triangle 2, match on pt1 gives slot 27.
                        if (polyVertexPt0 == vertex)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + (polyVertexIndex * 3) + 0] = numMeshVertices;
                            // Every triangle that touches the vertex takes a fresh index, so a
                            // vertex shared by four triangles of one polygon yields four mesh
                            // vertices.
                            numMeshVertices++;
                        }
                        else if (polyVertexPt1 == vertex)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + (polyVertexIndex * 3) + 1] = numMeshVertices;
                            numMeshVertices++;
                        }
                        else if (polyVertexPt2 == vertex)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + (polyVertexIndex * 3) + 2] = numMeshVertices;
                            numMeshVertices++;
                        }

                    }
                }
                else
                {

                    // Remains -1 if no corner matches; otherwise it holds the corner number found
                    // below.
                    int tmpVertexPos = -1;

                    // With no triFaces the polygon is treated as a fan of tmpMax - 2 triangles
                    // whose apex is the corner at vertexOffset.
                    int tmpMax = ar_PolyVertexInfos[tmpPoly].numVertexs_XXX;

                    for (int polyVertex = 0; polyVertex < tmpMax; polyVertex++)
                    {

                        int tmpVertex = 0;
                        switch (polyVertex)
                        {
                            case 0:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertexsExtended[polyVertex - 4];
                                break;
                        }

                        if (tmpVertex == vertex)
                        {

                            tmpVertexPos = polyVertex;
                            break;

                        }

                    }

                    // Turns the corner number into a position counted from the fan apex. Adding
                    // tmpMax first keeps the left side non-negative, since C# % keeps the sign of
                    // the dividend: with 5 corners, offset 3 and the match at corner 1, (5 + 1 -
                    // 3) % 5 = 3.
                    tmpVertexPos = ((tmpMax + tmpVertexPos - ar_PolyVertexInfos[tmpPoly].vertexOffset)) % tmpMax;

                    // The fan block has tmpMax - 2 apex slots, one slot for position 1, two for
                    // each position from 2 to tmpMax - 2, and one for the last position, 3(tmpMax
                    // - 2) slots in all. For a quad: apex 0 and 1, position 1 at 2, position 2 at
                    // 3 and 4, position 3 at 5.
                    if (tmpVertexPos == 0)
                    {

                        // The apex lies in every triangle of the fan, so it fills all the first
                        // tmpMax - 2 slots, each with its own new index.
                        for (int tmpIndex = 0; tmpIndex < tmpMax - 2; tmpIndex++)
                        {

                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpIndex] = numMeshVertices;
                            numMeshVertices++;

                        }

                    }
                    else if (tmpVertexPos == 1 || tmpVertexPos == tmpMax - 1)
                    {

                        // Position 1 belongs only to the first fan triangle and the last position
                        // only to the final one, so each needs a single slot.
                        if (tmpVertexPos == 1)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpMax - 2] = numMeshVertices;
                        }
                        else
                        {
                            // The last position takes the final slot of the block: tmpMax - 2 + 1
                            // + 2(tmpMax - 3) is 8 for a pentagon, the ninth of its nine slots.
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpMax - 2 + 1 + ((tmpMax - 3) * 2)] = numMeshVertices;
                        }

                        numMeshVertices++;
                    }
                    else
                    {

                        // A middle position is shared by two neighbouring fan triangles and so
                        // gets two consecutive slots with two new indices: in a pentagon, position
                        // 3 fills slots 6 and 7.
                        for (int tmpN = 0; tmpN < 2; tmpN++)
                        {

                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpMax - 2 + 1 + ((tmpVertexPos - 2) * 2) + tmpN] = numMeshVertices;
                            numMeshVertices++;

                        }

                    }

                }

            }

        }

        /// <summary>
        /// Attaching-smooth-group form of the triangle-based pass, with the same triFaces and fan
        /// handling, polygons coming from polysExtended.
        /// </summary>
        private void BuildMeshVertexInfoTriangleBaseHardEdgeStyle(ref VertexAttachingSmoothGroup vasg, int vertex, int[] poly_meshVertex_mappings, int[] poly_meshVertex_positions)
        {

            for (int polyIndex = 0; polyIndex < vasg.polysExtended.Length; polyIndex++)
            {

                int tmpPoly = vasg.polysExtended[polyIndex];

                // The branch on triFaces decides the slot layout the same way as in the
                // smooth-group form.
                if (ar_PolyVertexInfos[tmpPoly].triFaces != null)
                {

                    for (int polyVertexIndex = 0; polyVertexIndex < ar_PolyVertexInfos[tmpPoly].triFaces.Length; polyVertexIndex++)
                    {

                        int polyVertexPt0 = 0;
                        switch (ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt0)
                        {
                            case 0:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                polyVertexPt0 = ar_PolyVertexInfos[tmpPoly].vertexsExtended[ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt0 - 4];
                                break;
                        }

                        int polyVertexPt1 = 0;
                        switch (ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt1)
                        {
                            case 0:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                polyVertexPt1 = ar_PolyVertexInfos[tmpPoly].vertexsExtended[ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt1 - 4];
                                break;
                        }

                        int polyVertexPt2 = 0;
                        switch (ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt2)
                        {
                            case 0:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                polyVertexPt2 = ar_PolyVertexInfos[tmpPoly].vertexsExtended[ar_PolyVertexInfos[tmpPoly].triFaces[polyVertexIndex].pt2 - 4];
                                break;
                        }

                        // The first-match order pt0, pt1, pt2 and the three-slots-per-triangle
                        // offsets are identical to the smooth-group form.
                        if (polyVertexPt0 == vertex)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + (polyVertexIndex * 3) + 0] = numMeshVertices;
                            numMeshVertices++;
                        }
                        else if (polyVertexPt1 == vertex)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + (polyVertexIndex * 3) + 1] = numMeshVertices;
                            numMeshVertices++;
                        }
                        else if (polyVertexPt2 == vertex)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + (polyVertexIndex * 3) + 2] = numMeshVertices;
                            numMeshVertices++;
                        }

                    }

                }
                else
                {

                    int tmpVertexPos = -1;

                    int tmpMax = ar_PolyVertexInfos[tmpPoly].numVertexs_XXX;

                    for (int polyVertex = 0; polyVertex < tmpMax; polyVertex++)
                    {

                        int tmpVertex = 0;
                        switch (polyVertex)
                        {
                            case 0:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex0;
                                break;
                            case 1:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex1;
                                break;
                            case 2:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex2;
                                break;
                            case 3:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertex3;
                                break;
                            default:
                                tmpVertex = ar_PolyVertexInfos[tmpPoly].vertexsExtended[polyVertex - 4];
                                break;
                        }

                        if (tmpVertex == vertex)
                        {

                            tmpVertexPos = polyVertex;
                            break;

                        }

                    }

                    // The rotation by vertexOffset matches the smooth-group form, so both routes
                    // produce the same fan slot layout.
                    tmpVertexPos = ((tmpMax + tmpVertexPos - ar_PolyVertexInfos[tmpPoly].vertexOffset)) % tmpMax;

                    // The apex, end and middle cases fill the slots in the same order as the
                    // smooth-group form.
                    if (tmpVertexPos == 0)
                    {

                        for (int tmpIndex = 0; tmpIndex < tmpMax - 2; tmpIndex++)
                        {

                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpIndex] = numMeshVertices;
                            numMeshVertices++;

                        }

                    }
                    else if (tmpVertexPos == 1 || tmpVertexPos == tmpMax - 1)
                    {

                        if (tmpVertexPos == 1)
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpMax - 2] = numMeshVertices;
                        }
                        else
                        {
                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpMax - 2 + 1 + ((tmpMax - 3) * 2)] = numMeshVertices;
                        }

                        numMeshVertices++;
                    }
                    else
                    {

                        for (int tmpN = 0; tmpN < 2; tmpN++)
                        {

                            poly_meshVertex_mappings[poly_meshVertex_positions[tmpPoly] + tmpMax - 2 + 1 + ((tmpVertexPos - 2) * 2) + tmpN] = numMeshVertices;
                            numMeshVertices++;

                        }

                    }

                }

            }

        }

        /// <summary>
        /// First pass of the standard style for one vertex. Each attaching group is handed the
        /// running uvCount as its meshVertexIndex, and its smooth groups take running indices from
        /// count. Both counters persist through ref across the vertices, and BuildMeshStandard_2
        /// later reads the values stored here.
        /// </summary>
        private void BuildMeshStandard(int vertex, ref int uvCount, ref int count)
        {

            for (int attachingGroupIndex = 0; attachingGroupIndex < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; attachingGroupIndex++)
            {

                // Generate attaching group for each, in any order.
                if (attachingGroupIndex == 0)
                {
                    // For the attaching group this field holds the UV index, which
                    // BuildMeshStandard_2 passes on as uvCount into uvVertexIndexMap.
                    ar_VertexAttachingGroupInfos[vertex].attachingGroup0.meshVertexIndex = uvCount;
                    BuildMeshStandard(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, ref count);
                }
                else
                {
                    ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1].meshVertexIndex = uvCount;
                    BuildMeshStandard(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1], ref count);
                }

                // uvCount advances once per attaching group, so all smooth groups inside one
                // attaching group share a single UV index.
                uvCount++;

            }

        }

        /// <summary>
        /// Unlike the hard-edge dispatch, a single smooth group here is always taken from
        /// vag.smoothGroup0, with no fallback to ar_VertexSmoothGroupInfos.
        /// </summary>
        private void BuildMeshStandard(ref VertexAttachingGroup vag, ref int count)
        {

            // Generate smooth group for each, in any order.
            short numSmoothGroups = vag.numSmoothGroups;
            switch (numSmoothGroups)
            {

                case 0:

                    break;

                case 1:
                    BuildMeshStandard(ref vag.smoothGroup0, ref count);
                    break;

                default:

                    // Indices go to smoothGroup0 first and then to smoothGroupsExtended in array
                    // order; BuildMeshStandard_2 relies on these stored values, not on the order
                    // it walks.
                    BuildMeshStandard(ref vag.smoothGroup0, ref count);

                    for (int smoothGroupIndex = 0; smoothGroupIndex < vag.smoothGroupsExtended.Length; smoothGroupIndex++)
                    {
                        BuildMeshStandard(ref vag.smoothGroupsExtended[smoothGroupIndex], ref count);
                    }
                    break;

            }

        }

        /// <summary>
        /// One mesh vertex per smooth group: with count at 7, this group receives 7 and count
        /// becomes 8.
        /// </summary>
        private void BuildMeshStandard(ref VertexAttachingSmoothGroup vasg, ref int count)
        {
            vasg.meshVertexIndex = count;
            count++;
        }



        /// <summary>
        /// Second pass of the standard style, run after BuildMeshStandard has stored the indices.
        /// For each attaching group it hands down the group's number and the UV index stored in its
        /// meshVertexIndex, so the vertex data can be written.
        /// </summary>
        private void BuildMeshStandard_2(int vertex, bool meshTextured, int vertexColor, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo, CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal,
            CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured) {

            for (int attachingGroupIndex = 0; attachingGroupIndex < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; attachingGroupIndex++) {

                // Generate attaching group for each, in any order.
                if (attachingGroupIndex == 0) {
                    // The attaching group's meshVertexIndex, holding the first pass's uvCount
                    // value, travels on as the uvCount argument.
                    BuildMeshStandard_2(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, meshTextured, vertexColor, attachingGroupIndex,
                    ar_VertexAttachingGroupInfos[vertex].attachingGroup0.meshVertexIndex, ref vertexMeshVerticesIndexInfo, vertsPositionNormalTextured, vertsPositionNormal,
                    vertsPositionNormalColored, vertsPositionNormalColoredTextured);
                } else {
                    BuildMeshStandard_2(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1], vertex, meshTextured, vertexColor, attachingGroupIndex,
                    ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1].meshVertexIndex, ref vertexMeshVerticesIndexInfo, vertsPositionNormalTextured,
                    vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured);
                } // if - else

            } // for attachingGroupIndex

        } // BuildMeshStandard_2()

        /// <summary>
        /// Every smooth group of one attaching group receives that group's u and v, so a UV seam
        /// splits attaching groups and a normal crease splits smooth groups.
        /// </summary>
        private void BuildMeshStandard_2(ref VertexAttachingGroup vag, int vertex, bool meshTextured, int vertexColor, int vertexAttachingGroupIndex,
            int uvCount, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo, CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured,
            CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored,
            Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured) {

            // Generate smooth group for each, in any order.
            short numSmoothGroups = vag.numSmoothGroups;
            switch (numSmoothGroups) {

                case 0:
                    break;

                case 1:
                    // The lone smooth group is written with the attaching group's UV and the
                    // shared attachingGroupIndex.
                    BuildMeshStandard_2(ref vag.smoothGroup0, vertex, meshTextured, vag.u, vag.v, vertexColor, vertexAttachingGroupIndex, uvCount, ref vertexMeshVerticesIndexInfo, vertsPositionNormalTextured,
                   vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured);
                    break;

                default:

                    BuildMeshStandard_2(ref vag.smoothGroup0, vertex, meshTextured, vag.u, vag.v, vertexColor, vertexAttachingGroupIndex, uvCount, ref vertexMeshVerticesIndexInfo, vertsPositionNormalTextured,
                    vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured);

                    for (int smoothGroupIndex = 0; smoothGroupIndex < vag.smoothGroupsExtended.Length; smoothGroupIndex++) {
                        // Extended smooth groups repeat the same arguments; only the target group
                        // and the normal it selects differ.
                        BuildMeshStandard_2(ref vag.smoothGroupsExtended[smoothGroupIndex], vertex, meshTextured, vag.u, vag.v, vertexColor,
                           vertexAttachingGroupIndex, uvCount, ref vertexMeshVerticesIndexInfo, vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored,
                           vertsPositionNormalColoredTextured);
                    }
                    break;

            }

        } // BuildMeshStandard_2()

        // Meshes built on this must have unique vertex normals for each vertex
        private void BuildMeshStandard_2(ref VertexAttachingSmoothGroup vasg, int vertex, bool meshTextured, float u, float v, int vertexColor, int vertexAttachingGroupIndex,
            int uvCount, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo, CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured,
            CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored,
            Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured) {

            // Handle if the ShaderRenderer requires specific organization (premultiplied vertex color, such as).
            if (!buildMeshInVertexColor) { // Did not preconfigure vertex colors on mesh for shaderTransfer

                // If Shader Needs Textured Positions, Normals & UV
                if (meshTextured) {
                    // Set Position
                    vertsPositionNormalTextured[vasg.meshVertexIndex].Position = this.ar_VertexGeometryInfos[vertex].vPos_XXX;
                    // Set Normal
                    if (vasg.vertexSmoothGroup == 0) {
                        // vertexSmoothGroup picks the normal from ar_VertexSmoothGroupInfos: 0
                        // means smoothGroup0 and k means smoothGroupsExtended[k - 1], so a value
                        // of 3 reads index 2.
                        vertsPositionNormalTextured[vasg.meshVertexIndex].Normal = this.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
                    } else {
                        vertsPositionNormalTextured[vasg.meshVertexIndex].Normal = this.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
                    }
                    // Set UV
                    vertsPositionNormalTextured[vasg.meshVertexIndex].Tu = u;
                    // Only one of the four vertex arrays is written per call, chosen by
                    // buildMeshInVertexColor and meshTextured, at the mesh vertex index given out
                    // in the first pass.
                    vertsPositionNormalTextured[vasg.meshVertexIndex].Tv = v;
                } else { // Shader Needs Position & Normals only
                    // The untextured, uncoloured layout takes position and normal only, with the
                    // same smooth-group normal selection.
                    vertsPositionNormal[vasg.meshVertexIndex].Position = this.ar_VertexGeometryInfos[vertex].vPos_XXX;
                    if (vasg.vertexSmoothGroup == 0) {
                        vertsPositionNormal[vasg.meshVertexIndex].Normal = this.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
                    } else {
                        vertsPositionNormal[vasg.meshVertexIndex].Normal = this.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
                    }
                }

            } else { // Have configured vertex color on mesh for shaderTransfer

                // If Shader Needs Textured Positions, Normals, Color & UV
                if (meshTextured) {
                    // Set Position
                    vertsPositionNormalColoredTextured[vasg.meshVertexIndex].SetPosition(this.ar_VertexGeometryInfos[vertex].vPos_XXX);
                    // Set Normal
                    if (vasg.vertexSmoothGroup == 0) {
                        // The coloured-textured vertex type is filled through setters for position
                        // and normal, then the vertexColor value and the UV.
                        vertsPositionNormalColoredTextured[vasg.meshVertexIndex].SetNormal(this.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal);
                    } else {
                        vertsPositionNormalColoredTextured[vasg.meshVertexIndex].SetNormal(this.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal);
                    }
                    // Set Color
                    vertsPositionNormalColoredTextured[vasg.meshVertexIndex].Color = vertexColor;
                    // Set UV
                    vertsPositionNormalColoredTextured[vasg.meshVertexIndex].Tu = u;
                    vertsPositionNormalColoredTextured[vasg.meshVertexIndex].Tv = v;
                } else { // Shader Needs Position & Normals & Color only
                    // The coloured, untextured layout takes position, selected normal and
                    // vertexColor, with no UV.
                    vertsPositionNormalColored[vasg.meshVertexIndex].Position = this.ar_VertexGeometryInfos[vertex].vPos_XXX;
                    if (vasg.vertexSmoothGroup == 0) {
                        vertsPositionNormalColored[vasg.meshVertexIndex].Normal = this.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
                    } else {
                        vertsPositionNormalColored[vasg.meshVertexIndex].Normal = this.ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
                    }
                    // Set Color
                    vertsPositionNormalColored[vasg.meshVertexIndex].Color = vertexColor;
                }

            }

            // After the vertex data is written, the mesh vertex index is passed to
            // SetVertexMeshVerticesIndexInfo together with the caller's record.
            SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, vasg.meshVertexIndex);

            // Store Mesh Vertex Index --> Mesh Vertex Number map
            vertexIndexMap[vasg.meshVertexIndex] = vertex;
            // Store Mesh Vertex Index --> Vertex attaching group map
            attachingGroupIndexMap[vasg.meshVertexIndex] = vertexAttachingGroupIndex;
            // Store Mesh Vertex Index --> UV offset index map
            uvVertexIndexMap[vasg.meshVertexIndex] = uvCount;

        } // BuildMeshStandard_2()

        /// <summary>
        /// First pass of the soft-edge style, mirroring BuildMeshStandard, but the index comes from
        /// count once per attaching group, because smooth groups are not split into separate mesh
        /// vertices.
        /// </summary>
        private void BuildMeshSoftEdgeStyle(int vertex, ref int uvCount, ref int count)
        {

            for (int attachingGroupIndex = 0; attachingGroupIndex < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; attachingGroupIndex++)
            {

                // Generate attaching group for each, in any order.
                if (attachingGroupIndex == 0)
                {
                    ar_VertexAttachingGroupInfos[vertex].attachingGroup0.meshVertexIndex = uvCount;
                    // The overload called here stores count in the group's meshVertexIndex and
                    // then advances count.
                    BuildMeshSoftEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, ref count);
                }
                else
                {
                    ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1].meshVertexIndex = uvCount;
                    BuildMeshSoftEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1], ref count);
                }

                uvCount++;

            }

        }

        /// <summary>
        /// One mesh vertex per attaching group: with count at 4, the group receives 4 and count
        /// becomes 5.
        /// </summary>
        private void BuildMeshSoftEdgeStyle(ref VertexAttachingGroup vag, ref int count)
        {
            vag.meshVertexIndex = count;
            count++;
        }




        /// <summary>
        /// Second pass of the soft-edge style: averages the vertex's smooth-group normals into one
        /// normal and hands it to the writer for every attaching group, so the mesh shades smoothly
        /// across creases.
        /// </summary>
        private void BuildMeshSoftEdgeStyle_2(int vertex, bool meshTextured, int vertexColor, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo, CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal,
            CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured) {

            // Starts from zero and accumulates the normal of every smooth group of the vertex,
            // using the same inline-then-extended layout.
            SlimDX.Vector3 vecN = SlimDX.Vector3.Zero;

            for (int smoothGroupIndex = 0; smoothGroupIndex < ar_VertexSmoothGroupInfos[vertex].numSmoothGroups; smoothGroupIndex++) {

                if (smoothGroupIndex == 0) {

                    vecN += ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;

                } else {

                    vecN += ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[smoothGroupIndex - 1].normal;

                }

            } // for smoothGroupIndex

            // With two or more groups the sum is rescaled to unit length, so (1,0,0) plus (0,1,0)
            // becomes roughly (0.707, 0.707, 0); a single normal is used exactly as stored.
            if (ar_VertexSmoothGroupInfos[vertex].numSmoothGroups != 1) {

                vecN.Normalize();

            }

            // Each attaching group gets the same averaged normal but keeps its own meshVertexIndex
            // and group number, so only UV seams still split the vertex.
            for (int attachingGroupIndex = 0; attachingGroupIndex < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; attachingGroupIndex++) {

                //  Generate attaching group for each, in any order.
                if (attachingGroupIndex == 0) {
                    // The group's meshVertexIndex, set by the first soft-edge pass, goes to the
                    // writer with the averaged normal, the colour and the buffers.
                    BuildMeshSoftEdgeStyle_2(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, vecN, meshTextured, vertexColor, attachingGroupIndex,
                     ar_VertexAttachingGroupInfos[vertex].attachingGroup0.meshVertexIndex, ref vertexMeshVerticesIndexInfo, vertsPositionNormalTextured, vertsPositionNormal,
                     vertsPositionNormalColored, vertsPositionNormalColoredTextured);
                } else {
                    BuildMeshSoftEdgeStyle_2(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1], vertex, vecN, meshTextured, vertexColor,
                     attachingGroupIndex, ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[attachingGroupIndex - 1].meshVertexIndex, ref vertexMeshVerticesIndexInfo,
                     vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured);
                }

            } // for attachingGroupIndex

        } // BuildMeshSoftEdgeStyle_2()

    } // class
}
