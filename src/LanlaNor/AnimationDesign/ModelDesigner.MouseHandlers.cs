using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Viewport mouse events in model design: a running StreamLine tool's channelled operation takes
    /// them alone; else the current tool gets them first (with none, the manipulator, whose drag
    /// takes them alone), then the click selection and the marquee style in use (each is started
    /// on the press that begins a gesture).
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// None while the current tool locks item selection; only the click selection while the
        /// tool allows selection at a point only.
        /// </summary>
        private VertexSelectionOperation[] MouseSelectionOps
        {
            get
            {
                if (this.currentOperation != null && this.currentOperation.ItemSelectionOpLocked) return new VertexSelectionOperation[0];
                if (this.selectionOperation == this.singleSelection || this.currentOperation != null && this.currentOperation.AllowSelectAtPointOnly) return new VertexSelectionOperation[] { this.singleSelection };
                return new VertexSelectionOperation[] { this.singleSelection, this.selectionOperation };
            }
        }

        public void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Edit > Preference's RMB action cancel: a right press while the left button acts cancels as Escape does; a manipulator drag is put back.
            if (RMBActionCancelEnabled && e.Button == MouseButtons.Right && this.graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
            {
                if (this.transformManager.gizmoActivated)
                {
                    this.undoRedoManager.RecoverFromTemperaryKey();
                    this.transformManager.OnMouseUpCore(sender, e, false);
                    this.changeFlags.selectionChanged = true;
                }
                this.graphicWindow.shortCutActionCancelOp.Execute();
                return;
            }
            this.streamLineEngine.ActivateMouseButtonTool(e);   // the running StreamLine tool's tool for the button
            this.streamLineEngine.SetContextItem(e.X, e.Y);   // the element under the cursor, which a click picks
            // the draw-mesh tool takes the viewport's mouse while it runs (it blocks selection)
            if (this.streamLineEngine.IsDrawMeshToolActivated) { this.streamLineEngine.strln_DrawRetopo.OnMouseDown(e); return; }
            if (this.streamLineEngine.ChanneledOperation != null) { this.streamLineEngine.ChanneledOperation.OnMouseDown(sender, e); return; }
            if (this.currentOperation != null) this.currentOperation.OnMouseDown(sender, e);
            // with no tool open, a press on the manipulator drags it instead of selecting
            else if (e.Button == MouseButtons.Left && this.transformManager.HighlightGizmo(e.X, e.Y)) { this.transformManager.OnMouseDownCore(sender, e, false); return; }
            foreach (VertexSelectionOperation op in this.MouseSelectionOps)
            {
                // a press that is no part of a gesture in progress (a fence being clicked, a button pressed while another is held) starts one
                if (!op.Activated && this.graphicWindow.selectedPresentTarget.cursorClerk.TheOnlyDownButton == e.Button) op.Begin();
                op.OnMouseDown(sender, e);
            }
        }

        public void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.None) this.streamLineEngine.SetContextItem(e.X, e.Y);
            if (this.streamLineEngine.IsDrawMeshToolActivated) { this.streamLineEngine.strln_DrawRetopo.OnMouseMove(e); return; }
            if (this.streamLineEngine.ChanneledOperation != null) { this.streamLineEngine.ChanneledOperation.OnMouseMove(sender, e); return; }
            if (this.currentOperation != null) this.currentOperation.OnMouseMove(sender, e);
            else { this.transformManager.OnMouseMoveCore(sender, e); if (this.transformManager.gizmoActivated) return; }
            foreach (VertexSelectionOperation op in this.MouseSelectionOps) op.OnMouseMove(sender, e);
        }

        public void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (this.streamLineEngine.IsDrawMeshToolActivated) { this.streamLineEngine.strln_DrawRetopo.OnMouseUp(e); return; }
            if (this.streamLineEngine.ChanneledOperation != null) { this.streamLineEngine.ChanneledOperation.OnMouseUp(sender, e); return; }
            if (this.currentOperation != null) this.currentOperation.OnMouseUp(sender, e);
            else if (this.transformManager.gizmoActivated) { this.transformManager.OnMouseUpCore(sender, e, false); return; }
            foreach (VertexSelectionOperation op in this.MouseSelectionOps) op.OnMouseUp(sender, e);
        }

        public void OnMouseLeave(object sender, EventArgs e)
        {
            if (this.currentOperation != null) this.currentOperation.OnMouseLeave(sender, e);
            foreach (VertexSelectionOperation op in this.MouseSelectionOps) op.OnMouseLeave(sender, e);
        }
    }
}
