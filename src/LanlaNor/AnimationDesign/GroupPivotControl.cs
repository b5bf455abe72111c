/*
 * A WinForms panel of four pivot-alignment buttons that forwards each click to one of two
 * delegates the owner assigns, passing a flag that picks the variant. Two radio buttons set the
 * ObjectPivotOnly option, and HideOptionUI can hide them. The constructor registers the tooltip
 * with the graphic window, and the panel starts hidden.
 */
using LanlaNor;
using LanlaNor.AnimationDesign;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign {
    public class GroupPivotControl : UserControl {

        public delegate void AllignMeshPivotToBaseMatrix(bool positionOnly);
        /// <summary>
        /// Stays null until the owner assigns it; the click handlers then do nothing.
        /// </summary>
        public AllignMeshPivotToBaseMatrix allignMeshPivotToBaseMatrix = null;  //  (bool positionOnly);

        /// <summary>
        /// Receives true from the bounding-box button and false from the geometry-center button.
        /// </summary>
        public delegate void AllignGeometryCenter(bool boundingBoxCenter);
        public AllignGeometryCenter allignGeometryCenter = null;  //  (bool boundingBoxCenter);

        private AnimationDesignForm mainForm;
        private BodyModControl parent;

        public GroupBox gbxParams;
        private RadioButton rdbMeshPivotAsWell;
        private RadioButton rdbObjectPivotOnly;
        private Button btnAlignPositionOnly;
        private Button btnAllign;
        private Label label1;
        private ToolTip toolTip1;
        private Button btnAlignToGeometryCenter;
        private Button btnAlignToBoundingBoxCenter;
        private Label label2;
        private IContainer components;
        /// <summary>
        /// Starts false because rdbMeshPivotAsWell is checked in InitializeComponent.
        /// </summary>
        public bool ObjectPivotOnly { get { return this.rdbObjectPivotOnly.Checked; } }

        /// <summary>
        /// The cast throws InvalidCastException if mainForm.graphicWindow is another window type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow; } }

        /// <summary>
        /// InitializeComponent must run first, because the later lines use toolTip1 and label2,
        /// which it creates.
        /// </summary>
        public GroupPivotControl(AnimationDesignForm mainForm, BodyModControl parent) {
            this.InitializeComponent();

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            // Hidden by default; something outside this class has to set Visible to show it.
            this.Visible = false;

            LanlaNor.AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
            this.label2.Tag = LanlaNor.GraphicForm.FixedLableLengthTag;

            ArrayList arrayList = new ArrayList();
            arrayList.Add(new CheckBoxTwin(this.btnAlignToBoundingBoxCenter, null));
            arrayList.Add(new CheckBoxTwin(this.btnAlignToGeometryCenter, null));
            arrayList.Add(new CheckBoxTwin(this.btnAlignPositionOnly, false, null, null, null, null, new string[] { "Allign All Mesh Pivots to Base", "(Position Only)" }, false));
            arrayList.Add(new CheckBoxTwin(this.btnAllign, null));
        }

        /// <summary>
        /// Disposing components also disposes toolTip1, which was created with that container.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new Container();
            this.gbxParams = new GroupBox();
            this.btnAlignToGeometryCenter = new Button();
            this.btnAlignToBoundingBoxCenter = new Button();
            this.label1 = new Label();
            this.btnAlignPositionOnly = new Button();
            this.btnAllign = new Button();
            this.rdbMeshPivotAsWell = new RadioButton();
            this.rdbObjectPivotOnly = new RadioButton();
            this.toolTip1 = new ToolTip(this.components);
            this.label2 = new Label();
            this.gbxParams.SuspendLayout();
            base.SuspendLayout();
            this.gbxParams.Controls.Add(this.label2);
            this.gbxParams.Controls.Add(this.btnAlignToGeometryCenter);
            this.gbxParams.Controls.Add(this.btnAlignToBoundingBoxCenter);
            this.gbxParams.Controls.Add(this.label1);
            this.gbxParams.Controls.Add(this.btnAlignPositionOnly);
            this.gbxParams.Controls.Add(this.btnAllign);
            this.gbxParams.Controls.Add(this.rdbMeshPivotAsWell);
            this.gbxParams.Controls.Add(this.rdbObjectPivotOnly);
            this.gbxParams.Location = new Point(0, 0);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new Size(200, 366);
            this.gbxParams.TabIndex = 10;
            this.gbxParams.TabStop = false;
            this.btnAlignToGeometryCenter.Location = new Point(6, 116);
            this.btnAlignToGeometryCenter.Name = "btnAlignToGeometryCenter";
            this.btnAlignToGeometryCenter.Size = new Size(188, 40);
            this.btnAlignToGeometryCenter.TabIndex = 15;
            this.btnAlignToGeometryCenter.Text = "Align to Geometry Center";
            this.btnAlignToGeometryCenter.UseVisualStyleBackColor = true;
            this.btnAlignToGeometryCenter.Click += new EventHandler(this.btnAlignToGeometryCenter_Click);
            this.btnAlignToBoundingBoxCenter.Location = new Point(6, 70);
            this.btnAlignToBoundingBoxCenter.Name = "btnAlignToBoundingBoxCenter";
            this.btnAlignToBoundingBoxCenter.Size = new Size(188, 40);
            this.btnAlignToBoundingBoxCenter.TabIndex = 14;
            this.btnAlignToBoundingBoxCenter.Text = "Align to Bounding Box Center";
            this.btnAlignToBoundingBoxCenter.UseVisualStyleBackColor = true;
            this.btnAlignToBoundingBoxCenter.Click += new EventHandler(this.btnAlignToBoundingBoxCenter_Click);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 269);
            this.label1.Name = "label1";
            this.label1.Size = new Size(50, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Help Tip:";
            this.btnAlignPositionOnly.Location = new Point(6, 166);
            this.btnAlignPositionOnly.Name = "btnAlignPositionOnly";
            this.btnAlignPositionOnly.Size = new Size(188, 40);
            this.btnAlignPositionOnly.TabIndex = 13;
            this.btnAlignPositionOnly.Text = "Allign All Mesh Pivots to Base (Position Only)";
            this.btnAlignPositionOnly.UseVisualStyleBackColor = true;
            this.btnAlignPositionOnly.Click += new EventHandler(this.btnAlignPositionOnly_Click);
            this.btnAllign.Location = new Point(6, 212);
            this.btnAllign.Name = "btnAllign";
            this.btnAllign.Size = new Size(188, 40);
            this.btnAllign.TabIndex = 11;
            this.btnAllign.Text = "Allign All Mesh Pivots to Base";
            this.btnAllign.UseVisualStyleBackColor = true;
            this.btnAllign.Click += new EventHandler(this.btnAllign_Click);
            this.rdbMeshPivotAsWell.Checked = true;
            this.rdbMeshPivotAsWell.Location = new Point(34, 20);
            this.rdbMeshPivotAsWell.Name = "rdbMeshPivotAsWell";
            this.rdbMeshPivotAsWell.Size = new Size(117, 17);
            this.rdbMeshPivotAsWell.TabIndex = 12;
            this.rdbMeshPivotAsWell.TabStop = true;
            this.rdbMeshPivotAsWell.Text = "Mesh pivots as well";
            this.rdbMeshPivotAsWell.UseVisualStyleBackColor = true;
            this.rdbObjectPivotOnly.Location = new Point(34, 43);
            this.rdbObjectPivotOnly.Name = "rdbObjectPivotOnly";
            this.rdbObjectPivotOnly.Size = new Size(104, 17);
            this.rdbObjectPivotOnly.TabIndex = 11;
            this.rdbObjectPivotOnly.Text = "Object pivot only";
            this.rdbObjectPivotOnly.UseVisualStyleBackColor = true;
            this.label2.Location = new Point(6, 291);
            this.label2.Name = "label2";
            this.label2.Size = new Size(172, 61);
            this.label2.TabIndex = 18;
            this.label2.Text = "Normally, one object only has one mesh object. But it is possible it can have more than one meshes. Each mesh has its own pivot.";
            base.Controls.Add(this.gbxParams);
            base.Name = "GroupPivotControl";
            base.Size = new Size(200, 366);
            this.gbxParams.ResumeLayout(false);
            this.gbxParams.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Despite its name, the flag is applied directly: passing false hides both radio buttons
        /// and true shows them.
        /// </summary>
        public void HideOptionUI(bool visible) {
            this.rdbMeshPivotAsWell.Visible = visible;
            this.rdbObjectPivotOnly.Visible = visible;
        }

        /// <summary>
        /// Sends true, so only the position is aligned; btnAllign_Click sends false for the full
        /// alignment.
        /// </summary>
        private void btnAlignPositionOnly_Click(object sender, EventArgs e) {
            if (this.allignMeshPivotToBaseMatrix != null) {
                // positionOnly = true
                this.allignMeshPivotToBaseMatrix(true);
            }
        }

        private void btnAllign_Click(object sender, EventArgs e) {
            if (this.allignMeshPivotToBaseMatrix != null) {
                // positionOnly = false
                this.allignMeshPivotToBaseMatrix(false);
            }
        }

        private void btnAlignToBoundingBoxCenter_Click(object sender, EventArgs e) {
            if (this.allignGeometryCenter != null) {
                this.allignGeometryCenter(true);
            }
        }

        private void btnAlignToGeometryCenter_Click(object sender, EventArgs e) {
            if (this.allignGeometryCenter != null) {
                this.allignGeometryCenter(false);
            }
        }
    }
}
