using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Replacing objects by the current object: by copies, by instances, or as the source of
    /// the selected instances.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>The current object when it can stand in for others: a mesh object that is no instance.</summary>
        private CharacterHolder ReplacementSource
        {
            get
            {
                CharacterHolder source = this.characterCurrent;
                if (source == null || !source.isMeshObject || source.isInstance || !source.Selected) return null;
                return source;
            }
        }

        /// <summary>The other selected mesh objects and instances, the ones to be replaced.</summary>
        private ArrayList ReplacementTargets(CharacterHolder source)
        {
            ArrayList targets = new ArrayList();
            foreach (CharacterHolder ch in AllSelectedCharacters)
            {
                if (ch != source && (ch.isMeshObject || ch.isInstance)) targets.Add(ch);
            }
            return targets;
        }

        private static Matrix PlacementOf(CharacterHolder ch)
        {
            return ch.isInstance ? ch.instanceBaseMatrix : ch.CharacterObject.BaseMatrix;
        }

        /// <summary>Replaces the other selected objects by copies of the current object at their places, as one undo step.</summary>
        private void ReplaceObjects()
        {
            if (UIProcessBlocked) return;
            CharacterHolder source = ReplacementSource;
            if (source == null) return;
            ArrayList targets = ReplacementTargets(source);
            ArrayList copies = new ArrayList(), removed = new ArrayList(), removedInstances = new ArrayList();
            foreach (CharacterHolder ch in targets)
            {
                CharacterHolder copy = source.Clone(true);
                if (copy == null) continue;
                copy.CharacterObject.BaseMatrix = PlacementOf(ch);
                copies.Add(copy);
                if (ch.isInstance) removedInstances.Add(ch);
                else removed.Add(ch);
            }
            if (copies.Count == 0) return;
            this.OnInfoAddRemoveCharacterHolder("Replace objects", copies, removed, null, removedInstances, null, null, null, null, false, true, false);
        }

        /// <summary>Replaces the other selected objects by instances of the current object at their places, as one undo step.</summary>
        private void ReplaceObjectsByInstance()
        {
            if (UIProcessBlocked) return;
            CharacterHolder source = ReplacementSource;
            if (source == null) return;
            ArrayList targets = ReplacementTargets(source);
            ArrayList instances = new ArrayList(), removed = new ArrayList(), removedInstances = new ArrayList();
            foreach (CharacterHolder ch in targets)
            {
                CharacterHolder inst = source.CreateInstance(true);
                if (inst == null) continue;
                inst.instanceBaseMatrix = PlacementOf(ch);
                instances.Add(inst);
                if (ch.isInstance) removedInstances.Add(ch);
                else removed.Add(ch);
            }
            if (instances.Count == 0) return;
            this.OnInfoAddRemoveCharacterHolder("Replace objects by instances", null, removed, instances, removedInstances, null, null, null, null, false, true, false);
        }

        /// <summary>Makes the current object the source of the other selected instances, as one undo step.</summary>
        private void ReplaceInstanceSource()
        {
            if (UIProcessBlocked) return;
            CharacterHolder source = ReplacementSource;
            if (source == null) return;
            ArrayList instances = new ArrayList();
            foreach (CharacterHolder ch in ReplacementTargets(source))
            {
                if (ch.isInstance && ch.instanceSourceCharacterHolder != source) instances.Add(ch);
            }
            if (instances.Count == 0) return;
            undoRedoManager.CreateTemperary("Replace instance source", null, instances);
            foreach (CharacterHolder ch in instances)
            {
                ch.ReplaceInstanceSource(source);
                ch.modified = true;
            }
            undoRedoManager.ConfirmTemperaryKey();
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }
    }
}
