/*
 * Moves the reference positions (refPos) of retopology points inside a patch so they follow
 * offsets already known on the patch border. Each routine first collects the distinct
 * BorderObjects from polyHolders, an ArrayList of BorderObject[] polygons, using generalFlag as a
 * visited mark, and then walks the adjBorderObjedts graph. OptimizeStrip builds chains of inner
 * points that run along the patch border, smooths the distance and direction from each chain point
 * to its border neighbor, and rebuilds refPos from the result. Resurface_, Resurface2 and
 * Resurface3 spread border offsets inward by distance weighting, ring-by-ring weighting and
 * repeated ring averaging. All of them overwrite generalFlag, and OptimizeStrip also writes
 * generalFlag1 and numConnectedPatchBorderPt, so callers cannot rely on those flags after a call.
 */
using System;
using System.Windows.Forms;
using System.Management;
using System.Collections;
using System.Linq;

using SlimDX;

using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class Strln_DrawRetopo : StrLn_BuiltInTool
        {
            private partial class Patch
            {
                /// <summary>
                /// Rebuilds refPos for the inner points of a strip patch. Some objects must already
                /// be set, or a NullReferenceException follows: refPos on every inner point that
                /// has a border neighbor and on every member of patch.borderObjects, and refVPosDif
                /// on every border neighbor. The order of steps matters: border offsets are applied
                /// first, pointDifferences is captured before those refPos fields are cleared, and
                /// corners are averaged last over every chain that placed them.
                /// </summary>
                static void OptimizeStrip(Patch patch, ArrayList polyHolders)
                {

                    // loopPoints holds each distinct point once; patchBorderPts and regularPts
                    // split it by isPatchBorderPt, and corners receives the inner points where
                    // chains start or end.
                    ArrayList loopPoints = new ArrayList();
                    ArrayList patchBorderPts = new ArrayList();
                    ArrayList regularPts = new ArrayList();
                    ArrayList corners = new ArrayList();

                    // Setting every flag to true first lets the next pass read true as "not yet
                    // seen", so a point shared by several polygons is added only once.
                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder) bo.generalFlag = true;
                    }
                   
                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder)
                        {
                            if (bo.generalFlag)
                            {
                                bo.generalFlag = false;
                                loopPoints.Add(bo);
                                if (bo.isPatchBorderPt) patchBorderPts.Add(bo);
                                else regularPts.Add(bo);
                            }
                        }
                    }

                    // Shifts each inner point that touches the border by the mean refVPosDif of
                    // its border neighbors; e.g. neighbors with offsets (0,2,0) and (0,0,0) move
                    // refPos by (0,1,0). Points with no border neighbor are left alone.
                    foreach (BorderObject bo in regularPts)
                    {
                        ArrayList al = new ArrayList();
                        foreach (BorderObject bo2 in bo.adjBorderObjedts)
                        {
                            if (bo2.isPatchBorderPt) al.Add(bo2);
                        }
                        if (al.Count > 0)
                        {
                            Vector3 pt = Vector3.Zero;
                            foreach (BorderObject bo2 in al)
                                pt += bo2.refVPosDif.v;
                            pt /= ((float)al.Count);
                            bo.refPos.v += pt;
                        }
                    }

                    // Adds the number of border neighbors of each inner point to
                    // numConnectedPatchBorderPt. An inner point with two or more border neighbors,
                    // or one carrying a vert, becomes a corner.
                    foreach (BorderObject bo in loopPoints)
                    {
                        if (!bo.isPatchBorderPt)
                        {
                            foreach (BorderObject bo2 in bo.adjBorderObjedts)
                                if (bo2.isPatchBorderPt)
                                    bo.numConnectedPatchBorderPt++;
                            if ((bo.numConnectedPatchBorderPt > 1) || (bo.vert != null))
                                corners.Add(bo);
                        }
                    }

                    // From here on, generalFlag means "not yet on a chain" and generalFlag1 means
                    // "is a corner".
                    foreach (BorderObject bo in loopPoints)
                    {
                        bo.generalFlag = true;
                        bo.generalFlag1 = false;
                    }

                    foreach (BorderObject bo in corners)
                        bo.generalFlag1 = true;
                    // arrayBorderLoop collects chains as ArrayLists of points.
                    // arrayBorderLoop_cornerflag holds, at the same index, true for a closed loop
                    // without corners and false for an open chain that runs from one corner to
                    // another.
                    ArrayList arrayBorderLoop = new ArrayList();
                    ArrayList arrayBorderLoop_cornerflag = new ArrayList();
                    // Without corners, the inner points along the border form closed rings. The
                    // seed is the first inner point in polyHolders order, and each of its
                    // qualifying neighbors starts a walk.
                    if (corners.Count == 0)
                    {
                        BorderObject bo 
                            = null;
                        foreach (var obj in polyHolders)
                        {
                            BorderObject[] polyHolder = (BorderObject[])obj;
                            foreach (var bo2 in polyHolder)
                            {
                                if (!bo2.isPatchBorderPt)
                                {
                                    bo = bo2;
                                    break;
                                }
                            }
                            if (bo != null) break;
                        }
                        if (bo != null)
                        {
                            // A walk only steps onto inner points that touch the border, so it
                            // follows the band of points just inside the patch border.
                            foreach (BorderObject _bo in bo.adjBorderObjedts)
                            {
                                if ((!_bo.isPatchBorderPt) && (_bo.generalFlag) && (_bo.numConnectedPatchBorderPt > 0))
                                {
                                    ArrayList al = new ArrayList();
                                    BorderObject prevObj = null;
                                    BorderObject currObj = _bo;
                                    bool done = false;
                                    int timeOut = 0;
                                    // Each step appends the current point and marks it, then looks
                                    // for a neighbor other than the one just left. An unvisited
                                    // neighbor becomes the next point; an already visited one
                                    // means the ring has closed, and the list is stored as a
                                    // closed loop. If no neighbor qualifies, the walk ends and
                                    // nothing is stored. The 10000-step cap bounds the walk.
                                    do
                                    {
                                        timeOut++;
                                        if (timeOut > 10000) break;
                                        al.Add(currObj);
                                        currObj.generalFlag = false;
                                        BorderObject nextObj = null;
                                        foreach (BorderObject _bo2 in currObj.adjBorderObjedts)
                                        {
                                            // The first qualifying neighbor in adjacency order
                                            // decides the step: a visited one closes the ring even
                                            // if an unvisited one comes later in the list.
                                            if ((_bo2 != prevObj) && (!_bo2.isPatchBorderPt) && (_bo2.numConnectedPatchBorderPt > 0))
                                            {
                                                if (_bo2.generalFlag)
                                                {
                                                    nextObj = _bo2;
                                                    break;
                                                }
                                                else
                                                {
                                                    done = true;
                                                    arrayBorderLoop.Add(al);
                                                    arrayBorderLoop_cornerflag.Add(true);
                                                    break;
                                                }
                                            }
                                        }
                                        if (done) break;
                                        prevObj = currObj;
                                        currObj = nextObj;

                                    } while (currObj != null);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With corners, each walk starts at a corner and steps onto an inner,
                        // unvisited, non-corner neighbor that touches the border. Corners are
                        // never marked visited, so one corner can begin or end several chains.
                        foreach (BorderObject bo in corners)
                        {
                            foreach (BorderObject bo2 in bo.adjBorderObjedts)
                            {
                                if ((!bo2.isPatchBorderPt) && (bo2.generalFlag) && (!bo2.generalFlag1) && (bo2.numConnectedPatchBorderPt > 0))
                                {
                                    ArrayList al = new ArrayList();
                                    // The chain list starts with the corner itself, so index 0 of
                                    // an open chain is always a corner.
                                    al.Add(bo);
                                    BorderObject prevObj = bo;
                                    BorderObject currObj = bo2;
                                    int timeOut = 0;
                                    do
                                    {
                                        timeOut++;
                                        if (timeOut > 10000) break;
                                        bool done = false;
                                        al.Add(currObj);
                                        currObj.generalFlag = false;
                                        BorderObject nextObj = null;
                                        // A corner neighbor ends the chain: it is appended, and
                                        // the list, which now begins and ends with a corner, is
                                        // stored as open. Otherwise the first unvisited inner
                                        // neighbor touching the border becomes the next step.
                                        // Whichever case comes first in adjacency order wins, and
                                        // a dead end stores nothing.
                                        foreach (BorderObject _bo2 in currObj.adjBorderObjedts)
                                        {
                                            if ((_bo2 != prevObj) && (_bo2.generalFlag1))
                                            {
                                                al.Add(_bo2);
                                                arrayBorderLoop.Add(al);
                                                arrayBorderLoop_cornerflag.Add(false);
                                                done = true;
                                                break;
                                            }
                                            else if (((_bo2 != prevObj) && (!_bo2.isPatchBorderPt) && (_bo2.generalFlag) && (_bo2.numConnectedPatchBorderPt > 0)))
                                            {
                                                nextObj = _bo2;
                                                break;
                                            }
                                        }
                                        if (done) break;
                                        prevObj = currObj;
                                        currObj = nextObj;

                                    } while (currObj != null);
                                }
                            }
                        }
                    }


                    // pointDifferences maps each member of patch.borderObjects to PointPosition
                    // minus its refPos, and clears that refPos. Later steps test
                    // pointDifferences[x] != null to tell whether x is one of these points.
                    Hashtable pointDifferences = new Hashtable();
                    for (int i = 0; i < patch.borderObjects.Count; i++)
                    {
                        BorderObject bo = (BorderObject)patch.borderObjects[i];
                        Vector3 v3 = bo.refPos.v;
                        bo.refPos = null;
                        pointDifferences[bo] = bo.PointPosition - v3;
                    }

                    // After the three passes below, every point on a chain has generalFlag false
                    // and every other collected point has it true.
                    for (int i = 0; i < arrayBorderLoop.Count; i++)
                    {
                        ArrayList al = (ArrayList)arrayBorderLoop[i];
                        for (int j = 0; j < al.Count; j++)
                        {
                            ((BorderObject)al[j]).generalFlag = false;
                        }
                    }
                    foreach (BorderObject bo in loopPoints)
                        bo.generalFlag = true;

                    foreach (ArrayList al in arrayBorderLoop)
                        foreach (BorderObject bo in al)
                            bo.generalFlag = false;

                    // Inner points on no chain get a new refPos: their own position plus the mean
                    // difference of their neighbors in patch.borderObjects. A point with no such
                    // neighbor keeps its current refPos.
                    foreach (BorderObject bo in loopPoints)
                    {
                        if ((!bo.isPatchBorderPt) && (bo.generalFlag))
                        {
                            ArrayList differences = new ArrayList();
                            foreach (BorderObject bo2 in bo.adjBorderObjedts)
                            {
                                if (pointDifferences[bo2] != null)
                                    differences.Add(pointDifferences[bo2]);
                            }

                            if (differences.Count > 0)
                            {
                                Vector3 averageDif = Vector3.Zero;
                                foreach (Vector3 v in differences)
                                    averageDif += v;
                                averageDif /= ((float)differences.Count);
                                bo.refPos = new ReferenceVector3(bo.PointPosition + averageDif);
                            }
                        }
                    }

                    // Each chain point gets the mean difference of its border neighbors added to
                    // refPos. Flipping generalFlag to true means a corner shared by two chains
                    // receives it only once. This step needs a non-null refPos on every chain
                    // point.
                    Hashtable ptDifEval = new Hashtable();
                    for (int i = 0; i < arrayBorderLoop.Count; i++)
                    {
                        ArrayList alCorner = (ArrayList)arrayBorderLoop[i];

                        for (int j = 0; j < alCorner.Count; j++)
                        {
                            BorderObject borderObj = (BorderObject)alCorner[j];


                            if (!borderObj.generalFlag)
                            {

                                borderObj.generalFlag = true;

                                int numTo = 0;
                                Vector3 ptDifAverage = Vector3.Zero;
                                ArrayList ptDifArray = new ArrayList();
                                foreach (BorderObject bo2 in borderObj.adjBorderObjedts)
                                {
                                    if ((bo2.isPatchBorderPt) && (pointDifferences[bo2] != null))
                                    {
                                        ptDifArray.Add(bo2);
                                        numTo++;
                                        ptDifAverage += (Vector3)pointDifferences[bo2];
                                    }
                                }

                                if (numTo > 0)
                                {
                                    ptDifAverage /= ((float)numTo);
                                    borderObj.refPos.v += ptDifAverage;
                                }
                            }
                        }
                    }

                    // For each chain, patchCorners[j] becomes the first border neighbor of chain
                    // point j. The chain is used only if every point has such a neighbor, or, for
                    // an open chain, every point except the two corner ends, whose partners are
                    // found below.
                    for (int i = 0; i < arrayBorderLoop.Count; i++)
                    {
                        ArrayList alBorder = (ArrayList)arrayBorderLoop[i];
                        bool cornerflag = (bool)arrayBorderLoop_cornerflag[i];

                        int numTo = 0;
                        BorderObject[] patchCorners = new BorderObject[alBorder.Count];
                        for (int j = 0; j < alBorder.Count; j++)
                        {
                            // The corner ends of an open chain are skipped here; their partners
                            // must pass a stricter test below.
                            if ((!cornerflag) && ((j == 0) || (j == alBorder.Count - 1)))
                                continue;
                            foreach (BorderObject bo2 in ((BorderObject)alBorder[j]).adjBorderObjedts)
                            {
                                if (bo2.isPatchBorderPt)
                                {
                                    patchCorners[j] = bo2;
                                    numTo++;
                                    break;
                                }
                            }
                        }

                        // E.g. an open chain of 5 points needs numTo == 3, one partner for each of
                        // its 3 inner points.
                        if ((cornerflag && (numTo == alBorder.Count)) || ((!cornerflag) && (numTo == alBorder.Count - 2)))
                        {
                            BorderObject bo1 = (BorderObject)alBorder[0];
                            BorderObject bo1_2 = patchCorners[1];
                            BorderObject bo3 = (BorderObject)alBorder[alBorder.Count - 1];
                            BorderObject bo3_2 = patchCorners[patchCorners.Length - 2];
                            bool inn_cornerFlag = false;
                            bool isLastCorner = false;


                            // The partner of an open chain's end corner must be a border neighbor
                            // of that corner that is also adjacent to the partner of the next
                            // point inward, so the end pair lines up with its neighbor. When
                            // several neighbors qualify, the later one in adjacency order
                            // overwrites patchCorners.
                            if (!cornerflag)
                            {
                                foreach (BorderObject bo1_3 in bo1.adjBorderObjedts)
                                {
                                    if (bo1_3.isPatchBorderPt)
                                    {
                                        foreach (BorderObject b in bo1_3.adjBorderObjedts)
                                        {
                                            if (b == bo1_2)
                                            {
                                                patchCorners[0] = bo1_3;
                                                inn_cornerFlag = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                                foreach (BorderObject bo3_3 in bo3.adjBorderObjedts)
                                {
                                    if (bo3_3.isPatchBorderPt)
                                    {
                                        foreach (BorderObject b in bo3_3.adjBorderObjedts)
                                        {
                                            if (b == bo3_2)
                                            {
                                                patchCorners[patchCorners.Length - 1] = bo3_3;
                                                isLastCorner = true;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // A closed loop is rebuilt as soon as every point has a partner; an
                            // open chain also needs partners at both ends.
                            if ((inn_cornerFlag && isLastCorner) || (cornerflag))
                            {
                                // For each chain position j, the distance and unit direction from
                                // the border point patchCorners[j] to the chain point are
                                // measured. These two arrays are then smoothed along the chain.
                                Vector3[] originalNormalVector = new Vector3[patchCorners.Length];
                                Vector3[] normalVectors = new Vector3[patchCorners.Length];
                                float[] originalDistanceVectors = new float[patchCorners.Length];
                                float[] distanceVectors = new float[patchCorners.Length];

                                ReferenceVector3 refNormalBegin = null;
                                ReferenceFloat refDisBegin = null;
                                ReferenceVector3 refNormalEnd = null;
                                ReferenceFloat refDisEnd = null;
                                for (int j = 0; j < patchCorners.Length; j++)
                                {
                                    BorderObject _bo1 = (BorderObject)alBorder[j];
                                    BorderObject _bo2 = patchCorners[j];

                                    Vector3 pos1 = _bo1.PointPosition;
                                    Vector3 pos2 = _bo2.PointPosition;
                                    Vector3 dif_ = pos1 - pos2;
                                    originalDistanceVectors[j] = dif_.Length();
                                    normalVectors[j] = My3DUtil.NormalizeVector3(dif_);

                                    // An open chain's end has no chain neighbor beyond it, so a
                                    // reference pair is used instead. The code finds the polygon
                                    // that holds the edge between the corner and its partner, and
                                    // takes the polygon vertices beside each end of that edge.
                                    // That pair gives refDisBegin/refNormalBegin or
                                    // refDisEnd/refNormalEnd; if none is found, that end stays
                                    // null and keeps its old refPos later.
                                    if (!cornerflag)
                                    {
                                        if ((j == 0) || (j == alBorder.Count - 1))
                                        {
                                            BorderObject patchbo1 = null;
                                            BorderObject patchbo2 = null;
                                            foreach (BorderObject[] polyHolder in polyHolders)
                                            {
                                                for (int k = 0; k < polyHolder.Length; k++)
                                                {
                                                    BorderObject po1 = polyHolder[k];
                                                    BorderObject po2 = polyHolder[(k + 1) % polyHolder.Length];
                                                    // patchbo1 is always the polygon vertex next to _bo1
                                                    // and patchbo2 the one next to _bo2, whichever way
                                                    // round the edge is stored. The pair is reset unless
                                                    // both are border points, so the reference runs in
                                                    // the same direction as the chain measurement.
                                                    if ((po1 == _bo1) && (po2 == _bo2))
                                                    {
                                                        patchbo1 = polyHolder[(polyHolder.Length + k - 1) % polyHolder.Length];
                                                        patchbo2 = polyHolder[(k + 2) % polyHolder.Length];
                                                    }
                                                    else if ((po1 == _bo2) && (po2 == _bo1))
                                                    {
                                                        patchbo2 = polyHolder[(polyHolder.Length + k - 1) % polyHolder.Length];
                                                        patchbo1 = polyHolder[(k + 2) % polyHolder.Length];
                                                    }
                                                    if ((patchbo1 != null) && (patchbo1.isPatchBorderPt) && (patchbo2 != null) && (patchbo2.isPatchBorderPt)) break;
                                                    patchbo1 = null;
                                                    patchbo2 = null;
                                                }
                                                if (patchbo1 != null) break;
                                            }
                                            if (patchbo1 != null)
                                            {
                                                _bo1 = patchbo1;
                                                _bo2 = patchbo2;

                                                pos1 = _bo1.PointPosition;
                                                pos2 = _bo2.PointPosition;
                                                dif_ = pos1 - pos2;

                                                if (j == 0)
                                                {
                                                    refDisBegin = new ReferenceFloat(dif_.Length());
                                                    refNormalBegin = new ReferenceVector3(My3DUtil.NormalizeVector3(dif_));
                                                }
                                                else if (j == alBorder.Count - 1)
                                                {
                                                    refDisEnd = new ReferenceFloat(dif_.Length());
                                                    refNormalEnd = new ReferenceVector3(My3DUtil.NormalizeVector3(dif_));
                                                }
                                            }
                                        }
                                    }

                                }

                                // Runs twice as many smoothing passes as the chain has points.
                                // Each pass reads originalDistanceVectors and normalVectors,
                                // writes distanceVectors and originalNormalVector, then swaps both
                                // pairs, so every pass sees only the values from the pass before.
                                for (int j = 0; j < 2 * patchCorners.Length; j++)
                                {
                                    for (int k = 0; k < patchCorners.Length; k++)
                                    {
                                        if (!cornerflag)
                                        {
                                            if ((k == 0) || (k == patchCorners.Length - 1))
                                            {
                                                // Open-chain ends blend with the fixed reference
                                                // pair in place of the missing outer neighbor; ends
                                                // without a reference copy their values unchanged.
                                                if ((k == 0) && (refNormalBegin != null))
                                                {
                                                    int next = (k + 1) % alBorder.Count;
                                                    // The end's new distance is half its own plus half
                                                    // the mean of the reference and the inner neighbor;
                                                    // e.g. own 2, reference 4 and neighbor 6 give 0.5·2
                                                    // + 0.5·5 = 3.5. The reference stays fixed across
                                                    // passes while the neighbor changes.
                                                    float avgFarDis = (refDisBegin.f + originalDistanceVectors[next]) * .5f;
                                                    distanceVectors[k] = originalDistanceVectors[k] * .5f + avgFarDis * .5f;
                                                    Vector3 avgNormal = My3DUtil.NormalizeVector3(refNormalBegin.v + normalVectors[next]);
                                                    originalNormalVector[k] = My3DUtil.NormalizeVector3((normalVectors[k]) * .5f + (avgNormal * .5f));
                                                    continue;
                                                }
                                                else if ((k == alBorder.Count - 1) && (refNormalEnd != null))
                                                {
                                                    int prev = (alBorder.Count + k - 1) % alBorder.Count;
                                                    float avgFarDis = (originalDistanceVectors[prev] + refDisEnd.f) * .5f;
                                                    distanceVectors[k] = originalDistanceVectors[k] * .5f + avgFarDis * .5f;
                                                    Vector3 avgNormal = My3DUtil.NormalizeVector3((normalVectors[prev]) + refNormalEnd.v);
                                                    originalNormalVector[k] = My3DUtil.NormalizeVector3((normalVectors[k]) * .5f + (avgNormal * .5f));
                                                    continue;
                                                }
                                                else
                                                {
                                                    distanceVectors[k] = originalDistanceVectors[k];
                                                    originalNormalVector[k] = normalVectors[k];
                                                    continue;
                                                }
                                            }

                                        }
                                        // An inner entry becomes half its own value plus half the
                                        // mean of its two neighbors, wrapping around for a closed
                                        // loop. E.g. closed distances [6, 4, 2]: entry 1 gives
                                        // 0.5·4 + 0.5·(6+2)/2 = 4, and entry 0 gives 0.5·6 +
                                        // 0.5·(2+4)/2 = 4.5. Directions are blended the same way
                                        // and renormalized.
                                        int prevOuter = (alBorder.Count + k - 1) % alBorder.Count;
                                        int nextOuter = (k + 1) % alBorder.Count;
                                        float avgFar = (originalDistanceVectors[prevOuter] + originalDistanceVectors[nextOuter]) * .5f;
                                        distanceVectors[k] = originalDistanceVectors[k] * .5f + avgFar * .5f;
                                        Vector3 avgNormal1 = My3DUtil.NormalizeVector3((normalVectors[prevOuter]) + normalVectors[nextOuter]);

                                        originalNormalVector[k] = My3DUtil.NormalizeVector3((normalVectors[k]) * .5f + avgNormal1 * .5f);
                                    }

                                    float[] temp = originalDistanceVectors;
                                    originalDistanceVectors = distanceVectors;
                                    distanceVectors = temp;
                                    Vector3[] temp1 = originalNormalVector;
                                    originalNormalVector = normalVectors;
                                    normalVectors = temp1;
                                }
                                // After the last swap, the latest smoothed values sit in
                                // originalDistanceVectors and normalVectors. That is why those two
                                // arrays are read here.
                                for (int j = 0; j < patchCorners.Length; j++)
                                {

                                    // Ends with no reference pair keep the refPos they already
                                    // had.
                                    if ((!cornerflag) && (j == 0) && (refNormalBegin == null)) continue;
                                    if ((!cornerflag) && (j == patchCorners.Length - 1) && (refNormalEnd == null)) continue;

                                    BorderObject _bo = (BorderObject)alBorder[j];
                                    Vector3 corn_pt = patchCorners[j].PointPosition;
                                    Vector3 _nrml = normalVectors[j];

                                    // The chain point is placed at its border partner's position
                                    // plus the smoothed direction times the smoothed distance;
                                    // e.g. partner (1,0,0), direction (0,1,0) and distance 2 give
                                    // (1,2,0). Every placement of a corner is also recorded in
                                    // ptDifEval.
                                    Vector3 moveTo = corn_pt + _nrml * originalDistanceVectors[j];

                                    _bo.refPos = new ReferenceVector3(moveTo);
                                    if (_bo.generalFlag1)
                                    {
                                        if (ptDifEval[_bo] == null)
                                            ptDifEval[_bo] = new ArrayList();
                                        ((ArrayList)ptDifEval[_bo]).Add(moveTo);
                                    }
                                }
                            }
                        }
                    }

                    // A corner placed by two or more chains ends at the mean of those placements,
                    // e.g. (0,0,0) and (2,0,0) give (1,0,0). A corner placed only once keeps the
                    // placement already stored in refPos.
                    foreach (BorderObject bo in ptDifEval.Keys)
                    {
                        ArrayList al = (ArrayList)ptDifEval[bo];

                        if ((al != null) && (al.Count > 1))
                        {
                            Vector3 averageDif = Vector3.Zero;
                            foreach (Vector3 v in al)
                                averageDif += v;
                            averageDif /= ((float)al.Count);
                            bo.refPos.v = averageDif;
                        }

                    }

                    // For a quad-strip patch, the patch keeps the list of inner points and stores
                    // the first one as quadStripInnerPt.
                    if (patch.op.IsQuadStripPatch && (regularPts.Count > 0))
                    {
                        patch.quadStripInnerPt = (BorderObject)regularPts[0];
                        patch.innerPts = regularPts;
                    }
                }

                /// <summary>
                /// Gives every collected point without refVPosDif a refPos equal to its position
                /// plus a distance-weighted mix of the refVPosDif offsets of all points that have
                /// one. Every point with refVPosDif must also have a refPos. Along the way,
                /// ModelDesigner.testLinePts is refilled with start/end pairs for each border
                /// offset and each new placement.
                /// </summary>
                static void Resurface_(ArrayList polyHolders)
                {
                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder) bo.generalFlag = true;
                    }
                    
                    ArrayList loopPoints = new ArrayList();
                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder)
                        {
                            if (bo.generalFlag)
                            {
                                bo.generalFlag = false;
                                loopPoints.Add(bo);
                            }
                        }
                    }


                    // A point counts as a source here because it has a refVPosDif, not because of
                    // isPatchBorderPt.
                    ArrayList patchBorderPts = new ArrayList();
                    ArrayList otherBorderPts = new ArrayList();
                    foreach (BorderObject bo in loopPoints)
                    {
                        if (bo.refVPosDif != null)
                            patchBorderPts.Add(bo);
                        else
                            otherBorderPts.Add(bo);
                    }

                    // Cleared first so the list holds only this call's segments, two entries per
                    // segment.
                    ModelDesigner.testLinePts.Clear();
                    foreach (BorderObject bo in patchBorderPts)
                    {
                        ModelDesigner.testLinePts.Add(bo.PointPosition);
                        ModelDesigner.testLinePts.Add(bo.refPos.v + bo.refVPosDif.v);
                    }

                    // Distances are measured on PointPosition2D, and totalDist is the largest of
                    // them, not their sum, so each ratio d/totalDist lies in [0, 1].
                    foreach (BorderObject bo in otherBorderPts)
                    {
                        float totalDist = 0f;
                        float[] distances = new float[patchBorderPts.Count];
                        for (int i = 0; i < patchBorderPts.Count; i++)
                        {
                            float ld = (((BorderObject)patchBorderPts[i]).PointPosition2D - bo.PointPosition2D).Length();
                            distances[i] = ld;
                            if (totalDist < ld)
                                totalDist = ld;
                        }

                        float sumWeight = 0f;
                        float[] weights = new float[patchBorderPts.Count];
                        for (int i = 0; i < patchBorderPts.Count; i++)
                        {
                            // weight = 1 − r^(1−r) with r = d/totalDist: r = 0 gives 1, r = 0.5
                            // gives about 0.29, and r = 1 gives 0, so the farthest source has no
                            // effect. When totalDist is 0 the ratio is NaN, which passes through
                            // Min/Max, and the weight falls back to 1.
                            float weight = 1 - (float)Math.Pow(distances[i] / totalDist, 1 - (distances[i] / totalDist));
                            weight = (float)Math.Min(1f, Math.Max(0f, weight));
                            if (float.IsInfinity(weight) || float.IsNaN(weight))
                                weight = 1f;
                            weights[i] = weight;
                            sumWeight += weight;
                        }

                        Vector3 newDif = Vector3.Zero;
                        for (int i = 0; i < patchBorderPts.Count; i++)
                        {
                            BorderObject pBorder = (BorderObject)patchBorderPts[i];
                            newDif += weights[i] * pBorder.refVPosDif.v;
                        }

                        // The weighted sum is divided by the total weight. If that total is 0 the
                        // reciprocal is infinite and 1 is used instead; with no sources at all,
                        // newDif stays zero and refPos equals the point's position.
                        float deno = 1f / sumWeight;
                        if (float.IsInfinity(deno) || float.IsNaN(deno))
                            deno = 1f;

                        ModelDesigner.testLinePts.Add(bo.PointPosition);

                        newDif *= deno;
                        bo.refPos = new ReferenceVector3(bo.PointPosition + newDif);
                        ModelDesigner.testLinePts.Add(bo.refPos.v);

                    }
                }

                /// <summary>
                /// Spreads refVPosDif inward ring by ring. Starting from the points that already
                /// have an offset, each round takes their neighbors that lack one and gives each an
                /// offset mixed from its neighbors that have one. A point joins the sources as soon
                /// as it gets an offset, so a later point in the same round can use it; rounds stop
                /// when the newest ring has no such neighbors.
                /// </summary>
                static void Resurface2(ArrayList polyHolders)
                {
                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder) bo.generalFlag = true;
                    }

                    ArrayList loopPoints = new ArrayList();
                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder)
                        {
                            if (bo.generalFlag)
                            {
                                bo.generalFlag = false;
                                loopPoints.Add(bo);
                            }
                        }
                    }

                    ArrayList patchBorderPts = new ArrayList();
                    ArrayList otherBorderPts = new ArrayList();
                    ArrayList allXpts = new ArrayList();

                    foreach (BorderObject bo in loopPoints)
                    {
                        if (bo.refVPosDif != null)
                            allXpts.Add(bo);
                    }

                    // allXpts is the newest ring, starting with the points that already carry
                    // refVPosDif.
                    while (allXpts.Count > 0)
                    {
                        ArrayList newAllXpts = new ArrayList();

                        // newAllXpts is deduplicated with Contains, so each point appears at most
                        // once per round.
                        foreach (BorderObject bo in allXpts)
                        {
                            if ((bo.adjBorderObjedts != null) && (bo.adjBorderObjedts.Count > 0))
                            {
                                foreach (BorderObject bo2 in bo.adjBorderObjedts)
                                {
                                    if ((bo2.refVPosDif == null) && (!newAllXpts.Contains(bo2)))
                                        newAllXpts.Add(bo2);
                                }
                            }
                        }

                        foreach (BorderObject bo in newAllXpts)
                        {
                            Vector3 pos = bo.PointPosition;
                            if ((bo.adjBorderObjedts != null) && (bo.adjBorderObjedts.Count > 0))
                            {
                                // patchBorderPts and otherBorderPts are reused here as parallel
                                // lists: the neighbors that have an offset, and their distances to
                                // this point.
                                patchBorderPts.Clear();
                                otherBorderPts.Clear();
                                float distSum = 0f;
                                foreach (BorderObject bo2 in bo.adjBorderObjedts)
                                {
                                    if (bo2.refVPosDif != null)
                                    {
                                        patchBorderPts.Add(bo2);
                                        float th_ = (bo2.PointPosition - bo.PointPosition).Length();
                                        otherBorderPts.Add(th_);
                                        distSum += th_;
                                    }
                                }

                                // Each neighbor's weight is its distance over the sum of
                                // distances, so a farther neighbor counts more: neighbors at
                                // distances 1 and 3 get weights 0.25 and 0.75. The weights add up
                                // to 1, so pos moves by a blend of the neighbor offsets.
                                for (int i = 0; i < patchBorderPts.Count; i++)
                                {
                                    BorderObject pBorder = (BorderObject)patchBorderPts[i];
                                    float weight = (float)otherBorderPts[i] / distSum;
                                    pos += weight * pBorder.refVPosDif.v;
                                }
                                // Storing refVPosDif makes this point a source for later rounds
                                // and keeps it from being picked again.
                                bo.refVPosDif = new ReferenceVector3(pos - bo.PointPosition);
                                bo.refPos = new ReferenceVector3(pos);
                            }
                        }

                        allXpts = newAllXpts;
                    }
                }

                /// <summary>
                /// Spreads the border differences (PointPosition minus refPos for each member of
                /// patch.borderObjects) to the other collected points by repeated averaging over
                /// rings, then adds the result to each remaining refPos. Every member of
                /// patch.borderObjects must be among the collected points and have a refPos,
                /// because both index and the difference depend on it.
                /// </summary>
                static void Resurface3(Patch patch, ArrayList polyHolders)
                {
                    ArrayList outerBorder = new ArrayList();

                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder) bo.generalFlag = true;
                    }

                    foreach (var obj in polyHolders)
                    {
                        BorderObject[] polyHolder = (BorderObject[])obj;
                        foreach (var bo in polyHolder)
                        {
                            if (bo.generalFlag)
                            {
                                bo.generalFlag = false;
                                outerBorder.Add(bo);
                            }
                        }
                    }

                    // index becomes the point's slot in ptDifferences and tempArray, so per-point
                    // values are read by array position.
                    for (int i = 0; i < outerBorder.Count; i++)
                        ((BorderObject)outerBorder[i]).index = i;

                    // Both arrays receive the same border values, and only non-border slots are
                    // written afterwards, so the border differences stay fixed across the swaps.
                    // Slots that are never reached stay zero.
                    Vector3[] ptDifferences = new Vector3[outerBorder.Count];
                    Vector3[] tempArray = new Vector3[outerBorder.Count];
                    foreach (BorderObject bo in patch.borderObjects)
                    {
                        Vector3 v3 = bo.refPos.v;
                        bo.refPos = null;
                        ptDifferences[bo.index] = bo.PointPosition - v3;
                        tempArray[bo.index] = bo.PointPosition - v3;
                    }

                    // Each pass rebuilds the rings outward from the border. generalFlag false
                    // marks points already placed on a ring, and each new ring is the set of
                    // still-unmarked neighbors of the last one.
                    for (int outterLoop = 0; outterLoop < 1000; outterLoop++)
                    {
                        foreach (BorderObject bo in outerBorder)
                            bo.generalFlag = true;


                        ArrayList loopPoints = new ArrayList();
                        foreach (BorderObject bo in patch.borderObjects)
                            loopPoints.Add(bo);

                        ArrayList tempArray2 = new ArrayList();

                        while (loopPoints.Count > 0)
                        {
                            foreach (BorderObject bo in loopPoints)
                                bo.generalFlag = false;

                            tempArray2 = new ArrayList();
                            foreach (BorderObject bo in loopPoints)
                            {
                                if ((bo.adjBorderObjedts != null) && (bo.adjBorderObjedts.Count > 0))
                                {
                                    foreach (BorderObject bo2 in bo.adjBorderObjedts)
                                    {
                                        if (bo2.generalFlag && (!tempArray2.Contains(bo2)))
                                            tempArray2.Add(bo2);
                                    }
                                }
                            }

                            // A ring point's new value is the mean of the previous pass's
                            // ptDifferences over its marked neighbors. Those neighbors lie on
                            // earlier rings only, because the current ring is marked at the start
                            // of the next loop round. So ring r settles after r passes, and 1000
                            // passes settle up to 1000 rings.
                            foreach (BorderObject bo in tempArray2)
                            {
                                Vector3 pos = bo.PointPosition;
                                if ((bo.adjBorderObjedts != null) && (bo.adjBorderObjedts.Count > 0))
                                {
                                    Vector3 posDif = Vector3.Zero;
                                    int numTo = 0;
                                    foreach (BorderObject bo2 in bo.adjBorderObjedts)
                                    {
                                        if (!bo2.generalFlag)
                                        {
                                            numTo++;
                                            posDif += ptDifferences[bo2.index];
                                        }
                                    }
                                    tempArray[bo.index] = (posDif / numTo);
                                }
                            }

                            loopPoints = tempArray2;
                        }

                        // The swap makes this pass's results the input of the next pass.
                        Vector3[] tempArray4 = ptDifferences;
                        ptDifferences = tempArray;
                        tempArray = tempArray4;
                    }

                    // Border points had their refPos cleared, so only the inner points that still
                    // have a refPos are moved, each by its settled difference.
                    foreach (BorderObject bo in outerBorder)
                    {
                        if (bo.refPos != null)
                            bo.refPos.v += ptDifferences[bo.index];
                    }

                }

            }
        }
    }

}
