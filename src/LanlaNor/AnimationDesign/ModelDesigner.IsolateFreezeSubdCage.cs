using System;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region guide line objects

        /// <summary>Hides every visible guide line object.</summary>
        private void HideGuidLines()
        {
            ArrayList visible = new ArrayList();
            foreach (CharacterHolder ch in guidlineCharacters)
            {
                if (!ch.hidden_XXX) visible.Add(ch);
            }
            this.SetCharactersHidden(visible, true, "Hide guide lines");
        }

        /// <summary>Removes every guide line object from the scene, as one undo step.</summary>
        private void DeleteGuidLines()
        {
            if (UIProcessBlocked || guidlineCharacters.Count == 0)
            {
                return;
            }
            this.OnInfoAddRemoveCharacterHolder("Delete guide lines", null, null, null, null, null, null, null, new ArrayList(guidlineCharacters), true, false, false);
        }

        #endregion

        #region meshes and objects

        /// <summary>Freezes every mesh of the selected objects (they are shown but not edited).</summary>
        private void FreezeComponents()
        {
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                foreach (Component c in ch.components)
                {
                    c.Freezed = true;
                }
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Isolates the selected objects (toggles, like Isolate Selection).</summary>
        private void IsolateSelectionObject()
        {
            IsolateSelection();
        }

        /// <summary>Hides the polygons of the selected meshes that are not selected; Unhide brings them back.</summary>
        private void IsolateSelectionPolygon()
        {
            HidePolygons(false);
        }

        /// <summary>Turns the selected instances into objects of their own, as one undo step.</summary>
        private void Deinstance()
        {
            if (UIProcessBlocked) return;
            ArrayList instances = new ArrayList();
            ArrayList objects = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (ch.isInstance && ch.instanceSourceCharacterHolder != null)
                {
                    CharacterHolder chNew = ch.Deinstance();
                    if (chNew != null)
                    {
                        instances.Add(ch);
                        objects.Add(chNew);
                    }
                }
            }
            if (objects.Count > 0)
            {
                this.OnInfoAddRemoveCharacterHolder("Deinstance", objects, null, null, instances, null, null, null, null, false, true, false);
            }
        }

        /// <summary>The selected objects are no longer treated as organic.</summary>
        private void ClearCharacterOrganicFlag()
        {
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (ch.isOrganicType)
                {
                    ch.isOrganicType = false;
                    ch.modified = true;
                }
            }
        }

        #endregion

        #region subdivision cage

        /// <summary>Shows or hides the subdivision cage of the objects that match.</summary>
        private void SetSubdCageShown(Predicate<CharacterHolder> match, bool show)
        {
            foreach (CharacterHolder ch in meshSplineCharacters)
            {
                if (ch.isMeshObject && match(ch))
                {
                    ch.ShowSubdCage = show;
                }
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        private void HideSubdCageSelected()
        {
            SetSubdCageShown(delegate (CharacterHolder ch) { return ch.Selected; }, false);
        }

        private void HideSubdCageUnselected()
        {
            SetSubdCageShown(delegate (CharacterHolder ch) { return !ch.Selected; }, false);
        }

        private void HideSubdCageAll()
        {
            SetSubdCageShown(delegate (CharacterHolder ch) { return true; }, false);
        }

        /// <summary>The general switch: the menu item toggles, and every object's cage follows it.</summary>
        private void HideSubdCageGeneral()
        {
            mainForm.mnuHideSubdivisionCageGeneral.Checked = !mainForm.mnuHideSubdivisionCageGeneral.Checked;
            SetSubdCageShown(delegate (CharacterHolder ch) { return true; }, !mainForm.mnuHideSubdivisionCageGeneral.Checked);
        }

        #endregion
    }
}
