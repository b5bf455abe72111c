/*
 * Splits a set of polygons of a component into smaller polygons and can then pull the resulting
 * vertices toward their neighbours. It first estimates how much geometry the split will add and
 * reserves that much on the component. It then gathers the selection's vertices, edges and
 * neighbouring polygons and averages a center position and texture coordinate per polygon. Next it
 * inserts a vertex on every selected edge, can subdivide the neighbouring polygons too, splits
 * each selected polygon around its center and, when asked, applies a two-pass offset per vertex.
 * Last it rewrites smoothing groups, optimizes triangle faces on convex results, resets symmetry
 * data and clears scratch links and flags before returning the new polygons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using SlimDX;
using System.Xml.Serialization;

using System.Collections;
namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns the polygons made by splitting every Polygon in polys. The out list starts empty
        /// and gets vertices only when smoothingSurroundingPolys is true: each vertex inserted on a
        /// surrounding edge, then the center vertex made for each surrounding adjacent polygon.
        /// smoothing selects the vertex offset pass, and it is also handed to SubDividePolygon.
        /// </summary>
        public static ArrayList SubDividePolygons_SingleThread(Component component, ArrayList polys, bool smoothing, bool smoothingSurroundingPolys, out ArrayList smoothingSurroundingPolyVerts)
        {

            // The out parameter is assigned first so that it holds an empty list even when no
            // surrounding polygons are processed.
            smoothingSurroundingPolyVerts = new ArrayList();

            // Running totals for the capacity estimate. Each is doubled below and then passed to
            // AllocateNewGeometryInMemory.
            int varSubdEdges = 0;
            int varSubdPolys = 0;
            int varSubdVerts = 0;

            // Equal counts are taken to mean the whole component is selected, so every polygon and
            // every edge is counted without checking flags. Only the counts are compared, not
            // which polygons polys holds. A polygon with n edges adds one polygon, n+1 edges and
            // n+1 vertices, and each edge adds one polygon and two vertices. Example: 6 quads and
            // 12 edges give 18 polygons, 30 edges and 54 vertices, which become 36, 60 and 108
            // after doubling.
            if (polys.Count == component.ar_Polys.Length)
            {
                foreach (Polygon poly in component.ar_Polys)
                {
                    int numEdges = component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX;
                    varSubdPolys++;
                    varSubdEdges += numEdges + 1;
                    varSubdVerts += numEdges + 1;
                }
                foreach (Edge edge in component.ar_Edges)
                {
                    varSubdPolys++;
                    varSubdVerts += 2;
                }
            }
            else
            {
                // Polygon flags are cleared first, because the calls in the next loop come before
                // the test that reads these flags to decide which polygons enter the estimate.
                foreach (Polygon poly in component.ar_Polys)
                {
                    poly.generalFlag = false;
                }
                foreach (Polygon poly in component.ar_Polys)
                {
                    for (int jj = 0; jj < component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX; jj++)
                    {
                        int vertexId;
                        // A polygon keeps its first four vertex ids in vertex0 to vertex3 and the
                        // rest in vertexsExtended from index jj-4. For example, jj = 5 reads
                        // vertexsExtended[1].
                        switch (jj)
                        {
                            case 0:
                                vertexId = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0;
                                break;
                            case 1:
                                vertexId = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1;
                                break;
                            case 2:
                                vertexId = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2;
                                break;
                            case 3:
                                vertexId = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3;
                                break;
                            default:
                                vertexId = component.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[jj - 4];
                                break;
                        }
                        BaseVertex.SetAllPolysGeneralFlagFromSmoothGroups(component.ar_Vertexs[vertexId]);
                    }
                }
                // Edge flags are cleared so that only edges of polygons flagged after the
                // smooth-group pass are marked in the loop below.
                foreach (Edge baseEdge in component.ar_Edges)
                {
                    Edge edge = (Edge)baseEdge;
                    edge.generalFlag = false;
                }
                // Each flagged polygon is counted with the same per-polygon amounts as in the
                // full-selection case, and each of its edges is marked. An edge shared by two
                // flagged polygons is marked twice but counted once in the next loop.
                foreach (Polygon poly in component.ar_Polys)
                {
                    if (poly.generalFlag)
                    {
                        int numEdges = component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX;
                        varSubdPolys++;
                        varSubdEdges += numEdges + 1;
                        varSubdVerts += numEdges + 1;
                        for (int jj = 0; jj < component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX; jj++)
                        {
                            // Edge ids follow the same layout as vertex ids: edge0 to edge3 are
                            // stored inline, and index jj reads edgesExtended[jj - 4] from the
                            // fifth edge on.
                            switch (jj)
                            {
                                case 0:
                                    component.ar_Edges[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0].generalFlag = true;
                                    break;
                                case 1:
                                    component.ar_Edges[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1].generalFlag = true;
                                    break;
                                case 2:
                                    component.ar_Edges[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2].generalFlag = true;
                                    break;
                                case 3:
                                    component.ar_Edges[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3].generalFlag = true;
                                    break;
                                default:
                                    component.ar_Edges[component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[jj - 4]].generalFlag = true;
                                    break;
                            }
                        }
                    }
                }
                // Every marked edge is counted once, adding one polygon and two vertices, as in
                // the full-selection branch.
                foreach (Edge baseEdge in component.ar_Edges)
                {
                    Edge edge = (Edge)baseEdge;
                    if (edge.generalFlag)
                    {
                        varSubdPolys++;
                        varSubdVerts += 2;
                    }
                }
            }
            // The three totals are doubled before allocation, so the reserved amounts are twice
            // what the loops above counted.
            varSubdPolys *= 2;
            varSubdVerts *= 2;
            varSubdEdges *= 2;
            component.AllocateNewGeometryInMemory(varSubdPolys, varSubdVerts, varSubdEdges);
            bool supportSymmetry = false;
            int symmetryAxis = component.symmetryAxis;
            ArrayList orgVertexs = new ArrayList();
            // These tables are filled only while supportSymmetry is set. They map each new edge
            // vertex to its edge and back, and each split polygon to its center vertex and back.
            Hashtable vertexSplitEdge = new Hashtable();
            Hashtable splitEdgeVertex = new Hashtable();
            Hashtable splitPolyPoly = new Hashtable();
            Hashtable polyPolySplit = new Hashtable();
            if (supportSymmetry)
            {
                if (supportSymmetry)
                {
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        if (vertex == null)
                            break;
                        orgVertexs.Add(vertex);
                    }
                    foreach (Vertex vertex in component.ar_Vertexs)
                    {
                        if (vertex == null)
                            break;
                        vertex.splitVertex = null;
                    }
                    foreach (Edge edge in component.ar_Edges)
                    {
                        if (edge == null)
                            break;
                        (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray]).splitEdge = null;
                    }
                    foreach (Polygon poly in component.ar_Polys)
                    {
                        if (poly == null)
                            break;
                        poly.splitPoly = null;
                    }
                    if (supportSymmetry)
                    {
                        foreach (Vertex vertex in component.ar_Vertexs)
                        {
                            if (vertex == null)
                                break;
                            if (!vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone && !vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter && vertex.splitVertex == null)
                            {
                                Vertex symVertex = (Vertex)BaseVertex.GetSymmetricalVertex(vertex);
                                if (symVertex != null && symVertex != vertex)
                                {
                                    vertex.splitVertex = symVertex;
                                    symVertex.splitVertex = vertex;
                                }
                            }
                        }
                    }
                    if (supportSymmetry)
                    {
                        foreach (Vertex vertex in component.ar_Vertexs)
                        {
                            if (vertex == null)
                                break;
                            if (!vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter && vertex.splitVertex != null)
                            {
                                foreach (Edge edge in BaseVertex.GetEdgeArray(vertex))
                                {
                                    if ((component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray]).splitEdge == null)
                                    {
                                        Vertex otherVertex = ((Vertex)BaseEdge.GetVertA(edge) == vertex) ? ((Vertex)BaseEdge.GetVertB(edge)) : ((Vertex)BaseEdge.GetVertA(edge));
                                        foreach (Edge symEdge in BaseVertex.GetEdgeArray(vertex.splitVertex))
                                        {
                                            if (symEdge != edge)
                                            {
                                                Vertex symOtherVertex = ((Vertex)BaseEdge.GetVertA(symEdge) == vertex.splitVertex) ? ((Vertex)BaseEdge.GetVertB(symEdge)) : ((Vertex)BaseEdge.GetVertA(symEdge));
                                                if (symOtherVertex.splitVertex == otherVertex || symOtherVertex == otherVertex)
                                                {
                                                    (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray]).splitEdge = symEdge;
                                                    (component.ar_EdgeModelingAidInfos[symEdge.edgeIndexInArray]).splitEdge = edge;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (supportSymmetry)
                    {
                        foreach (Polygon poly in component.ar_Polys)
                        {
                            if (poly == null)
                                break;
                            if (poly.splitPoly == null)
                            {
                                Polygon symPoly = (Polygon)BasePolygon.GetSymmetricalPolygon(poly);
                                if (symPoly != null && symPoly != poly)
                                {
                                    poly.splitPoly = symPoly;
                                    symPoly.splitPoly = poly;
                                }
                            }
                        }
                    }
                }
            }
            // Collects every polygon returned by SubDividePolygon. This list is what the method
            // returns.
            ArrayList subdPolys = new ArrayList();
            ArrayList groupPolys;
            ArrayList subdverts;
            ArrayList edges;
            ArrayList edgePolys;
            ArrayList subdsurroundingsverts;
            ArrayList surroundingPolys;
            ArrayList subdsurroundingspolys;
            ArrayList surroundingAdjPolys;
            ArrayList smoothingSurroundingEdges;
            ArrayList subdsurroundingsedges;
            // Of the lists filled here, the code below reads subdverts, edges, edgePolys,
            // subdsurroundingsedges, surroundingAdjPolys and surroundingPolys.
            GetSelectedPolygonGroupInfo(polys, out groupPolys, out subdverts, out edges, out edgePolys, out subdsurroundingsverts, out surroundingPolys, out subdsurroundingspolys, out surroundingAdjPolys, out smoothingSurroundingEdges, out subdsurroundingsedges);
            ArrayList limitingVerts = new ArrayList();
            // A vertex of the selection becomes limiting if any polygon reached through its smooth
            // groups is not selected. The break adds each vertex once. When surrounding polygons
            // are not smoothed, these vertices are dropped from the smoothing set below.
            foreach (Vertex vertex in subdverts)
            {
                foreach (Polygon adjPoly in BaseVertex.GetAllPolysFromSmoothGroups(vertex))
                {
                    if (!adjPoly.selected)
                    {
                        limitingVerts.Add(vertex);
                        break;
                    }
                }
            }
            //polygon centers
            ArrayList centers = new ArrayList();

            //texcoords
            ArrayList us = new ArrayList();
            ArrayList vs = new ArrayList();

            // Index jj of centers, us and vs belongs to polys[jj], and SubDividePolygon later
            // reads them with that index. The center is the plain mean of the vertex positions.
            // Each vertex adds u and v from the first of its attaching groups that contains this
            // polygon. Group 0 is tested together with smoothGroup0, and group jj is read from
            // attachingGroupsExtended[jj - 1].
            foreach (Polygon poly in polys)
            {
                Vector3 center = Vector3.Zero;
                float u = 0;
                float v = 0;

                BaseVertex[] verts = BasePolygon.GetVertexArray(poly);

                foreach (Vertex vertex in verts)
                {
                    center += vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;

                    for (int jj = 0; jj < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; jj++)
                    {
                        bool found = false;
                        if (jj == 0)
                        {
                            if (VertexAttachingGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, poly))
                            {
                                u += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u;
                                v += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v;

                                found = true;
                            }
                        }
                        else
                        {
                            if (VertexAttachingGroup.ContainsPoly(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[jj - 1], poly))
                            {
                                u += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[jj - 1].u;
                                v += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[jj - 1].v;

                                found = true;
                            }
                        }
                        // The search stops at the first matching group, so a vertex adds at most
                        // one texture coordinate. A vertex with no matching group adds nothing but
                        // still counts in the divisor.
                        if (found)
                            break;
                    }
                }

                // The sums are divided by the corner count. For example, a quad whose corners have
                // u values 0, 1, 1 and 0 gets u = 0.5.
                center *= 1.0f / verts.Length;
                u /= verts.Length;
                v /= verts.Length;

                centers.Add(center);
                us.Add(u);
                vs.Add(v);
            }

            ArrayList sCenters = new ArrayList();
            ArrayList sUs = new ArrayList();
            ArrayList sVs = new ArrayList();

            // Computes the same averages for the neighbouring polygons. Index jj of sCenters, sUs
            // and sVs belongs to surroundingAdjPolys[jj], and SubDivideAdjPolygon later reads them
            // with that index.
            foreach (Polygon polygon in surroundingAdjPolys)
            {
                Vector3 center = Vector3.Zero;
                float u = 0;
                float v = 0;

                BaseVertex[] verts = BasePolygon.GetVertexArray(polygon);

                foreach (Vertex vertex in verts)
                {
                    center += vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;

                    for (int jj = 0; jj < vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].numAttachingGroups; jj++)
                    {

                        bool found = false;
                        if (jj == 0)
                        {
                            if (VertexAttachingGroup.ContainsPoly(ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0, polygon))
                            {
                                u += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u;
                                v += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v;

                                found = true;
                            }
                        }
                        else
                        {
                            if (VertexAttachingGroup.ContainsPoly(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[jj - 1], polygon))
                            {
                                u += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[jj - 1].u;
                                v += vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[jj - 1].v;

                                found = true;
                            }
                        }
                        if (found)
                            break;
                    }
                }

                center *= 1.0f / verts.Length;
                u /= verts.Length;
                v /= verts.Length;

                sCenters.Add(center);
                sUs.Add(u);
                sVs.Add(v);
            }

            // The flag is cleared on every edge in edges and then set on the edges in edgePolys.
            // The clear has to come first so that stale flags do not leak into the test in the
            // next loop.
            foreach (Edge edge in edges)
                edge.generalFlag = false;
            foreach (Edge edge in edgePolys)
                edge.generalFlag = true;
            ArrayList subdivededges = new ArrayList();
            // Inserts a vertex with factor 0.5f on every collected edge. Only vertices on edges
            // flagged above go into subdivededges, which the smoothing pass reads when surrounding
            // polygons are left unsmoothed.
            foreach (Edge edge in edges)
            {
                Vertex newVert;
                InsertOneVertexOnAnEdge(component, edge, 0.5f, false, out newVert);
                if (edge.generalFlag)
                    subdivededges.Add(newVert);
                if (supportSymmetry)
                {
                    vertexSplitEdge.Add(newVert, edge);
                    splitEdgeVertex.Add(edge, newVert);
                }
            }
            // For each surrounding adjacent polygon, these lists hold corner indices that are
            // passed to SubDivideAdjPolygon. They stay null when smoothingSurroundingPolys is
            // false.
            ArrayList[] subdividesouringsouteredgesindexs = new ArrayList[surroundingAdjPolys.Count];
            ArrayList[] subdividesouringsinneredgesindexs = new ArrayList[surroundingAdjPolys.Count];
            ArrayList flags = new ArrayList();

            if (smoothingSurroundingPolys)
            {
                // Vertices inserted on surrounding edges go into flags, which adds them to the
                // smoothing set, and into the out list for the caller.
                foreach (Edge edge in subdsurroundingsedges)
                {
                    Vertex newVert;
                    InsertOneVertexOnAnEdge(component, edge, 0.5f, false, out newVert);
                    flags.Add(newVert);
                    smoothingSurroundingPolyVerts.Add(newVert);
                }
                for (int jj = 0; jj < surroundingAdjPolys.Count; jj++)
                {
                    Polygon surroundingPolyAdj = (Polygon)surroundingAdjPolys[jj];
                    subdividesouringsouteredgesindexs[jj] = new ArrayList();
                    subdividesouringsinneredgesindexs[jj] = new ArrayList();

                    BaseVertex[] verts = BasePolygon.GetVertexArray(surroundingPolyAdj);
                    // For each corner outside subdverts, its index is added to the outer list. If
                    // the next corner is inside subdverts, that next index is added to the inner
                    // list and skipped; otherwise -1 is added. Both lists therefore have the same
                    // length. Example: corners A B C D with only B and C in subdverts give outer
                    // [0, 3] and inner [1, -1].
                    for (int kk = 0; kk < verts.Length; kk++)
                    {
                        Vertex vertA = (Vertex)verts[kk];
                        if (!subdverts.Contains(vertA))
                        {
                            subdividesouringsouteredgesindexs[jj].Add(kk);
                            int nextKK = (kk + 1) % verts.Length;
                            Vertex vertB = (Vertex)verts[nextKK];
                            if (subdverts.Contains(vertB))
                            {
                                subdividesouringsinneredgesindexs[jj].Add(nextKK);
                                kk++;
                            }
                            else
                                subdividesouringsinneredgesindexs[jj].Add(-1);
                        }
                    }
                    //subdivide surrounding polygons
                    Vertex adjCenterVert;
                    // Splits the neighbouring polygon using its center, its averaged texture
                    // coordinate and the two index lists, and returns the center vertex it
                    // creates.
                    SubDivideAdjPolygon(component, surroundingPolyAdj, (Vector3)sCenters[jj], (float)sUs[jj], (float)sVs[jj], (ArrayList)subdividesouringsouteredgesindexs[jj], (ArrayList)subdividesouringsinneredgesindexs[jj], out adjCenterVert);
                    smoothingSurroundingPolyVerts.Add(adjCenterVert);
                }
            }
            // Splits each selected polygon around the center and texture coordinate computed
            // earlier at the same index, and gathers the new polygons into subdPolys.
            for (int jj = 0; jj < polys.Count; jj++)
            {
                Polygon poly = (Polygon)polys[jj];
                Vertex centerVert;
                foreach (Polygon newPoly in SubDividePolygon(component, poly, (Vector3)centers[jj], (float)us[jj], (float)vs[jj], smoothing, out centerVert))
                {
                    subdPolys.Add(newPoly);
                }
                if (supportSymmetry)
                {
                    polyPolySplit.Add(centerVert, polys[jj]);
                    splitPolyPoly.Add(polys[jj], centerVert);
                }
            }
            // Without smoothing, no vertex moves, and only the surrounding polygons go through
            // triangle-face optimization.
            if (!smoothing)
            {
                foreach (Polygon polygon in surroundingPolys)
                {
                    OptimizePolyTriangleFace(polygon);
                }
            }
            else
            {
                // generalFlag serves as a visited mark while subdedVerts is built. It is cleared
                // on every candidate first, so a flag left by earlier steps cannot hide a vertex.
                // Each vertex is then added once, those of new polygons first and then those in
                // flags.
                foreach (Polygon poly in subdPolys)
                {
                    foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                    {
                        vertex.generalFlag = false;
                    }
                }
                foreach (Vertex vertex in flags)
                {
                    vertex.generalFlag = false;
                }
                ArrayList subdedVerts = new ArrayList();
                foreach (Polygon poly in subdPolys)
                {
                    foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                    {
                        if (!vertex.generalFlag)
                        {
                            vertex.generalFlag = true;
                            subdedVerts.Add(vertex);
                        }
                    }
                }
                foreach (Vertex vertex in flags)
                {
                    if (!vertex.generalFlag)
                    {
                        vertex.generalFlag = true;
                        subdedVerts.Add(vertex);
                    }
                }
                // When surrounding polygons are not smoothed, limiting vertices are kept in place.
                // Edge vertices in subdivededges are removed when every incident edge has a
                // polygon on both sides, so of those only vertices touching an open edge stay in
                // the set.
                if (!smoothingSurroundingPolys)
                {
                    foreach (Vertex vertex in limitingVerts)
                    {
                        subdedVerts.Remove(vertex);
                    }
                    foreach (Vertex vertex in subdivededges)
                    {
                        bool ff = true;
                        foreach (Edge edge in BaseVertex.GetEdgeArray(vertex))
                        {
                            if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                            {
                                ff = false;
                                break;
                            }
                        }
                        if (ff)
                        {
                            subdedVerts.Remove(vertex);
                        }
                    }
                }
                // generalFlag marks a vertex whose offset still has to be computed, and
                // generalFlag1 marks one whose offset has not yet been applied.
                foreach (Vertex vertex in subdedVerts)
                {
                    vertex.generalFlag = true;
                    vertex.generalFlag1 = false;

                }

                // Offsets go into an array parallel to subdedVerts. Every offset is computed
                // before any vertex moves, so each one is based on positions that have not yet
                // been changed.
                component.vertexSubdSmoothingValues = new Vector3[subdedVerts.Count];
                for (int kk = 0; kk < subdedVerts.Count; kk++)
                {
                    Vertex vertex = (Vertex)subdedVerts[kk];
                    if (vertex.generalFlag)
                    {
                        // A vertex counts as a border vertex if any of its edges is missing a
                        // polygon on one side.
                        bool border = false;
                        BaseEdge[] verts = BaseVertex.GetEdgeArray(vertex);
                        foreach (Edge edge in verts)
                        {
                            if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                            {
                                border = true;
                                break;
                            }
                        }
                        if (!border)
                        {
                            // Sums the vectors from this vertex to the far end of each of its
                            // edges. The weight is 1.12 / n² for two edges and 4.48 / n²
                            // otherwise. Example: with four edges the weight is 0.28, so the
                            // offset is 1.12 times the mean edge vector.
                            Vector3 total = Vector3.Zero;
                            for (int ii = 0; ii < verts.Length; ii++)
                            {
                                Edge edge = (Edge)verts[ii];
                                BaseVertex vertA = BaseEdge.GetVertA(edge);
                                BaseVertex vertB = BaseEdge.GetVertB(edge);
                                if (BaseEdge.GetVertA(edge) != vertex)
                                {
                                    total += vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                }
                                else
                                {
                                    total += vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                }
                            }
                            float multi;
                            if (verts.Length == 2)
                                multi = 1.12f / (verts.Length * verts.Length);
                            else
                                multi = 4.48f / (verts.Length * verts.Length);
                            component.vertexSubdSmoothingValues[kk] += multi * total;
                        }
                        else
                        {

                            // Only open edges count here: k is the number of them, the sum uses
                            // only their vectors and the weight is 1.12 / k². Two open edges give
                            // 0.28. k is at least one, because the border test found an open edge.
                            int numEdgesTotal = 0;
                            foreach (Edge edge in verts)
                            {
                                if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                                {
                                    numEdgesTotal++;
                                }
                            }
                            Vector3 total = Vector3.Zero;
                            for (int ii = 0; ii < verts.Length; ii++)
                            {
                                Edge edge = (Edge)verts[ii];
                                if (BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null)
                                {
                                    BaseVertex vertA = BaseEdge.GetVertA(edge);
                                    BaseVertex vertB = BaseEdge.GetVertB(edge);
                                    if (BaseEdge.GetVertA(edge) != vertex)
                                    {
                                        total += vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    }
                                    else
                                    {
                                        total += vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                                    }
                                }
                            }
                            float multi = 1.12f / (numEdgesTotal * numEdgesTotal);
                            // A vertex with exactly two edges that is marked isSubdHardCorner gets
                            // no offset when NoSubdCornerSmooth is set.
                            if (verts.Length == 2 && NoSubdCornerSmooth && component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].isSubdHardCorner)
                                multi = 0;

                            component.vertexSubdSmoothingValues[kk] += multi * total;
                        }
                        vertex.generalFlag = false;
                    }
                }
                // Applies each stored offset. generalFlag1 lets each vertex move only once.
                for (int kk = 0; kk < subdedVerts.Count; kk++)
                {
                    Vertex vertex = (Vertex)subdedVerts[kk];
                    if (!vertex.generalFlag1)
                    {
                        vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX += component.vertexSubdSmoothingValues[kk];
                        vertex.generalFlag1 = true;
                    }

                }
            }
            // All new polygons are put into one smoothing group. It is the first new polygon's
            // first group when that polygon has any smooth flags, otherwise group 1. Vertex flags
            // are cleared at the same time for the next loop.
            if (!AnimationDesignGraphicWindow.sudivisionSmoothingSameAsBaseMesh)
            {
                int smoothIzdIndex = -1;
                for (int jj = 0; jj < subdPolys.Count; jj++)
                {
                    Polygon poly = (Polygon)subdPolys[jj];
                    if (jj == 0)
                    {
                        if (poly.smoothFlags != 0)
                        {
                            smoothIzdIndex = Polygon.GetFirstSmoothGroup(poly);
                        }
                        else
                        {
                            smoothIzdIndex = 1;
                        }
                        poly.smoothFlags = 0;
                        Polygon.AddSmoothGroup(poly, smoothIzdIndex);
                    }
                    else
                    {
                        poly.smoothFlags = 0;
                        Polygon.AddSmoothGroup(poly, smoothIzdIndex);
                    }
                    foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                    {
                        vertex.generalFlag = false;
                    }
                }
                // Each vertex is visited once, using the flags cleared above. A vertex that is not
                // in exactly one smoothing group has its polygons and smoothing data rebuilt by
                // three calls in a fixed order.
                foreach (Polygon subdPoly in subdPolys)
                {
                    BaseVertex[] verts = BasePolygon.GetVertexArray(subdPoly);
                    foreach (Vertex vertex in verts)
                    {
                        if (!vertex.generalFlag)
                        {
                            vertex.generalFlag = true;
                            if (vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].numSmoothGroups != 1)
                            {
                                BaseVertex.GetAllPolysFromEdges(vertex);
                                BaseVertex.AssignSmoothGroupNew(vertex);
                                BaseVertex.AssignAttachingSmoothGroup(vertex);
                            }
                        }
                    }
                }
            }
            // Triangle-face optimization runs only on new polygons that IsPolygonConvex reports as
            // convex.
            foreach (Polygon subdPoly in subdPolys)
            {
                if (IsPolygonConvex(BaseVertex.Convert(BasePolygon.GetVertexArray(subdPoly))))
                {
                    OptimizePolyTriangleFace(subdPoly);
                }
            }
            // Every vertex is marked symmetryNone. The loop stops at the first null slot, so it
            // relies on filled slots coming before any empty ones.
            if (!supportSymmetry)
            {
                foreach (Vertex vertex in component.ar_Vertexs)
                {
                    if (vertex == null)
                        break;
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = true;

                }
            }
            else
            {
                for (int jj = 0; jj < component.totalNumVertexs; jj++)
                {
                    ((Vertex)component.ar_Vertexs[jj]).component.ar_VertexSymmetryInfos[((Vertex)component.ar_Vertexs[jj]).vertexIndexInArray].symmetryVertexIndex = -1;
                }
                foreach (Vertex vertex in orgVertexs)
                {
                    if (vertex.splitVertex != null)
                        vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex = vertex.splitVertex.vertexIndexInArray;
                }
                foreach (Vertex edgeVert in splitEdgeVertex.Values)
                {
                    Edge edge = (Edge)vertexSplitEdge[edgeVert];
                    if (edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryNone)
                    {
                        bool hasPos = false;
                        bool hasNeg = false;
                        if (!edge.component.ar_VertexSymmetryInfos[BaseEdge.GetVertA(edge).vertexIndexInArray].symmetryCenter)
                        {
                            if (edge.component.ar_VertexSymmetryInfos[BaseEdge.GetVertA(edge).vertexIndexInArray].symmetryPositive)
                                hasPos = true;
                            else
                                hasNeg = true;
                        }
                        if (!edge.component.ar_VertexSymmetryInfos[BaseEdge.GetVertB(edge).vertexIndexInArray].symmetryCenter)
                        {
                            if (edge.component.ar_VertexSymmetryInfos[BaseEdge.GetVertB(edge).vertexIndexInArray].symmetryPositive)
                                hasPos = true;
                            else
                                hasNeg = true;
                        }
                        edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryNone = false;

                        if (hasPos && !hasNeg)
                        {
                            edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryCenter = false;
                            edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryPositive = true;
                        }
                        else if (!hasPos && hasNeg)
                        {
                            edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryCenter = false;
                            edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryPositive = false;
                        }
                        else
                        {
                            edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryCenter = true;
                        }
                    }
                    if (!edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryCenter && edgeVert.splitVertex == null)
                    {
                        if ((component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray]).splitEdge != null)
                        {
                            Vertex vertexA = (Vertex)splitEdgeVertex[(component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray]).splitEdge];
                            if (vertexA != null)
                            {
                                edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryVertexIndex = vertexA.vertexIndexInArray;
                                edgeVert.splitVertex = vertexA;
                                vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryNone = false;
                                vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryCenter = false;
                                vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryPositive = !edgeVert.component.ar_VertexSymmetryInfos[edgeVert.vertexIndexInArray].symmetryPositive;
                                vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryVertexIndex = edgeVert.vertexIndexInArray;
                                vertexA.splitVertex = edgeVert;
                            }

                        }
                    }
                }
                foreach (Vertex centerVert in splitPolyPoly.Values)
                {
                    if (centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryNone)
                    {
                        Polygon poly = (Polygon)polyPolySplit[centerVert];
                        bool hasPos = false;
                        bool hasNeg = false;
                        foreach (Vertex vertex in BasePolygon.GetVertexArray(poly))
                        {
                            if (!vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter)
                            {
                                if (vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive)
                                    hasPos = true;
                                else
                                    hasNeg = true;
                            }
                        }
                        centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryNone = false;

                        if (hasPos && !hasNeg)
                        {
                            centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryCenter = false;
                            centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryPositive = true;
                        }
                        else if (!hasPos && hasNeg)
                        {
                            centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryCenter = false;
                            centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryPositive = false;
                        }
                        else
                        {
                            centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryCenter = true;
                        }

                        if (!centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryCenter && centerVert.splitVertex == null)
                        {
                            if (poly.splitPoly != null)
                            {
                                Vertex vertexA = (Vertex)splitPolyPoly[poly.splitPoly];
                                if (vertexA != null)
                                {
                                    centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryVertexIndex = vertexA.vertexIndexInArray;
                                    centerVert.splitVertex = vertexA;
                                    vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryNone = false;
                                    vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryCenter = false;
                                    vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryPositive = !centerVert.component.ar_VertexSymmetryInfos[centerVert.vertexIndexInArray].symmetryPositive;
                                    vertexA.component.ar_VertexSymmetryInfos[vertexA.vertexIndexInArray].symmetryVertexIndex = centerVert.vertexIndexInArray;
                                    vertexA.splitVertex = centerVert;
                                }

                            }
                        }
                    }
                }
            }
            // Clears the scratch links used to pair elements. Any vertex whose symmetryVertexIndex
            // is still negative is pointed at its own index. These loops skip null slots instead
            // of stopping at the first one.
            foreach (Vertex vertex in component.ar_Vertexs)
            {
                if (vertex != null)
                {
                    vertex.splitVertex = null;
                    if (vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex < 0)
                        vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex = vertex.vertexIndexInArray;
                }
            }
            foreach (Edge edge in component.ar_Edges)
            {
                if (edge != null)
                {
                    (component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray]).splitEdge = null;
                }
            }
            foreach (Polygon polygon in component.ar_Polys)
            {
                if (polygon != null)
                {
                    polygon.splitPoly = null;
                }
            }
            // The offsets are only needed during this call, so the array is released before the
            // component's arrays are tidied and the new polygons are returned.
            component.vertexSubdSmoothingValues = null;
            component.TidyUpSubobjectArrays();
            return subdPolys;
        }
    }
}
