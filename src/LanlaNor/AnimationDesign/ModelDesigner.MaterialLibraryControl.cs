/*
 * Makes the material library control on the first read of materialLibraryControl and returns that
 * same control on every later read. It is set to fill its parent and is put into the form's
 * material library dock panel when that panel and its container exist.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        private MaterialLibraryControl materialLibraryControlInternal;
        /// <summary>
        /// The scene material library, made on first use and docked into the form's material
        /// library panel.
        /// </summary>
        public MaterialLibraryControl materialLibraryControl
        {
            get
            {
                if (materialLibraryControlInternal == null)
                {
                    materialLibraryControlInternal = new MaterialLibraryControl(this.mainForm);
                    materialLibraryControlInternal.Dock = System.Windows.Forms.DockStyle.Fill;
                    // If the panel is missing, the control is still returned but has no parent,
                    // and later reads do not try to add it again.
                    if (this.mainForm.dockPanelMaterialLibrary != null && this.mainForm.dockPanelMaterialLibrary.ControlContainer != null)
                        this.mainForm.dockPanelMaterialLibrary.ControlContainer.Controls.Add(materialLibraryControlInternal);
                }
                return materialLibraryControlInternal;
            }
        }
    }
}
