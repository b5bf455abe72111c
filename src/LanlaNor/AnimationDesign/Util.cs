/*
 * Splits each connected group of non-zero-weight vertices in a component into randomly seeded
 * Voronoi-style cells, and turns the borders between cells into cut segments that it appends to
 * ar_cps. CreateVertexVoronoiSelection first builds a per-vertex edge table and classifies border
 * and hard edges. It traces hard-edge strings, then flood-fills the weighted vertices into
 * separate graphs. For each graph it places seeds, grows cells over polygons into the shared mark
 * array, and links border edges into a graph of CutPoint nodes, whose routes are merged, trimmed
 * and deduplicated until nothing changes. Near-parallel routes are then pruned, and each remaining
 * route yields a start and end CubicPoint pair. The method uses generalFlag on the component's
 * edges and vertices as scratch marks, and each stage stops early when
 * AbstractGraphicWindow.IsSideProcessThreadCancelled becomes true.
 */
using System;
using System.Collections;
using SlimDX;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using LanlaNor.FileManager;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    using CutPoint = ModelDesigner.CutPoint;
    using CutRoute = ModelDesigner.CutRoute;

    public partial class Util
    {
        /// <summary>
        /// Adds one ArrayList of two CubicPoints (a route's start and end) to ar_cps for each cut
        /// route left after cleanup, repeated for every connected group of non-zero-weight vertices
        /// in c. density sets both the spacing between seeds and the most seeds a group may get.
        /// respectHardEdges makes hard edges act as extra cut edges, lengthens the short-route
        /// threshold between them, and restricts which short routes may be joined. Seeding is
        /// random, so two calls on the same mesh usually give different cuts. The generalFlag
        /// values of c's edges and vertices are overwritten.
        /// </summary>
        static public void CreateVertexVoronoiSelection(Component c, ArrayList ar_cps, float density, bool respectHardEdges)
        {
            // Clamped to [0,1] so the curve below stays in range; for example 1.7 becomes 1 and
            // -0.2 becomes 0.
            density = Math.Max(0, Math.Min(1, density));

            // Apply a curve to act as a minimum size of the cells so very high selection densities can be choosen effeciently
            density = density * density;
            // Together with the previous line this raises density to the fourth power: 0.5 becomes
            // 0.0625 and 0.8 becomes about 0.41. Most of the input range therefore gives sparse
            // seeding, and only values near 1 give dense seeding.
            density = density * density;
            // err is the lower end of the range that the curved density is mapped onto.
            float err = 0;  // error offset from the minimum density
            // emx is the upper end of that range, so mx_dens can never exceed 0.5.
            float emx = 0.5f;
            // Maps the curved density linearly onto [err, emx] = [0, 0.5]. Example: density 0.5
            // gives 0.0625, then mx_dens = 0.03125; density 1 gives mx_dens = 0.5. For each graph,
            // mx_dens later sets both the seed spacing and the seed limit.
            float mx_dens = err + (emx - err) * density;

            // vertEdges[i] holds the c.ar_Edges indices of every edge touching vertex i. It is
            // built once so that the many later neighbourhood walks index plain int arrays instead
            // of calling GetEdgeArray again. It relies on edgeIndexInArray matching each edge's
            // position in c.ar_Edges.
            int[][] vertEdges = new int[c.ar_Vertexs.Length][];
            for (int i = 0; i < c.ar_Vertexs.Length; i++)
            {
                BaseEdge[] eg = BaseVertex.GetEdgeArray(c.ar_Vertexs[i]);
                int[] vg = new int[eg.Length];
                for (int j = 0; j < eg.Length; j++)
                {
                    // Stores the edge's index rather than the edge object, so this table can index
                    // is_hard_edge, is_rim_edge and c.ar_EdgeGeometryInfos directly.
                    vg[j] = eg[j].edgeIndexInArray;
                }
                vertEdges[i] = vg;
            }

            // Both arrays are indexed like c.ar_Edges and start all false; an edge is marked as
            // border or hard, never both.
            bool[] is_boundary_edge = new bool[c.ar_Edges.Length];
            bool[] is_hard_edge = new bool[c.ar_Edges.Length];
            for (int i = 0; i < c.ar_Edges.Length; i++)
            {
                int polyA = c.ar_EdgeGeometryInfos[i].polyA;
                int polyB = c.ar_EdgeGeometryInfos[i].polyB;
                // A negative polyA or polyB means the edge has a polygon on one side only, so it
                // lies on the mesh border. Because the hard test is in the else branch, a border
                // edge is never counted as hard, whatever IsHardEdge would return for it.
                if (polyA < 0 || polyB < 0)
                {
                    is_boundary_edge[i] = true;
                }
                else if (respectHardEdges && BaseEdge.IsHardEdge(c.ar_Edges[i]))
                {
                    // When respectHardEdges is false, is_hard_edge stays all false. That switches
                    // off the string tracing, the extra hard cut edges in the node table, and the
                    // longer short-route threshold used when merging.
                    is_hard_edge[i] = true;
                }
            }

            // The count classifies each vertex: 0 means it is on no hard edge, 1 the end of a hard
            // string, 2 a pass-through, and 3 or more a junction where strings meet. Tracing uses
            // it to decide where strings start and stop, and route merging uses it to decide which
            // way to join short routes.
            int[] hard_edges_per_vertex = new int[c.ar_Vertexs.Length];  // The number of hard edges that emanate out from each vertex
            for (int i = 0; i < c.ar_Vertexs.Length; i++)
            {
                foreach (int ei in vertEdges[i])
                {
                    // Each edge in vertEdges[i] is counted once, so the count equals the number of
                    // distinct hard edges meeting at vertex i.
                    if (is_hard_edge[ei]) hard_edges_per_vertex[i]++;
                }
            }

            // ar_hard_edge_membership stores positions in this list, so the list is only ever
            // appended to and never reordered.
            ArrayList ar_hard_edge_string_lists = new ArrayList();  // A list of Arrays.  Each array is a list of vertex indexes.  The first array is a list of verts from the first end point of a hard edge string (connected hard edges) that we want to use as a starting point for Voronoi diagram.
            // Entries stay null for vertices on no recorded string; the merge step treats a null
            // entry as belonging to no string.
            ArrayList[] ar_hard_edge_membership = new ArrayList[c.ar_Vertexs.Length]; // A list of the hard string lists that each vertex index is a part of (vertex index is 1-1 with array index in outer array)
            // Strings are traced in two passes. The first starts at every end point (count 1) and
            // every junction (count 3 or more). The second starts at count-2 vertices whose hard
            // edges were not walked, which leaves only closed loops with no end or junction. An
            // edge's generalFlag true means "hard edge not yet walked", and each walked edge is
            // set false, so a string is traced once instead of once from each end.
            if (respectHardEdges)
            {
                foreach (Edge e in c.ar_Edges)
                {
                    // Every edge is reset first, so flags left by an earlier call or by other code
                    // cannot hide hard edges from the trace.
                    e.generalFlag = true;
                }
                for (int i = 0; i < c.ar_Vertexs.Length; i++)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    if (hard_edges_per_vertex[i] > 2 || hard_edges_per_vertex[i] == 1)  // end point or junction
                    {
                        foreach (int ei in vertEdges[i])  // do a search starting at each hard edge that emanates from this vertex
                        {
                            if (is_hard_edge[ei] && c.ar_Edges[ei].generalFlag)
                            {
                                // The starting edge is consumed before the walk, so the far end of
                                // the string does not start a second, reversed trace of it when
                                // the outer loop reaches that vertex.
                                c.ar_Edges[ei].generalFlag = false;
                                int avert = c.ar_EdgeGeometryInfos[ei].vertA;
                                int bvert = c.ar_EdgeGeometryInfos[ei].vertB;
                                // The walk moves away from i along the edge; start_vert is
                                // whichever end of the edge is not i.
                                int start_vert = avert == i ? bvert : avert;
                                ArrayList s = new ArrayList();
                                ar_hard_edge_string_lists.Add(s);
                                // s holds vertex indices in walk order and begins with the end
                                // point or junction i.
                                s.Add(i);
                                int v = start_vert;
                                int e = ei;
                                while (true)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                    s.Add(v);
                                    // The walk stops at the first vertex that is not a
                                    // pass-through, after that vertex has been added as the
                                    // string's other end. Example: hard path 5-7-9 where 5 is a
                                    // junction and 9 an end point. Start at 5, add 7 (count 2,
                                    // continue), add 9 (count 1, stop), giving [5,7,9].
                                    if (hard_edges_per_vertex[v] != 2)
                                    {
                                        break;
                                    }
                                    else  // An intermediary vertex or we may have just made a full loop (end of line segment)
                                    {
                                        int next_vert = -1;
                                        // Takes the first hard edge at v other than the one just
                                        // arrived on. Each edge taken is also consumed, so the
                                        // trace from the far end skips it.
                                        foreach (int ej in vertEdges[v])
                                        {
                                            if (ej != e && is_hard_edge[ej])
                                            {
                                                c.ar_Edges[ej].generalFlag = false;
                                                int av = c.ar_EdgeGeometryInfos[ej].vertA;
                                                int bv = c.ar_EdgeGeometryInfos[ej].vertB;
                                                next_vert = av == v ? bv : av;
                                                // Remembering the edge just followed keeps the next
                                                // step from walking straight back along it.
                                                e = ej;  // follow this edge on the next iteration
                                                break;
                                            }
                                        }
                                        if (next_vert < 0) // Full circle - we are back where we started
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            v = next_vert;
                                        }
                                    }
                                }
                                // For every vertex on the string, both ends included, records the
                                // index of the string just appended. A junction collects one entry
                                // per string that leaves it. The merge step uses these entries to
                                // test whether two route ends share a string.
                                foreach (int vj in s)  // add the repsective rows we just made to the membership array
                                {
                                    if (ar_hard_edge_membership[vj] == null) ar_hard_edge_membership[vj] = new ArrayList();
                                    ar_hard_edge_membership[vj].Add(ar_hard_edge_string_lists.Count - 1);
                                }
                                // This empties the same list object that ar_hard_edge_string_lists
                                // still holds. After this, the outer list is only used for its
                                // Count and as the index space of ar_hard_edge_membership.
                                s.Clear();  // release the reference to the actual array
                            }
                        }
                    }
                }
                //Run through any remaining hard edges that don't contain a junction or end point - probaly a small loop
                for (int i = 0; i < c.ar_Vertexs.Length; i++)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    // After the first pass, any hard edge still flagged true lies on a chain in
                    // which every vertex has count 2, which is a closed loop.
                    if (hard_edges_per_vertex[i] == 2)  // intermediary vertex of a loop
                    {
                        foreach (int ei in vertEdges[i])  // do a search starting at each hard edge that emanates from this vertex
                        {
                            if (is_hard_edge[ei] && c.ar_Edges[ei].generalFlag)
                            {
                                // As in the first pass, each edge is consumed before it is
                                // followed, so every other vertex of the same loop finds no
                                // flagged edge when its turn comes and starts no new trace.
                                c.ar_Edges[ei].generalFlag = false;
                                int avert = c.ar_EdgeGeometryInfos[ei].vertA;
                                int bvert = c.ar_EdgeGeometryInfos[ei].vertB;
                                int start_vert = avert == i ? bvert : avert;
                                ArrayList s = new ArrayList();
                                ar_hard_edge_string_lists.Add(s);
                                s.Add(i);
                                int v = start_vert;
                                int e = ei;
                                while (true)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                    s.Add(v);
                                    int next_vert = -1;
                                    foreach (int ej in vertEdges[v])
                                    {
                                        if (ej != e && is_hard_edge[ej])
                                        {
                                            c.ar_Edges[ej].generalFlag = false;
                                            int av = c.ar_EdgeGeometryInfos[ej].vertA;
                                            int bv = c.ar_EdgeGeometryInfos[ej].vertB;
                                            next_vert = av == v ? bv : av;
                                            e = ej;  // follow this edge on the next iteration
                                            break;
                                        }
                                    }
                                    // Unlike the first pass there is no count check; the walk ends
                                    // when it arrives back at i. Example: loop 3-4-6-3 started at
                                    // 3 adds 4, then 6, and stops when the next vertex would be 3,
                                    // giving [3,4,6]. Loops traced here add nothing to
                                    // ar_hard_edge_membership.
                                    if (next_vert < 0 || next_vert == i) // Full circle - we are back where we started
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        v = next_vert;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Set to true here, so the flood fill and the seed counting only take vertices with
            // non-zero weight, and cell growth only claims selected polygons.
            bool respect_selection = true;  // Means we will only put Voronoi vertexes at vertices with non-zero weights, but not both weights != zero
            // Of the two, respect_selection is the one that should allow the user to break off smaller and smaller sections, while always being respecting the hard edgest seams in UV space 

            ArrayList ar_Graphs = new ArrayList();  // Each entry is a different ArrayList a list of one or more Vertexes.  The join of these verts are the edges of the graph or map
            // mark[p] holds the index of the cell that claimed polygon p, or -1 while p is
            // unclaimed. It is reset for each graph, and all later tests of "claimed", "open" and
            // "alone" read it.
            int[] mark = new int[c.ar_Polys.Length];
            foreach (Vertex v in c.ar_Vertexs)
            {
                v.generalFlag = true;  //Vertex points are marked as true when they are on the outside of a "virgin" graph area (but do not picked and seeds)
            }
            // Each pass takes the first weighted vertex, in array order, whose flag is still true
            // and flood-fills from it. The loop ends when no such vertex is left. Because the scan
            // restarts from index 0 on each pass, finding many small groups costs time
            // proportional to the vertex count for each group.
            while (true)
            {
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                //  Find the next unmarked vertex
                Vertex sv = null;
                foreach (Vertex v in c.ar_Vertexs)
                {
                    if (v.weight != 0 || !respect_selection)
                    {
                        if (v.generalFlag)
                        {
                            sv = v;
                            break;
                        }
                    }
                }
                // Once no unflagged weighted vertex remains, every weighted vertex belongs to
                // exactly one graph.
                if (sv == null) break;  // No more vertices means we are done collecting graphs!
                if (sv != null)
                {
                    ArrayList newVoranoiGraph = new ArrayList();
                    {  // Find extents of this User Selected Graph
                        // Breadth-first search: sa is the current ring of vertices and sb the
                        // next.
                        ArrayList sa = new ArrayList(); // Current Spiraling Out Graph Generation
                        ArrayList sb = new ArrayList(); // Next spiral out for the following iteration
                        sa.Add(sv);  // Seed the while loop with the found vertex
                        while (sa.Count > 0)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                            // Mark temporary surface identification
                            foreach (Vertex fa in sa)
                            {
                                fa.generalFlag = false;   // mark all surface members
                                // A vertex is added to the graph when its ring is processed, so
                                // newVoranoiGraph is in breadth-first order from the seed.
                                newVoranoiGraph.Add(fa);  // Add this graph member to the one being made
                            }
                            // Look a level further outwards
                            sb = new ArrayList();
                            foreach (Vertex fa in sa)
                            {
                                // Neighbours are found through shared edges whatever the selection
                                // state of the polygons, so two weighted groups that touch only
                                // through an unweighted vertex stay separate graphs.
                                foreach (Edge edge in BaseVertex.GetEdgeArray(fa))
                                {
                                    Vertex fb = (BaseEdge.GetVertA(edge) == fa) ? (Vertex)BaseEdge.GetVertB(edge) : (Vertex)BaseEdge.GetVertA(edge);
                                    if (fb.weight != 0 || !respect_selection)
                                    {
                                        if (fb.generalFlag)  // if not yet marked in the surface
                                        {
                                            // The flag is cleared when a vertex is queued rather
                                            // than when it is processed, so a vertex reached from
                                            // several members of the ring enters sb only once.
                                            fb.generalFlag = false;  // mark it
                                            sb.Add(fb);
                                        }
                                    }
                                }
                            }
                            sa = sb;
                        }  // Waiting for asynchronus break
                        // This is always true here, because the seed vertex itself is added on the
                        // first ring.
                        if (newVoranoiGraph.Count > 0)
                        {
                            ar_Graphs.Add(newVoranoiGraph);
                        }
                    }
                }
            }  // Repeat for more surfaces.

            // From here on, each graph is handled on its own, with its own seeds, cells, node
            // table and routes. Only mark, the flags on c and ar_cps carry over between
            // iterations.
            for (int i = 0; i < ((ArrayList)ar_Graphs).Count; i++)
            {
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                ArrayList ar = (ArrayList)ar_Graphs[i];
                int gm_size = ar.Count;
                // The graph's vertices are copied into an array so that a random seed can be
                // picked by position.
                Vertex[] sar = new Vertex[ar.Count];
                for (int j = 0; j < sar.Length; j++)
                {
                    sar[j] = (Vertex)ar[j];
                }
                // The ArrayList object still held in ar_Graphs is emptied; only sar is used for
                // this graph from here on.
                ar.Clear();  // Clear the refernce to the actual array to make sure our origina list is fully garbage collected (first reference) because we are putting the array into a set of partiioned ones.
                // Voronoi algorithm
                float avg_size_between_voranoi_kernel_verts = (float)Math.Sqrt((double)gm_size);
                // Worked example with gm_size 400 and mx_dens 0.03125: the average size is
                // sqrt(400) = 20, sqrt(0.03125) is about 0.177, and 0.177 * 20 + 0.5 is about
                // 4.04, which truncates to 4.
                int min_verts_per_kernel = (int)((Math.Sqrt((double)mx_dens) * (double)avg_size_between_voranoi_kernel_verts) + 0.5);  // Determines the minimum size and the max size and what the max count of voranoi cells there are!
                // Continuing the example: 20 / (4 + 1) + 0.5 = 4.5, which truncates to a gap of 4.
                // With density 0, min_verts_per_kernel is 0 and the gap becomes 20, so low
                // densities spread the seeds widely. The next statement raises any result below 2
                // to 2.
                int voranoi_gap_size = (int)((double)avg_size_between_voranoi_kernel_verts / (double)(min_verts_per_kernel + 1) + 0.5f);
                // We don't want single vert voronois.  
                voranoi_gap_size = Math.Max(2, voranoi_gap_size);
                DateTime dt = DateTime.Now;
                // The generator is seeded from the current millisecond (0-999), so repeated calls
                // usually give different cells, and calls made at the same millisecond value give
                // the same sequence.
                System.Random rand = new System.Random(dt.Millisecond);
                // This is the seed limit: mx_dens * gm_size, and at least 2. In the example,
                // 0.03125 * 400 = 12.5 gives 12, and seeding stops once a 13th cell has been
                // added, because the test is Count > stopping_count.
                int stopping_count = (int)Math.Max(2, mx_dens * (double)gm_size);
                bool[] readyToSample = new bool[c.ar_Vertexs.Length];
                // Counts weighted vertices covered by seed neighbourhoods. Seeding ends when this
                // reaches gm_size, when the draw budget runs out, or when the seed limit is
                // passed, whichever comes first.
                int readyToSampleCount = 0;
                ArrayList visitedList = new ArrayList();
                // visited is indexed by the vertex's index in the whole component, which is why it
                // is sized to c.ar_Vertexs rather than to gm_size.
                bool[] visited = new bool[c.ar_Vertexs.Length];
                // ar_v holds this graph's VoronoiCell objects; a cell's position in it is also its
                // index.
                ArrayList ar_v = new ArrayList();
                int bk = 0;
                while (!AbstractGraphicWindow.IsSideProcessThreadCancelled && readyToSampleCount < gm_size)
                {
                    // A guard for when most draws land on visited vertices: after 1000 *
                    // stopping_count draws (12000 in the example), seeding ends with whatever
                    // cells exist.
                    bk++; if (bk > 1000 * stopping_count)
                    {
                        break;
                    }
                    // The pick is uniform over all of the graph's vertices, visited ones included;
                    // a visited pick creates nothing and only uses up one draw.
                    int rand_v_index = rand.Next(gm_size);  // Step 1 : Pick a random unselected point
                    int v = sar[rand_v_index].vertexIndexInArray;  // Convenience
                    //++ Voranoi
                    if (!visited[v])
                    {
                        // what is the whole point of this? well there can be no more aditional verts that are within a distance of v!
                        ArrayList adjVerts = CollectAjacentVertices((Vertex)c.ar_Vertexs[v], voranoi_gap_size, vertEdges, out ArrayList nextOrder);
                        foreach (int u in adjVerts)
                        {
                            if (!visited[u])
                            {
                                if (respect_selection)
                                {
                                    if (((Vertex)c.ar_Vertexs[u]).weight != 0)  // vertexes that are selected with 0 weights are ignored in the respect_selection mode like trim around a seam of a sleeve
                                    {
                                        readyToSampleCount += 1;
                                    }
                                }
                                else // For the total shell, everyhing counts, and eventually the whole thing gets done because we can see back to the outside
                                {
                                    readyToSampleCount += 1;  // For the total shell, everyhing counts, and eventually the whole thing gets done because we can see back to the outside
                                }
                                // Marking happens whether or not the vertex counted, so an already
                                // covered vertex is never counted twice toward readyToSampleCount.
                                visited[u] = true;
                            }
                        }
                        //-- Voranoi
                        VoronoiCell vor = new VoronoiCell(ar_v.Count, v);
                        ar_v.Add(vor);
                        if (ar_v.Count > stopping_count)
                        {
                            break;
                        }
                    }
                }  // Note, we don't keep the points as Surface Face indexes, just the verticies!
                // clear all polygon marks
                for (int k = 0; k < mark.Length; k++)
                {
                    mark[k] = -1;
                }
                // is_rim_edge is shared by all cells and all passes. Each edge is examined once in
                // total, by whichever cell's frontier reaches it first. This keeps cells from
                // crossing each other's paths and ensures the growth loop ends.
                bool[] is_rim_edge = new bool[c.ar_Edges.Length];
                // Step 3: Main loop: expand all cells to occupy the entire space
                while (true)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    bool active = false;  // When no kernels have expanded, we are done; everything claimable has been claimed
                    for (int sam = 0; sam < ar_v.Count; sam++)  // For each Voronoi
                    {
                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                        VoronoiCell p = (VoronoiCell)ar_v[sam];
                        {
                            ArrayList nextList = new ArrayList();
                            // p.arVerts is the cell's current frontier of vertex indices; at the
                            // end of the step it is replaced by nextList.
                            foreach (int v in p.arVerts)  // For each vertex that is a candidate
                            {
                                foreach (int ei in vertEdges[v])  // for each adjacent edge of that candidate
                                {
                                    if (!is_rim_edge[ei])
                                    {
                                        is_rim_edge[ei] = true;
                                        int polyA = c.ar_EdgeGeometryInfos[ei].polyA;
                                        int polyB = c.ar_EdgeGeometryInfos[ei].polyB;
                                        bool yep = false;  // Only add if we are expanding TOWARDS an abandonded (not already reached) polygon face
                                        if (respect_selection)
                                        {
                                            // With both polygons selected, the edge qualifies if
                                            // either side is unclaimed or already this cell's.
                                            // Example: polyA claimed by cell 2, polyB unclaimed,
                                            // p.index 0: the edge qualifies through polyB.
                                            if ((polyA > -1 && c.ar_Polys[polyA].selected && polyB > -1 && c.ar_Polys[polyB].selected))
                                            {
                                                if ((mark[polyA] < 0 || mark[polyA] == p.index) || (mark[polyB] < 0 || mark[polyB] == p.index))
                                                {
                                                    yep = true;
                                                }
                                            }
                                            else if (polyA > -1 && c.ar_Polys[polyA].selected)
                                            {
                                                if (mark[polyA] < 0 || mark[polyA] == p.index)
                                                {
                                                    yep = true;
                                                }
                                            }
                                            else if (polyB > -1 && c.ar_Polys[polyB].selected)
                                            {
                                                if (mark[polyB] < 0 || mark[polyB] == p.index)
                                                {
                                                    yep = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The same rule without the selection filter, for when
                                            // respect_selection is false.
                                            if (polyA > -1 && polyB > -1)
                                            {
                                                if ((mark[polyA] < 0 || mark[polyA] == p.index) || (mark[polyB] < 0 || mark[polyB] == p.index))
                                                {
                                                    yep = true;
                                                }
                                            }
                                            else if (polyA > -1)
                                            {
                                                if (mark[polyA] < 0 || mark[polyA] == p.index)
                                                {
                                                    yep = true;
                                                }
                                            }
                                            else if (polyB > -1)
                                            {
                                                if (mark[polyB] < 0 || mark[polyB] == p.index)
                                                {
                                                    yep = true;
                                                }
                                            }
                                        }
                                        if (yep)  // if the voranoi cell has been nuture enough, that it has reach across to a new polygon, mark it.
                                        {
                                            active = true;  // some cells are still encountered new polyons (at least) in this iteration
                                            // Every selected polygon beside the edge is stamped
                                            // with this cell's index, including one that another
                                            // cell had already claimed. In the example above,
                                            // polyA passes from cell 2 to cell 0.
                                            if (respect_selection)
                                            {
                                                if (polyA > -1 && c.ar_Polys[polyA].selected)
                                                {
                                                    mark[polyA] = p.index;
                                                }
                                                if (polyB > -1 && c.ar_Polys[polyB].selected)
                                                {
                                                    mark[polyB] = p.index;
                                                }
                                            }
                                            else
                                            {
                                                if (polyA > -1)
                                                {
                                                    mark[polyA] = p.index;
                                                }
                                                if (polyB > -1)
                                                {
                                                    mark[polyB] = p.index;
                                                }
                                            }
                                            // Add the other vert to the queue for futher investigations.
                                            int avert = c.ar_EdgeGeometryInfos[ei].vertA;
                                            int bvert = c.ar_EdgeGeometryInfos[ei].vertB;
                                            // The frontier moves to the edge's far end; the
                                            // Contains check keeps a vertex reached through
                                            // several edges from being queued twice in the same
                                            // step.
                                            int other_vert = avert == v ? bvert : avert;
                                            if (!nextList.Contains(other_vert))
                                            {
                                                nextList.Add(other_vert);
                                            }
                                        }
                                    }
                                }
                            }
                            // A cell whose frontier finds no qualifying edge gets an empty list
                            // and stops growing, but keeps the polygons it has claimed.
                            p.arVerts = nextList; // once the voronoi cell is dead, kill off the list association
                        }  // Note, the ranched yet unclaimed faces are still "waiting" in the Voronoi's ademedes frontiers, so it can be called again the next pass
                    }
                    // The loop ends after a full pass over all cells claims nothing. Since each
                    // edge is examined only once, this happens within as many passes as there are
                    // edges.
                    if (!active) break;  // no cells are growing anymore
                }  // Waiting for iteration to complete!
                   // We now have "voranoi" rivers/veins that define the cell around each kernel, meaning the area most associated with each power source.
                   // We now have two different issues, separate mesh into non-adjacent cells (they may share the same power source because the process for making kernels is somewhat random, and they will not be seperable as one, and second subdivide the cut cell until fully subdividing within constraints
                   // - Making cell separations means indenting verts in rings around the boundary so they still act as "adjacent", but get two UV copies of themselves.  This requires multiple (and potentially more than two copies of a vert that gets a "saddle" created, so it may borders more than two distinct regions.
                   //++ NODE HASHTABLE
                Hashtable hs = new Hashtable();
                // Builds the cut graph: hs maps a Vertex to its CutPoint, and each qualifying edge
                // links its two end points in both directions. An edge qualifies when its two
                // polygons belong to different cells, when it is hard and both polygons are
                // claimed (even by the same cell), or when it is a border edge whose single
                // polygon is claimed. An edge between a claimed and an unclaimed polygon does not
                // qualify.
                for (int j = 0; j < c.ar_Edges.Length; j++)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    int polyA = c.ar_EdgeGeometryInfos[j].polyA;
                    int polyB = c.ar_EdgeGeometryInfos[j].polyB;
                    if ((polyA > -1 && polyB > -1 && mark[polyA] != mark[polyB] && mark[polyA] > -1 && mark[polyB] > -1) // Edges between polys spanning from one voranoi cell to another OR
                     || (is_hard_edge[j] && polyA > -1 && polyB > -1 && mark[polyA] > -1 && mark[polyB] > -1)  // Hard edges near the kernel fringe that overlap with voranoi kernels on either side of it OR
                     || ((polyA > -1 && polyB < 0 && mark[polyA] > -1) || (polyB > -1 && polyA < 0 && mark[polyB] > -1)))  // Polyg Edges spanning from one voraonoi cell over the side of the model.
                    {  // If the vert is not already a node, make a brand new one
                        int cvi = c.ar_EdgeGeometryInfos[j].vertA;
                        int dvi = c.ar_EdgeGeometryInfos[j].vertB;
                        Vertex cv = (Vertex)c.ar_Vertexs[cvi];
                        Vertex dv = (Vertex)c.ar_Vertexs[dvi];
                        // Nodes are created on first sight and keyed by the Vertex object, so
                        // every edge that touches a vertex shares one CutPoint for it.
                        if (hs[cv] == null)
                        {
                            CutPoint node = new CutPoint();
                            node.vertex = cv;
                            node.adjCutPts = new ArrayList();
                            hs[cv] = node;
                        }
                        if (hs[dv] == null)
                        {
                            CutPoint node = new CutPoint();
                            node.vertex = dv;
                            node.adjCutPts = new ArrayList();
                            hs[dv] = node;
                        }
                        CutPoint cStart = (CutPoint)hs[cv];
                        CutPoint dStart = (CutPoint)hs[dv];
                        // The Contains checks keep adjacency lists free of duplicates, so
                        // adjCutPts.Count is the true number of distinct cut neighbours; the route
                        // walks below branch on that count.
                        if (!cStart.adjCutPts.Contains(dStart)) cStart.adjCutPts.Add(dStart);
                        if (!dStart.adjCutPts.Contains(cStart)) dStart.adjCutPts.Add(cStart);  // even though we iterate all edges, this edge may be seen twice, AND some vertex may have been already touched.
                    }
                }
                ArrayList nonTrivialNodes = new ArrayList();
                //Only nontrivial nodes, where the cut route may make a fork go off in another direction.  If node.Count == 2, it means the route is just following its path along the surface of the mesh
                foreach (Vertex cv in hs.Keys)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    CutPoint node = (CutPoint)hs[cv];
                    // Only junctions, meaning three or more cut neighbours, start walks here. A
                    // count of 2 is a pass-through and a count of 1 a dead end.
                    if (node.adjCutPts.Count > 2) nonTrivialNodes.Add(node);
                }
                ArrayList cutRoutes = new ArrayList();
                // Each walk starts at a junction, steps to one of its neighbours and continues
                // through pass-through nodes until it reaches a node of any other degree. Example:
                // junction J with neighbours x, y and z. Heading toward x, if x has degree 2 and
                // its other neighbour w is a junction, the route is [J, x, w].
                foreach (CutPoint node in nonTrivialNodes)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    foreach (CutPoint adj in node.adjCutPts)
                    {
                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                        bool foundDeal = true;
                        if (adj.adjCutPts.Count > 2)  // If the adjacent node has more than two edges, look for a dead end.  If it points right back to node anywhere inside its cutroutes, then don't follow this lead
                        {
                            // When adj is itself a junction, any route at adj that already
                            // contains node shows this pair has been walked from adj's side, so
                            // the direction is skipped.
                            foreach (CutRoute cr in adj.cutRoutes)
                            {
                                if (cr.cutPoints.Contains(node))
                                {
                                    foundDeal = false;
                                    break;
                                }
                            }
                        }
                        else if (adj.cutRoutes.Count > 0)  // A route already runs through this point
                        {
                            // A pass-through or dead-end neighbour that is already on a route has
                            // been covered by an earlier walk, so this direction is skipped.
                            foundDeal = false;
                        }
                        if (foundDeal)  // Otherwise - assume that both cut walls orient towards each other
                        {
                            CutRoute route = new CutRoute();
                            cutRoutes.Add(route);
                            CutPoint nextA = node;
                            CutPoint nextB = adj;
                            // The starting junction and the route are linked both ways,
                            // route.cutPoints and point.cutRoutes. Every later step keeps this
                            // two-way link in step.
                            route.cutPoints.Add(node);
                            node.cutRoutes.Add(route);
                            while (true)  // may start and end on edge (only slightly wasteful, because its during preparation of a voranoi, which strives for a smaller total number than the total number of verts anyway)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                route.cutPoints.Add(nextB);
                                nextB.cutRoutes.Add(route);  // is 'this' vert part of the route (so you should not follow it again from another node)?
                                // At a pass-through node the walk continues to the neighbour other
                                // than the one it came from. At any other degree the route ends,
                                // with that node, already added, as its last point.
                                if (nextB.adjCutPts.Count == 2)
                                {
                                    CutPoint nextC = null;
                                    foreach (CutPoint cp in nextB.adjCutPts)
                                    {
                                        if (cp != nextA)
                                        {
                                            nextC = cp;  // Extend the length of the route
                                            break;
                                        }
                                    }
                                    // The window slides one node forward: nextA becomes the node
                                    // just added and nextB the one to add next.
                                    nextA = nextB;
                                    nextB = nextC;  // may be null, in which case, the nex iteriete compltes the job of adding the last node
                                    if (nextB == null) break;
                                }
                                else break;  // As long as both iterations (the do while and the call to .add surface nodes, aren't happening in two different threads at the same time, we wouldn't have to add the final terminal node explicitly
                            }  // add
                        }
                    }
                }
                // add unconected nodes - they are probably where voronoi vertexes intersected in a straight line, leaving one deal end hanging out on the selection boundary
                foreach (Vertex cv in hs.Keys)
                {
                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                    CutPoint node = (CutPoint)hs[cv];
                    // Picks up dead ends that no junction walk reached, such as an isolated chain
                    // whose two ends both have degree 1. The walk from the first end records the
                    // route on every point, so the far end then has cutRoutes.Count 1, is skipped,
                    // and no reversed duplicate is made.
                    if (node.adjCutPts.Count == 1 && node.cutRoutes.Count == 0)
                    {
                        // Remnant Nodes
                        CutRoute route = new CutRoute();
                        cutRoutes.Add(route);
                        CutPoint nextA = node;
                        CutPoint nextB = (CutPoint)node.adjCutPts[0];
                        route.cutPoints.Add(node);
                        node.cutRoutes.Add(route);
                        while (true)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                            route.cutPoints.Add(nextB);
                            nextB.cutRoutes.Add(route);  // is 'this' vert part of the route (so you should not follow it again from another node)?
                            if (nextB.adjCutPts.Count == 2)
                            {
                                CutPoint nextC = null;
                                foreach (CutPoint cp in nextB.adjCutPts)
                                {
                                    if (cp != nextA)
                                    {
                                        nextC = cp;  // Extend the length of the route
                                        break;
                                    }
                                }
                                nextA = nextB;
                                nextB = nextC;  // may be null, in which case, the nex iteriete compltes the job of adding the last node
                                if (nextB == null) break;
                            }
                            else break;  // As long as both iterations (the do while and the call to .add surface nodes, aren't happening in two different threads at the same time, we wouldn't have to add the final terminal node explicitly
                        }  // add
                    }
                }
                // Clean up disconnected routes and remnant knecks, florets, jitters
                {
                    // Any step that changes the route set sets repeat, and the whole cleanup pass
                    // runs again until one pass changes nothing.
                    bool repeat;
                    {
                        do
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                            repeat = false;
                            // get list of nodes
                            nonTrivialNodes = new ArrayList();
                            // Memberships are rebuilt from scratch: first every point's cutRoutes
                            // is cleared, then each route is added to each of its points. Later
                            // steps thus start from a consistent two-way link even after routes
                            // have been spliced.
                            foreach (CutRoute cr in cutRoutes)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                foreach (CutPoint cp in cr.cutPoints)
                                {
                                    cp.cutRoutes.Clear();
                                }
                            }
                            foreach (CutRoute route in cutRoutes)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                foreach (CutPoint cp in route.cutPoints)
                                {
                                    if (!cp.cutRoutes.Contains(route))
                                    {
                                        cp.cutRoutes.Add(route);
                                    }
                                }
                                // nonTrivialNodes is redefined here as the set of route end
                                // points, which the alone, merge and absorb steps then go through.
                                CutPoint a = (CutPoint)route.cutPoints[0];    // The end points are always part of the set
                                CutPoint b = (CutPoint)route.cutPoints[route.cutPoints.Count - 1];  // b may be the same as a
                                if (!nonTrivialNodes.Contains(a)) nonTrivialNodes.Add(a);
                                if (!nonTrivialNodes.Contains(b)) nonTrivialNodes.Add(b);
                            }
                            // Remove redundant full loops
                            ArrayList rep = new ArrayList();
                            // A route whose first and last points are the same node is a closed
                            // loop and is removed. Example: a walk that leaves junction J and
                            // returns to J gives [J,a,b,J].
                            foreach (CutRoute route in cutRoutes)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                if (route.cutPoints.Count > 1)
                                {
                                    CutPoint a = (CutPoint)route.cutPoints[0];
                                    CutPoint b = (CutPoint)route.cutPoints[route.cutPoints.Count - 1];
                                    if (a == b)  // full circle / loop
                                    {
                                        rep.Add(route);
                                        foreach (CutPoint cp in route.cutPoints)
                                        {
                                            cp.cutRoutes.Remove(route);
                                        }
                                    }
                                }
                            }
                            if (rep.Count > 0)
                            {
                                repeat = true;
                                foreach (CutRoute route in rep)
                                {
                                    foreach (CutPoint cp in route.cutPoints)
                                    {
                                        cp.cutRoutes.Remove(route);
                                    }
                                }
                                // Removal works by mark and trim: generalFlag is set false on
                                // every route and true on the loops, and only unmarked routes are
                                // kept.
                                foreach (CutRoute route in cutRoutes)
                                {
                                    route.generalFlag = false;
                                }
                                foreach (CutRoute route in rep)
                                {
                                    route.generalFlag = true;
                                }
                                {
                                    ArrayList trimList = new ArrayList();
                                    foreach (CutRoute route in cutRoutes)
                                    {
                                        if (!route.generalFlag)
                                        {
                                            trimList.Add(route);
                                        }
                                    }
                                    cutRoutes = trimList;
                                }
                            }
                            // Find routes that start and stop on the outer edge of the seleciton cluster's outer edge/surface
                            foreach (CutPoint p in nonTrivialNodes)
                            {
                                // A node counts as alone when any of its edges has a missing
                                // polygon or an unclaimed one, meaning it sits on the outer edge
                                // of the claimed area. The result goes into generalFlag_XXX for
                                // the merge step.
                                bool isalone = false;
                                foreach (int ei in vertEdges[p.vertex.vertexIndexInArray])
                                {
                                    int avert = c.ar_EdgeGeometryInfos[ei].polyA;
                                    int bvert = c.ar_EdgeGeometryInfos[ei].polyB;
                                    if (avert < 0 || mark[avert] < 0)
                                    {
                                        isalone = true;
                                        break;
                                    }
                                    if (bvert < 0 || mark[bvert] < 0)
                                    {
                                        isalone = true;
                                        break;
                                    }
                                }
                                p.generalFlag_XXX = isalone;
                            }
                            ArrayList refreshed = new ArrayList();  // End points of short routes that were joined onto their neighbours
                            foreach (CutRoute route in cutRoutes)
                            {
                                // route.generalFlag now means "already merged away"; it is reset
                                // so every route starts out eligible.
                                route.generalFlag = false;
                            }
                            bool merged;  // Join short routes onto the routes that continue from their far end
                            // Each pass joins at most one short route and then starts over,
                            // because a join edits other routes' points and memberships. Passes
                            // repeat while a join happened.
                            do
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                merged = false;
                                foreach (CutRoute route in cutRoutes)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                    if (!route.generalFlag)
                                    {
                                        bool joined = false;
                                        CutPoint start = (CutPoint)route.cutPoints[0];
                                        CutPoint end = (CutPoint)route.cutPoints[route.cutPoints.Count - 1];
                                        Vertex startVert = start.vertex;
                                        Vertex endVert = end.vertex;
                                        // A route is short when it has fewer cut points than the
                                        // seed gap. Example: with a gap of 4, routes of 1 to 3
                                        // points are short. With hard edges at both ends the limit
                                        // becomes (int)(1.5 * 4 + 0.5) = 6.
                                        int min_route_length = voranoi_gap_size;
                                        if (hard_edges_per_vertex[startVert.vertexIndexInArray] > 0 && hard_edges_per_vertex[endVert.vertexIndexInArray] > 0)
                                        {
                                            min_route_length = (int)(1.5f * voranoi_gap_size + 0.5f);  // Routes between hard edges may be a bit longer
                                        }
                                        if (route.cutPoints.Count < min_route_length)
                                        {
                                            if (start.generalFlag_XXX && end.generalFlag_XXX) continue;  // Both ends lie on the outer edge of the selection
                                            // When exactly one end is on the outer edge, the route
                                            // is turned so that start is that end.
                                            if (end.generalFlag_XXX)
                                            {
                                                CutPoint swap = start;
                                                start = end;
                                                end = swap;
                                                startVert = start.vertex;
                                                endVert = end.vertex;
                                            }
                                            if (start.generalFlag_XXX)
                                            {
                                                // A short route from the outer edge to a hard-edge
                                                // vertex is left alone when its outer end has no
                                                // hard edge of its own.
                                                if (hard_edges_per_vertex[startVert.vertexIndexInArray] < 1 && hard_edges_per_vertex[endVert.vertexIndexInArray] > 0) continue;
                                            }
                                            else if (hard_edges_per_vertex[startVert.vertexIndexInArray] < 1 && hard_edges_per_vertex[endVert.vertexIndexInArray] > 0)
                                            {
                                                // When neither end is on the outer edge, start is
                                                // moved to the end that has hard edges, or in the
                                                // next branch to the end with more of them. The
                                                // routes leaving the other end are the ones that get
                                                // extended.
                                                CutPoint swap = start;
                                                start = end;
                                                end = swap;
                                            }
                                            else if (hard_edges_per_vertex[startVert.vertexIndexInArray] < hard_edges_per_vertex[endVert.vertexIndexInArray])
                                            {
                                                CutPoint swap = start;
                                                start = end;
                                                end = swap;
                                            }
                                            // When both ends lie on hard edges, a join is allowed
                                            // only if some string index appears in both ends'
                                            // membership lists. An end with no membership list
                                            // fails this test, so that route is skipped.
                                            if (ar_hard_edge_string_lists.Count > 0 && hard_edges_per_vertex[startVert.vertexIndexInArray] > 0 && hard_edges_per_vertex[endVert.vertexIndexInArray] > 0)
                                            {
                                                // Both ends sit on hard edges - only join when they belong to the same hard edge string
                                                bool sameString = false;
                                                if (ar_hard_edge_membership[startVert.vertexIndexInArray] != null && ar_hard_edge_membership[endVert.vertexIndexInArray] != null)
                                                {
                                                    ArrayList startStrings = ar_hard_edge_membership[startVert.vertexIndexInArray];
                                                    ArrayList endStrings = ar_hard_edge_membership[endVert.vertexIndexInArray];
                                                    foreach (int si in startStrings)
                                                    {
                                                        if (endStrings.Contains(si))
                                                        {
                                                            sameString = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (!sameString) continue;
                                            }
                                            ArrayList startPoints;  // The route's points running from start to end
                                            // startPoints reads the route from start to end. When
                                            // it must be reversed, a new list is built so the
                                            // stored route is not changed.
                                            if (route.cutPoints[0] == start)
                                            {
                                                startPoints = route.cutPoints;
                                            }
                                            else
                                            {
                                                startPoints = new ArrayList();
                                                for (int n = 0; n < route.cutPoints.Count; n++)
                                                {
                                                    startPoints.Add(route.cutPoints[route.cutPoints.Count - 1 - n]);
                                                }
                                            }
                                            // Routes that also connect start and end are removed
                                            // together with this one instead of being extended.
                                            ArrayList parallel_routes = new ArrayList();  // Other routes that also join start and end
                                            foreach (CutRoute other in start.cutRoutes)
                                            {
                                                if (other != route)
                                                {
                                                    CutPoint oa = (CutPoint)other.cutPoints[0];
                                                    CutPoint ob = (CutPoint)other.cutPoints[other.cutPoints.Count - 1];
                                                    if (oa == end || ob == end)
                                                    {
                                                        parallel_routes.Add(other);
                                                    }
                                                }
                                            }
                                            ArrayList extended_routes = new ArrayList();
                                            // Every other route at end is given this route as a
                                            // prefix. Example: route [S,x,E] and other route
                                            // [E,y,Z] become [S,x,E,y,Z]; copying otherPoints from
                                            // its second element keeps E from appearing twice.
                                            foreach (CutRoute other in end.cutRoutes)
                                            {
                                                if (other != route && !parallel_routes.Contains(other))
                                                {
                                                    ArrayList otherPoints;  // The other route's points running away from end
                                                    if (other.cutPoints[0] == end)
                                                    {
                                                        otherPoints = other.cutPoints;
                                                    }
                                                    else
                                                    {
                                                        otherPoints = new ArrayList();
                                                        for (int n = 0; n < other.cutPoints.Count; n++)
                                                        {
                                                            otherPoints.Add(other.cutPoints[other.cutPoints.Count - 1 - n]);
                                                        }
                                                    }
                                                    ArrayList joinedPoints = new ArrayList();
                                                    foreach (object jp in startPoints)
                                                    {
                                                        joinedPoints.Add(jp);
                                                    }
                                                    for (int n = 1; n < otherPoints.Count; n++)
                                                    {
                                                        joinedPoints.Add(otherPoints[n]);
                                                    }
                                                    // The other route now begins at start, so end
                                                    // becomes an interior point of it.
                                                    other.cutPoints = joinedPoints;
                                                    extended_routes.Add(other);
                                                    merged = true;
                                                    joined = true;
                                                    repeat = true;
                                                }
                                            }
                                            // This route and its parallels are removed from their
                                            // points' memberships, then the extended routes are
                                            // added to this route's points, which now lie on them.
                                            // end goes into refreshed so it can be dropped from
                                            // nonTrivialNodes.
                                            if (joined)
                                            {
                                                route.generalFlag = true;
                                                foreach (CutPoint cp in route.cutPoints)
                                                {
                                                    cp.cutRoutes.Remove(route);
                                                }
                                                foreach (CutRoute pr in parallel_routes)
                                                {
                                                    pr.generalFlag = true;
                                                    foreach (CutPoint cp in pr.cutPoints)
                                                    {
                                                        cp.cutRoutes.Remove(pr);
                                                    }
                                                }
                                                foreach (CutPoint cp in route.cutPoints)
                                                {
                                                    foreach (CutRoute er in extended_routes)
                                                    {
                                                        if (!cp.cutRoutes.Contains(er))
                                                        {
                                                            cp.cutRoutes.Add(er);
                                                        }
                                                    }
                                                }
                                                refreshed.Add(end);
                                                // Leaves the foreach over cutRoutes after one join,
                                                // because memberships have just changed; the
                                                // do-while then starts a fresh pass.
                                                break;
                                            }
                                        }
                                        if (joined) break;
                                    }
                                }
                            } while (merged);
                            // The refreshed points are dropped from nonTrivialNodes using
                            // generalFlag_XXX as a scratch mark, where true means keep. This
                            // overwrites the alone flag, which is computed again before it is next
                            // read. Routes marked during merging are trimmed here.
                            if (refreshed.Count > 0)
                            {
                                ArrayList remaining = new ArrayList();
                                foreach (CutPoint cp in nonTrivialNodes)
                                {
                                    cp.generalFlag_XXX = true;
                                }
                                foreach (CutPoint cp in refreshed)
                                {
                                    cp.generalFlag_XXX = false;
                                }
                                foreach (CutPoint cp in nonTrivialNodes)
                                {
                                    if (cp.generalFlag_XXX)
                                    {
                                        remaining.Add(cp);
                                    }
                                }
                                nonTrivialNodes = remaining;
                                ArrayList trimList = new ArrayList();
                                foreach (CutRoute route in cutRoutes)
                                {
                                    if (!route.generalFlag)
                                    {
                                        trimList.Add(route);
                                    }
                                    else
                                    {
                                        foreach (CutPoint cp in route.cutPoints)
                                        {
                                            cp.cutRoutes.Remove(route);
                                        }
                                    }
                                }
                                cutRoutes = trimList;
                            }
                            // Reset so that route.generalFlag can mark the routes dropped in the
                            // next step.
                            foreach (CutRoute route in cutRoutes)
                            {
                                route.generalFlag = false;
                            }
                            {
                                // Drop loops and duplicate routes that join the same two end points
                                bool dropped = false;
                                // Closed loops are marked again, because joining routes can
                                // produce one that starts and ends at the same node.
                                foreach (CutRoute route in cutRoutes)
                                {
                                    if (route.cutPoints.Count > 1)
                                    {
                                        CutPoint a = (CutPoint)route.cutPoints[0];
                                        CutPoint b = (CutPoint)route.cutPoints[route.cutPoints.Count - 1];
                                        if (a == b)
                                        {
                                            route.generalFlag = true;
                                            repeat = true;
                                            dropped = true;
                                        }
                                    }
                                }
                                // End points are compared for each pair of routes, in either
                                // order; of two routes with the same ends, the later one in the
                                // list is dropped. Example: [A,p,B] and [B,q,A] match because ra0
                                // == rb1 and ra1 == rb0, so the second goes. The cost grows with
                                // the square of the number of routes.
                                for (int ri = 0; ri < cutRoutes.Count; ri++)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                    CutRoute ra = (CutRoute)cutRoutes[ri];
                                    if (!ra.generalFlag)
                                    {
                                        CutPoint ra0 = (CutPoint)ra.cutPoints[0];
                                        CutPoint ra1 = (CutPoint)ra.cutPoints[ra.cutPoints.Count - 1];
                                        for (int rj = ri + 1; rj < cutRoutes.Count; rj++)
                                        {
                                            CutRoute rb = (CutRoute)cutRoutes[rj];
                                            if (!rb.generalFlag)
                                            {
                                                CutPoint rb0 = (CutPoint)rb.cutPoints[0];
                                                CutPoint rb1 = (CutPoint)rb.cutPoints[rb.cutPoints.Count - 1];
                                                if ((ra0 == rb0 && ra1 == rb1) || (ra0 == rb1 && ra1 == rb0))
                                                {
                                                    rb.generalFlag = true;
                                                    repeat = true;
                                                    dropped = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                if (dropped)
                                {
                                    ArrayList trimList = new ArrayList();
                                    foreach (CutRoute route in cutRoutes)
                                    {
                                        if (!route.generalFlag)
                                        {
                                            trimList.Add(route);
                                        }
                                        else
                                        {
                                            foreach (CutPoint cp in route.cutPoints)
                                            {
                                                cp.cutRoutes.Remove(route);
                                            }
                                        }
                                    }
                                    cutRoutes = trimList;
                                }
                                // The alone flag is computed again for the current end points,
                                // since the merge step overwrote it.
                                foreach (CutPoint p in nonTrivialNodes)
                                {
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                    bool isalone = false;
                                    foreach (int ei in vertEdges[p.vertex.vertexIndexInArray])
                                    {
                                        int polyA = c.ar_EdgeGeometryInfos[ei].polyA;
                                        int polyB = c.ar_EdgeGeometryInfos[ei].polyB;
                                        if (polyA < 0 || mark[polyA] < 0)
                                        {
                                            isalone = true;
                                            break;
                                        }
                                        if (polyB < 0 || mark[polyB] < 0)
                                        {
                                            isalone = true;
                                            break;
                                        }
                                    }
                                    p.generalFlag_XXX = isalone;
                                }
                                if (!AbstractGraphicWindow.IsSideProcessThreadCancelled)
                                {
                                    // Inner nodes that only pass from one route to another get the two routes joined into one
                                    ArrayList absorbed = new ArrayList();
                                    // A node that is not on the outer edge and ends exactly two
                                    // routes is only a bend, so its two routes become one.
                                    // Example: ra [A,p,C] and rb [C,q,B] at C give headPoints
                                    // [A,p,C] and tailPoints [C,q,B]; rb becomes [A,p,C,q,B] and
                                    // ra is removed.
                                    foreach (CutPoint cp in nonTrivialNodes)
                                    {
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                        if (!cp.generalFlag_XXX && cp.cutRoutes.Count == 2)
                                        {
                                            CutRoute ra = (CutRoute)cp.cutRoutes[0];
                                            CutRoute rb = (CutRoute)cp.cutRoutes[1];
                                            ArrayList headPoints;  // ra's points running towards cp
                                            // headPoints must end at cp, so ra is reversed into a
                                            // new list when it begins at cp.
                                            if (ra.cutPoints[0] == cp)
                                            {
                                                headPoints = new ArrayList();
                                                for (int n = 0; n < ra.cutPoints.Count; n++)
                                                {
                                                    headPoints.Add(ra.cutPoints[ra.cutPoints.Count - 1 - n]);
                                                }
                                            }
                                            else
                                            {
                                                headPoints = ra.cutPoints;
                                            }
                                            ArrayList tailPoints;  // rb's points running away from cp
                                            if (rb.cutPoints[0] == cp)
                                            {
                                                tailPoints = rb.cutPoints;
                                            }
                                            else
                                            {
                                                tailPoints = new ArrayList();
                                                for (int n = 0; n < rb.cutPoints.Count; n++)
                                                {
                                                    tailPoints.Add(rb.cutPoints[rb.cutPoints.Count - 1 - n]);
                                                }
                                            }
                                            ArrayList joinedPoints = new ArrayList();
                                            foreach (object jp in headPoints)
                                            {
                                                joinedPoints.Add(jp);
                                            }
                                            // Starting at the second element skips cp, which
                                            // already ends headPoints.
                                            for (int n = 1; n < tailPoints.Count; n++)
                                            {
                                                joinedPoints.Add(tailPoints[n]);
                                            }
                                            rb.cutPoints = joinedPoints;
                                            // ra's points move their membership over to rb, so
                                            // nodes handled later in this same loop see the joined
                                            // route.
                                            foreach (CutPoint jp in ra.cutPoints)
                                            {
                                                jp.cutRoutes.Remove(ra);
                                                if (!jp.cutRoutes.Contains(rb))
                                                {
                                                    jp.cutRoutes.Add(rb);
                                                }
                                            }
                                            absorbed.Add(ra);
                                            repeat = true;
                                        }
                                    }
                                    // Absorbed routes are removed by the same mark-and-trim
                                    // pattern; their points were already unlinked above.
                                    if (absorbed.Count > 0)
                                    {
                                        foreach (CutRoute route in cutRoutes)
                                        {
                                            route.generalFlag = false;
                                        }
                                        foreach (CutRoute route in absorbed)
                                        {
                                            route.generalFlag = true;
                                        }
                                        ArrayList trimList = new ArrayList();
                                        foreach (CutRoute route in cutRoutes)
                                        {
                                            if (!route.generalFlag)
                                            {
                                                trimList.Add(route);
                                            }
                                        }
                                        cutRoutes = trimList;
                                    }
                                }
                                foreach (CutRoute route in cutRoutes)
                                {
                                    route.generalFlag = false;
                                }
                                {
                                    // Drop routes that run between unclaimed areas or that end loose inside the claimed area
                                    bool stray = false;
                                    // A route is stray when both ends touch an unclaimed polygon;
                                    // border sides alone do not count. A route also goes when an
                                    // end that has no other route touches neither an unclaimed
                                    // polygon nor the border, so it dangles inside claimed area.
                                    // Example: end B sits where every polygon is claimed and no
                                    // other route meets it, so the route is removed.
                                    foreach (CutRoute route in cutRoutes)
                                    {
                                        if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                        if (route.cutPoints.Count > 1)
                                        {
                                            CutPoint a = (CutPoint)route.cutPoints[0];
                                            CutPoint b = (CutPoint)route.cutPoints[route.cutPoints.Count - 1];
                                            int[] aEdges = vertEdges[a.vertex.vertexIndexInArray];
                                            int[] bEdges = vertEdges[b.vertex.vertexIndexInArray];
                                            bool a_open = false;  // touches an unclaimed polygon
                                            foreach (int ei in aEdges)
                                            {
                                                int polyA = c.ar_EdgeGeometryInfos[ei].polyA;
                                                int polyB = c.ar_EdgeGeometryInfos[ei].polyB;
                                                if (polyA > -1 && mark[polyA] < 0)
                                                {
                                                    a_open = true;
                                                    break;
                                                }
                                                if (polyB > -1 && mark[polyB] < 0)
                                                {
                                                    a_open = true;
                                                    break;
                                                }
                                            }
                                            bool b_open = false;
                                            foreach (int ei in bEdges)
                                            {
                                                int polyA = c.ar_EdgeGeometryInfos[ei].polyA;
                                                int polyB = c.ar_EdgeGeometryInfos[ei].polyB;
                                                if (polyA > -1 && mark[polyA] < 0)
                                                {
                                                    b_open = true;
                                                    break;
                                                }
                                                if (polyB > -1 && mark[polyB] < 0)
                                                {
                                                    b_open = true;
                                                    break;
                                                }
                                            }
                                            // A bitwise & on two bools gives the same result as
                                            // &&; here both flags have already been computed.
                                            route.generalFlag = a_open & b_open;
                                            if (!route.generalFlag)
                                            {
                                                // This second test also counts border sides, so an
                                                // end on the mesh border is kept even when this is
                                                // its only route.
                                                if (a.cutRoutes.Count == 1 && !a_open)
                                                {
                                                    foreach (int ei in aEdges)
                                                    {
                                                        int polyA = c.ar_EdgeGeometryInfos[ei].polyA;
                                                        int polyB = c.ar_EdgeGeometryInfos[ei].polyB;
                                                        if (polyA < 0 || mark[polyA] < 0)
                                                        {
                                                            a_open = true;
                                                            break;
                                                        }
                                                        if (polyB < 0 || mark[polyB] < 0)
                                                        {
                                                            a_open = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!a_open)
                                                    {
                                                        route.generalFlag = true;
                                                    }
                                                }
                                                if (b.cutRoutes.Count == 1 && !b_open)
                                                {
                                                    foreach (int ei in bEdges)
                                                    {
                                                        int polyA = c.ar_EdgeGeometryInfos[ei].polyA;
                                                        int polyB = c.ar_EdgeGeometryInfos[ei].polyB;
                                                        if (polyA < 0 || mark[polyA] < 0)
                                                        {
                                                            b_open = true;
                                                            break;
                                                        }
                                                        if (polyB < 0 || mark[polyB] < 0)
                                                        {
                                                            b_open = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!b_open)
                                                    {
                                                        route.generalFlag = true;
                                                    }
                                                }
                                            }
                                            if (route.generalFlag)
                                            {
                                                stray = true;
                                            }
                                        }
                                    }
                                    // Removing routes can leave new bends and dead ends, so repeat
                                    // runs the whole cleanup again.
                                    if (stray)
                                    {
                                        repeat = true;
                                        ArrayList trimList = new ArrayList();
                                        foreach (CutRoute route in cutRoutes)
                                        {
                                            if (!route.generalFlag)
                                            {
                                                trimList.Add(route);
                                            }
                                            else
                                            {
                                                foreach (CutPoint cp in route.cutPoints)
                                                {
                                                    cp.cutRoutes.Remove(route);
                                                }
                                            }
                                        }
                                        cutRoutes = trimList;
                                    }
                                }
                            }
                        } while (repeat);
                        // cos 5 degrees is about 0.9962: two unit directions whose dot product is
                        // above this are less than 5 degrees apart.
                        float hi_tolerance = (float)Math.Cos(Geometry.DegreeToRadian(5.0f));  // cos(given 3D world vectors) = dot(v1,v2);
                        // Prunes routes that leave a node in nearly the same direction. At each
                        // end point, for every pair of its routes, it compares the straight
                        // directions from the point to each route's far end. If they are within 5
                        // degrees, the route whose far end is farther away is removed. One route
                        // is removed per pass, and the scan starts over until no pair is that
                        // close.
                        while (true)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                            CutRoute overrideRoute = null;
                            // overrideRoute is not reset between nodes, so a match found at a
                            // later node replaces one found at an earlier node.
                            foreach (CutPoint cp in nonTrivialNodes)
                            {
                                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                                Vector3 vctrPosCp = CutPoint.GetWorldPosition(cp);
                                foreach (CutRoute rr in cp.cutRoutes)
                                {
                                    CutPoint cp_n_a = (CutPoint)rr.cutPoints[0];
                                    CutPoint cp_n_b = (CutPoint)rr.cutPoints[rr.cutPoints.Count - 1];
                                    // The far end is taken from the route's end points only, so a
                                    // curved route is compared by its straight chord, not by its
                                    // first step.
                                    Vector3 vctrPos_Cp_Nt = CutPoint.GetWorldPosition(((cp_n_a == cp) ? cp_n_b : cp_n_a));
                                    Vector3 vctrYouAreHere_North = My3DUtil.NormalizeVector3(vctrPos_Cp_Nt - vctrPosCp);
                                    foreach (CutRoute rrr in cp.cutRoutes)
                                    {
                                        if ((rr != rrr))
                                        {
                                            CutPoint cp_o_a = (CutPoint)rrr.cutPoints[0];
                                            CutPoint cp_o_b = (CutPoint)rrr.cutPoints[rrr.cutPoints.Count - 1];
                                            Vector3 vctrPos_Cp_Ot = CutPoint.GetWorldPosition((cp_o_a == cp) ? cp_o_b : cp_o_a);
                                            Vector3 vctrYouAreHere_South = My3DUtil.NormalizeVector3(vctrPos_Cp_Ot - vctrPosCp);
                                            if (Vector3.Dot(vctrYouAreHere_North, vctrYouAreHere_South) > hi_tolerance)
                                            {
                                                // Knock off the towel
                                                float r = (vctrPos_Cp_Nt - vctrPosCp).Length();
                                                float s = (vctrPos_Cp_Ot - vctrPosCp).Length();
                                                // Example: two far ends in the same direction at
                                                // distances 3 and 5 give r = 3 and s = 5, so rrr,
                                                // the longer route, is removed.
                                                if (r > s)
                                                {
                                                    overrideRoute = rr;
                                                    break;
                                                }
                                                else
                                                {
                                                    overrideRoute = rrr;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (overrideRoute != null)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (overrideRoute == null) break;
                            CutPoint xa = (CutPoint)overrideRoute.cutPoints[0];
                            CutPoint xb = (CutPoint)overrideRoute.cutPoints[overrideRoute.cutPoints.Count - 1];
                            // The removed route's two end points are unlinked from each other and
                            // from the route, so the next scan does not find the pair again.
                            xa.adjCutPts.Remove(xb);
                            xb.adjCutPts.Remove(xa);
                            xa.cutRoutes.Remove(overrideRoute);
                            xb.cutRoutes.Remove(overrideRoute);
                            cutRoutes.Remove(overrideRoute);
                        }  // Waiting for the 'infinite' loop to complete.  New override cuts may appear after a lack of them.  
                        // Each remaining route is output as a two-point segment of its start and
                        // end; interior cut points are not emitted.
                        foreach (CutRoute route in cutRoutes)
                        {
                            if (AbstractGraphicWindow.IsSideProcessThreadCancelled) break;
                            CutPoint ca = (CutPoint)route.cutPoints[0];
                            // When the start point touches an unclaimed polygon, its vertex is
                            // attached as pa.obj; otherwise obj is left unset. The end point is
                            // handled the same way below.
                            bool willreverse = false;  // the start point touches an unclaimed polygon
                            foreach (int ei in vertEdges[ca.vertex.vertexIndexInArray])
                            {
                                int avert = c.ar_EdgeGeometryInfos[ei].polyA;
                                int bvert = c.ar_EdgeGeometryInfos[ei].polyB;
                                if (avert > -1 && mark[avert] < 0)
                                {
                                    willreverse = true;
                                    break;
                                }
                                if (bvert > -1 && mark[bvert] < 0)
                                {
                                    willreverse = true;
                                    break;
                                }
                            }
                            CubicPoint pa = new CubicPoint();
                            if (willreverse) pa.obj = ca.vertex;
                            // Positions come from CutPoint.GetWorldPosition, which puts the
                            // segment in the same space as the snap normals below.
                            pa.vPos = CutPoint.GetWorldPosition(ca);
                            // Snap normal: the vertex's average normal is moved into world space
                            // by the frame's combined transformation and normalized again, because
                            // TransformNormal with a scaled matrix changes the vector's length.
                            pa.refSnapNormal = new ReferenceVector3(My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(ca.vertex, false), c.frame.CombinedTransformationMatrix)));
                            CutPoint cbn = (CutPoint)route.cutPoints[route.cutPoints.Count - 1];
                            bool ncantreverse = false;  // the end point touches an unclaimed polygon
                            foreach (int ei in vertEdges[cbn.vertex.vertexIndexInArray])
                            {
                                int avert = c.ar_EdgeGeometryInfos[ei].polyA;
                                int bvert = c.ar_EdgeGeometryInfos[ei].polyB;
                                if (avert > -1 && mark[avert] < 0)
                                {
                                    ncantreverse = true;
                                    break;
                                }
                                if (bvert > -1 && mark[bvert] < 0)
                                {
                                    ncantreverse = true;
                                    break;
                                }
                            }
                            CubicPoint cb = new CubicPoint();
                            if (ncantreverse) cb.obj = cbn.vertex;
                            cb.vPos = CutPoint.GetWorldPosition(cbn);
                            cb.refSnapNormal = new ReferenceVector3(My3DUtil.NormalizeVector3(Vector3.TransformNormal(BaseVertex.GetAverageNormal(cbn.vertex, false), c.frame.CombinedTransformationMatrix)));
                            // ar_cps gains one ArrayList per route holding [start, end], in
                            // cutRoutes order. A graph whose cleanup leaves no routes adds
                            // nothing.
                            ArrayList segmentPoints = new ArrayList();
                            ar_cps.Add(segmentPoints);
                            segmentPoints.Add(pa);
                            segmentPoints.Add(cb);
                        }
                    }
                }
            }
        }
    }
}
