/*
 * A docked panel with two tabs, one listing saved transforms and one listing workplanes. The
 * control holds no matrices or workplane data itself: button clicks, selection changes, renames
 * and checkbox changes are forwarded through the public delegate fields that the host assigns, and
 * the host pushes names back with UpdateList and UpdateWorkplaneList. The transform tab keeps
 * transformNames and sizes parallel to the list box items. Selecting exactly one item enables
 * renaming, and selecting exactly two enables the interpolation controls. The two input-space
 * checkboxes exclude each other, and SetSizeEventControl must be called only once the control has
 * a Parent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using LanlaNor;
using DevExpress.XtraBars.Docking;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// A control that allows the user to build a list of named transforms and interpolates
	/// between the selected ones.
	/// </summary>
	public class TransformListControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Each button passes its own flag pair: btnSave passes (false, false),
        /// btnSaveSelectedTransform passes (true, false) and btnSaveWorkPlaneTransform passes
        /// (false, true). Every delegate field is null-checked before it is invoked, so leaving one
        /// unassigned just disables that action.
        /// </summary>
        public delegate void SaveTransform(bool selected, bool workplaneMatrx);
        public SaveTransform saveTransform = null;

        /// <summary>
        /// Receives a freshly built list of the selected indices plus the interpolation value,
        /// which ranges from 0 to 1 in steps of 0.1, shows 3 decimals and starts at 0.5.
        /// </summary>
        public delegate void SetSelectedMatrixFromList(ArrayList selectedIndices, float interpolationValue);
        public SetSelectedMatrixFromList setSelectedMatrixFromList = null;

        /// <summary>
        /// Called only after the trimmed new name has been checked as non-empty and as different,
        /// ignoring case, from every other transform name.
        /// </summary>
        public delegate void RenameTransform(string name, int index);
        public RenameTransform renameTransform = null;

        /// <summary>
        /// Receives the selected indices, which may be an empty list when nothing is selected.
        /// </summary>
        public delegate void DeleteTransforms(ArrayList selectedIndices);
        public DeleteTransforms deleteTransforms = null;

        /// <summary>
        /// Invoked only while at least one transform is selected.
        /// </summary>
        public delegate void PerformTransformAligning();
        public PerformTransformAligning performTransformAligning = null;

        /// <summary>
        /// Raised whenever either input-space checkbox changes. It is also raised after each
        /// selection or interpolation update while the saved-transform box is checked.
        /// </summary>
        public delegate void OnInputSpaceChanged();
        public OnInputSpaceChanged onInputSpaceChanged = null;

        public delegate void SaveWorkplane();
        public SaveWorkplane saveWorkplane = null;

        /// <summary>
        /// Workplane renames are validated against the list box item text, because that list shows
        /// plain names with no size suffix.
        /// </summary>
        public delegate void RenameWorkplane(string name, int index);
        public RenameWorkplane renameWorkplane = null;

        public delegate void DeleteWorkplanes(ArrayList selectedIndices);
        public DeleteWorkplanes deleteWorkplanes;

        /// <summary>
        /// Called with a single index only when exactly one workplane is selected. The selection is
        /// cleared afterwards.
        /// </summary>
        public delegate void RestoreWorkplane(int index);
        public RestoreWorkplane restoreWorkplane = null;

        public delegate void OnWorkplaneListSelectionChanged(ArrayList selectedIndices);
        public OnWorkplaneListSelectionChanged onWorkplaneListSelectionChanged = null;

        private ToolTip toolTip1;

        /// <summary>
        /// Writing this property goes through Checked, so a real change runs the CheckedChanged
        /// handler, which raises onInputSpaceChanged and may uncheck the workplane box.
        /// </summary>
        public bool UseSavedTransformAsInputSpace 
        {
            get { return cbxUseSavedTransformAsInputSpace.Checked; }
            set { cbxUseSavedTransformAsInputSpace.Checked = value; }
        }

        public bool UseWorkplaneAsInputSpace
        {
            get { return cbxUseWorkplaneAsInputSpace.Checked; }
            set { cbxUseWorkplaneAsInputSpace.Checked = value; }
        }


        /// <summary>
        /// The main nud control that allows the user to type in a value or
        /// change it by dragging it or scrolling it.
        /// </summary>
        private NudCtrlPair nudCtrlPair;

        /// <summary>
        /// Raw transform names, index-aligned with listBxNames. Renames and duplicate checks read
        /// from here because the list box text can carry a size suffix.
        /// </summary>
        private ArrayList transformNames = new ArrayList();
        /// <summary>
        /// Parallel to transformNames. Each entry is either null or a ReferenceVector3 whose vector
        /// is shown as the size suffix.
        /// </summary>
        private ArrayList sizes = new ArrayList();
        /// <summary>
        /// Trimmed name box text captured when the box gains focus. On losing focus it is used to
        /// detect an edit and to restore the text if the rename is rejected.
        /// </summary>
        private string nameSave = string.Empty;
        private string workplaneNameSave = string.Empty;

        public System.Windows.Forms.Panel gbxVertexSoftSelection;
        protected System.Windows.Forms.Button btnDelete;
        protected System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label lblInterpulation;
        private AnimationDesignForm mainForm;

        private AnimationDesignGraphicWindow graphicWindow { get { return (AnimationDesignGraphicWindow)mainForm.graphicWindow; } }
        protected System.Windows.Forms.Panel panelParent;
        protected System.Windows.Forms.Panel panelChild;
        protected System.Windows.Forms.NumericUpDown nudInterpolation;
        protected System.Windows.Forms.TextBox txtName;
        protected System.Windows.Forms.ListBox listBxNames;
        private CheckBox cbxUseSavedTransformAsInputSpace;
        protected System.Windows.Forms.Button btnClearSelection;
        private System.Windows.Forms.Button btnSaveSelectedTransform;
        protected System.Windows.Forms.Button btnSaveWorkPlaneTransform;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private System.Windows.Forms.Button btnSaveWorkplane;
        protected System.Windows.Forms.Button btnRestoreWorkplane;
        protected System.Windows.Forms.Button btnDeleteWorkplane;
        protected System.Windows.Forms.ListBox listBxWorkplaneNames;
        protected System.Windows.Forms.TextBox txtWorkplaneName;
        protected System.Windows.Forms.Button btnClearWorkplaneSelection;
        public System.Windows.Forms.CheckBox cbxUseWorkplaneAsInputSpace;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run first so that the controls exist before they are wired. All
        /// three NudCtrlPair notifications go to the same handler, and the focus handlers are
        /// attached here because the designer wires only KeyDown on the name boxes.
        /// </summary>
        public TransformListControl(AnimationDesignForm mainForm) : base()
        {
            InitializeComponent();
            this.mainForm = mainForm;

            this.mainForm.SetShiftFocusControl(this);

            LanlaNor.AbstractGraphicWindow.AddToolTipControl(toolTip1);

            nudCtrlPair = new NudCtrlPair(nudInterpolation, panelParent, panelChild, 0, true);
            nudCtrlPair.onValueChanged += new NudCtrlPair.OnValueChanged(OnNudCtrlValueChanged);
            nudCtrlPair.onScrolled += new NudCtrlPair.OnScrolled(OnNudCtrlValueChanged);
            nudCtrlPair.onInputValueChanged += new NudCtrlPair.OnInputValueChanged(OnNudCtrlValueChanged);

            txtName.GotFocus += new EventHandler(txtName_GotFocus);
            txtName.LostFocus += new EventHandler(txtName_LostFocus);

            txtWorkplaneName.GotFocus += new EventHandler(txtWorkplaneName_GotFocus);
            txtWorkplaneName.LostFocus += new EventHandler(txtWorkplaneName_LostFocus);

            CheckBoxTwin.Create(new Control[] 
            { btnApply, btnClearSelection, btnClearWorkplaneSelection, btnDelete, btnDeleteWorkplane, 
                btnRestoreWorkplane, btnSave, btnSaveSelectedTransform, btnSaveWorkplane, btnSaveWorkPlaneTransform});
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1, before base disposal.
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxVertexSoftSelection = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cbxUseWorkplaneAsInputSpace = new System.Windows.Forms.CheckBox();
            this.btnClearWorkplaneSelection = new System.Windows.Forms.Button();
            this.btnSaveWorkplane = new System.Windows.Forms.Button();
            this.btnRestoreWorkplane = new System.Windows.Forms.Button();
            this.btnDeleteWorkplane = new System.Windows.Forms.Button();
            this.listBxWorkplaneNames = new System.Windows.Forms.ListBox();
            this.txtWorkplaneName = new System.Windows.Forms.TextBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSaveWorkPlaneTransform = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnSaveSelectedTransform = new System.Windows.Forms.Button();
            this.nudInterpolation = new System.Windows.Forms.NumericUpDown();
            this.btnClearSelection = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.cbxUseSavedTransformAsInputSpace = new System.Windows.Forms.CheckBox();
            this.lblInterpulation = new System.Windows.Forms.Label();
            this.listBxNames = new System.Windows.Forms.ListBox();
            this.panelParent = new System.Windows.Forms.Panel();
            this.panelChild = new System.Windows.Forms.Panel();
            this.txtName = new System.Windows.Forms.TextBox();
            this.gbxVertexSoftSelection.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterpolation)).BeginInit();
            this.panelParent.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxVertexSoftSelection
            // 
            this.gbxVertexSoftSelection.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gbxVertexSoftSelection.Controls.Add(this.tabControl1);
            this.gbxVertexSoftSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxVertexSoftSelection.Location = new System.Drawing.Point(0, 0);
            this.gbxVertexSoftSelection.Name = "gbxVertexSoftSelection";
            this.gbxVertexSoftSelection.Size = new System.Drawing.Size(220, 520);
            this.gbxVertexSoftSelection.TabIndex = 135;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ItemSize = new System.Drawing.Size(58, 18);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(218, 518);
            this.tabControl1.TabIndex = 145;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cbxUseWorkplaneAsInputSpace);
            this.tabPage2.Controls.Add(this.btnClearWorkplaneSelection);
            this.tabPage2.Controls.Add(this.btnSaveWorkplane);
            this.tabPage2.Controls.Add(this.btnRestoreWorkplane);
            this.tabPage2.Controls.Add(this.btnDeleteWorkplane);
            this.tabPage2.Controls.Add(this.listBxWorkplaneNames);
            this.tabPage2.Controls.Add(this.txtWorkplaneName);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(210, 492);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Workplane List";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // cbxUseWorkplaneAsInputSpace
            // 
            this.cbxUseWorkplaneAsInputSpace.Location = new System.Drawing.Point(12, 8);
            this.cbxUseWorkplaneAsInputSpace.Name = "cbxUseWorkplaneAsInputSpace";
            this.cbxUseWorkplaneAsInputSpace.Size = new System.Drawing.Size(169, 17);
            this.cbxUseWorkplaneAsInputSpace.TabIndex = 151;
            this.cbxUseWorkplaneAsInputSpace.Text = "Use workplane as input space";
            this.cbxUseWorkplaneAsInputSpace.UseVisualStyleBackColor = true;
            this.cbxUseWorkplaneAsInputSpace.CheckedChanged += new System.EventHandler(this.cbxUseWorkplaneAsInputSpace_CheckedChanged);
            // 
            // btnClearWorkplaneSelection
            // 
            this.btnClearWorkplaneSelection.Location = new System.Drawing.Point(12, 106);
            this.btnClearWorkplaneSelection.Name = "btnClearWorkplaneSelection";
            this.btnClearWorkplaneSelection.Size = new System.Drawing.Size(178, 23);
            this.btnClearWorkplaneSelection.TabIndex = 150;
            this.btnClearWorkplaneSelection.Text = "Clear Selection";
            this.btnClearWorkplaneSelection.UseVisualStyleBackColor = true;
            this.btnClearWorkplaneSelection.Click += new System.EventHandler(this.btnClearWorkplaneSelection_Click);
            // 
            // btnSaveWorkplane
            // 
            this.btnSaveWorkplane.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSaveWorkplane.Location = new System.Drawing.Point(12, 31);
            this.btnSaveWorkplane.Name = "btnSaveWorkplane";
            this.btnSaveWorkplane.Size = new System.Drawing.Size(178, 23);
            this.btnSaveWorkplane.TabIndex = 145;
            this.btnSaveWorkplane.Text = "Save Current Workplane";
            this.btnSaveWorkplane.UseVisualStyleBackColor = true;
            this.btnSaveWorkplane.Click += new System.EventHandler(this.btnSaveWorkplane_Click);
            // 
            // btnRestoreWorkplane
            // 
            this.btnRestoreWorkplane.Location = new System.Drawing.Point(12, 77);
            this.btnRestoreWorkplane.Name = "btnRestoreWorkplane";
            this.btnRestoreWorkplane.Size = new System.Drawing.Size(178, 23);
            this.btnRestoreWorkplane.TabIndex = 146;
            this.btnRestoreWorkplane.Text = "Apply Settings";
            this.btnRestoreWorkplane.Click += new System.EventHandler(this.btnRestoreWorkplane_Click);
            // 
            // btnDeleteWorkplane
            // 
            this.btnDeleteWorkplane.Location = new System.Drawing.Point(12, 54);
            this.btnDeleteWorkplane.Name = "btnDeleteWorkplane";
            this.btnDeleteWorkplane.Size = new System.Drawing.Size(178, 23);
            this.btnDeleteWorkplane.TabIndex = 149;
            this.btnDeleteWorkplane.Text = "Delete Selected Workplanes";
            this.btnDeleteWorkplane.UseVisualStyleBackColor = true;
            this.btnDeleteWorkplane.Click += new System.EventHandler(this.btnDeleteWorkplane_Click);
            // 
            // listBxWorkplaneNames
            // 
            this.listBxWorkplaneNames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBxWorkplaneNames.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBxWorkplaneNames.FormattingEnabled = true;
            this.listBxWorkplaneNames.Location = new System.Drawing.Point(3, 158);
            this.listBxWorkplaneNames.Name = "listBxWorkplaneNames";
            this.listBxWorkplaneNames.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBxWorkplaneNames.Size = new System.Drawing.Size(204, 314);
            this.listBxWorkplaneNames.TabIndex = 147;
            this.listBxWorkplaneNames.SelectedIndexChanged += new System.EventHandler(this.listBxWorkplaneNames_SelectedIndexChanged);
            // 
            // txtWorkplaneName
            // 
            this.txtWorkplaneName.BackColor = System.Drawing.Color.Gainsboro;
            this.txtWorkplaneName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtWorkplaneName.Enabled = false;
            this.txtWorkplaneName.Location = new System.Drawing.Point(4, 133);
            this.txtWorkplaneName.Name = "txtWorkplaneName";
            this.txtWorkplaneName.Size = new System.Drawing.Size(194, 20);
            this.txtWorkplaneName.TabIndex = 148;
            this.txtWorkplaneName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtWorkplaneName_KeyDown);
            // 
            // tabPage1
            // 
            this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage1.Controls.Add(this.btnSave);
            this.tabPage1.Controls.Add(this.btnSaveWorkPlaneTransform);
            this.tabPage1.Controls.Add(this.btnApply);
            this.tabPage1.Controls.Add(this.btnSaveSelectedTransform);
            this.tabPage1.Controls.Add(this.nudInterpolation);
            this.tabPage1.Controls.Add(this.btnClearSelection);
            this.tabPage1.Controls.Add(this.btnDelete);
            this.tabPage1.Controls.Add(this.cbxUseSavedTransformAsInputSpace);
            this.tabPage1.Controls.Add(this.lblInterpulation);
            this.tabPage1.Controls.Add(this.listBxNames);
            this.tabPage1.Controls.Add(this.panelParent);
            this.tabPage1.Controls.Add(this.txtName);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(0);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(210, 492);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Transform List";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSave.Location = new System.Drawing.Point(11, 29);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(178, 23);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "Save Current Transform";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnSaveWorkPlaneTransform
            // 
            this.btnSaveWorkPlaneTransform.Location = new System.Drawing.Point(11, 75);
            this.btnSaveWorkPlaneTransform.Name = "btnSaveWorkPlaneTransform";
            this.btnSaveWorkPlaneTransform.Size = new System.Drawing.Size(178, 23);
            this.btnSaveWorkPlaneTransform.TabIndex = 144;
            this.btnSaveWorkPlaneTransform.Text = "Save Workplane Transform";
            this.btnSaveWorkPlaneTransform.UseVisualStyleBackColor = true;
            this.btnSaveWorkPlaneTransform.Click += new System.EventHandler(this.btnSaveWorkPlaneTransform_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(11, 125);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(178, 23);
            this.btnApply.TabIndex = 7;
            this.btnApply.Text = "Perform Aligning";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnSaveSelectedTransform
            // 
            this.btnSaveSelectedTransform.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSaveSelectedTransform.Location = new System.Drawing.Point(11, 52);
            this.btnSaveSelectedTransform.Name = "btnSaveSelectedTransform";
            this.btnSaveSelectedTransform.Size = new System.Drawing.Size(178, 23);
            this.btnSaveSelectedTransform.TabIndex = 143;
            this.btnSaveSelectedTransform.Text = "Save Selected Transform";
            this.btnSaveSelectedTransform.UseVisualStyleBackColor = true;
            this.btnSaveSelectedTransform.Click += new System.EventHandler(this.btnSaveSelectedTransform_Click);
            // 
            // nudInterpolation
            // 
            this.nudInterpolation.DecimalPlaces = 3;
            this.nudInterpolation.Enabled = false;
            this.nudInterpolation.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudInterpolation.Location = new System.Drawing.Point(98, 156);
            this.nudInterpolation.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudInterpolation.Name = "nudInterpolation";
            this.nudInterpolation.Size = new System.Drawing.Size(65, 20);
            this.nudInterpolation.TabIndex = 138;
            this.nudInterpolation.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            // 
            // btnClearSelection
            // 
            this.btnClearSelection.Location = new System.Drawing.Point(11, 199);
            this.btnClearSelection.Name = "btnClearSelection";
            this.btnClearSelection.Size = new System.Drawing.Size(178, 23);
            this.btnClearSelection.TabIndex = 142;
            this.btnClearSelection.Text = "Clear Selection";
            this.btnClearSelection.UseVisualStyleBackColor = true;
            this.btnClearSelection.Click += new System.EventHandler(this.btnClearSelection_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(11, 98);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(178, 23);
            this.btnDelete.TabIndex = 8;
            this.btnDelete.Text = "Delete Selected Transforms";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // cbxUseSavedTransformAsInputSpace
            // 
            this.cbxUseSavedTransformAsInputSpace.Location = new System.Drawing.Point(11, 7);
            this.cbxUseSavedTransformAsInputSpace.Name = "cbxUseSavedTransformAsInputSpace";
            this.cbxUseSavedTransformAsInputSpace.Size = new System.Drawing.Size(117, 17);
            this.cbxUseSavedTransformAsInputSpace.TabIndex = 141;
            this.cbxUseSavedTransformAsInputSpace.Text = "Use as input space";
            this.cbxUseSavedTransformAsInputSpace.UseVisualStyleBackColor = true;
            this.cbxUseSavedTransformAsInputSpace.CheckedChanged += new System.EventHandler(this.cbxUseAsInputSpace_CheckedChanged);
            // 
            // lblInterpulation
            // 
            this.lblInterpulation.Enabled = false;
            this.lblInterpulation.Location = new System.Drawing.Point(29, 158);
            this.lblInterpulation.Name = "lblInterpulation";
            this.lblInterpulation.Size = new System.Drawing.Size(65, 13);
            this.lblInterpulation.TabIndex = 140;
            this.lblInterpulation.Text = "Interpolation";
            // 
            // listBxNames
            // 
            this.listBxNames.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBxNames.BackColor = System.Drawing.Color.Gray;
            this.listBxNames.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBxNames.FormattingEnabled = true;
            this.listBxNames.Location = new System.Drawing.Point(2, 248);
            this.listBxNames.Name = "listBxNames";
            this.listBxNames.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBxNames.Size = new System.Drawing.Size(204, 223);
            this.listBxNames.TabIndex = 7;
            this.listBxNames.SelectedIndexChanged += new System.EventHandler(this.listBxNames_SelectedIndexChanged);
            // 
            // panelParent
            // 
            this.panelParent.BackColor = System.Drawing.Color.Gray;
            this.panelParent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelParent.Controls.Add(this.panelChild);
            this.panelParent.Enabled = false;
            this.panelParent.Location = new System.Drawing.Point(11, 178);
            this.panelParent.Name = "panelParent";
            this.panelParent.Size = new System.Drawing.Size(178, 16);
            this.panelParent.TabIndex = 139;
            // 
            // panelChild
            // 
            this.panelChild.BackColor = System.Drawing.Color.PowderBlue;
            this.panelChild.Location = new System.Drawing.Point(0, 0);
            this.panelChild.Name = "panelChild";
            this.panelChild.Size = new System.Drawing.Size(96, 16);
            this.panelChild.TabIndex = 6;
            // 
            // txtName
            // 
            this.txtName.BackColor = System.Drawing.Color.Gainsboro;
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Enabled = false;
            this.txtName.Location = new System.Drawing.Point(3, 225);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(194, 20);
            this.txtName.TabIndex = 8;
            this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
            // 
            // TransformListControl
            // 
            this.Controls.Add(this.gbxVertexSoftSelection);
            this.MinimumSize = new System.Drawing.Size(220, 520);
            this.Name = "TransformListControl";
            this.Size = new System.Drawing.Size(220, 520);
            this.gbxVertexSoftSelection.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudInterpolation)).EndInit();
            this.panelParent.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// this.Parent is dereferenced directly, so this must not be called before the control is
        /// parented. The immediate Parent_SizeChanged call sizes the control once without waiting
        /// for a resize. dp is optional; when given, a change in its visibility clears both
        /// selections.
        /// </summary>
        public void SetSizeEventControl(DockPanel dp)
        {
            this.Parent.SizeChanged += new EventHandler(Parent_SizeChanged);
            Parent_SizeChanged(null, null);
            if (dp != null)
            {
                dp.VisibilityChanged += new VisibilityChangedEventHandler(dp_VisibilityChanged);
            }
        }

        /// <summary>
        /// Clearing through SelectedIndex raises the list boxes' selection events when a selection
        /// existed, so the host is told about the empty selection and both name boxes are disabled.
        /// </summary>
        private void dp_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            btnClearSelection_Click(null, null);
            btnClearWorkplaneSelection_Click(null, null);
        }

        /// <summary>
        /// Fits the control to the parent's client area but never below MinimumSize, which is
        /// 220x520. For example, a parent of 180x600 gives 220x600.
        /// </summary>
        private void Parent_SizeChanged(object sender, System.EventArgs e)
        {
            if (this.Parent != null)
            {
                this.Size = new Size(Math.Max(this.MinimumSize.Width, this.Parent.ClientSize.Width),
                    Math.Max(this.MinimumSize.Height, this.Parent.ClientSize.Height));
                this.Parent.PerformLayout();
            }
        }

        /// <summary>
        /// sizes must have at least as many entries as names, because sizes[a] is read for each
        /// name. The list box and both backing lists are cleared together to keep them
        /// index-aligned.
        /// </summary>
        public void UpdateList(ArrayList names, ArrayList sizes, int indexToSelect)
        {
            listBxNames.Items.Clear();
            transformNames.Clear();
            this.sizes.Clear();

            for (int a = 0; a < names.Count; a++)
            {
                string name = (string)names[a];
                transformNames.Add(name);
                this.sizes.Add(sizes[a]);

                // The display text is the name plus an optional "    (X x Y x Z)" suffix built
                // from unit strings. The raw name stays in transformNames.
                string trueName = name;
                if (null != sizes[a])
                {
                    Vector3 size = ((ReferenceVector3)sizes[a]).v;
                    trueName += "    (" + My3DUtil.ConvertFloatValueToUnitString(size.X) + " x " + My3DUtil.ConvertFloatValueToUnitString(size.Y) + " x " + My3DUtil.ConvertFloatValueToUnitString(size.Z) + ")";
  
                }


                listBxNames.Items.Add(trueName);
            }
            // An out-of-range indexToSelect, including -1, leaves nothing selected.
            if (indexToSelect > -1 && indexToSelect < listBxNames.Items.Count)
            {
                listBxNames.SelectedIndex = indexToSelect;
            }
            else
            {
                listBxNames.SelectedIndex = -1;
            }
            // Called explicitly because setting SelectedIndex to its current value, such as -1
            // right after Clear, raises no event. Without this call the host and the name box
            // would keep stale state. When an index is actually selected, the handler may
            // therefore run twice.
            listBxNames_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Rebuilds each item's text from the stored names and sizes in place, so the suffix
        /// reflects the current output of ConvertFloatValueToUnitString without changing the item
        /// count or the selection. It relies on UpdateList having kept the item count equal to
        /// transformNames.Count.
        /// </summary>
        public void RefreshContents()
        {
            for (int a = 0; a < transformNames.Count; a++)
            {
                string name = (string)transformNames[a];


                if (null != sizes[a])
                {
                    Vector3 size = ((ReferenceVector3)sizes[a]).v;
                    name += "    (" + My3DUtil.ConvertFloatValueToUnitString(size.X) + " x " + My3DUtil.ConvertFloatValueToUnitString(size.Y) + " x " + My3DUtil.ConvertFloatValueToUnitString(size.Z) + ")";

                }

                listBxNames.Items[a] = name;
            }
        }

        /// <summary>
        /// These three methods set Checked rather than calling the handlers, so the CheckedChanged
        /// logic, including the mutual exclusion, runs only on a real change.
        /// </summary>
        public void ToggleUseWorkplaneAsInputSpace()
        {
            cbxUseWorkplaneAsInputSpace.Checked = !cbxUseWorkplaneAsInputSpace.Checked;
        }

        public void TurnOnWorkplaneAsInputSpace()
        {
            cbxUseWorkplaneAsInputSpace.Checked = true;
        }

        public void TurnOffWorkplaneAsInputSpace()
        {
            cbxUseWorkplaneAsInputSpace.Checked = false;
        }

        /// <summary>
        /// Copies SelectedIndices into a new ArrayList so the host gets a snapshot that is separate
        /// from the list box's live collection. Because onInputSpaceChanged is raised inside the
        /// null check, it is skipped whenever setSelectedMatrixFromList is unassigned.
        /// </summary>
        private void UpdateSelectedMatrix()
        {
            if (setSelectedMatrixFromList != null)
            {
                ArrayList selectedIndices = new ArrayList();
                if (listBxNames.SelectedIndices != null)
                {
                    foreach (int index in listBxNames.SelectedIndices)
                    {
                        selectedIndices.Add(index);
                    }
                }
                // The interpolation value is passed even when the interpolation controls are
                // disabled, so the host receives the last value shown.
                setSelectedMatrixFromList(selectedIndices, (float)nudInterpolation.Value);
                if (cbxUseSavedTransformAsInputSpace.Checked && onInputSpaceChanged != null)
                {
                    onInputSpaceChanged();
                }
            }
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (saveTransform != null)
            {
                saveTransform(false, false);
            }
        }

        private void btnSaveSelectedTransform_Click(object sender, System.EventArgs e)
        {
            if (saveTransform != null)
            {
                saveTransform(true, false);
            }
        }

        private void btnSaveWorkPlaneTransform_Click(object sender, System.EventArgs e)
        {
            if (saveTransform != null)
            {
                saveTransform(false, true);
            }
        }

        private void btnClearSelection_Click(object sender, System.EventArgs e)
        {
            listBxNames.SelectedIndex=-1;
        }

        /// <summary>
        /// The host is notified before the name box and interpolation controls are updated. One
        /// selected item enables the name box, two selected items enable the interpolation
        /// controls, and three or more enable neither.
        /// </summary>
        private void listBxNames_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateSelectedMatrix();
            if (listBxNames.SelectedIndices != null && listBxNames.SelectedIndices.Count == 1)
            {
                txtName.Text = (string)transformNames[listBxNames.SelectedIndices[0]];
                txtName.Enabled = true;
            }
            else
            {
                txtName.Text = string.Empty;
                txtName.Enabled = false;
            }

            if (listBxNames.SelectedIndices != null && listBxNames.SelectedIndices.Count == 2)
            {
                lblInterpulation.Enabled = true;
                nudInterpolation.Enabled = true;
                panelParent.Enabled = true;
            }
            else
            {
                lblInterpulation.Enabled = false;
                nudInterpolation.Enabled = false;
                panelParent.Enabled = false;
            }
        }

        /// <summary>
        /// Shared target for typed, scrolled and changed values from the interpolation control.
        /// Each of them resends the selection with the new value.
        /// </summary>
        private void OnNudCtrlValueChanged()
        {
            UpdateSelectedMatrix();
        }

        private void txtName_GotFocus(object sender, System.EventArgs e)
        {
            nameSave = txtName.Text.Trim();
        }

        /// <summary>
        /// Nothing happens if the trimmed text equals the value captured on focus. For example,
        /// with the names "A" and "B" and index 0 selected, typing " b " trims to "b", which
        /// matches "B" ignoring case, so the rename is rejected, the text reverts to "A" and focus
        /// returns to the box. An empty name is rejected the same way.
        /// </summary>
        private void txtName_LostFocus(object sender, System.EventArgs e)
        {
            string newName = txtName.Text.Trim();
            if (newName != nameSave)
            {
                bool changeMade = false;
                if (newName != string.Empty && listBxNames.SelectedIndices != null &&
                        listBxNames.SelectedIndices.Count == 1)
                {
                    int index = listBxNames.SelectedIndices[0];
                    if (index > -1 && index < listBxNames.Items.Count)
                    {
                        bool good = true;
                        // The loop bound is the item count, but names are read from
                        // transformNames; this works because the two lists are kept parallel.
                        for (int a = 0; a < listBxNames.Items.Count; a++)
                        {
                            if (a != index)
                            {
                                if (string.Compare(newName, (string)transformNames[a], true) == 0)
                                {
                                    good = false;
                                    break;
                                }
                            }
                        }
                        if (good)
                        {
                            // changeMade is set even if renameTransform is unassigned, so a valid
                            // name is left in the box rather than reverted.
                            changeMade = true;
                            if (renameTransform != null)
                            {
                                renameTransform(newName, index);
                            }
                        }
                    }
                }
                if (!changeMade)
                {
                    txtName.Text = nameSave;
                    txtName.SelectAll();
                    txtName.Focus();
                }
            }
        }

        /// <summary>
        /// The delete delegate is invoked even with an empty selection, passing an empty list.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (deleteTransforms != null)
            {
                ArrayList indices = new ArrayList();
                if (listBxNames.SelectedIndices != null)
                {
                    foreach (int index in listBxNames.SelectedIndices)
                    {
                        indices.Add(index);
                    }
                }
                deleteTransforms(indices);
            }
        }

        /// <summary>
        /// The selection count is checked here, but the aligning delegate itself receives no
        /// arguments.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            if (listBxNames.SelectedIndices != null && listBxNames.SelectedIndices.Count > 0)
            {
                if (performTransformAligning != null)
                {
                    performTransformAligning();
                }
            }
        }

        /// <summary>
        /// The host is notified first, and then unchecking the other box runs that box's handler,
        /// which notifies a second time. For example, with the workplane box checked, checking this
        /// box raises onInputSpaceChanged, unchecks the workplane box, and that handler raises it
        /// again; the cascade stops there because the workplane box is now unchecked.
        /// </summary>
        private void cbxUseAsInputSpace_CheckedChanged(object sender, System.EventArgs e)
        {
            if (onInputSpaceChanged != null)
            {
                onInputSpaceChanged();
            }
            if (cbxUseSavedTransformAsInputSpace.Checked)
            {
                cbxUseWorkplaneAsInputSpace.Checked = false;
            }
        }

        /// <summary>
        /// Mirror of the saved-transform handler. At most one of the two boxes is left checked
        /// after either handler runs.
        /// </summary>
        private void cbxUseWorkplaneAsInputSpace_CheckedChanged(object sender, System.EventArgs e)
        {
            if (onInputSpaceChanged != null)
            {
                onInputSpaceChanged();
            }
            if (cbxUseWorkplaneAsInputSpace.Checked)
            {
                cbxUseSavedTransformAsInputSpace.Checked = false;
            }
        }

        /// <summary>
        /// Builds a snapshot of the selected workplane indices, as UpdateSelectedMatrix does for
        /// transforms. It is skipped when no handler is assigned.
        /// </summary>
        private void UpdateOnWorkplaneSelectionChanged()
        {
            if (onWorkplaneListSelectionChanged != null)
            {
                ArrayList selectedIndices = new ArrayList();
                if (listBxWorkplaneNames.SelectedIndices != null)
                {
                    foreach (int index in listBxWorkplaneNames.SelectedIndices)
                    {
                        selectedIndices.Add(index);
                    }
                }
                onWorkplaneListSelectionChanged(selectedIndices);
            }
        }

        /// <summary>
        /// Each entry in names is cast to string by the foreach. Unlike UpdateList, this method
        /// does not call the selection handler itself, so notifications and name-box updates come
        /// only from events that the list box raises.
        /// </summary>
        public void UpdateWorkplaneList(ArrayList names, int indexToSelect)
        {
            listBxWorkplaneNames.Items.Clear();

            foreach (string name in names)
            {
                listBxWorkplaneNames.Items.Add(name);
            }

            if (indexToSelect > -1 && indexToSelect < listBxWorkplaneNames.Items.Count)
            {
                listBxWorkplaneNames.SelectedIndex = indexToSelect;
            }
            else
            {
                listBxWorkplaneNames.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Saving passes no arguments; the host decides what the current workplane is.
        /// </summary>
        private void btnSaveWorkplane_Click(object sender, System.EventArgs e)
        {
            if (saveWorkplane != null)
            {
                saveWorkplane();
            }
        }

        /// <summary>
        /// As with transforms, the delete delegate may receive an empty list.
        /// </summary>
        private void btnDeleteWorkplane_Click(object sender, System.EventArgs e)
        {
            if (deleteWorkplanes != null)
            {
                ArrayList indices = new ArrayList();
                if (listBxWorkplaneNames.SelectedIndices != null)
                {
                    foreach (int index in listBxWorkplaneNames.SelectedIndices)
                    {
                        indices.Add(index);
                    }
                }
                deleteWorkplanes(indices);
            }
        }

        /// <summary>
        /// After the restore, clearing the selection raises a selection change, so the host
        /// receives an empty list and the name box is disabled.
        /// </summary>
        private void btnRestoreWorkplane_Click(object sender, System.EventArgs e)
        {
            if (restoreWorkplane != null)
            {
                if (listBxWorkplaneNames.SelectedIndices != null && listBxWorkplaneNames.SelectedIndices.Count == 1)
                {
                    restoreWorkplane(listBxWorkplaneNames.SelectedIndices[0]);
                    listBxWorkplaneNames.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Captures the trimmed name so that a rejected rename can be reverted.
        /// </summary>
        private void txtWorkplaneName_GotFocus(object sender, EventArgs e)
        {
            workplaneNameSave = txtWorkplaneName.Text.Trim();
        }

        /// <summary>
        /// Same validation as the transform rename. Because the check compares against list box
        /// text directly, a name that differs from another only by case is rejected.
        /// </summary>
        private void txtWorkplaneName_LostFocus(object sender, EventArgs e)
        {
            string newName =  txtWorkplaneName.Text.Trim();
            if (newName != workplaneNameSave)
            {
                bool changeMade = false;
                if (newName != string.Empty && listBxWorkplaneNames.SelectedIndices != null &&
                        listBxWorkplaneNames.SelectedIndices.Count == 1)
                {
                    int index = listBxWorkplaneNames.SelectedIndices[0];
                    if (index > -1 && index < listBxWorkplaneNames.Items.Count)
                    {
                        bool good = true;
                        for (int a = 0; a < listBxWorkplaneNames.Items.Count; a++)
                        {
                            if (a != index)
                            {
                                if (string.Compare(newName, (string)listBxWorkplaneNames.Items[a], true) == 0)
                                {
                                    good = false;
                                    break;
                                }
                            }
                        }
                        if (good)
                        {
                            changeMade = true;
                            if (renameWorkplane != null)
                            {
                                renameWorkplane(newName, index);
                            }
                        }
                    }
                }
                if (!changeMade)
                {
                    txtWorkplaneName.Text = workplaneNameSave;
                    txtWorkplaneName.SelectAll();
                    txtWorkplaneName.Focus();
                }
            }
        }

        /// <summary>
        /// Like the transform handler, but there are no interpolation controls to toggle.
        /// </summary>
        private void listBxWorkplaneNames_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateOnWorkplaneSelectionChanged();
            if (listBxWorkplaneNames.SelectedIndices != null && listBxWorkplaneNames.SelectedIndices.Count == 1)
            {
                txtWorkplaneName.Text = (string)listBxWorkplaneNames.Items[listBxWorkplaneNames.SelectedIndices[0]];
                txtWorkplaneName.Enabled = true;
            }
            else
            {
                txtWorkplaneName.Text = string.Empty;
                txtWorkplaneName.Enabled = false;
            }
        }

        /// <summary>
        /// Clearing the selection this way raises the selection event when a selection existed,
        /// which notifies the host.
        /// </summary>
        private void btnClearWorkplaneSelection_Click(object sender, System.EventArgs e)
        {
            listBxWorkplaneNames.SelectedIndex = -1;
        }

        /// <summary>
        /// Moving focus to the list makes the name box lose focus, which triggers the rename
        /// validation.
        /// </summary>
        private void txtWorkplaneName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return ||
                    e.KeyCode == Keys.Return ||
                    e.KeyCode == Keys.Tab)
            {
                listBxWorkplaneNames.Focus();
            }
        }

        /// <summary>
        /// Enter or Tab commits a transform name edit the same way, by moving focus to the list.
        /// </summary>
        private void txtName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return ||
                    e.KeyCode == Keys.Return ||
                    e.KeyCode == Keys.Tab)
            {
                listBxNames.Focus();
            }
        }
        /// <summary>
        /// Stretches both list boxes to fill their tab pages, keeping equal left and right margins
        /// and a minimum size of 20. For example, listBxNames at (2, 248) in a 210x492 page becomes
        /// 206 wide and 244 high.
        /// </summary>
        internal void RefreshDockedControls()
        {
            listBxWorkplaneNames.Width = Math.Max(20, listBxWorkplaneNames.Parent.ClientSize.Width - 2 * listBxWorkplaneNames.Location.X);
            listBxWorkplaneNames.Height = Math.Max(20, listBxWorkplaneNames.Parent.ClientSize.Height - listBxWorkplaneNames.Location.Y );
            listBxNames.Width = Math.Max(20, listBxNames.Parent.ClientSize.Width - 2 * listBxNames.Location.X);
            listBxNames.Height = Math.Max(20, listBxNames.Parent.ClientSize.Height - listBxNames.Location.Y);

        }

    }
}
