/*
 * Prepares a mesh component for a plane cut by doubling selected edges and splitting their end
 * vertices so the surface can separate. SpliteCutJoints stamps polygon and edge sides from each
 * joint's groups. Then, for each cut route not yet split, SplitSingleCutRoute reclassifies the
 * polygons around the route's endpoints with FindVertexEdgeSideNature and doubles the route's
 * edges through SplitAlongEdgs with vertex splitting off. SplitSingleVertexRoute does the same
 * classification for a lone vertex and splits only that vertex. The shared state is the side flags
 * in the component's aid-info arrays: classification writes them, and the open-edge branch of
 * SplitAlongEdgs flips them.
 */
using System;
using System.Collections;
using System.Linq;
using LanlaNor;
using SlimDX;
using static LanlaNor.AnimationDesign.ModelDesigner;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Convenience overload for callers that do not need the vertex pairs; it forwards every
        /// flag unchanged and discards the fixedVerts and splitVerts lists.
        /// </summary>
        private static ArrayList SplitAlongEdgs(ArrayList edgesIn, ArrayList excludingVertices, Boolean vertexSplitingSuppressed,  Component component, Boolean splitUnconditional, Boolean markSplitItemLink, Boolean splitOpenEdge, out Boolean hasActionDone)
        {
            ArrayList fixedVerts;
            ArrayList splitVerts;
           return SplitAlongEdgs(edgesIn, excludingVertices, vertexSplitingSuppressed, component, splitUnconditional, markSplitItemLink, splitOpenEdge, out hasActionDone, out fixedVerts, out splitVerts);
        }

        /// <summary>
        /// Returns one entry per input edge, in input order: the edge's new partner, or null when
        /// no split edge was produced. fixedVerts and splitVerts are filled index-aligned, each
        /// original endpoint beside the vertex split from it. hasActionDone reports edge splits
        /// when vertex splitting is suppressed, and vertex splits otherwise.
        /// </summary>
        private static ArrayList SplitAlongEdgs(ArrayList edgesIn, ArrayList excludingVertices, Boolean vertexSplitingSuppressed, Component component, Boolean splitUnconditional, Boolean markSplitItemLink, Boolean splitOpenEdge, out Boolean hasActionDone, out ArrayList fixedVerts , out ArrayList splitVerts)
        {
            fixedVerts = new ArrayList();
            splitVerts = new ArrayList();
            // Called before any new edge or vertex is added, with the input edge count as both of
            // its first two arguments.
            component.AllocateNewGeometryInMemory(edgesIn.Count, edgesIn.Count, 0);
            hasActionDone = false;
            // edges and edgesOut stay index-aligned, because each pass of the loop below adds
            // exactly one entry to edgesOut. The vertex pass depends on this, since it reads
            // edges[i] as the source of edgesOut[i].
            ArrayList edges = new ArrayList();
            foreach (Edge e in edgesIn)
            {
                edges.Add(e);
            }

            ArrayList edgesOut = new ArrayList();

            for (Int32 i = 0; i < edges.Count; i++)
            {
                Edge edge = (Edge)edges[i];
                BaseVertex vert0 = BaseEdge.GetVertA(edge);
                BaseVertex vert1 = BaseEdge.GetVertB(edge);

                // Both endpoints of every input edge have their smooth group marked modified, even
                // if the edge ends up with no split partner.
                if (vert0.vertexSmoothGroupInfoRecord != null){
                    vert0.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                }
                  if (vert1.vertexSmoothGroupInfoRecord != null)
                  {
                      vert1.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                  }

                     
                // An open edge is one with at least one missing polygon. `&` evaluates both
                // operands, and only splitOpenEdge decides whether such an edge is duplicated here
                // rather than passed to CreateSplitEdge.
                if (((BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null) & splitOpenEdge) == true)
                {
                    // The duplicate shares both endpoints with the source edge and is registered
                    // in each vertex's edge list, so the two edges are parallel until the vertices
                    // are split.
                    Edge newEdge = new Edge(component);
                    component.AddEdgeIntoArray(newEdge);
                    BaseEdge.SetVertA(newEdge, BaseEdge.GetVertA(edge));
                    BaseVertex.AddEdge(BaseEdge.GetVertA(newEdge), newEdge);

                    BaseEdge.SetVertB(newEdge, BaseEdge.GetVertB(edge));
                    BaseVertex.AddEdge(BaseEdge.GetVertB(newEdge), newEdge);
                     
                    edgesOut.Add(newEdge);
                    // The original edge's side is flipped first, and the duplicate then takes the
                    // negation of the flipped value. If the original was on the positive side
                    // (true), it becomes false and the duplicate becomes true, so the pair ends up
                    // on opposite sides.
                    component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = !component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide;
                    component.ar_EdgeModelingAidInfos[newEdge.edgeIndexInArray].onPositiveSide = !component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide;
                    
                    if (markSplitItemLink == true)
                    {
                        // When links are requested, each edge of the pair records the other as its
                        // split partner.
                        component.ar_EdgeModelingAidInfos[newEdge.edgeIndexInArray].splitEdge = edge;
                        component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].splitEdge = newEdge;
                    }

                }
                else
                {
                    // CreateSplitEdge may return null, and that null is still added so the indexes
                    // stay aligned; the vertex pass skips such entries.
                    Edge newEdge = CreateSplitEdge(edge, splitUnconditional, markSplitItemLink);
                    edgesOut.Add(newEdge);

                }

            }

            // This is provisional: true as soon as any split edge exists. The vertex pass below
            // overwrites it unless vertexSplitingSuppressed is set.
            foreach (Edge ref_e in edgesOut)
            {
                if (ref_e != null)
                {
                    hasActionDone = true;
                    break;
                }
            }

            if (vertexSplitingSuppressed == false)
            {

                ArrayList splitedVertices = new ArrayList();


               
                    if (edges.Count > 2)
                    {
                        Edge firstEdge = (Edge)edges[0];
                        Edge lastEdge = (Edge)edges[edges.Count - 1];
                        if (BaseEdge.GetVertA(firstEdge) == BaseEdge.GetVertA(lastEdge) || BaseEdge.GetVertA(firstEdge) == BaseEdge.GetVertB(lastEdge) || BaseEdge.GetVertB(firstEdge) == BaseEdge.GetVertA(lastEdge) || BaseEdge.GetVertB(firstEdge) == BaseEdge.GetVertB(lastEdge))
                        {
                            Vertex broachVertex;
                            Edge secondEdge = (Edge)edges[1];
                            if (BaseEdge.GetVertA(firstEdge) != BaseEdge.GetVertA(secondEdge) && BaseEdge.GetVertA(firstEdge) != BaseEdge.GetVertB(secondEdge))
                            {
                                broachVertex = (Vertex)BaseEdge.GetVertA(firstEdge);
                            }
                            else
                            {
                                broachVertex = (Vertex)BaseEdge.GetVertB(firstEdge);
                            }

                            int selectedEdgeCountInVertex = 0;
                            foreach (Edge e in BaseVertex.GetEdgeArray(broachVertex))
                            {

                                if (edges.Contains(e) == true)
                                {
                                    selectedEdgeCountInVertex = selectedEdgeCountInVertex + 1;

                                }
                            }
                        }

                    }                

                int Count = edgesOut.Count;

                ArrayList splitedVertexPairs = new ArrayList();


                // Walks the split results by index and splits both endpoints of each source edge
                // that gained a partner.
                for (int i = 0; i < Count; i++)
                {
                    if (edgesOut[i] != null)
                    {
                        Edge srcEdge = (Edge)edges[i];
                        Edge edgeItem = (Edge)edgesOut[i];

                        Vertex vertex_a = (Vertex)BaseEdge.GetVertA(srcEdge);
                        Vertex vertex_b = (Vertex)BaseEdge.GetVertB(srcEdge);

                        // Collects only edges at vertex_a with no polygon on either side; `&`
                        // requires both polygons to be null.
                        ArrayList vertex_a_open_edge = new ArrayList();
                        foreach (Edge sharedEdge in BaseVertex.GetEdgeArray(vertex_a))
                        {
                            if (BaseEdge.GetPolyA(sharedEdge) == null & BaseEdge.GetPolyB(sharedEdge) == null)
                            {
                                vertex_a_open_edge.Add(sharedEdge);
                            }
                        }

                        // splitedVertexPairs holds originals and their new vertices alternately,
                        // so each vertex is handled at most once. With edges A-B and B-C, B is
                        // split while handling A-B and skipped for B-C.
                        if (splitedVertexPairs.Contains(vertex_a) == false)
                        {
                            if (excludingVertices == null || excludingVertices.Contains(vertex_a) == false)
                            {
                                // With fewer than two polygon-less edges, CreateSplitVertex does
                                // the split. When splitUnconditional is set, it is also given this
                                // edge's new partner.
                                if (vertex_a_open_edge.Count < 2)
                                {
                                    Vertex splitedVertex = CreateSplitVertex(vertex_a, splitUnconditional == true ? edgeItem : null, markSplitItemLink);
                                    if (splitedVertex != null)
                                    {
                                        splitedVertices.Add(splitedVertex);
                                    }

                                    // The pair is recorded even when CreateSplitVertex returned
                                    // null. This keeps fixedVerts and splitVerts aligned, but
                                    // splitVerts can then hold null, and the null also enters
                                    // splitedVertexPairs.
                                    splitedVertexPairs.Add(vertex_a);
                                    
                                    splitedVertexPairs.Add(splitedVertex);
                                    fixedVerts.Add(vertex_a);
                                    splitVerts.Add(splitedVertex);
                                }
                                else
                                {
                                    // With two or more polygon-less edges, the vertex is split by
                                    // hand: a new vertex at the same position takes over all of
                                    // those edges.
                                    Vertex newVertex = new Vertex(vertex_a.component);
                                    component.AddVertexIntoComponent(newVertex);
                                    splitedVertices.Add(newVertex);
                                  
                                    newVertex.component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vPos_XXX = vertex_a.component.ar_VertexGeometryInfos[vertex_a.vertexIndexInArray].vPos_XXX;

                                    if (markSplitItemLink == true)
                                    {
                                        newVertex.splitVertex = vertex_a;
                                        vertex_a.splitVertex =  newVertex;
                                    }

                                    // The move takes three steps: list the edges on the new
                                    // vertex, remove them from the old one, then repoint each
                                    // edge's matching endpoint. Skipping the last step would leave
                                    // edges that the new vertex lists still ending at vertex_a.
                                    BaseVertex.AssignEdges(newVertex, vertex_a_open_edge);
                                    foreach (Edge sharedEdge in vertex_a_open_edge)
                                    {
                                        BaseVertex.RemoveEdge(vertex_a, sharedEdge);
                                    }

                                    foreach (Edge sharedEdge in vertex_a_open_edge)
                                    {
                                        if (BaseEdge.GetVertA(sharedEdge) == vertex_a)
                                        {
                                            BaseEdge.SetVertA(sharedEdge, newVertex);
                                        }
                                        else
                                        {
                                            BaseEdge.SetVertB(sharedEdge, newVertex);
                                        }
                                    }

                                    splitedVertexPairs.Add(vertex_a);
                                    splitedVertexPairs.Add(newVertex);

                                    fixedVerts.Add(vertex_a);
                                    splitVerts.Add(newVertex);

                             
                                    // The new vertex's attaching-group u and v are the original's
                                    // plus 2.0. For example, (0.25, 0.5) becomes (2.25, 2.5).
                                    component.ar_VertexAttachingGroupInfos[newVertex.vertexIndexInArray].attachingGroup0.u = component.ar_VertexAttachingGroupInfos[vertex_a.vertexIndexInArray].attachingGroup0.u + 2.0f;
                                    component.ar_VertexAttachingGroupInfos[newVertex.vertexIndexInArray].attachingGroup0.v = component.ar_VertexAttachingGroupInfos[vertex_a.vertexIndexInArray].attachingGroup0.v + 2.0f;

                                    // Passes the new vertex with its source vertex to
                                    // SetNewVertexSymmetryNatrue, as the last step of the manual
                                    // split.
                                    SetNewVertexSymmetryNatrue(newVertex, vertex_a); 
                                }
                            }
                        }

                        

                        {
                            // Mirrors the vertex_a handling for the other endpoint. Here the
                            // polygon-less edges are gathered before the already-split check, so
                            // they are collected even when vertex_b is skipped.
                            ArrayList vertex_b_open_edge = new ArrayList();
                            foreach (Edge sharedEdge in BaseVertex.GetEdgeArray(vertex_b))
                            {
                                if (BaseEdge.GetPolyA(sharedEdge) == null & BaseEdge.GetPolyB(sharedEdge) == null)
                                {
                                    vertex_b_open_edge.Add(sharedEdge);
                                }
                            }

                            if (splitedVertexPairs.Contains(vertex_b) == false)
                            {
                                if (excludingVertices == null || excludingVertices.Contains(vertex_b) == false)
                                {
                                    if (vertex_b_open_edge.Count < 2)
                                    {
                                        Vertex splitedVertex = CreateSplitVertex(vertex_b, splitUnconditional == true ? edgeItem : null, markSplitItemLink);
                                        if (splitedVertex != null)
                                        {
                                            splitedVertices.Add(splitedVertex);
                                        }

                                        splitedVertexPairs.Add(vertex_b);
                                        splitedVertexPairs.Add(splitedVertex);
                                    
                                        fixedVerts.Add(vertex_b);
                                        splitVerts.Add(splitedVertex);

                                    }
                                    else
                                    {
                                        Vertex newVertex = new Vertex(vertex_b.component);
                                        component.AddVertexIntoComponent(newVertex);
                                        splitedVertices.Add(newVertex);
                                      
                                        newVertex.component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vPos_XXX = vertex_b.component.ar_VertexGeometryInfos[vertex_b.vertexIndexInArray].vPos_XXX;


                                        if (markSplitItemLink == true)
                                        {
                                            newVertex.splitVertex = vertex_b;
                                            vertex_b.splitVertex = newVertex;
                                        }


                                        BaseVertex.AssignEdges(newVertex, vertex_b_open_edge);
                                        foreach (Edge sharedEdge in vertex_b_open_edge)
                                        {
                                            BaseVertex.RemoveEdge(vertex_b, sharedEdge);
                                        }

                                        foreach (Edge sharedEdge in vertex_b_open_edge)
                                        {
                                            if (BaseEdge.GetVertA(sharedEdge) == vertex_b)
                                            {
                                                BaseEdge.SetVertA(sharedEdge, newVertex);
                                            }
                                            else
                                            {
                                                BaseEdge.SetVertB(sharedEdge, newVertex);
                                            }
                                        }

                                        splitedVertexPairs.Add(vertex_b);
                                        splitedVertexPairs.Add(newVertex);

                                        fixedVerts.Add(vertex_b);
                                        splitVerts.Add(newVertex);

                                      
                                        component.ar_VertexAttachingGroupInfos[newVertex.vertexIndexInArray].attachingGroup0.u = component.ar_VertexAttachingGroupInfos[vertex_b.vertexIndexInArray].attachingGroup0.u + 2.0f;
                                        component.ar_VertexAttachingGroupInfos[newVertex.vertexIndexInArray].attachingGroup0.v = component.ar_VertexAttachingGroupInfos[vertex_b.vertexIndexInArray].attachingGroup0.v + 2.0f;

                                        SetNewVertexSymmetryNatrue(newVertex, vertex_b);
                                    }
                                }
                            }
                        }
                    }
                }

                // Replaces the edge-based result with whether any vertex was produced. If edges
                // were split but every endpoint was excluded or already handled, this yields
                // false.
                hasActionDone = splitedVertices.Count > 0;
              
            }

            return edgesOut;
        }

        /// <summary>
        /// Classifies the polygons around one vertex against the cut plane, then splits that vertex
        /// with no partner edge and no links. Success means CreateSplitVertex returned a vertex.
        /// </summary>
        private static void SplitSingleVertexRoute(Vertex vertex, Component component, SlimDX.Vector3  planePt, SlimDX.Vector3 planeNormal, out Boolean hasActionDone)
        {
            hasActionDone = false;
            FindVertexEdgeSideNature(vertex, component, planePt, planeNormal);
            if (CreateSplitVertex(vertex, null, false) != null)
            {
                hasActionDone = true;
            }
        }

        /// <summary>
        /// Sides are assigned from the plane before splitting. Each endpoint of every route edge is
        /// classified, so a vertex shared by two edges is classified twice against the same plane.
        /// </summary>
        private static void SplitSingleCutRoute(ArrayList edges, ArrayList excludingVertices, Component component, SlimDX.Vector3 planePt, SlimDX.Vector3 planeNormal, out Boolean hasActionDone)
        {
            hasActionDone = false;
            foreach (Edge edgeItem in edges)
            {
                for(int i = 0; i < 2 ; i++){
                    Vertex vert = null;
                    if (i==0)
                     {
                        vert = (Vertex)BaseEdge.GetVertA(edgeItem);
                     }
                     else
                     {
                         vert = (Vertex)BaseEdge.GetVertB(edgeItem);
                     }

                     FindVertexEdgeSideNature(vert, component, planePt, planeNormal);
                }
            }

            // Vertex splitting is suppressed, and unconditional splitting, links and open-edge
            // duplication are all off, so every edge goes through CreateSplitEdge. hasActionDone
            // is true if any of those calls returned an edge.
            SplitAlongEdgs(edges, excludingVertices, true, component, false, false, false, out hasActionDone);

        }

        /// <summary>
        /// Applies joint-group sides to polygons and edges, then splits each cut route once.
        /// hasActionDone is true if any route split produced an edge.
        /// </summary>
        private static void SpliteCutJoints(ArrayList cutJoints, Component component, SlimDX.Vector3 planePt, SlimDX.Vector3 planeNormal, out Boolean hasActionDone)
        {
            hasActionDone = false;
            // Clears generalFlag on every edge; null slots in ar_Edges are skipped.
            foreach (Edge item in component.ar_Edges)
            {
                if (item != null)
                {
                    item.generalFlag = false;
                }

            }


            // Each polygon in a group, and every edge of that polygon, takes the group's side. An
            // edge shared by polygons of different groups keeps the value of the group processed
            // last.
            foreach (CutJoint item in cutJoints)
            {
                
               foreach(CutJointGroup group in item.jointGroups)
               {
                  foreach(Polygon item0 in group.polys)
                  {
                      component.ar_PolygonModelingAidInfos[item0.polyIndexInArray].OnPositiveSide = group.OnPositiveSide;
                      foreach (Edge edge in BasePolygon.GetEdgeArray(item0))
                       {
                           component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = group.OnPositiveSide;
                       }
                   }
               }




               
            }

            foreach (CutJoint item in cutJoints)
            {
            }


            foreach (CutJoint item in cutJoints)
            {

                foreach (CutJointGroup group in item.jointGroups)
                {
                    foreach (Polygon item0 in group.polys)
                    {
                       component.ar_PolygonModelingAidInfos[item0.polyIndexInArray].OnPositiveSide = group.OnPositiveSide;
                        foreach (Edge edge in BasePolygon.GetEdgeArray(item0))
                        {
                              component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = group.OnPositiveSide;
                        }
                    }
                }
            }


            // splited is set before the split is attempted. A route reached through several joints
            // is therefore split once, and a route with no edges is still marked as split.
            foreach (CutJoint item in cutJoints)
            {
                foreach (CutRoute route in item.cutPoint.cutRoutes)
                {
                    if (route.splited == false)
                    {
                        route.splited = true;
                        if (route.totalEdges.Count > 0)
                        {
                            Boolean markActionDone;
                            // The classification inside this call rewrites the sides of the
                            // polygons around the route's endpoints, replacing the group sides
                            // stamped above for those polygons.
                            SplitSingleCutRoute(route.totalEdges, null, component, planePt, planeNormal, out markActionDone);
                            if (markActionDone == true)
                            {
                                hasActionDone = true;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Puts each polygon that uses vert on the positive or negative side of the plane, and
        /// copies that side to all of its edges; onCutPlane is cleared in every case.
        /// </summary>
        private static void FindVertexEdgeSideNature(Vertex vert, Component component, SlimDX.Vector3 planePt, SlimDX.Vector3 planeNormal)
        {
            // The tolerance band around the plane scales with the component's bounding radius.
            float snapRange = My3DUtil.GetSnapRange(component.boundingRadius);


            foreach (Polygon poly in BaseVertex.GetAllPolysFromSmoothGroups(vert))
            {
               


                BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
                

                // Keeps the signed distance of the vertex farthest from the plane. For distances
                // 0.3, -0.8 and 0.5, verifyDist becomes -0.8. Ties keep the first vertex, because
                // the comparison is strict, and starting at float.MinValue guarantees the first
                // vertex is taken.
                float verifyDist = 0;
                float currMaxDist = float.MinValue;
                foreach (Vertex item in BasePolygon.GetVertexArray(poly))
                {
                    // The dot product is the signed distance to the plane scaled by the length of
                    // planeNormal; it is positive on the side the normal points to.
                    float verifyDistOuter = Vector3.Dot(item.component.ar_VertexGeometryInfos[item.vertexIndexInArray].vPos_XXX - planePt, planeNormal);

                    if (Math.Abs(verifyDistOuter) > currMaxDist)
                    {
                        verifyDist = verifyDistOuter;
                        currMaxDist = Math.Abs(verifyDistOuter);
                    }
                }
                

                  // Beyond +snapRange the polygon is positive, and beyond -snapRange it is
                  // negative. A polygon whose farthest vertex lies within the band is also treated
                  // as positive.
                  if (verifyDist > snapRange)
                    {
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].OnPositiveSide = true;
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].onCutPlane = false;



                        // The side is written to every edge of the polygon. An edge shared with a
                        // polygon on the other side keeps the value of whichever polygon is
                        // visited last.
                        foreach (Edge edge in edges)
                        {
                            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = true;
                            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onCutPlane = false;
                        }
                    }
                    else if (verifyDist < (-snapRange))
                    {
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].OnPositiveSide = false;
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].onCutPlane = false;


                        foreach (Edge edge in edges)
                        {
                            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = false;
                            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onCutPlane = false;
                        }
                    }
                    else
                    {
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].OnPositiveSide = true;
                        component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].onCutPlane = false;


                        foreach (Edge edge in edges)
                        {
                            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onPositiveSide = true;
                            component.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].onCutPlane = false;
                        }
                    }
              
                
                
                        
            }
        }
    }
}
