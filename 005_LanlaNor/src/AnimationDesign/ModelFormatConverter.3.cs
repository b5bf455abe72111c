using System;
using System.Web;
using System.Xml;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Collections;
using System.Security;
using System.Security.Permissions;

using SlimDX;
using SlimDX.Direct3D9;

using Font=SlimDX.Direct3D9.Font;
using Matrix=SlimDX.Matrix;
using Vector2=SlimDX.Vector2;
using Vector3=SlimDX.Vector3;
using Vector4=SlimDX.Vector4;

using System.Runtime.InteropServices.ComTypes;







namespace LanlaNor.AnimationDesign
{
	//---------------class ModelFormatConverter-----------------
	//Interconvert Model Format, Export as Xml Character Model Format
	public partial class ModelFormatConverter
	{
		private partial class Collada
		{
			//node
			private partial class Node
			{
				/// <summary>
				/// Reads one &lt;node&gt; element and everything under it, leaving the reader on
				/// its matching end tag. The element name and empty flag are captured first because
				/// MoveToNextAttribute moves the reader off the element. An empty element has no
				/// end tag, so the method returns right after the attributes.
				/// </summary>
				public void Read(XmlTextReader reader)							//derived
				{				
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute())
					{						
						if (reader.Name == "name")
						{
							// Only the name is trimmed; id and sid are kept as written, because
							// links match them exactly against "#"+id.
							name = (reader.Value != null)? reader.Value.Trim() : reader.Value;
						}
						else if (reader.Name == "id")
						{
							id = reader.Value;
						}
						else if (reader.Name == "sid")
						{
							sid = reader.Value;
						}
						else if (reader.Name == "type")
						{
							// The type comparison is case-insensitive and ignores surrounding
							// spaces. Any value other than JOINT, including a missing or unknown
							// type, is treated as NODE.
							if (string.Compare(reader.Value.Trim(), "JOINT", true) == 0)
							{
								nodeType = NodeType.JOINT;
							}
							else //NODE, or others
							{
								nodeType = NodeType.NODE;
							}
						}
						else if (reader.Name == "layer")
						{
							string str = reader.Value;

							layerNames = ReadWordArrayFromString(str);
						}
					}

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						// Each child reader consumes its own subtree, so this loop sees only
						// direct children. Unknown elements are skipped whole by DummyRead.
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								switch (reader.Name)
								{
									case "instance_controller":
										Instance_controller instance_controller = new Instance_controller();
										ar_instance_controller.Add(instance_controller);
										instance_controller.Read(reader);
										break;
									case "instance_geometry":
										Instance_geometry instance_geometry = new Instance_geometry();
										ar_instance_geometry.Add(instance_geometry);
										instance_geometry.Read(reader);
										break;
									case "instance_node":
										Instance_node instance_node = new Instance_node();
										ar_instance_node.Add(instance_node);
										instance_node.Read(reader);
										break;
									case "instance_light":
										Instance_light instance_light = new Instance_light();
										ar_instance_light.Add(instance_light);
										instance_light.Read(reader);
										break;
									case "node":
										Node phxNode = new Node(this);
										ar_node.Add(phxNode);
										phxNode.Read(reader);
										break;
									case "lookat":
										Lookat lookat = new Lookat(this);
										ar_TransformObjects.Add(lookat);
										lookat.Read(reader);
										break;
									case "matrix":
										Collada_Matrix matrix = new Collada_Matrix(this);
										ar_TransformObjects.Add(matrix);
										matrix.Read(reader);
										break;
									case "rotate":
										Rotate rotate = new Rotate(this);
										ar_TransformObjects.Add(rotate);
										rotate.Read(reader);
										break;
									case "scale":
										Scale scale = new Scale(this);
										ar_TransformObjects.Add(scale);
										scale.Read(reader);
										break;
									case "skew":
										Skew skew = new Skew(this);
										ar_TransformObjects.Add(skew);
										skew.Read(reader);
										break;
									case "translate":
										Translate translate = new Translate(this);
										ar_TransformObjects.Add(translate);
										translate.Read(reader);
										break;
									default:
										DummyRead(reader);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								// A closing tag that is not this node's own means the nesting is
								// broken, so the read fails instead of carrying on.
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					// The input ended before this node's end tag.
					throw new Exception();
				}


