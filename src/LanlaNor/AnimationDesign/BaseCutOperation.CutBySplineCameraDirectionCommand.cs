using System;
using System.Collections;
using System.Windows.Forms;

using static LanlaNor.AnimationDesign.ModelDesigner;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation
    {
        /// <summary>
        /// Menu command: cuts the selected meshes along the splines as seen from the camera. The
        /// splines are chosen as in CutBySpline3D_Core (selected ones in body mode, else those in
        /// view without break points); each spline cuts every selected component in view, and the
        /// new edges end up selected. One undo key covers the whole cut.
        /// </summary>
        public void CutBySplineCameraDirection()
        {
            CleartUnderCursorVertexPrev();

            ArrayList meshCharacters = modelDesigner.AllSelectedEditableMeshCharacters;
            ArrayList splineCharacters = new ArrayList();
            foreach (CharacterHolder holder in modelDesigner.AllVisibleEditableSplineCharacters)
            {
                bool used = modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body ? holder.Selected
                    : IsCurveInViewAndNotHasBreakPoints(graphicWindow, holder, false);
                if (used && ((LanlaNor.Curve)((CurveCharacter)holder.character).curves[0]).points.Count >= 2)
                {
                    splineCharacters.Add(holder);
                }
            }
            if (splineCharacters.Count == 0)
            {
                return;
            }

            // The cut components per mesh character, index-aligned as the undo key wants them.
            ArrayList meshChStoreds = new ArrayList();
            ArrayList componentsStoreds = new ArrayList();
            foreach (CharacterHolder chHolder in meshCharacters)
            {
                ArrayList components = new ArrayList();
                foreach (Component component in chHolder.components)
                {
                    if (!component.Subdivided && !component.Disabled && IsComponentInView(graphicWindow, component))
                    {
                        components.Add(component);
                    }
                }
                if (components.Count > 0)
                {
                    meshChStoreds.Add(chHolder);
                    componentsStoreds.Add(components);
                }
            }
            if (meshChStoreds.Count == 0)
            {
                return;
            }

            if (modelDesigner.CharacterCurrent == null || !modelDesigner.CharacterCurrent.isMeshObject)
            {
                modelDesigner.CharacterCurrent = (CharacterHolder)meshChStoreds[0];
            }
            UndoRedoManager.UndoRedoFlags flags = new UndoRedoManager.UndoRedoFlags();
            if (modelDesigner.IsSymmetryFlagOn)
            {
                flags.vertexSymmetryInfoClearingSuppressed = true;
            }
            modelDesigner.undoRedoManager.CreateTemperaryBreakEdgeKey("Cut by spline (camera)", meshChStoreds, componentsStoreds, null, flags);
            foreach (ArrayList components in componentsStoreds)
            {
                BaseComponent.RecordVertexSmoothGroupInfoRecord(components);
            }

            // Half the pick allowance: the cut widens the allowance to twice the resolution, so the
            // user's pick radius holds during the cut.
            float resolution = 0.5f * My3DUtil.mouseSelectionAllowanceSet;
            try
            {
                foreach (ArrayList components in componentsStoreds)
                {
                    foreach (Component component in components)
                    {
                        component.MergeEdgeSelection(new ArrayList(), SelectionOperator.replace);
                        foreach (CharacterHolder spHolder in splineCharacters)
                        {
                            ArrayList cutEdges = CutBySplineCameraDirection(false, false, spHolder, component, resolution, false);
                            component.MergeEdgeSelection(cutEdges, SelectionOperator.include);
                        }
                        component.SynclonizeSelectionByEdges();
                    }
                }
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            }
            catch (System.Exception e)
            {
                modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(e.ToString());
                }
            }

            foreach (CharacterHolder character in meshChStoreds)
            {
                BaseComponent.ClearVertexSmoothGroupInfoRecord(character.components);
            }
            modelDesigner.changeFlags.selectionChanged = true;
        }
    }
}
