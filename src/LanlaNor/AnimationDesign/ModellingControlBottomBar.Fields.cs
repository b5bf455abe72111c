/*
 * Holds the modelling bottom bar's state, control references and callback slots, and exposes its
 * settings as properties. The constructor first builds the designer controls. It then wraps the
 * six coordinate text boxes in NumericalTextBox objects, snapshots the stepping panels' bounds,
 * and wires the menu click events last. Apart from graphicWindow, every property here reads or
 * writes a control directly, so it reports what is on screen rather than a cached copy. The
 * manipulator, orientation and pivot text properties share CheckedText, which returns the text of
 * the first checked button in a fixed order.
 */
using System.Collections;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModellingControlBottomBar
    {
        // NOTE: the controls below are created in ModellingControlBottomBar.Designer.cs; the *_H/*_V
        // layout records are never captured.
        private AnimationDesignForm mainForm;

        /// <summary>
        /// Computed on every read from mainForm rather than stored, so a window swapped on the main
        /// form shows up at the next read. mainForm is still null while InitializeComponent runs,
        /// so a read during that call throws NullReferenceException.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                // The cast throws InvalidCastException if the main form's window is of another
                // type. A null window passes through as null.
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }

        /// <summary>
        /// Each step depends on the one before it: the controls must exist before they are wrapped
        /// or measured, and the menu wiring comes last.
        /// </summary>
        public ModellingControlBottomBar(AnimationDesignForm mainForm)
        {
            // Creates txtXAbs, the stepping panels and the other designer controls. Wrapping or
            // reading Bounds before this call would pass null or throw.
            InitializeComponent();

            // Assigned only after InitializeComponent, so the field is null during that call. The
            // wrappers below take the constructor parameter, not the field.
            this.mainForm = mainForm;

            // The absolute and offset fields take numbers in the current unit.
            ntxtXAbs = new NumericalTextBox(txtXAbs, mainForm);
            ntxtYAbs = new NumericalTextBox(txtYAbs, mainForm);
            ntxtZAbs = new NumericalTextBox(txtZAbs, mainForm);
            ntxtXOffset = new NumericalTextBox(txtXOffset, mainForm);
            ntxtYOffset = new NumericalTextBox(txtYOffset, mainForm);
            ntxtZOffset = new NumericalTextBox(txtZOffset, mainForm);

            // The stepping panels keep their designed bounds for when they are moved out of the bar.
            panelStepping_S = panelStepping.Bounds;
            // Rectangle is a struct, so each field holds a copy. Moving or resizing the panel
            // later does not change the saved value.
            panelSteppings1_S = panelSteppings1.Bounds;
            panelSteppings2_S = panelSteppings2.Bounds;

            // Runs after the wrappers and bound snapshots exist and mainForm is set, so the event
            // wiring can rely on all of them.
            SetToolStripMenuClickEvents();
        }

        // Callbacks set by the main form.
        public OnSnappingOptionChanged onSnappingOptionChanged;
        /// <summary>
        /// These are plain public fields, not events. Assigning one replaces any earlier handler
        /// outright, and a slot that was never assigned is null, so invoking it unchecked throws
        /// NullReferenceException.
        /// </summary>
        public OnSymmetryOptionChanged onSymmetryOptionChanged;
        public OnManipulatorPivotPositionStyleChanged onManipulatorPivotPositionStyleChanged;
        public OnManipulatorOrientationStyleChanged onManipulatorOrientationStyleChanged;
        public OnSavedTransformShowStateChanged onSavedTransformShowStateChanged;
        public OnInputSpaceChanged onInputSpaceChanged;
        public OncbxSelectionMode_Click oncbxSelectionMode_Click;
        public IsBGImageOpActive isBGImageOpActive;
        public SaveTransformToList saveTransformToList;
        public LoadTransformList loadTransformList;
        public Copy_Coord copy_Coord;
        public Paste_Coord paste_Coord;
        public Copy_Scale copy_Scale;
        public Paste_Scale paste_Scale;
        public Zero_Coord zero_Coord;

        // State
        private ArrayList checkToolStripMenuItems = new ArrayList();
        /// <summary>
        /// Null until assigned. ArrayList is untyped, so each element read back must be cast and a
        /// wrong type fails only at that cast.
        /// </summary>
        private ArrayList selectedChs;
        private CharacterHolder chOneNew;
        private MenuStripUnit_Main mainMenuStripUnit;
        /// <summary>
        /// Integer fields start at 0 and float fields at 0f until code assigns them.
        /// </summary>
        private int fieldInputLengthIni;
        private TransformContraintStyle transformContraintStyle;
        private CharacterHolder chOne;
        private int txtMoveStepLengthIni;
        private int cmbxAngleSnapLengthIni;
        private int nudScaleStepMayaLengthIni;
        /// <summary>
        /// Hashtable returns object, so values need a cast. A missing key yields null rather than
        /// throwing. Menu items and controls compare by reference, so only the exact instance used
        /// as a key will find its entry.
        /// </summary>
        private Hashtable tb_miNew_miOriginal = new Hashtable();
        // The object menu is built on its first showing, as the menu strip units' refreshNeeded starts true.
        private bool menuRefreshNeeded = true;
        private int nudScaleStepLengthIni;
        private bool menuShown;
        private Hashtable tb_MenuItem_StripUnit = new Hashtable();
        /// <summary>
        /// Defaults to 0f until assigned. Nothing in the constructor sets the float fields.
        /// </summary>
        private float angleSnapValue;
        private float idleStartTime;
        private Hashtable tb_cbx_cbxReplace = new Hashtable();
        // Built on first use by SetExtraMenuText: context-menu item to main-form item, and item to design-time text.
        private Hashtable tb_miExtra_miOriginal;
        /// <summary>
        /// Stays null like tb_miExtra_miOriginal until it is built. Any read before then must check
        /// for null first.
        /// </summary>
        private Hashtable tb_menuItem_text;
        private float scaleStepValueSetMaya;
        private float scaleStepValueSet;
        private string objNameOriginal;
        /// <summary>
        /// Starts empty and is created with the instance, unlike the two lazily built tables above.
        /// </summary>
        private ArrayList tabControlCyclers = new ArrayList();

        // Controls
        public System.Windows.Forms.CheckBox cbxMove;
        public System.Windows.Forms.CheckBox cbxScale;
        public System.Windows.Forms.CheckBox cbxSelectionMode;
        public System.Windows.Forms.CheckBox cbxUM;
        public System.Windows.Forms.CheckBox cbxRotate;
        private System.Windows.Forms.Panel panelInput;
        private System.Windows.Forms.Panel gbxMain;
        private System.Windows.Forms.Panel panelPivot;
        private System.Windows.Forms.Panel panelSteppings1;
        private System.Windows.Forms.ComboBox cmbxAngleSnap;
        private System.Windows.Forms.Panel panelStepping;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panelManipulator;
        private System.Windows.Forms.Panel panelOffsetX;
        private System.Windows.Forms.Panel panelOffsetZ;
        private System.Windows.Forms.Panel panelAbsZ;
        private System.Windows.Forms.Panel panelAbsX;
        private System.Windows.Forms.NumericUpDown nudScaleStep;
        private System.Windows.Forms.Panel panelPivotStyle;
        private System.Windows.Forms.TextBox txtXAbs;
        private System.Windows.Forms.TextBox txtYAbs;
        private System.Windows.Forms.TextBox txtZAbs;
        public System.Windows.Forms.CheckBox cbxWorkplane;
        private System.Windows.Forms.TextBox txtYOffset;
        private System.Windows.Forms.TextBox txtZOffset;
        private System.Windows.Forms.Panel panelAbs;
        private System.Windows.Forms.Panel panelSteppings2;
        private System.Windows.Forms.TextBox txtXOffset;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lblSelectionInfo;
        private System.Windows.Forms.Panel panelOffset;
        private System.Windows.Forms.CheckBox cbxGridInterval;
        private System.Windows.Forms.Label lblOffset;
        private System.Windows.Forms.Label lblAbsolute;
        public System.Windows.Forms.CheckBox cbxManualPos;
        private System.Windows.Forms.NumericUpDown nudScaleStepMaya;
        private System.Windows.Forms.Panel panelOffsetY;
        private System.Windows.Forms.Panel panelAbsY;
        public System.Windows.Forms.CheckBox cbxSteppingEnabledOnCtrlDown;
        private System.Windows.Forms.TextBox txtMoveStep;
        private System.Windows.Forms.ComboBox cmbxOrientation;
        private System.Windows.Forms.ComboBox cmbxPivotPosition;
        public System.Windows.Forms.CheckBox cbxSnapToGridPoint;
        public System.Windows.Forms.CheckBox cbxSnapToGridLine;
        public System.Windows.Forms.CheckBox cbxSnapToVertex;
        public System.Windows.Forms.CheckBox cbxSnapToEdge;
        public System.Windows.Forms.CheckBox cbxSnapToEdgeMidPt;
        public System.Windows.Forms.CheckBox cbxSnapToFace;
        public System.Windows.Forms.CheckBox cbxSnapToPolyCenter;
        public System.Windows.Forms.CheckBox cbxSnapToSpline;
        public System.Windows.Forms.CheckBox cbxSnapToObject;
        public System.Windows.Forms.CheckBox cbxSnapToMesh;
        public System.Windows.Forms.CheckBox cbxSnapToPlane;
        private System.Windows.Forms.Label lblAngleSnap;
        public System.Windows.Forms.RadioButton rdbManualPos;
        public System.Windows.Forms.RadioButton rdbManualOri;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem mnuEnableMatCap9;
        private System.Windows.Forms.ToolStripMenuItem mnuTextureVisible9;
        private System.Windows.Forms.ToolStripMenuItem mnuVertexColorRenderEnabled9;
        private System.Windows.Forms.GroupBox gbxPosSnap;
        public System.Windows.Forms.CheckBox cbxSymmetry;
        /// <summary>
        /// This bar holds two context menus of different kinds. This ContextMenuStrip holds
        /// ToolStripMenuItem entries, which mostly carry a trailing 9 in their names, while
        /// contextMenu1 holds legacy MenuItem entries.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.Button btnObjectOpt;
        private System.Windows.Forms.Label lblXAbs;
        private System.Windows.Forms.ToolStripMenuItem mnuAutoSubdCrease9;
        private System.Windows.Forms.TextBox txtObjectName;
        public System.Windows.Forms.RadioButton rdbWorldPos;
        public System.Windows.Forms.RadioButton rdbLocalPos;
        public System.Windows.Forms.RadioButton rdbSelectionPos;
        public System.Windows.Forms.RadioButton rdbLocalOri;
        public System.Windows.Forms.CheckBox cbxManualOri;
        private System.Windows.Forms.Label lblYOffset;
        private System.Windows.Forms.Label lblZOffset;
        private System.Windows.Forms.Label lblYAbs;
        private System.Windows.Forms.Label lblZAbs;
        private System.Windows.Forms.Label lblXOffset;
        private System.Windows.Forms.ToolStripMenuItem mnuSolid9;
        private System.Windows.Forms.ToolStripMenuItem mnuSolidGray9;
        private System.Windows.Forms.ToolStripMenuItem mnuTransparent9;
        private System.Windows.Forms.ToolStripMenuItem mnuWireMesh9;
        private System.Windows.Forms.ToolStripMenuItem mnuHardEdges9;
        private System.Windows.Forms.ToolStripMenuItem mnuOrganic9;
        private System.Windows.Forms.ToolStripMenuItem mnuNormalEdges9;
        private System.Windows.Forms.ToolStripMenuItem mnuSharpEdges9;
        private System.Windows.Forms.ToolStripMenuItem mnuSmoothEdges9;
        private System.Windows.Forms.ToolStripMenuItem mnuSetAsMorphTarget9;
        private System.Windows.Forms.ToolStripMenuItem mnuIsolateSelection9;
        private System.Windows.Forms.ToolStripMenuItem mnuUnhideSubset9;
        private System.Windows.Forms.ToolStripMenuItem mnuUnfreezeSubset9;
        public System.Windows.Forms.RadioButton rdbParentPos;
        public System.Windows.Forms.RadioButton rdbParentOri;
        public System.Windows.Forms.CheckBox cbxPosSnapEnabled;
        private System.Windows.Forms.ToolStripMenuItem mnuSymmetryCut9;
        private System.Windows.Forms.ToolStripMenuItem mnuAddToRetopoReferenceList9;
        private System.Windows.Forms.ToolStripMenuItem mnuRemoveFromRetopoReferenceList9;
        public System.Windows.Forms.RadioButton rdbScrPos;
        public System.Windows.Forms.RadioButton rdbWorldOri;
        public System.Windows.Forms.RadioButton rdbSelectionOri;
        public System.Windows.Forms.RadioButton rdbScrOri;
        private System.Windows.Forms.ToolStripMenuItem mnuAutoSmooth9;
        private System.Windows.Forms.ToolStripMenuItem mnuRetopoModeEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuSoftSelectionEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuMainMenu9;
        private System.Windows.Forms.ToolStripMenuItem mnuSymmetryEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd9;
        private System.Windows.Forms.ToolStripMenuItem mnuCalSymm9;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd09;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd19;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd29;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd39;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd49;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd59;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd69;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd79;
        private System.Windows.Forms.ToolStripMenuItem mnuSubd89;
        private System.Windows.Forms.ToolStripMenuItem mnuSelectionInfo9;
        private System.Windows.Forms.ToolStripMenuItem mnuAOEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuFogEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuPreviewEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuSilhouetteEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuCullBack9;
        private System.Windows.Forms.ToolStripMenuItem mnuCullFront9;
        private System.Windows.Forms.ToolStripMenuItem mnuCullNone9;
        public System.Windows.Forms.ImageList imageListMenuIcons;
        private System.Windows.Forms.ToolStripMenuItem mnuHardenEdges9;
        private System.Windows.Forms.ToolStripMenuItem mnuSoftenEdges9;
        private System.Windows.Forms.ToolStripMenuItem mnuSnappingEnabled9;
        private System.Windows.Forms.ToolStripMenuItem mnuGridPointSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuGridLineSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuVertexSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuEdgeSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuEdgeMidPointSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuFaceSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuCopy9;
        private System.Windows.Forms.ToolStripMenuItem mnuPolygonCenterSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuSplineSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuCombine9;
        private System.Windows.Forms.ToolStripMenuItem mnuCombineMergeMeshes9;
        private System.Windows.Forms.ToolStripMenuItem mnuObjectSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuMeshSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuPlaneSnapping9;
        private System.Windows.Forms.ToolStripMenuItem mnuRectangleSelection9;
        private System.Windows.Forms.ToolStripMenuItem mnuCircleSelection9;
        private System.Windows.Forms.ToolStripMenuItem mnuLassoSelection9;
        private System.Windows.Forms.ToolStripMenuItem mnuFenceSelection9;
        private System.Windows.Forms.ToolStripMenuItem mnuCrossingSelection9;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowSelection9;
        /// <summary>
        /// These public wrappers are created in the constructor around the private TextBox fields.
        /// Outside code reaches the coordinate fields through them and not through the raw boxes.
        /// </summary>
        public NumericalTextBox ntxtXAbs;
        public NumericalTextBox ntxtYAbs;
        public NumericalTextBox ntxtZAbs;
        public NumericalTextBox ntxtXOffset;
        public NumericalTextBox ntxtYOffset;
        public NumericalTextBox ntxtZOffset;
        private System.Windows.Forms.Button btnCopy_Coord;
        private System.Windows.Forms.Button btnPaste_Coord;
        private System.Windows.Forms.ToolStripMenuItem mnuInstance9;
        private System.Windows.Forms.ToolStripMenuItem mnuSplit9;
        private System.Windows.Forms.ToolStripMenuItem mnuWindowList9;
        private System.Windows.Forms.ToolStripMenuItem mnuMarqueeSelections9;
        private System.Windows.Forms.ToolStripMenuItem mnuViewportMenu9;
        public System.Windows.Forms.CheckBox cbxShowSavedTransform;
        public System.Windows.Forms.CheckBox cbxUseSavedTransformAsInputSpace;
        private System.Windows.Forms.Button btnCopy_Scale;
        private System.Windows.Forms.Button btnPaste_Scale;
        private System.Windows.Forms.Button btnZero_Coord;
        /// <summary>
        /// Legacy WinForms ContextMenu. Its MenuItem entries are a separate type from
        /// ToolStripMenuItem, so the two kinds cannot share handlers typed for one or the other.
        /// </summary>
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.MenuItem mnuSolid;
        private System.Windows.Forms.MenuItem mnuSolidGray;
        private System.Windows.Forms.MenuItem mnuTransparent;
        private System.Windows.Forms.MenuItem mnuWireMesh;
        private System.Windows.Forms.MenuItem mnuHardEdges;
        private System.Windows.Forms.MenuItem mnuOrganic;
        private System.Windows.Forms.MenuItem mnuEnableMatCap;
        private System.Windows.Forms.MenuItem mnuTextureVisible;
        private System.Windows.Forms.MenuItem mnuVertexColorRenderEnabled;
        private System.Windows.Forms.MenuItem mnuNormalEdges;
        private System.Windows.Forms.MenuItem mnuSharpEdges;
        private System.Windows.Forms.MenuItem mnuSmoothEdges;
        private System.Windows.Forms.MenuItem mnuAutoSubdCrease;
        private System.Windows.Forms.MenuItem mnuHide;
        private System.Windows.Forms.MenuItem mnuFreeze;
        private System.Windows.Forms.MenuItem mnuDuplicate;
        private System.Windows.Forms.MenuItem mnuSplit;
        private System.Windows.Forms.MenuItem mnuCombine;
        private System.Windows.Forms.MenuItem mnuCombineMergeMeshes;
        private System.Windows.Forms.MenuItem mnuInstantInstance;
        private System.Windows.Forms.MenuItem mnuMirrorInstanceX;
        private System.Windows.Forms.MenuItem mnuMirrorInstanceY;
        private System.Windows.Forms.MenuItem mnuMirrorInstanceZ;
        private System.Windows.Forms.MenuItem mnuUpdateMirrorInstance;
        private System.Windows.Forms.MenuItem mnuDeinstance;
        private System.Windows.Forms.MenuItem mnuCalSymmX;
        private System.Windows.Forms.MenuItem mnuCalSymmY;
        private System.Windows.Forms.MenuItem mnuCalSymmZ;
        private System.Windows.Forms.MenuItem mnuToggleSubd;
        private System.Windows.Forms.MenuItem mnuCollapseSubd;
        private System.Windows.Forms.MenuItem mnuIncreaseSubd;
        private System.Windows.Forms.MenuItem mnuDecreaseSubd;
        private System.Windows.Forms.MenuItem mnuSubd0;
        private System.Windows.Forms.MenuItem mnuSubd1;
        private System.Windows.Forms.MenuItem mnuSubd2;
        private System.Windows.Forms.MenuItem mnuSubd3;
        private System.Windows.Forms.MenuItem mnuSubd4;
        private System.Windows.Forms.MenuItem mnuSubd5;
        private System.Windows.Forms.MenuItem mnuSubd6;
        private System.Windows.Forms.MenuItem mnuSubd7;
        private System.Windows.Forms.MenuItem mnuSubd8;
        private System.Windows.Forms.MenuItem mnuSymmetryCut;
        private System.Windows.Forms.MenuItem mnuHardenEdges;
        private System.Windows.Forms.MenuItem mnuSoftenEdges;
        private System.Windows.Forms.MenuItem mnuRetopoModeEnabled;
        private System.Windows.Forms.MenuItem mnuSoftSelectionEnabled;
        private System.Windows.Forms.MenuItem mnuSymmetryEnabled;
        private System.Windows.Forms.MenuItem mnuAOEnabled;
        private System.Windows.Forms.MenuItem mnuFogEnabled;
        private System.Windows.Forms.MenuItem mnuPreviewEnabled;
        private System.Windows.Forms.MenuItem mnuSilhouetteEnabled;
        private System.Windows.Forms.MenuItem mnuCullBack;
        private System.Windows.Forms.MenuItem mnuCullFront;
        private System.Windows.Forms.MenuItem mnuCullNone;
        private System.Windows.Forms.MenuItem mnuWindowList;
        private System.Windows.Forms.MenuItem mnuRectangleSelection;
        private System.Windows.Forms.MenuItem mnuCircleSelection;
        private System.Windows.Forms.MenuItem mnuLassoSelection;
        private System.Windows.Forms.MenuItem mnuFenceSelection;
        private System.Windows.Forms.MenuItem mnuCrossingSelection;
        private System.Windows.Forms.MenuItem mnuWindowSelection;
        private System.Windows.Forms.MenuItem mnuSnappingEnabled;
        private System.Windows.Forms.MenuItem mnuGridPointSnapping;
        private System.Windows.Forms.MenuItem mnuGridLineSnapping;
        private System.Windows.Forms.MenuItem mnuVertexSnapping;
        private System.Windows.Forms.MenuItem mnuEdgeSnapping;
        private System.Windows.Forms.MenuItem mnuEdgeMidPointSnapping;
        private System.Windows.Forms.MenuItem mnuFaceSnapping;
        private System.Windows.Forms.MenuItem mnuPolygonCenterSnapping;
        private System.Windows.Forms.MenuItem mnuSplineSnapping;
        private System.Windows.Forms.MenuItem mnuObjectSnapping;
        private System.Windows.Forms.MenuItem mnuMeshSnapping;
        private System.Windows.Forms.MenuItem mnuPlaneSnapping;
        private System.Windows.Forms.MenuItem mnuToggleEdgeColor;
        /// <summary>
        /// Although it lacks the 9 suffix, this is a ToolStripMenuItem like the suffixed fields,
        /// not a legacy MenuItem like its neighbours.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem mnuSnappingOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuSnappingOptions9;
        private System.Windows.Forms.ToolStripMenuItem mnuRenderOptions19;
        private System.Windows.Forms.ToolStripMenuItem mnuRenderOptions29;
        private System.Windows.Forms.ToolStripMenuItem mnuMoreOptions9;
        private System.Windows.Forms.ToolStripMenuItem mnuToggleEdgeColor9;
        private System.Windows.Forms.ToolStripMenuItem mnuHide9;
        private System.Windows.Forms.ToolStripMenuItem mnuFreeze9;
        private System.Windows.Forms.ToolStripMenuItem mnuDuplicate9;
        private System.Windows.Forms.ToolStripMenuItem mnuInstantInstance9;
        private System.Windows.Forms.ToolStripMenuItem mnuMirrorInstanceX9;
        private System.Windows.Forms.ToolStripMenuItem mnuMirrorInstanceY9;
        private System.Windows.Forms.ToolStripMenuItem mnuMirrorInstanceZ9;
        private System.Windows.Forms.ToolStripMenuItem mnuUpdateMirrorInstance9;
        private System.Windows.Forms.ToolStripMenuItem mnuDeinstance9;
        private System.Windows.Forms.ToolStripMenuItem mnuCalSymmX9;
        private System.Windows.Forms.ToolStripMenuItem mnuCalSymmY9;
        private System.Windows.Forms.ToolStripMenuItem mnuCalSymmZ9;
        private System.Windows.Forms.ToolStripMenuItem mnuToggleSubd9;
        private System.Windows.Forms.ToolStripMenuItem mnuCollapseSubd9;
        private System.Windows.Forms.ToolStripMenuItem mnuIncreaseSubd9;
        private System.Windows.Forms.ToolStripMenuItem mnuDecreaseSubd9;
        private NumericalTextBox ntxtMoveStep;

        // Horizontal (_H), vertical (_V) and stepping (_S) layouts of the panels and fields
        private System.Drawing.Rectangle panelPivot_H;
        /// <summary>
        /// Rectangle is a value type, so each of these starts as an all-zero rectangle until a
        /// value is stored.
        /// </summary>
        private System.Drawing.Rectangle panelManipulator_H;
        private System.Drawing.Rectangle panelPivotStyle_H;
        private System.Drawing.Rectangle panelInput_H;
        private System.Drawing.Rectangle panelAbs_H;
        private System.Drawing.Rectangle panelAbsX_H;
        private System.Drawing.Rectangle panelAbsY_H;
        private System.Drawing.Rectangle panelAbsZ_H;
        private System.Drawing.Rectangle txtXAbs_H;
        private System.Drawing.Rectangle txtYAbs_H;
        private System.Drawing.Rectangle txtZAbs_H;
        private System.Drawing.Rectangle panelOffset_H;
        private System.Drawing.Rectangle panelOffsetX_H;
        private System.Drawing.Rectangle panelOffsetY_H;
        private System.Drawing.Rectangle panelOffsetZ_H;
        private System.Drawing.Rectangle txtXOffset_H;
        private System.Drawing.Rectangle txtYOffset_H;
        private System.Drawing.Rectangle txtZOffset_H;
        private System.Drawing.Rectangle panelStepping_H;
        private System.Drawing.Rectangle panelSteppings1_H;
        private System.Drawing.Rectangle panelSteppings2_H;
        private System.Drawing.Rectangle panelPivot_V;
        private System.Drawing.Rectangle panelManipulator_V;
        private System.Drawing.Rectangle panelPivotStyle_V;
        private System.Drawing.Rectangle panelInput_V;
        private System.Drawing.Rectangle panelAbs_V;
        private System.Drawing.Rectangle panelAbsX_V;
        private System.Drawing.Rectangle panelAbsY_V;
        private System.Drawing.Rectangle panelAbsZ_V;
        private System.Drawing.Rectangle txtXAbs_V;
        private System.Drawing.Rectangle txtYAbs_V;
        private System.Drawing.Rectangle txtZAbs_V;
        private System.Drawing.Rectangle panelOffset_V;
        private System.Drawing.Rectangle panelOffsetX_V;
        private System.Drawing.Rectangle panelOffsetY_V;
        private System.Drawing.Rectangle panelOffsetZ_V;
        private System.Drawing.Rectangle txtXOffset_V;
        private System.Drawing.Rectangle txtYOffset_V;
        private System.Drawing.Rectangle txtZOffset_V;
        private System.Drawing.Rectangle panelStepping_V;
        private System.Drawing.Rectangle panelSteppings1_V;
        private System.Drawing.Rectangle panelSteppings2_V;
        /// <summary>
        /// These three are the only layout rectangles the constructor fills. They are taken right
        /// after InitializeComponent, so they hold the designer-time bounds.
        /// </summary>
        private System.Drawing.Rectangle panelSteppings1_S;
        private System.Drawing.Rectangle panelSteppings2_S;
        private System.Drawing.Rectangle panelStepping_S;

        /// <summary>
        /// The setter writes straight to the check box. Changing the value therefore raises
        /// CheckedChanged on cbxPosSnapEnabled, with the same effects as a user click.
        /// </summary>
        public bool SnappingEnabled
        {
            get { return this.cbxPosSnapEnabled.Checked; }
            set { this.cbxPosSnapEnabled.Checked = value; }
        }

        /// <summary>
        /// Read-only views of each snap check box's current state. To change one, its public check
        /// box field is set instead.
        /// </summary>
        public bool SnapToGridPoint { get { return this.cbxSnapToGridPoint.Checked; } }
        public bool SnapToGridLine { get { return this.cbxSnapToGridLine.Checked; } }
        public bool SnapToEdge { get { return this.cbxSnapToEdge.Checked; } }
        public bool SnapToEdgeMidPoint { get { return this.cbxSnapToEdgeMidPt.Checked; } }
        public bool SnapToPolyCenter { get { return this.cbxSnapToPolyCenter.Checked; } }
        public bool SnapToSpline { get { return this.cbxSnapToSpline.Checked; } }
        public bool SnapToObject { get { return this.cbxSnapToObject.Checked; } }
        public bool SnapToMesh { get { return this.cbxSnapToMesh.Checked; } }
        public bool SnapToPlane { get { return this.cbxSnapToPlane.Checked; } }

        /// <summary>
        /// Both accessors go to the check box, so this property and the public
        /// cbxSteppingEnabledOnCtrlDown field always agree.
        /// </summary>
        public bool SteppingEnabledOnCtrlDown
        {
            get { return this.cbxSteppingEnabledOnCtrlDown.Checked; }
            set { this.cbxSteppingEnabledOnCtrlDown.Checked = value; }
        }

        /// <summary>
        /// Backed by cbxGridInterval. Setting it raises that box's CheckedChanged when the value
        /// differs.
        /// </summary>
        public bool UsingGridIntervalForStepping
        {
            get { return this.cbxGridInterval.Checked; }
            set { this.cbxGridInterval.Checked = value; }
        }

        /// <summary>The move step typed in the step field; 0 when the field holds no number.</summary>
        public float MoveStepValueSet
        {
            get
            {
                float value;
                // float.TryParse uses the current culture and accepts thousands separators. Under
                // an English culture "1,000" gives 1000, while "1,5" gives 15 there but 1.5 under
                // a culture with a decimal comma. A typed 0 and unparseable text both return 0, so
                // a caller cannot tell them apart.
                return float.TryParse(this.txtMoveStep.Text, out value) ? value : 0f;
            }
            // ToString also uses the current culture, so a value written here reads back unchanged
            // only while the culture stays the same.
            set { this.txtMoveStep.Text = value.ToString(); }
        }

        /// <summary>
        /// Passes the combo box text through as typed, without parsing. It can hold text that
        /// matches no list item or is not a number.
        /// </summary>
        public string AngleSnapValueSet
        {
            get { return this.cmbxAngleSnap.Text; }
            set { this.cmbxAngleSnap.Text = value; }
        }

        public float ScaleStepValueSet
        {
            // NumericUpDown.Value is a decimal. Casting to float can shift the last digits, for
            // example 0.1m becomes about 0.100000001f.
            get { return (float)this.nudScaleStep.Value; }
            // Assigning NumericUpDown.Value directly throws ArgumentOutOfRangeException outside
            // Minimum to Maximum. This setter hands the value to the helper instead of assigning
            // it.
            set { My3DUtil.SetNudControlValue(value, this.nudScaleStep); }
        }

        public float ScaleStepValueSetMaya
        {
            get { return (float)this.nudScaleStepMaya.Value; }
            set { My3DUtil.SetNudControlValue(value, this.nudScaleStepMaya); }
        }

        /// <summary>
        /// Raw field text, not parsed. It may be empty or not a number, and callers needing a value
        /// parse it themselves.
        /// </summary>
        public string AbsXValueString { get { return this.txtXAbs.Text; } }
        public string AbsYValueString { get { return this.txtYAbs.Text; } }
        public string AbsZValueString { get { return this.txtZAbs.Text; } }

        /// <summary>
        /// The label's current text, read straight from the control and not cached.
        /// </summary>
        public string SelectionInfoString { get { return this.lblSelectionInfo.Text; } }

        /// <summary>The text of the manipulator button that is down, or "" when none is.</summary>
        public string ManipulatorString
        {
            // The buttons are tested in this order, so if more than one is down the first wins.
            // With Rotate and Scale both checked, Rotate's text is returned.
            get { return CheckedText(this.cbxMove, this.cbxRotate, this.cbxScale, this.cbxUM); }
        }

        /// <summary>The text of the chosen manipulator orientation.</summary>
        public string OrientationString
        {
            // Returns "" when no orientation button is checked. Otherwise it returns the first
            // checked button, in the order World, Local, Parent, Selection, Scr, Manual.
            get { return CheckedText(this.rdbWorldOri, this.rdbLocalOri, this.rdbParentOri, this.rdbSelectionOri, this.rdbScrOri, this.rdbManualOri); }
        }

        /// <summary>The text of the chosen pivot position.</summary>
        public string PivotString
        {
            // Uses the same rule as the orientation property, applied to the position radio
            // buttons in the matching order.
            get { return CheckedText(this.rdbWorldPos, this.rdbLocalPos, this.rdbParentPos, this.rdbSelectionPos, this.rdbScrPos, this.rdbManualPos); }
        }

        /// <summary>
        /// ButtonBase has no Checked property, so each button is tested as a CheckBox or a
        /// RadioButton. Any other ButtonBase, such as a Button, is never treated as checked.
        /// </summary>
        private static string CheckedText(params System.Windows.Forms.ButtonBase[] buttons)
        {
            foreach (System.Windows.Forms.ButtonBase b in buttons)
            {
                // A null entry fails both is tests and is skipped, so an unset control field does
                // not throw here.
                if ((b is System.Windows.Forms.CheckBox && ((System.Windows.Forms.CheckBox)b).Checked) ||
                    (b is System.Windows.Forms.RadioButton && ((System.Windows.Forms.RadioButton)b).Checked))
                {
                    return b.Text;
                }
            }
            // Returns string.Empty rather than null when nothing is checked, so callers can
            // compare the result without a null check.
            return string.Empty;
        }
    }
}
