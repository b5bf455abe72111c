using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The mesh mirror tool: its panel's buttons make the selected meshes symmetric on the chosen
    /// axis of their own frame, the kept side mirrored onto the other and welded on the centre.
    /// </summary>
    public class ComponentSymmetryOp : BaseModelingOperation
    {
        public ComponentSymmetryOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.componentModControl.cbxSymmetry, modelDesigner.mainForm.componentModControl.componentSymmetryCtrl)
        {
            gbxSettings = modelDesigner.mainForm.componentModControl.componentSymmetryCtrl.gbxMain;
            ComponentSymmetryCtrl ctrl = modelDesigner.mainForm.componentModControl.componentSymmetryCtrl;
            ctrl.btnPositiveToNegative.Click += delegate { this.modelDesigner.SymmetryCutMeshes(false, ctrl.Axis, -1, true); };
            ctrl.btnNegativeToPositive.Click += delegate { this.modelDesigner.SymmetryCutMeshes(false, ctrl.Axis, 1, true); };
        }
    }
}
