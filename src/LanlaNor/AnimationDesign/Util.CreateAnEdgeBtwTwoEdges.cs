/*
 * Splits one polygon into two by placing a new vertex on each of two of its edges and joining the
 * two new vertices with a new edge. The polygon both edges border is found first, and its vertex
 * ring decides which edge counts as first. Each old edge is replaced by two halves that copy its
 * crease, harden, soften and selection state. A second walk of the ring hands the old vertices and
 * edges to the two new polygons, then updates neighbour references, side polygons, triangulation
 * and skin weights before removing the old edges and polygon. A shorter overload, for cutting from
 * one vertex to one edge, forwards to a longer version and drops its extra outputs.
 */
using System;
using System.Text;
using LanlaNor;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// posA and posB are positions along each edge, given to ComputePositionInVector.
        /// edge11/edge12 are the halves of whichever edge comes first in the polygon's vertex
        /// order, and edge21/edge22 are the halves of the other, so edge11/edge12 may belong to
        /// edgeB. Only createdVertex1 and createdVertex2 are mapped back to edgeA and edgeB. Throws
        /// when the edges share no polygon, or when neither edge is found as two neighbouring
        /// vertices of it.
        /// </summary>
        public static void CreateAnEdgeBtwTwoEdges(Component component, Edge edgeA, float posA, Edge edgeB, float posB, out Vertex createdVertex1, out Vertex createdVertex2, out Edge createdEdge, out Edge edge11, out Edge edge12, out Edge edge21, out Edge edge22)
        {
            // The face both edges border. PolyA of edgeA is tried before its PolyB, so if the two
            // edges share both faces, the PolyA side is the one split.
            Polygon sandPoly = null;
            if (edgeA.GetPolyA() != null && (edgeA.GetPolyA() == edgeB.GetPolyA() || edgeA.GetPolyA() == edgeB.GetPolyB()))
            {
                sandPoly = (Polygon)edgeA.GetPolyA();
            }
            else if (edgeA.GetPolyB() != null && (edgeA.GetPolyB() == edgeB.GetPolyA() || edgeA.GetPolyB() == edgeB.GetPolyB()))
            {
                sandPoly = (Polygon)edgeA.GetPolyB();
            }
            if (sandPoly == null)
            {
                throw new Exception();
            }
            // The arguments equal what this method adds below: two vertices, five edges and two
            // polygons.
            component.AllocateNewGeometryInMemory(2, 5, 2);
            Edge firstEdge = null;
            float firstPos = 0f;
            Edge secondEdge = null;
            float secondPos = 0f;
            BaseVertex[] arrayVertex = sandPoly.GetVertexArray();
            // Walks the ring from index 0, wrapping at the end, and stops at the first
            // neighbouring pair that are both endpoints of edgeA or both of edgeB; edgeA is tested
            // first at each index. Example: for ring v0 v1 v2 v3 with edgeA = v2v3 and edgeB =
            // v0v1, index 0 matches edgeB, so edgeB becomes firstEdge.
            for (int i = 0; i < arrayVertex.Length; i++)
            {
                Vertex current = (Vertex)arrayVertex[i];
                Vertex next = (Vertex)arrayVertex[(i + 1 < arrayVertex.Length) ? (i + 1) : 0];
                if (current == edgeA.GetVertA() || current == edgeA.GetVertB())
                {
                    if (next == edgeA.GetVertA() || next == edgeA.GetVertB())
                    {
                        firstEdge = edgeA;
                        firstPos = posA;
                        secondEdge = edgeB;
                        secondPos = posB;
                        break;
                    }
                }
                if (current != edgeB.GetVertA())
                {
                    if (current != edgeB.GetVertB())
                    {
                        continue;
                    }
                }
                if (!(next == edgeB.GetVertA()) && !(next == edgeB.GetVertB()))
                {
                    continue;
                }
                firstEdge = edgeB;
                firstPos = posB;
                secondEdge = edgeA;
                secondPos = posA;
                break;
            }
            // Neither edge joins two neighbouring vertices of the shared polygon.
            if (firstEdge == null)
            {
                throw new Exception();
            }
            // The split loop below inserts each new vertex right after its edge's VertA and
            // switches sides there, so it relies on VertA coming before VertB in the ring after
            // these calls. The position is passed by ref so the call may change it along with the
            // edge.
            Util.ReorderEdgeVertexAccordingToPolygon(sandPoly, firstEdge, ref firstPos);
            Util.ReorderEdgeVertexAccordingToPolygon(sandPoly, secondEdge, ref secondPos);
            Vertex firstNewVertex = new Vertex(component);
            Vertex secondNewVertex = new Vertex(component);
            component.AddVertexIntoComponent(firstNewVertex);
            component.AddVertexIntoComponent(secondNewVertex);
            // Each new vertex is placed at its position along the edge as it stands after the
            // reorder above.
            firstNewVertex.component.ar_VertexGeometryInfos[firstNewVertex.vertexIndexInArray].vPos_XXX = firstEdge.ComputePositionInVector(firstPos);
            secondNewVertex.component.ar_VertexGeometryInfos[secondNewVertex.vertexIndexInArray].vPos_XXX = secondEdge.ComputePositionInVector(secondPos);
            Util.SetInsertedVertexSymmetryInfo(firstNewVertex, (Vertex)firstEdge.GetVertA(), (Vertex)firstEdge.GetVertB(), firstPos);
            Util.SetInsertedVertexSymmetryInfo(secondNewVertex, (Vertex)secondEdge.GetVertA(), (Vertex)secondEdge.GetVertB(), secondPos);
            edge11 = new Edge(component);
            edge12 = new Edge(component);
            component.AddEdgeIntoArray(edge11);
            component.AddEdgeIntoArray(edge12);
            // Both halves of the first edge copy its crease weight and auto-set flag, and the next
            // lines copy its harden and soften flags the same way.
            component.ar_EdgeSubdCreaseValues[edge11.edgeIndexInArray].creaseWeight = (component.ar_EdgeSubdCreaseValues[edge12.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[firstEdge.edgeIndexInArray].creaseWeight);
            component.ar_EdgeSubdCreaseValues[edge11.edgeIndexInArray].autCreaseWeightSet = (component.ar_EdgeSubdCreaseValues[edge12.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[firstEdge.edgeIndexInArray].autCreaseWeightSet);
            component.ar_EdgeModelingAidInfos[edge11.edgeIndexInArray].hardenFlag = (component.ar_EdgeModelingAidInfos[edge12.edgeIndexInArray].hardenFlag = component.ar_EdgeModelingAidInfos[firstEdge.edgeIndexInArray].hardenFlag);
            component.ar_EdgeModelingAidInfos[edge11.edgeIndexInArray].softenFlag = (component.ar_EdgeModelingAidInfos[edge12.edgeIndexInArray].softenFlag = component.ar_EdgeModelingAidInfos[firstEdge.edgeIndexInArray].softenFlag);
            edge21 = new Edge(component);
            edge22 = new Edge(component);
            component.AddEdgeIntoArray(edge21);
            component.AddEdgeIntoArray(edge22);
            component.ar_EdgeSubdCreaseValues[edge21.edgeIndexInArray].creaseWeight = (component.ar_EdgeSubdCreaseValues[edge22.edgeIndexInArray].creaseWeight = component.ar_EdgeSubdCreaseValues[secondEdge.edgeIndexInArray].creaseWeight);
            component.ar_EdgeSubdCreaseValues[edge21.edgeIndexInArray].autCreaseWeightSet = (component.ar_EdgeSubdCreaseValues[edge22.edgeIndexInArray].autCreaseWeightSet = component.ar_EdgeSubdCreaseValues[secondEdge.edgeIndexInArray].autCreaseWeightSet);
            component.ar_EdgeModelingAidInfos[edge21.edgeIndexInArray].hardenFlag = (component.ar_EdgeModelingAidInfos[edge22.edgeIndexInArray].hardenFlag = component.ar_EdgeModelingAidInfos[secondEdge.edgeIndexInArray].hardenFlag);
            component.ar_EdgeModelingAidInfos[edge21.edgeIndexInArray].softenFlag = (component.ar_EdgeModelingAidInfos[edge22.edgeIndexInArray].softenFlag = component.ar_EdgeModelingAidInfos[secondEdge.edgeIndexInArray].softenFlag);
            // The edge that cuts the polygon in two, from the first new vertex to the second.
            Edge newEdge = new Edge(component);
            component.AddEdgeIntoArray(newEdge);
            createdEdge = newEdge;
            edge11.SetVertA(firstEdge.GetVertA());
            edge11.SetVertB(firstNewVertex);
            edge12.SetVertA(firstNewVertex);
            edge12.SetVertB(firstEdge.GetVertB());
            edge11.selected = (edge12.selected = firstEdge.selected);
            edge21.SetVertA(secondEdge.GetVertA());
            edge21.SetVertB(secondNewVertex);
            edge22.SetVertA(secondNewVertex);
            edge22.SetVertB(secondEdge.GetVertB());
            edge21.selected = (edge22.selected = secondEdge.selected);
            newEdge.SetVertA(firstNewVertex);
            newEdge.SetVertB(secondNewVertex);
            // Each new vertex ends up with three edges: the two halves of the edge it lies on,
            // plus the cutting edge.
            firstNewVertex.AddEdge(edge11);
            firstNewVertex.AddEdge(edge12);
            firstNewVertex.AddEdge(newEdge);
            secondNewVertex.AddEdge(edge21);
            secondNewVertex.AddEdge(edge22);
            secondNewVertex.AddEdge(newEdge);
            Polygon polyA = new Polygon(component);
            Polygon polyB = new Polygon(component);
            component.AddPolyIntoArray(polyA);
            component.AddPolyIntoArray(polyB);
            // Both new polygons copy the old polygon's symmetry flag, group holder and selection.
            polyA.isNonsymmetryPolygon = sandPoly.isNonsymmetryPolygon;
            polyB.isNonsymmetryPolygon = sandPoly.isNonsymmetryPolygon;
            polyA.SetPolygonGroupHolder(sandPoly.polygonGroupHolder);
            polyB.SetPolygonGroupHolder(sandPoly.polygonGroupHolder);
            polyA.selected = (polyB.selected = sandPoly.selected);
            // Records the old vertices and edges that land on each side, so their references to
            // sandPoly can be swapped for the right new polygon once the split is built.
            ArrayList movedVerticesA = new ArrayList();
            ArrayList movedVerticesB = new ArrayList();
            ArrayList movedEdgesA = new ArrayList();
            ArrayList movedEdgesB = new ArrayList();
            ArrayList polyAVertices = new ArrayList();
            ArrayList polyBVertices = new ArrayList();
            bool firstSplitPassed = false;
            bool secondSplitPassed = false;
            BaseEdge[] arrayEdge = sandPoly.GetEdgeArray();
            arrayVertex = sandPoly.GetVertexArray();
            // Splits the ring into three runs: vertices up to and including firstEdge.VertA go to
            // polyA, then vertices up to and including secondEdge.VertA go to polyB, and the rest
            // return to polyA. arrayEdge[j] is taken as the edge leaving vertex j, so the two cut
            // edges are skipped in favour of their halves and newEdge. Example: ring v0 v1 v2 v3
            // cut on v0v1 and v2v3 gives polyA = v0 n1 n2 v3 with edges edge11, newEdge, edge22,
            // v3v0. It gives polyB = n1 v1 v2 n2 with edges edge12, v1v2, edge21, newEdge.
            for (int j = 0; j < arrayVertex.Length; j++)
            {
                Vertex polyVertex = (Vertex)arrayVertex[j];
                if (!firstSplitPassed)
                {
                    polyAVertices.Add(polyVertex);
                    movedVerticesA.Add(polyVertex);
                    if (polyVertex == firstEdge.GetVertA())
                    {
                        // The first new vertex ends the polyA run and starts the polyB run, since
                        // it lies on both polygons.
                        polyAVertices.Add(firstNewVertex);
                        polyBVertices.Add(firstNewVertex);
                        polyA.AddEdge(edge11);
                        polyB.AddEdge(edge12);
                        firstSplitPassed = true;
                        continue;
                    }
                    polyA.AddEdge(arrayEdge[j]);
                    movedEdgesA.Add(arrayEdge[j]);
                    continue;
                }
                if (!secondSplitPassed)
                {
                    polyBVertices.Add(polyVertex);
                    movedVerticesB.Add(polyVertex);
                    if (polyVertex != secondEdge.GetVertA())
                    {
                        polyB.AddEdge(arrayEdge[j]);
                        movedEdgesB.Add(arrayEdge[j]);
                        continue;
                    }
                    // The second new vertex ends polyB and resumes polyA. Edges are added in ring
                    // order for each polygon, so newEdge closes polyB and follows edge11 in polyA.
                    polyAVertices.Add(secondNewVertex);
                    polyBVertices.Add(secondNewVertex);
                    polyB.AddEdge(edge21);
                    polyB.AddEdge(newEdge);
                    polyA.AddEdge(newEdge);
                    polyA.AddEdge(edge22);
                    secondSplitPassed = true;
                    continue;
                }
                // Vertices after the second cut continue polyA after the second new vertex, back
                // round to the start of the ring.
                polyAVertices.Add(polyVertex);
                movedVerticesA.Add(polyVertex);
                movedEdgesA.Add(arrayEdge[j]);
                polyA.AddEdge(arrayEdge[j]);
            }
            polyA.SetPolygonVertices(Vertex.Convert(polyAVertices));
            polyB.SetPolygonVertices(Vertex.Convert(polyBVertices));
            // Each half keeps the face across its old edge as its PolyB, and takes as PolyA
            // whichever new polygon it was added to in the loop.
            newEdge.SetPolyA(polyA);
            newEdge.SetPolyB(polyB);
            edge11.SetPolyA(polyA);
            edge11.SetPolyB(firstEdge.GetPolyB());
            edge12.SetPolyA(polyB);
            edge12.SetPolyB(firstEdge.GetPolyB());
            edge21.SetPolyA(polyB);
            edge21.SetPolyB(secondEdge.GetPolyB());
            edge22.SetPolyA(polyA);
            edge22.SetPolyB(secondEdge.GetPolyB());
            // Called for both new vertices with the old polygon, both new polygons and the face
            // across the edge, while firstEdge and secondEdge still hold their original endpoints.
            Util.GroupEdgeDividingVertexPolys(firstNewVertex, sandPoly, polyA, polyB, (Polygon)firstEdge.GetPolyB(), (Vertex)firstEdge.GetVertA(), (Vertex)firstEdge.GetVertB(), firstPos);
            Util.GroupEdgeDividingVertexPolys(secondNewVertex, sandPoly, polyA, polyB, (Polygon)secondEdge.GetPolyB(), (Vertex)secondEdge.GetVertA(), (Vertex)secondEdge.GetVertB(), secondPos);
            ((Vertex)firstEdge.GetVertA()).ReplaceEdge(firstEdge, edge11);
            ((Vertex)firstEdge.GetVertB()).ReplaceEdge(firstEdge, edge12);
            ((Vertex)secondEdge.GetVertA()).ReplaceEdge(secondEdge, edge21);
            ((Vertex)secondEdge.GetVertB()).ReplaceEdge(secondEdge, edge22);
            // Old vertices and edges now point at the new polygon on their side instead of
            // sandPoly.
            foreach (Vertex movedVertex in movedVerticesA)
            {
                movedVertex.ReplacePoly(sandPoly, polyA);
            }
            foreach (Vertex movedVertex in movedVerticesB)
            {
                movedVertex.ReplacePoly(sandPoly, polyB);
            }
            foreach (Edge movedEdge in movedEdgesA)
            {
                movedEdge.ReplacePoly(sandPoly, polyA);
            }
            foreach (Edge movedEdge in movedEdgesB)
            {
                movedEdge.ReplacePoly(sandPoly, polyB);
            }
            // Runs after the endpoint and polygon references are updated, giving each face across
            // a cut edge the old edge, its new vertex and both halves.
            Util.ReEdgeSidePolygonAfterEdgeDivided((Polygon)firstEdge.GetPolyB(), firstNewVertex, firstEdge, edge11, edge12);
            Util.ReEdgeSidePolygonAfterEdgeDivided((Polygon)secondEdge.GetPolyB(), secondNewVertex, secondEdge, edge21, edge22);
            // Applied to all four polygons whose edge lists changed: the two new ones and the
            // faces across each cut edge.
            Util.OptimizePolyTriangleFace(polyA);
            Util.OptimizePolyTriangleFace(polyB);
            Util.OptimizePolyTriangleFace((Polygon)firstEdge.GetPolyB());
            Util.OptimizePolyTriangleFace((Polygon)secondEdge.GetPolyB());
            ArrayList firstEdgeEnds = new ArrayList();
            firstEdgeEnds.Add(firstEdge.GetVertA());
            firstEdgeEnds.Add(firstEdge.GetVertB());
            // The new vertex's skin weight is computed from the two endpoints of the edge it was
            // placed on.
            Component.ComputeVertexSkinWeightFromNeighbouringVertices(firstNewVertex, firstEdgeEnds, component);
            ArrayList secondEdgeEnds = new ArrayList();
            secondEdgeEnds.Add(secondEdge.GetVertA());
            secondEdgeEnds.Add(secondEdge.GetVertB());
            Component.ComputeVertexSkinWeightFromNeighbouringVertices(secondNewVertex, secondEdgeEnds, component);
            // The old edges and polygon are removed only after every use of them above, including
            // reads of their endpoints and PolyB.
            component.RemoveEdgeFromArray(firstEdge);
            component.RemoveEdgeFromArray(secondEdge);
            component.RemovePolyFromArray(sandPoly);
            polyA.skinMaterial = sandPoly.skinMaterial;
            polyB.skinMaterial = sandPoly.skinMaterial;
            // Maps the outputs back to the caller's order, so createdVertex1 always lies on edgeA
            // and createdVertex2 on edgeB.
            if (firstEdge == edgeA)
            {
                createdVertex1 = firstNewVertex;
                createdVertex2 = secondNewVertex;
            }
            else
            {
                createdVertex1 = secondNewVertex;
                createdVertex2 = firstNewVertex;
            }
        }
        
        /// <summary>
        /// Forwards to the overload that also returns the two halves of the split edge, and
        /// discards those halves.
        /// </summary>
        public static void CreateAnEdgeBtwOneVertexAndOneEdge(Component component, Edge edge, float pos, Vertex vertex, out Vertex createdVertex, out Edge createdEdge)
        {
            Edge splitEdge1;
            Edge splitEdge2;
            Util.CreateAnEdgeBtwOneVertexAndOneEdge(component, edge, pos, vertex, out createdVertex, out createdEdge, out splitEdge1, out splitEdge2);
        }
    }
}
