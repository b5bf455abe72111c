using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>A view takes the material pictures of the material panels and the MatCaps of the MatCap panel.</summary>
        protected override void renderTarget_DragEnter(PresentTarget prt, object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(PictureBox)) || e.Data.GetDataPresent(typeof(MatCapControl.MaterialUnit)))
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        protected override void renderTarget_DragOver(PresentTarget prt, object sender, DragEventArgs e)
        {
            renderTarget_DragEnter(prt, sender, e);
        }

        /// <summary>
        /// A material dropped on an object goes to it as Assign To Selection gives it to the
        /// selection: in polygon mode to the object's selected polygons, else (or when none is
        /// selected) to all its polygons. A MatCap goes to the object under the drop point, or with
        /// the preference "MatCap dragdrop assignment works only on all selected objects" to the
        /// selected objects; with Shift (KeyState bit 4) their matcap is removed instead, with Ctrl
        /// (bit 8) their MatCap Enabled is toggled.
        /// </summary>
        protected override void renderTarget_DragDrop(PresentTarget prt, object sender, DragEventArgs e)
        {
            AnimationDesignForm mainForm = (AnimationDesignForm)this.mainForm;
            if (prt != this.selectedPresentTarget)
            {
                this.SelectedPresentTarget = prt;
            }
            Point pt = prt.renderTarget.PointToClient(new Point(e.X, e.Y));
            Vector3 position, rayVec;
            object poly;
            Util.GetScrRayObjectInterceptPoint(pt.X, pt.Y, this, modelDesigner.AllModelCharacters, null, false, out position, out rayVec, out poly);
            CharacterHolder ch = poly != null ? (CharacterHolder)((BasePolygon)poly).component.characterHolder : null;

            if (e.Data.GetDataPresent(typeof(PictureBox)) && ch != null)
            {
                ArrayList targets = new ArrayList();
                if (modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.polygon)
                {
                    foreach (BaseComponent com in ch.components)
                    {
                        for (int i = 0; i < com.totalNumPolys; i++)
                        {
                            if (com.ar_Polys[i] != null && com.ar_Polys[i].selected) targets.Add(com.ar_Polys[i]);
                        }
                    }
                }
                if (targets.Count == 0)
                {
                    targets.Add(ch);
                }
                PictureBox ptx = (PictureBox)e.Data.GetData(typeof(PictureBox));
                SkinMaterial mtrl = mainForm.materialLibraryControl2.GetMaterial(ptx);
                // One undo step for the drop, however many polygons take the material.
                modelDesigner.materialLibraryControl.CreateAssignRecord(ch);
                foreach (object target in targets)
                {
                    if (!mainForm.simpleMaterialControl.DropMaterial(target, ptx, e.KeyState) && mtrl != null)
                    {
                        modelDesigner.materialLibraryControl.DropMaterial(target, mtrl);
                    }
                }
            }
            else if (e.Data.GetDataPresent(typeof(MatCapControl.MaterialUnit)))
            {
                ArrayList chs = new ArrayList();
                if (ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects)
                {
                    chs = modelDesigner.AllSelectedMatCapCapableCharacters;
                }
                else if (ch != null)
                {
                    chs.Add(ch);
                }
                if (chs.Count > 0)
                {
                    // Mono's X11 drag and drop gives every drop a KeyState of 0, so the modifier keys are read too.
                    Keys keys = Control.ModifierKeys;
                    mainForm.matCapControl.Assign((MatCapControl.MaterialUnit)e.Data.GetData(typeof(MatCapControl.MaterialUnit)), chs,
                        (e.KeyState & 8) == 8 || (keys & Keys.Control) != 0, (e.KeyState & 4) == 4 || (keys & Keys.Shift) != 0);
                }
            }
        }
    }
}
