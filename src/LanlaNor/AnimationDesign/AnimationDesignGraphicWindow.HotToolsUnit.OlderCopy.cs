/*
 * Lets the user reorder the rapid-tools context menu by dragging one item onto another, with the
 * first item pinned in place. It also hands out the tool tied to a menu item, removing that item
 * from both the table and the menu.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data;

using SlimDX;
using SlimDX.Direct3D9;


namespace LanlaNor.AnimationDesign
{
	public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
	{

		public partial class HotToolsUnit
		{
			private void HotToolMenuStripItem_DragDrop(object sender, DragEventArgs e)
			{
				// Dropping onto the first item does nothing.
				if (sender == this.contextMenuStripRapidTools.Items[0])  //Model Lock
					return;

				ToolStripMenuItem selectedHotToolMenuStripItem =
						(ToolStripMenuItem)e.Data.GetData(typeof(ToolStripMenuItem));

				if (selectedHotToolMenuStripItem != null &&
						selectedHotToolMenuStripItem != sender)
				{
					// Both indexes come from reference scans. -1 means the item is not in this
					// menu.
					int sourceIndex = -1;
					for (int i = 0; i < this.contextMenuStripRapidTools.Items.Count; i++)
		                if(contextMenuStripRapidTools.Items[i] == selectedHotToolMenuStripItem)
		                {
							sourceIndex = i;
						    break;
						}

					if (sourceIndex > -1)
					{
						int destinationIndex = -1;
						for (int i = 0; i < this.contextMenuStripRapidTools.Items.Count; i++)
							if(contextMenuStripRapidTools.Items[i] == sender)
							{
								destinationIndex = i;
								break;
							}

						if (destinationIndex > -1 && sourceIndex != destinationIndex &&
								destinationIndex > 0)  //Do not allow item to be relocated before 'Model Lock'
		                {
							// Remove shifts later items up before Insert uses the old target
							// index. With [Model Lock, A, B, C, D], dropping A (1) on C (3) gives
							// [Model Lock, B, C, A, D], while dropping C on A gives [Model Lock,
							// C, A, B, D].
							this.contextMenuStripRapidTools.Items.Remove(
									(ToolStripItem)selectedHotToolMenuStripItem);
							this.contextMenuStripRapidTools.Items.Insert(destinationIndex,
									(ToolStripItem)selectedHotToolMenuStripItem);
						}
					}
				}
			}


			internal object GetTool(
					ToolStripMenuItem tsi)
			{
				object tool = this.tb_hotToolMenuStripItem_tool[tsi];
				// Only a non-null tool causes the table entry and the menu item to be removed.
				// Otherwise null is returned and nothing changes.
				if (tool != null)
				{
					this.tb_hotToolMenuStripItem_tool.Remove(tsi);
	                this.contextMenuStripRapidTools.Items.Remove(tsi);
					return tool;
				}
				return null;
			}
		}

	}
}
