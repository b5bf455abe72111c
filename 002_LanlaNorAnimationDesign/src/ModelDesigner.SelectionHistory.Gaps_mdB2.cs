using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Undo and redo of selection steps: they step the history only when the nearest step in
    /// that direction is a selection of the asked kind, so no modeling step is undone by them.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        private static readonly string[] subobjectSelectionDescriptions = { "Vertex selection", "Edge selection", "Polygon selection", "Spline vertex selection" };
        private static readonly string[] objectSelectionDescriptions = { "Object selection", "Mesh selection" };

        /// <summary>True when the nearest step in the direction is one of the given selection steps.</summary>
        private bool NearestStepIsSelection(bool forUndo, string[] descriptions)
        {
            ArrayList steps = undoRedoManager.GetActionDiscriptions(forUndo);
            return steps.Count > 0 && System.Array.IndexOf(descriptions, (string)steps[0]) > -1;
        }

        private void UndoSubobjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsSelection(true, subobjectSelectionDescriptions)) undoRedoManager.Undo();
        }

        private void RedoSubobjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsSelection(false, subobjectSelectionDescriptions)) undoRedoManager.Redo();
        }

        private void UndoObjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsSelection(true, objectSelectionDescriptions)) undoRedoManager.Undo();
        }

        private void RedoObjectSelection()
        {
            if (UIProcessBlocked) return;
            if (NearestStepIsSelection(false, objectSelectionDescriptions)) undoRedoManager.Redo();
        }
    }
}
