/*
 * Builds a Windows Forms panel of vertex-alignment settings in four group boxes: transform
 * alignment, surface alignment, object surface deform and lattice spline-surface deform. The first
 * two groups go through Apply, which turns the checked radio buttons into integer indices and
 * passes them with the radius and offset values to the alingVerticesToPlane delegate. The last two
 * groups only forward their Apply clicks to the cbxApplyWholeMeshClick and
 * cbxApplyLatticeAlignClick delegates, and the receiver reads their options back through the
 * read-only properties. The UpdateUI methods enable or disable whole groups to suit the current
 * editing mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Point = System.Drawing.Point;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	public class VertexAlignCtrl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Apply fills every argument: planeIndex is 0 to 6 or -1, flipIndex is 0 to 2 or -1,
        /// cylinderAxis is 0 to 2, and component is always null.
        /// </summary>
        public delegate void AlignVerticesToPlane(bool transformAlignment, int planeIndex, bool usingCurrentTransform, int flipIndex, float radius,
                                          bool alongVertexNormals, bool alongX, bool alongY, bool alongZ, ReferenceVector3 snapPtIn, bool cylinderAlignment, float cylinderRadius, int cylinderAxis,
                                           float snapOffset, Component component);

        public delegate void BtnClick(object sender, System.EventArgs e);
        /// <summary>
        /// Invoked by the object-surface Apply button's click handler; while null, that click does
        /// nothing.
        /// </summary>
        public BtnClick cbxApplyWholeMeshClick;
        public BtnClick cbxApplyLatticeAlignClick;
        #region
        /// <summary>
        /// Assigned by the owner; Apply calls it only when it is non-null, so an unassigned control
        /// ignores both Apply buttons.
        /// </summary>
        public AlignVerticesToPlane alingVerticesToPlane;

        /// <summary>
        /// rdbWrapAndProject and rdbProjectOnly sit directly in panel2 and so form one radio group,
        /// which makes this property and projectOnly mutually exclusive; wrap is checked by
        /// default.
        /// </summary>
        public bool wrapAndProject
        {
            get
            {
                return rdbWrapAndProject.Checked;
            }
        }

        /// <summary>
        /// The X, Z and XZ radios share panelCurvatureConform, so when xDirOnly and zDirOnly are
        /// both false the default XZ option is the one selected.
        /// </summary>
        public bool xDirOnly
        {
            get 
            {
                return rdbXDirOnly.Checked;
            }
        }

        public bool zDirOnly
        {
            get
            {
                return rdbZDirOnly.Checked;
            }
        }

        /// <summary>
        /// cbxNoProject is disabled while No deform is checked, but its Checked state is still
        /// returned here.
        /// </summary>
        public bool noSurfaceProject
        {
            get
            {
                return cbxNoProject.Checked;
            }
        }

        public bool projectOnly
        {
            get
            {
                return rdbProjectOnly.Checked;
            }
        }

        public bool noDeform
        {
            get
            {
                return cbxNoDeform.Checked;
            }
        }

        /// <summary>
        /// Reads the object-surface Create binding box, which starts checked.
        /// </summary>
        public bool keepBinding
        {
            get
            {
                return cbxCreateBinding.Checked;
            }
        }

        public bool createBinding_Lattice
        {
            get
            {
                return cbxCreateBinding_Lattice.Checked;
            }        
        }

        /// <summary>
        /// Wraps txtWholeMeshAlignOffset together with the hidden ctrlScaleWidth picture box; the
        /// constructor creates it and sets it to 0.
        /// </summary>
        private NTxtUnitPair nTxtPairProjOffset;

        public float projectOffset
        {
            get
            {
                return nTxtPairProjOffset.Value;
            }
        }

        /// <summary>
        /// The up-down control has a minimum of 6 and a default of 12, and it shows no decimal
        /// places, so the cast from decimal drops no fraction.
        /// </summary>
        public int deformResolution
        {
            get
            {
                return (int) nudDeformResolution.Value;                
            }
        }

        /// <summary>
        /// Built the same way as nTxtPairProjOffset, over txtLatticeOffset and ptxLatticeOffset,
        /// and also starts at 0.
        /// </summary>
        private NTxtUnitPair nTxtPairLatticeOffset;

        public float latticeOffset
        {
            get
            {
                return nTxtPairLatticeOffset.Value;
            }
        }

        public bool noSurfaceProjectLattice
        {
            get
            {
                return cbxNoProjectLattice.Checked;
            }
        }

        /// <summary>
        /// Numeric wrappers over the designer text boxes, created in the constructor; Apply reads
        /// their values and OnPreferenceCustomized refreshes their display.
        /// </summary>
        public NumericalTextBox nTxtSphereRadius;
        public NumericalTextBox nTxtCylinderRadius;
        public NumericalTextBox nTxtSnapOffset;

        #endregion

        #region Properties
        AnimationDesignForm mainForm;
        AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)this.mainForm.graphicWindow;
            }
        }

        VertexModControl parent;
        #endregion
        #region

        public System.Windows.Forms.GroupBox gbxMain;

        public System.Windows.Forms.RadioButton rdbXY;

        public System.Windows.Forms.RadioButton rdbYZ;

        private CheckBox cbxApply;

        public RadioButton rdbScr;

        public RadioButton rdbZX;

        public RadioButton rdbSphere;

        private Label lblSphere;

        private GroupBox gbxTransform;

        private GroupBox groupBox2;

        private GroupBox gbxSurfaceAlignment;

        private CheckBox cbxApply2;

        private RadioButton rdbVertexNormalDir;
        private RadioButton rdbViewDir;

        public Label lblProcessPos;

        public RadioButton rdbFlipX;
        public RadioButton rdbFlipY;
        public RadioButton rdbFlipZ;

        public RadioButton rdbZ;
        public RadioButton rdbY;
        public RadioButton rdbX;

        public RadioButton rdbCurrentTransform;
        public RadioButton rdbSavedTransform;

        private TextBox txtSphereRadius;
        private TextBox txtCylinderRadius;
        public RadioButton rdbCylinder;
        private Label lblCylinder;

        public RadioButton rdbZCylinder;
        public RadioButton rdbYCylinder;
        public RadioButton rdbXCylinder;
        private Panel panel1;
        private TextBox txtOffset;
        private Label label1;
        private GroupBox gbxWholeMeshSurfaceAlignment;
        public CheckBox cbxApplyWholeMesh;

        private Label label2;
        private NumericUpDown nudDeformResolution;
        private RadioButton rdbProjectOnly;
        private RadioButton rdbWrapAndProject;

        private Label label4;

        public TextBox txtWholeMeshAlignOffset;
        private PictureBox ctrlScaleWidth;
        private Panel panelCurvatureConform;
        private RadioButton radioButton3;
        public RadioButton rdbZDirOnly;
        public RadioButton rdbXDirOnly;
        private CheckBox cbxNoProject;

        private GroupBox gbxLatticeSpline;

        public CheckBox cbxApplyLatticeAlign;
        private Label label7;
        private TextBox txtLatticeOffset;
        private PictureBox ptxLatticeOffset;

        public Panel panelOut_Mesh;
        public Panel panelIn_Mesh;
        public Panel panelOut_Lattice;
        public Panel panelIn_Lattice;

        private CheckBox cbxNoProjectLattice;
        private Panel panel2;
        private CheckBox cbxNoDeform;
        private CheckBox cbxCreateBinding;
        public RadioButton rdbSurfaceZ;
        public RadioButton rdbSurfaceY;
        public RadioButton rdbSurfaceX;
        private CheckBox cbxCreateBinding_Lattice;
        private Panel panel3;
        private System.ComponentModel.Container components;

        #endregion

        /// <summary>
        /// InitializeComponent must run first, because the wrappers below take the text boxes and
        /// picture boxes it creates.
        /// </summary>
        public VertexAlignCtrl(AnimationDesignForm mainForm, VertexModControl parent)
		{
            InitializeComponent();            

            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            this.parent = parent;            
            // The control starts hidden and is shown by whoever hosts it.
            this.Visible = false;

            // Neither radius accepts negative values, while the snap offset below does, so a point
            // can be moved to either side of the surface.
            this.nTxtSphereRadius = new NumericalTextBox(this.txtSphereRadius, this.mainForm);
            this.nTxtSphereRadius.allowNegative = false;
            this.nTxtSphereRadius.pureNumericalOnly = false;

            this.nTxtCylinderRadius = new NumericalTextBox(this.txtCylinderRadius, this.mainForm);
            this.nTxtCylinderRadius.allowNegative = false;
            this.nTxtCylinderRadius.pureNumericalOnly = false;

            this.nTxtSnapOffset = new NumericalTextBox(this.txtOffset, this.mainForm);
            this.nTxtSnapOffset.allowNegative = true;
            this.nTxtSnapOffset.pureNumericalOnly = false;


            this.nTxtPairProjOffset = new NTxtUnitPair(mainForm,
                this.txtWholeMeshAlignOffset, this.ctrlScaleWidth,
                8, 4, true, null, null, null);
            // Sets a starting value of 0, matching the "0" text the designer puts in the box.
            this.nTxtPairProjOffset.Value = 0;


            this.nTxtPairLatticeOffset = new NTxtUnitPair(mainForm,
                 this.txtLatticeOffset, this.ptxLatticeOffset,
                 8, 4, true, null, null, null);
            this.nTxtPairLatticeOffset.Value = 0;


            this.cbxApply.Click += new System.EventHandler(this.cbxAlignApply_Click);
            new CheckBoxTwin(this.cbxApply, new System.EventHandler(this.cbxAlignApply_Click));
            new CheckBoxTwin(this.cbxApply2, new System.EventHandler(this.cbxApply2_Click));
            new CheckBoxTwin(this.cbxApplyLatticeAlign, new System.EventHandler(this.cbxApplyLatticeAlign_Click));
            new CheckBoxTwin(this.cbxApplyWholeMesh, new System.EventHandler(this.cbxApplyWholeMesh_Click)
                );
		}


        public void OnActivate()
        {

        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VertexAlignCtrl));
            this.gbxMain = new System.Windows.Forms.GroupBox();
            this.gbxLatticeSpline = new System.Windows.Forms.GroupBox();
            this.cbxCreateBinding_Lattice = new System.Windows.Forms.CheckBox();
            this.cbxNoProjectLattice = new System.Windows.Forms.CheckBox();
            this.panelOut_Lattice = new System.Windows.Forms.Panel();
            this.panelIn_Lattice = new System.Windows.Forms.Panel();
            this.cbxApplyLatticeAlign = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtLatticeOffset = new System.Windows.Forms.TextBox();
            this.ptxLatticeOffset = new System.Windows.Forms.PictureBox();
            this.gbxWholeMeshSurfaceAlignment = new System.Windows.Forms.GroupBox();
            this.cbxCreateBinding = new System.Windows.Forms.CheckBox();
            this.cbxNoDeform = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.rdbWrapAndProject = new System.Windows.Forms.RadioButton();
            this.rdbProjectOnly = new System.Windows.Forms.RadioButton();
            this.panelCurvatureConform = new System.Windows.Forms.Panel();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.rdbZDirOnly = new System.Windows.Forms.RadioButton();
            this.rdbXDirOnly = new System.Windows.Forms.RadioButton();
            this.cbxNoProject = new System.Windows.Forms.CheckBox();
            this.panelOut_Mesh = new System.Windows.Forms.Panel();
            this.panelIn_Mesh = new System.Windows.Forms.Panel();
            this.cbxApplyWholeMesh = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.nudDeformResolution = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.txtWholeMeshAlignOffset = new System.Windows.Forms.TextBox();
            this.ctrlScaleWidth = new System.Windows.Forms.PictureBox();
            this.gbxSurfaceAlignment = new System.Windows.Forms.GroupBox();
            this.rdbSurfaceZ = new System.Windows.Forms.RadioButton();
            this.rdbSurfaceY = new System.Windows.Forms.RadioButton();
            this.rdbSurfaceX = new System.Windows.Forms.RadioButton();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblProcessPos = new System.Windows.Forms.Label();
            this.rdbViewDir = new System.Windows.Forms.RadioButton();
            this.rdbVertexNormalDir = new System.Windows.Forms.RadioButton();
            this.cbxApply2 = new System.Windows.Forms.CheckBox();
            this.gbxTransform = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdbXCylinder = new System.Windows.Forms.RadioButton();
            this.rdbZCylinder = new System.Windows.Forms.RadioButton();
            this.rdbYCylinder = new System.Windows.Forms.RadioButton();
            this.rdbYZ = new System.Windows.Forms.RadioButton();
            this.txtCylinderRadius = new System.Windows.Forms.TextBox();
            this.lblSphere = new System.Windows.Forms.Label();
            this.rdbCylinder = new System.Windows.Forms.RadioButton();
            this.rdbScr = new System.Windows.Forms.RadioButton();
            this.lblCylinder = new System.Windows.Forms.Label();
            this.rdbZX = new System.Windows.Forms.RadioButton();
            this.txtSphereRadius = new System.Windows.Forms.TextBox();
            this.rdbXY = new System.Windows.Forms.RadioButton();
            this.rdbZ = new System.Windows.Forms.RadioButton();
            this.rdbSphere = new System.Windows.Forms.RadioButton();
            this.rdbY = new System.Windows.Forms.RadioButton();
            this.rdbFlipX = new System.Windows.Forms.RadioButton();
            this.rdbX = new System.Windows.Forms.RadioButton();
            this.rdbFlipY = new System.Windows.Forms.RadioButton();
            this.rdbFlipZ = new System.Windows.Forms.RadioButton();
            this.rdbSavedTransform = new System.Windows.Forms.RadioButton();
            this.rdbCurrentTransform = new System.Windows.Forms.RadioButton();
            this.cbxApply = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbxMain.SuspendLayout();
            this.gbxLatticeSpline.SuspendLayout();
            this.panelOut_Lattice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ptxLatticeOffset)).BeginInit();
            this.gbxWholeMeshSurfaceAlignment.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelCurvatureConform.SuspendLayout();
            this.panelOut_Mesh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudDeformResolution)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).BeginInit();
            this.gbxSurfaceAlignment.SuspendLayout();
            this.gbxTransform.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxMain
            // 
            this.gbxMain.Controls.Add(this.gbxLatticeSpline);
            this.gbxMain.Controls.Add(this.gbxWholeMeshSurfaceAlignment);
            this.gbxMain.Controls.Add(this.gbxSurfaceAlignment);
            this.gbxMain.Controls.Add(this.gbxTransform);
            this.gbxMain.Location = new System.Drawing.Point(0, 0);
            this.gbxMain.Name = "gbxMain";
            this.gbxMain.Size = new System.Drawing.Size(192, 800);
            this.gbxMain.TabIndex = 158;
            this.gbxMain.TabStop = false;
            // 
            // gbxLatticeSpline
            // 
            this.gbxLatticeSpline.Controls.Add(this.cbxCreateBinding_Lattice);
            this.gbxLatticeSpline.Controls.Add(this.cbxNoProjectLattice);
            this.gbxLatticeSpline.Controls.Add(this.panelOut_Lattice);
            this.gbxLatticeSpline.Controls.Add(this.cbxApplyLatticeAlign);
            this.gbxLatticeSpline.Controls.Add(this.label7);
            this.gbxLatticeSpline.Controls.Add(this.txtLatticeOffset);
            this.gbxLatticeSpline.Controls.Add(this.ptxLatticeOffset);
            this.gbxLatticeSpline.Location = new System.Drawing.Point(5, 638);
            this.gbxLatticeSpline.Name = "gbxLatticeSpline";
            this.gbxLatticeSpline.Size = new System.Drawing.Size(183, 155);
            this.gbxLatticeSpline.TabIndex = 168;
            this.gbxLatticeSpline.TabStop = false;
            this.gbxLatticeSpline.Text = "Lattice Spline-Surface Deform";
            // 
            // cbxCreateBinding_Lattice
            // 
            this.cbxCreateBinding_Lattice.Checked = true;
            this.cbxCreateBinding_Lattice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCreateBinding_Lattice.Location = new System.Drawing.Point(15, 71);
            this.cbxCreateBinding_Lattice.Name = "cbxCreateBinding_Lattice";
            this.cbxCreateBinding_Lattice.Size = new System.Drawing.Size(94, 17);
            this.cbxCreateBinding_Lattice.TabIndex = 176;
            this.cbxCreateBinding_Lattice.Text = "Create binding";
            this.cbxCreateBinding_Lattice.UseVisualStyleBackColor = true;
            // 
            // cbxNoProjectLattice
            // 
            this.cbxNoProjectLattice.Location = new System.Drawing.Point(15, 48);
            this.cbxNoProjectLattice.Name = "cbxNoProjectLattice";
            this.cbxNoProjectLattice.Size = new System.Drawing.Size(127, 17);
            this.cbxNoProjectLattice.TabIndex = 175;
            this.cbxNoProjectLattice.Text = "No surface projection";
            this.cbxNoProjectLattice.UseVisualStyleBackColor = true;
            // 
            // panelOut_Lattice
            // 
            this.panelOut_Lattice.BackColor = System.Drawing.Color.Gray;
            this.panelOut_Lattice.Controls.Add(this.panelIn_Lattice);
            this.panelOut_Lattice.Location = new System.Drawing.Point(4, 98);
            this.panelOut_Lattice.Name = "panelOut_Lattice";
            this.panelOut_Lattice.Size = new System.Drawing.Size(173, 16);
            this.panelOut_Lattice.TabIndex = 174;
            this.panelOut_Lattice.Visible = false;
            // 
            // panelIn_Lattice
            // 
            this.panelIn_Lattice.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_Lattice.Location = new System.Drawing.Point(0, 0);
            this.panelIn_Lattice.Name = "panelIn_Lattice";
            this.panelIn_Lattice.Size = new System.Drawing.Size(82, 16);
            this.panelIn_Lattice.TabIndex = 174;
            // 
            // cbxApplyLatticeAlign
            // 
            this.cbxApplyLatticeAlign.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApplyLatticeAlign.AutoCheck = false;
            this.cbxApplyLatticeAlign.Location = new System.Drawing.Point(56, 119);
            this.cbxApplyLatticeAlign.Name = "cbxApplyLatticeAlign";
            this.cbxApplyLatticeAlign.Size = new System.Drawing.Size(72, 24);
            this.cbxApplyLatticeAlign.TabIndex = 171;
            this.cbxApplyLatticeAlign.Text = "Apply";
            this.cbxApplyLatticeAlign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxApplyLatticeAlign.Click += new System.EventHandler(this.cbxApplyLatticeAlign_Click);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(13, 24);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 13);
            this.label7.TabIndex = 165;
            this.label7.Text = "Offset";
            // 
            // txtLatticeOffset
            // 
            this.txtLatticeOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLatticeOffset.Location = new System.Drawing.Point(65, 22);
            this.txtLatticeOffset.Name = "txtLatticeOffset";
            this.txtLatticeOffset.Size = new System.Drawing.Size(112, 20);
            this.txtLatticeOffset.TabIndex = 163;
            this.txtLatticeOffset.Text = "0";
            // 
            // ptxLatticeOffset
            // 
            this.ptxLatticeOffset.Image = ((System.Drawing.Image)(resources.GetObject("ptxLatticeOffset.Image")));
            this.ptxLatticeOffset.Location = new System.Drawing.Point(182, 19);
            this.ptxLatticeOffset.Name = "ptxLatticeOffset";
            this.ptxLatticeOffset.Size = new System.Drawing.Size(10, 20);
            this.ptxLatticeOffset.TabIndex = 164;
            this.ptxLatticeOffset.TabStop = false;
            this.ptxLatticeOffset.Visible = false;
            // 
            // gbxWholeMeshSurfaceAlignment
            // 
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.cbxCreateBinding);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.cbxNoDeform);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.panel2);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.cbxNoProject);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.panelOut_Mesh);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.cbxApplyWholeMesh);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.label2);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.nudDeformResolution);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.label4);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.txtWholeMeshAlignOffset);
            this.gbxWholeMeshSurfaceAlignment.Controls.Add(this.ctrlScaleWidth);
            this.gbxWholeMeshSurfaceAlignment.Location = new System.Drawing.Point(5, 359);
            this.gbxWholeMeshSurfaceAlignment.Name = "gbxWholeMeshSurfaceAlignment";
            this.gbxWholeMeshSurfaceAlignment.Size = new System.Drawing.Size(183, 272);
            this.gbxWholeMeshSurfaceAlignment.TabIndex = 167;
            this.gbxWholeMeshSurfaceAlignment.TabStop = false;
            this.gbxWholeMeshSurfaceAlignment.Text = "Object Surface Deform";
            // 
            // cbxCreateBinding
            // 
            this.cbxCreateBinding.Checked = true;
            this.cbxCreateBinding.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCreateBinding.Location = new System.Drawing.Point(9, 147);
            this.cbxCreateBinding.Name = "cbxCreateBinding";
            this.cbxCreateBinding.Size = new System.Drawing.Size(94, 17);
            this.cbxCreateBinding.TabIndex = 175;
            this.cbxCreateBinding.Text = "Create binding";
            this.cbxCreateBinding.UseVisualStyleBackColor = true;
            // 
            // cbxNoDeform
            // 
            this.cbxNoDeform.Location = new System.Drawing.Point(9, 125);
            this.cbxNoDeform.Name = "cbxNoDeform";
            this.cbxNoDeform.Size = new System.Drawing.Size(75, 17);
            this.cbxNoDeform.TabIndex = 174;
            this.cbxNoDeform.Text = "No deform";
            this.cbxNoDeform.UseVisualStyleBackColor = true;
            this.cbxNoDeform.CheckedChanged += new System.EventHandler(this.cbxNoDeform_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.rdbWrapAndProject);
            this.panel2.Controls.Add(this.rdbProjectOnly);
            this.panel2.Controls.Add(this.panelCurvatureConform);
            this.panel2.Location = new System.Drawing.Point(6, 22);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(171, 77);
            this.panel2.TabIndex = 172;
            // 
            // rdbWrapAndProject
            // 
            this.rdbWrapAndProject.Checked = true;
            this.rdbWrapAndProject.Location = new System.Drawing.Point(3, 3);
            this.rdbWrapAndProject.Name = "rdbWrapAndProject";
            this.rdbWrapAndProject.Size = new System.Drawing.Size(151, 17);
            this.rdbWrapAndProject.TabIndex = 166;
            this.rdbWrapAndProject.TabStop = true;
            this.rdbWrapAndProject.Text = "Surface curvature conform";
            this.rdbWrapAndProject.UseVisualStyleBackColor = true;
            this.rdbWrapAndProject.CheckedChanged += new System.EventHandler(this.rdbWrapAndProject_CheckedChanged);
            // 
            // rdbProjectOnly
            // 
            this.rdbProjectOnly.Location = new System.Drawing.Point(3, 51);
            this.rdbProjectOnly.Name = "rdbProjectOnly";
            this.rdbProjectOnly.Size = new System.Drawing.Size(132, 17);
            this.rdbProjectOnly.TabIndex = 167;
            this.rdbProjectOnly.TabStop = true;
            this.rdbProjectOnly.Text = "Y direction project only";
            this.rdbProjectOnly.UseVisualStyleBackColor = true;
            // 
            // panelCurvatureConform
            // 
            this.panelCurvatureConform.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCurvatureConform.Controls.Add(this.radioButton3);
            this.panelCurvatureConform.Controls.Add(this.rdbZDirOnly);
            this.panelCurvatureConform.Controls.Add(this.rdbXDirOnly);
            this.panelCurvatureConform.Location = new System.Drawing.Point(15, 22);
            this.panelCurvatureConform.Name = "panelCurvatureConform";
            this.panelCurvatureConform.Size = new System.Drawing.Size(150, 23);
            this.panelCurvatureConform.TabIndex = 172;
            // 
            // radioButton3
            // 
            this.radioButton3.Checked = true;
            this.radioButton3.Location = new System.Drawing.Point(5, 2);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(39, 17);
            this.radioButton3.TabIndex = 171;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "XZ";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // rdbZDirOnly
            // 
            this.rdbZDirOnly.Location = new System.Drawing.Point(108, 2);
            this.rdbZDirOnly.Name = "rdbZDirOnly";
            this.rdbZDirOnly.Size = new System.Drawing.Size(32, 17);
            this.rdbZDirOnly.TabIndex = 170;
            this.rdbZDirOnly.Text = "Z";
            this.rdbZDirOnly.UseVisualStyleBackColor = true;
            // 
            // rdbXDirOnly
            // 
            this.rdbXDirOnly.Location = new System.Drawing.Point(61, 2);
            this.rdbXDirOnly.Name = "rdbXDirOnly";
            this.rdbXDirOnly.Size = new System.Drawing.Size(32, 17);
            this.rdbXDirOnly.TabIndex = 169;
            this.rdbXDirOnly.Text = "X";
            this.rdbXDirOnly.UseVisualStyleBackColor = true;
            // 
            // cbxNoProject
            // 
            this.cbxNoProject.Location = new System.Drawing.Point(9, 103);
            this.cbxNoProject.Name = "cbxNoProject";
            this.cbxNoProject.Size = new System.Drawing.Size(127, 17);
            this.cbxNoProject.TabIndex = 172;
            this.cbxNoProject.Text = "No surface projection";
            this.cbxNoProject.UseVisualStyleBackColor = true;
            // 
            // panelOut_Mesh
            // 
            this.panelOut_Mesh.BackColor = System.Drawing.Color.Gray;
            this.panelOut_Mesh.Controls.Add(this.panelIn_Mesh);
            this.panelOut_Mesh.Location = new System.Drawing.Point(5, 221);
            this.panelOut_Mesh.Name = "panelOut_Mesh";
            this.panelOut_Mesh.Size = new System.Drawing.Size(173, 16);
            this.panelOut_Mesh.TabIndex = 173;
            this.panelOut_Mesh.Visible = false;
            // 
            // panelIn_Mesh
            // 
            this.panelIn_Mesh.BackColor = System.Drawing.Color.Cyan;
            this.panelIn_Mesh.Location = new System.Drawing.Point(0, 0);
            this.panelIn_Mesh.Name = "panelIn_Mesh";
            this.panelIn_Mesh.Size = new System.Drawing.Size(82, 16);
            this.panelIn_Mesh.TabIndex = 174;
            // 
            // cbxApplyWholeMesh
            // 
            this.cbxApplyWholeMesh.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApplyWholeMesh.AutoCheck = false;
            this.cbxApplyWholeMesh.Location = new System.Drawing.Point(56, 240);
            this.cbxApplyWholeMesh.Name = "cbxApplyWholeMesh";
            this.cbxApplyWholeMesh.Size = new System.Drawing.Size(72, 24);
            this.cbxApplyWholeMesh.TabIndex = 171;
            this.cbxApplyWholeMesh.Text = "Apply";
            this.cbxApplyWholeMesh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxApplyWholeMesh.Click += new System.EventHandler(this.cbxApplyWholeMesh_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 196);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 13);
            this.label2.TabIndex = 169;
            this.label2.Text = "Deform resolution";
            // 
            // nudDeformResolution
            // 
            this.nudDeformResolution.Location = new System.Drawing.Point(121, 194);
            this.nudDeformResolution.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.nudDeformResolution.Name = "nudDeformResolution";
            this.nudDeformResolution.Size = new System.Drawing.Size(55, 20);
            this.nudDeformResolution.TabIndex = 167;
            this.nudDeformResolution.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(13, 171);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 13);
            this.label4.TabIndex = 165;
            this.label4.Text = "Project offset";
            // 
            // txtWholeMeshAlignOffset
            // 
            this.txtWholeMeshAlignOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWholeMeshAlignOffset.Location = new System.Drawing.Point(93, 169);
            this.txtWholeMeshAlignOffset.Name = "txtWholeMeshAlignOffset";
            this.txtWholeMeshAlignOffset.Size = new System.Drawing.Size(84, 20);
            this.txtWholeMeshAlignOffset.TabIndex = 163;
            this.txtWholeMeshAlignOffset.Text = "0";
            // 
            // ctrlScaleWidth
            // 
            this.ctrlScaleWidth.Image = ((System.Drawing.Image)(resources.GetObject("ctrlScaleWidth.Image")));
            this.ctrlScaleWidth.Location = new System.Drawing.Point(182, 132);
            this.ctrlScaleWidth.Name = "ctrlScaleWidth";
            this.ctrlScaleWidth.Size = new System.Drawing.Size(10, 20);
            this.ctrlScaleWidth.TabIndex = 164;
            this.ctrlScaleWidth.TabStop = false;
            this.ctrlScaleWidth.Visible = false;
            // 
            // gbxSurfaceAlignment
            // 
            this.gbxSurfaceAlignment.Controls.Add(this.rdbSurfaceZ);
            this.gbxSurfaceAlignment.Controls.Add(this.rdbSurfaceY);
            this.gbxSurfaceAlignment.Controls.Add(this.rdbSurfaceX);
            this.gbxSurfaceAlignment.Controls.Add(this.txtOffset);
            this.gbxSurfaceAlignment.Controls.Add(this.label1);
            this.gbxSurfaceAlignment.Controls.Add(this.lblProcessPos);
            this.gbxSurfaceAlignment.Controls.Add(this.rdbViewDir);
            this.gbxSurfaceAlignment.Controls.Add(this.rdbVertexNormalDir);
            this.gbxSurfaceAlignment.Controls.Add(this.cbxApply2);
            this.gbxSurfaceAlignment.Location = new System.Drawing.Point(5, 235);
            this.gbxSurfaceAlignment.Name = "gbxSurfaceAlignment";
            this.gbxSurfaceAlignment.Size = new System.Drawing.Size(183, 118);
            this.gbxSurfaceAlignment.TabIndex = 160;
            this.gbxSurfaceAlignment.TabStop = false;
            this.gbxSurfaceAlignment.Text = "Surface Alignment";
            // 
            // rdbSurfaceZ
            // 
            this.rdbSurfaceZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSurfaceZ.Location = new System.Drawing.Point(120, 40);
            this.rdbSurfaceZ.Name = "rdbSurfaceZ";
            this.rdbSurfaceZ.Size = new System.Drawing.Size(32, 16);
            this.rdbSurfaceZ.TabIndex = 171;
            this.rdbSurfaceZ.Text = "Z";
            // 
            // rdbSurfaceY
            // 
            this.rdbSurfaceY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSurfaceY.Location = new System.Drawing.Point(70, 40);
            this.rdbSurfaceY.Name = "rdbSurfaceY";
            this.rdbSurfaceY.Size = new System.Drawing.Size(32, 16);
            this.rdbSurfaceY.TabIndex = 170;
            this.rdbSurfaceY.Text = "Y";
            // 
            // rdbSurfaceX
            // 
            this.rdbSurfaceX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSurfaceX.Location = new System.Drawing.Point(20, 40);
            this.rdbSurfaceX.Name = "rdbSurfaceX";
            this.rdbSurfaceX.Size = new System.Drawing.Size(32, 16);
            this.rdbSurfaceX.TabIndex = 169;
            this.rdbSurfaceX.Text = "X";
            // 
            // txtOffset
            // 
            this.txtOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOffset.Location = new System.Drawing.Point(65, 60);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(106, 20);
            this.txtOffset.TabIndex = 168;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(17, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 167;
            this.label1.Text = "Offset";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblProcessPos
            // 
            this.lblProcessPos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblProcessPos.Location = new System.Drawing.Point(5, 89);
            this.lblProcessPos.Name = "lblProcessPos";
            this.lblProcessPos.Size = new System.Drawing.Size(49, 23);
            this.lblProcessPos.TabIndex = 160;
            this.lblProcessPos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblProcessPos.Visible = false;
            // 
            // rdbViewDir
            // 
            this.rdbViewDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbViewDir.Location = new System.Drawing.Point(104, 21);
            this.rdbViewDir.Name = "rdbViewDir";
            this.rdbViewDir.Size = new System.Drawing.Size(47, 17);
            this.rdbViewDir.TabIndex = 159;
            this.rdbViewDir.Text = "View";
            // 
            // rdbVertexNormalDir
            // 
            this.rdbVertexNormalDir.Checked = true;
            this.rdbVertexNormalDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbVertexNormalDir.Location = new System.Drawing.Point(20, 21);
            this.rdbVertexNormalDir.Name = "rdbVertexNormalDir";
            this.rdbVertexNormalDir.Size = new System.Drawing.Size(57, 17);
            this.rdbVertexNormalDir.TabIndex = 158;
            this.rdbVertexNormalDir.TabStop = true;
            this.rdbVertexNormalDir.Text = "Normal";
            // 
            // cbxApply2
            // 
            this.cbxApply2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApply2.AutoCheck = false;
            this.cbxApply2.Location = new System.Drawing.Point(56, 88);
            this.cbxApply2.Name = "cbxApply2";
            this.cbxApply2.Size = new System.Drawing.Size(72, 24);
            this.cbxApply2.TabIndex = 157;
            this.cbxApply2.Text = "Apply";
            this.cbxApply2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxApply2.Click += new System.EventHandler(this.cbxApply2_Click);
            // 
            // gbxTransform
            // 
            this.gbxTransform.Controls.Add(this.panel3);
            this.gbxTransform.Controls.Add(this.rdbSavedTransform);
            this.gbxTransform.Controls.Add(this.rdbCurrentTransform);
            this.gbxTransform.Controls.Add(this.cbxApply);
            this.gbxTransform.Location = new System.Drawing.Point(5, 10);
            this.gbxTransform.Name = "gbxTransform";
            this.gbxTransform.Size = new System.Drawing.Size(183, 219);
            this.gbxTransform.TabIndex = 159;
            this.gbxTransform.TabStop = false;
            this.gbxTransform.Text = "Transform Alignment";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.panel1);
            this.panel3.Controls.Add(this.rdbYZ);
            this.panel3.Controls.Add(this.txtCylinderRadius);
            this.panel3.Controls.Add(this.lblSphere);
            this.panel3.Controls.Add(this.rdbCylinder);
            this.panel3.Controls.Add(this.rdbScr);
            this.panel3.Controls.Add(this.lblCylinder);
            this.panel3.Controls.Add(this.rdbZX);
            this.panel3.Controls.Add(this.txtSphereRadius);
            this.panel3.Controls.Add(this.rdbXY);
            this.panel3.Controls.Add(this.rdbZ);
            this.panel3.Controls.Add(this.rdbSphere);
            this.panel3.Controls.Add(this.rdbY);
            this.panel3.Controls.Add(this.rdbFlipX);
            this.panel3.Controls.Add(this.rdbX);
            this.panel3.Controls.Add(this.rdbFlipY);
            this.panel3.Controls.Add(this.rdbFlipZ);
            this.panel3.Location = new System.Drawing.Point(6, 15);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(171, 158);
            this.panel3.TabIndex = 174;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdbXCylinder);
            this.panel1.Controls.Add(this.rdbZCylinder);
            this.panel1.Controls.Add(this.rdbYCylinder);
            this.panel1.Location = new System.Drawing.Point(23, 130);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(137, 19);
            this.panel1.TabIndex = 173;
            // 
            // rdbXCylinder
            // 
            this.rdbXCylinder.Checked = true;
            this.rdbXCylinder.Enabled = false;
            this.rdbXCylinder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbXCylinder.Location = new System.Drawing.Point(3, 2);
            this.rdbXCylinder.Name = "rdbXCylinder";
            this.rdbXCylinder.Size = new System.Drawing.Size(31, 16);
            this.rdbXCylinder.TabIndex = 170;
            this.rdbXCylinder.TabStop = true;
            this.rdbXCylinder.Text = "X";
            // 
            // rdbZCylinder
            // 
            this.rdbZCylinder.Enabled = false;
            this.rdbZCylinder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbZCylinder.Location = new System.Drawing.Point(91, 2);
            this.rdbZCylinder.Name = "rdbZCylinder";
            this.rdbZCylinder.Size = new System.Drawing.Size(31, 16);
            this.rdbZCylinder.TabIndex = 172;
            this.rdbZCylinder.Text = "Z";
            // 
            // rdbYCylinder
            // 
            this.rdbYCylinder.Enabled = false;
            this.rdbYCylinder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbYCylinder.Location = new System.Drawing.Point(47, 2);
            this.rdbYCylinder.Name = "rdbYCylinder";
            this.rdbYCylinder.Size = new System.Drawing.Size(31, 16);
            this.rdbYCylinder.TabIndex = 171;
            this.rdbYCylinder.Text = "Y";
            // 
            // rdbYZ
            // 
            this.rdbYZ.Checked = true;
            this.rdbYZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbYZ.Location = new System.Drawing.Point(8, 7);
            this.rdbYZ.Name = "rdbYZ";
            this.rdbYZ.Size = new System.Drawing.Size(80, 16);
            this.rdbYZ.TabIndex = 151;
            this.rdbYZ.TabStop = true;
            this.rdbYZ.Text = "Y Z  Plane";
            // 
            // txtCylinderRadius
            // 
            this.txtCylinderRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCylinderRadius.Enabled = false;
            this.txtCylinderRadius.Location = new System.Drawing.Point(86, 108);
            this.txtCylinderRadius.Name = "txtCylinderRadius";
            this.txtCylinderRadius.Size = new System.Drawing.Size(78, 20);
            this.txtCylinderRadius.TabIndex = 169;
            // 
            // lblSphere
            // 
            this.lblSphere.Enabled = false;
            this.lblSphere.Location = new System.Drawing.Point(72, 86);
            this.lblSphere.Name = "lblSphere";
            this.lblSphere.Size = new System.Drawing.Size(8, 16);
            this.lblSphere.TabIndex = 159;
            this.lblSphere.Text = "r";
            this.lblSphere.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbCylinder
            // 
            this.rdbCylinder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCylinder.Location = new System.Drawing.Point(8, 110);
            this.rdbCylinder.Name = "rdbCylinder";
            this.rdbCylinder.Size = new System.Drawing.Size(59, 16);
            this.rdbCylinder.TabIndex = 167;
            this.rdbCylinder.Text = "Cylinder";
            this.rdbCylinder.CheckedChanged += new System.EventHandler(this.rdbSphere_CheckedChanged);
            // 
            // rdbScr
            // 
            this.rdbScr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbScr.Location = new System.Drawing.Point(88, 23);
            this.rdbScr.Name = "rdbScr";
            this.rdbScr.Size = new System.Drawing.Size(67, 16);
            this.rdbScr.TabIndex = 157;
            this.rdbScr.Text = "Screen";
            // 
            // lblCylinder
            // 
            this.lblCylinder.Enabled = false;
            this.lblCylinder.Location = new System.Drawing.Point(72, 108);
            this.lblCylinder.Name = "lblCylinder";
            this.lblCylinder.Size = new System.Drawing.Size(8, 16);
            this.lblCylinder.TabIndex = 168;
            this.lblCylinder.Text = "r";
            this.lblCylinder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // rdbZX
            // 
            this.rdbZX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbZX.Location = new System.Drawing.Point(88, 7);
            this.rdbZX.Name = "rdbZX";
            this.rdbZX.Size = new System.Drawing.Size(80, 16);
            this.rdbZX.TabIndex = 150;
            this.rdbZX.Text = "Z X  Plane";
            // 
            // txtSphereRadius
            // 
            this.txtSphereRadius.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSphereRadius.Enabled = false;
            this.txtSphereRadius.Location = new System.Drawing.Point(86, 86);
            this.txtSphereRadius.Name = "txtSphereRadius";
            this.txtSphereRadius.Size = new System.Drawing.Size(78, 20);
            this.txtSphereRadius.TabIndex = 166;
            // 
            // rdbXY
            // 
            this.rdbXY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbXY.Location = new System.Drawing.Point(8, 23);
            this.rdbXY.Name = "rdbXY";
            this.rdbXY.Size = new System.Drawing.Size(80, 16);
            this.rdbXY.TabIndex = 149;
            this.rdbXY.Text = "X Y  Plane";
            // 
            // rdbZ
            // 
            this.rdbZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbZ.Location = new System.Drawing.Point(108, 41);
            this.rdbZ.Name = "rdbZ";
            this.rdbZ.Size = new System.Drawing.Size(32, 16);
            this.rdbZ.TabIndex = 165;
            this.rdbZ.Text = "Z";
            // 
            // rdbSphere
            // 
            this.rdbSphere.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSphere.Location = new System.Drawing.Point(8, 88);
            this.rdbSphere.Name = "rdbSphere";
            this.rdbSphere.Size = new System.Drawing.Size(59, 16);
            this.rdbSphere.TabIndex = 158;
            this.rdbSphere.Text = "Sphere";
            this.rdbSphere.CheckedChanged += new System.EventHandler(this.rdbSphere_CheckedChanged);
            // 
            // rdbY
            // 
            this.rdbY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbY.Location = new System.Drawing.Point(58, 41);
            this.rdbY.Name = "rdbY";
            this.rdbY.Size = new System.Drawing.Size(32, 16);
            this.rdbY.TabIndex = 164;
            this.rdbY.Text = "Y";
            // 
            // rdbFlipX
            // 
            this.rdbFlipX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbFlipX.Location = new System.Drawing.Point(8, 62);
            this.rdbFlipX.Name = "rdbFlipX";
            this.rdbFlipX.Size = new System.Drawing.Size(52, 16);
            this.rdbFlipX.TabIndex = 160;
            this.rdbFlipX.Text = "Flip X";
            // 
            // rdbX
            // 
            this.rdbX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbX.Location = new System.Drawing.Point(8, 41);
            this.rdbX.Name = "rdbX";
            this.rdbX.Size = new System.Drawing.Size(32, 16);
            this.rdbX.TabIndex = 163;
            this.rdbX.Text = "X";
            // 
            // rdbFlipY
            // 
            this.rdbFlipY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbFlipY.Location = new System.Drawing.Point(58, 62);
            this.rdbFlipY.Name = "rdbFlipY";
            this.rdbFlipY.Size = new System.Drawing.Size(52, 16);
            this.rdbFlipY.TabIndex = 161;
            this.rdbFlipY.Text = "Flip Y";
            // 
            // rdbFlipZ
            // 
            this.rdbFlipZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbFlipZ.Location = new System.Drawing.Point(108, 62);
            this.rdbFlipZ.Name = "rdbFlipZ";
            this.rdbFlipZ.Size = new System.Drawing.Size(52, 16);
            this.rdbFlipZ.TabIndex = 162;
            this.rdbFlipZ.Text = "Flip Z";
            // 
            // rdbSavedTransform
            // 
            this.rdbSavedTransform.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbSavedTransform.Location = new System.Drawing.Point(8, 195);
            this.rdbSavedTransform.Name = "rdbSavedTransform";
            this.rdbSavedTransform.Size = new System.Drawing.Size(113, 16);
            this.rdbSavedTransform.TabIndex = 160;
            this.rdbSavedTransform.Text = "Saved transform";
            // 
            // rdbCurrentTransform
            // 
            this.rdbCurrentTransform.Checked = true;
            this.rdbCurrentTransform.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rdbCurrentTransform.Location = new System.Drawing.Point(8, 179);
            this.rdbCurrentTransform.Name = "rdbCurrentTransform";
            this.rdbCurrentTransform.Size = new System.Drawing.Size(113, 16);
            this.rdbCurrentTransform.TabIndex = 159;
            this.rdbCurrentTransform.TabStop = true;
            this.rdbCurrentTransform.Text = "Current transform";
            // 
            // cbxApply
            // 
            this.cbxApply.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxApply.AutoCheck = false;
            this.cbxApply.Location = new System.Drawing.Point(124, 185);
            this.cbxApply.Name = "cbxApply";
            this.cbxApply.Size = new System.Drawing.Size(53, 24);
            this.cbxApply.TabIndex = 156;
            this.cbxApply.Text = "Apply";
            this.cbxApply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(4, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(184, 171);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // VertexAlignCtrl
            // 
            this.Controls.Add(this.gbxMain);
            this.Name = "VertexAlignCtrl";
            this.Size = new System.Drawing.Size(192, 846);
            this.gbxMain.ResumeLayout(false);
            this.gbxLatticeSpline.ResumeLayout(false);
            this.gbxLatticeSpline.PerformLayout();
            this.panelOut_Lattice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ptxLatticeOffset)).EndInit();
            this.gbxWholeMeshSurfaceAlignment.ResumeLayout(false);
            this.gbxWholeMeshSurfaceAlignment.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panelCurvatureConform.ResumeLayout(false);
            this.panelOut_Mesh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudDeformResolution)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrlScaleWidth)).EndInit();
            this.gbxSurfaceAlignment.ResumeLayout(false);
            this.gbxSurfaceAlignment.PerformLayout();
            this.gbxTransform.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// In subobject mode all four groups are enabled; outside it only the two deform groups
        /// stay usable.
        /// </summary>
        public void UpdateUI(bool isSubobjectMode)
        {
            this.gbxTransform.Enabled = isSubobjectMode;
            this.gbxSurfaceAlignment.Enabled = isSubobjectMode;

            this.gbxWholeMeshSurfaceAlignment.Enabled = true ;

            this.gbxLatticeSpline.Enabled = true;
        }

        /// <summary>
        /// Leaves only the object-surface deform group usable.
        /// </summary>
        public void UpdateUI_WholeMesh()
        {
            this.gbxTransform.Enabled = false;
            this.gbxSurfaceAlignment.Enabled = false;

            this.gbxWholeMeshSurfaceAlignment.Enabled = true ;

            this.gbxLatticeSpline.Enabled = false;
        }

        /// <summary>
        /// Leaves only the lattice spline-surface group usable.
        /// </summary>
        public void UpdateUI_LatticeSpline()
        {
            this.gbxTransform.Enabled = false;
            this.gbxSurfaceAlignment.Enabled = false;

            this.gbxWholeMeshSurfaceAlignment.Enabled = false;

            this.gbxLatticeSpline.Enabled = true ;
        }

        /// <summary>
        /// Wired to both rdbSphere and rdbCylinder, so it recomputes both sets of inputs from both
        /// buttons; switching from sphere to cylinder raises it twice, and each run leaves the same
        /// final state.
        /// </summary>
        private void rdbSphere_CheckedChanged(object sender, System.EventArgs e)
        {
            this.nTxtSphereRadius.Enabled = this.rdbSphere.Checked;
            this.lblSphere.Enabled = this.rdbSphere.Checked;

            this.nTxtCylinderRadius.Enabled = this.rdbCylinder.Checked;
            this.lblCylinder.Enabled = this.rdbCylinder.Checked;
            this.rdbXCylinder.Enabled = this.rdbCylinder.Checked;
            this.rdbYCylinder.Enabled = this.rdbCylinder.Checked;
            this.rdbZCylinder.Enabled = this.rdbCylinder.Checked;
        }

        private void cbxAlignApply_Click(object sender, System.EventArgs e)
        {
            Apply(true, null);              
        }
        private void cbxApply2_Click(object sender, System.EventArgs e)
        {
            Apply(false, null);
        }


        /// <summary>
        /// All the plane, axis, screen, flip, sphere and cylinder radios are children of panel3 and
        /// form one group, so at most one of planeIndex and flipIndex is set. For example, with
        /// Flip Y checked planeIndex stays -1 and flipIndex becomes 1; with Sphere or Cylinder
        /// checked both stay -1.
        /// </summary>
        public void Apply(bool transformAlignment, ReferenceVector3 snapPtIn)
        {            
            int planeIndex = -1;
            int flipIndex = -1;
            if (this.rdbYZ.Checked)
            {
                planeIndex = 0;
            }
            else if (this.rdbZX.Checked)
            {
                planeIndex = 1;
            }
            else if (this.rdbXY.Checked)
            {
                planeIndex = 2;
            }
            else if (rdbScr.Checked)
            {
                planeIndex = 3;
            }
            else if (rdbX.Checked)
            {
                planeIndex = 4;
            }
            else if (rdbY.Checked)
            {
                planeIndex = 5;
            }
            else if (rdbZ.Checked)
            {
                planeIndex = 6;
            }
            else if (this.rdbFlipX.Checked)
            {
                flipIndex = 0;
            }
            else if (this.rdbFlipY.Checked)
            {
                flipIndex = 1;
            }
            else if (this.rdbFlipZ.Checked)
            {
                flipIndex = 2;
            }

            // The cylinder axis radios are a separate group inside panel1, with X checked by
            // default, which leaves the value at 0.
            int cylinderAxis = 0;
            if (this.rdbYCylinder.Checked)
            {
                cylinderAxis = 1;
            }
            if (this.rdbZCylinder.Checked)
            {
                cylinderAxis = 2;
            }

            if (alingVerticesToPlane != null)
            {
                // The sphere radius, cylinder radius and snap offset are read on every call, even
                // when their modes are not selected; snapPtIn is passed through unchanged.
                alingVerticesToPlane(transformAlignment,planeIndex, this.rdbCurrentTransform.Checked, flipIndex,
                    (float)this.nTxtSphereRadius.Value, this.rdbVertexNormalDir.Checked,
                    this.rdbSurfaceX.Checked, rdbSurfaceY.Checked, rdbSurfaceZ.Checked, snapPtIn, rdbCylinder.Checked, (float)nTxtCylinderRadius.Value,
                    cylinderAxis,
                    (float)this.nTxtSnapOffset.Value, null);
            }
        }

        /// <summary>
        /// Only the three NumericalTextBox wrappers are refreshed here; the two NTxtUnitPair
        /// offsets are left as they are.
        /// </summary>
        internal void OnPreferenceCustomized()
        {
            nTxtSphereRadius.RefreshDisplay();
            nTxtCylinderRadius.RefreshDisplay();
            nTxtSnapOffset.RefreshDisplay();
        }

        /// <summary>
        /// The X, Z and XZ sub-options apply only to curvature conform, so their panel is disabled
        /// while Y direction project only is selected.
        /// </summary>
        private void rdbWrapAndProject_CheckedChanged(object sender, EventArgs e)
        {
            this.panelCurvatureConform.Enabled = this.rdbWrapAndProject.Checked;
        }

        private void cbxNoDeform_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment enables or disables the projection checkbox, the offset box
            // and the resolution control together, opposite to No deform.
            this.cbxNoProject.Enabled = this.txtWholeMeshAlignOffset.Enabled = nudDeformResolution.Enabled = !cbxNoDeform.Checked;
        }

        /// <summary>
        /// Only forwards the click; the receiver reads this control's properties to get the deform
        /// options.
        /// </summary>
        private void cbxApplyWholeMesh_Click(object sender, EventArgs e)
        {
            if (this.cbxApplyWholeMeshClick != null)
            {
                this.cbxApplyWholeMeshClick(sender, e);
            }
        }

        /// <summary>
        /// Forwards the lattice Apply click in the same way; the receiver reads latticeOffset,
        /// noSurfaceProjectLattice and createBinding_Lattice.
        /// </summary>
        private void cbxApplyLatticeAlign_Click(object sender, EventArgs e)
        {
            if (this.cbxApplyLatticeAlignClick != null)
            {
                this.cbxApplyLatticeAlignClick(sender, e);
            }
        }


    }
}