				/// <summary>
				/// Resolves instance urls, which have the form "#"+id, against the scene libraries.
				/// Where two definitions share an id, the first in library order wins. An instance
				/// with no match keeps a null reference, and later steps skip it.
				/// </summary>
				public void LinkInstanceObject(Collada colladaObj)
				{
					//link light instance
					foreach (Instance_light li in ar_instance_light)
					{
						foreach (Library_lights library in colladaObj.ar_library_lights)
						{
							foreach (Light light in library.ar_light)
							{
								if ("#" + light.id == li.url)
								{
									li.light = light;
									break;
								}
							}

							// The inner break leaves only one library. This check stops the search
							// in the remaining libraries once a match is found.
							if (li.light != null) break;
						}
					}



					//link geometry instance and controller ststes
					if (this.ar_instance_controller.Count > 0 || this.ar_instance_geometry.Count > 0)
					{
						foreach (Instance_controller ic in this.ar_instance_controller)
						{
							if (ic.url != null)
							{
								foreach (Library_controllers library in colladaObj.ar_library_controllers)
								{
									foreach (Controller controller in library.ar_controller)
									{
										if ("#" + controller.id == ic.url)
										{
											// Materials are bound only when the controller is
											// found. A bind_material on an unresolved instance
											// keeps null materials.
											ic.controller = controller;

											//materials
											if (ic.bind_material != null)
											{
												foreach (Instance_material im in ic.bind_material.ar_instance_material)
												{
													foreach (Library_materials mtrlLib in colladaObj.ar_library_materials)
													{
														foreach (Material mtrl in mtrlLib.ar_material)
														{
															if (im.target == "#" + mtrl.id)
															{
																im.material = mtrl;
																break;
															}
														}

														if (im.material != null) break;
													}
												}
											}

											break;
										}
									}

									// The outer loop stops at the first library holding the
									// controller.
									if (ic.controller != null) break;
								}
							}
						}

						foreach (Instance_geometry ig in this.ar_instance_geometry)
						{
							if (ig.url != null)
							{
								foreach (Library_geometries library in colladaObj.ar_library_geometries)
								{
									foreach (Geometry geometry in library.ar_geometry)
									{
										if ("#" + geometry.id == ig.url)
										{
											ig.geometry = geometry;

											//materials
											if (ig.bind_material != null)
											{
												foreach (Instance_material im in ig.bind_material.ar_instance_material)
												{
													foreach (Library_materials mtrlLib in colladaObj.ar_library_materials)
													{
														foreach (Material mtrl in mtrlLib.ar_material)
														{
															if (im.target == "#" + mtrl.id)
															{
																im.material = mtrl;
																break;
															}
														}

														if (im.material != null) break;
													}
												}
											}

											break;
										}
									}

									if (ig.geometry != null) break;
								}
							}
						}
					}

					//link sub nodes recursively
					if (this.ar_node != null)
					{
						foreach (Node node in this.ar_node)
						{
							node.LinkInstanceObject(colladaObj);
						}
					}
				}


