using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
#if x64Build
#else
#endif

using LanlaNor;
using static LanlaNor.AnimationDesign.AnimationStorer;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner: IVertexSelector
	{
        #region Nested Types

        #region Class ModelFormatConverterTopLayer

		public partial class ModelFormatConverterTopLayer
		{

		#region Nested Types

		#region Class Object_md5

		private partial class Object_md5
		{
			#region Nested Types

			#region Class Mesh

			private partial class Mesh
			{
                #region Fields

                private Object_md5 obj_md5;

                #endregion Fields

                #region Public Fields

                public string name;
				public FrameDerived frame;
				public string shader;
				public ArrayList verts = new ArrayList();
				public ArrayList faces = new ArrayList();
				public ArrayList weights = new ArrayList();

                #endregion Public Fields

                #region Constructors

                public Mesh(Object_md5 obj_md5)
				{
					this.obj_md5 = obj_md5;
				}

                #endregion Constructors

                public void Read(StreamReader sr)
				{
					while(true)
					{
                        char[] chars = ReadLine(sr);

						if(chars == null)
						{
							break;
						}

						string[] items = GetWords(chars);

						if(items != null)
						{
							if(items[0] == "{")
							{
							}
							else
							{
								if(items[0] == "}")
								{
									return;
								}

								if(string.Compare("shader", items[0], true) == 0)
								{
									if(items.Length > 1)
									{
										shader = items[1].Trim();
									}
								}
								else if(string.Compare("vert", items[0], true) == 0)
								{
									verts.Add(new Vert(items));
								}
								else if(string.Compare("tri", items[0], true) == 0)
								{
									faces.Add(new Face(items));
								}
								else if(string.Compare("weight", items[0], true) == 0)
								{
									weights.Add(new Weight(items));
								}
							}
						}
					}

					throw new Exception();
				}
			}

			#endregion Class Mesh


			#endregion Nested Types

			public void Export()
			{
				BaseCharacterHolder characterHolder = MD5Exporter.exportMiscInfo.characterHolder;

				StreamWriter sw = new StreamWriter(fileName);

				ArrayList ar_frame_md5 = new ArrayList();
				ArrayList ar_Verts = new ArrayList();

				try
				{

				sw.WriteLine("MD5Version 10");
				sw.WriteLine("commandline \"\"");
				sw.WriteLine(string.Empty);

				int numMeshes = 0;

				foreach(BaseComponent component in characterHolder.components)
				{
					if(component.totalNumPolys > 0)
					{
						numMeshes++;
					}
				}

				BuildMD5Frames(characterHolder.CharacterObject.frameRoot, null, ar_frame_md5);
			
				sw.WriteLine("numJoints " + ar_frame_md5.Count.ToString());
				sw.WriteLine("numMeshes " + numMeshes.ToString());
				sw.WriteLine(string.Empty);
				sw.WriteLine("joints {");

				foreach(Frame_md5 frame_md5 in ar_frame_md5)
				{
					string line =
						frame_md5.printName + " " + 
						frame_md5.strParentID + " " + 
						frame_md5.strMatrix + "        //  " + 
						((frame_md5.parentFrame != null) && (frame_md5.parentFrame.name != null) ? frame_md5.parentFrame.name : string.Empty);

					sw.WriteLine("      " + line);
				}

				sw.WriteLine("}");

				ArrayList ar_shader = new ArrayList();

				for(int i = 0; i < characterHolder.components.Count; i++)
				{
					BaseComponent component = (BaseComponent)characterHolder.components[i];

					if(component.totalNumPolys > 0)
					{
						int[] framesIndichators;
						FrameDerived[] frames = component.GetFrames();
						Matrix[] offsetMatrices = component.GetOffsetMatrices();
						bool skinned = (frames != null) && (frames.Length > 0);

						if(skinned)
						{
							framesIndichators = new int[frames.Length];

							for(int j = 0; j < frames.Length; j++)
							{
								int index = -1;

								for(int k = 0; k < ar_frame_md5.Count; k++)
								{
									if(((Frame_md5)ar_frame_md5[k]).frame == frames[j])
									{
										index = k;
										break;
									}
								}

								if(index == -1)
								{
									throw new Exception();
								}

								framesIndichators[j] = index;
							
								Matrix matrix = offsetMatrices[j];

								matrix.M31 = -matrix.M31;
								matrix.M32 = -matrix.M32;
								matrix.M33 = -matrix.M33;

								matrix.M13 = -matrix.M13;
								matrix.M23 = -matrix.M23;
								matrix.M33 = -matrix.M33;
								matrix.M43 = -matrix.M43;
								offsetMatrices[j] = matrix;
							}
						}
						else
						{
							frames = new FrameDerived[1];
							frames[0] = component.frame;

							offsetMatrices = new Matrix[1];
							offsetMatrices[0] = Matrix.Identity;

							framesIndichators = new int[1];
							int index = -1;

							for(int k = 0; k < ar_frame_md5.Count; k++)
							{
								if(((Frame_md5)ar_frame_md5[k]).frame == component.frame)
								{
									index = k;
									break;
								}
							}

							if(index == -1)
							{
								throw new Exception();
							}

							framesIndichators[0] = index;
						}

						string spaces = "      ";

						sw.WriteLine(string.Empty);
						sw.WriteLine("mesh {");

						SkinMaterial skinMaterial = component.ar_Polys[0].skinMaterial;

						if(skinMaterial.fileNameOnObject != null)
						{
							sw.WriteLine(spaces + "shader \"" + (string)MD5Exporter.exportMiscInfo.txFileName_txFilenameNew_table[skinMaterial.fileNameOnObject] + "\"");
							ar_shader.Add(skinMaterial);
						}
						else
						{
							sw.WriteLine(spaces + "shader \"\"");
						}

						sw.WriteLine(string.Empty);

						int numVerts = 0;

						foreach(BaseVertex vertex in component.ar_Vertexs)
						{
							VertexAttachingGroup[] temp = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);

							foreach(VertexAttachingGroup temp2 in temp)
							{
								numVerts += temp2.numSmoothGroups;
							}
						}

						sw.WriteLine(spaces + "numverts " + numVerts.ToString());

						numVerts = 0;

						int numWieghts = 0;

						ArrayList verts_frames = new ArrayList();
						ArrayList verts_weights = new ArrayList();
						ArrayList verts_Positions = new ArrayList();

						foreach(BaseVertex vertex in component.ar_Vertexs)
						{
							VertexAttachingGroup[] vertexGroups = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
						
							foreach(VertexAttachingGroup vertexGroup in vertexGroups)
							{
								VertexAttachingGroup vertexGroup2 = vertexGroup;

								VertexAttachingSmoothGroup[] vertexSmoothGroups = VertexAttachingGroup.GetVertexAttachingSmoothGroupArray(ref vertexGroup2);

								foreach(VertexAttachingSmoothGroup smoothGroup in vertexSmoothGroups)
								{
									int[] indices = new int[]{0};
									float[] weights = new float[]{1.0f};

									// A vertex skinned to the component's frames keeps its own bones (indices into
									// frames) and weights, as the Collada writer reads them; others follow frames[0].
									if(skinned && (vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices != null) &&
										(vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices.Length > 0))
									{
										indices = vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingFrameIndices;
										weights = vertex.component.ar_VertexSkinInfos[vertex.vertexIndexInArray].blendingWeights;
									}

									float u = vertexGroup2.u;
									float v = vertexGroup2.v;

									string line = spaces +
										"vert " + numVerts.ToString() + " ( " +
										u.ToString("f6") + " " +
										v.ToString("f6") + " ) " +
										numWieghts.ToString() + " " +
										indices.Length.ToString();

									sw.WriteLine(line);

									numVerts++;
									numWieghts += indices.Length;

									for(int k = 0; k < indices.Length; k++)
									{
										verts_frames.Add(framesIndichators[indices[k]]);
										verts_weights.Add(weights[k]);
										Matrix matrix = offsetMatrices[indices[k]];
										verts_Positions.Add(Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, matrix));
									}

									Vert vert = new Vert();

									ar_Verts.Add(vert);

									vert.vPositions = new Vector3[indices.Length];
									vert.weights = new float[indices.Length];
									vert.frames = new FrameDerived[indices.Length];

									for(int k = 0; k < indices.Length; k++)
									{
										vert.weights[k] = weights[k];
										vert.frames[k] = frames[indices[k]];
										Matrix matrix = offsetMatrices[indices[k]];
										vert.vPositions[k] = Vector3.TransformCoordinate(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX, matrix);
									}
								}
							}
						}

						sw.WriteLine(string.Empty);

						int numFaces = component.exportingMeshFaceIndices.Count / 3;

						sw.WriteLine(spaces + "numtris " + numFaces.ToString());

						for(int j = 0; j < numFaces; j++)
						{
							string line2 = spaces +
								"tri " + j.ToString() + " " +
								component.exportingMeshFaceIndices[j * 3].ToString() + " " +
								component.exportingMeshFaceIndices[j * 3 + 1].ToString() + " " +
								component.exportingMeshFaceIndices[j * 3 + 2].ToString();

							sw.WriteLine(line2);
						}

						sw.WriteLine(string.Empty);
						component.exportingMeshFaceIndices = null;

						sw.WriteLine(spaces + "numweights " + numWieghts.ToString());

						for(int j = 0; j < numWieghts; j++)
						{
							int k = (int)verts_frames[j];

							float weight = (float)verts_weights[j];

							Vector3 pos = (Vector3)verts_Positions[j];

							string line2 = spaces +
								"weight " + j.ToString() + " " +
								k.ToString() + " " +
								weight.ToString("f6") + " ( " +
								pos.X.ToString("f6") + " " +
								pos.Y.ToString("f6") + " " +
								pos.Z.ToString("f6") + " )";

							sw.WriteLine(line2);
						}

						sw.WriteLine("}");

						component.ClearSubobjectArrays();
					}
				}

				if(ar_shader.Count > 0)
				{
					ArrayList textureFileNames;
					ArrayList textureFullFilePaths;
					ArrayList textureFileContents;

					CharacterSourceClerk.GetTextureFileInfo(characterHolder.CharacterObject.characterID, characterHolder.CharacterObject.meshID, out textureFileNames, out textureFileContents, out textureFullFilePaths);

					foreach(SkinMaterial skinMaterial in ar_shader)
					{
						for(int i = 0; i < textureFileNames.Count; i++)
						{
							if((string)textureFileNames[i] == skinMaterial.fileNameOnObject)
							{
								try
								{
									byte[] bytes = (byte[])textureFileContents[i];

									using(FileStream fstream = new FileStream(filePath +
										(string)MD5Exporter.exportMiscInfo.txFileName_txFilenameNew_table[(string)textureFileNames[i]], System.IO.FileMode.Create))
									{
										fstream.Write(bytes, 0, bytes.Length);

										fstream.Close();
									}
								}
								catch(Exception ex)
								{
									MessageBox.Show("Failed to write texture file:\r\n\r\n" + ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								}

								break;
							}
						}
					}
				}

				}
				finally
				{
					sw.Close();
				}

				if(MD5Exporter.exportMiscInfo.animationSets != null && MD5Exporter.exportMiscInfo.animationSets.Count > 0)
				{
					ArrayList ar_frame_md5_BaseFramePoses = new ArrayList();

					foreach(Frame_md5 frame_md5 in ar_frame_md5)
					{
						MD5_FramePose framePose = new MD5_FramePose(frame_md5.frame.transformPrev);
						ar_frame_md5_BaseFramePoses.Add(framePose);
					}

					string mainFileTrunk = AnimationStorer.GetFileNameNoExtensionFromFullName(fileName);
					Character bipedCopy = null;

					ArrayList failedSets = new ArrayList();

					foreach(AnimationSampler.AnimationSet animationSet in MD5Exporter.exportMiscInfo.animationSets)
					{
						try
						{
							AnimationSampler sampler = new AnimationSampler(MD5Exporter.exportMiscInfo.productRegistered, graphicWindow, MD5Exporter.exportMiscInfo.characterHolder.CharacterObject,
								animationSet, false, GetConvertMatrix(MD5Exporter.exportMiscInfo.upAxisType));

							sampler.SampleData(out bipedCopy);

							if((sampler.framePoseInfoHolderTable != null) && (sampler.framePoseInfoHolderTable.Values.Count > 0))
							{
								//check the number of frames and adjust for time vs key count differences
								int numFrames = animationSet.keysPerScale * animationSet.maxScaleReading + 1;

								int animationSpeed = (int)((float)animationSet.keysPerScale / animationSet.secondsPerTimeScale + 0.5f);
								
								Hashtable ht_Frame_FramePoses = new Hashtable();

								foreach(Frame_md5 frame_md5 in ar_frame_md5)
								{
									foreach(AnimationSampler.FramePoseInfoHolder framePoseInfoHolder in sampler.framePoseInfoHolderTable.Values)
									{
										if(framePoseInfoHolder.FramePoseInfos != null && framePoseInfoHolder.FramePoseInfos.Count > 0 && frame_md5.frame == framePoseInfoHolder.frame)
										{
											numFrames = framePoseInfoHolder.FramePoseInfos.Count;

											ArrayList md5_FramePoses = new ArrayList();

											ht_Frame_FramePoses[frame_md5] = md5_FramePoses;

											foreach(AnimationSampler.FramePoseInfoHolder.FramePoseInfo framePoseInfo in framePoseInfoHolder.FramePoseInfos)
											{
												md5_FramePoses.Add(new MD5_FramePose(framePoseInfo.matrix));
											}

											break;
										}
									}
								}

								sampler.framePoseInfoHolderTable.Clear();

								int numAnimatedComponents = 0;

								foreach(Frame_md5 frame_md5 in ar_frame_md5)
								{
									if(ht_Frame_FramePoses[frame_md5] != null)
									{
										numAnimatedComponents += 6;
									}
								}						

								sw = new StreamWriter(filePath + mainFileTrunk + "_" + animationSet.name + ".md5anim");

								sw.WriteLine("MD5Version 10");
								sw.WriteLine("commandline \"\"");
								sw.WriteLine(string.Empty);
					
								sw.WriteLine("numFrames " + numFrames.ToString());
								sw.WriteLine("numJoints " + ar_frame_md5.Count);
								sw.WriteLine("frameRate " + animationSpeed);
								sw.WriteLine("numAnimatedComponents " + numAnimatedComponents);
								sw.WriteLine(string.Empty);
					
								sw.WriteLine("hierarchy {");

								numAnimatedComponents = 0;

								foreach(Frame_md5 frame_md5 in ar_frame_md5)
								{
									int startIndex = numAnimatedComponents;
									int flags;

									if(ht_Frame_FramePoses[frame_md5] != null)
									{
										flags = 63;
										numAnimatedComponents += 6;
									}
									else
									{
										flags = 0;
									}

									string line =
										frame_md5.printName + " " +
										frame_md5.strParentID + " " +
										flags + " " + startIndex.ToString() + "        //  " +
										((frame_md5.parentFrame != null) && (frame_md5.parentFrame.name != null) ? frame_md5.parentFrame.name : string.Empty);

									sw.WriteLine("      " + line);
								}

								sw.WriteLine("}");

								sw.WriteLine(string.Empty);
								sw.WriteLine("bounds {");

								string spaces = "      ";

								//set the bounds for each frame
								for(int i = 0; i < numFrames; i++)
								{
									foreach(Frame_md5 frame_md5 in ar_frame_md5)
									{
										frame_md5.frame.vScale = new Vector3(1, 1, 1);

										if(ht_Frame_FramePoses[frame_md5] != null)
										{
											MD5_FramePose framePose = (MD5_FramePose)((ArrayList)ht_Frame_FramePoses[frame_md5])[i];

											frame_md5.frame.transformPrev = ((Frame)frame_md5.frame).TransformationMatrix = framePose.ToMatrix();
										}
									}

									Hashtable ht_Frame_Matrix_World = new Hashtable();

									((BasicVisibleObject)characterHolder.CharacterObject).UpdateFrameMatrices();
									
									foreach(Frame_md5 frame_md5 in ar_frame_md5)
									{
										ht_Frame_Matrix_World[frame_md5.frame] = FrameDerived.GetFrameCombineToBaseMarix(frame_md5.frame);
									}

									float minX = float.MaxValue;
									float minY = float.MaxValue;
									float minZ = float.MaxValue;

									float maxX = float.MinValue;
									float maxY = float.MinValue;
									float maxZ = float.MinValue;

									foreach(Vert vert in ar_Verts)
									{
										vert.vPos = Vector3.Zero;

										for(int j = 0; j < vert.frames.Length; j++)
										{
											vert.vPos += (vert.weights[j] * Vector3.TransformCoordinate(vert.vPositions[j],
												(Matrix)ht_Frame_Matrix_World[vert.frames[j]]));
										}

										if(minX > vert.vPos.X)
										{
											minX = vert.vPos.X;
										}

										if(minY > vert.vPos.Y)
										{
											minY = vert.vPos.Y;
										}

										if (minZ > vert.vPos.Z)
										{
											minZ = vert.vPos.Z;
										}

										if(maxX < vert.vPos.X)
										{
											maxX = vert.vPos.X;
										}

										if(maxY < vert.vPos.Y)
										{
											maxY = vert.vPos.Y;
										}

										if(maxZ < vert.vPos.Z)
										{
											maxZ = vert.vPos.Z;
										}
									}

									string line2 = spaces +
										"(" + minX.ToString("f6") + " " +
										minY.ToString("f6") + " " +
										minZ.ToString("f6") + " ) ( " +
										maxX.ToString("f6") + " " +
										maxY.ToString("f6") + " " +
										maxZ.ToString("f6") + " )";

									sw.WriteLine(line2);
								}

								sw.WriteLine("}");
								sw.WriteLine(string.Empty);
								sw.WriteLine("baseframe {");

								spaces = "      ";

								foreach(MD5_FramePose framePose in ar_frame_md5_BaseFramePoses)
								{
									string line2 = spaces +
										"( " + framePose.x.ToString("f6") + " " +
										framePose.y.ToString("f6") + " " +
										framePose.z.ToString("f6") + " ) ( " +
										framePose.qx.ToString("f6") + " " +
										framePose.qy.ToString("f6") + " " +
										framePose.qz.ToString("f6") + " )";

									sw.WriteLine(line2);
								}

								sw.WriteLine("}");
								sw.WriteLine(string.Empty);

								spaces = "      ";

								for(int i = 0; i < numFrames; i++)
								{
									sw.WriteLine("frame " + i + " {");

									foreach(Frame_md5 frame_md5 in ar_frame_md5)
									{
										if(ht_Frame_FramePoses[frame_md5] != null)
										{
											MD5_FramePose framePose = (MD5_FramePose)((ArrayList)ht_Frame_FramePoses[frame_md5])[i];

											string line =
												spaces + framePose.x.ToString("f6") + " " +
												framePose.y.ToString("f6") + " " +
												framePose.z.ToString("f6") + " " +
												framePose.qx.ToString("f6") + " " +
												framePose.qy.ToString("f6") + " " +
												framePose.qz.ToString("f6");

											sw.WriteLine(line);
										}
									}

									sw.WriteLine("}");

									if(i < numFrames - 1)
									{
										sw.WriteLine(string.Empty);
									}
								}

								sw.Close();
							}
							else
							{
								failedSets.Add(animationSet);
							}
						}
						catch
						{
							failedSets.Add(animationSet);
							sw.Close();
						}
					}

					ar_Verts.Clear();

					if(failedSets.Count > 0)
					{
						string message = "Failed to export the following animations:\r\n\r\n";

						foreach(AnimationSampler.AnimationSet set in failedSets)
						{
							message = message + set.name + "\r\n";
						}

						MessageBox.Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}

					if(bipedCopy != null)
					{
						bipedCopy.Dispose();
					}
				}
			}

			private void BuildMD5Frames(FrameDerived frame, Frame_md5 frame_md5_Parent, ArrayList ar_frame_md5)
			{
				Frame_md5 frame_md5 = new Frame_md5();

				if(!frame.isVirtualBoneFrame)
				{
					frame_md5.frame = frame;
					frame_md5.name = frame.Name;
					frame_md5.printName = "\"" + frame_md5.name + "\"";

					if(frame_md5.printName.Length < 16)
					{
						string spaces = string.Empty;

						for(int i = 0; i < 16 - frame_md5.printName.Length; i++)
						{
							spaces += " ";
						}

						frame_md5.printName += spaces;
					}

					frame_md5.ID = ar_frame_md5.Count;

					if(frame_md5_Parent != null)
					{
						frame_md5.parentID = frame_md5_Parent.ID;
					}
					else
					{
						frame_md5.parentID = -1;
					}

					frame_md5.parentFrame = frame_md5_Parent;

					frame_md5.strParentID = frame_md5.parentID.ToString();

					if(frame_md5.strParentID.Length < 3)
					{
						string spaces = string.Empty;

						for(int i = 0; i < 3 - frame_md5.strParentID.Length; i++)
						{
							spaces += " ";
						}

						frame_md5.strParentID += spaces;
					}

					MD5_FramePose framePose = new MD5_FramePose(frame.CombinedTransformationMatrix);

					frame_md5.strMatrix = "( " + 
						framePose.x.ToString("f6") + " " +
						framePose.y.ToString("f6") + " " +
						framePose.z.ToString("f6") + " ) ( " +
						framePose.qx.ToString("f6") + " " +
						framePose.qy.ToString("f6") + " " +
						framePose.qz.ToString("f6") + " )";

					ar_frame_md5.Add(frame_md5);
				}

				if(frame.FirstChild != null && !frame.isVirtualBoneFrame)
				{
					BuildMD5Frames((FrameDerived)frame.FirstChild, frame_md5, ar_frame_md5);
				}

				if(frame.Sibling != null)
				{
					BuildMD5Frames((FrameDerived)frame.Sibling, frame_md5_Parent, ar_frame_md5);
				}
			}
		}

		#endregion Class Object_md5

		#endregion Nested Types
		}

        #endregion Class ModelFormatConverterTopLayer
        #endregion
    }
}
