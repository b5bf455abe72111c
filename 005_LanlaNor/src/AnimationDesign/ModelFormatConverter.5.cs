using System.Collections;
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Xml;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// 3D CG形式のモデルをBasicD3Dでインポートするためのコンバーターです.
    /// </summary>
    public partial class ModelFormatConverter
    {
        partial class Collada
        {
            #region library_controllersタグ


			partial class Library_controllers
			{
				public void Read(XmlTextReader reader)
				{
					// All Read methods follow the same pattern. They remember the element name,
					// read the attributes, and then consume children until the matching end tag. A
					// mismatched end tag, or running out of input, throws. An empty element
					// returns straight after its attributes.
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region controller
									case "controller":
										Controller ctrl = new Controller();
										// The controller is added to the list before Read, so it
										// stays listed even if reading it throws.
										ar_controller.Add(ctrl);
										ctrl.Read(reader);
										break;
									#endregion
									#region
									default:
										// Unknown child elements are skipped whole, so they do not
										// break nesting.
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}

				public ArrayList ar_controller = new ArrayList();
			}

			#endregion

			#region controllerタグ


			class Controller
			{
				string name;
				public string id;

				public Skin skin;


				public void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region skin
									case "skin":
										skin = new Skin();
										skin.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}
			}

			#endregion

            #region skinタグ


			class Skin
			{
				public string source;
				public Geometry geometry;

				Matrix bind_shape_matrix = Matrix.Identity;
				ArrayList ar_source = new ArrayList();
				Joints joints;
				Vertex_weights vertex_weights;

				public void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "source") source = reader.Value;
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region
									case "bind_shape_matrix":
										bind_shape_matrix = ReadMatrixFromfloat4x4Element(reader);

                                        //左手系座標計だった場合は右手系座標系に変換
										if (My3DUtil.IsMatrixLeftHanded(bind_shape_matrix))
                                        {
                                            bind_shape_matrix.M31 = -bind_shape_matrix.M31;
                                            bind_shape_matrix.M32 = -bind_shape_matrix.M32;
                                            bind_shape_matrix.M33 = -bind_shape_matrix.M33;
                                        }
										
										break;
									case "source":
										Source source = new Source();
										ar_source.Add(source);
										source.Read(reader);
										break;
									case "joints":
										joints = new Joints();
										joints.Read(reader);
										break;
									case "vertex_weights":
										vertex_weights = new Vertex_weights();
										vertex_weights.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}

                /// <summary>
                /// スキニングをセットアップする
                /// </summary>
                /// <param name="bindNode">SkinnedMeshが格納されているNode</param>
                /// <param name="component">スキニングメッシュコンポーネント</param>
                /// <param name="node_frame_Table">NodeからFrameへの変換テーブル</param>
                /// <param name="skinedFrames">スキン用フレーム</param>
                /// <param name="vertexMappings">頂点マップ</param>
                public void BuildSkinning(Node bindNode,BaseComponent component,Hashtable node_frame_Table,ArrayList skinedFrames, ArrayList[] vertexMappings)
				{
					// Both joints and vertex_weights need at least two inputs, and v and vcount
					// must be non-empty. If any check fails the method does nothing.
					if (joints != null && joints.ar_input.Count > 1 && vertex_weights != null && vertex_weights.ar_input.Count > 1)
					{
						if (vertex_weights.v != null && vertex_weights.v.Length != 0)
						{
							if (vertex_weights.vcount != null && vertex_weights.vcount.Length != 0)
							{
								ArrayList arJointsSource = new ArrayList();
								ArrayList arInvBindMatrixSource = new ArrayList();

								#region joints設定情報収集
								foreach (InputLocal input in joints.ar_input)
								{
									if (string.Compare(input.semantic, "JOINT", true) == 0)
									{
										foreach (Source s in ar_source)
										{
											if ("#" + s.id == input.source)
											{
												arJointsSource.Add(s);
												break;
											}
										}
									}
									else if (string.Compare(input.semantic, "INV_BIND_MATRIX", true) == 0)
									{
										foreach (Source s in ar_source)
										{
											if ("#" + s.id == input.source)
											{
												arInvBindMatrixSource.Add(s);
												break;
											}
										}
									}
								}

								// Sorting by the Source rule keeps the name list and the matrix
								// list in matching order, so index i refers to the same bone in
								// both.
								Source.Sort(arJointsSource);
								Source.Sort(arInvBindMatrixSource);
								#endregion

								#region joints name_arrayとInvBindMatrix取得
								ArrayList arBoneNameFromAttribute = new ArrayList();
								foreach (Source s in arJointsSource)
								{
									if (s.name_array != null && s.name_array.names != null)
									{
										foreach (string name in s.name_array.names)
										{
											arBoneNameFromAttribute.Add(name);
										}
									}
									else if (s.iDREF_array != null && s.iDREF_array.names != null)
									{
										foreach (string name in s.iDREF_array.names)
										{
											arBoneNameFromAttribute.Add(name);
										}
									}
								}

								ArrayList arInvMatsFromAttribute = new ArrayList();
								foreach (Source s in arInvBindMatrixSource)
								{
									if (s.float_array != null && s.float_array.floats != null)
									{
										int matNum = s.float_array.floats.Length / 16;
										for(int f = 0; f < matNum; f++)
										{
											float[] mat = new float[16];
											for (int i = 0; i < 16; i++)
											{
												mat[i] = s.float_array.floats[f*16 + i];
											}
											// The stored matrix is inverted here, so later steps
											// work with the bone's bind-pose transform and not the
											// inverse the file holds.
											Matrix invMatrix = Matrix.Invert(ReadMatrixFromFloatArray(mat));
											arInvMatsFromAttribute.Add(invMatrix);
										}
									}
								}
								#endregion

								#region fremeの取得、setFrame,setOffsetMatrix

                                // Frames are bound only when every joint name has exactly one
                                // inverse bind matrix. Otherwise no frames or offsets are set and
                                // the mesh stays unskinned.
                                if (arBoneNameFromAttribute.Count > 0 &&
									arBoneNameFromAttribute.Count == arInvMatsFromAttribute.Count)
								{
									
									FrameDerived[] bones = new FrameDerived[arBoneNameFromAttribute.Count];
									Matrix[] invMats = new Matrix[arBoneNameFromAttribute.Count];

									for (int i = 0; i < arBoneNameFromAttribute.Count; i++)
									{
										string name = (string)arBoneNameFromAttribute[i];
										FrameDerived bone = null;
										Node node = null;

										foreach (Node n in node_frame_Table.Keys)
										{
											if (n.sid == name)
											{
												bone = (FrameDerived)node_frame_Table[n];
												node = n;
												break;
											}
										}
										// Every joint name must match the sid of a node in
										// node_frame_Table. An unmatched name aborts the whole
										// import.
										if (bone == null) throw new Exception();

										bones[i] = bone;

										//offsetInverseTransform
										Matrix invMat = (Matrix)arInvMatsFromAttribute[i];

										//DXのBoneの持っている本来の行列（セットされていたmatrix）を代入しておく
										bone.CombinedTransformationMatrix = invMat;

										//ここでは親子関係が決まっていないので、親子関係の把握してここでセットできるものはここでセットしておく
										if (node != null)
										{
											if (node.parentNode != null)
											{
												// The parent is taken from the node tree. It may be
												// null if the parent node has no frame in the table.
												bone.parentFrame = (FrameDerived)node_frame_Table[node.parentNode];
											}
										}

                                        Matrix matForbone = invMat;


                                        //左手系座標行列だった場合、右手系に座標変換
										if (My3DUtil.IsMatrixLeftHanded(matForbone))
										{
											matForbone.M31 = -matForbone.M31;
											matForbone.M32 = -matForbone.M32;
											matForbone.M33 = -matForbone.M33;
										}
                                        // The offset matrix is the bind shape matrix times the
                                        // inverse of matForbone, and matForbone is already the
                                        // inverse of the file's INV_BIND_MATRIX, so this is the
                                        // bind shape matrix times the file's inverse bind matrix
                                        // after any handedness flip. SlimDX multiplies row
                                        // vectors, so the bind shape transform applies first.
                                        invMats[i] = bind_shape_matrix * Matrix.Invert(matForbone);
									}


									FrameDerived boneBindNode =(FrameDerived) node_frame_Table[bindNode];

									int index = -1;
									for (int i = 0; i < bones.Length; i++)
									{
										if (bones[i] == boneBindNode)
										{
											index = i;
											break;
										}
									}


									//初期姿勢はBindMatrixを変形
									if (importMiscInfo.usingBindMatrixForInitialPose)
									{

										foreach (var item in bones)
										{
											skinedFrames.Add(item);
										}

										for (int i = 0; i < arBoneNameFromAttribute.Count; i++)
										{
											FrameDerived fr = bones[i];

											if (fr.parentFrame != null && skinedFrames.Contains(fr.parentFrame))
											{
                                                // The local transform is rebuilt as combined times
                                                // the inverse of the parent's combined, so local
                                                // times parent gives back the bind pose. It is set
                                                // only when the parent is also one of this skin's
                                                // bones; other bones keep their local transform.
                                                fr.transformPrev = fr.TransformationMatrix = fr.CombinedTransformationMatrix * Matrix.Invert(fr.parentFrame.CombinedTransformationMatrix);

											}
										}
									}

									#region v,vcountによるウェイトの割り当て

									#region joints設定情報収集
									uint   jointOffset = 0;
									ArrayList arVcountVSource = new ArrayList();
									ArrayList arVornWeightSource =  new ArrayList();
									uint weightOffset = 0;
			
									foreach (InputLocalOffset input in vertex_weights.ar_input)
									{
										if (string.Compare(input.semantic, "JOINT", true) == 0)
										{
											foreach (Source s in ar_source)
											{
												if ("#" + s.id == input.source)
												{
													arVcountVSource.Add(s);
													jointOffset = input.offset;
													break;
												}
											}
										}
										else if (string.Compare(input.semantic, "WEIGHT", true) == 0)
										{
											foreach (Source s in ar_source)
											{
												if ("#" + s.id == input.source)
												{
													arVornWeightSource.Add(s);
													weightOffset = input.offset;
													break;
												}
											}
										}
									}

									Source.Sort(arVcountVSource);
									Source.Sort(arVornWeightSource);
									#endregion

									bool occurNewBone = false;
									//IndexBuffer 0 ,1,2....
									int skip = 2;
									int numberOfI = 0;
									for (int i = 0; i < vertex_weights.vcount.Length; i++)
									{
                                        //頂点マップを参照（変設された可能性があるため）
                                        int vertIndex = (int)vertexMappings[i][0];
                                        BaseVertex bv = component.ar_Vertexs[vertIndex];
										int num = (int)vertex_weights.vcount[i];
										if (num > 0)
										{
											int num2 = num;
											int[] jointsF = new int[num2];
											float[] arWeight = new float[num2];

											for (int j = 0; j < num2; j++)
											{
                                                //jointsFにボーン番号を割り当てている
                                                int jointIndex = (int)vertex_weights.v[numberOfI + j * skip + (int)jointOffset];
                                                // A negative joint index means the bind shape
                                                // itself. It maps to the bind node's own bone when
                                                // that node is in the joint list; otherwise it maps
                                                // to an extra slot one past the end, which is
                                                // appended further down.
                                                if (jointIndex < 0)
                                                {
                                                    if (index > -1)
                                                    {
                                                        jointIndex = index;
                                                    }
                                                    else
                                                    {
                                                        jointIndex = bones.Length;
                                                        occurNewBone = true;
                                                    }
                                                }
                                                jointsF[j] = jointIndex;

                                                //arWeightにウェイト値を割り当てている
												int weightIndex = (int)vertex_weights.v[numberOfI + j * skip + (int)weightOffset];
												float weightValue = 0;
												// Several weight sources act as one concatenated
												// array. The index is reduced by each source's
												// length until it falls inside one, and a weight
												// that is not found stays 0.
												foreach (Source s in arVornWeightSource)
												{
													if (s.float_array != null && s.float_array.floats != null)
													{
														if (weightIndex < s.float_array.floats.Length)
														{
															weightValue = s.float_array.floats[weightIndex];
															// Negative weights are used as their absolute value.
															weightValue = Math.Abs(weightValue);
															break;
														}
													}
													weightIndex -= s.float_array.floats.Length;
												}
												arWeight[j] = weightValue;
											}

											#region スキン情報を追加
											{
												ArrayList ar_joints = new ArrayList();
												ArrayList ar_weight = new ArrayList();
												if (jointsF != null)
												{
													for (int i2 = 0; i2 < jointsF.Length; i2++)
													{
														ar_joints.Add(jointsF[i2]);
														ar_weight.Add(arWeight[i2]);
													}
												}
												BaseVertex.ApplySkinWeight((BaseVertex)bv, ar_joints, ar_weight);
												// numberOfI moves past this vertex's influences only
												// when num is greater than zero; a vertex with no
												// influences uses no entries of v.
												numberOfI += skip * num;
											}
											#endregion
										}
									}
									// The parsed skin data is released once it has been applied,
									// so BuildSkinning does its work only once per Skin.
									ar_source = null;
									joints = null;
									vertex_weights = null;

									// The extra slot, index bones.Length, that negative joints
									// point to is filled here with the bind node's bone and an
									// identity offset matrix, so those indices resolve to a real
									// frame.
									if(occurNewBone)
									{
                                        FrameDerived[] bones_ = new FrameDerived[bones.Length + 1];
                                        Matrix[] invMats_ = new Matrix[bones.Length + 1];

										for (int i = 0; i < bones.Length; i++)
										{
											bones_[i] = bones[i];
											invMats_[i] = invMats[i];
										}
										bones_[bones_.Length - 1] = boneBindNode;
										invMats_[bones_.Length - 1] = Matrix.Identity;

										bones = bones_;
										invMats = invMats_;
									}

									component.SetFrames(bones);
									component.SetOffsetMatrices(invMats);

									#endregion
								}
								#endregion
							}
						}
					}
				}

				#region join,vertex_weightsタグ 

				class Joints
				{
					public ArrayList ar_input = new ArrayList();

					public void Read(XmlTextReader reader)
					{
						string endName = reader.Name;
						bool empty = reader.IsEmptyElement;

						#region attribute
						while (reader.MoveToNextAttribute())
						{
						}
						#endregion

						if (empty) return;
						while (reader.Read())
						{
							switch (reader.NodeType)
							{
								case XmlNodeType.Element:

									switch (reader.Name)
									{
										#region input
										case "input":
											InputLocal input = new InputLocal();
											input.Read(reader);
											ar_input.Add(input);
											break;
										#endregion
										#region
										default:
											DummyRead(reader);
											break;
										#endregion
									}
									break;
								case XmlNodeType.EndElement:
									if (reader.Name != endName) throw new Exception();
									return;
							}
						}

						throw new Exception();
					}
				}

				class Vertex_weights
				{
					uint count;

					public ArrayList ar_input = new ArrayList();
					public uint[] vcount;
					public int[] v;

					public void Read(XmlTextReader reader)
					{
						string endName = reader.Name;
						bool empty = reader.IsEmptyElement;

						#region attribute
						while (reader.MoveToNextAttribute())
						{
							// The count attribute is stored but never used for bounds;
							// vcount.Length drives the loop.
							if (reader.Name == "count") count = uint.Parse(reader.Value);
						}
						#endregion

						if (empty) return;
						while (reader.Read())
						{
							switch (reader.NodeType)
							{
								case XmlNodeType.Element:

									switch (reader.Name)
									{
										#region
										case "input":
											InputLocalOffset input = new InputLocalOffset();
											input.Read(reader);
											ar_input.Add(input);
											break;
										case "vcount":
											vcount = ReadUIntArrayFromIntArrayElement(reader);
											break;
										case "v":
											v = ReadIntArrayFromIntArrayElement(reader);
											break;
										#endregion
										#region
										default:
											DummyRead(reader);
											break;
										#endregion
									}
									break;
								case XmlNodeType.EndElement:
									if (reader.Name != endName) throw new Exception();
									return;
							}
						}

						throw new Exception();
					}

				}
				#endregion
			}

			#endregion
			
			#region library_nodesタグ

			class Library_nodes
			{
				string name, id;

				public ArrayList ar_node = new ArrayList();


				public void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region node
									case "node":
										Node node = new Node(null);
										ar_node.Add(node);
										node.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}
			}

			#endregion

			#region library_geometriesタグ


			class Library_geometries
			{
				string name, id;

				public ArrayList ar_geometry = new ArrayList();


				public void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region geometry
									case "geometry":
										Geometry geometry = new Geometry();
										ar_geometry.Add(geometry);
										geometry.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}
			}

			#endregion

			#region geometryタグ


			class Geometry
			{
				public string name, id;

				public Mesh mesh;
				public Convex_mesh convex_esh;


				public void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region
									case "mesh":
										mesh = new Mesh();
										mesh.Read(reader);
										break;
									case "convex_mesh":
										// A convex_mesh is stored in the mesh field like a plain
										// mesh.
										mesh = new Convex_mesh();
										mesh.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}


			}

			#endregion

			#region meshタグ



			class Convex_mesh : Mesh
			{
				public string convex_hull_of;


				public override void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "convex_hull_of") convex_hull_of = reader.Value;
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:
								// A convex hull of another geometry carries no geometry of its own
								// here. Its children are skipped, and ConvertToMeshData does
								// nothing for it.
								if (convex_hull_of != null)
								{
									DummyRead(reader);
									break;
								}

								switch (reader.Name)
								{
									#region
									case "source":
										Source source = new Source();
										ar_source.Add(source);
										source.Read(reader);
										break;
									case "vertices":
										vertices = new Vertices(this);
										vertices.Read(reader);
										break;
									case "polygons":
										Polygons polygons = new Polygons(this);
										ar_polygons.Add(polygons);
										polygons.Read(reader);
										break;
									case "polylist":
										Polylist polylist = new Polylist(this);
										ar_polylist.Add(polylist);
										polylist.Read(reader);
										break;
									case "triangles":
										Triangles triangles = new Triangles(this);
										ar_triangles.Add(triangles);
										triangles.Read(reader);
										break;
									case "trifans":
										Trifans trifans = new Trifans(this);
										ar_trifans.Add(trifans);
										trifans.Read(reader);
										break;
									case "tristrips":
										Tristrips tristrips = new Tristrips(this);
										ar_tristrips.Add(tristrips);
										tristrips.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}

				public override void ConvertToMeshData()
				{
					// Only a convex mesh that defines its own hull is converted.
					if (convex_hull_of == null)
					{
						base.ConvertToMeshData();
					}
				}
			}

			partial class Mesh
			{
				public Vector3[] vPoints;

				public ArrayList arFaceIndices;
				public ArrayList arFaceMaterials;
				public ArrayList arFaceGroupSymbols;

				public ArrayList[] vertexPoint_polyPoints;

				public Vertices vertices;

				/// <summary>
				/// A deep copy into the target mesh. Arrays, face index arrays and poly point lists
				/// are rebuilt, and each poly point is cloned, so edits to the copy do not reach
				/// this mesh. Null fields are skipped and leave the target's value unchanged, and
				/// null face entries stay null.
				/// </summary>
				public void CopyContents(Mesh mesh)
				{
					if (vPoints != null)
					{
						mesh.vPoints = new Vector3[vPoints.Length];
						for (int j = 0; j < vPoints.Length; j++)
						{
							mesh.vPoints[j] = vPoints[j];
						}
					}
					if (arFaceIndices != null)
					{
						mesh.arFaceIndices = new ArrayList();
						foreach (var item in arFaceIndices)
						{
							int[] ar = (int[])item;
							int[] arr = null;
							if (ar != null)
							{
								arr = new int[ar.Length];
								for (int i = 0; i < ar.Length; i++)
								{
									arr[i] = ar[i];
								}
							}
							mesh.arFaceIndices.Add(arr);
						}
					}
					if (arFaceMaterials != null)
					{
						mesh.arFaceMaterials = new ArrayList();
						foreach (var item in arFaceMaterials)
						{
							mesh.arFaceMaterials.Add((string)item);
						}
					}
					if (arFaceGroupSymbols != null)
					{
						mesh.arFaceGroupSymbols = new ArrayList();
						foreach (var item in arFaceGroupSymbols)
						{
							mesh.arFaceGroupSymbols.Add((string)item);
						}
					}
					if (vertexPoint_polyPoints != null)
					{
						mesh.vertexPoint_polyPoints = new ArrayList[vertexPoint_polyPoints.Length];
						for (int j = 0; j < vertexPoint_polyPoints.Length; j++)
						{
							if (vertexPoint_polyPoints[j] != null)
							{
								mesh.vertexPoint_polyPoints[j] = new ArrayList();
								foreach (var item in ((ArrayList)vertexPoint_polyPoints[j]))
								{
									ModelFormatConverter.Collada.PolyPoint pp = (ModelFormatConverter.Collada.PolyPoint)item;
									mesh.vertexPoint_polyPoints[j].Add(pp.Clone());
								}
							}
						}
					}
				}
			}

			#endregion
        }
    }
}
