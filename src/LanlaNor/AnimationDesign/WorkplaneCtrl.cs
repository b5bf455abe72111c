/*
 * A Windows Forms panel that shows the workplane settings of the animation design graphic window
 * and passes the user's edits on to it. Every check box and radio button has AutoCheck turned off,
 * so a click never flips its own state. Instead, each Click handler calls the model designer, view
 * control manager or transform manager, and Update2 later copies the resulting state back into the
 * controls. All of these objects are reached through the form given to the constructor, and the
 * panel starts hidden.
 */
using System;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Media3D; 



namespace LanlaNor.AnimationDesign
{
    /// <summary>
    ///
    /// WorkplaneCtrl: A control for the workplane
    ///
    /// </summary>
    public class WorkplaneCtrl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// mainForm: the MainForm instance for LanlaNorModelDesigner
        /// </summary>
        private AnimationDesignForm mainForm; 

        /// <summary>
        /// Reads and writes cbxVisible directly. Setting Checked raises CheckedChanged, whose
        /// handler is empty, and not Click, so this property changes only the box and never toggles
        /// the workplane itself.
        /// </summary>
        public bool WorkplaneVisible
        {
            get { return cbxVisible.Checked; }
            set { cbxVisible.Checked = value; }
        }

        /// <summary>
        /// Like WorkplaneVisible, this only mirrors cbxLocked and does not call into the model
        /// designer.
        /// </summary>
        public bool WorkplanLocked
        {
            get { return cbxLocked.Checked; }
            set { cbxLocked.Checked = value; }
        }

