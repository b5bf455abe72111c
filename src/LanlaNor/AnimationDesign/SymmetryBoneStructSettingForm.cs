/*
 * Lets the user mark which bones of a character's skeleton form the symmetry center line and which
 * side branches mirror each other, then writes that choice back to the character's frames. On
 * load, the frame hierarchy is copied into tvOriginal and the saved symmetry data is replayed onto
 * it. Center bones are shown in red, and branches are copied into tvA (blue) or tvB (green). Node
 * colour is the state the validity checks read, so colours and centerBoneNodes must change
 * together. Apply pairs the top-level nodes of tvA and tvB by index, so their counts must match
 * and their order matters.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign;

public class SymmetryBoneStructSettingForm : FrontOperationForm {
    Character character;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label3;
    protected System.Windows.Forms.TreeView tvOriginal;
    protected System.Windows.Forms.TreeView tvA;
    protected System.Windows.Forms.TreeView tvB;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button btnApply;
    private System.Windows.Forms.Button btnRemoveSideB;
    private System.Windows.Forms.Button btnRemoveSideA;
    private System.Windows.Forms.Button btnSiftSideB;
    private System.Windows.Forms.Button btnSiftSideA;
    private System.Windows.Forms.Button btnReset;
    private System.Windows.Forms.Button btnCenterBone;
    private System.Windows.Forms.Button btnSideADown;
    private System.Windows.Forms.Button btnSideAUp;
    private System.Windows.Forms.Button btnSideBDown;
    private System.Windows.Forms.Button btnSideBUp;
    private System.Windows.Forms.RadioButton rdbZAxis;
    private System.Windows.Forms.RadioButton rdbXAxis;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.Button btnAuto;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Holds one FrameNode per frame in depth-first order and is filled once on load. Every lookup
    /// between frames, tree nodes and names is a linear scan of this list that returns the first
    /// match.
    /// </summary>
    ArrayList frameNodes = new();
    /// <summary>
    /// Holds the nodes of tvOriginal marked as center bones. A node in this list keeps its red
    /// colour whenever branch colours are reset.
    /// </summary>
    ArrayList centerBoneNodes = new();

    public SymmetryBoneStructSettingForm(Character character, AnimationDesignGraphicWindow graphicWindow, FrontOperationForm parentForm)
        : base(graphicWindow, parentForm) {
        InitializeComponent();
        AbstractGraphicWindow.AddToolTipControl(toolTip1);
        this.character = character;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymmetryBoneStructSettingForm));
            this.tvOriginal = new System.Windows.Forms.TreeView();
            this.tvA = new System.Windows.Forms.TreeView();
            this.tvB = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.rdbXAxis = new System.Windows.Forms.RadioButton();
            this.rdbZAxis = new System.Windows.Forms.RadioButton();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnRemoveSideB = new System.Windows.Forms.Button();
            this.btnRemoveSideA = new System.Windows.Forms.Button();
            this.btnSiftSideB = new System.Windows.Forms.Button();
            this.btnSiftSideA = new System.Windows.Forms.Button();
            this.btnCenterBone = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnSideADown = new System.Windows.Forms.Button();
            this.btnSideAUp = new System.Windows.Forms.Button();
            this.btnSideBDown = new System.Windows.Forms.Button();
            this.btnSideBUp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnAuto = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvOriginal
            // 
            this.tvOriginal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvOriginal.ForeColor = System.Drawing.Color.Black;
            this.tvOriginal.HideSelection = false;
            this.tvOriginal.Location = new System.Drawing.Point(413, 107);
            this.tvOriginal.Name = "tvOriginal";
            this.tvOriginal.Size = new System.Drawing.Size(384, 508);
            this.tvOriginal.TabIndex = 1;
            // 
            // tvA
            // 
            this.tvA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvA.ForeColor = System.Drawing.Color.Black;
            this.tvA.HideSelection = false;
            this.tvA.Location = new System.Drawing.Point(10, 107);
            this.tvA.Name = "tvA";
            this.tvA.Size = new System.Drawing.Size(364, 508);
            this.tvA.TabIndex = 2;
            // 
            // tvB
            // 
            this.tvB.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.tvB.ForeColor = System.Drawing.Color.Black;
            this.tvB.HideSelection = false;
            this.tvB.Location = new System.Drawing.Point(835, 107);
            this.tvB.Name = "tvB";
            this.tvB.Size = new System.Drawing.Size(384, 508);
            this.tvB.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(422, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(154, 19);
            this.label1.TabIndex = 4;
            this.label1.Text = "Object bone structre";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(845, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 19);
            this.label2.TabIndex = 5;
            this.label2.Text = "Right side branches";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(19, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 19);
            this.label3.TabIndex = 6;
            this.label3.Text = "Left side branches";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.rdbXAxis);
            this.groupBox1.Controls.Add(this.rdbZAxis);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(19, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(615, 46);
            this.groupBox1.TabIndex = 7;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Object is currently facing";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.ForeColor = System.Drawing.Color.DarkRed;
            this.label4.Location = new System.Drawing.Point(10, 21);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(272, 19);
            this.label4.TabIndex = 6;
            this.label4.Text = "(Must provide the correct information here)";
            // 
            // rdbXAxis
            // 
            this.rdbXAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbXAxis.Location = new System.Drawing.Point(299, 20);
            this.rdbXAxis.Name = "rdbXAxis";
            this.rdbXAxis.Size = new System.Drawing.Size(149, 18);
            this.rdbXAxis.TabIndex = 5;
            this.rdbXAxis.Text = "along world X axis";
            // 
            // rdbZAxis
            // 
            this.rdbZAxis.Checked = true;
            this.rdbZAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdbZAxis.Location = new System.Drawing.Point(456, 20);
            this.rdbZAxis.Name = "rdbZAxis";
            this.rdbZAxis.Size = new System.Drawing.Size(144, 18);
            this.rdbZAxis.TabIndex = 4;
            this.rdbZAxis.TabStop = true;
            this.rdbZAxis.Text = "along world Z axis";
            // 
            // btnApply
            // 
            this.btnApply.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnApply.Location = new System.Drawing.Point(1085, 18);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(90, 27);
            this.btnApply.TabIndex = 8;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnRemoveSideB
            // 
            this.btnRemoveSideB.Location = new System.Drawing.Point(989, 75);
            this.btnRemoveSideB.Name = "btnRemoveSideB";
            this.btnRemoveSideB.Size = new System.Drawing.Size(90, 27);
            this.btnRemoveSideB.TabIndex = 9;
            this.btnRemoveSideB.Text = "Remove";
            this.btnRemoveSideB.Click += new System.EventHandler(this.btnRemoveSideB_Click);
            // 
            // btnRemoveSideA
            // 
            this.btnRemoveSideA.Location = new System.Drawing.Point(154, 75);
            this.btnRemoveSideA.Name = "btnRemoveSideA";
            this.btnRemoveSideA.Size = new System.Drawing.Size(90, 27);
            this.btnRemoveSideA.TabIndex = 10;
            this.btnRemoveSideA.Text = "Remove";
            this.btnRemoveSideA.Click += new System.EventHandler(this.btnRemoveSideA_Click);
            // 
            // btnSiftSideB
            // 
            this.btnSiftSideB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSiftSideB.Image = ((System.Drawing.Image)(resources.GetObject("btnSiftSideB.Image")));
            this.btnSiftSideB.Location = new System.Drawing.Point(802, 209);
            this.btnSiftSideB.Name = "btnSiftSideB";
            this.btnSiftSideB.Size = new System.Drawing.Size(30, 26);
            this.btnSiftSideB.TabIndex = 16;
            this.toolTip1.SetToolTip(this.btnSiftSideB, "Set as right branch bone");
            this.btnSiftSideB.Click += new System.EventHandler(this.btnSiftSideB_Click);
            // 
            // btnSiftSideA
            // 
            this.btnSiftSideA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSiftSideA.Image = ((System.Drawing.Image)(resources.GetObject("btnSiftSideA.Image")));
            this.btnSiftSideA.Location = new System.Drawing.Point(380, 209);
            this.btnSiftSideA.Name = "btnSiftSideA";
            this.btnSiftSideA.Size = new System.Drawing.Size(30, 26);
            this.btnSiftSideA.TabIndex = 17;
            this.toolTip1.SetToolTip(this.btnSiftSideA, "Set as left branch bone");
            this.btnSiftSideA.Click += new System.EventHandler(this.btnSiftSideA_Click);
            // 
            // btnCenterBone
            // 
            this.btnCenterBone.Location = new System.Drawing.Point(566, 75);
            this.btnCenterBone.Name = "btnCenterBone";
            this.btnCenterBone.Size = new System.Drawing.Size(144, 27);
            this.btnCenterBone.TabIndex = 18;
            this.btnCenterBone.Text = "Set As Center Bone";
            this.toolTip1.SetToolTip(this.btnCenterBone, "Set the selected bone and all its parent bones as center bones");
            this.btnCenterBone.Click += new System.EventHandler(this.btnCenterBone_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(720, 75);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(77, 27);
            this.btnReset.TabIndex = 19;
            this.btnReset.Text = "Reset";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnSideADown
            // 
            this.btnSideADown.Image = ((System.Drawing.Image)(resources.GetObject("btnSideADown.Image")));
            this.btnSideADown.Location = new System.Drawing.Point(377, 292);
            this.btnSideADown.Name = "btnSideADown";
            this.btnSideADown.Size = new System.Drawing.Size(29, 18);
            this.btnSideADown.TabIndex = 29;
            this.toolTip1.SetToolTip(this.btnSideADown, "Correcting order");
            this.btnSideADown.Click += new System.EventHandler(this.btnSideADown_Click);
            // 
            // btnSideAUp
            // 
            this.btnSideAUp.Image = ((System.Drawing.Image)(resources.GetObject("btnSideAUp.Image")));
            this.btnSideAUp.Location = new System.Drawing.Point(377, 273);
            this.btnSideAUp.Name = "btnSideAUp";
            this.btnSideAUp.Size = new System.Drawing.Size(29, 19);
            this.btnSideAUp.TabIndex = 28;
            this.toolTip1.SetToolTip(this.btnSideAUp, "Correcting order");
            this.btnSideAUp.Click += new System.EventHandler(this.btnSideAUp_Click);
            // 
            // btnSideBDown
            // 
            this.btnSideBDown.Image = ((System.Drawing.Image)(resources.GetObject("btnSideBDown.Image")));
            this.btnSideBDown.Location = new System.Drawing.Point(806, 292);
            this.btnSideBDown.Name = "btnSideBDown";
            this.btnSideBDown.Size = new System.Drawing.Size(29, 18);
            this.btnSideBDown.TabIndex = 31;
            this.toolTip1.SetToolTip(this.btnSideBDown, "Correcting order");
            this.btnSideBDown.Click += new System.EventHandler(this.btnSideBDown_Click);
            // 
            // btnSideBUp
            // 
            this.btnSideBUp.Image = ((System.Drawing.Image)(resources.GetObject("btnSideBUp.Image")));
            this.btnSideBUp.Location = new System.Drawing.Point(806, 273);
            this.btnSideBUp.Name = "btnSideBUp";
            this.btnSideBUp.Size = new System.Drawing.Size(29, 19);
            this.btnSideBUp.TabIndex = 30;
            this.toolTip1.SetToolTip(this.btnSideBUp, "Correcting order");
            this.btnSideBUp.Click += new System.EventHandler(this.btnSideBUp_Click);
            // 
            // btnAuto
            // 
            this.btnAuto.Location = new System.Drawing.Point(720, 45);
            this.btnAuto.Name = "btnAuto";
            this.btnAuto.Size = new System.Drawing.Size(77, 27);
            this.btnAuto.TabIndex = 32;
            this.btnAuto.Text = "Auto Gen";
            this.btnAuto.Click += new System.EventHandler(this.btnAuto_Click);
            // 
            // SymmetryBoneStructSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.ClientSize = new System.Drawing.Size(1227, 628);
            this.Controls.Add(this.btnAuto);
            this.Controls.Add(this.btnSideBDown);
            this.Controls.Add(this.btnSideBUp);
            this.Controls.Add(this.btnSideADown);
            this.Controls.Add(this.btnSideAUp);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnCenterBone);
            this.Controls.Add(this.btnSiftSideA);
            this.Controls.Add(this.btnSiftSideB);
            this.Controls.Add(this.btnRemoveSideA);
            this.Controls.Add(this.btnRemoveSideB);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tvB);
            this.Controls.Add(this.tvA);
            this.Controls.Add(this.tvOriginal);
            this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(27)))), ((int)(((byte)(27)))));
            this.Name = "SymmetryBoneStructSettingForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Symmetry Bone Structure Setting Form";
            this.Load += new System.EventHandler(this.SymmetryBoneStructSettingForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

    /// <summary>
    /// Builds the tree and selects the first root, then replays the saved symmetry data. Display
    /// needs the tree and frameNodes to exist first.
    /// </summary>
    private void SymmetryBoneStructSettingForm_Load(object sender, EventArgs e){
        GenerateTreeNode(character.frameRoot);
        tvOriginal.ExpandAll();
        tvOriginal.SelectedNode = tvOriginal.Nodes[0];
        Display();
    }

    /// <summary>
    /// Walks the frame hierarchy depth-first, child before sibling, so a frame's parent is already
    /// in frameNodes when the frame is reached. A frame whose parent node is not found is still
    /// listed in frameNodes but gets no place in the tree.
    /// </summary>
    private void GenerateTreeNode(FrameDerived frame) {
        var node = new FrameNode(frame);
        frameNodes.Add(node);
        if(frame.parentFrame != null) {            
            TreeNode parentNode = GetNodeByFrame(frame.parentFrame);
            if(parentNode != null) {
                parentNode.Nodes.Add(node.node);
            }
        } else {
            tvOriginal.Nodes.Add(node.node);
        }
        if(frame.FirstChild != null) {
            GenerateTreeNode((FrameDerived)frame.FirstChild);
        }
        if(frame.Sibling!=null) {
            GenerateTreeNode((FrameDerived)frame.Sibling);
        }
    }

    /// <summary>
    /// Pairs a frame with its tree node in tvOriginal. A frame with a null name is labelled
    /// Root_Bone, but name lookups still compare the frame's own Name.
    /// </summary>
    public class FrameNode {
        public FrameDerived frame;
        public TreeNode node;
        public FrameNode(FrameDerived frame) {
            this.frame = frame;
            var nodeName = frame.Name;
            if (frame.Name == null) {
                nodeName = "Root_Bone";
            }
            node = new TreeNode(nodeName);
        }
    }

    private FrameDerived GetFrameByNode(TreeNode node) {
        foreach(FrameNode frameNode in frameNodes){
            if(node == frameNode.node) {
                return frameNode.frame;
            }
        }
        return null;
    }
    private TreeNode GetNodeByFrame(FrameDerived frame) {
        foreach (FrameNode frameNode in frameNodes) {
            if (frame == frameNode.frame) {
                return frameNode.node;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on the frame's Name, not on the node text, so with duplicate names the first frame
    /// in depth-first order wins.
    /// </summary>
    private TreeNode GetNodeByName(string name) {
        foreach (FrameNode frameNode in frameNodes) {
            if(name == frameNode.frame.Name) {
                return frameNode.node;
            }
        }
        return null;
    }

    /// <summary>
    /// A node qualifies only if it is not already in a branch (blue or green) and not a center
    /// (red). Its parent must be a center bone with at least two children, so that a mirror branch
    /// can exist.
    /// </summary>
    private bool IsNodeAPossibleSymmetryBranch(TreeNode node) {
        if(node != null && node.ForeColor != Color.Blue && node.ForeColor != Color.Green && node.Parent != null && node.Parent.ForeColor == Color.Red
            && node.Parent.Nodes.Count>1 && (node.ForeColor != Color.Red))
        {
            return true;
        }
        return false;
    }

    private void btnCenterBone_Click(object sender, EventArgs e) {
        TreeNode node = tvOriginal.SelectedNode;
        SetCenterBone(node);
    }

    /// <summary>
    /// Marks the node and every ancestor up to the root as center bones, and does nothing if the
    /// node is already a center. Afterwards every branch in tvA and tvB whose name resolves is
    /// removed and uncoloured, because the new center may lie inside an existing branch.
    /// </summary>
    private void SetCenterBone(TreeNode node) {
        if (node != null && (!centerBoneNodes.Contains(node))) {
            while (node != null) {
                if (!centerBoneNodes.Contains(node)) {
                    centerBoneNodes.Add(node);
                }
                node.ForeColor = Color.Red;
                node = node.Parent;
            }
            UpdateBranchNodes(tvA);
            UpdateBranchNodes(tvB);
            tvOriginal.SelectedNode = null;
        }
    }

    private void btnSiftSideA_Click(object sender, EventArgs e) {
        TreeNode node = tvOriginal.SelectedNode;
        // Passing true shows a message when the selection cannot be used; Display passes false to
        // skip such nodes silently.
        CreateSideBranch(tvA, node,true);
    }

    private void btnRemoveSideA_Click(object sender, EventArgs e) {
        RemoveSideBranch(tvA);
    }

    private void btnSiftSideB_Click(object sender, EventArgs e) {
        TreeNode node = tvOriginal.SelectedNode;
        CreateSideBranch(tvB, node, true);
    }
    private void btnRemoveSideB_Click(object sender, EventArgs e) {
        RemoveSideBranch(tvB);
    }

    /// <summary>
    /// Clears only what the form shows; the character's frames stay unchanged until Apply.
    /// </summary>
    private void Reset() {
        foreach(FrameNode frameNode in frameNodes){
            frameNode.node.ForeColor = tvOriginal.ForeColor;
        }
        tvA.Nodes.Clear();
        tvB.Nodes.Clear();
        centerBoneNodes.Clear();
    }

    /// <summary>
    /// Centers are replayed before branches because each SetCenterBone call clears both branch
    /// trees, and branches need red parents to pass the check.
    /// </summary>
    private void Display() {
        String[] centerNames;
        String[] aNames, bNames;
        Character.GetFrameSymmetryInfo(character, out centerNames, out aNames, out bNames);
        foreach(String name in centerNames) {
            SetCenterBone(GetNodeByName(name));
        }
        foreach(String name in aNames) {
            CreateSideBranch(tvA, GetNodeByName(name), false);
        }
        foreach(String name in bNames) {
            CreateSideBranch(tvB, GetNodeByName(name), false);
        }
    }

    private void btnReset_Click(object sender, EventArgs e) {
        Reset();
    }

    /// <summary>
    /// Each frame gets fresh mirroring properties only for the duration of SetupFrameSymmetryInfo
    /// and loses them afterwards. Display then rebuilds the form from the symmetry info the
    /// character now reports.
    /// </summary>
    private void btnAuto_Click(object sender, EventArgs e) {
        Reset();
        foreach(FrameDerived frame in character.allFrames) {
            frame.designPurposeProperties.symmetricMirroringProperties = new FrameDerived.DesignPurposeProperties.SymmetricMirroringProperties();
        }
        Character.SetupFrameSymmetryInfo(character);
        foreach (FrameDerived frame in character.allFrames) {
            frame.designPurposeProperties.symmetricMirroringProperties = null;
        }
        Display();
    }

    /// <summary>
    /// Side A copies are blue and side B copies are green. That colour later keeps the same node
    /// from being added to either side again.
    /// </summary>
    private void CreateSideBranch(TreeView tv, TreeNode node, Boolean showMessage) {
        Color nodeColor = Color.Green;
        if (tv == tvA) {
            nodeColor = Color.Blue;
        }
        if(IsNodeAPossibleSymmetryBranch(node)) {
            // false copies the node with its whole subtree but not its siblings.
            CopyNode(node,tv.Nodes, false, nodeColor);
            tvOriginal.SelectedNode = null;
        } else {
            // With showMessage false an unusable node is just skipped, and a null node never shows
            // a message. A node rejected only because it is already in a branch gets no message
            // either.
            if (node!=null && showMessage) {
                // CanRenderAllTime is true only while the message box is open.
                CanRenderAllTime = true;
                if (node.Parent != null) {
                    if (node.Parent.ForeColor != Color.Red) {
                        MessageBox.Show("The selected node's parent node is not a center bone node. " +
                            "Please set center bones first, then side branches afterwards.",
                            string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if (node.Parent.Nodes.Count == 1) {
                        MessageBox.Show("There is no sibling nodes for the selected node. It makes no sense to set this node as symmetry side branch node.",
                            string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    } else if(node.ForeColor == Color.Red) {
                        MessageBox.Show("The selected node has been set as center bone already, so can not be set as side branch bone.",
                            string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                } else {
                    MessageBox.Show("The root node can not be set as side branch node",
                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                CanRenderAllTime = false;
            }
        }
    }

    /// <summary>
    /// Colours the original node and adds a same-coloured copy to nodes. It then recurses into the
    /// first child with sibling copying on, so the whole subtree is reproduced in order.
    /// </summary>
    private void CopyNode(TreeNode node, TreeNodeCollection nodes, bool copySiblingNodesToo, Color color) {
        node.ForeColor = color;
        TreeNode newNode = new TreeNode(node.Text);
        newNode.ForeColor = color;
        nodes.Add(newNode);
        if(node.Nodes.Count>0) {
            CopyNode(node.Nodes[0], newNode.Nodes, true, color);
        }
        if (node.NextNode != null && copySiblingNodesToo) {
            CopyNode(node.NextNode, nodes, true, color);
        }

    }

    /// <summary>
    /// Works on the top-level branch that contains the selection. The original node is found by
    /// name and its subtree is uncoloured before the copy is dropped.
    /// </summary>
    private void RemoveSideBranch(TreeView tv) {
        TreeNode node = tv.SelectedNode;
        if(node != null) {
            while(node.Parent != null) {
                node = node.Parent;
            }
            TreeNode originalNode = GetNodeByName(node.Text);
            if (originalNode != null) {
                ResetNodeColorCascade(originalNode, false);
            }
            tv.Nodes.Remove(node);
        }
    }

    /// <summary>
    /// Removes every top-level branch whose name still resolves to an original node. Removal is
    /// deferred to a second loop because the collection cannot change while it is being enumerated.
    /// </summary>
    private void UpdateBranchNodes(TreeView tv) {
        ArrayList removedNodes = new ArrayList();
        foreach(TreeNode node in tv.Nodes) {
            TreeNode originalNode = GetNodeByName(node.Text);
            if (originalNode != null) {
                ResetNodeColorCascade(originalNode, false);
                removedNodes.Add(node);
            }
        }
        foreach(TreeNode tn in removedNodes) {
            tv.Nodes.Remove(tn);
        }
    }

    /// <summary>
    /// Restores the default colour on the node and its descendants but leaves center bones red. The
    /// top call passes false so the siblings of a branch root keep their colour; the recursion
    /// passes true to reach each child's siblings.
    /// </summary>
    private void ResetNodeColorCascade(TreeNode node, bool setSiblingToo) {
        if (node != null) {
            if (!centerBoneNodes.Contains(node)) {
                node.ForeColor = tvOriginal.ForeColor;
            }
            if (node.Nodes.Count > 0) {
                ResetNodeColorCascade(node.Nodes[0], true);
            }
            if (node.NextNode != null && setSiblingToo) {
                ResetNodeColorCascade(node.NextNode, true);
            }
        }
    }

    /// <summary>
    /// Moves the top-level branch holding the selection one place up or down. For example, with
    /// three branches and index 1 moving down, RemoveAt(1) leaves two and Insert(2) puts the branch
    /// last. Order matters because Apply pairs tvA and tvB by index.
    /// </summary>
    private void ShiftOrdinal(TreeView tv, bool upward) {
        TreeNode node = tv.SelectedNode;
        if(node != null) {
            while(node.Parent != null) {
                node = node.Parent;
            }
            int index = -1;
            for(int i=0; i<tv.Nodes.Count; i++) {
                if(tv.Nodes[i] == node) {
                    index = i;
                    break;
                }
            }
            if(index != -1) {
                if((index>0 && upward) || (index<tv.Nodes.Count-1 && (!upward))) {
                    tv.Nodes.RemoveAt(index);
                    tv.Nodes.Insert(index - (upward?1:-1), node);
                    tv.SelectedNode = node;
                }
            }
            tv.Focus();
        }
    }


    private void btnSideAUp_Click(object sender, EventArgs e) {
        ShiftOrdinal(tvA, true);
    }

    private void btnSideADown_Click(object sender, EventArgs e) {
        ShiftOrdinal(tvA, false);
    }

    private void btnSideBUp_Click(object sender, EventArgs e) {
        ShiftOrdinal(tvB, true);
    }

    private void btnSideBDown_Click(object sender, EventArgs e) {
        ShiftOrdinal(tvB, false);
    }

    private void btnApply_Click(object sender, EventArgs e) {
        // Branches are paired one to one, so unequal counts are refused and the form stays open.
        // On success, setting DialogResult to OK closes it.
        if(tvA.Nodes.Count!=tvB.Nodes.Count) {
            CanRenderAllTime = true;
            MessageBox.Show("The numbers of symmetry branches for bothe sides are not the same.",
                string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            CanRenderAllTime = false;
        }else {
            Apply();
            DialogResult = DialogResult.OK;
        }
    }

    private void Apply() {        
        // Passes an identity matrix and whether the Z axis option is checked.
        Character.SetFrameSymmetricDirAxisStatus(character, SlimDX.Matrix.Identity, rdbZAxis.Checked);
        // All frames are cleared first, so centers and counterparts removed in the form do not
        // survive.
        foreach (FrameDerived frame in character.allFrames) {
            frame.designPurposeProperties.isSymmetryCenterFrame = false;
            frame.designPurposeProperties.symmetryCounterPartFrame = null;
        }
        foreach (TreeNode node in centerBoneNodes) {
            FrameDerived frame = GetFrameByNode(node);
            if(frame != null) {
                frame.designPurposeProperties.isSymmetryCenterFrame = true;
            }            
        }
        if (tvA.Nodes.Count > 0) {
            ArrayList aBranches = new ArrayList();
            ArrayList bBranches = new ArrayList();
            // Pairs tvA.Nodes[i] with tvB.Nodes[i]; btnApply_Click has already checked that the
            // counts are equal.
            for(int i=0; i<tvA.Nodes.Count; i++) {
                aBranches.Add(tvA.Nodes[i].Text);
                bBranches.Add(tvB.Nodes[i].Text);
            }
            Character.SetupFrameSymmetryInfo(character, aBranches, bBranches);
        }
        // The storer is updated unless the character is being modified outside modeling.
        if (!character.isInModifying || character.isInModeling) {
            AnimationStorer.UpdateCharacterFrameSymmetryInfo(character);
        }
    }
}
