/*
 * A WinForms user control that holds two button panels, one for mesh vertex editing and one for
 * curve editing, and shows one or the other through SwitchMode. Clicks reach their action in one
 * of three ways: by invoking a public delegate field that outside code assigns (nothing happens
 * while it is null), by calling the graphic window's modelDesigner or its streamLineEngine
 * directly, or through a MenuButton drop-down whose chosen item index picks the action. The
 * constructor does the wiring: it builds the designer controls, wraps them in CheckBoxTwin
 * helpers, adds the five menu buttons and creates the parameter sub-panels. Spacing is left until
 * the Load event. Outside code then calls the many Set...ToolTip methods to attach a tooltip text
 * and an ITool to each button, and several of them pass the same pair on to
 * mainForm.splineToolsControl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Besides its designer controls, its only own state is inCurveMode. The public delegate fields
    /// and sub-control fields are how other code plugs commands in and reaches the parameter
    /// panels.
    /// </summary>
    public class VertexModControl : UserControl
    {
        /// <summary>
        /// Callback signatures for the commands below. For each one, a public field of that type
        /// holds whatever outside code assigns, and the click or menu handler that fires it skips
        /// the call while the field is null.
        /// </summary>
        public delegate void BreakVertex();

        public delegate void CopyCurve();

        /// <summary>
        /// The index is the chosen menu item from DoGrowSelect, which passes only 0, 1 or 2.
        /// cbxGrow_Click passes a fixed 0, the same value as the "Single step grow" item.
        /// </summary>
        public delegate void GrowSelection(int index);

        public delegate void HideVertices();

        public delegate void InverseSelection();

        public delegate void PasteCurve();

        public delegate void Remove();

        public delegate void RemoveIsolatedVertices();

        public delegate void SelectEdgesBySelectedVertices();

        public delegate void SelectEdgesInSelectedVertices();

        public delegate void SelectPolygonsBySelectedVertices();

        public delegate void SelectPolygonsInSelectedVertices();

        /// <summary>
        /// DoSelect2EV passes false for the "All 2-edge vertices" item (index 0) and true for
        /// "Closed 2-edge vertices" (index 1). cbxRemoveSLV_Click also passes false.
        /// </summary>
        public delegate void SelectSingleLineVertices(bool closedVertexOnly);

        public delegate void SelectSymmetryCenterVertices();

        public delegate void ShrinkSelection();

        public delegate void SmoothNormal();

        public delegate void UnhideVertices();

        /// <summary>
        /// Fired by cbxRemove_Click and by item 0 ("Remove selected") of the btnRemove menu. While
        /// it is null, both do nothing.
        /// </summary>
        public Remove remove;

        /// <summary>
        /// Fired by cbxRemoveIV_Click and by item 1 ("Remove all isolated") of the btnRemove menu.
        /// </summary>
        public RemoveIsolatedVertices removeIsolatedVertices;

        /// <summary>
        /// Fired with false or true from DoSelect2EV items 0 and 1, and with false from
        /// cbxRemoveSLV_Click.
        /// </summary>
        public SelectSingleLineVertices selectSingleLineVertices;

        /// <summary>
        /// Fired by item 2 ("Along symmetry center") of the btnSelect2EV menu.
        /// </summary>
        public SelectSymmetryCenterVertices selectSymmetryCenterVertices;

        /// <summary>
        /// Fired by the "Hide Selected" button's click handler.
        /// </summary>
        public HideVertices hide;

        /// <summary>
        /// Fired by the "Unhide All" button's click handler.
        /// </summary>
        public UnhideVertices unHide;

        /// <summary>
        /// Fired by the "Inv Selection" button's click handler.
        /// </summary>
        public InverseSelection inverseSelection;

        /// <summary>
        /// Receives menu indexes 0 to 2 from DoGrowSelect, and 0 from the hidden cbxGrow button.
        /// </summary>
        public GrowSelection growSelection;

        /// <summary>
        /// Fired instead of growSelection when menu item 3 ("Shrink selection") is chosen.
        /// </summary>
        public ShrinkSelection shrinkSelection;

        /// <summary>
        /// Fired by cbxBreak, the button whose text is "Split".
        /// </summary>
        public BreakVertex breakVertex;

        /// <summary>
        /// Fired by the "Smth Normal" button's click handler.
        /// </summary>
        public SmoothNormal smoothNormal;

        /// <summary>
        /// This and the next three fields serve btnSelect2EV menu items 3 to 6, in field order:
        /// edges in, edges by, polygons in, polygons by selected vertices.
        /// </summary>
        public SelectEdgesInSelectedVertices selectEdgesInSelectedVertices;

        public SelectEdgesBySelectedVertices selectEdgesBySelectedVertices;

        public SelectPolygonsInSelectedVertices selectPolygonsInSelectedVertices;

        public SelectPolygonsBySelectedVertices selectPolygonsBySelectedVertices;

        /// <summary>
        /// Fired by the "Copy Curve" button. The curve is pasted back through pasteCurve.
        /// </summary>
        public CopyCurve copyCurve;

        /// <summary>
        /// Fired by btnSplinVertexPast_Click, the handler wired to the "Paste Curve" button.
        /// </summary>
        public PasteCurve pasteCurve;

        /// <summary>
        /// Sub-panels built in the constructor, each placed at (0, 0). The vertex panels go into
        /// the hidden gbxParams, so they all share one origin and overlap. The curve panels, from
        /// addCurvePointCtrl through curveChamferCtrl, go into the hidden gbxCurveOp instead.
        /// </summary>
        public VertexAlignCtrl vertexAlignCtrl;

        public VertexWeldCtrl vertexWeldCtrl;

        public VertexCreateCtrl vertexCreateCtrl;

        public HeightSmoothCtrl heightSmoothCtrl;

        public VertexNormalCtrl vertexNormalCtrl;

        public VertexColorCtrl vertexColorCtrl;

        public SimplifyCtrl simplifyCtrl;

        public VertexSplineModifyCtrl vertexSplineModifyCtrl;

        public VertexSplineModifyCtrlSimple vertexSplineModifyCtrlSimple;

        public VertexSplineModifyCtrl_Taper vertexSplineModifyCtrl_Taper;

        public VertexSplineModifyCtrl_Twist vertexSplineModifyCtrl_Twist;

        public VertexSplineRigCtrl vertexSplineRigCtrl;

        public TweakCtrl tweakCtrl;

        public ImportShapeCtrl importShapeCtrl;

        public CalculateSymmetryCtrl calculateSymmetryCtrl;

        public VertexChamferCtrl vertexChamferCtrl;

        /// <summary>
        /// Despite its name, this holds a VertexGroupCtrl. The constructor adds it to gbxParams
        /// like the other vertex panels.
        /// </summary>
        public VertexGroupCtrl polygonGroupCtrl;

        public MoveOpenVertexCtrl moveOpenVertexCtrl;

        public AddCurvePointCtrl addCurvePointCtrl;

        public MoveCurvePointCtrl moveCurvePointCtrl;

        public CurveTangentCtrl curveTangentCtrl;

        public CurveLatheCtrl curveLatheCtrl;

        public CurveLatheSimpleCtrl curveLatheSimpleCtrl;

        public CurveSlideCtrl curveSlideCtrl;

        public CurveTubeCtrl curveTubeCtrl;

        public CurveLoftCtrl curveLoftCtrl;

        /// <summary>
        /// This and the next three curve panels are built with null as the second constructor
        /// argument, where the other panels receive this control.
        /// </summary>
        public CurveSnapCtrl curveSnapCtrl;

        public CurveFlipCtrl curveFlipCtrl;

        public CurveExtrudeCtrl curveExtrudeCtrl;

        public CurveChamferCtrl curveChamferCtrl;

        /// <summary>
        /// The owning form, set once in the constructor. It supplies graphicWindow, tool-link
        /// registration, the shared mouse handlers, splineToolsControl and the spline-type menu
        /// item.
        /// </summary>
        private AnimationDesignForm mainForm;

        /// <summary>
        /// Hidden and not added to any panel. Its Click is wired in the constructor, not in
        /// InitializeComponent, and goes to the remove delegate.
        /// </summary>
        private CheckBox cbxRemove;

        /// <summary>
        /// Panel holding every mesh-mode button. SwitchMode hides it in curve mode.
        /// </summary>
        private Panel gbxMod;

        /// <summary>
        /// Hidden 51×11 group box, positioned outside the control's width, that parents the vertex
        /// parameter sub-panels.
        /// </summary>
        private GroupBox gbxParams;

        /// <summary>
        /// Hidden in the designer. It still gets an ITool link through SetAlignToolTip.
        /// </summary>
        public CheckBox cbxAlign;

        private CheckBox cbxUnhide;

        private CheckBox cbxHide;

        private CheckBox cbxInverseSelection;

        private CheckBox cbxGrow;

        /// <summary>
        /// Shared by every button here. The constructor registers it with
        /// AbstractGraphicWindow.AddToolTipControl, and the components container disposes it.
        /// </summary>
        private ToolTip toolTip1;

        /// <summary>
        /// Hidden "Remove IS-V" button. Its click fires removeIsolatedVertices.
        /// </summary>
        private CheckBox cbxRemoveIV;

        public CheckBox cbxTargetWeld;

        public CheckBox cbxCreate;

        private CheckBox cbxBreak;

        /// <summary>
        /// Panel holding the curve-mode buttons. The designer places it at y 677 and hides it; the
        /// constructor moves it onto gbxMod's position, and SwitchMode shows it in curve mode.
        /// </summary>
        private Panel gbxCurve;

        public CheckBox cbxLathe;

        /// <summary>
        /// Hidden group box that parents the curve operation sub-panels.
        /// </summary>
        private GroupBox gbxCurveOp;

        public CheckBox cbxCurveSlide;

        public CheckBox cbxInsertCurvePoint;

        public CheckBox cbxDiscloseCurve;

        public CheckBox cbxDeleteCurvePoints;

        /// <summary>
        /// A plain checkbox rather than a button-style one. Its CheckedChanged, not Click, triggers
        /// the main form's spline-type menu item.
        /// </summary>
        public CheckBox cbxSwitchCurveStyle;

        public CheckBox cbxAddCurvePoint;

        public CheckBox cbxReverseOrder;

        /// <summary>
        /// The spelling "Tagent" is used consistently in the field, handler and button text names.
        /// </summary>
        public CheckBox cbxZeroOutTagent;

        public CheckBox cbxZeroInTagent;

        public CheckBox cbxNaturalize;

        public CheckBox cbxTangent;

        public CheckBox cbxHTSmooth;

        public CheckBox cbxNormal;

        public CheckBox cbxVertexColor;

        public CheckBox cbxSimplify;

        public CheckBox cbxSplineModify;

        public CheckBox cbxTweakVertex;

        public CheckBox cbxImportShape;

        /// <summary>
        /// Wired to btnSplinVertexPast_Click, which fires pasteCurve.
        /// </summary>
        public Button btnSplinVertexPaste;

        public Button btnSplinVertexCopy;

        /// <summary>
        /// Hidden in the designer, although several Set...ToolTip methods still set its tooltip and
        /// tool link.
        /// </summary>
        public CheckBox cbxNaturalizeAll;

        public CheckBox cbxSnap;

        public CheckBox cbxMoveCurvePoint;

        public CheckBox cbxFlip;

        /// <summary>
        /// Opens the four-item grow menu handled by DoGrowSelect. It has no click handler of its
        /// own.
        /// </summary>
        private Button btnGrowSelection;

        /// <summary>
        /// Opens the seven-item selection menu handled by DoSelect2EV.
        /// </summary>
        private Button btnSelect2EV;

        /// <summary>
        /// Opens the two-item remove menu handled by DoRemove.
        /// </summary>
        private Button btnRemove;

        public CheckBox cbxCalculateSymmetry;

        public CheckBox cbxChamfer;

        public CheckBox cbxSplineExtrude;

        public CheckBox cbxSplineChamfer;

        public CheckBox cbxGroup;

        public CheckBox cbxSplinePolygon;

        public CheckBox cbxSplineSurface;

        public CheckBox cbxLoft;

        public CheckBox cbxTube;

        public CheckBox cbxLatheSimple;

        public CheckBox cbxSplineModifySimple;

        public CheckBox cbxSplineModify_Taper;

        public CheckBox cbxSplineModify_Twist;

        public CheckBox cbxTweak;

        public CheckBox cbxRotate;

        public CheckBox cbxMove;

        public CheckBox cbxScale;

        public CheckBox cbxTweakSpline;

        public CheckBox cbxRotateSpline;

        public CheckBox cbxMoveSpline;

        public CheckBox cbxScaleSpline;

        public CheckBox cbxSelectionTools;

        public CheckBox cbxStrDrawMesh;

        public CheckBox cbxSelectionToolsSpline;

        public CheckBox cbxStrDrawMeshSpline;

        public CheckBox cbxStrExtrude;

        public CheckBox cbxStrDTools;

        public CheckBox cbxStrChamfer;

        public CheckBox cbxStrNormalMove;

        public CheckBox cbxStrSTools;

        public CheckBox cbxStrGTools;

        public CheckBox cbxStrCut;

        public CheckBox cbxStrHTools;

        /// <summary>
        /// This and btnContextualLoop each open a two-item menu, Range or Gap, that calls
        /// modelDesigner loop-selection methods.
        /// </summary>
        private Button btnUniveralLoop;

        private Button btnContextualLoop;

        public CheckBox cbxBrushes;

        public CheckBox cbxLocalTweak;

        public CheckBox cbxSelectSharpVertices;

        public CheckBox cbxSplineRig;

        public CheckBox cbxMoveOpenVertex;

        /// <summary>
        /// Section header labels. Their text reads Selections, Commands, Visual Tools and
        /// StreamLine Tools.
        /// </summary>
        private Label label5;

        private Label label3;

        private CheckBox cbxSmoothNormal;

        private Label label1;

        private Label label4;

        private Label label6;

        private Label label7;

        private Label label2;

        public CheckBox cbxJoinSplines;

        public CheckBox cbxSplitSpline;

        /// <summary>
        /// Container that owns toolTip1. Dispose releases it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Starts false to match the designer state, where gbxMod is visible and gbxCurve hidden. A
        /// first SwitchMode(false) therefore changes nothing.
        /// </summary>
        private bool inCurveMode;

        /// <summary>
        /// Re-reads and casts mainForm.graphicWindow on every access. If the form holds a window of
        /// another type, the cast throws InvalidCastException at the first handler that uses it.
        /// </summary>
        private AnimationDesignGraphicWindow graphicWindow
        {
            get { return (AnimationDesignGraphicWindow) mainForm.graphicWindow; }
        }

        /// <summary>
        /// Holds the five MenuButton wrappers the constructor creates.
        /// </summary>
        private ArrayList menuButtons = new ArrayList();

        public VertexModControl(AnimationDesignForm mainForm)
        {
            // Must come first, because every later step reads or changes the designer-created
            // controls.
            InitializeComponent();

            // Height = gbxMod.Height gives 650 with the designer sizes. The explicit Size set
            // further down replaces it with 744.
            Height = gbxMod.Height;
            // Stacks the curve panel exactly over the mesh panel, so SwitchMode can swap them in
            // place.
            gbxCurve.Location = gbxMod.Location;

            this.mainForm = mainForm;

            // Registers this control with the form under SetShiftFocusControl.
            this.mainForm.SetShiftFocusControl(this);

            // Wraps each button in a CheckBoxTwin that shares the form's OnToolControlMouseDown
            // and OnToolControlMouseUp handlers. The second argument is true for exactly the five
            // menu buttons. The third is the same click handler InitializeComponent already wires,
            // or null where this file has none.
            ArrayList list = new ArrayList();
            list.Add(new CheckBoxTwin(btnGrowSelection, true, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(btnSelect2EV, true, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxInverseSelection, false, new EventHandler(cbxInverseSelection_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxHide, false, new EventHandler(cbxHide_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxJoinSplines, false, new EventHandler(cbxJoinSplines_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(btnContextualLoop, true, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(btnUniveralLoop, true, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxBreak, false, new EventHandler(cbxBreak_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxUnhide, false, new EventHandler(cbxUnhide_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(btnRemove, true, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSmoothNormal, false, new EventHandler(cbxSmoothNormal_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            // From here, null third arguments mark tool buttons with no click handler in this
            // file.
            list.Add(new CheckBoxTwin(cbxVertexColor, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxChamfer, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxImportShape, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxTweakVertex, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxNormal, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSimplify, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxCreate, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxHTSmooth, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSplineModify, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxTargetWeld, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSplineModifySimple, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSplineModify_Taper, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSplineModify_Twist, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSelectionTools, false, new EventHandler(cbxSelectionTools_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrDrawMesh, false, new EventHandler(cbxStrDrawMesh_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxMove, false, new EventHandler(cbxMove_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxScale, false, new EventHandler(cbxScale_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxRotate, false, new EventHandler(cbxRotate_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxTweak, false, new EventHandler(cbxTweak_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxBrushes, false, new EventHandler(cbxBrushes_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxLocalTweak, false, new EventHandler(cbxLocalTweak_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrExtrude, false, new EventHandler(cbxStrExtrude_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrSTools, false, new EventHandler(cbxStrSTools_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrDTools, false, new EventHandler(cbxStrDTools_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrChamfer, false, new EventHandler(cbxStrChamfer_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrGTools, false, new EventHandler(cbxStrGTools_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrHTools, false, new EventHandler(cbxStrHTools_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrCut, false, new EventHandler(cbxStrCut_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrNormalMove, false, new EventHandler(cbxStrNormalMove_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxDiscloseCurve, false, new EventHandler(cbxDiscloseCurve_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSplitSpline, false, new EventHandler(cbxSplitSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxNaturalize, false, new EventHandler(cbxNaturalize_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxNaturalizeAll, false, new EventHandler(cbxNaturalizeAll_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSelectSharpVertices, false, new EventHandler(cbxSelectSharpVertices_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxZeroInTagent, false, new EventHandler(cbxZeroInTagent_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxZeroOutTagent, false, new EventHandler(cbxZeroOutTagent_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxReverseOrder, false, new EventHandler(cbxReverseOrder_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            // The paste entry on the next-but-one line passes btnSplinVertexPast_Click, the
            // handler name as written.
            list.Add(new CheckBoxTwin(btnSplinVertexCopy, false, new EventHandler(btnSplinVertexCopy_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxDeleteCurvePoints, false, new EventHandler(cbxDeleteCurvePoints_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(btnSplinVertexPaste, false, new EventHandler(btnSplinVertexPast_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxAddCurvePoint, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxFlip, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxInsertCurvePoint, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSnap, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxMoveCurvePoint, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxTangent, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxLathe, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxCurveSlide, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxLatheSimple, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxLoft, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxTube, false, null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxSelectionToolsSpline, false, new EventHandler(cbxSelectionToolsSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxStrDrawMeshSpline, false, new EventHandler(cbxStrDrawMeshSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxMoveSpline, false, new EventHandler(cbxMoveSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxScaleSpline, false, new EventHandler(cbxScaleSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxRotateSpline, false, new EventHandler(cbxRotateSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            list.Add(new CheckBoxTwin(cbxTweakSpline, false, new EventHandler(cbxTweakSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));

            // The item order sets the index DoGrowSelect receives. Index 3, "Shrink selection",
            // goes to shrinkSelection instead of growSelection.
            MenuButton growButton = new MenuButton(btnGrowSelection, new string[] { "Single step grow",
                "Full grow", "Within same symmetry side", "Shrink selection"});
            menuButtons.Add(growButton);
            growButton.doAction = new MenuButton.DoAction(DoGrowSelect);

            // The seven item indexes 0 to 6 map, in order, onto the branches of DoSelect2EV.
            MenuButton selButton = new MenuButton(btnSelect2EV, new string[]{"All 2-edge vertices",
                "Closed 2-edge vertices", "Along symmetry center", "Edges in selected vertices",
            "Edges by selected vertices","Polygons in selected vertices","Polygons by selected vertices"});
            menuButtons.Add(selButton);
            selButton.doAction = new MenuButton.DoAction(DoSelect2EV);

            // Index 0 fires remove and index 1 fires removeIsolatedVertices, in DoRemove.
            MenuButton removeButton = new MenuButton(btnRemove, new string[]{"Remove selected",
                "Remove all isolated"});
            menuButtons.Add(removeButton);
            removeButton.doAction = new MenuButton.DoAction(DoRemove);

            // Index 0 calls the Range method and index 1 the Gap method, in
            // DoContextualLoopSelection.
            MenuButton ctxLoopBtn = new MenuButton(btnContextualLoop, new string[]
            {"Contextual Loop(Range)","Contextual Loop(Gap)"});
            menuButtons.Add(ctxLoopBtn);
            ctxLoopBtn.doAction = new MenuButton.DoAction(DoContextualLoopSelection);

            // Same Range/Gap layout, handled by DoUniversalLoopSelection with the non-contextual
            // modelDesigner methods.
            MenuButton univLoopBtn = new MenuButton(btnUniveralLoop, new string[]
            {"Universal Loop(Range)","Universal Loop(Gap)"});
            menuButtons.Add(univLoopBtn);
            univLoopBtn.doAction = new MenuButton.DoAction(DoUniversalLoopSelection);

            // Styles the whole control tree before the twins reset their borders in the loop
            // below.
            GraphicForm.SmoothControls(this);

            // Runs ResetBorderSize on every CheckBoxTwin, after GraphicForm.SmoothControls has
            // already run.
            foreach (CheckBoxTwin cb in list)
            {
                cb.ResetBorderSize();
            }

            // The control starts hidden, so the owner must show it.
            Visible = false;

            // Registers the shared tooltip with the graphic window class, as the rest of the tool
            // panels do.
            LanlaNor.AbstractGraphicWindow.AddToolTipControl(toolTip1);

            // Replaces both the designer's 211×1234 and the earlier Height of 650. Both panels
            // then become 211×744, so gbxCurve grows from its designer height of 535.
            Size = new System.Drawing.Size(211, 744);
            gbxMod.Size = Size;
            gbxCurve.Size = Size;

            // Hooked up here because InitializeComponent gives cbxRemove no Click handler.
            cbxRemove.Click += new EventHandler(cbxRemove_Click);

            // Each vertex parameter panel receives the form and this control, starts at the group
            // box origin and is added to gbxParams.
            vertexAlignCtrl = new VertexAlignCtrl(mainForm, this);
            vertexAlignCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexAlignCtrl);

            vertexWeldCtrl = new VertexWeldCtrl(mainForm, this);
            vertexWeldCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexWeldCtrl);

            vertexCreateCtrl = new VertexCreateCtrl(mainForm, this);
            vertexCreateCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexCreateCtrl);

            heightSmoothCtrl = new HeightSmoothCtrl(mainForm, this);
            heightSmoothCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(heightSmoothCtrl);

            vertexNormalCtrl = new VertexNormalCtrl(mainForm, this);
            vertexNormalCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexNormalCtrl);

            vertexColorCtrl = new VertexColorCtrl(mainForm, this);
            vertexColorCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexColorCtrl);

            simplifyCtrl = new SimplifyCtrl(mainForm, this);
            simplifyCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(simplifyCtrl);

            vertexSplineModifyCtrl = new VertexSplineModifyCtrl(mainForm, this);
            vertexSplineModifyCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexSplineModifyCtrl);

            vertexSplineModifyCtrlSimple = new VertexSplineModifyCtrlSimple(mainForm, this);
            vertexSplineModifyCtrlSimple.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexSplineModifyCtrlSimple);

            vertexSplineModifyCtrl_Taper = new VertexSplineModifyCtrl_Taper(mainForm, this);
            vertexSplineModifyCtrl_Taper.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexSplineModifyCtrl_Taper);

            vertexSplineModifyCtrl_Twist = new VertexSplineModifyCtrl_Twist(mainForm, this);
            vertexSplineModifyCtrl_Twist.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexSplineModifyCtrl_Twist);

            vertexSplineRigCtrl = new VertexSplineRigCtrl(mainForm, this);
            vertexSplineRigCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(vertexSplineRigCtrl);

            tweakCtrl = new TweakCtrl(mainForm, this);
            tweakCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(tweakCtrl);

            importShapeCtrl = new ImportShapeCtrl(mainForm, this);
            importShapeCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(importShapeCtrl);

            calculateSymmetryCtrl = new CalculateSymmetryCtrl(mainForm, this);
            calculateSymmetryCtrl.Location = new System.Drawing.Point(0, 0);
            gbxParams.Controls.Add(calculateSymmetryCtrl);

            vertexChamferCtrl = new VertexChamferCtrl(mainForm, this);
                vertexChamferCtrl.Location = new System.Drawing.Point(0, 0);
                gbxParams.Controls.Add(vertexChamferCtrl);

                // The curve operation panels go into gbxCurveOp instead of gbxParams.
                addCurvePointCtrl = new AddCurvePointCtrl(mainForm, this);
                addCurvePointCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(addCurvePointCtrl);

                moveCurvePointCtrl = new MoveCurvePointCtrl(mainForm, this);
                moveCurvePointCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(moveCurvePointCtrl);

                curveLatheCtrl = new CurveLatheCtrl(mainForm, this);
                curveLatheCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveLatheCtrl);

                curveLatheSimpleCtrl = new CurveLatheSimpleCtrl(mainForm, this);
                curveLatheSimpleCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveLatheSimpleCtrl);

                curveSlideCtrl = new CurveSlideCtrl(mainForm, this);
                curveSlideCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveSlideCtrl);

                curveTubeCtrl = new CurveTubeCtrl(mainForm, this);
                curveTubeCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveTubeCtrl);

                curveLoftCtrl = new CurveLoftCtrl(mainForm, this);
                curveLoftCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveLoftCtrl);

                curveTangentCtrl = new CurveTangentCtrl(mainForm, this);
                curveTangentCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveTangentCtrl);

                // Unlike the panels above, this one and the next three get null instead of this as
                // the second argument.
                curveSnapCtrl = new CurveSnapCtrl(mainForm, null);
                curveSnapCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveSnapCtrl);

                curveFlipCtrl = new CurveFlipCtrl(mainForm, null);
                curveFlipCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveFlipCtrl);

                curveExtrudeCtrl = new CurveExtrudeCtrl(mainForm, null);
                curveExtrudeCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveExtrudeCtrl);

                curveChamferCtrl = new CurveChamferCtrl(mainForm, null);
                curveChamferCtrl.Location = new System.Drawing.Point(0, 0);
                gbxCurveOp.Controls.Add(curveChamferCtrl);

                polygonGroupCtrl = new VertexGroupCtrl(this.mainForm, this);
                polygonGroupCtrl.Location = new System.Drawing.Point(0, 0);
                gbxParams.Controls.Add(polygonGroupCtrl);

                moveOpenVertexCtrl = new MoveOpenVertexCtrl(this.mainForm, this);
                moveOpenVertexCtrl.Location = new System.Drawing.Point(0, 0);
                gbxParams.Controls.Add(moveOpenVertexCtrl);

                // The spacing pass waits for Load, after the form has finished building and sizing
                // the control.
                Load += new EventHandler(VertexModControl_Load);
            }

            /// <summary>
            /// Refreshes the controls through GraphicForm first, and only then recomputes spacing
            /// for both panels, since spacing reads the controls' current Y positions.
            /// </summary>
            void VertexModControl_Load(object sender, EventArgs e)
            {
                GraphicForm.RefereshControls(sender, e);

                TidyUpSapcing();
                TidyUpSapcing_Spline();
            }

            /// <summary>
            /// Restacks the mesh panel's columns. The step is taken from the current gap between
            /// two stacked buttons: with the designer positions, 48 − 24 = 24, that is a 23-pixel
            /// button plus one pixel.
            /// </summary>
            private void TidyUpSapcing()
            {
                // Read at Load time, after RefereshControls, so this is the current gap rather
                // than a fixed constant.
                int gapGap = cbxInverseSelection.Location.Y - btnGrowSelection.Location.Y;

                // Each call passes the shared step and one column group, listed top to bottom.
                GraphicForm.SpacingCtrolsVertically(gapGap, btnGrowSelection, cbxInverseSelection, btnContextualLoop);
                GraphicForm.SpacingCtrolsVertically(gapGap, btnSelect2EV, cbxHide, btnUniveralLoop);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxBreak, btnRemove);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxUnhide, cbxSmoothNormal);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxVertexColor, cbxImportShape, cbxNormal, cbxCreate, cbxSplineModify);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxChamfer, cbxTweakVertex, cbxSimplify, cbxHTSmooth, cbxTargetWeld);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxSplineModifySimple, cbxSplineModify_Taper, cbxSplineModify_Twist);

                // The StreamLine tool buttons are grouped into columns the same way.
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxMove, cbxRotate, cbxBrushes);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxScale, cbxTweak, cbxLocalTweak);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxStrExtrude, cbxStrDTools, cbxStrGTools, cbxStrCut);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxStrSTools, cbxStrChamfer, cbxStrHTools, cbxStrNormalMove);
            }

            /// <summary>
            /// Same restacking for the curve panel. Its step comes from cbxSplitSpline (77) minus
            /// cbxNaturalize (53), giving 24 with the designer positions.
            /// </summary>
            private void TidyUpSapcing_Spline()
            {
                int gapGap = cbxSplitSpline.Location.Y - cbxNaturalize.Location.Y;

                // Five-button columns for the curve command grid, listed top to bottom.
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxNaturalize, cbxSplitSpline, cbxZeroInTagent, btnSplinVertexCopy, cbxReverseOrder);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxDeleteCurvePoints, cbxDiscloseCurve, cbxZeroOutTagent, btnSplinVertexPaste, cbxJoinSplines);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxAddCurvePoint, cbxInsertCurvePoint, cbxMoveCurvePoint, cbxLathe, cbxLatheSimple);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxFlip, cbxTangent, cbxCurveSlide, cbxLoft, cbxTube);

                //Curve Select
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxMoveSpline, cbxRotateSpline);
                GraphicForm.SpacingCtrolsVertically(gapGap, cbxScaleSpline, cbxTweakSpline);
            }

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                // Disposes only the components container, which owns toolTip1. The child controls
                // are released by base.Dispose.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }

                base.Dispose(disposing);
            }

            /// <summary>
            /// Designer layout. Many buttons that are never shown are hidden and placed beyond the
            /// control's 211-pixel width (x ≥ 242). gbxMod and gbxCurve each receive their own
            /// children. The final Size of 211×1234 is replaced in the constructor.
            /// </summary>
            private void InitializeComponent()
            {
                components = new System.ComponentModel.Container();
                cbxRemove = new CheckBox();
                gbxMod = new Panel();
                cbxSelectionTools = new CheckBox();
                cbxScale = new CheckBox();
                label4 = new Label();
                cbxLocalTweak = new CheckBox();
                cbxVertexColor = new CheckBox();
                cbxMove = new CheckBox();
                cbxTargetWeld = new CheckBox();
                cbxBrushes = new CheckBox();
                label1 = new Label();
                cbxRotate = new CheckBox();
                cbxCreate = new CheckBox();
                cbxTweak = new CheckBox();
                cbxBreak = new CheckBox();
                cbxStrExtrude = new CheckBox();
                cbxHTSmooth = new CheckBox();
                cbxStrDrawMesh = new CheckBox();
                cbxUnhide = new CheckBox();
                cbxStrDTools = new CheckBox();
                cbxNormal = new CheckBox();
                cbxStrHTools = new CheckBox();
                label3 = new Label();
                cbxStrChamfer = new CheckBox();
                cbxSimplify = new CheckBox();
                cbxStrCut = new CheckBox();
                cbxSmoothNormal = new CheckBox();
                cbxStrNormalMove = new CheckBox();
                cbxSplineModify = new CheckBox();
                cbxStrGTools = new CheckBox();
                btnGrowSelection = new Button();
                cbxStrSTools = new CheckBox();
                cbxTweakVertex = new CheckBox();
                btnRemove = new Button();
                cbxImportShape = new CheckBox();
                cbxHide = new CheckBox();
                cbxChamfer = new CheckBox();
                label5 = new Label();
                cbxSplineModifySimple = new CheckBox();
                cbxInverseSelection = new CheckBox();
                cbxSplineModify_Twist = new CheckBox();
                cbxSplineModify_Taper = new CheckBox();
                btnSelect2EV = new Button();
                btnContextualLoop = new Button();
                btnUniveralLoop = new Button();
                cbxMoveOpenVertex = new CheckBox();
                cbxSplineRig = new CheckBox();
                cbxGroup = new CheckBox();
                cbxCalculateSymmetry = new CheckBox();
                cbxRemoveIV = new CheckBox();
                cbxGrow = new CheckBox();
                cbxAlign = new CheckBox();
                gbxParams = new GroupBox();
                toolTip1 = new ToolTip(components);
                btnSplinVertexPaste = new Button();
                cbxNaturalizeAll = new CheckBox();
                cbxNaturalize = new CheckBox();
                btnSplinVertexCopy = new Button();
                cbxLathe = new CheckBox();
                gbxCurve = new Panel();
                cbxSplitSpline = new CheckBox();
                cbxJoinSplines = new CheckBox();
                cbxSelectionToolsSpline = new CheckBox();
                cbxScaleSpline = new CheckBox();
                label2 = new Label();
                cbxMoveSpline = new CheckBox();
                cbxRotateSpline = new CheckBox();
                cbxCurveSlide = new CheckBox();
                cbxStrDrawMeshSpline = new CheckBox();
                cbxAddCurvePoint = new CheckBox();
                cbxTweakSpline = new CheckBox();
                cbxLoft = new CheckBox();
                cbxInsertCurvePoint = new CheckBox();
                cbxTube = new CheckBox();
                label7 = new Label();
                cbxLatheSimple = new CheckBox();
                cbxTangent = new CheckBox();
                cbxDiscloseCurve = new CheckBox();
                cbxSelectSharpVertices = new CheckBox();
                cbxMoveCurvePoint = new CheckBox();
                label6 = new Label();
                cbxFlip = new CheckBox();
                cbxDeleteCurvePoints = new CheckBox();
                cbxReverseOrder = new CheckBox();
                cbxZeroOutTagent = new CheckBox();
                cbxZeroInTagent = new CheckBox();
                cbxSwitchCurveStyle = new CheckBox();
                cbxSnap = new CheckBox();
            cbxSplineSurface = new CheckBox();
            cbxSplinePolygon = new CheckBox();
            cbxSplineChamfer = new CheckBox();
            cbxSplineExtrude = new CheckBox();
            gbxCurveOp = new GroupBox();
            gbxMod.SuspendLayout();
            gbxCurve.SuspendLayout();
            SuspendLayout();
            //
            // cbxRemove
            //
            cbxRemove.Appearance = Appearance.Button;
            cbxRemove.AutoCheck = false;
            cbxRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxRemove.Location = new System.Drawing.Point(438, 579);
            cbxRemove.Name = "cbxRemove";
            cbxRemove.Size = new System.Drawing.Size(103, 23);
            cbxRemove.TabIndex = 110;
            cbxRemove.Text = "Remove";
            cbxRemove.TextAlign = ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(cbxRemove, "Del");
            cbxRemove.Visible = false;
            //
            // gbxMod
            //
            gbxMod.Controls.Add(cbxSelectionTools);
            gbxMod.Controls.Add(cbxScale);
            gbxMod.Controls.Add(label4);
            gbxMod.Controls.Add(cbxLocalTweak);
            gbxMod.Controls.Add(cbxVertexColor);
            gbxMod.Controls.Add(cbxMove);
            gbxMod.Controls.Add(cbxTargetWeld);
            gbxMod.Controls.Add(cbxBrushes);
            gbxMod.Controls.Add(label1);
            gbxMod.Controls.Add(cbxRotate);
            gbxMod.Controls.Add(cbxCreate);
            gbxMod.Controls.Add(cbxTweak);
            gbxMod.Controls.Add(cbxBreak);
            gbxMod.Controls.Add(cbxStrExtrude);
            gbxMod.Controls.Add(cbxHTSmooth);
            gbxMod.Controls.Add(cbxStrDrawMesh);
            gbxMod.Controls.Add(cbxUnhide);
            gbxMod.Controls.Add(cbxStrDTools);
            gbxMod.Controls.Add(cbxNormal);
            gbxMod.Controls.Add(cbxStrHTools);
            gbxMod.Controls.Add(label3);
            gbxMod.Controls.Add(cbxStrChamfer);
            gbxMod.Controls.Add(cbxSimplify);
            gbxMod.Controls.Add(cbxStrCut);
            gbxMod.Controls.Add(cbxSmoothNormal);
            gbxMod.Controls.Add(cbxStrNormalMove);
            gbxMod.Controls.Add(cbxSplineModify);
            gbxMod.Controls.Add(cbxStrGTools);
            gbxMod.Controls.Add(btnGrowSelection);
            gbxMod.Controls.Add(cbxStrSTools);
            gbxMod.Controls.Add(cbxTweakVertex);
            gbxMod.Controls.Add(btnRemove);
            gbxMod.Controls.Add(cbxImportShape);
            gbxMod.Controls.Add(cbxHide);
            gbxMod.Controls.Add(cbxChamfer);
            gbxMod.Controls.Add(label5);
            gbxMod.Controls.Add(cbxSplineModifySimple);
            gbxMod.Controls.Add(cbxInverseSelection);
            gbxMod.Controls.Add(cbxSplineModify_Twist);
            gbxMod.Controls.Add(cbxSplineModify_Taper);
            gbxMod.Controls.Add(btnSelect2EV);
            gbxMod.Controls.Add(btnContextualLoop);
            gbxMod.Controls.Add(btnUniveralLoop);
            gbxMod.Location = new System.Drawing.Point(0, 0);
            gbxMod.Name = "gbxMod";
            gbxMod.Size = new System.Drawing.Size(211, 650);
            gbxMod.TabIndex = 53;
            gbxMod.Paint += new PaintEventHandler(gbxMod_Paint);
            //
            // cbxSelectionTools
            //
            cbxSelectionTools.Appearance = Appearance.Button;
            cbxSelectionTools.AutoCheck = false;
            cbxSelectionTools.FlatStyle = FlatStyle.Flat;
            cbxSelectionTools.Location = new System.Drawing.Point(5, 403);
            cbxSelectionTools.Name = "cbxSelectionTools";
            cbxSelectionTools.Size = new System.Drawing.Size(100, 23);
            cbxSelectionTools.TabIndex = 188;
            cbxSelectionTools.Text = "Selection Tools";
            cbxSelectionTools.TextAlign = ContentAlignment.MiddleCenter;
            cbxSelectionTools.Click += new EventHandler(cbxSelectionTools_Click);
            //
            // cbxScale
            //
            cbxScale.Appearance = Appearance.Button;
            cbxScale.AutoCheck = false;
            cbxScale.FlatStyle = FlatStyle.Flat;
            cbxScale.Location = new System.Drawing.Point(107, 430);
            cbxScale.Name = "cbxScale";
            cbxScale.RightToLeft = RightToLeft.Yes;
            cbxScale.Size = new System.Drawing.Size(100, 23);
            cbxScale.TabIndex = 175;
            cbxScale.Text = "Scale";
            cbxScale.TextAlign = ContentAlignment.MiddleCenter;
            cbxScale.Click += new EventHandler(cbxScale_Click);
            //
            // label4
            //
            label4.Location = new System.Drawing.Point(2, 387);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(101, 13);
            label4.TabIndex = 222;
            label4.Text = "StreamLine Tools";
            //
            // cbxLocalTweak
            //
            cbxLocalTweak.Appearance = Appearance.Button;
            cbxLocalTweak.AutoCheck = false;
            cbxLocalTweak.FlatStyle = FlatStyle.Flat;
            cbxLocalTweak.Location = new System.Drawing.Point(107, 478);
            cbxLocalTweak.Name = "cbxLocalTweak";
            cbxLocalTweak.RightToLeft = RightToLeft.Yes;
            cbxLocalTweak.Size = new System.Drawing.Size(100, 23);
            cbxLocalTweak.TabIndex = 209;
            cbxLocalTweak.Text = "Local Tweak";
            cbxLocalTweak.TextAlign = ContentAlignment.MiddleCenter;
            cbxLocalTweak.Click += new EventHandler(cbxLocalTweak_Click);
            //
            // cbxVertexColor
            //
            cbxVertexColor.Appearance = Appearance.Button;
            cbxVertexColor.FlatStyle = FlatStyle.Flat;
            cbxVertexColor.Location = new System.Drawing.Point(5, 186);
            cbxVertexColor.Name = "cbxVertexColor";
            cbxVertexColor.Size = new System.Drawing.Size(100, 23);
            cbxVertexColor.TabIndex = 132;
            cbxVertexColor.Text = "Vertex Color";
            cbxVertexColor.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxMove
            //
            cbxMove.Appearance = Appearance.Button;
            cbxMove.AutoCheck = false;
            cbxMove.FlatStyle = FlatStyle.Flat;
            cbxMove.Location = new System.Drawing.Point(5, 430);
            cbxMove.Name = "cbxMove";
            cbxMove.RightToLeft = RightToLeft.Yes;
            cbxMove.Size = new System.Drawing.Size(100, 23);
            cbxMove.TabIndex = 172;
            cbxMove.Text = "Move";
            cbxMove.TextAlign = ContentAlignment.MiddleCenter;
            cbxMove.Click += new EventHandler(cbxMove_Click);
            //
            // cbxTargetWeld
            //
            cbxTargetWeld.Appearance = Appearance.Button;
            cbxTargetWeld.FlatStyle = FlatStyle.Flat;
            cbxTargetWeld.Location = new System.Drawing.Point(107, 282);
            cbxTargetWeld.Name = "cbxTargetWeld";
            cbxTargetWeld.Size = new System.Drawing.Size(100, 23);
            cbxTargetWeld.TabIndex = 126;
            cbxTargetWeld.Text = "Weld";
            cbxTargetWeld.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxBrushes
            //
            cbxBrushes.Appearance = Appearance.Button;
            cbxBrushes.AutoCheck = false;
            cbxBrushes.FlatStyle = FlatStyle.Flat;
            cbxBrushes.Location = new System.Drawing.Point(5, 478);
            cbxBrushes.Name = "cbxBrushes";
            cbxBrushes.RightToLeft = RightToLeft.Yes;
            cbxBrushes.Size = new System.Drawing.Size(100, 23);
            cbxBrushes.TabIndex = 208;
            cbxBrushes.Text = "Brushes";
            cbxBrushes.TextAlign = ContentAlignment.MiddleCenter;
            cbxBrushes.Click += new EventHandler(cbxBrushes_Click);
            //
            // label1
            //
            label1.Location = new System.Drawing.Point(2, 170);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(101, 13);
            label1.TabIndex = 221;
            label1.Text = "Visual Tools";
            //
            // cbxRotate
            //
            cbxRotate.Appearance = Appearance.Button;
            cbxRotate.AutoCheck = false;
            cbxRotate.FlatStyle = FlatStyle.Flat;
            cbxRotate.Location = new System.Drawing.Point(5, 454);
            cbxRotate.Name = "cbxRotate";
            cbxRotate.RightToLeft = RightToLeft.Yes;
            cbxRotate.Size = new System.Drawing.Size(100, 23);
            cbxRotate.TabIndex = 173;
            cbxRotate.Text = "Rotate";
            cbxRotate.TextAlign = ContentAlignment.MiddleCenter;
            cbxRotate.Click += new EventHandler(cbxRotate_Click);
            //
            // cbxCreate
            //
            cbxCreate.Appearance = Appearance.Button;
            cbxCreate.FlatStyle = FlatStyle.Flat;
            cbxCreate.Location = new System.Drawing.Point(5, 258);
            cbxCreate.Name = "cbxCreate";
            cbxCreate.Size = new System.Drawing.Size(100, 23);
            cbxCreate.TabIndex = 128;
            cbxCreate.Text = "Create/Insert";
            cbxCreate.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxTweak
            //
            cbxTweak.Appearance = Appearance.Button;
            cbxTweak.AutoCheck = false;
            cbxTweak.FlatStyle = FlatStyle.Flat;
            cbxTweak.Location = new System.Drawing.Point(107, 454);
            cbxTweak.Name = "cbxTweak";
            cbxTweak.RightToLeft = RightToLeft.Yes;
            cbxTweak.Size = new System.Drawing.Size(100, 23);
            cbxTweak.TabIndex = 174;
            cbxTweak.Text = "Tweak";
            cbxTweak.TextAlign = ContentAlignment.MiddleCenter;
            cbxTweak.Click += new EventHandler(cbxTweak_Click);
            //
            // cbxBreak
            //
            cbxBreak.Appearance = Appearance.Button;
            cbxBreak.AutoCheck = false;
            cbxBreak.FlatStyle = FlatStyle.Flat;
            cbxBreak.Location = new System.Drawing.Point(5, 117);
            cbxBreak.Name = "cbxBreak";
            cbxBreak.Size = new System.Drawing.Size(100, 23);
            cbxBreak.TabIndex = 129;
            cbxBreak.Text = "Split";
            cbxBreak.TextAlign = ContentAlignment.MiddleCenter;
            cbxBreak.Click += new EventHandler(cbxBreak_Click);
            //
            // cbxStrExtrude
            //
            cbxStrExtrude.Appearance = Appearance.Button;
            cbxStrExtrude.AutoCheck = false;
            cbxStrExtrude.FlatStyle = FlatStyle.Flat;
            cbxStrExtrude.Location = new System.Drawing.Point(5, 505);
            cbxStrExtrude.Name = "cbxStrExtrude";
            cbxStrExtrude.Size = new System.Drawing.Size(100, 23);
            cbxStrExtrude.TabIndex = 196;
            cbxStrExtrude.Text = "Extrude";
            cbxStrExtrude.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrExtrude.Click += new EventHandler(cbxStrExtrude_Click);
            //
            // cbxHTSmooth
            //
            cbxHTSmooth.Appearance = Appearance.Button;
            cbxHTSmooth.FlatStyle = FlatStyle.Flat;
            cbxHTSmooth.Location = new System.Drawing.Point(107, 258);
            cbxHTSmooth.Name = "cbxHTSmooth";
            cbxHTSmooth.Size = new System.Drawing.Size(100, 23);
            cbxHTSmooth.TabIndex = 130;
            cbxHTSmooth.Text = "Height";
            cbxHTSmooth.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxStrDrawMesh
            //
            cbxStrDrawMesh.Appearance = Appearance.Button;
            cbxStrDrawMesh.AutoCheck = false;
            cbxStrDrawMesh.FlatStyle = FlatStyle.Flat;
            cbxStrDrawMesh.Location = new System.Drawing.Point(107, 403);
            cbxStrDrawMesh.Name = "cbxStrDrawMesh";
            cbxStrDrawMesh.Size = new System.Drawing.Size(100, 23);
            cbxStrDrawMesh.TabIndex = 187;
            cbxStrDrawMesh.Text = "DrawMesh";
            cbxStrDrawMesh.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrDrawMesh.Click += new EventHandler(cbxStrDrawMesh_Click);
            //
            // cbxUnhide
            //
            cbxUnhide.Appearance = Appearance.Button;
            cbxUnhide.AutoCheck = false;
            cbxUnhide.FlatStyle = FlatStyle.Flat;
            cbxUnhide.Location = new System.Drawing.Point(107, 117);
            cbxUnhide.Name = "cbxUnhide";
            cbxUnhide.Size = new System.Drawing.Size(100, 23);
            cbxUnhide.TabIndex = 121;
            cbxUnhide.Text = "Unhide All";
            cbxUnhide.TextAlign = ContentAlignment.MiddleCenter;
            cbxUnhide.Click += new EventHandler(cbxUnhide_Click);
            //
            // cbxStrDTools
            //
            cbxStrDTools.Appearance = Appearance.Button;
            cbxStrDTools.AutoCheck = false;
            cbxStrDTools.FlatStyle = FlatStyle.Flat;
            cbxStrDTools.Location = new System.Drawing.Point(5, 529);
            cbxStrDTools.Name = "cbxStrDTools";
            cbxStrDTools.Size = new System.Drawing.Size(100, 23);
            cbxStrDTools.TabIndex = 195;
            cbxStrDTools.Text = "Create/Snap";
            cbxStrDTools.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrDTools.Click += new EventHandler(cbxStrDTools_Click);
            //
            // cbxNormal
            //
            cbxNormal.Appearance = Appearance.Button;
            cbxNormal.FlatStyle = FlatStyle.Flat;
            cbxNormal.Location = new System.Drawing.Point(5, 234);
            cbxNormal.Name = "cbxNormal";
            cbxNormal.Size = new System.Drawing.Size(100, 23);
            cbxNormal.TabIndex = 131;
            cbxNormal.Text = "Normal";
            cbxNormal.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxStrHTools
            //
            cbxStrHTools.Appearance = Appearance.Button;
            cbxStrHTools.AutoCheck = false;
            cbxStrHTools.FlatStyle = FlatStyle.Flat;
            cbxStrHTools.Location = new System.Drawing.Point(107, 553);
            cbxStrHTools.Name = "cbxStrHTools";
            cbxStrHTools.Size = new System.Drawing.Size(100, 23);
            cbxStrHTools.TabIndex = 190;
            cbxStrHTools.Text = "Relax/NormalMov";
            cbxStrHTools.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrHTools.Click += new EventHandler(cbxStrHTools_Click);
            //
            // label3
            //
            label3.Location = new System.Drawing.Point(2, 101);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(101, 13);
            label3.TabIndex = 220;
            label3.Text = "Commands";
            //
            // cbxStrChamfer
            //
            cbxStrChamfer.Appearance = Appearance.Button;
            cbxStrChamfer.AutoCheck = false;
            cbxStrChamfer.FlatStyle = FlatStyle.Flat;
            cbxStrChamfer.Location = new System.Drawing.Point(107, 529);
            cbxStrChamfer.Name = "cbxStrChamfer";
            cbxStrChamfer.Size = new System.Drawing.Size(100, 23);
            cbxStrChamfer.TabIndex = 194;
            cbxStrChamfer.Text = "Chamfer";
            cbxStrChamfer.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrChamfer.Click += new EventHandler(cbxStrChamfer_Click);
            //
            // cbxSimplify
            //
            cbxSimplify.Appearance = Appearance.Button;
            cbxSimplify.FlatStyle = FlatStyle.Flat;
            cbxSimplify.Location = new System.Drawing.Point(107, 234);
            cbxSimplify.Name = "cbxSimplify";
            cbxSimplify.Size = new System.Drawing.Size(100, 23);
            cbxSimplify.TabIndex = 133;
            cbxSimplify.Text = "Simplify";
            cbxSimplify.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxStrCut
            //
            cbxStrCut.Appearance = Appearance.Button;
            cbxStrCut.AutoCheck = false;
            cbxStrCut.FlatStyle = FlatStyle.Flat;
            cbxStrCut.Location = new System.Drawing.Point(5, 577);
            cbxStrCut.Name = "cbxStrCut";
            cbxStrCut.Size = new System.Drawing.Size(100, 23);
            cbxStrCut.TabIndex = 191;
            cbxStrCut.Text = "Cut";
            cbxStrCut.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrCut.Click += new EventHandler(cbxStrCut_Click);
            //
            // cbxSmoothNormal
            //
            cbxSmoothNormal.Appearance = Appearance.Button;
            cbxSmoothNormal.AutoCheck = false;
            cbxSmoothNormal.FlatStyle = FlatStyle.Flat;
            cbxSmoothNormal.Location = new System.Drawing.Point(107, 141);
            cbxSmoothNormal.Name = "cbxSmoothNormal";
            cbxSmoothNormal.Size = new System.Drawing.Size(100, 23);
            cbxSmoothNormal.TabIndex = 125;
            cbxSmoothNormal.Text = "Smth Normal";
            cbxSmoothNormal.TextAlign = ContentAlignment.MiddleCenter;
            cbxSmoothNormal.Click += new EventHandler(cbxSmoothNormal_Click);
            cbxSmoothNormal.MouseUp += new MouseEventHandler(cbxRemoveSLV_MouseUp);
            //
            // cbxStrNormalMove
            //
            cbxStrNormalMove.Appearance = Appearance.Button;
            cbxStrNormalMove.AutoCheck = false;
            cbxStrNormalMove.FlatStyle = FlatStyle.Flat;
            cbxStrNormalMove.Location = new System.Drawing.Point(107, 577);
            cbxStrNormalMove.Name = "cbxStrNormalMove";
            cbxStrNormalMove.Size = new System.Drawing.Size(100, 23);
            cbxStrNormalMove.TabIndex = 193;
            cbxStrNormalMove.Text = "Normal Move";
            cbxStrNormalMove.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrNormalMove.Click += new EventHandler(cbxStrNormalMove_Click);
            //
            // cbxSplineModify
            //
            cbxSplineModify.Appearance = Appearance.Button;
            cbxSplineModify.FlatStyle = FlatStyle.Flat;
            cbxSplineModify.Location = new System.Drawing.Point(5, 282);
            cbxSplineModify.Name = "cbxSplineModify";
            cbxSplineModify.Size = new System.Drawing.Size(100, 23);
            cbxSplineModify.TabIndex = 134;
            cbxSplineModify.Text = "Spline Modify";
            cbxSplineModify.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxStrGTools
            //
            cbxStrGTools.Appearance = Appearance.Button;
            cbxStrGTools.AutoCheck = false;
            cbxStrGTools.FlatStyle = FlatStyle.Flat;
            cbxStrGTools.Location = new System.Drawing.Point(5, 553);
            cbxStrGTools.Name = "cbxStrGTools";
            cbxStrGTools.Size = new System.Drawing.Size(100, 23);
            cbxStrGTools.TabIndex = 189;
            cbxStrGTools.Text = "Slide";
            cbxStrGTools.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrGTools.Click += new EventHandler(cbxStrGTools_Click);
            //
            // btnGrowSelection
            //
            btnGrowSelection.FlatStyle = FlatStyle.Flat;
            btnGrowSelection.Location = new System.Drawing.Point(5, 24);
            btnGrowSelection.Name = "btnGrowSelection";
            btnGrowSelection.Size = new System.Drawing.Size(100, 23);
            btnGrowSelection.TabIndex = 149;
            btnGrowSelection.Text = "Grow Select...";
            //
            // cbxStrSTools
            //
            cbxStrSTools.Appearance = Appearance.Button;
            cbxStrSTools.AutoCheck = false;
            cbxStrSTools.FlatStyle = FlatStyle.Flat;
            cbxStrSTools.Location = new System.Drawing.Point(107, 505);
            cbxStrSTools.Name = "cbxStrSTools";
            cbxStrSTools.Size = new System.Drawing.Size(100, 23);
            cbxStrSTools.TabIndex = 192;
            cbxStrSTools.Text = "Weld";
            cbxStrSTools.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrSTools.Click += new EventHandler(cbxStrSTools_Click);
            //
            // cbxTweakVertex
            //
            cbxTweakVertex.Appearance = Appearance.Button;
            cbxTweakVertex.FlatStyle = FlatStyle.Flat;
            cbxTweakVertex.Location = new System.Drawing.Point(107, 210);
            cbxTweakVertex.Name = "cbxTweakVertex";
            cbxTweakVertex.Size = new System.Drawing.Size(100, 23);
            cbxTweakVertex.TabIndex = 136;
            cbxTweakVertex.Text = "Sculpt";
            cbxTweakVertex.TextAlign = ContentAlignment.MiddleCenter;
            //
            // btnRemove
            //
            btnRemove.FlatStyle = FlatStyle.Flat;
            btnRemove.Location = new System.Drawing.Point(5, 141);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new System.Drawing.Size(100, 23);
            btnRemove.TabIndex = 151;
            btnRemove.Text = "Remove..";
            //
            // cbxImportShape
            //
            cbxImportShape.Appearance = Appearance.Button;
            cbxImportShape.FlatStyle = FlatStyle.Flat;
            cbxImportShape.Location = new System.Drawing.Point(5, 210);
            cbxImportShape.Name = "cbxImportShape";
            cbxImportShape.Size = new System.Drawing.Size(100, 23);
            cbxImportShape.TabIndex = 137;
            cbxImportShape.Text = "Copy Shape";
            cbxImportShape.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxHide
            //
            cbxHide.Appearance = Appearance.Button;
            cbxHide.AutoCheck = false;
            cbxHide.FlatStyle = FlatStyle.Flat;
            cbxHide.Location = new System.Drawing.Point(107, 48);
            cbxHide.Name = "cbxHide";
            cbxHide.Size = new System.Drawing.Size(100, 23);
            cbxHide.TabIndex = 120;
            cbxHide.Text = "Hide Selected";
            cbxHide.TextAlign = ContentAlignment.MiddleCenter;
            cbxHide.Click += new EventHandler(cbxHide_Click);
            //
            // cbxChamfer
            //
            cbxChamfer.Appearance = Appearance.Button;
            cbxChamfer.FlatStyle = FlatStyle.Flat;
            cbxChamfer.Location = new System.Drawing.Point(107, 186);
            cbxChamfer.Name = "cbxChamfer";
            cbxChamfer.Size = new System.Drawing.Size(100, 23);
            cbxChamfer.TabIndex = 153;
            cbxChamfer.Text = "Chamfer";
            cbxChamfer.TextAlign = ContentAlignment.MiddleCenter;
            //
            // label5
            //
            label5.Location = new System.Drawing.Point(2, 8);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(101, 13);
            label5.TabIndex = 219;
            label5.Text = "Selections";
            //
            // cbxSplineModifySimple
            //
            cbxSplineModifySimple.Appearance = Appearance.Button;
            cbxSplineModifySimple.FlatStyle = FlatStyle.Flat;
            cbxSplineModifySimple.Location = new System.Drawing.Point(14, 309);
            cbxSplineModifySimple.Name = "cbxSplineModifySimple";
            cbxSplineModifySimple.Size = new System.Drawing.Size(182, 23);
            cbxSplineModifySimple.TabIndex = 155;
            cbxSplineModifySimple.Text = "Spline Modify (Simple)";
            cbxSplineModifySimple.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxInverseSelection
            //
            cbxInverseSelection.Appearance = Appearance.Button;
            cbxInverseSelection.AutoCheck = false;
            cbxInverseSelection.FlatStyle = FlatStyle.Flat;
            cbxInverseSelection.Location = new System.Drawing.Point(5, 48);
            cbxInverseSelection.Name = "cbxInverseSelection";
            cbxInverseSelection.Size = new System.Drawing.Size(100, 23);
            cbxInverseSelection.TabIndex = 122;
            cbxInverseSelection.Text = "Inv Selection";
            cbxInverseSelection.TextAlign = ContentAlignment.MiddleCenter;
            cbxInverseSelection.Click += new EventHandler(cbxInverseSelection_Click);
            //
            // cbxSplineModify_Twist
            //
            cbxSplineModify_Twist.Appearance = Appearance.Button;
            cbxSplineModify_Twist.FlatStyle = FlatStyle.Flat;
            cbxSplineModify_Twist.Location = new System.Drawing.Point(14, 357);
            cbxSplineModify_Twist.Name = "cbxSplineModify_Twist";
            cbxSplineModify_Twist.Size = new System.Drawing.Size(182, 23);
            cbxSplineModify_Twist.TabIndex = 157;
            cbxSplineModify_Twist.Text = "Spline Modify (Twist)";
            cbxSplineModify_Twist.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxSplineModify_Taper
            //
            cbxSplineModify_Taper.Appearance = Appearance.Button;
            cbxSplineModify_Taper.FlatStyle = FlatStyle.Flat;
            cbxSplineModify_Taper.Location = new System.Drawing.Point(14, 333);
            cbxSplineModify_Taper.Name = "cbxSplineModify_Taper";
            cbxSplineModify_Taper.Size = new System.Drawing.Size(182, 23);
            cbxSplineModify_Taper.TabIndex = 156;
            cbxSplineModify_Taper.Text = "Spline Modify (Taper)";
            cbxSplineModify_Taper.TextAlign = ContentAlignment.MiddleCenter;
            //
            // btnSelect2EV
            //
            btnSelect2EV.FlatStyle = FlatStyle.Flat;
            btnSelect2EV.Location = new System.Drawing.Point(107, 24);
            btnSelect2EV.Name = "btnSelect2EV";
            btnSelect2EV.Size = new System.Drawing.Size(100, 23);
            btnSelect2EV.TabIndex = 150;
            btnSelect2EV.Text = "Select..";
            //
            // btnContextualLoop
            //
            btnContextualLoop.FlatStyle = FlatStyle.Flat;
            btnContextualLoop.Location = new System.Drawing.Point(5, 72);
            btnContextualLoop.Name = "btnContextualLoop";
            btnContextualLoop.Size = new System.Drawing.Size(100, 23);
            btnContextualLoop.TabIndex = 197;
            btnContextualLoop.Text = "Contextual Loop...";
            //
            // btnUniveralLoop
            //
            btnUniveralLoop.FlatStyle = FlatStyle.Flat;
            btnUniveralLoop.Location = new System.Drawing.Point(107, 72);
            btnUniveralLoop.Name = "btnUniveralLoop";
            btnUniveralLoop.Size = new System.Drawing.Size(100, 23);
            btnUniveralLoop.TabIndex = 198;
            btnUniveralLoop.Text = "Universal Loop...";
            //
            // cbxMoveOpenVertex
            //
            cbxMoveOpenVertex.Appearance = Appearance.Button;
            cbxMoveOpenVertex.FlatStyle = FlatStyle.Flat;
            cbxMoveOpenVertex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxMoveOpenVertex.Location = new System.Drawing.Point(329, 647);
            cbxMoveOpenVertex.Name = "cbxMoveOpenVertex";
            cbxMoveOpenVertex.Size = new System.Drawing.Size(120, 23);
            cbxMoveOpenVertex.TabIndex = 211;
            cbxMoveOpenVertex.Text = "Move Open Vertices";
            cbxMoveOpenVertex.TextAlign = ContentAlignment.MiddleCenter;
            cbxMoveOpenVertex.Visible = false;
            //
            // cbxSplineRig
            //
            cbxSplineRig.Appearance = Appearance.Button;
            cbxSplineRig.FlatStyle = FlatStyle.Flat;
            cbxSplineRig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSplineRig.Location = new System.Drawing.Point(351, 525);
            cbxSplineRig.Name = "cbxSplineRig";
            cbxSplineRig.Size = new System.Drawing.Size(120, 23);
            cbxSplineRig.TabIndex = 210;
            cbxSplineRig.Text = "Spline Rig";
            cbxSplineRig.TextAlign = ContentAlignment.MiddleCenter;
            cbxSplineRig.Visible = false;
            //
            // cbxGroup
            //
            cbxGroup.Appearance = Appearance.Button;
            cbxGroup.FlatStyle = FlatStyle.Flat;
            cbxGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxGroup.Location = new System.Drawing.Point(438, 579);
            cbxGroup.Name = "cbxGroup";
            cbxGroup.Size = new System.Drawing.Size(103, 23);
            cbxGroup.TabIndex = 154;
            cbxGroup.Text = "Vertex Group";
            cbxGroup.TextAlign = ContentAlignment.MiddleCenter;
            cbxGroup.Visible = false;
            //
            // cbxCalculateSymmetry
            //
            cbxCalculateSymmetry.Appearance = Appearance.Button;
            cbxCalculateSymmetry.FlatStyle = FlatStyle.Flat;
            cbxCalculateSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxCalculateSymmetry.Location = new System.Drawing.Point(242, 525);
            cbxCalculateSymmetry.Name = "cbxCalculateSymmetry";
            cbxCalculateSymmetry.Size = new System.Drawing.Size(103, 23);
            cbxCalculateSymmetry.TabIndex = 152;
            cbxCalculateSymmetry.Text = "Cal Symmetry";
            cbxCalculateSymmetry.TextAlign = ContentAlignment.MiddleCenter;
            cbxCalculateSymmetry.Visible = false;
            //
            // cbxRemoveIV
            //
            cbxRemoveIV.Appearance = Appearance.Button;
            cbxRemoveIV.AutoCheck = false;
            cbxRemoveIV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxRemoveIV.Location = new System.Drawing.Point(317, 579);
            cbxRemoveIV.Name = "cbxRemoveIV";
            cbxRemoveIV.Size = new System.Drawing.Size(103, 23);
            cbxRemoveIV.TabIndex = 127;
            cbxRemoveIV.Text = "Remove IS-V";
            cbxRemoveIV.TextAlign = ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(cbxRemoveIV, "Remove Isolated Vertices");
            cbxRemoveIV.Visible = false;
            cbxRemoveIV.Click += new EventHandler(cbxRemoveIV_Click);
            //
            // cbxGrow
            //
            cbxGrow.Appearance = Appearance.Button;
            cbxGrow.AutoCheck = false;
            cbxGrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxGrow.Location = new System.Drawing.Point(438, 618);
            cbxGrow.Name = "cbxGrow";
            cbxGrow.Size = new System.Drawing.Size(103, 23);
            cbxGrow.TabIndex = 124;
            cbxGrow.Text = "Grow Select";
            cbxGrow.TextAlign = ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(cbxGrow, "+Ctrl");
            cbxGrow.Visible = false;
            cbxGrow.Click += new EventHandler(cbxGrow_Click);
            //
            // cbxAlign
            //
            cbxAlign.Appearance = Appearance.Button;
            cbxAlign.FlatStyle = FlatStyle.Flat;
            cbxAlign.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxAlign.Location = new System.Drawing.Point(329, 608);
            cbxAlign.Name = "cbxAlign";
            cbxAlign.Size = new System.Drawing.Size(103, 23);
            cbxAlign.TabIndex = 117;
            cbxAlign.Text = "Align";
            cbxAlign.TextAlign = ContentAlignment.MiddleCenter;
            cbxAlign.Visible = false;
            //
            // gbxParams
            //
            gbxParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            gbxParams.Location = new System.Drawing.Point(490, 534);
            gbxParams.Name = "gbxParams";
            gbxParams.Size = new System.Drawing.Size(51, 11);
            gbxParams.TabIndex = 116;
            gbxParams.TabStop = false;
            gbxParams.Visible = false;
            //
            // btnSplinVertexPaste
            //
            btnSplinVertexPaste.FlatStyle = FlatStyle.Flat;
            btnSplinVertexPaste.Location = new System.Drawing.Point(107, 125);
            btnSplinVertexPaste.Name = "btnSplinVertexPaste";
            btnSplinVertexPaste.Size = new System.Drawing.Size(100, 23);
            btnSplinVertexPaste.TabIndex = 146;
            btnSplinVertexPaste.Text = "Paste Curve";
            toolTip1.SetToolTip(btnSplinVertexPaste, "+Ctrl");
            btnSplinVertexPaste.Click += new EventHandler(btnSplinVertexPast_Click);
            //
            // cbxNaturalizeAll
            //
            cbxNaturalizeAll.Appearance = Appearance.Button;
            cbxNaturalizeAll.AutoCheck = false;
            cbxNaturalizeAll.FlatStyle = FlatStyle.Flat;
            cbxNaturalizeAll.Location = new System.Drawing.Point(158, 14);
            cbxNaturalizeAll.Name = "cbxNaturalizeAll";
            cbxNaturalizeAll.Size = new System.Drawing.Size(100, 23);
            cbxNaturalizeAll.TabIndex = 147;
            cbxNaturalizeAll.Text = "Naturalize All";
            cbxNaturalizeAll.TextAlign = ContentAlignment.MiddleCenter;
            cbxNaturalizeAll.Visible = false;
            cbxNaturalizeAll.Click += new EventHandler(cbxNaturalizeAll_Click);
            //
            // cbxNaturalize
            //
            cbxNaturalize.Appearance = Appearance.Button;
            cbxNaturalize.AutoCheck = false;
            cbxNaturalize.FlatStyle = FlatStyle.Flat;
            cbxNaturalize.Location = new System.Drawing.Point(5, 53);
            cbxNaturalize.Name = "cbxNaturalize";
            cbxNaturalize.Size = new System.Drawing.Size(100, 23);
            cbxNaturalize.TabIndex = 143;
            cbxNaturalize.Text = "Naturalize";
            cbxNaturalize.TextAlign = ContentAlignment.MiddleCenter;
            cbxNaturalize.Click += new EventHandler(cbxNaturalize_Click);
            //
            // btnSplinVertexCopy
            //
            btnSplinVertexCopy.FlatStyle = FlatStyle.Flat;
            btnSplinVertexCopy.Location = new System.Drawing.Point(5, 125);
            btnSplinVertexCopy.Name = "btnSplinVertexCopy";
            btnSplinVertexCopy.Size = new System.Drawing.Size(100, 23);
            btnSplinVertexCopy.TabIndex = 145;
            btnSplinVertexCopy.Text = "Copy Curve";
            btnSplinVertexCopy.Click += new EventHandler(btnSplinVertexCopy_Click);
            //
            // cbxLathe
            //
            cbxLathe.Appearance = Appearance.Button;
            cbxLathe.FlatStyle = FlatStyle.Flat;
            cbxLathe.Location = new System.Drawing.Point(5, 274);
            cbxLathe.Name = "cbxLathe";
            cbxLathe.Size = new System.Drawing.Size(100, 23);
            cbxLathe.TabIndex = 129;
            cbxLathe.Text = "Lathe";
            cbxLathe.TextAlign = ContentAlignment.MiddleCenter;
            //
            // gbxCurve
            //
            gbxCurve.Controls.Add(cbxSplitSpline);
            gbxCurve.Controls.Add(cbxJoinSplines);
            gbxCurve.Controls.Add(cbxSelectionToolsSpline);
            gbxCurve.Controls.Add(cbxScaleSpline);
            gbxCurve.Controls.Add(label2);
            gbxCurve.Controls.Add(cbxMoveSpline);
            gbxCurve.Controls.Add(cbxLathe);
            gbxCurve.Controls.Add(cbxRotateSpline);
            gbxCurve.Controls.Add(cbxCurveSlide);
            gbxCurve.Controls.Add(cbxStrDrawMeshSpline);
            gbxCurve.Controls.Add(cbxAddCurvePoint);
            gbxCurve.Controls.Add(cbxTweakSpline);
            gbxCurve.Controls.Add(cbxLoft);
            gbxCurve.Controls.Add(cbxInsertCurvePoint);
            gbxCurve.Controls.Add(cbxTube);
            gbxCurve.Controls.Add(label7);
            gbxCurve.Controls.Add(cbxLatheSimple);
            gbxCurve.Controls.Add(cbxTangent);
            gbxCurve.Controls.Add(cbxDiscloseCurve);
            gbxCurve.Controls.Add(cbxSelectSharpVertices);
            gbxCurve.Controls.Add(cbxMoveCurvePoint);
            gbxCurve.Controls.Add(label6);
            gbxCurve.Controls.Add(cbxFlip);
            gbxCurve.Controls.Add(cbxDeleteCurvePoints);
            gbxCurve.Controls.Add(cbxReverseOrder);
            gbxCurve.Controls.Add(cbxZeroOutTagent);
            gbxCurve.Controls.Add(cbxZeroInTagent);
            gbxCurve.Controls.Add(cbxNaturalize);
            gbxCurve.Controls.Add(btnSplinVertexCopy);
            gbxCurve.Controls.Add(btnSplinVertexPaste);
            gbxCurve.Controls.Add(cbxSwitchCurveStyle);
            gbxCurve.Controls.Add(cbxNaturalizeAll);
            gbxCurve.Location = new System.Drawing.Point(0, 677);
            gbxCurve.Name = "gbxCurve";
            gbxCurve.Size = new System.Drawing.Size(211, 535);
            gbxCurve.TabIndex = 55;
            gbxCurve.Visible = false;
            gbxCurve.VisibleChanged += new EventHandler(gbxCurve_VisibleChanged);
            //
            // cbxSplitSpline
            //
            cbxSplitSpline.Appearance = Appearance.Button;
            cbxSplitSpline.AutoCheck = false;
            cbxSplitSpline.FlatStyle = FlatStyle.Flat;
            cbxSplitSpline.Location = new System.Drawing.Point(5, 77);
            cbxSplitSpline.Name = "cbxSplitSpline";
            cbxSplitSpline.Size = new System.Drawing.Size(100, 23);
            cbxSplitSpline.TabIndex = 236;
            cbxSplitSpline.Text = "Split";
            cbxSplitSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxSplitSpline.Click += new EventHandler(cbxSplitSpline_Click);
            //
            // cbxJoinSplines
            //
            cbxJoinSplines.Appearance = Appearance.Button;
            cbxJoinSplines.AutoCheck = false;
            cbxJoinSplines.FlatStyle = FlatStyle.Flat;
            cbxJoinSplines.Location = new System.Drawing.Point(107, 149);
            cbxJoinSplines.Name = "cbxJoinSplines";
            cbxJoinSplines.Size = new System.Drawing.Size(100, 23);
            cbxJoinSplines.TabIndex = 235;
            cbxJoinSplines.Text = "Join Splines";
            cbxJoinSplines.TextAlign = ContentAlignment.MiddleCenter;
            cbxJoinSplines.Click += new EventHandler(cbxJoinSplines_Click);
            //
            // cbxSelectionToolsSpline
            //
            cbxSelectionToolsSpline.Appearance = Appearance.Button;
            cbxSelectionToolsSpline.AutoCheck = false;
            cbxSelectionToolsSpline.FlatStyle = FlatStyle.Flat;
            cbxSelectionToolsSpline.Location = new System.Drawing.Point(5, 356);
            cbxSelectionToolsSpline.Name = "cbxSelectionToolsSpline";
            cbxSelectionToolsSpline.Size = new System.Drawing.Size(100, 23);
            cbxSelectionToolsSpline.TabIndex = 190;
            cbxSelectionToolsSpline.Text = "Selection Tools";
            cbxSelectionToolsSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxSelectionToolsSpline.Click += new EventHandler(cbxSelectionToolsSpline_Click);
            //
            // cbxScaleSpline
            //
            cbxScaleSpline.Appearance = Appearance.Button;
            cbxScaleSpline.AutoCheck = false;
            cbxScaleSpline.FlatStyle = FlatStyle.Flat;
            cbxScaleSpline.Location = new System.Drawing.Point(107, 383);
            cbxScaleSpline.Name = "cbxScaleSpline";
            cbxScaleSpline.RightToLeft = RightToLeft.Yes;
            cbxScaleSpline.Size = new System.Drawing.Size(100, 23);
            cbxScaleSpline.TabIndex = 175;
            cbxScaleSpline.Text = "Scale";
            cbxScaleSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxScaleSpline.Click += new EventHandler(cbxScaleSpline_Click);
            //
            // label2
            //
            label2.Location = new System.Drawing.Point(2, 340);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(101, 13);
            label2.TabIndex = 222;
            label2.Text = "StreamLine Tools";
            //
            // cbxMoveSpline
            //
            cbxMoveSpline.Appearance = Appearance.Button;
            cbxMoveSpline.AutoCheck = false;
            cbxMoveSpline.FlatStyle = FlatStyle.Flat;
            cbxMoveSpline.Location = new System.Drawing.Point(5, 383);
            cbxMoveSpline.Name = "cbxMoveSpline";
            cbxMoveSpline.RightToLeft = RightToLeft.Yes;
            cbxMoveSpline.Size = new System.Drawing.Size(100, 23);
            cbxMoveSpline.TabIndex = 172;
            cbxMoveSpline.Text = "Move";
            cbxMoveSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxMoveSpline.Click += new EventHandler(cbxMoveSpline_Click);
            //
            // cbxRotateSpline
            //
            cbxRotateSpline.Appearance = Appearance.Button;
            cbxRotateSpline.AutoCheck = false;
            cbxRotateSpline.FlatStyle = FlatStyle.Flat;
            cbxRotateSpline.Location = new System.Drawing.Point(5, 407);
            cbxRotateSpline.Name = "cbxRotateSpline";
            cbxRotateSpline.RightToLeft = RightToLeft.Yes;
            cbxRotateSpline.Size = new System.Drawing.Size(100, 23);
            cbxRotateSpline.TabIndex = 173;
            cbxRotateSpline.Text = "Rotate";
            cbxRotateSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxRotateSpline.Click += new EventHandler(cbxRotateSpline_Click);
            //
            // cbxCurveSlide
            //
            cbxCurveSlide.Appearance = Appearance.Button;
            cbxCurveSlide.FlatStyle = FlatStyle.Flat;
            cbxCurveSlide.Location = new System.Drawing.Point(107, 250);
            cbxCurveSlide.Name = "cbxCurveSlide";
            cbxCurveSlide.Size = new System.Drawing.Size(100, 23);
            cbxCurveSlide.TabIndex = 131;
            cbxCurveSlide.Text = "Slide";
            cbxCurveSlide.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxStrDrawMeshSpline
            //
            cbxStrDrawMeshSpline.Appearance = Appearance.Button;
            cbxStrDrawMeshSpline.AutoCheck = false;
            cbxStrDrawMeshSpline.FlatStyle = FlatStyle.Flat;
            cbxStrDrawMeshSpline.Location = new System.Drawing.Point(107, 356);
            cbxStrDrawMeshSpline.Name = "cbxStrDrawMeshSpline";
            cbxStrDrawMeshSpline.Size = new System.Drawing.Size(100, 23);
            cbxStrDrawMeshSpline.TabIndex = 189;
            cbxStrDrawMeshSpline.Text = "DrawMesh";
            cbxStrDrawMeshSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxStrDrawMeshSpline.Click += new EventHandler(cbxStrDrawMeshSpline_Click);
            //
            // cbxAddCurvePoint
            //
            cbxAddCurvePoint.Appearance = Appearance.Button;
            cbxAddCurvePoint.FlatStyle = FlatStyle.Flat;
            cbxAddCurvePoint.Location = new System.Drawing.Point(5, 202);
            cbxAddCurvePoint.Name = "cbxAddCurvePoint";
            cbxAddCurvePoint.Size = new System.Drawing.Size(100, 23);
            cbxAddCurvePoint.TabIndex = 135;
            cbxAddCurvePoint.Text = "Add";
            cbxAddCurvePoint.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxTweakSpline
            //
            cbxTweakSpline.Appearance = Appearance.Button;
            cbxTweakSpline.AutoCheck = false;
            cbxTweakSpline.FlatStyle = FlatStyle.Flat;
            cbxTweakSpline.Location = new System.Drawing.Point(107, 407);
            cbxTweakSpline.Name = "cbxTweakSpline";
            cbxTweakSpline.RightToLeft = RightToLeft.Yes;
            cbxTweakSpline.Size = new System.Drawing.Size(100, 23);
            cbxTweakSpline.TabIndex = 174;
            cbxTweakSpline.Text = "Tweak";
            cbxTweakSpline.TextAlign = ContentAlignment.MiddleCenter;
            cbxTweakSpline.Click += new EventHandler(cbxTweakSpline_Click);
            //
            // cbxLoft
            //
            cbxLoft.Appearance = Appearance.Button;
            cbxLoft.FlatStyle = FlatStyle.Flat;
            cbxLoft.Location = new System.Drawing.Point(107, 274);
            cbxLoft.Name = "cbxLoft";
            cbxLoft.Size = new System.Drawing.Size(100, 23);
            cbxLoft.TabIndex = 132;
            cbxLoft.Text = "Loft";
            cbxLoft.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxInsertCurvePoint
            //
            cbxInsertCurvePoint.Appearance = Appearance.Button;
            cbxInsertCurvePoint.FlatStyle = FlatStyle.Flat;
            cbxInsertCurvePoint.Location = new System.Drawing.Point(5, 226);
            cbxInsertCurvePoint.Name = "cbxInsertCurvePoint";
            cbxInsertCurvePoint.Size = new System.Drawing.Size(100, 23);
            cbxInsertCurvePoint.TabIndex = 136;
            cbxInsertCurvePoint.Text = "Insert";
            cbxInsertCurvePoint.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxTube
            //
            cbxTube.Appearance = Appearance.Button;
            cbxTube.FlatStyle = FlatStyle.Flat;
            cbxTube.Location = new System.Drawing.Point(107, 298);
            cbxTube.Name = "cbxTube";
            cbxTube.Size = new System.Drawing.Size(100, 23);
            cbxTube.TabIndex = 155;
            cbxTube.Text = "Tube";
            cbxTube.TextAlign = ContentAlignment.MiddleCenter;
            //
            // label7
            //
            label7.Location = new System.Drawing.Point(2, 186);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(101, 13);
            label7.TabIndex = 221;
            label7.Text = "Visual Tools";
            //
            // cbxLatheSimple
            //
            cbxLatheSimple.Appearance = Appearance.Button;
            cbxLatheSimple.FlatStyle = FlatStyle.Flat;
            cbxLatheSimple.Location = new System.Drawing.Point(5, 298);
            cbxLatheSimple.Name = "cbxLatheSimple";
            cbxLatheSimple.Size = new System.Drawing.Size(100, 23);
            cbxLatheSimple.TabIndex = 130;
            cbxLatheSimple.Text = "Lathe(Simple)";
            cbxLatheSimple.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxTangent
            //
            cbxTangent.Appearance = Appearance.Button;
            cbxTangent.FlatStyle = FlatStyle.Flat;
            cbxTangent.Location = new System.Drawing.Point(107, 226);
            cbxTangent.Name = "cbxTangent";
            cbxTangent.Size = new System.Drawing.Size(100, 23);
            cbxTangent.TabIndex = 144;
            cbxTangent.Text = "Tangent";
            cbxTangent.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxDiscloseCurve
            //
            cbxDiscloseCurve.Appearance = Appearance.Button;
            cbxDiscloseCurve.AutoCheck = false;
            cbxDiscloseCurve.FlatStyle = FlatStyle.Flat;
            cbxDiscloseCurve.Location = new System.Drawing.Point(107, 77);
            cbxDiscloseCurve.Name = "cbxDiscloseCurve";
            cbxDiscloseCurve.Size = new System.Drawing.Size(100, 23);
            cbxDiscloseCurve.TabIndex = 139;
            cbxDiscloseCurve.Text = "Open/Close";
            cbxDiscloseCurve.TextAlign = ContentAlignment.MiddleCenter;
            cbxDiscloseCurve.Click += new EventHandler(cbxDiscloseCurve_Click);
            //
            // cbxSelectSharpVertices
            //
            cbxSelectSharpVertices.Appearance = Appearance.Button;
            cbxSelectSharpVertices.AutoCheck = false;
            cbxSelectSharpVertices.FlatStyle = FlatStyle.Flat;
            cbxSelectSharpVertices.Location = new System.Drawing.Point(5, 473);
            cbxSelectSharpVertices.Name = "cbxSelectSharpVertices";
            cbxSelectSharpVertices.Size = new System.Drawing.Size(203, 23);
            cbxSelectSharpVertices.TabIndex = 198;
            cbxSelectSharpVertices.Text = "Select Sharp Vertices";
            cbxSelectSharpVertices.TextAlign = ContentAlignment.MiddleCenter;
            cbxSelectSharpVertices.Visible = false;
            cbxSelectSharpVertices.Click += new EventHandler(cbxSelectSharpVertices_Click);
            //
            // cbxMoveCurvePoint
            //
            cbxMoveCurvePoint.Appearance = Appearance.Button;
            cbxMoveCurvePoint.FlatStyle = FlatStyle.Flat;
            cbxMoveCurvePoint.Location = new System.Drawing.Point(5, 250);
            cbxMoveCurvePoint.Name = "cbxMoveCurvePoint";
            cbxMoveCurvePoint.Size = new System.Drawing.Size(100, 23);
            cbxMoveCurvePoint.TabIndex = 149;
            cbxMoveCurvePoint.Text = "Tweak";
            cbxMoveCurvePoint.TextAlign = ContentAlignment.MiddleCenter;
            //
            // label6
            //
            label6.Location = new System.Drawing.Point(2, 37);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(101, 13);
            label6.TabIndex = 220;
            label6.Text = "Commands";
            //
            // cbxFlip
            //
            cbxFlip.Appearance = Appearance.Button;
            cbxFlip.FlatStyle = FlatStyle.Flat;
            cbxFlip.Location = new System.Drawing.Point(107, 202);
            cbxFlip.Name = "cbxFlip";
            cbxFlip.Size = new System.Drawing.Size(100, 23);
            cbxFlip.TabIndex = 150;
            cbxFlip.Text = "Flip";
            cbxFlip.TextAlign = ContentAlignment.MiddleCenter;
            //
            // cbxDeleteCurvePoints
            //
            cbxDeleteCurvePoints.Appearance = Appearance.Button;
            cbxDeleteCurvePoints.AutoCheck = false;
            cbxDeleteCurvePoints.FlatStyle = FlatStyle.Flat;
            cbxDeleteCurvePoints.Location = new System.Drawing.Point(107, 53);
            cbxDeleteCurvePoints.Name = "cbxDeleteCurvePoints";
            cbxDeleteCurvePoints.Size = new System.Drawing.Size(100, 23);
            cbxDeleteCurvePoints.TabIndex = 138;
            cbxDeleteCurvePoints.Text = "Remove";
            cbxDeleteCurvePoints.TextAlign = ContentAlignment.MiddleCenter;
            cbxDeleteCurvePoints.Click += new EventHandler(cbxDeleteCurvePoints_Click);
            //
            // cbxReverseOrder
            //
            cbxReverseOrder.Appearance = Appearance.Button;
            cbxReverseOrder.AutoCheck = false;
            cbxReverseOrder.FlatStyle = FlatStyle.Flat;
            cbxReverseOrder.Location = new System.Drawing.Point(5, 149);
            cbxReverseOrder.Name = "cbxReverseOrder";
            cbxReverseOrder.Size = new System.Drawing.Size(100, 23);
            cbxReverseOrder.TabIndex = 140;
            cbxReverseOrder.Text = "Reverse Order";
            cbxReverseOrder.TextAlign = ContentAlignment.MiddleCenter;
            cbxReverseOrder.Click += new EventHandler(cbxReverseOrder_Click);
            //
            // cbxZeroOutTagent
            //
            cbxZeroOutTagent.Appearance = Appearance.Button;
            cbxZeroOutTagent.AutoCheck = false;
            cbxZeroOutTagent.FlatStyle = FlatStyle.Flat;
            cbxZeroOutTagent.Location = new System.Drawing.Point(107, 101);
            cbxZeroOutTagent.Name = "cbxZeroOutTagent";
            cbxZeroOutTagent.Size = new System.Drawing.Size(100, 23);
            cbxZeroOutTagent.TabIndex = 141;
            cbxZeroOutTagent.Text = "Zero Out-Tagent";
            cbxZeroOutTagent.TextAlign = ContentAlignment.MiddleCenter;
            cbxZeroOutTagent.Click += new EventHandler(cbxZeroOutTagent_Click);
            //
            // cbxZeroInTagent
            //
            cbxZeroInTagent.Appearance = Appearance.Button;
            cbxZeroInTagent.AutoCheck = false;
            cbxZeroInTagent.FlatStyle = FlatStyle.Flat;
            cbxZeroInTagent.Location = new System.Drawing.Point(5, 101);
            cbxZeroInTagent.Name = "cbxZeroInTagent";
            cbxZeroInTagent.Size = new System.Drawing.Size(100, 23);
            cbxZeroInTagent.TabIndex = 142;
            cbxZeroInTagent.Text = "Zero In-Tagent";
            cbxZeroInTagent.TextAlign = ContentAlignment.MiddleCenter;
            cbxZeroInTagent.Click += new EventHandler(cbxZeroInTagent_Click);
            //
            // cbxSwitchCurveStyle
            //
            cbxSwitchCurveStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSwitchCurveStyle.Location = new System.Drawing.Point(64, 14);
            cbxSwitchCurveStyle.Name = "cbxSwitchCurveStyle";
            cbxSwitchCurveStyle.Size = new System.Drawing.Size(88, 23);
            cbxSwitchCurveStyle.TabIndex = 137;
            cbxSwitchCurveStyle.Text = "Line List";
            cbxSwitchCurveStyle.CheckedChanged += new EventHandler(cbxSwitchCurveStyle_CheckedChanged);
            //
            // cbxSnap
            //
            cbxSnap.Appearance = Appearance.Button;
            cbxSnap.FlatStyle = FlatStyle.Flat;
            cbxSnap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSnap.Location = new System.Drawing.Point(320, 759);
            cbxSnap.Name = "cbxSnap";
            cbxSnap.Size = new System.Drawing.Size(100, 23);
            cbxSnap.TabIndex = 148;
            cbxSnap.Text = "Snap";
            cbxSnap.TextAlign = ContentAlignment.MiddleCenter;
            cbxSnap.Visible = false;
            //
            // cbxSplineSurface
            //
            cbxSplineSurface.Appearance = Appearance.Button;
            cbxSplineSurface.FlatStyle = FlatStyle.Flat;
            cbxSplineSurface.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSplineSurface.Location = new System.Drawing.Point(320, 719);
            cbxSplineSurface.Name = "cbxSplineSurface";
            cbxSplineSurface.Size = new System.Drawing.Size(25, 20);
            cbxSplineSurface.TabIndex = 154;
            cbxSplineSurface.Text = "Extrude";
            cbxSplineSurface.TextAlign = ContentAlignment.MiddleCenter;
            cbxSplineSurface.Visible = false;
            //
            // cbxSplinePolygon
            //
            cbxSplinePolygon.Appearance = Appearance.Button;
            cbxSplinePolygon.FlatStyle = FlatStyle.Flat;
            cbxSplinePolygon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSplinePolygon.Location = new System.Drawing.Point(488, 708);
            cbxSplinePolygon.Name = "cbxSplinePolygon";
            cbxSplinePolygon.Size = new System.Drawing.Size(25, 20);
            cbxSplinePolygon.TabIndex = 153;
            cbxSplinePolygon.Text = "Extrude";
            cbxSplinePolygon.TextAlign = ContentAlignment.MiddleCenter;
            cbxSplinePolygon.Visible = false;
            //
            // cbxSplineChamfer
            //
            cbxSplineChamfer.Appearance = Appearance.Button;
            cbxSplineChamfer.FlatStyle = FlatStyle.Flat;
            cbxSplineChamfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSplineChamfer.Location = new System.Drawing.Point(291, 690);
            cbxSplineChamfer.Name = "cbxSplineChamfer";
            cbxSplineChamfer.Size = new System.Drawing.Size(103, 23);
            cbxSplineChamfer.TabIndex = 152;
            cbxSplineChamfer.Text = "Extrude";
            cbxSplineChamfer.TextAlign = ContentAlignment.MiddleCenter;
            cbxSplineChamfer.Visible = false;
            //
            // cbxSplineExtrude
            //
            cbxSplineExtrude.Appearance = Appearance.Button;
            cbxSplineExtrude.FlatStyle = FlatStyle.Flat;
            cbxSplineExtrude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            cbxSplineExtrude.Location = new System.Drawing.Point(424, 711);
            cbxSplineExtrude.Name = "cbxSplineExtrude";
            cbxSplineExtrude.Size = new System.Drawing.Size(25, 20);
            cbxSplineExtrude.TabIndex = 151;
            cbxSplineExtrude.Text = "Extrude";
            cbxSplineExtrude.TextAlign = ContentAlignment.MiddleCenter;
            cbxSplineExtrude.Visible = false;
            //
            // gbxCurveOp
            //
            gbxCurveOp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            gbxCurveOp.Location = new System.Drawing.Point(370, 740);
            gbxCurveOp.Name = "gbxCurveOp";
            gbxCurveOp.Size = new System.Drawing.Size(50, 13);
            gbxCurveOp.TabIndex = 130;
            gbxCurveOp.TabStop = false;
            gbxCurveOp.Visible = false;
            //
            // VertexModControl
            //
            Controls.Add(cbxSplineRig);
            Controls.Add(cbxMoveOpenVertex);
            Controls.Add(gbxCurve);
            Controls.Add(gbxMod);
            Controls.Add(cbxCalculateSymmetry);
            Controls.Add(cbxRemove);
            Controls.Add(cbxAlign);
            Controls.Add(gbxParams);
            Controls.Add(cbxGrow);
            Controls.Add(cbxRemoveIV);
            Controls.Add(cbxGroup);
            Controls.Add(cbxSplineChamfer);
            Controls.Add(cbxSplineExtrude);
            Controls.Add(gbxCurveOp);
            Controls.Add(cbxSplinePolygon);
            Controls.Add(cbxSplineSurface);
            Controls.Add(cbxSnap);
            Name = "VertexModControl";
            Size = new System.Drawing.Size(211, 1234);
            gbxMod.ResumeLayout(false);
            gbxCurve.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Every Set...ToolTip method follows this pattern. It sets the text on the CheckBoxTwin
        /// and on toolTip1 (ToolTip.SetToolTip replaces any earlier text for that control), then
        /// links the control to the ITool through mainForm.AddControlToolLink.
        /// </summary>
        public void SetCreateToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxCreate, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxCreate, strToolTip);
            mainForm.AddControlToolLink(cbxCreate, t);
        }

        /// <summary>
        /// Targets cbxTargetWeld, the button whose text is "Weld".
        /// </summary>
        public void SetWeldToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxTargetWeld, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxTargetWeld, strToolTip);
            mainForm.AddControlToolLink(cbxTargetWeld, t);
        }

        /// <summary>
        /// Targets the mesh-panel "Chamfer" button, not the StreamLine cbxStrChamfer.
        /// </summary>
        public void SetChamferToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxChamfer, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxChamfer, strToolTip);
            mainForm.AddControlToolLink(cbxChamfer, t);
        }

        /// <summary>
        /// Targets cbxBreak, the "Split" button. Its click still fires breakVertex.
        /// </summary>
        public void SetSplitToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxBreak, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxBreak, strToolTip);
            mainForm.AddControlToolLink(cbxBreak, t);
        }

        /// <summary>
        /// Targets the "Smth Normal" button. Its own click fires smoothNormal.
        /// </summary>
        public void SetSmoothNormalToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxSmoothNormal, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxSmoothNormal, strToolTip);
            mainForm.AddControlToolLink(cbxSmoothNormal, t);
        }

        /// <summary>
        /// Targets cbxTweakVertex, whose text reads "Sculpt".
        /// </summary>
        public void SetTweakToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxTweakVertex, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxTweakVertex, strToolTip);
            mainForm.AddControlToolLink(cbxTweakVertex, t);
        }

        /// <summary>
        /// cbxAlign is hidden in the designer, but it still receives the text and the tool link.
        /// </summary>
        public void SetAlignToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxAlign, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxAlign, strToolTip);
            mainForm.AddControlToolLink(cbxAlign, t);
        }

        /// <summary>
        /// Targets the "Simplify" button.
        /// </summary>
        public void SetSimplifyToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxSimplify, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxSimplify, strToolTip);
            mainForm.AddControlToolLink(cbxSimplify, t);
        }

        /// <summary>
        /// Targets cbxHTSmooth, whose text reads "Height".
        /// </summary>
        public void SetHeightToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxHTSmooth, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxHTSmooth, strToolTip);
            mainForm.AddControlToolLink(cbxHTSmooth, t);
        }

        /// <summary>
        /// Targets only cbxSplineModify. The Simple, Taper and Twist variants get no Set method in
        /// this file.
        /// </summary>
        public void SetSplineModifyToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxSplineModify, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxSplineModify, strToolTip);
            mainForm.AddControlToolLink(cbxSplineModify, t);
        }

        /// <summary>
        /// Targets the "Normal" button, not "Smth Normal".
        /// </summary>
        public void SetNormalToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxNormal, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxNormal, strToolTip);
            mainForm.AddControlToolLink(cbxNormal, t);
        }

        /// <summary>
        /// Targets cbxImportShape, whose text reads "Copy Shape".
        /// </summary>
        public void SetCopyShapeToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxImportShape, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxImportShape, strToolTip);
            mainForm.AddControlToolLink(cbxImportShape, t);
        }

        /// <summary>
        /// Targets the "Vertex Color" button.
        /// </summary>
        public void SetVertexColorToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxVertexColor, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxVertexColor, strToolTip);
            mainForm.AddControlToolLink(cbxVertexColor, t);
        }

        /// <summary>
        /// cbxCalculateSymmetry is hidden in the designer.
        /// </summary>
        public void SetCalculateSymmetryToolTip(string strToolTip, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxCalculateSymmetry, toolTip1, strToolTip);
            toolTip1.SetToolTip(cbxCalculateSymmetry, strToolTip);
            mainForm.AddControlToolLink(cbxCalculateSymmetry, t);
        }

        //vertexSelectionTools//
        public void SetInverseSelectionToolTips(String toolTips, ITool t)
        {
            // The link is added even though the button's click goes through the inverseSelection
            // delegate.
            CheckBoxTwin.SetToolTips(cbxInverseSelection, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxInverseSelection, toolTips);
            mainForm.AddControlToolLink(cbxInverseSelection, t);
        }

        public void SetHideSelectionToolTips(String toolTips, ITool t)
        {
            // Targets "Hide Selected". Its click fires the hide delegate.
            CheckBoxTwin.SetToolTips(cbxHide, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxHide, toolTips);
            mainForm.AddControlToolLink(cbxHide, t);
        }

        public void SetUnhideToolTips(String toolTips, ITool t)
        {
            // Targets "Unhide All". Its click fires unHide.
            CheckBoxTwin.SetToolTips(cbxUnhide, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxUnhide, toolTips);
            mainForm.AddControlToolLink(cbxUnhide, t);
        }

        //vertexModfiyTools//
        public void SetVertexRemoveToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Remove" button, cbxDeleteCurvePoints. That button's click
            // switches on the object mode, so in body mode it also removes items.
            CheckBoxTwin.SetToolTips(cbxDeleteCurvePoints, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxDeleteCurvePoints, toolTips);
            mainForm.AddControlToolLink(cbxDeleteCurvePoints, t);
        }

        public void SetContextLoopSelectToolTips(String toolTips, ITool t)
        {
            // Links a menu button, so the tool link sits on the button that opens the Range/Gap
            // menu.
            CheckBoxTwin.SetToolTips(btnContextualLoop, toolTip1, toolTips);
            toolTip1.SetToolTip(btnContextualLoop, toolTips);
            mainForm.AddControlToolLink(btnContextualLoop, t);
        }

        public void SetUniversalLoopSelectToolTips(String toolTips, ITool t)
        {
            // Same as the contextual loop setter, for btnUniveralLoop.
            CheckBoxTwin.SetToolTips(btnUniveralLoop, toolTip1, toolTips);
            toolTip1.SetToolTip(btnUniveralLoop, toolTips);
            mainForm.AddControlToolLink(btnUniveralLoop, t);
        }

        //CurveTools//
        public void SetSplineNatruralizeToolTips(String toolTips, ITool t)
        {
            // Sets both naturalize buttons to the same text and tool, then forwards. The Whole and
            // Selected setters further down can later replace the text on one button each.
            CheckBoxTwin.SetToolTips(cbxNaturalize, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxNaturalizeAll, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxNaturalize, toolTips);
            toolTip1.SetToolTip(cbxNaturalizeAll, toolTips);
            mainForm.AddControlToolLink(cbxNaturalize, t);
            mainForm.AddControlToolLink(cbxNaturalizeAll, t);
            mainForm.splineToolsControl.SetSplineNatruralizeToolTips(toolTips, t);
        }

        public void SetSplineVertexAddToolTips(String toolTips, ITool t)
        {
            // This setter and most of the curve setters below also forward the text and tool to
            // mainForm.splineToolsControl, so that panel gets the same tooltips.
            CheckBoxTwin.SetToolTips(cbxAddCurvePoint, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxAddCurvePoint, toolTips);
            mainForm.AddControlToolLink(cbxAddCurvePoint, t);
            mainForm.splineToolsControl.SetSplineVertexAddToolTips(toolTips, t);
        }

        public void SetSplineVertexInsertToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Insert" button.
            CheckBoxTwin.SetToolTips(cbxInsertCurvePoint, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxInsertCurvePoint, toolTips);
            mainForm.AddControlToolLink(cbxInsertCurvePoint, t);
            mainForm.splineToolsControl.SetSplineVertexInsertToolTips(toolTips, t);
        }

        public void SetSplineVertexTweakToolTips(String toolTips, ITool t)
        {
            // Targets cbxMoveCurvePoint, whose text reads "Tweak".
            CheckBoxTwin.SetToolTips(cbxMoveCurvePoint, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxMoveCurvePoint, toolTips);
            mainForm.AddControlToolLink(cbxMoveCurvePoint, t);
            mainForm.splineToolsControl.SetSplineVertexTweakToolTips(toolTips, t);
        }

        public void SetSplineVertexTangentToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Tangent" button.
            CheckBoxTwin.SetToolTips(cbxTangent, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxTangent, toolTips);
            mainForm.AddControlToolLink(cbxTangent, t);
            mainForm.splineToolsControl.SetSplineVertexTangentToolTips(toolTips, t);
        }

        public void SetSplineVertexFlipToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Flip" button.
            CheckBoxTwin.SetToolTips(cbxFlip, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxFlip, toolTips);
            mainForm.AddControlToolLink(cbxFlip, t);
            mainForm.splineToolsControl.SetSplineVertexFlipToolTips(toolTips, t);
        }

        public void SetSplineVertexSnapToolTips(String toolTips, ITool t)
        {
            // Unlike the neighbouring curve setters, this one does not forward to
            // splineToolsControl. cbxSnap is also hidden.
            CheckBoxTwin.SetToolTips(cbxSnap, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxSnap, toolTips);
            mainForm.AddControlToolLink(cbxSnap, t);
        }

        public void SetSplineVertexLatheToolTips(String toolTips, ITool t)
        {
            // Targets the full "Lathe" button. The simple variant has its own setter below.
            CheckBoxTwin.SetToolTips(cbxLathe, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxLathe, toolTips);
            mainForm.AddControlToolLink(cbxLathe, t);
            mainForm.splineToolsControl.SetSplineVertexLatheToolTips(toolTips, t);
        }

        public void SetSplineVertexLatheSimpleToolTips(String toolTips, ITool t)
        {
            // Targets "Lathe(Simple)".
            CheckBoxTwin.SetToolTips(cbxLatheSimple, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxLatheSimple, toolTips);
            mainForm.AddControlToolLink(cbxLatheSimple, t);
            mainForm.splineToolsControl.SetSplineVertexLatheSimpleToolTips(toolTips, t);
        }

        public void SetSplineVertexLoftToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Loft" button.
            CheckBoxTwin.SetToolTips(cbxLoft, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxLoft, toolTips);
            mainForm.AddControlToolLink(cbxLoft, t);
            mainForm.splineToolsControl.SetSplineVertexLoftToolTips(toolTips, t);
        }

        public void SetSplineVertexTubeToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Tube" button.
            CheckBoxTwin.SetToolTips(cbxTube, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxTube, toolTips);
            mainForm.AddControlToolLink(cbxTube, t);
            mainForm.splineToolsControl.SetSplineVertexTubeToolTips(toolTips, t);
        }

        public void SetSplineVertexSlideToolTips(String toolTips, ITool t)
        {
            // Targets the curve panel's "Slide" button.
            CheckBoxTwin.SetToolTips(cbxCurveSlide, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxCurveSlide, toolTips);
            mainForm.AddControlToolLink(cbxCurveSlide, t);
            mainForm.splineToolsControl.SetSplineVertexSlideToolTips(toolTips, t);
        }

        public void SetSplineVertexToggleSplineTypeToolTips(String toolTips, ITool t)
        {
            // Targets the "Line List" checkbox. Its CheckedChanged clicks the form's spline-type
            // menu item.
            CheckBoxTwin.SetToolTips(cbxSwitchCurveStyle, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxSwitchCurveStyle, toolTips);
            mainForm.AddControlToolLink(cbxSwitchCurveStyle, t);
            mainForm.splineToolsControl.SetSplineVertexToggleSplineTypeToolTips(toolTips, t);
        }

        public void SetSplineVertexOpenSplineAtSelectedToolTips(String toolTips, ITool t)
        {
            // Targets the "Open/Close" button.
            CheckBoxTwin.SetToolTips(cbxDiscloseCurve, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxDiscloseCurve, toolTips);
            mainForm.AddControlToolLink(cbxDiscloseCurve, t);
            mainForm.splineToolsControl.SetSplineVertexOpenSplineAtSelectedToolTips(toolTips, t);
        }

        public void SetSplineVertexNaturalizeWholeToolTips(String toolTips, ITool t)
        {
            // Sets only the hidden Naturalize All button, replacing any text
            // SetSplineNatruralizeToolTips put there.
            CheckBoxTwin.SetToolTips(cbxNaturalizeAll, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxNaturalizeAll, toolTips);
            mainForm.AddControlToolLink(cbxNaturalizeAll, t);
            mainForm.splineToolsControl.SetSplineVertexNaturalizeWholeToolTips(toolTips, t);
        }

        public void SetSplineVertexNaturalizeSelectedToolTips(String toolTips, ITool t)
        {
            // Sets only the visible Naturalize button.
            CheckBoxTwin.SetToolTips(cbxNaturalize, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxNaturalize, toolTips);
            mainForm.AddControlToolLink(cbxNaturalize, t);
            mainForm.splineToolsControl.SetSplineVertexNaturalizeSelectedToolTips(toolTips, t);
        }

        public void SetSplineVertexZeroInTangentToolTips(String toolTips, ITool t)
        {
            // Targets "Zero In-Tagent".
            CheckBoxTwin.SetToolTips(cbxZeroInTagent, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxZeroInTagent, toolTips);
            mainForm.AddControlToolLink(cbxZeroInTagent, t);
            mainForm.splineToolsControl.SetSplineVertexZeroInTangentToolTips(toolTips, t);
        }

        public void SetSplineVertexZeroOutTangentToolTips(String toolTips, ITool t)
        {
            // Targets "Zero Out-Tagent".
            CheckBoxTwin.SetToolTips(cbxZeroOutTagent, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxZeroOutTagent, toolTips);
            mainForm.AddControlToolLink(cbxZeroOutTagent, t);
            mainForm.splineToolsControl.SetSplineVertexZeroOutTangentToolTips(toolTips, t);
        }

        public void SetSplineVertexReverseOrderToolTips(String toolTips, ITool t)
        {
            // Targets "Reverse Order".
            CheckBoxTwin.SetToolTips(cbxReverseOrder, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxReverseOrder, toolTips);
            mainForm.AddControlToolLink(cbxReverseOrder, t);
            mainForm.splineToolsControl.SetSplineVertexReverseOrderToolTips(toolTips, t);
        }

        public void SetSplineVertexCopyCurveToolTips(String toolTips, ITool t)
        {
            // Targets the "Copy Curve" button. Its click fires copyCurve.
            CheckBoxTwin.SetToolTips(btnSplinVertexCopy, toolTip1, toolTips);
            toolTip1.SetToolTip(btnSplinVertexCopy, toolTips);
            mainForm.AddControlToolLink(btnSplinVertexCopy, t);
            mainForm.splineToolsControl.SetSplineVertexCopyCurveToolTips(toolTips, t);
        }

        public void SetSplineVertexPasteCurveToolTips(String toolTips, ITool t)
        {
            // Targets the "Paste Curve" button. Its designer tooltip "+Ctrl" is replaced here.
            CheckBoxTwin.SetToolTips(btnSplinVertexPaste, toolTip1, toolTips);
            toolTip1.SetToolTip(btnSplinVertexPaste, toolTips);
            mainForm.AddControlToolLink(btnSplinVertexPaste, t);
            mainForm.splineToolsControl.SetSplineVertexPasteCurveToolTips(toolTips, t);
        }

        /// <summary>
        /// Wired only to the hidden cbxRemove. The visible remove path is item 0 of the btnRemove
        /// menu.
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

        private void cbxInverseSelection_Click(object sender, EventArgs e)
        {
            if (inverseSelection != null)
            {
                inverseSelection();
            }
        }

        /// <summary>
        /// Passes 0, the same value as the grow menu's first item.
        /// </summary>
        private void cbxGrow_Click(object sender, EventArgs e)
        {
            if (growSelection != null)
            {
                growSelection(0);
            }
        }

        private void cbxRemoveIV_Click(object sender, EventArgs e)
        {
            if (removeIsolatedVertices != null)
            {
                removeIsolatedVertices();
            }
        }

        /// <summary>
        /// Passes false, the same value as DoSelect2EV index 0.
        /// </summary>
        private void cbxRemoveSLV_Click(object sender, System.EventArgs e)
        {
            if (selectSingleLineVertices != null)
            {
                selectSingleLineVertices(false);
            }
        }

        private void cbxBreak_Click(object sender, EventArgs e)
        {
            if (breakVertex != null)
            {
                breakVertex();
            }
        }

        /// <summary>
        /// Acts only when the mode actually changes. It keeps the two panels mutually exclusive:
        /// exactly one of gbxMod or gbxCurve is visible afterwards.
        /// </summary>
        public void SwitchMode(bool inCurveMode)
        {
            if (this.inCurveMode != inCurveMode)
            {
                this.inCurveMode = inCurveMode;

                gbxMod.Visible = !this.inCurveMode;
                gbxCurve.Visible = this.inCurveMode;
            }
        }

        private void btnSplinVertexCopy_Click(object sender, EventArgs e)
        {
            if (copyCurve != null)
            {
                copyCurve();
            }
        }

        private void btnSplinVertexPast_Click(object sender, EventArgs e)
        {
            if (pasteCurve != null)
            {
                pasteCurve();
            }
        }

        private void cbxRemoveSLV_MouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Receives the index of the chosen grow-menu item. Index 3 is diverted to shrinkSelection.
        /// Indexes 0, 1 and 2 are passed through unchanged, so "Full grow" reaches growSelection as
        /// 1.
        /// </summary>
        private void DoGrowSelect(int index)
        {
            if (index == 3) //for shrink too
            {
                if (shrinkSelection != null)
                {
                    shrinkSelection();
                }
            }
            else
            {
                if (growSelection != null)
                {
                    growSelection(index);
                }
            }
        }

        /// <summary>
        /// The branch order follows the seven menu strings, so inserting a menu item means shifting
        /// every later index here as well. An index of 7 or more matches no branch and does
        /// nothing.
        /// </summary>
        private void DoSelect2EV(int index)
        {
            //["All 2-edge vertices",
            // "Closed 2-edge vertices"]
            if (index == 0)
            {
                // As in the other handlers, an unset callback does nothing.
                if (selectSingleLineVertices != null)
                {
                    selectSingleLineVertices(false);
                }
            }
            else if (index == 1)
            {
                if (selectSingleLineVertices != null)
                {
                    selectSingleLineVertices(true);
                }
            }
            else if (index == 2)
            {
                if (selectSymmetryCenterVertices != null)
                {
                    selectSymmetryCenterVertices();
                }
            }
            else if (index == 3)
            {
                if (selectEdgesInSelectedVertices != null)
                {
                    selectEdgesInSelectedVertices();
                }
            }
            else if (index == 4)
            {
                if (selectEdgesBySelectedVertices != null)
                {
                    selectEdgesBySelectedVertices();
                }
            }
            else if (index == 5)
            {
                if (selectPolygonsInSelectedVertices != null)
                {
                    selectPolygonsInSelectedVertices();
                }
            }
            else if (index == 6)
            {
                if (selectPolygonsBySelectedVertices != null)
                {
                    selectPolygonsBySelectedVertices();
                }
            }
        }

        /// <summary>
        /// Index 0 removes the selection and index 1 removes isolated vertices. Any other index
        /// does nothing.
        /// </summary>
        private void DoRemove(int index)
        {
            if (index == 0)
            {
                if (remove != null)
                {
                    remove();
                }
            }
            else if (index == 1)
            {
                if (removeIsolatedVertices != null)
                {
                    removeIsolatedVertices();
                }
            }
        }

        /// <summary>
        /// Calls modelDesigner directly, without a null check on a delegate. Indexes other than 0
        /// and 1 fall through the switch and do nothing.
        /// </summary>
        private void DoContextualLoopSelection(int index)
        {
            switch (index)
            {
                case 0:
                    graphicWindow.modelDesigner.ExpandLoopSelection_Range_Contextual();
                    break;
                case 1:
                    graphicWindow.modelDesigner.ExpandLoopSelection_Gap_Contextual();
                    break;
            }
        }

        /// <summary>
        /// Same Range/Gap dispatch as the contextual version, using the non-contextual
        /// modelDesigner methods.
        /// </summary>
        private void DoUniversalLoopSelection(int index)
        {
            switch (index)
            {
                case 0:
                    graphicWindow.modelDesigner.ExpandLoopSelection_Range();
                    break;
                case 1:
                    graphicWindow.modelDesigner.ExpandLoopSelection_Gap();
                    break;
            }
        }

        private void cbxSmoothNormal_Click(object sender, EventArgs e)
        {
            if (smoothNormal != null)
            {
                smoothNormal();
            }
        }

        public void SetStrlSelectionToolsToolTips(String toolTips, ITool t)
        {
            // Both panels carry a twin of each StreamLine button, so every Strl setter with a
            // spline twin sets both twins to the same text and links both to the same ITool.
            CheckBoxTwin.SetToolTips(cbxSelectionTools, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxSelectionToolsSpline, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxSelectionTools, toolTips);
            toolTip1.SetToolTip(cbxSelectionToolsSpline, toolTips);
            mainForm.AddControlToolLink(cbxSelectionTools, t);
            mainForm.AddControlToolLink(cbxSelectionToolsSpline, t);
            mainForm.splineToolsControl.SetStrlSelectionToolsToolTips(toolTips, t);
        }

        public void SetStrlDrawMeshToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrDrawMesh, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxStrDrawMeshSpline, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrDrawMesh, toolTips);
            toolTip1.SetToolTip(cbxStrDrawMeshSpline, toolTips);
            mainForm.AddControlToolLink(cbxStrDrawMesh, t);
            mainForm.AddControlToolLink(cbxStrDrawMeshSpline, t);
            mainForm.splineToolsControl.SetStrlDrawMeshToolTips(toolTips, t);
        }

        public void SetStrlMoveToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxMove, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxMoveSpline, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxMove, toolTips);
            toolTip1.SetToolTip(cbxMoveSpline, toolTips);
            mainForm.AddControlToolLink(cbxMove, t);
            mainForm.AddControlToolLink(cbxMoveSpline, t);
            mainForm.splineToolsControl.SetStrlMoveToolTips(toolTips, t);
        }

        public void SetStrlRotateToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxRotate, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxRotateSpline, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxRotate, toolTips);
            toolTip1.SetToolTip(cbxRotateSpline, toolTips);
            mainForm.AddControlToolLink(cbxRotate, t);
            mainForm.AddControlToolLink(cbxRotateSpline, t);
            mainForm.splineToolsControl.SetStrlRotateToolTips(toolTips, t);
        }

        public void SetStrlScaleToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxScale, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxScaleSpline, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxScale, toolTips);
            toolTip1.SetToolTip(cbxScaleSpline, toolTips);
            mainForm.AddControlToolLink(cbxScale, t);
            mainForm.AddControlToolLink(cbxScaleSpline, t);
            mainForm.splineToolsControl.SetStrlScaleToolTips(toolTips, t);
        }

        public void SetStrlTweakToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxTweak, toolTip1, toolTips);
            CheckBoxTwin.SetToolTips(cbxTweakSpline, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxTweak, toolTips);
            toolTip1.SetToolTip(cbxTweakSpline, toolTips);
            mainForm.AddControlToolLink(cbxTweak, t);
            mainForm.AddControlToolLink(cbxTweakSpline, t);
            mainForm.splineToolsControl.SetStrlTweakToolTips(toolTips, t);
        }

        public void SetStrlBrushesToolTips(String toolTips, ITool t)
        {
            // Brushes has no curve-panel twin and is not forwarded to splineToolsControl.
            CheckBoxTwin.SetToolTips(cbxBrushes, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxBrushes, toolTips);
            mainForm.AddControlToolLink(cbxBrushes, t);
        }

        private void cbxMove_Click(object sender, EventArgs e)
        {
            // StreamLine buttons call the engine on modelDesigner directly. The mesh and curve
            // versions of a button call the same Activate method.
            graphicWindow.modelDesigner.streamLineEngine.ActivateMoveStreamLineTool();
        }

        private void cbxRotate_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateRotateStreamLineTool();
        }

        private void cbxScale_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateScaleStreamLineTool();
        }

        private void cbxTweak_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateTweakStreamLineTool();
        }

        private void cbxMoveSpline_Click(object sender, EventArgs e)
        {
            // Curve-panel twin of cbxMove_Click, with an identical call.
            graphicWindow.modelDesigner.streamLineEngine.ActivateMoveStreamLineTool();
        }

        private void cbxRotateSpline_Click(object sender, EventArgs e)
        {
            // Curve-panel twin of cbxRotate_Click.
            graphicWindow.modelDesigner.streamLineEngine.ActivateRotateStreamLineTool();
        }

        private void cbxScaleSpline_Click(object sender, EventArgs e)
        {
            // Curve-panel twin of cbxScale_Click.
            graphicWindow.modelDesigner.streamLineEngine.ActivateScaleStreamLineTool();
        }

        private void cbxTweakSpline_Click(object sender, EventArgs e)
        {
            // Curve-panel twin of cbxTweak_Click.
            graphicWindow.modelDesigner.streamLineEngine.ActivateTweakStreamLineTool();
        }

        private void cbxSelectionTools_Click(object sender, EventArgs e)
        {
            // cbxSelectionToolsSpline_Click below makes the same call.
            graphicWindow.modelDesigner.streamLineEngine.ActivateSelectionToolsStreamLineTool();
        }

        private void cbxStrDrawMesh_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateDrawMeshStreamLineTool();
        }

        private void cbxSelectionToolsSpline_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateSelectionToolsStreamLineTool();
        }

        private void cbxStrDrawMeshSpline_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateDrawMeshStreamLineTool();
        }

        private void cbxStrExtrude_Click(object sender, EventArgs e)
        {
            // Mesh-panel only. None of the Extrude, Chamfer, Cut or NormalMove StreamLine buttons
            // has a curve twin.
            graphicWindow.modelDesigner.streamLineEngine.ActivateExtrudeStreamLineTool();
        }

        private void cbxStrChamfer_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateChamferStreamLineTool();
        }

        private void cbxStrCut_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateCutStreamLineTool();
        }

        private void cbxStrNormalMove_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateNormalMoveStreamLineTool();
        }

        public void SetStrlExtrudeToolTips(String toolTips, ITool t)
        {
            // This setter and the next four link a single mesh-panel button and do not forward to
            // splineToolsControl.
            CheckBoxTwin.SetToolTips(cbxStrExtrude, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrExtrude, toolTips);
            mainForm.AddControlToolLink(cbxStrExtrude, t);
        }

        public void SetStrlChamferToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrChamfer, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrChamfer, toolTips);
            mainForm.AddControlToolLink(cbxStrChamfer, t);
        }

        public void SetStrlCutToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrCut, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrCut, toolTips);
            mainForm.AddControlToolLink(cbxStrCut, t);
        }

        public void SetStrlNormalMoveToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrNormalMove, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrNormalMove, toolTips);
            mainForm.AddControlToolLink(cbxStrNormalMove, t);
        }

        public void SetStrlLocalTweakToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxLocalTweak, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxLocalTweak, toolTips);
            mainForm.AddControlToolLink(cbxLocalTweak, t);
        }

        private void cbxStrSTools_Click(object sender, EventArgs e)
        {
            // cbxStrSTools shows the text "Weld". The next three handlers serve the buttons
            // showing "Create/Snap", "Slide" and "Relax/NormalMov".
            graphicWindow.modelDesigner.streamLineEngine.ActivateVertexSStreamLineTool();
        }

        private void cbxStrDTools_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateVertexDStreamLineTool();
        }

        private void cbxStrGTools_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateVertexGStreamLineTool();
        }

        private void cbxStrHTools_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateVertexHStreamLineTool();
        }

        public void SetStrlSToolTips(String toolTips, ITool t)
        {
            // Targets cbxStrSTools. The D, G and H setters that follow have the same shape for
            // their buttons.
            CheckBoxTwin.SetToolTips(cbxStrSTools, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrSTools, toolTips);
            mainForm.AddControlToolLink(cbxStrSTools, t);
        }

        public void SetStrlDToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrDTools, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrDTools, toolTips);
            mainForm.AddControlToolLink(cbxStrDTools, t);
        }

        public void SetStrlGToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrGTools, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrGTools, toolTips);
            mainForm.AddControlToolLink(cbxStrGTools, t);
        }

        public void SetStrlHToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxStrHTools, toolTip1, toolTips);
            toolTip1.SetToolTip(cbxStrHTools, toolTips);
            mainForm.AddControlToolLink(cbxStrHTools, t);
        }

        private void cbxBrushes_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateBrushesStreamLineTool();
        }

        private void cbxLocalTweak_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.streamLineEngine.ActivateLocalTweakStreamLineTool();
        }

        private void cbxDiscloseCurve_Click(object sender, EventArgs e)
        {
            // Passes sender and event args straight to modelDesigner's handler of the same name,
            // which does the curve work. Naturalize, zero tangent and reverse order are forwarded
            // the same way.
            graphicWindow.modelDesigner.cbxDiscloseCurve_Click(sender, e);
        }

        private void cbxNaturalize_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.cbxNaturalize_Click(sender, e);
        }

        private void cbxNaturalizeAll_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.cbxNaturalizeAll_Click(sender, e);
        }

        private void cbxSelectSharpVertices_Click(object sender, EventArgs e)
        {
            // Wired to the hidden "Select Sharp Vertices" button.
            graphicWindow.modelDesigner.SelectSharpCurvePoints();
        }

        private void cbxZeroInTagent_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.cbxZeroInTagent_Click(sender, e);
        }

        private void cbxZeroOutTagent_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.cbxZeroOutTagent_Click(sender, e);
        }

        private void cbxReverseOrder_Click(object sender, EventArgs e)
        {
            graphicWindow.modelDesigner.cbxReverseOrder_Click(sender, e);
        }

        private void cbxSwitchCurveStyle_CheckedChanged(object sender, EventArgs e)
        {
            // Triggered on every change of Checked, including changes made by code, and each
            // change clicks the form's toggle menu item once.
            mainForm.mnuModelingToggleSplineType.PerformClick();
        }

        private void cbxDeleteCurvePoints_Click(object sender, EventArgs e)
        {
            // The same button deletes different things by mode: in body mode it removes the
            // selected item through OnInfoRemoveItem, and in any other object mode it deletes
            // curve points.
            if (graphicWindow.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body)
            {
                graphicWindow.modelDesigner.OnInfoRemoveItem();
            }
            else
            {
                graphicWindow.modelDesigner.cbxDeleteCurvePoints_Click(sender, e);
            }
        }

        private void gbxMod_Paint(object sender, PaintEventArgs e)
        {
        }

        private void gbxCurve_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void cbxJoinSplines_Click(object sender, EventArgs e)
        {
            // Joins splines through modelDesigner directly, with no delegate.
            graphicWindow.modelDesigner.JoinSplines();
        }

        public void SetJoinSplinesToolTips(String toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(cbxJoinSplines, toolTip1, toolTips);
            // Forwards to splineToolsControl before setting its own tooltip. The result is the
            // same as the other setters; only the order differs.
            mainForm.splineToolsControl.SetJoinSplinesToolTips(toolTips, t);
            toolTip1.SetToolTip(cbxJoinSplines, toolTips);
            mainForm.AddControlToolLink(cbxJoinSplines, t);
        }

        private void cbxSplitSpline_Click(object sender, EventArgs e)
        {
            // Calls modelDesigner.BreakCurve. The mesh panel's "Split" button uses the breakVertex
            // delegate instead.
            graphicWindow.modelDesigner.BreakCurve();
        }

        public void SetSplineSplitToolTips(String toolTips, ITool t)
        {
            // Same steps as SetJoinSplinesToolTips, for the curve panel's "Split" button.
            CheckBoxTwin.SetToolTips(cbxSplitSpline, toolTip1, toolTips);
            mainForm.splineToolsControl.SetSplineSplitToolTips(toolTips, t);
            toolTip1.SetToolTip(cbxSplitSpline, toolTips);
            mainForm.AddControlToolLink(cbxSplitSpline, t);
        }
    }
} // namespace