        /// <summary>
        /// Casts the form's window again on every access, so an InvalidCastException is thrown if
        /// the form holds a window of another type.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow; 
            }
        }


        /// <summary>
        /// WorkplaneCtrl: 
        /// 
        /// This constructor calls the auto-generated InitializeComponent method 
        /// where the UI of WorkplaneCtrl is setup. This constructor also assigns 
        /// the mainForm so WorkplaneCtrl can communicate with MainForm where 
        /// WorkplaneCtrl is contained.
        /// </summary>
        /// <param name="mainForm">The MainForm instance</param>
        public WorkplaneCtrl(AnimationDesignForm mainForm)
        {
            InitializeComponent();

            this.mainForm = mainForm;

            // The panel stays hidden until the owning form shows it.
            this.Visible = false; 
        }

        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ////////////////////////////////////////////////////////////////////////
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbWorkplane = new System.Windows.Forms.RadioButton();
            this.rdbWorld = new System.Windows.Forms.RadioButton();
            this.cbxRenderGridWorkplaneBehindObjects = new System.Windows.Forms.CheckBox();
            this.cbxWorkplaneAsInputSpace = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbxAlignToWorldZX = new System.Windows.Forms.CheckBox();
            this.cbxAlignToWorldYZ = new System.Windows.Forms.CheckBox();
            this.cbxAlignToWorldXY = new System.Windows.Forms.CheckBox();
            this.btnAlignToSelection = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnAssignFreeSpaceToManipulatorSpace = new System.Windows.Forms.Button();
            this.btnResetFreeSpace = new System.Windows.Forms.Button();
            this.cbxLocked = new System.Windows.Forms.CheckBox();
            this.cbxVisible = new System.Windows.Forms.CheckBox();
            this.gbxMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.groupBox1);
            this.gbxMain.Controls.Add(this.cbxRenderGridWorkplaneBehindObjects);
            this.gbxMain.Controls.Add(this.cbxWorkplaneAsInputSpace);
            this.gbxMain.Controls.Add(this.groupBox3);
            this.gbxMain.Controls.Add(this.groupBox2);
            this.gbxMain.Controls.Add(this.cbxLocked);
            this.gbxMain.Controls.Add(this.cbxVisible);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 558);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbWorkplane);
            this.groupBox1.Controls.Add(this.rdbWorld);
            this.groupBox1.Location = new System.Drawing.Point(6, 408);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(180, 79);
            this.groupBox1.TabIndex = 192;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Viewport Navigation Space";
            // 
            // rdbWorkplane
            // 
            this.rdbWorkplane.AutoCheck = false;
            this.rdbWorkplane.Location = new System.Drawing.Point(13, 49);
            this.rdbWorkplane.Name = "rdbWorkplane";
            this.rdbWorkplane.Size = new System.Drawing.Size(77, 17);
            this.rdbWorkplane.TabIndex = 1;
            this.rdbWorkplane.TabStop = true;
            this.rdbWorkplane.Text = "Workplane";
            this.rdbWorkplane.UseVisualStyleBackColor = true;
            this.rdbWorkplane.Click += new System.EventHandler(this.rdbWorkplane_Click);
            // 
            // rdbWorld
            // 
            this.rdbWorld.AutoCheck = false;
            this.rdbWorld.Location = new System.Drawing.Point(13, 24);
            this.rdbWorld.Name = "rdbWorld";
            this.rdbWorld.Size = new System.Drawing.Size(53, 17);
            this.rdbWorld.TabIndex = 0;
            this.rdbWorld.TabStop = true;
            this.rdbWorld.Text = "World";
            this.rdbWorld.UseVisualStyleBackColor = true;
            this.rdbWorld.Click += new System.EventHandler(this.rdbWorld_Click);
            // 
            // cbxRenderGridWorkplaneBehindObjects
            // 
            this.cbxRenderGridWorkplaneBehindObjects.AutoCheck = false;
            this.cbxRenderGridWorkplaneBehindObjects.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRenderGridWorkplaneBehindObjects.Location = new System.Drawing.Point(19, 352);
            this.cbxRenderGridWorkplaneBehindObjects.Name = "cbxRenderGridWorkplaneBehindObjects";
            this.cbxRenderGridWorkplaneBehindObjects.Size = new System.Drawing.Size(151, 50);
            this.cbxRenderGridWorkplaneBehindObjects.TabIndex = 191;
            this.cbxRenderGridWorkplaneBehindObjects.Tag = "NAS";
            this.cbxRenderGridWorkplaneBehindObjects.Text = "Render Grid/Workplane Behind Objects";
            this.cbxRenderGridWorkplaneBehindObjects.Click += new System.EventHandler(this.cbxRenderGridWorkplaneBehindObjects_Click);
            // 
            // cbxWorkplaneAsInputSpace
            // 
            this.cbxWorkplaneAsInputSpace.AutoCheck = false;
            this.cbxWorkplaneAsInputSpace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxWorkplaneAsInputSpace.Location = new System.Drawing.Point(19, 329);
            this.cbxWorkplaneAsInputSpace.Name = "cbxWorkplaneAsInputSpace";
            this.cbxWorkplaneAsInputSpace.Size = new System.Drawing.Size(151, 17);
            this.cbxWorkplaneAsInputSpace.TabIndex = 190;
            this.cbxWorkplaneAsInputSpace.Text = "Workplane As Input Space";
            this.cbxWorkplaneAsInputSpace.Click += new System.EventHandler(this.cbxWorkplaneAsInputSpace_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbxAlignToWorldZX);
            this.groupBox3.Controls.Add(this.cbxAlignToWorldYZ);
            this.groupBox3.Controls.Add(this.cbxAlignToWorldXY);
            this.groupBox3.Controls.Add(this.btnAlignToSelection);
            this.groupBox3.Location = new System.Drawing.Point(6, 51);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(180, 129);
            this.groupBox3.TabIndex = 189;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Space Control";
            // 
            // cbxAlignToWorldZX
            // 
            this.cbxAlignToWorldZX.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAlignToWorldZX.AutoCheck = false;
            this.cbxAlignToWorldZX.Location = new System.Drawing.Point(13, 102);
            this.cbxAlignToWorldZX.Name = "cbxAlignToWorldZX";
            this.cbxAlignToWorldZX.Size = new System.Drawing.Size(156, 23);
            this.cbxAlignToWorldZX.TabIndex = 188;
            this.cbxAlignToWorldZX.Text = "Align To World ZX";
            this.cbxAlignToWorldZX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxAlignToWorldZX.Click += new System.EventHandler(this.cbxAlignToWorldZX_Click);
            // 
            // cbxAlignToWorldYZ
            // 
            this.cbxAlignToWorldYZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAlignToWorldYZ.AutoCheck = false;
            this.cbxAlignToWorldYZ.Location = new System.Drawing.Point(13, 78);
            this.cbxAlignToWorldYZ.Name = "cbxAlignToWorldYZ";
            this.cbxAlignToWorldYZ.Size = new System.Drawing.Size(156, 23);
            this.cbxAlignToWorldYZ.TabIndex = 187;
            this.cbxAlignToWorldYZ.Text = "Align To World YZ";
            this.cbxAlignToWorldYZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxAlignToWorldYZ.Click += new System.EventHandler(this.cbxAlignToWorldYZ_Click);
            // 
            // cbxAlignToWorldXY
            // 
            this.cbxAlignToWorldXY.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxAlignToWorldXY.AutoCheck = false;
            this.cbxAlignToWorldXY.Location = new System.Drawing.Point(13, 54);
            this.cbxAlignToWorldXY.Name = "cbxAlignToWorldXY";
            this.cbxAlignToWorldXY.Size = new System.Drawing.Size(156, 23);
            this.cbxAlignToWorldXY.TabIndex = 186;
            this.cbxAlignToWorldXY.Text = "Align To World XY";
            this.cbxAlignToWorldXY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxAlignToWorldXY.Click += new System.EventHandler(this.cbxAlignToWorldXY_Click);
            // 
            // btnAlignToSelection
            // 
            this.btnAlignToSelection.Location = new System.Drawing.Point(13, 19);
            this.btnAlignToSelection.Name = "btnAlignToSelection";
            this.btnAlignToSelection.Size = new System.Drawing.Size(156, 23);
            this.btnAlignToSelection.TabIndex = 185;
            this.btnAlignToSelection.Text = "Align To Selection";
            this.btnAlignToSelection.Click += new System.EventHandler(this.btnAlignToSelection_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnAssignFreeSpaceToManipulatorSpace);
            this.groupBox2.Controls.Add(this.btnResetFreeSpace);
            this.groupBox2.Location = new System.Drawing.Point(6, 190);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(180, 119);
            this.groupBox2.TabIndex = 188;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Free Space Control";
            // 
            // btnAssignFreeSpaceToManipulatorSpace
            // 
            this.btnAssignFreeSpaceToManipulatorSpace.Location = new System.Drawing.Point(13, 19);
            this.btnAssignFreeSpaceToManipulatorSpace.Name = "btnAssignFreeSpaceToManipulatorSpace";
            this.btnAssignFreeSpaceToManipulatorSpace.Size = new System.Drawing.Size(156, 58);
            this.btnAssignFreeSpaceToManipulatorSpace.TabIndex = 186;
            this.btnAssignFreeSpaceToManipulatorSpace.Text = "Assign Free Space to Manipulator Space";
            this.btnAssignFreeSpaceToManipulatorSpace.Click += new System.EventHandler(this.btnAssignFreeSpaceToManipulatorSpace_Click);
            // 
            // btnResetFreeSpace
            // 
            this.btnResetFreeSpace.Location = new System.Drawing.Point(13, 83);
            this.btnResetFreeSpace.Name = "btnResetFreeSpace";
            this.btnResetFreeSpace.Size = new System.Drawing.Size(156, 23);
            this.btnResetFreeSpace.TabIndex = 187;
            this.btnResetFreeSpace.Text = "Reset Free Space";
            this.btnResetFreeSpace.Click += new System.EventHandler(this.btnResetFreeSpace_Click);
            // 
            // cbxLocked
            // 
            this.cbxLocked.AutoCheck = false;
            this.cbxLocked.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLocked.Location = new System.Drawing.Point(97, 21);
            this.cbxLocked.Name = "cbxLocked";
            this.cbxLocked.Size = new System.Drawing.Size(59, 17);
            this.cbxLocked.TabIndex = 184;
            this.cbxLocked.Text = "Locked";
            this.cbxLocked.CheckedChanged += new System.EventHandler(this.cbxLocked_CheckedChanged);
            this.cbxLocked.Click += new System.EventHandler(this.cbxLocked_Click);
            // 
            // cbxVisible
            // 
            this.cbxVisible.AutoCheck = false;
            this.cbxVisible.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxVisible.Location = new System.Drawing.Point(19, 21);
            this.cbxVisible.Name = "cbxVisible";
            this.cbxVisible.Size = new System.Drawing.Size(53, 17);
            this.cbxVisible.TabIndex = 26;
            this.cbxVisible.Text = "Visible";
            this.cbxVisible.CheckedChanged += new System.EventHandler(this.cbxVisible_CheckedChanged);
            this.cbxVisible.Click += new System.EventHandler(this.cbxVisible_Click);
            // 
            // WorkplaneCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "WorkplaneCtrl";
            this.Size = new System.Drawing.Size(192, 587);
            this.gbxMain.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        ////////////////////////////////////////////////////////////////////////

        public System.Windows.Forms.GroupBox gbxMain;
        /// <summary>
        /// These check boxes are public, so other code can read or set them directly, and that
        /// bypasses the Click handlers below.
        /// </summary>
        public System.Windows.Forms.CheckBox cbxVisible;
        public System.Windows.Forms.CheckBox cbxLocked;
        private System.Windows.Forms.Button btnResetFreeSpace;
        private System.Windows.Forms.Button btnAssignFreeSpaceToManipulatorSpace;
        private System.Windows.Forms.Button btnAlignToSelection;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.CheckBox cbxAlignToWorldXY;
        public System.Windows.Forms.CheckBox cbxAlignToWorldZX;
        public System.Windows.Forms.CheckBox cbxAlignToWorldYZ;
        public System.Windows.Forms.CheckBox cbxWorkplaneAsInputSpace;
        public System.Windows.Forms.CheckBox cbxRenderGridWorkplaneBehindObjects;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbWorkplane;
        private System.Windows.Forms.RadioButton rdbWorld;
        private System.ComponentModel.Container components;


        /// <summary>
        /// Calling this through a WorkplaneCtrl reference does nothing; all state refresh happens
        /// in Update2.
        /// </summary>
        public void Update()
        {
        }

        /// <summary>
        /// Copies model state into the controls after an action. When no workplane exists, every
        /// control keeps its previous state. Assigning Checked here raises no Click, so the refresh
        /// cannot feed back into the handlers.
        /// </summary>
        public void Update2()
        {
            if (this.graphicWindow.workPlane != null)
            {
                cbxVisible.Checked = this.graphicWindow.workPlane.visible;
                cbxLocked.Checked = this.graphicWindow.workPlane.locked;

                cbxAlignToWorldXY.Checked = this.graphicWindow.modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldXY.value;
                cbxAlignToWorldYZ.Checked = this.graphicWindow.modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldYZ.value;
                cbxAlignToWorldZX.Checked = this.graphicWindow.modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldZX.value;

                // Both boxes mirror controls owned by the main form rather than keeping their own
                // state.
                cbxRenderGridWorkplaneBehindObjects.Checked = this.graphicWindow.modelDesigner.mainForm.mnuRenderGridBehindObjects.Checked;
                cbxWorkplaneAsInputSpace.Checked = this.graphicWindow.modelDesigner.mainForm.transformListControl.cbxUseWorkplaneAsInputSpace.Checked;

                // Each radio button copies its own flag from the present target. Because AutoCheck
                // is off, checking one does not clear the other, so both or neither may show as
                // checked.
                rdbWorld.Checked = ((ReferenceContextBoolean)AbstractGraphicWindow.PresentTarget.refIsDefaultDirectionalViewDefinitionMatrix2).value;
                rdbWorkplane.Checked = ((ReferenceContextBoolean)AbstractGraphicWindow.PresentTarget.refIsDefaultDirectionalViewDefinitionMatrix).value; 
            }
        }

        private void cbxVisible_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void cbxLocked_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The align and free-space buttons only delegate; the check marks on the align boxes
        /// appear when Update2 reads the sceneMiscInfo flags.
        /// </summary>
        private void btnAlignToSelection_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.AlignWorkPlaneToSelection(); 
        }

        private void cbxAlignToWorldXY_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.AlignWorkPlaneToWorldXY(); 
        }

        private void cbxAlignToWorldYZ_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.AlignWorkPlaneToWorldYZ(); 
        }

        private void cbxAlignToWorldZX_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.AlignWorkPlaneToWorldZX(); 
        }

        private void btnAssignFreeSpaceToManipulatorSpace_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.AssignWorkplaneOffsetMatrix(); 
        }

        private void btnResetFreeSpace_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.ResetWorkplaneOffsetMatrix(); 
        }

        /// <summary>
        /// The handler flips the main form's menu item itself, then redraws all views so the new
        /// order shows. This box catches up on the next Update2.
        /// </summary>
        private void cbxRenderGridWorkplaneBehindObjects_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.mainForm.mnuRenderGridBehindObjects.Checked =
                !this.graphicWindow.modelDesigner.mainForm.mnuRenderGridBehindObjects.Checked;
            ((AbstractGraphicWindow)this.graphicWindow).UpdateAllViews(); 
        }

        /// <summary>
        /// The transform manager holds the real setting; the box reads it back from the transform
        /// list control in Update2.
        /// </summary>
        private void cbxWorkplaneAsInputSpace_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.transformManager.ToggleUseWorkplaneAsInputSpace(); 
        }

        /// <summary>
        /// Only the view definition matrix changes here; the radio button's mark comes from the
        /// present target in Update2.
        /// </summary>
        private void rdbWorld_Click(object sender, EventArgs e)
        {
            this.graphicWindow.viewControlManager.SetWorldSpaceDirectionalViewDefinitionMatrix();
        }

        private void rdbWorkplane_Click(object sender, EventArgs e)
        {
            this.graphicWindow.viewControlManager.SetWorkplaneSpaceDirectionalViewDefinitionMatrix();
        }

        /// <summary>
        /// The visibility toggle happens in the model designer; the box follows workPlane.visible
        /// in Update2.
        /// </summary>
        private void cbxVisible_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.ToggleWorkPlaneVisibility(); 
        }

        /// <summary>
        /// Each click calls UnlockWorkPlane, whatever the box currently shows; the box is refreshed
        /// from workPlane.locked in Update2.
        /// </summary>
        private void cbxLocked_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.UnlockWorkPlane(); 
        }
    }
}
