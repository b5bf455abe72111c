/*
 * Keeps per-character data on disk under the application's data folder. Each character has a
 * Character.xml data set holding mesh, frame and action tables, plus an Animation folder of one
 * .ani file per action. SetCharacterDefaultSetting reads the stored data set, copies the live
 * character's position, eye, shadow, frame and material settings into it, and writes it back.
 * CorrectCharacterDataInfo remaps frame names and IDs after the skeleton changes and calls
 * RenameFrameInActionDataSet to rewrite every action file. The read and write pair converts
 * between DataSet and a BinaryFormatter-serialized MeshDataSet, and the remaining methods build,
 * delete or prune the character and mesh folders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.FileManagerTwoPointThree;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
		public partial class AnimationStorer
		{
				// ------------- write ----------acoording to the framemeed
				// / the following static function muse be called on program shut down
				// writing character data set access, called on proper time ---> character sure not be null
				public static void SetCharacterDefaultSetting(Character character)
				{
						// Nothing is saved when the character is null or its stored data set
						// cannot be read, because GetCharacterIndividualDataSet returns null on
						// any failure.
						if(character != null)
						{
								DataSet charData = GetCharacterIndividualDataSet(character.characterID);
								if(charData != null)
								{
										// Every mesh row receives the same character-wide settings
										// here; only the later loop picks out the row for the
										// character's own mesh.
										foreach(DataRow row in charData.Tables["CharacterMeshTable"].Rows)
										{
												row["Scale"] = character.ActionLevelScale;
												
												// When no default position frame is set, the root
												// frame's name is stored instead, so frameRoot must
												// be non-null in that case.
												row["PosFN"] = character.defaultPositionFrame != null? character.defaultPositionFrame.Name : character.frameRoot.Name;
												row["PosFDMX"] = character.defaultPositionFrameDirectionMain.X;
												row["PosFDMY"] = character.defaultPositionFrameDirectionMain.Y;
												row["PosFDMZ"] = character.defaultPositionFrameDirectionMain.Z;
												row["PosFDSX"] = character.defaultPositionFrameDirectionSecond.X;
												row["PosFDSY"] = character.defaultPositionFrameDirectionSecond.Y;
												row["PosFDSZ"] = character.defaultPositionFrameDirectionSecond.Z;
												
												// An empty string marks "no eye frame".
												// CorrectCharacterDataInfo treats only DBNull as
												// absent, so it looks up "" and turns it into DBNull
												// unless "" is a mapped name.
												row["EyeFN"] = (character.eyeFrame != null)? character.eyeFrame.Name : string.Empty;
												row["EyeDirX"] = character.eyeDirInEyeFrame.X;
												row["EyeDirY"] = character.eyeDirInEyeFrame.Y;
												row["EyeDirZ"] = character.eyeDirInEyeFrame.Z;
												row["EyeUpX"] = character.eyeUpInEyeFrame.X;
												row["EyeUpY"] = character.eyeUpInEyeFrame.Y;
												row["EyeUpZ"] = character.eyeUpInEyeFrame.Z;
												row["EyePosX"] = character.eyePosInEyeFrame.X;
												row["EyePosY"] = character.eyePosInEyeFrame.Y;
												row["EyePosZ"] = character.eyePosInEyeFrame.Z;
												
												// The shadow pack's container is cast to Character,
												// so a pack owned by any other type throws
												// InvalidCastException before the data set is
												// written.
												row["ShadowTxCharacterGuid"] = character.boneAction.shadowTexturePack != null? ((Character)character.boneAction.shadowTexturePack.container).characterGuid : string.Empty;
												row["ShadowTxMeshGuid"] = character.boneAction.shadowTexturePack != null? character.boneAction.shadowTexturePack.meshGuid : string.Empty;
												row["ShadowScale"] = character.boneAction.shadowScale;
												
												row["IsBrightenShadow"] = character.boneAction.isBrightenShadow;
												row["ShadowTransparency"] = character.boneAction.shadowTransparency;
										}
										
										// Frames are matched to FrameTable rows by name, and the
										// first matching row is updated. Frames with no row are
										// skipped, and a null frame name is compared as an empty
										// string.
										foreach(FrameDerived frame in character.allFrames)
										{
												string frameName = frame.Name != null? frame.Name  : string.Empty;
												foreach(DataRow row in charData.Tables["FrameTable"].Rows)
												{
														if(frameName == (string)row["Name"])
														{
																row["IsIKEndBone"] = frame.isIKEndBone;
																row["Scale"] = frame.freshScale;
																row["ScaleLength"] = frame.freshScaleLength;
																row["FPRRX"] = frame.designPurposeProperties.followParentRotateRate.X;
																row["FPRRY"] = frame.designPurposeProperties.followParentRotateRate.Y;
																row["FPRRZ"] = frame.designPurposeProperties.followParentRotateRate.Z;
																row["FPMRX"] = frame.designPurposeProperties.followParentMoveRate.X;
																row["FPMRY"] = frame.designPurposeProperties.followParentMoveRate.Y;
																row["FPMRZ"] = frame.designPurposeProperties.followParentMoveRate.Z;
																break;
														}
												}
										}
										
										// mesh ainfo again
										foreach(DataRow row in charData.Tables["CharacterMeshTable"].Rows)
										{
												// Only the row for the character's current mesh gets
												// material and skin data.
												if((int)row["ID"] == character.meshID)
												{
														// for static objects
														if(character.TypeName == "StandardObject")
														{
																row["MeshPaletteEntriesModifier"] = character.meshPaletteEntriesModifier;
														}
														
														// Color.Empty means no specular colour, so -1 is
														// written to all four channels as a marker outside
														// the 0–255 channel range.
														if(character.SpecularColor != Color.Empty)
														{
																row["SpecClrA"] = character.SpecularColor.A;
																row["SpecClrR"] = character.SpecularColor.R;
																row["SpecClrG"] = character.SpecularColor.G;
																row["SpecClrB"] = character.SpecularColor.B;
														}
														else
														{
																row["SpecClrA"] = -1;
																row["SpecClrR"] = -1;
																row["SpecClrB"] = -1;
																row["SpecClrG"] = -1;
														}
														
														row["SpecularPower"] = character.SpecularPower;
														row["LightingEnabled"] = character.LightingEnabled;
														row["FaceCullMode"] = (int)character.FaceCullMode;
														// The skin data stream is rewound to 0 before
														// reading, so a stream left positioned at its end
														// still yields all its bytes. It is then closed here
														// after the copy.
														System.IO.MemoryStream stream = character.GetSkinSpecificData();
														if(stream != null)
														{
																byte[] buf = new byte[stream.Length];
																stream.Position = 0;
																stream.Read(buf, 0, (int)stream.Length);
																row["SpecificData"] = buf;
																stream.Close();
														}
												}
										}
										
										// Write failures are swallowed here, because
										// WriteCharacterIndividualDataSet has already shown its
										// error box before throwing.
										try     // ovewrite char data set
										{
												WriteCharacterIndividualDataSet(charData);
										}
										catch
										{
										}
								}
						}
				}
				
				// ----- correct ----- with the old frame name, frame id, and fresh new one, also deleted frame info
				public static void CorrectCharacterDataInfo(int characterID, Hashtable frameNameTable, Hashtable frameIDTable, Character character)
				{
						// Nothing is corrected when the character's data set cannot be read.
						DataSet charData = AnimationStorer.GetCharacterIndividualDataSet(characterID);
						if(charData != null)
						{
								foreach(DataRow row in charData.Tables["CharacterMeshTable"].Rows)
								{
										// frameNameTable maps old frame names to new ones, and a
										// missing key yields null, which clears the reference. For
										// example, "Hip" mapped to "Hip_01" is renamed, while
										// "Tail" with no entry becomes DBNull.
										if(row["PosFN"] != System.DBNull.Value)
										{
												string newFrameName= (string)frameNameTable[(string)row["PosFN"]];
												if(newFrameName != null)
												{
														row["PosFN"] = newFrameName;
												}
												else
												{
														row["PosFN"] = System.DBNull.Value;
												}
										}
										if(row["EyeFN"] != System.DBNull.Value)
										{
												string newFrameName = (string)frameNameTable[(string)row["EyeFN"]];
												if(newFrameName != null)
												{
														row["EyeFN"] = newFrameName;
												}
												else
												{
														row["EyeFN"] = System.DBNull.Value;
												}
										}
								}
								
								// frame info name correction
								for(int i = 0; i < charData.Tables["FrameTable"].Rows.Count; i++)
								{
										DataRow row = charData.Tables["FrameTable"].Rows[i];
										// Symmetry partners follow the same rule: a renamed
										// partner is updated and a removed partner is cleared.
										if(row["SymmetryCounterPartFrameName"] != System.DBNull.Value)
										{
												string newFrameName = (string)frameNameTable[(string)row["SymmetryCounterPartFrameName"]];
												if(newFrameName != null)
												{
														row["SymmetryCounterPartFrameName"] = newFrameName;
												}
												else
												{
														row["SymmetryCounterPartFrameName"] = System.DBNull.Value;
												}
										}
								}
								
								// get the list of the newly created frame ids -----> to check for some action info
								ArrayList newFrameIDs = new ArrayList();
								// A frame ID counts as new when it appears nowhere among
								// frameIDTable's values, which hold the new IDs for old ones. For
								// example, values {0,1,2} and FrameTable IDs 0–3 give newFrameIDs
								// = [3].
								for(int i = 0; i < charData.Tables["FrameTable"].Rows.Count; i++)
								{
										bool isNewFrameID = true;
										// The values are unboxed as int, so every value in
										// frameIDTable must be a boxed int.
										foreach(int oldFrameID in frameIDTable.Values)
										{
												if(oldFrameID == (int)charData.Tables["FrameTable"].Rows[i]["ID"])
												{
														isNewFrameID = false;
												}
										}
										if(isNewFrameID)
										{
												newFrameIDs.Add((int)charData.Tables["FrameTable"].Rows[i]["ID"]);
										}
								}
								
								// action info update ---> in action data set
								for(int i = 0; i < charData.Tables["ActionTable"].Rows.Count; i++)
								{
										// Every action listed in ActionTable has its .ani file
										// rewritten. character.allFrames is passed because new
										// frames are looked up in it by their ID.
										int actionID = (int)charData.Tables["ActionTable"].Rows[i]["ID"];
										RenameFrameInActionDataSet(characterID, actionID, charData, frameNameTable, frameIDTable, newFrameIDs, character.allFrames);
								}
								
								// at last, char data set must be re overwritten
								AnimationStorer.WriteCharacterIndividualDataSet(charData);
						}
				}
				
				// / works for correcting character data info
				private static void RenameFrameInActionDataSet(int characterID, int actionID, DataSet dsCharacter, Hashtable oldFrameName_newFrameName_table, Hashtable oldFrameID_newFrameID_table, ArrayList newFrameIDs, FrameDerived[] characterAllFrames)
				{
						// Each action is read fresh from its .ani file, edited in memory, and
						// written back at the end.
						FileManagerTwoPointThree.ActionDataSet dsAction = GetCharacterActionDataSetPrimitive(characterID, actionID);
						
						// miscinfo frame name
						if(dsAction.miscInfo.PositionFrameName != null)
						{
								// Unlike the pin rows below, an unmapped position or eye frame
								// name is kept as a null name rather than dropping anything.
								dsAction.miscInfo.PositionFrameName = (string)oldFrameName_newFrameName_table[dsAction.miscInfo.PositionFrameName];
						}
						if(dsAction.miscInfo.EyeFrameName != null)
						{
								dsAction.miscInfo.EyeFrameName = (string)oldFrameName_newFrameName_table[dsAction.miscInfo.EyeFrameName];
						}
						
						// / check pinframe steptable
						ArrayList rows = new ArrayList();
						// Pin rows survive only if their frame name has a mapping, and survivors
						// are renamed. The array is then rebuilt from the list in the original
						// order.
						foreach(PinFrameStepTableRow row in dsAction.pinFrameStepTable.rows)
						{
								if(oldFrameName_newFrameName_table[row.FrameName] != null)
								{
										row.FrameName = (string)oldFrameName_newFrameName_table[row.FrameName];
										rows.Add(row);
								}
						}
						dsAction.pinFrameStepTable.rows = new PinFrameStepTableRow[rows.Count];
						for(int i = 0; i < rows.Count; i++)
						{
								dsAction.pinFrameStepTable.rows[i] = (PinFrameStepTableRow)rows[i];
						}
						
						// / check framestep table -------> delete rows that mismatches old data rows.
						ArrayList framestepRows = new ArrayList();
						foreach(FrameStepTableRow row in dsAction.frameStepTable.rows)
						{
								// Step rows are keyed by old frame ID, looked up as a boxed int,
								// so frameIDTable's keys must be boxed ints too. A kept row's
								// FrameID is replaced with the new ID, and rows for removed frames
								// are dropped.
								if(oldFrameID_newFrameID_table[row.FrameID] != null)
								{
										framestepRows.Add(row);
										row.FrameID = (int)oldFrameID_newFrameID_table[row.FrameID];
										if(row.FocusingFrameName != null)
										{
												// A focusing frame with no mapping becomes null.
												row.FocusingFrameName = (string)oldFrameName_newFrameName_table[row.FocusingFrameName];
										}
										if(row.attachingInfo != null)
										{
												// Attachment info is discarded entirely when its
												// frame no longer exists, instead of keeping a
												// dangling name.
												if(oldFrameName_newFrameName_table[row.attachingInfo.attchingFrameName] != null)
												{
														row.attachingInfo.attchingFrameName = (string)oldFrameName_newFrameName_table[row.attachingInfo.attchingFrameName];
												}
												else
												{
														row.attachingInfo = null;
												}
										}
								}
						}
						dsAction.frameStepTable.rows = new FrameStepTableRow[framestepRows.Count];
						for(int i = 0; i < framestepRows.Count; i++)
						{
								dsAction.frameStepTable.rows[i] = (FrameStepTableRow)framestepRows[i];
						}
						
						// check corresponsding new frame keyframe info  and copy previous postion info
						// yeah it was tricky but this is the fastest way i think!
						if(newFrameIDs != null && newFrameIDs.Count > 0)
						{
								// Each new frame gets a synthetic IK keyframe at time 0, built
								// from its previous transform, so the action has a starting pose
								// for frames it never knew.
								ArrayList allRows = new ArrayList();
								foreach(int newFrameID in newFrameIDs)
								{
										// The frame is taken by indexing allFrames with its ID,
										// which assumes a frame's ID equals its index in that
										// array.
										FrameDerived frame = characterAllFrames[newFrameID];
										FileManagerTwoPointThree.FrameStepTableRow row = new FileManagerTwoPointThree.FrameStepTableRow();
										row.FrameID = newFrameID;
										row.TimeScaleReading = 0;
										row.Style = BoneActionSettings.BoneActionStyle.IK.ToString();
										row.IsParentRightHanded = frame.parentFrame != null? frame.parentFrame.isRightHanded : false;
										row.IsRightHanded = frame.isRightHanded;
										
										// copy frame data in matrix convert into setensa and quaternion ---> try to stick to the same format with outside program
										SlimDX.Matrix mat = frame.TransformMatrixPrev;
										// Negating the third column mirrors the Z output axis for
										// a right-handed parent, and negating the third row
										// mirrors the frame's own Z axis. When both apply, M33 is
										// negated twice and keeps its original sign.
										if(row.IsParentRightHanded)
										{
												mat.M13 = -mat.M13;
												mat.M23 = -mat.M23;
												mat.M33 = -mat.M33;
												mat.M43 = -mat.M43;
										}
										if(row.IsRightHanded)
										{
												mat.M31 = -mat.M31;
												mat.M32 = -mat.M32;
												mat.M33 = -mat.M33;
										}
										
										// The scale on each axis is the length of the matching
										// basis row. For example, rows (2,0,0), (0,3,0) and
										// (0,0,1) give a scale of 2, 3 and 1.
										float scaleX = new SlimDX.Vector3(mat.M11, mat.M12, mat.M13).Length();
										float scaleY = new SlimDX.Vector3(mat.M21, mat.M22, mat.M23).Length();
										float scaleZ = new SlimDX.Vector3(mat.M31, mat.M32, mat.M33).Length();
										
										row.MatScaleX = scaleX;
										row.MatScaleY = scaleY;
										row.MatScaleZ = scaleZ;
										// / important otherwise quaternion from matraix will have no change
										mat = SlimDX.Matrix.Scaling(1f / scaleX, 1f / scaleY, 1f / scaleZ) * mat;
										
										// The translation comes from the fourth row, which the
										// scaling step does not change.
										row.MatrixPosX = mat.M41;
										row.MatrixPosY = mat.M42;
										row.MatrixPosZ = mat.M43;
										
										SlimDX.Quaternion q = SlimDX.Quaternion.RotationMatrix(mat);
										row.QuaternionW =  q.W;
										row.QuaternionX =  q.X;
										row.QuaternionY =  q.Y;
										row.QuaternionZ =  q.Z;
										allRows.Add(row);
								}
								// The surviving rows are appended after the new keyframes, then
								// the whole list is ordered by FrameStepTableRowSortClass.
								foreach(FileManagerTwoPointThree.FrameStepTableRow row in dsAction.frameStepTable.rows)
								{
										allRows.Add(row);
								}
								
								// sort and put into frametable
								if(allRows.Count > 1)
								{
										allRows.Sort(new FrameStepTableRowSortClass());
								}
								
								dsAction.frameStepTable.rows = new FrameStepTableRow[allRows.Count];
								for(int i = 0; i < allRows.Count; i++)
								{
										dsAction.frameStepTable.rows[i] = (FileManagerTwoPointThree.FrameStepTableRow)allRows[i];
								}
						}
						
						// data write
						WriteCharacterActionDataSet(dsAction, characterID, actionID);
				}
				
				// / the following function write down a character data set to a file system, -----> thi is fixed function
				public static void WriteCharacterIndividualDataSet(DataSet dataSet)
				{
						if(dataSet != null)
						{
								try
								{
										// The shared characters folder is created first, then a
										// per-set folder named after DataSetName.
										// GetCharacterIndividualDataSet reads from Character_<id>,
										// so only a set named that way is found again.
										string directoryPath = AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataCharactersFolderPath;
										DirectoryInfo info = new DirectoryInfo(directoryPath);
										if(info.Exists == false)
										{
												info.Create();
										}
										
										directoryPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\" + dataSet.DataSetName;
										info = new DirectoryInfo(directoryPath);
										if(info.Exists == false)
										{
												info.Create();
										}
										
										MeshDataSet meshDataSet = AnimationStorer.ConvertDBMeshSetToMeshDataSet(dataSet);
										
										BinaryFormatter buildOrder = new BinaryFormatter();
										// FileMode.Create truncates any existing file. Despite its
										// .xml name, the file holds BinaryFormatter output.
										Stream fileStream = new FileStream(directoryPath + @"\Character.xml", FileMode.Create, FileAccess.Write, FileShare.None);
										try
										{
												buildOrder.Serialize(fileStream, meshDataSet);
										}
										finally
										{
												// The stream is closed even when serialization
												// throws, so the file is not left locked.
												fileStream.Close();
										}
								}
								catch(System.Exception ex)
								{
										// Any failure, whether in creating folders, converting or
										// serializing, ends in a message box and a new Exception
										// with no inner exception. Only debug mode shows the
										// original error text.
										if(AbstractGraphicWindow.DebugingStatic)
										{
												MessageBox.Show(ex.ToString());
										}
										MessageBox.Show("Failed to write to file.", "Writing Object", MessageBoxButtons.OK, MessageBoxIcon.Error);
										throw new Exception();
								}
						}
				}
				
				// ------ old one
				public static void WriteCharacterIndividualDataSet_Old(DataSet dataSet)
				{
						if(dataSet != null)
						{
								try
								{
										// creation of the main directory path
										string directoryPath = AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataCharactersFolderPath;
										DirectoryInfo info = new DirectoryInfo(directoryPath);
										if(info.Exists == false)
										{
												info.Create();
										}
										
										// creatin nak of the character program dir path data
										directoryPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\" + dataSet.DataSetName;
										info = new DirectoryInfo(directoryPath);
										if(info.Exists == false)
										{
												info.Create();
										}
										
										// data set write
										DataSet tempDataSet = new DataSet("CharacterDataSet");
										DataTable tempTable = new DataTable("CharacterDataTable");
										tempDataSet.Tables.Add(tempTable);
										tempTable.Columns.Add(new DataColumn("Data", typeof(byte[])));
										
										// need to do it or the file becomes 0byte
										dataSet.AcceptChanges();
										
										MemoryStream tempStream = new MemoryStream();
										dataSet.WriteXml(tempStream, XmlWriteMode.WriteSchema);
										
										// The memory stream is rewound before reading, because
										// WriteXml leaves its position at the end.
										byte[] buf = new byte[tempStream.Length];
										tempStream.Position = 0;
										tempStream.Read(buf, 0, (int)tempStream.Length);
										tempStream.Close();
										
										DataRow row = tempTable.NewRow();
										row["Data"] = buf;
										tempTable.Rows.Add(row);
										
										tempDataSet.AcceptChanges();
										tempDataSet.WriteXml(directoryPath + @"\Character.xml", XmlWriteMode.WriteSchema);
								}
								catch
								{
										MessageBox.Show("Failed to write to file.", "Writing Object", MessageBoxButtons.OK, MessageBoxIcon.Error);
										throw new Exception();
								}
						}
				}
				
				public static void WriteCharacterActionDataSet(FileManagerTwoPointThree.ActionDataSet actionDataSet, int characterID, int actionID)
				{
						try
						{
								// all action data is praimary based, and always overwritten
								string charID = characterID.ToString();
								
								// Action files live at Character_<id>\Animation\<actionID>.ani,
								// and the folder is created on demand.
								string directoryPath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + charID + @"\Animation";
								DirectoryInfo info = new DirectoryInfo(directoryPath);
								if(info.Exists == false)
								{
										info.Create();
								}
								
								string fileName = directoryPath + @"\" + actionID.ToString() + ".ani";
								// The whole file is replaced on each write; on any failure an
								// error box is shown and a plain Exception is thrown.
								actionDataSet.WriteToFile(fileName);
						}
						catch(System.Exception)
						{
								MessageBox.Show("Failed to write to file.", "Writing Object Animation", MessageBoxButtons.OK, MessageBoxIcon.Error);
								throw new Exception();
						}
				}
				
				// / the followg funxtionreads a character data set from a file system, ------> this is fixed funmtion
				public static DataSet GetCharacterIndividualDataSet(int characterID)
				{
						DataSet tempDataSet = null;
						// A missing file, a failed deserialization or a failed conversion all
						// return null rather than throwing.
						string filePath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Character.xml";
						try
						{
								BinaryFormatter buildOrder = new BinaryFormatter();
								// FileShare.Read lets other readers open the file at the same time
								// as this one.
								Stream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
								MeshDataSet meshDataSet;
								try
								{
										meshDataSet = (MeshDataSet)buildOrder.Deserialize(fileStream);
								}
								finally
								{
										fileStream.Close();
								}
								
								tempDataSet = AnimationStorer.convertMeshDataSetToDBMeshSet(meshDataSet);
						}
						catch
						{
						}
						
						return tempDataSet;
				}

				/// <summary>
				/// Primitive reading of a character's animation data
				/// </summary>
				public static FileManagerTwoPointThree.ActionDataSet GetCharacterActionDataSetPrimitive(int characterID, int actionID)
				{
						string filePath = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString() + @"\Animation" + @"\" + actionID.ToString() + ".ani";
						
						// No existence check is made here, so the outcome for a missing file
						// depends on ActionDataSet.ReadFromFile.
						LanlaNor.FileManagerTwoPointThree.ActionDataSet dsAction = new LanlaNor.FileManagerTwoPointThree.ActionDataSet();
						dsAction.ReadFromFile(filePath);
						
						return dsAction;
				}
				
				// -------- read ---------- acoording to the step layout you want
				
				// / accessor
				public static string FindMeshName(DataSet dsCharacter, int characterID, int meshID)
				{
						string retVal = null;
						
						if(dsCharacter == null)
						{
								// When no data set is passed in, it is loaded from disk.
								dsCharacter = AnimationStorer.GetCharacterIndividualDataSet(characterID);
						}
						
						foreach(DataRow row in dsCharacter.Tables["CharacterMeshTable"].Rows)
						{
								if((int)row["ID"] == meshID)
								{
										// This returns the first matching row's Description, or
										// null when no row has that mesh ID.
										retVal = (string)row["Description"];
										break;
								}
						}
						
						return retVal;
				}
				
				// -------- create -------- acoords to indepdancy
				// folder path creation relevant to character information
				public static string GetCharacterIndividualFolderPath(int characterID)
				{
						string retVal = AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString();
						DirectoryInfo info  = new DirectoryInfo(retVal);
						// / changeed due our tps do not use character id
						if(info.Exists == false && characterID != -1)
						{
								info.Create();
						}
						
						return retVal;
				}
				
				// / ------ and mesh also
				public static string GetCharacterMeshFolderPath(int characterID, int meshID)
				{
						// This creates the character folder as a side effect, but never the mesh
						// folder itself.
						return AnimationStorer.GetCharacterIndividualFolderPath(characterID) + @"\Mesh_" + meshID.ToString();
				}

				// -------- delete ---------
				public static void DeleteCharacterIndividualFolder(int characterID)
				{
						DirectoryInfo info = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + characterID.ToString());
						if(info.Exists)
						{
								try
								{
										// The character's whole folder tree, including meshes and
										// animations, is deleted recursively; failures are ignored
										// and the folder may remain.
										info.Delete(true);
								}
								catch
								{
								}
						}
				}
				
				// ---- deletemre
				public static string GetCharacterIndividualMeshFolderPath(int characterID, int meshID)
				{
						string retVal = GetCharacterIndividualFolderPath(characterID) + @"\Mesh_" + meshID.ToString();
						DirectoryInfo info  = new DirectoryInfo(retVal);
						// Both the character folder and the mesh folder are created unless the ID
						// is -1.
						if(info.Exists == false && meshID != -1)
						{
								info.Create();
						}
						
						return retVal;
				}
				
				// / data set entry delete
				public static bool DeleteMesh(DataSet dsCharacterIndividual, int characterID, int meshID)
				{
						try
						{
								// Changes are accepted first so that Delete marks a committed row
								// as Deleted. The write below then reflects the removal.
								dsCharacterIndividual.AcceptChanges();
								// delete enter app from the dataset
								foreach(DataRow row in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
								{
										if((int)row["ID"] == meshID)
										{
												// The loop breaks right after Delete, so the row
												// collection is not enumerated further after being
												// modified.
												row.Delete();
												break;
										}
								}
								
								// delete files 
								AnimationStorer.DeleteCharacterIndividualMeshFolderPath(characterID, meshID);
								
								// and rewrite back to xml
								AnimationStorer.WriteCharacterIndividualDataSet(dsCharacterIndividual);
								
								// True means the row, the files and the rewrite were all handled.
								// Any exception, including the rethrow from the write, gives
								// false.
								return true;
						}
						catch
						{
								return false;
						}
				}
				
				// ---- deletemre --- on error, trys to delete,  ignore if fails
				public static void DeleteCharacterIndividualMeshFolderPath(int characterID, int meshID)
				{
						// GetCharacterMeshFolderPath does not create the mesh folder, so this
						// Exists check reflects the real state on disk.
						DirectoryInfo info = new DirectoryInfo(AnimationStorer.GetCharacterMeshFolderPath(characterID, meshID));
						if(info.Exists)
						{
								try
								{
										info.Delete(true);
								}
								catch
								{
								}
						}
				}

				// ---- delete app entry folders ----
				public static void DeleteAlientCharacterFolders()
				{
						try
						{
								DataSet dsCharacter = AnimationStorer.GetCharacterListDataSet();
								if(dsCharacter != null)
								{
										ArrayList charIDlist = new ArrayList();
										foreach(DataRow row in dsCharacter.Tables["CharacterTable"].Rows)
										{
												// Each ID is kept boxed and later unboxed as int, so
												// CharacterTable IDs must be ints.
												charIDlist.Add(row["ID"]);
										}
										
										ArrayList folderList = new ArrayList();
										foreach(int charID in charIDlist)
										{
												folderList.Add(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Data\Characters Data Sets\Character_" + charID.ToString());
										}
										
										// Subfolders are compared by exact, case-sensitive full
										// path with the paths built above. Those paths use the
										// literal folder path, so it and
										// AnimationDataCharactersFolderPath must resolve to the
										// same text for any folder to be kept.
										DirectoryInfo charFolderInfo = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataCharactersFolderPath);
										if(charFolderInfo.Exists)
										{
												DirectoryInfo[] subFolderInfo = charFolderInfo.GetDirectories();
												if(subFolderInfo != null)
												{
														foreach(DirectoryInfo info in subFolderInfo)
														{
																bool isAlientFolder = true;
																foreach(string str in folderList)
																{
																		if(info.FullName == str)
																		{
																				// A matched path is removed so each expected folder
																				// matches once, and the loop breaks before the
																				// changed list is enumerated again. For example, IDs
																				// {1,2} with subfolders Character_1 and Character_3
																				// delete only Character_3.
																				folderList.Remove(str);
																				isAlientFolder = false;
																				break;
																		}
																}
																if(isAlientFolder)
																{
																		try
																		{
																				info.Delete(true);
																		}
																		catch
																		{
																		}
																}
														}
												}
										}
								}
						}
						catch
						{
						}
				}

				///<summary>
				///<para>an original method for the ovewrite load, it correct the transform of the character as same as initial start</para>
				///</summary>
				private static void SetRootFrameMatrixOnInitialStart(Character character, bool setPositionDirInfo)
				{
						// Frame matrices are refreshed first so the root's TransformationMatrix
						// reflects the current pose.
						character.UpdateFrameMatrices();
						SlimDX.Matrix mat = character.frameRoot.TransformationMatrix;
						
						if(setPositionDirInfo)
						{
								character.DefaultPositionFrame = character.frameRoot;
								// World -Z and +X are brought into the root frame's local space by
								// the inverse matrix and then normalized; TransformNormal ignores
								// translation. With an identity root, the main direction is
								// (0,0,-1) and the second is (1,0,0).
								character.defaultPositionFrameDirectionMain = SlimDX.Vector3.TransformNormal(new Vector3(0f, 0f, -1f), Matrix.Invert(mat));
								character.defaultPositionFrameDirectionMain.Normalize();
								character.defaultPositionFrameDirectionSecond = SlimDX.Vector3.TransformNormal(new Vector3(1f, 0f, 0f), Matrix.Invert(mat));
								character.defaultPositionFrameDirectionSecond.Normalize();
						}
				}
		}
}
