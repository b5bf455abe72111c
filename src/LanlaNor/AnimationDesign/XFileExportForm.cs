/*
 * A dialog for building an ordered list of character animations to export, each with its own
 * keys-per-scale and position-sampling setting. Choosing a character in the left tree loads that
 * character's dataset and fills the animation tree. Choosing animations adds AnimationSet entries
 * to animationSets, which stays index-aligned with the rows of listView1. The editing controls
 * write their values back into every selected set. On Export, the settings are first saved into
 * each character's ActionTable rows, then the virtual Export hook runs, and then the texture
 * option is stored in a static CustInfo that is shared across instances.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Data;

using System.Drawing.Imaging;
using System.IO;
using System.Runtime;
using System.Windows.Forms;


using Microsoft.Win32;
using System.Xml.Serialization;
using System.IO.Compression;
using static LanlaNor.AnimationDesign.ModelDesigner.ModelFormatConverterTopLayer.AnimationSampler;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Subclasses are expected to override Export and read animationSets and the protected option
	/// controls.
	/// </summary>
	public class XFileExportForm : FrontOperationForm
	{
		// ------------------------------------------------------------------------
		//
		// variables
		//

		private static CustInfo custInfo;

        /// <summary>
        /// The last animation leaf that was pressed and the time of that press, used by
        /// treeViewAnimationList_MouseDown to detect a double-click by hand.
        /// </summary>
        private System.Windows.Forms.TreeNode selectedAnimationNodeSave = null;
        private DateTime selectedAnimationNodeSelectTimeSave = DateTime.Now;

		/// <summary>
		/// Parallel to listView1.Items: entry i of this list is shown as row i of the list view.
		/// Every add, move and remove changes both collections in the same way, and handlers index
		/// one collection with indices taken from the other.
		/// </summary>
		protected System.Collections.ArrayList animationSets = new System.Collections.ArrayList();
		private System.Windows.Forms.Button btnOK;

		private string studioName = null, projectName = null, groupName = null;

		private string genericName = null;
		private string meshName = null;

		/// <summary>
		/// dsCharacterList and dsEngage are loaded once on Load. dsCharacterIndividual holds the
		/// selected character's data: it is filled through a ref argument when a character node is
		/// selected, and reloaded after SaveExportInfo.
		/// </summary>
		private System.Data.DataSet dsCharacterList = null;
		private System.Data.DataSet dsEngage = null;
		private System.Data.DataSet dsCharacterIndividual = null;
		private System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.CheckBox cbxExportTexture;


		private System.Windows.Forms.TreeNode characterNodeOfcurrentCharacterDataSet = null;

		/// <summary>
		/// -1 means no character is selected, and btnSelect_Click does nothing in that state.
		/// </summary>
		private int selectedCharacterID = -1;

		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnMoveDownOne;
		private System.Windows.Forms.Button btnMoveUpOne;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnRename;
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.ColumnHeader chdrAnimationSetName;
		private System.Windows.Forms.ColumnHeader chdrKeysScale;
		private System.Windows.Forms.ColumnHeader chdrMaxKeys;
		private System.Windows.Forms.ColumnHeader chdrOriginalName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.TreeView treeViewAnimationList;
		private System.Windows.Forms.Label label3;
		public  System.Windows.Forms.TreeView treeViewCharacter;
		private System.Windows.Forms.ImageList imageListAnimationList;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox cmbxPositionControlType;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.NumericUpDown nudKeysPerScale;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox3;
		protected System.Windows.Forms.RadioButton rdbText;
		protected System.Windows.Forms.RadioButton rdbBinary;
		protected System.Windows.Forms.RadioButton rdbCompressed;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.ComboBox cmbxPlayBackType;
		protected System.Windows.Forms.NumericUpDown nudMaxNumEvents;
		private System.Windows.Forms.Label label7;
		protected System.Windows.Forms.NumericUpDown nudMaxNumTrack;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.NumericUpDown nudTicksPerSecond;
		private System.Windows.Forms.Label label6;

		/// <summary>
		/// The spinner value when it gained focus; LostFocus compares against it to decide whether
		/// a typed value must still be applied.
		/// </summary>
		private decimal keysPerScaleSave = new decimal(0);

        // ------------------------------------------------------------------------
        //
        // constructor/destructor
        //
        public XFileExportForm(string studioName, string projectName, string groupName, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
            : base(graphicWindow, parentForm)
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Icon = AbstractGraphicWindow.FormIcon;


			this.studioName = studioName;
			this.projectName = projectName;
			this.groupName = groupName;


			// The handlers are wired here, after InitializeComponent, so the designer code stays
			// free of event hookups.
			this.treeViewCharacter.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCharacter_AfterSelect);
			this.treeViewAnimationList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewAnimationList_AfterSelect);
            this.treeViewAnimationList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewAnimationList_MouseDown);
		
			this.listView1.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView1_AfterLabelEdit);
			this.listView1.MouseUp+=new MouseEventHandler(listView1_MouseUp);
			this.listView1.SelectedIndexChanged+=new EventHandler(listView1_SelectedIndexChanged);

			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			this.btnPreview.Click+=new EventHandler(btnPreview_Click);
			this.btnRename.Click+=new EventHandler(btnRename_Click);
			this.btnDelete.Click+=new EventHandler(btnDelete_Click);
			this.btnMoveDownOne.Click+=new EventHandler(btnMoveDownOne_Click);
			this.btnMoveUpOne.Click+=new EventHandler(btnMoveUpOne_Click);
			
			this.nudKeysPerScale.ValueChanged+=new EventHandler(nudKeysPerScale_ValueChanged);
			this.cmbxPositionControlType.SelectedIndexChanged+=new EventHandler(cmbxPositionControlType_SelectedIndexChanged);
			this.cmbxPlayBackType.SelectedIndexChanged+=new EventHandler(cmbxPlayBackType_SelectedIndexChanged);
           
			this.nudKeysPerScale.GotFocus+=new EventHandler(nudKeysPerScale_GotFocus);
			this.nudKeysPerScale.LostFocus+=new EventHandler(nudKeysPerScale_LostFocus);
      
			// These initial values are set while no control has focus. The focus checks in the
			// change handlers therefore keep these assignments from touching any animation set,
			// and the 3 here replaces the designer default of 1.
			this.cmbxPositionControlType.SelectedIndex = 0;
    
			this.nudKeysPerScale.Value = new decimal(3);
			this.cmbxPlayBackType.SelectedIndex = 0;
			//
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

			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(XFileExportForm));
			this.btnOK = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.rdbText = new System.Windows.Forms.RadioButton();
			this.rdbBinary = new System.Windows.Forms.RadioButton();
			this.rdbCompressed = new System.Windows.Forms.RadioButton();
			this.cbxExportTexture = new System.Windows.Forms.CheckBox();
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
			this.nudTicksPerSecond = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.cmbxPlayBackType = new System.Windows.Forms.ComboBox();
			this.nudMaxNumEvents = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.nudMaxNumTrack = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudKeysPerScale)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudTicksPerSecond)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxNumEvents)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxNumTrack)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(752, 24);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(72, 48);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "Export";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.groupBox3);
			this.groupBox2.Controls.Add(this.cbxExportTexture);
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(440, 80);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Options";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.rdbText);
			this.groupBox3.Controls.Add(this.rdbBinary);
			this.groupBox3.Controls.Add(this.rdbCompressed);
			this.groupBox3.Location = new System.Drawing.Point(16, 20);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(264, 44);
			this.groupBox3.TabIndex = 7;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "x format";
			// 
			// rdbText
			// 
			this.rdbText.Checked = true;
			this.rdbText.Location = new System.Drawing.Point(16, 16);
			this.rdbText.Name = "rdbText";
			this.rdbText.Size = new System.Drawing.Size(56, 24);
			this.rdbText.TabIndex = 1;
			this.rdbText.TabStop = true;
			this.rdbText.Text = "Text";
			// 
			// rdbBinary
			// 
			this.rdbBinary.Location = new System.Drawing.Point(80, 16);
			this.rdbBinary.Name = "rdbBinary";
			this.rdbBinary.Size = new System.Drawing.Size(64, 24);
			this.rdbBinary.TabIndex = 0;
			this.rdbBinary.Text = "Binary";
			// 
			// rdbCompressed
			// 
			this.rdbCompressed.Location = new System.Drawing.Point(152, 16);
			this.rdbCompressed.Name = "rdbCompressed";
			this.rdbCompressed.TabIndex = 2;
			this.rdbCompressed.Text = "Compressed";
			// 
			// cbxExportTexture
			// 
			this.cbxExportTexture.Checked = true;
			this.cbxExportTexture.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbxExportTexture.Location = new System.Drawing.Point(304, 40);
			this.cbxExportTexture.Name = "cbxExportTexture";
			this.cbxExportTexture.Size = new System.Drawing.Size(128, 16);
			this.cbxExportTexture.TabIndex = 6;
			this.cbxExportTexture.Text = "Export Texture";
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(600, 16);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.TabIndex = 63;
			this.btnPreview.Text = "Preview";
			// 
			// btnMoveDownOne
			// 
			this.btnMoveDownOne.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnMoveDownOne.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveDownOne.Image")));
			this.btnMoveDownOne.Location = new System.Drawing.Point(980, 392);
			this.btnMoveDownOne.Name = "btnMoveDownOne";
			this.btnMoveDownOne.Size = new System.Drawing.Size(24, 16);
			this.btnMoveDownOne.TabIndex = 61;
			// 
			// btnMoveUpOne
			// 
			this.btnMoveUpOne.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnMoveUpOne.Image = ((System.Drawing.Image)(resources.GetObject("btnMoveUpOne.Image")));
			this.btnMoveUpOne.Location = new System.Drawing.Point(980, 376);
			this.btnMoveUpOne.Name = "btnMoveUpOne";
			this.btnMoveUpOne.Size = new System.Drawing.Size(24, 16);
			this.btnMoveUpOne.TabIndex = 60;
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnDelete.Location = new System.Drawing.Point(534, 376);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(65, 23);
			this.btnDelete.TabIndex = 53;
			this.btnDelete.Text = "Remove";
			// 
			// btnRename
			// 
			this.btnRename.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnRename.Location = new System.Drawing.Point(462, 376);
			this.btnRename.Name = "btnRename";
			this.btnRename.Size = new System.Drawing.Size(68, 23);
			this.btnRename.TabIndex = 52;
			this.btnRename.Text = "Rename";
			// 
			// listView1
			// 
			this.listView1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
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
			this.listView1.Location = new System.Drawing.Point(456, 48);
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(548, 320);
			this.listView1.TabIndex = 51;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// chdrAnimationSetName
			// 
			this.chdrAnimationSetName.Text = "Animation Name";
			this.chdrAnimationSetName.Width = 155;
			// 
			// chdrOriginalName
			// 
			this.chdrOriginalName.Text = "Original Name";
			this.chdrOriginalName.Width = 144;
			// 
			// chdrKeysScale
			// 
			this.chdrKeysScale.Text = "Keys/Scale";
			this.chdrKeysScale.Width = 68;
			// 
			// chdrMaxKeys
			// 
			this.chdrMaxKeys.Text = "Num Keys";
			this.chdrMaxKeys.Width = 62;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Sampling Space";
			this.columnHeader1.Width = 89;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(472, 24);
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
			this.btnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
			this.btnSelect.Location = new System.Drawing.Point(424, 120);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.Size = new System.Drawing.Size(25, 23);
			this.btnSelect.TabIndex = 48;
			// 
			// treeViewAnimationList
			// 
			this.treeViewAnimationList.AllowDrop = true;
			this.treeViewAnimationList.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.treeViewAnimationList.HideSelection = false;
			this.treeViewAnimationList.ImageList = this.imageListAnimationList;
			this.treeViewAnimationList.Location = new System.Drawing.Point(232, 48);
			this.treeViewAnimationList.Name = "treeViewAnimationList";
			this.treeViewAnimationList.Size = new System.Drawing.Size(184, 368);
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
			this.treeViewCharacter.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.treeViewCharacter.HideSelection = false;
			this.treeViewCharacter.ImageIndex = -1;
			this.treeViewCharacter.Indent = 19;
			this.treeViewCharacter.ItemHeight = 16;
			this.treeViewCharacter.Location = new System.Drawing.Point(8, 48);
			this.treeViewCharacter.Name = "treeViewCharacter";
			this.treeViewCharacter.SelectedImageIndex = -1;
			this.treeViewCharacter.Size = new System.Drawing.Size(216, 368);
			this.treeViewCharacter.TabIndex = 66;
			// 
			// label12
			// 
			this.label12.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label12.Location = new System.Drawing.Point(891, 400);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(91, 14);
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
			this.cmbxPositionControlType.Location = new System.Drawing.Point(889, 376);
			this.cmbxPositionControlType.Name = "cmbxPositionControlType";
			this.cmbxPositionControlType.Size = new System.Drawing.Size(88, 21);
			this.cmbxPositionControlType.TabIndex = 67;
			// 
			// label11
			// 
			this.label11.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.label11.Location = new System.Drawing.Point(757, 400);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(73, 14);
			this.label11.TabIndex = 70;
			this.label11.Text = "Keys/Scale";
			// 
			// nudKeysPerScale
			// 
			this.nudKeysPerScale.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.nudKeysPerScale.BackColor = System.Drawing.Color.WhiteSmoke;
			this.nudKeysPerScale.Location = new System.Drawing.Point(757, 376);
			this.nudKeysPerScale.Maximum = new System.Decimal(new int[] {
																			10,
																			0,
																			0,
																			0});
			this.nudKeysPerScale.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudKeysPerScale.Name = "nudKeysPerScale";
			this.nudKeysPerScale.Size = new System.Drawing.Size(69, 20);
			this.nudKeysPerScale.TabIndex = 69;
			this.nudKeysPerScale.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = (((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.nudTicksPerSecond);
			this.groupBox1.Controls.Add(this.label6);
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
			this.groupBox1.Location = new System.Drawing.Point(8, 104);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1012, 424);
			this.groupBox1.TabIndex = 73;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Animations To Export";
			// 
			// nudTicksPerSecond
			// 
			this.nudTicksPerSecond.Location = new System.Drawing.Point(872, 18);
			this.nudTicksPerSecond.Maximum = new System.Decimal(new int[] {
																			  500000,
																			  0,
																			  0,
																			  0});
			this.nudTicksPerSecond.Minimum = new System.Decimal(new int[] {
																			  10,
																			  0,
																			  0,
																			  0});
			this.nudTicksPerSecond.Name = "nudTicksPerSecond";
			this.nudTicksPerSecond.Size = new System.Drawing.Size(72, 20);
			this.nudTicksPerSecond.TabIndex = 74;
			this.nudTicksPerSecond.Value = new System.Decimal(new int[] {
																			4800,
																			0,
																			0,
																			0});
			this.nudTicksPerSecond.Visible = false;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(776, 20);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.TabIndex = 73;
			this.label6.Text = "ticks per second";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label6.Visible = false;
			// 
			// label10
			// 
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label10.Location = new System.Drawing.Point(600, 80);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(82, 14);
			this.label10.TabIndex = 72;
			this.label10.Text = "Pay Back Type";
			this.label10.Visible = false;
			// 
			// cmbxPlayBackType
			// 
			this.cmbxPlayBackType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmbxPlayBackType.BackColor = System.Drawing.Color.WhiteSmoke;
			this.cmbxPlayBackType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbxPlayBackType.Items.AddRange(new object[] {
																  "Loop",
																  "Once",
																  "PingPong"});
			this.cmbxPlayBackType.Location = new System.Drawing.Point(600, 56);
			this.cmbxPlayBackType.Name = "cmbxPlayBackType";
			this.cmbxPlayBackType.Size = new System.Drawing.Size(80, 21);
			this.cmbxPlayBackType.TabIndex = 71;
			this.cmbxPlayBackType.Visible = false;
			// 
			// nudMaxNumEvents
			// 
			this.nudMaxNumEvents.Location = new System.Drawing.Point(936, 80);
			this.nudMaxNumEvents.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudMaxNumEvents.Name = "nudMaxNumEvents";
			this.nudMaxNumEvents.Size = new System.Drawing.Size(48, 20);
			this.nudMaxNumEvents.TabIndex = 75;
			this.nudMaxNumEvents.Value = new System.Decimal(new int[] {
																		  2,
																		  0,
																		  0,
																		  0});
			this.nudMaxNumEvents.Visible = false;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(824, 80);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(104, 16);
			this.label7.TabIndex = 76;
			this.label7.Text = "max number events";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label7.Visible = false;
			// 
			// nudMaxNumTrack
			// 
			this.nudMaxNumTrack.Location = new System.Drawing.Point(784, 80);
			this.nudMaxNumTrack.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.nudMaxNumTrack.Name = "nudMaxNumTrack";
			this.nudMaxNumTrack.Size = new System.Drawing.Size(40, 20);
			this.nudMaxNumTrack.TabIndex = 73;
			this.nudMaxNumTrack.Value = new System.Decimal(new int[] {
																		 2,
																		 0,
																		 0,
																		 0});
			this.nudMaxNumTrack.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(680, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(101, 16);
			this.label1.TabIndex = 74;
			this.label1.Text = "max number tracks";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Visible = false;
			// 
			// XFileExportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1028, 534);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nudMaxNumEvents);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.nudMaxNumTrack);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmbxPlayBackType);
			this.Controls.Add(this.label10);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(408, 496);
			this.Name = "XFileExportForm";
			this.Text = "Export To x File";
			this.TopMost = false;
			this.Load += new System.EventHandler(this.ColladaExportForm_Load);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudKeysPerScale)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudTicksPerSecond)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxNumEvents)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxNumTrack)).EndInit();
			this.ResumeLayout(false);

		}


		#endregion
		// ------------------------------------------------------------------------
		//
		// event handlers
		//
		protected override void FrontOperationForm_Enter(object sender, EventArgs e)
		{

		}
		//
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The order matters. Settings are written to the stored datasets before Export runs,
			// and the texture option is remembered only after the export.
			SaveExportInfo();
			Export();
			SaveCustInfo();
		}

		/// <summary>
		/// Walks animationSets and treats each run of consecutive sets with the same characterID as
		/// one batch. It loads that character's dataset once, updates the matching ActionTable
		/// rows, and writes the dataset back only if a value changed. For example, character IDs 5,
		/// 5, 7 load dataset 5, update two rows, flush it, then load dataset 7. If sets for one
		/// character are not adjacent, that character's dataset is loaded again for each run.
		/// </summary>
		private void SaveExportInfo()
		{
			DataSet dsCID = null;
			int id = -1;
			bool dsChanged = false;

			foreach (AnimationSet anSet in animationSets)
			{
				// Flushes the previous character's dataset when the character changes, before
				// loading the next one.
				if (dsCID == null || id != anSet.characterID)
				{
					if (dsCID != null)
					{
						if (dsChanged)
						{
							AnimationStorer.WriteCharacterIndividualDataSet(dsCID);
						}
						dsCID.Dispose();
						dsCID = null;
					}
					dsCID = AnimationStorer.GetCharacterIndividualDataSet(anSet.characterID);
					id = anSet.characterID;
					dsChanged = false;
				}

				if (dsCID != null)
				{
					for (int i = 0;i < dsCID.Tables["ActionTable"].Rows.Count;i++)
					{
						DataRow dr = dsCID.Tables["ActionTable"].Rows[i];
						// A row is matched by its type, group and name triple, and only the first
						// matching row is updated.
						if ((string)dr["TypeName"] == anSet.typeName && 
							(string)dr["GroupName"] == anSet.groupName && 
							(string)dr["Name"] == anSet.originalName)
						{
                            // A DBNull cell counts as different, so a stored value is always
                            // written the first time.
                            if (dr["KeysPerScale"] == System.DBNull.Value || (int)dr["KeysPerScale"] != anSet.keysPerScale)
                            {
                                dsChanged = true;
                                dr["KeysPerScale"] = anSet.keysPerScale;
                            }
                            // Position is stored as a bool that is true only for Dynamic.
                            if (dr["DynamicPosition"] == System.DBNull.Value || (bool)dr["DynamicPosition"] != (anSet.positionType == AnimationSet.PositionType.Dynamic))
                            {
                                dsChanged = true;
                                dr["DynamicPosition"] = (anSet.positionType == AnimationSet.PositionType.Dynamic);
                            }
							break;
						}
					}
				}
			}

			// Flushes the last batch, because the loop only flushes when the character changes.
			if (dsCID != null)
			{
				if (dsChanged)
				{
					AnimationStorer.WriteCharacterIndividualDataSet(dsCID);
				}
				dsCID.Dispose();
				dsCID = null;
			}
			// Reloads the current character's dataset so dsCharacterIndividual reflects what was
			// just written.
			dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(selectedCharacterID);
		}

		// ------------------------------------------------------------------------
		//
		// methods
		//
		protected virtual void Export()
		{
        }
		

		private void ColladaExportForm_Load(object sender, EventArgs e)
		{
			// Created only once per process, so a choice made in an earlier dialog is restored
			// here.
			if (custInfo == null)
			{
				custInfo = new CustInfo();
			}
            this.cbxExportTexture.Checked = custInfo.exportTexture;

			this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
			this.dsEngage = AnimationStorer.GetEngageActionDataSet();
	
            PopulateTypeAndCharacterTreeNodes();
		}

		private void SaveCustInfo()
		{
			// Only exportTexture is captured; xFormatIndex keeps its initializer value.
			custInfo = new CustInfo();
            custInfo.exportTexture = this.cbxExportTexture.Checked;
		}

		//
		// read type and character lists, populate the UI tree controls
		//
		private void PopulateTypeAndCharacterTreeNodes()
		{
			// Cleared so the ref argument starts empty and is filled fresh by the populate call.
			dsCharacterIndividual = null;
            BaseExplorerOperation.PopulateCharacterTreeView(false, false, true, true, false, false,
                false, this.treeViewCharacter, this.dsCharacterList, ref this.characterNodeOfcurrentCharacterDataSet, 
                ref this.dsCharacterIndividual, studioName, projectName, groupName, genericName, this.meshName);
            // Walks root, type and group levels. Below each group, it removes every character node
            // whose characterType is not "StandardObject". Nodes are collected first because
            // removing them while enumerating node.Nodes would change the collection during the
            // loop.
            foreach (TreeNode rootNode in this.treeViewCharacter.Nodes)
            {
                foreach (TreeNode typeNode in rootNode.Nodes)
                {
                    foreach (TreeNode node in typeNode.Nodes)
                    {
                        ArrayList removeList = new ArrayList();
                        foreach (BaseExplorerOperation.TVCNodeAttribute nodeAtt in node.Nodes)
                        {
                            if (nodeAtt.characterType != "StandardObject")
                            {
                                removeList.Add(nodeAtt);
                            }
                        }
                        foreach (TreeNode nodeRM in removeList)
                        {
                            nodeRM.Remove();
                        }
                    }
                }
            }
		}

		//
		// "Type" "Character" selection routines
		//
		private void treeViewCharacter_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// The cast requires every node in this tree to be a TVCNodeAttribute.
			BaseExplorerOperation.TVCNodeAttribute selectedNode = (BaseExplorerOperation.TVCNodeAttribute)e.Node;
            if (selectedNode.isRootNode || selectedNode.isTypeNode || selectedNode.isGroupNode)
            {
                // Selecting a root, type or group node deselects the character and empties the
                // animation tree.
                this.selectedCharacterID = -1;
                this.treeViewAnimationList.Nodes.Clear();
            }
			else if (selectedNode.isCharacterNode)
			{
				int prevSelectedCharacterID = this.selectedCharacterID;
				int notUsed;
				float notUsedB;
				BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, selectedNode,
					out this.selectedCharacterID, out notUsed, out notUsedB);

				// The animation tree is rebuilt only when the character actually changes, so
				// clicking the same character again keeps its expansion state.
				if (prevSelectedCharacterID != selectedCharacterID)
				{
					BaseExplorerOperation.PopulateAnimationList(this.treeViewAnimationList, this.dsCharacterList, this.dsEngage, this.dsCharacterIndividual, null, null, null);
				}
			}
		}

        private void treeViewAnimationList_MouseDown(object sender, MouseEventArgs e)
        {
            // Detects a double-click by hand on leaf animation nodes, which have both a parent and
            // a grandparent. A second press on the same leaf within
            // BaseAppForm.MouseBtnDoubleClickInterval milliseconds acts like the select button.
            // The press time is saved on every press, so each later press is timed from the one
            // before.
            if ((treeViewAnimationList.Nodes != null) && (e.Button == MouseButtons.Left))
            {
                TreeNode hitNode = ((TreeView)sender).GetNodeAt(e.X, e.Y);
                if (hitNode != null)
                {
                    if (hitNode != null && hitNode.Parent != null && hitNode.Parent.Parent != null)
                    {
                        if (hitNode == selectedAnimationNodeSave)
                        {
							if ((DateTime.Now - selectedAnimationNodeSelectTimeSave).TotalMilliseconds < BaseAppForm.MouseBtnDoubleClickInterval)
							{
                                btnSelect_Click(null, null);
							}
                        }
                        selectedAnimationNodeSave = hitNode;
						selectedAnimationNodeSelectTimeSave = DateTime.Now;
                    }
                }
            }
        }

		/// <summary>
		/// Adds animations depending on the depth of the selected node: a leaf adds itself, a group
		/// adds its children, and the root adds all of its grandchildren.
		/// </summary>
		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			if (this.selectedCharacterID < 0)
			{
				return;
			}

			if (this.treeViewAnimationList.SelectedNode != null)
			{
				TreeNode node = this.treeViewAnimationList.SelectedNode;
				if (node.Parent != null && node.Parent.Parent != null)
				{
					AddAnimationSet(node);

					// Moves the selection to the next sibling so repeated clicks step down the
					// list. At the last sibling NextNode is null, which leaves no node selected.
					this.treeViewAnimationList.SelectedNode = FindNextNodeToSelect(node);
					
					return;
				}
				else if (node.Parent != null)
				{
					foreach (TreeNode n in node.Nodes)
					{
						AddAnimationSet(n);
					}
				}
				else 	// root node
				{
					foreach (TreeNode tyn in node.Nodes)
					{
						foreach (TreeNode n in tyn.Nodes)
						{
							AddAnimationSet(n);
						}
					}
				}
			}
		}

		private void AddAnimationSet(TreeNode aniNode)
		{
			string typeName, groupName, originalName;

			// The key triple comes from the node path: type is the grandparent, group is the
			// parent, and the name is the node text.
			typeName = aniNode.Parent.Parent.Text;
			groupName = aniNode.Parent.Text;
			originalName = aniNode.Text;

			// Silently ignores an animation that is already listed for the same character.
			for (int i = 0;i < this.animationSets.Count;i++)
			{
				AnimationSet aSet = (AnimationSet)this.animationSets[i];
				if (aSet.characterID == this.selectedCharacterID && 
					aSet.typeName == typeName && 
					aSet.groupName == groupName && 
					aSet.originalName == originalName)
				{
					return;
				}
			}

			if (this.dsCharacterIndividual != null)
			{
				int meshID = -1;
				// meshID ends up as the ID of the last mesh row. With no mesh rows it stays -1 and
				// nothing is added.
				foreach (DataRow drMesh in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
				{
					meshID = (int)drMesh["ID"];
				}

				int actionID = -1;

				foreach (DataRow dr in this.dsCharacterIndividual.Tables["ActionTable"].Rows)
				{
					if ((string)dr["TypeName"] == typeName &&
						(string)dr["GroupName"] == groupName &&
						(string)dr["Name"] == originalName)
					{
						actionID = (int)dr["ID"];
						break;
					}
				}

				if (meshID != -1 && actionID != -1)
				{
					string defalutName = originalName;

					// Empty names, and names that start with a digit, get an "L_" prefix; for
					// example "01walk" becomes "L_01walk". The result is then made unique against
					// the names already in the list.
					if (defalutName == null || defalutName == string.Empty || Char.IsDigit(defalutName[0]))
					{
						defalutName = "L_" + defalutName;
					}

					System.Collections.ArrayList nameList = new ArrayList();
					foreach (AnimationSet aSet in this.animationSets)
					{
						nameList.Add(aSet.name);
					}

					defalutName = My3DUtil.GetUniqueNoWhiteSpaceName(defalutName, nameList);

					AnimationSet aniSet = new AnimationSet(this.selectedCharacterID, meshID, actionID, typeName, groupName, originalName, defalutName);
					AddAnimationSet(aniSet);
				}
			}
		}
		
		/// <summary>
		/// Fills the set from the selected character's ActionTable rows: maxScaleReading always,
		/// and keysPerScale and position type only where the cell is not DBNull, so the set's own
		/// defaults stay otherwise. The loop has no break, so the last matching row wins. The set
		/// is then appended to both animationSets and listView1, keeping them aligned.
		/// </summary>
		private void AddAnimationSet(AnimationSet aniSet)
		{
			foreach (DataRow dr in this.dsCharacterIndividual.Tables["ActionTable"].Rows)
			{
				if ((string)dr["TypeName"] == aniSet.typeName && (string)dr["GroupName"] == aniSet.groupName && (string)dr["Name"] == aniSet.originalName)
				{
					aniSet.maxScaleReading = (int)dr["MaxTimeScaleReading"];

					if (dr["KeysPerScale"] != System.DBNull.Value)
					{
						aniSet.keysPerScale = (int)dr["KeysPerScale"];
					}
                    if (dr["DynamicPosition"] != System.DBNull.Value)
                    {
                        if ((bool)dr["DynamicPosition"])
                        {
                            aniSet.positionType = AnimationSet.PositionType.Dynamic;
                        }
                        else
                        {
                            aniSet.positionType = AnimationSet.PositionType.Static;
                        }
                    }
				}
			}

			this.animationSets.Add(aniSet);

			ListViewItem nodeItem = CreateListViewItem(aniSet);
			this.listView1.Items.Add(nodeItem);
		}

		private TreeNode FindNextNodeToSelect(TreeNode node)
		{
			// Returns the next sibling, or null at the end of the level.
			return node.NextNode;
        }

		private void treeViewAnimationList_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node != null)
			{
				// Scrolls the newly selected node into view; this matters when btnSelect_Click
				// advances the selection past the visible area.
				e.Node.EnsureVisible();
			}
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reuses the MouseUp logic, which ignores its arguments, so the editing controls
			// follow keyboard selection too.
			this.listView1_MouseUp(null, null);
		}

		/// <summary>
		/// Rejects labels over 100 characters, a null label (the edit was cancelled), names already
		/// used by any set including this one, blank names, and names with invalid characters or
		/// whitespace. An accepted name is stored trimmed. e.Item indexes animationSets directly,
		/// which relies on the two collections being aligned.
		/// </summary>
		private void listView1_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			if (e.Label != null && e.Label.Length > 100)
			{
				e.CancelEdit = true;
			}
			else if (e.Label == null || this.IsNameRepeated(e.Label.Trim()) || e.Label.Trim() == string.Empty)
			{
				e.CancelEdit = true;
			}
            else if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(e.Label, true))
            {
                this.RefreshScene();
                e.CancelEdit = true;
            }
			else
			{
				((AnimationSet)this.animationSets[e.Item]).name = e.Label.Trim();
			}
		}

		private bool IsNameRepeated(string newName)
		{
			// The comparison is exact and case-sensitive, after trimming the new name.
			newName = newName.Trim();

			foreach (AnimationSet aSet in this.animationSets)
			{
				if (aSet.name == newName)
				{
					return true;
				}
			}

			return false;
		}

		
		private void listView1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Loads the first selected set's values into the controls. The change handlers check
			// focus, and the list view has focus here, so these assignments do not write back into
			// the selection.
			if (this.listView1.SelectedIndices != null && this.listView1.SelectedIndices.Count > 0)
			{
				int i = this.listView1.SelectedIndices[0];
				if (i > -1 && i < this.animationSets.Count)
				{
					AnimationSet aSet = (AnimationSet)this.animationSets[i];
					this.nudKeysPerScale.Value = new Decimal(aSet.keysPerScale);

					if (aSet.positionType == AnimationSet.PositionType.Static)
					{
						this.cmbxPositionControlType.SelectedIndex = 0;
					}
					else
					{
						this.cmbxPositionControlType.SelectedIndex = 1;
					}

					this.cmbxPlayBackType.SelectedIndex = aSet.playbackTypeIndex;
				}
			}
		}

		private void cmbxPositionControlType_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
			// The focus check keeps programmatic changes, from the constructor or
			// listView1_MouseUp, from altering any set. Only a change the user makes applies to
			// every selected set. Index 0 ("Object") maps to Static and index 1 ("World") maps to
			// Dynamic, and column 4 shows the combo text.
			if (this.cmbxPositionControlType.ContainsFocus)
			{
				if (this.cmbxPositionControlType.SelectedIndex > -1 && 
					this.cmbxPositionControlType.SelectedIndex < 2 &&
					this.listView1.SelectedIndices != null &&
					this.listView1.SelectedIndices.Count > 0)
				{
					for (int j = 0;j < this.listView1.SelectedIndices.Count;j++)
					{
						int i = this.listView1.SelectedIndices[j];
						AnimationSet aSet = (AnimationSet)this.animationSets[i];

						if (this.cmbxPositionControlType.SelectedIndex == 0)
						{
							aSet.positionType = AnimationSet.PositionType.Static;
						}
						else
						{
							aSet.positionType = AnimationSet.PositionType.Dynamic;
						}

						this.listView1.Items[i].SubItems[4].Text = (string)this.cmbxPositionControlType.Items[this.cmbxPositionControlType.SelectedIndex];
					}
				}
			}
		}

		private void cmbxPlayBackType_SelectedIndexChanged(object sender, System.EventArgs e)
		{			
		}

		private void nudKeysPerScale_GotFocus(object sender, EventArgs e)
		{
			this.keysPerScaleSave = this.nudKeysPerScale.Value;
		}

		private void nudKeysPerScale_LostFocus(object sender, EventArgs e)
		{
			// Catches a value typed into the spinner, which is committed when focus leaves. If the
			// value matches the one saved at focus time, nothing is applied.
			if (!this.nudKeysPerScale.ContainsFocus && this.nudKeysPerScale.Value != this.keysPerScaleSave)
			{
				this.SetKeysPerSecondFromControl();				
			}
		}

		private void nudKeysPerScale_ValueChanged(object sender, System.EventArgs e)
		{
			// Applies spin-arrow changes immediately, but only while the user is focused on the
			// control.
			if (this.nudKeysPerScale.Focused)
			{
				this.SetKeysPerSecondFromControl();
			}
		}

		/// <summary>
		/// Applies the spinner value to every selected set and refreshes its columns.
		/// </summary>
		private void SetKeysPerSecondFromControl()
		{
			int keysPerScale = (int)this.nudKeysPerScale.Value;

			if (this.listView1.SelectedIndices != null && this.listView1.SelectedIndices.Count > 0)
			{
				for (int j = 0;j < this.listView1.SelectedIndices.Count;j++)
				{
					int i = this.listView1.SelectedIndices[j];
					AnimationSet aSet = (AnimationSet)this.animationSets[i];

					aSet.keysPerScale = keysPerScale;

					ListViewItem node = this.listView1.Items[i];
					node.SubItems[2].Text = (aSet.keysPerScale).ToString();

					// The key count is keysPerScale * maxScaleReading + 1; for example, 3 keys per
					// scale with a maximum reading of 40 gives 121.
					int space = aSet.keysPerScale * aSet.maxScaleReading + 1;
					node.SubItems[3].Text = space.ToString();
				}
			}
		}

		private void btnMoveDownOne_Click(object sender, System.EventArgs e)
		{
			// Works only with exactly one selected row. It swaps the entry with its neighbour in
			// both collections, and does nothing on the last row.
			if (this.listView1.SelectedItems != null && this.listView1.SelectedItems.Count == 1)
			{
				int index = this.listView1.SelectedItems[0].Index;

				if (index < this.animationSets.Count - 1)
				{
					AnimationSet aSet = (AnimationSet)this.animationSets[index];
					this.animationSets.RemoveAt(index);
					this.animationSets.Insert(index + 1, aSet);

					ListViewItem nodeItem = this.listView1.Items[index];
					this.listView1.Items.RemoveAt(index);
					this.listView1.Items.Insert(index + 1, nodeItem);
				}
			}
		}

		private void btnMoveUpOne_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedItems != null && this.listView1.SelectedItems.Count == 1)
			{
				int index = this.listView1.SelectedItems[0].Index;

				// The mirror of move down; it does nothing on the first row.
				if (index > 0)
				{
					AnimationSet aSet = (AnimationSet)this.animationSets[index];
					this.animationSets.RemoveAt(index);
					this.animationSets.Insert(index - 1, aSet);

					ListViewItem nodeItem = this.listView1.Items[index];
					this.listView1.Items.RemoveAt(index);
					this.listView1.Items.Insert(index - 1, nodeItem);
				}
			}
		}
		
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedIndices != null && this.listView1.SelectedIndices.Count > 0)
			{
				int maxIndex = -1;

				// Selected entries are collected before any removal, because removing by index
				// inside the loop would shift the indices still to be read.
				ArrayList removeSetList = new ArrayList();
				ArrayList removeNodeList = new ArrayList();

				for (int j = 0;j < this.listView1.SelectedIndices.Count;j++)
				{
					int i = this.listView1.SelectedIndices[j];

					AnimationSet aSet = (AnimationSet)this.animationSets[i];
					ListViewItem nodeItem = this.listView1.Items[i];

					removeSetList.Add(aSet);
					removeNodeList.Add(nodeItem);

					if (i > maxIndex)
					{
						maxIndex = i;
					}
				}

				foreach (AnimationSet aSet in removeSetList)
				{
					this.animationSets.Remove(aSet);
				}

				foreach (ListViewItem nodeItem in removeNodeList)
				{
					listView1.Items.Remove(nodeItem);
				}

				// Selects the row that now sits at the highest removed index, which is the row
				// after the removed block. If that index is past the end, it falls back to the
				// first row. For example, deleting row 1 of 5 selects the old row 2. Deleting rows
				// 3 and 4 of 5 leaves 3 rows, so index 4 is past the end and row 0 is selected.
				if (maxIndex > -1 && maxIndex < listView1.Items.Count)
				{
					listView1.Items[maxIndex].Selected = true;
				}
				else if (listView1.Items.Count > 0)
				{
					listView1.Items[0].Selected = true;
				}
			}
		}

		private void btnRename_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedItems.Count > 0)
			{
				// Starts in-place editing; listView1_AfterLabelEdit validates the result.
				this.listView1.SelectedItems[0].BeginEdit();
			}
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			if (this.listView1.SelectedIndices != null && this.listView1.SelectedIndices.Count > 0)
			{
				int i = this.listView1.SelectedIndices[0];
				AnimationSet anSet = (AnimationSet)this.animationSets[i];

                // Loads a fresh dataset for the set's own character, which may differ from the
                // character selected in the tree. The preview is modal, and both the dataset and
                // the form are disposed when it closes.
                using (DataSet dsPreview = AnimationStorer.GetCharacterIndividualDataSet(anSet.characterID))
                using (AnimationPreviewForm aform = new AnimationPreviewForm(this.dsCharacterList, this.dsEngage, dsPreview, anSet.typeName, anSet.groupName, anSet.originalName, anSet.characterID))
                {
                    aform.ShowDialog();
                }
			}
		}

		private ListViewItem CreateListViewItem(AnimationSet aniSet)
		{
			// The subitem order must match the column headers: name, original name, keys/scale,
			// key count, sampling space. Subitem indices 2, 3 and 4 are written elsewhere.
			ListViewItem node = new ListViewItem(aniSet.name);
			node.SubItems.Add(aniSet.originalName);
			node.SubItems.Add(aniSet.keysPerScale.ToString());

			int space = aniSet.keysPerScale * aniSet.maxScaleReading + 1;
			node.SubItems.Add(space.ToString());

			if (aniSet.positionType == AnimationSet.PositionType.Static)
			{
				// The position text is taken from the combo items, so this column and the combo
				// box show the same labels.
				node.SubItems.Add((string)this.cmbxPositionControlType.Items[0]);
			}
			else
			{
				node.SubItems.Add((string)this.cmbxPositionControlType.Items[1]);
			}

			return node;
		}

		// ------------------------------------------------------------------------
		//
		// inner class
		//
		private class CustInfo
		{
            /// <summary>
            /// Settings kept between dialogs through the static custInfo field; only exportTexture
            /// is read and written in this class.
            /// </summary>
            public int xFormatIndex = 0;

            public bool exportTexture = true;
		}
	}
}
