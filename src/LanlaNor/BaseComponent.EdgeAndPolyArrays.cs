/*
 * Manages a component's edge and polygon storage as sets of parallel arrays that share one slot
 * index, where each BaseEdge or BasePolygon records its own slot in edgeIndexInArray or
 * polyIndexInArray. Removing an item only nulls its slot and lowers the live count, which leaves
 * holes. ExpandEdgeArray and ExpandPolyArray grow every parallel array together. TidyUpEdgeArray
 * and TidyUpPolyArray compact the arrays and rewrite every stored index that points into them,
 * across vertex, polygon and edge records. Polygons moved or copied from another component are
 * appended after lastPolyIndex and bring their per-slot attributes with them, while the nested
 * MeshEdge and MeshPoint classes link points through edges that carry up to two faces.
 */
namespace LanlaNor
{
	using SlimDX;
	using System;
	using System.Collections;

	public partial class BaseComponent
	{
		private static System.Collections.ArrayList meshUpdateLoaders = new ArrayList();
		private static System.Collections.ArrayList meshUpdateLoaderThreads = new ArrayList();
		public static int maxNumberVertices = int.MaxValue;
		public static int maxNumberFaces = int.MaxValue;
		public static bool AllowCustomNormalTransformOnSoftArea = true;
		private static ArrayList manualResetEvents = new ArrayList();

		/// <summary>
		/// Nulls the slot and lowers totalNumEdges, but leaves lastEdgeIndex and all parallel
		/// arrays untouched, so a hole remains until TidyUpEdgeArray runs. Out-of-range indices and
		/// slots that are already null are ignored, so removing index 3 twice lowers the count only
		/// once.
		/// </summary>
		public virtual void RemoveEdgeFromArray(int index)
		{
			if (index > -1 && (index < this.ar_Edges.Length) && (this.ar_Edges[index] != null))
			{
				this.ar_Edges[index] = null;
				this.totalNumEdges--;
			}
		}

		/// <summary>
		/// Removal goes through the edge's stored edgeIndexInArray, so that index must be current
		/// for this component. A null edge is ignored.
		/// </summary>
		public virtual void RemoveEdgeFromArray(BaseEdge edge)
		{
			if ((edge != null) && BaseEdge.ContainedInComponent(edge))
			{
				this.RemoveEdgeFromArray(edge.edgeIndexInArray);
			}
		}

		/// <summary>
		/// The foreach casts each entry to BaseEdge, so the list must hold only edges. A null or
		/// empty list does nothing.
		/// </summary>
		public virtual void RemoveEdgesFromArray(ArrayList edgesIn)
		{
			if ((edgesIn != null) && (edgesIn.Count > 0))
			{
				foreach (BaseEdge edge in edgesIn)
				{
					this.RemoveEdgeFromArray(edge);
				}
			}
		}

		public virtual void RemoveEdgesFromArray(BaseEdge[] edgesIn)
		{
			if ((edgesIn != null) && (edgesIn.Length > 0))
			{
				foreach (BaseEdge edge in edgesIn)
				{
					this.RemoveEdgeFromArray(edge);
				}
			}
		}

		/// <summary>
		/// The foreach unboxes each entry as int, so the list must hold only boxed ints. Invalid
		/// indices and empty slots are skipped by the single-index overload.
		/// </summary>
		public virtual void RemoveEdgesByIndicesFromArray(ArrayList edgesIndices)
		{
			if ((edgesIndices != null) && (edgesIndices.Count > 0))
			{
				foreach (int index in edgesIndices)
				{
					this.RemoveEdgeFromArray(index);
				}
			}
		}

		public virtual void RemoveEdgesByIndicesFromArray(int[] edgesIndices)
		{
			if ((edgesIndices != null) && (edgesIndices.Length > 0))
			{
				foreach (int index in edgesIndices)
				{
					this.RemoveEdgeFromArray(index);
				}
			}
		}

		/// <summary>
		/// Removes slots startIndex through startIndex + count - 1, so a start of 5 with a count of
		/// 3 clears slots 5, 6 and 7. Each slot outside the array is skipped on its own.
		/// </summary>
		public virtual void RemoveEdgesByRangeFromArray(int startIndex, int count)
		{
			if (count > 0)
			{
				for (int i = startIndex; i < (startIndex + count); i++)
				{
					this.RemoveEdgeFromArray(i);
				}
			}
		}

		/// <summary>
		/// Drops all edges and their parallel data at once. Setting lastEdgeIndex to -1 makes the
		/// next growth start at slot 0. Edge indices held in vertex and polygon records are not
		/// touched here.
		/// </summary>
		public virtual void ClearEdgeArray()
		{
			this.totalNumEdges = 0;
			this.lastEdgeIndex = -1;
			this.ar_Edges = new BaseEdge[0];
			this.ar_EdgeGeometryInfos = new EdgeGeometryInfo[0];
			this.ar_EdgeSubdCreaseValues = new EdgeSubdCreaseValues[0];
			this.ar_BaseEdgeThreadingFlags = new bool[0];
		}

		/// <summary>
		/// Returns the live edges in slot order and skips holes. Later changes to the list do not
		/// affect the array.
		/// </summary>
		public System.Collections.ArrayList ConvertEdgeArrayToArrayList()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (BaseEdge edge in this.ar_Edges)
			{
				if (edge != null)
				{
					list.Add(edge);
				}
			}
			return list;
		}

