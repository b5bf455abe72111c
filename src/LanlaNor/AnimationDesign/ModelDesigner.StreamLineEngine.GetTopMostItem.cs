/*
 * Resolves a cursor pick into one result. Up to three hits (a vertex, an edge and a polygon) and
 * their points come in, are ordered with the designer's under-cursor comparer, and the first or
 * the last is taken. An edge winner may then be replaced by a vertex near the cursor, and a
 * polygon winner by a vertex or an edge near it. Plain and instance geometry follow parallel
 * paths; the instance paths map source vertices and edges through the component's instance tables
 * and move positions into instance placement with matrices. Every proximity test reads
 * per-component cull and coordinate arrays chosen by the graphic window's
 * SelectedPresentTargetIndex, so results depend on those arrays holding values for that target. An
 * optional final filter can clear a polygon result based on its character's drawing flags and the
 * target's mesh display settings.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;
using LanlaNor;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region StreamLineEngine

        public partial class StreamLineEngine
        {

            /// <summary>
            /// Takes the vertex, edge and polygon hits found at cursor position (x, y), with their
            /// points, and returns in topItem and topPt the single item to act on, or null with
            /// Vector3.Zero when nothing applies. tolerance bounds every proximity test.
            /// allowHiddenVertex lets hidden vertices be chosen. getNearEyeObj picks which end of
            /// the sorted candidate list wins. dismissWirePolygonCondition skips the display-based
            /// polygon filter at the end. The three point parameters are passed by value, so
            /// reassigning them inside the method only shapes the returned topPt.
            /// </summary>
            public void GetTopMostItem(
                bool dismissWirePolygonCondition,
                bool getNearEyeObj,
                float x, float y, float tolerance,
                bool allowHiddenVertex,
                object objVertex, object objEdge, object objPoly, Vector3 vertexPt, Vector3 edgePt, Vector3 polyPt, out object topItem, out Vector3 topPt)
            {
                // These copies start equal to the incoming points and serve only as ordering keys
                // for the candidate list; when the adjustment below does not run, ordering uses
                // the raw points.
                Vector3 oldVertexPt = vertexPt;
                Vector3 oldEdgePt = edgePt;
                Vector3 oldPolyPt = polyPt;
				
                // The adjustment runs only while the scene explorer reports a visible retopo
                // reference object, and each hit is adjusted independently. Instance types never
                // pass these is-checks, so their ordering keys stay raw.
                if (modelDesigner.sceneExplorerControl.HasRetopoReferenceObjectVisible)
                {
                    if (objVertex != null && objVertex is Vertex)
                    {
                        Vertex v = (Vertex)objVertex;
                        // The chain of null checks lets a vertex with no component, holder or
                        // character pass through unadjusted instead of throwing; only a character
                        // flagged isSelectedForAnimationDesign has its point changed.
                        if (v.component != null &&
                            v.component.characterHolder != null &&
                            v.component.characterHolder.character != null &&
                            v.component.characterHolder.character.isSelectedForAnimationDesign)
                        {
                            // The adjusted point replaces oldVertexPt only. vertexPt stays as
                            // received, so a chosen vertex still reports the unadjusted position
                            // in topPt while its place in the ordering uses the adjusted one.
                            oldVertexPt = AdvanceVertexRenderPositionInView_Static(modelDesigner, vertexPt, true);
                        }
                    }

                    // The same adjustment applies to the edge hit, driven by the edge's own
                    // component chain and not by the vertex's.
                    if (objEdge != null && objEdge is Edge)
                    {
                        Edge e = (Edge)objEdge;
                        if (e.component != null &&
                            e.component.characterHolder != null &&
                            e.component.characterHolder.character != null &&
                            e.component.characterHolder.character.isSelectedForAnimationDesign)
                        {
                            // As with the vertex, only the ordering key changes; edgePt stays as
                            // received for any later topPt.
                            oldEdgePt = AdvanceVertexRenderPositionInView_Static(modelDesigner, edgePt, true);
                        }
                    }

                    // The same adjustment applies to the polygon hit, again reaching the character
                    // through the polygon's own component.
                    if (objPoly != null && objPoly is Polygon)
                    {
                        Polygon p = (Polygon)objPoly;
                        if (p.component != null &&
                            p.component.characterHolder != null &&
                            p.component.characterHolder.character != null &&
                            p.component.characterHolder.character.isSelectedForAnimationDesign)
                        {
                            oldPolyPt = AdvanceVertexRenderPositionInView_Static(modelDesigner, polyPt, true);
                        }
                    }
                }

                // The outputs are set before any branch, so every path that finds nothing returns
                // null with Vector3.Zero, including the one where all three hits are null.
                topPt = Vector3.Zero;
                topItem = null;

                // With no hit at all the whole selection block is skipped and only the final
                // filter remains, which does nothing for a null item.
                if (objVertex != null || objEdge != null || objPoly != null)
                {
                    // When the current operation is the boolean stack op but IsBooleanStackOpOn is
                    // false, and the object mode is vertex or edge, the polygon hit is dropped
                    // here. It then cannot enter the candidate list or be chosen.
                    if (modelDesigner.currentOperation == modelDesigner.booleanStackOp &&
                        modelDesigner.IsBooleanStackOpOn == false)
                    {
                        if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.vertex ||
                            modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge)
                        {
                            // Clearing objPoly keeps the polygon out of the list below, so none of
                            // the polygon branches can be reached on this call.
                            objPoly = null;
                        }
                    }

                    // This index selects which of four parallel array sets, suffixed 0 to 3, the
                    // later tests read. Every selector chain below picks set 1, 2 or 3 for those
                    // values and falls back to set 0 for any other value. For example, index 2
                    // reads the arrays ending in 2, while index 5 or -1 reads the arrays ending in
                    // 0.
                    int workingSelectPresentTargetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;
                    // Each entry pairs a hit with its ordering point. Entries are added in vertex,
                    // edge, polygon order, which is the order the comparer receives them in.
                    ArrayList selectTestItems = new ArrayList();
                    if (objVertex != null)
                        selectTestItems.Add(new ModelDesigner.UnderCursorItem(objVertex, oldVertexPt));
                    if (objEdge != null)
                        selectTestItems.Add(new ModelDesigner.UnderCursorItem(objEdge, oldEdgePt));
                    if (objPoly != null)
                        selectTestItems.Add(new ModelDesigner.UnderCursorItem(objPoly, oldPolyPt));
                    // The list can be empty here even though a hit existed. If the only hit was a
                    // polygon and the boolean stack rule cleared it, nothing was added, and the
                    // outputs stay null and zero.
                    if (selectTestItems.Count > 0)
                    {
                        // A single entry needs no ordering, so the comparer built from
                        // graphicWindow is only used when there are two or three entries.
                        if (selectTestItems.Count > 1)
                            selectTestItems.Sort(new ModelDesigner.UnderCursorItemSortClass(modelDesigner.graphicWindow));

                        // The first entry after sorting is the default choice, and the last entry
                        // is taken instead when getNearEyeObj is false. With one entry both ends
                        // are the same item.
                        object workingTopItem = ((ModelDesigner.UnderCursorItem)selectTestItems[0]).item;
                        if (getNearEyeObj == false)
                        {
                            workingTopItem = ((ModelDesigner.UnderCursorItem)selectTestItems[selectTestItems.Count - 1]).item;
                        }

                        // A vertex winner, plain or instance, is returned as it is with the
                        // incoming vertexPt; no further search is made for it.
                        if (workingTopItem is Vertex || workingTopItem is InstanceVertex)
                        {
                            topPt = vertexPt;
                            topItem = workingTopItem; ;
                        }
                        else if (workingTopItem is Edge)
                        {
                            #region

                            /*  for a cursor over edge look for 
                            1 - top parent subparent edge vert list
                            2 - top parent subparent face edge list
                            3 - sibling subparent edge list
                            in 1 and 2 find most forward vert to the cursor. 
                            in 3 find nearest edge under the cursor and then nearest vert
                            */

                            Edge e = (Edge)objEdge;

                            // The edge winner is only refined toward a vertex when a plain Vertex
                            // hit also exists. Otherwise control falls through to the edge
                            // fallback after this block, which returns the edge with edgePt.
                            if (objVertex != null && objVertex is Vertex)
                            {
                                Vertex v = (Vertex)objVertex;
                                Component component = e.component;

                                // The edge's component decides the path. Without a
                                // subdivisionParentComponent, only the edge's own two endpoints
                                // are considered; with one, the search widens to the related
                                // sub-edges.
                                if (component.subdivisionParentComponent == null)
                                {
                                    // If the vertex hit is one of the edge's two endpoints, it
                                    // wins outright and keeps the incoming vertexPt.
                                    if (v == e.GetVertA() ||
                                        v == e.GetVertB())
                                    {
                                        topPt = vertexPt;
                                        topItem = v;
                                    }
                                    else
                                    {
                                        Component comp = component;
                                        // The four selector chains that follow all use the same
                                        // target index on the same component, so the cull, X, Y
                                        // and Z arrays always come from one set. With index 3, for
                                        // example, all four read the arrays ending in 3.
                                        bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                        float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                        float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                        float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                        // Only the edge's two endpoints are candidates here. The
                                        // vertex hit itself has already failed the endpoint check
                                        // above, so it is not tested again.
                                        ArrayList vertexs = new ArrayList();
                                        vertexs.Add(e.GetVertA());
                                        vertexs.Add(e.GetVertB());
                                        Vertex workingVertex = null;
                                        // dist starts at float.MaxValue, so the first endpoint
                                        // that passes every test always becomes the working
                                        // vertex.
                                        float dist = float.MaxValue;
                                        foreach (Vertex v2 in vertexs)
                                        {
                                            // Hidden endpoints are skipped unless
                                            // allowHiddenVertex is true.
                                            if (allowHiddenVertex ||
                                                v2.IsHidden() == false)
                                            {
                                                // An endpoint qualifies only if its cull flag is
                                                // false, its X and Y each lie strictly within
                                                // tolerance of the cursor, and its Z lies strictly
                                                // between 0 and 1; a Z of exactly 0 or exactly 1 is
                                                // rejected. Every lookup uses the endpoint's
                                                // vertexIndexInArray into the edge component's
                                                // arrays.
                                                if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                    Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                    Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                    (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                    ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                {
                                                    // The square test above is narrowed to a circle
                                                    // here. With the cursor at (100, 50) and tolerance
                                                    // 5, an endpoint at (103, 54) passes the square but
                                                    // has distance exactly 5, which fails the strict
                                                    // test below. An endpoint at (102, 51) has distance
                                                    // about 2.24 and is kept.
                                                    double dist2 = Math.Sqrt(
                                                        (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                        (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                    if (dist2 < tolerance)
                                                    {
                                                        // The strict greater-than keeps the earlier
                                                        // candidate on an exact tie, so if both endpoints
                                                        // are at distance 2, endpoint A wins because it was
                                                        // added first.
                                                        if (dist > dist2)
                                                        {
                                                            dist = (float)dist2;
                                                            workingVertex = v2;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // If neither endpoint qualifies, topItem stays null and
                                        // the edge fallback after this block returns the edge
                                        // itself.
                                        if (workingVertex != null)
                                        {
                                            // The chosen endpoint's point comes from
                                            // ComputeWorldPosition, because the incoming vertexPt
                                            // belongs to the vertex hit and not to this endpoint.
                                            vertexPt = workingVertex.ComputeWorldPosition();
                                            topPt = vertexPt;
                                            topItem = workingVertex;
                                        }
                                    }
                                }
                                else
                                {
                                    // In the subdivided case, the endpoints of the edge returned
                                    // by GetTopSubParentEdge are read, and their GetSubVertex
                                    // results are compared with the vertex hit.
                                    Vertex vA = (Vertex)e.GetTopSubParentEdge().GetVertA();
                                    Vertex vB = (Vertex)e.GetTopSubParentEdge().GetVertB();

                                    // A match returns the vertex hit unchanged, with its incoming
                                    // vertexPt.
                                    if (v == vA.GetSubVertex() ||
                                        v == vB.GetSubVertex())
                                    {
                                        topPt = vertexPt;
                                        topItem = v;
                                    }
                                    else
                                    {
                                        // Otherwise every edge that Edge.GetSubEdges lists for
                                        // that same top edge is checked in the same way, and the
                                        // first match ends the loop. Each pedge is compared
                                        // through the endpoints of its own GetTopSubParentEdge,
                                        // not through the pedge's own endpoints.
                                        ArrayList pedges = Edge.GetSubEdges(e.GetTopSubParentEdge());
                                        foreach (Edge pedge in pedges)
                                        {
                                            vA = (Vertex)pedge.GetTopSubParentEdge().GetVertA();
                                            vB = (Vertex)pedge.GetTopSubParentEdge().GetVertB();

                                            if (v == vA.GetSubVertex() ||
                                                v == vB.GetSubVertex())
                                            {
                                                topPt = vertexPt;
                                                topItem = v;
                                                break;
                                            }
                                        }
                                    }

                                    // This is reached when neither matching pass found the vertex
                                    // hit; the search now turns to any vertex of the sub-edges
                                    // that lies near the cursor.
                                    if (topItem == null)
                                    {
                                        // Candidates come from both ends of every sub-edge.
                                        // Neighbouring sub-edges share endpoints, so
                                        // selectedVertexsByPedges is kept free of repeats and
                                        // holds each vertex at most once.
                                        ArrayList pedges = Edge.GetSubEdges(e.GetTopSubParentEdge());
                                        ArrayList selectedVertexsByPedges = new ArrayList();

                                        foreach (Edge pedge in pedges)
                                        {
                                            for (int pvc = 0; pvc < 2; pvc++)//pedge's vertexs
                                            {
                                                Vertex v2 = (Vertex)(pvc == 0 ? pedge.GetVertA() : pedge.GetVertB()); ;

                                                // During collection, cull flags are read from each
                                                // vertex's own component.
                                                Component comp = v2.component;
                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                // A vertex whose entry in
                                                // vertexSubdivisionInfosTopParentVertexIndex is -1
                                                // is never collected; only entries with another
                                                // value go on to the visibility and cull checks.
                                                if (comp.vertexSubdivisionInfosTopParentVertexIndex[v2.vertexIndexInArray] != -1)
                                                {
                                                    if (allowHiddenVertex ||
                                                        v2.IsHidden() == false)
                                                    {
                                                        // Culled vertices are dropped, and the Contains
                                                        // check stops a shared endpoint from being added a
                                                        // second time.
                                                        if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                            selectedVertexsByPedges.Contains(v2) == false)
                                                        {
                                                            selectedVertexsByPedges.Add(v2);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // With an empty collection, nothing here changes topItem,
                                        // and the edge fallback below is used.
                                        if (selectedVertexsByPedges.Count > 0)
                                        {
                                            Vertex workingVertex = null;
                                            float dist = float.MaxValue;

                                            // The distance pass reads all its arrays from the
                                            // component of the first collected vertex. Every
                                            // candidate's vertexIndexInArray is therefore looked
                                            // up in that one component's arrays, unlike the
                                            // collection step, which used each vertex's own
                                            // component.
                                            Component comp = (Component)((Vertex)selectedVertexsByPedges[0]).component;
                                            foreach (Vertex v2 in selectedVertexsByPedges)
                                            {
                                                // The selectors run again for each candidate, but
                                                // they always yield the same arrays, because neither
                                                // comp nor the target index changes inside the loop.
                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                                float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                                float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                                // Visibility is checked again here, so with
                                                // allowHiddenVertex false a hidden vertex is skipped
                                                // in this pass as well.
                                                if (allowHiddenVertex ||
                                                    v2.IsHidden() == false)
                                                {
                                                    // These are the same square, Z-range and circle
                                                    // tests as in the direct endpoint search. The
                                                    // collection step only checked the -1 entry,
                                                    // visibility and cull, so position is tested for the
                                                    // first time here.
                                                    if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                        (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                        ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                    {
                                                        double dist2 = Math.Sqrt(
                                                            (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                            (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                        if (dist2 < tolerance)
                                                        {
                                                            // As before, the strict comparison keeps the earlier
                                                            // collected vertex when two are equally near.
                                                            if (dist > dist2)
                                                            {
                                                                dist = (float)dist2;
                                                                workingVertex = v2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The nearest qualifying vertex replaces the edge
                                            // winner, and its point comes from
                                            // ComputeWorldPosition.
                                            if (workingVertex != null)
                                            {
                                                vertexPt = workingVertex.ComputeWorldPosition();
                                                topPt = vertexPt;
                                                topItem = workingVertex;
                                            }
                                        }
                                    }
                                }
                            }
                            // Every edge path that did not settle on a vertex ends here, returning
                            // the edge with the incoming edgePt.
                            if (topItem == null)
                            {
                                topPt = edgePt;
                                topItem = workingTopItem;
                            }

                            #endregion
                        }
                        else if (workingTopItem is InstanceEdge)
                        {
                            #region

                            /*  for a cursor over edge look for 
                            1 - top source component subparent edge vert list
                            2 - top parent subparent face edge list
                            3 - sibling subparent edge list
                            in 1 and 2 find most forward vert to the cursor. 
                            in 3 find nearest edge under the cursor and then nearest vert
                            */

                            InstanceEdge ie = (InstanceEdge)objEdge;

                            // An instance edge winner is refined only when the vertex hit is an
                            // InstanceVertex; a plain Vertex hit, or none, leaves the instance
                            // edge as the answer.
                            if (objVertex != null && objVertex is InstanceVertex)
                            {
                                InstanceVertex v = (InstanceVertex)objVertex;
                                // component is the instance edge's component. The subdivision test
                                // reads its instanceSourceComponent, while the cull and coordinate
                                // arrays below are read from component itself.
                                Component component = (Component)ie.component;

                                if (component.instanceSourceComponent.subdivisionParentComponent == null)
                                {
                                    // vertex_instanceVertex_table maps the source edge's
                                    // endpoints, reached through ie.edge, to their instance
                                    // vertices, and the vertex hit wins if it is one of those two.
                                    if (v == component.vertex_instanceVertex_table[ie.edge.GetVertA()] ||
                                        v == component.vertex_instanceVertex_table[ie.edge.GetVertB()])
                                    {
                                        topPt = vertexPt;
                                        topItem = v;
                                    }
                                    else
                                    {
                                        Component comp = component;
                                        bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                        float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                        float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                        float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                        // The candidate list holds the two instance vertices
                                        // mapped from the source edge's endpoints, and not the
                                        // source vertices themselves.
                                        ArrayList vertexs = new ArrayList();
                                        vertexs.Add(comp.vertex_instanceVertex_table[ie.edge.GetVertA()]);
                                        vertexs.Add(comp.vertex_instanceVertex_table[ie.edge.GetVertB()]);

                                        InstanceVertex workingVertex = null;
                                        float dist = float.MaxValue;
                                        foreach (InstanceVertex v2 in vertexs)
                                        {
                                            // The hidden state of an instance vertex is read from
                                            // the source vertex behind it.
                                            if (allowHiddenVertex ||
                                                v2.vertex.IsHidden() == false)
                                            {
                                                // The tests index the instance component's arrays
                                                // with each instance vertex's own
                                                // vertexIndexInArray.
                                                if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                    Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                    Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                    (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                    ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                {
                                                    double dist2 = Math.Sqrt(
                                                        (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                        (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                    if (dist2 < tolerance)
                                                    {
                                                        if (dist > dist2)
                                                        {
                                                            dist = (float)dist2;
                                                            workingVertex = v2;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (workingVertex != null)
                                        {
                                            // The position is built in two steps. First, vPos_XXX
                                            // of the source vertex is transformed by its frame's
                                            // CombinedTransformationMatrix. Then it is transformed
                                            // by the inverse of the source character object's
                                            // ObjectMatrix multiplied by the holder's
                                            // InstanceTransformMatrix. SlimDX applies row-vector
                                            // products left to right, so the source object's own
                                            // placement is undone before the instance placement is
                                            // applied.
                                            vertexPt =
                                                Vector3.TransformCoordinate(
                                                    Vector3.TransformCoordinate(
                                                        workingVertex.vertex.component.ar_VertexGeometryInfos[workingVertex.vertex.vertexIndexInArray].vPos_XXX,
                                                        workingVertex.vertex.component.frame.CombinedTransformationMatrix),
                                                    Matrix.Invert(((BasicVisibleObject)component.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) *
                                                        component.characterHolder.InstanceTransformMatrix);
                                            topPt = vertexPt;
                                            topItem = workingVertex;
                                        }
                                    }
                                }
                                else
                                {
                                    // For a subdivided source, the endpoints of the source edge's
                                    // GetTopSubParentEdge are passed through GetSubVertex and then
                                    // mapped through the table before being compared with the
                                    // instance vertex hit.
                                    Vertex vA = (Vertex)ie.edge.GetTopSubParentEdge().GetVertA();
                                    Vertex vB = (Vertex)ie.edge.GetTopSubParentEdge().GetVertB();

                                    if (v == component.vertex_instanceVertex_table[vA.GetSubVertex()] ||
                                        v == component.vertex_instanceVertex_table[vB.GetSubVertex()])
                                    {
                                        topPt = vertexPt;
                                        topItem = v;
                                    }
                                    else
                                    {
                                        // Next, the sub-edges of that same top edge are searched
                                        // in the same mapped way, stopping at the first match.
                                        ArrayList pedges = Edge.GetSubEdges(ie.edge.GetTopSubParentEdge());
                                        foreach (Edge pedge in pedges)
                                        {
                                            vA = (Vertex)pedge.GetTopSubParentEdge().GetVertA();
                                            vB = (Vertex)pedge.GetTopSubParentEdge().GetVertB();

                                            if (v == component.vertex_instanceVertex_table[vA.GetSubVertex()] ||
                                                v == component.vertex_instanceVertex_table[vB.GetSubVertex()])
                                            {
                                                topPt = vertexPt;
                                                topItem = v;
                                                break;
                                            }
                                        }
                                    }

                                    // When no mapped endpoint matched, a nearest-vertex search
                                    // over the sub-edges' instance vertices follows.
                                    if (topItem == null)
                                    {
                                        ArrayList pedges = Edge.GetSubEdges(ie.edge.GetTopSubParentEdge());
                                        ArrayList selectedVertexsByPedges = new ArrayList();

                                        foreach (Edge pedge in pedges)
                                        {
                                            for (int pvc = 0; pvc < 2; pvc++)//pedge's vertexs
                                            {
                                                Vertex v2 = (Vertex)(pvc == 0 ? pedge.GetVertA() : pedge.GetVertB());
                                                // Each sub-edge endpoint is looked up in
                                                // vertex_instanceVertex_table, and it is the
                                                // InstanceVertex, not the source Vertex, that gets
                                                // collected and deduplicated.
                                                InstanceVertex iv = (InstanceVertex)component.vertex_instanceVertex_table[v2];
                                                Component comp = (Component)iv.component;

                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                // The -1 test reads the source vertex's component
                                                // and index, while the cull test below reads the
                                                // instance vertex's index into the cull array of the
                                                // instance vertex's component.
                                                if (v2.component.vertexSubdivisionInfosTopParentVertexIndex[v2.vertexIndexInArray] != -1)
                                                {
                                                    if (allowHiddenVertex ||
                                                        v2.IsHidden() == false)
                                                    {
                                                        if (ar_VertexCullInfos[iv.vertexIndexInArray] == false &&
                                                            selectedVertexsByPedges.Contains(iv) == false)
                                                        {
                                                            selectedVertexsByPedges.Add(iv);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (selectedVertexsByPedges.Count > 0)
                                        {
                                            InstanceVertex workingVertex = null;
                                            float dist = float.MaxValue;
                                            foreach (InstanceVertex v2 in selectedVertexsByPedges)
                                            {
                                                // Every candidate is tested against the arrays of
                                                // the instance edge's component, whatever component
                                                // the collection step read its cull flags from.
                                                Component comp = component;

                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                                float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                                float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                                if (allowHiddenVertex ||
                                                    v2.vertex.IsHidden() == false)
                                                {
                                                    if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                        (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                        ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                    {
                                                        double dist2 = Math.Sqrt(
                                                            (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                            (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                        if (dist2 < tolerance)
                                                        {
                                                            if (dist > dist2)
                                                            {
                                                                dist = (float)dist2;
                                                                workingVertex = v2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (workingVertex != null)
                                            {
                                                // This is the same source-to-instance transform as
                                                // in the direct instance edge search, applied to the
                                                // nearest collected instance vertex.
                                                vertexPt =
                                                    Vector3.TransformCoordinate(
                                                        Vector3.TransformCoordinate(
                                                            workingVertex.vertex.component.ar_VertexGeometryInfos[workingVertex.vertex.vertexIndexInArray].vPos_XXX,
                                                            workingVertex.vertex.component.frame.CombinedTransformationMatrix),
                                                        Matrix.Invert(((BasicVisibleObject)component.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) *
                                                            component.characterHolder.InstanceTransformMatrix);
                                                topPt = vertexPt;
                                                topItem = workingVertex;
                                            }
                                        }
                                    }
                                }
                            }
                            // When no vertex was chosen, the instance edge itself is returned with
                            // the incoming edgePt.
                            if (topItem == null)
                            {
                                topPt = edgePt;
                                topItem = workingTopItem;
                            }

                            #endregion
                        }
                        else if (workingTopItem is Polygon)
                        {
                            #region

                            /*  for a cursor over face look for 
                            1 - top parent subparent edge vert list
                            2 - top parent subparent face edge list
                            3 - sibling subparent face list
                            in 1 and 2 find most forward vert to the cursor. 
                            in 3 find nearest edge under the cursor and then nearest vert
                            */

                            Polygon p = (Polygon)objPoly;

                            // A polygon winner is first refined toward a vertex, but only when a
                            // plain Vertex hit exists; without one, control goes straight to the
                            // edge refinement below.
                            if (objVertex != null && objVertex is Vertex)
                            {
                                Vertex v = (Vertex)objVertex;

                                // The polygon's component decides the path. Without a
                                // subdivisionParentComponent, only this polygon's own corners are
                                // searched.
                                if (p.component.subdivisionParentComponent == null)
                                {
                                    // If the vertex hit is a corner of this polygon, it is
                                    // returned with the incoming vertexPt.
                                    if (p.ContainsVertex(v))
                                    {
                                        topPt = vertexPt;
                                        topItem = v;
                                    }
                                    else
                                    {
                                        Vertex workingVertex = null;
                                        float dist = float.MaxValue;

                                        Component comp = p.component;

                                        bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                        float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                        float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                        float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                        // The loop walks numVertexs_XXX corners. Corners 0 to 3
                                        // come from the fixed fields vertex0 to vertex3, and any
                                        // further corner comes from vertexsExtended; for a
                                        // six-cornered polygon, corners 4 and 5 read
                                        // vertexsExtended[0] and vertexsExtended[1]. The resulting
                                        // value indexes ar_Vertexs.
                                        for (int v2i = 0; v2i < p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX; v2i++)
                                        {
                                            int v2i2 = -1;
                                            switch (v2i)
                                            {
                                                case 0: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex0; break;
                                                case 1: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex1; break;
                                                case 2: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex2; break;
                                                case 3: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex3; break;
                                                default: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                            }

                                            Vertex v2 = (Vertex)p.component.ar_Vertexs[v2i2];
                                            // Vertices listed in
                                            // TransformManager.excludeSnappingVertices are never
                                            // candidates in this search; no other search in this
                                            // method consults that list.
                                            if (TransformManager.excludeSnappingVertices.Contains(v2) == false)
                                            {
                                                if (allowHiddenVertex ||
                                                    v2.IsHidden() == false)
                                                {
                                                    // The same cull, square, Z-range and circle tests as
                                                    // in the edge searches decide whether a corner
                                                    // qualifies, and the nearest corner wins.
                                                    if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                        (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                        ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                    {
                                                        double dist2 = Math.Sqrt(
                                                            (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                            (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                        if (dist2 < tolerance)
                                                        {
                                                            if (dist > dist2)
                                                            {
                                                                dist = (float)dist2;
                                                                workingVertex = v2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // When no corner qualifies, topItem stays null and the
                                        // edge refinement below runs.
                                        if (workingVertex != null)
                                        {
                                            vertexPt = workingVertex.ComputeWorldPosition();
                                            topPt = vertexPt;
                                            topItem = workingVertex;
                                        }
                                    }
                                }
                                else
                                {
                                    // In the subdivided case, the vertex hit is first matched
                                    // against this polygon's corners. There is no break, so after
                                    // a match the remaining corners are still scanned.
                                    for (int v2i = 0; v2i < p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX; v2i++)
                                    {
                                        int v2i2 = -1;
                                        switch (v2i)
                                        {
                                            case 0: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex0; break;
                                            case 1: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex1; break;
                                            case 2: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex2; break;
                                            case 3: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertex3; break;
                                            default: v2i2 = p.component.ar_PolyVertexInfos[p.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                        }

                                        if ((Vertex)p.component.ar_Vertexs[v2i2] == v)
                                        {
                                            topPt = vertexPt;
                                            topItem = v;
                                        }
                                    }

                                    if (topItem == null)
                                    {
                                        // Next, the vertex hit is matched against the corners of
                                        // every polygon that GetSubPolys returns for the polygon
                                        // given by GetTopSubParentPoly, using an ArrayList copy of
                                        // that result.
                                        ArrayList siblingPolys = new ArrayList(Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(p)));
                                        foreach (Polygon siblingPoly in siblingPolys)
                                        {
                                            for (int v2i = 0; v2i < siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].numVertexs_XXX; v2i++)
                                            {
                                                int v2i2 = -1;
                                                switch (v2i)
                                                {
                                                    case 0: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex0; break;
                                                    case 1: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex1; break;
                                                    case 2: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex2; break;
                                                    case 3: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex3; break;
                                                    default: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                                }

                                                if ((Vertex)siblingPoly.component.ar_Vertexs[v2i2] == v)
                                                {
                                                    topPt = vertexPt;
                                                    topItem = v;
                                                    break;
                                                }
                                            }
                                            // The inner break only leaves the corner loop, so this
                                            // check is what stops the outer loop at the first
                                            // match.
                                            if (topItem != null) break;
                                        }
                                    }

                                    // If the vertex hit is still unmatched, qualifying corners of
                                    // those sibling polygons are collected once each for a
                                    // nearest-to-cursor pass.
                                    if (topItem == null)
                                    {
                                        ArrayList siblingPolys = new ArrayList(Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(p)));
                                        ArrayList selectedVertexsBySiblingPoly = new ArrayList();

                                        foreach (Polygon siblingPoly in siblingPolys)
                                        {
                                            for (int v2i = 0; v2i < siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].numVertexs_XXX; v2i++)
                                            {
                                                int v2i2 = -1;
                                                switch (v2i)
                                                {
                                                    case 0: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex0; break;
                                                    case 1: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex1; break;
                                                    case 2: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex2; break;
                                                    case 3: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex3; break;
                                                    default: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                                }

                                                Vertex v2 = (Vertex)siblingPoly.component.ar_Vertexs[v2i2];

                                                // During collection, cull flags come from each
                                                // corner's own component.
                                                Component comp = v2.component;

                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                // Corners whose
                                                // vertexSubdivisionInfosTopParentVertexIndex entry
                                                // is -1 are left out of the collection.
                                                if (comp.vertexSubdivisionInfosTopParentVertexIndex[v2.vertexIndexInArray] != -1)
                                                {
                                                    if (allowHiddenVertex ||
                                                        v2.IsHidden() == false)
                                                    {
                                                        if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                            selectedVertexsBySiblingPoly.Contains(v2) == false)
                                                        {
                                                            selectedVertexsBySiblingPoly.Add(v2);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (selectedVertexsBySiblingPoly.Count > 0)
                                        {
                                            Vertex workingVertex = null;
                                            float dist = float.MaxValue;

                                            // The distance tests read every candidate against the
                                            // arrays of the first collected vertex's component.
                                            Component comp = (Component)((Vertex)selectedVertexsBySiblingPoly[0]).component;

                                            foreach (Vertex v2 in selectedVertexsBySiblingPoly)
                                            {
                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                                float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                                float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                                if (allowHiddenVertex ||
                                                    v2.IsHidden() == false)
                                                {
                                                    if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                        (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                        ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                    {
                                                        double dist2 = Math.Sqrt(
                                                            (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                            (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                        if (dist2 < tolerance)
                                                        {
                                                            if (dist > dist2)
                                                            {
                                                                dist = (float)dist2;
                                                                workingVertex = v2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // The nearest collected corner replaces the polygon,
                                            // and its point comes from ComputeWorldPosition.
                                            if (workingVertex != null)
                                            {
                                                vertexPt = workingVertex.ComputeWorldPosition();
                                                topPt = vertexPt;
                                                topItem = workingVertex;
                                            }
                                        }
                                    }
                                }
                            }
                            // This is reached when no vertex was chosen. The polygon is now
                            // refined toward an edge, but only when a plain Edge hit exists.
                            if (topItem == null)
                            {
                                // polyEdges is the polygon's edge array from
                                // BasePolygon.GetEdgeArray, and the non-subdivided search uses it
                                // both for the membership test and as its candidate list.
                                BaseEdge[] polyEdges = ((BasePolygon)p).GetEdgeArray();
                                if (objEdge != null && objEdge is Edge)
                                {
                                    Edge toPickEdge = (Edge)objEdge;
                                    Component component = p.component;
                                    // As with vertices, the polygon's component decides between
                                    // the direct edge search and the subdivision-aware one.
                                    if (component.subdivisionParentComponent == null)
                                    {
                                        // An edge hit that is one of the polygon's edges wins,
                                        // with the incoming edgePt.
                                        if (toPickEdge.Contains(polyEdges))
                                        {
                                            topPt = edgePt;

                                            topItem = toPickEdge;

                                        }
                                        else
                                        {
                                            // The edge cull flags use the same target selector,
                                            // falling back to set 0 for any index other than 1, 2
                                            // or 3.
                                            bool[] ar_EdgeCullInfos = component.ar_EdgeCullInfos0;
                                            if (workingSelectPresentTargetIndex == 1)
                                                ar_EdgeCullInfos = component.ar_EdgeCullInfos1;
                                            else if (workingSelectPresentTargetIndex == 2) ar_EdgeCullInfos = component.ar_EdgeCullInfos2;
                                            else if (workingSelectPresentTargetIndex == 3) ar_EdgeCullInfos = component.ar_EdgeCullInfos3;

                                            Edge searchEdge = null;
                                            float dist = float.MaxValue;

                                            foreach (Edge pe in polyEdges)
                                            {
                                                // An edge qualifies when it is not hidden, not
                                                // culled, and IsCursorOverEdge reports the cursor
                                                // within tolerance. Among those, the smallest
                                                // offcursorPt wins, and on a tie the earlier edge is
                                                // kept. Hidden edges are excluded even when
                                                // allowHiddenVertex is true, because that flag is
                                                // only consulted for vertices.
                                                if (!((BaseEdge)pe).IsHidden() &&
                                                    ar_EdgeCullInfos[pe.edgeIndexInArray] == false &&
                                                    component.IsCursorOverEdge(x, y, pe, tolerance) &&
                                                    dist > pe.component.ar_EdgeScrPresentInfos[pe.edgeIndexInArray].offcursorPt)
                                                {
                                                    searchEdge = pe;
                                                    dist = pe.component.ar_EdgeScrPresentInfos[pe.edgeIndexInArray].offcursorPt;
                                                }
                                            }
                                            if (searchEdge != null)
                                            {
                                                Vector3 vA = searchEdge.GetVertA().ComputeWorldPosition();
                                                Vector3 vB = searchEdge.GetVertB().ComputeWorldPosition();

                                                // The returned point is interpolated between the two
                                                // endpoint world positions by rayIntersectPos. With
                                                // A at (0,0,0), B at (10,0,0) and rayIntersectPos
                                                // 0.3, the point is (3,0,0).
                                                edgePt = vA + searchEdge.component.ar_EdgeScrPresentInfos[searchEdge.edgeIndexInArray].rayIntersectPos * (vB - vA);
                                                topPt = edgePt;
                                                topItem = searchEdge;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // In the subdivided case, the edge hit is first matched by
                                        // reference against the polygon's own edges, with the
                                        // first match ending the scan.
                                        foreach (BaseEdge pedge in polyEdges)
                                            if (pedge == toPickEdge)
                                            {
                                                topPt = edgePt;
                                                topItem = toPickEdge;
                                                break;
                                            }

                                        if (topItem == null)
                                        {
                                            // Then it is matched against the edges of each sibling
                                            // polygon from GetSubPolys of GetTopSubParentPoly; the
                                            // check after the inner loop stops the outer loop at
                                            // the first match.
                                            foreach (Polygon siblingPoly in Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(p)))
                                            {
                                                foreach (BaseEdge pedge in ((BasePolygon)siblingPoly).GetEdgeArray())
                                                    if (pedge == toPickEdge)
                                                    {
                                                        topPt = edgePt;
                                                        topItem = toPickEdge;
                                                        break;
                                                    }
                                                if (topItem != null) break;
                                            }
                                        }
                                        // If the edge hit matched neither, a nearest-edge search
                                        // runs over all the sibling polygons' edges, using cull
                                        // flags from the polygon's component.
                                        if (topItem == null)
                                        {
                                            bool[] ar_EdgeCullInfos = component.ar_EdgeCullInfos0;
                                            if (workingSelectPresentTargetIndex == 1)
                                                ar_EdgeCullInfos = component.ar_EdgeCullInfos1;
                                            else if (workingSelectPresentTargetIndex == 2) ar_EdgeCullInfos = component.ar_EdgeCullInfos2;
                                            else if (workingSelectPresentTargetIndex == 3) ar_EdgeCullInfos = component.ar_EdgeCullInfos3;

                                            // Collected edges must be visible, not culled, and
                                            // have a GetTopSubParentEdge; the Contains check keeps
                                            // an edge shared by two siblings from being added
                                            // twice.
                                            ArrayList pedgesBySiblingPoly = new ArrayList();

                                            foreach (Polygon pc in Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(p)))
                                            {
                                                foreach (Edge pe in ((BasePolygon)pc).GetEdgeArray())
                                                    if (!((BaseEdge)pe).IsHidden() &&
                                                        ar_EdgeCullInfos[pe.edgeIndexInArray] == false &&
                                                        pe.GetTopSubParentEdge() != null &&//not straight lines
                                                        pedgesBySiblingPoly.Contains(pe) == false)
                                                    {
                                                        pedgesBySiblingPoly.Add(pe);
                                                    }
                                            }
                                            Edge searchEdge = null;
                                            float dist = float.MaxValue;

                                            // Visibility and cull are checked again before the
                                            // cursor test, and the smallest offcursorPt wins, as
                                            // in the direct search.
                                            foreach (Edge pe in pedgesBySiblingPoly)
                                                if (!((BaseEdge)pe).IsHidden() &&
                                                        ar_EdgeCullInfos[pe.edgeIndexInArray] == false &&
                                                    component.IsCursorOverEdge(x, y, pe, tolerance) &&
                                                    dist > pe.component.ar_EdgeScrPresentInfos[pe.edgeIndexInArray].offcursorPt)
                                                {
                                                    searchEdge = pe;
                                                    dist = pe.component.ar_EdgeScrPresentInfos[pe.edgeIndexInArray].offcursorPt;
                                                }
                                            if (searchEdge != null)
                                            {
                                                Vector3 vA = searchEdge.GetVertA().ComputeWorldPosition();
                                                Vector3 vB = searchEdge.GetVertB().ComputeWorldPosition();

                                                // The point is interpolated between the world
                                                // positions of the chosen edge's endpoints by its
                                                // rayIntersectPos.
                                                edgePt = vA + searchEdge.component.ar_EdgeScrPresentInfos[searchEdge.edgeIndexInArray].rayIntersectPos * (vB - vA);
                                                topPt = edgePt;
                                                topItem = searchEdge;
                                            }
                                        }
                                    }
                                }
                            }
                            // If neither a vertex nor an edge was chosen, the polygon itself is
                            // returned with the incoming polyPt.
                            if (topItem == null)
                            {
                                topPt = polyPt;
                                topItem = workingTopItem;
                            }

                            #endregion
                        }
                        else if (workingTopItem is InstancePolygon)
                        {
                            #region

                            /*  for a cursor over face look for 
                            1 - top parent subparent edge vert list
                            2 - top parent subparent face edge list
                            3 - sibling subparent face list
                            in 1 and 2 find most forward vert to the cursor. 
                            in 3 find nearest edge under the cursor and then nearest vert
                            */

                            InstancePolygon ip = (InstancePolygon)objPoly;
                            // component is the instance polygon's component. Source geometry is
                            // reached through ip.polygon and mapped back through this component's
                            // vertex and edge tables.
                            Component component = (Component)ip.component;
                            // m is the source-to-instance matrix: the inverse of the source
                            // character object's ObjectMatrix times the holder's
                            // InstanceTransformMatrix. It is computed once and applied to edge
                            // endpoints below, while the vertex paths build the same product
                            // inline.
                            Matrix m = Matrix.Invert(((BasicVisibleObject)component.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) *
                                        component.characterHolder.InstanceTransformMatrix;

                            // Vertex refinement of an instance polygon needs an InstanceVertex
                            // hit; any other vertex hit goes straight to the edge step.
                            if (objVertex != null && objVertex is InstanceVertex)
                            {
                                InstanceVertex v = (InstanceVertex)objVertex;

                                // The subdivision test reads the source component, as the instance
                                // edge branch does.
                                if (component.instanceSourceComponent.subdivisionParentComponent == null)
                                {
                                    // ContainsVertex is asked about the source vertex behind the
                                    // instance vertex hit, because ip.polygon is a source polygon.
                                    if (ip.polygon.ContainsVertex(v.vertex))
                                    {
                                        topPt = vertexPt;
                                        topItem = v;
                                    }
                                    else
                                    {
                                        Component comp = component;
                                        bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                        float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                        float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                        float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                        if (workingSelectPresentTargetIndex == 1)
                                            ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                        else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                        else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                        InstanceVertex workingVertex = null;
                                        float dist = float.MaxValue;

                                        // The source polygon's corners are walked with the same
                                        // fixed-field and vertexsExtended split as for plain
                                        // polygons.
                                        for (int v2i = 0; v2i < ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].numVertexs_XXX; v2i++)
                                        {
                                            int v2i2 = -1;
                                            switch (v2i)
                                            {
                                                case 0: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex0; break;
                                                case 1: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex1; break;
                                                case 2: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex2; break;
                                                case 3: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex3; break;
                                                default: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                            }

                                            Vertex v2 = (Vertex)ip.polygon.component.ar_Vertexs[v2i2];
                                            // Each source corner is mapped to its InstanceVertex,
                                            // and that instance vertex's vertexIndexInArray
                                            // indexes the instance component's arrays.
                                            InstanceVertex iv2 = (InstanceVertex)component.vertex_instanceVertex_table[v2];
                                            // The hidden state comes from the source vertex behind
                                            // the mapped instance vertex.
                                            if (allowHiddenVertex ||
                                                        !iv2.vertex.IsHidden())
                                            {
                                                if (ar_VertexCullInfos[iv2.vertexIndexInArray] == false &&
                                                    Math.Abs(ar_VertexScrPresentInfosScrX[iv2.vertexIndexInArray] - x) < tolerance &&
                                                    Math.Abs(ar_VertexScrPresentInfosScrY[iv2.vertexIndexInArray] - y) < tolerance &&
                                                    (ar_VertexScrPresentInfosScrZ[iv2.vertexIndexInArray] > 0 &&
                                                    ar_VertexScrPresentInfosScrZ[iv2.vertexIndexInArray] < 1))
                                                {
                                                    double dist2 = Math.Sqrt(
                                                        (ar_VertexScrPresentInfosScrX[iv2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[iv2.vertexIndexInArray] - x) +
                                                        (ar_VertexScrPresentInfosScrY[iv2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[iv2.vertexIndexInArray] - y));
                                                    if (dist2 < tolerance)
                                                    {
                                                        if (dist > dist2)
                                                        {
                                                            dist = (float)dist2;
                                                            workingVertex = iv2;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (workingVertex != null)
                                        {
                                            // The nearest corner's position is taken from the
                                            // source geometry and moved into instance placement,
                                            // just as in the instance edge search.
                                            vertexPt =
                                                Vector3.TransformCoordinate(
                                                    Vector3.TransformCoordinate(
                                                        workingVertex.vertex.component.ar_VertexGeometryInfos[workingVertex.vertex.vertexIndexInArray].vPos_XXX,
                                                        workingVertex.vertex.component.frame.CombinedTransformationMatrix),
                                                    Matrix.Invert(((BasicVisibleObject)component.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) *
                                                        component.characterHolder.InstanceTransformMatrix);
                                            topPt = vertexPt;
                                            topItem = workingVertex;
                                        }
                                    }
                                }
                                else
                                {
                                    // In the subdivided case, each source corner is mapped to its
                                    // instance vertex and compared with the hit. There is no
                                    // break, so scanning continues after a match.
                                    for (int v2i = 0; v2i < ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].numVertexs_XXX; v2i++)
                                    {
                                        int v2i2 = -1;
                                        switch (v2i)
                                        {
                                            case 0: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex0; break;
                                            case 1: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex1; break;
                                            case 2: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex2; break;
                                            case 3: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertex3; break;
                                            default: v2i2 = ip.polygon.component.ar_PolyVertexInfos[ip.polygon.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                        }

                                        Vertex v2 = (Vertex)ip.polygon.component.ar_Vertexs[v2i2];
                                        if ((InstanceVertex)component.vertex_instanceVertex_table[v2] == v)
                                        {
                                            topPt = vertexPt;
                                            topItem = v;
                                        }
                                    }

                                    // Next, the hit is compared with the mapped corners of the
                                    // sibling polygons from GetSubPolys of GetTopSubParentPoly,
                                    // stopping at the first match.
                                    if (topItem == null)
                                    {
                                        ArrayList siblingPolys = new ArrayList(Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(ip.polygon)));
                                        foreach (Polygon siblingPoly in siblingPolys)
                                        {
                                            for (int v2i = 0; v2i < siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].numVertexs_XXX; v2i++)
                                            {
                                                int v2i2 = -1;
                                                switch (v2i)
                                                {
                                                    case 0: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex0; break;
                                                    case 1: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex1; break;
                                                    case 2: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex2; break;
                                                    case 3: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex3; break;
                                                    default: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                                }

                                                Vertex v2 = (Vertex)siblingPoly.component.ar_Vertexs[v2i2];
                                                if ((InstanceVertex)component.vertex_instanceVertex_table[v2] == v)
                                                {
                                                    topPt = vertexPt;
                                                    topItem = v;
                                                    break;
                                                }
                                            }
                                            if (topItem != null) break;
                                        }
                                    }

                                    // If the hit is still unmatched, the mapped corners of the
                                    // sibling polygons are collected, once each, for a nearest
                                    // pass.
                                    if (topItem == null)
                                    {
                                        ArrayList siblingPolys = new ArrayList(Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(ip.polygon)));
                                        ArrayList selectedVertexsBySiblingPoly = new ArrayList();

                                        foreach (Polygon siblingPoly in siblingPolys)
                                        {
                                            for (int v2i = 0; v2i < siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].numVertexs_XXX; v2i++)
                                            {
                                                int v2i2 = -1;
                                                switch (v2i)
                                                {
                                                    case 0: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex0; break;
                                                    case 1: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex1; break;
                                                    case 2: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex2; break;
                                                    case 3: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertex3; break;
                                                    default: v2i2 = siblingPoly.component.ar_PolyVertexInfos[siblingPoly.polyIndexInArray].vertexsExtended[v2i - 4]; break;
                                                }

                                                Vertex v2 = (Vertex)siblingPoly.component.ar_Vertexs[v2i2];
                                                // Candidates are mapped to InstanceVertex before
                                                // collection, so duplicates are recognised by
                                                // instance vertex.
                                                InstanceVertex iv2 = (InstanceVertex)component.vertex_instanceVertex_table[v2];
                                                Component comp = (Component)iv2.component;

                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                // The -1 test uses the source vertex's component and
                                                // index, while the cull test that follows uses the
                                                // instance vertex's index into the cull array of the
                                                // instance vertex's component.
                                                if (v2.component.vertexSubdivisionInfosTopParentVertexIndex[v2.vertexIndexInArray] != -1)
                                                {
                                                    if (allowHiddenVertex ||
                                                        v2.IsHidden() == false)
                                                    {
                                                        if (ar_VertexCullInfos[iv2.vertexIndexInArray] == false &&
                                                            selectedVertexsBySiblingPoly.Contains(iv2) == false)
                                                        {
                                                            selectedVertexsBySiblingPoly.Add(iv2);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (selectedVertexsBySiblingPoly.Count > 0)
                                        {
                                            InstanceVertex workingVertex = null;
                                            float dist = float.MaxValue;

                                            foreach (InstanceVertex v2 in selectedVertexsBySiblingPoly)
                                            {
                                                // Every candidate is tested against the instance
                                                // polygon's component arrays.
                                                Component comp = component;

                                                bool[] ar_VertexCullInfos = comp.ar_VertexCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexCullInfos = comp.ar_VertexCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexCullInfos = comp.ar_VertexCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexCullInfos = comp.ar_VertexCullInfos3;

                                                float[] ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrX = comp.ar_VertexScrPresentInfosScrX3;

                                                float[] ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrY = comp.ar_VertexScrPresentInfosScrY3;

                                                float[] ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_VertexScrPresentInfosScrZ = comp.ar_VertexScrPresentInfosScrZ3;

                                                if (allowHiddenVertex ||
                                                    v2.vertex.IsHidden() == false)
                                                {
                                                    if (ar_VertexCullInfos[v2.vertexIndexInArray] == false &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) < tolerance &&
                                                        Math.Abs(ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) < tolerance &&
                                                        (ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] > 0 &&
                                                        ar_VertexScrPresentInfosScrZ[v2.vertexIndexInArray] < 1))
                                                    {
                                                        double dist2 = Math.Sqrt(
                                                            (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) * (ar_VertexScrPresentInfosScrX[v2.vertexIndexInArray] - x) +
                                                            (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y) * (ar_VertexScrPresentInfosScrY[v2.vertexIndexInArray] - y));
                                                        if (dist2 < tolerance)
                                                        {
                                                            if (dist > dist2)
                                                            {
                                                                dist = (float)dist2;
                                                                workingVertex = v2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (workingVertex != null)
                                            {
                                                vertexPt =
                                                    Vector3.TransformCoordinate(
                                                        Vector3.TransformCoordinate(
                                                            workingVertex.vertex.component.ar_VertexGeometryInfos[workingVertex.vertex.vertexIndexInArray].vPos_XXX,
                                                            workingVertex.vertex.component.frame.CombinedTransformationMatrix),
                                                        Matrix.Invert(((BasicVisibleObject)component.instanceSourceComponent.characterHolder.CharacterObject).ObjectMatrix) *
                                                            component.characterHolder.InstanceTransformMatrix);
                                                // The nearest collected instance vertex replaces the
                                                // polygon, with its instance-placed point.
                                                topPt = vertexPt;
                                                topItem = workingVertex;
                                            }
                                        }
                                    }
                                }
                            }
                            // Edge refinement for an instance polygon needs an InstanceEdge hit;
                            // with any other edge hit, or none, the polygon fallback below
                            // follows.
                            if (topItem == null && objEdge != null && objEdge is InstanceEdge)
                            {
                                #region

                                /*  for a cursor over face look for 
                                1 - top parent subparent edge vert list
                                2 - top parent subparent face edge list
                                3 - sibling subparent face list
                                in 1 and 2 find most forward vert to the cursor. 
                                in 3 find nearest edge under the cursor and then nearest vert
                                */
                                InstanceEdge ie = (InstanceEdge)objEdge;
                                // pedges holds the source polygon's edges, and each is mapped
                                // through edge_instanceEdge_table before any cull or cursor test.
                                BaseEdge[] pedges = ip.polygon.GetEdgeArray();
                                // This subdivision check reads the source component, as the
                                // vertex search above does.
                                if (component.instanceSourceComponent.subdivisionParentComponent == null)
                                {
                                    // ie.edge.Contains is given the source edge array, so the hit
                                    // counts when its source edge belongs to the polygon.
                                    if (ie.edge.Contains(pedges))
                                    {
                                        topPt = edgePt;
                                        topItem = ie;
                                    }
                                    else
                                    {
                                        InstanceEdge workingEdge = null;
                                        float dist = float.MaxValue;
                                        foreach (Edge e in pedges)
                                        {
                                            // Each source edge is mapped to its InstanceEdge, and
                                            // that instance edge's component supplies the cull
                                            // flags and offcursorPt.
                                            InstanceEdge ie2 = (InstanceEdge)component.edge_instanceEdge_table[e];
                                            bool[] ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos0;
                                            if (workingSelectPresentTargetIndex == 1)
                                                ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos1;
                                            else if (workingSelectPresentTargetIndex == 2) ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos2;
                                            else if (workingSelectPresentTargetIndex == 3) ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos3;

                                            // The hidden state is read from the source edge, and
                                            // the cursor test is IsCursorOverInstanceEdge on the
                                            // instance polygon's component.
                                            if (e.IsHidden() == false &&
                                                ar_EdgeCullInfos[ie2.edgeIndexInArray] == false &&
                                                component.IsCursorOverInstanceEdge(x, y, ie2, tolerance) &&
                                                dist > ((Component)ie2.component).ar_EdgeScrPresentInfos[ie2.edgeIndexInArray].offcursorPt)
                                            {
                                                workingEdge = ie2;
                                                dist = ((Component)ie2.component).ar_EdgeScrPresentInfos[ie2.edgeIndexInArray].offcursorPt;
                                            }
                                        }
                                        if (workingEdge != null)
                                        {
                                            Vector3 vecA = workingEdge.edge.GetVertA().ComputeWorldPosition();
                                            Vector3 vecB = workingEdge.edge.GetVertB().ComputeWorldPosition();

                                            // The source endpoints from ComputeWorldPosition are
                                            // moved into instance placement by m before
                                            // interpolation. For example, if m is a pure
                                            // translation by (5,0,0), endpoints (0,0,0) and
                                            // (10,0,0) become (5,0,0) and (15,0,0), and a
                                            // rayIntersectPos of 0.5 gives (10,0,0).
                                            Vector3 vecAA = Vector3.TransformCoordinate(vecA, m);
                                            Vector3 vecBB = Vector3.TransformCoordinate(vecB, m);

                                            edgePt = vecAA + ((Component)workingEdge.component).ar_EdgeScrPresentInfos[workingEdge.edgeIndexInArray].rayIntersectPos * (vecBB - vecAA);
                                            topPt = edgePt;
                                            topItem = workingEdge;
                                        }
                                    }
                                }
                                else
                                {
                                    // In the subdivided case, the hit's source edge is first
                                    // matched by reference against the polygon's own edges.
                                    foreach (Edge e in pedges)
                                        if (e == ie.edge)
                                        {
                                            topPt = edgePt;
                                            topItem = ie;
                                            break;
                                        }
                                    if (topItem == null)
                                    {
                                        // Then the hit's source edge is matched against each
                                        // sibling polygon's edges, with the check after the inner
                                        // loop ending the search at the first match.
                                        foreach (Polygon siblingPoly in Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(ip.polygon)))
                                        {
                                            foreach (Edge pedge in siblingPoly.GetEdgeArray())
                                                if (pedge == ie.edge)
                                                {
                                                    topPt = edgePt;
                                                    topItem = ie;
                                                    break;
                                                }
                                            if (topItem != null) break;
                                        }
                                    }
                                    if (topItem == null)
                                    {
                                        // Candidates are collected as InstanceEdge objects, so the
                                        // Contains check removes repeats by instance edge.
                                        ArrayList pedgesBySiblingPoly = new ArrayList();

                                        foreach (Polygon pc in Polygon.GetSubPolys(Polygon.GetTopSubParentPoly(ip.polygon)))
                                        {
                                            BaseEdge[] pedgesa2 = pc.GetEdgeArray();
                                            foreach (Edge e in pedgesa2)
                                            {
                                                InstanceEdge ie2 = (InstanceEdge)component.edge_instanceEdge_table[e];
                                                bool[] ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos0;
                                                if (workingSelectPresentTargetIndex == 1)
                                                    ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos1;
                                                else if (workingSelectPresentTargetIndex == 2) ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos2;
                                                else if (workingSelectPresentTargetIndex == 3) ar_EdgeCullInfos = ((Component)ie2.component).ar_EdgeCullInfos3;

                                                if (e.IsHidden() == false &&
                                                    ar_EdgeCullInfos[ie2.edgeIndexInArray] == false &&
                                                ((Edge)e).GetTopSubParentEdge() != null &&//not straight lines
                                                pedgesBySiblingPoly.Contains(ie2) == false)
                                                {
                                                    pedgesBySiblingPoly.Add(ie2);
                                                }
                                            }
                                        }
                                        InstanceEdge workingEdge = null;
                                        float dist = float.MaxValue;

                                        // Cull flags are selected again for each candidate from
                                        // that instance edge's own component.
                                        foreach (InstanceEdge e2 in pedgesBySiblingPoly)
                                        {
                                            bool[] ar_EdgeCullInfos = ((Component)e2.component).ar_EdgeCullInfos0;
                                            if (workingSelectPresentTargetIndex == 1)
                                                ar_EdgeCullInfos = ((Component)e2.component).ar_EdgeCullInfos1;
                                            else if (workingSelectPresentTargetIndex == 2) ar_EdgeCullInfos = ((Component)e2.component).ar_EdgeCullInfos2;
                                            else if (workingSelectPresentTargetIndex == 3) ar_EdgeCullInfos = ((Component)e2.component).ar_EdgeCullInfos3;

                                            // The smallest offcursorPt among the visible, unculled
                                            // edges under the cursor wins, and on a tie the
                                            // earlier edge is kept.
                                            if (e2.edge.IsHidden() == false &&
                                                    ar_EdgeCullInfos[e2.edgeIndexInArray] == false &&
                                                component.IsCursorOverInstanceEdge(x, y, e2, tolerance) &&
                                                dist > ((Component)e2.component).ar_EdgeScrPresentInfos[e2.edgeIndexInArray].offcursorPt)
                                            {
                                                workingEdge = e2;
                                                dist = ((Component)e2.component).ar_EdgeScrPresentInfos[e2.edgeIndexInArray].offcursorPt;
                                            }
                                        }
                                        if (workingEdge != null)
                                        {
                                            Vector3 vecA = workingEdge.edge.GetVertA().ComputeWorldPosition();
                                            Vector3 vecB = workingEdge.edge.GetVertB().ComputeWorldPosition();

                                            Vector3 vecAA = Vector3.TransformCoordinate(vecA, m);
                                            Vector3 vecBB = Vector3.TransformCoordinate(vecB, m);

                                            // The point is interpolated along the instance-placed
                                            // endpoints, as in the direct instance edge search.
                                            edgePt = vecAA + ((Component)workingEdge.component).ar_EdgeScrPresentInfos[workingEdge.edgeIndexInArray].rayIntersectPos * (vecBB - vecAA);
                                            topPt = edgePt;
                                            topItem = workingEdge;
                                        }
                                    }
                                }

                                #endregion

                            }
                            // If no vertex or edge was chosen, the instance polygon is returned
                            // with the incoming polyPt.
                            if (topItem == null)
                            {
                                topPt = polyPt;
                                topItem = workingTopItem; ;
                            }

                            #endregion
                        }
                    }
                }
                // The display-based filter runs only when the caller has not set
                // dismissWirePolygonCondition and IgnoreWiredPolygonOnSelection_Used is true.
                if (dismissWirePolygonCondition == false)
                {
                    if (modelDesigner.IgnoreWiredPolygonOnSelection_Used)
                    {
                        #region
                        // Any exception inside the filter is caught and discarded. topItem then
                        // keeps whatever value it had when the exception was thrown, and the
                        // filter never changes topPt.
                        try
                        {
                            if (topItem != null)
                            {
                                // Only polygon results are filtered; vertex and edge results pass
                                // through untouched.
                                if (topItem is Polygon || topItem is InstancePolygon)
                                {
                                    CharacterHolder characterHolder;
                                    if (topItem is Polygon)
                                    {
                                        // The holder comes from the polygon's component, and for
                                        // an instance polygon from its source polygon's component.
                                        characterHolder = (CharacterHolder)((Polygon)topItem).component.characterHolder;
                                    }
                                    else
                                    {
                                        characterHolder = (CharacterHolder)((InstancePolygon)topItem).polygon.component.characterHolder;
                                    }

                                    Character chr;
                                    CharacterHolder characterHolder2;
                                    // For an instance holder, both the character flags and the
                                    // Selected state are read from instanceSourceCharacterHolder,
                                    // so an instance is filtered by its source's settings.
                                    if (characterHolder.isInstance)
                                    {
                                        chr = characterHolder.instanceSourceCharacterHolder.CharacterObject;
                                        characterHolder2 = characterHolder.instanceSourceCharacterHolder;
                                    }
                                    else
                                    {
                                        chr = characterHolder.CharacterObject;
                                        characterHolder2 = characterHolder;
                                    }
                                    // The four checks are independent, and each one can only clear
                                    // topItem, so a polygon is dropped if any of them applies. The
                                    // first drops transparent characters while
                                    // IgnoreTransparentPolygonOnSelection is set.
                                    if (chr.drawInTransparent &&
                                        modelDesigner.IgnoreTransparentPolygonOnSelection)
                                    {
                                        // Clearing topItem leaves topPt holding the polygon's
                                        // point, so callers must test topItem rather than topPt.
                                        topItem = null;
                                    }

                                    // A character drawn in wireframe never yields a polygon result
                                    // while this filter is active.
                                    if (chr.drawInWireFrame)
                                    {
                                        topItem = null;
                                    }
                                    // When showMeshSelected is false, polygons of selected holders
                                    // are dropped; the next check drops those of unselected
                                    // holders when showMeshUnselected is false. With both false,
                                    // every polygon result is dropped.
                                    if (modelDesigner.graphicWindow.selectedPresentTarget.showMeshSelected == false &&
                                        characterHolder2.Selected)
                                    {
                                        topItem = null;
                                    }
                                    if (modelDesigner.graphicWindow.selectedPresentTarget.showMeshUnselected == false &&
                                        characterHolder2.Selected == false)
                                    {
                                        topItem = null;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        #endregion
                    }
                }
            }
        }

        #endregion
    }
}
