/*
 * Fills mesh vertex arrays from per-vertex grouping data. Each source vertex is split into
 * attaching groups, each carrying one u, v pair; each attaching group is split into smooth groups,
 * and each smooth group into the polygons that share it. The per-vertex entry points walk the
 * attaching groups, the middle overloads dispatch on the smooth-group count, and the innermost
 * overloads emit one mesh vertex per polygon at the running index count, which the caller passes
 * in and which comes back advanced. The buildMeshInVertexColor field and the meshTextured argument
 * pick which of four arrays receives each vertex, and every written slot is also recorded in
 * vertexIndexMap, attachingGroupIndexMap, uvVertexIndexMap and through
 * SetVertexMeshVerticesIndexInfo.
 */
using System.Data.OleDb;
using System.Drawing;
using SlimDX;
using Direct3D = SlimDX.Direct3D9;
using System.Windows.Forms;

namespace LanlaNor
{
	public partial class BaseComponent
	{
        // Methods
		private void BuildMeshSoftEdgeStyle_2(ref VertexAttachingGroup vag, int vertex, Vector3 normal, bool meshTextured, int vertexColor, int vertexAttachingGroupIndex, int uvCount, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured)
		{
			// The vertex format is chosen by the field first and the texturing flag second, giving
			// four cases that each fill a different array type.
			if (!buildMeshInVertexColor)
			{
                if (meshTextured)
                {
                    vertsPositionNormalTextured[vag.meshVertexIndex].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
                    vertsPositionNormalTextured[vag.meshVertexIndex].Normal = normal;
                    vertsPositionNormalTextured[vag.meshVertexIndex].Tu = vag.u;
                    vertsPositionNormalTextured[vag.meshVertexIndex].Tv = vag.v;
                }
                else
                {
					vertsPositionNormal[vag.meshVertexIndex].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
					vertsPositionNormal[vag.meshVertexIndex].Normal = normal;
				}
			}
			else
			{
                if (meshTextured)
                {
                    vertsPositionNormalColoredTextured[vag.meshVertexIndex].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
                    vertsPositionNormalColoredTextured[vag.meshVertexIndex].SetNormal(normal);
                    vertsPositionNormalColoredTextured[vag.meshVertexIndex].Color = vertexColor;
                    vertsPositionNormalColoredTextured[vag.meshVertexIndex].Tu = vag.u;
                    vertsPositionNormalColoredTextured[vag.meshVertexIndex].Tv = vag.v;
                }
                else
                {
					vertsPositionNormalColored[vag.meshVertexIndex].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
					vertsPositionNormalColored[vag.meshVertexIndex].Normal = normal;
					vertsPositionNormalColored[vag.meshVertexIndex].Color = vertexColor;
				}
			}

			// The index info and the three maps tie the mesh slot back to its source vertex,
			// attaching group and UV counter; uvCount is only recorded here, never advanced.
			SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, vag.meshVertexIndex);

			vertexIndexMap[vag.meshVertexIndex] = vertex;
			attachingGroupIndexMap[vag.meshVertexIndex] = vertexAttachingGroupIndex;
			uvVertexIndexMap[vag.meshVertexIndex] = uvCount;
        }

