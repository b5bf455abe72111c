/*
 * User control holding options for moving open vertices: which normal to follow, which coordinate
 * space to use and which axis directions to exclude. The constructor registers the control with
 * the main form through SetShiftFocusControl and starts it hidden. Callers read the public
 * properties, which query the controls at call time, so no state is kept apart from the controls
 * themselves.
 */
using System;

using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using System.Drawing;
using System.ComponentModel;

using LanlaNor;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public class MoveOpenVertexCtrl : UserControl
    {
        private AnimationDesignForm mainForm;
        private VertexModControl parent;
        public System.Windows.Forms.GroupBox gbxMain;
        private GroupBox groupBox2;
        private RadioButton rdbManipulator;
        private RadioButton rdbWorld;
        private RadioButton rdbObject;
        private RadioButton rdbBoth;
        private RadioButton rdbEdgeNormal;
        private RadioButton rdbFaceNormal;
        private GroupBox groupBox3;
        private CheckBox cbxZ;
        private CheckBox cbxY;
        private CheckBox cbxX;

        /// <summary>
        /// rdbBoth, rdbEdgeNormal and rdbFaceNormal share gbxMain as one exclusive group. Both
        /// counts toward both properties, but the designer hides it, so normally exactly one of
        /// EdgeNormal and FaceNormal is true.
        /// </summary>
        public bool EdgeNormal { get { return rdbBoth.Checked || rdbEdgeNormal.Checked; } }
        public bool FaceNormal { get { return rdbBoth.Checked || rdbFaceNormal.Checked; } }
        /// <summary>
        /// World, Object and Manipulator form a separate exclusive group inside groupBox2. When
        /// Manipulator is chosen, World and Object both return false, since Manipulator has no
        /// property of its own.
        /// </summary>
        public bool World { get { return rdbWorld.Checked; } }
        public bool Object { get { return rdbObject.Checked; } }
        /// <summary>
        /// True means the axis is excluded, as the enclosing group is titled Exclude Axis
        /// Directions; the three checkboxes are independent of each other.
        /// </summary>
        public bool X { get { return cbxX.Checked; } }
        public bool Y { get { return cbxY.Checked; } }
        public bool Z { get { return cbxZ.Checked; } }

        /// <summary>
        /// The cast runs on every access and throws InvalidCastException if the main form's graphic
        /// window is of another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public MoveOpenVertexCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
			//
			// Required for Windows Form Designer support
			//
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;
            this.Visible = false;
		}
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.rdbBoth = new System.Windows.Forms.RadioButton();
            this.rdbEdgeNormal = new System.Windows.Forms.RadioButton();
            this.rdbFaceNormal = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbxZ = new System.Windows.Forms.CheckBox();
            this.cbxY = new System.Windows.Forms.CheckBox();
            this.cbxX = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbManipulator = new System.Windows.Forms.RadioButton();
            this.rdbWorld = new System.Windows.Forms.RadioButton();
            this.rdbObject = new System.Windows.Forms.RadioButton();
            this.gbxMain.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.rdbBoth);
            this.gbxMain.Controls.Add(this.rdbEdgeNormal);
            this.gbxMain.Controls.Add(this.rdbFaceNormal);
            this.gbxMain.Controls.Add(this.groupBox3);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 290);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // rdbBoth
            // 
            this.rdbBoth.Location = new System.Drawing.Point(117, 45);
            this.rdbBoth.Name = "rdbBoth";
            this.rdbBoth.Size = new System.Drawing.Size(47, 17);
            this.rdbBoth.TabIndex = 14;
            this.rdbBoth.Text = "Both";
            this.rdbBoth.Visible = false;
            this.rdbBoth.CheckedChanged += new System.EventHandler(this.rdbBoth_CheckedChanged);
            // 
            // rdbEdgeNormal
            // 
            this.rdbEdgeNormal.Checked = true;
            this.rdbEdgeNormal.Location = new System.Drawing.Point(26, 23);
            this.rdbEdgeNormal.Name = "rdbEdgeNormal";
            this.rdbEdgeNormal.Size = new System.Drawing.Size(84, 17);
            this.rdbEdgeNormal.TabIndex = 12;
            this.rdbEdgeNormal.TabStop = true;
            this.rdbEdgeNormal.Text = "Edge normal";
            // 
            // rdbFaceNormal
            // 
            this.rdbFaceNormal.Location = new System.Drawing.Point(26, 45);
            this.rdbFaceNormal.Name = "rdbFaceNormal";
            this.rdbFaceNormal.Size = new System.Drawing.Size(85, 17);
            this.rdbFaceNormal.TabIndex = 13;
            this.rdbFaceNormal.Text = "Face Normal";
            this.rdbFaceNormal.CheckedChanged += new System.EventHandler(this.rdbFaceNormal_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbxZ);
            this.groupBox3.Controls.Add(this.cbxY);
            this.groupBox3.Controls.Add(this.cbxX);
            this.groupBox3.Controls.Add(this.groupBox2);
            this.groupBox3.Location = new System.Drawing.Point(8, 76);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(176, 136);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Exclude Axis Directions";
            // 
            // cbxZ
            // 
            this.cbxZ.Location = new System.Drawing.Point(112, 102);
            this.cbxZ.Name = "cbxZ";
            this.cbxZ.Size = new System.Drawing.Size(33, 17);
            this.cbxZ.TabIndex = 14;
            this.cbxZ.Text = "Z";
            this.cbxZ.UseVisualStyleBackColor = true;
            this.cbxZ.CheckedChanged += new System.EventHandler(this.cbxZ_CheckedChanged);
            // 
            // cbxY
            // 
            this.cbxY.Location = new System.Drawing.Point(65, 102);
            this.cbxY.Name = "cbxY";
            this.cbxY.Size = new System.Drawing.Size(33, 17);
            this.cbxY.TabIndex = 13;
            this.cbxY.Text = "Y";
            this.cbxY.UseVisualStyleBackColor = true;
            this.cbxY.CheckedChanged += new System.EventHandler(this.cbxY_CheckedChanged);
            // 
            // cbxX
            // 
            this.cbxX.Location = new System.Drawing.Point(18, 102);
            this.cbxX.Name = "cbxX";
            this.cbxX.Size = new System.Drawing.Size(33, 17);
            this.cbxX.TabIndex = 12;
            this.cbxX.Text = "X";
            this.cbxX.UseVisualStyleBackColor = true;
            this.cbxX.CheckedChanged += new System.EventHandler(this.cbxX_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbManipulator);
            this.groupBox2.Controls.Add(this.rdbWorld);
            this.groupBox2.Controls.Add(this.rdbObject);
            this.groupBox2.Location = new System.Drawing.Point(6, 14);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(164, 68);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Space";
            // 
            // rdbManipulator
            // 
            this.rdbManipulator.Location = new System.Drawing.Point(12, 42);
            this.rdbManipulator.Name = "rdbManipulator";
            this.rdbManipulator.Size = new System.Drawing.Size(80, 17);
            this.rdbManipulator.TabIndex = 7;
            this.rdbManipulator.Text = "Manipulator";
            this.rdbManipulator.CheckedChanged += new System.EventHandler(this.rdbManipulator_CheckedChanged);
            // 
            // rdbWorld
            // 
            this.rdbWorld.Location = new System.Drawing.Point(12, 18);
            this.rdbWorld.Name = "rdbWorld";
            this.rdbWorld.Size = new System.Drawing.Size(53, 17);
            this.rdbWorld.TabIndex = 5;
            this.rdbWorld.Text = "World";
            this.rdbWorld.CheckedChanged += new System.EventHandler(this.rdbWorld_CheckedChanged);
            // 
            // rdbObject
            // 
            this.rdbObject.Checked = true;
            this.rdbObject.Location = new System.Drawing.Point(82, 19);
            this.rdbObject.Name = "rdbObject";
            this.rdbObject.Size = new System.Drawing.Size(56, 17);
            this.rdbObject.TabIndex = 6;
            this.rdbObject.TabStop = true;
            this.rdbObject.Text = "Object";
            this.rdbObject.CheckedChanged += new System.EventHandler(this.rdbObject_CheckedChanged);
            // 
            // MoveOpenVertexCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "MoveOpenVertexCtrl";
            this.Size = new System.Drawing.Size(192, 316);
            this.gbxMain.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void cbxX_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbxY_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbxZ_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbManipulator_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbWorld_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbObject_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbBoth_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void rdbFaceNormal_CheckedChanged(object sender, EventArgs e)
        {

        }
	}
}
