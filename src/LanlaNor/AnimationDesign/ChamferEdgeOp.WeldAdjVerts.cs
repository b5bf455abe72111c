/*
 * Chamfer edge logic: welding short edges along chains of selected edges, building chamfer units
 * per component, turning cursor movement into a chamfer amount, and committing the result.
 * WeldAdjVerts groups the selected edges into open chains or closed loops using per-vertex
 * selected-edge counts. It then repeatedly welds the shortest edge below a limit derived from the
 * chamfer amount, and keeps making passes while a pass accepts a new group. ConstructChamfer
 * builds the chamfer group data and then drives each ChamferUnit's Construct step, replacing the
 * unit with a fresh one after every step that changed the mesh, and keeps only units that finish.
 * MoveChamferPoints(int) queues cursor movement as cue info, and MoveChamferPointsFromCueInfo
 * converts a movement into TotalExtrudeAmount, which MoveChamferPoints(float) applies to the
 * constructed units. UpdateChamferedComponents commits the chamfer and resets the operation's
 * state.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        /// <summary>
        /// Returns true only when at least one weld succeeded, after which the component's
        /// sub-object arrays are tidied; aveBorderEdge receives the mean weld-limit base over all
        /// accepted groups. Edges in the list are filtered by ContainedInComponent at every use, so
        /// edges removed by earlier welds are ignored.
        /// </summary>
        public bool WeldAdjVerts(Component c, float iniAmount, bool aveLengthConstraint, ArrayList edges, out float aveBorderEdge)
        {
            // The chamfer amount is adjusted per component by ChamferAmount before any limit is
            // derived from it; iniAmount below always means this adjusted value.
            iniAmount = ChamferAmount(c, iniAmount);
            bool modified = false;
            aveBorderEdge = 0;
            // Holds every group accepted for welding across all passes, so a chain found again in
            // a later pass is skipped; its count is the divisor for aveBorderEdge.
            ArrayList mergableEdgeGroups = new ArrayList();
            // Number of groups accepted in the current pass; the outer loop repeats while a pass
            // accepted at least one, because welding changes the topology and can expose new
            // chains.
            int groupNo = 0;
            do
            {
                // Maps each endpoint of the in-component edges to how many selected edges touch
                // it, rebuilt each pass; a count of 2 marks an interior chain vertex, any other
                // count a chain end or junction.
                Hashtable borderEdgeNumberTable = new Hashtable();
                foreach (Edge edge in edges)
                {
                    if (edge.ContainedInComponent())
                    {
                        // Flagging the endpoints first lets the next loop count each shared vertex
                        // once, clearing the flag on the first visit.
                        edge.GetVertA().generalFlag = true;
                        edge.GetVertB().generalFlag = true;
                    }
                }
                foreach (Edge edge in edges)
                {
                    if (edge.ContainedInComponent())
                    {
                        for (int vertNo = 0; vertNo < 2; vertNo++)
                        {
                            BaseVertex vert;
                            if (vertNo == 0)
                            {
                                vert = edge.GetVertA();
                            }
                            else
                            {
                                vert = edge.GetVertB();
                            }
                            if (vert.generalFlag)
                            {
                                vert.generalFlag = false;
                                int edgeNumber = 0;
                                foreach (BaseEdge eg in vert.GetEdgeArray())
                                {
                                    if (eg.selected)
                                    {
                                        edgeNumber++;
                                    }
                                }
                                borderEdgeNumberTable[vert] = edgeNumber;
                            }
                        }
                    }
                }
                ArrayList orderedBorderEdgeGroup = new ArrayList();
                // Every live edge of the component is flagged; walking a chain clears the flag, so
                // each edge joins at most one group in this pass.
                foreach (Edge edge in c.ar_Edges)
                {
                    if (edge != null)
                    {
                        edge.generalFlag = true;
                    }
                }
                // Guards against a walk that never runs out of flagged edges; on hitting the limit
                // all groups found in this pass are dropped.
                int failSafeCounter2 = 0;
                while (true)
                {
                    failSafeCounter2++;
                    if (failSafeCounter2 > 100000)
                    {
                        orderedBorderEdgeGroup.Clear();
                        break;
                    }
                    Edge selectedEdge = null;
                    #region Search for Edge
                    // Starting at an edge with an end whose count is not 2 makes open chains get
                    // walked from one end instead of from the middle.
                    foreach (Edge edge in edges)
                    {
                        if (edge.ContainedInComponent())
                        {
                            if (edge.generalFlag)
                            {
                                BaseVertex edgeVertA = edge.GetVertA();
                                BaseVertex edgeVertB = edge.GetVertB();
                                // Every endpoint of an in-component edge was entered in the table
                                // above, so both lookups find a count.
                                int numA = (int)borderEdgeNumberTable[edgeVertA];
                                int numB = (int)borderEdgeNumberTable[edgeVertB];
                                if (numA != 2 || numB != 2)
                                {
                                    selectedEdge = edge;
                                    break;
                                }
                            }
                        }
                    }
                    // When every flagged edge has two count-2 ends only closed loops remain, so
                    // any flagged edge is a valid starting point.
                    if (selectedEdge == null)
                    {
                        foreach (Edge edge in edges)
                        {
                            if (edge.ContainedInComponent())
                            {
                                if (edge.generalFlag)
                                {
                                    selectedEdge = edge;
                                    break;
                                }
                            }
                        }
                    }
                    #endregion
                    if (selectedEdge == null)
                    {
                        break;
                    }
                    ArrayList borderEdgeGroup = new ArrayList();
                    BaseEdge currentEdge = selectedEdge;
                    BaseEdge lastEdge = null;
                    // Walks the chain: adds the current edge, steps across its far vertex vertC,
                    // and continues through the single other selected edge found there.
                    while (currentEdge != null)
                    {
                        borderEdgeGroup.Add(currentEdge);
                        currentEdge.generalFlag = false;
                        BaseVertex vertA = currentEdge.GetVertA();
                        BaseVertex vertB = currentEdge.GetVertB();
                        // vertC is the vertex to step across: the end not shared with the previous
                        // edge, or, for the first edge, an end with count 2 if it has one.
                        BaseVertex vertC = vertA;
                        if (lastEdge != null)
                        {
                            BaseVertex lastVertA = lastEdge.GetVertA();
                            BaseVertex lastVertB = lastEdge.GetVertB();
                            if (lastVertA == vertA || lastVertB == vertA)
                            {
                                vertC = vertB;
                            }
                        }
                        else
                        {
                            // For the first edge, stepping across a count-2 end continues the
                            // chain; if neither end has count 2, vertA stays and the next check
                            // ends the walk at once.
                            if (borderEdgeNumberTable[vertA] != null && (int)borderEdgeNumberTable[vertA] == 2)
                            {
                                vertC = vertA;
                            }
                            else if (borderEdgeNumberTable[vertB] != null && (int)borderEdgeNumberTable[vertB] == 2)
                            {
                                vertC = vertB;
                            }
                        }
                        // A far vertex that is a chain end or junction completes an open chain,
                        // which is kept as a group. Example: an edge whose ends both have count 1
                        // becomes a one-edge group.
                        if (borderEdgeNumberTable[vertC] == null || (int)borderEdgeNumberTable[vertC] != 2)
                        {
                            orderedBorderEdgeGroup.Add(borderEdgeGroup);
                            break;
                        }
                        // Looks for the only other selected edge at vertC; finding a second one
                        // clears nextEdge again.
                        BaseEdge[] e = vertC.GetEdgeArray();
                        BaseEdge nextEdge = null;
                        foreach (BaseEdge edge in e)
                        {
                            if (edge != currentEdge)
                            {
                                if (edge.selected)
                                {
                                    if (nextEdge == null)
                                    {
                                        nextEdge = edge;
                                    }
                                    else
                                    {
                                        nextEdge = null;
                                        break;
                                    }
                                }
                            }
                        }
                        // With no unique continuation the walk ends and the partial chain is not
                        // recorded.
                        if (nextEdge == null)
                        {
                            break;
                        }
                        // Reaching an edge already walked: if it is the first edge the chain is a
                        // closed loop and is kept, otherwise it is dropped.
                        if (borderEdgeGroup.Contains(nextEdge))
                        {
                            if (nextEdge == borderEdgeGroup[0])
                            {
                                orderedBorderEdgeGroup.Add(borderEdgeGroup);
                            }
                            break;
                        }
                        lastEdge = currentEdge;
                        currentEdge = nextEdge;
                    }
                }
                // Finding no chains at all ends the outer loop, even if the previous pass welded
                // something.
                if (orderedBorderEdgeGroup.Count == 0)
                {
                    break;
                }
                groupNo = 0;
                foreach (ArrayList edgeGrp in orderedBorderEdgeGroup)
                {
                    bool disableWelding = false;
                    // Clearing this group's flags and then flagging every edge of earlier accepted
                    // groups leaves a flag set on a group edge only when that edge object already
                    // belongs to an accepted group, which disables welding for the group.
                    foreach (Edge edge in edgeGrp)
                    {
                        edge.generalFlag = false;
                    }
                    foreach (ArrayList bg in mergableEdgeGroups)
                    {
                        foreach (Edge edge in bg)
                        {
                            edge.generalFlag = true;
                        }
                    }
                    foreach (Edge edge in edgeGrp)
                    {
                        if (edge.generalFlag)
                        {
                            disableWelding = true;
                            break;
                        }
                    }
                    if (disableWelding == false)
                    {
                        bool disable = false;
                        ArrayList jointEdges = new ArrayList();
                        // The group is copied edge by edge; if any edge was removed by a weld on
                        // an earlier group in this pass, the whole group is skipped for now.
                        foreach (Edge edge in edgeGrp)
                        {
                            jointEdges.Add(edge);
                            if (edge.ContainedInComponent() == false)
                            {
                                disable = true;
                                break;
                            }
                        }
                        if (disable == false)
                        {
                            // The group counts as accepted here, before any collapse, so later
                            // passes skip it even if no weld on it succeeds.
                            mergableEdgeGroups.Add(jointEdges);
                            groupNo++;
                            ArrayList borderEdges = edgeGrp;
                            // Two collapse passes run on each group; after a pass that removed
                            // vertices, the second one works on the rebuilt border edge list.
                            for (int vertNo = 0; vertNo < 2; vertNo++)
                            {
                                ArrayList vertexLoop;
                                bool showNormal;
                                // When showNormal is false, the code below treats the last vertex
                                // as not joined to the first, so the wrap-around edge is never a
                                // candidate.
                                Edge.RetrieveOrderdVerticesFromEdgeLoop(borderEdges, out vertexLoop, out showNormal);
                                int originalEdgeCount = vertexLoop.Count;
                                // A single edge is never collapsed.
                                if (borderEdges.Count < 2)
                                {
                                    break;
                                }
                                #region Collapse the edge loop

                                Vector3 diff;
                                float maxEdgeSizeFactor = 0.75f;

                                ArrayList edgeLengthList = new ArrayList();
                                float totalEdgeLength = 0;
                                for (int i = 0; i < borderEdges.Count; i++)
                                {
                                    float len = ((Edge)borderEdges[i]).ComputeLength();
                                    edgeLengthList.Add(len);
                                    totalEdgeLength = totalEdgeLength + len;
                                }
                                float averageEdgeLength = (totalEdgeLength / 3f);
                                float averageEdgeSize = ((float)totalEdgeLength) / ((float)borderEdges.Count);
                                // The limit base is the adjusted chamfer amount, doubled in
                                // AutoWeldOnly mode.
                                float maxEdgeSize = iniAmount;
                                float minEdgeSize = iniAmount;

                                if (ChamferUnit.AutoWeldOnly)
                                {
                                    maxEdgeSize = 2f * maxEdgeSize;
                                }

                                // aveBorderEdge gains the limit base once per accepted group, on
                                // the first pass only.
                                if (vertNo == 0)
                                {
                                    aveBorderEdge = aveBorderEdge + maxEdgeSize;
                                }

                                #region compute initial vertex angles
                                ArrayList vertexAngles = new ArrayList();
                                for (int i = 0; i < vertexLoop.Count; i++)
                                {
                                    int iMod = (vertexLoop.Count + i - 1) % vertexLoop.Count;
                                    int vertexIndex11 = ((Vertex)vertexLoop[iMod]).vertexIndexInArray;
                                    int vertexIndex22 = ((Vertex)vertexLoop[i]).vertexIndexInArray;
                                    int vertexIndex33 = ((Vertex)vertexLoop[(i + 1) % vertexLoop.Count]).vertexIndexInArray;
                                    Vector3 v1 = c.ar_VertexGeometryInfos[vertexIndex11].vPos_XXX;
                                    Vector3 v2 = c.ar_VertexGeometryInfos[vertexIndex22].vPos_XXX;
                                    Vector3 v3 = c.ar_VertexGeometryInfos[vertexIndex33].vPos_XXX;
                                    vertexAngles.Add(My3DUtil.GetAngleBetweenTwoVectors(v1 - v2, v3 - v2));
                                }
                                #endregion
                                // Each iteration recomputes edge lengths, vertex angles and
                                // selected-edge counts from current positions and welds one edge.
                                // It stops when no edge qualifies, when a weld fails, or when
                                // fewer than four vertices remain.
                                while (true)
                                {
                                    Vertex collapseV1;
                                    Vertex collapseV2;
                                    // Here vertexAngles holds the length of the edge from vertex i
                                    // to vertex i+1, wrapping to vertex 0 at the end.
                                    vertexAngles = new ArrayList();
                                    for (int i = 0; i < vertexLoop.Count; i++)
                                    {
                                        int iMod = (vertexLoop.Count + i - 1) % vertexLoop.Count;
                                        int vertexIndex11 = ((Vertex)vertexLoop[iMod]).vertexIndexInArray;
                                        int vertexIndex22 = ((Vertex)vertexLoop[i]).vertexIndexInArray;
                                        int vertexIndex33 = ((Vertex)vertexLoop[(i + 1) % vertexLoop.Count]).vertexIndexInArray;
                                        var vt1 = c.ar_VertexGeometryInfos[vertexIndex11];
                                        Vector3 v2 = c.ar_VertexGeometryInfos[vertexIndex22].vPos_XXX;
                                        Vector3 v3 = c.ar_VertexGeometryInfos[vertexIndex33].vPos_XXX;
                                        diff = v3 - v2;
                                        float len = diff.Length();
                                        vertexAngles.Add(len);
                                    }
                                    // pos holds the angle at vertex i between the directions to
                                    // its two neighbours in the loop.
                                    ArrayList pos = new ArrayList();
                                    for (int i = 0; i < vertexLoop.Count; i++)
                                    {
                                        int iMod = (vertexLoop.Count + i - 1) % vertexLoop.Count;
                                        int vertexIndex11 = ((Vertex)vertexLoop[iMod]).vertexIndexInArray;
                                        int vertexIndex22 = ((Vertex)vertexLoop[i]).vertexIndexInArray;
                                        int vertexIndex33 = ((Vertex)vertexLoop[(i + 1) % vertexLoop.Count]).vertexIndexInArray;
                                        Vector3 v1 = c.ar_VertexGeometryInfos[vertexIndex11].vPos_XXX;
                                        Vector3 v2 = c.ar_VertexGeometryInfos[vertexIndex22].vPos_XXX;
                                        Vector3 v3 = c.ar_VertexGeometryInfos[vertexIndex33].vPos_XXX;
                                        pos.Add(My3DUtil.GetAngleBetweenTwoVectors(v1 - v2, v3 - v2));
                                    }
                                    // Counts selected edges at each loop vertex from
                                    // ar_VertexEdgeInfos: the first eight edge numbers sit in the
                                    // fields edge0 to edge7, and the ninth onward in edgesExtended
                                    // starting at index 0.
                                    int[] verticesEdgeDegree = new int[vertexLoop.Count];
                                    for (int i = 0; i < vertexLoop.Count; i++)
                                    {
                                        Vertex v = (Vertex)vertexLoop[i];
                                        int vertNo1 = v.vertexIndexInArray;
                                        int eco = 0;
                                        for (int j = 0; j < c.ar_VertexEdgeInfos[vertNo1].numEdges; j++)
                                        {
                                            int no;
                                            switch (j)
                                            {
                                                case 0:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge0;
                                                    break;
                                                case 1:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge1;
                                                    break;
                                                case 2:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge2;
                                                    break;
                                                case 3:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge3;
                                                    break;
                                                case 4:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge4;
                                                    break;
                                                case 5:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge5;
                                                    break;
                                                case 6:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge6;
                                                    break;
                                                case 7:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edge7;
                                                    break;
                                                default:
                                                    no = c.ar_VertexEdgeInfos[vertNo1].edgesExtended[(j - 8)];
                                                    break;
                                            }
                                            if (c.ar_Edges[no].selected)
                                            {
                                                eco++;
                                            }
                                        }
                                        verticesEdgeDegree[i] = eco;
                                    }
                                    // Picks the shortest edge whose length is below 0.75 times the
                                    // limit base. Example: an adjusted amount of 0.4 gives a limit
                                    // of 0.3 (0.6 in AutoWeldOnly mode); with edges of 0.25 and
                                    // 0.1 both qualifying, edge 0.1 is chosen.
                                    int edgeNoToMerge = -1;
                                    float shortestLength = Single.MaxValue;
                                    for (int j = 0; j < vertexLoop.Count; j++)
                                    {
                                        if (showNormal == false && j == vertexLoop.Count - 1)
                                        {
                                            break;
                                        }
                                        float l = (float)vertexAngles[j];
                                        if (l < maxEdgeSizeFactor * maxEdgeSize)
                                        {
                                            if (l < shortestLength)
                                            {
                                                shortestLength = l;
                                                edgeNoToMerge = j;
                                            }
                                        }
                                    }
                                    // With the average-length constraint and no edge chosen yet,
                                    // an end edge may still qualify when its end vertex touches
                                    // more than two selected edges and its length is below 1.15
                                    // times the adjusted amount, for example 0.46 for an amount of
                                    // 0.4.
                                    if (aveLengthConstraint)
                                    {
                                        if (showNormal == false)
                                        {
                                            // Open chain: edge 0 joins the first two vertices, and
                                            // edge Count-2 joins the last two.
                                            if (edgeNoToMerge < 0 && verticesEdgeDegree[0] > 2 && ((float)vertexAngles[0]) < 1.15f * minEdgeSize)
                                            {
                                                edgeNoToMerge = 0;
                                            }
                                            if (edgeNoToMerge < 0 && verticesEdgeDegree[verticesEdgeDegree.Length - 1] > 2 && ((float)vertexAngles[vertexAngles.Count - 2]) < 1.15f * minEdgeSize)
                                            {
                                                edgeNoToMerge = vertexLoop.Count - 2;
                                            }
                                        }
                                        else
                                        {
                                            // Closed loop: only vertex 0 is tested, and either
                                            // edge touching it may be chosen, index 0 first, then
                                            // the wrap-around edge Count-1.
                                            if (edgeNoToMerge < 0 && verticesEdgeDegree[0] > 2)
                                            {
                                                if (((float)vertexAngles[0]) < 1.15f * minEdgeSize)
                                                {
                                                    edgeNoToMerge = 0;
                                                }
                                                else if (((float)vertexAngles[vertexAngles.Count - 1]) < 1.15f * minEdgeSize)
                                                {
                                                    edgeNoToMerge = vertexLoop.Count - 1;
                                                }
                                            }
                                        }
                                    }

                                    if (edgeNoToMerge <= -1)
                                        break;
                                    // Edge j joins vertex2 at loop index j to vertex3 at index
                                    // j+1, with indices wrapping; the edges on either side of it
                                    // are compared to decide which end keeps its place.
                                    Vertex vertex1 = (Vertex)vertexLoop[(vertexLoop.Count + edgeNoToMerge - 1) % vertexLoop.Count];
                                    Vertex vertex2 = (Vertex)vertexLoop[edgeNoToMerge];
                                    Vertex vertex3 = (Vertex)vertexLoop[(edgeNoToMerge + 1) % vertexLoop.Count];
                                    Vertex vertex4 = (Vertex)vertexLoop[(edgeNoToMerge + 2) % vertexLoop.Count];
                                    int edgeDegreeVertex2 = verticesEdgeDegree[edgeNoToMerge];
                                    int edgeDegreeVertex3 = verticesEdgeDegree[(edgeNoToMerge + 1) % vertexLoop.Count];
                                    float lengthOfEdgeBeforeMerge = (float)vertexAngles[(vertexAngles.Count + edgeNoToMerge - 1) % vertexAngles.Count];
                                    float lengthOfEdgeAfterMerge = (float)vertexAngles[(edgeNoToMerge + 1) % vertexAngles.Count];
                                    float posBefore = ((float)pos[edgeNoToMerge]);
                                    float posAfter = ((float)pos[(edgeNoToMerge + 1) % pos.Count]);

                                    // lockPosition is the world-space position, through the
                                    // frame's combined transform, of the end whose place the weld
                                    // keeps. In a closed loop, edge 0 keeps vertex2 and the edge
                                    // ending at the last loop vertex keeps vertex3. Otherwise,
                                    // angles differing by more than 30 degrees keep the end with
                                    // the smaller angle, and failing that the end whose other
                                    // adjacent edge is longer.
                                    ReferenceVector3 lockPosition = null;
                                    if (showNormal == true && edgeNoToMerge == 0)
                                    {
                                        lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    }
                                    else if (showNormal == true && edgeNoToMerge + 1 == vertexLoop.Count - 1)
                                    {
                                        lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex3.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    }
                                    else if (System.Math.Abs(posBefore - posAfter) > Geometry.DegreeToRadian(30))
                                    {
                                        if (posBefore < posAfter)
                                        {
                                            lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                        }
                                        else
                                        {
                                            lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex3.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                        }
                                    }
                                    else if (lengthOfEdgeBeforeMerge > lengthOfEdgeAfterMerge)
                                    {
                                        lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex2.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    }
                                    else
                                    {
                                        lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[vertex3.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    }
                                    // The pair goes to Weld2Vertices as collapseV1 then
                                    // collapseV2. In an open chain, if vertex2 is the first or
                                    // last loop vertex, the order is swapped and vertex2's
                                    // position locked, so the chain end stays in place.
                                    collapseV1 = vertex2;
                                    collapseV2 = vertex3;
                                    if (showNormal == false)
                                    {
                                        if (collapseV1 == vertexLoop[0] || collapseV1 == vertexLoop[vertexLoop.Count - 1])
                                        {
                                            collapseV1 = vertex3;
                                            collapseV2 = vertex2;
                                            lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[collapseV2.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                        }
                                    }
                                    else
                                    {
                                        // In a closed loop, a vertex2 that does not touch exactly
                                        // two selected edges is a junction, so the order is
                                        // swapped and its position locked.
                                        BaseEdge[] lcEdges = collapseV1.GetEdgeArray();
                                        int selectedEdgeCount = 0;
                                        foreach (BaseEdge eg in lcEdges)
                                        {
                                            if (((Edge)eg).selected)
                                            {
                                                selectedEdgeCount++;
                                            }
                                        }
                                        if (selectedEdgeCount != 2)
                                        {
                                            collapseV1 = vertex3;
                                            collapseV2 = vertex2;
                                            lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[collapseV2.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                        }
                                    }

                                    #region Check if to keep quad from rearrange edge order
                                    // Final override: an end touching other than two selected
                                    // edges keeps its position, collapseV1 taking precedence when
                                    // both do.
                                    BaseEdge[] c1Edges = collapseV1.GetEdgeArray();
                                    BaseEdge[] c2Edges = collapseV2.GetEdgeArray();
                                    int selectedEdgeCount_C1 = 0;
                                    foreach (BaseEdge eg in c1Edges)
                                    {
                                        if (((Edge)eg).selected)
                                        {
                                            selectedEdgeCount_C1++;
                                        }
                                    }
                                    int selectedEdgeCount_C2 = 0;
                                    foreach (BaseEdge eg in c2Edges)
                                    {
                                        if (((Edge)eg).selected)
                                        {
                                            selectedEdgeCount_C2++;
                                        }
                                    }
                                    if (selectedEdgeCount_C1 != 2)
                                    {
                                        lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[collapseV1.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    }
                                    else if (selectedEdgeCount_C2 != 2)
                                    {
                                        lockPosition = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[collapseV2.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    }
                                    #endregion
                                    // A failed weld ends collapsing for this pass.
                                    if (!ModelUtil.Weld2Vertices(collapseV1, collapseV2, false, false, false, true, false, lockPosition))
                                    {
                                        break;
                                    }
                                    modified = true;
                                    ArrayList newVertexLoop = new ArrayList();
                                    ArrayList newVertexAngles = new ArrayList();
                                    ArrayList newPos = new ArrayList();
                                    // After a weld, vertices no longer in the component are
                                    // dropped while loop order is kept; the per-edge lists are
                                    // refilled on the next iteration.
                                    foreach (Vertex v in vertexLoop)
                                    {
                                        if (v.ContainedInComponent())
                                        {
                                            newVertexLoop.Add(v);
                                        }
                                    }
                                    vertexLoop = newVertexLoop;
                                    vertexAngles = newVertexAngles;
                                    pos = newPos;
                                    if (vertexLoop.Count < 4)
                                    {
                                        break;
                                    }
                                }

                                #endregion
                                // When vertices were removed, the border edge list is rebuilt from
                                // consecutive loop vertices, re-selecting each connecting edge so
                                // the second pass and later selection counts see the new edges; a
                                // pair with no connecting edge throws.
                                if (originalEdgeCount != vertexLoop.Count)
                                {
                                    ArrayList borderEdges2 = new ArrayList();
                                    for (int i = 0; i < vertexLoop.Count; i++)
                                    {
                                        if (showNormal == false && i == vertexLoop.Count - 1)
                                        {
                                            break;
                                        }
                                        Vertex vert1 = (Vertex)vertexLoop[i];
                                        Vertex vert2 = (Vertex)vertexLoop[(i + 1) % vertexLoop.Count];
                                        BaseEdge[] edges1 = vert1.GetEdgeArray();
                                        bool rightEdgeFoundForVerts = false;
                                        foreach (Edge edge in edges1)
                                        {
                                            if (edge.GetVertA() == vert2 || edge.GetVertB() == vert2)
                                            {
                                                rightEdgeFoundForVerts = true;
                                                edge.selected = true;
                                                borderEdges2.Add(edge);
                                            }
                                        }
                                        if (rightEdgeFoundForVerts == false) throw new Exception();
                                    }
                                    borderEdges = borderEdges2;
                                }
                            }
                        }
                    }
                }
            } while (groupNo != 0);
            // Mean of the per-group limit bases.
            aveBorderEdge = aveBorderEdge / mergableEdgeGroups.Count;
            if (modified)
            {
                // Sub-object arrays are tidied only once, after all groups and passes are done.
                c.TidyUpSubobjectArrays();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the chamfer without an explicit character holder list.
        /// </summary>
        private void ConstructChamfer(float iniAmount)
        {
            ConstructChamfer(iniAmount, null);
        }
        /// <summary>
        /// Runs only when the current character is a mesh object or a list is passed in. Builds
        /// chamfer units, drives each one until a step makes no change, keeps only units that
        /// complete, and sets maxMoveLength, which scales mouse drags into amounts.
        /// </summary>
        private void ConstructChamfer(float iniAmount, ArrayList chsIn)
        {
            if ((modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject) || (chsIn != null))
            {
                // Spline shaping is reset on each call and turned on only when spline points for
                // the segment count in the chamfer edge control are retrieved and there are more
                // than two.
                useSpline = false;
                if (this.UseSpline)
                {
                    int seg = (int)modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudSeg.Value;
                    Vector3[] pts;
                    bool retrieved = this.RetrieveSplinePtsInfo(seg, out pts);
                    if (retrieved && pts != null && pts.Length > 2)
                    {
                        useSpline = true;
                        splinePts = pts;
                    }
                }
                this.BuildChamferGroupDataInternal(chsIn);

                // In AutoWeldOnly mode the call ends after the group data is built, only
                // refreshing meshes; no unit is constructed.
                if (ChamferUnit.AutoWeldOnly)
                {
                    foreach (ChamferUnit cu in chamferUnits)
                    {
                        cu.component.UpdateMesh();
                    }
                    return;
                }
                // When the selected edges across all unit components exceed MaxNumEdgesAllowed,
                // construction is skipped and chamferUnits stays as built.
                int totalNumberOfEdges = 0;
                foreach (ChamferUnit cu in chamferUnits)
                {
                    foreach (Edge e in cu.component.ar_Edges)
                    {
                        if (e != null)
                        {
                            if (e.selected)
                            {
                                totalNumberOfEdges++;
                            }
                        }
                    }
                }
                if (totalNumberOfEdges > MaxNumEdgesAllowed) return;
                bool refine = Refine;
                ArrayList sideProcessingInputs = new ArrayList();
                foreach (ChamferUnit cu in chamferUnits)
                {
                    if (IsSideProcessThreadCancelled)
                    {
                        break;
                    }
                    int processCount = 0;
                    // Save normal modification info of whole mesh for extrude unit 
                    ChamferUnit pu = cu;
                    // When normals were modified before the operation, the normal-modify flags
                    // around each selected edge are set before the mesh changes.
                    if (pu.component.normalsModifiedBeforeOperation)
                    {
                        foreach (Edge e in pu.component.ar_Edges)
                        {
                            if (e != null && e.selected)
                            {
                                e.SetSurroundingVerticesNormalModifyFlags();
                            }
                        }
                    }
                    // Save edge cycler states for holedFace extrudeUnit;
                    Component.RecordEdgeSmoothingStates(pu.component);
                    // Timing counters are reset for each unit.
                    totalTime = 0;
                    chamferPtCreateTime = 0;
                    weldTime = 0;
                    RearTime = 0;
                    ConnectLineTime = 0;
                    RemoveBlockTime = 0;
                    CreateUnitTime = 0;
                    structTime = 0;
                    TidyUpSubobjectArraysTime = 0;
                    #region Constructing the Chamfer
                    {
                        pu.AllocateMemory();
                        #region direct call method
                        // Each Construct call is one step numbered by processingCount. A step that
                        // changed the mesh is followed by a new unit on the same component that
                        // carries over canDoRearrangeVertexEdges. The loop ends on a step with no
                        // change, a stop, cancellation, or more than 10000 steps; only the first
                        // counts as completed.
                        int processingCount = 0;
                        bool completed = false;
                        while (true)
                        {
                            if (IsSideProcessThreadCancelled) break;
                            DateTime t11 = DateTime.Now;
                            pu.Construct(refine, iniAmount, processingCount);
                            TimeSpan tspt3 = DateTime.Now - t11;
                            processCount = processCount + ((int)tspt3.TotalMilliseconds);
                            if (!pu.modifiedOnConstruct)
                            {
                                completed = true;
                                break;
                            }
                            if (pu.stop)
                            {
                                // A stopped unit refreshes its mesh but is neither finalized nor
                                // kept.
                                pu.component.UpdateMesh();
                                break;
                            }
                            processingCount++;
                            if (processingCount > 10000)
                            {
                                break;
                            }
                            ChamferUnit nextUnit = (ChamferUnit)this.CreateChamferUnit(pu.component, false);
                            if (nextUnit == null)
                            {
                                // A missing follow-up unit throws; on the boolean-style path of
                                // MoveChamferPointsFromCueInfo this is caught and the mesh
                                // restored from the undo record.
                                throw new Exception();
                            }
                            nextUnit.canDoRearrangeVertexEdges = pu.canDoRearrangeVertexEdges;
                            pu = nextUnit;
                        }
                        #endregion
                        // Only completed units are finalized and kept, and the last unit of each
                        // chain replaces the original in chamferUnits.
                        if (completed)
                        {
                            pu.Construct_Final(refine);
                            sideProcessingInputs.Add(pu);
                        }
                    }
                    #endregion
                }
                chamferUnits.Clear();
                foreach (ChamferUnit cu in sideProcessingInputs)
                {
                    chamferUnits.Add(cu);
                }
                // maxMoveLength becomes the largest move length among constructed units, or 0 if
                // there are none; perspective drags are scaled by it.
                maxMoveLength = 0f;
                foreach (ChamferUnit cu in chamferUnits)
                {
                    if (cu.constructed && maxMoveLength < cu.maxMoveLength)
                    {
                        maxMoveLength = ((float)cu.maxMoveLength);
                    }
                }
            }
        }

        /// <summary>
        /// Queues a cursor movement: a pending MoveChamferPointsCueInfo receives it through
        /// AddAmount; otherwise a new one is created for it.
        /// </summary>
        private void MoveChamferPoints(int cursorMove)
        {
            var cueInfo = moveChamferPointsCueInfo;
            if (cueInfo != null)
            {
                cueInfo.AddAmount(cursorMove);
                return;
            }
            moveChamferPointsCueInfo = new MoveChamferPointsCueInfo(this, cursorMove);
        }

        /// <summary>
        /// Converts a cursor movement into a chamfer amount, adds it to TotalExtrudeAmount, and
        /// applies the new total to the chamfer points and the value display.
        /// </summary>
        private void MoveChamferPointsFromCueInfo(float cursorMove)
        {
            // Fine mode scales the movement by the fine navigation speed before conversion.
            if (modelDesigner.IsSmallTransformIncreament)
            {
                cursorMove *= AbstractGraphicWindow.fineTransformNavigateSpeed;
            }
            float amount = this.ComputeExtrudeAmountFromMouseMove(cursorMove);
            // Stepping mode rescales the amount so that SteppingPixelInterval pixels of movement
            // equal MoveSteppingValueSet. Example: if the interval converts to 0.02 and the step
            // is 0.1, the factor is 5; a zero conversion gives an infinite or NaN factor and
            // leaves the amount unscaled.
            if (modelDesigner.EnsureSteppingHappeningInExtrusion)
            {
                float minInt = this.graphicWindow.MoveSteppingValueSet;
                if (minInt != 0)
                {
                    float tempAmount = ComputeExtrudeAmountFromMouseMove(modelDesigner.graphicWindow.SteppingPixelInterval);
                    float factor = minInt / tempAmount;
                    if (!float.IsInfinity(factor) && !float.IsNaN(factor))
                    {
                        amount = amount * factor;
                    }
                }
            }
            // ComputeIncreaseValue_Move applies the step value, or 0 when stepping is off, using
            // the accumulated, performed and last-reading state kept across calls.
            amount = My3DUtil.ComputeIncreaseValue_Move(amount, (steppingEnabled) ? this.stepValue : ((float)0), ref accumulatedMove, ref performedMove, ref lastScaleReading);
            // Extrude style keeps a signed total; otherwise the absolute value keeps it
            // non-negative, so a total of 0.1 moved by -0.3 becomes 0.2.
            if (extrudeStyle)
            {
                TotalExtrudeAmount = TotalExtrudeAmount + amount;
            }
            else
            {
                TotalExtrudeAmount = System.Math.Abs(TotalExtrudeAmount + amount);
            }
            // Boolean style rebuilds the chamfer at the new total: the mesh is first restored from
            // the undo record, then ConstructChamfer runs. On an exception the record is restored
            // again and the operation cleared, with the error shown only in debugging mode.
            if (ChamferUnit.isBooleanStyle)
            {
                if (record != null)
                {
                    onMouseMoveChamferConstructDisabled = true;
                    modelDesigner.undoRedoManager.RecoverFromKey(record, true);
                    modelDesigner.undoRedoManager.mouseUpPrevValueCreationBlockedFlag = false;
                    chamferConstructed = true;
                    try
                    {
                        ConstructChamfer(TotalExtrudeAmount);
                    }
                    catch (Exception e)
                    {
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(e.ToString());
                        }
                        modelDesigner.undoRedoManager.RecoverFromKey(record, true);
                        this.Clear();
                    }
                }
            }
            // Passes the float overload the total, not the increment.
            MoveChamferPoints(TotalExtrudeAmount);
            // Weight modes show no distance value.
            if (InVertexWeightMode || InEdgeWeightMode)
            {
                AbstractGraphicWindow.strTransformationValueDisplay = null;
            }
            else
            {
                AbstractGraphicWindow.strTransformationValueDisplay = My3DUtil.ConvertFloatValueToUnitString(TotalExtrudeAmount);
            }
            if (updateAllViews)
            {
                graphicWindow.UpdateAllViews();
            }
        }
        /// <summary>
        /// Converts pixels of cursor movement into a model-space amount. In perspective the
        /// movement is a fraction of the back buffer width times maxMoveLength: 100 pixels on an
        /// 800-wide buffer with maxMoveLength 2 gives 0.25.
        /// </summary>
        protected float ComputeExtrudeAmountFromMouseMove(float cursorMove)
        {
            float amount = ((float)maxMoveLength * 1.0f * ((float)cursorMove) / ((float)graphicWindow.selectedPresentTarget.backBufferWidth));
            // For an orthographic projection M22 is 2 divided by the view height, so 2 / M22 is
            // that height and the amount is the world distance per back-buffer pixel times the
            // movement.
            if (graphicWindow.selectedPresentTarget.orthographicView == true)
            {
                amount = (((float)2) / graphicWindow.selectedPresentTarget.matProjOriginal.M22) * cursorMove / graphicWindow.selectedPresentTarget.backBufferHeight;
            }
            // Both results are divided by the 2D zoom scale.
            amount = amount / this.graphicWindow.SelectedPresentTarget.Get2DZoomScale();
            return amount;
        }

        /// <summary>
        /// Applies an absolute amount to every constructed unit and then re-subdivides the chamfer;
        /// chamfered records that a unit moved, which UpdateChamferedComponents checks before
        /// committing.
        /// </summary>
        private void MoveChamferPoints(float amount)
        {
            // Extrude style pushes the edges by the edge extrude's total (ChamferUnit.MoveChamferPoints,
            // Smooth); Apply and Preview hand the panel's amount here, the drag its total.
            if (extrudeStyle)
            {
                modelDesigner.extrudeEdgeOp.totalExtrudeAmount = amount;
            }
            foreach (ChamferUnit c in chamferUnits)
            {
                // Every unit's component is flagged as transformed, whether or not it was
                // constructed.
                c.component.changeFlags.transformed = true;
                if (c.constructed)
                {
                    c.MoveChamferPoints(amount);
                    chamfered = true;
                }
            }
            // Subdivision runs even when no unit was constructed.
            SubdivideChamfer(SegmentEdgeChamferUsed);
        }

        /// <summary>
        /// Commits the chamfer and resets the operation, showing a wait cursor meanwhile and
        /// restoring the previous cursor at the end.
        /// </summary>
        private void UpdateChamferedComponents()
        {
            Cursor cursor = this.graphicWindow.mainForm.Cursor;
            this.graphicWindow.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            // Each character holder is listed once, even when several units share it.
            ArrayList chs = new ArrayList();
            foreach (ChamferUnit c in chamferUnits)
            {
                if (chs.Contains(c.component.characterHolder) == false)
                {
                    chs.Add(c.component.characterHolder);
                }
            }
            // Only when points were moved are constructed units refreshed, deselected, finalized
            // and given their recorded smoothing groups back, and each holder's profile data
            // recomputed.
            if (chamfered)
            {
                foreach (ChamferUnit c in chamferUnits)
                {
                    if (c.constructed)
                    {
                        c.component.UpdateMesh();
                        c.component.selected = false;
                        c.FinalUpdate();
                        BaseComponent.ApplyVertexSmoothGroupInfoRecord(c.component, modelDesigner.IsSymmetryFlagOn);
                    }
                }
                foreach (CharacterHolder ch in chs)
                {
                    ch.ComputeProfileData();
                }
            }
            // Smoothing-group records and vertex reference positions are cleared whether or not
            // anything was committed.
            foreach (CharacterHolder ch in chs)
            {
                BaseComponent.ClearVertexSmoothGroupInfoRecord(ch.components);
            }
            foreach (ChamferUnit c in chamferUnits)
            {
                c.component.DisableVertexRefPosition();
            }
            // Resetting these fields returns the operation to its idle state before Clear.
            chamfered = false;
            chamferConstructed = false;
            chamferUnits.Clear();
            initialPoly = null;
            initialEdge = null;
            initialEdge2 = null;
            onUnit = false;
            beveled = false;
            extrudeGroupSorted = false;
            onPolyList.Clear();
            modelDesigner.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
            this.graphicWindow.mainForm.Cursor = cursor;
            this.Clear();
        }

        /// <summary>
        /// Lets a mouse action proceed in extrude style or when there is a selection. Without a
        /// selection it needs channeled mode with a highlighted or initial polygon (when
        /// chamferPolygon is set) or edge (otherwise), or an already constructed chamfer.
        /// </summary>
        private bool CanPerformActionOnMouseAction()
        {
            if (this.extrudeStyle) return true;

            if (hasSelection == false)
            {
                if (isInChanneledOperationMode && chamferPolygon && (modelDesigner.streamLineEngine.HighlightedPoly != null || initialPoly != null))
                {
                    // Normal
                }
                else if (isInChanneledOperationMode && !chamferPolygon && (modelDesigner.streamLineEngine.HighlightedEdge != null || initialEdge != null))
                {
                    // Normal
                }
                else if (extrudeStyle && modelDesigner.extrudeEdgeOp.IsInChanneledOperationMode && modelDesigner.extrudeEdgeOp.shoulderStyleExtusion && (modelDesigner.streamLineEngine.HighlightedEdge != null || this.initialEdge != null))
                {
                    // Normal
                }
                else if (chamferConstructed)
                {
                    // Normal
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
    }
}