		/// <summary>
		/// Polygon-based entry for one source vertex. It visits the vertex's attaching groups in
		/// order, taking group 0 from attachingGroup0 and group ag from attachingGroupsExtended[ag
		/// - 1], and passes ag on as the group index. The callees advance count by one per polygon,
		/// while this loop advances uvCount by one per attaching group. A vertex with 3 attaching
		/// groups therefore leaves uvCount 3 higher, whatever their polygon counts.
		/// </summary>
		private void BuildMeshPolygonBaseHardEdgeStyle(
			int vertex, bool meshTextured, int vertexColor, ref int uvCount, ref int count, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2, CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
		{
			// With zero attaching groups, nothing is written and neither counter moves.
			for (int ag = 0; ag < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; ag++)
			{
				if (ag == 0)
				{
					BuildMeshPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, meshTextured, vertexColor, ag, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
						vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
						vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
				}
				else
				{
					BuildMeshPolygonBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[ag - 1], vertex, meshTextured, vertexColor, ag, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
						vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
						vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
				}

				// The increment comes after the call, so every mesh vertex from this group is
				// tagged with the value it had on entry. For example, uvCount 5 on entry tags
				// group 0 with 5 and group 1 with 6.
				uvCount += 1;
			}
		}

		/// <summary>
		/// Dispatches one attaching group by its smooth-group count, and zero emits nothing. With
		/// one smooth group, the polygons come either from the attaching smooth group's own
		/// polysExtended or, when that is null, from the vertex-wide smoothGroup0 in
		/// ar_VertexSmoothGroupInfos. Any other count walks smoothGroup0 and then each entry of
		/// smoothGroupsExtended, always through the overload that reads polysExtended. The group's
		/// u and v are unpacked here and passed down unchanged to every vertex it produces.
		/// </summary>
		private void BuildMeshPolygonBaseHardEdgeStyle(
			ref VertexAttachingGroup vag, int vertex, bool meshTextured, int vertexColor, int vertexAttachingGroupIndex, int uvCount, ref int count, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2, CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
		{
			short numSmoothGroups = vag.numSmoothGroups;
			switch (numSmoothGroups)
			{
				case 0:
					{
						// Nothing to do.
						break;
					}
				case 1:
					{
						// A non-null polysExtended selects the overload that iterates that array
						// to its full length.
						if (vag.smoothGroup0.polysExtended != null)
						{
							BuildMeshPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, meshTextured, vag.u, vag.v, vertexColor, vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
								vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
								vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						}
						else
						{
							// The polygon list comes from the vertex's first smooth group, while
							// vag.smoothGroup0 is still passed because the callee reads its
							// vertexSmoothGroup to choose the normal for the twin arrays.
							BuildMeshPolygonBaseHardEdgeStyle(ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref vag.smoothGroup0, vertex, meshTextured, vag.u, vag.v, vertexColor, vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
								vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
								vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						}
						break;
					}
				default:
					{
						// The first smooth group lives in smoothGroup0 and the rest in
						// smoothGroupsExtended. A count of 3 thus means smoothGroup0 plus two
						// extended entries, and this loop is bounded by the array length, not by
						// numSmoothGroups.
						BuildMeshPolygonBaseHardEdgeStyle(ref vag.smoothGroup0, vertex, meshTextured, vag.u, vag.v, vertexColor, vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
							vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
							vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						for (int sg = 0; sg < vag.smoothGroupsExtended.Length; sg++)
						{
							BuildMeshPolygonBaseHardEdgeStyle(ref vag.smoothGroupsExtended[sg], vertex, meshTextured, vag.u, vag.v, vertexColor, vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
								vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
								vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						}
						break;
					}
			}
		}

		/// <summary>
		/// Emits one mesh vertex per polygon of the vertex smooth group vsg, each at the current
		/// count. Each vertex has the same position and u, v, but carries its own polygon's
		/// aveNormal, so polygons meeting at the vertex do not share a normal. When the twin array
		/// of the active format (the parameter ending in 2) is non-null, the same slot there is
		/// filled with surfaceNormal, the normal of the smooth group named by vasg.
		/// </summary>
		private void BuildMeshPolygonBaseHardEdgeStyle(
			ref VertexSmoothGroup vsg, ref VertexAttachingSmoothGroup vasg, int vertex, bool meshTextured, float u, float v, int vertexColor, int vertexAttachingGroupIndex, int uvCount, ref int count, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2, CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
		{
			Vector3 surfaceNormal;
			// vertexSmoothGroup 0 means smoothGroup0, and any other value n means
			// smoothGroupsExtended[n - 1]; for example, 2 reads smoothGroupsExtended[1]. It is
			// computed once, outside the loop, since every polygon of this group shares it.
			if (vasg.vertexSmoothGroup == 0)
			{
				surfaceNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
			}
			else
			{
				surfaceNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
			}

			// The loop is bounded by numPolys, not by the length of polysExtended, so one bound
			// covers both the fixed fields and the overflow array.
			for (int vsgpoly = 0; vsgpoly < vsg.numPolys; vsgpoly++)
			{
				Vector3 normal;
				// The first eight polygon indices sit in the fields poly0 to poly7 and the rest in
				// polysExtended. With numPolys 10, steps 0 to 7 read the fields, and steps 8 and 9
				// read polysExtended[0] and polysExtended[1].
				switch (vsgpoly)
				{
					case 0:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly0].aveNormal;
							break;
						}
					case 1:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly1].aveNormal;
							break;
						}
					case 2:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly2].aveNormal;
							break;
						}
					case 3:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly3].aveNormal;
							break;
						}
					case 4:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly4].aveNormal;
							break;
						}
					case 5:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly5].aveNormal;
							break;
						}
					case 6:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly6].aveNormal;
							break;
						}
					case 7:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.poly7].aveNormal;
							break;
						}
					default:
						{
							normal = ar_BasePolygonModelingAidInfos[vsg.polysExtended[vsgpoly - 8]].aveNormal;
							break;
						}
				}

				// Only the primary array of the chosen format is required. Its twin is written
				// only when it is non-null, and the arrays of the other formats are not touched.
				if (!buildMeshInVertexColor)
				{
					if (meshTextured)
					{
						// Position and texture coordinates are identical for every polygon's copy;
						// only the normal differs between the copies written by this loop.
						vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
						vertsPositionNormalTextured[count].Normal = normal;
						vertsPositionNormalTextured[count].Tu = u;
						vertsPositionNormalTextured[count].Tv = v;
						if (vertsPositionNormalTextured2 != null)
						{
							vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
							vertsPositionNormalTextured2[count].Normal = surfaceNormal;
							vertsPositionNormalTextured2[count].Tu = u;
							vertsPositionNormalTextured2[count].Tv = v;
						}
					}
					else
					{
						vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
						vertsPositionNormal[count].Normal = normal;
						if (vertsPositionNormal2 != null)
						{
							vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
							vertsPositionNormal2[count].Normal = surfaceNormal;
						}
					}
				}
				else
				{
					if (meshTextured)
					{
						vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
						vertsPositionNormalColoredTextured[count].SetNormal(normal);
						vertsPositionNormalColoredTextured[count].Color = vertexColor;
						vertsPositionNormalColoredTextured[count].Tu = u;
						vertsPositionNormalColoredTextured[count].Tv = v;
						if (vertsPositionNormalColoredTextured2 != null)
						{
							vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
							vertsPositionNormalColoredTextured2[count].SetNormal(surfaceNormal);
							vertsPositionNormalColoredTextured2[count].Color = vertexColor;
							vertsPositionNormalColoredTextured2[count].Tu = u;
							vertsPositionNormalColoredTextured2[count].Tv = v;
						}
					}
					else
					{
						vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
						vertsPositionNormalColored[count].Normal = normal;
						vertsPositionNormalColored[count].Color = vertexColor;
						if (vertsPositionNormalColored2 != null)
						{
							vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
							vertsPositionNormalColored2[count].Normal = surfaceNormal;
							vertsPositionNormalColored2[count].Color = vertexColor;
						}
					}
				}

				// Each map is keyed by count, the slot just written, so the maps stay aligned
				// index for index with the vertex arrays.
				SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count);

				vertexIndexMap[count] = vertex;
				attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
				uvVertexIndexMap[count] = uvCount;

				// Advancing count per polygon keeps the next polygon, smooth group or attaching
				// group from overwriting this slot, and the caller sees the new value through ref.
				// For example, two smooth groups of 3 and 2 polygons starting at count 10 fill
				// slots 10 to 14 and return 15.
				count += 1;
			}
		}

		/// <summary>
		/// Produces the same output as the overload above, but the polygon list is the attaching
		/// smooth group's own polysExtended, read to its full Length with no fixed-field slots.
		/// Only this overload is used when polysExtended is set or when there is more than one
		/// smooth group.
		/// </summary>
		private void BuildMeshPolygonBaseHardEdgeStyle(
			ref VertexAttachingSmoothGroup vasg, int vertex, bool meshTextured, float u, float v, int vertexColor, int vertexAttachingGroupIndex, int uvCount, ref int count, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2, CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
		{
			Vector3 surfaceNormal;
			// The twin-array normal is chosen by the same rule as above: 0 selects smoothGroup0,
			// and n selects smoothGroupsExtended[n - 1].
			if (vasg.vertexSmoothGroup == 0)
			{
				surfaceNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroup0.normal;
			}
			else
			{
				surfaceNormal = ar_VertexSmoothGroupInfos[vertex].smoothGroupsExtended[vasg.vertexSmoothGroup - 1].normal;
			}

			for (int vsgpoly = 0; vsgpoly < vasg.polysExtended.Length; vsgpoly++)
			{
				// Each entry is an index into ar_BasePolygonModelingAidInfos, whose averaged
				// normal becomes this copy's primary normal.
				Vector3 normal = ar_BasePolygonModelingAidInfos[vasg.polysExtended[vsgpoly]].aveNormal;

				// The branch structure matches the overload above, so the two must be changed
				// together to keep the vertex formats consistent.
				if (!buildMeshInVertexColor)
				{
					if (meshTextured)
					{
						vertsPositionNormalTextured[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
						vertsPositionNormalTextured[count].Normal = normal;
						vertsPositionNormalTextured[count].Tu = u;
						vertsPositionNormalTextured[count].Tv = v;
						if (vertsPositionNormalTextured2 != null)
						{
							vertsPositionNormalTextured2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
							vertsPositionNormalTextured2[count].Normal = surfaceNormal;
							vertsPositionNormalTextured2[count].Tu = u;
							vertsPositionNormalTextured2[count].Tv = v;
						}
					}
					else
					{
						vertsPositionNormal[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
						vertsPositionNormal[count].Normal = normal;
						if (vertsPositionNormal2 != null)
						{
							vertsPositionNormal2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
							vertsPositionNormal2[count].Normal = surfaceNormal;
						}
					}
				}
				else
				{
					if (meshTextured)
					{
						vertsPositionNormalColoredTextured[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
						vertsPositionNormalColoredTextured[count].SetNormal(normal);
						vertsPositionNormalColoredTextured[count].Color = vertexColor;
						vertsPositionNormalColoredTextured[count].Tu = u;
						vertsPositionNormalColoredTextured[count].Tv = v;
						if (vertsPositionNormalColoredTextured2 != null)
						{
							vertsPositionNormalColoredTextured2[count].SetPosition(ar_VertexGeometryInfos[vertex].vPos_XXX);
							vertsPositionNormalColoredTextured2[count].SetNormal(surfaceNormal);
							vertsPositionNormalColoredTextured2[count].Color = vertexColor;
							vertsPositionNormalColoredTextured2[count].Tu = u;
							vertsPositionNormalColoredTextured2[count].Tv = v;
						}
					}
					else
					{
						vertsPositionNormalColored[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
						vertsPositionNormalColored[count].Normal = normal;
						vertsPositionNormalColored[count].Color = vertexColor;
						if (vertsPositionNormalColored2 != null)
						{
							vertsPositionNormalColored2[count].Position = ar_VertexGeometryInfos[vertex].vPos_XXX;
							vertsPositionNormalColored2[count].Normal = surfaceNormal;
							vertsPositionNormalColored2[count].Color = vertexColor;
						}
					}
				}

				// The same bookkeeping as the other overloads, so slots from either polygon source
				// are recorded identically.
				SetVertexMeshVerticesIndexInfo(ref vertexMeshVerticesIndexInfo, count);

				vertexIndexMap[count] = vertex;
				attachingGroupIndexMap[count] = vertexAttachingGroupIndex;
				uvVertexIndexMap[count] = uvCount;

				// count moves one slot per polygon, exactly as in the numPolys-driven overload.
				count += 1;
			}
		}

		/// <summary>
		/// Triangle-based counterpart of the polygon entry point. It walks the attaching groups the
		/// same way and advances uvCount once per group after the call, but hands each group to the
		/// triangle overloads instead.
		/// </summary>
		private void BuildMeshTriangleBaseHardEdgeStyle(
			int vertex, bool meshTextured, int vertexColor, ref int uvCount, ref int count, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2, CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
		{
			for (int ag = 0; ag < ar_VertexAttachingGroupInfos[vertex].numAttachingGroups; ag++)
			{
				if (ag == 0)
				{
					BuildMeshTriangleBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroup0, vertex, meshTextured, vertexColor,
						ag, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
						vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
						vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
				}
				else
				{
					// Extended attaching groups are offset by one, since group 0 is held
					// separately in attachingGroup0.
					BuildMeshTriangleBaseHardEdgeStyle(ref ar_VertexAttachingGroupInfos[vertex].attachingGroupsExtended[ag - 1], vertex, meshTextured, vertexColor,
						ag, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
						vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
						vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
				}

				uvCount += 1;
			}
		}

		/// <summary>
		/// Uses the same smooth-group dispatch as the polygon version, except that u and v are not
		/// unpacked here. Instead, the attaching group itself is passed by ref to each triangle
		/// overload together with the smooth group, and count continues to run through every call.
		/// </summary>
		private void BuildMeshTriangleBaseHardEdgeStyle(
			ref VertexAttachingGroup vag, int vertex, bool meshTextured, int vertexColor, int vertexAttachingGroupIndex, int uvCount, ref int count, ref VertexMeshVerticesIndexInfo vertexMeshVerticesIndexInfo,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured, CustomVertex.PositionNormal[] vertsPositionNormal, CustomVertex.PositionNormalColored[] vertsPositionNormalColored, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured,
			CustomVertex.PositionNormalTextured[] vertsPositionNormalTextured2, CustomVertex.PositionNormal[] vertsPositionNormal2, CustomVertex.PositionNormalColored[] vertsPositionNormalColored2, Character.PositionNormalColoredTextured[] vertsPositionNormalColoredTextured2)
		{
			short numSmoothGroups = vag.numSmoothGroups;
			switch (numSmoothGroups)
			{
				case 0:
					{
						// Nothing to do.
						break;
					}
				case 1:
					{
						// As in the polygon version, a non-null polysExtended chooses the variant
						// that works from the attaching smooth group alone.
						if (vag.smoothGroup0.polysExtended != null)
						{
							BuildMeshTriangleBaseHardEdgeStyle(ref vag, ref vag.smoothGroup0, vertex, meshTextured, vertexColor,
								vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
								vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
								vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						}
						else
						{
							// Without an own polygon list, the vertex-wide smoothGroup0 is passed
							// ahead of vag.smoothGroup0, mirroring the polygon version's argument
							// order.
							BuildMeshTriangleBaseHardEdgeStyle(ref vag, ref ar_VertexSmoothGroupInfos[vertex].smoothGroup0, ref vag.smoothGroup0, vertex, meshTextured, vertexColor,
								vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
								vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
								vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						}
						break;
					}
				default:
					{
						BuildMeshTriangleBaseHardEdgeStyle(ref vag, ref vag.smoothGroup0, vertex, meshTextured, vertexColor,
							vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
							vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
							vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						// Extended smooth groups follow smoothGroup0 in array order, so their
						// vertices take consecutive slots after it, all tagged with the same
						// uvCount and attaching-group index.
						for (int sg = 0; sg < vag.smoothGroupsExtended.Length; sg++)
						{
							BuildMeshTriangleBaseHardEdgeStyle(ref vag, ref vag.smoothGroupsExtended[sg], vertex, meshTextured, vertexColor,
								vertexAttachingGroupIndex, uvCount, ref count, ref vertexMeshVerticesIndexInfo,
								vertsPositionNormalTextured, vertsPositionNormal, vertsPositionNormalColored, vertsPositionNormalColoredTextured,
								vertsPositionNormalTextured2, vertsPositionNormal2, vertsPositionNormalColored2, vertsPositionNormalColoredTextured2);
						}
						break;
					}
			}
		}
	}
}
