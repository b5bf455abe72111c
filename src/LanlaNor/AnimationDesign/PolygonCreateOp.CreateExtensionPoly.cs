/*
 * Builds new polygons off an edge while geometry is being created, keying each change for undo and
 * keeping smooth groups, edge hardness and symmetry in step. The Edge/point overload adds a
 * triangle from a new vertex at a world point to both ends of an edge, and rolls back on any
 * exception. The mouse overload collects what lies under the cursor and forwards it to the
 * ReferenceVector3 overload. That overload either extrudes an end vertex of extensionEdge, or
 * extrudes extensionEdge itself to span extensionPoint and the clicked point. After a successful
 * step, extensionEdge moves to the newly built edge, and it is cleared once both its polygon sides
 * are filled.
 */
using System;
using LanlaNor;
using System.Windows.Forms;
using SlimDX;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
	public partial class PolygonCreateOp : BaseModelingOperation
	{
		/// <summary>
		/// Returns true only when the triangle is built and its undo key confirmed. A null edge
		/// returns false with nothing changed, and an exception inside the work recovers the
		/// temporary key and returns false.
		/// </summary>
		private bool CreateExtensionPoly(Edge edge, SlimDX.Vector3 point)
		{
			bool isExtruded = false;
			#region "already unmodified"
			if (edge != null)
			{
				//History Step Keying
				Cursor currentCursor = this.graphicWindow.mainForm.Cursor;
				// The previous cursor is kept in currentCursor and put back at the end, on both
				// the success and the failure path.
				this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
				modelDesigner.graphicWindow.SetRenderTargetCursor(Cursors.WaitCursor);
				Component comp = (Component)edge.component;
				// The key lists are nested per level: characters, then a list of component lists,
				// then a list of lists of polygon lists. Here every level holds a single entry.
				System.Collections.ArrayList prkAffectedEdgeArrayForKeying = new System.Collections.ArrayList();
				prkAffectedEdgeArrayForKeying.Add(edge);
				System.Collections.ArrayList prkAffectedCompArrayForKeying = new System.Collections.ArrayList();
				System.Collections.ArrayList prkAffectedPolyArrayForKeyingSubArray = new System.Collections.ArrayList();
				prkAffectedCompArrayForKeying.Add(comp);
				System.Collections.ArrayList prkAffectedPolyArrayForKeying = new System.Collections.ArrayList();
				// With symmetry active, every polygon of the component is keyed, since the
				// symmetry step later rebuilds from the whole component. Otherwise only the one or
				// two polygons beside the edge are keyed.
				if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
				{
					foreach (Polygon pp in comp.ar_Polys)
					{
						prkAffectedPolyArrayForKeying.Add(pp);
					}
				}
				else
				{
					foreach (Edge ee in prkAffectedEdgeArrayForKeying)
					{
						if (LanlaNor.BaseEdge.GetPolyA(ee) != null)
						{
							prkAffectedPolyArrayForKeying.Add(LanlaNor.BaseEdge.GetPolyA(ee));
						}
						if (LanlaNor.BaseEdge.GetPolyB(ee) != null)
						{
							prkAffectedPolyArrayForKeying.Add(LanlaNor.BaseEdge.GetPolyB(ee));
						}
					}
				}
				prkAffectedPolyArrayForKeyingSubArray.Add(prkAffectedPolyArrayForKeying);
				System.Collections.ArrayList prkAffectedCharArrayForKeying = new System.Collections.ArrayList();
				prkAffectedCharArrayForKeying.Add(modelDesigner.characterCurrent);
				System.Collections.ArrayList prkAffectedCompArrayArray = new System.Collections.ArrayList();
				prkAffectedCompArrayArray.Add(prkAffectedCompArrayForKeying);
				System.Collections.ArrayList prkAffectedPolyArrayArray = new System.Collections.ArrayList();
				prkAffectedPolyArrayArray.Add(prkAffectedPolyArrayForKeyingSubArray);
				ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
				// Uses the same symmetry test as the keying choice above to set
				// vertexSymmetryInfoClearingSuppressed on the key flags.
				if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
				{
					flags.vertexSymmetryInfoClearingSuppressed = true;
				}
				// The key is only temporary here. It is confirmed at the end of the try block, or
				// recovered in the catch block.
				modelDesigner.undoRedoManager.CreateTemperaryPolygonCreateKey(
					"Create polygon",
					prkAffectedCharArrayForKeying,
					prkAffectedCompArrayArray,
					prkAffectedPolyArrayArray,
					flags
					);

				// vertex smooth group // the array object itself ar can be refilled after the following call
				LanlaNor.BaseComponent.RecordVertexSmoothGroupInfoRecord(comp);
				// work procedure
				try
				{
					//    1 = if in AddPolygonOp, this can be changed in runtime, vertexArrayIncrementCount is the size of simgle increment
					//    2 = newEdgesArrayIncrementCount
					//    1 = if in AddPolygonOp, this can be changed in runtime, newPolygonArrayIncrementCount is the size of simgle increment
					int vArrayIncrementCount = 1;
					// Room is reserved for exactly what is added below: one vertex, two edges (A
					// and B) and one polygon. The original edge is reused as the triangle's third
					// side.
					int newEdgesArrayIncrementCount = 2;
					int newPolygonArrayIncrementCount = 1;
					comp.AllocateNewGeometryInMemory(vArrayIncrementCount, newEdgesArrayIncrementCount, newPolygonArrayIncrementCount);

					// Whichever polygon already borders the edge supplies the material, preferring
					// the A side. If neither side is set, reading skinMaterial throws and the
					// catch path runs.
					Polygon polyUnderCursor =
						(LanlaNor.BaseEdge.GetPolyA(edge) != null)
						? (Polygon)LanlaNor.BaseEdge.GetPolyA(edge)
						: (Polygon)LanlaNor.BaseEdge.GetPolyB(edge);
					// create vertex
					Vertex newVertex = new Vertex(comp);
					comp.AddVertexIntoComponent(newVertex);
					// point is in world space. Multiplying by the inverse of the frame's combined
					// transform stores it in component space. For example, with a frame translated
					// by (0,1,0), the world point (0,1,0) is stored as the origin.
					newVertex.component.ar_VertexGeometryInfos[newVertex.vertexIndexInArray].vPos_XXX = SlimDX.Vector3.TransformCoordinate(point, Matrix.Invert(comp.frame.CombinedTransformationMatrix));

					// create edges

					// a. create edge A
					Edge edgeA = new Edge(comp);
					// Edge A joins the new vertex to the edge's A end. Each link is registered on
					// both of its vertices so vertex-to-edge lookups find it.
					comp.AddEdgeIntoArray(edgeA);
					LanlaNor.BaseEdge.SetVertA(edgeA, newVertex);
					LanlaNor.BaseVertex.AddEdge(newVertex, edgeA);
					LanlaNor.BaseEdge.SetVertB(edgeA, LanlaNor.BaseEdge.GetVertA(edge));
					LanlaNor.BaseVertex.AddEdge(LanlaNor.BaseEdge.GetVertA(edge), edgeA);

					// b. create edge B
					Edge edgeB = new Edge(comp);
					// Edge B joins the new vertex to the edge's B end, registered the same way.
					comp.AddEdgeIntoArray(edgeB);
					LanlaNor.BaseEdge.SetVertA(edgeB, newVertex);
					LanlaNor.BaseVertex.AddEdge(newVertex, edgeB);
					LanlaNor.BaseEdge.SetVertB(edgeB, LanlaNor.BaseEdge.GetVertB(edge));
					LanlaNor.BaseVertex.AddEdge(LanlaNor.BaseEdge.GetVertB(edge), edgeB);

					// create poly
					Polygon newPoly = new Polygon(comp);
					comp.AddPolyIntoArray(newPoly);
					newPoly.skinMaterial = polyUnderCursor.skinMaterial;
					// extrudedPoly is set before the later steps, so it still names this polygon
					// even if a later step throws.
					extrudedPoly = newPoly;

					// set array of vertices and egdes
					// Before: v1, v2
					// After: v1, v11(new), v2
					// Before: e
					// After: e1, e2(new), e(**e1 and e can be flipped)
					System.Collections.ArrayList vert = new System.Collections.ArrayList();
					System.Collections.ArrayList edgs = new System.Collections.ArrayList();
					// Vertex order follows how the edge's ends run in the neighbouring polygon. In
					// both branches, edge i joins vertex i to vertex i+1, wrapping around. In the
					// else branch, A to new is edgeA, new to B is edgeB, and B to A is the
					// original edge.
					if (Util.IsVertexOrderInversedInPoly((Vertex)LanlaNor.BaseEdge.GetVertA(edge), (Vertex)LanlaNor.BaseEdge.GetVertB(edge), polyUnderCursor))
					{
						vert.Add(LanlaNor.BaseEdge.GetVertA(edge));
						vert.Add(LanlaNor.BaseEdge.GetVertB(edge));
						vert.Add(newVertex);
						edgs.Add(edge); // e
						edgs.Add(edgeB); // e2
						edgs.Add(edgeA); // e1			
					}
					else
					{
						vert.Add(LanlaNor.BaseEdge.GetVertA(edge));
						vert.Add(newVertex);
						vert.Add(LanlaNor.BaseEdge.GetVertB(edge));
						edgs.Add(edgeA);
						edgs.Add(edgeB);
						edgs.Add(edge);
					}
					LanlaNor.BasePolygon.SetPolygonVertices(newPoly, LanlaNor.BaseVertex.Convert(vert));
					LanlaNor.BasePolygon.AssignEdges(newPoly, LanlaNor.BaseEdge.Convert(edgs));
					// need to check previous poly of Edge when assigning new poly to edge
					foreach (Edge edg in edgs)
					{
						// The visibleAllTime mark lasts only for this operation. Every component
						// edge is reset to false after the try/catch.
						comp.ar_EdgeModelingAidInfos[edg.edgeIndexInArray].visibleAllTime = true;

						// The new edges have no polygon yet, so the triangle takes their A slot.
						// The original edge gets it in B when its A side is already used.
						if (LanlaNor.BaseEdge.GetPolyA(edg) == null)
						{
							LanlaNor.BaseEdge.SetPolyA(edg, newPoly);
						}
						else
						{
							LanlaNor.BaseEdge.SetPolyB(edg, newPoly);
						}
					}
					// Vertex SmoothGroup update
					foreach (Vertex vtx in LanlaNor.BasePolygon.GetVertexArray(newPoly))
					{
						// For each triangle vertex, the attaching groups are refilled from its
						// existing smooth groups. Then a smooth group and an attaching group
						// holding only the new polygon are added before reassignment.
						LanlaNor.BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(vtx);

						LanlaNor.VertexSmoothGroup vsg = new LanlaNor.VertexSmoothGroup();
						LanlaNor.VertexSmoothGroup.AddPoly(ref vsg, newPoly);
						LanlaNor.BaseVertex.AddSmoothGroup(vtx, ref vsg);

						LanlaNor.VertexAttachingGroup vag = new LanlaNor.VertexAttachingGroup();
						LanlaNor.VertexAttachingGroup.AddPoly(ref vag, newPoly);
						LanlaNor.BaseVertex.AddAttachingGroup(vtx, ref vag);
						LanlaNor.BaseVertex.AssignAttachingSmoothGroup(vtx);
					}

					// edge hardening //ar_edges can have shortage in the following statement
					LanlaNor.BaseEdge[] edgeAr = LanlaNor.BasePolygon.GetEdgeArray(newPoly);
					// set edge hardening
					System.Collections.ArrayList edgeArAr;
					{
						// The edges are copied into an ArrayList for the hardening call. The
						// threshold angle is kept in degrees and converted to radians here.
						edgeArAr = new System.Collections.ArrayList();
						foreach (LanlaNor.BaseEdge edgg in edgeAr)
						{
							edgeArAr.Add(edgg);
						}
						LanlaNor.BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(edgeArAr, LanlaNor.Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle));
						if (comp.normalsModifiedBeforeOperation)
						{
							// Runs only when the component's normals were modified before this
							// operation.
							LanlaNor.BasePolygon.SetSurroundingVerticesNormalModifyFlags(newPoly);
						}

						// symmetry
						if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
						{
							// The new vertex is marked as a mirrored, non-centre vertex before the
							// side test. A centre-crossing edge sets centre instead, and posi then
							// stays at its default of true.
							Boolean posi = true;
							newVertex.component.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryNone = false;
							newVertex.component.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryCenter = false;
							if (Edge.IsSymmetricalPositive(edge))
							{
								posi = true;
								newVertex.component.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryPositive = true;
							}
							else if (Edge.IsSymmetricalNegative(edge))
							{
								posi = false;
								newVertex.component.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryPositive = false;
							}
							else if (Edge.IsSymmetricalCenterAcross(edge))
							{
								newVertex.component.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryNone = false;
								newVertex.component.ar_VertexSymmetryInfos[newVertex.vertexIndexInArray].symmetryCenter = true;
							}
							// Rebuilds using the side chosen above: positive unless the edge
							// tested as negative.
							Util.RebuildSymmetrySide(comp, posi);
						}

						//Store the change
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						modelDesigner.undoRedoManager.RemoveRedundantData();
						comp.UpdateMesh();

						// vertex smooth group
						LanlaNor.BaseComponent.ApplyVertexSmoothGroupInfoRecord(comp, modelDesigner.IsSymmetryFlagOn);
						((CharacterHolder)comp.characterHolder).ComputeProfileData();

						// If succeeded, returns true
						isExtruded = true;
					}
				}
				catch
				{
					// Recovery restores the state keyed at the start. The extrusion info and
					// extrusionEdge are then cleared so no later step builds on this attempt.
					modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					this.ClearEdgeExtrusionInfo();
					this.extrusionEdge = null;

					// failure
					isExtruded = false;
				}
				// clear flag
				LanlaNor.BaseComponent.ClearVertexSmoothGroupInfoRecord(comp);

				// Runs on both paths, undoing the visibleAllTime marks set inside the try block.
				foreach (Edge e in comp.ar_Edges)
				{
					comp.ar_EdgeModelingAidInfos[e.edgeIndexInArray].visibleAllTime = false;
				}

				//reset the cursors
				this.graphicWindow.mainForm.Cursor = currentCursor;

				// Restores the render target cursor set to WaitCursor at the start.
				modelDesigner.graphicWindow.ResetCursor();

			}
			#endregion
			return isExtruded;
		}

		/// <summary>
		/// Only refPt, adjVert and adjEdge are used. The two "Actual" outputs are not passed on.
		/// </summary>
		private void CreateExtensionPoly(MouseEventArgs e)
		{
			ReferenceVector3 refPt;
			Vertex adjVert;
			Edge adjEdge;
			Vertex adjVertActual;
			Edge adjEdgeActual;
			CollectUnderCursorExtensionItem(out refPt, out adjVert, out adjEdge, out adjVertActual, out adjEdgeActual);		
			CreateExtensionPoly(refPt, adjVert, adjEdge);
		}
		/// <summary>
		/// A vertex or edge under the cursor leads to a vertex extrusion; this path dereferences
		/// extensionEdge, so that field must be set. With nothing under the cursor, extensionEdge
		/// is extruded to a new edge instead.
		/// </summary>
		private void CreateExtensionPoly(LanlaNor.ReferenceVector3 refPt, Vertex adjVert, Edge adjEdge)
		{
			Vertex vertUnder = adjVert;
			Edge edgeUnder = adjEdge;

			if (vertUnder != null || edgeUnder != null)
			{
				Vertex vertExtrusionSource = null;
				if (vertUnder != null)
				{
					//if target section is Vert and it is not the one passed into RecordEditEdgeExtrusion command and is not the same vertex as the one used in the command,
					//assume the vetex is targetted for edge extrusion by indicating the targetted vertex as the vertex used in command
					if (vertUnder != LanlaNor.BaseEdge.GetVertA(extensionEdge) && vertUnder != LanlaNor.BaseEdge.GetVertB(extensionEdge))
					{
						LanlaNor.BaseEdge[] edgeAr = LanlaNor.BaseVertex.GetEdgeArray(LanlaNor.BaseEdge.GetVertA(extensionEdge));
						foreach (Edge edg in edgeAr)
						{
							if (LanlaNor.BaseEdge.GetVertA(edg) == vertUnder || LanlaNor.BaseEdge.GetVertB(edg) == vertUnder)
							{
								vertExtrusionSource = (Vertex)LanlaNor.BaseEdge.GetVertA(extensionEdge);
								break;
							}
						}
						if (vertExtrusionSource == null)
						{
							edgeAr = LanlaNor.BaseVertex.GetEdgeArray(LanlaNor.BaseEdge.GetVertB(extensionEdge));
							foreach (Edge edg in edgeAr)
							{
								if (LanlaNor.BaseEdge.GetVertA(edg) == vertUnder || LanlaNor.BaseEdge.GetVertB(edg) == vertUnder)
								{
									vertExtrusionSource = (Vertex)LanlaNor.BaseEdge.GetVertB(extensionEdge);
									break;
								}
							}
						}
					}
				}
				else if (edgeUnder != null && edgeUnder != this.extensionEdge)
				{
					// An edge under the cursor qualifies only if at least one of its polygon sides
					// is free and it shares an end with extensionEdge. The shared end becomes the
					// source, with the edge's own A end checked first.
					if (LanlaNor.BaseEdge.GetPolyA(edgeUnder) == null || LanlaNor.BaseEdge.GetPolyB(edgeUnder) == null)
					{
						if (LanlaNor.BaseEdge.GetVertA(edgeUnder) == LanlaNor.BaseEdge.GetVertA(extensionEdge) || LanlaNor.BaseEdge.GetVertA(edgeUnder) == LanlaNor.BaseEdge.GetVertB(extensionEdge))
						{
							vertExtrusionSource = (Vertex)LanlaNor.BaseEdge.GetVertA(edgeUnder);
						}
						else if (LanlaNor.BaseEdge.GetVertB(edgeUnder) == LanlaNor.BaseEdge.GetVertA(extensionEdge) || LanlaNor.BaseEdge.GetVertB(edgeUnder) == LanlaNor.BaseEdge.GetVertB(extensionEdge))
						{
							vertExtrusionSource = (Vertex)LanlaNor.BaseEdge.GetVertB(edgeUnder);
						}
					}
				}
				if (vertExtrusionSource != null)
				{
					// When the vertex extrusion succeeds, the temporary undo key is confirmed and
					// redundant data dropped before the new vertex is moved.
					if (CreateVertexExtrusion(vertExtrusionSource, false, out _))
					{
						modelDesigner.undoRedoManager.ConfirmTemperaryKey();
						modelDesigner.undoRedoManager.RemoveRedundantData();
						// for symmetry
						Component comp = (Component)extensionEdge.component;
						Edge symEdgeInExtrusion = null;
						if (extrusionVertex != null)
						{
							// The extruded vertex is moved to the clicked point, converted to
							// component space as in the triangle case.
							extrusionVertex.component.ar_VertexGeometryInfos[extrusionVertex.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(refPt.v, Matrix.Invert(comp.frame.CombinedTransformationMatrix));

							// The first edge of the new vertex whose two ends both lie outside
							// extensionEdge becomes the next extensionEdge. If none qualifies,
							// extensionEdge ends up null.
							foreach (Edge edge in LanlaNor.BaseVertex.GetEdgeArray(extrusionVertex))
							{
								if (LanlaNor.BaseEdge.GetVertA(edge) != LanlaNor.BaseEdge.GetVertA(extensionEdge) &&
									LanlaNor.BaseEdge.GetVertA(edge) != LanlaNor.BaseEdge.GetVertB(extensionEdge) &&
									LanlaNor.BaseEdge.GetVertB(edge) != LanlaNor.BaseEdge.GetVertA(extensionEdge) &&
									LanlaNor.BaseEdge.GetVertB(edge) != LanlaNor.BaseEdge.GetVertB(extensionEdge)
									)
								{
									symEdgeInExtrusion = edge;
									break;
								}
							}
							// Under symmetry, UpdateTransforming is given only the moved vertex.
							if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1 && extrusionVertex != null)
							{
								System.Collections.ArrayList processedVertexArray = new System.Collections.ArrayList();
								processedVertexArray.Add(extrusionVertex);
								UpdateTransforming(comp, processedVertexArray);
							}
							extrusionVertex = null;
						}

						// Both polygons of the old extensionEdge are read before that field is
						// replaced, then passed to RewindRetopoPolygon.
						Polygon polyA = (Polygon)LanlaNor.BaseEdge.GetPolyA(this.extensionEdge);
						Polygon polyB = (Polygon)LanlaNor.BaseEdge.GetPolyB(this.extensionEdge);
						if (polyA != null)
						{
							Util.RewindRetopoPolygon(polyA, false, modelDesigner.IsSymmetryFlagOn);
						}
						if (polyB != null)
						{
							Util.RewindRetopoPolygon(polyB, false, modelDesigner.IsSymmetryFlagOn);
						}
						this.extensionEdge = symEdgeInExtrusion;


						comp.UpdateMesh();

						((CharacterHolder)comp.characterHolder).ComputeProfileData();
						foreach (Edge edge in comp.ar_Edges)
						{
							comp.ar_EdgeModelingAidInfos[edge.edgeIndexInArray].visibleAllTime = false;
						}
						comp.changeFlags.modified = true;
						modelDesigner.changeFlags.selectionChanged = true;

						this.extensionPoint = null;
					}

				}

				// The hover state is cleared whether or not an extrusion took place.
				vertexUnderCursor2 = null;
				vertUnder = null;
				edgeUnder = null;
				// An edge with polygons on both sides has no open side left to extend from, so the
				// sequence ends.
				if (this.extensionEdge != null && LanlaNor.BaseEdge.GetPolyA(extensionEdge) != null && LanlaNor.BaseEdge.GetPolyB(extensionEdge) != null)
				{
					// creating extension poly process is complete
					this.extensionEdge = null;
				}
			}
			else
			{
				// With nothing under the cursor, an edge extrusion runs only when there is a click
				// point, a current edge and a stored first point.
				if (refPt != null && this.extensionEdge != null && this.extensionPoint != null)
				{
					Vector3 ptAtStart = refPt.v;
					// ptStart and ptEnd are ordered along the edge's world direction from A to B,
					// so vertex A's copy gets the point nearer A's side. Example: with A=(0,0,0),
					// B=(1,0,0), extensionPoint (0.2,1,0) and click (0.9,1,0), the difference
					// (0.7,0,0) gives dot 0.7. Then ptStart=(0.2,1,0) and ptEnd=(0.9,1,0).
					Vector3 ptOnLineA = LanlaNor.BaseVertex.ComputeWorldPosition((Vertex)(LanlaNor.BaseEdge.GetVertB(this.extensionEdge))) - LanlaNor.BaseVertex.ComputeWorldPosition((Vertex)(LanlaNor.BaseEdge.GetVertA(this.extensionEdge)));
					Vector3 ptOnLineB = ptAtStart - this.extensionPoint.v;
					Vector3 ptStart;
					Vector3 ptEnd;
					if (Vector3.Dot(ptOnLineA, ptOnLineB) < 0.0f)
					{
						ptStart = ptAtStart;
						ptEnd = this.extensionPoint.v;
					}
					else
					{
						ptStart = this.extensionPoint.v;
						ptEnd = ptAtStart;
					}
					Edge edge = this.extensionEdge;
					Component comp = (Component)edge.component;
					// Keying matches the triangle path. Here the key is confirmed at once, before
					// the extrusion runs.
					System.Collections.ArrayList prkAffectedEdgeArrayForKeying = new System.Collections.ArrayList();
					prkAffectedEdgeArrayForKeying.Add(edge);
					System.Collections.ArrayList prkAffectedCompArrayForKeying = new System.Collections.ArrayList();
					System.Collections.ArrayList prkAffectedPolyArrayForKeyingSubArray = new System.Collections.ArrayList();
					prkAffectedCompArrayForKeying.Add(comp);
					System.Collections.ArrayList prkAffectedPolyArrayForKeying = new System.Collections.ArrayList();
					if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
					{
						foreach (Polygon pp in comp.ar_Polys)
						{
							prkAffectedPolyArrayForKeying.Add(pp);
						}
					}
					else
					{
						foreach (Edge ee in prkAffectedEdgeArrayForKeying)
						{
							if (LanlaNor.BaseEdge.GetPolyA(ee) != null)
							{
								prkAffectedPolyArrayForKeying.Add(LanlaNor.BaseEdge.GetPolyA(ee));
							}
							if (LanlaNor.BaseEdge.GetPolyB(ee) != null)
							{
								prkAffectedPolyArrayForKeying.Add(LanlaNor.BaseEdge.GetPolyB(ee));
							}
						}
					}
					prkAffectedPolyArrayForKeyingSubArray.Add(prkAffectedPolyArrayForKeying);
					System.Collections.ArrayList prkAffectedCharArrayForKeying = new System.Collections.ArrayList();
					prkAffectedCharArrayForKeying.Add(modelDesigner.characterCurrent);
					System.Collections.ArrayList prkAffectedCompArrayArray = new System.Collections.ArrayList();
					prkAffectedCompArrayArray.Add(prkAffectedCompArrayForKeying);
					System.Collections.ArrayList prkAffectedPolyArrayArray = new System.Collections.ArrayList();
					prkAffectedPolyArrayArray.Add(prkAffectedPolyArrayForKeyingSubArray);
					ModelDesigner.UndoRedoManager.UndoRedoFlags flags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
					if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
					{
						flags.vertexSymmetryInfoClearingSuppressed = true;
					}
					modelDesigner.undoRedoManager.CreateTemperaryPolygonCreateKey(
						"Create polygon",
						prkAffectedCharArrayForKeying,
						prkAffectedCompArrayArray,
						prkAffectedPolyArrayArray,
						flags
						);
					modelDesigner.undoRedoManager.ConfirmTemperaryKey();
					LanlaNor.BaseComponent.RecordVertexSmoothGroupInfoRecord(comp);
					// Whatever the result, the smooth group record taken just before this call is
					// cleared after this block.
					if (CreateEdgeExtrusion(extensionEdge, false, false, false, false, false, true))
					{
						modelDesigner.undoRedoManager.ClearTemporaryRecord();

						// for symmetry
						edgeExtrusionUnits.Clear();
						Component comp2 = (Component)extensionEdge.component;
						if (extrusionEdge != null)
						{
							Vertex vertA = null;
							Vertex vertB = null;
							// vertA is the neighbour of extensionEdge's A end that is also an end
							// of extrusionEdge. Each edge is tested at its far end, so the shared
							// A vertex itself is never chosen. vertB is found the same way from
							// the B end.
							foreach (Edge edg in LanlaNor.BaseVertex.GetEdgeArray(LanlaNor.BaseEdge.GetVertA(extensionEdge)))
							{
								if (LanlaNor.BaseEdge.GetVertA(edg) != LanlaNor.BaseEdge.GetVertA(extensionEdge))
								{
									if (LanlaNor.BaseEdge.GetVertA(edg) == LanlaNor.BaseEdge.GetVertA(extrusionEdge) || LanlaNor.BaseEdge.GetVertA(edg) == LanlaNor.BaseEdge.GetVertB(extrusionEdge))
									{
										vertA = (Vertex)LanlaNor.BaseEdge.GetVertA(edg);
										break;
									}
								}
								if (LanlaNor.BaseEdge.GetVertB(edg) != LanlaNor.BaseEdge.GetVertA(extensionEdge))
								{
									if (LanlaNor.BaseEdge.GetVertB(edg) == LanlaNor.BaseEdge.GetVertA(extrusionEdge) || LanlaNor.BaseEdge.GetVertB(edg) == LanlaNor.BaseEdge.GetVertB(extrusionEdge))
									{
										vertA = (Vertex)LanlaNor.BaseEdge.GetVertB(edg);
										break;
									}
								}
							}
							foreach (Edge edg in LanlaNor.BaseVertex.GetEdgeArray(LanlaNor.BaseEdge.GetVertB(extensionEdge)))
							{
								if (LanlaNor.BaseEdge.GetVertA(edg) != LanlaNor.BaseEdge.GetVertB(extensionEdge))
								{
									if (LanlaNor.BaseEdge.GetVertA(edg) == LanlaNor.BaseEdge.GetVertA(extrusionEdge) || LanlaNor.BaseEdge.GetVertA(edg) == LanlaNor.BaseEdge.GetVertB(extrusionEdge))
									{
										vertB = (Vertex)LanlaNor.BaseEdge.GetVertA(edg);
										break;
									}
								}
								if (LanlaNor.BaseEdge.GetVertB(edg) != LanlaNor.BaseEdge.GetVertB(extensionEdge))
								{
									if (LanlaNor.BaseEdge.GetVertB(edg) == LanlaNor.BaseEdge.GetVertA(extrusionEdge) || LanlaNor.BaseEdge.GetVertB(edg) == LanlaNor.BaseEdge.GetVertB(extrusionEdge))
									{
										vertB = (Vertex)LanlaNor.BaseEdge.GetVertB(edg);
										break;
									}
								}
							}
							// Each found end is placed at its ordered point in component space. An
							// end that was not found stays where the extrusion put it.
							if (vertA != null)
							{
								vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptStart, Matrix.Invert(comp2.frame.CombinedTransformationMatrix));
							}
							if (vertB != null)
							{
								vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX = Vector3.TransformCoordinate(ptEnd, Matrix.Invert(comp2.frame.CombinedTransformationMatrix));
							}
							// The symmetry update runs only when both ends were found.
							if (modelDesigner.IsSymmetryFlagOn && comp2.symmetryAxis > -1 && vertA != null && vertB != null)
							{
								System.Collections.ArrayList processedVertexArray = new System.Collections.ArrayList();
								processedVertexArray.Add(vertA);
								processedVertexArray.Add(vertB);
								UpdateTransforming(comp2, processedVertexArray);
							}
							// RebuildSymmetrySide returns an old-to-new edge map, which is used to
							// look up edge, extensionEdge, extrusionEdge and edgeUnderCursor. A
							// Hashtable returns null for a missing key, so a reference with no
							// entry is left unchanged.
							if (modelDesigner.IsSymmetryFlagOn && comp.symmetryAxis > -1)
							{
								Hashtable oldIndexNewEdgeMapForEdges, oldIndexNewEdgeMapForVertices;
								Util.RebuildSymmetrySide(comp, editOnPositiveSide, out oldIndexNewEdgeMapForVertices, out oldIndexNewEdgeMapForEdges);
								if (edge != null && oldIndexNewEdgeMapForEdges[edge] != null)
								{
									edge = (Edge)oldIndexNewEdgeMapForEdges[edge];
									this.extensionEdge = edge;
								}
								if (extrusionEdge != null && oldIndexNewEdgeMapForEdges[extrusionEdge] != null)
								{
									extrusionEdge = (Edge)oldIndexNewEdgeMapForEdges[extrusionEdge];
								}
								if (edgeUnderCursor != null && oldIndexNewEdgeMapForEdges[edgeUnderCursor] != null)
								{
									edgeUnderCursor = (Edge)oldIndexNewEdgeMapForEdges[edgeUnderCursor];
								}

								comp.TidyUpSubobjectArrays();
							}
						}

						// These are the polygons of extensionEdge after any symmetry remapping
						// above.
						Polygon polyA = (Polygon)LanlaNor.BaseEdge.GetPolyA(this.extensionEdge);
						Polygon polyB = (Polygon)LanlaNor.BaseEdge.GetPolyB(this.extensionEdge);
						if (polyA != null)
						{
							Util.RewindRetopoPolygon(polyA, false, modelDesigner.IsSymmetryFlagOn);
						}
						if (polyB != null)
						{
							Util.RewindRetopoPolygon(polyB, false, modelDesigner.IsSymmetryFlagOn);
						}
						// extrusionEdge becomes the next extensionEdge, so the following click
						// extends from the edge just created.
						this.extensionEdge = extrusionEdge;
						this.extrusionEdge = null;

						comp2.UpdateMesh();

						// vertex smooth group
						LanlaNor.BaseComponent.ApplyVertexSmoothGroupInfoRecord(comp, modelDesigner.IsSymmetryFlagOn);
						((CharacterHolder)comp2.characterHolder).ComputeProfileData();

						// clean up

						foreach (Edge edg in comp2.ar_Edges)
						{
							comp2.ar_EdgeModelingAidInfos[edg.edgeIndexInArray].visibleAllTime = false;
						}
						comp2.changeFlags.modified = true;
						modelDesigner.changeFlags.selectionChanged = true;

						this.extensionPoint = null;
					}
					// clear flag
					LanlaNor.BaseComponent.ClearVertexSmoothGroupInfoRecord(comp);
				}
			}
		}
	}
}
