namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp
    {
        private partial class UVUnwrapFormDerived
        {
            /// <summary>The UV window of the tool. Closing the window leaves the tool.</summary>
            public UVUnwrapFormDerived(UVUnwrapOp operation)
            {
                this.operation = operation;
                this.graphicWindow = operation.modelDesigner.graphicWindow;
                this.overlappingVerts = new System.Collections.ArrayList();
                this.FormClosed += delegate
                {
                    if (this.operation.modelDesigner.currentOperation == this.operation)
                    {
                        this.operation.modelDesigner.CurrentOperation = null;
                    }
                };
            }

            /// <summary>
            /// Shows the meshes of the object with its first mesh (the base of a subdivided one) as
            /// the one worked on; none when the object is not a mesh.
            /// </summary>
            public void SetMeshObject(CharacterHolder character)
            {
                Component component = null;
                if (character != null && !character.isMeshObject) character = null;
                if (character != null && character.components.Count > 0)
                {
                    component = (Component)character.components[0];
                    if (component.Subdivided)
                    {
                        component = (Component)component.baseMeshComponent;
                    }
                }
                this.SetCharacter(character);
                this.SetComponent(component);
            }

            /// <summary>
            /// When the mesh worked on is no longer the current object's (an undo or redo put the
            /// record's copy in its place), shows the current object's meshes, the one at the same
            /// place worked on.
            /// </summary>
            public void FollowUndoRedo()
            {
                CharacterHolder character = this.operation.modelDesigner.characterCurrent;
                if (this.ComponentCurrent != null && this.ComponentCurrent.characterHolder == character) return;
                int index = this.components != null ? this.components.IndexOf(this.ComponentCurrent) : -1;
                this.SetMeshObject(character);
                if (index > 0 && index < this.components.Count) this.SetComponent((Component)this.components[index]);
                this.UpdateVertexSelectionNumberMessage();
            }

            /// <summary>Shifts the unlocked selected UVs by (u, v) under a UV move key, as Flip does.</summary>
            protected override void IncreamentMoveUV(float u, float v)
            {
                if (operation.modelDesigner.UIProcessBlocked) return;
                bool anyUnlocked = false;
                foreach (UVVertex vert in selectedUVVerticesInternal)
                {
                    if (!vert.locked)
                    {
                        anyUnlocked = true;
                        break;
                    }
                }
                if (!anyUnlocked) return;
                CreateTemperaryUVMoveKey("Move UV vertex", false);
                ConfirmUVMoveKey();
                foreach (UVVertex vert in selectedUVVerticesInternal)
                {
                    if (!vert.locked)
                    {
                        vert.vagu += u;
                        vert.vagv += v;
                    }
                }
                FullRender();
                UpdateMeshUVMappings();
            }

            /// <summary>
            /// Save uv layout to file: the edges of the layout, as exported (plain line colour, no
            /// point markers), drawn over the unit square into a PNG of the editor's texture
            /// resolution on a transparent background.
            /// </summary>
            protected override void RenderToFile()
            {
                if (operation.modelDesigner.UIProcessBlocked || this.uvVerticesInternal == null) return;
                MySaveFileDialog dialog = new MySaveFileDialog("UVLayout", this.graphicWindow, this, true, string.Empty, "PNG files (*.png)|*.png", 1, false);
                if (dialog.ShowMyDialog() != System.Windows.Forms.DialogResult.OK) return;
                System.Drawing.Size size = new System.Drawing.Size(this.textureResolution, this.textureResolution);
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(size.Width, size.Height))
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                    {
                        foreach (UVVertex vert in this.uvVerticesInternal)
                        {
                            vert.ConvertUVValuesToPosition(System.Drawing.Point.Empty, size);
                        }
                        DrawItemsCore(graphics, size, System.Drawing.Point.Empty, true, false);
                    }
                    bitmap.Save(AnimationStorer.CorrectFileName(dialog.FileName, ".png"), System.Drawing.Imaging.ImageFormat.Png);
                }
                // Back to the window's positions.
                UpdateVertexWindowPosition();
                FullRender();
            }

            /// <summary>The edited UVs are written into the shown meshes.</summary>
            public override void UpdateMeshUVMappings()
            {
                if (this.components == null) return;
                foreach (Component component in this.components)
                {
                    component.UpdateMeshUVMappings();
                }
            }
        }
    }
}
