using System;
using System.Windows.Forms;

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
	}
}
