/*
 * Bridges pairs of selected open border edges on editable mesh components by building new polygons
 * between them. The bridge method works in two passes. The first pass, per character and
 * component, pairs the edges by matching two equal-length routes or by greedy perpendicular
 * matching. It stores the pairs in parallel ArrayLists. The second pass records an undo key,
 * creates the polygons, recomputes smoothing and, for chain bridges with subdivision, inserts
 * curved division rows through BridgeEdgeUnit objects, optionally projected onto a retopology
 * reference. It then rebuilds symmetry and the mesh. The remaining methods forward cut commands to
 * cutOperation or to CutSelectedEdges.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Linq;

using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner: IVertexSelector
    {
        /// <summary>
        /// Bridges the selected open edges and returns true only when at least one component was
        /// bridged without an exception. When chainBridgeOnly is true, the greedy pairing fallback
        /// is skipped and the undo key is not confirmed here. Also, when it is true and
        /// extrusionSubdivision is above zero, each bridge is split into extrusionSubdivision rows
        /// shaped by bridgeShapeStyle and curveStrengthUsed. Returns false when nothing qualifies,
        /// because the second pass then never runs.
        /// </summary>
        private bool BridgeSelectedEdgesInternal(bool chainBridgeOnly, int extrusionSubdivision, int bridgeShapeStyle, 
            float curveStrengthUsed)
        {
            // These two vectors are written only by the retopo projection step near the end, which
            // casts a ray for each new division vertex.
            Vector3 rayStart = Vector3.Zero, rayDirection = Vector3.Zero;
            bool blFuncOK = false;
            // The seven outer lists run in parallel: entry i of each belongs to acharacters[i],
            // and a character is added only if it yields at least one bridged component. Their
            // inner lists are parallel per component in the same way.
            ArrayList acharacters = new ArrayList();
            ArrayList actraTargetArrays = new ArrayList();
            ArrayList aredgeLists = new ArrayList();
            ArrayList apolyListLists = new ArrayList();
            ArrayList aassistEdgeLoopLists = new ArrayList();
            ArrayList adirectionSameLists = new ArrayList();
            ArrayList adecidingsymedgesLists = new ArrayList();
            // The first pass builds the pairing data without changing any geometry, so an empty
            // result leaves the mesh and the undo history untouched.
            foreach (CharacterHolder sCharacter in AllSelectedEditableMeshCharacters)
            {
                ArrayList traTargetArray = new ArrayList();
                ArrayList edgeList = new ArrayList();
                ArrayList polyListList = new ArrayList();
                ArrayList assistEdgeLoopList = new ArrayList();
                ArrayList adirectionSameList = new ArrayList();
                ArrayList adecidingsymedgesList = new ArrayList();
                foreach (Component sComponent in sCharacter.components)
                {
                    // Disabled components are skipped. For a subdivided component the work is done
                    // on its base mesh, which is re-subdivided at the end of the second pass.
                    if (!sComponent.Disabled)
                    {
                        Component mainComponent = sComponent;
                        if (mainComponent.Subdivided)
                        {
                            mainComponent = mainComponent.baseMeshComponent;
                        }
                        // Only visible, selected border edges are collected, meaning edges with at
                        // least one missing side polygon. An edge that already has polygons on
                        // both sides cannot take a new face.
                        ArrayList selectedEdges = new ArrayList();
                        foreach (Edge e in mainComponent.ar_Edges)
                        {
                            if (!Edge.IsHidden(e) && e.selected)
                            {
                                if (Edge.GetPolyA(e) == null || Edge.GetPolyB(e) == null)
                                {
                                    selectedEdges.Add(e);
                                }
                            }
                        }
                        // At least two edges are needed to form one pair. With one or zero
                        // candidates, this component contributes nothing.
                        if (selectedEdges.Count > 1)
                        {
                            // Decides which half is kept when symmetry is rebuilt. The half with
                            // more selected edges wins, and a tie goes to the positive side; for
                            // example, two positive and two negative edges gives true.
                            bool symmDesidingSide = true;
                            ArrayList posEdgesHolder = new ArrayList();
                            ArrayList negEdgesHolder = new ArrayList();
                            if (IsSymmetryFlagOn && mainComponent.symmetryAxis > -1)
                            {
                                foreach (Edge e in selectedEdges)
                                {
                                    if (Edge.IsSymmetricalPositive(e))
                                    {
                                        posEdgesHolder.Add(e);
                                    }
                                    else if (Edge.IsSymmetricalNegative(e))
                                    {
                                        negEdgesHolder.Add(e);
                                    }
                                }
                                if (posEdgesHolder.Count >= negEdgesHolder.Count)
                                {
                                    symmDesidingSide = true;
                                }
                                else
                                {
                                    symmDesidingSide = false;
                                }
                            }
                            
                            // eachEdges holds the pairs interleaved (first edge, partner, first
                            // edge, partner…). edges0Holder and edges1Holder hold the same pairs
                            // split into two index-aligned lists.
                            ArrayList eachEdges = new ArrayList();
                            ArrayList edges0Holder = new ArrayList();
                            ArrayList edges1Holder = new ArrayList();
                            // Set only when the open-chain branch finds an alignment. It
                            // suppresses the greedy fallback below and marks this component as a
                            // chain bridge.
                            bool flagChainBridge = false;

                            ArrayList edgeLoop0, directionSame;

                            // Splits the selected edges of the component into ordered routes.
                            // edgeLoop0 gets one ArrayList of edges per route, and directionSame
                            // gets one bool per route. Route matching is attempted only when
                            // exactly two routes come back.
                            ExtrudeEdgeOp.FindSingleRoutSelectedEdges(mainComponent, false, out edgeLoop0, out directionSame);

                            if (edgeLoop0.Count == 2)
                            {
                                ArrayList edges0 = (ArrayList)edgeLoop0[0];
                                ArrayList edges1 = (ArrayList)edgeLoop0[1];

                                bool directionSame0 = (bool)directionSame[0];
                                bool directionSame1 = (bool)directionSame[1];

                                // Route matching requires equal edge counts, so that every edge of
                                // one route gets exactly one partner in the other.
                                if (edges0.Count == edges1.Count)
                                {
                                    // When either route's flag is set, the routes are matched
                                    // cyclically: every rotation of edges0 is tried against edges1
                                    // in both directions. Otherwise, they are matched end to end
                                    // as open chains.
                                    if (directionSame0 | directionSame1)
                                    {
                                        float smallestLoopLen = float.MaxValue;
                                        // head 0 keeps edges1 in order, and head 1 reverses it.
                                        // Both winding directions are scored so that the bridge
                                        // does not twist.
                                        for (int head = 0; head < 2; head++)
                                        {
                                            ArrayList edges00 = new ArrayList();
                                            foreach (Edge e in edges0)
                                            {
                                                edges00.Add(e);
                                            }
                                            ArrayList edges11;
                                            if (head == 0)
                                            {
                                                edges11 = new ArrayList();
                                                foreach (Edge e in edges1)
                                                {
                                                    edges11.Add(e);
                                                }
                                            }
                                            else
                                            {
                                                edges11 = new ArrayList();
                                                for (int i = 0; i < edges1.Count; i++)
                                                {
                                                    edges11.Add(edges1[edges1.Count - 1 - i]);
                                                }
                                            }
                                            // For each rotation, the score is the sum of midpoint
                                            // distances over all pairs. For example, with three
                                            // edges and headOffset 1, the pairs are
                                            // edges00[1]–edges11[0], edges00[2]–edges11[1] and
                                            // edges00[0]–edges11[2]. The lowest total over all 2·n
                                            // candidates is kept.
                                            for (int headOffset = 0; headOffset < edges00.Count; headOffset++)
                                            {
                                                ArrayList eachLoopEdges = new ArrayList();
                                                ArrayList edges00Temp = new ArrayList();
                                                ArrayList edges11Temp = new ArrayList();
                                                float loopLen = 0.0f;
                                                for (int i = 0; i < edges00.Count; i++)
                                                {
                                                    Edge e0 = (Edge)edges00[(headOffset + i) % edges00.Count];
                                                    Edge e1 = (Edge)edges11[i];
                                                
                                                    edges00Temp.Add(e0);
                                                    edges11Temp.Add(e1);
                                                    eachLoopEdges.Add(e0);
                                                    eachLoopEdges.Add(e1);
                                                
                                                    BaseVertex v0 = Edge.GetVertA(e0);
                                                    BaseVertex v1 = Edge.GetVertB(e0);
                                                    BaseVertex v2 = Edge.GetVertA(e1);
                                                    BaseVertex v3 = Edge.GetVertB(e1);
                                                    Vector3 v01 = 0.5f * (v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX
                                                        + v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);
                                                    Vector3 v23 = 0.5f * (v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX
                                                        + v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX);
                                                    loopLen += (v01 - v23).Length();
                                                
                                                }
                                                // Strict less-than means the first candidate with
                                                // the minimum total wins when totals tie.
                                                if (loopLen < smallestLoopLen)
                                                {
                                                    smallestLoopLen = loopLen;
                                                    eachEdges = eachLoopEdges;
                                                    edges0Holder = edges00Temp;
                                                    edges1Holder = edges11Temp;                                                
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Chain bridging is allowed only when every edge of both
                                        // routes still lacks a polygon on one side. A single fully
                                        // enclosed edge drops to the greedy path, or bridges
                                        // nothing under chainBridgeOnly.
                                        bool fitIn = true;
                                        foreach (Edge e in edges0)
                                        {
                                            if (Edge.GetPolyA(e) != null && Edge.GetPolyB(e) != null)
                                            {
                                                fitIn = false;
                                                break;
                                            }
                                        }
                                        if (fitIn)
                                        {
                                            foreach (Edge e in edges1)
                                            {
                                                if (Edge.GetPolyA(e) != null && Edge.GetPolyB(e) != null)
                                                {
                                                    fitIn = false;
                                                    break;
                                                }
                                            }
                                        }
                                        if (fitIn)
                                        {
                                            flagChainBridge = true;
                                            float smallestCrossLen = float.MaxValue;
                                            // An open chain can't be rotated, so only the two
                                            // pairing directions are compared. head 1 pairs
                                            // edges0[i] with edges1[n−1−i]; for three edges, that
                                            // is 0–2, 1–1, 2–0.
                                            for(int head = 0;head<2;head++)
                                            {
                                                ArrayList eachEdge = new ArrayList();
                                                ArrayList edges00 = new ArrayList();
                                                ArrayList edges11 = new ArrayList();
                                                float currentCrossLen;

                                                if (head == 0)
                                                {
                                                    for (int i = 0; i < edges0.Count; i++)
                                                    {
                                                        edges00.Add(edges0[i]);
                                                        edges11.Add(edges1[i]);
                                                        eachEdge.Add(edges0[i]);
                                                        eachEdge.Add(edges1[i]);
                                                    }
                                                }
                                                else
                                                {
                                                    for (int i = 0; i < edges0.Count; i++)
                                                    {
                                                        edges00.Add(edges0[i]);
                                                        edges11.Add(edges1[edges0.Count - 1 - i]);
                                                        eachEdge.Add(edges0[i]);
                                                        eachEdge.Add(edges1[edges0.Count - 1 - i]);
                                                    }

                                                }

                                                // The chain score is the larger of the two end-pair
                                                // midpoint distances. Interior pairs are ignored
                                                // because i is checked against only the first and
                                                // last index, and a route of one edge scores that
                                                // single pair.
                                                currentCrossLen = float.MinValue;
                                                for(int i = 0;i<edges0.Count;i++)
                                                {
                                                    if (i == 0 || i == (edges0.Count - 1))
                                                    {
                                                        Edge e00 = (Edge)edges00[i];
                                                        Edge e11 = (Edge)edges11[i];
                                                        BaseVertex v0 = Edge.GetVertA(e00);
                                                        BaseVertex v1 = Edge.GetVertB(e00);
                                                        BaseVertex v2 = Edge.GetVertA(e11);
                                                        BaseVertex v3 = Edge.GetVertB(e11);
                                                        Vector3 v01 = 0.5f * (v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX
                                                            + v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);
                                                        Vector3 v23 = 0.5f * (v2.component.ar_VertexGeometryInfos[v2.vertexIndexInArray].vPos_XXX
                                                            + v3.component.ar_VertexGeometryInfos[v3.vertexIndexInArray].vPos_XXX);
                                                        float oneCrossLen = (v01 - v23).Length();
                                                        if (currentCrossLen < oneCrossLen)
                                                        {
                                                            currentCrossLen = oneCrossLen;
                                                        }
                                                    }
                                                }
                                                // Keeps the direction whose worse end gap is
                                                // smaller. A tie keeps head 0.
                                                if (smallestCrossLen > currentCrossLen)
                                                {
                                                    smallestCrossLen = currentCrossLen;
                                                    eachEdges = eachEdge;
                                                    edges0Holder = edges00;
                                                    edges1Holder = edges11;
                                                }                                            
                                            }                                  
                                        }
                                    }
                                }                                
                            }

                            // Greedy fallback, used when no chain bridge was chosen and
                            // chainBridgeOnly is false. Its pairs are appended to the same lists
                            // that any loop match above already filled.
                            if (!flagChainBridge && !chainBridgeOnly)
                            {
                                // generalFlag marks edges that are already paired. It must be
                                // cleared first, because the flag is shared with other operations
                                // and may hold stale values.
                                foreach (Edge edge in selectedEdges)
                                {
                                    edge.generalFlag = false;
                                }
                                for (int i = 0; i < selectedEdges.Count; i++)
                                {
                                    Edge e = (Edge)selectedEdges[i];
                                    BaseVertex v0 = Edge.GetVertA(e);
                                    BaseVertex v1 = Edge.GetVertB(e);
                                    Vector3 vec = My3DUtil.NormalizeVector3(
                                        v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX
                                        - v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX);
                                    // For each unpaired edge, the partner is the unpaired edge
                                    // whose midpoint direction is most nearly perpendicular to
                                    // this edge. For example, with e along x, a candidate straight
                                    // across in y gives |dot| 0 and beats a diagonal one at about
                                    // 0.707.
                                    if (!e.generalFlag)
                                    {
                                        Edge compWithVec = null;
                                        // Starting at float.MaxValue means any unpaired candidate
                                        // is accepted, even a collinear one with |dot| 1. Only a
                                        // lone leftover edge stays unmatched.
                                        float bestDot = float.MaxValue;
                                        for (int j = 0; j < selectedEdges.Count; j++)
                                        {
                                            Edge e1 = (Edge)selectedEdges[j];
                                            if (!e1.generalFlag && e1 != e)
                                            {
                                                BaseVertex vv0 = Edge.GetVertA(e1);
                                                BaseVertex vv1 = Edge.GetVertB(e1);
                                                // vvec points from the candidate's midpoint to this
                                                // edge's midpoint. Taking the absolute dot below
                                                // makes the sign of either direction irrelevant.
                                                Vector3 vvec = My3DUtil.NormalizeVector3(
                                                    (0.5f * (v0.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX
                                                        + v1.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX))
                                                    - (0.5f * (vv0.component.ar_VertexGeometryInfos[vv0.vertexIndexInArray].vPos_XXX
                                                        + vv1.component.ar_VertexGeometryInfos[vv1.vertexIndexInArray].vPos_XXX)));
                                                float dot = Math.Abs(Vector3.Dot(vec, vvec));
                                                if (bestDot > dot)
                                                {
                                                    bestDot = dot;
                                                    compWithVec = e1;
                                                }
                                            }
                                        }
                                        // In symmetry mode, a pair that
                                        // Util.IsTwoEdgesBrigableInSymmetryMode rejects is
                                        // dropped. The edge stays unflagged and may still be taken
                                        // as a partner by a later edge.
                                        if (compWithVec != null)
                                        {
                                            if (IsSymmetryFlagOn && mainComponent.symmetryAxis > -1 &&
                                                !Util.IsTwoEdgesBrigableInSymmetryMode(e, compWithVec)
                                                )
                                            {
                                                compWithVec = null;
                                            }
                                            if (compWithVec != null)
                                            {
                                                edges0Holder.Add(e);
                                                edges1Holder.Add(compWithVec);
                                                eachEdges.Add(e);
                                                eachEdges.Add(compWithVec);
                                                // Flagging both edges removes them from every later
                                                // search, so each edge belongs to at most one pair.
                                                e.generalFlag = true;
                                                compWithVec.generalFlag = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // More than one entry means at least one pair exists. Only then is the
                            // component queued, with the same index j in all six per-component
                            // lists.
                            if (eachEdges.Count > 1)
                            {
                                traTargetArray.Add(mainComponent);
                                // edgeList stores the symmetry-side bool for this component, not
                                // edges. It is read back as symDecidingSide in the second pass.
                                edgeList.Add(symmDesidingSide);

                                // Per-component index j: assistEdgeLoopList gets the interleaved
                                // pairs, adirectionSameList gets the first edges, and
                                // adecidingsymedgesList gets the partner edges. The second pass
                                // reads the latter two as edges0 and edges1.
                                assistEdgeLoopList.Add(eachEdges);
                                adirectionSameList.Add(edges0Holder);
                                adecidingsymedgesList.Add(edges1Holder);

                                ArrayList bn = eachEdges;
                                ArrayList uqVertexIndexList = new ArrayList();
                                // Marks the vertices of every paired edge by clearing and then
                                // setting generalFlag. Each vertex is then collected once, however
                                // many paired edges share it.
                                foreach (Vertex trav in mainComponent.ar_Vertexs)
                                {
                                    trav.generalFlag = false;
                                }
                                foreach (Edge b11 in bn)
                                {
                                    Edge.GetVertA(b11).generalFlag = true;
                                    Edge.GetVertB(b11).generalFlag = true;
                                }
                                foreach (Vertex trav in mainComponent.ar_Vertexs)
                                {
                                    if (trav.generalFlag)
                                    {
                                        uqVertexIndexList.Add(trav);
                                    }
                                }
                                // The polygon list is what the undo key snapshots for this
                                // component. It must be added at the same index as traTargetArray
                                // so the two stay aligned.
                                ArrayList polyByVertexList = new ArrayList();
                                polyListList.Add(polyByVertexList);
                                // Clears polygon flags, then flags every polygon that touches an
                                // edge of a bridge vertex. These are the polygons whose state
                                // should be recorded before editing.
                                foreach (BasePolygon baseBoard in mainComponent.ar_Polys)
                                {
                                    ((Polygon)baseBoard).generalFlag = false;
                                }
                                foreach (Vertex bq in uqVertexIndexList)
                                {
                                    foreach (Edge bg in Vertex.GetEdgeArray(bq))
                                    {
                                        if (Edge.GetPolyA(bg) != null)
                                        {
                                            Edge.GetPolyA(bg).generalFlag = true;
                                        }
                                        if (Edge.GetPolyB(bg) != null)
                                        {
                                            Edge.GetPolyB(bg).generalFlag = true;
                                        }
                                    }
                                }
                                // In symmetry mode every polygon of the component is recorded, not
                                // only those around the bridge vertices.
                                foreach (Polygon baseBoard in mainComponent.ar_Polys)
                                {
                                    if (baseBoard.generalFlag || (
                                        IsSymmetryFlagOn && mainComponent.symmetryAxis > -1)
                                        )
                                    {
                                        polyByVertexList.Add(baseBoard);
                                    }
                                }
                            }
                        }
                    }
                }
                // A character is stored only if at least one of its components got pairs. This
                // keeps all seven outer lists the same length.
                if (traTargetArray.Count > 0)
                {
                    acharacters.Add(sCharacter);
                    actraTargetArrays.Add(traTargetArray);
                    aredgeLists.Add(edgeList);
                    apolyListLists.Add(polyListList);
                    aassistEdgeLoopLists.Add(assistEdgeLoopList);
                    adirectionSameLists.Add(adirectionSameList);
                    adecidingsymedgesLists.Add(adecidingsymedgesList);
                }
            }
            // Second pass. It runs only when the first pass queued something, so an empty
            // selection leaves the cursor, rendering and undo history alone.
            if (acharacters.Count > 0)
            {
                Cursor blCursorIn = mainForm.Cursor;
                mainForm.Cursor = Cursors.WaitCursor;

                // With symmetry on, the undo key is told not to clear vertex symmetry info, which
                // the later symmetry rebuild depends on.
                UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();
                if (IsSymmetryFlagOn)
                {
                    undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                }
                // The temporary undo key must be taken before any geometry is allocated or
                // changed. It is later confirmed, unconfirmed or used to recover on failure.
                undoRedoManager.CreateTemperaryWholeObjectKey("Bridge edges", acharacters, actraTargetArrays, apolyListLists, undoRedoFlags);
                // Vertex smooth-group records are captured for every queued component before
                // editing. They are reapplied per component after the rebuild and cleared once at
                // the end.
                foreach (Object obj in actraTargetArrays)
                {
                    Component.RecordVertexSmoothGroupInfoRecord((ArrayList)obj);
                }

                // Rendering is blocked while the meshes are half-built. It is unblocked after the
                // try/catch, so an exception caught below does not leave it blocked.
                graphicWindow.renderBlocked = true;
                try
                {
                    bool flagContent = false;

                    // i indexes characters across the parallel outer lists, and j indexes
                    // components within them. Each list entry is cast back to the type it was
                    // stored as in the first pass.
                    for (int i = 0; i < acharacters.Count; i++)
                    {
                        CharacterHolder targetedCharacter = (CharacterHolder)acharacters[i];
                        ArrayList traTargetArray = (ArrayList)actraTargetArrays[i];
                        ArrayList decidingsymedgesList = (ArrayList)adecidingsymedgesLists[i];                        
                        ArrayList directionsameList = (ArrayList)adirectionSameLists[i];
                        ArrayList edgeList = (ArrayList)aredgeLists[i];
                        for (int j = 0; j < traTargetArray.Count; j++)
                        {
                            flagContent = true;
                            Component sComponent = (Component)traTargetArray[j];

                            // Records edge smoothing states before any polygons exist, for the
                            // later smoothing steps.
                            Component.RecordEdgeSmoothingStates(sComponent);

                            // Copies the current vertex references before allocation, so vertices
                            // added by the bridge can be told apart from existing ones below.
                            BaseVertex[] vCompVertexs = new BaseVertex [sComponent.ar_Vertexs.Length];
                            for (int k = 0; k < vCompVertexs.Length; k++)
                            {
                                vCompVertexs[k] = sComponent.ar_Vertexs[k];
                            }

                            ArrayList selectedVertexs = new ArrayList();
                                                
                            bool symDecidingSide = (bool)edgeList[j];
                            ArrayList edges0 = (ArrayList)directionsameList[j];
                            ArrayList edges1 = (ArrayList)decidingsymedgesList[j];

                            // Reserves room for n pairs. Without subdivision, that is no new
                            // positions, n+1 UVs and n polygons; each subdivision adds (n+1)·s
                            // positions and UVs and (n+1)·2·(s+1) polygons. For n=4, s=2, that is
                            // 10 positions, 15 UVs and 34 polygons.
                            int vpNumber = 0;
                            int uvNumber = edges0.Count + 1;
                            int polyNumber = edges0.Count;
                            if (extrusionSubdivision > 0)
                            {
                                vpNumber += (edges0.Count + 1) * extrusionSubdivision;
                                uvNumber += (edges0.Count + 1) * extrusionSubdivision;
                                polyNumber += (edges0.Count + 1) * 2 * (extrusionSubdivision + 1);
                            }
                            sComponent.AllocateNewGeometryInMemory(vpNumber, uvNumber, polyNumber);

                            ArrayList originEdges = new ArrayList();
                            ArrayList newEdges = new ArrayList();
                            ArrayList createdEdges = new ArrayList();
                            // Builds one polygon per pair in pair order. All four vertices of
                            // every pair are collected for smoothing, even when the pair is
                            // skipped.
                            for (int edgeIndex = 0; edgeIndex < edges0.Count; edgeIndex++)
                            {
                                Edge oldE1 = (Edge)edges0[edgeIndex];
                                Edge oldE2 = (Edge)edges1[edgeIndex];

                                selectedVertexs.Add(Edge.GetVertA(oldE1));
                                selectedVertexs.Add(Edge.GetVertB(oldE1));
                                selectedVertexs.Add(Edge.GetVertA(oldE2));
                                selectedVertexs.Add(Edge.GetVertB(oldE2));

                                // Both edges must still lack a polygon on one side at this moment.
                                // Otherwise the pair is skipped and stays out of originEdges and
                                // newEdges, so the subdivision step never sees it.
                                if (Edge.GetPolyA(oldE1) == null || Edge.GetPolyB(oldE1) == null)
                                {
                                    if (Edge.GetPolyA(oldE2) == null || Edge.GetPolyB(oldE2) == null)
                                    {
                                        Edge newlyCreatedE1 = (Edge)edges0[edgeIndex];
                                        Edge newlyCreatedE2 = (Edge)edges1[edgeIndex];

                                        // If the component's normals were edited before this
                                        // operation, the bridged vertices' records are marked
                                        // modified, so that reapplying the records treats them as
                                        // changed.
                                        if (sComponent.normalsModifiedBeforeOperation)
                                        {
                                            for (int ii = 0; ii < 2; ii++)
                                            {
                                                Edge ec = ii == 0 ? newlyCreatedE1 : newlyCreatedE2;
                                                BaseVertex vvA = Edge.GetVertA(ec);
                                                if (vvA.vertexSmoothGroupInfoRecord != null)
                                                {
                                                    vvA.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                                }
                                                BaseVertex vvB = Edge.GetVertB(ec);
                                                if (vvB.vertexSmoothGroupInfoRecord != null)
                                                {
                                                    vvB.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                                                }
                                            }
                                        }
                                        ArrayList authorizedEdges;
                                        Polygon createdPoly;

                                        // Util.CreatePolygonFromTwoOpenEdges joins the two edges
                                        // into one polygon. The side edges it creates are returned
                                        // in authorizedEdges and the polygon in createdPoly.
                                        Util.CreatePolygonFromTwoOpenEdges(newlyCreatedE1, newlyCreatedE2, 
                                            null, null, out authorizedEdges, out createdPoly);

                                        foreach (Edge edgeTemp in authorizedEdges)
                                        {
                                            createdEdges.Add(edgeTemp);
                                        }
                                        // originEdges[k] and newEdges[k] stay index-aligned. The
                                        // subdivision step relies on that to find each created
                                        // polygon's two side edges.
                                        originEdges.Add(newlyCreatedE1);
                                        newEdges.Add(newlyCreatedE2);
                                    }
                                }
                            }

                            // Edge arrays can contain null slots, so every access in these loops
                            // checks for null.
                            foreach (Edge edge in sComponent.ar_Edges)
                            {
                                if (edge != null)
                                    Edge.SetupOldNewFlag(edge);
                            }

                            // Flags every current vertex, then unflags the snapshot taken before
                            // allocation. Only vertices added since then stay flagged, and the
                            // bridge's own edge vertices are flagged on top.
                            foreach (BaseVertex vertex in sComponent.ar_Vertexs)
                            {
                                if(vertex!=null)
                                    vertex.generalFlag = true;
                            }

                            foreach (BaseVertex vertex in vCompVertexs)
                            {
                                if(vertex != null)
                                    vertex.generalFlag = false;
                            }

                            foreach (BaseVertex vertex in selectedVertexs)
                            {
                                vertex.generalFlag = true;
                            }
                            // Only the flagged vertices get their smoothing groups recomputed from
                            // the hard-edge threshold angle. Other vertices keep their groups.
                            foreach (BaseVertex vertex in sComponent.ar_Vertexs)
                            {
                                if (vertex != null && vertex.generalFlag)
                                {
                                    BaseVertex.SetSmoothingGroupBaseOnThresholdAngle(vertex,
                                        Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle),
                                        false, true);
                                }
                            }

                            // Subdivided bridges are built only for chain bridges. The plain
                            // polygons created above are turned into rows of division vertices
                            // shared between neighbouring bridge polygons.
                            if (chainBridgeOnly && extrusionSubdivision > 0)
                            {
                                ArrayList bridgeEdgeUnits = new ArrayList();
                                ArrayList crossEdgesA = new ArrayList();
                                ArrayList crossEdgesB = new ArrayList();
                                for (int edgeIndex = 0; edgeIndex < originEdges.Count; edgeIndex++)
                                {
                                    Edge edgeOld = (Edge)originEdges[edgeIndex];
                                    Edge edgeNew = (Edge)newEdges[edgeIndex];
                                    Edge crossEdgesAInstance = null;
                                    Edge crossEdgesBInstance = null;

                                    // Finds the side edge at VertA of the old edge: an edge other
                                    // than the two bridged edges that reaches a vertex of the new
                                    // edge. The search is skipped when the two bridged edges share
                                    // that vertex, and the same rule is applied at VertB below.
                                    foreach (Edge crossEdge in Vertex.GetEdgeArray(Edge.GetVertA(edgeOld)))
                                    {
                                        if (crossEdge != edgeNew && crossEdge != edgeOld &&
                                            Edge.GetVertA(edgeNew) != Edge.GetVertA(edgeOld) &&
                                            Edge.GetVertB(edgeNew) != Edge.GetVertA(edgeOld))
                                        {
                                            if (Edge.GetVertA(crossEdge) == Edge.GetVertA(edgeNew)
                                                || Edge.GetVertA(crossEdge) == Edge.GetVertB(edgeNew)
                                                || Edge.GetVertB(crossEdge) == Edge.GetVertA(edgeNew)
                                                || Edge.GetVertB(crossEdge) == Edge.GetVertB(edgeNew)
                                                )
                                            {
                                                crossEdgesAInstance = crossEdge;
                                                break;
                                            }
                                        }
                                    }
                                    foreach (Edge crossEdge in Vertex.GetEdgeArray(Edge.GetVertB(edgeOld)))
                                    {
                                        if (crossEdge != edgeNew && crossEdge != edgeOld &&
                                            Edge.GetVertA(edgeNew) != Edge.GetVertB(edgeOld) &&
                                            Edge.GetVertB(edgeNew) != Edge.GetVertB(edgeOld))
                                        {
                                            if (Edge.GetVertA(crossEdge) == Edge.GetVertA(edgeNew)
                                                || Edge.GetVertA(crossEdge) == Edge.GetVertB(edgeNew)
                                                || Edge.GetVertB(crossEdge) == Edge.GetVertA(edgeNew)
                                                || Edge.GetVertB(crossEdge) == Edge.GetVertB(edgeNew)
                                                )
                                            {
                                                crossEdgesBInstance = crossEdge;
                                                break;
                                            }
                                        }
                                    }

                                    // Each side edge gets exactly one BridgeEdgeUnit, even when
                                    // two neighbouring polygons share it, and the other side edge
                                    // of the same polygon is registered as its neighbour. The unit
                                    // for the B side below is handled the same way.
                                    if (crossEdgesAInstance != null)
                                    {
                                        crossEdgesA.Add(crossEdgesAInstance);
                                        PolygonCreateOp.BridgeEdgeUnit bridgeUnit = null;
                                        foreach (PolygonCreateOp.BridgeEdgeUnit bUnit in bridgeEdgeUnits)
                                        {
                                            if (bUnit.edge == crossEdgesAInstance)
                                            {
                                                bridgeUnit = bUnit;
                                                break;
                                            }
                                        }
                                        if (bridgeUnit == null)
                                        {
                                            bridgeUnit = new PolygonCreateOp.BridgeEdgeUnit(crossEdgesAInstance, edgeOld, edgeNew);
                                            bridgeEdgeUnits.Add(bridgeUnit);
                                        }
                                        bridgeUnit.SetAdjacentEdge(crossEdgesBInstance);
                                    }
                                    if (crossEdgesBInstance != null)
                                    {
                                        crossEdgesB.Add(crossEdgesBInstance);
                                        PolygonCreateOp.BridgeEdgeUnit bridgeUnit = null;
                                        foreach (PolygonCreateOp.BridgeEdgeUnit bUnit in bridgeEdgeUnits)
                                        {
                                            if (bUnit.edge == crossEdgesBInstance)
                                            {
                                                bridgeUnit = bUnit;
                                                break;
                                            }
                                        }
                                        if (bridgeUnit == null)
                                        {
                                            bridgeUnit = new PolygonCreateOp.BridgeEdgeUnit(crossEdgesBInstance, edgeOld, edgeNew);
                                            bridgeEdgeUnits.Add(bridgeUnit);
                                        }
                                        bridgeUnit.SetAdjacentEdge(crossEdgesAInstance);
                                    }
                                }

                                // Resolves each unit's neighbouring edges to their units, which
                                // gives a linked chain along the bridge. At the ends of an open
                                // chain, one neighbour stays null.
                                foreach (PolygonCreateOp.BridgeEdgeUnit bridgeUnit in bridgeEdgeUnits)
                                {
                                    if (bridgeUnit.adjEdgeA != null)
                                    {
                                        foreach (PolygonCreateOp.BridgeEdgeUnit bridgeUnit2 in bridgeEdgeUnits)
                                        {
                                            if (bridgeUnit2 != bridgeUnit && bridgeUnit2.edge == bridgeUnit.adjEdgeA)
                                            {
                                                bridgeUnit.adjBridgeEdgeUnitA = bridgeUnit2;
                                                break;
                                            }
                                        }
                                    }
                                    if (bridgeUnit.adjEdgeB != null)
                                    {
                                        foreach (PolygonCreateOp.BridgeEdgeUnit bridgeUnit2 in bridgeEdgeUnits)
                                        {
                                            if (bridgeUnit2 != bridgeUnit && bridgeUnit2.edge == bridgeUnit.adjEdgeB)
                                            {
                                                bridgeUnit.adjBridgeEdgeUnitB = bridgeUnit2;
                                                break;
                                            }
                                        }
                                    }
                                }

                                {
                                    // The bridged edges and all side edges are collected so that
                                    // hardness is set from the angle threshold before division
                                    // vertices are created.
                                    ArrayList caedExistEdgeArray = new ArrayList();
                                    foreach (Edge item in originEdges)
                                    {
                                        caedExistEdgeArray.Add(item);
                                    }
                                    foreach (Edge item in newEdges)
                                    {
                                        caedExistEdgeArray.Add(item);
                                    }
                                    foreach (Edge item in crossEdgesA)
                                    {
                                        caedExistEdgeArray.Add(item);
                                    }
                                    foreach (Edge item in crossEdgesB)
                                    {
                                        caedExistEdgeArray.Add(item);
                                    }
                                    BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(caedExistEdgeArray, 
                                        Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle));

                                    // All division vertices must exist before any Connect call,
                                    // since a unit can connect to the vertices of its neighbouring
                                    // units.
                                    foreach (PolygonCreateOp.BridgeEdgeUnit bridgeUnit in bridgeEdgeUnits)
                                    {
                                        bridgeUnit.CreateDivisionVertices(extrusionSubdivision, bridgeShapeStyle, curveStrengthUsed);
                                    }
                                    foreach (PolygonCreateOp.BridgeEdgeUnit bridgeUnit in bridgeEdgeUnits)
                                    {
                                        bridgeUnit.Connect();
                                    }

                                    // When a retopology reference object exists, each new division
                                    // vertex is moved onto its surface. Vertices whose ray misses
                                    // keep their computed position.
                                    if (sceneExplorerControl.HasRetopoReferenceObject)
                                    {
                                        ArrayList allNewVertices = new ArrayList();
                                        foreach (PolygonCreateOp.BridgeEdgeUnit bridgeUnit in bridgeEdgeUnits)
                                        {
                                            if (bridgeUnit.divisionVertices != null)
                                            {
                                                foreach (Vertex vv in bridgeUnit.divisionVertices)
                                                {
                                                    allNewVertices.Add(vv);
                                                }
                                            }
                                        }
                                        foreach (Vertex vv in allNewVertices)
                                        {
                                            // Projects the vertex to the screen, then casts a
                                            // camera ray back through that screen point. The hit
                                            // is along the view direction, not the nearest surface
                                            // point.
                                            Vector3 wp = BaseVertex.ComputeWorldPosition(vv);
                                            Vector2 scnp = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(wp);
                                            graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(scnp.X, scnp.Y,
                                                out rayStart, out rayDirection);
                                            Vector3 newpos;
                                            if (sceneExplorerControl.GetNonScreenIntersectPoint(rayStart, rayDirection, out newpos))
                                            {
                                                // The hit point is in world space. The inverse of
                                                // the component frame's combined transform puts it
                                                // back into component-local coordinates before it is
                                                // stored.
                                                Matrix transfo = Matrix.Invert(vv.component.frame.CombinedTransformationMatrix);
                                                vv.component.ar_VertexGeometryInfos[vv.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(newpos, transfo);
                                            }
                                        }
                                    }                                    
                                }
                            }

                            // The half chosen in the first pass is mirrored onto the other side,
                            // which rebuilds the opposite half from the bridged geometry.
                            if (IsSymmetryFlagOn && sComponent.symmetryAxis > -1)
                            {
                                Util.RebuildSymmetrySide(sComponent, symDecidingSide);
                            }
                            // Rebuilds mesh data, derives the selection from edges, and deselects
                            // the component as a whole. The recorded smooth groups are then
                            // reapplied on top of the new topology.
                            sComponent.UpdateMesh();
                            sComponent.SynclonizeSelectionByEdges();
                            sComponent.selected = false;
                            Component.ApplyVertexSmoothGroupInfoRecord(sComponent, IsSymmetryFlagOn);

                            // With symmetry off, any symmetry info on the component is cleared
                            // after the edit, matching the undo flag choice made earlier.
                            if (!IsSymmetryFlagOn)
                            {
                                Component.ClearSymmetryInfo(sComponent);
                            }
                            // A component that has a subdivision component is re-subdivided at its
                            // stored level, since the edit was made on the base mesh.
                            if (sComponent.subdivisionComponent != null)
                            {
                                Component.SubDivideComponent(sComponent, sComponent.subdivisionLevel);
                            }
                        }

                        // Profile data is recomputed once per character, after all of its
                        // components have been edited.
                        targetedCharacter.ComputeProfileData();
                    }
                    // flagContent is set once any component was processed; otherwise the temporary
                    // key is discarded.
                    if (flagContent)
                    {
                        // With chainBridgeOnly set, the temporary key is left neither confirmed
                        // nor unconfirmed here, yet blFuncOK still becomes true.
                        if (!chainBridgeOnly)
                        {
                            undoRedoManager.ConfirmTemperaryKey();
                            undoRedoManager.RemoveRedundantData();
                        }
                        blFuncOK = true;
                    }
                    else
                    {
                        undoRedoManager.UnconfirmTemperaryKey();
                    }
                }
                catch (Exception e)
                {
                    // The exception text is shown only in debugging builds. In every case the
                    // model is restored from the temporary key and the method returns false.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(e.ToString());
                    }
                    undoRedoManager.RecoverFromTemperaryKey();
                }
                
                // Cleanup runs after success and after a caught exception alike: smooth-group
                // records are cleared, rendering resumes, a selection change is flagged, and the
                // cursor is restored.
                foreach (Object obj in actraTargetArrays)
                {
                    Component.ClearVertexSmoothGroupInfoRecord((ArrayList)obj);
                }

                graphicWindow.renderBlocked = false;
                changeFlags.selectionChanged = true;
                mainForm.Cursor = blCursorIn;
            }
            // true only when the second pass processed at least one component without throwing.
            return blFuncOK;
        }

        /// <summary>
        /// Forwards to cutOperation, which cuts along a spline using the camera direction.
        /// </summary>
        private void CutEdgesBySplineCamera()
        {
            cutOperation.CutBySplineCameraDirection();
        }
        
        private void CutEdgesBySpline3D()
        {
            cutOperation.CutBySpline3D();
        }
        
        /// <summary>
        /// Thin wrapper that discards the result of CutSelectedEdges.
        /// </summary>
        private void CutEdges()
        {
            CutSelectedEdges();
        }

        /// <summary>
        /// Delegates to the overload taking a bool, passing false.
        /// </summary>
        private bool CutSelectedEdges()
        {
            return CutSelectedEdges(false);
        }
    }
}
