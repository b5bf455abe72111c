using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm
	{
		#region Start form hand-over
		/// <summary>
		/// Set by StartForm once the graphic environment is built and initialised; Render draws
		/// nothing before.
		/// </summary>
		public bool renderReady = false;

		/// <summary>
		/// Keeps every Render call drawing, for example while an animation plays.
		/// </summary>
		public bool canRenderSwitch = false;

		/// <summary>
		/// DirectX absolute time of the last frame drawn by Render. StartForm's loop idles once it
		/// is more than two seconds old.
		/// </summary>
		public float lastFrameRenderTime = 0;

		/// <summary>
		/// File passed on the command line; StartForm sets it before the form is shown.
		/// </summary>
		public string startupFileName = null;

		/// <summary>
		/// Operating system description StartForm hands over.
		/// </summary>
		public string title = string.Empty;

		public OnMainFormActivated onMainFormActivated;
		public OnMainFormDeactivated onMainFormDeactivated;

		/// <summary>
		/// Set when the user leaves the designer for the player; StartForm reads it once the form
		/// has closed.
		/// </summary>
		private bool gotoAnimationPlayer = false;

		public bool GotoAnimationPlayer
		{
			get { return this.gotoAnimationPlayer; }
		}

		private bool loadingFormClosed = false;

		/// <summary>
		/// Arms the loading dialog hand-over: the first activation of this form closes it.
		/// </summary>
		private void ActivateLoadingForm()
		{
			this.loadingFormClosed = false;
		}

		/// <summary>
		/// Runs the graphic window's set-up that needs the device, then requests a first frame.
		/// </summary>
		public void InitializeAfterGraphicEnvironmentCreated()
		{
			((AnimationDesignGraphicWindow)this.graphicWindow).InitializeAfterGraphicEnvironmentCreated();
			this.canRenderOnceInternal = true;
		}

		/// <summary>
		/// True when a frame may be drawn now: the form is ready and visible, rendering is not
		/// held by an operation, and continuous rendering is on, a frame was requested, the mouse
		/// moved over the viewport lately or the repeat time has passed.
		/// </summary>
		public bool CanPerformRealRendering
		{
			get
			{
				if (!this.renderReady || this.IsDisposed || this.graphicWindow == null
					|| this.WindowState == FormWindowState.Minimized || !this.canRenderOverAll)
				{
					return false;
				}

				if (this.canRenderSwitch || this.canRenderOnceInternal)
				{
					return true;
				}

				// While the mouse moves over the viewport frames keep coming, so work a tool queues
				// for its Update during a drag is applied
				if (DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - this.graphicWindow.selectedPresentTarget.cursorClerk.lastActiveTime < this.idleTimeThreshold_ViewportRefresh)
				{
					return true;
				}

				return this.renderingRepeatTime >= 0
					&& DXUtil.Timer(DirectXTimer.GetAbsoluteTime) - this.lastFrameRenderTime > this.renderingRepeatTime;
			}
		}

		/// <summary>
		/// Asks for one frame: the next Render draws even without continuous rendering (the
		/// graphic window asks whenever a view changed).
		/// </summary>
		public void RenderOnce()
		{
			this.canRenderOnceInternal = true;
		}

		/// <summary>
		/// Draws one frame through the graphic window when CanPerformRealRendering allows it.
		/// </summary>
		public void Render()
		{
			if (!this.CanPerformRealRendering || !this.renderfinished)
			{
				return;
			}

			this.renderfinished = false;
			try
			{
				this.canRenderOnceInternal = false;
				this.FullRender();
				this.lastFrameRenderTime = DXUtil.Timer(DirectXTimer.GetAbsoluteTime);
			}
			finally
			{
				this.renderfinished = true;
			}
		}

		/// <summary>
		/// Called by StartForm after each Render: keeps the foreground check of the key hook
		/// current, gives the running operation its timer tick and the graphic window its idle
		/// tick (OnLoopTimerClick).
		/// </summary>
		public void OnRenderTimerClick()
		{
			if (!this.renderReady || this.IsDisposed)
			{
				return;
			}

			this.OnRenderTimerClickKeyHooking();

			this.graphicWindow.ProcessMouseEventQueues();

			AnimationDesignGraphicWindow window = this.graphicWindow as AnimationDesignGraphicWindow;
			if (window != null && window.modelDesigner != null)
			{
				window.OnLoopTimerClick();
				BaseModelingOperation op = window.modelDesigner.currentOperation as BaseModelingOperation;
				if (op != null)
				{
					op.OnRenderTimerClick();
				}
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);
			this.canRenderOnceInternal = true;
			if (this.onMainFormActivated != null)
			{
				this.onMainFormActivated();
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (this.onMainFormDeactivated != null)
			{
				this.onMainFormDeactivated();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// the viewports fill what the docks and bars leave of the new size
			if (this.graphicWindow != null)
			{
				this.AdjustRenderwindowGeometries();
			}
			this.canRenderOnceInternal = true;
		}

		/// <summary>
		/// The form is built almost transparent (see the constructor); once shown it is made opaque.
		/// </summary>
		private void AnimationDesignForm_Shown(object sender, EventArgs e)
		{
			this.Opacity = 1.0;
			this.canRenderOnceInternal = true;
		}
		#endregion

		#region Keyboard
		[DllImport("user32.dll")]
		private static extern int GetForegroundWindow();


		public AppKeyDownPasser appKeyDownPasser;

		private float lastKeyDownTime = 0;
		private float lastKeyUpTime = 0;
		private float idleStartTimeKeyHooking = 0;
		private bool wholeKeyInterceptDisabled = false;
		private bool keyStateClearBlocked = false;

		/// <summary>
		/// Whether a key is held, as the form's keyboard controller has seen it (the start form's
		/// key hook forwards intercepted keys to it).
		/// </summary>
		private bool IsKeyDown(Keys key)
		{
			return this.keyboardControler != null && this.keyboardControler.IsKeyDown(key);
		}

		public bool Key_Ctrl_Down { get { return this.IsKeyDown(Keys.ControlKey); } }
		public bool Key_Shift_Down { get { return this.IsKeyDown(Keys.ShiftKey); } }
		public bool Key_Alt_Down { get { return this.IsKeyDown(Keys.Menu); } }
		// N1..N9 are the number row keys 1 to 9.
		public bool Key_A_Down { get { return this.IsKeyDown(Keys.A); } }
		public bool Key_F_Down { get { return this.IsKeyDown(Keys.F); } }
		public bool Key_I_Down { get { return this.IsKeyDown(Keys.I); } }
		public bool Key_M_Down { get { return this.IsKeyDown(Keys.M); } }
		public bool Key_P_Down { get { return this.IsKeyDown(Keys.P); } }
		public bool Key_R_Down { get { return this.IsKeyDown(Keys.R); } }
		public bool Key_S_Down { get { return this.IsKeyDown(Keys.S); } }
		public bool Key_T_Down { get { return this.IsKeyDown(Keys.T); } }
		public bool Key_W_Down { get { return this.IsKeyDown(Keys.W); } }
		public bool Key_X_Down { get { return this.IsKeyDown(Keys.X); } }
		public bool Key_Space_Down { get { return this.IsKeyDown(Keys.Space); } }
		public bool Key_CapsLock_Down { get { return this.IsKeyDown(Keys.CapsLock); } }
		public bool Key_N1_Down { get { return this.IsKeyDown(Keys.D1); } }
		public bool Key_N2_Down { get { return this.IsKeyDown(Keys.D2); } }
		public bool Key_N3_Down { get { return this.IsKeyDown(Keys.D3); } }
		public bool Key_N4_Down { get { return this.IsKeyDown(Keys.D4); } }
		public bool Key_N5_Down { get { return this.IsKeyDown(Keys.D5); } }
		public bool Key_N6_Down { get { return this.IsKeyDown(Keys.D6); } }
		public bool Key_N7_Down { get { return this.IsKeyDown(Keys.D7); } }
		public bool Key_N8_Down { get { return this.IsKeyDown(Keys.D8); } }
		public bool Key_N9_Down { get { return this.IsKeyDown(Keys.D9); } }
		#endregion

		#region Dock panels
		internal DockPanel dockPanelUserTools1;
		internal DockPanel dockPanelUserTools2;
		internal DockPanel dockPanelUserTools3;
		internal DockPanel dockPanelUserTools4;
		internal DockPanel dockPanelUserTools5;
		internal DockPanel dockPanelUserTools6;
		internal DockPanel dockPanelUserTools7;
		internal DockPanel dockPanelUserTools8;
		internal DockPanel dockPanelUserTools9;
		internal DockPanel dockPanelUserTools10;
		internal DockPanel dockPanelUserTools11;
		internal DockPanel dockPanelUserTools12;
		internal DockPanel dockPanelUserTools13;
		internal DockPanel dockPanelUserTools14;
		internal DockPanel dockPanelUserTools15;
		internal DockPanel dockPanelUserTools16;
		internal DockPanel dockPanelUserTools17;
		internal DockPanel dockPanelUserTools18;
		internal DockPanel dockPanelUserTools19;
		internal DockPanel dockPanelUserTools20;
		internal DockPanel dockPanelUserTools21;
		internal DockPanel dockPanelUserTools22;
		internal DockPanel dockPanelUserTools23;
		internal DockPanel dockPanelUserTools24;
		internal DockPanel dockPanelUserTools25;
		internal DockPanel dockPanelUserTools26;
		internal DockPanel dockPanelUserTools27;
		internal DockPanel dockPanelUserTools28;
		internal DockPanel dockPanelUserTools29;
		internal DockPanel dockPanelUserTools30;

		internal DockPanel hotBoxDockPanel;
		private DockPanel standAloneHotBoxDockPanel;
		private DockPanel hotBoxSourceDockPanel;
		private bool hotBoxDockPanelExitBlocked = false;
		private bool hotBoxDockPanelMouseDowned = false;

		public static string strCaptionHiddenDockPanelIDs = string.Empty;
		public Font DockPanelFont_Cust = null;
		#endregion

		#region Layout and UI state
		private bool resizingInstructionTxtbox = false;
		private int mouseYSave;
		private int instructionBoxHeightSave;
		private FormWindowState windowState = FormWindowState.Normal;

		private DataSet dsCharacterList;
		private DataSet dsEngage;

		private ViewPortLayoutManager viewPortLayoutManager;
		private ViewPorLayout viewPorLayout = ViewPorLayout.Four;
		public int viewPortLayoutIndex = 0;
		public ArrayList arCamSettings = new ArrayList();
		public Point startLocation = GraphicForm.MiscFormStartLocation;
		public bool computeWorkingSpaceBlocked = false;

		private bool barDockControlSizeEventBlocked = false;
		private bool uiLayoutSuspended = false;
		private Color barButtonCheckedColor;
		private Color barButtonCheckedColorCurrent;
		public float angleSnapValue = 0;
		private MenuItem selectedMenuItem = null;

		private static Image image_MenuItemNotChecked;
		private static Image image_MenuItemChecked;
		private static Image image_MenuItemCheckedDot;

		public static DevExpress.Utils.ToolTipController toolTipController = new DevExpress.Utils.ToolTipController();
		public static ArrayList tabControlCyclerContainer = new ArrayList();

		public static bool OnClickEventBlocked = false;
		public static bool OnClickEventDisabled = false;
		public static bool OnClickEventDisabled1 = false;

		public OnUnitSettingChanged onUnitSettingChanged;

		public Color viewportBorderColor;

		/// <summary>
		/// Colour of the four border panels around the selected viewport.
		/// </summary>
		public Color ViewportBorderHighlightColor
		{
			get { return this.viewportBorderColor; }
			set { this.SetViewportBorderColor(true, value); }
		}

		/// <summary>
		/// Stores the selected-viewport border colour and, when applyToBorderPanels is set, paints
		/// the four border panels with it.
		/// </summary>
		public void SetViewportBorderColor(bool applyToBorderPanels, Color color)
		{
			this.viewportBorderColor = color;
			if (applyToBorderPanels)
			{
				this.panelSelectedT.BackColor = color;
				this.panelSelectedB.BackColor = color;
				this.panelSelectedL.BackColor = color;
				this.panelSelectedR.BackColor = color;
			}
		}
		#endregion

		#region Construction helpers
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public UndoRedoControl undoRedoControl;
		internal MatCapControl matCapControl;
		internal SimpleMaterialControl simpleMaterialControl;
		internal MaterialLibraryControl2 materialLibraryControl2;

		/// <summary>
		/// Last step of the constructor: puts the material windows into their dock panels (not docked: each lays
		/// its buttons out and sizes itself, for its own scrolling, as its panel is resized), builds
		/// the designer's graphic window on the first viewport panel, lets it finish its own set-up against the finished controls, and creates the
		/// undo/redo list that pops up under the undo and redo buttons.
		/// </summary>
		private void DoStuffAterConstruction()
		{
			this.matCapControl = new MatCapControl(this);
			this.dockPanelMatCap_Container.Controls.Add(this.matCapControl);
			this.matCapControl.dockPanel = this.dockPanelMatCap;
			this.matCapControl.SetSizeEventControl();

			this.simpleMaterialControl = new SimpleMaterialControl(this);
			this.dockPanelSimpleMaterial_Container.Controls.Add(this.simpleMaterialControl);
			this.simpleMaterialControl.dockPanel = this.dockPanelSimpleMaterial;
			this.simpleMaterialControl.SetSizeEventControl();

			this.materialLibraryControl2 = new MaterialLibraryControl2(this);
			this.dockPanelMaterialLibrary2_Container.Controls.Add(this.materialLibraryControl2);
			this.materialLibraryControl2.dockPanel = this.dockPanelMaterialLibrary2;
			this.materialLibraryControl2.SetSizeEventControl();

			this.graphicWindow = new AnimationDesignGraphicWindow(this, this.panel1);
			// The base window made the present target of panel1 (index 0); the other three views
			// get theirs here, so presentTargets holds four entries in panel order.
			this.graphicWindow.presentTargets.Add(new AbstractGraphicWindow.PresentTarget(this.graphicWindow, this.panel2, 1));
			this.graphicWindow.presentTargets.Add(new AbstractGraphicWindow.PresentTarget(this.graphicWindow, this.panel3, 2));
			this.graphicWindow.presentTargets.Add(new AbstractGraphicWindow.PresentTarget(this.graphicWindow, this.panel4, 3));
			this.viewPortLayoutManager = new ViewPortLayoutManager(this);
			// Each User Tools panel holds its user tool window, kept in panel order.
			foreach (DockPanel dp in this.userToolWindowDockPanels)
			{
				UserToolWindowControl userToolWindowControl = new UserToolWindowControl(this);
				userToolWindowControl.Dock = DockStyle.Fill;
				dp.ControlContainer.Controls.Add(userToolWindowControl);
				userToolWindowControl.dockPanel = dp;
				this.userToolWindowControls.Add(userToolWindowControl);
			}
			((AnimationDesignGraphicWindow)this.graphicWindow).DoStuffAfterConstruction();

			this.undoRedoControl = new UndoRedoControl(this.graphicWindow);
			this.undoRedoControl.Visible = false;
			// The arrows of the toolbar's Undo and Redo buttons drop the list down in their panels.
			this.popupControlContainerUndo.Popup += (s, e) => ((AnimationDesignGraphicWindow)this.graphicWindow).ShowUndoRedoStack(true, this.popupControlContainerUndo);
			this.popupControlContainerRedo.Popup += (s, e) => ((AnimationDesignGraphicWindow)this.graphicWindow).ShowUndoRedoStack(false, this.popupControlContainerRedo);

			BuildMenuItemEvent();
			BuildViewportMenuItemEvent();
			BuildBarItemEvent();
			foreach (MenuItem item in this.mainMenu1.MenuItems)
			{
				SetMenuItemAdditionalSettings(item);
			}
			SetControAdditionalSettings(this);
			this.modellingControlBottomBar.BuiltMainMenuStrip();
			this.SetTopMenuVisible(true);

			this.animationControlMenuItems = new MenuItem[] { this.mnuUndo, this.mnuRedo, this.mnuUndoStack, this.mnuRedoStack,
				this.menuUndoView, this.menuRedoView, this.mnuPerspectiveOrthographicView, this.mnuMinMaxViewport, this.mnuToggleFullScreen,
				this.mnuCustomizeRadialMenus, this.mnuOpenObjectLibrary, this.mnuSaveToLibrary, this.menCreateObjectThumbnailImage,
				this.mnuClearHistry, this.mnuSetNumProcessor, this.mnuSetUndoRedoLevel, this.mnuSceneBackColor, this.mnuContentsPage,
				this.mnuHotKeysPage, this.mnuShowHelpOnCurrentOperation, this.mnuStreamLineEnginePage, this.mnuTutorial,
				this.mnuObjectProperties, this.mnuObjAttachingDiagram, this.mnuItemReg, this.mnuUnReg, this.mnuAbout };
			this.toolMenuItems = new MenuItem[] { this.mnuitemPreference, this.mnuCustomize, this.mnuCustomizeCompositeTool,
				this.mnuCustomizeCompositeTool2, this.mnuCustomizeModelingStreamLineTools, this.mnuGameModeNavigationEnabled,
				this.mnuKeylessViewNavigationEnabled, this.mnuAdvanceLookAtPointOnZoomingInOrthographicView, this.mnuRotatSpinViewOn,
				this.mnuSynchronizeViewZooming, this.mnuSynchronizeViewports, this.mnuWindowZoomViewEnabled, this.mnuResetFOV,
				this.mnuResetCameraUpVector, this.mnuBestFit, this.mnuBestFitAll,
				this.mnuToggleAllDockPanelCaptionVisible, this.mnuToggleActiveDockPanelCaptionVisible };
			this.optionMenuItems = new MenuItem[] { this.mnuRealtimeSelectionEnabled, this.mnuManipulatorGoesWithSelectionInManualMode,
				this.mnuTweakMultiSelection, this.mnuTweakPointPick, this.mnuAllowBridgingHolesWithDifferentNumberEdges,
				this.mnuEqualChamferAmount, this.mnuEdgeLoopStopsAtPoles, this.mnuEnsureSteppingHappeningInExtrusionOperations,
				this.mnuEvenBrushWeight, this.mnuKeepObjectSelectionsInSeperateStack, this.mnuKeepSuobjectSelectionsInSeperateStack,
				this.mnuViewInfoEnabledOnUndoRedo, this.mnuRadialMenuCenterOnCursorPosition, this.mnuRadialMenuPositioningDefault,
				this.mnuShowRadialMenuCenterScr, this.mnuRevertToDefaultRadialMenuInEmptySpace, this.mnuShowInstantHelp,
				this.mnuShowHUD, this.mnuHUDHorizontalStyle, this.mnuHUDVerticalStyle, this.mnuShowActivatedToolCueInfo,
				this.mnuDisplayGridSize, this.mnuShowManipulatorState, this.mnuShowManipulationData, this.mnuShowObjectScale,
				this.mnuShowSceneInfo, this.mnuShowSnappingState, this.mnuShowSteppingState, this.mnuShowStreamLineToolHotkeyPrompt,
				this.mnuShowViewSize, this.mnuFPS, this.mnuShowHierarchyLine, this.mnuShowLastExecutedCommand,
				this.mnuShowViewportCornerGadgets, this.mnuTransformValueDisplayEnabled, this.mnuTransformValueDisplayFixedPos,
				this.mnuTransformValueDisplayFloatingPos };
		}

		/// <summary>
		/// Builds a hidden floating dock panel with its control container, registered with the dock
		/// manager as a hidden panel (the same set-up the constructor gives the spline tools panel).
		/// </summary>
		private DockPanel CreateHiddenFloatDockPanel(string name, string text, Guid id, Size size)
		{
			DockPanel dp = new DockPanel();
			ControlContainer container = new ControlContainer();
			dp.Appearance.BackColor = Color.DarkGray;
			dp.Appearance.Options.UseBackColor = true;
			dp.Controls.Add(container);
			dp.Dock = DockingStyle.Float;
			dp.FloatLocation = new Point(423, 100);
			dp.FloatSize = size;
			dp.ID = id;
			dp.Location = new Point(-32768, -32768);
			dp.Name = name;
			dp.OriginalSize = size;
			dp.Size = size;
			dp.Text = text;
			dp.Visibility = DockVisibility.Hidden;

			container.Location = new Point(2, 24);
			container.Name = name + "_Container";
			container.Size = new Size(size.Width - 4, size.Height - 26);
			container.TabIndex = 0;
			container.AutoScroll = true;

			this.dockManager1.HiddenPanels.AddRange(new DockPanel[] { dp });
			return dp;
		}

		/// <summary>
		/// Creates the thirty user tool windows and their entries in the User Tools Window menu.
		/// Each panel has a fixed ID built from its number, so saved layouts find it again.
		/// </summary>
		private void CreateUserToolDockPanels()
		{
			MethodInvoker[] toggles = new MethodInvoker[] {
				ToggleUserTools1WindowVisible, ToggleUserTools2WindowVisible, ToggleUserTools3WindowVisible,
				ToggleUserTools4WindowVisible, ToggleUserTools5WindowVisible, ToggleUserTools6WindowVisible,
				ToggleUserTools7WindowVisible, ToggleUserTools8WindowVisible, ToggleUserTools9WindowVisible,
				ToggleUserTools10WindowVisible, ToggleUserTools11WindowVisible, ToggleUserTools12WindowVisible,
				ToggleUserTools13WindowVisible, ToggleUserTools14WindowVisible, ToggleUserTools15WindowVisible,
				ToggleUserTools16WindowVisible, ToggleUserTools17WindowVisible, ToggleUserTools18WindowVisible,
				ToggleUserTools19WindowVisible, ToggleUserTools20WindowVisible, ToggleUserTools21WindowVisible,
				ToggleUserTools22WindowVisible, ToggleUserTools23WindowVisible, ToggleUserTools24WindowVisible,
				ToggleUserTools25WindowVisible, ToggleUserTools26WindowVisible, ToggleUserTools27WindowVisible,
				ToggleUserTools28WindowVisible, ToggleUserTools29WindowVisible, ToggleUserTools30WindowVisible };

			DockPanel[] panels = new DockPanel[toggles.Length];
			MenuItem[] menus = new MenuItem[toggles.Length];
			for (int i = 0; i < toggles.Length; i++)
			{
				string text = "User Tools " + (i + 1);
				DockPanel dp = CreateHiddenFloatDockPanel("dockPanelUserTools" + (i + 1), text,
					new Guid(0x55540000 + i + 1, 0x4450, 0x4c4e, 0x55, 0x53, 0x45, 0x52, 0x54, 0x4f, 0x4f, 0x4c), new Size(217, 400));
				panels[i] = dp;
				this.userToolWindowDockPanels.Add(dp);
				this.userToolWindowDockPanel_Containers.Add(dp.ControlContainer);

				MethodInvoker toggle = toggles[i];
				MenuItem mnu = new MenuItem(text, delegate(object sender, EventArgs e) { toggle(); });
				menus[i] = mnu;
				this.mnuUserTools.Add(mnu);
				this.mnuUserToolsWindow.MenuItems.Add(mnu);
			}

			dockPanelUserTools1 = panels[0]; dockPanelUserTools2 = panels[1]; dockPanelUserTools3 = panels[2];
			dockPanelUserTools4 = panels[3]; dockPanelUserTools5 = panels[4]; dockPanelUserTools6 = panels[5];
			dockPanelUserTools7 = panels[6]; dockPanelUserTools8 = panels[7]; dockPanelUserTools9 = panels[8];
			dockPanelUserTools10 = panels[9]; dockPanelUserTools11 = panels[10]; dockPanelUserTools12 = panels[11];
			dockPanelUserTools13 = panels[12]; dockPanelUserTools14 = panels[13]; dockPanelUserTools15 = panels[14];
			dockPanelUserTools16 = panels[15]; dockPanelUserTools17 = panels[16]; dockPanelUserTools18 = panels[17];
			dockPanelUserTools19 = panels[18]; dockPanelUserTools20 = panels[19]; dockPanelUserTools21 = panels[20];
			dockPanelUserTools22 = panels[21]; dockPanelUserTools23 = panels[22]; dockPanelUserTools24 = panels[23];
			dockPanelUserTools25 = panels[24]; dockPanelUserTools26 = panels[25]; dockPanelUserTools27 = panels[26];
			dockPanelUserTools28 = panels[27]; dockPanelUserTools29 = panels[28]; dockPanelUserTools30 = panels[29];

			mnuUserTools1 = menus[0]; mnuUserTools2 = menus[1]; mnuUserTools3 = menus[2];
			mnuUserTools4 = menus[3]; mnuUserTools5 = menus[4]; mnuUserTools6 = menus[5];
			mnuUserTools7 = menus[6]; mnuUserTools8 = menus[7]; mnuUserTools9 = menus[8];
			mnuUserTools10 = menus[9]; mnuUserTools11 = menus[10]; mnuUserTools12 = menus[11];
			mnuUserTools13 = menus[12]; mnuUserTools14 = menus[13]; mnuUserTools15 = menus[14];
			mnuUserTools16 = menus[15]; mnuUserTools17 = menus[16]; mnuUserTools18 = menus[17];
			mnuUserTools19 = menus[18]; mnuUserTools20 = menus[19]; mnuUserTools21 = menus[20];
			mnuUserTools22 = menus[21]; mnuUserTools23 = menus[22]; mnuUserTools24 = menus[23];
			mnuUserTools25 = menus[24]; mnuUserTools26 = menus[25]; mnuUserTools27 = menus[26];
			mnuUserTools28 = menus[27]; mnuUserTools29 = menus[28]; mnuUserTools30 = menus[29];
		}

		/// <summary>
		/// The shared floating panel that OpenDockPanelInHotBoxStyle fills with the controls of a
		/// panel that is shown in the layout.
		/// </summary>
		private void CreateHotBoxDockPanel()
		{
			this.standAloneHotBoxDockPanel = CreateHiddenFloatDockPanel("standAloneHotBoxDockPanel", "Hot Box",
				new Guid("5c0f1b7e-2f61-4f52-9a43-4854424f5850"), new Size(217, 400));
		}

		/// <summary>
		/// The graphic window's start-up (settings, design mode, tools) runs when the form loads.
		/// </summary>
		private void AnimationDesignForm_Load(object sender, EventArgs e)
		{
			((AnimationDesignGraphicWindow)this.graphicWindow).mainForm_Load();
			this.ApplyStartBounds();
			this.canRenderOnceInternal = true;
		}

		/// <summary>
		/// The window takes the size and state of startWidth, startHeight and startWindowState (the
		/// saved preferences, else 600x400 and maximized): centred in the screen's working area and
		/// no larger than it, or covering it when maximized (also where no window manager
		/// maximizes it).
		/// </summary>
		private void ApplyStartBounds()
		{
			Rectangle area = Screen.FromControl(this).WorkingArea;
			Size size = this.startWindowState == FormWindowState.Maximized ? area.Size
				: new Size(Math.Min(this.startWidth, area.Width), Math.Min(this.startHeight, area.Height));
			this.Bounds = new Rectangle(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2, size.Width, size.Height);
			this.WindowState = this.startWindowState;
		}

		private void dockPanelSplineTools_GotFocus(object sender, EventArgs e)
		{
			// Focus on these panels must not leave keys of the 3D view held down.
			if (!this.clearKeyboardKeysStatesBlocked)
			{
				this.ClearKeysStatus();
			}
		}
		#endregion

		#region Menus
		internal MenuItem mnuUserTools1, mnuUserTools2, mnuUserTools3, mnuUserTools4, mnuUserTools5,
			mnuUserTools6, mnuUserTools7, mnuUserTools8, mnuUserTools9, mnuUserTools10,
			mnuUserTools11, mnuUserTools12, mnuUserTools13, mnuUserTools14, mnuUserTools15,
			mnuUserTools16, mnuUserTools17, mnuUserTools18, mnuUserTools19, mnuUserTools20,
			mnuUserTools21, mnuUserTools22, mnuUserTools23, mnuUserTools24, mnuUserTools25,
			mnuUserTools26, mnuUserTools27, mnuUserTools28, mnuUserTools29, mnuUserTools30;

		/// <summary>
		/// Shared Popup handler of the top-level menus: transient pop-ups close, held keys are
		/// released and the check marks of the window entries follow the dock panels.
		/// </summary>
		private void mnuEdit_Popup(object sender, EventArgs e)
		{
			this.HideTemperaryPopupControls();
			this.ClearKeysStatus();

			for (int i = 0; i < this.mnuUserTools.Count && i < this.userToolWindowDockPanels.Count; i++)
			{
				DockPanel dp = (DockPanel)this.userToolWindowDockPanels[i];
				MenuItem mnu = (MenuItem)this.mnuUserTools[i];
				mnu.Checked = dp.Visibility != DockVisibility.Hidden;
				mnu.Enabled = DockPanelEnabled(dp);
			}
		}

		private void OnMenuItem_Select(object sender, EventArgs e)
		{
			this.selectedMenuItem = sender as MenuItem;
		}

		/// <summary>
		/// Items whose commands stand in the graphic window's shared click handler
		/// (ProcessAnimationControlClick), like the Mode and Action items the designer wires to it;
		/// and items whose command is only the shortcut tool bound to them, like every item of the
		/// Windows and Viewport Layout menus; and options that only their check state holds (the
		/// code that uses the option reads it, the preferences save it). Set when the menus are wired.
		/// </summary>
		private MenuItem[] animationControlMenuItems, toolMenuItems, optionMenuItems;

		/// <summary>
		/// Main menu clicks: with the end key held the item is linked to a shortcut tool, as a
		/// viewport menu click is; otherwise the graphic window runs its command, and the items it
		/// has no branch for go to the handler or tool that holds their command. Items with a Click
		/// handler of their own run through that handler only.
		/// </summary>
		private void OnMenuItem_Click(object sender, EventArgs e)
		{
			this.selectedMenuItem = null;
			bool linkBytoolCustomization = this.LinkToCustomizationOnMenuItemClick;
			keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();
			if (linkBytoolCustomization)
			{
				keyboardControler.ClearKeysStatus();
#pragma warning disable 612, 618
				((AnimationDesignGraphicWindow)this.graphicWindow).LinkMenuItemToShortcutTool(sender);
#pragma warning restore 612, 618
			}
			else
			{
				AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)this.graphicWindow;
				window.OnMenuItem_Click(sender);
				Menu parent = ((MenuItem)sender).Parent;
				if (Array.IndexOf(this.animationControlMenuItems, sender) >= 0)
				{
					this.animationControl_Click_StopAnimationPlaying_NotReturn(sender, e);
				}
				else if (Array.IndexOf(this.toolMenuItems, sender) >= 0 || parent == this.menuItem91 || parent == this.menuItem171)
				{
					window.ExecuteMenuItemTool(sender);
				}
				else if (sender == this.mnuCloseApp && window.CloseApplication())
				{
					this.Close();
				}
				else if (sender == this.mnuSnappingEnable)
				{
					this.modellingControlBottomBar.ToggleSnapping();
				}
				else if (sender == this.mnuHeadLightOn)
				{
					window.HeadLightOn = !window.HeadLightOn;
					OnHeadLightStatusChanged();
				}
				else if (sender == this.mnuLightToolOn)
				{
					window.ExecuteTool(window.toggleLightToolOnOff, false);
				}
				else if (Array.IndexOf(this.optionMenuItems, sender) >= 0)
				{
					ToggleOption((MenuItem)sender);
				}
				else
				{
					RunViewMenuItem(sender);
				}
				// The form's option handlers; each acts on its own items only.
				this.mnuManipulatroPivotPosManual_Click(sender, e);
				this.mnuManipulatroPivotOrientationManual_Click(sender, e);
				this.mnuSnappingGridPoint_Click(sender, e);
				this.mnuRadialMenuQuickStyle_Click(sender, e);
				// The SmartTips timing handler clears the tips for any sender, so it gets its own items only.
				if (parent == this.menuItem59 && sender != this.mnuSmartTipDockable)
				{
					this.mnuSmartTipsHalfSecond_Click(sender, e);
				}
			}
			LanlaNor.AbstractGraphicWindow.toolSearchRequired = true;
		}

		/// <summary>An option item turns its option over; a radio item is picked among its radio siblings.</summary>
		private static void ToggleOption(MenuItem item)
		{
			if (!item.RadioCheck)
			{
				item.Checked = !item.Checked;
				return;
			}
			foreach (MenuItem sibling in item.Parent.MenuItems)
			{
				if (sibling.RadioCheck)
				{
					sibling.Checked = sibling == item;
				}
			}
		}

		/// <summary>
		/// View menu items whose command stands in the form: each bar's item of View > Toolbars
		/// shows or hides that bar, Hide All and Show All all bars; Windows > Appearance sets or
		/// resets the dock panels' caption font and auto hide button colour; Multi-Selection and
		/// Update All Views switch the boxes they mirror; Set View Navigation Space as the
		/// workplane panel's World and Workplane buttons; Top Menu Visible as its hotkey.
		/// </summary>
		private void RunViewMenuItem(object sender)
		{
			AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)this.graphicWindow;
			if (sender == this.mnuBarFile) ToggleBarFileVisible();
			else if (sender == this.mnuBarMiscCommand) ToggleBarMiscCommandVisible();
			else if (sender == this.mnuBarRendering) ToggleBarRenderingVisible();
			else if (sender == this.mnuBarSelection) ToggleBarSelectionVisible();
			else if (sender == this.mnuBarSnapping) ToggleBarSnappingVisible();
			else if (sender == this.mnuBarUndoRedo) ToggleBarUndoRedoVisible();
			else if (sender == this.mnuBarView) ToggleBarViewVisible();
			else if (sender == this.mnuBarHideAll || sender == this.mnuBarShowAll)
			{
				foreach (DevExpress.XtraBars.Bar bar in this.barManager1.Bars)
				{
					bar.Visible = sender == this.mnuBarShowAll;
				}
			}
			else if (sender == this.mnuDockPanelCaptionFont)
			{
				using (FontDialog dialog = new FontDialog())
				{
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						SetDockPanelCaptionFontUserSetting(dialog.Font, true);
					}
				}
			}
			else if (sender == this.mnuDockPanelCaptionFontReset) ResetSetDockPanelCaptionFontUserSetting();
			else if (sender == this.mnuAutoHideButtonForeColor)
			{
				using (ColorDialog dialog = new ColorDialog())
				{
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						AutoHideButtonColor = new ReferenceColor(dialog.Color);
					}
				}
			}
			else if (sender == this.mnuResetAutoHideButtonForeColor) ResetAutoHideButtonForeColor();
			else if (sender == this.mnuStreamLineEngineMultiSelection) SetStreamLineEngineMode(this.mnuStreamLineEngineMultiSelection.Checked ? 1 : 0);
			else if (sender == this.mnuUpdateAllViews) this.modellingControlTopBar.cbxUpdateAll.Checked = !this.modellingControlTopBar.cbxUpdateAll.Checked;
			else if (sender == this.mnuSetViewNavigationSpaceToWorkplane) window.viewControlManager.SetWorkplaneSpaceDirectionalViewDefinitionMatrix();
			else if (sender == this.mnuSetViewNavigationSpaceToWorld) window.viewControlManager.SetWorldSpaceDirectionalViewDefinitionMatrix();
			else if (sender == this.menuItem206) window.toggleTopMenuVisible.Execute();
		}

		private void mnuTest_Click(object sender, EventArgs e)
		{
			this.ShowStrDebug();
		}

		/// <summary>
		/// Makes the items of a MainMenu or ContextMenu owner-drawn, so checkable items show the
		/// form's check images (unchecked, checked, radio dot). Top-level items of a main menu
		/// stay system-drawn.
		/// </summary>
		public static void BuildMenuItemDraw(Menu menu)
		{
			foreach (MenuItem item in menu.MenuItems)
			{
				BuildMenuItemDraw(item, !(menu is MainMenu));
			}
		}

		private static void BuildMenuItemDraw(MenuItem item, bool ownerDraw)
		{
			if (ownerDraw && !item.OwnerDraw)
			{
				item.OwnerDraw = true;
				item.MeasureItem += new MeasureItemEventHandler(MenuItem_MeasureItem);
				item.DrawItem += new DrawItemEventHandler(MenuItem_DrawItem);
			}
			foreach (MenuItem subItem in item.MenuItems)
			{
				BuildMenuItemDraw(subItem, true);
			}
		}

		/// <summary>
		/// Tool strip menus draw their own checks; their checked items get the form's check image.
		/// </summary>
		public static void BuildMenuItemDraw(ToolStrip strip)
		{
			foreach (ToolStripItem item in strip.Items)
			{
				BuildMenuItemDraw(item as ToolStripMenuItem);
			}
		}

		private static void BuildMenuItemDraw(ToolStripMenuItem item)
		{
			if (item == null)
			{
				return;
			}
			item.CheckedChanged += new EventHandler(ToolStripMenuItem_CheckedChanged);
			ToolStripMenuItem_CheckedChanged(item, EventArgs.Empty);
			foreach (ToolStripItem subItem in item.DropDownItems)
			{
				BuildMenuItemDraw(subItem as ToolStripMenuItem);
			}
		}

		private static void ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
		{
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			if (item.Checked && image_MenuItemChecked != null)
			{
				item.Image = image_MenuItemChecked;
			}
			else if (!item.Checked && item.Image == image_MenuItemChecked)
			{
				item.Image = null;
			}
		}

		private const int menuImageMargin = 20;

		private static string MenuItemShortcutText(MenuItem item)
		{
			if (item.Shortcut == Shortcut.None || !item.ShowShortcut)
			{
				return string.Empty;
			}
			return System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)item.Shortcut);
		}

		private static void MenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if (item.Text == "-")
			{
				e.ItemHeight = 3;
				e.ItemWidth = menuImageMargin;
				return;
			}
			Font font = SystemInformation.MenuFont;
			SizeF textSize = e.Graphics.MeasureString(item.Text.Replace("&", string.Empty), font);
			SizeF shortcutSize = e.Graphics.MeasureString(MenuItemShortcutText(item), font);
			e.ItemHeight = Math.Max((int)textSize.Height + 4, 18);
			e.ItemWidth = menuImageMargin + (int)textSize.Width + (int)shortcutSize.Width + 24;
		}

		private static void MenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			Rectangle r = e.Bounds;
			e.DrawBackground();
			if (item.Text == "-")
			{
				int y = r.Top + r.Height / 2;
				e.Graphics.DrawLine(SystemPens.ControlDark, r.Left + menuImageMargin, y, r.Right, y);
				return;
			}

			AnimationDesignForm form = AbstractGraphicWindow.mainForm as AnimationDesignForm;
			bool checkable = item.Checked || (form != null && form.CheckMenuItemsContains(item));
			Image image = null;
			if (item.Checked)
			{
				image = item.RadioCheck ? image_MenuItemCheckedDot : image_MenuItemChecked;
			}
			else if (checkable)
			{
				image = image_MenuItemNotChecked;
			}
			if (image != null)
			{
				e.Graphics.DrawImage(image, r.Left + 2, r.Top + (r.Height - image.Height) / 2, image.Width, image.Height);
			}

			bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
			Color textColor = !item.Enabled ? SystemColors.GrayText : (selected ? SystemColors.HighlightText : SystemColors.MenuText);
			using (StringFormat format = new StringFormat())
			using (Brush brush = new SolidBrush(textColor))
			{
				format.LineAlignment = StringAlignment.Center;
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				RectangleF textRect = new RectangleF(r.Left + menuImageMargin, r.Top, r.Width - menuImageMargin - 4, r.Height);
				e.Graphics.DrawString(item.Text, e.Font, brush, textRect, format);
				format.Alignment = StringAlignment.Far;
				e.Graphics.DrawString(MenuItemShortcutText(item), e.Font, brush, textRect, format);
			}
		}
		#endregion

		#region Smart tips and tool links
		private Label lblSmartTipsTitle;
		private CheckBox cbxSmartTipsDockable;

		/// <summary>
		/// Links a control to the tool it runs, so help and customisation can find the tool from
		/// the control.
		/// </summary>
		internal void AddControlToolLink(Control control, ITool t)
		{
			if (control != null && t != null)
			{
				this.tb_Control_Tool[control] = t;
			}
		}

		/// <summary>
		/// Links a tool-window button to the tool it runs (the visual tool buttons' own table).
		/// </summary>
		internal void AddControlToolLink_Visual(Control control, ITool t)
		{
			if (control != null && t != null)
			{
				this.tb_Control_Tool_Visual[control] = t;
			}
		}

		/// <summary>
		/// True when the smart tips stand in their window docked into the layout and in view, rather
		/// than floating, hidden or collapsed to its tab.
		/// </summary>
		public bool SmartTipsDocked()
		{
			return this.SmartTipsInView && this.dockPanelSmartTips.Dock != DockingStyle.Float;
		}

		/// <summary>True while the smart tips stand in their window and it is in view.</summary>
		public bool SmartTipsInView
		{
			get { return this.panelSmartTips.Parent == this.dockPanelSmartTips_Container && this.dockPanelSmartTips_Container.Visible; }
		}

		/// <summary>
		/// When the Smart Tips window comes into view the tips move into it and list the current
		/// tool's tips.
		/// </summary>
		private void dockPanelSmartTips_Container_VisibleChanged(object sender, EventArgs e)
		{
			AnimationDesignGraphicWindow window = this.graphicWindow as AnimationDesignGraphicWindow;
			if (window != null && window.modelDesigner != null && this.dockPanelSmartTips_Container.Visible)
			{
				this.panelSmartTips.Location = Point.Empty;
				this.dockPanelSmartTips_Container.Controls.Add(this.panelSmartTips);
				window.OnSmartTipsContentsChanged();
			}
		}

		/// <summary>
		/// Lays the docked smart tips out again after the form changed between normal and
		/// maximized.
		/// </summary>
		private void RefreshDockedSmartTips()
		{
			if (this.graphicWindow != null && this.SmartTipsDocked())
			{
				((AnimationDesignGraphicWindow)this.graphicWindow).RefreshSmartTipsOnLabelHeightChanged();
			}
		}
		#endregion

		#region ModelingSnappingControler
		private partial class ModelingSnappingControler
		{
			private AnimationDesignForm mainForm;

			/// <summary>
			/// Raised while the controller itself sets check states, so the change handlers do not
			/// feed the change back.
			/// </summary>
			private bool cbxCheckChangeEventBlocked = false;
			private bool menuCheckChangeBlocked = false;

			/// <summary>
			/// Wires the snapping pop-up's check buttons and the snapping bar items to this
			/// controller, as the other pop-up controllers do for their containers.
			/// </summary>
			public ModelingSnappingControler(AnimationDesignForm mainForm)
			{
				this.mainForm = mainForm;
				this.mainForm.popupControlContainerSnapping.Popup += new EventHandler(this.popupControlContainerSnapping_Popup);
				foreach (DevExpress.XtraEditors.CheckButton cbx in this.mainForm.popupControlContainerSnapping.Controls)
				{
					cbx.CheckedChanged += new EventHandler(this.cbx_CheckedChanged);
					cbx.MouseUp += new MouseEventHandler(this.cbx_MouseUp);
				}

				DevExpress.XtraBars.BarItem[] barItems = new DevExpress.XtraBars.BarItem[] {
					mainForm.barCbxSnapToGridPoint, mainForm.barCbxSnapToGridLine, mainForm.barCbxSnapToVertex,
					mainForm.barCbxSnapToEdge, mainForm.barCbxSnapToEdgeMidPoint, mainForm.barCbxSnapToFace,
					mainForm.barCbxSnapToPolyCenter, mainForm.barCbxSnapToSpline, mainForm.barCbxSnapToObject,
					mainForm.barCbxSnapToMesh, mainForm.barCbxSnapToPlane };
				foreach (DevExpress.XtraBars.BarItem item in barItems)
				{
					item.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarItemClicked);
				}
			}
		}
		#endregion

		#region ViewPortLayoutManager
		public partial class ViewPortLayoutManager
		{
			private AnimationDesignForm mainForm;

			/// <summary>
			/// The four viewport panels and the part of the form's client area they share.
			/// </summary>
			public ViewPortPanel[] viewPorts;
			private Rectangle renderAreaUsed;

			/// <summary>
			/// Divider split ratios (0..1) of the multi-viewport layouts; 0.5 is the middle.
			/// </summary>
			public float wRatio = 0.5f;
			public float hRatio = 0.5f;

			public int widthModifier = 0;
			public int heightModifier = 0;

			/// <summary>
			/// Pixels the second divider is widened by while the pointer is on the first one, so
			/// the crossing point is easy to catch.
			/// </summary>
			private int centerSnapValue = 10;

			private bool inWGap = false;
			private bool inHGap = false;
			private bool viewportSizeChanged = false;
			private bool lmbDown = false;
			private Point lmbPt;

			private ReferencePoint panelSelectedTMousePt;
			private ReferencePoint panelSelectedBMousePt;
			private ReferencePoint panelSelectedLMousePt;
			private ReferencePoint panelSelectedRMousePt;

			/// <summary>
			/// Takes the divider dragging over: mouse events of the form and of the four border
			/// panels around the selected viewport are routed to the handlers of this manager.
			/// </summary>
			public ViewPortLayoutManager(AnimationDesignForm mainForm)
			{
				this.mainForm = mainForm;
				this.viewPorts = new ViewPortPanel[] { mainForm.panel1, mainForm.panel2, mainForm.panel3, mainForm.panel4 };
				mainForm.MouseMove += new MouseEventHandler(this.mainForm_MouseMove);
				mainForm.MouseDown += new MouseEventHandler(this.mainForm_MouseDown);
				mainForm.MouseUp += new MouseEventHandler(this.mainForm_MouseUp);
				mainForm.panelSelectedT.MouseMove += new MouseEventHandler(this.panelSelectedT_MouseMove);
				mainForm.panelSelectedT.MouseDown += new MouseEventHandler(this.panelSelectedT_MouseDown);
				mainForm.panelSelectedT.MouseUp += new MouseEventHandler(this.panelSelectedT_MouseUp);
				mainForm.panelSelectedB.MouseMove += new MouseEventHandler(this.panelSelectedB_MouseMove);
				mainForm.panelSelectedB.MouseDown += new MouseEventHandler(this.panelSelectedB_MouseDown);
				mainForm.panelSelectedB.MouseUp += new MouseEventHandler(this.panelSelectedB_MouseUp);
				mainForm.panelSelectedL.MouseMove += new MouseEventHandler(this.panelSelectedL_MouseMove);
				mainForm.panelSelectedL.MouseDown += new MouseEventHandler(this.panelSelectedL_MouseDown);
				mainForm.panelSelectedL.MouseUp += new MouseEventHandler(this.panelSelectedL_MouseUp);
				mainForm.panelSelectedR.MouseMove += new MouseEventHandler(this.panelSelectedR_MouseMove);
				mainForm.panelSelectedR.MouseDown += new MouseEventHandler(this.panelSelectedR_MouseDown);
				mainForm.panelSelectedR.MouseUp += new MouseEventHandler(this.panelSelectedR_MouseUp);
			}
		}
		#endregion

		#region Layout check states
		public bool IsSingleViewPortLayout
		{
			get { return this.viewPorLayout == ViewPorLayout.One; }
		}

		/// <summary>
		/// Check sources of the layout entries in radial menus: each is true while the form shows
		/// its layout; writes are ignored.
		/// </summary>
		internal class IsLayout : ReferenceContextBoolean
		{
			private Func<bool> isShown;
			protected IsLayout(Func<bool> isShown) { this.isShown = isShown; }
			public override bool value { get { return this.isShown(); } set { } }
		}
		internal class IsLayout_Four : IsLayout { public IsLayout_Four(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.Four) { } }
		internal class IsLayout_ThreeTop : IsLayout { public IsLayout_ThreeTop(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.ThreeTop) { } }
		internal class IsLayout_ThreeBottom : IsLayout { public IsLayout_ThreeBottom(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.ThreeBottom) { } }
		internal class IsLayout_ThreeLeft : IsLayout { public IsLayout_ThreeLeft(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.ThreeLeft) { } }
		internal class IsLayout_ThreeRight : IsLayout { public IsLayout_ThreeRight(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.ThreeRight) { } }
		internal class IsLayout_TwoHorizontal : IsLayout { public IsLayout_TwoHorizontal(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.TwoHorizontal) { } }
		internal class IsLayout_TwoVertical : IsLayout { public IsLayout_TwoVertical(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.TwoVertical) { } }
		internal class IsLayout_One : IsLayout { public IsLayout_One(AnimationDesignForm mainForm) : base(() => mainForm.viewPorLayout == ViewPorLayout.One) { } }
		#endregion

		#region Mono's collector
		/// <summary>
		/// Keeps the form's last 512 bytes free of references. The form is over 8000 bytes, so Mono's
		/// generational collector (SGen) keeps it with its large objects, and a minor collection reads
		/// the card marks of such an object only up to its last whole card: a reference stored in the
		/// bytes after that (this form's fields laid out last) was not followed, and was left
		/// pointing where a moved object had been, which crashed the next full collection. Mono lays
		/// out plain values after references, so this block moves every reference out of that tail.
		/// </summary>
		private ReferenceFreeTail referenceFreeTail;

		private unsafe struct ReferenceFreeTail
		{
			private fixed byte bytes[512];
		}
		#endregion

		#region Toolbar icon size
		private ImageList imageListToolBarScaled;

		/// <summary>
		/// Shows the toolbar icons at My3DUtil.ToolbarScale times their size: the bars get a copy of
		/// imageListToolBar with the larger image size (the list scales each image as it is
		/// added), or the original list at scale 1.
		/// </summary>
		public void SetTooBarIconSize()
		{
			Size baseSize = this.imageListToolBar.ImageSize;
			int w = Math.Min(256, (int)Math.Round(baseSize.Width * My3DUtil.ToolbarScale));
			int h = Math.Min(256, (int)Math.Round(baseSize.Height * My3DUtil.ToolbarScale));

			if (w <= baseSize.Width && h <= baseSize.Height)
			{
				this.barManager1.Images = this.imageListToolBar;
			}
			else
			{
				ImageList scaled = new ImageList();
				scaled.ColorDepth = this.imageListToolBar.ColorDepth;
				scaled.TransparentColor = this.imageListToolBar.TransparentColor;
				scaled.ImageSize = new Size(w, h);
				foreach (Image image in this.imageListToolBar.Images)
				{
					scaled.Images.Add(image);
				}
				this.barManager1.Images = scaled;
				if (this.imageListToolBarScaled != null)
				{
					this.imageListToolBarScaled.Dispose();
				}
				this.imageListToolBarScaled = scaled;
			}

			foreach (DevExpress.XtraBars.Bar bar in this.barManager1.Bars)
			{
				bar.Invalidate();
			}
		}
		#endregion

		#region Tool controls
		/// <summary>
		/// DXUtil absolute time of a single click that may still become a double click; 0 when no
		/// such click is pending.
		/// </summary>
		public float renderPauseTime = 0;

		/// <summary>
		/// Mouse-down on a control that runs a tool: transient pop-ups close and key state left
		/// from before is dropped, as for a toolbar click.
		/// </summary>
		public void OnToolControlMouseDown(object sender, MouseEventArgs e)
		{
			this.HideTemperaryPopupControls();
			this.keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();
		}

		/// <summary>
		/// Mouse-up on a control that runs a tool: with the end key held alone, the tool linked to
		/// the control is opened in the shortcut customisation instead (like a toolbar click).
		/// </summary>
		public void OnToolControlMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.LinkToCustomizationOnMenuItemClick)
			{
				ShortCutOperation tool = this.tb_Control_Tool[sender] as ShortCutOperation;
				if (tool != null)
				{
					((AnimationDesignGraphicWindow)this.graphicWindow).LinkMenuItemToShortcutTool(tool);
				}
			}
			this.keyboardControler.pressedDownKeysBeforeKeyStateClearing.Clear();
			AbstractGraphicWindow.toolSearchRequired = true;
		}

		/// <summary>
		/// Shows a sub-operation check box or radio button in the shared checked colour while it is
		/// checked, and in its parent's colour otherwise.
		/// </summary>
		public static void cbxSubOperation_CheckedChanged(object sender, EventArgs e)
		{
			cbxSubOperation_CheckedChanged(sender, e, MyCheckButton.BarBtnCheckedColor);
		}

		public static void cbxSubOperation_CheckedChanged(object sender, EventArgs e, Color checkedColor)
		{
			Control c = sender as Control;
			if (c == null)
			{
				return;
			}
			bool isChecked = sender is CheckBox ? ((CheckBox)sender).Checked
				: sender is RadioButton && ((RadioButton)sender).Checked;
			c.BackColor = isChecked ? checkedColor : (c.Parent != null ? c.Parent.BackColor : SystemColors.Control);
		}
		#endregion

		#region User setting folders
		/// <summary>
		/// Set from the registry at start and from the preferences: with both true the
		/// "User Settings" folder sits in the program's startup folder instead of the user's
		/// application data.
		/// </summary>
		public static bool PortableUserSettingFolderEnabled = false;
		public static bool IsUserSettingFolderInAppStartupFolder = false;

		/// <summary>
		/// Folder that holds the "User Settings" folder.
		/// </summary>
		public static string GetCustomSettinsParentFolderPath()
		{
			if (PortableUserSettingFolderEnabled && IsUserSettingFolderInAppStartupFolder)
			{
				return AbstractGraphicWindow.ApplicationFolderPath;
			}
			return AbstractGraphicWindow.ApplicationFolderPathData;
		}

		/// <summary>
		/// Folder of the user's settings files (preferences, hot keys, radial menus, ...). The
		/// path has no trailing backslash.
		/// </summary>
		public static string GetCustomSettinsFolderPath()
		{
			return GetCustomSettinsParentFolderPath() + @"\User Settings";
		}

		public static bool CustomSettinsFolderPathExisted()
		{
			return Directory.Exists(GetCustomSettinsFolderPath());
		}

		/// <summary>
		/// Start folder of the dialogs that save and load exported tool settings: the product's
		/// folder under the user's documents.
		/// </summary>
		public static string GetDocumentAppDataFolderPath()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DigitalFossils\\" + AbstractGraphicWindow.ProdName;
		}
		#endregion

		#region Top menu
		private bool topMenuVisible = true;

		public bool IsTopMenuVisible
		{
			get { return this.topMenuVisible; }
		}

		/// <summary>
		/// Shows or hides the top menu of the form: the menu strip where it replaces the main menu
		/// (GraphicForm.ReplaceMainMenuWithMenuStrip), else the main menu bar; never both.
		/// </summary>
		public void SetTopMenuVisible(bool visible)
		{
			this.topMenuVisible = visible;
			this.Menu = visible && !GraphicForm.ReplaceMainMenuWithMenuStrip ? this.mainMenu1 : null;
			this.menuStrip1.Visible = visible && GraphicForm.ReplaceMainMenuWithMenuStrip;
		}
		#endregion

		#region Recent files
		/// <summary>
		/// Replaces the recent-files list with the saved names (most recent first, at most
		/// maxFileHistory) and rebuilds the Recent Files menu from it, and the menu strip's copy
		/// of it. Its items are routed like every other menu item, through the graphic window's
		/// menu dispatcher.
		/// </summary>
		public void RestoreRecentFiles(ArrayList fileNames)
		{
			this.recentFiles.Clear();
			foreach (string fileName in fileNames)
			{
				if (this.recentFiles.Count >= this.maxFileHistory)
				{
					break;
				}
				if (!this.recentFiles.Contains(fileName))
				{
					this.recentFiles.Add(fileName);
				}
			}

			foreach (MenuItem mi in this.recentFileMenuItems)
			{
				this.mnuRecentFiles.MenuItems.Remove(mi);
			}
			this.recentFileMenuItems.Clear();

			foreach (string fileName in this.recentFiles)
			{
				MenuItem mi = new MenuItem(fileName, new EventHandler(this.RecentFileMenuItem_Click));
				this.recentFileMenuItems.Add(mi);
				this.mnuRecentFiles.MenuItems.Add(mi);
			}
			this.OnMenuItemsChanged();
		}

		private void RecentFileMenuItem_Click(object sender, EventArgs e)
		{
			((AnimationDesignGraphicWindow)this.graphicWindow).OnMenuItem_Click(sender);
		}
		#endregion
	}
}
