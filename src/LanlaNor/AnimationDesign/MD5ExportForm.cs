/*
 * Builds an ordered list of animation sets to export for the chosen characters, then saves their
 * per-animation settings and hands off to Export. The user picks a character in treeViewCharacter,
 * which reloads treeViewAnimationList; animation, group or type nodes are then added to
 * animationSets and listView1, whose entries share the same index throughout. Keys/Scale and
 * Sampling Space edits are applied to every selected set, and rows can be renamed, reordered or
 * removed. On Export the values are written back to each character's stored ActionTable rows
 * before the virtual Export runs. The static custInfo keeps the up-axis choice across instances of
 * the form.
 */
namespace LanlaNor.AnimationDesign
{
    using static LanlaNor.AnimationDesign.ModelFormatConverter;
    using static LanlaNor.AnimationDesign.ModelDesigner.ModelFormatConverterTopLayer;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Export is empty here, so a derived form supplies the real output; animationSets and
    /// cmbxUpAxis are protected so it can read the final list and the axis choice.
    /// </summary>
    public class MD5ExportForm : FrontOperationForm
    {
        /// <summary>
        /// Shared by all instances: it is null until the first Load creates it, then replaced by a
        /// fresh object on each Export click.
        /// </summary>
        public static CustInfo custInfo;
        /// <summary>
        /// Holds AnimationSampler.AnimationSet objects in the same order as listView1.Items; index
        /// i in one always matches index i in the other, so every add, move and delete updates
        /// both.
        /// </summary>
        protected ArrayList animationSets = new ArrayList();
        /// <summary>
        /// With the time below, detects a second click on the same animation node in
        /// treeViewAnimationList_MouseDown.
        /// </summary>
        private TreeNode selectedAnimationNodeSave;
        private DateTime selectedAnimationNodeSelectTimeSave;
        private string studioName;
        private string projectName;
        private string groupName;
        private string genericName;
        private string meshName;
        private DataSet dsCharacterList;
        private DataSet dsEngage;
        /// <summary>
        /// Dataset of the character currently selected; it is filled by reference during population
        /// and selection, and reloaded after SaveExportInfo so later adds read the stored values.
        /// </summary>
        private DataSet dsCharacterIndividual;
        private TreeNode characterNodeOfcurrentCharacterDataSet;
        /// <summary>
        /// Set to -1 when a root, type or group node is selected, which makes btnSelect_Click do
        /// nothing.
        /// </summary>
        private int selectedCharacterID;
        private Button btnOK;
        private GroupBox groupBox2;
        protected ComboBox cmbxUpAxis;
        private Label label1;
        private Button btnPreview;
        private Button btnMoveDownOne;
        private Button btnMoveUpOne;
        private Button btnDelete;
        private Button btnRename;
        private ListView listView1;
        private ColumnHeader chdrAnimationSetName;
        private ColumnHeader chdrKeysScale;
        private ColumnHeader chdrMaxKeys;
        private ColumnHeader chdrOriginalName;
        private Label label2;
        private Label label5;
        private Button btnSelect;
        private TreeView treeViewAnimationList;
        private Label label3;
        public TreeView treeViewCharacter;
        private ImageList imageListAnimationList;
        private Label label12;
        private ComboBox cmbxPositionControlType;
        private Label label11;
        private ColumnHeader columnHeader1;
        private NumericUpDown nudKeysPerScale;
        private GroupBox groupBox1;
        private Label label4;
        private IContainer components;
        /// <summary>
        /// Keys/Scale value when the control gained focus, compared on LostFocus to see whether
        /// anything changed.
        /// </summary>
        private decimal keysPerScaleSave;

        /// <summary>
        /// Handlers are attached only after InitializeComponent, so the designer's initial values
        /// raise none of them.
        /// </summary>
        public MD5ExportForm(string studioName, string projectName, string groupName, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm) : base(graphicWindow, parentForm)
        {
            this.InitializeComponent();
            base.Icon = AbstractGraphicWindow.FormIcon;
            this.studioName = studioName;
            this.projectName = projectName;
            this.groupName = groupName;
            this.treeViewCharacter.AfterSelect += new TreeViewEventHandler(this.treeViewCharacter_AfterSelect);
            this.treeViewAnimationList.AfterSelect += new TreeViewEventHandler(this.treeViewAnimationList_AfterSelect);
            this.treeViewAnimationList.MouseDown += new MouseEventHandler(this.treeViewAnimationList_MouseDown);
            this.listView1.AfterLabelEdit += new LabelEditEventHandler(this.listView1_AfterLabelEdit);
            this.listView1.MouseUp += new MouseEventHandler(this.listView1_MouseUp);
            this.listView1.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnSelect.Click += new EventHandler(this.btnSelect_Click);
            this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
            this.btnRename.Click += new EventHandler(this.btnRename_Click);
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnMoveDownOne.Click += new EventHandler(this.btnMoveDownOne_Click);
            this.btnMoveUpOne.Click += new EventHandler(this.btnMoveUpOne_Click);
            this.nudKeysPerScale.ValueChanged += new EventHandler(this.nudKeysPerScale_ValueChanged);
            this.cmbxPositionControlType.SelectedIndexChanged += new EventHandler(this.cmbxPositionControlType_SelectedIndexChanged);
            this.nudKeysPerScale.GotFocus += new EventHandler(this.nudKeysPerScale_GotFocus);
            this.nudKeysPerScale.LostFocus += new EventHandler(this.nudKeysPerScale_LostFocus);
            // These run after the handlers are attached, but the handlers act only while their
            // control has focus, so no set is changed; 3 replaces the designer's initial 1.
            this.cmbxPositionControlType.SelectedIndex = 0;
            this.nudKeysPerScale.Value = 3M;
            this.treeViewCharacter.ImageList = this.imageListCharacterList;
        }

