using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm
	{
		/// <summary>The animation speed track bar (read and set by the graphic window).</summary>
		public TrackBar TrackBarSpeed
		{
			get { return this.trackBarSpeed; }
		}

		/// <summary>Brings the visible temporary popups above the viewports; true when one was shown.</summary>
		public bool BringPopupControlsToFront()
		{
			bool any = false;
			foreach (Control c in new Control[] { this.undoRedoControl, this.singleInputControl, this.axisInputControl })
			{
				if (c != null && c.Visible)
				{
					c.BringToFront();
					any = true;
				}
			}
			return any;
		}

		/// <summary>Re-applies the dock panel caption fonts for the current GUI scale or the user's font.</summary>
		public void RefreshTextScale()
		{
			if (this.DockPanelCaptionFontUsingGUIScale)
				this.SetDockPanelCaptionFontBaseOnGUIScale();
			else
				this.SetDockPanelCaptionFontUserSetting(this.DockPanelFont_Cust, true);
		}

		/// <summary>Sets the scaled font on the form so the controls that keep the ambient font follow it.</summary>
		public void SetControlFontCascade()
		{
			this.Font = new Font(My3DUtil.defaultFontFamilyName, My3DUtil.GUIScale * My3DUtil.defaultFontSize, this.Font.Style);
		}

		/// <summary>With window docking disabled, the dock panels can neither be redocked nor floated.</summary>
		public void UpdateOnWindowDockingDisabledChanged()
		{
			bool allowed = !AnimationDesignGraphicWindow.WindowDockingDisabled;
			foreach (DockPanel dp in this.dockManager1.Panels)
			{
				dp.Options.AllowDockLeft = dp.Options.AllowDockRight = dp.Options.AllowDockTop =
					dp.Options.AllowDockBottom = dp.Options.AllowDockFill = dp.Options.AllowFloating = allowed;
			}
		}

		/// <summary>The file of the docking layout (the user default one or the current one).</summary>
		public static string GetDockingFileName(bool asDefault)
		{
			return GetCustomSettinsFolderPath() + (asDefault ? @"\DockingSettings_Default.xml" : @"\DockingSettings.xml");
		}

		/// <summary>Saves the docking layout of the panels.</summary>
		public void SaveDockingSettingsGeneral(bool asDefault)
		{
			this.dockManager1.SaveLayoutToXml(GetDockingFileName(asDefault));
		}

		/// <summary>Rebuilds the docking layout from a saved one.</summary>
		public void ResetDocking(System.IO.Stream dockInfStreamIn)
		{
			this.dockManager1.RestoreLayoutFromStream(dockInfStreamIn);
		}

		/// <summary>Opens the window list at the mouse.</summary>
		public void ShowWindowListPopup()
		{
			this.popupControlContainerWindowList.ShowPopup(Control.MousePosition);
		}
	}
}
