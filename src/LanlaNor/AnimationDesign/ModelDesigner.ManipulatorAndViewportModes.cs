/*
 * Switches the designer's editing and display modes, such as the manipulator kind, viewport
 * shading, face culling, snapping, object scale stepping and soft selection style. Most commands
 * pass their choice to a private helper that applies it and then checks only the matching item in
 * a fixed group of menu items, so each group acts as a radio set. Commands that change what is
 * drawn end by redrawing all views, and shading and culling raise OnRenderOptionChanged just
 * before that redraw. The "3" commands first close an open tool and then set the manipulator.
 */
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Manipulator, culling, snapping, stepping and soft selection style commands.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region manipulators

        /// <summary>Checks one manipulator box of the bottom bar (the bar clears the others) and its menu item only.</summary>
        private void SetManipulator(CheckBox box, MenuItem item)
        {
            box.Checked = true;
            // Items are compared by reference, so an item outside this group would leave all four
            // unchecked while the box is still checked.
            foreach (MenuItem m in new MenuItem[] { mainForm.mnuMoveManipulator, mainForm.mnuRotateManipulator, mainForm.mnuScaleManipulator, mainForm.mnuUniversalManipulator })
            {
                m.Checked = m == item;
            }
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Each public command pairs a bottom bar box with its menu item, so the bar and the menu
        /// always change together.
        /// </summary>
        public void SetMoveManipulator() { SetManipulator(mainForm.modellingControlBottomBar.cbxMove, mainForm.mnuMoveManipulator); }
        public void SetRotateManipulator() { SetManipulator(mainForm.modellingControlBottomBar.cbxRotate, mainForm.mnuRotateManipulator); }
        public void SetScaleManipulator() { SetManipulator(mainForm.modellingControlBottomBar.cbxScale, mainForm.mnuScaleManipulator); }
        public void SetUniversalManipulator() { SetManipulator(mainForm.modellingControlBottomBar.cbxUM, mainForm.mnuUniversalManipulator); }

        /// <summary>
        /// The menu and hotkey forms: the manipulator is chosen and a tool that is open is closed,
        /// so the manipulator works on the selection at once.
        /// </summary>
        private void CloseToolForManipulator()
        {
            // When UI processing is blocked the open tool is left as it is, but the caller still
            // goes on to set the manipulator.
            if (this.currentOperation != null && !this.UIProcessBlocked)
            {
                this.CloseCurrentOperation();
            }
        }

        public void SetMoveManipulator3() { CloseToolForManipulator(); SetMoveManipulator(); }
        public void SetRotateManipulator3() { CloseToolForManipulator(); SetRotateManipulator(); }
        public void SetScaleManipulator3() { CloseToolForManipulator(); SetScaleManipulator(); }
        public void SetUniversalManipulator3() { CloseToolForManipulator(); SetUniversalManipulator(); }

        /// <summary>
        /// Tool-named commands exist only for move and rotate, and both close an open tool first.
        /// </summary>
        public void TurnOnManipulatorMoveTool() { SetMoveManipulator3(); }
        public void TurnOnManipulatorRotateTool() { SetRotateManipulator3(); }

        /// <summary>Keeps the manipulator hidden all the time, or lets its visibility toggle again.</summary>
        private void SetManipulatorHiddenAllTime()
        {
            // Each call flips the flag, so calling it a second time lets the visibility toggle
            // again.
            ManipulatorVisibleToggleDisabled = !ManipulatorVisibleToggleDisabled;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Opens the workplane tool (it stays open when it already is).</summary>
        private void TurnOnWorkplaneTool()
        {
            if (UIProcessBlocked) return;
            // CurrentOperation is assigned only when another operation is current, so an open
            // workplane tool is not set a second time.
            if (this.currentOperation != this.transformWorkplaneOp)
            {
                this.CurrentOperation = this.transformWorkplaneOp;
            }
        }

        #endregion

        #region viewport shading

        /// <summary>Sets what the selected viewport draws of the meshes (faces, edges) and checks its menu item only.</summary>
        private void SetViewportShading(bool polygons, bool edges, MenuItem item)
        {
            AbstractGraphicWindow.PresentTarget target = this.graphicWindow.selectedPresentTarget;
            // With no selected viewport the drawing flags stay as they were, yet the menu check
            // still moves and the views still redraw.
            if (target != null)
            {
                target.showPolygons = polygons;
                target.showEdges = edges;
            }
            foreach (MenuItem m in new MenuItem[] { mainForm.mnuModelingWireFrame, mainForm.mnuModelingShaded, mainForm.mnuModelingShadedPlusWireFrame })
            {
                m.Checked = m == item;
            }
            this.OnRenderOptionChanged();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Wireframe draws edges only (false, true), shaded draws faces only (true, false), and the
        /// third form draws both.
        /// </summary>
        public void SetWireFrameRendering() { SetViewportShading(false, true, mainForm.mnuModelingWireFrame); }
        public void SetShadedRendering() { SetViewportShading(true, false, mainForm.mnuModelingShaded); }
        public void SetShadedAndWireFrameRendering() { SetViewportShading(true, true, mainForm.mnuModelingShadedPlusWireFrame); }

        #endregion

        #region culling

        /// <summary>Sets the face culling of the objects and checks its menu item only.</summary>
        private void SetCullingRenderMode(Cull cull, MenuItem item)
        {
            this.ObjectCullMode = cull;
            foreach (MenuItem m in new MenuItem[] { mainForm.mnuModelingCullBackFacing, mainForm.mnuModelingCullNone, mainForm.mnuModelingCullFrontFacing })
            {
                m.Checked = m == item;
            }
            // Every character, not only the selected ones, is marked to update its polygon screen
            // rectangles after the cull mode changes.
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                ch.updatePolyScrRectRequired = true;
            }
            this.OnRenderOptionChanged();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Direct3D treats clockwise-wound triangles as front faces by default, so culling
        /// Counterclockwise hides back faces and culling Clockwise hides front faces.
        /// </summary>
        public void SetBackCullingRenderMode() { SetCullingRenderMode(Cull.Counterclockwise, mainForm.mnuModelingCullBackFacing); }
        public void SetNoneCullingRenderMode() { SetCullingRenderMode(Cull.None, mainForm.mnuModelingCullNone); }
        public void SetFrontCullingRenderMode() { SetCullingRenderMode(Cull.Clockwise, mainForm.mnuModelingCullFrontFacing); }

        #endregion

        #region snapping, stepping and soft selection style

        /// <summary>
        /// Both commands go through one bottom bar setter, which takes the on or off state for all
        /// snappings.
        /// </summary>
        private void TurnOnAllSnappings() { mainForm.modellingControlBottomBar.SetSnappingEnabled(true); }
        private void TurnOffAllSnappings() { mainForm.modellingControlBottomBar.SetSnappingEnabled(false); }

        /// <summary>Object scale stepping works one way at a time: iterate, relative or incremental.</summary>
        private void SetObjectSteppingScale(MenuItem item)
        {
            // Only the menu checks change here, and no stepping value is stored in the designer.
            foreach (MenuItem m in new MenuItem[] { mainForm.mnuObjectSteppingScaleIterate, mainForm.mnuObjectSteppingScaleRelative, mainForm.mnuObjectSteppingScaleIncremental })
            {
                m.Checked = m == item;
            }
        }

        private void SetObjectSteppingScaleIterate() { SetObjectSteppingScale(mainForm.mnuObjectSteppingScaleIterate); }
        private void SetObjectSteppingScaleRelative() { SetObjectSteppingScale(mainForm.mnuObjectSteppingScaleRelative); }
        private void SetObjectSteppingScaleIncremental() { SetObjectSteppingScale(mainForm.mnuObjectSteppingScaleIncremental); }

        private void SetSphericalStyleSoftSelection()
        {
            // The soft selection control's style is set before BuildSoftSelection runs, and the
            // views redraw only after the rebuild.
            mainForm.modellingSoftSelectionControl.SetSphericalStyleSoftSelection();
            mainForm.mnuSoftSelectionSpherical.Checked = true;
            mainForm.mnuSoftSelectionSurface.Checked = false;
            BuildSoftSelection();
            graphicWindow.UpdateAllViews();
        }

        private void SetSurfaceStyleSoftSelection()
        {
            mainForm.modellingSoftSelectionControl.SetSurfaceStyleSoftSelection();
            mainForm.mnuSoftSelectionSpherical.Checked = false;
            mainForm.mnuSoftSelectionSurface.Checked = true;
            BuildSoftSelection();
            graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
