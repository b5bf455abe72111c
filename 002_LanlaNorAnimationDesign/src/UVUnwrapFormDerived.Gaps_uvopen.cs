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
