using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Switches the selected splines between straight lines and curves through their points,
        /// as one undoable step. CB curves and splines with break points keep their type, as in
        /// the add point tool.
        /// </summary>
        private void ToggleSplineType()
        {
            if (UIProcessBlocked) return;
            ArrayList splines = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (!ch.isMeshObject && !ch.isInstance && !ch.IsCBCurve && !ch.HasCurveBreakPoints && ch.CharacterObject is CurveCharacter) splines.Add(ch);
            }
            if (splines.Count == 0) return;
            undoRedoManager.CreateTemperarySplineKey("Toggle spline type", splines, false);
            foreach (CharacterHolder ch in splines)
            {
                CurveCharacter cc = (CurveCharacter)ch.CharacterObject;
                cc.lineList = !cc.lineList;
                for (int i = 0; i < cc.curves.Count; i++)
                {
                    CurveCharacter.SetupCurveSegment(cc, i);
                }
                ch.modified = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
