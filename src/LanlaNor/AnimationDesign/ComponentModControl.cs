/*
 * Builds a tool panel of push-style check boxes for editing components in the animation designer,
 * and sends each button click to the code that does the work. Selection and command buttons such
 * as Hide, Freeze, Remove, Combine, Duplicate and Flip XYZ call public delegate fields that the
 * owner assigns; a click does nothing while its field is null. Move, Rotate, Scale, Tweak,
 * Selection Tools, DrawMesh, Brushes, Flip and Split call straight into the model designer of the
 * main form's graphic window. The constructor wraps the visible buttons in CheckBoxTwin objects
 * wired to the main form's mouse handlers, creates the parameter sub-panels, and leaves column
 * spacing to the Load event. The Set...ToolTips methods let the owner attach tooltip text and an
 * ITool to a button, and SwitchMode disables the whole panel in curve mode.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public class ComponentModControl : UserControl
    {
        /// <summary>
        /// Eleven parameterless void delegate types, one for each delegate-driven command; the
        /// matching fields below hold the handlers the owner plugs in.
        /// </summary>
        public delegate void Combine();

        public delegate void Duplicate();

        public delegate void FlipXYZ();

        public delegate void Freeze();

        public delegate void HideComponents();

        public delegate void InverseSelection();

        public delegate void Remove();

        public delegate void Replace();

        public delegate void Unfreeze();

        public delegate void UnhideComponents();

        public delegate void UnhideComponentsAll();

        /// <summary>
        /// Public hooks called by the click handlers further down. Each handler checks for null
        /// first, so an unassigned field makes its button do nothing. Because these are delegates,
        /// one field can hold several handlers combined with +=.
        /// </summary>
        public Remove remove;

        public HideComponents hide;

        public UnhideComponents unHide;

        public UnhideComponentsAll unHideAll;

        public InverseSelection inverseSelection;

        public Freeze freeze;

        public Unfreeze unfreeze;

        public Replace replace;

        public Combine combine;

        public Duplicate duplicate;

        public FlipXYZ flipXYZ;

        /// <summary>
        /// Parameter sub-panels created by the constructor. They live inside gbxParams, not
        /// directly on this control.
        /// </summary>
        public BooleanCtrl booleanCtrl;

        public ComponentSymmetryCtrl componentSymmetryCtrl;

        public ComponentMergeCtrl componentMergeCtrl;

        public ComponentCopyToCtrl componentCopyToCtrl;

        public ComponentListCtrl componentListCtrl;

        public ComponentNormalMapCtrl componentNormalMapCtrl;

        public UVDeformCtrl uvDeformCtrl;

        public ComponentShapeReplaceCtrl componentShapeReplaceCtrl;

        public ComponentShellCtrl componentShellCtrl;

        /// <summary>
        /// Owner form passed to the constructor. It supplies the graphic window, the mouse handlers
        /// given to every CheckBoxTwin, and the control-to-tool links.
        /// </summary>
        private AnimationDesignForm mainForm;

        /// <summary>
        /// Shared tooltip for all buttons. The constructor also hands it to
        /// AbstractGraphicWindow.AddToolTipControl, and every Set...ToolTips method passes it to
        /// CheckBoxTwin.SetToolTips.
        /// </summary>
        private ToolTip toolTip1;

        public CheckBox cbxBoolean;

        /// <summary>
        /// Holder for the sub-panels. The designer makes it hidden and only 40 by 17 pixels, and
        /// nothing in this class changes either setting.
        /// </summary>
        private GroupBox gbxParams;

        public CheckBox cbxSymmetry;

        /// <summary>
        /// The designer creates cbxMSmooth1, cbxMSmooth2, cbxMerge, cbxCopyTo, the three
        /// single-axis flips and cbxReplace hidden, and none of them gets a CheckBoxTwin. Of these,
        /// only cbxReplace has a click handler.
        /// </summary>
        public CheckBox cbxMSmooth1;

        public CheckBox cbxMSmooth2;

        public CheckBox cbxMerge;

        public CheckBox cbxList;

        public CheckBox cbxCopyTo;

        public CheckBox cbxFlipY;

        public CheckBox cbxFlipZ;

        public CheckBox cbxFlipX;

        public CheckBox cbxReplace;

        public CheckBox cbxNormalMap;

        public CheckBox cbxUVDeform;

        public CheckBox cbxShapeReplace;

        public CheckBox cbxShell;

        public CheckBox cbxScale;

        public CheckBox cbxMove;

        public CheckBox cbxRotate;

        public CheckBox cbxTweak;

        public CheckBox cbxStrDrawMesh;

        public CheckBox cbxSelectionTools;

        public CheckBox cbxBrushes;

        /// <summary>
        /// These six selection buttons are private, unlike the rest, so outside code reaches them
        /// only through their Set...ToolTips methods.
        /// </summary>
        private CheckBox cbxInverseSelection;

        private CheckBox cbxHide;

        private CheckBox cbxUnhide;

        private CheckBox cbxUnhideAll;

        private CheckBox cbxFreeze;

        private CheckBox cbxUnFreeze;

        public CheckBox cbxRemove;

        public CheckBox cbxDetach;

        public CheckBox cbxFlip;

        public CheckBox cbxCombine;

        public CheckBox cbxDuplicate;

        public CheckBox cbxFlipXYZ;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Last mode passed to SwitchMode. It starts false, which matches gbxMod being enabled when
        /// the control is created.
        /// </summary>
        private bool inCurveMode;

        /// <summary>
        /// Panel that holds every button and section label, so disabling it in curve mode disables
        /// them all at once.
        /// </summary>
        private Panel gbxMod;

        private Label label5;

        private Label label3;

        private Label label2;

        private Label label4;

        /// <summary>
        /// Casts the main form's graphic window on every access. The cast throws
        /// InvalidCastException if the window is another type, so the streamline, Flip and Split
        /// handlers need an AnimationDesignGraphicWindow.
        /// </summary>
        AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }
        /// <summary>
        /// Order matters here. InitializeComponent must run first because every later step uses the
        /// designer-created check boxes and gbxParams. The mainForm field must be set before the
        /// wrappers are built, because creating a delegate from a method of a null reference throws
        /// NullReferenceException.
        /// </summary>
        public ComponentModControl(AnimationDesignForm mainForm)
        {
            InitializeComponent();
            this.mainForm = mainForm;
            this.mainForm.SetShiftFocusControl(this);
            // Collects 26 CheckBoxTwin wrappers, one for each visible button. Each takes the box,
            // false, an optional click handler, and the main form's tool mouse-down and mouse-up
            // handlers. The list is used only for the ResetBorderSize pass below.
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            list.Add(new CheckBoxTwin(this.cbxInverseSelection, false,
                new EventHandler(cbxInverseSelection_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxHide, false,
                new EventHandler(cbxHide_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxFreeze, false,
                new EventHandler(cbxFreeze_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxUnhide, false,
                new EventHandler(cbxUnhide_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxUnFreeze, false,
                new EventHandler(cbxUnFreeze_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxUnhideAll, false,
                new EventHandler(cbxUnhideAll_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            // cbxRemove gets its click handler only through this wrapper. Every other button
            // passed with a handler also has a designer-wired Click, but cbxRemove does not.
            list.Add(new CheckBoxTwin(this.cbxRemove, false,
                new EventHandler(cbxRemove_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxCombine, false,
                new EventHandler(cbxCombine_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxFlip, false,
                new EventHandler(cbxFlip_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxDuplicate, false,
                new EventHandler(cbxDuplicate_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			list.Add(new CheckBoxTwin(this.cbxFlipXYZ, false,
				new EventHandler(cbxFlipXYZ_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			list.Add(new CheckBoxTwin(this.cbxDetach, false,
				new EventHandler(cbxDetach_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// Shell, UV Deform, shape Replace, Mirror, Boolean, Mesh List and Bake Maps pass null
			// for the click handler. The designer wires no Click for them either, so this class
			// gives them no click action.
			list.Add(new CheckBoxTwin(this.cbxShell, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxUVDeform, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxShapeReplace, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxSymmetry, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxBoolean, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxList, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxNormalMap, false,
                null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxSelectionTools, false,
                new EventHandler(cbxSelectionTools_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxStrDrawMesh, false,
                new EventHandler(cbxStrDrawMesh_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxMove, false,
                new EventHandler(cbxMove_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxScale, false,
                new EventHandler(cbxScale_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxRotate, false,
                new EventHandler(cbxRotate_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxTweak, false,
                new EventHandler(cbxTweak_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(this.cbxBrushes, false,
                new EventHandler(cbxBrushes_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            // SmoothControls runs over the whole control first, then the border reset follows. For
            // any border setting that both change, the CheckBoxTwin value is the one that remains.
            LanlaNor.GraphicForm.SmoothControls(this);
            foreach (object o in list)
            {
                CheckBoxTwin cbt = (CheckBoxTwin)o;
                cbt.ResetBorderSize();
            }
            AbstractGraphicWindow.AddToolTipControl(toolTip1);
            // Starts hidden; nothing in this class sets Visible back to true.
            this.Visible = false;
            // Each of the nine sub-panels gets the main form and this control, and all of them
            // share origin (0, 0) in gbxParams, so they overlap in the same spot.
            booleanCtrl = new BooleanCtrl(mainForm, this);
            booleanCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(booleanCtrl);
            componentSymmetryCtrl = new ComponentSymmetryCtrl(mainForm, this);
            componentSymmetryCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentSymmetryCtrl);
            componentMergeCtrl = new ComponentMergeCtrl(mainForm, this);
            componentMergeCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentMergeCtrl);
            componentListCtrl = new ComponentListCtrl(mainForm, this);
            componentListCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentListCtrl);
            componentCopyToCtrl = new ComponentCopyToCtrl(mainForm, this);
            componentCopyToCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentCopyToCtrl);
            componentNormalMapCtrl = new ComponentNormalMapCtrl(mainForm, this);
            componentNormalMapCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentNormalMapCtrl);
            uvDeformCtrl = new UVDeformCtrl(mainForm, this);
            uvDeformCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(uvDeformCtrl);
            componentShellCtrl = new ComponentShellCtrl(mainForm, this);
            componentShellCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentShellCtrl);
            componentShapeReplaceCtrl = new ComponentShapeReplaceCtrl(mainForm, this);
            componentShapeReplaceCtrl.Location = new Point(0, 0);
            gbxParams.Controls.Add(componentShapeReplaceCtrl);
            // Spacing waits for Load, which fires when the control is first created for display,
            // after this constructor has returned.
            this.Load += new EventHandler(ComponentModControl_Load);
        }

        /// <summary>
        /// Runs RefereshControls on this control and then spaces the button columns, so the spacing
        /// step sees positions as they stand after that call.
        /// </summary>
        private void ComponentModControl_Load(object sender, EventArgs e)
        {
            LanlaNor.GraphicForm.RefereshControls(sender, e);
            TidyUpSapcing();
        }

        /// <summary>
        /// Each call passes the shared spacing and one column of one section, listed top to bottom.
        /// In the designer layout, left columns sit at X 5 and right columns at X 107. The spacing
        /// is the gap between the first two left selection buttons: in the designer layout that is
        /// 48 − 24 = 24 pixels, one 23-pixel button plus one pixel.
        /// </summary>
        private void TidyUpSapcing()
        {
            int spacing = cbxFreeze.Location.Y - cbxInverseSelection.Location.Y;
            LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxInverseSelection,
                    cbxFreeze, cbxUnFreeze);
            LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxHide,
                    cbxUnhide, cbxUnhideAll);
            LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxRemove,
                    cbxFlip, cbxFlipXYZ);
            LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxCombine,
                    cbxDuplicate, cbxDetach);
            // The Visual Tools section has four buttons in its left column and three in its right;
            // the StreamLine section below has the same split.
            LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxShell, cbxShapeReplace,
                    cbxBoolean, cbxNormalMap);
			LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxUVDeform, cbxSymmetry,
				 cbxList);
			LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxSelectionTools, cbxMove,
				cbxRotate, cbxBrushes);
			LanlaNor.GraphicForm.SpacingCtrolsVertically(spacing, cbxStrDrawMesh, cbxScale,
				cbxTweak);

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns toolTip1. The check boxes, labels and
            // panels are disposed by base.Dispose as child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.cbxBoolean = new System.Windows.Forms.CheckBox();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.cbxSymmetry = new System.Windows.Forms.CheckBox();
            this.cbxMSmooth1 = new System.Windows.Forms.CheckBox();
            this.cbxMSmooth2 = new System.Windows.Forms.CheckBox();
            this.cbxMerge = new System.Windows.Forms.CheckBox();
            this.cbxList = new System.Windows.Forms.CheckBox();
            this.cbxCopyTo = new System.Windows.Forms.CheckBox();
            this.cbxFlipY = new System.Windows.Forms.CheckBox();
            this.cbxFlipZ = new System.Windows.Forms.CheckBox();
            this.cbxFlipX = new System.Windows.Forms.CheckBox();
            this.cbxReplace = new System.Windows.Forms.CheckBox();
            this.cbxNormalMap = new System.Windows.Forms.CheckBox();
            this.cbxUVDeform = new System.Windows.Forms.CheckBox();
            this.cbxShapeReplace = new System.Windows.Forms.CheckBox();
            this.cbxShell = new System.Windows.Forms.CheckBox();
            this.cbxScale = new System.Windows.Forms.CheckBox();
            this.cbxMove = new System.Windows.Forms.CheckBox();
            this.cbxRotate = new System.Windows.Forms.CheckBox();
            this.cbxTweak = new System.Windows.Forms.CheckBox();
            this.cbxStrDrawMesh = new System.Windows.Forms.CheckBox();
            this.cbxSelectionTools = new System.Windows.Forms.CheckBox();
            this.cbxBrushes = new System.Windows.Forms.CheckBox();
            this.cbxInverseSelection = new System.Windows.Forms.CheckBox();
            this.cbxHide = new System.Windows.Forms.CheckBox();
            this.cbxUnhide = new System.Windows.Forms.CheckBox();
            this.cbxUnhideAll = new System.Windows.Forms.CheckBox();
            this.cbxFreeze = new System.Windows.Forms.CheckBox();
            this.cbxUnFreeze = new System.Windows.Forms.CheckBox();
            this.cbxRemove = new System.Windows.Forms.CheckBox();
            this.cbxDetach = new System.Windows.Forms.CheckBox();
            this.cbxFlip = new System.Windows.Forms.CheckBox();
            this.cbxCombine = new System.Windows.Forms.CheckBox();
            this.cbxDuplicate = new System.Windows.Forms.CheckBox();
            this.cbxFlipXYZ = new System.Windows.Forms.CheckBox();
            this.gbxMod = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gbxMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxBoolean
            // 
            this.cbxBoolean.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBoolean.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBoolean.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBoolean.Location = new System.Drawing.Point(5, 260);
            this.cbxBoolean.Name = "cbxBoolean";
            this.cbxBoolean.Size = new System.Drawing.Size(100, 23);
            this.cbxBoolean.TabIndex = 14;
            this.cbxBoolean.Text = "Boolean";
            this.cbxBoolean.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxParams
            // 
            this.gbxParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxParams.Location = new System.Drawing.Point(107, 651);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(40, 17);
            this.gbxParams.TabIndex = 125;
            this.gbxParams.TabStop = false;
            this.gbxParams.Visible = false;
            // 
            // cbxSymmetry
            // 
            this.cbxSymmetry.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSymmetry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSymmetry.Location = new System.Drawing.Point(107, 236);
            this.cbxSymmetry.Name = "cbxSymmetry";
            this.cbxSymmetry.Size = new System.Drawing.Size(100, 23);
            this.cbxSymmetry.TabIndex = 128;
            this.cbxSymmetry.Text = "Mirror";
            this.cbxSymmetry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxMSmooth1
            // 
            this.cbxMSmooth1.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMSmooth1.AutoCheck = false;
            this.cbxMSmooth1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxMSmooth1.Location = new System.Drawing.Point(96, 674);
            this.cbxMSmooth1.Name = "cbxMSmooth1";
            this.cbxMSmooth1.Size = new System.Drawing.Size(103, 23);
            this.cbxMSmooth1.TabIndex = 129;
            this.cbxMSmooth1.Text = "MSmooth (1)";
            this.cbxMSmooth1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxMSmooth1.Visible = false;
            // 
            // cbxMSmooth2
            // 
            this.cbxMSmooth2.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMSmooth2.AutoCheck = false;
            this.cbxMSmooth2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxMSmooth2.Location = new System.Drawing.Point(60, 674);
            this.cbxMSmooth2.Name = "cbxMSmooth2";
            this.cbxMSmooth2.Size = new System.Drawing.Size(103, 23);
            this.cbxMSmooth2.TabIndex = 130;
            this.cbxMSmooth2.Text = "MSmooth (2)";
            this.cbxMSmooth2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxMSmooth2.Visible = false;
            // 
            // cbxMerge
            // 
            this.cbxMerge.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMerge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMerge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxMerge.Location = new System.Drawing.Point(3, 674);
            this.cbxMerge.Name = "cbxMerge";
            this.cbxMerge.Size = new System.Drawing.Size(103, 23);
            this.cbxMerge.TabIndex = 131;
            this.cbxMerge.Text = "Merge";
            this.cbxMerge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxMerge.Visible = false;
            // 
            // cbxList
            // 
            this.cbxList.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxList.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxList.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxList.Location = new System.Drawing.Point(107, 260);
            this.cbxList.Name = "cbxList";
            this.cbxList.Size = new System.Drawing.Size(100, 23);
            this.cbxList.TabIndex = 132;
            this.cbxList.Text = "Mesh List";
            this.cbxList.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxCopyTo
            // 
            this.cbxCopyTo.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCopyTo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCopyTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCopyTo.Location = new System.Drawing.Point(24, 674);
            this.cbxCopyTo.Name = "cbxCopyTo";
            this.cbxCopyTo.Size = new System.Drawing.Size(103, 23);
            this.cbxCopyTo.TabIndex = 133;
            this.cbxCopyTo.Text = "Attach To";
            this.cbxCopyTo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCopyTo.Visible = false;
            // 
            // cbxFlipY
            // 
            this.cbxFlipY.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlipY.AutoCheck = false;
            this.cbxFlipY.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFlipY.Location = new System.Drawing.Point(79, 674);
            this.cbxFlipY.Name = "cbxFlipY";
            this.cbxFlipY.Size = new System.Drawing.Size(103, 23);
            this.cbxFlipY.TabIndex = 135;
            this.cbxFlipY.Text = "Flip   Y";
            this.cbxFlipY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFlipY.Visible = false;
            // 
            // cbxFlipZ
            // 
            this.cbxFlipZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlipZ.AutoCheck = false;
            this.cbxFlipZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFlipZ.Location = new System.Drawing.Point(60, 674);
            this.cbxFlipZ.Name = "cbxFlipZ";
            this.cbxFlipZ.Size = new System.Drawing.Size(103, 23);
            this.cbxFlipZ.TabIndex = 136;
            this.cbxFlipZ.Text = "Flip   Z";
            this.cbxFlipZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFlipZ.Visible = false;
            // 
            // cbxFlipX
            // 
            this.cbxFlipX.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlipX.AutoCheck = false;
            this.cbxFlipX.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFlipX.Location = new System.Drawing.Point(108, 674);
            this.cbxFlipX.Name = "cbxFlipX";
            this.cbxFlipX.Size = new System.Drawing.Size(103, 23);
            this.cbxFlipX.TabIndex = 137;
            this.cbxFlipX.Text = "Flip   X";
            this.cbxFlipX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFlipX.Visible = false;
            // 
            // cbxReplace
            // 
            this.cbxReplace.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxReplace.AutoCheck = false;
            this.cbxReplace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxReplace.Location = new System.Drawing.Point(79, 674);
            this.cbxReplace.Name = "cbxReplace";
            this.cbxReplace.Size = new System.Drawing.Size(103, 23);
            this.cbxReplace.TabIndex = 143;
            this.cbxReplace.Text = "Replace";
            this.cbxReplace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxReplace.Visible = false;
            this.cbxReplace.Click += new System.EventHandler(this.cbxReplace_Click);
            // 
            // cbxNormalMap
            // 
            this.cbxNormalMap.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxNormalMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxNormalMap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxNormalMap.Location = new System.Drawing.Point(5, 284);
            this.cbxNormalMap.Name = "cbxNormalMap";
            this.cbxNormalMap.Size = new System.Drawing.Size(100, 23);
            this.cbxNormalMap.TabIndex = 144;
            this.cbxNormalMap.Text = "Bake Maps";
            this.cbxNormalMap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxUVDeform
            // 
            this.cbxUVDeform.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUVDeform.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUVDeform.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUVDeform.Location = new System.Drawing.Point(107, 212);
            this.cbxUVDeform.Name = "cbxUVDeform";
            this.cbxUVDeform.Size = new System.Drawing.Size(100, 23);
            this.cbxUVDeform.TabIndex = 145;
            this.cbxUVDeform.Text = "UV Deform";
            this.cbxUVDeform.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxShapeReplace
            // 
            this.cbxShapeReplace.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShapeReplace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShapeReplace.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxShapeReplace.Location = new System.Drawing.Point(5, 236);
            this.cbxShapeReplace.Name = "cbxShapeReplace";
            this.cbxShapeReplace.Size = new System.Drawing.Size(100, 23);
            this.cbxShapeReplace.TabIndex = 146;
            this.cbxShapeReplace.Text = "Replace";
            this.cbxShapeReplace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxShell
            // 
            this.cbxShell.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxShell.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxShell.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxShell.Location = new System.Drawing.Point(5, 212);
            this.cbxShell.Name = "cbxShell";
            this.cbxShell.Size = new System.Drawing.Size(100, 23);
            this.cbxShell.TabIndex = 147;
            this.cbxShell.Text = "Shell";
            this.cbxShell.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxScale
            // 
            this.cbxScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxScale.AutoCheck = false;
            this.cbxScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxScale.Location = new System.Drawing.Point(107, 357);
            this.cbxScale.Name = "cbxScale";
            this.cbxScale.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxScale.Size = new System.Drawing.Size(100, 23);
            this.cbxScale.TabIndex = 175;
            this.cbxScale.Text = "Scale";
            this.cbxScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxScale.Click += new System.EventHandler(this.cbxScale_Click);
            // 
            // cbxMove
            // 
            this.cbxMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxMove.AutoCheck = false;
            this.cbxMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxMove.Location = new System.Drawing.Point(5, 357);
            this.cbxMove.Name = "cbxMove";
            this.cbxMove.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxMove.Size = new System.Drawing.Size(100, 23);
            this.cbxMove.TabIndex = 172;
            this.cbxMove.Text = "Move";
            this.cbxMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxMove.Click += new System.EventHandler(this.cbxMove_Click);
            // 
            // cbxRotate
            // 
            this.cbxRotate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotate.AutoCheck = false;
            this.cbxRotate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRotate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRotate.Location = new System.Drawing.Point(5, 381);
            this.cbxRotate.Name = "cbxRotate";
            this.cbxRotate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxRotate.Size = new System.Drawing.Size(100, 23);
            this.cbxRotate.TabIndex = 173;
            this.cbxRotate.Text = "Rotate";
            this.cbxRotate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRotate.Click += new System.EventHandler(this.cbxRotate_Click);
            // 
            // cbxTweak
            // 
            this.cbxTweak.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTweak.AutoCheck = false;
            this.cbxTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxTweak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxTweak.Location = new System.Drawing.Point(107, 381);
            this.cbxTweak.Name = "cbxTweak";
            this.cbxTweak.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxTweak.Size = new System.Drawing.Size(100, 23);
            this.cbxTweak.TabIndex = 174;
            this.cbxTweak.Text = "Tweak";
            this.cbxTweak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxTweak.Click += new System.EventHandler(this.cbxTweak_Click);
            // 
            // cbxStrDrawMesh
            // 
            this.cbxStrDrawMesh.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrDrawMesh.AutoCheck = false;
            this.cbxStrDrawMesh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrDrawMesh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrDrawMesh.Location = new System.Drawing.Point(107, 331);
            this.cbxStrDrawMesh.Name = "cbxStrDrawMesh";
            this.cbxStrDrawMesh.Size = new System.Drawing.Size(100, 23);
            this.cbxStrDrawMesh.TabIndex = 187;
            this.cbxStrDrawMesh.Text = "DrawMesh";
            this.cbxStrDrawMesh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrDrawMesh.Click += new System.EventHandler(this.cbxStrDrawMesh_Click);
            // 
            // cbxSelectionTools
            // 
            this.cbxSelectionTools.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectionTools.AutoCheck = false;
            this.cbxSelectionTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSelectionTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSelectionTools.Location = new System.Drawing.Point(5, 331);
            this.cbxSelectionTools.Name = "cbxSelectionTools";
            this.cbxSelectionTools.Size = new System.Drawing.Size(100, 23);
            this.cbxSelectionTools.TabIndex = 188;
            this.cbxSelectionTools.Text = "Selection Tools";
            this.cbxSelectionTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSelectionTools.Click += new System.EventHandler(this.cbxSelectionTools_Click);
            // 
            // cbxBrushes
            // 
            this.cbxBrushes.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBrushes.AutoCheck = false;
            this.cbxBrushes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBrushes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBrushes.Location = new System.Drawing.Point(5, 405);
            this.cbxBrushes.Name = "cbxBrushes";
            this.cbxBrushes.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxBrushes.Size = new System.Drawing.Size(100, 23);
            this.cbxBrushes.TabIndex = 208;
            this.cbxBrushes.Text = "Brushes";
            this.cbxBrushes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBrushes.Click += new System.EventHandler(this.cbxBrushes_Click);
            // 
            // cbxInverseSelection
            // 
            this.cbxInverseSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxInverseSelection.AutoCheck = false;
            this.cbxInverseSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxInverseSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxInverseSelection.Location = new System.Drawing.Point(5, 24);
            this.cbxInverseSelection.Name = "cbxInverseSelection";
            this.cbxInverseSelection.Size = new System.Drawing.Size(100, 23);
            this.cbxInverseSelection.TabIndex = 127;
            this.cbxInverseSelection.Text = "Inv Selection";
            this.cbxInverseSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxInverseSelection.Click += new System.EventHandler(this.cbxInverseSelection_Click);
            // 
            // cbxHide
            // 
            this.cbxHide.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxHide.AutoCheck = false;
            this.cbxHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxHide.Location = new System.Drawing.Point(107, 24);
            this.cbxHide.Name = "cbxHide";
            this.cbxHide.Size = new System.Drawing.Size(100, 23);
            this.cbxHide.TabIndex = 122;
            this.cbxHide.Text = "Hide Selected";
            this.cbxHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxHide.Click += new System.EventHandler(this.cbxHide_Click);
            // 
            // cbxUnhide
            // 
            this.cbxUnhide.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUnhide.AutoCheck = false;
            this.cbxUnhide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUnhide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUnhide.Location = new System.Drawing.Point(107, 48);
            this.cbxUnhide.Name = "cbxUnhide";
            this.cbxUnhide.Size = new System.Drawing.Size(100, 23);
            this.cbxUnhide.TabIndex = 123;
            this.cbxUnhide.Text = "Unhide";
            this.cbxUnhide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxUnhide.Click += new System.EventHandler(this.cbxUnhide_Click);
            // 
            // cbxUnhideAll
            // 
            this.cbxUnhideAll.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUnhideAll.AutoCheck = false;
            this.cbxUnhideAll.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUnhideAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUnhideAll.Location = new System.Drawing.Point(107, 72);
            this.cbxUnhideAll.Name = "cbxUnhideAll";
            this.cbxUnhideAll.Size = new System.Drawing.Size(100, 23);
            this.cbxUnhideAll.TabIndex = 126;
            this.cbxUnhideAll.Text = "Unhide All";
            this.cbxUnhideAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxUnhideAll.Click += new System.EventHandler(this.cbxUnhideAll_Click);
            // 
            // cbxFreeze
            // 
            this.cbxFreeze.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFreeze.AutoCheck = false;
            this.cbxFreeze.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxFreeze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFreeze.Location = new System.Drawing.Point(5, 48);
            this.cbxFreeze.Name = "cbxFreeze";
            this.cbxFreeze.Size = new System.Drawing.Size(100, 23);
            this.cbxFreeze.TabIndex = 141;
            this.cbxFreeze.Text = "Freeze Select";
            this.cbxFreeze.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFreeze.Click += new System.EventHandler(this.cbxFreeze_Click);
            // 
            // cbxUnFreeze
            // 
            this.cbxUnFreeze.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxUnFreeze.AutoCheck = false;
            this.cbxUnFreeze.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxUnFreeze.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxUnFreeze.Location = new System.Drawing.Point(5, 72);
            this.cbxUnFreeze.Name = "cbxUnFreeze";
            this.cbxUnFreeze.Size = new System.Drawing.Size(100, 23);
            this.cbxUnFreeze.TabIndex = 142;
            this.cbxUnFreeze.Text = "Unfreeze";
            this.cbxUnFreeze.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxUnFreeze.Click += new System.EventHandler(this.cbxUnFreeze_Click);
            // 
            // cbxRemove
            // 
            this.cbxRemove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemove.AutoCheck = false;
            this.cbxRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRemove.Location = new System.Drawing.Point(5, 117);
            this.cbxRemove.Name = "cbxRemove";
            this.cbxRemove.Size = new System.Drawing.Size(100, 23);
            this.cbxRemove.TabIndex = 138;
            this.cbxRemove.Text = "Remove";
            this.cbxRemove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxDetach
            // 
            this.cbxDetach.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxDetach.AutoCheck = false;
            this.cbxDetach.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxDetach.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDetach.Location = new System.Drawing.Point(107, 165);
            this.cbxDetach.Name = "cbxDetach";
            this.cbxDetach.Size = new System.Drawing.Size(100, 23);
            this.cbxDetach.TabIndex = 134;
            this.cbxDetach.Text = "Split";
            this.cbxDetach.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxDetach.Click += new System.EventHandler(this.cbxDetach_Click);
            // 
            // cbxFlip
            // 
            this.cbxFlip.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlip.AutoCheck = false;
            this.cbxFlip.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxFlip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFlip.Location = new System.Drawing.Point(5, 141);
            this.cbxFlip.Name = "cbxFlip";
            this.cbxFlip.Size = new System.Drawing.Size(100, 23);
            this.cbxFlip.TabIndex = 139;
            this.cbxFlip.Text = "Flip";
            this.cbxFlip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFlip.Click += new System.EventHandler(this.cbxFlip_Click);
            // 
            // cbxCombine
            // 
            this.cbxCombine.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCombine.AutoCheck = false;
            this.cbxCombine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCombine.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCombine.Location = new System.Drawing.Point(107, 117);
            this.cbxCombine.Name = "cbxCombine";
            this.cbxCombine.Size = new System.Drawing.Size(100, 23);
            this.cbxCombine.TabIndex = 148;
            this.cbxCombine.Text = "Combine";
            this.cbxCombine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCombine.Click += new System.EventHandler(this.cbxCombine_Click);
            // 
            // cbxDuplicate
            // 
            this.cbxDuplicate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxDuplicate.AutoCheck = false;
            this.cbxDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxDuplicate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxDuplicate.Location = new System.Drawing.Point(107, 141);
            this.cbxDuplicate.Name = "cbxDuplicate";
            this.cbxDuplicate.Size = new System.Drawing.Size(100, 23);
            this.cbxDuplicate.TabIndex = 149;
            this.cbxDuplicate.Text = "Duplicate";
            this.cbxDuplicate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxDuplicate.Click += new System.EventHandler(this.cbxDuplicate_Click);
            // 
            // cbxFlipXYZ
            // 
            this.cbxFlipXYZ.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlipXYZ.AutoCheck = false;
            this.cbxFlipXYZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxFlipXYZ.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFlipXYZ.Location = new System.Drawing.Point(5, 165);
            this.cbxFlipXYZ.Name = "cbxFlipXYZ";
            this.cbxFlipXYZ.Size = new System.Drawing.Size(100, 23);
            this.cbxFlipXYZ.TabIndex = 150;
            this.cbxFlipXYZ.Text = "Flip   XYZ";
            this.cbxFlipXYZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFlipXYZ.Click += new System.EventHandler(this.cbxFlipXYZ_Click);
            // 
            // gbxMod
            // 
            this.gbxMod.Controls.Add(this.cbxSelectionTools);
            this.gbxMod.Controls.Add(this.cbxScale);
            this.gbxMod.Controls.Add(this.label4);
            this.gbxMod.Controls.Add(this.cbxMove);
            this.gbxMod.Controls.Add(this.cbxShell);
            this.gbxMod.Controls.Add(this.cbxRotate);
            this.gbxMod.Controls.Add(this.cbxBoolean);
            this.gbxMod.Controls.Add(this.cbxBrushes);
            this.gbxMod.Controls.Add(this.label2);
            this.gbxMod.Controls.Add(this.cbxTweak);
            this.gbxMod.Controls.Add(this.cbxSymmetry);
            this.gbxMod.Controls.Add(this.cbxStrDrawMesh);
            this.gbxMod.Controls.Add(this.cbxRemove);
            this.gbxMod.Controls.Add(this.cbxList);
            this.gbxMod.Controls.Add(this.gbxParams);
            this.gbxMod.Controls.Add(this.cbxNormalMap);
            this.gbxMod.Controls.Add(this.cbxDetach);
            this.gbxMod.Controls.Add(this.cbxUVDeform);
            this.gbxMod.Controls.Add(this.label3);
            this.gbxMod.Controls.Add(this.cbxShapeReplace);
            this.gbxMod.Controls.Add(this.cbxFlip);
            this.gbxMod.Controls.Add(this.cbxInverseSelection);
            this.gbxMod.Controls.Add(this.cbxCombine);
            this.gbxMod.Controls.Add(this.cbxHide);
            this.gbxMod.Controls.Add(this.cbxDuplicate);
            this.gbxMod.Controls.Add(this.label5);
            this.gbxMod.Controls.Add(this.cbxFlipXYZ);
            this.gbxMod.Controls.Add(this.cbxUnhide);
            this.gbxMod.Controls.Add(this.cbxUnhideAll);
            this.gbxMod.Controls.Add(this.cbxFreeze);
            this.gbxMod.Controls.Add(this.cbxUnFreeze);
            this.gbxMod.Controls.Add(this.cbxReplace);
            this.gbxMod.Controls.Add(this.cbxFlipX);
            this.gbxMod.Controls.Add(this.cbxFlipZ);
            this.gbxMod.Controls.Add(this.cbxFlipY);
            this.gbxMod.Controls.Add(this.cbxCopyTo);
            this.gbxMod.Controls.Add(this.cbxMerge);
            this.gbxMod.Controls.Add(this.cbxMSmooth2);
            this.gbxMod.Controls.Add(this.cbxMSmooth1);
            this.gbxMod.Location = new System.Drawing.Point(0, 0);
            this.gbxMod.Name = "gbxMod";
            this.gbxMod.Size = new System.Drawing.Size(211, 451);
            this.gbxMod.TabIndex = 53;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(2, 315);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 13);
            this.label4.TabIndex = 222;
            this.label4.Text = "StreamLine Tools";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 196);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 221;
            this.label2.Text = "Visual Tools";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(2, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 13);
            this.label3.TabIndex = 220;
            this.label3.Text = "Commands";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(2, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 13);
            this.label5.TabIndex = 219;
            this.label5.Text = "Selections";
            // 
            // ComponentModControl
            // 
            this.Controls.Add(this.gbxMod);
            this.Name = "ComponentModControl";
            this.Size = new System.Drawing.Size(211, 463);
            this.gbxMod.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        #endregion
        /// <summary>
        /// Sets tooltip text on cbxDuplicate twice, once through CheckBoxTwin.SetToolTips and once
        /// directly on toolTip1, then links the button to tool t in the main form. Every
        /// Set...ToolTips method below follows the same three steps for its own button.
        /// </summary>
        public void SetDuplicateToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxDuplicate, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxDuplicate, toolTips);
            mainForm.AddControlToolLink(cbxDuplicate, t);
        }

        /// <summary>
        /// Targets cbxDetach, the button labelled Split. SetDetachToolTips targets the same button,
        /// so whichever runs last sets the text shown, and both call AddControlToolLink for it.
        /// </summary>
        public void SetSplitToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxDetach, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxDetach, toolTips);
            mainForm.AddControlToolLink(cbxDetach, t);
        }

        public void SetInverseSelectionToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxInverseSelection, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxInverseSelection, toolTips);
            mainForm.AddControlToolLink(cbxInverseSelection, t);
        }

        public void SetHideSelectionToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxHide, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxHide, toolTips);
            mainForm.AddControlToolLink(cbxHide, t);
        }

        public void SetUnhideToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxUnhide, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxUnhide, toolTips);
            mainForm.AddControlToolLink(cbxUnhide, t);
        }

        public void SetFlipToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxFlip, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxFlip, toolTips);
            mainForm.AddControlToolLink(cbxFlip, t);
        }

        public void SetFlipXYZToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxFlipXYZ, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxFlipXYZ, toolTips);
            mainForm.AddControlToolLink(cbxFlipXYZ, t);
        }

        public void SetDetachToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxDetach, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxDetach, toolTips);
            mainForm.AddControlToolLink(cbxDetach, t);
        }

        public void SetCombineToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxCombine, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxCombine, toolTips);
            mainForm.AddControlToolLink(cbxCombine, t);
        }

        public void SetFreezeToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxFreeze, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxFreeze, toolTips);
            mainForm.AddControlToolLink(cbxFreeze, t);
        }

        public void SetUnfreezeToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxUnFreeze, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxUnFreeze, toolTips);
            mainForm.AddControlToolLink(cbxUnFreeze, t);
        }

        public void SetUnhideAllToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxUnhideAll, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxUnhideAll, toolTips);
            mainForm.AddControlToolLink(cbxUnhideAll, t);
        }

        /// <summary>
        /// Sets only the Remove button's tooltip and tool link; its click still goes to the remove
        /// hook.
        /// </summary>
        public void SetComponentRemoveToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxRemove, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxRemove, toolTips);
            mainForm.AddControlToolLink(cbxRemove, t);
        }

        public void SetMeshListToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxList, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxList, toolTips);
            mainForm.AddControlToolLink(cbxList, t);
        }

        public void SetShellToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxShell, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxShell, toolTips);
            mainForm.AddControlToolLink(cbxShell, t);
        }

        /// <summary>
        /// Acts on cbxShapeReplace, the visible button labelled Replace, not on the hidden
        /// cbxReplace.
        /// </summary>
        public void SetReplaceToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxShapeReplace, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxShapeReplace, toolTips);
            mainForm.AddControlToolLink(cbxShapeReplace, t);
        }

        public void SetBooleanToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxBoolean, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxBoolean, toolTips);
            mainForm.AddControlToolLink(cbxBoolean, t);
        }

        public void SetUVDeformToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxUVDeform, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxUVDeform, toolTips);
            mainForm.AddControlToolLink(cbxUVDeform, t);
        }

        public void SetSymmetryToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxSymmetry, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxSymmetry, toolTips);
            mainForm.AddControlToolLink(cbxSymmetry, t);
        }

        /// <summary>
        /// Calls the remove hook if one is assigned; with none assigned, the click does nothing.
        /// The other delegate-driven handlers below work the same way.
        /// </summary>
        private void cbxRemove_Click(object sender, EventArgs e)
        {
            if (remove != null)
            {
                remove();
            }
        }

        private void cbxHide_Click(object sender, EventArgs e)
        {
            if (hide != null)
            {
                hide();
            }
        }

        private void cbxUnhide_Click(object sender, EventArgs e)
        {
            if (unHide != null)
            {
                unHide();
            }
        }

        private void cbxUnhideAll_Click(object sender, EventArgs e)
        {
            if (unHideAll != null)
            {
                unHideAll();
            }
        }

        private void cbxInverseSelection_Click(object sender, EventArgs e)
        {
            if (inverseSelection != null)
            {
                inverseSelection();
            }
        }

        /// <summary>
        /// Changes the panel only when the mode actually changes. For example, SwitchMode(true)
        /// from the starting false sets gbxMod.Enabled to false and greys every button, while a
        /// second true call does nothing.
        /// </summary>
        public void SwitchMode(bool inCurveMode)
        {
            if(this.inCurveMode != inCurveMode)
            {
                this.inCurveMode = inCurveMode;
                gbxMod.Enabled = !this.inCurveMode;
            }
        }

        private void cbxFreeze_Click(object sender, EventArgs e)
        {
            if (freeze != null)
            {
                freeze();
            }
        }

        private void cbxUnFreeze_Click(object sender, EventArgs e)
        {
            if (unfreeze != null)
            {
                unfreeze();
            }
        }

        /// <summary>
        /// Handler for the hidden cbxReplace. It runs the replace hook, which is separate from the
        /// shape-replace sub-panel.
        /// </summary>
        private void cbxReplace_Click(object sender, EventArgs e)
        {
            if (replace != null)
            {
                replace();
            }
        }

        private void cbxCombine_Click(object sender, EventArgs e)
        {
            if (combine != null)
            {
                combine();
            }
        }

        private void cbxDuplicate_Click(object sender, EventArgs e)
        {
            if (duplicate != null)
            {
                duplicate();
            }
        }

        /// <summary>
        /// cbxFlipXYZ runs the flipXYZ hook, whereas cbxFlip goes to the model designer through
        /// cbxFlip_Click further down.
        /// </summary>
        private void cbxFlipXYZ_Click(object sender, EventArgs e)
        {
            if (flipXYZ != null)
            {
                flipXYZ();
            }
        }

        /// <summary>
        /// Same three steps as the other tooltip setters; the Strl methods cover Selection Tools,
        /// DrawMesh, Move, Rotate, Scale, Tweak and Brushes.
        /// </summary>
        public void SetStrlSelectionToolsToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxSelectionTools, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxSelectionTools, toolTips);
            mainForm.AddControlToolLink(cbxSelectionTools, t);
        }

        public void SetStrlDrawMeshToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrDrawMesh, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrDrawMesh, toolTips);
            mainForm.AddControlToolLink(cbxStrDrawMesh, t);
        }

        public void SetStrlMoveToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxMove, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxMove, toolTips);
            mainForm.AddControlToolLink(cbxMove, t);
        }

        public void SetStrlRotateToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxRotate, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxRotate, toolTips);
            mainForm.AddControlToolLink(cbxRotate, t);
        }

        public void SetStrlScaleToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxScale, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxScale, toolTips);
            mainForm.AddControlToolLink(cbxScale, t);
        }

        public void SetStrlTweakToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxTweak, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxTweak, toolTips);
            mainForm.AddControlToolLink(cbxTweak, t);
        }

        public void SetStrlBrushesToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxBrushes, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxBrushes, toolTips);
            mainForm.AddControlToolLink(cbxBrushes, t);
        }

        /// <summary>
        /// Streamline buttons call the streamline engine directly with no null checks. The graphic
        /// window, its modelDesigner and its streamLineEngine must all exist when a button is
        /// clicked, or the member access throws NullReferenceException.
        /// </summary>
        private void cbxMove_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateMoveStreamLineTool();
        }

        private void cbxRotate_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateRotateStreamLineTool();
        }

        private void cbxScale_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateScaleStreamLineTool();
        }

        private void cbxTweak_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateTweakStreamLineTool();
        }
        
        private void cbxSelectionTools_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateSelectionToolsStreamLineTool();
        }

        private void cbxStrDrawMesh_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateDrawMeshStreamLineTool();
        }

        private void cbxBrushes_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateBrushesStreamLineTool();
        }

        /// <summary>
        /// Passes on the original sender and arguments, so the model designer's handler sees this
        /// panel's cbxFlip as the sender.
        /// </summary>
        private void cbxFlip_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.cbxFlip_Click(sender, e);
        }
        /// <summary>
        /// The Split button asks the model designer to detach the component directly, without using
        /// the delegate fields.
        /// </summary>
        private void cbxDetach_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.DetachComponent();
        }
    }
}
