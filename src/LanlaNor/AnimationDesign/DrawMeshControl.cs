/*
 * Side panel of tool options for drawing lines and turning them into mesh. A column of
 * button-style radio buttons picks the active tool, and clickable picture labels mirror and select
 * them. A large line context menu sets display and mesh options, held in static fields on this
 * class and on Curve. Actions the panel cannot do itself (undo, import, reference, symmetry cut,
 * convert, help text, resizing) are delegate fields the host assigns, and each handler calls its
 * delegate only when it is set. The constructor builds the controls, links each tool button to its
 * label and runs the shared checked-changed handler once for Draw. Load converts both old-style
 * context menus into ContextMenuStrip copies and hooks every line-menu item so that a click
 * updates host check states, mirrors them onto the strip and redraws all views.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Other code reads this panel's state straight from its public radio buttons, menu items and
	/// static fields; there is no separate settings object.
	/// </summary>
	public class DrawMeshControl : ToolOptionControl
	{
		/// <summary>
		/// Static, so all instances share one value. mnuOverlapAngle0_Click writes only 0, 5, 15,
		/// 30 or 45. OnShow checks the item equal to it, so any other value leaves no item checked.
		/// </summary>
		public static int OverlappingAngleThreshold=45;
        /// <summary>
        /// Static limit on polygon edge count, chosen in the hidden Maximum Poly Edge Number
        /// submenu. The No Limit item stores 1000, and OnShow shows any value above 24 as No Limit,
        /// so the default 1000 displays that item checked.
        /// </summary>
        public static int MaxPolyEdgeNum=1000;
		/// <summary>
		/// Static copy of the Random Materials Assign check mark. Load copies it into
		/// mnuRandomAssign for each new instance and mnuRandomAssign_Click writes it back, so the
		/// choice carries over between instances.
		/// </summary>
		public static bool RandomeMeshShellMaterialAssign=false;
            #region delegates
            /// <summary>
            /// Callbacks the host fills in. Every button handler below tests its delegate for null
            /// first, so an unassigned callback makes its button do nothing.
            /// </summary>
            public delegate void Undo();
			public  Undo undo;
			public delegate void Redo();
			public  Redo redo;
			public delegate void Import();
			public  Import import;
			/// <summary>
			/// Reuses the Import delegate type for the Import From Scene button.
			/// </summary>
			public  Import importScene;
			public delegate void AddRetopoReference();
			public  AddRetopoReference addRetopoReference=null;
			public delegate void SymmetryCut();
			public SymmetryCut symmetryCut;
			public delegate void ConvertToMesh(object sender, EventArgs e);
			public ConvertToMesh convertToMesh;
			public delegate void ToggleTxtHelpVisible(object sender,EventArgs e);
			public ToggleTxtHelpVisible toggleTxtHelpVisible;
			public delegate void OnOptChanged();
			/// <summary>
			/// Called at the top of rdbClose_CheckedChanged, so it fires for buttons being
			/// unchecked as well as the one being checked.
			/// </summary>
			public OnOptChanged onOptChanged;
			public delegate void OnOptionControlEnter(object sender);
			/// <summary>
			/// Receives the first checked button in optRdbs order, once per run of
			/// rdbClose_CheckedChanged.
			/// </summary>
			public OnOptionControlEnter onOptionControlEnter;
			public delegate void SetTxtHotkeyVisible();
			public SetTxtHotkeyVisible setTxtHotkeyVisible;
			public delegate void OnControlSizeChanged();
			/// <summary>
			/// Called by btnHelp_MouseMove after it grows or shrinks the help text and the whole
			/// control.
			/// </summary>
			public OnControlSizeChanged onControlSizeChanged;
			public delegate void UpdateCheckStates();
			/// <summary>
			/// Called by mi_Click before SyncCheckStates, so check marks the host sets on the
			/// original menu items are then copied onto the strip items.
			/// </summary>
			public UpdateCheckStates updateCheckStates = null;
            #endregion

            /// <summary>
            /// Assigned in the constructor. It is redrawn by mi_Click, cast to
            /// AnimationDesignGraphicWindow in ReplaceMenus, and passed as owner to the color
            /// dialogs.
            /// </summary>
            private AbstractGraphicWindow graphicWindow;
		public System.Windows.Forms.RadioButton rdbFill;
		public System.Windows.Forms.RadioButton rdbExtrude;
		public System.Windows.Forms.RadioButton rdbBreak;
		public System.Windows.Forms.RadioButton rdbResume;
		public System.Windows.Forms.RadioButton rdbRemove;
		public RadioButton rdbDraw;
		public RadioButton rdbJoin;
		public RadioButton rdbCut;
		public RadioButton rdbPatch;
		public System.Windows.Forms.RadioButton rdbBridge;
		/// <summary>
		/// Back color for a checked tool button, computed on each read. It is orange lerped with
		/// white at 0.5, or with black when a color scheme exists and its control fore color's
		/// GetBrightness (HSL lightness, 0 to 1) is above 0.5. A pure white fore color (1.0)
		/// therefore picks the black blend.
		/// </summary>
		public static System.Drawing.Color CheckColor { get { Color color = ColorOperator.Lerp(Color.Orange, Color.White, 0.5f); 

			if (GraphicForm.formColorScheme != null && GraphicForm.formColorScheme.controlForeColor.GetBrightness() > 0.5)
			{
				color=ColorOperator.Lerp(Color.Orange, Color.Black, 0.5f);
			}

				return color;
			} }
		/// <summary>
		/// Same blends as CheckColor, but decided by the scheme's control back color. A null scheme
		/// keeps the white blend.
		/// </summary>
		public static System.Drawing.Color CheckColor2
		{
			get
			{
				Color color = ColorOperator.Lerp(Color.Orange, Color.White, 0.5f);

				if (GraphicForm.formColorScheme != null)
				{
					if (GraphicForm.formColorScheme.controlBackColor.GetBrightness() > 0.5)
					{
						color = ColorOperator.Lerp(Color.Orange, Color.Black, 0.5f);
					} }

				return color;
			}
		}
		private System.Windows.Forms.Button btnRedoScene;
		private System.Windows.Forms.Button btnUndoScene;
		private System.Windows.Forms.Button btnRedo;
		private System.Windows.Forms.Button btnUndo;

		/// <summary>
		/// Reads the menu check rather than the static field; the two agree after Load and after
		/// each mnuRandomAssign_Click.
		/// </summary>
		public bool RandomAssign { get { return mnuRandomAssign.Checked; } }

		/// <summary>
		/// These properties forward to the tool buttons. Setting Checked true on an auto-check
		/// radio button makes WinForms clear the auto-check siblings in groupBox1 and raises
		/// rdbClose_CheckedChanged for each button that changes.
		/// </summary>
		public bool Draw
		{
			get{return rdbDraw.Checked;}
			set{rdbDraw.Checked=value;}
		}
		public bool Resume
		{
			get{return rdbResume.Checked;}
			set{ rdbResume.Checked=true;}
		}
		public bool Join
		{
			get{return rdbJoin.Checked;}
			set{rdbJoin.Checked=true;}
		}
		public bool Break
		{
			get{return rdbBreak.Checked;}
			set{ rdbBreak.Checked=true;}
		}
		public bool Refine
		{
			get{return rdbRefine.Checked;}
			set{ rdbRefine.Checked=true;}
		}
		public bool Cut
		{
			get{return rdbCut.Checked;}
			set{ rdbCut.Checked=true;}
		}
		public bool Remove
		{
			get{return rdbRemove.Checked;}
			set{ rdbRemove.Checked=true;}
		}
		public bool Extrude
		{
			get{return rdbExtrude.Checked;}
			set{ rdbExtrude.Checked=true;}
		}
		public bool Fill
		{
			get{return rdbFill.Checked;}
			set{ rdbFill.Checked=true;}
		}
		public bool Bridge
		{
			get{return rdbBridge.Checked;}
			set{rdbBridge.Checked=true;}
		}
		public bool Patch
		{
			get{return rdbPatch.Checked;}
			set{ rdbPatch.Checked=true;}
		}
		public bool Close
		{
			get{return rdbClose.Checked;}
			set{ rdbClose.Checked=true;}
		}

		public bool Transform
		{
			get{return rdbTransform.Checked;}
			set{ rdbTransform.Checked=true;}
		}
		public bool Mask
		{
			get{return rdbMask.Checked;}
			set{ rdbMask.Checked=true;}
		}
		public bool AutoWeldThreshold
		{
			get{return rdbAutoWeldThreshold.Checked;}
			set{ rdbAutoWeldThreshold.Checked=true;}
		}
		public bool SetView
		{
			get{return rdbSetView.Checked;}
			set{ rdbSetView.Checked=true;}
		}
		public bool VertexColor
		{
			get{return rdbColor.Checked;}
			set{ rdbColor.Checked=true;}
		}
		/// <summary>
		/// Setting true checks rdbMeshTweak and clears every other entry of optRdbs. Setting false
		/// clears it and checks Draw, so some tool stays selected. Every Checked change made here
		/// runs rdbClose_CheckedChanged again.
		/// </summary>
		public bool Mesh_Tweak
		{
			get{return rdbMeshTweak.Checked;}
			set
			{
				rdbMeshTweak.Checked=value;
				if (value)
				{
					foreach (RadioButton rdb in this.optRdbs)
					{
						if (rdb!=rdbMeshTweak)
						{
							rdb.Checked=false;
						}
					}
				}
				else
				{
					rdbDraw.Checked=true;
				}
			}
		}
		/// <summary>
		/// Same scheme as Mesh_Tweak, for rdbMeshBrush.
		/// </summary>
		public bool Mesh_Brush
		{
			get{return rdbMeshBrush.Checked;}
			set
			{
				rdbMeshBrush.Checked=value;
				if (value)
				{
					foreach (RadioButton rdb in this.optRdbs)
					{
						if (rdb!=rdbMeshBrush)
						{
							rdb.Checked=false;
						}
					}
				}
				else
				{
					rdbDraw.Checked=true;
				}
			}
		}
		/// <summary>
		/// Same scheme as Mesh_Tweak, for rdbMeshCut.
		/// </summary>
		public bool Mesh_Cut
		{
			get{return rdbMeshCut.Checked;}
			set
			{
				rdbMeshCut.Checked=value;
				if (value)
				{
					foreach (RadioButton rdb in this.optRdbs)
					{
						if (rdb!=rdbMeshCut)
						{
							rdb.Checked=false;
						}
					}
				}
				else
				{
					rdbDraw.Checked=true;
				}
			}
		}	
		/// <summary>
		/// Maps to rdbAssignedTools, whose AutoCheck is off. A click alone never checks it; this
		/// setter, rdbTweak_Click or lblImg_Click must do so.
		/// </summary>
		public bool Tweak
		{
			get{return rdbAssignedTools.Checked;}
			set
			{
				rdbAssignedTools.Checked=value;
				if (value)
				{
					foreach (RadioButton rdb in this.optRdbs)
					{
						if (rdb!=rdbAssignedTools)
						{
							rdb.Checked=false;
						}
					}
				}
				else
				{
					rdbDraw.Checked=true;
				}
			}
		}		
		/// <summary>
		/// Returns a new list of all 21 tool buttons on every read, including the hidden rdbMask.
		/// Order matters: rdbClose_CheckedChanged reports the first checked entry, so if rdbBreak
		/// and rdbDraw were both checked, rdbBreak would be reported.
		/// </summary>
		public ArrayList optRdbs
		{
			get
			{
				return new ArrayList(){rdbBreak
											,rdbBridge
											,rdbClose
											,rdbCut
											,rdbDraw
											,rdbExtrude
											,rdbFill
											,rdbJoin
											,rdbMask
											,rdbTransform
											,rdbPatch
											,rdbRefine
											,rdbRemove
											,rdbResume
											,rdbAutoWeldThreshold
											,rdbSetView
											,rdbAssignedTools
											,rdbMeshTweak
											,rdbMeshBrush
											,rdbMeshCut
											,rdbColor};
			}
		}

	public System.Windows.Forms.Button btnImport;
	public RadioButton rdbClose;
	public RadioButton rdbAssignedTools;
	public RadioButton rdbAutoWeldThreshold;
	public RadioButton rdbTransform;
	public RadioButton rdbRefine;
	public RadioButton rdbMask;
	public System.Windows.Forms.Button btnHelp;
	public System.Windows.Forms.Button btnImportFromScene;
	/// <summary>
	/// Shows the help text. Its height changes when btnHelp is dragged, and ReplaceMenus swaps its
	/// ContextMenu for a ContextMenuStrip.
	/// </summary>
	public RichTextBox txtHotKey;
	public RadioButton rdbMeshBrush;
	public RadioButton rdbMeshTweak;
	public RadioButton rdbMeshCut;
	private Button btnRetopoReferenct;
	private Button btnSymmetry;
	public RadioButton rdbSetView;
	public Button btnConvertLinesToMesh;
	public System.Windows.Forms.GroupBox gbxIndication;
	private System.Windows.Forms.Label lblDraw;
	private System.Windows.Forms.ImageList imageList1;
	private System.ComponentModel.IContainer components;
		#region properties
		private System.Windows.Forms.Label lblMeshBrush;
		private System.Windows.Forms.Label lblMeshCut;
		private System.Windows.Forms.Label lblSetView;
		private System.Windows.Forms.Label lblTranform;
		private System.Windows.Forms.Label lblPatch;
		private System.Windows.Forms.Label lblFill;
		private System.Windows.Forms.Label lblRemove;
		private System.Windows.Forms.Label lblBreak;
		private System.Windows.Forms.Label lblResume;
		private System.Windows.Forms.Label lblMeshTweak;
		private System.Windows.Forms.Label lblAssignedTools;
		private System.Windows.Forms.Label lblWeldThreshold;
		private System.Windows.Forms.Label lblRefine;
		private System.Windows.Forms.Label lblClose;
		private System.Windows.Forms.Label lblBridge;
		private System.Windows.Forms.Label lblExtrude;
		private System.Windows.Forms.Label lblCut;
		private System.Windows.Forms.Label lblJoin;
		public System.Windows.Forms.Label lblAutoWeldThreshold;
		#endregion

	public System.Windows.Forms.ContextMenu contexMenuLine;
	public System.Windows.Forms.MenuItem mnuDelete;
	public System.Windows.Forms.MenuItem mnuDeleteAll;
	private System.Windows.Forms.MenuItem menuItem1;
	public System.Windows.Forms.MenuItem mnuBreak;
	public System.Windows.Forms.MenuItem mnuJoin;
	public System.Windows.Forms.MenuItem mnuResume;
	public System.Windows.Forms.MenuItem mnuconvertToGuideLine;
	private System.Windows.Forms.MenuItem menuItem2;
	public System.Windows.Forms.MenuItem mnuRemoveAllGuideLine;
	private System.Windows.Forms.MenuItem menuItem3;
	public System.Windows.Forms.MenuItem mnuConvertAllToGuideLines;
	private System.Windows.Forms.MenuItem menuItem4;
	public System.Windows.Forms.MenuItem mnuConvertAllToNormalLines;
	public System.Windows.Forms.MenuItem mnuCutMesh;
	public System.Windows.Forms.MenuItem mnuConvertToMesh;
	public System.Windows.Forms.MenuItem mnuDoNothing;
	private System.Windows.Forms.MenuItem menuItem7;
	private System.Windows.Forms.MenuItem menuItem5;
	public System.Windows.Forms.MenuItem mnuCloseLine;
	public System.Windows.Forms.MenuItem mnuAlignToSymmetryPlane;
		private System.Windows.Forms.MenuItem menuItem8;
		public System.Windows.Forms.MenuItem mnuGuideLineVisible;
		public System.Windows.Forms.MenuItem mnuGenerateSymmetryLine;
		private System.Windows.Forms.MenuItem menuItem10;
		private MenuItem menuItem11;
		private MenuItem menuItem12;
		private MenuItem menuItem14;
		private MenuItem menuItem15;
		private MenuItem menuItem16;
		private MenuItem menuItem13;
		public MenuItem mnuCutMesh3D;
		public MenuItem mnuGuideLineFrozen;
		public MenuItem mnuUITools;
		public MenuItem mnuImportFromScene;
		public MenuItem mnuImportLastUsed;
		public MenuItem mnuReference;
		public MenuItem mnuSymmetry;
		private MenuItem menuItem17;
		public MenuItem mnuDraw;
		public MenuItem mnuMeshBrush;
		public MenuItem mnuMeshCut;
		public MenuItem mnuMeshTweak;
		private MenuItem menuItem18;
		public MenuItem mnuJoinUI;
		public MenuItem mnuCutUI;
		public MenuItem mnuExtrudeUI;
		public MenuItem mnuBridgeUI;
		public MenuItem mnuCloseUI;
		public MenuItem mnuRefineUI;
		public MenuItem mnuAutoWeldThresholdUI;
		public MenuItem mnuAssignedTools;
		public MenuItem mnuBreakUI;
		public MenuItem mnuFillUI;
		public MenuItem mnuPatchUI;
		public MenuItem mnuRemoveUI;
		public MenuItem mnuResumeUI;
		public MenuItem mnuSetViewUI;
		public MenuItem mnuTransformUI;
		private MenuItem menuItem19;
		private MenuItem menuItem20;
		private MenuItem menuItem21;
		private MenuItem menuItem22;
		public MenuItem mnuUIVisible;
		private MenuItem menuItem24;
		private MenuItem menuItem25;
		public MenuItem mnuRemove;
		public MenuItem mnuConvert;
		private MenuItem menuItem27;
		private MenuItem menuItem28;
		public MenuItem mnuMouseButtonSimulatorEnabled;
		public MenuItem mnuRemoveAllDots;
		public MenuItem mnuExportLinesIntoScene;
		private MenuItem menuItem31;
		public MenuItem mnuGuideLineWidth1;
		public MenuItem mnuGuideLineWidth2;
		public MenuItem mnuGuideLineWidth3;
		public MenuItem mnuGuideLineWidth4;
		public MenuItem mnuSymmetryCut;
		public MenuItem mnuGuideLineWidth5;
		public MenuItem mnuGuideLineWidth6;
		public MenuItem mnuGuideLineWidth7;
		public MenuItem mnuGuideLineWidth8;
		public MenuItem mnuGuideLineWidth9;
		public MenuItem mnuGuideLineWidth10;
		private MenuItem menuItem32;
		public MenuItem mnuGuideLineTransparency9;
		public MenuItem mnuGuideLineTransparency8;
		public MenuItem mnuGuideLineTransparency7;
		public MenuItem mnuGuideLineTransparency6;
		public MenuItem mnuGuideLineTransparency5;
		public MenuItem mnuGuideLineTransparency4;
		public MenuItem mnuGuideLineTransparency3;
		public MenuItem mnuGuideLineTransparency2;
		public MenuItem mnuGuideLineTransparency1;
		public MenuItem mnuGuideLineTransparency0;
		public MenuItem mnuGuideLineWidth12;
		public MenuItem mnuGuideLineWidth14;
		public MenuItem mnuGuideLineWidth16;
		public MenuItem mnuGuideLineWidth18;
		public MenuItem mnuGuideLineWidth20;
		private Panel panel1;
		private Panel panel3;
		private Panel panel2;
		public MenuItem mnuSetNewDrawnLineAsGuideLine;
		public MenuItem mnuSymmetryCutLine;
		private MenuItem menuItem34;
		private MenuItem menuItem35;
		public MenuItem mnuSymmetryCutAllNormalLines;
		public MenuItem mnuSymmetryCutAllGuideLines;
		public MenuItem mnuDotFrozen;
		private MenuItem mnuDotSize;
		public MenuItem mnuDotSize4;
		public MenuItem mnuDotSize6;
		public MenuItem mnuDotSize8;
		public MenuItem mnuDotSize10;
		public MenuItem mnuDotSize12;
		public MenuItem mnuDotSize16;
		public MenuItem mnuDotSize20;
		public MenuItem mnuDotSize24;
		public MenuItem mnuDotSize28;
		private MenuItem menuItem36;
		private MenuItem menuItem37;
		public MenuItem mnuDotSize36;
		public MenuItem mnuDotVisibleInDrawMode;
		public MenuItem mnuDotObjectRenderNoCull;
		public MenuItem mnuCopyAndConvert;
		public MenuItem mnuCopyAndConvertHighlighted;
		private MenuItem menuItem30;
		public MenuItem mnuCopyAndConvertToAllNormalLines;
		public MenuItem mnuCopyAndConvertToGuideLines;
		public MenuItem mnuShowLineSplinePt;
		public MenuItem mnuShowGuideLineSplinePt;
		private MenuItem menuItem38;
		private MenuItem menuItem39;
		private MenuItem menuItem44;
		public MenuItem mnuGuideLineColors;
		public MenuItem mnuIndividualColor;
		public MenuItem mnuResetIndividualColor;
		private MenuItem menuItem43;
		public MenuItem mnuDefaultColor;
		public MenuItem mnuHighlightColor;
        public MenuItem mnuResetAllToDefaultColor;
		public MenuItem mnuVertexHiddenOptions;
		public MenuItem mnuHideVertexAlongAllGuideLines;
		public MenuItem mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine;
		public MenuItem mnuHideVertexAlongHighlightedGuideLine;
		private MenuItem menuItem42;
		private MenuItem menuItem45;
		private MenuItem menuItem47;
		private MenuItem menuItem48;
		public MenuItem mnuUnhideVertices;
		public MenuItem mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine;
		public MenuItem mnuUnhideVertexAlongHighlightedGuideLine;
		public MenuItem mnuSplineProjectionOptions;
		public MenuItem mnuSplineProjectionCamera;
		public MenuItem mnuSplineProjectionSplineNormal;
		public MenuItem mnuSplineProjectionSplineSnapNormal;
		private MenuItem menuItem6;
		private MenuItem menuItem26;
		public MenuItem mnuSwitchHighlightedSplinesToCurrentProjectionSetting;
		public MenuItem mnuCycleHighlightedSplinesProjectionOption;
		private MenuItem menuItem23;
		public MenuItem mnuHighlightedDotColor;
		private MenuItem menuItem40;
		public MenuItem mnuDotObjectColor;
		private MenuItem menuItem29;
		public MenuItem mnuSplineCameraProjectionDotColor;
		public MenuItem mnuSplineNormalProjectionDotColor;
		public MenuItem mnuSplineSnapNormalProjectionDotColor;
		private MenuItem menuItem46;
		private MenuItem menuItem41;
		public MenuItem mnuDotObjectSymmetryColor;
		public MenuItem mnuDotObjectVertexSnapColor;
		public MenuItem mnuDisplayOptions;
		private MenuItem mnuNormalLineColor;
		private MenuItem mnuNormalLineColorHighlighted;
		private MenuItem menuItem33;
		private MenuItem menuItem49;
		private MenuItem menuItem50;
		public MenuItem mnuNormalLineWidth1;
		public MenuItem mnuNormalLineWidth2;
		public MenuItem mnuNormalLineWidth3;
		public MenuItem mnuNormalLineWidth4;
		private MenuItem menuItem51;
		private MenuItem menuItem52;
		public MenuItem mnuLineConvertOptions;
		private Label lblColor;
		public RadioButton rdbColor;
		public MenuItem mnuColorUI;
		private MenuItem menuItem9;
		public MenuItem mnustandardPatch;
		public MenuItem mnuQuadPatch;
		public MenuItem mnuTrianglePatch;
		private MenuItem menuItem53;
		public MenuItem mnuGenerateGuideLinesFromMeshPoles;
		public MenuItem mnuQuadStripPatch;
		public MenuItem mnuCreateVoronoiLines;
		private MenuItem menuItem54;
		public MenuItem mnuCreateQuadStrips;
		public MenuItem mnuCreateQuadStripsRelax;
		private MenuItem menuItem55;
		public MenuItem mnuCreateNGonPatch;
		public MenuItem mnuCreateQuadStripsSimple;
		private MenuItem menuItem56;
		public MenuItem mnuDismissExistingMeshEdges;
		private MenuItem menuItem57;
		private MenuItem mnuMaxPolyEdgeNum3;
		private MenuItem mnuMaxPolyEdgeNum4;
		private MenuItem mnuMaxPolyEdgeNum5;
		private MenuItem mnuMaxPolyEdgeNum6;
		private MenuItem mnuMaxPolyEdgeNum7;
		private MenuItem mnuMaxPolyEdgeNum8;
		private MenuItem mnuMaxPolyEdgeNum9;
		private MenuItem mnuMaxPolyEdgeNum10;
		private MenuItem mnuMaxPolyEdgeNum11;
		private MenuItem mnuMaxPolyEdgeNum12;
		private MenuItem mnuMaxPolyEdgeNum13;
		private MenuItem mnuMaxPolyEdgeNum14;
		private MenuItem mnuMaxPolyEdgeNum15;
		private MenuItem mnuMaxPolyEdgeNum16;
		private MenuItem mnuMaxPolyEdgeNum17;
		private MenuItem mnuMaxPolyEdgeNum18;
		private MenuItem mnuMaxPolyEdgeNum19;
		private MenuItem mnuMaxPolyEdgeNum20;
		private MenuItem mnuMaxPolyEdgeNum21;
		private MenuItem mnuMaxPolyEdgeNum22;
		private MenuItem mnuMaxPolyEdgeNum23;
		private MenuItem mnuMaxPolyEdgeNum24;
		private MenuItem mnuMaxPolyEdgeNum0;
		private MenuItem menuItem58;
		private MenuItem menuItem59;
		private MenuItem mnuOverlapAngle0;
		private MenuItem mnuOverlapAngle5;
		private MenuItem mnuOverlapAngle15;
		private MenuItem mnuOverlapAngle30;
		private MenuItem mnuOverlapAngle45;
		private ToolTip toolTip1;
		public ContextMenu contextMenuTxt;
		public MenuItem mnuCopyAll;
		public Panel panelindicator;
		private MenuItem menuItem60;
		private MenuItem mnuRandomAssign;
		private GroupBox groupBox1;
		/// <summary>
		/// Strip built from contexMenuLine in ReplaceMenus. It is null before Load and after a
		/// failed conversion.
		/// </summary>
		public ContextMenuStrip contextMenuStrip;
		/// <summary>
		/// Converter for the line menu, kept so SyncCheckStates can walk its table from original
		/// MenuItem to new strip item.
		/// </summary>
		private MenuStripConvertUnit menuStripConvertUnit_contextMenuStrip;
		public ContextMenuStrip contextMenuStripCopy;

		/// <summary>
		/// Steps must run in this order. The designer code creates the controls, the label table is
		/// filled from them, and the borders are then styled from that table.
		/// </summary>
		public DrawMeshControl(AbstractGraphicWindow graphicWindow)
		{
			this.InitializeComponent();
			SetRdbLblImagTable();
			this.UpdateLblImagBorderStyle();

			this.graphicWindow = graphicWindow;
			AbstractGraphicWindow.AddToolTipControl(toolTip1);
			// Both context menus go through BuildMenuItemDraw before Load converts them, so the
			// strips are built from the menus as that call leaves them.
			AnimationDesignForm.BuildMenuItemDraw(this.contexMenuLine);
			AnimationDesignForm.BuildMenuItemDraw(this.contextMenuTxt);
			// Temporary. ReplaceMenus later removes this ContextMenu and sets a ContextMenuStrip
			// instead.
			this.txtHotKey.ContextMenu = contextMenuTxt;
			if (My3DUtil.GUIScale > 1)
			{
				My3DUtil.HandleImage2(this);
			}


			// rdbDraw was checked before its CheckedChanged handler was attached, so no event
			// fired. Calling the handler here gives Draw its checked color and label border. The
			// host callbacks are still null at this point, so none run.
			this.rdbClose_CheckedChanged(this.rdbDraw, null);
			// Menu conversion waits for Load, after the host has had a chance to assign delegates.
			this.Load += new EventHandler(DrawMeshControl_Load);
		}
		/// <summary>
		/// Runs once when the control first loads. It builds the strips, restores the random-assign
		/// check from the static field and hooks every line-menu item.
		/// </summary>
		public void DrawMeshControl_Load(object sender, EventArgs e)
		{
			ReplaceMenus();
			mnuRandomAssign.Checked = RandomeMeshShellMaterialAssign;
            // Covers top-level items and, through recursion, every submenu item, separators
            // included.
            foreach (MenuItem mi in this.contexMenuLine.MenuItems)
            {
                SetMenuItemClickEnvent(mi);
            }
            // Pairs each action button with its click handler in a CheckBoxTwin. btnHelp's entry
            // also carries its mouse-down, mouse-up and move handlers for drag resizing.
            ArrayList al = new ArrayList();
			al.Add(new CheckBoxTwin(this.btnImport, btnImport_Click));
			al.Add(new CheckBoxTwin(this.btnRetopoReferenct, this.btnRetopoReferenct_Click));
			al.Add(new CheckBoxTwin(this.btnImportFromScene, btnImportFromScene_Click));
			al.Add(new CheckBoxTwin(this.btnSymmetry, this.btnSymmetry_Click));
			al.Add(new CheckBoxTwin(this.btnConvertLinesToMesh, btnConvertLinesToMesh_Click));

			al.Add(new CheckBoxTwin(this.btnHelp,false, btnHelp_Click,btnHelp_MouseDown,btnHelp_MouseUp,btnHelp_MouseMove));
		}
        /// <summary>
        /// Adds mi_Click to the item and to all its descendants, depth first. Handlers attached in
        /// InitializeComponent were added earlier, so they run before mi_Click; a dot-size item
        /// sets the size first, then the views redraw.
        /// </summary>
        private void SetMenuItemClickEnvent(MenuItem mi)
        {
            mi.Click += mi_Click;
            foreach (MenuItem miChild in mi.MenuItems)
            {
                SetMenuItemClickEnvent(miChild);
            }
        }
        /// <summary>
        /// Shared follow-up for any line-menu click: host check-state update, copy onto the strip,
        /// then a redraw of every view.
        /// </summary>
        private void mi_Click(object sender, EventArgs e)
        {
            if (this.updateCheckStates != null) this.updateCheckStates();
            SyncCheckStates();
            graphicWindow.UpdateAllViews();
        }
        /// <summary>
        /// Copies Checked, Enabled, Visible and Text from each original MenuItem to its
        /// ToolStripMenuItem. Table entries whose value is not a ToolStripMenuItem are skipped.
        /// Does nothing if no converter was stored.
        /// </summary>
        public void SyncCheckStates()
        {
            if (this.menuStripConvertUnit_contextMenuStrip != null)
            {
                foreach (MenuItem miO in this.menuStripConvertUnit_contextMenuStrip.tb_miOriginal_miNew.Keys)
                {
                    object o = this.menuStripConvertUnit_contextMenuStrip.tb_miOriginal_miNew[miO];

                    if (o is System.Windows.Forms.ToolStripMenuItem)
                    {
                        System.Windows.Forms.ToolStripMenuItem miNew = (System.Windows.Forms.ToolStripMenuItem)o;
                        miNew.Checked = miO.Checked;
                        miNew.Enabled = miO.Enabled;
                        miNew.Visible = miO.Visible;
                        miNew.Text = miO.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the two old ContextMenus with ContextMenuStrip versions built by
        /// MenuStripConvertUnit. Any exception leaves both strip fields null, and the debug flag
        /// decides whether a message box shows it.
        /// </summary>
        private void ReplaceMenus()
		{
			try
			{
				// Items handed to the converter as its exception list: the size, width,
				// transparency, mode and option items that carry check marks.
				ArrayList alMiExcepts = new ArrayList();
				alMiExcepts.Add(mnuGuideLineTransparency9);
				alMiExcepts.Add(mnuGuideLineTransparency8);
				alMiExcepts.Add(mnuGuideLineTransparency7);
				alMiExcepts.Add(mnuGuideLineTransparency6);
				alMiExcepts.Add(mnuGuideLineTransparency5);
				alMiExcepts.Add(mnuGuideLineTransparency4);
				alMiExcepts.Add(mnuGuideLineTransparency3);
				alMiExcepts.Add(mnuGuideLineTransparency2);
				alMiExcepts.Add(mnuGuideLineTransparency1);
				alMiExcepts.Add(mnuGuideLineTransparency0);

				alMiExcepts.Add(mnuGuideLineWidth1);
				alMiExcepts.Add(mnuGuideLineWidth2);
				alMiExcepts.Add(mnuGuideLineWidth3);
				alMiExcepts.Add(mnuGuideLineWidth4);
				alMiExcepts.Add(mnuGuideLineWidth5);
				alMiExcepts.Add(mnuGuideLineWidth6);
				alMiExcepts.Add(mnuGuideLineWidth7);
				alMiExcepts.Add(mnuGuideLineWidth8);
				alMiExcepts.Add(mnuGuideLineWidth9);
				alMiExcepts.Add(mnuGuideLineWidth10);
				alMiExcepts.Add(mnuGuideLineWidth12);
				alMiExcepts.Add(mnuGuideLineWidth14);
				alMiExcepts.Add(mnuGuideLineWidth16);
				alMiExcepts.Add(mnuGuideLineWidth18);
				alMiExcepts.Add(mnuGuideLineWidth20);
				alMiExcepts.Add(mnuNormalLineWidth1);
				alMiExcepts.Add(mnuNormalLineWidth2);
				alMiExcepts.Add(mnuNormalLineWidth3);
				alMiExcepts.Add(mnuNormalLineWidth4);
				alMiExcepts.Add(mnuDotSize4);
				alMiExcepts.Add(mnuDotSize6);
				alMiExcepts.Add(mnuDotSize8);
				alMiExcepts.Add(mnuDotSize10);
				alMiExcepts.Add(mnuDotSize12);
				alMiExcepts.Add(mnuDotSize16);
				alMiExcepts.Add(mnuDotSize20);
				alMiExcepts.Add(mnuDotSize24);
				alMiExcepts.Add(mnuDotSize28);
				alMiExcepts.Add(mnuDotSize36);
				alMiExcepts.Add(mnuSplineProjectionCamera);
				alMiExcepts.Add(mnuSplineProjectionSplineNormal);
				alMiExcepts.Add(mnuSplineProjectionSplineSnapNormal);
				alMiExcepts.Add(mnuUIVisible);
				alMiExcepts.Add(mnuAssignedTools);

				alMiExcepts.Add(mnuDraw);


				alMiExcepts.Add(mnuMeshBrush);
				alMiExcepts.Add(mnuMeshCut);
				alMiExcepts.Add(mnuMeshTweak);



				alMiExcepts.Add(mnuAutoWeldThresholdUI);
				alMiExcepts.Add(mnuBreakUI);
				alMiExcepts.Add(mnuBridgeUI);
				alMiExcepts.Add(mnuCloseUI);
				alMiExcepts.Add(mnuCutUI);
				alMiExcepts.Add(mnuExtrudeUI);
				alMiExcepts.Add(mnuFillUI);
				alMiExcepts.Add(mnuJoinUI);
				alMiExcepts.Add(mnuPatchUI);
				alMiExcepts.Add(mnuRefineUI);
				alMiExcepts.Add(mnuRemoveUI);
				alMiExcepts.Add(mnuResumeUI);
				alMiExcepts.Add(mnuSetViewUI);
				alMiExcepts.Add(mnuTransformUI);

				alMiExcepts.Add(mnuGuideLineVisible);
				alMiExcepts.Add(mnuGuideLineFrozen);
				alMiExcepts.Add(mnuMouseButtonSimulatorEnabled);

				alMiExcepts.Add(mnustandardPatch);
				alMiExcepts.Add(mnuQuadPatch);
				alMiExcepts.Add(mnuTrianglePatch);
				alMiExcepts.Add(mnuQuadStripPatch);

				alMiExcepts.Add(mnuDotFrozen);
				alMiExcepts.Add(mnuDotVisibleInDrawMode);
				alMiExcepts.Add(mnuDotObjectRenderNoCull);

				alMiExcepts.Add(mnuSplineProjectionCamera);
				alMiExcepts.Add(mnuSplineProjectionSplineNormal);
				alMiExcepts.Add(mnuSplineProjectionSplineSnapNormal);
				alMiExcepts.Add(mnuShowLineSplinePt);
				alMiExcepts.Add(mnuShowGuideLineSplinePt);
				alMiExcepts.Add(mnuSetNewDrawnLineAsGuideLine);
				alMiExcepts.Add(mnuDismissExistingMeshEdges);

				alMiExcepts.Add(mnuRandomAssign);

				alMiExcepts.Add(mnuMaxPolyEdgeNum3);
				alMiExcepts.Add(mnuMaxPolyEdgeNum4);
				alMiExcepts.Add(mnuMaxPolyEdgeNum5);
				alMiExcepts.Add(mnuMaxPolyEdgeNum6);
				alMiExcepts.Add(mnuMaxPolyEdgeNum7);
				alMiExcepts.Add(mnuMaxPolyEdgeNum8);
				alMiExcepts.Add(mnuMaxPolyEdgeNum9);
				alMiExcepts.Add(mnuMaxPolyEdgeNum10);
				alMiExcepts.Add(mnuMaxPolyEdgeNum11);
				alMiExcepts.Add(mnuMaxPolyEdgeNum12);
				alMiExcepts.Add(mnuMaxPolyEdgeNum13);
				alMiExcepts.Add(mnuMaxPolyEdgeNum14);
				alMiExcepts.Add(mnuMaxPolyEdgeNum15);
				alMiExcepts.Add(mnuMaxPolyEdgeNum16);
				alMiExcepts.Add(mnuMaxPolyEdgeNum17);
				alMiExcepts.Add(mnuMaxPolyEdgeNum18);
				alMiExcepts.Add(mnuMaxPolyEdgeNum19);
				alMiExcepts.Add(mnuMaxPolyEdgeNum20);
				alMiExcepts.Add(mnuMaxPolyEdgeNum21);
				alMiExcepts.Add(mnuMaxPolyEdgeNum22);
				alMiExcepts.Add(mnuMaxPolyEdgeNum23);
				alMiExcepts.Add(mnuMaxPolyEdgeNum24);
				alMiExcepts.Add(mnuMaxPolyEdgeNum0);

				alMiExcepts.Add(mnuOverlapAngle0);
				alMiExcepts.Add(mnuOverlapAngle5);
				alMiExcepts.Add(mnuOverlapAngle15);
				alMiExcepts.Add(mnuOverlapAngle30);
				alMiExcepts.Add(mnuOverlapAngle45);

				ArrayList alMiShowUnChecked = new ArrayList();
				// The window is cast through object to AnimationDesignGraphicWindow to reach the
				// main form. If the window has another type, the cast throws and the catch below
				// runs.
				MenuStripConvertUnit usc = new MenuStripConvertUnit(((AnimationDesignGraphicWindow)(object)this.graphicWindow).modelDesigner.mainForm, this.contexMenuLine, alMiExcepts, alMiShowUnChecked);
				this.contextMenuStrip = usc.contextMenuStrip;
				this.menuStripConvertUnit_contextMenuStrip = usc;
				// The text menu is converted with empty lists. Its converter is not kept, so
				// SyncCheckStates never touches the copy menu.
				alMiExcepts = new ArrayList();
				alMiShowUnChecked = new ArrayList();
				usc = new MenuStripConvertUnit(((AnimationDesignGraphicWindow)(object)this.graphicWindow).modelDesigner.mainForm, this.contextMenuTxt, alMiExcepts, alMiShowUnChecked);
				this.contextMenuStripCopy = usc.contextMenuStrip;
				// The old ContextMenu is cleared before the strip is assigned, so the text box
				// carries only the strip.
				this.txtHotKey.ContextMenu = null;
				this.txtHotKey.ContextMenuStrip = this.contextMenuStripCopy;
			}
			catch (Exception exc)
			{
				if (AbstractGraphicWindow.DebugingStatic)
				{
					System.Windows.Forms.MessageBox.Show(exc.ToString());
				}
				this.contextMenuStrip = null;
				this.contextMenuStripCopy = null;
			}

		}
		/// <summary>
		/// Releases the designer container, and with it the image list and tool tip, only when
		/// disposing is true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Designer layout: tool buttons and 18-pixel picture labels at fixed spots in groupBox1,
		/// and labels drawing from imageList1 by index. All tool buttons share
		/// rdbClose_CheckedChanged, all labels share lblImg_Click, the edge-count items share
		/// mnuMaxPolyEdgeNum0_Click and the angle items share mnuOverlapAngle0_Click.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawMeshControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panelindicator = new System.Windows.Forms.Panel();
			this.lblColor = new System.Windows.Forms.Label();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.rdbColor = new System.Windows.Forms.RadioButton();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblAutoWeldThreshold = new System.Windows.Forms.Label();
			this.lblMeshBrush = new System.Windows.Forms.Label();
			this.lblMeshCut = new System.Windows.Forms.Label();
			this.lblSetView = new System.Windows.Forms.Label();
			this.lblTranform = new System.Windows.Forms.Label();
			this.lblPatch = new System.Windows.Forms.Label();
			this.lblFill = new System.Windows.Forms.Label();
			this.lblRemove = new System.Windows.Forms.Label();
			this.lblBreak = new System.Windows.Forms.Label();
			this.lblResume = new System.Windows.Forms.Label();
			this.lblMeshTweak = new System.Windows.Forms.Label();
			this.lblAssignedTools = new System.Windows.Forms.Label();
			this.lblWeldThreshold = new System.Windows.Forms.Label();
			this.lblRefine = new System.Windows.Forms.Label();
			this.lblClose = new System.Windows.Forms.Label();
			this.lblBridge = new System.Windows.Forms.Label();
			this.lblExtrude = new System.Windows.Forms.Label();
			this.lblCut = new System.Windows.Forms.Label();
			this.lblJoin = new System.Windows.Forms.Label();
			this.lblDraw = new System.Windows.Forms.Label();
			this.gbxIndication = new System.Windows.Forms.GroupBox();
			this.btnConvertLinesToMesh = new System.Windows.Forms.Button();
			this.rdbSetView = new System.Windows.Forms.RadioButton();
			this.btnRetopoReferenct = new System.Windows.Forms.Button();
			this.btnSymmetry = new System.Windows.Forms.Button();
			this.rdbMeshCut = new System.Windows.Forms.RadioButton();
			this.rdbMeshBrush = new System.Windows.Forms.RadioButton();
			this.rdbMeshTweak = new System.Windows.Forms.RadioButton();
			this.txtHotKey = new System.Windows.Forms.RichTextBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.rdbMask = new System.Windows.Forms.RadioButton();
			this.rdbRefine = new System.Windows.Forms.RadioButton();
			this.rdbTransform = new System.Windows.Forms.RadioButton();
			this.rdbAutoWeldThreshold = new System.Windows.Forms.RadioButton();
			this.rdbAssignedTools = new System.Windows.Forms.RadioButton();
			this.rdbClose = new System.Windows.Forms.RadioButton();
			this.btnImportFromScene = new System.Windows.Forms.Button();
			this.btnRedoScene = new System.Windows.Forms.Button();
			this.btnUndoScene = new System.Windows.Forms.Button();
			this.btnRedo = new System.Windows.Forms.Button();
			this.btnUndo = new System.Windows.Forms.Button();
			this.btnImport = new System.Windows.Forms.Button();
			this.rdbBridge = new System.Windows.Forms.RadioButton();
			this.rdbPatch = new System.Windows.Forms.RadioButton();
			this.rdbRemove = new System.Windows.Forms.RadioButton();
			this.rdbDraw = new System.Windows.Forms.RadioButton();
			this.rdbJoin = new System.Windows.Forms.RadioButton();
			this.rdbCut = new System.Windows.Forms.RadioButton();
			this.rdbFill = new System.Windows.Forms.RadioButton();
			this.rdbExtrude = new System.Windows.Forms.RadioButton();
			this.rdbBreak = new System.Windows.Forms.RadioButton();
			this.rdbResume = new System.Windows.Forms.RadioButton();
			this.contexMenuLine = new System.Windows.Forms.ContextMenu();
			this.mnuDoNothing = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.mnuUITools = new System.Windows.Forms.MenuItem();
			this.mnuUIVisible = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.mnuConvertToMesh = new System.Windows.Forms.MenuItem();
			this.mnuExportLinesIntoScene = new System.Windows.Forms.MenuItem();
			this.mnuImportFromScene = new System.Windows.Forms.MenuItem();
			this.mnuImportLastUsed = new System.Windows.Forms.MenuItem();
			this.mnuReference = new System.Windows.Forms.MenuItem();
			this.mnuSymmetry = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.mnuAssignedTools = new System.Windows.Forms.MenuItem();
			this.mnuDraw = new System.Windows.Forms.MenuItem();
			this.mnuMeshBrush = new System.Windows.Forms.MenuItem();
			this.mnuMeshCut = new System.Windows.Forms.MenuItem();
			this.mnuMeshTweak = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.mnuAutoWeldThresholdUI = new System.Windows.Forms.MenuItem();
			this.mnuBreakUI = new System.Windows.Forms.MenuItem();
			this.mnuBridgeUI = new System.Windows.Forms.MenuItem();
			this.mnuCloseUI = new System.Windows.Forms.MenuItem();
			this.mnuColorUI = new System.Windows.Forms.MenuItem();
			this.mnuCutUI = new System.Windows.Forms.MenuItem();
			this.mnuExtrudeUI = new System.Windows.Forms.MenuItem();
			this.mnuFillUI = new System.Windows.Forms.MenuItem();
			this.mnuJoinUI = new System.Windows.Forms.MenuItem();
			this.mnuPatchUI = new System.Windows.Forms.MenuItem();
			this.mnuRefineUI = new System.Windows.Forms.MenuItem();
			this.mnuRemoveUI = new System.Windows.Forms.MenuItem();
			this.mnuResumeUI = new System.Windows.Forms.MenuItem();
			this.mnuSetViewUI = new System.Windows.Forms.MenuItem();
			this.mnuTransformUI = new System.Windows.Forms.MenuItem();
			this.mnuDisplayOptions = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineColors = new System.Windows.Forms.MenuItem();
			this.mnuIndividualColor = new System.Windows.Forms.MenuItem();
			this.mnuResetIndividualColor = new System.Windows.Forms.MenuItem();
			this.menuItem43 = new System.Windows.Forms.MenuItem();
			this.mnuDefaultColor = new System.Windows.Forms.MenuItem();
			this.mnuHighlightColor = new System.Windows.Forms.MenuItem();
			this.mnuResetAllToDefaultColor = new System.Windows.Forms.MenuItem();
			this.menuItem32 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency9 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency8 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency7 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency6 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency5 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency4 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency3 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency2 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency1 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineTransparency0 = new System.Windows.Forms.MenuItem();
			this.menuItem31 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth1 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth2 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth3 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth4 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth5 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth6 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth7 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth8 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth9 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth10 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth12 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth14 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth16 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth18 = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineWidth20 = new System.Windows.Forms.MenuItem();
			this.menuItem51 = new System.Windows.Forms.MenuItem();
			this.menuItem52 = new System.Windows.Forms.MenuItem();
			this.mnuNormalLineColor = new System.Windows.Forms.MenuItem();
			this.mnuNormalLineColorHighlighted = new System.Windows.Forms.MenuItem();
			this.menuItem50 = new System.Windows.Forms.MenuItem();
			this.mnuNormalLineWidth1 = new System.Windows.Forms.MenuItem();
			this.mnuNormalLineWidth2 = new System.Windows.Forms.MenuItem();
			this.mnuNormalLineWidth3 = new System.Windows.Forms.MenuItem();
			this.mnuNormalLineWidth4 = new System.Windows.Forms.MenuItem();
			this.menuItem33 = new System.Windows.Forms.MenuItem();
			this.menuItem49 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.mnuHighlightedDotColor = new System.Windows.Forms.MenuItem();
			this.menuItem40 = new System.Windows.Forms.MenuItem();
			this.menuItem46 = new System.Windows.Forms.MenuItem();
			this.mnuSplineCameraProjectionDotColor = new System.Windows.Forms.MenuItem();
			this.mnuSplineNormalProjectionDotColor = new System.Windows.Forms.MenuItem();
			this.mnuSplineSnapNormalProjectionDotColor = new System.Windows.Forms.MenuItem();
			this.menuItem29 = new System.Windows.Forms.MenuItem();
			this.menuItem41 = new System.Windows.Forms.MenuItem();
			this.mnuDotObjectColor = new System.Windows.Forms.MenuItem();
			this.mnuDotObjectSymmetryColor = new System.Windows.Forms.MenuItem();
			this.mnuDotObjectVertexSnapColor = new System.Windows.Forms.MenuItem();
			this.mnuDotSize = new System.Windows.Forms.MenuItem();
			this.mnuDotSize4 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize6 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize8 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize10 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize12 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize16 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize20 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize24 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize28 = new System.Windows.Forms.MenuItem();
			this.mnuDotSize36 = new System.Windows.Forms.MenuItem();
			this.mnuDotObjectRenderNoCull = new System.Windows.Forms.MenuItem();
			this.mnuDotVisibleInDrawMode = new System.Windows.Forms.MenuItem();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.mnuCutMesh = new System.Windows.Forms.MenuItem();
			this.mnuCutMesh3D = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mnuAlignToSymmetryPlane = new System.Windows.Forms.MenuItem();
			this.mnuBreak = new System.Windows.Forms.MenuItem();
			this.mnuCloseLine = new System.Windows.Forms.MenuItem();
			this.mnuCreateVoronoiLines = new System.Windows.Forms.MenuItem();
			this.menuItem53 = new System.Windows.Forms.MenuItem();
			this.mnuGenerateSymmetryLine = new System.Windows.Forms.MenuItem();
			this.mnuGenerateGuideLinesFromMeshPoles = new System.Windows.Forms.MenuItem();
			this.mnuJoin = new System.Windows.Forms.MenuItem();
			this.mnuResume = new System.Windows.Forms.MenuItem();
			this.mnuSymmetryCutLine = new System.Windows.Forms.MenuItem();
			this.mnuSymmetryCut = new System.Windows.Forms.MenuItem();
			this.menuItem34 = new System.Windows.Forms.MenuItem();
			this.menuItem35 = new System.Windows.Forms.MenuItem();
			this.mnuSymmetryCutAllNormalLines = new System.Windows.Forms.MenuItem();
			this.mnuSymmetryCutAllGuideLines = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.mnuRemove = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.mnuDeleteAll = new System.Windows.Forms.MenuItem();
			this.mnuRemoveAllGuideLine = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuRemoveAllDots = new System.Windows.Forms.MenuItem();
			this.mnuLineConvertOptions = new System.Windows.Forms.MenuItem();
			this.mnuConvert = new System.Windows.Forms.MenuItem();
			this.mnuconvertToGuideLine = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuConvertAllToNormalLines = new System.Windows.Forms.MenuItem();
			this.mnuConvertAllToGuideLines = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.mnuCopyAndConvert = new System.Windows.Forms.MenuItem();
			this.mnuCopyAndConvertHighlighted = new System.Windows.Forms.MenuItem();
			this.menuItem30 = new System.Windows.Forms.MenuItem();
			this.menuItem44 = new System.Windows.Forms.MenuItem();
			this.mnuCopyAndConvertToAllNormalLines = new System.Windows.Forms.MenuItem();
			this.mnuCopyAndConvertToGuideLines = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.mnuSetNewDrawnLineAsGuideLine = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineVisible = new System.Windows.Forms.MenuItem();
			this.mnuGuideLineFrozen = new System.Windows.Forms.MenuItem();
			this.menuItem27 = new System.Windows.Forms.MenuItem();
			this.menuItem28 = new System.Windows.Forms.MenuItem();
			this.mnuDotFrozen = new System.Windows.Forms.MenuItem();
			this.menuItem36 = new System.Windows.Forms.MenuItem();
			this.menuItem37 = new System.Windows.Forms.MenuItem();
			this.mnuShowLineSplinePt = new System.Windows.Forms.MenuItem();
			this.mnuShowGuideLineSplinePt = new System.Windows.Forms.MenuItem();
			this.menuItem38 = new System.Windows.Forms.MenuItem();
			this.menuItem39 = new System.Windows.Forms.MenuItem();
			this.mnuVertexHiddenOptions = new System.Windows.Forms.MenuItem();
			this.mnuHideVertexAlongHighlightedGuideLine = new System.Windows.Forms.MenuItem();
			this.mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine = new System.Windows.Forms.MenuItem();
			this.mnuHideVertexAlongAllGuideLines = new System.Windows.Forms.MenuItem();
			this.menuItem47 = new System.Windows.Forms.MenuItem();
			this.menuItem48 = new System.Windows.Forms.MenuItem();
			this.mnuUnhideVertices = new System.Windows.Forms.MenuItem();
			this.mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine = new System.Windows.Forms.MenuItem();
			this.mnuUnhideVertexAlongHighlightedGuideLine = new System.Windows.Forms.MenuItem();
			this.mnuSplineProjectionOptions = new System.Windows.Forms.MenuItem();
			this.mnuSplineProjectionCamera = new System.Windows.Forms.MenuItem();
			this.mnuSplineProjectionSplineNormal = new System.Windows.Forms.MenuItem();
			this.mnuSplineProjectionSplineSnapNormal = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.mnuSwitchHighlightedSplinesToCurrentProjectionSetting = new System.Windows.Forms.MenuItem();
			this.mnuCycleHighlightedSplinesProjectionOption = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.mnustandardPatch = new System.Windows.Forms.MenuItem();
			this.mnuQuadPatch = new System.Windows.Forms.MenuItem();
			this.mnuTrianglePatch = new System.Windows.Forms.MenuItem();
			this.mnuQuadStripPatch = new System.Windows.Forms.MenuItem();
			this.menuItem54 = new System.Windows.Forms.MenuItem();
			this.menuItem56 = new System.Windows.Forms.MenuItem();
			this.mnuDismissExistingMeshEdges = new System.Windows.Forms.MenuItem();
			this.mnuCreateQuadStrips = new System.Windows.Forms.MenuItem();
			this.mnuCreateQuadStripsRelax = new System.Windows.Forms.MenuItem();
			this.mnuCreateQuadStripsSimple = new System.Windows.Forms.MenuItem();
			this.menuItem55 = new System.Windows.Forms.MenuItem();
			this.mnuCreateNGonPatch = new System.Windows.Forms.MenuItem();
			this.menuItem42 = new System.Windows.Forms.MenuItem();
			this.menuItem45 = new System.Windows.Forms.MenuItem();
			this.menuItem58 = new System.Windows.Forms.MenuItem();
			this.mnuRandomAssign = new System.Windows.Forms.MenuItem();
			this.mnuMouseButtonSimulatorEnabled = new System.Windows.Forms.MenuItem();
			this.menuItem60 = new System.Windows.Forms.MenuItem();
			this.menuItem57 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum3 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum4 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum5 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum6 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum7 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum8 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum9 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum10 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum11 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum12 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum13 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum14 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum15 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum16 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum17 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum18 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum19 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum20 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum21 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum22 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum23 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum24 = new System.Windows.Forms.MenuItem();
			this.mnuMaxPolyEdgeNum0 = new System.Windows.Forms.MenuItem();
			this.menuItem59 = new System.Windows.Forms.MenuItem();
			this.mnuOverlapAngle0 = new System.Windows.Forms.MenuItem();
			this.mnuOverlapAngle5 = new System.Windows.Forms.MenuItem();
			this.mnuOverlapAngle15 = new System.Windows.Forms.MenuItem();
			this.mnuOverlapAngle30 = new System.Windows.Forms.MenuItem();
			this.mnuOverlapAngle45 = new System.Windows.Forms.MenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.contextMenuTxt = new System.Windows.Forms.ContextMenu();
			this.mnuCopyAll = new System.Windows.Forms.MenuItem();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.panelindicator);
			this.groupBox1.Controls.Add(this.lblColor);
			this.groupBox1.Controls.Add(this.rdbColor);
			this.groupBox1.Controls.Add(this.panel3);
			this.groupBox1.Controls.Add(this.panel2);
			this.groupBox1.Controls.Add(this.panel1);
			this.groupBox1.Controls.Add(this.lblAutoWeldThreshold);
			this.groupBox1.Controls.Add(this.lblMeshBrush);
			this.groupBox1.Controls.Add(this.lblMeshCut);
			this.groupBox1.Controls.Add(this.lblSetView);
			this.groupBox1.Controls.Add(this.lblTranform);
			this.groupBox1.Controls.Add(this.lblPatch);
			this.groupBox1.Controls.Add(this.lblFill);
			this.groupBox1.Controls.Add(this.lblRemove);
			this.groupBox1.Controls.Add(this.lblBreak);
			this.groupBox1.Controls.Add(this.lblResume);
			this.groupBox1.Controls.Add(this.lblMeshTweak);
			this.groupBox1.Controls.Add(this.lblAssignedTools);
			this.groupBox1.Controls.Add(this.lblWeldThreshold);
			this.groupBox1.Controls.Add(this.lblRefine);
			this.groupBox1.Controls.Add(this.lblClose);
			this.groupBox1.Controls.Add(this.lblBridge);
			this.groupBox1.Controls.Add(this.lblExtrude);
			this.groupBox1.Controls.Add(this.lblCut);
			this.groupBox1.Controls.Add(this.lblJoin);
			this.groupBox1.Controls.Add(this.lblDraw);
			this.groupBox1.Controls.Add(this.gbxIndication);
			this.groupBox1.Controls.Add(this.btnConvertLinesToMesh);
			this.groupBox1.Controls.Add(this.rdbSetView);
			this.groupBox1.Controls.Add(this.btnRetopoReferenct);
			this.groupBox1.Controls.Add(this.btnSymmetry);
			this.groupBox1.Controls.Add(this.rdbMeshCut);
			this.groupBox1.Controls.Add(this.rdbMeshBrush);
			this.groupBox1.Controls.Add(this.rdbMeshTweak);
			this.groupBox1.Controls.Add(this.txtHotKey);
			this.groupBox1.Controls.Add(this.btnHelp);
			this.groupBox1.Controls.Add(this.rdbMask);
			this.groupBox1.Controls.Add(this.rdbRefine);
			this.groupBox1.Controls.Add(this.rdbTransform);
			this.groupBox1.Controls.Add(this.rdbAutoWeldThreshold);
			this.groupBox1.Controls.Add(this.rdbAssignedTools);
			this.groupBox1.Controls.Add(this.rdbClose);
			this.groupBox1.Controls.Add(this.btnImportFromScene);
			this.groupBox1.Controls.Add(this.btnRedoScene);
			this.groupBox1.Controls.Add(this.btnUndoScene);
			this.groupBox1.Controls.Add(this.btnRedo);
			this.groupBox1.Controls.Add(this.btnUndo);
			this.groupBox1.Controls.Add(this.btnImport);
			this.groupBox1.Controls.Add(this.rdbBridge);
			this.groupBox1.Controls.Add(this.rdbPatch);
			this.groupBox1.Controls.Add(this.rdbRemove);
			this.groupBox1.Controls.Add(this.rdbDraw);
			this.groupBox1.Controls.Add(this.rdbJoin);
			this.groupBox1.Controls.Add(this.rdbCut);
			this.groupBox1.Controls.Add(this.rdbFill);
			this.groupBox1.Controls.Add(this.rdbExtrude);
			this.groupBox1.Controls.Add(this.rdbBreak);
			this.groupBox1.Controls.Add(this.rdbResume);
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(244, 892);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
			// 
			// panelindicator
			// 
			this.panelindicator.BackColor = System.Drawing.Color.Orange;
			this.panelindicator.Location = new System.Drawing.Point(113, 180);
			this.panelindicator.Name = "panelindicator";
			this.panelindicator.Size = new System.Drawing.Size(50, 30);
			this.panelindicator.TabIndex = 62;
			this.panelindicator.Visible = false;
			// 
			// lblColor
			// 
			this.lblColor.ImageIndex = 19;
			this.lblColor.ImageList = this.imageList1;
			this.lblColor.Location = new System.Drawing.Point(174, 106);
			this.lblColor.Name = "lblColor";
			this.lblColor.Size = new System.Drawing.Size(18, 18);
			this.lblColor.TabIndex = 61;
			this.lblColor.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "AssignTools.png");
			this.imageList1.Images.SetKeyName(1, "Break.png");
			this.imageList1.Images.SetKeyName(2, "Bridge.png");
			this.imageList1.Images.SetKeyName(3, "Brush.png");
			this.imageList1.Images.SetKeyName(4, "Close.png");
			this.imageList1.Images.SetKeyName(5, "Cut.png");
			this.imageList1.Images.SetKeyName(6, "CutMesh.png");
			this.imageList1.Images.SetKeyName(7, "Draw.png");
			this.imageList1.Images.SetKeyName(8, "Extrude.png");
			this.imageList1.Images.SetKeyName(9, "Fill.png");
			this.imageList1.Images.SetKeyName(10, "Join.png");
			this.imageList1.Images.SetKeyName(11, "MeshTweak.png");
			this.imageList1.Images.SetKeyName(12, "Patch.png");
			this.imageList1.Images.SetKeyName(13, "Refine.png");
			this.imageList1.Images.SetKeyName(14, "Remove.png");
			this.imageList1.Images.SetKeyName(15, "Resume.png");
			this.imageList1.Images.SetKeyName(16, "SetView.png");
			this.imageList1.Images.SetKeyName(17, "Transform.png");
			this.imageList1.Images.SetKeyName(18, "WeldThreshold.png");
			this.imageList1.Images.SetKeyName(19, "VertexColor.png");
			// 
			// rdbColor
			// 
			this.rdbColor.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbColor.FlatAppearance.BorderSize = 0;
			this.rdbColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbColor.Location = new System.Drawing.Point(195, 104);
			this.rdbColor.Name = "rdbColor";
			this.rdbColor.Size = new System.Drawing.Size(41, 23);
			this.rdbColor.TabIndex = 60;
			this.rdbColor.Text = "Color";
			this.rdbColor.UseVisualStyleBackColor = true;
			this.rdbColor.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel3.Location = new System.Drawing.Point(175, 154);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(50, 1);
			this.panel3.TabIndex = 59;
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Location = new System.Drawing.Point(95, 154);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(50, 1);
			this.panel2.TabIndex = 58;
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Location = new System.Drawing.Point(15, 154);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(50, 1);
			this.panel1.TabIndex = 57;
			// 
			// lblAutoWeldThreshold
			// 
			this.lblAutoWeldThreshold.Location = new System.Drawing.Point(198, 129);
			this.lblAutoWeldThreshold.Name = "lblAutoWeldThreshold";
			this.lblAutoWeldThreshold.Size = new System.Drawing.Size(35, 13);
			this.lblAutoWeldThreshold.TabIndex = 56;
			this.lblAutoWeldThreshold.Text = "label1";
			// 
			// lblMeshBrush
			// 
			this.lblMeshBrush.ImageIndex = 3;
			this.lblMeshBrush.ImageList = this.imageList1;
			this.lblMeshBrush.Location = new System.Drawing.Point(139, 191);
			this.lblMeshBrush.Name = "lblMeshBrush";
			this.lblMeshBrush.Size = new System.Drawing.Size(18, 18);
			this.lblMeshBrush.TabIndex = 55;
			this.lblMeshBrush.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblMeshCut
			// 
			this.lblMeshCut.ImageIndex = 6;
			this.lblMeshCut.ImageList = this.imageList1;
			this.lblMeshCut.Location = new System.Drawing.Point(139, 164);
			this.lblMeshCut.Name = "lblMeshCut";
			this.lblMeshCut.Size = new System.Drawing.Size(18, 18);
			this.lblMeshCut.TabIndex = 54;
			this.lblMeshCut.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblSetView
			// 
			this.lblSetView.ImageIndex = 16;
			this.lblSetView.ImageList = this.imageList1;
			this.lblSetView.Location = new System.Drawing.Point(85, 106);
			this.lblSetView.Name = "lblSetView";
			this.lblSetView.Size = new System.Drawing.Size(18, 18);
			this.lblSetView.TabIndex = 53;
			this.lblSetView.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblTranform
			// 
			this.lblTranform.ImageIndex = 17;
			this.lblTranform.ImageList = this.imageList1;
			this.lblTranform.Location = new System.Drawing.Point(85, 62);
			this.lblTranform.Name = "lblTranform";
			this.lblTranform.Size = new System.Drawing.Size(18, 18);
			this.lblTranform.TabIndex = 52;
			this.lblTranform.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblPatch
			// 
			this.lblPatch.ImageIndex = 12;
			this.lblPatch.ImageList = this.imageList1;
			this.lblPatch.Location = new System.Drawing.Point(85, 84);
			this.lblPatch.Name = "lblPatch";
			this.lblPatch.Size = new System.Drawing.Size(18, 18);
			this.lblPatch.TabIndex = 51;
			this.lblPatch.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblFill
			// 
			this.lblFill.ImageIndex = 9;
			this.lblFill.ImageList = this.imageList1;
			this.lblFill.Location = new System.Drawing.Point(6, 106);
			this.lblFill.Name = "lblFill";
			this.lblFill.Size = new System.Drawing.Size(18, 18);
			this.lblFill.TabIndex = 50;
			this.lblFill.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblRemove
			// 
			this.lblRemove.ImageIndex = 14;
			this.lblRemove.ImageList = this.imageList1;
			this.lblRemove.Location = new System.Drawing.Point(85, 40);
			this.lblRemove.Name = "lblRemove";
			this.lblRemove.Size = new System.Drawing.Size(18, 18);
			this.lblRemove.TabIndex = 49;
			this.lblRemove.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblBreak
			// 
			this.lblBreak.ImageIndex = 1;
			this.lblBreak.ImageList = this.imageList1;
			this.lblBreak.Location = new System.Drawing.Point(6, 40);
			this.lblBreak.Name = "lblBreak";
			this.lblBreak.Size = new System.Drawing.Size(18, 18);
			this.lblBreak.TabIndex = 48;
			this.lblBreak.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblResume
			// 
			this.lblResume.ImageIndex = 15;
			this.lblResume.ImageList = this.imageList1;
			this.lblResume.Location = new System.Drawing.Point(85, 18);
			this.lblResume.Name = "lblResume";
			this.lblResume.Size = new System.Drawing.Size(18, 18);
			this.lblResume.TabIndex = 47;
			this.lblResume.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblMeshTweak
			// 
			this.lblMeshTweak.ImageIndex = 11;
			this.lblMeshTweak.ImageList = this.imageList1;
			this.lblMeshTweak.Location = new System.Drawing.Point(6, 191);
			this.lblMeshTweak.Name = "lblMeshTweak";
			this.lblMeshTweak.Size = new System.Drawing.Size(18, 18);
			this.lblMeshTweak.TabIndex = 46;
			this.lblMeshTweak.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblAssignedTools
			// 
			this.lblAssignedTools.ImageIndex = 0;
			this.lblAssignedTools.ImageList = this.imageList1;
			this.lblAssignedTools.Location = new System.Drawing.Point(6, 164);
			this.lblAssignedTools.Name = "lblAssignedTools";
			this.lblAssignedTools.Size = new System.Drawing.Size(18, 18);
			this.lblAssignedTools.TabIndex = 45;
			this.lblAssignedTools.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblWeldThreshold
			// 
			this.lblWeldThreshold.ImageIndex = 18;
			this.lblWeldThreshold.ImageList = this.imageList1;
			this.lblWeldThreshold.Location = new System.Drawing.Point(6, 128);
			this.lblWeldThreshold.Name = "lblWeldThreshold";
			this.lblWeldThreshold.Size = new System.Drawing.Size(18, 18);
			this.lblWeldThreshold.TabIndex = 44;
			this.lblWeldThreshold.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblRefine
			// 
			this.lblRefine.ImageIndex = 13;
			this.lblRefine.ImageList = this.imageList1;
			this.lblRefine.Location = new System.Drawing.Point(174, 62);
			this.lblRefine.Name = "lblRefine";
			this.lblRefine.Size = new System.Drawing.Size(18, 18);
			this.lblRefine.TabIndex = 43;
			this.lblRefine.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblClose
			// 
			this.lblClose.ImageIndex = 4;
			this.lblClose.ImageList = this.imageList1;
			this.lblClose.Location = new System.Drawing.Point(6, 62);
			this.lblClose.Name = "lblClose";
			this.lblClose.Size = new System.Drawing.Size(18, 18);
			this.lblClose.TabIndex = 42;
			this.lblClose.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblBridge
			// 
			this.lblBridge.ImageIndex = 2;
			this.lblBridge.ImageList = this.imageList1;
			this.lblBridge.Location = new System.Drawing.Point(174, 84);
			this.lblBridge.Name = "lblBridge";
			this.lblBridge.Size = new System.Drawing.Size(18, 18);
			this.lblBridge.TabIndex = 41;
			this.lblBridge.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblExtrude
			// 
			this.lblExtrude.ImageIndex = 8;
			this.lblExtrude.ImageList = this.imageList1;
			this.lblExtrude.Location = new System.Drawing.Point(6, 84);
			this.lblExtrude.Name = "lblExtrude";
			this.lblExtrude.Size = new System.Drawing.Size(18, 18);
			this.lblExtrude.TabIndex = 40;
			this.lblExtrude.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblCut
			// 
			this.lblCut.ImageIndex = 5;
			this.lblCut.ImageList = this.imageList1;
			this.lblCut.Location = new System.Drawing.Point(174, 40);
			this.lblCut.Name = "lblCut";
			this.lblCut.Size = new System.Drawing.Size(18, 18);
			this.lblCut.TabIndex = 39;
			this.lblCut.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblJoin
			// 
			this.lblJoin.ImageIndex = 10;
			this.lblJoin.ImageList = this.imageList1;
			this.lblJoin.Location = new System.Drawing.Point(174, 18);
			this.lblJoin.Name = "lblJoin";
			this.lblJoin.Size = new System.Drawing.Size(18, 18);
			this.lblJoin.TabIndex = 38;
			this.lblJoin.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// lblDraw
			// 
			this.lblDraw.ImageIndex = 7;
			this.lblDraw.ImageList = this.imageList1;
			this.lblDraw.Location = new System.Drawing.Point(6, 18);
			this.lblDraw.Name = "lblDraw";
			this.lblDraw.Size = new System.Drawing.Size(18, 18);
			this.lblDraw.TabIndex = 37;
			this.lblDraw.Click += new System.EventHandler(this.lblImg_Click);
			// 
			// gbxIndication
			// 
			this.gbxIndication.BackColor = System.Drawing.Color.Orange;
			this.gbxIndication.Location = new System.Drawing.Point(111, 198);
			this.gbxIndication.Name = "gbxIndication";
			this.gbxIndication.Size = new System.Drawing.Size(50, 4);
			this.gbxIndication.TabIndex = 1;
			this.gbxIndication.TabStop = false;
			this.gbxIndication.Visible = false;
			// 
			// btnConvertLinesToMesh
			// 
			this.btnConvertLinesToMesh.Location = new System.Drawing.Point(6, 263);
			this.btnConvertLinesToMesh.Name = "btnConvertLinesToMesh";
			this.btnConvertLinesToMesh.Size = new System.Drawing.Size(219, 23);
			this.btnConvertLinesToMesh.TabIndex = 35;
			this.btnConvertLinesToMesh.Text = "Convert Lines To Mesh    (Enter or MMB)";
			this.btnConvertLinesToMesh.UseVisualStyleBackColor = true;
			// 
			// rdbSetView
			// 
			this.rdbSetView.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbSetView.FlatAppearance.BorderSize = 0;
			this.rdbSetView.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbSetView.Location = new System.Drawing.Point(106, 104);
			this.rdbSetView.Name = "rdbSetView";
			this.rdbSetView.Size = new System.Drawing.Size(56, 23);
			this.rdbSetView.TabIndex = 34;
			this.rdbSetView.Text = "SetView";
			this.rdbSetView.UseVisualStyleBackColor = true;
			this.rdbSetView.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbSetView.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// btnRetopoReferenct
			// 
			this.btnRetopoReferenct.Location = new System.Drawing.Point(131, 215);
			this.btnRetopoReferenct.Name = "btnRetopoReferenct";
			this.btnRetopoReferenct.Size = new System.Drawing.Size(111, 23);
			this.btnRetopoReferenct.TabIndex = 33;
			this.btnRetopoReferenct.Text = "Reference";
			this.btnRetopoReferenct.UseVisualStyleBackColor = true;
			this.btnRetopoReferenct.Click += new System.EventHandler(this.btnRetopoReferenct_Click);
			// 
			// btnSymmetry
			// 
			this.btnSymmetry.Location = new System.Drawing.Point(131, 239);
			this.btnSymmetry.Name = "btnSymmetry";
			this.btnSymmetry.Size = new System.Drawing.Size(111, 23);
			this.btnSymmetry.TabIndex = 32;
			this.btnSymmetry.Text = "Symmetry";
			this.btnSymmetry.UseVisualStyleBackColor = true;
			this.btnSymmetry.Click += new System.EventHandler(this.btnSymmetry_Click);
			// 
			// rdbMeshCut
			// 
			this.rdbMeshCut.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbMeshCut.FlatAppearance.BorderSize = 0;
			this.rdbMeshCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbMeshCut.Location = new System.Drawing.Point(160, 160);
			this.rdbMeshCut.Name = "rdbMeshCut";
			this.rdbMeshCut.Size = new System.Drawing.Size(65, 23);
			this.rdbMeshCut.TabIndex = 31;
			this.rdbMeshCut.Text = "Mesh_Cut";
			this.rdbMeshCut.UseVisualStyleBackColor = true;
			this.rdbMeshCut.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbMeshCut.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbMeshBrush
			// 
			this.rdbMeshBrush.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbMeshBrush.FlatAppearance.BorderSize = 0;
			this.rdbMeshBrush.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbMeshBrush.Location = new System.Drawing.Point(160, 187);
			this.rdbMeshBrush.Name = "rdbMeshBrush";
			this.rdbMeshBrush.Size = new System.Drawing.Size(76, 23);
			this.rdbMeshBrush.TabIndex = 30;
			this.rdbMeshBrush.Text = "Mesh_Brush";
			this.rdbMeshBrush.UseVisualStyleBackColor = true;
			this.rdbMeshBrush.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbMeshBrush.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbMeshTweak
			// 
			this.rdbMeshTweak.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbMeshTweak.FlatAppearance.BorderSize = 0;
			this.rdbMeshTweak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbMeshTweak.Location = new System.Drawing.Point(27, 187);
			this.rdbMeshTweak.Name = "rdbMeshTweak";
			this.rdbMeshTweak.Size = new System.Drawing.Size(82, 23);
			this.rdbMeshTweak.TabIndex = 29;
			this.rdbMeshTweak.Text = "Mesh_Tweak";
			this.rdbMeshTweak.UseVisualStyleBackColor = true;
			this.rdbMeshTweak.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbMeshTweak.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// txtHotKey
			// 
			this.txtHotKey.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtHotKey.Location = new System.Drawing.Point(6, 298);
			this.txtHotKey.Name = "txtHotKey";
			this.txtHotKey.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
			this.txtHotKey.Size = new System.Drawing.Size(236, 585);
			this.txtHotKey.TabIndex = 28;
			this.txtHotKey.Text = "";
			this.txtHotKey.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtHotKey_MouseUp);
			// 
			// btnHelp
			// 
			this.btnHelp.Location = new System.Drawing.Point(225, 263);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(17, 23);
			this.btnHelp.TabIndex = 27;
			this.btnHelp.Text = "?";
			this.toolTip1.SetToolTip(this.btnHelp, "Drag to resize");
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			this.btnHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnHelp_MouseDown);
			this.btnHelp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.btnHelp_MouseMove);
			this.btnHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnHelp_MouseUp);
			// 
			// rdbMask
			// 
			this.rdbMask.Location = new System.Drawing.Point(164, 3);
			this.rdbMask.Name = "rdbMask";
			this.rdbMask.Size = new System.Drawing.Size(51, 17);
			this.rdbMask.TabIndex = 25;
			this.rdbMask.Text = "Mask";
			this.rdbMask.UseVisualStyleBackColor = true;
			this.rdbMask.Visible = false;
			this.rdbMask.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbMask.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbRefine
			// 
			this.rdbRefine.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbRefine.FlatAppearance.BorderSize = 0;
			this.rdbRefine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbRefine.Location = new System.Drawing.Point(195, 60);
			this.rdbRefine.Name = "rdbRefine";
			this.rdbRefine.Size = new System.Drawing.Size(48, 23);
			this.rdbRefine.TabIndex = 24;
			this.rdbRefine.Text = "Refine";
			this.rdbRefine.UseVisualStyleBackColor = true;
			this.rdbRefine.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbRefine.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbTransform
			// 
			this.rdbTransform.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbTransform.FlatAppearance.BorderSize = 0;
			this.rdbTransform.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbTransform.Location = new System.Drawing.Point(106, 60);
			this.rdbTransform.Name = "rdbTransform";
			this.rdbTransform.Size = new System.Drawing.Size(64, 23);
			this.rdbTransform.TabIndex = 23;
			this.rdbTransform.Text = "Transform";
			this.rdbTransform.UseVisualStyleBackColor = true;
			this.rdbTransform.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbTransform.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbAutoWeldThreshold
			// 
			this.rdbAutoWeldThreshold.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbAutoWeldThreshold.FlatAppearance.BorderSize = 0;
			this.rdbAutoWeldThreshold.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbAutoWeldThreshold.Location = new System.Drawing.Point(27, 126);
			this.rdbAutoWeldThreshold.Name = "rdbAutoWeldThreshold";
			this.rdbAutoWeldThreshold.Size = new System.Drawing.Size(155, 23);
			this.rdbAutoWeldThreshold.TabIndex = 22;
			this.rdbAutoWeldThreshold.Text = "Auto weld threshold adjusting";
			this.rdbAutoWeldThreshold.UseVisualStyleBackColor = true;
			this.rdbAutoWeldThreshold.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbAutoWeldThreshold.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbAssignedTools
			// 
			this.rdbAssignedTools.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbAssignedTools.AutoCheck = false;
			this.rdbAssignedTools.FlatAppearance.BorderSize = 0;
			this.rdbAssignedTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbAssignedTools.Location = new System.Drawing.Point(27, 160);
			this.rdbAssignedTools.Name = "rdbAssignedTools";
			this.rdbAssignedTools.Size = new System.Drawing.Size(92, 23);
			this.rdbAssignedTools.TabIndex = 21;
			this.rdbAssignedTools.Text = "Assigned_Tools";
			this.rdbAssignedTools.UseVisualStyleBackColor = true;
			this.rdbAssignedTools.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbAssignedTools.Click += new System.EventHandler(this.rdbTweak_Click);
			this.rdbAssignedTools.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbClose
			// 
			this.rdbClose.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbClose.FlatAppearance.BorderSize = 0;
			this.rdbClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbClose.Location = new System.Drawing.Point(27, 60);
			this.rdbClose.Name = "rdbClose";
			this.rdbClose.Size = new System.Drawing.Size(43, 23);
			this.rdbClose.TabIndex = 20;
			this.rdbClose.Text = "Close";
			this.rdbClose.UseVisualStyleBackColor = true;
			this.rdbClose.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbClose.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// btnImportFromScene
			// 
			this.btnImportFromScene.Location = new System.Drawing.Point(6, 239);
			this.btnImportFromScene.Name = "btnImportFromScene";
			this.btnImportFromScene.Size = new System.Drawing.Size(118, 23);
			this.btnImportFromScene.TabIndex = 19;
			this.btnImportFromScene.Text = "Import From Scene";
			this.btnImportFromScene.UseVisualStyleBackColor = true;
			this.btnImportFromScene.Click += new System.EventHandler(this.btnImportFromScene_Click);
			// 
			// btnRedoScene
			// 
			this.btnRedoScene.Location = new System.Drawing.Point(79, 3);
			this.btnRedoScene.Name = "btnRedoScene";
			this.btnRedoScene.Size = new System.Drawing.Size(10, 23);
			this.btnRedoScene.TabIndex = 18;
			this.btnRedoScene.Text = "RedoScene";
			this.btnRedoScene.UseVisualStyleBackColor = true;
			this.btnRedoScene.Visible = false;
			this.btnRedoScene.Click += new System.EventHandler(this.btnRedoScene_Click);
			// 
			// btnUndoScene
			// 
			this.btnUndoScene.Location = new System.Drawing.Point(95, 3);
			this.btnUndoScene.Name = "btnUndoScene";
			this.btnUndoScene.Size = new System.Drawing.Size(10, 23);
			this.btnUndoScene.TabIndex = 17;
			this.btnUndoScene.Text = "UndoScene";
			this.btnUndoScene.UseVisualStyleBackColor = true;
			this.btnUndoScene.Visible = false;
			this.btnUndoScene.Click += new System.EventHandler(this.btnUndoScene_Click);
			// 
			// btnRedo
			// 
			this.btnRedo.Location = new System.Drawing.Point(104, 3);
			this.btnRedo.Name = "btnRedo";
			this.btnRedo.Size = new System.Drawing.Size(13, 23);
			this.btnRedo.TabIndex = 16;
			this.btnRedo.Text = "Redo";
			this.btnRedo.UseVisualStyleBackColor = true;
			this.btnRedo.Visible = false;
			this.btnRedo.Click += new System.EventHandler(this.btnRedo_Click);
			// 
			// btnUndo
			// 
			this.btnUndo.Location = new System.Drawing.Point(111, 3);
			this.btnUndo.Name = "btnUndo";
			this.btnUndo.Size = new System.Drawing.Size(13, 23);
			this.btnUndo.TabIndex = 15;
			this.btnUndo.Text = "Undo";
			this.btnUndo.UseVisualStyleBackColor = true;
			this.btnUndo.Visible = false;
			this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(6, 215);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(118, 23);
			this.btnImport.TabIndex = 14;
			this.btnImport.Text = "Restore Last Used";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// rdbBridge
			// 
			this.rdbBridge.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbBridge.FlatAppearance.BorderSize = 0;
			this.rdbBridge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbBridge.Location = new System.Drawing.Point(195, 82);
			this.rdbBridge.Name = "rdbBridge";
			this.rdbBridge.Size = new System.Drawing.Size(47, 23);
			this.rdbBridge.TabIndex = 13;
			this.rdbBridge.Text = "Bridge";
			this.rdbBridge.UseVisualStyleBackColor = true;
			this.rdbBridge.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbBridge.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbPatch
			// 
			this.rdbPatch.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbPatch.FlatAppearance.BorderSize = 0;
			this.rdbPatch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbPatch.Location = new System.Drawing.Point(106, 82);
			this.rdbPatch.Name = "rdbPatch";
			this.rdbPatch.Size = new System.Drawing.Size(45, 23);
			this.rdbPatch.TabIndex = 12;
			this.rdbPatch.Text = "Patch";
			this.rdbPatch.UseVisualStyleBackColor = true;
			this.rdbPatch.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbPatch.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbRemove
			// 
			this.rdbRemove.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbRemove.FlatAppearance.BorderSize = 0;
			this.rdbRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbRemove.Location = new System.Drawing.Point(106, 38);
			this.rdbRemove.Name = "rdbRemove";
			this.rdbRemove.Size = new System.Drawing.Size(57, 23);
			this.rdbRemove.TabIndex = 11;
			this.rdbRemove.Text = "Remove";
			this.rdbRemove.UseVisualStyleBackColor = true;
			this.rdbRemove.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbRemove.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbDraw
			// 
			this.rdbDraw.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbDraw.FlatAppearance.BorderSize = 0;
			this.rdbDraw.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbDraw.Location = new System.Drawing.Point(27, 16);
			this.rdbDraw.Name = "rdbDraw";
			this.rdbDraw.Size = new System.Drawing.Size(42, 23);
			this.rdbDraw.TabIndex = 10;
			this.rdbDraw.Text = "Draw";
			this.rdbDraw.UseVisualStyleBackColor = false;
			// Draw is the option the control starts in (the constructor's first handler run is for it)
			this.rdbDraw.Checked = true;
			this.rdbDraw.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbDraw.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbJoin
			// 
			this.rdbJoin.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbJoin.FlatAppearance.BorderSize = 0;
			this.rdbJoin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbJoin.Location = new System.Drawing.Point(195, 16);
			this.rdbJoin.Name = "rdbJoin";
			this.rdbJoin.Size = new System.Drawing.Size(36, 23);
			this.rdbJoin.TabIndex = 9;
			this.rdbJoin.Text = "Join";
			this.rdbJoin.UseVisualStyleBackColor = true;
			this.rdbJoin.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbJoin.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbCut
			// 
			this.rdbCut.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbCut.FlatAppearance.BorderSize = 0;
			this.rdbCut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbCut.Location = new System.Drawing.Point(195, 38);
			this.rdbCut.Name = "rdbCut";
			this.rdbCut.Size = new System.Drawing.Size(33, 23);
			this.rdbCut.TabIndex = 8;
			this.rdbCut.Text = "Cut";
			this.rdbCut.UseVisualStyleBackColor = true;
			this.rdbCut.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbCut.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbFill
			// 
			this.rdbFill.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbFill.FlatAppearance.BorderSize = 0;
			this.rdbFill.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbFill.Location = new System.Drawing.Point(27, 104);
			this.rdbFill.Name = "rdbFill";
			this.rdbFill.Size = new System.Drawing.Size(29, 23);
			this.rdbFill.TabIndex = 7;
			this.rdbFill.Text = "Fill";
			this.rdbFill.UseVisualStyleBackColor = true;
			this.rdbFill.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbFill.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbExtrude
			// 
			this.rdbExtrude.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbExtrude.FlatAppearance.BorderSize = 0;
			this.rdbExtrude.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbExtrude.Location = new System.Drawing.Point(27, 82);
			this.rdbExtrude.Name = "rdbExtrude";
			this.rdbExtrude.Size = new System.Drawing.Size(53, 23);
			this.rdbExtrude.TabIndex = 4;
			this.rdbExtrude.Text = "Extrude";
			this.rdbExtrude.UseVisualStyleBackColor = true;
			this.rdbExtrude.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbExtrude.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbBreak
			// 
			this.rdbBreak.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbBreak.FlatAppearance.BorderSize = 0;
			this.rdbBreak.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbBreak.Location = new System.Drawing.Point(27, 38);
			this.rdbBreak.Name = "rdbBreak";
			this.rdbBreak.Size = new System.Drawing.Size(45, 23);
			this.rdbBreak.TabIndex = 3;
			this.rdbBreak.Text = "Break";
			this.rdbBreak.UseVisualStyleBackColor = true;
			this.rdbBreak.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbBreak.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// rdbResume
			// 
			this.rdbResume.Appearance = System.Windows.Forms.Appearance.Button;
			this.rdbResume.FlatAppearance.BorderSize = 0;
			this.rdbResume.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rdbResume.Location = new System.Drawing.Point(106, 16);
			this.rdbResume.Name = "rdbResume";
			this.rdbResume.Size = new System.Drawing.Size(56, 23);
			this.rdbResume.TabIndex = 2;
			this.rdbResume.Text = "Resume";
			this.rdbResume.UseVisualStyleBackColor = true;
			this.rdbResume.CheckedChanged += new System.EventHandler(this.rdbClose_CheckedChanged);
			this.rdbResume.Enter += new System.EventHandler(this.rdbMask_Enter);
			// 
			// contexMenuLine
			// 
			this.contexMenuLine.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDoNothing,
            this.menuItem7,
            this.menuItem10,
            this.mnuUITools,
            this.mnuDisplayOptions,
            this.menuItem19,
            this.menuItem20,
            this.mnuCutMesh,
            this.mnuCutMesh3D,
            this.menuItem5,
            this.menuItem11,
            this.mnuAlignToSymmetryPlane,
            this.mnuBreak,
            this.mnuCloseLine,
            this.mnuCreateVoronoiLines,
            this.menuItem53,
            this.mnuJoin,
            this.mnuResume,
            this.mnuSymmetryCutLine,
            this.menuItem1,
            this.menuItem12,
            this.mnuRemove,
            this.mnuLineConvertOptions,
            this.menuItem13,
            this.menuItem8,
            this.mnuSetNewDrawnLineAsGuideLine,
            this.mnuGuideLineVisible,
            this.mnuGuideLineFrozen,
            this.menuItem27,
            this.menuItem28,
            this.mnuDotFrozen,
            this.menuItem36,
            this.menuItem37,
            this.mnuShowLineSplinePt,
            this.mnuShowGuideLineSplinePt,
            this.menuItem38,
            this.menuItem39,
            this.mnuVertexHiddenOptions,
            this.mnuSplineProjectionOptions,
            this.menuItem9,
            this.menuItem42,
            this.menuItem45,
            this.menuItem58});
			// 
			// mnuDoNothing
			// 
			this.mnuDoNothing.Index = 0;
			this.mnuDoNothing.Text = "-- Do Nothing --";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.Text = "-";
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Text = "-";
			// 
			// mnuUITools
			// 
			this.mnuUITools.Index = 3;
			this.mnuUITools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuUIVisible,
            this.menuItem24,
            this.menuItem25,
            this.mnuConvertToMesh,
            this.mnuExportLinesIntoScene,
            this.mnuImportFromScene,
            this.mnuImportLastUsed,
            this.mnuReference,
            this.mnuSymmetry,
            this.menuItem17,
            this.menuItem21,
            this.mnuAssignedTools,
            this.mnuDraw,
            this.mnuMeshBrush,
            this.mnuMeshCut,
            this.mnuMeshTweak,
            this.menuItem18,
            this.menuItem22,
            this.mnuAutoWeldThresholdUI,
            this.mnuBreakUI,
            this.mnuBridgeUI,
            this.mnuCloseUI,
            this.mnuColorUI,
            this.mnuCutUI,
            this.mnuExtrudeUI,
            this.mnuFillUI,
            this.mnuJoinUI,
            this.mnuPatchUI,
            this.mnuRefineUI,
            this.mnuRemoveUI,
            this.mnuResumeUI,
            this.mnuSetViewUI,
            this.mnuTransformUI});
			this.mnuUITools.Text = "UI Tools";
			// 
			// mnuUIVisible
			// 
			this.mnuUIVisible.Index = 0;
			this.mnuUIVisible.Text = "UI Visible    (Home)";
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 1;
			this.menuItem24.Text = "-";
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 2;
			this.menuItem25.Text = "-";
			// 
			// mnuConvertToMesh
			// 
			this.mnuConvertToMesh.Index = 3;
			this.mnuConvertToMesh.Text = "Convert Lines To Mesh";
			// 
			// mnuExportLinesIntoScene
			// 
			this.mnuExportLinesIntoScene.Index = 4;
			this.mnuExportLinesIntoScene.Text = "Export Lines Into Scene";
			// 
			// mnuImportFromScene
			// 
			this.mnuImportFromScene.Index = 5;
			this.mnuImportFromScene.Text = "Import From Scene";
			// 
			// mnuImportLastUsed
			// 
			this.mnuImportLastUsed.Index = 6;
			this.mnuImportLastUsed.Text = "Import Last Used";
			// 
			// mnuReference
			// 
			this.mnuReference.Index = 7;
			this.mnuReference.Text = "Reference";
			// 
			// mnuSymmetry
			// 
			this.mnuSymmetry.Index = 8;
			this.mnuSymmetry.Text = "Symmetry";
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 9;
			this.menuItem17.Text = "-";
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 10;
			this.menuItem21.Text = "-";
			// 
			// mnuAssignedTools
			// 
			this.mnuAssignedTools.Index = 11;
			this.mnuAssignedTools.Text = "Assigned_Tools";
			// 
			// mnuDraw
			// 
			this.mnuDraw.Index = 12;
			this.mnuDraw.Text = "Draw";
			// 
			// mnuMeshBrush
			// 
			this.mnuMeshBrush.Index = 13;
			this.mnuMeshBrush.Text = "Mesh_Brush";
			// 
			// mnuMeshCut
			// 
			this.mnuMeshCut.Index = 14;
			this.mnuMeshCut.Text = "Mesh_Cut";
			// 
			// mnuMeshTweak
			// 
			this.mnuMeshTweak.Index = 15;
			this.mnuMeshTweak.Text = "Mesh_Tweak";
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 16;
			this.menuItem18.Text = "-";
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 17;
			this.menuItem22.Text = "-";
			// 
			// mnuAutoWeldThresholdUI
			// 
			this.mnuAutoWeldThresholdUI.Index = 18;
			this.mnuAutoWeldThresholdUI.Text = "Auto Weld Threshold";
			// 
			// mnuBreakUI
			// 
			this.mnuBreakUI.Index = 19;
			this.mnuBreakUI.Text = "Break";
			// 
			// mnuBridgeUI
			// 
			this.mnuBridgeUI.Index = 20;
			this.mnuBridgeUI.Text = "Bridge";
			// 
			// mnuCloseUI
			// 
			this.mnuCloseUI.Index = 21;
			this.mnuCloseUI.Text = "Close";
			// 
			// mnuColorUI
			// 
			this.mnuColorUI.Index = 22;
			this.mnuColorUI.Text = "Color";
			// 
			// mnuCutUI
			// 
			this.mnuCutUI.Index = 23;
			this.mnuCutUI.Text = "Cut";
			// 
			// mnuExtrudeUI
			// 
			this.mnuExtrudeUI.Index = 24;
			this.mnuExtrudeUI.Text = "Extrude";
			// 
			// mnuFillUI
			// 
			this.mnuFillUI.Index = 25;
			this.mnuFillUI.Text = "Fill";
			// 
			// mnuJoinUI
			// 
			this.mnuJoinUI.Index = 26;
			this.mnuJoinUI.Text = "Join";
			// 
			// mnuPatchUI
			// 
			this.mnuPatchUI.Index = 27;
			this.mnuPatchUI.Text = "Patch";
			// 
			// mnuRefineUI
			// 
			this.mnuRefineUI.Index = 28;
			this.mnuRefineUI.Text = "Refine";
			// 
			// mnuRemoveUI
			// 
			this.mnuRemoveUI.Index = 29;
			this.mnuRemoveUI.Text = "Remove";
			// 
			// mnuResumeUI
			// 
			this.mnuResumeUI.Index = 30;
			this.mnuResumeUI.Text = "Resume";
			// 
			// mnuSetViewUI
			// 
			this.mnuSetViewUI.Index = 31;
			this.mnuSetViewUI.Text = "SetView";
			// 
			// mnuTransformUI
			// 
			this.mnuTransformUI.Index = 32;
			this.mnuTransformUI.Text = "Transform";
			// 
			// mnuDisplayOptions
			// 
			this.mnuDisplayOptions.Index = 4;
			this.mnuDisplayOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuGuideLineColors,
            this.menuItem32,
            this.menuItem31,
            this.menuItem51,
            this.menuItem52,
            this.mnuNormalLineColor,
            this.mnuNormalLineColorHighlighted,
            this.menuItem50,
            this.menuItem33,
            this.menuItem49,
            this.menuItem23,
            this.mnuDotSize,
            this.mnuDotObjectRenderNoCull,
            this.mnuDotVisibleInDrawMode});
			this.mnuDisplayOptions.Text = "Display Options";
			// 
			// mnuGuideLineColors
			// 
			this.mnuGuideLineColors.Index = 0;
			this.mnuGuideLineColors.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuIndividualColor,
            this.mnuResetIndividualColor,
            this.menuItem43,
            this.mnuDefaultColor,
            this.mnuHighlightColor,
            this.mnuResetAllToDefaultColor});
			this.mnuGuideLineColors.Text = "Guide Line Colors";
			// 
			// mnuIndividualColor
			// 
			this.mnuIndividualColor.Index = 0;
			this.mnuIndividualColor.Text = "Individual Color";
			// 
			// mnuResetIndividualColor
			// 
			this.mnuResetIndividualColor.Index = 1;
			this.mnuResetIndividualColor.Text = "Reset Individual Color";
			// 
			// menuItem43
			// 
			this.menuItem43.Index = 2;
			this.menuItem43.Text = "-";
			// 
			// mnuDefaultColor
			// 
			this.mnuDefaultColor.Index = 3;
			this.mnuDefaultColor.Text = "Default Color";
			// 
			// mnuHighlightColor
			// 
			this.mnuHighlightColor.Index = 4;
			this.mnuHighlightColor.Text = "Highlight Color";
			// 
			// mnuResetAllToDefaultColor
			// 
			this.mnuResetAllToDefaultColor.Index = 5;
			this.mnuResetAllToDefaultColor.Text = "Reset All To Default Color";
			// 
			// menuItem32
			// 
			this.menuItem32.Index = 1;
			this.menuItem32.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuGuideLineTransparency9,
            this.mnuGuideLineTransparency8,
            this.mnuGuideLineTransparency7,
            this.mnuGuideLineTransparency6,
            this.mnuGuideLineTransparency5,
            this.mnuGuideLineTransparency4,
            this.mnuGuideLineTransparency3,
            this.mnuGuideLineTransparency2,
            this.mnuGuideLineTransparency1,
            this.mnuGuideLineTransparency0});
			this.menuItem32.Text = "Guide Line Transparency";
			// 
			// mnuGuideLineTransparency9
			// 
			this.mnuGuideLineTransparency9.Index = 0;
			this.mnuGuideLineTransparency9.Text = "0.9";
			// 
			// mnuGuideLineTransparency8
			// 
			this.mnuGuideLineTransparency8.Index = 1;
			this.mnuGuideLineTransparency8.Text = "0.8";
			// 
			// mnuGuideLineTransparency7
			// 
			this.mnuGuideLineTransparency7.Index = 2;
			this.mnuGuideLineTransparency7.Text = "0.7";
			// 
			// mnuGuideLineTransparency6
			// 
			this.mnuGuideLineTransparency6.Index = 3;
			this.mnuGuideLineTransparency6.Text = "0.6";
			// 
			// mnuGuideLineTransparency5
			// 
			this.mnuGuideLineTransparency5.Index = 4;
			this.mnuGuideLineTransparency5.Text = "0.5";
			// 
			// mnuGuideLineTransparency4
			// 
			this.mnuGuideLineTransparency4.Index = 5;
			this.mnuGuideLineTransparency4.Text = "0.4";
			// 
			// mnuGuideLineTransparency3
			// 
			this.mnuGuideLineTransparency3.Index = 6;
			this.mnuGuideLineTransparency3.Text = "0.3";
			// 
			// mnuGuideLineTransparency2
			// 
			this.mnuGuideLineTransparency2.Index = 7;
			this.mnuGuideLineTransparency2.Text = "0.2";
			// 
			// mnuGuideLineTransparency1
			// 
			this.mnuGuideLineTransparency1.Index = 8;
			this.mnuGuideLineTransparency1.Text = "0.1";
			// 
			// mnuGuideLineTransparency0
			// 
			this.mnuGuideLineTransparency0.Index = 9;
			this.mnuGuideLineTransparency0.Text = "0";
			// 
			// menuItem31
			// 
			this.menuItem31.Index = 2;
			this.menuItem31.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuGuideLineWidth1,
            this.mnuGuideLineWidth2,
            this.mnuGuideLineWidth3,
            this.mnuGuideLineWidth4,
            this.mnuGuideLineWidth5,
            this.mnuGuideLineWidth6,
            this.mnuGuideLineWidth7,
            this.mnuGuideLineWidth8,
            this.mnuGuideLineWidth9,
            this.mnuGuideLineWidth10,
            this.mnuGuideLineWidth12,
            this.mnuGuideLineWidth14,
            this.mnuGuideLineWidth16,
            this.mnuGuideLineWidth18,
            this.mnuGuideLineWidth20});
			this.menuItem31.Text = "Guide Line Width";
			// 
			// mnuGuideLineWidth1
			// 
			this.mnuGuideLineWidth1.Index = 0;
			this.mnuGuideLineWidth1.Text = "1";
			// 
			// mnuGuideLineWidth2
			// 
			this.mnuGuideLineWidth2.Index = 1;
			this.mnuGuideLineWidth2.Text = "2";
			// 
			// mnuGuideLineWidth3
			// 
			this.mnuGuideLineWidth3.Index = 2;
			this.mnuGuideLineWidth3.Text = "3";
			// 
			// mnuGuideLineWidth4
			// 
			this.mnuGuideLineWidth4.Index = 3;
			this.mnuGuideLineWidth4.Text = "4";
			// 
			// mnuGuideLineWidth5
			// 
			this.mnuGuideLineWidth5.Index = 4;
			this.mnuGuideLineWidth5.Text = "5";
			// 
			// mnuGuideLineWidth6
			// 
			this.mnuGuideLineWidth6.Index = 5;
			this.mnuGuideLineWidth6.Text = "6";
			// 
			// mnuGuideLineWidth7
			// 
			this.mnuGuideLineWidth7.Index = 6;
			this.mnuGuideLineWidth7.Text = "7";
			// 
			// mnuGuideLineWidth8
			// 
			this.mnuGuideLineWidth8.Index = 7;
			this.mnuGuideLineWidth8.Text = "8";
			// 
			// mnuGuideLineWidth9
			// 
			this.mnuGuideLineWidth9.Index = 8;
			this.mnuGuideLineWidth9.Text = "9";
			// 
			// mnuGuideLineWidth10
			// 
			this.mnuGuideLineWidth10.Index = 9;
			this.mnuGuideLineWidth10.Text = "10";
			// 
			// mnuGuideLineWidth12
			// 
			this.mnuGuideLineWidth12.Index = 10;
			this.mnuGuideLineWidth12.Text = "12";
			// 
			// mnuGuideLineWidth14
			// 
			this.mnuGuideLineWidth14.Index = 11;
			this.mnuGuideLineWidth14.Text = "14";
			// 
			// mnuGuideLineWidth16
			// 
			this.mnuGuideLineWidth16.Index = 12;
			this.mnuGuideLineWidth16.Text = "16";
			// 
			// mnuGuideLineWidth18
			// 
			this.mnuGuideLineWidth18.Index = 13;
			this.mnuGuideLineWidth18.Text = "18";
			// 
			// mnuGuideLineWidth20
			// 
			this.mnuGuideLineWidth20.Index = 14;
			this.mnuGuideLineWidth20.Text = "20";
			// 
			// menuItem51
			// 
			this.menuItem51.Index = 3;
			this.menuItem51.Text = "-";
			// 
			// menuItem52
			// 
			this.menuItem52.Index = 4;
			this.menuItem52.Text = "-";
			// 
			// mnuNormalLineColor
			// 
			this.mnuNormalLineColor.Index = 5;
			this.mnuNormalLineColor.Text = "Normal Line Color";
			this.mnuNormalLineColor.Click += new System.EventHandler(this.mnuNormalLineColor_Click);
			// 
			// mnuNormalLineColorHighlighted
			// 
			this.mnuNormalLineColorHighlighted.Index = 6;
			this.mnuNormalLineColorHighlighted.Text = "Normal Line Highlight Color";
			this.mnuNormalLineColorHighlighted.Click += new System.EventHandler(this.mnuNormalLineColorHighlighted_Click);
			// 
			// menuItem50
			// 
			this.menuItem50.Index = 7;
			this.menuItem50.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuNormalLineWidth1,
            this.mnuNormalLineWidth2,
            this.mnuNormalLineWidth3,
            this.mnuNormalLineWidth4});
			this.menuItem50.Text = "Normal Line Width";
			// 
			// mnuNormalLineWidth1
			// 
			this.mnuNormalLineWidth1.Index = 0;
			this.mnuNormalLineWidth1.Text = "1";
			this.mnuNormalLineWidth1.Click += new System.EventHandler(this.mnuNormalLineWidth1_Click);
			// 
			// mnuNormalLineWidth2
			// 
			this.mnuNormalLineWidth2.Index = 1;
			this.mnuNormalLineWidth2.Text = "2";
			this.mnuNormalLineWidth2.Click += new System.EventHandler(this.mnuNormalLineWidth2_Click);
			// 
			// mnuNormalLineWidth3
			// 
			this.mnuNormalLineWidth3.Index = 2;
			this.mnuNormalLineWidth3.Text = "3";
			this.mnuNormalLineWidth3.Click += new System.EventHandler(this.mnuNormalLineWidth3_Click);
			// 
			// mnuNormalLineWidth4
			// 
			this.mnuNormalLineWidth4.Index = 3;
			this.mnuNormalLineWidth4.Text = "4";
			this.mnuNormalLineWidth4.Click += new System.EventHandler(this.mnuNormalLineWidth4_Click);
			// 
			// menuItem33
			// 
			this.menuItem33.Index = 8;
			this.menuItem33.Text = "-";
			// 
			// menuItem49
			// 
			this.menuItem49.Index = 9;
			this.menuItem49.Text = "-";
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 10;
			this.menuItem23.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHighlightedDotColor,
            this.menuItem40,
            this.menuItem46,
            this.mnuSplineCameraProjectionDotColor,
            this.mnuSplineNormalProjectionDotColor,
            this.mnuSplineSnapNormalProjectionDotColor,
            this.menuItem29,
            this.menuItem41,
            this.mnuDotObjectColor,
            this.mnuDotObjectSymmetryColor,
            this.mnuDotObjectVertexSnapColor});
			this.menuItem23.Text = "Dot Colors";
			// 
			// mnuHighlightedDotColor
			// 
			this.mnuHighlightedDotColor.Index = 0;
			this.mnuHighlightedDotColor.Text = "Highlighted Dot Color";
			// 
			// menuItem40
			// 
			this.menuItem40.Index = 1;
			this.menuItem40.Text = "-";
			// 
			// menuItem46
			// 
			this.menuItem46.Index = 2;
			this.menuItem46.Text = "-";
			// 
			// mnuSplineCameraProjectionDotColor
			// 
			this.mnuSplineCameraProjectionDotColor.Index = 3;
			this.mnuSplineCameraProjectionDotColor.Text = "Spline Camera Projection Dot Color";
			// 
			// mnuSplineNormalProjectionDotColor
			// 
			this.mnuSplineNormalProjectionDotColor.Index = 4;
			this.mnuSplineNormalProjectionDotColor.Text = "Spline Normal Projection Dot Color";
			// 
			// mnuSplineSnapNormalProjectionDotColor
			// 
			this.mnuSplineSnapNormalProjectionDotColor.Index = 5;
			this.mnuSplineSnapNormalProjectionDotColor.Text = "Spline Surface Snap Normal Projection Dot Color";
			// 
			// menuItem29
			// 
			this.menuItem29.Index = 6;
			this.menuItem29.Text = "-";
			// 
			// menuItem41
			// 
			this.menuItem41.Index = 7;
			this.menuItem41.Text = "-";
			// 
			// mnuDotObjectColor
			// 
			this.mnuDotObjectColor.Index = 8;
			this.mnuDotObjectColor.Text = "Dot Object Color";
			// 
			// mnuDotObjectSymmetryColor
			// 
			this.mnuDotObjectSymmetryColor.Index = 9;
			this.mnuDotObjectSymmetryColor.Text = "Dot Object Symmetry Color";
			// 
			// mnuDotObjectVertexSnapColor
			// 
			this.mnuDotObjectVertexSnapColor.Index = 10;
			this.mnuDotObjectVertexSnapColor.Text = "Dot Object Vertex/Edge Snap Color";
			// 
			// mnuDotSize
			// 
			this.mnuDotSize.Index = 11;
			this.mnuDotSize.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDotSize4,
            this.mnuDotSize6,
            this.mnuDotSize8,
            this.mnuDotSize10,
            this.mnuDotSize12,
            this.mnuDotSize16,
            this.mnuDotSize20,
            this.mnuDotSize24,
            this.mnuDotSize28,
            this.mnuDotSize36});
			this.mnuDotSize.Text = "Dot Object Size";
			// 
			// mnuDotSize4
			// 
			this.mnuDotSize4.Index = 0;
			this.mnuDotSize4.Text = "4";
			this.mnuDotSize4.Click += new System.EventHandler(this.mnuDotSize4_Click);
			// 
			// mnuDotSize6
			// 
			this.mnuDotSize6.Index = 1;
			this.mnuDotSize6.Text = "6";
			this.mnuDotSize6.Click += new System.EventHandler(this.mnuDotSize6_Click);
			// 
			// mnuDotSize8
			// 
			this.mnuDotSize8.Index = 2;
			this.mnuDotSize8.Text = "8";
			this.mnuDotSize8.Click += new System.EventHandler(this.mnuDotSize8_Click);
			// 
			// mnuDotSize10
			// 
			this.mnuDotSize10.Index = 3;
			this.mnuDotSize10.Text = "10";
			this.mnuDotSize10.Click += new System.EventHandler(this.mnuDotSize10_Click);
			// 
			// mnuDotSize12
			// 
			this.mnuDotSize12.Index = 4;
			this.mnuDotSize12.Text = "12";
			this.mnuDotSize12.Click += new System.EventHandler(this.mnuDotSize12_Click);
			// 
			// mnuDotSize16
			// 
			this.mnuDotSize16.Index = 5;
			this.mnuDotSize16.Text = "16";
			this.mnuDotSize16.Click += new System.EventHandler(this.mnuDotSize16_Click);
			// 
			// mnuDotSize20
			// 
			this.mnuDotSize20.Index = 6;
			this.mnuDotSize20.Text = "20";
			this.mnuDotSize20.Click += new System.EventHandler(this.mnuDotSize20_Click);
			// 
			// mnuDotSize24
			// 
			this.mnuDotSize24.Index = 7;
			this.mnuDotSize24.Text = "24";
			this.mnuDotSize24.Click += new System.EventHandler(this.mnuDotSize24_Click);
			// 
			// mnuDotSize28
			// 
			this.mnuDotSize28.Index = 8;
			this.mnuDotSize28.Text = "28";
			this.mnuDotSize28.Click += new System.EventHandler(this.mnuDotSize28_Click);
			// 
			// mnuDotSize36
			// 
			this.mnuDotSize36.Index = 9;
			this.mnuDotSize36.Text = "36";
			this.mnuDotSize36.Click += new System.EventHandler(this.mnuDotSize36_Click);
			// 
			// mnuDotObjectRenderNoCull
			// 
			this.mnuDotObjectRenderNoCull.Index = 12;
			this.mnuDotObjectRenderNoCull.Text = "Dot Object Render No Cull";
			this.mnuDotObjectRenderNoCull.Click += new System.EventHandler(this.mnuDotObjectRenderNoCull_Click);
			// 
			// mnuDotVisibleInDrawMode
			// 
			this.mnuDotVisibleInDrawMode.Index = 13;
			this.mnuDotVisibleInDrawMode.Text = "Dot Object Visible In Draw Mode";
			this.mnuDotVisibleInDrawMode.Click += new System.EventHandler(this.mnuDotVisibleInDrawMode_Click);
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 5;
			this.menuItem19.Text = "-";
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 6;
			this.menuItem20.Text = "-";
			// 
			// mnuCutMesh
			// 
			this.mnuCutMesh.Index = 7;
			this.mnuCutMesh.Text = "Cut Mesh With Line\\Lines (Screen Space)";
			// 
			// mnuCutMesh3D
			// 
			this.mnuCutMesh3D.Index = 8;
			this.mnuCutMesh3D.Text = "Cut Mesh With Line\\Lines (3D)";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 9;
			this.menuItem5.Text = "-";
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 10;
			this.menuItem11.Text = "-";
			// 
			// mnuAlignToSymmetryPlane
			// 
			this.mnuAlignToSymmetryPlane.Index = 11;
			this.mnuAlignToSymmetryPlane.Text = "Align To Symmetry Plane";
			// 
			// mnuBreak
			// 
			this.mnuBreak.Index = 12;
			this.mnuBreak.Text = "Break";
			// 
			// mnuCloseLine
			// 
			this.mnuCloseLine.Index = 13;
			this.mnuCloseLine.Text = "Close";
			// 
			// mnuCreateVoronoiLines
			// 
			this.mnuCreateVoronoiLines.Index = 14;
			this.mnuCreateVoronoiLines.Text = "Create Voronoi Lines";
			// 
			// menuItem53
			// 
			this.menuItem53.Index = 15;
			this.menuItem53.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuGenerateSymmetryLine,
            this.mnuGenerateGuideLinesFromMeshPoles});
			this.menuItem53.Text = "Generate Lines";
			// 
			// mnuGenerateSymmetryLine
			// 
			this.mnuGenerateSymmetryLine.Index = 0;
			this.mnuGenerateSymmetryLine.Text = "Generate Symmetry Line";
			// 
			// mnuGenerateGuideLinesFromMeshPoles
			// 
			this.mnuGenerateGuideLinesFromMeshPoles.Index = 1;
			this.mnuGenerateGuideLinesFromMeshPoles.Text = "Generate Pole Lines";
			// 
			// mnuJoin
			// 
			this.mnuJoin.Index = 16;
			this.mnuJoin.Text = "Join";
			// 
			// mnuResume
			// 
			this.mnuResume.Index = 17;
			this.mnuResume.Text = "Resume";
			// 
			// mnuSymmetryCutLine
			// 
			this.mnuSymmetryCutLine.Index = 18;
			this.mnuSymmetryCutLine.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSymmetryCut,
            this.menuItem34,
            this.menuItem35,
            this.mnuSymmetryCutAllNormalLines,
            this.mnuSymmetryCutAllGuideLines});
			this.mnuSymmetryCutLine.Text = "Symmetry Cut Line";
			// 
			// mnuSymmetryCut
			// 
			this.mnuSymmetryCut.Index = 0;
			this.mnuSymmetryCut.Text = "Highlighted Line";
			// 
			// menuItem34
			// 
			this.menuItem34.Index = 1;
			this.menuItem34.Text = "-";
			// 
			// menuItem35
			// 
			this.menuItem35.Index = 2;
			this.menuItem35.Text = "-";
			// 
			// mnuSymmetryCutAllNormalLines
			// 
			this.mnuSymmetryCutAllNormalLines.Index = 3;
			this.mnuSymmetryCutAllNormalLines.Text = "All Normal Lines";
			// 
			// mnuSymmetryCutAllGuideLines
			// 
			this.mnuSymmetryCutAllGuideLines.Index = 4;
			this.mnuSymmetryCutAllGuideLines.Text = "All Guide Lines";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 19;
			this.menuItem1.Text = "-";
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 20;
			this.menuItem12.Text = "-";
			// 
			// mnuRemove
			// 
			this.mnuRemove.Index = 21;
			this.mnuRemove.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDelete,
            this.menuItem2,
            this.mnuDeleteAll,
            this.mnuRemoveAllGuideLine,
            this.menuItem14,
            this.menuItem3,
            this.mnuRemoveAllDots});
			this.mnuRemove.Text = "Remove";
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 0;
			this.mnuDelete.Text = "Remove Highlighted Lines    (Shift+RMB or Delete)";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "-";
			// 
			// mnuDeleteAll
			// 
			this.mnuDeleteAll.Index = 2;
			this.mnuDeleteAll.Text = "Remove All Normal Lines";
			// 
			// mnuRemoveAllGuideLine
			// 
			this.mnuRemoveAllGuideLine.Index = 3;
			this.mnuRemoveAllGuideLine.Text = "Remove All Guide Lines";
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 4;
			this.menuItem14.Text = "-";
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 5;
			this.menuItem3.Text = "-";
			// 
			// mnuRemoveAllDots
			// 
			this.mnuRemoveAllDots.Index = 6;
			this.mnuRemoveAllDots.Text = "Remove All Dot Objects";
			// 
			// mnuLineConvertOptions
			// 
			this.mnuLineConvertOptions.Index = 22;
			this.mnuLineConvertOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuConvert,
            this.menuItem15,
            this.mnuCopyAndConvert});
			this.mnuLineConvertOptions.Text = "Line Convert Options";
			// 
			// mnuConvert
			// 
			this.mnuConvert.Index = 0;
			this.mnuConvert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuconvertToGuideLine,
            this.menuItem16,
            this.menuItem4,
            this.mnuConvertAllToNormalLines,
            this.mnuConvertAllToGuideLines});
			this.mnuConvert.Text = "Convert";
			// 
			// mnuconvertToGuideLine
			// 
			this.mnuconvertToGuideLine.Index = 0;
			this.mnuconvertToGuideLine.Text = "Convert Highlighted To Normal/Guide Line";
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 1;
			this.menuItem16.Text = "-";
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "-";
			// 
			// mnuConvertAllToNormalLines
			// 
			this.mnuConvertAllToNormalLines.Index = 3;
			this.mnuConvertAllToNormalLines.Text = "Convert All To Normal Lines";
			// 
			// mnuConvertAllToGuideLines
			// 
			this.mnuConvertAllToGuideLines.Index = 4;
			this.mnuConvertAllToGuideLines.Text = "Convert All To Guide Lines";
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 1;
			this.menuItem15.Text = "-";
			// 
			// mnuCopyAndConvert
			// 
			this.mnuCopyAndConvert.Index = 2;
			this.mnuCopyAndConvert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopyAndConvertHighlighted,
            this.menuItem30,
            this.menuItem44,
            this.mnuCopyAndConvertToAllNormalLines,
            this.mnuCopyAndConvertToGuideLines});
			this.mnuCopyAndConvert.Text = "Copy And Convert";
			// 
			// mnuCopyAndConvertHighlighted
			// 
			this.mnuCopyAndConvertHighlighted.Index = 0;
			this.mnuCopyAndConvertHighlighted.Text = "Copy And Convert Highlighted";
			// 
			// menuItem30
			// 
			this.menuItem30.Index = 1;
			this.menuItem30.Text = "-";
			// 
			// menuItem44
			// 
			this.menuItem44.Index = 2;
			this.menuItem44.Text = "-";
			// 
			// mnuCopyAndConvertToAllNormalLines
			// 
			this.mnuCopyAndConvertToAllNormalLines.Index = 3;
			this.mnuCopyAndConvertToAllNormalLines.Text = "Copy And Convert All To Normal Lines";
			// 
			// mnuCopyAndConvertToGuideLines
			// 
			this.mnuCopyAndConvertToGuideLines.Index = 4;
			this.mnuCopyAndConvertToGuideLines.Text = "Copy And Convert All To Guide Lines";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 23;
			this.menuItem13.Text = "-";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 24;
			this.menuItem8.Text = "-";
			// 
			// mnuSetNewDrawnLineAsGuideLine
			// 
			this.mnuSetNewDrawnLineAsGuideLine.Index = 25;
			this.mnuSetNewDrawnLineAsGuideLine.Text = "Auto Set New Drawn Line As Guide Line";
			this.mnuSetNewDrawnLineAsGuideLine.Click += new System.EventHandler(this.mnuSetNewDrawnLineAsGuideLine_Click);
			// 
			// mnuGuideLineVisible
			// 
			this.mnuGuideLineVisible.Index = 26;
			this.mnuGuideLineVisible.Text = "Guide Line Visible";
			// 
			// mnuGuideLineFrozen
			// 
			this.mnuGuideLineFrozen.Index = 27;
			this.mnuGuideLineFrozen.Text = "Guide Line Frozen";
			// 
			// menuItem27
			// 
			this.menuItem27.Index = 28;
			this.menuItem27.Text = "-";
			// 
			// menuItem28
			// 
			this.menuItem28.Index = 29;
			this.menuItem28.Text = "-";
			// 
			// mnuDotFrozen
			// 
			this.mnuDotFrozen.Index = 30;
			this.mnuDotFrozen.Text = "Dot Object Frozen";
			this.mnuDotFrozen.Click += new System.EventHandler(this.mnuDotFrozen_Click);
			// 
			// menuItem36
			// 
			this.menuItem36.Index = 31;
			this.menuItem36.Text = "-";
			// 
			// menuItem37
			// 
			this.menuItem37.Index = 32;
			this.menuItem37.Text = "-";
			// 
			// mnuShowLineSplinePt
			// 
			this.mnuShowLineSplinePt.Index = 33;
			this.mnuShowLineSplinePt.Text = "Show Normal Line Spline Points In Dots";
			this.mnuShowLineSplinePt.Click += new System.EventHandler(this.mnuShowLineSplinePt_Click);
			// 
			// mnuShowGuideLineSplinePt
			// 
			this.mnuShowGuideLineSplinePt.Index = 34;
			this.mnuShowGuideLineSplinePt.Text = "Show Guide Line Spline Points In Dots";
			this.mnuShowGuideLineSplinePt.Click += new System.EventHandler(this.mnuShowGuideLineSplinePt_Click);
			// 
			// menuItem38
			// 
			this.menuItem38.Index = 35;
			this.menuItem38.Text = "-";
			// 
			// menuItem39
			// 
			this.menuItem39.Index = 36;
			this.menuItem39.Text = "-";
			// 
			// mnuVertexHiddenOptions
			// 
			this.mnuVertexHiddenOptions.Index = 37;
			this.mnuVertexHiddenOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHideVertexAlongHighlightedGuideLine,
            this.mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine,
            this.mnuHideVertexAlongAllGuideLines,
            this.menuItem47,
            this.menuItem48,
            this.mnuUnhideVertices,
            this.mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine,
            this.mnuUnhideVertexAlongHighlightedGuideLine});
			this.mnuVertexHiddenOptions.Text = "Vertex Hidden Options";
			// 
			// mnuHideVertexAlongHighlightedGuideLine
			// 
			this.mnuHideVertexAlongHighlightedGuideLine.Index = 0;
			this.mnuHideVertexAlongHighlightedGuideLine.Text = "Hide Along Highlighted Guide Line";
			// 
			// mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine
			// 
			this.mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine.Index = 1;
			this.mnuHideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine.Text = "Hide Along Guide Lines In The Same Color Group As Highlighted Guide Line";
			// 
			// mnuHideVertexAlongAllGuideLines
			// 
			this.mnuHideVertexAlongAllGuideLines.Index = 2;
			this.mnuHideVertexAlongAllGuideLines.Text = "Hide Along All Guide Lines";
			// 
			// menuItem47
			// 
			this.menuItem47.Index = 3;
			this.menuItem47.Text = "-";
			// 
			// menuItem48
			// 
			this.menuItem48.Index = 4;
			this.menuItem48.Text = "-";
			// 
			// mnuUnhideVertices
			// 
			this.mnuUnhideVertices.Index = 5;
			this.mnuUnhideVertices.Text = "Unhide All Vertices";
			// 
			// mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine
			// 
			this.mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine.Index = 6;
			this.mnuUnhideVertexAlongGuideLinesInTheSameColorGroupAsHighlightedGuideLine.Text = "Unhide Along Guide Lines In The Same Color Group As Highlighted Guide Line";
			// 
			// mnuUnhideVertexAlongHighlightedGuideLine
			// 
			this.mnuUnhideVertexAlongHighlightedGuideLine.Index = 7;
			this.mnuUnhideVertexAlongHighlightedGuideLine.Text = "Unhide Along Highlighted Guide Line";
			// 
			// mnuSplineProjectionOptions
			// 
			this.mnuSplineProjectionOptions.Index = 38;
			this.mnuSplineProjectionOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuSplineProjectionCamera,
            this.mnuSplineProjectionSplineNormal,
            this.mnuSplineProjectionSplineSnapNormal,
            this.menuItem6,
            this.menuItem26,
            this.mnuSwitchHighlightedSplinesToCurrentProjectionSetting,
            this.mnuCycleHighlightedSplinesProjectionOption});
			this.mnuSplineProjectionOptions.Text = "Spline Projection Options";
			// 
			// mnuSplineProjectionCamera
			// 
			this.mnuSplineProjectionCamera.Index = 0;
			this.mnuSplineProjectionCamera.RadioCheck = true;
			this.mnuSplineProjectionCamera.Text = "Camera Direction";
			this.mnuSplineProjectionCamera.Click += new System.EventHandler(this.mnuSplineProjectionCamera_Click);
			// 
			// mnuSplineProjectionSplineNormal
			// 
			this.mnuSplineProjectionSplineNormal.Index = 1;
			this.mnuSplineProjectionSplineNormal.RadioCheck = true;
			this.mnuSplineProjectionSplineNormal.Text = "Spline Normal Direction";
			this.mnuSplineProjectionSplineNormal.Click += new System.EventHandler(this.mnuSplineProjectionSplineNormal_Click);
			// 
			// mnuSplineProjectionSplineSnapNormal
			// 
			this.mnuSplineProjectionSplineSnapNormal.Index = 2;
			this.mnuSplineProjectionSplineSnapNormal.RadioCheck = true;
			this.mnuSplineProjectionSplineSnapNormal.Text = "Reference Surface Normal Direction";
			this.mnuSplineProjectionSplineSnapNormal.Click += new System.EventHandler(this.mnuSplineProjectionSplineSnapNormal_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Text = "-";
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 4;
			this.menuItem26.Text = "-";
			// 
			// mnuSwitchHighlightedSplinesToCurrentProjectionSetting
			// 
			this.mnuSwitchHighlightedSplinesToCurrentProjectionSetting.Index = 5;
			this.mnuSwitchHighlightedSplinesToCurrentProjectionSetting.Text = "Switch Highlighted Splines To Current Projection Option Setting";
			// 
			// mnuCycleHighlightedSplinesProjectionOption
			// 
			this.mnuCycleHighlightedSplinesProjectionOption.Index = 6;
			this.mnuCycleHighlightedSplinesProjectionOption.Text = "Cycle Highlighted Splines Projection Option";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 39;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnustandardPatch,
            this.mnuQuadPatch,
            this.mnuTrianglePatch,
            this.mnuQuadStripPatch,
            this.menuItem54,
            this.menuItem56,
            this.mnuCreateQuadStrips,
            this.mnuCreateQuadStripsRelax,
            this.mnuCreateQuadStripsSimple,
            this.menuItem55,
            this.mnuCreateNGonPatch});
			this.menuItem9.Text = "Patch Options";
			// 
			// mnustandardPatch
			// 
			this.mnustandardPatch.Index = 0;
			this.mnustandardPatch.RadioCheck = true;
			this.mnustandardPatch.Text = "Regular    LMB + RMB-Click";
			// 
			// mnuQuadPatch
			// 
			this.mnuQuadPatch.Index = 1;
			this.mnuQuadPatch.RadioCheck = true;
			this.mnuQuadPatch.Text = "Quad    (Shift) + LMB + RMB-Click";
			// 
			// mnuTrianglePatch
			// 
			this.mnuTrianglePatch.Index = 2;
			this.mnuTrianglePatch.RadioCheck = true;
			this.mnuTrianglePatch.Text = "Triangle    LMB + RMB-Click";
			// 
			// mnuQuadStripPatch
			// 
			this.mnuQuadStripPatch.Index = 3;
			this.mnuQuadStripPatch.Text = "Quad Strip LMB +RMB-Click";
			// 
			// menuItem54
			// 
			this.menuItem54.Index = 4;
			this.menuItem54.Text = "-";
			// 
			// menuItem56
			// 
			this.menuItem56.Index = 5;
			this.menuItem56.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuDismissExistingMeshEdges});
			this.menuItem56.Text = "Strip Options";
			// 
			// mnuDismissExistingMeshEdges
			// 
			this.mnuDismissExistingMeshEdges.Checked = true;
			this.mnuDismissExistingMeshEdges.Index = 0;
			this.mnuDismissExistingMeshEdges.Text = "Dismiss Existing Mesh Edges";
			this.mnuDismissExistingMeshEdges.Click += new System.EventHandler(this.mnuDismissExistingMeshEdges_Click);
			// 
			// mnuCreateQuadStrips
			// 
			this.mnuCreateQuadStrips.Index = 6;
			this.mnuCreateQuadStrips.Text = "Create Quad Strips";
			// 
			// mnuCreateQuadStripsRelax
			// 
			this.mnuCreateQuadStripsRelax.Index = 7;
			this.mnuCreateQuadStripsRelax.Text = "Create Quad Strips(Relax)";
			// 
			// mnuCreateQuadStripsSimple
			// 
			this.mnuCreateQuadStripsSimple.Index = 8;
			this.mnuCreateQuadStripsSimple.Text = "Create Quad Strips(Simple)";
			// 
			// menuItem55
			// 
			this.menuItem55.Index = 9;
			this.menuItem55.Text = "-";
			// 
			// mnuCreateNGonPatch
			// 
			this.mnuCreateNGonPatch.Index = 10;
			this.mnuCreateNGonPatch.Text = "Create NGon Patch";
			// 
			// menuItem42
			// 
			this.menuItem42.Index = 40;
			this.menuItem42.Text = "-";
			// 
			// menuItem45
			// 
			this.menuItem45.Index = 41;
			this.menuItem45.Text = "-";
			// 
			// menuItem58
			// 
			this.menuItem58.Index = 42;
			this.menuItem58.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuRandomAssign,
            this.mnuMouseButtonSimulatorEnabled,
            this.menuItem60,
            this.menuItem57,
            this.menuItem59});
			this.menuItem58.Text = "Misc Options";
			// 
			// mnuRandomAssign
			// 
			this.mnuRandomAssign.Index = 0;
			this.mnuRandomAssign.Text = "Random Materials Assign On Mesh Shells";
			this.mnuRandomAssign.Click += new System.EventHandler(this.mnuRandomAssign_Click);
			// 
			// mnuMouseButtonSimulatorEnabled
			// 
			this.mnuMouseButtonSimulatorEnabled.Index = 1;
			this.mnuMouseButtonSimulatorEnabled.Text = "Key->Moust-Button Simulator Enabled";
			// 
			// menuItem60
			// 
			this.menuItem60.Index = 2;
			this.menuItem60.Text = "-";
			// 
			// menuItem57
			// 
			this.menuItem57.Index = 3;
			this.menuItem57.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuMaxPolyEdgeNum3,
            this.mnuMaxPolyEdgeNum4,
            this.mnuMaxPolyEdgeNum5,
            this.mnuMaxPolyEdgeNum6,
            this.mnuMaxPolyEdgeNum7,
            this.mnuMaxPolyEdgeNum8,
            this.mnuMaxPolyEdgeNum9,
            this.mnuMaxPolyEdgeNum10,
            this.mnuMaxPolyEdgeNum11,
            this.mnuMaxPolyEdgeNum12,
            this.mnuMaxPolyEdgeNum13,
            this.mnuMaxPolyEdgeNum14,
            this.mnuMaxPolyEdgeNum15,
            this.mnuMaxPolyEdgeNum16,
            this.mnuMaxPolyEdgeNum17,
            this.mnuMaxPolyEdgeNum18,
            this.mnuMaxPolyEdgeNum19,
            this.mnuMaxPolyEdgeNum20,
            this.mnuMaxPolyEdgeNum21,
            this.mnuMaxPolyEdgeNum22,
            this.mnuMaxPolyEdgeNum23,
            this.mnuMaxPolyEdgeNum24,
            this.mnuMaxPolyEdgeNum0});
			this.menuItem57.Text = "Maximum Poly Edge Number";
			this.menuItem57.Visible = false;
			// 
			// mnuMaxPolyEdgeNum3
			// 
			this.mnuMaxPolyEdgeNum3.Index = 0;
			this.mnuMaxPolyEdgeNum3.Text = "3";
			this.mnuMaxPolyEdgeNum3.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum4
			// 
			this.mnuMaxPolyEdgeNum4.Index = 1;
			this.mnuMaxPolyEdgeNum4.Text = "4";
			this.mnuMaxPolyEdgeNum4.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum5
			// 
			this.mnuMaxPolyEdgeNum5.Index = 2;
			this.mnuMaxPolyEdgeNum5.Text = "5";
			this.mnuMaxPolyEdgeNum5.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum6
			// 
			this.mnuMaxPolyEdgeNum6.Index = 3;
			this.mnuMaxPolyEdgeNum6.Text = "6";
			this.mnuMaxPolyEdgeNum6.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum7
			// 
			this.mnuMaxPolyEdgeNum7.Index = 4;
			this.mnuMaxPolyEdgeNum7.Text = "7";
			this.mnuMaxPolyEdgeNum7.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum8
			// 
			this.mnuMaxPolyEdgeNum8.Index = 5;
			this.mnuMaxPolyEdgeNum8.Text = "8";
			this.mnuMaxPolyEdgeNum8.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum9
			// 
			this.mnuMaxPolyEdgeNum9.Index = 6;
			this.mnuMaxPolyEdgeNum9.Text = "9";
			this.mnuMaxPolyEdgeNum9.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum10
			// 
			this.mnuMaxPolyEdgeNum10.Index = 7;
			this.mnuMaxPolyEdgeNum10.Text = "10";
			this.mnuMaxPolyEdgeNum10.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum11
			// 
			this.mnuMaxPolyEdgeNum11.Index = 8;
			this.mnuMaxPolyEdgeNum11.Text = "11";
			this.mnuMaxPolyEdgeNum11.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum12
			// 
			this.mnuMaxPolyEdgeNum12.Index = 9;
			this.mnuMaxPolyEdgeNum12.Text = "12";
			this.mnuMaxPolyEdgeNum12.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum13
			// 
			this.mnuMaxPolyEdgeNum13.Index = 10;
			this.mnuMaxPolyEdgeNum13.Text = "13";
			this.mnuMaxPolyEdgeNum13.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum14
			// 
			this.mnuMaxPolyEdgeNum14.Index = 11;
			this.mnuMaxPolyEdgeNum14.Text = "14";
			this.mnuMaxPolyEdgeNum14.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum15
			// 
			this.mnuMaxPolyEdgeNum15.Index = 12;
			this.mnuMaxPolyEdgeNum15.Text = "15";
			this.mnuMaxPolyEdgeNum15.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum16
			// 
			this.mnuMaxPolyEdgeNum16.Index = 13;
			this.mnuMaxPolyEdgeNum16.Text = "16";
			this.mnuMaxPolyEdgeNum16.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum17
			// 
			this.mnuMaxPolyEdgeNum17.Index = 14;
			this.mnuMaxPolyEdgeNum17.Text = "17";
			this.mnuMaxPolyEdgeNum17.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum18
			// 
			this.mnuMaxPolyEdgeNum18.Index = 15;
			this.mnuMaxPolyEdgeNum18.Text = "18";
			this.mnuMaxPolyEdgeNum18.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum19
			// 
			this.mnuMaxPolyEdgeNum19.Index = 16;
			this.mnuMaxPolyEdgeNum19.Text = "19";
			this.mnuMaxPolyEdgeNum19.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum20
			// 
			this.mnuMaxPolyEdgeNum20.Index = 17;
			this.mnuMaxPolyEdgeNum20.Text = "20";
			this.mnuMaxPolyEdgeNum20.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum21
			// 
			this.mnuMaxPolyEdgeNum21.Index = 18;
			this.mnuMaxPolyEdgeNum21.Text = "21";
			this.mnuMaxPolyEdgeNum21.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum22
			// 
			this.mnuMaxPolyEdgeNum22.Index = 19;
			this.mnuMaxPolyEdgeNum22.Text = "22";
			this.mnuMaxPolyEdgeNum22.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum23
			// 
			this.mnuMaxPolyEdgeNum23.Index = 20;
			this.mnuMaxPolyEdgeNum23.Text = "23";
			this.mnuMaxPolyEdgeNum23.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum24
			// 
			this.mnuMaxPolyEdgeNum24.Index = 21;
			this.mnuMaxPolyEdgeNum24.Text = "24";
			this.mnuMaxPolyEdgeNum24.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// mnuMaxPolyEdgeNum0
			// 
			this.mnuMaxPolyEdgeNum0.Index = 22;
			this.mnuMaxPolyEdgeNum0.Text = "No Limit";
			this.mnuMaxPolyEdgeNum0.Click += new System.EventHandler(this.mnuMaxPolyEdgeNum0_Click);
			// 
			// menuItem59
			// 
			this.menuItem59.Index = 4;
			this.menuItem59.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuOverlapAngle0,
            this.mnuOverlapAngle5,
            this.mnuOverlapAngle15,
            this.mnuOverlapAngle30,
            this.mnuOverlapAngle45});
			this.menuItem59.Text = "Overlapping Angle threshold";
			// 
			// mnuOverlapAngle0
			// 
			this.mnuOverlapAngle0.Index = 0;
			this.mnuOverlapAngle0.Text = "0";
			this.mnuOverlapAngle0.Click += new System.EventHandler(this.mnuOverlapAngle0_Click);
			// 
			// mnuOverlapAngle5
			// 
			this.mnuOverlapAngle5.Index = 1;
			this.mnuOverlapAngle5.Text = "5";
			this.mnuOverlapAngle5.Click += new System.EventHandler(this.mnuOverlapAngle0_Click);
			// 
			// mnuOverlapAngle15
			// 
			this.mnuOverlapAngle15.Index = 2;
			this.mnuOverlapAngle15.Text = "15";
			this.mnuOverlapAngle15.Click += new System.EventHandler(this.mnuOverlapAngle0_Click);
			// 
			// mnuOverlapAngle30
			// 
			this.mnuOverlapAngle30.Index = 3;
			this.mnuOverlapAngle30.Text = "30";
			this.mnuOverlapAngle30.Click += new System.EventHandler(this.mnuOverlapAngle0_Click);
			// 
			// mnuOverlapAngle45
			// 
			this.mnuOverlapAngle45.Index = 4;
			this.mnuOverlapAngle45.Text = "45";
			this.mnuOverlapAngle45.Click += new System.EventHandler(this.mnuOverlapAngle0_Click);
			// 
			// contextMenuTxt
			// 
			this.contextMenuTxt.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCopyAll});
			// 
			// mnuCopyAll
			// 
			this.mnuCopyAll.Index = 0;
			this.mnuCopyAll.Text = "Copy ALL";
			this.mnuCopyAll.Click += new System.EventHandler(this.mnuCopyAll_Click);
			// 
			// DrawMeshControl
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "DrawMeshControl";
			this.Size = new System.Drawing.Size(244, 903);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Walks only contexMenuLine. Strip items pick up the new Enabled value on the next
		/// SyncCheckStates.
		/// </summary>
		public void EnableAllContextMenuItems()
		{
			foreach (MenuItem mi in this.contexMenuLine.MenuItems)
			{
				EnableMenuItem(mi);
			}
		}
		/// <summary>
		/// Mirror of EnableAllContextMenuItems, clearing Enabled on every item at every depth.
		/// </summary>
		public void DisableAllContextMenuItems()
		{
			foreach (MenuItem mi in this.contexMenuLine.MenuItems)
			{
				DisableMenuItem(mi);
			}
		}
		/// <summary>
		/// Recursive, so a submenu and all its children end with the same Enabled value.
		/// </summary>
		private void EnableMenuItem(MenuItem mi)
		{
			mi.Enabled = true;
			foreach (MenuItem miChild in mi.MenuItems)
			{
				EnableMenuItem(miChild);
			}
		}
		private void DisableMenuItem(MenuItem mi)
		{
			mi.Enabled = false;
			foreach (MenuItem miChild in mi.MenuItems)
			{
				DisableMenuItem(miChild);
			}
		}


		/// <summary>
		/// Checking Draw clears its auto-check siblings through WinForms. The shared handler clears
		/// Assigned_Tools, Mesh_Tweak and Mesh_Brush.
		/// </summary>
		public void RestoreDefaultOption()
		{
			rdbDraw.Checked = true;
		}

		/// <summary>
		/// Lets the host set the help text's visibility before the panel moves into the tool
		/// dialog.
		/// </summary>
		public override void BeforeTranferToToolDialog()
		{
			if (this.setTxtHotkeyVisible != null) this.setTxtHotkeyVisible();
		}

		public override void AfterTranferToToolDialog()
		{
		}


		public override void SaveCustomSettings(System.Data.DataSet ds)
		{
		}

		public override void LoadCustomSettings(System.Data.DataSet ds)
		{
		}

		/// <summary>
		/// The four undo and redo buttons are hidden in the designer, so these run only if the host
		/// shows them or calls PerformClick.
		/// </summary>
		private void btnUndo_Click(object sender, System.EventArgs e)
		{
			if (undo != null)
			{
				undo();
			}
		}

		private void btnRedo_Click(object sender, System.EventArgs e)
		{
			if (redo != null)
			{
				redo();
			}
		}

		private void btnUndoScene_Click(object sender, EventArgs e)
		{
			if (undoScene != null) undoScene();
		}
		/// <summary>
		/// Scene-level undo and redo callbacks, reusing the Undo and Redo delegate types.
		/// </summary>
		public Undo undoScene;

		public Redo redoScene;

		private void btnRedoScene_Click(object sender, EventArgs e)
		{
			if(redoScene!=null)
			redoScene();
		}

		/// <summary>
		/// Shared CheckedChanged handler for every tool button, run once for each button whose
		/// state changes, unchecked ones included. It notifies the host, keeps the three special
		/// tools exclusive, reports the active tool, then restyles the sender and every label.
		/// </summary>
		private void rdbClose_CheckedChanged(object sender, System.EventArgs e)
		{
			if (onOptChanged != null)
			{
				onOptChanged();
			}
			// Whenever any other button becomes checked, Assigned_Tools, Mesh_Tweak and Mesh_Brush
			// are cleared. Assigned_Tools has AutoCheck off, so WinForms would not clear it.
			if (sender != rdbAssignedTools && ((RadioButton)sender).Checked)
			{
				rdbAssignedTools.Checked = false;
			}
			if (sender != rdbMeshTweak && ((RadioButton)sender).Checked)
			{
				rdbMeshTweak.Checked = false;
			}
			if (sender != rdbMeshBrush && ((RadioButton)sender).Checked)
			{
				rdbMeshBrush.Checked = false;
			}

			// When one of those three becomes checked, every other optRdbs entry is cleared,
			// including buttons WinForms would not touch.
			if (sender == rdbAssignedTools && ((RadioButton)sender).Checked)
			{
				foreach (RadioButton rdb in this.optRdbs)
				{
					if (rdb != rdbAssignedTools)
					{
						rdb.Checked = false;
					}
				}
			}
			else if (sender == rdbMeshTweak && ((RadioButton)sender).Checked)
			{
				foreach (RadioButton rdb in this.optRdbs)
				{
					if (rdb != rdbMeshTweak)
					{
						rdb.Checked = false;
					}
				}
			}
			else if (sender == rdbMeshBrush && ((RadioButton)sender).Checked)
			{
				foreach (RadioButton rdb in this.optRdbs)
				{
					if (rdb != rdbMeshBrush)
					{
						rdb.Checked = false;
					}
				}
			}

			// Reports the first checked button in optRdbs order, if any. When none is checked
			// midway through a switch, nothing is reported on this run.
			foreach (RadioButton rdb in this.optRdbs)
			{
				if (rdb.Checked)
				{
					if (this.onOptionControlEnter != null) this.onOptionControlEnter(rdb);
					break;
				}

			}
			// Only the sender's color is set here. Every button that changes raises this handler,
			// so both the old and the new tool get updated.
			RadioButton rdbCrrt = (RadioButton)sender;
			rdbCrrt.FlatAppearance.CheckedBackColor = rdbCrrt.Checked ? CheckColor : this.BackColor;
			UpdateLblImagBorderStyle();
		}

		/// <summary>
		/// Because AutoCheck is off, a click leaves Checked alone. This sets it true, and clicking
		/// an already checked Assigned_Tools leaves it checked.
		/// </summary>
		private void rdbTweak_Click(object sender, EventArgs e)
		{
			if (!rdbAssignedTools.Checked)
			{
				rdbAssignedTools.Checked = true;
			}
		}

		private void rdbMask_Enter(object sender, EventArgs e)
		{

		}

		private void txtHotKey_MouseUp(object sender, MouseEventArgs e)
		{

		}

		/// <summary>
		/// Clipboard.SetText rejects an empty string, so empty text is skipped. Newlines become
		/// CRLF pairs, so "a\nb" is copied as "a\r\nb".
		/// </summary>
		private void mnuCopyAll_Click(object sender, EventArgs e)
		{
			if (this.txtHotKey.Text != null && this.txtHotKey.Text != "")
			{
				Clipboard.SetText(this.txtHotKey.Text.Replace("\n", "\r\n"));
			}
		}
		/// <summary>
		/// Same conversion as Copy ALL, applied to the current selection only.
		/// </summary>
		private void CopyAction(object sender, System.EventArgs e)
		{
			if (this.txtHotKey.SelectedText != null && this.txtHotKey.SelectedText != "")
			{
				Clipboard.SetText(this.txtHotKey.SelectedText.Replace("\n", "\r\n"));
			}
		}

		/// <summary>
		/// The Restore Last Used button calls the import callback.
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			if (import != null)
			{
				import();
			}
		}

		private void btnImportFromScene_Click(object sender, System.EventArgs e)
		{
			if (importScene != null)
			{
				importScene();
			}
		}

		private void btnRetopoReferenct_Click(object sender, EventArgs e)
		{
			if (addRetopoReference != null)
			{
				addRetopoReference();
			}
		}

		private void btnSymmetry_Click(object sender, EventArgs e)
		{
			if (this.symmetryCut != null) this.symmetryCut();
		}

		/// <summary>
		/// Forwards the click's sender and args unchanged to the host.
		/// </summary>
		private void btnConvertLinesToMesh_Click(object sender, EventArgs e)
		{
			if (convertToMesh != null)
			{
				convertToMesh(sender, e);
			}
		}

		private void groupBox1_Enter(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Maps each tool button to its picture label. It has 20 entries, every optRdbs button
		/// except rdbMask. Hashtable order is unspecified, so loops over it must not rely on order.
		/// </summary>
		Hashtable tb_rdb_lblImg = new Hashtable();
		private void SetRdbLblImagTable()
		{
			tb_rdb_lblImg[this.rdbDraw] = this.lblDraw;
			tb_rdb_lblImg[this.rdbResume] = this.lblResume;
			tb_rdb_lblImg[this.rdbJoin] = this.lblJoin;
			tb_rdb_lblImg[this.rdbBreak] = this.lblBreak;
			tb_rdb_lblImg[this.rdbCut] = this.lblCut;
			tb_rdb_lblImg[this.rdbRemove] = this.lblRemove;
			tb_rdb_lblImg[this.rdbExtrude] = this.lblExtrude;
			tb_rdb_lblImg[this.rdbFill] = this.lblFill;
			tb_rdb_lblImg[this.rdbBridge] = this.lblBridge;
			tb_rdb_lblImg[this.rdbPatch] = this.lblPatch;
			tb_rdb_lblImg[this.rdbClose] = this.lblClose;
			tb_rdb_lblImg[this.rdbTransform] = this.lblTranform;
			tb_rdb_lblImg[this.rdbRefine] = this.lblRefine;
			tb_rdb_lblImg[this.rdbSetView] = this.lblSetView;
			tb_rdb_lblImg[this.rdbAutoWeldThreshold] = this.lblWeldThreshold;
			tb_rdb_lblImg[this.rdbAssignedTools] = this.lblAssignedTools;
			tb_rdb_lblImg[this.rdbMeshCut] = this.lblMeshCut;
			tb_rdb_lblImg[this.rdbMeshTweak] = this.lblMeshTweak;
			tb_rdb_lblImg[this.rdbMeshBrush] = this.lblMeshBrush;
			tb_rdb_lblImg[this.rdbColor] = this.lblColor;
		}

		/// <summary>
		/// A checked button's label gets a sunken Fixed3D border and all others FixedSingle, so
		/// exactly the labels of checked buttons look pressed.
		/// </summary>
		private void UpdateLblImagBorderStyle()
		{
			foreach (RadioButton rdb in this.tb_rdb_lblImg.Keys)
			{
				((Label)this.tb_rdb_lblImg[rdb]).BorderStyle = rdb.Checked ? BorderStyle.Fixed3D : BorderStyle.FixedSingle;
			}
		}

		/// <summary>
		/// Finds the button whose label was clicked and checks it. This also works for
		/// Assigned_Tools, because setting Checked in code ignores AutoCheck, and the shared
		/// handler then clears the other tools.
		/// </summary>
		private void lblImg_Click(object sender, EventArgs e)
		{
			foreach (RadioButton rdb in this.tb_rdb_lblImg.Keys)
			{
				Label lblImg = (Label)this.tb_rdb_lblImg[rdb];
				if (sender == lblImg)
				{
					rdb.Checked = true;
				}
			}
		}
		/// <summary>
		/// Toggles the check mark. Turning it on makes guide lines visible, unfrozen and shows
		/// their spline points. Turning it off freezes them and hides the points but leaves
		/// visibility as it was.
		/// </summary>
		private void mnuSetNewDrawnLineAsGuideLine_Click(object sender, EventArgs e)
		{
			this.mnuSetNewDrawnLineAsGuideLine.Checked = !this.mnuSetNewDrawnLineAsGuideLine.Checked;
			if (mnuSetNewDrawnLineAsGuideLine.Checked)
			{
				Curve.CurveGuideLineVisible = true;
				Curve.CurveGuideLineFrozen = false;
				Curve.ShowGuideLineSplinePoint = true;
			}
			else
			{
				Curve.CurveGuideLineFrozen = true;
				Curve.ShowGuideLineSplinePoint = false;
			}
		}

		/// <summary>
		/// Each click flips the static frozen flag on Curve. The menu check mark is set elsewhere,
		/// through mi_Click and the host callback.
		/// </summary>
		private void mnuDotFrozen_Click(object sender, EventArgs e)
		{
			Curve.DotObjectFrozen = !Curve.DotObjectFrozen;
		}
		/// <summary>
		/// Each dot-size item writes its own pixel size to the static Curve.DotObjectSize, shared
		/// by every curve.
		/// </summary>
		private void mnuDotSize4_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 4;
		}
		private void mnuDotSize6_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 6;
		}
		private void mnuDotSize8_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 8;
		}
		private void mnuDotSize10_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 10;
		}
		private void mnuDotSize12_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 12;
		}
		private void mnuDotSize16_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 16;
		}
		private void mnuDotSize20_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 20;
		}
		private void mnuDotSize24_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 24;
		}
		private void mnuDotSize28_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 28;
		}
		private void mnuDotSize36_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectSize = 36;
		}
		private void mnuDotVisibleInDrawMode_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.DotObjectVisibleInDrawMode = !LanlaNor.Curve.DotObjectVisibleInDrawMode;
		}
		private void mnuDotObjectRenderNoCull_Click(object sender, EventArgs e)
		{
			Curve.DotObjectRenderNoCull = !Curve.DotObjectRenderNoCull;
		}
		private void mnuShowLineSplinePt_Click(object sender, EventArgs e)
		{
			Curve.ShowLineSplinePoint = !Curve.ShowLineSplinePoint;
		}
		private void mnuShowGuideLineSplinePt_Click(object sender, EventArgs e)
		{
			Curve.ShowGuideLineSplinePoint = !Curve.ShowGuideLineSplinePoint;
		}
		/// <summary>
		/// Two flags encode three projection modes: camera is (false, false), spline normal is
		/// (true, false), and reference surface snap normal is (true, true).
		/// </summary>
		private void mnuSplineProjectionCamera_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.IsSplineNormalProjection = false;
			LanlaNor.Curve.IsSplineSnapNormalProjection = false;
		}
		private void mnuSplineProjectionSplineNormal_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.IsSplineNormalProjection = true;
			LanlaNor.Curve.IsSplineSnapNormalProjection = false;
		}
		private void mnuSplineProjectionSplineSnapNormal_Click(object sender, EventArgs e)
		{
			LanlaNor.Curve.IsSplineNormalProjection = true;
			LanlaNor.Curve.IsSplineSnapNormalProjection = true;
		}
		/// <summary>
		/// Round-trips the packed ARGB int: FromArgb fills the dialog, and ToArgb stores the
		/// choice. Cancel leaves the color unchanged.
		/// </summary>
		private void mnuNormalLineColor_Click(object sender, EventArgs e)
		{
			MyColorDialog colorDlg = new MyColorDialog((BaseGraphicWindow)this.graphicWindow);
			colorDlg.Color = Color.FromArgb(Curve.RetopoLineColor);
			colorDlg.FullOpen = true;
			if (colorDlg.ShowMyDialog() == DialogResult.OK)
			{
				Curve.RetopoLineColor = colorDlg.Color.ToArgb();
			}
		}

		private void mnuNormalLineColorHighlighted_Click(object sender, EventArgs e)
		{
			MyColorDialog colorDlg = new MyColorDialog((BaseGraphicWindow)this.graphicWindow);
			colorDlg.Color = Color.FromArgb(Curve.RetopoLineHighlightColor);
			colorDlg.FullOpen = true;
			if (colorDlg.ShowMyDialog() == DialogResult.OK)
			{
				Curve.RetopoLineHighlightColor = colorDlg.Color.ToArgb();
			}
		}

		/// <summary>
		/// Normal line width handlers each write a fixed width of 1 to 4 to the static
		/// Curve.RetopoLineWidth.
		/// </summary>
		private void mnuNormalLineWidth1_Click(object sender, EventArgs e)
		{
			Curve.RetopoLineWidth = 1;
		}

		private void mnuNormalLineWidth2_Click(object sender, EventArgs e)
		{
			Curve.RetopoLineWidth = 2;
		}

		private void mnuNormalLineWidth3_Click(object sender, EventArgs e)
		{
			Curve.RetopoLineWidth = 3;
		}

		private void mnuNormalLineWidth4_Click(object sender, EventArgs e)
		{
			Curve.RetopoLineWidth = 4;
		}

		/// <summary>
		/// Flips only the check mark. Code that builds strips reads it from the menu item.
		/// </summary>
		private void mnuDismissExistingMeshEdges_Click(object sender, EventArgs e)
		{
			this.mnuDismissExistingMeshEdges.Checked = !this.mnuDismissExistingMeshEdges.Checked;
		}

		/// <summary>
		/// One handler for all 23 edge-count items, matched by sender. No Limit stores 1000, which
		/// OnShow treats as No Limit because it is above 24.
		/// </summary>
		private void mnuMaxPolyEdgeNum0_Click(object sender, EventArgs e)
		{
			if (sender == this.mnuMaxPolyEdgeNum0)
			{
				MaxPolyEdgeNum = 1000;
			}
			else if (sender == this.mnuMaxPolyEdgeNum3)
			{
				MaxPolyEdgeNum = 3;
			}
			else if (sender == this.mnuMaxPolyEdgeNum4)
			{
				MaxPolyEdgeNum = 4;
			}
			else if (sender == this.mnuMaxPolyEdgeNum5)
			{
				MaxPolyEdgeNum = 5;
			}
			else if (sender == this.mnuMaxPolyEdgeNum6)
			{
				MaxPolyEdgeNum = 6;
			}
			else if (sender == this.mnuMaxPolyEdgeNum7)
			{
				MaxPolyEdgeNum = 7;
			}
			else if (sender == this.mnuMaxPolyEdgeNum8)
			{
				MaxPolyEdgeNum = 8;
			}
			else if (sender == this.mnuMaxPolyEdgeNum9)
			{
				MaxPolyEdgeNum = 9;
			}
			else if (sender == this.mnuMaxPolyEdgeNum10)
			{
				MaxPolyEdgeNum = 10;
			}
			else if (sender == this.mnuMaxPolyEdgeNum11)
			{
				MaxPolyEdgeNum = 11;
			}
			else if (sender == this.mnuMaxPolyEdgeNum12)
			{
				MaxPolyEdgeNum = 12;
			}
			else if (sender == this.mnuMaxPolyEdgeNum13)
			{
				MaxPolyEdgeNum = 13;
			}
			else if (sender == this.mnuMaxPolyEdgeNum14)
			{
				MaxPolyEdgeNum = 14;
			}
			else if (sender == this.mnuMaxPolyEdgeNum15)
			{
				MaxPolyEdgeNum = 15;
			}
			else if (sender == this.mnuMaxPolyEdgeNum16)
			{
				MaxPolyEdgeNum = 16;
			}
			else if (sender == this.mnuMaxPolyEdgeNum17)
			{
				MaxPolyEdgeNum = 17;
			}
			else if (sender == this.mnuMaxPolyEdgeNum18)
			{
				MaxPolyEdgeNum = 18;
			}
			else if (sender == this.mnuMaxPolyEdgeNum19)
			{
				MaxPolyEdgeNum = 19;
			}
			else if (sender == this.mnuMaxPolyEdgeNum20)
			{
				MaxPolyEdgeNum = 20;
			}
			else if (sender == this.mnuMaxPolyEdgeNum21)
			{
				MaxPolyEdgeNum = 21;
			}
			else if (sender == this.mnuMaxPolyEdgeNum22)
			{
				MaxPolyEdgeNum = 22;
			}
			else if (sender == this.mnuMaxPolyEdgeNum23)
			{
				MaxPolyEdgeNum = 23;
			}
			else if (sender == this.mnuMaxPolyEdgeNum24)
			{
				MaxPolyEdgeNum = 24;
			}
		}

		/// <summary>
		/// Copies the static limits into the menu check marks when the panel is shown. For the
		/// default MaxPolyEdgeNum of 1000, only No Limit ends up checked.
		/// </summary>
		internal void OnShow()
		{
			this.mnuMaxPolyEdgeNum3.Checked = MaxPolyEdgeNum == 3;
			this.mnuMaxPolyEdgeNum4.Checked = MaxPolyEdgeNum == 4;
			this.mnuMaxPolyEdgeNum5.Checked = MaxPolyEdgeNum == 5;
			this.mnuMaxPolyEdgeNum6.Checked = MaxPolyEdgeNum == 6;
			this.mnuMaxPolyEdgeNum7.Checked = MaxPolyEdgeNum == 7;
			this.mnuMaxPolyEdgeNum8.Checked = MaxPolyEdgeNum == 8;
			this.mnuMaxPolyEdgeNum9.Checked = MaxPolyEdgeNum == 9;
			this.mnuMaxPolyEdgeNum10.Checked = MaxPolyEdgeNum == 10;
			this.mnuMaxPolyEdgeNum11.Checked = MaxPolyEdgeNum == 11;
			this.mnuMaxPolyEdgeNum12.Checked = MaxPolyEdgeNum == 12;
			this.mnuMaxPolyEdgeNum13.Checked = MaxPolyEdgeNum == 13;
			this.mnuMaxPolyEdgeNum14.Checked = MaxPolyEdgeNum == 14;
			this.mnuMaxPolyEdgeNum15.Checked = MaxPolyEdgeNum == 15;
			this.mnuMaxPolyEdgeNum16.Checked = MaxPolyEdgeNum == 16;
			this.mnuMaxPolyEdgeNum17.Checked = MaxPolyEdgeNum == 17;
			this.mnuMaxPolyEdgeNum18.Checked = MaxPolyEdgeNum == 18;
			this.mnuMaxPolyEdgeNum19.Checked = MaxPolyEdgeNum == 19;
			this.mnuMaxPolyEdgeNum20.Checked = MaxPolyEdgeNum == 20;
			this.mnuMaxPolyEdgeNum21.Checked = MaxPolyEdgeNum == 21;
			this.mnuMaxPolyEdgeNum22.Checked = MaxPolyEdgeNum == 22;
			this.mnuMaxPolyEdgeNum23.Checked = MaxPolyEdgeNum == 23;
			this.mnuMaxPolyEdgeNum24.Checked = MaxPolyEdgeNum == 24;
			// Any value above 24 counts as No Limit, not just 1000.
			this.mnuMaxPolyEdgeNum0.Checked = MaxPolyEdgeNum > 24;

			this.mnuOverlapAngle0.Checked = OverlappingAngleThreshold == 0;
			this.mnuOverlapAngle5.Checked = OverlappingAngleThreshold == 5;
			this.mnuOverlapAngle15.Checked = OverlappingAngleThreshold == 15;
			this.mnuOverlapAngle30.Checked = OverlappingAngleThreshold == 30;
			this.mnuOverlapAngle45.Checked = OverlappingAngleThreshold == 45;
		}

		/// <summary>
		/// One handler for the five angle items, matched by sender. It writes the static threshold
		/// through the class name.
		/// </summary>
		private void mnuOverlapAngle0_Click(object sender, EventArgs e)
		{
			if (sender == this.mnuOverlapAngle0)
			{
				DrawMeshControl.OverlappingAngleThreshold = 0;
			}
			else if (sender == this.mnuOverlapAngle5)
			{
				DrawMeshControl.OverlappingAngleThreshold = 5;
			}
			else if (sender == this.mnuOverlapAngle15)
			{
				DrawMeshControl.OverlappingAngleThreshold = 15;
			}
			else if (sender == this.mnuOverlapAngle30)
			{
				DrawMeshControl.OverlappingAngleThreshold = 30;
			}
			else if (sender == this.mnuOverlapAngle45)
			{
				DrawMeshControl.OverlappingAngleThreshold = 45;
			}
		}

		/// <summary>
		/// Stores the press point in button coordinates as the start of a drag.
		/// </summary>
		private void btnHelp_MouseDown(object sender, MouseEventArgs e)
		{
			this.mouseDownPt.X = e.X;
			this.mouseDownPt.Y = e.Y;
		}

		/// <summary>
		/// Last mouse position of a btnHelp drag, updated on each move so each step adds only the
		/// movement since the last event.
		/// </summary>
		private Point mouseDownPt;
		/// <summary>
		/// Dragging btnHelp with any button held resizes the help text by the vertical movement,
		/// but only while it is visible. Example: press at Y 10, move to Y 25 gives deltY 15. The
		/// text box grows from 585 to 600, the group box from 892 to 907 and the control from 903
		/// to 918.
		/// </summary>
		private void btnHelp_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.None)
			{
				if (this.txtHotKey.Visible)
				{
					int deltY = e.Y - mouseDownPt.Y;
					this.mouseDownPt.X = e.X;
					this.mouseDownPt.Y = e.Y;
					int newH = txtHotKey.Height + deltY;
					// Keeps the text box at least 20 high. From a height of 30, a move of -50
					// gives -20, clamped to 20, so every size shrinks by 10.
					newH = Math.Max(20, newH);
					int deltH = newH - txtHotKey.Height;
					txtHotKey.Height += deltH;
					this.groupBox1.Height += deltH;
					this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height + deltH);
					if (onControlSizeChanged != null) this.onControlSizeChanged();
				}
			}

		}

		private void btnHelp_MouseUp(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// Flips the check mark, then copies it to the static field so new instances start from it.
		/// </summary>
		private void mnuRandomAssign_Click(object sender, EventArgs e)
		{
			this.mnuRandomAssign.Checked = !this.mnuRandomAssign.Checked;
			RandomeMeshShellMaterialAssign = this.mnuRandomAssign.Checked;
		}

		/// <summary>
		/// A plain click calls the host's help toggle. The same button also drives drag resizing
		/// through its mouse handlers.
		/// </summary>
		private void btnHelp_Click(object sender, EventArgs e)
		{
			if (this.toggleTxtHelpVisible != null) this.toggleTxtHelpVisible(sender, e);
		}
	}
}
