/*
 * Keeps the animation editor's persistent data on disk under the application data folder:
 * XML-serialized DataSets for the character list, engage actions and engage sounds, plus a
 * binary-serialized container of paid mesh GUIDs. Each store is written to a base folder and to a
 * spare folder, and readers fall back from base to spare and then to a freshly built empty set.
 * Readers return DataSets that callers edit and pass back to the matching Write or edit method,
 * which persists the whole set again. Smaller helpers hand out numbered scratch texture file names
 * and copy, write or read those files, and cap the length of name fields on WinForms controls.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.IO;
using SlimDX.Direct3D9;
using SlimDX;
using System.Runtime.InteropServices; 
using LanlaNor.FileManagerTwoPointThree;


namespace LanlaNor.AnimationDesign
{
	public partial class AnimationStorer
	{		
		/// <summary>
		/// Relative to AbstractGraphicWindow.ApplicationFolderPathData; every XML and MiscData.mis
		/// write goes here first and then to the spare folder below.
		/// </summary>
		public const string AnimationDataBaseFolderPath="\\Media\\Animation Data\\Base Data Sets";
		public const string AnimationDataBaseFolderSparePath="\\Media\\Animation Data\\Base Data Sets Spare";
		public const string AnimationDataCharactersFolderPath="\\Media\\Animation Data\\Characters Data Sets";
		public const string CharacterBinFolderPath = "\\Media\\Character";
		public const string NewStudioFolderName="New_Studio"; 
		public const string NewProjectFolderName="New_Project"; 
		public const string NewGroupFolderName="New_Group"; 
		public const int maxNameLength=100; 

		/// <summary>
		/// Walks the whole control tree depth-first, so calling this on a form caps every nested
		/// TextBox and ComboBox at maxNameLength characters; other control kinds are only descended
		/// into.
		/// </summary>
		public static void LimitNameFieldLength(Control control)
		{
			if(control is TextBox)
			{
				((TextBox)control).MaxLength=maxNameLength; 
			}
			else if(control is ComboBox)
			{
				((ComboBox)control).MaxLength=maxNameLength; 
			}
			foreach(object obj in control.Controls)
			{
				LimitNameFieldLength((Control)obj); 
			}
		}

		/// <summary>
		/// The three copy-data paths share the texture scratch folder, so anything that clears that
		/// folder also drops copied skin, UV and vertex color data.
		/// </summary>
		public static string GetVertexSkinCopyDataFileName()
		{
			return AppTemperaryTextureFileStorageDirectory+"\\SkinData.skn";
		}
		public static string GetVertexUVCopyDataFileName()
		{
			return AppTemperaryTextureFileStorageDirectory+"\\UVData.uvs";
		}

		public static string GetVertexColorCopyDataFileName()
		{
			return AppTemperaryTextureFileStorageDirectory+"\\VertexColorData.uvs";
		}
		

		public static string AppTemperaryFileStorageDirectory
		{
			get
			{
                return AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\SoundTemp";
			}
		}

		public static string AppTemperaryTextureFileStorageDirectory
		{
			get
			{
                return AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\TextureTemp";
			}
		}

		public static string AppXFileStorageDirectory
		{
			get
			{
                return AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\My Models";
			}
		}

		/// <summary>
		/// Missing files are ignored and delete failures such as a locked file are swallowed, so
		/// the caller gets no signal either way.
		/// </summary>
		public static void RemoveTemperaryTextureFile(string filename)
		{
			FileInfo fileInfo=new FileInfo(filename); 
			if(fileInfo.Exists)
			{
				try
				{
					fileInfo.Delete();
				}
				catch{}
			}
		}

		/// <summary>
		/// Picks the first free name of the form Tx_&lt;n&gt;.tx, counting n from 0, by exact
		/// string comparison against the folder's current file names; with Tx_0.tx and Tx_2.tx
		/// present the loop tries 0, finds it taken, and returns the path ending in Tx_1.tx. The
		/// name is only chosen, not created, so two calls before anything is written return the
		/// same path. If the folder does not exist, GetFiles throws and the method returns null.
		/// </summary>
		public static string CreateTemperaryTextureFileName()
		{
			string tempfilepath=AnimationStorer.AppTemperaryTextureFileStorageDirectory;
			DirectoryInfo tempDir=new DirectoryInfo(tempfilepath); 
			if(tempDir!=null)
			{
				try
				{
					ArrayList nameList=new ArrayList(); 
					foreach(FileInfo file_ in tempDir.GetFiles())
					{
						nameList.Add(file_.Name); 
					}
					string filename="Tx"; 
					string uniquenameStem="Tx"; 
					int ih=0; 
					while(true)
					{
						filename=uniquenameStem+"_"+ih+".tx"; 
						bool found=false; 
						foreach(object str in nameList)
						{
							if(((String)str)==filename)
							{
								found=true; 
								break; 
							}
						}
						if(!found)
						{
							break; 
						}
						ih++; 
					}
					return Path.Combine(tempfilepath, filename); 
			}
			catch
			{}
			}
			return null;
		}

		/// <summary>
		/// Copies an existing file into a new scratch name, overwriting if that name appeared in
		/// the meantime; returns null when the source is missing or any step throws.
		/// </summary>
		public static string CopyTemperaryTextureFile(string fileName)
		{
			try
			{
				FileInfo fileInfo=new FileInfo(fileName); 
				if(fileInfo.Exists)
				{
					string newfileName=AnimationStorer.CreateTemperaryTextureFileName();
					if(newfileName!=null)
					{
						fileInfo.CopyTo(newfileName, true); 
						return newfileName; 
					}
				}
			}
			catch
			{
			}
			return null; 
		}
		
		/// <summary>
		/// Returns the new scratch path holding the bytes, or null when no name could be chosen or
		/// the write failed; FileMode.Create truncates any file already at that name.
		/// </summary>
		public static string WriteTemperaryTextureFile(byte[] bytes)
		{
			try
			{
                string tempfilename = AnimationStorer.CreateTemperaryTextureFileName();
				if(tempfilename!=null)
				{
					FileStream fs=new FileStream(tempfilename, 
						FileMode.Create); 
					fs.Write(bytes, 0, bytes.Length); 
					fs.Close(); 
					// Clearing the parameter only drops this method's reference; the caller's
					// array is unaffected.
					bytes=null; 
					return tempfilename; 
				}
			}
			catch
			{}
			return null;
		}

		/// <summary>
		/// Unlike the other scratch helpers this has no try/catch, so open or read errors reach the
		/// caller; a missing file returns null.
		/// </summary>
		public static byte[] GetTemperaryTextureFileBytes(string fileName)
		{
			FileInfo fileInfo=new FileInfo(fileName); 
			if(fileInfo.Exists)
			{
				byte[] buffer=new byte[(int)fileInfo.Length]; 
				FileStream fs=new FileStream(fileName, 
					FileMode.Open); 
				// A single Read call fills the buffer sized from the file length.
				fs.Read(buffer, 0, buffer.Length); 
				fs.Close(); 
				return buffer; 
			}
			return null; 
		}

		public static void HandleKeyInputForNaming(KeyPressEventArgs e)
		{
			return; 
		}

		/// <summary>
		/// Builds the empty in-memory shape of the character list store; GetCharacterListDataSet
		/// reads this same shape back from XML because the schema is written with the data. Studio,
		/// project and group rows are tied to characters only by matching name strings, with no
		/// DataRelation, which is why the rename and delete methods below update each table by
		/// hand.
		/// </summary>
		public static DataSet CreateCharacterListDataSet()
		{
			DataSet ds=new DataSet("CharacterListDataSet"); 
			
			DataTable charDataTable=new DataTable("CharacterTable"); 
			charDataTable.Columns.Add(new DataColumn("ID", typeof(int))); 
			charDataTable.Columns.Add(new DataColumn("Name", typeof(string))); 
			charDataTable.Columns.Add(new DataColumn("GUID", typeof(string))); 
			
			charDataTable.Columns.Add(new DataColumn("StudioName", typeof(string))); 
			charDataTable.Columns.Add(new DataColumn("ProjectName", typeof(string))); 
			charDataTable.Columns.Add(new DataColumn("GroupName", typeof(string))); 

			charDataTable.Columns.Add(new DataColumn("CharacterType", typeof(string))); 

			charDataTable.Columns.Add(new DataColumn("NumBones", typeof(int))); 
			
			charDataTable.Columns.Add(new DataColumn("IsCopyrighted", typeof(bool))); 
			charDataTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(bool)));

			charDataTable.Columns.Add(new DataColumn("IsEffectObject", typeof(bool))); 
			charDataTable.Columns.Add(new DataColumn("IsMeshObject", typeof(bool))); 
			charDataTable.Columns.Add(new DataColumn("IsPictureObject", typeof(bool)));
			charDataTable.Columns.Add(new DataColumn("IsTextureContainerObject", typeof(bool)));
			charDataTable.Columns.Add(new DataColumn("IsSoundContainerObject", typeof(bool)));

			charDataTable.Columns.Add(new DataColumn("CanExportToXFile", typeof(bool))); 

			charDataTable.Columns.Add(new DataColumn("IsPlayVisible", typeof(bool)));
			charDataTable.Columns.Add(new DataColumn("CanHaveMultipleSkin", typeof(bool)));

			charDataTable.Columns.Add(new DataColumn("IsInModifying", typeof(bool)));


			DataTable studioDataTable=new DataTable("StudioTable"); 
			studioDataTable.Columns.Add(new DataColumn("Name", typeof(string))); 
			studioDataTable.Columns.Add(new DataColumn("Hidden", typeof(bool))); 
			studioDataTable.Columns.Add(new DataColumn("Information", typeof(string))); 
			studioDataTable.Columns.Add(new DataColumn("Link", typeof(string))); 
			studioDataTable.Columns.Add(new DataColumn("GUID", typeof(string))); 
			studioDataTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(bool)));

			DataTable projectDataTable=new DataTable("ProjectTable"); 
			projectDataTable.Columns.Add(new DataColumn("Name", typeof(string))); 
			projectDataTable.Columns.Add(new DataColumn("StudioName", typeof(string)));			
			projectDataTable.Columns.Add(new DataColumn("GUID", typeof(string))); 
			projectDataTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(bool)));

			DataTable groupDataTable=new DataTable("GroupTable"); 
			groupDataTable.Columns.Add(new DataColumn("Name", typeof(string))); 
			groupDataTable.Columns.Add(new DataColumn("ProjectName", typeof(string)));
			groupDataTable.Columns.Add(new DataColumn("StudioName", typeof(string)));
			groupDataTable.Columns.Add(new DataColumn("GUID", typeof(string))); 
			groupDataTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(bool)));

			// The action type table is seeded with exactly three rows in the order Standard,
			// Engaged, Embeded, taken from the BoneAction.Type names.
			DataTable typeTable=new DataTable("ActionTypeTable"); 
			typeTable.Columns.Add(new DataColumn("Name", typeof(string)));
			for(int j=0; j<3; j++)
			{
				DataRow row=typeTable.NewRow(); 
				switch(j)
				{
					case 0:
						row["Name"]=(BoneAction.Type.Standard).ToString(); 
						break; 
					case 1:
						row["Name"]=(BoneAction.Type.Engaged).ToString(); 
						break; 
					case 2: 
						row["Name"]=(BoneAction.Type.Embeded).ToString(); 
						break; 
				}
				typeTable.Rows.Add(row); 
			}
			
			ds.Tables.Add(charDataTable); 
			ds.Tables.Add(studioDataTable); 
			ds.Tables.Add(projectDataTable); 
			ds.Tables.Add(groupDataTable); 
			ds.Tables.Add(typeTable); 
			
			return ds; 
		}

		/// <summary>
		/// SetTable rows link an engage entry to the characters taking part: EngageID matches an ID
		/// in EngageIDTable, and DeleteEntryInEngageDataSet relies on that link when cascading a
		/// delete.
		/// </summary>
		public static DataSet CreatEngageActionDataSet()
		{
			DataSet ds=new DataSet("EngageActionDataSet"); 


			DataTable engageTable=new DataTable("EngageIDTable"); 
			engageTable.Columns.Add(new DataColumn("ID", typeof(int))); 
			engageTable.Columns.Add(new DataColumn("GUID", typeof(string)));
			engageTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(bool))); 
			
			engageTable.Columns.Add(new DataColumn("Name", typeof(string)));
			engageTable.Columns.Add(new DataColumn("GroupName", typeof(string)));
			engageTable.Columns.Add(new DataColumn("GroupGUID", typeof(string)));  

			engageTable.Columns.Add(new DataColumn("RecordedFromFile", typeof(bool)));
			engageTable.Columns.Add(new DataColumn("SecondsPerTimeScaleOnSoundRecording", typeof(float))); 
			engageTable.Columns.Add(new DataColumn("SoundVolume", typeof(int))); 

			DataTable setTable=new DataTable("SetTable"); 
			setTable.Columns.Add(new DataColumn("EngageID", typeof(int))); 
			setTable.Columns.Add(new DataColumn("CharacterID", typeof(int))); 
			setTable.Columns.Add(new DataColumn("ActionID", typeof(int))); 
			setTable.Columns.Add(new DataColumn("CharacterName", typeof(string))); 
			
			ds.Tables.Add(engageTable); 
			ds.Tables.Add(setTable); 
			
			return ds;  
		}

		/// <summary>
		/// Both tables key back to their owner through an integer ParentID column.
		/// </summary>
		public static DataSet CreatEngageActionSoundDataSet()
		{
			DataSet ds=new DataSet("EngageActionSoundDataSet"); 

			DataTable soundTimeMarkTable = new DataTable("SoundTimeMarkTable"); 
			soundTimeMarkTable.Columns.Add(new DataColumn("ParentID", typeof(int))); 
			soundTimeMarkTable.Columns.Add(new DataColumn("TimeScaleReading", typeof(float))); 
			soundTimeMarkTable.Columns.Add(new DataColumn("On", typeof(bool))); 

			DataTable soundEffectTable = new DataTable("SoundEffectTable"); 
			soundEffectTable.Columns.Add(new DataColumn("ParentID", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("BackGround", typeof(bool))); 
			soundEffectTable.Columns.Add(new DataColumn("EfftectType", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value0", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value1", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value2", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value3", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value4", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value5", typeof(int))); 
			soundEffectTable.Columns.Add(new DataColumn("Value6", typeof(int))); 
			
			ds.Tables.Add(soundTimeMarkTable); 
			ds.Tables.Add(soundEffectTable); 
			
			return ds;  
		}

		/// <summary>
		/// Last-resort fallback for a missing or unreadable character list: writes empty copies of
		/// all three stores to both folders and returns the fresh character list set.
		/// </summary>
		public static DataSet CreateBaseDataSet()
		{
			DataSet ds=CreateCharacterListDataSet(); 

			WriteCharacterListDataSet(ds); 
			WriteEngageActionDataSet(CreatEngageActionDataSet()); 
			WriteEngageActionSoundDataSet(CreatEngageActionSoundDataSet()); 

			return ds; 
		}

		/// <summary>
		/// Tries the base XML, then the spare XML, then rebuilds everything with CreateBaseDataSet;
		/// if even the rebuild throws, Application.Exit is requested and the DataSet in hand is
		/// still returned, so callers always get a non-null object.
		/// </summary>
		public static DataSet GetCharacterListDataSet()
		{
			DataSet ds=new DataSet(); 
			try
			{
                using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\CharacterListDataSet.xml")) ds.ReadXml(fs, XmlReadMode.ReadSchema);
			}
			catch
			{
				try
				{
                    using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\CharacterListDataSet.xml")) ds.ReadXml(fs, XmlReadMode.ReadSchema);
				}
				catch
				{
					try
					{
						ds=CreateBaseDataSet(); 
					}
					catch
					{
						Application.Exit(); 
					}
				}
			}
			return ds; 

		}

		/// <summary>
		/// Returns a detached copy of StudioTable, so edits to it never reach the stored set; each
		/// call rereads the file.
		/// </summary>
		public static DataTable GetStudioListTable()
		{
			DataTable studioTable=null; 
			DataSet ds=GetCharacterListDataSet(); 
			if(ds!=null)
			{
				studioTable=ds.Tables["StudioTable"].Copy(); 
			}
			return studioTable; 
		}

		/// <summary>
		/// Creates both folders when needed because this write can run on first start, through
		/// CreateBaseDataSet, before any folder exists.
		/// </summary>
		public static void WriteCharacterListDataSet(DataSet dataSet)
		{
            if (!new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataBaseFolderPath).Exists)
			{
                new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataBaseFolderPath).Create();
			}

            if (!new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataBaseFolderSparePath).Exists)
			{
                new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationDataBaseFolderSparePath).Create();
			}

			// AcceptChanges commits pending edits, so rows marked deleted are dropped and the XML
			// holds only current rows with no change state.
			dataSet.AcceptChanges(); 

			// The base and spare writes are independent: a failure in one is swallowed and does
			// not stop the other.
			try
			{
                string pathData = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\CharacterListDataSet.xml";
				dataSet.WriteXml(pathData, XmlWriteMode.WriteSchema); 
			}
			catch{}
			try
			{
                string pathData = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\CharacterListDataSet.xml";
				dataSet.WriteXml(pathData, XmlWriteMode.WriteSchema); 
			}
			catch{}

		}

		/// <summary>
		/// Same base, spare, rebuild order as GetCharacterListDataSet, except that the rebuilt
		/// empty set is written out at once and returned with no further fallback.
		/// </summary>
		public static DataSet GetEngageActionDataSet()
		{
			DataSet ds=new DataSet(); 
			try
			{
                using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\EngageActionDataSet.xml")) ds.ReadXml(fs, XmlReadMode.ReadSchema);
			}
			catch
			{
				try
				{
                    using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\EngageActionDataSet.xml")) ds.ReadXml(fs, XmlReadMode.ReadSchema);
				}
				catch
				{
					ds=CreatEngageActionDataSet(); 
					WriteEngageActionDataSet(ds); 
				}
			}
			return ds; 
		}

		public static DataSet GetEngageActionSoundDataSet()
		{
			DataSet ds=new DataSet(); 
			try
			{
                using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\EngageActionSoundDataSet.xml")) ds.ReadXml(fs, XmlReadMode.ReadSchema);
			}
			catch
			{
				try
				{
                    using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\EngageActionSoundDataSet.xml")) ds.ReadXml(fs, XmlReadMode.ReadSchema);
				}
				catch
				{
					ds=CreatEngageActionSoundDataSet(); 
					WriteEngageActionSoundDataSet(ds); 
				}
			}
			return ds; 
		}

		/// <summary>
		/// Relies on the base and spare folders already existing, since unlike
		/// WriteCharacterListDataSet it does not create them; write failures are swallowed.
		/// </summary>
		public static void WriteEngageActionDataSet(DataSet dataSet)
		{
			dataSet.AcceptChanges(); 
			try
			{
                dataSet.WriteXml(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\EngageActionDataSet.xml", XmlWriteMode.WriteSchema); 
			}
			catch{}
			try
			{
                dataSet.WriteXml(AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\EngageActionDataSet.xml", XmlWriteMode.WriteSchema); 
			}
			catch{}
		}

		public static void WriteEngageActionSoundDataSet(DataSet dataSet)
		{
		}

		/// <summary>
		/// Removes an engage action. Passing characterID -1 removes the whole engage entry; with a
		/// real ID, SetTable is checked for a row joining that engage ID to that character. With no
		/// such row the action is removed only from that character's individual data set and the
		/// engage set is left unchanged. Otherwise the EngageIDTable row, every SetTable row for
		/// the engage ID, the engaged action in each linked character's individual data set and the
		/// sound files for the engage ID are all removed. The engage set is committed in memory
		/// here but not written to disk.
		/// </summary>
		public static void DeleteEntryInEngageDataSet(DataSet dsEngage, int engageID, int actionID, int characterID)
		{
			if(dsEngage==null)
			{
				dsEngage=AnimationStorer.GetEngageActionDataSet(); 
			}
			if(dsEngage!=null)
			{
				bool shared=true; 
				if(characterID!=-1)
				{
					shared=false; 
					foreach(DataRow row in dsEngage.Tables["SetTable"].Rows)
					{
						if(((int)row["EngageID"])==engageID&&((int)row["CharacterID"])==characterID)
						{
							shared=true; 
							break; 
						}
					}
				}
				if(!shared)
				{
					DataSet individualDataSet=GetCharacterIndividualDataSet(characterID);
					DeleteActionEntryInIndividualDataSet(individualDataSet, characterID, "", "", engageID, ((BoneAction.Type.Engaged).ToString()));
					WriteCharacterIndividualDataSet(individualDataSet); 
					MessageBox.Show("fdsf"); 
					return; 
				}
				foreach(DataRow row in dsEngage.Tables["EngageIDTable"].Rows)
				{
					if(((int)row["ID"])==engageID)
					{
						row.Delete(); 
						break; 
					}
				}
				// SetTable rows are gathered first and deleted after the scan so the row
				// collection is not changed while it is being enumerated.
				ArrayList removedCharacterRows=new ArrayList(); 
				ArrayList characterIDs=new ArrayList(); 
				foreach(DataRow row in dsEngage.Tables["SetTable"].Rows)
				{
					if(((int)row["EngageID"])==engageID)
					{
						removedCharacterRows.Add(row); 
						bool found=false; 
						// characterIDs collects each linked character once, so a character listed
						// twice under the same engage ID has its individual data set rewritten
						// only once.
						foreach(int ix in characterIDs)
						{
							if((int)row["CharacterID"]==ix)
							{
								found=true; 
								break; 
							}
						}
						
						if(!found)
						{
							characterIDs.Add(row["CharacterID"]); 
						}
					}
				}
				foreach(DataRow row in removedCharacterRows)
				{
					row.Delete(); 
				}
				
				foreach(int char_id in characterIDs)
				{

					DataSet individualDataSet=GetCharacterIndividualDataSet(char_id);
					DeleteActionEntryInIndividualDataSet(individualDataSet, char_id, "", "", engageID, ((BoneAction.Type.Engaged).ToString()));
					WriteCharacterIndividualDataSet(individualDataSet); 

				}
				// The two -1 arguments come before the engage ID, so only that engage ID is passed
				// to select sound files.
				SoundManager.DeleteSoundFilesInSoundFolder(-1, -1, engageID); 
				// Committing drops the deleted rows from the set the caller holds, ready for a
				// later WriteEngageActionDataSet.
				dsEngage.AcceptChanges(); 
			}
		
		}
		
		/// <summary>
		/// Merges new GUIDs into the stored paid-mesh lists and rewrites MiscData.mis to both
		/// folders. Incoming GUIDs already in a stored list are removed from the caller's own
		/// ArrayList before appending; with stored [a, b] and incoming [b, c], b is removed from
		/// the incoming list and the result is [a, b, c]. Only matches against stored GUIDs are
		/// removed, not repeats within the incoming list. A null argument is replaced by an empty
		/// local list, and the caller's variable stays null.
		/// </summary>
		public static void AddPaidMeshGuids(ArrayList arPaidCopyRightProtectedMeshGuids, 
			ArrayList arPaidShareProtectedMeshGuids)
		{
			if(arPaidCopyRightProtectedMeshGuids==null)
			{
				arPaidCopyRightProtectedMeshGuids=new ArrayList();  
			}
			if(arPaidShareProtectedMeshGuids==null)
			{
				arPaidShareProtectedMeshGuids=new ArrayList();  
			}
            string pathData = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\MiscData.mis";
            string pathDataBoundary = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\MiscData.mis"; 
			// Null when the file is missing or cannot be read, in which case the else branch below
			// builds a new container holding only the incoming GUIDs.
			PaidMeshGuidContainer guidContainer=GetPaidMeshGuidContainer(); 
			string[] paidCopyRightGuids=null; 
			string[] paidShareGuids=null; 
			if(guidContainer!=null)
			{
				ArrayList duplicateCopyRightIndexes=new ArrayList();  
				foreach(string guid in arPaidCopyRightProtectedMeshGuids)
				{
					foreach(string str in guidContainer.paidCopyRightProtectedMeshGuids)
					{
						if(str==guid)
						{
							duplicateCopyRightIndexes.Add(guid); 
							break; 
						}
					}
				}
				foreach(string strguid in duplicateCopyRightIndexes)
				{
					arPaidCopyRightProtectedMeshGuids.Remove(strguid);  
				}

				// Stored GUIDs keep their order at the front and the remaining new ones follow,
				// offset by the stored length.
				paidCopyRightGuids=new string[guidContainer.paidCopyRightProtectedMeshGuids.Length+arPaidCopyRightProtectedMeshGuids.Count];  
				for(int j=0; j<guidContainer.paidCopyRightProtectedMeshGuids.Length; j++)
				{
					paidCopyRightGuids[j]=guidContainer.paidCopyRightProtectedMeshGuids[j];  
				}
				for(int j=0; j<arPaidCopyRightProtectedMeshGuids.Count; j++)
				{
					paidCopyRightGuids[j+guidContainer.paidCopyRightProtectedMeshGuids.Length]=
						(string)arPaidCopyRightProtectedMeshGuids[j];    
				}


				
				ArrayList duplicateShareIndexes=new ArrayList();  
				foreach(string guid in arPaidShareProtectedMeshGuids)
				{
					foreach(string str in guidContainer.paidShareProtectedMeshGuids)
					{
						if(str==guid)
						{
							duplicateShareIndexes.Add(guid); 
							break; 
						}
					}
				}
				foreach(string strguid in duplicateShareIndexes)
				{
					arPaidShareProtectedMeshGuids.Remove(strguid);  
				}
				paidShareGuids=new string[guidContainer.paidShareProtectedMeshGuids.Length+arPaidShareProtectedMeshGuids.Count];  
				for(int j=0; j<guidContainer.paidShareProtectedMeshGuids.Length; j++)
				{
					paidShareGuids[j]=guidContainer.paidShareProtectedMeshGuids[j];  
				}
				for(int j=0; j<arPaidShareProtectedMeshGuids.Count; j++)
				{
					paidShareGuids[j+guidContainer.paidShareProtectedMeshGuids.Length]=
						(string)arPaidShareProtectedMeshGuids[j];    
				}
			}
			else
			{
				guidContainer = new PaidMeshGuidContainer(); 
				if (arPaidCopyRightProtectedMeshGuids != null)
				{
					paidCopyRightGuids = new string[arPaidCopyRightProtectedMeshGuids.Count];
					for (int j = 0; j < arPaidCopyRightProtectedMeshGuids.Count; j++)
					{
						paidCopyRightGuids[j] = (string)arPaidCopyRightProtectedMeshGuids[j];
					}
				}
				if(arPaidShareProtectedMeshGuids!=null)
				{
					paidShareGuids=new string[arPaidShareProtectedMeshGuids.Count];  
					for(int j=0; j<arPaidShareProtectedMeshGuids.Count; j++)
					{
						paidShareGuids[j]=(string)arPaidShareProtectedMeshGuids[j];
					}
				}
			}
			guidContainer.paidCopyRightProtectedMeshGuids=paidCopyRightGuids; 
			guidContainer.paidShareProtectedMeshGuids=paidShareGuids; 
			// The base and spare copies are written independently with the same container; a
			// failure in either write is swallowed.
			try
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter addBindry_Formatter=
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(); 
				FileStream addBindry_Stream=new FileStream(pathData, 
					FileMode.Create, FileAccess.Write, FileShare.None); 
				addBindry_Formatter.Serialize(addBindry_Stream, guidContainer); 
				addBindry_Stream.Close(); 
			}
			catch{}
			try
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter addBindry_Formatter=
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(); 
				FileStream addBindry_Stream=new FileStream(pathDataBoundary, 
					FileMode.Create, FileAccess.Write, FileShare.None); 
				addBindry_Formatter.Serialize(addBindry_Stream, guidContainer); 
				addBindry_Stream.Close(); 
			}
			catch{}
		}

		/// <summary>
		/// Hands back the container's arrays directly, or null for both when no container could be
		/// loaded.
		/// </summary>
		public static void GetPaidMeshGuids(out string[] paidCopyRightProtectedMeshGuids, 
			out string[] paidShareProtectedMeshGuids)
		{
			PaidMeshGuidContainer guidContainer=GetPaidMeshGuidContainer(); 
			if(guidContainer!=null)
			{
				paidCopyRightProtectedMeshGuids=guidContainer.paidCopyRightProtectedMeshGuids;  
				paidShareProtectedMeshGuids=guidContainer.paidShareProtectedMeshGuids;  
			}
			else
			{
				paidCopyRightProtectedMeshGuids=null; 
				paidShareProtectedMeshGuids=null; 
			}
		}

		/// <summary>
		/// The spare copy is read only when the base file exists but fails to open or deserialize;
		/// when the base file is missing the method returns null without looking at the spare.
		/// </summary>
		private static PaidMeshGuidContainer GetPaidMeshGuidContainer()
		{
			string pathData = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets\\MiscData.mis";
			string pathDataBoundary = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media\\Animation Data\\Base Data Sets Spare\\MiscData.mis";

			System.IO.FileInfo file=new System.IO.FileInfo(pathData);
			PaidMeshGuidContainer guids=null; 
			if(file.Exists)
			{

				try
				{
					System.Runtime.Serialization.IFormatter L_readBindry_Formatter=
						new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(); 
					Stream L_readBindry_Stream=
						File.Open(pathData, 
						System.IO.FileMode.Open, System.IO.FileAccess.Read, 
						System.IO.FileShare.Read); 
					// The inner catch closes the stream before rethrowing, so a failed deserialize
					// does not leave the file open when the outer catch tries the spare copy.
					try
					{
						guids=(PaidMeshGuidContainer)(L_readBindry_Formatter.Deserialize(L_readBindry_Stream));
					}
					catch
					{
						L_readBindry_Stream.Close();
						throw (new Exception());
					}
					L_readBindry_Stream.Close();
				}
				catch
				{
					guids=null;  
					System.IO.FileInfo file2=new System.IO.FileInfo(pathDataBoundary);
					if(file2.Exists)
					{
						try
						{
							System.Runtime.Serialization.IFormatter L_readBindry_Formatter=
								new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(); 
							Stream L_readBindry_Stream=
								File.Open(pathDataBoundary, 
								System.IO.FileMode.Open, System.IO.FileAccess.Read, 
								System.IO.FileShare.Read); 
							try
							{
								guids=(PaidMeshGuidContainer)(L_readBindry_Formatter.Deserialize(L_readBindry_Stream));
							}
							catch
							{
								L_readBindry_Stream.Close();
								throw (new Exception());
							}
							L_readBindry_Stream.Close();
						}
						catch
						{
							guids=null;   
						}
					}
				}
			}
			return guids; 
		}


		/// <summary>
		/// Adds a studio row and writes the whole character list at once; names are not checked for
		/// duplicates, and IsIntrinsic is left unset.
		/// </summary>
		public static void AddStudioEntry(DataSet dsCharacterList, string newStudioName, string studioInfo, string studioLink,
			string studioGuid)
		{
			if(dsCharacterList==null)
			{
				dsCharacterList=AnimationStorer.GetCharacterListDataSet(); 
			}
			DataTable StudioTable=dsCharacterList.Tables["StudioTable"]; 
			DataRow row=StudioTable.NewRow(); 
			row["Name"]=newStudioName; 
			row["Hidden"]=false; 
			row["Information"]=studioInfo; 
			row["Link"]=studioLink; 
			row["GUID"]=studioGuid; 
			StudioTable.Rows.Add(row); 
			AnimationStorer.WriteCharacterListDataSet(dsCharacterList); 
		}

		/// <summary>
		/// Renames the first studio row whose name matches and carries the new name into dependent
		/// rows. Each dependent table is scanned inside the loop over the matching rows of the
		/// table above it: projects, then groups, then characters. The set is written back even
		/// when no studio matched.
		/// </summary>
		public static void RenameStudioEntry(DataSet dsCharacterList, 
			string oldStudioName, 
			string newStudioName)
		{
			if(dsCharacterList==null)
			{
				dsCharacterList=AnimationStorer.GetCharacterListDataSet(); 
			}
			foreach(DataRow studioRow in dsCharacterList.Tables["StudioTable"].Rows)
			{
				if((string)studioRow["Name"]==oldStudioName)
				{
					studioRow["Name"]=newStudioName; 
					foreach(DataRow projRow in dsCharacterList.Tables["ProjectTable"].Rows)
					{
						if((string)projRow["StudioName"]==oldStudioName)
						{
							projRow["StudioName"]=newStudioName; 
							foreach(DataRow groupRow in dsCharacterList.Tables["GroupTable"].Rows)
							{
								if((string)groupRow["StudioName"]==oldStudioName)
								{
									groupRow["StudioName"]=newStudioName; 
									foreach(DataRow charRow in dsCharacterList.Tables["CharacterTable"].Rows)
									{
										if((string)charRow["StudioName"]==oldStudioName)
										{
											charRow["StudioName"]=newStudioName; 
										}
									}
								}
							}
						}
					}
					break; 
				}
			}
			AnimationStorer.WriteCharacterListDataSet(dsCharacterList); 

		}

		/// <summary>
		/// Deletes the first matching studio row, then every project and group row carrying that
		/// studio name, then every character under that studio. For each character, DeleteCharacter
		/// receives both data sets, with the engage set passed by reference, and the row is deleted
		/// only after that call returns. Both the character list and the engage set are written at
		/// the end.
		/// </summary>
		public static void DeleteStudioEntry(DataSet dsCharacterList, DataSet dsEngage, string studioName)
		{
			if(dsCharacterList==null)
			{
				dsCharacterList=AnimationStorer.GetCharacterListDataSet(); 
			}
			foreach(DataRow studioRow in dsCharacterList.Tables["StudioTable"].Rows)
			{
				if((string)studioRow["Name"]==studioName)
				{
					studioRow.Delete(); 
					break; 
				}
			}
			
			
			ArrayList groupRowDeleteList=new ArrayList(); 
			// As in the other cascades, matching rows are collected during the scan and deleted
			// afterwards so the table being enumerated is not altered mid-loop.
			foreach(DataRow groupRow in dsCharacterList.Tables["ProjectTable"].Rows)
			{
				if((string)groupRow["StudioName"]==studioName)
				{
					groupRowDeleteList.Add(groupRow); 
				}
			}
			foreach(DataRow del_row in groupRowDeleteList)
			{
				del_row.Delete(); 
			}

			ArrayList groupGroupRowDeleteList=new ArrayList(); 
			foreach(DataRow groupRow in dsCharacterList.Tables["GroupTable"].Rows)
			{
				if((string)groupRow["StudioName"]==studioName)
				{
					groupGroupRowDeleteList.Add(groupRow); 
				}
			}
			foreach(DataRow del_row in groupGroupRowDeleteList)
			{
				del_row.Delete(); 
			}
			
			
			ArrayList charRowDeleteList=new ArrayList(); 
			foreach(DataRow charRow in dsCharacterList.Tables["CharacterTable"].Rows)
			{
				if((string)charRow["StudioName"]==studioName)
				{
					AnimationStorer.DeleteCharacter(dsCharacterList, ref dsEngage, (int)charRow["ID"], false); 
					charRowDeleteList.Add(charRow); 
				}
			}
			foreach(DataRow del_row in charRowDeleteList)
			{
				del_row.Delete(); 
			}

			AnimationStorer.WriteCharacterListDataSet(dsCharacterList); 
			AnimationStorer.WriteEngageActionDataSet(dsEngage); 
		}
		
		/// <summary>
		/// Each project gets a fresh GUID; no existing entry is checked, so the same name can be
		/// added twice under one studio.
		/// </summary>
		public static void AddProjectEntry(DataSet dsCharacterList, string studioName, string newProjectName)
		{
			if(dsCharacterList==null)
			{
				dsCharacterList=AnimationStorer.GetCharacterListDataSet(); 
			}
			DataTable ProjectTable=dsCharacterList.Tables["ProjectTable"]; 
			DataRow row=ProjectTable.NewRow(); 
			row["StudioName"]=studioName; 
			row["Name"]=newProjectName; 
			row["GUID"] = System.Guid.NewGuid().ToString(); 
			ProjectTable.Rows.Add(row); 
			AnimationStorer.WriteCharacterListDataSet(dsCharacterList); 
		}

		/// <summary>
		/// Project rows are matched on both name and studio, so a project with the same name under
		/// another studio is left alone. Group and character rows are updated inside the loop over
		/// matching groups, each checked against the old project name and the studio.
		/// </summary>
		public static void RenameProjectEntry(DataSet dsCharacterList, string studioName,
			string oldProjectName, string newProjectName)
		{
			if(dsCharacterList==null)
			{
				dsCharacterList=AnimationStorer.GetCharacterListDataSet(); 
			}
			foreach(DataRow groupRow in dsCharacterList.Tables["ProjectTable"].Rows)
			{
				if((string)groupRow["Name"]==oldProjectName&&(string)groupRow["StudioName"]==studioName)
				{
					groupRow["Name"]=newProjectName; 
					foreach(DataRow groupGroupRow in dsCharacterList.Tables["GroupTable"].Rows)
					{
						if((string)groupGroupRow["ProjectName"]==oldProjectName&&(string)groupGroupRow["StudioName"]==studioName)
						{
							groupGroupRow["ProjectName"]=newProjectName; 

							foreach(DataRow charRow in dsCharacterList.Tables["CharacterTable"].Rows)
							{
								if((string)charRow["ProjectName"]==oldProjectName&&(string)charRow["StudioName"]==studioName)
								{
									charRow["ProjectName"]=newProjectName; 
								}
							}
						}
					}
					break; 
				}
			}
			AnimationStorer.WriteCharacterListDataSet(dsCharacterList); 
		}
	}
}
