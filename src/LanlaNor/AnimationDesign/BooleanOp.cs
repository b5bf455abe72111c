/*
 * Runs mesh boolean operations between two components, either through interactive picking or
 * directly from the current selection. In the interactive path the user chooses component A from
 * the combo box or the viewport, then checks the pick-B box; assigning ComponentB runs the boolean
 * and exits. With chop and the all-components option, it runs against every visible mesh component
 * instead of B. DoBoolean instead takes host and target from the selection, the cursor or the only
 * candidate. Both paths wrap DoAction in a temporary undo key, preserve vertex smooth-group info
 * around it, and set operationActing so mouse-up selection clearing is suppressed meanwhile.
 */
using System;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class BooleanOp:BaseModelingOperation
	{
		/// <summary>
		/// World-space points that RenderTwo draws as small screen-aligned quads; DoAction empties
		/// the list before each boolean.
		/// </summary>
		System.Collections.ArrayList renderingPoints = new System.Collections.ArrayList();
		/// <summary>
		/// ARGB value written into every quad vertex RenderTwo builds.
		/// </summary>
		int vertexColor = System.Drawing.Color.Red.ToArgb();

		public BooleanOp(ModelDesigner modelDesigner):
			base(modelDesigner, 
				 modelDesigner.mainForm.componentModControl.cbxBoolean, 
				 modelDesigner.mainForm.componentModControl.booleanCtrl)
		{
			this.helpKeyString = "Topics\\Modeling\\Component Section\\Mesh Boolean.htm";
			this.gbxSettings = this.modelDesigner.mainForm.componentModControl.booleanCtrl.gbxMain;
			this.allowSelectAtPointOnly = true;
			this.itemTransformOpLocked = true;
			this.constraintObjectSelectionToOneOnAtivated = true;

			// Picking a name in the combo box selects that component in the current character and
			// makes it ComponentA.
			this.cmbxComponentA.SelectedIndexChanged += new EventHandler(cmbxComponentA_SelectedIndexChanged);
		}

		private System.Windows.Forms.ComboBox cmbxComponentA
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.cmbxComponentA;}
		}

		private System.Windows.Forms.CheckBox cbxPickB
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.cbxPickB;}
		}

		private System.Windows.Forms.TextBox txtA
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.txtA;}
		}

		private bool copyB
		{
			get
			{
				// Add, union and intersect always count as copying B, whatever the checkbox says.
				return this.modelDesigner.mainForm.componentModControl.booleanCtrl.cbxCopyB.Checked || this.add || this.union || this.intersect;
			}
		}

		private bool hideB
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.cbxHideB.Checked;}
		}

		private bool add
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbAdd.Checked;}
		}

		private bool union
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbUnion.Checked;}
		}

		private bool intersect
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbIntersect.Checked;}
		}

		private bool subtractAB
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbSubtractAB.Checked;}
		}

		private bool subtractBA
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbSubtractBA.Checked;}
		}

		private bool chop
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbChop.Checked;}
		}

		private bool useAllComponentsForChop
		{
			get
			{
				return this.modelDesigner.mainForm.componentModControl.booleanCtrl.cbxUseAllComponentsForChop.Checked;
			}
		}

		private bool cut
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbCut.Checked;}
		}

		private bool refine
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbRefine.Checked;}
		}

		private bool split
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbSplit.Checked;}
		}

		private bool removeInside
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbRemoveInside.Checked;}
		}

		private bool removeOutside
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.rdbRemoveOutside.Checked;}
		}

		private bool adpaptComponentAMaterial
		{
			get{return this.modelDesigner.mainForm.componentModControl.booleanCtrl.cbxAdaptAMaterial.Checked;}
		}

		private Component componentA;
		public Component ComponentA
		{
			get{return this.componentA;}
			// Assigns the field before touching the combo box. Setting SelectedIndex raises
			// cmbxComponentA_SelectedIndexChanged, which only calls back into this setter when the
			// found component differs from componentA, so this order stops a loop.
			set
			{
				this.componentA = value;

				// Get item index
				if(this.componentA != null)
				{
					int index = -1;
					for(int i = 0; i < this.cmbxComponentA.Items.Count; i ++)
					{
						// Matches by name, so if two items share a name the first one wins.
						if((string)this.cmbxComponentA.Items[i] == this.componentA.Name)
						{
							index = i;
							break;
						}
					}

					if(index != -1)
					{
						if(index != this.cmbxComponentA.SelectedIndex)
						{
							this.cmbxComponentA.SelectedIndex = index;
						}
					}
					else
					{
						// A component whose name is not listed is rejected: the list is emptied
						// and A falls back to null, which the block below turns into a disabled
						// pick-B box.
						this.cmbxComponentA.Items.Clear();

						this.componentA = null;
					}
				}
				else
				{
					this.cmbxComponentA.SelectedIndex = -1;
				}

				// Update text box and check buttons
				if(this.componentA != null)
				{
					this.txtA.Text = this.componentA.Name;
					this.cbxPickB.Enabled = true;
				}
				else
				{
					this.txtA.Text = string.Empty;
					this.cbxPickB.Checked = false;
					// Unchecking and disabling pick-B with no A means B can only be picked after A
					// is set.
					this.cbxPickB.Enabled = false;
				}
			}
		}

		private Component componentB;
		/// <summary>
		/// Setter-only; assigning a value is what runs the interactive boolean.
		/// </summary>
		public Component ComponentB
		{
			set
			{
				if(this.PickingB)
				{
					// Acts only while picking B, with A set, no B yet, and a non-null value other
					// than A; any other assignment, null included, is ignored.
					if(this.componentB == null && this.componentA != null && value != null && value != this.componentA)
					{
						this.componentB = value;
						if(this.componentB != null)
						{
							System.Windows.Forms.Cursor originalCursor = this.modelDesigner.mainForm.Cursor;
							this.modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

							System.Collections.ArrayList allNewCharacterHolders = new System.Collections.ArrayList();
							System.Collections.ArrayList doesBooleanComponents = new System.Collections.ArrayList();
							System.Collections.ArrayList doesBooleanComponentIsFromInstance = new System.Collections.ArrayList();

							// Chop with all components targets every enabled, non-subdivided,
							// non-empty component except A, from each visible mesh character.
							if(this.chop && this.useAllComponentsForChop)
							{
								foreach(CharacterHolder ch in this.modelDesigner.AllModelCharacters)
								{
									if(ch.isMeshObject && !ch.hidden_XXX)
									{
										if(ch.isInstance)
										{
											// Instance characters are deinstanced into temporary
											// holders, collected for disposal at the end.
											// Component i of the copy stands for component i of
											// the instance, so both component lists must share one
											// order.
											CharacterHolder deinstanceCh = ch.Deinstance();
											allNewCharacterHolders.Add(deinstanceCh);

											for(int i = 0; i < ch.components.Count; i ++)
											{
												Component comp = (Component)ch.components[i];
												Component deinstanceComp = (Component)deinstanceCh.components[i];
												if(comp != this.componentA && !comp.Disabled && !comp.Subdivided && comp.totalNumPolys > 0)
												{
													doesBooleanComponents.Add(deinstanceComp);
													doesBooleanComponentIsFromInstance.Add(true);
												}
											}
										}
										else
										{
											foreach(Component comp in ch.components)
											{
												if(comp != this.componentA && !comp.Disabled && !comp.Subdivided && comp.totalNumPolys > 0)
												{
													doesBooleanComponents.Add(comp);
													doesBooleanComponentIsFromInstance.Add(false);
												}
											}
										}
									}
								}
							}
							else
							{
								Component doesBooleanComponent = value;
								// For a single instanced target, the deinstanced copy keeps only
								// the component at the picked index. The other components are
								// cleared, and the profile is recomputed after each clear.
								if(doesBooleanComponent.IsInstance)
								{
									CharacterHolder deinstanceCh = ((CharacterHolder)doesBooleanComponent.characterHolder).Deinstance();
									allNewCharacterHolders.Add(deinstanceCh);

									for(int i = 0; i < ((CharacterHolder)doesBooleanComponent.characterHolder).components.Count; i ++)
									{
										if(((CharacterHolder)doesBooleanComponent.characterHolder).components[i] == value)
										{
											doesBooleanComponent = (Component)deinstanceCh.components[i];
										}
										else
										{
											((Component)deinstanceCh.components[i]).Clear(true);
											deinstanceCh.ComputeProfileData();
										}
									}

									doesBooleanComponents.Add(doesBooleanComponent);
									doesBooleanComponentIsFromInstance.Add(true);
								}
								else
								{
									doesBooleanComponents.Add(doesBooleanComponent);
									doesBooleanComponentIsFromInstance.Add(false);
								}
							}

							// Keep local copy
							Component editHolder = this.componentA;
							// A is kept in editHolder for the loop. Clearing both fields resets
							// picking; the guard above needs componentB to be null before another
							// pick can run.
							this.componentA = null;
							this.componentB = null;
	
							bool copyTargetCharacter = this.copyB;
							bool removeTargetCharacter = this.hideB;							    
							// Without copying, copy and hide are forced as soon as one
							// non-instance target's character is the source of an instance
							// character. The scan stops at that first match.
							if(!this.copyB)
							{
								for(int i = 0; i < doesBooleanComponents.Count; i ++)
								{
									Component doesBooleanComponent = (Component)doesBooleanComponents[i];
									if(!doesBooleanComponent.IsInstance)
									{
										BaseCharacterHolder doesBooleanCh = doesBooleanComponent.characterHolder;
										bool isDoesComponentNeedCopy = false;
										foreach(CharacterHolder instanceCh in this.modelDesigner.instanceCharacters)
										{
											if(instanceCh.instanceSourceCharacterHolder == doesBooleanCh)
											{
												isDoesComponentNeedCopy = true;
												break;
											}
										}

										if(isDoesComponentNeedCopy)
										{
											copyTargetCharacter = true;
											removeTargetCharacter = true;
											break;
										}
									}
								}
							}

							for(int i = 0; i < doesBooleanComponents.Count; i ++)
							{
								Component doesBooleanComponent = (Component)doesBooleanComponents[i];
								bool isFromInstance = (bool)doesBooleanComponentIsFromInstance[i];

								if(i == 0)
								{
									// The temporary boolean key is created only for the first
									// target. A deinstanced target is passed as null and never
									// copied, while each iteration below confirms or recovers that
									// key.
									this.modelDesigner.undoRedoManager.CreateTemperaryBooleanKey(editHolder, isFromInstance ? null : doesBooleanComponent, copyTargetCharacter && !isFromInstance, false, false);
								}
								// Smooth-group info is recorded before the boolean, reapplied
								// after TidyUpSubobjectArrays, then cleared, so vertex normal
								// grouping survives the topology change.
								BaseComponent.RecordVertexSmoothGroupInfoRecord(editHolder);
								BaseComponent.RecordVertexSmoothGroupInfoRecord(doesBooleanComponent);								
								try
								{
									this.operationActing = true;
									// Deinstanced copies always get copy=false; only real targets
									// honour the copy decision made above.
									this.DoAction(editHolder, doesBooleanComponent, copyTargetCharacter && !isFromInstance, removeTargetCharacter, this.add, this.union, this.intersect, this.subtractAB, this.subtractBA, this.chop, this.cut, this.refine, this.split, this.removeInside, this.removeOutside, this.adpaptComponentAMaterial);

									// After the boolean both components are deselected, all their
									// polygons unhidden and their item selections cleared.
									editHolder.selected = false;
									foreach(Polygon poly in editHolder.ar_Polys)
									{
										BasePolygon.SetPolygonHiddenStatus(poly, false);
									}
									editHolder.ClearItemSelection();

									doesBooleanComponent.selected = false;
									foreach(Polygon poly in doesBooleanComponent.ar_Polys)
									{
										BasePolygon.SetPolygonHiddenStatus(poly, false);
									}
									doesBooleanComponent.ClearItemSelection();

									this.modelDesigner.changeFlags.selectionChanged = true;
									this.modelDesigner.mainForm.Cursor = originalCursor;
									this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
								}
								catch(Exception e)
								{
									// Errors appear only in debug mode; the undo manager then
									// restores the state saved in the temporary key.
									if(LanlaNor.AbstractGraphicWindow.DebugingStatic)
									{
										MessageBox.Show(e.ToString());
									}
									this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
								}

								// Face-info removal has its own try block so a failure there still
								// lets tidy-up and smooth-group restore run.
								try
								{
									Util.RemoveFaceInfoData(editHolder);
									Util.RemoveFaceInfoData(doesBooleanComponent);
								}
								catch(Exception e)
								{
									if(LanlaNor.AbstractGraphicWindow.DebugingStatic)
									{
										MessageBox.Show(e.ToString());
									}
								}

								editHolder.TidyUpSubobjectArrays();
								doesBooleanComponent.TidyUpSubobjectArrays();
								this.operationActing = false;

								this.ApplyVertexSmoothGroupInfoRecord(editHolder);
								this.ApplyVertexSmoothGroupInfoRecord(doesBooleanComponent);

								BaseComponent.ClearVertexSmoothGroupInfoRecord(editHolder);
								BaseComponent.ClearVertexSmoothGroupInfoRecord(doesBooleanComponent);

								this.modelDesigner.mainForm.Cursor = originalCursor;
							}

							this.modelDesigner.mainForm.Cursor = originalCursor;

							// Temporary deinstanced holders are disposed only after every target
							// has been processed.
							foreach(CharacterHolder deinstanceCh in allNewCharacterHolders)
							{
								deinstanceCh.Dispose();
							}
						}
						// Reached whenever the guard passes; Exit clears the picks and empties the
						// combo box.
						this.Exit();
					}
				}
			}
		}

		public bool PickingB
		{
			// Pick-B mode is simply the checkbox state.
			get{return this.cbxPickB.Checked;}
			set{this.cbxPickB.Checked = value;}
		}

		public override bool CanPerformMouseUpSelectionClearAction
		{
			get
			{
				// While a boolean runs, the base operation is told not to clear the selection on
				// mouse-up.
				return !this.operationActing;
			}
		}

		private bool operationActing;
				
		/// <summary>
		/// Non-interactive entry. It finds host and target by itself, then runs one boolean under
		/// one temporary undo key, and removes B's character afterwards when removeComponentB is
		/// set.
		/// </summary>
		public void DoBoolean(bool copyBIn, bool hideBIn, bool addIn, bool unionIn, bool intersectIn, bool subtractABIn, bool subtractBAIn, bool chopIn, bool cutIn, bool refineIn, bool splitIn, bool removeInsideIn, bool removeOutsideIn, bool adpaptComponentAMaterialIn, bool removeComponentB)
		{
			bool copyB = copyBIn;
			bool removeTargetCharacter = hideBIn;
			if(!copyB)
			{
				// This check reads the radio buttons themselves, not addIn, unionIn or
				// intersectIn.
				if(this.add || this.union || this.intersect)
					copyB = true;
			}

			// Find both component holders
			Component hostHolder = null;
			Component targetHolder = null;

			System.Collections.ArrayList selectedCharacters = this.modelDesigner.AllSelectedEditableMeshCharacters;
			// Exactly two selected editable mesh characters, each holding one enabled,
			// non-subdivided component, give host and target directly.
			if(selectedCharacters.Count == 2)
			{
				CharacterHolder hostCh = (CharacterHolder)selectedCharacters[0];
				CharacterHolder targetCh = (CharacterHolder)selectedCharacters[1];
				if(hostCh.components.Count == 1 && targetCh.components.Count == 1)
				{
					Component comp1 = (Component)hostCh.components[0];
					Component comp2 = (Component)targetCh.components[0];
					if(!comp1.Disabled && !comp1.Subdivided && !comp2.Disabled && !comp2.Subdivided)
					{
						// Selection times closer than 0.1 are forced apart by adding 0.2 to the
						// second character's time. For example, 5.00 and 5.05 become 5.00 and
						// 5.25, so the first listed character is host. The change to selectedTime
						// persists.
						if(Math.Abs(hostCh.selectedTime - targetCh.selectedTime) < 0.1f)
						{
							targetCh.selectedTime += 0.2f;
						}
						// The character selected earlier becomes the host, the later one the
						// target.
						if(hostCh.selectedTime < targetCh.selectedTime)
						{
							hostHolder = comp1;
							targetHolder = comp2;
						}
						else
						{
							hostHolder = comp2;
							targetHolder = comp1;
						}
					}
					if(hostHolder != null)
					{
						hostCh=(CharacterHolder)hostHolder.characterHolder;
						targetCh=(CharacterHolder)targetHolder.characterHolder;
					}
				}
			}

			// Fallback: a host is taken only when exactly one enabled, non-subdivided component
			// exists across the selected characters.
			if(hostHolder == null && targetHolder == null)
			{
				System.Collections.ArrayList components = new System.Collections.ArrayList();
				foreach(CharacterHolder ch in this.modelDesigner.AllSelectedEditableMeshCharacters)
				{
					foreach(Component component in ch.components)
					{
						if(!component.Disabled && !component.Subdivided)
						{
							components.Add(component);
						}
					}
				}

				if(components.Count == 1)
				{
					hostHolder = (Component)components[0];
				}

				if(hostHolder != null)
				{
					int mouseX = ((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.xCurrent;
					int mouseY = ((AbstractGraphicWindow)this.graphicWindow).selectedPresentTarget.cursorClerk.yCurrent;

					// The cursor position is replaced by the radial-menu shortcut point if there
					// is one, or else by BooleanCursorPt.
					ReferencePoint pt = this.modelDesigner.RadialMenuManagerMenuShortcutActivatedPt;
					if(pt == null)
					{
						pt = this.modelDesigner.BooleanCursorPt;
					}
					if(pt != null)
					{
						mouseX = pt.X;
						mouseY = pt.Y;
					}

					// Hit-testing runs only when the point lies inside the render target. Every
					// character adds the components under the point to excepives, and each one
					// computes its ray intersection for the sort.
					if(new System.Drawing.Rectangle(new System.Drawing.Point(), ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.renderTarget.Size).Contains(mouseX, mouseY))
					{
						System.Collections.ArrayList excepives = new System.Collections.ArrayList();

						foreach(CharacterHolder ch in this.modelDesigner.AllModelCharacters)
						{
							ch.SelectItemAtPoint(new System.Drawing.Point(mouseX, mouseY), excepives, false, true);
						}

						if(excepives.Count > 0)
						{
							foreach(Component comp in excepives)
							{
								comp.FindShortestScrRayIntersectPoint(mouseX, mouseY);
							}

							excepives.Sort(new ComponentSortByRayIntersectPointClass(this.graphicWindow));

							// The last component after sorting with
							// ComponentSortByRayIntersectPointClass becomes the target.
							targetHolder = (Component)excepives[excepives.Count - 1];
						}
					}

					// With nothing under the cursor, a target is chosen only when exactly one
					// candidate exists among hidden-free, unselected, unfrozen mesh characters.
					// The count is checked after each character, so the scan stops once two or
					// more are found.
					if(targetHolder == null)
					{
						System.Collections.ArrayList characters = new System.Collections.ArrayList();
						foreach(CharacterHolder ch in this.modelDesigner.AllModelCharacters)
						{
							if(!ch.hidden_XXX && !ch.Selected && !ch.freezed && ch.isMeshObject)
							{
								foreach(Component comp in ch.components)
								{
									if(!comp.Disabled && !comp.Subdivided && comp != hostHolder)
									{
										characters.Add(comp);
									}
								}
							}

							if(characters.Count > 1)
							{
								break;
							}
						}

						if(characters.Count == 1)
						{
							targetHolder = (Component)characters[0];
						}
					}

					if(targetHolder != null)
					{
						// A target equal to the host, or in the host's character, or disabled or
						// subdivided, is dropped, and nothing is done.
						if(targetHolder == hostHolder || targetHolder.characterHolder == hostHolder.characterHolder || targetHolder.Disabled || targetHolder.Subdivided)
						{
							targetHolder = null;
						}
					}
				}
			}

			// Both components must have polygons before anything runs.
			if(hostHolder != null && targetHolder != null
				&& hostHolder.totalNumPolys > 0 && targetHolder.totalNumPolys > 0)
			{
				CharacterHolder targetCh = (CharacterHolder)targetHolder.characterHolder;
				bool isTargetCharacterNeedCopy = false;
				foreach(CharacterHolder instanceCh in this.modelDesigner.instanceCharacters)
				{
					if(instanceCh.instanceSourceCharacterHolder == targetCh)
					{
						isTargetCharacterNeedCopy = true;
						break;
					}
				}

				// Non-short-circuit & on two bools gives the same result as &&. If the target's
				// character is an instance source, copy and hide are forced and the removal is
				// cancelled.
				if(!copyB & isTargetCharacterNeedCopy)
				{
					copyB = true;
					removeTargetCharacter = true;
					removeComponentB = false;
				}

				// This key always passes copy=false, but does carry the removal flag so undo can
				// restore a removed character.
				this.modelDesigner.undoRedoManager.CreateTemperaryBooleanKey(hostHolder, targetHolder, false, false, removeComponentB);
				BaseComponent.RecordVertexSmoothGroupInfoRecord(hostHolder);
				BaseComponent.RecordVertexSmoothGroupInfoRecord(targetHolder);		
				try
				{
					this.operationActing = true;
					this.DoAction(hostHolder, targetHolder, copyB, removeTargetCharacter, addIn, unionIn, intersectIn, subtractABIn, subtractBAIn, chopIn, cutIn, refineIn, splitIn, removeInsideIn, removeOutsideIn, adpaptComponentAMaterialIn);

					hostHolder.selected = false;
					foreach(Polygon poly in hostHolder.ar_Polys)
					{
						BasePolygon.SetPolygonHiddenStatus(poly, false);
					}
					hostHolder.ClearItemSelection();

					targetHolder.selected = false;
					foreach(Polygon poly in targetHolder.ar_Polys)
					{
						BasePolygon.SetPolygonHiddenStatus(poly, false);
					}
					targetHolder.ClearItemSelection();

					if(removeComponentB && !isTargetCharacterNeedCopy)
					{
						System.Collections.ArrayList rmList = new System.Collections.ArrayList();
						rmList.Add(targetHolder.characterHolder);
						// Removes the target's whole character through the designer, inside the
						// confirmed undo step.
						this.modelDesigner.RemoveObject(rmList, null, null, null);
					}

					this.modelDesigner.changeFlags.selectionChanged = true;
					this.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
				}
				catch(Exception e)
				{
					if(LanlaNor.AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(e.ToString());
					}

					this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
				}

				// Kept separate from the main try so tidy-up and smooth-group restore still happen
				// if face-info removal throws.
				try
				{
					Util.RemoveFaceInfoData(hostHolder);
					Util.RemoveFaceInfoData(targetHolder);
				}
				catch(Exception e)
				{
					if(LanlaNor.AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(e.ToString());
					}
				}

				hostHolder.TidyUpSubobjectArrays();
				targetHolder.TidyUpSubobjectArrays();

				this.ApplyVertexSmoothGroupInfoRecord(hostHolder);
				this.ApplyVertexSmoothGroupInfoRecord(targetHolder);

				BaseComponent.ClearVertexSmoothGroupInfoRecord(hostHolder);
				BaseComponent.ClearVertexSmoothGroupInfoRecord(targetHolder);
				// Here the flag is reset only after smooth groups are reapplied.
				this.operationActing = false;
			}
		}

		/// <summary>
		/// Marks normals as modified before the record is applied with false.
		/// </summary>
		private void ApplyVertexSmoothGroupInfoRecord(BaseComponent component)
		{		
			component.normalsModifiedBeforeOperation = true;
			BaseComponent.ApplyVertexSmoothGroupInfoRecord(component, false);
		}

		public override void Begin()
		{
			// Resets the acting flag, drops any held picks and fills the combo box from the
			// current character.
			this.operationActing = false;
			this.Clear();
			this.BuildList(false);
			
			base.Begin();
		}

		public override void Exit()
		{
			// Clears picks and leaves the combo box empty.
			this.Clear();
			this.BuildList(true);

			base.Exit();
		}

		public override void OnCharacterChanged()
		{
			// Picks are dropped and the list refilled, because the combo box holds names of the
			// current character only.
			this.Clear();
			this.BuildList(false);
			
			base.OnCharacterChanged();
		}

		public override void OnUndoRedo()
		{
			this.Clear();
			this.BuildList(false);

			base.OnUndoRedo();
		}

		public override void OnComponentVisibleChanged()
		{
			// The list is rebuilt unless it holds exactly the current character's usable component
			// names. Names are compared after trimming. For example, combo {A, B} against
			// components {A, C} fails on C and rebuilds, and an empty component list always
			// rebuilds.
			bool needRebuild = true;
			System.Collections.ArrayList components = new System.Collections.ArrayList();
			if(this.modelDesigner.characterCurrent != null)
			{
				foreach(Component comp in this.modelDesigner.characterCurrent.components)
				{
					if(!comp.Disabled && !comp.Subdivided)
					{
						components.Add(comp.Name);
					}
				}
			}

			if(components.Count != 0 && this.cmbxComponentA.Items.Count == components.Count)
			{
				needRebuild = false;
				foreach(string str1 in components)
				{
					bool f = false;
					foreach(string str2 in this.cmbxComponentA.Items)
					{
						if(str2.Trim() == str1.Trim())
						{
							f = true;
							break;
						}
					}

					if(!f)
					{
						needRebuild = true;
						break;
					}
				}
			}

			if(needRebuild)
			{
				this.Clear();
				this.BuildList(false);
			}

			base.OnComponentVisibleChanged ();
		}

		public override bool ClearHoldingData()
		{
			// Returns true only when there was an A to drop, telling the caller something was
			// cleared.
			if(this.componentA != null)
			{
				this.ComponentA = null;
				return true;
			}
			return false;
		}

		private void Clear()
		{
			// An empty picked component is deselected before the picks are dropped.
			if(this.componentA != null && this.componentA.totalNumPolys == 0)
			{
				this.componentA.Selected = false;
			}
			if(this.componentB != null && this.componentB.totalNumPolys == 0)
			{
				this.componentB.Selected = false;
			}

			// ComponentA = null resets the combo box and disables pick-B. ComponentB = null is
			// ignored by its guard, so both fields are also nulled directly.
			this.ComponentA = null;
			this.ComponentB = null;
			this.componentA = null;
			this.componentB = null;
		}

		private void cmbxComponentA_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.cmbxComponentA.SelectedIndex > -1)
			{
				string name = (string)this.cmbxComponentA.Items[this.cmbxComponentA.SelectedIndex];

				if(this.modelDesigner.characterCurrent != null)
				{
					// An undo key is made only when the combo box has focus, so changes driven by
					// the ComponentA setter add no undo step.
					if(this.cmbxComponentA.ContainsFocus)
					{
						this.modelDesigner.undoRedoManager.CreateComponentSelectionKey();
					}
						

					Component comp = null;
					foreach(Component component in this.modelDesigner.characterCurrent.components)
					{
						if(component.Name == name)
						{
							comp = component;
							break;
						}
					}

					// A listed name with no matching component empties the combo box.
					if(comp == null)
					{
						this.BuildList(true);
					}

					if(comp != null)
					{
						// The chosen component becomes the only selected component of the current
						// character.
						foreach(Component compTemp in this.modelDesigner.characterCurrent.components)
						{
							compTemp.Selected = false;
						}
						comp.Selected = true;
					}
					// Compared first so that calling the setter does not re-enter this handler
					// through SelectedIndex.
					if(comp != this.componentA)
					{
						this.ComponentA = comp;
					}
				}
			}
		}

		/// <summary>
		/// With clearList true the combo box is only emptied. Otherwise it gets the sorted names of
		/// the current character's enabled, non-subdivided components.
		/// </summary>
		private void BuildList(bool clearList)
		{
			this.cmbxComponentA.Items.Clear();
			this.cmbxComponentA.Text = string.Empty;

			if(!clearList)
			{
				if(this.modelDesigner.characterCurrent != null)
				{
					System.Collections.ArrayList names = new System.Collections.ArrayList();
					foreach(Component component in this.modelDesigner.characterCurrent.components)
					{
						if(!component.Disabled && !component.Subdivided)
						{
							names.Add(component.Name);
						}
					}

					if(names.Count > 1)
					{
						names.Sort();
					}

					foreach(string name in names)
					{
						this.cmbxComponentA.Items.Add(name);
					}
				}
			}
		}

		public override void OnSelectionCleared()
		{
			this.Clear();
			base.OnSelectionCleared();
		}

		/// <summary>
		/// Does nothing when A is null or equals B. Except for add, both components must have
		/// polygons.
		/// </summary>
		public void DoAction(Component booleanComponentA, Component booleanComponent, bool copyBIn, bool hideBIn, bool addIn, bool unionIn, bool intersectIn, bool subtractABIn, bool subtractBAIn, bool chopIn, bool cutIn, bool refineIn, bool splitIn, bool removeInsideIn, bool removeOutsideIn, bool adpaptComponentAMaterialIn)
		{
			if(booleanComponentA != booleanComponent && booleanComponentA != null)
			{
				if(addIn || (booleanComponentA.totalNumPolys > 0 && booleanComponent != null && booleanComponent.totalNumPolys > 0))
				{
					// Do boolean
					this.renderingPoints.Clear();
					Component hostComponent = booleanComponentA;
					Component targetComp = booleanComponent;

					// The mesh boolean itself, with the designer's full-connection-lines setting
					// passed along.
					LanlaNor.AnimationDesign.Util.DoMeshBoolean(hostComponent, targetComp, this.modelDesigner.BooleanFullConnectionLines, copyBIn, addIn, unionIn, intersectIn, subtractABIn, subtractBAIn, chopIn, cutIn, refineIn, splitIn, removeInsideIn, removeOutsideIn, adpaptComponentAMaterialIn);

					// Update meshes and model profiles
					hostComponent.UpdateMesh();
					((CharacterHolder)hostComponent.characterHolder).ComputeProfileData();
					// Both meshes and both characters' profiles are refreshed because the boolean
					// may have changed either one.
					targetComp.UpdateMesh();
					((CharacterHolder)targetComp.characterHolder).ComputeProfileData();

					// Remove face info data
					Util.RemoveFaceInfoData(hostComponent);
					Util.RemoveFaceInfoData(targetComp);

					// Selection is synced back from the component unless the host's character is a
					// boolean object.
					if(hostComponent.characterHolder == null || !((CharacterHolder)hostComponent.characterHolder).isBooleanObj)
					{
						hostComponent.SynclonizeSelectionByComponent();
					}
					// Hiding applies to B's whole character.
					if(hideBIn)
					{
						((CharacterHolder)booleanComponent.characterHolder).hidden_XXX = true;
					}
				}
			}
		}

		/// <summary>
		/// Draws each rendering point as a 4 by 4 pixel red quad, made of two triangles and six
		/// pre-transformed vertices.
		/// </summary>
		public override void RenderTwo()
		{
			if(this.renderingPoints.Count > 0)
			{
				float thickness = 2f;
				LanlaNor.CustomVertex.TransformedColored[] quadVertices = new LanlaNor.CustomVertex.TransformedColored[this.renderingPoints.Count * 6];

				// View times projection only, so the points must already be in world space.
				Matrix matWorldViewProj = ((AbstractGraphicWindow)this.graphicWindow).matView * ((AbstractGraphicWindow)this.graphicWindow).matProj;
				float halfViewPortWidth = (float)((AbstractGraphicWindow)this.graphicWindow).device.Viewport.Width / 2;
				float halfViewPortHeight = (float)((AbstractGraphicWindow)this.graphicWindow).device.Viewport.Height / 2;

				Vector2 halfQuadSize = new Vector2(thickness, thickness);
				for(int i = 0; i < this.renderingPoints.Count; i ++)
				{
					Vector3 worldPt = (Vector3)this.renderingPoints[i];
					Vector3 scrPt = Vector3.TransformCoordinate(worldPt, matWorldViewProj);
					// NDC is mapped to pixels with Y flipped. For example, with an 800-wide
					// viewport, NDC x 0.5 gives 1.5 × 400 = 600.
					scrPt.X = (scrPt.X + 1) * halfViewPortWidth;
					scrPt.Y = (-scrPt.Y + 1) * halfViewPortHeight;

					Vector2 screenPt = new Vector2(scrPt.X, scrPt.Y);
					float scrPtDepth = scrPt.Z;
				    
					// thickness is a half-size, so each quad spans 2 pixels on every side of the
					// projected point and keeps its depth.
					Vector2 leftTurn = screenPt + new Vector2(-halfQuadSize.X, halfQuadSize.Y);
					Vector2 leftBottom = screenPt - halfQuadSize;
					Vector2 rightTurn = screenPt + halfQuadSize;
					Vector2 rightBottom = screenPt + new Vector2(halfQuadSize.X, -halfQuadSize.Y);

					quadVertices[i * 6] = new LanlaNor.CustomVertex.TransformedColored(new Vector4(leftTurn.X, leftTurn.Y, scrPtDepth, 1), this.vertexColor);
					quadVertices[i * 6 + 1] = new LanlaNor.CustomVertex.TransformedColored(new Vector4(leftBottom.X, leftBottom.Y, scrPtDepth, 1), this.vertexColor);
					quadVertices[i * 6 + 2] = new LanlaNor.CustomVertex.TransformedColored(new Vector4(rightTurn.X, rightTurn.Y, scrPtDepth, 1), this.vertexColor);
					quadVertices[i * 6 + 3] = new LanlaNor.CustomVertex.TransformedColored(new Vector4(leftBottom.X, leftBottom.Y, scrPtDepth, 1), this.vertexColor);
					quadVertices[i * 6 + 4] = new LanlaNor.CustomVertex.TransformedColored(new Vector4(rightBottom.X, rightBottom.Y, scrPtDepth, 1), this.vertexColor);
					quadVertices[i * 6 + 5] = new LanlaNor.CustomVertex.TransformedColored(new Vector4(rightTurn.X, rightTurn.Y, scrPtDepth, 1), this.vertexColor);
				}

				((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device.VertexFormat = LanlaNor.CustomVertex.TransformedColored.Format;
				((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device.SetTexture(0, null);
				((AbstractGraphicWindow)this.modelDesigner.graphicWindow).device.DrawUserPrimitives(SlimDX.Direct3D9.PrimitiveType.TriangleList, quadVertices.Length / 3, quadVertices);
			}
		}
	}
}
