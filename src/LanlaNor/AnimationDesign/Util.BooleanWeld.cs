using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Intersect: moves B's inside polygons polysB into A's component, next to A's inside
        /// polygons polysA, and welds the two along the cut routes.
        /// </summary>
        private static void BooleanIntersect(BooleanBlockUnit bluA, BooleanBlockUnit bluB, ArrayList polysA, ArrayList polysB, ArrayList booleanCutRoutes, bool adpaptComponentAMaterial)
        {
            if (polysB.Count == 0)
            {
                return;
            }
            MovePolygonsBtwComponents(bluA.component, bluB.component, polysB, true);
            bluA.AddItems(polysB);
            bluB.RemoveItems(polysB);
            WeldBooleanMovedPolys(bluA, polysA, polysB, booleanCutRoutes, false, adpaptComponentAMaterial);
        }

        /// <summary>
        /// Subtract A - B on bluA, after the caller moved B's inside polygons polysB into A's
        /// component (and A's inside polygons polysA out of it): the moved polygons are turned
        /// to face into the hole (once, on the first pass) and welded to A's outside along the
        /// cut routes. swapped is the second pass, with the roles of A and B exchanged.
        /// </summary>
        private static void BooleanSubtractAB(BooleanBlockUnit bluA, BooleanBlockUnit bluB, ArrayList polysA, ArrayList polysB, ArrayList booleanCutRoutes, bool swapped, bool adpaptComponentAMaterial)
        {
            if (!swapped)
            {
                FlipPolygons(bluA.component, polysB);
            }
            WeldBooleanMovedPolys(bluA, null, polysB, booleanCutRoutes, swapped, adpaptComponentAMaterial);
        }

        /// <summary>
        /// Subtract B - A on bluA, after the caller moved B's outside polygons polysB into A's
        /// component, where A's inside polygons polysA stay: A's inside is turned to face into
        /// the hole (once, on the first pass) and B's outside is welded to it along the cut
        /// routes. swapped is the second pass, with the roles of A and B exchanged.
        /// </summary>
        private static void BooleanSubtractBA(BooleanBlockUnit bluA, BooleanBlockUnit bluB, ArrayList polysA, ArrayList polysB, ArrayList booleanCutRoutes, bool swapped, bool adpaptComponentAMaterial)
        {
            if (!swapped)
            {
                FlipPolygons(bluA.component, polysA);
            }
            WeldBooleanMovedPolys(bluA, polysA, polysB, booleanCutRoutes, swapped, adpaptComponentAMaterial);
        }

        /// <summary>
        /// Moves polys out of componentFrom into componentTo.
        /// </summary>
        private static void RemovePolygonsFromComponent(Component componentTo, Component componentFrom, ArrayList polys, bool removeMovedItemFromComponentFrom)
        {
            MovePolygonsBtwComponents(componentTo, componentFrom, polys, removeMovedItemFromComponentFrom);
        }

        /// <summary>
        /// Of v and its split twin, the one in component used by a polygon of polys (inPolys) or
        /// by a polygon not in polys (!inPolys); null when neither is.
        /// </summary>
        static Vertex PickBooleanSideVertex(Vertex v, Component component, ArrayList polys, bool inPolys)
        {
            if (v == null)
            {
                return null;
            }
            Vertex[] candidates = { v, v.splitVertex };
            foreach (Vertex c in candidates)
            {
                if (c == null || c.component != component)
                {
                    continue;
                }
                foreach (Polygon p in BaseVertex.GetAllPolysFromSmoothGroups(c))
                {
                    if (polys.Contains(p) == inPolys)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The open edges at the welded vertices that join the same two vertices twice, as pairs
        /// (kept side edge, moved side edge). The split copies of the route edges are found this
        /// way, whichever side of the split each copy went to.
        /// </summary>
        static ArrayList BooleanWeldEdgePairs(ArrayList mergedVertices, ArrayList movedPolys)
        {
            ArrayList pairs = new ArrayList();
            foreach (Vertex v in mergedVertices)
            {
                foreach (Edge edgeB in v.GetEdgeArray())
                {
                    Polygon pb = edgeB.GetPolyA() != null ? edgeB.GetPolyA() : edgeB.GetPolyB();
                    if (pb == null || !movedPolys.Contains(pb) || (edgeB.GetPolyA() != null && edgeB.GetPolyB() != null))
                    {
                        continue;
                    }
                    BaseVertex end = edgeB.GetVertA() == v ? edgeB.GetVertB() : edgeB.GetVertA();
                    foreach (Edge edgeA in v.GetEdgeArray())
                    {
                        Polygon pa = edgeA.GetPolyA() != null ? edgeA.GetPolyA() : edgeA.GetPolyB();
                        if (edgeA != edgeB && (edgeA.GetVertA() == end || edgeA.GetVertB() == end) && pa != null && !movedPolys.Contains(pa))
                        {
                            pairs.Add(new Edge[] { edgeA, edgeB });
                            break;
                        }
                    }
                }
            }
            return pairs;
        }

        /// <summary>
        /// Welds movedPolys, already in bluTarget's component, onto the rest of it along the cut
        /// routes: each route holder's vertex on the kept side (the A holder, or the B holder when
        /// swapped; on keptPolys when given) takes over the matching open vertex of the moved side, and duplicate open
        /// edges are collapsed, as BooleanUnion does. The moved polygons take the material of a
        /// welded edge (else of keptPolys or the component) with adpaptComponentAMaterial.
        /// </summary>
        static void WeldBooleanMovedPolys(BooleanBlockUnit bluTarget, ArrayList keptPolys, ArrayList movedPolys, ArrayList booleanCutRoutes, bool swapped, bool adpaptComponentAMaterial)
        {
            if (movedPolys.Count == 0)
            {
                return;
            }
            Component component = bluTarget.component;
            ArrayList removedVertices = new ArrayList();
            ArrayList removedEdges = new ArrayList();
            ArrayList mergedVertices = new ArrayList();
            foreach (BooleanCutRoute route in booleanCutRoutes)
            {
                foreach (ModelDesigner.FaceCutPointHolder holder in route.route)
                {
                    Vertex keptSource = swapped ? holder.cutPtHolderOnBooleanObject.resultVertex : holder.resultVertex;
                    Vertex movedSource = swapped ? holder.resultVertex : holder.cutPtHolderOnBooleanObject.resultVertex;
                    Vertex targetVertex = keptPolys != null ? PickBooleanSideVertex(keptSource, component, keptPolys, true) : PickBooleanSideVertex(keptSource, component, movedPolys, false);
                    Vertex booleanVertex = PickBooleanSideVertex(movedSource, component, movedPolys, true);
                    if (targetVertex == null || booleanVertex == null || targetVertex == booleanVertex || removedVertices.Contains(booleanVertex) ||
                        !targetVertex.IsOpenVertex() || !booleanVertex.IsOpenVertex())
                    {
                        continue;
                    }
                    mergedVertices.Add(targetVertex);
                    foreach (Edge edge in booleanVertex.GetEdgeArray())
                    {
                        if (edge.GetVertA() == booleanVertex)
                        {
                            edge.SetVertA(targetVertex);
                        }
                        else
                        {
                            edge.SetVertB(targetVertex);
                        }
                        targetVertex.AddEdge(edge);
                    }
                    foreach (Polygon poly in booleanVertex.GetAllPolysFromSmoothGroups())
                    {
                        poly.ReplaceVertex(booleanVertex, targetVertex);
                    }
                    booleanVertex.FillAttachingGroupPolyArrayListFromSmoothGroup();
                    targetVertex.FillAttachingGroupPolyArrayListFromSmoothGroup();
                    if (component.characterHolder != null && component.characterHolder.isOrganicType)
                    {
                        targetVertex.AssignSmoothGroupNew(targetVertex.GetAllPolysFromEdges());
                    }
                    else
                    {
                        targetVertex.AddSmoothGroups(VertexSmoothGroupInfo.GetVertexSmoothGroupArray(ref component.ar_VertexSmoothGroupInfos[booleanVertex.vertexIndexInArray]));
                    }
                    targetVertex.AddAttachingGroups(VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref component.ar_VertexAttachingGroupInfos[booleanVertex.vertexIndexInArray]));
                    targetVertex.AssignAttachingSmoothGroup();
                    component.RemoveVertexFromArray(booleanVertex);
                    removedVertices.Add(booleanVertex);
                }
            }
            SkinMaterial material = null;
            foreach (Edge[] pair in BooleanWeldEdgePairs(mergedVertices, movedPolys))
            {
                Edge edgeA = pair[0], edgeB = pair[1];
                if (removedEdges.Contains(edgeA) || removedEdges.Contains(edgeB))
                {
                    continue;
                }
                if (material == null)
                {
                    material = edgeA.GetPolyA() != null ? edgeA.GetPolyA().skinMaterial : (edgeA.GetPolyB() != null ? edgeA.GetPolyB().skinMaterial : null);
                }
                bool sameEnds = (edgeB.GetVertA() == edgeA.GetVertA() && edgeB.GetVertB() == edgeA.GetVertB()) ||
                    (edgeB.GetVertA() == edgeA.GetVertB() && edgeB.GetVertB() == edgeA.GetVertA());
                if (sameEnds && (edgeB.GetPolyA() == null || edgeB.GetPolyB() == null) && (edgeA.GetPolyA() == null || edgeA.GetPolyB() == null))
                {
                    Polygon poly = edgeB.GetPolyA() != null ? edgeB.GetPolyA() : edgeB.GetPolyB();
                    if (poly != null)
                    {
                        if (edgeA.GetPolyA() == null)
                        {
                            edgeA.SetPolyA(poly);
                        }
                        else
                        {
                            edgeA.SetPolyB(poly);
                        }
                        poly.ReplaceEdge(edgeB, edgeA);
                    }
                    edgeA.GetVertA().RemoveEdge(edgeB);
                    edgeA.GetVertB().RemoveEdge(edgeB);
                    component.RemoveEdgeFromArray(edgeB);
                    removedEdges.Add(edgeB);
                }
            }
            RemoveItems(bluTarget, removedVertices, removedEdges);
            if (material == null && keptPolys != null)
            {
                foreach (Polygon polygon in keptPolys)
                {
                    if (polygon.skinMaterial != null)
                    {
                        material = polygon.skinMaterial;
                        break;
                    }
                }
            }
            if (material == null && component.skinMaterialsUsed != null && component.skinMaterialsUsed.Count > 0)
            {
                material = (SkinMaterial)component.skinMaterialsUsed[0];
            }
            if (adpaptComponentAMaterial && material != null)
            {
                foreach (Polygon polygon in movedPolys)
                {
                    polygon.skinMaterial = material;
                }
            }
            if (mergedVertices.Count > 0)
            {
                OptimizeSmoothGroupAfterBoolean(mergedVertices, movedPolys);
            }
            SetBooleanEdgesAsSelected(mergedVertices, ModelDesigner.SelectionOperator.replace);
        }
    }
}
