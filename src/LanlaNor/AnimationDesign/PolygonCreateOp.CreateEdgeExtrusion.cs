/*
 * Sets up an interactive edge extrusion on one mesh component and prepares the per-edge and
 * per-vertex extrusion units that later drag steps move. The call saves its flags, resets
 * transient extrusion state and shows a wait cursor. It then picks a loop of edges, reusing the
 * previous extrusion's moving edges when there are any, and opens a temporary undo record. Next it
 * builds geometry by one of three paths: a new quad on a single border edge, an in-place move of
 * existing edges for a dummy extrusion, or a multi-edge extrude through ExtrudeEdgeOp. With
 * symmetry on, the mirrored side is rebuilt and every held edge reference is remapped. On an
 * exception the temporary undo key is recovered and the extrusion info is cleared.
 */
using static LanlaNor.AnimationDesign.ModelDesigner;
using System;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;
using SlimDX.Direct3D9;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
	public partial class PolygonCreateOp : BaseModelingOperation
	{
		/// <summary>
		/// Returns true once extrusion units exist and the mesh is ready to be dragged. It returns
		/// false when the edge is an interior edge with polygons on both sides and no dummy
		/// extrusion is active, or when building throws. The wait cursor is set and restored on
		/// every path.
		/// </summary>
		private bool CreateEdgeExtrusion(Edge edge, bool autoMultiEdges, bool userMultiEdges, bool userMultiEdgesLesser, bool twoIndicationEdgesTheSame, bool extrusionSubdividable, bool beforeSubdivistion)
		{
			// The arguments and the starting selection are kept in fields so the same extrusion
			// setup can be repeated later with identical settings.
			this.initialSelectedEdge = this.selectedEdge;
			this.initialExtrusionEdge = edge;
			this.autoMultiEdgesSave = autoMultiEdges;
			this.userMultiEdgesSave = userMultiEdges;
			this.userMultiEdgesLesserSave = userMultiEdgesLesser;
			this.twoIndicationEdgesTheSameSave = twoIndicationEdgesTheSame;
			bool useSelectedEdge = true;
			// The selected edge is ignored only when none exists and the lesser multi-edge mode is
			// off.
			if (this.selectedEdge == null && !userMultiEdgesLesser)
			{
				useSelectedEdge = false;
			}
			// With multi-edge mode but no second pick, the clicked edge serves as both ends of the
			// range, and the two indications are treated as the same edge.
			if (userMultiEdges && this.selectedEdge == null && edge != null)
			{
				this.selectedEdge = edge;
				twoIndicationEdgesTheSame = true;
			}
			bool result = false;
			// Transient drag state is reset so nothing carries over from an earlier extrusion
			// except the edges captured below.
			this.transformingEdges = null;
			this.transformingVertex = null;
			this.totalExtrudeAmount = 0f;
			this.edgeExtrusionSubdividable = extrusionSubdividable;
			this.edgeInsertVerts.Clear();
			this.Segment = 0;
			Cursor cursor = this.graphicWindow.mainForm.Cursor;
			this.graphicWindow.mainForm.Cursor = Cursors.WaitCursor;
			this.modelDesigner.graphicWindow.SetRenderTargetCursor(Cursors.WaitCursor);
			// A dummy extrusion with no extension edge creates no geometry; it moves the existing
			// edges in place and records only vertex positions for undo.
			bool extrudeNoEdgesPoly = this.DummyExtrusion && this.extensionEdge == null;
			bool closedLoopSave = this.closedLoop;
			this.closedLoop = false;
			this.closedLoopRetopo = false;
			// The previous units' moving edges are captured before ClearEdgeExtrusionInfo runs, so
			// a repeated extrusion can continue from the last outer ring.
			ArrayList previousExtrusionEdges = null;
			if (!extrudeNoEdgesPoly)
			{
				previousExtrusionEdges = new ArrayList();
				foreach (PolygonCreateOp.EdgeExtrusionUnit unit in this.edgeExtrusionUnits)
				{
					previousExtrusionEdges.Add(unit.extrusionEdge);
				}
			}
			this.ClearEdgeExtrusionInfo();
			this.extursionPlanePt = null;
			this.extrusionPlaneNormal = null;
			// The editing side comes from the clicked edge unless that edge straddles the symmetry
			// center; then the selected edge decides. If neither applies, the earlier value stays.
			if (!Edge.IsSymmetricalCenterAcross(edge))
			{
				this.editOnPositiveSide = !Edge.IsSymmetricalNegative(edge);
			}
			else if (this.selectedEdge != null)
			{
				this.editOnPositiveSide = !Edge.IsSymmetricalNegative(this.selectedEdge);
			}
			this.selectionCenter = 0.5f * (BaseVertex.ComputeWorldPosition(edge.GetVertA()) + BaseVertex.ComputeWorldPosition(edge.GetVertB()));
			// Only border edges (one polygon side null) or a dummy extrusion go on; an interior
			// edge falls through with result still false.
			if (extrudeNoEdgesPoly || edge.GetPolyA() == null || edge.GetPolyB() == null)
			{
				if (extrudeNoEdgesPoly)
				{
					this.extrusionEdgeStyle = 1;
				}
				else
				{
					this.extrusionEdgeStyle = 2;
				}
				Component component = (Component)edge.component;
				ArrayList loopEdges = new ArrayList();
				// Reusing the previous ring restores the closed-loop state saved before the reset,
				// so a closed ring stays closed on the next extrusion.
				if (previousExtrusionEdges != null && previousExtrusionEdges.Count > 0)
				{
					this.closedLoop = closedLoopSave;
					loopEdges = previousExtrusionEdges;
				}
				else if (!extrudeNoEdgesPoly)
				{
					ArrayList openLoopEdges;
					bool anyClosedLoop;
					// A total turning limit of π/4 radians (45°) is passed only in the lesser
					// mode; otherwise NaN is passed in its place.
					float totalRadianLimit = 0.7853982f;
					if (!userMultiEdgesLesser)
					{
						totalRadianLimit = float.NaN;
					}
					this.CollectLoopEdgeOpen(edge, this.selectedEdge, autoMultiEdges, totalRadianLimit, userMultiEdges, userMultiEdgesLesser, twoIndicationEdgesTheSame, useSelectedEdge, out openLoopEdges, out anyClosedLoop);
					this.closedLoop = anyClosedLoop;
					loopEdges = openLoopEdges;
					if (anyClosedLoop)
					{
						this.closedLoopRetopo = true;
					}
					else
					{
						// An open loop can still count as closed for retopology when its ends meet
						// across the symmetry plane.
						this.closedLoopRetopo = ExtrudeEdgeOp.IsEdgesSymmetryCloseLoop(openLoopEdges);
					}
					// Outside auto mode the selected edge is dropped after collecting. If two
					// different edges were picked it is always dropped; if the same edge was
					// picked twice it is dropped only when the loop came out closed.
					if (!autoMultiEdges)
					{
						if (userMultiEdges && this.selectedEdge != null)
						{
							if (twoIndicationEdgesTheSame)
							{
								if (this.closedLoop)
								{
									this.selectedEdge = null;
								}
							}
							else
							{
								this.selectedEdge = null;
							}
						}
					}
				}
				else
				{
					// This branch runs only for a dummy extrusion. Border edges use the open-loop
					// walk; other edges use the designer's loop collection, and picking the same
					// edge twice switches that collection to its automatic mode.
					if (autoMultiEdges || (userMultiEdges && this.selectedEdge != null))
					{
						if (edge.GetPolyA() == null || edge.GetPolyB() == null)
						{
							ArrayList openLoopEdges;
							bool anyClosedLoop;
							float totalRadianLimit = 0.7853982f;
							if (!userMultiEdgesLesser)
							{
								totalRadianLimit = float.NaN;
							}
							this.CollectLoopEdgeOpen(edge, this.selectedEdge, autoMultiEdges, totalRadianLimit, userMultiEdges, userMultiEdgesLesser, twoIndicationEdgesTheSame, useSelectedEdge, out openLoopEdges, out anyClosedLoop);
							this.closedLoop = anyClosedLoop;
							loopEdges = openLoopEdges;
							if (anyClosedLoop)
							{
								this.closedLoopRetopo = true;
							}
							else
							{
								this.closedLoopRetopo = ExtrudeEdgeOp.IsEdgesSymmetryCloseLoop(openLoopEdges);
							}
						}
						else
						{
							ArrayList collectedEdges;
							if (edge != this.selectedEdge)
							{
								this.modelDesigner.CollectLoopEdges(edge, this.selectedEdge, autoMultiEdges, userMultiEdges, userMultiEdgesLesser, true, false, false, out collectedEdges);
							}
							else
							{
								this.modelDesigner.CollectLoopEdges(edge, this.selectedEdge, true, false, false, true, false, false, out collectedEdges);
							}
							if (collectedEdges != null)
							{
								loopEdges = collectedEdges;
							}
						}
					}
					// Holding A adds every other selected edge of the component to the moving set.
					if (this.modelDesigner.mainForm.Key_A_Down)
					{
						foreach (Edge componentEdge in ((Component)edge.component).ar_Edges)
						{
							if (componentEdge.selected && componentEdge != edge)
							{
								loopEdges.Add(componentEdge);
							}
						}
					}
					// The clicked edge is always part of the set, even when collection returned
					// nothing.
					if (!loopEdges.Contains(edge))
					{
						loopEdges.Add(edge);
					}
				}
				ArrayList components = new ArrayList();
				ArrayList polygonsPerComponent = new ArrayList();
				components.Add(component);
				ArrayList affectedPolys = new ArrayList();
				// With symmetry on, every polygon of the component is recorded, because the mirror
				// rebuild below can replace polygons anywhere on that side.
				if (this.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
				{
					foreach (Polygon poly in component.ar_Polys)
					{
						affectedPolys.Add(poly);
					}
				}
				else
				{
					// The first pass flags every polygon touching a vertex of the loop. The second
					// pass adds each flagged polygon and clears its flag, so a quad reached
					// through both ends of an edge is listed once and all flags end cleared.
					foreach (Edge loopEdge in loopEdges)
					{
						for (int side = 0; side < 2; side++)
						{
							BaseVertex vert;
							if (side == 0)
							{
								vert = loopEdge.GetVertA();
							}
							else
							{
								vert = loopEdge.GetVertB();
							}
							foreach (Edge adjacentEdge in BaseVertex.GetEdgeArray(vert))
							{
								if (adjacentEdge.GetPolyA() != null)
								{
									adjacentEdge.GetPolyA().generalFlag = true;
								}
								if (adjacentEdge.GetPolyB() != null)
								{
									adjacentEdge.GetPolyB().generalFlag = true;
								}
							}
						}
					}
					foreach (Edge loopEdge in loopEdges)
					{
						for (int side = 0; side < 2; side++)
						{
							BaseVertex vert;
							if (side == 0)
							{
								vert = loopEdge.GetVertA();
							}
							else
							{
								vert = loopEdge.GetVertB();
							}
							foreach (Edge adjacentEdge in BaseVertex.GetEdgeArray(vert))
							{
								if (adjacentEdge.GetPolyA() != null && adjacentEdge.GetPolyA().generalFlag)
								{
									affectedPolys.Add(adjacentEdge.GetPolyA());
									adjacentEdge.GetPolyA().generalFlag = false;
								}
								if (adjacentEdge.GetPolyB() != null && adjacentEdge.GetPolyB().generalFlag)
								{
									affectedPolys.Add(adjacentEdge.GetPolyB());
									adjacentEdge.GetPolyB().generalFlag = false;
								}
							}
						}
					}
				}
				polygonsPerComponent.Add(affectedPolys);
				ArrayList characters = new ArrayList();
				characters.Add(this.modelDesigner.characterCurrent);
				ArrayList componentsPerCharacter = new ArrayList();
				componentsPerCharacter.Add(components);
				// The dummy path changes no topology, so only positions of the edge's two vertices
				// and their mirror partners are recorded. The other path records the affected
				// polygons so added geometry can be undone.
				if (extrudeNoEdgesPoly)
				{
					Component edgeComponent = (Component)edge.component;
					ArrayList recordComponents = new ArrayList();
					recordComponents.Add(edgeComponent);
					ArrayList emptyLists = new ArrayList();
					ArrayList vertexLists = new ArrayList();
					ArrayList edgeVertices = new ArrayList();
					edgeVertices.Add(edge.GetVertA());
					edgeVertices.Add(edge.GetVertB());
					foreach (Component recordComponent in recordComponents)
					{
						emptyLists.Add(new ArrayList());
						ArrayList vertices = new ArrayList();
						foreach (Vertex vertex in edgeVertices)
						{
							vertices.Add(vertex);
							if (this.modelDesigner.IsSymmetryFlagOn && edgeComponent.symmetryAxis > -1)
							{
								BaseVertex symmetricalVertex = BaseVertex.GetSymmetricalVertex(vertex);
								if (symmetricalVertex != null)
								{
									vertices.Add(symmetricalVertex);
								}
							}
						}
						vertexLists.Add(vertices);
					}
					this.modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Transform edge", recordComponents, emptyLists, vertexLists, false);
				}
				else
				{
					ArrayList polygonsPerCharacter = new ArrayList();
					polygonsPerCharacter.Add(polygonsPerComponent);
					UndoRedoManager.UndoRedoFlags undoRedoFlags = new UndoRedoManager.UndoRedoFlags();
					if (this.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1)
					{
						undoRedoFlags.vertexSymmetryInfoClearingSuppressed = true;
					}
					this.modelDesigner.undoRedoManager.CreateTemperaryPolygonCreateKey(extrudeNoEdgesPoly ? "Transform edge" : "Extrude-create polygon", characters, componentsPerCharacter, polygonsPerCharacter, undoRedoFlags);
				}
				BaseComponent.RecordVertexSmoothGroupInfoRecord(component);
				foreach (Edge loopEdge in loopEdges)
				{
					BaseEdge.SetSurroundingVerticesNormalModifyFlags(loopEdge);
				}
				// The mesh is marked stale only when topology is about to change.
				component.meshNotUpdated = !extrudeNoEdgesPoly;
				try
				{
					// A single border edge gets its own quad; a dummy extrusion moves the
					// collected edges. Two or more border edges go to the multi-edge extrude in
					// the else branch.
					if (loopEdges.Count == 1 || extrudeNoEdgesPoly)
					{
						if (!extrudeNoEdgesPoly)
						{
							ArrayList singleEdge = new ArrayList();
							singleEdge.Add(edge);
							ArrayList edgeNormals;
							ArrayList edgeDirections;
							this.ComputeEdgeNormals(component, singleEdge, out edgeNormals, out edgeDirections);
							Polygon sourcePoly;
							if (edge.GetPolyA() != null)
							{
								sourcePoly = (Polygon)edge.GetPolyA();
							}
							else
							{
								sourcePoly = (Polygon)edge.GetPolyB();
							}
							Edge newOuterEdge = null;
							if (!extrudeNoEdgesPoly)
							{
								// One quad needs two new vertices, two side edges, one outer edge
								// and one polygon. The new vertices copy the old positions, so the
								// quad starts with zero area and grows as it is dragged.
								int newVertexCount = 2;
								int newEdgeCount = 3;
								int newPolyCount = 1;
								component.AllocateNewGeometryInMemory(newVertexCount, newEdgeCount, newPolyCount);
								Vertex newVertA = new Vertex(component);
								component.AddVertexIntoComponent(newVertA);
								Vertex newVertB = new Vertex(component);
								component.AddVertexIntoComponent(newVertB);
								// Symmetry flags are copied from the matching original vertex, so
								// each new vertex lies on the same side or center as its partner.
								newVertA.component.ar_VertexSymmetryInfos[newVertA.vertexIndexInArray].symmetryNone = edge.component.ar_VertexSymmetryInfos[edge.GetVertA().vertexIndexInArray].symmetryNone;
								newVertA.component.ar_VertexSymmetryInfos[newVertA.vertexIndexInArray].symmetryCenter = edge.component.ar_VertexSymmetryInfos[edge.GetVertA().vertexIndexInArray].symmetryCenter;
								newVertA.component.ar_VertexSymmetryInfos[newVertA.vertexIndexInArray].symmetryPositive = edge.component.ar_VertexSymmetryInfos[edge.GetVertA().vertexIndexInArray].symmetryPositive;
								newVertB.component.ar_VertexSymmetryInfos[newVertB.vertexIndexInArray].symmetryNone = edge.component.ar_VertexSymmetryInfos[edge.GetVertB().vertexIndexInArray].symmetryNone;
								newVertB.component.ar_VertexSymmetryInfos[newVertB.vertexIndexInArray].symmetryCenter = edge.component.ar_VertexSymmetryInfos[edge.GetVertB().vertexIndexInArray].symmetryCenter;
								newVertB.component.ar_VertexSymmetryInfos[newVertB.vertexIndexInArray].symmetryPositive = edge.component.ar_VertexSymmetryInfos[edge.GetVertB().vertexIndexInArray].symmetryPositive;
								BaseVertex oldVertA = edge.GetVertA();
								BaseVertex oldVertB = edge.GetVertB();
								newVertA.component.ar_VertexGeometryInfos[newVertA.vertexIndexInArray].vPos_XXX = oldVertA.component.ar_VertexGeometryInfos[oldVertA.vertexIndexInArray].vPos_XXX;
								newVertB.component.ar_VertexGeometryInfos[newVertB.vertexIndexInArray].vPos_XXX = oldVertB.component.ar_VertexGeometryInfos[oldVertB.vertexIndexInArray].vPos_XXX;
								Edge sideEdgeA = new Edge(component);
								component.AddEdgeIntoArray(sideEdgeA);
								BaseEdge.SetVertA(sideEdgeA, newVertA);
								BaseVertex.AddEdge(newVertA, sideEdgeA);
								BaseEdge.SetVertB(sideEdgeA, edge.GetVertA());
								BaseVertex.AddEdge(edge.GetVertA(), sideEdgeA);
								Edge sideEdgeB = new Edge(component);
								component.AddEdgeIntoArray(sideEdgeB);
								BaseEdge.SetVertA(sideEdgeB, newVertB);
								BaseVertex.AddEdge(newVertB, sideEdgeB);
								BaseEdge.SetVertB(sideEdgeB, edge.GetVertB());
								BaseVertex.AddEdge(edge.GetVertB(), sideEdgeB);
								newOuterEdge = new Edge(component);
								component.AddEdgeIntoArray(newOuterEdge);
								BaseEdge.SetVertA(newOuterEdge, newVertA);
								BaseVertex.AddEdge(newVertA, newOuterEdge);
								BaseEdge.SetVertB(newOuterEdge, newVertB);
								BaseVertex.AddEdge(newVertB, newOuterEdge);
								Polygon newPoly = new Polygon(component);
								component.AddPolyIntoArray(newPoly);
								newPoly.skinMaterial = sourcePoly.skinMaterial;
								this.extrudedPoly = newPoly;
								ArrayList polyVertices = new ArrayList();
								ArrayList polyEdges = new ArrayList();
								// The winding follows the source polygon's order of the shared
								// edge, so the new quad faces the same way as its neighbour. In
								// both orders edge i runs from vertex i to vertex i+1; for example
								// A,B,newB,newA pairs with edge,sideB,outer,sideA.
								if (Util.IsVertexOrderInversedInPoly((Vertex)edge.GetVertA(), (Vertex)edge.GetVertB(), sourcePoly))
								{
									polyVertices.Add(edge.GetVertA());
									polyVertices.Add(edge.GetVertB());
									polyVertices.Add(newVertB);
									polyVertices.Add(newVertA);
									polyEdges.Add(edge);
									polyEdges.Add(sideEdgeB);
									polyEdges.Add(newOuterEdge);
									polyEdges.Add(sideEdgeA);
								}
								else
								{
									polyVertices.Add(edge.GetVertA());
									polyVertices.Add(newVertA);
									polyVertices.Add(newVertB);
									polyVertices.Add(edge.GetVertB());
									polyEdges.Add(sideEdgeA);
									polyEdges.Add(newOuterEdge);
									polyEdges.Add(sideEdgeB);
									polyEdges.Add(edge);
								}
								BasePolygon.SetPolygonVertices(newPoly, BaseVertex.Convert(polyVertices));
								BasePolygon.AssignEdges(newPoly, BaseEdge.Convert(polyEdges));
								// The border edge's free slot and the new edges' empty slots all
								// take the new quad; edges that already had a polygon A get it as
								// polygon B.
								foreach (Edge polyEdge in polyEdges)
								{
									component.ar_EdgeModelingAidInfos[polyEdge.edgeIndexInArray].visibleAllTime = true;
									if (polyEdge.GetPolyA() == null)
									{
										BaseEdge.SetPolyA(polyEdge, newPoly);
									}
									else
									{
										BaseEdge.SetPolyB(polyEdge, newPoly);
									}
								}
								// Each corner vertex gets a smooth group and an attaching group
								// holding only the new quad, after its existing groups are
								// refreshed.
								foreach (BaseVertex baseVertex in BasePolygon.GetVertexArray(newPoly))
								{
									Vertex polyVertex = (Vertex)baseVertex;
									BaseVertex.FillAttachingGroupPolyArrayListFromSmoothGroup(polyVertex);
									VertexSmoothGroup vertexSmoothGroup = default(VertexSmoothGroup);
									VertexSmoothGroup.AddPoly(ref vertexSmoothGroup, newPoly);
									BaseVertex.AddSmoothGroup(polyVertex, ref vertexSmoothGroup);
									VertexAttachingGroup vertexAttachingGroup = default(VertexAttachingGroup);
									VertexAttachingGroup.AddPoly(ref vertexAttachingGroup, newPoly);
									BaseVertex.AddAttachingGroup(polyVertex, ref vertexAttachingGroup);
									BaseVertex.AssignAttachingSmoothGroup(polyVertex);
								}
								BaseEdge[] edgeArray = BasePolygon.GetEdgeArray(newPoly);
								ArrayList hardenEdges = new ArrayList();
								foreach (Edge newPolyEdge in edgeArray)
								{
									hardenEdges.Add(newPolyEdge);
								}
								// All four edges of the quad are passed with an angle threshold of
								// 0.
								BaseEdge.HardenSoftenEdgesBaseOnAngleThreshold(hardenEdges, 0f);
								// The mirror rebuild returns edgeMap from old edge objects to
								// their replacements. Every held reference (clicked edge, outer
								// edge, extrusionEdge, edge under the cursor, unit start edges) is
								// remapped, so later steps use the edges the rebuild returns.
								if (this.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 && !beforeSubdivistion)
								{
									Hashtable symmetryMap;
									Hashtable edgeMap;
									Util.RebuildSymmetrySide(component, this.editOnPositiveSide, out symmetryMap, out edgeMap);
									if (edgeMap[edge] != null)
									{
										edge = (Edge)edgeMap[edge];
									}
									if (edgeMap[newOuterEdge] != null)
									{
										newOuterEdge = (Edge)edgeMap[newOuterEdge];
									}
									if (this.extrusionEdge != null && edgeMap[this.extrusionEdge] != null)
									{
										this.extrusionEdge = (Edge)edgeMap[this.extrusionEdge];
									}
									if (this.edgeUnderCursor != null && edgeMap[this.edgeUnderCursor] != null)
									{
										this.edgeUnderCursor = (Edge)edgeMap[this.edgeUnderCursor];
									}
									foreach (PolygonCreateOp.EdgeExtrusionUnit unit in this.edgeExtrusionUnits)
									{
										if (unit.initialEdge != null && edgeMap[unit.initialEdge] != null)
										{
											unit.initialEdge = (Edge)edgeMap[unit.initialEdge];
										}
									}
								}
								component.TidyUpSubobjectArrays();
							}
							Edge extrudedEdge;
							if (extrudeNoEdgesPoly)
							{
								extrudedEdge = edge;
							}
							else
							{
								extrudedEdge = newOuterEdge;
							}
							this.extrusionEdge = extrudedEdge;
							// Each unit pairs the source edge, the edge that moves, the clicked
							// reference edge, and the normal and direction computed for that edge.
							PolygonCreateOp.EdgeExtrusionUnit newUnit = new PolygonCreateOp.EdgeExtrusionUnit(this, edge, extrudedEdge, edge, (Vector3)edgeNormals[0], (Vector3)edgeDirections[0]);
							this.edgeExtrusionUnits.Add(newUnit);
							this.isClosedEdgeLoop = false;
							if (loopEdges.Count > 2)
							{
								Edge firstEdge = (Edge)loopEdges[0];
								Edge lastEdge = (Edge)loopEdges[loopEdges.Count - 1];
								if (firstEdge.GetVertA() == lastEdge.GetVertA() || firstEdge.GetVertA() == lastEdge.GetVertB() || firstEdge.GetVertB() == lastEdge.GetVertA() || firstEdge.GetVertB() == lastEdge.GetVertB())
								{
									this.isClosedEdgeLoop = true;
								}
							}
						}
						else
						{
							// For a dummy extrusion each collected edge is both source and moving
							// edge, so existing geometry moves with no new polygons.
							this.extrusionEdge = edge;
							ArrayList edgeNormals;
							ArrayList edgeDirections;
							this.ComputeEdgeNormals(component, loopEdges, out edgeNormals, out edgeDirections);
							for (int i = 0; i < loopEdges.Count; i++)
							{
								PolygonCreateOp.EdgeExtrusionUnit newUnit = new PolygonCreateOp.EdgeExtrusionUnit(this, (Edge)loopEdges[i], (Edge)loopEdges[i], edge, (Vector3)edgeNormals[i], (Vector3)edgeDirections[i]);
								this.edgeExtrusionUnits.Add(newUnit);
							}
							this.isClosedEdgeLoop = false;
						}
					}
					else
					{
						ArrayList edgeNormals;
						ArrayList edgeDirections;
						this.ComputeEdgeNormals(component, loopEdges, out edgeNormals, out edgeDirections);
						// Normals and directions are keyed by edge, because remapping and
						// filtering below shift positions in loopEdges. An edge that was replaced
						// by the rebuild is missing from the tables and falls back to
						// Vector3.Zero.
						Hashtable normalTable = new Hashtable();
						Hashtable directionTable = new Hashtable();
						ArrayList newVertices;
						ArrayList extrudeVertices;
						ArrayList newEdges;
						for (int i = 0; i < loopEdges.Count; i++)
						{
							Edge loopEdge = (Edge)loopEdges[i];
							normalTable[loopEdge] = (Vector3)edgeNormals[i];
							directionTable[loopEdge] = (Vector3)edgeDirections[i];
						}
						// newEdges[i] is the outer edge built for loopEdges[i]; the pairing by
						// index is relied on below.
						ExtrudeEdgeOp.ConstructEdgeExtrude_Static(false, loopEdges, this.closedLoop, false, out newVertices, out extrudeVertices, out newEdges, out this.bridgeEdges);
						foreach (Vertex vertex in newVertices)
						{
							extrudeVertices.Add(vertex);
						}
						if (this.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 && !beforeSubdivistion)
						{
							Hashtable symmetryMap;
							Hashtable edgeMap;
							Util.RebuildSymmetrySide(component, this.editOnPositiveSide, out symmetryMap, out edgeMap);
							for (int i = 0; i < loopEdges.Count; i++)
							{
								if (edgeMap[loopEdges[i]] != null)
								{
									loopEdges[i] = edgeMap[loopEdges[i]];
								}
							}
							for (int i = 0; i < newEdges.Count; i++)
							{
								if (edgeMap[newEdges[i]] != null)
								{
									newEdges[i] = edgeMap[newEdges[i]];
								}
							}
							if (edgeMap[edge] != null)
							{
								edge = (Edge)edgeMap[edge];
							}
							if (this.extrusionEdge != null && edgeMap[this.extrusionEdge] != null)
							{
								this.extrusionEdge = (Edge)edgeMap[this.extrusionEdge];
							}
							if (this.edgeUnderCursor != null && edgeMap[this.edgeUnderCursor] != null)
							{
								this.edgeUnderCursor = (Edge)edgeMap[this.edgeUnderCursor];
							}
							foreach (PolygonCreateOp.EdgeExtrusionUnit unit in this.edgeExtrusionUnits)
							{
								if (unit.initialEdge != null && edgeMap[unit.initialEdge] != null)
								{
									unit.initialEdge = (Edge)edgeMap[unit.initialEdge];
								}
							}
							// Flags are cleared on the tracked edges, then set on every edge still
							// in the component, so a flag stays true only for edges that survived
							// the rebuild. A loop edge and its new edge are kept together or
							// dropped together, which preserves the index pairing; for example,
							// losing loopEdges[2] also drops newEdges[2].
							ArrayList keptLoopEdges = new ArrayList();
							ArrayList keptNewEdges = new ArrayList();
							ArrayList keptBridgeEdges = new ArrayList();
							foreach (Edge loopEdge in loopEdges)
							{
								loopEdge.generalFlag = false;
							}
							foreach (Edge newEdge in newEdges)
							{
								newEdge.generalFlag = false;
							}
							foreach (Edge bridgeEdge in this.bridgeEdges)
							{
								bridgeEdge.generalFlag = false;
							}
							foreach (BaseEdge baseEdge in component.ar_Edges)
							{
								Edge componentEdge = (Edge)baseEdge;
								componentEdge.generalFlag = true;
							}
							for (int i = 0; i < loopEdges.Count; i++)
							{
								if (((Edge)loopEdges[i]).generalFlag && ((Edge)newEdges[i]).generalFlag)
								{
									keptLoopEdges.Add(loopEdges[i]);
									keptNewEdges.Add(newEdges[i]);
								}
							}
							foreach (Edge bridgeEdge in this.bridgeEdges)
							{
								if (bridgeEdge.generalFlag)
								{
									keptBridgeEdges.Add(bridgeEdge);
								}
							}
							loopEdges = keptLoopEdges;
							newEdges = keptNewEdges;
							this.bridgeEdges = keptBridgeEdges;
						}
						component.TidyUpSubobjectArrays();
						for (int i = 0; i < loopEdges.Count; i++)
						{
							Edge loopEdge = (Edge)loopEdges[i];
							Edge newEdge = (Edge)newEdges[i];
							// Each new edge is turned so its vertex A sits on the side of the loop
							// edge's vertex A: if an edge at loopEdges[i].VertA reaches
							// newEdge.VertB, the ends are swapped, and the search stops at the
							// first match.
							foreach (Edge adjacentEdge in BaseVertex.GetEdgeArray(loopEdge.GetVertA()))
							{
								if (adjacentEdge.GetVertA() == newEdge.GetVertB() || adjacentEdge.GetVertB() == newEdge.GetVertB())
								{
									BaseVertex swapVert = newEdge.GetVertA();
									BaseEdge.SetVertA(newEdge, newEdge.GetVertB());
									BaseEdge.SetVertB(newEdge, swapVert);
									break;
								}
							}
							Vector3 normal;
							if (normalTable[loopEdge] == null)
							{
								normal = Vector3.Zero;
							}
							else
							{
								normal = (Vector3)normalTable[loopEdge];
							}
							Vector3 direction;
							if (directionTable[loopEdge] == null)
							{
								direction = Vector3.Zero;
							}
							else
							{
								direction = (Vector3)directionTable[loopEdge];
							}
							PolygonCreateOp.EdgeExtrusionUnit newUnit = new PolygonCreateOp.EdgeExtrusionUnit(this, loopEdge, newEdge, edge, normal, direction);
							this.edgeExtrusionUnits.Add(newUnit);
							// The loop counts as closed when it has more than two edges and the
							// first and last share a vertex.
							this.isClosedEdgeLoop = false;
							if (loopEdges.Count > 2)
							{
								Edge firstEdge = (Edge)loopEdges[0];
								Edge lastEdge = (Edge)loopEdges[loopEdges.Count - 1];
								if (firstEdge.GetVertA() == lastEdge.GetVertA() || firstEdge.GetVertA() == lastEdge.GetVertB() || firstEdge.GetVertB() == lastEdge.GetVertA() || firstEdge.GetVertB() == lastEdge.GetVertB())
								{
									this.isClosedEdgeLoop = true;
								}
							}
							// The reported extrusion edge becomes the new edge built from the
							// clicked edge.
							if (loopEdge == edge)
							{
								this.extrusionEdge = newEdge;
							}
							foreach (Edge visibleEdge in newEdges)
							{
								component.ar_EdgeModelingAidInfos[visibleEdge.edgeIndexInArray].visibleAllTime = true;
							}
							foreach (Edge bridgeEdge in this.bridgeEdges)
							{
								component.ar_EdgeModelingAidInfos[bridgeEdge.edgeIndexInArray].visibleAllTime = true;
							}
						}
					}
					// Vertex units are created once per distinct vertex through the table, so
					// edges a-b and b-c give three units for a, b and c, not four.
					ArrayList extrusionEdges = new ArrayList();
					foreach (PolygonCreateOp.EdgeExtrusionUnit unit in this.edgeExtrusionUnits)
					{
						extrusionEdges.Add(unit.extrusionEdge);
						Edge unitEdge = unit.extrusionEdge;
						if (this.vertex_vertexExtrusionUnit_table[unitEdge.GetVertA()] == null)
						{
							PolygonCreateOp.VertexExtrusionUnit vertexUnitA = new PolygonCreateOp.VertexExtrusionUnit(this, (Vertex)unitEdge.GetVertA());
							this.vertex_vertexExtrusionUnit_table[unitEdge.GetVertA()] = vertexUnitA;
							this.vertexExtrusionUnits.Add(vertexUnitA);
						}
						if (this.vertex_vertexExtrusionUnit_table[unitEdge.GetVertB()] == null)
						{
							PolygonCreateOp.VertexExtrusionUnit vertexUnitB = new PolygonCreateOp.VertexExtrusionUnit(this, (Vertex)unitEdge.GetVertB());
							this.vertex_vertexExtrusionUnit_table[unitEdge.GetVertB()] = vertexUnitB;
							this.vertexExtrusionUnits.Add(vertexUnitB);
						}
					}
					// With no units, transformingEdges stays null from the reset at the start.
					if (extrusionEdges.Count > 0)
					{
						this.transformingEdges = extrusionEdges;
					}
					// Vertices removed while building are dropped from the update list before the
					// highlight is set on the moving edge.
					this.RemoveDeletedVerticesInUpdateVertices(component);
					this.modelDesigner.streamLineEngine.HighlightedEdge = this.extrusionEdge;
					result = true;
				}
				catch (Exception ex)
				{
					// On failure the temporary undo key is recovered to roll back the edits, and
					// the partial units and extrusion edge are cleared so no drag starts on broken
					// state.
					if (AbstractGraphicWindow.DebugingStatic)
					{
						MessageBox.Show(ex.ToString());
					}
					this.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
					this.ClearEdgeExtrusionInfo();
					this.extrusionEdge = null;
					result = false;
				}
			}
			// The cursor saved at the start is restored on every path, including failure and the
			// early fall-through for interior edges.
			this.graphicWindow.mainForm.Cursor = cursor;
			this.modelDesigner.graphicWindow.ResetCursor();
			return result;
		}
	}
}
