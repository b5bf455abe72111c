using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region cycling options

        /// <summary>
        /// The entry step (1 or -1) places on from index, going round and passing over the entries
        /// whose filter flag is set (unticked in Preference > Filters); index itself when no other
        /// entry is left.
        /// </summary>
        private static int NextCycleIndex(int index, int step, bool[] filtered)
        {
            int next = index;
            for (int i = 0; i < filtered.Length; i++)
            {
                next = next < 0 ? 0 : (next + step + filtered.Length) % filtered.Length;
                if (!filtered[next]) return next;
            }
            return index;
        }

        /// <summary>Checks the next (step 1) or previous (step -1) radio button of a group the filter leaves in, going round.</summary>
        private static void CycleRadioButtons(RadioButton[] buttons, int step, bool[] filtered)
        {
            int index = -1;
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].Checked) index = i;
            }
            int next = NextCycleIndex(index, step, filtered);
            if (next >= 0) buttons[next].Checked = true;
        }

        private RadioButton[] ManipulatorOrientationButtons
        {
            get
            {
                ModellingControlBottomBar bar = mainForm.modellingControlBottomBar;
                return new RadioButton[] { bar.rdbWorldOri, bar.rdbLocalOri, bar.rdbSelectionOri, bar.rdbParentOri, bar.rdbScrOri, bar.rdbManualOri };
            }
        }

        private RadioButton[] ManipulatorPositionButtons
        {
            get
            {
                ModellingControlBottomBar bar = mainForm.modellingControlBottomBar;
                return new RadioButton[] { bar.rdbWorldPos, bar.rdbLocalPos, bar.rdbSelectionPos, bar.rdbParentPos, bar.rdbScrPos, bar.rdbManualPos };
            }
        }

        // The manipulator's orientation and position styles, in the order of the Selection menu.
        private void CycleManipulatorOrientationStyleUp() { CycleRadioButtons(ManipulatorOrientationButtons, 1, CycleManipulatorOrientationStyleFilterFlags); changeFlags.selectionChanged = true; graphicWindow.UpdateAllViews(); }
        private void CycleManipulatorOrientationStyleDown() { CycleRadioButtons(ManipulatorOrientationButtons, -1, CycleManipulatorOrientationStyleFilterFlags); changeFlags.selectionChanged = true; graphicWindow.UpdateAllViews(); }
        private void CycleManipulatorPositionStyleUp() { CycleRadioButtons(ManipulatorPositionButtons, 1, CycleManipulatorPositionStyleFilterFlags); changeFlags.selectionChanged = true; graphicWindow.UpdateAllViews(); }
        private void CycleManipulatorPositionStyleDown() { CycleRadioButtons(ManipulatorPositionButtons, -1, CycleManipulatorPositionStyleFilterFlags); changeFlags.selectionChanged = true; graphicWindow.UpdateAllViews(); }

        /// <summary>The selection modes in the order of the Selection Modes menu (and of the mode cycle filters), object mode first.</summary>
        private static readonly ObjectMode[] CycledObjectModes = { ObjectMode.body, ObjectMode.component, ObjectMode.polygon, ObjectMode.edge, ObjectMode.vertex, ObjectMode.bone };

        /// <summary>Goes to the next selection mode up (toward object mode) or down (toward bone mode) the filter leaves in, going round.</summary>
        private void CycleObjectMode(int step)
        {
            int next = NextCycleIndex(Array.IndexOf(CycledObjectModes, currentObjectMode), step, CycleObjectModeFilterFlags);
            if (next >= 0) SetObjectMode(CycledObjectModes[next]);
        }

        private void CycleObjectModeUp() { CycleObjectMode(-1); }
        private void CycleObjectModeDown() { CycleObjectMode(1); }

        /// <summary>Symmetry axis X, then Y, then Z, going round.</summary>
        private void CycleSymmetryAxis()
        {
            SetSymmetryAxis((mainForm.GetShortcutSymmetryAxis() + 1) % 3);
        }

        /// <summary>The snapping options the bottom bar offers; cycling keeps exactly one of them on.</summary>
        private CheckBox[] SnappingOptionBoxes
        {
            get
            {
                ModellingControlBottomBar bar = mainForm.modellingControlBottomBar;
                return new CheckBox[] { bar.cbxSnapToGridPoint, bar.cbxSnapToGridLine, bar.cbxSnapToVertex, bar.cbxSnapToEdge, bar.cbxSnapToEdgeMidPt,
                    bar.cbxSnapToFace, bar.cbxSnapToPolyCenter, bar.cbxSnapToSpline, bar.cbxSnapToObject, bar.cbxSnapToMesh };
            }
        }

        private void CycleSnappings(int step)
        {
            CheckBox[] boxes = SnappingOptionBoxes;
            int index = -1;
            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i].Checked && index < 0) index = i;
            }
            int next = index < 0 ? 0 : (index + step + boxes.Length) % boxes.Length;
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Checked = i == next;
            }
            mainForm.OnSnappingOptionChangedInButtonControl();
            graphicWindow.UpdateAllViews();
        }

        public void CycleSnappingsUp() { CycleSnappings(1); }
        public void CycleSnappingsDown() { CycleSnappings(-1); }

        /// <summary>Which of the soft selection clerk's preset fall-off curves is in use.</summary>
        private int softSelectionShapeIndex;

        private void CycleSoftSelectionShape(int step)
        {
            softSelectionShapeIndex = (softSelectionShapeIndex + step + 2) % 2;
            softSelectionClerk.SetStyle(softSelectionShapeIndex);
            graphicWindow.UpdateAllViews();
        }

        private void CycleUpSoftSelectionShape() { CycleSoftSelectionShape(1); }
        private void CycleDownSoftSelectionShape() { CycleSoftSelectionShape(-1); }

        #endregion

        #region shading

        /// <summary>
        /// Wire frame, shaded, shaded with wire frame, going round (the viewport shading menu
        /// items) and passing over those the filter leaves out.
        /// </summary>
        private void CycleShading()
        {
            // in the order of the filter flags: shaded with wire frame, shaded, wire frame
            int state = mainForm.mnuModelingWireFrame.Checked ? 2 : mainForm.mnuModelingShaded.Checked ? 1 : 0;
            int next = NextCycleIndex(state, -1, CycleShadingFilterFlags);
            if (next == 1)
            {
                SetShadedRendering();
            }
            else if (next == 0)
            {
                SetShadedAndWireFrameRendering();
            }
            else
            {
                SetWireFrameRendering();
            }
        }

        /// <summary>
        /// The next individual shading of the objects after the one the first of them has:
        /// solid, solid gray, transparent, wire mesh, going round and passing over those the
        /// filter leaves out.
        /// </summary>
        private void CycleIndividualShading(ArrayList holders)
        {
            if (UIProcessBlocked || holders.Count == 0)
            {
                return;
            }
            Character first = null;
            foreach (CharacterHolder ch in holders)
            {
                if (ch.character != null) { first = ch.character; break; }
            }
            if (first == null)
            {
                return;
            }
            int state = first.drawInWireFrame ? 3 : first.drawInTransparent ? 2 : first.drawInGray ? 1 : 0;
            int next = NextCycleIndex(state, 1, CycleObjectIndividualShadingFilterFlags);
            SetRenderFlags(holders, next == 2, next == 1, next == 3);
        }

        public void CycleObjectIndividualShading() { CycleIndividualShading(AllSelectedCharacters); }
        public void CycleObjectIndividualShadingAll() { CycleIndividualShading(AllCharacters); }
        public void CycleObjectIndividualShadingUnselected() { CycleIndividualShading(AllUnselectedCharacters); }

        #endregion
    }
}
