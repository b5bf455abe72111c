using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The vertex colour tool: the panel's buttons paint the selected vertices with the chosen
    /// swatch colour, copy the colour of the first selected vertex and paste it onto the selected
    /// vertices; swatch colours are picked with the colour dialog.
    /// </summary>
    public class VertexColorOp : BaseModelingOperation
    {
        /// <summary>Colour taken by Copy, ARGB; null until something was copied.</summary>
        private object copiedColor;

        private VertexColorCtrl Ctrl
        {
            get { return modelDesigner.mainForm.vertexModControl.vertexColorCtrl; }
        }

        public VertexColorOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxVertexColor, modelDesigner.mainForm.vertexModControl.vertexColorCtrl)
        {
            gbxSettings = Ctrl.gbxMain;
            Ctrl.setCustomColor = new VertexColorCtrl.SetCustomColor(this.SetCustomColor);
            Ctrl.paintSelectedVertices = delegate { PaintSelected(Ctrl.lblCustPaintColorSelected.BackColor.ToArgb(), "Paint vertex color"); };
            Ctrl.copy = new VertexColorCtrl.Copy(this.CopyColor);
            Ctrl.paste = delegate
            {
                if (copiedColor != null) PaintSelected((int)copiedColor, "Paste vertex color");
            };
        }

        /// <summary>Shows the colour dialog for a swatch; canceled when the dialog is not confirmed.</summary>
        private void SetCustomColor(Color originalColor, out bool canceled, out Color color)
        {
            MyColorDialog dialog = new MyColorDialog((BaseGraphicWindow)this.graphicWindow);
            dialog.Color = originalColor;
            dialog.FullOpen = true;
            canceled = dialog.ShowMyDialog() != DialogResult.OK;
            color = canceled ? originalColor : dialog.Color;
        }

        /// <summary>The editable meshes of the selected objects with their selected vertices.</summary>
        private Hashtable SelectedVertices()
        {
            Hashtable table = new Hashtable();
            foreach (CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach (Component component in ch.components)
                {
                    if (component.Disabled) continue;
                    Component mesh = component.Subdivided ? (Component)component.baseMeshComponent : component;
                    ArrayList verts = new ArrayList();
                    foreach (Vertex v in mesh.ar_Vertexs)
                    {
                        if (v != null && v.weight == 1f) verts.Add(v);
                    }
                    if (verts.Count > 0) table[mesh] = verts;
                }
            }
            return table;
        }

        /// <summary>Gives the selected vertices the colour argb, as one undo step.</summary>
        private void PaintSelected(int argb, string description)
        {
            if (modelDesigner.UIProcessBlocked) return;
            Hashtable table = SelectedVertices();
            if (table.Count == 0) return;
            modelDesigner.undoRedoManager.CreateTemperary(description, null, new ArrayList(table.Keys));
            foreach (DictionaryEntry entry in table)
            {
                Component mesh = (Component)entry.Key;
                foreach (Vertex v in (ArrayList)entry.Value)
                {
                    mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor = argb;
                }
                mesh.UpdateMesh();
            }
            modelDesigner.undoRedoManager.ConfirmTemperaryKey();
            modelDesigner.graphicWindow.UpdateAllViews();
        }

        /// <summary>Takes the colour of the first selected vertex and makes it the panel's current colour.</summary>
        private void CopyColor()
        {
            foreach (DictionaryEntry entry in SelectedVertices())
            {
                Component mesh = (Component)entry.Key;
                Vertex v = (Vertex)((ArrayList)entry.Value)[0];
                int argb = mesh.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor;
                copiedColor = argb;
                Ctrl.SetColor(Color.FromArgb(argb));
                return;
            }
        }
    }
}
