using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Undo and redo of selection (and hiding) steps: they step the history only when the nearest
    /// step in that direction is of the asked kind, so no modeling step is undone by them.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        private static readonly string[] subobjectSelectionDescriptions = { "Vertex selection", "Edge selection", "Polygon selection", "Spline vertex selection" };
        private static readonly string[] objectSelectionDescriptions = { "Object selection", "Mesh selection" };
        private static readonly string[] hideObjectsDescriptions = { "Hide selection", "Hide unselected" };

        /// <summary>True when the nearest step in the direction is one of the described steps.</summary>
        private bool NearestStepIsOneOf(bool forUndo, string[] descriptions)
        {
            ArrayList steps = undoRedoManager.GetActionDiscriptions(forUndo);
            return steps.Count > 0 && System.Array.IndexOf(descriptions, (string)steps[0]) > -1;
        }

        private void UndoSubobjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsOneOf(true, subobjectSelectionDescriptions)) undoRedoManager.Undo();
        }

        private void RedoSubobjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsOneOf(false, subobjectSelectionDescriptions)) undoRedoManager.Redo();
        }

        private void UndoObjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsOneOf(true, objectSelectionDescriptions)) undoRedoManager.Undo();
        }

        private void RedoObjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsOneOf(false, objectSelectionDescriptions)) undoRedoManager.Redo();
        }

        /// <summary>Shows the last hidden objects again, when hiding objects was the last step.</summary>
        private void UnhideLastHiddenCharacters()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsOneOf(true, hideObjectsDescriptions))
            {
                undoRedoManager.Undo();
                streamLineEngine.OnCharacterVisibleChanged();
            }
        }

        /// <summary>Opens the object context menu of the modeling bar at the cursor over the selected view.</summary>
        private void ShowObjectSelectionMenus()
        {
            if (UIProcessBlocked) return;
            mainForm.modellingControlBottomBar.ShowObjectSelectionMenus9(graphicWindow.selectedPresentTarget.renderTarget, null, null, false);
        }
    }
}
