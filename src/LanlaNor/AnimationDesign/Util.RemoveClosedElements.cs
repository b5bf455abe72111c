/*
 * Removes vertices and edges from a mesh component and, where it can, closes the gap with one
 * merged face. RemoveClosedVertex and RemoveClosedEdge follow chains of edges through vertices
 * that have exactly two edges (FindSingleEdgeLine, or an inline walk), gather the faces next to
 * the removed element and pass them to FindEnclosedPolyEdges. FindEnclosedPolyEdges strips the
 * chain edges from those faces and splices what is left into one ordered loop. When a loop is
 * built, a new Polygon takes over material, smoothing flags, selection and group holder from the
 * first source face, and edges and vertex smoothing groups are repointed to it; only then are the
 * old faces, chain edges and inner vertices unregistered. When no valid loop exists, the code
 * falls back to deleting faces through RemoveOpenVertex or RemoveOpenEdge, which can leave open
 * edges. WeldTwoVerticesWithSingleTriChecking moves one vertex onto another and deletes the
 * triangles that the shared edge would collapse.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{
        /// <summary>
        /// Returns true only when the faces around the vertex were merged and the vertex, its edge
        /// chains and their inner vertices were unregistered. isolatedVertices receives those inner
        /// vertices. When the merged loop is invalid or cannot get its vertices and
        /// polygonRemoveAllowed is set, the work goes to RemoveOpenVertex, which deletes faces
        /// instead of merging them.
        /// </summary>
        public static bool RemoveClosedVertex(Component component, Vertex vertex, bool polygonRemoveAllowed, out ArrayList isolatedVertices)
        {
            // Stays false here, so a walk around the vertex that ends early stops the method, and
            // every chain edge is collected for removal.
            bool removeVertexIfPolyInvalid = false;
            isolatedVertices = new ArrayList();
            ArrayList holeVertices = new ArrayList();
            if (! vertex.ContainedInComponent())
            {
                // the vertex to remove already removed
                return false;
            }

            BaseEdge[] edges = vertex.GetEdgeArray();
            // With two edges the vertex is an inner point of a chain, and this method returns
            // false for it.
            if (edges.Length == 2)
            {
                // it is a vertex at middle of edges
                // do not remove it
                return false;
            }

            bool containsNonsymmetryPoly = false;
            ArrayList otherEndVertices = new ArrayList();
            // Each edge is cast to Edge and its far end is recorded. If two edges reach the same
            // neighbour, the merge is skipped.
            foreach (Edge edge in edges)
            {
                BasePolygon polyA = edge.polyA;
                BasePolygon polyB = edge.polyB;
                // A nonsymmetry face on any edge marks the merged face as nonsymmetry, and the
                // duplicate neighbour check still runs over every edge.
                if ((polyA != null && polyA.isNonsymmetryPolygon) || (polyB != null && polyB.isNonsymmetryPolygon))
                {
                    containsNonsymmetryPoly = true;
                }
                BaseVertex vertA = edge.vertA;
                BaseVertex vertB = edge.vertB;
                // The far end is whichever endpoint is not the vertex being removed.
                BaseVertex otherEndVert = (vertA != vertex) ? vertA : vertB;
                if (otherEndVertices.Contains(otherEndVert))
                {
                    // very rare, remove nothing
                    return false;
                }
                otherEndVertices.Add(otherEndVert);
            }

            // search poly method
            ArrayList polyArray = new ArrayList();
            // The walk crosses from face to face around the vertex, starting in polyA of the first
            // edge. In each face it looks for an edge other than the one it came through that
            // passes the Contains test against the vertex's edges, then steps into the face on the
            // other side. Example: a vertex with four edges and four quads visits four faces and
            // stops when the next edge is the first edge again.
            Edge polyFirstEdge = (Edge)edges[0];
            Edge edgeTemp = polyFirstEdge;
            Polygon polyTemp = (Polygon)edgeTemp.polyA;
            bool isClosedPoly = true;

            //search if edge belongs to a poly
            while (polyTemp != null)
            {
                // A cancelled side thread abandons the removal before anything has changed.
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled)
                {
                    return false;
                }
                polyArray.Add(polyTemp);
                // The cap stops a walk that never gets back to the first edge. Past 1000 faces
                // nothing is removed.
                if (polyArray.Count > 1000)
                {
                    return false;
                }
                Edge edgeNext = null;
                // If more than one edge matches, the last match in the face's edge order is used.
                foreach (Edge edgeF in ((Polygon)polyTemp).GetEdgeArray())
                {
                    if (edgeF != edgeTemp)
                    {
                        if (edgeF.Contains(edges))
                        {
                            edgeNext = edgeF;
                        }
                    }
                }
                if (edgeNext == null || edgeNext == polyFirstEdge)
                {
                    // The flag is false only when the walk came back to the first edge. A face
                    // with no further matching edge sets it true.
                    isClosedPoly = (edgeNext == null);
                    break; 

                }
                else
                {
                    edgeTemp = edgeNext;
                    // The next face is the one across edgeNext from the current face. If that side
                    // has no face, the loop ends with the flag still true, so an open fan is not
                    // merged.
                    polyTemp = (edgeNext.polyA != polyTemp) ? (Polygon)edgeNext.polyA : (Polygon)edgeNext.polyB;
                }
            }
            
            
            if (isClosedPoly && ! removeVertexIfPolyInvalid)
            {
                return false;
            }
            
            // For each edge, the chain running outward through two-edge vertices is collected. Its
            // edges go into holeVertices, which holds edges, and its inner vertices go into
            // isolatedVertices.
            foreach (Edge edgeE in  edges)
            {
                ArrayList edgeInLine, isolatedVerticesInLine;
                FindSingleEdgeLine(vertex, edgeE, out edgeInLine, out isolatedVerticesInLine);
                foreach (Vertex vertC in isolatedVerticesInLine)
                {
                    isolatedVertices.Add(vertC);
                }
                
                foreach (Edge edgeD in edgeInLine)
                {
                    // With removeVertexIfPolyInvalid false, this condition is always true, so
                    // every chain edge is kept.
                    if (!removeVertexIfPolyInvalid || (edgeD.polyA != null && edgeD.polyB != null))
                    {
                        holeVertices.Add(edgeD);
                    }
                }
            }
            ArrayList resultPolyEdges; 
            bool isPolyEdgesInvalid;
            // The chain edges are stripped from every face of the fan, and the remaining edges are
            // joined into one loop in resultPolyEdges.
            if (FindEnclosedPolyEdges(polyArray, holeVertices, null, out resultPolyEdges, out isPolyEdgesInvalid))
            {
                #region
                Polygon firstPoly = (Polygon)(polyArray[0]);
                Polygon poly = new Polygon(component);
                // The new face is registered before its edges are assigned. If vertex assignment
                // fails after this, it is removed again before the method returns.
                component.AddPolyIntoArray(poly);
                poly.isNonsymmetryPolygon = containsNonsymmetryPoly;
                // The merged face joins the group of the first face in the fan.
                BasePolygon.SetPolygonGroupHolder(poly, firstPoly.polygonGroupHolder);
                poly.AssignEdges(resultPolyEdges);
                // When vertices cannot be derived from the edge loop, the registered face is
                // removed again before the method falls back or returns false.
                if (! poly.SetVerticesBaseOnEdges())
                {
                    component.RemovePolysFromArray(new ArrayList(new object[] { poly }));
                    if (polygonRemoveAllowed)
                    {
                        return RemoveOpenVertex(component, vertex, out isolatedVertices);
                    }
                    return false;
                }
                poly.skinMaterial = firstPoly.skinMaterial;
                // Smoothing flags are OR-ed, so the new face keeps its own flags and gains those
                // of the first face.
                poly.smoothFlags = poly.smoothFlags | firstPoly.smoothFlags;
                poly.selected = firstPoly.selected;
                BaseVertex[] newBaseVertices = poly.GetVertexArray();

                // Each loop edge that pointed at a fan face on one side is repointed to the merged
                // face. Only one side is changed per edge.
                foreach (Edge edgeInNewPoly in poly.GetEdgeArray())
                {
                    if (polyArray.Contains(edgeInNewPoly.polyA))
                    {
                        edgeInNewPoly.polyA = poly;
                    }
                    else if (polyArray.Contains(edgeInNewPoly.polyB))
                    {
                        edgeInNewPoly.polyB = poly;
                    }
                }
                // Smoothing groups of every vertex of the new face drop their references to fan
                // faces in favour of the merged face. This runs before the fan faces are
                // unregistered.
                foreach (Vertex vertInNewPoly in newBaseVertices)
                {
                    ArrayList allPolyInSmoothGroup = vertInNewPoly.GetAllPolysFromSmoothGroups();
                    ArrayList polysToReplace = new ArrayList();
                    foreach (Polygon polyInSmoothGroup in allPolyInSmoothGroup)
                    {
                        if (polyArray.Contains(polyInSmoothGroup))
                        {
                            polysToReplace.Add(polyInSmoothGroup);
                        }
                    }
                    vertInNewPoly.ReplacePolys(polysToReplace, poly);
                }
                OptimizePolyTriangleFace(poly);
                // The old faces are unregistered only after all edges and smoothing groups have
                // been repointed to the new face.
                component.RemovePolysFromArray(polyArray);

                // Each chain edge is detached from the endpoints that are still registered, then
                // unregistered itself.
                foreach (Edge edgeC in holeVertices)
                {
                    BaseVertex vertA = edgeC.vertA;
                    BaseVertex vertB = edgeC.vertB;
                    if (vertA != null && BaseVertex.ContainedInComponent(vertA))
                    {
                        vertA.RemoveEdge(edgeC);
                    }
                    if (vertB != null && BaseVertex.ContainedInComponent(vertB))
                    {
                        vertB.RemoveEdge(edgeC);
                    }
                    component.RemoveEdgeFromArray(edgeC);
                }
                component.RemoveVertexFromArray(vertex);
                foreach (Vertex vertD in isolatedVertices)
                {
                    component.RemoveVertexFromArray(vertD);
                }
                #endregion
                return true;
            }
            else if (isPolyEdgesInvalid && polygonRemoveAllowed)
            {
                return RemoveOpenVertex(component, vertex, out isolatedVertices);
            }
            return false;
        }

        /// <summary>
        /// Same as the four-argument form, with the isolated vertex and edge lists discarded.
        /// </summary>
        public static bool RemoveOpenEdge(Component component, Edge edge)
        {
            ArrayList isolatedVertices, isolatedEdges;
            return RemoveOpenEdge(component, edge, out isolatedVertices, out isolatedEdges);
        }
        /// <summary>
        /// Deletes the one or two faces on the edge through RemovePolygons, which fills both output
        /// lists. Returns true whatever RemovePolygons does, so callers that fall back to it always
        /// report success.
        /// </summary>
        public static bool RemoveOpenEdge(Component component, Edge edge, out ArrayList isolatedVertices, out ArrayList isolatedEdges)
        {
            isolatedVertices = null;
            isolatedEdges = null;
            ArrayList polys = new ArrayList();
            if (edge.polyA != null)
            {
                polys.Add(edge.polyA);
            }
            if (edge.polyB != null)
            {
                polys.Add(edge.polyB);
            }
            foreach (Polygon poly in polys)
            {
                poly.selected = true;
            }
            RemovePolygons(component, polys, out isolatedVertices, out isolatedEdges);
            return true;
        }




        /// <summary>
        /// Runs the full removal, with checkingOnly false, and discards the new face.
        /// </summary>
        public static bool RemoveClosedEdge(Component component, Edge edge, bool optimizePoly, out ArrayList isolatedVertices, out ArrayList isolatedEdges, out bool newOpenEdgeOccured)
        {
            Polygon newPoly;
            return RemoveClosedEdge(component, edge, optimizePoly, out isolatedVertices, out isolatedEdges, out newOpenEdgeOccured, out newPoly);
        }
        public static bool RemoveClosedEdge(Component component, Edge edge, bool optimizePoly, out ArrayList isolatedVertices, out ArrayList isolatedEdges, out bool newOpenEdgeOccured, out Polygon newPoly)
        {
            return RemoveClosedEdge(component, edge, optimizePoly, false, out isolatedVertices, out isolatedEdges, out newOpenEdgeOccured, out newPoly);
        }

        /// <summary>
        /// Dry run of RemoveClosedEdge. Returns true only when the edge could be removed by merging
        /// its two faces into a valid face. Every checkingOnly return comes before any change to
        /// the component.
        /// </summary>
        public static bool CanDeleteEdgeWithoutResultInOpenEdges(Edge edge)
        {
            ArrayList isolatedVertices, isolatedEdges;
            bool newOpenEdgeOccured;
            Polygon newPoly;
            return RemoveClosedEdge((Component)edge.component, edge, false, true, out isolatedVertices, out isolatedEdges, out newOpenEdgeOccured, out newPoly);
        }
        
        /// <summary>
        /// Removes an edge by merging its two faces. First it walks from the edge to a chain end, a
        /// vertex without exactly two edges. Then it collects the whole chain through
        /// FindSingleEdgeLine and builds the merged loop. If the loop is invalid, the faces are
        /// deleted instead and newOpenEdgeOccured is set. newPoly is the merged face, or null when
        /// none was kept.
        /// </summary>
        public static bool RemoveClosedEdge(Component component, Edge edge, bool optimizePoly, bool checkingOnly, out ArrayList isolatedVertices, out ArrayList isolatedEdges, out bool newOpenEdgeOccured, out Polygon newPoly)
        {
            isolatedVertices = null;
            isolatedEdges = null;
            newOpenEdgeOccured = false;
            newPoly = null;

            // The walk moves away from vertA. Example: edge e runs from A to B, B has only e and
            // f, f reaches C, and C has three edges; the walk ends with vert2 = C and line2 = f.
            Vertex vert = (Vertex)edge.vertA;
            Edge line = edge;
            Vertex vert2 = null;
            Edge line2 = null;
            ArrayList handledEdges = new ArrayList();

            do
            {
                handledEdges.Add(line);
                // vert3 is the end of the current edge that the walk has not come from.
                Vertex vert3 = (line.vertA != vert) ? (Vertex)line.vertA : (Vertex)line.vertB;
                BaseEdge[] edges = vert3.GetEdgeArray();
                if (edges.Length != 2)
                {
                    vert2 = vert3;
                    line2 = line;
                    break;
                }
                // Through a two-edge vertex, the next edge is the one that is not the current
                // edge.
                line = (edges[0] != line) ? (Edge)edges[0] : (Edge)edges[1];
                // Coming back to the start edge, or to any edge already handled, means the chain
                // is a closed ring. vert2 then stays null and the faces are deleted instead.
                if (line == edge)
                {
                    break;
                }
                if (handledEdges.Contains(line))
                {
                    break;
                }
                vert = vert3;
            }
            while (true);
            
            if (vert2 != null && line2 != null)
            {
                // Walking back from the chain end collects every edge of the chain, e included,
                // and the inner vertices between the ends. In the example the edges are f and e,
                // and B is inner.
                FindSingleEdgeLine(vert2, line2, out isolatedEdges, out isolatedVertices);

                BasePolygon polyA = edge.polyA;
                BasePolygon polyB = edge.polyB;
                // If either side of the edge has no face, FindEnclosedPolyEdges returns false
                // without marking the result invalid, and the method returns false.
                ArrayList bothPolys = new ArrayList();
                bothPolys.Add(polyA);
                bothPolys.Add(polyB);
                ArrayList newEdges;
                bool isPolyInvalid = false;
                if (FindEnclosedPolyEdges(bothPolys, isolatedEdges, null, out newEdges, out isPolyInvalid))
                {
                    // The loop must pass both validity checks. If either fails, the faces are
                    // deleted, or false is returned in checking mode.
                    if (! BasePolygon.IsPolyEdgeArrayValid(newEdges))
                    {
                        if (checkingOnly)
                        {
                            return false;
                        }
                        if (RemoveOpenEdge(component, edge, out isolatedVertices, out isolatedEdges))
                        {
                            newOpenEdgeOccured = true;
                            return true;
                        }
                    }
                    else  if (! BasePolygon.IsValidPolyEdges(newEdges))
                    {
                        if (checkingOnly)
                        {
                            return false;
                        }
                        if (RemoveOpenEdge(component, edge, out isolatedVertices, out isolatedEdges))
                        {
                            newOpenEdgeOccured = true;
                            return true;
                        }
                    }
                    else
                    {
                        if (checkingOnly)
                        {
                            return true;
                        }
                        // The first face, polyA, supplies the group holder, material, smoothing
                        // flags and selection.
                        Polygon copyPoly = (Polygon)bothPolys[0];
                        newPoly = new Polygon(component);
                        component.AddPolyIntoArray(newPoly);
                        // Both faces are non-null here, because FindEnclosedPolyEdges returns
                        // false on a null face.
                        if (polyA.isNonsymmetryPolygon || polyB.isNonsymmetryPolygon)
                        {
                            newPoly.isNonsymmetryPolygon = true;
                        }

                        BasePolygon.SetPolygonGroupHolder(newPoly, copyPoly.polygonGroupHolder);
                        newPoly.AssignEdges(newEdges);
                        // When vertex assignment fails, the new face is unregistered and the
                        // faces are deleted instead.
                        if (! newPoly.SetVerticesBaseOnEdges())
                        {
                            component.RemovePolysFromArray(new ArrayList(new object[] { newPoly }));
                            newPoly = null;
                            if (RemoveOpenEdge(component, edge, out isolatedVertices, out isolatedEdges))
                            {
                                newOpenEdgeOccured = true;
                                return true;
                            }
                        }
                        newPoly.skinMaterial = copyPoly.skinMaterial;
                        newPoly.smoothFlags = newPoly.smoothFlags | copyPoly.smoothFlags;
                        newPoly.selected = copyPoly.selected;

                        // Each vertex of the new face loses its first connected edge that belongs
                        // to the chain. newOpenEdgeOccured is set when that edge is not the
                        // removed edge itself.
                        foreach (Vertex vertTemp in newPoly.GetVertexArray())
                        {
                            BaseEdge[] allConnected = vertTemp.GetEdgeArray();
                            foreach (Edge edgeAll in allConnected)
                            {
                                if (isolatedEdges.Contains(edgeAll))
                                {
                                    if (edgeAll != edge)
                                    {
                                        newOpenEdgeOccured = true;
                                    }
                                    vertTemp.RemoveEdge(edgeAll);
                                    break;
                                }
                            }
                        }

                        // Loop edges that bordered either old face are repointed to the new face
                        // on that side only.
                        foreach (Edge edgeTemp in newPoly.GetEdgeArray())
                        {
                            if (bothPolys.Contains(edgeTemp.polyA))
                            {
                                edgeTemp.polyA = newPoly;
                            }
                            else if (bothPolys.Contains(edgeTemp.polyB))
                            {
                                edgeTemp.polyB = newPoly;
                            }
                        }
                        // Smoothing-group references to the two old faces are replaced with the
                        // new face before those faces are unregistered.
                        foreach (Vertex vertTemp in newPoly.GetVertexArray())
                        {
                            ArrayList allPolys = vertTemp.GetAllPolysFromSmoothGroups();
                            ArrayList polysToReplace = new ArrayList();
                            foreach (Polygon polyTemp in allPolys)
                            {
                                if (bothPolys.Contains(polyTemp))
                                {
                                    polysToReplace.Add(polyTemp);
                                }
                            }
                            vertTemp.ReplacePolys(polysToReplace, newPoly);
                        }
                        if (optimizePoly)
                        {
                            OptimizePolyTriangleFace(newPoly);
                        }
                        component.RemovePolysFromArray(bothPolys);

                        // Chain edges and the chain's inner vertices are unregistered last, after
                        // nothing points at them.
                        foreach (Edge edgeTemp in isolatedEdges)
                        {
                            component.RemoveEdgeFromArray(edgeTemp);
                        }
                        foreach (Vertex vertTemp in isolatedVertices)
                        {
                            component.RemoveVertexFromArray(vertTemp);
                        }
                        	
                        return true;
                    }
                }
                else if (isPolyInvalid)
                {
                    if (checkingOnly)
                    {
                        return false;
                    }
                    if (RemoveOpenEdge(component, edge, out isolatedVertices, out isolatedEdges))
                    {
                        newOpenEdgeOccured = true;
                        return true;
                    }
                }
            }
            else
            {
                // The edge lies in a closed ring of two-edge vertices, so there is no chain end to
                // merge from and the faces are deleted.
                if (checkingOnly)
                {
                    return false;
                }
                if (RemoveOpenEdge(component, edge, out isolatedVertices, out isolatedEdges))
                {
                    newOpenEdgeOccured = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins the edges left in each face, after isolatedEdges are removed, into one ordered
        /// loop in newPolyEdges. It returns false and sets resultPolygonInvalid when a face keeps
        /// no edges, two faces keep the same edge, a run touches neither end of the loop, or the
        /// loop fails the vertex checks. A null or unregistered face returns false with the flag
        /// left false. The loop is reversed when it runs the same way as a neighbouring face along
        /// a shared edge.
        /// </summary>
        public static bool FindEnclosedPolyEdges(ArrayList polys, ArrayList isolatedEdges, Vertex refStartVertex, out ArrayList newPolyEdges, out bool resultPolygonInvalid)
        {
            bool refStartVertexTriggerAndChecking = false;
            resultPolygonInvalid = false;
            newPolyEdges = new ArrayList();
            int refIndex = -1;
            refIndex = 0;
            
            for (int i = 0; i < polys.Count; i++) 
            {
                // refIndex is 0, so faces are handled in list order.
                Polygon poly = (Polygon)polys[(refIndex + i) % polys.Count];
                if (poly == null || ! poly.ContainedInComponent())
                {
                    return false;
                }
                ArrayList singlePolyEdges = new ArrayList();
                bool refEdgeEncountered = false;
                int validEdgeStartIndex = 0;
                BaseEdge[] arry = poly.GetEdgeArray();
                // Finds the first kept edge after the removed ones. Example: edges [a, x, b, c]
                // with x removed give start index 2. With no removed edge, or only removed edges
                // at the end such as [a, b, x], the start stays 0.
                for (int k = 0; k < arry.Length; k++)
                {
                    Edge edge = (Edge)arry[k];
                    if (isolatedEdges.Contains(edge))
                    {
                        refEdgeEncountered = true;
                        continue;
                    }
                    if (refEdgeEncountered)
                    {
                        validEdgeStartIndex = k;
                        break;
                    }
                }
                
                int validEdgesAmount = 0;
                foreach (Edge edge in arry)
                {
                    if (! isolatedEdges.Contains(edge))
                    {
                        validEdgesAmount++;
                    }
                }

                // The run is validEdgesAmount consecutive edges from the start index, wrapping
                // around. [a, x, b, c] gives b, c, a, which equals the kept edges when the removed
                // ones form one contiguous block.
                for (int keyerror = 0; keyerror < validEdgesAmount; keyerror++)
                {
                    singlePolyEdges.Add(arry[(keyerror + validEdgeStartIndex) % arry.Length]);
                }

                // Every edge of this face was removed, so no loop can pass through it.
                if (singlePolyEdges.Count == 0)
                {
                    resultPolygonInvalid = true;
                    return false;
                }
                // An edge kept by two faces would appear twice in the loop.
                foreach (Edge edgeTemp in singlePolyEdges)
                {
                    foreach (Edge edgeTempInResult in newPolyEdges)
                    {
                        if (edgeTempInResult == edgeTemp)
                        {
                            resultPolygonInvalid = true;
                            return false;
                        }
                    }
                }
                if (newPolyEdges.Count == 0 || refStartVertexTriggerAndChecking)
                {
                    foreach (Edge edgeTemp in singlePolyEdges)
                    {
                        newPolyEdges.Add(edgeTemp);
                    }
                }
                else
                {
                    // The run is spliced at whichever end of the loop shares a vertex with it, and
                    // it is reversed when needed so the touching edges sit next to each other. The
                    // cases are tried in order: loop start with run start, loop start with run
                    // end, loop end with run start, and loop end with run end.
                    Edge edgeInNewEdges = (Edge)newPolyEdges[0];
                    Edge edgeInNewEdgesEnd = (Edge)newPolyEdges[newPolyEdges.Count - 1];
                    Edge edgeInNewPolyEdge = (Edge)singlePolyEdges[0];
                    Edge edgeInNewPolyEdgeEnd = (Edge)singlePolyEdges[singlePolyEdges.Count - 1];

                    if (edgeInNewEdges.vertA == edgeInNewPolyEdge.vertA || edgeInNewEdges.vertA == edgeInNewPolyEdge.vertB ||
                        edgeInNewEdges.vertB == edgeInNewPolyEdge.vertA || edgeInNewEdges.vertB == edgeInNewPolyEdge.vertB)
                    {
                        // With a single edge in the loop, the shared endpoint decides the side. A
                        // shared vertA puts the run in front, any other match goes behind.
                        if (newPolyEdges.Count == 1)
                        {
                            if (edgeInNewEdges.vertA == edgeInNewPolyEdge.vertA || edgeInNewEdges.vertA == edgeInNewPolyEdge.vertB)
                            {
                                // Inserting each edge at index 0 reverses the run. Example: run
                                // [p, q, r] before loop [e] gives [r, q, p, e], so p meets e.
                                foreach (Edge edgeNew in singlePolyEdges)
                                {
                                    newPolyEdges.Insert(0, edgeNew);
                                }
                            }
                            else 
                            {
                                foreach (Edge edgeNew in singlePolyEdges)
                                {
                                    newPolyEdges.Add(edgeNew);
                                }
                            }
                        }
                        else
                        {
                            foreach (Edge edgeNew in singlePolyEdges)
                            {
                                newPolyEdges.Insert(0, edgeNew);
                            }
                        }
                    }
                    else if (edgeInNewEdges.vertA == edgeInNewPolyEdgeEnd.vertA || edgeInNewEdges.vertA == edgeInNewPolyEdgeEnd.vertB ||
                        edgeInNewEdges.vertB == edgeInNewPolyEdgeEnd.vertA || edgeInNewEdges.vertB == edgeInNewPolyEdgeEnd.vertB)
                    {
                        if (newPolyEdges.Count == 1)
                        {
                            if (edgeInNewEdges.vertA == edgeInNewPolyEdgeEnd.vertA || edgeInNewEdges.vertA == edgeInNewPolyEdgeEnd.vertB)
                            {
                                // Inserting from last to first at index 0 keeps run order. [p, q,
                                // r] before [e] gives [p, q, r, e], so r meets e.
                                for (int keyerror = singlePolyEdges.Count - 1; keyerror > -1; keyerror--)
                                {
                                    newPolyEdges.Insert(0, singlePolyEdges[keyerror]);
                                }
                            }
                            else 
                            {
                                // Appending in reverse puts the run's last edge next to the loop's
                                // single edge: [e, r, q, p].
                                for (int n = singlePolyEdges.Count - 1; n > -1; n--)
                                {
                                    newPolyEdges.Add(singlePolyEdges[n]);
                                }
                            }
                        }
                        else
                        {
                            for (int n = singlePolyEdges.Count - 1; n > -1; n--)
                            {
                                newPolyEdges.Insert(0, singlePolyEdges[n]);
                            }
                        }
                    }
                    else if (edgeInNewEdgesEnd.vertA == edgeInNewPolyEdge.vertA || edgeInNewEdgesEnd.vertA == edgeInNewPolyEdge.vertB ||
                        edgeInNewEdgesEnd.vertB == edgeInNewPolyEdge.vertA || edgeInNewEdgesEnd.vertB == edgeInNewPolyEdge.vertB)
                    {
                        foreach (Edge edgeNew in singlePolyEdges)
                        {
                            newPolyEdges.Add(edgeNew);
                        }
                    }
                    else if (edgeInNewEdgesEnd.vertA == edgeInNewPolyEdgeEnd.vertA || edgeInNewEdgesEnd.vertA == edgeInNewPolyEdgeEnd.vertB ||
                        edgeInNewEdgesEnd.vertB == edgeInNewPolyEdgeEnd.vertA || edgeInNewEdgesEnd.vertB == edgeInNewPolyEdgeEnd.vertB)
                    {
                        // The run's last edge touches the loop's last edge, so the run is appended
                        // in reverse.
                        for (int n = singlePolyEdges.Count - 1; n > -1; n--)
                        {
                            newPolyEdges.Add(singlePolyEdges[n]);
                        }
                    }
                    else
                    {

                        // The run touches neither end of the loop, so the faces are not adjacent
                        // along the removed edges.
                        resultPolygonInvalid = true;
                        return false;
                    }
                }
            }

            if (refStartVertexTriggerAndChecking)
            {
                ArrayList edgesRearranged, vertListRearranged, orderReversed;
                Edge.SortEdgeArrays(newPolyEdges, out edgesRearranged, out vertListRearranged, out orderReversed);
                if (edgesRearranged.Count == 1)
                {
                    newPolyEdges = (ArrayList)edgesRearranged[0];
                    ArrayList vertListTemp = (ArrayList)vertListRearranged[0];
                    bool verReversedTemp = (bool)orderReversed[0];
                    if (! verReversedTemp)
                    {
                        resultPolygonInvalid = true;
                        return false;
                    }
                }
            }
            ArrayList vertSequenceForChecking;
            bool vertsResult;
            // The ordered vertex sequence must come back from the loop, or the result is invalid.
            Edge.RetrieveOrderdVerticesFromEdgeLoop(newPolyEdges, out vertSequenceForChecking, out vertsResult);
            if (! vertsResult)
            {
                resultPolygonInvalid = true;
                return false;
            }
            bool duplicatedVertexFound = false;
            // Any vertex that appears twice means the loop touches itself. The break leaves only
            // the inner loop, but the flag stays set.
            for (int outerVertexToCheck = 0; outerVertexToCheck < vertSequenceForChecking.Count - 1; outerVertexToCheck++)
            {
                for (int innerVertexToCheck = outerVertexToCheck + 1; innerVertexToCheck < vertSequenceForChecking.Count; innerVertexToCheck++)
                {
                    if (vertSequenceForChecking[outerVertexToCheck] == vertSequenceForChecking[innerVertexToCheck])
                    {
                        duplicatedVertexFound = true;
                        break;
                    }
                }
            }
            if (duplicatedVertexFound)
            {
                resultPolygonInvalid = true;
                return false;
            }
            
            // for inverting connections among polygons
            bool needToInvert = false;
            bool invertChecked = false;
            // Only the first loop edge with faces on both sides decides orientation. The neighbour
            // is its face that is not in polys.
            for (int edgeCounter = 0; edgeCounter < newPolyEdges.Count; edgeCounter++)
            {
                Edge edgeToCheck = (Edge)newPolyEdges[edgeCounter];
                BasePolygon polyA = edgeToCheck.polyA;
                BasePolygon polyB = edgeToCheck.polyB;
                if (polyA != null && polyB != null)
                {
                    // The previous edge wraps around. With 5 edges, edge 0 pairs with edge (5 + 0
                    // - 1) % 5 = 4.
                    Edge edgeBefore = (Edge)newPolyEdges[(newPolyEdges.Count + edgeCounter - 1) % newPolyEdges.Count];
                    Edge edgeNow = (Edge)newPolyEdges[edgeCounter];

                    BaseVertex tempVertCommon = edgeNow.vertA;
                    BaseVertex tempOtherVertFromNow = edgeNow.vertB;
                    // tempVertCommon is the endpoint this edge shares with the previous edge, and
                    // tempOtherVertFromNow is its other end.
                    if (edgeBefore.vertA != edgeNow.vertA && edgeBefore.vertB != edgeNow.vertA)
                    {
                        tempVertCommon = edgeNow.vertB;
                        tempOtherVertFromNow = edgeNow.vertA;
                    }

                    BasePolygon otherPoly = polys.Contains(polyA) ? polyB : polyA;
                    if (otherPoly != null)
                    {
                        invertChecked = true;
                        BaseVertex[] tempVerts = otherPoly.GetVertexArray();
                        for (int i = 0; i < tempVerts.Length; i++)
                        {
                            if (tempVerts[i] == tempVertCommon)
                            {
                                // If the neighbour lists the same two vertices in the same order,
                                // the new loop would run the same way along the shared edge, so it
                                // is reversed.
                                if (tempVerts[(i + 1) % tempVerts.Length] == tempOtherVertFromNow)
                                {
                                    needToInvert = true;
                                }
                                break;
                            }
                        }
                    }
                }
                if (invertChecked)
                {
                    break;
                }
            }
            if (needToInvert)
            {
                ArrayList correctOrientedEdges = new ArrayList();
                for (int i = newPolyEdges.Count - 1; i > -1; i--)
                {
                    correctOrientedEdges.Add(newPolyEdges[i]);
                }
                newPolyEdges = correctOrientedEdges;
            }
            return true;
        }

        /// <summary>
        /// Follows startEdge away from startVertex through vertices that have exactly two edges.
        /// Every edge passed goes into edges, and every two-edge vertex passed through goes into
        /// vertices. The end vertex is not added. Example: S, e1 to P (two edges), e2 to Q (three
        /// edges) gives edges [e1, e2] and vertices [P].
        /// </summary>
        public static void FindSingleEdgeLine(Vertex startVertex, Edge startEdge, out ArrayList edges, out ArrayList vertices)
        {
            edges = new ArrayList();
            vertices = new ArrayList();

            Edge edgeTemp = startEdge;
            Vertex vertTemp = startVertex;
            
            //search if the edge belongs to poly
            while (true)
            {
                edges.Add(edgeTemp);
                // vertNext is the end of the current edge away from the vertex just left.
                Vertex vertNext = (edgeTemp.vertA != vertTemp) ? (Vertex)edgeTemp.vertA : (Vertex)edgeTemp.vertB;
                BaseEdge[] edgesConnected = vertNext.GetEdgeArray();
                if (edgesConnected.Length != 2)
                {
                    // reach the end of edge loop, or other situation
                    break;
                }
                vertTemp = vertNext;
                // From a two-edge vertex, the next edge is the one that is not the current edge.
                edgeTemp = (edgesConnected[0] != edgeTemp) ? (Edge)edgesConnected[0] : (Edge)edgesConnected[1];
                if (vertTemp == startVertex)
                {
                    // startVertex Found again
                    break;
                }
                vertices.Add(vertTemp);
            }
        }

        /// <summary>
        /// Welds only within one component, and only when exactly one edge joins the two vertices.
        /// Each face on that edge that is a triangle whose other edges each lack a face on at least
        /// one side is removed, and vertA's position is set to vertB's. Returns true when one of
        /// those triangles is no longer registered after RemovePolygons.
        /// </summary>
        public static bool WeldTwoVerticesWithSingleTriChecking(Vertex vertA, Vertex vertB)
        {
            if (vertA.component == vertB.component)
            {
                Polygon polyA = null;
                Polygon polyB = null;
                if (polyA == null)
                {
                    //search poly method
                    Edge sharedEdge = null;
                    foreach (Edge edge in vertA.GetEdgeArray())
                    {
                        BaseVertex vert1 = edge.vertA;
                        BaseVertex vert2 = edge.vertB;
                        if (vert1 == vertB || vert2 == vertB)
                        {
                            // A second edge between the same two vertices clears sharedEdge, and
                            // nothing is welded.
                            if (sharedEdge == null)
                            {
                                sharedEdge = (Edge)edge;
                            }
                            else
                            {
                                sharedEdge = null;
                                break;
                            }
                        }
                    }
                    if (sharedEdge != null)
                    {
                        BasePolygon potentialPolyA = sharedEdge.polyA;
                        BasePolygon potentialPolyB = sharedEdge.polyB;
                        if (potentialPolyA != null)
                        {
                            BaseEdge[] edgesA = potentialPolyA.GetEdgeArray();
                            if (edgesA.Length == 3)
                            {
                                bool allEdgesEmpty = true;
                                foreach (Edge edgeTemp in edgesA)
                                {
                                    // The flag stays true only if every edge of the triangle other
                                    // than the shared edge has no face on at least one side.
                                    if (edgeTemp != sharedEdge && edgeTemp.polyA != null && edgeTemp.polyB != null)
                                    {
                                        allEdgesEmpty = false;
                                        break;
                                    }
                                }
                                if (allEdgesEmpty)
                                {
                                    polyA = (Polygon)potentialPolyA;
                                }
                            }

                        }
                        if (potentialPolyB != null)
                        {
                            BaseEdge[] edgesB = potentialPolyB.GetEdgeArray();
                            if (edgesB.Length == 3)
                            {
                                bool allEdgesEmpty = true;
                                foreach (Edge edgeTemp in edgesB)
                                {
                                    if (edgeTemp != sharedEdge && edgeTemp.polyA != null && edgeTemp.polyB != null)
                                    {
                                        allEdgesEmpty = false;
                                        break;
                                    }
                                }
                                if (allEdgesEmpty)
                                {
                                    polyB = (Polygon)potentialPolyB;
                                }
                            }
                        }
                    }

                }
                if (polyA != null || polyB != null)
                {
                    // it is a triangle, remove it
                    foreach (Polygon polyTemp in vertA.component.ar_Polys)
                    {
                        // Selection is reset so that only the triangles to be removed are
                        // selected.
                        polyTemp.selected = (polyTemp == polyA || polyTemp == polyB);
                    }
                    
                    // The position is copied through each vertex's index into its component's
                    // geometry array. Both vertices belong to the same component here.
                    vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX = vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;
                    ArrayList polyToRemove = new ArrayList();
                    if (polyA != null)
                    {
                        polyToRemove.Add(polyA);
                    }
                    if (polyB != null)
                    {
                        polyToRemove.Add(polyB);
                    }
                    RemovePolygons((Component)vertA.component, polyToRemove);

                    // && binds tighter than ||, so this is true when either marked triangle was
                    // actually unregistered.
                    if (polyA != null && ! polyA.ContainedInComponent() || polyB != null && ! polyB.ContainedInComponent())
                    {
                        return true;
                    }
                    return false;

                }
            }
            return false;
        }

    }
}
