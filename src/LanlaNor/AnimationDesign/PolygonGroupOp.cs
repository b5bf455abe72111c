/*
 * Keeps named polygon groups on the current character and drives the group list view in the
 * polygon panel. Each polygon points to an optional holder whose list references shared group
 * objects; the groups are found by scanning every component, using the base mesh when a component
 * is subdivided. The panel buttons create a group from the selected polygons, add selected
 * polygons to or remove them from the chosen groups, delete groups, select polygons by group and
 * rename a group. Create, add, remove and delete each record an undo entry, edit the holders,
 * rebuild the list and notify the scene explorer. Polygon selection changes are copied back into
 * the list selection unless a change flag turns this off, so picking in the list does not loop
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Linq;
using System.Threading;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Modeling operation for polygon grouping; the base receives the panel's group button and
	/// group control.
	/// </summary>
	public class PolygonGroupOp : BaseModelingOperation
	{
        /// <summary>
        /// Builds a new list of the trimmed texts of the selected items on every read, in list
        /// order; it is empty when nothing is selected.
        /// </summary>
        public ArrayList SelectedGroupNames 
		{
            get
            {
                ArrayList retList = new ArrayList();
                foreach (ListViewItem lvItem in listView.Items)
                {
                    if (lvItem.Selected) retList.Add(lvItem.Text.Trim());
                }
                return retList;
            }
        }
        /// <summary>
        /// Looked up through the main form on every access rather than cached.
        /// </summary>
        ListView listView { get { return modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.groupListView; } }

		/// <summary>
		/// Wires the list view and panel buttons to this operation's handlers, so each instance
		/// adds its own subscriptions.
		/// </summary>
		public PolygonGroupOp(ModelDesigner modelDesigner) :
			base(modelDesigner, modelDesigner.mainForm.polygonModControl.cbxGroup, modelDesigner.mainForm.polygonModControl.polygonGroupCtrl)
		{
			helpKeyString = @"Topics\Modeling\Polygon Section\Polygon Grouping.htm";
			gbxSettings = modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.gbxParam;

			constraintObjectSelectionToOneOnAtivated = true;
			isNormalSleepMethod = false;

            // Label edits commit renames, mouse-up detects a slow second click to start a rename,
            // and selection changes select the matching polygons.
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.groupListView.AfterLabelEdit += new LabelEditEventHandler(groupListView_AfterLabelEdit);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.groupListView.MouseUp += new MouseEventHandler(groupListView_MouseUp);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.groupListView.SelectedIndexChanged += new EventHandler(groupListView_SelectedIndexChanged);

            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.cbxDeleteGroup.Click += new EventHandler(cbxDeleteGroup_Click);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.cbxRemovGroup.Click += new EventHandler(cbxRemovGroup_Click);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.cbxAddPolygonsToGroup.Click += new EventHandler(cbxAddPolygonsToGroup_Click);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.cbxMakeGroup.Click += new EventHandler(cbxMakeGroup_Click);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.cbxSelectByGroup.Click += new EventHandler(cbxSelectByGroup_Click);
            this.modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.cbxRename.Click += new EventHandler(cbxRename_Click);
        }
		/// <summary>
		/// Only acts while this operation is current; renames the first item whose trimmed text
		/// equals prevName and stops, leaving the list unchanged when no item matches.
		/// </summary>
		public void UpdateGroupNameDisplay(String newName, String prevName) 
		{
            if (modelDesigner.currentOperation == this) 
			{
                foreach (ListViewItem lvItem in listView.Items) 
				{
                    if (lvItem.Text.Trim() == prevName) 
					{
                        lvItem.Text = newName;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Delegates to the designer's selection clear and returns its result.
        /// </summary>
        public override bool ClearHoldingData()
        {
            return modelDesigner.ClearSelection();
        }

        #region Events
        /// <summary>
        /// Delete mode strips the chosen groups from every polygon, whatever its selection,
        /// visibility or component state.
        /// </summary>
        void cbxDeleteGroup_Click(Object sender, EventArgs e)
        {
            RemoveGroup(true);
        }
        /// <summary>
        /// Remove mode strips the chosen groups only from selected, visible polygons of enabled
        /// components.
        /// </summary>
        void cbxRemovGroup_Click(object sender, EventArgs e)
        {
            RemoveGroup(false);
        }

        void cbxAddPolygonsToGroup_Click(Object sender, EventArgs e)
        {
            AddToGroup();
        }
        /// <summary>
        /// Resolves the selected names to group objects, marks the polygons that hold any of them,
        /// and gathers the marked polygons per component. It records undo, removes the groups from
        /// those polygons and refreshes the list. With delete true, the disabled, hidden and
        /// selected checks are all bypassed. A name with no matching group is skipped, and only the
        /// first group with a given name is taken.
        /// </summary>
        void RemoveGroup(Boolean delete)
        {
            if (modelDesigner.characterCurrent != null)
            {
                ArrayList names = SelectedGroupNames;
                ArrayList fullGroupCollection = GetCharacterPolygonGroups();
                ArrayList gorupsToExcludeFromPolys = new ArrayList();
                foreach (String name in names)
                {
                    foreach (GeneralGroup group in fullGroupCollection)
                    {
                        if (group.name == name)
                        {
                            gorupsToExcludeFromPolys.Add(group);
                            break;
                        }
                    }
                }
                // When no selected name resolves to a group, nothing is changed or recorded.
                if (gorupsToExcludeFromPolys.Count > 0)
                {
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        // generalFlag is scratch state shared with other passes and left set by
                        // earlier ones. It is cleared here on exactly the components the marking
                        // and gathering loops read, so stale marks cannot leak into the result.
                        if (delete || !component.Disabled)
                        {
                            Component serverComponent = component;
                            // Group membership is kept on the base mesh polygons of a subdivided
                            // component, not on its subdivided copy.
                            if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                            foreach (Polygon polygon in serverComponent.ar_Polys) polygon.generalFlag = false;
                        }
                    }
                    ArrayList components = new ArrayList();
                    ArrayList collarrays = new ArrayList();
                    foreach (GeneralGroup group in gorupsToExcludeFromPolys)
                    {
                        if (group != null)
                        {
                            foreach (Component component in modelDesigner.characterCurrent.components)
                            {
                                if (delete || !component.Disabled)
                                {
                                    Component serverComponent = component;
                                    if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                                    foreach (Polygon polygon in serverComponent.ar_Polys)
                                    {
                                        if (delete || !polygon.hidden)
                                        {
                                            // The non-short-circuit | gives the same result as ||
                                            // here; in delete mode every polygon passes.
                                            if (polygon.selected | delete)
                                            {
                                                // A polygon holding two of the chosen groups is only
                                                // flagged, so it is still gathered once.
                                                if (polygon.polygonGroupHolder != null && polygon.polygonGroupHolder.groups.Contains(group))
                                                {
                                                    polygon.generalFlag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // components and collarrays stay index-aligned: entry i of collarrays holds
                    // the flagged polygons of components[i]. Only components with at least one
                    // flagged polygon are added.
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        if (delete || !component.Disabled)
                        {
                            Component serverComponent = component;
                            if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                            ArrayList polygonGroup = new ArrayList();
                            foreach (Polygon polygon in serverComponent.ar_Polys)
                            {
                                if (polygon.generalFlag) polygonGroup.Add(polygon);
                            }
                            if (polygonGroup.Count > 0)
                            {
                                components.Add(serverComponent);
                                collarrays.Add(polygonGroup);
                            }
                        }
                    }

                    // When no polygon holds any chosen group, no undo record is made and the list
                    // is not refreshed.
                    if (components.Count > 0)
                    {
                        // The undo record is made with the same parallel lists before any holder
                        // is edited.
                        modelDesigner.undoRedoManager.CreatePolygonGroupRecord(delete ? "Delete polygon group" : "Polygon remove from group", modelDesigner.characterCurrent, components, collarrays);
                        foreach (Object o in collarrays)
                        {
                            foreach (Polygon polygon in (ArrayList)o)
                            {
                                if (polygon.polygonGroupHolder != null)
                                {
                                    foreach (GeneralGroup group in gorupsToExcludeFromPolys)
                                    {
                                        polygon.polygonGroupHolder.groups.Remove(group);
                                    }
                                    // An emptied holder is set to null, so a null holder is the
                                    // only form of "in no group" that the rest of the code tests
                                    // for.
                                    if (polygon.polygonGroupHolder.groups.Count == 0) polygon.polygonGroupHolder = null;
                                }
                            }
                        }
                        // Passing null keeps the names selected before the rebuild; a group that
                        // no polygon holds any more disappears from the list.
                        UpdateGroupList(null);
                        // Reselects each originally chosen name that still has an item; a group
                        // removed from every polygon has none.
                        foreach (ListViewItem lvItem in listView.Items)
                        {
                            foreach (String name in names)
                            {
                                if (lvItem.Text.Trim() == name)
                                {
                                    lvItem.Selected = true;
                                    break;
                                }
                            }
                        }
                        if (delete)
                        {
                            modelDesigner.sceneExplorerControl.OnPolygonGroupDeleted(gorupsToExcludeFromPolys);
                        }
                        else
                        {
                            // Builds one single-character list per removed group, index-aligned
                            // with gorupsToExcludeFromPolys, as the scene explorer call receives
                            // them.
                            ArrayList characters = new ArrayList();
                            foreach (GeneralGroup group in gorupsToExcludeFromPolys)
                            {
                                ArrayList onlyCharacterCurrent = new ArrayList();
                                onlyCharacterCurrent.Add(modelDesigner.characterCurrent);
                                characters.Add(onlyCharacterCurrent);
                            }
                            modelDesigner.sceneExplorerControl.OnPolygonsRemovedFromGroup(gorupsToExcludeFromPolys, characters);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors RemoveGroup, but only for selected, visible polygons of enabled components. A
        /// polygon is flagged when it lacks at least one chosen group. Example: a selected polygon
        /// already in A, with A and B chosen, is flagged because it lacks B, and below only B is
        /// appended to its holder.
        /// </summary>
        void AddToGroup()
        {
            if (modelDesigner.characterCurrent != null)
            {
                ArrayList names = SelectedGroupNames;
                ArrayList fullGroupCollection = GetCharacterPolygonGroups();
                ArrayList gorupsToExcludeFromPolys = new ArrayList();
                foreach (String name in names)
                {
                    foreach (GeneralGroup group in fullGroupCollection)
                    {
                        if (group.name == name)
                        {
                            gorupsToExcludeFromPolys.Add(group);
                            break;
                        }
                    }
                }
                if (gorupsToExcludeFromPolys.Count > 0)
                {
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        if (!component.Disabled)
                        {
                            Component serverComponent = component;
                            if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                            foreach (Polygon polygon in serverComponent.ar_Polys) polygon.generalFlag = false;
                        }
                    }
                    ArrayList components = new ArrayList();
                    ArrayList collarrays = new ArrayList();
                    foreach (GeneralGroup group in gorupsToExcludeFromPolys)
                    {
                        if (group != null)
                        {
                            foreach (Component component in modelDesigner.characterCurrent.components)
                            {
                                if (!component.Disabled)
                                {
                                    Component serverComponent = component;
                                    if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                                    foreach (Polygon polygon in serverComponent.ar_Polys)
                                    {
                                        if (!polygon.hidden)
                                        {
                                            if (polygon.selected)
                                            {
                                                // A polygon with no holder counts as missing every
                                                // chosen group.
                                                if (polygon.polygonGroupHolder == null || !polygon.polygonGroupHolder.groups.Contains(group))
                                                {
                                                    polygon.generalFlag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        if (!component.Disabled)
                        {
                            Component serverComponent = component;
                            if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                            ArrayList polygonGroup = new ArrayList();
                            foreach (Polygon polygon in serverComponent.ar_Polys)
                            {
                                if (polygon.generalFlag) polygonGroup.Add(polygon);
                            }
                            if (polygonGroup.Count > 0)
                            {
                                components.Add(serverComponent);
                                collarrays.Add(polygonGroup);
                            }
                        }
                    }

                    if (components.Count > 0)
                    {
                        modelDesigner.undoRedoManager.CreatePolygonGroupRecord("Polygon add to group", modelDesigner.characterCurrent, components, collarrays);
                        foreach (Object o in collarrays)
                        {
                            foreach (Polygon polygon in (ArrayList)o)
                            {
                                if (polygon.polygonGroupHolder == null)
                                {
                                    // A holder is created on first membership, matching the
                                    // null-means-no-group rule used by RemoveGroup.
                                    polygon.polygonGroupHolder = new GeneralGroupHolder();
                                }
                                foreach (GeneralGroup group in gorupsToExcludeFromPolys)
                                {
                                    // The Contains check keeps a group from appearing twice in one
                                    // holder when the polygon already had it.
                                    if (!polygon.polygonGroupHolder.groups.Contains(group))
                                    {
                                        polygon.polygonGroupHolder.groups.Add(group);
                                    }
                                }
                                if (polygon.polygonGroupHolder.groups.Count == 0) polygon.polygonGroupHolder = null;
                            }
                        }

                        UpdateGroupList(null);
                        foreach (ListViewItem lvItem in listView.Items)
                        {
                            foreach (String name in names)
                            {
                                if (lvItem.Text.Trim() == name)
                                {
                                    lvItem.Selected = true;
                                    break;
                                }
                            }
                        }

                        // One single-character list per group, index-aligned with the groups
                        // passed to the scene explorer.
                        ArrayList polysGroups = new ArrayList();
                        foreach (GeneralGroup group in gorupsToExcludeFromPolys)
                        {
                            ArrayList onlyCharacterCurrent = new ArrayList();
                            onlyCharacterCurrent.Add(modelDesigner.characterCurrent);
                            polysGroups.Add(onlyCharacterCurrent);
                        }
                        modelDesigner.sceneExplorerControl.OnPolygonsAddedToGroup(gorupsToExcludeFromPolys, polysGroups);
                    }
                }
            }
        }
        /// <summary>
        /// Records a selection undo key, then, for each enabled component, merges the visible
        /// polygons that hold any group whose name is selected, using the designer's current
        /// selection operator. Matching is by name, so every group object carrying a selected name
        /// counts.
        /// </summary>
        void cbxSelectByGroup_Click(Object sender, EventArgs e)
        {
            if (modelDesigner.characterCurrent != null)
            {
                ArrayList selectedNames = SelectedGroupNames;
                if (selectedNames.Count > 0)
                {
                    //undo oriented
                    modelDesigner.undoRedoManager.CreatePolygonSelectionKey();

                    ArrayList polygonsForSelecting = new ArrayList();
                    foreach (Component component in modelDesigner.characterCurrent.components)
                    {
                        if (!component.Disabled)
                        {
                            // Reset per component so each merge receives only that component's
                            // polygons.
                            polygonsForSelecting = new ArrayList();
                            Component serverComponent = component;
                            if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                            foreach (Polygon polygon in serverComponent.ar_Polys)
                            {
                                if (!polygon.hidden && polygon.polygonGroupHolder != null)
                                {
                                    foreach (GeneralGroup group in polygon.polygonGroupHolder.groups)
                                    {
                                        Boolean foundMatch = false;
                                        foreach (String name in selectedNames)
                                        {
                                            if(group.name == name)
                                            {
                                                polygonsForSelecting.Add(polygon);
                                                foundMatch = true;
                                                break;
                                            }
                                        }
                                        // Stops at the first matching group so a polygon in
                                        // several selected groups is added once.
                                        if(foundMatch) break;
                                    }
                                }
                            }
                            // Under the replace operator, a component with no matches still
                            // receives an empty replace merge instead of being skipped.
                            if (polygonsForSelecting.Count > 0) serverComponent.MergePolygonSelection(polygonsForSelecting, modelDesigner.selectionOperator);
                            else if (modelDesigner.selectionOperator == ModelDesigner.SelectionOperator.replace) serverComponent.MergePolygonSelection(polygonsForSelecting, ModelDesigner.SelectionOperator.replace);
                        }
                    }
                    // Raised once after all components are merged so the designer reacts to the
                    // new selection.
                    modelDesigner.changeFlags.selectionChanged = true;
                }
            }
        }
        /// <summary>
        /// Turns on label editing and starts an edit on each selected item; AfterLabelEdit turns
        /// label editing off again.
        /// </summary>
        void cbxRename_Click(Object sender, EventArgs e)
        {
            foreach (ListViewItem lvItem in listView.Items)
            {
                if (lvItem.Selected)
                {
                    listView.LabelEdit = true;
                    lvItem.BeginEdit();
                }
            }
        }
        /// <summary>
        /// Collects the selected, visible polygons of enabled components, on the base mesh when
        /// subdivided, as parallel component and polygon lists. When none are found, a message is
        /// shown. Otherwise it asks for a name, checked against the existing group names.
        /// </summary>
        void cbxMakeGroup_Click(Object sender, EventArgs e)
        {
            ArrayList allComponents = new ArrayList();
            ArrayList allPolys = new ArrayList();
            if (modelDesigner.characterCurrent != null)
            {
                foreach (Component component in modelDesigner.characterCurrent.components)
                {
                    if (!component.Disabled)
                    {
                        Component serverComponent = component;
                        if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;

                        ArrayList polygonGroup = new ArrayList();
                        foreach (Polygon polygon in serverComponent.ar_Polys)
                        {
                            if (!polygon.hidden && polygon.selected) polygonGroup.Add(polygon);
                        }
                        if (polygonGroup.Count > 0)
                        {
                            allComponents.Add(serverComponent);
                            allPolys.Add(polygonGroup);
                        }
                    }
                }
            }

            if (allComponents.Count > 0)
            {
                PolygonNewGroupNameForm newNameForm = new PolygonNewGroupNameForm(modelDesigner.sceneExplorerControl.GetExistingPolygonGroupNames(modelDesigner.CharacterCurrent), graphicWindow, null);
                // Cancelling the dialog changes nothing, and the form is disposed on both paths.
                if (modelDesigner.graphicWindow.ShowDialog(newNameForm) == DialogResult.OK)
                {
                    String name = (String)newNameForm.Groupname;
                    // The undo record is made before any polygon gets the new group.
                    modelDesigner.undoRedoManager.CreatePolygonGroupRecord("Create polygon group", modelDesigner.characterCurrent, allComponents, allPolys);
                    // One group object is shared by every collected polygon; no duplicate check is
                    // needed because the group is new.
                    GeneralGroup groupCol = new GeneralGroup(name);
                    foreach(Object o in allPolys)
                    {
                        foreach(Polygon polygon in (ArrayList)o)
                        {
                            if(polygon.polygonGroupHolder == null) polygon.polygonGroupHolder = new GeneralGroupHolder();
                            polygon.polygonGroupHolder.groups.Add(groupCol);
                        }
                    }

                    ArrayList names = new ArrayList();
                    names.Add(name);
                    // Passing the new name selects the new group's item after the list is rebuilt.
                    UpdateGroupList(names);

                    ArrayList characters = new ArrayList();
                    characters.Add(modelDesigner.characterCurrent);
                    modelDesigner.sceneExplorerControl.OnNewPlygonGroupCreated(groupCol, characters);
                }
                newNameForm.Dispose();
            }
            else
            {
                modelDesigner.graphicWindow.myMessageBox.Show("No polygons have been selected.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Starts a rename when an already selected item is clicked again less than 0.3 timer units
        /// after the previous click on any item. Example: clicks at 5.00 and 5.20 on a selected
        /// item give 0.20 &lt; 0.3, so the edit begins. Clicks on empty space do not update
        /// lastClickTime.
        /// </summary>
        void groupListView_MouseUp(Object sender, MouseEventArgs e)
        {
            ListViewItem item = modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.groupListView.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                float currentTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
                if ((currentTime - lastClickTime < 0.3f) && item.Selected)
                {
                    cbxRename_Click(null, null);
                }
                lastClickTime = currentTime;
            }
        }
        /// <summary>
        /// Reacts only while the list has focus, so selection changes made by UpdateGroupList or
        /// UpdateListSelectionFromPolygonSelection do not select polygons.
        /// </summary>
        void groupListView_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.groupListView.ContainsFocus)
            {
                // Set before selecting polygons so that OnSelectionChanged skips copying the
                // polygon selection back into the list the user is clicking.
                modelDesigner.changeFlags.updateListSelectionFromPolygonSelectionDisabled = true;
                cbxSelectByGroup_Click(null, null);
            }
        }
        /// <summary>
        /// A null label means the edit ended without a change. Labels over 100 characters, blank
        /// labels and labels with characters the storer rejects are cancelled. Otherwise the rename
        /// is applied and the edit is cancelled if it fails, so the item keeps its old text. Label
        /// editing is switched off on every path.
        /// </summary>
        void groupListView_AfterLabelEdit(Object sender, LabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Length > 100)
                {
                    e.CancelEdit = true;
                    listView.LabelEdit = false;
                    return;
                }
                if (e.Label.Trim() == string.Empty)
                {
                    e.CancelEdit = true;
                }
                else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
                {
                    e.CancelEdit = true;
                }
                else
                {
                    e.CancelEdit = !OnGroupNameChanged(listView.Items[e.Item].Text.Trim(), e.Label.Trim());
                }
            }
            listView.LabelEdit = false;
        }
        /// <summary>
        /// Searches the scene explorer's groups for oldName; if several share it, the last one
        /// found wins. Returns false when no group matches or the explorer rejects the name. On
        /// success the shared group object is renamed in place, so every polygon referencing it
        /// sees the new name. No undo record is made.
        /// </summary>
        Boolean OnGroupNameChanged(String oldName, String newName)
        {
            if (newName != string.Empty)
            {
                ArrayList groups = modelDesigner.sceneExplorerControl.RetrieveAllPolygonGroup(modelDesigner.characterCurrent);
                GeneralGroup foundGroup = null;
                foreach (GeneralGroup groupCol in groups)
                {
                    if (groupCol.name == oldName) foundGroup = groupCol;
                }
                if(foundGroup == null) return false;
                if (modelDesigner.sceneExplorerControl.IsNewPolygonGroupNameValid(newName, foundGroup))
                {
                    foundGroup.name = newName;
                    modelDesigner.sceneExplorerControl.UpdatePolygonGroupNameDisplay(foundGroup);
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region General Functions
        /// <summary>
        /// Does nothing unless this is the current operation. A null or empty namesToSelect falls
        /// back to the current selection, which is read before the list is cleared. Names come from
        /// distinct group objects, so two groups sharing a name give two items.
        /// </summary>
        public void UpdateGroupList(ArrayList namesToSelect)
        {
            if (modelDesigner.currentOperation != this) return;
            if (namesToSelect == null || namesToSelect.Count == 0) namesToSelect = SelectedGroupNames;
            ArrayList groupCols = GetCharacterPolygonGroups();
            ArrayList names = new ArrayList();
            foreach (GeneralGroup groupCol in groupCols)
            {
                names.Add(groupCol.name);
            }
            // ArrayList.Sort uses the default string comparer, so items are in culture-sensitive
            // ascending order.
            if (names.Count > 1) names.Sort();
            listView.Items.Clear();
            int earliestSelectionIndex = -1;
            for (int x = 0; x < names.Count; x++)
            {
                String name = (String)names[x];
                ListViewItem item = new ListViewItem(name);
                listView.Items.Add(item);
                foreach (String nameCompare in namesToSelect)
                {
                    if (name == nameCompare)
                    {
                        item.Selected = true;
                        // Overwritten on each match, so it ends at the last selected index.
                        // Example: items A, B, C with A and C chosen give 2, and item C is
                        // scrolled into view.
                        earliestSelectionIndex = x;
                        break;
                    }
                }
            }
            if (earliestSelectionIndex != -1) listView.EnsureVisible(earliestSelectionIndex);
        }
        ArrayList GetCharacterPolygonGroups()
        {
            return GetCharacterPolygonGroups(false);
        }
        /// <summary>
        /// Two passes over every component, including disabled ones, and every polygon, hidden or
        /// not. The first pass clears generalFlag on every group reachable from a holder. The
        /// second pass adds each group once, using the flag as a visited mark, in order of first
        /// appearance. Without the first pass, flags left by an earlier call would hide groups.
        /// Returns an empty list when there is no current character.
        /// </summary>
        ArrayList GetCharacterPolygonGroups(Boolean forSelectedPolys)
        {
            ArrayList groups = new ArrayList();
            if (modelDesigner.characterCurrent != null)
            {
                CharacterHolder character = modelDesigner.characterCurrent;
                foreach (Component component in character.components)
                {
                    Component serverComponent = component;
                    if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;
                    foreach (Polygon polygon in serverComponent.ar_Polys)
                    {
                        if (polygon.polygonGroupHolder != null)
                        {
                            foreach (Object group in polygon.polygonGroupHolder.groups)
                            {
                                ((GeneralGroup)group).generalFlag = false;
                            }
                        }
                    }
                }
                foreach (Component component in character.components)
                {
                    Component serverComponent = component;
                    if (serverComponent.Subdivided) serverComponent = (Component)serverComponent.baseMeshComponent;
                    foreach (Polygon polygon in serverComponent.ar_Polys)
                    {
                        if (polygon.polygonGroupHolder != null)
                        {
                            // With forSelectedPolys, only groups held by selected polygons are
                            // collected, though every group's flag was still cleared.
                            if (!forSelectedPolys || polygon.selected)
                            {
                                foreach (Object group in polygon.polygonGroupHolder.groups)
                                {
                                    if (!((GeneralGroup)group).generalFlag)
                                    {
                                        groups.Add(group);
                                        ((GeneralGroup)group).generalFlag = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return groups;
        }
        /// <summary>
        /// Does not rebuild the list; it selects exactly the existing items whose name belongs to a
        /// group held by a selected polygon, then scrolls to the last selected item.
        /// </summary>
        void UpdateListSelectionFromPolygonSelection()
        {
            ArrayList groupCols = GetCharacterPolygonGroups(true);
            ArrayList names = new ArrayList();
            foreach (GeneralGroup groupCol in groupCols)
            {
                names.Add(groupCol.name);
            }
            foreach (ListViewItem lvItem in listView.Items)
            {
                String name = lvItem.Text.Trim();
                Boolean hitNameMatch = false;
                foreach (Object nameObject in names)
                {
                    if ((String)nameObject == name) hitNameMatch = true;
                }
                lvItem.Selected = hitNameMatch;
            }
            int earliestSelectionIndex = -1;
            for (int x = 0; x < listView.Items.Count; x++)
            {
                if (listView.Items[x].Selected) earliestSelectionIndex = x;
            }
            if (earliestSelectionIndex != -1) listView.EnsureVisible(earliestSelectionIndex);
        }
		/// <summary>
		/// The list must be rebuilt before its selection is synced to the polygons, because the
		/// sync only touches existing items.
		/// </summary>
		public override void Begin()
		{
			base.Begin();
			
			UpdateGroupList(null);
            UpdateListSelectionFromPolygonSelection();

			PutActivationThreadToSleep();
		}
		/// <summary>
		/// Time of the last mouse-up on a list item, read by the slow second-click rename check;
		/// starts at 0.
		/// </summary>
		float lastClickTime = 0;
		protected override void OpenFloatWindow()
		{
			modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
		}
		/// <summary>
		/// The group panel is notified before the base exit runs.
		/// </summary>
		public override void Exit()
		{
			modelDesigner.mainForm.polygonModControl.polygonGroupCtrl.OnOperationExit();
			base.Exit();
		}
		/// <summary>
		/// While the operation is active, the list is rebuilt with its current selection kept
		/// before the base handling runs.
		/// </summary>
		public override void OnCharacterChanged()
		{
			if (active)
			{
				UpdateGroupList(null);
				base.OnCharacterChanged();
			}
		}
		/// <summary>
		/// After undo or redo, the list is rebuilt while active, since group membership may have
		/// changed.
		/// </summary>
		public override void OnUndoRedo()
		{
			if (active)
			{
				UpdateGroupList(null);
				base.OnUndoRedo();
			}
		}
		public override void OnMeshModified()
		{
			if (active)
			{
				UpdateGroupList(null);
				base.OnMeshModified();
			}
		}
        /// <summary>
        /// The base handler always runs; the list sync is skipped while the flag set by list-driven
        /// selection is on.
        /// </summary>
        public override void OnSelectionChanged()
        {
            if (active && !modelDesigner.changeFlags.updateListSelectionFromPolygonSelectionDisabled)
            {
                UpdateListSelectionFromPolygonSelection();
            }
            base.OnSelectionChanged();
        }
        #endregion
    }
}
