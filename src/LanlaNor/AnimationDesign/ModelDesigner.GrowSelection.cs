/*
 * Grows, loops, rings, inverts and floods the vertex, edge and polygon selections of the editable
 * meshes. Each command passes ChangeSubobjectSelection a builder delegate that lists, per selected
 * editable mesh, the items to merge. That method creates one undo key for the element mode and
 * then merges each mesh's list with the chosen operator. The Grow* helpers walk the mesh topology
 * breadth-first from the current selection, using a hash table of visited items so nothing is
 * returned twice. Optional step filters limit vertex and edge growth by symmetry side or hard
 * edges.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region selection growing

        /// <summary>Whether growing may step from vertex from to vertex to (over edge).</summary>
        private delegate bool GrowStepAllowed(BaseVertex from, BaseVertex to, BaseEdge edge);

        /// <summary>The items of one editable mesh to merge into its selection; null or empty for none.</summary>
        private delegate ArrayList SelectionBuilder(Component mesh);

        /// <summary>
        /// Computes the new items for every selected editable mesh, and when any mesh has some,
        /// records the selection and merges them with op in the given element mode.
        /// </summary>
        private void ChangeSubobjectSelection(ObjectMode mode, SelectionBuilder build, SelectionOperator op, string shortcutName)
        {
            // Nothing happens, not even a view refresh, when the UI is blocked, no character is
            // current, or the current character is hidden or is not a mesh object.
            if (UIProcessBlocked || characterCurrent == null || characterCurrent.hidden_XXX || !characterCurrent.isMeshObject)
            {
                return;
            }
            ArrayList meshes = SelectedEditableMeshes();
            // results stays index-aligned with meshes, with one entry per mesh including nulls, so
            // the second loop can pair them by position.
            ArrayList results = new ArrayList();
            bool any = false;
            foreach (Component mesh in meshes)
            {
                ArrayList items = build(mesh);
                results.Add(items);
                // With replace, an empty non-null list still counts, so it gets merged. With the
                // other operators only a non-empty list makes the command record and merge
                // anything.
                if (items != null && (items.Count > 0 || op == SelectionOperator.replace))
                {
                    any = true;
                }
            }
            if (any)
            {
                // The undo key is created once per command, before any mesh's selection is merged.
                if (mode == ObjectMode.vertex) undoRedoManager.CreateVertexSelectionKey();
                else if (mode == ObjectMode.edge) undoRedoManager.CreateEdgeSelectionKey();
                else undoRedoManager.CreatePolygonSelectionKey();
                for (int i = 0; i < meshes.Count; i++)
                {
                    Component mesh = (Component)meshes[i];
                    ArrayList items = (ArrayList)results[i];
                    // A mesh whose builder returned null is skipped even when other meshes are
                    // merged; an empty list is still merged whenever any is true.
                    if (items == null)
                    {
                        continue;
                    }
                    if (mode == ObjectMode.vertex) mesh.MergeVertexSelection(items, op);
                    else if (mode == ObjectMode.edge) mesh.MergeEdgeSelection(items, op);
                    else mesh.MergePolygonSelection(items, op);
                }
                changeFlags.selectionChanged = true;
            }
            // Views refresh and the shortcut name is recorded even when no mesh had anything to
            // merge.
            graphicWindow.UpdateAllViews();
            graphicWindow.SetLastShortcutOperation("Subobject Shortcut Tools", shortcutName);
        }

        /// <summary>The vertices reached from the selected vertices in one step (or until nothing more is reached with full).</summary>
        private static ArrayList GrowVertices(Component mesh, bool full, GrowStepAllowed allowed)
        {
            // selected doubles as the visited set. It starts with every vertex whose weight is
            // exactly 1, so those seeds are never returned and each vertex enters added at most
            // once.
            Hashtable selected = new Hashtable();
            ArrayList front = new ArrayList();
            foreach (Vertex v in mesh.ar_Vertexs)
            {
                if (v != null && v.weight == 1f)
                {
                    selected[v] = true;
                    front.Add(v);
                }
            }
            ArrayList added = new ArrayList();
            // The body always runs one ring. With full it repeats from the newly added vertices
            // until a ring adds nothing. Example: on a strip a-b-c-d with only a seeded, one step
            // returns [b] and full returns [b, c, d].
            do
            {
                ArrayList next = new ArrayList();
                foreach (Vertex v in front)
                {
                    foreach (BaseEdge e in BaseVertex.GetEdgeArray(v))
                    {
                        // Hidden edges are not walked, so growth cannot cross them even when both
                        // ends are visible.
                        if (e.IsHidden())
                        {
                            continue;
                        }
                        Vertex u = (Vertex)(BaseEdge.GetVertA(e) == v ? BaseEdge.GetVertB(e) : BaseEdge.GetVertA(e));
                        // A candidate refused by allowed is not marked visited, so it may still be
                        // reached in the same ring from another vertex whose step passes.
                        if (selected.ContainsKey(u) || u.IsHidden() || (allowed != null && !allowed(v, u, e)))
                        {
                            continue;
                        }
                        selected[u] = true;
                        next.Add(u);
                        added.Add(u);
                    }
                }
                front = next;
            }
            while (full && front.Count > 0);
            return added;
        }

        /// <summary>The edges touching the ends of the selected edges, one step or until nothing more is reached.</summary>
        private static ArrayList GrowEdges(Component mesh, bool full, GrowStepAllowed allowed)
        {
            // As with vertices, the selected edges seed the visited set and never appear in the
            // result.
            Hashtable selected = new Hashtable();
            ArrayList front = new ArrayList();
            foreach (Edge e in mesh.ar_Edges)
            {
                if (e != null && e.selected)
                {
                    selected[e] = true;
                    front.Add(e);
                }
            }
            ArrayList added = new ArrayList();
            do
            {
                ArrayList next = new ArrayList();
                foreach (Edge e in front)
                {
                    // Growth happens at both ends of each front edge. e itself shows up among the
                    // edges of its own ends but is already visited.
                    foreach (BaseVertex v in new BaseVertex[] { BaseEdge.GetVertA(e), BaseEdge.GetVertB(e) })
                    {
                        foreach (BaseEdge be in BaseVertex.GetEdgeArray(v))
                        {
                            // u is the far end of the candidate edge, so allowed judges the step
                            // from the shared vertex v to u. Example: with SameSymmetrySide, an
                            // edge from a positive-side end to a negative-side vertex is refused,
                            // while one ending on the center passes.
                            BaseVertex u = BaseEdge.GetVertA(be) == v ? BaseEdge.GetVertB(be) : BaseEdge.GetVertA(be);
                            if (selected.ContainsKey(be) || be.IsHidden() || (allowed != null && !allowed(v, u, be)))
                            {
                                continue;
                            }
                            selected[be] = true;
                            next.Add(be);
                            added.Add(be);
                        }
                    }
                }
                front = next;
            }
            while (full && front.Count > 0);
            return added;
        }

        /// <summary>
        /// The polygons next to the selected polygons (steps rings of them): across an edge with
        /// acrossEdgesOnly, otherwise sharing a vertex. stopAtHardEdges keeps the growth inside hard edges.
        /// </summary>
        private static ArrayList GrowPolygons(Component mesh, int steps, bool acrossEdgesOnly, bool stopAtHardEdges)
        {
            // The selected polygons seed the visited set and are never returned.
            Hashtable selected = new Hashtable();
            ArrayList front = new ArrayList();
            foreach (Polygon p in mesh.ar_Polys)
            {
                if (p != null && p.selected)
                {
                    selected[p] = true;
                    front.Add(p);
                }
            }
            ArrayList added = new ArrayList();
            // steps counts rings, because it is decremented before each test. steps 3 goes 3→2→1→0
            // and stops after the third ring. Since the body runs before the test, steps 0 or
            // below still gives one ring, and int.MaxValue grows until a ring adds nothing.
            do
            {
                ArrayList next = new ArrayList();
                foreach (Polygon p in front)
                {
                    // neighbours may hold duplicates and p itself; the selected check below
                    // filters both out.
                    ArrayList neighbours = new ArrayList();
                    foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                    {
                        // Hard edges only block the across-edge neighbours. The vertex-sharing
                        // neighbours added below are not checked against them, so stopAtHardEdges
                        // confines growth only when acrossEdgesOnly is also set.
                        if (stopAtHardEdges && BaseEdge.IsHardEdge(e))
                        {
                            continue;
                        }
                        // other is null where the edge has a polygon on one side only.
                        BasePolygon other = BaseEdge.GetPolyA(e) == p ? BaseEdge.GetPolyB(e) : BaseEdge.GetPolyA(e);
                        if (other != null) neighbours.Add(other);
                    }
                    if (!acrossEdgesOnly)
                    {
                        foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                        {
                            neighbours.AddRange(BaseVertex.GetAllPolysFromEdges(v));
                        }
                    }
                    foreach (BasePolygon q in neighbours)
                    {
                        // Hidden polygons are neither returned nor walked through, so growth
                        // cannot pass behind them.
                        if (q == null || q.hidden || selected.ContainsKey(q))
                        {
                            continue;
                        }
                        selected[q] = true;
                        next.Add(q);
                        added.Add(q);
                    }
                }
                front = next;
            }
            while (--steps > 0 && front.Count > 0);
            return added;
        }

        /// <summary>Steps stay on the symmetry side they start from; the symmetry center belongs to both sides.</summary>
        private static bool SameSymmetrySide(BaseVertex from, BaseVertex to, BaseEdge edge)
        {
            // A step onto or off a center vertex always passes, so one step reaches the center
            // line from either side. A step straight from a positive to a non-positive off-center
            // vertex is refused.
            if (BaseVertex.IsSymmetricalCenter(to) || BaseVertex.IsSymmetricalCenter(from))
            {
                return true;
            }
            return BaseVertex.IsSymmetricalPositive(from) == BaseVertex.IsSymmetricalPositive(to);
        }

        /// <summary>
        /// Only the target is tested, so a step from any vertex passes as long as it lands on a
        /// center vertex. In edge mode this picks the edges whose far end lies on the center.
        /// </summary>
        private static bool AlongSymmetryCenter(BaseVertex from, BaseVertex to, BaseEdge edge)
        {
            return BaseVertex.IsSymmetricalCenter(to);
        }

        /// <summary>
        /// Judges the edge being crossed, not either vertex.
        /// </summary>
        private static bool NotAcrossHardEdge(BaseVertex from, BaseVertex to, BaseEdge edge)
        {
            return !BaseEdge.IsHardEdge(edge);
        }

        /// <summary>Grows the selection of the current element mode.</summary>
        private void GrowSelectionInMode(bool full, GrowStepAllowed allowed, bool polygonsAcrossEdgesOnly, bool polygonsStopAtHardEdges, string shortcutName)
        {
            // Modes other than vertex, edge and polygon do nothing here, and the views are not
            // refreshed for them.
            ObjectMode mode = currentObjectMode;
            if (mode == ObjectMode.vertex)
            {
                ChangeSubobjectSelection(mode, delegate (Component m) { return GrowVertices(m, full, allowed); }, SelectionOperator.include, shortcutName);
            }
            else if (mode == ObjectMode.edge)
            {
                ChangeSubobjectSelection(mode, delegate (Component m) { return GrowEdges(m, full, allowed); }, SelectionOperator.include, shortcutName);
            }
            else if (mode == ObjectMode.polygon)
            {
                // Polygon growth ignores allowed and is shaped only by the two polygon flags. full
                // maps to an unbounded ring count.
                ChangeSubobjectSelection(mode, delegate (Component m) { return GrowPolygons(m, full ? int.MaxValue : 1, polygonsAcrossEdgesOnly, polygonsStopAtHardEdges); }, SelectionOperator.include, shortcutName);
            }
        }

        private void GrowSelection()
        {
            // One ring with no filter; in polygon mode, polygons that share only a vertex count as
            // neighbours.
            GrowSelectionInMode(false, null, false, false, "Grow Selection");
        }

        private void FullGrowSelection()
        {
            GrowSelectionInMode(true, null, false, false, "Full Grow Selection");
        }

        /// <summary>Replaces the selection by the items right next to it (polygons across the selection's edges).</summary>
        private void AdjacentSelection()
        {
            // The grow helpers never return the starting items, so the replace merge receives only
            // the surrounding ring. With replace, even an empty ring is still merged.
            ObjectMode mode = currentObjectMode;
            if (mode == ObjectMode.vertex)
            {
                ChangeSubobjectSelection(mode, delegate (Component m) { return GrowVertices(m, false, null); }, SelectionOperator.replace, "Adjacent Selection");
            }
            else if (mode == ObjectMode.edge)
            {
                ChangeSubobjectSelection(mode, delegate (Component m) { return GrowEdges(m, false, null); }, SelectionOperator.replace, "Adjacent Selection");
            }
            else if (mode == ObjectMode.polygon)
            {
                ChangeSubobjectSelection(mode, delegate (Component m) { return GrowPolygons(m, 1, true, false); }, SelectionOperator.replace, "Adjacent Selection");
            }
        }

        private void GrowSelectionWithinSymmetrySide()
        {
            GrowSelectionInMode(false, SameSymmetrySide, false, false, "Grow Selection Within Symmetry Side");
        }

        private void GrowSelectionWithinHardEdgeBoundary()
        {
            // Both the vertex and edge step filter and the polygon flags are set, so every element
            // mode stops at hard edges.
            GrowSelectionInMode(false, NotAcrossHardEdge, true, true, "Grow Selection Within Hard Edge Boundary");
        }

        private void GrowAlongSymmetryCenter()
        {
            GrowSelectionInMode(false, AlongSymmetryCenter, false, false, "Grow Along Symmetry Center");
        }

        // The radial menu's vertex and edge growing commands.
        public void GrowVertexSelectionSingleStep()
        {
            // These radial menu commands fix the mode themselves instead of reading
            // currentObjectMode, so they act on vertices or edges whichever element mode is
            // active.
            ChangeSubobjectSelection(ObjectMode.vertex, delegate (Component m) { return GrowVertices(m, false, null); }, SelectionOperator.include, "Grow Selection");
        }

        public void GrowVertexSelectionFull()
        {
            ChangeSubobjectSelection(ObjectMode.vertex, delegate (Component m) { return GrowVertices(m, true, null); }, SelectionOperator.include, "Full Grow Selection");
        }

        public void GrowVertexSelectionWithinSymmetrySide()
        {
            ChangeSubobjectSelection(ObjectMode.vertex, delegate (Component m) { return GrowVertices(m, false, SameSymmetrySide); }, SelectionOperator.include, "Grow Selection Within Symmetry Side");
        }

        public void GrowEdgeSelectionSingleStep()
        {
            ChangeSubobjectSelection(ObjectMode.edge, delegate (Component m) { return GrowEdges(m, false, null); }, SelectionOperator.include, "Grow Selection");
        }

        public void GrowEdgeSelectionFull()
        {
            ChangeSubobjectSelection(ObjectMode.edge, delegate (Component m) { return GrowEdges(m, true, null); }, SelectionOperator.include, "Full Grow Selection");
        }

        public void GrowEdgeSelectionWithinSymmetrySide()
        {
            ChangeSubobjectSelection(ObjectMode.edge, delegate (Component m) { return GrowEdges(m, false, SameSymmetrySide); }, SelectionOperator.include, "Grow Selection Within Symmetry Side");
        }

        /// <summary>Grows the polygon selection by the given number of rings (a large number grows over the whole connected part).</summary>
        public void GrowPolygonSelection(int steps)
        {
            // Any steps of 1 or less gives one ring, because GrowPolygons always runs its first
            // ring before checking the count.
            ChangeSubobjectSelection(ObjectMode.polygon, delegate (Component m) { return GrowPolygons(m, steps, false, false); }, SelectionOperator.include, "Grow Selection");
        }

        /// <summary>Works out the symmetry of the current mesh from the two selected vertices, which lie on either side.</summary>
        public void CalculateSymmetryFromTwoVertices()
        {
            // Only the UI block is checked here, not the current character as in
            // ChangeSubobjectSelection. The views refresh afterwards.
            if (UIProcessBlocked)
            {
                return;
            }
            calculateSymmetryOp.CalculateFromEdge(false);
            graphicWindow.UpdateAllViews();
        }

        #endregion

        #region loops and rings of the selection

        /// <summary>The selected edges of a mesh.</summary>
        private static ArrayList SelectedEdgesOf(Component mesh)
        {
            // Hidden edges are left out, so loops and rings never start from them.
            ArrayList edges = new ArrayList();
            foreach (Edge e in mesh.ar_Edges)
            {
                if (e != null && e.selected && !e.IsHidden())
                {
                    edges.Add(e);
                }
            }
            return edges;
        }

        /// <summary>Adds the next loop edge at both ends of every selected edge.</summary>
        private void GrowLoopSelection()
        {
            ChangeSubobjectSelection(ObjectMode.edge, delegate (Component m)
            {
                ArrayList added = new ArrayList();
                foreach (Edge e in SelectedEdgesOf(m))
                {
                    // An edge missing a polygon on either side is a border edge, and
                    // GetNextOpenLoopEdge continues it instead of GetNextLoopEdge.
                    bool border = BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null;
                    foreach (BaseVertex v in new BaseVertex[] { BaseEdge.GetVertA(e), BaseEdge.GetVertB(e) })
                    {
                        Edge next = border ? GetNextOpenLoopEdge(e, v) : GetNextLoopEdge(e, v);
                        // Edges already selected, hidden, or already picked from another selected
                        // edge are skipped, so the list has no duplicates. This is a single step
                        // and does not repeat.
                        if (next != null && !next.selected && !next.IsHidden() && !added.Contains(next))
                        {
                            added.Add(next);
                        }
                    }
                }
                return added;
            }, SelectionOperator.include, "Grow Loop Selection");
        }

        /// <summary>Adds the next ring edge on both sides of every selected edge.</summary>
        private void GrowRingSelection()
        {
            ChangeSubobjectSelection(ObjectMode.edge, delegate (Component m)
            {
                ArrayList added = new ArrayList();
                foreach (Edge e in SelectedEdgesOf(m))
                {
                    // Both sides are tried; on a border edge one of the two is null.
                    foreach (BasePolygon p in new BasePolygon[] { BaseEdge.GetPolyA(e), BaseEdge.GetPolyB(e) })
                    {
                        Edge next = GetNextRingEdge(e, p, true);
                        if (next != null && !next.selected && !next.IsHidden() && !added.Contains(next))
                        {
                            added.Add(next);
                        }
                    }
                }
                return added;
            }, SelectionOperator.include, "Grow Ring Selection");
        }

        /// <summary>Selects the whole edge loop through each selected edge (only hard edges with hardEdgesOnly).</summary>
        private void SelectLoopsOfSelectedEdges(bool hardEdgesOnly, string shortcutName)
        {
            ChangeSubobjectSelection(ObjectMode.edge, delegate (Component m)
            {
                ArrayList added = new ArrayList();
                foreach (Edge e in SelectedEdgesOf(m))
                {
                    // An edge already collected in an earlier loop is skipped, so a loop that
                    // holds several selected edges is walked only once.
                    if (added.Contains(e))
                    {
                        continue;
                    }
                    bool border = BaseEdge.GetPolyA(e) == null || BaseEdge.GetPolyB(e) == null;
                    bool closed;
                    foreach (Edge le in CollectOrderedLoop(e, false, border, hardEdgesOnly, true, out closed))
                    {
                        // Each loop edge is added once even where loops share edges.
                        if (!added.Contains(le)) added.Add(le);
                    }
                }
                return added;
            }, SelectionOperator.include, shortcutName);
        }

        /// <summary>The ring-grow-by-stride menu items: one growth step at the given stride.</summary>
        private void GrowSiblingLoopEdges(int index)
        {
            GrowSiblingLoopEdges(index, false);
        }

        private void LoopSelect()
        {
            SelectLoopsOfSelectedEdges(false, "Loop Select");
        }

        private void LoopSelectHardEdges()
        {
            SelectLoopsOfSelectedEdges(true, "Loop Select Hard Edges");
        }

        /// <summary>Inverts the selection of the current element mode, or of the visible objects in object mode.</summary>
        private void InverseSelection()
        {
            // Vertex and edge inversion go through their own methods. Polygon inversion merges the
            // list of every visible polygon with toggle, leaving hidden polygons out of it.
            if (currentObjectMode == ObjectMode.vertex)
            {
                InverseVertexSelection();
            }
            else if (currentObjectMode == ObjectMode.edge)
            {
                InverseEdgeSelection();
            }
            else if (currentObjectMode == ObjectMode.polygon)
            {
                ChangeSubobjectSelection(ObjectMode.polygon, delegate (Component m)
                {
                    ArrayList polys = new ArrayList();
                    foreach (Polygon p in m.ar_Polys)
                    {
                        if (p != null && !p.hidden) polys.Add(p);
                    }
                    return polys;
                }, SelectionOperator.toggle, "Inverse Selection");
            }
            else if (currentObjectMode == ObjectMode.body)
            {
                // In body mode the visible characters are toggled as whole objects rather than as
                // subobjects.
                ArrayList visible = new ArrayList();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (ch.IsVisible) visible.Add(ch);
                }
                MergeCharacterSelection(visible, SelectionOperator.toggle);
            }
        }

        #endregion
        #region coplanar selection

        /// <summary>
        /// Adds to the polygon selection the polygons reached across edges from the selected ones
        /// that face the same way as the selected polygon they grow from (within about a degree).
        /// </summary>
        private void CooplanarSubobjectSelection()
        {
            ChangeSubobjectSelection(ObjectMode.polygon, delegate (Component m)
            {
                // The minimum dot product between unit normals; 0.9998 is the cosine of about 1.15
                // degrees, the largest angle allowed.
                const float minDot = 0.9998f;
                // reached is shared by all seeds. A polygon flooded from one seed is not tested
                // again against a later seed's normal, and a seed reached earlier is still flooded
                // again from its own normal.
                Hashtable reached = new Hashtable();
                ArrayList added = new ArrayList();
                foreach (Polygon seed in VisiblePolygonsOf(m, true))
                {
                    // Each candidate is compared with its seed's normal, not with the polygon it
                    // was reached from, so a gently curving surface cannot drift away step by
                    // step.
                    Vector3 seedNormal = My3DUtil.NormalizeVector3(BasePolygon.GetPolygonNormalBaseOnArea(seed));
                    ArrayList front = new ArrayList { seed };
                    reached[seed] = true;
                    while (front.Count > 0)
                    {
                        ArrayList next = new ArrayList();
                        foreach (BasePolygon p in front)
                        {
                            foreach (BaseEdge e in BasePolygon.GetEdgeArray(p))
                            {
                                BasePolygon q = BaseEdge.GetPolyA(e) == p ? BaseEdge.GetPolyB(e) : BaseEdge.GetPolyA(e);
                                // Border edges give a null q and hidden polygons are skipped, so
                                // the flood stops at both.
                                if (q == null || q.hidden || reached.ContainsKey(q)) continue;
                                Vector3 n = My3DUtil.NormalizeVector3(BasePolygon.GetPolygonNormalBaseOnArea(q));
                                if (Vector3.Dot(n, seedNormal) < minDot) continue;
                                reached[q] = true;
                                next.Add(q);
                                // Already selected polygons are walked through so the flood
                                // continues past them, but only unselected ones are returned.
                                if (!q.selected) added.Add(q);
                            }
                        }
                        front = next;
                    }
                }
                return added;
            }, SelectionOperator.include, "Cooplanar Selection");
        }

        #endregion
    }
}
