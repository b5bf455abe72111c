using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        public partial class HotToolsUnit
        {
            private AnimationDesignGraphicWindow graphicWindow;
            // The hot tools list menu; item 0 is its fixed "Model Lock" entry, the tools follow.
            private ContextMenuStrip contextMenuStripRapidTools;
            private bool contextMenuStripRapidToolsIniDone;
            // Menu item to the tool it runs.
            private Hashtable tb_hotToolMenuStripItem_tool = new Hashtable();
            // Where and on which item the left button went down, for dragging items out.
            private Point mouseDownPt;
            private object mouseDownObj;
            public bool visible = true;

            public HotToolsUnit(AnimationDesignGraphicWindow graphicWindow)
            {
                this.graphicWindow = graphicWindow;
                this.contextMenuStripRapidTools = new ContextMenuStrip();
                this.contextMenuStripRapidTools.Items.Add(new ToolStripMenuItem("Model Lock"));
            }

            public void BuildMenuItemDraw()
            {
                AnimationDesignForm.BuildMenuItemDraw(this.contextMenuStripRapidTools);
            }

            public void Close()
            {
                this.contextMenuStripRapidTools.Close();
            }

            /// <summary>True while an item of the menu is highlighted.</summary>
            public bool HasSelectedMenu()
            {
                foreach (ToolStripItem item in this.contextMenuStripRapidTools.Items)
                {
                    if (item.Selected)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