				/// <summary>
				/// Turns bound materials into SkinMaterials and registers the mesh group names on
				/// the model, recursing into child nodes. The two tables are shared across the
				/// whole tree so that the same symbol and the same material reuse one SkinMaterial.
				/// </summary>
				public void CreateMaterials(Model model, ArrayList skinMaterials, Hashtable symbol_skinMaterial_table, Hashtable skinMaterial_material_table)
				{
					ArrayList mshList = new ArrayList();
					foreach (Instance_controller ic in this.ar_instance_controller)
					{
						if (ic.controller != null && ic.controller.skin != null && ic.controller.skin.geometry != null && ic.controller.skin.geometry.mesh != null)
						{
							mshList.Add(ic.controller.skin.geometry.mesh);
						}

						if (ic.bind_material != null)
						{
							foreach (Instance_material im in ic.bind_material.ar_instance_material)
							{
								if (im.material != null)
								{
									SkinMaterial skinMaterial = null;
									if (im.symbol != null)
									{
										skinMaterial = (SkinMaterial)symbol_skinMaterial_table[im.symbol];
										// A symbol is reused only when it still maps to the same
										// COLLADA material. If a symbol is bound to a different
										// material elsewhere, a new SkinMaterial is created and
										// the symbol is repointed to it.
										if (skinMaterial != null && (Material)skinMaterial_material_table[skinMaterial] != im.material)
											skinMaterial = null;
									}

									if (skinMaterial == null)
									{
										skinMaterial = im.material.CreateSkinMaterial();
										skinMaterials.Add(skinMaterial);
										skinMaterial.name = im.material.name;
										// An unnamed material falls back to its id, so the
										// SkinMaterial always gets some label when the id is set.
										if (skinMaterial.name == null || skinMaterial.name == string.Empty)
											skinMaterial.name = im.material.id;

										skinMaterial_material_table[skinMaterial] = im.material;
									}

									// On the controller path the symbol is always repointed, even
									// to a reused SkinMaterial. The geometry path below updates it
									// only when a new SkinMaterial is created.
									if (im.symbol != null)
										symbol_skinMaterial_table[im.symbol] = skinMaterial;
								}
							}
						}
					}

					foreach (Instance_geometry ig in this.ar_instance_geometry)
					{
						if (ig.geometry != null && ig.geometry.mesh != null)
						{
							mshList.Add(ig.geometry.mesh);
						}

						if (ig.bind_material != null)
						{
							foreach (Instance_material im in ig.bind_material.ar_instance_material)
							{
								if (im.material != null)
								{
									SkinMaterial skinMaterial = null;
									if (im.symbol != null)
									{
										skinMaterial = (SkinMaterial)symbol_skinMaterial_table[im.symbol];
										if (skinMaterial != null && (Material)skinMaterial_material_table[skinMaterial] != im.material)
											skinMaterial = null;
									}

									if (skinMaterial == null)
									{
										skinMaterial = im.material.CreateSkinMaterial();
										skinMaterials.Add(skinMaterial);
										skinMaterial.name = im.material.name;
										if (skinMaterial.name == null || skinMaterial.name == string.Empty)
											skinMaterial.name = im.material.id;

										if (im.symbol != null)
											symbol_skinMaterial_table[im.symbol] = skinMaterial;
										skinMaterial_material_table[skinMaterial] = im.material;
									}
								}
							}
						}
					}

					foreach (Mesh msh in mshList)
					{
						// Groups are merged across meshes by name. polyGroupIndexTable maps a
						// mesh-local group index to its index in model.polyGroups. For example,
						// local group 2 named "arm" maps to model index 0 if "arm" was registered
						// first.
						for (int iGroup = 0; iGroup < msh.polyGroupNames.Count; iGroup++)
						{
							string groupName = (string)msh.polyGroupNames[iGroup];

							{
								int polyGroupIndex = -1;

								for (int j = 0; j < model.polyGroups.Count; j++)
								{
									if (((GeneralGroup)model.polyGroups[j]).name == groupName)
									{
										polyGroupIndex = j;
										break;
									}
								}

								if (polyGroupIndex == -1)
								{
									polyGroupIndex = model.polyGroups.Count;
									model.polyGroups.Add(new GeneralGroup(groupName));
								}

								msh.polyGroupIndexTable[iGroup] = polyGroupIndex;
							}
						}
					}


					foreach (Node subNode in this.ar_node)
					{
						subNode.CreateMaterials(model, skinMaterials, symbol_skinMaterial_table, skinMaterial_material_table);
					}

				}


