/*
 * Lets the user build an ordered list of animations to export to an .smd file. The user picks a
 * character from a tree, browses its animations, and adjusts keys per scale and sampling space for
 * each chosen animation. The chosen animations live in animationSets, which stays index-aligned
 * with the rows of listView1, so every add, move and delete updates both together. Loading the
 * form reads the character and action datasets first; the tree and list handlers depend on them.
 * On Export, the form stores the up-axis options in a static CustInfo, writes changed
 * per-animation settings back through AnimationStorer, and then calls the virtual Export, which
 * has an empty body here.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using static LanlaNor.AnimationDesign.ModelFormatConverter;
using static LanlaNor.AnimationDesign.ModelDesigner.ModelFormatConverterTopLayer;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// The export form itself. A derived class can override Export to write the chosen
	/// animationSets using the options from cmbxUpAxis and cbxAttachAllMeshToRootBone.
	/// </summary>
	public class SMDExportForm : FrontOperationForm
	{

#region [    Member Variables    ]		

        /// <summary>
        /// Static, so the last saved up axis and root-bone option carry over to every later
        /// instance of this form in the same process.
        /// </summary>
        public static CustInfo custInfo;

        /// <summary>
        /// Last animation node clicked and when it was clicked; treeViewAnimationList_MouseDown
        /// compares these to detect a double click.
        /// </summary>
        private TreeNode selectedAnimationNodeSave;
        private System.DateTime selectedAnimationNodeSelectTimeSave;
        private string studioName = null;
        private string projectName = null;
        private string groupName = null;
        /// <summary>
        /// Neither genericName nor meshName is assigned in this class, so both stay null when
        /// passed to PopulateCharacterTreeView.
        /// </summary>
        private string genericName = null;
        private string meshName = null;

        /// <summary>
        /// Loaded once in the Load handler and shared by the tree, animation list and preview
        /// calls.
        /// </summary>
        private DataSet dsCharacterList = null;
        private DataSet dsEngage = null;
        /// <summary>
        /// Per-character data for the character currently selected in treeViewCharacter;
        /// AddAnimationSet reads its mesh and action tables.
        /// </summary>
        private DataSet dsCharacterIndividual = null;

        private TreeNode characterNodeOfcurrentCharacterDataSet = null;

        /// <summary>
        /// Holds AnimationSampler.AnimationSet objects whose index i always matches
        /// listView1.Items[i]; label edits, moves and deletes rely on this alignment.
        /// </summary>
        protected ArrayList animationSets = new ArrayList();
        /// <summary>
        /// Set to -1 when no character node is selected; btnSelect_Click does nothing in that
        /// state.
        /// </summary>
        private int selectedCharacterID = -1;
		private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.ComboBox cmbxUpAxis;
		private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Button btnMoveDownOne;
        private System.Windows.Forms.Button btnMoveUpOne;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader chdrAnimationSetName;
        private System.Windows.Forms.ColumnHeader chdrKeysScale;
        private System.Windows.Forms.ColumnHeader chdrMaxKeys;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.TreeView treeViewAnimationList;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TreeView treeViewCharacter;
        private System.Windows.Forms.ImageList imageListAnimationList;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cmbxPositionControlType;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.NumericUpDown nudKeysPerScale;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ColumnHeader chdrOriginalName;
        protected System.Windows.Forms.CheckBox cbxAttachAllMeshToRootBone;
		private System.ComponentModel.IContainer components;

#endregion
		
#region [    Constructor and Destructor Methdos    ]		

		/// <summary>
		/// The form keeps the three names so the character tree can be filtered by them when the
		/// form loads.
		/// </summary>
		public SMDExportForm(string studioName, string projectName, string groupName,
			BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) 
			: base(graphicWindow, parentForm )
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            this.Icon = AbstractGraphicWindow.FormIcon;
            this.studioName = studioName;
            this.projectName = projectName;
            this.groupName = groupName;

            treeViewCharacter.AfterSelect += new TreeViewEventHandler(treeViewCharacter_AfterSelect);
            treeViewAnimationList.AfterSelect += new TreeViewEventHandler(treeViewAnimationList_AfterSelect);
            treeViewAnimationList.MouseDown += new MouseEventHandler(this.treeViewAnimationList_MouseDown);

            this.listView1.AfterLabelEdit += new LabelEditEventHandler(this.listView1_AfterLabelEdit);
            this.listView1.MouseUp += new MouseEventHandler(this.listView1_MouseUp);

            this.listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);

            this.btnOK.Click += new EventHandler(btnOK_Click);

            this.btnSelect.Click += new EventHandler(btnSelect_Click);
            this.btnPreview.Click += new EventHandler(btnPreview_Click);
            this.btnRename.Click += new EventHandler(btnRename_Click);
            this.btnDelete.Click += new EventHandler(btnDelete_Click);
            this.btnMoveDownOne.Click += new EventHandler(btnMoveDownOne_Click);
            this.btnMoveUpOne.Click += new EventHandler(btnMoveUpOne_Click);

            this.nudKeysPerScale.ValueChanged += new EventHandler(nudKeysPerScale_ValueChanged);
            this.cmbxPositionControlType.SelectedIndexChanged += new EventHandler(cmbxPositionControlType_SelectedIndexChanged);

            this.nudKeysPerScale.GotFocus += new EventHandler(nudKeysPerScale_GotFocus);
            this.nudKeysPerScale.LostFocus += new EventHandler(nudKeysPerScale_LostFocus);

            // These assignments raise the change handlers wired above. Both handlers act only
            // while their control has focus, so the defaults do not alter any list entry.
            this.cmbxPositionControlType.SelectedIndex = 0;
            this.nudKeysPerScale.Value = 3;

            this.treeViewCharacter.ImageList = this.imageListCharacterList;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose(); 
				}  
			}

			base.Dispose ( disposing );
		}

#endregion
		
#region [    Windows Form Designer Generated Code    ]
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LanlaNor.AnimationDesign.SMDExportForm));
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbxUpAxis = new System.Windows.Forms.ComboBox();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnMoveDownOne = new System.Windows.Forms.Button();
			this.btnMoveUpOne = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnRename = new System.Windows.Forms.Button();
			this.listView1 = new System.Windows.Forms.ListView();
			this.chdrAnimationSetName = new System.Windows.Forms.ColumnHeader();
			this.chdrOriginalName = new System.Windows.Forms.ColumnHeader();
			this.chdrKeysScale = new System.Windows.Forms.ColumnHeader();
			this.chdrMaxKeys = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.label2 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.btnSelect = new System.Windows.Forms.Button();
			this.treeViewAnimationList = new System.Windows.Forms.TreeView();
			this.imageListAnimationList = new System.Windows.Forms.ImageList(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.treeViewCharacter = new System.Windows.Forms.TreeView();
			this.label12 = new System.Windows.Forms.Label();
			this.cmbxPositionControlType = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.nudKeysPerScale = new System.Windows.Forms.NumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbxAttachAllMeshToRootBone = new System.Windows.Forms.CheckBox();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudKeysPerScale)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(792, 24);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "Export";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.cbxAttachAllMeshToRootBone);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Controls.Add(this.cmbxUpAxis);
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(640, 48);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Options";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(216, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(104, 16);
			this.label4.TabIndex = 3;
			this.label4.Text = "coordinate  system";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Export to";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cmbxUpAxis
			// 
			this.cmbxUpAxis.Items.AddRange(new object[] {
            "X_UP",
            "Y_UP",
            "Z_UP"});
			this.cmbxUpAxis.Location = new System.Drawing.Point(88, 16);
			this.cmbxUpAxis.Name = "cmbxUpAxis";
			this.cmbxUpAxis.Size = new System.Drawing.Size(120, 21);
			this.cmbxUpAxis.TabIndex = 1;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(624, 16);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.TabIndex = 63;
			this.btnPreview.Text = "Preview";
			// 
			// btnMoveDownOne
			// 
			this.btnMoveDownOne.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnMoveDownOne.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveDownOne.Image")));
			this.btnMoveDownOne.Location = new System.Drawing.Point(968, 424);
			this.btnMoveDownOne.Name = "btnMoveDownOne";
			this.btnMoveDownOne.Size = new System.Drawing.Size(24, 16);
			this.btnMoveDownOne.TabIndex = 61;
			// 
			// btnMoveUpOne
			// 
			this.btnMoveUpOne.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnMoveUpOne.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveUpOne.Image")));
			this.btnMoveUpOne.Location = new System.Drawing.Point(968, 408);
			this.btnMoveUpOne.Name = "btnMoveUpOne";
			this.btnMoveUpOne.Size = new System.Drawing.Size(24, 16);
			this.btnMoveUpOne.TabIndex = 60;
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnDelete.Location = new System.Drawing.Point(568, 408);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(65, 23);
			this.btnDelete.TabIndex = 53;
			this.btnDelete.Text = "Remove";
			// 
			// btnRename
			// 
			this.btnRename.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnRename.Location = new System.Drawing.Point(492, 408);
			this.btnRename.Name = "btnRename";
			this.btnRename.Size = new System.Drawing.Size(68, 23);
			this.btnRename.TabIndex = 52;
			this.btnRename.Text = "Rename";
			// 
			// listView1
			// 
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chdrAnimationSetName,
            this.chdrOriginalName,
            this.chdrKeysScale,
            this.chdrMaxKeys,
            this.columnHeader1});
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listView1.HideSelection = false;
			this.listView1.LabelEdit = true;
			this.listView1.Location = new System.Drawing.Point(488, 48);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(504, 352);
			this.listView1.TabIndex = 51;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// chdrAnimationSetName
			// 
			this.chdrAnimationSetName.Text = "Animation Name";
			this.chdrAnimationSetName.Width = 150;
			// 
			// chdrOriginalName
			// 
			this.chdrOriginalName.Text = "Original Name";
			this.chdrOriginalName.Width = 110;
			// 
			// chdrKeysScale
			// 
			this.chdrKeysScale.Text = "Keys/Scale";
			this.chdrKeysScale.Width = 70;
			// 
			// chdrMaxKeys
			// 
			this.chdrMaxKeys.Text = "Total Keys";
			this.chdrMaxKeys.Width = 62;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Sampling Space";
			this.columnHeader1.Width = 89;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(496, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 16);
			this.label2.TabIndex = 50;
			this.label2.Text = "Animations to export";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(240, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 16);
			this.label5.TabIndex = 49;
			this.label5.Text = "Animations";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSelect
			// 
			this.btnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
			this.btnSelect.Location = new System.Drawing.Point(456, 120);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(25, 23);
			this.btnSelect.TabIndex = 48;
			// 
			// treeViewAnimationList
			// 
			this.treeViewAnimationList.AllowDrop = true;
			this.treeViewAnimationList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.treeViewAnimationList.HideSelection = false;
			this.treeViewAnimationList.ImageList = this.imageListAnimationList;
			this.treeViewAnimationList.Location = new System.Drawing.Point(232, 48);
			this.treeViewAnimationList.Name = "treeViewAnimationList";
			this.treeViewAnimationList.Size = new System.Drawing.Size(216, 400);
			this.treeViewAnimationList.TabIndex = 47;
			// 
			// imageListAnimationList
			// 
			this.imageListAnimationList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListAnimationList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAnimationList.ImageStream")));
			this.imageListAnimationList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(160, 16);
			this.label3.TabIndex = 65;
			this.label3.Text = "Animation source objects";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// treeViewCharacter
			// 
			this.treeViewCharacter.AllowDrop = true;
			this.treeViewCharacter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.treeViewCharacter.HideSelection = false;
			this.treeViewCharacter.ImageIndex = -1;
			this.treeViewCharacter.Indent = 19;
			this.treeViewCharacter.ItemHeight = 16;
			this.treeViewCharacter.Location = new System.Drawing.Point(8, 48);
			this.treeViewCharacter.Name = "treeViewCharacter";
			this.treeViewCharacter.SelectedImageIndex = -1;
			this.treeViewCharacter.Size = new System.Drawing.Size(216, 400);
			this.treeViewCharacter.TabIndex = 66;
			// 
			// label12
			// 
			this.label12.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label12.Location = new System.Drawing.Point(880, 432);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(88, 14);
			this.label12.TabIndex = 68;
			this.label12.Text = "Sampling Space";
			// 
			// cmbxPositionControlType
			// 
			this.cmbxPositionControlType.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.cmbxPositionControlType.BackColor = System.Drawing.Color.WhiteSmoke;
			this.cmbxPositionControlType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxPositionControlType.Items.AddRange(new object[] {
            "Object",
            "World"});
			this.cmbxPositionControlType.Location = new System.Drawing.Point(880, 408);
			this.cmbxPositionControlType.Name = "cmbxPositionControlType";
			this.cmbxPositionControlType.Size = new System.Drawing.Size(88, 21);
			this.cmbxPositionControlType.TabIndex = 67;
			// 
			// label11
			// 
			this.label11.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label11.Location = new System.Drawing.Point(753, 432);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(82, 14);
			this.label11.TabIndex = 70;
			this.label11.Text = "Keys/Scale";
			// 
			// nudKeysPerScale
			// 
			this.nudKeysPerScale.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.nudKeysPerScale.BackColor = System.Drawing.Color.WhiteSmoke;
			this.nudKeysPerScale.Location = new System.Drawing.Point(752, 408);
			this.nudKeysPerScale.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudKeysPerScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudKeysPerScale.Name = "nudKeysPerScale";
			this.nudKeysPerScale.Size = new System.Drawing.Size(69, 20);
			this.nudKeysPerScale.TabIndex = 69;
			this.nudKeysPerScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Controls.Add(this.cmbxPositionControlType);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.btnDelete);
			this.groupBox1.Controls.Add(this.nudKeysPerScale);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.btnPreview);
			this.groupBox1.Controls.Add(this.btnSelect);
			this.groupBox1.Controls.Add(this.treeViewAnimationList);
			this.groupBox1.Controls.Add(this.btnMoveDownOne);
			this.groupBox1.Controls.Add(this.btnMoveUpOne);
			this.groupBox1.Controls.Add(this.btnRename);
			this.groupBox1.Controls.Add(this.listView1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.treeViewCharacter);
			this.groupBox1.Location = new System.Drawing.Point(8, 72);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1000, 456);
			this.groupBox1.TabIndex = 73;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Animations To Export";
			// 
			// cbxAttachAllMeshToRootBone
			// 
			this.cbxAttachAllMeshToRootBone.Location = new System.Drawing.Point(385, 17);
			this.cbxAttachAllMeshToRootBone.Name = "cbxAttachAllMeshToRootBone";
			this.cbxAttachAllMeshToRootBone.Size = new System.Drawing.Size(229, 21);
			this.cbxAttachAllMeshToRootBone.TabIndex = 4;
			this.cbxAttachAllMeshToRootBone.Text = "Attach all meshes to root bone";
			// 
			// SMDExportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1016, 534);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(408, 496);
			this.Name = "SMDExportForm";
			this.Text = "Export To .smd File";
			this.TopMost = false;
			this.Load += new System.EventHandler(this.ColladaExportForm_Load);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudKeysPerScale)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}




		#endregion

#endregion
		
		
#region [    Override Form Level Events    ]


        /// <summary>
        /// Replaces the base Enter handler with an empty body, so entering this form runs none of
        /// the base class's logic for that event.
        /// </summary>
        protected override void FrontOperationForm_Enter(object sender, System.EventArgs e)
        {
        }

#endregion


#region [    Program Logic    ]	
	
        /// <summary>
        /// Options are saved first, then per-animation settings are written, so both are stored
        /// before Export runs.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.SaveCustInfo();
            this.SaveExportInfo();
            Export();
        }

        /// <summary>
        /// Walks animationSets and loads one character dataset per run of consecutive sets sharing
        /// a characterID. Each dataset is written back only if a row changed, then disposed. With
        /// character IDs 5,5,7,5, it loads 5, then 7, then 5 again, writing each run separately.
        /// </summary>
        private void SaveExportInfo()
        {
            DataSet dsIndividuals = null;
            int currCharacterIDInDS = -1;
            bool modified = false;

            foreach (ModelFormatConverter.AnimationSampler.AnimationSet aniSet in animationSets)
            {
                // A new dataset is needed for the first set and whenever the characterID differs
                // from the previous set's.
                if ((dsIndividuals == null) || (currCharacterIDInDS != aniSet.characterID))
                {
                    if (dsIndividuals != null)
                    {
                        if (modified)
                        {
                            AnimationStorer.WriteCharacterIndividualDataSet(dsIndividuals);
                        }
                        dsIndividuals.Dispose();
                    }
                    // If this returns null, the check below skips every set of this character, and
                    // the next set reloads it again.
                    dsIndividuals = AnimationStorer.GetCharacterIndividualDataSet(aniSet.characterID);
                    currCharacterIDInDS = aniSet.characterID;
                    modified = false;
                }
                if (dsIndividuals != null)
                {
                    foreach (DataRow row in dsIndividuals.Tables["ActionTable"].Rows)
                    {
                        // Rows match on the original animation name, not the display name the user
                        // may have renamed.
                        if (((string)row["TypeName"] == aniSet.typeName) &&
                            ((string)row["GroupName"] == aniSet.groupName) &&
                            ((string)row["Name"] == aniSet.originalName))
                        {
                            // A DBNull column counts as changed, so the first export fills it in.
                            if ((row["KeysPerScale"] == DBNull.Value) ||
                                ((int)row["KeysPerScale"] != aniSet.keysPerScale))
                            {
                                modified = true;
                                row["KeysPerScale"] = (int)aniSet.keysPerScale;
                            }

                            // Check the positionType, and update the DynamicPosition accordingly
                            if ((row["DynamicPosition"] == DBNull.Value) ||
                                ((bool)row["DynamicPosition"] != (aniSet.positionType == ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Dynamic)))
                            {
                                modified = true;
                                row["DynamicPosition"] = (aniSet.positionType == ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Dynamic);
                            }
                            // Only the first matching row is updated.
                            break;
                        }
                    }
                }
            }
            // Flushes the dataset of the last run, which the loop itself never writes.
            if (dsIndividuals != null)
            {
                if (modified)
                {
                    AnimationStorer.WriteCharacterIndividualDataSet(dsIndividuals);
                }
                dsIndividuals.Dispose();
            }
            // Reloads the selected character's dataset so later additions read the values just
            // stored.
            dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(selectedCharacterID);
        }

        protected virtual void Export()
        {

        }


        /// <summary>
        /// Runs on the form's Load event. The first load creates default options, for example
        /// upAxisIndex 2, which selects the third entry of cmbxUpAxis.
        /// </summary>
        private void ColladaExportForm_Load ( object sender, System.EventArgs e )
        {
            if (custInfo == null)
            {
                custInfo = new CustInfo();
            }

            this.cmbxUpAxis.SelectedIndex = custInfo.upAxisIndex;
            this.cbxAttachAllMeshToRootBone.Checked = custInfo.attachAllMeshesToRootBone;

            // Both datasets must be loaded before the tree is populated and before any selection
            // handler runs.
            dsCharacterList = AnimationStorer.GetCharacterListDataSet();
            dsEngage = AnimationStorer.GetEngageActionDataSet();

            PopulateTypeAndCharacterTreeNodes();
        }

        private void SaveCustInfo()
        {
            custInfo = new CustInfo();
            custInfo.upAxisIndex = this.cmbxUpAxis.SelectedIndex;
            custInfo.attachAllMeshesToRootBone = this.cbxAttachAllMeshToRootBone.Checked;
        }

        /// <summary>
        /// Fills treeViewCharacter and then prunes it so only "StandardObject" characters remain.
        /// </summary>
        private void PopulateTypeAndCharacterTreeNodes()
        {
            // Cleared so that PopulateCharacterTreeView sets it through the ref argument.
            dsCharacterIndividual = null;
            BaseExplorerOperation.PopulateCharacterTreeView(false, false, true, true, false, false, false,
                treeViewCharacter, dsCharacterList,
                ref characterNodeOfcurrentCharacterDataSet, ref dsCharacterIndividual,
                studioName, projectName, groupName, genericName, meshName);

            // Remove all non standardObject nodes
            foreach (TreeNode root in treeViewCharacter.Nodes)
            {
                // The nesting assumes four levels (root, type, studio, character) and that every
                // node is a TVCNodeAttribute; the cast throws otherwise.
                foreach (TreeNode type in root.Nodes)
                {
                    foreach (TreeNode studio in type.Nodes)
                    {
                        // Nodes to drop are gathered first, because removing from studio.Nodes
                        // while enumerating it would break the foreach.
                        ArrayList removeNodes = new ArrayList();
                        foreach (TreeNode character in studio.Nodes)
                        {
                            if (((BaseExplorerOperation.TVCNodeAttribute)character).characterType != "StandardObject")
                            {
                                removeNodes.Add(character);
                            }
                        }
                        foreach (TreeNode node in removeNodes)
                        {
                            node.Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Root, type and group nodes clear the character selection and the animation list. A
        /// character node resolves its IDs and reloads the animation list only when the character
        /// ID changed. Any other node kind leaves everything as it was.
        /// </summary>
        private void treeViewCharacter_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            BaseExplorerOperation.TVCNodeAttribute selectedNode = (BaseExplorerOperation.TVCNodeAttribute)e.Node;
            if (selectedNode.isRootNode || selectedNode.isTypeNode || selectedNode.isGroupNode)
            {
                this.selectedCharacterID = -1;
                treeViewAnimationList.Nodes.Clear();
                return;
            }
            else if (selectedNode.isCharacterNode)
            {
                int saveSelectedCharaterID = selectedCharacterID;
                int selectedMeshID;
                float selectedScale;

                // Sets selectedCharacterID directly through the out argument and may refresh
                // dsCharacterIndividual through the ref argument.
                BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(dsCharacterList,
                    ref dsCharacterIndividual, selectedNode, out selectedCharacterID, out selectedMeshID, out selectedScale);


                if (selectedCharacterID != saveSelectedCharaterID)
                {
                    BaseExplorerOperation.PopulateAnimationList(treeViewAnimationList, dsCharacterList, dsEngage, dsCharacterIndividual, null, null, null);
                }
            }
        }


        /// <summary>
        /// Builds a double click by hand. Two left clicks on the same animation node (depth two or
        /// more) within BaseAppForm.MouseBtnDoubleClickInterval milliseconds act like the select
        /// button. The first click selects the node, so btnSelect_Click finds it as SelectedNode.
        /// </summary>
        private void treeViewAnimationList_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((treeViewAnimationList.Nodes != null) && (e.Button == System.Windows.Forms.MouseButtons.Left))
            {
                System.Windows.Forms.TreeNode theNode = ((System.Windows.Forms.TreeView)sender).GetNodeAt(e.X, e.Y);
                if (theNode != null)
                {
                    if ((theNode.Parent != null) && (theNode.Parent.Parent != null))
                    {
                        if (theNode == this.selectedAnimationNodeSave)
                        {
                            if ((System.DateTime.Now - selectedAnimationNodeSelectTimeSave).TotalMilliseconds < BaseAppForm.MouseBtnDoubleClickInterval)
                            {
                                this.btnSelect_Click(null, null);
                            }
                        }
                        // The time is refreshed on every click, so a third quick click on the same
                        // node selects it again.
                        this.selectedAnimationNodeSave = theNode;
                        selectedAnimationNodeSelectTimeSave = System.DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Adds animations according to the selected node's depth. An animation node adds itself
        /// and moves the selection to its next sibling. A group node adds all its children. A top
        /// node adds every grandchild. Duplicates are filtered out in AddAnimationSet.
        /// </summary>
        private void btnSelect_Click(object sender, System.EventArgs e)
        {
            if (this.selectedCharacterID < 0)
            {
                return;
            }
            if (this.treeViewAnimationList.SelectedNode != null)
            {
                System.Windows.Forms.TreeNode treeNodeSelected = this.treeViewAnimationList.SelectedNode;
                if ((treeNodeSelected.Parent != null) && (treeNodeSelected.Parent.Parent != null))  // a animation node is selected
                {
                    AddAnimationSet(treeNodeSelected);
                    // After the last sibling, NextNode is null, so the tree ends up with no
                    // selection.
                    this.treeViewAnimationList.SelectedNode = FindNextNodeToSelect(treeNodeSelected);
                }
                else if (treeNodeSelected.Parent != null)  // the group node is selected , select all animations in the group
                {
                    foreach (System.Windows.Forms.TreeNode aniNode in treeNodeSelected.Nodes)
                    {
                        AddAnimationSet(aniNode);
                    }
                }
                else  // type node 
                {
                    foreach (System.Windows.Forms.TreeNode groupNode in treeNodeSelected.Nodes)
                    {
                        foreach (System.Windows.Forms.TreeNode aniNode in groupNode.Nodes)
                        {
                            AddAnimationSet(aniNode);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds an AnimationSet from a tree node, taking the type and group names from the node's
        /// grandparent and parent texts. It is skipped if the same character, type, group and
        /// original name is already listed. It is also skipped if no mesh row or no matching action
        /// row exists, or if dsCharacterIndividual is null.
        /// </summary>
        private void AddAnimationSet(System.Windows.Forms.TreeNode aniNode)
        {
            string typeName = aniNode.Parent.Parent.Text;
            string groupName = aniNode.Parent.Text;
            string originalName = aniNode.Text;
            bool repeated = false;
            foreach (ModelFormatConverter.AnimationSampler.AnimationSet aniSet in animationSets)
            {
                if ((aniSet.characterID == this.selectedCharacterID) &&
                    (aniSet.typeName == typeName) && (aniSet.groupName == groupName) &&
                    (aniSet.originalName == originalName))
                {	// repeated , so don't add 
                    repeated = true;
                    break;
                }
            }
            if (repeated == false)
            {
                if (dsCharacterIndividual != null)
                {
                    int meshID = -1;
                    foreach (DataRow row in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                    {
                        // Every row is visited with no break, so meshID ends up as the ID of the
                        // last row in CharacterMeshTable.
                        meshID = (int)row["ID"];
                    }
                    int setID = -1;
                    foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
                    {
                        if (((string)row["TypeName"] == typeName) &&
                            ((string)row["GroupName"] == groupName) &&
                            ((string)row["Name"] == originalName))
                        {
                            setID = (int)row["ID"];
                            break;
                        }
                    }

                    if ((meshID != -1) && (setID != -1))
                    {
                        string name = originalName;
                        // Animation Name can not be empty or start with a digit.
                        if ((name == null) || (name == string.Empty) || Char.IsDigit(name[0]))
                        {
                            // For example, "2Walk" becomes "L_2Walk" and an empty name becomes
                            // "L_". The empty check runs first, so name[0] is never read on an
                            // empty string.
                            name = "L_" + name;
                        }

                        // Every current display name counts as taken, whatever character it
                        // belongs to.
                        System.Collections.ArrayList takenNames = new ArrayList();
                        foreach (ModelFormatConverter.AnimationSampler.AnimationSet aniSet in animationSets)
                        {
                            takenNames.Add(aniSet.name);
                        }

                        name = My3DUtil.GetUniqueNoWhiteSpaceName(name, takenNames);

                        ModelFormatConverter.AnimationSampler.AnimationSet newOne = new ModelFormatConverter.AnimationSampler.AnimationSet(selectedCharacterID, meshID, setID,
                            typeName, groupName, originalName, name);
                        AddAnimationSet(newOne);

                    }
                }
            }
        }

        /// <summary>
        /// Fills the stored timing values from the matching action row, then appends the set to
        /// animationSets and its row to listView1 at the same index. KeysPerScale and
        /// DynamicPosition keep the AnimationSet's own values when the columns are DBNull. This
        /// reads dsCharacterIndividual without a null check, so callers must ensure it is loaded.
        /// </summary>
        private void AddAnimationSet(ModelFormatConverter.AnimationSampler.AnimationSet aniSet)
        {
            // Query the keysPerScale and positionType
            foreach (DataRow row in dsCharacterIndividual.Tables["ActionTable"].Rows)
            {
                // There is no break, so if several rows match, the last one wins.
                if (((string)row["TypeName"] == aniSet.typeName) &&
                    ((string)row["GroupName"] == aniSet.groupName) &&
                    ((string)row["Name"] == aniSet.originalName))
                {
                    aniSet.maxScaleReading = (int)row["MaxTimeScaleReading"];
                    aniSet.secondsPerTimeScale = (float)row["SecondsPerTimeScale"];
                    if (row["KeysPerScale"] != DBNull.Value)
                    {
                        aniSet.keysPerScale = (int)row["KeysPerScale"];
                    }

                    if (row["DynamicPosition"] != DBNull.Value)
                    {
                        if ((bool)row["DynamicPosition"])
                        {
                            aniSet.positionType = ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Dynamic;
                        }
                        else
                        {
                            aniSet.positionType = ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Static;
                        }
                    }
                }
            }


            animationSets.Add(aniSet);
            System.Windows.Forms.ListViewItem item = CreateListViewItem(aniSet);
            listView1.Items.Add(item);
        }


        /// <summary>
        /// Returns the next sibling of the node, or null when it is the last child.
        /// </summary>
        private System.Windows.Forms.TreeNode FindNextNodeToSelect(System.Windows.Forms.TreeNode node)
        {
            System.Windows.Forms.TreeNode nodeToSelect = null;

            nodeToSelect = node.NextNode;

            return nodeToSelect;
        }



        /// <summary>
        /// Scrolls the animation tree so a selection made in code, such as by btnSelect_Click, is
        /// visible.
        /// </summary>
        private void treeViewAnimationList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                e.Node.EnsureVisible();
            }
        }

        /// <summary>
        /// Reuses the mouse-up logic so the keys and sampling controls follow the selection; that
        /// method ignores its arguments, so nulls are fine.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            listView1_MouseUp(null, null);
        }

        /// <summary>
        /// Validates a finished rename. It cancels labels longer than 100 characters, cancelled
        /// edits (null), names that are blank after trimming, and names already used. Names with
        /// characters AnimationStorer rejects refresh the scene and are cancelled. Otherwise the
        /// trimmed name is stored in the set at the edited row's index.
        /// </summary>
        private void listView1_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
        {
            // if user cancels label editing , e.Label is null
            if ((e.Label != null) && (e.Label.Length > 100))
            {
                e.CancelEdit = true;
                return;
            }
            // IsNameRepeated also checks the edited set's own current name, so re-entering the
            // same name is cancelled.
            if ((e.Label == null) || (this.IsNameRepeated(e.Label.Trim())) || ((e.Label.Trim() == string.Empty)))
            {
                e.CancelEdit = true;
                return;
            }
            else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
            {
                RefreshScene();
                e.CancelEdit = true;
            }
            else
            {
                ((AnimationSampler.AnimationSet)animationSets[e.Item]).name = e.Label.Trim();
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the trimmed name against every display name in
        /// animationSets.
        /// </summary>
        private bool IsNameRepeated(string newName)
        {
            newName = newName.Trim();
            foreach (ModelFormatConverter.AnimationSampler.AnimationSet aniSet in animationSets)
            {
                if (aniSet.name == newName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the first selected set's keys per scale and position type into the editors. The
        /// change handlers then fire without focus on their controls, so nothing is written back. A
        /// keysPerScale outside the control's 1 to 10 range makes the Value assignment throw.
        /// </summary>
        private void listView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if ((listView1.SelectedIndices != null) && (listView1.SelectedIndices.Count > 0))
            {
                int selectedIndex = listView1.SelectedIndices[0];
                if ((selectedIndex > -1) && (selectedIndex < animationSets.Count))
                {
                    ModelFormatConverter.AnimationSampler.AnimationSet aniSet = (ModelFormatConverter.AnimationSampler.AnimationSet)animationSets[selectedIndex];
                    this.nudKeysPerScale.Value = aniSet.keysPerScale;
                    if (aniSet.positionType == ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Static)
                    {
                        this.cmbxPositionControlType.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cmbxPositionControlType.SelectedIndex = 1;
                    }
                }
            }
        }


        /// <summary>
        /// Applies the chosen sampling space to every selected set, but only when the user changed
        /// the combo box, as tested by ContainsFocus. Index 0 maps to Static and 1 to Dynamic, and
        /// the combo text is copied into column 4 of each row.
        /// </summary>
        private void cmbxPositionControlType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cmbxPositionControlType.ContainsFocus &&
                (cmbxPositionControlType.SelectedIndex > -1) && (cmbxPositionControlType.SelectedIndex < 2) &&
                (listView1.SelectedIndices != null) && (listView1.SelectedIndices.Count > 0))
            {
                for (int i = 0; i < listView1.SelectedIndices.Count; i++)
                {
                    int selectedIndex = listView1.SelectedIndices[i];
                    ModelFormatConverter.AnimationSampler.AnimationSet aniSet = (ModelFormatConverter.AnimationSampler.AnimationSet)animationSets[selectedIndex];
                    if (cmbxPositionControlType.SelectedIndex == 0)
                    {
                        aniSet.positionType = ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Static;
                    }
                    else
                    {
                        aniSet.positionType = ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Dynamic;
                    }
                    listView1.Items[selectedIndex].SubItems[4].Text = (string)cmbxPositionControlType.Items[cmbxPositionControlType.SelectedIndex];
                }
            }
        }

        /// <summary>
        /// The value the spinner held when it gained focus.
        /// </summary>
        private decimal keysPerScaleSave;

        private void nudKeysPerScale_GotFocus(object sender, System.EventArgs e)
        {
            keysPerScaleSave = nudKeysPerScale.Value;
        }

        /// <summary>
        /// ValueChanged only applies a change while the spinner is focused. This handler applies a
        /// value that still differs from the one on entry once focus has left, for example 3 on
        /// entry and 5 on leaving.
        /// </summary>
        private void nudKeysPerScale_LostFocus(object sender, System.EventArgs e)
        {
            if ((nudKeysPerScale.ContainsFocus == false) && (nudKeysPerScale.Value != keysPerScaleSave))
            {
                SetKeysPerSecondFromControl();
            }
        }

        /// <summary>
        /// Applies each arrow or typed change at once while the user is working in the spinner.
        /// </summary>
        private void nudKeysPerScale_ValueChanged(object sender, System.EventArgs e)
        {
            if (this.nudKeysPerScale.Focused)
            {
                SetKeysPerSecondFromControl();
            }
        }

        /// <summary>
        /// Writes the spinner value to every selected set and refreshes its Keys/Scale and Total
        /// Keys columns. Total keys is keysPerScale times maxScaleReading plus 1, so 3 keys per
        /// scale over a reading of 40 gives 121.
        /// </summary>
        private void SetKeysPerSecondFromControl()
        {
            int value = (int)nudKeysPerScale.Value;
            if ((listView1.SelectedIndices != null) && (listView1.SelectedIndices.Count > 0))
            {
                for (int i = 0; i < listView1.SelectedIndices.Count; i++)
                {
                    int selectedIndex = listView1.SelectedIndices[i];
                    ModelFormatConverter.AnimationSampler.AnimationSet aniSet = (ModelFormatConverter.AnimationSampler.AnimationSet)animationSets[selectedIndex];
                    aniSet.keysPerScale = value;
                    ListViewItem item = listView1.Items[selectedIndex];
                    item.SubItems[2].Text = aniSet.keysPerScale.ToString();
                    int totalKeys = aniSet.keysPerScale * aniSet.maxScaleReading + 1;
                    item.SubItems[3].Text = totalKeys.ToString();
                }
            }
        }

        /// <summary>
        /// Works only with exactly one row selected, and does nothing for the last row. The set and
        /// its row move together so the index alignment holds.
        /// </summary>
        private void btnMoveDownOne_Click(object sender, System.EventArgs e)
        {
            if ((listView1.SelectedItems != null) && (listView1.SelectedItems.Count == 1))
            {
                int index = listView1.SelectedItems[0].Index;
                if (index < animationSets.Count - 1)
                {
                    ModelFormatConverter.AnimationSampler.AnimationSet anim = (ModelFormatConverter.AnimationSampler.AnimationSet)animationSets[index];
                    animationSets.RemoveAt(index);
                    animationSets.Insert(index + 1, anim);

                    ListViewItem item = listView1.Items[index];
                    listView1.Items.RemoveAt(index);
                    listView1.Items.Insert(index + 1, item);
                }
            }
        }

        /// <summary>
        /// Mirror of the move-down handler; the first row stays put.
        /// </summary>
        private void btnMoveUpOne_Click(object sender, System.EventArgs e)
        {
            if ((listView1.SelectedItems != null) && (listView1.SelectedItems.Count == 1))
            {
                int index = listView1.SelectedItems[0].Index;
                if (index > 0)
                {
                    ModelFormatConverter.AnimationSampler.AnimationSet anim = (ModelFormatConverter.AnimationSampler.AnimationSet)animationSets[index];
                    animationSets.RemoveAt(index);
                    animationSets.Insert(index - 1, anim);

                    ListViewItem item = listView1.Items[index];
                    listView1.Items.RemoveAt(index);
                    listView1.Items.Insert(index - 1, item);
                }
            }
        }

        /// <summary>
        /// Gathers the selected sets and rows before removing any, because removing by index would
        /// shift the remaining indices. Afterwards it selects the row now at the largest removed
        /// index, or the first row if that index is past the end. Removing rows 1 and 3 from six
        /// leaves four, so row 3 (formerly row 5) is selected.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if ((listView1.SelectedIndices != null) && (listView1.SelectedIndices.Count > 0))
            {
                int largestIndex = -1;
                ArrayList itemsToBeDeleted = new ArrayList();
                ArrayList itemsToBeDeletedLV = new ArrayList();
                for (int i = 0; i < listView1.SelectedIndices.Count; i++)
                {
                    int selectedIndex = listView1.SelectedIndices[i];
                    AnimationSampler.AnimationSet aniSet = (AnimationSampler.AnimationSet)animationSets[selectedIndex];
                    ListViewItem itemLV = listView1.Items[selectedIndex];
                    itemsToBeDeleted.Add(aniSet);
                    itemsToBeDeletedLV.Add(itemLV);

                    if (selectedIndex > largestIndex)
                    {
                        largestIndex = selectedIndex;
                    }
                }
                foreach (AnimationSampler.AnimationSet aniSet in itemsToBeDeleted)
                {
                    animationSets.Remove(aniSet);
                }
                foreach (ListViewItem itemLV in itemsToBeDeletedLV)
                {
                    listView1.Items.Remove(itemLV);
                }
                if ((largestIndex > -1) && (largestIndex < listView1.Items.Count))
                {
                    listView1.Items[largestIndex].Selected = true;
                }
                else if (listView1.Items.Count > 0)
                {
                    listView1.Items[0].Selected = true;
                }
            }
        }


        /// <summary>
        /// Starts in-place editing of the first selected row; the result goes through
        /// listView1_AfterLabelEdit.
        /// </summary>
        private void btnRename_Click(object sender, System.EventArgs e)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                listView1.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// Previews only the first selected set. It loads a fresh dataset for that set's own
        /// character, which may differ from the current tree selection. The using blocks dispose
        /// both the dataset and the modal form.
        /// </summary>
        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            if ((listView1.SelectedIndices != null) && (listView1.SelectedIndices.Count > 0))
            {
                int selectedIndex = listView1.SelectedIndices[0];
                ModelFormatConverter.AnimationSampler.AnimationSet aniSet = (ModelFormatConverter.AnimationSampler.AnimationSet)animationSets[selectedIndex];

                using (DataSet dsPreview = AnimationStorer.GetCharacterIndividualDataSet(aniSet.characterID))
                using (AnimationPreviewForm previewForm = new AnimationPreviewForm(dsCharacterList, dsEngage, dsPreview,
                    aniSet.typeName, aniSet.groupName, aniSet.originalName, aniSet.characterID))
                {
                    previewForm.ShowDialog();
                }
            }
        }


        /// <summary>
        /// Builds a row whose columns follow the header order: display name, original name, keys
        /// per scale, total keys (keysPerScale × maxScaleReading + 1) and sampling space. The
        /// sampling text is taken from the combo box items so it matches what the combo box shows.
        /// </summary>
        private System.Windows.Forms.ListViewItem CreateListViewItem(ModelFormatConverter.AnimationSampler.AnimationSet aniSet)
        {
            System.Windows.Forms.ListViewItem retVal = new ListViewItem(aniSet.name);
            retVal.SubItems.Add(aniSet.originalName);
            retVal.SubItems.Add(aniSet.keysPerScale.ToString());
            int totalKeys = aniSet.keysPerScale * aniSet.maxScaleReading + 1;
            retVal.SubItems.Add(totalKeys.ToString());
            if (aniSet.positionType == ModelFormatConverter.AnimationSampler.AnimationSet.PositionType.Static)
            {
                retVal.SubItems.Add((string)this.cmbxPositionControlType.Items[0]);
            }
            else
            {
                retVal.SubItems.Add((string)this.cmbxPositionControlType.Items[1]);
            }
            return retVal;
        }

#endregion
		
		
#region [    Nested Classes    ]
		
		
		/// <summary>
		/// Options kept in the static custInfo. upAxisIndex is an index into cmbxUpAxis, where 2
		/// selects "Z_UP".
		/// </summary>
		public class CustInfo
		{
			public int upAxisIndex = 2;
            public bool attachAllMeshesToRootBone;
			
			public CustInfo()
			{
			}
		}

	
#endregion
		
	}
}
