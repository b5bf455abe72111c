using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm
	{
		#region Visual tool button context menu
		/// <summary>
		/// The tool of the tool-window button the visual tool button menu was opened on, found
		/// through the buttons' control-to-tool table.
		/// </summary>
		private ITool VisualToolButtonMenuTool
		{
			get
			{
				Control source = this.contextMenuVisualToolButton.SourceControl;
				return source != null ? this.tb_Control_Tool_Visual[source] as ITool : null;
			}
		}

		/// <summary>
		/// The menu's title entry runs the tool, like a click on its button.
		/// </summary>
		private void mnuVisualToolButton_ToolName_Click(object sender, EventArgs e)
		{
			ITool t = this.VisualToolButtonMenuTool;
			if (t != null && t.Executable())
			{
				t.Execute();
			}
		}

		private void mnuVisualToolButton_EditCompositeTool_Click(object sender, EventArgs e)
		{
			((AnimationDesignGraphicWindow)this.graphicWindow).EditCompositeTool(this.VisualToolButtonMenuTool);
		}

		private void mnuVisualToolButton_EditRadialMenu_Click(object sender, EventArgs e)
		{
			ITool t = this.VisualToolButtonMenuTool;
			if (t != null)
			{
				((AnimationDesignGraphicWindow)this.graphicWindow).CustomizeRadialMenu(t);
			}
		}

		private void mnuVisualToolButton_EditStreamLineTool_Click(object sender, EventArgs e)
		{
			ITool t = this.VisualToolButtonMenuTool;
			if (t != null)
			{
				((AnimationDesignGraphicWindow)this.graphicWindow).CustomizeStreamLineTool(t);
			}
		}

		/// <summary>
		/// Opens the tool in the shortcut customisation, as an end-key click on a tool control does.
		/// </summary>
		private void mnuVisualToolButton_EditTool_Click(object sender, EventArgs e)
		{
			ShortCutOperation tool = this.VisualToolButtonMenuTool as ShortCutOperation;
			if (tool != null)
			{
				((AnimationDesignGraphicWindow)this.graphicWindow).LinkMenuItemToShortcutTool(tool);
			}
		}

		/// <summary>
		/// Opens the web page of the tool button under the cursor.
		/// </summary>
		private void mnuVisualToolButton_URL_Click(object sender, EventArgs e)
		{
			UserToolWindowControl.OpenURL();
		}
		#endregion

		#region Viewport layout history
		/// <summary>
		/// Drops the per-layout camera settings read from the preferences (the layout array), used
		/// when reading them failed part way.
		/// </summary>
		public void ResetLayoutArray()
		{
			this.arCamSettings = new ArrayList();
		}

		/// <summary>
		/// Forgets what each layout remembered: the views are back in their panel order, also on
		/// the screen, and the saved cameras of every layout are cleared.
		/// </summary>
		public void ClearLayoutHistry()
		{
			this.viewPortLayout_Four = new int[] { 0, 1, 2, 3 };
			this.viewPortLayout_ThreeTop = new int[] { 0, 1, 2 };
			this.viewPortLayout_ThreeBottom = new int[] { 0, 1, 2 };
			this.viewPortLayout_ThreeLeft = new int[] { 0, 1, 2 };
			this.viewPortLayout_ThreeRight = new int[] { 0, 1, 2 };
			this.viewPortLayout_TwoVertical = new int[] { 0, 1 };
			this.viewPortLayout_TwoHorizontal = new int[] { 0, 1 };
			this.viewPortLayout_One = new int[] { 0 };
			Array.Clear(this.viewPortLayout_Four_CamSettings, 0, this.viewPortLayout_Four_CamSettings.Length);
			Array.Clear(this.viewPortLayout_ThreeTop_CamSettings, 0, this.viewPortLayout_ThreeTop_CamSettings.Length);
			Array.Clear(this.viewPortLayout_ThreeBottom_CamSettings, 0, this.viewPortLayout_ThreeBottom_CamSettings.Length);
			Array.Clear(this.viewPortLayout_ThreeLeft_CamSettings, 0, this.viewPortLayout_ThreeLeft_CamSettings.Length);
			Array.Clear(this.viewPortLayout_ThreeRight_CamSettings, 0, this.viewPortLayout_ThreeRight_CamSettings.Length);
			Array.Clear(this.viewPortLayout_TwoVertical_CamSettings, 0, this.viewPortLayout_TwoVertical_CamSettings.Length);
			Array.Clear(this.viewPortLayout_TwoHorizontal_CamSettings, 0, this.viewPortLayout_TwoHorizontal_CamSettings.Length);
			Array.Clear(this.viewPortLayout_One_CamSettings, 0, this.viewPortLayout_One_CamSettings.Length);
			this.arCamSettings = new ArrayList();
			this.SetEvenRenderWindows();
		}
		#endregion

		#region Dock panel captions
		/// <summary>
		/// True when the panel's ID is in the saved list of panels whose caption is hidden.
		/// </summary>
		private static bool IsDockPanelCaptionHidden(DockPanel dp)
		{
			return Array.IndexOf(strCaptionHiddenDockPanelIDs.Split(';'), dp.ID.ToString()) >= 0;
		}

		private static void SetDockPanelCaptionHidden(DockPanel dp, bool hidden)
		{
			ArrayList ids = new ArrayList();
			foreach (string id in strCaptionHiddenDockPanelIDs.Split(';'))
			{
				if (id.Length > 0 && id != dp.ID.ToString())
				{
					ids.Add(id);
				}
			}
			if (hidden)
			{
				ids.Add(dp.ID.ToString());
			}
			strCaptionHiddenDockPanelIDs = string.Join(";", (string[])ids.ToArray(typeof(string)));
		}

		/// <summary>
		/// Hides the captions of all dock panels while any shows one, otherwise shows them all.
		/// </summary>
		public void ToggleAllDockPanelsCaptionVisible()
		{
			bool anyShown = false;
			foreach (DockPanel dp in this.allDockPanels)
			{
				anyShown |= !IsDockPanelCaptionHidden(dp);
			}
			foreach (DockPanel dp in this.allDockPanels)
			{
				SetDockPanelCaptionHidden(dp, anyShown);
			}
		}

		/// <summary>
		/// IDs (';'-separated) of the form's dock panels that are hidden now, and of those that show
		/// (docked, floating or auto-hidden); the preferences store both.
		/// </summary>
		public string strHiddenDockPanelIDs
		{
			get { return this.JoinDockPanelIDs(true); }
		}

		public string strVisibleDockPanelIDs
		{
			get { return this.JoinDockPanelIDs(false); }
		}

		private string JoinDockPanelIDs(bool hidden)
		{
			ArrayList ids = new ArrayList();
			foreach (DockPanel dp in this.allDockPanels)
			{
				if ((dp.Visibility == DockVisibility.Hidden) == hidden)
				{
					ids.Add(dp.ID.ToString());
				}
			}
			return string.Join(";", (string[])ids.ToArray(typeof(string)));
		}

		/// <summary>
		/// Shows or hides the caption of the dock manager's active panel.
		/// </summary>
		public void ToggleActiveDockPanelCaptionVisible()
		{
			DockPanel dp = this.dockManager1.ActivePanel;
			if (dp != null)
			{
				SetDockPanelCaptionHidden(dp, !IsDockPanelCaptionHidden(dp));
			}
		}
		#endregion

		#region Time line key colours
		/// <summary>
		/// Colours of the key marks the time scaler draws per key kind, and of a selected key.
		/// </summary>
		public static Color positionKeyColor = Color.Gold;
		public static Color boneFrameKeyColor = Color.DodgerBlue;
		public static Color effectKeyColor = Color.MediumSeaGreen;
		public static Color specialKeyColor = Color.OrangeRed;
		public static Color selectedKeyColor = Color.White;
		#endregion
	}
}
