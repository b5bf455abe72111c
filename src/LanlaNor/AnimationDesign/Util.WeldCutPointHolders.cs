/*
 * Prunes and searches the paired cut-point graphs that record where two boolean block units
 * intersect. Each FaceCutPoint or FaceCutPointHolder keeps a list of adjacent points and a link to
 * its counterpart on the other object. Every pruning step edits both sides together so the two
 * graphs stay mirrored, and it joins a removed point's two neighbors so a chain through it stays
 * connected. Holder pruning detaches holders in a graph pass first. Only afterwards are they taken
 * out of the face lists of unit A, and their counterparts out of unit B. The search helpers return
 * the first cut point matching a given edge, vertex or face, or null.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;

using static LanlaNor.AnimationDesign.ModelDesigner;



using WorkShop;

namespace LanlaNor.AnimationDesign
{
    #region class Util
    public partial class Util
    {
        #region EmptyVertexAdjCutPointHandler
        /// <summary>
        /// Splits the neighbors of cutPoint whose counterparts sit on vertices of the empty-face
        /// groups around vertexOnObjectB into two sides, then keeps only the nearest neighbor on
        /// each side. The first matched neighbor is the reference and goes to top. Each later one
        /// goes to top if the dot product of its offset from vertexOnObjectB with the reference
        /// offset is positive, otherwise to bot (zero counts as bot). Example: with vertexOnObjectB
        /// at the origin and matches at (1,0,0), (2,0,0), (-1,0,0), top gets the first two and bot
        /// the third, and (2,0,0) is unlinked as the farther one.
        /// </summary>
        static private void CorrectEmptyVertexFacesAdjCutPoints(
            FaceCutPoint cutPoint, 
            Vertex vertexOnObjectB
            )
        {
            Component faceOwnerComponent = (Component)vertexOnObjectB.component;
            // A null group list means the vertex has no empty-face groups, and nothing is changed.
            if(faceOwnerComponent.ar_VertexFaceInfos[vertexOnObjectB.vertexIndexInArray].arEmptyFaceGroupVertices != null)
            {
                // Works on a copy so matched neighbors can be struck off while cutPoint.adjCutPts
                // itself stays intact until the unlinking below.
                ArrayList checkPointList = new ArrayList( );
                foreach( FaceCutPoint adjPoint in cutPoint.adjCutPts )
                {
                    checkPointList.Add( adjPoint );
                }

                ArrayList topCutPointList = new ArrayList( );
                ArrayList botCutPointList = new ArrayList( );

                // find top and bot lists of a cut point 
                // adjacent to sharedvertex(vertexOnObjectB)
                foreach( ArrayList list in faceOwnerComponent.ar_VertexFaceInfos[vertexOnObjectB.vertexIndexInArray].arEmptyFaceGroupVertices )
                {
                    foreach( Vertex groupVertex in list )
                    {
                        foreach( FaceCutPoint checkPoint in checkPointList )
                        {
                            // Neighbors are matched through their counterpart's vertex, so a
                            // neighbor whose counterpart lies on an edge or face is never sorted
                            // and never unlinked here.
                            if( checkPoint.cutPtOnBooleanObject.vertex == groupVertex )
                            {
                                if( topCutPointList.Count == 0 )
                                {
                                    topCutPointList.Add( checkPoint );
                                }
                                else
                                {
                                    // topCutPointList[0] is the reference direction for every
                                    // later comparison; it stays first because nothing is inserted
                                    // ahead of it.
                                    FaceCutPoint tempCutPt = (FaceCutPoint)topCutPointList[0];
                                    if( SlimDX.Vector3.Dot( 
                                          checkPoint.cutPtOnBooleanObject.vertex.component.ar_VertexGeometryInfos[checkPoint.cutPtOnBooleanObject.vertex.vertexIndexInArray].vPos_XXX
                                          - vertexOnObjectB.component.ar_VertexGeometryInfos[vertexOnObjectB.vertexIndexInArray].vPos_XXX
                                        , tempCutPt.cutPtOnBooleanObject.vertex.component.ar_VertexGeometryInfos[tempCutPt.cutPtOnBooleanObject.vertex.vertexIndexInArray].vPos_XXX
                                            - vertexOnObjectB.component.ar_VertexGeometryInfos[vertexOnObjectB.vertexIndexInArray].vPos_XXX
                                        ) > 0 )
                                    {
                                        topCutPointList.Add( checkPoint );
                                    }
                                    else
                                    {
                                        botCutPointList.Add( checkPoint );
                                    }
                                }
                                // Removing from checkPointList inside its foreach works only
                                // because of the break right after; the removal also stops one
                                // neighbor from being matched by a second group vertex.
                                checkPointList.Remove( checkPoint );
                                break;
                            }
                        }
                    }
                }

                // With zero or one point on a side there is nothing to trim.
                if( topCutPointList.Count > 1 )
                {
                    // filter out closest cut point

                    float minDist = float.MaxValue;
                    FaceCutPoint closestCutPt = null;
                    foreach( FaceCutPoint cutPt in topCutPointList )
                    {
                        // Distance from vertexOnObjectB to the neighbor's counterpart vertex.
                        float checkDist = ( cutPt.cutPtOnBooleanObject.vertex.component.ar_VertexGeometryInfos[cutPt.cutPtOnBooleanObject.vertex.vertexIndexInArray].vPos_XXX - vertexOnObjectB.component.ar_VertexGeometryInfos[vertexOnObjectB.vertexIndexInArray].vPos_XXX ).Length( );
                        if( checkDist < minDist )
                        {
                            minDist = checkDist;
                            closestCutPt = cutPt;
                        }
                    }
                    // The nearest point is taken out of the list so that it survives; every point
                    // still left on this side is then cut from cutPoint.
                    topCutPointList.Remove( closestCutPt );

                    // Links are removed in both directions and between the counterparts too,
                    // keeping the two objects' adjacency graphs mirrored.
                    foreach( FaceCutPoint topCutPt in topCutPointList )
                    {
                        cutPoint.adjCutPts.Remove( topCutPt );
                        topCutPt.adjCutPts.Remove( cutPoint );
                        cutPoint.cutPtOnBooleanObject.adjCutPts.Remove( topCutPt.cutPtOnBooleanObject );
                        topCutPt.cutPtOnBooleanObject.adjCutPts.Remove( cutPoint.cutPtOnBooleanObject );
                    }
                }


                // Same trimming for the opposite side, which was split against the same reference
                // direction.
                if( botCutPointList.Count > 1 )
                {
                    // filter out closest cut point
                    float minDist = float.MaxValue;
                    FaceCutPoint closestCutPt = null;
                    foreach( FaceCutPoint cutPt in botCutPointList )
                    {
                        float checkDist = ( cutPt.cutPtOnBooleanObject.vertex.component.ar_VertexGeometryInfos[cutPt.cutPtOnBooleanObject.vertex.vertexIndexInArray].vPos_XXX - vertexOnObjectB.component.ar_VertexGeometryInfos[vertexOnObjectB.vertexIndexInArray].vPos_XXX ).Length( );
                        if( checkDist < minDist )
                        {
                            minDist = checkDist;
                            closestCutPt = cutPt;
                        }
                    }
                    botCutPointList.Remove( closestCutPt );

                    foreach( FaceCutPoint botCutPt in botCutPointList )
                    {
                        cutPoint.adjCutPts.Remove( botCutPt );
                        botCutPt.adjCutPts.Remove( cutPoint );
                        cutPoint.cutPtOnBooleanObject.adjCutPts.Remove( botCutPt.cutPtOnBooleanObject );
                        botCutPt.cutPtOnBooleanObject.adjCutPts.Remove( cutPoint.cutPtOnBooleanObject );
                    }
                }
            }
        }
        #endregion

        #region CutPointRemovalHandlers
        /// <summary>
        /// Deletes cut points on the unit's face edges that have fewer than three neighbors and
        /// meet a removal rule, then splices their neighbors. A point goes when it has no
        /// neighbors. It also goes when its counterpart is on an edge, not a vertex, and one of two
        /// cases holds. In the first, the counterpart's edge has a null edge field and the point
        /// lies on a face, on an edge whose edge field is null, or on an edge that both of its two
        /// neighbors also touch. In the second, the counterpart's edge field is set, the point's is
        /// null, and both of the counterpart's two neighbors touch the counterpart's edge.
        /// </summary>
        static private void RemoveMediaCutPoint( BooleanBlockUnit blu )
		{
            foreach( FaceEdge fe in blu.faceEdges )
            {
                // Copy of fe.cutPoints, because removals below edit fe.cutPoints and other edges'
                // lists while this loop runs, which would break a foreach over the live list.
                ArrayList cutPointsClone = new ArrayList( );
                foreach( FaceCutPoint cp in fe.cutPoints )
                {
                    cutPointsClone.Add( cp );
                }

                foreach( FaceCutPoint cutPoint in cutPointsClone )
                {
                    // Points with three or more neighbors are left alone, and a null adjacency
                    // list is skipped. Points are handled in list order, so later tests see
                    // neighbor lists already respliced by earlier removals.
                    if( cutPoint.adjCutPts != null && cutPoint.adjCutPts.Count < 3 )
                    {
                        bool removeFlag = false;
                        // An isolated point is removed regardless of where it or its counterpart
                        // lies.
                        if( cutPoint.adjCutPts.Count == 0)
                        {
                            removeFlag = true;
                        }
                        else if( cutPoint.cutPtOnBooleanObject.vertex == null && cutPoint.cutPtOnBooleanObject.edge != null)
                        {
                            // The counterpart is on an edge whose edge field is null; what follows
                            // depends on where this point itself lies.
                            if( cutPoint.cutPtOnBooleanObject.edge.edge == null)
                            {
                                if( cutPoint.edge != null)
                                {
                                    // Both this point's edge and its counterpart's edge have null
                                    // edge fields, so the point is removed outright.
                                    if( cutPoint.edge.edge == null)
                                    {
                                        removeFlag = true;
                                    }
                                    else if( cutPoint.adjCutPts.Count == 2)
                                    {
                                        // With exactly two neighbors, the point goes only if both
                                        // neighbors touch this point's edge. A neighbor on a
                                        // vertex counts when that vertex's face edges include the
                                        // edge, and a neighbor on an edge counts when it is the
                                        // same edge. Example: one neighbor on this edge and one on
                                        // a vertex whose face edges list it, so both flags end
                                        // true.
                                        FaceCutPoint cutPointAdj0 = (FaceCutPoint)cutPoint.adjCutPts[0];
                                        FaceCutPoint cutPointAdj1 = (FaceCutPoint)cutPoint.adjCutPts[1];

                                        bool haveCommonCutEdge0 = false;
                                        bool haveCommonCutEdge1 = false;

                                        if( cutPointAdj0.vertex != null)
                                        {
                                            if( ((Component)cutPointAdj0.vertex.component).ar_VertexFaceInfos[cutPointAdj0.vertex.vertexIndexInArray].faceEdges.Contains( cutPoint.edge))
                                            {
                                                haveCommonCutEdge0 = true;
                                            }
                                        }
                                        else if( cutPointAdj0.edge != null)
                                        {
                                            if( cutPointAdj0.edge == cutPoint.edge)
                                            {
                                                haveCommonCutEdge0 = true;
                                            }
                                        }

                                        if( cutPointAdj1.vertex != null)
                                        {
                                            if( ((Component)cutPointAdj1.vertex.component).ar_VertexFaceInfos[cutPointAdj1.vertex.vertexIndexInArray].faceEdges.Contains( cutPoint.edge))
                                            {
                                                haveCommonCutEdge1 = true;
                                            }
                                        }
                                        else if( cutPointAdj1.edge != null)
                                        {
                                            if( cutPointAdj1.edge == cutPoint.edge)
                                            {
                                                haveCommonCutEdge1 = true;
                                            }
                                        }

                                        if( haveCommonCutEdge0 && haveCommonCutEdge1)
                                        {
                                            removeFlag = true;
                                        }
                                    }
                                }
                                else if( cutPoint.face != null)
                                {
                                    // The point has no edge but has a face, while its counterpart
                                    // is on an edge with a null edge field: removed.
                                    removeFlag = true;
                                }
                            }
                            else if( cutPoint.edge != null && cutPoint.edge.edge == null && cutPoint.cutPtOnBooleanObject.adjCutPts.Count == 2)
                            {
                                // Mirror of the test above, run on the counterpart's side against
                                // the counterpart's edge. These neighbors are read from
                                // cutPtOnBooleanObject.adjCutPts, whose count is checked
                                // separately from this point's own.
                                FaceCutPoint cutPointAdj0 = (FaceCutPoint)cutPoint.cutPtOnBooleanObject.adjCutPts[0];
                                FaceCutPoint cutPointAdj1 = (FaceCutPoint)cutPoint.cutPtOnBooleanObject.adjCutPts[1];

                                bool haveCommonCutEdge0 = false;
                                bool haveCommonCutEdge1 = false;

                                if( cutPointAdj0.vertex != null)
                                {
                                    if( ((Component)cutPointAdj0.vertex.component).ar_VertexFaceInfos[cutPointAdj0.vertex.vertexIndexInArray].faceEdges.Contains( cutPoint.cutPtOnBooleanObject.edge))
                                    {
                                        haveCommonCutEdge0 = true;
                                    }
                                }
                                else if( cutPointAdj0.edge != null)
                                {
                                    if( cutPointAdj0.edge == cutPoint.cutPtOnBooleanObject.edge)
                                    {
                                        haveCommonCutEdge0 = true;
                                    }
                                }

                                if( cutPointAdj1.vertex != null)
                                {
                                    if( ((Component)cutPointAdj1.vertex.component).ar_VertexFaceInfos[cutPointAdj1.vertex.vertexIndexInArray].faceEdges.Contains( cutPoint.cutPtOnBooleanObject.edge))
                                    {
                                        haveCommonCutEdge1 = true;
                                    }
                                }
                                else if( cutPointAdj1.edge != null)
                                {
                                    if( cutPointAdj1.edge == cutPoint.cutPtOnBooleanObject.edge)
                                    {
                                        haveCommonCutEdge1 = true;
                                    }
                                }

                                if( haveCommonCutEdge0 && haveCommonCutEdge1)
                                {
                                    removeFlag = true;
                                }
                            }
                        }
                        // Removal first takes the point and its counterpart off every cut-point
                        // list where they appear, then splices the neighbors.
                        if( removeFlag)
                        {
                            // This point is taken off every face edge around its counterpart's
                            // vertex when the counterpart is on a vertex, and otherwise off fe
                            // only.
                            if( cutPoint.cutPtOnBooleanObject.vertex != null)
                            {
                                foreach( FaceEdge ownerEdge in ((Component)cutPoint.cutPtOnBooleanObject.vertex.component).ar_VertexFaceInfos[cutPoint.cutPtOnBooleanObject.vertex.vertexIndexInArray].faceEdges )
                                {
                                    ownerEdge.cutPoints.Remove( cutPoint);
                                }
                            }
                            else
                            {
                                fe.cutPoints.Remove( cutPoint);
                            }

                            // The counterpart is taken off the lists at this point's location:
                            // every face edge around its vertex, or else its edge. A point lying
                            // only on a face has no such list.
                            if( cutPoint.vertex != null)
                            {
                                foreach( FaceEdge ownerEdge in ((Component)cutPoint.vertex.component).ar_VertexFaceInfos[cutPoint.vertex.vertexIndexInArray].faceEdges )
                                {
                                    ownerEdge.cutPoints.Remove( cutPoint.cutPtOnBooleanObject);
                                }
                            }
                            else if( cutPoint.edge != null)
                            {
                                cutPoint.edge.cutPoints.Remove( cutPoint.cutPtOnBooleanObject);
                            }

                            // With two neighbors the point sat between them, so they are linked
                            // directly, without duplicates, on both objects; a chain P-X-Q becomes
                            // P-Q when X is removed.
                            if( cutPoint.adjCutPts.Count == 2 )
                            {
                                FaceCutPoint cutPointAdj0 = (FaceCutPoint)cutPoint.adjCutPts[0];
                                FaceCutPoint cutPointAdj1 = (FaceCutPoint)cutPoint.adjCutPts[1];
                                cutPointAdj0.adjCutPts.Remove( cutPoint);
                                if( !cutPointAdj0.adjCutPts.Contains( cutPointAdj1))
                                {
                                    cutPointAdj0.adjCutPts.Add( cutPointAdj1);
                                }
                                cutPointAdj1.adjCutPts.Remove( cutPoint);
                                if( !cutPointAdj1.adjCutPts.Contains( cutPointAdj0))
                                {
                                    cutPointAdj1.adjCutPts.Add( cutPointAdj0);
                                }

                                cutPointAdj0.cutPtOnBooleanObject.adjCutPts.Remove( cutPoint.cutPtOnBooleanObject);
                                if( !cutPointAdj0.cutPtOnBooleanObject.adjCutPts.Contains( cutPointAdj1.cutPtOnBooleanObject))
                                {
                                    cutPointAdj0.cutPtOnBooleanObject.adjCutPts.Add( cutPointAdj1.cutPtOnBooleanObject);
                                }
                                cutPointAdj1.cutPtOnBooleanObject.adjCutPts.Remove( cutPoint.cutPtOnBooleanObject);
                                if( !cutPointAdj1.cutPtOnBooleanObject.adjCutPts.Contains( cutPointAdj0.cutPtOnBooleanObject))
                                {
                                    cutPointAdj1.cutPtOnBooleanObject.adjCutPts.Add( cutPointAdj0.cutPtOnBooleanObject);
                                }
                            }
                            else if( cutPoint.adjCutPts.Count == 1)
                            {
                                // A point with one neighbor is a chain end; unlinking it shortens
                                // the chain by one on both objects.
                                FaceCutPoint cutPointAdj = (FaceCutPoint)cutPoint.adjCutPts[0];
                                cutPointAdj.adjCutPts.Remove( cutPoint);
                                cutPointAdj.cutPtOnBooleanObject.adjCutPts.Remove( cutPoint.cutPtOnBooleanObject);
                            }
                            cutPoint.adjCutPts.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gathers cut points on in-range face edges that have more than two neighbors and adds
        /// each one's world position to ModelDesigner.testPtsBold. For points with exactly three
        /// neighbors, it adds the position again once for every neighbor that links to both of the
        /// other two. It changes no cut point, adjacency or edge list.
        /// </summary>
        static private void WeldCutPoints_NotUsed(BooleanBlockUnit blu)
        {
            ArrayList removedCutPoints = new ArrayList( );
            foreach( FaceEdge fe in blu.faceEdges )
            {
                if( fe.outsideCutRange == false)
                {
                    foreach( FaceCutPoint checkPoint in fe.cutPoints )
                    {
                        if( checkPoint.adjCutPts.Count > 2 )
                        {
                            removedCutPoints.Add( checkPoint);
                        }
                    }
                }
            }

                if( removedCutPoints.Count > 0)
                {
                    foreach( FaceCutPoint removedCutPoint in removedCutPoints)
                    {
                        // Every gathered point is recorded once here, whatever its neighbor count.
                        ModelDesigner.testPtsBold.Add( FaceCutPoint.GetWorldPosition(removedCutPoint ));
                      if( removedCutPoint.adjCutPts.Count == 3)
                      {
                          // find middle cutpt
                          //
                          foreach( FaceCutPoint adjCutPtA in removedCutPoint.adjCutPts)
                          {
                              // removeFlag stays true when adjCutPtA links to every other
                              // neighbor; it then triggers only another recording of the position.
                              bool removeFlag = true;
                              foreach( FaceCutPoint adjCutPtB in removedCutPoint.adjCutPts)
                              {
                                  if( adjCutPtB != adjCutPtA && adjCutPtA.adjCutPts.Contains( adjCutPtB) == false)
                                  {
                                      removeFlag = false;
                                      break;
                                  }
                              }
                              if( removeFlag)
                              {
                                 ModelDesigner.testPtsBold.Add( FaceCutPoint.GetWorldPosition(removedCutPoint ));

                              }
                          }
                      }
                    }
                }
            }
        /// <summary>
        /// Single-pass variant of WeldCutPointHolders over unit A's in-range holders with more than
        /// two neighbors. For each unvisited one it picks one holder to drop and detaches that
        /// holder on both objects, then removes all dropped holders from the face lists. It scans
        /// every neighbor without stopping, so the last qualifying neighbor decides, and it flags
        /// the examined holder as well as the dropped one.
        /// </summary>
        static private void WeldCutPointHolders2(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            // get candidate cutpointholders from faceCutPointHolders
            //
            ArrayList cutPtCandidateList = new ArrayList( );
            foreach( Face f in bluA.faces)
            {
                if( f.outsideCutRange == false )
                {
                    foreach( FaceCutPointHolder cutPtHolder in f.faceCutPointHolders)
                    {
                        if( cutPtHolder.adjCutPointHolders.Count > 2)
                        {
                            cutPtCandidateList.Add( cutPtHolder);
                        }
                    }
                }
            }

            if( cutPtCandidateList.Count > 0)
            {
                // generalFlag is shared state on each holder, used here as a visited or dropped
                // mark. It is reset only for the candidates, so other holders keep their existing
                // value.
                foreach( FaceCutPointHolder cutPtHolder in cutPtCandidateList)
                {
                    cutPtHolder.generalFlag = false;
                }

                ArrayList removalCandidates = new ArrayList( );
                foreach( FaceCutPointHolder cutPtHolder in cutPtCandidateList )
                {
                    // Rechecking the count matters: earlier drops in this loop may have cut a
                    // candidate down to two or fewer neighbors, or dropped it and cleared its
                    // list.
                    if( cutPtHolder.generalFlag == false && cutPtHolder.adjCutPointHolders.Count > 2 )
                    {
                        FaceCutPointHolder candidate0 = null;
                        FaceCutPointHolder candidate1 = null;

                        foreach( FaceCutPointHolder adjCutPtHolder in cutPtHolder.adjCutPointHolders )
                        {
                            // A neighbor with a single link is dropped and this holder kept.
                            if( adjCutPtHolder.adjCutPointHolders.Count == 1 )
                            {
                                candidate0 = adjCutPtHolder;
                                candidate1 = cutPtHolder;
                            }
                            else if( adjCutPtHolder.adjCutPointHolders.Count == 2)
                            {
                                FaceCutPointHolder adjAdjHolder0 = (FaceCutPointHolder)adjCutPtHolder.adjCutPointHolders[0];
                                FaceCutPointHolder adjAdjHolder1 = (FaceCutPointHolder)adjCutPtHolder.adjCutPointHolders[1];
                                // commonCandidate is the neighbor's link other than this holder.
                                // If this holder also links to it, the three form a triangle and
                                // the two-link neighbor is dropped; e.g. H links {P,Q,R} and P
                                // links {H,Q}, so P goes. Otherwise the neighbor is a plain chain
                                // step and is skipped.
                                FaceCutPointHolder commonCandidate = adjAdjHolder0 != cutPtHolder ? adjAdjHolder0 : adjAdjHolder1;
                                if( cutPtHolder.adjCutPointHolders.Contains( commonCandidate) == false)
                                {
                                    continue;
                                }
                                candidate0 = adjCutPtHolder;
                                candidate1 = cutPtHolder;
                            }
                            else if( adjCutPtHolder.adjCutPointHolders.Count == 3)
                            {
                                // beEqual holds when every link of the three-link neighbor other
                                // than this holder is also a link of this holder; e.g. H links
                                // {P,Q,R} and P links {H,Q,R}.
                                bool beEqual = true;
                                foreach( FaceCutPointHolder adjAdjCutPtHolder in adjCutPtHolder.adjCutPointHolders)
                                {
                                    if( adjAdjCutPtHolder != cutPtHolder && cutPtHolder.adjCutPointHolders.Contains( adjAdjCutPtHolder) == false)
                                    {
                                        beEqual = false;
                                        break;
                                    }
                                }
                                if( beEqual)
                                {
                                    candidate0 = cutPtHolder;
                                    candidate1 = adjCutPtHolder;

                                    // A holder counts as paired when it or its counterpart sits on
                                    // a vertex or on an edge whose edge field is set. By default
                                    // this holder is dropped and the neighbor kept. They swap only
                                    // when this holder is paired and the neighbor is not, so a
                                    // paired holder is kept over an unpaired one.
                                    bool candidate0HasBooleanPair = false;
                                    if( candidate0.vertex != null || ( candidate0.edge != null && candidate0.edge.edge != null) ||
                                        ( candidate0.cutPtHolderOnBooleanObject.vertex != null || ( candidate0.cutPtHolderOnBooleanObject.edge != null && candidate0.cutPtHolderOnBooleanObject.edge.edge != null))
                                        )
                                    {
                                        candidate0HasBooleanPair = true;
                                    }

                                    bool candidate1HasBooleanPair = false;
                                    if( candidate1.vertex != null || ( candidate1.edge != null && candidate1.edge.edge != null) ||
                                        ( candidate1.cutPtHolderOnBooleanObject.vertex != null || ( candidate1.cutPtHolderOnBooleanObject.edge != null && candidate1.cutPtHolderOnBooleanObject.edge.edge != null))
                                        )
                                    {
                                        candidate1HasBooleanPair = true;
                                    }

                                    if( candidate0HasBooleanPair && candidate1HasBooleanPair == false)
                                    {
                                        candidate0 = adjCutPtHolder;
                                        candidate1 = cutPtHolder;
                                    }
                                }
                            }
                        }

                        // candidate0 is the holder to drop; candidate1 only takes part in the
                        // pairing choice above.
                        if( candidate0 != null)
                        {
                            // The examined holder is flagged whether it or a neighbor was dropped,
                            // so it is not examined again in this pass.
                            cutPtHolder.generalFlag = true;
                            FaceCutPointHolder removedCutPt = candidate0;
                            // The loop walks the dropped holder's own list but edits only its
                            // neighbors' lists and their counterparts' lists; the dropped holder's
                            // own list is cleared afterwards.
                            foreach( FaceCutPointHolder adjCutPtHolderOfRemoved in removedCutPt.adjCutPointHolders)
                            {
                                adjCutPtHolderOfRemoved.adjCutPointHolders.Remove( removedCutPt);
                                adjCutPtHolderOfRemoved.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove( removedCutPt.cutPtHolderOnBooleanObject);
                            }
                            removedCutPt.adjCutPointHolders.Clear();

                            removalCandidates.Add( removedCutPt);
                            removedCutPt.generalFlag = true;
                        }
                    }
                }

                // Face lists are edited only now, after the graph pass, and only on faces inside
                // the cut range; the counterparts come out of unit B's faces.
                if( removalCandidates.Count > 0)
                {
                    foreach( Face f in bluA.faces)
                    {
                        if( f.outsideCutRange == false )
                        {
                            foreach( FaceCutPointHolder removedCutPt in removalCandidates)
                            {
                                f.faceCutPointHolders.Remove( removedCutPt);
                            }
                        }
                    }
                
                    foreach( Face f in bluB.faces)
                    {
                        if( f.outsideCutRange == false )
                        {
                            foreach( FaceCutPointHolder removedCutPt in removalCandidates)
                            {
                                f.faceCutPointHolders.Remove( removedCutPt.cutPtHolderOnBooleanObject);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Repeats passes over unit A's in-range holders with more than two neighbors until a full
        /// pass drops nothing. Each examined holder can cause at most one drop per pass, and the
        /// dropped holder is detached on both objects. A single-link or triangle neighbor ends the
        /// neighbor scan and overrides any earlier choice. Otherwise the choice comes from
        /// neighbors sharing all of this holder's links, preferring one that keeps a paired holder.
        /// </summary>
        static private void WeldCutPointHolders(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            // get candidate cutpointholders from faceCutPointHolders
            //
            ArrayList cutPtCandidateList = new ArrayList( );
            foreach( Face f in bluA.faces)
            {
                if( f.outsideCutRange == false )
                {
                    foreach( FaceCutPointHolder cutPtHolder in f.faceCutPointHolders)
                    {
                        if( cutPtHolder.adjCutPointHolders.Count > 2)
                        {
                            cutPtCandidateList.Add( cutPtHolder);
                        }
                    }
                }
            }

            if( cutPtCandidateList.Count > 0)
            {
                foreach( FaceCutPointHolder cutPtHolder in cutPtCandidateList)
                {
                    cutPtHolder.generalFlag = false;
                }

                ArrayList removalCandidates = new ArrayList( );
                bool workDone = false;
                // Each drop changes neighbor counts, which can expose new single-link or triangle
                // neighbors among holders already passed over, so passes repeat. Only dropped
                // holders get generalFlag set here, so a kept holder is examined again while it
                // still has more than two neighbors.
                do
                {
                    workDone = false;
                    foreach( FaceCutPointHolder cutPtHolder in cutPtCandidateList )
                    {
                        if( cutPtHolder.generalFlag == false && cutPtHolder.adjCutPointHolders.Count > 2 )
                        {
                            FaceCutPointHolder candidate0 = null;
                            FaceCutPointHolder candidate1 = null;

                            // Set once a three-link choice keeps a paired holder, so later
                            // three-link neighbors cannot replace it with an unpaired keep.
                            bool haveCandidate1HasBooleanPair = false;

                            foreach( FaceCutPointHolder adjCutPtHolder in cutPtHolder.adjCutPointHolders )
                            {
                                if( adjCutPtHolder.adjCutPointHolders.Count == 1 )
                                {
                                    candidate0 = adjCutPtHolder;
                                    candidate1 = cutPtHolder;
                                    // The break makes the first single-link or triangle neighbor
                                    // decide, unlike WeldCutPointHolders2, where the last one
                                    // does.
                                    break;
                                }
                                else if( adjCutPtHolder.adjCutPointHolders.Count == 2)
                                {
                                    FaceCutPointHolder adjAdjHolder0 = (FaceCutPointHolder)adjCutPtHolder.adjCutPointHolders[0];
                                    FaceCutPointHolder adjAdjHolder1 = (FaceCutPointHolder)adjCutPtHolder.adjCutPointHolders[1];
                                    FaceCutPointHolder commonCandidate = adjAdjHolder0 != cutPtHolder ? adjAdjHolder0 : adjAdjHolder1;
                                    if( cutPtHolder.adjCutPointHolders.Contains( commonCandidate) == false)
                                    {
                                        continue;
                                    }
                                    candidate0 = adjCutPtHolder;
                                    candidate1 = cutPtHolder;
                                    break;
                                }
                                else if( adjCutPtHolder.adjCutPointHolders.Count == 3)
                                {
                                    bool beEqual = true;
                                    foreach( FaceCutPointHolder adjAdjCutPtHolder in adjCutPtHolder.adjCutPointHolders)
                                    {
                                        if( adjAdjCutPtHolder != cutPtHolder && cutPtHolder.adjCutPointHolders.Contains( adjAdjCutPtHolder) == false)
                                        {
                                            beEqual = false;
                                            break;
                                        }
                                    }
                                    if( beEqual)
                                    {
                                        FaceCutPointHolder removedCandidate = adjCutPtHolder;
                                        FaceCutPointHolder keptCandidate = cutPtHolder;
                                        // By default the neighbor is dropped and this holder kept.
                                        // The two swap only when this holder has exactly three
                                        // links, the neighbor is paired and this holder is not.
                                        // With more links this holder is always kept.
                                        if( cutPtHolder.adjCutPointHolders.Count == 3)
                                        {
                                            bool removedCandidateHasBooleanPair = false;
                                            if( removedCandidate.vertex != null || ( removedCandidate.edge != null && removedCandidate.edge.edge != null) ||
                                                ( removedCandidate.cutPtHolderOnBooleanObject.vertex != null || ( removedCandidate.cutPtHolderOnBooleanObject.edge != null && removedCandidate.cutPtHolderOnBooleanObject.edge.edge != null))
                                                )
                                            {
                                                removedCandidateHasBooleanPair = true;
                                            }

                                            bool keptCandidateHasBooleanPair = false;
                                            if( keptCandidate.vertex != null || ( keptCandidate.edge != null && keptCandidate.edge.edge != null) ||
                                                ( keptCandidate.cutPtHolderOnBooleanObject.vertex != null || ( keptCandidate.cutPtHolderOnBooleanObject.edge != null && keptCandidate.cutPtHolderOnBooleanObject.edge.edge != null))
                                                )
                                            {
                                                keptCandidateHasBooleanPair = true;
                                            }

                                            if( removedCandidateHasBooleanPair && keptCandidateHasBooleanPair == false)
                                            {
                                                removedCandidate = cutPtHolder;
                                                keptCandidate = adjCutPtHolder;
                                            }
                                        }

                                        // A choice that keeps a paired holder is always taken and
                                        // locks out unpaired ones; otherwise it is taken only
                                        // while no paired keep has been found. Example: the first
                                        // neighbor gives an unpaired keep, the second a paired
                                        // keep, the third an unpaired keep, so the second stands.
                                        if( keptCandidate.vertex != null || ( keptCandidate.edge != null && keptCandidate.edge.edge != null) ||
                                            ( keptCandidate.cutPtHolderOnBooleanObject.vertex != null || ( keptCandidate.cutPtHolderOnBooleanObject.edge != null && keptCandidate.cutPtHolderOnBooleanObject.edge.edge != null))
                                            )
                                        {
                                            candidate0 = removedCandidate;
                                            candidate1 = keptCandidate;
                                            haveCandidate1HasBooleanPair = true;
                                        }
                                        else if( haveCandidate1HasBooleanPair == false)
                                        {
                                            candidate0 = removedCandidate;
                                            candidate1 = keptCandidate;
                                        }
                                    }
                                }
                            }

                            // The examined holder itself is not flagged here, only the dropped
                            // one.
                            if( candidate0 != null)
                            {
                                FaceCutPointHolder removedCutPt = candidate0;
                                foreach( FaceCutPointHolder adjCutPtHolderOfRemoved in removedCutPt.adjCutPointHolders)
                                {
                                    adjCutPtHolderOfRemoved.adjCutPointHolders.Remove( removedCutPt);
                                    adjCutPtHolderOfRemoved.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove( removedCutPt.cutPtHolderOnBooleanObject);
                                }
                                removedCutPt.adjCutPointHolders.Clear();

                                removalCandidates.Add( removedCutPt);
                                removedCutPt.generalFlag = true;
                                // Any drop forces one more pass over the candidate list.
                                workDone = true;
                            }
                        }
                    }
                }while( workDone);

                // Deferred face-list cleanup, as in WeldCutPointHolders2: dropped holders leave
                // unit A's in-range faces, and their counterparts leave unit B's.
                if( removalCandidates.Count > 0)
                {
                    foreach( Face f in bluA.faces)
                    {
                        if( f.outsideCutRange == false )
                        {
                            foreach( FaceCutPointHolder removedCutPt in removalCandidates)
                            {
                                f.faceCutPointHolders.Remove( removedCutPt);
                            }
                        }
                    }
                
                    foreach( Face f in bluB.faces)
                    {
                        if( f.outsideCutRange == false )
                        {
                            foreach( FaceCutPointHolder removedCutPt in removalCandidates)
                            {
                                f.faceCutPointHolders.Remove( removedCutPt.cutPtHolderOnBooleanObject);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Drops holders with exactly two neighbors where neither the holder nor its counterpart is
        /// on a vertex or on an edge whose edge field is set. Each one is unlinked from both
        /// neighbors, and the neighbors are linked to each other on both objects, so A-B-C becomes
        /// A-C. Relinking happens at once, so later holders see the new counts. In A-B-C-D with B
        /// and C both qualifying and B visited first, B goes, then C has links {A,D} and goes too,
        /// leaving A-D.
        /// </summary>
        static private void RemoveMediaCutPointHolders(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            ArrayList candidates = new ArrayList( );
            // Collection scans every face of unit A, including faces outside the cut range, while
            // the face-list removal below touches only in-range faces.
            foreach( object o in bluA.faces )
            {
                foreach( FaceCutPointHolder cutPtHolder in ( (Face)o ).faceCutPointHolders )
                {
                    if( cutPtHolder.adjCutPointHolders.Count == 2 )
                    {
                        if( cutPtHolder.vertex == null && ( cutPtHolder.edge == null || cutPtHolder.edge.edge == null ) &&
                            ( cutPtHolder.cutPtHolderOnBooleanObject.vertex == null &&
                            ( cutPtHolder.cutPtHolderOnBooleanObject.edge == null || cutPtHolder.cutPtHolderOnBooleanObject.edge.edge == null ) ) )
                        {
                            // The holder is only recorded here; its face list is still being
                            // walked by the enclosing foreach.
                            candidates.Add( cutPtHolder);

                            FaceCutPointHolder adjCutPtHolder0 = (FaceCutPointHolder)cutPtHolder.adjCutPointHolders[0];
                            FaceCutPointHolder adjCutPtHolder1 = (FaceCutPointHolder)cutPtHolder.adjCutPointHolders[1];
                            adjCutPtHolder0.adjCutPointHolders.Remove( cutPtHolder);
                            adjCutPtHolder1.adjCutPointHolders.Remove( cutPtHolder);
                            cutPtHolder.adjCutPointHolders.Remove( adjCutPtHolder0);
                            cutPtHolder.adjCutPointHolders.Remove( adjCutPtHolder1);

                            // Counterpart links are edited in step so unit B's graph mirrors unit
                            // A's.
                            adjCutPtHolder0.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove( cutPtHolder.cutPtHolderOnBooleanObject);
                            adjCutPtHolder1.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove( cutPtHolder.cutPtHolderOnBooleanObject);
                            cutPtHolder.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove( adjCutPtHolder0.cutPtHolderOnBooleanObject);
                            cutPtHolder.cutPtHolderOnBooleanObject.adjCutPointHolders.Remove( adjCutPtHolder1.cutPtHolderOnBooleanObject);


                            // The Contains check keeps already adjacent neighbors from being
                            // linked twice, for example when the three formed a triangle. The
                            // counterpart link is added under the same check.
                            if( adjCutPtHolder0.adjCutPointHolders.Contains( adjCutPtHolder1) == false)
                            {
                                adjCutPtHolder0.adjCutPointHolders.Add( adjCutPtHolder1);
                                adjCutPtHolder0.cutPtHolderOnBooleanObject.adjCutPointHolders.Add( adjCutPtHolder1.cutPtHolderOnBooleanObject);
                            }
                            if( adjCutPtHolder1.adjCutPointHolders.Contains( adjCutPtHolder0) == false)
                            {
                                adjCutPtHolder1.adjCutPointHolders.Add( adjCutPtHolder0);
                                adjCutPtHolder1.cutPtHolderOnBooleanObject.adjCutPointHolders.Add( adjCutPtHolder0.cutPtHolderOnBooleanObject);
                            }
                        }
                    }
                }
            }

            if( candidates.Count > 0)
            {
                foreach( Face f in bluA.faces)
                {
                    if( f.outsideCutRange == false )
                    {
                        foreach( FaceCutPointHolder removedCutPt in candidates)
                        {
                            f.faceCutPointHolders.Remove( removedCutPt);
                        }
                    }
                }
                
                // Counterparts of the dropped holders come out of unit B's in-range faces.
                foreach( Face f in bluB.faces)
                {
                    if( f.outsideCutRange == false )
                    {
                        foreach( FaceCutPointHolder removedCutPt in candidates)
                        {
                            f.faceCutPointHolders.Remove( removedCutPt.cutPtHolderOnBooleanObject);
                        }
                    }
                }


            }
        }
        #endregion

        #region FaceCutPoint Searching
        /// <summary>
        /// Returns the first cut point listed on edgeA whose edge is edgeB, or null if there is
        /// none.
        /// </summary>
        static private FaceCutPoint GetEdgeEdgeSnapCutPoint( FaceEdge edgeA, FaceEdge edgeB)
        {
            foreach( FaceCutPoint cutPt in edgeA.cutPoints)
            {
                if( cutPt.edge == edgeB)
                {
                    return cutPt;
                }
            }
            return null;
        }
        /// <summary>
        /// Overload that returns the first cut point on edgeA whose vertex is vertexB, or null.
        /// </summary>
        static private FaceCutPoint GetEdgeEdgeSnapCutPoint( FaceEdge edgeA, Vertex vertexB)
        {
            foreach( FaceCutPoint cutPt in edgeA.cutPoints)
            {
                if( cutPt.vertex == vertexB)
                {
                    return cutPt;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans the cut points on every face edge around vertexA and returns the first one that
        /// lies on edgeB while its counterpart lies on vertexA, or null. Each scanned cut point's
        /// counterpart is read, so every listed cut point needs one.
        /// </summary>
        static private FaceCutPoint GetEdgeVertexSnapCutPoint( Vertex vertexA, FaceEdge edgeB)
        {
            foreach( FaceEdge checkedEdge in ((Component)vertexA.component).ar_VertexFaceInfos[vertexA.vertexIndexInArray].faceEdges )
            {
                foreach( FaceCutPoint cutPt in checkedEdge.cutPoints )
                {
                    FaceCutPoint commonCutPt = cutPt.cutPtOnBooleanObject;
                    if( cutPt.edge == edgeB && commonCutPt.vertex == vertexA )
                    {
                        return cutPt;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same scan, but the cut point itself must lie on vertexB rather than on an edge.
        /// </summary>
        static private FaceCutPoint GetEdgeVertexSnapCutPoint( Vertex vertexA, Vertex vertexB)
        {
            foreach( FaceEdge checkedEdge in ((Component)vertexA.component).ar_VertexFaceInfos[vertexA.vertexIndexInArray].faceEdges)
            {
                foreach( FaceCutPoint cutPt in checkedEdge.cutPoints )
                {
                    FaceCutPoint commonCutPt = cutPt.cutPtOnBooleanObject;
                    if( cutPt.vertex == vertexB && commonCutPt.vertex == vertexA )
                    {
                        return cutPt;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks through the face edges around snappedVertex other than e for a cut point whose
        /// counterpart lies on snappedVertex and which touches targetFace, returning the first
        /// found or null. A vertex touches when it is one of the face's three vertices, an edge
        /// when it is one of the three face edges, and a face when it is targetFace itself.
        /// </summary>
        static private FaceCutPoint GetEdgeVertexSnapCutPointFromOtherEdges( Face targetFace, FaceEdge e, Vertex snappedVertex)
        {
            foreach( FaceEdge checkedEdge in ((Component)snappedVertex.component).ar_VertexFaceInfos[snappedVertex.vertexIndexInArray].faceEdges)
            {
                if( checkedEdge != e )
                {
                    foreach( FaceCutPoint cutPt in checkedEdge.cutPoints)
                    {
                        FaceCutPoint commonCutPt = cutPt.cutPtOnBooleanObject;
                        if( commonCutPt.vertex == snappedVertex )
                        {
                            // Only the most specific location is tested: a cut point with a vertex
                            // is judged on that vertex alone, and one with an edge on that edge
                            // alone.
                            if( cutPt.vertex != null)
                            {
                                if( cutPt.vertex == targetFace.vertices[0] ||cutPt.vertex == targetFace.vertices[1] ||cutPt.vertex == targetFace.vertices[2] )
                                {
                                    return cutPt;
                                }
                            }
                            else
                            {
                                if( cutPt.edge != null)
                                {
                                    if( cutPt.edge == targetFace.faceEdges[0] ||cutPt.edge == targetFace.faceEdges[1] ||cutPt.edge == targetFace.faceEdges[2] )
                                    {
                                        return cutPt;
                                    }
                                }
                                else
                                {
                                    if( cutPt.face == targetFace)
                                    {
                                        return cutPt;
                                    }
                                }
                            }
                        }
                    }
                }
            }        
            return null;
        }
        #endregion
    }
    #endregion
}
