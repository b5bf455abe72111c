/*
 * Fills a gap along the open border of a mesh component with a grid of new quads, built from a
 * chain of selected edges. The method first keeps only border edges and may close a short open run
 * with an existing edge. Enclosed three- or four-edge holes go to Fill43EdgeHole; everything else
 * is ordered into one open chain and split at corner vertices into two or three sides. Interior
 * vertex positions come from cubic curves that run from vertices beyond the border through the
 * border vertices, and the quads are then built row by row, softened, optionally projected onto a
 * retopology reference and rebuilt for symmetry. The generalFlag fields of edges, polygons and
 * vertices are used as scratch marks, the undo manager's temporary key is opened before geometry
 * changes and confirmed, unconfirmed or recovered on the later exits, and lastFilledPolygon
 * carries a polygon hash from one call to the next.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using SlimDX;
using LanlaNor;
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Returns true when the gap was filled. The edges list passed in is edited in place before
        /// the parameter is reassigned to the ordered chain: edges with polygons on both sides are
        /// removed and a closing edge may be appended. isOneVertexSelection makes every interior
        /// chain vertex a corner and enables picking a follow-up vertex to highlight or select.
        /// isOneHighilightedVertex chooses highlight over selection for that vertex, iniVert is
        /// preferred among its candidates, and createKey controls whether an undo key is recorded.
        /// </summary>
        private bool FillOpenEdgeGap(Component component, ArrayList edges, 
            bool isOneVertexSelection, bool isOneHighilightedVertex, Vertex iniVert, 
            bool createKey)
        {
            // Edges with a polygon on both sides are interior and cannot border a gap. They are
            // gathered first and removed in a second pass, because an ArrayList may not be
            // modified while a foreach enumerates it.
            ArrayList innerEdges = new ArrayList();
            foreach (Edge edge in edges)
            {
                if (edge.GetPolyA() != null && edge.GetPolyB() != null)
                {
                    innerEdges.Add(edge);
                }
            }
            foreach (Edge edge in innerEdges)
            {
                edges.Remove(edge);
            }
            // With fewer than two border edges there is nothing to bridge. No undo key or
            // smooth-group record exists yet, so this early return needs no cleanup.
            if (edges.Count < 2)
            {
                return false;
            }
            bool positiveSide;
            // Two or three edges forming an open run are completed with an existing edge that
            // already joins the run's two ends. For example, three border edges plus that edge
            // become a four-edge loop that the hole branch below can take.
            if (edges.Count == 2 || edges.Count == 3)
            {
                ArrayList linedEdges;
                ArrayList linedVertices;
                bool isEnclosed;
                // LineUpEdges orders the edges into linedEdges and linedVertices and reports
                // whether they close on themselves; only a successful, open lineup is extended.
                if (Edge.LineUpEdges(edges, out linedEdges, out linedVertices, out isEnclosed) && isEnclosed == false)
                {
                    Vertex firstVertex = (Vertex)linedVertices[0];
                    Vertex lastVertex = (Vertex)linedVertices[linedVertices.Count - 1];
                    if (firstVertex != lastVertex)
                    {
                        // The first edge in the first vertex's edge list that touches the last
                        // vertex is appended. If no such edge exists, the list is left unchanged
                        // and the count stays at two or three.
                        foreach (Edge edge in firstVertex.GetEdgeArray())
                        {
                            if (edge.GetVertA() == lastVertex || edge.GetVertB() == lastVertex)
                            {
                                edges.Add(edge);
                                break;
                            }
                        }
                    }
                }
            }
            // positiveSide defaults to true and only changes when symmetry is active on this
            // component. It is later passed to RebuildSymmetrySide and used as the side tag for
            // new non-center vertices.
            positiveSide = true;
            if (this.IsSymmetryFlagOn && component.symmetryAxis > -1)
            {
                ArrayList positiveEdges = new ArrayList();
                ArrayList negativeEdges = new ArrayList();
                ArrayList centerEdges = new ArrayList();
                foreach (Edge edge in edges)
                {
                    if (Edge.IsSymmetricalNegative(edge) == true)
                    {
                        negativeEdges.Add(edge);
                    }
                    else if (Edge.IsSymmetricalPositive(edge) == true)
                    {
                        positiveEdges.Add(edge);
                    }
                    else
                    {
                        centerEdges.Add(edge);
                    }
                }
                // This is a majority vote between negative-side and positive-side edges. Center
                // edges are not counted, and a tie (for example two negative and two positive)
                // keeps the positive side.
                if (negativeEdges.Count > positiveEdges.Count)
                {
                    positiveSide = false;
                }
                else
                {
                    positiveSide = true;
                }
            }
            // A three- or four-edge set that lines up into a closed loop using every edge is
            // filled by Fill43EdgeHole, and its result is returned directly. An open three-edge
            // run, or a lineup that leaves edges out, falls through to the chain logic below.
            if (edges.Count == 4 || edges.Count == 3)
            {
                ArrayList holeEdges = new ArrayList();
                ArrayList holeVertices = new ArrayList();
                bool holeEnclosed = false;
                Edge.LineUpEdges(edges, out holeEdges, out holeVertices, out holeEnclosed);
                // Comparing the counts rejects a lineup that closed on a subset of the edges and
                // left others out.
                if (holeEnclosed == true && holeEdges.Count == edges.Count)
                {
                    return Fill43EdgeHole(component, holeEdges, holeVertices, positiveSide, createKey);
                }
            }
            Edge startEdge = null;
            Vertex startVertex = null;
            // Every edge's flag is cleared and then set only on the border edges. This turns
            // generalFlag into a quick membership test for the chain-end search that follows.
            foreach (Edge edge in component.ar_Edges)
            {
                if (edge != null)
                {
                    edge.generalFlag = false;
                }
            }
            foreach (Edge edge in edges)
            {
                edge.generalFlag = true;
            }
            // A chain end is an edge endpoint with no other flagged edge. For edges e0 (v0–v1) and
            // e1 (v1–v2), v0 has only e0 flagged, so the walk starts from e0 at v0. The first end
            // found in list order is used.
            foreach (Edge edge in edges)
            {
                for (int side = 0; side < 2; side++)
                {
                    Vertex vertex;
                    if (side == 0)
                    {
                        vertex = (Vertex)edge.GetVertA();
                    }
                    else
                    {
                        vertex = (Vertex)edge.GetVertB();
                    }
                    // The test ignores the edge itself, so an endpoint shared by two border edges
                    // is not an end.
                    bool isChainEnd = true;
                    foreach (Edge otherEdge in vertex.GetEdgeArray())
                    {
                        if (otherEdge != edge && otherEdge.generalFlag == true)
                        {
                            isChainEnd = false;
                            break;
                        }
                    }
                    if (isChainEnd == true)
                    {
                        startEdge = edge;
                        startVertex = vertex;
                        break;
                    }
                }
                if (startEdge != null)
                {
                    break;
                }
            }
            // No end means every endpoint touches two flagged edges, as in a closed loop, which
            // this path does not fill.
            if (startEdge == null)
            {
                return false;
            }
            // chainVertices[i] is the vertex at which chainEdges[i] is entered, so vertices and
            // edges stay index-aligned during the walk.
            ArrayList chainEdges = new ArrayList();
            ArrayList chainVertices = new ArrayList();
            Edge currentEdge = startEdge;
            Vertex currentVertex = startVertex;
            bool isClosedLoop = false;
            while (true)
            {
                chainEdges.Add(currentEdge);
                chainVertices.Add(currentVertex);
                Edge nextEdge = null;
                Vertex nextVertex;
                // The walk moves to the end of the current edge that is not the vertex it came
                // from.
                if (currentEdge.GetVertA() != currentVertex)
                {
                    nextVertex = (Vertex)currentEdge.GetVertA();
                }
                else
                {
                    nextVertex = (Vertex)currentEdge.GetVertB();
                }
                // Only the first other border edge at that vertex is followed. Where border edges
                // branch, the unvisited ones stay out of the chain and the count check below
                // rejects the input.
                foreach (Edge candidateEdge in nextVertex.GetEdgeArray())
                {
                    if (candidateEdge != currentEdge)
                    {
                        if (edges.Contains(candidateEdge))
                        {
                            nextEdge = candidateEdge;
                            break;
                        }
                    }
                }
                if (nextEdge == null)
                {
                    break;
                }
                // Reaching an edge already walked means the path runs into a loop. Clearing
                // chainEdges makes the count check below fail.
                if (chainEdges.Contains(nextEdge))
                {
                    chainEdges.Clear();
                    isClosedLoop = true;
                    break;
                }
                currentEdge = nextEdge;
                currentVertex = nextVertex;
            }
            // For an open chain, the far end of the last edge is appended, so there is one more
            // vertex than edges; for example, five edges give six vertices.
            if (isClosedLoop == false)
            {
                if (currentEdge.GetVertA() != currentVertex)
                {
                    chainVertices.Add(currentEdge.GetVertA());
                }
                else
                {
                    chainVertices.Add(currentEdge.GetVertB());
                }
            }
            // The walk must have covered every border edge in one path of at least two edges.
            if (chainEdges.Count < 2 || chainEdges.Count != edges.Count)
            {
                return false;
            }
            // From here, edges is the ordered chain, so edges[index] is the edge leaving
            // chainVertices[index]. The caller's list is no longer touched.
            edges = chainEdges;
            ArrayList vertexGroups = new ArrayList();
            ArrayList edgeGroups = new ArrayList();
            ArrayList currentVertexGroup = new ArrayList();
            ArrayList currentEdgeGroup = new ArrayList();
            ArrayList cornerVertices = new ArrayList();
            // This loop splits the chain into sides at corner vertices. An interior vertex is a
            // corner when it does not have exactly three edges, or for every interior vertex when
            // isOneVertexSelection is set. The two chain ends are never corners, and corners go to
            // cornerVertices rather than into a vertex group.
            for (int index = 0; index < chainVertices.Count; index++)
            {
                Vertex vertex = (Vertex)chainVertices[index];
                BaseEdge[] vertexEdges = vertex.GetEdgeArray();
                if ((vertexEdges.Length != 3 || isOneVertexSelection) && index != 0 && index != chainVertices.Count - 1)
                {
                    // A corner with only two edges belongs to a single polygon. The first polygon
                    // from its smooth groups is used to compare the direction toward the polygon's
                    // centroid with the directions toward the corner's two neighbours.
                    if (vertexEdges.Length == 2)
                    {
                        Edge edgeA = (Edge)vertexEdges[0];
                        Edge edgeB = (Edge)vertexEdges[1];
                        Polygon polygon = (Polygon)vertex.GetAllPolysFromSmoothGroups()[0];
                        Vector3 polygonCenter = Vector3.Zero;
                        BaseVertex[] polygonVertices = polygon.GetVertexArray();
                        foreach (Vertex polygonVertex in polygonVertices)
                        {
                            polygonCenter += polygonVertex.component.ar_VertexGeometryInfos[polygonVertex.vertexIndexInArray].vPos_XXX;
                        }
                        // This divides the summed positions by the vertex count. For example, a
                        // quad at (0,0), (2,0), (2,2), (0,2) has its centroid at (1,1).
                        polygonCenter *= 1.0f / polygonVertices.Length;
                        Vector3 toCenter = polygonCenter - vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                        BaseVertex edgeAVertA = edgeA.GetVertA();
                        BaseVertex edgeAVertB = edgeA.GetVertB();
                        BaseVertex edgeBVertA = edgeB.GetVertA();
                        BaseVertex edgeBVertB = edgeB.GetVertB();
                        Vector3 directionA;
                        if (edgeAVertA != vertex)
                        {
                            directionA = edgeAVertA.component.ar_VertexGeometryInfos[edgeAVertA.vertexIndexInArray].vPos_XXX -
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                        }
                        else
                        {
                            directionA = (edgeAVertB.component.ar_VertexGeometryInfos[edgeAVertB.vertexIndexInArray].vPos_XXX -
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                        }
                        Vector3 directionB;
                        if (edgeBVertA != vertex)
                        {
                            directionB = edgeBVertA.component.ar_VertexGeometryInfos[edgeBVertA.vertexIndexInArray].vPos_XXX -
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                        }
                        else
                        {
                            directionB = edgeBVertB.component.ar_VertexGeometryInfos[edgeBVertB.vertexIndexInArray].vPos_XXX -
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX;
                        }
                        // A non-negative dot product means a neighbour lies in the half-space
                        // facing the centroid. Either neighbour doing so makes the whole fill fail
                        // before any undo key exists.
                        if (Vector3.Dot(toCenter, directionA) >= 0)
                        {
                            return false;
                        }
                        if (Vector3.Dot(toCenter, directionB) >= 0)
                        {
                            return false;
                        }
                    }
                    // At a corner the current group is closed and a new one is opened whose edge
                    // list already starts with the edge leaving the corner. A group between two
                    // corners therefore holds one more edge than vertices, while the first and
                    // last groups hold equal counts. For example, v0–v6 with corners v2 and v4
                    // give vertex groups {v0,v1}, {v3}, {v5,v6} and edge groups {e0,e1}, {e2,e3},
                    // {e4,e5}.
                    vertexGroups.Add(currentVertexGroup);
                    edgeGroups.Add(currentEdgeGroup);
                    cornerVertices.Add(vertex);
                    currentVertexGroup = new ArrayList();
                    currentEdgeGroup = new ArrayList();
                    currentEdgeGroup.Add(edges[index]);
                }
                else
                {
                    currentVertexGroup.Add(vertex);
                    // The last vertex has no outgoing edge, so it adds only itself and then closes
                    // the final group.
                    if (index != chainVertices.Count - 1)
                    {
                        currentEdgeGroup.Add(edges[index]);
                    }
                    if (index == chainVertices.Count - 1)
                    {
                        vertexGroups.Add(currentVertexGroup);
                        edgeGroups.Add(currentEdgeGroup);
                    }
                }
            }
            // Only chains split by one corner into two sides, or by two corners into three sides,
            // are handled.
            if (cornerVertices.Count < 1 || cornerVertices.Count > 2 || vertexGroups.Count != cornerVertices.Count + 1)
            {
                return false;
            }
            // With two corners, the two outer sides supply the grid rows from opposite ends, so
            // they must have equal vertex counts; in the example above both have two.
            if (cornerVertices.Count == 2)
            {
                if (((ArrayList)vertexGroups[0]).Count != ((ArrayList)vertexGroups[2]).Count)
                {
                    return false;
                }
            }
            // The undo manager and smooth-group helpers take nested lists per character and per
            // component; here each level holds a single entry for this component.
            ArrayList characterHolders = new ArrayList();
            characterHolders.Add(component.characterHolder);
            ArrayList componentList = new ArrayList();
            componentList.Add(component);
            ArrayList componentLists = new ArrayList();
            componentLists.Add(componentList);
            foreach (Polygon polygon in component.ar_Polys)
            {
                if (polygon != null)
                {
                    polygon.generalFlag = false;
                }
            }
            // Every polygon touching a chain vertex is flagged. Those polygons, or all polygons
            // when symmetry is active, are recorded by the undo key as affected.
            foreach (Edge edge in edges)
            {
                for (int side = 0; side < 2; side++)
                {
                    Vertex vertex;
                    if (side == 0)
                    {
                        vertex = (Vertex)edge.GetVertA();
                    }
                    else
                    {
                        vertex = (Vertex)edge.GetVertB();
                    }
                    foreach (Edge vertexEdge in vertex.GetEdgeArray())
                    {
                        if (vertexEdge.GetPolyA() != null)
                        {
                            vertexEdge.GetPolyA().generalFlag = true;
                        }
                        if (vertexEdge.GetPolyB() != null)
                        {
                            vertexEdge.GetPolyB().generalFlag = true;
                        }
                    }
                }
            }
            ArrayList affectedPolygons = new ArrayList();
            foreach (Polygon polygon in component.ar_Polys)
            {
                if (polygon != null)
                {
                    if (polygon.generalFlag == true || this.IsSymmetryFlagOn == true && component.symmetryAxis > -1)
                    {
                        affectedPolygons.Add(polygon);
                    }
                }
            }
            ArrayList polygonLists = new ArrayList();
            polygonLists.Add(affectedPolygons);
            ArrayList polygonListsPerCharacter = new ArrayList();
            polygonListsPerCharacter.Add(polygonLists);
            // The temporary key is opened before any geometry changes. The failure paths below
            // call UnconfirmTemperaryKey, the success path confirms it, and an exception recovers
            // from it. With symmetry on, the key's flags suppress clearing of vertex symmetry
            // info.
            if (createKey == true)
            {
                UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();
                if (this.IsSymmetryFlagOn == true)
                {
                    undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
                }
                this.undoRedoManager.CreateTemperaryPolygonCreateKey("Fill jagged border edge", characterHolders, componentLists, polygonListsPerCharacter, undoRedoFlags);
            }
            foreach (ArrayList characterComponents in componentLists)
            {
                // Smooth-group information is recorded before geometry changes and applied after
                // UpdateMesh. The record is dropped again through ClearVertexSmoothGroupInfoRecord
                // on the way out.
                BaseComponent.RecordVertexSmoothGroupInfoRecord(characterComponents);
            }
            // When normals were edited before this operation, the chain vertices' records are
            // marked as modified, so their smooth groups are treated as changed when the record is
            // applied.
            if (component.normalsModifiedBeforeOperation == true)
            {
                foreach (Edge edge in edges)
                {
                    {
                        BaseVertex edgeVertex = edge.GetVertA();
                        if (edgeVertex.vertexSmoothGroupInfoRecord != null)
                        {
                            edgeVertex.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                        }
                    }
                    {
                        BaseVertex edgeVertex = edge.GetVertB();
                        if (edgeVertex.vertexSmoothGroupInfoRecord != null)
                        {
                            edgeVertex.vertexSmoothGroupInfoRecord.smoothGroupModified = true;
                        }
                    }
                }
            }
            // These tables hold symmetry tags for new vertices. symmetryNoneTable and
            // symmetryCenterTable mark center vertices, and symmetrySideTable holds positiveSide
            // for side vertices. They are filled only while symmetry is active.
            Hashtable symmetryNoneTable = new Hashtable();
            Hashtable symmetryCenterTable = new Hashtable();
            Hashtable symmetrySideTable = new Hashtable();
            Vertex[][] quadGrid = null;
            ArrayList newVertices = new ArrayList();
            // Three-side case. The two outer sides give the grid rows, and the middle side between
            // the corners gives the columns.
            if (cornerVertices.Count == 2)
            {
                ArrayList firstSideVertices = (ArrayList)vertexGroups[0];
                ArrayList middleVertices = (ArrayList)vertexGroups[1];
                ArrayList lastSideVertices = (ArrayList)vertexGroups[2];
                ArrayList firstSideEdges = (ArrayList)edgeGroups[0];
                ArrayList middleEdges = (ArrayList)edgeGroups[1];
                ArrayList lastSideEdges = (ArrayList)edgeGroups[2];
                ArrayList firstSideOuterVertices = new ArrayList();
                // For each first-side vertex, the outer vertex is the far end of another edge at
                // that vertex which shares a polygon with the vertex's chain edge, that is, the
                // neighbour across the existing polygon. If several edges qualify, the last one in
                // the edge array wins.
                for (int w = 0; w < firstSideVertices.Count; w++)
                {
                    Vertex vertex = (Vertex)firstSideVertices[w];
                    Edge borderEdge = (Edge)firstSideEdges[w];
                    Vertex outerVertex = null;
                    foreach (Edge vertexEdge in vertex.GetEdgeArray())
                    {
                        if (vertexEdge != borderEdge)
                        {
                            if (vertexEdge.GetPolyA() != null && (vertexEdge.GetPolyA() == borderEdge.GetPolyA() || vertexEdge.GetPolyA() == borderEdge.GetPolyB()) ||
                                vertexEdge.GetPolyB() != null && (vertexEdge.GetPolyB() == borderEdge.GetPolyA() || vertexEdge.GetPolyB() == borderEdge.GetPolyB()))
                            {
                                outerVertex = vertexEdge.GetVertA() != vertex ? (Vertex)vertexEdge.GetVertA() : (Vertex)vertexEdge.GetVertB();
                            }
                        }
                    }
                    // Without an outer vertex no curve can be built, so the record is cleared, the
                    // temporary key is unconfirmed and the fill is abandoned.
                    if (outerVertex == null)
                    {
                        foreach (ArrayList characterComponents in componentLists)
                        {
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                        }
                        if (createKey == true)
                        {
                            this.undoRedoManager.UnconfirmTemperaryKey();
                        }
                        return false;
                    }
                    firstSideOuterVertices.Add(outerVertex);
                }
                ArrayList lastSideOuterVertices = new ArrayList();
                // The same outer-vertex search is repeated for the last side, whose chain edges
                // precede their vertices rather than follow them.
                for (int w = 0; w < lastSideVertices.Count; w++)
                {
                    Vertex vertex = (Vertex)lastSideVertices[w];
                    Edge borderEdge = (Edge)lastSideEdges[w];
                    Vertex outerVertex = null;
                    foreach (Edge vertexEdge in vertex.GetEdgeArray())
                    {
                        if (vertexEdge != borderEdge)
                        {
                            if (vertexEdge.GetPolyA() != null && (vertexEdge.GetPolyA() == borderEdge.GetPolyA() || vertexEdge.GetPolyA() == borderEdge.GetPolyB()) ||
                                vertexEdge.GetPolyB() != null && (vertexEdge.GetPolyB() == borderEdge.GetPolyA() || vertexEdge.GetPolyB() == borderEdge.GetPolyB()))
                            {
                                outerVertex = vertexEdge.GetVertA() != vertex ? (Vertex)vertexEdge.GetVertA() : (Vertex)vertexEdge.GetVertB();
                            }
                        }
                    }
                    if (outerVertex == null)
                    {
                        foreach (ArrayList characterComponents in componentLists)
                        {
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                        }
                        if (createKey == true)
                        {
                            this.undoRedoManager.UnconfirmTemperaryKey();
                        }
                        return false;
                    }
                    lastSideOuterVertices.Add(outerVertex);
                }
                // Each row gets one cubic curve through four points: the outer start, first-side
                // vertex w, the facing last-side vertex and that vertex's outer neighbour.
                Curve[] crossCurves = new Curve[firstSideVertices.Count];
                for (int w = 0; w < firstSideVertices.Count; w++)
                {
                    Vertex outerStartVertex;
                    Vertex startSideVertex;
                    Vertex endSideVertex;
                    Vertex outerEndVertex;
                    outerStartVertex = (Vertex)firstSideOuterVertices[w];
                    startSideVertex = ((Vertex)firstSideVertices[w]);
                    // The last side is indexed in reverse because the chain moves toward the
                    // corners along the first side and away from them along the last. With sides
                    // {v0,v1} and {v5,v6}, row 0 pairs v0 with v6 and row 1 pairs v1 with v5.
                    endSideVertex = ((Vertex)lastSideVertices[lastSideVertices.Count - 1 - w]);
                    outerEndVertex = ((Vertex)lastSideOuterVertices[lastSideVertices.Count - 1 - w]);
                    Curve crossCurve = new Curve();
                    crossCurves[w] = crossCurve;
                    crossCurve.isEnclosed = false;
                    crossCurve.points = new ArrayList();
                    Vector3 outerStartPosition = outerStartVertex.component.ar_VertexGeometryInfos[outerStartVertex.vertexIndexInArray].vPos_XXX;
                    Vector3 startPosition = startSideVertex.component.ar_VertexGeometryInfos[startSideVertex.vertexIndexInArray].vPos_XXX;
                    Vector3 endPosition = endSideVertex.component.ar_VertexGeometryInfos[endSideVertex.vertexIndexInArray].vPos_XXX;
                    Vector3 outerEndPosition = outerEndVertex.component.ar_VertexGeometryInfos[outerEndVertex.vertexIndexInArray].vPos_XXX;
                    crossCurve.points.Add(new CubicPoint(outerStartPosition));
                    crossCurve.points.Add(new CubicPoint(startPosition));
                    crossCurve.points.Add(new CubicPoint(endPosition));
                    crossCurve.points.Add(new CubicPoint(outerEndPosition));
                    // span is the straight gap between this row's two border vertices. Its length
                    // scales both tangents, so wider gaps get proportionally longer tangents.
                    Vector3 span = endPosition - startPosition;
                    Vector3 spanDirection = My3DUtil.NormalizeVector3(span);
                    Vector3 reverseSpanDirection = -spanDirection;
                    Vector3 startDirection = My3DUtil.NormalizeVector3(startPosition - outerStartPosition);
                    Vector3 endDirection = My3DUtil.NormalizeVector3(endPosition - outerEndPosition);
                    float pi = (float)Math.PI;
                    float halfPi = (float)Math.PI * 0.5f;
                    // The tangent scale is a piecewise-linear function of the angle between the
                    // gap direction and the direction the border arrives from: 0 at angle 0, 2.1
                    // at π/2 and 5.0 at π.
                    float minTangentScale = 0.0f;
                    float midTangentScale = 2.1f;
                    float maxTangentScale = 5.0f;
                    float startAngle = My3DUtil.GetAngleBetweenTwoVectors(spanDirection, startDirection);
                    float startScale;
                    // Below π/2 the scale blends from the minimum to the middle value. For
                    // example, an angle of π/4 gives 0.5·0 + 0.5·2.1 = 1.05.
                    if (startAngle < halfPi)
                    {
                        startScale = (halfPi - startAngle) / halfPi * minTangentScale +
                            startAngle / halfPi * midTangentScale;
                    }
                    else
                    {
                        // The first weight simplifies to (π − angle)/(π/2). For example, an angle
                        // of 3π/4 gives 0.5·2.1 + 0.5·5.0 = 3.55, and an angle of π gives 5.0.
                        startScale = (pi - halfPi - (startAngle - halfPi)) / halfPi * midTangentScale +
                            (startAngle - halfPi) / halfPi * maxTangentScale;
                    }
                    // The end angle is measured against the reversed span, so both ends use the
                    // same convention relative to the gap.
                    float endAngle = My3DUtil.GetAngleBetweenTwoVectors(reverseSpanDirection, endDirection);
                    float endScale;
                    if (endAngle < halfPi)
                    {
                        endScale = (halfPi - endAngle) / halfPi * minTangentScale +
                            endAngle / halfPi * midTangentScale;
                    }
                    else
                    {
                        endScale = (pi - halfPi - (endAngle - halfPi)) / halfPi * midTangentScale +
                            (endAngle - halfPi) / halfPi * maxTangentScale;
                    }
                    // startDirection points from the outer start into the start vertex.
                    // endDirection points from the outer end into the end vertex, so negating it
                    // makes the end tangent point onward toward the outer end, along the direction
                    // of travel.
                    Vector3 startTangent = startScale * startDirection * span.Length();
                    Vector3 endTangent = -endScale * endDirection * span.Length();
                    CubicPoint startPoint = (CubicPoint)crossCurve.points[1];
                    CubicPoint endPoint = (CubicPoint)crossCurve.points[2];
                    // Each inner point gets the same vector for its in and out tangents, so the
                    // curve passes smoothly through the border vertices.
                    endPoint.outTangent = endTangent;
                    endPoint.inTangent = endTangent;
                    startPoint.outTangent = startTangent;
                    startPoint.inTangent = startTangent;
                    // Segments and their lengths must be set up before Curve.GetPoint is used, and
                    // segLengths and TotalLength are read below.
                    crossCurve.SetupSegments(false);
                    crossCurve.ComputeSegmentLength(false);
                }
                Vertex[][] innerVertices = null;
                // middleRatios[w] is the normalized arc length along the middle side, from the
                // first corner to middle vertex w. The middle edge list has one more entry than
                // there are vertices, so the guard skips storing the last sum while still adding
                // it to the total. For example, edge lengths 1 and 3 around one middle vertex give
                // middleRatios = [0.25].
                float[] middleRatios = new float[middleVertices.Count];
                if (middleVertices.Count > 0)
                {
                    float middleLength = 0.0f;
                    for (int w = 0; w < middleEdges.Count; w++)
                    {
                        Edge middleEdge = (Edge)middleEdges[w];
                        BaseVertex middleVertA = middleEdge.GetVertA();
                        BaseVertex middleVertB = middleEdge.GetVertB();
                        Vector3 edgeVector = middleVertA.component.ar_VertexGeometryInfos[middleVertA.vertexIndexInArray].vPos_XXX
                            - middleVertB.component.ar_VertexGeometryInfos[middleVertB.vertexIndexInArray].vPos_XXX;
                        middleLength += edgeVector.Length();
                        if (w < middleRatios.Length)
                        {
                            middleRatios[w] = middleLength;
                        }
                    }
                    for (int w = 0; w < middleRatios.Length; w++)
                    {
                        middleRatios[w] = middleRatios[w] / middleLength;
                        // A zero total length divides to NaN or infinity, which is replaced by 0.
                        if (float.IsInfinity(middleRatios[w]) || float.IsNaN(middleRatios[w]))
                        {
                            middleRatios[w] = 0.0f;
                        }
                    }
                    Vector3 curvePoint = Vector3.Zero;
                    Vector3 curveTangent = Vector3.Zero;
                    Vector3 curveNormal = Vector3.Zero;
                    int curveSegment = 0;
                    // innerVertices[w][x] is the new vertex at row w, column x. It is first placed
                    // on row w's cross curve and later moved onto column x's middle curve.
                    innerVertices = new Vertex[firstSideVertices.Count][];
                    for (int w = 0; w < innerVertices.Length; w++)
                    {
                        innerVertices[w] = new Vertex[middleVertices.Count];
                        Curve crossCurve = crossCurves[w];
                        for (int x = 0; x < middleVertices.Count; x++)
                        {
                            float curveParameter = 0.0f;
                            // The curve parameter is interpolated between segLengths[0] and
                            // segLengths[1], each divided by TotalLength. For example, values 2
                            // and 6 over a total of 10 give 0.2 and 0.6, and a middle ratio of
                            // 0.25 yields 0.3.
                            float startParameter = crossCurve.segLengths[0] / crossCurve.TotalLength;
                            float endParameter = crossCurve.segLengths[1] / crossCurve.TotalLength;
                            if (float.IsNaN(startParameter) || float.IsInfinity(startParameter))
                            {
                                startParameter = 0.0f;
                            }
                            if (float.IsNaN(endParameter) || float.IsInfinity(endParameter))
                            {
                                endParameter = 0.0f;
                            }
                            curveParameter = startParameter + middleRatios[x] *
                                (endParameter - startParameter);
                            if (float.IsInfinity(curveParameter) || float.IsNaN(curveParameter))
                            {
                                if (createKey == true)
                                {
                                    this.undoRedoManager.UnconfirmTemperaryKey();
                                }
                                return false;
                            }
                            // GetPoint also returns the tangent, normal and segment index, but
                            // only the point is used.
                            Curve.GetPoint(crossCurve, curveParameter, out curvePoint, out curveTangent, out curveNormal, out curveSegment);
                            if (float.IsInfinity(curvePoint.X) || float.IsNaN(curvePoint.X) ||
                                float.IsInfinity(curvePoint.Y) || float.IsNaN(curvePoint.Y) ||
                                float.IsInfinity(curvePoint.Z) || float.IsNaN(curvePoint.Z))
                            {
                                foreach (ArrayList characterComponents in componentLists)
                                {
                                    BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                                }
                                if (createKey == true)
                                {
                                    this.undoRedoManager.UnconfirmTemperaryKey();
                                }
                                return false;
                            }
                            // AddISOVertexIntoArray registers the vertex with the component at the
                            // curve point. newVertices collects every created vertex for the
                            // normal update and retopology projection later on.
                            Vertex newVertex = new Vertex(component);
                            component.AddISOVertexIntoArray(newVertex, curvePoint);
                            newVertices.Add(newVertex);
                            innerVertices[w][x] = newVertex;
                            // A new vertex becomes a center vertex when its row's first-side
                            // vertex or its column's middle vertex is marked as center. Other new
                            // vertices get no table entry in this branch.
                            if (this.IsSymmetryFlagOn && component.symmetryAxis > -1)
                            {
                                if ((component.ar_VertexSymmetryInfos[((Vertex)firstSideVertices[w]).vertexIndexInArray].symmetryNone == false &&
                                    component.ar_VertexSymmetryInfos[((Vertex)firstSideVertices[w]).vertexIndexInArray].symmetryCenter == true) ||
                                    (component.ar_VertexSymmetryInfos[((Vertex)middleVertices[x]).vertexIndexInArray].symmetryNone == false &&
                                    component.ar_VertexSymmetryInfos[((Vertex)middleVertices[x]).vertexIndexInArray].symmetryCenter == true))
                                {
                                    symmetryNoneTable[newVertex] = false;
                                    symmetryCenterTable[newVertex] = true;
                                }
                            }
                        }
                    }
                }
                // Second pass, in the column direction. Each middle vertex gets a curve from its
                // outer neighbour through itself to an estimated far point, and the inner vertices
                // are moved onto these curves.
                if (firstSideVertices.Count > 0)
                {
                    ArrayList middleOuterVertices = new ArrayList();
                    for (int w = 0; w < middleVertices.Count; w++)
                    {
                        Vertex middleVertex = (Vertex)middleVertices[w];
                        Edge borderEdge = (Edge)middleEdges[w];
                        Vertex outerVertex = null;
                        foreach (Edge vertexEdge in middleVertex.GetEdgeArray())
                        {
                            if (vertexEdge != borderEdge)
                            {
                                if (vertexEdge.GetPolyA() != null && (vertexEdge.GetPolyA() == borderEdge.GetPolyA() || vertexEdge.GetPolyA() == borderEdge.GetPolyB()) ||
                                    vertexEdge.GetPolyB() != null && (vertexEdge.GetPolyB() == borderEdge.GetPolyA() || vertexEdge.GetPolyB() == borderEdge.GetPolyB()))
                                {
                                    outerVertex = vertexEdge.GetVertA() != middleVertex ? (Vertex)vertexEdge.GetVertA() : (Vertex)vertexEdge.GetVertB();
                                }
                            }
                        }
                        if (outerVertex == null)
                        {
                            foreach (ArrayList characterComponents in componentLists)
                            {
                                BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                            }
                            if (createKey == true)
                            {
                                this.undoRedoManager.UnconfirmTemperaryKey();
                            }
                            return false;
                        }
                        middleOuterVertices.Add(outerVertex);
                    }
                    // The far point for a middle vertex is estimated by translating it by a
                    // corner-to-side-end offset. The start estimate uses the offset from the first
                    // corner to first-side vertex 0; the end estimate uses the offset from the
                    // second corner to the last vertex of the last side.
                    ArrayList startShiftedPositions = new ArrayList();
                    for (int w = 0; w < middleVertices.Count; w++)
                    {
                        Vertex middleVertex = (Vertex)middleVertices[w];
                        Vertex firstSideStart = (Vertex)firstSideVertices[0];
                        Vertex firstCorner = (Vertex)cornerVertices[0];
                        Vector3 shift =
                            firstSideStart.GetVertexPosition_General() -
                            firstCorner.GetVertexPosition_General();
                        startShiftedPositions.Add(middleVertex.GetVertexPosition_General() + shift);
                    }
                    ArrayList endShiftedPositions = new ArrayList();
                    for (int w = 0; w < middleVertices.Count; w++)
                    {
                        Vertex middleVertex = (Vertex)middleVertices[w];
                        Vertex lastSideEnd = (Vertex)lastSideVertices[lastSideVertices.Count - 1];
                        Vertex secondCorner = (Vertex)cornerVertices[1];
                        Vector3 shift =
                            lastSideEnd.GetVertexPosition_General() -
                            secondCorner.GetVertexPosition_General();
                        endShiftedPositions.Add(middleVertex.GetVertexPosition_General() + shift);
                    }
                    // The two estimates are blended by the vertex's ratio along the middle side.
                    // For example, a ratio of 0.25 takes 75% of the start estimate and 25% of the
                    // end estimate.
                    ArrayList blendedEndPositions = new ArrayList();
                    for (int w = 0; w < middleVertices.Count; w++)
                    {
                        blendedEndPositions.Add((Vector3)startShiftedPositions[w] +
                            middleRatios[w] * ((Vector3)endShiftedPositions[w] - (Vector3)startShiftedPositions[w]));
                    }
                    // These are three-point curves whose tangents come from
                    // CalculateTangentsFromAllPointsOnePass. That call sits after SetupSegments
                    // and before the lengths are computed.
                    Curve[] middleCurves = new Curve[middleVertices.Count];
                    for (int w = 0; w < middleVertices.Count; w++)
                    {
                        Vertex outerVertex = (Vertex)middleOuterVertices[w];
                        Vertex middleVertex = (Vertex)middleVertices[w];
                        Curve middleCurve = new Curve();
                        middleCurves[w] = middleCurve;
                        middleCurve.isEnclosed = false;
                        middleCurve.points = new ArrayList();
                        middleCurve.points.Add(new CubicPoint(outerVertex.GetVertexPosition_General()));
                        middleCurve.points.Add(new CubicPoint(middleVertex.GetVertexPosition_General()));
                        middleCurve.points.Add(new CubicPoint((Vector3)blendedEndPositions[w]));
                        middleCurve.SetupSegments(false);
                        CurveCharacter.CalculateTangentsFromAllPointsOnePass(middleCurve);
                        middleCurve.ComputeSegmentLength(false);
                    }
                    // The sum runs from the last edge backward, so firstSideRatios[w] is the arc
                    // length from vertex w to the first corner over the side's length. For
                    // example, edges of length 1 (v0–v1) and 3 (v1–corner) give [1.0, 0.75].
                    float[] firstSideRatios = new float[firstSideVertices.Count];
                    float firstSideLength = 0.0f;
                    for (int w = firstSideEdges.Count - 1; w > -1; w--)
                    {
                        Edge sideEdge = (Edge)firstSideEdges[w];
                        BaseVertex sideVertA = sideEdge.GetVertA();
                        BaseVertex sideVertB = sideEdge.GetVertB();
                        Vector3 edgeVector = sideVertA.GetVertexPosition_General() - sideVertB.GetVertexPosition_General();
                        firstSideLength += edgeVector.Length();
                        firstSideRatios[w] = firstSideLength;
                    }
                    for (int w = 0; w < firstSideRatios.Length; w++)
                    {
                        firstSideRatios[w] = firstSideRatios[w] / firstSideLength;
                        if (float.IsInfinity(firstSideRatios[w]) || float.IsNaN(firstSideRatios[w]))
                        {
                            firstSideRatios[w] = 0.0f;
                        }
                    }
                    // The sum runs forward because each last-side edge precedes its vertex, so
                    // lastSideRatios[w] is the arc length from the second corner to vertex w over
                    // the side's length.
                    float[] lastSideRatios = new float[firstSideVertices.Count];
                    float lastSideLength = 0.0f;
                    for (int w = 0; w < lastSideEdges.Count; w++)
                    {
                        Edge sideEdge = (Edge)lastSideEdges[w];
                        BaseVertex sideVertA = sideEdge.GetVertA();
                        BaseVertex sideVertB = sideEdge.GetVertB();
                        Vector3 edgeVector = sideVertA.GetVertexPosition_General() - sideVertB.GetVertexPosition_General();
                        lastSideLength += edgeVector.Length();
                        lastSideRatios[w] = lastSideLength;
                    }
                    for (int w = 0; w < lastSideRatios.Length; w++)
                    {
                        lastSideRatios[w] = lastSideRatios[w] / lastSideLength;
                        if (float.IsInfinity(lastSideRatios[w]) || float.IsNaN(lastSideRatios[w]))
                        {
                            lastSideRatios[w] = 0.0f;
                        }
                    }
                    // innerVertices is null when there are no middle vertices, and then no inner
                    // positions need adjusting.
                    if (innerVertices != null)
                    {
                        Vector3 curvePoint = Vector3.Zero;
                        Vector3 curveTangent = Vector3.Zero;
                        Vector3 curveNormal = Vector3.Zero;
                        int curveSegment = 0;
                        for (int w = 0; w < innerVertices.Length; w++)
                        {
                            for (int x = 0; x < middleVertices.Count; x++)
                            {
                                Curve middleCurve = middleCurves[x];
                                float curveParameter = 0.0f;
                                float startParameter = middleCurve.segLengths[0] / middleCurve.TotalLength;
                                float endParameter = middleCurve.segLengths[1] / middleCurve.TotalLength;
                                if (float.IsNaN(startParameter) || float.IsInfinity(startParameter))
                                {
                                    startParameter = 0.0f;
                                }
                                if (float.IsNaN(endParameter) || float.IsInfinity(endParameter))
                                {
                                    endParameter = 0.0f;
                                }
                                // The side ratio blends the two facing side vertices' distances
                                // from their corners across the middle. For example, a first-side
                                // ratio of 0.5, a facing last-side ratio of 0.7 and a middle ratio
                                // of 0.25 give 0.55, which then selects the point on column x's
                                // middle curve.
                                float sideRatio = (firstSideRatios[w] +
                                    middleRatios[x] * (lastSideRatios[lastSideVertices.Count - 1 - w] - firstSideRatios[w]));
                                curveParameter = startParameter + sideRatio * (endParameter - startParameter);
                                if (float.IsInfinity(curveParameter) || float.IsNaN(curveParameter))
                                {
                                    foreach (ArrayList characterComponents in componentLists)
                                    {
                                        BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                                    }
                                    if (createKey == true)
                                    {
                                        this.undoRedoManager.UnconfirmTemperaryKey();
                                    }
                                    return false;
                                }
                                Curve.GetPoint(middleCurve, curveParameter, out curvePoint, out curveTangent, out curveNormal, out curveSegment);
                                if (float.IsInfinity(curvePoint.X) || float.IsNaN(curvePoint.X) ||
                                    float.IsInfinity(curvePoint.Y) || float.IsNaN(curvePoint.Y) ||
                                    float.IsInfinity(curvePoint.Z) || float.IsNaN(curvePoint.Z))
                                {
                                    curvePoint = Vector3.Zero;
                                }
                                // This overwrites the position taken from the cross curve, so the
                                // final inner positions come from the middle curves. A non-finite
                                // point was replaced by the origin just above.
                                innerVertices[w][x].refVPos.v = curvePoint;
                            }
                        }
                    }
                }
                // The grid has one row per first-side vertex plus a closing row made of the
                // corners and middle vertices. Each row runs from its first-side vertex through
                // the inner vertices to the facing last-side vertex. Without middle vertices every
                // row has two columns, giving one quad per pair of rows.
                quadGrid = new Vertex[firstSideVertices.Count + 1][];
                for (int row = 0; row < quadGrid.Length; row++)
                {
                    if (row < quadGrid.Length - 1)
                    {
                        if (innerVertices != null)
                        {
                            quadGrid[row] = new Vertex[2 + middleVertices.Count];
                            quadGrid[row][0] = (Vertex)firstSideVertices[row];
                            quadGrid[row][quadGrid[row].Length - 1] = (Vertex)lastSideVertices[lastSideVertices.Count - 1 - row];
                            for (int column = 0; column < middleVertices.Count; column++)
                            {
                                quadGrid[row][column + 1] = innerVertices[row][column];
                            }
                        }
                        else
                        {
                            quadGrid[row] = new Vertex[2];
                            quadGrid[row][0] = (Vertex)firstSideVertices[row];
                            quadGrid[row][1] = (Vertex)lastSideVertices[lastSideVertices.Count - 1 - row];
                        }
                    }
                    else if (innerVertices != null)
                    {
                        quadGrid[row] = new Vertex[2 + middleVertices.Count];
                        quadGrid[row][0] = (Vertex)cornerVertices[0];
                        quadGrid[row][quadGrid[row].Length - 1] = (Vertex)cornerVertices[1];
                        for (int column = 0; column < middleVertices.Count; column++)
                        {
                            quadGrid[row][column + 1] = (Vertex)middleVertices[column];
                        }
                    }
                    else
                    {
                        quadGrid[row] = new Vertex[2];
                        quadGrid[row][0] = (Vertex)cornerVertices[0];
                        quadGrid[row][1] = (Vertex)cornerVertices[1];
                    }
                }
            }
            else if (cornerVertices.Count == 1)
            {
                // Two-side case around a single corner. First-side vertices give the rows,
                // second-side vertices give the columns, and one curve family per side positions
                // the filled vertices.
                ArrayList firstVertices = (ArrayList)vertexGroups[0];
                ArrayList secondVertices = (ArrayList)vertexGroups[1];
                ArrayList firstEdges = (ArrayList)edgeGroups[0];
                ArrayList secondEdges = (ArrayList)edgeGroups[1];
                // The outer-vertex search is the same as in the three-side case, and a missing
                // outer vertex abandons the fill with the same cleanup.
                ArrayList firstOuterVertices = new ArrayList();
                for (int w = 0; w < firstVertices.Count; w++)
                {
                    Vertex vertex = (Vertex)firstVertices[w];
                    Edge borderEdge = (Edge)firstEdges[w];
                    Vertex outerVertex = null;
                    foreach (Edge vertexEdge in vertex.GetEdgeArray())
                    {
                        if (vertexEdge != borderEdge)
                        {
                            if (vertexEdge.GetPolyA() != null && (vertexEdge.GetPolyA() == borderEdge.GetPolyA() || vertexEdge.GetPolyA() == borderEdge.GetPolyB()) ||
                                vertexEdge.GetPolyB() != null && (vertexEdge.GetPolyB() == borderEdge.GetPolyA() || vertexEdge.GetPolyB() == borderEdge.GetPolyB()))
                            {
                                outerVertex = vertexEdge.GetVertA() != vertex ? (Vertex)vertexEdge.GetVertA() : (Vertex)vertexEdge.GetVertB();
                            }
                        }
                    }
                    if (outerVertex == null)
                    {
                        foreach (ArrayList characterComponents in componentLists)
                        {
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                        }
                        if (createKey == true)
                        {
                            this.undoRedoManager.UnconfirmTemperaryKey();
                        }
                        return false;
                    }
                    firstOuterVertices.Add(outerVertex);
                }
                // Each first-side vertex's curve ends at that vertex translated by the offset from
                // the corner to the far end of the second side.
                ArrayList firstEndPositions = new ArrayList();
                for (int w = 0; w < firstVertices.Count; w++)
                {
                    Vertex vertex = (Vertex)firstVertices[w];
                    Vertex secondEnd = (Vertex)secondVertices[secondVertices.Count - 1];
                    Vertex corner = (Vertex)cornerVertices[0];
                    Vector3 shift = secondEnd.component.ar_VertexGeometryInfos[secondEnd.vertexIndexInArray].vPos_XXX
                        - corner.component.ar_VertexGeometryInfos[corner.vertexIndexInArray].vPos_XXX;
                    firstEndPositions.Add(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX + shift);
                }
                Curve[] firstCurves = new Curve[firstVertices.Count];
                for (int w = 0; w < firstVertices.Count; w++)
                {
                    Vertex outerVertex = (Vertex)firstOuterVertices[w];
                    Vertex vertex = (Vertex)firstVertices[w];
                    Curve firstCurve = new Curve();
                    firstCurves[w] = firstCurve;
                    firstCurve.isEnclosed = false;
                    firstCurve.points = new ArrayList();
                    firstCurve.points.Add(new CubicPoint(outerVertex.component.ar_VertexGeometryInfos[outerVertex.vertexIndexInArray].vPos_XXX));
                    firstCurve.points.Add(new CubicPoint(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX));
                    firstCurve.points.Add(new CubicPoint((Vector3)firstEndPositions[w]));
                    firstCurve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(firstCurve);
                    firstCurve.ComputeSegmentLength(false);
                }
                Vertex[][] filledVertices = null;
                // secondRatios[x] is the normalized arc length from the corner to second-side
                // vertex x, since each second-side edge precedes its vertex.
                float[] secondRatios = new float[secondVertices.Count];
                float secondLength = 0.0f;
                for (int w = 0; w < secondEdges.Count; w++)
                {
                    Edge secondEdge = (Edge)secondEdges[w];
                    BaseVertex secondVertA = secondEdge.GetVertA();
                    BaseVertex secondVertB = secondEdge.GetVertB();
                    Vector3 edgeVector = secondVertA.component.ar_VertexGeometryInfos[secondVertA.vertexIndexInArray].vPos_XXX
                        - secondVertB.component.ar_VertexGeometryInfos[secondVertB.vertexIndexInArray].vPos_XXX;
                    secondLength += edgeVector.Length();
                    secondRatios[w] = secondLength;
                }
                for (int w = 0; w < secondRatios.Length; w++)
                {
                    secondRatios[w] = secondRatios[w] / secondLength;
                    if (float.IsInfinity(secondRatios[w]) || float.IsNaN(secondRatios[w]))
                    {
                        secondRatios[w] = 0.0f;
                    }
                }
                Vector3 firstCurvePoint = Vector3.Zero;
                Vector3 firstCurveTangent = Vector3.Zero;
                Vector3 firstCurveNormal = Vector3.Zero;
                int firstCurveSegment = 0;
                // filledVertices[w][x] is first placed on row w's curve at column x's ratio; the
                // column curves below then adjust it.
                filledVertices = new Vertex[firstVertices.Count][];
                for (int w = 0; w < filledVertices.Length; w++)
                {
                    filledVertices[w] = new Vertex[secondVertices.Count];
                    Curve firstCurve = firstCurves[w];
                    for (int x = 0; x < secondVertices.Count; x++)
                    {
                        float curveParameter = 0.0f;
                        float startParameter = firstCurve.segLengths[0] / firstCurve.TotalLength;
                        float endParameter = firstCurve.segLengths[1] / firstCurve.TotalLength;
                        if (float.IsNaN(startParameter) || float.IsInfinity(startParameter))
                        {
                            startParameter = 0.0f;
                        }
                        if (float.IsNaN(endParameter) || float.IsInfinity(endParameter))
                        {
                            endParameter = 0.0f;
                        }
                        curveParameter = startParameter + secondRatios[x] * (endParameter - startParameter);
                        if (float.IsInfinity(curveParameter) || float.IsNaN(curveParameter))
                        {
                            foreach (ArrayList characterComponents in componentLists)
                            {
                                BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                            }
                            if (createKey == true)
                            {
                                this.undoRedoManager.UnconfirmTemperaryKey();
                            }
                            return false;
                        }
                        Curve.GetPoint(firstCurve, curveParameter, out firstCurvePoint, out firstCurveTangent, out firstCurveNormal, out firstCurveSegment);
                        if (float.IsInfinity(firstCurvePoint.X) || float.IsNaN(firstCurvePoint.X) ||
                            float.IsInfinity(firstCurvePoint.Y) || float.IsNaN(firstCurvePoint.Y) ||
                            float.IsInfinity(firstCurvePoint.Z) || float.IsNaN(firstCurvePoint.Z))
                        {
                            firstCurvePoint = Vector3.Zero;
                        }
                        Vertex newVertex = new Vertex(component);
                        component.AddISOVertexIntoArray(newVertex, firstCurvePoint);
                        newVertices.Add(newVertex);
                        filledVertices[w][x] = newVertex;
                        // Unlike the three-side case, every new vertex gets a tag here. It is
                        // marked center when its row or column vertex is a center vertex;
                        // otherwise it takes the side chosen by the edge vote.
                        if (this.IsSymmetryFlagOn && component.symmetryAxis > -1)
                        {
                            if (component.ar_VertexSymmetryInfos[((Vertex)firstVertices[w]).vertexIndexInArray].symmetryCenter == true ||
                                component.ar_VertexSymmetryInfos[((Vertex)secondVertices[x]).vertexIndexInArray].symmetryCenter == true)
                            {
                                symmetryNoneTable[newVertex] = false;
                                symmetryCenterTable[newVertex] = true;
                            }
                            else
                            {
                                symmetryNoneTable[newVertex] = false;
                                symmetryCenterTable[newVertex] = false;
                                symmetrySideTable[newVertex] = positiveSide;
                            }
                        }
                    }
                }
                // The column curves run from each second-side vertex's outer neighbour through the
                // vertex to the vertex translated by the offset from the corner to first-side
                // vertex 0.
                ArrayList secondOuterVertices = new ArrayList();
                for (int w = 0; w < secondVertices.Count; w++)
                {
                    Vertex vertex = (Vertex)secondVertices[w];
                    Edge borderEdge = (Edge)secondEdges[w];
                    Vertex outerVertex = null;
                    foreach (Edge vertexEdge in vertex.GetEdgeArray())
                    {
                        if (vertexEdge != borderEdge)
                        {
                            if (vertexEdge.GetPolyA() != null && (vertexEdge.GetPolyA() == borderEdge.GetPolyA() || vertexEdge.GetPolyA() == borderEdge.GetPolyB()) ||
                                vertexEdge.GetPolyB() != null && (vertexEdge.GetPolyB() == borderEdge.GetPolyA() || vertexEdge.GetPolyB() == borderEdge.GetPolyB()))
                            {
                                outerVertex = vertexEdge.GetVertA() != vertex ? (Vertex)vertexEdge.GetVertA() : (Vertex)vertexEdge.GetVertB();
                            }
                        }
                    }
                    if (outerVertex == null)
                    {
                        foreach (ArrayList characterComponents in componentLists)
                        {
                            BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                        }
                        if (createKey == true)
                        {
                            this.undoRedoManager.UnconfirmTemperaryKey();
                        }
                        return false;
                    }
                    secondOuterVertices.Add(outerVertex);
                }
                ArrayList secondEndPositions = new ArrayList();
                for (int w = 0; w < secondVertices.Count; w++)
                {
                    Vertex vertex = (Vertex)secondVertices[w];
                    Vertex firstStart = (Vertex)firstVertices[0];
                    Vertex corner = (Vertex)cornerVertices[0];
                    Vector3 shift = firstStart.GetVertexPosition_General() - corner.GetVertexPosition_General();
                    secondEndPositions.Add(vertex.GetVertexPosition_General() + shift);
                }
                Curve[] secondCurves = new Curve[secondVertices.Count];
                for (int w = 0; w < secondVertices.Count; w++)
                {
                    Vertex outerVertex = (Vertex)secondOuterVertices[w];
                    Vertex vertex = (Vertex)secondVertices[w];
                    Curve secondCurve = new Curve();
                    secondCurves[w] = secondCurve;
                    secondCurve.isEnclosed = false;
                    secondCurve.points = new ArrayList();
                    secondCurve.points.Add(new CubicPoint(outerVertex.GetVertexPosition_General()));
                    secondCurve.points.Add(new CubicPoint(vertex.GetVertexPosition_General()));
                    secondCurve.points.Add(new CubicPoint((Vector3)secondEndPositions[w]));
                    secondCurve.SetupSegments(false);
                    CurveCharacter.CalculateTangentsFromAllPointsOnePass(secondCurve);
                    secondCurve.ComputeSegmentLength(false);
                }
                // This sum also runs backward, as for the first side above, so firstRatios[w] is
                // the arc length from vertex w to the corner over the side's length.
                float[] firstRatios = new float[firstVertices.Count];
                float firstLength = 0.0f;
                for (int w = firstEdges.Count - 1; w > -1; w--)
                {
                    Edge firstEdge = (Edge)firstEdges[w];
                    BaseVertex firstVertA = firstEdge.GetVertA();
                    BaseVertex firstVertB = firstEdge.GetVertB();
                    Vector3 edgeVector = firstVertA.GetVertexPosition_General() - firstVertB.GetVertexPosition_General();
                    firstLength += edgeVector.Length();
                    firstRatios[w] = firstLength;
                }
                for (int w = 0; w < firstRatios.Length; w++)
                {
                    firstRatios[w] = firstRatios[w] / firstLength;
                    if (float.IsInfinity(firstRatios[w]) || float.IsNaN(firstRatios[w]))
                    {
                        firstRatios[w] = 0.0f;
                    }
                }
                Vector3 secondCurvePoint = Vector3.Zero;
                Vector3 secondCurveTangent = Vector3.Zero;
                Vector3 secondCurveNormal = Vector3.Zero;
                int secondCurveSegment = 0;
                for (int w = 0; w < filledVertices.Length; w++)
                {
                    for (int x = 0; x < secondVertices.Count; x++)
                    {
                        Curve secondCurve = secondCurves[x];
                        float curveParameter = 0.0f;
                        float startParameter = secondCurve.segLengths[0] / secondCurve.TotalLength;
                        float endParameter = secondCurve.segLengths[1] / secondCurve.TotalLength;
                        if (float.IsNaN(startParameter) || float.IsInfinity(startParameter))
                        {
                            startParameter = 0.0f;
                        }
                        if (float.IsNaN(endParameter) || float.IsInfinity(endParameter))
                        {
                            endParameter = 0.0f;
                        }
                        // Column x's curve is sampled at row w's ratio, so each filled vertex is
                        // the crossing of one row curve and one column curve.
                        curveParameter = startParameter + firstRatios[w] * (endParameter - startParameter);
                        if (float.IsInfinity(curveParameter) || float.IsNaN(curveParameter))
                        {
                            foreach (ArrayList characterComponents in componentLists)
                            {
                                BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                            }
                            if (createKey == true)
                            {
                                this.undoRedoManager.UnconfirmTemperaryKey();
                            }
                            return false;
                        }
                        Curve.GetPoint(secondCurve, curveParameter, out secondCurvePoint, out secondCurveTangent, out secondCurveNormal, out secondCurveSegment);
                        if (float.IsInfinity(secondCurvePoint.X) || float.IsNaN(secondCurvePoint.X) ||
                            float.IsInfinity(secondCurvePoint.Y) || float.IsNaN(secondCurvePoint.Y) ||
                            float.IsInfinity(secondCurvePoint.Z) || float.IsNaN(secondCurvePoint.Z))
                        {
                            secondCurvePoint = Vector3.Zero;
                        }
                        Vertex filledVertex = filledVertices[w][x];
                        // The final position averages the row-curve point stored earlier with the
                        // column-curve point. For example, (2,0,0) and (4,0,0) give (3,0,0).
                        filledVertex.refVPos.v = 0.5f * (secondCurvePoint + filledVertex.refVPos.v);
                    }
                }
                // The rows are the first-side vertices followed by a closing row of the corner and
                // the second-side vertices. Each row starts with its border vertex and continues
                // through the filled vertices.
                quadGrid = new Vertex[firstVertices.Count + 1][];
                for (int row = 0; row < quadGrid.Length; row++)
                {
                    if (row < quadGrid.Length - 1)
                    {
                        quadGrid[row] = new Vertex[1 + secondVertices.Count];
                        quadGrid[row][0] = (Vertex)firstVertices[row];
                        for (int column = 0; column < secondVertices.Count; column++)
                        {
                            quadGrid[row][column + 1] = filledVertices[row][column];
                        }
                    }
                    else
                    {
                        quadGrid[row] = new Vertex[1 + secondVertices.Count];
                        quadGrid[row][0] = (Vertex)cornerVertices[0];
                        for (int column = 0; column < secondVertices.Count; column++)
                        {
                            quadGrid[row][column + 1] = (Vertex)secondVertices[column];
                        }
                    }
                }
            }
            // succeeded stays false unless the polygon build completes; the catch leaves it false.
            bool succeeded = false;
            if (quadGrid != null)
            {
                try
                {
                    // The grid dimensions come from the edge groups. In both cases the first
                    // group's edge count equals the number of rows minus one, and the second
                    // group's edge count equals the number of columns minus one. A 2 × 2 block of
                    // quads gives 9 vertices, 12 edges and 4 polygons, which are passed to the
                    // Expand calls.
                    int firstSideCount = ((ArrayList)edgeGroups[0]).Count;
                    int secondSideCount = ((ArrayList)edgeGroups[1]).Count;
                    int newVertexCount = (firstSideCount + 1) * (secondSideCount + 1);
                    int newEdgeCount = firstSideCount * (secondSideCount + 1) + (firstSideCount + 1) * secondSideCount;
                    int newPolygonCount = firstSideCount * secondSideCount;
                    component.ExpandVertexArray(newVertexCount);
                    component.ExpandEdgeArray(newEdgeCount);
                    component.ExpandPolyArray(newPolygonCount);
                    ArrayList newPolygons = new ArrayList();
                    // Each pair of neighbouring rows yields one quad per column gap, with vertices
                    // taken around the cell in the order rowA[c], rowA[c+1], rowB[c+1], rowB[c].
                    for (int row = 0; row < quadGrid.Length - 1; row++)
                    {
                        Vertex[] rowA = quadGrid[row];
                        Vertex[] rowB = quadGrid[row + 1];
                        for (int column = 0; column < rowA.Length - 1; column++)
                        {
                            Polygon newPolygon = Util.CreatePolygon(new ArrayList() { rowA[column], rowA[column + 1], rowB[column + 1], rowB[column] });
                            newPolygons.Add(newPolygon);
                        }
                    }
                    // Edges shared by neighbouring quads appear in two polygons. Flagging them all
                    // first, then unflagging each on its first collection, lists every edge once.
                    ArrayList newEdges = new ArrayList();
                    foreach (Polygon polygon in newPolygons)
                    {
                        polygon.SetEdgeGeneralFlag(true);
                    }
                    foreach (Polygon polygon in newPolygons)
                    {
                        foreach (Edge edge in polygon.GetEdgeArray())
                        {
                            if (edge.generalFlag == true)
                            {
                                edge.generalFlag = false;
                                newEdges.Add(edge);
                            }
                        }
                    }
                    // The same two-pass flag pattern lists each vertex of the new polygons once.
                    ArrayList newPolygonVertices = new ArrayList();
                    foreach (Polygon polygon in newPolygons)
                    {
                        foreach (Vertex vertex in polygon.GetVertexArray())
                        {
                            vertex.generalFlag = true;
                        }
                    }
                    foreach (Polygon polygon in newPolygons)
                    {
                        foreach (Vertex vertex in polygon.GetVertexArray())
                        {
                            if (vertex.generalFlag == true)
                            {
                                vertex.generalFlag = false;
                                newPolygonVertices.Add(vertex);
                            }
                        }
                    }
                    // The selection is swapped so that SoftenSelectedEdges acts on exactly the new
                    // edges. The previous edge selection is then restored.
                    ArrayList previouslySelectedEdges = new ArrayList();
                    foreach (Edge edge in component.ar_Edges)
                    {
                        if (edge != null)
                        {
                            if (edge.selected == true)
                            {
                                previouslySelectedEdges.Add(edge);
                            }
                            edge.selected = false;
                        }
                    }
                    foreach (Edge edge in newEdges)
                    {
                        edge.selected = true;
                    }
                    foreach (Vertex vertex in newPolygonVertices)
                    {
                        vertex.SoftenSelectedEdges();
                    }
                    foreach (Edge edge in component.ar_Edges)
                    {
                        if (edge != null)
                        {
                            edge.selected = false;
                        }
                    }
                    foreach (Edge edge in previouslySelectedEdges)
                    {
                        edge.selected = true;
                    }
                    // With a retopology reference present, the new vertices' normals are updated
                    // and each vertex is moved to where a line along its average normal meets the
                    // reference. The search runs in world space, the hit is mapped back with the
                    // inverse combined transform, and vertices without a hit keep their position.
                    if (this.sceneExplorerControl.HasRetopoReferenceObject)
                    {
                        component.UpdateNormals(newVertices, false);
                        foreach (Vertex vertex in newVertices)
                        {
                            Vector3 averageNormal = vertex.GetAverageNormal(false);
                            Vector3 worldPosition = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, component.frame.CombinedTransformationMatrix);
                            Vector3 worldNormal = Vector3.TransformNormal(averageNormal, component.frame.CombinedTransformationMatrix);
                            Polygon hitPolygon;
                            Vector3 hitPoint;
                            this.sceneExplorerControl.GetNonScreenIntersectPoint(worldPosition, worldNormal, out hitPolygon, out hitPoint);
                            if (hitPolygon != null)
                            {
                                vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(hitPoint, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                            }
                        }
                    }
                    // Finalization order: the symmetry rebuild with the voted side, UpdateMesh,
                    // and then the recorded smooth groups are applied. Symmetry info is cleared
                    // when the flag is off, and the subdivision result is rebuilt at its level if
                    // one exists.
                    if (this.IsSymmetryFlagOn && component.symmetryAxis > -1)
                    {
                        Util.RebuildSymmetrySide(component, positiveSide);
                    }
                    component.UpdateMesh();
                    component.ApplyVertexSmoothGroupInfoRecord(this.IsSymmetryFlagOn);
                    if (this.IsSymmetryFlagOn == false)
                    {
                        component.ClearSymmetryInfo();
                    }
                    if (component.subdivisionComponent != null && component.totalNumVertexs > 0)
                    {
                        Component.SubDivideComponent(component, component.subdivisionLevel);
                    }
                    component.ClearItemSelection();
                    // When one-vertex mode produced a single quad, a concave border vertex of that
                    // quad is chosen to highlight or select next. The choice order is: the only
                    // candidate; else iniVert if it is a candidate; else, with exactly two
                    // adjacent candidates, the first; else a candidate touching the polygon whose
                    // hash the previous call stored.
                    if (isOneVertexSelection && newPolygons.Count == 1)
                    {
                        Polygon filledPolygon = (Polygon)newPolygons[0];
                        if (filledPolygon.ContainedInComponent())
                        {
                            BaseVertex[] filledPolygonVertices = filledPolygon.GetVertexArray();
                            ArrayList concaveVertices = new ArrayList();
                            foreach (Vertex vertex in filledPolygonVertices)
                            {
                                BaseEdge borderEdgeA;
                                BaseEdge borderEdgeB;
                                if (vertex.IsConcaveBorderVertes(out borderEdgeA, out borderEdgeB))
                                {
                                    concaveVertices.Add(vertex);
                                }
                            }
                            if (concaveVertices.Count > 0)
                            {
                                Vertex nextVertex = null;
                                if (concaveVertices.Count == 1)
                                {
                                    nextVertex = (Vertex)concaveVertices[0];
                                }
                                else
                                {
                                    foreach (Vertex vertex in concaveVertices)
                                    {
                                        if (vertex == iniVert)
                                        {
                                            nextVertex = vertex;
                                            break;
                                        }
                                    }
                                }
                                if (nextVertex == null && concaveVertices.Count == 2)
                                {
                                    Vertex concaveA = (Vertex)concaveVertices[0];
                                    Vertex concaveB = (Vertex)concaveVertices[1];
                                    foreach (Edge edge in concaveA.GetEdgeArray())
                                    {
                                        if (edge.GetVertA() == concaveB || edge.GetVertB() == concaveB)
                                        {
                                            nextVertex = concaveA;
                                            break;
                                        }
                                    }
                                }
                                if (nextVertex == null)
                                {
                                    foreach (Vertex vertex in concaveVertices)
                                    {
                                        foreach (BaseEdge baseEdge in vertex.GetEdgeArray())
                                        {
                                            Edge edge = (Edge)baseEdge;
                                            BasePolygon polyA = edge.GetPolyA();
                                            BasePolygon polyB = edge.GetPolyB();
                                            if (polyA != null && polyA.GetHashCode() == this.lastFilledPolygon)
                                            {
                                                nextVertex = vertex;
                                                break;
                                            }
                                            if (polyB != null && polyB.GetHashCode() == this.lastFilledPolygon)
                                            {
                                                nextVertex = vertex;
                                                break;
                                            }
                                        }
                                        if (nextVertex != null)
                                        {
                                            break;
                                        }
                                    }
                                }
                                // The chosen vertex is either made the sticky highlight or becomes
                                // the whole vertex selection, depending on
                                // isOneHighilightedVertex.
                                if (nextVertex != null)
                                {
                                    if (isOneHighilightedVertex)
                                    {
                                        this.streamLineEngine.SetStickyVertexHighlight(nextVertex);
                                    }
                                    else
                                    {
                                        ArrayList nextSelection = new ArrayList();
                                        nextSelection.Add(nextVertex);
                                        component.MergeVertexSelection(nextSelection, SelectionOperator.replace);
                                    }
                                }
                            }
                            // This stores the new polygon's hash for the next call's tie-breaking;
                            // the comparison is by GetHashCode, not by reference.
                            this.lastFilledPolygon = filledPolygon.GetHashCode();
                        }
                    }
                    // Confirming the temporary key makes the undo step permanent, and
                    // RemoveRedundantData runs after it.
                    if (createKey == true)
                    {
                        this.undoRedoManager.ConfirmTemperaryKey();
                        this.undoRedoManager.RemoveRedundantData();
                    }
                    succeeded = true;
                }
                catch (Exception ex)
                {
                    // With an undo key, a failure restores the mesh from the temporary key and the
                    // method returns false. Without one, the exception propagates to the caller. A
                    // message box shows the exception only in debug mode.
                    if (createKey == true)
                    {
                        this.undoRedoManager.RecoverFromTemperaryKey();
                    }
                    else
                    {
                        throw ex;
                    }
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
                // This is reached after success or after a recovered failure. The selection is
                // flagged as changed and the smooth-group record is dropped.
                this.changeFlags.selectionChanged = true;
                foreach (ArrayList characterComponents in componentLists)
                {
                    BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
                }
                return succeeded;
            }

            // This is reached only when no grid was built, and it repeats the cleanup of the other
            // failure exits.
            foreach (ArrayList characterComponents in componentLists)
            {
                BaseComponent.ClearVertexSmoothGroupInfoRecord(characterComponents);
            }
            if (createKey == true)
            {
                this.undoRedoManager.UnconfirmTemperaryKey();
            }
            return succeeded;
        }
    }
}
