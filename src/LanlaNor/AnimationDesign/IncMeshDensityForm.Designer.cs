using System;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    partial class IncMeshDensityForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IncMeshDensityForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.nudAngle = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAccept = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbxOpenEdges = new System.Windows.Forms.CheckBox();
            lblMaxEdgeLength = new System.Windows.Forms.Label();
            lblFaces = new System.Windows.Forms.Label();
            this.panelOut_Mesh = new System.Windows.Forms.Panel();
            this.panelIn_Mesh = new System.Windows.Forms.Panel();
            this.lblAddedVerts = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblIteration = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.nudIteration = new System.Windows.Forms.NumericUpDown();
            this.cbxBorderEdges = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.nudTargetNumTris = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.txtWholeMeshAlignOffset = new System.Windows.Forms.TextBox();
            this.ctrlScaleWidth = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudAngle)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelOut_Mesh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudIteration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTargetNumTris)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(214, 207);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 27);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "Go";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(184, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 27);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // nudAngle
            // 
            this.nudAngle.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudAngle.Location = new System.Drawing.Point(179, 13);
            this.nudAngle.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.nudAngle.Name = "nudAngle";
            this.nudAngle.Size = new System.Drawing.Size(147, 20);
            this.nudAngle.TabIndex = 1;
            this.nudAngle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudAngle_KeyDown);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Sharp Edge Angle";
            // 
            // btnAccept
            // 
            this.btnAccept.Enabled = false;
            this.btnAccept.Location = new System.Drawing.Point(78, 310);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new System.Drawing.Size(77, 27);
            this.btnAccept.TabIndex = 1;
            this.btnAccept.Text = "Accept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.cbxOpenEdges);
            this.panel1.Controls.Add(lblMaxEdgeLength);
            this.panel1.Controls.Add(lblFaces);
            this.panel1.Controls.Add(this.panelOut_Mesh);
            this.panel1.Controls.Add(this.lblAddedVerts);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.lblIteration);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.nudIteration);
            this.panel1.Controls.Add(this.cbxBorderEdges);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.nudTargetNumTris);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.txtWholeMeshAlignOffset);
            this.panel1.Controls.Add(this.ctrlScaleWidth);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.nudAngle);
            this.panel1.Location = new System.Drawing.Point(10, 14);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(334, 274);
            this.panel1.TabIndex = 0;
            // 
            // cbxOpenEdges
            // 
            this.cbxOpenEdges.Location = new System.Drawing.Point(7, 140);
            this.cbxOpenEdges.Name = "cbxOpenEdges";
            this.cbxOpenEdges.Size = new System.Drawing.Size(148, 17);
            this.cbxOpenEdges.TabIndex = 178;
            this.cbxOpenEdges.Text = "Do not divide open edges";
            this.cbxOpenEdges.UseVisualStyleBackColor = true;
            // 
            // lblMaxEdgeLength
            // 
            lblMaxEdgeLength.Location = new System.Drawing.Point(121, 249);
            lblMaxEdgeLength.Name = "lblMaxEdgeLength";
            lblMaxEdgeLength.Size = new System.Drawing.Size(205, 13);
            lblMaxEdgeLength.TabIndex = 177;
            lblMaxEdgeLength.Text = "Max edge length: ";
            lblMaxEdgeLength.Visible = false;
            // 
            // lblFaces
            // 
            lblFaces.Location = new System.Drawing.Point(4, 249);
            lblFaces.Name = "lblFaces";
            lblFaces.Size = new System.Drawing.Size(104, 13);
            lblFaces.TabIndex = 176;
            lblFaces.Text = "Tris:  ";
            lblFaces.Visible = false;
            // 
            // panelOut_Mesh
            // 
            this.panelOut_Mesh.BackColor = System.Drawing.Color.Gray;
            this.panelOut_Mesh.Controls.Add(this.panelIn_Mesh);
            this.panelOut_Mesh.Location = new System.Drawing.Point(67, 196);
            this.panelOut_Mesh.Name = "panelOut_Mesh";
            this.panelOut_Mesh.Size = new System.Drawing.Size(259, 9);
            this.panelOut_Mesh.TabIndex = 175;
            this.panelOut_Mesh.VisibleChanged += new System.EventHandler(this.panelOut_Mesh_VisibleChanged);
            // 
            // panelIn_Mesh
            // 
            this.panelIn_Mesh.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_Mesh.Location = new System.Drawing.Point(0, 0);
            this.panelIn_Mesh.Name = "panelIn_Mesh";
            this.panelIn_Mesh.Size = new System.Drawing.Size(98, 9);
            this.panelIn_Mesh.TabIndex = 174;
            // 
            // lblAddedVerts
            // 
            this.lblAddedVerts.Location = new System.Drawing.Point(104, 227);
            this.lblAddedVerts.Name = "lblAddedVerts";
            this.lblAddedVerts.Size = new System.Drawing.Size(93, 13);
            this.lblAddedVerts.TabIndex = 174;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(4, 227);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(81, 13);
            this.label7.TabIndex = 173;
            this.label7.Text = "Added vertices:";
            // 
            // lblIteration
            // 
            this.lblIteration.Location = new System.Drawing.Point(107, 207);
            this.lblIteration.Name = "lblIteration";
            this.lblIteration.Size = new System.Drawing.Size(90, 13);
            this.lblIteration.TabIndex = 172;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 207);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 171;
            this.label5.Text = "Iteration:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 105);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 170;
            this.label4.Text = "Iteration";
            // 
            // nudIteration
            // 
            this.nudIteration.Location = new System.Drawing.Point(179, 103);
            this.nudIteration.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudIteration.Name = "nudIteration";
            this.nudIteration.Size = new System.Drawing.Size(147, 20);
            this.nudIteration.TabIndex = 169;
            this.nudIteration.ValueChanged += new System.EventHandler(this.nudIteration_ValueChanged);
            // 
            // cbxBorderEdges
            // 
            this.cbxBorderEdges.Location = new System.Drawing.Point(7, 163);
            this.cbxBorderEdges.Name = "cbxBorderEdges";
            this.cbxBorderEdges.Size = new System.Drawing.Size(239, 17);
            this.cbxBorderEdges.TabIndex = 3;
            this.cbxBorderEdges.Text = "Do not divide polygon selection border edges";
            this.cbxBorderEdges.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 168;
            this.label1.Text = "Number Faces Cap";
            // 
            // nudTargetNumTris
            // 
            this.nudTargetNumTris.Increment = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudTargetNumTris.Location = new System.Drawing.Point(179, 43);
            this.nudTargetNumTris.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.nudTargetNumTris.Name = "nudTargetNumTris";
            this.nudTargetNumTris.Size = new System.Drawing.Size(147, 20);
            this.nudTargetNumTris.TabIndex = 167;
            this.nudTargetNumTris.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudAngle_KeyDown);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 75);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Target Edge Length";
            // 
            // txtWholeMeshAlignOffset
            // 
            this.txtWholeMeshAlignOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWholeMeshAlignOffset.Location = new System.Drawing.Point(179, 73);
            this.txtWholeMeshAlignOffset.Name = "txtWholeMeshAlignOffset";
            this.txtWholeMeshAlignOffset.Size = new System.Drawing.Size(147, 20);
            this.txtWholeMeshAlignOffset.TabIndex = 2;
            this.txtWholeMeshAlignOffset.Text = "0";
            this.txtWholeMeshAlignOffset.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nudAngle_KeyDown);
            // 
            // ctrlScaleWidth
            // 
            this.ctrlScaleWidth.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleWidth.Image")));
            this.ctrlScaleWidth.Location = new System.Drawing.Point(326, 70);
            this.ctrlScaleWidth.Name = "ctrlScaleWidth";
            this.ctrlScaleWidth.Size = new System.Drawing.Size(14, 23);
            this.ctrlScaleWidth.TabIndex = 166;
            this.ctrlScaleWidth.TabStop = false;
            this.ctrlScaleWidth.Visible = false;
            // 
            // IncMeshDensityForm
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(357, 352);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.btnCancel);
            this.ForeColor = System.Drawing.Color.Black;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IncMeshDensityForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Increase Mesh Density";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IncMeshDensityForm_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IncMeshDensityForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.nudAngle)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelOut_Mesh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudIteration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTargetNumTris)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public static bool OperationHanging
        {
            get
            {
                if (frm != null && frm.Visible) return true;
                return false;
            }

        }
        public static void Quit()
        {
            if (frm != null && !KeyCreating && !frm.canceled)
            {
                if (KeyCreated)
                    frm.btnCancel_Click(null, null);
                else
                {
                    if (frm.Visible) frm.Hide();
                }
            }
        }
        public void SetProgressBarVisibility(bool visible)
        {
            panelOut_Mesh.Visible = visible;
        }
        public void SetProgressBar(float percentage)
        {
            GraphicForm.OnSideProcessStage(panelIn_Mesh, panelOut_Mesh);
            panelIn_Mesh.Width = (int)Math.Min( panelOut_Mesh.Width, percentage * panelOut_Mesh.Width + 0.5f);
        }
        void OnProgressBegin()
        {
            btnAccept.Enabled = false;
            SetProgressBarVisibility(false);
            SetProgressBar(0f);
            SetProgressColor(false);
        }
        void OnProgressFinished()
        {
            ((AnimationDesignGraphicWindow)graphicWindow).OnLoopTimerClick();
            ((AnimationDesignGraphicWindow)graphicWindow).OnRenderTimerClick();
            graphicWindow.UpdateAllViews();
            if (cursor != null)
                this.Cursor = cursor;

            btnOK.Enabled = true;
            btnAccept.Enabled = KeyCreated;
            if (btnAccept.Enabled)
                btnAccept.Focus();
            graphicWindow.mainForm.Enabled = true;
            graphicWindow.mainForm.BringToFront();
            if (canceled)
                btnCancel_Click(null, null);
            if (onActionFinished != null)
                onActionFinished();
            SetProgressBarVisibility(false);
        }
        public void SetProgressColor(bool isFinal)
        {
            panelIn_Mesh.BackColor = isFinal ? Color.DarkOrange : Color.Cyan;
        }
        #region Event Handlers

        private void btnOK_Click(object sender, EventArgs e)
        {

            btnOK.Focus();
            if (target != null)
            {
                OnProgressBegin();
                SetProgressBarVisibility(true);
                btnOK.Enabled = false;
                btnAccept.Enabled = false;
                if (!AbstractGraphicWindow.IsSideProcessThreadOn)
                {

                    if (KeyCreated)
                    {
                        ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    }
                    KeyCreated = false;

                    Angle = (float)nudAngle.Value;
                    Iteration = (int)nudIteration.Value;
                    TargetLength = nTxtPairProjOffset.Value;
                    TargetNumFaces = (int)nudTargetNumTris.Value;
                    this.graphicWindow.mainForm.Enabled = false;
                    AbstractGraphicWindow.StartSideProcessThread(this, (AbstractGraphicWindow)graphicWindow, target);
                    OnProgressFinished();
                    return;
                }
            }

        }



        void btnCancel_Click(object sender, EventArgs e)
        {
            if (AbstractGraphicWindow.IsSideProcessThreadOn)
            {
                if (!canceled)
                {
                    canceled = true; // prevent the cancel button dialoging again
                    AbstractGraphicWindow.CancelSideProcessThread((AbstractGraphicWindow)graphicWindow);
                    return;
                }
            }
            else
            {
                if (KeyCreated)
                {
                    KeyCreated = false;
                    ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                }
                btnOK.Focus();
                this.Hide();
            }


        }

        void btnAccept_Click(object sender, EventArgs e)
        {
            if (!AbstractGraphicWindow.IsSideProcessThreadOn)
            {
                if (txtWholeMeshAlignOffset.Focused || nudAngle.Focused || nudTargetNumTris.Focused)
                {
                    btnOK_Click(null, null);
                    return;
                }
                if (KeyCreated && btnAccept.Enabled)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                    KeyCreated = false;
                    btnOK.Focus();
                    this.Hide();
                }
            }

        }
        private void nudAngle_KeyDown(object sender, KeyEventArgs e)
        {
            if (!btnAccept.Enabled)
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    btnOK_Click(null, null);
                }
            }
            
        }

        void IncMeshDensityForm_KeyDown(object sender, KeyEventArgs e)
        {
            {
                if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
                {
                    if (txtWholeMeshAlignOffset.Focused || nudAngle.Focused || nudTargetNumTris.Focused || nudIteration.Focused)
                    {
                        btnOK_Click(null, null);
                        return;
                    }
                    if (btnAccept.Enabled)
                    {
                        btnAccept_Click(null, null);
                    }
                }
                
            }
          
        }
        #endregion


        private void nudIteration_ValueChanged(object sender, EventArgs e)
        {
            txtWholeMeshAlignOffset.Enabled = nudIteration.Value == 0;
        }

        private void panelOut_Mesh_VisibleChanged(object sender, EventArgs e)
        {
            lblFaces.Visible = lblMaxEdgeLength.Visible = !panelOut_Mesh.Visible;
        }

        private void IncMeshDensityForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Visible && ContainsFocus)
            {
                e.Cancel = true;
                btnCancel.PerformClick();
                return;
            }
            btnCancel_Click(null, null);
            while (AbstractGraphicWindow.IsSideProcessThreadOn)
                System.Threading.Thread.Sleep(100);
        }
 
        private Button btnOK;
        private Button btnCancel;
        private NumericUpDown nudAngle;
        private Label label2;
        private Button btnAccept;
        private Panel panel1;
        private Label label3;
        public TextBox txtWholeMeshAlignOffset;
        private PictureBox ctrlScaleWidth;
        private Label label1;
        private NumericUpDown nudTargetNumTris;
        private CheckBox cbxBorderEdges;
        private Label label4;
        private NumericUpDown nudIteration;
        public Label lblIteration;
        private Label label5;
        public Label lblAddedVerts;
        private Label label7;
        
        public Panel panelOut_Mesh;
        public Panel panelIn_Mesh;
        public Label lblMaxEdgeLength;
        public Label lblFaces;
        private CheckBox cbxOpenEdges;

    }
}
