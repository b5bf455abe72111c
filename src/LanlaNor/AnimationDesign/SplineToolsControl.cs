/*
 * Builds a side panel of flat, button-style check boxes for spline work. These boxes start spline
 * and stream-line tools, run one-shot spline commands, and edit spline display and auto-naturalize
 * settings that the model designer holds. The constructor lays the controls out, wraps most
 * buttons in CheckBoxTwin with the main form's mouse handlers, and leaves the rest of the setup to
 * the Load event. On Load, the settings boxes are filled from the model designer, seventeen mode
 * boxes are paired with boxes on the body and vertex mod panels so their checked states mirror
 * each other, and the button rows are respaced. Click handlers forward to the model designer or
 * its stream-line engine, and the public tooltip setters let other code attach a tooltip text and
 * a tool to each button.
 */
namespace LanlaNor.AnimationDesign
{
	using LanlaNor;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class SplineToolsControl : UserControl
	{
		/// <summary>
		/// Called by the Copy Curve button's click handler. The owner assigns it, and a click does
		/// nothing while it is null.
		/// </summary>
		public CopyCurve copyCurve;
		/// <summary>
		/// Called by the Paste Curve button's click handler, with the same null rule as copyCurve:
		/// nothing happens until the owner assigns it.
		/// </summary>
		public PasteCurve pasteCurve;
		private IContainer components;
		/// <summary>
		/// Form passed to the constructor. It supplies the graphic window, the mouse handlers given
		/// to every CheckBoxTwin, the control-to-tool links and the spline-type menu item.
		/// </summary>
		private AnimationDesignForm mainForm;
		private Panel gbxMod;
		/// <summary>
		/// Created on the components container, so Dispose releases it along with the container;
		/// every tooltip setter below writes into it.
		/// </summary>
		private ToolTip toolTip1;
		/// <summary>
		/// Holds every tool button and the settings panel. SetEnabled switches only this panel,
		/// which greys out all of its children while gbxMod itself stays enabled.
		/// </summary>
		private Panel gbxCurve;
		public CheckBox cbxSelectionToolsSpline;
		public CheckBox cbxScaleSpline;
		private Label label2;
		public CheckBox cbxMoveSpline;
		public CheckBox cbxLathe;
		public CheckBox cbxRotateSpline;
		public CheckBox cbxCurveSlide;
		public CheckBox cbxStrDrawMeshSpline;
		public CheckBox cbxAddCurvePoint;
		public CheckBox cbxTweakSpline;
		public CheckBox cbxLoft;
		public CheckBox cbxInsertCurvePoint;
		public CheckBox cbxTube;
		private Label label7;
		public CheckBox cbxLatheSimple;
		public CheckBox cbxTangent;
		public CheckBox cbxDiscloseCurve;
		public CheckBox cbxSelectSharpVertices;
		public CheckBox cbxMoveCurvePoint;
		private Label label6;
		public CheckBox cbxFlip;
		public CheckBox cbxDeleteCurvePoints;
		public CheckBox cbxReverseOrder;
		public CheckBox cbxZeroOutTagent;
		public CheckBox cbxZeroInTagent;
		public CheckBox cbxNaturalize;
		public Button btnSplinVertexCopy;
		public Button btnSplinVertexPaste;
		/// <summary>
		/// Two-way map filled by BuildCheckConnections. Each of the seventeen local mode boxes maps
		/// to its partner on the body or vertex mod panel, and each partner maps back, so
		/// cbx_CheckedChanged can find the other side from whichever box raised the event.
		/// </summary>
		private Hashtable tb_cbxM_cbxN = new Hashtable();
		public CheckBox cbxSwitchCurveStyle;
		public CheckBox cbxNaturalizeAll;
		public CheckBox cbxSplineChamfer;
		public CheckBox cbxCicleRect;
		public CheckBox cbxSplineExtrude;
		public CheckBox cbxSplineTube;
		public CheckBox cbxSplineMeshCut;
		public CheckBox cbxSplinePolygon;
		public CheckBox cbxSplineSurface;
		public CheckBox cbxSplinePatch;
		public CheckBox cbxOffsetSpline;
		public CheckBox cbxRefineSpline;
		public CheckBox cbxJoinSplines;
		public CheckBox cbxCreateSpline;
		private Panel panel1;
		public CheckBox cbxAutoSpace;
		public CheckBox cbxAutoDepth;
		public CheckBox cbxShowTangentFlow;
		public CheckBox cbxAutoTangentSelectedAndAdjcent;
		public CheckBox cbxAutoTangentSelected;
		public CheckBox cbxAutoTangentWhole;
		private Panel panel2;
		public CheckBox cbxSpline;
		public CheckBox cbxShowPtsInVertexModeOnly;
		public CheckBox cbxShowUnselectedSplinePoints;
		public CheckBox cbxSplitSpline;
		private Label label1;

		/// <summary>
		/// Casts the form's graphic window on every access. If the main form holds a window of
		/// another type, this throws InvalidCastException, and so does every handler that reaches
		/// modelDesigner through it.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}

		/// <summary>
		/// InitializeComponent must run first because every CheckBoxTwin below wraps a control it
		/// creates. mainForm must be stored before the twins are built, because their mouse
		/// handlers are read from it and a null field would throw. The list c exists only so
		/// ResetBorderSize can be called on each twin once GraphicForm.SmoothControls has restyled
		/// the panel.
		/// </summary>
		public SplineToolsControl(AnimationDesignForm mainForm)
		{
			this.InitializeComponent();
			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);
			ArrayList c = new ArrayList();

			// Each twin receives the control, false, an optional click handler, and the main
			// form's mouse-down and mouse-up handlers. The command buttons listed first all pass
			// their own click handler.
			c.Add(new CheckBoxTwin(this.cbxDiscloseCurve, false, new EventHandler(this.cbxDiscloseCurve_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplitSpline, false, new EventHandler(this.cbxSplitSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxNaturalize, false, new EventHandler(this.cbxNaturalize_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxNaturalizeAll, false, new EventHandler(this.cbxNaturalizeAll_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSelectSharpVertices, false, new EventHandler(this.cbxSelectSharpVertices_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxJoinSplines, false, new EventHandler(this.cbxJoinSplines_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxZeroInTagent, false, new EventHandler(this.cbxZeroInTagent_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxZeroOutTagent, false, new EventHandler(this.cbxZeroOutTagent_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxReverseOrder, false, new EventHandler(this.cbxReverseOrder_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.btnSplinVertexCopy, false, new EventHandler(this.btnSplinVertexCopy_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxDeleteCurvePoints, false, new EventHandler(this.cbxDeleteCurvePoints_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.btnSplinVertexPaste, false, new EventHandler(this.btnSplinVertexPast_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// The mode boxes from here through Tube pass a null click handler. In the designer
			// they keep the default AutoCheck, so a click toggles their checked state, which
			// BuildCheckConnections later mirrors to the body and vertex panels.
			c.Add(new CheckBoxTwin(this.cbxSpline, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxAddCurvePoint, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxFlip, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxInsertCurvePoint, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxMoveCurvePoint, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxTangent, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxLathe, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxCurveSlide, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxLatheSimple, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxLoft, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxTube, false, (EventHandler)null, new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// From here the stream-line tool buttons pass click handlers again. They have
			// AutoCheck off in the designer, so a click runs the handler without toggling the box.
			c.Add(new CheckBoxTwin(this.cbxSelectionToolsSpline, false, new EventHandler(this.cbxSelectionToolsSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxStrDrawMeshSpline, false, new EventHandler(this.cbxStrDrawMeshSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxMoveSpline, false, new EventHandler(this.cbxMoveSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxScaleSpline, false, new EventHandler(this.cbxScaleSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxRotateSpline, false, new EventHandler(this.cbxRotateSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxTweakSpline, false, new EventHandler(this.cbxTweakSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplineChamfer, false, new EventHandler(this.cbxSplineChamfer_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxCicleRect, false, new EventHandler(this.cbxCicleRect_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplineExtrude, false, new EventHandler(this.cbxSplineExtrude_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplineTube, false, new EventHandler(this.cbxSplineTube_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplineMeshCut, false, new EventHandler(this.cbxSplineMeshCut_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplinePolygon, false, new EventHandler(this.cbxSplinePolygon_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplineSurface, false, new EventHandler(this.cbxSplineSurface_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxSplinePatch, false, new EventHandler(this.cbxSplinePatch_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxRefineSpline, false, new EventHandler(this.cbxRefineSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxOffsetSpline, false, new EventHandler(this.cbxOffsetSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			c.Add(new CheckBoxTwin(this.cbxCreateSpline, false, new EventHandler(this.cbxCreateSpline_Click), new MouseEventHandler(this.mainForm.OnToolControlMouseDown), new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));

			// Restyles the whole control tree before the loop below, so each twin's
			// ResetBorderSize is applied after the smoothing and is not overwritten by it.
			GraphicForm.SmoothControls(this);

			foreach (object obj1 in c)
			{
				((CheckBoxTwin)obj1).ResetBorderSize();
			}
			// Registers this panel's tooltip object with AbstractGraphicWindow, so tooltips set
			// later through toolTip1 belong to the shared set.
			AbstractGraphicWindow.AddToolTipControl(this.toolTip1);

			// Marks controls for GraphicForm's layout helpers. The three long-label check boxes
			// get FixedLableLengthTag, and the auto-naturalize group panel2 gets
			// ValueBarTagMiddle.
			cbxAutoSpace.Tag = GraphicForm.FixedLableLengthTag;
			cbxAutoTangentSelectedAndAdjcent.Tag = GraphicForm.FixedLableLengthTag;
			cbxShowPtsInVertexModeOnly.Tag = GraphicForm.FixedLableLengthTag;
			panel2.Tag = GraphicForm.ValueBarTagMiddle;

			// The remaining setup waits for Load, because it reads graphicWindow.modelDesigner and
			// the other mod panels through mainForm rather than anything the constructor built.
			Load += SplineToolsControl_Load;
		}

		/// <summary>
		/// Enables or disables every tool button and setting at once by switching their common
		/// parent panel.
		/// </summary>
		public void SetEnabled(bool enabled)
		{
			gbxCurve.Enabled = enabled;
		}

		/// <summary>
		/// Steps run in a fixed order: refresh the controls, pair the twin boxes, load the
		/// settings, then respace the rows. Each Checked assignment that actually changes a box
		/// raises that box's CheckedChanged handler, which writes the same value straight back to
		/// the model designer property it was just read from.
		/// </summary>
		private void SplineToolsControl_Load(object sender, EventArgs e)
		{
			GraphicForm.RefereshControls(sender, e);

			this.BuildCheckConnections();

			cbxAutoDepth.Checked = this.graphicWindow.modelDesigner.AutoDepthInSplineCreation;
			cbxAutoSpace.Checked = this.graphicWindow.modelDesigner.AutoSetNewSplinePointSpaceInfo;
			cbxAutoTangentWhole.Checked = this.graphicWindow.modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming;
			cbxAutoTangentSelected.Checked = this.graphicWindow.modelDesigner.AutoNaturalizeOnSplinePointTransforming;
			cbxAutoTangentSelectedAndAdjcent.Checked = this.graphicWindow.modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming;
			cbxShowTangentFlow.Checked = this.graphicWindow.modelDesigner.ShowTangentFlow;
			cbxShowPtsInVertexModeOnly.Checked = this.graphicWindow.modelDesigner.ShowSplinePointsInVertexModeOnly;
			cbxShowUnselectedSplinePoints.Checked = this.graphicWindow.modelDesigner.ShowUnselectedSplinePoints;
			// Runs last, after RefereshControls, so the row pitch and positions are taken from the
			// controls as they stand once refreshed.
			this.TidyUpSapcing();
		}

		/// <summary>
		/// The gap between the Spline and Offset Spline buttons is used as the row pitch for all
		/// groups; with the designer positions, 0x133 − 0x11b = 24 pixels. Each call passes one
		/// column of a button group in top-to-bottom order. For example, the left command column
		/// Naturalize, Split, Zero In, Copy, Reverse sits at Y 351, 375, 399, 423 and 447, already
		/// 24 apart. The two-item groups are the Move/Rotate and Scale/Tweak stream-line columns.
		/// </summary>
		private void TidyUpSapcing()
		{
			// Read from the live controls rather than a constant, so moving either button in the
			// designer changes the pitch for every group below.
			int difference = cbxOffsetSpline.Location.Y - cbxSpline.Location.Y;

			GraphicForm.SpacingCtrolsVertically(difference, cbxNaturalize, cbxSplitSpline, cbxZeroInTagent, btnSplinVertexCopy, cbxReverseOrder);
			GraphicForm.SpacingCtrolsVertically(difference, cbxDeleteCurvePoints, cbxDiscloseCurve, cbxZeroOutTagent, btnSplinVertexPaste, cbxJoinSplines);
			GraphicForm.SpacingCtrolsVertically(difference, cbxAddCurvePoint, cbxInsertCurvePoint, cbxMoveCurvePoint, cbxLathe, cbxLatheSimple);
			GraphicForm.SpacingCtrolsVertically(difference, cbxFlip, cbxTangent, cbxCurveSlide, cbxLoft, cbxTube);
			GraphicForm.SpacingCtrolsVertically(difference, cbxMoveSpline, cbxRotateSpline);
			GraphicForm.SpacingCtrolsVertically(difference, cbxScaleSpline, cbxTweakSpline);
			GraphicForm.SpacingCtrolsVertically(difference, cbxSplineChamfer, cbxSplineExtrude, cbxSplineMeshCut, cbxSplineSurface);
			GraphicForm.SpacingCtrolsVertically(difference, cbxRefineSpline, cbxSplineTube, cbxSplinePolygon, cbxSplinePatch);
		}

		/// <summary>
		/// Releases the components container, and with it toolTip1, only on an explicit dispose,
		/// then lets the base control dispose its child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout of the panel, 0xd3 by 0x335 pixels. Command and stream-line buttons have
		/// AutoCheck off, while the mode boxes keep it on. Create Spline, Select Sharp Vertices and
		/// Naturalize All are created hidden, with Naturalize All at a negative x.
		/// cbxSwitchCurveStyle is a plain check box, and the Paste button starts with a "+Ctrl"
		/// tooltip that SetSplineVertexPasteCurveToolTips replaces.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.gbxMod = new Panel();
			this.gbxCurve = new Panel();
			this.label1 = new Label();
			this.cbxSplitSpline = new CheckBox();
			this.cbxSpline = new CheckBox();
			this.panel1 = new Panel();
			this.cbxShowUnselectedSplinePoints = new CheckBox();
			this.cbxShowPtsInVertexModeOnly = new CheckBox();
			this.panel2 = new Panel();
			this.cbxAutoTangentWhole = new CheckBox();
			this.cbxAutoTangentSelected = new CheckBox();
			this.cbxAutoTangentSelectedAndAdjcent = new CheckBox();
			this.cbxShowTangentFlow = new CheckBox();
			this.cbxAutoSpace = new CheckBox();
			this.cbxAutoDepth = new CheckBox();
			this.cbxCreateSpline = new CheckBox();
			this.cbxJoinSplines = new CheckBox();
			this.cbxRefineSpline = new CheckBox();
			this.cbxOffsetSpline = new CheckBox();
			this.cbxSplinePatch = new CheckBox();
			this.cbxSplineSurface = new CheckBox();
			this.cbxSplinePolygon = new CheckBox();
			this.cbxSplineMeshCut = new CheckBox();
			this.cbxSplineTube = new CheckBox();
			this.cbxSplineExtrude = new CheckBox();
			this.cbxCicleRect = new CheckBox();
			this.cbxSplineChamfer = new CheckBox();
			this.cbxSelectionToolsSpline = new CheckBox();
			this.cbxScaleSpline = new CheckBox();
			this.label2 = new Label();
			this.cbxMoveSpline = new CheckBox();
			this.cbxLathe = new CheckBox();
			this.cbxRotateSpline = new CheckBox();
			this.cbxCurveSlide = new CheckBox();
			this.cbxStrDrawMeshSpline = new CheckBox();
			this.cbxAddCurvePoint = new CheckBox();
			this.cbxTweakSpline = new CheckBox();
			this.cbxLoft = new CheckBox();
			this.cbxInsertCurvePoint = new CheckBox();
			this.cbxTube = new CheckBox();
			this.label7 = new Label();
			this.cbxLatheSimple = new CheckBox();
			this.cbxTangent = new CheckBox();
			this.cbxDiscloseCurve = new CheckBox();
			this.cbxSelectSharpVertices = new CheckBox();
			this.cbxMoveCurvePoint = new CheckBox();
			this.label6 = new Label();
			this.cbxFlip = new CheckBox();
			this.cbxDeleteCurvePoints = new CheckBox();
			this.cbxReverseOrder = new CheckBox();
			this.cbxZeroOutTagent = new CheckBox();
			this.cbxZeroInTagent = new CheckBox();
			this.cbxNaturalize = new CheckBox();
			this.btnSplinVertexCopy = new Button();
			this.btnSplinVertexPaste = new Button();
			this.cbxSwitchCurveStyle = new CheckBox();
			this.cbxNaturalizeAll = new CheckBox();
			this.toolTip1 = new ToolTip(this.components);
			this.gbxMod.SuspendLayout();
			this.gbxCurve.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			base.SuspendLayout();
			this.gbxMod.Controls.Add(this.gbxCurve);
			this.gbxMod.Location = new Point(0, 0);
			this.gbxMod.Name = "gbxMod";
			this.gbxMod.Size = new Size(0xd3, 0x332);
			this.gbxMod.TabIndex = 0x34;
			this.gbxCurve.Controls.Add(this.label1);
			this.gbxCurve.Controls.Add(this.cbxSplitSpline);
			this.gbxCurve.Controls.Add(this.cbxSpline);
			this.gbxCurve.Controls.Add(this.panel1);
			this.gbxCurve.Controls.Add(this.cbxCreateSpline);
			this.gbxCurve.Controls.Add(this.cbxJoinSplines);
			this.gbxCurve.Controls.Add(this.cbxRefineSpline);
			this.gbxCurve.Controls.Add(this.cbxOffsetSpline);
			this.gbxCurve.Controls.Add(this.cbxSplinePatch);
			this.gbxCurve.Controls.Add(this.cbxSplineSurface);
			this.gbxCurve.Controls.Add(this.cbxSplinePolygon);
			this.gbxCurve.Controls.Add(this.cbxSplineMeshCut);
			this.gbxCurve.Controls.Add(this.cbxSplineTube);
			this.gbxCurve.Controls.Add(this.cbxSplineExtrude);
			this.gbxCurve.Controls.Add(this.cbxCicleRect);
			this.gbxCurve.Controls.Add(this.cbxSplineChamfer);
			this.gbxCurve.Controls.Add(this.cbxSelectionToolsSpline);
			this.gbxCurve.Controls.Add(this.cbxScaleSpline);
			this.gbxCurve.Controls.Add(this.label2);
			this.gbxCurve.Controls.Add(this.cbxMoveSpline);
			this.gbxCurve.Controls.Add(this.cbxLathe);
			this.gbxCurve.Controls.Add(this.cbxRotateSpline);
			this.gbxCurve.Controls.Add(this.cbxCurveSlide);
			this.gbxCurve.Controls.Add(this.cbxStrDrawMeshSpline);
			this.gbxCurve.Controls.Add(this.cbxAddCurvePoint);
			this.gbxCurve.Controls.Add(this.cbxTweakSpline);
			this.gbxCurve.Controls.Add(this.cbxLoft);
			this.gbxCurve.Controls.Add(this.cbxInsertCurvePoint);
			this.gbxCurve.Controls.Add(this.cbxTube);
			this.gbxCurve.Controls.Add(this.label7);
			this.gbxCurve.Controls.Add(this.cbxLatheSimple);
			this.gbxCurve.Controls.Add(this.cbxTangent);
			this.gbxCurve.Controls.Add(this.cbxDiscloseCurve);
			this.gbxCurve.Controls.Add(this.cbxSelectSharpVertices);
			this.gbxCurve.Controls.Add(this.cbxMoveCurvePoint);
			this.gbxCurve.Controls.Add(this.label6);
			this.gbxCurve.Controls.Add(this.cbxFlip);
			this.gbxCurve.Controls.Add(this.cbxDeleteCurvePoints);
			this.gbxCurve.Controls.Add(this.cbxReverseOrder);
			this.gbxCurve.Controls.Add(this.cbxZeroOutTagent);
			this.gbxCurve.Controls.Add(this.cbxZeroInTagent);
			this.gbxCurve.Controls.Add(this.cbxNaturalize);
			this.gbxCurve.Controls.Add(this.btnSplinVertexCopy);
			this.gbxCurve.Controls.Add(this.btnSplinVertexPaste);
			this.gbxCurve.Controls.Add(this.cbxSwitchCurveStyle);
			this.gbxCurve.Controls.Add(this.cbxNaturalizeAll);
			this.gbxCurve.Location = new Point(0, 0);
			this.gbxCurve.Name = "gbxCurve";
			this.gbxCurve.Size = new Size(0xd3, 0x32f);
			this.gbxCurve.TabIndex = 0x38;
			this.label1.Location = new Point(1, 0x10b);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0x65, 13);
			this.label1.TabIndex = 0xef;
			this.label1.Text = "Create";
			this.cbxSplitSpline.Appearance = Appearance.Button;
			this.cbxSplitSpline.AutoCheck = false;
			this.cbxSplitSpline.FlatStyle = FlatStyle.Flat;
			this.cbxSplitSpline.Location = new Point(4, 0x177);
			this.cbxSplitSpline.Name = "cbxSplitSpline";
			this.cbxSplitSpline.Size = new Size(100, 0x17);
			this.cbxSplitSpline.TabIndex = 238;
			this.cbxSplitSpline.Text = "Split";
			this.cbxSplitSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplitSpline.Click += new EventHandler(this.cbxSplitSpline_Click);
			this.cbxSpline.Appearance = Appearance.Button;
			this.cbxSpline.FlatStyle = FlatStyle.Flat;
			this.cbxSpline.Location = new Point(4, 0x11b);
			this.cbxSpline.Name = "cbxSpline";
			this.cbxSpline.Size = new Size(100, 0x17);
			this.cbxSpline.TabIndex = 0xed;
			this.cbxSpline.Text = "Spline";
			this.cbxSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.panel1.BorderStyle = BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.cbxShowUnselectedSplinePoints);
			this.panel1.Controls.Add(this.cbxShowPtsInVertexModeOnly);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.cbxShowTangentFlow);
			this.panel1.Controls.Add(this.cbxAutoSpace);
			this.panel1.Controls.Add(this.cbxAutoDepth);
			this.panel1.Location = new Point(5, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(200, 0xe9);
			this.panel1.TabIndex = 0xec;
			this.cbxShowUnselectedSplinePoints.AutoSize = true;
			this.cbxShowUnselectedSplinePoints.Location = new Point(10, 210);
			this.cbxShowUnselectedSplinePoints.Name = "cbxShowUnselectedSplinePoints";
			this.cbxShowUnselectedSplinePoints.Size = new Size(0xb5, 0x11);
			this.cbxShowUnselectedSplinePoints.TabIndex = 0x91;
			this.cbxShowUnselectedSplinePoints.Text = "Show Unselected Spline's Points";
			this.cbxShowUnselectedSplinePoints.CheckedChanged += new EventHandler(this.cbxShowUnselectedSplinePoints_CheckedChanged);
			this.cbxShowPtsInVertexModeOnly.Location = new Point(10, 0xaf);
			this.cbxShowPtsInVertexModeOnly.Name = "cbxShowPtsInVertexModeOnly";
			this.cbxShowPtsInVertexModeOnly.Size = new Size(0xa9, 0x20);
			this.cbxShowPtsInVertexModeOnly.TabIndex = 0x90;
			this.cbxShowPtsInVertexModeOnly.Text = "Show spline points in vertex mode only";
			this.cbxShowPtsInVertexModeOnly.CheckedChanged += new EventHandler(this.cbxShowPtsInVertexModeOnly_CheckedChanged);
			this.panel2.BorderStyle = BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.cbxAutoTangentWhole);
			this.panel2.Controls.Add(this.cbxAutoTangentSelected);
			this.panel2.Controls.Add(this.cbxAutoTangentSelectedAndAdjcent);
			this.panel2.Location = new Point(3, 0x40);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(0xc0, 0x54);
			this.panel2.TabIndex = 0x35;
			this.cbxAutoTangentWhole.AutoSize = true;
			this.cbxAutoTangentWhole.Location = new Point(6, 4);
			this.cbxAutoTangentWhole.Name = "cbxAutoTangentWhole";
			this.cbxAutoTangentWhole.Size = new Size(0x9d, 0x11);
			this.cbxAutoTangentWhole.TabIndex = 140;
			this.cbxAutoTangentWhole.Text = "Auto naturalize whole spline";
			this.cbxAutoTangentWhole.CheckedChanged += new EventHandler(this.cbxAutoTangentWhole_CheckedChanged);
			this.cbxAutoTangentSelected.AutoSize = true;
			this.cbxAutoTangentSelected.Location = new Point(6, 28);
			this.cbxAutoTangentSelected.Name = "cbxAutoTangentSelected";
			this.cbxAutoTangentSelected.Size = new Size(0xaa, 0x11);
			this.cbxAutoTangentSelected.TabIndex = 0x8d;
			this.cbxAutoTangentSelected.Text = "Auto naturalize selected points";
			this.cbxAutoTangentSelected.CheckedChanged += new EventHandler(this.cbxAutoTangentSelected_CheckedChanged);
			this.cbxAutoTangentSelectedAndAdjcent.Location = new Point(6, 46);
			this.cbxAutoTangentSelectedAndAdjcent.Name = "cbxAutoTangentSelectedAndAdjcent";
			this.cbxAutoTangentSelectedAndAdjcent.Size = new Size(0xaf, 40);
			this.cbxAutoTangentSelectedAndAdjcent.TabIndex = 0x8e;
			this.cbxAutoTangentSelectedAndAdjcent.Text = "Auto naturalize selected points and adj points";
			this.cbxAutoTangentSelectedAndAdjcent.CheckedChanged += new EventHandler(this.cbxAutoTangentSelectedAndAdjcent_CheckedChanged);
			this.cbxShowTangentFlow.AutoSize = true;
			this.cbxShowTangentFlow.Location = new Point(10, 156);
			this.cbxShowTangentFlow.Name = "cbxShowTangentFlow";
			this.cbxShowTangentFlow.Size = new Size(0x90, 0x11);
			this.cbxShowTangentFlow.TabIndex = 0x8f;
			this.cbxShowTangentFlow.Text = "Show spline tangent flow";
			this.cbxShowTangentFlow.CheckedChanged += new EventHandler(this.cbxShowTangentFlow_CheckedChanged);
			this.cbxAutoSpace.Location = new Point(10, 0x16);
			this.cbxAutoSpace.Name = "cbxAutoSpace";
			this.cbxAutoSpace.Size = new Size(0xaf, 0x27);
			this.cbxAutoSpace.TabIndex = 0x8b;
			this.cbxAutoSpace.Text = "Auto set new spline point space info";
			this.cbxAutoSpace.CheckedChanged += new EventHandler(this.cbxAutoSpace_CheckedChanged);
			this.cbxAutoDepth.AutoSize = true;
			this.cbxAutoDepth.Location = new Point(10, 4);
			this.cbxAutoDepth.Name = "cbxAutoDepth";
			this.cbxAutoDepth.Size = new Size(0xa1, 0x11);
			this.cbxAutoDepth.TabIndex = 0x8a;
			this.cbxAutoDepth.Text = "Auto depth In spline creation";
			this.cbxAutoDepth.CheckedChanged += new EventHandler(this.cbxAutoDepth_CheckedChanged);
			this.cbxCreateSpline.Appearance = Appearance.Button;
			this.cbxCreateSpline.AutoCheck = false;
			this.cbxCreateSpline.FlatStyle = FlatStyle.Flat;
			this.cbxCreateSpline.Location = new Point(0x93, 0x26b);
			this.cbxCreateSpline.Name = "cbxCreateSpline";
			this.cbxCreateSpline.Size = new Size(100, 0x17);
			this.cbxCreateSpline.TabIndex = 0xeb;
			this.cbxCreateSpline.Text = "Create Spline";
			this.cbxCreateSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxCreateSpline.Visible = false;
			this.cbxCreateSpline.Click += new EventHandler(this.cbxCreateSpline_Click);
			this.cbxJoinSplines.Appearance = Appearance.Button;
			this.cbxJoinSplines.AutoCheck = false;
			this.cbxJoinSplines.FlatStyle = FlatStyle.Flat;
			this.cbxJoinSplines.Location = new Point(0x6a, 0x1bf);
			this.cbxJoinSplines.Name = "cbxJoinSplines";
			this.cbxJoinSplines.Size = new Size(100, 0x17);
			this.cbxJoinSplines.TabIndex = 0xea;
			this.cbxJoinSplines.Text = "Join Splines";
			this.cbxJoinSplines.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxJoinSplines.Click += new EventHandler(this.cbxJoinSplines_Click);
			this.cbxRefineSpline.Appearance = Appearance.Button;
			this.cbxRefineSpline.AutoCheck = false;
			this.cbxRefineSpline.FlatStyle = FlatStyle.Flat;
			this.cbxRefineSpline.Location = new Point(0x6a, 0x2cd);
			this.cbxRefineSpline.Name = "cbxRefineSpline";
			this.cbxRefineSpline.Size = new Size(100, 0x17);
			this.cbxRefineSpline.TabIndex = 0xe9;
			this.cbxRefineSpline.Text = "Refine Spline";
			this.cbxRefineSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxRefineSpline.Click += new EventHandler(this.cbxRefineSpline_Click);
			this.cbxOffsetSpline.Appearance = Appearance.Button;
			this.cbxOffsetSpline.AutoCheck = false;
			this.cbxOffsetSpline.FlatStyle = FlatStyle.Flat;
			this.cbxOffsetSpline.Location = new Point(4, 0x133);
			this.cbxOffsetSpline.Name = "cbxOffsetSpline";
			this.cbxOffsetSpline.Size = new Size(100, 0x17);
			this.cbxOffsetSpline.TabIndex = 0xe8;
			this.cbxOffsetSpline.Text = "Offset Spline";
			this.cbxOffsetSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxOffsetSpline.Click += new EventHandler(this.cbxOffsetSpline_Click);
			this.cbxSplinePatch.Appearance = Appearance.Button;
			this.cbxSplinePatch.AutoCheck = false;
			this.cbxSplinePatch.FlatStyle = FlatStyle.Flat;
			this.cbxSplinePatch.Location = new Point(0x6a, 0x315);
			this.cbxSplinePatch.Name = "cbxSplinePatch";
			this.cbxSplinePatch.Size = new Size(100, 0x17);
			this.cbxSplinePatch.TabIndex = 0xe7;
			this.cbxSplinePatch.Text = "Spline Patch";
			this.cbxSplinePatch.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplinePatch.Click += new EventHandler(this.cbxSplinePatch_Click);
			this.cbxSplineSurface.Appearance = Appearance.Button;
			this.cbxSplineSurface.AutoCheck = false;
			this.cbxSplineSurface.FlatStyle = FlatStyle.Flat;
			this.cbxSplineSurface.Location = new Point(4, 0x315);
			this.cbxSplineSurface.Name = "cbxSplineSurface";
			this.cbxSplineSurface.Size = new Size(100, 0x17);
			this.cbxSplineSurface.TabIndex = 0xe6;
			this.cbxSplineSurface.Text = "Spline Suface";
			this.cbxSplineSurface.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplineSurface.Click += new EventHandler(this.cbxSplineSurface_Click);
			this.cbxSplinePolygon.Appearance = Appearance.Button;
			this.cbxSplinePolygon.AutoCheck = false;
			this.cbxSplinePolygon.FlatStyle = FlatStyle.Flat;
			this.cbxSplinePolygon.Location = new Point(0x6a, 0x2fd);
			this.cbxSplinePolygon.Name = "cbxSplinePolygon";
			this.cbxSplinePolygon.Size = new Size(100, 0x17);
			this.cbxSplinePolygon.TabIndex = 0xe5;
			this.cbxSplinePolygon.Text = "Spline Polygon";
			this.cbxSplinePolygon.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplinePolygon.Click += new EventHandler(this.cbxSplinePolygon_Click);
			this.cbxSplineMeshCut.Appearance = Appearance.Button;
			this.cbxSplineMeshCut.AutoCheck = false;
			this.cbxSplineMeshCut.FlatStyle = FlatStyle.Flat;
			this.cbxSplineMeshCut.Location = new Point(4, 0x2fd);
			this.cbxSplineMeshCut.Name = "cbxSplineMeshCut";
			this.cbxSplineMeshCut.RightToLeft = RightToLeft.Yes;
			this.cbxSplineMeshCut.Size = new Size(100, 0x17);
			this.cbxSplineMeshCut.TabIndex = 0xe4;
			this.cbxSplineMeshCut.Text = "Mesh Cut";
			this.cbxSplineMeshCut.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplineMeshCut.Click += new EventHandler(this.cbxSplineMeshCut_Click);
			this.cbxSplineTube.Appearance = Appearance.Button;
			this.cbxSplineTube.AutoCheck = false;
			this.cbxSplineTube.FlatStyle = FlatStyle.Flat;
			this.cbxSplineTube.Location = new Point(0x6a, 0x2e5);
			this.cbxSplineTube.Name = "cbxSplineTube";
			this.cbxSplineTube.Size = new Size(100, 0x17);
			this.cbxSplineTube.TabIndex = 0xe3;
			this.cbxSplineTube.Text = "Spline Tube";
			this.cbxSplineTube.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplineTube.Click += new EventHandler(this.cbxSplineTube_Click);
			this.cbxSplineExtrude.Appearance = Appearance.Button;
			this.cbxSplineExtrude.AutoCheck = false;
			this.cbxSplineExtrude.FlatStyle = FlatStyle.Flat;
			this.cbxSplineExtrude.Location = new Point(4, 0x2e5);
			this.cbxSplineExtrude.Name = "cbxSplineExtrude";
			this.cbxSplineExtrude.RightToLeft = RightToLeft.Yes;
			this.cbxSplineExtrude.Size = new Size(100, 0x17);
			this.cbxSplineExtrude.TabIndex = 0xe2;
			this.cbxSplineExtrude.Text = "Extrude";
			this.cbxSplineExtrude.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplineExtrude.Click += new EventHandler(this.cbxSplineExtrude_Click);
			this.cbxCicleRect.Appearance = Appearance.Button;
			this.cbxCicleRect.AutoCheck = false;
			this.cbxCicleRect.FlatStyle = FlatStyle.Flat;
			this.cbxCicleRect.Location = new Point(0x6a, 0x11b);
			this.cbxCicleRect.Name = "cbxCicleRect";
			this.cbxCicleRect.RightToLeft = RightToLeft.Yes;
			this.cbxCicleRect.Size = new Size(100, 0x17);
			this.cbxCicleRect.TabIndex = 0xe1;
			this.cbxCicleRect.Text = "Circle/Rect";
			this.cbxCicleRect.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxCicleRect.Click += new EventHandler(this.cbxCicleRect_Click);
			this.cbxSplineChamfer.Appearance = Appearance.Button;
			this.cbxSplineChamfer.AutoCheck = false;
			this.cbxSplineChamfer.FlatStyle = FlatStyle.Flat;
			this.cbxSplineChamfer.Location = new Point(4, 0x2cd);
			this.cbxSplineChamfer.Name = "cbxSplineChamfer";
			this.cbxSplineChamfer.RightToLeft = RightToLeft.Yes;
			this.cbxSplineChamfer.Size = new Size(100, 0x17);
			this.cbxSplineChamfer.TabIndex = 0xe0;
			this.cbxSplineChamfer.Text = "Chamfer";
			this.cbxSplineChamfer.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSplineChamfer.Click += new EventHandler(this.cbxSplineChamfer_Click);
			this.cbxSelectionToolsSpline.Appearance = Appearance.Button;
			this.cbxSelectionToolsSpline.AutoCheck = false;
			this.cbxSelectionToolsSpline.FlatStyle = FlatStyle.Flat;
			this.cbxSelectionToolsSpline.Location = new Point(4, 0x27b);
			this.cbxSelectionToolsSpline.Name = "cbxSelectionToolsSpline";
			this.cbxSelectionToolsSpline.Size = new Size(100, 0x17);
			this.cbxSelectionToolsSpline.TabIndex = 190;
			this.cbxSelectionToolsSpline.Text = "Selection Tools";
			this.cbxSelectionToolsSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSelectionToolsSpline.Click += new EventHandler(this.cbxSelectionToolsSpline_Click);
			this.cbxScaleSpline.Appearance = Appearance.Button;
			this.cbxScaleSpline.AutoCheck = false;
			this.cbxScaleSpline.FlatStyle = FlatStyle.Flat;
			this.cbxScaleSpline.Location = new Point(0x6a, 0x298);
			this.cbxScaleSpline.Name = "cbxScaleSpline";
			this.cbxScaleSpline.RightToLeft = RightToLeft.Yes;
			this.cbxScaleSpline.Size = new Size(100, 0x17);
			this.cbxScaleSpline.TabIndex = 0xaf;
			this.cbxScaleSpline.Text = "Scale";
			this.cbxScaleSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxScaleSpline.Click += new EventHandler(this.cbxScaleSpline_Click);
			this.label2.Location = new Point(1, 0x26b);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0x65, 13);
			this.label2.TabIndex = 222;
			this.label2.Text = "StreamLine Tools";
			this.cbxMoveSpline.Appearance = Appearance.Button;
			this.cbxMoveSpline.AutoCheck = false;
			this.cbxMoveSpline.FlatStyle = FlatStyle.Flat;
			this.cbxMoveSpline.Location = new Point(4, 0x298);
			this.cbxMoveSpline.Name = "cbxMoveSpline";
			this.cbxMoveSpline.RightToLeft = RightToLeft.Yes;
			this.cbxMoveSpline.Size = new Size(100, 0x17);
			this.cbxMoveSpline.TabIndex = 0xac;
			this.cbxMoveSpline.Text = "Move";
			this.cbxMoveSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxMoveSpline.Click += new EventHandler(this.cbxMoveSpline_Click);
			this.cbxLathe.Appearance = Appearance.Button;
			this.cbxLathe.FlatStyle = FlatStyle.Flat;
			this.cbxLathe.Location = new Point(4, 0x235);
			this.cbxLathe.Name = "cbxLathe";
			this.cbxLathe.Size = new Size(100, 0x17);
			this.cbxLathe.TabIndex = 0x81;
			this.cbxLathe.Text = "Lathe";
			this.cbxLathe.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxRotateSpline.Appearance = Appearance.Button;
			this.cbxRotateSpline.AutoCheck = false;
			this.cbxRotateSpline.FlatStyle = FlatStyle.Flat;
			this.cbxRotateSpline.Location = new Point(4, 688);
			this.cbxRotateSpline.Name = "cbxRotateSpline";
			this.cbxRotateSpline.RightToLeft = RightToLeft.Yes;
			this.cbxRotateSpline.Size = new Size(100, 0x17);
			this.cbxRotateSpline.TabIndex = 0xad;
			this.cbxRotateSpline.Text = "Rotate";
			this.cbxRotateSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxRotateSpline.Click += new EventHandler(this.cbxRotateSpline_Click);
			this.cbxCurveSlide.Appearance = Appearance.Button;
			this.cbxCurveSlide.FlatStyle = FlatStyle.Flat;
			this.cbxCurveSlide.Location = new Point(0x6a, 0x21d);
			this.cbxCurveSlide.Name = "cbxCurveSlide";
			this.cbxCurveSlide.Size = new Size(100, 0x17);
			this.cbxCurveSlide.TabIndex = 0x83;
			this.cbxCurveSlide.Text = "Slide";
			this.cbxCurveSlide.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxStrDrawMeshSpline.Appearance = Appearance.Button;
			this.cbxStrDrawMeshSpline.AutoCheck = false;
			this.cbxStrDrawMeshSpline.FlatStyle = FlatStyle.Flat;
			this.cbxStrDrawMeshSpline.Location = new Point(0x6a, 0x27b);
			this.cbxStrDrawMeshSpline.Name = "cbxStrDrawMeshSpline";
			this.cbxStrDrawMeshSpline.Size = new Size(100, 0x17);
			this.cbxStrDrawMeshSpline.TabIndex = 0xbd;
			this.cbxStrDrawMeshSpline.Text = "DrawMesh";
			this.cbxStrDrawMeshSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxStrDrawMeshSpline.Click += new EventHandler(this.cbxStrDrawMeshSpline_Click);
			this.cbxAddCurvePoint.Appearance = Appearance.Button;
			this.cbxAddCurvePoint.FlatStyle = FlatStyle.Flat;
			this.cbxAddCurvePoint.Location = new Point(4, 0x1ed);
			this.cbxAddCurvePoint.Name = "cbxAddCurvePoint";
			this.cbxAddCurvePoint.Size = new Size(100, 0x17);
			this.cbxAddCurvePoint.TabIndex = 0x87;
			this.cbxAddCurvePoint.Text = "Add";
			this.cbxAddCurvePoint.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxTweakSpline.Appearance = Appearance.Button;
			this.cbxTweakSpline.AutoCheck = false;
			this.cbxTweakSpline.FlatStyle = FlatStyle.Flat;
			this.cbxTweakSpline.Location = new Point(0x6a, 688);
			this.cbxTweakSpline.Name = "cbxTweakSpline";
			this.cbxTweakSpline.RightToLeft = RightToLeft.Yes;
			this.cbxTweakSpline.Size = new Size(100, 0x17);
			this.cbxTweakSpline.TabIndex = 0xae;
			this.cbxTweakSpline.Text = "Tweak";
			this.cbxTweakSpline.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxTweakSpline.Click += new EventHandler(this.cbxTweakSpline_Click);
			this.cbxLoft.Appearance = Appearance.Button;
			this.cbxLoft.FlatStyle = FlatStyle.Flat;
			this.cbxLoft.Location = new Point(0x6a, 0x235);
			this.cbxLoft.Name = "cbxLoft";
			this.cbxLoft.Size = new Size(100, 0x17);
			this.cbxLoft.TabIndex = 0x84;
			this.cbxLoft.Text = "Loft";
			this.cbxLoft.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxInsertCurvePoint.Appearance = Appearance.Button;
			this.cbxInsertCurvePoint.FlatStyle = FlatStyle.Flat;
			this.cbxInsertCurvePoint.Location = new Point(4, 0x205);
			this.cbxInsertCurvePoint.Name = "cbxInsertCurvePoint";
			this.cbxInsertCurvePoint.Size = new Size(100, 0x17);
			this.cbxInsertCurvePoint.TabIndex = 0x88;
			this.cbxInsertCurvePoint.Text = "Insert";
			this.cbxInsertCurvePoint.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxTube.Appearance = Appearance.Button;
			this.cbxTube.FlatStyle = FlatStyle.Flat;
			this.cbxTube.Location = new Point(0x6a, 0x24d);
			this.cbxTube.Name = "cbxTube";
			this.cbxTube.Size = new Size(100, 0x17);
			this.cbxTube.TabIndex = 0x9b;
			this.cbxTube.Text = "Tube";
			this.cbxTube.TextAlign = ContentAlignment.MiddleCenter;
			this.label7.Location = new Point(1, 0x1dd);
			this.label7.Name = "label7";
			this.label7.Size = new Size(0x65, 13);
			this.label7.TabIndex = 0xdd;
			this.label7.Text = "Visual Tools";
			this.cbxLatheSimple.Appearance = Appearance.Button;
			this.cbxLatheSimple.FlatStyle = FlatStyle.Flat;
			this.cbxLatheSimple.Location = new Point(4, 0x24d);
			this.cbxLatheSimple.Name = "cbxLatheSimple";
			this.cbxLatheSimple.Size = new Size(100, 0x17);
			this.cbxLatheSimple.TabIndex = 130;
			this.cbxLatheSimple.Text = "Lathe(Simple)";
			this.cbxLatheSimple.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxTangent.Appearance = Appearance.Button;
			this.cbxTangent.FlatStyle = FlatStyle.Flat;
			this.cbxTangent.Location = new Point(0x6a, 0x205);
			this.cbxTangent.Name = "cbxTangent";
			this.cbxTangent.Size = new Size(100, 0x17);
			this.cbxTangent.TabIndex = 0x90;
			this.cbxTangent.Text = "Tangent";
			this.cbxTangent.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxDiscloseCurve.Appearance = Appearance.Button;
			this.cbxDiscloseCurve.AutoCheck = false;
			this.cbxDiscloseCurve.FlatStyle = FlatStyle.Flat;
			this.cbxDiscloseCurve.Location = new Point(0x6a, 0x177);
			this.cbxDiscloseCurve.Name = "cbxDiscloseCurve";
			this.cbxDiscloseCurve.Size = new Size(100, 0x17);
			this.cbxDiscloseCurve.TabIndex = 0x8b;
			this.cbxDiscloseCurve.Text = "Open/Close";
			this.cbxDiscloseCurve.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxDiscloseCurve.Click += new EventHandler(this.cbxDiscloseCurve_Click);
			this.cbxSelectSharpVertices.Appearance = Appearance.Button;
			this.cbxSelectSharpVertices.AutoCheck = false;
			this.cbxSelectSharpVertices.FlatStyle = FlatStyle.Flat;
			this.cbxSelectSharpVertices.Location = new Point(0x93, 0xf2);
			this.cbxSelectSharpVertices.Name = "cbxSelectSharpVertices";
			this.cbxSelectSharpVertices.Size = new Size(0xcb, 0x17);
			this.cbxSelectSharpVertices.TabIndex = 0xc6;
			this.cbxSelectSharpVertices.Text = "Select Sharp Vertices";
			this.cbxSelectSharpVertices.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxSelectSharpVertices.Visible = false;
			this.cbxSelectSharpVertices.Click += new EventHandler(this.cbxSelectSharpVertices_Click);
			this.cbxMoveCurvePoint.Appearance = Appearance.Button;
			this.cbxMoveCurvePoint.FlatStyle = FlatStyle.Flat;
			this.cbxMoveCurvePoint.Location = new Point(4, 0x21d);
			this.cbxMoveCurvePoint.Name = "cbxMoveCurvePoint";
			this.cbxMoveCurvePoint.Size = new Size(100, 0x17);
			this.cbxMoveCurvePoint.TabIndex = 0x95;
			this.cbxMoveCurvePoint.Text = "Tweak";
			this.cbxMoveCurvePoint.TextAlign = ContentAlignment.MiddleCenter;
			this.label6.Location = new Point(1, 0x14f);
			this.label6.Name = "label6";
			this.label6.Size = new Size(0x65, 13);
			this.label6.TabIndex = 0xdc;
			this.label6.Text = "Commands";
			this.cbxFlip.Appearance = Appearance.Button;
			this.cbxFlip.FlatStyle = FlatStyle.Flat;
			this.cbxFlip.Location = new Point(0x6a, 0x1ed);
			this.cbxFlip.Name = "cbxFlip";
			this.cbxFlip.Size = new Size(100, 0x17);
			this.cbxFlip.TabIndex = 150;
			this.cbxFlip.Text = "Flip";
			this.cbxFlip.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxDeleteCurvePoints.Appearance = Appearance.Button;
			this.cbxDeleteCurvePoints.AutoCheck = false;
			this.cbxDeleteCurvePoints.FlatStyle = FlatStyle.Flat;
			this.cbxDeleteCurvePoints.Location = new Point(0x6a, 0x15f);
			this.cbxDeleteCurvePoints.Name = "cbxDeleteCurvePoints";
			this.cbxDeleteCurvePoints.Size = new Size(100, 0x17);
			this.cbxDeleteCurvePoints.TabIndex = 0x8a;
			this.cbxDeleteCurvePoints.Text = "Remove";
			this.cbxDeleteCurvePoints.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxDeleteCurvePoints.Click += new EventHandler(this.cbxDeleteCurvePoints_Click);
			this.cbxReverseOrder.Appearance = Appearance.Button;
			this.cbxReverseOrder.AutoCheck = false;
			this.cbxReverseOrder.FlatStyle = FlatStyle.Flat;
			this.cbxReverseOrder.Location = new Point(4, 0x1bf);
			this.cbxReverseOrder.Name = "cbxReverseOrder";
			this.cbxReverseOrder.Size = new Size(100, 0x17);
			this.cbxReverseOrder.TabIndex = 140;
			this.cbxReverseOrder.Text = "Reverse Order";
			this.cbxReverseOrder.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxReverseOrder.Click += new EventHandler(this.cbxReverseOrder_Click);
			this.cbxZeroOutTagent.Appearance = Appearance.Button;
			this.cbxZeroOutTagent.AutoCheck = false;
			this.cbxZeroOutTagent.FlatStyle = FlatStyle.Flat;
			this.cbxZeroOutTagent.Location = new Point(0x6a, 0x18f);
			this.cbxZeroOutTagent.Name = "cbxZeroOutTagent";
			this.cbxZeroOutTagent.Size = new Size(100, 0x17);
			this.cbxZeroOutTagent.TabIndex = 0x8d;
			this.cbxZeroOutTagent.Text = "Zero Out-Tagent";
			this.cbxZeroOutTagent.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxZeroOutTagent.Click += new EventHandler(this.cbxZeroOutTagent_Click);
			this.cbxZeroInTagent.Appearance = Appearance.Button;
			this.cbxZeroInTagent.AutoCheck = false;
			this.cbxZeroInTagent.FlatStyle = FlatStyle.Flat;
			this.cbxZeroInTagent.Location = new Point(4, 0x18f);
			this.cbxZeroInTagent.Name = "cbxZeroInTagent";
			this.cbxZeroInTagent.Size = new Size(100, 0x17);
			this.cbxZeroInTagent.TabIndex = 0x8e;
			this.cbxZeroInTagent.Text = "Zero In-Tagent";
			this.cbxZeroInTagent.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxZeroInTagent.Click += new EventHandler(this.cbxZeroInTagent_Click);
			this.cbxNaturalize.Appearance = Appearance.Button;
			this.cbxNaturalize.AutoCheck = false;
			this.cbxNaturalize.FlatStyle = FlatStyle.Flat;
			this.cbxNaturalize.Location = new Point(4, 0x15f);
			this.cbxNaturalize.Name = "cbxNaturalize";
			this.cbxNaturalize.Size = new Size(100, 0x17);
			this.cbxNaturalize.TabIndex = 0x8f;
			this.cbxNaturalize.Text = "Naturalize";
			this.cbxNaturalize.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxNaturalize.Click += new EventHandler(this.cbxNaturalize_Click);
			this.btnSplinVertexCopy.FlatStyle = FlatStyle.Flat;
			this.btnSplinVertexCopy.Location = new Point(4, 0x1a7);
			this.btnSplinVertexCopy.Name = "btnSplinVertexCopy";
			this.btnSplinVertexCopy.Size = new Size(100, 0x17);
			this.btnSplinVertexCopy.TabIndex = 0x91;
			this.btnSplinVertexCopy.Text = "Copy Curve";
			this.btnSplinVertexCopy.Click += new EventHandler(this.btnSplinVertexCopy_Click);
			this.btnSplinVertexPaste.FlatStyle = FlatStyle.Flat;
			this.btnSplinVertexPaste.Location = new Point(0x6a, 0x1a7);
			this.btnSplinVertexPaste.Name = "btnSplinVertexPaste";
			this.btnSplinVertexPaste.Size = new Size(100, 0x17);
			this.btnSplinVertexPaste.TabIndex = 0x92;
			this.btnSplinVertexPaste.Text = "Paste Curve";
			this.toolTip1.SetToolTip(this.btnSplinVertexPaste, "+Ctrl");
			this.btnSplinVertexPaste.Click += new EventHandler(this.btnSplinVertexPast_Click);
			this.cbxSwitchCurveStyle.Location = new Point(0x45, 0xf4);
			this.cbxSwitchCurveStyle.Name = "cbxSwitchCurveStyle";
			this.cbxSwitchCurveStyle.Size = new Size(0x58, 0x17);
			this.cbxSwitchCurveStyle.TabIndex = 0x89;
			this.cbxSwitchCurveStyle.Text = "Line List";
			this.cbxSwitchCurveStyle.CheckedChanged += new EventHandler(this.cbxSwitchCurveStyle_CheckedChanged);
			this.cbxNaturalizeAll.Appearance = Appearance.Button;
			this.cbxNaturalizeAll.AutoCheck = false;
			this.cbxNaturalizeAll.FlatStyle = FlatStyle.Flat;
			this.cbxNaturalizeAll.Location = new Point(-37, 0xf3);
			this.cbxNaturalizeAll.Name = "cbxNaturalizeAll";
			this.cbxNaturalizeAll.Size = new Size(100, 0x17);
			this.cbxNaturalizeAll.TabIndex = 0x93;
			this.cbxNaturalizeAll.Text = "Naturalize All";
			this.cbxNaturalizeAll.TextAlign = ContentAlignment.MiddleCenter;
			this.cbxNaturalizeAll.Visible = false;
			this.cbxNaturalizeAll.Click += new EventHandler(this.cbxNaturalizeAll_Click);
			base.Controls.Add(this.gbxMod);
			base.Name = "SplineToolsControl";
			base.Size = new Size(0xd3, 0x335);
			this.gbxMod.ResumeLayout(false);
			this.gbxCurve.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Entry i of list a is paired with entry i of list b, so both lists must keep the same
		/// length and matching order. cbxSpline pairs with bodyModControl.cbxCurve, and every other
		/// entry pairs with the same-named box on vertexModControl. A shorter b list would make the
		/// loop throw ArgumentOutOfRangeException. Calling this a second time would attach each
		/// handler twice.
		/// </summary>
		private void BuildCheckConnections()
		{
			ArrayList a = new ArrayList();
			a.Add(this.cbxSpline);
			a.Add(this.cbxAddCurvePoint);
			a.Add(this.cbxInsertCurvePoint);
			a.Add(this.cbxMoveCurvePoint);
			a.Add(this.cbxLathe);
			a.Add(this.cbxLatheSimple);
			a.Add(this.cbxFlip);
			a.Add(this.cbxTangent);
			a.Add(this.cbxCurveSlide);
			a.Add(this.cbxLoft);
			a.Add(this.cbxTube);
			a.Add(this.cbxSelectionToolsSpline);
			a.Add(this.cbxMoveSpline);
			a.Add(this.cbxRotateSpline);
			a.Add(this.cbxStrDrawMeshSpline);
			a.Add(this.cbxScaleSpline);
			a.Add(this.cbxTweakSpline);

			ArrayList b = new ArrayList();
			// The partner boxes are reached through the model designer's own reference to the main
			// form, so the body and vertex mod panels must already exist when Load runs.
			b.Add(this.graphicWindow.modelDesigner.mainForm.bodyModControl.cbxCurve);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxAddCurvePoint);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxInsertCurvePoint);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxMoveCurvePoint);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxLathe);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxLatheSimple);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxFlip);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxTangent);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxCurveSlide);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxLoft);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxTube);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxSelectionToolsSpline);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxMoveSpline);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxRotateSpline);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxStrDrawMeshSpline);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxScaleSpline);
			b.Add(this.graphicWindow.modelDesigner.mainForm.vertexModControl.cbxTweakSpline);


			for (int i = 0; i < a.Count; i++)
			{
				CheckBox cbxM = (CheckBox)a[i];
				CheckBox cbxN = (CheckBox)b[i];

				// Both directions are stored, so a change on either panel finds its partner in a
				// single lookup.
				this.tb_cbxM_cbxN[cbxM] = cbxN;
				this.tb_cbxM_cbxN[cbxN] = cbxM;

				// Both boxes share one handler, so the sync runs whichever side the user clicks.
				cbxM.CheckedChanged += new EventHandler(this.cbx_CheckedChanged);
				cbxN.CheckedChanged += new EventHandler(this.cbx_CheckedChanged);

			}

		}

		/// <summary>
		/// Copies the sender's state to its partner. Setting the partner raises its own
		/// CheckedChanged, which copies back a value the sender already has. Because CheckBox
		/// raises CheckedChanged only when the value changes, the echo stops after one round.
		/// Example: checking Lathe here sets vertexModControl.cbxLathe to true; its handler sets
		/// this cbxLathe to true again, nothing changes, and no further event fires.
		/// </summary>
		private void cbx_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox checkThis = (CheckBox)sender;
			CheckBox _checkThis = (CheckBox)this.tb_cbxM_cbxN[checkThis];
			_checkThis.Checked = checkThis.Checked;
		}

		/// <summary>
		/// Passes the button and event args unchanged to the model designer's handler of the same
		/// name. The naturalize, tangent and reverse handlers below work the same way.
		/// </summary>
		private void cbxDiscloseCurve_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.cbxDiscloseCurve_Click(sender, e);
		}

		private void cbxNaturalize_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.cbxNaturalize_Click(sender, e);
		}

		private void cbxNaturalizeAll_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.cbxNaturalizeAll_Click(sender, e);
		}

		/// <summary>
		/// Ignores sender and calls SelectSharpCurvePoints directly. The button is created hidden
		/// in the designer.
		/// </summary>
		private void cbxSelectSharpVertices_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.SelectSharpCurvePoints();
		}

		private void cbxZeroInTagent_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.cbxZeroInTagent_Click(sender, e);
		}

		private void cbxZeroOutTagent_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.cbxZeroOutTagent_Click(sender, e);
		}

		private void cbxReverseOrder_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.cbxReverseOrder_Click(sender, e);
		}

		/// <summary>
		/// Clicks the spline-type menu item on every change, whether the box became checked or
		/// unchecked. The box's own value is never read, so each change triggers exactly one toggle
		/// through the menu.
		/// </summary>
		private void cbxSwitchCurveStyle_CheckedChanged(object sender, EventArgs e)
		{
			this.mainForm.mnuModelingToggleSplineType.PerformClick();
		}

		/// <summary>
		/// One button serves two modes. In body object mode it removes the selected item through
		/// OnInfoRemoveItem; in any other mode it deletes the selected curve points.
		/// </summary>
		private void cbxDeleteCurvePoints_Click(object sender, EventArgs e)
		{
			if (this.graphicWindow.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.body)
			{
				this.graphicWindow.modelDesigner.OnInfoRemoveItem();
			}
			else
			{
				this.graphicWindow.modelDesigner.cbxDeleteCurvePoints_Click(sender, e);
			}
		}

		/// <summary>
		/// 设置顶点工具删除的ToolTips，这个CheckBox跟踪Body模式与与顶点模式下的删除工具
		/// </summary>
		public void SetVertexRemoveToolTips(string toolTips, ITool t)
		{
			// Each tooltip setter follows the same three steps: it hands the text to the
			// CheckBoxTwin helper, sets it on toolTip1 directly, and registers the control against
			// tool t on the main form.
			CheckBoxTwin.SetToolTips(this.cbxDeleteCurvePoints, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxDeleteCurvePoints, toolTips);
			this.mainForm.AddControlToolLink(this.cbxDeleteCurvePoints, t);
		}

		/// <summary>
		/// Does nothing until copyCurve is assigned, so the button is inert if no owner provides
		/// the copy logic.
		/// </summary>
		private void btnSplinVertexCopy_Click(object sender, EventArgs e)
		{
			if (this.copyCurve != null)
			{
				this.copyCurve();
			}
		}

		/// <summary>
		/// Wired to the Paste Curve button and guarded the same way as copy.
		/// </summary>
		private void btnSplinVertexPast_Click(object sender, EventArgs e)
		{
			if (this.pasteCurve != null)
			{
				this.pasteCurve();
			}
		}

		/// <summary>
		/// These stream-line handlers only activate a tool on streamLineEngine. The boxes have
		/// AutoCheck off, so a click alone does not check them.
		/// </summary>
		private void cbxSelectionToolsSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSelectionToolsStreamLineTool();
		}

		private void cbxStrDrawMeshSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateDrawMeshStreamLineTool();
		}

		private void cbxMoveSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateMoveStreamLineTool();
		}

		private void cbxScaleSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateScaleStreamLineTool();
		}

		private void cbxRotateSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateRotateStreamLineTool();
		}

		private void cbxTweakSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateTweakStreamLineTool();
		}

		/// <summary>
		/// Gives both Naturalize buttons the same text and tool.
		/// SetSplineVertexNaturalizeWholeToolTips and SetSplineVertexNaturalizeSelectedToolTips set
		/// each button alone. For toolTip1, whichever call comes last wins, because SetToolTip
		/// replaces earlier text for a control.
		/// </summary>
		public void SetSplineNatruralizeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxNaturalize, this.toolTip1, toolTips);
			CheckBoxTwin.SetToolTips(this.cbxNaturalizeAll, this.toolTip1, toolTips);

