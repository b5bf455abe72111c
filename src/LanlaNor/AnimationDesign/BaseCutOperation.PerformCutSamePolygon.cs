using LanlaNor;
using SlimDX;
using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// An operator that can be performed on the UX that means "cut this face" "cut here" "cut here"
    /// </summary>
    public partial class BaseCutOperation: BaseModelingOperation
	{
		/// <summary>
		/// PerformCutSamePolygon
		/// </summary>
		private void PerformCutSamePolygon()
		{
			// okay we'll try to perform this function, but only on all polys of this component
			Component cmpm = null;
			// The cursor target is resolved in the order vertex, edge, polygon. The same priority
			// is used by the branches below and by both helper checks.
			if (underCursorVertex != null)
			{
				cmpm = (Component)underCursorVertex.component;
			}
			else if (underCursorEdge != null)
			{
				cmpm = (Component)underCursorEdge.component;
			}
			else if (underCursorPoly != null)
			{
				cmpm = (Component)underCursorPoly.component;
			}

			// now we need to save this component off
			ArrayList duplicatedPolyList = new ArrayList();
			// Snapshot the component's polygons before cutting. Anything not in this list
			// afterwards was made by the cut, and that is how the optimizer pass below finds the
			// new faces.
			if (cmpm != null)
			{
				foreach (Polygon pl in cmpm.ar_Polys)
				{
					if (pl != null)
					{
						duplicatedPolyList.Add(pl);
					}
				}
			}
			/*
			 * NOW WE DO THE DIFFERENT COMBOS FOR CUTTING
			 * */
			if (underCursorVertex != null)
			{
				if (initialVertex != null)
				{
					// both are vertex
					Vertex vertPrev = underCursorVertex;
					Edge outEdge;
					Util.CreateAnEdgeBtwTwoVertices((Component)underCursorVertex.component, initialVertex, underCursorVertex, out outEdge);
					
					((Component)underCursorVertex.component).UpdateMesh();
					((CharacterHolder)underCursorVertex.component.characterHolder).ComputeProfileData();

					// The end of this cut becomes the start of the next one, so cuts chain.
					// Clearing initialEdge leaves the next cut starting from a vertex.
					initialVertex = vertPrev;// saving over the info
					initialEdge = null;// this will be the path to take, so no worries

				}
				else if (initialEdge != null)
				{
					//we need to cut the edge, so we can create an edge from here to there:
					Vertex out1;
					Edge out2;
					Util.CreateAnEdgeBtwOneVertexAndOneEdge((Component)underCursorVertex.component, initialEdge, initialEdgePos, (Vertex)underCursorVertex, out out1, out out2);
					
					// I need to change the initial cut vertex to this one
					Vertex holdForSave = underCursorVertex;

					((Component)underCursorVertex.component).UpdateMesh();
					((CharacterHolder)underCursorVertex.component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialEdge = null;// this will be the path to take, so no worries

				}
				else if (initialPoly != null)
				{
					// find a point that is a vert off that point
					LanlaNor.Vertex vertPlus01 = null;
					// Use the first vertex of the polygon that isn't the picked vertex as the
					// reference vertex. ExtraCutVertexA replaces it when it is set. If the polygon
					// has no other vertex, null is passed.
					foreach (Vertex vert in BasePolygon.GetVertexArray(initialPoly))
					{
						if (vert != underCursorVertex)
						{
							vertPlus01 = vert;
							break;
						}
					}
					Vertex cutV1 = null;
					Edge cEdge = null;
					Util.CutPolygonAtOnePointFromVertex((Component)underCursorVertex.component, initialPoly, initialPolyPt, initialPolyPtTxU, initialPolyPtTxV, (Vertex)underCursorVertex, ExtraCutVertexA != null ? ExtraCutVertexA : vertPlus01, ExtraCutVertexB, out cutV1, out cEdge);
                    
					// I need to change the initial cut vertex to this one
                    Vertex vertPrev = underCursorVertex;
                    

					((Component)underCursorVertex.component).UpdateMesh();
					((CharacterHolder)underCursorVertex.component.characterHolder).ComputeProfileData();

					initialVertex = vertPrev;// saving over the info
					initialPoly = null;// this will be the path to take, so no worries

				}
			}
			else if (underCursorEdge != null)
			{
				if (initialVertex != null)
				{
					//we need to cut the edge, so we can create an edge from here to there:
					Vertex out1;
					Edge out2;
					Util.CreateAnEdgeBtwOneVertexAndOneEdge((Component)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component, underCursorEdge, underCursorEdgePos, (Vertex)initialVertex, out out1, out out2);

					// I need to change the initial cut vertex to this one
					Vertex holdForSave = out1;

					((Component)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component).UpdateMesh();
					((CharacterHolder)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialEdge = null;// this will be the path to take, so no worries


				}
				else if (initialEdge != null)
				{
					//we need to cut the edge, so we can create an edge from here to there:
					//both are edge
                    Vertex outCut0;
					Vertex outCut1;
					Edge outEdge1;
					Util.CreateAnEdgeBtwTwoEdges((Component)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component, initialEdge, initialEdgePos, underCursorEdge, underCursorEdgePos, out outCut0, out outCut1, out outEdge1);

					// I need to change the initial cut vertex to this one
					Vertex holdForSave = outCut1;

					((Component)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component).UpdateMesh();
					((CharacterHolder)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialEdge = null;// this will be the path to take, so no worries


				}
				else if (initialPoly != null)
				{
					// find a point that is a vert off that point
					LanlaNor.Vertex vertPlus01 = null;
					foreach (Vertex vert in BasePolygon.GetVertexArray(initialPoly))
					{
						// The reference vertex must not be an end of the cursor edge, so both ends
						// are skipped.
						if (vert != BaseEdge.GetVertA(underCursorEdge) && vert != BaseEdge.GetVertB(underCursorEdge))
						{
							vertPlus01 = vert;
							break;
						}
					}
					Vertex cutV1;
					Vertex cutV2;
					Edge cEdge;
					Util.CutPolygonAtOnePointFromEdge((Component)initialPoly.component, initialPoly, initialPolyPt, initialPolyPtTxU, initialPolyPtTxV, underCursorEdge, underCursorEdgePos, ExtraCutVertexA != null ? ExtraCutVertexA : vertPlus01, ExtraCutVertexB, out cutV1, out cutV2, out cEdge);
					
					// I need to change the initial cut vertex to this one
					Vertex holdForSave = cutV1;
					

					((Component)initialPoly.component).UpdateMesh();
					((CharacterHolder)initialPoly.component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialPoly = null;// this will be the path to take, so no worries

				}
			}
			else if (underCursorPoly != null)
			{
				if (initialVertex != null)
				{
					LanlaNor.Vertex vertPlus01 = null;
					foreach (Vertex vert in BasePolygon.GetVertexArray(underCursorPoly))
					{
						// Skip the starting vertex so the reference differs from the cut's start
						// point.
						if (vert != initialVertex)
						{
							vertPlus01 = vert;
							break;
						}
					}
					Vertex outCut0, outCut1;
					Edge outEdge;
					Util.CutPolygonAtOnePointFromVertex((Component)initialVertex.component, underCursorPoly, underCursorPolyPt, underCursorPolyPtTxU, underCursorPolyPtTxV, (Vertex)initialVertex, ExtraCutVertexA != null ? ExtraCutVertexA : vertPlus01, ExtraCutVertexB, out outCut0, out outEdge);
					
					// I need to change the initial cut vertex to this one
					Vertex holdForSave =outCut0;
					((Component)initialVertex.component).UpdateMesh();
					((CharacterHolder)initialVertex.component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialEdge = null;// this will be the path to take, so no worries

				}
				else if (initialEdge != null)
				{
					LanlaNor.Vertex vertPlus01 = null;
					foreach (Vertex vert in BasePolygon.GetVertexArray(underCursorPoly))
					{
						// Both ends of the start edge are skipped for the same reason as above.
						if (vert != BaseEdge.GetVertA(initialEdge) && vert != BaseEdge.GetVertB(initialEdge))
						{
							vertPlus01 = vert;
							break;
						}
					}
					Vertex cut0, cut1;
					Edge outEdge;
					Util.CutPolygonAtOnePointFromEdge((Component)((Vertex)BaseEdge.GetVertA(initialEdge)).component, underCursorPoly, underCursorPolyPt, underCursorPolyPtTxU, underCursorPolyPtTxV, initialEdge, initialEdgePos, ExtraCutVertexA != null ? ExtraCutVertexA : vertPlus01, ExtraCutVertexB, out cut0, out cut1, out outEdge);
					// I need to change the initial cut vertex to this one
					Vertex holdForSave = cut1;
					((Component)((Vertex)BaseEdge.GetVertA(initialEdge)).component).UpdateMesh();
					((CharacterHolder)((Vertex)BaseEdge.GetVertA(initialEdge)).component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialEdge = null;// this will be the path to take, so no worries

				}
				else if (initialPoly != null)
				{
					// both are poly
					Vertex firstVert = (Vertex)initialPoly.component.ar_Vertexs[initialPoly.component.ar_PolyVertexInfos[initialPoly.polyIndexInArray].vertex0];
					LanlaNor.Vertex vertPlus01 = null;
					foreach (Vertex vert in BasePolygon.GetVertexArray(underCursorPoly))
					{
						if (vert != firstVert)
						{
							vertPlus01 = vert;
							break;
						}
					}
					ArrayList cutPoints = new ArrayList();
					// The cut points go in pick order, start then cursor. The texture coordinate
					// list must keep the same order, with one Vector2 per point.
					cutPoints.Add(initialPolyPt);
					cutPoints.Add(underCursorPolyPt);
					ArrayList cutPointsTxU = new ArrayList();
					cutPointsTxU.Add(new Vector2(initialPolyPtTxU, initialPolyPtTxV));
					cutPointsTxU.Add(new Vector2(underCursorPolyPtTxU, underCursorPolyPtTxV));
					ArrayList outVertexes;
					ArrayList outPolys;
					Util.CutPolygonAtPolyPoints((Component)firstVert.component, initialPoly, cutPoints, cutPointsTxU, ExtraCutVertexC != null ? ExtraCutVertexC : firstVert, ExtraCutVertexA != null ? ExtraCutVertexA : vertPlus01, ExtraCutVertexD, ExtraCutVertexB, out outVertexes, out outPolys);
					
					// I need to change the initial cut vertex to this one
					Vertex holdForSave = (Vertex)outVertexes[outVertexes.Count - 1];
					((Component)underCursorPoly.component).UpdateMesh();
					((CharacterHolder)underCursorPoly.component.characterHolder).ComputeProfileData();

					initialVertex = holdForSave;// saving over the info
					initialPoly = null;// this will be the path to take, so no worries

				}
			}

			// now we run the optimizer on the polys that were newly created
			// get the nodes that we didn't create and set the flag false
			foreach (Polygon pl in cmpm.ar_Polys)
			{
				if (pl != null)
				{
					// Mark every polygon, then clear the mark on the ones saved before the cut.
					// Only the polygons the cut created stay marked. This depends on generalFlag
					// being free for this use at this point.
					pl.generalFlag = true;
				}
			}
			foreach (Polygon pl in duplicatedPolyList)
			{
				// Every entry here was checked for null when it was saved, so no check is needed
				// again.
				pl.generalFlag = false;
			}

			foreach (Polygon pl in cmpm.ar_Polys)
			{
				if (pl != null)
				{
					if (pl.generalFlag == true)
					{
						// Only the newly created faces get optimized, so faces the user made
						// earlier are left as they were.
						Util.OptimizePolyTriangleFace(pl);
					}
				}
			}



			// Cursor state is cleared after the cut so the next pick starts fresh.
			CleartUnderCursorVertexPrev();

		}
		
        /// <summary>
		/// IsInitialItemUnderCursorItemSamePolygon
		/// </summary>
		/// <param name="poly"></param>
		/// <returns></returns>
		private bool IsInitialItemUnderCursorItemSamePolygon(out Polygon poly)
		{
			// poly stays null whenever false is returned.
			poly = null;
			ArrayList initialPolyList = null;
			ArrayList underPoly = null;
			if (underCursorVertex != null)
			{
				// A vertex counts as touching every polygon reached through its smooth groups.
				underPoly = BaseVertex.GetAllPolysFromSmoothGroups(underCursorVertex);
			}
			else if (underCursorEdge != null)
			{
				underPoly = new ArrayList();
				// Edges on a border have only one polygon, so each side is added only when it is
				// present.
				if (BaseEdge.GetPolyA(underCursorEdge) != null)
				{
					underPoly.Add(BaseEdge.GetPolyA(underCursorEdge));
				}
				if (BaseEdge.GetPolyB(underCursorEdge) != null)
				{
					underPoly.Add(BaseEdge.GetPolyB(underCursorEdge));
				}
			}
			else if (underCursorPoly != null)
			{
				underPoly = new ArrayList();
				underPoly.Add(underCursorPoly);
			}

			if (initialVertex != null)
			{
				initialPolyList = BaseVertex.GetAllPolysFromSmoothGroups(initialVertex);
			}
			else if (initialEdge != null)
			{
				initialPolyList = new ArrayList();
				if (BaseEdge.GetPolyA(initialEdge) != null)
				{
					initialPolyList.Add(BaseEdge.GetPolyA(initialEdge));
				}
				if (BaseEdge.GetPolyB(initialEdge) != null)
				{
					initialPolyList.Add(BaseEdge.GetPolyB(initialEdge));
				}
			}
			else if (initialPoly != null)
			{
				initialPolyList = new ArrayList();
				initialPolyList.Add(initialPoly);
			}
			// If either side picked nothing, the result is false.
			if (initialPolyList != null && underPoly != null)
			{
				foreach (Polygon poly1 in initialPolyList)
				{
					// The first shared polygon in initialPolyList order wins. Other shared
					// polygons are ignored.
					if (underPoly.Contains(poly1))
					{
						poly = poly1;
						return true;
					}

				}
			}
			return false;
		}
		
        /// <summary>
		/// IsInitialItemUnderCursorItemSameComponent
		/// </summary>
		/// <returns></returns>
		private bool IsInitialItemUnderCursorItemSameComponent()
		{
			Component underCursorComponent = null;
			Component initialComponent = null;
			if (underCursorVertex != null)
			{
				underCursorComponent = (Component)underCursorVertex.component;
			}
			else if (underCursorEdge != null)
			{
				// An edge's component is taken from its vertex A.
				underCursorComponent = (Component)((Vertex)BaseEdge.GetVertA(underCursorEdge)).component;
			}
			else if (underCursorPoly != null)
			{
				underCursorComponent = (Component)underCursorPoly.component;
			}

			if (initialVertex != null)
			{
				initialComponent = (Component)initialVertex.component;
			}
			else if (initialEdge != null)
			{
				initialComponent = (Component)((Vertex)BaseEdge.GetVertA(initialEdge)).component;
			}
			else if (initialPoly != null)
			{
				initialComponent = (Component)initialPoly.component;
			}
			// The null checks are needed because two null components would compare equal.
			if (underCursorComponent == initialComponent && underCursorComponent != null && initialComponent != null)
			{
				return true;
			}
			return false;
		}

	}
}
