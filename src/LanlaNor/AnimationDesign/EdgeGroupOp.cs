/*
 * Implements an edge-grouping tool: the user names groups, adds selected edges to them or removes
 * edges from them, deletes or renames groups, and selects edges by group, while a list view
 * mirrors the groups found on the current character. Each group is a shared GeneralGroup object
 * held in the edgeGroupHolder of every edge that belongs to it, and the list is rebuilt from those
 * holders rather than kept separately. The edit paths follow the same order. They resolve the
 * selected list names to group objects, mark the affected edges with their generalFlag, and gather
 * the marked edges per component. They then create an undo record before changing any holder,
 * rebuild and reselect the list, and notify the scene explorer. The generalFlag fields on edges
 * and on groups are reused as scratch marks, so each pass clears them before setting them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
namespace LanlaNor.AnimationDesign 
{ 
	/// <summary>
	/// Modeling operation bound to the polygonGroupCtrl panel of the edge modification control;
	/// every button and list event on that panel is routed to the handlers below.
	/// </summary>
	public class EdgeGroupOp : BaseModelingOperation 
	{ 
        /// <summary>
        /// Returns a new list of the trimmed text of each selected item, in list order, or an empty
        /// list if nothing is selected. Because it is a copy, callers can hold it across a later
        /// UpdateGroupList, which clears the items.
        /// </summary>
        public ArrayList SelectedGroupNames
        {
            get
            {
                ArrayList names = new ArrayList();
                foreach (ListViewItem item in listView.Items)
                {
                    if (item.Selected)
                    {
                        // Trimmed so it compares equal to group.name. A label accepted by
                        // AfterLabelEdit can keep surrounding spaces in the item text even though
                        // the group name itself is stored trimmed.
                        names.Add(item.Text.Trim());
                    }
                }
                return names;
            }
        }

        /// <summary>
        /// Resolves the panel's group list through the main form on every access; all list reads
        /// and writes in this class go through it.
        /// </summary>
        private ListView listView
        {
            get
            {
                return modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.groupListView;
            }
        }

        /// <summary>
        /// Each constructed instance subscribes its own handlers to the shared panel controls, so
        /// two instances would run every click handler twice.
        /// </summary>
        public EdgeGroupOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxGroup, modelDesigner.mainForm.edgeModControl.polygonGroupCtrl) 
		{
			helpKeyString = @"Topics\Modeling\Polygon Section\Polygon Grouping.htm";

            gbxSettings = this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.gbxParam;

			constraintObjectSelectionToOneOnAtivated = true;

            isNormalSleepMethod = false;

            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.groupListView.AfterLabelEdit += new LabelEditEventHandler(groupListView_AfterLabelEdit);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.groupListView.MouseUp += new MouseEventHandler(groupListView_MouseUp);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.groupListView.SelectedIndexChanged += new EventHandler(groupListView_SelectedIndexChanged);

            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.cbxDeleteGroup.Click += new EventHandler(cbxDeleteGroup_Click);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.cbxRemovGroup.Click += new EventHandler(cbxRemovGroup_Click);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.cbxAddPolygonsToGroup.Click += new EventHandler(cbxAddPolygonsToGroup_Click);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.cbxMakeGroup.Click += new EventHandler(cbxMakeGroup_Click);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.cbxSelectByGroup.Click += new EventHandler(cbxSelectByGroup_Click);
            this.modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.cbxRename.Click += new EventHandler(cbxRename_Click);


		}

        /// <summary>
        /// Acts only while this operation is current. It renames the first item whose trimmed text
        /// equals prevName and stops there. If no item matches, nothing changes, and the list is
        /// not re-sorted after the rename.
        /// </summary>
        public void UpdateGroupNameDisplay(string newName, string prevName)
        {
            if (modelDesigner.currentOperation == this)
            {
                foreach (ListViewItem item in listView.Items)
                {
                    string name = item.Text.Trim();

                    if (name == prevName)
                    {
                        item.Text = newName;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates to modelDesigner.ClearSelection and passes its result back unchanged.
        /// </summary>
        public override bool ClearHoldingData()
        {
            return modelDesigner.ClearSelection();

        }

        /// <summary>
        /// Delete mode detaches the selected groups from every edge that holds them, including
        /// edges in disabled components and hidden edges, whether or not they are selected.
        /// </summary>
        private void cbxDeleteGroup_Click(object sender, System.EventArgs e)
        {
            RemoveGroup(true);
        }

        /// <summary>
        /// Remove mode detaches the selected groups only from selected, visible edges in enabled
        /// components; other edges keep their membership.
        /// </summary>
        private void cbxRemovGroup_Click(object sender, System.EventArgs e)
        {
            RemoveGroup(false);
        }

        private void cbxAddPolygonsToGroup_Click(object sender, System.EventArgs e)
        {
            AddToGroup();
        }

        /// <summary>
        /// Works in phases: match names to group objects, clear edge flags, flag edges holding any
        /// target group, gather flagged edges per component, record undo, strip the groups, refresh
        /// the list and notify. Nothing is done without a current character.
        /// </summary>
        private void RemoveGroup(bool delete)
        {
            if (modelDesigner.characterCurrent != null)
            {

                System.Collections.ArrayList selectedGroupNames = SelectedGroupNames;
                // Only groups referenced by at least one edge are returned here, so a selected
                // name with no edges behind it matches nothing and is ignored.
                System.Collections.ArrayList charGroups = GetCharacterPolygonGroups();

                System.Collections.ArrayList groupsToRemove = new ArrayList();
                // For each name, only the first group object with that name is taken; a second
                // group sharing the name is left untouched.
                foreach (string groupName in selectedGroupNames)
                {
                    foreach (GeneralGroup group in charGroups)
                    {
                        if (group.name == groupName)
                        {
                            groupsToRemove.Add(group);
                            break;
                        }
                    }
                }

                // If no name matched, the method ends without an undo record, list refresh or
                // notification.
                if (groupsToRemove.Count > 0)
                {
                    // Flags are cleared on exactly the components scanned below, using the same
                    // Disabled filter, so stale marks from an earlier pass cannot be gathered.
                    // Marking through a flag also stores an edge once even if it holds several
                    // target groups.
                    foreach (Component comp in modelDesigner.characterCurrent.components)
                    {
                        if (delete || !comp.Disabled)
                        {
                            Component component = comp;
                            // Group data is read and written on the base mesh edges, not the
                            // subdivided ones; every method here makes the same substitution so
                            // they all see the same memberships.
                            if (component.Subdivided)
                            {
                                component = (Component)component.baseMeshComponent;
                            }


                            foreach (Edge ed in component.ar_Edges)
                            {
                                ed.generalFlag = false;
                            }
                        }
                    }

                    ArrayList components = new ArrayList();
                    ArrayList edgesPerComponent = new ArrayList();
                    foreach (GeneralGroup group in groupsToRemove)
                    {
                        if (group != null)
                        {
                            foreach (Component comp in modelDesigner.characterCurrent.components)
                            {
                                if (delete || !comp.Disabled)
                                {
                                    Component component = comp;
                                    if (component.Subdivided)
                                    {
                                        component = (Component)component.baseMeshComponent;
                                    }

                                    foreach (Edge ed in component.ar_Edges)
                                    {
                                        // Example: in remove mode, a hidden or unselected edge in
                                        // "arm" is skipped; in delete mode it is flagged as long
                                        // as its holder contains the group.
                                        if (delete || !BaseEdge.IsHidden(ed))
                                        {
                                            if ((ed.selected || delete) && ed.edgeGroupHolder != null)
                                            {
                                                if (ed.edgeGroupHolder.groups.Contains(group))
                                                {
                                                    ed.generalFlag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }




                    // Builds two parallel lists where components[i] owns edgesPerComponent[i].
                    // Components with no flagged edge are left out. For example, A with 3 flagged
                    // edges, B with none and C with 1 give components [A, C] and edge lists [[3
                    // edges], [1 edge]].
                    foreach (Component comp in modelDesigner.characterCurrent.components)
                    {
                        if (delete || !comp.Disabled)
                        {
                            Component component = comp;
                            if (component.Subdivided)
                            {
                                component = (Component)component.baseMeshComponent;
                            }

                            ArrayList edgesToDeGroup = new ArrayList();
                            foreach (Edge ed in component.ar_Edges)
                            {
                                if (ed.generalFlag)
                                {
                                    edgesToDeGroup.Add(ed);
                                }
                            }
                            if (edgesToDeGroup.Count > 0)
                            {
                                components.Add(component);
                                edgesPerComponent.Add(edgesToDeGroup);
                            }
                        }
                    }
                    // The undo record is made before any holder changes, so it is created while
                    // the edges still carry the groups being removed.
                    if (components.Count > 0)
                    {
                        modelDesigner.undoRedoManager.CreateEdgeGroupRecord(
                                (delete ? "Delete edge group" : "Edge remove from group"),
                                modelDesigner.characterCurrent,
                                components,
                                edgesPerComponent);





                        // Every target group is removed from each gathered edge, even groups the
                        // edge never held; ArrayList.Remove does nothing for an absent item.
                        foreach (ArrayList edgesToRemove in edgesPerComponent)
                        {
                            foreach (Edge ed in edgesToRemove)
                            {
                                if (ed.edgeGroupHolder != null)
                                {
                                    foreach (GeneralGroup group in groupsToRemove)
                                    {
                                        ed.edgeGroupHolder.groups.Remove(group);



                                    }
                                    // A holder left with no groups is set to null, so the null
                                    // checks elsewhere treat the edge as ungrouped.
                                    if (ed.edgeGroupHolder.groups.Count == 0)
                                    {
                                        ed.edgeGroupHolder = null;
                                    }
                                }
                            }
                        }


                        // The rebuilt list drops any group no edge still holds. In remove mode a
                        // group survives if other edges keep it, and the loop below selects it
                        // again by its saved name.
                        UpdateGroupList(null);

                        //reselect after update
                        foreach (ListViewItem item in listView.Items)
                        {
                            foreach (string name in selectedGroupNames)
                            {
                                if (item.Text.Trim() == name)
                                {
                                    item.Selected = true;
                                    break;
                                }
                            }

                        }
                        // Delete reports only the groups. Remove also passes a parallel list
                        // holding one single-character list per group; with 2 groups it is
                        // [[character], [character]].
                        if (delete)
                        {
                            modelDesigner.sceneExplorerControl.OnEdgeGroupDeleted(groupsToRemove);
                        }
                        else
                        {
                            ArrayList characters = new ArrayList();
                            foreach (GeneralGroup group in groupsToRemove)
                            {
                                ArrayList singleCharacter = new ArrayList();
                                singleCharacter.Add(modelDesigner.characterCurrent);
                                characters.Add(singleCharacter);
                            }
                            modelDesigner.sceneExplorerControl.OnEdgesRemovedFromGroup(groupsToRemove, characters);
                        }

                    }


                }
            }
        }

        /// <summary>
        /// Adds the selected, visible edges of enabled components to every selected group,
        /// following the same phases as RemoveGroup. A target must already be held by some edge to
        /// be found in charGroups.
        /// </summary>
        private void AddToGroup()
        {
            if (modelDesigner.characterCurrent != null)
            {

                // Read before any change so the same names can be selected again after
                // UpdateGroupList rebuilds the items.
                System.Collections.ArrayList selectedGroupNames = SelectedGroupNames;
                System.Collections.ArrayList charGroups = GetCharacterPolygonGroups();

                System.Collections.ArrayList groupsToAdd = new ArrayList();
                foreach (string groupName in selectedGroupNames)
                {
                    foreach (GeneralGroup group in charGroups)
                    {
                        if (group.name == groupName)
                        {
                            groupsToAdd.Add(group);
                            break;
                        }
                    }
                }

                if (groupsToAdd.Count > 0)
                {

                    foreach (Component comp in modelDesigner.characterCurrent.components)
                    {
                        if (!comp.Disabled)
                        {
                            Component component = comp;
                            if (component.Subdivided)
                            {
                                component = (Component)component.baseMeshComponent;
                            }

                            foreach (Edge ed in component.ar_Edges)
                            {
                                ed.generalFlag = false;
                            }
                        }
                    }

                    ArrayList components = new ArrayList();
                    ArrayList edgesPerComponent = new ArrayList();

                    foreach (GeneralGroup group in groupsToAdd)
                    {
                        if (group != null)
                        {
                            foreach (Component comp in modelDesigner.characterCurrent.components)
                            {
                                if (!comp.Disabled)
                                {
                                    Component component = comp;
                                    if (component.Subdivided)
                                    {
                                        component = (Component)component.baseMeshComponent;
                                    }

                                    foreach (Edge ed in component.ar_Edges)
                                    {
                                        if (!BaseEdge.IsHidden(ed))
                                        {
                                            if (ed.selected)
                                            {
                                                // An edge is flagged if it lacks at least one target
                                                // group. With targets "arm" and "leg", an edge
                                                // already in "arm" only is flagged, while an edge in
                                                // both is not flagged and stays out of the undo
                                                // record.
                                                if (ed.edgeGroupHolder == null || !ed.edgeGroupHolder.groups.Contains(group))
                                                {
                                                    ed.generalFlag = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }




                    foreach (Component comp in modelDesigner.characterCurrent.components)
                    {
                        if (!comp.Disabled)
                        {
                            Component component = comp;
                            if (component.Subdivided)
                            {
                                component = (Component)component.baseMeshComponent;
                            }

                            ArrayList edgesToGroup = new ArrayList();
                            foreach (Edge ed in component.ar_Edges)
                            {
                                if (ed.generalFlag)
                                {
                                    edgesToGroup.Add(ed);
                                }
                            }
                            if (edgesToGroup.Count > 0)
                            {
                                components.Add(component);
                                edgesPerComponent.Add(edgesToGroup);
                            }
                        }
                    }
                    if (components.Count > 0)
                    {
                        modelDesigner.undoRedoManager.CreateEdgeGroupRecord("Edge add to group",
                                modelDesigner.characterCurrent,
                                components,
                                edgesPerComponent);





                        foreach (ArrayList edgesToAdd in edgesPerComponent)
                        {
                            foreach (Edge ed in edgesToAdd)
                            {
                                // Creates the holder on first membership; the Contains check keeps
                                // an edge from holding the same group twice when it already had
                                // some targets.
                                if (ed.edgeGroupHolder == null)
                                {
                                    ed.edgeGroupHolder = new GeneralGroupHolder();
                                }

                                foreach (GeneralGroup group in groupsToAdd)
                                {
                                    if (!ed.edgeGroupHolder.groups.Contains(group))
                                    {
                                        ed.edgeGroupHolder.groups.Add(group);
                                    }
                                }
                                if (ed.edgeGroupHolder.groups.Count == 0)
                                {
                                    ed.edgeGroupHolder = null;
                                }
                            }
                        }


                        UpdateGroupList(null);

                        //reselect after update
                        foreach (ListViewItem item in listView.Items)
                        {
                            foreach (string name in selectedGroupNames)
                            {
                                if (item.Text.Trim() == name)
                                {
                                    item.Selected = true;
                                    break;
                                }
                            }

                        }

                        // Same shape as in remove mode: one single-element list holding the
                        // current character for each group added.
                        ArrayList characters = new ArrayList();
                        foreach (GeneralGroup group in groupsToAdd)
                        {
                            ArrayList singleCharacter = new ArrayList();
                            singleCharacter.Add(modelDesigner.characterCurrent);
                            characters.Add(singleCharacter);
                        }
                        modelDesigner.sceneExplorerControl.OnEdgesAddedToGroup(groupsToAdd, characters);

                    }


                }
            }
        }


        /// <summary>
        /// Selects edges whose groups match the selected list names. It matches by name, unlike
        /// RemoveGroup and AddToGroup, so every group object with a matching name counts. With no
        /// names selected, nothing happens and no undo key is created.
        /// </summary>
        private void cbxSelectByGroup_Click(object sender, System.EventArgs e)
        {
            if (modelDesigner.characterCurrent != null)
            {
                System.Collections.ArrayList selectedNames = SelectedGroupNames;

                if (selectedNames.Count > 0)
                {
                    {
                        // The selection key is created before any component's selection changes.
                        modelDesigner.undoRedoManager.CreateEdgeSelectionKey();



                        ArrayList edgesToSelect = new ArrayList();
                        foreach (Component comp in modelDesigner.characterCurrent.components)
                        {
                            if (!comp.Disabled)
                            {
                                edgesToSelect = new ArrayList();
                                Component component = comp;
                                if (component.Subdivided)
                                {
                                    component = (Component)component.baseMeshComponent;
                                }

                                foreach (Edge ed in component.ar_Edges)
                                {
                                    if (!BaseEdge.IsHidden(ed))
                                    {
                                        if (ed.edgeGroupHolder != null)
                                        {
                                            // Stops at the first group that matches, so an edge in
                                            // two selected groups is added once.
                                            foreach (GeneralGroup group in ed.edgeGroupHolder.groups)
                                            {
                                                bool addIt = false;
                                                foreach (string name in selectedNames)
                                                {
                                                    if (group.name == name)
                                                    {
                                                        edgesToSelect.Add(ed);
                                                        addIt = true;
                                                        break;
                                                    }
                                                }
                                                if (addIt)
                                                {
                                                    break;
                                                }

                                            }
                                        }
                                    }
                                }
                                // edgesToSelect is reset per component, so each component
                                // receives only its own edges.
                                if (edgesToSelect.Count > 0)
                                {
                                    component.MergeEdgeSelection(edgesToSelect, modelDesigner.selectionOperator);
                                }
                                else if (modelDesigner.selectionOperator == ModelDesigner.SelectionOperator.replace)
                                {
                                    component.MergeEdgeSelection(edgesToSelect, ModelDesigner.SelectionOperator.replace);
                                }

                            }
                        }

                        // Signals the selection change; OnSelectionChanged below then mirrors it
                        // back into the list unless its disable flag is set.
                        modelDesigner.changeFlags.selectionChanged = true;


                    }


                }
            }

        }


        /// <summary>
        /// Turns label editing on and starts an edit for each selected item. LabelEdit stays on
        /// until AfterLabelEdit turns it off again.
        /// </summary>
        private void cbxRename_Click(object sender, System.EventArgs e)
        {

            foreach (ListViewItem item in listView.Items)
            {
                if (item.Selected)
                {
                    listView.LabelEdit = true;
                    item.BeginEdit(); ;
                }
            }
        }

        /// <summary>
        /// Gathers selected, visible edges per enabled component on the base mesh. If there are
        /// none, it only shows a message. Otherwise it asks for a name, given the existing
        /// edge-group names from the scene explorer.
        /// </summary>
        private void cbxMakeGroup_Click(object sender, System.EventArgs e)
        {
            // Despite its name, this list holds components, parallel to edgesPerComponent, in the
            // form CreateEdgeGroupRecord takes.
            System.Collections.ArrayList component = new System.Collections.ArrayList();
            System.Collections.ArrayList edgesPerComponent = new System.Collections.ArrayList();

            if (modelDesigner.characterCurrent != null)
            {
                foreach (Component comp in modelDesigner.characterCurrent.components)
                {
                    if (!comp.Disabled)
                    {
                        Component compt = comp;
                        if (compt.Subdivided)
                        {
                            compt = (Component)compt.baseMeshComponent;
                        }


                        System.Collections.ArrayList selectedEdges = new System.Collections.ArrayList();
                        foreach (Edge ed in compt.ar_Edges)
                        {
                            if (!BaseEdge.IsHidden(ed))
                            {
                                if (ed.selected)
                                {
                                    selectedEdges.Add(ed);
                                }
                            }
                        }
                        if (selectedEdges.Count > 0)
                        {
                            component.Add(compt);
                            edgesPerComponent.Add(selectedEdges);
                        }
                    }
                }
            }

            if (component.Count > 0)
            {
                PolygonNewGroupNameForm dialog = new PolygonNewGroupNameForm(modelDesigner.sceneExplorerControl.GetExistingEdgeGroupNames(
                        modelDesigner.CharacterCurrent), this.graphicWindow, null);
                // If the dialog is cancelled, no undo record is made and no edge changes. The
                // dialog is disposed in both cases.
                if (modelDesigner.graphicWindow.ShowDialog(dialog) == DialogResult.OK)
                {
                    string groupName = dialog.Groupname;

                    modelDesigner.undoRedoManager.CreateEdgeGroupRecord("Create edge group",
                            modelDesigner.characterCurrent, component, edgesPerComponent);


                    // A new group object is created here, so adding it without a Contains check
                    // cannot duplicate it in any holder.
                    GeneralGroup gr = new GeneralGroup(groupName);


                    foreach (ArrayList selectedEdges in edgesPerComponent)
                    {

                        foreach (Edge ed in selectedEdges)
                        {
                            if (ed.edgeGroupHolder == null)
                            {
                                ed.edgeGroupHolder = new GeneralGroupHolder();
                            }

                            ed.edgeGroupHolder.groups.Add(gr);


                        }

                    }
                    System.Collections.ArrayList namesToSelect = new ArrayList();
                    namesToSelect.Add(groupName);
                    // Passing the new name makes UpdateGroupList select it, replacing the earlier
                    // list selection.
                    UpdateGroupList(namesToSelect);

                    {
                        ArrayList characters = new ArrayList();
                        characters.Add(modelDesigner.characterCurrent);
                        modelDesigner.sceneExplorerControl.OnNewEdgeGroupCreated(gr, characters);
                    }
                }
                dialog.Dispose();
            }
            else
            {
                modelDesigner.graphicWindow.myMessageBox.Show("No edges have been selected.", "",
                         System.Windows.Forms.MessageBoxButtons.OK,
                         System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
        }


        /// <summary>
        /// Time in seconds of the last MouseUp that landed on an item. It starts at zero, so the
        /// first click counts as a double click only if the timer reads under 0.3.
        /// </summary>
        private float lastClickTime = 0.0f;
        private void groupListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ListViewItem item = modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.groupListView.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                float currClickTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);  // Get current time.
                // Any two MouseUps on items within 0.3 s count, even on different items. For
                // example, clicks at 10.00 and 10.25 give 0.25 and start a rename if the item is
                // selected, and a third click at 10.40 gives 0.15 and does so again.
                if (currClickTime - lastClickTime < 0.3f)
                { // Double click occured.
                    // Substract current time with the time when last click occured.
                    // If it is less than 0.3 seconds, then it is double click.
                    if (item.Selected)
                    {
                        cbxRename_Click(null, null);
                    }
                }
                lastClickTime = currClickTime;  // Update lastclick time to current time.
            }
        }

        /// <summary>
        /// Changes made while the list lacks focus, such as UpdateGroupList selecting items, do not
        /// drive the edge selection.
        /// </summary>
        private void groupListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //updates are normal skipped because we have select set in the item.
            //If we are editing though, we need to do the update since we are toggling the selection on the item.
            if (modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.groupListView.ContainsFocus)
            {
                // Set before selecting so OnSelectionChanged skips rewriting the list from the
                // edge selection; this method never clears the flag.
                modelDesigner.changeFlags.updateListSelectionFromPolygonSelectionDisabled = true;
                cbxSelectByGroup_Click(null, null);
            }
        }

        /// <summary>
        /// A null label means the edit ended without a new value, and the text is left as is.
        /// Labels longer than 100 characters, blank labels and labels with invalid characters are
        /// cancelled. Otherwise the rename result decides whether the item keeps the typed text.
        /// LabelEdit is turned off in every case.
        /// </summary>
        private void groupListView_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Length > 100)
                {
                    e.CancelEdit = true;
                }
                else if (e.Label.Trim() == string.Empty)
                {
                    e.CancelEdit = true;
                }
                else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
                {
                    e.CancelEdit = true;
                }
                else
                {
                    // The old name comes from the item before the edit is applied; both names are
                    // trimmed to match how group names are stored.
                    e.CancelEdit = !OnGroupNameChanged(listView.Items[e.Item].Text.Trim(), e.Label.Trim());
                }
            }
            listView.LabelEdit = false;
        }



        /// <summary>
        /// Looks the group up among all edge groups the scene explorer knows for the character.
        /// With no break, the last group carrying oldName wins. Returns false if no group matches
        /// or the scene explorer rejects the new name.
        /// </summary>
        private bool OnGroupNameChanged(string oldName, string newName)
        {
            if (newName != string.Empty)
            {
                ArrayList groups = modelDesigner.sceneExplorerControl.RetrieveAllEdgeGroup(modelDesigner.characterCurrent);
                GeneralGroup currGroup = null;
                foreach (GeneralGroup group in groups)
                {
                    if (group.name == oldName)
                    {
                        currGroup = group;
                    }
                }
                if (currGroup == null)
                {
                    return false;
                }
                if (modelDesigner.sceneExplorerControl.IsNewEdgeGroupNameValid(newName, currGroup))
                {
                    // GeneralGroup is a reference type, so renaming this object renames the group
                    // for every edge holder that shares it.
                    currGroup.name = newName;

                    modelDesigner.sceneExplorerControl.UpdateEdgeGroupNameDisplay(currGroup);

                    return true;
                }
            }
            return false;
        }




        /// <summary>
        /// Rebuilds the items from the groups held by edges and selects each item whose name is in
        /// namesToSelect. A null or empty argument keeps the current selection, which is read
        /// before Clear erases it.
        /// </summary>
        public void UpdateGroupList(ArrayList namesToSelect)
        {
            //getting this initailly will ensure that the multiple selections of a common shape
            //will still have the selected items within the controls items list
            if (namesToSelect == null || namesToSelect.Count == 0)
            {
                namesToSelect = SelectedGroupNames;
            }

            System.Collections.ArrayList charGroups = GetCharacterPolygonGroups();


            System.Collections.ArrayList names = new System.Collections.ArrayList();
            foreach (GeneralGroup group in charGroups)
            {
                names.Add(group.name);
            }
            if (names.Count > 1)
            {
                // Example: groups "leg", "arm", "body" with "leg" to select give items arm, body,
                // leg; index 2 is selected and scrolled into view.
                names.Sort();
            }

            listView.Items.Clear();


            int ensureVisiblIndex = -1;
            // Two group objects with the same name produce two items, and both are selected if
            // that name is requested.
            for (int i = 0; i < names.Count; i++)
            {
                string name = (string)names[i];
                ListViewItem item = new ListViewItem(name);
                listView.Items.Add(item);

                foreach (string nameToUpdate in namesToSelect)
                {
                    if (name == nameToUpdate)
                    {
                        item.Selected = true;
                        ensureVisiblIndex = i;
                        break;
                    }
                }
            }
            // Scrolls to the last selected item; nothing scrolls if no name matched.
            if (ensureVisiblIndex != -1)
            {
                listView.EnsureVisible(ensureVisiblIndex);
            }
        }

        private System.Collections.ArrayList GetCharacterPolygonGroups()
        {
            return GetCharacterPolygonGroups(false);
        }

        /// <summary>
        /// Returns each distinct group held by any edge, in order of first appearance by component
        /// and then by edge. It includes disabled components and hidden edges. With
        /// forSelectedPolys it counts only selected edges.
        /// </summary>
        private System.Collections.ArrayList GetCharacterPolygonGroups(bool forSelectedPolys)
        {
            ArrayList groups = new ArrayList();

            if (modelDesigner.characterCurrent != null)
            {

                CharacterHolder character = modelDesigner.characterCurrent;

                // First pass clears the seen-mark on every reachable group. Without it, a flag
                // left set by an earlier call would make the second pass skip that group.
                foreach (Component comp in character.components)
                {
                    Component component = comp;
                    if (component.Subdivided)
                    {
                        component = (Component)component.baseMeshComponent;
                    }

                    foreach (Edge ed in component.ar_Edges)
                    {
                        if (ed.edgeGroupHolder != null)
                        {
                            foreach (GeneralGroup group in ed.edgeGroupHolder.groups)
                            {
                                group.generalFlag = false;

                            }
                        }
                    }
                }
                foreach (Component comp in character.components)
                {
                    Component component = comp;
                    if (component.Subdivided)
                    {
                        component = (Component)component.baseMeshComponent;
                    }

                    foreach (Edge ed in component.ar_Edges)
                    {
                        if (ed.edgeGroupHolder != null)
                        {
                            if (!forSelectedPolys || ed.selected)
                            {
                                foreach (GeneralGroup group in ed.edgeGroupHolder.groups)
                                {
                                    // The flag marks a group as already gathered, so a group
                                    // shared by many edges appears once.
                                    if (!group.generalFlag)
                                    {
                                        groups.Add(group);
                                        group.generalFlag = true;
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
        /// Sets each item's selection to match whether any selected edge holds a group of that
        /// name, deselecting the rest, then scrolls to the last selected item.
        /// </summary>
        private void UpdateListSelectionFromPolygonSelection()
        {

            System.Collections.ArrayList charGroups = GetCharacterPolygonGroups(true);
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            foreach (GeneralGroup group in charGroups)
            {
                names.Add(group.name);
            }


            foreach (ListViewItem item in listView.Items)
            {
                string itemNewName = item.Text.Trim();

                bool select = false;
                foreach (string name in names)
                {
                    if (name == itemNewName)
                    {
                        select = true;
                    }
                }
                item.Selected = select;
            }

            int ensureVisiblIndex = -1;
            for (int i = 0; i < listView.Items.Count; i++)
            {
                if (listView.Items[i].Selected)
                {
                    ensureVisiblIndex = i;
                }
            }
            if (ensureVisiblIndex != -1)
            {
                listView.EnsureVisible(ensureVisiblIndex);
            }

        }

		/// <summary>
		/// The list is rebuilt before the edge selection is mirrored into it. The mirror then
		/// overrides whatever selection UpdateGroupList kept.
		/// </summary>
		public override void Begin() 
		{ 
			base.Begin(); 

            UpdateGroupList(null);
            UpdateListSelectionFromPolygonSelection();

			PutActivationThreadToSleep();
										
		}

        protected override void OpenFloatWindow()
        {
            modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
        }


		/// <summary>
		/// The panel is notified before the base class ends the operation.
		/// </summary>
		public override void Exit()
		{

            modelDesigner.mainForm.edgeModControl.polygonGroupCtrl.OnOperationExit();
            base.Exit(); 

		}

	    /// <summary>
	    /// Refreshes the list only while active; the base handler is also called only then.
	    /// </summary>
	    public override void OnCharacterChanged()
	    {
            {
                if (active)
                {
                    UpdateGroupList(null);
                    base.OnCharacterChanged();
                }
            }
        }
        /// <summary>
        /// After undo or redo the held groups may differ, so the list is rebuilt from the edges.
        /// </summary>
        public override void OnUndoRedo()
        {
            {
                if (active)
                {
                    UpdateGroupList(null);
                    base.OnUndoRedo();
                }
            }
        }

        /// <summary>
        /// Mesh edits can change which edges and groups exist, so the list is rebuilt; the base
        /// handler is called only while active.
        /// </summary>
        public override void OnMeshModified()
        {
            {
                if (active)
                {
                    UpdateGroupList(null);
                    base.OnMeshModified();
                }
            }
        }

        /// <summary>
        /// Mirrors the edge selection into the list unless selecting by list set the disable flag.
        /// Unlike the handlers above, it calls the base handler whether or not the operation is
        /// active.
        /// </summary>
        public override void OnSelectionChanged()
        {
            {
                if (active)
                {
                    if (!modelDesigner.changeFlags.updateListSelectionFromPolygonSelectionDisabled)
                    {
                        UpdateListSelectionFromPolygonSelection();
                    }
                }
                base.OnSelectionChanged();
            }
        }


    }


}
