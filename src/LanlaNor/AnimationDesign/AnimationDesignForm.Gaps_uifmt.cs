using System;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignForm
	{
		/// <summary>
		/// True unless a full (Pro or above) licence is confirmed. The licence stand-in
		/// (Rocket3DAuth) confirms none, so the Pro features stay closed.
		/// </summary>
		public static bool IsNotFullV3DF
		{
			get { return true; }
		}

		/// <summary>
		/// A context menu strip in the program's colours copying the given menu (clicks go to the
		/// original items); the converting unit is handed back for later check-state updates.
		/// </summary>
		public static ContextMenuStrip CreateReplacementContextMenuStrip(AnimationDesignForm mainForm, object menuSrc, out MenuStripConvertUnit menuStripConvertUnit)
		{
			menuStripConvertUnit = new MenuStripConvertUnit(mainForm, menuSrc, new System.Collections.ArrayList(), new System.Collections.ArrayList());
			return menuStripConvertUnit.contextMenuStrip;
		}

		/// <summary>The "Save Selected" item of the file menu, for commands that save the selected objects.</summary>
		internal MenuItem MenuSaveModelSceneSelected
		{
			get { return this.mnuSaveModelSceneSelected; }
		}

		/// <summary>Shows the name and description of the tool the visual tool button stands for.</summary>
		private void mnuVisualToolButton_Help_Click(object sender, EventArgs e)
		{
			ITool t = this.VisualToolButtonMenuTool;
			if (t != null)
			{
				MessageBox.Show(t.GetDescription(), t.GetToolDisplayText(), MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Pops up the symmetry cut commands (the items of the Symmetry Cut menu after the list
		/// entry) at the cursor.
		/// </summary>
		public void ShowSymmetryCutPopup()
		{
			ContextMenu popup = new ContextMenu();
			foreach (MenuItem mi in this.menuItem65.MenuItems)
			{
				if (mi == this.mnuSymmetryCutList || (popup.MenuItems.Count == 0 && mi.Text == "-"))
				{
					continue;
				}
				popup.MenuItems.Add(mi.CloneMenu());
			}
			popup.Show(this, this.PointToClient(Cursor.Position));
		}
	}
}
