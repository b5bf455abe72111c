using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Shows the mod control of the mode (the tool buttons and option panels of vertex, edge,
        /// polygon, border, component, body, skin or bone mode) in the model design main control;
        /// the others, which lie in the same place, are hidden.
        /// </summary>
        private void ShowModControl(ObjectMode mode)
        {
            Control[] controls = { mainForm.vertexModControl, mainForm.edgeModControl, mainForm.polygonModControl, mainForm.borderModControl,
                mainForm.componentModControl, mainForm.bodyModControl, mainForm.skinModControl, mainForm.boneModControl };
            ObjectMode[] modes = { ObjectMode.vertex, ObjectMode.edge, ObjectMode.polygon, ObjectMode.border,
                ObjectMode.component, ObjectMode.body, ObjectMode.skin, ObjectMode.bone };
            for (int i = 0; i < controls.Length; i++)
            {
                controls[i].Visible = modes[i] == mode;
                if (modes[i] == mode)
                {
                    controls[i].BringToFront();
                }
            }
        }
    }
}
