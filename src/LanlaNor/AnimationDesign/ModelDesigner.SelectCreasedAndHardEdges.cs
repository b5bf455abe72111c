/*
 * Edge-selection commands for the model designer. Each one collects candidate edges from every
 * enabled component (in most of them, a subdivided component is redirected to its base mesh) and
 * replaces or merges them into the edge selection. The change is recorded as a temporary undo key,
 * which is confirmed only if some component changed and dropped otherwise. Candidates come from
 * the angle between adjacent face normals, from subdivision crease weight or group, from hard-edge
 * state, or from the two faces of an edge winding the same way. The per-edge generalFlag is used
 * as scratch storage throughout. The last method turns the edge selection into UV seam marks,
 * rebuilds smoothing groups around the affected vertices, and rolls back through the undo manager
 * if anything throws.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign {
	public partial class ModelDesigner : IVertexSelector {

		#region ---------------[设计器中建模操作的功能集合]--------------------

		
		/// <summary>
		/// Selects edges whose two faces bend by more than creaseAngle degrees, on the current
		/// character only. include takes precedence over exclude; with neither set, the result
		/// replaces the selection. Unlike the parameterless commands, it calls
		/// OnEdgeOperationPerformed before doing anything, and it neither changes the cursor nor
		/// records a shortcut.
		/// </summary>
		private void SelectCreasedEdges(float creaseAngle, bool replace, bool include, bool exclude) {
			SelectionOperator so = SelectionOperator.replace;
			if(include) {
				so = SelectionOperator.include;
			} else if(exclude) {
				so = SelectionOperator.exclude;
			}
			if(UIProcessBlocked) {
				return;
			}
			this.OnEdgeOperationPerformed();
			// Nothing happens unless a current character exists, is not hidden_XXX and is a mesh
			// object.
			if(characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject) {
				bool selectionChanged = false;
				// Opens a pending undo key before any selection is touched. Every path below ends
				// by confirming or unconfirming it, so keep that pair balanced when adding exits.
				undoRedoManager.CreateTemperaryEdgeSelectionKey();
				foreach(Component component in characterCurrent.components) {
					if(!component.Disabled) {
						Component editableMesh = component;
						// Selection is edited on the base mesh of a subdivided component, not on
						// the subdivided result.
						if(editableMesh.Subdivided) {
							editableMesh = editableMesh.baseMeshComponent;
						}
						bool eligibleForSelectionChanging = false;
						bool someVertexWeighted = false;
						// Whether any vertex in ar_Vertexs or ar_ISOVertexs has a nonzero weight
						// decides which change test is used further down.
						foreach(Vertex vertex in editableMesh.ar_Vertexs) {
							if(vertex.weight != 0) {
								someVertexWeighted = true;
								break;
							}
						}
						if(!someVertexWeighted) {
							foreach(Vertex vertex in editableMesh.ar_ISOVertexs) {
								if(vertex.weight != 0) {
									someVertexWeighted = true;
									break;
								}
							}
						}

						ArrayList aEdgesFitInThredshold = new ArrayList();
						// Dot of the two face normals is compared with cos(creaseAngle), so an
						// edge qualifies when the faces bend more than creaseAngle away from
						// flat. Example: creaseAngle 30 gives cos(30°) ≈ 0.866; faces meeting at
						// a 90° dihedral angle give dot 0, which is below 0.866, so the edge is
						// selected.
						float thredsholdCos = (float)Math.Cos(Geometry.DegreeToRadian(creaseAngle));
						foreach(Edge edge in editableMesh.ar_Edges) {
							// Hidden edges and edges with only one adjacent polygon are never
							// candidates.
							if(!edge.IsHidden() && edge.GetPolyA() != null && edge.GetPolyB() != null) {
								// Both average normals are normalized so that their dot product
								// equals the cosine of the angle between them.
								Vector3 normA = My3DUtil.NormalizeVector3(edge.GetPolyA().GetAverageNormal());
								Vector3 normB = My3DUtil.NormalizeVector3(edge.GetPolyB().GetAverageNormal());
								if(Vector3.Dot(normA, normB) < thredsholdCos) {
									aEdgesFitInThredshold.Add(edge);
								}
							}
						}

						// A weighted component changes only when the candidate set differs from
						// its current selection, and it also changes when there are no candidates,
						// which merges an empty list. An unweighted component changes whenever it
						// has at least one candidate. Example: with no creased edges, an
						// unweighted mesh keeps its selection, while a weighted one goes through
						// MergeEdgeSelection with an empty list.
						if(someVertexWeighted) {
							if(aEdgesFitInThredshold.Count > 0) {
								// generalFlag is cleared on every edge before the candidates are
								// marked, so no flag left by an earlier command leaks into the
								// comparison.
								foreach(Edge edge in editableMesh.ar_Edges) {
									edge.generalFlag = false;
								}
								foreach(Edge edge in aEdgesFitInThredshold) {
									edge.generalFlag = true;
								}

								// An edge whose flag and selected state disagree means the
								// selection would change. Example: with candidates e1 and e2, and
								// e1, e2 and e5 selected, the loop stops at e5.
								foreach(Edge edge in editableMesh.ar_Edges) {
									if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
										eligibleForSelectionChanging = true;
										break;
									}
								}
							} else {
								eligibleForSelectionChanging = true;
							}
						} else if(aEdgesFitInThredshold.Count > 0) {
							eligibleForSelectionChanging = true;
						}
						if(eligibleForSelectionChanging) {
							selectionChanged = true;
							// After the chosen operator is applied, SynclonizeSelectionByEdges is
							// called; no other command here calls it. The component's own selected
							// flag is then cleared.
							editableMesh.MergeEdgeSelection(aEdgesFitInThredshold, so);
							editableMesh.SynclonizeSelectionByEdges();
							editableMesh.selected = false;
						}
					}
				}
				// selectionChanged is true only when at least one component passed the change
				// test, and only then is the key kept.
				if(selectionChanged) {
					undoRedoManager.ConfirmTemperaryKey();
				} else {
					undoRedoManager.UnconfirmTemperaryKey();
				}
				graphicWindow.UpdateAllViews();
			}
		}
		/// <summary>
		/// Notifies of the edge operation and shows a CreaseAngleDialogDerived modally through the
		/// graphic window, passing this designer as its first argument. No selection is changed
		/// here.
		/// </summary>
		private void SelectCreasedEdges() {
			if(UIProcessBlocked) {
				return;
			}
			this.OnEdgeOperationPerformed();
			CreaseAngleDialogDerived caDialog = new CreaseAngleDialogDerived(this, this.graphicWindow, null);
			this.graphicWindow.ShowDialog(caDialog);
		}
		/// <summary>
		/// Selects every visible edge with a nonzero subdivision crease weight, across all selected
		/// editable mesh characters. Components are used as they are, without redirecting
		/// subdivided ones to a base mesh.
		/// </summary>
		private void SelectSubdCreaseEdges() {
			if(UIProcessBlocked) {
				return;
			}
			if(characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject) {
				Cursor oldCursor = mainForm.Cursor;
				mainForm.Cursor = Cursors.WaitCursor;
				bool selectionChanged = false;
				undoRedoManager.CreateTemperaryEdgeSelectionKey();
				// If some component already has a visible, selected edge with a nonzero crease
				// weight, only those components are processed; otherwise every enabled component
				// is. Example: with components A and B and one selected crease edge in A, A's
				// crease edges are reselected and B is left alone.
				ArrayList aEligitedComponents = new ArrayList();
				foreach(object o in AllSelectedEditableMeshCharacters) {
					CharacterHolder chi = (CharacterHolder)o;
					foreach(Component component in chi.components) {
						if(!component.Disabled) {
							foreach(Edge edge in component.ar_Edges) {
								// The crease weight is looked up by edge.edgeIndexInArray, so
								// ar_EdgeSubdCreaseValues must stay in step with the edge array.
								// The break adds each component at most once.
								if(!edge.IsHidden() && edge.selected && component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0) {
									aEligitedComponents.Add(component);
									break;
								}
							}
						}
					}
				}

				if(aEligitedComponents.Count > 0) {
					foreach(Component eligitedComponent in aEligitedComponents) {
						bool eligibleForSelectionChanging = false;
						bool someVertexWeighted = false;
						foreach(Vertex vertex in eligitedComponent.ar_Vertexs) {
							if(vertex.weight != 0) {
								someVertexWeighted = true;
								break;
							}
						}
						if(!someVertexWeighted) {
							foreach(Vertex vertex in eligitedComponent.ar_ISOVertexs) {
								if(vertex.weight != 0) {
									someVertexWeighted = true;
									break;
								}
							}
						}

						ArrayList aSubdCreaseEdges = new ArrayList();
						foreach(Edge edge in eligitedComponent.ar_Edges) {
							if(!edge.IsHidden() && eligitedComponent.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0) {
								aSubdCreaseEdges.Add(edge);
							}
						}

						if(someVertexWeighted) {
							if(aSubdCreaseEdges.Count > 0) {
								foreach(Edge edge in eligitedComponent.ar_Edges) {
									edge.generalFlag = false;
								}
								foreach(Edge edge in aSubdCreaseEdges) {
									edge.generalFlag = true;
								}

								foreach(Edge edge in eligitedComponent.ar_Edges) {
									if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
										eligibleForSelectionChanging = true;
										break;
									}
								}
							} else {
								eligibleForSelectionChanging = true;
							}
						} else if(aSubdCreaseEdges.Count > 0) {
							eligibleForSelectionChanging = true;
						}
						if(eligibleForSelectionChanging) {
							selectionChanged = true;
							// ClearItemSelection runs before the replace merge, and the
							// component's own selected flag is cleared afterwards.
							eligitedComponent.ClearItemSelection();
							eligitedComponent.MergeEdgeSelection(aSubdCreaseEdges, SelectionOperator.replace);
							eligitedComponent.selected = false;
						}
					}
				} else {
					// Fallback when no component had a selected crease edge: the same weighting
					// rule is applied to every enabled component of each selected character.
					foreach(object o in AllSelectedEditableMeshCharacters) {
						CharacterHolder chi = (CharacterHolder)o;
						foreach(Component component in chi.components) {
							if(!component.Disabled) {
								bool eligibleForSelectionChanging = false;
								bool someVertexWeighted = false;
								foreach(Vertex vertex in component.ar_Vertexs) {
									if(vertex.weight != 0) {
										someVertexWeighted = true;
										break;
									}
								}
								if(!someVertexWeighted) {
									foreach(Vertex vertex in component.ar_ISOVertexs) {
										if(vertex.weight != 0) {
											someVertexWeighted = true;
											break;
										}
									}
								}

								ArrayList aSubdCreaseEdges = new ArrayList();
								foreach(Edge edge in component.ar_Edges) {
									if(!edge.IsHidden() && component.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight != 0) {
										aSubdCreaseEdges.Add(edge);
									}
								}

								if(someVertexWeighted) {
									if(aSubdCreaseEdges.Count > 0) {
										foreach(Edge edge in component.ar_Edges) {
											edge.generalFlag = false;
										}
										foreach(Edge edge in aSubdCreaseEdges) {
											edge.generalFlag = true;
										}
										foreach(Edge edge in component.ar_Edges) {
											if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
												eligibleForSelectionChanging = true;
												break;
											}
										}
									} else {
										eligibleForSelectionChanging = true;
									}
								} else if(aSubdCreaseEdges.Count > 0) {
									eligibleForSelectionChanging = true;
								}
								if(eligibleForSelectionChanging) {
									selectionChanged = true;
									component.ClearItemSelection();
									component.MergeEdgeSelection(aSubdCreaseEdges, SelectionOperator.replace);
									component.selected = false;
								}
							}
						}
					}
				}
				if(selectionChanged) {
					undoRedoManager.ConfirmTemperaryKey();
					// Unlike SelectCreasedEdges, the edge-operation notification is sent only
					// after a confirmed change.
					OnEdgeOperationPerformed();
				} else {
					undoRedoManager.UnconfirmTemperaryKey();
				}
				mainForm.Cursor = oldCursor;
				graphicWindow.UpdateAllViews();
			}
			// The shortcut is recorded even when the current character check fails, as long as the
			// UI was not blocked.
			graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", "Select Subd Crease Edges");
		}
		/// <summary>
		/// Selects the edges of one subdivision crease group in chIn. The group is found by
		/// reference in chIn.edgeSubdCreaseGroups. If it is absent, nothing is selected and no undo
		/// key is created, but OnEdgeOperationPerformed still runs at the end.
		/// </summary>
		public void SelectCreaseGroupEdges(CharacterHolder chIn, BaseCharacterHolder.EdgeSubdCreaseGroup edgeSubdCreaseGroup) {
			if(UIProcessBlocked) {
				return;
			}
			if(characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject) {
				int groupIndex = -1;
				for(int i = 0; i < chIn.edgeSubdCreaseGroups.Count; i++) {
					if(chIn.edgeSubdCreaseGroups[i] == edgeSubdCreaseGroup) {
						groupIndex = i;
						break;
					}
				}
				if(groupIndex != -1) {
					Cursor oldCursor = mainForm.Cursor;
					mainForm.Cursor = Cursors.WaitCursor;
					bool selectionChanged = false;
					undoRedoManager.CreateTemperaryEdgeSelectionKey();
					foreach(CharacterHolder c in AllSelectedEditableMeshCharacters) {
						// chIn is processed only when it is among the selected editable mesh
						// characters; otherwise the undo key is unconfirmed as unchanged.
						if(c == chIn) {
							foreach(Component component in c.components) {
								if(!component.Disabled) {
									Component editableMesh = component;
									if(editableMesh.Subdivided) {
										editableMesh = editableMesh.baseMeshComponent;
									}
									bool eligibleForSelectionChanging = false;
									bool someVertexWeighted = false;
									foreach(Vertex vertex in editableMesh.ar_Vertexs) {
										if(vertex.weight != 0) {
											someVertexWeighted = true;
											break;
										}
									}
									if(!someVertexWeighted) {
										foreach(Vertex vertex in editableMesh.ar_ISOVertexs) {
											if(vertex.weight != 0) {
												someVertexWeighted = true;
												break;
											}
										}
									}

									ArrayList aSubdCreaseEdges = new ArrayList();
									for(int i = 0; i < editableMesh.ar_Edges.Length; i++) {
										// creaseGroup is one-based relative to the group list, so
										// the group at index 0 matches creaseGroup 1. Edge i and
										// crease value i are read from parallel arrays by the same
										// index.
										if(editableMesh.ar_EdgeSubdCreaseValues[i].creaseGroup == (groupIndex + 1) && !editableMesh.ar_Edges[i].IsHidden()) {
											aSubdCreaseEdges.Add(editableMesh.ar_Edges[i]);
										}
									}

									if(someVertexWeighted) {
										if(aSubdCreaseEdges.Count > 0) {
											foreach(Edge edge in editableMesh.ar_Edges) {
												edge.generalFlag = false;
											}
											foreach(Edge edge in aSubdCreaseEdges) {
												edge.generalFlag = true;
											}

											foreach(Edge edge in editableMesh.ar_Edges) {
												if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
													eligibleForSelectionChanging = true;
													break;
												}
											}
										} else {
											eligibleForSelectionChanging = true;
										}
									} else if(aSubdCreaseEdges.Count > 0) {
										eligibleForSelectionChanging = true;
									}
									if(eligibleForSelectionChanging) {
										selectionChanged = true;
										editableMesh.MergeEdgeSelection(aSubdCreaseEdges, SelectionOperator.replace);
										editableMesh.selected = false;
									}
								}
							}
						}
					}
					if(selectionChanged) {
						undoRedoManager.ConfirmTemperaryKey();
					} else {
						undoRedoManager.UnconfirmTemperaryKey();
					}
					
					mainForm.Cursor = oldCursor;
					graphicWindow.UpdateAllViews();
				}
			}
			OnEdgeOperationPerformed();
		}
		/// <summary>
		/// Selects visible edges for which IsHardEdge is true, replacing the selection in every
		/// enabled component of the selected characters, using the same weighting rule as
		/// SelectCreasedEdges.
		/// </summary>
		private void SelectHardEdges() {
			if(UIProcessBlocked) {
				return;
			}
			if(characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject) {
				Cursor oldCursor = mainForm.Cursor;
				mainForm.Cursor = Cursors.WaitCursor;
				bool selectionChanged = false;
				undoRedoManager.CreateTemperaryEdgeSelectionKey();
				foreach(object o in AllSelectedEditableMeshCharacters) {
					CharacterHolder chi = (CharacterHolder)o;
					foreach(Component component in chi.components) {
						if(!component.Disabled) {
							Component editableMesh = component;
							if(editableMesh.Subdivided) {
								editableMesh = editableMesh.baseMeshComponent;
							}
							bool eligibleForSelectionChanging = false;
							bool someVertexWeighted = false;
							foreach(Vertex vertex in editableMesh.ar_Vertexs) {
								if(vertex.weight != 0) {
									someVertexWeighted = true;
									break;
								}
							}
							if(!someVertexWeighted) {
								foreach(Vertex vertex in editableMesh.ar_ISOVertexs) {
									if(vertex.weight != 0) {
										someVertexWeighted = true;
										break;
									}
								}
							}

							ArrayList aEdgesHard = new ArrayList();
							foreach(Edge edge in editableMesh.ar_Edges) {
								if(!edge.IsHidden() && edge.IsHardEdge()) {
									aEdgesHard.Add(edge);
								}
							}

							if(someVertexWeighted) {
								if(aEdgesHard.Count > 0) {
									foreach(Edge edge in editableMesh.ar_Edges) {
										edge.generalFlag = false;
									}
									foreach(Edge edge in aEdgesHard) {
										edge.generalFlag = true;
									}

									foreach(Edge edge in editableMesh.ar_Edges) {
										if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
											eligibleForSelectionChanging = true;
											break;
										}
									}
								} else {
									eligibleForSelectionChanging = true;
								}
							} else if(aEdgesHard.Count > 0) {
								eligibleForSelectionChanging = true;
							}
							if(eligibleForSelectionChanging) {
								selectionChanged = true;
								editableMesh.MergeEdgeSelection(aEdgesHard, SelectionOperator.replace);
								editableMesh.selected = false;
							}
						}
					}
				}
				if(selectionChanged) {
					undoRedoManager.ConfirmTemperaryKey();
					OnEdgeOperationPerformed();
				} else {
					undoRedoManager.UnconfirmTemperaryKey();
				}
				mainForm.Cursor = oldCursor;
				graphicWindow.UpdateAllViews();
			}
			graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", "Select Hard Edges");
		}
		/// <summary>
		/// Same as SelectHardEdges, except that an edge qualifies only when its subdivision crease
		/// weight is also exactly zero.
		/// </summary>
		private void SelectUncreasedHardEdges() {
			if(UIProcessBlocked) {
				return;
			}
			if(characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject) {
				Cursor oldCursor = mainForm.Cursor;
				mainForm.Cursor = Cursors.WaitCursor;
				bool selectionChanged = false;
				undoRedoManager.CreateTemperaryEdgeSelectionKey();
				foreach(object o in AllSelectedEditableMeshCharacters) {
					CharacterHolder chi = (CharacterHolder)o;
					foreach(Component component in chi.components) {
						if(!component.Disabled) {
							Component editableMesh = component;
							if(editableMesh.Subdivided) {
								editableMesh = editableMesh.baseMeshComponent;
							}
							bool eligibleForSelectionChanging = false;
							bool someVertexWeighted = false;
							foreach(Vertex vertex in editableMesh.ar_Vertexs) {
								if(vertex.weight != 0) {
									someVertexWeighted = true;
									break;
								}
							}
							if(!someVertexWeighted) {
								foreach(Vertex vertex in editableMesh.ar_ISOVertexs) {
									if(vertex.weight != 0) {
										someVertexWeighted = true;
										break;
									}
								}
							}

							ArrayList aEdgesHard = new ArrayList();
							foreach(Edge edge in editableMesh.ar_Edges) {
								if(!edge.IsHidden() && editableMesh.ar_EdgeSubdCreaseValues[edge.edgeIndexInArray].creaseWeight == 0 && edge.IsHardEdge()) {
									aEdgesHard.Add(edge);
								}
							}

							if(someVertexWeighted) {
								if(aEdgesHard.Count > 0) {
									foreach(Edge edge in editableMesh.ar_Edges) {
										edge.generalFlag = false;
									}
									foreach(Edge edge in aEdgesHard) {
										edge.generalFlag = true;
									}

									foreach(Edge edge in editableMesh.ar_Edges) {
										if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
											eligibleForSelectionChanging = true;
											break;
										}
									}
								} else {
									eligibleForSelectionChanging = true;
								}
							} else if(aEdgesHard.Count > 0) {
								eligibleForSelectionChanging = true;
							}
							if(eligibleForSelectionChanging) {
								selectionChanged = true;
								editableMesh.MergeEdgeSelection(aEdgesHard, SelectionOperator.replace);
								editableMesh.selected = false;
							}
						}
					}
				}
				if(selectionChanged) {
					undoRedoManager.ConfirmTemperaryKey();
					OnEdgeOperationPerformed();
				} else {
					undoRedoManager.UnconfirmTemperaryKey();
				}
				mainForm.Cursor = oldCursor;
				graphicWindow.UpdateAllViews();
			}
			graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", "Select Uncreased Hard Edges");
		}
		/// <summary>
		/// Selects edges whose two polygons disagree in winding. With consistent orientation, a
		/// shared edge runs from vertA to vertB in one polygon and from vertB to vertA in the
		/// other.
		/// </summary>
		private void SelectFlipEdges() {
			if(UIProcessBlocked) {
				return;
			}
			if(characterCurrent != null && !characterCurrent.hidden_XXX && characterCurrent.isMeshObject) {
				Cursor oldCursor = mainForm.Cursor;
				mainForm.Cursor = Cursors.WaitCursor;
				bool selectionChanged = false;
				undoRedoManager.CreateTemperaryEdgeSelectionKey();
				foreach(object o in AllSelectedEditableMeshCharacters) {
					CharacterHolder chi = (CharacterHolder)o;
					foreach(Component component in chi.components) {
						if(!component.Disabled) {
							Component editableMesh = component;
							if(editableMesh.Subdivided) {
								editableMesh = editableMesh.baseMeshComponent;
							}
							bool eligibleForSelectionChanging = false;
							bool someVertexWeighted = false;
							foreach(Vertex vertex in editableMesh.ar_Vertexs) {
								if(vertex.weight != 0) {
									someVertexWeighted = true;
									break;
								}
							}
							if(!someVertexWeighted) {
								foreach(Vertex vertex in editableMesh.ar_ISOVertexs) {
									if(vertex.weight != 0) {
										someVertexWeighted = true;
										break;
									}
								}
							}

							ArrayList aEdgesFlip = new ArrayList();
							foreach(Edge edge in editableMesh.ar_Edges) {
								if(!edge.IsHidden()) {
									BaseVertex vertA = edge.GetVertA();
									BaseVertex vertB = edge.GetVertB();
									BasePolygon polyA = edge.GetPolyA();
									BasePolygon polyB = edge.GetPolyB();
									if(polyA != null && polyB != null) {
										BaseVertex[] vertsPolyA = polyA.GetVertexArray();
										BaseVertex[] vertsPolyB = polyB.GetVertexArray();
										// Stays false when the polygon walks vertA then vertB, and
										// also when that pair is not found as neighbours at all.
										bool AUseStraightOrder = false;
										for(int i = 0; i < vertsPolyA.Length; i++) {
											BaseVertex curVert = vertsPolyA[i];
											// The modulo wraps the last vertex round to the first,
											// so the closing side of the polygon is tested too.
											BaseVertex nextVert = vertsPolyA[(i + 1) % vertsPolyA.Length];
											if(curVert == vertA && nextVert == vertB) {
												break;
											} else if(curVert == vertB && nextVert == vertA) {
												AUseStraightOrder = true;
												break;
											}
										}
										bool BUseStraightOrder = false;
										for(int i = 0; i < vertsPolyB.Length; i++) {
											BaseVertex curVert = vertsPolyB[i];
											BaseVertex nextVert = vertsPolyB[(i + 1) % vertsPolyB.Length];
											if(curVert == vertA && nextVert == vertB) {
												break;
											} else if(curVert == vertB && nextVert == vertA) {
												BUseStraightOrder = true;
												break;
											}
										}
										// Equal flags mean both polygons walk the edge the same
										// way. Example: for vertA v0 and vertB v1, polyA
										// (v0,v1,v2) and polyB (v1,v0,v3) give false and true, so
										// the edge is not selected; polyB (v0,v1,v3) gives false
										// and false, so it is.
										if(AUseStraightOrder == BUseStraightOrder) {
											aEdgesFlip.Add(edge);
										}
									}
								}
							}

							if(someVertexWeighted) {
								if(aEdgesFlip.Count > 0) {
									foreach(Edge edge in editableMesh.ar_Edges) {
										edge.generalFlag = false;
									}
									foreach(Edge edge in aEdgesFlip) {
										edge.generalFlag = true;
									}

									foreach(Edge edge in editableMesh.ar_Edges) {
										if((edge.generalFlag && !edge.selected) || (!edge.generalFlag && edge.selected)) {
											eligibleForSelectionChanging = true;
											break;
										}
									}
								} else {
									eligibleForSelectionChanging = true;
								}
							} else if(aEdgesFlip.Count > 0) {
								eligibleForSelectionChanging = true;
							}
							if(eligibleForSelectionChanging) {
								selectionChanged = true;
								editableMesh.MergeEdgeSelection(aEdgesFlip, SelectionOperator.replace);
								editableMesh.selected = false;
							}
						}
					}
				}
				if(selectionChanged) {
					undoRedoManager.ConfirmTemperaryKey();
					OnEdgeOperationPerformed();
				} else {
					undoRedoManager.UnconfirmTemperaryKey();
				}
				mainForm.Cursor = oldCursor;
				graphicWindow.UpdateAllViews();
			}
			graphicWindow.SetLastShortcutOperation("Edge Shortcut Tools", "Select Flip Edges");
		}



		/// <summary>
		/// Turns the current edge selection into UV seam marks. Runs only in edge or polygon mode;
		/// in polygon mode, only selected edges on the border of the polygon selection count.
		/// </summary>
		private void ConvertEdgeSelectionToUVSeams() {
			if(UIProcessBlocked) {
				return;
			}
			if(currentObjectMode != ModelDesigner.ObjectMode.edge && currentObjectMode != ModelDesigner.ObjectMode.polygon) {
				return;
			}
			// Three parallel lists: for each character with a visible selected edge, at the same
			// index, aOldTargets holds the character, aOldComponents its affected base meshes, and
			// aOldBackupedNormals one null entry per mesh.
			ArrayList aOldTargets = new ArrayList();
			ArrayList aOldComponents = new ArrayList();
			ArrayList aOldBackupedNormals = new ArrayList();
			foreach(CharacterHolder chi in this.AllSelectedEditableMeshCharacters) {
				ArrayList aOldComponents_char = new ArrayList();
				ArrayList aOldBackupedNormals_char = new ArrayList();
				foreach(Component component in chi.components) {
					if(!component.Disabled) {
						Component editableMesh = component;
						if(editableMesh.Subdivided) {
							editableMesh = editableMesh.baseMeshComponent;
						}
						bool someEdgeSelected = false;
						foreach(Edge edge in editableMesh.ar_Edges) {
							if(!edge.IsHidden() && edge.selected) {
								someEdgeSelected = true;
								break;
							}
						}
						if(someEdgeSelected) {
							aOldComponents_char.Add(editableMesh);
							aOldBackupedNormals_char.Add(null);
						}
					}
				}
				if(aOldComponents_char.Count > 0) {
					aOldTargets.Add(chi);
					aOldComponents.Add(aOldComponents_char);
					aOldBackupedNormals.Add(aOldBackupedNormals_char);
				}
			}

			if(aOldTargets.Count > 0) {
				Cursor oldCursor = mainForm.Cursor;
				mainForm.Cursor = Cursors.WaitCursor;
				ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
				// The undo key is created with symmetry-info clearing suppressed, before any mesh
				// is modified.
				flags.vertexSymmetryInfoClearingSuppressed = true;
				undoRedoManager.CreateTemperaryBreakEdgeKey("Convert selected edges to UV seams", aOldTargets, aOldComponents,
					aOldBackupedNormals, flags);
				// Smooth group info is recorded for every affected mesh here and cleared after the
				// try block, on success and failure alike.
				foreach(ArrayList aComponents in aOldComponents) {
					BaseComponent.RecordVertexSmoothGroupInfoRecord(aComponents);
				}
				try {
					for(int i = 0; i < aOldTargets.Count; i++) {
						((CharacterHolder)aOldTargets[i]).selectionChanged = true;
						foreach(Component component in (ArrayList)aOldComponents[i]) {
							if(!component.Disabled) {
								Component editableMesh = component;
								if(editableMesh.Subdivided) {
									editableMesh = editableMesh.baseMeshComponent;
								}
								bool someEdgeSelected = false;
								foreach(Edge edge in editableMesh.ar_Edges) {
									if(!edge.IsHidden() && edge.selected) {
										someEdgeSelected = true;
										break;
									}
								}

								if(someEdgeSelected) {
									foreach(Edge edge in editableMesh.ar_Edges) {
										edge.generalFlag = false;
									}
									// In edge mode, every selected edge is flagged.
									if(currentObjectMode == ModelDesigner.ObjectMode.edge) {
										foreach(Edge edge in editableMesh.ar_Edges) {
											if(edge.selected) {
												edge.generalFlag = true;
											}
										}
									} else {
										foreach(Edge edge in editableMesh.ar_Edges) {
											if(edge.selected) {
												BasePolygon polygonA = edge.GetPolyA();
												BasePolygon polygonB = edge.GetPolyB();
												if(polygonA == null || polygonB == null) {
													edge.generalFlag = true;
												} else {
													// In polygon mode, a selected edge is flagged only
													// if it lies on a mesh border or has at least one
													// unselected neighbour polygon. Example: for two
													// selected adjacent quads, their shared edge stays
													// unflagged and their selected outer edges are
													// flagged.
													edge.generalFlag = !polygonA.selected || !polygonB.selected;
												}
											}
										}
									}
									// wholeMesh stays true only when every flagged edge is already
									// a UV seam, or nothing is flagged. Example: three flagged
									// edges, two of them already seams, make it false.
									bool wholeMesh = true;
									foreach(Edge edge in editableMesh.ar_Edges) {
										if(edge.generalFlag && !edge.IsUVSeamEdge()) {
											wholeMesh = false;
										}
									}
									// Vertices touching a flagged edge are the ones whose
									// smoothing groups get rebuilt; if there are none, the mesh is
									// left unchanged.
									ArrayList aLockToBeDetectedVertexs = new ArrayList();
									foreach(Vertex vert in editableMesh.ar_Vertexs) {
										if(!vert.IsHidden()) {
											foreach(Edge edge in vert.GetEdgeArray()) {
												if(edge.generalFlag) {
													aLockToBeDetectedVertexs.Add(vert);
													break;
												}
											}
										}
									}
									if(aLockToBeDetectedVertexs.Count > 0) {
										// isUVPeltEdge is first copied from the existing seam
										// state for every edge, then overridden only on the edges
										// around the collected vertices.
										foreach(Edge edge in editableMesh.ar_Edges) {
											editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = edge.IsUVSeamEdge();
										}
										foreach(Vertex vert in aLockToBeDetectedVertexs) {
											foreach(Edge edge in vert.GetEdgeArray()) {
												// When every flagged edge was already a seam, the
												// flagged edges are marked as not pelt edges while
												// the other edges keep their seam state; otherwise
												// the flagged edges are added to the existing seams.
												if(wholeMesh) {
													if(edge.generalFlag) {
														editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = false;
													} else {
														editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = edge.IsUVSeamEdge();
													}
												} else {
													editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge =
														edge.generalFlag || edge.IsUVSeamEdge();
												}
											}
											//calculate vert smooth group
											UVUnwrapOp.BuildPolyAttachingGroupMarkedUVSeam(vert);
										}
										// After the per-vertex rebuild, the mesh is updated with
										// custom normals kept, the recorded smooth group info is
										// reapplied, and a subdivided mesh that has vertices is
										// subdivided again at its level.
										editableMesh.UpdateMeshWithCustomNormalsMaintained();
										BaseComponent.ApplyVertexSmoothGroupInfoRecord(editableMesh, false);
										if(editableMesh.subdivisionComponent != null && editableMesh.totalNumVertexs > 0) {
											Component.SubDivideComponent(editableMesh, editableMesh.subdivisionLevel);
										}
										// isUVPeltEdge serves only as scratch for this rebuild and
										// is reset on every edge afterwards.
										foreach(Edge edge in editableMesh.ar_Edges) {
											editableMesh.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].isUVPeltEdge = false;
										}

										#region selection processes
										// Once the seams are built, an empty list is merged with
										// the replace operator.
										editableMesh.MergeEdgeSelection(new ArrayList(), SelectionOperator.replace);
										#endregion
									}
								}
							}
						}
					}
					// The key is confirmed once for all characters, then RemoveRedundantData runs.
					// The unwrap operation's pelt flags are unified only while it is the current
					// operation.
					undoRedoManager.ConfirmTemperaryKey();
					undoRedoManager.RemoveRedundantData();
					if(currentOperation == uvUnwrapOp) {
						uvUnwrapOp.UnifyEdgeUVSeamPeltFlags();
					}
				} catch(Exception ex) {
					// Any exception restores the state saved in the temporary key; the exception
					// text is shown only in debug mode.
					if(AbstractGraphicWindow.DebugingStatic) {
						MessageBox.Show(ex.ToString());
					}
					undoRedoManager.RecoverFromTemperaryKey();
				}
				foreach(ArrayList aComponents in aOldComponents) {
					BaseComponent.ClearVertexSmoothGroupInfoRecord(aComponents);
				}
				mainForm.Cursor = oldCursor;
			}
			// Set, and the views redrawn, on every call that passes the mode check, even when no
			// edge was selected.
			this.changeFlags.selectionChanged = true;
			this.graphicWindow.UpdateAllViews();
		}
		#endregion

	}
}