				/// <summary>
				/// Merges every resolved mesh of this node into a single BaseComponent on the given
				/// frame. Only meshes with vertices and faces are merged. The component takes the
				/// name of the last geometry seen.
				/// </summary>
				public void BuildComponent(BaseGraphicWindow graphicWindow, Collada.Model model, BaseCharacterHolder characterHolder, FrameDerived frame, Collada colladaObj, Hashtable symbol_skinMaterial_table)
				{
					if (this.ar_instance_controller.Count > 0 || this.ar_instance_geometry.Count > 0) //only skined mesh container and normal geometries are available
					{
						BaseComponent component = null;
						string componentName = null;

						ArrayList meshList = new ArrayList();

						foreach (Instance_controller ic in this.ar_instance_controller)
						{
							if (ic.controller != null && ic.controller.skin != null && ic.controller.skin.geometry != null && ic.controller.skin.geometry.mesh != null)
							{
								//get component name
								componentName = ic.controller.skin.geometry.name;
								componentName = ic.controller.skin.geometry.name;
								if (componentName == null || componentName == string.Empty)
									componentName = ic.controller.skin.geometry.id;

								if (ic.controller.skin.geometry.mesh.vPoints != null && ic.controller.skin.geometry.mesh.vPoints.Length > 0 && ic.controller.skin.geometry.mesh.arFaceIndices != null && ic.controller.skin.geometry.mesh.arFaceIndices.Count > 0)
								{
									meshList.Add(ic.controller.skin.geometry.mesh);
								}
							}
						}

						foreach (Instance_geometry ig in this.ar_instance_geometry)
						{
							if (ig.geometry != null && ig.geometry.mesh != null)
							{
								//get component name							
								componentName = ig.geometry.name;
								if (componentName == null || componentName == string.Empty)
									componentName = ig.geometry.id;

								//convert mesh
								if (ig.geometry.mesh.vPoints != null && ig.geometry.mesh.vPoints.Length > 0 && ig.geometry.mesh.arFaceIndices != null && ig.geometry.mesh.arFaceIndices.Count > 0)
								{
									meshList.Add(ig.geometry.mesh);
								}
							}
						}


						if (meshList.Count > 0)
						{
							ArrayList allVList = new ArrayList();
							ArrayList allFList = new ArrayList();

							int startVIndex = 0;
							foreach (Mesh msh in meshList)
							{
								foreach (Vector3 v in msh.vPoints)
								{
									allVList.Add(v);
								}

								foreach (int[] iList in msh.arFaceIndices)
								{
									int[] mIndices = new int[iList.Length];

									for (int i = 0; i < iList.Length; i++)
									{
										// Face indices are shifted by the number of vertices from
										// earlier meshes. For example, after a 4-vertex mesh,
										// index 1 of the next mesh becomes 5.
										mIndices[i] = iList[i] + startVIndex;
									}

									allFList.Add(mIndices);
								}

								startVIndex += msh.vPoints.Length;
							}

							Vector3[] allVs = new Vector3[allVList.Count];
							for (int i = 0; i < allVs.Length; i++)
							{
								allVs[i] = (Vector3)allVList[i];
							}

							allVList.Clear();

							// The frame gets a fresh mesh container here, so a node builds at most
							// one component.
							frame.MeshContainer = BaseCharacterHolder.CreateNewMeshContainer(false, graphicWindow);

							component = new BaseComponent();
							characterHolder.components.Add(component);
							component.characterHolder = characterHolder;
							component.frame = frame;
							component.Name = componentName;


							int[] vertexMappedPolyIndices = null;
							// Fills vertexMappings, indexed by merged vertex number, and
							// vertexMappedPolyIndices, indexed by merged face number. An entry of
							// -1 means that face did not become a component polygon.
							BaseComponent.ConstructComponentGeometryContent_OBJ(component, allVs, null, allFList, ref vertexMappings, ref vertexMappedPolyIndices);

							//Assemble others
							bool normalInfoModified = false;
							bool missingNormalInfo = false;

							{
								// These running offsets must advance in the same order as the
								// merge above, or lookups land on another mesh's data.
								int iVIndex = 0;
								int iPolyIndex = 0;
								foreach (Mesh msh in meshList)
								{
									if (msh.vPoints != null && msh.arFaceIndices != null)
									{
										//assemble polygon smooth groups						
										for (int i = 0; i < msh.vPoints.Length; i++)
										{
											ArrayList mappingList = vertexMappings[iVIndex + i];
											if (mappingList != null && mappingList.Count > 0)
											{
												// Only the first component vertex mapped from this
												// source vertex receives the groups.
												int vertexIndexInArray = (int)mappingList[0];
												BaseVertex v = component.ar_Vertexs[vertexIndexInArray];
												ArrayList pList_vPoint = (ArrayList)msh.vertexPoint_polyPoints[i];

												ArrayList allMappedPolys = new ArrayList();
												Hashtable polyIndexHash = new Hashtable();

												//construct smooth group infos
												foreach (PolyPoint pPoint in pList_vPoint)
												{
													// pPoint.polyIndex is local to the mesh, so the
													// offset of earlier meshes is added before lookup.
													int componentPolyIndex = vertexMappedPolyIndices[iPolyIndex + pPoint.polyIndex];
													if (componentPolyIndex > -1)
													{
														allMappedPolys.Add(component.ar_Polys[componentPolyIndex]);
														polyIndexHash.Add(component.ar_Polys[componentPolyIndex], pPoint);
													}

													if (pPoint.vColor != null)
													{
														// The colour is written once per polygon corner, so
														// with differing corner colours the last one read
														// wins.
														ref VertexGeometryInfo vGeoInfo = ref component.ar_VertexGeometryInfos[v.vertexIndexInArray];

														vGeoInfo.vertexColor = ConvertFloatParamsToColor(new float[] { pPoint.vColor.v.X, pPoint.vColor.v.Y, pPoint.vColor.v.Z }).ToArgb();
													}
												}

												if (allMappedPolys.Count > 0)
												{
													ArrayList allPolys = new ArrayList();
													ArrayList buildPolys = new ArrayList();

													foreach (object poly in allMappedPolys)
													{
														allPolys.Add(poly);
														buildPolys.Add(poly);
													}

													BaseVertex.ClearSmoothGroups(v);
													{
														ArrayList smoothGroupList = new ArrayList();

														// Polygons whose corners use the same normal source
														// and index share one smooth group. The group's
														// normal comes from the first polygon taken, if it
														// has one.
														while (allPolys.Count > 0)
														{
															BasePolygon poly = (BasePolygon)allPolys[0];
															PolyPoint polyPoint = (PolyPoint)polyIndexHash[poly];

															VertexSmoothGroup smoothGroup = new VertexSmoothGroup();

															if (polyPoint.vNormal != null)
															{
																smoothGroup.normal = polyPoint.vNormal.v;
																// These flags decide later whether the imported
																// normals replace computed ones.
																normalInfoModified = true;
															}
															else
															{
																missingNormalInfo = true;
															}

															VertexSmoothGroup.AddPoly(ref smoothGroup, poly);
															allPolys.Remove(poly);

															ArrayList innerPolyList = new ArrayList();
															foreach (BasePolygon innerPoly in allPolys)
															{
																PolyPoint innerPolyPoint = (PolyPoint)polyIndexHash[innerPoly];
																if (innerPolyPoint.normalSource == polyPoint.normalSource && innerPolyPoint.normalIndex == polyPoint.normalIndex)
																{
																	innerPolyList.Add(innerPoly);
																}
															}

															VertexSmoothGroup.AddPolys(ref smoothGroup, innerPolyList);

															smoothGroupList.Add(smoothGroup);


															//remove processed polys
															foreach (object polyObj in VertexSmoothGroup.GetPolyArray(component, ref smoothGroup))
															{
																allPolys.Remove(polyObj);
															}
														}

														BaseVertex.AddSmoothGroups(v, smoothGroupList);
														BaseVertex.ClearAttachingGroups(v);
														{
															// This stays true only when the vertex has a single
															// smooth group and no two of its polygons share a
															// texture coordinate source and index. In that case
															// a single attaching group is built from the first
															// polygon's UV.
															bool bOnlyOneAttachingGroup = smoothGroupList.Count == 1;

															if (bOnlyOneAttachingGroup)
															{
																for (int k = 0; k < buildPolys.Count; k++)
																{
																	BasePolygon poly = (BasePolygon)buildPolys[k];
																	PolyPoint polyPoint = (PolyPoint)polyIndexHash[poly];

																	for (int j = k + 1; j < buildPolys.Count; j++)
																	{
																		BasePolygon innerPoly = (BasePolygon)buildPolys[j];
																		PolyPoint innerPolyPoint = (PolyPoint)polyIndexHash[innerPoly];

																		if (polyPoint.txCoordSource == innerPolyPoint.txCoordSource && polyPoint.txCoordIndex == innerPolyPoint.txCoordIndex)
																		{
																			bOnlyOneAttachingGroup = false;
																			break;
																		}
																	}

																	if (!bOnlyOneAttachingGroup) break;
																}
															}

															ArrayList attstGroupList = new ArrayList();

															while (buildPolys.Count > 0)
															{
																BasePolygon poly = (BasePolygon)buildPolys[0];
																PolyPoint polyPoint = (PolyPoint)polyIndexHash[poly];
																buildPolys.Remove(poly);

																VertexAttachingGroup attachingGroup = new VertexAttachingGroup();
																attachingGroup.u = polyPoint.vTxCoord.X;
																attachingGroup.v = polyPoint.vTxCoord.Y;

																if (!bOnlyOneAttachingGroup)
																{
																	VertexAttachingGroup.AddPoly(ref attachingGroup, poly);

																	ArrayList innerPolyList = new ArrayList();
																	foreach (BasePolygon innerPoly in buildPolys)
																	{
																		PolyPoint innerPolyPoint = (PolyPoint)polyIndexHash[innerPoly];
																		// Polygons sharing the same texture coordinate
																		// source and index go into one attaching group with
																		// that UV.
																		if (innerPolyPoint.txCoordSource == polyPoint.txCoordSource && innerPolyPoint.txCoordIndex == polyPoint.txCoordIndex)
																		{
																			innerPolyList.Add(innerPoly);
																		}
																	}

																	VertexAttachingGroup.AddPolys(ref attachingGroup, innerPolyList);

																	foreach (object polyObj in innerPolyList)
																	{
																		buildPolys.Remove(polyObj);
																	}
																}


																attstGroupList.Add(attachingGroup);

																if (bOnlyOneAttachingGroup) break;
															}

															BaseVertex.AddAttachingGroups(v, attstGroupList);

															BaseVertex.AssignAttachingSmoothGroup(v);
														}
													}
												}
											}
										}


										//assemble polygon material, symbols
										for (int i = 0; i < msh.arFaceIndices.Count; i++)
										{
											//assemble new polyIndices
											int polyIndex = vertexMappedPolyIndices[iPolyIndex + i];
											if (polyIndex > -1)
											{
												BasePolygon poly = component.ar_Polys[polyIndex];

												//assemble material colors
												string materialSymbol = (string)msh.arFaceMaterials[i];
												// A symbol with no entry in the table leaves the
												// polygon with a null material.
												if (materialSymbol != null)
												{
													poly.skinMaterial = (SkinMaterial)symbol_skinMaterial_table[materialSymbol];
												}

												//assemble group and smooth group
												string smoothGroupSymbol = (string)msh.arFaceGroupSymbols[i];
												// The symbol is a '^'-separated list of integers.
												// All entries but the last are mesh-local polygon
												// group indices, and the last is taken as the smooth
												// flags. Malformed text is ignored, and the polygon
												// keeps whatever was assigned before the failure.
												if (smoothGroupSymbol != null)
												{
													try //not synclonized text which may make errors
													{
														ArrayList smoothGroups = new ArrayList();

														string intString = string.Empty;
														for (int j = 0; j < smoothGroupSymbol.Length; j++)
														{
															if (smoothGroupSymbol[j] == '^' || j == smoothGroupSymbol.Length - 1)
															{
																if (intString != string.Empty)
																{
																	smoothGroups.Add(int.Parse(intString));
																	intString = string.Empty;
																}
															}
															else
															{
																intString = intString + smoothGroupSymbol[j];
															}
														}

														if (smoothGroups.Count > 0)
														{
															for (int j = 0; j < smoothGroups.Count - 1; j++)
															{
																int polyGroupIndexInMesh = (int)smoothGroups[j];

																if (msh.polyGroupIndexTable[polyGroupIndexInMesh] != null)
																{
																	int polygroupIndex = (int)msh.polyGroupIndexTable[polyGroupIndexInMesh];

																	// Indices outside the model's group list are
																	// ignored.
																	if (polygroupIndex > -1 && polygroupIndex < model.polyGroups.Count)
																	{
																		if (poly.polygonGroupHolder == null)
																			poly.polygonGroupHolder = new GeneralGroupHolder();

																		poly.polygonGroupHolder.groups.Add(model.polyGroups[polygroupIndex]);
																	}
																}
															}

															poly.smoothFlags = (int)smoothGroups[smoothGroups.Count - 1];
														}
													}
													catch
													{
													}
												}
											}
										}

										iVIndex += msh.vPoints.Length;
										iPolyIndex += msh.arFaceIndices.Count;
									}
								}


								//syclonize custom normals, tangents, and so on
								if (normalInfoModified && !missingNormalInfo)
								{
									component.normalsModified = true;
									BaseComponent.SynclonizeCustomNormalInfo(component);
								}
							}
						}



						//Check singluar vertex
						if (component != null)
						{
							ArrayList singularVertexList = new ArrayList();

							foreach (BaseVertex v in component.ar_Vertexs)
							{
								// Vertices with no edges belong to no polygon, for example those
								// of dropped faces, and are removed.
								if (BaseVertex.NumVertexEdges(v) == 0)
								{
									singularVertexList.Add(v);
								}
							}


							foreach (BaseVertex v in singularVertexList)
							{
								component.RemoveVertexFromArray(v);
							}

							//since vertex has been removed from component, should update subobject arrays
							component.TidyUpSubobjectArrays();
						}
					}
				}


