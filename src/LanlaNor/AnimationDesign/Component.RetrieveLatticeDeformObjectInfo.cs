/*
 * Gathers and applies lattice deformations for the mesh components registered in
 * latticeDeformContents. Each component entry holds its vertices plus a cell index triple, a
 * normalised cell position and a weight for each vertex; every method first checks that the
 * component's character is still in the designer. With symmetry on and both sides of a symmetric
 * component selected, only the larger side is worked on, plus the unsided and centre vertices. The
 * older method interpolates inside each vertex's cell and writes blended positions straight into
 * the component. The static method only evaluates top and bottom projection points and leaves
 * using them to the caller.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign {
	public partial class Component : BaseComponent {

		/// <summary>
		/// Fills three parallel lists: index k of characters, rComponents and rArVerts describes
		/// one character, its accepted components, and one vertex list for each of those
		/// components. All three are created before any check, so callers get empty lists, never
		/// null, when there is nothing to deform.
		/// </summary>
		public void RetrieveLatticeDeformObjectInfo(out ArrayList characters, out ArrayList rComponents, out ArrayList rArVerts) {
			characters  = new ArrayList();
			rComponents = new ArrayList();
			rArVerts    = new ArrayList();
			if(latticeDeformContents == null || latticeDeformContents.Count == 0) {
				return;
			}
			// A character with no accepted component adds nothing, so the three output lists keep
			// the same length.
			foreach(LatticeDeformContent ldc in latticeDeformContents) {
				ArrayList components = new ArrayList();
				ArrayList arVerts    = new ArrayList();
				foreach(LatticeDeformContent.ComponentLatticeDeformContent cd in ldc.componentDeformContents) {
					// A component is accepted only while its character is still in the designer,
					// that character still holds the component's most-subdivided mesh, and the
					// vertex array exists.
					if(modelDesigner.meshSplineCharacters.Contains(cd.component.characterHolder) &&
					   cd.component.characterHolder.components.Contains(cd.component.mostSubDivisionMeshComponent) && cd.verts != null) {
						// Holds the visible vertices that are contained in their component, with
						// mirror vertices added right after their source when symmetry applies.
						ArrayList arVertsToDeform = new ArrayList();
						for (int i = 0; i < cd.verts.Length; i++) {
							if (Vertex.ContainedInComponent(cd.verts[i]) && !Vertex.IsHidden(cd.verts[i])) {
								arVertsToDeform.Add(cd.verts[i]);
								// A vertex without a mirror is kept alone. A vertex and its mirror
								// are both kept, so the list can hold both sides of the mesh.
								if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1) {
									BaseVertex mirrorVertex = Vertex.GetSymmetricalVertex(cd.verts[i]);
									if (mirrorVertex != null) {
										arVertsToDeform.Add(mirrorVertex);
									}
								}
							}
						}
						// Counts only vertices that are on a side (neither unsided nor on the
						// centre), to see whether both halves were selected.
						if (arVertsToDeform.Count > 0 && modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1) {
							int numSymmP = 0;
							int numSymmN = 0;
							foreach(Vertex v in arVertsToDeform) {
								if(!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone &&
								   !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter) {
									if(v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive) {
										numSymmP++;
									}else {
										numSymmN++;
									}
								}
							}
							// Trimming happens only when both counts are non-zero; a list from one
							// side only is kept as it is.
							if(!(numSymmP == 0 || numSymmN == 0)) {
								// find which has most and edit it
								ArrayList arEvened = new ArrayList();
								// A tie goes to the negative side. For example, 4 positive and 4
								// negative keep the negative four plus any unsided and centre
								// vertices.
								if(numSymmP > numSymmN) {
									foreach(Vertex v in arVertsToDeform) {
										if(v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone || 
										   v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter ||
										   v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive) {
											arEvened.Add(v);
										}
									}
								}else {
									foreach(Vertex v in arVertsToDeform) {
										if(v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone || 
										   v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter ||
										   !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive) {
											arEvened.Add(v);
										}
									}								
								}
								// The trimmed list replaces the original, so mirror vertices on
								// the losing side are dropped again.
								arVertsToDeform = arEvened;
							}
						}
						components.Add(cd.component);
						arVerts.Add(arVertsToDeform);
					}
				}
				if(components.Count > 0) {
					characters.Add(ldc.character);
					rComponents.Add(components);
					rArVerts.Add   (arVerts);
				}
			}
		}

		/// <summary>
		/// Deforms vertices directly by trilinear interpolation in each vertex's lattice cell,
		/// blends the result with the vertex's stored original position by its weight, and writes
		/// it into the component's geometry info.
		/// </summary>
		public void PerformLatticeDeform_Old()
		{
			if(latticeDeformContents == null || latticeDeformContents.Count == 0) {
				return;
			}
			// The lattice point counts along each axis. A vertex needs cell index x with x+1 still
			// valid, so the highest usable cell index is numX-2.
			int numX = ar_LatticeVertexs.GetLength(0);
			int numY = ar_LatticeVertexs.GetLength(1);
			int numZ = ar_LatticeVertexs.GetLength(2);
			// Cell size in the lattice's normalised 0..1 space. For example, numX = 5 gives dx =
			// 0.25, so the cells start at 0, 0.25, 0.5 and 0.75.
			float dx = 1.0f / (numX-1);
			float dy = 1.0f / (numY-1);
			float dz = 1.0f / (numZ-1);
			foreach(LatticeDeformContent ldc in latticeDeformContents) {
				foreach(LatticeDeformContent.ComponentLatticeDeformContent cd in ldc.componentDeformContents) {
					// i.e. if it is still in the scene or whatever
					if(modelDesigner.meshSplineCharacters.Contains(cd.component.characterHolder) 
					   && cd.component.characterHolder.components.Contains(cd.component.mostSubDivisionMeshComponent)) {
						// At most one of symmP and symmN becomes true. symmP keeps only the
						// positive side, symmN keeps only the negative side, and neither filters
						// anything.
						bool symmP = false;
						bool symmN = false;
						if (modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1) {
							int numSymmP = 0;
							int numSymmN = 0;
							foreach(Vertex v in cd.verts) {
								if(Vertex.ContainedInComponent(v) && !Vertex.IsHidden(v)) {
									if(!v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone &&
									   !v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter) {
										if(v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive) {
											numSymmP++;
										}else {
											numSymmN++;
										}
									}
								}
							}
							// With counts such as 6 positive and 2 negative, symmP is set and
							// negative-side vertices are skipped below. Their positions then come
							// only through the mirror update.
							if(!(numSymmP == 0 || numSymmN == 0)) {
								// find which has most and edit it
								if(numSymmP > numSymmN) {
									symmP = true;
								}else {
									symmN = true;
								}
							}
						}
						// Under SlimDX's row-vector convention, this maps a point from this
						// lattice's frame through world space into the component's own frame,
						// where vPos_XXX is stored.
						Matrix mat = this.frame.CombinedTransformationMatrix * 
									 Matrix.Invert(cd.component.frame.CombinedTransformationMatrix);
						if(cd.verts.Length > 0)
						{
							// Runs one loop on the calling thread when multithreading is disabled;
							// otherwise the vertex range is split across threads below.
							if(AbstractGraphicWindow.MultiThreadingDisabled || cd.verts.Length < 1)
							{
								for (int i = 0; i < cd.verts.Length; i++) {
									if (Vertex.ContainedInComponent(cd.verts[i]) && !Vertex.IsHidden(cd.verts[i])) {
										if(!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
										   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
										   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
											if(!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
											   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
											   !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
												// Vertices whose cell index is -1 or past the last
												// cell on any axis are skipped and keep their
												// position.
												int x = cd.cellIndicesX[i];
												int y = cd.cellIndicesY[i];
												int z = cd.cellIndicesZ[i];
												if (x > -1 && x < numX-1 && 
													y > -1 && y < numY-1 && 
													z > -1 && z < numZ-1) {
													Vector3 vA = ar_LatticeVertexs[x,y,  z].vPos;
													Vector3 vB = ar_LatticeVertexs[x,y,  z+1].vPos;
													Vector3 vC = ar_LatticeVertexs[x+1,y,z].vPos;
													Vector3 vD = ar_LatticeVertexs[x+1,y,z+1].vPos;
													Vector3 vE = ar_LatticeVertexs[x,y+1,    z].vPos;
													Vector3 vF = ar_LatticeVertexs[x,y+1,    z+1].vPos;
													Vector3 vG = ar_LatticeVertexs[x+1,y+1,z].vPos;
													Vector3 vH = ar_LatticeVertexs[x+1,y+1,z+1].vPos;
													float valX = cd.cellPositions[i].X;
													float valY = cd.cellPositions[i].Y;
													float valZ = cd.cellPositions[i].Z;
													// Turns the normalised lattice coordinate into a
													// 0..1 fraction inside the cell. For example, with
													// dx = 0.25, x = 2 and X = 0.6, the result is (0.6 -
													// 0.5) / 0.25 = 0.4.
													valX = (valX - x * dx)/dx;
													valY = (valY - y * dy)/dy;
													valZ = (valZ - z * dz)/dz;
													// A non-finite fraction is reset to 0, which puts
													// the vertex on the cell's lower face on that axis.
													if(System.Single.IsInfinity(valX) || System.Single.IsNaN(valX)) {
														valX = 0.0f;
													}
													if(System.Single.IsInfinity(valY) || System.Single.IsNaN(valY)) {
														valY = 0.0f;
													}
													if(System.Single.IsInfinity(valZ) || System.Single.IsNaN(valZ)) {
														valZ = 0.0f;
													}
													// The fractions are passed in Z, X, Y order, the
													// same order in which the corners vA..vH vary: z
													// first, then x, then y.
													Vector3 vPos = My3DUtil.ComputeLatticeValue(vA,vB,vC,vD,vE,vF,vG,vH,valZ,valX,valY);
													// store for revert when deform affected associated?
													if(!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet) {
														// The current position is saved only the first time,
														// so repeated deforms blend against the pre-lattice
														// position instead of piling up.
														cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
														cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = 
														cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
													}
													// in modeldesignerwindow MouseMove all vertices are transformed 
													vPos = Vector3.TransformCoordinate(vPos,mat);
													// Weight 1 gives the full lattice result and 0 the
													// saved position. For example, weight 0.25 gives
													// 0.25 * deformed + 0.75 * saved.
													if(cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet) {
														vPos = cd.vertWeights[i] * vPos + (1.0f-cd.vertWeights[i]) * 
															   cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice; 
													}
													cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;
													// The mirror's own pre-lattice position is saved the
													// same way before it is moved to follow the new
													// position.
													if(modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1) {
														BaseVertex mirror = Vertex.GetSymmetricalVertex(cd.verts[i]);
														if(mirror != null) {
															if(!cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_LatticeSet) {
																cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_LatticeSet = true;
																cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_Lattice = 
																cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_XXX;
															}
															Util.UpdateSymmetricalVertexPosition(cd.verts[i],cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX);
														}
													}
												}
											}
										}
									}
								}
							}else {
								// Each partition covers a block of vertex indices. Every index is
								// processed exactly as in the sequential loop above, with the same
								// cell, blend and mirror steps.
								Parallel.ForEach(Partitioner.Create(0, cd.verts.Length),
									(range, loopState) =>
								{
									for (int i = range.Item1; i < range.Item2; i++) {
										if (Vertex.ContainedInComponent(cd.verts[i]) && !Vertex.IsHidden(cd.verts[i])) {
											if(!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
											   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
											   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
												if(!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
												   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
												   !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
													int x = cd.cellIndicesX[i];
													int y = cd.cellIndicesY[i];
													int z = cd.cellIndicesZ[i];
													if (x > -1 && x < numX-1 && 
														y > -1 && y < numY-1 && 
														z > -1 && z < numZ-1) {
														Vector3 vA = ar_LatticeVertexs[x,  y,  z].vPos;
														Vector3 vB = ar_LatticeVertexs[x,  y,  z+1].vPos;
														Vector3 vC = ar_LatticeVertexs[x+1,y,  z].vPos;
														Vector3 vD = ar_LatticeVertexs[x+1,y,  z+1].vPos;
														Vector3 vE = ar_LatticeVertexs[x,  y+1,z].vPos;
														Vector3 vF = ar_LatticeVertexs[x,  y+1,z+1].vPos;
														Vector3 vG = ar_LatticeVertexs[x+1,y+1,z].vPos;
														Vector3 vH = ar_LatticeVertexs[x+1,y+1,z+1].vPos;
														float valX = cd.cellPositions[i].X;
														float valY = cd.cellPositions[i].Y;
														float valZ = cd.cellPositions[i].Z;
														valX = (valX - x * dx)/dx;
														valY = (valY - y * dy)/dy;
														valZ = (valZ - z * dz)/dz;
														if(System.Single.IsInfinity(valX) || System.Single.IsNaN(valX)) {
															valX = 0.0f;
														}
														if(System.Single.IsInfinity(valY) || System.Single.IsNaN(valY)) {
															valY = 0.0f;
														}
														if(System.Single.IsInfinity(valZ) || System.Single.IsNaN(valZ)) {
															valZ = 0.0f;
														}
														Vector3 vPos = My3DUtil.ComputeLatticeValue(vA,vB,vC,vD,vE,vF,vG,vH,valZ,valX,valY);
														// store for revert when deform affected associated?
														if(!cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet) {
															cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet = true;
															cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice = 
															cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX;
														}
														// in modeldesignerwindow MouseMove all vertices are transformed 
														vPos = Vector3.TransformCoordinate(vPos,mat);
														if(cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_LatticeSet) {
															vPos = cd.vertWeights[i] * vPos + (1.0f-cd.vertWeights[i]) * 
																   cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_Lattice; 
														}
														cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX = vPos;
														if(modelDesigner.IsSymmetryFlagOn && cd.component.symmetryAxis > -1) {
															BaseVertex mirror = Vertex.GetSymmetricalVertex(cd.verts[i]);
															if(mirror != null) {
																if(!cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_LatticeSet) {
																	cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_LatticeSet = true;
																	cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_Lattice = 
																	cd.component.ar_VertexGeometryInfos[mirror.vertexIndexInArray].vPos_XXX;
																}
																Util.UpdateSymmetricalVertexPosition(cd.verts[i],cd.component.ar_VertexGeometryInfos[cd.verts[i].vertexIndexInArray].vPos_XXX);
															}
														}
													}
												}
											}
										}
									}
									return;
								});// end parallel foreach
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// For each usable vertex, evaluates the lattice at two points along projectionAxis: just
		/// below 1 (top) and just above 0 (bottom), with the other two coordinates taken from the
		/// vertex's cell position. It returns these together with the vertex's own coordinate on
		/// that axis. All three output arrays match cd.verts in length, and skipped vertices keep
		/// zero vectors and 0.
		/// </summary>
		public static void PerformLatticeDeform(Component cLattice, int projectionAxis, LatticeDeformContent.ComponentLatticeDeformContent cd,
												bool symmP,bool symmN, int numX,int numY,int numZ,ReferenceFloat refProcessCount, 
												out Vector3[] vPos_Tops, out Vector3[] vPos_Bottoms, out float[] interPositions) {

			// Results go into local arrays first and are assigned to the out parameters only at
			// the end, because a lambda cannot write to out parameters directly.
			Vector3[] vPos_TopsL = new Vector3[cd.verts.Length];
			Vector3[] vPos_BottomsL = new Vector3[cd.verts.Length];
			float[] interPositionsL = new float[cd.verts.Length];

			if(AbstractGraphicWindow.MultiThreadingDisabled || cd.verts.Length < 1)
			{
				for (int i = 0; i < cd.verts.Length; i++) {
					// The shared progress counter counts every vertex visited, including skipped
					// ones and the one at which cancellation is seen. The lock on the Component
					// type keeps concurrent increments from being lost.
					if(refProcessCount != null) {
						lock(typeof(Component)) {
							refProcessCount.f++;
						}
					}
					// Cancellation stops this loop at once. The arrays are still returned, with
					// the unvisited entries left at their defaults.
					if(AbstractGraphicWindow.IsSideProcessThreadCancelled) {
						break;
					}
					if (Vertex.ContainedInComponent(cd.verts[i]) && !Vertex.IsHidden(cd.verts[i])) {
						if(!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
						   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
						   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
							if(!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
							   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
							   !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
								// Only the index range is checked here. The positions passed to
								// evalTrivariate are the vertex's normalised lattice coordinates,
								// not fractions within the cell.
								int x = cd.cellIndicesX[i];
								int y = cd.cellIndicesY[i];
								int z = cd.cellIndicesZ[i];
								if (x > -1 && x < numX-1 && 
									y > -1 && y < numY-1 && 
									z > -1 && z < numZ-1) {
									float valX = cd.cellPositions[i].X;
									float valY = cd.cellPositions[i].Y;
									float valZ = cd.cellPositions[i].Z;
									float valX_top = valX;
									float valY_top = valY;
									float valZ_top   = valZ;
									float valX_bottom = valX;
									float valY_bottom = valY;
									float valZ_bottom = valZ;
									float interPosition = 0.0f;
									// Pinning the projected axis to 0.999999 and 0.000001 keeps
									// both samples just inside the lattice's end faces. If
									// projectionAxis is not 0, 1 or 2, top and bottom are the same
									// point and interPosition stays 0.
									if(projectionAxis == 0) {
										valX_top = 0.999999f;
										valX_bottom = 0.000001f;
										interPosition = valX;
									}else if(projectionAxis == 1) {
										valY_top = 0.999999f;
										valY_bottom = 0.000001f;
										interPosition = valY;
									}else if(projectionAxis == 2) {
										valZ_top = 0.999999f;
										valZ_bottom = 0.000001f;
										interPosition = valZ;
									}
									// Both samples come from cLattice, whatever component cd
									// refers to, using the counts passed in rather than the
									// lattice's own array size.
									Vector3 vPos_Top = cLattice.evalTrivariate(valX_top,valY_top,valZ_top,numX,numY,numZ);
									Vector3 vPos_Bottom = cLattice.evalTrivariate(valX_bottom,valY_bottom,valZ_bottom,numX,numY,numZ);
									vPos_TopsL[i] = vPos_Top;
									vPos_BottomsL[i] = vPos_Bottom;
									interPositionsL[i] = interPosition;
								}
							}
						}
					}
				}
			}else {
				// Same per-vertex work as the sequential branch, split into index ranges across
				// threads. Each index writes only its own slot in the three local arrays.
				Parallel.ForEach(Partitioner.Create(0, cd.verts.Length),
					(range, loopState) =>
				{
					for (int i = range.Item1; i < range.Item2; i++) {
						if(refProcessCount != null) {
							lock(typeof(Component)) {
								refProcessCount.f++;
							}
						}
						// This break only ends the current partition's loop. Other partitions stop
						// once they check the flag themselves.
						if(AbstractGraphicWindow.IsSideProcessThreadCancelled) {
							break;
						}
						if (Vertex.ContainedInComponent(cd.verts[i]) && !Vertex.IsHidden(cd.verts[i])) {
							if(!symmP || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
							   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
							   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
								if(!symmN || cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryNone ||
								   cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryCenter ||
								   !cd.component.ar_VertexSymmetryInfos[cd.verts[i].vertexIndexInArray].symmetryPositive) {
									int x = cd.cellIndicesX[i];
									int y = cd.cellIndicesY[i];
									int z = cd.cellIndicesZ[i];
									if (x > -1 && x < numX-1 && 
										y > -1 && y < numY-1 && 
										z > -1 && z < numZ-1) {
										float valX = cd.cellPositions[i].X;
										float valY = cd.cellPositions[i].Y;
										float valZ = cd.cellPositions[i].Z;
										float valX_top = valX;
										float valY_top = valY;
										float valZ_top   = valZ;
										float valX_bottom = valX;
										float valY_bottom = valY;
										float valZ_bottom = valZ;
										float interPosition = 0.0f;
										if(projectionAxis == 0) {
											valX_top = 0.999999f;
											valX_bottom = 0.000001f;
											interPosition = valX;
										}else if(projectionAxis == 1) {
											valY_top = 0.999999f;
											valY_bottom = 0.000001f;
											interPosition = valY;
										}else if(projectionAxis == 2) {
											valZ_top = 0.999999f;
											valZ_bottom = 0.000001f;
											interPosition = valZ;
										}
										Vector3 vPos_Top = cLattice.evalTrivariate(valX_top,valY_top,valZ_top,numX,numY,numZ);
										Vector3 vPos_Bottom = cLattice.evalTrivariate(valX_bottom,valY_bottom,valZ_bottom,numX,numY,numZ);
										vPos_TopsL[i] = vPos_Top;
										vPos_BottomsL[i] = vPos_Bottom;
										interPositionsL[i] = interPosition;
									}
								}
							}
						}
					}
					return;
				});// end parallel foreach
			}
			// Copied out only after the parallel loop has finished, so callers always see complete
			// arrays, apart from skipped or cancelled entries.
			vPos_Tops = vPos_TopsL;
			vPos_Bottoms = vPos_BottomsL;
			interPositions = interPositionsL;
		}

		/// <summary>
		/// Same as the overload below, with respectSymmetry always set to true.
		/// </summary>
		public void PerformLatticeDeform(bool checkIfInScene, bool SetSymmetricalVertexPosToo, int projAxis, ArrayList surfaceRefCharacters, 
										 float offset, bool noProjection, bool createBinding, bool canCheckIfAllLatticePtsAtOriginalPosition) 
		{
			this.PerformLatticeDeform( checkIfInScene,
									   true,
                                       SetSymmetricalVertexPosToo,
									   projAxis,
									   surfaceRefCharacters, 
									   offset, 
                                       noProjection,
                                       createBinding,
                                       canCheckIfAllLatticePtsAtOriginalPosition);
		}

		/// <summary>
		/// Passes the shared progress counter from AbstractGraphicWindow along, so that progress
		/// during the deform can be read from the same counter that the static method increments.
		/// </summary>
		public void PerformLatticeDeform(bool checkIfInScene, bool respectSymmetry, bool SetSymmetricalVertexPosToo, int projAxis,
										 ArrayList surfaceRefCharacters, 
										 float offset, bool noProjection, bool createBinding, bool canCheckIfAllLatticePtsAtOriginalPosition) {
			ReferenceFloat refProcessCount = AbstractGraphicWindow.RefProcessCount;
			this.PerformLatticeDeform( checkIfInScene, 
									   respectSymmetry, 
									   SetSymmetricalVertexPosToo, 
									   projAxis, 
									   surfaceRefCharacters,
									   offset, 
									   noProjection, 
									   createBinding, 
									   canCheckIfAllLatticePtsAtOriginalPosition, 
									   refProcessCount);
		}
		
	}// end class
}
