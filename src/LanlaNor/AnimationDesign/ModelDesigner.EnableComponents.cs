using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Enables meshes that a subdivision level stands in for, by removing their subdivision
        /// (level 0 shows the base mesh again); one undoable step.
        /// </summary>
        public void EnableComponents(ArrayList comps)
        {
            ArrayList holders = new ArrayList();
            foreach (Component c in comps)
            {
                if (c.characterHolder != null && !holders.Contains(c.characterHolder)) holders.Add(c.characterHolder);
            }
            if (holders.Count == 0) return;
            this.undoRedoManager.CreateTemperary("Enable meshes", null, holders);
            this.undoRedoManager.ConfirmTemperaryKey();
            foreach (Component c in comps)
            {
                if (c.Disabled)
                {
                    Component.SubDivideComponent(c, 0);
                }
            }
            foreach (CharacterHolder ch in holders)
            {
                ch.changeFlags.transformed = true;
                ch.updatePolyScrRectRequired = true;
            }
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// The component list's "Toggle Material/VertexColor": the selected meshes of the current
        /// object (all of them when none is selected) switch between material and vertex colour display.
        /// </summary>
        public void cbxVertexColorMaterial_Click(object sender, EventArgs e)
        {
            if (this.characterCurrent == null) return;
            ArrayList comps = new ArrayList();
            foreach (Component c in this.characterCurrent.components)
            {
                if (c.selected) comps.Add(c);
            }
            if (comps.Count == 0) comps.AddRange(this.characterCurrent.components);
            foreach (Component c in comps)
            {
                c.inVertexColorMode = !c.inVertexColorMode;
                c.UpdateMeshMaterial();
            }
            this.graphicWindow.UpdateAllViews();
        }
    }
}
