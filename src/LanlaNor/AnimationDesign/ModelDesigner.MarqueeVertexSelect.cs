using System.Collections;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Marquee selection: objects, meshes or elements whose screen shapes meet the marquee,
    /// merged into the selection with the held selection operator.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>True while live (real-time) marquee selection left an undo record of its own.</summary>
        private bool realTimeSelectionRecordSet;

        /// <summary>A marquee request kept while live selection runs, done when it finishes.</summary>
        private RectsSelectionInfo rectsSelectionInfo;

        /// <summary>Applies the selection operator to one selected flag.</summary>
        private bool MergeSelectedFlag(bool selected, bool hit)
        {
            switch (this.selectionOperator)
            {
                case SelectionOperator.include: return selected || hit;
                case SelectionOperator.exclude: return selected && !hit;
                case SelectionOperator.toggle: return hit ? !selected : selected;
                default: return hit;
            }
        }

        /// <summary>The marquee selection that leaves out elements hidden behind others.</summary>
        private void SelectVertexFromRetanglesExcludeOccluded(RectangleF boundingRectF, RectangleF[] rectsF, Region region, bool raycast)
        {
            this.SelectVertexFromRetanglesInternal(boundingRectF, rectsF, region, false);
        }

        /// <summary>
        /// The marquee selection proper, as one undoable step. In object mode the visible
        /// objects are picked, in mesh mode the meshes of the selected objects, and in the
        /// element modes the elements of the selected editable meshes (the meshes test the
        /// elements themselves).
        /// </summary>
        private void SelectVertexFromRetanglesInternal(RectangleF boundingRectF, RectangleF[] rectsF, Region region, bool raycast)
        {
            if (UIProcessBlocked) return;
            // In object mode the key holds the objects the marquee meets as well as the selected ones
            // and the current one, so its undo unselects them (as the key of a click does).
            ArrayList hitObjects = new ArrayList();
            if (currentObjectMode == ObjectMode.body)
                foreach (CharacterHolder ch in AllCharacters)
                    foreach (Component c in ch.components)
                        if (ch.IsVisible && !ch.freezed && c.RectsContainsOrIntersectsWithAnyPoly(boundingRectF, rectsF, true)) { hitObjects.Add(ch); break; }
            undoRedoManager.CreateTemperary("Marquee selection", null, AllSelectedCharacters, characterCurrent, hitObjects);
            switch (currentObjectMode)
            {
                case ObjectMode.body:
                    foreach (CharacterHolder ch in AllCharacters)
                    {
                        if (!ch.IsVisible || ch.freezed) continue;
                        bool hit = hitObjects.Contains(ch);
                        ch.Selected = MergeSelectedFlag(ch.Selected, hit);
                        if (hit && ch.Selected) characterCurrent = ch;
                    }
                    break;
                case ObjectMode.component:
                    foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
                    {
                        foreach (Component c in ch.components)
                        {
                            c.selected = MergeSelectedFlag(c.selected, c.RectsContainsOrIntersectsWithAnyPoly(boundingRectF, rectsF, true));
                        }
                    }
                    break;
                case ObjectMode.vertex:
                case ObjectMode.edge:
                case ObjectMode.polygon:
                    foreach (Component mesh in SelectedEditableMeshes())
                    {
                        ArrayList hits = new ArrayList();
                        mesh.SelectSubobjectsFromRetangles(hits, boundingRectF, rectsF, region, raycast);
                        if (currentObjectMode == ObjectMode.vertex) mesh.MergeVertexSelection(hits, selectionOperator);
                        else if (currentObjectMode == ObjectMode.edge) mesh.MergeEdgeSelection(hits, selectionOperator);
                        else mesh.MergePolygonSelection(hits, selectionOperator);
                    }
                    break;
            }
            undoRedoManager.ConfirmTemperaryKey();
            realTimeSelectionRecordSet = false;
            rectsSelectionInfo = null;
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