		/// <summary>
		/// The requested amount is the number of free slots needed after lastEdgeIndex, and free
		/// slots already present are subtracted first. With Length 10 and lastEdgeIndex 7 there are
		/// 2 free slots, so a request for 5 grows every array to 13 and a request for 2 grows
		/// nothing.
		/// </summary>
		public virtual void ExpandEdgeArray(int amount)
		{
			amount = amount - ((this.ar_Edges.Length - 1) - this.lastEdgeIndex);
			if (amount > 0)
			{
				int i;
				int length = this.ar_Edges.Length + amount;
				BaseEdge[] arEdges = new BaseEdge[length];
				if (this.ar_Edges.Length != 0)
				{
					this.ar_Edges.CopyTo(arEdges, 0);
				}
				this.ar_Edges = arEdges;
				EdgeGeometryInfo[] edgeGeometryInfoArray = new EdgeGeometryInfo[length];
				if (this.ar_EdgeGeometryInfos.Length != 0)
				{
					this.ar_EdgeGeometryInfos.CopyTo(edgeGeometryInfoArray, 0);
				}
				this.ar_EdgeGeometryInfos = edgeGeometryInfoArray;
				EdgeSubdCreaseValues[] edgeSubdCreaseValuesArray = new EdgeSubdCreaseValues[length];
				if (this.ar_EdgeSubdCreaseValues.Length != 0)
				{
					this.ar_EdgeSubdCreaseValues.CopyTo(edgeSubdCreaseValuesArray, 0);
				}
				this.ar_EdgeSubdCreaseValues = edgeSubdCreaseValuesArray;
				// Threading flags are reallocated rather than copied, so every flag reads false
				// after growth.
				this.ar_BaseEdgeThreadingFlags = new bool[length];
				// Only the new tail slots are initialised. A value of -1 marks no vertex and no
				// adjacent polygon, and crease values start at zero.
				for (i = 0; i < amount; i++)
				{
					this.ar_EdgeGeometryInfos[(length - amount) + i].vertA = -1;
					this.ar_EdgeGeometryInfos[(length - amount) + i].vertB = -1;
					this.ar_EdgeGeometryInfos[(length - amount) + i].polyA = -1;
					this.ar_EdgeGeometryInfos[(length - amount) + i].polyB = -1;
					this.ar_EdgeSubdCreaseValues[(length - amount) + i].creaseWeight = 0f;
					this.ar_EdgeSubdCreaseValues[(length - amount) + i].creaseBias = 0f;
					this.ar_EdgeSubdCreaseValues[(length - amount) + i].creaseBiasWeightA = 0f;
					this.ar_EdgeSubdCreaseValues[(length - amount) + i].creaseBiasWeightB = 0f;
					this.ar_EdgeSubdCreaseValues[(length - amount) + i].creaseGroup = 0;
				}
			}
		}