        /// <summary>
        /// Standard WinForms disposal: the components container owns the image list created in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The up-axis items X_UP, Y_UP and Z_UP are indices 0 to 2. The sampling
        /// items "Object" and "World" are indices 0 and 1, read elsewhere as Static and Dynamic.
        /// listView1 columns are, in order, name, original name, keys/scale, total keys and
        /// sampling space; SubItems[2], [3] and [4] rely on this order. nudKeysPerScale accepts 1
        /// to 10. Load is wired to ColladaExportForm_Load here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(MD5ExportForm));
            this.btnOK = new Button();
            this.groupBox2 = new GroupBox();
            this.label4 = new Label();
            this.label1 = new Label();
            this.cmbxUpAxis = new ComboBox();
            this.btnPreview = new Button();
            this.btnMoveDownOne = new Button();
            this.btnMoveUpOne = new Button();
            this.btnDelete = new Button();
            this.btnRename = new Button();
            this.listView1 = new ListView();
            this.chdrAnimationSetName = new ColumnHeader();
            this.chdrOriginalName = new ColumnHeader();
            this.chdrKeysScale = new ColumnHeader();
            this.chdrMaxKeys = new ColumnHeader();
            this.columnHeader1 = new ColumnHeader();
            this.label2 = new Label();
            this.label5 = new Label();
            this.btnSelect = new Button();
            this.treeViewAnimationList = new TreeView();
            this.imageListAnimationList = new ImageList(this.components);
            this.label3 = new Label();
            this.treeViewCharacter = new TreeView();
            this.label12 = new Label();
            this.cmbxPositionControlType = new ComboBox();
            this.label11 = new Label();
            this.nudKeysPerScale = new NumericUpDown();
            this.groupBox1 = new GroupBox();
            this.groupBox2.SuspendLayout();
            this.nudKeysPerScale.BeginInit();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.btnOK.Location = new System.Drawing.Point(0x268, 0x18);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(0x48, 0x18);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Export";
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.cmbxUpAxis);
            this.groupBox2.Location = new System.Drawing.Point(8, 8);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(0x150, 0x30);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            this.label4.Location = new System.Drawing.Point(0xd8, 20);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x68, 0x10);
            this.label4.TabIndex = 3;
            this.label4.Text = "coordinate  system";
            this.label4.TextAlign = ContentAlignment.MiddleLeft;
            this.label1.Location = new System.Drawing.Point(0x10, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0x40, 0x10);
            this.label1.TabIndex = 2;
            this.label1.Text = "Export to";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.cmbxUpAxis.Items.AddRange(new object[] { "X_UP", "Y_UP", "Z_UP" });
            this.cmbxUpAxis.Location = new System.Drawing.Point(0x58, 0x10);
            this.cmbxUpAxis.Name = "cmbxUpAxis";
            this.cmbxUpAxis.Size = new System.Drawing.Size(120, 0x15);
            this.cmbxUpAxis.TabIndex = 1;
            this.btnPreview.Location = new System.Drawing.Point(0x270, 0x10);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.TabIndex = 0x3f;
            this.btnPreview.Text = "Preview";
            this.btnMoveDownOne.Anchor = AnchorStyles.Bottom;
            this.btnMoveDownOne.Image = (System.Drawing.Image) manager.GetObject("btnMoveDownOne.Image");
            this.btnMoveDownOne.Location = new System.Drawing.Point(0x3c8, 0x1a8);
            this.btnMoveDownOne.Name = "btnMoveDownOne";
            this.btnMoveDownOne.Size = new System.Drawing.Size(0x18, 0x10);
            this.btnMoveDownOne.TabIndex = 0x3d;
            this.btnMoveUpOne.Anchor = AnchorStyles.Bottom;
            this.btnMoveUpOne.Image = (System.Drawing.Image) manager.GetObject("btnMoveUpOne.Image");
            this.btnMoveUpOne.Location = new System.Drawing.Point(0x3c8, 0x198);
            this.btnMoveUpOne.Name = "btnMoveUpOne";
            this.btnMoveUpOne.Size = new System.Drawing.Size(0x18, 0x10);
            this.btnMoveUpOne.TabIndex = 60;
            this.btnDelete.Anchor = AnchorStyles.Bottom;
            this.btnDelete.Location = new System.Drawing.Point(0x238, 0x198);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(0x41, 0x17);
            this.btnDelete.TabIndex = 0x35;
            this.btnDelete.Text = "Remove";
            this.btnRename.Anchor = AnchorStyles.Bottom;
            this.btnRename.Location = new System.Drawing.Point(0x1ec, 0x198);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(0x44, 0x17);
            this.btnRename.TabIndex = 0x34;
            this.btnRename.Text = "Rename";
            this.listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.chdrAnimationSetName, this.chdrOriginalName, this.chdrKeysScale, this.chdrMaxKeys, this.columnHeader1 });
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.LabelEdit = true;
            this.listView1.Location = new System.Drawing.Point(0x1e8, 0x30);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(0x1f8, 0x160);
            this.listView1.TabIndex = 0x33;
            this.listView1.View = View.Details;
            this.chdrAnimationSetName.Text = "Animation Name";
            this.chdrAnimationSetName.Width = 150;
            this.chdrOriginalName.Text = "Original Name";
            this.chdrOriginalName.Width = 110;
            this.chdrKeysScale.Text = "Keys/Scale";
            this.chdrKeysScale.Width = 70;
            this.chdrMaxKeys.Text = "Total Keys";
            this.chdrMaxKeys.Width = 0x3e;
            this.columnHeader1.Text = "Sampling Space";
            this.columnHeader1.Width = 0x59;
            this.label2.Location = new System.Drawing.Point(0x1f0, 0x18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0x80, 0x10);
            this.label2.TabIndex = 50;
            this.label2.Text = "Animations to export";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            this.label5.Location = new System.Drawing.Point(240, 0x18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0x58, 0x10);
            this.label5.TabIndex = 0x31;
            this.label5.Text = "Animations";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            this.btnSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnSelect.Image = (System.Drawing.Image) manager.GetObject("btnSelect.Image");
            this.btnSelect.Location = new System.Drawing.Point(0x1c8, 120);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(0x19, 0x17);
            this.btnSelect.TabIndex = 0x30;
            this.treeViewAnimationList.AllowDrop = true;
            this.treeViewAnimationList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.treeViewAnimationList.HideSelection = false;
            this.treeViewAnimationList.ImageList = this.imageListAnimationList;
            this.treeViewAnimationList.Location = new System.Drawing.Point(0xe8, 0x30);
            this.treeViewAnimationList.Name = "treeViewAnimationList";
            this.treeViewAnimationList.Size = new System.Drawing.Size(0xd8, 400);
            this.treeViewAnimationList.TabIndex = 0x2f;
            this.imageListAnimationList.ImageSize = new System.Drawing.Size(0x10, 0x10);
            this.imageListAnimationList.ImageStream = (ImageListStreamer) manager.GetObject("imageListAnimationList.ImageStream");
            this.imageListAnimationList.TransparentColor = Color.Transparent;
            this.label3.Location = new System.Drawing.Point(0x10, 0x18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(160, 0x10);
            this.label3.TabIndex = 0x41;
            this.label3.Text = "Animation source objects";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            this.treeViewCharacter.AllowDrop = true;
            this.treeViewCharacter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.treeViewCharacter.HideSelection = false;
            this.treeViewCharacter.ImageIndex = -1;
            this.treeViewCharacter.Indent = 0x13;
            this.treeViewCharacter.ItemHeight = 0x10;
            this.treeViewCharacter.Location = new System.Drawing.Point(8, 0x30);
            this.treeViewCharacter.Name = "treeViewCharacter";
            this.treeViewCharacter.SelectedImageIndex = -1;
            this.treeViewCharacter.Size = new System.Drawing.Size(0xd8, 400);
            this.treeViewCharacter.TabIndex = 0x42;
            this.label12.Anchor = AnchorStyles.Bottom;
            this.label12.Location = new System.Drawing.Point(0x370, 0x1b0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(0x58, 14);
            this.label12.TabIndex = 0x44;
            this.label12.Text = "Sampling Space";
            this.cmbxPositionControlType.Anchor = AnchorStyles.Bottom;
            this.cmbxPositionControlType.BackColor = Color.WhiteSmoke;
            this.cmbxPositionControlType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbxPositionControlType.Items.AddRange(new object[] { "Object", "World" });
            this.cmbxPositionControlType.Location = new System.Drawing.Point(0x370, 0x198);
            this.cmbxPositionControlType.Name = "cmbxPositionControlType";
            this.cmbxPositionControlType.Size = new System.Drawing.Size(0x58, 0x15);
            this.cmbxPositionControlType.TabIndex = 0x43;
            this.label11.Anchor = AnchorStyles.Bottom;
            this.label11.Location = new System.Drawing.Point(0x2f1, 0x1b0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(0x52, 14);
            this.label11.TabIndex = 70;
            this.label11.Text = "Keys/Scale";
            this.nudKeysPerScale.Anchor = AnchorStyles.Bottom;
            this.nudKeysPerScale.BackColor = Color.WhiteSmoke;
            this.nudKeysPerScale.Location = new System.Drawing.Point(0x2f0, 0x198);
            this.nudKeysPerScale.Maximum = 10M;
            this.nudKeysPerScale.Minimum = 1M;
            this.nudKeysPerScale.Name = "nudKeysPerScale";
            this.nudKeysPerScale.Size = new System.Drawing.Size(0x45, 0x14);
            this.nudKeysPerScale.TabIndex = 0x45;
            this.nudKeysPerScale.Value = 1M;
            this.groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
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
            this.groupBox1.Location = new System.Drawing.Point(8, 0x48);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(0x3e8, 0x1c8);
            this.groupBox1.TabIndex = 0x49;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Animations To Export";
            base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(0x3f8, 0x216);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.btnOK);
            base.FormBorderStyle = FormBorderStyle.Sizable;
            base.Icon = (System.Drawing.Icon) manager.GetObject("$this.Icon");
            base.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(0x198, 0x1f0);
            base.Name = "MD5ExportForm";
            this.Text = "Export To .md5 File";
            base.TopMost = false;
            this.Load += new EventHandler(this.ColladaExportForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.nudKeysPerScale.EndInit();
            this.groupBox1.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Entering the form does nothing; the base implementation is not called.
        /// </summary>
        protected override void FrontOperationForm_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: the axis choice and stored per-animation settings are saved before Export
        /// runs, so the derived export sees the updated datasets.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.SaveCustInfo();
            this.SaveExportInfo();
            this.Export();
        }

        /// <summary>
        /// Walks animationSets in list order, opening one character dataset per run of consecutive
        /// sets with the same characterID. For each set it finds the ActionTable row matching
        /// TypeName, GroupName and Name (the original name) and copies KeysPerScale and
        /// DynamicPosition into it. A dataset is written only if a row changed. Sets for one
        /// character that are not adjacent reopen its dataset: character IDs 5, 7, 5 load and
        /// possibly write three times.
        /// </summary>
        private void SaveExportInfo()
        {
            DataSet dataSet = null;
            int rootCharacterID = -1;
            bool dataSetChanged = false;
            foreach (AnimationSampler.AnimationSet set in this.animationSets)
            {
                // A new run starts at the first set or when the character changes, and the
                // previous run's dataset is flushed and disposed first.
                if ((dataSet == null) || (rootCharacterID != set.characterID))
                {
                    if (dataSet != null)
                    {
                        if (dataSetChanged)
                        {
                            AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
                        }
                        dataSet.Dispose();
                    }
                    dataSet = AnimationStorer.GetCharacterIndividualDataSet(set.characterID);
                    rootCharacterID = set.characterID;
                    dataSetChanged = false;
                }
                // When no dataset was returned, the set is skipped and nothing is written for it.
                if (dataSet != null)
                {
                    foreach (DataRow row in dataSet.Tables["ActionTable"].Rows)
                    {
                        if ((((string) row["TypeName"]) == set.typeName) && ((((string) row["GroupName"]) == set.groupName) && (((string) row["Name"]) == set.originalName)))
                        {
                            // A null column counts as different, so the first export always fills
                            // it in.
                            if ((row["KeysPerScale"] == DBNull.Value) || (((int) row["KeysPerScale"]) != set.keysPerScale))
                            {
                                dataSetChanged = true;
                                row["KeysPerScale"] = set.keysPerScale;
                            }
                            // Only the first matching row is updated: both branches break out of
                            // the row loop.
                            if ((row["DynamicPosition"] != DBNull.Value) && (((bool) row["DynamicPosition"]) == (set.positionType == AnimationSampler.AnimationSet.PositionType.Dynamic)))
                            {
                                break;
                            }
                            dataSetChanged = true;
                            row["DynamicPosition"] = set.positionType == AnimationSampler.AnimationSet.PositionType.Dynamic;
                            break;
                        }
                    }
                }
            }
            // Flushes the final run, which the loop never closes itself.
            if (dataSet != null)
            {
                if (dataSetChanged)
                {
                    AnimationStorer.WriteCharacterIndividualDataSet(dataSet);
                }
                dataSet.Dispose();
            }
            // Reloads the selected character's dataset so it reflects what was just written.
            this.dsCharacterIndividual = AnimationStorer.GetCharacterIndividualDataSet(this.selectedCharacterID);
        }

        /// <summary>
        /// Empty here; an overriding form performs the actual export using animationSets.
        /// </summary>
        protected virtual void Export()
        {
        }

        /// <summary>
        /// Restores the last up-axis choice (Y_UP by default from CustInfo), loads the character
        /// and engage datasets, and fills the character tree.
        /// </summary>
        private void ColladaExportForm_Load(object sender, EventArgs e)
        {
            if (custInfo == null)
            {
                custInfo = new CustInfo();
            }
            this.cmbxUpAxis.SelectedIndex = custInfo.upAxisIndex;
            this.dsCharacterList = AnimationStorer.GetCharacterListDataSet();
            this.dsEngage = AnimationStorer.GetEngageActionDataSet();
            this.PopulateTypeAndCharacterTreeNodes();
        }

        /// <summary>
        /// Replaces the shared object instead of mutating it, so only upAxisIndex survives to the
        /// next form.
        /// </summary>
        private void SaveCustInfo()
        {
            custInfo = new CustInfo();
            custInfo.upAxisIndex = this.cmbxUpAxis.SelectedIndex;
        }

        /// <summary>
        /// Fills treeViewCharacter, whose levels are root, type, group and character, then removes
        /// every character node whose characterType is not "StandardObject", so only those can be
        /// chosen.
        /// </summary>
        private void PopulateTypeAndCharacterTreeNodes()
        {
            this.dsCharacterIndividual = null;
            BaseExplorerOperation.PopulateCharacterTreeView(false, false, true, true, false, false, false, this.treeViewCharacter, this.dsCharacterList, ref this.characterNodeOfcurrentCharacterDataSet, ref this.dsCharacterIndividual, this.studioName, this.projectName, this.groupName, this.genericName, this.meshName);
            foreach (TreeNode node in this.treeViewCharacter.Nodes)
            {
                foreach (TreeNode typeNode in node.Nodes)
                {
                    foreach (TreeNode groupNode in typeNode.Nodes)
                    {
                        // Nodes are collected first and removed afterwards, because removing from
                        // groupNode.Nodes while enumerating it would break the foreach.
                        ArrayList nonStandardNodes = new ArrayList();
                        foreach (TreeNode characterNode in groupNode.Nodes)
                        {
                            if (((BaseExplorerOperation.TVCNodeAttribute) characterNode).characterType != "StandardObject")
                            {
                                nonStandardNodes.Add(characterNode);
                            }
                        }
                        foreach (TreeNode nonStandardNode in nonStandardNodes)
                        {
                            nonStandardNode.Remove();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A root, type or group node clears the animation list; a character node looks up the
        /// character and mesh IDs.
        /// </summary>
        private void treeViewCharacter_AfterSelect(object sender, TreeViewEventArgs e)
        {
            BaseExplorerOperation.TVCNodeAttribute node = (BaseExplorerOperation.TVCNodeAttribute) e.Node;
            if (node.isRootNode || (node.isTypeNode || node.isGroupNode))
            {
                this.selectedCharacterID = -1;
                this.treeViewAnimationList.Nodes.Clear();
            }
            else if (node.isCharacterNode)
            {
                // Keeps the old ID, because the call below overwrites the field through its out
                // parameter.
                int selectedCharacterID = this.selectedCharacterID;
                int meshID;
                float meshPaletteEntriesModifier;
                BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(this.dsCharacterList, ref this.dsCharacterIndividual, node, out this.selectedCharacterID, out meshID, out meshPaletteEntriesModifier);
                // The animation tree is rebuilt only when the character actually changes, so
                // reselecting the same character keeps its list and selection.
                if (this.selectedCharacterID != selectedCharacterID)
                {
                    BaseExplorerOperation.PopulateAnimationList(this.treeViewAnimationList, this.dsCharacterList, this.dsEngage, this.dsCharacterIndividual, null, null, null);
                }
            }
        }

        /// <summary>
        /// Acts as a double-click on animation nodes: a second left press on the same node within
        /// BaseAppForm.MouseBtnDoubleClickInterval milliseconds adds it, like the select button.
        /// The timestamp is renewed on every press, so a quick third press triggers again.
        /// </summary>
        private void treeViewAnimationList_MouseDown(object sender, MouseEventArgs e)
        {
            if ((this.treeViewAnimationList.Nodes != null) && (e.Button == MouseButtons.Left))
            {
                TreeNode nodeAt = ((TreeView) sender).GetNodeAt(e.X, e.Y);
                // Only nodes with a grandparent are animation nodes; type and group nodes are
                // ignored here.
                if (((nodeAt != null) && (nodeAt != null)) && ((nodeAt.Parent != null) && (nodeAt.Parent.Parent != null)))
                {
                    if (nodeAt == this.selectedAnimationNodeSave)
                    {
                        double totalMilliseconds = (DateTime.Now - this.selectedAnimationNodeSelectTimeSave).TotalMilliseconds;
                        if (totalMilliseconds < BaseAppForm.MouseBtnDoubleClickInterval)
                        {
                            this.btnSelect_Click(null, null);
                        }
                    }
                    this.selectedAnimationNodeSave = nodeAt;
                    this.selectedAnimationNodeSelectTimeSave = DateTime.Now;
                }
            }
        }

        /// <summary>
        /// Adds from the animation tree by depth: an animation node adds itself and moves selection
        /// to its next sibling, a group node adds all its children, and a top type node adds all
        /// its grandchildren. Duplicates are dropped by AddAnimationSet.
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (this.selectedCharacterID >= 0)
            {
                if (this.treeViewAnimationList.SelectedNode != null)
                {
                    TreeNode node = this.treeViewAnimationList.SelectedNode;
                    if ((node.Parent != null) && (node.Parent.Parent != null))
                    {
                        this.AddAnimationSet(node);
                        // At the last sibling NextNode is null, so the tree is left with no
                        // selection.
                        this.treeViewAnimationList.SelectedNode = this.FindNextNodeToSelect(node);
                    }
                    else if (node.Parent != null)
                    {
                        foreach (TreeNode node2 in node.Nodes)
                        {
                            this.AddAnimationSet(node2);
                        }
                    }
                    else
                    {
                        foreach (TreeNode node3 in node.Nodes)
                        {
                            foreach (TreeNode node4 in node3.Nodes)
                            {
                                this.AddAnimationSet(node4);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Identifies the animation by type, group and original name taken from the node's
        /// ancestors. It skips the node if the same character already has that animation in the
        /// list, and otherwise builds an AnimationSet from the stored mesh and action IDs and a
        /// unique export name.
        /// </summary>
        private void AddAnimationSet(TreeNode aniNode)
        {
            string typeName = aniNode.Parent.Parent.Text;
            string groupName = aniNode.Parent.Text;
            string originalName = aniNode.Text;
            bool alreadyAdded = false;
            foreach (AnimationSampler.AnimationSet set in this.animationSets)
            {
                if (((set.characterID == this.selectedCharacterID) && (set.typeName == typeName)) && ((set.groupName == groupName) && (set.originalName == originalName)))
                {
                    alreadyAdded = true;
                    break;
                }
            }
            // With no individual dataset loaded, nothing is added.
            if (!alreadyAdded && (this.dsCharacterIndividual != null))
            {
                // Every row is visited and the last mesh row's ID is kept; with no mesh rows lastMeshID
                // stays -1 and nothing is added.
                int lastMeshID = -1;
                foreach (DataRow row in this.dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                {
                    lastMeshID = (int) row["ID"];
                }
                int actionID = -1;
                foreach (DataRow actionRow in this.dsCharacterIndividual.Tables["ActionTable"].Rows)
                {
                    if ((((string) actionRow["TypeName"]) == typeName) && ((((string) actionRow["GroupName"]) == groupName) && (((string) actionRow["Name"]) == originalName)))
                    {
                        actionID = (int) actionRow["ID"];
                        break;
                    }
                }
                // Both IDs must be found; an animation with no ActionTable row is silently
                // ignored.
                if ((lastMeshID != -1) && (actionID != -1))
                {
                    string name = originalName;
                    // Names that are empty or start with a digit get a prefix: "2Walk" becomes
                    // "L_2Walk", and an empty name becomes "L_".
                    if (((name == null) || (name == string.Empty)) || char.IsDigit(name[0]))
                    {
                        name = "L_" + name;
                    }
                    // All current export names, across all characters, are passed so the new name
                    // does not repeat any of them.
                    ArrayList nameList = new ArrayList();
                    foreach (AnimationSampler.AnimationSet set2 in this.animationSets)
                    {
                        nameList.Add(set2.name);
                    }
                    name = My3DUtil.GetUniqueNoWhiteSpaceName(name, nameList);
                    AnimationSampler.AnimationSet aniSet = new AnimationSampler.AnimationSet(this.selectedCharacterID, lastMeshID, actionID, typeName, groupName, originalName, name);
                    this.AddAnimationSet(aniSet);
                }
            }
        }

        /// <summary>
        /// Copies the stored timing and settings from the matching ActionTable row into the set.
        /// MaxTimeScaleReading and SecondsPerTimeScale are cast directly, while KeysPerScale and
        /// DynamicPosition are copied only when not null, otherwise the set keeps its own values.
        /// The loop does not break, so the last matching row wins.
        /// </summary>
        private void AddAnimationSet(AnimationSampler.AnimationSet aniSet)
        {
            foreach (DataRow row in this.dsCharacterIndividual.Tables["ActionTable"].Rows)
            {
                if ((((string) row["TypeName"]) == aniSet.typeName) && ((((string) row["GroupName"]) == aniSet.groupName) && (((string) row["Name"]) == aniSet.originalName)))
                {
                    aniSet.maxScaleReading = (int) row["MaxTimeScaleReading"];
                    aniSet.secondsPerTimeScale = (float) row["SecondsPerTimeScale"];
                    if (row["KeysPerScale"] != DBNull.Value)
                    {
                        aniSet.keysPerScale = (int) row["KeysPerScale"];
                    }
                    if (row["DynamicPosition"] != DBNull.Value)
                    {
                        if ((bool) row["DynamicPosition"])
                        {
                            aniSet.positionType = AnimationSampler.AnimationSet.PositionType.Dynamic;
                        }
                        else
                        {
                            aniSet.positionType = AnimationSampler.AnimationSet.PositionType.Static;
                        }
                    }
                }
            }
            // Appended to both collections at the same time to keep their indices aligned.
            this.animationSets.Add(aniSet);
            ListViewItem item = this.CreateListViewItem(aniSet);
            this.listView1.Items.Add(item);
        }

        /// <summary>
        /// Next sibling only; returns null at the end of the group and does not step into the next
        /// group.
        /// </summary>
        private TreeNode FindNextNodeToSelect(TreeNode node)
        {
            return node.NextNode;
        }

        /// <summary>
        /// Scrolls the newly selected node into view, including after btnSelect_Click advances the
        /// selection.
        /// </summary>
        private void treeViewAnimationList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node != null)
            {
                e.Node.EnsureVisible();
            }
        }

        /// <summary>
        /// Shares the MouseUp logic so keyboard selection also refreshes the Keys/Scale and
        /// Sampling Space controls.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.listView1_MouseUp(null, null);
        }

        /// <summary>
        /// Cancels the rename when the label is over 100 characters, null (edit abandoned), blank,
        /// already used by any set or contains invalid characters. Otherwise the trimmed text
        /// becomes the set's name. e.Item indexes animationSets directly, relying on the shared
        /// ordering.
        /// </summary>
        private void listView1_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if ((e.Label != null) && (e.Label.Length > 100))
            {
                e.CancelEdit = true;
            }
            else if (((e.Label == null) || this.IsNameRepeated(e.Label.Trim())) || (e.Label.Trim() == string.Empty))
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
                ((AnimationSampler.AnimationSet) this.animationSets[e.Item]).name = e.Label.Trim();
            }
        }

        /// <summary>
        /// Exact, case-sensitive comparison against every set, including the one being renamed, so
        /// keeping the same name is treated as a repeat and cancelled.
        /// </summary>
        private bool IsNameRepeated(string newName)
        {
            newName = newName.Trim();
            foreach (AnimationSampler.AnimationSet set in this.animationSets)
            {
                if (set.name == newName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the first selected set's values in the two edit controls; the bounds check guards
        /// against an index beyond animationSets.
        /// </summary>
        private void listView1_MouseUp(object sender, MouseEventArgs e)
        {
            if ((this.listView1.SelectedIndices != null) && (this.listView1.SelectedIndices.Count > 0))
            {
                int index = this.listView1.SelectedIndices[0];
                if ((index > -1) && (index < this.animationSets.Count))
                {
                    AnimationSampler.AnimationSet set = (AnimationSampler.AnimationSet) this.animationSets[index];
                    // The stored value must lie in the control's 1 to 10 range, or
                    // NumericUpDown.Value throws.
                    this.nudKeysPerScale.Value = set.keysPerScale;
                    if (set.positionType == AnimationSampler.AnimationSet.PositionType.Static)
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
        /// Only user changes are applied (ContainsFocus), so the programmatic updates from
        /// listView1_MouseUp do not write back. Index 0 makes every selected set Static and index 1
        /// makes it Dynamic, and column 4 shows the chosen item's text.
        /// </summary>
        private void cmbxPositionControlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((this.cmbxPositionControlType.ContainsFocus && (this.cmbxPositionControlType.SelectedIndex > -1)) && ((this.cmbxPositionControlType.SelectedIndex < 2) && (this.listView1.SelectedIndices != null))) && (this.listView1.SelectedIndices.Count > 0))
            {
                for (int i = 0; i < this.listView1.SelectedIndices.Count; i++)
                {
                    int index = this.listView1.SelectedIndices[i];
                    AnimationSampler.AnimationSet set = (AnimationSampler.AnimationSet) this.animationSets[index];
                    if (this.cmbxPositionControlType.SelectedIndex == 0)
                    {
                        set.positionType = AnimationSampler.AnimationSet.PositionType.Static;
                    }
                    else
                    {
                        set.positionType = AnimationSampler.AnimationSet.PositionType.Dynamic;
                    }
                    this.listView1.Items[index].SubItems[4].Text = (string) this.cmbxPositionControlType.Items[this.cmbxPositionControlType.SelectedIndex];
                }
            }
        }

        /// <summary>
        /// Records the starting value so LostFocus can tell whether an edit happened.
        /// </summary>
        private void nudKeysPerScale_GotFocus(object sender, EventArgs e)
        {
            this.keysPerScaleSave = this.nudKeysPerScale.Value;
        }

        /// <summary>
        /// Catches typed values that are committed only as focus leaves, when Focused is already
        /// false and ValueChanged skips them.
        /// </summary>
        private void nudKeysPerScale_LostFocus(object sender, EventArgs e)
        {
            if (!this.nudKeysPerScale.ContainsFocus && (this.nudKeysPerScale.Value != this.keysPerScaleSave))
            {
                this.SetKeysPerSecondFromControl();
            }
        }

        /// <summary>
        /// Applies arrow or spin changes immediately, but only while the user is on the control.
        /// </summary>
        private void nudKeysPerScale_ValueChanged(object sender, EventArgs e)
        {
            if (this.nudKeysPerScale.Focused)
            {
                this.SetKeysPerSecondFromControl();
            }
        }

        /// <summary>
        /// Applies the control's value to every selected set and refreshes its Keys/Scale and Total
        /// Keys cells. Total keys is keysPerScale × maxScaleReading + 1: 3 keys per scale and a
        /// maximum reading of 40 give 121.
        /// </summary>
        private void SetKeysPerSecondFromControl()
        {
            int newKeysPerScale = (int) this.nudKeysPerScale.Value;
            if ((this.listView1.SelectedIndices != null) && (this.listView1.SelectedIndices.Count > 0))
            {
                for (int i = 0; i < this.listView1.SelectedIndices.Count; i++)
                {
                    int index = this.listView1.SelectedIndices[i];
                    AnimationSampler.AnimationSet set = (AnimationSampler.AnimationSet) this.animationSets[index];
                    set.keysPerScale = newKeysPerScale;
                    ListViewItem item = this.listView1.Items[index];
                    item.SubItems[2].Text = set.keysPerScale.ToString();
                    int totalKeys = (set.keysPerScale * set.maxScaleReading) + 1;
                    item.SubItems[3].Text = totalKeys.ToString();
                }
            }
        }

        /// <summary>
        /// Works only with exactly one row selected, and the last row cannot move. The set and its
        /// list row are moved to the same new index.
        /// </summary>
        private void btnMoveDownOne_Click(object sender, EventArgs e)
        {
            if ((this.listView1.SelectedItems != null) && (this.listView1.SelectedItems.Count == 1))
            {
                int index = this.listView1.SelectedItems[0].Index;
                if (index < (this.animationSets.Count - 1))
                {
                    AnimationSampler.AnimationSet value = (AnimationSampler.AnimationSet) this.animationSets[index];
                    this.animationSets.RemoveAt(index);
                    this.animationSets.Insert(index + 1, value);
                    ListViewItem item = this.listView1.Items[index];
                    this.listView1.Items.RemoveAt(index);
                    this.listView1.Items.Insert(index + 1, item);
                }
            }
        }

        /// <summary>
        /// Mirror of move-down: the first row cannot move up, and both collections shift together.
        /// </summary>
        private void btnMoveUpOne_Click(object sender, EventArgs e)
        {
            if ((this.listView1.SelectedItems != null) && (this.listView1.SelectedItems.Count == 1))
            {
                int index = this.listView1.SelectedItems[0].Index;
                if (index > 0)
                {
                    AnimationSampler.AnimationSet value = (AnimationSampler.AnimationSet) this.animationSets[index];
                    this.animationSets.RemoveAt(index);
                    this.animationSets.Insert(index - 1, value);
                    ListViewItem item = this.listView1.Items[index];
                    this.listView1.Items.RemoveAt(index);
                    this.listView1.Items.Insert(index - 1, item);
                }
            }
        }

        /// <summary>
        /// Collects the sets and rows first and removes them by reference afterwards, because
        /// removing by index would shift later indices. It then selects the row now at the highest
        /// removed index, or the first row if that index is past the end. From 5 rows, removing
        /// index 1 selects what was index 2; removing 1 and 3 leaves 3 rows, so row 0 is selected.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if ((this.listView1.SelectedIndices != null) && (this.listView1.SelectedIndices.Count > 0))
            {
                int highestRemovedIndex = -1;
                ArrayList list = new ArrayList();
                ArrayList removedListItems = new ArrayList();
                for (int i = 0; i < this.listView1.SelectedIndices.Count; i++)
                {
                    int index = this.listView1.SelectedIndices[i];
                    AnimationSampler.AnimationSet item = (AnimationSampler.AnimationSet) this.animationSets[index];
                    ListViewItem listItem = this.listView1.Items[index];
                    list.Add(item);
                    removedListItems.Add(listItem);
                    if (index > highestRemovedIndex)
                    {
                        highestRemovedIndex = index;
                    }
                }
                foreach (AnimationSampler.AnimationSet removedSet in list)
                {
                    this.animationSets.Remove(removedSet);
                }
                foreach (ListViewItem removedItem in removedListItems)
                {
                    this.listView1.Items.Remove(removedItem);
                }
                if ((highestRemovedIndex <= -1) || (highestRemovedIndex >= this.listView1.Items.Count))
                {
                    if (this.listView1.Items.Count > 0)
                    {
                        this.listView1.Items[0].Selected = true;
                    }
                }
                else
                {
                    this.listView1.Items[highestRemovedIndex].Selected = true;
                }
            }
        }

        /// <summary>
        /// Starts an in-place edit; the result is checked in listView1_AfterLabelEdit.
        /// </summary>
        private void btnRename_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count > 0)
            {
                this.listView1.SelectedItems[0].BeginEdit();
            }
        }

        /// <summary>
        /// Previews the first selected set using a freshly loaded dataset for that set's own
        /// character, which may differ from the one selected in the tree; the dataset and the modal
        /// form are both disposed after it closes.
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            if ((this.listView1.SelectedIndices != null) && (this.listView1.SelectedIndices.Count > 0))
            {
                int index = this.listView1.SelectedIndices[0];
                AnimationSampler.AnimationSet set = (AnimationSampler.AnimationSet) this.animationSets[index];
                using (DataSet dsPreview = AnimationStorer.GetCharacterIndividualDataSet(set.characterID))
                using (AnimationPreviewForm form = new AnimationPreviewForm(this.dsCharacterList, this.dsEngage, dsPreview, set.typeName, set.groupName, set.originalName, set.characterID))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Builds a row in column order: name, original name, keys/scale, total keys (keysPerScale
        /// × maxScaleReading + 1) and sampling space. The last cell uses the combo's own item text,
        /// so it matches what cmbxPositionControlType_SelectedIndexChanged writes.
        /// </summary>
        private ListViewItem CreateListViewItem(AnimationSampler.AnimationSet aniSet)
        {
            ListViewItem item = new ListViewItem(aniSet.name);
            item.SubItems.Add(aniSet.originalName);
            item.SubItems.Add(aniSet.keysPerScale.ToString());
            int totalKeyCount = (aniSet.keysPerScale * aniSet.maxScaleReading) + 1;
            item.SubItems.Add(totalKeyCount.ToString());
            if (aniSet.positionType == AnimationSampler.AnimationSet.PositionType.Static)
            {
                item.SubItems.Add((string) this.cmbxPositionControlType.Items[0]);
            }
            else
            {
                item.SubItems.Add((string) this.cmbxPositionControlType.Items[1]);
            }
            return item;
        }

        /// <summary>
        /// Index 1 selects Y_UP, the second item in cmbxUpAxis, until a user's choice is saved.
        /// </summary>
        public class CustInfo
        {
            public int upAxisIndex = 1;
        }
    }
}
