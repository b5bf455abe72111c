/*
 * Builds engine character objects from two kinds of data set: the shared character list and each
 * character's own tables. It finds ids by name, picks a mesh row, constructs the subclass that
 * matches the stored type string (or clones a given character), and copies the mesh row's settings
 * onto it. The shorter CreateCharacter overloads fill in default flags and then call the
 * nine-parameter version. InitializeEngagedCharacters collects every participant of an engage
 * action, builds or reuses each one, applies its action, and only then turns attachment names into
 * frame references. The action helpers find an action id and pass it to
 * CreacteBoneActionFromDataSet; the two InitializeCharacterActionFromDataSet overloads throw if no
 * action comes back.
 */
using System;
using System.Collections;
using System.Data;
using LanlaNor.FileManagerTwoPointThree;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using System.IO;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationStorer
	{
		/// <summary>
		/// Turns a frame id into a name using FrameTable, then asks the character for the frame
		/// with that name. It first tries treating the id as a row index, which works when rows are
		/// stored in id order: frameID 3 checks whether Rows[3]["ID"] is 3. If that test fails it
		/// scans every row.
		/// </summary>
		public static FrameDerived GetFrameByID(int frameID, DataSet characterDataSet, Character character)
		{
			string frameName = string.Empty;
			if(frameID < characterDataSet.Tables["FrameTable"].Rows.Count
				&& frameID == (int)characterDataSet.Tables["FrameTable"].Rows[frameID]["ID"])
			{
				frameName = (string)characterDataSet.Tables["FrameTable"].Rows[frameID]["Name"];
			}
			else
			{
				// Slow path for tables whose ids do not match row positions. The first row with
				// the id wins.
				foreach(DataRow dr in characterDataSet.Tables["FrameTable"].Rows)
				{
					if((int)dr["ID"] != frameID)
					{
						continue;
					}
					frameName = (string)dr["Name"];
					break;
				}
			}

			// If no row matched, frameName is still the value it was given at the start, and that
			// is the name passed to GetFrame.
			FrameDerived frame = character.GetFrame(frameName);

			return frame;
		}

		/// <summary>
		/// Reads the CharacterTable row for characterID from the character list and returns its
		/// Name column. The other columns come back through the out parameters.
		/// </summary>
		private static string GetCharacterName(int characterID
			, out string characterType
			, out string studioName, out string projectName, out string groupName
			, out string characterGuid
			, out bool isCopyrighted
			, out bool isCharacterIntrinsic, out bool isMeshObject, out bool isInModifying )
		{
			DataSet dsCharacterList = GetCharacterListDataSet();
			string characterName = string.Empty;

			// Every out parameter gets a default before the search, so an id with no row returns
			// empty strings and false flags instead of failing.
			characterGuid = string.Empty;
			characterType = string.Empty;
			studioName = string.Empty;
			projectName = string.Empty;
			groupName = string.Empty;
			isCopyrighted = false;
			isCharacterIntrinsic = false;
			isMeshObject = false;

			isInModifying = false;
			// The first row with a matching ID wins. The casts expect every column to hold a
			// value; a DBNull in any of them makes the cast throw InvalidCastException.
			foreach(DataRow dr in dsCharacterList.Tables["CharacterTable"].Rows)
			{
				if((int)dr["ID"] != characterID)
				{
					continue;
				}
				characterName = (string)dr["Name"];
				characterType = (string)dr["CharacterType"];
				studioName = (string)dr["StudioName"];
				projectName = (string)dr["ProjectName"];
				groupName = (string)dr["GroupName"];
				characterGuid = (string)dr["GUID"];
				isCopyrighted = (bool)dr["IsCopyrighted"];
				isCharacterIntrinsic = (bool)dr["IsIntrinsic"];
				isMeshObject = (bool)dr["IsMeshObject"];
				isInModifying = (bool)dr["IsInModifying"];
				break;
			}

			return characterName;
		}

		/// <summary>
		/// Collects what a caller needs to rebuild a model: the name and GUID from the character
		/// list, the character's own FrameTable, and the source and media file records from
		/// CharacterSourceClerk. The other details returned by GetCharacterName are read but not
		/// passed out.
		/// </summary>
		public static void RetrieveModelCreationInfo(int characterID, bool retrieveMF, out string characterName,
			out CharacterSourceFile sf, out CharacterMediaFile mf,
			out DataTable frameTable, out string characterGuid)
		{
			GetCharacterListDataSet();
			DataSet dsCharacter = GetCharacterIndividualDataSet(characterID);
			frameTable = dsCharacter.Tables["FrameTable"];

			string studioName;
			string projectName;
			string groupName;
			string characterType;
			bool isCopyrighted;
			bool isCharacterIntrinsic, isMeshObject, isInModifying;

			characterName = GetCharacterName(characterID, out characterType,
				out studioName, out projectName, out groupName, out characterGuid, out isCopyrighted,
				out isCharacterIntrinsic, out isMeshObject, out isInModifying);

			// Both clerk calls receive the same maxNameLength value. How it is used is decided
			// inside CharacterSourceClerk.
			sf = CharacterSourceClerk.GetSourceFile(characterID, AnimationStorer.maxNameLength);

			mf = CharacterSourceClerk.GetMediaFile(characterID, maxNameLength);
		}

		/// <summary>
		/// Overload that works from names. It finds the character id by matching all four of name,
		/// group, project and studio, then finds the mesh id by matching the description in that
		/// character's CharacterMeshTable. It returns the character's own data set through
		/// dsCharacterIndividual so the caller can reuse it.
		/// </summary>
		public static Character CreateCharacter(DataSet dsCharacterList,
			string studioName, string projectName, string groupName,
			string genericName, string meshDescription,
			BaseGraphicWindow graphicWindow, out DataSet dsCharacterIndividual)
		{
			// Both ids stay -1 when nothing matches. A meshID of -1 is not an error: the final
			// overload then falls back to the first row of the mesh table.
			int characterID = -1, meshID = -1;

			// A null list is loaded here so that the loop below has a table to read.
			if(dsCharacterList == null)
			{
				dsCharacterList = GetCharacterListDataSet();
			}
			
			// A row must match on all four columns; a character with the same name in another
			// group, project or studio is skipped.
			foreach(DataRow dr in dsCharacterList.Tables["CharacterTable"].Rows)
			{
				if((string)dr["Name"] != genericName || (string)dr["GroupName"] != groupName
					|| (string)dr["ProjectName"] != projectName || (string)dr["StudioName"] != studioName)
				{
					continue;
				}
				characterID = (int)dr["ID"];
				break;
			}
			
			dsCharacterIndividual = GetCharacterIndividualDataSet(characterID);
			foreach(DataRow dr in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
			{
				if((string)dr["Description"] != meshDescription)
				{
					continue;
				}
				meshID = (int)dr["ID"];
				break;
			}

			return CreateCharacter(dsCharacterList, characterID, meshID, graphicWindow, dsCharacterIndividual);
		}

		/// <summary>
		/// Calls the next overload with no source character, so a new object is built from the data
		/// sets.
		/// </summary>
		public static Character CreateCharacter(DataSet dsCharacterList,
			int characterID, int meshID,
			BaseGraphicWindow graphicWindow, DataSet dsCharacter)
		{
			return CreateCharacter(dsCharacterList, null, characterID, meshID,
				graphicWindow, dsCharacter);
		}

		/// <summary>
		/// Turns off both design mode and mesh modification before calling on.
		/// </summary>
		public static Character CreateCharacter(DataSet dsCharacterList, Character sourceCharacter,
			int characterID, int meshID,
			BaseGraphicWindow graphicWindow, DataSet dsCharacter)
		{
			return CreateCharacter(dsCharacterList, sourceCharacter, false, false,
				characterID, meshID,
				graphicWindow, dsCharacter);
		}
		/// <summary>
		/// Calls the full overload with skeletonOnly set to false.
		/// </summary>
		public static Character CreateCharacter(DataSet dsCharacterList, Character sourceCharacter, 
			bool isInDesignMode, bool isForMeshModify,
			int characterID, int meshID,
			BaseGraphicWindow graphicWindow, DataSet dsCharacter)
		{
			return CreateCharacter(false, dsCharacterList, sourceCharacter,
				isInDesignMode, isForMeshModify, characterID, meshID,
				graphicWindow, dsCharacter);
		}

		/// <summary>
		/// Main factory. It loads any data set that was not passed in and reads the character's
		/// list row. It then chooses the mesh row, and either clones sourceCharacter or builds the
		/// class named by CharacterType. Finally it copies the mesh row's settings onto the object.
		/// Values such as default position, eye, specular, lighting and ambient colour are read
		/// only when no source character is given; a clone keeps the values it already had.
		/// </summary>
		public static Character CreateCharacter(bool skeletonOnly, DataSet dsCharacterList, Character sourceCharacter,
			bool isInDesignMode, bool isForMeshModify,
			int characterID, int meshID,
			BaseGraphicWindow graphicWindow, DataSet dsCharacter)
		{
            if (dsCharacterList == null)
				dsCharacterList = GetCharacterListDataSet();

			if(dsCharacter == null)
			{
				dsCharacter = GetCharacterIndividualDataSet(characterID);
			}

			string characterType, studioName;
			string projectName, groupName;
			string characterGuid;
			bool isCopyrighted;
			bool isCharacterIntrinsic, isMeshObject, isInModifying;
			string characterName = GetCharacterName(characterID, out characterType,
				out studioName, out projectName, out groupName, out characterGuid, out isCopyrighted,
				out isCharacterIntrinsic, out isMeshObject, out isInModifying);
			isInModifying = isForMeshModify;
			// Starts with the first mesh row, so a meshID with no matching row (for example -1)
			// still gets a mesh. An empty CharacterMeshTable makes Rows[0] throw before the loop
			// runs.
			DataRow drCharacterMesh = dsCharacter.Tables["CharacterMeshTable"].Rows[0];
			foreach(DataRow dr in dsCharacter.Tables["CharacterMeshTable"].Rows)
			{
				if((int)dr["ID"] != meshID)
					continue;
				drCharacterMesh = dr;
				break;
			}
			// meshID is set again from the chosen row, so the folder paths and fields below use an
			// id that exists. For example, -1 becomes the first row's ID.
			meshID = (int)drCharacterMesh["ID"];

			Character obj = null;
			// When cloning, only the mode flags are reset and the frame tree is put back in its
			// original position. Because obj is no longer null, every type branch below skips
			// building a new object.
			if(sourceCharacter != null)
			{
				obj = sourceCharacter.Clone();
				obj.IsInDesignMode = isInDesignMode;
				obj.isInModifying = isForMeshModify;
				Character.RestoreToOriginalPosition(obj.frameRoot);
			}
			// Each branch builds its subclass only when there is no clone. All of them get the
			// mesh folder "Media\Animation Data\Characters Data
			// Sets\Character_{id}\Mesh_{meshID}\"; for character 5, mesh 2 that is
			// "...\Character_5\Mesh_2\".
			if(characterType == "StandardObject")
			{
				if(obj == null)
				{
					obj = new StandardCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "StandardSingleMeshObject")
			{
				if(obj == null)
				{
					obj = new StandardSingleMeshCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "BladeObject")
			{
				if(obj == null)
				{
					// For mesh modification a blade is built as a StandardSingleMeshCharacter, and
					// its SpecificData blob is not read.
					if(!isForMeshModify)
					{
						obj = new BladeCharacter(characterID,
							meshID, (string)drCharacterMesh["GUID"],
							(bool)drCharacterMesh["IsIntrinsic"],
							characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
							"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
							+ "\\Mesh_" + meshID.ToString() + "\\",
							null, graphicWindow, isInDesignMode, isForMeshModify);
						// The SpecificData column holds a byte array. It is wrapped in a
						// MemoryStream and passed to SetSkinSpecificData to load the type's extra
						// settings.
						MemoryStream ms = new MemoryStream((byte[])drCharacterMesh["SpecificData"]);
						obj.SetSkinSpecificData(ms);
					}
					else
					{
						obj = new StandardSingleMeshCharacter(characterID,
							meshID, (string)drCharacterMesh["GUID"],
							(bool)drCharacterMesh["IsIntrinsic"],
							characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
							"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
							+ "\\Mesh_" + meshID.ToString() + "\\",
							null, graphicWindow, isInDesignMode, isForMeshModify);
					}
				}
			}
			else if(characterType == "TerrainObject")
			{
				if(obj == null)
				{
					// After construction, the terrain also takes its grid size from the Num_rows
					// and Num_columns columns.
					obj = new TerrainCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
					((TerrainCharacter)obj).numRows = (int)drCharacterMesh["Num_rows"];
					((TerrainCharacter)obj).numColumns = (int)drCharacterMesh["Num_columns"];
				}
			}
			else if(characterType == "SkyDomeObject")
			{
				if(obj == null)
				{
					obj = new SkyDomeCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "TweeningObject")
			{
				if(obj == null)
				{
					if(!isForMeshModify)
					{
						obj = new TweeningCharacter(characterID,
							meshID, (string)drCharacterMesh["GUID"],
							(bool)drCharacterMesh["IsIntrinsic"],
							characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
							"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
							+ "\\Mesh_" + meshID.ToString() + "\\",
							null, graphicWindow, isInDesignMode, isForMeshModify);
						// Tween meshes are built on the graphics device, so graphicWindow and its
						// device must already exist at this point.
						CreateCharacterTweenMeshes((TweeningCharacter)obj, graphicWindow.device);
					}
					else
					{
						obj = new StandardSingleMeshCharacter(characterID,
							meshID, (string)drCharacterMesh["GUID"],
							(bool)drCharacterMesh["IsIntrinsic"],
							characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
							"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
							+ "\\Mesh_" + meshID.ToString() + "\\",
							null, graphicWindow, isInDesignMode, isForMeshModify);
					}
				}
			}
			else if(characterType == "AdvancedTweeningObject")
			{
				if(obj == null)
				{
					if(!isForMeshModify)
					{
						obj = new AdvancedTweeningCharacter(characterID,
							meshID, (string)drCharacterMesh["GUID"],
							(bool)drCharacterMesh["IsIntrinsic"],
							characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
							"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
							+ "\\Mesh_" + meshID.ToString() + "\\",
							null, graphicWindow, isInDesignMode, isForMeshModify);
						// The advanced tweening branch works the same way: tween meshes for normal
						// use, a plain single-mesh object for mesh modification.
						CreateCharacterAdvancedTweenMeshes((AdvancedTweeningCharacter)obj, graphicWindow.device);
					}
					else
					{
						obj = new StandardSingleMeshCharacter(characterID,
							meshID, (string)drCharacterMesh["GUID"],
							(bool)drCharacterMesh["IsIntrinsic"],
							characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
							"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
							+ "\\Mesh_" + meshID.ToString() + "\\",
							null, graphicWindow, isInDesignMode, isForMeshModify);
					}
				}
			}
			else if(characterType == "SkyBoxObject")
			{
				if(obj == null)
				{
					obj = new SkyBoxCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "BillBoardObject")
			{
				if(obj == null)
				{
					obj = new BillBoardCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
					// Billboards, water and flags also read their extra settings from the
					// SpecificData blob.
					MemoryStream ms = new MemoryStream((byte[])drCharacterMesh["SpecificData"]);
					obj.SetSkinSpecificData(ms);
				}
			}
			else if(characterType == "WaterObject")
			{
				if(obj == null)
				{
					obj = new WaterCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
					MemoryStream ms = new MemoryStream((byte[])drCharacterMesh["SpecificData"]);
					obj.SetSkinSpecificData(ms);
				}
			}
			else if(characterType == "FlagObject")
			{
				// isNew ends up true only when a source character was cloned; building a fresh
				// flag sets it to false. As a result ReCreateFlagNodesAndSprings runs only on
				// clones.
				bool isNew = true;
				if(obj == null)
				{
					isNew = false;
					obj = new FlagCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
					MemoryStream ms = new MemoryStream((byte[])drCharacterMesh["SpecificData"]);
					obj.SetSkinSpecificData(ms);
				}
				if(isNew)
				{
					((FlagCharacter)obj).ReCreateFlagNodesAndSprings();
				}
			}
			else if(characterType == "LightObject")
			{
				if(obj == null)
				{
					obj = new LightCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "CameraObject")
			{
				if(obj == null)
				{
					obj = new CameraCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "DummyObject")
			{
				if(obj == null)
				{
					obj = new DummyEffectCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "ExplosionObject")
			{
				if(obj == null)
				{
					obj = new ExplosionEffectCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "FlameObject")
			{
				if(obj == null)
				{
					obj = new FlameEffectCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "SweepFlameObject")
			{
				if(obj == null)
				{
					obj = new SweepFlameEffectCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "HallowObject")
			{
				if(obj == null)
				{
					obj = new HallowEffectCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else if(characterType == "CurveObject")
			{
				if(obj == null)
				{
					obj = new CurveCharacter(characterID,
						meshID, (string)drCharacterMesh["GUID"],
						(bool)drCharacterMesh["IsIntrinsic"],
						characterName, projectName, groupName, characterGuid, isCharacterIntrinsic,
						"Media\\Animation Data\\Characters Data Sets\\Character_" + characterID.ToString()
						+ "\\Mesh_" + meshID.ToString() + "\\",
						null, graphicWindow, isInDesignMode, isForMeshModify);
				}
			}
			else
			{
				// A type string with no branch returns null right away, before any settings are
				// copied, instead of throwing.
				return null;
			}

			// If no object exists at this point, a message box is shown before the exception is
			// thrown.
			if(obj == null)
			{
				System.Windows.Forms.MessageBox.Show("Failed to create character object.");
				throw new Exception();
			}

			// Position, eye, scale, specular, lighting and ambient data are loaded only for fresh
			// objects. A clone keeps the values it already had.
			if(sourceCharacter == null)
			{
				// When PosFN is DBNull the character has no position frame. It then defaults to a
				// main direction of (0,0,-1) and a second direction of (1,0,0).
				if(drCharacterMesh["PosFN"] != System.DBNull.Value)
				{
					obj.defaultPositionFrameName = (string)drCharacterMesh["PosFN"];
					obj.defaultPositionFrameDirectionMain = new Vector3((float)drCharacterMesh["PosFDMX"], (float)drCharacterMesh["PosFDMY"], (float)drCharacterMesh["PosFDMZ"]);
					obj.defaultPositionFrameDirectionSecond = new Vector3((float)drCharacterMesh["PosFDSX"], (float)drCharacterMesh["PosFDSY"], (float)drCharacterMesh["PosFDSZ"]);
				}
				else
				{
					obj.defaultPositionFrameName = null;
					obj.defaultPositionFrameDirectionMain = new Vector3(0, 0, -1);
					obj.defaultPositionFrameDirectionSecond = new Vector3(1, 0, 0);
				}

				// Eye settings are written only when EyeFN holds a value. Otherwise the object's
				// eye fields keep whatever its constructor set.
				if(drCharacterMesh["EyeFN"] != System.DBNull.Value)
				{
					obj.eyeFrameName = (string)drCharacterMesh["EyeFN"];
					obj.eyeDirInEyeFrame = new Vector3((float)drCharacterMesh["EyeDirX"], (float)drCharacterMesh["EyeDirY"], (float)drCharacterMesh["EyeDirZ"]);
					obj.eyeUpInEyeFrame = new Vector3((float)drCharacterMesh["EyeUpX"], (float)drCharacterMesh["EyeUpY"], (float)drCharacterMesh["EyeUpZ"]);
					obj.eyePosInEyeFrame = new Vector3((float)drCharacterMesh["EyePosX"], (float)drCharacterMesh["EyePosY"], (float)drCharacterMesh["EyePosZ"]);
				}
			}

			// These fields are set on both paths, so they overwrite whatever values a clone
			// brought with it.
			obj.IsInDesignMode = isInDesignMode;
			obj.isInModifying = isForMeshModify;
			obj.skeletonObjectOnly = skeletonOnly;
			// Unboxing with (float) requires the column to store single-precision values. A double
			// column would throw InvalidCastException.
			obj.objectRadiusStatic = (float)drCharacterMesh["ObjectRadiusStatic"];
			obj.meshPaletteEntriesModifier = (float)drCharacterMesh["MeshPaletteEntriesModifier"];
			obj.isExportFree = (bool)drCharacterMesh["IsExportFree"];

			if(sourceCharacter == null)
			{
				// Cameras, lights and effect characters skip the clerk's initialization from the
				// mesh folder. Every other type is initialized from that folder.
				if(!(obj is CameraCharacter)
					&& !(obj is LightCharacter) && !(obj is EffectCharacter)
					)
				{
					CharacterSourceClerk.InitialCharacter(obj,
						GetCharacterIndividualMeshFolderPath(characterID, meshID));
				}

				obj.ActionLevelScale = (float)drCharacterMesh["Scale"];

				// A value of -1 in any channel means "no specular colour". All four channels must
				// differ from -1, so ARGB (255, -1, 0, 0) gives Color.Empty.
				if((int)drCharacterMesh["SpecClrA"] != -1 && (int)drCharacterMesh["SpecClrR"] != -1
					&& (int)drCharacterMesh["SpecClrG"] != -1 && (int)drCharacterMesh["SpecClrB"] != -1)
				{
					obj.SpecularColor = System.Drawing.Color.FromArgb(
						(int)drCharacterMesh["SpecClrA"], (int)drCharacterMesh["SpecClrR"], (int)drCharacterMesh["SpecClrG"], (int)drCharacterMesh["SpecClrB"]);
				}
				else
				{
					obj.SpecularColor = System.Drawing.Color.Empty;
				}

				obj.SpecularPower = (int)drCharacterMesh["SpecularPower"];

				obj.LightingEnabled = (bool)drCharacterMesh["LightingEnabled"];
				// The stored integer is cast directly to the SlimDX Cull enumeration.
				obj.FaceCullMode = (Cull)(int)drCharacterMesh["FaceCullMode"];

				// Loads per-container ambient colours. It must run after meshID is known, because
				// it filters rows by character.meshID.
				RetreaveAmbienColorInfoFromDB(obj, dsCharacter);
			}


			obj.meshDescription = (string)drCharacterMesh["Description"];
			obj.studioName = studioName;
			obj.isCopyrighted = isCopyrighted;
			obj.isCharacterIntrinsic = isCharacterIntrinsic;
			obj.isInModifying = isForMeshModify;
			obj.meshGUID = (string)drCharacterMesh["GUID"];
			
			// Shadow settings are read only when the shadow character GUID is neither DBNull nor
			// empty. Otherwise only shadowTxCharacterGuid is cleared, to null.
			if(drCharacterMesh["ShadowTxCharacterGuid"] != System.DBNull.Value && (string)drCharacterMesh["ShadowTxCharacterGuid"] != string.Empty)
			{
				obj.shadowTxCharacterGuid = (string)drCharacterMesh["ShadowTxCharacterGuid"];
				obj.shadowTxMeshGuid = (string)drCharacterMesh["ShadowTxMeshGuid"];
				obj.shadowScale = (float)drCharacterMesh["shadowScale"];
				obj.isBrightenShadow = (bool)drCharacterMesh["IsBrightenShadow"];
				obj.shadowTransparency = (int)drCharacterMesh["ShadowTransparency"];
			}
			else
			{
				obj.shadowTxCharacterGuid = null;
			}

			// Keeps the raw CharacterType string, so the object can be matched back to its data
			// row type.
			obj.typeNameInDataBase = characterType;

			return obj;
		}

		/// <summary>
		/// Makes two passes over AmbientColorTable, keeping only rows for character.meshID. The
		/// first pass collects the distinct MeshContainerName values in the order they first
		/// appear. The second gathers each name's colours in row order. meshNames[i] and
		/// arAmbients[i] go together. For example, rows (A,red), (B,blue), (A,green) give meshNames
		/// [A,B] and arAmbients [[red,green],[blue]].
		/// </summary>
		private static void RetreaveAmbienColorInfoFromDB(Character character, DataSet dsCharacter)
		{
			ArrayList meshNames = new ArrayList();
			for(int i = 0;i < dsCharacter.Tables["AmbientColorTable"].Rows.Count;i++)
			{
				DataRow dr = dsCharacter.Tables["AmbientColorTable"].Rows[i];
				if((int)dr["MeshID"] != character.meshID)
				{
					continue;
				}
				// The duplicate check is a linear search of the names found so far.
				bool bFound = false;
				foreach(string meshName in meshNames)
				{
					if((string)dr["MeshContainerName"] == meshName)
					{
						bFound = true;
						break;
					}
				}
				if(!bFound)
				{
					meshNames.Add((string)dr["MeshContainerName"]);
				}
			}
			ArrayList arAmbients = new ArrayList();
			foreach(string meshName in meshNames)
			{
				ArrayList clrs = new ArrayList();
				for(int i = 0;i < dsCharacter.Tables["AmbientColorTable"].Rows.Count;i++)
				{
					DataRow dr = dsCharacter.Tables["AmbientColorTable"].Rows[i];
					if((int)dr["MeshID"] != character.meshID
						|| (string)dr["MeshContainerName"] != meshName)
					{
						continue;
					}
					// The three-argument FromArgb sets alpha to 255. It throws ArgumentException
					// for a component outside 0 to 255.
					Color clr = Color.FromArgb((int)dr["R"], (int)dr["G"], (int)dr["B"]);
					clrs.Add(clr);
				}
				arAmbients.Add(clrs);
			}
			character.meshNames = meshNames;
			character.arAmbients = arAmbients;
		}

		/// <summary>
		/// Fills `characters` with every participant of one engage action. The engage id comes from
		/// initialCharacter's bone action, from engageID, or from a group and name lookup. Each
		/// SetTable row for that id becomes a character with its action applied. A last pass links
		/// attachment steps to frames of other characters in the list.
		/// </summary>
		public static void InitializeEngagedCharacters(DataSet dsCharacterList,
            Character initialCharacter, string engageGroupName, string engageActionName, int engageID,
			ArrayList characters, BaseGraphicWindow graphicWindow, bool isForAnimationDesign)
		{
            if(dsCharacterList == null)
				dsCharacterList = GetCharacterListDataSet();
			DataSet dsEngageAction = GetEngageActionDataSet();
			// The name lookup runs only when there is neither an initial character nor an id. If
			// no row matches, it throws.
			if(initialCharacter == null && engageID == -1)
			{
				foreach(DataRow dr in dsEngageAction.Tables["EngageIDTable"].Rows)
				{
					if((string)dr["GroupName"] != engageGroupName || (string)dr["Name"] != engageActionName)
						continue;
					engageID = (int)dr["ID"];
					break;
				}
				if(engageID == -1)
				{
					throw new Exception();
				}
			}

			// The initial character is added only once. The check compares references, not ids.
			if(initialCharacter != null)
			{
				bool isIn = false;
				foreach(Character ch in characters)
				{
					if(ch == initialCharacter)
					{
						isIn = true;
						break;
					}
				}
				if(!isIn)
				{
					characters.Add(initialCharacter);
				}
			}

			// The initial character's own engage id replaces any id passed in.
			if(initialCharacter != null)
			{
				engageID = initialCharacter.boneAction.engageID;
			}
			
			// Reads the group and action names for the id, so every participant gets the same
			// labels. If the id has no row, the names passed in are kept.
			foreach(DataRow dr in dsEngageAction.Tables["EngageIDTable"].Rows)
			{
				if(engageID != (int)dr["ID"])
					continue;
				engageGroupName = (string)dr["GroupName"];
				engageActionName = (string)dr["Name"];
				break;
			}

			if(initialCharacter != null)
			{
				initialCharacter.boneAction.name = engageActionName;
				initialCharacter.boneAction.groupName = engageGroupName;
			}

			// Each SetTable row for this engage id names one participant and its action. A row
			// whose character name matches the initial character is skipped, because that
			// character is already in the list.
			foreach(DataRow dr in dsEngageAction.Tables["SetTable"].Rows)
			{
				if(engageID != (int)dr["EngageID"])
					continue;
				int characterID = (int)dr["CharacterID"];
				int actionID = (int)dr["ActionID"];
				if(initialCharacter != null && (string)dr["CharacterName"] == initialCharacter.characterName)
				{
					continue;
				}
				DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(characterID);
				if(dsCharacterIndividual == null)
				{
					throw new Exception();
				}
				int meshID = -1;
				// The mesh comes from the action's row. If no action matches, meshID stays -1 and
				// CreateCharacter uses the first mesh row.
				foreach(DataRow dr2 in dsCharacterIndividual.Tables["ActionTable"].Rows)
				{
					if((int)dr2["ID"] == actionID)
					{
						meshID = (int)dr2["MeshID"];
						break;
					}
				}
				Character initChar = null;
				// Looks for an existing character with the same id and mesh to clone. The loop
				// does not stop at the first match, so the last match in the list wins.
				foreach(Character ch in characters)
				{
					if(ch.characterID == characterID && ch.meshID == meshID)
					{
						initChar = ch;
					}
				}
				// When initChar is set, CreateCharacter clones it. Otherwise it builds a new
				// object from the data sets.
				Character character = CreateCharacter(dsCharacterList, initChar, isForAnimationDesign, false, characterID, meshID,
					graphicWindow, dsCharacterIndividual);
				// Copies the initial character's mode flags so that all participants are in the
				// same mode.
				if(initialCharacter != null)
				{
					character.isInModifying = initialCharacter.isInModifying;
					character.isForExtractingAnimation = initialCharacter.isForExtractingAnimation;
					character.skeletonObjectOnly = initialCharacter.skeletonObjectOnly;
				}
				// Clones skip InitializeCharacter. A new character must initialize on the device
				// successfully, or the method throws.
				if(initChar != null || character.InitializeCharacter(graphicWindow.device))
				{
					if(isForAnimationDesign)
					{
						character.SetupAnimationDrawingData();
						character.IsInDesignMode = true;
						if(character != initialCharacter)
						{
							// A startup pose is set for every participant except the initial
							// character. The last argument is true only for a newly built
							// character.
							SetCharacterStartupPose(character, dsCharacterIndividual, initChar == null);
						}
					}
					// Applies the participant's action to it. The full character list is passed
					// along with it.
					InitializeCharacterActionFromDataSet(dsCharacterList, dsCharacterIndividual,
						character, actionID, graphicWindow, graphicWindow.soundManager,
						characters, isForAnimationDesign, false);
					character.boneAction.name = engageActionName;
					character.boneAction.groupName = engageGroupName;
					// The clone is added as a separate entry; initChar stays in the list as well.
					characters.Add(character);
				}
				else
				{
					throw new Exception();
				}
			}
			// Runs only after every participant exists, because steps can attach to characters
			// added late in the loop above.
			foreach(Character character in characters)
			{
				foreach(BoneActionStep step in character.boneAction.positionAction.steps)
				{
					if(step.attachCharacterName == null || step.attachCharacterName == string.Empty)
					{
						continue;
					}
					foreach(Character c in characters)
					{
						if(c.characterName != step.attachCharacterName)
						{
							continue;
						}
						// The name is resolved once; clearing both names afterwards stops any
						// later pass from resolving it again.
						step.frameAttachTo = c.GetFrame(step.attachFrameName);
						step.attachCharacterName = null;
						step.attachFrameName = null;
                        // A string constraint needs both a start name and an end name. Without
                        // them only the attachment frame is set.
                        if(step.stringConstraintStartFrameName == null || step.stringConstraintEndFrameName == null)
                        {
                            break;
                        }
                        FrameDerived startFrame = c.GetFrame(step.stringConstraintStartFrameName);
                        FrameDerived endFrame = c.GetFrame(step.stringConstraintEndFrameName);
                        step.stringConstraintStartFrameName = null;
                        step.stringConstraintEndFrameName = null;
                        if(startFrame == null || endFrame == null)
                        {
                            break;
                        }
                        // Walks up the parents from the end frame until it reaches the start
                        // frame, then reverses the list so the array runs from start to end. For
                        // the chain S→A→B with end B: collected [B,A,S], stored [S,A,B]. If start
                        // equals end, the array holds one frame. If start is not an ancestor, the
                        // walk stops at the root.
                        ArrayList frameArray = new ArrayList();
                        frameArray.Add(endFrame);
                        if(endFrame != startFrame)
                        {
                            FrameDerived endedFrame = endFrame;
                            while(endedFrame.parentFrame != null)
                            {
                                frameArray.Add(endedFrame.parentFrame);
                                if(endedFrame.parentFrame == startFrame)
                                {
                                    break;
                                }
                                endedFrame = (FrameDerived)endedFrame.parentFrame;
                            }
                        }
                        step.stringConstraintFrames = new FrameDerived[frameArray.Count];
                        for(int i = 0;i < frameArray.Count;i++)
                        {
                            step.stringConstraintFrames[i] = (FrameDerived)frameArray[frameArray.Count - 1 - i];
                        }
						// Only the first character with the matching name is used for a step.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Finds the action id by type, group and name in the character's own ActionTable. The loop
		/// does not break, so the last match wins; if nothing matches, -1 is passed on. The action
		/// is built with no character list and a sound stream, applied to the character, and a null
		/// result throws.
		/// </summary>
		public static void InitializeCharacterActionFromDataSet(DataSet dsCharacterList,
			Character character, string actionType, string actionGroupName, string actionName,
			BaseGraphicWindow graphicWindow, BaseSoundManager soundManager
			)
		{
			DataSet dsCharacter = GetCharacterIndividualDataSet(character.characterID);
			int actionID = -1;

			foreach(DataRow dr in dsCharacter.Tables["ActionTable"].Rows)
			{
				if(actionType != (string)dr["TypeName"]
					|| actionGroupName != (string)dr["GroupName"] || actionName != (string)dr["Name"])
					continue;
				actionID = (int)dr["ID"];
			}
			BoneAction boneAction = CreacteBoneActionFromDataSet(dsCharacterList, dsCharacter, character,
				actionID, graphicWindow, soundManager, null, false, true);
			if(boneAction != null)
			{
				character.ApplyBoneAction(boneAction);
			}
			else
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// Overload that takes an id directly: it builds the action with the caller's data sets,
		/// list and flags, and applies it. A null result throws.
		/// </summary>
		public static void InitializeCharacterActionFromDataSet(DataSet dsCharacterList,
			DataSet dsCharacter, Character character, int actionID,
			BaseGraphicWindow graphicWindow, BaseSoundManager soundManager,
			ArrayList characters, bool isAnimationDesigning, bool createSoundStream)
		{
			BoneAction boneAction = CreacteBoneActionFromDataSet(dsCharacterList, dsCharacter, character,
				actionID, graphicWindow, soundManager, characters, isAnimationDesigning, createSoundStream);
			if(boneAction != null)
			{
				character.ApplyBoneAction(boneAction);
			}
			else
			{
				throw new Exception();
			}
		}

		/// <summary>
		/// For the Engaged type, finds the engage id (last match wins). Then, for each SetTable
		/// row, it builds an action for every character in the hashtable with that character id.
		/// Other types produce one action through the name-based CreacteBoneActionFromDataSet
		/// overload. The entries added are not checked for null.
		/// </summary>
		public static ArrayList CreacteCharacterBoneActionsFromDataSet(Hashtable characterHashTable,
			Character character, string actionType, string actionGroupName, string actionName,
			BaseGraphicWindow graphicWindow, BaseSoundManager soundManager)
		{
			// Despite its name, dsCharacter holds the character list data set. It is passed where
			// the list is expected.
			DataSet dsCharacter = GetCharacterListDataSet();
			ArrayList boneActions = new ArrayList();
			if(actionType == BoneAction.Type.Engaged.ToString())
			{
				DataSet dsEngageAction = GetEngageActionDataSet();
				int engageID = -1;
				foreach(DataRow dr in dsEngageAction.Tables["EngageIDTable"].Rows)
				{
					if((string)dr["GroupName"] != actionGroupName || (string)dr["Name"] != actionName)
						continue;
					engageID = (int)dr["ID"];
				}
				foreach(DataRow dr in dsEngageAction.Tables["SetTable"].Rows)
				{
					if((int)dr["EngageID"] != engageID)
						continue;
					// If the hashtable holds the same character id more than once, each of those
					// characters gets its own action.
					foreach(Character ch in characterHashTable.Values)
					{
						if(ch.characterID != (int)dr["CharacterID"])
							continue;
						int actionID = (int)dr["ActionID"];
						DataSet dsCharacterIndividual = GetCharacterIndividualDataSet(ch.characterID);
						boneActions.Add(
							CreacteBoneActionFromDataSet(dsCharacter, dsCharacterIndividual,
							ch, actionID, graphicWindow, soundManager, null, false, true)
							);
					}
				}
			}
			else
			{
				boneActions.Add(
					CreacteBoneActionFromDataSet(dsCharacter, character, actionType, actionGroupName, actionName,
					graphicWindow, soundManager)
					);
			}

			return boneActions;
		}
	}
}