				/// <summary>
				/// Depends on vertexMappings filled by BuildComponent, so it must run after
				/// BuildComponent for this node.
				/// </summary>
				public void BuildSkinning(BaseComponent component, Hashtable node_frame_Table, ArrayList skinedFrames)
				{
					if (this.ar_instance_controller.Count > 0 && component != null && component.totalNumVertexs > 0)
					{
						foreach (Instance_controller ic in this.ar_instance_controller)
						{
							if (ic.controller != null && ic.controller.skin != null)
							{
								ic.controller.skin.BuildSkinning(this, component, node_frame_Table, skinedFrames, vertexMappings);
							}
						}
					}
				}


				/// <summary>
				/// Depth-first search that stops once node is set; the first node with a matching
				/// id wins. transformObj stays as passed when no transform on that node has the
				/// sid. Callers must pass node as null to start a search.
				/// </summary>
				public void SearchNode(string nodeID, string transformObjectID, ref Node node, ref TransformObject transformObj)
				{
					if (node == null)
					{
						if (this.id == nodeID)
						{
							node = this;
							foreach (TransformObject tfObj in this.ar_TransformObjects)
							{
								if (tfObj.sid == transformObjectID)
								{
									transformObj = tfObj;
									break;
								}
							}

							return;
						}

						foreach (Node subNode in this.ar_node)
						{
							subNode.SearchNode(nodeID, transformObjectID, ref node, ref transformObj);
						}
					}
				}


