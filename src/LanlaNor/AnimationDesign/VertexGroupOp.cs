/*
 * Drives the vertex-grouping panel of the modeling view: it lists the named groups found on the
 * current character's vertices, and creates, extends, shrinks, deletes, renames and selects by
 * those groups. Group membership is stored on each vertex as a holder of GeneralGroup objects, so
 * groups are found by scanning vertices, and subdivided components are handled through their base
 * mesh. Each membership change first gathers the affected vertices per component, then records an
 * undo entry, edits the holders, rebuilds the list view and notifies the scene explorer. The list
 * view and the vertex selection drive each other, and a change flag keeps a selection made from
 * the list from being written back into the list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;


namespace LanlaNor.AnimationDesign
{
	public class VertexGroupOp : BaseModelingOperation
	{
		/// <summary>
		/// Time of the last mouse-up on a list item, read from the DirectX timer;
		/// groupListView_MouseUp compares against it to detect a second click on an already
		/// selected item.
		/// </summary>
		private float lastClickTime;

		/// <summary>
		/// Builds a new list of the trimmed texts of the selected rows on each read, so callers
		/// hold a snapshot that is unaffected when the list is cleared and rebuilt.
		/// </summary>
		public System.Collections.ArrayList SelectedGroupNames
		{
			get
			{
				ArrayList selectedGroupNames = new ArrayList();
				foreach (ListViewItem item in listView.Items)
				{
					if (item.Selected)
					{
						selectedGroupNames.Add(item.Text.Trim());
					}
				}
				return selectedGroupNames;
			}
		}

		private ListView listView
		{
			get { return modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.groupListView; }
		}

		/// <summary>
		/// Attaches this operation's handlers to the group list view events and to each button of
		/// the polygon group control.
		/// </summary>
		public VertexGroupOp(ModelDesigner modelDesigner)
			: base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxGroup, modelDesigner.mainForm.vertexModControl.polygonGroupCtrl)
		{
			helpKeyString = @"Topics\Modeling\Polygon Section\Polygon Grouping.htm";
			gbxSettings = this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.gbxParam;
			constraintObjectSelectionToOneOnAtivated = true;

			isNormalSleepMethod = false;

			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.groupListView.AfterLabelEdit += new LabelEditEventHandler(groupListView_AfterLabelEdit);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.groupListView.MouseUp += new MouseEventHandler(groupListView_MouseUp);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.groupListView.SelectedIndexChanged += new EventHandler(groupListView_SelectedIndexChanged);

			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.cbxDeleteGroup.Click += new EventHandler(cbxDeleteGroup_Click);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.cbxRemovGroup.Click += new EventHandler(cbxRemovGroup_Click);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.cbxAddPolygonsToGroup.Click += new EventHandler(cbxAddPolygonsToGroup_Click);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.cbxMakeGroup.Click += new EventHandler(cbxMakeGroup_Click);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.cbxSelectByGroup.Click += new EventHandler(cbxSelectByGroup_Click);
			this.modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.cbxRename.Click += new EventHandler(cbxRename_Click);
		}

		/// <summary>
		/// Changes the text of a list row in place, but only while this operation is the current
		/// one; only the first row whose trimmed text equals prevName changes, and if no row
		/// matches, nothing happens.
		/// </summary>
		public void UpdateGroupNameDisplay(string newName, string prevName)
		{
			if (modelDesigner.currentOperation == this)
			{
				foreach (ListViewItem item in this.listView.Items)
				{
					if (item.Text.Trim() == prevName)
					{
						item.Text = newName;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns whatever the designer's ClearSelection call returns.
		/// </summary>
		public override bool ClearHoldingData()
		{
			return modelDesigner.ClearSelection();
		}

		/// <summary>
		/// Delete takes the groups off every vertex of the character, while remove leaves disabled
		/// components, hidden vertices and zero-weight vertices untouched; both go through
		/// RemoveGroup.
		/// </summary>
		private void cbxDeleteGroup_Click(object sender, EventArgs e)
		{
			RemoveGroup(true);
		}

		private void cbxRemovGroup_Click(object sender, EventArgs e)
		{
			RemoveGroup(false);
		}

		private void cbxAddPolygonsToGroup_Click(object sender, EventArgs e)
		{
			AddToGroup();
		}

		/// <summary>
		/// Takes the selected list groups off vertices. Vertices are marked with generalFlag in one
		/// pass and collected in the next, so a vertex in several selected groups is collected
		/// once. The undo record is created from the collected components and vertices before any
		/// holder is edited.
		/// </summary>
		void RemoveGroup(bool delete)
		{
			if (modelDesigner.characterCurrent != null)
			{
				ArrayList selectedGroupNames = SelectedGroupNames;
				ArrayList characterPolygonGroups = GetCharacterPolygonGroups();

				// Resolves names to group objects; a name with no group on the character's
				// vertices is skipped, and the first group with that name wins.
				ArrayList colSelectedGroups = new ArrayList();
				foreach (string str in selectedGroupNames)
				{
					foreach (GeneralGroup group in characterPolygonGroups)
					{
						if (group.name == str)
						{
							colSelectedGroups.Add(group);
							break;
						}
					}
				}

				if (colSelectedGroups.Count > 0)
				{
					// Clears the scratch flag on every vertex the marking pass can visit, so flags
					// left by earlier work cannot pull in extra vertices.
					foreach (Component comp in modelDesigner.characterCurrent.components)
					{
						if (delete || !comp.Disabled)
						{
							Component compEvalBase = comp;
							if (compEvalBase.Subdivided)
							{
								compEvalBase = (Component)compEvalBase.baseMeshComponent;
							}

							foreach (Vertex vertex in compEvalBase.ar_Vertexs)
							{
								vertex.generalFlag = false;
							}
						}
					}

					ArrayList liCharacterComponents = new ArrayList();
					ArrayList liSelectedVertices = new ArrayList();

					foreach (GeneralGroup group in colSelectedGroups)
					{
						if (group != null)
						{
							foreach (Component comp in modelDesigner.characterCurrent.components)
							{
								if (delete || !comp.Disabled)
								{
									Component compEvalBase = comp;
									if (compEvalBase.Subdivided)
									{
										compEvalBase = (Component)compEvalBase.baseMeshComponent;
									}

									foreach (Vertex vertex in compEvalBase.ar_Vertexs)
									{
										if (delete || !BaseVertex.IsHidden(vertex))
										{
											// With delete, zero-weight vertices are marked too;
											// otherwise only vertices of nonzero weight count.
											if (vertex.weight != 0 || delete)
											{
												if (vertex.vertexGroupHolder != null && vertex.vertexGroupHolder.groups.Contains(group))
												{
													vertex.generalFlag = true;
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
						if (delete || !comp.Disabled)
						{
							Component compEvalBase = comp;
							if (compEvalBase.Subdivided)
							{
								compEvalBase = (Component)compEvalBase.baseMeshComponent;
							}

							// Flagged vertices are collected per component; liCharacterComponents
							// and liSelectedVertices stay index-aligned, with one entry each for
							// every component that has at least one flagged vertex.
							ArrayList liComponentVertices = new ArrayList();
							foreach (Vertex vertex in compEvalBase.ar_Vertexs)
							{
								if (vertex.generalFlag)
								{
									liComponentVertices.Add(vertex);
								}
							}

							if (liComponentVertices.Count > 0)
							{
								liCharacterComponents.Add(compEvalBase);
								liSelectedVertices.Add(liComponentVertices);
							}
						}
					}

					if (liCharacterComponents.Count > 0)
					{
						this.modelDesigner.undoRedoManager.CreateVertexGroupRecord(delete ? "Delete vertex group" : "Vertex remove from group", modelDesigner.characterCurrent, liCharacterComponents, liSelectedVertices);

						foreach (ArrayList vertices in liSelectedVertices)
						{
							foreach (Vertex vertex in vertices)
							{
								if (vertex.vertexGroupHolder != null)
								{
									foreach (GeneralGroup groupToUpdate in colSelectedGroups)
									{
										vertex.vertexGroupHolder.groups.Remove(groupToUpdate);
									}

									// A holder left with no groups is set to null, so that null
									// remains the only form of no membership that the scans test
									// for.
									if (vertex.vertexGroupHolder.groups.Count == 0)
									{
										vertex.vertexGroupHolder = null;
									}
								}
							}
						}

						// Rebuilding clears the list, so the names captured at the start are
						// reselected afterwards; deleted groups no longer have rows and are simply
						// not matched.
						UpdateGroupList(null);
						foreach (ListViewItem item in this.listView.Items)
						{
							foreach (string str in selectedGroupNames)
							{
								if (item.Text.Trim() == str)
								{
									item.Selected = true;
									break;
								}
							}
						}

						if (delete)
						{
							modelDesigner.sceneExplorerControl.OnVertexGroupDeleted(colSelectedGroups);
						}
						else
						{
							// Builds one list per affected group, each holding only the current
							// character, so liChars lines up with colSelectedGroups.
							ArrayList liChars = new ArrayList();
							foreach (GeneralGroup group in colSelectedGroups)
							{
								ArrayList onChar = new ArrayList();
								onChar.Add(modelDesigner.characterCurrent);
								liChars.Add(onChar);
							}
							modelDesigner.sceneExplorerControl.OnVerticesRemovedFromGroup(colSelectedGroups, liChars);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds the selected list groups to the visible, nonzero-weight vertices of enabled
		/// components. A vertex is marked if it lacks at least one of the groups. For example, with
		/// Arm and Leg selected, a vertex already in Arm but not in Leg is marked and gets Leg
		/// appended, while the Contains check keeps Arm from being added a second time.
		/// </summary>
		void AddToGroup()
		{
			if (modelDesigner.characterCurrent != null)
			{
				ArrayList selectedGroupNames = SelectedGroupNames;
				ArrayList characterPolygonGroups = GetCharacterPolygonGroups();

				ArrayList colSelectedGroups = new ArrayList();
				foreach (string str in selectedGroupNames)
				{
					foreach (GeneralGroup group in characterPolygonGroups)
					{
						if (group.name == str)
						{
							colSelectedGroups.Add(group);
							break;
						}
					}
				}

				if (colSelectedGroups.Count > 0)
				{
					foreach (Component comp in modelDesigner.characterCurrent.components)
					{
						if (!comp.Disabled)
						{
							Component compEvalBase = comp;
							if (compEvalBase.Subdivided)
							{
								compEvalBase = (Component)compEvalBase.baseMeshComponent;
							}

							foreach (Vertex vertex in compEvalBase.ar_Vertexs)
							{
								vertex.generalFlag = false;
							}
						}
					}

					ArrayList liCharacterComponents = new ArrayList();
					ArrayList liSelectedVertices = new ArrayList();

					foreach (GeneralGroup group in colSelectedGroups)
					{
						if (group != null)
						{
							foreach (Component comp in modelDesigner.characterCurrent.components)
							{
								if (!comp.Disabled)
								{
									Component compEvalBase = comp;
									if (compEvalBase.Subdivided)
									{
										compEvalBase = (Component)compEvalBase.baseMeshComponent;
									}

									foreach (Vertex vertex in compEvalBase.ar_Vertexs)
									{
										if (!BaseVertex.IsHidden(vertex))
										{
											if (vertex.weight != 0)
											{
												if (vertex.vertexGroupHolder == null || !vertex.vertexGroupHolder.groups.Contains(group))
												{
													vertex.generalFlag = true;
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
							Component compEvalBase = comp;
							if (compEvalBase.Subdivided)
							{
								compEvalBase = (Component)compEvalBase.baseMeshComponent;
							}

							ArrayList liComponentVertices = new ArrayList();
							foreach (Vertex vertex in compEvalBase.ar_Vertexs)
							{
								if (vertex.generalFlag)
								{
									liComponentVertices.Add(vertex);
								}
							}

							if (liComponentVertices.Count > 0)
							{
								liCharacterComponents.Add(compEvalBase);
								liSelectedVertices.Add(liComponentVertices);
							}
						}
					}

					if (liCharacterComponents.Count > 0)
					{
						this.modelDesigner.undoRedoManager.CreateVertexGroupRecord("Vertex add to group", modelDesigner.characterCurrent, liCharacterComponents, liSelectedVertices);

						foreach (ArrayList vertices in liSelectedVertices)
						{
							foreach (Vertex vertex in vertices)
							{
								// Vertices without any membership get a new holder before the
								// groups are appended.
								if (vertex.vertexGroupHolder == null)
								{
									vertex.vertexGroupHolder = new GeneralGroupHolder();
								}
								foreach (GeneralGroup groupToUpdate in colSelectedGroups)
								{
									if (!vertex.vertexGroupHolder.groups.Contains(groupToUpdate))
									{
										vertex.vertexGroupHolder.groups.Add(groupToUpdate);
									}
								}
								if (vertex.vertexGroupHolder.groups.Count == 0)
								{
									vertex.vertexGroupHolder = null;
								}
							}
						}

						UpdateGroupList(null);
						foreach (ListViewItem item in this.listView.Items)
						{
							foreach (string str in selectedGroupNames)
							{
								if (item.Text.Trim() == str)
								{
									item.Selected = true;
									break;
								}
							}
						}

						ArrayList liChars = new ArrayList();
						foreach (GeneralGroup group in colSelectedGroups)
						{
							ArrayList onChar = new ArrayList();
							onChar.Add(modelDesigner.characterCurrent);
							liChars.Add(onChar);
						}

						modelDesigner.sceneExplorerControl.OnVerticesAddedToGroup(colSelectedGroups, liChars);
					}
				}
			}
		}

		/// <summary>
		/// Selects vertices that belong to any selected group, component by component, and combines
		/// them with the existing selection through the designer's current selection operator. A
		/// selection undo key is created before the first merge. Hidden vertices and vertices
		/// without a holder never match, and weight is not checked here.
		/// </summary>
		private void cbxSelectByGroup_Click(object sender, EventArgs e)
		{
			if(modelDesigner.characterCurrent != null)
			{
				ArrayList selectedGroupNames = SelectedGroupNames;
				if (selectedGroupNames.Count > 0)
				{
					modelDesigner.undoRedoManager.CreateVertexSelectionKey();

					ArrayList vertexList = new ArrayList();

					foreach (Component comp in modelDesigner.characterCurrent.components)
					{
						if (!comp.Disabled)
						{
							vertexList = new ArrayList();
							Component compEvalBase = comp;
							if (compEvalBase.Subdivided)
							{
								compEvalBase = (Component)compEvalBase.baseMeshComponent;
							}

							foreach (Vertex vertex in compEvalBase.ar_Vertexs)
							{
								if (!BaseVertex.IsHidden(vertex) && vertex.vertexGroupHolder != null)
								{
									foreach (GeneralGroup group in vertex.vertexGroupHolder.groups)
									{
										// rr ends the group scan once the vertex has matched, so a
										// vertex in two selected groups is added to vertexList
										// only once.
										bool rr = false;
										foreach (string str in selectedGroupNames)
										{
											if (group.name == str)
											{
												vertexList.Add(vertex);
												rr = true;
												break;
											}
										}
										if (rr)
										{
											break;
										}
									}

								}

							}

							// vertexList is renewed for each component, so each merge gets only
							// that component's matches. An empty list is still merged under the
							// replace operator, so that the component's existing selection is
							// cleared.
							if (vertexList.Count > 0 || modelDesigner.selectionOperator == ModelDesigner.SelectionOperator.replace)
							{
								compEvalBase.MergeVertexSelection(vertexList, modelDesigner.selectionOperator);
							}
						}
					}

					modelDesigner.changeFlags.selectionChanged = true;
				}
			}
		}

		/// <summary>
		/// Puts every selected row into label editing; groupListView_AfterLabelEdit switches
		/// LabelEdit off again when the edit ends.
		/// </summary>
		private void cbxRename_Click(object sender, EventArgs e)
		{
			foreach(ListViewItem item in this.listView.Items)
			{
				if(item.Selected)
				{
					listView.LabelEdit = true;
					item.BeginEdit();
				}
			}
		}

		/// <summary>
		/// Makes a new group from the visible, nonzero-weight vertices of enabled components.
		/// Candidates are gathered before the dialog opens, so when there are none the user gets a
		/// message instead of a name prompt. After OK, the undo record is created and one shared
		/// GeneralGroup instance is appended to each candidate's holder, so a later rename of that
		/// object applies to every member.
		/// </summary>
		private void cbxMakeGroup_Click(object sender, EventArgs e)
		{
			ArrayList components = new ArrayList();
			ArrayList liVertices = new ArrayList();

			if (modelDesigner.characterCurrent != null)
			{
				foreach (Component comp in modelDesigner.characterCurrent.components)
				{
					if (!comp.Disabled)
					{
						Component compEvalBase = comp;
						if (compEvalBase.Subdivided)
						{
							compEvalBase = (Component)compEvalBase.baseMeshComponent;
						}

						ArrayList vertexList = new ArrayList();
						foreach (Vertex vertex in compEvalBase.ar_Vertexs)
						{
							if (!BaseVertex.IsHidden(vertex) && vertex.weight != 0)
							{
								vertexList.Add(vertex);
							}
						}

						if(vertexList.Count > 0)
						{
							components.Add(compEvalBase);
							liVertices.Add(vertexList);
						}
					}
				}
			}

			if(components.Count > 0)
			{

				// The dialog receives the names of the existing vertex groups; it is disposed
				// below whether or not the user confirmed.
				PolygonNewGroupNameForm dlg = new PolygonNewGroupNameForm(modelDesigner.sceneExplorerControl.GetExistingVertexGroupNames(modelDesigner.CharacterCurrent), graphicWindow, null);

				if (modelDesigner.graphicWindow.ShowDialog(dlg) == DialogResult.OK)
				{
					string groupName = dlg.Groupname;

					this.modelDesigner.undoRedoManager.CreateVertexGroupRecord("Create vertex group", modelDesigner.characterCurrent, components, liVertices);

					GeneralGroup colGroup = new GeneralGroup(groupName);
				
					foreach(ArrayList liComponentVertices in liVertices)
					{
						foreach(Vertex vertex in liComponentVertices)
						{
							if(vertex.vertexGroupHolder == null)
							{
								vertex.vertexGroupHolder = new GeneralGroupHolder();
							}

							vertex.vertexGroupHolder.groups.Add(colGroup);
						}
					}

					ArrayList strList = new ArrayList();
					strList.Add(groupName);
					// Passing the new name makes the rebuilt list select the new group instead of
					// the previous selection.
					UpdateGroupList(strList);

					ArrayList liChars = new ArrayList();
					liChars.Add(modelDesigner.characterCurrent);
					modelDesigner.sceneExplorerControl.OnNewVertexGroupCreated(colGroup, liChars);
				}
				dlg.Dispose();
			}
			else
			{
				modelDesigner.graphicWindow.myMessageBox.Show("No vertices have been selected.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Treats a mouse-up on an already selected row, less than 0.3 timer units after the
		/// previous mouse-up on any row, as a request to rename. Clicks on empty space leave
		/// lastClickTime unchanged.
		/// </summary>
		private void groupListView_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			ListViewItem test = modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.groupListView.GetItemAt(e.X, e.Y);
				
			if(test != null)
			{
				float currentTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);

				// check to see if the user double clicked
				if(currentTime - lastClickTime < .3f && test.Selected)
				{
					cbxRename_Click(null,null);
				}

				lastClickTime = currentTime;
			}
		}

		private void groupListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// check to make sure the list has the focus before doing
			// anything.  Otherwise we would be doing this when our selection
			// was being updated by changes in the vertex selection
			if(modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.groupListView.ContainsFocus)
			{
				// disable the updating of the list selection from a vertex
				// selection
				modelDesigner.changeFlags.updateListSelectionFromPolygonSelectionDisabled = true;

				cbxSelectByGroup_Click(null, null);
			}
		
		}

		/// <summary>
		/// A null label means the edit ended without new text, so only LabelEdit is reset. Labels
		/// over 100 characters, blank labels and names rejected by the invalid-character check
		/// cancel the edit. Otherwise the edit is kept only if OnGroupNameChanged accepts it.
		/// LabelEdit is switched off on every path.
		/// </summary>
		private void groupListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			if(e.Label != null)
			{
				if(e.Label.Length > 100)
				{
					e.CancelEdit = true;
					listView.LabelEdit = false;
					return;
				}

				if(e.Label.Trim() == string.Empty)
				{
					e.CancelEdit = true;
				}
				else
				{
					if(AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
					{
						e.CancelEdit = true;
						listView.LabelEdit = false;
						return;
					}

					// The old name is read from the row text, which still holds the previous label
					// while this event runs.
					e.CancelEdit = !OnGroupNameChanged(this.listView.Items[e.Item].Text.Trim(), e.Label.Trim());
				}
			}

			listView.LabelEdit = false;
		}

		/// <summary>
		/// Looks up the group by its old name among all vertex groups the scene explorer reports
		/// for the character; if several share the name, the loop keeps the last one. The group
		/// object is renamed only when the scene explorer accepts the new name, and the result
		/// tells the caller whether to keep the edit.
		/// </summary>
		private bool OnGroupNameChanged(string oldName, string newName)
		{
			if(newName != string.Empty)
			{
				ArrayList liGroups = modelDesigner.sceneExplorerControl.RetrieveAllVertexGroup(modelDesigner.characterCurrent);
				GeneralGroup group = null;
				foreach (GeneralGroup g in liGroups)
				{
					if (g.name == oldName)
					{
						group = g;
					}
				}

				if(group == null) return false;

				if(modelDesigner.sceneExplorerControl.IsNewVertexGroupNameValid(newName, group))
				{
					group.name = newName;

					modelDesigner.sceneExplorerControl.UpdateVertexGroupNameDisplay(group);
                    
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Rebuilds the list from the groups found on the character's vertices, sorted by name, and
		/// selects the rows whose names are in namesToSelect. When it is null or empty, the current
		/// selection is read first; this has to happen before Items.Clear, or there would be
		/// nothing left to keep. firstSelectedItem is overwritten on each match, so the list
		/// scrolls to the last selected row.
		/// </summary>
		public void UpdateGroupList(ArrayList namesToSelect)
		{
			if(namesToSelect == null || namesToSelect.Count == 0)
			{
				namesToSelect = SelectedGroupNames;
			}

			ArrayList colPolyGroups = GetCharacterPolygonGroups();
			ArrayList strColGroups = new ArrayList();
			foreach(GeneralGroup group in colPolyGroups)
			{
				strColGroups.Add(group.name);
			}
			
			if(strColGroups.Count > 1)
			{
				strColGroups.Sort();
			}

			this.listView.Items.Clear();

			int firstSelectedItem = -1;
			for (int i = 0; i < strColGroups.Count; i++)
			{
				string sColGroupName = (string) strColGroups[i];
				
				ListViewItem itm = new ListViewItem(sColGroupName);

				this.listView.Items.Add(itm);
				
				foreach( string sName in namesToSelect)
				{
					if(sColGroupName == sName)
					{
						itm.Selected = true;
						firstSelectedItem = i;
						break;
					}
				}
			}

			if(firstSelectedItem != -1)
			{
				listView.EnsureVisible(firstSelectedItem);
			}
		}

		ArrayList GetCharacterPolygonGroups()
		{
			return GetCharacterPolygonGroups(false);
		}

		/// <summary>
		/// Gathers the distinct groups referenced by vertex holders, in first-seen order. The first
		/// pass clears generalFlag on every group it reaches, and the second pass uses that flag as
		/// a seen mark, so a group shared by many vertices is listed once. With forSelectedPolys,
		/// only vertices of nonzero weight contribute. Disabled components are scanned here as
		/// well.
		/// </summary>
		ArrayList GetCharacterPolygonGroups(bool forSelectedPolys)
		{
			ArrayList liFoundGroups = new ArrayList();

			if (modelDesigner.characterCurrent != null)
			{
				CharacterHolder ch = modelDesigner.characterCurrent;
				foreach (Component chComp in ch.components)
				{
					Component chCompEvalBase = chComp;
					if (chCompEvalBase.Subdivided)
					{
						chCompEvalBase = (Component)chCompEvalBase.baseMeshComponent;
					}

					foreach (Vertex vertex in chCompEvalBase.ar_Vertexs)
					{
						if (vertex.vertexGroupHolder != null)
						{
							foreach (GeneralGroup group in vertex.vertexGroupHolder.groups)
							{
								group.generalFlag = false;
							}
						}
					}
				}

				foreach (Component chComp in ch.components)
				{
					Component chCompEvalBase = chComp;
					if (chCompEvalBase.Subdivided)
					{
						chCompEvalBase = (Component)chCompEvalBase.baseMeshComponent;
					}

					foreach (Vertex vertex in chCompEvalBase.ar_Vertexs)
					{
						if (vertex.vertexGroupHolder != null)
						{
							if (forSelectedPolys)
							{
								if (vertex.weight != 0)
								{
									foreach (GeneralGroup group in vertex.vertexGroupHolder.groups)
									{
										if (!group.generalFlag)
										{
											liFoundGroups.Add(group);
											group.generalFlag = true;
										}
									}
								}
							}
							else
							{
								foreach (GeneralGroup group in vertex.vertexGroupHolder.groups)
								{
									if (!group.generalFlag)
									{
										liFoundGroups.Add(group);
										group.generalFlag = true;
									}
								}
							}
						}
					}
				}
			}

			return liFoundGroups;
		}

		/// <summary>
		/// Makes the list rows mirror the groups of nonzero-weight vertices: a row is selected when
		/// its name matches one of those groups, and every other row is deselected. The scroll
		/// target is the last selected row, because the loop does not stop at the first match.
		/// </summary>
		void UpdateListSelectionFromPolygonSelection()
		{
			ArrayList colSelectedGroups = GetCharacterPolygonGroups(true);

			ArrayList selectedGroupNames = new ArrayList();
			foreach(GeneralGroup selectedGroup in colSelectedGroups)
			{
				selectedGroupNames.Add(selectedGroup.name);
			}

			foreach(ListViewItem itm in this.listView.Items)
			{
				string itemText = itm.Text.Trim();

				bool doSelect = false;
				foreach(string selectedName in selectedGroupNames)
				{
					if(selectedName == itemText)
					{
						doSelect = true;
					}
				}

				itm.Selected = doSelect;
			}

			int firstSelectedItem = -1;
			for (int i = 0; i < listView.Items.Count; i++)
			{
				if (listView.Items[i].Selected)
				{
					firstSelectedItem = i;
				}
			}

			if (firstSelectedItem != -1)
			{
				listView.EnsureVisible(firstSelectedItem);
			}
		}

		/// <summary>
		/// The list is filled before its selection is synced, since syncing only touches rows that
		/// already exist.
		/// </summary>
		public override void Begin()
		{
			base.Begin();

			// update the display
			UpdateGroupList(null);

			UpdateListSelectionFromPolygonSelection();

			PutActivationThreadToSleep();
		}

		protected override void OpenFloatWindow()
		{
			modelDesigner.visualToolFloatControl.PutOnShow(this, graphicWindow.mainForm);
		}

		/// <summary>
		/// The group control handles the exit before the base exit runs.
		/// </summary>
		public override void Exit()
		{
			modelDesigner.mainForm.vertexModControl.polygonGroupCtrl.OnOperationExit();

			base.Exit ();
		}

		/// <summary>
		/// The list is refreshed and the base handler called only while the operation is active;
		/// the undo and mesh handlers below follow the same rule.
		/// </summary>
		public override void OnCharacterChanged()
		{
			if(active)
			{
				UpdateGroupList(null);

				base.OnCharacterChanged();
			}
		}

		public override void OnUndoRedo()
		{
			if(active)
			{
				UpdateGroupList(null);

				base.OnUndoRedo();
			}
		}

		public override void OnMeshModified()
		{
			if(active)
			{
				UpdateGroupList(null);

				base.OnMeshModified ();
			}
		}

		/// <summary>
		/// A list click sets the flag, so the selection it causes is not written back over the
		/// user's choice in the list; the base handler runs whether or not the operation is active.
		/// </summary>
		public override void OnSelectionChanged()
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
