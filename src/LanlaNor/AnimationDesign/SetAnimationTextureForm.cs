/*
 * Lists the meshes or frames of a character that can carry an animated texture. The user assigns a
 * texture container and speed, weight, brighten and light-side settings to one row or to all rows.
 * Setting CharacterCurrent fills one of meshes or frames and sets the other to null, and the
 * handlers test meshes to know which list lines up with the rows by index. Picking a container and
 * editing a control both go through SetCharacterTextureAnimation, which writes the settings into
 * the character's textureAnimationObject. Selecting a row copies its stored settings back into the
 * controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Data;


namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for SetAnimationTextureForm.
	/// </summary>
	public class SetAnimationTextureForm : FrontOperationForm
	{
        #region event handling...

        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        /// <summary>
        /// Each row has six columns: 0 name, 1 speed, 2 weight, 3 brighten, 4 light side, 5
        /// container path. Row i always describes meshes[i] or frames[i].
        /// </summary>
        protected ListView listView;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private CheckBox cbxAffectAll;
        private TrackBar tbrSpeed;
        private Label label1;
        private Label label2;
        private CheckBox cbxBrighten;
        private Button btnClear;
        private ColumnHeader columnHeader5;
        private Button btnGetTextureContainer;
        private NumericUpDown nudWeight;
        private CheckBox cbxOnMainLightSide;
        private System.ComponentModel.Container components = null;

        #endregion event handling

        #region instance variables...

        Character                   character;
		/// <summary>
		/// Handlers pick the mesh list when this is non-null and the frame list otherwise.
		/// </summary>
		ArrayList                   meshes;
        ArrayList                   frames;
        int[]                       speeds;

		#endregion instance variables...

        #region properties...

        /// <summary>
        /// The setter rebuilds every row from the character. It then fills the settings columns
        /// from textureAnimationObject and fills the container path from the stored character list.
        /// </summary>
        public Character CharacterCurrent 
		{
			set 
			{
				character = value;			
				// Clearing first makes row indices start at zero again, so they match the freshly
				// built meshes or frames list.
				listView.Items.Clear();

                if (this.character != null)
                {
                    if (this.character is StandardCharacter || this.character is StandardSingleMeshCharacter || this.character is TerrainCharacter)
                    {
                        this.frames = null;
                        this.meshes = new ArrayList();
                        // Fills meshes by walking down from frameRoot. Rows are added in this same
                        // order, so later SelectedIndices lookups can index meshes directly.
                        Character.GetAllTexturedMeshContainers(this.meshes, this.character.frameRoot);

                        speeds = new int[this.meshes.Count];

                        for (int i = 0; i < this.meshes.Count; i++)
                        {
                            string meshName = ((MeshContainerDerived)this.meshes[i]).Name;
                            // The placeholder is used only for display. The later lookups read
                            // Name from the mesh again, so they still use the real name.
                            if (meshName == null || meshName == String.Empty)
                                meshName = "Unnamed_Mesh";

                            ListViewItem item = new ListViewItem(meshName);
                            // The name plus five empty subitems gives six cells. For example,
                            // SubItems[5] exists and can hold the container path.
                            for (int j = 0; j < 5; j++)
                                item.SubItems.Add(String.Empty);

                            listView.Items.Add(item);
                        }

                        DataSet characterListDataSet = null;
                        // If loading the character list fails, the set stays null. Stored speed,
                        // weight and flags still appear, but the container column stays blank.
                        try
                        {
                            characterListDataSet = AnimationStorer.GetCharacterListDataSet();
                        }
                        catch { }

                        // Without a textureAnimationObject, only the names are shown and every
                        // settings cell stays empty.
                        if (this.character.boneAction.textureAnimationObject != null)
                        {
                            bool brighten;
                            bool onMainLightSide;
                            float weight;
                            int speed;
                            string textureContainerGuid;


                            for (int i = 0; i < this.meshes.Count; i++)
                            {
                                string meshName = ((MeshContainerDerived)this.meshes[i]).Name;
                                // Returns true only when settings are stored for this character's
                                // meshGUID and mesh name. Rows that return false keep their empty
                                // cells, and Items[i] is the row built for meshes[i].
                                if (this.character.boneAction.textureAnimationObject.GetTextureAnimationInfo(this.character.meshGUID, meshName, out brighten, out onMainLightSide, out weight, out speed, out textureContainerGuid) == true)
                                {
                                    ListViewItem item = listView.Items[i];
                                    item.SubItems[1].Text = speed.ToString();
                                    item.SubItems[2].Text = weight.ToString();
                                    item.SubItems[3].Text = brighten.ToString();
                                    item.SubItems[4].Text = onMainLightSide.ToString();

                                    if (characterListDataSet != null)
                                    {
                                        foreach (DataRow dr in characterListDataSet.Tables["CharacterTable"].Rows)
                                        {
                                            string guid = (string)dr["GUID"];
                                            if (guid == textureContainerGuid)
                                            {
                                                string studioName = (string)dr["StudioName"];
                                                string projectName = (string)dr["ProjectName"];
                                                string groupName = (string)dr["GroupName"];
                                                string characterName = (string)dr["Name"];

                                                // Path format is studio<>project<>group<>name, which
                                                // matches the text written by
                                                // btnGetTextureContainer_Click.
                                                item.SubItems[5].Text = studioName + "<>" + projectName + "<>" + groupName + "<>" + characterName;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (this.character is BaseTweeningCharacter || this.character is BillBoardCharacter || this.character is SkyDomeCharacter || this.character is FlagCharacter || this.character is SkyBoxCharacter)
                    {
                        // Frame branch: these character types keep animated textures on frames, so
                        // frames supplies the rows and meshes is set to null.
                        this.meshes = null;
                        this.frames = this.character.GetAnimationTextureHoldingFrames();

                        // A null or empty frame list leaves the list view empty, and no settings
                        // lookup is done.
                        if (this.frames != null && this.frames.Count > 0)
                        {
                            this.speeds = new int[this.frames.Count];

                            for (int i = 0; i < this.frames.Count; i++)
                            {
                                string meshName = ((FrameDerived)this.frames[i]).Name;
                                if (meshName == null || meshName == String.Empty)
                                    meshName = "Unnamed_Mesh";

                                ListViewItem item = new ListViewItem(meshName);
                                for (int j = 0; j < 5; j++)
                                    item.SubItems.Add(String.Empty);

                                listView.Items.Add(item);
                            }

                            DataSet characterListDataSet = null;
                            try
                            {
                                characterListDataSet = AnimationStorer.GetCharacterListDataSet();
                            }
                            catch { }

                            if (this.character.boneAction.textureAnimationObject != null)
                            {
                                bool brighten;
                                bool onMainLightSide;
                                float weight;
                                int speed;
                                string textureContainerGuid;

                                for (int i = 0; i < this.frames.Count; i++)
                                {
                                    string meshName = ((FrameDerived)this.frames[i]).Name;

                                    // Here the lookup reuses the raw frame name, so an empty name
                                    // is looked up as is, not as the placeholder.
                                    if (this.character.boneAction.textureAnimationObject.GetTextureAnimationInfo(this.character.meshGUID, meshName, out brighten, out onMainLightSide, out weight, out speed, out textureContainerGuid) == true)
                                    {
                                        ListViewItem item = listView.Items[i];
                                        item.SubItems[1].Text = speed.ToString();
                                        item.SubItems[2].Text = weight.ToString();
                                        item.SubItems[3].Text = brighten.ToString();
                                        item.SubItems[4].Text = onMainLightSide.ToString();

                                        if (characterListDataSet != null)
                                        {
                                            foreach (DataRow dr in characterListDataSet.Tables["CharacterTable"].Rows)
                                            {
                                                string guid = (string)dr["GUID"];
                                                if (guid == textureContainerGuid)
                                                {
                                                    string studioName = (string)dr["StudioName"];
                                                    string projectName = (string)dr["ProjectName"];
                                                    string groupName = (string)dr["GroupName"];
                                                    string characterName = (string)dr["Name"];

                                                    item.SubItems[5].Text = studioName + "<>" + projectName + "<>" + groupName + "<>" + characterName;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
		}

        #endregion properties...

        #region constructor and dispose...

        public SetAnimationTextureForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
        }

        public SetAnimationTextureForm(BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : 
            base (graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion constructor and dispose...

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxAffectAll = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbxOnMainLightSide = new System.Windows.Forms.CheckBox();
            this.cbxBrighten = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbrSpeed = new System.Windows.Forms.TrackBar();
            this.nudWeight = new System.Windows.Forms.NumericUpDown();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnGetTextureContainer = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbrSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight)).BeginInit();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader8,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.HideSelection = false;
            this.listView.LabelEdit = true;
            this.listView.Location = new System.Drawing.Point(8, 8);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(880, 96);
            this.listView.TabIndex = 36;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Mesh Name";
            this.columnHeader8.Width = 181;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Textures/Second";
            this.columnHeader1.Width = 99;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Weight";
            this.columnHeader2.Width = 50;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Brighten";
            this.columnHeader3.Width = 52;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "On Main Light Side";
            this.columnHeader4.Width = 102;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Texture Container";
            this.columnHeader5.Width = 374;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxAffectAll);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(8, 112);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(880, 120);
            this.groupBox1.TabIndex = 37;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Setting";
            // 
            // cbxAffectAll
            // 
            this.cbxAffectAll.Checked = true;
            this.cbxAffectAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAffectAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxAffectAll.Location = new System.Drawing.Point(16, 24);
            this.cbxAffectAll.Name = "cbxAffectAll";
            this.cbxAffectAll.Size = new System.Drawing.Size(64, 48);
            this.cbxAffectAll.TabIndex = 1;
            this.cbxAffectAll.Text = "apply to all meshes";
            this.cbxAffectAll.CheckedChanged += new System.EventHandler(this.cbxAffectAll_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cbxOnMainLightSide);
            this.groupBox2.Controls.Add(this.cbxBrighten);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.tbrSpeed);
            this.groupBox2.Controls.Add(this.nudWeight);
            this.groupBox2.Controls.Add(this.btnClear);
            this.groupBox2.Controls.Add(this.btnGetTextureContainer);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(88, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(784, 104);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // cbxOnMainLightSide
            // 
            this.cbxOnMainLightSide.Location = new System.Drawing.Point(640, 64);
            this.cbxOnMainLightSide.Name = "cbxOnMainLightSide";
            this.cbxOnMainLightSide.Size = new System.Drawing.Size(112, 16);
            this.cbxOnMainLightSide.TabIndex = 41;
            this.cbxOnMainLightSide.Text = "on main light side";
            this.cbxOnMainLightSide.CheckedChanged += new System.EventHandler(this.cbxOnMainLightSide_CheckedChanged);
            // 
            // cbxBrighten
            // 
            this.cbxBrighten.Checked = true;
            this.cbxBrighten.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxBrighten.Location = new System.Drawing.Point(560, 64);
            this.cbxBrighten.Name = "cbxBrighten";
            this.cbxBrighten.Size = new System.Drawing.Size(64, 16);
            this.cbxBrighten.TabIndex = 40;
            this.cbxBrighten.Text = "brighten";
            this.cbxBrighten.CheckedChanged += new System.EventHandler(this.cbxBrighten_CheckedChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(432, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 16);
            this.label2.TabIndex = 39;
            this.label2.Text = "weight";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "speed multiplier";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tbrSpeed
            // 
            this.tbrSpeed.LargeChange = 1;
            this.tbrSpeed.Location = new System.Drawing.Point(120, 56);
            this.tbrSpeed.Maximum = 50;
            this.tbrSpeed.Minimum = 1;
            this.tbrSpeed.Name = "tbrSpeed";
            this.tbrSpeed.Size = new System.Drawing.Size(264, 45);
            this.tbrSpeed.TabIndex = 0;
            this.tbrSpeed.Value = 1;
            this.tbrSpeed.ValueChanged += new System.EventHandler(this.tbrSpeed_ValueChanged);
            // 
            // nudWeight
            // 
            this.nudWeight.BackColor = System.Drawing.Color.Gainsboro;
            this.nudWeight.DecimalPlaces = 1;
            this.nudWeight.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudWeight.Location = new System.Drawing.Point(472, 64);
            this.nudWeight.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudWeight.Name = "nudWeight";
            this.nudWeight.ReadOnly = true;
            this.nudWeight.Size = new System.Drawing.Size(48, 20);
            this.nudWeight.TabIndex = 38;
            this.nudWeight.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.nudWeight.ValueChanged += new System.EventHandler(this.nudWeight_ValueChanged);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(16, 16);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(88, 23);
            this.btnClear.TabIndex = 2;
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnGetTextureContainer
            // 
            this.btnGetTextureContainer.Location = new System.Drawing.Point(312, 16);
            this.btnGetTextureContainer.Name = "btnGetTextureContainer";
            this.btnGetTextureContainer.Size = new System.Drawing.Size(144, 23);
            this.btnGetTextureContainer.TabIndex = 3;
            this.btnGetTextureContainer.Text = "GetTextureContainer";
            this.btnGetTextureContainer.Click += new System.EventHandler(this.btnGetTextureContainer_Click);
            // 
            // SetAnimationTextureForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(896, 240);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.listView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetAnimationTextureForm";
            this.Text = "Set Animation Texture Form";
            this.TopMost = true;
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbrSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWeight)).EndInit();
            this.ResumeLayout(false);

        }

		#endregion
        
        #region event handling functions...

        /// <summary>
        /// Lets the user pick a texture container and writes its path into the target rows. It then
        /// applies the container and the current control values through
        /// SetCharacterTextureAnimation.
        /// </summary>
        private void btnGetTextureContainer_Click(object sender, System.EventArgs e)
		{
            if (this.character != null)
            {
                if (this.listView.Items.Count > 0)
                {
                    ListViewItem listViewItem = null;
                    // The target row is the selected row. With nothing selected and "apply to all"
                    // checked, the first row is used, and otherwise there is no target.
                    if (this.listView.SelectedItems.Count > 0)
                    {
                        listViewItem = this.listView.SelectedItems[0];
                    }
                    else if (this.cbxAffectAll.Checked == true)
                    {
                        listViewItem = this.listView.Items[0];
                    }

                    TextureContainerCharacter texContainer = null;

                    // The current container is looked up only for a selected row, and is passed to
                    // the fetch form.
                    if (this.listView.SelectedIndices.Count > 0 && this.character.boneAction != null && this.character.boneAction.textureAnimationObject != null)
                    {
                        string meshName;
                        if (this.meshes != null) //mesh
                            meshName = ((MeshContainerDerived)this.meshes[this.listView.SelectedIndices[0]]).Name;
                        else //frame
                            meshName = ((FrameDerived)this.frames[this.listView.SelectedIndices[0]]).Name;

                        texContainer = this.character.boneAction.textureAnimationObject.GetTextureContainerCharacter(this.character.meshGUID, meshName);
                    }

                    TextureFetchForm form = new TextureFetchForm(this.graphicWindow, null, null, texContainer);
                    if (this.graphicWindow.ShowDialog(form) == DialogResult.OK)
                    {
                        string guid = form.selectedCharacterGuid;
                        string storeName = form.selectedCharacterStudioName;
                        string projectName = form.selectedCharacterProjectName;
                        string groupName = form.selectedCharacterGroupName;
                        string name = form.selectedCharacterCharacterName;
                        string textureContainerName = storeName + "<>" + projectName + "<>" + groupName + "<>" + name;

                        // The path is written to column 5 before SetCharacterTextureAnimation
                        // runs, because that method refreshes only rows whose column 5 is
                        // non-empty.
                        if (this.cbxAffectAll.Checked == true)
                        {
                            foreach (ListViewItem item in this.listView.Items)
                            {
                                item.SubItems[5].Text = textureContainerName;
                            }
                        }
                        else if (listViewItem != null)
                        {
                            listViewItem.SubItems[5].Text = textureContainerName;
                        }

                        // Resolves the chosen character GUID to a TextureContainerCharacter, which
                        // is then applied to the rows chosen by the affect-all checkbox or
                        // selection.
                        TextureContainerCharacter textureContainer = AnimationStorer.FindTextureContainer(this.graphicWindow, guid, null);
                        this.SetCharacterTextureAnimation(textureContainer);
                    }
                    // The scene is refreshed even when the fetch dialog is cancelled.
                    this.UpdateScene();
                }

            } //if (this.character != null)

            // Runs whether or not a character is set, after any reassignment above.
            this.graphicWindow.CleanUpUnUsedTextureContainers();
        }

		/// <summary>
		/// Removes the stored texture animation either for the whole character or for the selected
		/// row. It then blanks the matching settings cells.
		/// </summary>
		private void btnClear_Click(object sender, System.EventArgs e)
		{
            if (this.character.boneAction.textureAnimationObject != null)
            {
                if (this.cbxAffectAll.Checked == true)
                {
                    // Remove(meshGUID) drops every entry for this character at once, while the
                    // single-row case removes only the one keyed by mesh name.
                    this.character.boneAction.textureAnimationObject.Remove(this.character.meshGUID);
                    foreach (ListViewItem item in this.listView.Items)
                    {
                        item.SubItems[1].Text = String.Empty;
                        item.SubItems[2].Text = String.Empty;
                        item.SubItems[3].Text = String.Empty;
                        item.SubItems[4].Text = String.Empty;
                        item.SubItems[5].Text = String.Empty;
                    }
                }
                else if (this.listView.SelectedItems.Count > 0)
                {
                    string meshName;
                    if (this.meshes != null) //mesh
                        meshName = ((MeshContainerDerived)this.meshes[this.listView.SelectedIndices[0]]).Name;
                    else //frame
                        meshName = ((FrameDerived)this.frames[this.listView.SelectedIndices[0]]).Name;

                    this.character.boneAction.textureAnimationObject.Remove(this.character.meshGUID, meshName);
                    ListViewItem item = this.listView.SelectedItems[0];
                    item.SubItems[1].Text = String.Empty;
                    item.SubItems[2].Text = String.Empty;
                    item.SubItems[3].Text = String.Empty;
                    item.SubItems[4].Text = String.Empty;
                    item.SubItems[5].Text = String.Empty;
                }
            }

            this.graphicWindow.CleanUpUnUsedTextureContainers();
            this.UpdateScene();
            // Focus returns to the main form after clearing.
            this.graphicWindow.mainForm.Focus();
        }

		/// <summary>
		/// Writes the current speed, weight, brighten and light-side values into
		/// textureAnimationObject, for all rows or for the selected one. A null container is passed
		/// by the control handlers to re-apply settings.
		/// </summary>
		private void SetCharacterTextureAnimation(TextureContainerCharacter textureContainer)
		{
            // A null container with no existing entries has nothing to update, so the method
            // returns before creating anything.
            if (textureContainer == null)
			{
				if (this.character.boneAction.textureAnimationObject == null || this.character.boneAction.textureAnimationObject.NumSubTextureAnimationObjects == 0)
					return;
			}

            if (this.character.boneAction.textureAnimationObject == null)
            {
                if (textureContainer == null)
                    return;
                // A new TextureAnimationObject is created only when a real container is supplied.
                this.character.boneAction.textureAnimationObject = new TextureAnimationObject(this.character.boneAction);
            }

            // With "apply to all" checked, every mesh or frame gets the same container and values.
            // Otherwise only the selected row is updated, and with no selection nothing is
            // written.
            if (this.cbxAffectAll.Checked == true)
            {
                if (this.meshes != null) //mesh
                {
                    foreach (MeshContainerDerived meshContainer in this.meshes)
                    {
                        this.character.boneAction.textureAnimationObject.SetTextureAnimation(this.character.meshGUID, meshContainer.Name, textureContainer, this.cbxBrighten.Checked, this.cbxOnMainLightSide.Checked, (float)this.nudWeight.Value, this.tbrSpeed.Value);
                    }
                }
                else //frame
                {
                    foreach (FrameDerived frame in this.frames)
                    {
                        this.character.boneAction.textureAnimationObject.SetTextureAnimation(this.character.meshGUID, frame.Name, textureContainer, this.cbxBrighten.Checked, this.cbxOnMainLightSide.Checked, (float)this.nudWeight.Value, this.tbrSpeed.Value);
                    }
                }

                foreach (ListViewItem item in this.listView.Items)
                {
                    // Only rows showing a container get new text. For example, with three rows of
                    // which only one has a path, only that row's speed, weight and flags change.
                    if (item.SubItems[5].Text != null && item.SubItems[5].Text != String.Empty)
                    {
                        item.SubItems[1].Text = this.tbrSpeed.Value.ToString();
                        // nudWeight is limited to 0 to 1 in steps of 0.1, so this shows values
                        // such as 0.5.
                        item.SubItems[2].Text = this.nudWeight.Value.ToString();
                        item.SubItems[3].Text = this.cbxBrighten.Checked.ToString();
						item.SubItems[4].Text = this.cbxOnMainLightSide.Checked.ToString();
                    }
                }
            }
            else if (this.listView.SelectedItems.Count > 0)
            {
                if (this.meshes != null) //mesh
                {
                    this.character.boneAction.textureAnimationObject.SetTextureAnimation(this.character.meshGUID, ((MeshContainerDerived)this.meshes[this.listView.SelectedIndices[0]]).Name, textureContainer, this.cbxBrighten.Checked, this.cbxOnMainLightSide.Checked, (float)this.nudWeight.Value, this.tbrSpeed.Value);
                }
                else //frame
                {
                    this.character.boneAction.textureAnimationObject.SetTextureAnimation(this.character.meshGUID, ((FrameDerived)this.frames[this.listView.SelectedIndices[0]]).Name, textureContainer, this.cbxBrighten.Checked, this.cbxOnMainLightSide.Checked, (float)this.nudWeight.Value, this.tbrSpeed.Value);
                }

                ListViewItem item = this.listView.SelectedItems[0];
                if (item.SubItems[5].Text != null && item.SubItems[5].Text != String.Empty)
                {
                    item.SubItems[1].Text = this.tbrSpeed.Value.ToString();
                    item.SubItems[2].Text = this.nudWeight.Value.ToString();
                    item.SubItems[3].Text = this.cbxBrighten.Checked.ToString();
                    item.SubItems[4].Text = this.cbxOnMainLightSide.Checked.ToString();
                }
            }

            // The scene is redrawn and focus moves to the main form after every apply.
            this.UpdateScene();
            this.graphicWindow.mainForm.Focus();
        }

		/// <summary>
		/// Like the other handlers this one has a focus check, so setting tbrSpeed.Value from
		/// listView_SelectedIndexChanged does not re-apply the current settings; only user edits
		/// write back.
		/// </summary>
		private void tbrSpeed_ValueChanged(object sender, System.EventArgs e)
		{
			if (((Control)sender).Focused == true)
				SetCharacterTextureAnimation(null);
		}

        private void nudWeight_ValueChanged(object sender, System.EventArgs e)
        {
            if (((Control)sender).Focused == true)
                SetCharacterTextureAnimation(null);
        }

        private void cbxOnMainLightSide_CheckedChanged(object sender, System.EventArgs e)
		{
            if (((Control)sender).Focused == true)
                SetCharacterTextureAnimation(null);
        }

        private void cbxBrighten_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((Control)sender).Focused == true)
				SetCharacterTextureAnimation(null);
		}

        /// <summary>
        /// Toggling the checkbox changes no stored animation. It only affects which rows later
        /// picks, clears and edits reach, and it moves focus away.
        /// </summary>
        private void cbxAffectAll_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((Control)sender).Focused == true)
            {
                this.graphicWindow.mainForm.Focus();
            }
        }

        /// <summary>
        /// Loads the selected row's stored settings into the speed, weight and checkbox controls,
        /// so the next user edit starts from that row's values.
        /// </summary>
        private void listView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            if (this.character != null)
            {
                if (this.character.boneAction != null)
                {
                    if (this.character.boneAction.textureAnimationObject != null)
					{
                        if (this.listView.Items.Count > 0)
						{
                            if (this.listView.SelectedItems.Count > 0)
                            {
                                // The index works for both lists because rows were added in the
                                // same order as meshes or frames.
                                int index = this.listView.SelectedIndices[0];

                                string meshName;
                                if (this.meshes != null) //mesh
                                    meshName = ((MeshContainerDerived)this.meshes[index]).Name;
                                else //frame
                                    meshName = ((FrameDerived)this.frames[index]).Name;

                                bool brighten;
                                bool onMainLightSide;
                                float weight;
                                int speed;
                                string textureContainerGuid;

                                if (this.character.boneAction.textureAnimationObject.GetTextureAnimationInfo(this.character.meshGUID, meshName, out brighten, out onMainLightSide, out weight, out speed, out textureContainerGuid) == true)
                                {
                                    // The list view holds focus here, so the control handlers'
                                    // focus checks prevent these assignments from writing the
                                    // values back.
                                    this.tbrSpeed.Value = speed;
                                    My3DUtil.SetTrackBarValue(speed, this.tbrSpeed);
                                    // The weight goes through a helper, not straight into Value.
                                    My3DUtil.SetNudControlValue(weight, this.nudWeight);

                                    this.cbxBrighten.Checked = brighten;
                                    this.cbxOnMainLightSide.Checked = onMainLightSide;
                                }
                            }
                        }
					}
                }
            }
        }
        #endregion event handling functions...
	}
}
