namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        /// <summary>
        /// Opening the tool opens the UV window on the current mesh. The items are built once the
        /// window is uvUnwrapForm, as the islands read it.
        /// </summary>
        public override void Begin()
        {
            base.Begin();
            this.uvUnwrapForm = new UVUnwrapFormDerived(this);
            this.uvUnwrapForm.SetMeshObject(this.modelDesigner.characterCurrent);
            // While the tool is on, the pelt flags mark the mesh's UV seams (unfold groups and seam
            // edits read them), as every seam change of the tool keeps them.
            this.UnifyEdgeUVSeamPeltFlags();
            this.ShowUVWrapForm();
        }

        /// <summary>Leaving the tool closes the UV window.</summary>
        public override void Exit()
        {
            UVUnwrapFormDerived form = this.uvUnwrapForm;
            this.uvUnwrapForm = null;
            if (form != null && !form.IsDisposed)
            {
                form.Close();
            }
            base.Exit();
        }

        /// <summary>
        /// An undo or redo puts the objects its record holds into the scene: the UV window takes
        /// up the current object's meshes again, their pelt flags mark their UV seams again (the
        /// record's copies keep none), and the window is redrawn.
        /// </summary>
        public override void OnUndoRedo()
        {
            base.OnUndoRedo();
            if (this.uvUnwrapForm != null)
            {
                this.uvUnwrapForm.FollowUndoRedo();
                this.UnifyEdgeUVSeamPeltFlags();
                this.uvUnwrapForm.OnUndoRedo();
                this.uvUnwrapForm.FullRender();
            }
        }
    }
}
