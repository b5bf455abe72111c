/*
 * Builds an editable, skinned character for the model designer from a loaded source file, a media
 * file holding texture bytes, and a frame table. It first makes the character and its frame
 * hierarchy and applies the stored model matrix and scale. Next it restores per-frame skin
 * envelopes, the named vertex, edge and polygon groups, the UV and paint colours, and the skin
 * materials with their textures. Then, for each stored component, it rebuilds vertices, polygons
 * and shared edges, per-vertex smooth and attaching groups, and edge creases. Last, it repairs
 * malformed polygons, applies subdivision and custom normals, and computes profile data.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class CharacterHolder : BaseCharacterHolder
	{
		/// <summary>
		/// Fills this holder's state in a fixed order: the character and its frames come first,
		/// because later steps index character.allFrames by file frame index and attach mesh
		/// containers to those frames. The materials list must be built before components, because
		/// each polygon picks its material by position in that list.
		/// </summary>
		private void InitializeAsStandardModel(string characterName, string objectName, LanlaNor.FileManagerTwoPointThree.CharacterSourceFile sf, LanlaNor.FileManagerTwoPointThree.CharacterMediaFile mf, System.Data.DataTable frameTable, int characterID)
		{
			isMeshObject = true;
			Guid guid = System.Guid.NewGuid();
			// A fresh GUID string is passed to the new character, so each load gets a distinct
			// value even when the same file is opened twice.
			this.character = new LanlaNor.StandardCharacter(-1, -1, null, false, objectName, null, null, guid.ToString(), false, null, null, modelDesigner.graphicWindow, false, false);
			character.genericName = characterName;
			((LanlaNor.BasicVisibleObject) character).isInModeling = true;
			character.characterID = characterID;
			character.meshID = 100;
			LanlaNor.FrameDerived[] tmpFrames = null;
			// The frame table yields a flat array of frames whose first entry becomes the
			// hierarchy root.
			tmpFrames = AnimationStorer.BuildFramesFromeFrameTable(frameTable, character);
			character.frameRoot = tmpFrames[0];
			// Runs once frameRoot is set; allFrames is read only after this call.
			character.InitializeBasicInfo();
			// The model matrix starts as identity and then takes all sixteen stored cells. M44 is
			// forced back to 1 afterwards, whatever the file held.
			Matrix tmpMatrix = Matrix.Identity;
			tmpMatrix.M11 = sf.modelInfo.modelMiscInfo.ModelMatrixM11;
			tmpMatrix.M12 = sf.modelInfo.modelMiscInfo.ModelMatrixM12;
			tmpMatrix.M13 = sf.modelInfo.modelMiscInfo.ModelMatrixM13;
			tmpMatrix.M14 = sf.modelInfo.modelMiscInfo.ModelMatrixM14;
			tmpMatrix.M21 = sf.modelInfo.modelMiscInfo.ModelMatrixM21;
			tmpMatrix.M22 = sf.modelInfo.modelMiscInfo.ModelMatrixM22;
			tmpMatrix.M23 = sf.modelInfo.modelMiscInfo.ModelMatrixM23;
			tmpMatrix.M24 = sf.modelInfo.modelMiscInfo.ModelMatrixM24;
			tmpMatrix.M31 = sf.modelInfo.modelMiscInfo.ModelMatrixM31;
			tmpMatrix.M32 = sf.modelInfo.modelMiscInfo.ModelMatrixM32;
			tmpMatrix.M33 = sf.modelInfo.modelMiscInfo.ModelMatrixM33;
			tmpMatrix.M34 = sf.modelInfo.modelMiscInfo.ModelMatrixM34;
			tmpMatrix.M41 = sf.modelInfo.modelMiscInfo.ModelMatrixM41;
			tmpMatrix.M42 = sf.modelInfo.modelMiscInfo.ModelMatrixM42;
			tmpMatrix.M43 = sf.modelInfo.modelMiscInfo.ModelMatrixM43;
			tmpMatrix.M44 = sf.modelInfo.modelMiscInfo.ModelMatrixM44;
			((LanlaNor.BasicVisibleObject) character).vScale = new Vector3(sf.modelInfo.modelMiscInfo.ModelScaleX, sf.modelInfo.modelMiscInfo.ModelScaleY, sf.modelInfo.modelMiscInfo.ModelScaleZ);
			tmpMatrix.M44 = 1.0f;
			// Each frame's stored transform has M44 forced to 1 and is written to both the
			// Direct3D frame matrix and transformPrev. This happens before baseMatrix is set and
			// UpdateFrameMatrices runs, so the update works from the corrected values.
			foreach (FrameDerived f in character.allFrames)
			{
				Matrix tmpM = f.transformPrev;
				tmpM.M44 = 1.0f;
				((SlimDX.Direct3D9.Frame) f).TransformationMatrix = f.transformPrev = tmpM;
			}
			((LanlaNor.BasicVisibleObject) character).baseMatrix = tmpMatrix;
			((LanlaNor.BasicVisibleObject) character).UpdateFrameMatrices();
			// Group arrays hold one named group per file entry, in file order. Vertices, polygons
			// and edges later refer to them by that index. When the file lists none, the array
			// stays null and any group indices found later are ignored.
			LanlaNor.GeneralGroup[] polygonGroups = null;
			if (sf.modelInfo.modelMiscInfo.polygonGroupInfos != null)
			{
				if (sf.modelInfo.modelMiscInfo.polygonGroupInfos.Length > 0)
				{
					polygonGroups = new LanlaNor.GeneralGroup[sf.modelInfo.modelMiscInfo.polygonGroupInfos.Length];
					for (int pg = 0; pg < polygonGroups.Length; pg ++)
					{
						polygonGroups[pg] = new LanlaNor.GeneralGroup(sf.modelInfo.modelMiscInfo.polygonGroupInfos[pg].name);
					}
				}
			}
			LanlaNor.GeneralGroup[] edgeGroups = null;
			if (sf.modelInfo.modelMiscInfo.edgeGroupInfos != null)
			{
				if (sf.modelInfo.modelMiscInfo.edgeGroupInfos.Length > 0)
				{
					edgeGroups = new LanlaNor.GeneralGroup[sf.modelInfo.modelMiscInfo.edgeGroupInfos.Length];
					for (int eg = 0; eg < edgeGroups.Length; eg ++)
					{
						edgeGroups[eg] = new LanlaNor.GeneralGroup(sf.modelInfo.modelMiscInfo.edgeGroupInfos[eg].name);
					}
				}
			}					
			LanlaNor.GeneralGroup[] vertexGroups = null;
			if (sf.modelInfo.modelMiscInfo.vertexGroupInfos != null)
			{
				if (sf.modelInfo.modelMiscInfo.vertexGroupInfos.Length > 0)
				{
					vertexGroups = new LanlaNor.GeneralGroup[sf.modelInfo.modelMiscInfo.vertexGroupInfos.Length];
					for (int eg = 0; eg < vertexGroups.Length; eg ++)
					{
						vertexGroups[eg] = new LanlaNor.GeneralGroup(sf.modelInfo.modelMiscInfo.vertexGroupInfos[eg].name);
					}
				}
			}
			// Envelope infos are indexed by the same position as character.allFrames. A null entry
			// leaves that frame without a loaded envelope.
			if (sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos != null)
			{
				for (int f = 0; f < character.allFrames.Length; f ++)
				{
					if (sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f] != null)
					{
						FrameDerived fd = character.allFrames[f];
						fd.designPurposeProperties.skinEnvelope = new FrameDerived.SkinEnvelope();
						fd.designPurposeProperties.skinEnvelope.isDefault = false;
						fd.designPurposeProperties.skinEnvelope.matrix = Matrix.Identity;
						fd.designPurposeProperties.skinEnvelope.matrix.M11 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM11;
						fd.designPurposeProperties.skinEnvelope.matrix.M12 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM12;
						fd.designPurposeProperties.skinEnvelope.matrix.M13 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM13;
						fd.designPurposeProperties.skinEnvelope.matrix.M14 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM14;
						fd.designPurposeProperties.skinEnvelope.matrix.M21 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM21;
						fd.designPurposeProperties.skinEnvelope.matrix.M22 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM22;
						fd.designPurposeProperties.skinEnvelope.matrix.M23 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM23;
						fd.designPurposeProperties.skinEnvelope.matrix.M24 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM24;
						fd.designPurposeProperties.skinEnvelope.matrix.M31 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM31;
						fd.designPurposeProperties.skinEnvelope.matrix.M32 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM32;
						fd.designPurposeProperties.skinEnvelope.matrix.M33 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM33;
						fd.designPurposeProperties.skinEnvelope.matrix.M34 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM34;
						fd.designPurposeProperties.skinEnvelope.matrix.M41 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM41;
						fd.designPurposeProperties.skinEnvelope.matrix.M42 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM42;
						fd.designPurposeProperties.skinEnvelope.matrix.M43 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM43;
						fd.designPurposeProperties.skinEnvelope.matrix.M44 = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].MatrixM44;
						fd.designPurposeProperties.skinEnvelope.length = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].Length;
						fd.designPurposeProperties.skinEnvelope.r1Inner = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].R1Inner;
						fd.designPurposeProperties.skinEnvelope.r2Inner = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].R2Inner;
						fd.designPurposeProperties.skinEnvelope.r1Outer = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].R1Outer;
						fd.designPurposeProperties.skinEnvelope.r2Outer = sf.modelInfo.frameEnvelopeInfoTable.modelFrameEnvelopeInfos[f].R2Outer;
					}
				}
			}
			normalModifier = sf.modelInfo.modelMiscInfo.NormalModifier;
			// Color.FromArgb(int) unpacks a single 32-bit ARGB value, so each stored colour is one
			// integer.
			UVWrapingLineColor = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingLineColor);
			UVWrapingBgColor = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingBgColor);
			UVWrapingSelectionColor = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingSelectionColor);
			UVWrapingUnselectionColor = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingUnselectionColor);
			UVWrpingGridColor = System.Drawing.Color.FromArgb(sf.modelInfo.modelMiscInfo.UVWrapingGridColor);
			paintColors = sf.modelInfo.modelMiscInfo.paintColors;
			// Names and weights are paired by index, so both arrays are expected to have the same
			// length.
			for (int ec = 0; ec < sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames.Length; ec ++)
			{
				this.edgeSubdCreaseGroups.Add(new LanlaNor.BaseCharacterHolder.EdgeSubdCreaseGroup(sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupNames[ec], sf.modelInfo.modelMiscInfo.edgeSubdCreaseGroupWeights[ec]));
				
			}
			ArrayList materials = new ArrayList();
			bool textureSourceMissed = false;
			ArrayList consumedTextureIndices = new ArrayList();
			// Each stored material gets a texture only if its texture file name equals one of the
			// media file's names. The first match wins and ends the search, and alpha state and
			// bytes are taken from that same index.
			if (sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos != null)
			{
				foreach (LanlaNor.FileManagerTwoPointThree.ModelSkinMaterialInfo m in sf.modelInfo.skinMaterialInfoTable.skinMaterialInfos)
				{
					SkinMaterial sm = new SkinMaterial(m.name);
					sm.name = m.name;
					sm.material.Diffuse = (Color4) System.Drawing.Color.FromArgb(m.diffuse);
					sm.material.Ambient = (Color4) System.Drawing.Color.FromArgb(m.ambient);
					sm.material.Emissive = (Color4) System.Drawing.Color.FromArgb(m.emissive);
					sm.material.Specular = (Color4) System.Drawing.Color.FromArgb(m.specular);
					sm.material.Power = m.specularSharpness;
					for (int s = 0; s < mf.arTexturFileNames.Count; s ++)
					{
						if (m.textureFileName == (String) mf.arTexturFileNames[s])
						{
							sm.fileNameOnObject = m.textureFileName;
							sm.fileNameOnSource = sm.fileNameOnObject;
							sm.alphaState = (bool) mf.arTextureAlphaState[s];
							if (mf.arBytes[s] != null)
							{
								// Device textures and temporary files are created only when not
								// exporting and when the byte array is non-empty. A null or empty
								// entry leaves textureBundle unset.
								if (((byte[]) mf.arBytes[s]).Length > 0 && ! exporting)
								{
									sm.textureBundle = AnimationStorer.CreateDeviceTextureBundle(modelDesigner.graphicWindow, 
									((byte[]) mf.arBytes[s]));
									sm.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile((byte[]) mf.arBytes[s]);
									sm.fileNameOriginal = sm.fileNameOnMachine;
								}
							}
							// Outside export, a matched name that produced no texture has its file
							// names and alpha state cleared, so the material is treated as
							// untextured.
							if (sm.textureBundle == null && ! exporting)
							{
								sm.fileNameOnObject = null;
								sm.fileNameOnSource = null;
								sm.alphaState = false;
							}
							if (sm.fileNameOnObject != null)
								textureSourceMissed = true;
							// The raw bytes are dropped after all materials are read so the media
							// file does not keep a second copy in memory.
							consumedTextureIndices.Add(s);
							break;
						}
					}
					// Materials are appended in file order; polygon skinMaterialIndex values refer
					// to this order in the local list.
					this.AddMaterial(sm);
					materials.Add(sm);
				}
				foreach (int s in consumedTextureIndices)
				{
					mf.arBytes[s] = null; //store memeory
				}
			}
			//Cleanup all texture source on material even the source was found for export texture mode settings
			if (exporting && ! exportTexture)
			{
				foreach (SkinMaterial material in this.GetMaterialList())
				{
					material.fileNameOnObject = null;
					material.fileNameOnSource = null;
				}
			}

			// A stored radius of zero or less falls back to 50.
			CharacterObject.objectRadiusStatic = sf.modelInfo.modelMiscInfo.ModelRadiusStatic > 0 ? sf.modelInfo.modelMiscInfo.ModelRadiusStatic : 50f;
			SetBoneProperties();
			if (sf.modelInfo.componentInfoTable.componentInfos != null)
			{
				foreach (LanlaNor.FileManagerTwoPointThree.ModelComponentInfo c in sf.modelInfo.componentInfoTable.componentInfos)
				{
					Component component = new Component();
					component.characterHolder = this;
					// The component's frame is chosen by the file's frame index. The new mesh
					// container, named after the component, is attached to that frame.
					component.frame = CharacterObject.allFrames[c.frameIndex];
					MeshContainerDerived meshContainer = CreateNewMeshContainer(exporting, modelDesigner.graphicWindow);
					((SlimDX.Direct3D9.MeshContainer) meshContainer).Name = c.name;
					((SlimDX.Direct3D9.Frame) component.frame).MeshContainer = meshContainer;
					component.hidden = c.hidden;
					component.freezed = c.freezed;
					component.inVertexColorMode = c.inVertexColorMode;
					component.symmetryAxis = c.symmetryAxis;
					component.symmetryWeld = c.symmetryWeld;
					int subdivisionLevelForOriginalComponet = c.subdivisionLevel;
					// Normals are read only when the X array is non-empty; Y and Z are read at the
					// same index, so all three arrays must be at least as long. A null list means
					// no stored normals.
					ArrayList normals = null;
					if (c.normalsX != null)
					{
						if (c.normalsX.Length > 0)
						{
							normals = new ArrayList();
							for (int n = 0; n < c.normalsX.Length; n ++)
							{
								Vector3 ns = new Vector3(c.normalsX[n], c.normalsY[n], c.normalsZ[n]);
								normals.Add(ns);
							}
						}
					}
					// Capacity is reserved for the isolated vertices before they are added one by
					// one with their positions.
					component.ExpandISOVertexArray(c.isolatedVertexInfos.Length);
					foreach (LanlaNor.FileManagerTwoPointThree.ModelVertexInfo v in c.isolatedVertexInfos)
					{
						Vertex vertex = new Vertex(component);
						Vector3 pos = new Vector3(v.x, v.y, v.z);
						component.AddISOVertexIntoArray(vertex, pos);
						vertex.selfHidden = v.selfHidden;
						vertex.polyHidden = v.polyHidden; //just for compatile reading
					}
					// Regular vertices are added in file order, so a vertex's array index matches
					// its index in the file's polygon and edge references. After the add,
					// vertexIndexInArray locates its slot in the geometry and symmetry arrays.
					component.ExpandVertexArray(c.vertexInfos.Length);
					foreach (LanlaNor.FileManagerTwoPointThree.ModelVertexInfo v in c.vertexInfos)
					{
						Vertex vertex = new Vertex(component);
						Vector3 pos = new Vector3(v.x, v.y, v.z);
						component.AddVertexIntoArray(vertex);
						vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX =  pos; //Just for compatile settting
						vertex.selfHidden = v.selfHidden;
						vertex.polyHidden = v.polyHidden; //just for compatile reading
						component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone = v.symmetryNone;
						component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter = v.symmetryCenter;
						component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryPositive = v.symmetryPositive;
						component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryVertexIndex = v.symmetryVertexIndex;
						component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vertexColor = v.vertexColor;
						component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].isSubdHardCorner = v.isSubdHardCorner;
						vertex.normalCustomized = v.normalCustomized;
						LanlaNor.GeneralGroupHolder vGroupHolder = null;
						// A vertex joins groups only when it has indices and the file defined
						// vertex groups. Each index picks from vertexGroups, e.g. indices {0, 2}
						// attach the first and third groups.
						if (v.vertexGroupIndices != null)
						{
							if (v.vertexGroupIndices.Length > 0 && vertexGroups != null)
							{
								vGroupHolder = new LanlaNor.GeneralGroupHolder();
								foreach (int gi in v.vertexGroupIndices)
								{
									vGroupHolder.groups.Add(vertexGroups[gi]);
								}
							}
						}
						vertex.vertexGroupHolder = vGroupHolder;
					}
					//Create Texture groups
					LanlaNor.PolygonTextureGroup[] textureGroups = new LanlaNor.PolygonTextureGroup[c.textureGroupInfos.Length];
					for (int tg = 0; tg < textureGroups.Length; tg ++)
					{
						textureGroups[tg] = new LanlaNor.PolygonTextureGroup(c.textureGroupInfos[tg].name);
					}
					// A non-positive stored edge count is replaced by the sum of all polygon
					// sizes. Shared edges are counted once per polygon, so this is an upper bound:
					// two triangles sharing one edge reserve 6 slots but use 5.
					int numEdges = c.numEdges;
					if (numEdges < 1)
					{
						numEdges = 0;
						foreach (LanlaNor.FileManagerTwoPointThree.ModelPolygonInfo p in c.polyInfos)
						{
							numEdges += p.vertexIndices.Length;
						}
					}
					component.ExpandEdgeArray(numEdges);
					component.ExpandPolyArray(c.polyInfos.Length);
					// One flag per file polygon, in the same order as ar_Polys, records whether
					// the polygon was built with valid, distinct vertices. Later smooth, attaching
					// and cleanup passes index it by polygon number.
					ArrayList polyValidations = new ArrayList();
					bool modelHasWrongPolyStructure = false;
					foreach (LanlaNor.FileManagerTwoPointThree.ModelPolygonInfo p in c.polyInfos)
					{
						LanlaNor.GeneralGroupHolder pGroupHolder = null;
						if (p.polyGroupIndices != null)
						{
							if (p.polyGroupIndices.Length > 0 && polygonGroups != null)
							{
								pGroupHolder = new LanlaNor.GeneralGroupHolder();
								foreach (int gi in p.polyGroupIndices)
								{
									pGroupHolder.groups.Add(polygonGroups[gi]);
								}
							}
						}
						LanlaNor.PolygonTextureGroup textureGroup = null;
						if (p.textureGroupIndex != -1)
							textureGroup = textureGroups[p.textureGroupIndex];
						Polygon poly = new Polygon(component);
						component.AddPolyIntoArray(poly);
						LanlaNor.BasePolygon.SetPolygonGroupHolder(poly, pGroupHolder);
						Vertex[] pVertexs = new Vertex[p.vertexIndices.Length];
						bool polyLinedUp = true;
						// A vertex index that is out of range, or that repeats one already in this
						// polygon, marks the polygon as invalid. From then on, every remaining
						// slot gets vertex 0 instead, so the array is still filled without an
						// out-of-range read.
						for (int pvi = 0; pvi < p.vertexIndices.Length; pvi ++)
						{
							int vertexIndex = p.vertexIndices[pvi];
							if (vertexIndex < component.totalNumVertexs)
							{
								LanlaNor.BaseVertex v = component.ar_Vertexs[vertexIndex];
								LanlaNor.BaseVertex[] vv = pVertexs;
								if (LanlaNor.BaseVertex.Contains(v, vv))
								{
									polyLinedUp =  false;
									modelHasWrongPolyStructure = true;
								}
							}
							else
							{
								polyLinedUp =  false;
								modelHasWrongPolyStructure = true;
							}
							pVertexs[pvi] = (Vertex) component.ar_Vertexs[polyLinedUp ? vertexIndex : 0];
						}
						// Polygons with fewer than three vertices cannot form a face. They keep
						// their vertices through AssignVertexs but are flagged invalid for later
						// removal.
						if (pVertexs.Length > 2)
						{
							LanlaNor.BasePolygon.SetPolygonVertices(poly, pVertexs);
						}
						else
						{
							polyLinedUp = false;
							modelHasWrongPolyStructure = true;
							LanlaNor.BasePolygon.AssignVertexs(poly, pVertexs);
						}
						Edge[] edges = new Edge[pVertexs.Length];
						// Edges are built only for valid polygons; an invalid one keeps an array
						// of null edges. Each consecutive vertex pair, wrapping from last to
						// first, reuses an existing edge between the two vertices that still has a
						// free polygon side, or else creates one. For two quads sharing a side,
						// the first quad creates that edge and the second reuses it.
						if (polyLinedUp)
						{
							for (int pVertexIndex = 0; pVertexIndex < pVertexs.Length; pVertexIndex ++)
							{
								Vertex v1 = pVertexs[pVertexIndex];
								Vertex v2 = pVertexs[(pVertexIndex + 1) % pVertexs.Length];
								Edge theEdge = null;
								LanlaNor.BaseEdge[] edges1 = LanlaNor.BaseVertex.GetEdgeArray(v1);
								foreach (Edge edge in edges1)
								{
									if (LanlaNor.BaseEdge.GetVertA(edge) == v2 || LanlaNor.BaseEdge.GetVertB(edge) == v2)
									{
										if (LanlaNor.BaseEdge.GetPolyA(edge) == null || LanlaNor.BaseEdge.GetPolyB(edge) == null)
										{
											theEdge = edge;
											break;
										}
									}
								}
								if (theEdge == null)
								{
									theEdge = new Edge(component);
									component.AddEdgeIntoArray(theEdge);
									component.ar_EdgeGeometryInfos[theEdge.edgeIndexInArray].vertA = v1.vertexIndexInArray;
									component.ar_EdgeGeometryInfos[theEdge.edgeIndexInArray].vertB = v2.vertexIndexInArray;
									LanlaNor.BaseVertex.AddEdge(LanlaNor.BaseEdge.GetVertA(theEdge), theEdge);
									LanlaNor.BaseVertex.AddEdge(LanlaNor.BaseEdge.GetVertB(theEdge), theEdge);
								}
								// The first polygon to use an edge fills polyA and the second
								// fills polyB. A third would overwrite polyB, but the reuse search
								// above only returns edges with a free side.
								if (LanlaNor.BaseEdge.GetPolyA(theEdge) == null)
								{
									component.ar_EdgeGeometryInfos[theEdge.edgeIndexInArray].polyA = poly != null ? poly.polyIndexInArray : -1;
								}
								else
								{
									component.ar_EdgeGeometryInfos[theEdge.edgeIndexInArray].polyB = poly != null ? poly.polyIndexInArray : -1;
								}
								edges[pVertexIndex] = theEdge;
							}
						}
						LanlaNor.BasePolygon thePoly = poly;
						LanlaNor.BaseEdge[] theEdges = edges;
						LanlaNor.BasePolygon.AssignEdges(thePoly, theEdges);
						// An index of -1, or one beyond the loaded materials, leaves the polygon
						// without a material.
						if (p.skinMaterialIndex != -1)
						{
							if (p.skinMaterialIndex < materials.Count)
								poly.skinMaterial = (SkinMaterial) materials[p.skinMaterialIndex];
						}
						poly.smoothFlags = p.smoothFlags;
						LanlaNor.BasePolygon.SetPolygonHiddenStatus(poly, p.hidden);
						polyValidations.Add(polyLinedUp);
					}
					component.TidyUpSubobjectArrays();
					//vertex smooths and vertex attaching and polygons
					for (int vathi = 0; vathi < c.vertexInfos.Length; vathi ++)
					{
						Vertex vt = (Vertex) component.ar_Vertexs[vathi];
						if (LanlaNor.BaseVertex.NumVertexEdges(vt) > 0)
						{
							LanlaNor.FileManagerTwoPointThree.ModelVertexInfo v = c.vertexInfos[vathi];
							ArrayList pgs = LanlaNor.BaseVertex.GetAllPolysFromEdges(vt);
							foreach (object pol in pgs)
							{
								((LanlaNor.BasePolygon) pol).generalFlag = true;
							}
							int arrangedPolyNumSmoothGroup = 0;
							{
								ArrayList vsgs = new ArrayList();
								foreach (LanlaNor.FileManagerTwoPointThree.ModelVertexSmoothGroupInfo sg in v.smoothGroupInfos)
								{
									LanlaNor.VertexSmoothGroup vsg = new LanlaNor.VertexSmoothGroup();
									ArrayList list = new ArrayList();
									// A polygon joins a group only if it is valid, contains this
									// vertex, lies around it, is unclaimed and is not already
									// listed. Claiming clears its flag, so a polygon named by two
									// groups stays in the first only. Groups that end up empty are
									// dropped.
									foreach (int pi in sg.polygonIndices)
									{
										if (pi < component.totalNumPolys)
										{
											LanlaNor.BasePolygon p = component.ar_Polys[pi];
											if ((bool) polyValidations[pi] && LanlaNor.BasePolygon.ContainsVertex(p, vt) && pgs.Contains(p) && p.generalFlag && (! list.Contains(p)))
											{
												list.Add(p);
												p.generalFlag = false;
												arrangedPolyNumSmoothGroup ++;
											}
										}
									}
									LanlaNor.VertexSmoothGroup.AssignPolys(ref vsg, list);
									if (vsg.numPolys > 0)
										vsgs.Add(vsg);
								}
								LanlaNor.BaseVertex.AddSmoothGroups(vt, vsgs);
								// If the file's groups did not cover every polygon around the
								// vertex, the polygons still flagged are gathered into one extra
								// group. For example, with five polygons and groups claiming
								// three, the other two form a new group.
								if (arrangedPolyNumSmoothGroup != pgs.Count)
								{
									if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
										System.Windows.Forms.MessageBox.Show("Invalid vertex smooth setting found in characterholder initialinzing");
									//missing rest polygon as a group which only consider one polygons including. This situation should not be exist
									ArrayList restPolys = new ArrayList();
									foreach (LanlaNor.BasePolygon p in pgs)
									{
										if (p.generalFlag)
										{
											restPolys.Add(p);
										}
									}
									if (restPolys.Count > 0)
									{
										LanlaNor.VertexSmoothGroup vsg = new LanlaNor.VertexSmoothGroup();
										LanlaNor.VertexSmoothGroup.AssignPolys(ref vsg, restPolys);
										LanlaNor.BaseVertex.AddSmoothGroup(vt, ref vsg);
									}
								}
								// Flags are set again before the attaching pass, so that pass can
								// claim polygons independently of the smooth groups.
								foreach (object pol in pgs)
								{
									((LanlaNor.BasePolygon) pol).generalFlag = true;
								}
								int arrangedPolyNumAttaching = 0;
								{
									ArrayList vags = new ArrayList();
									foreach (LanlaNor.FileManagerTwoPointThree.ModelVertexAttachingGroupInfo ag in v.attachingGroupInfos)
									{
										LanlaNor.VertexAttachingGroup vag = new LanlaNor.VertexAttachingGroup();
										// Each attaching group carries its own u and v values from
										// the file. The library keeps Direct3D's v (its OBJ, 3DS,
										// Collada and SMD readers store 1 - v of the file's, its
										// writers and the player read it so), the scene a file's
										// own v (Import Scene, Export Scene As): v turns over here.
										vag.u = ag.u;
										vag.v = 1f - ag.v;
										ArrayList list = new ArrayList();
										foreach (int pi in ag.polygonIndices)
										{
											if (pi < component.totalNumPolys)
											{
												LanlaNor.BasePolygon p = component.ar_Polys[pi];
                                                if ((bool)polyValidations[pi] && LanlaNor.BasePolygon.ContainsVertex(p, vt) && pgs.Contains(p) && p.generalFlag && (!list.Contains(p)))
                                                {
                                                    list.Add(p);
                                                    p.generalFlag = false;
                                                    arrangedPolyNumAttaching++;
                                                }
											}
										}
										LanlaNor.VertexAttachingGroup.AssignPolys(ref vag, list);
										if (list.Count > 0)
											vags.Add(vag);
									}
									LanlaNor.BaseVertex.AddAttachingGroups(vt, vags);
									if (arrangedPolyNumAttaching != pgs.Count)
									{
										if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
											System.Windows.Forms.MessageBox.Show("Invalid vertex attaching setting found in characterholder initialinzing");
										//missing rest polygon as a group which only consider one polygons including. This situation should not be exist
										ArrayList restPolys = new ArrayList();
										foreach (LanlaNor.BasePolygon p in pgs)
										{
											if (p.generalFlag)
											{
												restPolys.Add(p);
											}
										}
										if (restPolys.Count > 0)
										{
											LanlaNor.VertexAttachingGroup vag = new LanlaNor.VertexAttachingGroup();
											LanlaNor.VertexAttachingGroup.AssignPolys(ref vag, restPolys);
											LanlaNor.BaseVertex.AddAttachingGroup(vt, ref vag);
										}
									}
									LanlaNor.BaseVertex.AssignAttachingSmoothGroup(vt);
								}
							}
						}
					}
					// Cleanup for malformed input: every symmetry partner index is cleared to -1.
					// Vertices left without edges are moved into the isolated array, and every
					// polygon flagged invalid is removed.
					if (modelHasWrongPolyStructure)
					{
						if (LanlaNor.AbstractGraphicWindow.DebugingStatic)
							System.Windows.Forms.MessageBox.Show("Invalid poly found in characterholder initialinzing");

						//If there are any isoletad vertex found, make it as normal vertex to enable to access in any mode. This case should not be happended
						foreach (LanlaNor.BaseVertex v in component.ar_Vertexs)
						{
							component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryVertexIndex = -1;
						}
						{
							ArrayList isos = new ArrayList();
							foreach (LanlaNor.BaseVertex v in component.ar_Vertexs)
							{
								if (LanlaNor.BaseVertex.NumVertexEdges(v) == 0)
								{
									isos.Add(v);
								}
							}
							component.ExpandISOVertexArray(isos.Count);
							foreach (LanlaNor.BaseVertex v in isos)
							{
								component.AddISOVertexIntoArrayFromVertexArray(v);
								Vertex.MakeAsIsolated((Vertex) v);
							}
							component.TidyUpISOVertexArray();
							//If any wrong vertex connected polygon found, make it as normal vertex to enable to access in any mode. This case should not be happended
							{
								ArrayList polysToRemove = new ArrayList();
								for (int pf = 0; pf < component.totalNumPolys; pf ++)
								{
									if (!(bool) polyValidations[pf])
									{
										polysToRemove.Add(component.ar_Polys[pf]);
									}
								}
								component.RemovePolysFromArray(polysToRemove);
								component.TidyUpSubobjectArrays();
							}
						}
					}
					// Stored edges are located by their vertex pair; pairs with an index out of
					// range are skipped. A matching edge is reoriented so vertA is the file's A
					// vertex: if the file says A=3, B=7 and the edge holds 7→3, it becomes 3→7.
					// Its crease values are then copied.
					if (c.edgeInfos != null)
					{
						if (c.edgeInfos.Length > 0)
						{
							for (int e = 0; e < c.edgeInfos.Length; e ++)
							{
								int vertAIndex = c.edgeInfos[e].vertexAIndex;
								int vertBIndex = c.edgeInfos[e].vertexBIndex;
								if (vertAIndex > -1 && vertAIndex < component.totalNumVertexs && vertBIndex > -1 && vertBIndex < component.totalNumVertexs)
								{
									LanlaNor.BaseVertex v1 = component.ar_Vertexs[vertAIndex];
									LanlaNor.BaseVertex v2 = component.ar_Vertexs[vertBIndex];
									LanlaNor.BaseEdge[] vedges = LanlaNor.BaseVertex.GetEdgeArray(v1);
									foreach (Edge ed in vedges)
									{
										LanlaNor.BaseVertex edVertA = LanlaNor.BaseEdge.GetVertA(ed);
										LanlaNor.BaseVertex edVertB = LanlaNor.BaseEdge.GetVertB(ed);
										if (edVertA == v2 || edVertB == v2)
										{
											if (edVertA == v2)
											{
												LanlaNor.BaseVertex vv = edVertA;
												component.ar_EdgeGeometryInfos[ed.edgeIndexInArray].vertA = edVertB.vertexIndexInArray;
												component.ar_EdgeGeometryInfos[ed.edgeIndexInArray].vertB = vv.vertexIndexInArray;
											}
											component.ar_EdgeSubdCreaseValues[ed.edgeIndexInArray].creaseWeight= c.edgeInfos[e].creaseWeight;
											component.ar_EdgeSubdCreaseValues[ed.edgeIndexInArray].creaseGroup = c.edgeInfos[e].creaseGroup;
											component.ar_EdgeSubdCreaseValues[ed.edgeIndexInArray].autCreaseWeightSet = false;
											// Bias data is read by the same index e, so it is
											// expected to parallel edgeInfos whenever it is
											// present.
											if (c.edgeCreaseInfos != null)
											{
												component.ar_EdgeSubdCreaseValues[ed.edgeIndexInArray].creaseBias =  c.edgeCreaseInfos[e].creaseBias;
												component.ar_EdgeSubdCreaseValues[ed.edgeIndexInArray].creaseBiasWeightA =  c.edgeCreaseInfos[e].creaseBiasWeightA;
												component.ar_EdgeSubdCreaseValues[ed.edgeIndexInArray].creaseBiasWeightB = c.edgeCreaseInfos[e].creaseBiasWeightB;
											}
										}
									}
								}
							}
						}
					}
					//Edge groups
					if (c.edgeGroupInfos != null)
					{
						if (c.edgeGroupInfos.Length > 0)
						{
							for (int e = 0; e < c.edgeGroupInfos.Length; e ++)
							{
								if (c.edgeGroupInfos[e].edgeGroupIndices != null)
								{
									if (c.edgeGroupInfos[e].edgeGroupIndices.Length > 0 && edgeGroups != null)
									{
										int vertAIndex = c.edgeGroupInfos[e].vertexAIndex;
										int vertBIndex = c.edgeGroupInfos[e].vertexBIndex;
										if (vertAIndex > -1 && vertAIndex < component.totalNumVertexs && vertBIndex > -1 && vertBIndex < component.totalNumVertexs)
										{
											LanlaNor.BaseVertex v1 = component.ar_Vertexs[vertAIndex];
											LanlaNor.BaseVertex v2 = component.ar_Vertexs[vertBIndex];
											LanlaNor.BaseEdge[] vedges = LanlaNor.BaseVertex.GetEdgeArray(v1);
											foreach (Edge ed in vedges)
											{
												if (LanlaNor.BaseEdge.GetVertA(ed) == v2 || LanlaNor.BaseEdge.GetVertB(ed) == v2)
												{
													LanlaNor.GeneralGroupHolder egh = new LanlaNor.GeneralGroupHolder();
													foreach (int gi in c.edgeGroupInfos[e].edgeGroupIndices)
													{
														egh.groups.Add(edgeGroups[gi]);
													}
													ed.edgeGroupHolder = egh;
												}
											}
										}
									}
								}
							}
						}
					}
					component.UpdateVertexPolygonHiddenState();
					// With a stored subdivision level, the original records that level and is
					// replaced by its subdivided copy. The copy is what gets added to the holder
					// and receives the normals.
					if (subdivisionLevelForOriginalComponet > 0)
					{
						Component sdComponent;
						Component.SubDivideComponent(component, subdivisionLevelForOriginalComponet, out sdComponent);
						component.stateSubdivisionLevel = subdivisionLevelForOriginalComponet;
						component = sdComponent;
					}
					this.components.Add(component);
					// Without stored normals, the normals-modified state is cleared and
					// custom-normal info is resynchronised before the mesh is built.
					if (normals == null || normals.Count == 0)
					{
						component.normalsModified = false;
						LanlaNor.BaseComponent.SynclonizeCustomNormalInfo(component);
					}
					component.UpdateMesh();
					component.baseMeshComponent.ApplyNormals(normals);
					// Files without per-vertex customization flags mark every vertex as customized
					// whenever normals were modified.
					if (! c.individualVertexNormalCustomizedInfoFound)
					{
						//following for comatibilty from old characters
						if (component.normalsModified)
						{
							foreach (LanlaNor.BaseVertex v in component.ar_Vertexs)
							{
								v.normalCustomized = true;
							}
						}
					}
					else
					{
						// With per-vertex flags present, modified normals are kept only if at
						// least one vertex is flagged. Otherwise the modified state is cleared and
						// resynchronised.
						if (component.normalsModified)
						{
							bool normalCustomized = false;
							foreach (LanlaNor.BaseVertex v in component.ar_Vertexs)
							{
								if (v.normalCustomized)
								{
									normalCustomized = true;
									break;
								}
							}
							if (! normalCustomized)
							{
								component.normalsModified = false;
								LanlaNor.BaseComponent.SynclonizeCustomNormalInfo(component);
							}
						}
					}
				}
			}
			// Runs after every component has been added to the holder.
			ComputeProfileData();
			LanlaNor.Character.SetupHelpingFrameInfos(character);
		}
	}
}
