/*
 * Reads a Wavefront OBJ text file into an Object_OBJ for the model designer. ReadOBJ_Old reads the
 * file twice. The first pass counts vertices, normals, texture points and faces per object. The
 * stream is then rewound and a second pass fills exact-sized arrays; the current smoothing group,
 * poly group and material are carried as running state and stamped onto each following face.
 * Afterwards it merges coincident vertices, makes object names unique, picks one face format for
 * the whole file and packs everything into the result. ReadOBJ leaves the parsing to
 * ReadOBJ_Static and repeats only the naming, format choice and packing steps.
 */
using System;
using System.Collections;
using System.Text;

using SlimDX;
using SlimDX.Direct3D9;

using System.Windows.Forms;
using System.IO;


using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public partial class ModelDesigner:IVertexSelector
	{

		public partial class ModelFormatConverterTopLayer
		{
			/// <summary>
			/// Parses fileName into an Object_OBJ, or returns null if any step throws.
			/// objectNameExistsInFile turns true once an "o" line is met in the second pass. smIn
			/// supplies the colour values for materials that usemtl names but no loaded library
			/// defines.
			/// </summary>
			private Object_OBJ ReadOBJ_Old(BaseGraphicWindow graphicWindow, string fileName, string alternativeTextureFilePath, out bool objectNameExistsInFile, SkinMaterial smIn)
			{
				objectNameExistsInFile = false;
				try
				{
					// Collects the distinct corner layouts (codes 0 to 3) met in f lines; near the
					// end they decide retMe.faceFormat.
					ArrayList typesFoundInFile=new ArrayList();

					ArrayList objectNames=new ArrayList();
					// These ar_ and f_ lists get one entry per object, in file order, so entry k
					// of each list belongs to the same object.
					ArrayList ar_arVertices=new ArrayList();
					ArrayList ar_arVertexColors=new ArrayList();
					ArrayList ar_arTexturePoint=new ArrayList();
					ArrayList ar_arNormalPoint=new ArrayList();
					ArrayList f_point=new ArrayList();
					ArrayList f_uvw=new ArrayList();
					ArrayList f_norm=new ArrayList();
					ArrayList ar_smoothGroups=new ArrayList();
					ArrayList ar_polyGroups=new ArrayList();
					ArrayList ar_materials=new ArrayList();
					// Per object, the list of GeneralGroup instances that the values in that
					// object's facePolyGroups index into.
					ArrayList ar_existingPolyGroups=new ArrayList();

					int nVertices=0;
					int nTexturePoints=0;
					int nNormals=0;

					Vector3[] vertex=null;
					Vector3[] vertex_colour=null;
					Vector3[] texturePoint=null;
					Vector3[] normalPoint=null;

					int nObjects=0;
					int index=0;

					// Filled in pass 0 with each object's face count, then used in pass 1 to size
					// faceIndex for each object.
					ArrayList ar_nFaces=new ArrayList();

					FaceInts[] faceIndex=null;
					FaceInts[] faceUVW=null;
					FaceInts[] faceNorm=null;
					int[] faceSmoothGroups=null;
					int[] facePolyGroups=null;
					int[] faceMaterials=null;
					// Running state applied to every following f line. Smoothing group 0 means
					// none and poly group -1 means none. Material 0 means none, n > 0 means
					// skinMaterials[n-1], and n < 0 means skinMaterialsInPending[-n-1].
					int nCurrentSmoothGroup=0;
					// Becomes true after the first s argument that fails to parse, and from then
					// on every later s line sets group 0.
					bool check=false;
					ArrayList ar_objPolyGroups=null;

					ArrayList objPolyGroups=new ArrayList();
					int nCurrentPolyGroup=-1;
					ArrayList skinMaterials=new ArrayList();
					ArrayList texturesFileNameCollection=new ArrayList();
					ArrayList skinMaterialsInPending=new ArrayList();
					SkinMaterial currentMaterialDefinition=null;
					int nCurrentMaterialDefinition=0;
					// The OBJ file's folder; mtllib names are resolved against it.
					string filePath=AnimationStorer.GetFilePathFromFileFullName(fileName);
					// Set when a vn component fails to parse; at the end it discards the face
					// normals of every object.
					bool faceFormatError=false;
					using(StreamReader sr=new StreamReader(fileName,System.Text.Encoding.Default))
					{
						// Pass 0 only counts, so pass 1 can allocate exact-sized arrays before
						// filling them.
						for (int looping=0;looping<2;looping++)
						{

							if (looping==0)
							{
								string s;
								while ((s=sr.ReadLine())!=null)
								{
									// Control characters such as tabs and stray carriage returns
									// are turned into spaces before ReadNextWord tokenises the
									// line.
									char[] lineChars=new char[s.Length];
									for (int myi=0;myi<s.Length;myi++)
									{
										char myCharThing=s[myi];
										if (char.IsControl(myCharThing))
											myCharThing=' ';
										lineChars[myi]=myCharThing;
									}
									int charIndex=-1;
									bool lineEndReached=false;
									string lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
									if (lineMarker != string.Empty)
									{
										// Every marker comparison ignores case, so "V" and "v" are
										// counted alike.
										if (string.Compare(lineMarker,"V",true)==0)
										{
											nVertices++;
										} else if (string.Compare(lineMarker,"VN",true)==0)
										{
											nNormals++;
										} else if (string.Compare(lineMarker,"VT",true)==0)
										{
											nTexturePoints++;
										} else if (string.Compare(lineMarker,"F",true)==0)
										{
											// index counts the faces of the object currently being
											// read.
											index++;
										} else if (string.Compare(lineMarker,"O",true)==0)
										{
											// The first o line does not close an object, so faces
											// before it and faces up to the second o line all
											// belong to object 0. Each later o line stores the
											// running count and restarts it.
											nObjects++;
											if (nObjects>1)
											{
												ar_nFaces.Add(index);
												index=0;
											}
										}
									}
								}
								// Closes the last object; a file with no o lines leaves a single
								// total here.
								ar_nFaces.Add(index);
							}
							else
							{
								// The vertex arrays are allocated once for the whole file, and the
								// counters reset to serve as write positions. Vertices are
								// therefore numbered across the whole file, not per object.
								vertex=new Vector3[nVertices];
								vertex_colour=new Vector3[nVertices];
								nVertices=0;

								normalPoint=new Vector3[nNormals];
								nNormals=0;

								texturePoint=new Vector3[nTexturePoints];
								nTexturePoints=0;

								index=0;

								// Sized for object 0. The UVW, normal, smoothing, poly group and
								// material arrays stay null until the first face that needs them.
								faceIndex=new FaceInts[(int)ar_nFaces[0]];
								faceUVW=null;
								faceNorm=null;
								faceMaterials=null;
								objPolyGroups=new ArrayList();
								faceSmoothGroups=null;
								facePolyGroups=null;

								// Rewinds so the second pass rereads the file from its start.
								sr.BaseStream.Position = 0;

								float[] point=new float[3];
								// cP holds the optional per-vertex colour; each v line resets it
								// to (0,0,1).
								float[] cP=new float[3]{0,0,1};
								float[] normalP=new float[3];
								float[] textureP=new float[3];
								string s;
								while ((s=sr.ReadLine())!=null)
								{
									char[] lineChars=new char[s.Length];
									for (int myi=0;myi<s.Length;myi++)
									{
										char myCharThing=s[myi];
										if (char.IsControl(myCharThing))
											myCharThing=' ';
										lineChars[myi]=myCharThing;
									}
									int charIndex=-1;
									bool lineEndReached=false;
									string lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
									// Lines whose marker starts with # or $, and these curve and
									// surface keywords, are dropped before any dispatch.
									if ((lineMarker!=string.Empty) &&
										(lineMarker[0]!='#') &&
										(lineMarker[0]!='$') &&
										(string.Compare(lineMarker,"BEVEL",true)!=0) &&
										(string.Compare(lineMarker,"BMAT",true)!=0) &&
										(string.Compare(lineMarker,"C_INTERP",true)!=0) &&
										(string.Compare(lineMarker,"CON",true)!=0) &&
										(string.Compare(lineMarker,"CSTYPE",true)!=0) &&
										(string.Compare(lineMarker,"CTECH",true)!=0) &&
										(string.Compare(lineMarker,"CURV",true)!=0) &&
										(string.Compare(lineMarker,"CURV2",true)!=0) &&
										(string.Compare(lineMarker,"D_INTERP",true)!=0) &&
										(string.Compare(lineMarker,"DEG",true)!=0) &&
										(string.Compare(lineMarker,"END",true)!=0) 
										)
									{
										// Each f line becomes one FaceInts entry that holds all of
										// its corners, however many there are.
										if (string.Compare(lineMarker,"F",true)==0)
										{ // This doesn't split faces.
											while (lineEndReached==false)
											{
												lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
												if (lineMarker!=string.Empty)
												{
													int point1Index=-1;
													int point2Index=-1;
													// Records the first and the last slash in the corner
													// token; with more than two slashes, point2Index
													// ends on the last one.
													for (int lp2=0;lp2<lineMarker.Length;lp2++)
													{
														if (lineMarker[lp2]=='/')
														{
															if (point1Index==-1) 
																point1Index=lp2;
															else
																point2Index=lp2;
														}
													}
													string vertexIndexString=null;
													string textureIndexString=null;
													string normalIndexString=null;
													// Splitting examples: "7" gives vertex only and
													// "7/3" gives vertex and texture. "7//2" gives
													// vertex and normal, because adjacent slashes leave
													// no texture text, and "7/3/2" gives all three. A
													// token that starts with '/' leaves no vertex index
													// and throws, which abandons the whole read.
													if (point1Index == -1)
													{
														vertexIndexString=lineMarker;
													}
													else if (point1Index > 0)
													{												
														vertexIndexString=lineMarker.Substring(0,point1Index);
														if (point2Index == -1)
														{
															textureIndexString=lineMarker.Substring(point1Index+1,lineMarker.Length-point1Index-1);
														}
														else
														{
															if ((point2Index-point1Index)>0)
															{
																if ((point2Index-point1Index)>1)
																	textureIndexString=lineMarker.Substring(point1Index+1,point2Index-point1Index-1);
																normalIndexString=lineMarker.Substring(point2Index+1,lineMarker.Length - point2Index-1);
															}
														}
													}
												
													if (vertexIndexString == null || vertexIndexString == string.Empty) 
														throw new Exception();
												
													// Codes: 0 vertex only, 1 vertex and normal, 2
													// vertex and texture, 3 all three. The trailing
													// comments mark texture and normal presence.
													int faceType=-1;
													if (textureIndexString == null)
													{
														if (normalIndexString == null) faceType=0;
														else faceType=1;
													}
													else if (normalIndexString == null)
													{
														faceType=2;
													}
													else
													{
														faceType=3;
													}
													if (!typesFoundInFile.Contains(faceType))
														typesFoundInFile.Add(faceType);
												
													if (faceType==0) // 0/0/0
													{
													
													
														// Negative OBJ indices count back from the vertices
														// read so far. With 10 vertices read, -1 becomes 10,
														// and the shift from 1-based to 0-based gives 9, the
														// last vertex. A positive index simply loses one.
														int vertexIndex=int.Parse(vertexIndexString);
														if (vertexIndex<0)
															vertexIndex=(nVertices+1) + vertexIndex;
													
														FaceInts.AddPoint(ref faceIndex[index], vertexIndex-1);
													}
													else if (faceType==1) // 0/0/1
													{
													
														int vertexIndex=int.Parse(vertexIndexString);
														if (vertexIndex<0)
															vertexIndex=(nVertices+1) + vertexIndex;
													
														FaceInts.AddPoint(ref faceIndex[index],  vertexIndex-1);
													
													
													
														int normalIndex=int.Parse(normalIndexString);
														if (normalIndex<0)
														{
															normalIndex=(nNormals+1) + normalIndex;
														}
													
														if (faceNorm==null)
														{
															// Sized to the object's full face count on first
															// need; faces without normals keep the array's
															// default entry.
															faceNorm=new FaceInts[faceIndex.Length];
														}
														FaceInts.AddPoint(ref faceNorm[index], normalIndex-1);
													
													}
													else if (faceType==2) // 0/1/0
													{
													
														int vertexIndex=int.Parse(vertexIndexString);
														if (vertexIndex<0)
															vertexIndex=(nVertices+1) + vertexIndex;
													
														FaceInts.AddPoint(ref faceIndex[index],  vertexIndex-1);
													
														int uvwIndex=int.Parse(textureIndexString);
														// Texture indices are resolved the same way, against
														// the texture points read so far.
														if (uvwIndex<0)
															uvwIndex=(nTexturePoints+1) + uvwIndex;
													
														if (faceUVW==null)
														{
															faceUVW=new FaceInts[faceIndex.Length];
														}
														FaceInts.AddPoint(ref faceUVW[index], uvwIndex-1);
													
													}
													else if (faceType==3) // 0/1/1
													{
													
														int vertexIndex=int.Parse(vertexIndexString);
														if (vertexIndex<0)
															vertexIndex=(nVertices+1) + vertexIndex;
													
														FaceInts.AddPoint(ref faceIndex[index],  vertexIndex-1);
													
														int uvwIndex=int.Parse(textureIndexString);
														if (uvwIndex<0)
															uvwIndex=(nTexturePoints+1) + uvwIndex;
													
														if (faceUVW==null)
														{
															faceUVW=new FaceInts[faceIndex.Length];
														}
														FaceInts.AddPoint(ref faceUVW[index], uvwIndex-1);
													
													
														int normalIndex=int.Parse(normalIndexString);
														if (normalIndex<0)
														{
															normalIndex=(nNormals+1) + normalIndex;
														}
													
														if (faceNorm==null)
														{
															faceNorm=new FaceInts[faceIndex.Length];
														}
														FaceInts.AddPoint(ref faceNorm[index], normalIndex-1);
													
													}
												}
											}
											// Per-face smoothing, poly group and material arrays
											// are only created when a face first needs them. Faces
											// before that keep 0 in the smoothing and material
											// arrays.
											if (nCurrentSmoothGroup != 0)
											{
												if (faceSmoothGroups==null)
												{
													faceSmoothGroups=new int[faceIndex.Length];
												}
												faceSmoothGroups[index]=nCurrentSmoothGroup;
											}
											if (nCurrentPolyGroup>-1)
											{
												if (facePolyGroups==null)
												{
													facePolyGroups=new int[faceIndex.Length];
													// Filled with -1 so faces read before any g line, or
													// after a bare g line, stay ungrouped.
													for (int lp2=0;lp2<facePolyGroups.Length;lp2++)
													{
														facePolyGroups[lp2]=-1;
													}
												}
												facePolyGroups[index]=nCurrentPolyGroup;
											}
											if (nCurrentMaterialDefinition!=0)
											{
												if (faceMaterials==null)
												{
													faceMaterials=new int[faceIndex.Length];
												}
												faceMaterials[index]=nCurrentMaterialDefinition;
											}

						
					
					
					
					
											// Moves to the next face slot. Pass 0 counted f lines
											// at the same o boundaries, so the slot fits the array
											// sized from ar_nFaces.
											index++;
										}			
										else if (string.Compare(lineMarker,"G",true)==0)
										{ // This doesn't split faces.

											// Gathers the remaining text through ReadRestOfTheLine
											// and keeps only non-empty trimmed pieces.
											ArrayList polyGroupNames=new ArrayList();
											while (lineEndReached==false)
											{
												lineMarker=ReadRestOfTheLine(lineChars, ref charIndex, ref lineEndReached);
												string nextPolyGroup=lineMarker.Trim();
												if (nextPolyGroup != string.Empty) polyGroupNames.Add(nextPolyGroup);
											}
											// A g line with no name clears the current group.
											if (polyGroupNames.Count == 0)
											{
												ar_objPolyGroups=null;
												nCurrentPolyGroup=-1;
											}
											else
											{
												ar_objPolyGroups=new ArrayList();
												// Only the first name is used, because the loop
												// breaks after it. It is matched case-sensitively
												// against this object's groups or appended to them.
												// nCurrentPolyGroup becomes its position in
												// objPolyGroups.
												foreach (string nextPolyGroupName in polyGroupNames)
												{
													GeneralGroup existingGroup=null;
													for (int lp2=0;lp2<objPolyGroups.Count;lp2++)
													{
														GeneralGroup polyGroup=(GeneralGroup)objPolyGroups[lp2];
														if ((polyGroup.name != string.Empty) && (String.Compare(polyGroup.name,nextPolyGroupName,false)==0))
														{
															existingGroup=polyGroup;
															nCurrentPolyGroup=lp2;
															break;
														}
													}
													if (existingGroup == null)
													{
														nCurrentPolyGroup=objPolyGroups.Count;
														existingGroup=new GeneralGroup(nextPolyGroupName);
														objPolyGroups.Add(existingGroup);
													}
													ar_objPolyGroups.Add(existingGroup);
													break;
												}
											}
										} 
									
										else if (	string.Compare(lineMarker,"HOLE",true)==0 ||
											string.Compare(lineMarker,"L",true)==0 ||
											string.Compare(lineMarker,"LOD",true)==0 ||
											string.Compare(lineMarker,"MG",true)==0
											)
										{
										
										}  
									
										else if (string.Compare(lineMarker,"MTLLIB",true)==0)
										{
										
											// The library name is the trimmed rest of the line.
											// Its folder part is dropped and the OBJ file's folder
											// is used instead, so the .mtl file is looked for
											// beside the OBJ.
											string sMatLib="";
											for (int lp2=charIndex+1;lp2<lineChars.Length;lp2++)
											{
												sMatLib=sMatLib+lineChars[lp2];
											}
											sMatLib=sMatLib.Trim();
											if (sMatLib!="")
											{
												sMatLib=AnimationStorer.GetFileNameFromFullName(sMatLib);
												sMatLib=filePath+sMatLib;

												// Loaded materials are appended in library order,
												// which is the order positive usemtl indices refer
												// to. Texture file names are made unique across all
												// libraries read for this file.
												foreach (SkinMaterial material in ReadOBJMaterial(graphicWindow,sMatLib,alternativeTextureFilePath))
												{
													skinMaterials.Add(material);
													if ( (material.fileNameOnObject != null) && (material.fileNameOnObject != string.Empty) )
													{
														material.fileNameOnObject=AnimationStorer.GetUniqueFileName(material.fileNameOnObject, texturesFileNameCollection,(string)null);
														texturesFileNameCollection.Add(material.fileNameOnObject);
													}
												}
											}
										} 
										else if (string.Compare(lineMarker,"O",true)==0)
										{
											objectNameExistsInFile=true;
										
											// The object name is the trimmed rest of the line and
											// may be empty.
											string objectName="";
											for (int lp2=charIndex+1;lp2<lineChars.Length;lp2++)
											{
												objectName=objectName+lineChars[lp2];
											}
											objectName=objectName.Trim();
											objectNames.Add(objectName);
										
											// From the second o line on, the finished object's
											// arrays are pushed and the per-object state is reset.
											// The vertex, colour, texture and normal arrays pushed
											// are the same file-wide references for every object.
											if (objectNames.Count>1)
											{
												ar_arVertices.Add(vertex);
												ar_arVertexColors.Add(vertex_colour);
												ar_arTexturePoint.Add(texturePoint);
												ar_arNormalPoint.Add(normalPoint);
												f_point.Add(faceIndex);
												f_uvw.Add(faceUVW);
												f_norm.Add(faceNorm);
												ar_smoothGroups.Add(faceSmoothGroups);
												ar_polyGroups.Add(facePolyGroups);
												ar_existingPolyGroups.Add(objPolyGroups);
												ar_materials.Add(faceMaterials);
											
												index=0;
												// objectNames.Count-1 is the index of the object now
												// starting, which matches the order of ar_nFaces
												// from pass 0.
												faceIndex=new FaceInts[(int)ar_nFaces[objectNames.Count-1]];
												faceUVW=null;
												faceNorm=null;
												faceSmoothGroups=null;
												facePolyGroups=null;
												faceMaterials=null;
												objPolyGroups=new ArrayList();
												ar_objPolyGroups=null;
												nCurrentSmoothGroup=0;
												nCurrentPolyGroup=-1;
												currentMaterialDefinition=null;
												nCurrentMaterialDefinition=0;
											}					
										} 
										else if (	string.Compare(lineMarker,"P",true)==0 ||
											string.Compare(lineMarker,"PARM",true)==0
											)
										{
										
										} 
									
										else if (string.Compare(lineMarker,"S",true)==0)
										{

											lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
											// "s off", or any s line after an earlier parse
											// failure, gives group 0. Numbers are parsed as 64-bit
											// values and then cast to int.
											if ((check==true)	|| (string.Compare(lineMarker,"OFF",true)==0)) 
												nCurrentSmoothGroup=0;
											else
												try
												{
													nCurrentSmoothGroup=(int)Int64.Parse(lineMarker);
												}
												catch
												{										
													check=true;
													// The offending token is shown only in debug mode;
													// reading goes on.
													if (this.graphicWindow.Debuging)
														MessageBox.Show(lineMarker);
												
													nCurrentSmoothGroup=0;
												}
										} 
										else if (	string.Compare(lineMarker,"SCRV",true)==0 ||
											string.Compare(lineMarker,"SHADOW_OBJ",true)==0 ||
											string.Compare(lineMarker,"SP",true)==0 ||
											string.Compare(lineMarker,"STECH",true)==0 ||
											string.Compare(lineMarker,"STEP",true)==0 ||
											string.Compare(lineMarker,"SURF",true)==0 ||
											string.Compare(lineMarker,"TRACE_OBJ",true)==0 ||
											string.Compare(lineMarker,"TRIM",true)==0

											)
										{
										
										} 
									
										else if (string.Compare(lineMarker,"USEMTL",true)==0)
										{
											// Lookup order is the loaded library materials first
											// (positive index), then materials already invented
											// for unknown names (negative index). Otherwise a new
											// material is invented.
											currentMaterialDefinition=null;
											nCurrentMaterialDefinition=0;
										
											string materialName="";
											for (int lp2=charIndex+1;lp2<lineChars.Length;lp2++)
											{
												materialName=materialName+lineChars[lp2];
											}
											materialName=materialName.Trim();
											for (int lp2=0;lp2<skinMaterials.Count;lp2++)
											{
												SkinMaterial definition=(SkinMaterial)skinMaterials[lp2];
												if (String.Compare(definition.name,materialName,true)==0)
												{
													currentMaterialDefinition=definition;
													nCurrentMaterialDefinition=lp2+1;
													break;
												}

											}
											if (currentMaterialDefinition==null)
											{
												for (int lp2=0;lp2<skinMaterialsInPending.Count;lp2++)
												{
													SkinMaterial definition=(SkinMaterial)skinMaterialsInPending[lp2];
													if (String.Compare(definition.name,materialName,true)==0)
													{
														currentMaterialDefinition=definition;
														nCurrentMaterialDefinition=-(lp2+1);
														break;
													}

												}
												if (currentMaterialDefinition==null)
												{
													// An unknown name gets a new material with smIn's
													// diffuse, ambient, emissive, specular and power. It
													// is kept in the pending list and referenced as
													// -Count; for example, the second invented material
													// is -2.
													currentMaterialDefinition=new SkinMaterial(materialName);
													currentMaterialDefinition.material.Diffuse=smIn.material.Diffuse;
													currentMaterialDefinition.material.Ambient=smIn.material.Ambient;
													currentMaterialDefinition.material.Emissive=smIn.material.Emissive;
													currentMaterialDefinition.material.Specular=smIn.material.Specular;
													currentMaterialDefinition.material.Power=smIn.material.Power;
													skinMaterialsInPending.Add(currentMaterialDefinition);
													nCurrentMaterialDefinition=-skinMaterialsInPending.Count;

												}
											}
										} 
									
										else if (string.Compare(lineMarker,"V",true)==0)
										{
										
											cP[0]=0;
											cP[1]=0;
											cP[2]=1;
											// All three coordinates are required; a short line
											// throws and the whole read returns null.
											for (int lp2=0;lp2<3;lp2++)
											{
												if (lineEndReached==true) throw new Exception();
												lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
												point[lp2]=My3DUtil.CorrectFloatValue(float.Parse(lineMarker));
											
											}
										
											// Up to three optional colour values may follow; any
											// that are missing keep the (0,0,1) default.
											for (int lp2=0;lp2<3;lp2++)
											{
												if (lineEndReached==true) break;
												lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
												if (lineMarker == null) break;
												cP[lp2]=My3DUtil.CorrectFloatValue(float.Parse(lineMarker));
											}
										
										
											vertex[nVertices].X=point[0];
											vertex[nVertices].Y=point[1];
											vertex[nVertices].Z=point[2];
										
											vertex_colour[nVertices].X=cP[0];
											vertex_colour[nVertices].Y=cP[1];
											vertex_colour[nVertices].Z=cP[2];
										
											nVertices++;
										
											// Passing BaseComponent.maxNumberVertices aborts the
											// read.
											if (nVertices>BaseComponent.maxNumberVertices)
											{
												throw new Exception();
											}
										} 
									
										else if (string.Compare(lineMarker,"VN",true)==0)
										{
											// A short vn line throws. A component that fails to
											// parse keeps the value normalP held from the previous
											// vn line and sets faceFormatError.
											for (int lp2=0;lp2<3;lp2++)
											{
												if (lineEndReached==true) throw new Exception();
												lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
												try
												{
													float pz=My3DUtil.CorrectFloatValue(float.Parse(lineMarker));
													normalP[lp2]=pz;
												}
												catch
												{
													faceFormatError=true;
												}
											}
										
											normalPoint[nNormals].X=normalP[0];
											normalPoint[nNormals].Y=normalP[1];
											normalPoint[nNormals].Z=normalP[2];
											nNormals++;
										} 
									
										else if (string.Compare(lineMarker,"VT",true)==0)
										{
											// Up to three values are read. Missing ones keep what
											// textureP held from the previous vt line, or zero on
											// the first.
											for (int lp2=0;lp2<3;lp2++)
											{
												if (lineEndReached==true) break;
												lineMarker=ReadNextWord(lineChars, ref charIndex, ref lineEndReached);
												textureP[lp2]=My3DUtil.CorrectFloatValue(float.Parse(lineMarker));
											
											}
										
											texturePoint[nTexturePoints].X=textureP[0];
											texturePoint[nTexturePoints].Y=textureP[1];
											texturePoint[nTexturePoints].Z=textureP[2];
											nTexturePoints++;
										} 
									
										else if (string.Compare(lineMarker,"VP",true)==0)
										{
										
										} 
									}
								}
							}
						}
					}
					// Pushes the last object, or the only one, since no following o line closes
					// it.
					ar_arVertices.Add(vertex);
					ar_arVertexColors.Add(vertex_colour);
					ar_arTexturePoint.Add(texturePoint);
					ar_arNormalPoint.Add(normalPoint);
					f_point.Add(faceIndex);
					f_uvw.Add(faceUVW);
					f_norm.Add(faceNorm);
					ar_smoothGroups.Add(faceSmoothGroups);
					ar_polyGroups .Add(facePolyGroups);
					ar_existingPolyGroups.Add(objPolyGroups);
					ar_materials.Add(faceMaterials);

					// Vertices closer than epsilon on every axis are merged into one.
					float epsilon=0.0000000001f;

					// Every ar_arVertices entry is the same file-wide array, so each iteration
					// compacts it the same way. The compacted array replaces entry lp2, and only
					// object lp2's faces are remapped.
					for (int lp2=0;lp2<ar_arVertices.Count;lp2++)
					{
						Vector3[] localVertex=(Vector3[])ar_arVertices[lp2];
						Vector3[] localVertexColor=(Vector3[])ar_arVertexColors[lp2];

						bool[] skip=new bool[localVertex.Length];
						int[] redirectIndex=new int[localVertex.Length];
						bool foundReusables=false;

						ArrayList skippedVertices=new ArrayList();
						ArrayList skippedColors=new ArrayList();

						// Example: vertices A, B, A' with A' equal to A give skip [F,F,T],
						// redirectIndex [0,1,0] and the compacted list [A,B]. A face 0,1,2 then
						// becomes 0,1,0. The colour of the first occurrence is kept.
						for (int lp3=0;lp3<localVertex.Length;lp3++)
						{
							if (skip[lp3]==false)
							{
								Vector3 vec1=localVertex[lp3];
								redirectIndex[lp3]=skippedVertices.Count;
								skippedVertices.Add(vec1);
								skippedColors.Add(localVertexColor[lp3]);
								for (int lp4=lp3+1;lp4<localVertex.Length;lp4++)
								{
									Vector3 vec2=localVertex[lp4];
									if (	(Math.Abs(vec2.X-vec1.X)<epsilon) && 
										(Math.Abs(vec2.Y-vec1.Y)<epsilon) && 
										(Math.Abs(vec2.Z-vec1.Z)<epsilon))
									{
										redirectIndex[lp4]=redirectIndex[lp3];
										skip[lp4]=true;
										foundReusables=true;
									}
								}

							}
						}
						if (foundReusables)
						{
							localVertex=new Vector3[skippedVertices.Count];
							localVertexColor=new Vector3[skippedVertices.Count];
							for (int lp3=0;lp3<skippedVertices.Count;lp3++)
							{
								localVertex[lp3]=(Vector3)skippedVertices[lp3];
								localVertexColor[lp3]=(Vector3)skippedColors[lp3];
							}
							ar_arVertices[lp2]=localVertex;
							ar_arVertexColors[lp2]=localVertexColor;
							faceIndex=(FaceInts[])f_point[lp2];
							if (faceIndex!=null)
							{
								if (faceIndex.Length!=0)
								{
									for (int lp3=0;lp3<faceIndex.Length;lp3++)
									{
										// The first four corners are held in point0..point3 and
										// any further ones in points starting at index 0. Only
										// vertex indices are remapped; texture and normal indices
										// are left as read.
										for (int lp4=0;lp4<((FaceInts)faceIndex[lp3]).numCount;lp4++)
										{
											switch (lp4)
											{
											case 0 : faceIndex[lp3].point0=redirectIndex[faceIndex[lp3].point0];break;
											case 1 : faceIndex[lp3].point1=redirectIndex[faceIndex[lp3].point1];break;
											case 2 : faceIndex[lp3].point2=redirectIndex[faceIndex[lp3].point2];break;
											case 3 : faceIndex[lp3].point3=redirectIndex[faceIndex[lp3].point3];break;
											default : faceIndex[lp3].points[lp4-4]=redirectIndex[(int)faceIndex[lp3].points[lp4-4]];break;

											}
										}
									} 
								}
							}
						}
						skippedVertices.Clear();
					}

					Object_OBJ retMe=new Object_OBJ();
					// A file with no o lines yields one object named "Object".
					if (objectNames.Count==0)
					{
						objectNames.Add("Object");
					}
					// Each name that appears again later is replaced through
					// My3DUtil.GetUniqueName, and the last occurrence keeps the original. For
					// example, Box, Box becomes a renamed first entry and Box.
					for (int lp2=0;lp2<objectNames.Count;lp2++)
					{
						bool dup=false;
						for (int lp3=lp2+1;lp3<objectNames.Count;lp3++)
						{
							if ((string)objectNames[lp2]==(string)objectNames[lp3]) 
							{
								dup=true;
								break;
							}
						}
						if (dup)
						{
							string uniqueName=My3DUtil.GetUniqueName(objectNames,(string)objectNames[lp2]);
							objectNames[lp2]=uniqueName;
						}
					}
					retMe.objectNames=objectNames;
					if ( (objectNames.Count>0) &&  ((string)objectNames[0]!=string.Empty) )
					{
						retMe.objectName=(string)objectNames[0];
					}
					// Picks one layout for all faces. Any vertex-only corner gives 0, and 1
					// together with 2 gives 0. 1 without 2 gives 1, 2 without 1 gives 2, and 3
					// alone gives 3. For example, layouts 1 and 3 give 1, and 2 and 3 give 2.
					int defaultFaceFormat=-1;
					if (typesFoundInFile.Contains(0)) // 0/0/0
					{
						defaultFaceFormat=0;
					}
					else 
					{
						if (typesFoundInFile.Contains(1)) // 0/0/1
						{
							if (typesFoundInFile.Contains(2)) // 0/1/0
							{
								defaultFaceFormat=0;
							}
							else
							{
								defaultFaceFormat=1;
							}
						}
						else
						{
							if (typesFoundInFile.Contains(2)) // 0/1/0
							{
								if (typesFoundInFile.Contains(1)) // 0/0/1
								{
									defaultFaceFormat=0;
								}
								else
								{
									defaultFaceFormat=2;
								}
							}
							else
							{
								if (typesFoundInFile.Contains(3)) // 0/1/1
								{
									defaultFaceFormat=3;
								}

							}
						}
					}
					// No face layout at all, as in a file without f lines, throws and yields null.
					if (defaultFaceFormat==-1) throw new Exception();
					retMe.faceFormat=defaultFaceFormat;

					Vector3[] vertexCheck=null;
					Vector3[] vertexColorCheck=null;

					Vector3[] arTexturePointsCheck=null;

					Vector3[] arNormalsCheck=null;

					// Every object gets entry 0's file-wide vertex and colour arrays, so the
					// global face indices stay valid. Texture points are attached only for formats
					// 2 and 3, normals only for 1 and 3; otherwise the entry is null.
					for (int lp2=0;lp2<objectNames.Count;lp2++)
					{
						Vector3[] arVertices;
						Vector3[] arVerticesColor;
						if (lp2==0)
						{
							arVertices=(Vector3[])ar_arVertices[lp2];
							vertexCheck=arVertices;
							arVerticesColor=(Vector3[])ar_arVertexColors[lp2];
							vertexColorCheck=arVerticesColor;


						}
						else
						{
							arVertices=vertexCheck;
							arVerticesColor=vertexColorCheck;

						}


						retMe.ar_vPoints.Add(arVertices);
						retMe.ar_vPoints_Color.Add(arVerticesColor);


						Vector3[] arTexturePoints=null;
						if (defaultFaceFormat==2 ||
							defaultFaceFormat==3)
						{
							if (lp2==0)
							{
								arTexturePoints=(Vector3[])ar_arTexturePoint[lp2];
								arTexturePointsCheck=arTexturePoints;
							}
							else
							{
								arTexturePoints=arTexturePointsCheck;
							}
						}
						retMe.ar_vTexturePoints.Add(arTexturePoints);

						Vector3[] arNormalPoints=null;
						if (defaultFaceFormat==1 ||
							defaultFaceFormat==3)
						{
							if (lp2==0)
							{
								arNormalPoints=(Vector3[])ar_arNormalPoint[lp2];
								arNormalsCheck=arNormalPoints;

							}
							else
							{
								arNormalPoints=arNormalsCheck;

							}
						}
						retMe.ar_vNormals.Add(arNormalPoints);
					}

					// A single unreadable vn value drops the face normals of every object.
					if (faceFormatError)
					{
						for (int lp2=0;lp2<f_norm.Count;lp2++)
						{
							f_norm[lp2]=null;
						}
					}

					// Face, group and material lists are passed on as built, one entry per object.
					retMe.ar_arFaceIndices=f_point;
					retMe.ar_arFaceUVWs=f_uvw;
					retMe.ar_arFaceNormals=f_norm;
					retMe.ar_faceSmoothGroups=ar_smoothGroups;
					retMe.ar_arPolyGroups=ar_polyGroups;
					retMe.ar_existingPolyGroups=ar_existingPolyGroups;
					retMe.ar_faceMaterials=ar_materials;
					retMe.skinMaterials=skinMaterials;
					retMe.skinMaterialsInPending=skinMaterialsInPending;

					return retMe;
				}
				catch(Exception e)
				{
					// The exception is shown only when Debuging is set; either way the caller gets
					// null.
					if (this.graphicWindow.Debuging)
						MessageBox.Show(e.ToString());
				}
				return null;
			}

			/// <summary>
			/// Gives the same result shape as ReadOBJ_Old, but ReadOBJ_Static does the parsing and
			/// this method only finishes the result. It returns null when ReadOBJ_Static reports
			/// failure or when anything throws.
			/// </summary>
			private Object_OBJ ReadOBJ(BaseGraphicWindow graphicWindow, string fileName, string alternativeTextureFilePath, out bool objectNameExistsInFile, SkinMaterial smIn)
			{
				objectNameExistsInFile = false;
				try
				{
					// These lists are placeholders; as out arguments, ReadOBJ_Static must assign
					// every one of them before returning.
					ArrayList typesFoundInFile=new ArrayList();

					ArrayList objectNames=new ArrayList();
					ArrayList ar_arVertices=new ArrayList();
					ArrayList ar_arVertexColors=new ArrayList();
					ArrayList ar_arTexturePoint=new ArrayList();
					ArrayList ar_arNormalPoint=new ArrayList();
					ArrayList f_point=new ArrayList();
					ArrayList f_uvw=new ArrayList();
					ArrayList f_norm=new ArrayList();
					ArrayList ar_smoothGroups=new ArrayList();
					ArrayList ar_polyGroups=new ArrayList();
					ArrayList ar_materials=new ArrayList();
					ArrayList ar_existingPolyGroups=new ArrayList();
					ArrayList skinMaterials=new ArrayList();
					ArrayList skinMaterialsInPending=new ArrayList();

					bool faceFormatError=false;
					// The first argument is passed as false. The out values feed the same assembly
					// steps that follow the parsing in ReadOBJ_Old.
					bool ok=ReadOBJ_Static( false, graphicWindow, fileName, alternativeTextureFilePath, out objectNameExistsInFile , smIn
						, out typesFoundInFile
						, out objectNames
						, out ar_arVertices
						, out ar_arVertexColors
						, out ar_arTexturePoint
						, out ar_arNormalPoint
						, out f_point
						, out f_uvw
						, out f_norm
						, out ar_smoothGroups
						, out ar_polyGroups
						, out ar_materials
						, out ar_existingPolyGroups
						, out skinMaterials
						, out skinMaterialsInPending
						, out faceFormatError
						);

					if (ok)
					{

						Object_OBJ retMe=new Object_OBJ();
						// A result with no object names still gets one object, named "Object".
						if (objectNames.Count==0)
						{
							objectNames.Add("Object");
						}
						// Earlier duplicates are renamed and the last occurrence keeps its name.
						for (int lp2=0;lp2<objectNames.Count;lp2++)
						{
							bool dup=false;
							for (int lp3=lp2+1;lp3<objectNames.Count;lp3++)
							{
								if ((string)objectNames[lp2]==(string)objectNames[lp3]) 
								{
									dup=true;
									break;
								}
							}
							if (dup)
							{
								string uniqueName=My3DUtil.GetUniqueName(objectNames,(string)objectNames[lp2]);
								objectNames[lp2]=uniqueName;
							}
						}
						retMe.objectNames=objectNames;
						if ( (objectNames.Count>0) &&  ((string)objectNames[0]!=string.Empty) )
						{
							retMe.objectName=(string)objectNames[0];
						}
						// Same choice table as in ReadOBJ_Old, and no layouts at all throws.
						int defaultFaceFormat=-1;
						if (typesFoundInFile.Contains(0)) // 0/0/0
						{
							defaultFaceFormat=0;
						}
						else 
						{
							if (typesFoundInFile.Contains(1)) // 0/0/1
							{
								if (typesFoundInFile.Contains(2)) // 0/1/0
								{
									defaultFaceFormat=0;
								}
								else
								{
									defaultFaceFormat=1;
								}
							}
							else
							{
								if (typesFoundInFile.Contains(2)) // 0/1/0
								{
									if (typesFoundInFile.Contains(1)) // 0/0/1
									{
										defaultFaceFormat=0;
									}
									else
									{
										defaultFaceFormat=2;
									}
								}
								else
								{
									if (typesFoundInFile.Contains(3)) // 0/1/1
									{
										defaultFaceFormat=3;
									}

								}
							}
						}
						if (defaultFaceFormat==-1) throw new Exception();
						retMe.faceFormat=defaultFaceFormat;

						Vector3[] vertexCheck=null;
						Vector3[] vertexColorCheck=null;

						Vector3[] arTexturePointsCheck=null;

						Vector3[] arNormalsCheck=null;

						// Only entry 0 of the vertex, colour, texture and normal lists is read,
						// and it is shared by every object.
						for (int lp2=0;lp2<objectNames.Count;lp2++)
						{
							Vector3[] arVertices;
							Vector3[] arVerticesColor;
							if (lp2==0)
							{
								arVertices=(Vector3[])ar_arVertices[lp2];
								vertexCheck=arVertices;
								arVerticesColor=(Vector3[])ar_arVertexColors[lp2];
								vertexColorCheck=arVerticesColor;


							}
							else
							{
								arVertices=vertexCheck;
								arVerticesColor=vertexColorCheck;

							}


							retMe.ar_vPoints.Add(arVertices);
							retMe.ar_vPoints_Color.Add(arVerticesColor);


							Vector3[] arTexturePoints=null;
							if (defaultFaceFormat==2 ||
								defaultFaceFormat==3)
							{
								if (lp2==0)
								{
									arTexturePoints=(Vector3[])ar_arTexturePoint[lp2];
									arTexturePointsCheck=arTexturePoints;
								}
								else
								{
									arTexturePoints=arTexturePointsCheck;
								}
							}
							retMe.ar_vTexturePoints.Add(arTexturePoints);

							Vector3[] arNormalPoints=null;
							if (defaultFaceFormat==1 ||
								defaultFaceFormat==3)
							{
								if (lp2==0)
								{
									arNormalPoints=(Vector3[])ar_arNormalPoint[lp2];
									arNormalsCheck=arNormalPoints;

								}
								else
								{
									arNormalPoints=arNormalsCheck;

								}
							}
							retMe.ar_vNormals.Add(arNormalPoints);
						}

						// A normal parse error reported by ReadOBJ_Static clears the face normals
						// of every object.
						if (faceFormatError)
						{
							for (int lp2=0;lp2<f_norm.Count;lp2++)
							{
								f_norm[lp2]=null;
							}
						}

						retMe.ar_arFaceIndices=f_point;
						retMe.ar_arFaceUVWs=f_uvw;
						retMe.ar_arFaceNormals=f_norm;
						retMe.ar_faceSmoothGroups=ar_smoothGroups;
						retMe.ar_arPolyGroups=ar_polyGroups;
						retMe.ar_existingPolyGroups=ar_existingPolyGroups;
						retMe.ar_faceMaterials=ar_materials;
						retMe.skinMaterials=skinMaterials;
						retMe.skinMaterialsInPending=skinMaterialsInPending;

						return retMe;

					}
					// A false result from ReadOBJ_Static returns null without any message.
					return null;
				}
				catch(Exception e)
				{
					// Exceptions are shown only in debug mode, and null follows.
					if (this.graphicWindow.Debuging)
						MessageBox.Show(e.ToString());
				}
				return null;
			}
		}
	}
}
