/*
 * Keeps a catalogue of character animation sets, arranged by studio, project and group, in a
 * DataSet saved as XML in a primary file and a spare copy, plus one XML file per set that holds
 * its characters and animations. Studios come from a caller-supplied table with Name and GUID
 * columns, and most methods first turn a studio name into its GUID with FindStudioGuid. They then
 * match rows by that GUID plus project, group and set names. Methods that change the catalogue
 * edit the caller's DataSet in place and end with WriteAnimationPlaySetListDataSet
 * (AddHiddenStudio only when the studio is found). AddAnimationPlayDataSet flattens an
 * AnimationPlaySet into a per-set file named by SetID, and GetAnimationSet rebuilds it.
 */
using System;
using System.Data;
using SlimDX;
using SlimDX.Direct3D9;
using System.Collections;
using System.IO;

namespace LanlaNor.AnimationPlay
{
    /// <summary>
    /// Has only static members and keeps no state of its own: the caller owns the catalogue DataSet
    /// and the studio table and passes both to every call, so each in-place edit is seen by whoever
    /// holds that DataSet.
    /// </summary>
    public class CharacterAnimationPlayStorer
    {
        /// <summary>
        /// These subpaths are appended to AbstractGraphicWindow.ApplicationFolderPathData; the file
        /// paths in the methods below repeat them as string literals, so a folder change has to be
        /// made in both places.
        /// </summary>
        public const String AnimationPlaySetFolderPath = @"\Media\Animation Play Data";
        public const String AnimationPlaySetBaseDataSetFolderPath = @"\Media\Animation Play Data\Base Data Set";
        /// <summary>
        /// The spare folder holds a second copy of the catalogue file, which
        /// GetAnimationPlayBaseDataSet reads when the primary copy cannot be read.
        /// </summary>
        public const String AnimationPlaySetBaseDataSetFolderSparePath = @"\Media\Animation Play Data\Base Data Set Spare";

        /// <summary>
        /// Builds the empty four-table catalogue and writes it to disk straight away, so calling it
        /// replaces both catalogue files with empty tables.
        /// </summary>
        public static DataSet CreateAnimationPlayBaseDataSet()
        {
            DataSet aPDataSet = new DataSet("AnimationPlayBaseDataSet");
            DataTable dataSetTable = new DataTable("PlaySetTable");
            // PlaySetTable has one row per set: SetID names the per-set file, and StudioGuid,
            // ProjectName and GroupName place the set in the hierarchy by GUID and names.
            dataSetTable.Columns.Add(new DataColumn("SetID", typeof(System.Int32)));
            dataSetTable.Columns.Add(new DataColumn("SetGuid", typeof(System.String)));
            dataSetTable.Columns.Add(new DataColumn("SetName", typeof(System.String)));
            dataSetTable.Columns.Add(new DataColumn("StudioGuid", typeof(System.String)));
            dataSetTable.Columns.Add(new DataColumn("ProjectName", typeof(System.String)));
            dataSetTable.Columns.Add(new DataColumn("GroupName", typeof(System.String)));
            dataSetTable.Columns.Add(new DataColumn("IsIntrinsic", typeof(System.Boolean)));

            // A project is identified by StudioGuid plus Name; its GUID column is filled but the
            // other tables refer to projects only by name.
            DataTable projectTable = new DataTable("ProjectTable");
            projectTable.Columns.Add(new DataColumn("Name", typeof(System.String)));
            projectTable.Columns.Add(new DataColumn("GUID", typeof(System.String)));
            projectTable.Columns.Add(new DataColumn("StudioGuid", typeof(System.String)));

            // A group points at its project through ProjectName, so renaming or moving a project
            // has to rewrite this column too.
            DataTable groupTable = new DataTable("GroupTable");
            groupTable.Columns.Add(new DataColumn("Name", typeof(System.String)));
            groupTable.Columns.Add(new DataColumn("GUID", typeof(System.String)));
            groupTable.Columns.Add(new DataColumn("StudioGuid", typeof(System.String)));
            groupTable.Columns.Add(new DataColumn("ProjectName", typeof(System.String)));

            // Holds the GUIDs of studios passed to AddHiddenStudio.
            DataTable hiddenStudioTable = new DataTable("HiddenStudioTable");
            hiddenStudioTable.Columns.Add(new DataColumn("StudioGuid", typeof(System.String)));

            aPDataSet.Tables.Add(dataSetTable);
            aPDataSet.Tables.Add(projectTable);
            aPDataSet.Tables.Add(groupTable);
            aPDataSet.Tables.Add(hiddenStudioTable);

            WriteAnimationPlaySetListDataSet(aPDataSet);

            return aPDataSet;
        }

