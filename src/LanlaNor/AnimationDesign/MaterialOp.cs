/*
 * Wraps the model designer's material combo box on the polygon panel in a modeling operation,
 * passing the designer, that control and null to the base constructor.
 */
using LanlaNor;
using DevExpress.XtraEditors;

namespace LanlaNor.AnimationDesign
{	
	public class MaterialOp : BaseModelingOperation
	{
        public MaterialOp(ModelDesigner modelDesigner) : base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxMaterial, null)
        {
        }

        public void SelectMaterial(SkinMaterial sm)
        {
        }
    }
}
