/*
 * Straightens chains of selected UV edges on one island, then moves the surrounding vertices so
 * faces keep their earlier proportions. The edges come either from an explicit list or, in vertex
 * mode, from the island boundary, whose four sharpest turns are locked as corners; the locked and
 * selected flags are saved first and put back before returning. GetSelectedEdgeLoops turns the
 * selection into ordered vertex chains, which are grouped into touching chunks, oriented end to
 * start and wrapped in SelectionLoop objects with an alternating U or V alignment and a segment
 * count. Over ten passes every SelectionLoop straightens with a rising coefficient, vertices in
 * selectionLoops_outer follow a distance-weighted blend of per-loop frame transforms, and two
 * rounds of edge-length relaxation pull them toward the previous pass's shape. The relaxation also
 * uses extra triangles built across the other diagonal of each interior edge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanlaNor;
using LanlaNor.AnimationDesign;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVIsland
        {
            /// <summary>
            /// Returns false if vertex mode finds no selected vertex of this island or no loop is
            /// found, and true once straightening has run. vertsIn and targetPositionsIn are
            /// parallel lists, and both may be null.
            /// </summary>
            private bool Straighten(ArrayList edgesIn, ArrayList vertsIn, ArrayList targetPositionsIn)
            {
                // These stay null when the current edge selection is used as is, and a null here
                // tells the final block that there are no flags to put back.
                bool[] oldSelection_vertices = null;
                bool[] oldSelection_edges = null;
                bool outsideSuccess = false;

                if (edgesIn != null)
                {
                    // Saves each vertex's locked flag and each edge's selected flag by index, so
                    // the restore at the end needs uvVertices and uvEdges to keep their count and
                    // order.
                    oldSelection_vertices = new bool[uvVertices.Count];
                    oldSelection_edges = new bool[uvEdges.Count];
                    for (int vi = 0; vi < uvVertices.Count; vi++)
                    {
                        oldSelection_vertices[vi] = ((UVVertex)uvVertices[vi]).locked;
                    }
                    for (int ei = 0; ei < uvEdges.Count; ei++)
                    {
                        oldSelection_edges[ei] = ((UVEdge)uvEdges[ei]).selected;
                    }
                    // Clears every lock and every edge selection, then selects only the passed
                    // edges, so GetSelectedEdgeLoops sees exactly edgesIn.
                    foreach (object o in uvVertices)
                    {
                        ((UVVertex)o).locked = false;
                    }
                    foreach (object o in uvEdges)
                    {
                        ((UVEdge)o).selected = false;
                    }
                    foreach (object o in edgesIn)
                    {
                        ((UVEdge)o).selected = true;
                    }
                }
                else if (uvUnwrapOp.uvUnwrapForm.objectMode != UVUnwrapForm.ObjectMode.edge)
                {
                    //if the user has not selected edges, try to select them from vertices.
                    oldSelection_vertices = new bool[uvVertices.Count];
                    // Same snapshot as in the explicit-edge branch, taken before the boundary
                    // selection and corner locks below overwrite the flags.
                    oldSelection_edges = new bool[uvEdges.Count];
                    for (int vi = 0; vi < uvVertices.Count; vi++)
                    {
                        oldSelection_vertices[vi] = ((UVVertex)uvVertices[vi]).locked;
                    }
                    for (int ei = 0; ei < uvEdges.Count; ei++)
                    {
                        oldSelection_edges[ei] = ((UVEdge)uvEdges[ei]).selected;
                    }
                    // generalFlag is used here as a scratch mark for the form's selected vertices,
                    // and it is reset again before relaxation.
                    foreach (object o in uvVertices)
                    {
                        ((UVVertex)o).generalFlag = false;
                    }
                    foreach (object o in uvUnwrapOp.uvUnwrapForm.selectedUVVerticesInternal)
                    {
                        ((UVVertex)o).generalFlag = true;
                    }
                    {
                        // Looks for any vertex of this island among the form's selection. If there
                        // is none, the method returns false before any locked or selected flag has
                        // changed, so nothing needs restoring.
                        bool anyLockedVerts = false;
                        foreach (object o in uvVertices)
                        {
                            if (((UVVertex)o).generalFlag)
                            {
                                anyLockedVerts = true;
                                break;
                            }
                        }
                        if (!anyLockedVerts)
                        {
                            return false;
                        }

                        //Start by selecting all edges on the boundary of the island.
                        //B (face[1]) = null is another way to say it's on the boundary.
                        for (int ei = 0; ei < uvEdges.Count; ei++)
                        {
                            // An edge counts as boundary when either adjacent face is missing, and
                            // the boundary edges become the selection the corner search and loop
                            // building work on.
                            UVEdge uve = (UVEdge)uvEdges[ei];
                            uve.selected = uve.faceA == null || uve.faceB == null;
                        }
                    }
                    {
                        // Keeps a running top four of boundary vertices ranked by the cosine
                        // between the directions to their two boundary neighbours. On a square
                        // island each corner scores 0 (a right angle) and each straight-side
                        // vertex scores -1, so the four corners win.
                        UVVertex bestCorner = null;
                        float mostCyclic = float.MinValue;
                        UVVertex secondCorner = null;
                        float secondCyclic = float.MinValue;
                        UVVertex thirdCorner = null;
                        float thirdCyclic = float.MinValue;
                        UVVertex fourthCorner = null;
                        float fourthCyclic = float.MinValue;
                        foreach (UVVertex uvv in uvVertices)
                        {
                            // Only selected (boundary) edges meeting at this vertex are counted,
                            // and a vertex is ranked only when there are exactly two of them,
                            // which skips interior vertices and places where the boundary
                            // branches.
                            ArrayList boundaryEdges = new ArrayList();
                            foreach (UVEdge uve in uvv.uvEdges)
                            {
                                if (uve.selected)
                                {
                                    boundaryEdges.Add(uve);
                                }
                            }
                            if (boundaryEdges.Count == 2)
                            {
                                UVEdge uve0 = (UVEdge)boundaryEdges[0];
                                UVEdge uve1 = (UVEdge)boundaryEdges[1];
                                // Picks the far endpoint of each boundary edge, meaning the
                                // neighbouring boundary vertex.
                                UVVertex uvv0 = (uve0.vertA != uvv) ? uve0.vertA : uve0.vertB;
                                UVVertex uvv1 = (uve1.vertA != uvv) ? uve1.vertA : uve1.vertB;

                                Vector2 uv0 = new Vector2(uvv0.vagu, uvv0.vagv);
                                Vector2 uv1 = new Vector2(uvv1.vagu, uvv1.vagv);
                                Vector2 uv = new Vector2(uvv.vagu, uvv.vagv);
                                // Unit directions from this vertex to its two neighbours, whose
                                // dot product is the cosine of the angle between them.
                                Vector2 normUV0 =
                                    My3DUtil.NormalizeVector2(
                                    uv0 - uv);
                                Vector2 normUV1 =
                                    My3DUtil.NormalizeVector2(
                                    uv1 - uv);
                                // A higher cosine means a sharper turn: two neighbours in nearly
                                // the same direction give about 1, and a straight run gives -1.
                                float cosAngle = Vector2.Dot(normUV0, normUV1);
                                // Inserting a new vertex at a rank shifts the lower ranks down one
                                // place and drops the old fourth. The comparisons are strict, so
                                // on a tie the vertex seen first keeps its rank.
                                if (cosAngle > mostCyclic)
                                {
                                    fourthCorner = thirdCorner;
                                    fourthCyclic = thirdCyclic;
                                    thirdCorner = secondCorner;
                                    thirdCyclic = secondCyclic;
                                    secondCorner = bestCorner;
                                    secondCyclic = mostCyclic;
                                    bestCorner = uvv;
                                    mostCyclic = cosAngle;
                                }
                                else if (cosAngle > secondCyclic)
                                {
                                    fourthCorner = thirdCorner;
                                    fourthCyclic = thirdCyclic;
                                    thirdCorner = secondCorner;
                                    thirdCyclic = secondCyclic;
                                    secondCorner = uvv;
                                    secondCyclic = cosAngle;
                                }
                                else if (cosAngle > thirdCyclic)
                                {
                                    fourthCorner = thirdCorner;
                                    fourthCyclic = thirdCyclic;
                                    thirdCorner = uvv;
                                    thirdCyclic = cosAngle;
                                }
                                else if (cosAngle > fourthCyclic)
                                {
                                    fourthCorner = uvv;
                                    fourthCyclic = cosAngle;
                                }
                            }

                            // This reset and relock runs after each vertex, so the flags left at
                            // the end lock the final top four. Fewer than four are locked if fewer
                            // boundary vertices have exactly two boundary edges.
                            foreach (object o in uvVertices)
                            {
                                ((UVVertex)o).locked = false;
                            }
                            if (bestCorner != null)
                            {
                                bestCorner.locked = true;
                            }
                            if (fourthCorner != null)
                            {
                                fourthCorner.locked = true;
                            }
                            if (secondCorner != null)
                            {
                                secondCorner.locked = true;
                            }
                            if (thirdCorner != null)
                            {
                                thirdCorner.locked = true;
                            }
                        }
                    }
                }

                bool success = false;
                ArrayList selectionLoops_outer;
                ArrayList selectionLoops_inner;
                // Both flags come from whether edgesIn was given. The result is a list of loops,
                // each an ArrayList of UVVertex in chain order, and selectionLoops_outer is a flat
                // list of UVVertex used for the transfer step further down.
                ArrayList selectionLoops = this.GetSelectedEdgeLoops(edgesIn == null, edgesIn != null, out selectionLoops_outer, out selectionLoops_inner);
                // With no loop the method goes straight to the restore and returns false.
                if (selectionLoops.Count > 0)
                {
                    bool isFourCornerIsland = false;

                    // The four-corner layout is only tried when exactly four loops came from the
                    // selection rather than from edgesIn.
                    if (selectionLoops.Count == 4 && edgesIn == null)
                    {
                        bool singleIsland = true;
                        for (int i = 0; i < selectionLoops.Count; i++)
                        {
                            ArrayList loop = (ArrayList)selectionLoops[i];
                            // Each loop must start and end on a locked vertex. In vertex mode
                            // these are the corners locked above, so every loop runs from corner
                            // to corner.
                            if (!((UVVertex)loop[0]).locked || !((UVVertex)loop[loop.Count - 1]).locked)
                            {
                                singleIsland = false;
                                break;
                            }

                        }
                        if (singleIsland)
                        {
                            //make sure the loops are consecutive.
                            ArrayList connectedLoops = new ArrayList();
                            // Walks the four loops end to start. For endpoints AB, BC, DC, DA it
                            // takes AB, then BC, reverses DC into CD and takes DA, whose end A
                            // equals firstVert, so the ring is closed.
                            bool completeLoop = false;
                            ArrayList firstLoop = (ArrayList)selectionLoops[0];
                            UVVertex firstVert = (UVVertex)firstLoop[0];
                            UVVertex lastVert = (UVVertex)firstLoop[firstLoop.Count - 1];
                            while (true)
                            {
                                connectedLoops.Add(firstLoop);
                                ArrayList nextLoop = null;
                                UVVertex nextEndVert = null;
                                foreach (ArrayList loop in selectionLoops)
                                {
                                    // ArrayList compares by reference here, so this skips the very
                                    // loop objects already in the chain.
                                    if (connectedLoops.Contains(loop))
                                    {
                                        continue;
                                    }
                                    UVVertex vertA2 = (UVVertex)loop[0];
                                    UVVertex vertB2 = (UVVertex)loop[loop.Count - 1];
                                    // A loop that starts at the current end is taken as it is; one
                                    // that ends there is reversed so that chained loops all run
                                    // the same way.
                                    if (vertA2 == lastVert)
                                    {
                                        nextLoop = loop;
                                        nextEndVert = vertB2;
                                        break;
                                    }
                                    else if (vertB2 == lastVert)
                                    {
                                        nextLoop = loop;
                                        nextEndVert = vertA2;
                                        //flip the loop for simplicity
                                        ArrayList flipper = new ArrayList();
                                        for (int i = 0; i < loop.Count; i++)
                                        {
                                            flipper.Add(loop[loop.Count - 1 - i]);
                                        }
                                        // The loop is reversed in place, so the list inside
                                        // selectionLoops changes direction too, and the later
                                        // steps see the new order.
                                        loop.Clear();
                                        foreach (UVVertex ff in flipper)
                                        {
                                            loop.Add(ff);
                                        }

                                        break;
                                    }
                                }
                                // The walk stops when no unused loop touches the current end. That
                                // is after the fourth loop if the ring closes, or earlier if it
                                // breaks.
                                if (nextLoop == null)
                                {
                                    break;
                                }
                                else
                                {
                                    firstLoop = nextLoop;
                                    lastVert = nextEndVert;
                                    // When three loops are already chained, the loop just found is
                                    // the fourth, and the ring closes only if its far end is the
                                    // very first vertex.
                                    if (connectedLoops.Count == 3)
                                    {
                                        if (lastVert == firstVert)
                                        {
                                            //This is the final loop.
                                            completeLoop = true;
                                        }
                                    }
                                }

                            }
                            // Only a closed ring of all four loops replaces selectionLoops with
                            // the chain order and turns on the opposite-side handling below.
                            // Otherwise the original list stays, apart from any loops reversed in
                            // place.
                            if (connectedLoops.Count == 4 && completeLoop)
                            {
                                selectionLoops = connectedLoops;
                                isFourCornerIsland = true;
                            }
                        }
                    }

                    ArrayList connectedLoops2 = new ArrayList();
                    // A single loop becomes one chunk holding just that loop.
                    if (selectionLoops.Count == 1)
                    {
                        ArrayList singleLoop = new ArrayList();
                        connectedLoops2.Add(singleLoop);
                        foreach (ArrayList sl in selectionLoops)
                        {
                            singleLoop.Add(sl);
                        }
                    }
                    else
                    {
                        // Splits the loops into chunks of loops that share endpoints. Each chunk
                        // grows only from the loop added last, so it forms a single path, and a
                        // loop touching only an earlier member starts a later chunk.
                        while (true)
                        {
                            if (selectionLoops.Count == 0)
                            {
                                break;
                            }
                            ArrayList connectedChunk = new ArrayList();
                            connectedLoops2.Add(connectedChunk);
                            {
                                // Every chunk starts from whatever loop is first in the remaining
                                // list, and that loop is always added, so each round removes at
                                // least one loop and the outer loop ends.
                                ArrayList loop = (ArrayList)selectionLoops[0];
                                while (loop != null)
                                {
                                    connectedChunk.Add(loop);
                                    ArrayList currentLoop = null;
                                    foreach (ArrayList loop2 in selectionLoops)
                                    {
                                        if (!connectedChunk.Contains(loop2))
                                        {
                                            // Two loops are linked when any endpoint of one equals
                                            // any endpoint of the other, compared by reference as
                                            // UVVertex objects.
                                            if (loop2[0] == loop[0] ||
                                                loop2[loop2.Count - 1] == loop[0] ||
                                                loop2[0] == loop[loop.Count - 1] ||
                                                loop2[loop2.Count - 1] == loop[loop.Count - 1])
                                            {
                                                currentLoop = loop2;
                                                break;
                                            }
                                        }
                                    }
                                    loop = currentLoop;
                                }
                            }
                            // Removing the chunk's loops empties selectionLoops as it goes. In the
                            // four-corner case this is the connectedLoops list itself.
                            foreach (ArrayList started in connectedChunk)
                            {
                                selectionLoops.Remove(started);
                            }
                        }
                    }

                    //correct the orders of the vertices so they head in one direction.
                    selectionLoops = new System.Collections.ArrayList();
                    // Within each chunk, every loop is made to start at an endpoint of the loop
                    // before it. For example, after A..B a loop C..B is reversed to B..C, while a
                    // loop that already starts at A or B is left alone.
                    foreach (ArrayList connectedChunk in connectedLoops2)
                    {
                        ArrayList startingLoop = (ArrayList)connectedChunk[0];
                        for (int i = 1; i < connectedChunk.Count; i++)
                        {
                            object chunkStart = startingLoop[0];
                            object chunkEnd = startingLoop[startingLoop.Count - 1];
                            ArrayList loop = (ArrayList)connectedChunk[i];
                            if (loop[0] != chunkStart && loop[0] != chunkEnd)
                            {
                                // Reversal happens only when the last vertex touches the previous
                                // loop, so a loop linked to it at neither end keeps its direction.
                                if (loop[loop.Count - 1] == chunkStart ||
                                    loop[loop.Count - 1] == chunkEnd)
                                {
                                    //if the loop should connect at the end but doesn't, flip it
                                    ArrayList flipped = new ArrayList();
                                    for (int j = 0; j < loop.Count; j++)
                                    {
                                        flipped.Add(loop[loop.Count - 1 - j]);
                                    }
                                    loop.Clear();
                                    foreach (object o in flipped)
                                    {
                                        loop.Add(o);
                                    }
                                }
                            }
                            startingLoop = loop;
                        }

                        // Flattens the chunks back into selectionLoops, in the same
                        // chunk-then-loop order that alignU is built in below.
                        foreach (ArrayList loop in connectedChunk)
                        {
                            selectionLoops.Add(loop);
                        }
                    }

                    // This is the total number of loops, not of segments. It matches alignU.Count
                    // and sizes the per-loop matrix arrays.
                    int numSegments = selectionLoops.Count;

                    ArrayList alignU = new ArrayList();
                    foreach (ArrayList loop in connectedLoops2)
                    {
                        // Here each loop variable is a chunk, that is a list of vertex lists, and
                        // the search finds the member whose end-to-end direction lies closest to
                        // an axis.
                        int bestEdgePoint = -1;
                        float bestCorrelation = 0f;
                        bool mainlyTheU = true;
                        for (int i = 0; i < loop.Count; i++)
                        {
                            ArrayList vertList = (ArrayList)loop[i];
                            UVVertex vertStart = (UVVertex)vertList[0];
                            UVVertex vertEnd = (UVVertex)vertList[vertList.Count - 1];
                            Vector2 vecStart = new Vector2(vertStart.vagu, vertStart.vagv);
                            Vector2 vecEnd = new Vector2(vertEnd.vagu, vertEnd.vagv);
                            // For a unit direction, max(|x|,|y|) runs from about 0.707 on a
                            // diagonal to 1 on an axis. For example (0.8, 0.6) scores 0.8 and
                            // counts as mainly U.
                            Vector2 difference = My3DUtil.NormalizeVector2(vecEnd - vecStart);
                            bool isMainlyTheUDimension = Math.Abs(difference.X) > Math.Abs(difference.Y);
                            float bestDirectionality =
                                Math.Max(Math.Abs(difference.X),
                                Math.Abs(difference.Y));
                            // A strict comparison against a starting value of 0 means the first
                            // loop wins ties. If no loop scores above zero, bestEdgePoint stays
                            // -1, and because i % 2 is never -1 every loop then gets !mainlyTheU,
                            // which is false.
                            if (bestCorrelation < bestDirectionality)
                            {
                                bestCorrelation = bestDirectionality;
                                bestEdgePoint = i;
                                mainlyTheU = isMainlyTheUDimension;
                            }
                        }

                        //start at the first, end with the last.
                        bool[] orientation = new bool[loop.Count];
                        for (int i = 0; i < loop.Count; i++)
                        {
                            // Axes alternate along the chunk, starting from the best-aligned loop.
                            // With four loops and best index 1 mainly along U, the flags are V, U,
                            // V, U, so the sides of a ring come out perpendicular.
                            orientation[i] = (i % 2 == bestEdgePoint % 2) ?
                                mainlyTheU :
                                !mainlyTheU;
                        }

                        //if the user has selected target points, make that a hash table lookup.
                        Hashtable targetLookup = null;
                        // The lookup is rebuilt the same way for each chunk. A later duplicate
                        // vertex in vertsIn overwrites an earlier one, and targetPositionsIn must
                        // have at least vertsIn.Count entries.
                        if (vertsIn != null)
                        {
                            targetLookup = new Hashtable();
                            for (int i = 0; i < vertsIn.Count; i++)
                            {
                                targetLookup[vertsIn[i]] = targetPositionsIn[i];
                            }
                        }

                        for (int i = 0; i < loop.Count; i++)
                        {
                            ArrayList selectionLoop = (ArrayList)loop[i];
                            // Each vertex chain is wrapped in a SelectionLoop together with this
                            // island and the target lookup, and its alignment is set right after
                            // construction.
                            SelectionLoop sl = new SelectionLoop(this, selectionLoop, targetLookup);
                            sl.alignU = orientation[i];
                            alignU.Add(sl);
                        }
                    }

                    // Loop lengths and vertex counts are summed over all chunks, so segment counts
                    // are shared out across the whole selection.
                    float totalLoopLengths = 0f;
                    int totalVerticesLocked = 0;
                    foreach (SelectionLoop sl in alignU)
                    {
                        totalLoopLengths += sl.length;
                        totalVerticesLocked += sl.verts.Length;
                    }
                    // The aim is ten segments per loop vertex in total, spread by length. For
                    // loops of length 3 and 1 with 5 and 3 vertices, there are 80 segments of
                    // 0.05, giving 60 and 20.
                    int numberDesiredSegments = 10 * totalVerticesLocked;
                    float segmentLength = totalLoopLengths / (float)numberDesiredSegments;
                    int[] numSegs = new int[alignU.Count];
                    for (int i = 0; i < alignU.Count; i++)
                    {
                        SelectionLoop sl = (SelectionLoop)alignU[i];
                        float weightComputation =
                            sl.length / (segmentLength);
                        // A zero total length makes segmentLength zero, so the weight becomes NaN
                        // or infinite and is set to 0, and the clamp below then gives the loop's
                        // vertex count.
                        if (float.IsNaN(weightComputation) || float.IsInfinity(weightComputation))
                        {
                            weightComputation = 0f;
                        }
                        // The rounded weight is clamped between the loop's vertex count and 100
                        // times that count, so 60 segments for a 5-vertex loop stays 60.
                        numSegs[i] = Math.Min(
                            1 * 100 * sl.verts.Length,
                            Math.Max(sl.verts.Length, (int)(weightComputation + 0.5f)));
                    }
                    if (isFourCornerIsland)
                    {
                        // Opposite sides of a four-corner ring get the same count, the integer
                        // mean of the pair. For example 60 and 41 both become 50.
                        numSegs[2] = numSegs[0] =
                            (numSegs[0] + numSegs[2]) / 2;
                        numSegs[3] = numSegs[1] =
                            (numSegs[1] + numSegs[3]) / 2;
                    }

                    // numSegs has to be set before BuildMatrixInfo, which runs once per loop after
                    // every count is final.
                    for (int i = 0; i < alignU.Count; i++)
                    {
                        ((SelectionLoop)alignU[i]).numSegs = numSegs[i];
                        ((SelectionLoop)alignU[i]).BuildMatrixInfo();
                    }

                    // Every vertex's uvFakeEdges list is emptied before the extra geometry is
                    // built.
                    foreach (UVVertex uvv in this.uvVertices)
                    {
                        uvv.uvFakeEdges.Clear();//just being safe
                    }

                    // These hold extra edges and triangles that exist only in local lists. This
                    // method never adds them to uvEdges or uvFaces, so the index-based restore
                    // still lines up.
                    ArrayList polygonFaces = new ArrayList();
                    ArrayList polygonEdges = new ArrayList();

                    foreach (UVEdge uve in uvEdges)
                    {
                        // Only interior edges that are not themselves polygon edges get extra
                        // geometry, because both adjacent faces are needed.
                        if (uve.faceA != null && uve.faceB != null && !uve.isPolygonEdge)
                        {
                            UVVertex topOppositeVertA;
                            // The opposite vertex is the first of the face's three vertices that
                            // is not an endpoint of the edge, with index 2 as the fallback, so
                            // faces are taken as triangles.
                            if (uve.faceA.vertices[0] != uve.vertA &&
                                uve.faceA.vertices[0] != uve.vertB)
                            {
                                topOppositeVertA = uve.faceA.vertices[0];
                            }
                            else if (uve.faceA.vertices[1] != uve.vertA &&
                                uve.faceA.vertices[1] != uve.vertB)
                            {
                                topOppositeVertA = uve.faceA.vertices[1];
                            }
                            else
                            {
                                topOppositeVertA = uve.faceA.vertices[2];
                            }

                            UVVertex topOppositeVertB;
                            if (uve.faceB.vertices[0] != uve.vertA &&
                                uve.faceB.vertices[0] != uve.vertB)
                            {
                                topOppositeVertB = uve.faceB.vertices[0];
                            }
                            else if (uve.faceB.vertices[1] != uve.vertA &&
                                uve.faceB.vertices[1] != uve.vertB)
                            {
                                topOppositeVertB = uve.faceB.vertices[1];
                            }
                            else
                            {
                                topOppositeVertB = uve.faceB.vertices[2];
                            }

                            // topEdge joins the two opposite vertices, which is the other diagonal
                            // of the quad formed by the two faces.
                            UVEdge topEdge = new UVEdge(
                                topOppositeVertA, topOppositeVertB, false, true);
                            polygonEdges.Add(topEdge);

                            //make two faces
                            for (int i = 0; i < 2; i++)
                            {
                                // One triangle is built per endpoint. For faces (A,B,C) and
                                // (B,A,D) sharing AB, with topEdge C-D, the results are (A,C,D)
                                // and (B,C,D).
                                UVVertex mainVert = (i == 0) ?
                                    uve.vertA : uve.vertB;
                                UVEdge edgeA = null;
                                UVEdge edgeB = null;

                                // From faceA this picks the edge other than uve that touches
                                // mainVert, testing indices 0 then 1, with 2 as the fallback. That
                                // edge joins mainVert to topOppositeVertA.
                                if (uve.faceA.edges[0] != uve)
                                {
                                    if (uve.faceA.edges[0].vertA == mainVert ||
                                        uve.faceA.edges[0].vertB == mainVert)
                                    {
                                        edgeA = uve.faceA.edges[0];
                                    }
                                    else if (uve.faceA.edges[1] != uve)
                                    {
                                        if (uve.faceA.edges[1].vertA == mainVert ||
                                            uve.faceA.edges[1].vertB == mainVert)
                                        {
                                            edgeA = uve.faceA.edges[1];
                                        }
                                        else
                                        {
                                            edgeA = uve.faceA.edges[2];
                                        }
                                    }
                                    else
                                    {
                                        edgeA = uve.faceA.edges[2];
                                    }
                                }
                                else
                                {
                                    if (uve.faceA.edges[1] != uve)
                                    {
                                        if (uve.faceA.edges[1].vertA == mainVert ||
                                            uve.faceA.edges[1].vertB == mainVert)
                                        {
                                            edgeA = uve.faceA.edges[1];
                                        }
                                        else
                                        {
                                            edgeA = uve.faceA.edges[2];
                                        }
                                    }
                                    else
                                    {
                                        edgeA = uve.faceA.edges[2];
                                    }
                                }

                                // The same choice in faceB gives the edge from mainVert to
                                // topOppositeVertB.
                                if (uve.faceB.edges[0] != uve)
                                {
                                    if (uve.faceB.edges[0].vertA == mainVert ||
                                        uve.faceB.edges[0].vertB == mainVert)
                                    {
                                        edgeB = uve.faceB.edges[0];
                                    }
                                    else if (uve.faceB.edges[1] != uve)
                                    {
                                        if (uve.faceB.edges[1].vertA == mainVert ||
                                            uve.faceB.edges[1].vertB == mainVert)
                                        {
                                            edgeB = uve.faceB.edges[1];
                                        }
                                        else
                                        {
                                            edgeB = uve.faceB.edges[2];
                                        }
                                    }
                                    else
                                    {
                                        edgeB = uve.faceB.edges[2];
                                    }
                                }
                                else
                                {
                                    if (uve.faceB.edges[1] != uve)
                                    {
                                        if (uve.faceB.edges[1].vertA == mainVert ||
                                            uve.faceB.edges[1].vertB == mainVert)
                                        {
                                            edgeB = uve.faceB.edges[1];
                                        }
                                        else
                                        {
                                            edgeB = uve.faceB.edges[2];
                                        }
                                    }
                                    else
                                    {
                                        edgeB = uve.faceB.edges[2];
                                    }
                                }

                                // The layout is vertices[0] = mainVert, with edges[0] = topEdge
                                // opposite it and edges[1] and edges[2] joining it to the two
                                // opposite vertices. The relaxation below reads these three edges.
                                UVFace face = new UVFace(null);
                                polygonFaces.Add(face);
                                face.vertices[0] = mainVert;
                                face.vertices[1] = topOppositeVertA;
                                face.vertices[2] = topOppositeVertB;
                                face.edges[0] = topEdge;
                                face.edges[1] = edgeA;
                                face.edges[2] = edgeB;
                            }
                        }
                    }

                    {
                        //store the original uv coordinates and lengths of the edges.
                        ArrayList allEdges = new System.Collections.ArrayList();
                        // Relaxation works on the real edges and faces together with the extra
                        // ones, so each real edge length is also held by the crossing diagonals.
                        foreach (object o in this.uvEdges)
                        {
                            allEdges.Add(o);
                        }
                        foreach (object o in polygonEdges)
                        {
                            allEdges.Add(o);
                        }
                        ArrayList allFaces = new System.Collections.ArrayList();
                        foreach (object o in this.uvFaces)
                        {
                            allFaces.Add(o);
                        }
                        foreach (object o in polygonFaces)
                        {
                            allFaces.Add(o);
                        }
                        // Reference positions for each vertex, handed to SelectionLoop.Straighten
                        // and to the nearest-frame match, and rebuilt at the end of each moving
                        // pass.
                        Hashtable originalCoordinates = new System.Collections.Hashtable();
                        foreach (UVVertex uvv in this.uvVertices)
                        {
                            originalCoordinates[uvv] = new Vector2(uvv.vagu, uvv.vagv);
                        }
                        // Reference length of every edge, real or extra. Every edge of every face
                        // has an entry, which the unboxing casts below rely on.
                        Hashtable originalEdgeLengths = new System.Collections.Hashtable();
                        foreach (UVEdge uve in allEdges)
                        {
                            originalEdgeLengths[uve] = (
                                    new Vector2(uve.vertA.vagu, uve.vertA.vagv) -
                                    new Vector2(uve.vertB.vagu, uve.vertB.vagv)).Length();
                        }
                        // The value stored per face is the sum of its three edge lengths, that is
                        // its perimeter.
                        Hashtable oldFaceSurfaceArea = new System.Collections.Hashtable();
                        foreach (UVFace uvf in allFaces)
                        {
                            float surfaceArea = 0f;
                            foreach (UVEdge uve in uvf.edges)
                            {
                                surfaceArea +=
                                    (
                                    new Vector2(uve.vertA.vagu, uve.vertA.vagv) -
                                    new Vector2(uve.vertB.vagu, uve.vertB.vagv)).Length();
                            }
                            oldFaceSurfaceArea[uvf] = surfaceArea;
                        }

                        // Maps each vertex to the list of push vectors gathered in one relaxation
                        // step. Keys are added only for vertices that some edge touches.
                        Hashtable allAdjustments = new System.Collections.Hashtable();

                        // For each outer vertex, and for each loop, this holds the index of the
                        // loop frame nearest to it. It is filled on pass 0 and reused on every
                        // later pass.
                        int[][] listedMeshCoordinates = new int[selectionLoops_outer.Count][];
                        SlimDX.Matrix[] matricesUV = new SlimDX.Matrix[numSegments];
                        SlimDX.Matrix[] matricesST = new SlimDX.Matrix[numSegments];

                        // Ten passes in total. Pass 0 only gathers frames and matches them, and
                        // passes 1 to 9 move vertices.
                        int count = 10;
                        for (int segment = 0; segment < count; segment++)
                        {
                            {

                                // The coefficient is (segment - 1) / 8, so it is -0.125 on pass 0,
                                // 0 on pass 1, 0.5 on pass 5 and 1 on the last pass.
                                float coefficient = (float)(segment - 1) / (float)(count - 2);

                                ArrayList preFullMatUV = new System.Collections.ArrayList();
                                ArrayList preFullMatST = new System.Collections.ArrayList();

                                SlimDX.Matrix[][] originalMatricesUV = new SlimDX.Matrix[numSegments][];
                                SlimDX.Matrix[][] originalMatricesST = new SlimDX.Matrix[numSegments][];

                                // Holds the loops already straightened in this pass, so loop i is
                                // handed loops 0 to i-1.
                                ArrayList allToBeStraight = new System.Collections.ArrayList();

                                for (int i = 0; i < numSegments; i++)
                                {
                                    SelectionLoop sl = (SelectionLoop)alignU[i];
                                    // Called for every loop on every pass, including pass 0, so
                                    // mats_Original, mats_Straighten and vPositions_straighten are
                                    // current before they are read.
                                    sl.Straighten(originalCoordinates, allToBeStraight,
                                        alignU, isFourCornerIsland, coefficient);
                                    allToBeStraight.Add(sl);

                                    originalMatricesUV[i] = sl.mats_Original;
                                    originalMatricesST[i] = sl.mats_Straighten;

                                    // On pass 0 the frames are recorded but no loop vertex is
                                    // moved.
                                    if (segment > 0)
                                    {
                                        SlimDX.Matrix[] stra = sl.mats_Original;
                                        for (int j = 0; j < stra.Length; j++)
                                        {
                                            SlimDX.Matrix mat = stra[j];
                                            preFullMatUV.Add(mat);
                                        }
                                        stra = sl.mats_Straighten;
                                        for (int j = 0; j < stra.Length; j++)
                                        {
                                            SlimDX.Matrix mat = stra[j];
                                            preFullMatST.Add(mat);
                                        }

                                        // Writes the straightened positions into the loop's
                                        // vertices, taking vPositions_straighten as parallel to
                                        // verts.
                                        for (int k = 0; k < sl.verts.Length; k++)
                                        {
                                            sl.verts[k].vagu =
                                                sl.vPositions_straighten[k].X;
                                            sl.verts[k].vagv =
                                                sl.vPositions_straighten[k].Y;
                                        }
                                    }
                                }

                                // Matching is done once, on pass 0, against the untouched
                                // reference coordinates.
                                for (int i = 0; i < selectionLoops_outer.Count; i++)
                                {
                                    UVVertex uvv = (UVVertex)selectionLoops_outer[i];
                                    if (segment == 0)
                                    {
                                        listedMeshCoordinates[i] = new System.Int32[alignU.Count];
                                        for (int j = 0; j < alignU.Count; j++)
                                        {
                                            SlimDX.Matrix[] matsUV = originalMatricesUV[j];
                                            SlimDX.Matrix[] matsST = originalMatricesST[j];
                                            //find our closest match
                                            int listedMeshCoordinate = -1;
                                            float bestDis = float.MaxValue;
                                            // M41 and M42 are the translation row of a SlimDX
                                            // matrix, so each frame is judged by its origin, and
                                            // the origin nearest the vertex wins.
                                            for (int k = 0; k < matsUV.Length; k++)
                                            {
                                                SlimDX.Matrix m = matsUV[k];
                                                Vector2 u = new Vector2(m.M41, m.M42);
                                                float dis = ((Vector2)originalCoordinates[uvv] - u).Length();
                                                if (bestDis > dis)
                                                {
                                                    bestDis = dis;
                                                    listedMeshCoordinate = k;
                                                }
                                            }

                                            listedMeshCoordinates[i][j] = listedMeshCoordinate;
                                        }
                                    }
                                }
                                // Moves each outer vertex by carrying it through every loop's
                                // change of frame and blending the results.
                                if (segment != 0)
                                {
                                    for (int i = 0; i < selectionLoops_outer.Count; i++)
                                    {
                                        UVVertex uvv = (UVVertex)selectionLoops_outer[i];
                                        int[] listedMeshCoordinate = listedMeshCoordinates[i];

                                        int k;
                                        // Uses the frame index matched on pass 0 but reads it from
                                        // this pass's matrices, so each vertex follows the same
                                        // spot on every loop as the loops straighten.
                                        for (k = 0; k < numSegments; k++)
                                        {
                                            int index = listedMeshCoordinate[k];
                                            matricesUV[k] = originalMatricesUV[k][index];
                                            matricesST[k] = originalMatricesST[k][index];

                                        }

                                        // The vertex's current position is what gets moved, so
                                        // changes from earlier passes carry forward.
                                        Vector2 v = new Vector2(uvv.vagu, uvv.vagv);
                                        Vector3 v3 = new Vector3(v.X, v.Y, 0f);
                                        Vector3 V = Vector3.Zero;

                                        ArrayList listVertices = new System.Collections.ArrayList();
                                        ArrayList listDistances = new System.Collections.ArrayList();

                                        //this code allows for faster mergers for closer locations through nonlinear weighting
                                        //for distance
                                        float farDistance = float.MaxValue;
                                        float closeDistance = 0f;
                                        for (k = 0; k < matricesUV.Length; k++)
                                        {
                                            SlimDX.Matrix UV = matricesUV[k];
                                            SlimDX.Matrix ST = matricesST[k];

                                            // SlimDX multiplies row vectors, so this takes the
                                            // point out of the original frame and into the
                                            // straightened one.
                                            SlimDX.Matrix uvToST = SlimDX.Matrix.Invert(UV) * ST;
                                            Vector3 moved = Vector3.TransformCoordinate(v3, uvToST);
                                            listVertices.Add(moved);
                                            // Distance from this loop's frame origin to the
                                            // vertex, used to weight that loop's proposed
                                            // position.
                                            float distance = ((Vector3)new Vector3(UV.M41, UV.M42, UV.M43) - v3).Length();
                                            listDistances.Add(distance);
                                            // After this scan farDistance holds the smallest
                                            // distance and closeDistance holds the largest.
                                            if (farDistance > distance)
                                            {
                                                farDistance = distance;
                                            }
                                            if (closeDistance < distance)
                                            {
                                                closeDistance = distance;
                                            }
                                        }
                                        float weightsSum = 0f;
                                        for (k = 0; k < matricesUV.Length; k++)
                                        {
                                            Vector3 moved = (Vector3)listVertices[k];
                                            float distance = (float)listDistances[k];

                                            // The nearest loop gets 1 and the farthest gets
                                            // min/max. Raising m to 1/m then sharpens the falloff,
                                            // so 0.5 becomes 0.25 and 0.25 becomes about 0.004.
                                            float modifier = 1f - ((distance - farDistance) / (closeDistance));
                                            modifier = (float)Math.Pow(
                                                (double)modifier, (double)(1f / modifier));
                                            V += modifier * moved;
                                            weightsSum += modifier;
                                        }
                                        // Weighted mean of the proposals. With distances 1 and 2
                                        // the weights are 1 and 0.25, so the nearer loop
                                        // contributes 80 percent.
                                        V /= weightsSum;
                                        uvv.vagu = V.X;
                                        uvv.vagv = V.Y;
                                    }

                                    //now use polygon edges to counteract stretching through 
                                    //at least one polygon edge
                                    {
                                        // Only vertices in selectionLoops_outer carry generalFlag,
                                        // so only they move in the two relaxation rounds. All
                                        // other vertices still produce pushes but stay where they
                                        // are.
                                        foreach (object o in uvVertices)
                                        {
                                            ((UVVertex)o).generalFlag = false;
                                        }
                                        foreach (object o in selectionLoops_outer)
                                        {
                                            ((UVVertex)o).generalFlag = true;
                                        }

                                        // Round one uses only the polygon edges, in ten small
                                        // steps that restore their reference lengths.
                                        for (int adjustments = 0; adjustments < 10; adjustments++)
                                        {
                                            // Clearing the lists keeps the keys, so entries made
                                            // on earlier passes are reused.
                                            foreach (UVVertex uvv in allAdjustments.Keys)
                                            {
                                                ((ArrayList)allAdjustments[uvv]).Clear();
                                            }
                                            // Recomputes every edge's current length and its unit
                                            // direction from vertA to vertB before any push is
                                            // measured.
                                            foreach (UVEdge uve in allEdges)
                                            {
                                                Vector2 differenceBetween =
                                                    (
                                                    new Vector2(uve.vertB.vagu, uve.vertB.vagv) -
                                                    new Vector2(uve.vertA.vagu, uve.vertA.vagv));
                                                uve.lengthUV = differenceBetween.Length();
                                                uve.uvDir =
                                                    My3DUtil.NormalizeVector2(differenceBetween);
                                            }
                                            foreach (UVEdge uve in allEdges)
                                            {
                                                if (uve.isPolygonEdge)
                                                {
                                                    // A positive difference means the edge is too short,
                                                    // so vertA is pushed back along the edge and vertB
                                                    // forward, moving them apart. For example, a
                                                    // reference length of 2 against a current 1.5 along
                                                    // (1,0) gives pushes of -0.5 and +0.5.
                                                    float difference =
                                                        (float)originalEdgeLengths[uve] -
                                                        uve.lengthUV;
                                                    if (allAdjustments[uve.vertA] == null)
                                                    {
                                                        allAdjustments[uve.vertA] =
                                                            new System.Collections.ArrayList();
                                                    }
                                                    ((ArrayList)allAdjustments[uve.vertA]).Add(
                                                        -difference * uve.uvDir);
                                                    if (allAdjustments[uve.vertB] == null)
                                                    {
                                                        allAdjustments[uve.vertB] =
                                                            new System.Collections.ArrayList();
                                                    }
                                                    ((ArrayList)allAdjustments[uve.vertB]).Add(
                                                        +difference * uve.uvDir);
                                                }
                                            }
                                            foreach (UVVertex uvv in allAdjustments.Keys)
                                            {
                                                if (uvv.generalFlag)
                                                {
                                                    ArrayList adjusments = ((ArrayList)allAdjustments[uvv]);
                                                    Vector2 sum = Vector2.Zero;
                                                    foreach (Vector2 v in adjusments)
                                                    {
                                                        sum += v;
                                                    }
                                                    // Each flagged vertex moves a tenth of its mean
                                                    // push, so in that example an edge pushed only at
                                                    // its two ends grows from 1.5 to 1.6 per step.
                                                    sum /= (float)Math.Max(1, adjusments.Count);
                                                    sum *= 0.1f;
                                                    uvv.vagu += sum.X;
                                                    uvv.vagv += sum.Y;
                                                }
                                            }
                                        }

                                        outsideSuccess = false;
                                        float[] oldLengths = new float[3];
                                        float[] newLengths = new float[3];
                                        ArrayList insaneFaces = new ArrayList();

                                        // Round two runs over every real and extra triangle,
                                        // pushing each edge toward the proportions it had in the
                                        // reference.
                                        for (int adjustments = 0; adjustments < 10; adjustments++)
                                        {
                                            foreach (UVVertex uvv in allAdjustments.Keys)
                                            {
                                                ((ArrayList)allAdjustments[uvv]).Clear();
                                            }
                                            foreach (UVEdge uve in allEdges)
                                            {
                                                uve.uvDir =
                                                    My3DUtil.NormalizeVector2(
                                                    new Vector2(uve.vertB.vagu, uve.vertB.vagv) -
                                                    new Vector2(uve.vertA.vagu, uve.vertA.vagv));
                                            }
                                            foreach (UVFace uvf in allFaces)
                                            {
                                                UVEdge edgeA = uvf.edges[0];
                                                UVEdge edgeB = uvf.edges[1];
                                                UVEdge edgeC = uvf.edges[2];

                                                oldLengths[0] = (float)originalEdgeLengths[edgeA];
                                                oldLengths[1] = (float)originalEdgeLengths[edgeB];
                                                oldLengths[2] = (float)originalEdgeLengths[edgeC];

                                                // Only the ratios of the reference lengths matter,
                                                // because the target below is scaled to the
                                                // triangle's current perimeter.
                                                float oldSum =
                                                    oldLengths[0] + oldLengths[1] + oldLengths[2];

                                                newLengths[0] =
                                                    (
                                                    new Vector2(edgeA.vertB.vagu, edgeA.vertB.vagv) -
                                                    new Vector2(edgeA.vertA.vagu, edgeA.vertA.vagv)).Length();
                                                newLengths[1] =
                                                    (
                                                    new Vector2(edgeB.vertB.vagu, edgeB.vertB.vagv) -
                                                    new Vector2(edgeB.vertA.vagu, edgeB.vertA.vagv)).Length();
                                                newLengths[2] =
                                                    (
                                                    new Vector2(edgeC.vertB.vagu, edgeC.vertB.vagv) -
                                                    new Vector2(edgeC.vertA.vagu, edgeC.vertA.vagv)).Length();

                                                float newSum = newLengths[0] + newLengths[1] + newLengths[2];

                                                //we need to give a new target length for an edge
                                                for (int i = 0; i < 3; i++)
                                                {
                                                    UVEdge uvEdge = uvf.edges[i];
                                                    // The target keeps the current perimeter but
                                                    // restores the reference ratios. Reference lengths
                                                    // 3,4,5 against current 3,3,6 give targets 3,4,5, so
                                                    // the differences are 0, +1 and -1.
                                                    float unchangedLength =
                                                        (newSum * oldLengths[i]) /
                                                        oldSum;

                                                    // A reference perimeter of zero, or a runaway value,
                                                    // falls back to the current length, which gives that
                                                    // edge no push.
                                                    if (float.IsNaN(unchangedLength) ||
                                                        float.IsInfinity(unchangedLength) ||
                                                        unchangedLength > 10000000f)
                                                    {
                                                        unchangedLength = newLengths[i];
                                                    }

                                                    // Uses the same sign rule as round one: a positive
                                                    // difference spreads the edge's endpoints apart.
                                                    float difference =
                                                        unchangedLength - newLengths[i];

                                                    if (allAdjustments[uvEdge.vertA] == null)
                                                    {
                                                        allAdjustments[uvEdge.vertA] =
                                                            new System.Collections.ArrayList();
                                                    }
                                                    ((ArrayList)allAdjustments[uvEdge.vertA]).Add(
                                                        -difference * uvEdge.uvDir);
                                                    if (allAdjustments[uvEdge.vertB] == null)
                                                    {
                                                        allAdjustments[uvEdge.vertB] =
                                                            new System.Collections.ArrayList();
                                                    }
                                                    ((ArrayList)allAdjustments[uvEdge.vertB]).Add(
                                                        +difference * uvEdge.uvDir);
                                                }
                                                if (outsideSuccess)
                                                {
                                                    break;
                                                }
                                            }
                                            if (outsideSuccess)
                                            {
                                                break;
                                            }
                                            // Unlike round one, the pushes are summed rather than
                                            // averaged before the 0.1 step, so a vertex shared by
                                            // many triangles takes a larger step.
                                            foreach (UVVertex uvv in allAdjustments.Keys)
                                            {
                                                if (uvv.generalFlag)
                                                {
                                                    ArrayList adjusments = ((ArrayList)allAdjustments[uvv]);
                                                    Vector2 sum = Vector2.Zero;
                                                    foreach (Vector2 v in adjusments)
                                                    {
                                                        sum += v;
                                                    }
                                                    sum *= 0.1f;
                                                    uvv.vagu += sum.X;
                                                    uvv.vagv += sum.Y;
                                                }
                                            }
                                        }
                                        if (outsideSuccess)
                                        {
                                            break;
                                        }

                                        // Makes this pass's result the reference for the next
                                        // pass, both for loop straightening and for the length
                                        // targets in relaxation.
                                        foreach (UVVertex uvv in this.uvVertices)
                                        {
                                            originalCoordinates[uvv] = new Vector2(uvv.vagu, uvv.vagv);
                                        }
                                        foreach (UVEdge uve in allEdges)
                                        {
                                            float length =
                                                    (
                                                    new Vector2(uve.vertA.vagu, uve.vertA.vagv) -
                                                    new Vector2(uve.vertB.vagu, uve.vertB.vagv)).Length();
                                            originalEdgeLengths[uve] = length;
                                        }
                                    }
                                }
                            }
                        }
                        // Set once the passes finish, whatever distance the vertices actually
                        // moved.
                        success = true;
                    }
                }

                // Flags are put back only when they were saved, meaning the explicit-edge and
                // vertex-mode cases. In edge mode without edgesIn this method left them as it
                // found them.
                if (oldSelection_vertices != null)
                {
                    for (int vi = 0; vi < uvVertices.Count; vi++)
                    {
                        ((UVVertex)uvVertices[vi]).locked = oldSelection_vertices[vi];
                    }
                    for (int ei = 0; ei < uvEdges.Count; ei++)
                    {
                        ((UVEdge)uvEdges[ei]).selected = oldSelection_edges[ei];
                    }
                }
                // False here means no loops were found, and true means straightening ran.
                return success;
            }
        }
    }
}