        //将角色动画集表数据集写入xml文件
        public static void WriteAnimationPlaySetListDataSet(DataSet dataSet)
        {
            // Both folders are created before writing, because WriteXml to a path in a missing
            // folder throws.
            DirectoryInfo di = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationPlaySetBaseDataSetFolderPath);
            if (!di.Exists)
            {
                di.Create();
            }
            di = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + AnimationPlaySetBaseDataSetFolderSparePath);
            if (!di.Exists)
            {
                di.Create();
            }
            // AcceptChanges drops rows marked by Delete and marks the rest unchanged, so the XML
            // holds only current rows; this also changes the caller's in-memory DataSet.
            dataSet.AcceptChanges();
            // Each copy is written in its own try, so a failure on the primary copy does not stop
            // the spare one; failures are swallowed and the caller is not told.
            try
            {
                // WriteSchema stores the column types, so reading with ReadSchema brings back the
                // Int32 and Boolean columns that casts such as (int)dr["SetID"] rely on.
                dataSet.WriteXml(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Base Data Set\CharacterListDataSet.xml", XmlWriteMode.WriteSchema);
            }
            catch
            { }
            try
            {
                dataSet.WriteXml(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Base Data Set Spare\CharacterListDataSet.xml", XmlWriteMode.WriteSchema);
            }
            catch
            { }
        }

        //读取角色动画集表数据集
        public static DataSet GetAnimationPlayBaseDataSet()
        {
            // Tries the primary file, then the spare copy, then builds a fresh empty catalogue
            // (which also writes both files).
            DataSet dataSet = new DataSet();
            try
            {
                // ReadXml adds tables to the DataSet; the catch branch reuses this same DataSet,
                // so a partly read primary file could leave tables behind before the spare is
                // read.
                using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Base Data Set\CharacterListDataSet.xml")) dataSet.ReadXml(fs, XmlReadMode.ReadSchema);
            }
            catch
            {
                try
                {
                    using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Base Data Set Spare\CharacterListDataSet.xml")) dataSet.ReadXml(fs, XmlReadMode.ReadSchema);
                }
                catch
                {
                    try
                    {
                        dataSet = CreateAnimationPlayBaseDataSet();
                    }
                    catch
                    {
                        // Only reached when creating and writing the empty catalogue fails; the
                        // original error is replaced by a plain Exception.
                        throw new System.Exception();
                    }
                }
            }

            return dataSet;
        }

        //在影棚列表中查找特定影棚名字对应的影棚guid
        public static String FindStudioGuid(DataTable dtStudioList, String studioName)
        {
            // Linear scan of the studio table, returning the GUID of the first row whose Name
            // equals studioName (ordinal, case-sensitive), or null when none does.
            String studioGuid = null;
            foreach (DataRow dr in dtStudioList.Rows)
            {
                if (((String)dr["Name"]).Equals(studioName))
                {
                    studioGuid = (String)dr["GUID"];
                    break;
                }
            }

            // Callers that do not check for null pass it on to row matching, where
            // String.Equals(null) is false, so no row matches.
            return studioGuid;
        }

        //在影棚列表中查找特定影棚guid对应的影棚名称
        public static String FindStudioName(DataTable dtStudioList, String studioGuid)
        {
            // The reverse of FindStudioGuid: returns the Name of the first row with a matching
            // GUID, or null.
            String studioName = null;
            foreach (DataRow dr in dtStudioList.Rows)
            {
                if (((String)dr["GUID"]).Equals(studioGuid))
                {
                    studioName = (String)dr["Name"];
                    break;
                }
            }

            return studioName;
        }

        //将一特定影棚添加到被隐藏的影棚列表中，使该影棚不在角色选择器中显示
        public static void AddHiddenStudio(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName)
        {
            // An unknown studio name changes and writes nothing; a known one is appended without
            // checking whether its GUID is already in HiddenStudioTable.
            String dbStudioGuid = FindStudioGuid(dtStudioList, studioName);
            if (dbStudioGuid != null)
            {
                DataRow dataRow = dsAnimationPlaySetList.Tables["HiddenStudioTable"].NewRow();
                dsAnimationPlaySetList.Tables["HiddenStudioTable"].Rows.Add(dataRow);
                dataRow["StudioGuid"] = dbStudioGuid;

                WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
            }
        }

        //为已有影棚建立新的工程条目
        public static void CreateNewProjectEntry(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String newProjectName)
        {
            // An unknown studio throws before anything is added or written.
            String dbStudioGuid = FindStudioGuid(dtStudioList, studioName);
            if (dbStudioGuid == null)
            {
                throw new System.Exception();
            }

            DataTable dataTable = dsAnimationPlaySetList.Tables["ProjectTable"];
            DataRow dataRow = dataTable.NewRow();
            dataTable.Rows.Add(dataRow);
            dataRow["Name"] = newProjectName;
            // A fresh GUID is stored, but other methods find projects only by StudioGuid and Name,
            // and no check is made for an existing project with the same name.
            dataRow["GUID"] = Guid.NewGuid().ToString();
            dataRow["StudioGuid"] = dbStudioGuid;

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //为已有工程建立新的组条目
        public static void CreateNewGroupEntry(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String newGroupName)
        {
            // The project is stored only by name and is not looked up in ProjectTable, so the
            // group row is added whatever projectName holds.
            String dbStudioGuid = FindStudioGuid(dtStudioList, studioName);
            if (dbStudioGuid == null)
            {
                throw new System.Exception();
            }

            DataTable dataTable = dsAnimationPlaySetList.Tables["GroupTable"];
            DataRow dataRow = dataTable.NewRow();
            dataTable.Rows.Add(dataRow);
            dataRow["Name"] = newGroupName;
            dataRow["GUID"] = Guid.NewGuid().ToString();
            // This name is the group's only link to its project, which is why RenameProject and
            // RelocateGroup rewrite it.
            dataRow["ProjectName"] = projectName;
            dataRow["StudioGuid"] = dbStudioGuid;

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //删除特定影棚下的整个工程
        public static void DeleteProject(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName)
        {
            // Converts the studio name and delegates to the GUID overload; an unknown name gives
            // null, nothing matches, and the catalogue is still rewritten.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);
            DeleteProject(dsAnimationPlaySetList, studioGuid, projectName);
        }

        //删除特定影棚下的整个工程
        public static void DeleteProject(DataSet dsAnimationPlaySetList, String studioGuid, String projectName)
        {

            //从工程列表中删除整个工程
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["ProjectTable"].Rows)
            {
                // The project row is matched by studio and name, and only the first match is removed.
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["Name"]).Equals(projectName))
                {
                    // Leaving the loop straight after Delete keeps the foreach from going on over
                    // a collection that Delete can change (a row added since the last
                    // AcceptChanges is removed outright).
                    dr.Delete();
                    break;
                }
            }

            //从组列表中删除属于特定影棚，特定工程的组
            DataTable dataTableGroup = dsAnimationPlaySetList.Tables["GroupTable"];
            // Matching groups are collected first and deleted in a second loop, so the collection
            // is never changed while it is being enumerated.
            ArrayList groupRowsToDelete = new ArrayList();
            foreach (DataRow dr in dataTableGroup.Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName))
                {
                    groupRowsToDelete.Add(dr);
                }
            }
            foreach (DataRow dr in groupRowsToDelete)
            {
                dr.Delete();
            }

            //从角色动画集列表中删除属于特定影棚，特定工程的角色动画集
            DataTable dataTablePlaySet = dsAnimationPlaySetList.Tables["PlaySetTable"];
            // Play sets of the project are found the same way, matched on StudioGuid and
            // ProjectName rather than on group, so sets in any group of the project go.
            ArrayList playSetRowsToDelete = new ArrayList();
            foreach (DataRow dr in dataTablePlaySet.Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName))
                {
                    playSetRowsToDelete.Add(dr);
                }
            }
            foreach (DataRow dr in playSetRowsToDelete)
            {
                // SetID is read before Delete, because the values of a deleted row can no longer
                // be read; the per-set file goes first, then the row.
                DeleteAnimationSetFile((int)dr["SetID"]);
                dr.Delete();
            }

            // One write at the end saves the project, group and set removals together.
            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //删除特定影棚、工程下的整体组
        public static void DeleteGroup(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName)
        {
            // The group is matched by studio, project and name; its sets are then matched by the
            // same studio and project plus GroupName.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);

            //从组列表中删除特定的组
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["GroupTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["Name"]).Equals(groupName))
                {
                    dr.Delete();
                    break;
                }
            }

            //从角色动画集列表中删除属于特定影棚，特定工程，特定组的角色动画集
            DataTable dataTablePlaySet = dsAnimationPlaySetList.Tables["PlaySetTable"];
            ArrayList playSetRowsToDelete = new ArrayList();
            foreach (DataRow dr in dataTablePlaySet.Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName))
                {
                    playSetRowsToDelete.Add(dr);
                }
            }
            foreach (DataRow dr in playSetRowsToDelete)
            {
                DeleteAnimationSetFile((int)dr["SetID"]);
                dr.Delete();
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //在角色动画集列表中删除一特定角色动画集
        public static void DeleteAnimationSet(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName, String setName)
        {
            // Only the first set matching all four keys is removed, along with its per-set file.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);

            DataTable dataTablePlaySet = dsAnimationPlaySetList.Tables["PlaySetTable"];
            foreach (DataRow dr in dataTablePlaySet.Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName) && ((String)dr["SetName"]).Equals(setName))
                {
                    DeleteAnimationSetFile((int)dr["SetID"]);
                    dr.Delete();
                    break;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        /// <summary>
        /// Deletes the per-set file named from the SetID, for example 101 giving
        /// AnimationPlayDataSet_101.xml in the Play Sets folder; a missing file is skipped and
        /// errors are swallowed, so the catalogue update goes ahead regardless.
        /// </summary>
        private static void DeleteAnimationSetFile(int setID)
        {
            try
            {
                FileInfo fi = new FileInfo(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Play Sets\AnimationPlayDataSet_" + setID.ToString() + ".xml");
                if (fi.Exists)
                {
                    fi.Delete();
                }
            }
            catch
            { }
        }

        //重命名工程名词
        public static void RenameProject(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String newProjectName)
        {
            // Because groups and sets refer to their project by name, a rename rewrites
            // ProjectName in all three tables for this studio; without that they would no longer
            // belong to any project. The new name is not checked against existing projects.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);

            //重命名工程
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["ProjectTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["Name"]).Equals(projectName))
                {
                    dr["Name"] = newProjectName;
                    break;
                }
            }

            //重命名组表中的工程名词
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["GroupTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName))
                {
                    dr["ProjectName"] = newProjectName;
                }
            }

            //重命名角色动画集表中的工程名词
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName))
                {
                    dr["ProjectName"] = newProjectName;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //重命名组名词
        public static void RenameGroup(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName, String newGroupName)
        {
            // The group row is renamed, then GroupName in every set of that studio, project and
            // group, which keep them attached to the renamed group.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);

            //替换组表中的组名词
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["GroupTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["Name"]).Equals(groupName))
                {
                    dr["Name"] = newGroupName;
                    break;
                }
            }

            //替换角色动画集表中的组名词
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName))
                {
                    dr["GroupName"] = newGroupName;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //重命名角色动画集
        public static void RenameAnimationSet(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName, String setName, String newSetName)
        {
            // Only the catalogue row changes; the per-set file is named by SetID, so it needs no
            // change.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);

            //替换角色动画集表中的角色动画集名称
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName) && ((String)dr["SetName"]).Equals(setName))
                {
                    dr["SetName"] = newSetName;
                    break;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //迁移工程
        public static void RelocateProject(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String newStudioName)
        {
            // A project keeps its name and moves by having StudioGuid changed from the old to the
            // new studio in its project row, its groups and its sets.
            String oldStudioGuid = FindStudioGuid(dtStudioList, studioName);
            String newStudioGuid = FindStudioGuid(dtStudioList, newStudioName);

            //更改工程列表中该工程的studioGuid数据
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["ProjectTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(oldStudioGuid) && ((String)dr["Name"]).Equals(projectName))
                {
                    dr["StudioGuid"] = newStudioGuid;
                    break;
                }
            }

            //更改组列表中属于该工程的所有组的studioGuid数据
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["GroupTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(oldStudioGuid) && ((String)dr["ProjectName"]).Equals(projectName))
                {
                    dr["StudioGuid"] = newStudioGuid;
                }
            }

            //更改角色动画集表中属于该工程的所有角色动画集的studioGuid数据
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(oldStudioGuid) && ((String)dr["ProjectName"]).Equals(projectName))
                {
                    dr["StudioGuid"] = newStudioGuid;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //迁移组
        public static void RelocateGroup(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName, String newStudioName, String newProjectName)
        {
            // Moves one group and its sets to a new studio and project; ProjectTable is not
            // touched, and newProjectName is written without being looked up.
            String oldStudioGuid = FindStudioGuid(dtStudioList, studioName);
            String newStudioGuid = FindStudioGuid(dtStudioList, newStudioName);

            //更改组列表中指定组的studioGuid数据
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["GroupTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(oldStudioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["Name"]).Equals(groupName))
                {
                    dr["StudioGuid"] = newStudioGuid;
                    dr["ProjectName"] = newProjectName;
                    break;
                }
            }

            //更改角色动画集表中属于该组的所有角色动画集的studioGuid和工程数据
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(oldStudioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName))
                {
                    dr["StudioGuid"] = newStudioGuid;
                    dr["ProjectName"] = newProjectName;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //迁移角色动画集
        public static void RelocateAnimationSet(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName, String setName, String newStudioName, String newProjectName, String newGroupName)
        {
            // Moves one set row to a new studio, project and group; the per-set file keeps its
            // SetID name, so it stays valid.
            String oldStudioGuid = FindStudioGuid(dtStudioList, studioName);
            String newStudioGuid = FindStudioGuid(dtStudioList, newStudioName);

            //更改角色动画集表中的指定项的工程相关参数
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(oldStudioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName) && ((String)dr["SetName"]).Equals(setName))
                {
                    dr["StudioGuid"] = newStudioGuid;
                    dr["ProjectName"] = newProjectName;
                    dr["GroupName"] = newGroupName;
                    break;
                }
            }

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //创建角色动画集对应的数据集
        public static DataSet CreateAnimationPlayDataSet(int setID)
        {
            // The DataSet name carries the SetID after the underscore; WriteAnimationPlayDataSet
            // parses that text back out to choose the file name, so this format must stay in step
            // with it.
            DataSet dsAnimationPlay = new DataSet("AnimationPlayDataSet_" + setID.ToString());

            //创建角色表
            DataTable dataTableCharacterInfo = new DataTable("CharacterInfoTable");
            // Master characters have ParentCharacterInfoID -1; engaged characters carry their
            // master's ID and fill only the name, GUID and mesh columns.
            dataTableCharacterInfo.Columns.Add(new DataColumn("CharacterInfoID", typeof(System.Int32)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("ParentCharacterInfoID", typeof(System.Int32)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("CharacterName", typeof(System.String)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("CharacterGuid", typeof(System.String)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("MeshGuid", typeof(System.String)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("MaxNumSimuEmbededAnis", typeof(System.Int32)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartScale", typeof(System.Single)));
            // The sixteen StartMatrix columns hold the Matrix fields M11 to M44 one by one, and
            // GetAnimationSet reassembles them in the same order.
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM11", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM12", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM13", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM14", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM21", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM22", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM23", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM24", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM31", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM32", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM33", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM34", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM41", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM42", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM43", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("StartMatrixM44", typeof(System.Single)));
            // The nine camera columns are filled together or not at all, and GetAnimationSet tests
            // only EyePtX for DBNull to decide.
            dataTableCharacterInfo.Columns.Add(new DataColumn("LookAtPtX", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("LookAtPtY", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("LookAtPtZ", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("EyePtX", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("EyePtY", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("EyePtZ", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("EyeUpX", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("EyeUpY", typeof(System.Single)));
            dataTableCharacterInfo.Columns.Add(new DataColumn("EyeUpZ", typeof(System.Single)));

            //创建动画表
            DataTable dataTableAnimationInfo = new DataTable("AnimationInfoTable");
            dataTableAnimationInfo.Columns.Add(new DataColumn("AnimationInfoID", typeof(System.Int32)));
            // Points to the CharacterInfoID of the master row the animation belongs to.
            dataTableAnimationInfo.Columns.Add(new DataColumn("CharacterInfoID", typeof(System.Int32)));
            dataTableAnimationInfo.Columns.Add(new DataColumn("AnimationName", typeof(System.String)));
            dataTableAnimationInfo.Columns.Add(new DataColumn("AnimationGuid", typeof(System.String)));
            // Holds the BoneAction.Type name, which GetAnimationSet parses back with Enum.Parse.
            dataTableAnimationInfo.Columns.Add(new DataColumn("AnimationTypeString", typeof(System.String)));
            dataTableAnimationInfo.Columns.Add(new DataColumn("MaintainDesignHeight", typeof(System.Boolean)));
            dataTableAnimationInfo.Columns.Add(new DataColumn("SupressMainActionSound", typeof(System.Boolean)));
            dataTableAnimationInfo.Columns.Add(new DataColumn("KeyboardKey", typeof(System.String)));
            dataTableAnimationInfo.Columns.Add(new DataColumn("Speed", typeof(System.Single)));

            dsAnimationPlay.Tables.Add(dataTableCharacterInfo);
            dsAnimationPlay.Tables.Add(dataTableAnimationInfo);

            return dsAnimationPlay;
        }

        //向其中添加一个角色动画集
        public static void AddAnimationPlayDataSet(DataSet dsAnimationPlaySetList, DataTable dtStudioList, Boolean overwriting, String studioName, String projectName, String groupName, String setName, AnimationPlaySet playSet)
        {
            // Saves a set in two parts: a catalogue row in PlaySetTable and a per-set file built
            // from playSet; the character loop must run before the animation loop because it
            // writes the IDs that the animation rows refer to.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);

            //转移数据到角色动画集表
            DataTable dataTableAnimationPlayList = dsAnimationPlaySetList.Tables["PlaySetTable"];
            // -1 means no SetID has been chosen yet; it stays -1 when overwriting is off or no
            // existing row matches.
            int setID = -1;
            // A new set gets a fresh GUID; an overwritten one keeps its old one.
            String setGuid = Guid.NewGuid().ToString();
            // 如果指定覆盖旧的数据
            if (overwriting)
            {
                foreach (DataRow dr in dataTableAnimationPlayList.Rows)
                {
                    // On overwrite, the matching set keeps its SetID and SetGuid, so its file name
                    // and identity survive; the old file and row are removed and a new row is
                    // added below.
                    if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["groupName"]).Equals(groupName) && ((String)dr["SetName"]).Equals(setName))
                    {
                        setID = (int)dr["SetID"];
                        setGuid =(String)dr["SetGuid"];
                        DeleteAnimationSetFile(setID);
                        dr.Delete();
                        break;
                    }
                }
            }

            // 如果没有指定覆盖，则计算新的数据项的setID
            if (setID == -1)
            {
                // A new SetID is the largest existing one plus one, e.g. rows with 100 and 103
                // give 104; an empty table starts at 100.
                if (dataTableAnimationPlayList.Rows.Count > 0)
                {
                    // 查找已有数据项setID最大的那个
                    foreach (DataRow dr in dataTableAnimationPlayList.Rows)
                    {
                        if ((int)(dr["SetID"]) > setID)
                        {
                            setID = (int)(dr["SetID"]);
                        }
                    }
                    setID = setID + 1;
                }
                else
                {
                    // 这个是起始的setID值，选用这个数值好像没有什么特别的意义
                    setID = 100;
                }
            }

            DataRow drSetList = dataTableAnimationPlayList.NewRow();
            dataTableAnimationPlayList.Rows.Add(drSetList);
            drSetList["SetName"] = setName;
            drSetList["SetID"] = setID;
            drSetList["SetGuid"] = setGuid;
            drSetList["StudioGuid"] = studioGuid;
            drSetList["ProjectName"] = projectName;
            drSetList["GroupName"] = groupName;
            // Sets saved through this method are always marked as not intrinsic.
            drSetList["IsIntrinsic"] = false;

            // The per-set DataSet is named with this SetID, which decides the file
            // WriteAnimationPlayDataSet writes.
            DataSet dsAnimationPlay = CreateAnimationPlayDataSet(setID);

            // 向角色表中添加元素
            DataTable dataTableCharacter = dsAnimationPlay.Tables["CharacterInfoTable"];
            ArrayList characterInfos = playSet.characterInfos;
            // Masters and engaged characters share one sequence from 100: a master with two
            // engaged characters takes 100, they take 101 and 102, and the next master takes 103.
            int characterInfoID = 100;
            foreach (MasterCharacterInfo tempmci in characterInfos)
            {
                DataRow drCharacter = dataTableCharacter.NewRow();
                dataTableCharacter.Rows.Add(drCharacter);
                drCharacter["CharacterInfoID"] = characterInfoID;
                drCharacter["ParentCharacterInfoID"] = -1;
                drCharacter["CharacterName"] = tempmci.characterName;
                drCharacter["CharacterGuid"] = tempmci.characterGuid;
                drCharacter["MeshGuid"] = tempmci.meshGuid;
                drCharacter["MaxNumSimuEmbededAnis"] = tempmci.maxNumSimutaneousEmbededAnimations;
                drCharacter["StartScale"] = tempmci.startScale;
                drCharacter["StartMatrixM11"] = tempmci.startMatrix.M11;
                drCharacter["StartMatrixM12"] = tempmci.startMatrix.M12;
                drCharacter["StartMatrixM13"] = tempmci.startMatrix.M13;
                drCharacter["StartMatrixM14"] = tempmci.startMatrix.M14;
                drCharacter["StartMatrixM21"] = tempmci.startMatrix.M21;
                drCharacter["StartMatrixM22"] = tempmci.startMatrix.M22;
                drCharacter["StartMatrixM23"] = tempmci.startMatrix.M23;
                drCharacter["StartMatrixM24"] = tempmci.startMatrix.M24;
                drCharacter["StartMatrixM31"] = tempmci.startMatrix.M31;
                drCharacter["StartMatrixM32"] = tempmci.startMatrix.M32;
                drCharacter["StartMatrixM33"] = tempmci.startMatrix.M33;
                drCharacter["StartMatrixM34"] = tempmci.startMatrix.M34;
                drCharacter["StartMatrixM41"] = tempmci.startMatrix.M41;
                drCharacter["StartMatrixM42"] = tempmci.startMatrix.M42;
                drCharacter["StartMatrixM43"] = tempmci.startMatrix.M43;
                drCharacter["StartMatrixM44"] = tempmci.startMatrix.M44;
                // With no camera setting the camera columns are left DBNull.
                if (tempmci.cameraSetting != null)
                {
                    drCharacter["EyePtX"] = tempmci.cameraSetting.vEyePoint.X;
                    drCharacter["EyePtY"] = tempmci.cameraSetting.vEyePoint.Y;
                    drCharacter["EyePtZ"] = tempmci.cameraSetting.vEyePoint.Z;
                    drCharacter["EyeUpX"] = tempmci.cameraSetting.vEyeUpVector.X;
                    drCharacter["EyeUpY"] = tempmci.cameraSetting.vEyeUpVector.Y;
                    drCharacter["EyeUpZ"] = tempmci.cameraSetting.vEyeUpVector.Z;
                    drCharacter["LookAtPtX"] = tempmci.cameraSetting.vLookatPoint.X;
                    drCharacter["LookAtPtY"] = tempmci.cameraSetting.vLookatPoint.Y;
                    drCharacter["LookAtPtZ"] = tempmci.cameraSetting.vLookatPoint.Z;
                }
                // The ID is written back onto the info object, and the animation loop reads it
                // through tempai.characterInfo.characterInfoID.
                tempmci.characterInfoID = characterInfoID;

                // The master's ID is kept aside before the engaged characters advance the counter,
                // so each engaged row points at its master.
                int parentCharacterInfoID = characterInfoID;
                if (tempmci.hintEngageCharacterInfos != null)
                {
                    foreach (CharacterInfo tempCi in tempmci.hintEngageCharacterInfos)
                    {
                        characterInfoID++;
                        DataRow drEHCharacter = dataTableCharacter.NewRow();
                        dataTableCharacter.Rows.Add(drEHCharacter);
                        drEHCharacter["CharacterInfoID"] = characterInfoID;
                        drEHCharacter["ParentCharacterInfoID"] = parentCharacterInfoID;
                        drEHCharacter["CharacterName"] = tempCi.characterName;
                        drEHCharacter["CharacterGuid"] = tempCi.characterGuid;
                        drEHCharacter["MeshGuid"] = tempCi.meshGuid;

                        tempCi.characterInfoID = characterInfoID;
                    }
                }

                // The counter moves past the last engaged ID so the next master gets a fresh
                // number.
                characterInfoID++;
            }

            // 向动画表中添加元素
            DataTable dataTableAnimation = dsAnimationPlay.Tables["AnimationInfoTable"];
            // Animation IDs use their own sequence from 100, separate from the character IDs.
            int animationInfoID = 100;
            foreach (MasterCharacterInfo tempmci in characterInfos)
            {
                foreach (MasterAnimationInfo tempai in tempmci.animationInfos)
                {
                    DataRow drAnimation = dataTableAnimation.NewRow();
                    dataTableAnimation.Rows.Add(drAnimation);
                    drAnimation["AnimationInfoID"] = animationInfoID;
                    // Relies on the characterInfoID assigned above; a character not in
                    // characterInfos would carry whatever ID it already had.
                    drAnimation["CharacterInfoID"] = tempai.characterInfo.characterInfoID;
                    drAnimation["AnimationName"] = tempai.aniName;
                    drAnimation["AnimationGuid"] = tempai.aniGuid;
                    drAnimation["AnimationTypeString"] = tempai.type.ToString();
                    drAnimation["MaintainDesignHeight"] = tempai.restoreToDesignedGroundHeightOnActivated;
                    drAnimation["SupressMainActionSound"] = tempai.supressMainActionSound;
                    drAnimation["KeyboardKey"] = tempai.strKey;
                    drAnimation["Speed"] = tempai.speed;
                    animationInfoID++;
                }
            }

            // The per-set file is written before the catalogue, and it has no try/catch, so a
            // write failure leaves the catalogue change unsaved.
            WriteAnimationPlayDataSet(dsAnimationPlay);

            WriteAnimationPlaySetListDataSet(dsAnimationPlaySetList);
        }

        //将角色动画集对应的数据集写入到xml文件
        public static void WriteAnimationPlayDataSet(DataSet dataSet)
        {
            // Creates the Play Sets folder even when dataSet is null.
            DirectoryInfo di = new DirectoryInfo(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Play Sets");
            if (!di.Exists)
            {
                di.Create();
            }
            if (dataSet != null)
            {
                dataSet.AcceptChanges();
                String dsName = dataSet.DataSetName;
                // Takes the text after the first underscore as the file suffix, e.g.
                // AnimationPlayDataSet_105 gives 105 (underscore at index 20, Substring(21, 3)); a
                // name with no underscore gives the whole name.
                String dsOrderID = dsName.Substring(dsName.IndexOf('_') + 1, dsName.Length - dsName.IndexOf('_') - 1);
                // Unlike the catalogue write, IO errors here reach the caller.
                dataSet.WriteXml(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Play Sets\AnimationPlayDataSet_" + dsOrderID + ".xml", XmlWriteMode.WriteSchema);
            }
        }

        //从xml文件中读取角色动画集对应的数据集
        public static DataSet GetAnimationPlayDataSet(int setID)
        {
            // Any failure to open or parse the file returns null instead of throwing.
            try
            {
                DataSet dataSet = new DataSet();
                using (FileStream fs = File.OpenRead(AbstractGraphicWindow.ApplicationFolderPathData + @"\Media\Animation Play Data\Play Sets\AnimationPlayDataSet_" + setID.ToString() + ".xml")) dataSet.ReadXml(fs, XmlReadMode.ReadSchema);
                return dataSet;
            }
            catch
            {
                return null;
            }
        }

        //取得指定的角色动画集对应的AnimationPlaySet
        public static AnimationPlaySet GetAnimationSet(DataSet dsAnimationPlaySetList, DataTable dtStudioList, String studioName, String projectName, String groupName, String setName)
        {
            // Rebuilds the set AddAnimationPlayDataSet wrote: master characters with their
            // placement and camera, engaged characters as hints, and the animation infos. The
            // characters and bone actions themselves are made by the player from the library.
            String studioGuid = FindStudioGuid(dtStudioList, studioName);
            // Linear scan for the first set matching all four keys; with no match the method
            // returns null at the end.
            foreach (DataRow dr in dsAnimationPlaySetList.Tables["PlaySetTable"].Rows)
            {
                if (((String)dr["StudioGuid"]).Equals(studioGuid) && ((String)dr["ProjectName"]).Equals(projectName) && ((String)dr["GroupName"]).Equals(groupName) && ((String)dr["SetName"]).Equals(setName))
                {
                    // A missing or unreadable per-set file makes the whole call return null.
                    DataSet dsAnimationPlay = GetAnimationPlayDataSet((int)dr["SetID"]);
                    if (dsAnimationPlay == null)
                    {
                        return null;
                    }
                    AnimationPlaySet playSet = new AnimationPlaySet();
                    playSet.setGuid = (String)dr["SetGuid"];
                    // Maps CharacterInfoID to the rebuilt master, so engaged rows and animation
                    // rows can find their master by ID.
                    Hashtable masterInfos = new Hashtable();
                    foreach (DataRow drC in dsAnimationPlay.Tables["CharacterInfoTable"].Rows)
                    {
                        int parentID = (int)drC["ParentCharacterInfoID"];
                        // -1 marks a master row, as AddAnimationPlayDataSet writes them.
                        if (parentID == -1)
                        {
                            // Rebuilds the start matrix from the sixteen columns, in the order
                            // they were written.
                            Matrix m = new Matrix();
                            m.M11 = (float)drC["StartMatrixM11"]; m.M12 = (float)drC["StartMatrixM12"]; m.M13 = (float)drC["StartMatrixM13"]; m.M14 = (float)drC["StartMatrixM14"];
                            m.M21 = (float)drC["StartMatrixM21"]; m.M22 = (float)drC["StartMatrixM22"]; m.M23 = (float)drC["StartMatrixM23"]; m.M24 = (float)drC["StartMatrixM24"];
                            m.M31 = (float)drC["StartMatrixM31"]; m.M32 = (float)drC["StartMatrixM32"]; m.M33 = (float)drC["StartMatrixM33"]; m.M34 = (float)drC["StartMatrixM34"];
                            m.M41 = (float)drC["StartMatrixM41"]; m.M42 = (float)drC["StartMatrixM42"]; m.M43 = (float)drC["StartMatrixM43"]; m.M44 = (float)drC["StartMatrixM44"];
                            MasterCharacterInfo mci = new MasterCharacterInfo((String)drC["CharacterName"], (String)drC["CharacterGuid"], (String)drC["MeshGuid"], m, (float)drC["StartScale"]);
                            mci.maxNumSimutaneousEmbededAnimations = (int)drC["MaxNumSimuEmbededAnis"];
                            // The camera setting is rebuilt only when EyePtX is set; a master
                            // saved without a camera setting keeps the default.
                            if (drC["EyePtX"] != DBNull.Value)
                            {
                                mci.cameraSetting = new CharacterInfo.CameraSetting(
                                    new Vector3((float)drC["EyePtX"], (float)drC["EyePtY"], (float)drC["EyePtZ"]),
                                    new Vector3((float)drC["LookAtPtX"], (float)drC["LookAtPtY"], (float)drC["LookAtPtZ"]),
                                    new Vector3((float)drC["EyeUpX"], (float)drC["EyeUpY"], (float)drC["EyeUpZ"]));
                            }
                            mci.characterInfoID = (int)drC["CharacterInfoID"];
                            // The master is registered before later rows are read, so only engaged
                            // rows that come after their master find it.
                            masterInfos[mci.characterInfoID] = mci;
                            playSet.characterInfos.Add(mci);
                        }
                        else if (masterInfos[parentID] != null)
                        {
                            // Engaged rows follow their master, as AddAnimationPlayDataSet numbers them.
                            MasterCharacterInfo parent = (MasterCharacterInfo)masterInfos[parentID];
                            // Engaged characters are rebuilt from name, GUID and mesh only,
                            // matching the columns written for them.
                            CharacterInfo ci = new CharacterInfo((String)drC["CharacterName"], (String)drC["CharacterGuid"], (String)drC["MeshGuid"]);
                            ci.characterInfoID = (int)drC["CharacterInfoID"];
                            ci.parentCharacterInfoID = parentID;
                            // The engaged list is created on first use, so a master with no
                            // engaged characters keeps whatever default its constructor gives.
                            if (parent.hintEngageCharacterInfos == null)
                            {
                                parent.hintEngageCharacterInfos = new ArrayList();
                            }
                            parent.hintEngageCharacterInfos.Add(ci);
                        }
                    }
                    foreach (DataRow drA in dsAnimationPlay.Tables["AnimationInfoTable"].Rows)
                    {
                        // Animations whose CharacterInfoID is not a master are skipped.
                        MasterCharacterInfo mci = (MasterCharacterInfo)masterInfos[(int)drA["CharacterInfoID"]];
                        if (mci == null)
                        {
                            continue;
                        }
                        // Enum.Parse throws on a name that is not in BoneAction.Type, and the
                        // exception leaves this method.
                        BoneAction.Type type = (BoneAction.Type)Enum.Parse(typeof(BoneAction.Type), (String)drA["AnimationTypeString"]);
                        AnimationInfo ai;
                        // Embeded animations become EmbededAnimationInfo; every other type becomes
                        // MainAnimationInfo.
                        if (type == BoneAction.Type.Embeded)
                        {
                            ai = new EmbededAnimationInfo(mci, (String)drA["AnimationName"], (String)drA["AnimationGuid"], type);
                        }
                        else
                        {
                            ai = new MainAnimationInfo(mci, (String)drA["AnimationName"], (String)drA["AnimationGuid"], type);
                        }
                        ai.restoreToDesignedGroundHeightOnActivated = (Boolean)drA["MaintainDesignHeight"];
                        ai.supressMainActionSound = (Boolean)drA["SupressMainActionSound"];
                        ai.strKey = (String)drA["KeyboardKey"];
                        // An empty stored key maps to Space; any other text is parsed as a
                        // SlimDX.DirectInput.Key name.
                        ai.key = ai.strKey == String.Empty ? SlimDX.DirectInput.Key.Space : (SlimDX.DirectInput.Key)Enum.Parse(typeof(SlimDX.DirectInput.Key), ai.strKey);
                        ai.speed = (float)drA["Speed"];
                        mci.animationInfos.Add(ai);
                    }
                    return playSet;
                }
            }
            // Reached when no catalogue row matches, including when the studio name was not found.
            return null;
        }
    }
}
