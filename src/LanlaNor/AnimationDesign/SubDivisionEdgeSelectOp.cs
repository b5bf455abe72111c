/*
 * Selects rings of edges on a quad mesh by walking straight across valence-4 vertices, spaced by a
 * chosen subdivision level. Hovering with no button pressed records the vertex under the cursor in
 * vertexUnderCursor. A left click then uses that vertex: in object mode it makes the vertex's
 * owning character current, otherwise it passes the vertex and a step count to SelectSubEdges.
 * SelectSubEdges repeatedly calls FindNextSubVertex and relies on the per-vertex and per-edge
 * generalFlag markers, clearing them before and after use.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	public class SubDivisionEdgeSelectOp : BaseModelingOperation
	{
		/// <summary>
		/// Set only by OnMouseMove when no button is down, and read by OnMouseDown, so a click acts
		/// on the vertex last hovered.
		/// </summary>
		Vertex vertexUnderCursor = null;

		public SubDivisionEdgeSelectOp(ModelDesigner modelDesigner) : 
			base(modelDesigner, modelDesigner.mainForm.edgeModControl.cbxSubEdgeSelect, modelDesigner.mainForm.edgeModControl.subEdgeSelectCtrl)
		{
			helpKeyString = "Topics\\Modeling\\Edge Section\\Subdivision Edge Selection.htm";

			this.gbxSettings = this.modelDesigner.mainForm.edgeModControl.subEdgeSelectCtrl.gbxMain;
			itemSelectionOpLocked = true;
			vertexShouldPresented = true;
			itemHighlightBlocked = true;
		}

		public override bool ClearHoldingData()
		{
			return modelDesigner.ClearSelection();
		}

		public override void OnMouseMove(object sender, MouseEventArgs e)
		{
			int targetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;

			// no button down
			if(e.Button == MouseButtons.None)
			{
				// Reset on every hover so that a miss, or a skipped detection, leaves no stale
				// vertex for the next click.
				vertexUnderCursor = null;

				ArrayList selComponents = new ArrayList();
				if(modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject && !modelDesigner.characterCurrent.hidden_XXX)
				{
					foreach(CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters) selComponents.Add(ch);
				}

				// Detection runs only when the current mesh character is visible and has editable
				// selected characters, or when no character is current (object mode).
				if(selComponents.Count > 0 || modelDesigner.characterCurrent == null) // Character must be editable, or object mode
				{
                    Vertex DetectedVertex = null;
                    Object pickedObject;
                    Vector3 intersection;
                    modelDesigner.streamLineEngine.DetectItem(false, true, null, (float)e.X, (float)e.Y, 0, out pickedObject, out intersection);
                    // Vertices on components that have a subdivision parent are ignored, so only
                    // base-mesh vertices can be picked.
                    if (pickedObject != null && pickedObject is Vertex && ((Vertex)(pickedObject)).component.subdivisionParentComponent == null) DetectedVertex = (Vertex)pickedObject;
					
					if(DetectedVertex != null)
					{
						if(DetectedVertex != null)
						{
							vertexUnderCursor = (Vertex) DetectedVertex;

                            modelDesigner.graphicWindow.SetRenderTargetCursor(modelDesigner.hasVertexCursor);
                        }
                    }
                    else
                    {
                        modelDesigner.graphicWindow.ResetCursor();
                    }
				}
			}
	
			base.OnMouseMove (sender, e);
		}

		public override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            if (e.Button == MouseButtons.Left)
            {
                // In object mode a click only switches the current character and returns before
                // the base handler runs.
                if (modelDesigner.characterCurrent == null) // Object Mode
                {
                    if (vertexUnderCursor != null)
                    {
                        modelDesigner.CharacterCurrent = vertexUnderCursor.component.characterHolder as CharacterHolder;
                    }
                    return;
                }
                else
                {
                    if (vertexUnderCursor != null)
                    {
                        // Converts the control's Level into a count of steps, 2^(Level-1) rounded:
                        // Level 1 gives 1, Level 2 gives 2 and Level 3 gives 4.
                        int level = (int)((float)Math.Pow(2, modelDesigner.mainForm.edgeModControl.subEdgeSelectCtrl.Level - 1) + 0.5f);
                        SelectSubEdges(vertexUnderCursor, level);
                    }
                    else
                    {
                        // A click on empty space passes a null vertex, which selects the top-most
                        // subdivision edges of every enabled component instead.
                        SelectSubEdges(null, -1);
                    }
                }
            }

			base.OnMouseDown (sender, e);
		}

		private void SelectSubEdges(Vertex initialVertex, int level)
		{
			if(modelDesigner.UIProcessBlocked)
			{
				return;
			}

			if(modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
			{
				System.Windows.Forms.Cursor orgCursor = modelDesigner.mainForm.Cursor;
				modelDesigner.mainForm.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				// The temporary undo key opened here is confirmed at the end, so each branch below
				// is recorded as one undoable edge-selection change.
				modelDesigner.undoRedoManager.CreateTemperaryEdgeSelectionKey(); 
				if(initialVertex != null)
				{
					ArrayList sources = new ArrayList();
					Component component = initialVertex.component as Component;
					// Subdivided components are skipped, so nothing is selected on them.
					if(!component.Subdivided)
					{
						// clear flags
						foreach(Vertex tV in component.ar_Vertexs) tV.generalFlag = false;

						// All vertex flags are cleared first because FindNextSubVertex stops at
						// any flagged vertex; the start vertex is flagged so that no walk returns
						// to it.
						initialVertex.generalFlag = true;
						ArrayList vertexs = new ArrayList();
						ArrayList finalVertexs;
						vertexs.Add(initialVertex);
						ArrayList existedVertexs;
						if(vertexs.Count > 0)
						{
							ArrayList tSourceVertexs = vertexs;
							// Breadth-first search: each round walks every edge of the frontier
							// vertices level steps and collects the vertices it reaches, and it
							// ends when a round finds no new vertex.
							while(tSourceVertexs.Count > 0)
							{
								ArrayList tVertexs = new ArrayList();
								foreach(Vertex Vert in tSourceVertexs)
								{
									foreach(Edge edge in BaseVertex.GetEdgeArray(Vert))
									{
										int levelPos = 0;
										ArrayList allEdges = new ArrayList();
										Vertex resultVertex = FindNextSubVertex(Vert, edge, level, ref levelPos, allEdges);
										if(resultVertex != null)
										{
											tVertexs.Add(resultVertex);
											// Flagging the vertex right away keeps later walks in
											// this and later rounds from reaching it again, which
											// is what ends the loop.
											resultVertex.generalFlag = true;
											foreach(Object o in allEdges) sources.Add(o);
										}
									}
								}
								tSourceVertexs = tVertexs;
							}
							// Collects every flagged vertex into finalVertexs and clears the
							// vertex flags, so the second pass below can walk without being
							// blocked.
							finalVertexs = new ArrayList();
							foreach(Vertex Vert in component.ar_Vertexs)
							{
								if(Vert.generalFlag)
								{
									finalVertexs.Add(Vert);
									Vert.generalFlag = false;
								}
							}
						
							// clear all edge flags
							foreach(Edge e in component.ar_Edges) e.generalFlag = false;
						
							// The walks are repeated from each reached vertex to gather the edges
							// along each path, marking only those that are not hidden.
							foreach(Vertex Vert in finalVertexs)
							{
								foreach(Edge edge in BaseVertex.GetEdgeArray(Vert))
								{
									int levelPos = 0;
									ArrayList allEdges = new ArrayList();
									Vertex resultVertex = FindNextSubVertex(Vert, edge, level, ref levelPos, allEdges);
									if(resultVertex != null)
									{
										foreach(Edge e in allEdges) if(!BaseEdge.IsHidden(e))e.generalFlag = true;
									}
								}
							}
						
							existedVertexs = new ArrayList();
							// Only flagged edges with a polygon on both sides are merged into the
							// selection, combined by the designer's current selection operator.
							foreach(Edge e in component.ar_Edges) if(BaseEdge.GetPolyA(e) != null && BaseEdge.GetPolyB(e) != null && e.generalFlag)existedVertexs.Add(e);
							component.MergeEdgeSelection(existedVertexs, modelDesigner.selectionOperator);
						}
					}
				}
				else
				{
					ArrayList sources = new ArrayList();
					foreach(Component component in modelDesigner.characterCurrent.components)
					{
						if(!component.Disabled && !component.Subdivided)
						{
							ArrayList topmostEdges = Util.GetTopMostSubdEdges(modelDesigner, component, true, false);
							component.MergeEdgeSelection(topmostEdges, modelDesigner.selectionOperator);
						}
					}
				}
				modelDesigner.undoRedoManager.ConfirmTemperaryKey(); 

				modelDesigner.mainForm.Cursor = orgCursor;
			}
		}

		/// <summary>
		/// Walks from vertex along edge in steps of two edges, incrementing levelPos once per step
		/// and appending both edges of each step to levelEdges. It returns the vertex reached at
		/// step number level, or null when the walk meets a border edge, a vertex of valence other
		/// than 4, or a flagged vertex.
		/// </summary>
		private Vertex FindNextSubVertex(Vertex vertex, Edge edge, int level, ref int levelPos, ArrayList levelEdges)
		{
			if(BaseEdge.GetPolyA(edge) != null && BaseEdge.GetPolyB(edge) != null)
			{
				// oVertex is the far end of edge as seen from vertex.
				BaseVertex oVertex = BaseEdge.GetVertA(edge) != vertex ? BaseEdge.GetVertA(edge) : BaseEdge.GetVertB(edge);
				BaseEdge[] edges = BaseVertex.GetEdgeArray(oVertex);
				if(edges.Length == 4)
				{
					foreach(Edge tEdge in edges)
					{
						// At a valence-4 vertex, the edge that shares no polygon with the incoming
						// edge is the one that continues straight across.
						if(BaseEdge.GetPolyA(tEdge) != null && BaseEdge.GetPolyB(tEdge) != null && (tEdge != edge) && 
							(BaseEdge.GetPolyA(tEdge) != BaseEdge.GetPolyA(edge)) && (BaseEdge.GetPolyA(tEdge) != BaseEdge.GetPolyB(edge)) &&
							(BaseEdge.GetPolyB(tEdge) != BaseEdge.GetPolyA(edge)) && (BaseEdge.GetPolyB(tEdge) != BaseEdge.GetPolyB(edge)))
						{
							BaseVertex nextVertex = BaseEdge.GetVertA(tEdge) != oVertex ? BaseEdge.GetVertA(tEdge) : BaseEdge.GetVertB(tEdge);
							if(!nextVertex.generalFlag)
							{
								levelPos++;
								levelEdges.Add(edge);
								levelEdges.Add(tEdge);
								if(levelPos == level)
								{
									return (Vertex) nextVertex;
								}
								else
								{
									// continue the search
									foreach(Edge nextEdge in BaseVertex.GetEdgeArray(nextVertex))
									{
										if(nextEdge != tEdge && 
											(BaseEdge.GetPolyA(nextEdge) != BaseEdge.GetPolyA(tEdge)) && (BaseEdge.GetPolyA(nextEdge) != BaseEdge.GetPolyB(tEdge)) &&
											(BaseEdge.GetPolyB(nextEdge) != BaseEdge.GetPolyA(tEdge)) && (BaseEdge.GetPolyB(nextEdge) != BaseEdge.GetPolyB(tEdge)))
										{                                                       
											// The walk goes on straight through nextVertex along
											// the edge that shares no polygon with tEdge; only the
											// first such edge is tried, and its result is returned
											// as is.
											return FindNextSubVertex((Vertex) nextVertex, nextEdge, level, ref levelPos, levelEdges);
										}
									} 
								}
							}
						}
					} 
				} 
			}
			return null;
		}
	}
}
