/*
 * Handles the Delete commands and the scene-level object operations. RemoveItem sends a delete to
 * the object, mesh, spline-point or polygon path according to the current object mode. Spline
 * points and meshes are deleted under a temporary undo key, while RemoveObject only takes holders
 * out of their scene lists and the graphic window. The marquee styles are created together, and
 * one of them is held in selectionOperation. The render and cage commands act on the selection, on
 * every object, or on the selection with a fallback to every object.
 */
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Delete commands, removing objects from the scene, the marquee selection styles and the
    /// render and cage commands that act on a scope of objects.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region delete

        /// <summary>
        /// The Delete command: in object mode the selected objects leave the scene, in mesh mode
        /// the selected meshes of the current object, on a spline the selected points, and in
        /// vertex, edge or polygon mode the selected elements without asking for options.
        /// </summary>
        public void OnInfoRemoveItem()
        {
            this.RemoveItem(false);
        }

        /// <summary>The Delete (Options) command: as Delete, but element deletion asks for its options first.</summary>
        public void OnInfoRemoveItemOptions()
        {
            this.RemoveItem(true);
        }

        private void RemoveItem(bool withOptions)
        {
            if (UIProcessBlocked)
            {
                return;
            }
            switch (this.currentObjectMode)
            {
                case ObjectMode.body:
                    ArrayList selected = this.AllSelectedCharacters;
                    if (selected.Count > 0)
                    {
                        // Selected objects are removed through OnInfoAddRemoveCharacterHolder
                        // under the description "Delete objects"; with nothing selected this case
                        // does nothing.
                        this.OnInfoAddRemoveCharacterHolder("Delete objects", null, selected, null, null, null, null, null, null, false, false, false, null);
                    }
                    break;
                case ObjectMode.component:
                    this.RemoveSelectedComponents();
                    break;
                case ObjectMode.vertex:
                case ObjectMode.edge:
                case ObjectMode.polygon:
                    // On a non-mesh object the element modes delete its selected spline points,
                    // whether or not options were asked for.
                    if (this.characterCurrent != null && !this.characterCurrent.isMeshObject)
                    {
                        this.RemoveCurvePointInternal(false);
                    }
                    else if (withOptions)
                    {
                        // The options path is taken in all three element modes.
                        this.RemovePolygons();
                    }
                    else if (this.currentObjectMode == ObjectMode.vertex)
                    {
                        this.RemoveVertices();
                    }
                    else if (this.currentObjectMode == ObjectMode.polygon || this.streamLineEngine.isElementSensitive)
                    {
                        // The wait cursor is shown only for this call, and the previous cursor is
                        // put back afterwards.
                        Cursor cursor = this.mainForm.Cursor;
                        this.mainForm.Cursor = Cursors.WaitCursor;
                        this.RemovePolygonsInternalCore(true, true);
                        this.mainForm.Cursor = cursor;
                    }
                    break;
            }
            // Views are redrawn after every unblocked Delete, even one that removed nothing.
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>Removes the selected meshes of the selected editable objects as one undoable step.</summary>
        private void RemoveSelectedComponents()
        {
            ArrayList holders = new ArrayList();
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    // The break adds a holder only once, however many of its meshes are selected.
                    if (c.selected) { holders.Add(ch); break; }
                }
            }
            if (holders.Count == 0)
            {
                return;
            }
            // The undo key is created and confirmed before any mesh is removed, with the chosen
            // holders as its scope.
            this.undoRedoManager.CreateTemperary("Delete meshes", null, holders);
            this.undoRedoManager.ConfirmTemperaryKey();
            foreach (CharacterHolder ch in holders)
            {
                // Meshes are gathered first and then removed in one call, so ch.components is not
                // changed while it is being enumerated.
                ArrayList toRemove = new ArrayList();
                foreach (Component c in ch.components)
                {
                    if (c.selected) toRemove.Add(c);
                }
                ch.RemoveComponents(toRemove);
                ch.changeFlags.transformed = true;
                ch.modified = true;
            }
            this.changeFlags.selectionChanged = true;
        }

        /// <summary>
        /// Deletes spline points: with underCursor the point under the cursor, otherwise the
        /// selected points of the editable splines.
        /// </summary>
        private void RemoveCurvePointInternal(bool underCursor)
        {
            if (underCursor)
            {
                CharacterHolder ch = this.streamLineEngine.highlightedCubicPtCurveCharacter;
                CurveCharacter cc = ch != null ? ch.character as CurveCharacter : null;
                int index = this.streamLineEngine.highlightedCubicPtIndex;
                // With no spline or no highlighted point, it returns without an undo key.
                if (cc == null || index < 0)
                {
                    return;
                }
                this.undoRedoManager.CreateTemperarySplineKey("Delete spline vertex", ch, true);
                // Only curve 0 of the spline is searched for the highlighted point.
                if (CurveCharacter.DeletePoint(cc, 0, index, false))
                {
                    this.undoRedoManager.ConfirmTemperaryKey();
                    CurveCharacter.SetupCurveSegment(cc, 0);
                    this.streamLineEngine.highlightedCubicPtIndex = -1;
                    this.OnCurveModified(ch);
                }
                else
                {
                    // A failed delete drops the temporary key, so no undo step is left.
                    this.undoRedoManager.ClearTemporaryKey();
                }
            }
            else
            {
                ArrayList splines = this.AllVisibleEditableSplineCharacters;
                // The key covers every visible editable spline, including those with no selected
                // points.
                this.undoRedoManager.CreateTemperarySplineKey("Delete spline vertices", splines, true);
                bool removed = false;
                foreach (CharacterHolder ch in splines)
                {
                    CurveCharacter cc = ch.character as CurveCharacter;
                    if (cc == null) continue;
                    bool changed = false;
                    for (int ci = 0; ci < cc.curves.Count; ci++)
                    {
                        Curve curve = cc.GetCurve(ci);
                        // The loop walks backward so each deletion shifts only points already
                        // visited. With points 1 and 3 of 5 selected, 3 is deleted first and index
                        // 1 stays valid.
                        for (int i = curve.points.Count - 1; i >= 0; i--)
                        {
                            if (((CubicPoint)curve.points[i]).selected && CurveCharacter.DeletePoint(cc, ci, i, false))
                            {
                                changed = true;
                            }
                        }
                        // changed is not reset between curves, so once one curve of a spline has
                        // changed, each later curve of the same spline is set up again too.
                        if (changed) CurveCharacter.SetupCurveSegment(cc, ci);
                    }
                    if (changed)
                    {
                        removed = true;
                        this.OnCurveModified(ch);
                    }
                }
                // The step is kept only if some spline lost a point.
                if (removed) this.undoRedoManager.ConfirmTemperaryKey();
                else this.undoRedoManager.ClearTemporaryKey();
            }
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>Takes characters out of the scene without an undo record (the calling tool keeps its own).</summary>
        public void RemoveObject(ArrayList characters)
        {
            // No instances, lattices or guidelines are given.
            this.RemoveObject(characters, null, null, null);
        }

        public void RemoveObject(ArrayList characters, ArrayList instances, ArrayList lattices, ArrayList guidlines)
        {
            foreach (ArrayList list in new ArrayList[] { characters, instances, lattices, guidlines })
            {
                // Null lists are skipped, so any of the four lists may be omitted.
                if (list == null) continue;
                foreach (CharacterHolder ch in list)
                {
                    // Each holder leaves the scene list that SceneListOf picks for it, and its
                    // character leaves the graphic window when it has one.
                    this.SceneListOf(ch).Remove(ch);
                    if (ch.character != null)
                    {
                        this.graphicWindow.RemoveCharacter(ch.character);
                    }
                    if (this.characterCurrent == ch)
                    {
                        // The current object is cleared if it was removed, so it never points at a
                        // holder outside the scene.
                        this.characterCurrent = null;
                    }
                }
            }
            this.changeFlags.selectionChanged = true;
        }

        /// <summary>After objects left the scene: every holder's visibility is looked at again on the next pass.</summary>
        public void RefreshHiddenStates()
        {
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                // Each holder is flagged so that its visibility and screen rectangles are
                // recomputed on the next pass.
                ch.changeFlags.visibilityChanged = true;
                ch.updatePolyScrRectRequired = true;
            }
            this.sceneExplorerControl.OnCharacterVisibleChanged();
            this.graphicWindow.UpdateAllViews();
        }

        #endregion

        #region marquee selection styles

        public SingleVertexSelection singleSelection;
        public SquareVertexSelection squareSelection;
        public CircleVertexSelection circleSelection;
        public LassoVertexSelection lassoSelection;
        public FenceVertexSelection fenceSelection;
        /// <summary>The marquee selection style in use.</summary>
        public VertexSelectionOperation selectionOperation;

        /// <summary>
        /// All five styles are built against the same graphic window, and the square marquee is the
        /// default.
        /// </summary>
        private void CreateSelectionOperations()
        {
            this.singleSelection = new SingleVertexSelection(this, this.graphicWindow);
            this.squareSelection = new SquareVertexSelection(this, this.graphicWindow);
            this.circleSelection = new CircleVertexSelection(this, this.graphicWindow);
            this.lassoSelection = new LassoVertexSelection(this, this.graphicWindow);
            this.fenceSelection = new FenceVertexSelection(this, this.graphicWindow);
            this.selectionOperation = this.squareSelection;
        }

        /// <summary>Makes op the marquee style and checks its menu item only.</summary>
        private void SetSelectionOperation(VertexSelectionOperation op, MenuItem item)
        {
            if (this.selectionOperation != op)
            {
                // An active style is ended with ForceExit before another one replaces it.
                if (this.selectionOperation != null && this.selectionOperation.Active)
                {
                    this.selectionOperation.ForceExit();
                }
                this.selectionOperation = op;
            }
            // Only the four marquee items are checked or cleared; passing a style with no item
            // here clears all four.
            foreach (MenuItem m in new MenuItem[] { mainForm.mnuSqareMarquee, mainForm.mnuCircleMarquee, mainForm.mnuLassoMarquee, mainForm.mnuFenceMarquee })
            {
                m.Checked = m == item;
            }
        }

        private void SetSquareSelection() { SetSelectionOperation(this.squareSelection, mainForm.mnuSqareMarquee); }
        private void SetCircleSelection() { SetSelectionOperation(this.circleSelection, mainForm.mnuCircleMarquee); }
        private void SetLassoSelection() { SetSelectionOperation(this.lassoSelection, mainForm.mnuLassoMarquee); }
        private void SetFenceSelection() { SetSelectionOperation(this.fenceSelection, mainForm.mnuFenceMarquee); }

        #endregion

        #region scoped render and cage commands

        /// <summary>The selected objects when there are any, otherwise all of them.</summary>
        private ArrayList GeneralScopeCharacters
        {
            get
            {
                ArrayList selected = this.AllSelectedCharacters;
                // An empty selection makes the command apply to every object.
                return selected.Count > 0 ? selected : this.AllCharacters;
            }
        }

        /// <summary>
        /// Each preset sets at most one of the three flags, and the solid preset sets none.
        /// </summary>
        public void SetSolidRenderingGeneral() { SetRenderFlags(GeneralScopeCharacters, false, false, false); }
        public void SetSolidGrayRenderingGeneral() { SetRenderFlags(GeneralScopeCharacters, false, true, false); }
        public void SetTransparentRenderingGeneral() { SetRenderFlags(GeneralScopeCharacters, true, false, false); }
        public void SetWireMeshRenderingGeneral() { SetRenderFlags(GeneralScopeCharacters, false, false, true); }

        /// <summary>Shows the subdivision cage of the objects.</summary>
        private void ShowSubdCage(IEnumerable holders)
        {
            // Returns without redrawing while the UI is blocked.
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in holders)
            {
                // These commands only turn the cage on for the holders in scope and never turn it
                // off.
                ch.ShowSubdCage = true;
            }
            graphicWindow.UpdateAllViews();
        }

        private void ShowSubdCageSelected() { ShowSubdCage(AllSelectedCharacters); }
        private void ShowSubdCageAll() { ShowSubdCage(AllCharacters); }
        private void ShowSubdCageUnselected() { ShowSubdCage(AllUnselectedCharacters); }
        private void ShowSubdCageGeneral() { ShowSubdCage(GeneralScopeCharacters); }

        #endregion
    }
}
