/*
 * Commits a paste by turning the preview instances built during pasting into real scene objects.
 * The tool's state selects one of four routes: object copies with their instances, per-face
 * polygon copies that can be lattice-deformed and projected onto other geometry, instances of an
 * object already in the scene, or a single copied object with instances. New holders get names
 * that avoid the scene's existing names, and instance scales are rebased against the pasted
 * object. Results go straight to modelDesigner.OnInfoAddRemoveCharacterHolder or are parked in
 * newChsInWait and newInstanceChsInWait, and the creation lists are cleared once anything was
 * created.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
	#region Classes

	public partial class ModelDesigner : IVertexSelector
    {
        #region strlBasicClicTools

		public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
		{
            /// <summary>
            /// When perFormLatticeDeform is true and the paste is not a polygon copy, the
            /// object-copy route is skipped, so only the cleanup at the end runs for that case.
            /// </summary>
            void AddInstancesToScene(bool perFormLatticeDeform, bool isRhombusShape)
            {
                #region XXX
				// With no created instances the method returns without committing anything and
				// without clearing any creation state.
				if (createdInstances.Count > 0)
				{
					// ClearInstancesInCreation runs here before any route and again in the cleanup
					// block at the end.
					ClearInstancesInCreation();
					// Route order: copy infos present leads to the object or polygon route;
					// otherwise an in-scene source stashes instances; otherwise a polygon copy
					// adds one object now; anything else stashes one object for later.
					if (chInfos_Ini != null && chInfos_Ini.Count > 0)
					{
						// If perFormLatticeDeform is true and isPolygonCopy is false, neither
						// inner branch runs and nothing is committed on this route.
						if (!isPolygonCopy && !perFormLatticeDeform)
						{
                            // paste object from .wds file, named obj file or Wings3D selection

							if (polyCopyFrmIni == null || !polyCopyFrmIni.Project)
							{
								// This route runs only when no polygon-copy settings exist or
								// their Project flag is off. chs collects the pasted source
								// objects and iChs their instances, so both go to the scene in one
								// call.
								ArrayList chs = new ArrayList();
								ArrayList iChs = new ArrayList();
								// Each chosen name is appended to escList, so later GetUniqueName
								// calls in this paste see it among the taken names as well as the
								// scene's existing ones.
								ArrayList escList = modelDesigner.AllExitingCharacterNames;
								foreach (CharacterCopyInfo ch_info in chInfos_Ini)
								{
									ArrayList insts = ch_info.chInstances;

									CharacterHolder inst;
									// The last entry of each chInstances list is the placement
									// reference. It is removed from the list so it is neither
									// renamed nor added, and its base matrix and scale are applied
									// to the pasted object below.
									inst = (CharacterHolder)insts[insts.Count - 1];
									insts.Remove(inst);
									inst.Dispose();

									foreach (CharacterHolder ch_inst in insts)
									{
										ch_inst.name = My3DUtil.GetUniqueName(escList, "Paste_Instance");
										escList.Add(ch_inst.name);
										// Committed instances leave the special edge colour state
										// they may carry as previews.
										ch_inst.isInSpecialEdgeColor = false;
									}

									// The source holder itself becomes the pasted object and gets
									// a "Paste_Object" name, while its remaining instances got
									// "Paste_Instance" names above.
									chs.Add(ch_info.ch);
									ch_info.ch.name = My3DUtil.GetUniqueName(escList, "Paste_Object");
									escList.Add(ch_info.ch.name);

									// The object takes the reference instance's placement and
									// scale. UpdateFrameMatrices must follow so frame matrices
									// match before the instance scales are rebased against vScale.
									ch_info.ch.character.baseMatrix = inst.instanceBaseMatrix;
									ch_info.ch.character.vScale = inst.vInstanceScale;
									ch_info.ch.character.UpdateFrameMatrices();

									foreach (CharacterHolder ch_inst in insts)
									{
										iChs.Add(ch_inst);
										// Instance scales become ratios to the object's new scale:
										// instance (2,4,6) over object (2,2,2) gives (1,2,3). A
										// zero X scale on the object gives Infinity or NaN (0/0),
										// and then all three ratios reset to 1. Only the X ratio
										// is tested.
										float scaleOfInstXOri = ch_inst.vInstanceScale.X / ch_info.ch.character.vScale.X;
										float scaleOfInstYOri = ch_inst.vInstanceScale.Y / ch_info.ch.character.vScale.Y;
										float scaleOfInstZOri = ch_inst.vInstanceScale.Z / ch_info.ch.character.vScale.Z;

										if (float.IsInfinity(scaleOfInstXOri) || float.IsNaN(scaleOfInstXOri))
										{
											scaleOfInstXOri = 1;
											scaleOfInstYOri = 1;
											scaleOfInstZOri = 1;
										}
										ch_inst.vInstanceScale = new Vector3(scaleOfInstXOri, scaleOfInstYOri, scaleOfInstZOri);
									}
								}

								if (iChs.Count > 0)
								{
									// The designer switches to body mode whenever at least one
									// instance is being added.
									modelDesigner.CurrentObjectMode = ObjectMode.body;
								}

								// All objects and instances of this route are submitted together
								// under the label "Paste objects".
								modelDesigner.OnInfoAddRemoveCharacterHolder("Paste objects", chs, null, iChs,
									null, null, null, null, null, false, true, false);
							}
						}
						else if (isPolygonCopy)
						{
							#region XXX
							// paste object from unit, poly, punit selection

							bool inwards = polyCopyFrmIni.inwards;
							// Polygon-copy settings are read once before the loop. autoWeldEnabled
							// needs AutoWeld_XXX set, deform on and Rhombus off, and it is further
							// gated by CorerTransitionEnabled where border data is recorded.
							bool noMerge = polyCopyFrmIni.noMerge;
							bool separateObjects = polyCopyFrmIni.separateObjects;
							bool deform = polyCopyFrmIni.Deform;
							bool rhombus = polyCopyFrmIni.Rhombus;
							bool autoWeldEnabled = polyCopyFrmIni.AutoWeld_XXX && !rhombus  && deform;
							bool pasteAsSeparatePatch = polyCopyFrmIni.PasteAsSeparatePatch;
							bool project = polyCopyFrmIni.Project;
							int projectResolution = polyCopyFrmIni.ProjectResolution;
							float projWeight = polyCopyFrmIni.ProjWeight;

							// vRetopoOffset is added to the projection lattice's translation
							// before each ProjectLattice call and subtracted right after, so the
							// lattice ends in its own pose.
							Vector3 vRetopoOffset = Vector3.Zero;
							ArrayList effectiveTargets = null;
							// effectiveTargets is filled only in retopo mode; otherwise
							// ProjectLattice receives null for it.
							if (modelDesigner.sceneExplorerControl.RetopoModeEnabled)
							{
								effectiveTargets = modelDesigner.sceneExplorerControl.EffectiveRetopoObjects;
							}

							// Maps each selection unit's source component to a clone of its
							// holder. Projection targets come from these clones, not the live
							// components, and every clone in the table is disposed after the loop.
							Hashtable cmptComponentHt = new Hashtable();	
 
							#region XXX
							
							if (selectionUnits != null)
							{
								if (project)
								{
									// Clones are built only when projecting, and removed selection
									// units are skipped.
									foreach (SelectionUnit _selectionUnit in selectionUnits)
									{
										if (_selectionUnit.IsRemoved) continue;

										CharacterHolder _ch = _selectionUnit.component.characterHolder.Clone();
										cmptComponentHt[_selectionUnit.component] = _ch;
										// Profile data, bounding points and a cubic cell container
										// per component are set up on each clone before any
										// projection reads them.
										_ch.ComputeProfileData();
										_ch.ComputeBoundingPoints();
										
										foreach (Component _cn in _ch.components )
										{
											_cn.CreatePolygonCubicCellContainer();
										}
									}
								}
							}

							#endregion XXX

							// chsInCorrier gathers every holder produced by deinstancing in the
							// loop, and all of them are submitted in one call after the loop.
							ArrayList componentsToClearPolyContainer = new ArrayList();
							ArrayList chsInCorrier = new ArrayList();

							foreach (SelectionUnit selectionUnit in selectionUnits)
							{
								#region basic variables
								
								Util.SubobjectSelectionUnit sUnit = selectionUnit.subobjectSelectionUnit;
								// project_iter is a per-unit copy of project. It is switched off
								// for a unit with no clone components, so one such unit does not
								// stop projection for the others.
								bool project_iter = project;

								Vector3[] verts_oriSUnit = null; //in cmptComponent.characterHolder space, if project is projected from cmptLatticeCharacter
								ArrayList cmptComponents = null;  // to store the components in cmptComponent.characterHolder.
								if(project_iter)
								{
									if(cmptComponentHt[selectionUnit.component] != null)
									{
										cmptComponents = new ArrayList();
										CharacterHolder cmptLatticeCharacter = (CharacterHolder)cmptComponentHt[selectionUnit.component];
										cmptLatticeCharacter.character.UpdateFrameMatrices();
										foreach (Component component in cmptLatticeCharacter.components )
										{
											cmptComponents.Add(component);
										}
									}
									if (cmptComponents != null && cmptComponents.Count > 0)
									{
										if (selectionUnit.component.subdivisionComponent == null)   // base mesh
										{
											// Base mesh: snapshot each vertex position before
											// anything below moves it. The zone border mode reads
											// these saved positions when projecting.
											verts_oriSUnit = new Vector3[selectionUnit.component.ar_Vertexs.Length]; 
											for (int i = 0; i < selectionUnit.component.ar_Vertexs.Length; i++)
											{
												verts_oriSUnit[i] = selectionUnit.component.ar_VertexGeometryInfos[i].vPos_XXX;
											}
										}
										else   // subdivision mesh
										{
											BaseComponent baseMesh = selectionUnit.component.mostSubDivisionMeshComponent;
											// Subdivision mesh: each vertex index is mapped
											// through vertexSubdivisionInfosSubVertexIndex into
											// mostSubDivisionMeshComponent. Slots whose vertex is
											// null stay Vector3.Zero.
											verts_oriSUnit = new Vector3[selectionUnit.component.vertexSubdivisionInfosSubVertexIndex.Length]; 
											for (int i = 0; i < selectionUnit.component.vertexSubdivisionInfosSubVertexIndex.Length; i++)
											{
												if (selectionUnit.component.ar_Vertexs[i] != null)
												{
													int beneathVertexIndex = selectionUnit.component.vertexSubdivisionInfosSubVertexIndex[i];
													verts_oriSUnit[i] = baseMesh.ar_VertexGeometryInfos[beneathVertexIndex].vPos_XXX;
												}
											}
										}
									}
								}
								
								//// if cmptComponents == null, disable the projection
								if(cmptComponents == null || cmptComponents.Count == 0) project_iter = false;
								
								#endregion

                                // Used only in transition mode. These hold the deinstanced first
                                // and last groups and their base-mesh positions, so the groups
                                // between can be blended from them.
                                CharacterHolder chAfterKernel = null;
                                CharacterHolder chAfterTransition = null;
                                int[] connectTimes = null;
                                float[] connectYSum = null;

                                Vector3[] verts_chAfterKernel = null;
                                Vector3[] verts_chAfterTransition = null;

                                // Transition mode needs at least two groups. The first group's
                                // instance becomes the kernel end and the last becomes the
                                // transition end. The blend below assumes each group's base mesh
                                // has as many vertices as these snapshots.
                                if (selectionUnit.transitionEnabled && selectionUnit.selectionGroups.Count > 1)
                                {
                                    SelectionGroup groupA_XXX = (SelectionGroup)selectionUnit.selectionGroups[0];
                                    SelectionGroup groupB_XXX = (SelectionGroup)selectionUnit.selectionGroups[selectionUnit.selectionGroups.Count - 1];

                                    chAfterKernel = groupA_XXX.g.chInstance.Deinstance();
                                    chAfterTransition = groupB_XXX.g.chInstance.Deinstance();

                                    Component cn_chAfterKernel = (Component)chAfterKernel.components[0];
                                    Component cn_chAfterTransition = (Component)chAfterTransition.components[0];

                                    cn_chAfterKernel = cn_chAfterKernel.baseMeshComponent;
                                    cn_chAfterTransition = cn_chAfterTransition.baseMeshComponent;

                                    verts_chAfterKernel = new Vector3[cn_chAfterKernel.ar_Vertexs.Length];
                                    for (int i = 0; i < cn_chAfterKernel.ar_Vertexs.Length; i++)
                                    {
                                        verts_chAfterKernel[i] = cn_chAfterKernel.ar_VertexGeometryInfos[i].vPos_XXX;
                                    }

                                    verts_chAfterTransition = new Vector3[cn_chAfterTransition.ar_Vertexs.Length];
                                    for (int i = 0; i < cn_chAfterTransition.ar_Vertexs.Length; i++)
                                    {
                                        verts_chAfterTransition[i] = cn_chAfterTransition.ar_VertexGeometryInfos[i].vPos_XXX;
                                    }
                                }

                                // For each vertex of the unit's component, counts how many groups'
                                // first initial polygon touch it and sums those groups'
                                // scaleLocalOri.Y.
                                connectTimes = new int[selectionUnit.component.ar_Vertexs.Length];
                                connectYSum = new float[selectionUnit.component.ar_Vertexs.Length];
								foreach (SelectionGroup iGroup in selectionUnit.selectionGroups)
								{
									foreach (Vertex vertInIGroup in BasePolygon.GetVertexArray((Polygon)iGroup.g.polys_Ini[0]))
									{
										connectTimes[vertInIGroup.vertexIndexInArray]++;
										connectYSum[vertInIGroup.vertexIndexInArray] += iGroup.scaleLocalOri.Y;
									}
									
								}
								// Turns the sums into averages: a vertex shared by groups with Y
								// scales 1 and 3 gets 2. A vertex touched by no group gets 0/0,
								// which is NaN for floats rather than an exception.
								for (int i = 0; i < connectYSum.Length; i++)
								{
									connectYSum[i] /= connectTimes[i];
								}

								// Groups are handled in order because the index picks the kernel
								// holder (first), the transition holder (last) and the blend
								// ratio.
								for (int i = 0; i < sUnit.selectionGroups.Count; i++)
								{
                                     
									SelectionGroup iGroup = (SelectionGroup)selectionUnit.selectionGroups[i];
                                    // Groups whose preview instance is gone are skipped entirely.
                                    if (iGroup.g.chInstance == null) continue;
                                        
									// These two calls run before the border fields of iGroup
									// (borderVerts_BluntB, its zones, isRhombus) are read below.
									iGroup.SetShapeType();
									SelectionGroup.BuildBorderBluntZone(iGroup);

									Util.SubobjectSelectionGroup g = iGroup.g;

									CharacterHolder ch;

									// In transition mode the first and last groups reuse the
									// holders deinstanced earlier instead of deinstancing again.
									if (i == 0 && chAfterKernel != null)
									{
										ch = chAfterKernel;
									}
									else if (i == selectionUnit.selectionGroups.Count - 1 && chAfterTransition != null)
									{
										ch = chAfterTransition;
									}
									else
									{
										// Other groups, and every group outside transition mode,
										// are deinstanced fresh, passing the morph instance's
										// source holder when a morph instance exists.
										ch = g.chInstance.Deinstance(g.chInstance_Morph != null 
											? g.chInstance_Morph.instanceSourceCharacterHolder : null);
									}

                                    if (selectionUnit.transitionEnabled && selectionUnit.selectionGroups.Count > 1)
                                    {
                                        Component lcomponentCorer = (Component)ch.components[0];
                                        lcomponentCorer = lcomponentCorer.baseMeshComponent;

                                        // The group's position along the chain, i/(count-1), is
                                        // remapped piecewise so that the bias point lands at 0.5.
                                        // With five groups, i=1 and bias 25 gives ratio 0.25,
                                        // which is not below 0.25, so it becomes 1-0.5*0.75/0.75 =
                                        // 0.5.
                                        float kernelTransitionRatio = (i) / (float)(selectionUnit.selectionGroups.Count - 1);
                                        // transitionBias is a percentage clamped to 0.01..0.99.
                                        // This keeps both divisors in the remap non-zero.
                                        float transitionBias = Math.Max(0.01f, Math.Min(0.99f, selectionUnit.transitionBias / 100f));

                                        if (kernelTransitionRatio < transitionBias)
                                        {
                                            kernelTransitionRatio = 0.5f * kernelTransitionRatio / transitionBias;
                                        }
                                        else
                                        {
                                            kernelTransitionRatio = 1 - 0.5f * (1 - kernelTransitionRatio) / (1 - transitionBias);
                                        }

                                        // Linear blend of base-mesh positions: ratio 0 reproduces
                                        // the kernel shape and 1 the transition shape.
                                        for (int j = 0; j < lcomponentCorer.ar_Vertexs.Length; j++)
                                           lcomponentCorer.ar_VertexGeometryInfos[j].vPos_XXX =
                                               (1 - kernelTransitionRatio) * verts_chAfterKernel[j]
                                               + kernelTransitionRatio * verts_chAfterTransition[j];
                                    }
 
									if (ch != null)
									{
										foreach (Component cn in ch.components)
										{
											// Symmetry is disabled on every component of the
											// produced holder.
											cn.symmetryAxis = -1;
										}
										// The holder is queued for the scene before any deform
										// runs, so it is added even when no lattice branch below
										// applies.
										chsInCorrier.Add(ch);

										// The preview instance is released once its holder exists.
										// Everything after works on ch and its base-mesh component
										// cn_ch.
										g.chInstance.Dispose();
										Component cn_ch = (Component)ch.components[0];
										cn_ch = cn_ch.baseMeshComponent;

										// set the central poses of items for transition shared by selectionGroup polygons on border

										if (iGroup.borderVerts_BluntB != null && iGroup.borderVerts_BluntB.Length == 4)
										{
											// A central transition has no recorded border vertices
											// on its copy info. A morph transition has both blunt
											// border arrays, and "with blunt" also needs both to
											// have four entries.
											bool isCentralTransition = (iGroup.chCopyInfo.borderVerts == null) 
												|| (iGroup.chCopyInfo.borderVerts.Count == 0);
											bool isMorphTransition = (iGroup.borderVerts_BluntA != null) && (iGroup.borderVerts_BluntB != null);
											bool isMorphTransitionWithBlunt = isMorphTransition &&
												(iGroup.borderVerts_BluntA.Length == iGroup.borderVerts_BluntB.Length)
												&& (iGroup.borderVerts_BluntA.Length == 4);

											// Given the enclosing four-vertex test, this reduces
											// to deform plus any one of noMerge, central or morph.
											// The "with blunt" case already implies
											// isMorphTransition.
											bool conditionMeet_lattice = deform
												&& iGroup.borderVerts_BluntB != null
												&& iGroup.borderVerts_BluntB.Length == 4
												&& (noMerge
												|| isCentralTransition
												|| isMorphTransition
												|| isMorphTransitionWithBlunt
												);

											if (conditionMeet_lattice)
											{
												#region XXX

												// Combined frame times the inverse base matrix
												// removes the holder's own placement, so the box is
												// sized to the shape rather than to where it sits.
												Vector3[] a = new Vector3[cn_ch.ar_Vertexs.Length];

												Matrix transSource1 = cn_ch.frame.CombinedTransformationMatrix
													* Matrix.Invert(cn_ch.characterHolder.character.baseMatrix);
												for (int j = 0; j < cn_ch.ar_Vertexs.Length; j++)
												{
													a[j] = Vector3.TransformCoordinate(cn_ch.ar_VertexGeometryInfos[j].vPos_XXX,
														transSource1);
												}

                                                float minX = 0, deltaX = 0, minZ = 0, deltaZ = 0;
                                                Vector3 bottomCenterPoint = Vector3.Zero;
                                                My3DUtil.GetBoundingInfo(false, false, false, a, ref minX, ref deltaX, ref deltaZ, ref minZ, ref bottomCenterPoint);

                                                // The extents are padded by 0.1% with small floors
                                                // so the box never has zero size on a flat axis.
                                                // deltaZ 2 gives 2.002, while deltaZ 0 still grows
                                                // by 0.00010001.
                                                float dmin = 0.001f * minX;
                                                float dxin = 0.001f * deltaX;
                                                float dzin = 0.001f * deltaZ;

												dmin = Math.Max(0.00010001f, dmin);
												dxin = Math.Max(0.00010101f, 0.001f * Math.Max(minX, deltaZ));
												dzin = Math.Max(0.00010001f, dzin);

												minX += dmin;
												deltaX += dxin;
												deltaZ += dzin;
												// The bottom centre is moved into world space, and m
												// keeps the base matrix's orientation with its
												// translation set there. The box therefore sits
												// under the mesh, aligned with it.
												bottomCenterPoint = Vector3.TransformCoordinate(bottomCenterPoint, cn_ch.characterHolder.character.baseMatrix);

												Matrix m = My3DUtil.NormalizeMatrix(cn_ch.characterHolder.character.baseMatrix);

												m.M41 = bottomCenterPoint.X;
												m.M42 = bottomCenterPoint.Y;
												m.M43 = bottomCenterPoint.Z;
												Vector3 v_passTo = bottomCenterPoint;

												//prepare the box (prepare for project and save position info beforehand)

												CharacterHolder createdBox = modelDesigner.createBoxOp.Create(deltaZ, minX, deltaX, 1, 1, 1, true);

												// perform project

												if (createdBox != null)
												{
													#region XXX

													// When projecting, a second box with
													// projectResolution by projectResolution segments
													// sits between the coarse box and the mesh. This
													// gives the projection enough lattice points to
													// follow the target surface.
													CharacterHolder projected_X = null;
													if (project_iter)
													{
														projected_X = modelDesigner.createBoxOp.Create(deltaZ, minX, deltaX,
															projectResolution, projectResolution, 1, true);
														Component.BuildFullLatticeVertexMeshVertexArray((Component)projected_X.components[0]);
													}

													Component createdBox_cn = (Component)createdBox.components[0];

													// softKernel is the same holder as ch. Its base mesh
													// vertices are unhidden before binding so all of
													// them take part in the deform.
													CharacterHolder softKernel = ch;
													Component softKernelCmpt = (Component)softKernel.components[0];
													if (softKernelCmpt.Subdivided)
													{
														softKernelCmpt = softKernelCmpt.baseMeshComponent;
													}
													foreach (BaseVertex v in softKernelCmpt.ar_Vertexs) ((Vertex)v).selfHidden = false;

													{
														// The box is placed at m and its frames updated
														// before binding, so the bindings are captured with
														// box and mesh in that pose.
														m.M41 = v_passTo.X;
														m.M42 = v_passTo.Y;
														m.M43 = v_passTo.Z;
														createdBox.ObjectMatrix = m;

														createdBox.character.UpdateFrameMatrices();

														// Binding chain: the coarse box drives projected_X,
														// which drives the mesh. Without projection the box
														// drives the mesh directly.
														if (project_iter)
														{
															projected_X.ObjectMatrix = createdBox.character.baseMatrix;
															projected_X.character.UpdateFrameMatrices();

															((Component)createdBox.components[0]).BuildLatticeDeformContent(projected_X, false, false, true);
															((Component)projected_X.components[0]).BuildLatticeDeformContent(softKernel, false, false, true);
														}
														else
														{
															((Component)createdBox.components[0]).BuildLatticeDeformContent(softKernel,
																false, false, true);
														}
													}

													// ajust some state informations of the createdBox (and lattice associated)

													#region XXX

													{
														// Both original matrices are kept. The kernel is
														// moved to the group's instance placement, rotated
														// by rotationAngleY, and baseMatrixOri is restored
														// after deforming.
														Matrix baseMatrixOri = softKernel.character.baseMatrix;
														Matrix createdBoxOri = createdBox.character.baseMatrix;
														Matrix m_chInstanceBaseMat = Matrix.RotationY(iGroup.rotationAngleY) * iGroup.chInstance_instanceBaseMatrix_Ini;


														softKernel.character.baseMatrix = m_chInstanceBaseMat;
														softKernel.character.UpdateFrameMatrices();

                                                        // The box keeps its pose relative to the kernel: its
                                                        // new matrix is box times the inverse of the
                                                        // kernel's old matrix times the kernel's new matrix.
                                                        createdBox.character.baseMatrix = createdBox.character.baseMatrix *
                                                            Matrix.Invert(baseMatrixOri) * m_chInstanceBaseMat;
                                                        createdBox.character.UpdateFrameMatrices();

														// Three parallel lists, filled in lockstep by the
														// border modes when welding applies. Entry l pairs a
														// lower and an upper lattice corner with the Y
														// factor later applied to that pair.
														ArrayList latticeVertexArr_1 = new ArrayList();
														ArrayList latticeVertexArr_2 = new ArrayList();
														ArrayList transYArr = new ArrayList();

                                                        // set positions of items on border
														{
															{
																// Three border modes follow: rhombus groups use
																// their four ordered border points, zone-tagged
																// groups assign points to corners by zone, and
																// otherwise each lattice vertex snaps to the nearest
																// border point.
																if (iGroup.isRhombus)
																{
																	// temp1 brings the selected face points into the box
																	// frame m, centred under the mesh.
																	Matrix temp1 = Matrix.Invert(m);
																	
																	Vertex v0_b = (Vertex)iGroup.g.vertices[iGroup.borderVerts_BluntB[0]];
																	Vector3 v0_b_co = 
																		Vector3.TransformCoordinate(sUnit.component.ar_VertexGeometryInfos[v0_b.vertexIndexInArray].vPos_XXX,
                                                                           selectionUnit.component.frame.CombinedTransformationMatrix*Matrix.Invert(createdBox.ObjectMatrix));
																	
																	int startIndex;
																	
																	// The first border point's dominant axis picks the
																	// starting corner. For (-3, 0, 1), |X| is larger and
																	// X is negative, so startIndex is 2.
																	if (Math.Abs(v0_b_co.X) > Math.Abs(v0_b_co.Z))
																	{
																		if (v0_b_co.X > 0)
																		{
																			startIndex = 0;
																		}
																		else startIndex = 2;
																	}
																	else
																	{
																		if (v0_b_co.Z > 0)
																		{
																			startIndex = 3;
																		}
																		else startIndex = 1;
																	}
																	
																	Vertex[] vsInOrder = new Vertex[4];
																	for (int index = 0; index < 4; index++)
																	{
																		// Rotates the counter-clockwise border list so it
																		// starts at the chosen corner. With startIndex 2,
																		// border points 0..3 fill slots 2, 3, 0, 1.
																		vsInOrder[(startIndex + index) % 4] = (Vertex)iGroup.g.vertices[iGroup.borderVerts_BluntB[index]];
																	}
																	
																	//borderVerts_BluntB is arranged counter clockWise
																	for (int k = 0; k < 4; k++)
																	{
																		// Each corner k takes the edge from the previous
																		// slot to slot k, and (4+k-1)%4 wraps k=0 to slot 3.
																		int v1_flatArrayIndex = vsInOrder[(4 + k - 1) % 4].vertexIndexInArray;
																		int v2_flatArrayIndex = vsInOrder[k].vertexIndexInArray;

																		// position of selface points.
																		Vector3 v1 = Vector3.TransformCoordinate(sUnit.component.ar_VertexGeometryInfos[v1_flatArrayIndex].vPos_XXX,
																			selectionUnit.component.frame.CombinedTransformationMatrix * temp1);
																		Vector3 v2 = Vector3.TransformCoordinate(sUnit.component.ar_VertexGeometryInfos[v2_flatArrayIndex].vPos_XXX,
																			selectionUnit.component.frame.CombinedTransformationMatrix * temp1);
																		// center line based on selected points
																		if (!project_iter)
																		{
																			// Without projection only X and Z of the border
																			// points matter, since the non-project branch below
																			// writes just those two components.
																			v1.Y = 0;
																			v2.Y = 0;
																		}
																		// final take
																		Vector3 v3 = v1 + v2;
																		LatticeVertex[] forOfs = new LatticeVertex[2];

																		Vertex v1_lattice = null;
																		Vertex v2_lattice = null;
        
																		// Corner k maps to a column of the 2x2x2 lattice:
																		// k=0 [1,*,1], k=1 [1,*,0], k=2 [0,*,0], k=3
																		// [0,*,1]. The middle index 0 goes in forOfs[0] and
																		// index 1 in forOfs[1].
																		switch (k)
																		{
																			case 0:
																				{
																					v1_lattice = createdBox_cn.ar_LatticeVertexs[1, 0, 1].vertex;
																					v2_lattice = createdBox_cn.ar_LatticeVertexs[1, 1, 1].vertex;

																					forOfs[0] = createdBox_cn.ar_LatticeVertexs[1, 0, 1];
																					forOfs[1] = createdBox_cn.ar_LatticeVertexs[1, 1, 1];
																					break;
																				}
																			case 1:
																				{
																					v1_lattice = createdBox_cn.ar_LatticeVertexs[1, 0, 0].vertex;
																					v2_lattice = createdBox_cn.ar_LatticeVertexs[1, 1, 0].vertex;

																					forOfs[0] = createdBox_cn.ar_LatticeVertexs[1, 0, 0];
																					forOfs[1] = createdBox_cn.ar_LatticeVertexs[1, 1, 0];
																					break;
																				}
																			case 2:
																				{
																					v1_lattice = createdBox_cn.ar_LatticeVertexs[0, 0, 0].vertex;
																					v2_lattice = createdBox_cn.ar_LatticeVertexs[0, 1, 0].vertex;

																					forOfs[0] = createdBox_cn.ar_LatticeVertexs[0, 0, 0];
																					forOfs[1] = createdBox_cn.ar_LatticeVertexs[0, 1, 0];
																					break;
																				}
																			case 3:
																				{
																					v1_lattice = createdBox_cn.ar_LatticeVertexs[0, 0, 1].vertex;
																					v2_lattice = createdBox_cn.ar_LatticeVertexs[0, 1, 1].vertex;
                                                                    
																					forOfs[0] = createdBox_cn.ar_LatticeVertexs[0, 0, 1];
																					forOfs[1] = createdBox_cn.ar_LatticeVertexs[0, 1, 1];
																					break;
																				}
																		}

																		if (project_iter)
																		{
																			#region project_iter

																			// When projecting, the lower corner moves to v3 and
																			// the upper one keeps its original height difference
																			// above it, so the box column keeps its height.
																			float deltaY = createdBox_cn.ar_VertexGeometryInfos[v2_lattice.vertexIndexInArray].vPos_XXX.Y  
																				- createdBox_cn.ar_VertexGeometryInfos[v1_lattice.vertexIndexInArray].vPos_XXX.Y;

																			createdBox_cn.ar_VertexGeometryInfos[v1_lattice.vertexIndexInArray].vPos_XXX = v3;
                                                                            createdBox_cn.ar_VertexGeometryInfos[v2_lattice.vertexIndexInArray].vPos_XXX =
                                                                                v3 + new Vector3(0, deltaY, 0);
                                                                            #endregion project_iter
                                                                        }
        	
																		else
																		{
																			// Without projection only X and Z of both corners
																			// are replaced, so the box keeps its original
																			// heights.
																			createdBox_cn.ar_VertexGeometryInfos[v1_lattice.vertexIndexInArray].vPos_XXX.X = v3.X;
                                                                            createdBox_cn.ar_VertexGeometryInfos[v1_lattice.vertexIndexInArray].vPos_XXX.Z = v3.Z;
                                                                            createdBox_cn.ar_VertexGeometryInfos[v2_lattice.vertexIndexInArray].vPos_XXX.X = v3.X;
                                                                            createdBox_cn.ar_VertexGeometryInfos[v2_lattice.vertexIndexInArray].vPos_XXX.Z = v3.Z;
                                                                        }

																		if (autoWeldEnabled && CorerTransitionEnabled)
																		{
																			LatticeVertex lv0 = forOfs[0];
																			LatticeVertex lv1 = forOfs[1];

																			// The Y factor is the average neighbour Y scale at
																			// each edge end divided by this group's own Y scale.
																			// Averages 2 and 2 with a group scale of 4 give 0.5.
																			float transY_0 = connectYSum[v1_flatArrayIndex] / iGroup.scaleLocalOri.Y;
																			float transY_1 = connectYSum[v2_flatArrayIndex] / iGroup.scaleLocalOri.Y;
																			float transY = 0.5f * (transY_0 + transY_1);

																			latticeVertexArr_1.Add(lv0);
																			latticeVertexArr_2.Add(lv1);
    
																			transYArr.Add(transY);
																		}
																	}
																}
                                                                else if (iGroup.borderVerts_BluntB_Zone != null)
                                                                {
                                                                    // Zone mode uses the same four corner columns, in
                                                                    // the same order as the rhombus cases.
                                                                    LatticeVertex[][] lvsArr = new LatticeVertex[4][];
                                                                    // container makes it easy to set vertex position.
                                                                
                                                                    //v1
                                                                    lvsArr[0] = new LatticeVertex[2];
                                                                    lvsArr[0][0] = createdBox_cn.ar_LatticeVertexs[1, 0, 1];
                                                                    lvsArr[0][1] = createdBox_cn.ar_LatticeVertexs[1, 1, 1];
                                                                    //v2
                                                                    lvsArr[1] = new LatticeVertex[2];
                                                                    lvsArr[1][0] = createdBox_cn.ar_LatticeVertexs[1, 0, 0];
                                                                    lvsArr[1][1] = createdBox_cn.ar_LatticeVertexs[1, 1, 0];
                                                                    //v3
                                                                    lvsArr[2] = new LatticeVertex[2];
                                                                    lvsArr[2][0] = createdBox_cn.ar_LatticeVertexs[0, 0, 0];
                                                                    lvsArr[2][1] = createdBox_cn.ar_LatticeVertexs[0, 1, 0];
                                                                    //v4
                                                                    lvsArr[3] = new LatticeVertex[2];
                                                                    lvsArr[3][0] = createdBox_cn.ar_LatticeVertexs[0, 0, 1];
                                                                    lvsArr[3][1] = createdBox_cn.ar_LatticeVertexs[0, 1, 1];

                                                                    Matrix previousX = Matrix.Invert(createdBox_cn.frame.CombinedTransformationMatrix);
                                                                    
                                                                    // borderVerts_BluntB holds indices into g.vertices,
                                                                    // and this table turns them into indices of the unit
                                                                    // component's vertex array.
                                                                    int[] backUpOfEscMap = new int[g.vertices.Count];
                                                                    Hashtable backUpOfLattVS = new Hashtable();
                                                                    for (int bai = 0; bai < backUpOfEscMap.Length; bai++)
                                                                    {
                                                                        Vertex gv = (Vertex)g.vertices[bai];
                                                                        backUpOfEscMap[bai] = gv.vertexIndexInArray;
                                                                    }
                                                                    
                                                                    for (int k = 0; k < iGroup.borderVerts_BluntB_Zone.Length; k++)
                                                                    {
                                                                        int flattenAreaVertsEI = backUpOfEscMap[iGroup.borderVerts_BluntB[k]];
                                                                        int zone = iGroup.borderVerts_BluntB_Zone[k];

                                                                        // Zones 0 to 2 pick their own corner column, and any
                                                                        // other value, negative included, falls to corner
                                                                        // column 3.
                                                                        LatticeVertex[] lvsOfZone = (zone >= 0 && zone < 3) ? lvsArr[zone] : lvsArr[3];

                                                                        // The border point is taken in component space,
                                                                        // using the snapshot from before changes when
                                                                        // projecting. It then goes to world space and into
                                                                        // the box's local frame.
                                                                        Vector3 vp_Y = sUnit.component.ar_VertexGeometryInfos[flattenAreaVertsEI].vPos_XXX;
                                                                        if (project_iter) vp_Y = verts_oriSUnit[flattenAreaVertsEI];

                                                                        vp_Y = Vector3.TransformCoordinate(vp_Y,
                                                                            sUnit.component.frame.CombinedTransformationMatrix);
                                                                        vp_Y = Vector3.TransformCoordinate(vp_Y, previousX);

                                                                        // In X and Z the corner's own coordinates cancel, so
                                                                        // each corner gets the border point's X and Z.
                                                                        // Without projection its Y is then reset to the
                                                                        // corner's previous value.
                                                                        foreach (LatticeVertex lv in lvsOfZone)
                                                                        {
                                                                            Vertex v = lv.vertex;
                                                                            Vector3 latticeVertex = createdBox_cn.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;
                                                                            Vector3 latticeVertex0 = latticeVertex;
                                                                            latticeVertex.Y = -0.5f * createdBox_cn.lattice_height;
                                                                            Vector3 meshVertex = latticeVertex;
                                                                            vp_Y = latticeVertex0 + (vp_Y - meshVertex);

                                                                            if (!project_iter)
                                                                            {
                                                                                vp_Y.Y = createdBox_cn.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX.Y;
                                                                            }

                                                                            createdBox_cn.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = vp_Y;
                                                                        }

                                                                        if (autoWeldEnabled && CorerTransitionEnabled)
                                                                        {
                                                                            LatticeVertex lv0 = lvsOfZone[0];
                                                                            LatticeVertex lv1 = lvsOfZone[1];

                                                                            // Only one border point feeds each zone, so the
                                                                            // factor uses that point's neighbour average
                                                                            // directly.
                                                                            float transY = connectYSum[flattenAreaVertsEI] / iGroup.scaleLocalOri.Y;

                                                                            latticeVertexArr_1.Add(lv0);
                                                                            latticeVertexArr_2.Add(lv1);
                                                                            transYArr.Add(transY);
                                                                        }
                                                                    }
                                                                }
																else   //border with only three or less items for transition, only for non-rhombus.
																{
																	// Fallback for groups that are neither rhombus nor
																	// zone-tagged. The border points are collected in
																	// world space for a nearest-point search.
																	int[] lUnitVertexIndices = new int[iGroup.borderVerts_BluntB.Length];
																	int[] backUpOfEscMap = new int[g.vertices.Count];
																	
																	for (int bai = 0; bai < backUpOfEscMap.Length; bai++)
																	{
																		Vertex gv = (Vertex)g.vertices[bai];
																		backUpOfEscMap[bai] = gv.vertexIndexInArray;
																	}
																	
																	Vector3[] lPositions_unit = new Vector3[iGroup.borderVerts_BluntB.Length];
																	for (int k = 0; k < iGroup.borderVerts_BluntB.Length; k++)
																	{
																		int vecIndex = backUpOfEscMap[iGroup.borderVerts_BluntB[k]];
																		lUnitVertexIndices[k] = vecIndex;
																		lPositions_unit[k] = Vector3.TransformCoordinate(sUnit.component.ar_VertexGeometryInfos[vecIndex].vPos_XXX,
																			sUnit.component.frame.CombinedTransformationMatrix);
																	}
																	
																	Matrix previousX = Matrix.Invert(createdBox_cn.frame.CombinedTransformationMatrix);
																	
																	// Each lattice vertex is dropped to the box bottom
																	// (Y = -height/2) and moved to world space to find
																	// the nearest border point.
																	foreach (Vertex latticeVertex in createdBox_cn.ar_Vertexs)
																	{
																		Vector3 latticeVert = createdBox_cn.ar_VertexGeometryInfos[latticeVertex.vertexIndexInArray].vPos_XXX;
																		Vector3 latticeVert0 = latticeVert;
																		latticeVert.Y = -0.5f * createdBox_cn.lattice_height;
																		Vector3 lPosition_X = latticeVert;
																		latticeVert = Vector3.TransformCoordinate(latticeVert, createdBox_cn.frame.CombinedTransformationMatrix);
																		
																		float distanceMin = float.MaxValue;
																		// If there are no border points the search leaves
																		// minVertex at the vertex's own dropped point, so
																		// the vertex ends where it started.
																		Vector3 minVertex = latticeVert;
																		for (int k = 0; k < lPositions_unit.Length; k++)
																		{
																			Vector3 temp = latticeVert - lPositions_unit[k];
																			float distance = temp.Length();
																			if (distanceMin > distance)
																			{
																				distanceMin = distance;
																				minVertex = lPositions_unit[k];
																			}
																		}
																		
																		minVertex = Vector3.TransformCoordinate(minVertex, previousX);
																		// The vertex keeps its offset from the bottom: X and
																		// Z become the nearest point's, and Y becomes the
																		// old Y plus that point's height above the box
																		// bottom.
																		minVertex = latticeVert0 + (minVertex - lPosition_X);
																		
																		createdBox_cn.ar_VertexGeometryInfos[latticeVertex.vertexIndexInArray].vPos_XXX = minVertex;
																	}
																}
															}
														}

														Vector3 vScalesApplied = iGroup.vScaleApplied;
														{
															foreach (Vertex vt in createdBox_cn.ar_Vertexs)
															{
																// The group's applied X and Z scales stretch the
																// whole box around its local origin after the border
																// fitting. Y is left unscaled.
																createdBox_cn.ar_VertexGeometryInfos[vt.vertexIndexInArray].vPos_XXX.X *= vScalesApplied.X;
																createdBox_cn.ar_VertexGeometryInfos[vt.vertexIndexInArray].vPos_XXX.Z *= vScalesApplied.Z;
															}
														}

														// correction for neighboring objects transition, should be problem for transition between three or more objects

														if (latticeVertexArr_1.Count > 0)
														{
															// Weld correction: each recorded pair of lower and
															// upper lattice corners is rescaled by its Y factor.
															for (int l = 0; l < latticeVertexArr_1.Count; l++)
															{
																LatticeVertex lv0 = (LatticeVertex)latticeVertexArr_1[l];
																LatticeVertex lv1 = (LatticeVertex)latticeVertexArr_2[l];

																float transAmount = (float)transYArr[l];

																Vertex v0 = lv0.vertex;
																Vertex v1 = lv1.vertex;

																Vector3 v0Add = createdBox_cn.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;

																Vector3 v1Add = createdBox_cn.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
																Vector3 centerVert = 0.5f * (v0Add + v1Add);
																// With centerVert equal to v0Add, length0 is 0, so
																// the lower corner acts as the anchor.
																centerVert = v0Add;

																Vector3 temp_1 = v0Add - centerVert;
																float length0 = temp_1.Length();
																temp_1 = v1Add - centerVert;
																float length1 = temp_1.Length();

																v0Add = centerVert + transAmount * length0 * My3DUtil.NormalizeVector3(v0Add - centerVert);
																// The upper corner moves along the anchor-to-corner
																// direction to transAmount times its distance. With
																// (0,0,0) and (0,2,0) and a factor of 0.5, it moves
																// to (0,1,0).
																v1Add = centerVert + transAmount * length1 * My3DUtil.NormalizeVector3(v1Add - centerVert);

																createdBox_cn.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX = v0Add;
																createdBox_cn.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX = v1Add;

															}
														}

														// finished deformation

														Component.UpdateLatticeVertexPositionsFromVertexPositions(createdBox_cn);
														// Lattice vertices are synced from the edited vertex
														// positions first, then the deform is applied to
														// what the box is bound to: projected_X or the mesh.
														createdBox_cn.PerformLatticeDeform(false, false, false, -1,
															 null, 0f, false, false, false);

														if (project_iter)
														{
															// projected_X is synced after the box deformed it,
															// so ProjectLattice starts from the fitted shape.
															Component.UpdateLatticeVertexPositionsFromVertexPositions((Component)projected_X.components[0]);
															// Project the projected_X onto cmptComponents
															Matrix ori_X = projected_X.character.baseMatrix;
															ori_X.M41 += vRetopoOffset.X;
															ori_X.M42 += vRetopoOffset.Y;
															ori_X.M43 += vRetopoOffset.Z;
															projected_X.character.baseMatrix = ori_X;
															projected_X.character.UpdateFrameMatrices();

															// Projection targets are the clone components, with
															// effectiveTargets when retopo mode is on. The
															// projected lattice then deforms the mesh and is
															// released.
															Component.ProjectLattice(modelDesigner, projected_X, effectiveTargets, cmptComponents, 0, false, projWeight);

															ori_X = projected_X.character.baseMatrix;
															ori_X.M41 -= vRetopoOffset.X;
															ori_X.M42 -= vRetopoOffset.Y;
															ori_X.M43 -= vRetopoOffset.Z;
															projected_X.character.baseMatrix = ori_X;
															projected_X.character.UpdateFrameMatrices();

															((Component)projected_X.components[0]).PerformLatticeDeform(false, false, false, -1,
																null, 0f, false, false, false, null);
															projected_X.Dispose();
														}

														// The box is released, the mesh rebuilt, and the
														// kernel put back at baseMatrixOri. The deformed
														// shape therefore stays relative to the object's
														// original placement.
														createdBox.Dispose();
														
														((Component)ch.components[0]).UpdateMesh();
														ch.character.baseMatrix = baseMatrixOri;
														ch.character.UpdateFrameMatrices();
													}
													#endregion XXX
												}

												#endregion XXX
											}
											else if (project_iter)
											{
												#region XXX
                                                
												// Projection without the lattice conditions: the
												// mesh is wrapped in a unit lattice and projected,
												// then shifted so its reference point stays where it
												// was.
												CharacterHolder softKernel = ch;
												Component softKernelCmpt = (Component)softKernel.components[0];
												if (softKernelCmpt.Subdivided)
												{
													softKernelCmpt = softKernelCmpt.baseMeshComponent;
												}
												foreach (BaseVertex v in softKernelCmpt.ar_Vertexs) ((Vertex)v).selfHidden = false;
                                                
												float deltaX, deltaY, deltaZ; Vector3 vCenter_passTo;
												// chAfterKernel is reassigned here through the out
												// parameter and disposed at the end of this branch.
												// The extents and centre also come from this call.
												CreateDeformUnitLattice(selectionUnit, iGroup, null, ch, out chAfterKernel,
													out deltaX, out deltaY, out deltaZ, out vCenter_passTo);

												
												// The projection box is built from the unit
												// lattice's extents and then bound in a chain: unit
												// lattice drives projected_X, which drives the mesh.
												CharacterHolder projected_X = modelDesigner.createBoxOp.Create(deltaZ, deltaX, deltaY, projectResolution, projectResolution, 1, true);
												Component.BuildFullLatticeVertexMeshVertexArray((Component)projected_X.components[0]);

												float boundingValue = 0;
												Vector3 bottomCenterPoint2 = Vector3.Zero;

												{
													projected_X.ObjectMatrix = chAfterKernel.character.baseMatrix;
													projected_X.character.UpdateFrameMatrices();
													((Component)chAfterKernel.components[0]).BuildLatticeDeformContent(projected_X,
														false, false, true);
													((Component)projected_X.components[0]).BuildLatticeDeformContent(softKernel,
														false, false, true);

													// After syncing, the lattice is shifted by the
													// offset, projected onto the clone targets and
													// shifted back.
													if (projected_X != null)
													{
														Component.UpdateLatticeVertexPositionsFromVertexPositions((Component)projected_X.components[0]);
														Matrix ori_X = projected_X.character.baseMatrix;
														ori_X.M41 += vRetopoOffset.X;
														ori_X.M42 += vRetopoOffset.Y;
														ori_X.M43 += vRetopoOffset.Z;
														projected_X.character.baseMatrix = ori_X;
														projected_X.character.UpdateFrameMatrices();


														Component.ProjectLattice(modelDesigner, projected_X, effectiveTargets, cmptComponents, 0, false, projWeight);


														ori_X = projected_X.character.baseMatrix;
														ori_X.M41 -= vRetopoOffset.X;
														ori_X.M42 -= vRetopoOffset.Y;
														ori_X.M43 -= vRetopoOffset.Z;
														projected_X.character.baseMatrix = ori_X;
														projected_X.character.UpdateFrameMatrices();
													}
												}


												// The mesh bounds are measured twice, before and
												// after the projected lattice deforms it.
												// vCenter_passTo is overwritten by the first
												// measurement.
												Vector3[] a = new Vector3[cn_ch.ar_Vertexs.Length];
												for (int j = 0; j < cn_ch.ar_Vertexs.Length; j++)
												{
													a[j] = cn_ch.ar_VertexGeometryInfos[j].vPos_XXX;
												}

                                                My3DUtil.GetBoundingInfo(a, ref deltaX, ref deltaY, ref deltaZ, ref boundingValue, ref vCenter_passTo);

                                                ((Component)projected_X.components[0]).PerformLatticeDeform(false, false, false, -1, null, 0f, false, false, false, null);

												a = new Vector3[cn_ch.ar_Vertexs.Length];
												for (int j = 0; j < cn_ch.ar_Vertexs.Length; j++)
												{
													a[j] = cn_ch.ar_VertexGeometryInfos[j].vPos_XXX;
												}

                                                // The second measurement, taken after the deform,
                                                // fills bottomCenterPoint2.
                                                My3DUtil.GetBoundingInfo(a, ref deltaX, ref deltaY, ref deltaZ, ref boundingValue, ref bottomCenterPoint2);

												// Only the vertical change is kept: both points lose
												// X and Z before going to world space. If projection
												// raised the point by 0.3, the holder's translation
												// drops by 0.3.
												vCenter_passTo.X = vCenter_passTo.Z = 0;
												bottomCenterPoint2.X = bottomCenterPoint2.Z= 0;
												vCenter_passTo = Vector3.TransformCoordinate(vCenter_passTo, cn_ch.frame.CombinedTransformationMatrix);
												bottomCenterPoint2 = Vector3.TransformCoordinate(bottomCenterPoint2, cn_ch.frame.CombinedTransformationMatrix);
												
												Vector3 temp = bottomCenterPoint2 - vCenter_passTo;
												
												ch.character.baseMatrixInternal.M41 -= temp.X;
												ch.character.baseMatrixInternal.M42 -= temp.Y;
												ch.character.baseMatrixInternal.M43 -= temp.Z;

												ch.character.UpdateFrameMatrices();

												projected_X.Dispose();
												chAfterKernel.Dispose();
												
												// Marks the group as lattice-deformed after the
												// projection branch.
												iGroup.latticeDeformed = true;
												#endregion XXX
											}

											{
												// Every produced holder, deformed or not, has its
												// base mesh refreshed. A subdivided mesh rebuilds
												// its subdivision from all base vertices; otherwise
												// the base component updates itself after deforming.
												Component cmptBased_ch = (Component)ch.components[0];
												cmptBased_ch = cmptBased_ch.baseMeshComponent;
												ArrayList verts = new ArrayList();
												foreach (Vertex v in cmptBased_ch.ar_Vertexs)
												{
													verts.Add(v);
												}
												if (cmptBased_ch.subdivisionComponent != null)
												{
													Component.UpdateSubdivisionComponentAfterBaseComponentTransformed(cmptBased_ch, verts, false);
												}
												else cmptBased_ch.UpdateAfterDeforming(verts);
											}

											#endregion XXX
										}
									}
								}
							}

							foreach (object obj in componentsToClearPolyContainer)
							{
								((Component)obj).ClearPolygonCubicCellContainer();
							}

							// All holders produced by the polygon route are added in one call.
							// Nothing is submitted if every group was skipped.
							if (chsInCorrier.Count > 0)
							{
								modelDesigner.OnInfoAddRemoveCharacterHolder("Paste objects", chsInCorrier, null, null, null,
									null, null, null, null, false, true, false);
							}

							// The projection clones are disposed only after every unit has used
							// them.
							foreach (Object o in cmptComponentHt.Values)
							{
								((CharacterHolder)o).Dispose();
							}

							#endregion XXX
						}
					}
					else if (isSourceInScene_Ini)
					{
						#region XXX
						//paste instance in scene

						ArrayList escList = modelDesigner.AllExitingCharacterNames;
                        // In-scene source: every created instance is renamed and parked in
                        // newInstanceChsInWait, with newChsInWait set to null, for a later step to
                        // add.
                        foreach (CharacterHolder i_sChInst in createdInstances)
						{
                            i_sChInst.name = My3DUtil.GetUniqueName(escList, "Paste_Instance");
							escList.Add(i_sChInst.name);
						}
                        ArrayList sChInstses = new ArrayList();
                        {
                            foreach (CharacterHolder i_sChInst in createdInstances)
                            {
                                sChInstses.Add(i_sChInst);
                            }
                        }
                        {
                            newChsInWait = null;
                            ArrayList chInstances_toAdd = new ArrayList();
                            newInstanceChsInWait = chInstances_toAdd;
                            foreach (CharacterHolder ch_inst in sChInstses)
                            {
                                chInstances_toAdd.Add(ch_inst);
                            }
                        }
						
                        #endregion XXX
					}
					else if (isPolygonCopy)
					{
						#region XXX
						// remove the instance_instance_base and scale it.

						CharacterHolder instance_instance_base = (CharacterHolder)createdInstances[createdInstances.Count - 1];
						// Polygon copy without copy infos: the last created instance is the
						// placement reference, so it is removed and released, and its matrix and
						// scale go to chCopied_Ini.
						createdInstances.Remove(instance_instance_base);
						instance_instance_base.Dispose();

						ArrayList chEscList = modelDesigner.AllExitingCharacterNames;
						foreach (CharacterHolder i in createdInstances)
						{
							i.name = My3DUtil.GetUniqueName(chEscList, "Paste_Instance");
							chEscList.Add(i.name);
						}
						{
							ArrayList chses = new ArrayList();
							chses.Add(chCopied_Ini);

							// Unlike the routes above, this name is not appended to chEscList,
							// since no name is picked after it.
							chCopied_Ini.name = My3DUtil.GetUniqueName(chEscList, "Paste_Object");

							chCopied_Ini.character.baseMatrix = instance_instance_base.instanceBaseMatrix;
							chCopied_Ini.character.vScale = instance_instance_base.vInstanceScale;
							chCopied_Ini.character.UpdateFrameMatrices();

							{
								ArrayList unitInsts = new ArrayList();
								foreach (CharacterHolder unitInst in createdInstances)
								{
									unitInsts.Add(unitInst);
									// The same scale rebasing as the object route: a zero object X
									// scale resets all three ratios to 1.
									float scaleOfInstXOri = unitInst.vInstanceScale.X / chCopied_Ini.character.vScale.X;
									float scaleOfInstYOri = unitInst.vInstanceScale.Y / chCopied_Ini.character.vScale.Y;
									float scaleOfInstZOri = unitInst.vInstanceScale.Z / chCopied_Ini.character.vScale.Z;

									if (float.IsInfinity(scaleOfInstXOri) || float.IsNaN(scaleOfInstXOri))
									{
										scaleOfInstXOri = 1;
										scaleOfInstYOri = 1;
										scaleOfInstZOri = 1;
									}
									unitInst.vInstanceScale = new Vector3(scaleOfInstXOri, scaleOfInstYOri, scaleOfInstZOri);
								}

								// Object and instances go in now, with final flags true, false,
								// false where the object route passes false, true, false.
								modelDesigner.OnInfoAddRemoveCharacterHolder("Paste objects", chses, null, 
									unitInsts, null, null, null, null, null, true, false, false);
							}
						}

						#endregion XXX
					}
					else
					{
						#region XXX
						// Remaining case: the same reference-instance handling, but only the base
						// matrix is copied, instance scales are not rebased, and the result is
						// parked for later instead of added.
						CharacterHolder instance_instance_base = (CharacterHolder)createdInstances[createdInstances.Count - 1];
						createdInstances.Remove(instance_instance_base);
						instance_instance_base.Dispose();

						ArrayList chEscList = modelDesigner.AllExitingCharacterNames;
                        foreach (CharacterHolder i in createdInstances)
                        {
                            i.name = My3DUtil.GetUniqueName(chEscList, "Paste_Instance");
                            chEscList.Add(i.name);
                        }
                        {
                            ArrayList chses = new ArrayList();
                            chses.Add(chCopied_Ini);

							chCopied_Ini.name = My3DUtil.GetUniqueName(chEscList, "Paste_Object");

                            chCopied_Ini.character.baseMatrix = instance_instance_base.instanceBaseMatrix;
                            chCopied_Ini.character.UpdateFrameMatrices();

                            ArrayList sChInstses = new ArrayList();
                            {
                                foreach (CharacterHolder i_sChInst in createdInstances)
                                {
                                    sChInstses.Add(i_sChInst);
                                }
                            }
                            {
                                // Fresh lists replace whatever was waiting, so only this paste's
                                // object and instances are pending.
                                newChsInWait = new ArrayList();
                                foreach (CharacterHolder ch in chses)
                                {
                                    newChsInWait.Add(ch);
                                }
                                
                                newInstanceChsInWait = new ArrayList();
                                foreach (CharacterHolder ch_inst in sChInstses)
                                {
                                    newInstanceChsInWait.Add(ch_inst);
                                }
                            }
                        }
						#endregion XXX
					}

                    #region clear
					// Cleanup for every route: the created list, in-creation state and both
					// selection-unit lists are emptied, so a new paste starts from nothing.
					if(createdInstances != null) createdInstances.Clear();
					ClearInstancesInCreation();
	
                    if (selectionUnits != null) selectionUnits.Clear();
                    if (subobjectSelectionUnits != null) subobjectSelectionUnits.Clear();
                    #endregion clear
                }
				#endregion XXX
            }
        }
		#endregion

	}
	#endregion
}
