/*
 * Merges meshes at three scopes: the selected meshes within each object, all meshes of each
 * object, or all meshes of several objects into one mesh. GetCombinableComponents filters an
 * object's meshes to those that are enabled, not subdivision results and have polygons. Every
 * command checks that filtered list before it changes anything. The two per-object commands hand
 * the list to Util.DuplicateComponents. The cross-object command merges everything into one host
 * mesh through MergeComponentsInto and then removes the other objects. Each command confirms its
 * undo key before the first change, and ends by flagging a selection change and redrawing all
 * views.
 */
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region combining meshes

        /// <summary>Usable meshes of an object: enabled, not a subdivision result, with polygons.</summary>
        private static ArrayList GetCombinableComponents(CharacterHolder ch, bool selectedOnly)
        {
            ArrayList comps = new ArrayList();
            foreach (Component c in ch.components)
            {
                // A mesh needs all three conditions, and with selectedOnly it must also be
                // selected. The result keeps the order of ch.components.
                if (!c.Disabled && !c.Subdivided && c.totalNumPolys > 0 && (!selectedOnly || c.selected))
                {
                    comps.Add(c);
                }
            }
            return comps;
        }

        /// <summary>
        /// Appends copies of the meshes in others to host, as the mesh merge tool does (boolean
        /// add with B copied), then removes them from their objects.
        /// </summary>
        private void MergeComponentsInto(Component host, ArrayList others)
        {
            foreach (Component c in others)
            {
                // Each mesh is boolean-added into host in turn, and host is rebuilt before the
                // next mesh is merged in. Face info data is then removed from both host and the
                // merged mesh.
                Util.DoMeshBoolean(host, c, this.BooleanFullConnectionLines, true, true, true, false, false, false, false, false, false, false, false, false, false);
                host.UpdateMesh();
                Util.RemoveFaceInfoData(host);
                Util.RemoveFaceInfoData(c);
            }
            // Removal waits until every mesh has been merged. Meshes are grouped by their owning
            // object, so each object gets one RemoveComponents call with its whole list. A missing
            // Hashtable key reads as null, which starts a new list.
            Hashtable byHolder = new Hashtable();
            foreach (Component c in others)
            {
                CharacterHolder ch = c.characterHolder;
                if (byHolder[ch] == null) byHolder[ch] = new ArrayList();
                ((ArrayList)byHolder[ch]).Add(c);
            }
            foreach (CharacterHolder ch in byHolder.Keys)
            {
                ch.RemoveComponents((ArrayList)byHolder[ch]);
                ch.modified = true;
            }
            // Host cleanup, profile recompute and selection sync run once, after all removals.
            host.TidyUpSubobjectArrays();
            host.characterHolder.ComputeProfileData();
            host.SynclonizeSelectionByComponent();
            host.characterHolder.modified = true;
        }

        /// <summary>Within each selected object, the selected meshes are combined into one (Util.DuplicateComponents).</summary>
        private void CombineComponents()
        {
            if (UIProcessBlocked) return;
            ArrayList holders = new ArrayList();
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                // An object qualifies only with at least two selected combinable meshes; with one
                // there is nothing to combine.
                if (GetCombinableComponents(ch, true).Count > 1) holders.Add(ch);
            }
            if (holders.Count == 0) return;
            // The undo key covers every qualifying object and is confirmed before the first object
            // is changed.
            this.undoRedoManager.CreateTemperary("Combine meshes", null, holders);
            this.undoRedoManager.ConfirmTemperaryKey();
            foreach (CharacterHolder ch in holders)
            {
                Util.DuplicateComponents(ch, GetCombinableComponents(ch, true), true);
                ch.ComputeProfileData();
                ch.modified = true;
            }
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>Each selected object's meshes are combined into one mesh.</summary>
        private void FlattenSelectedCharacters()
        {
            if (UIProcessBlocked) return;
            ArrayList holders = new ArrayList();
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                // Instances are skipped. At least two combinable meshes are needed, selected or
                // not.
                if (!ch.isInstance && GetCombinableComponents(ch, false).Count > 1) holders.Add(ch);
            }
            if (holders.Count == 0) return;
            this.undoRedoManager.CreateTemperary("Flatten objects", null, holders);
            this.undoRedoManager.ConfirmTemperaryKey();
            foreach (CharacterHolder ch in holders)
            {
                Util.DuplicateComponents(ch, GetCombinableComponents(ch, false), true);
                ch.ComputeProfileData();
                ch.modified = true;
            }
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// All meshes of the selected objects are merged into the first mesh of the object selected
        /// first; the other objects are then removed.
        /// </summary>
        private void CombineFlattenSelectedCharacters()
        {
            if (UIProcessBlocked) return;
            ArrayList chs = new ArrayList();
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                // One combinable mesh per object is enough here, but the command needs at least
                // two such objects.
                if (!ch.isInstance && GetCombinableComponents(ch, false).Count > 0) chs.Add(ch);
            }
            if (chs.Count < 2) return;
            CharacterHolder hostCh = (CharacterHolder)chs[0];
            // The host is the object with the smallest selectedTime; on a tie, the earlier object
            // in the list stays. Example: selectedTime values 5, 2, 2 pick the second object.
            foreach (CharacterHolder ch in chs)
            {
                if (ch.selectedTime < hostCh.selectedTime) hostCh = ch;
            }
            this.undoRedoManager.CreateTemperary("Combine objects", null, chs);
            this.undoRedoManager.ConfirmTemperaryKey();
            ArrayList comps = new ArrayList();
            ArrayList others = new ArrayList();
            // The host's meshes are added first, so comps[0] is the host object's first combinable
            // mesh. Every other mesh, from the host or from other objects, is merged into it.
            comps.AddRange(GetCombinableComponents(hostCh, false));
            foreach (CharacterHolder ch in chs)
            {
                if (ch == hostCh) continue;
                comps.AddRange(GetCombinableComponents(ch, false));
                others.Add(ch);
            }
            Component host = (Component)comps[0];
            comps.RemoveAt(0);
            MergeComponentsInto(host, comps);
            // The host object is kept. Its other meshes were already removed by
            // MergeComponentsInto.
            this.RemoveObject(others);
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
