/*
 * Splits a polygon's edges and corners away from its neighbours, builds an inset ring of quads
 * inside a polygon, sets subdivision crease weights on bridge edges, and sorts polygons or edges
 * into batches whose members do not touch. SplitPolygon and CreatePolygonInsetGeo both index the
 * polygon's vertex and edge arrays in step, so that edge i is treated as running from vertex i to
 * vertex i+1, and both wrap the index at the ends. Per-element data such as positions, colours,
 * skin weights, crease weights and modeling aids sits in the component's parallel arrays, indexed
 * by each element's vertexIndexInArray, edgeIndexInArray or polyIndexInArray. The two grouping
 * methods overwrite the generalFlag and generalFlag1 fields of the elements they visit.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        //splits original poly and creates inset poly

        //**************************************************SPLIT POLYGON******************************
        static void SplitPolygon(Component component, Polygon poly, out ArrayList arSplitEdges, out ArrayList arOriginalEdges)
        {

            // Vertex i and edge i are read in step; the vertex loop below finds the edges on
            // either side of vertex i by this pairing.
            BaseVertex[] arVertices = poly.GetVertexArray();
            BaseEdge[] arEdges = poly.GetEdgeArray();
            // Fixed to true, so every split edge and vertex is cross-linked to its counterpart
            // through splitEdge and splitVertex.
            bool setModelingAidsForNewEdges = true;  //whether to set the modeling aid fields that Edges have (e..g a pointer to the new split Edge
            // Filled by the edge loop with the split-side edge for each original edge at the same
            // index; the vertex loop reads it, so the edge loop must finish first.
            Edge[] arNewEdges = new Edge[arEdges.Length];


            for (int i = 0; i < arEdges.Length; i++)
            {
                Edge oldEdge = (Edge)arEdges[i];

                Edge newEdge;

                Polygon polyA = (Polygon)oldEdge.GetPolyA();
                Polygon polyB = (Polygon)oldEdge.GetPolyB();


                // A missing polygon on either side marks an edge on an open border. A new edge
                // takes over both polygon links from the old one, and the old edge is left
                // attached to no polygon.
                if (polyA == null || polyB == null)  //bridging edge
                {

                    newEdge = new Edge(component);
                    component.AddEdgeIntoArray(newEdge);

                    newEdge.SetVertA(oldEdge.GetVertA());
                    newEdge.GetVertA().AddEdge(newEdge);

                    newEdge.SetVertB(oldEdge.GetVertB());
                    newEdge.GetVertB().AddEdge(newEdge);

                    newEdge.SetPolyA(polyA);
                    newEdge.SetPolyB(polyB);

                    //then set the shared edge to nil 
                    oldEdge.SetPolyA(null);
                    oldEdge.SetPolyB(null);

                    //then replace edge
                    if (polyA != null)
                    {
                        polyA.ReplaceEdge(oldEdge, newEdge);
                    }
                    if (polyB != null)
                    {
                        polyB.ReplaceEdge(oldEdge, newEdge);

                    }

                    if (setModelingAidsForNewEdges)
                    {
                        // The cross-link goes both ways, so either edge can find its counterpart.
                        component.ar_EdgeModelingAidInfos[newEdge.edgeIndexInArray].splitEdge = oldEdge;
                        component.ar_EdgeModelingAidInfos[oldEdge.edgeIndexInArray].splitEdge = newEdge;
                    }

                }
                else  //normal edge that was just duplicated and 
                {
                    //then duplicate edge and change the connectivity around for the split
                    newEdge = Edge.Clone(oldEdge) as Edge;

                    oldEdge.GetVertA().AddEdge(newEdge);
                    oldEdge.GetVertB().AddEdge(newEdge);

                    if (setModelingAidsForNewEdges)
                    {
                        component.ar_EdgeModelingAidInfos[oldEdge.edgeIndexInArray].splitEdge = newEdge;
                        component.ar_EdgeModelingAidInfos[newEdge.edgeIndexInArray].splitEdge = oldEdge;
                    }

                    // In both branches, the side that holds poly moves to newEdge and the old edge
                    // keeps the neighbour. Here poly is taken to be polyB, so newEdge takes polyB
                    // into its A slot and oldEdge keeps polyA.
                    if (polyA != poly)
                    {
                        oldEdge.SetPolyB(null);

                        newEdge.SetPolyA(polyB);
                        newEdge.SetPolyB(null);

                        polyB.ReplaceEdge(oldEdge, newEdge);

                    }
                    else  //switch them for convenience and have newEdge become part of the original poly (or it won't get included in the inset poly
                    {
                        // The new edge always stores the split polygon in its A slot with B left
                        // empty, so every entry in arNewEdges has the same orientation.
                        oldEdge.SetPolyA(null); //it goes backwards for a split action because it loops backwards when creating the new edges in progress

                        newEdge.SetPolyA(polyA);
                        newEdge.SetPolyB(null);

                        polyA.ReplaceEdge(oldEdge, newEdge);

                    }

                }


                arNewEdges[i] = (Edge)newEdge;


            }

            for (int i = 0; i < arVertices.Length; i++)
            {
                Vertex oldVert = (Vertex)arVertices[i];


                // Each corner of poly gets its own copy of the vertex. The original stays with the
                // neighbouring polygons and the copy goes with the split polygon.
                Vertex newVert = Vertex.Clone(oldVert) as Vertex;  //new split vertex

                //set the proper color for split verts
                component.ar_VertexGeometryInfos[newVert.vertexIndexInArray].vertexColor = component.ar_VertexGeometryInfos[oldVert.vertexIndexInArray].vertexColor;
                // Colour and the subdivision hard-corner flag are copied across by hand, because
                // the split corner should look the same as the original.
                component.ar_VertexGeometryInfos[newVert.vertexIndexInArray].isSubdHardCorner = component.ar_VertexGeometryInfos[oldVert.vertexIndexInArray].isSubdHardCorner;

                //set appropriate bone weight info (this used to be part of the Vertex Clone method, but for multithreaded meshes, it caused all of the bone weighted sections of the mesh to have to move to render destroying the benefit of multithreading 
                if (oldVert.component.ar_VertexSkinInfos != null && oldVert.component.ar_VertexSkinInfos[oldVert.vertexIndexInArray].blendingFrameIndices != null && oldVert.component.ar_VertexSkinInfos[oldVert.vertexIndexInArray].blendingFrameIndices.Length > 0)
                {
                    // Fresh arrays are allocated and filled with CopyTo, so the two vertices do
                    // not share bone index or weight arrays. Later edits to one vertex's weights
                    // leave the other unchanged.
                    newVert.component.ar_VertexSkinInfos[newVert.vertexIndexInArray].blendingFrameIndices = new int[oldVert.component.ar_VertexSkinInfos[oldVert.vertexIndexInArray].blendingFrameIndices.Length];
                    oldVert.component.ar_VertexSkinInfos[oldVert.vertexIndexInArray].blendingFrameIndices.CopyTo(newVert.component.ar_VertexSkinInfos[newVert.vertexIndexInArray].blendingFrameIndices, 0);

                    newVert.component.ar_VertexSkinInfos[newVert.vertexIndexInArray].blendingWeights = new float[oldVert.component.ar_VertexSkinInfos[oldVert.vertexIndexInArray].blendingWeights.Length];
                    oldVert.component.ar_VertexSkinInfos[oldVert.vertexIndexInArray].blendingWeights.CopyTo(newVert.component.ar_VertexSkinInfos[newVert.vertexIndexInArray].blendingWeights, 0);
                }




                if (setModelingAidsForNewEdges)
                {
                    oldVert.splitVertex = newVert;
                    newVert.splitVertex = oldVert;
                }

                oldVert.GetEdgeArray();


                // Adding the length before taking the modulo keeps the index from going negative,
                // because in C# -1 % n is -1. For a quad at i = 0 this gives edge 3 and edge 0,
                // the two edges of poly that meet at vertex 0.
                Edge adjacentEdgeA = arNewEdges[(arNewEdges.Length + i - 1) % arNewEdges.Length];
                Edge adjacentEdgeB = arNewEdges[i];

                ArrayList arNewEdgesForVert = new ArrayList();
                arNewEdgesForVert.Add(adjacentEdgeA);
                arNewEdgesForVert.Add(adjacentEdgeB);

                // Collects the edges of the clone other than the two split-side edges. These go
                // back to the original vertex.
                ArrayList arOldVert_OtherNewEdges = new ArrayList();

                BaseEdge[] newVertEdges = newVert.GetEdgeArray();
                foreach (Edge edge in newVertEdges)
                {
                    if (edge != adjacentEdgeA && edge != adjacentEdgeB)
                    {
                        arOldVert_OtherNewEdges.Add(edge);
                    }
                }

                //*****reestablish the proper edges for the verts
                oldVert.AssignEdges(arOldVert_OtherNewEdges);
                oldVert.UpdateGroupingsAfterPolysRemoved(null);  //these edges are unconnected from the new polys created and need to be removed is smoothing group info
                newVert.AssignEdges(arNewEdgesForVert);
                // The split poly and its two new edges at this corner now run through the new vertex.
                foreach (Edge e in arNewEdgesForVert) { if (e.GetVertA() == oldVert) e.SetVertA(newVert); if (e.GetVertB() == oldVert) e.SetVertB(newVert); }
                poly.ReplaceVertex(oldVert, newVert);
                newVert.UpdateGroupingsAfterPolysRemoved(oldVert); //these edges are UNCONNECTED from the old polys and need to be removed from smoothing groups

                SetNewVertexSymmetryNatrue(newVert, oldVert);

            }
            // Both output lists are in poly's edge order, so index i pairs split edge i with
            // original edge i.
            arSplitEdges = new ArrayList();
            foreach (Edge edge in arNewEdges)
            {
                arSplitEdges.Add(edge);
            }

            arOriginalEdges = new ArrayList();
            foreach (Edge edge in arEdges)
            {
                arOriginalEdges.Add(edge);
            }


        }



        /// <summary>
        /// Sets each bridge edge's crease weight from the creased edges it continues. Its result
        /// depends only on the crease, polygon and connectivity data it reads, all of which must
        /// already be in place.
        /// </summary>
        public static void TransferSubdCreaseOnBridgeEdges(ArrayList bridgeEdges)
        {

            foreach (Edge edge in bridgeEdges)
            {
                float creaseWeight = 0f;

                Edge edgeFlow0 = null;
                Edge edgeFlow1 = null;

                for (int i = 0; i < 2; i++)
                {
                    // At each end of the bridge edge, the edge on the far side of the vertex is
                    // taken as the line the bridge continues, and it counts only if it carries a
                    // crease.
                    Vertex v = (i == 0) ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();

                    Edge oppEdge = GetOppositeEge(edge, v);
                    if (oppEdge != null)
                    {
                        if (oppEdge.component.ar_EdgeSubdCreaseValues[oppEdge.edgeIndexInArray].creaseWeight != 0)
                        {
                            if (i == 0)
                            {
                                edgeFlow0 = oppEdge;
                            }
                            else
                            {
                                edgeFlow1 = oppEdge;

                            }

                        }
                    }
                }

                if (edgeFlow0 != null || edgeFlow1 != null)
                {
                    // With creased edges at both ends the bridge takes their mean, for example 0.4
                    // and 0.8 give 0.6. With one creased edge it copies that weight.
                    if (edgeFlow0 != null && edgeFlow1 != null)
                    {
                        creaseWeight = 0.5f * (edgeFlow0.component.ar_EdgeSubdCreaseValues[edgeFlow0.edgeIndexInArray].creaseWeight + edgeFlow1.component.ar_EdgeSubdCreaseValues[edgeFlow1.edgeIndexInArray].creaseWeight);

                    }
                    else if (edgeFlow0 != null)
                    {
                        creaseWeight = edgeFlow0.component.ar_EdgeSubdCreaseValues[edgeFlow0.edgeIndexInArray].creaseWeight;
                    }
                    else
                    {
                        creaseWeight = edgeFlow1.component.ar_EdgeSubdCreaseValues[edgeFlow1.edgeIndexInArray].creaseWeight;
                    }
                }
                else  //no obvious direction for the bridge to take, average the adjacent edges around the hole instead
                {
                    // numEdgesAvg counts the creased neighbours that share a polygon with the
                    // bridge; numFlow0Edges and numFlow1Edges count the creased neighbours at
                    // vertex A and vertex B; isZeroHardness records whether any neighbour has no
                    // crease at all.
                    int numEdgesAvg = 0;
                    int numFlow0Edges = 0;
                    int numFlow1Edges = 0;

                    bool isZeroHardness = false;

                    for (int i = 0; i < 2; i++)
                    {
                        Vertex v = (i == 0) ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();


                        foreach (Edge otherEdge in v.GetEdgeArray())
                        {
                            if (otherEdge != edge)
                            {
                                if (otherEdge.component.ar_EdgeSubdCreaseValues[otherEdge.edgeIndexInArray].creaseWeight == 0)
                                {
                                    isZeroHardness = true;
                                }
                                else
                                {
                                    // A polygon index of -1 means that side is empty. A creased
                                    // neighbour is added to the average only when one of its
                                    // polygon indices matches one of the bridge edge's.
                                    if (((otherEdge.component.ar_EdgeGeometryInfos[otherEdge.edgeIndexInArray].polyA > -1) &&
                                        ((otherEdge.component.ar_EdgeGeometryInfos[otherEdge.edgeIndexInArray].polyA == otherEdge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA) ||
                                        (otherEdge.component.ar_EdgeGeometryInfos[otherEdge.edgeIndexInArray].polyA == otherEdge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB)))
                                        ||
                                        ((otherEdge.component.ar_EdgeGeometryInfos[otherEdge.edgeIndexInArray].polyB > -1) &&
                                        ((otherEdge.component.ar_EdgeGeometryInfos[otherEdge.edgeIndexInArray].polyB == otherEdge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyA) ||
                                        (otherEdge.component.ar_EdgeGeometryInfos[otherEdge.edgeIndexInArray].polyB == otherEdge.component.ar_EdgeGeometryInfos[edge.edgeIndexInArray].polyB))))
                                    {
                                        creaseWeight += otherEdge.component.ar_EdgeSubdCreaseValues[otherEdge.edgeIndexInArray].creaseWeight;
                                        numEdgesAvg += 1;
                                    }

                                    // The per-end counts include every creased neighbour, whether
                                    // or not it shares a polygon with the bridge.
                                    if (i == 0)
                                    {
                                        numFlow0Edges += 1;
                                    }
                                    else
                                    {
                                        numFlow1Edges += 1;
                                    }
                                }


                            }
                        }

                    }

                    if (numEdgesAvg > 0)
                    {
                        //if the edges flow cleanly have it pass through, otherwise blend it in
                        if (!isZeroHardness || numFlow0Edges == 1 || numFlow1Edges == 1 || numFlow0Edges > 2 || numEdgesAvg > 3)
                        {
                            creaseWeight /= numEdgesAvg;
                        }
                        else
                        {
                            creaseWeight = 0;
                        }
                    }
                    else
                    {
                        creaseWeight = 0;
                    }
                }

                // The result is written even when it is 0, and the auto-set flag is cleared, so
                // the stored weight counts as an explicit value.
                edge.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight = creaseWeight;
                edge.component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].autCreaseWeightSet = false;
            }
        }


        //**************************************************INSET POLYGON******************************       

        static void CreatePolygonInsetGeo(Component component, Polygon poly)
        {

            // For n corners this adds n inner vertices, n spoke edges, n inner ring edges and n
            // quads, and poly itself becomes the inner face.
            BaseVertex[] arVertices = poly.GetVertexArray();
            BaseEdge[] arEdges = poly.GetEdgeArray();

            //must be called before adding any geometry to avoid index-out-of-range exceptions in Component
            component.AllocateNewGeometryInMemory(arVertices.Length, 2 * arVertices.Length, arVertices.Length + 1);

            Vertex[] arNewVertices = new Vertex[arVertices.Length];

            for (int i = 0; i < arVertices.Length; i++)
            {
                Vertex newVert = new Vertex(component);
                arNewVertices[i] = newVert;
                component.AddVertexIntoComponent(newVert);

                // Each inner vertex starts at the same position as its outer corner, so the inset
                // ring has zero width until the vertices are moved.
                newVert.component.ar_VertexGeometryInfos[newVert.vertexIndexInArray].vPos_XXX = arVertices[i].component.ar_VertexGeometryInfos[arVertices[i].vertexIndexInArray].vPos_XXX;

                SetNewVertexSymmetryNatrue(newVert, poly);

            }



            Edge[] arNewSpokeEdges = new Edge[arVertices.Length];
            Edge[] arNewOuterEdges = new Edge[arVertices.Length];
            for (int i = 0; i < arVertices.Length; i++)
            {
                Edge newSpokeEdgeA = new Edge(component);
                Edge newOuterEdge = new Edge(component);
                arNewSpokeEdges[i] = newSpokeEdgeA;
                arNewOuterEdges[i] = newOuterEdge;

                component.AddEdgeIntoArray(newSpokeEdgeA);
                component.AddEdgeIntoArray(newOuterEdge);

                // Spoke i joins outer corner i to inner vertex i. Ring edge i joins inner vertex i
                // to inner vertex i+1, wrapping the last one back to inner vertex 0.
                newSpokeEdgeA.SetVertA(arVertices[i]);
                newSpokeEdgeA.SetVertB(arNewVertices[i]);

                newOuterEdge.SetVertA(arNewVertices[i]);
                newOuterEdge.SetVertB(arNewVertices[(i + 1) % arVertices.Length]);


                // Each new edge is added to the edge lists of both its endpoints, so
                // vertex-to-edge lookups see the new ring.
                arVertices[i].AddEdge(newSpokeEdgeA);
                ((Vertex)arNewVertices[i]).AddEdge(newSpokeEdgeA);

                ((Vertex)arNewVertices[i]).AddEdge(newOuterEdge);
                ((Vertex)arNewVertices[(i + 1) % arVertices.Length]).AddEdge(newOuterEdge);

            }

            Polygon[] arNewPolys = new Polygon[arVertices.Length];

            // The extra pass at i == n reworks the original polygon after all n ring quads exist.
            for (int i = 0; i < arVertices.Length + 1; i++)
            {
                if (i < arVertices.Length)
                {

                    Polygon newPoly = new Polygon(component);
                    arNewPolys[i] = newPoly;
                    component.AddPolyIntoArray(newPoly);

                    newPoly.skinMaterial = poly.skinMaterial;
                    newPoly.SetPolygonGroupHolder(poly.polygonGroupHolder);

                    // Quad i runs outer edge i, spoke i+1, ring edge i, spoke i, which matches its
                    // corners: outer i, outer i+1, inner i+1, inner i. It also takes the original
                    // polygon's material and group holder.
                    PolyEdgeInfo.AssignEdges(ref component.ar_PolyEdgeInfos[newPoly.polyIndexInArray], new BaseEdge[] { arEdges[i], arNewSpokeEdges[(i + 1) % arNewSpokeEdges.Length], arNewOuterEdges[i], arNewSpokeEdges[i] });
                    newPoly.SetPolygonVertices(arVertices[i], arVertices[(i + 1) % arVertices.Length], arNewVertices[(i + 1) % arNewVertices.Length], arNewVertices[i]);

                }
                else //for the original central poly
                {
                    // The original polygon keeps its index and settings but is rebuilt from the
                    // inner ring edges and vertices, so it becomes the inset face.
                    PolyEdgeInfo.AssignEdges(ref component.ar_PolyEdgeInfos[poly.polyIndexInArray], arNewOuterEdges);
                    poly.SetPolygonVertices(arNewVertices);

                }
            }




            for (int i = 0; i < arVertices.Length; i++)
            {
                Vertex oldVert = (Vertex)arVertices[i];

                // Outer corner i is shared by ring quad i-1 and ring quad i. For i = 0 with four
                // corners, these are quads 3 and 0.
                Polygon oldPolyB = (Polygon)arNewPolys[(arNewPolys.Length + i - 1) % arNewPolys.Length];
                Polygon newPoly = (Polygon)arNewPolys[i];

                // Each outer corner is handed the central polygon it used to belong to and the two
                // ring quads that now meet at it.
                Vertex.SplitPoly(oldVert, poly, oldPolyB, newPoly);

            }

        }


        //**************************************************SMOOTHING METHODS AND ETC. ******************************       
        static ArrayList GetNotAdjPolygonGroups(Component component, ArrayList polysIn)
        {

            // Each entry in the result is one batch, an ArrayList of polygons.
            ArrayList arOutPolyGroups = new ArrayList();

            //on a single core system, skip multithreading out this process
            if (AbstractGraphicWindow.numCores == 1)
            {
                // The result is a single batch that is the caller's own list, not a copy.
                arOutPolyGroups.Add(polysIn);
                return arOutPolyGroups;
            }




            // Starts out as polysIn, but it is only read and later replaced with new lists, so the
            // caller's list is never changed.
            ArrayList arEmptyPolysArrayList = polysIn;

            foreach (Polygon poly in polysIn)
            {
                // generalFlag1 means "not yet placed in a batch". generalFlag is reset every round
                // and means "free to join this round's batch".
                poly.generalFlag1 = true;
            }


            while (true)
            {

                foreach (Polygon poly in arEmptyPolysArrayList)
                {
                    poly.generalFlag = true;
                }



                //Set them up to do the thread out scenario
                ArrayList newPolysGroup = new ArrayList();

                //the flag stating where we haven't placed anyone yet
                ArrayList arEmptyPolyGroupArrayList = new ArrayList();
                foreach (Polygon poly in arEmptyPolysArrayList)
                {
                    // The first free polygon in the list is placed, then every polygon around its
                    // vertices is blocked for this round. In a row of quads A, B, C, placing A
                    // blocks B but not C, so the first batch is {A, C} and the next is {B}.
                    if (poly.generalFlag1 && poly.generalFlag)
                    {
                        newPolysGroup.Add(poly);

                        //these polys can now useless as seeds
                        poly.generalFlag1 = false;

                        foreach (Vertex vert in poly.GetVertexArray())
                        {
                            foreach (Polygon vertAdjPoly in vert.GetAllPolysFromSmoothGroups())
                            {
                                vertAdjPoly.generalFlag = false;
                            }

                        }

                    }
                    else
                    {
                        // Polygons that are blocked this round are carried over into the next
                        // round's list.
                        arEmptyPolyGroupArrayList.Add(poly);
                    }
                }

                // Every remaining polygon starts a round unplaced and free, so each round places
                // at least one. The loop ends once the remaining list is empty.
                if (newPolysGroup.Count > 0)
                {
                    arOutPolyGroups.Add(newPolysGroup);
                    arEmptyPolysArrayList = arEmptyPolyGroupArrayList;
                }
                else
                {
                    break;
                }

            }




            return arOutPolyGroups;


        }


        /// <summary>
        /// Does the same batching for edges: no two edges in a batch share a vertex or lie on the
        /// same polygon.
        /// </summary>
        static ArrayList GetNotAdjEdgeGroups(Component component, ArrayList affectedEdges)
        {

            ArrayList arOutPolyGroups = new ArrayList();
            
            //on a single core system, skip multithreading out this process
            if (AbstractGraphicWindow.numCores == 1)
            {
                // On one core, every affected edge goes into a single batch, which is the caller's
                // own list.
                arOutPolyGroups.Add(affectedEdges);
                return arOutPolyGroups;
            }
           
            ArrayList arEmptyEdgesArrayList = affectedEdges;

            foreach (Edge edge in affectedEdges)
            {
                edge.generalFlag1 = true;
            }


            while (true)
            {

                foreach (Edge edge in arEmptyEdgesArrayList)
                {
                    edge.generalFlag = true;
                }



                //Set them up to do the thread out scenario
                ArrayList newEdgesGroup = new ArrayList();

                //the flag stating where we haven't placed anyone yet
                ArrayList arEmptyEdgeGroupArrayList = new ArrayList();
                foreach (Edge edge in arEmptyEdgesArrayList)
                {
                    // Placing an edge blocks, for the rest of this round, every edge of its one or
                    // two polygons and every edge at either of its vertices.
                    if (edge.generalFlag1 && edge.generalFlag)
                    {
                        newEdgesGroup.Add(edge);
                        edge.generalFlag1 = false;

                            if (edge.GetPolyA() != null)
                            {
                                foreach (Edge adjEdge in edge.GetPolyA().GetEdgeArray())
                                {
                                    adjEdge.generalFlag = false;
                                }
                            }

                            if (edge.GetPolyB() != null)
                            {
                                foreach (Edge adjEdge in edge.GetPolyB().GetEdgeArray())
                                {
                                    adjEdge.generalFlag = false;
                                }
                            }
                            for (int i = 0; i < 2; i++)
                            {
                                BaseVertex vert = (i == 0) ? edge.GetVertA() : edge.GetVertB();

                                foreach (Edge adjEdge in vert.GetEdgeArray())
                                {
                                    adjEdge.generalFlag = false;
                                }
                            }

                    }
                    else
                    {
                        // Blocked edges wait for a later round; each round places at least the
                        // first remaining edge, so the loop ends.
                        arEmptyEdgeGroupArrayList.Add(edge);
                    }
                }

                if (newEdgesGroup.Count > 0)
                {
                    arOutPolyGroups.Add(newEdgesGroup);
                    arEmptyEdgesArrayList = arEmptyEdgeGroupArrayList;
                }
                else
                {
                    break;
                }

            }




            // The batches keep the input order, and every input edge appears in exactly one batch.
            return arOutPolyGroups;


        }
    }

}