				/// <summary>
				/// Recurses over the whole subtree. It pairs with RestoreTransformObjectValues
				/// below, which walks the same order.
				/// </summary>
				public void SaveTransformObjectValues()
				{
					foreach (TransformObject tfObj in this.ar_TransformObjects)
					{
						tfObj.SaveValues();
					}

					foreach (Node subNode in this.ar_node)
					{
						subNode.SaveTransformObjectValues();
					}
				}

				public void RestoreTransformObjectValues()
				{
					foreach (TransformObject tfObj in this.ar_TransformObjects)
					{
						tfObj.RestoreValues();
					}

					foreach (Node subNode in this.ar_node)
					{
						subNode.RestoreTransformObjectValues();
					}
				}
			}
	
	

			#region Collada Lights library
			//-----------------Collada Lights library----------------------------
			//http://www.khronos.org/files/collada_spec_1_4.pdf
			private class Library_lights
			{
				public ArrayList ar_light = new ArrayList();
				/// <summary>
				/// Same reading pattern as Node.Read: only &lt;light&gt; children are kept, and the
				/// reader ends on this element's end tag.
				/// </summary>
				public void Read(XmlTextReader reader)
				{				
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute()) ;

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								if (reader.Name == "light")
								{
									Light light = new Light();
									ar_light.Add(light);
									light.Read(reader);
								}
								else
								{
									DummyRead(reader);
								}
								break;

