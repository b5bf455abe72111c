/*
 * Runs the Select menu's commands over the selected editable meshes and over the scene's objects.
 * Each element command builds a rule and passes it to a selector for vertices, edges or polygons.
 * The vertex and polygon selectors open a temporary undo key, replace each mesh's selection with
 * the visible elements the rule accepts, then confirm or drop the key and switch the element mode.
 * Commands that need the whole selection first, such as similar facing, islands and instances,
 * gather their result into a set before the selector changes anything, and their rule only tests
 * membership in that set. Object commands collect visible holders, switch to body mode and make
 * them the object selection with one undo key.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Selection commands of the Select menu: vertices, edges or polygons picked by a rule over
    /// the selected editable meshes, and objects picked by kind.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region element selection helpers

        /// <summary>Switches to mode without converting the selection, as the edge and vertex commands do.</summary>
        private void EnterModeForSelection(ObjectMode mode)
        {
            // Nothing happens while the draw-mesh tool is active or when the mode is already the
            // one asked for.
            if (this.streamLineEngine.IsDrawMeshToolActivated || this.currentObjectMode == mode)
            {
                return;
            }
            // The flag is cleared straight after the switch, so only this one mode change is
            // affected.
            this.ConvertSelectionOnObjectModeChangedDisabled = true;
            this.CurrentObjectMode = mode;
            this.ConvertSelectionOnObjectModeChangedDisabled = false;
        }

        /// <summary>
        /// Replaces the vertex selection of every selected editable mesh with its visible vertices
        /// that match, as one undoable step, and goes to vertex mode.
        /// </summary>
        private void SelectVerticesWhere(Predicate<Vertex> match, string shortcutName)
        {
            // A blocked UI, a missing, hidden or non-mesh current object leaves everything
            // untouched: no undo key is made and the views are not redrawn.
            if (UIProcessBlocked || characterCurrent == null || characterCurrent.hidden_XXX || !characterCurrent.isMeshObject)
            {
                return;
            }
            // The key is taken before any selection changes, so that it can later be confirmed as
            // one step or dropped.
            undoRedoManager.CreateTemperaryVertexSelectionKey();
            bool changed = false;
            // changed becomes true for every selected editable mesh, even one where nothing
            // matches; replacing with an empty list still clears that mesh's selection and counts
            // as an undoable step.
            foreach (Component editableMesh in SelectedEditableMeshes())
            {
                ArrayList verts = new ArrayList();
                foreach (Vertex v in editableMesh.ar_Vertexs)
                {
                    // Null slots are skipped, and hidden vertices are never picked, even when the
                    // rule accepts them.
                    if (v != null && !v.IsHidden() && match(v)) verts.Add(v);
                }
                // Replace rather than add, so vertices picked earlier that fail the rule drop out
                // of the selection.
                editableMesh.MergeVertexSelection(verts, SelectionOperator.replace);
                editableMesh.selected = false;
                changed = true;
            }
            // With no selected editable mesh the temporary key is dropped and the mode stays as it
            // was.
            if (changed)
            {
                undoRedoManager.ConfirmTemperaryKey();
                EnterModeForSelection(ObjectMode.vertex);
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            // The views and the shortcut label are updated in either case.
            graphicWindow.UpdateAllViews();
            graphicWindow.SetLastShortcutOperation("Vertex Shortcut Tools", shortcutName);
        }

        /// <summary>The polygon counterpart of SelectVerticesWhere; it goes to polygon mode.</summary>
        private void SelectPolygonsWhere(Predicate<Polygon> match, string shortcutName)
        {
            if (UIProcessBlocked || characterCurrent == null || characterCurrent.hidden_XXX || !characterCurrent.isMeshObject)
            {
                return;
            }
            // Unlike the vertex path, a general temporary key named for polygon selection is taken
            // here.
            undoRedoManager.CreateTemperary("Polygon selection", null);
            bool changed = false;
            foreach (Component editableMesh in SelectedEditableMeshes())
            {
                ArrayList polys = new ArrayList();
                foreach (Polygon p in editableMesh.ar_Polys)
                {
                    // Hidden polygons are never picked.
                    if (p != null && !p.hidden && match(p)) polys.Add(p);
                }
                editableMesh.MergePolygonSelection(polys, SelectionOperator.replace);
                editableMesh.selected = false;
                changed = true;
            }
            if (changed)
            {
                undoRedoManager.ConfirmTemperaryKey();
                EnterModeForSelection(ObjectMode.polygon);
            }
            else
            {
                undoRedoManager.UnconfirmTemperaryKey();
            }
            graphicWindow.UpdateAllViews();
            graphicWindow.SetLastShortcutOperation("Polygon Shortcut Tools", shortcutName);
        }

        /// <summary>
        /// The polygons around v, reached through its edges.
        /// </summary>
        private static ArrayList PolysOf(Vertex v)
        {
            return BaseVertex.GetAllPolysFromEdges(v);
        }

        /// <summary>
        /// Works on a mix of polygons, edges and vertices; a vertex counts only when hard-selected,
        /// other object types are ignored, and an empty list gives false.
        /// </summary>
        private static bool AnySelected(IEnumerable items)
        {
            foreach (object o in items)
            {
                if (o is BasePolygon && ((BasePolygon)o).selected) return true;
                if (o is BaseEdge && ((BaseEdge)o).selected) return true;
                if (o is Vertex && IsHardSelected((Vertex)o)) return true;
            }
            return false;
        }

        /// <summary>
        /// An empty list gives false, so a vertex with no edges or faces is never inside a
        /// selection; items of other types do not fail the test.
        /// </summary>
        private static bool AllSelected(IEnumerable items)
        {
            bool any = false;
            foreach (object o in items)
            {
                any = true;
                if (o is BasePolygon && !((BasePolygon)o).selected) return false;
                if (o is BaseEdge && !((BaseEdge)o).selected) return false;
                if (o is Vertex && !IsHardSelected((Vertex)o)) return false;
            }
            return any;
        }

        /// <summary>
        /// Gives the zero, one or two faces on either side of the edge; an open edge gives one.
        /// </summary>
        private static ArrayList PolysOf(Edge e)
        {
            ArrayList a = new ArrayList();
            BasePolygon pa = BaseEdge.GetPolyA(e), pb = BaseEdge.GetPolyB(e);
            if (pa != null) a.Add(pa);
            if (pb != null) a.Add(pb);
            return a;
        }

        #endregion

        #region vertices

        /// <summary>
        /// A vertex with three edges, one of them selected, passes the By rule but not the Inside
        /// rule, which needs all three.
        /// </summary>
        private void SelectVerticesByEdgeSelection() { SelectVerticesWhere(v => AnySelected(BaseVertex.GetAllEdges(v)), "Select Vertices By Selected Edges"); }
        private void SelectVerticesInsideEdgeSelection() { SelectVerticesWhere(v => AllSelected(BaseVertex.GetAllEdges(v)), "Select Vertices Inside Edge Selection"); }
        private void SelectVerticesInPolygonSelection() { SelectVerticesWhere(v => AnySelected(PolysOf(v)), "Select Vertices In Polygon Selection"); }
        private void SelectVerticesInsidePolygonSelection() { SelectVerticesWhere(v => AllSelected(PolysOf(v)), "Select Vertices Inside Polygon Selection"); }
        /// <summary>
        /// Border rule: a vertex among four faces, two of them selected, passes Any but fails All,
        /// so it lies on the border.
        /// </summary>
        private void SelectVerticesOnPolygonSelectionBorder() { SelectVerticesWhere(v => AnySelected(PolysOf(v)) && !AllSelected(PolysOf(v)), "Select Vertices On Polygon Selection Border"); }
        private void SelectAll2EdgeVertices() { SelectVerticesWhere(v => BaseVertex.NumVertexEdges(v) == 2, "Select All 2-Edge Vertices"); }

        /// <summary>2-edge vertices inside the surface: neither edge is open.</summary>
        private void SelectClosed2EdgeVertices()
        {
            // The vertex must have exactly two edges, and neither of them may be open.
            SelectVerticesWhere(delegate (Vertex v)
            {
                if (BaseVertex.NumVertexEdges(v) != 2) return false;
                foreach (Edge e in BaseVertex.GetAllEdges(v))
                {
                    if (e.IsOpenEdge()) return false;
                }
                return true;
            }, "Select Closed 2-Edge Vertices");
        }

        private void SelectNormalCustomizedVertices() { SelectVerticesWhere(v => v.normalCustomized, "Select Normal Customized Vertices"); }

        /// <summary>Vertices that share their position with another vertex of the same mesh.</summary>
        private void SelectSameSpaceVertices()
        {
            // Each vertex is compared with every other vertex of its mesh, so the cost grows with
            // the square of the vertex count; since the test is symmetric, both vertices of a
            // coincident pair get selected.
            SelectVerticesWhere(delegate (Vertex v)
            {
                Vector3 p = BaseVertex.GetVertexPosition_General(v);
                foreach (Vertex o in v.component.ar_Vertexs)
                {
                    // Two positions count as the same when they are less than 1e-5 apart.
                    if (o != null && o != v && (p - BaseVertex.GetVertexPosition_General(o)).Length() < 1e-5f) return true;
                }
                return false;
            }, "Select Same Space Vertices");
        }

        #endregion

        #region edges

        /// <summary>
        /// In: an edge next to any selected face. Inside: both faces selected and the edge not
        /// open, so the open rim of a selected patch is left out. Border: a selected face on one
        /// side and either no face or an unselected face on the other.
        /// </summary>
        private void SelectEdgesInPolygonSelection() { SelectEdgesWhere(e => AnySelected(PolysOf(e)), "Select Edges In Polygon Selection"); }
        private void SelectEdgesInsidePolygonSelection() { SelectEdgesWhere(e => AllSelected(PolysOf(e)) && !e.IsOpenEdge(), "Select Edges Inside Polygon Selection"); }
        private void SelectEdgesOnPolygonSelectionBorder() { SelectEdgesWhere(e => AnySelected(PolysOf(e)) && (e.IsOpenEdge() || !AllSelected(PolysOf(e))), "Select Edges On Polygon Selection Border"); }
        private void SelectHardEdgesOnPolygonSelection() { SelectEdgesWhere(e => AnySelected(PolysOf(e)) && e.IsHardEdge(), "Select Hard Edges On Polygon Selection"); }

        #endregion

        #region polygons

        /// <summary>
        /// In: every corner hard-selected. By: at least one corner hard-selected; the edge forms
        /// work the same way with edge flags.
        /// </summary>
        private void SelectPolysInSelectedVertices() { SelectPolygonsWhere(p => AllSelected(BasePolygon.GetVertexArray(p)), "Select Polygons In Selected Vertices"); }
        private void SelectPolysBySelectedVertices() { SelectPolygonsWhere(p => AnySelected(BasePolygon.GetVertexArray(p)), "Select Polygons By Selected Vertices"); }
        private void SelectPolysInSelectedEdges() { SelectPolygonsWhere(p => AllSelected(BasePolygon.GetEdgeArray(p)), "Select Polygons In Selected Edges"); }
        private void SelectPolysBySelectedEdges() { SelectPolygonsWhere(p => AnySelected(BasePolygon.GetEdgeArray(p)), "Select Polygons By Selected Edges"); }
        /// <summary>
        /// Sides are counted by corners: 3 is a triangle, 4 a quad and more is an n-gon. The convex
        /// and concave tests look only at quads, so triangles and n-gons pass neither.
        /// </summary>
        private void SelectPolysTri() { SelectPolygonsWhere(p => BasePolygon.GetVertexArray(p).Length == 3, "Select Triangles"); }
        private void SelectPolysVanilla() { SelectPolygonsWhere(p => BasePolygon.GetVertexArray(p).Length == 4, "Select Quads"); }
        private void SelectPolysNGon() { SelectPolygonsWhere(p => BasePolygon.GetVertexArray(p).Length > 4, "Select N-Gons"); }
        private void SelectConvexPolys() { SelectPolygonsWhere(p => BasePolygon.GetVertexArray(p).Length == 4 && IsConvex(p), "Select Convex Quads"); }
        private void SelectConcavePolys() { SelectPolygonsWhere(p => BasePolygon.GetVertexArray(p).Length == 4 && !IsConvex(p), "Select Concave Quads"); }

        /// <summary>A polygon is convex when every corner turns the same way about its normal.</summary>
        private static bool IsConvex(Polygon p)
        {
            // The previous index adds vs.Length before the modulo so that it never goes negative;
            // in a quad, i = 0 gives 3.
            BaseVertex[] vs = BasePolygon.GetVertexArray(p);
            Vector3 n = BasePolygon.GetPolygonNormalBaseOnArea(p);
            for (int i = 0; i < vs.Length; i++)
            {
                Vector3 a = BaseVertex.GetVertexPosition_General(vs[(i + vs.Length - 1) % vs.Length]);
                Vector3 b = BaseVertex.GetVertexPosition_General(vs[i]);
                Vector3 c = BaseVertex.GetVertexPosition_General(vs[(i + 1) % vs.Length]);
                // The cross product of the incoming and outgoing edges points against the area
                // normal at a reflex corner; a zero result, as at a straight corner, still counts
                // as convex.
                if (Vector3.Dot(Vector3.Cross(b - a, c - b), n) < 0f) return false;
            }
            return true;
        }

        #endregion

        #region symmetry

        /// <summary>Selects, in the current element mode, the elements the rules for that mode accept.</summary>
        private void SelectSubobjectsWhere(Predicate<Vertex> v, Predicate<Edge> e, Predicate<Polygon> p, string name)
        {
            // In body or any other mode this does nothing.
            switch (this.currentObjectMode)
            {
                case ObjectMode.vertex: SelectVerticesWhere(v, name); break;
                case ObjectMode.edge: SelectEdgesWhere(e, name); break;
                case ObjectMode.polygon: SelectPolygonsWhere(p, name); break;
            }
        }

        public void SelectNonSymmetricalSubobjects()
        {
            // An element without a symmetry partner is picked; each predicate belongs to one
            // element mode.
            SelectSubobjectsWhere(v => BaseVertex.GetSymmetricalVertex(v) == null, e => BaseEdge.GetSymmetricalEdge(e) == null,
                p => BasePolygon.GetSymmetricalPolygon(p) == null, "Select Non-symmetrical");
        }

        public void SelectLeftSymmetricalSubobjects()
        {
            SelectSubobjectsWhere(v => BaseVertex.IsSymmetricalNegative(v), e => e.IsSymmetricalNegative(),
                p => p.IsSymmetricalNegative(), "Select Negative-Symmetrical");
        }

        public void SelectRightSymmetricalSubobjects()
        {
            SelectSubobjectsWhere(v => BaseVertex.IsSymmetricalPositive(v), e => e.IsSymmetricalPositive(),
                p => p.IsSymmetricalPositive(), "Select Positive-Symmetrical");
        }

        #endregion

        #region objects

        /// <summary>Makes the given holders the object selection as one undoable step; the last becomes current.</summary>
        public void SelectCharacters(ArrayList characters)
        {
            // The undo key is made from the new list before any flag changes.
            if (UIProcessBlocked) return;
            undoRedoManager.CreateCharacterSelectionKey(characters);
            // Every holder is set, so holders not in the list are deselected; an empty list clears
            // the object selection and keeps the current holder.
            foreach (CharacterHolder ch in AllCharacters)
            {
                ch.Selected = characters.Contains(ch);
            }
            if (characters.Count > 0)
            {
                // The last item is cast to a holder, so the list must hold only CharacterHolder
                // objects.
                this.characterCurrent = (CharacterHolder)characters[characters.Count - 1];
            }
            this.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private void SelectCharactersWhere(IEnumerable source, Predicate<CharacterHolder> match)
        {
            ArrayList a = new ArrayList();
            foreach (CharacterHolder ch in source)
            {
                // Invisible holders are skipped.
                if (ch.IsVisible && match(ch)) a.Add(ch);
            }
            if (this.currentObjectMode != ObjectMode.body)
            {
                // This goes through the mode property, not EnterModeForSelection, so the usual
                // mode-change handling runs.
                this.CurrentObjectMode = ObjectMode.body;
            }
            SelectCharacters(a);
        }

        /// <summary>
        /// Mesh and spline objects share one list, which isMeshObject splits; the other commands
        /// take every visible holder of their own list.
        /// </summary>
        private void SelectAllMeshCharacters() { SelectCharactersWhere(meshSplineCharacters, ch => ch.isMeshObject); }
        private void SelectAllSplineCharacters() { SelectCharactersWhere(meshSplineCharacters, ch => !ch.isMeshObject); }
        private void SelectAllInstanceCharacters() { SelectCharactersWhere(instanceCharacters, ch => true); }
        private void SelectAllCameraCharacters() { SelectCharactersWhere(cameraCharacters, ch => true); }
        private void SelectAllGuideLineCharacters() { SelectCharactersWhere(guidlineCharacters, ch => true); }
        private void SelectAllLatticeCharacters() { SelectCharactersWhere(latticeCharacters, ch => true); }

        /// <summary>Objects without any mesh or with meshes that have no faces.</summary>
        private void SelectEmptyCharacters()
        {
            SelectCharactersWhere(meshSplineCharacters, delegate (CharacterHolder ch)
            {
                // Splines never count; a mesh object with no components counts as empty, because
                // the loop does not run.
                if (!ch.isMeshObject) return false;
                foreach (Component c in ch.components)
                {
                    if (c.NumFaces > 0) return false;
                }
                return true;
            });
        }

        /// <summary>The instances of the selected sources.</summary>
        private void SelectInstances()
        {
            // The selected sources are captured before SelectCharacters replaces the selection;
            // instances of unselected sources end up deselected.
            ArrayList sources = AllSelectedCharacters;
            SelectCharactersWhere(instanceCharacters, ch => sources.Contains(ch.instanceSourceCharacterHolder));
        }

        /// <summary>The sources of the selected instances.</summary>
        private void SelectInstanceSource()
        {
            ArrayList sources = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                // Holders that are not instances add nothing, and each source is kept once; with
                // no instances selected, the object selection is cleared.
                if (ch.isInstance && !sources.Contains(ch.instanceSourceCharacterHolder)) sources.Add(ch.instanceSourceCharacterHolder);
            }
            SelectCharactersWhere(AllCharacters, ch => sources.Contains(ch));
        }

        /// <summary>Select All in the current mode: every visible object, or every visible element of the edited meshes.</summary>
        private void SelectAllSelection()
        {
            switch (this.currentObjectMode)
            {
                // The element modes use the same replace path with a rule that always passes, so
                // hidden elements are still left out.
                case ObjectMode.vertex: SelectVerticesWhere(v => true, "Select All"); break;
                case ObjectMode.edge: SelectEdgesWhere(e => true, "Select All"); break;
                case ObjectMode.polygon: SelectPolygonsWhere(p => true, "Select All"); break;
                default: SelectCharactersWhere(AllCharacters, ch => true); break;
            }
        }

        #endregion

        #region forms used by the point selection

        /// <summary>Merges with the selection operator held at the moment.</summary>
        public void MergeCharacterSelection(ArrayList characters)
        {
            MergeCharacterSelection(characters, this.selectionOperator);
        }

        /// <summary>Clears the element selection; with objectsToo (a click in empty space in object mode) the object selection as well.</summary>
        public bool ClearSelection(bool objectsToo)
        {
            // The element selection is cleared first; the object part runs only on request and
            // when something is selected, with its undo key made before the flags change. The
            // result is true if either part cleared anything.
            bool cleared = ClearSelection();
            if (objectsToo && AllSelectedCharacters.Count > 0)
            {
                undoRedoManager.CreateCharacterSelectionKey();
                foreach (CharacterHolder ch in AllSelectedCharacters)
                {
                    ch.Selected = false;
                }
                cleared = true;
                this.changeFlags.selectionChanged = true;
            }
            return cleared;
        }

        /// <summary>Opens each closed spline at its first selected point, as the spline panel's button does.</summary>
        private void OpenClosedCurve()
        {
            // The spline panel's click handler is called directly, with a null sender.
            cbxDiscloseCurve_Click(null, EventArgs.Empty);
        }

        #endregion

        #region similar facing

        /// <summary>
        /// Selects the polygons facing like the selected ones (normals within
        /// SelectSimilarThresholdNormal degrees); connectedOnly keeps to polygons joined to the
        /// selection through such polygons.
        /// </summary>
        private void SelectSimilarFacing(bool connectedOnly)
        {
            // The threshold in degrees becomes a cosine, so a normalised dot product at or above
            // it means an angle within the threshold; for example, 30 degrees gives about 0.866.
            float cosLimit = (float)Math.Cos(SelectSimilarThresholdNormal * Math.PI / 180.0);
            Hashtable chosen = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList seeds = new ArrayList();
                // A mesh with no selected polygon adds nothing to chosen, so the replace at the
                // end leaves it with no polygon selected.
                foreach (Polygon p in mesh.ar_Polys) if (p != null && p.selected) seeds.Add(p);
                if (seeds.Count == 0) continue;
                ArrayList normals = new ArrayList();
                foreach (Polygon p in seeds) normals.Add(BasePolygon.GetPolygonNormalBaseOnArea(p));
                Predicate<Polygon> similar = delegate (Polygon q)
                {
                    Vector3 nq = BasePolygon.GetPolygonNormalBaseOnArea(q);
                    foreach (Vector3 n in normals)
                    {
                        float len = n.Length() * nq.Length();
                        // The area-based normals are not unit length, so the dot product is
                        // divided by both lengths; a degenerate, near-zero-area polygon is never
                        // similar.
                        if (len > 1e-12f && Vector3.Dot(n, nq) / len >= cosLimit) return true;
                    }
                    return false;
                };
                if (!connectedOnly)
                {
                    // Any visible polygon of the mesh that faces like any seed is picked; seeds
                    // pass their own test unless they have zero area.
                    foreach (Polygon q in mesh.ar_Polys) if (q != null && !q.hidden && similar(q)) chosen[q] = true;
                    continue;
                }
                // Breadth-first walk over shared edges. The seeds are marked at the start even
                // when hidden, and each neighbour is compared with the seed normals, not with the
                // polygon it was reached from.
                Queue queue = new Queue(seeds);
                foreach (Polygon p in seeds) chosen[p] = true;
                while (queue.Count > 0)
                {
                    Polygon p = (Polygon)queue.Dequeue();
                    foreach (Edge e in BasePolygon.GetEdgeArray(p))
                    {
                        foreach (Polygon q in PolysOf(e))
                        {
                            if (!chosen.ContainsKey(q) && !q.hidden && similar(q))
                            {
                                chosen[q] = true;
                                queue.Enqueue(q);
                            }
                        }
                    }
                }
            }
            // chosen holds polygons of every mesh and is keyed by reference, so one rule serves
            // all meshes.
            SelectPolygonsWhere(p => chosen.ContainsKey(p), connectedOnly ? "Select Similar Facing (Connected)" : "Select Similar Facing");
        }

        private void SelectSimilarFacing() { SelectSimilarFacing(false); }
        private void SelectSimilarFacingConnectionOnly() { SelectSimilarFacing(true); }

        #endregion

        #region islands

        /// <summary>
        /// The polygons joined to the seeds through shared edges; with similarNormalConstrained
        /// only through polygons facing within SelectSimilarThresholdNormal of the polygon they
        /// are reached from.
        /// </summary>
        private ArrayList FloodPolygons(ArrayList seeds, bool similarNormalConstrained)
        {
            float cosLimit = (float)Math.Cos(SelectSimilarThresholdNormal * Math.PI / 180.0);
            Hashtable reached = new Hashtable();
            Queue queue = new Queue();
            foreach (Polygon p in seeds)
            {
                // A seed listed twice is queued once.
                if (!reached.ContainsKey(p)) { reached[p] = true; queue.Enqueue(p); }
            }
            while (queue.Count > 0)
            {
                Polygon p = (Polygon)queue.Dequeue();
                Vector3 np = BasePolygon.GetPolygonNormalBaseOnArea(p);
                foreach (Edge e in BasePolygon.GetEdgeArray(p))
                {
                    foreach (Polygon q in PolysOf(e))
                    {
                        // Hidden polygons stop the flood, though seeds are kept even when hidden.
                        if (reached.ContainsKey(q) || q.hidden) continue;
                        if (similarNormalConstrained)
                        {
                            Vector3 nq = BasePolygon.GetPolygonNormalBaseOnArea(q);
                            float len = np.Length() * nq.Length();
                            // Each step compares the neighbour with the polygon it is reached
                            // from, so a gently curving surface can carry the flood far beyond the
                            // threshold from the seed; degenerate neighbours block it.
                            if (len <= 1e-12f || Vector3.Dot(np, nq) / len < cosLimit) continue;
                        }
                        reached[q] = true;
                        queue.Enqueue(q);
                    }
                }
            }
            // The keys come out in no set order; callers use the result only as a set.
            return new ArrayList(reached.Keys);
        }

        /// <summary>Selects the whole islands (connected polygons) the selected polygons belong to.</summary>
        private void PolygonIslandSelect(bool similarNormalConstrained)
        {
            Hashtable island = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList seeds = new ArrayList();
                // A mesh with no selected polygon gives an empty flood, so its polygon selection
                // is cleared.
                foreach (Polygon p in mesh.ar_Polys) if (p != null && p.selected) seeds.Add(p);
                foreach (Polygon p in FloodPolygons(seeds, similarNormalConstrained)) island[p] = true;
            }
            SelectPolygonsWhere(p => island.ContainsKey(p), "Select Polygon Island");
        }

        /// <summary>Selects the vertices of the islands the selected vertices belong to.</summary>
        private void VertexIslandSelect(bool similarNormalConstrained)
        {
            Hashtable island = new Hashtable();
            foreach (Component mesh in SelectedEditableMeshes())
            {
                ArrayList seeds = new ArrayList();
                foreach (Vertex v in mesh.ar_Vertexs)
                {
                    // Each hard-selected vertex joins the island itself, even with no faces, and
                    // its surrounding faces become seeds.
                    if (v == null || !IsHardSelected(v)) continue;
                    island[v] = true;
                    foreach (Polygon p in PolysOf(v)) if (!seeds.Contains(p)) seeds.Add(p);
                }
                foreach (Polygon p in FloodPolygons(seeds, similarNormalConstrained))
                {
                    // Every corner of every reached face joins the island; the set is keyed by
                    // reference, so the vertex rule finds them.
                    foreach (BaseVertex v in BasePolygon.GetVertexArray(p)) island[v] = true;
                }
            }
            SelectVerticesWhere(v => island.ContainsKey(v), "Select Vertex Island");
        }

        #endregion

        #region math selection

        /// <summary>
        /// The rules of the Math Selection window, three per measure (more than, less than, equal
        /// to the value within the threshold): edge length (in units), polygon sides and the
        /// number of edges at a vertex.
        /// </summary>
        private static readonly string[] mathSelectionRules = { "Edge length >", "Edge length <", "Edge length =",
            "Polygon sides >", "Polygon sides <", "Polygon sides =", "Vertex edges >", "Vertex edges <", "Vertex edges =" };

        /// <summary>Lists the rules in the Math Selection window and takes its Apply.</summary>
        public void HookMathSelection()
        {
            // The index of each rule is the style MathSelect receives: the first three measure
            // edge length, a real value in units, and the rest are whole counts.
            ArrayList rules = new ArrayList(mathSelectionRules), isFloat = new ArrayList(), isUnit = new ArrayList();
            for (int i = 0; i < rules.Count; i++)
            {
                isFloat.Add(i < 3);
                isUnit.Add(i < 3);
            }
            mainForm.mathSelectionControl.AddItem(rules, isFloat, isUnit);
            // Apply in the window calls MathSelect with the chosen rule's index.
            mainForm.mathSelectionControl.mathSelect = MathSelect;
        }

        /// <summary>
        /// Selects, in the selected editable meshes, the edges, polygons or vertices whose measure
        /// meets rule style against val (equal: within val2); booleanStyle 0 replaces the
        /// selection, 1 adds to it, 2 takes from it.
        /// </summary>
        public void MathSelect(int style, float val, float val2, int booleanStyle)
        {
            // style / 3 picks the measure and style % 3 the test; for example, style 5 with val 4
            // and val2 0.5 means polygons with exactly four sides.
            int compare = style % 3;
            Predicate<float> meets = x => compare == 0 ? x > val : compare == 1 ? x < val : Math.Abs(x - val) <= val2;
            // Each element's new state is worked out from its current flag: 1 keeps what is
            // selected and adds matches, 2 removes matches, and any other value keeps matches
            // only; the result then replaces the selection.
            Func<bool, float, bool> take = (selected, x) => booleanStyle == 1 ? selected || meets(x) : booleanStyle == 2 ? selected && !meets(x) : meets(x);
            if (style < 3)
            {
                // Edge mode is entered here before the edges are selected; the polygon and vertex
                // paths switch mode inside their selectors.
                EnterModeForSelection(ObjectMode.edge);
                // Length is measured between the two end vertices' world positions.
                SelectEdgesWhere(e => take(e.selected, (BaseVertex.ComputeWorldPosition(e.GetVertA()) - BaseVertex.ComputeWorldPosition(e.GetVertB())).Length()), "Math Selection");
            }
            else if (style < 6)
            {
                SelectPolygonsWhere(p => take(p.selected, BasePolygon.GetVertexArray(p).Length), "Math Selection");
            }
            else
            {
                // The measure here is the number of edges meeting at the vertex.
                SelectVerticesWhere(v => take(IsHardSelected(v), BaseVertex.GetEdgeArray(v).Length), "Math Selection");
            }
        }

        #endregion
    }
}
