/*
 * Handles a mouse press in the cut tool, which both picks cut start points and performs cuts on a
 * character's mesh. When a subdivision component is active, the picked vertices and edges are
 * mapped to their top base-mesh parents and the cut is made on the base mesh. In vertex-insert
 * mode, one vertex is added on the edge under the cursor. Otherwise the press either stores the
 * first pick as the start of a cut route or, once the route has at least two points, performs the
 * cut, running a second pass on back-surface data when cut-through is on. Each branch that changes
 * geometry creates a temporary undo key first, confirms it on success, recovers from it on an
 * exception, and afterwards clears the smooth-group records. After the branches, a right press or
 * an empty pick exits cut mode, and a left press sets up the drag-cut source from the picks held
 * on entry.
 */
using System.Collections;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class BaseCutOperation : BaseModelingOperation
	{
		//*******************************************************************************************************************
		private void OnMouseDown_Core(object sender, MouseEventArgs e)
		{
			// Only the left, middle and right buttons enter the cut logic; any other button goes
			// straight to the base handler at the end.
			if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right)
			{
				// modified to allow lmb to cut from polyA to polyB, a surface hole
				if (e.Button == MouseButtons.Middle && graphicWindow.selectedPresentTarget.cursorClerk.mouseLeftBtnDown)
				{
					// Returning here also skips base.OnMouseDown, so this press has no effect at
					// all while the left button is held.
					return;
				}

				// With no current character there is nothing to cut; this return also skips the
				// base handler.
				if (modelDesigner.characterCurrent == null)
				{
					return;
				}

				// Setting initial values for picked ui items
				Vertex valueToRestoreUnderCursorVertex = underCursorVertex;
				// The fields are copied on entry because the branches below null them out; the
				// left-button block at the end uses these copies to choose the drag-cut source.
				Vertex valueToRestoreInitialVertex = initialVertex;
				Edge valueToRestoreUnderCursorEdge = underCursorEdge;
				Edge valueToRestoreInitialEdge = initialEdge;
				Polygon valueToRestoreUnderCursorPoly = underCursorPoly;

				if (underCursorPoly != null)
				{
					// A polygon on a subdivided component is not used as a pick, so the press is
					// treated as though no polygon were under the cursor.
					if (underCursorPoly.component.subdivisionParentComponent != null)
					{
						underCursorPoly = null;
					}
				}

				// Computed after the subdivided polygon is dropped, so a press over only a
				// subdivided polygon counts as empty and exits cut mode at the end.
				bool bothPicksAreNull = (underCursorEdge == null && underCursorVertex == null && underCursorPoly == null);
				bool successfulPick = false;
				// In the subdivision branch, a polygon pick alone does nothing; the cut needs a
				// vertex or an edge under the cursor.
				if (subdivisionComponent != null)
				{
					// subdiv cut: the cut is performed on the base mesh component
					if (underCursorVertex != null || underCursorEdge != null)
					{
						successfulPick = true;
						// The current cursor is saved here and put back after the cut, whether it
						// succeeded or failed.
						Cursor saved = modelDesigner.mainForm.Cursor;

						modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
						modelDesigner.graphicWindow.SetRenderTargetCursor(Cursors.WaitCursor);

						// All geometry changes in this branch go to the base mesh; the subdivided
						// component is rebuilt from it after the cut.
						Component cmp = (Component)subdivisionComponent.baseMeshComponent;
						
						// Stays true unless symmetry is active and one of the mapped items reports
						// IsSymmetricalNegative; the value is passed to RebuildSymmetrySide after
						// the cut.
						bool negativeSymSideUsed = true;

						// Each pick that lies on a subdivided component is swapped for its top
						// parent, so all six items refer to cmp; picks already on the base mesh
						// are kept as they are.
						Vertex vertA = initialVertex;
						if (vertA != null)
						{
							if (vertA.component.subdivisionParentComponent != null)
							{
								vertA = Vertex.GetTopSubParentVertex(vertA);
							}
						}
						Vertex vertB = underCursorVertex;
						if (vertB != null)
						{
							if (vertB.component.subdivisionParentComponent != null)
							{
								vertB = Vertex.GetTopSubParentVertex(vertB);
							}
						}
						Edge edgeA = initialEdge;
						if (edgeA != null)
						{
							if (edgeA.component.subdivisionParentComponent != null)
							{
								edgeA = Edge.GetTopSubParentEdge(edgeA);
							}
						}
						Edge edgeB = underCursorEdge;
						if (edgeB != null)
						{
							if (edgeB.component.subdivisionParentComponent != null)
							{
								edgeB = Edge.GetTopSubParentEdge(edgeB);
							}
						}
						Polygon polyA = initialPoly;
						if (polyA != null)
						{
							if (polyA.component.subdivisionParentComponent != null)
							{
								polyA = Polygon.GetTopSubParentPoly(polyA);
							}
						}
						Polygon polyB = underCursorPoly;
						if (polyB != null)
						{
							if (polyB.component.subdivisionParentComponent != null)
							{
								polyB = Polygon.GetTopSubParentPoly(polyB);
							}
						}
						
						// The checks stop at the first match, in the order vertA, vertB, edgeA,
						// edgeB, polyA, polyB. A negative symmetryAxis skips this symmetry
						// handling.
						if (modelDesigner.IsSymmetryFlagOn && cmp.symmetryAxis > -1)
						{
							if (vertA != null && vertA.IsSymmetricalNegative())
							{
								// so the cutting will be done on the positive side
								negativeSymSideUsed = false;
							}
							else if (vertB != null && vertB.IsSymmetricalNegative())
							{
								// so the cutting will be done on the positive side
								negativeSymSideUsed = false;
							}
							else if (edgeA != null && edgeA.IsSymmetricalNegative())
							{
								// so the cutting will be done on the positive side
								negativeSymSideUsed = false;
							}
							else if (edgeB != null && edgeB.IsSymmetricalNegative())
							{
								// so the cutting will be done on the positive side
								negativeSymSideUsed = false;
							}
							else if (polyA != null && polyA.IsSymmetricalNegative())
							{
								// so the cutting will be done on the positive side
								negativeSymSideUsed = false;
							}
							else if (polyB != null && polyB.IsSymmetricalNegative())
							{
								// so the cutting will be done on the positive side
								negativeSymSideUsed = false;
							}
						}
						
						// compAr and compArs run in parallel: entry n of compArs holds the
						// polygons recorded for component n of compAr. Both are then wrapped again
						// per character for the undo key.
						ArrayList compAr = new ArrayList();
						compAr.Add(cmp);
						
						ArrayList compArs = new ArrayList();
					// generalFlag is cleared on every polygon first, so only the polygons marked
					// below are recorded.
					foreach (Polygon poly in cmp.ar_Polys)
					{
						if (poly != null)
						{
							poly.generalFlag = false;
						}
					}
					
					// Get all the polygons involved.
					ArrayList vertAr_ = new ArrayList();
					// vertAr_ gathers the base-mesh vertices involved: each picked vertex and both
					// ends of each picked edge.
					if (initialVertex != null)
					{
						vertAr_.Add(Vertex.GetTopSubParentVertex(initialVertex));
					}
					if (underCursorVertex != null)
					{
						vertAr_.Add(Vertex.GetTopSubParentVertex(underCursorVertex));
					}
					if (initialEdge != null)
					{
						vertAr_.Add(Edge.GetTopSubParentEdge(initialEdge).GetVertA());
						vertAr_.Add(Edge.GetTopSubParentEdge(initialEdge).GetVertB());
					}
					if (underCursorEdge != null)
					{
						vertAr_.Add(Edge.GetTopSubParentEdge(underCursorEdge).GetVertA());
						vertAr_.Add(Edge.GetTopSubParentEdge(underCursorEdge).GetVertB());
					}
					// Every polygon on an edge of those vertices is marked; for example, a vertex
					// shared by four quads marks all four.
					foreach (object obj in vertAr_)
					{
						foreach (Edge edge in ((Vertex)obj).GetEdgeArray())
						{
							if (edge.GetPolyA() != null)
							{
								edge.GetPolyA().generalFlag = true;
							}
							if (edge.GetPolyB() != null)
							{
								edge.GetPolyB().generalFlag = true;
							}
						}
					}
					
					ArrayList polygons_ = new ArrayList();
					compArs.Add(polygons_);
					// With symmetry active, every polygon of cmp is recorded instead of only the
					// marked ones, because the mirror side is rebuilt after the cut.
					foreach(Polygon poly in cmp.ar_Polys)
					{
						if (poly != null && (poly.generalFlag ||
							(modelDesigner.IsSymmetryFlagOn && cmp.symmetryAxis > -1)))
						{							
							polygons_.Add(poly);
						}
					}
					
					// Create a key for this op			
					ArrayList characters_ = new ArrayList();
					characters_.Add(subdivisionComponent.characterHolder);
					ArrayList vertsForRecord_ = new ArrayList();
					vertsForRecord_.Add(compAr);
					ArrayList oldPolysForRecord_ = new ArrayList();
					oldPolysForRecord_.Add(compArs);
					
					ModelDesigner.UndoRedoManager.UndoRedoFlags krecFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
					if (modelDesigner.IsSymmetryFlagOn)
					{
						krecFlags.vertexSymmetryInfoClearingSuppressed = true;
					}
					
					// The temporary key is created before any geometry change, so
					// ConfirmTemperaryKey or RecoverFromTemperaryKey below has a complete prior
					// state to keep or restore.
					modelDesigner.undoRedoManager.CreateTemperaryConnectEdgeKey(characters_, vertsForRecord_, oldPolysForRecord_, krecFlags);
					
					// RECORD: vertexSmoothGroupInformation
					foreach (object obj in vertsForRecord_)
					{
						// The smooth-group info is recorded per component list so
						// ApplyVertexSmoothGroupInfoRecord can reapply it to the cut mesh.
						Component.RecordVertexSmoothGroupInfoRecord((ArrayList)obj);
					}
					
					Vertex newVert = null;
					
					try
					{
						if (Util.CutChangesCustomNormals)
						{
							// We need to record the normals surrounding these verts, so that cut will preserve averaged lighting if either cut vert belongs to an averaged lighting smoothing group						
							
							if (initialVertex != null)
							{
								Vertex.GetTopSubParentVertex(initialVertex).SetSurroundingVerticesNormalModifyFlags();
							}
							if (underCursorVertex != null)
							{
								Vertex.GetTopSubParentVertex(underCursorVertex).SetSurroundingVerticesNormalModifyFlags();
							}
							if (initialEdge != null)
							{
								Edge.GetTopSubParentEdge(initialEdge).SetSurroundingVerticesNormalModifyFlags();
							}
							if (underCursorEdge != null)
							{
								Edge.GetTopSubParentEdge(underCursorEdge).SetSurroundingVerticesNormalModifyFlags();
							}
						}
						
						//*************************************************************************************************************************************************
						ArrayList vertsAddedToComponent = new ArrayList();
						ArrayList vertsToBlendNormals = new ArrayList();
						Edge edge1 = null;
						
						// The cut has four cases. Vertex to vertex connects two existing vertices.
						// Vertex to edge and edge to vertex add one vertex on the edge. Edge to
						// edge adds a vertex on each edge. The edge parameter is 0.5 when snapping
						// to the midpoint; otherwise the picked position is converted onto the top
						// parent edge.
						if (initialVertex != null)
						{
							if (underCursorVertex != null)
							{
								Util.CreateAnEdgeBtwTwoVertices(cmp, Vertex.GetTopSubParentVertex(initialVertex),
									Vertex.GetTopSubParentVertex(underCursorVertex), out edge1);
								// No vertex is created here, so nothing is queued for blending,
								// and the cursor vertex becomes the point the next cut continues
								// from.
								newVert = Vertex.GetTopSubParentVertex(underCursorVertex);
							}
							else if (underCursorEdge != null)
							{
								Util.CreateAnEdgeBtwOneVertexAndOneEdge(cmp, Edge.GetTopSubParentEdge(underCursorEdge),
									SnapToEdgeMidPoint ? 0.5f : Edge.ComputetopParentEdgePosition(underCursorEdge, underCursorEdgePos), Vertex.GetTopSubParentVertex(initialVertex),
									out newVert,
									out edge1);
								// Only newly created vertices are queued for normal blending and
								// retopo projection; existing vertices stay where they are.
								vertsToBlendNormals.Add(newVert);
							}
						}
						else if (initialEdge != null)
						{
							if (underCursorVertex != null)
							{
								Util.CreateAnEdgeBtwOneVertexAndOneEdge(cmp, Edge.GetTopSubParentEdge(initialEdge),
									initialEdgeMidPt ? 0.5f : Edge.ComputetopParentEdgePosition(initialEdge, initialEdgePos), Vertex.GetTopSubParentVertex(underCursorVertex),
									out newVert,
									out edge1);
								vertsToBlendNormals.Add(newVert);
								// The inserted vertex is queued first, then newVert is replaced by
								// the cursor vertex, so the chain continues from where the user
								// clicked.
								newVert = Vertex.GetTopSubParentVertex(underCursorVertex);
							}
							else if (underCursorEdge != null)
							{
								Vertex newVert1;
								Util.CreateAnEdgeBtwTwoEdges(cmp, Edge.GetTopSubParentEdge(initialEdge),
									initialEdgeMidPt ? 0.5f : Edge.ComputetopParentEdgePosition(initialEdge, initialEdgePos), Edge.GetTopSubParentEdge(underCursorEdge),
									SnapToEdgeMidPoint ? 0.5f : Edge.ComputetopParentEdgePosition(underCursorEdge, underCursorEdgePos), out newVert1,
									out newVert, out edge1);
								vertsToBlendNormals.Add(newVert);
								vertsToBlendNormals.Add(newVert1);
							}
						}
						
						// With a retopo reference object, each new vertex is projected onto the
						// reference. Its position and average normal go to world space through the
						// frame's combined matrix, and the reference is queried along that normal.
						if(modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
						{
							if (vertsToBlendNormals.Count > 0)
							{
								cmp.UpdateNormals(vertsToBlendNormals, false);
								foreach(Vertex vert in vertsToBlendNormals)
								{
									Vector3 nrm = vert.GetAverageNormal(false);
									Vector3 vPos = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix);
									Vector3 trn = Vector3.TransformNormal(nrm, cmp.frame.CombinedTransformationMatrix);
									Polygon poly;
									Vector3 result;
									modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vPos, trn, out poly, out result);
									
									// On a hit, the point is brought back to local space with the
									// inverted matrix; on a miss, the vertex keeps its cut
									// position.
									if(poly != null)
									{
										vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX =
										Vector3.TransformCoordinate(
											result, Matrix.Invert(cmp.frame.CombinedTransformationMatrix));
								
									}
								}
							}
							
						}
						//*******************************************************************************************************************************************************
						if (modelDesigner.IsSymmetryFlagOn && cmp.symmetryAxis > -1)
						{
							// The mirror half is rebuilt from the side chosen by
							// negativeSymSideUsed, after the retopo projection, so projected
							// positions are included.
							Util.RebuildSymmetrySide(cmp, negativeSymSideUsed);
						}
						
						cmp.UpdateMesh();
						cmp.SynclonizeSelectionByEdges();
						cmp.selected = false;
						
						// RECORD: vertexSmoothGroupInformation
						Component.ApplyVertexSmoothGroupInfoRecord(cmp, modelDesigner.IsSymmetryFlagOn);
						// The subdivided buffers are regenerated at the current level, so the
						// subdivided view matches the cut base mesh.
						if(cmp.subdivisionComponent != null)
						{
							// subdivided buffers need refreshing after completing the cut operation
                            Component.SubDivideComponent(cmp, cmp.subdivisionLevel);
						}
						
						((CharacterHolder)cmp.characterHolder).ComputeProfileData();
						
						// initialVertex becomes the subdivided counterpart of newVert, so the next
						// click continues the cut chain in the subdivided view.
						initialVertex = null;
						
						if (newVert != null)
						{
							// An index of -1, or one at or past the length of
							// vertexSubdivisionInfos, leaves initialVertex null, which ends the
							// chain.
							if (newVert.vertexIndexInArray > -1 && newVert.vertexIndexInArray < ((Component)newVert.component).vertexSubdivisionInfos.Length)
							{
								initialVertex = Vertex.GetSubVertex(newVert);
							}
						}
					
						// Confirm the op with key created in in temperary key creation
						modelDesigner.undoRedoManager.ConfirmTemperaryKey("Cut");
						modelDesigner.undoRedoManager.RemoveRedundantData();
					}
					catch(Exception ex)
					{
						// On an exception, the message appears only in debug mode, the undo key
						// rolls the mesh back, and all picks are cleared so the next click starts
						// a new cut.
						if (AbstractGraphicWindow.DebugingStatic)
						{
							MessageBox.Show(ex.ToString());
						}
						modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
						
						// So any data items for previous cut can be released
						initialVertex = null;
						underCursorVertex = null;
						initialEdge = null;
						underCursorEdge = null;
					}
					
					// Force to reset all items' data
					foreach (object obj in characters_)
					{
						// This runs after both success and failure, so the smooth-group records
						// never carry over to another operation.
						Component.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)obj).components);
					}
					//*******************************************************************************************************************************************************
						
						underCursorVertex = null;
						initialEdge = null;
						underCursorEdge = null;
						
						modelDesigner.mainForm.Cursor = saved;
						modelDesigner.graphicWindow.ResetCursor();
						Invalidate();
					}
				}
				else if (InsertingVertex)
				{
					// Insert mode needs an edge under the cursor. Only the one or two polygons
					// adjacent to that edge are recorded for undo.
					if (underCursorEdge != null)
					{
						successfulPick = true;

						// The component is taken from the edge's first vertex.
						Component cmp = (Component)((Vertex)underCursorEdge.GetVertA()).component;
						ArrayList characters_ = new ArrayList();
						characters_.Add(cmp.characterHolder);
						ArrayList vertsForRecord_ = new ArrayList();
						ArrayList compAr = new ArrayList();
						vertsForRecord_.Add(compAr);
						ArrayList oldPolysForRecord_ = new ArrayList();
						ArrayList compArs = new ArrayList();
						oldPolysForRecord_.Add(compArs);
						compAr.Add(cmp);
						ArrayList polygons_ = new ArrayList();
						if (underCursorEdge.GetPolyA() != null)
						{
							polygons_.Add(underCursorEdge.GetPolyA());
						}
						if (underCursorEdge.GetPolyB() != null)
						{
							polygons_.Add(underCursorEdge.GetPolyB());
						}
						compArs.Add(polygons_);
						
						ModelDesigner.UndoRedoManager.UndoRedoFlags krecFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
						if (modelDesigner.IsSymmetryFlagOn)
						{
							krecFlags.vertexSymmetryInfoClearingSuppressed = true;
						}
						
						modelDesigner.undoRedoManager.CreateTemperaryVertexInsertKey(characters_, vertsForRecord_, oldPolysForRecord_, krecFlags);
						
						// RECORD: vertexSmoothGroupInformation
						foreach (object obj in vertsForRecord_)
						{
							Component.RecordVertexSmoothGroupInfoRecord((ArrayList)obj);
						}
						
						try
						{
							if (Util.CutChangesCustomNormals)
							{
								// We need to record the normals surrounding these verts, so that cut will preserve averaged lighting if either cut vert belongs to an averaged lighting smoothing group
								underCursorEdge.SetSurroundingVerticesNormalModifyFlags();
							}
							// Computed before the insert, while underCursorEdge is still set; a
							// negative-side edge gives false.
							bool negativeSymSideUsed = !underCursorEdge.IsSymmetricalNegative();
							Vertex newVert;
							
							// The raw underCursorEdgePos is passed with no midpoint snapping,
							// unlike the edge parameters in the subdivision branch.
							Util.InsertOneVertexOnAnEdge(cmp, underCursorEdge, underCursorEdgePos, true, out newVert);
							
							// The new vertex's world position is handed to
							// SetRenderTemporaryItemPts.
							ModelDesigner.SetRenderTemporaryItemPts(new ArrayList{BaseVertex.ComputeWorldPosition(newVert)});
							
							// This is the same retopo projection as in the subdivision branch,
							// applied to the single inserted vertex.
							if(modelDesigner.sceneExplorerControl.HasRetopoReferenceObject)
							{
								ArrayList newVerts = new ArrayList();
								newVerts.Add(newVert);
								if (newVerts.Count > 0)
								{
									cmp.UpdateNormals(newVerts, false);
									foreach(Vertex vert in newVerts)
									{
										Vector3 nrm = vert.GetAverageNormal(false);
										Vector3 vPos = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, cmp.frame.CombinedTransformationMatrix);
										Vector3 trn = Vector3.TransformNormal(nrm, cmp.frame.CombinedTransformationMatrix);
										Polygon poly;
										Vector3 result;
										modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint(vPos, trn, out poly, out result);
										if(poly != null)
										{	vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX =
											Vector3.TransformCoordinate(
												result, Matrix.Invert(cmp.frame.CombinedTransformationMatrix));
								
										}
									}
								}
							}
							
							// The edge pick is cleared once used, so a further press needs a new
							// hover.
							underCursorEdge = null;
							
							if (modelDesigner.IsSymmetryFlagOn && cmp.symmetryAxis > -1)
							{
								Util.RebuildSymmetrySide(cmp, negativeSymSideUsed);
							}
							
							// RECORD: vertexSmoothGroupInformation
							Component.ApplyVertexSmoothGroupInfoRecord(cmp, modelDesigner.IsSymmetryFlagOn);
							
							cmp.UpdateMesh();
							cmp.SynclonizeSelectionByEdges();
							cmp.selected = false;
							((CharacterHolder)cmp.characterHolder).ComputeProfileData();
							
							// Confirm the op with key created in in temperary key creation
							modelDesigner.undoRedoManager.ConfirmTemperaryKey("Insert vertex");
							modelDesigner.undoRedoManager.RemoveRedundantData();
						}
						catch(Exception ex)
						{
							// The rollback runs before the debug message, so the model is already
							// restored when the message is shown.
							modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
							if (AbstractGraphicWindow.DebugingStatic)
							{
								MessageBox.Show(ex.ToString());
							}
						}
						
						// Force to reset all items' data
						modelDesigner.graphicWindow.ResetCursor();
						graphicWindow.UpdateAllViews();
						foreach (object obj in characters_)
						{
							// Runs after both success and failure, as in the subdivision branch.
							Component.ClearVertexSmoothGroupInfoRecord(((CharacterHolder)obj).components);
						}
						Invalidate();
					}
				}
				else
				{
					if (underCursorVertex != null || underCursorEdge != null || underCursorPoly != null)
					{
						// Any pick turns off view adjustment, so the press drives the cut rather
						// than the camera.
						graphicWindow.cursorClerk.canAdjustView = false;
					}
					// Evaluation of initial values for cutting operation			
					if (initialVertex == null && initialEdge == null && initialPoly == null)
					{
						// First pick of a route: vertex takes priority over edge, and edge over
						// polygon. An edge keeps its position and snap flag; a polygon keeps face
						// indices, hit point and texture coordinates.
						if (underCursorVertex != null)
						{
							initialVertex = underCursorVertex;
						}
						else if (underCursorEdge != null)
						{
							initialEdge = underCursorEdge;
							initialEdgePos = underCursorEdgePos;
							initialEdgeMidPt = SnapToEdgeMidPoint;
						}
						else if (underCursorPoly != null)
						{
							initialPoly = underCursorPoly;
							initialFaceIndex = underCursorFaceIndex;
							initialFaceEdgeIndex = underCursorFaceEdgeIndex;
							initialPolyPt = underCursorPolyPt;
							initialPolyPtTxU = underCursorPolyPtTxU;
							initialPolyPtTxV = underCursorPolyPtTxV;
						}
						// Only need the following data if cuts are generated using Cut Through, Back Surface
						if (CutThroughUsed)
						{
							// The back-surface start follows the same priority, independent of
							// which front item was picked.
							if (underCursorVertex_Back != null)
							{
								initialVertex_Back = underCursorVertex_Back;
							}
							else if (underCursorEdge_Back != null)
							{
								initialEdge_Back = underCursorEdge_Back;
								initialEdgePos_Back = underCursorEdgePos_Back;
								initialEdgeMidPt_Back = SnapToEdgeMidPoint;
							}
							else if (underCursorPoly_Back != null)
							{
								initialPoly_Back = underCursorPoly_Back;
								initialFaceIndex_Back = underCursorFaceIndex_Back;
								initialFaceEdgeIndex_Back = underCursorFaceEdgeIndex_Back;
								initialPolyPt_Back = underCursorPolyPt_Back;
								initialPolyPtTxU_Back = underCursorPolyPtTxU_Back;
								initialPolyPtTxV_Back = underCursorPolyPtTxV_Back;
							}
						}
					}
					else if (cutPoints != null && cutPoints.Count > 1)
					{
						// A cut is made only when searchingCuts is false, something is under the
						// cursor, and cutPoints holds at least two points.
						if (!searchingCuts && bothPicksAreNull == false)
						{
							successfulPick = true;
							// create temp key
							CreateRecordData();
							
							// generate the second set of mesh holes/cut surfaces	
							Vertex saveInitialVert = null;
							// Pass 0 cuts the front surface with the current fields. Pass 1 runs
							// only with CutThroughUsed; it swaps in every _Back field and cuts the
							// back surface.
							for (int i = 0; i < 2; i++) // single loop unless user wants thru cut mesh holes/cut surfaces
							{
								if (i == 1)
								{
									if (!CutThroughUsed)
									{
										break;
									}
									
									// Restore the back surface data before generating the back mesh buffer cut
									saveInitialVert = initialVertex;
									underCursorVertex = underCursorVertex_Back;
									underCursorVertexSecond = underCursorVertexSecond_Back;
									initialVertex = initialVertex_Back;
									underCursorEdge = underCursorEdge_Back;
									underCursorEdgePos = underCursorEdgePos_Back;
									underCursorEdgeSecond = underCursorEdgeSecond_Back;
									underCursorEdgePosSecond = underCursorEdgePosSecond_Back;
									initialEdge = initialEdge_Back;
									initialEdgeMidPt = initialEdgeMidPt_Back;
									initialEdgePos = initialEdgePos_Back;
									underCursorPoly = underCursorPoly_Back;
									underCursorFaceIndex = underCursorFaceIndex_Back;
									underCursorFaceEdgeIndex = underCursorFaceEdgeIndex_Back;
									underCursorPolyPt = underCursorPolyPt_Back;
									underCursorPolyPtTxU = underCursorPolyPtTxU_Back;
									underCursorPolyPtTxV = underCursorPolyPtTxV_Back;
									ExtraCutVertexA = ExtraCutVertexA_Back;
									ExtraCutVertexB = ExtraCutVertexB_Back;
									initialPoly = initialPoly_Back;
									initialFaceIndex = initialFaceIndex_Back;
									initialFaceEdgeIndex = initialFaceEdgeIndex_Back;
									initialPolyPt = initialPolyPt_Back;
									initialPolyPtTxU = initialPolyPtTxU_Back;
									initialPolyPtTxV = initialPolyPtTxV_Back;
									ExtraCutVertexC = ExtraCutVertexC_Back;
									ExtraCutVertexD = ExtraCutVertexD_Back;
									cutPoints = cutPoints_Back;
									
									// This one does need to be restored
									currentCutPointsOrderReversed = currentCutPointsOrderReversed_Back;
									
									// We are now comparing back buff polys so use the back buff flag
									isInitialPolyPtAtCutRouteStartPt = isInitialPolyPtAtCutRouteStartPt_Back;
								}
								// perform the normal cut operation...****************************************************************
								PerformCutSameComponent(e.Button == MouseButtons.Middle, true, true, false, false, true, (i == 1));
								// ****************************************************************************************************
								if (i == 1)
								{
									// just save initial vertex in back buff record, and don't modify now
									initialVertex_Back = initialVertex;
									// The back chain continues from the vertex the back cut ended
									// on, so the back edge and polygon starts are dropped.
									initialEdge_Back = null;
									initialPoly_Back = null;
									
									// restore the temporarily changed inital vertex
									initialVertex = saveInitialVert;
								}
							}
							graphicWindow.UpdateAllViews();
						}
					}
					else
					{
						// Reached when a start exists but cutPoints is null or has fewer than two
						// points; the route is abandoned.
						ClearInitialInfo();
					}
					// Front and back hover picks are cleared after every press in this branch, so
					// a later press uses only picks set after this one.
					underCursorVertex = null;
					underCursorEdge = null;
					underCursorPoly = null;
					
					underCursorVertex_Back = null;
					underCursorEdge_Back = null;
					underCursorPoly_Back = null;
				}
				
				//*******************************************************************************************************************
				if (bothPicksAreNull  || e.Button == MouseButtons.Right)
				{
					// A right press or an empty pick leaves cut mode even when a branch above has
					// just cut, for example a right press in the subdivision branch.
					ClearHoldingData();
					ClearInitialInfo();
					modelDesigner.polygonCreateOp.ExitCutMode();
				}

				if (e.Button == MouseButtons.Left)
				{
					// lmbDownPt is recorded as the drag origin.
					lmbDownPt = new Point(e.X, e.Y);
					if (!successfulPick)
					{
						// only assign when mousedown, not clicked, so only one cut is performed even in subsequent clicks
						if (valueToRestoreUnderCursorVertex == null)
						{
							// Example: the press lands on empty space while initialVertex was set
							// on entry; that vertex then becomes the drag source.
							valueToRestoreUnderCursorVertex = valueToRestoreInitialVertex;
						}
						if (valueToRestoreUnderCursorEdge == null)
						{
							valueToRestoreUnderCursorEdge = valueToRestoreInitialEdge;
						}
					}
					// Drag-cut state is reset on every left press, so a drag cut only comes from
					// the drag that follows this press.
					dragCutFromItem = null;
					dragCutFromPoly = null;
					dragCutPerformed = false;
					dragCutPerformedCharacter = null;
					dragAmountBigEnoughForDragCut = false;
					// The drag source uses vertex, then edge, then polygon priority. Subdivided
					// items are mapped to their top base parent; a vertex or edge goes to
					// dragCutFromItem and a polygon to dragCutFromPoly.
					if (valueToRestoreUnderCursorVertex != null || valueToRestoreUnderCursorEdge != null || valueToRestoreUnderCursorPoly != null)
					{
						if (valueToRestoreUnderCursorVertex != null)
						{
							if (valueToRestoreUnderCursorVertex.component.subdivisionParentComponent != null)
							{
								dragCutFromItem = Vertex.GetTopSubParentVertex(valueToRestoreUnderCursorVertex);
							}
							else
							{
								dragCutFromItem = valueToRestoreUnderCursorVertex;
							}
						}
						else if (valueToRestoreUnderCursorEdge != null)
						{
							if (valueToRestoreUnderCursorEdge.component.subdivisionParentComponent != null)
							{
								dragCutFromItem = Edge.GetTopSubParentEdge(valueToRestoreUnderCursorEdge);
							}
							else
							{
								dragCutFromItem = valueToRestoreUnderCursorEdge;
							}
						}
						else if (valueToRestoreUnderCursorPoly != null)
						{
							if (valueToRestoreUnderCursorPoly.component.subdivisionParentComponent != null)
							{
								dragCutFromPoly = Polygon.GetTopSubParentPoly(valueToRestoreUnderCursorPoly);
							}
							else
							{
								dragCutFromPoly = valueToRestoreUnderCursorPoly;
							}
						}
					}
				}
			}
			// The base handler runs for every press except the two early returns at the top.
			base.OnMouseDown(sender, e);
		}
	}
}
