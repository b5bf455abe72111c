/*
 * Collapses short edges inside closed loops of selected edges on a component, welding adjacent
 * vertex pairs until each loop's remaining edges are long enough for a chamfer of the requested
 * amount. Loops are traced first: the walk starts from each unvisited edge in the given list and
 * moves through neighbouring selected edges, with the edges' generalFlag serving as a shared
 * visited mark. Each closed loop becomes an ordered vertex ring. The shortest qualifying ring edge
 * is then welded repeatedly through ModelUtil.Weld2Vertices, with lengths, corner angles and
 * per-vertex selected-edge counts refreshed after every weld. When a ring changes, its edges are
 * looked up again, reselected and processed a second time; component arrays are tidied only if
 * some weld succeeded, which the result reports.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
public partial class ChamferEdgeOp:BaseExtrudeOp
    {
        /// <summary>
        /// Returns true when at least one pair of vertices was welded. iniAmount caps the target
        /// weld length, and edges supplies the only edges a loop trace may start from. Throws if a
        /// rebuilt ring has two consecutive vertices with no edge between them.
        /// </summary>
        private bool WeldAdjVerts2(Component c, float iniAmount, ArrayList edges)
        {
            ArrayList groups = new ArrayList();
            // Every edge of the component is marked unvisited, not only those in edges, because
            // the walk below may pass through any selected edge and clears the flag on each one it
            // visits.
            foreach (BaseEdge e_var in c.ar_Edges)
            {
                Edge edge = (Edge)e_var;
                edge.generalFlag = true;
            }
            // Each pass traces one chain from an unvisited start edge; the 10000 bound caps the
            // number of chains traced.
            for (int i = 0, loopTo = 10000; i < loopTo; i++)
            {
                Edge start = null;
                // Start edges come only from the given list, while the walk itself follows any
                // edge whose selected flag is set.
                foreach (Edge tmp in edges)
                {
                    if (tmp.generalFlag)
                    {
                        start = tmp;
                        break;
                    }
                }
                // No unvisited start edge remains, so tracing is complete.
                if (start is null)
                    break;
                ArrayList edgeGroup = new ArrayList();
                BaseEdge currentEdge = start;
                BaseEdge parentEdge = null;
                while (currentEdge is not null)
                {
                    // Clearing the flag on each visited edge keeps it from being picked as a later
                    // start edge, so a loop is traced once.
                    edgeGroup.Add(currentEdge);
                    currentEdge.generalFlag = false;
                    BaseVertex vert1 = BaseEdge.GetVertA(currentEdge);
                    BaseVertex vert2 = BaseEdge.GetVertB(currentEdge);
                    // The walk leaves the first edge through its vertex A; for later edges it
                    // leaves through whichever end is not shared with the edge it came from. For
                    // example, if the parent edge touches vertex A of the current edge, the walk
                    // continues from vertex B.
                    BaseVertex nextVertex = vert1;
                    if (parentEdge is not null)
                    {
                        BaseVertex ptVert1 = BaseEdge.GetVertA(parentEdge);
                        BaseVertex ptVert2 = BaseEdge.GetVertB(parentEdge);
                        if (ReferenceEquals(ptVert1, vert1) || ReferenceEquals(ptVert2, vert1))
                            nextVertex = vert2;
                    }
                    BaseEdge[] tmpedges = BaseVertex.GetEdgeArray(nextVertex);
                    BaseEdge nextEdge = null;
                    // The next edge must be the one and only other selected edge at that vertex; a
                    // dead end, or a branch with two or more selected edges, leaves nextEdge null
                    // and the chain is dropped without being stored.
                    foreach (BaseEdge tmpedge in tmpedges)
                    {
                        if (!ReferenceEquals(tmpedge, currentEdge) && tmpedge.selected)
                        {
                            if (nextEdge is null)
                            {
                                nextEdge = tmpedge;
                            }
                            else
                            {
                                nextEdge = null;
                                break;
                            }
                        }
                    }
                    if (nextEdge is null)
                        break;
                    // Reaching an edge already in the chain ends the walk. The chain is kept as a
                    // closed loop only when that edge is the starting one, so a walk that bends
                    // back into its own middle is discarded.
                    if (edgeGroup.Contains(nextEdge))
                    {
                        if (ReferenceEquals(nextEdge, (BaseEdge)edgeGroup[0]))
                            groups.Add(edgeGroup);
                        break;
                    }
                    parentEdge = currentEdge;
                    currentEdge = nextEdge;
                }
            }
            bool f = false;
            if (groups.Count > 0)
            {
                foreach (object group in groups)
                {
                    ArrayList l = (ArrayList)group;
                    // A ring is processed at most twice: the second pass reruns the welding on the
                    // edge list rebuilt after the first pass, and the loop stops early when a pass
                    // welds nothing.
                    for (int j = 0; j < 2; j++)
                    {
                        ArrayList sArray;
                        bool isClosed;
                        // The edge loop is turned into an ordered vertex list, and isClosed
                        // reports whether that list wraps around.
                        Edge.RetrieveOrderdVerticesFromEdgeLoop(l, out sArray, out isClosed);
                        int orgCount = sArray.Count;
                        // Only closed rings of four or more vertices are welded; open chains and
                        // rings of three keep their original count and leave the pass at the
                        // orgCount check.
                        if (isClosed && sArray.Count > 3)
                        {
                            float minPctLength = 0.75f;
                            ArrayList edgeLengths = new ArrayList();
                            float tLength = 0.0f;
                            for (int i = 0, loopTo1 = sArray.Count - 1; i <= loopTo1; i++)
                            {
                                // These lengths come from the ring's edges in l, measured before
                                // any weld in this pass, and feed only the average below.
                                float eLength = BaseEdge.ComputeLength((BaseEdge)l[i]);
                                edgeLengths.Add(eLength);
                                tLength += eLength;
                            }
                            // The target weld length is the smaller of iniAmount and 1.5 times the
                            // average edge length. For example, iniAmount 0.4 with an average of
                            // 0.2 gives min(0.4, 0.3) = 0.3, and AutoWeldOnly doubles that to 0.6.
                            float avgLength = tLength / l.Count;
                            float desiredWeldLength = Math.Min(iniAmount, 1.5f * avgLength);
                            if (ChamferUnit.AutoWeldOnly)
                                desiredWeldLength = 2.0f * desiredWeldLength;
                            ArrayList cornerAngles = new ArrayList();
                            for (int i = 0, loopTo2 = sArray.Count - 1; i <= loopTo2; i++)
                            {
                                int ptPreIndex = ((Vertex)sArray[(sArray.Count + i - 1) % sArray.Count]).vertexIndexInArray;
                                int ptAIndex = ((Vertex)sArray[i]).vertexIndexInArray;
                                int ptPostIndex = ((Vertex)sArray[(i + 1) % sArray.Count]).vertexIndexInArray;
                                Vector3 ptPre = c.ar_VertexGeometryInfos[ptPreIndex].vPos_XXX;
                                Vector3 ptA = c.ar_VertexGeometryInfos[ptAIndex].vPos_XXX;
                                Vector3 ptPost = c.ar_VertexGeometryInfos[ptPostIndex].vPos_XXX;
                                cornerAngles.Add(My3DUtil.GetAngleBetweenTwoVectors(ptPre - ptA, ptPost - ptA));
                            }
                            // Each iteration welds at most one ring edge. Lengths and angles are
                            // rebuilt from current vertex positions at the top, because the
                            // previous weld moved a vertex.
                            while (true)
                            {
                                edgeLengths = new ArrayList();
                                // Edge i runs from ring vertex i to vertex i + 1, and the last
                                // edge wraps back to vertex 0.
                                for (int i = 0, loopTo3 = sArray.Count - 1; i <= loopTo3; i++)
                                {
                                    int ptAIndex = ((Vertex)sArray[i]).vertexIndexInArray;
                                    int ptPostIndex = ((Vertex)sArray[(i + 1) % sArray.Count]).vertexIndexInArray;
                                    Vector3 ptAA = c.ar_VertexGeometryInfos[ptAIndex].vPos_XXX;
                                    Vector3 ptPostt = c.ar_VertexGeometryInfos[ptPostIndex].vPos_XXX;
                                    float eLength = (ptPostt - ptAA).Length();
                                    edgeLengths.Add(eLength);
                                }
                                cornerAngles = new ArrayList();
                                // The corner angle at a ring vertex is the angle between the
                                // vectors pointing to its previous and next ring neighbours.
                                for (int i = 0, loopTo4 = sArray.Count - 1; i <= loopTo4; i++)
                                {
                                    int ptPreIndex = ((Vertex)sArray[(sArray.Count + i - 1) % sArray.Count]).vertexIndexInArray;
                                    int ptAIndex = ((Vertex)sArray[i]).vertexIndexInArray;
                                    int ptPostIndex = ((Vertex)sArray[(i + 1) % sArray.Count]).vertexIndexInArray;
                                    Vector3 ptPre = c.ar_VertexGeometryInfos[ptPreIndex].vPos_XXX;
                                    Vector3 ptA = c.ar_VertexGeometryInfos[ptAIndex].vPos_XXX;
                                    Vector3 ptPost = c.ar_VertexGeometryInfos[ptPostIndex].vPos_XXX;
                                    cornerAngles.Add(My3DUtil.GetAngleBetweenTwoVectors(ptPre - ptA, ptPost - ptA));
                                }
                                // numSel holds, for each ring vertex, how many of all its incident
                                // edges in the component are selected, whether or not they lie on
                                // the ring.
                                int[] numSel = new int[sArray.Count];
                                for (int i = 0, loopTo5 = sArray.Count - 1; i <= loopTo5; i++)
                                {
                                    int vindex = ((Vertex)sArray[i]).vertexIndexInArray;
                                    int nsel = 0;
                                    for (int k = 0, loopTo6 = c.ar_VertexEdgeInfos[vindex].numEdges - 1; k <= loopTo6; k++)
                                    {
                                        int tmp;
                                        // The first eight incident edge indices are stored in the
                                        // fields edge0 to edge7, and any beyond those sit in
                                        // edgesExtended, so index k maps to edgesExtended[k - 8]
                                        // once k reaches 8.
                                        switch (k)
                                        {
                                            case 0:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge0;
                                                    break;
                                                }

                                            case 1:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge1;
                                                    break;
                                                }

                                            case 2:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge2;
                                                    break;
                                                }

                                            case 3:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge3;
                                                    break;
                                                }

                                            case 4:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge4;
                                                    break;
                                                }

                                            case 5:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge5;
                                                    break;
                                                }

                                            case 6:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge6;
                                                    break;
                                                }

                                            case 7:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edge7;
                                                    break;
                                                }

                                            default:
                                                {
                                                    tmp = c.ar_VertexEdgeInfos[vindex].edgesExtended[k - 8];
                                                    break;
                                                }
                                        }

                                        if (c.ar_Edges[tmp].selected)
                                            nsel += 1;
                                    }

                                    numSel[i] = nsel;
                                }

                                // The chosen edge is the shortest ring edge below 75 percent of
                                // the target weld length whose start or end vertex has exactly two
                                // selected edges. With a target of 0.3 the cutoff is 0.225, so an
                                // edge of 0.2 qualifies and one of 0.25 does not.
                                int indexOfMinEdge = -1;
                                float minEdgeLength = float.MaxValue;
                                for (int i = 0, loopTo7 = sArray.Count - 1; i <= loopTo7; i++)
                                {
                                    int numCurent = numSel[i];
                                    int numFollow = numSel[(i + 1) % sArray.Count];
                                    if (numCurent == 2 || numFollow == 2)
                                    {
                                        float length = (float)edgeLengths[i];
                                        if (length < minPctLength * desiredWeldLength && length < minEdgeLength)
                                        {
                                            minEdgeLength = length;
                                            indexOfMinEdge = i;
                                        }
                                    }
                                }

                                // When no edge qualifies, welding on this ring is finished.
                                if (indexOfMinEdge <= -1)
                                    break;
                                Vertex curVert = (Vertex)sArray[indexOfMinEdge];
                                Vertex follVert = (Vertex)sArray[(indexOfMinEdge + 1) % sArray.Count];
                                int curNumSel = numSel[indexOfMinEdge];
                                int follNumSel = numSel[(indexOfMinEdge + 1) % numSel.Length];
                                float aPrev = (float)edgeLengths[(edgeLengths.Count + indexOfMinEdge - 1) % edgeLengths.Count];
                                float aFoll = (float)edgeLengths[(indexOfMinEdge + 1) % edgeLengths.Count];
                                float cPrevAngle = (float)cornerAngles[indexOfMinEdge];
                                float cFollAngle = (float)cornerAngles[(indexOfMinEdge + 1) % cornerAngles.Count];
                                // cp is the world-space position for the merged vertex, made by
                                // transforming the kept vertex's stored position with the frame's
                                // combined matrix. A vertex whose selected-edge count is not 2
                                // keeps its place first. Otherwise, when the two corner angles
                                // differ by more than 30 degrees, the vertex with the smaller
                                // angle keeps its place. Otherwise the current vertex's place is
                                // kept when the edge before it is longer than the edge after the
                                // follower. For example, angles of 1.0 and 1.8 radians differ by
                                // about 46 degrees, so the current vertex's position is used.
                                ReferenceVector3 cp = null;
                                if (curNumSel != 2)
                                {
                                    cp = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[curVert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                }
                                else if (follNumSel != 2)
                                {
                                    cp = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[follVert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                }
                                else if (Math.Abs(cPrevAngle - cFollAngle) > Geometry.DegreeToRadian(30.0f))
                                {
                                    if (cPrevAngle < cFollAngle)
                                        cp = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[curVert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                    else
                                        cp = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[follVert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                }
                                else if (aPrev > aFoll)
                                {
                                    cp = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[curVert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                }
                                else
                                {
                                    cp = new ReferenceVector3(Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[follVert.vertexIndexInArray].vPos_XXX, c.frame.CombinedTransformationMatrix));
                                }


                                // A failed weld ends work on this ring without rebuilding its
                                // lists.
                                if (!ModelUtil.Weld2Vertices(curVert, follVert, false, false, false, true, false, cp))
                                {
                                    break;
                                }
                                // f records that the component changed, which later triggers the
                                // tidy-up and the true result.
                                f = true;
                                ArrayList newArray = new ArrayList();
                                ArrayList edgeLengths2 = new ArrayList();
                                ArrayList cornerAngles2 = new ArrayList();
                                // The shortened ring starts at the follower vertex and wraps
                                // around to the vertex before curVert, leaving curVert out, so it
                                // holds one vertex fewer. Lengths and angles are copied from the
                                // old lists, except the first entry (at the follower) and the last
                                // (at the vertex before curVert), which are recomputed from
                                // positions.
                                for (int i = 0, loopTo8 = sArray.Count - 2; i <= loopTo8; i++)
                                {
                                    int index2 = (i + indexOfMinEdge + 1) % sArray.Count;
                                    newArray.Add(sArray[index2]);
                                    float curLength = (float)edgeLengths[index2];
                                    if (i == 0)
                                    {
                                        Vertex v1temp = (Vertex)sArray[index2];
                                        Vertex v2temp = (Vertex)sArray[(index2 + 1) % sArray.Count];
                                        Vector3 difVector = c.ar_VertexGeometryInfos[v1temp.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[v2temp.vertexIndexInArray].vPos_XXX;
                                        curLength = difVector.Length();
                                    }
                                    else if (i == sArray.Count - 2)
                                    {
                                        Vertex v1temp = (Vertex)sArray[sArray.Count - 1];
                                        Vertex v2temp = (Vertex)sArray[(sArray.Count - 1 + 2) % sArray.Count];
                                        Vector3 difVector = c.ar_VertexGeometryInfos[v1temp.vertexIndexInArray].vPos_XXX - c.ar_VertexGeometryInfos[v2temp.vertexIndexInArray].vPos_XXX;
                                        curLength = difVector.Length();
                                    }

                                    edgeLengths2.Add(curLength);
                                    float cA = (float)cornerAngles[index2];
                                    if (i == 0)
                                    {
                                        Vertex vPre = (Vertex)sArray[(sArray.Count + index2 - 2) % sArray.Count];
                                        Vertex vA = (Vertex)sArray[index2];
                                        Vertex vPost = (Vertex)sArray[(index2 + 1) % sArray.Count];
                                        Vector3 ptPre = c.ar_VertexGeometryInfos[vPre.vertexIndexInArray].vPos_XXX;
                                        Vector3 ptA = c.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
                                        Vector3 ptPost = c.ar_VertexGeometryInfos[vPost.vertexIndexInArray].vPos_XXX;
                                        cA = My3DUtil.GetAngleBetweenTwoVectors(ptPre - ptA, ptPost - ptA);
                                    }
                                    else if (i == sArray.Count - 2)
                                    {
                                        Vertex vPre = (Vertex)sArray[(sArray.Count + index2 - 1) % sArray.Count];
                                        Vertex vA = (Vertex)sArray[index2];
                                        Vertex vPost = (Vertex)sArray[(index2 + 2) % sArray.Count];
                                        Vector3 ptPre = c.ar_VertexGeometryInfos[vPre.vertexIndexInArray].vPos_XXX;
                                        Vector3 ptA = c.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX;
                                        Vector3 ptPost = c.ar_VertexGeometryInfos[vPost.vertexIndexInArray].vPos_XXX;
                                        cA = My3DUtil.GetAngleBetweenTwoVectors(ptPre - ptA, ptPost - ptA);
                                    }

                                    cornerAngles2.Add(cA);
                                }

                                sArray = newArray;
                                edgeLengths = edgeLengths2;
                                cornerAngles = cornerAngles2;
                                // A ring with fewer than four vertices is not welded further,
                                // which matches the entry condition above.
                                if (sArray.Count < 4)
                                    break;
                            }
                        }

                        // An unchanged vertex count means this pass welded nothing, so the second
                        // pass is skipped.
                        if (orgCount == sArray.Count)
                            break;
                        // The ring's edges are looked up again in the welded mesh. For each
                        // consecutive vertex pair, every edge at vA that ends at vB is reselected
                        // and collected in ring order, giving the edge list for the next pass.
                        ArrayList eArray = new ArrayList();
                        for (int i = 0, loopTo9 = sArray.Count - 1; i <= loopTo9; i++)
                        {
                            Vertex vA = (Vertex)sArray[i];
                            Vertex vB = (Vertex)sArray[(i + 1) % sArray.Count];
                            BaseEdge[] arEdges = BaseVertex.GetEdgeArray(vA);
                            bool found = false;
                            foreach (Edge edg in arEdges)
                            {
                                if (ReferenceEquals(BaseEdge.GetVertA(edg), vB) || ReferenceEquals(BaseEdge.GetVertB(edg), vB))
                                {
                                    found = true;
                                    edg.selected = true;
                                    eArray.Add(edg);
                                }
                            }

                            // A consecutive pair with no connecting edge throws, which aborts the
                            // whole method after any welds already made.
                            if (!found)
                                throw new Exception();
                        }

                        l = eArray;
                    }
                }
            }

            // Subobject arrays are tidied once, after all rings are done, and only when f shows
            // that at least one weld succeeded.
            if (f)
            {
                c.TidyUpSubobjectArrays();
                return true;
            }

            return false;
        }
    }
}
