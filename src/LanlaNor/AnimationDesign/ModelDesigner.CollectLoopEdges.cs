using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region loop and ring walking

        /// <summary>
        /// The edge that continues a loop from edge across vertC: only through a vertex with one
        /// closed fan of four edges (a regular grid vertex), where it is the opposite edge.
        /// </summary>
        private static Edge GetNextLoopEdge(Edge edge, BaseVertex vertC)
        {
            ArrayList fans = BaseVertex.GetOrderedEdges(vertC);
            if (fans.Count != 1)
            {
                return null;
            }
            ArrayList fan = (ArrayList)fans[0];
            if (fan.Count != 4)
            {
                return null;
            }
            BaseComponent c = vertC.component;
            for (int i = 0; i < 4; i++)
            {
                BaseEdge e = c.ar_Edges[(int)fan[i]];
                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                {
                    return null;
                }
            }
            int index = fan.IndexOf(edge.edgeIndexInArray);
            if (index < 0)
            {
                return null;
            }
            return (Edge)c.ar_Edges[(int)fan[(index + 2) % 4]];
        }

        /// <summary>The one other border edge at vertC, which continues an open (border) loop; null when there is none or more than one.</summary>
        private static Edge GetNextOpenLoopEdge(Edge edge, BaseVertex vertC)
        {
            Edge candidate = null;
            foreach (BaseEdge e in BaseVertex.GetEdgeArray(vertC))
            {
                if (e == edge || e.IsHidden())
                {
                    continue;
                }
                if (BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null)
                {
                    if (candidate != null)
                    {
                        return null;
                    }
                    candidate = (Edge)e;
                }
            }
            return candidate;
        }

        /// <summary>The edge across poly from edge: the opposite edge of a quad, or of a triangle that links quads when allowed.</summary>
        private Edge GetNextRingEdge(Edge edge, BasePolygon poly, bool allowNonQuad)
        {
            if (poly == null || poly.hidden)
            {
                return null;
            }
            int eCount = BasePolygon.GetEdgeArray(poly).Length;
            if (eCount == 4)
            {
                return GetQuadPolyOppositeEdge(poly, edge);
            }
            if (eCount == 3 && allowNonQuad)
            {
                return GetTriPolyOppositeEdge(poly, edge);
            }
            return null;
        }

        /// <summary>
        /// Walks from edge in one direction (across vertex vertC for loops, into poly for rings)
        /// and returns the edges met, not including edge. closed is set when the walk comes back
        /// to edge.
        /// </summary>
        private ArrayList WalkLoopOrRing(Edge edge, BaseVertex vertC, BasePolygon poly, bool ring, bool open, bool hardEdgesOnly, bool allowNonQuad, out bool closed)
        {
            ArrayList walked = new ArrayList();
            closed = false;
            Edge current = edge;
            while (true)
            {
                Edge next;
                if (ring)
                {
                    next = GetNextRingEdge(current, poly, allowNonQuad);
                }
                else
                {
                    next = open ? GetNextOpenLoopEdge(current, vertC) : GetNextLoopEdge(current, vertC);
                }
                if (next == null || next.IsHidden())
                {
                    break;
                }
                if (next == edge)
                {
                    closed = true;
                    break;
                }
                if (walked.Contains(next) || (hardEdgesOnly && !BaseEdge.IsHardEdge(next)))
                {
                    break;
                }
                walked.Add(next);
                if (ring)
                {
                    poly = BaseEdge.GetPolyA(next) != poly ? BaseEdge.GetPolyA(next) : BaseEdge.GetPolyB(next);
                }
                else
                {
                    vertC = BaseEdge.GetVertA(next) != vertC ? BaseEdge.GetVertA(next) : BaseEdge.GetVertB(next);
                }
                current = next;
            }
            return walked;
        }

        /// <summary>
        /// The whole loop (or ring) through edge, in walking order. For a closed loop the list
        /// starts at edge; for an open one it runs from one end to the other.
        /// </summary>
        private ArrayList CollectOrderedLoop(Edge edge, bool ring, bool open, bool hardEdgesOnly, bool allowNonQuad, out bool closed)
        {
            ArrayList forward = WalkLoopOrRing(edge, BaseEdge.GetVertB(edge), BaseEdge.GetPolyA(edge), ring, open, hardEdgesOnly, allowNonQuad, out closed);
            ArrayList loop = new ArrayList();
            if (!closed)
            {
                bool closedBack;
                ArrayList backward = WalkLoopOrRing(edge, BaseEdge.GetVertA(edge), BaseEdge.GetPolyB(edge), ring, open, hardEdgesOnly, allowNonQuad, out closedBack);
                backward.Reverse();
                loop.AddRange(backward);
            }
            loop.Add(edge);
            loop.AddRange(forward);
            return loop;
        }

        /// <summary>
        /// Picks from an ordered loop what the flags ask for: with userMultiEdges and a reference
        /// edge on the loop, the stretch from edge to refEdge (the shorter way round with
        /// userMultiEdgesLesser); with autoMultiEdges the whole loop; otherwise edge alone.
        /// </summary>
        private static ArrayList PickLoopPart(ArrayList loop, bool closed, Edge edge, Edge refEdge, bool autoMultiEdges, bool userMultiEdges, bool userMultiEdgesLesser)
        {
            if (userMultiEdges && refEdge != null && refEdge != edge && loop.Contains(refEdge))
            {
                if (closed && !userMultiEdgesLesser)
                {
                    ArrayList part = new ArrayList();
                    int ia = loop.IndexOf(edge), ib = loop.IndexOf(refEdge);
                    for (int i = ia; ; i = (i + 1) % loop.Count)
                    {
                        part.Add(loop[i]);
                        if (i == ib)
                        {
                            break;
                        }
                    }
                    return part;
                }
                return My3DUtil.GetGapSelection(edge, refEdge, loop);
            }
            if (autoMultiEdges || userMultiEdges)
            {
                return loop;
            }
            ArrayList single = new ArrayList();
            single.Add(edge);
            return single;
        }

        /// <summary>
        /// Collects the edge loop (loop) or edge ring (ring) through edge. See PickLoopPart for
        /// how the reference edge and the multi-edge flags choose the part; hardEdgesOnly keeps
        /// the walk on hard edges.
        /// </summary>
        public void CollectLoopEdges(Edge edge, Edge refEdge, bool autoMultiEdges, bool userMultiEdges, bool userMultiEdgesLesser, bool loop, bool ring, bool hardEdgesOnly, out ArrayList edges)
        {
            edges = null;
            if (edge == null || (!loop && !ring))
            {
                return;
            }
            bool closed;
            ArrayList ordered = CollectOrderedLoop(edge, ring && !loop, false, hardEdgesOnly, true, out closed);
            edges = PickLoopPart(ordered, closed, edge, refEdge, autoMultiEdges, userMultiEdges, userMultiEdgesLesser);
        }

        /// <summary>Collects the border loop through the border edge edge; the flags are those of CollectLoopEdges.</summary>
        public void CollectOpenLoopEdges(Edge edge, Edge refEdge, bool autoMultiEdges, bool userMultiEdges, bool userMultiEdgesLesser, bool hardEdgesOnly, out ArrayList edges)
        {
            edges = new ArrayList();
            if (edge == null)
            {
                return;
            }
            bool closed;
            ArrayList ordered = CollectOrderedLoop(edge, false, true, hardEdgesOnly, true, out closed);
            edges = PickLoopPart(ordered, closed, edge, refEdge, autoMultiEdges, userMultiEdges, userMultiEdgesLesser);
        }

        public void CollectOpenLoopEdges(Edge edge, Edge refEdge, bool autoMultiEdges, bool userMultiEdges, bool userMultiEdgesLesser, out ArrayList edges)
        {
            CollectOpenLoopEdges(edge, refEdge, autoMultiEdges, userMultiEdges, userMultiEdgesLesser, false, out edges);
        }

        /// <summary>
        /// The runs of selected edges of the component along its edge loops, each an ordered
        /// ArrayList of edges. An edge counts as selected when it is selected itself or both its
        /// vertices are fully selected. With closedLoopsOnly only runs forming a closed loop stay.
        /// </summary>
        public ArrayList CollectAllLoopEdges(Component component, bool closedLoopsOnly)
        {
            ArrayList loops = new ArrayList();
            Hashtable used = new Hashtable();
            foreach (BaseEdge be in component.ar_Edges)
            {
                Edge e = be as Edge;
                if (e == null || e.IsHidden() || used.ContainsKey(e) || !IsEdgeInSelection(e))
                {
                    continue;
                }
                bool border = BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null;
                bool closed;
                ArrayList loop = CollectOrderedLoop(e, false, border, false, true, out closed);
                // Only the unbroken run of selected edges around e belongs to this loop.
                int index = loop.IndexOf(e);
                int start = index, end = index;
                while (start > 0 && IsEdgeInSelection((Edge)loop[start - 1])) start--;
                while (end < loop.Count - 1 && IsEdgeInSelection((Edge)loop[end + 1])) end++;
                bool runClosed = closed && start == 0 && end == loop.Count - 1;
                ArrayList run = loop.GetRange(start, end - start + 1);
                foreach (Edge le in run)
                {
                    used[le] = true;
                }
                if (!closedLoopsOnly || runClosed)
                {
                    loops.Add(run);
                }
            }
            return loops;
        }

        private static bool IsEdgeInSelection(Edge e)
        {
            return e.selected || (((Vertex)BaseEdge.GetVertA(e)).weight == 1 && ((Vertex)BaseEdge.GetVertB(e)).weight == 1);
        }

        /// <summary>
        /// Curves (evenSpacing false) or evenly spaces the selected loops of the selected mesh
        /// objects; useVertexConnectionMethod follows the routes between selected vertices.
        /// </summary>
        private void LoopSpace(bool evenSpacing, bool useVertexConnectionMethod)
        {
            if (this.UIProcessBlocked)
            {
                return;
            }
            LoopSpace_Core(evenSpacing, useVertexConnectionMethod, this.AllSelectedEditableMeshCharacters, this.currentObjectMode, true);
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Grows an edge ring from edge across quads (and linking triangles with
        /// allowNonQuadMixing) in both directions and adds it to edgesOut in ring order. With
        /// selectionOnly the ring runs only over selected edges; with oneSideOnly only across
        /// polyA; with stopAtRefEdge the ring ends at refEdge. The two flags tell whether the
        /// edges at the ring ends are selected.
        /// </summary>
        public void GrowEdgeRingSelection(Edge edge, Edge refEdge, ref bool firstSupportingEdgeWasSelected, ref bool lastSupportingEdgeWasSelected, ArrayList edgesOut,
            bool oneSideOnly, bool stopAtRefEdge, bool doubleLoop = false, bool allowNonQuadMixing = true, bool selectionOnly = false)
        {
            if (edge == null || edgesOut == null)
            {
                return;
            }
            ArrayList ring = new ArrayList();
            bool closed;
            ArrayList forward = WalkLoopOrRing(edge, null, BaseEdge.GetPolyA(edge), true, false, false, allowNonQuadMixing, out closed);
            if (!closed && !oneSideOnly)
            {
                bool closedBack;
                ArrayList backward = WalkLoopOrRing(edge, null, BaseEdge.GetPolyB(edge), true, false, false, allowNonQuadMixing, out closedBack);
                backward.Reverse();
                ring.AddRange(backward);
            }
            ring.Add(edge);
            ring.AddRange(forward);

            if (selectionOnly && closed)
            {
                // A closed ring's run may go on past the list's end round to edge: the list then
                // starts after the last edge left out.
                int k = ring.Count;
                while (k > 1 && ((Edge)ring[k - 1]).selected) k--;
                ArrayList tail = new ArrayList(ring.GetRange(k, ring.Count - k));
                ring.RemoveRange(k, ring.Count - k);
                ring.InsertRange(0, tail);
            }
            if (selectionOnly)
            {
                // Only the run of selected edges around edge stays.
                int index = ring.IndexOf(edge);
                int start = index, end = index;
                while (start > 0 && ((Edge)ring[start - 1]).selected) start--;
                while (end < ring.Count - 1 && ((Edge)ring[end + 1]).selected) end++;
                ring = ring.GetRange(start, end - start + 1);
            }
            if (stopAtRefEdge && refEdge != null && ring.Contains(refEdge))
            {
                ring = My3DUtil.GetGapSelection(edge, refEdge, ring);
            }
            if (doubleLoop && closed)
            {
                // A closed ring used for a double loop cut starts and ends on the picked edge.
                ring.Add(edge);
            }
            edgesOut.AddRange(ring);
            if (edgesOut.Count > 0)
            {
                firstSupportingEdgeWasSelected = ((Edge)edgesOut[0]).selected;
                lastSupportingEdgeWasSelected = ((Edge)edgesOut[edgesOut.Count - 1]).selected;
            }
        }

        /// <summary>
        /// The vertices of the edge loop from vertA to vertB (fullLoop: the whole loop through
        /// both), or null when no loop through vertA reaches vertB. lesser picks the shorter way
        /// round a closed loop; closedLoop reports whether the loop closes.
        /// </summary>
        public ArrayList CollectLoopVertices(Vertex vertA, Vertex vertB, bool fullLoop, bool hardEdgesOnly, bool lesser, out bool closedLoop)
        {
            closedLoop = false;
            if (vertA == null || vertB == null || vertA == vertB || vertA.component != vertB.component)
            {
                return null;
            }
            ArrayList best = null;
            foreach (BaseEdge be in BaseVertex.GetEdgeArray(vertA))
            {
                Edge e = be as Edge;
                if (e == null || e.IsHidden())
                {
                    continue;
                }
                bool border = BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null;
                bool closed;
                ArrayList loop = CollectOrderedLoop(e, false, border, hardEdgesOnly, true, out closed);
                ArrayList verts = LoopEdgesToVertices(loop, closed);
                int ia = verts.IndexOf(vertA), ib = verts.IndexOf(vertB);
                if (ia < 0 || ib < 0)
                {
                    continue;
                }
                ArrayList part;
                if (fullLoop)
                {
                    part = verts;
                }
                else if (closed && lesser)
                {
                    part = My3DUtil.GetGapSelection(vertA, vertB, verts);
                }
                else
                {
                    part = new ArrayList();
                    int step = (!closed && ib < ia) ? -1 : 1;
                    for (int i = ia; ; i = (i + step + verts.Count) % verts.Count)
                    {
                        part.Add(verts[i]);
                        if (i == ib)
                        {
                            break;
                        }
                    }
                }
                if (best == null || part.Count < best.Count)
                {
                    best = part;
                    closedLoop = closed;
                }
            }
            return best;
        }

        public ArrayList CollectLoopVertices(Vertex vertA, Vertex vertB, bool fullLoop)
        {
            bool closedLoop;
            return CollectLoopVertices(vertA, vertB, fullLoop, false, true, out closedLoop);
        }

        /// <summary>The vertices along an ordered edge loop, in order (a closed loop does not repeat its first vertex).</summary>
        private static ArrayList LoopEdgesToVertices(ArrayList loop, bool closed)
        {
            ArrayList verts = new ArrayList();
            if (loop.Count == 0)
            {
                return verts;
            }
            Edge first = (Edge)loop[0];
            BaseVertex start = BaseEdge.GetVertA(first);
            if (loop.Count > 1)
            {
                Edge second = (Edge)loop[1];
                // The start is the end of the first edge not shared with the second one.
                if (BaseEdge.GetVertA(second) == start || BaseEdge.GetVertB(second) == start)
                {
                    start = BaseEdge.GetVertB(first);
                }
            }
            BaseVertex current = start;
            verts.Add(current);
            foreach (Edge e in loop)
            {
                current = BaseEdge.GetVertA(e) == current ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e);
                if (closed && current == start)
                {
                    break;
                }
                verts.Add(current);
            }
            return verts;
        }

        #endregion

        #region selection operator and loop expansion

        /// <summary>
        /// The operator for a loop/ring pick: the current selection operator, except that a
        /// modifier key held only because it belongs to the tool's own hotkeys means replace.
        /// </summary>
        public SelectionOperator GetSelectionOperator(ArrayList toolHotKeys)
        {
            Keys modifiers = Control.ModifierKeys;
            if (toolHotKeys != null && modifiers != Keys.None)
            {
                foreach (object k in toolHotKeys)
                {
                    if (k is Keys && ((Keys)k & Keys.Modifiers) == modifiers)
                    {
                        return SelectionOperator.replace;
                    }
                }
            }
            return this.selectionOperator;
        }

        /// <summary>
        /// For each loop holding two or more selected edges, selects the edges between them:
        /// with range the stretch CollectLoopEdges gives from one to the next, otherwise the
        /// shorter gap between them.
        /// </summary>
        private void ExpandEdgeLoopSelection(bool range)
        {
            if (this.UIProcessBlocked || this.characterCurrent == null)
            {
                return;
            }
            bool changed = false;
            this.undoRedoManager.CreateTemperaryEdgeSelectionKey();
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                foreach (Component com in ch.components)
                {
                    if (com.Disabled)
                    {
                        continue;
                    }
                    Component target = com.baseMeshComponent;
                    ArrayList selected = new ArrayList();
                    foreach (BaseEdge be in target.ar_Edges)
                    {
                        if (be != null && be.selected && !be.IsHidden())
                        {
                            selected.Add(be);
                        }
                    }
                    Hashtable done = new Hashtable();
                    ArrayList toSelect = new ArrayList();
                    foreach (Edge e in selected)
                    {
                        if (done.ContainsKey(e))
                        {
                            continue;
                        }
                        bool border = BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null;
                        bool closed;
                        ArrayList loop = CollectOrderedLoop(e, false, border, false, true, out closed);
                        ArrayList onLoop = new ArrayList();
                        foreach (Edge le in loop)
                        {
                            if (le.selected)
                            {
                                onLoop.Add(le);
                                done[le] = true;
                            }
                        }
                        for (int i = 0; i + 1 < onLoop.Count; i++)
                        {
                            Edge a = (Edge)onLoop[i], b = (Edge)onLoop[i + 1];
                            ArrayList part;
                            if (range)
                            {
                                part = PickLoopPart(loop, closed, a, b, false, true, true);
                            }
                            else
                            {
                                part = My3DUtil.GetGapSelection(a, b, loop);
                            }
                            toSelect.AddRange(part);
                        }
                    }
                    if (toSelect.Count > 0)
                    {
                        target.MergeEdgeSelection(toSelect, SelectionOperator.include);
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                this.undoRedoManager.ConfirmTemperaryKey();
                this.changeFlags.selectionChanged = true;
                this.graphicWindow.UpdateAllViews();
            }
            else
            {
                this.undoRedoManager.UnconfirmTemperaryKey();
            }
        }

        public void ExpandLoopSelection_Range()
        {
            ExpandEdgeLoopSelection(true);
        }

        public void ExpandLoopSelection_Gap()
        {
            ExpandEdgeLoopSelection(false);
        }

        /// <summary>The contextual forms work in edge mode only (they follow the mode the user is in).</summary>
        public void ExpandLoopSelection_Range_Contextual()
        {
            if (this.currentObjectMode == ObjectMode.edge)
            {
                ExpandEdgeLoopSelection(true);
            }
        }

        public void ExpandLoopSelection_Gap_Contextual()
        {
            if (this.currentObjectMode == ObjectMode.edge)
            {
                ExpandEdgeLoopSelection(false);
            }
        }

        #endregion
        #region polygon loops

        /// <summary>
        /// The strip of quads through poly that crosses it through the edge with the given index
        /// and its opposite edge, in walking order; closed tells whether it comes round.
        /// </summary>
        private ArrayList CollectQuadStrip(BasePolygon poly, int edgeIndex, out bool closed)
        {
            closed = false;
            BaseEdge[] edges = BasePolygon.GetEdgeArray(poly);
            ArrayList strip = new ArrayList();
            if (edges.Length != 4)
            {
                strip.Add(poly);
                return strip;
            }
            ArrayList[] sides = new ArrayList[2];
            for (int side = 0; side < 2; side++)
            {
                sides[side] = new ArrayList();
                BaseEdge crossing = edges[side == 0 ? edgeIndex : (edgeIndex + 2) % 4];
                BasePolygon current = poly;
                while (true)
                {
                    BasePolygon next = BaseEdge.GetPolyA(crossing) != current ? BaseEdge.GetPolyA(crossing) : BaseEdge.GetPolyB(crossing);
                    if (next == null || next.hidden || BasePolygon.GetEdgeArray(next).Length != 4)
                    {
                        break;
                    }
                    if (next == poly)
                    {
                        closed = true;
                        break;
                    }
                    if (sides[side].Contains(next))
                    {
                        break;
                    }
                    sides[side].Add(next);
                    crossing = GetQuadPolyOppositeEdge(next, crossing);
                    current = next;
                    if (crossing == null)
                    {
                        break;
                    }
                }
                if (closed)
                {
                    break;
                }
            }
            if (!closed)
            {
                sides[1].Reverse();
                strip.AddRange(sides[1]);
            }
            strip.Add(poly);
            strip.AddRange(sides[0]);
            return strip;
        }

        /// <summary>The quad strip through polyA that also holds polyB, or null.</summary>
        private ArrayList FindQuadStripThrough(BasePolygon polyA, BasePolygon polyB, out bool closed)
        {
            closed = false;
            for (int i = 0; i < 2; i++)
            {
                ArrayList strip = CollectQuadStrip(polyA, i, out closed);
                if (strip.Contains(polyB))
                {
                    return strip;
                }
            }
            return null;
        }

        /// <summary>The quads of the strip from polyA to polyB (the whole strip with fullLoop); empty when they share none.</summary>
        public ArrayList GetRangeLoopFromTwoPolygons(BasePolygon polyA, BasePolygon polyB, bool fullLoop)
        {
            bool closed;
            ArrayList strip = FindQuadStripThrough(polyA, polyB, out closed);
            if (strip == null)
            {
                return new ArrayList();
            }
            if (fullLoop)
            {
                return strip;
            }
            int ia = strip.IndexOf(polyA), ib = strip.IndexOf(polyB);
            ArrayList part = new ArrayList();
            int step = ib >= ia ? 1 : -1;
            for (int i = ia; ; i += step)
            {
                part.Add(strip[i]);
                if (i == ib) break;
            }
            return part;
        }

        /// <summary>The quads between polyA and polyB the shorter way round their strip (the whole strip with fullLoop).</summary>
        public ArrayList GetGapLoopFromTwoPolygons(BasePolygon polyA, BasePolygon polyB, bool fullLoop)
        {
            bool closed;
            ArrayList strip = FindQuadStripThrough(polyA, polyB, out closed);
            if (strip == null)
            {
                return new ArrayList();
            }
            return fullLoop ? strip : My3DUtil.GetGapSelection(polyA, polyB, strip);
        }

        /// <summary>Adds the whole loop (or ring with ring) through edge to edges, leaving out edges already there.</summary>
        private void CollectExpandLoopEdges(Edge edge, bool ring, ArrayList edges)
        {
            bool border = BaseEdge.GetPolyA(edge) == null || BaseEdge.GetPolyB(edge) == null;
            bool closed;
            foreach (Edge e in CollectOrderedLoop(edge, ring, border && !ring, false, true, out closed))
            {
                if (!edges.Contains(e)) edges.Add(e);
            }
        }

        /// <summary>Adds the quad strip through quad to polygons: across its first edge pair, or its second with secondStrip.</summary>
        private void CollectExpandLoopPolygons(BasePolygon quad, bool secondStrip, ArrayList polygons)
        {
            bool closed;
            foreach (BasePolygon p in CollectQuadStrip(quad, secondStrip ? 1 : 0, out closed))
            {
                if (!polygons.Contains(p)) polygons.Add(p);
            }
        }

        #endregion
    }
}
