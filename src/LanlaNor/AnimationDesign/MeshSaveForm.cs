/*
 * Stores an edited character's mesh in the character store in one of three ways: overwriting the
 * current mesh, copying it as a new object in a chosen group, or adding it as an extra skin under
 * an existing object. The constructor takes the character's mesh stream as bytes and keeps the
 * edit flags that decide, on load, which options stay enabled. A tree of studio, project, group,
 * object and skin nodes picks the target, and the option handler switches labels, instructions and
 * whether the tree accepts selections. Save validates the name and calls one save method, which
 * points the character at its new IDs and location; it then records vertex and face counts for
 * that mesh and closes with OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using LanlaNor;
using LanlaNor.FileManagerTwoPointThree;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{	
	public class MeshSaveForm : FrontOperationForm
	{
        /// <summary>
        /// Set only by a successful save as new object, to the trimmed text of the name box.
        /// </summary>
        public String NewCharacterName;
        private Character character;
        /// <summary>
        /// When true, load disables both override and new skin, so only a new object can be saved;
        /// a new-object save also rebuilds the frame table.
        /// </summary>
        private bool characterScalePersisted;
        private bool boneHandStyleChanged;
        private bool boneFreshScaleChanged;
        /// <summary>
        /// Kept from the caller; no branch in this form reads it.
        /// </summary>
        protected bool boneRepositioned;
        /// <summary>
        /// This flag and the frame-name flag force save as new object on load, reset every frame's
        /// follow rates to 1 and rebuild the frame table on save.
        /// </summary>
        protected bool hasBoneDeletedOrAdded;
        protected bool frameNameChanged;

        /// <summary>
        /// Mesh data copied out of the character's stream in the constructor; null when the
        /// character had no stream, and passed unchanged to whichever save method runs.
        /// </summary>
        private byte[] xFileBytes;
        public Bitmap bitmap;
        /// <summary>
        /// The thumbnail passed in by the caller, kept so the preview can be restored after blade
        /// previews replace it; images equal to it are never disposed here.
        /// </summary>
        private Bitmap  bitmatpSaved;
        /// <summary>
        /// Character node whose blade preview is on display; a repeat selection under the same node
        /// skips rendering again, and setting it to null forces a new render.
        /// </summary>
        private TreeNode characterNodeSaved;
        private DataSet dsCharacterList;
        /// <summary>
        /// Filled by reference by the tree-building helpers and read by SelectCurrentMeshNode to
        /// turn the mesh ID into a skin node's text.
        /// </summary>
        private DataSet dsCharacterIndividual;
        private int[] morphIndices;
        private float[] morphWeights;
        /// <summary>
        /// Set only by a successful save as new skin; new-object saves use locals of the same names
        /// instead.
        /// </summary>
        public int newCharacterID;
        public int newMeshID;

        private ExtendedMaterial[] materials; 
        
        #region UI variable
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdboverride;
        private System.Windows.Forms.RadioButton rdbSaveAsDifferentObject;
        private System.Windows.Forms.RadioButton rdbSaveAsNewSkin;

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblInstruction;
        private System.Windows.Forms.Label lblName;
        public System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.PictureBox pbxExisting;
        private System.Windows.Forms.PictureBox pbxNew;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblObjectCurrentName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnSavePlus;

		private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Read by the BeforeSelect and BeforeCollapse handlers; false makes the tree refuse clicks
        /// while still showing its selection.
        /// </summary>
        private bool treeViewEnabled = true;

		public MeshSaveForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
        /// Needs a non-null character, since its name fields are read at once; the bitmap is kept
        /// by reference and shown as the new thumbnail.
        /// </summary>
        public MeshSaveForm(Character character, int[] morphIndices, float[] morphWeights, bool characterScalePersisted, bool boneFreshScaleChanged, bool boneRepositioned, bool hasBoneDeletedOrAdded, bool frameNameChanged, bool boneHandStyleChanged, ref Bitmap bitmap, ExtendedMaterial[] materials, AnimationDesignGraphicWindow graphicWindow, FrontOperationForm  parentForm)
            : base(graphicWindow, parentForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.character = character;
            this.Text = "Save Object: " + this.character.characterName;
            
            this.morphIndices = morphIndices;
            this.morphWeights = morphWeights;

            this.characterScalePersisted = characterScalePersisted;
            this.boneFreshScaleChanged = boneFreshScaleChanged;
            this.boneRepositioned = boneRepositioned;
            this.hasBoneDeletedOrAdded = hasBoneDeletedOrAdded;
            this.frameNameChanged = frameNameChanged;
            this.boneHandStyleChanged = boneHandStyleChanged;
            
            // The stream is read whole from position 0, then closed and cleared on the character,
            // so from here on this form holds the only copy of the mesh data.
            if (character.xFileStream != null)
            {
                Byte[] t = new Byte[character.xFileStream.Length];
                character.xFileStream.Position = 0;
                // The length is cast to int, so a stream over int.MaxValue bytes cannot be read
                // this way.
                character.xFileStream.Read(t, 0, (int)character.xFileStream.Length);
                character.xFileStream.Close();
                character.xFileStream = null;
                xFileBytes = t;
            }

            this.bitmap = bitmap;
            this.bitmatpSaved = bitmap;
            this.pbxNew.Image = bitmap;

            this.materials = materials;
            
            // The full character list is loaded once here; the tree, the duplicate-name check and
            // the skin source lookup all read this same copy.
            dsCharacterList = AnimationStorer.GetCharacterListDataSet();
            this.lblObjectCurrentName.Text = character.genericName;
            // The name box starts with the current name, so save as new object in the same group
            // fails the duplicate check until the user changes it.
            this.txtName.Text = character.genericName;

            this.treeView1.ImageList = imageListCharacterList;
            // Applied after InitializeComponent so the limit acts on the created name text box.
            AnimationStorer.LimitNameFieldLength(this);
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
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.btnSave = new System.Windows.Forms.Button();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSavePlus = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblObjectCurrentName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pbxExisting = new System.Windows.Forms.PictureBox();
            this.pbxNew = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lblInstruction = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rdbSaveAsNewSkin = new System.Windows.Forms.RadioButton();
            this.rdbSaveAsDifferentObject = new System.Windows.Forms.RadioButton();
            this.rdboverride = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxExisting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxNew)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView1
            // 
            this.treeView1.BackColor = System.Drawing.Color.Gainsboro;
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(10, 115);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(259, 371);
            this.treeView1.TabIndex = 0;
            this.treeView1.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeCollapse);
            this.treeView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(497, 51);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(67, 26);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.Location = new System.Drawing.Point(34, 66);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(138, 26);
            this.lblName.TabIndex = 4;
            this.lblName.Text = "Object new name";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtName.Location = new System.Drawing.Point(188, 69);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(275, 23);
            this.txtName.TabIndex = 2;
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName_KeyPress);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnSavePlus);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lblObjectCurrentName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pbxExisting);
            this.groupBox1.Controls.Add(this.pbxNew);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.treeView1);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.btnSave);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(10, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(624, 499);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnSavePlus
            // 
            this.btnSavePlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSavePlus.Location = new System.Drawing.Point(568, 51);
            this.btnSavePlus.Name = "btnSavePlus";
            this.btnSavePlus.Size = new System.Drawing.Size(30, 26);
            this.btnSavePlus.TabIndex = 32;
            this.btnSavePlus.Text = "+";
            this.btnSavePlus.Visible = false;
            this.btnSavePlus.Click += new System.EventHandler(this.btnSavePlus_Click);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(289, 316);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 19);
            this.label4.TabIndex = 31;
            this.label4.Text = "Current thumbnail";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(461, 315);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 18);
            this.label3.TabIndex = 30;
            this.label3.Text = "New thumbnail";
            // 
            // lblObjectCurrentName
            // 
            this.lblObjectCurrentName.BackColor = System.Drawing.Color.Silver;
            this.lblObjectCurrentName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblObjectCurrentName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblObjectCurrentName.Location = new System.Drawing.Point(188, 29);
            this.lblObjectCurrentName.Name = "lblObjectCurrentName";
            this.lblObjectCurrentName.Size = new System.Drawing.Size(274, 23);
            this.lblObjectCurrentName.TabIndex = 29;
            this.lblObjectCurrentName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(38, 29);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 26);
            this.label1.TabIndex = 28;
            this.label1.Text = "Object original  name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbxExisting
            // 
            this.pbxExisting.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pbxExisting.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbxExisting.Location = new System.Drawing.Point(282, 339);
            this.pbxExisting.Name = "pbxExisting";
            this.pbxExisting.Size = new System.Drawing.Size(154, 148);
            this.pbxExisting.TabIndex = 27;
            this.pbxExisting.TabStop = false;
            // 
            // pbxNew
            // 
            this.pbxNew.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pbxNew.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbxNew.Location = new System.Drawing.Point(456, 338);
            this.pbxNew.Name = "pbxNew";
            this.pbxNew.Size = new System.Drawing.Size(154, 148);
            this.pbxNew.TabIndex = 26;
            this.pbxNew.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lblInstruction);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.rdbSaveAsNewSkin);
            this.groupBox2.Controls.Add(this.rdbSaveAsDifferentObject);
            this.groupBox2.Controls.Add(this.rdboverride);
            this.groupBox2.Location = new System.Drawing.Point(281, 110);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(329, 197);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Options";
            // 
            // lblInstruction
            // 
            this.lblInstruction.BackColor = System.Drawing.Color.Silver;
            this.lblInstruction.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblInstruction.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstruction.Location = new System.Drawing.Point(10, 129);
            this.lblInstruction.Name = "lblInstruction";
            this.lblInstruction.Size = new System.Drawing.Size(307, 56);
            this.lblInstruction.TabIndex = 4;
            this.lblInstruction.Text = "label3";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(29, 102);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 26);
            this.label2.TabIndex = 3;
            this.label2.Text = "Instructions :";
            // 
            // rdbSaveAsNewSkin
            // 
            this.rdbSaveAsNewSkin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSaveAsNewSkin.Location = new System.Drawing.Point(19, 46);
            this.rdbSaveAsNewSkin.Name = "rdbSaveAsNewSkin";
            this.rdbSaveAsNewSkin.Size = new System.Drawing.Size(154, 19);
            this.rdbSaveAsNewSkin.TabIndex = 2;
            this.rdbSaveAsNewSkin.Text = "Save as new skin";
            this.rdbSaveAsNewSkin.CheckedChanged += new System.EventHandler(this.rdbOptions_CheckedChanged);
            // 
            // rdbSaveAsDifferentObject
            // 
            this.rdbSaveAsDifferentObject.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbSaveAsDifferentObject.Location = new System.Drawing.Point(19, 67);
            this.rdbSaveAsDifferentObject.Name = "rdbSaveAsDifferentObject";
            this.rdbSaveAsDifferentObject.Size = new System.Drawing.Size(154, 18);
            this.rdbSaveAsDifferentObject.TabIndex = 1;
            this.rdbSaveAsDifferentObject.Text = "Save as new object";
            this.rdbSaveAsDifferentObject.CheckedChanged += new System.EventHandler(this.rdbOptions_CheckedChanged);
            // 
            // rdboverride
            // 
            this.rdboverride.Checked = true;
            this.rdboverride.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdboverride.Location = new System.Drawing.Point(19, 25);
            this.rdboverride.Name = "rdboverride";
            this.rdboverride.Size = new System.Drawing.Size(125, 19);
            this.rdboverride.TabIndex = 0;
            this.rdboverride.TabStop = true;
            this.rdboverride.Text = "override";
            this.rdboverride.CheckedChanged += new System.EventHandler(this.rdbOptions_CheckedChanged);
            // 
            // MeshSaveForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(646, 516);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeshSaveForm";
            this.Text = "Save Object Form";
            this.Load += new System.EventHandler(this.MeshSaveForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnimationSaveForm_KeyDown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxExisting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxNew)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region  Form showing method
        /// <summary>
        /// Builds the tree, then narrows the options by edit state; later checks can only disable
        /// more, so the most restrictive case wins.
        /// </summary>
        private void MeshSaveForm_Load(object sender, System.EventArgs e)
        {
            PopulateTreeViewNodes();
                    
            // No preselected node means the current mesh was not found in the tree, so there is
            // nothing to overwrite.
            if (treeView1.SelectedNode == null)
            {
                this.rdboverride.Enabled = false;
                this.rdbSaveAsDifferentObject.Checked = true;
            }

            // Changed bones, frame names or hand style alter the frame structure, so the stored
            // mesh records cannot simply be overwritten.
            if (hasBoneDeletedOrAdded || frameNameChanged || boneHandStyleChanged)
            {
                this.rdboverride.Enabled = false;
                this.rdbSaveAsDifferentObject.Checked = true;
            }

            // A persisted scale rules out both override and new skin, since both reuse an object's
            // existing frame records.
            if (this.characterScalePersisted)
            {
                this.rdboverride.Enabled = false;
                this.rdbSaveAsNewSkin.Enabled = false;
                this.rdbSaveAsDifferentObject.Checked = true;                
            }              

            // The designer checks override before the handler is attached, so no change event ever
            // fired; this call sets labels, instructions and tree state for whichever option ended
            // up checked.
            rdbOptions_CheckedChanged(null, null);
        }

        private void PopulateTreeViewNodes()
        {
            TreeNode nodeNeedToSelect = null;
            // The node the helper wants selected is discarded; SelectCurrentMeshNode finds the
            // node itself when override is active. Two of the flags follow whether the character
            // is a curve character.
            BaseExplorerOperation.PopulateCharacterTreeView(false, false, true, true, (this.character is CurveCharacter ? true : false), true, (this.character is CurveCharacter ? true : false), treeView1, dsCharacterList, ref nodeNeedToSelect, ref dsCharacterIndividual, character.studioName, character.projectName, character.groupName, character.genericName, null);
        }
        #endregion
        
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The name is checked only when a new record is made; override keeps the existing
                // name and the name box is disabled then.
                if (!rdboverride.Checked)
                {
                    if (txtName.Text.Trim() == String.Empty)
                    {
                        txtName.SelectAll();
                        txtName.Focus();
                        return;
                    }
                    
                    // On an invalid name the scene is refreshed and the form stays open with the
                    // name selected for editing.
                    if (AnimationStorer.NameContainsInvalidCharacterWhiteSpaceNotAllowed(txtName.Text, true))
                    {
                        base.RefreshScene();
                        
                        txtName.SelectAll();
                        txtName.Focus();
                        return;                        
                    }
                }
                
                // Each save method either returns a result or throws; throws are reported by the
                // catch below and leave the form open.
                bool ret;
                if (rdboverride.Checked)
                    ret = OverrideOldMesh(xFileBytes);
 
                else if (rdbSaveAsDifferentObject.Checked)
                    ret = SaveAsNewCharacter(xFileBytes);

                else
                    ret = SaveAsNewSkin(xFileBytes);

                // By now the save method has pointed character.characterID and meshID at the
                // target record, so the counts go to the new or overwritten mesh row, not the
                // source.
                if (ret)
                {
                	int vertexCount;
                	int faceCount;
                	character.GetProperties(out vertexCount, out faceCount);
                	
                	DataSet ds2 = AnimationStorer.GetCharacterIndividualDataSet(character.characterID);
                	// Only the first row whose ID equals the mesh ID is updated; with no match the
                	// data set is written back unchanged.
                	foreach (DataRow dr in ds2.Tables["CharacterMeshTable"].Rows)
                	{
                		if (((int)dr["ID"]) == character.meshID)
                		{
                			dr["NumVertices"] = vertexCount;
                			dr["NumFaces"] = faceCount;
                			break;
                		}
                	}
                	AnimationStorer.WriteCharacterIndividualDataSet(ds2);
                	
                    // Setting DialogResult closes a modal form; a false result, such as a declined
                    // override, keeps it open.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception exp)
            {
                // The render flag is raised only while the message box is shown, then lowered and
                // the scene redrawn once.
                base.CanRenderAllTime = true;
                MessageBox.Show(exp.Message, "Saving Modified Object", MessageBoxButtons.OK, MessageBoxIcon.Error);
                base.CanRenderAllTime = false;
                base.UpdateScene();
            }   
        }
        
        /// <summary>
        /// The button is hidden in the designer; when shown, it makes the typed name unique and
        /// then runs the normal save with that name.
        /// </summary>
        private void btnSavePlus_Click(object sender, System.EventArgs e)
        {
        	txtName.Text = My3DUtil.CreateUniqueName(txtName.Text);
        	btnSave_Click(null, null);
        }

        private bool OverrideOldMesh(byte[] xFileBytes)
        {
            if (treeView1.SelectedNode != null)
            {
                BaseExplorerOperation.TVCNodeAttribute tvcNode = (BaseExplorerOperation.TVCNodeAttribute)treeView1.SelectedNode;
                // This check sits outside the try below, so its own message reaches the user
                // instead of the generic failure text.
                if ((tvcNode.isMeshNode) && (tvcNode.isIntrinsic))
                    throw new Exception("can not override the selected object, because it is override protected.");
            }

            try
            {
                // The flag is raised while the confirmation is open and lowered on both the Yes
                // and No paths.
                base.CanRenderAllTime = true;
                if (DialogResult.Yes == MessageBox.Show("Are you sure you want to override the existing object", "Saving Object", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    base.CanRenderAllTime = false;
                    
                    // Media and source records are loaded for the current IDs, then written back
                    // to the same IDs, replacing the stored mesh bytes.
                    CharacterMediaFile mediaFile = AnimationStorer.CharacterSourceClerk.GetMediaFile(character.characterID, character.meshID);
                    CharacterSourceFile sourceFile = AnimationStorer.CharacterSourceClerk.GetSourceFile(character.characterID, character.meshID);
                    sourceFile.xFileBytes = xFileBytes;                    
                    if (character is TerrainCharacter)
                    {
                    	// Terrain characters also store height data, which this call adds to the
                    	// source file before it is written.
                    	AnimationStorer.CharacterSourceClerk.GetHeightsArrayForSourceFile(character, sourceFile);
                    }
                     
                    // Morph indices and weights are stored only for this type; for other types the
                    // source file keeps whatever it loaded.
                    if (character.typeNameInDataBase == "AdvancedTweeningObject")
                    {
                        sourceFile.morphIndices = morphIndices;
                        sourceFile.morphWeights = morphWeights;
                    }

                    AnimationStorer.CharacterSourceClerk.Write(character.characterID, character.meshID, sourceFile, mediaFile);
                
                    // Frame start positions and scales are recomputed from the saved data, so the
                    // live character matches the stored record.
                    AnimationStorer.ResetCharacterFrameStartPosition(character);
                    AnimationStorer.UpdateCharacterFrameFreshScale(character);

                    DataSet ds2 = AnimationStorer.GetCharacterIndividualDataSet(character.characterID);

                    DataTable tb = ds2.Tables["CharacterMeshTable"];
                    // The static radius is refreshed only when the object has exactly one mesh
                    // row; with several skins the stored radius and frame thickness stay as they
                    // were.
                    if (tb.Rows.Count == 1)
                    {
                        foreach (DataRow dr in tb.Rows)
                        {
                            dr["ObjectRadiusStatic"] = ((BasicVisibleObject)character).objectRadius;
                        }

                        AnimationStorer.WriteCharacterIndividualDataSet(ds2);

                        character.objectRadiusStatic = ((BasicVisibleObject)character).objectRadius;

                        foreach (FrameDerived fd in character.allFrames)
                        {
                            // Frame thickness is a fixed fraction of the radius: a radius of 80
                            // gives 80 / 40 = 2.
                            fd.freshThicknessStatic = character.objectRadiusStatic / 40;
                        }

                        character.SetupAnimationDrawingData(false);
                    }

                    return true;
                }
                else
                {
                    base.CanRenderAllTime = false;
                    return false;
                }
            }
            catch
            {
                // Any failure after confirmation, including in the store calls, reaches the user
                // only as this generic message.
                throw new Exception("Action failed.");
            }
        }

        /// <summary>
        /// Returns true or throws; every validation failure is an exception whose message
        /// btnSave_Click shows.
        /// </summary>
        private bool SaveAsNewCharacter(byte[] xFileBytes)
        {
            String Name = txtName.Text.Trim();
            if (Name == String.Empty)
            {
                txtName.Focus();
                throw new Exception("The name field can not be empty.");
            }

            String studioName = null;
            String projectName = null;
            String groupName = null;

            if (treeView1.SelectedNode != null)
            {
                BaseExplorerOperation.TVCNodeAttribute tvcNode = (BaseExplorerOperation.TVCNodeAttribute)treeView1.SelectedNode;
                // A group, object or skin node all name a group location through their root, type
                // and group ancestors; a studio or project node leaves the location null and fails
                // below.
                if ((tvcNode.isGroupNode || tvcNode.isCharacterNode || tvcNode.isMeshNode))
                {
                	studioName = tvcNode.rootNode.Text;
                    projectName = tvcNode.typeNode.Text;
                    groupName = tvcNode.groupNode.Text;                         
                }
            }

            if (studioName == null)
                throw new Exception("Please select a group location.");
            
            // The name must be unique in the chosen group, ignoring case: saving "Hero" where
            // "hero" exists is refused. The same name in another group is allowed.
            foreach (DataRow dr in dsCharacterList.Tables["CharacterTable"].Rows)
            {
                if (((String)dr["StudioName"] == studioName)
                    && ((String)dr["ProjectName"] == projectName)
                    && ((String)dr["GroupName"] == groupName)
                    && ((String.Compare(Name, (String)dr["Name"], true) == 0)))
                {
                    txtName.SelectAll();
                    txtName.Focus();
                    throw new Exception("The selected name has already been used by another object. \rPlease select another name.");
                }
            }
            
            if (character is CurveCharacter)
            {
                // Curve characters take their own path, which stores the character object directly
                // instead of copying a mesh file.
                return SaveAsNewCurveCharacter(studioName, projectName, groupName, Name);
            }
            else
            {
                try
                {
                    int newCharacterID;
                    String originalMeshName;
                    int newMeshID;
                    
                    // Creates a copy of the current record in the target group under the new name
                    // and returns the new object and mesh IDs plus the mesh name that becomes the
                    // generic name.
                    AnimationStorer.CreateCharacterCopyWithSpecifiedMesh(studioName, projectName, groupName, true, true, dsCharacterList, character.characterID, Name, character.meshDescription, character.meshID, character.allFrames.Length, out newCharacterID, out originalMeshName, out newMeshID);

                    CharacterMediaFile mediaFile = AnimationStorer.CharacterSourceClerk.GetMediaFile(newCharacterID, newMeshID);
                    CharacterSourceFile sourceFile = AnimationStorer.CharacterSourceClerk.GetSourceFile(newCharacterID, newMeshID);
                    sourceFile.xFileBytes = xFileBytes;
                    if (character is TerrainCharacter)
                    {
                    	AnimationStorer.CharacterSourceClerk.GetHeightsArrayForSourceFile(character, sourceFile);
                    }
                    if (character.typeNameInDataBase == "AdvancedTweeningObject")
                    {
                        sourceFile.morphIndices = morphIndices;
                        sourceFile.morphWeights = morphWeights;
                    }
                    AnimationStorer.CharacterSourceClerk.Write(newCharacterID, newMeshID, sourceFile, mediaFile);

                    // The live character is pointed at the copy before the data set reads below,
                    // so later updates in btnSave_Click also reach the copy.
                    character.genericName = originalMeshName;
                    character.characterID = newCharacterID;
                    character.meshID = newMeshID;

                    DataSet ds2 = AnimationStorer.GetCharacterIndividualDataSet(newCharacterID);

                    DataTable tb = ds2.Tables["CharacterMeshTable"];
                    if (tb.Rows.Count == 1)
                    {
                        foreach (DataRow dr in tb.Rows)
                        {
                            dr["ObjectRadiusStatic"] = ((BasicVisibleObject)character).objectRadius;
                        }
                        
                        // Unlike override, the data set holding this radius is written later in
                        // all cases, together with any frame table rebuild.
                        character.objectRadiusStatic = ((BasicVisibleObject)character).objectRadius;

                        foreach (FrameDerived fd in character.allFrames)
                        {
                            fd.freshThicknessStatic = character.objectRadiusStatic / 40;
                        }

                        character.SetupAnimationDrawingData(false);
                    }

                    // The copied frame table still describes the source object's frames, so after
                    // structural or scale changes it is cleared and rebuilt from the live frame
                    // tree.
                    if ((hasBoneDeletedOrAdded) || frameNameChanged || characterScalePersisted)
                    {
                        DataTable table = ds2.Tables["FrameTable"];
                        table.Clear();
                        int frameIndex = 0;
                        ArrayList timeControlAreaList;
                        
                        // Follow rates go back to 1 on all axes only when bones or frame names
                        // changed; a scale-only change keeps them.
                        if ((hasBoneDeletedOrAdded) || frameNameChanged)
                        {
                            foreach (FrameDerived frame in character.allFrames)
                            {
                                frame.designPurposeProperties.followParentRotateRate.X = 1.0f;
                                frame.designPurposeProperties.followParentRotateRate.Y = 1.0f;
                                frame.designPurposeProperties.followParentRotateRate.Z = 1.0f;

                                frame.designPurposeProperties.followParentMoveRate.X = 1.0f;
                                frame.designPurposeProperties.followParentMoveRate.Y = 1.0f;
                                frame.designPurposeProperties.followParentMoveRate.Z = 1.0f;
                            }
                        }

                        timeControlAreaList = new ArrayList();
                        // Walks the frame tree from the root, filling rows in order from index 0
                        // with -1 as the root's parent index.
                        AnimationStorer.FillFrameTable((FrameDerived)character.frameRoot, ref frameIndex, -1, table, timeControlAreaList);
                    }

                    AnimationStorer.WriteCharacterIndividualDataSet(ds2);

                    AnimationStorer.ResetCharacterFrameStartPosition(character);
                    AnimationStorer.UpdateCharacterFrameFreshScale(character);

                    character.studioName = studioName;
                    character.projectName = projectName;
                    character.groupName = groupName;

                    // This is the text typed by the user, which can differ from the generic name
                    // set above from the copy's mesh name.
                    this.NewCharacterName = txtName.Text.Trim();
                }
                catch
                {
                    throw new Exception("Action failed.");
                }

                // Called outside the try, so an exception from an override of this hook is not
                // turned into "Action failed."
                OnNewCharacterSaved();
                
                return true;
            }
        }

        private bool SaveAsNewCurveCharacter(String studioName, String projectName, String groupName, String name)
        {
            try
            {
                int characterID, meshID;
                // The curve character is added straight to the store under the new name, with its
                // current name passed as well; the new IDs come back as outputs.
                AnimationStorer.AddCharacterToDataSet(null, (CurveCharacter)character, studioName, projectName, groupName, name, character.characterName, out characterID, out meshID);

                character.characterID = characterID;
                character.studioName = studioName;
                character.projectName = projectName;
                character.groupName = groupName;
                character.genericName = name;
                character.meshID = meshID;
                
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text is shown first, then replaced by the generic message
                // that btnSave_Click shows again.
                MessageBox.Show(ex.ToString());
                throw new Exception("Action failed.");
            }
        }
        
        /// <summary>
        /// Returns false, without a message, when no object node is selected or the selected object
        /// has no matching row; the form then stays open.
        /// </summary>
        private bool SaveAsNewSkin(byte[] xFileBytes)
        {
            String Name = txtName.Text.Trim();
            if (Name == String.Empty)
            {
                txtName.Focus();
                throw new Exception("The name field can not be empty.");
            }

            TreeNode characterNode = null;
            BaseExplorerOperation.TVCNodeAttribute tvcNode = null;
            if (treeView1.SelectedNode != null)
            {
                tvcNode = (BaseExplorerOperation.TVCNodeAttribute)treeView1.SelectedNode;
                // Any node below an object, including a skin node, resolves to its object node, so
                // choosing a skin targets its parent object.
                characterNode = tvcNode.characterNode; 
            }

            if (characterNode != null)
            {
                foreach (TreeNode n in characterNode.Nodes)
                {
                    // Skin names must be unique under the object ignoring case, checked against
                    // the visible child nodes, so only nodes already loaded in the tree are
                    // compared.
                    if (String.Compare(Name, n.Text, true) == 0)
                    {
                        txtName.SelectAll();
                        txtName.Focus();
                        throw new Exception("The selected name has already been used by another skin. \rPlease select another name.");
                    }
                }

                int characterIDSource = -1;
                // The object's own name, not the skin name, becomes the character's generic name
                // after the save.
                String newSkinName = characterNode.Text;
             
                foreach (DataRow dr in dsCharacterList.Tables["CharacterTable"].Rows)
                {
                    // Unlike the duplicate checks, this lookup compares the four path columns with
                    // case-sensitive equality.
                    if (((string)dr["StudioName"] == tvcNode.rootNode.Text) && ((string)dr["ProjectName"] == tvcNode.typeNode.Text) &&
                        ((string)dr["GroupName"] == tvcNode.groupNode.Text) && ((string)dr["Name"] == tvcNode.characterNode.Text))
                    {
                        characterIDSource = (int)dr["ID"];
                        break;
                    }
                }

                if (characterIDSource != -1)
                {
                    String errorStr;
                    // A failed check with detail text shows that text after the general message;
                    // without it only the general message is shown.
                    if (!IsCompatible(characterIDSource, out errorStr))
                    {
                        if ((errorStr != null) && (errorStr != String.Empty))
                            throw new Exception("The selected object is not compatable for the new skin:\n\r" + errorStr);
                        else
                            throw new Exception("The selected object is not compatable for the new skin.");
                    }
                    
                    int newMeshIDToSave;
                    // Adds a new mesh record under the source object and returns its ID; a false
                    // result is reported as a plain failure.
                    if (AnimationStorer.CreateASkinCopy((Character)character, ((Character)character).characterID, ((Character)character).meshID, characterIDSource, Name, out newMeshIDToSave))
                    {
                        try
                        {
                            CharacterMediaFile mediaFile = AnimationStorer.CharacterSourceClerk.GetMediaFile(characterIDSource, newMeshIDToSave);
                            CharacterSourceFile sourceFile = AnimationStorer.CharacterSourceClerk.GetSourceFile(characterIDSource, newMeshIDToSave);
                            sourceFile.xFileBytes = xFileBytes;                        
                           
                            if (character is TerrainCharacter)
                            {
                                AnimationStorer.CharacterSourceClerk.GetHeightsArrayForSourceFile(character, sourceFile);
                            }

                            if (character.typeNameInDataBase == "AdvancedTweeningObject")
                            {
                                sourceFile.morphIndices = morphIndices;
                                sourceFile.morphWeights = morphWeights;
                            }

                            AnimationStorer.CharacterSourceClerk.Write(characterIDSource, newMeshIDToSave, sourceFile, mediaFile);
                            
                            // The live character now belongs to the target object, with the new
                            // skin as its mesh.
                            character.characterID = characterIDSource;
                            character.studioName = tvcNode.rootNode.Text;
                            character.projectName = tvcNode.typeNode.Text;
                            character.groupName = tvcNode.groupNode.Text;
                            character.genericName = newSkinName;
                            character.meshID = newMeshIDToSave;

                            // These public fields carry the target IDs to the caller after a
                            // new-skin save.
                            newCharacterID = characterIDSource;
                            newMeshID = newMeshIDToSave;

                            return true;
                        }
                        catch
                        {
                            throw new Exception("action failed.");
                        }
                    }
                    else
                    {
                        throw new Exception("Action failed.");
                    }
                }
            }
            return false;
        }
        
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Compatibility depends on the stored object type: standard objects compare frame
        /// structure, tweening types use IsSkinCompatible, and every other type passes.
        /// </summary>
        private bool IsCompatible(int sourceCharacterID, out String errorStr)
        {
            errorStr = null;

            try
            {
                if (character.typeNameInDataBase == "StandardObject")
                {
                    bool isDiscreptantFrameHandle;
                    // The check returns error text, and null text means the structures match; the
                    // individual data set is loaded fresh for the source ID.
                    errorStr = AnimationStorer.CheckIFNewSkinFrameStructureCompatible(character, AnimationStorer.GetCharacterIndividualDataSet(sourceCharacterID), false, out isDiscreptantFrameHandle);
                    if (errorStr == null)
                        return true;
                    else
                        return false;
                }
                else if ((character.typeNameInDataBase == "TweeningObject") || (character.typeNameInDataBase == "AdvancedTweeningObject"))
                {
                    if (IsSkinCompatible(sourceCharacterID))
                        return true;
                }
                else
                    return true;
            }
            catch
            {
                // Any exception during a check counts as incompatible, and errorStr then stays
                // null.
                return false;
            }

            return false;
        }
        
        /// <summary>
        /// With no override this returns false, so tweening objects can only receive new skins in a
        /// derived class that overrides it.
        /// </summary>
        protected virtual bool IsSkinCompatible(int sourceCharacterID)
        {
            return false;
        }

        private void SelectCurrentMeshNode()
        {
            // Clearing first means the selection stays null when the current mesh is not found.
            treeView1.SelectedNode = null; 

            TreeNode charNode = null;
            // The tree has four levels above skins: studio, project, group, then object; the
            // object node must match all four names of the character.
            foreach (TreeNode rootNode in treeView1.Nodes)
            {
                foreach (TreeNode typeNode in rootNode.Nodes)
                {
                    foreach (TreeNode groupNode in typeNode.Nodes)
                    {
                        foreach (TreeNode n in groupNode.Nodes)
                        {
                            if ((rootNode.Text == character.studioName)
                                && (typeNode.Text == character.projectName)
                                && (groupNode.Text == character.groupName)
                                && (n.Text == character.genericName))
                            {
                                charNode = n;
                                break;
                            }
                        }
                        // These checks end the outer loops once the match is found, since break
                        // leaves only the innermost loop.
                        if (charNode != null)
                            break;
                    }
                    if (charNode != null)
                        break;
                }
            }

            // dsCharacterIndividual must already hold the object's mesh rows, which the tree
            // population fills by reference.
            if ((charNode != null) && (dsCharacterIndividual != null) && (character != null))
            {
                String meshDescription = String.Empty;
                foreach (DataRow dr in dsCharacterIndividual.Tables["CharacterMeshTable"].Rows)
                {
                    if ((int)dr["ID"] == character.meshID)
                    {
                        meshDescription = (String)dr["Description"];
                        break;
                    }
                }

                // Skin nodes are labelled with the mesh description, so the description found for
                // the mesh ID picks the node; with no row the empty description matches no node.
                foreach (TreeNode n in charNode.Nodes)
                {
                    if (n.Text == meshDescription)
                    {
                        n.EnsureVisible();
                        treeView1.SelectedNode = n;
                        return;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Also called with null arguments from the option handler, so it reads the tree's
        /// selection instead of the event data.
        /// </summary>
        private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                BaseExplorerOperation.TVCNodeAttribute tvcNode = (BaseExplorerOperation.TVCNodeAttribute)treeView1.SelectedNode;

                TreeNode characterNode = null;
                TreeNode meshNode = null;

                if (tvcNode.isCharacterNode)
                {
                    characterNode = tvcNode;

                    TreeNode nodeNeedToSelect = null;
                    // Selecting an object loads its skin nodes into the tree and refreshes
                    // dsCharacterIndividual; the old preview is disposed since no single skin is
                    // chosen.
                    BaseExplorerOperation.PopulatMeshListNodes(treeView1, tvcNode, dsCharacterList, ref nodeNeedToSelect, ref dsCharacterIndividual);
                    if (this.pbxExisting.Image != null)
                        this.pbxExisting.Image.Dispose();
                    this.pbxExisting.Image = null;
                }
                else if (tvcNode.isMeshNode)
                {
                    characterNode = tvcNode.Parent;
                    meshNode = tvcNode;

                    int characterID, meshID;
                    characterID = meshID = -1;
                    float radius = 0;
                    // The selected skin's IDs look up its stored thumbnail; the old image is
                    // disposed before being replaced.
                    BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(dsCharacterList, ref dsCharacterIndividual, tvcNode, out characterID, out meshID, out radius);
                    Image bitmap = AnimationStorer.GetCharacterThumbneilImage(characterID, meshID);
                    if (this.pbxExisting.Image != null)
                        this.pbxExisting.Image.Dispose();
                    this.pbxExisting.Image = bitmap;
                }

                if (rdbSaveAsNewSkin.Checked)
                {
                    // In skin mode the name box follows the selected skin; in the other modes it
                    // follows the object, and a studio or project node leaves it unchanged.
                    if (meshNode != null)
                        txtName.Text = meshNode.Text;
                    
                    // Blade objects show a generated preview for the chosen object; a node above
                    // object level brings back the caller's original thumbnail.
                    if (character.typeNameInDataBase == "BladeObject")
                    {
                        if ((tvcNode.isCharacterNode) || (tvcNode.isMeshNode))
                        {
                            // The return skips the name-box update below, which only runs in the
                            // other modes anyway.
                            GenerateBladeCharacterThumbneilImage(tvcNode.characterNode);
                            return;
                        }
                        else
                        {
                            if (this.pbxNew.Image != this.bitmatpSaved)
                            {
                                if (pbxNew.Image != null)
                                    pbxNew.Image.Dispose();

                                this.pbxNew.Image = this.bitmatpSaved;
                                this.bitmap = this.bitmatpSaved;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    if (characterNode != null)
                        txtName.Text = characterNode.Text;
                }
            }
        }

        /// <summary>
        /// Builds a blade character from the edited character's data, applies the blade count and
        /// angles from the first mesh row of the selected object, and renders a thumbnail with the
        /// passed materials.
        /// </summary>
        private void GenerateBladeCharacterThumbneilImage(BaseExplorerOperation.TVCNodeAttribute tvcNode)
        {
            if (this.characterNodeSaved != tvcNode)
            {
                characterNodeSaved = tvcNode;

                Bitmap returnImage = null;

                int characterID = 0, meshID = 0;
                float radius = 0;
                DataSet tmpCharacterDataSetIndividual = null;
                BaseExplorerOperation.FindSelectedCharacterIDAndMeshID(dsCharacterList, ref tmpCharacterDataSetIndividual, tvcNode, out characterID, out meshID, out radius);

                if (characterID != -1)
                {
                    BladeCharacter bladeCharacter = null;
                    try
                    {
                        // Row 0 is read, so the settings come from the object's first mesh row
                        // whatever skin is selected.
                        DataRow dr = tmpCharacterDataSetIndividual.Tables["CharacterMeshTable"].Rows[0];

                        bladeCharacter = (BladeCharacter)AnimationStorer.CreateCharacter(null, character.characterID, character.meshID, this.graphicWindow, AnimationStorer.GetCharacterIndividualDataSet(character.characterID));
                        bladeCharacter.noBlades = (int)dr["NoBlades"];
                        bladeCharacter.bladeStrideAngle1st = (float)dr["BladeStrideAngle1st"];
                        bladeCharacter.bladeStrideAngle2nd = (float)dr["BladeStrideAngle2nd"];
                        
                        if (bladeCharacter.InitializeCharacter(this.graphicWindow.device, false))
                        {
                            if ((bladeCharacter.frameRoot as FrameDerived).MeshContainer.MeshData != null)
                            {
                                ((FrameDerived)bladeCharacter.frameRoot).MeshContainer.SetMaterials(materials);
                            }

                            returnImage = bladeCharacter.GenerateThumbneilImage(bladeCharacter.noBlades, bladeCharacter.bladeStrideAngle1st, bladeCharacter.bladeStrideAngle2nd);
                        }
                    }
                    catch { }
                    finally
                    {
                        // The temporary blade character is always disposed, whether or not
                        // rendering worked.
                        if (bladeCharacter != null)
                            bladeCharacter.Dispose(false);
                    }
                }

                // The old preview is disposed unless it is the caller's original bitmap, which
                // must survive to be restored later.
                if ((pbxNew.Image != null) && (pbxNew.Image != this.bitmatpSaved))
                    pbxNew.Image.Dispose();

                this.pbxNew.Image = returnImage;
                // The bitmap field follows the preview, so the caller reading it gets the blade
                // preview or null.
                this.bitmap = returnImage;
            }
        }

        /// <summary>
        /// Write-only: stores the flag the selection handlers read and greys the tree when
        /// disabled.
        /// </summary>
        private bool TreeViewEnabled
        {
            set
            {
                treeViewEnabled = value;
                if (treeViewEnabled)
                    treeView1.BackColor = System.Drawing.Color.WhiteSmoke;
                else
                    treeView1.BackColor = System.Drawing.Color.Silver;
            }
        }

        private void rdbOptions_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdboverride.Checked)
            {
                this.lblName.Text = "Object new name";
                this.lblInstruction.Text = "step 1.  click save button.";

                // The tree must accept selection while the current skin is selected, then it is
                // locked so override always targets that skin.
                TreeViewEnabled = true;                
                SelectCurrentMeshNode();                
                // Override keeps the existing name, so the name box is disabled.
                this.lblName.Enabled = false;
                this.txtName.Enabled = false;
                TreeViewEnabled = false; 
            }
            else if (rdbSaveAsDifferentObject.Checked)
            {
                this.lblName.Text = "Object new name";
                this.lblInstruction.Text = "step 1.  type new object name in text box.\r\nstep 2.  select a group location.\r\nstep 3.  click save button.";
                this.lblName.Enabled = true;
                this.txtName.Enabled = true;
                TreeViewEnabled = true;
            }
            else if (rdbSaveAsNewSkin.Checked)
            {
                this.lblName.Text = "New skin name";
                this.lblInstruction.Text = "step 1.  type new skin name in text box.\r\nstep 2.  select the object node in tree view control.\r\nstep 3.  click save button.";
                this.lblName.Enabled = true;
                this.txtName.Enabled = true;
                TreeViewEnabled = true;
            }


            if (character.typeNameInDataBase == "BladeObject")
            {
                // Leaving skin mode brings back the caller's thumbnail, disposing any generated
                // blade preview first.
                if (!rdbSaveAsNewSkin.Checked)
                {
                    if (this.pbxNew.Image != this.bitmatpSaved)
                    {
                        if (this.pbxNew.Image != null)
                            this.pbxNew.Image.Dispose();
                        
                        this.pbxNew.Image = this.bitmatpSaved;
                        this.bitmap = this.bitmatpSaved;
                    }
                }
                else
                {
                    // Clearing the cached node forces a fresh blade preview for the current
                    // selection on entering skin mode.
                    this.characterNodeSaved = null;
                    treeView1_AfterSelect(null, null);
                }
            }

            // Focus goes to the tree in every mode, even when it is locked.
            this.treeView1.Focus();
        }

        /// <summary>
        /// This and the collapse handler keep the override selection fixed while the tree is
        /// locked.
        /// </summary>
        private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if (!treeViewEnabled)
                e.Cancel = true;
        }

        private void treeView1_BeforeCollapse(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
        {
            if (!treeViewEnabled)
                e.Cancel = true;
        }

        private void AnimationSaveForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Escape cancels the dialog like a cancel button would.
            if (e.KeyCode == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void txtName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Key filtering for names is handled by the shared naming helper, which can reject
            // keys through the event arguments.
            AnimationStorer.HandleKeyInputForNaming(e);
        }

        /// <summary>
        /// Hook run after a successful non-curve save as new object, outside its error wrapping; it
        /// does nothing here.
        /// </summary>
        protected virtual void OnNewCharacterSaved()
        {
        }
	}
}