			this.toolTip1.SetToolTip(this.cbxNaturalize, toolTips);
			this.toolTip1.SetToolTip(this.cbxNaturalizeAll, toolTips);

			this.mainForm.AddControlToolLink(this.cbxNaturalize, t);
			this.mainForm.AddControlToolLink(this.cbxNaturalizeAll, t);
		}

		/// <summary>
		/// Targets the Spline mode box, the one that BuildCheckConnections pairs with the body
		/// panel's curve box rather than a vertex panel box.
		/// </summary>
		public void SetSplineToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSpline, t);
		}

		public void SetSplineVertexAddToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxAddCurvePoint, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxAddCurvePoint, toolTips);
			this.mainForm.AddControlToolLink(this.cbxAddCurvePoint, t);
		}

		public void SetSplineVertexInsertToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxInsertCurvePoint, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxInsertCurvePoint, toolTips);
			this.mainForm.AddControlToolLink(this.cbxInsertCurvePoint, t);
		}

		/// <summary>
		/// The box linked here is cbxMoveCurvePoint, whose caption in the designer reads "Tweak".
		/// </summary>
		public void SetSplineVertexTweakToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxMoveCurvePoint, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxMoveCurvePoint, toolTips);
			this.mainForm.AddControlToolLink(this.cbxMoveCurvePoint, t);
		}

		public void SetSplineVertexTangentToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxTangent, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxTangent, toolTips);
			this.mainForm.AddControlToolLink(this.cbxTangent, t);
		}

		public void SetSplineVertexFlipToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxFlip, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxFlip, toolTips);
			this.mainForm.AddControlToolLink(this.cbxFlip, t);
		}

		public void SetSplineVertexLatheToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxLathe, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxLathe, toolTips);
			this.mainForm.AddControlToolLink(this.cbxLathe, t);
		}

		public void SetSplineVertexLatheSimpleToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxLatheSimple, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxLatheSimple, toolTips);
			this.mainForm.AddControlToolLink(this.cbxLatheSimple, t);
		}

		public void SetSplineVertexLoftToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxLoft, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxLoft, toolTips);
			this.mainForm.AddControlToolLink(this.cbxLoft, t);
		}

		public void SetSplineVertexTubeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxTube, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxTube, toolTips);
			this.mainForm.AddControlToolLink(this.cbxTube, t);
		}

		public void SetSplineVertexSlideToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxCurveSlide, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxCurveSlide, toolTips);
			this.mainForm.AddControlToolLink(this.cbxCurveSlide, t);
		}

		/// <summary>
		/// Targets cbxSwitchCurveStyle, the plain check box whose changes click the spline-type
		/// menu item.
		/// </summary>
		public void SetSplineVertexToggleSplineTypeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSwitchCurveStyle, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSwitchCurveStyle, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSwitchCurveStyle, t);
		}

		public void SetSplineVertexOpenSplineAtSelectedToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxDiscloseCurve, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxDiscloseCurve, toolTips);
			this.mainForm.AddControlToolLink(this.cbxDiscloseCurve, t);
		}

		public void SetSplineVertexNaturalizeWholeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxNaturalizeAll, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxNaturalizeAll, toolTips);
			this.mainForm.AddControlToolLink(this.cbxNaturalizeAll, t);
		}

		public void SetSplineVertexNaturalizeSelectedToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxNaturalize, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxNaturalize, toolTips);
			this.mainForm.AddControlToolLink(this.cbxNaturalize, t);
		}

		public void SetSplineVertexZeroInTangentToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxZeroInTagent, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxZeroInTagent, toolTips);
			this.mainForm.AddControlToolLink(this.cbxZeroInTagent, t);
		}

		public void SetSplineVertexZeroOutTangentToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxZeroOutTagent, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxZeroOutTagent, toolTips);
			this.mainForm.AddControlToolLink(this.cbxZeroOutTagent, t);
		}

		public void SetSplineVertexReverseOrderToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxReverseOrder, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxReverseOrder, toolTips);
			this.mainForm.AddControlToolLink(this.cbxReverseOrder, t);
		}

		/// <summary>
		/// Works on a Button as well as the check boxes, since the copy and paste controls are
		/// plain buttons handed to the same helper.
		/// </summary>
		public void SetSplineVertexCopyCurveToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnSplinVertexCopy, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnSplinVertexCopy, toolTips);
			this.mainForm.AddControlToolLink(this.btnSplinVertexCopy, t);
		}

		/// <summary>
		/// Replaces the "+Ctrl" tooltip text that the designer set on the Paste button.
		/// </summary>
		public void SetSplineVertexPasteCurveToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnSplinVertexPaste, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnSplinVertexPaste, toolTips);
			this.mainForm.AddControlToolLink(this.btnSplinVertexPaste, t);
		}

		public void SetStrlSelectionToolsToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSelectionToolsSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSelectionToolsSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSelectionToolsSpline, t);
		}

		public void SetStrlDrawMeshToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrDrawMeshSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxStrDrawMeshSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrDrawMeshSpline, t);
		}

		public void SetStrlMoveToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxMoveSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxMoveSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxMoveSpline, t);
		}

		public void SetStrlRotateToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRotateSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxRotateSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxRotateSpline, t);
		}

		public void SetStrlScaleToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxScaleSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxScaleSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxScaleSpline, t);
		}

		public void SetStrlTweakToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxTweakSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxTweakSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxTweakSpline, t);
		}

		/// <summary>
		/// Chamfer and the other create-style stream-line tools below are not in
		/// BuildCheckConnections, so their boxes are not mirrored to another panel.
		/// </summary>
		private void cbxSplineChamfer_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplineChamferTool();
		}

		/// <summary>
		/// Declared internal, unlike most of the setters, so only code in the same assembly can
		/// attach this tooltip and tool.
		/// </summary>
		internal void SetStrlSplineChamferToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplineChamfer, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplineChamfer, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplineChamfer, t);
		}

		private void cbxCicleRect_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplineCircleRectTool();
		}

		internal void SetStrlSplineCircleRectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxCicleRect, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxCicleRect, toolTips);
			this.mainForm.AddControlToolLink(this.cbxCicleRect, t);
		}

		private void cbxSplineExtrude_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplineExtrudeTool();
		}

		public void SetStrlSplineExtrudeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplineExtrude, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplineExtrude, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplineExtrude, t);
		}

		private void cbxSplineTube_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplineTubeTool();
		}

		public void SetStrlSplineTubeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplineTube, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplineTube, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplineTube, t);
		}

		private void cbxSplineMeshCut_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplineMeshCutTool();
		}

		public void SetStrlSplineMeshCutToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplineMeshCut, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplineMeshCut, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplineMeshCut, t);
		}

		private void cbxSplinePolygon_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplinePolygonTool();
		}

		public void SetStrlSplinePolygonToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplinePolygon, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplinePolygon, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplinePolygon, t);
		}

		private void cbxSplineSurface_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplineSurfaceTool();
		}

		public void SetStrlSplineSurfaceToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplineSurface, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplineSurface, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplineSurface, t);
		}

		private void cbxSplinePatch_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSplinePatchTool();
		}

		public void SetStrlSplinePatchToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplinePatch, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplinePatch, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplinePatch, t);
		}

		private void cbxOffsetSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateOffsetSplineTool();
		}

		public void SetStrlOffsetSplineToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxOffsetSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxOffsetSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxOffsetSpline, t);
		}

		private void cbxRefineSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateRefineSplineTool();
		}

		public void SetStrlRefineSplineToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRefineSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxRefineSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxRefineSpline, t);
		}

		/// <summary>
		/// Join runs directly on the model designer rather than through the stream-line engine.
		/// </summary>
		private void cbxJoinSplines_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.JoinSplines();
		}

		public void SetJoinSplinesToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxJoinSplines, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxJoinSplines, toolTips);
			this.mainForm.AddControlToolLink(this.cbxJoinSplines, t);
		}

		/// <summary>
		/// The button is created hidden in the designer.
		/// </summary>
		private void cbxCreateSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateCreateSplineTool();
		}



		public void SetStrlCreateSplineToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxCreateSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxCreateSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxCreateSpline, t);
		}

		/// <summary>
		/// Each settings handler writes its box straight to the matching model designer property.
		/// These handlers also run during Load whenever loading changes a box.
		/// </summary>
		private void cbxAutoDepth_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.AutoDepthInSplineCreation = this.cbxAutoDepth.Checked;
		}

		private void cbxAutoSpace_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.AutoSetNewSplinePointSpaceInfo = this.cbxAutoSpace.Checked;
		}

		private void cbxShowTangentFlow_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.ShowTangentFlow = this.cbxShowTangentFlow.Checked;
		}

		/// <summary>
		/// The three auto-naturalize boxes in panel2 each drive their own designer flag; nothing
		/// here makes them exclusive, so any combination can be on.
		/// </summary>
		private void cbxAutoTangentWhole_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.AutoNaturalizeWholeOnSplinePointTransforming = this.cbxAutoTangentWhole.Checked;
		}

		private void cbxAutoTangentSelected_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.AutoNaturalizeOnSplinePointTransforming = this.cbxAutoTangentSelected.Checked;
		}

		private void cbxAutoTangentSelectedAndAdjcent_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.AutoNaturalizeOnSelectedAdjSplinePointTransforming = this.cbxAutoTangentSelectedAndAdjcent.Checked;
		}

		/// <summary>
		/// Only affects drawing flags on the model designer; the panel keeps no copy of these
		/// values after writing them.
		/// </summary>
		private void cbxShowPtsInVertexModeOnly_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.ShowSplinePointsInVertexModeOnly = this.cbxShowPtsInVertexModeOnly.Checked;
		}

		private void cbxShowUnselectedSplinePoints_CheckedChanged(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.ShowUnselectedSplinePoints = this.cbxShowUnselectedSplinePoints.Checked;
		}


		/// <summary>
		/// Split calls BreakCurve on the model designer and passes nothing from the click.
		/// </summary>
		private void cbxSplitSpline_Click(object sender, EventArgs e)
		{
			this.graphicWindow.modelDesigner.BreakCurve();
		}

		/// <summary>
		/// Attaches the tooltip and tool to the Split button.
		/// </summary>
		public void SetSplineSplitToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplitSpline, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxSplitSpline, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplitSpline, t);
		}


		/// <summary>
		/// The copy and paste callbacks take no arguments and return nothing, so the assigned
		/// method must get the curve data from its own state.
		/// </summary>
		public delegate void CopyCurve();

		public delegate void PasteCurve();
	}
}
