/*
 * Splits or merges mesh components and builds per-light shadow geometry for a character.
 * DuplicateComponents runs each source component's polygons through DuplicatePolygons. It then
 * builds new components, either one per source or one combined, each on a newly created frame, and
 * moves vertex positions and normals into that frame's space. Afterwards it strips the recorded
 * subobjects from the sources, and when combining it also detaches the sources and deletes frames
 * left without meshes. CopyComponent clones one component with its symmetry data,
 * BuildShadowVolumns extrudes silhouette edges per light, and ManageEmbreeInstances_Point sends
 * vertex world positions of visible, selected meshes to the Embree point renderer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using LanlaNor.AnimationDesign;

	namespace LanlaNor.AnimationDesign {
	
	public partial class Util
	{

		/// <summary>
		/// Copies the component
		/// </summary>
		/// <param name="component">the component to be copied from</param>
		public static Component CopyComponent(Component component) {
			
	
			// The frame and character holder are assigned from the source, not rebuilt, so the
			// copy sits on the same frame as the original.
			Component newComponent = new Component();

			newComponent.frame = component.frame;
			newComponent.characterHolder = component.characterHolder;

			// copy data.
			newComponent.boundingRadius = component.boundingRadius;

			// The symmetry loop below depends on this call filling newComponent.ar_Vertexs with at
			// least totalNumVertexs entries, in the same order as the source, so that index i
			// pairs each source vertex with its copy.
			CopyComponentContents(component, newComponent);

			// symmetry data
			newComponent.symmetryAxis = component.symmetryAxis;
			newComponent.symmetryWeld = component.symmetryWeld;
			// Each symmetry entry is reached through the vertex's own component and
			// vertexIndexInArray rather than through i, so it is written wherever that vertex's
			// component keeps its per-vertex info.
			for (int i = 0; i < component.totalNumVertexs; i++) {
                Vertex oldVertex = (Vertex)component.ar_Vertexs[i];
                Vertex vtx = (Vertex)newComponent.ar_Vertexs[i];
				
				vtx.component.ar_VertexSymmetryInfos[vtx.vertexIndexInArray].symmetryNone = oldVertex.component.ar_VertexSymmetryInfos[oldVertex.vertexIndexInArray].symmetryNone;
				vtx.component.ar_VertexSymmetryInfos[vtx.vertexIndexInArray].symmetryCenter = oldVertex.component.ar_VertexSymmetryInfos[oldVertex.vertexIndexInArray].symmetryCenter;
				vtx.component.ar_VertexSymmetryInfos[vtx.vertexIndexInArray].symmetryPositive = oldVertex.component.ar_VertexSymmetryInfos[oldVertex.vertexIndexInArray].symmetryPositive;
				vtx.component.ar_VertexSymmetryInfos[vtx.vertexIndexInArray].symmetryVertexIndex = oldVertex.component.ar_VertexSymmetryInfos[oldVertex.vertexIndexInArray].symmetryVertexIndex;
			}
			
			return newComponent;
		}
		
		/// <summary>
		/// For combining components, converting to general modeling, or assembling
		/// </summary>
		public static void DuplicateComponents(CharacterHolder characterHolder, ArrayList components, bool combining) {
			// Convenience overload for callers that do not need the combined component; it is
			// discarded.
			Component combineComponent;
			DuplicateComponents(characterHolder, components, combining, out combineComponent);
		}
		
		/// <summary>
		/// Same as the full overload with markSourceSubobjects set to false, so split markers are
		/// not carried over.
		/// </summary>
		public static void DuplicateComponents(CharacterHolder characterHolder, ArrayList components, bool combining, out Component combineComponent) {
			DuplicateComponents(characterHolder, components, combining, false, out combineComponent);
		}

		/// <summary>
		/// The result goes through the out parameter: it is the last component created in combining
		/// mode, and null when not combining or when no polygons were duplicated.
		/// </summary>
		public static void DuplicateComponents(CharacterHolder characterHolder, ArrayList components, bool combining,
			bool markSourceSubobjects, out Component combineComponent)
		{
			// Smooth group normals are recorded before the meshes change and are applied and
			// cleared at the end, but only when combining.
			if (combining) {
				foreach(Component component in components) {
					component.RecordVertexSmoothGroupInfoRecord();
				}
			}
			// Brings every CombinedTransformationMatrix up to date, because the frame centers and
			// the position transforms below read those matrices.
			characterHolder.CharacterObject.UpdateFrameMatrices();
			combineComponent = null;
			
			// These lists run parallel to components: the per-component index lists drive the
			// removals at the end, and the polygon lists feed the building of the new components.
			ArrayList ar_polys_accumulated = new ArrayList();
			ArrayList ar_polys_accumulated_dup = new ArrayList();
			ArrayList ar_dupPolysIndices = new ArrayList();
			ArrayList ar_dupVertexsIndices = new ArrayList();
			ArrayList ar_dupEdgesIndices = new ArrayList();
			ArrayList ar_dupPolysIndices_da = new ArrayList();
			
			// Filled in reverse of each per-component map returned by DuplicatePolygons (value to
			// key), so that a polygon, edge or vertex used below can look up the object its groups
			// came from.
			Hashtable  polyHashDuplicatingFromOrigin = new Hashtable();
			Hashtable  edgeHashDuplicatingFromOrigin = new Hashtable();
			Hashtable  vertexHashDuplicatingFromOrigin = new Hashtable();
			
			for (int j=0; j<components.Count; j++) {
				Component component = (Component)components[j];
			   ArrayList polygons = new ArrayList();
			
				// Every polygon of the component is passed to DuplicatePolygons, not just a
				// selection.
				foreach(Polygon poly in component.ar_Polys) {
					polygons.Add(poly);
				}
				
				ArrayList dupVertexs;
				ArrayList dupEdges;
				ArrayList dupPolys;
				Hashtable dupPolyHashDuplicatingFromOrigin;
				Hashtable dupEdgeHashDuplicatingFromOrigin;
				Hashtable dupVertexHashDuplicatingFromOrigin;
				
				DuplicatePolygons(component, polygons, markSourceSubobjects, out dupPolys, out dupEdges, out dupVertexs,
					out dupPolyHashDuplicatingFromOrigin, out dupEdgeHashDuplicatingFromOrigin,
					out dupVertexHashDuplicatingFromOrigin);
					
				// Indices are captured now because the removal by index happens only after the new
				// components have been built.
				ArrayList ar_dupVertexs_index = new ArrayList();
				foreach (Vertex vtx in dupVertexs) {
					ar_dupVertexs_index.Add(vtx.vertexIndexInArray);
				}
                ArrayList ar_dupEdges_index = new ArrayList();
				foreach (Edge edge in dupEdges) {
					ar_dupEdges_index.Add(edge.edgeIndexInArray);
				}
                ArrayList ar_dupPolys_index = new ArrayList();
				foreach (Polygon poly in dupPolys) {
					ar_dupPolys_index.Add(poly.polyIndexInArray);					
				}
				
				ar_dupVertexsIndices.Add(ar_dupVertexs_index);
				ar_dupEdgesIndices.Add(ar_dupEdges_index);
				ar_dupPolysIndices.Add(ar_dupPolys_index);
				
				// Group membership is transferred only when combining and DuplicatePolygons
				// returned one polygon per input polygon; otherwise the reverse maps stay empty
				// and the lookups further down return null.
				if (combining && polygons.Count == dupPolys.Count) {
					if (dupPolyHashDuplicatingFromOrigin != null) {
						foreach(Polygon poly in dupPolyHashDuplicatingFromOrigin.Keys) {
							Polygon poly0 = (Polygon)dupPolyHashDuplicatingFromOrigin[poly];
							// A fresh holder is created so the target owns its own group list,
							// while the GeneralGroup objects themselves are shared with the
							// source.
							if (poly0 != null && poly0 != poly && poly.polygonGroupHolder != null) {
								poly0.polygonGroupHolder = new GeneralGroupHolder();
								foreach(GeneralGroup group in poly.polygonGroupHolder.groups) {
									poly0.polygonGroupHolder.groups.Add(group);
								}
							}
							polyHashDuplicatingFromOrigin[poly0] = poly;
						}
					}
					if (dupEdgeHashDuplicatingFromOrigin != null) {
						foreach(Edge edge in dupEdgeHashDuplicatingFromOrigin.Keys) {
							Edge edge0 = (Edge)dupEdgeHashDuplicatingFromOrigin[edge];
							if (edge0 != null && edge0 != edge && edge.edgeGroupHolder != null) {
								edge0.edgeGroupHolder = new GeneralGroupHolder();
								foreach(GeneralGroup group in edge.edgeGroupHolder.groups) {
									edge0.edgeGroupHolder.groups.Add(group);
								}
							}
							edgeHashDuplicatingFromOrigin[edge0] = edge;
						}
					}
					if (dupVertexHashDuplicatingFromOrigin != null) {
						foreach(Vertex vtx in dupVertexHashDuplicatingFromOrigin.Keys) {
							Vertex vtx0 = (Vertex)dupVertexHashDuplicatingFromOrigin[vtx];
							if (vtx0 != null && vtx0 != vtx && vtx.vertexGroupHolder != null) {
								vtx0.vertexGroupHolder = new GeneralGroupHolder();
								foreach(GeneralGroup group in vtx.vertexGroupHolder.groups) {
									vtx0.vertexGroupHolder.groups.Add(group);
								}
							}
							vertexHashDuplicatingFromOrigin[vtx0] = vtx;
						}
					}
				}
				
				foreach(Polygon poly in dupPolys) {
					ar_polys_accumulated_dup.Add(poly);
				}
				// The per-component lists are used when not combining; the flat _da copies are
				// gathered into a single list when combining.
				ar_polys_accumulated.Add(dupPolys);
				if (combining) {
					ArrayList polys = new ArrayList();
					ar_dupPolysIndices_da.Add(polys);
					foreach(Polygon poly in dupPolys) {
						polys.Add(poly);
					}
				}
			}
			
			foreach(Polygon poly in ar_polys_accumulated_dup){
				poly.generalFlag = true;
			}
			
			//才有combining构造的combineComponent
			ArrayList ar_polys_acc = new ArrayList();
			// ar_components_acc and frames_dup stay index-aligned with ar_polys_acc; each entry
			// becomes one new component on one new frame.
			ArrayList ar_components_acc = new ArrayList();
			ArrayList frames_dup = new ArrayList();
			// Every duplicated polygon goes into a single group that uses the first component and
			// its frame. For example, three components yielding 4, 2 and 0 polygons give one group
			// of 6; if all yield 0, no group and no component is made.
			if (combining) {
				 ArrayList polysc = new ArrayList();
				for (int i = 0; i < components.Count; i++) {
					Component component = (Component)components[i];
					ArrayList polys = (ArrayList)ar_dupPolysIndices_da[i];
					foreach(Polygon poly in polys) {
						polysc.Add(poly);
					}
				}
				if (polysc.Count > 0) {
					ar_polys_acc.Add(polysc);
					ar_components_acc.Add((Component)components[0]);
					frames_dup.Add(((Component)components[0]).frame);
				}
			} else {
				// One group per source component, kept even when its polygon list is empty.
				for (int i = 0; i < components.Count; i++) {
					ar_polys_acc.Add(ar_polys_accumulated[i]);
					ar_components_acc.Add((Component)components[i]);
					frames_dup.Add(((Component)components[i]).frame);
				}
			}
			
			Matrix mat = characterHolder.CharacterObject.frameRoot.CombinedTransformationMatrix;
			
			 // Existing bone and mesh names are collected so that GetUniqueName can avoid clashes;
			 // each new name is added as soon as it is made.
			 ArrayList da_extant_bones = new ArrayList();
			foreach(FrameDerived frm in characterHolder.CharacterObject.allFrames) {
				da_extant_bones.Add(frm.Name);
			}
			
			 ArrayList da_extant_meshes = new ArrayList();
			foreach(Component compo in characterHolder.components) {
				da_extant_meshes.Add(compo.Name);
			}
			
			 ArrayList da_dupcompo = new ArrayList();
			 ArrayList da_compo_orig = new ArrayList();
			for (int i=0;i<ar_polys_acc.Count;i++) {
				ArrayList polys = (ArrayList)ar_polys_acc[i];
                Component component = (Component)ar_components_acc[i];
				FrameDerived pframe = (FrameDerived)frames_dup[i];
				
				// separate vertices and edges for polygons accumulated.
				ArrayList vertices = new ArrayList();
				ArrayList edges = new ArrayList();
				// Two passes collect each distinct vertex and edge once, in order of first
				// appearance. The first pass sets every flag; the second takes an item only while
				// its flag is still set, then clears it. Two triangles sharing an edge give 4
				// vertices and 5 edges, and all flags end up false.
				foreach(Polygon poly in polys) {
					foreach(BaseVertex vtx in BasePolygon.GetVertexArray(poly)) {
						((Vertex)vtx).generalFlag = true;
					}
					foreach(BaseEdge edge in BasePolygon.GetEdgeArray(poly)) {
						((Edge)edge).generalFlag = true;
					}
				}
				foreach(Polygon poly in polys) {
					foreach(Vertex vtx in BasePolygon.GetVertexArray(poly)) {
						if ((bool)vtx.generalFlag) {
							vtx.generalFlag = false;
							vertices.Add(vtx);
						}
					}
					foreach(Edge edge in BasePolygon.GetEdgeArray(poly)) {
						if ((bool)edge.generalFlag) {
							edge.generalFlag = false;
							edges.Add(edge);
						}
					}
				}
			
					
				Vector3 center;
				// The new frame is centred on the world origin of the object matrix when
				// combining, and on the origin of the source frame when not.
				if (combining) {
					center = Vector3.TransformCoordinate(Vector3.Zero, characterHolder.CharacterObject.ObjectMatrix);
				} else {
                    center = Vector3.TransformCoordinate(Vector3.Zero, pframe.CombinedTransformationMatrix);
				}
			
				// create bone to attach to.
				string newBoneName = My3DUtil.GetUniqueName(da_extant_bones, combining ? "Bone" : pframe.Name);
				da_extant_bones.Add(newBoneName);
                	
				FrameDerived frame;
				string meshName;
				// The first group uses the overload without the extra flag; later groups pass
				// whether they are the last group.
				if  (i == 0) {
					CharacterHolder.CreateNewFrame(characterHolder, newBoneName, center, true, out frame, out meshName);
				} else {
					CharacterHolder.CreateNewFrame(characterHolder, newBoneName, center, true, (i == ar_polys_acc.Count - 1), out frame, out meshName);
				}
				// reassign the previous/current transform matrix
				frame.transformPrev = frame.TransformationMatrix = Matrix.Invert(characterHolder.CharacterObject.frameRoot.TransformationMatrix);
					
				// Recomputed after the new frame's transform is reset, so that the
				// CombinedTransformationMatrix inverted below reflects it.
				characterHolder.CharacterObject.UpdateFrameMatrices();
			
			
				// The mesh name returned by CreateNewFrame is replaced with a name made unique
				// against the existing meshes.
				if (combining) {
					meshName = My3DUtil.GetUniqueName(da_extant_meshes, "Mesh_combined");
					da_extant_meshes.Add(meshName);
				} else {
					meshName = My3DUtil.GetUniqueName(da_extant_meshes, component.Name);
					da_extant_meshes.Add(meshName);
				}
			
				Component dupComponent = CharacterHolder.CreateEmptyComponent(characterHolder, frame, meshName);
				da_dupcompo.Add(dupComponent);

				// Kept index-aligned with da_dupcompo so the subdivision level can be copied from
				// the matching source.
				da_compo_orig.Add(component);
			
				// set up vertices and polygons arrays for the duplicated component.
				CopyComponentContents(dupComponent, vertices, edges, polys, false);
					
				// CopyComponentContents fills the new arrays in the order of vertices, edges and
				// polys, so index j pairs each collected item with its new counterpart; group
				// holders are then copied from the reverse-map entry, when there is one.
				for (int j=0; j<vertices.Count; j++) {
					Vertex vtx0 = (Vertex)dupComponent.ar_Vertexs[j];
					Vertex vtx = (Vertex)vertices[j];
					Vertex vtx1 = (Vertex)vertexHashDuplicatingFromOrigin[vtx];
					if (vtx1 != null && vtx1.vertexGroupHolder != null) {
						vtx0.vertexGroupHolder = new GeneralGroupHolder();
						foreach(GeneralGroup group in vtx1.vertexGroupHolder.groups) {
							vtx0.vertexGroupHolder.groups.Add(group);
						}
					}
				}
				
				for (int j=0; j<edges.Count; j++) {
					Edge edge0 = (Edge)dupComponent.ar_Edges[j];
					Edge edge = (Edge)edges[j];
					Edge edge1 = (Edge)edgeHashDuplicatingFromOrigin[edge];
					if (edge1 != null && edge1.edgeGroupHolder != null) {
						edge0.edgeGroupHolder = new GeneralGroupHolder();
						foreach(GeneralGroup group in edge1.edgeGroupHolder.groups) {
							edge0.edgeGroupHolder.groups.Add(group);
						}
					}
				}
				
				for (int j=0; j<polys.Count; j++) {
					Polygon poly0 = (Polygon)dupComponent.ar_Polys[j];
					Polygon poly = (Polygon)polys[j];
					Polygon poly1 = (Polygon)polyHashDuplicatingFromOrigin[poly];
					if (poly1 != null && poly1.polygonGroupHolder != null) {
						poly0.polygonGroupHolder = new GeneralGroupHolder();
						foreach(GeneralGroup group in poly1.polygonGroupHolder.groups) {
							poly0.polygonGroupHolder.groups.Add(group);
						}
					}
				}
						
				// Split markers are copied across; for edges they sit in the modeling-aid info of
				// each edge's own component.
				if (markSourceSubobjects) {
		            for (int j = 0; j < vertices.Count; j++) {
						Vertex vtx0 = (Vertex)dupComponent.ar_Vertexs[j];
						Vertex vtx = (Vertex)vertices[j];
						vtx0.splitVertex = vtx.splitVertex;
					}
					
					for (int j = 0; j < edges.Count; j++) {
						Edge edge0 = (Edge)dupComponent.ar_Edges[j];
						Edge edge = (Edge)edges[j];
						dupComponent.ar_EdgeModelingAidInfos[edge0.edgeIndexInArray].splitEdge = ((Component)edge.component).ar_EdgeModelingAidInfos[edge.edgeIndexInArray].splitEdge;
					}
					
					for (int j = 0; j < polys.Count; j++) {
						Polygon poly0 = (Polygon)dupComponent.ar_Polys[j];
						Polygon poly = (Polygon)polys[j];
						poly0.splitPoly = poly.splitPoly;
					}
				}
			
				// after setting data of dupComponent, recompute the vertex positions and normals
				// into the space of the new frame:
	
				Matrix mat0 = Matrix.Invert(frame.CombinedTransformationMatrix);
				
				// Each position is moved from its source frame's space into the new frame's space.
				// If the source frame translates by (5,0,0) and the new frame by (2,0,0), a local
				// vertex at (1,0,0) lands at (4,0,0).
				for (int j = 0; j < vertices.Count; j++) {
					Vertex vtx = (Vertex)vertices[j];
					dupComponent.ar_VertexGeometryInfos[j].vPos_XXX = Vector3.TransformCoordinate(vtx.component.ar_VertexGeometryInfos[vtx.vertexIndexInArray].vPos_XXX, vtx.component.frame.CombinedTransformationMatrix * mat0);
					
					BaseVertex baseVertex0 = dupComponent.ar_Vertexs[j];
					// Normals use the same matrix and are renormalised, since it may scale; smooth
					// group 0 is stored on its own, and group k is at smoothGroupsExtended[k-1].
					if (baseVertex0.vertexSmoothGroupInfoRecord != null) {
						for (int kkkk = 0; kkkk < baseVertex0.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.numSmoothGroups; kkkk++) {
							Vector3 normal;
							if (kkkk == 0) {
								normal = baseVertex0.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal;
								normal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, vtx.component.frame.CombinedTransformationMatrix * mat0));
								baseVertex0.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroup0.normal = normal;
							} else {
								normal = baseVertex0.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[kkkk - 1].normal;
								normal = My3DUtil.NormalizeVector3(Vector3.TransformNormal(normal, vtx.component.frame.CombinedTransformationMatrix * mat0));
								baseVertex0.vertexSmoothGroupInfoRecord.vertexSmoothGroupInfo.smoothGroupsExtended[kkkk - 1].normal = normal;
							}
						}
					}
				}


				// Marker clearing is suppressed during UpdateMesh and restored on either path,
				// including when the rebuild throws.
				dupComponent.clearingSubobjectMarkerDisabled = true;
				try {			
					dupComponent.UpdateMesh();
				} catch (Exception e) {
					dupComponent.clearingSubobjectMarkerDisabled = false;
					throw e;
				}
				dupComponent.clearingSubobjectMarkerDisabled = false;
	
				// With combining there is at most one group, so this is the only component
				// created.
				if (combining) {
					combineComponent = dupComponent;
                }
			}
			
			// Leaves only the newly created components selected.
			foreach(Component component in characterHolder.components) {
				if (!da_dupcompo.Contains(component)) {
					component.Selected = false;
				}
			}
			
			// need be different scope with foreach before
			for (int anotherIndex = 0;anotherIndex<da_dupcompo.Count;anotherIndex++) {
			   Component component = (Component)da_dupcompo[anotherIndex];
			   Component orgin = (Component)da_compo_orig[anotherIndex];
				((Component)component.baseMeshComponent).subdToggleLevel = ((Component)orgin.baseMeshComponent).subdToggleLevel;
				component.Selected = true;
			}
			
			// Removes the recorded subobjects from each source and compacts its arrays; this has
			// to wait until the new components have read the duplicated data.
			for (int i = 0; i < components.Count; i++) {
				Component component = (Component)components[i];
				ArrayList ar_vertexIndices = (ArrayList)ar_dupVertexsIndices[i];
				ArrayList ar_edgeIndices = (ArrayList)ar_dupEdgesIndices[i];
				ArrayList ar_polyIndices = (ArrayList)ar_dupPolysIndices[i];
				
				component.RemoveVertexsByIndicesFromArray(ar_vertexIndices);
				component.RemoveEdgesByIndicesFromArray(ar_edgeIndices);
				component.RemovePolysByIndicesFromArray(ar_polyIndices);
            
				component.TidyUpSubobjectArrays();
			}
            
			// Each source, or its mostSubDivisionMeshComponent, is dropped from the holder, and
			// its frame's mesh container is moved onto the component.
			if (combining) {
				foreach(Component component in components) {
					Component comp = component;
					if (comp != comp.mostSubDivisionMeshComponent) {
						comp = (Component)comp.mostSubDivisionMeshComponent;
					}
					
					characterHolder.components.Remove(comp);
					characterHolder.components.Remove(comp.mostSubDivisionMeshComponent);
					comp.meshContainer = (MeshContainerDerived)comp.frame.MeshContainer;
					comp.frame.MeshContainer = null;
				}
				// Bone nature is refreshed before the isBoneFrame test below decides which frames
				// to delete.
				Character.SetBoneNature(characterHolder.CharacterObject);
                Character.SetVirtualBone(characterHolder.CharacterObject);
							// delete bone (owner has no meshes)
							
				 ArrayList delFramesDA = new ArrayList();
				// A source frame is deleted only when it is not a bone, its parent has no parent,
				// and it has no direct child bone frames.
				foreach(Component pcomponent in components) {
					 FrameDerived pframe = pcomponent.characterHolder.CharacterObject.GetFrame(pcomponent.frame.Name);
                     FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(pframe, false);
					
					if (!pframe.isBoneFrame && pframe.parentFrame != null && pframe.parentFrame.parentFrame == null)
					{
						if (childFrames == null || childFrames.Length == 0) {
							delFramesDA.Add(pframe);
						}
					}
				}
					
				DeleteBones(characterHolder, delFramesDA, true);
			}
            
			// Every remaining mesh is rebuilt; marker clearing is suppressed only when source
			// markers are kept, and is re-enabled afterwards either way.
			foreach(Component component in characterHolder.components) {
				if (markSourceSubobjects) {
					component.clearingSubobjectMarkerDisabled = true;
				}
		        component.UpdateMesh();
		        component.clearingSubobjectMarkerDisabled = false;
			}
	        
			// Recorded smooth group normals are applied to the rebuilt meshes, then all records
			// are cleared, including those on the source components.
			if (combining) {
				foreach(Component comp in characterHolder.components) {
					comp.normalsModifiedBeforeOperation = true;
                    comp.ApplyVertexSmoothGroupInfoRecord();
					comp.ClearVertexSmoothGroupInfoRecord();
				}
				foreach(Component component in components) {
					component.ClearVertexSmoothGroupInfoRecord();
				}			
			}
		}
		

		/// <summary>
		/// Clones the character with deletingFrame set on it, carries the editing modes across, and
		/// installs the clone's root. Unless branchOp is set, each direct child bone in the clone
		/// gets the deleted frame's local transform folded into its own, so its placement under the
		/// grandparent is kept.
		/// </summary>
		public static void DeleteBone_Obselete(CharacterHolder characterHolder, FrameDerived deletingFrame, bool branchOp) {
			if (deletingFrame != null)
            {
				Character character = deletingFrame.character;
				
				character.deletingFrame = deletingFrame;
				
				Character newCharacter = character.Clone();								
				newCharacter.IsInDesignMode = character.IsInDesignMode;
				newCharacter.isInModifying = character.isInModifying;
				newCharacter.isInModeling = character.isInModeling;
				
				if (!branchOp) {
					 ArrayList childList = new ArrayList();
                    foreach(FrameDerived frame in FrameDerived.FindDirectChildBoneFrames(deletingFrame, false)) {
						childList.Add(newCharacter.GetFrame(frame.Name));
                    }
					foreach(FrameDerived childFrame in childList) {
						childFrame.TransformationMatrix = childFrame.TransformationMatrix * deletingFrame.TransformationMatrix;
						childFrame.TransformMatrixPrev = childFrame.TransformationMatrix;
					}
				}
	     			
				characterHolder.AssignNewRootFrame(newCharacter.frameRoot);
						
			}
		}
        /// <summary>
        /// Does nothing for a null or empty list. Otherwise deletingFrames is set on the character
        /// only while Clone runs, the clone's root replaces the holder's, and the list is reset to
        /// null.
        /// </summary>
        public static void DeleteBones(CharacterHolder characterHolder, ArrayList deletingFrames, bool branchOp)
        {
            if (deletingFrames != null && deletingFrames.Count > 0)
            {
                Character character = characterHolder.character;
                character.deletingFrames = deletingFrames;

                Character newCharacter = character.Clone();
                newCharacter.IsInDesignMode = character.IsInDesignMode;
                newCharacter.isInModifying = character.isInModifying;
                newCharacter.isInModeling = character.isInModeling;
							
                characterHolder.AssignNewRootFrame(newCharacter.frameRoot);

                character.deletingFrames = null;
            }
		}

		/// <summary>
		/// Builds one shadow volume per light direction from the silhouette edges of the component.
		/// </summary>
		public static void BuildShadowVolumns(Component component, ArrayList lightDirs, float shadowLength) {
			// BuildFaces supplies the faceEdges_XXX used below, and RemoveFaceInfoData discards
			// them at the end.
			BuildFaces(component);
			ArrayList shadowVolumns = new ArrayList();
			for (int i = 0; i < lightDirs.Count; i++) {
				Vector3 lightDir = (Vector3)lightDirs[i];
				// The light direction is moved into the component's local space so that it can be
				// compared directly with the face normals.
				lightDir = Vector3.TransformNormal(lightDir, Matrix.Invert(component.frame.CombinedTransformationMatrix));
				lightDir.Normalize();

				// collect silhouette edges, ordered by the winding of the lit face.
				ArrayList silhouette = new ArrayList();
				// An edge is on the silhouette when exactly one adjacent face points toward the
				// light; a border edge with one face counts only if that face does. An edge with
				// no faces is skipped.
				foreach (FaceEdge faceEdge in component.faceEdges_XXX) {
					Face litFace = null;
					if (faceEdge.faceA == null || faceEdge.faceB == null) {
						if (faceEdge.faceA != null && Vector3.Dot(faceEdge.faceA.normal, lightDir) > 0f) {
							litFace = faceEdge.faceA;
						} else if (faceEdge.faceB != null && Vector3.Dot(faceEdge.faceB.normal, lightDir) > 0f) {
							litFace = faceEdge.faceB;
						}
					} else if (Vector3.Dot(faceEdge.faceA.normal, lightDir) > 0f && Vector3.Dot(faceEdge.faceB.normal, lightDir) <= 0f) {
						litFace = faceEdge.faceA;
					} else if (Vector3.Dot(faceEdge.faceB.normal, lightDir) > 0f && Vector3.Dot(faceEdge.faceA.normal, lightDir) <= 0f) {
						litFace = faceEdge.faceB;
					}

					if (litFace != null) {
						// The edge is emitted in the winding order of the lit face. For face
						// vertices [a,b,c] and an edge with vertA=c and vertB=b, the pair (b,c)
						// matches, so b is added before c.
						for (int k = 0; k < litFace.vertices.Length; k++) {
							Vertex vtx0 = litFace.vertices[k];
							Vertex vtx1 = litFace.vertices[(k + 1) % litFace.vertices.Length];
							if (vtx0 == faceEdge.vertA && vtx1 == faceEdge.vertB) {
								silhouette.Add(faceEdge.vertA.component.ar_VertexGeometryInfos[faceEdge.vertA.vertexIndexInArray].vPos_XXX);
								silhouette.Add(faceEdge.vertB.component.ar_VertexGeometryInfos[faceEdge.vertB.vertexIndexInArray].vPos_XXX);
								break;
							}
							if (vtx1 == faceEdge.vertA && vtx0 == faceEdge.vertB) {
								silhouette.Add(faceEdge.vertB.component.ar_VertexGeometryInfos[faceEdge.vertB.vertexIndexInArray].vPos_XXX);
								silhouette.Add(faceEdge.vertA.component.ar_VertexGeometryInfos[faceEdge.vertA.vertexIndexInArray].vPos_XXX);
								break;
							}
						}
					}
				}

				// Each edge becomes two triangles, start-end-startExtruded and
				// end-endExtruded-startExtruded; three edges give 18 vectors. A light with no
				// silhouette adds nothing, so list positions need not match lightDirs.
				if (silhouette.Count > 1) {
					int numEdges = silhouette.Count / 2;
					Vector3[] triangles = new Vector3[6 * numEdges];
					for (int k = 0; k < numEdges; k++) {
						Vector3 start = (Vector3)silhouette[2 * k];
						Vector3 end = (Vector3)silhouette[2 * k + 1];
						Vector3 startExtruded = start + shadowLength * lightDir;
						Vector3 endExtruded = end + shadowLength * lightDir;
						triangles[6 * k] = start;
						triangles[6 * k + 1] = end;
						triangles[6 * k + 2] = startExtruded;
						triangles[6 * k + 3] = end;
						triangles[6 * k + 4] = endExtruded;
						triangles[6 * k + 5] = startExtruded;
					}
					shadowVolumns.Add(triangles);
				}
			}
			RemoveFaceInfoData(component);
			component.shadowVolumnes = shadowVolumns;
		}
		
		/// <summary>
		/// EmbreeSample api supplied
		/// </summary>
		public static void ManageEmbreeInstances_Point(ModelDesigner modelDesigner) {
					
			// Only runs when Embree is enabled; any exception turns Embree off.
			if (AbstractGraphicWindow.UseEmbree) {
                try {
                    // The existing point scene is cleared on every call, even when there is
                    // nothing new to add.
                    EmbreeSample.Renderer.ClearExistingScene_Point();

					
					 ArrayList insting_mesh_components = new ArrayList();
					
					// Only non-hidden components with polygons, in visible and selected mesh
					// objects, are sent.
					foreach(CharacterHolder charHolder in modelDesigner.meshSplineCharacters) {						  
                        if (charHolder.isMeshObject && charHolder.IsVisible && charHolder.Selected) {
						    foreach(Component component in charHolder.components) {
							    if (!component.hidden) {
								    if (component.ar_Polys.Length > 0) {
									    insting_mesh_components.Add(component);
								    }
							    }
						    }
					    }
					}

                    if (insting_mesh_components.Count > 0) {
                        EmbreeSample.Renderer.CreateScene_Point(Embree.RTC.device.DevicePtr);

                        // View times projection of the selected target is copied element by
                        // element into Embree's matrix type.
                        Matrix tempMatrix = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                        EmbreeSample.Matrix4x4 matrix4x4 = default(EmbreeSample.Matrix4x4);
                        matrix4x4.M11 = tempMatrix.M11;
                        matrix4x4.M12 = tempMatrix.M12;
                        matrix4x4.M13 = tempMatrix.M13;
                        matrix4x4.M14 = tempMatrix.M14;
                        matrix4x4.M21 = tempMatrix.M21;
                        matrix4x4.M22 = tempMatrix.M22;
                        matrix4x4.M23 = tempMatrix.M23;
                        matrix4x4.M24 = tempMatrix.M24;
                        matrix4x4.M31 = tempMatrix.M31;
                        matrix4x4.M32 = tempMatrix.M32;
                        matrix4x4.M33 = tempMatrix.M33;
                        matrix4x4.M34 = tempMatrix.M34;
                        matrix4x4.M41 = tempMatrix.M41;
                        matrix4x4.M42 = tempMatrix.M42;
                        matrix4x4.M43 = tempMatrix.M43;
                        matrix4x4.M44 = tempMatrix.M44;
						
                        float render_target_width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                        float render_target_height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;
                        float point_size = 8.0f;
													
                        foreach (Component component in insting_mesh_components) {
                            EmbreeSample.Vector3[] vector3s = new EmbreeSample.Vector3[component.ar_Vertexs.Length];
                            for (int j=0; j< vector3s.Length; j++) {
                                // Vertex positions are sent in world space; the matrix and target
                                // size let the renderer place the 8-pixel points on screen.
                                Vector3 WPos = BaseVertex.ComputeWorldPosition(component.ar_Vertexs[j]);
                                vector3s[j].X = WPos.X;
                                vector3s[j].Y = WPos.Y;
                                vector3s[j].Z = WPos.Z;
                            }
                            EmbreeSample.Renderer.AddMode_Point(component, vector3s, matrix4x4, render_target_width, render_target_height, point_size);
                        }
                    }

                    Embree.RTC.device.CheckLastError();
                }
                catch (Exception e) {
                    // The error is shown only in debug mode; setting UseEmbree to false makes
                    // later calls skip this path.
                    if (AbstractGraphicWindow.DebugingStatic) {
                        MessageBox.Show(e.ToString());
					}
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
		}
	}
}
