using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        internal partial class ModelExplorerFormDerived
        {
            /// <summary>
            /// Loads the library models picked in the explorer (selectedCharacterIDs) and adds
            /// them to the scene as one undoable step. Models that fail to load are left out.
            /// </summary>
            protected override void LoadCharacters()
            {
                if (this.selectedCharacterIDs == null || this.selectedCharacterIDs.Count == 0)
                {
                    return;
                }
                Cursor cursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                base.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
                ArrayList loaded = new ArrayList();
                foreach (int characterID in this.selectedCharacterIDs)
                {
                    CharacterHolder characterHolder = CharacterHolder.CreateCharacterHolderFromFile(this.modelDesigner, characterID, null, null);
                    if (characterHolder != null)
                    {
                        loaded.Add(characterHolder);
                    }
                }
                if (loaded.Count > 0)
                {
                    CharacterHolder.AddCharactersIntoDesigner(this.modelDesigner, loaded, false);
                    this.modelDesigner.graphicWindow.UpdateAllViews();
                }
                base.graphicWindow.mainForm.Cursor = Cursors.Default;
                this.Cursor = cursor;
            }

            /// <summary>
            /// What "Save selected in scene" stores: the first object selected in the scene and
            /// its thumbnail (none for an instance), as the save form makes it.
            /// </summary>
            protected override void GetObjectSavingInfo(out CharacterHolder character, out System.Drawing.Bitmap bitmap)
            {
                ArrayList selected = this.modelDesigner.AllSelectedCharacters;
                character = selected.Count > 0 ? (CharacterHolder)selected[0] : null;
                bitmap = null;
                if (character != null && !character.isInstance)
                {
                    bool frozenObject = true;
                    foreach (Component component in character.components)
                    {
                        if (component.totalNumPolys > 0) { frozenObject = false; break; }
                    }
                    bitmap = character.CharacterObject is CurveCharacter ? character.character.GenerateThumbneilImage() : character.character.GenerateThumbneilImage(frozenObject);
                }
            }
        }
    }
}
