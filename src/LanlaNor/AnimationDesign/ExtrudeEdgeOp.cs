/*
 * Builds an extrusion strip along an ordered chain of mesh edges. It adds a duplicate vertex for
 * each chain vertex, an extruded edge parallel to each chain edge, a bridge edge joining each
 * vertex to its duplicate, and a quad between each chain edge and its extruded edge. The public
 * entry point first orders the chain's vertices with GetOrderedVerticesFromOrderedEdges, then
 * builds vertices, edges and quads in that order. It then links edges to the new quads, sets up
 * per-vertex attaching and smooth groups with the private overload, and derives crease weights for
 * the bridge edges. All four output lists are index-aligned with the ordered vertex list.
 */
using System;

using Matrix = SlimDX.Matrix;
using Vector2 = SlimDX.Vector2;
using Vector3 = SlimDX.Vector3;
using Vector4 = SlimDX.Vector4;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp : BaseExtrudeOp
    {
        /// <summary>
        /// Returns the chain's vertices in walk order: n+1 vertices for an open chain of n edges, n
        /// for a closed one. Each edge contributes the vertex it shares with the previous edge, and
        /// the first edge contributes the end it does not share with the next edge. For example,
        /// edges (p,q) and (r,q), open, give p, then q, then r. The edges must already be ordered
        /// so that neighbours share a vertex; an empty list returns an empty list.
        /// </summary>
        public static ArrayList GetOrderedVerticesFromOrderedEdges(ArrayList initialEdges, bool closed)
        {
            ArrayList initialVertices = new ArrayList();

            // A single edge has no neighbour from which to tell its ends apart, so both ends are
            // returned in stored order, whatever the closed flag says.
            if (initialEdges.Count == 1)
            {
                Edge e = (Edge)initialEdges[0];
                initialVertices.Add(e.GetVertA());
                initialVertices.Add(e.GetVertB());
            }
            else
            {
                // Edge direction is not assumed: each edge may store the shared vertex as either A
                // or B, so every test checks both ends of the neighbour.
                for (int i = 0; i < initialEdges.Count; i++)
                {
                    Edge prevE = (i > 0) ? (Edge)initialEdges[i - 1] : null;
                    Edge e = (Edge)initialEdges[i];
                    Edge nextE = (i < initialEdges.Count - 1) ? (Edge)initialEdges[i + 1] : null;

                    // For the first edge, nextE is never null here, because the Count of 1 case
                    // was handled above.
                    if (prevE == null)
                    {
                        if ((e.GetVertA() != nextE.GetVertA()) && (e.GetVertA() != nextE.GetVertB()))
                        {
                            initialVertices.Add(e.GetVertA());
                        }
                        else
                        {
                            initialVertices.Add(e.GetVertB());
                        }
                    }
                    else
                    {
                        // From the second edge on, the vertex shared with the previous edge is
                        // added, so each interior vertex is emitted exactly once.
                        if ((e.GetVertA() == prevE.GetVertA()) || (e.GetVertA() == prevE.GetVertB()))
                        {
                            initialVertices.Add(e.GetVertA());
                        }
                        else
                        {
                            initialVertices.Add(e.GetVertB());
                        }
                    }

                    // Only an open chain gets its far end added. In a closed chain, that end is
                    // the first vertex again, and adding it would duplicate it.
                    if (i == (initialEdges.Count - 1))
                    {
                        if (!closed)
                        {
                            if ((e.GetVertA() != prevE.GetVertA()) && (e.GetVertA() != prevE.GetVertB()))
                            {
                                initialVertices.Add(e.GetVertA());
                            }
                            else
                            {
                                initialVertices.Add(e.GetVertB());
                            }
                        }
                    }
                }
            }

            return initialVertices;
        }

        /// <summary>
        /// Extrudes an ordered edge chain in place and returns the new geometry. initialVertices
        /// and extrudedVertices are parallel, and bridgeEdges[i] joins initialVertices[i] to
        /// extrudedVertices[i]. extrudedEdges[i] lies opposite the i-th chain edge. With
        /// seperateExtrusion, the chain is first duplicated, and the strip hangs off the copy
        /// rather than the original edges. Duplicate vertices are placed at their source positions,
        /// so the strip starts with zero width.
        /// </summary>
        public static void ConstructEdgeExtrude_Static(bool seperateExtrusion, ArrayList edges, bool closed, bool combineSmoothGroup, 
                out ArrayList extrudedVertices, out ArrayList initialVertices, out ArrayList extrudedEdges,
                out ArrayList bridgeEdges)
        {
            bridgeEdges = new ArrayList();
            extrudedVertices = new ArrayList();
            initialVertices = new ArrayList();
            extrudedEdges = new ArrayList();

            // The ArrayList == operator compares references here. A list holding the same edge
            // twice returns early, with all four outputs empty and nothing allocated.
            if ((edges.Count == 2) && (edges[0] == edges[1]))
            {
                Edge e1 = (Edge)edges[0];
                Edge e2 = (Edge)edges[1];

                if (e1.GetVertA() == e2.GetVertA() || e1.GetVertA() == e2.GetVertB())
                {
                    if (e1.GetVertB() == e2.GetVertA() || e1.GetVertB() == e2.GetVertB())
                    {
                        return;
                    }
                }
            }

            // Every new element is added to the component that owns the first edge, so the whole
            // chain is expected to belong to one component.
            Component component = ((Edge)edges[0]).component;

            // The counts are sized for an open chain. For 3 edges, that is 4 vertices, 7 edges (3
            // extruded plus 4 bridge) and 3 quads; with seperateExtrusion, 8 vertices and 10
            // edges. A closed chain uses one vertex and one bridge edge fewer.
            int numVertices = edges.Count + 1;
            int numEdges = (edges.Count * 2) + 1;
            int numPolys = edges.Count;

            if (seperateExtrusion)
            {
                numVertices += edges.Count + 1;
                numEdges += edges.Count;
            }

            component.AllocateNewGeometryInMemory(numVertices, numEdges, numPolys);

            // Without separate extrusion, newEdges aliases the caller's list, and the strip is
            // built directly on the original edges. The branch below swaps in a fresh list, so the
            // caller's list is never appended to.
            ArrayList newEdges = edges;

            if (seperateExtrusion)
            {
                newEdges = new ArrayList();
                // The copy is built from the ordered vertices, so copied vertex i and i+1 bound
                // copied edge i, matching the original chain's order.
                ArrayList orderedVertices = GetOrderedVerticesFromOrderedEdges(edges, closed);
                ArrayList extrudedVerticesTemp = new ArrayList();

                foreach (Vertex origV in orderedVertices)
                {
                    Vertex newV = new Vertex(component);

                    component.AddVertexIntoArray(newV);

                    // The position and the three symmetry flags are copied so that the duplicate
                    // sits on, and mirrors like, its source vertex.
                    newV.component.ar_VertexGeometryInfos[newV.vertexIndexInArray].vPos_XXX = origV.component.ar_VertexGeometryInfos[origV.vertexIndexInArray].vPos_XXX;
                    extrudedVerticesTemp.Add(newV);

                    newV.component.ar_VertexSymmetryInfos[newV.vertexIndexInArray].symmetryNone = origV.component.ar_VertexSymmetryInfos[origV.vertexIndexInArray].symmetryNone;
                    newV.component.ar_VertexSymmetryInfos[newV.vertexIndexInArray].symmetryCenter = origV.component.ar_VertexSymmetryInfos[origV.vertexIndexInArray].symmetryCenter;
                    newV.component.ar_VertexSymmetryInfos[newV.vertexIndexInArray].symmetryPositive = origV.component.ar_VertexSymmetryInfos[origV.vertexIndexInArray].symmetryPositive;
                }

                for (int i = 0; i < edges.Count; i++)
                {
                    Edge newEdge = new Edge(component);

                    component.AddEdgeIntoArray(newEdge);

                    // Crease values are copied only when automatic subdivision creasing is on;
                    // otherwise the new edge keeps whatever the allocator gave it.
                    if (component.modelDesigner.AutoSubdCreaseEnabled)
                    {
                        Edge origEdge = (Edge)edges[i];
                        component.ar_EdgeSubdCreaseValues[newEdge.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[origEdge.edgeIndexInArray].creaseWeight;
                        component.ar_EdgeSubdCreaseValues[newEdge.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[origEdge.edgeIndexInArray].autCreaseWeightSet;
                    }

                    // In a closed chain, the last copied edge wraps back to copied vertex 0, since
                    // the ordered list has no repeated end vertex.
                    if ((i == (edges.Count - 1)) & closed) // handle closed contours
                    {
                        newEdge.SetVertA((Vertex)extrudedVerticesTemp[i]);
                        newEdge.SetVertB((Vertex)extrudedVerticesTemp[0]);
                    }
                    else
                    {
                        newEdge.SetVertA((Vertex)extrudedVerticesTemp[i]);
                        newEdge.SetVertB((Vertex)extrudedVerticesTemp[i + 1]);
                    }

                    newEdges.Add(newEdge);

                    newEdge.GetVertA().AddEdge(newEdge);
                    newEdge.GetVertB().AddEdge(newEdge);
                }
            }

            // Create polys list
            ArrayList initialPolys = new ArrayList();

            for (int i = 0; i < edges.Count; i++)
            {
                Edge e = (Edge)(edges[i]);
                // Each chain edge should border one face. Its A-side face is preferred, and that
                // face later supplies the smoothing flags, material, winding and attaching groups
                // for the quad built on the edge. With separate extrusion, these still come from
                // the original edges.
                Polygon p = (e.GetPolyA() != null) ? e.GetPolyA() : e.GetPolyB();
                initialPolys.Add(p);
            }

            // The ordering is recomputed from newEdges, so in separate mode the strip's base is
            // the copied chain, not the original vertices.
            initialVertices = GetOrderedVerticesFromOrderedEdges(newEdges, closed);

            foreach (Vertex origV in initialVertices)
            {
                Vertex newV = new Vertex(component);

                component.AddVertexIntoArray(newV);

                newV.component.ar_VertexGeometryInfos[newV.vertexIndexInArray].vPos_XXX = origV.component.ar_VertexGeometryInfos[origV.vertexIndexInArray].vPos_XXX;
                extrudedVertices.Add(newV);

                newV.component.ar_VertexSymmetryInfos[newV.vertexIndexInArray].symmetryNone = origV.component.ar_VertexSymmetryInfos[origV.vertexIndexInArray].symmetryNone;
                newV.component.ar_VertexSymmetryInfos[newV.vertexIndexInArray].symmetryCenter = origV.component.ar_VertexSymmetryInfos[origV.vertexIndexInArray].symmetryCenter;
                newV.component.ar_VertexSymmetryInfos[newV.vertexIndexInArray].symmetryPositive = origV.component.ar_VertexSymmetryInfos[origV.vertexIndexInArray].symmetryPositive;
            }

            // Extruded edges mirror the base chain one-for-one, in the same order and with the
            // same closed wrap, so extrudedEdges[i] faces newEdges[i].
            for (int i = 0; i < newEdges.Count; i++)
            {
                Edge newEdge = new Edge(component);

                component.AddEdgeIntoArray(newEdge);

                if (component.modelDesigner.AutoSubdCreaseEnabled)
                {
                    Edge origEdge = (Edge)newEdges[i];
                    component.ar_EdgeSubdCreaseValues[newEdge.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[origEdge.edgeIndexInArray].creaseWeight;
                    component.ar_EdgeSubdCreaseValues[newEdge.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[origEdge.edgeIndexInArray].autCreaseWeightSet;
                }

                if ((i == (newEdges.Count - 1)) & closed) // handle closed contours
                {
                    newEdge.SetVertA((Vertex)extrudedVertices[i]);
                    newEdge.SetVertB((Vertex)extrudedVertices[0]);
                }
                else
                {
                    newEdge.SetVertA((Vertex)extrudedVertices[i]);
                    newEdge.SetVertB((Vertex)extrudedVertices[i + 1]);
                }

                extrudedEdges.Add(newEdge);

                newEdge.GetVertA().AddEdge(newEdge);
                newEdge.GetVertB().AddEdge(newEdge);
            }

            // Create bridge edges
            for (int i = 0; i < extrudedVertices.Count; i++)
            {
                // There is one bridge edge per vertex: n+1 for an open chain and n for a closed
                // one.
                Edge bridgeEdge = new Edge(component);

                component.AddEdgeIntoArray(bridgeEdge);

                bridgeEdge.SetVertA((Vertex)initialVertices[i]);
                bridgeEdge.SetVertB((Vertex)extrudedVertices[i]);

                bridgeEdges.Add(bridgeEdge);

                bridgeEdge.GetVertA().AddEdge(bridgeEdge);
                bridgeEdge.GetVertB().AddEdge(bridgeEdge);
            }

            ArrayList newPolys = new ArrayList();

            // Create new polys
            for (int i = 0; i < newEdges.Count; i++)
            {
                // The quad's vertex order is base i, base i+1, extruded i+1, extruded i. Its edges
                // are the base edge, the next bridge, the extruded edge and this bridge, going
                // around the same loop.
                Polygon poly = new Polygon(component);

                component.AddPolyIntoArray(poly);

                newPolys.Add(poly);

                poly.AddVertex((Vertex)initialVertices[i]);

                // Wrapping to index 0 happens only on the last quad of a closed chain, where
                // initialVertices.Count equals the number of edges.
                if (i + 1 < initialVertices.Count)
                {
                    poly.AddVertex((Vertex)initialVertices[i + 1]);
                    poly.AddVertex((Vertex)extrudedVertices[i + 1]);
                }
                else
                {
                    poly.AddVertex((Vertex)initialVertices[0]);
                    poly.AddVertex((Vertex)extrudedVertices[0]);
                }

                poly.AddVertex((Vertex)extrudedVertices[i]);

                BaseVertex[] polyVertices = poly.GetVertexArray();
                // The vertex array is read back and set again so that the polygon's stored vertex
                // list matches the order just added.
                poly.SetPolygonVertices(polyVertices);

                poly.AddEdge((Edge)newEdges[i]);

                // This uses the same wrap rule as the vertices. Bridge i+1 is missing only on a
                // closed chain's last quad, whose far side is bridge 0.
                if (i + 1 < bridgeEdges.Count)
                {
                    poly.AddEdge((Edge)bridgeEdges[i + 1]);
                }
                else
                {
                    poly.AddEdge((Edge)bridgeEdges[0]);
                }
                poly.AddEdge((Edge)extrudedEdges[i]);
                poly.AddEdge((Edge)bridgeEdges[i]);

                // Assign poly smooth group flags

                Polygon initialPoly = (Polygon)initialPolys[i];

                // Smoothing flags are merged only when the strip is attached to the original
                // faces; a separate extrusion keeps the new quads' own flags.
                if (combineSmoothGroup && (!seperateExtrusion))
                {
                    // Enable smoothing in face created between the extruded faces and the initial faces
                    poly.smoothFlags = (poly.smoothFlags | initialPoly.smoothFlags);
                }

                // Assign skin material
                poly.skinMaterial = initialPoly.skinMaterial;

                // The quad traverses the base edge from base i to base i+1. Adjacent faces with
                // consistent winding traverse their shared edge in opposite directions. If the
                // original face walks its matching side in that same direction, the quad is
                // flipped to agree with it.
                if (!seperateExtrusion)
                {
                    // Flip normal if needed
                    bool flip = false;

                    Edge initialEdge = (Edge)newEdges[i];
                    Polygon initialPolyTemp = (Polygon)initialPolys[i];
                    Vertex initialVertex1 = (Vertex)initialVertices[i];
                    // The modulo wraps the second vertex to index 0 for a closed chain's last
                    // edge.
                    Vertex initialVertex2 = (Vertex)initialVertices[(i + 1) % initialVertices.Count];

                    BaseVertex[] initialPolyVertices = initialPolyTemp.GetVertexArray();

                    for (int j = 0; j < initialPolyVertices.Length; j++)
                    {
                        Vertex pv1 = (Vertex)initialPolyVertices[j];
                        Vertex pv2 = (Vertex)initialPolyVertices[(j + 1) % initialPolyVertices.Length];

                        // Only the side made of exactly these two vertices counts. The loop stops
                        // at it whichever direction it runs, and flips only when the direction
                        // matches the quad's.
                        if ((pv1 == initialVertex1 && pv2 == initialVertex2) || (pv1 == initialVertex2 && pv2 == initialVertex1))
                        {
                            if (pv1 == initialVertex1 && pv2 == initialVertex2)
                            {
                                flip = true;
                            }
                            break;
                        }
                    }

                    if (flip)
                    {
                        ArrayList tempPolyArray = new ArrayList();
                        tempPolyArray.Add(poly);
                        Util.FlipPolygons(component, tempPolyArray);
                    }
                }
            }

            // Associate new edges with new face(s)
            for (int i = 0; i < newEdges.Count; i++)
            {
                Edge origEdge = (Edge)newEdges[i];
                Edge extrudedEdge = (Edge)extrudedEdges[i];
                Polygon newPoly = (Polygon)newPolys[i];

                // The original edge's free slot receives the new quad. If A is already taken by
                // the original face, the quad goes into B.
                if (origEdge.GetPolyA() == null)
                {
                    origEdge.SetPolyA(newPoly);
                }
                else
                {
                    origEdge.SetPolyB(newPoly);
                }

                // The extruded edge is a border of the strip, so its only face is the new quad.
                extrudedEdge.SetPolyA(newPoly);
            }

            // Associate bridge edges with perpindicular faces
            for (int i = 0; i < bridgeEdges.Count; i++)
            {
                Polygon polyA = null;
                Polygon polyInitialA = null;

                // Bridge i sits between quad i-1 (polyA) and quad i (polyB). In an open chain, the
                // first bridge has no polyA and the last has no polyB. In a closed chain, bridge 0
                // takes the last quad as polyA, so every bridge has two faces.
                if (i == 0)
                {
                    if (closed)
                    {
                        polyA = (Polygon)newPolys[(newPolys.Count - 1)];
                        if (!seperateExtrusion)
                        {
                            polyInitialA = (Polygon)initialPolys[initialPolys.Count - 1];
                        }
                    }
                }
                else
                {
                    polyA = (Polygon)newPolys[i - 1];
                    if (!seperateExtrusion)
                    {
                        polyInitialA = (Polygon)initialPolys[i - 1];
                    }
                }

                Polygon polyB = null;
                Polygon polyInitialB = null;

                if (i == (bridgeEdges.Count - 1))
                {
                    if (closed)
                    {
                        polyB = (Polygon)newPolys[i];
                        if (!seperateExtrusion)
                        {
                            polyInitialB = (Polygon)initialPolys[i];
                        }
                    }
                }
                else
                {
                    polyB = (Polygon)newPolys[i];
                    if (!seperateExtrusion)
                    {
                        polyInitialB = (Polygon)initialPolys[i];
                    }
                }

                Edge edge = (Edge)bridgeEdges[i];
                if (polyA != null)
                {
                    edge.SetPolyA(polyA);
                }
                if (polyB != null)
                {
                    edge.SetPolyB(polyB);
                }

                // Associate bridge edges with vertex attaching groups
                Vertex v1 = (Vertex)initialVertices[i];
                Vertex v2 = (Vertex)extrudedVertices[i];

                // The vertex's attaching-group poly lists are filled from its smooth group before
                // they are searched below.
                v1.FillAttachingGroupPolyArrayListFromSmoothGroup();
                v2.FillAttachingGroupPolyArrayListFromSmoothGroup();

                // This is set when both adjacent original faces sit in one attaching group of v1.
                // It then decides whether v2 receives one group or two.
                bool sameAttachingGroup = false;

                // The original vertex's groups are searched in order, group 0 first and then the
                // extended groups. Each new quad joins the group that already holds the original
                // face it was built from. count is shared across groups, so the search ends once
                // both faces are placed, or once both are found in the same group.
                if (!seperateExtrusion)
                {
                    int count = 0;

                    // The extended array is indexed from 0, so group j for j of 1 or more is
                    // attachingGroupsExtended[j - 1].
                    for (int j = 0; j < v1.component.ar_VertexAttachingGroupInfos[v1.vertexIndexInArray].numAttachingGroups; j++)
                    {
                        bool found = false;

                        if (j == 0)
                        {
                            v1.FillAttachingGroupPolyArrayListFromSmoothGroup();
                            if (ConstructEdgeExtrude_Static(
                                    ref v1.component.ar_VertexAttachingGroupInfos[v1.vertexIndexInArray].attachingGroup0,
                                    ref sameAttachingGroup,
                                    ref count,
                                    polyInitialB,
                                    polyB,
                                    polyInitialA,
                                    polyA))
                            {
                                found = true;
                            }
                        }
                        else
                        {
                            if (ConstructEdgeExtrude_Static(
                                    ref v1.component.ar_VertexAttachingGroupInfos[v1.vertexIndexInArray].attachingGroupsExtended[j - 1],
                                          ref sameAttachingGroup,
                                    ref count,
                                    polyInitialB,
                                    polyB,
                                    polyInitialA,
                                    polyA))
                            {
                                found = true;
                            }
                        }

                        if (found)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // Create new attaching gr
                    ArrayList attachingGroups = new ArrayList();
                    // A separate extrusion shares no faces with the old mesh. The base copy vertex
                    // therefore gets a fresh group holding just its one or two adjacent quads.
                    VertexAttachingGroup vag = new VertexAttachingGroup();

                    if (polyA != null)
                    {
                        vag.AddPoly(polyA);
                    }

                    if (polyB != null)
                    {
                        vag.AddPoly(polyB);
                    }

                    attachingGroups.Add(vag);

                    v1.AddAttachingGroups(attachingGroups);
                }

                // Update smooth groups
                v1.AssignSmoothGroupNew(v1.GetAllPolysFromEdges());
                v1.AssignAttachingSmoothGroup();

                // Create attaching grooup for new vertex
                ArrayList attachingGroups2 = new ArrayList();

                // If the original faces shared a group, or the strip is separate, the duplicate
                // vertex gets one group holding both quads. Otherwise each quad gets its own
                // group, keeping the split the base vertex has.
                if (sameAttachingGroup || seperateExtrusion)
                {
                    VertexAttachingGroup vag2 = new VertexAttachingGroup();

                    if (polyA != null)
                    {
                        vag2.AddPoly(polyA);
                    }

                    if (polyB != null)
                    {
                        vag2.AddPoly(polyB);
                    }

                    attachingGroups2.Add(vag2);
                }
                else
                {
                    if (polyA != null)
                    {
                        VertexAttachingGroup vag2 = new VertexAttachingGroup();
                        vag2.AddPoly(polyA);
                        attachingGroups2.Add(vag2);
                    }
                    if (polyB != null)
                    {
                        VertexAttachingGroup vag2 = new VertexAttachingGroup();
                        vag2.AddPoly(polyB);
                        attachingGroups2.Add(vag2);
                    }
                }

                v2.AddAttachingGroups(attachingGroups2);

                // Group 0 of the duplicate vertex has its u and v fields set to those of the base
                // vertex plus 2.0.
                component.ar_VertexAttachingGroupInfos[v2.vertexIndexInArray].attachingGroup0.u
                    = component.ar_VertexAttachingGroupInfos[v1.vertexIndexInArray].attachingGroup0.u + 2.0f;
                component.ar_VertexAttachingGroupInfos[v2.vertexIndexInArray].attachingGroup0.v
                    = component.ar_VertexAttachingGroupInfos[v1.vertexIndexInArray].attachingGroup0.v + 2.0f;

                // Update smooth groups
                v2.AssignSmoothGroupNew(v2.GetAllPolysFromEdges());
                v2.AssignAttachingSmoothGroup();
            }

            // Each bridge edge's crease weight is derived from its neighbours. The preferred
            // source is the edge that Util.GetOppositeEge returns at each end; only creased ones
            // are used, averaged if both ends supply one. Failing that, the nonzero creases of all
            // other edges at both ends are averaged.
            if (component.modelDesigner.AutoSubdCreaseEnabled)
            {
                foreach (Edge e in bridgeEdges)
                {
                    float creaseWeight = 0.0f;
                    Edge e2a = null, e2b = null;

                    for (int i = 0; i < 2; i++)
                    {
                        Vertex v = (i == 0) ? e.GetVertA() : e.GetVertB();

                        Edge eOpposite = Util.GetOppositeEge(e, v);

                        if (eOpposite != null && eOpposite.component.ar_EdgeSubdCreaseValues[eOpposite.edgeIndexInArray].creaseWeight != 0.0f)
                        {
                            if (i == 0)
                            {
                                e2a = eOpposite;
                            }
                            else
                            {
                                e2b = eOpposite;
                            }
                        }
                    }

                    // For example, opposite creases of 1.0 and 0.5 give 0.75, and only 1.0 at one
                    // end gives 1.0.
                    if (e2a != null || e2b != null)
                    {
                        if (e2a != null && e2b != null)
                        {
                            creaseWeight = 0.5f * (e2a.component.ar_EdgeSubdCreaseValues[e2a.edgeIndexInArray].creaseWeight + e2b.component.ar_EdgeSubdCreaseValues[e2b.edgeIndexInArray].creaseWeight);
                        }
                        else if (e2a != null)
                        {
                            creaseWeight = e2a.component.ar_EdgeSubdCreaseValues[e2a.edgeIndexInArray].creaseWeight;
                        }
                        else
                        {
                            creaseWeight = e2b.component.ar_EdgeSubdCreaseValues[e2b.edgeIndexInArray].creaseWeight;
                        }
                    }
                    else
                    {
                        // edgeCountA and edgeCountB count creased edges at the A and B ends
                        // separately, so the rule below can tell whether either end has exactly
                        // one.
                        int edgeCount = 0;
                        int edgeCountA = 0;
                        int edgeCountB = 0;
                        bool haveZeroCrease = false;

                        for (int i = 0; i < 2; i++)
                        {
                            foreach (Edge eOpposite in Util.GetEdgeArray((i == 0) ? e.GetVertA() : e.GetVertB()))
                            {
                                if (eOpposite != e)
                                {
                                    if (eOpposite.component.ar_EdgeSubdCreaseValues[eOpposite.edgeIndexInArray].creaseWeight == 0.0f)
                                    {
                                        haveZeroCrease = true;
                                    }
                                    else
                                    {
                                        creaseWeight += eOpposite.component.ar_EdgeSubdCreaseValues[eOpposite.edgeIndexInArray].creaseWeight;
                                        edgeCount++;
                                        if (i == 0)
                                        {
                                            edgeCountA++;
                                        }
                                        else
                                        {
                                            edgeCountB++;
                                        }
                                    }
                                }
                            }
                        }

                        // The average is used if no uncreased neighbour was seen, or if either end
                        // has exactly one creased edge. For example, creases 1.0 at A and 0.5 and
                        // 0.5 at B, plus an uncreased edge, give (1.0 + 0.5 + 0.5) / 3 ≈ 0.67
                        // because A has one. With two creased edges at each end and an uncreased
                        // one, the result is 0.
                        if (!haveZeroCrease || edgeCountA == 1 || edgeCountB == 1)
                        {
                            creaseWeight /= (float)edgeCount;
                        }
                        else
                        {
                            creaseWeight = 0.0f;
                        }
                    }

                    // The autCreaseWeightSet flag is cleared on every bridge edge, whichever rule
                    // produced its weight.
                    e.component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight = creaseWeight;
                    e.component.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet = false;
                }
            }

            // Hardening covers the base edges, which are the original ones unless the chain was
            // copied, plus the bridge edges. Extruded edges are not included.
            ArrayList allNewEdges = new ArrayList();

            foreach (Edge e in newEdges)
            {
                allNewEdges.Add(e);
            }

            foreach (Edge e in bridgeEdges)
            {
                allNewEdges.Add(e);
            }

            // Harden edges
            BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(allNewEdges, 0.0f);
        }

        /// <summary>
        /// Tries to place the two new quads beside one bridge edge into the attaching group vag. It
        /// checks which of the original faces, pCurrentInitial and pPrevInitial, the group already
        /// holds. Each match adds the matching new quad and bumps the shared count. It returns true
        /// when one group holds both faces, which also sets sameAttachingGroup, or when count
        /// reaches 2 across successive groups. Either result ends the caller's search.
        /// </summary>
        private static bool ConstructEdgeExtrude_Static(
            ref VertexAttachingGroup vag,
            ref bool sameAttachingGroup,
            ref int count,
            Polygon pCurrentInitial,
            Polygon pCurrent,
            Polygon pPrevInitial,
            Polygon pPrev)
        {
            // The current face is checked first. If the same group also holds the previous face,
            // both quads land together and the search stops at once.
            if (vag.ContainsPoly(pCurrentInitial))
            {
                vag.AddPoly(pCurrent);
                count++;

                if (vag.ContainsPoly(pPrevInitial))
                {
                    vag.AddPoly(pPrev);
                    sameAttachingGroup = true;

                    return true;
                }
            }
            else if (vag.ContainsPoly(pPrevInitial))
            {
                vag.AddPoly(pPrev);
                count++;
            }

            // count carries over between calls, so one match in an earlier group plus one here
            // also reaches 2 and ends the search.
            if (count == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Forwards to Util.ComputeBorderEdgeNormals with the same arguments and returns its face
        /// and edge normals unchanged.
        /// </summary>
        public static void ComputeBorderEdgeNormals(
            Component c,
            Edge e,
            Polygon p,
            out Vector3 faceNormal,
            out Vector3 edgeNormal)
        {
            Util.ComputeBorderEdgeNormals(c, e, p, out faceNormal, out edgeNormal);
        }
    }
}
