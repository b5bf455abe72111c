/*
 * Keeps a WinForms ListView in step with the designer's characters and turns list actions into
 * character operations. Rows are built from AllCharacters, sorted by a key chosen through column
 * clicks, and linked to their characters by two hashtables. Rebuilds are deferred: SetContent and
 * OnSelectionChanged only set flags, and OnRenderTimerClick does the work later, waiting while a
 * real-time selection is unfinished. Row selection is pushed back into character selection only
 * while the list has focus, so refreshes made by the code do not feed back. Context-menu handlers
 * gather the selected rows' characters and forward them to designer operations or change their
 * render modes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class CharacterListOp : BaseModelingOperation
	{
		/// <summary>
		/// Sort key index passed to ObjectSortClass. It starts at 0, which
		/// characterListView_ColumnClick maps to the name column, and is otherwise set only by that
		/// handler to a value from 0 to 4.
		/// </summary>
		int ObjectListSortType;
		/// <summary>
		/// Sort direction flag handed to ObjectSortClass with the key. It flips when the current
		/// key's column is clicked again and is reset to true when a different key is chosen. It
		/// starts false.
		/// </summary>
		bool ObjectListSortAccent;

		private System.Windows.Forms.ListView characterListView
		{
			get { return modelDesigner.mainForm.bodyModControl.characterListControl.characterListView; }
		}

		/// <summary>
		/// visibleColor, hiddenColor and freezeColor all resolve to the main form's ForeColor, so
		/// rows are not told apart by colour even though each state picks its own property.
		/// </summary>
		private Color visibleColor
		{
			get { return modelDesigner.mainForm.ForeColor; }
		}

		private Color hiddenColor
		{
			get { return modelDesigner.mainForm.ForeColor; }
		}

		private Color freezeColor
		{
			get { return modelDesigner.mainForm.ForeColor; }
		}

		/// <summary>
		/// Both tables are cleared and refilled together in UpdateListContents, so they only
		/// describe the rows of the latest rebuild; an item from an older rebuild is no longer a
		/// key.
		/// </summary>
		Hashtable character_listItem_table = new Hashtable(); // key Character, value ListViewItem
		Hashtable listItem_character_table = new Hashtable(); //key ListViewItem, value Character

		/// <summary>
		/// Subscribes every list and context-menu handler once for this instance.
		/// isNormalSleepMethod is turned off before Begin reaches PutActivationThreadToSleep.
		/// </summary>
		public CharacterListOp( ModelDesigner modelDesigner ) :
			base( modelDesigner, modelDesigner.mainForm.bodyModControl.cbxList, modelDesigner.mainForm.bodyModControl.characterListControl )
		{
			helpKeyString = "Topics\\Modeling\\Object Section\\Object List.htm";
			gbxSettings = this.modelDesigner.mainForm.bodyModControl.characterListControl.gbxParams;
			isNormalSleepMethod = false;

			characterListView.MouseDown += new MouseEventHandler( characterListView_MouseDown );
			characterListView.MouseUp += new MouseEventHandler( characterListView_MouseUp );
			characterListView.SelectedIndexChanged += new EventHandler( characterListView_SelectedIndexChanged );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.btnUnhide.Click += new EventHandler( btnUnhide_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.btnRename.Click += new EventHandler( btnRename_Click );
			characterListView.AfterLabelEdit += new LabelEditEventHandler( characterListView_AfterLabelEdit );

			characterListView.MouseEnter += new EventHandler( characterListView_MouseEnter );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.renameToolStripMenuItem.Click += new EventHandler( renameToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.deleteToolStripMenuItem.Click += new EventHandler( deleteToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.hideUnhideToolStripMenuItem.Click += new EventHandler( hideUnhideToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.freezeUnfreezeToolStripMenuItem.Click += new EventHandler( freezeUnfreezeToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.duplicateToolStripMenuItem1.Click += new EventHandler( duplicateToolStripMenuItem1_Click );

			this.modelDesigner.mainForm.bodyModControl.characterListControl.solidToolStripMenuItem.Click += new EventHandler( solidToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.solidGrayToolStripMenuItem.Click += new EventHandler( solidGrayToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.transparentToolStripMenuItem.Click += new EventHandler( transparentToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.wireMeshToolStripMenuItem.Click += new EventHandler( wireMeshToolStripMenuItem_Click );	
			this.modelDesigner.mainForm.bodyModControl.characterListControl.sharpEdgesToolStripMenuItem.Click += new EventHandler( sharpEdgesToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.smoothEdgesToolStripMenuItem.Click += new EventHandler( smoothEdgesToolStripMenuItem_Click );
			this.modelDesigner.mainForm.bodyModControl.characterListControl.normalEdgesToolStripMenuItem.Click += new EventHandler( normalEdgesToolStripMenuItem_Click );

			this.modelDesigner.mainForm.bodyModControl.characterListControl.addToRetopReferenceListToolStripMenuItem.Click += new EventHandler(addToRetopReferenceListToolStripMenuItem_Click);
			this.modelDesigner.mainForm.bodyModControl.characterListControl.removeFromRetopoReferenceListToolStripMenuItem.Click += new EventHandler(removeFromRetopoReferenceListToolStripMenuItem_Click);

			this.modelDesigner.mainForm.bodyModControl.characterListControl.characterListView.ColumnClick += new ColumnClickEventHandler( characterListView_ColumnClick );
		}

		/// <summary>
		/// True only while characterListView_SelectedIndexChanged writes list selection into the
		/// characters. During that window SetContent schedules nothing, so selection changes raised
		/// by those writes do not trigger a rebuild.
		/// </summary>
		bool updateListViewSuppressed;
		private void characterListView_MouseEnter( object sender, EventArgs e )
		{
		}

		private void characterListView_MouseDown( object sender, MouseEventArgs e )
		{
		}

		private void characterListView_MouseUp( object sender, MouseEventArgs e )
		{
			// Treats a second mouse-up on an already-selected row within 0.3 s as a rename
			// request. For example, mouse-ups at 5.00 s and 5.20 s give 0.20 < 0.3, so editing
			// starts. lastClickTime is only updated when a row is hit.
			ListViewItem lvi = this.characterListView.GetItemAt( e.X, e.Y );
			if ( lvi != null )
			{
				float t = DXUtil.Timer( DirectXTimer.GetAbsoluteTime );
				if( t - lastClickTime < 0.3f && lvi.Selected )
				{
					this.btnRename_Click(null, null);
				}
				lastClickTime = t;				
			}
		}		

		private float lastClickTime;

		/// <summary>
		/// Finds characters by trimmed name instead of through listItem_character_table, and only
		/// hidden ones qualify. A row whose name matches several hidden characters is added to lis
		/// once per match.
		/// </summary>
		private void btnUnhide_Click( object sender, EventArgs e )
		{
			ArrayList cts = new ArrayList();
			ArrayList lis = new ArrayList();
			foreach ( ListViewItem lvi in this.characterListView.Items )
			{
				if ( lvi.Selected )
				{					
					foreach ( CharacterHolder ct in modelDesigner.AllCharacters )
					{
						if ( ct.hidden_XXX && ct.name.Trim() == lvi.Text.Trim() )
						{
							cts.Add( ct );
							lis.Add( lvi );
						}
					}
				}
			}
			// Nothing is unhidden and no row is recoloured when no selected row matched a hidden
			// character.
			if ( cts.Count > 0 )
			{
				modelDesigner.UnhideCharacters( cts );
				foreach ( ListViewItem lvi in lis )
				{
					lvi.ForeColor = visibleColor;
				}
			}
		}

		private void btnRename_Click( object sender, EventArgs e )
		{
			// Editing starts only when exactly one row is selected and its text is not blank.
			// LabelEdit is switched on just for this edit; characterListView_AfterLabelEdit
			// switches it off again.
			if ( this.characterListView.SelectedItems.Count == 1 )
			{
				foreach ( ListViewItem lvi in this.characterListView.SelectedItems )
				{
					if ( lvi.Text.Trim() != string.Empty )
					{
						this.characterListView.LabelEdit = true;
						lvi.BeginEdit();
						break;
					}
				}
			}
		}

		/// <summary>
		/// A null Label means the edit ended without a new value, so nothing changes apart from
		/// turning LabelEdit off. Labels over 100 characters, blank labels and labels rejected by
		/// the invalid-character check are cancelled.
		/// </summary>
		private void characterListView_AfterLabelEdit( object sender, LabelEditEventArgs e )
		{
			this.characterListView.LabelEdit = false;

			if ( e.Label != null )
			{
				if ( e.Label.Length > 100 )
				{
					e.CancelEdit = true;
					return;
				}
				if ( e.Label.Trim() == string.Empty )
				{
					e.CancelEdit = true;
					return;
				}
				if ( AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed( e.Label, true ) )
				{
					e.CancelEdit = true;
					return;
				}
				string newName = e.Label.Trim();
				ListViewItem lvi = this.characterListView.Items[ e.Item ];
				CharacterHolder target = (CharacterHolder)listItem_character_table[ lvi ];
				// Works on a snapshot of AllCharacters. The first character in that order whose
				// trimmed name equals the new name decides the outcome. If it is the target
				// itself, the name is unchanged and newName becomes null. If it is another
				// character, GetUniqueName is given every current name to derive a free one.
				ArrayList tempList3 = new ArrayList();
				foreach ( object obj in modelDesigner.AllCharacters )
				{
					tempList3.Add( obj );
				}
				foreach ( CharacterHolder ts in tempList3 )
				{
					if ( newName == ts.name.Trim() )
					{
						if ( ts != target )
						{
							ArrayList names = new ArrayList();
							foreach ( CharacterHolder ct in tempList3 )
							{
								names.Add( ct.name );
							}
							newName = My3DUtil.GetUniqueName( names, newName );
						}
						else
						{
							newName = null;
						}
						break;
					}
				}

				// The edit is cancelled in both branches, so the row keeps its old text. The new
				// name appears only when the list is rebuilt after the rename.
				if ( newName != null )
				{
					target.Rename( newName, true );
					e.CancelEdit = true;
				}
				else
				{
					e.CancelEdit = true;
				}
			}
		}

		/// <summary>
		/// Ignoring changes while the list lacks focus stops the selection writes made by
		/// SelectListByObject and UpdateListContents from being echoed back into the characters.
		/// </summary>
		private void characterListView_SelectedIndexChanged( object sender, EventArgs e )
		{
			if ( !this.characterListView.ContainsFocus )
			{
				//update ignored if the list view does not have focus
				return;
			}
			// First pass only detects a difference, so an unchanged selection does not raise
			// selectionChanged. Hidden or frozen characters are skipped here and below, so the
			// list never changes their selection.
			bool same = true;
			foreach ( ListViewItem lvi in this.characterListView.Items )
			{
				CharacterHolder target = (CharacterHolder)listItem_character_table[ lvi ];
				if( !target.hidden_XXX && !target.freezed )
				{
					if ( lvi.Selected )
					{
						if ( !target.Selected )
						{
							same = false;
						}
					}
					else
					{
						if ( target.Selected )
						{
							same = false;
						}
					}
				}
			}

			if ( !same )
			{
				this.updateListViewSuppressed = true;
				ArrayList tempList = new ArrayList();
				foreach ( ListViewItem lvi in this.characterListView.Items )
				{
					CharacterHolder target = (CharacterHolder)listItem_character_table[ lvi ];
					if( !target.hidden_XXX && !target.freezed )
					{
						if ( lvi.Selected )
						{
							tempList.Add( target );
							if ( !target.Selected )
							{
								target.Selected = true;
							}
						}
						else
						{
							if ( target.Selected )
							{
								target.Selected = false;
							}
						}
					}
				}

				// The current character is kept if it is still selected; otherwise the first
				// selected row in list order becomes current. With nothing selected the current
				// character is cleared.
				if ( tempList.Count > 0 )
				{
					if ( modelDesigner.characterCurrent == null || !modelDesigner.CharacterCurrent.Selected )
					{
						modelDesigner.CharacterCurrent = (CharacterHolder)tempList[ 0 ];
					}
				}
				else
				{
					modelDesigner.CharacterCurrent = null;
				}
				this.updateListViewSuppressed = false;
				modelDesigner.changeFlags.selectionChanged = true;
			}
		}

		/// <summary>
		/// Both names are ignored; a rename only schedules a full rebuild, and only while this
		/// operation is active.
		/// </summary>
		public void OnObjectRenamed( string oldName, string newName )
		{
			if ( this.active )
			{
				SetContent();
			}
		}

		/// <summary>
		/// Base activation runs before the rebuild is scheduled, because SetContent does nothing
		/// unless the operation is active.
		/// </summary>
		public override void Begin()
		{
			base.Begin();

			SetContent();

			PutActivationThreadToSleep();
		}

		protected override void OpenFloatWindow()
		{
			this.modelDesigner.visualToolFloatControl.PutOnShow( this, this.graphicWindow.mainForm );
		}

		/// <summary>
		/// Rows are removed on exit. Outside body mode, instance and camera characters are
		/// deselected before the designer constrains selection to the object mode.
		/// </summary>
		public override void Exit()
		{
			this.characterListView.Items.Clear();
			if ( modelDesigner.currentObjectMode != ModelDesigner.ObjectMode.body )
			{
				foreach ( CharacterHolder target in modelDesigner.instanceCharacters )
				{
					target.Selected = false;
				}
				foreach ( CharacterHolder target in modelDesigner.cameraCharacters )
				{
					target.Selected = false;
				}
			}
			modelDesigner.ConstrainObjectSelectionBaseOnObjectMode();
			base.Exit();
		}

		/// <summary>
		/// Recolours rows at once from each character's state, with hidden taking priority over
		/// frozen.
		/// </summary>
		public override void OnCharacterVisibleChanged()
		{
			if ( this.active )
			{
				foreach ( ListViewItem lvi in this.characterListView.Items )
				{
					CharacterHolder target = (CharacterHolder)listItem_character_table[ lvi ];
					if ( target.hidden_XXX )
					{
						lvi.ForeColor = hiddenColor;
					}
					else if ( target.freezed )
					{
						lvi.ForeColor = freezeColor;
					}
					else
					{
						lvi.ForeColor = visibleColor;
					}
				}
			}
			base.OnCharacterVisibleChanged();
		}

		public override void OnMeshModified()
		{
			SetContent();
			base.OnMeshModified();
		}

		bool UpdateListContentsRequired;
		/// <summary>
		/// A contents rebuild also clears the selection flag, because UpdateListContents ends with
		/// UpdateListSelections. While a real-time selection is unfinished, the contents flag stays
		/// set and is retried on a later tick.
		/// </summary>
		public override void OnRenderTimerClick()
		{
			if ( this.UpdateListContentsRequired )
			{
				if ( !modelDesigner.usingRealTimeSelection || modelDesigner.realTimeSelectionFinished )
				{
					this.UpdateListContentsRequired = false;
					this.UpdateListSelectionsRequired = false;
					UpdateListContents();
				}
			}
			if ( this.UpdateListSelectionsRequired )
			{
				this.UpdateListSelectionsRequired = false;
				UpdateListSelections();
			}
			base.OnRenderTimerClick();
		}

		bool UpdateListSelectionsRequired;
		/// <summary>
		/// Unlike a contents rebuild, a selection change reported during an unfinished real-time
		/// selection is not remembered; it is dropped rather than deferred.
		/// </summary>
		public override void OnSelectionChanged()
		{
			if ( !modelDesigner.usingRealTimeSelection || modelDesigner.realTimeSelectionFinished )
			{
				this.UpdateListSelectionsRequired = true;
			}
			base.OnSelectionChanged();
		}

		public override void OnCharacterChanged()
		{
			SetContent();
			base.OnCharacterChanged();
		}

		public override void OnUndoRedo()
		{
			SetContent();
			base.OnCharacterChanged();
		}

		/// <summary>
		/// Rebuilds at once rather than through SetContent, so the curve-length column is
		/// reformatted with the new unit. This happens even when the operation is not active.
		/// </summary>
		public override void OnUnitSettingChanged()
		{
			UpdateListContents();
			base.OnUnitSettingChanged();
		}

		/// <summary>
		/// With focus, character selection is only added to the list. A row whose character is
		/// unselected but hidden or frozen keeps its current row selection. Without focus, each row
		/// mirrors its character exactly.
		/// </summary>
		void SelectListByObject()
		{
			foreach ( ListViewItem lvi in this.characterListView.Items )
			{
				CharacterHolder target = (CharacterHolder)listItem_character_table[ lvi ];
				if ( characterListView.ContainsFocus )
				{
					if ( target.Selected )
					{
						lvi.Selected = true;
					}
					else
					{
						if ( !target.hidden_XXX && !target.freezed )
						{
							lvi.Selected = false;
						}
					}
				}
				else
				{
					lvi.Selected = target.Selected;
				}
				if ( target.hidden_XXX )
				{
					lvi.ForeColor = hiddenColor;
				}
				else if ( target.freezed )
				{
					lvi.ForeColor = freezeColor;
				}
				else
				{
					lvi.ForeColor = visibleColor;
				}
			}
		}

		/// <summary>
		/// Only sets a flag; the rebuild happens on the next render-timer tick. Calls made while
		/// inactive or while list selection is being pushed to characters are ignored.
		/// </summary>
		private void SetContent()
		{
			if ( !active )
			{
				return;
			}
			if ( updateListViewSuppressed )
			{
				return;
			}
			UpdateListContentsRequired = true;
		}

		/// <summary>
		/// Builds all rows before clearing the list, then swaps them in. Each row carries name,
		/// faces, points, size, component count, curve length and type. Type sits in column 6,
		/// matching the column-click mapping.
		/// </summary>
		private void UpdateListContents()
		{
			ArrayList cts = new ArrayList();
			ArrayList lis = new ArrayList();
			foreach ( CharacterHolder ct in modelDesigner.AllCharacters )
			{
				cts.Add( ct );
			}
			cts.Sort( new ModelDesigner.SceneExplorerControlDerived.ObjectSortClass( this.ObjectListSortType, this.ObjectListSortAccent ) );
			character_listItem_table.Clear();
			listItem_character_table.Clear();
			foreach ( CharacterHolder ct in cts )
			{
				ListViewItem lvi = new ListViewItem( ct.name );
				lis.Add( lvi );
				character_listItem_table[ ct ] = lvi;
				listItem_character_table[ lvi ] = ct;
				Curve curve = null;
				CurveCharacter curveCharacter = null;
				// Non-mesh objects are read as curve characters. Their first curve supplies the
				// point count in place of NumVertices and fills the length column, which stays
				// empty for meshes.
				if ( !ct.isMeshObject )
				{
					curveCharacter = (CurveCharacter)ct.CharacterObject;
					curve = (Curve)curveCharacter.curves[ 0 ];
				}

				int numPoints = ct.NumVertices;
				if ( curve != null )
				{
					numPoints = curve.points.Count;
				}

				// Selection set here is provisional; UpdateListSelections at the end reapplies it
				// through SelectListByObject once the rows are in the list.
				if ( !ct.hidden_XXX && !ct.freezed )
				{
					lvi.Selected = ct.Selected;
				}
				lvi.SubItems.Add( ct.NumFaces.ToString() );
				lvi.SubItems.Add( numPoints.ToString() );
				lvi.SubItems.Add( ct.SizeString );
				lvi.SubItems.Add( ct.components.Count.ToString() );
				if ( curve != null )
				{
					lvi.SubItems.Add( My3DUtil.ConvertFloatValueToUnitString( CurveCharacter.GetCurveWorldLength( curveCharacter, 0 ) ) );
				}
				else
				{
					lvi.SubItems.Add( "" );
				}

				lvi.SubItems.Add( ct.ObjectTypeString );
			}
			this.characterListView.Items.Clear();
			foreach ( ListViewItem lvi in lis )
			{
				this.characterListView.Items.Add( lvi );
			}
			UpdateListSelections();
		}

		/// <summary>
		/// Scrolls so the first selected row in list order is visible; with no selected row, the
		/// list is left where it is.
		/// </summary>
		private void UpdateListSelections()
		{
			SelectListByObject();
			if ( this.characterListView.SelectedIndices.Count > 0 )
			{
				this.characterListView.EnsureVisible( this.characterListView.SelectedIndices[ 0 ] );
			}
		}

		/// <summary>
		/// Both output lists stay index-aligned. Selected rows without a table entry are left out
		/// of both.
		/// </summary>
		private void GetSelectedItemsInList( out ArrayList listItems, out ArrayList selectedCharacters )
		{
			listItems = new ArrayList();
			selectedCharacters = new ArrayList();
			foreach ( ListViewItem lvi in this.characterListView.Items )
			{
				if ( lvi.Selected )
				{
					if ( listItem_character_table[ lvi ] != null )
					{
						listItems.Add( lvi );
						selectedCharacters.Add( listItem_character_table[ lvi ] );
					}
				}
			}
		}



		/// <summary>
		/// Exactly one flag is true from each menu handler. Instances are redirected to their
		/// source holder, so the source's settings are changed. Edge options are ranked sharp over
		/// smooth over normal. Sharp and smooth together act like sharp alone.
		/// </summary>
		private void RenderInSelectedOption2( bool solid, bool solidGray, bool transparent, bool wireMesh, bool sharpEdges, bool normalEdges, bool smoothEdges )
		{
			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );
			if ( tempSelectedCharacters.Count > 0 )
			{
				foreach ( CharacterHolder target in tempSelectedCharacters )
				{
					CharacterHolder ct = (CharacterHolder)target;
					if ( ct.isInstance )
					{
						ct = ((CharacterHolder)target).instanceSourceCharacterHolder;
					}

					// An edge change is applied only when the state actually differs. It sets the
					// bone and skin flags on the holder and each component before UpdateCharacter,
					// so the mesh is rebuilt with the new edges.
					if ( sharpEdges || smoothEdges || normalEdges )
					{
						if ( sharpEdges && smoothEdges )
						{
							if ( !ct.renderInSharpEdges )
							{
								ct.RenderInSoftEdges = false;
								ct.RenderInSharpEdges = true;
								ct.changeFlags.boneTransformed = true;
								ct.changeFlags.skinModified = true;
								foreach ( Component component in ct.components )
								{
									component.changeFlags.skinModified = true;
								}
								modelDesigner.UpdateCharacter( ct );
							}
						}
						else
						{
							if ( sharpEdges )
							{
								if ( !ct.renderInSharpEdges )
								{
									ct.RenderInSoftEdges = false;
									ct.RenderInSharpEdges = true;
									ct.changeFlags.boneTransformed = true;
									ct.changeFlags.skinModified = true;
									foreach ( Component component in ct.components )
									{
										component.changeFlags.skinModified = true;
									}
									modelDesigner.UpdateCharacter( ct );
								}
							}
							else if ( smoothEdges )
							{
								if ( !ct.renderInSoftEdges )
								{
									ct.RenderInSharpEdges = false;
									ct.RenderInSoftEdges = true;
									ct.changeFlags.boneTransformed = true;
									ct.changeFlags.skinModified = true;
									foreach ( Component component in ct.components )
									{
										component.changeFlags.skinModified = true;
									}
									modelDesigner.UpdateCharacter( ct );
								}
							}
							else//normalEdges
							{
								if ( ct.renderInSharpEdges || ct.renderInSoftEdges )
								{
									ct.RenderInSharpEdges = false;
									ct.RenderInSoftEdges = false;
									ct.changeFlags.boneTransformed = true;
									ct.changeFlags.skinModified = true;
									foreach ( Component component in ct.components )
									{
										component.changeFlags.skinModified = true;
									}
									modelDesigner.UpdateCharacter( ct );
								}
							}
						}
					}
					else
					{
						// Draw modes are set on the underlying character, ranked solid gray over
						// transparent over wire mesh. The last branch clears all three flags,
						// which is the plain solid mode.
						LanlaNor.Character originalCharacter = ct.character;
						if ( solidGray )
						{
							originalCharacter.drawInTransparent = false;
							originalCharacter.drawInGray = true;
							originalCharacter.drawInWireFrame = false;
						}
						else if ( transparent )
						{
							originalCharacter.drawInTransparent = true;
							originalCharacter.drawInGray = false;
							originalCharacter.drawInWireFrame = false;
						}
						else if ( wireMesh )
						{
							originalCharacter.drawInTransparent = false;
							originalCharacter.drawInGray = false;
							originalCharacter.drawInWireFrame = true;
						}
						else//solid
						{
							originalCharacter.drawInTransparent = false;
							originalCharacter.drawInGray = false;
							originalCharacter.drawInWireFrame = false;
						}
					}
				}
				// Views repaint once after all selected characters change, and only if at least
				// one was selected.
				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}


		private void renameToolStripMenuItem_Click( object sender, EventArgs e )
		{
			btnRename_Click( null, null );
		}

		/// <summary>
		/// Delete, hide/unhide, freeze/unfreeze and the retopology-reference items all use the same
		/// selected-row gathering and do nothing when no mapped row is selected.
		/// </summary>
		private void deleteToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );
			if ( tempSelectedCharacters.Count > 0 )
			{
				modelDesigner.DeleteCharacters( tempSelectedCharacters );
			}
		}

		private void hideUnhideToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );

			if ( tempSelectedCharacters.Count > 0 )
			{
				modelDesigner.ToggleHideCharacters( tempSelectedCharacters );
				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}

		private void freezeUnfreezeToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );

			if ( tempSelectedCharacters.Count > 0 )
			{
				modelDesigner.ToggleFreezeCharacters( tempSelectedCharacters );
				modelDesigner.graphicWindow.UpdateAllViews();
			}
		}

		/// <summary>
		/// Refused while the designer blocks UI processing. The outputs of DuplicateCharacters are
		/// passed on to OnInfoAddRemoveCharacterHolder under the label "Duplicate object".
		/// selectionChanged is then raised.
		/// </summary>
		private void duplicateToolStripMenuItem1_Click( object sender, EventArgs e )
		{
			if ( modelDesigner.UIProcessBlocked )
			{
				return;
			}

			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );
			if ( tempSelectedCharacters.Count > 0 )
			{
				ArrayList newCharacters;
				ArrayList instancesToAdd;
				ArrayList lockTransferToAdd;
				ArrayList animationChangedIndices;
				ArrayList animationChangedCharacters;
				modelDesigner.DuplicateCharacters( tempSelectedCharacters, null, null, null, out newCharacters, out instancesToAdd, out lockTransferToAdd, out animationChangedIndices, out animationChangedCharacters );
				modelDesigner.OnInfoAddRemoveCharacterHolder( "Duplicate object", newCharacters, null, instancesToAdd, null, lockTransferToAdd, null, animationChangedIndices, null, animationChangedCharacters, null, false, true, false, null );
				modelDesigner.changeFlags.selectionChanged = true;
			}
		}

		private void solidToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( true, false, false, false, false, false, false );
		}

		private void solidGrayToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( false, true, false, false, false, false, false );
		}

		private void transparentToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( false, false, true, false, false, false, false );
		}

		private void wireMeshToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( false, false, false, true, false, false, false );
		}

		private void sharpEdgesToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( false, false, false, false, true, false, false );
		}

		private void normalEdgesToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( false, false, false, false, false, true, false );
		}

		private void smoothEdgesToolStripMenuItem_Click( object sender, EventArgs e )
		{
			RenderInSelectedOption2( false, false, false, false, false, false, true );
		}

		private void addToRetopReferenceListToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );

			if ( tempSelectedCharacters.Count > 0 )
			{
				modelDesigner.sceneExplorerControl.AddRetopoRefernceObjects( tempSelectedCharacters );
			}
		}

		private void removeFromRetopoReferenceListToolStripMenuItem_Click( object sender, EventArgs e )
		{
			ArrayList tempListItems;
			ArrayList tempSelectedCharacters;
			GetSelectedItemsInList( out tempListItems, out tempSelectedCharacters );

			if ( tempSelectedCharacters.Count > 0 )
			{
				modelDesigner.sceneExplorerControl.RemoveRetopoRefernceObjects( tempSelectedCharacters );
			}
		}

		/// <summary>
		/// Columns 4 and 5 (components and curve length) map to no key and are ignored. Example:
		/// with key 0, clicking column 1 sets key 1 and direction true; a second click on column 1
		/// flips direction to false. The rebuild is scheduled through SetContent.
		/// </summary>
		private void characterListView_ColumnClick( object sender, ColumnClickEventArgs e )
		{
			int newSortType = -1;
			switch ( e.Column )
			{
				case 0:
					newSortType = 0;//name
					break;
				case 1:
					newSortType = 1;//face
					break;
				case 2:
					newSortType = 2;//vertex
					break;
				case 3:
					newSortType = 3;//size
					break;
				case 6:
					newSortType = 4;//type
					break;
			}

			if ( newSortType != -1 )
			{
				if ( newSortType == this.ObjectListSortType )
				{
					this.ObjectListSortAccent = !this.ObjectListSortAccent;
				}
				else
				{
					this.ObjectListSortType = newSortType;
					this.ObjectListSortAccent = true;
				}

				SetContent();
			}
		}


	}
}
