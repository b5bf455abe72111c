/*
 * Builds a polygon-editing tool panel and turns its button clicks into mesh operations. Most
 * command buttons call a public delegate field that the owning code must assign, and a missing
 * delegate makes the click do nothing. Loop selection, unchamfer and the StreamLine buttons skip
 * the delegates and call the graphic window's model designer directly. The constructor must run in
 * order: the designer builds the controls, then each one is wrapped with the main form's mouse
 * handlers, the five "..." buttons get drop-down menus, and the parameter sub-panels are created.
 * The Load event evens out the column spacing once layout has been refreshed.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// User control holding every polygon command button, plus a hidden parameter group box for the
	/// operation sub-panels. It depends on its AnimationDesignForm for mouse routing, tool links
	/// and the graphic window, so it cannot work without one.
	/// </summary>
	public class PolygonModControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Callback signatures for the commands this panel can fire. Each matching public field
		/// below is null until outside code assigns it.
		/// </summary>
		public delegate void GrowSelection(int index);
		public delegate void ShrinkSelection();
		public delegate void EdgeSelect();
		public delegate void RingSelect();
		public delegate void InverseSelection();
        /// <summary>
        /// The argument says whether vertices left without any polygon are also deleted. The Remove
        /// button in this control always passes false.
        /// </summary>
        public delegate void Remove(bool deleteIsolatedVertices);
        /// <summary>
        /// Receives the zero-based position of the chosen entry in the "Select..." drop-down. The
        /// eight labels set in the constructor fix which number means which selection mode.
        /// </summary>
        public delegate void MiscSelect(int index);
		public delegate void Split();
		public delegate void Duplicate();
		public delegate void Flip();
		public delegate void Flatten();
		public delegate void Bridge();
		public delegate void Optimize();
		public delegate void Triangulate();
		public delegate void Slice();
		public delegate void ResetSlicePlane();
		public delegate void ResetSlicePlaneWorld();
		public delegate void Rewind();
		public delegate void TurnPolygonNoRelaxFlow();
		public delegate void TurnPolygonRelaxFlow();
		public delegate void HidePolys();
		public delegate void UnhidePolys();
		// Controls
		public SmoothGroupCtrl smoothGroupCtrl;
		/// <summary>
		/// The parameter sub-panels are not built by InitializeComponent. The constructor creates
		/// them after the designer code has run, so they stay null until construction is nearly
		/// done.
		/// </summary>
		public UVUnwrapCtrl uvUnwrapCtrl;
		public SliceCtrl sliceCtrl;
		public SubdivideCtrl subDivideCtrl;
		public ExtrudePolygonCtrl extrudePolygonCtrl;
		public BevelPolygonCtrl bevelPolygonCtrl;
		public InsetPolygonCtrl insetPolygonCtrl;
		public SurfaceCutOperationCtrl surfaceCutOperationCtrl;
		public PolygonGroupCtrl polygonGroupCtrl;
		public PolygonCreateCtrl polygonCreateCtrl;
		public HingeOperationCtrl hingeOperationCtrl;
		public ChamferPolygonCtrl chamferPolygonCtrl;
		/// <summary>
		/// Command callbacks assigned from outside. Every click handler that uses one checks it for
		/// null first, so an unassigned command is quietly ignored rather than throwing.
		/// </summary>
		public Remove remove;
		public Split split;
		public Duplicate duplicate;
		public Flip flip;
		public Flatten flatten;
		public Triangulate triangulate;
		public HidePolys hide;
		public UnhidePolys unHide;
		public InverseSelection inverseSelection;
		public GrowSelection growSelection;
		public ShrinkSelection shrinkSelection;
		public RingSelect ringSelect;
		public EdgeSelect edgeSelect;
		public MiscSelect miscSelect;
		public Slice slice;
		public ResetSlicePlane resetSlicePlane;
		public ResetSlicePlaneWorld resetSlicePlaneWorld;
		public Rewind rewind;
		public Optimize optimize;
		public Bridge bridge;
		public TurnPolygonNoRelaxFlow turnPolygonNoRelaxFlow;
		public TurnPolygonRelaxFlow turnPolygonRelaxFlow;
		/// <summary>
		/// Owning form, set once in the constructor. The mouse handlers, shift-focus registration,
		/// tool links and graphic window access all go through it.
		/// </summary>
		private AnimationDesignForm mainForm;
		/// <summary>
		/// Checkbox-styled buttons. The ones left public let other code read or set their Checked
		/// state and attach to them directly.
		/// </summary>
		public CheckBox cbxSubdivision;
		private CheckBox cbxRemove;
		public CheckBox cbxExtrude;
		public CheckBox cbxFlipNormal;
		public CheckBox cbxSplit;
		public CheckBox cbxSmoothGroup;
		public CheckBox cbxUVUnwrap;
		private GroupBox gbxParams;
		public CheckBox cbxMaterial;
		private Panel gbxMod;
		public CheckBox cbxSlice;
		private CheckBox cbxHide;
		private CheckBox cbxUnhide;
		private CheckBox cbxInverseSelection;
		private CheckBox cbxGrow;
		public CheckBox cbxInset;
		public CheckBox cbxRewind;
		public CheckBox cbxCreate;
		public CheckBox cbxCut;
		public CheckBox cbxGroup;
		public CheckBox cbxOptimize;
		public CheckBox cbxBevel;
		/// <summary>
		/// Single tooltip provider for this panel. The constructor registers it with
		/// AbstractGraphicWindow, and every Set...ToolTip(s) method writes into it.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip1;
		private CheckBox cbxRingSelect;
		private CheckBox cbxSelectByEdge;
		private CheckBox cbxFlatten;
		private CheckBox cbxTriangulate;
		public CheckBox cbxDuplicate;
		public CheckBox cbxHinge;
		private Button btnMiscSelect;
		private Button btnGrowSelection;
		public CheckBox cbxBridge;
		private Button btnTurnFlow;
		public CheckBox cbxChamfer;
		public CheckBox cbxTweak;
		public CheckBox cbxRotate;
		public CheckBox cbxMove;
		public CheckBox cbxScale;
		public CheckBox cbxStrExtrude;
		public CheckBox cbxStrDTools;
		public CheckBox cbxStrChamfer;
		public CheckBox cbxStrNormalMove;
		public CheckBox cbxStrSTools;
		public CheckBox cbxStrDrawMesh;
		public CheckBox cbxStrGTools;
		public CheckBox cbxStrCut;
		public CheckBox cbxStrHTools;
		public CheckBox cbxSelectionTools;
		public CheckBox cbxStrPushPull;
		private Button btnUniveralLoop;
		private Button btnContextualLoop;
		public CheckBox cbxBrushes;
		public CheckBox cbxLocalTweak;
		public CheckBox cbxStrPushPullOverlap;
		private Label label5;
		private Label label3;
		private Label label1;
		private Label label4;
		/// <summary>
		/// Designer container that owns toolTip1 and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Reads the "split" option from the slice sub-panel. It throws if read before the
		/// constructor has created sliceCtrl.
		/// </summary>
		public bool splitMeshAfterSlice
		{
			get
			{
				return sliceCtrl.cbxSplit.Checked;
			}
		}

		/// <summary>
		/// Tracks the last mode given to SwitchMode. It starts false, so the panel begins in
		/// polygon mode with the button panel enabled.
		/// </summary>
		private bool inCurveMode;

		/// <summary>
		/// Casts the main form's graphic window to the animation-design type. If the form holds
		/// some other window type, the cast throws InvalidCastException on every handler that uses
		/// this property.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow
		{
			get
			{
				return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
			}
		}

		/// <summary>
		/// Holds the five MenuButton objects built in the constructor. While this control is alive,
		/// they and their doAction callbacks stay reachable.
		/// </summary>
		private System.Collections.ArrayList menuButtons = new System.Collections.ArrayList();

		/// <summary>
		/// Needs a live form, because its mouse handlers and graphic window are used straight away.
		/// The control is left hidden, and someone else must make it visible.
		/// </summary>
		public PolygonModControl(
			AnimationDesignForm mainForm)
		{
			// Must run first, because every step below uses controls that the designer code
			// creates.
			InitializeComponent();
			this.mainForm = mainForm;
			// Registers this panel with the main form for shift-focus handling before any wrapping
			// happens.
			this.mainForm.SetShiftFocusControl(this);
			// Temporary list of CheckBoxTwin wrappers. It is used only to call ResetBorderSize on
			// each one after GraphicForm.SmoothControls has run.
			ArrayList controls = new ArrayList();
			// The five "..." Buttons (grow, misc select, both loop buttons, turn flow) are wrapped
			// with true and no click handler, because their action comes from the MenuButton set
			// up below. Every checkbox is wrapped with false.
			controls.Add(new CheckBoxTwin(btnGrowSelection,
				true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(btnMiscSelect,
				true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// Instant command buttons get their click handler through the wrapper as well as the
			// main form's mouse-down and mouse-up handlers.
			controls.Add(new CheckBoxTwin(cbxInverseSelection,
				false, new EventHandler(this.cbxInverseSelection_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxHide,
				false, new EventHandler(this.cbxHide_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxRingSelect,
				false, new EventHandler(this.cbxRingSelect_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxUnhide,
				false, new EventHandler(this.cbxUnhide_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(btnContextualLoop,
				true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(btnUniveralLoop,
				true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(btnTurnFlow,
				true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxFlatten,
				false, new EventHandler(this.cbxFlatten_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxTriangulate,
				false, new EventHandler(this.cbxTriangulate_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxOptimize,
				false, new EventHandler(this.cbxOptimize_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxFlipNormal,
				false, new EventHandler(this.cbxFlipNormal_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxRewind,
				false, new EventHandler(this.cbxRewind_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxSplit,
				false, new EventHandler(this.cbxSplit_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxDuplicate,
				false, new EventHandler(this.cbxDuplicate_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxBridge,
				false, new EventHandler(this.cbxBridge_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxRemove,
				false, new EventHandler(this.cbxRemove_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// Chamfer, inset, hinge, bevel, subdivision, extrude, UV map, slice, smooth group and
			// cut get no click handler here. They are also the checkboxes the designer leaves with
			// automatic checking on, so clicking toggles their Checked state.
			controls.Add(new CheckBoxTwin(cbxChamfer,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxInset,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxHinge,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxBevel,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxSubdivision,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxExtrude,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxUVUnwrap,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxSlice,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxSmoothGroup,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxCut,
				false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown), 
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxSelectionTools,
				false, new EventHandler(this.cbxSelectionTools_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrDrawMesh,
				false, new EventHandler(this.cbxStrDrawMesh_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxMove,
				false, new EventHandler(this.cbxMove_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxScale,
				false, new EventHandler(this.cbxScale_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxRotate,
				false, new EventHandler(this.cbxRotate_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxTweak,
				false, new EventHandler(this.cbxTweak_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxBrushes,
				false, new EventHandler(this.cbxBrushes_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxLocalTweak,
				false, new EventHandler(this.cbxLocalTweak_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrExtrude,
				false, new EventHandler(this.cbxStrExtrude_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrSTools,
				false, new EventHandler(this.cbxStrSTools_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrDTools,
				false, new EventHandler(this.cbxStrDTools_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrChamfer,
				false, new EventHandler(this.cbxStrChamfer_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrGTools,
				false, new EventHandler(this.cbxStrGTools_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrHTools,
				false, new EventHandler(this.cbxStrHTools_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrCut,
				false, new EventHandler(this.cbxStrCut_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrNormalMove,
				false, new EventHandler(this.cbxStrNormalMove_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrPushPull,
				false, new EventHandler(this.cbxStrPushPull_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			controls.Add(new CheckBoxTwin(cbxStrPushPullOverlap,
				false, new EventHandler(this.cbxStrPushPullOverlap_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));

			// Drop-down for "Select...". The position of each label in this array is the index
			// DoMiscEdgeSelection forwards, for example 0 for "Polygons in selected vertices" and
			// 7 for "Vertices inside selection".
			MenuButton miscSelectPolygonsMenuButton = new MenuButton(
				this.btnMiscSelect,
				new string[] { "Polygons in selected vertices",
					"Polygons by selected vertices",
					"Polygons in selected edges",
					"Polygons by selected edges",
					"Vanilla select",
					"Along symmetry center",
					"Edges inside selection",
					"Vertices inside selection" });
			// Keeping the menu in menuButtons ties its lifetime to this control.
			menuButtons.Add(miscSelectPolygonsMenuButton);
			// Menu picks go to DoMiscEdgeSelection, which passes the index on unchanged.
			miscSelectPolygonsMenuButton.doAction = new MenuButton.DoAction(this.DoMiscEdgeSelection);

			// Grow menu. Entries 0 to 2 are grow variants, and entry 3, "Shrink selection", is
			// sent to shrinkSelection instead by DoGrowSelect.
			MenuButton growSelectPolygonsMenuButton = new MenuButton(
				this.btnGrowSelection,
				new string[] { "Single step grow",
					"Full grow",
					"Within same symmetry side",
					"Shrink selection"});
			menuButtons.Add(growSelectPolygonsMenuButton);
			// Picks go through DoGrowSelect, which splits grow from shrink by index.
			growSelectPolygonsMenuButton.doAction = new MenuButton.DoAction(this.DoGrowSelect);

			// Turn-flow menu. Index 0 is the plain turn and index 1 the relaxed turn, matching the
			// two cases in DoTurnFlow.
			MenuButton polyTurnFlow = new MenuButton(
				this.btnTurnFlow,
				new string[] { "Turn Flow",
					"Turn Flow (Relax)"});
			menuButtons.Add(polyTurnFlow);
			polyTurnFlow.doAction = new MenuButton.DoAction(this.DoTurnFlow);

			// Contextual loop menu. Index 0 is range and index 1 is gap, handled by
			// DoContextualLoopSelection.
			MenuButton contextLoop = new MenuButton(
				this.btnContextualLoop,
				new string[] { "Contextual Loop(Range)",
					"Contextual Loop(Gap)"});
			menuButtons.Add(contextLoop);
			contextLoop.doAction = new MenuButton.DoAction(this.DoContextualLoopSelection);

			// Universal loop menu with the same range/gap index order, handled by
			// DoUniversalLoopSelection.
			MenuButton universalLoop = new MenuButton(
				this.btnUniveralLoop,
				new string[] { "Universal Loop(Range)",
					"Universal Loop(Gap)"});
			menuButtons.Add(universalLoop);
			universalLoop.doAction = new MenuButton.DoAction(this.DoUniversalLoopSelection);

			// Styling is applied to the whole control tree first. The wrappers' border sizes are
			// reset afterwards so the smoothing does not override them.
			GraphicForm.SmoothControls(this);
			foreach (CheckBoxTwin cbt in controls)
			{
				cbt.ResetBorderSize();
			}
			// Registers this panel's tooltip provider with the shared graphic-window tooltip list.
			AbstractGraphicWindow.AddToolTipControl(this.toolTip1);
			// Hidden until the owning form chooses to show the polygon panel.
			this.Visible = false;
			// Each sub-panel is built with the form and this control, placed at the top-left of
			// gbxParams and added to it. All twelve therefore overlap in the same spot inside the
			// box.
			this.smoothGroupCtrl = new SmoothGroupCtrl(this.mainForm, this);
			this.smoothGroupCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.smoothGroupCtrl);
			this.uvUnwrapCtrl = new UVUnwrapCtrl(this.mainForm, this);
			this.uvUnwrapCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.uvUnwrapCtrl);
			this.sliceCtrl = new SliceCtrl(this.mainForm, this);
			this.sliceCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.sliceCtrl);
			this.subDivideCtrl = new SubdivideCtrl(this.mainForm, this);
			this.subDivideCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.subDivideCtrl);
			this.extrudePolygonCtrl = new ExtrudePolygonCtrl(this.mainForm, this);
			this.extrudePolygonCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.extrudePolygonCtrl);
			this.bevelPolygonCtrl = new BevelPolygonCtrl(this.mainForm, this);
			this.bevelPolygonCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.bevelPolygonCtrl);
			this.insetPolygonCtrl = new InsetPolygonCtrl(this.mainForm, this);
			this.insetPolygonCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.insetPolygonCtrl);
			this.surfaceCutOperationCtrl = new  SurfaceCutOperationCtrl(this.mainForm, this);
			this.surfaceCutOperationCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.surfaceCutOperationCtrl);
			this.polygonGroupCtrl = new PolygonGroupCtrl(this.mainForm, this);
			this.polygonGroupCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.polygonGroupCtrl);
			this.polygonCreateCtrl = new PolygonCreateCtrl(this.mainForm, this);
			this.polygonCreateCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.polygonCreateCtrl);
			this.hingeOperationCtrl = new HingeOperationCtrl(this.mainForm, this);
			this.hingeOperationCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.hingeOperationCtrl);
			this.chamferPolygonCtrl = new ChamferPolygonCtrl(this.mainForm, this);
			this.chamferPolygonCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.chamferPolygonCtrl);
			((CheckBox)cbxSubdivision).Click +=new EventHandler(cbxSubdivision_Click);
			((CheckBox)cbxRemove).Click +=new EventHandler(cbxRemove_Click);
			((CheckBox)cbxExtrude).Click +=new EventHandler(cbxExtrude_Click);
			((CheckBox)cbxSplit).Click +=new EventHandler(cbxSplit_Click);
			((CheckBox)cbxDuplicate).Click +=new EventHandler(cbxDuplicate_Click);
			((CheckBox)cbxFlipNormal).Click +=new EventHandler(cbxFlipNormal_Click);
			// The slice sub-panel's own buttons are routed back to this control's handlers, which
			// fire the slice and reset-plane delegates.
			this.sliceCtrl.btnSlice.Click +=new EventHandler(this.btnSlice_Click);
			this.sliceCtrl.btnResetPlane.Click +=new EventHandler(this.btnResetPlane_Click);
			this.sliceCtrl.btnResetPlaneWorld.Click +=new EventHandler(this.btnResetPlaneWorld_Click);
			// Spacing is deferred to Load so it runs after the form has refreshed control sizes
			// and positions.
			this.Load +=new EventHandler(PolygonModControl_Load);
		}

		/// <summary>
		/// Refreshes the controls through GraphicForm first, then respaces the columns. The order
		/// matters because the spacing reads positions that the refresh may change.
		/// </summary>
		void PolygonModControl_Load(object sender, EventArgs e)
		{
			GraphicForm.RefereshControls(sender, e);
			this.TidyUpSapcing();
		}

		/// <summary>
		/// Gives every column of buttons the same vertical step, taken from the gap between the
		/// first two rows of the selection column.
		/// </summary>
		private void TidyUpSapcing()
		{
			// With the designer positions this is 48 − 24 = 24 pixels. A layout change to either
			// of these two buttons changes the spacing of every column.
			int height = this.cbxInverseSelection.Location.Y - this.btnGrowSelection.Location.Y;
			// Each array is one visual column, listed top to bottom. A button added to a column
			// must be inserted here in its on-screen order, or it will not be respaced.
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.btnGrowSelection, this.cbxInverseSelection, this.cbxRingSelect, btnContextualLoop });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.btnMiscSelect, this.cbxHide, this.cbxUnhide, btnUniveralLoop });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.btnTurnFlow, this.cbxTriangulate, this.cbxFlipNormal, this.cbxSplit, this.cbxBridge });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxFlatten, this.cbxOptimize, this.cbxRewind, this.cbxDuplicate, this.cbxRemove });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxChamfer, this.cbxHinge, this.cbxSubdivision, this.cbxUVUnwrap, this.cbxSmoothGroup });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxInset, this.cbxBevel, this.cbxExtrude, this.cbxSlice, this.cbxCut });
			// The transform and StreamLine columns start below the section labels. Only their
			// internal gaps are evened out, not their distance from the labels.
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxMove, this.cbxRotate, this.cbxBrushes });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxScale, this.cbxTweak, this.cbxLocalTweak });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxStrExtrude, this.cbxStrDTools });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxStrSTools, this.cbxStrChamfer });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxStrGTools, this.cbxStrCut, this.cbxStrPushPull });
			GraphicForm.SpacingCtrolsVertically(height, new Control[] { this.cbxStrHTools, this.cbxStrNormalMove, this.cbxStrPushPullOverlap });
		}

		/// <summary>
		/// Releases the designer container, and with it the tooltip provider, only on an explicit
		/// dispose, then lets the base class clean up.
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

		/// <summary>
		/// Designer-generated layout. Material, Create/Retopo, Polygon Group, Edge Select, Grow
		/// Select and the gbxParams box are placed below the 656-pixel panel and set invisible.
		/// Most command checkboxes turn off AutoCheck, so a click runs the command without leaving
		/// the button checked.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            cbxMaterial = new CheckBox();
            gbxParams = new GroupBox();
            cbxCreate = new CheckBox();
            cbxGroup = new CheckBox();
            cbxSelectByEdge = new CheckBox();
            cbxUVUnwrap = new CheckBox();
            cbxSmoothGroup = new CheckBox();
            cbxFlipNormal = new CheckBox();
            cbxSplit = new CheckBox();
            cbxExtrude = new CheckBox();
            cbxRemove = new CheckBox();
            cbxSubdivision = new CheckBox();
            gbxMod = new Panel();
            cbxSelectionTools = new CheckBox();
            cbxScale = new CheckBox();
            label4 = new Label();
            cbxMove = new CheckBox();
            cbxChamfer = new CheckBox();
            cbxRotate = new CheckBox();
            label1 = new Label();
            cbxTweak = new CheckBox();
            cbxStrHTools = new CheckBox();
            cbxStrPushPullOverlap = new CheckBox();
            cbxStrCut = new CheckBox();
            cbxLocalTweak = new CheckBox();
            cbxStrGTools = new CheckBox();
            btnTurnFlow = new Button();
            cbxBrushes = new CheckBox();
            cbxStrDrawMesh = new CheckBox();
            cbxStrPushPull = new CheckBox();
            cbxSlice = new CheckBox();
            cbxStrSTools = new CheckBox();
            label3 = new Label();
            cbxStrNormalMove = new CheckBox();
            cbxInset = new CheckBox();
            cbxStrExtrude = new CheckBox();
            cbxStrChamfer = new CheckBox();
            cbxCut = new CheckBox();
            cbxStrDTools = new CheckBox();
            btnGrowSelection = new Button();
            cbxBevel = new CheckBox();
            cbxHinge = new CheckBox();
            cbxHide = new CheckBox();
            cbxRewind = new CheckBox();
            label5 = new Label();
            cbxOptimize = new CheckBox();
            cbxUnhide = new CheckBox();
            cbxFlatten = new CheckBox();
            cbxTriangulate = new CheckBox();
            cbxInverseSelection = new CheckBox();
            cbxDuplicate = new CheckBox();
            cbxBridge = new CheckBox();
            cbxRingSelect = new CheckBox();
            btnMiscSelect = new Button();
            btnContextualLoop = new Button();
            btnUniveralLoop = new Button();
            cbxGrow = new CheckBox();
            toolTip1 = new ToolTip(components);
            gbxMod.SuspendLayout();
            SuspendLayout();
			// 
			// cbxMaterial
			// 
            cbxMaterial.Appearance = System.Windows.Forms.Appearance.Button;
            cbxMaterial.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxMaterial.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxMaterial.Location = new System.Drawing.Point(96, 803);
            cbxMaterial.Name = "cbxMaterial";
            cbxMaterial.Size = new System.Drawing.Size(103, 23);
            cbxMaterial.TabIndex = 116;
            cbxMaterial.Text = "Material";
            cbxMaterial.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxMaterial.Visible = false;
			// 
			// gbxParams
			// 
            gbxParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbxParams.Location = new System.Drawing.Point(51, 832);
            gbxParams.Name = "gbxParams";
            gbxParams.Size = new System.Drawing.Size(103, 23);
            gbxParams.TabIndex = 115;
            gbxParams.TabStop = false;
            gbxParams.Visible = false;
			// 
			// cbxCreate
			// 
            cbxCreate.Appearance = System.Windows.Forms.Appearance.Button;
            cbxCreate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxCreate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxCreate.Location = new System.Drawing.Point(24, 803);
            cbxCreate.Name = "cbxCreate";
            cbxCreate.Size = new System.Drawing.Size(103, 23);
            cbxCreate.TabIndex = 126;
            cbxCreate.Text = "Create/Retopo";
            cbxCreate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxCreate.Visible = false;
			// 
			// cbxGroup
			// 
            cbxGroup.Appearance = System.Windows.Forms.Appearance.Button;
            cbxGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxGroup.Location = new System.Drawing.Point(7, 774);
            cbxGroup.Name = "cbxGroup";
            cbxGroup.Size = new System.Drawing.Size(103, 23);
            cbxGroup.TabIndex = 128;
            cbxGroup.Text = "Polygon Group";
            cbxGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxGroup.Visible = false;
			// 
			// cbxSelectByEdge
			// 
            cbxSelectByEdge.Appearance = System.Windows.Forms.Appearance.Button;
            cbxSelectByEdge.AutoCheck = false;
            cbxSelectByEdge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxSelectByEdge.Location = new System.Drawing.Point(24, 745);
            cbxSelectByEdge.Name = "cbxSelectByEdge";
            cbxSelectByEdge.Size = new System.Drawing.Size(103, 23);
            cbxSelectByEdge.TabIndex = 132;
            cbxSelectByEdge.Text = "Edge Select";
            cbxSelectByEdge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(this.cbxSelectByEdge, "+X");
            cbxSelectByEdge.Visible = false;
            cbxSelectByEdge.Click += new EventHandler(this.cbxSelectByEdge_Click);
			// 
			// cbxUVUnwrap
			// 
            cbxUVUnwrap.Appearance = System.Windows.Forms.Appearance.Button;
            cbxUVUnwrap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxUVUnwrap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxUVUnwrap.Location = new System.Drawing.Point(5, 355);
            cbxUVUnwrap.Name = "cbxUVUnwrap";
            cbxUVUnwrap.Size = new System.Drawing.Size(100, 23);
            cbxUVUnwrap.TabIndex = 114;
            cbxUVUnwrap.Text = "UV Map";
            cbxUVUnwrap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxSmoothGroup
			// 
            cbxSmoothGroup.Appearance = System.Windows.Forms.Appearance.Button;
            cbxSmoothGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxSmoothGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxSmoothGroup.Location = new System.Drawing.Point(5, 379);
            cbxSmoothGroup.Name = "cbxSmoothGroup";
            cbxSmoothGroup.Size = new System.Drawing.Size(100, 23);
            cbxSmoothGroup.TabIndex = 113;
            cbxSmoothGroup.Text = "Smooth Group";
            cbxSmoothGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxFlipNormal
			// 
            cbxFlipNormal.Appearance = System.Windows.Forms.Appearance.Button;
            cbxFlipNormal.AutoCheck = false;
            cbxFlipNormal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxFlipNormal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxFlipNormal.Location = new System.Drawing.Point(5, 189);
            cbxFlipNormal.Name = "cbxFlipNormal";
            cbxFlipNormal.Size = new System.Drawing.Size(100, 23);
            cbxFlipNormal.TabIndex = 112;
            cbxFlipNormal.Text = "Flip";
            cbxFlipNormal.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxSplit
			// 
            cbxSplit.Appearance = System.Windows.Forms.Appearance.Button;
            cbxSplit.AutoCheck = false;
            cbxSplit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxSplit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxSplit.Location = new System.Drawing.Point(5, 213);
            cbxSplit.Name = "cbxSplit";
            cbxSplit.Size = new System.Drawing.Size(100, 23);
            cbxSplit.TabIndex = 111;
            cbxSplit.Text = "Split";
            cbxSplit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxExtrude
			// 
            cbxExtrude.Appearance = System.Windows.Forms.Appearance.Button;
            cbxExtrude.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxExtrude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxExtrude.Location = new System.Drawing.Point(107, 331);
            cbxExtrude.Name = "cbxExtrude";
            cbxExtrude.Size = new System.Drawing.Size(100, 23);
            cbxExtrude.TabIndex = 110;
            cbxExtrude.Text = "Extrude";
            cbxExtrude.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxRemove
			// 
            cbxRemove.Appearance = System.Windows.Forms.Appearance.Button;
            cbxRemove.AutoCheck = false;
            cbxRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxRemove.Location = new System.Drawing.Point(107, 237);
            cbxRemove.Name = "cbxRemove";
            cbxRemove.Size = new System.Drawing.Size(100, 23);
            cbxRemove.TabIndex = 109;
            cbxRemove.Text = "Remove";
            cbxRemove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxSubdivision
			// 
            cbxSubdivision.Appearance = System.Windows.Forms.Appearance.Button;
            cbxSubdivision.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxSubdivision.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxSubdivision.Location = new System.Drawing.Point(5, 331);
            cbxSubdivision.Name = "cbxSubdivision";
            cbxSubdivision.Size = new System.Drawing.Size(100, 23);
            cbxSubdivision.TabIndex = 108;
            cbxSubdivision.Text = "Subdivision";
            cbxSubdivision.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// gbxMod
			// 
            gbxMod.Controls.Add(this.cbxSelectionTools);
            gbxMod.Controls.Add(this.cbxScale);
            gbxMod.Controls.Add(this.label4);
            gbxMod.Controls.Add(this.cbxMove);
            gbxMod.Controls.Add(this.cbxChamfer);
            gbxMod.Controls.Add(this.cbxRotate);
            gbxMod.Controls.Add(this.label1);
            gbxMod.Controls.Add(this.cbxTweak);
            gbxMod.Controls.Add(this.cbxExtrude);
            gbxMod.Controls.Add(this.cbxStrHTools);
            gbxMod.Controls.Add(this.cbxCreate);
            gbxMod.Controls.Add(this.cbxStrPushPullOverlap);
            gbxMod.Controls.Add(this.cbxSmoothGroup);
            gbxMod.Controls.Add(this.cbxStrCut);
            gbxMod.Controls.Add(this.cbxMaterial);
            gbxMod.Controls.Add(this.cbxLocalTweak);
            gbxMod.Controls.Add(this.cbxUVUnwrap);
            gbxMod.Controls.Add(this.cbxStrGTools);
            gbxMod.Controls.Add(this.btnTurnFlow);
            gbxMod.Controls.Add(this.cbxBrushes);
            gbxMod.Controls.Add(this.cbxSubdivision);
            gbxMod.Controls.Add(this.cbxStrDrawMesh);
            gbxMod.Controls.Add(this.cbxSplit);
            gbxMod.Controls.Add(this.cbxStrPushPull);
            gbxMod.Controls.Add(this.cbxSlice);
            gbxMod.Controls.Add(this.cbxStrSTools);
            gbxMod.Controls.Add(this.label3);
            gbxMod.Controls.Add(this.cbxStrNormalMove);
            gbxMod.Controls.Add(this.cbxInset);
            gbxMod.Controls.Add(this.cbxStrExtrude);
            gbxMod.Controls.Add(this.cbxFlipNormal);
            gbxMod.Controls.Add(this.cbxStrChamfer);
            gbxMod.Controls.Add(this.cbxCut);
            gbxMod.Controls.Add(this.cbxStrDTools);
            gbxMod.Controls.Add(this.btnGrowSelection);
            gbxMod.Controls.Add(this.cbxBevel);
            gbxMod.Controls.Add(this.cbxRemove);
            gbxMod.Controls.Add(this.cbxHinge);
            gbxMod.Controls.Add(this.cbxHide);
            gbxMod.Controls.Add(this.cbxRewind);
            gbxMod.Controls.Add(this.label5);
            gbxMod.Controls.Add(this.cbxOptimize);
            gbxMod.Controls.Add(this.cbxUnhide);
            gbxMod.Controls.Add(this.cbxFlatten);
            gbxMod.Controls.Add(this.cbxSelectByEdge);
            gbxMod.Controls.Add(this.cbxTriangulate);
            gbxMod.Controls.Add(this.cbxInverseSelection);
            gbxMod.Controls.Add(this.cbxDuplicate);
            gbxMod.Controls.Add(this.cbxBridge);
            gbxMod.Controls.Add(this.cbxRingSelect);
            gbxMod.Controls.Add(this.cbxGroup);
            gbxMod.Controls.Add(this.btnMiscSelect);
            gbxMod.Controls.Add(this.btnContextualLoop);
            gbxMod.Controls.Add(this.btnUniveralLoop);
            gbxMod.Controls.Add(this.cbxGrow);
            gbxMod.Controls.Add(this.gbxParams);
            gbxMod.Location = new System.Drawing.Point(0, 0);
            gbxMod.Name = "gbxMod";
            gbxMod.Size = new System.Drawing.Size(211, 656);
            gbxMod.TabIndex = 53;
			// 
			// cbxSelectionTools
			// 
            cbxSelectionTools.Appearance = System.Windows.Forms.Appearance.Button;
            cbxSelectionTools.AutoCheck = false;
            cbxSelectionTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxSelectionTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxSelectionTools.Location = new System.Drawing.Point(5, 424);
            cbxSelectionTools.Name = "cbxSelectionTools";
            cbxSelectionTools.Size = new System.Drawing.Size(100, 23);
            cbxSelectionTools.TabIndex = 186;
            cbxSelectionTools.Text = "Selection Tools";
            cbxSelectionTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxSelectionTools.Click += new EventHandler(this.cbxSelectionTools_Click);
			// 
			// cbxScale
			// 
            cbxScale.Appearance = System.Windows.Forms.Appearance.Button;
            cbxScale.AutoCheck = false;
            cbxScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxScale.Location = new System.Drawing.Point(107, 451);
            cbxScale.Name = "cbxScale";
            cbxScale.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cbxScale.Size = new System.Drawing.Size(100, 23);
            cbxScale.TabIndex = 175;
            cbxScale.Text = "Scale";
            cbxScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxScale.Click += new EventHandler(this.cbxScale_Click);
			// 
			// label4
			// 
            label4.Location = new System.Drawing.Point(2, 408);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(101, 13);
            label4.TabIndex = 221;
            label4.Text = "StreamLine Tools";
			// 
			// cbxMove
			// 
            cbxMove.Appearance = System.Windows.Forms.Appearance.Button;
            cbxMove.AutoCheck = false;
            cbxMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxMove.Location = new System.Drawing.Point(5, 451);
            cbxMove.Name = "cbxMove";
            cbxMove.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cbxMove.Size = new System.Drawing.Size(100, 23);
            cbxMove.TabIndex = 172;
            cbxMove.Text = "Move";
            cbxMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxMove.Click += new EventHandler(this.cbxMove_Click);
			// 
			// cbxChamfer
			// 
            cbxChamfer.Appearance = System.Windows.Forms.Appearance.Button;
            cbxChamfer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxChamfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxChamfer.Location = new System.Drawing.Point(5, 283);
            cbxChamfer.Name = "cbxChamfer";
            cbxChamfer.Size = new System.Drawing.Size(100, 23);
            cbxChamfer.TabIndex = 137;
            cbxChamfer.Text = "Chamfer";
            cbxChamfer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxRotate
			// 
            cbxRotate.Appearance = System.Windows.Forms.Appearance.Button;
            cbxRotate.AutoCheck = false;
            cbxRotate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxRotate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxRotate.Location = new System.Drawing.Point(5, 475);
            cbxRotate.Name = "cbxRotate";
            cbxRotate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cbxRotate.Size = new System.Drawing.Size(100, 23);
            cbxRotate.TabIndex = 173;
            cbxRotate.Text = "Rotate";
            cbxRotate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxRotate.Click += new EventHandler(this.cbxRotate_Click);
			// 
			// label1
			// 
            label1.Location = new System.Drawing.Point(2, 267);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(101, 13);
            label1.TabIndex = 220;
            label1.Text = "Visual Tools";
			// 
			// cbxTweak
			// 
            cbxTweak.Appearance = System.Windows.Forms.Appearance.Button;
            cbxTweak.AutoCheck = false;
            cbxTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxTweak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxTweak.Location = new System.Drawing.Point(107, 475);
            cbxTweak.Name = "cbxTweak";
            cbxTweak.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cbxTweak.Size = new System.Drawing.Size(100, 23);
            cbxTweak.TabIndex = 174;
            cbxTweak.Text = "Tweak";
            cbxTweak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxTweak.Click += new EventHandler(this.cbxTweak_Click);
			// 
			// cbxStrHTools
			// 
            cbxStrHTools.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrHTools.AutoCheck = false;
            cbxStrHTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrHTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrHTools.Location = new System.Drawing.Point(107, 577);
            cbxStrHTools.Name = "cbxStrHTools";
            cbxStrHTools.Size = new System.Drawing.Size(100, 23);
            cbxStrHTools.TabIndex = 177;
            cbxStrHTools.Text = "Local Move";
            cbxStrHTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrHTools.Click += new EventHandler(this.cbxStrHTools_Click);
			// 
			// cbxStrPushPullOverlap
			// 
            cbxStrPushPullOverlap.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrPushPullOverlap.AutoCheck = false;
            cbxStrPushPullOverlap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrPushPullOverlap.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrPushPullOverlap.Location = new System.Drawing.Point(107, 625);
            cbxStrPushPullOverlap.Name = "cbxStrPushPullOverlap";
            cbxStrPushPullOverlap.Size = new System.Drawing.Size(100, 23);
            cbxStrPushPullOverlap.TabIndex = 209;
            cbxStrPushPullOverlap.Text = "Push-Pull(Variant)";
            cbxStrPushPullOverlap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrPushPullOverlap.Click += new EventHandler(this.cbxStrPushPullOverlap_Click);
			// 
			// cbxStrCut
			// 
            cbxStrCut.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrCut.AutoCheck = false;
            cbxStrCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrCut.Location = new System.Drawing.Point(5, 601);
            cbxStrCut.Name = "cbxStrCut";
            cbxStrCut.Size = new System.Drawing.Size(100, 23);
            cbxStrCut.TabIndex = 179;
            cbxStrCut.Text = "Cut";
            cbxStrCut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrCut.Click += new EventHandler(this.cbxStrCut_Click);
			// 
			// cbxLocalTweak
			// 
            cbxLocalTweak.Appearance = System.Windows.Forms.Appearance.Button;
            cbxLocalTweak.AutoCheck = false;
            cbxLocalTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxLocalTweak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxLocalTweak.Location = new System.Drawing.Point(107, 499);
            cbxLocalTweak.Name = "cbxLocalTweak";
            cbxLocalTweak.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cbxLocalTweak.Size = new System.Drawing.Size(100, 23);
            cbxLocalTweak.TabIndex = 208;
            cbxLocalTweak.Text = "Local Tweak";
            cbxLocalTweak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxLocalTweak.Click += new EventHandler(this.cbxLocalTweak_Click);
			// 
			// cbxStrGTools
			// 
            cbxStrGTools.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrGTools.AutoCheck = false;
            cbxStrGTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrGTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrGTools.Location = new System.Drawing.Point(5, 577);
            cbxStrGTools.Name = "cbxStrGTools";
            cbxStrGTools.Size = new System.Drawing.Size(100, 23);
            cbxStrGTools.TabIndex = 176;
            cbxStrGTools.Text = "Loop Select";

            cbxStrGTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrGTools.Click += new EventHandler(this.cbxStrGTools_Click);
			// 
			// btnTurnFlow
			// 
            btnTurnFlow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnTurnFlow.Location = new System.Drawing.Point(5, 141);
            btnTurnFlow.Name = "btnTurnFlow";
            btnTurnFlow.Size = new System.Drawing.Size(100, 23);
            btnTurnFlow.TabIndex = 151;
            btnTurnFlow.Text = "Turn Flow...";
			// 
			// cbxBrushes
			// 
            cbxBrushes.Appearance = System.Windows.Forms.Appearance.Button;
            cbxBrushes.AutoCheck = false;
            cbxBrushes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxBrushes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxBrushes.Location = new System.Drawing.Point(5, 499);
            cbxBrushes.Name = "cbxBrushes";
            cbxBrushes.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            cbxBrushes.Size = new System.Drawing.Size(100, 23);
            cbxBrushes.TabIndex = 207;
            cbxBrushes.Text = "Brushes";

            cbxBrushes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxBrushes.Click += new EventHandler(this.cbxBrushes_Click);
			// 
			// cbxStrDrawMesh
			// 
            cbxStrDrawMesh.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrDrawMesh.AutoCheck = false;
            cbxStrDrawMesh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrDrawMesh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrDrawMesh.Location = new System.Drawing.Point(107, 424);
            cbxStrDrawMesh.Name = "cbxStrDrawMesh";
            cbxStrDrawMesh.Size = new System.Drawing.Size(100, 23);
            cbxStrDrawMesh.TabIndex = 180;
            cbxStrDrawMesh.Text = "DrawMesh";
            cbxStrDrawMesh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrDrawMesh.Click += new EventHandler(this.cbxStrDrawMesh_Click);
			// 
			// cbxStrPushPull
			// 
            cbxStrPushPull.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrPushPull.AutoCheck = false;
            cbxStrPushPull.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrPushPull.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrPushPull.Location = new System.Drawing.Point(5, 625);
            cbxStrPushPull.Name = "cbxStrPushPull";
            cbxStrPushPull.Size = new System.Drawing.Size(100, 23);
            cbxStrPushPull.TabIndex = 187;
            cbxStrPushPull.Text = "Push-Pull";
            cbxStrPushPull.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrPushPull.Click += new EventHandler(this.cbxStrPushPull_Click);
			// 
			// cbxSlice
			// 
            cbxSlice.Appearance = System.Windows.Forms.Appearance.Button;
            cbxSlice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxSlice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxSlice.Location = new System.Drawing.Point(107, 355);
            cbxSlice.Name = "cbxSlice";
            cbxSlice.Size = new System.Drawing.Size(100, 23);
            cbxSlice.TabIndex = 117;
            cbxSlice.Text = "Slice";
            cbxSlice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxStrSTools
			// 
            cbxStrSTools.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrSTools.AutoCheck = false;
            cbxStrSTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrSTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrSTools.Location = new System.Drawing.Point(107, 526);
            cbxStrSTools.Name = "cbxStrSTools";
            cbxStrSTools.Size = new System.Drawing.Size(100, 23);
            cbxStrSTools.TabIndex = 181;
            cbxStrSTools.Text = "Bevel/Inset";
            cbxStrSTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrSTools.Click += new EventHandler(this.cbxStrSTools_Click);
			// 
			// label3
			// 
            label3.Location = new System.Drawing.Point(2, 125);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(101, 13);
            label3.TabIndex = 219;
            label3.Text = "Commands";
			// 
			// cbxStrNormalMove
			// 
            cbxStrNormalMove.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrNormalMove.AutoCheck = false;
            cbxStrNormalMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrNormalMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrNormalMove.Location = new System.Drawing.Point(107, 601);
            cbxStrNormalMove.Name = "cbxStrNormalMove";
            cbxStrNormalMove.Size = new System.Drawing.Size(100, 23);
            cbxStrNormalMove.TabIndex = 182;
            cbxStrNormalMove.Text = "Normal Move";
            cbxStrNormalMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrNormalMove.Click += new EventHandler(this.cbxStrNormalMove_Click);
			// 
			// cbxInset
			// 
            cbxInset.Appearance = System.Windows.Forms.Appearance.Button;
            cbxInset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxInset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxInset.Location = new System.Drawing.Point(107, 283);
            cbxInset.Name = "cbxInset";
            cbxInset.Size = new System.Drawing.Size(100, 23);
            cbxInset.TabIndex = 124;
            cbxInset.Text = "Inset";
            cbxInset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxStrExtrude
			// 
            cbxStrExtrude.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrExtrude.AutoCheck = false;
            cbxStrExtrude.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrExtrude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrExtrude.Location = new System.Drawing.Point(5, 526);
            cbxStrExtrude.Name = "cbxStrExtrude";
            cbxStrExtrude.Size = new System.Drawing.Size(100, 23);
            cbxStrExtrude.TabIndex = 185;
            cbxStrExtrude.Text = "Extrude";
            cbxStrExtrude.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrExtrude.Click += new EventHandler(this.cbxStrExtrude_Click);
			// 
			// cbxStrChamfer
			// 
            cbxStrChamfer.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrChamfer.AutoCheck = false;
            cbxStrChamfer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrChamfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrChamfer.Location = new System.Drawing.Point(107, 550);
            cbxStrChamfer.Name = "cbxStrChamfer";
            cbxStrChamfer.Size = new System.Drawing.Size(100, 23);
            cbxStrChamfer.TabIndex = 183;
            cbxStrChamfer.Text = "Chamfer";
            cbxStrChamfer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrChamfer.Click += new EventHandler(this.cbxStrChamfer_Click);
			// 
			// cbxCut
			// 
            cbxCut.Appearance = System.Windows.Forms.Appearance.Button;
            cbxCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxCut.Location = new System.Drawing.Point(107, 379);
            cbxCut.Name = "cbxCut";
            cbxCut.Size = new System.Drawing.Size(100, 23);
            cbxCut.TabIndex = 127;
            cbxCut.Text = "Cut";
            cbxCut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxStrDTools
			// 
            cbxStrDTools.Appearance = System.Windows.Forms.Appearance.Button;
            cbxStrDTools.AutoCheck = false;
            cbxStrDTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxStrDTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxStrDTools.Location = new System.Drawing.Point(5, 550);
            cbxStrDTools.Name = "cbxStrDTools";
            cbxStrDTools.Size = new System.Drawing.Size(100, 23);
            cbxStrDTools.TabIndex = 184;
            cbxStrDTools.Text = "Create";
            cbxStrDTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxStrDTools.Click += new EventHandler(this.cbxStrDTools_Click);
			// 
			// btnGrowSelection
			// 
            btnGrowSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnGrowSelection.Location = new System.Drawing.Point(5, 24);
            btnGrowSelection.Name = "btnGrowSelection";
            btnGrowSelection.Size = new System.Drawing.Size(100, 23);
            btnGrowSelection.TabIndex = 149;
            btnGrowSelection.Text = "Grow Select...";
			// 
			// cbxBevel
			// 
            cbxBevel.Appearance = System.Windows.Forms.Appearance.Button;
            cbxBevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxBevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxBevel.Location = new System.Drawing.Point(107, 307);
            cbxBevel.Name = "cbxBevel";
            cbxBevel.Size = new System.Drawing.Size(100, 23);
            cbxBevel.TabIndex = 130;
            cbxBevel.Text = "Bevel";
            cbxBevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxHinge
			// 
            cbxHinge.Appearance = System.Windows.Forms.Appearance.Button;
            cbxHinge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxHinge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxHinge.Location = new System.Drawing.Point(5, 307);
            cbxHinge.Name = "cbxHinge";
            cbxHinge.Size = new System.Drawing.Size(100, 23);
            cbxHinge.TabIndex = 136;
            cbxHinge.Text = "Hinge";
            cbxHinge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxHide
			// 
            cbxHide.Appearance = System.Windows.Forms.Appearance.Button;
            cbxHide.AutoCheck = false;
            cbxHide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxHide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxHide.Location = new System.Drawing.Point(107, 48);
            cbxHide.Name = "cbxHide";
            cbxHide.Size = new System.Drawing.Size(100, 23);
            cbxHide.TabIndex = 118;
            cbxHide.Text = "Hide Selected";
            cbxHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxHide.Click += new EventHandler(this.cbxHide_Click);
			// 
			// cbxRewind
			// 
            cbxRewind.Appearance = System.Windows.Forms.Appearance.Button;
            cbxRewind.AutoCheck = false;
            cbxRewind.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxRewind.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxRewind.Location = new System.Drawing.Point(107, 189);
            cbxRewind.Name = "cbxRewind";
            cbxRewind.Size = new System.Drawing.Size(100, 23);
            cbxRewind.TabIndex = 125;
            cbxRewind.Text = "Rewind";
            cbxRewind.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxRewind.Click += new EventHandler(this.cbxRewind_Click);
			// 
			// label5
			// 
            label5.Location = new System.Drawing.Point(2, 8);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(101, 13);
            label5.TabIndex = 218;
            label5.Text = "Selections";
			// 
			// cbxOptimize
			// 
            cbxOptimize.Appearance = System.Windows.Forms.Appearance.Button;
            cbxOptimize.AutoCheck = false;
            cbxOptimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxOptimize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxOptimize.Location = new System.Drawing.Point(107, 165);
            cbxOptimize.Name = "cbxOptimize";
            cbxOptimize.Size = new System.Drawing.Size(100, 23);
            cbxOptimize.TabIndex = 129;
            cbxOptimize.Text = "Optimize";
            cbxOptimize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxOptimize.Click += new EventHandler(this.cbxOptimize_Click);
			// 
			// cbxUnhide
			// 
            cbxUnhide.Appearance = System.Windows.Forms.Appearance.Button;
            cbxUnhide.AutoCheck = false;
            cbxUnhide.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxUnhide.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxUnhide.Location = new System.Drawing.Point(107, 72);
            cbxUnhide.Name = "cbxUnhide";
            cbxUnhide.Size = new System.Drawing.Size(100, 23);
            cbxUnhide.TabIndex = 119;
            cbxUnhide.Text = "Unhide All";
            cbxUnhide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxUnhide.Click += new EventHandler(this.cbxUnhide_Click);
			// 
			// cbxFlatten
			// 
            cbxFlatten.Appearance = System.Windows.Forms.Appearance.Button;
            cbxFlatten.AutoCheck = false;
            cbxFlatten.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxFlatten.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxFlatten.Location = new System.Drawing.Point(107, 141);
            cbxFlatten.Name = "cbxFlatten";
            cbxFlatten.Size = new System.Drawing.Size(100, 23);
            cbxFlatten.TabIndex = 133;
            cbxFlatten.Text = "Unchamfer";
            cbxFlatten.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxFlatten.Click += new EventHandler(this.cbxFlatten_Click);
			// 
			// cbxTriangulate
			// 
            cbxTriangulate.Appearance = System.Windows.Forms.Appearance.Button;
            cbxTriangulate.AutoCheck = false;
            cbxTriangulate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxTriangulate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxTriangulate.Location = new System.Drawing.Point(5, 165);
            cbxTriangulate.Name = "cbxTriangulate";
            cbxTriangulate.Size = new System.Drawing.Size(100, 23);
            cbxTriangulate.TabIndex = 134;
            cbxTriangulate.Text = "Triangulate";
            cbxTriangulate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxTriangulate.Click += new EventHandler(this.cbxTriangulate_Click);
			// 
			// cbxInverseSelection
			// 
            cbxInverseSelection.Appearance = System.Windows.Forms.Appearance.Button;
            cbxInverseSelection.AutoCheck = false;
            cbxInverseSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxInverseSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxInverseSelection.Location = new System.Drawing.Point(5, 48);
            cbxInverseSelection.Name = "cbxInverseSelection";
            cbxInverseSelection.Size = new System.Drawing.Size(100, 23);
            cbxInverseSelection.TabIndex = 120;
            cbxInverseSelection.Text = "Inv Selection";
            cbxInverseSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxInverseSelection.Click += new EventHandler(this.cbxInverseSelection_Click);
			// 
			// cbxDuplicate
			// 
            cbxDuplicate.Appearance = System.Windows.Forms.Appearance.Button;
            cbxDuplicate.AutoCheck = false;
            cbxDuplicate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxDuplicate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxDuplicate.Location = new System.Drawing.Point(107, 213);
            cbxDuplicate.Name = "cbxDuplicate";
            cbxDuplicate.Size = new System.Drawing.Size(100, 23);
            cbxDuplicate.TabIndex = 135;
            cbxDuplicate.Text = "Duplicate";
            cbxDuplicate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// cbxBridge
			// 
            cbxBridge.Appearance = System.Windows.Forms.Appearance.Button;
            cbxBridge.AutoCheck = false;
            cbxBridge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxBridge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxBridge.Location = new System.Drawing.Point(5, 237);
            cbxBridge.Name = "cbxBridge";
            cbxBridge.Size = new System.Drawing.Size(100, 23);
            cbxBridge.TabIndex = 150;
            cbxBridge.Text = "Bridge";
            cbxBridge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxBridge.Click += new EventHandler(this.cbxBridge_Click);
			// 
			// cbxRingSelect
			// 
            cbxRingSelect.Appearance = System.Windows.Forms.Appearance.Button;
            cbxRingSelect.AutoCheck = false;
            cbxRingSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            cbxRingSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxRingSelect.Location = new System.Drawing.Point(5, 72);
            cbxRingSelect.Name = "cbxRingSelect";
            cbxRingSelect.Size = new System.Drawing.Size(100, 23);
            cbxRingSelect.TabIndex = 131;
            cbxRingSelect.Text = "Loop Select";

            cbxRingSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cbxRingSelect.Click += new EventHandler(this.cbxRingSelect_Click);
			// 
			// btnMiscSelect
			// 
            btnMiscSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnMiscSelect.Location = new System.Drawing.Point(107, 24);
            btnMiscSelect.Name = "btnMiscSelect";
            btnMiscSelect.Size = new System.Drawing.Size(100, 23);
            btnMiscSelect.TabIndex = 147;
            btnMiscSelect.Text = "Select...";
			// 
			// btnContextualLoop
			// 
            btnContextualLoop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnContextualLoop.Location = new System.Drawing.Point(5, 96);
            btnContextualLoop.Name = "btnContextualLoop";
            btnContextualLoop.Size = new System.Drawing.Size(100, 23);
            btnContextualLoop.TabIndex = 199;
            btnContextualLoop.Text = "Contextual Loop...";
			// 
			// btnUniveralLoop
			// 
            btnUniveralLoop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnUniveralLoop.Location = new System.Drawing.Point(107, 96);
            btnUniveralLoop.Name = "btnUniveralLoop";
            btnUniveralLoop.Size = new System.Drawing.Size(100, 23);
            btnUniveralLoop.TabIndex = 200;
            btnUniveralLoop.Text = "Universal Loop...";
			// 
			// cbxGrow
			// 
            cbxGrow.Appearance = System.Windows.Forms.Appearance.Button;
            cbxGrow.AutoCheck = false;
            cbxGrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cbxGrow.Location = new System.Drawing.Point(101, 774);
            cbxGrow.Name = "cbxGrow";
            cbxGrow.Size = new System.Drawing.Size(103, 23);
            cbxGrow.TabIndex = 123;
            cbxGrow.Text = "Grow Select";
            cbxGrow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            toolTip1.SetToolTip(this.cbxGrow, "+Ctrl");
            cbxGrow.Visible = false;
            cbxGrow.Click += new EventHandler(this.cbxGrow_Click);
			// 
			// PolygonModControl
			// 
            Controls.Add(gbxMod);
            Name = "PolygonModControl";
            Size = new System.Drawing.Size(211, 661);
            gbxMod.ResumeLayout(false);
            ResumeLayout(false);

		}

		/// <summary>
		/// Sets the tooltip text both through CheckBoxTwin's helper and directly on toolTip1, but
		/// does not link a tool. The ...ToolTips overloads further down also do the linking.
		/// </summary>
		public void SetMaterialToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxMaterial, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxMaterial, strToolTip);
		}

		public void SetUVToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxUVUnwrap, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxUVUnwrap, strToolTip);
		}

		public void SetBevelToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxBevel, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxBevel, strToolTip);
		}

		public void SetExtrudeToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxExtrude, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxExtrude, strToolTip);
		}

		public void SetInsetToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxInset, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxInset, strToolTip);
		}

		public void SetCreateToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxCreate, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxCreate, strToolTip);
		}

		/// <summary>
		/// Text-only slice tooltip. SetSliceToolTips sets the same text and also links the button
		/// to a tool.
		/// </summary>
		public void SetSliceToolTip(string strToolTip)
		{
			CheckBoxTwin.SetToolTips(this.cbxSlice, this.toolTip1, strToolTip);
			toolTip1.SetToolTip(this.cbxSlice, strToolTip);
		}


		/// <summary>
		/// Applies the tooltip in both places, then asks the main form to link this button to the
		/// given tool. The same three-step pattern is repeated for every Set...ToolTips method
		/// below.
		/// </summary>
		public void SetDuplicateToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxDuplicate, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxDuplicate, toolTips);
			this.mainForm.AddControlToolLink(this.cbxDuplicate, t);
		}

		public void SetSplitToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplit, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxSplit, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSplit, t);
		}

		public void SetTriangulateToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxTriangulate, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxTriangulate, toolTips);
			this.mainForm.AddControlToolLink(this.cbxTriangulate, t);
		}

		public void SetFlipToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxFlipNormal, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxFlipNormal, toolTips);
			this.mainForm.AddControlToolLink(this.cbxFlipNormal, t);
		}

		public void SetRewindToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRewind, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxRewind, toolTips);
			this.mainForm.AddControlToolLink(this.cbxRewind, t);
		}

		public void SetFlattenToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxFlatten, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxFlatten, toolTips);
			this.mainForm.AddControlToolLink(this.cbxFlatten, t);
		}

		public void SetOptimizeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxOptimize, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxOptimize, toolTips);
			this.mainForm.AddControlToolLink(this.cbxOptimize, t);
		}

		public void SetBridgeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxBridge, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxBridge, toolTips);
			this.mainForm.AddControlToolLink(this.cbxBridge, t);
		}

		public void SetInverseSelectionToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxInverseSelection, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxInverseSelection, toolTips);
			this.mainForm.AddControlToolLink(this.cbxInverseSelection, t);
		}

		public void SetHideSelectionToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxHide, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxHide, toolTips);
			this.mainForm.AddControlToolLink(this.cbxHide, t);
		}

		public void SetUnhideToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxUnhide, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxUnhide, toolTips);
			this.mainForm.AddControlToolLink(this.cbxUnhide, t);
		}

		public void SetLoopSelectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRingSelect, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxRingSelect, toolTips);
			this.mainForm.AddControlToolLink(this.cbxRingSelect, t);
		}

		/// <summary>
		/// Loop and turn-flow tooltips go on the plain Buttons, so the tooltip helper is given a
		/// Button rather than a checkbox here.
		/// </summary>
		public void SetContextLoopSelectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnContextualLoop, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.btnContextualLoop, toolTips);
			this.mainForm.AddControlToolLink(this.btnContextualLoop, t);
		}

		public void SetUniversalLoopSelectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnUniveralLoop, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.btnUniveralLoop, toolTips);
			this.mainForm.AddControlToolLink(this.btnUniveralLoop, t);
		}

		public void SetTurnFlowToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnTurnFlow, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.btnTurnFlow, toolTips);
			this.mainForm.AddControlToolLink(this.btnTurnFlow, t);
		}



		public void SetPolygonRemoveToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRemove, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxRemove, toolTips);
			this.mainForm.AddControlToolLink(this.cbxRemove, t);
		}

		public void SetCutToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxCut, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxCut, toolTips);
			this.mainForm.AddControlToolLink(this.cbxCut, t);
		}

		public void SetSliceToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSlice, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxSlice, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSlice, t);
		}

		public void SetBevelToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxBevel, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxBevel, toolTips);
			this.mainForm.AddControlToolLink(this.cbxBevel, t);
		}

		public void SetExtrudeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxExtrude, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxExtrude, toolTips);
			this.mainForm.AddControlToolLink(this.cbxExtrude, t);
		}

		public void SetInsetToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxInset, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxInset, toolTips);
			this.mainForm.AddControlToolLink(this.cbxInset, t);
		}

		public void SetHingeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxHinge, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxHinge, toolTips);
			this.mainForm.AddControlToolLink(this.cbxHinge, t);
		}

		public void SetSubdivisionToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSubdivision, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxSubdivision, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSubdivision, t);
		}
		
		/// <summary>
		/// The group button is hidden by the designer, so this tooltip and tool link apply to a
		/// control the user cannot see unless it is made visible elsewhere.
		/// </summary>
		public void SetGroupToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxGroup, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxGroup, toolTips);
			this.mainForm.AddControlToolLink(this.cbxGroup, t);
		}

		public void SetSmoothGroupToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSmoothGroup, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxSmoothGroup, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSmoothGroup, t);
		}

		public void SetMaterialToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxMaterial, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxMaterial, toolTips);
			this.mainForm.AddControlToolLink(this.cbxMaterial, t);
		}
	
		public void SetUVMapToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxUVUnwrap, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxUVUnwrap, toolTips);
			this.mainForm.AddControlToolLink(this.cbxUVUnwrap, t);
		}

		public void SetChamferToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxChamfer, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxChamfer, toolTips);
			this.mainForm.AddControlToolLink(this.cbxChamfer, t);
		}
		
		/// <summary>
		/// Reached from sliceCtrl.btnSlice, wired in the constructor. It does nothing until the
		/// slice delegate is assigned.
		/// </summary>
		public void btnSlice_Click(object sender, System.EventArgs e)
		{
			if (this.slice != null)
				this.slice();
		}

		/// <summary>
		/// Reached from sliceCtrl.btnResetPlane and guarded by a null check like the other command
		/// handlers.
		/// </summary>
		public void btnResetPlane_Click(object sender, System.EventArgs e)
		{
			if (this.resetSlicePlane != null)
				this.resetSlicePlane();
		}

		/// <summary>
		/// World-space counterpart of the reset above, reached from sliceCtrl.btnResetPlaneWorld.
		/// </summary>
		public void btnResetPlaneWorld_Click(object sender, System.EventArgs e)
		{
			if (this.resetSlicePlaneWorld != null)
				this.resetSlicePlaneWorld();
		}

		/// <summary>
		/// Passes the request straight to the graphic window, so it is subject to that property's
		/// cast.
		/// </summary>
		public ArrayList GetCurrentCharacterPolygonSmoothIndices()
		{
			return this.graphicWindow.GetCurrentCharacterPolygonSmoothIndices();
		}

		private void cbxSubdivision_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Always keeps isolated vertices, because false is passed for deleteIsolatedVertices.
		/// </summary>
		private void cbxRemove_Click(object sender, System.EventArgs e)
		{
			if (this.remove != null)
				this.remove(false);
		}

		private void cbxExtrude_Click(object sender, System.EventArgs e)
		{
		}

		private void cbxSplit_Click(object sender, System.EventArgs e)
		{
			if (this.split != null)
				this.split();
		}

		private void cbxDuplicate_Click(object sender, System.EventArgs e)
		{
			if (this.duplicate != null)
				this.duplicate();
		}

		private void cbxFlipNormal_Click(object sender, System.EventArgs e)
		{
			if (this.flip != null)
				this.flip();
		}

		private void cbxUnhide_Click(object sender, System.EventArgs e)
		{
			if (this.unHide != null)
				this.unHide();
		}

		private void cbxHide_Click(object sender, System.EventArgs e)
		{
			if (this.hide != null)
				this.hide();
		}

		private void cbxInverseSelection_Click(object sender, System.EventArgs e)
		{
			if (this.inverseSelection != null)
				this.inverseSelection();
		}

		/// <summary>
		/// Handler for the hidden Grow Select checkbox. It passes 0, the same index as the "Single
		/// step grow" menu entry.
		/// </summary>
		private void cbxGrow_Click(object sender, System.EventArgs e)
		{
			if (this.growSelection != null)
				this.growSelection(0);
		}

		private void cbxRewind_Click(object sender, System.EventArgs e)
		{
			if (this.rewind != null)
				this.rewind();
		}

		private void cbxOptimize_Click(object sender, System.EventArgs e)
		{
			if (this.optimize != null)
				this.optimize();
		}

		/// <summary>
		/// Reacts only when the mode actually changes, so calling it again with the same value is
		/// harmless.
		/// </summary>
		public void SwitchMode(bool inCurveMode)
		{
			if (this.inCurveMode != inCurveMode)
			{
				this.inCurveMode = inCurveMode;
				// Disabling the outer panel disables every button inside it at once while curve
				// mode is on. Leaving curve mode re-enables them.
				this.gbxMod.Enabled = !this.inCurveMode;
			}
		}

		private void cbxRingSelect_Click(object sender, System.EventArgs e)
		{
			if (this.ringSelect != null)
				this.ringSelect();
		}

		/// <summary>
		/// Wired by the designer to the hidden Edge Select checkbox, so it fires only if that
		/// control is shown or clicked in code.
		/// </summary>
		private void cbxSelectByEdge_Click(object sender, System.EventArgs e)
		{
			if (this.edgeSelect != null)
				this.edgeSelect();
		}

		/// <summary>
		/// Calls the model designer directly instead of going through a delegate, so it runs
		/// without any outside assignment. It needs the graphic window to exist.
		/// </summary>
		private void cbxFlatten_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.UnchamferPolygons();
		}

		private void cbxTriangulate_Click(object sender, System.EventArgs e)
		{
			if (this.triangulate != null)
				this.triangulate();
		}

		/// <summary>
		/// The index is not checked against the eight menu labels, so the delegate receives
		/// whatever the menu reports.
		/// </summary>
		private void DoMiscEdgeSelection(int index)
		{
			if (this.miscSelect != null)
				this.miscSelect(index);
		}

		/// <summary>
		/// Index 3 is the fourth grow-menu label, "Shrink selection". It calls shrinkSelection with
		/// no argument, while 0, 1 and 2 go to growSelection with the index unchanged. For example,
		/// picking "Full grow" calls growSelection(1).
		/// </summary>
		private void DoGrowSelect(int index)
		{
			if (index == 3)
			{
				if (this.shrinkSelection != null)
					this.shrinkSelection();
			}
			else
			{
				if (this.growSelection != null)
					this.growSelection(index);
			}
		}

		/// <summary>
		/// Only indexes 0 and 1 do anything, matching the two labels of the turn-flow menu. Any
		/// other index falls through the switch silently.
		/// </summary>
		private void DoTurnFlow(int index)
		{
			switch (index)
			{
				case 0:
					if (this.turnPolygonNoRelaxFlow != null)
						this.turnPolygonNoRelaxFlow();
					break;

				case 1:
					if (this.turnPolygonRelaxFlow != null)
						this.turnPolygonRelaxFlow();
					break;
			}
		}

		/// <summary>
		/// Calls the model designer directly. Index 0 expands by range, index 1 by gap, and other
		/// indexes are ignored.
		/// </summary>
		private void DoContextualLoopSelection(int index)
		{
			switch(index)
			{
                case 0:
					this.graphicWindow.modelDesigner.ExpandLoopSelection_Range_Contextual();
					break;

                case 1:
                    this.graphicWindow.modelDesigner.ExpandLoopSelection_Gap_Contextual();
                    break;
			}
		}

		/// <summary>
		/// Same index mapping as the contextual version, but it calls the non-contextual expand
		/// methods.
		/// </summary>
		private void DoUniversalLoopSelection(int index)
		{
			switch(index)
			{
				case 0:
					this.graphicWindow.modelDesigner.ExpandLoopSelection_Range();
					break;

				case 1:
					this.graphicWindow.modelDesigner.ExpandLoopSelection_Gap();
					break;
			}
		}

		private void cbxBridge_Click(object sender, System.EventArgs e)
		{
			if (this.bridge != null)
				this.bridge();
		}

		/// <summary>
		/// The StreamLine tooltip setters follow the same three-step pattern: helper, toolTip1, and
		/// tool link through the main form.
		/// </summary>
		public void SetStrlSelectionToolsToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSelectionTools, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxSelectionTools, toolTips);
			this.mainForm.AddControlToolLink(this.cbxSelectionTools, t);
		}

		public void SetStrlDrawMeshToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrDrawMesh, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrDrawMesh, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrDrawMesh, t);
		}

		public void SetStrlMoveToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxMove, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxMove, toolTips);
			this.mainForm.AddControlToolLink(this.cbxMove, t);
		}

		public void SetStrlRotateToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRotate, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxRotate, toolTips);
			this.mainForm.AddControlToolLink(this.cbxRotate, t);
		}

		public void SetStrlScaleToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxScale, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxScale, toolTips);
			this.mainForm.AddControlToolLink(this.cbxScale, t);
		}

		public void SetStrlTweakToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxTweak, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxTweak, toolTips);
			this.mainForm.AddControlToolLink(this.cbxTweak, t);
		}

		public void SetStrlBrushesToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxBrushes, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxBrushes, toolTips);
			this.mainForm.AddControlToolLink(this.cbxBrushes, t);
		}

		/// <summary>
		/// The StreamLine buttons bypass the delegates and activate a tool on the model designer's
		/// streamLineEngine. That engine must exist on the graphic window's model designer when the
		/// button is clicked.
		/// </summary>
		private void cbxMove_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateMoveStreamLineTool();
		}

		private void cbxRotate_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateRotateStreamLineTool();
		}

		private void cbxScale_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateScaleStreamLineTool();
		}

		private void cbxTweak_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateTweakStreamLineTool();
		}

		private void cbxSelectionTools_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateSelectionToolsStreamLineTool();
		}

		private void cbxStrDrawMesh_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateDrawMeshStreamLineTool();
		}

        /// <summary>
        /// Extrude here activates the StreamLine extrude tool. It is separate from cbxExtrude,
        /// which has no click action and only toggles.
        /// </summary>
        private void cbxStrExtrude_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateExtrudeStreamLineTool();
		}

        private void cbxStrChamfer_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateChamferStreamLineTool();
		}

        private void cbxStrCut_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateCutStreamLineTool();
		}

        private void cbxStrNormalMove_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateNormalMoveStreamLineTool();
		}

        private void cbxStrPushPull_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivatePushPullStreamLineTool();
		}

		/// <summary>
		/// Activates the variant push-pull tool, the button labelled "Push-Pull(Variant)".
		/// </summary>
		private void cbxStrPushPullOverlap_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivatePushPullOverlapStreamLineTool();
		}

		public void SetStrlExtrudeToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrExtrude, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrExtrude, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrExtrude, t);
		}

		public void SetStrlChamferToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrChamfer, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrChamfer, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrChamfer, t);
		}

		public void SetStrlCutToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrCut, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrCut, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrCut, t);
		}

		public void SetStrlNormalMoveToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrNormalMove, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrNormalMove, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrNormalMove, t);
		}

		public void SetStrlPushPullToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrPushPull, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrPushPull, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrPushPull, t);
		}

		public void SetStrlPushPullOverlapToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrPushPullOverlap, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrPushPullOverlap, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrPushPullOverlap, t);
		}

		public void SetStrlLocalTweakToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxLocalTweak, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxLocalTweak, toolTips);
			this.mainForm.AddControlToolLink(this.cbxLocalTweak, t);
		}

		/// <summary>
		/// Labelled "Bevel/Inset" in the designer and activates the engine's S-tool entry point.
		/// The D, G and H handlers below follow the same pattern for "Create", "Loop Select" and
		/// "Local Move".
		/// </summary>
		private void cbxStrSTools_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivatePolygonSStreamLineTool();
		}

		private void cbxStrDTools_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivatePolygonDStreamLineTool();
		}

		private void cbxStrGTools_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivatePolygonGStreamLineTool();
		}

		private void cbxStrHTools_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivatePolygonHStreamLineTool();
		}

		/// <summary>
		/// Tooltip and tool link for the "Bevel/Inset" StreamLine button. The D, G and H setters
		/// below do the same for their buttons.
		/// </summary>
		public void SetStrlSToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrSTools, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrSTools, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrSTools, t);
		}

		public void SetStrlDToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrDTools, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrDTools, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrDTools, t);
		}

		public void SetStrlGToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrGTools, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrGTools, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrGTools, t);
		}

		public void SetStrlHToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxStrHTools, this.toolTip1, toolTips);
			toolTip1.SetToolTip(this.cbxStrHTools, toolTips);
			this.mainForm.AddControlToolLink(this.cbxStrHTools, t);
		}

		/// <summary>
		/// Activates the brushes tool on the StreamLine engine, again without a delegate.
		/// </summary>
		private void cbxBrushes_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateBrushesStreamLineTool();
		}

		/// <summary>
		/// Activates local tweak on the StreamLine engine. It is separate from cbxTweak, which
		/// activates the plain tweak tool.
		/// </summary>
		private void cbxLocalTweak_Click(object sender, System.EventArgs e)
		{
			this.graphicWindow.modelDesigner.streamLineEngine.ActivateLocalTweakStreamLineTool();
		}
	}
}