							case XmlNodeType.EndElement:
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					throw new Exception();
				}
			}



			private partial class Light
			{
				public string lightType;
				public string name;
				public string id;
				public Color color_common;
				public Color ambientColor;
				public Color specularColor;

				public void Read(XmlTextReader reader)
				{
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name")
						{
							name = reader.Value;
						}
						else if (reader.Name == "id")
						{
							id = reader.Value;
						}
					}

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								switch (reader.Name)
								{
									case "technique_common":
										ReadTechnique_common(reader);
										break;

									case "technique":
										ReadTechnique(reader);
										break;

									default:
										DummyRead(reader);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					throw new Exception();
				}


				private void ReadTechnique_common(XmlTextReader reader)
				{
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute()) ;

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								switch (reader.Name)
								{
									case "directional":
										ReadDirectionalLight(reader);
										break;
									case "ambient":
										ReadAmbientLight(reader);
										break;

									default:
										DummyRead(reader);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					throw new Exception();
				}


				private void ReadTechnique(XmlTextReader reader)
				{
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute()) ;

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								switch (reader.Name)
								{
									case "light_ambient_color":
										// Only these two colours are read from a profile
										// technique. Other content is skipped whatever its
										// profile.
										this.ambientColor = ReadColor(reader);
										break;
									case "light_specular_color":
										this.specularColor = ReadColor(reader);
										break;

									default:
										DummyRead(reader);
										break;
								}
								break;

							case XmlNodeType.EndElement:
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					throw new Exception();
				}


				private void ReadDirectionalLight(XmlTextReader reader)
				{
					// lightType is the element name, "directional" or "ambient". If both are
					// present, the later one sets the type and overwrites color_common.
					this.lightType = reader.Name;
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute()) ;

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								if (reader.Name == "color")
								{
									this.color_common = ReadColor(reader);
								}
								else
								{
									DummyRead(reader);
								}
								break;

							case XmlNodeType.EndElement:
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					throw new Exception();
				}


				private void ReadAmbientLight(XmlTextReader reader)
				{
					this.lightType = reader.Name;
					string parentNodeName = reader.Name;
					bool bIsIniEmptyElement = reader.IsEmptyElement;
					//Read attributes
					while (reader.MoveToNextAttribute()) ;

					if (bIsIniEmptyElement) return;

					//Read sub nodes				
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element: // The node is an element.
								if (reader.Name == "color")
								{
									this.color_common = ReadColor(reader);
								}
								else
								{
									DummyRead(reader);
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != parentNodeName)
								{
									throw new Exception();
								}
								return;

							case XmlNodeType.Text:
								break;
						}
					}

					throw new Exception();
				}
			}
			#endregion
		}
	}

	
}