		/// <summary>
		/// Compacts the edge arrays so that live edges occupy slots 0 to count - 1, then rewrites
		/// every edge index stored by vertices and polygons. Trailing spare capacity is dropped
		/// along with the holes.
		/// </summary>
		public virtual void TidyUpEdgeArray()
		{
			int cnt = 0;
			// Only slots up to lastEdgeIndex can hold edges, so the count stops there.
			for (int i = 0; i <= this.lastEdgeIndex; i++)
			{
				if (this.ar_Edges[i] != null)
				{
					cnt++;
				}
			}
			// Work is skipped only when every slot of the array is live. Any hole or unused tail
			// capacity triggers compaction.
			if (cnt != this.ar_Edges.Length)
			{
				int cnt2;
				int cnt3;
				// indexRemaps maps each old live slot to its new slot; with live edges at 0, 2 and
				// 3 it maps 0 to 0, 2 to 1 and 3 to 2. Entries for empty slots stay 0, so a vertex
				// or polygon that still referred to a removed edge would be rewritten to slot 0.
				// Such references must therefore be gone before this call.
				int[] indexRemaps = new int[this.ar_Edges.Length];
				cnt2 = 0;
				cnt3 = 0;
				while (cnt3 <= this.lastEdgeIndex)
				{
					if (this.ar_Edges[cnt3] != null)
					{
						indexRemaps[cnt3] = cnt2;
						cnt2++;
					}
					cnt3++;
				}
				BaseEdge[] tmpPointer = new BaseEdge[cnt];
				EdgeGeometryInfo[] tmpInfos = new EdgeGeometryInfo[cnt];
				EdgeSubdCreaseValues[] tmpCreaseValues = new EdgeSubdCreaseValues[cnt];
				cnt2 = 0;
				cnt3 = 0;
				while (cnt3 <= this.lastEdgeIndex)
				{
					if (this.ar_Edges[cnt3] != null)
					{
						tmpPointer[cnt2] = this.ar_Edges[cnt3];
						cnt2++;
					}
					cnt3++;
				}
				// Geometry and crease data are gathered in the same order as the edges, so each
				// slot's data stays with its edge.
				cnt2 = 0;
				cnt3 = 0;
				while (cnt3 <= this.lastEdgeIndex)
				{
					if (this.ar_Edges[cnt3] != null)
					{
						tmpInfos[cnt2] = this.ar_EdgeGeometryInfos[cnt3];
						cnt2++;
					}
					cnt3++;
				}
				this.ar_EdgeGeometryInfos = tmpInfos;
				cnt2 = 0;
				cnt3 = 0;
				while (cnt3 <= this.lastEdgeIndex)
				{
					if (this.ar_Edges[cnt3] != null)
					{
						tmpCreaseValues[cnt2] = this.ar_EdgeSubdCreaseValues[cnt3];
						cnt2++;
					}
					cnt3++;
				}
				this.ar_EdgeSubdCreaseValues = tmpCreaseValues;
				// The edge array is swapped in only at this point because the copy loops above
				// test the old array for holes.
				this.ar_Edges = tmpPointer;
				// Threading flags are reallocated at the new size, so all of them read false
				// afterwards.
				this.ar_BaseEdgeThreadingFlags = new bool[cnt];
				// Each edge is given its new slot, so later removals by edge find the right index.
				for (int j = 0; j < this.ar_Edges.Length; j++)
				{
					this.ar_Edges[j].edgeIndexInArray = j;
				}
				this.lastEdgeIndex = this.ar_Edges.Length - 1;
				// A vertex keeps its first eight edge indices in edge0 to edge7 and any further
				// ones in edgesExtended. Only the first numEdges entries are remapped.
				for (int k = 0; k <= this.lastVertexIndex; k++)
				{
					if (this.ar_Vertexs[k] != null)
					{
						int edgeIndex;
						for (int m = 0; m < this.ar_VertexEdgeInfos[k].numEdges; m++)
						{
							switch (m)
							{
								case 0:
									this.ar_VertexEdgeInfos[k].edge0 = indexRemaps[this.ar_VertexEdgeInfos[k].edge0];
									break;

								case 1:
									this.ar_VertexEdgeInfos[k].edge1 = indexRemaps[this.ar_VertexEdgeInfos[k].edge1];
									break;

								case 2:
									this.ar_VertexEdgeInfos[k].edge2 = indexRemaps[this.ar_VertexEdgeInfos[k].edge2];
									break;

								case 3:
									this.ar_VertexEdgeInfos[k].edge3 = indexRemaps[this.ar_VertexEdgeInfos[k].edge3];
									break;

								case 4:
									this.ar_VertexEdgeInfos[k].edge4 = indexRemaps[this.ar_VertexEdgeInfos[k].edge4];
									break;

								case 5:
									this.ar_VertexEdgeInfos[k].edge5 = indexRemaps[this.ar_VertexEdgeInfos[k].edge5];
									break;

								case 6:
									this.ar_VertexEdgeInfos[k].edge6 = indexRemaps[this.ar_VertexEdgeInfos[k].edge6];
									break;

								case 7:
									this.ar_VertexEdgeInfos[k].edge7 = indexRemaps[this.ar_VertexEdgeInfos[k].edge7];
									break;

								default:
									// Edge number 8 sits at edgesExtended[0], so the tenth edge (m
									// = 9) is edgesExtended[1].
									edgeIndex = m - 8;
									this.ar_VertexEdgeInfos[k].edgesExtended[edgeIndex] = indexRemaps[this.ar_VertexEdgeInfos[k].edgesExtended[edgeIndex]];
									break;
							}
						}
					}
				}
				// A polygon stores four edge indices inline in edge0 to edge3 and the rest in
				// edgesExtended, so edge slot 5 maps to edgesExtended[1].
				for (int n = 0; n <= this.lastPolyIndex; n++)
				{
					if (this.ar_Polys[n] != null)
					{
						int edgeIndex;
						for (int edgeSlot = 0; edgeSlot < this.ar_PolyEdgeInfos[n].numEdges_XXX; edgeSlot++)
						{
							switch (edgeSlot)
							{
								case 0:
									this.ar_PolyEdgeInfos[n].edge0 = indexRemaps[this.ar_PolyEdgeInfos[n].edge0];
									break;

								case 1:
									this.ar_PolyEdgeInfos[n].edge1 = indexRemaps[this.ar_PolyEdgeInfos[n].edge1];
									break;

								case 2:
									this.ar_PolyEdgeInfos[n].edge2 = indexRemaps[this.ar_PolyEdgeInfos[n].edge2];
									break;

								case 3:
									this.ar_PolyEdgeInfos[n].edge3 = indexRemaps[this.ar_PolyEdgeInfos[n].edge3];
									break;

								default:
									edgeIndex = edgeSlot - 4;
									this.ar_PolyEdgeInfos[n].edgesExtended[edgeIndex] = indexRemaps[this.ar_PolyEdgeInfos[n].edgesExtended[edgeIndex]];
									break;
							}
						}
					}
				}
			}
		}

		public virtual void SaveCurrentEdgeArrayInfos()
		{
		}

		/// <summary>
		/// Releases only the saved crease values and leaves the live edge arrays unaffected.
		/// </summary>
		public virtual void ClearSavedEdgeArrayInfos()
		{
			this.ar_EdgeSubdCreaseValuesSaved = null;
		}

		public virtual void RestoreEdgeData(BaseEdge edge)
		{
		}

		/// <summary>
		/// Clears every flag in place without reallocating, so the array keeps its length.
		/// </summary>
		public void ResetEdgeThreadingFlags()
		{
			for (int i = 0; i < this.ar_BaseEdgeThreadingFlags.Length; i++)
			{
				this.ar_BaseEdgeThreadingFlags[i] = false;
			}
		}

		/// <summary>
		/// The polygon's old slot is read before AddPolyIntoArray, which overwrites
		/// polyIndexInArray and component. That old slot is then used to pull the per-slot
		/// attributes from the source. The source component's slot is not cleared here.
		/// </summary>
		public virtual void MovePolyFromOtherComponent(BaseComponent sourceComponent, BasePolygon poly)
		{
			int polyIndex = poly.polyIndexInArray;
			this.AddPolyIntoArray(poly);
			this.CopyPolyAttributes(poly, sourceComponent, polyIndex);
		}

		/// <summary>
		/// The source polygon supplies the component and the slot to copy from, while poly is a
		/// separate object that receives the new slot. The source keeps its own entry.
		/// </summary>
		public virtual void CopyPolyFromOtherComponent(BasePolygon sourcePoly, BasePolygon poly)
		{
			BaseComponent sourceComponent = sourcePoly.component;
			int polyIndex = sourcePoly.polyIndexInArray;
			this.AddPolyIntoArray(poly);
			this.CopyPolyAttributes(poly, sourceComponent, polyIndex);
		}

