/*
 * Builds a full duplicate of one component's mesh inside another, optionally mirrored across one
 * axis of the frame given by a matrix. The target gets fresh vertex, edge and polygon objects in
 * the same counts and positions as the source. Source and target elements are cross-linked through
 * splitVertex, splitEdge and splitPoly, and these links are used to remap polygon, edge and vertex
 * topology, smoothing groups and lattice points onto the new objects. The passes must run in
 * order, because each later pass reads links that an earlier pass sets. When mirroring, the
 * polygon winding is flipped and the smoothing normals are mirrored as well.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign 
{
    public partial class Component : BaseComponent 
	{
        /// <summary>
        /// Copies everything from sourceComponent into targetComponent. symmetryAxis -1 copies
        /// positions as they are; 0, 1 or 2 negate X, Y or Z in the space of symmetryMatrix. The
        /// four tables map source materials and groups to the target's own; when a table is null
        /// the group data is skipped or the reference is shared. This overwrites the splitVertex,
        /// splitPoly and splitEdge links on the source elements, so later code can find each copy
        /// from its original.
        /// </summary>
        public static void CopyContents(Component sourceComponent, Component targetComponent, Matrix symmetryMatrix, int symmetryAxis, Hashtable materialTable, Hashtable polyGroupTable, Hashtable edgeGroupTable, Hashtable vertexGroupTable)
		{
			targetComponent.normalsModified = sourceComponent.normalsModified;

			// Computed once and reused for every position and normal, to bring mirrored values
			// back out of the symmetry frame.
			Matrix tempWorldInv = Matrix.Invert(symmetryMatrix);

			// Sizes the target arrays before any element is added. The three loops then create
			// blank elements in index order, so position i in the target lines up with position i
			// in the source.
			targetComponent.AllocateNewGeometryInMemory(sourceComponent.totalNumVertexs, sourceComponent.totalNumEdges, sourceComponent.totalNumPolys);
            for (int i = 0; i < sourceComponent.totalNumVertexs; i++)
            {
                targetComponent.AddVertexIntoArray(new Vertex(targetComponent));
            }

            for (int i = 0; i < sourceComponent.totalNumEdges; i++)
            {
					targetComponent.AddEdgeIntoArray(new Edge(targetComponent));
            }

            for (int i = 0; i < sourceComponent.totalNumPolys; i++)
            {
				targetComponent.AddPolyIntoArray(new Polygon(targetComponent));
            }
			for (int ii = 0; ii < sourceComponent.totalNumVertexs; ii++)
			{
				Vertex v = (Vertex)sourceComponent.ar_Vertexs[ii];
				Vertex sv = (Vertex)targetComponent.ar_Vertexs[ii];
                // Remaps each group through the table. A group missing from the table becomes a
                // null entry, because the Hashtable indexer returns null. With no table or no
                // source holder, the target vertex keeps the holder its constructor gave it.
                if (v.vertexGroupHolder != null && vertexGroupTable!=null)
                {
                    sv.vertexGroupHolder = new GeneralGroupHolder();
                    foreach (GeneralGroup g in v.vertexGroupHolder.groups)
                    {
                        sv.vertexGroupHolder.groups.Add((GeneralGroup)vertexGroupTable[g]);
                    }
                }

				// Two-way link. The polygon pass uses it to translate vertex lists, and the
				// vertex-edge and lattice passes use it to reach the copy.
				v.splitVertex = sv;
				sv.splitVertex = v;

                sv.selfHidden = v.selfHidden;

                Vertex.CopyBasicInfo(v, sv);

                // Skin weights are deep-copied into new arrays, so later edits to the copy don't
                // reach the source. Only vertices with a non-empty frame index list are copied,
                // and the target component must already have its own skin info array.
                if (v.component.ar_VertexSkinInfos != null)
                {
                    if (v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices != null && v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices.Length > 0)
                    {
                        sv.component.ar_VertexSkinInfos[sv.vertexIndexInArray].blendingFrameIndices = new int[v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices.Length];
                        sv.component.ar_VertexSkinInfos[sv.vertexIndexInArray].blendingWeights = new float[v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingWeights.Length];
                        v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingFrameIndices.CopyTo(sv.component.ar_VertexSkinInfos[sv.vertexIndexInArray].blendingFrameIndices, 0);
                        v.component.ar_VertexSkinInfos[v.vertexIndexInArray].blendingWeights.CopyTo(sv.component.ar_VertexSkinInfos[sv.vertexIndexInArray].blendingWeights, 0);
                    }
                }

                targetComponent.CopyVertexAttributes(sv, sourceComponent, v.vertexIndexInArray);
				// Mirroring moves a point into the symmetry frame, negates one coordinate there
				// and moves it back. Example with an identity matrix and axis 0: (2, 3, 4) becomes
				// (-2, 3, 4).
				if (symmetryAxis == -1)
				{
					targetComponent.ar_VertexGeometryInfos[ii].vPos_XXX = sourceComponent.ar_VertexGeometryInfos[ii].vPos_XXX;
				}
				else 
				{
                    Vector3 tempPos = Vector3.TransformCoordinate(sourceComponent.ar_VertexGeometryInfos[ii].vPos_XXX, symmetryMatrix);
					if (symmetryAxis == 0)
					{
						tempPos.X *= -1;
					}
					else if (symmetryAxis == 1)
					{
						tempPos.Y *= -1;
					}
					else if (symmetryAxis == 2)
					{
						tempPos.Z *= -1;
					}
					tempPos = Vector3.TransformCoordinate(tempPos, tempWorldInv);
					targetComponent.ar_VertexGeometryInfos[ii].vPos_XXX = tempPos;
				}
			}			

            for (int ii = 0; ii < sourceComponent.totalNumEdges; ii++)
			{
				
				Edge e = (Edge)sourceComponent.ar_Edges[ii];

				Edge se = (Edge)targetComponent.ar_Edges[ii];
				// Edges are copied in a second pass, after all vertices exist, so the per-edge
				// data can be filled in before the polygons that refer to the edges.
				se.wasHardEdgeA = e.wasHardEdgeA;
				se.wasHardEdgeB = e.wasHardEdgeB;
                // Remapped the same way as vertex groups: keys missing from the table give null
                // entries, and a null table leaves the holder as constructed.
                if (e.edgeGroupHolder != null && edgeGroupTable!=null)
                {
                    se.edgeGroupHolder = new GeneralGroupHolder();
                    foreach (GeneralGroup g in e.edgeGroupHolder.groups)
                    {
                        se.edgeGroupHolder.groups.Add((GeneralGroup)edgeGroupTable[g]);
                    }
                }

				// Links each source edge to its copy and back through the modeling-aid records.
				// The polygon and vertex passes below use the source side of this link to find
				// target edges.
				sourceComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge = se;
				targetComponent.ar_EdgeModelingAidInfos[se.edgeIndexInArray].hardenFlag = sourceComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].hardenFlag;
				targetComponent.ar_EdgeModelingAidInfos[se.edgeIndexInArray].softenFlag = sourceComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].softenFlag;
				targetComponent.ar_EdgeModelingAidInfos[se.edgeIndexInArray].splitEdge = e;

				// All subdivision crease settings are carried over field by field, so creases look
				// the same on the copy.
				targetComponent.ar_EdgeSubdCreaseValues[se.edgeIndexInArray].creaseWeight = sourceComponent.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight;
				targetComponent.ar_EdgeSubdCreaseValues[se.edgeIndexInArray].creaseBias = sourceComponent.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseBias;
				targetComponent.ar_EdgeSubdCreaseValues[se.edgeIndexInArray].creaseBiasWeightA = sourceComponent.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseBiasWeightA;
				targetComponent.ar_EdgeSubdCreaseValues[se.edgeIndexInArray].creaseBiasWeightB = sourceComponent.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseBiasWeightB;
				targetComponent.ar_EdgeSubdCreaseValues[se.edgeIndexInArray].creaseGroup = sourceComponent.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseGroup;
				targetComponent.ar_EdgeSubdCreaseValues[se.edgeIndexInArray].autCreaseWeightSet = sourceComponent.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].autCreaseWeightSet;
                
				// Indexes the source arrays with the target edge's index, so this relies on both
				// edges sitting at the same position. polyA and polyB are replaced later with the
				// indices of the copied polygons.
				targetComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].vertA = sourceComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].vertA;
				targetComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].vertB = sourceComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].vertB;
				targetComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].polyA = sourceComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].polyA;
				targetComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].polyB = sourceComponent.ar_EdgeGeometryInfos[se.edgeIndexInArray].polyB;
            }

			// Maps each source polygon index to its target index. It is passed to the
			// group-attachment step at the end of the vertex pass.
			Hashtable oldPolyIdxHash = new Hashtable();
            for (int ii = 0; ii < sourceComponent.totalNumPolys; ii++)
			{
				Polygon p = (Polygon)sourceComponent.ar_Polys[ii];
                // Adds the fan-triangle count of each polygon to the target's face total; a quad
                // adds 2 and a pentagon adds 3. The sum is added on top of whatever numFaces the
                // target already held.
                targetComponent.numFaces += sourceComponent.ar_PolyVertexInfos[ii].numVertexs_XXX - 2;

				Polygon sp = (Polygon)targetComponent.ar_Polys[ii];
                // The holder reference is shared first and replaced only when a poly group table
                // is given, so with no table both polygons point at the same holder.
                sp.polygonGroupHolder = p.polygonGroupHolder;
                sp.isOldPoly = p.isOldPoly;
                if (p.polygonGroupHolder != null && polyGroupTable != null)
                {
                    sp.polygonGroupHolder = new GeneralGroupHolder();
                    foreach (GeneralGroup g in p.polygonGroupHolder.groups)
                    {
                        sp.polygonGroupHolder.groups.Add((GeneralGroup)polyGroupTable[g]);
                    }
                }

                oldPolyIdxHash[p.polyIndexInArray]=sp.polyIndexInArray;
				// The material is shared unless a table is supplied and the polygon has one. In
				// that case it is looked up, and a material missing from the table gives null.
				sp.skinMaterial = p.skinMaterial;
                if (materialTable != null && p.skinMaterial != null)
				{
					sp.skinMaterial = (SkinMaterial)materialTable[p.skinMaterial];
				}

				p.splitPoly=sp;
				sp.splitPoly=p;

                // Translates the polygon's corner list through splitVertex, keeping the corner
                // order. This works because the vertex pass has already linked every vertex.
                BaseVertex[] ar_Vertexs = BasePolygon.GetVertexArray(p);
				{				
					BaseVertex[] splitVertexs = new BaseVertex[ar_Vertexs.Length];
                    for (int j = 0; j < ar_Vertexs.Length; j++)
					{
                        splitVertexs[j] = ((Vertex)ar_Vertexs[j]).splitVertex;
					}
                    BasePolygon.SetPolygonVertices(sp, splitVertexs);
					
                    // Copies the edge list before looping, then attaches the copy of each edge,
                    // found through the splitEdge link set in the edge pass.
                    ArrayList a_Edges = new ArrayList(BasePolygon.GetEdgeArray(p));
                    foreach (Edge e in a_Edges)
                    {
                        BasePolygon.AddEdge(sp, sourceComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge);
                    }
				}


				// OR-ed into whatever flags the new polygon already carries, rather than assigned.
				sp.smoothFlags |= p.smoothFlags;
			}

			// Copies the per-polygon vertex offset. The triangulation is copied into a new array
			// so the two components don't share it; a null triFaces leaves the target entry
			// unchanged.
			for (int i = 0; i < sourceComponent.ar_PolyVertexInfos.Length; i++)
			{
				targetComponent.ar_PolyVertexInfos[i].vertexOffset = sourceComponent.ar_PolyVertexInfos[i].vertexOffset;
                if (sourceComponent.ar_PolyVertexInfos[i].triFaces != null)
                {
                    targetComponent.ar_PolyVertexInfos[i].triFaces = new TriFace[sourceComponent.ar_PolyVertexInfos[i].triFaces.Length];
                    for (int j = 0; j < sourceComponent.ar_PolyVertexInfos[i].triFaces.Length; j++)
                    {
                        targetComponent.ar_PolyVertexInfos[i].triFaces[j] = sourceComponent.ar_PolyVertexInfos[i].triFaces[j];
                    }
                }
			}

			// A mirror reverses the winding order, so every polygon of the target is flipped to
			// keep its faces pointing outward.
			if (symmetryAxis != -1)
			{
				Util.FlipPolygons(targetComponent, targetComponent.ConvertPolyArrayToArrayList());
			}

            // Replaces the polygon indices copied earlier with the indices of the split polygons.
            // If the side has no polygon, or that polygon has no copy, the result is -1.
            for (int ii = 0; ii < sourceComponent.totalNumEdges; ii++)
            {
				Edge e = (Edge)sourceComponent.ar_Edges[ii];
                targetComponent.ar_EdgeGeometryInfos[ii].polyA = (BaseEdge.GetPolyA(e) != null && ((Polygon)BaseEdge.GetPolyA(e)).splitPoly != null) ? ((Polygon)BaseEdge.GetPolyA(e)).splitPoly.polyIndexInArray : -1;
                targetComponent.ar_EdgeGeometryInfos[ii].polyB = (BaseEdge.GetPolyB(e) != null && ((Polygon)BaseEdge.GetPolyB(e)).splitPoly != null) ? ((Polygon)BaseEdge.GetPolyB(e)).splitPoly.polyIndexInArray : -1;
            }

			foreach (Vertex baseVertex in sourceComponent.ar_Vertexs)
			{
				Vertex currVert = (Vertex)baseVertex;
                
                // The copy's edge list is cleared, then rebuilt from the source vertex's edges,
                // mapped through splitEdge. The source list is copied into an ArrayList before the
                // loop.
                BaseVertex.ClearEdges(currVert.splitVertex);
	            ArrayList a_Edges = new ArrayList(BaseVertex.GetEdgeArray(currVert));
                        foreach (Edge e in a_Edges)
                        {
                            BaseVertex.AddEdge(currVert.splitVertex, (BaseEdge)sourceComponent.ar_EdgeModelingAidInfos[e.edgeIndexInArray].splitEdge);
                        }
                

				ArrayList smoothGroupArray = new ArrayList();
				// Group 0 is stored in smoothGroup0 and the rest in smoothGroupsExtended at i - 1.
				// For example, with 3 groups: i = 0 reads smoothGroup0, i = 1 reads extended[0],
				// and i = 2 reads extended[1].
				for (int i = 0; i < currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].numSmoothGroups; i++)
				{
					VertexSmoothGroup baseSmoothGroup = new VertexSmoothGroup();
					ArrayList polyGroupArray = null;
					if (i == 0)
					{
						if (symmetryAxis == -1)
						{
                            baseSmoothGroup.normal = currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].smoothGroup0.normal;
						}
						else
						{
                            // Normals are mirrored like positions, but TransformNormal ignores
                            // translation, so only the direction is reflected within the symmetry
                            // frame.
                            Vector3 tempWorldNormal = Vector3.TransformNormal(currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].smoothGroup0.normal, symmetryMatrix);
							if (symmetryAxis == 0)
							{
								tempWorldNormal.X *= -1;
							}
							else if (symmetryAxis == 1)
							{
								tempWorldNormal.Y *= -1;
							}
							else if (symmetryAxis == 2)
							{
								tempWorldNormal.Z *= -1;
							}
							baseSmoothGroup.normal = Vector3.TransformNormal(tempWorldNormal, tempWorldInv);
						}
						// The group's polygons are replaced by their split copies, so the new
						// smoothing group refers only to target polygons.
						polyGroupArray = new ArrayList();
                        foreach (Polygon p in VertexSmoothGroup.GetPolyArray(currVert.component, ref currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].smoothGroup0))
                        {
                            polyGroupArray.Add(p.splitPoly);
                        }
                        VertexSmoothGroup.AssignPolys(ref baseSmoothGroup, polyGroupArray);
					}
					else 
					{
						if (symmetryAxis == -1)
						{
                            baseSmoothGroup.normal = currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal;
						}
						else
						{
                            Vector3 tempWorldNormal = Vector3.TransformNormal(currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].smoothGroupsExtended[i - 1].normal, symmetryMatrix);
							if (symmetryAxis == 0)
							{
								tempWorldNormal.X *= -1;
							}
							else if (symmetryAxis == 1)
							{
								tempWorldNormal.Y *= -1;
							}
							else if (symmetryAxis == 2)
							{
								tempWorldNormal.Z *= -1;
							}
							baseSmoothGroup.normal = Vector3.TransformNormal(tempWorldNormal, tempWorldInv);
						}
						polyGroupArray = new ArrayList();
                        foreach (Polygon p in VertexSmoothGroup.GetPolyArray(currVert.component, ref currVert.component.ar_VertexSmoothGroupInfos[currVert.vertexIndexInArray].smoothGroupsExtended[i - 1]))
                        {
                            polyGroupArray.Add(p.splitPoly);
                        }
                        VertexSmoothGroup.AssignPolys(ref baseSmoothGroup, polyGroupArray);
					}
					smoothGroupArray.Add(baseSmoothGroup);
				}

                // Installs the rebuilt groups on the copy. It then hands the old-to-new polygon
                // index map to the utility that attaches group data to the new object.
                BaseVertex.AssignSmoothGroups(currVert.splitVertex, smoothGroupArray);
				bool attachGroupsToNewObj = true;
				Util.CopyComponentContentsAttachingGroup(targetComponent, currVert.splitVertex, currVert, attachGroupsToNewObj, oldPolyIdxHash);
			}

            // Symmetry data is copied only after the topology has been rebuilt. Per vertex, the
            // flags and the index of the mirror partner are copied as they are, so that index
            // still points to the same array position in the target.
            targetComponent.symmetryAxis = sourceComponent.symmetryAxis;
            targetComponent.symmetryWeld = sourceComponent.symmetryWeld;
            for (int ii = 0; ii < sourceComponent.totalNumVertexs; ii++)
            {
                Vertex v = (Vertex)sourceComponent.ar_Vertexs[ii];
                Vertex sv = (Vertex)targetComponent.ar_Vertexs[ii];
                
                sv.component.ar_VertexSymmetryInfos[sv.vertexIndexInArray].symmetryNone = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone;
                sv.component.ar_VertexSymmetryInfos[sv.vertexIndexInArray].symmetryCenter = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter;
                sv.component.ar_VertexSymmetryInfos[sv.vertexIndexInArray].symmetryPositive = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive;
                sv.component.ar_VertexSymmetryInfos[sv.vertexIndexInArray].symmetryVertexIndex = v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex;
            }

            // Curvature and ambient-occlusion arrays are copied element by element into new
            // arrays. When the source array is null, the target field is left as it was.
            if (sourceComponent.vertexCurvatures != null)
            {
                targetComponent.vertexCurvatures = new float[sourceComponent.vertexCurvatures.Length];
                for (int j = 0; j < targetComponent.vertexCurvatures.Length; j++)
                {
                    targetComponent.vertexCurvatures[j] = sourceComponent.vertexCurvatures[j];
                }
            }

            // Display settings for vertex coloring are carried over as plain values.
            targetComponent.vertexColorIncludeCurvature = sourceComponent.vertexColorIncludeCurvature;
            targetComponent.vertexColorIncludeAO = sourceComponent.vertexColorIncludeAO;

            targetComponent.vertexAOScale = sourceComponent.vertexAOScale;
            targetComponent.vertexAOColorIncludeCurvature = sourceComponent.vertexAOColorIncludeCurvature;
            targetComponent.vertexAOColorDarker = sourceComponent.vertexAOColorDarker;

            targetComponent.vertexCurvatureColorContrastEnabled = sourceComponent.vertexCurvatureColorContrastEnabled;
            targetComponent.vertexCurvatureColorIncludeAO = sourceComponent.vertexCurvatureColorIncludeAO;

            targetComponent.vertexCurvatureMapScale = sourceComponent.vertexCurvatureMapScale;
            targetComponent.vertexCurvatureConvexColor = sourceComponent.vertexCurvatureConvexColor;
            targetComponent.vertexCurvatureConcaveColor = sourceComponent.vertexCurvatureConcaveColor;
            targetComponent.vertexCurvatureFlatColor = sourceComponent.vertexCurvatureFlatColor;

            if (sourceComponent.vertexAOs != null)
            {
                targetComponent.vertexAOs = new float[sourceComponent.vertexAOs.Length];
                for (int j = 0; j < targetComponent.vertexAOs.Length; j++)
                {
                    targetComponent.vertexAOs[j] = sourceComponent.vertexAOs[j];
                }
            }
            
            targetComponent.vertexAOScale = sourceComponent.vertexAOScale;

            // The lattice is rebuilt with the same three dimensions. The loops run j, k, m but
            // index [j, m, k], which still visits every cell once.
            if (sourceComponent.IsLatticeObject)
            {
                int latticeVertexsLength1 = sourceComponent.ar_LatticeVertexs.GetLength(0);
                int latticeVertexsLength2 = sourceComponent.ar_LatticeVertexs.GetLength(1);
                int latticeVertexsLength3 = sourceComponent.ar_LatticeVertexs.GetLength(2);
                targetComponent.ar_LatticeVertexs = new LatticeVertex[latticeVertexsLength1, latticeVertexsLength2, latticeVertexsLength3];

                for (int j = 0; j < latticeVertexsLength1; j++)
                {
                    for (int k = 0; k < latticeVertexsLength3; k++)
                    {
                        for (int m = 0; m < latticeVertexsLength2; m++)
                        {
                            targetComponent.ar_LatticeVertexs[j, m, k] = new LatticeVertex(targetComponent);

                            targetComponent.ar_LatticeVertexs[j, m, k].hidden = sourceComponent.ar_LatticeVertexs[j, m, k].hidden;

                            targetComponent.ar_LatticeVertexs[j, m, k].scrPt0 = sourceComponent.ar_LatticeVertexs[j, m, k].scrPt0;
                            targetComponent.ar_LatticeVertexs[j, m, k].scrPt1 = sourceComponent.ar_LatticeVertexs[j, m, k].scrPt1;
                            targetComponent.ar_LatticeVertexs[j, m, k].scrPt2 = sourceComponent.ar_LatticeVertexs[j, m, k].scrPt2;
                            targetComponent.ar_LatticeVertexs[j, m, k].scrPt3 = sourceComponent.ar_LatticeVertexs[j, m, k].scrPt3;
                            targetComponent.ar_LatticeVertexs[j, m, k].vPos = sourceComponent.ar_LatticeVertexs[j, m, k].vPos;
                            // A lattice point's vertex reference is switched to the target vertex
                            // at the same array index, so the new lattice drives the copy and not
                            // the source.
                            if (sourceComponent.ar_LatticeVertexs[j, m, k].vertex != null)
                            {
                                targetComponent.ar_LatticeVertexs[j, m, k].vertex = (Vertex)targetComponent.ar_Vertexs[sourceComponent.ar_LatticeVertexs[j, m, k].vertex.vertexIndexInArray];
                            }
                        }
                    }
                }

                // The lattice size fields are copied only for lattice objects, along with the
                // grid.
                targetComponent.lattice_length = sourceComponent.lattice_length;
                targetComponent.lattice_height = sourceComponent.lattice_height;
                targetComponent.lattice_width = sourceComponent.lattice_width;
            }

		}
}


}
