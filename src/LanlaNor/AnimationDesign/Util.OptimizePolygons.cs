/*
 * Splits or reorders polygons of a component in place and returns the polygons the caller should
 * now work with. The list method works in two phases: for each input polygon,
 * CreateOptimizedPolygons builds candidate pieces in a scratch Component. After the loop, each
 * polygon that produced several pieces joined by at least one cut is replaced in c by new
 * polygons, with their vertices, edges and vertex links rebuilt from those pieces. Scratch
 * vertices are numbered by their position in the original polygon's vertex list, and every mapping
 * back to c goes through the vertex0 to vertex3 slots plus vertexsExtended. The single-polygon
 * overload instead chooses between the triangle-face pass and OptimizePolygon, based on the vertex
 * count, the target edge count and the flags the triangle pass reports.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign {
    public partial class Util {

        /// <summary>
        /// Runs the triangle-face pass on every polygon first, then the general split over the same
        /// list. hasChanges is true if either step changed anything, and the returned list is the
        /// split's result.
        /// </summary>
        public static ArrayList OptimizePolygonsWithOptimizeTriangleFaceFirst(Component c, ArrayList polysToWorkOn, out bool hasChanges) {
            hasChanges = false; //initial
            bool optimizeHasChanges;
            // Every polygon is visited even after one reports a change, so hasChanges only records
            // that at least one did.
            foreach (Polygon p in polysToWorkOn) {
                if(OptimizePolyTriangleFace(p)) {
                      hasChanges=true;
                }
            }
            

            // The same list is passed on, so the split sees the geometry as the triangle pass left
            // it.
            ArrayList result = OptimizePolygons(c, polysToWorkOn, out optimizeHasChanges);
            if (optimizeHasChanges) {
                hasChanges = true;
            }

            return result;
        }
        /// <summary>
        /// Uses mustDivide true, no subobject expansion and non-flat input, and forwards to the
        /// overload below.
        /// </summary>
        public static ArrayList OptimizePolygons(Component c, ArrayList polysToWorkOn, out bool hasChanges) {


            return OptimizePolygons(c, polysToWorkOn, true, 0, false, out hasChanges);

        }
        /// <summary>
        /// Forwards with targetEdges 0 and makeSureNoConcavePt false.
        /// </summary>
        public static ArrayList OptimizePolygons(Component c, ArrayList polysToWorkOn, bool mustDivide, int subobjectExpandAmount, bool isFlatPolyIn, out bool hasChanges) {
            return OptimizePolygons(c, polysToWorkOn, mustDivide, subobjectExpandAmount, isFlatPolyIn, 0, false, out hasChanges);

        }
        /// <summary>
        /// Returns the unchanged and reordered input polygons plus every polygon created by a
        /// split; a split input polygon is removed from c and left out. hasChanges is true whenever
        /// CreateOptimizedPolygons reported a change for any polygon, even if that polygon ends up
        /// untouched.
        /// </summary>
        public static ArrayList OptimizePolygons(Component c, ArrayList polysToWorkOn, bool mustDivide, int subobjectExpandAmount, bool isFlatPolyIn, int targetEdges, bool makeSureNoConcavePt, out bool hasChanges) {
            ArrayList polysAdded = new ArrayList();
            hasChanges = false;
            if (component_Static == null) {
                component_Static = new Component(); //put this on class variable so won't need to new each time
            }
            // These four lists are parallel: entry i of each belongs to the same queued polygon,
            // holding its cut-start vertices, its cut-end vertices, its candidate polygons and the
            // Polygon itself.
            ArrayList al_vertexs = new ArrayList();
            ArrayList al_vertsForNewCandidate = new ArrayList();
            ArrayList al_polysCandidateInfo = new ArrayList();
            ArrayList al_polysRef = new ArrayList();

            foreach (Polygon p in polysToWorkOn) {
                // On cancellation the loop stops, and polygons not yet visited are not added to
                // the returned list. Polygons already queued are still split in phase two.
                if (AbstractGraphicWindow.IsSideProcessThreadCancelled) {
                    break;
                }

                // A fresh scratch component per polygon keeps each polygon's candidates in their
                // own arrays. Phase two reaches them again through the candidates' component
                // reference, so this object must stay tied to this polygon only.
                Component c_Temp = new Component();
                c_Temp.ClearSubobjectArrays();

                //first make all cuts
                bool thisHasChanges;
                ArrayList al_newPolys;

                // Writes the candidate geometry for p into c_Temp and lists the candidate polygons
                // in al_newPolys. The lookups below treat scratch vertex k as the k-th vertex of
                // p.
                CreateOptimizedPolygons(c_Temp, c, p.polyIndexInArray, targetEdges, makeSureNoConcavePt, out thisHasChanges, out al_newPolys);

                if (thisHasChanges) {
                    hasChanges = true;

                    c_Temp.TidyUpSubobjectArrays();

                    //now generate the actual vert, poly, info for this process poly
                    System.Collections.ArrayList al_verts = new ArrayList(); //use poly's index in old array
                    System.Collections.ArrayList al_otherverts = new ArrayList();
                    // Collects both endpoints of every edge that has a polygon on each side; edges
                    // with either side at -1 are skipped.
                    for (int i = 0; i < c_Temp.ar_Edges.Length; i++) {
                        if (c_Temp.ar_EdgeGeometryInfos[i].polyA >-1 && c_Temp.ar_EdgeGeometryInfos[i].polyB > -1) { //internal edge for process poly
                            al_verts.Add(c_Temp.ar_EdgeGeometryInfos[i].vertA);
                            al_otherverts.Add(c_Temp.ar_EdgeGeometryInfos[i].vertB);
                        }
                    }

                    ArrayList al_vertsForThis = new ArrayList();
                    ArrayList al_othervertsForThis = new ArrayList();

                    // Translates each cut endpoint from its position in p to p's vertex index in
                    // c. Positions 0 to 3 read vertex0 to vertex3, and position 4 or more reads
                    // vertexsExtended[position - 4], so position 6 reads vertexsExtended[2].
                    for (int j = 0; j < al_verts.Count; j++) {
                        int vert = (int)al_verts[j];
                        int othervert = (int)al_otherverts[j];
                        int thisVert;
                        switch (vert) {
                            case 0:
                                thisVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                              break;
                           case 1:
                                thisVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex1;
                                break;
                            case 2:
                                thisVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex2;
                                break;
                            case 3:
                                thisVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex3;
                                break;
                            default:
                                thisVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[vert - 4];
                                break;
                        }
                        // The same position-to-index mapping for the other endpoint of the cut.
                        int thisOtherVert;
                        switch (othervert) {
                            case 0:
                                thisOtherVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex0;
                                break;
                            case 1:
                                thisOtherVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex1;
                                break;
                            case 2:
                                thisOtherVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex2;
                                break;
                            case 3:
                                thisOtherVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertex3;
                                break;
                            default:
                                thisOtherVert = c.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[othervert - 4];
                                break;
                        }

                        al_vertsForThis.Add(thisVert);
                        al_othervertsForThis.Add(thisOtherVert);

    
                    }

                    // Only a split into several pieces with at least one cut is queued. p itself
                    // is not added to polysAdded here, because phase two removes it from c.
                    if (al_newPolys.Count > 1 && al_vertsForThis.Count>0) {
                        
                        al_vertexs.Add(al_vertsForThis);
                        al_vertsForNewCandidate.Add(al_othervertsForThis);
                        al_polysCandidateInfo.Add(al_newPolys);
                        al_polysRef.Add(p);

                    } else if(al_newPolys.Count == 1) {
                        // A single candidate means p keeps its outline and only its starting
                        // vertex moves; startVertSeq is the position in p that becomes position 0.
                        short startVertSeq = (short)c_Temp.ar_PolyVertexInfos[0].vertex0; //this will be the new v0, all other value restored original seq during optimizing
                        BaseVertex[] al_verts_xx = BasePolygon.GetVertexArray(p);
                        BaseEdge[] al_edges_xx = BasePolygon.GetEdgeArray(p);
                        BaseVertex[] vert_new = new BaseVertex[al_verts_xx.Length];
                        BaseEdge[] edge_new = new BaseEdge[al_edges_xx.Length];
                        // Rotates vertices and edges by the same offset, so each edge stays paired
                        // with the vertex it was paired with before; for 5 vertices and
                        // startVertSeq 2 the new order is 2, 3, 4, 0, 1.
                        for (int i = 0; i < al_verts_xx.Length; i++) {
                            vert_new[i] = al_verts_xx[(startVertSeq + i) % al_verts_xx.Length];
                            edge_new[i] = al_edges_xx[(startVertSeq + i) % al_edges_xx.Length];
                        }

                        // p keeps its index and attributes; only the order of its edge and vertex
                        // lists changes.
                        BasePolygon.AssignEdges(p, edge_new);
                        BasePolygon.AssignVertexs(p, vert_new);
                        polysAdded.Add(p);



                    } else {
                        // Reached when a change was reported but there were no candidates, or
                        // several candidates without any two-sided edge.
                        polysAdded.Add(p); //leave geometry alone
                    }
                } else { //leave geometry the same
                    polysAdded.Add(p);

                }
            }



            // Phase two runs only after every polygon has been processed, so storage for all
            // queued splits is allocated once, from totals.
            if (al_vertexs.Count > 0) {
                //number of new verts
                int numVertsXX = 0;
                // Each entry holds one value per cut, so this total counts the cuts over all
                // queued polygons.
                for (int i = 0; i < al_vertexs.Count; i++) {
                    ArrayList al_VertsForOneProcessPoly = (ArrayList)al_vertexs[i];
                    numVertsXX += al_VertsForOneProcessPoly.Count;
                }

                //number of new polys
                int numNewPolys = 0;
                // Total count of candidate polygons, that is, of polygons about to be created in
                // c.
                for (int i = 0; i < al_polysCandidateInfo.Count; i++) {
                    ArrayList al_CandidatePolysForOneProcessPoly = (ArrayList)al_polysCandidateInfo[i];
                    numNewPolys += al_CandidatePolysForOneProcessPoly.Count;
                }

                // Allocation happens before any AddPolyIntoArray call below.
                c.AllocateNewGeometryInMemory(0, numVertsXX, numNewPolys);

                for (int i = 0; i < al_polysCandidateInfo.Count; i++) {
                    ArrayList al_CandidatePolysForOneProcessPoly = (ArrayList)al_polysCandidateInfo[i];
                    ArrayList al_thisPolyAdded = new ArrayList();
                    // The queued polygon's index is read from its Polygon here rather than stored
                    // during phase one.
                    int thisPolyIndex = ((Polygon)al_polysRef[i]).polyIndexInArray;
                    // All candidates of one queued polygon share its scratch component from phase
                    // one, so the first candidate's component serves for all of them.
                    Component c_temp1 = (Component)(((Polygon)al_CandidatePolysForOneProcessPoly[0]).component);
                    Hashtable ht_vertOldNewIndexSeq = new Hashtable(); //maps the vertex index in the component to the vertex index in the candidate poly

                    foreach (Polygon p_candidate in al_CandidatePolysForOneProcessPoly) {
                        // Each candidate becomes a new polygon in c that takes its attributes from
                        // the queued polygon.
                        Polygon newPoly = new Polygon(c);
                        c.AddPolyIntoArray(newPoly);
                        polysAdded.Add(newPoly);
                        //now assign all values to new poly;
                        al_thisPolyAdded.Add(newPoly.polyIndexInArray);
                        BasePolygon.CopyAttributes(newPoly, (Polygon)al_polysRef[i], true);
                        newPoly.isNonsymmetryPolygon = ((Polygon)al_polysRef[i]).isNonsymmetryPolygon; //these two value are not copied in CopyAttributes


                        // Shows the candidate index, the scratch polygon count and the candidate
                        // count in a message box when the index lies outside the scratch polygon
                        // array.
                        if (p_candidate.polyIndexInArray < 0 || p_candidate.polyIndexInArray> c_temp1.ar_Polys.Length-1) {
                            MessageBox.Show(p_candidate.polyIndexInArray.ToString() + ", " + c_temp1.ar_Polys.Length.ToString() + ", " + al_CandidatePolysForOneProcessPoly.Count.ToString());
                        }
                        int numNewVerts = c_temp1.ar_PolyVertexInfos[p_candidate.polyIndexInArray].numVertexs_XXX;
                        ht_vertOldNewIndexSeq.Clear(); //only for vert in this new poly
                        // Two lookups per vertex: the candidate's j-th slot gives a scratch index,
                        // which is a position in the queued polygon, and that position gives the
                        // vertex index in c. For example, slot 1 holding scratch vertex 5 resolves
                        // to vertexsExtended[1] of the queued polygon.
                        for (int j = 0; j < numNewVerts; j++) {
                            int candidatePolyVert;
                            switch (j) {
                                case 0:
                                    candidatePolyVert = c_temp1.ar_PolyVertexInfos[p_candidate.polyIndexInArray].vertex0;
                                    break;
                                case 1:
                                    candidatePolyVert = c_temp1.ar_PolyVertexInfos[p_candidate.polyIndexInArray].vertex1;
                                    break;
                                case 2:
                                    candidatePolyVert = c_temp1.ar_PolyVertexInfos[p_candidate.polyIndexInArray].vertex2;
                                    break;
                                case 3:
                                    candidatePolyVert = c_temp1.ar_PolyVertexInfos[p_candidate.polyIndexInArray].vertex3;
                                    break;
                                default:
                                    candidatePolyVert = c_temp1.ar_PolyVertexInfos[p_candidate.polyIndexInArray].vertexsExtended[j - 4];
                                    break;
                            }

                            int candidatePolyOldVert;
                            switch (candidatePolyVert) {
                                case 0:
                                    candidatePolyOldVert = c.ar_PolyVertexInfos[thisPolyIndex].vertex0;
                                    break;
                                case 1:
                                    candidatePolyOldVert = c.ar_PolyVertexInfos[thisPolyIndex].vertex1;
                                    break;
                                case 2:
                                    candidatePolyOldVert = c.ar_PolyVertexInfos[thisPolyIndex].vertex2;
                                    break;
                                case 3:
                                    candidatePolyOldVert = c.ar_PolyVertexInfos[thisPolyIndex].vertex3;
                                    break;
                                default:
                                    candidatePolyOldVert = c.ar_PolyVertexInfos[thisPolyIndex].vertexsExtended[candidatePolyVert - 4];
                                    break;
                            }
                            // Records the c index to scratch index pair, so the edge search below
                            // can test the same vertex pair in the scratch component.
                            ht_vertOldNewIndexSeq[candidatePolyOldVert] = candidatePolyVert;

                            //assign new valus to poly
                            switch (c.ar_PolyVertexInfos[newPoly.polyIndexInArray].numVertexs_XXX) {
                                case 0:
                                    c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex0 = candidatePolyOldVert;
                                    break;
                                case 1:
                                    c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1 = candidatePolyOldVert;
                                    break;
                                case 2:
                                    c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex2 = candidatePolyOldVert;
                                    break;
                                case 3:
                                    c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex3 = candidatePolyOldVert;
                                    break;
                                default:
                                    // Past four vertices, the extended array grows by one on each
                                    // append: the sixth vertex (count 5) makes an array of 5 + 1 -
                                    // 4 = 2, copies the one existing entry and stores the new
                                    // vertex last.
                                    int[] verts = new int[c.ar_PolyVertexInfos[newPoly.polyIndexInArray].numVertexs_XXX + 1 - 4];
                                    if (c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertexsExtended != null) {
                                        for (int k = 0; k < c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertexsExtended.Length; k++) {
                                            verts[k] = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertexsExtended[k];
                                        }
                                    }
                                    verts[verts.Length - 1] = candidatePolyOldVert;
                                    c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertexsExtended = verts;
                                    break;
                            }
                                    

                            

                            c.ar_PolyVertexInfos[newPoly.polyIndexInArray].numVertexs_XXX += 1;
                        }

                        // Called only once the vertex count of the new polygon is final.
                        BasePolygon.SetPolygonAdditionalArrayInfoBaseOnNumVertices(newPoly);

                        //now build edge link
                        for (int j = 0; j < numNewVerts; j++) {
                            int vertI;
                            switch (j) {
                                case 0:
                                    vertI = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex0;
                                    break;
                                case 1:
                                    vertI = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1;
                                    break;
                                case 2:
                                    vertI = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex2;
                                    break;
                                case 3:
                                    vertI = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex3;
                                    break;
                                default:
                                    vertI = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertexsExtended[j - 4];
                                    break;
                            }

                            int otherVertJ;
                            int nextJ = (j + 1) % (numNewVerts);
                            switch (nextJ) {
                                case 0:
                                    otherVertJ = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex0;
                                    break;
                                case 1:
                                    otherVertJ = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex1;
                                    break;
                                case 2:
                                    otherVertJ = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex2;
                                    break;
                                case 3:
                                    otherVertJ = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertex3;
                                    break;
                                default:
                                    otherVertJ = c.ar_PolyVertexInfos[newPoly.polyIndexInArray].vertexsExtended[nextJ - 4];
                                    break;
                            }

                            //search in new vertI info's edge, for one to link both vertI, otherVert
                            int foundEdgeIndex = -1;



                            // Looks for an existing edge of c that already joins the two vertices,
                            // reading slots edge0 to edge7 and then edgesExtended[k - 8].
                            for (int k = 0; k < c.ar_VertexEdgeInfos[vertI].numEdges; k++) {
                                int currentEdgeIndex;
                                switch (k) {
                                    case 0:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge0;
                                        break;
                                    case 1:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge1;
                                        break;
                                    case 2:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge2;
                                        break;
                                    case 3:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge3;
                                        break;
                                    case 4:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge4;
                                        break;
                                    case 5:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge5;
                                        break;
                                    case 6:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge6;
                                        break;
                                    case 7:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edge7;
                                        break;
                                    default:
                                        currentEdgeIndex = c.ar_VertexEdgeInfos[vertI].edgesExtended[k - 8];
                                        break;
                                }
                                // An edge of c between the pair is reused only if the scratch
                                // candidate also has an edge between the same two scratch
                                // vertices. Both vertices belong to this candidate, so the table
                                // filled above holds them.
                                if (c.ar_EdgeGeometryInfos[currentEdgeIndex].vertA == otherVertJ || c.ar_EdgeGeometryInfos[currentEdgeIndex].vertB == otherVertJ) {
                                    //the candidate poly must have an edge between the same two verts too
                                    bool isMatchingEdge = false;
                                    int candidateVertI = (int)ht_vertOldNewIndexSeq[vertI];
                                    int candidateOtherVertJ = (int)ht_vertOldNewIndexSeq[otherVertJ];
                                    for (int n = 0; n < c_temp1.ar_VertexEdgeInfos[candidateVertI].numEdges; n++) {
                                        int candidateEdgeIndex;
                                        switch (n) {
                                            case 0:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge0;
                                                break;
                                            case 1:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge1;
                                                break;
                                            case 2:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge2;
                                                break;
                                            case 3:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge3;
                                                break;
                                            case 4:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge4;
                                                break;
                                            case 5:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge5;
                                                break;
                                            case 6:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge6;
                                                break;
                                            case 7:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edge7;
                                                break;
                                            default:
                                                candidateEdgeIndex = c_temp1.ar_VertexEdgeInfos[candidateVertI].edgesExtended[n - 8];
                                                break;
                                        }
                                        if (c_temp1.ar_EdgeGeometryInfos[candidateEdgeIndex].vertA == candidateOtherVertJ || c_temp1.ar_EdgeGeometryInfos[candidateEdgeIndex].vertB == candidateOtherVertJ) {
                                            isMatchingEdge = true;
                                            break;
                                        }
                                    }

                                    // Ownership rule: if both sides of the edge are filled, one of
                                    // them must be the queued polygon. If only one side is filled,
                                    // it must be the queued polygon or one created for it earlier
                                    // in this pass. Edges held by other polygons are rejected and
                                    // the search goes on.
                                    if (isMatchingEdge) {
                                        //the edge may only be shared with the process poly or the polys added for it
                                        if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA > -1 && c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB > -1) {
                                            if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA != thisPolyIndex && c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB != thisPolyIndex) {
                                                isMatchingEdge = false;
                                            }
                                        } else if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA > -1) {
                                            if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA != thisPolyIndex && !al_thisPolyAdded.Contains(c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA)) {
                                                isMatchingEdge = false;
                                            }
                                        } else if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB > -1 && c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB != thisPolyIndex && !al_thisPolyAdded.Contains(c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB)) {
                                            isMatchingEdge = false;
                                        }

                                        // Takes over the slot held by the queued polygon,
                                        // otherwise fills the empty slot. For example, a cut edge
                                        // created for the first candidate has polyA set to that
                                        // candidate and polyB at -1, so the second candidate
                                        // sharing the cut lands in polyB.
                                        if (isMatchingEdge) {
                                            foundEdgeIndex = currentEdgeIndex;
                                            if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA == thisPolyIndex) {
                                                c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA = newPoly.polyIndexInArray;
                                            } else if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB == thisPolyIndex) {
                                                c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB = newPoly.polyIndexInArray;
                                            } else if (c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA < 0) {
                                                c.ar_EdgeGeometryInfos[currentEdgeIndex].polyA = newPoly.polyIndexInArray;
                                            } else {
                                                c.ar_EdgeGeometryInfos[currentEdgeIndex].polyB = newPoly.polyIndexInArray;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }

                            // With no reusable edge, a new edge is made with the new polygon on
                            // side A and side B open. It is linked to both vertices so that a
                            // later candidate sharing this cut finds it in the search above.
                            if (foundEdgeIndex < 0) {
                                Edge newEdge = new Edge(c);
                                c.AddEdgeIntoArray(newEdge);
                                foundEdgeIndex = newEdge.edgeIndexInArray;
                                c.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].vertA = vertI;
                                c.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].vertB = otherVertJ;
                                c.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].polyA = newPoly.polyIndexInArray;
                                c.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].polyB = -1;

                                BaseVertex.AddEdge(c.ar_Vertexs[vertI], newEdge);
                                BaseVertex.AddEdge(c.ar_Vertexs[otherVertJ], newEdge);
                            } 

                            //now assign this edge to newPoly
                            BasePolygon.AddEdge(newPoly, c.ar_Edges[foundEdgeIndex]);

                            // Registers the new polygon on each of its vertices, passing the
                            // queued polygon's index as the reference.
                            Vertex.AddPolyWithReferencePoly(c.ar_Vertexs[vertI], (int)thisPolyIndex, (int)newPoly.polyIndexInArray);

                        }

                    }

                    // After all candidates are linked, the queued polygon is detached from each of
                    // its vertices, AssignAttachingSmoothGroup runs on each of them, and the
                    // polygon is removed from c. It must stay until here, because the ownership
                    // checks and vertex lookups above read it through thisPolyIndex.
                    for(int j=0;j<c.ar_PolyVertexInfos[thisPolyIndex].numVertexs_XXX; j++) {
                        int oldIndex;
						switch(j) {
							case 0:
								oldIndex = c.ar_PolyVertexInfos[thisPolyIndex].vertex0;
								break;
						    case 1:
								oldIndex = c.ar_PolyVertexInfos[thisPolyIndex].vertex1;
								break;
							case 2:
								oldIndex = c.ar_PolyVertexInfos[thisPolyIndex].vertex2;
								break;
							case 3:
								oldIndex = c.ar_PolyVertexInfos[thisPolyIndex].vertex3;
								break;
							default:
								oldIndex = c.ar_PolyVertexInfos[thisPolyIndex].vertexsExtended[j-4];
								break;
						}
                        
                        Vertex.RemovePoly((Vertex)c.ar_Vertexs[oldIndex],(Polygon)c.ar_Polys[thisPolyIndex]); //remove this poly
                        BaseVertex.AssignAttachingSmoothGroup(c.ar_Vertexs[oldIndex]);
                    }

                    c.RemovePolyFromArray(thisPolyIndex);

                }//end cut for each poly in polysToWorkOn


            }



            return polysAdded;
        }


        /// <summary>
        /// Works on one polygon and returns either p alone or the pieces from OptimizePolygon.
        /// Which path runs depends on the vertex count, targetEdges and the flags reported by the
        /// triangle-face pass.
        /// </summary>
        public static ArrayList OptimizePolygons(Component c, Polygon p, bool mustDivide, int subobjectExpandAmount, bool isFlatPolyIn, int targetEdges, bool makeSureNoConcavePt, out bool hasChanges) {
            ArrayList result = new ArrayList(); //if unchange, result will only contain [p], same when hasChange but sideCount = 0

            hasChanges = false;

            bool isFlatPoly = isFlatPolyIn;

            // Flatness is computed here only when the caller has not already passed it as true.
            if (!isFlatPoly) {
                isFlatPoly = BasePolygon.IsFlatPoly(p);
            }

            // These defaults hold when the triangle-face pass is skipped: concave, valid angles
            // and no exist170Deg. A polygon of 20 or more vertices therefore reaches the split
            // test below through its count alone.
            bool isConcave = true;
            bool areAnglesValid = true;
            bool optimizedTriangle = false;
            bool exist170Deg = false;

            // The triangle-face pass runs only on polygons with fewer than 20 vertices, and only
            // when there is no target (below 3) or the target equals the current count.
            if(p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX <20) {
                if(targetEdges <3 || targetEdges == p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX) {
                    if (OptimizePolyTriangleFace(p, true, false, makeSureNoConcavePt, out isConcave, out areAnglesValid, out exist170Deg)) {
                        optimizedTriangle = true;
                    }
                }
            }

            // Finished when the triangle pass succeeded, no target was given and it reported no
            // exist170Deg: p is returned alone and marked as changed.
            if(optimizedTriangle && targetEdges<3 && !exist170Deg) {
                result.Add(p);
                hasChanges=true;
            } else if (targetEdges>2 && p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > targetEdges || p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX > 4 && (isConcave || areAnglesValid) || exist170Deg ) { //for targetEdges = 4, even if optimizeTriangle worked, there may still be concave, so we need to continue
                // OptimizePolygon can set hasChanges through ref even when it returns a single
                // polygon.
                ArrayList al = OptimizePolygon(p, targetEdges, makeSureNoConcavePt, mustDivide, subobjectExpandAmount, isFlatPoly, ref hasChanges);
                // Only a result with more than one polygon replaces p in the returned list.
                if (al.Count > 1) {
                    hasChanges = true;
                    foreach (Polygon pin in al) {
                        result.Add(pin);
                    }
                } else {
                    result.Add(p); //leave geometry alone
                }
            } else { //leave geometry the same
                result.Add(p);
            }

            return result;
        }
    }
}
