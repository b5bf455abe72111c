namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>Base of the polygon commands that act on the material of the selected polygons.</summary>
            abstract class ShortCutPolygonMaterialOp : ShortCutModelingOperation
            {
                protected ShortCutPolygonMaterialOp(ModelDesigner modelDesigner, string toolName) : base(modelDesigner)
                {
                    this.toolName = toolName;
                    this.groupName = modelDesigner.shortCutToolManager.polygonToolGroupName;
                    this.groupColor = ShortCutOperation.CommonModelingPolygonColor;
                    this.canbeUserDisable = true;
                    modelDesigner.shortCutToolManager.shortCutPolygonTools.Add(this);
                }

                /// <summary>The material of the first visible selected polygon of the edited meshes, or null.</summary>
                protected SkinMaterial SelectedPolygonMaterial()
                {
                    foreach (Component mesh in modelDesigner.SelectedEditableMeshes())
                    {
                        foreach (Polygon p in mesh.ar_Polys)
                        {
                            if (p != null && p.selected && !p.hidden && p.skinMaterial != null) return p.skinMaterial;
                        }
                    }
                    return null;
                }
            }

            /// <summary>Selects, in the material library, the material of the selected polygon.</summary>
            class ShortCutOpSelectMaterialFromSelectedPolygon : ShortCutPolygonMaterialOp
            {
                public ShortCutOpSelectMaterialFromSelectedPolygon(ModelDesigner modelDesigner)
                    : base(modelDesigner, "Select Material From Selected Polygon") { }

                public override void Execute()
                {
                    SkinMaterial mtrl = SelectedPolygonMaterial();
                    if (mtrl != null)
                    {
                        modelDesigner.materialLibraryControl.SelectMaterial(mtrl);
                    }
                    base.Execute();
                }
            }

            /// <summary>
            /// Copies the material of the selected polygon into a new library material (unique name)
            /// and assigns the copy to the selection.
            /// </summary>
            class ShortCutOpDuplicateMaterialFromSelectedPolygon : ShortCutPolygonMaterialOp
            {
                public ShortCutOpDuplicateMaterialFromSelectedPolygon(ModelDesigner modelDesigner)
                    : base(modelDesigner, "Duplicate Material From Selected Polygon") { }

                public override void Execute()
                {
                    SkinMaterial mtrl = SelectedPolygonMaterial();
                    if (mtrl != null)
                    {
                        modelDesigner.materialLibraryControl.CreateNewMaterialAndAssign(mtrl, null, true);
                    }
                    base.Execute();
                }
            }
        }
    }
}
