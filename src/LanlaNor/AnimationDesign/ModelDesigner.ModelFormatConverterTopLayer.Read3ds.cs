/*
 * Reads a 3DS file as nested chunks into an Object_3ds holding materials, meshes and keyframe
 * frames, then converts that object into a BaseCharacterHolder. ReadMainChunk goes down into the
 * editor and keyframer chunks. Each reader loops over its child chunks, handles the ids it knows,
 * then seeks to the end of each child and stops at the parent's end or the stream end. The
 * keyframer pass builds a FrameDerived tree under a temporary root from each frame's level.
 * Conversion then walks that tree, matching frames to meshes by name and removing each matched
 * mesh, so only unmatched meshes are left to hang under the root. Reading must finish first,
 * because conversion takes meshes, materials and frames out of the filled Object_3ds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		public partial class ModelFormatConverterTopLayer
		{
			/// <summary>
			/// Throws when no mesh was read, so an empty file never yields a character. If the
			/// keyframer produced no tree, a "Bone_Root" frame is made with one child frame per
			/// mesh. Otherwise the keyframer tree becomes the root and leftover meshes become extra
			/// children. When applyAnimation is set, frames are posed from their first keys. Every
			/// frame's original data is restored at the end.
			/// </summary>
			BaseCharacterHolder Convert3dsObjectToCharacterHolder(Object_3ds object_3ds, string characterName, bool applyAnimation)
			{
				if (object_3ds.meshes == null || object_3ds.meshes.Count == 0)
				{
					throw new Exception();
				}

				// Runs before the loops below copy mesh points into components, so they see the
				// transformed vertices.
				object_3ds.TransformVerticesToLocal();

				foreach (Mesh_3ds mesh_3ds in object_3ds.meshes)
				{
					// Flips V as 1 - v, so 0.25 becomes 0.75. ReadMappingChunk allocates U and V
					// arrays with the same count, so U's length bounds V safely.
					if (mesh_3ds.mappingUs != null) {
						for (int i = 0; i < mesh_3ds.mappingUs.Length; i++)
						{
							mesh_3ds.mappingVs[i] = 1 - mesh_3ds.mappingVs[i];
						}
					}
				}

				Character character = new StandardCharacter(
					-1, -1, null, false, characterName, null, null, Guid.NewGuid().ToString(), false, null, null, graphicWindow, false, false);

				BaseCharacterHolder characterHolder = new BaseCharacterHolder();
				characterHolder.CharacterObject = character;

				// Materials are registered with the holder before any component is built, so
				// polygons tagged below refer to materials the holder already has.
				foreach (SkinMaterial skinMaterial in object_3ds.skinMaterials)
				{
					characterHolder.AddMaterial(skinMaterial);
				}

				character.genericName = null;
				character.isInModeling = true;
				character.boneVisible = true;

				// rootFrame stays null when the keyframer chunk is missing or attached no frame.
				if (object_3ds.rootFrame == null)
				{
					character.frameRoot = new FrameDerived();
					character.frameRoot.TransformationMatrix = Matrix.Identity;
					character.frameRoot.TransformMatrixPrev = Matrix.Identity;
					character.frameRoot.Name = "Bone_Root";
					character.frameRoot.character = character;

					foreach (Mesh_3ds mesh_3ds in object_3ds.meshes)
					{
						FrameDerived frameStandard = null;
						frameStandard = new FrameDerived();
						frameStandard.character = character;
						FrameDerived.AppendChild(character.frameRoot, frameStandard);
						BuildComponentFrom3dsMesh(object_3ds, characterHolder, frameStandard, mesh_3ds);
					}
				}
				else
				{
					character.frameRoot = object_3ds.rootFrame;
					character.frameRoot.Name = "Bone_Root"; 
					// This walk removes each mesh whose name matches a frame, so the loop below
					// sees only meshes that no frame claimed.
					BuildComponentFrom3dsMesh(characterHolder, object_3ds, character.frameRoot);

					// Extra Obj
					foreach (Mesh_3ds mesh_3ds in object_3ds.meshes)
					{
						FrameDerived frameStandard = null;
						frameStandard = new FrameDerived();
						frameStandard.character = character;
						FrameDerived.AppendChild(character.frameRoot, frameStandard);
						BuildComponentFrom3dsMesh(object_3ds, characterHolder, frameStandard, mesh_3ds);
					}
				}
			
				// Each of position, rotation and scale comes from its track's first key. It falls
				// back to the frame's original value when that track is null or empty.
				if (applyAnimation)
				{
					foreach (Frame_3ds frame_3ds in object_3ds.frames) {
						Vector3 Q = frame_3ds.originalPos;
						if (frame_3ds.vPositions != null && frame_3ds.vPositions.Length > 0)
						{
							Q = frame_3ds.vPositions[0];
						}

						Matrix GLOBMAT = frame_3ds.originalRotationMatrix;
						if (frame_3ds.rotationMatrices != null && frame_3ds.rotationMatrices.Length > 0) {
							GLOBMAT = frame_3ds.rotationMatrices[0];
						}

						Vector3 S = frame_3ds.originalScale;
						if (frame_3ds.vScales != null && frame_3ds.vScales.Length > 0) {
							S = frame_3ds.vScales[0];
						}

						frame_3ds.SetMatrix(Q, GLOBMAT, S);
					}
				}

				// Runs whether or not applyAnimation was set.
				foreach (Frame_3ds tHeFrame in object_3ds.frames) {
					tHeFrame.RetrieveOriginalData();
				}

				return characterHolder;
			}

			/// <summary>
			/// Walks the whole tree depth-first, first child before sibling, so recursion depth
			/// grows with both nesting and sibling count. Each frame is reset to identity first, so
			/// frames without a matching mesh keep identity matrices. The root itself never takes a
			/// mesh.
			/// </summary>
			void BuildComponentFrom3dsMesh(
				BaseCharacterHolder characterHolder, Object_3ds object_3ds, FrameDerived frame)
			{
				frame.TransformationMatrix = Matrix.Identity;
				frame.TransformMatrixPrev = Matrix.Identity;
				frame.character = characterHolder.CharacterObject;

				if (frame != object_3ds.rootFrame)
				{
					Mesh_3ds m_mesh_3ds = null;
					// The first mesh with a matching name wins. Later meshes with the same name
					// stay in the list and are attached as extra children by the caller.
					foreach (Mesh_3ds m in object_3ds.meshes)
					{
						if (m.name == frame.Name)
						{
							m_mesh_3ds = m;
							break;
						}
					}

					if (m_mesh_3ds != null)
					{
						// Removing the mesh stops it being built a second time by the caller's
						// leftover-mesh loop.
						object_3ds.meshes.Remove(m_mesh_3ds);
						BuildComponentFrom3dsMesh(object_3ds, characterHolder, frame, m_mesh_3ds);
						// The geometry arrays are released once the component has been built from
						// them.
						m_mesh_3ds.mappingUs = null;
						m_mesh_3ds.mappingVs = null;
						m_mesh_3ds.points = null;
						m_mesh_3ds.faceIndices = null;
						m_mesh_3ds.faceSmooths = null;
					}
				}				

				if (frame.FirstChild != null)
				{
					BuildComponentFrom3dsMesh(characterHolder, object_3ds, (FrameDerived)frame.FirstChild);
				}
				if (frame.Sibling != null) {
					BuildComponentFrom3dsMesh(characterHolder, object_3ds, (FrameDerived)frame.Sibling);
				}
			}

			/// <summary>
			/// Gives the frame the mesh's matrix, then builds and registers a component only when
			/// there are more than two points and more than two face indices. Smaller meshes leave
			/// the frame with no MeshContainer and with its name unchanged.
			/// </summary>
			void BuildComponentFrom3dsMesh(
				Object_3ds object_3ds, BaseCharacterHolder characterHolder, FrameDerived frame, Mesh_3ds mesh_3ds)
			{
				frame.TransformationMatrix = mesh_3ds.matrix;
				frame.isRightHanded = My3DUtil.IsMatrixLeftHanded(mesh_3ds.matrix);

				if (frame.parentFrame != null)
				{
					// Expresses the frame relative to its parent as world times inverse parent
					// world. For example, with an identity parent it equals TransformationMatrix.
					frame.TransformMatrixPrev = frame.TransformationMatrix * Matrix.Invert(frame.parentFrame.TransformationMatrix);
				}
				else
				{
					frame.TransformMatrixPrev = frame.TransformationMatrix;
				}

				if (mesh_3ds.points != null && mesh_3ds.points.Length > 2 && mesh_3ds.faceIndices != null && mesh_3ds.faceIndices.Length > 2)
				{
					frame.MeshContainer = BaseCharacterHolder.CreateNewMeshContainer(true, graphicWindow);
					BaseComponent component = new BaseComponent();

					if (mesh_3ds.points != null && mesh_3ds.points.Length > 2)
					{
						//Load Explicit Component Data
						int[] NEWFACEINDEX;
						// NEWFACEINDEX maps each file face index to a polygon index in the
						// component. Entries below zero or at or past totalNumPolys have no
						// polygon and are skipped in the loops below.
						BaseComponent.ConstructComponentGeometryContent(
							component, mesh_3ds.points, null, mesh_3ds.mappingUs, mesh_3ds.mappingVs, mesh_3ds.faceIndices, out NEWFACEINDEX);

						// For each face bundle, the first material with the same name is used and
						// the search stops there, so a later material with a duplicate name is
						// never applied.
						if (object_3ds.skinMaterials != null && object_3ds.skinMaterials.Count > 0 && component.totalNumPolys > 0)
						{
							foreach (MaterialFaceBundle_3ds materialFaceBundle_3ds in mesh_3ds.materialFaceBundles)
							{
								foreach (SkinMaterial skinMaterial in object_3ds.skinMaterials)
								{
									if (skinMaterial.name == materialFaceBundle_3ds.materialName)
									{
										foreach (ushort faceIndex in materialFaceBundle_3ds.faceIndcies)
										{
											if (faceIndex < NEWFACEINDEX.Length && NEWFACEINDEX[faceIndex] > -1 && NEWFACEINDEX[faceIndex] < component.totalNumPolys)
											{
												component.ar_Polys[NEWFACEINDEX[faceIndex]].skinMaterial = skinMaterial;
											}
										}
										break;
									}
								}
							}
						}

						// Smoothing flags are copied through the same face mapping, before the
						// per-vertex pass below reads them.
						if (mesh_3ds.faceSmooths != null)
						{
							for (int i = 0; i < mesh_3ds.faceIndices.Length; i++)
							{
								if (i < NEWFACEINDEX.Length && NEWFACEINDEX[i] > -1 && NEWFACEINDEX[i] < component.totalNumPolys)
								{
									component.ar_Polys[NEWFACEINDEX[i]].smoothFlags = mesh_3ds.faceSmooths[i];
								}
							}
						}

						foreach (BaseVertex variable in component.ar_Vertexs)
						{
							ArrayList resultPolyArrayList = BaseVertex.GetAllPolysFromEdges(variable);
							BaseVertex.AssignSmoothGroupNew(variable, resultPolyArrayList);
						}

						// A component over either limit has its subobject arrays cleared but is
						// still added to the holder below.
						if (component.totalNumVertexs > BaseComponent.maxNumberVertices || component.totalNumPolys > BaseComponent.maxNumberFaces)
						{
							component.ClearSubobjectArrays();
						}

						// Vertices are copied into an ArrayList because WeldVertices takes one.
						ArrayList sourceList = new ArrayList();
						foreach (var i in component.ar_Vertexs)
						{
							sourceList.Add(i);
						}
						ModelUtil.WeldVertices(sourceList, 0, false, false, false, null);						
					}

					// The frame is renamed to the mesh name, which is what later name matching in
					// the tree walk compares against.
					characterHolder.components.Add(component);
					component.characterHolder = characterHolder;
					component.frame = frame;
					component.Name = mesh_3ds.name;
					frame.Name = mesh_3ds.name;
				}
			}

			/// <summary>
			/// The top chunk must have the expected id and a size equal to the whole stream length.
			/// Anything else throws before any child is read.
			/// </summary>
			void ReadMainChunk(ChunkInfo_3ds chunkInfo, FileStream st, Object_3ds object_3ds) {
				if (chunkInfo.id == 0x4D4D && chunkInfo.size == st.Length)
				{
					while (true)
					{
						ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
						switch (ltChunkInfo2.id)
						{
							case (short)ChunkType.KEYFRAMER:
								ReadKeyFrameChunk(ltChunkInfo2, st, object_3ds);
								break;
							case (short)ChunkType.EDIT3DS:
								ReadEditChunk(ltChunkInfo2, st, object_3ds);
								break;
						}
						// The next sibling starts at this child's offset plus its size. For
						// example, a child at 6 with size 200 puts the next one at 206. The loop
						// ends once that reaches the parent's end or passes the stream end.
						// Unknown ids are skipped by this seek alone.
						long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
						if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
						{
							break;
						}
						st.Position = offset;
					}
				}
				else
				{
					throw new Exception();
				}
			}

			/// <summary>
			/// Only material and object children are read; every other editor chunk is skipped by
			/// the seek.
			/// </summary>
			void ReadEditChunk(ChunkInfo_3ds chunkInfo, FileStream st, Object_3ds object_3ds) {
				while (true)
				{
					ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
					switch (ltChunkInfo2.id)
					{
						case (short)ChunkType.EDIT_MATERIAL:
							ReadMaterialChunk(ltChunkInfo2, st, object_3ds);
							break;
						case (short)ChunkType.EDIT_OBJECT:
							ReadEditObjectChunk(ltChunkInfo2, st, object_3ds);
							break;
					}
					long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
					if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
					{
						break;
					}
					st.Position = offset;
				}
			}

			/// <summary>
			/// The material is added to the list before parsing, so it stays there even if a later
			/// read throws. Colours fill a Direct3D Material directly. The percentages are kept
			/// aside and converted into alpha, power and specular after the loop.
			/// </summary>
			void ReadMaterialChunk(ChunkInfo_3ds chunkInfo, FileStream st, Object_3ds object_3ds)
			{
				SkinMaterial newMaterial = new SkinMaterial();
				object_3ds.skinMaterials.Add(newMaterial);
				Material material = new Material(); 
				float Opacity = 0;
				float Specular = 0;
				float Power = 0;

				while (true)
				{
					ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
					switch (ltChunkInfo2.id)
					{
						case (short)ChunkType.MATNAME:
							newMaterial.name = ReadString_3ds(st).Trim();

							// A name that runs past its own chunk throws rather than reading into
							// the next chunk.
							if (st.Position > ltChunkInfo2.offset + ltChunkInfo2.size)
							{
								throw new Exception();
							}
							break;
						case (short)ChunkType.AMBIENTCOLOR:
							material.Ambient = ReadColorChunk(ltChunkInfo2, st);
							break;
						case (short)ChunkType.DIFFUSECOLOR:
							material.Diffuse = ReadColorChunk(ltChunkInfo2, st);
							break;
						case (short)ChunkType.SPECULARCOLOR:
							material.Specular = ReadColorChunk(ltChunkInfo2, st);
							break;
						case (short)ChunkType.REFLECTION_PERECENTAGE:
							Specular = ReadPercentChunk(ltChunkInfo2, st);
							break;
						case (short)ChunkType.REFLECTION_SHINYNESS:
							Power = ReadPercentChunk(ltChunkInfo2, st);
							// Clamped to the 0 to 1 range.
							Power = Math.Max(0, Power);
							Power = Math.Min(1, Power);
							break;
						case (short)ChunkType.TRANSPARENCY:
							Opacity = ReadPercentChunk(ltChunkInfo2, st);
							Opacity = Math.Max(0, Opacity);
							Opacity = Math.Min(1, Opacity);
							break;
						case (short)ChunkType.TEXTURE:
							newMaterial.fileNameOnMachine = ReadTextureChunk(ltChunkInfo2, st);
							break;
					}
					long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
					if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
					{
						break;
					}
					st.Position = offset;
				}

				// Alpha is (1 - opacity) * 255 rounded. Opacity 0.3 gives 178.5 + 0.5, so 179.
				// Opacity 0.001 rounds to 255, which leaves alphaState unset. Opacity 0 leaves the
				// diffuse alpha untouched.
				if (Opacity > 0)
				{
					int alpha = (int)((1-Opacity) * 255 + 0.5f);
					alpha = Math.Max(0, alpha);
					alpha = Math.Min(255, alpha);
					material.Diffuse = Color.FromArgb(alpha, material.Diffuse.ToColor());

					if (alpha < 255)
					{
						newMaterial.alphaState = true;
					}
				}

				// NaN survives the Math.Max/Math.Min clamp above, so it is caught here.
				if (float.IsInfinity(Power) || float.IsNaN(Power))
				{
					Power = 0;
				} 
				float maxVal = 1000;
				// Shininess is raised to the fourth power and scaled by 1000, capped at 1000. For
				// example, 0.5 gives 0.0625 * 1000 = 62.5.
				material.Power = Math.Min(maxVal, maxVal * (float)Math.Pow(Power, 4));
				Color sourceSpecular = My3DUtil.GetTuningPointColor(material.Specular.ToColor());
				material.Specular = My3DUtil.GetLinearColorByBrightness(sourceSpecular, Specular / 9.99f);
				newMaterial.material = material;

				// A texture is loaded only when its path, relative to the model's folder, resolves
				// inside that folder and the file exists. If Fetch returns false,
				// fileNameOnMachine keeps the name read from the chunk.
				if (newMaterial.fileNameOnMachine != null && newMaterial.fileNameOnMachine != string.Empty)
				{
					String modelFolder = AnimationStorer.GetFilePathFromFileFullName(object_3ds.filename);
					String filenameWithPath = modelFolder + newMaterial.fileNameOnMachine;

					FileInfo fileInfo = new FileInfo(filenameWithPath);
					if (IsPathInsideFolder(modelFolder, filenameWithPath) && fileInfo.Exists)
					{
						byte[] imageData;
						Bitmap resultBitmap;
						bool containsAlpha;
						bool transparent;
						float colorStandardDevition;

						if (ImageFileFetcher.Fetch(
							filenameWithPath, graphicWindow.device, 64, 64, Color.Gray, true, out imageData, out resultBitmap, out containsAlpha, out transparent, out colorStandardDevition))
						{
							if (resultBitmap != null)
							{
								// Only the byte data is kept, so the bitmap is disposed at once.
								resultBitmap.Dispose();
								resultBitmap = null;
							}

							if (imageData != null)
							{
								// The name from the file is kept as fileNameOnObject. The fetched
								// bytes go to a temporary file whose name replaces
								// fileNameOnMachine. The name is then made unique against the
								// fileNameOnObject values of the other materials.
								newMaterial.fileNameOnObject = newMaterial.fileNameOnMachine;
								newMaterial.alphaState = newMaterial.alphaState || containsAlpha;
								newMaterial.fileNameOnMachine = AnimationStorer.WriteTemperaryTextureFile(imageData);

								ArrayList usedNameArrayList = new ArrayList();
								foreach (SkinMaterial tempSkin in object_3ds.skinMaterials)
								{
									if (tempSkin != newMaterial)
									{
										usedNameArrayList.Add(tempSkin.fileNameOnObject);
									}
									newMaterial.fileNameOnObject = AnimationStorer.GetUniqueFileName(newMaterial.fileNameOnObject, usedNameArrayList, null);
								}
							}
							else
							{
								// Fetch succeeded but returned no data, so the material is left
								// without a texture file.
								newMaterial.fileNameOnMachine = null;
							}
						}
					}
				} 
			}

			/// <summary>
			/// Both paths are normalised with GetFullPath, and an empty folder means the current
			/// directory. A separator is appended to the folder so that "models" does not match
			/// "models2/a.png". The prefix test ignores case.
			/// </summary>
			private static bool IsPathInsideFolder(string folder, string path)
			{
				string fullFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
				if (!fullFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) && !fullFolder.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
				{
					fullFolder += Path.DirectorySeparatorChar;
				}
				string fullPath = Path.GetFullPath(path);
				return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
			}

			/// <summary>
			/// Only the file name subchunk is used; parameter, offset and scale subchunks are
			/// recognised but not read. Returns null when no file name subchunk appears.
			/// </summary>
			string ReadTextureChunk(ChunkInfo_3ds chunkInfo, FileStream st)
			{
				string result = null;
				while (true)
				{
					ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
					switch (ltChunkInfo2.id)
					{
						case (short)ChunkType.MAPPINGFILENAME:
							result = ReadString_3ds(st).Trim();
							if (st.Position > ltChunkInfo2.offset + ltChunkInfo2.size)
							{
								throw new Exception(); 
							}
							break;
						case (short)ChunkType.MAPPINGPARAM:
							break;
						case (short)ChunkType.MAPPINGOFFSET:
							break;
						case (short)ChunkType.MAPPINGSCALE:
							break;
					}
					long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
					if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
					{
						break;
					}
					st.Position = offset;
				}

				return result;
			}

			/// <summary>
			/// The object's name string comes first and its subchunks follow; only triangle meshes
			/// are read. A name overrun throws to the caller. Any exception inside the try is
			/// swallowed and the mesh is not added, so a bad object is dropped. The editor loop
			/// then seeks past it to the next chunk.
			/// </summary>
			void ReadEditObjectChunk(ChunkInfo_3ds chunkInfo, FileStream st, Object_3ds object_3ds)
			{
				Mesh_3ds mesh_3ds = new Mesh_3ds();
				mesh_3ds.name = ReadString_3ds(st).Trim();

				if (st.Position > chunkInfo.offset + chunkInfo.size)
				{
					throw new Exception();
				}

				try {
					while (true)
					{
						ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
						switch (ltChunkInfo2.id)
						{
							case (short)ChunkType.EDIT_TRIMESH:
								ReadMeshChunk(ltChunkInfo2, st, mesh_3ds);
								break;
						}
						long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
						if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
						{
							break;
						}
						st.Position = offset;
					}
					object_3ds.meshes.Add(mesh_3ds);
				}
				catch { }
			}

			/// <summary>
			/// Points and mapping are gathered in locals and stored only after the loop finishes.
			/// The matrix and faces are written to the mesh directly as their chunks are read.
			/// </summary>
			void ReadMeshChunk(ChunkInfo_3ds chunkInfo, FileStream st, Mesh_3ds mesh_3ds)
			{
				Vector3[] points = null;
				float[] mappingUs = null;
				float[] mappingVs = null;

				while (true)
				{
					ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
					switch (ltChunkInfo2.id)
					{
						case (short)ChunkType.POINT_ARRAY:
							ReadVertexChunk(ltChunkInfo2, st, ref points);
							break;
						case (short)ChunkType.CHUNK3DS_TEXTUREVERTICES:
							ReadMappingChunk(ltChunkInfo2, st, ref mappingUs, ref mappingVs);
							break;
						case (short)ChunkType.POINT_MATRIX:
							mesh_3ds.matrix = ReadMatrixChunk(st);
							break;
						case (short)ChunkType.FACE_ARRAY:
							ReadFacelChunk(ltChunkInfo2, st, mesh_3ds);
							break;
					}
					long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
					if (offset >= chunkInfo.offset + chunkInfo.size  || offset > st.Length)
					{
						break;
					}
					st.Position = offset;
				}

				mesh_3ds.points = points;
				mesh_3ds.mappingUs = mappingUs;
				mesh_3ds.mappingVs = mappingVs;
			}

			/// <summary>
			/// The count is an unsigned 16-bit value, so at most 65535, and is also checked against
			/// maxNumberVertices. Any non-finite coordinate throws, which drops the whole object. A
			/// count of zero leaves points as it was.
			/// </summary>
			void ReadVertexChunk(ChunkInfo_3ds vertexChunkInfo, FileStream st, ref Vector3[] points)
			{
				int numVertex = ReadUShort(st);
				if (numVertex > BaseComponent.maxNumberVertices)
				{
					throw new Exception();
				}

				if (numVertex > 0)
				{
					points = new Vector3[numVertex];
					for (int i = 0; i < numVertex; i++)
					{
						Vector3 vTemp = new Vector3(ReadFloat(st), ReadFloat(st), ReadFloat(st));
						points[i] = vTemp;

						if (float.IsInfinity(vTemp.X) || float.IsNaN(vTemp.X) ||
							float.IsInfinity(vTemp.Y) || float.IsNaN(vTemp.Y) ||
							float.IsInfinity(vTemp.Z) || float.IsNaN(vTemp.Z))
						{
							throw new Exception();
						}
					}
				}

				if (st.Position > vertexChunkInfo.offset + vertexChunkInfo.size)
				{
					throw new Exception();
				}
			}

			/// <summary>
			/// Unlike vertex reading, non-finite U or V values are replaced by 0 instead of
			/// throwing, and the count is not limited.
			/// </summary>
			void ReadMappingChunk(ChunkInfo_3ds mappinChunkInfo, FileStream st, ref float[] mappingUs, ref float[] mappingVs)
			{
				int numVertex = ReadUShort(st);
				
				if (numVertex > 0)
				{
					mappingUs = new float[numVertex];
					mappingVs = new float[numVertex];
					for (int i = 0; i < numVertex; i++)
					{
						mappingUs[i] = ReadFloat(st);
						if (float.IsNaN(mappingUs[i]) || float.IsInfinity(mappingUs[i]))
						{
							mappingUs[i] = 0;
						}
						mappingVs[i] = ReadFloat(st);
						if (float.IsNaN(mappingVs[i]) || float.IsInfinity(mappingVs[i]))
						{
							mappingVs[i] = 0;
						}
					}
				}

				if (st.Position > mappinChunkInfo.offset + mappinChunkInfo.size)
				{
					throw new Exception();
				}
			}

			/// <summary>
			/// Each face is four unsigned 16-bit values: three vertex indices go into faceIndices,
			/// whose length is three times the face count, and the fourth is read and dropped. The
			/// subchunk loop starts right after the face data, inside the same chunk.
			/// </summary>
			void ReadFacelChunk(ChunkInfo_3ds chunkInfo, FileStream st, Mesh_3ds mesh_3ds)
			{
				int numFaces = ReadUShort(st);
				if (numFaces > BaseComponent.maxNumberFaces)
				{
					throw new Exception();
				}
				
				if (numFaces > 0)
				{
					mesh_3ds.faceIndices = new int[numFaces * 3];
					for (int i = 0; i < numFaces; i++)
					{
						int temp0 = ReadUShort(st);
						int temp1 = ReadUShort(st);
						int temp2 = ReadUShort(st);
						int temp3 = ReadUShort(st);
						mesh_3ds.faceIndices[3 * i + 0] = temp0;
						mesh_3ds.faceIndices[3 * i + 1] = temp1;
						mesh_3ds.faceIndices[3 * i + 2] = temp2;
					}
				}

				while (true)
				{
					ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
					switch (ltChunkInfo2.id)
					{
						case (short)ChunkType.FACE_MATERIAL:
							MaterialFaceBundle_3ds materialFaceBundle_3ds = new MaterialFaceBundle_3ds();
							// A material bundle is a name, then a count, then that many face
							// indices.
							materialFaceBundle_3ds.materialName = ReadString_3ds(st);

							if (st.Position > ltChunkInfo2.offset + ltChunkInfo2.size)
							{
								throw new Exception();
							}

							int faceCount = ReadUShort(st);
							materialFaceBundle_3ds.faceIndcies = new ushort[faceCount];
							for (int i = 0; i < faceCount; i++)
							{
								materialFaceBundle_3ds.faceIndcies[i] = ReadUShort(st);
							}

							mesh_3ds.materialFaceBundles.Add(materialFaceBundle_3ds);
							break;
						// One int of smoothing flags per face. With zero faces the array is empty.
						case (short)ChunkType.FACE_SMOOTH:
							mesh_3ds.faceSmooths = new int[numFaces];
							for (int i = 0; i < numFaces; i++)
							{
								mesh_3ds.faceSmooths[i] = ReadInt(st);
							}
							break;
					}
					long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
					if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
					{
						break;
					}
					st.Position = offset;
				}
			}

			/// <summary>
			/// Builds a parent tree from FRAMES chunks in file order using each frame's level. A
			/// negative level, or the first frame, goes under tempRoot. A level deeper than the
			/// previous frame's goes under that frame. Otherwise the parents of the previous frame
			/// are climbed until one has a smaller level, or tempRoot's level is passed. For
			/// example, levels 0, 1, 2, 1 put the fourth frame under the first. numWritten starts
			/// at 1, so rootFrame is set only if at least one frame was attached.
			/// </summary>
			void ReadKeyFrameChunk(ChunkInfo_3ds chunkInfo, FileStream st, Object_3ds object_3ds)
			{
				FrameDerived tempRoot = new FrameDerived();
				tempRoot.isRightHanded = true;

				FrameDerived lastFrameRead = null;

				int numWritten = 1;
				while (true)
				{
					ChunkInfo_3ds ltChunkInfo2 = ReadChunkInfo(st);
					switch (ltChunkInfo2.id)
					{
						case (short)ChunkType.FRAMES:
							Frame_3ds ltFrame = ReadKeyFrameDesChunk(ltChunkInfo2, st);
							object_3ds.frames.Add(ltFrame);
							FrameDerived ltFrameObject = ltFrame.frame;

							if (ltFrameObject != null)
							{
								if (ltFrameObject.frameLevel < 0)
								{
									FrameDerived.AppendChild(tempRoot, ltFrameObject);
									ltFrameObject.parentFrame = tempRoot;
									numWritten++;
								}
								else
								{
									if (lastFrameRead == null)
									{
										FrameDerived.AppendChild(tempRoot, ltFrameObject);
										ltFrameObject.parentFrame = tempRoot;
										numWritten++;
									}
									else if (ltFrameObject.frameLevel > lastFrameRead.frameLevel)
									{
										FrameDerived.AppendChild(lastFrameRead, ltFrameObject);
										ltFrameObject.parentFrame = lastFrameRead;
										numWritten++;
									}
									else
									{
										// Climbs from the previous frame toward the root. Reaching
										// a frame whose parent is null puts the new frame under
										// tempRoot.
										FrameDerived frameTop = lastFrameRead;
										while (true)
										{
											FrameDerived frameTopParent = frameTop.parentFrame;

											if (frameTopParent == null)
											{
												FrameDerived.AppendChild(tempRoot, ltFrameObject);
												ltFrameObject.parentFrame = tempRoot;
												numWritten++;
												break;
											}

											bool qualified_frameTopParent = ltFrameObject.frameLevel > frameTopParent.frameLevel;

											if (qualified_frameTopParent)
											{
												FrameDerived.AppendChild(frameTopParent, ltFrameObject);
												ltFrameObject.parentFrame = frameTopParent;
												numWritten++;
												break;
											}

											frameTop = frameTopParent;
										}
									}
								}
								lastFrameRead = ltFrameObject;
							}
							break;
						// These keyframer chunks are recognised but skipped; only FRAMES builds
						// data here.
						case (short)ChunkType.FRAMEINFO:
							break;
						case (short)ChunkType.PIVOT:
							break;
						case (short)ChunkType.POS_TRACK_TAG:
							break;
						case (short)ChunkType.ROT_TRACK_TAG:
							break;
						case (short)ChunkType.SCL_TRACK_TAG:
							break;
						case (short)ChunkType.HIERARCHY_POS:
							break;
						case (short)ChunkType.CURRENT_FRAME:
							break;
						case (short)ChunkType.KEYFRAMES_START_AND_END:
							break;
						case (short)ChunkType.TARGET_TRACK_TAG:
							break;
					}
					long offset = ltChunkInfo2.offset + ltChunkInfo2.size;
					if (offset >= chunkInfo.offset + chunkInfo.size || offset > st.Length)
					{
						break;
					}
					st.Position = offset;
				}

				if (numWritten > 1)
				{
					object_3ds.rootFrame = tempRoot;
				}
			}
		}
	}
}
