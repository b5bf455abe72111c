using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Opens the object library: the model explorer in model design mode, otherwise the
        /// animation explorer, whose picked object (with its action) is then added to the scene.
        /// Each is disposed once closed, which stops its render timer.
        /// </summary>
        public void Open()
        {
            if (this.designMode == DesignMode.modelDesign)
            {
                using (ModelDesigner.ModelExplorerFormDerived modelExplorer = new ModelDesigner.ModelExplorerFormDerived(this.modelDesigner, -1, null))
                {
                    this.ShowDialog(modelExplorer);
                }
                return;
            }

            using (AnimationExplorer explorer = new AnimationExplorer(this, null))
            if (this.ShowDialog(explorer) == DialogResult.OK && explorer.selectedCharacterID != -1)
            {
                this.newAddedCharacterID = explorer.selectedCharacterID;
                this.newAddedMeshID = explorer.selectedMeshID;
                this.newAddedActionID = explorer.selectedActionID;
                this.newAddedCharacterMeshPaletteEntriesModifier = explorer.selectedMeshPaletteEntriesModifier;
                this.AddCharacterToScene();
                this.UpdateAllViews();
            }
        }

        /// <summary>Runs the instruction file NVil left in the exchange folder (sent by window message).</summary>
        public void ImportNVilInstructions()
        {
            this.modelDesigner.threeDCoatLinker.ImportNVilInstructions(false);
        }
    }
}
