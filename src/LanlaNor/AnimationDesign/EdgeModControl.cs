/*
 * Builds the edge-editing tool panel for the animation design form and routes each button press to
 * an editing or selection action. Most commands are public delegate fields filled in by the owner.
 * Button clicks and MenuButton picks invoke them only when they are non-null, and the chosen menu
 * index decides which delegate runs or which arguments it gets. Spline, loop-expansion, symmetry
 * and StreamLine buttons instead call the model designer, reached through mainForm's graphic
 * window. The constructor runs InitializeComponent first, then wraps controls in CheckBoxTwin and
 * MenuButton objects, creates the parameter controls and hooks Load to respace the button columns.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// A user control whose whole visible content is the single gbxMod panel. Every button lives
	/// inside that panel, so enabling or disabling gbxMod switches the entire tool set at once.
	/// </summary>
	public class EdgeModControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Command callbacks that the owning code assigns. Each click or menu handler below checks
        /// its field for null before invoking it, so a field left unassigned turns its button into
        /// a silent no-op rather than an exception.
        /// </summary>
        public EdgeModControl.Remove remove;
        public EdgeModControl.InverseSelection inverseSelection;
        public EdgeModControl.GrowSelection growSelection;
        public EdgeModControl.ShrinkSelection shrinkSelection;
        public EdgeModControl.RingSelect ringSelect;
        public EdgeModControl.LoopSelect loopSelect;
        public EdgeModControl.GrowSiblingLoopEdges growSiblingLoopEdges;
        public EdgeModControl.InVertexSelect inVertexSelect;
        public EdgeModControl.ByVertexSelect byVertexSelect;
        public EdgeModControl.OpenSelect openSelect;
        public EdgeModControl.CreaseSelect creaseSelect;
        public EdgeModControl.SubdCreaseSelect subdCreaseSelect;
        public EdgeModControl.HardEdgesSelect hardEdgesSelect;
        public EdgeModControl.UVSeamEdgesSelect uvSeamEdgesSelect;
        public EdgeModControl.SelecteSymmetryCenterEdges selecteSymmetryCenterEdges;
        public EdgeModControl.VoidSelect voidSelect;
        public EdgeModControl.SlashSelect slashSelect;
        public EdgeModControl.SelectPolygonsInSelectedEdges selectPolygonsInSelectedEdges;
        public EdgeModControl.SelectPolygonsBySelectedEdges selectPolygonsBySelectedEdges;
        public EdgeModControl.SelectPolygonsInsideEdgeSelection selectPolygonsInsideEdgeSelection;
        public EdgeModControl.SelectVerticesInsideEdgeSelection selectVerticesInsideEdgeSelection;
        public EdgeModControl.SubEdgeSelect subEdgeSelect;
        public EdgeModControl.RingConnect ringConnect;
        public EdgeModControl.CapHole capHole;
        public EdgeModControl.CapHoleDefault capHoleDefault;
        public EdgeModControl.HardenSelectedEdges hardenSelectedEdges;
        public EdgeModControl.SoftenSelectedEdges softenSelectedEdges;
        public EdgeModControl.RingConnectDefault ringConnectDefault;
        public EdgeModControl.BreakEdge breakEdge;
        public EdgeModControl.FlipEdge flipEdge;
        public EdgeModControl.SpinEdgeCW spinEdgeCW;
        public EdgeModControl.SpinEdgeCCW spinEdgeCCW;
        public EdgeModControl.SpinEdgeCWRelax spinEdgeCWRelax;
        public EdgeModControl.SpinEdgeCCWRelax spinEdgeCCWRelax;
        public EdgeModControl.WeldLoop weldLoop;
        public EdgeModControl.WeldRing weldRing;
        public EdgeModControl.Bridge bridge;
        public EdgeModControl.Split split;
        /// <summary>
        /// Typed with the parameterless LoopRelax delegate. No handler in this class invokes it.
        /// </summary>
        public EdgeModControl.LoopRelax loopRelaxOld;
        /// <summary>
        /// Invoked only by DoLoopTidy, with two flags that depend on the Loop Tidy menu entry
        /// chosen.
        /// </summary>
        public EdgeModControl.LoopTidy loopTidy;
        /// <summary>
        /// Although named for loop relax, this field is typed as LoopTidy, so it takes the same
        /// (snapToMiddle, customOption) pair. DoLoopRelax is its only caller here.
        /// </summary>
        public EdgeModControl.LoopTidy loopRelax_General;

		/// <summary>
		/// Parameter panels for the individual tools. The constructor creates each one with the
		/// main form and this control, then parents it inside gbxParams.
		/// </summary>
		public ExtrudeEdgeCtrl extrudeEdgeCtrl;
		public CutOperationCtrl cutOperationCtrl;
		public ChamferEdgeCtrl chamferEdgeCtrl;
        public ConnectEdgeCtrl connectEdgeCtrl;
        public SubEdgeSelectCtrl subEdgeSelectCtrl;
        public BorderBridgeCtrl borderBridgeCtrl;
        public BorderCapHoleCtrl borderCapHoleCtrl;
        public EdgePathSelectCtrl edgePathSelectCtrl;
        public SubdCreaseCtrl subdCreaseCtrl;
        public RetopoCtrl retopoCtrl;
        /// <summary>
        /// Despite the field name, this holds an EdgeGroupCtrl.
        /// </summary>
        public EdgeGroupCtrl polygonGroupCtrl;

		/// <summary>
		/// Set once in the constructor. It is needed before the twin list is built, because every
		/// CheckBoxTwin binds mainForm's mouse handlers.
		/// </summary>
		private AnimationDesignForm mainForm;
		/// <summary>
		/// Re-read from mainForm on every access and cast to AnimationDesignGraphicWindow. If the
		/// form holds a window of any other type, the cast throws InvalidCastException at the point
		/// of use.
		/// </summary>
		private AnimationDesignGraphicWindow graphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)mainForm.graphicWindow;
            }
        }
        /// <summary>
        /// Designer-created controls. The public ones can be read and toggled by the tool code and
        /// the parameter panels, while the private ones are reached only through the handlers in
        /// this class.
        /// </summary>
        public System.Windows.Forms.CheckBox cbxCut;
		private System.Windows.Forms.CheckBox cbxRemove;
        private System.Windows.Forms.Panel gbxMod;
		private System.Windows.Forms.CheckBox cbxGrow;
		private System.Windows.Forms.CheckBox cbxInverseSelection;
		private System.Windows.Forms.GroupBox gbxParams;
		public System.Windows.Forms.CheckBox cbxExtrude;
		public System.Windows.Forms.CheckBox cbxChamfer;
        private System.Windows.Forms.CheckBox cbxRingSelect;
		private System.Windows.Forms.CheckBox cbxLoopSelect;
		private System.Windows.Forms.CheckBox cbxOpenSelect;
		private System.Windows.Forms.CheckBox cbxEmptySelect;
		public System.Windows.Forms.CheckBox cbxConnect;
		private System.Windows.Forms.CheckBox cbxSlashSelection;
		private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox cbxBreak;
		public System.Windows.Forms.CheckBox cbxSubEdgeSelect;
		private System.Windows.Forms.CheckBox cbxLoopRelax;
		private System.Windows.Forms.CheckBox cbxLoopTidy;
		private System.Windows.Forms.CheckBox cbxFlip;
        private System.Windows.Forms.CheckBox cbxCreaseSelect;
		public System.Windows.Forms.CheckBox cbxCapHole;
        public System.Windows.Forms.CheckBox cbxBridge;
        private System.Windows.Forms.Button btnMiscSelect;
        private System.Windows.Forms.Button btnLoopTidy;
        private System.Windows.Forms.Button btnGrowSelection;
        private System.Windows.Forms.Button btnRingGrow;
        private System.Windows.Forms.Button btnRingGrowFull;
		public System.Windows.Forms.CheckBox cbxPathSelect;
		private System.Windows.Forms.CheckBox cbxBridgeSelected;
        private System.Windows.Forms.Button btnLoopInsert;
        private System.Windows.Forms.Button btnCapHole;
        private System.Windows.Forms.Button btnSmooth;
        private System.Windows.Forms.CheckBox cbxSplit;
        private System.Windows.Forms.Button btnCollapse;
        public System.Windows.Forms.CheckBox cbxCreaseSubd;
        public System.Windows.Forms.CheckBox cbxRetopo;
        private System.Windows.Forms.Button btnSpin;
        public System.Windows.Forms.CheckBox cbxGroup;
        public System.Windows.Forms.CheckBox cbxTweak;
        public System.Windows.Forms.CheckBox cbxRotate;
        public System.Windows.Forms.CheckBox cbxMove;
        public System.Windows.Forms.CheckBox cbxScale;
        public System.Windows.Forms.CheckBox cbxSelectionTools;
        public System.Windows.Forms.CheckBox cbxStrDrawMesh;
        public System.Windows.Forms.CheckBox cbxStrExtrude;
        public System.Windows.Forms.CheckBox cbxStrDTools;
        public System.Windows.Forms.CheckBox cbxStrChamfer;
        public System.Windows.Forms.CheckBox cbxStrNormalMove;
        public System.Windows.Forms.CheckBox cbxStrSTools;
        public System.Windows.Forms.CheckBox cbxStrGTools;
        public System.Windows.Forms.CheckBox cbxStrCut;
        public System.Windows.Forms.CheckBox cbxStrHTools;
        private System.Windows.Forms.Button btnUniveralLoop;
        private System.Windows.Forms.Button btnContextualLoop;
        public CheckBox cbxCalculateSymmetry;
        private Button btnCreateSpline;
        public CheckBox cbxBrushes;
        public CheckBox cbxLocalTweak;
        private Label label5;
        private Label label3;
        private Label label1;
        private Label label4;
        /// <summary>
        /// The designer container that owns toolTip1. It is disposed along with this control in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Mirrors the last mode passed to SwitchMode. It starts false, so the panel is enabled
        /// until curve mode is switched on.
        /// </summary>
        bool inCurveMode = false;

		/// <summary>
		/// Keeps a reference to every MenuButton built in the constructor. The local twin list, by
		/// contrast, goes out of scope once the constructor ends.
		/// </summary>
		ArrayList menuButtons = new ArrayList();
		/// <summary>
		/// InitializeComponent must run first, because every later step passes the controls it
		/// creates. Before that call those fields are still null.
		/// </summary>
		public EdgeModControl(AnimationDesignForm mainForm)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The form is stored before any handler referring to it is built, and the form is then
			// told about this control through SetShiftFocusControl.
			this.mainForm = mainForm;
			this.mainForm.SetShiftFocusControl(this);

			// Wraps each clickable control with the main form's mouse-down and mouse-up handlers.
			// The boolean is true for exactly the thirteen controls that also get a MenuButton
			// below, and those all pass a null click handler, so their presses act only through
			// the menu.
			ArrayList twinButtonList = new ArrayList();
			twinButtonList.Add(new CheckBoxTwin(
				this.btnGrowSelection, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnMiscSelect, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnRingGrowFull, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnRingGrow, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// For plain command buttons, the third argument is the click handler that carries out
			// the command. Here that is cbxInverseSelection_Click.
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxInverseSelection, false, new System.EventHandler(this.cbxInverseSelection_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxLoopSelect, false, new System.EventHandler(this.cbxLoopSelect_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnContextualLoop, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
                this.btnUniveralLoop, true, null,
                new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
                new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
				this.cbxRemove, false, new System.EventHandler(this.cbxRemove_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxSplit, false, new System.EventHandler(this.cbxSplit_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxBridgeSelected, false, new System.EventHandler(this.cbxBridgeSelected_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// btnCollapse is a Button with no MenuButton, so it takes the false flag and a direct
			// click handler, unlike the other Buttons in this list.
			twinButtonList.Add(new CheckBoxTwin(
				this.btnCollapse, false, new System.EventHandler(this.btnCollapse_Click),
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnSpin, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnSmooth, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
                this.btnCreateSpline, true, null,
                new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
                new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
				this.btnCapHole, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnLoopTidy, true, null,
                new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.btnLoopInsert, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxLoopRelax, true, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			// These toggle-style checkboxes keep their designer AutoCheck and get no click handler
			// through the twin. Only the shared mouse-down and mouse-up routing is added to them.
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxPathSelect, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxCreaseSubd, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxSubEdgeSelect, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
                this.cbxBridge, false, null,
                new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
                new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
				this.cbxChamfer, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxExtrude, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxConnect, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
			twinButtonList.Add(new CheckBoxTwin(
				this.cbxCut, false, null,
				new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
				new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            // StreamLine buttons. Each is paired with a handler that activates a StreamLine tool
            // on the model designer.
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxSelectionTools, false, new System.EventHandler(this.cbxSelectionTools_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
                this.cbxStrDrawMesh, false, new System.EventHandler(this.cbxStrDrawMesh_Click),
                new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
                new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxMove, false, new System.EventHandler(this.cbxMove_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxScale, false, new System.EventHandler(this.cbxScale_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxRotate, false, new System.EventHandler(this.cbxRotate_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxTweak, false, new System.EventHandler(this.cbxTweak_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxBrushes, false, new System.EventHandler(this.cbxBrushes_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxLocalTweak, false, new System.EventHandler(this.cbxLocalTweak_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrExtrude, false, new System.EventHandler(this.cbxStrExtrude_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrSTools, false, new System.EventHandler(this.cbxStrSTools_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrDTools, false, new System.EventHandler(this.cbxStrDTools_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrChamfer, false, new System.EventHandler(this.cbxStrChamfer_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrGTools, false, new System.EventHandler(this.cbxStrGTools_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrHTools, false, new System.EventHandler(this.cbxStrHTools_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
                this.cbxStrCut, false, new System.EventHandler(this.cbxStrCut_Click),
                new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
                new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));
            twinButtonList.Add(new CheckBoxTwin(
            	this.cbxStrNormalMove, false, new System.EventHandler(this.cbxStrNormalMove_Click),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseDown),
            	new MouseEventHandler(this.mainForm.OnToolControlMouseUp)));

			// Each MenuButton pairs a control with a list of entries, and its doAction receives
			// the zero-based index of the entry picked. Reordering, adding or removing strings
			// therefore shifts which branch of the matching Do... method runs.
			MenuButton button;
			// Fourteen entries, indexes 0 to 13. DoMiscEdgeSelection must keep its cases in this
			// same order; for example "Hard edges" is index 7 and calls hardEdgesSelect.
			button = new MenuButton(this.btnMiscSelect,
				new string[] {
					"Edges in selected vertices",
					"Edges by selected vertices",
					"Open edges",
					"Edges in empty faces",
					"Slash edges",
					"Crease edges",
					"Subd Crease edges",
					"Hard edges",
					"UV seam edges",
					"Along symmetry center",
					"Polygons in selected edges",
					"Polygons by selected edges",
					"Polygons Inside Selection",
					"Vertices Inside Selection",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoMiscEdgeSelection);

			// Three entries, which DoLoopTidy turns into the flag pairs (false,false),
			// (true,false) and (true,true).
			button = new MenuButton(this.btnLoopTidy,
				new string[] {
					"Single step standard",
					"Single step mid position",
					"Advanced",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoLoopTidy);

            // The loop relax menu is attached to a CheckBox rather than a Button. DoLoopRelax maps
            // its three entries onto the same three flag pairs that Loop Tidy uses.
            button = new MenuButton(this.cbxLoopRelax,
                new string[] {
					"Loop Relax",
					"Loop Relax(Mid Position)",
					"Loop Relax Advanced",
				});
            this.menuButtons.Add(button);
            button.doAction = new MenuButton.DoAction(this.DoLoopRelax);

            // Index 3, "Shrink selection", is routed to shrinkSelection. Indexes 0 to 2 are passed
            // unchanged to growSelection.
            button = new MenuButton(this.btnGrowSelection,
				new string[] {
					"Single step grow",
					"Full grow",
					"Within same symmetry side",
					"Shrink selection",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoGrowSelect);

			// The labels count from 1 but the index does not: "Stride 3" reaches DoRingGrow as 2.
			button = new MenuButton(this.btnRingGrow,
				new string[] {
					"Stride 1",
					"Stride 2",
					"Stride 3",
					"Stride 4",
					"Stride 5",
					"Stride 6",
					"Stride 7",
					"Stride 8",
					"Stride 9",
					"Stride 10",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoRingGrow);

			// Same ten strides as Ring Grow. The handler differs only by passing true as growAll.
			button = new MenuButton(this.btnRingGrowFull,
				new string[] {
					"Stride 1",
					"Stride 2",
					"Stride 3",
					"Stride 4",
					"Stride 5",
					"Stride 6",
					"Stride 7",
					"Stride 8",
					"Stride 9",
					"Stride 10",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoRingGrowFull);

			// Index 0 calls ringConnectDefault, and any other index calls ringConnect.
			button = new MenuButton(this.btnLoopInsert,
				new string[] {
					"Connect 1",
					"Connect +",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoLoopInsert);

			// Index 0 calls capHoleDefault, and any other index calls capHole.
			button = new MenuButton(this.btnCapHole,
				new string[] {
					"Cap hole 0",
					"Cap hole +",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoCapHole);

			// Index 0 hardens the selected edges; any other index softens them.
			button = new MenuButton(this.btnSmooth,
				new string[] {
					"Harden selected",
					"Soften selected",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoSmooth);

			// The string order (CW, CW relax, CCW, CCW relax) must match the if-chain in DoSpin.
			button = new MenuButton(this.btnSpin,
				new string[] {
					"Spin CW",
					"Spin CW (Relax)",
					"Spin CCW",
					"Spin CCW (Relax)",
				});
			this.menuButtons.Add(button);
			button.doAction = new MenuButton.DoAction(this.DoSpin);

            // Five entries. DoSpline maps indexes 0 to 3 explicitly and sends every other index to
            // the transform-spline call.
            button = new MenuButton(this.btnCreateSpline,
                new string[] {
					"Closed spline",
					"Opened spline",
                    "Splines",
                    "Splines(Individual)",
					"Transform spline",
				});
            this.menuButtons.Add(button);
            button.doAction = new MenuButton.DoAction(this.DoSpline);

            // Index 0 expands the loop selection by range and index 1 by gap, both in the
            // contextual variant.
            button = new MenuButton(this.btnContextualLoop,
                new string[] {
					"Contextual Loop(Range)",
					"Contextual Loop(Gap)",
				});
            this.menuButtons.Add(button);
            button.doAction = new MenuButton.DoAction(this.DoContextualLoopSelection);

            // Same Range/Gap pair as the contextual menu, but it calls the non-contextual
            // expansion methods.
            button = new MenuButton(this.btnUniveralLoop,
                new string[] {
					"Universal Loop(Range)",
					"Universal Loop(Gap)",
				});
            this.menuButtons.Add(button);
            button.doAction = new MenuButton.DoAction(this.DoUniversalLoopSelection);

            // Runs over this control's whole tree after the twins and menus exist and before their
            // borders are reset below.
            GraphicForm.SmoothControls(this);

			// Border sizes are reset only after SmoothControls has processed the controls.
			foreach (CheckBoxTwin twin in twinButtonList)
				twin.ResetBorderSize();

            // Hands toolTip1 to AbstractGraphicWindow, so the graphic window code can reach the
            // tooltip used by this panel.
            AbstractGraphicWindow.AddToolTipControl(this.toolTip1);

            // The panel starts hidden. Whatever hosts it has to make it visible.
            this.Visible = false;
            // InitializeComponent attaches no Click handler to cbxRemove, so the Remove button is
            // wired here.
            cbxRemove.Click += new EventHandler(this.cbxRemove_Click);

			// EDGE EXTRUDE
            extrudeEdgeCtrl = new ExtrudeEdgeCtrl(this.mainForm, this);
			// Every parameter control is placed at (0,0) inside gbxParams, so they all share one
			// origin. gbxParams itself is created hidden, sized 32 by 21, and sits at y=775, below
			// gbxMod's 631-pixel height.
			this.extrudeEdgeCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.extrudeEdgeCtrl);

			// CUT
			cutOperationCtrl = new CutOperationCtrl(this.mainForm, this);
            // Same placement rule: origin of gbxParams.
            cutOperationCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.cutOperationCtrl);

			// CHAMFER
			chamferEdgeCtrl = new ChamferEdgeCtrl(this.mainForm, this);
            this.chamferEdgeCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.chamferEdgeCtrl);

			// CONNECT
			connectEdgeCtrl = new ConnectEdgeCtrl(this.mainForm, this);
            this.connectEdgeCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(this.connectEdgeCtrl);

            // SUBD EDGE
			subEdgeSelectCtrl = new SubEdgeSelectCtrl(this.mainForm, this);
            subEdgeSelectCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(subEdgeSelectCtrl);

			// BORDER BRIDGE
			borderBridgeCtrl = new BorderBridgeCtrl(this.mainForm, this);
			borderBridgeCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(borderBridgeCtrl);

			// CAP HOLE BORDER
			borderCapHoleCtrl = new BorderCapHoleCtrl(this.mainForm, this);
			borderCapHoleCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(borderCapHoleCtrl);


			// EDGES PATH SELECT
			edgePathSelectCtrl = new EdgePathSelectCtrl(this.mainForm, this);
			edgePathSelectCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(edgePathSelectCtrl);

			// SUBD CREASE
			subdCreaseCtrl = new SubdCreaseCtrl(this.mainForm, this);
			subdCreaseCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(subdCreaseCtrl);


			// RETOPO
			retopoCtrl = new RetopoCtrl(this.mainForm, this);
			retopoCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(retopoCtrl);


			// POLYGON GROUP
			polygonGroupCtrl = new EdgeGroupCtrl(this.mainForm, this);
			// Last parameter panel. It uses the same origin as the others.
			polygonGroupCtrl.Location = new System.Drawing.Point(0, 0);
			this.gbxParams.Controls.Add(polygonGroupCtrl);

            // Spacing is deferred to Load, so it works from the control positions as they stand
            // when the control first loads, rather than from the constructor's state.
            this.Load += new EventHandler(this.EdgeModControl_Load);
        }

        /// <summary>
        /// Refreshes the controls through GraphicForm first, then respaces the columns from the
        /// positions that result.
        /// </summary>
        private void EdgeModControl_Load(object sender, EventArgs e)
        {
            GraphicForm.RefereshControls(sender, e);
            TidyUpSapcing();
        }

        /// <summary>
        /// The row pitch is measured rather than hard-coded. Each array holds one column of one
        /// section, listed top to bottom.
        /// </summary>
        private void TidyUpSapcing()
        {
            // The pitch is the distance between the first and second rows of the left selection
            // column. With the designer positions this is 48 - 24 = 24 pixels.
            int spacing = this.btnRingGrowFull.Location.Y - this.btnGrowSelection.Location.Y;
            // Left and right selection columns, four rows each, x=5 and x=107.
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.btnGrowSelection, this.btnRingGrowFull, this.cbxInverseSelection, this.btnContextualLoop });
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.btnMiscSelect, this.btnRingGrow, this.cbxLoopSelect, this.btnUniveralLoop });
            // Command section: six rows on the left starting at y=141, and five on the right.
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxRemove, this.cbxBridgeSelected, this.btnSpin, this.btnCreateSpline, this.btnLoopTidy, this.cbxLoopRelax });
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxSplit, this.btnCollapse, this.btnSmooth, this.btnCapHole, this.btnLoopInsert });
            // Visual Tools section, starting at y=307.
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxPathSelect, this.cbxSubEdgeSelect, this.cbxChamfer, this.cbxConnect });
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxCreaseSubd, this.cbxBridge, this.cbxExtrude, this.cbxCut });
            // StreamLine move, rotate and brush rows. The Selection Tools and DrawMesh buttons
            // above them at y=426 are not in any group and keep their designer position.
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxMove, this.cbxRotate, this.cbxBrushes });
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxScale, this.cbxTweak, this.cbxLocalTweak });
            // Bottom StreamLine block: four rows per column starting at y=528.
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxStrExtrude, this.cbxStrDTools, this.cbxStrGTools, this.cbxStrCut });
            GraphicForm.SpacingCtrolsVertically(spacing, new Control[] { this.cbxStrSTools, this.cbxStrChamfer, this.cbxStrHTools, this.cbxStrNormalMove });
        }
		
		/// <summary>
		/// Disposes the designer container, and with it toolTip1, only on an explicit dispose. The
		/// base class then handles the child controls.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Designer layout. Most checkboxes set AutoCheck to false, so a click does not toggle them
		/// by itself. The tool toggles (Cut, Extrude, Chamfer, Loop Insert, Path Select, Sub-D
		/// Select, Bridge Holes, Crease Subd, Retopo, Edge Group, Cap Hole) keep the default.
		/// Several controls are created with Visible false and placed below the panel's height.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cbxRemove = new System.Windows.Forms.CheckBox();
			this.cbxCut = new System.Windows.Forms.CheckBox();
			this.gbxMod = new System.Windows.Forms.Panel();
            this.cbxSelectionTools = new System.Windows.Forms.CheckBox();
            this.cbxScale = new System.Windows.Forms.CheckBox();
            this.cbxMove = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbxRotate = new System.Windows.Forms.CheckBox();
            this.cbxPathSelect = new System.Windows.Forms.CheckBox();
            this.cbxLocalTweak = new System.Windows.Forms.CheckBox();
            this.cbxTweak = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxBrushes = new System.Windows.Forms.CheckBox();
            this.cbxExtrude = new System.Windows.Forms.CheckBox();
            this.cbxStrDrawMesh = new System.Windows.Forms.CheckBox();
            this.cbxStrHTools = new System.Windows.Forms.CheckBox();
            this.cbxChamfer = new System.Windows.Forms.CheckBox();
            this.cbxStrExtrude = new System.Windows.Forms.CheckBox();
            this.cbxLoopRelax = new System.Windows.Forms.CheckBox();
            this.cbxStrCut = new System.Windows.Forms.CheckBox();
            this.cbxConnect = new System.Windows.Forms.CheckBox();
            this.cbxStrDTools = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxStrGTools = new System.Windows.Forms.CheckBox();
            this.cbxSubEdgeSelect = new System.Windows.Forms.CheckBox();
            this.cbxStrChamfer = new System.Windows.Forms.CheckBox();
            this.btnLoopTidy = new System.Windows.Forms.Button();
            this.cbxStrSTools = new System.Windows.Forms.CheckBox();
            this.cbxBridge = new System.Windows.Forms.CheckBox();
            this.cbxStrNormalMove = new System.Windows.Forms.CheckBox();
            this.btnGrowSelection = new System.Windows.Forms.Button();
            this.cbxCreaseSubd = new System.Windows.Forms.CheckBox();
            this.cbxBridgeSelected = new System.Windows.Forms.CheckBox();
            this.cbxInverseSelection = new System.Windows.Forms.CheckBox();
            this.btnLoopInsert = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.btnCapHole = new System.Windows.Forms.Button();
            this.cbxLoopSelect = new System.Windows.Forms.CheckBox();
            this.btnSmooth = new System.Windows.Forms.Button();
            this.cbxSplit = new System.Windows.Forms.CheckBox();
            this.btnMiscSelect = new System.Windows.Forms.Button();
            this.btnCreateSpline = new System.Windows.Forms.Button();
            this.btnCollapse = new System.Windows.Forms.Button();
            this.btnRingGrow = new System.Windows.Forms.Button();
            this.btnSpin = new System.Windows.Forms.Button();
            this.btnRingGrowFull = new System.Windows.Forms.Button();
            this.btnContextualLoop = new System.Windows.Forms.Button();
            this.cbxCalculateSymmetry = new System.Windows.Forms.CheckBox();
            this.btnUniveralLoop = new System.Windows.Forms.Button();
            this.cbxGroup = new System.Windows.Forms.CheckBox();
            this.cbxRetopo = new System.Windows.Forms.CheckBox();
            this.cbxCapHole = new System.Windows.Forms.CheckBox();
            this.cbxCreaseSelect = new System.Windows.Forms.CheckBox();
            this.cbxFlip = new System.Windows.Forms.CheckBox();
            this.cbxLoopTidy = new System.Windows.Forms.CheckBox();
            this.cbxBreak = new System.Windows.Forms.CheckBox();
            this.cbxSlashSelection = new System.Windows.Forms.CheckBox();
            this.cbxEmptySelect = new System.Windows.Forms.CheckBox();
            this.cbxOpenSelect = new System.Windows.Forms.CheckBox();
            this.cbxRingSelect = new System.Windows.Forms.CheckBox();
            this.gbxParams = new System.Windows.Forms.GroupBox();
            this.cbxGrow = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxMod.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxRemove
            // 
            this.cbxRemove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRemove.AutoCheck = false;
            this.cbxRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRemove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRemove.Location = new System.Drawing.Point(5, 141);
            this.cbxRemove.Name = "cbxRemove";
            this.cbxRemove.Size = new System.Drawing.Size(100, 23);
            this.cbxRemove.TabIndex = 110;
            this.cbxRemove.Text = "Remove";
            this.cbxRemove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxCut
            // 
            this.cbxCut.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCut.Location = new System.Drawing.Point(107, 379);
            this.cbxCut.Name = "cbxCut";
            this.cbxCut.Size = new System.Drawing.Size(100, 23);
            this.cbxCut.TabIndex = 107;
            this.cbxCut.Text = "Cut";
            this.cbxCut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gbxMod
            // 
            this.gbxMod.Controls.Add(this.cbxSelectionTools);
            this.gbxMod.Controls.Add(this.cbxScale);
            this.gbxMod.Controls.Add(this.cbxMove);
            this.gbxMod.Controls.Add(this.label4);
            this.gbxMod.Controls.Add(this.cbxRotate);
            this.gbxMod.Controls.Add(this.cbxPathSelect);
            this.gbxMod.Controls.Add(this.cbxLocalTweak);
            this.gbxMod.Controls.Add(this.cbxCut);
            this.gbxMod.Controls.Add(this.cbxTweak);
            this.gbxMod.Controls.Add(this.label1);
            this.gbxMod.Controls.Add(this.cbxBrushes);
            this.gbxMod.Controls.Add(this.cbxExtrude);
            this.gbxMod.Controls.Add(this.cbxStrDrawMesh);
            this.gbxMod.Controls.Add(this.cbxRemove);
            this.gbxMod.Controls.Add(this.cbxStrHTools);
            this.gbxMod.Controls.Add(this.cbxChamfer);
            this.gbxMod.Controls.Add(this.cbxStrExtrude);
            this.gbxMod.Controls.Add(this.cbxLoopRelax);
            this.gbxMod.Controls.Add(this.cbxStrCut);
            this.gbxMod.Controls.Add(this.cbxConnect);
            this.gbxMod.Controls.Add(this.cbxStrDTools);
            this.gbxMod.Controls.Add(this.label3);
            this.gbxMod.Controls.Add(this.cbxStrGTools);
            this.gbxMod.Controls.Add(this.cbxSubEdgeSelect);
            this.gbxMod.Controls.Add(this.cbxStrChamfer);
            this.gbxMod.Controls.Add(this.btnLoopTidy);
            this.gbxMod.Controls.Add(this.cbxStrSTools);
            this.gbxMod.Controls.Add(this.cbxBridge);
            this.gbxMod.Controls.Add(this.cbxStrNormalMove);
            this.gbxMod.Controls.Add(this.btnGrowSelection);
            this.gbxMod.Controls.Add(this.cbxCreaseSubd);
            this.gbxMod.Controls.Add(this.cbxBridgeSelected);
            this.gbxMod.Controls.Add(this.cbxInverseSelection);
            this.gbxMod.Controls.Add(this.btnLoopInsert);
            this.gbxMod.Controls.Add(this.label5);
            this.gbxMod.Controls.Add(this.btnCapHole);
            this.gbxMod.Controls.Add(this.cbxLoopSelect);
            this.gbxMod.Controls.Add(this.btnSmooth);
            this.gbxMod.Controls.Add(this.cbxSplit);
            this.gbxMod.Controls.Add(this.btnMiscSelect);
            this.gbxMod.Controls.Add(this.btnCreateSpline);
            this.gbxMod.Controls.Add(this.btnCollapse);
            this.gbxMod.Controls.Add(this.btnRingGrow);
            this.gbxMod.Controls.Add(this.btnSpin);
            this.gbxMod.Controls.Add(this.btnRingGrowFull);
            this.gbxMod.Controls.Add(this.btnContextualLoop);
            this.gbxMod.Controls.Add(this.cbxCalculateSymmetry);
            this.gbxMod.Controls.Add(this.btnUniveralLoop);
            this.gbxMod.Controls.Add(this.cbxGroup);
            this.gbxMod.Controls.Add(this.cbxRetopo);
            this.gbxMod.Controls.Add(this.cbxCapHole);
            this.gbxMod.Controls.Add(this.cbxCreaseSelect);
            this.gbxMod.Controls.Add(this.cbxFlip);
            this.gbxMod.Controls.Add(this.cbxLoopTidy);
            this.gbxMod.Controls.Add(this.cbxBreak);
            this.gbxMod.Controls.Add(this.cbxSlashSelection);
            this.gbxMod.Controls.Add(this.cbxEmptySelect);
            this.gbxMod.Controls.Add(this.cbxOpenSelect);
            this.gbxMod.Controls.Add(this.cbxRingSelect);
            this.gbxMod.Controls.Add(this.gbxParams);
            this.gbxMod.Controls.Add(this.cbxGrow);
            this.gbxMod.Location = new System.Drawing.Point(0, 0);
            this.gbxMod.Name = "gbxMod";
            this.gbxMod.Size = new System.Drawing.Size(211, 631);
            this.gbxMod.TabIndex = 53;
            // 
            // cbxSelectionTools
            // 
            this.cbxSelectionTools.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSelectionTools.AutoCheck = false;
            this.cbxSelectionTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSelectionTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSelectionTools.Location = new System.Drawing.Point(5, 426);
            this.cbxSelectionTools.Name = "cbxSelectionTools";
            this.cbxSelectionTools.Size = new System.Drawing.Size(100, 23);
            this.cbxSelectionTools.TabIndex = 188;
            this.cbxSelectionTools.Text = "Selection Tools";
            this.cbxSelectionTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSelectionTools.Click += new System.EventHandler(this.cbxSelectionTools_Click);
            // 
            // cbxScale
            // 
            this.cbxScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxScale.AutoCheck = false;
            this.cbxScale.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxScale.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxScale.Location = new System.Drawing.Point(107, 453);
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
            this.cbxMove.Location = new System.Drawing.Point(5, 453);
            this.cbxMove.Name = "cbxMove";
            this.cbxMove.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxMove.Size = new System.Drawing.Size(100, 23);
            this.cbxMove.TabIndex = 172;
            this.cbxMove.Text = "Move";
            this.cbxMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxMove.Click += new System.EventHandler(this.cbxMove_Click);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(2, 410);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 13);
            this.label4.TabIndex = 222;
            this.label4.Text = "StreamLine Tools";
            // 
            // cbxRotate
            // 
            this.cbxRotate.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRotate.AutoCheck = false;
            this.cbxRotate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRotate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRotate.Location = new System.Drawing.Point(5, 477);
            this.cbxRotate.Name = "cbxRotate";
            this.cbxRotate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxRotate.Size = new System.Drawing.Size(100, 23);
            this.cbxRotate.TabIndex = 173;
            this.cbxRotate.Text = "Rotate";
            this.cbxRotate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRotate.Click += new System.EventHandler(this.cbxRotate_Click);
            // 
            // cbxPathSelect
            // 
            this.cbxPathSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxPathSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxPathSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxPathSelect.Location = new System.Drawing.Point(5, 307);
            this.cbxPathSelect.Name = "cbxPathSelect";
            this.cbxPathSelect.Size = new System.Drawing.Size(100, 23);
            this.cbxPathSelect.TabIndex = 151;
            this.cbxPathSelect.Text = "Path Select";
            this.cbxPathSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxLocalTweak
            // 
            this.cbxLocalTweak.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLocalTweak.AutoCheck = false;
            this.cbxLocalTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLocalTweak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLocalTweak.Location = new System.Drawing.Point(107, 501);
            this.cbxLocalTweak.Name = "cbxLocalTweak";
            this.cbxLocalTweak.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxLocalTweak.Size = new System.Drawing.Size(100, 23);
            this.cbxLocalTweak.TabIndex = 210;
            this.cbxLocalTweak.Text = "Local Tweak";
            this.cbxLocalTweak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxLocalTweak.Click += new System.EventHandler(this.cbxLocalTweak_Click);
            // 
            // cbxTweak
            // 
            this.cbxTweak.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxTweak.AutoCheck = false;
            this.cbxTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxTweak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxTweak.Location = new System.Drawing.Point(107, 477);
            this.cbxTweak.Name = "cbxTweak";
            this.cbxTweak.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxTweak.Size = new System.Drawing.Size(100, 23);
            this.cbxTweak.TabIndex = 174;
            this.cbxTweak.Text = "Tweak";
            this.cbxTweak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxTweak.Click += new System.EventHandler(this.cbxTweak_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 291);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 221;
            this.label1.Text = "Visual Tools";
            // 
            // cbxBrushes
            // 
            this.cbxBrushes.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBrushes.AutoCheck = false;
            this.cbxBrushes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBrushes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBrushes.Location = new System.Drawing.Point(5, 501);
            this.cbxBrushes.Name = "cbxBrushes";
            this.cbxBrushes.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbxBrushes.Size = new System.Drawing.Size(100, 23);
            this.cbxBrushes.TabIndex = 209;
            this.cbxBrushes.Text = "Brushes";
            this.cbxBrushes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBrushes.Click += new System.EventHandler(this.cbxBrushes_Click);
            // 
            // cbxExtrude
            // 
            this.cbxExtrude.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxExtrude.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxExtrude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxExtrude.Location = new System.Drawing.Point(107, 355);
            this.cbxExtrude.Name = "cbxExtrude";
            this.cbxExtrude.Size = new System.Drawing.Size(100, 23);
            this.cbxExtrude.TabIndex = 128;
            this.cbxExtrude.Text = "Extrude";
            this.cbxExtrude.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStrDrawMesh
            // 
            this.cbxStrDrawMesh.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrDrawMesh.AutoCheck = false;
            this.cbxStrDrawMesh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrDrawMesh.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrDrawMesh.Location = new System.Drawing.Point(107, 426);
            this.cbxStrDrawMesh.Name = "cbxStrDrawMesh";
            this.cbxStrDrawMesh.Size = new System.Drawing.Size(100, 23);
            this.cbxStrDrawMesh.TabIndex = 187;
            this.cbxStrDrawMesh.Text = "DrawMesh";
            this.cbxStrDrawMesh.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrDrawMesh.Click += new System.EventHandler(this.cbxStrDrawMesh_Click);
            // 
            // cbxStrHTools
            // 
            this.cbxStrHTools.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrHTools.AutoCheck = false;
            this.cbxStrHTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrHTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrHTools.Location = new System.Drawing.Point(107, 576);
            this.cbxStrHTools.Name = "cbxStrHTools";
            this.cbxStrHTools.Size = new System.Drawing.Size(100, 23);
            this.cbxStrHTools.TabIndex = 190;
            this.cbxStrHTools.Text = "Ring_Select";
            this.cbxStrHTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrHTools.Click += new System.EventHandler(this.cbxStrHTools_Click);
            // 
            // cbxChamfer
            // 
            this.cbxChamfer.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxChamfer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxChamfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxChamfer.Location = new System.Drawing.Point(5, 355);
            this.cbxChamfer.Name = "cbxChamfer";
            this.cbxChamfer.Size = new System.Drawing.Size(100, 23);
            this.cbxChamfer.TabIndex = 129;
            this.cbxChamfer.Text = "Chamfer";
            this.cbxChamfer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStrExtrude
            // 
            this.cbxStrExtrude.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrExtrude.AutoCheck = false;
            this.cbxStrExtrude.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrExtrude.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrExtrude.Location = new System.Drawing.Point(5, 528);
            this.cbxStrExtrude.Name = "cbxStrExtrude";
            this.cbxStrExtrude.Size = new System.Drawing.Size(100, 23);
            this.cbxStrExtrude.TabIndex = 196;
            this.cbxStrExtrude.Text = "Extrude";
            this.cbxStrExtrude.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrExtrude.Click += new System.EventHandler(this.cbxStrExtrude_Click);
            // 
            // cbxLoopRelax
            // 
            this.cbxLoopRelax.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLoopRelax.AutoCheck = false;
            this.cbxLoopRelax.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLoopRelax.Location = new System.Drawing.Point(5, 261);
            this.cbxLoopRelax.Name = "cbxLoopRelax";
            this.cbxLoopRelax.Size = new System.Drawing.Size(100, 23);
            this.cbxLoopRelax.TabIndex = 140;
            this.cbxLoopRelax.Text = "Loop Relax...";
            this.cbxLoopRelax.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxLoopRelax.Click += new System.EventHandler(this.cbxLoopRelax_Click);
            // 
            // cbxStrCut
            // 
            this.cbxStrCut.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrCut.AutoCheck = false;
            this.cbxStrCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrCut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrCut.Location = new System.Drawing.Point(5, 600);
            this.cbxStrCut.Name = "cbxStrCut";
            this.cbxStrCut.Size = new System.Drawing.Size(100, 23);
            this.cbxStrCut.TabIndex = 191;
            this.cbxStrCut.Text = "Cut";
            this.cbxStrCut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrCut.Click += new System.EventHandler(this.cbxStrCut_Click);
            // 
            // cbxConnect
            // 
            this.cbxConnect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxConnect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxConnect.Location = new System.Drawing.Point(5, 379);
            this.cbxConnect.Name = "cbxConnect";
            this.cbxConnect.Size = new System.Drawing.Size(100, 23);
            this.cbxConnect.TabIndex = 134;
            this.cbxConnect.Text = "Loop Insert";
            this.cbxConnect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStrDTools
            // 
            this.cbxStrDTools.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrDTools.AutoCheck = false;
            this.cbxStrDTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrDTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrDTools.Location = new System.Drawing.Point(5, 552);
            this.cbxStrDTools.Name = "cbxStrDTools";
            this.cbxStrDTools.Size = new System.Drawing.Size(100, 23);
            this.cbxStrDTools.TabIndex = 195;
            this.cbxStrDTools.Text = "Bridge/Cap";
            this.cbxStrDTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrDTools.Click += new System.EventHandler(this.cbxStrDTools_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(2, 125);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 13);
            this.label3.TabIndex = 220;
            this.label3.Text = "Commands";
            // 
            // cbxStrGTools
            // 
            this.cbxStrGTools.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrGTools.AutoCheck = false;
            this.cbxStrGTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrGTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrGTools.Location = new System.Drawing.Point(5, 576);
            this.cbxStrGTools.Name = "cbxStrGTools";
            this.cbxStrGTools.Size = new System.Drawing.Size(100, 23);
            this.cbxStrGTools.TabIndex = 189;
            this.cbxStrGTools.Text = "Loop_Select/Slide";
            this.cbxStrGTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrGTools.Click += new System.EventHandler(this.cbxStrGTools_Click);
            // 
            // cbxSubEdgeSelect
            // 
            this.cbxSubEdgeSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSubEdgeSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSubEdgeSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSubEdgeSelect.Location = new System.Drawing.Point(5, 331);
            this.cbxSubEdgeSelect.Name = "cbxSubEdgeSelect";
            this.cbxSubEdgeSelect.Size = new System.Drawing.Size(100, 23);
            this.cbxSubEdgeSelect.TabIndex = 139;
            this.cbxSubEdgeSelect.Text = "Sub-D Select";
            this.cbxSubEdgeSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStrChamfer
            // 
            this.cbxStrChamfer.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrChamfer.AutoCheck = false;
            this.cbxStrChamfer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrChamfer.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrChamfer.Location = new System.Drawing.Point(107, 552);
            this.cbxStrChamfer.Name = "cbxStrChamfer";
            this.cbxStrChamfer.Size = new System.Drawing.Size(100, 23);
            this.cbxStrChamfer.TabIndex = 194;
            this.cbxStrChamfer.Text = "Chamfer";
            this.cbxStrChamfer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrChamfer.Click += new System.EventHandler(this.cbxStrChamfer_Click);
            // 
            // btnLoopTidy
            // 
            this.btnLoopTidy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLoopTidy.Location = new System.Drawing.Point(5, 237);
            this.btnLoopTidy.Name = "btnLoopTidy";
            this.btnLoopTidy.Size = new System.Drawing.Size(100, 23);
            this.btnLoopTidy.TabIndex = 147;
            this.btnLoopTidy.Text = "Loop Tidy...";
            // 
            // cbxStrSTools
            // 
            this.cbxStrSTools.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrSTools.AutoCheck = false;
            this.cbxStrSTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrSTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrSTools.Location = new System.Drawing.Point(107, 528);
            this.cbxStrSTools.Name = "cbxStrSTools";
            this.cbxStrSTools.Size = new System.Drawing.Size(100, 23);
            this.cbxStrSTools.TabIndex = 192;
            this.cbxStrSTools.Text = "Loop Cut/Slide";
            this.cbxStrSTools.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrSTools.Click += new System.EventHandler(this.cbxStrSTools_Click);
            // 
            // cbxBridge
            // 
            this.cbxBridge.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBridge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBridge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBridge.Location = new System.Drawing.Point(107, 331);
            this.cbxBridge.Name = "cbxBridge";
            this.cbxBridge.Size = new System.Drawing.Size(100, 23);
            this.cbxBridge.TabIndex = 144;
            this.cbxBridge.Text = "Bridge Holes";
            this.cbxBridge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxStrNormalMove
            // 
            this.cbxStrNormalMove.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxStrNormalMove.AutoCheck = false;
            this.cbxStrNormalMove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxStrNormalMove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxStrNormalMove.Location = new System.Drawing.Point(107, 600);
            this.cbxStrNormalMove.Name = "cbxStrNormalMove";
            this.cbxStrNormalMove.Size = new System.Drawing.Size(100, 23);
            this.cbxStrNormalMove.TabIndex = 193;
            this.cbxStrNormalMove.Text = "Normal Move";
            this.cbxStrNormalMove.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxStrNormalMove.Click += new System.EventHandler(this.cbxStrNormalMove_Click);
            // 
            // btnGrowSelection
            // 
            this.btnGrowSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGrowSelection.Location = new System.Drawing.Point(5, 24);
            this.btnGrowSelection.Name = "btnGrowSelection";
            this.btnGrowSelection.Size = new System.Drawing.Size(100, 23);
            this.btnGrowSelection.TabIndex = 148;
            this.btnGrowSelection.Text = "Grow Select...";
            // 
            // cbxCreaseSubd
            // 
            this.cbxCreaseSubd.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreaseSubd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCreaseSubd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreaseSubd.Location = new System.Drawing.Point(107, 307);
            this.cbxCreaseSubd.Name = "cbxCreaseSubd";
            this.cbxCreaseSubd.Size = new System.Drawing.Size(100, 23);
            this.cbxCreaseSubd.TabIndex = 160;
            this.cbxCreaseSubd.Text = "Crease Subd";
            this.cbxCreaseSubd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cbxBridgeSelected
            // 
            this.cbxBridgeSelected.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBridgeSelected.AutoCheck = false;
            this.cbxBridgeSelected.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxBridgeSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBridgeSelected.Location = new System.Drawing.Point(5, 165);
            this.cbxBridgeSelected.Name = "cbxBridgeSelected";
            this.cbxBridgeSelected.Size = new System.Drawing.Size(100, 23);
            this.cbxBridgeSelected.TabIndex = 153;
            this.cbxBridgeSelected.Text = "Bridge";
            this.cbxBridgeSelected.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBridgeSelected.Click += new System.EventHandler(this.cbxBridgeSelected_Click);
            // 
            // cbxInverseSelection
            // 
            this.cbxInverseSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxInverseSelection.AutoCheck = false;
            this.cbxInverseSelection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxInverseSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxInverseSelection.Location = new System.Drawing.Point(5, 72);
            this.cbxInverseSelection.Name = "cbxInverseSelection";
            this.cbxInverseSelection.Size = new System.Drawing.Size(100, 23);
            this.cbxInverseSelection.TabIndex = 125;
            this.cbxInverseSelection.Text = "Inv Selection";
            this.cbxInverseSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxInverseSelection.Click += new System.EventHandler(this.cbxInverseSelection_Click);
            // 
            // btnLoopInsert
            // 
            this.btnLoopInsert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLoopInsert.Location = new System.Drawing.Point(107, 237);
            this.btnLoopInsert.Name = "btnLoopInsert";
            this.btnLoopInsert.Size = new System.Drawing.Size(100, 23);
            this.btnLoopInsert.TabIndex = 155;
            this.btnLoopInsert.Text = "Connect...";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(2, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 13);
            this.label5.TabIndex = 219;
            this.label5.Text = "Selections";
            // 
            // btnCapHole
            // 
            this.btnCapHole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCapHole.Location = new System.Drawing.Point(107, 213);
            this.btnCapHole.Name = "btnCapHole";
            this.btnCapHole.Size = new System.Drawing.Size(100, 23);
            this.btnCapHole.TabIndex = 156;
            this.btnCapHole.Text = "Cap Hole...";
            // 
            // cbxLoopSelect
            // 
            this.cbxLoopSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLoopSelect.AutoCheck = false;
            this.cbxLoopSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxLoopSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoopSelect.Location = new System.Drawing.Point(107, 72);
            this.cbxLoopSelect.Name = "cbxLoopSelect";
            this.cbxLoopSelect.Size = new System.Drawing.Size(100, 23);
            this.cbxLoopSelect.TabIndex = 131;
            this.cbxLoopSelect.Text = "Loop Select";
            this.cbxLoopSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxLoopSelect.Click += new System.EventHandler(this.cbxLoopSelect_Click);
            this.cbxLoopSelect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxLoopSelect_MouseUp);
            // 
            // btnSmooth
            // 
            this.btnSmooth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSmooth.Location = new System.Drawing.Point(107, 189);
            this.btnSmooth.Name = "btnSmooth";
            this.btnSmooth.Size = new System.Drawing.Size(100, 23);
            this.btnSmooth.TabIndex = 157;
            this.btnSmooth.Text = "Hard/Soften...";
            // 
            // cbxSplit
            // 
            this.cbxSplit.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSplit.AutoCheck = false;
            this.cbxSplit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxSplit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSplit.Location = new System.Drawing.Point(107, 141);
            this.cbxSplit.Name = "cbxSplit";
            this.cbxSplit.Size = new System.Drawing.Size(100, 23);
            this.cbxSplit.TabIndex = 158;
            this.cbxSplit.Text = "Split";
            this.cbxSplit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSplit.Click += new System.EventHandler(this.cbxSplit_Click);
            // 
            // btnMiscSelect
            // 
            this.btnMiscSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMiscSelect.Location = new System.Drawing.Point(107, 24);
            this.btnMiscSelect.Name = "btnMiscSelect";
            this.btnMiscSelect.Size = new System.Drawing.Size(100, 23);
            this.btnMiscSelect.TabIndex = 146;
            this.btnMiscSelect.Text = "Select...";
            // 
            // btnCreateSpline
            // 
            this.btnCreateSpline.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCreateSpline.Location = new System.Drawing.Point(5, 213);
            this.btnCreateSpline.Name = "btnCreateSpline";
            this.btnCreateSpline.Size = new System.Drawing.Size(100, 23);
            this.btnCreateSpline.TabIndex = 202;
            this.btnCreateSpline.Text = "Create Spline...";
            // 
            // btnCollapse
            // 
            this.btnCollapse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCollapse.Location = new System.Drawing.Point(107, 165);
            this.btnCollapse.Name = "btnCollapse";
            this.btnCollapse.Size = new System.Drawing.Size(100, 23);
            this.btnCollapse.TabIndex = 159;
            this.btnCollapse.Text = "Collapse Ring";
            this.btnCollapse.Click += new System.EventHandler(this.btnCollapse_Click);
            // 
            // btnRingGrow
            // 
            this.btnRingGrow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRingGrow.Location = new System.Drawing.Point(107, 48);
            this.btnRingGrow.Name = "btnRingGrow";
            this.btnRingGrow.Size = new System.Drawing.Size(100, 23);
            this.btnRingGrow.TabIndex = 149;
            this.btnRingGrow.Text = "Ring Grow...";
            // 
            // btnSpin
            // 
            this.btnSpin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSpin.Location = new System.Drawing.Point(5, 189);
            this.btnSpin.Name = "btnSpin";
            this.btnSpin.Size = new System.Drawing.Size(100, 23);
            this.btnSpin.TabIndex = 162;
            this.btnSpin.Text = "Spin...";
            // 
            // btnRingGrowFull
            // 
            this.btnRingGrowFull.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRingGrowFull.Location = new System.Drawing.Point(5, 48);
            this.btnRingGrowFull.Name = "btnRingGrowFull";
            this.btnRingGrowFull.Size = new System.Drawing.Size(100, 23);
            this.btnRingGrowFull.TabIndex = 150;
            this.btnRingGrowFull.Text = "R-Grow Full...";
            // 
            // btnContextualLoop
            // 
            this.btnContextualLoop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnContextualLoop.Location = new System.Drawing.Point(5, 96);
            this.btnContextualLoop.Name = "btnContextualLoop";
            this.btnContextualLoop.Size = new System.Drawing.Size(100, 23);
            this.btnContextualLoop.TabIndex = 199;
            this.btnContextualLoop.Text = "Contextual Loop...";
            // 
            // cbxCalculateSymmetry
            // 
            this.cbxCalculateSymmetry.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCalculateSymmetry.AutoCheck = false;
            this.cbxCalculateSymmetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCalculateSymmetry.Location = new System.Drawing.Point(-16, 738);
            this.cbxCalculateSymmetry.Name = "cbxCalculateSymmetry";
            this.cbxCalculateSymmetry.Size = new System.Drawing.Size(103, 23);
            this.cbxCalculateSymmetry.TabIndex = 201;
            this.cbxCalculateSymmetry.Text = "Cal Symmetry";
            this.cbxCalculateSymmetry.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCalculateSymmetry.Visible = false;
            this.cbxCalculateSymmetry.Click += new System.EventHandler(this.cbxCalculateSymmetry_Click);
            // 
            // btnUniveralLoop
            // 
            this.btnUniveralLoop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUniveralLoop.Location = new System.Drawing.Point(107, 96);
            this.btnUniveralLoop.Name = "btnUniveralLoop";
            this.btnUniveralLoop.Size = new System.Drawing.Size(100, 23);
            this.btnUniveralLoop.TabIndex = 200;
            this.btnUniveralLoop.Text = "Universal Loop...";
            // 
            // cbxGroup
            // 
            this.cbxGroup.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxGroup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxGroup.Location = new System.Drawing.Point(141, 746);
            this.cbxGroup.Name = "cbxGroup";
            this.cbxGroup.Size = new System.Drawing.Size(103, 23);
            this.cbxGroup.TabIndex = 163;
            this.cbxGroup.Text = "Edge Group";
            this.cbxGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxGroup.Visible = false;
            // 
            // cbxRetopo
            // 
            this.cbxRetopo.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRetopo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxRetopo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRetopo.Location = new System.Drawing.Point(104, 738);
            this.cbxRetopo.Name = "cbxRetopo";
            this.cbxRetopo.Size = new System.Drawing.Size(103, 23);
            this.cbxRetopo.TabIndex = 161;
            this.cbxRetopo.Text = "Retopo";
            this.cbxRetopo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxRetopo.Visible = false;
            // 
            // cbxCapHole
            // 
            this.cbxCapHole.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCapHole.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbxCapHole.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCapHole.Location = new System.Drawing.Point(49, 746);
            this.cbxCapHole.Name = "cbxCapHole";
            this.cbxCapHole.Size = new System.Drawing.Size(103, 23);
            this.cbxCapHole.TabIndex = 145;
            this.cbxCapHole.Text = "Cap Hole";
            this.cbxCapHole.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCapHole.Visible = false;
            // 
            // cbxCreaseSelect
            // 
            this.cbxCreaseSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxCreaseSelect.AutoCheck = false;
            this.cbxCreaseSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxCreaseSelect.Location = new System.Drawing.Point(133, 815);
            this.cbxCreaseSelect.Name = "cbxCreaseSelect";
            this.cbxCreaseSelect.Size = new System.Drawing.Size(103, 23);
            this.cbxCreaseSelect.TabIndex = 143;
            this.cbxCreaseSelect.Text = "Crease Select";
            this.cbxCreaseSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxCreaseSelect.Visible = false;
            this.cbxCreaseSelect.Click += new System.EventHandler(this.cbxCreaseSelect_Click);
            // 
            // cbxFlip
            // 
            this.cbxFlip.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxFlip.AutoCheck = false;
            this.cbxFlip.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxFlip.Location = new System.Drawing.Point(32, 742);
            this.cbxFlip.Name = "cbxFlip";
            this.cbxFlip.Size = new System.Drawing.Size(103, 23);
            this.cbxFlip.TabIndex = 142;
            this.cbxFlip.Text = "Flip";
            this.cbxFlip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxFlip.Visible = false;
            this.cbxFlip.Click += new System.EventHandler(this.cbxFlip_Click);
            // 
            // cbxLoopTidy
            // 
            this.cbxLoopTidy.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxLoopTidy.AutoCheck = false;
            this.cbxLoopTidy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxLoopTidy.Location = new System.Drawing.Point(51, 742);
            this.cbxLoopTidy.Name = "cbxLoopTidy";
            this.cbxLoopTidy.Size = new System.Drawing.Size(103, 23);
            this.cbxLoopTidy.TabIndex = 141;
            this.cbxLoopTidy.Text = "Loop Tidy";
            this.cbxLoopTidy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxLoopTidy, "Left/Middle/Right click    +A");
            this.cbxLoopTidy.Visible = false;
            this.cbxLoopTidy.Click += new System.EventHandler(this.cbxLoopTidy_Click);
            this.cbxLoopTidy.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxLoopTidy_MouseUp);
            // 
            // cbxBreak
            // 
            this.cbxBreak.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxBreak.AutoCheck = false;
            this.cbxBreak.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxBreak.Location = new System.Drawing.Point(141, 746);
            this.cbxBreak.Name = "cbxBreak";
            this.cbxBreak.Size = new System.Drawing.Size(103, 23);
            this.cbxBreak.TabIndex = 137;
            this.cbxBreak.Text = "Break";
            this.cbxBreak.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxBreak.Visible = false;
            this.cbxBreak.Click += new System.EventHandler(this.cbxBreak_Click);
            // 
            // cbxSlashSelection
            // 
            this.cbxSlashSelection.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxSlashSelection.AutoCheck = false;
            this.cbxSlashSelection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxSlashSelection.Location = new System.Drawing.Point(9, 767);
            this.cbxSlashSelection.Name = "cbxSlashSelection";
            this.cbxSlashSelection.Size = new System.Drawing.Size(103, 23);
            this.cbxSlashSelection.TabIndex = 135;
            this.cbxSlashSelection.Text = "Slash Select";
            this.cbxSlashSelection.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxSlashSelection.Visible = false;
            this.cbxSlashSelection.Click += new System.EventHandler(this.cbxSlashSelection_Click);
            // 
            // cbxEmptySelect
            // 
            this.cbxEmptySelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxEmptySelect.AutoCheck = false;
            this.cbxEmptySelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxEmptySelect.Location = new System.Drawing.Point(60, 815);
            this.cbxEmptySelect.Name = "cbxEmptySelect";
            this.cbxEmptySelect.Size = new System.Drawing.Size(103, 23);
            this.cbxEmptySelect.TabIndex = 133;
            this.cbxEmptySelect.Text = "EmptyF Select";
            this.cbxEmptySelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxEmptySelect.Visible = false;
            this.cbxEmptySelect.Click += new System.EventHandler(this.cbxEmptySelect_Click);
            // 
            // cbxOpenSelect
            // 
            this.cbxOpenSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxOpenSelect.AutoCheck = false;
            this.cbxOpenSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxOpenSelect.Location = new System.Drawing.Point(9, 815);
            this.cbxOpenSelect.Name = "cbxOpenSelect";
            this.cbxOpenSelect.Size = new System.Drawing.Size(103, 23);
            this.cbxOpenSelect.TabIndex = 132;
            this.cbxOpenSelect.Text = "Open Select";
            this.cbxOpenSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbxOpenSelect.Visible = false;
            this.cbxOpenSelect.Click += new System.EventHandler(this.cbxOpenSelect_Click);
            // 
            // cbxRingSelect
            // 
            this.cbxRingSelect.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxRingSelect.AutoCheck = false;
            this.cbxRingSelect.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxRingSelect.Location = new System.Drawing.Point(68, 746);
            this.cbxRingSelect.Name = "cbxRingSelect";
            this.cbxRingSelect.Size = new System.Drawing.Size(103, 23);
            this.cbxRingSelect.TabIndex = 130;
            this.cbxRingSelect.Text = "Ring Select";
            this.cbxRingSelect.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxRingSelect, "/Middle/Right click to grow");
            this.cbxRingSelect.Visible = false;
            this.cbxRingSelect.Click += new System.EventHandler(this.cbxRingSelect_Click);
            this.cbxRingSelect.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cbxRingSelect_MouseUp);
            // 
            // gbxParams
            // 
            this.gbxParams.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxParams.Location = new System.Drawing.Point(120, 775);
            this.gbxParams.Name = "gbxParams";
            this.gbxParams.Size = new System.Drawing.Size(32, 21);
            this.gbxParams.TabIndex = 127;
            this.gbxParams.TabStop = false;
            this.gbxParams.Visible = false;
            // 
            // cbxGrow
            // 
            this.cbxGrow.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbxGrow.AutoCheck = false;
            this.cbxGrow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxGrow.Location = new System.Drawing.Point(146, 803);
            this.cbxGrow.Name = "cbxGrow";
            this.cbxGrow.Size = new System.Drawing.Size(103, 23);
            this.cbxGrow.TabIndex = 126;
            this.cbxGrow.Text = "Grow Select";
            this.cbxGrow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip1.SetToolTip(this.cbxGrow, "+Ctrl");
            this.cbxGrow.Visible = false;
            this.cbxGrow.Click += new System.EventHandler(this.cbxGrow_Click);
            // 
            // EdgeModControl
            // 
            this.Controls.Add(this.gbxMod);
            this.Name = "EdgeModControl";
            this.Size = new System.Drawing.Size(211, 642);
            this.gbxMod.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		/// <summary>
		/// Every Set...ToolTip(s) method follows this pattern: it passes the text to CheckBoxTwin's
		/// helper and sets it directly on toolTip1. It then registers the control with the tool t
		/// on the main form, so the form can relate that button to its tool.
		/// </summary>
		public void SetCutToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxCut, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxCut, strToolTip);
            this.mainForm.AddControlToolLink(cbxCut, t);
        }
		/// <summary>
		/// Targets the Split command button in the right column.
		/// </summary>
		public void SetSplitToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSplit, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxSplit, strToolTip);
            this.mainForm.AddControlToolLink(cbxSplit, t);
        }
		/// <summary>
		/// Targets cbxConnect, the "Loop Insert" toggle. The similarly named SetConnectToolTips
		/// targets the "Connect..." menu button instead.
		/// </summary>
		public void SetConnectToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxConnect, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxConnect, strToolTip);
            this.mainForm.AddControlToolLink(cbxConnect, t);
        }
		public void SetChamferToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxChamfer, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxChamfer, strToolTip);
            this.mainForm.AddControlToolLink(cbxChamfer, t);
        }
		public void SetExtrudeToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxExtrude, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxExtrude, strToolTip);
            this.mainForm.AddControlToolLink(cbxExtrude, t);
        }
		/// <summary>
		/// Targets cbxBridge, labelled "Bridge Holes". SetBridgeToolTip handles the separate
		/// "Bridge" command button.
		/// </summary>
		public void SetBriggeHolesToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxBridge, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxBridge, strToolTip);
            this.mainForm.AddControlToolLink(cbxBridge, t);
        }
		/// <summary>
		/// Targets the "Sub-D Select" toggle.
		/// </summary>
		public void SetSub_DSelectToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxSubEdgeSelect, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxSubEdgeSelect, strToolTip);
            this.mainForm.AddControlToolLink(cbxSubEdgeSelect, t);
        }
		public void SetCreaseSubdToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxCreaseSubd, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxCreaseSubd, strToolTip);
            this.mainForm.AddControlToolLink(cbxCreaseSubd, t);
        }
		/// <summary>
		/// cbxRetopo is created hidden, so its tooltip only appears if other code makes it visible.
		/// </summary>
		public void SetRetopoToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRetopo, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxRetopo, strToolTip);
            this.mainForm.AddControlToolLink(cbxRetopo, t);
        }
		public void SetPathSelectToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxPathSelect, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxPathSelect, strToolTip);
            this.mainForm.AddControlToolLink(cbxPathSelect, t);
        }
		/// <summary>
		/// Targets the "Inv Selection" command button.
		/// </summary>
		public void SetInverseSelectionToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxInverseSelection, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxInverseSelection, toolTips);
            this.mainForm.AddControlToolLink(cbxInverseSelection, t);
        }
		public void SetLoopSelectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxLoopSelect, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.cbxLoopSelect, toolTips);
            this.mainForm.AddControlToolLink(cbxLoopSelect, t);
        }
		/// <summary>
		/// Targets the Contextual Loop menu button.
		/// </summary>
		public void SetContextLoopSelectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnContextualLoop, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnContextualLoop, toolTips);
            this.mainForm.AddControlToolLink(this.btnContextualLoop, t);
        }
        public void SetUniversalLoopSelectToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.btnUniveralLoop, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.btnUniveralLoop, toolTips);
            this.mainForm.AddControlToolLink(this.btnUniveralLoop, t);
        }
        /// <summary>
        /// Applies to the Spin menu button as a whole, not to the individual menu entries.
        /// </summary>
        public void SetSpinToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnSpin, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnSpin, toolTips);
            this.mainForm.AddControlToolLink(this.btnSpin, t);
        }
		public void SetHardenSoftenToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnSmooth, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnSmooth, toolTips);
            this.mainForm.AddControlToolLink(btnSmooth, t);
        }
		public void SetLoopTidyToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnLoopTidy, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnLoopTidy, toolTips);
            this.mainForm.AddControlToolLink(this.btnLoopTidy, t);
        }
		public void SetCapHoleToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnCapHole, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnCapHole, toolTips);
            this.mainForm.AddControlToolLink(this.btnCapHole, t);
        }
		/// <summary>
		/// Targets btnLoopInsert, captioned "Connect...". This is not the cbxConnect toggle that
		/// SetConnectToolTip handles.
		/// </summary>
		public void SetConnectToolTips(string toolTips, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnLoopInsert, this.toolTip1, toolTips);
			this.toolTip1.SetToolTip(this.btnLoopInsert, toolTips);
            this.mainForm.AddControlToolLink(this.btnLoopInsert, t);
        }
        public void SetCreateSplineToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.btnCreateSpline, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.btnCreateSpline, toolTips);
            this.mainForm.AddControlToolLink(this.btnCreateSpline, t);
        }
        /// <summary>
        /// cbxFlip is created hidden.
        /// </summary>
        public void SetFlipToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxFlip, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxFlip, strToolTip);
            this.mainForm.AddControlToolLink(cbxFlip, t);
        }
		public void SetLoopRelaxToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxLoopRelax, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxLoopRelax, strToolTip);
            this.mainForm.AddControlToolLink(cbxLoopRelax, t);
        }
		/// <summary>
		/// Targets cbxBridgeSelected, the "Bridge" command button whose click invokes the bridge
		/// delegate.
		/// </summary>
		public void SetBridgeToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxBridgeSelected, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxBridgeSelected, strToolTip);
            this.mainForm.AddControlToolLink(cbxBridgeSelected, t);
        }
		/// <summary>
		/// Targets the "Collapse Ring" button, whose click invokes weldRing.
		/// </summary>
		public void SetCollapseRingToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.btnCollapse, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.btnCollapse, strToolTip);
            this.mainForm.AddControlToolLink(btnCollapse, t);
        }
		/// <summary>
		/// Targets the Remove command button.
		/// </summary>
		public void SetEdgeRemoveToolTip(string strToolTip, ITool t)
		{
			CheckBoxTwin.SetToolTips(this.cbxRemove, this.toolTip1, strToolTip);
			this.toolTip1.SetToolTip(this.cbxRemove, strToolTip);
            this.mainForm.AddControlToolLink(this.cbxRemove, t);
        }
		/// <summary>
		/// Always passes false as deleteIsolatedVertices. This button offers no path that passes
		/// true.
		/// </summary>
		private void cbxRemove_Click(object sender, System.EventArgs e)
		{
			if (this.remove != null)
				this.remove(false);
		}

        /// <summary>
        /// Runs the inverse-selection callback when one is assigned.
        /// </summary>
        private void cbxInverseSelection_Click(object sender, System.EventArgs e)
		{
			if (this.inverseSelection != null)
				this.inverseSelection();
		}

		/// <summary>
		/// Passes index 0, the same value the "Single step grow" menu entry sends. cbxGrow is
		/// created hidden.
		/// </summary>
		private void cbxGrow_Click(object sender, System.EventArgs e)
		{
            if (this.growSelection != null)
                this.growSelection(0);
        }

		/// <summary>
		/// Runs the loop-selection callback when one is assigned.
		/// </summary>
		private void cbxLoopSelect_Click(object sender, System.EventArgs e)
		{
            if (this.loopSelect != null)
                this.loopSelect();
        }

        /// <summary>
        /// cbxRingSelect is created hidden. When visible, a click runs ringSelect.
        /// </summary>
        private void cbxRingSelect_Click(object sender, System.EventArgs e)
		{
			if (this.ringSelect != null)
				this.ringSelect();
		}


		/// <summary>
		/// Same call as the "Open edges" menu entry, index 2 of the Select menu.
		/// </summary>
		private void cbxOpenSelect_Click(object sender, System.EventArgs e)
		{
			if (this.openSelect != null)
				this.openSelect();
		}

		/// <summary>
		/// The "EmptyF Select" button calls voidSelect, just like menu index 3, "Edges in empty
		/// faces".
		/// </summary>
		private void cbxEmptySelect_Click(object sender, System.EventArgs e)
		{
			if (this.voidSelect != null)
				this.voidSelect();
		}
        
		/// <summary>
		/// Acts only when the mode actually changes, so repeated calls with the same value do
		/// nothing.
		/// </summary>
		public void SwitchMode(bool inCurveMode)
        {
            if (this.inCurveMode != inCurveMode)
            {
                this.inCurveMode = inCurveMode;
                // Disabling gbxMod greys out every button in this control, StreamLine buttons
                // included, for as long as curve mode lasts.
                this.gbxMod.Enabled = !this.inCurveMode;
            }
        }

		/// <summary>
		/// Same call as menu index 4, "Slash edges".
		/// </summary>
		private void cbxSlashSelection_Click(object sender, System.EventArgs e)
		{
			if (this.slashSelect != null)
				this.slashSelect();
		}
        
		/// <summary>
		/// cbxBreak is created hidden. When visible, its click runs breakEdge.
		/// </summary>
		private void cbxBreak_Click(object sender, System.EventArgs e)
		{
			if (this.breakEdge != null)
				this.breakEdge();
		}

		/// <summary>
		/// Runs flipEdge when assigned, from the hidden Flip button.
		/// </summary>
		private void cbxFlip_Click(object sender, System.EventArgs e)
		{
			if (this.flipEdge != null)
				this.flipEdge();
		}

		/// <summary>
		/// Runs subEdgeSelect when it has been assigned.
		/// </summary>
		private void cbxSubSelect_Click(object sender, System.EventArgs e)
		{
			if (this.subEdgeSelect != null)
				this.subEdgeSelect();
		}

		private void cbxLoopRelax_Click(object sender, System.EventArgs e)
		{
		}

		private void cbxLoopTidy_Click(object sender, System.EventArgs e)
		{
		}

		private void cbxLoopTidy_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void cbxLoopSelect_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		private void cbxRingSelect_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}


		/// <summary>
		/// Same call as menu index 5, "Crease edges".
		/// </summary>
		private void cbxCreaseSelect_Click(object sender, System.EventArgs e)
		{
			if (this.creaseSelect != null)
				this.creaseSelect();
		}

		/// <summary>
		/// Maps the fourteen Select-menu indexes one to one onto callbacks. An index outside 0 to
		/// 13 matches no case and does nothing, and an unassigned callback is skipped.
		/// </summary>
		private void DoMiscEdgeSelection(int index)
		{
			switch (index)
			{
				case 0:
					if (this.inVertexSelect != null)
						this.inVertexSelect();
					break;
				case 1:
					if (this.byVertexSelect != null)
						this.byVertexSelect();
					break;
				case 2:
					if (this.openSelect != null)
						this.openSelect();
					break;
				case 3:
					if (this.voidSelect != null)
						this.voidSelect();
					break;
				case 4:
					if (this.slashSelect != null)
						this.slashSelect();
					break;
				case 5:
					if (this.creaseSelect != null)
						this.creaseSelect();
					break;
				case 6:
					if (this.subdCreaseSelect != null)
						this.subdCreaseSelect();
					break;
				case 7:
					if (this.hardEdgesSelect != null)
						this.hardEdgesSelect();
					break;
				case 8:
					if (this.uvSeamEdgesSelect != null)
						this.uvSeamEdgesSelect();
					break;
				case 9:
					if (this.selecteSymmetryCenterEdges != null)
						this.selecteSymmetryCenterEdges();
					break;
				// Indexes 10 to 13 convert the edge selection into polygon or vertex selections,
				// rather than selecting edges.
				case 10:
					if (this.selectPolygonsInSelectedEdges != null)
						this.selectPolygonsInSelectedEdges();
					break;
				case 11:
					if (this.selectPolygonsBySelectedEdges != null)
						this.selectPolygonsBySelectedEdges();
					break;
                case 12:
                    if (this.selectPolygonsInsideEdgeSelection != null)
                        this.selectPolygonsInsideEdgeSelection();
                    break;
                case 13:
                    if (this.selectVerticesInsideEdgeSelection != null)
                        this.selectVerticesInsideEdgeSelection();
                    break;
            }
		}

		/// <summary>
		/// Turns the menu index into two flags. For example, "Single step mid position" (index 1)
		/// calls loopTidy(true, false).
		/// </summary>
		private void DoLoopTidy(int index)
		{
			// Checked once, before the switch, because all three cases call the same delegate.
			if (this.loopTidy == null)
				return;
			switch (index)
			{
				case 0:
					loopTidy(false, false);
					break;
				case 1:
					loopTidy(true, false);
					break;
				case 2:
					// "Advanced" is the only entry that sets the second flag.
					loopTidy(true, true);
					break;
			}
		}
        /// <summary>
        /// Same index-to-flags mapping as DoLoopTidy, but it calls loopRelax_General. "Loop Relax
        /// Advanced" (index 2) gives (true, true).
        /// </summary>
        private void DoLoopRelax(int index)
        {
            if (this.loopRelax_General == null)
                return;
            switch (index)
            {
                case 0:
                    loopRelax_General(false, false);
                    break;
                case 1:
                    loopRelax_General(true, false);
                    break;
                case 2:
                    loopRelax_General(true, true);
                    break;
            }
        }
        /// <summary>
        /// Index 3 is the shrink entry. Any other index, including values above 3, is passed to
        /// growSelection as given; for example "Full grow" sends 1.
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
		/// Passes the zero-based stride index with growAll false. Choosing "Stride 5" calls
		/// growSiblingLoopEdges(4, false).
		/// </summary>
		private void DoRingGrow(int index)
		{
			if (this.growSiblingLoopEdges != null)
				this.growSiblingLoopEdges(index, false);
		}

		/// <summary>
		/// Same as DoRingGrow except that growAll is true.
		/// </summary>
		private void DoRingGrowFull(int index)
		{
			if (this.growSiblingLoopEdges != null)
				this.growSiblingLoopEdges(index, true);
		}

		/// <summary>
		/// Any index other than 0 falls through to ringConnect.
		/// </summary>
		private void DoLoopInsert(int index)
		{
			if (index == 0)
			{
				if (this.ringConnectDefault != null)
					this.ringConnectDefault();
			}
			else
			{
				if (this.ringConnect != null)
					this.ringConnect();
			}
		}

		/// <summary>
		/// Index 0 uses capHoleDefault; every other index uses capHole.
		/// </summary>
		private void DoCapHole(int index)
		{
			if (index == 0)
			{
				if (this.capHoleDefault != null)
					this.capHoleDefault();
			}
			else
			{
				if (this.capHole != null)
					this.capHole();
			}
		}

        /// <summary>
        /// Index 0 runs weldLoop; any other index runs weldRing.
        /// </summary>
        private void DoCollapse(int index)
        {
            if (index == 0)
            {
                if (this.weldLoop != null)
                    this.weldLoop();
            }
            else
            {
                if (this.weldRing != null)
                    this.weldRing();
            }
        }

        /// <summary>
        /// The Collapse Ring button calls weldRing directly, with no menu involved.
        /// </summary>
        private void btnCollapse_Click(object sender, System.EventArgs e)
        {
            if (this.weldRing != null)
                this.weldRing();
        }

        /// <summary>
        /// Index 0 runs hardenSelectedEdges; any other index runs softenSelectedEdges.
        /// </summary>
        private void DoSmooth(int index)
		{
			if (index == 0)
			{
				if (this.hardenSelectedEdges != null)
					this.hardenSelectedEdges();
			}
			else
			{
				if (this.softenSelectedEdges != null)
					this.softenSelectedEdges();
			}
		}

		/// <summary>
		/// Indexes 0, 1 and 2 are matched explicitly. Index 3, and anything larger, runs
		/// spinEdgeCCWRelax.
		/// </summary>
		private void DoSpin(int index)
		{
			if (index == 0)
			{
				if (this.spinEdgeCW != null)
					this.spinEdgeCW();
			}
			else if (index == 1)
			{
				if (this.spinEdgeCWRelax != null)
					this.spinEdgeCWRelax();
			}
			else if (index == 2)
			{
				if (this.spinEdgeCCW != null)
					this.spinEdgeCCW();
			}
			else
			{
				if (this.spinEdgeCCWRelax != null)
					this.spinEdgeCCWRelax();
			}
		}

        /// <summary>
        /// Calls the model designer directly, with no delegate or null guard. Each call goes
        /// through graphicWindow and so repeats the cast from mainForm.
        /// </summary>
        private void DoSpline(int index)
        {
            if (index == 0)
            {
                this.graphicWindow.modelDesigner.CreateClosedSplineFromEdges();
            }
            else if (index == 1)
            {
                this.graphicWindow.modelDesigner.CreateOpenedSplineFromEdges();
            }
            else if (index == 2)
            {
                this.graphicWindow.modelDesigner.CreateSplinesFromEdges();
            }
            else if (index == 3)
            {
                this.graphicWindow.modelDesigner.CreateSplinesFromEdges_Individual();
            }
            else
            {
                // Reached for index 4, "Transform spline", and for any larger index.
                this.graphicWindow.modelDesigner.CreateTransformSplinesFromEdges();
            }
        }
        /// <summary>
        /// Index 0 expands the loop selection by range and index 1 by gap. Other indexes do
        /// nothing.
        /// </summary>
        private void DoContextualLoopSelection(int index)
        {
            switch (index)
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
        /// Same mapping as the contextual version, calling the universal expansion methods.
        /// </summary>
        private void DoUniversalLoopSelection(int index)
        {
            switch (index)
            {
                case 0:
                    this.graphicWindow.modelDesigner.ExpandLoopSelection_Range();
                    break;
                case 1:
                    this.graphicWindow.modelDesigner.ExpandLoopSelection_Gap();
                    break;
            }
        }

        /// <summary>
        /// Runs bridge when assigned.
        /// </summary>
        private void cbxBridgeSelected_Click(object sender, System.EventArgs e)
		{
			if (this.bridge != null)
				this.bridge();
		}

		/// <summary>
		/// Runs split when assigned.
		/// </summary>
		private void cbxSplit_Click(object sender, System.EventArgs e)
		{
			if (this.split != null)
				this.split();
		}

        /// <summary>
        /// Goes straight to the model designer. The button it serves is created hidden.
        /// </summary>
        private void cbxCalculateSymmetry_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.CalculateSymmetryFromTwoVertices();
        }

        /// <summary>
        /// The symmetry button is hidden, so this tooltip only shows if other code makes it
        /// visible.
        /// </summary>
        public void SetCalculateSymmetryToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxCalculateSymmetry, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxCalculateSymmetry, toolTips);
            this.mainForm.AddControlToolLink(this.cbxCalculateSymmetry, t);
        }

        /// <summary>
        /// Tooltip setters for the StreamLine buttons. Each uses the same three-step pattern as the
        /// edge tool setters.
        /// </summary>
        public void SetStrlSelectionToolsToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxSelectionTools, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxSelectionTools, toolTips);
            this.mainForm.AddControlToolLink(this.cbxSelectionTools, t);
        }
        public void SetStrlDrawMeshToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrDrawMesh, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrDrawMesh, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrDrawMesh, t);
        }
        public void SetStrlMoveToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxMove, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxMove, toolTips);
            this.mainForm.AddControlToolLink(this.cbxMove, t);
        }
        public void SetStrlRotateToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxRotate, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxRotate, toolTips);
            this.mainForm.AddControlToolLink(this.cbxRotate, t);
        }
        public void SetStrlScaleToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxScale, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxScale, toolTips);
            this.mainForm.AddControlToolLink(this.cbxScale, t);
        }
        public void SetStrlTweakToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxTweak, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxTweak, toolTips);
            this.mainForm.AddControlToolLink(this.cbxTweak, t);
        }
        public void SetStrlBrushesToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxBrushes, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxBrushes, toolTips);
            this.mainForm.AddControlToolLink(this.cbxBrushes, t);
        }
        /// <summary>
        /// StreamLine handlers skip the delegate fields. Each activates one tool on the model
        /// designer's streamLineEngine, reached through graphicWindow at click time.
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
        private void cbxStrExtrude_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateExtrudeStreamLineTool();
        }
        private void cbxStrChamfer_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateChamferStreamLineTool();
        }
        private void cbxStrCut_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateCutStreamLineTool();
        }
        private void cbxStrNormalMove_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateNormalMoveStreamLineTool();
        }

        public void SetStrlExtrudeToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrExtrude, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrExtrude, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrExtrude, t);
        }
        public void SetStrlChamferToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrChamfer, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrChamfer, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrChamfer, t);
        }
        public void SetStrlCutToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrCut, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrCut, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrCut, t);
        }
        public void SetStrlNormalMoveToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrNormalMove, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrNormalMove, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrNormalMove, t);
        }
        public void SetStrlLocalTweakToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxLocalTweak, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxLocalTweak, toolTips);
            this.mainForm.AddControlToolLink(this.cbxLocalTweak, t);
        }
        /// <summary>
        /// The S, D, G and H buttons are captioned "Loop Cut/Slide", "Bridge/Cap",
        /// "Loop_Select/Slide" and "Ring_Select", and each activates the engine tool with the
        /// matching letter.
        /// </summary>
        private void cbxStrSTools_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateEdgeSStreamLineTool();
        }
        private void cbxStrDTools_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateEdgeDStreamLineTool();
        }
        private void cbxStrGTools_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateEdgeGStreamLineTool();
        }
        private void cbxStrHTools_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateEdgeHStreamLineTool();
        }
        /// <summary>
        /// Targets the "Loop Cut/Slide" button. The D, G and H setters below follow the same
        /// pairing with "Bridge/Cap", "Loop_Select/Slide" and "Ring_Select".
        /// </summary>
        public void SetStrlSToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrSTools, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrSTools, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrSTools, t);
        }
        public void SetStrlDToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrDTools, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrDTools, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrDTools, t);
        }
        public void SetStrlGToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrGTools, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrGTools, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrGTools, t);
        }
        public void SetStrlHToolTips(string toolTips, ITool t)
        {
            CheckBoxTwin.SetToolTips(this.cbxStrHTools, this.toolTip1, toolTips);
            this.toolTip1.SetToolTip(this.cbxStrHTools, toolTips);
            this.mainForm.AddControlToolLink(this.cbxStrHTools, t);
        }
        /// <summary>
        /// Activates the brushes tool on the StreamLine engine.
        /// </summary>
        private void cbxBrushes_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateBrushesStreamLineTool();
        }
        /// <summary>
        /// Activates the local tweak tool on the StreamLine engine.
        /// </summary>
        private void cbxLocalTweak_Click(object sender, EventArgs e)
        {
            this.graphicWindow.modelDesigner.streamLineEngine.ActivateLocalTweakStreamLineTool();
        }
        
        #region DELGATES

        /// <summary>
        /// Signatures for the command fields. Most take no arguments; the few that do receive
        /// values derived from the menu index or fixed by the calling handler.
        /// </summary>
        public delegate void BreakEdge();
		public delegate void Bridge();
		public delegate void ByVertexSelect();
		public delegate void CapHole();
		public delegate void CapHoleDefault();
		public delegate void CreaseSelect();
		public delegate void FlipEdge();
		/// <summary>
		/// Receives 0, 1 or 2 from the Grow menu, or 0 from the hidden Grow button.
		/// </summary>
		public delegate void GrowSelection(int index);
		/// <summary>
		/// index is the zero-based stride (0 to 9 from the menus). growAll is false from Ring Grow
		/// and true from R-Grow Full.
		/// </summary>
		public delegate void GrowSiblingLoopEdges(int index, bool growAll);
		public delegate void HardEdgesSelect();
		public delegate void HardenSelectedEdges();
		public delegate void InVertexSelect();
		public delegate void InverseSelection();
		public delegate void LoopRelax();
		public delegate void LoopRelax_General(bool snapToMiddle, bool customOption);
		public delegate void LoopSelect();
		/// <summary>
		/// Both menu handlers pass pairs built from their index: (false,false), (true,false) or
		/// (true,true).
		/// </summary>
		public delegate void LoopTidy(bool snapToMiddle, bool customOption);
		public delegate void OpenSelect();
		/// <summary>
		/// The Remove button always passes false here.
		/// </summary>
		public delegate void Remove(bool deleteIsolatedVertices);
		public delegate void RingConnect();
		public delegate void RingConnectDefault();
		public delegate void RingSelect();
		public delegate void SelectPolygonsBySelectedEdges();
		public delegate void SelectPolygonsInSelectedEdges();
        public delegate void SelectPolygonsInsideEdgeSelection();
        public delegate void SelectVerticesInsideEdgeSelection();
		public delegate void SelecteSymmetryCenterEdges();
		public delegate void ShrinkSelection();
		public delegate void SlashSelect();
		public delegate void SoftenSelectedEdges();
		public delegate void SpinEdgeCCW();
		public delegate void SpinEdgeCCWRelax();
		public delegate void SpinEdgeCW();
		public delegate void SpinEdgeCWRelax();
		public delegate void Split();
		public delegate void SubEdgeSelect();
		public delegate void SubdCreaseSelect();
		public delegate void UVSeamEdgesSelect();
		public delegate void VoidSelect();
		public delegate void WeldLoop();
		public delegate void WeldRing();
        #endregion

    }
}
