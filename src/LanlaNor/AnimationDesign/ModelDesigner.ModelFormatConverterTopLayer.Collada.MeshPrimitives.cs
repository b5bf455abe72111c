/*
 * Parses a COLLADA mesh element from an XmlTextReader into per-primitive groups, then flattens
 * those groups into one indexed face list. Mesh.Read hands each child element to a reader for
 * sources, the vertices element, the polygons/polylist/triangles/trifans/tristrips groups, and the
 * extra/technique/polygroupnames chain that collects group names. Every reader uses the same pull
 * pattern: remember the element name, walk the attributes, consume children until the end tag, and
 * throw a bare Exception if an end tag does not match or the input runs out first.
 * ConvertToMeshData must run after reading. It resolves POSITION sources through
 * Vertices.GetSources and has each group build PolyPoint arrays. It then joins the source points
 * into vPoints and records faces with their materials and group names before clearing the parsed
 * state.
 */
using System;
using System.Linq;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner : IVertexSelector
	{
		public partial class ModelFormatConverterTopLayer
		{
			private partial class Collada
			{
				private partial class Mesh
				{
					/// <summary>
					/// Words from the polygroupnames text, appended in document order as
					/// ReadPolyGroupNames3 finds them; repeated extra elements keep adding to the
					/// same list.
					/// </summary>
					public System.Collections.ArrayList polyGroupNames = new System.Collections.ArrayList();

					public System.Collections.Hashtable polyGroupIndexTable = new System.Collections.Hashtable();

					/// <summary>
					/// Source elements in document order. Vertices.GetSources searches this list to
					/// resolve POSITION inputs, and ConvertToMeshData clears it once the faces are
					/// built.
					/// </summary>
					public System.Collections.ArrayList ar_source = new System.Collections.ArrayList();

					protected System.Collections.ArrayList ar_lines = new System.Collections.ArrayList();

					protected System.Collections.ArrayList ar_lineStrips = new System.Collections.ArrayList();

					/// <summary>
					/// Each primitive list holds one reader object per matching child element, in
					/// document order. ConvertToMeshData appends faces in the fixed order polygons,
					/// polylist, triangles, trifans, tristrips, so face numbers follow that order
					/// and not document order.
					/// </summary>
					protected System.Collections.ArrayList ar_polygons = new System.Collections.ArrayList();

					protected System.Collections.ArrayList ar_polylist = new System.Collections.ArrayList();

					protected System.Collections.ArrayList ar_triangles = new System.Collections.ArrayList();

					protected System.Collections.ArrayList ar_trifans = new System.Collections.ArrayList();

					protected System.Collections.ArrayList ar_tristrips = new System.Collections.ArrayList();

					/// <summary>
					/// Keeps the owning geometry so the face readers can prefix material names with
					/// its id.
					/// </summary>
					public Mesh(ModelFormatConverterTopLayer.Collada.Geometry geometry)
					{
						this.geometry = geometry;
					}

					/// <summary>
					/// Reads the mesh element the reader is positioned on. An empty element returns
					/// at once with no children read. Otherwise the method returns with the reader
					/// on the mesh's own end tag, so the caller's loop continues from there.
					/// </summary>
					public virtual void Read(System.Xml.XmlTextReader reader)
					{
						string thisElement = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						// Attributes are stepped over without being stored. Stepping onto
						// attributes changes what Name and IsEmptyElement report, which is why
						// both are captured first.
						while (reader.MoveToNextAttribute())
						{
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								// Each child element is handed to a reader that consumes it
								// through its own end tag, so the next EndElement met at this
								// level should be the mesh's own.
								case System.Xml.XmlNodeType.Element:
								{
									string name;
									switch ((name = reader.Name))
									{
									case "source":
									{
										ModelFormatConverterTopLayer.Collada.Source source_ = new ModelFormatConverterTopLayer.Collada.Source();
										this.ar_source.Add(source_);
										source_.Read(reader);
										break;
									}
									case "vertices":
										// A later vertices element replaces an earlier one; only
										// the last is seen by ConvertToMeshData.
										this.vertices = new ModelFormatConverterTopLayer.Collada.Vertices(this);
										this.vertices.Read(reader);
										break;
									case "polygons":
									{
										ModelFormatConverterTopLayer.Collada.Polygons polygons = new ModelFormatConverterTopLayer.Collada.Polygons(this);
										this.ar_polygons.Add(polygons);
										polygons.Read(reader);
										break;
									}
									case "polylist":
									{
										ModelFormatConverterTopLayer.Collada.Polylist polylist = new ModelFormatConverterTopLayer.Collada.Polylist(this);
										this.ar_polylist.Add(polylist);
										polylist.Read(reader);
										break;
									}
									case "triangles":
									{
										ModelFormatConverterTopLayer.Collada.Triangles triangles = new ModelFormatConverterTopLayer.Collada.Triangles(this);
										this.ar_triangles.Add(triangles);
										triangles.Read(reader);
										break;
									}
									case "trifans":
									{
										ModelFormatConverterTopLayer.Collada.Trifans trifans = new ModelFormatConverterTopLayer.Collada.Trifans(this);
										this.ar_trifans.Add(trifans);
										trifans.Read(reader);
										break;
									}
									case "tristrips":
									{
										ModelFormatConverterTopLayer.Collada.Tristrips tristrips = new ModelFormatConverterTopLayer.Collada.Tristrips(this);
										this.ar_tristrips.Add(tristrips);
										tristrips.Read(reader);
										break;
									}
									// The extra element itself is not stored; only the
									// polygroupnames text under its technique children is
									// extracted, through three nested readers.
									case "extra":
										this.ReadPolyGroupNames1(reader);
										break;
									// Other children, including lines and linestrips, go to
									// DummyRead and add nothing to this mesh.
									default:
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
										break;
									}
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									// A mismatched end tag means the nesting was not consumed as
									// expected, and the whole read is aborted.
									if (reader.Name != thisElement)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							// Running out of input before the end tag is treated the same way as a
							// mismatched end tag.
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Handles the extra element: technique children go on to ReadPolyGroupNames2
					/// and all other children go to DummyRead, with the same end-tag rules as Read.
					/// </summary>
					private void ReadPolyGroupNames1(System.Xml.XmlTextReader reader)
					{
						string thisElement = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
									if (reader.Name == "technique")
									{
										this.ReadPolyGroupNames2(reader);
									}
									else
									{
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
									}
									break;
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != thisElement)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Handles one technique element, passing polygroupnames children to
					/// ReadPolyGroupNames3 and other children to DummyRead.
					/// </summary>
					private void ReadPolyGroupNames2(System.Xml.XmlTextReader reader)
					{
						string thisElement = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
									if (reader.Name == "polygroupnames")
									{
										this.ReadPolyGroupNames3(reader);
									}
									else
									{
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
									}
									break;
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != thisElement)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Collects the text of a polygroupnames element. Text nodes are split by
					/// ReadWordArrayFromString and each word is appended to polyGroupNames. Child
					/// elements go to DummyRead, so their text is not collected. Node types the
					/// switch does not list, such as comments, are passed over, so text on both
					/// sides of a comment is still collected as two runs.
					/// </summary>
					private void ReadPolyGroupNames3(System.Xml.XmlTextReader reader)
					{
						string thisElement = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
								{
									string name = reader.Name;
									ModelFormatConverterTopLayer.Collada.DummyRead(reader);
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != thisElement)
									{
										throw new System.Exception();
									}
									return;
								case System.Xml.XmlNodeType.Text:
								{
									string[] array = ModelFormatConverterTopLayer.Collada.ReadWordArrayFromString(reader.Value);
									// A null split result adds nothing.
									if (array != null)
									{
										string[] array2 = array;
										for (int i = 0; i < array2.Length; i++)
										{
											string groupName = array2[i];
											this.polyGroupNames.Add(groupName);
										}
									}
									break;
								}
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Turns the parsed groups into flat mesh data. It returns without changes when
					/// there is no vertices element or no POSITION source resolves, and in those
					/// cases the parsed lists are kept. On the full path it ends by clearing every
					/// parsed list and vertices, so a second call stops at the first check.
					/// </summary>
					public virtual void ConvertToMeshData()
					{
						if (this.vertices == null)
						{
							return;
						}
						// GetSources must run before vertices.sources is read, because it is what
						// fills that list from the POSITION inputs.
						this.vertices.GetSources();
						if (this.vertices.sources.Count == 0)
						{
							return;
						}
						System.Collections.ArrayList positionSources = this.vertices.sources;
						// Each group fills its arPolyPoints here. A group whose arPolyPoints is
						// left null is skipped when faces are gathered below.
						foreach (ModelFormatConverterTopLayer.Collada.Polygons polygons in this.ar_polygons)
						{
							polygons.ConvertToMeshData_New();
						}
						foreach (ModelFormatConverterTopLayer.Collada.Polylist polylist in this.ar_polylist)
						{
							polylist.ConvertToMeshData_New();
						}
						foreach (ModelFormatConverterTopLayer.Collada.Triangles triangles in this.ar_triangles)
						{
							triangles.ConvertToMeshData_New();
						}
						foreach (ModelFormatConverterTopLayer.Collada.Trifans trifans in this.ar_trifans)
						{
							trifans.ConvertToMeshData_New();
						}
						foreach (ModelFormatConverterTopLayer.Collada.Tristrips tristrips in this.ar_tristrips)
						{
							tristrips.ConvertToMeshData();
						}
						if (positionSources.Count > 0)
						{
							// Maps each position source to the running count of points of the
							// sources before it. A face point's global index is this value plus
							// its vertexIndex.
							System.Collections.Hashtable sourcePointOffsets = new System.Collections.Hashtable();
							int pointCount = 0;
							for (int i = 0; i < positionSources.Count; i++)
							{
								ModelFormatConverterTopLayer.Collada.Source source = (ModelFormatConverterTopLayer.Collada.Source)positionSources[i];
								// Hashtable.Add rejects duplicate keys; GetSources adds each
								// source at most once, so the keys here are distinct.
								sourcePointOffsets.Add(source, pointCount);
								// A source without float data still gets an offset but adds no
								// points, so the next source shares that offset.
								if (source.float_array != null && source.float_array.floats != null)
								{
									pointCount += source.float_array.floats.Length / 3;
								}
							}
							// The sources are concatenated into one point array with three floats
							// per point. For example, sources with 9 and 6 floats give 9 / 3 + 6 / 3 = 5
							// points. Trailing floats that do not fill a point are dropped by the
							// integer division.
							this.vPoints = new SlimDX.Vector3[pointCount];
							pointCount = 0;
							for (int i = 0; i < positionSources.Count; i++)
							{
								ModelFormatConverterTopLayer.Collada.Source source = (ModelFormatConverterTopLayer.Collada.Source)positionSources[i];
								if (source.float_array != null && source.float_array.floats != null)
								{
									for (int j = 0; j < source.float_array.floats.Length / 3; j++)
									{
										// Each run of three floats is read in order as x, y, z.
										this.vPoints[pointCount] = new SlimDX.Vector3(source.float_array.floats[3 * j], source.float_array.floats[3 * j + 1], source.float_array.floats[3 * j + 2]);
										pointCount++;
									}
								}
							}
							// One list per point, sized to match vPoints, gathering every
							// PolyPoint that refers to that point across all faces.
							this.vertexPoint_polyPoints = new System.Collections.ArrayList[this.vPoints.Length];
							for (int j = 0; j < this.vertexPoint_polyPoints.Length; j++)
							{
								this.vertexPoint_polyPoints[j] = new System.Collections.ArrayList();
							}
							// Three parallel lists: entry n of each describes face n, giving its
							// point indices, its group's material and its group's name.
							this.arFaceIndices = new System.Collections.ArrayList();
							this.arFaceMaterials = new System.Collections.ArrayList();
							this.arFaceGroupSymbols = new System.Collections.ArrayList();
							foreach (ModelFormatConverterTopLayer.Collada.Polygons polygons in this.ar_polygons)
							{
								if (polygons.arPolyPoints != null)
								{
									foreach (ModelFormatConverterTopLayer.Collada.PolyPoint[] facePoints in polygons.arPolyPoints)
									{
										int[] array = new int[facePoints.Length];
										for (int k = 0; k < facePoints.Length; k++)
										{
											// With the 9- and 6-float sources from the comment
											// above, a point whose vertexSource is the second
											// source and whose vertexIndex is 1 gets 3 + 1 = 4.
											// The vertexSource must be one of the position sources
											// and the sum must be below vPoints.Length, or the
											// cast or the indexing throws.
											int pointIndex = (int)sourcePointOffsets[facePoints[k].vertexSource] + (int)facePoints[k].vertexIndex;
											array[k] = pointIndex;
											this.vertexPoint_polyPoints[pointIndex].Add(facePoints[k]);
											// Count is read before the Add below, so polyIndex
											// equals the index this face is about to receive in
											// the three face lists.
											facePoints[k].polyIndex = this.arFaceIndices.Count;
										}
										this.arFaceIndices.Add(array);
										this.arFaceMaterials.Add(polygons.material);
										this.arFaceGroupSymbols.Add(polygons.name);
									}
								}
							}
							// Polylist faces are numbered after all polygons faces, using the same
							// offset lookup.
							foreach (ModelFormatConverterTopLayer.Collada.Polylist polylist2 in this.ar_polylist)
							{
								if (polylist2.arPolyPoints != null)
								{
									foreach (ModelFormatConverterTopLayer.Collada.PolyPoint[] facePoints in polylist2.arPolyPoints)
									{
										int[] array = new int[facePoints.Length];
										for (int k = 0; k < facePoints.Length; k++)
										{
											int pointIndex = (int)sourcePointOffsets[facePoints[k].vertexSource] + (int)facePoints[k].vertexIndex;
											array[k] = pointIndex;
											this.vertexPoint_polyPoints[pointIndex].Add(facePoints[k]);
											facePoints[k].polyIndex = this.arFaceIndices.Count;
										}
										this.arFaceIndices.Add(array);
										this.arFaceMaterials.Add(polylist2.material);
										this.arFaceGroupSymbols.Add(polylist2.name);
									}
								}
							}
							// Triangle faces follow the polylist faces; each stored array here has
							// three point indices.
							foreach (ModelFormatConverterTopLayer.Collada.Triangles triangles2 in this.ar_triangles)
							{
								if (triangles2.arPolyPoints != null)
								{
									foreach (ModelFormatConverterTopLayer.Collada.PolyPoint[] facePoints in triangles2.arPolyPoints)
									{
										int[] array = new int[facePoints.Length];
										for (int k = 0; k < facePoints.Length; k++)
										{
											int pointIndex = (int)sourcePointOffsets[facePoints[k].vertexSource] + (int)facePoints[k].vertexIndex;
											array[k] = pointIndex;
											this.vertexPoint_polyPoints[pointIndex].Add(facePoints[k]);
											facePoints[k].polyIndex = this.arFaceIndices.Count;
										}
										this.arFaceIndices.Add(array);
										this.arFaceMaterials.Add(triangles2.material);
										this.arFaceGroupSymbols.Add(triangles2.name);
									}
								}
							}
							// Trifan faces follow the triangles, gathered from whatever
							// arPolyPoints the trifans conversion produced.
							foreach (ModelFormatConverterTopLayer.Collada.Trifans trifans2 in this.ar_trifans)
							{
								if (trifans2.arPolyPoints != null)
								{
									foreach (ModelFormatConverterTopLayer.Collada.PolyPoint[] facePoints in trifans2.arPolyPoints)
									{
										int[] array = new int[facePoints.Length];
										for (int k = 0; k < facePoints.Length; k++)
										{
											int pointIndex = (int)sourcePointOffsets[facePoints[k].vertexSource] + (int)facePoints[k].vertexIndex;
											array[k] = pointIndex;
											this.vertexPoint_polyPoints[pointIndex].Add(facePoints[k]);
											facePoints[k].polyIndex = this.arFaceIndices.Count;
										}
										this.arFaceIndices.Add(array);
										this.arFaceMaterials.Add(trifans2.material);
										this.arFaceGroupSymbols.Add(trifans2.name);
									}
								}
							}
							// Tristrip faces come last, so their face indices are the highest.
							foreach (ModelFormatConverterTopLayer.Collada.Tristrips tristrips2 in this.ar_tristrips)
							{
								if (tristrips2.arPolyPoints != null)
								{
									foreach (ModelFormatConverterTopLayer.Collada.PolyPoint[] facePoints in tristrips2.arPolyPoints)
									{
										int[] array = new int[facePoints.Length];
										for (int k = 0; k < facePoints.Length; k++)
										{
											int pointIndex = (int)sourcePointOffsets[facePoints[k].vertexSource] + (int)facePoints[k].vertexIndex;
											array[k] = pointIndex;
											this.vertexPoint_polyPoints[pointIndex].Add(facePoints[k]);
											facePoints[k].polyIndex = this.arFaceIndices.Count;
										}
										this.arFaceIndices.Add(array);
										this.arFaceMaterials.Add(tristrips2.material);
										this.arFaceGroupSymbols.Add(tristrips2.name);
									}
								}
							}
						}
						// Drops the parsed state. The PolyPoint objects stay reachable through
						// vertexPoint_polyPoints, which keeps their polyIndex values usable.
						this.ar_source.Clear();
						this.ar_lines.Clear();
						this.ar_lineStrips.Clear();
						this.ar_polygons.Clear();
						this.ar_polylist.Clear();
						this.ar_triangles.Clear();
						this.ar_trifans.Clear();
						this.ar_tristrips.Clear();
						this.vertices = null;
					}
				}

				/// <summary>
				/// Holds the vertices element: its id and name and its input children, and maps the
				/// POSITION inputs to Source objects of the owning mesh.
				/// </summary>
				private class Vertices
				{
					private string name;

					public string id;

					public System.Collections.ArrayList ar_input = new System.Collections.ArrayList();

					public System.Collections.ArrayList sources = new System.Collections.ArrayList();

					private ModelFormatConverterTopLayer.Collada.Mesh mesh;

					public Vertices(ModelFormatConverterTopLayer.Collada.Mesh mesh)
					{
						this.mesh = mesh;
					}

					/// <summary>
					/// Stores the name and id attributes, keeps input children as InputLocal
					/// objects in document order and sends other children to DummyRead.
					/// </summary>
					public void Read(System.Xml.XmlTextReader reader)
					{
						string string_ = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
							if (reader.Name == "name")
							{
								this.name = reader.Value;
							}
							else if (reader.Name == "id")
							{
								this.id = reader.Value;
							}
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
								{
									string name = reader.Name;
									if (name == "input")
									{
										ModelFormatConverterTopLayer.Collada.InputLocal inputLocal = new ModelFormatConverterTopLayer.Collada.InputLocal();
										this.ar_input.Add(inputLocal);
										inputLocal.Read(reader);
									}
									else
									{
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
									}
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != string_)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Resolves each POSITION input by comparing its source reference with "#" plus
					/// each source's id; for example, an input source "#pos" matches a source whose
					/// id is "pos". The first match is taken. A source already in the list is not
					/// added again, so two inputs naming the same source give one entry. Inputs
					/// that match nothing are ignored, and earlier entries are not cleared.
					/// </summary>
					public void GetSources()
					{
						foreach (ModelFormatConverterTopLayer.Collada.InputLocal inputLocal in this.ar_input)
						{
							if (inputLocal.semantic == "POSITION")
							{
								foreach (ModelFormatConverterTopLayer.Collada.Source source in this.mesh.ar_source)
								{
									if ("#" + source.id == inputLocal.source)
									{
										if (!this.sources.Contains(source))
										{
											this.sources.Add(source);
										}
										break;
									}
								}
							}
						}
					}
				}

				private class Lines
				{
				}

				private class Linestrips
				{
				}

				/// <summary>
				/// A polygons group, in which each p element becomes one polygon.
				/// </summary>
				private class Polygons : ModelFormatConverterTopLayer.Collada.Faces
				{
					public Polygons(ModelFormatConverterTopLayer.Collada.Mesh mesh)
					{
						this.mesh = mesh;
					}

					public void Read(System.Xml.XmlTextReader reader)
					{
						string string_ = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
							if (reader.Name == "name")
							{
								// The name is trimmed of surrounding whitespace before it becomes
								// the face group symbol.
								this.name = ((reader.Value != null) ? reader.Value.Trim() : reader.Value);
							}
							else if (reader.Name == "count")
							{
								// uint.Parse throws for a negative or non-numeric value, which
								// aborts the read.
								this.count = uint.Parse(reader.Value);
							}
							else if (reader.Name == "material")
							{
								// The material is stored with "#" and the geometry id in front;
								// for example, geometry id "g" and material "m" give "#gm".
								this.material = "#" + this.mesh.geometry.id + reader.Value;
							}
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
								{
									string name;
									switch ((name = reader.Name))
									{
									case "input":
									{
										ModelFormatConverterTopLayer.Collada.InputLocalOffset inputLocalOffset = new ModelFormatConverterTopLayer.Collada.InputLocalOffset();
										// Inputs and p elements build up in ar_input and ar_p in
										// document order for the conversion step.
										this.ar_input.Add(inputLocalOffset);
										inputLocalOffset.Read(reader);
										break;
									}
									case "p":
									{
										ModelFormatConverterTopLayer.Collada.P p = new ModelFormatConverterTopLayer.Collada.P();
										this.ar_p.Add(p);
										p.Read(reader);
										break;
									}
									default:
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
										break;
									}
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != string_)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Builds one PolyPoint array per p element, and does nothing unless a vertex
					/// input offset is set. Each point takes dataStride consecutive indices, and
					/// each input's index sits at its offset within that run. For example,
					/// dataStride 3 with vertex at 0, normal at 1 and texcoord at 2, and indices 4
					/// 0 7 5 1 8 6 2 9, give three points; the second has vertex 5, normal 1 and
					/// texcoord 8.
					/// </summary>
					protected override void ConvertToMeshData_Internal()
					{
						if (this.vertexSourceOffset > -1)
						{
							try
							{
								this.arPolyPoints = new System.Collections.ArrayList();
								foreach (ModelFormatConverterTopLayer.Collada.P current in this.ar_p)
								{
									// Integer division drops an incomplete trailing run of
									// indices; a zero dataStride throws and is caught below.
									ModelFormatConverterTopLayer.Collada.PolyPoint[] polygonPoints = new ModelFormatConverterTopLayer.Collada.PolyPoint[current.indices.Length / this.dataStride];
									for (int i = 0; i < polygonPoints.Length; i++)
									{
										ModelFormatConverterTopLayer.Collada.PolyPoint polyPoint = new ModelFormatConverterTopLayer.Collada.PolyPoint();
										// An index whose input offset is -1 stays -1 when handed
										// to SetPolyPointContents.
										int vertexIndex = -1;
										int normalIndex = -1;
										int colorIndex = -1;
										int txcoordIndex = -1;
										vertexIndex = (int)current.indices[this.dataStride * i + this.vertexSourceOffset];
										if (this.normalSourceOffset > -1)
										{
											normalIndex = (int)current.indices[this.dataStride * i + this.normalSourceOffset];
										}
										if (this.colorSourceOffset > -1)
										{
											colorIndex = (int)current.indices[this.dataStride * i + this.colorSourceOffset];
										}
										if (this.txcoordSourceOffset > -1)
										{
											txcoordIndex = (int)current.indices[this.dataStride * i + this.txcoordSourceOffset];
										}
										this.SetPolyPointContents(polyPoint, vertexIndex, normalIndex, colorIndex, txcoordIndex);
										polygonPoints[i] = polyPoint;
									}
									this.arPolyPoints.Add(polygonPoints);
								}
								// The group is dropped when it produced no polygons or when
								// indexOutoffRange is set once the points are built.
								if (this.arPolyPoints.Count == 0 || this.indexOutoffRange)
								{
									this.arPolyPoints = null;
								}
							}
							catch
							{
								// Any exception, such as an index past the end of a p array, drops
								// the whole group rather than part of it.
								this.arPolyPoints = null;
							}
						}
					}
				}

				/// <summary>
				/// A polylist group: one p element whose points are split into faces according to
				/// vcount.
				/// </summary>
				private class Polylist : ModelFormatConverterTopLayer.Collada.Faces
				{
					/// <summary>
					/// Points per face, in face order, as read from the vcount element.
					/// </summary>
					private int[] vcount;

					public Polylist(ModelFormatConverterTopLayer.Collada.Mesh mesh)
					{
						this.mesh = mesh;
					}

					public void Read(System.Xml.XmlTextReader reader)
					{
						string string_ = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
							if (reader.Name == "name")
							{
								this.name = ((reader.Value != null) ? reader.Value.Trim() : reader.Value);
							}
							else if (reader.Name == "count")
							{
								this.count = uint.Parse(reader.Value);
							}
							else if (reader.Name == "material")
							{
								this.material = "#" + this.mesh.geometry.id + reader.Value;
							}
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
								{
									string name;
									switch ((name = reader.Name))
									{
									case "input":
									{
										ModelFormatConverterTopLayer.Collada.InputLocalOffset inputLocalOffset = new ModelFormatConverterTopLayer.Collada.InputLocalOffset();
										this.ar_input.Add(inputLocalOffset);
										inputLocalOffset.Read(reader);
										break;
									}
									case "vcount":
										// A later vcount element replaces an earlier one.
										this.vcount = ModelFormatConverterTopLayer.Collada.ReadIntArrayFromIntArrayElement(reader);
										break;
									case "p":
									{
										ModelFormatConverterTopLayer.Collada.P p = new ModelFormatConverterTopLayer.Collada.P();
										this.ar_p.Add(p);
										p.Read(reader);
										break;
									}
									default:
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
										break;
									}
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != string_)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Only the first p element is used. Face i takes vcount[i] consecutive points,
					/// starting where the previous face ended. For example, dataStride 2 and vcount
					/// 3 4 2 give points 0 to 2, 3 to 6 and 7 to 8. The last face has only two
					/// points and is dropped, but its points are still consumed, so any later faces
					/// stay aligned.
					/// </summary>
					protected override void ConvertToMeshData_Internal()
					{
						if (this.vertexSourceOffset > -1)
						{
							try
							{
								this.arPolyPoints = new System.Collections.ArrayList();
								// Without vcount or without a p element the list stays empty and
								// is set to null below.
								if (this.vcount != null && this.ar_p.Count > 0)
								{
									ModelFormatConverterTopLayer.Collada.P p = (ModelFormatConverterTopLayer.Collada.P)this.ar_p[0];
									int nextPointIndex = 0;
									int[] vertexCounts = this.vcount;
									for (int i = 0; i < vertexCounts.Length; i++)
									{
										int faceVertexCount = vertexCounts[i];
										System.Collections.ArrayList facePoints = new System.Collections.ArrayList();
										for (int j = 0; j < faceVertexCount; j++)
										{
											int pointIndex = nextPointIndex;
											ModelFormatConverterTopLayer.Collada.PolyPoint polyPoint = new ModelFormatConverterTopLayer.Collada.PolyPoint();
											int vertexIndex = -1;
											int normalIndex = -1;
											int colorIndex = -1;
											int txcoordIndex = -1;
											// If the vcount total is larger than the number of
											// points in p, this index runs past the array; the
											// exception is caught and the group is dropped.
											vertexIndex = (int)p.indices[this.dataStride * pointIndex + this.vertexSourceOffset];
											if (this.normalSourceOffset > -1)
											{
												normalIndex = (int)p.indices[this.dataStride * pointIndex + this.normalSourceOffset];
											}
											if (this.colorSourceOffset > -1)
											{
												colorIndex = (int)p.indices[this.dataStride * pointIndex + this.colorSourceOffset];
											}
											if (this.txcoordSourceOffset > -1)
											{
												txcoordIndex = (int)p.indices[this.dataStride * pointIndex + this.txcoordSourceOffset];
											}
											this.SetPolyPointContents(polyPoint, vertexIndex, normalIndex, colorIndex, txcoordIndex);
											facePoints.Add(polyPoint);
											nextPointIndex++;
										}
										// Faces with fewer than three points are not kept.
										if (facePoints.Count > 2)
										{
											ModelFormatConverterTopLayer.Collada.PolyPoint[] facePointArray = new ModelFormatConverterTopLayer.Collada.PolyPoint[facePoints.Count];
											for (int k = 0; k < facePoints.Count; k++)
											{
												facePointArray[k] = (ModelFormatConverterTopLayer.Collada.PolyPoint)facePoints[k];
											}
											this.arPolyPoints.Add(facePointArray);
										}
									}
								}
								if (this.arPolyPoints.Count == 0 || this.indexOutoffRange)
								{
									this.arPolyPoints = null;
								}
							}
							catch
							{
								this.arPolyPoints = null;
							}
						}
					}
				}

				/// <summary>
				/// A triangles group, in which each p element holds a run of triangles.
				/// </summary>
				private class Triangles : ModelFormatConverterTopLayer.Collada.Faces
				{
					public Triangles(ModelFormatConverterTopLayer.Collada.Mesh mesh)
					{
						this.mesh = mesh;
					}

					public void Read(System.Xml.XmlTextReader reader)
					{
						string string_ = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
							if (reader.Name == "name")
							{
								this.name = ((reader.Value != null) ? reader.Value.Trim() : reader.Value);
							}
							else if (reader.Name == "count")
							{
								this.count = uint.Parse(reader.Value);
							}
							else if (reader.Name == "material")
							{
								this.material = "#" + this.mesh.geometry.id + reader.Value;
							}
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
								{
									string name;
									switch ((name = reader.Name))
									{
									case "input":
									{
										ModelFormatConverterTopLayer.Collada.InputLocalOffset inputLocalOffset = new ModelFormatConverterTopLayer.Collada.InputLocalOffset();
										this.ar_input.Add(inputLocalOffset);
										inputLocalOffset.Read(reader);
										break;
									}
									case "p":
									{
										ModelFormatConverterTopLayer.Collada.P p = new ModelFormatConverterTopLayer.Collada.P();
										this.ar_p.Add(p);
										p.Read(reader);
										break;
									}
									default:
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
										break;
									}
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != string_)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}

					/// <summary>
					/// Groups the points of each p three at a time, in order. For example, a p with
					/// 14 indices and dataStride 2 has 7 points, giving two triangles; the seventh
					/// point is dropped because the buffer is created anew for each p.
					/// </summary>
					protected override void ConvertToMeshData_Internal()
					{
						if (this.vertexSourceOffset > -1)
						{
							try
							{
								this.arPolyPoints = new System.Collections.ArrayList();
								foreach (ModelFormatConverterTopLayer.Collada.P current in this.ar_p)
								{
									System.Collections.ArrayList trianglePoints = new System.Collections.ArrayList();
									for (int i = 0; i < current.indices.Length / this.dataStride; i++)
									{
										ModelFormatConverterTopLayer.Collada.PolyPoint polyPoint = new ModelFormatConverterTopLayer.Collada.PolyPoint();
										int vertexIndex = -1;
										int normalIndex = -1;
										int colorIndex = -1;
										int txcoordIndex = -1;
										vertexIndex = (int)current.indices[this.dataStride * i + this.vertexSourceOffset];
										if (this.normalSourceOffset > -1)
										{
											normalIndex = (int)current.indices[this.dataStride * i + this.normalSourceOffset];
										}
										if (this.colorSourceOffset > -1)
										{
											colorIndex = (int)current.indices[this.dataStride * i + this.colorSourceOffset];
										}
										if (this.txcoordSourceOffset > -1)
										{
											txcoordIndex = (int)current.indices[this.dataStride * i + this.txcoordSourceOffset];
										}
										this.SetPolyPointContents(polyPoint, vertexIndex, normalIndex, colorIndex, txcoordIndex);
										trianglePoints.Add(polyPoint);
										// The third point completes a triangle, which is copied
										// into its own array.
										if (trianglePoints.Count == 3)
										{
											ModelFormatConverterTopLayer.Collada.PolyPoint[] trianglePointArray = new ModelFormatConverterTopLayer.Collada.PolyPoint[3];
											for (int j = 0; j < 3; j++)
											{
												trianglePointArray[j] = (ModelFormatConverterTopLayer.Collada.PolyPoint)trianglePoints[j];
											}
											this.arPolyPoints.Add(trianglePointArray);
											// Clearing the buffer starts the next triangle; the
											// copy above keeps the finished one.
											trianglePoints.Clear();
										}
									}
								}
								// The group is dropped when no complete triangle was built or
								// indexOutoffRange is set.
								if (this.arPolyPoints.Count == 0 || this.indexOutoffRange)
								{
									this.arPolyPoints = null;
								}
							}
							catch
							{
								this.arPolyPoints = null;
							}
						}
					}
				}

				private partial class Trifans : ModelFormatConverterTopLayer.Collada.Faces
				{
					public Trifans(ModelFormatConverterTopLayer.Collada.Mesh mesh)
					{
						this.mesh = mesh;
					}

					/// <summary>
					/// Reads a trifans element with the same attribute handling as the other
					/// groups: a trimmed name, a parsed count and a prefixed material, then input
					/// and p children into ar_input and ar_p.
					/// </summary>
					public void Read(System.Xml.XmlTextReader reader)
					{
						string string_ = reader.Name;
						bool isEmptyElement = reader.IsEmptyElement;
						while (reader.MoveToNextAttribute())
						{
							if (reader.Name == "name")
							{
								this.name = ((reader.Value != null) ? reader.Value.Trim() : reader.Value);
							}
							else if (reader.Name == "count")
							{
								this.count = uint.Parse(reader.Value);
							}
							else if (reader.Name == "material")
							{
								this.material = "#" + this.mesh.geometry.id + reader.Value;
							}
						}
						if (!isEmptyElement)
						{
							while (reader.Read())
							{
								switch (reader.NodeType)
								{
								case System.Xml.XmlNodeType.Element:
								{
									string name;
									switch ((name = reader.Name))
									{
									case "input":
									{
										ModelFormatConverterTopLayer.Collada.InputLocalOffset inputLocalOffset = new ModelFormatConverterTopLayer.Collada.InputLocalOffset();
										this.ar_input.Add(inputLocalOffset);
										inputLocalOffset.Read(reader);
										break;
									}
									case "p":
									{
										ModelFormatConverterTopLayer.Collada.P p = new ModelFormatConverterTopLayer.Collada.P();
										this.ar_p.Add(p);
										p.Read(reader);
										break;
									}
									default:
										ModelFormatConverterTopLayer.Collada.DummyRead(reader);
										break;
									}
									break;
								}
								case System.Xml.XmlNodeType.EndElement:
									if (reader.Name != string_)
									{
										throw new System.Exception();
									}
									return;
								}
							}
							throw new System.Exception();
						}
					}
				}
			}
		}
	}
}