		/// <summary>
		/// Copies every per-slot attribute from indexPrev in sourceComponent into poly's current
		/// slot here, so poly must already have been added to this component. Vertex and edge
		/// indices are copied unchanged, so they still follow the source component's numbering.
		/// </summary>
		public void CopyPolyAttributes(BasePolygon poly, BaseComponent sourceComponent, int indexPrev)
		{
			this.ar_BasePolygonFrontFacingInfos0[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonFrontFacingInfos0[indexPrev];
			this.ar_BasePolygonFrontFacingInfos1[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonFrontFacingInfos1[indexPrev];
			this.ar_BasePolygonFrontFacingInfos2[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonFrontFacingInfos2[indexPrev];
			this.ar_BasePolygonFrontFacingInfos3[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonFrontFacingInfos3[indexPrev];
			this.ar_BasePolygonBackFacingInfos0[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonBackFacingInfos0[indexPrev];
			this.ar_BasePolygonBackFacingInfos1[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonBackFacingInfos1[indexPrev];
			this.ar_BasePolygonBackFacingInfos2[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonBackFacingInfos2[indexPrev];
			this.ar_BasePolygonBackFacingInfos3[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonBackFacingInfos3[indexPrev];
			this.ar_BasePolygonVisibleInfos0[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonVisibleInfos0[indexPrev];
			this.ar_BasePolygonVisibleInfos1[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonVisibleInfos1[indexPrev];
			this.ar_BasePolygonVisibleInfos2[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonVisibleInfos2[indexPrev];
			this.ar_BasePolygonVisibleInfos3[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonVisibleInfos3[indexPrev];
			this.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray] = sourceComponent.ar_BasePolygonModelingAidInfos[indexPrev];
			this.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX = sourceComponent.ar_PolyVertexInfos[indexPrev].numVertexs_XXX;
			this.ar_PolyVertexInfos[poly.polyIndexInArray].vertex0 = sourceComponent.ar_PolyVertexInfos[indexPrev].vertex0;
			this.ar_PolyVertexInfos[poly.polyIndexInArray].vertex1 = sourceComponent.ar_PolyVertexInfos[indexPrev].vertex1;
			this.ar_PolyVertexInfos[poly.polyIndexInArray].vertex2 = sourceComponent.ar_PolyVertexInfos[indexPrev].vertex2;
			this.ar_PolyVertexInfos[poly.polyIndexInArray].vertex3 = sourceComponent.ar_PolyVertexInfos[indexPrev].vertex3;
			// The extended vertex list is copied into a new array so the two components do not
			// share it. When the source has no extended list, the destination entry is left as it
			// is.
			if (sourceComponent.ar_PolyVertexInfos[indexPrev].vertexsExtended != null)
			{
				this.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended = new int[sourceComponent.ar_PolyVertexInfos[indexPrev].vertexsExtended.Length];
				for (int i = 0; i < sourceComponent.ar_PolyVertexInfos[indexPrev].vertexsExtended.Length; i++)
				{
					this.ar_PolyVertexInfos[poly.polyIndexInArray].vertexsExtended[i] = sourceComponent.ar_PolyVertexInfos[indexPrev].vertexsExtended[i];
				}
			}
			this.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX = sourceComponent.ar_PolyEdgeInfos[indexPrev].numEdges_XXX;
			this.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0 = sourceComponent.ar_PolyEdgeInfos[indexPrev].edge0;
			this.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1 = sourceComponent.ar_PolyEdgeInfos[indexPrev].edge1;
			this.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2 = sourceComponent.ar_PolyEdgeInfos[indexPrev].edge2;
			this.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3 = sourceComponent.ar_PolyEdgeInfos[indexPrev].edge3;
			// Extended edge indices get their own new array for the same reason, and are likewise
			// left as they are when the source has none.
			if (sourceComponent.ar_PolyEdgeInfos[indexPrev].edgesExtended != null)
			{
				this.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended = new int[sourceComponent.ar_PolyEdgeInfos[indexPrev].edgesExtended.Length];
				for (int j = 0; j < sourceComponent.ar_PolyEdgeInfos[indexPrev].edgesExtended.Length; j++)
				{
					this.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[j] = sourceComponent.ar_PolyEdgeInfos[indexPrev].edgesExtended[j];
				}
			}
		}

		/// <summary>
		/// Sets the owner, then appends after lastPolyIndex; holes left by removal are never
		/// reused. When the array is full, ExpandPolyArray(1) finds no free slots and grows by
		/// exactly one, so n appends to a full array reallocate every parallel array n times.
		/// Calling ExpandPolyArray(n) beforehand avoids that.
		/// </summary>
		public virtual void AddPolyIntoArray(BasePolygon poly)
		{
			poly.component = this;
			if (this.lastPolyIndex == (this.ar_Polys.Length - 1))
			{
				this.ExpandPolyArray(1);
			}
			int index = this.lastPolyIndex + 1;
			this.ar_Polys[index] = poly;
			this.ar_Polys[index].polyIndexInArray = index;
			this.lastPolyIndex++;
			this.totalNumPolys++;
		}

		/// <summary>
		/// Works like the edge version: it nulls the slot and lowers totalNumPolys, keeping
		/// lastPolyIndex and the parallel data until TidyUpPolyArray runs. Invalid indices and
		/// empty slots are ignored, so duplicates lower the count only once.
		/// </summary>
		public virtual void RemovePolyFromArray(int index)
		{
			if (index > -1 && (index < this.ar_Polys.Length) && (this.ar_Polys[index] != null))
			{
				this.ar_Polys[index] = null;
				this.totalNumPolys--;
			}
		}

		/// <summary>
		/// Relies on polyIndexInArray being the polygon's slot in this component. A null polygon is
		/// ignored.
		/// </summary>
		public virtual void RemovePolyFromArray(BasePolygon poly)
		{
			if ((poly != null) && BasePolygon.ContainedInComponent(poly))
			{
				this.RemovePolyFromArray(poly.polyIndexInArray);
			}
		}

		/// <summary>
		/// The foreach casts each entry to BasePolygon, so the list must hold only polygons.
		/// </summary>
		public virtual void RemovePolysFromArray(ArrayList polysIn)
		{
			if ((polysIn != null) && (polysIn.Count > 0))
			{
				foreach (BasePolygon poly in polysIn)
				{
					this.RemovePolyFromArray(poly);
				}
			}
		}

		public virtual void RemovePolysFromArray(BasePolygon[] polysIn)
		{
			if ((polysIn != null) && (polysIn.Length > 0))
			{
				foreach (BasePolygon poly in polysIn)
				{
					this.RemovePolyFromArray(poly);
				}
			}
		}

		/// <summary>
		/// Entries are unboxed as int, so the list must hold only boxed ints.
		/// </summary>
		public virtual void RemovePolysByIndicesFromArray(ArrayList polysIndices)
		{
			if ((polysIndices != null) && (polysIndices.Count > 0))
			{
				foreach (int index in polysIndices)
				{
					this.RemovePolyFromArray(index);
				}
			}
		}

		public virtual void RemovePolysByIndicesFromArray(int[] polysIndices)
		{
			if ((polysIndices != null) && (polysIndices.Length > 0))
			{
				foreach (int index in polysIndices)
				{
					this.RemovePolyFromArray(index);
				}
			}
		}

		/// <summary>
		/// Clears slots startIndex through startIndex + count - 1, skipping any slot outside the
		/// array.
		/// </summary>
		public virtual void RemovePolysByRangeFromArray(int startIndex, int count)
		{
			if (count > 0)
			{
				for (int i = startIndex; i < (startIndex + count); i++)
				{
					this.RemovePolyFromArray(i);
				}
			}
		}

		/// <summary>
		/// Resets every polygon array to empty and sets lastPolyIndex to -1. Edge records that name
		/// adjacent polygons are left unchanged.
		/// </summary>
		public virtual void ClearPolyArray()
		{
			this.totalNumPolys = 0;
			this.lastPolyIndex = -1;
			this.ar_Polys = new BasePolygon[0];
			this.ar_BasePolygonThreadingFlags = new bool[0];
			this.ar_BasePolygonFrontFacingInfos0 = new BasePolygonFrontFacingInfo[0];
			this.ar_BasePolygonFrontFacingInfos1 = new BasePolygonFrontFacingInfo[0];
			this.ar_BasePolygonFrontFacingInfos2 = new BasePolygonFrontFacingInfo[0];
			this.ar_BasePolygonFrontFacingInfos3 = new BasePolygonFrontFacingInfo[0];
			this.ar_BasePolygonBackFacingInfos0 = new BasePolygonBackFacingInfo[0];
			this.ar_BasePolygonBackFacingInfos1 = new BasePolygonBackFacingInfo[0];
			this.ar_BasePolygonBackFacingInfos2 = new BasePolygonBackFacingInfo[0];
			this.ar_BasePolygonBackFacingInfos3 = new BasePolygonBackFacingInfo[0];
			this.ar_BasePolygonVisibleInfos0 = new BasePolygonVisibleInfo[0];
			this.ar_BasePolygonVisibleInfos1 = new BasePolygonVisibleInfo[0];
			this.ar_BasePolygonVisibleInfos2 = new BasePolygonVisibleInfo[0];
			this.ar_BasePolygonVisibleInfos3 = new BasePolygonVisibleInfo[0];
			this.ar_BasePolygonModelingAidInfos = new BasePolygonModelingAidInfo[0];
			this.ar_PolyVertexInfos = new PolyVertexInfo[0];
			this.ar_PolyEdgeInfos = new PolyEdgeInfo[0];
			this.ar_PolygonFlags = new PolygonFlag[0];
		}

		/// <summary>
		/// Returns the live polygons in slot order and skips holes.
		/// </summary>
		public System.Collections.ArrayList ConvertPolyArrayToArrayList()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (BasePolygon poly in this.ar_Polys)
			{
				if (poly != null)
				{
					list.Add(poly);
				}
			}
			return list;
		}

		/// <summary>
		/// Uses the same free-slot arithmetic as ExpandEdgeArray. With Length 4 and lastPolyIndex 3
		/// there are no free slots, so a request for 2 grows every array to 6.
		/// </summary>
		public virtual void ExpandPolyArray(int amount)
		{
			amount = amount - ((this.ar_Polys.Length - 1) - this.lastPolyIndex);
			if (amount > 0)
			{
				int length = this.ar_Polys.Length + amount;
				BasePolygon[] arPolys = new BasePolygon[length];
				if (this.ar_Polys.Length != 0)
				{
					this.ar_Polys.CopyTo(arPolys, 0);
				}
				this.ar_Polys = arPolys;
				// Threading flags are allocated fresh rather than copied, so every flag reads
				// false after growth.
				this.ar_BasePolygonThreadingFlags = new bool[length];
				BasePolygonFrontFacingInfo[] frontInfos0 = new BasePolygonFrontFacingInfo[length];
				if (this.ar_BasePolygonFrontFacingInfos0.Length != 0)
				{
					this.ar_BasePolygonFrontFacingInfos0.CopyTo(frontInfos0, 0);
				}
				this.ar_BasePolygonFrontFacingInfos0 = frontInfos0;
				BasePolygonFrontFacingInfo[] frontInfos1 = new BasePolygonFrontFacingInfo[length];
				if (this.ar_BasePolygonFrontFacingInfos1.Length != 0)
				{
					this.ar_BasePolygonFrontFacingInfos1.CopyTo(frontInfos1, 0);
				}
				this.ar_BasePolygonFrontFacingInfos1 = frontInfos1;
				BasePolygonFrontFacingInfo[] frontInfos2 = new BasePolygonFrontFacingInfo[length];
				if (this.ar_BasePolygonFrontFacingInfos2.Length != 0)
				{
					this.ar_BasePolygonFrontFacingInfos2.CopyTo(frontInfos2, 0);
				}
				this.ar_BasePolygonFrontFacingInfos2 = frontInfos2;
				BasePolygonFrontFacingInfo[] frontInfos3 = new BasePolygonFrontFacingInfo[length];
				if (this.ar_BasePolygonFrontFacingInfos3.Length != 0)
				{
					this.ar_BasePolygonFrontFacingInfos3.CopyTo(frontInfos3, 0);
				}
				this.ar_BasePolygonFrontFacingInfos3 = frontInfos3;
				BasePolygonBackFacingInfo[] backInfos0 = new BasePolygonBackFacingInfo[length];
				if (this.ar_BasePolygonBackFacingInfos0.Length != 0)
				{
					this.ar_BasePolygonBackFacingInfos0.CopyTo(backInfos0, 0);
				}
				this.ar_BasePolygonBackFacingInfos0 = backInfos0;
				BasePolygonBackFacingInfo[] backInfos1 = new BasePolygonBackFacingInfo[length];
				if (this.ar_BasePolygonBackFacingInfos1.Length != 0)
				{
					this.ar_BasePolygonBackFacingInfos1.CopyTo(backInfos1, 0);
				}
				this.ar_BasePolygonBackFacingInfos1 = backInfos1;
				BasePolygonBackFacingInfo[] backInfos2 = new BasePolygonBackFacingInfo[length];
				if (this.ar_BasePolygonBackFacingInfos2.Length != 0)
				{
					this.ar_BasePolygonBackFacingInfos2.CopyTo(backInfos2, 0);
				}
				this.ar_BasePolygonBackFacingInfos2 = backInfos2;
				BasePolygonBackFacingInfo[] backInfos3 = new BasePolygonBackFacingInfo[length];
				if (this.ar_BasePolygonBackFacingInfos3.Length != 0)
				{
					this.ar_BasePolygonBackFacingInfos3.CopyTo(backInfos3, 0);
				}
				this.ar_BasePolygonBackFacingInfos3 = backInfos3;
				BasePolygonVisibleInfo[] visibleInfos0 = new BasePolygonVisibleInfo[length];
				if (this.ar_BasePolygonVisibleInfos0.Length != 0)
				{
					this.ar_BasePolygonVisibleInfos0.CopyTo(visibleInfos0, 0);
				}
				this.ar_BasePolygonVisibleInfos0 = visibleInfos0;
				BasePolygonVisibleInfo[] visibleInfos1 = new BasePolygonVisibleInfo[length];
				if (this.ar_BasePolygonVisibleInfos1.Length != 0)
				{
					this.ar_BasePolygonVisibleInfos1.CopyTo(visibleInfos1, 0);
				}
				this.ar_BasePolygonVisibleInfos1 = visibleInfos1;
				BasePolygonVisibleInfo[] visibleInfos2 = new BasePolygonVisibleInfo[length];
				if (this.ar_BasePolygonVisibleInfos2.Length != 0)
				{
					this.ar_BasePolygonVisibleInfos2.CopyTo(visibleInfos2, 0);
				}
				this.ar_BasePolygonVisibleInfos2 = visibleInfos2;
				BasePolygonVisibleInfo[] visibleInfos3 = new BasePolygonVisibleInfo[length];
				if (this.ar_BasePolygonVisibleInfos3.Length != 0)
				{
					this.ar_BasePolygonVisibleInfos3.CopyTo(visibleInfos3, 0);
				}
				this.ar_BasePolygonVisibleInfos3 = visibleInfos3;
				BasePolygonModelingAidInfo[] modelingAidInfos = new BasePolygonModelingAidInfo[length];
				if (this.ar_BasePolygonModelingAidInfos.Length != 0)
				{
					this.ar_BasePolygonModelingAidInfos.CopyTo(modelingAidInfos, 0);
				}
				this.ar_BasePolygonModelingAidInfos = modelingAidInfos;
				// Polygon flags are also allocated fresh, so their earlier values are not carried
				// into the larger array.
				this.ar_PolygonFlags = new PolygonFlag[length];
				PolyVertexInfo[] polyVertexInfos = new PolyVertexInfo[length];
				if (this.ar_PolyVertexInfos.Length != 0)
				{
					this.ar_PolyVertexInfos.CopyTo(polyVertexInfos, 0);
				}
				this.ar_PolyVertexInfos = polyVertexInfos;
				PolyEdgeInfo[] polyEdgeInfos = new PolyEdgeInfo[length];
				if (this.ar_PolyEdgeInfos.Length != 0)
				{
					this.ar_PolyEdgeInfos.CopyTo(polyEdgeInfos, 0);
				}
				this.ar_PolyEdgeInfos = polyEdgeInfos;
				this.ar_PolygonFlags = new PolygonFlag[length];
			}
		}

		/// <summary>
		/// Compacts all polygon arrays in one pass, then remaps the polygon indices held by
		/// vertices and by edges. As with edges, an index still pointing at a removed slot would
		/// map to 0.
		/// </summary>
		public virtual void TidyUpPolyArray()
		{
			int cnt = 0;
			for (int i = 0; i <= this.lastPolyIndex; i++)
			{
				if (this.ar_Polys[i] != null)
				{
					cnt++;
				}
			}
			// Skipped only when there are no holes and no spare capacity.
			if (cnt != this.ar_Polys.Length)
			{
				int srcIndex;
				int cnt2;
				int[] indexRemaps = new int[this.ar_Polys.Length];
				cnt2 = 0;
				srcIndex = 0;
				while (srcIndex <= this.lastPolyIndex)
				{
					if (this.ar_Polys[srcIndex] != null)
					{
						indexRemaps[srcIndex] = cnt2;
						cnt2++;
					}
					srcIndex++;
				}
				BasePolygon[] tmpPointer = new BasePolygon[cnt];
				BasePolygonFrontFacingInfo[] tmpInfos0 = new BasePolygonFrontFacingInfo[cnt];
				BasePolygonFrontFacingInfo[] tmpInfos1 = new BasePolygonFrontFacingInfo[cnt];
				BasePolygonFrontFacingInfo[] tmpInfos2 = new BasePolygonFrontFacingInfo[cnt];
				BasePolygonFrontFacingInfo[] tmpInfos3 = new BasePolygonFrontFacingInfo[cnt];
				BasePolygonBackFacingInfo[] tmpInfos4 = new BasePolygonBackFacingInfo[cnt];
				BasePolygonBackFacingInfo[] tmpInfos5 = new BasePolygonBackFacingInfo[cnt];
				BasePolygonBackFacingInfo[] tmpInfos6 = new BasePolygonBackFacingInfo[cnt];
				BasePolygonBackFacingInfo[] tmpInfos7 = new BasePolygonBackFacingInfo[cnt];
				BasePolygonVisibleInfo[] tmpInfos8 = new BasePolygonVisibleInfo[cnt];
				BasePolygonVisibleInfo[] tmpInfos9 = new BasePolygonVisibleInfo[cnt];
				BasePolygonVisibleInfo[] tmpInfos10 = new BasePolygonVisibleInfo[cnt];
				BasePolygonVisibleInfo[] tmpInfos11 = new BasePolygonVisibleInfo[cnt];
				BasePolygonModelingAidInfo[] tmpInfos12 = new BasePolygonModelingAidInfo[cnt];
				PolyVertexInfo[] tmpInfos13 = new PolyVertexInfo[cnt];
				PolyEdgeInfo[] tmpInfos14 = new PolyEdgeInfo[cnt];
				cnt2 = 0;
				srcIndex = 0;
				// A single pass copies every parallel array, so each slot's attributes stay with
				// their polygon.
				while (srcIndex <= this.lastPolyIndex)
				{
					if (this.ar_Polys[srcIndex] != null)
					{
						tmpPointer[cnt2] = this.ar_Polys[srcIndex];
						tmpInfos0[cnt2] = this.ar_BasePolygonFrontFacingInfos0[srcIndex];
						tmpInfos1[cnt2] = this.ar_BasePolygonFrontFacingInfos1[srcIndex];
						tmpInfos2[cnt2] = this.ar_BasePolygonFrontFacingInfos2[srcIndex];
						tmpInfos3[cnt2] = this.ar_BasePolygonFrontFacingInfos3[srcIndex];
						tmpInfos4[cnt2] = this.ar_BasePolygonBackFacingInfos0[srcIndex];
						tmpInfos5[cnt2] = this.ar_BasePolygonBackFacingInfos1[srcIndex];
						tmpInfos6[cnt2] = this.ar_BasePolygonBackFacingInfos2[srcIndex];
						tmpInfos7[cnt2] = this.ar_BasePolygonBackFacingInfos3[srcIndex];
						tmpInfos8[cnt2] = this.ar_BasePolygonVisibleInfos0[srcIndex];
						tmpInfos9[cnt2] = this.ar_BasePolygonVisibleInfos1[srcIndex];
						tmpInfos10[cnt2] = this.ar_BasePolygonVisibleInfos2[srcIndex];
						tmpInfos11[cnt2] = this.ar_BasePolygonVisibleInfos3[srcIndex];
						tmpInfos12[cnt2] = this.ar_BasePolygonModelingAidInfos[srcIndex];
						tmpInfos13[cnt2] = this.ar_PolyVertexInfos[srcIndex];
						tmpInfos14[cnt2] = this.ar_PolyEdgeInfos[srcIndex];
						cnt2++;
					}
					srcIndex++;
				}
				this.ar_Polys = tmpPointer;
				this.ar_BasePolygonThreadingFlags = new bool[cnt];
				this.ar_BasePolygonFrontFacingInfos0 = tmpInfos0;
				this.ar_BasePolygonFrontFacingInfos1 = tmpInfos1;
				this.ar_BasePolygonFrontFacingInfos2 = tmpInfos2;
				this.ar_BasePolygonFrontFacingInfos3 = tmpInfos3;
				this.ar_BasePolygonBackFacingInfos0 = tmpInfos4;
				this.ar_BasePolygonBackFacingInfos1 = tmpInfos5;
				this.ar_BasePolygonBackFacingInfos2 = tmpInfos6;
				this.ar_BasePolygonBackFacingInfos3 = tmpInfos7;
				this.ar_BasePolygonVisibleInfos0 = tmpInfos8;
				this.ar_BasePolygonVisibleInfos1 = tmpInfos9;
				this.ar_BasePolygonVisibleInfos2 = tmpInfos10;
				this.ar_BasePolygonVisibleInfos3 = tmpInfos11;
				this.ar_BasePolygonModelingAidInfos = tmpInfos12;
				this.ar_PolyVertexInfos = tmpInfos13;
				this.ar_PolyEdgeInfos = tmpInfos14;
				// Polygon flags are reallocated rather than compacted, so they all reset.
				this.ar_PolygonFlags = new PolygonFlag[cnt];
				// Each polygon is given its new slot, so later removals by polygon find the right
				// index.
				for (int j = 0; j < this.ar_Polys.Length; j++)
				{
					this.ar_Polys[j].polyIndexInArray = j;
				}
				this.lastPolyIndex = this.ar_Polys.Length - 1;
				for (int k = 0; k <= this.lastVertexIndex; k++)
				{
					if (this.ar_Vertexs[k] != null)
					{
						// Vertex smoothing groups and attaching groups receive the same remap
						// table as the arrays.
						BaseVertex.RemapSmoothGroupPolyIndex(this.ar_Vertexs[k], indexRemaps);
						BaseVertex.RemapAttachingGroupPolyIndex(this.ar_Vertexs[k], indexRemaps);
					}
				}
				for (int m = 0; m <= this.lastEdgeIndex; m++)
				{
					if (this.ar_Edges[m] != null)
					{
						// A polyA or polyB of -1 means no adjacent polygon, as set by
						// ExpandEdgeArray, and it must stay -1 rather than be looked up in the
						// table.
						if (this.ar_EdgeGeometryInfos[m].polyA > -1)
						{
							this.ar_EdgeGeometryInfos[m].polyA = indexRemaps[this.ar_EdgeGeometryInfos[m].polyA];
						}
						if (this.ar_EdgeGeometryInfos[m].polyB > -1)
						{
							this.ar_EdgeGeometryInfos[m].polyB = indexRemaps[this.ar_EdgeGeometryInfos[m].polyB];
						}
					}
				}
			}
		}

		public virtual void SaveCurrentPolyArrayInfos()
		{
		}

		public virtual void ClearSavedPolyArrayInfos()
		{
		}

		public virtual void RestorePolyData(BasePolygon poly)
		{
		}

		/// <summary>
		/// Clears every polygon threading flag in place, keeping the array length.
		/// </summary>
		public void ResetPolygonThreadingFlags()
		{
			for (int i = 0; i < this.ar_BasePolygonThreadingFlags.Length; i++)
			{
				this.ar_BasePolygonThreadingFlags[i] = false;
			}
		}

		/// <summary>
		/// Joins two MeshPoints and records up to two MeshFaces, one on each side. GetEdge treats
		/// an edge with a null face slot as still open.
		/// </summary>
		internal class MeshEdge
		{
			public BaseEdge edge;
			public BaseComponent.MeshPoint meshPointA;
			public BaseComponent.MeshPoint meshPointB;
			public BaseComponent.MeshFace meshFaceA;
			public BaseComponent.MeshFace meshFaceB;

			public MeshEdge()
			{
			}

			public MeshEdge(BaseComponent.MeshPoint ptA, BaseComponent.MeshPoint ptB)
			{
				this.meshPointA = ptA;
				this.meshPointB = ptB;
			}
		}

		internal class MeshPoint
		{
			public int sourcePointIndex;
			public int meshVertexIndex;
			public BaseVertex vertex;
			public Vector3 vPos;
			public Vector3 vNormal;
			public float u;
			public float v;
			public ArrayList meshEgdes = new ArrayList();
			private ArrayList storeEdges = new ArrayList();

			/// <summary>
			/// The clone copies only indices, position, normal and texture coordinates. Its vertex
			/// is left null and both of its edge lists start empty.
			/// </summary>
			public BaseComponent.MeshPoint Clone()
			{
				return new BaseComponent.MeshPoint { sourcePointIndex = this.sourcePointIndex, meshVertexIndex = this.meshVertexIndex, vPos = this.vPos, vNormal = this.vNormal, u = this.u, v = this.v };
			}

			/// <summary>
			/// Stores the edge unless one with the same two endpoints, in either order, is already
			/// held. Points are compared by reference, and the whole list is scanned even after a
			/// match.
			/// </summary>
			public void AddEdge(BaseComponent.MeshEdge edge)
			{
				bool foundEdge = false;
				foreach (BaseComponent.MeshEdge currentEdge in this.storeEdges)
				{
					if (((currentEdge.meshPointA == edge.meshPointA) && (currentEdge.meshPointB == edge.meshPointB)) || ((currentEdge.meshPointA == edge.meshPointB) && (currentEdge.meshPointB == edge.meshPointA)))
					{
						foundEdge = true;
					}
				}
				if (!foundEdge)
				{
					this.storeEdges.Add(edge);
				}
			}

			/// <summary>
			/// Returns a stored edge that joins the two points in either order and still has a free
			/// face slot, so a third face on the same pair gets a new edge. When there is no match,
			/// a new edge with both faces null is created and stored.
			/// </summary>
			public BaseComponent.MeshEdge GetEdge(BaseComponent.MeshPoint ptA, BaseComponent.MeshPoint ptB)
			{
				BaseComponent.MeshEdge meshEdge = null;
				foreach (BaseComponent.MeshEdge currentEdge in this.storeEdges)
				{
					if (((currentEdge.meshPointA == ptA) && (currentEdge.meshPointB == ptB)) || ((currentEdge.meshPointA == ptB) && (currentEdge.meshPointB == ptA)))
					{
						if ((currentEdge.meshFaceA == null) || (currentEdge.meshFaceB == null))
						{
							meshEdge = currentEdge;
							break;
						}
					}
				}
				if (meshEdge == null)
				{
					meshEdge = new BaseComponent.MeshEdge(ptA, ptB);
					this.storeEdges.Add(meshEdge);
				}
				return meshEdge;
			}
		}
	}
}
