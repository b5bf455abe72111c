/*
 * Two toggles narrow the scene to the hidden objects or to the frozen ones, so the user can pick
 * which of them to release. UnhideSubset, turned on, records the hidden objects and shows and
 * deselects them, then hides every other object and records those too. Turned off, it uses those
 * two lists to keep only the selected objects visible and bring back the rest. UnfreezeSubset
 * works the same way for visible frozen objects, but it marks the objects it hides with
 * freezeSubsetHidden instead of listing them. The on state lives in sceneMiscInfo and is mirrored
 * on the menu check, and only turning a mode on creates an undo key.
 */
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The unhide and unfreeze subset modes. Turned on, they show only the hidden (or frozen)
    /// objects so the user can select some of them; turned off, the selected ones stay unhidden
    /// (or unfrozen), the others go back, and the rest of the scene returns.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The hidden objects shown by the unhide subset mode, and the visible ones it hid.</summary>
        private ArrayList unhideSubsetShownCharacters = new ArrayList();
        private ArrayList unhideSubsetHiddenCharacters = new ArrayList();
        /// <summary>The frozen objects made pickable by the unfreeze subset mode.</summary>
        private ArrayList unfreezeSubsetCharacters = new ArrayList();

        private void UnhideSubset()
        {
            if (UIProcessBlocked) return;
            if (this.sceneMiscInfo.unhideSubsetOn.value)
            {
                // Only the selected objects among those shown stay visible. For example, if three
                // hidden objects were shown and the user selected one, the other two are hidden
                // again.
                foreach (CharacterHolder ch in this.unhideSubsetShownCharacters)
                {
                    ch.hidden_XXX = !ch.Selected;
                }
                // The objects this mode hid come back whether or not they are selected.
                foreach (CharacterHolder ch in this.unhideSubsetHiddenCharacters)
                {
                    ch.hidden_XXX = false;
                }
                // Both lists are cleared so the next time the mode turns on it starts from a fresh
                // record.
                this.unhideSubsetShownCharacters.Clear();
                this.unhideSubsetHiddenCharacters.Clear();
                this.sceneMiscInfo.unhideSubsetOn.value = false;
            }
            else
            {
                // The hidden objects are collected before anything changes. If there are none, the
                // return leaves the mode off with no undo key.
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (ch.hidden_XXX) this.unhideSubsetShownCharacters.Add(ch);
                }
                if (this.unhideSubsetShownCharacters.Count == 0) return;
                // The undo key is taken before the shown objects are deselected, so the old
                // selection can be restored.
                undoRedoManager.CreateCharacterSelectionKey();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (this.unhideSubsetShownCharacters.Contains(ch))
                    {
                        ch.hidden_XXX = false;
                        ch.Selected = false;
                    }
                    else
                    {
                        // Every object that was visible is hidden and recorded, so turning off
                        // restores exactly these objects.
                        ch.hidden_XXX = true;
                        this.unhideSubsetHiddenCharacters.Add(ch);
                    }
                }
                this.sceneMiscInfo.unhideSubsetOn.value = true;
            }
            mainForm.mnuUnhideSubset.Checked = this.sceneMiscInfo.unhideSubsetOn.value;
            this.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private void UnfreezeSubset()
        {
            if (UIProcessBlocked) return;
            if (this.sceneMiscInfo.unfreezeSubsetOn.value)
            {
                foreach (CharacterHolder ch in this.unfreezeSubsetCharacters)
                {
                    // An unselected object from the subset becomes frozen again, while a selected
                    // one stays unfrozen.
                    ch.freezed = !ch.Selected;
                }
                foreach (CharacterHolder ch in AllCharacters)
                {
                    // The freezeSubsetHidden flag limits the unhide to objects this mode hid, so
                    // objects that were hidden beforehand stay hidden.
                    if (ch.freezeSubsetHidden)
                    {
                        ch.freezeSubsetHidden = false;
                        ch.hidden_XXX = false;
                    }
                }
                this.unfreezeSubsetCharacters.Clear();
                this.sceneMiscInfo.unfreezeSubsetOn.value = false;
            }
            else
            {
                foreach (CharacterHolder ch in AllCharacters)
                {
                    // Only frozen objects that are visible are collected, and hidden frozen
                    // objects are left alone.
                    if (ch.freezedInternal && !ch.hidden_XXX) this.unfreezeSubsetCharacters.Add(ch);
                }
                if (this.unfreezeSubsetCharacters.Count == 0) return;
                undoRedoManager.CreateCharacterSelectionKey();
                foreach (CharacterHolder ch in AllCharacters)
                {
                    if (this.unfreezeSubsetCharacters.Contains(ch))
                    {
                        ch.freezed = false;
                        ch.Selected = false;
                    }
                    else if (!ch.hidden_XXX)
                    {
                        ch.freezeSubsetHidden = true;
                        ch.hidden_XXX = true;
                    }
                }
                this.sceneMiscInfo.unfreezeSubsetOn.value = true;
            }
            mainForm.mnuUnfreezeSubset.Checked = this.sceneMiscInfo.unfreezeSubsetOn.value;
            this.changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
