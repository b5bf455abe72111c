/*
 * Helpers for the menu look: ReplaceMenuToolStripSeparators swaps every ToolStripSeparator in a
 * ContextMenuStrip tree for an ExtendedToolStripSeparator in the same position. The renderers and
 * colour tables set highlight, separator and arrow colours, most of them read from GraphicForm
 * static properties. NewColourRenderer is the renderer MenuStripConvertUnit gives to the strips it
 * builds.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public class MenusUtil
    {
        /// <summary>
        /// Rebuilds the top level first, then the tree level by level: menuItems holds one level's
        /// non-separator items, and their non-separator children are gathered into the next level.
        /// For example, [A, sep, B] becomes [A, new sep, B]; if A holds [C, sep] it becomes [C, new
        /// sep], and the next level is [C]. The loop ends at a level with no non-separator items. A
        /// second call replaces the new separators again, since they are ToolStripSeparator too.
        /// </summary>
        public static void ReplaceMenuToolStripSeparators(ContextMenuStrip menuStrip)
        {
            ArrayList menuItems = new ArrayList();
            ArrayList menuItemContainers = new ArrayList() ;
            bool[]separatorItems = new bool[menuStrip.Items.Count];
            // The items are copied out first because the loop below clears and refills the
            // collection it would otherwise be indexing.
            ToolStripItem[] tsisOriginal = new ToolStripItem[menuStrip.Items.Count];

            for (int i = 0; i < menuStrip.Items.Count; i++)
            {
                tsisOriginal[i] = menuStrip.Items[i];

                ToolStripItem tsi = menuStrip.Items[i];
                if (tsi is ToolStripSeparator)
                {
                    separatorItems[i] = true;
                }
                else
                {
                    menuItems.Add(tsi);    
                }

            }
            // The original non-separator items are added back below in their old positions, so
            // only the separators change.
            menuStrip.Items.Clear();

            for (int i = 0; i < tsisOriginal.Length; i++)
            {
                if (separatorItems[i])
                    menuStrip.Items.Add(new ExtendedToolStripSeparator());
                else
                    menuStrip.Items.Add(tsisOriginal[i]);
            }

            while (menuItems.Count > 0)
            {
                ArrayList temp = new ArrayList();
                foreach (ToolStripItem tsi in menuItems)
                {
                    if ((tsi is ToolStripSeparator) == false)
                    {
                        if (tsi is ToolStripMenuItem)
                        {
                            ToolStripMenuItem tsmi = (ToolStripMenuItem)tsi;
                            ArrayList dropDownItems = new ArrayList();
                            // Per-item flags and snapshot, indexed like DropDownItems, so
                            // positions survive the clear and refill.
                            bool[] separatorDropDownItems = new bool[tsmi.DropDownItems.Count];
                            ToolStripItem[] dropDownItemsOriginal = new ToolStripItem[tsmi.DropDownItems.Count];
                            bool changed = false;

                            for (int j = 0; j <tsmi.DropDownItems.Count; j++)
                            {
                                dropDownItemsOriginal[j] = tsmi.DropDownItems[j];

                                ToolStripItem tsiDropDown = tsmi.DropDownItems[j];

                                if (tsiDropDown is ToolStripSeparator)
                                {
                                    separatorDropDownItems[j] = true;
                                    changed = true;
                                }
                                else
                                {
                                    // Children are collected whether or not this drop-down is
                                    // rebuilt, so deeper levels are still visited.
                                    temp.Add(tsiDropDown); 
                                }
                            }
                            // A drop-down with no separators is left untouched.
                            if (changed)
                            {
                                tsmi.DropDownItems.Clear();

                                for (int j = 0; j < dropDownItemsOriginal.Length; j++)
                                {
                                    if (separatorDropDownItems[j])
                                        tsmi.DropDownItems.Add(new ExtendedToolStripSeparator());
                                    else
                                        tsmi.DropDownItems.Add(dropDownItemsOriginal[j]);
                                }
                            }

                        }
                    }
                }   
                menuItems = temp;
            }
        }
        /// <summary>
        /// Professional renderer whose colours come from MyColours; arrows are drawn white when
        /// GraphicForm.IsDarkScheme_MenuArrow is set, and in the default colour otherwise.
        /// </summary>
        public class NewColourRenderer : ToolStripProfessionalRenderer
        {

            public NewColourRenderer()
                : base(new MyColours())
            {

            }
            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                if (GraphicForm.IsDarkScheme_MenuArrow)
                {
                    e.ArrowColor = Color.White;
                }

                ToolStripMenuItem tsmi = e.Item as ToolStripMenuItem;

                base.OnRenderArrow(e);

            }
        }
      
        /// <summary>
        /// Selected and pressed states use one highlight colour for both gradient ends, so no
        /// gradient shows. Both separator colours equal the normal menu background, so the
        /// renderer's own separator lines blend into it.
        /// </summary>
        private class MyColours : ProfessionalColorTable
        {
            public override Color MenuItemSelected
            {
                get
                {
                    return  GraphicForm.MnuStripItemHighlightColor;
                }
            }
            public override Color MenuItemSelectedGradientBegin
            {
                get
                {
                    return GraphicForm.MnuStripItemHighlightColor;
                }
            }

            public override Color MenuItemSelectedGradientEnd
            {
                get
                {
                    return GraphicForm.MnuStripItemHighlightColor;
                }
            }

            public override Color MenuItemPressedGradientBegin
            {
                get
                {
                    return GraphicForm.MnuStripItemHighlightColor;
                }
            }

            public override Color MenuItemPressedGradientEnd
            {
                get
                {
                    return GraphicForm.MnuStripItemHighlightColor;
                }
            }
            public override Color SeparatorDark
            {
                get
                {
                    return GraphicForm.MenuItemNormalBackColor;
                }
            }
            public override Color SeparatorLight
            {
                get
                {
                    return GraphicForm.MenuItemNormalBackColor;
                }
            }
        }
        /// <summary>
        /// Same five overrides with fixed system colours instead of GraphicForm values; separators
        /// keep the base table's colours.
        /// </summary>
        private class MyColours_Old : ProfessionalColorTable
        {
            public override Color MenuItemSelected
            {
                get
                {
                    return Color.LightSkyBlue;
                }
            }
            public override Color MenuItemSelectedGradientBegin
            {
                get
                {
                    return Color.DarkCyan;
                }
            }

            public override Color MenuItemSelectedGradientEnd
            {
                get
                {
                    return Color.Cyan;
                }
            }

            public override Color MenuItemPressedGradientBegin
            {
                get
                {
                    return Color.Cyan;
                }
            }

            public override Color MenuItemPressedGradientEnd
            {
                get
                {
                    return Color.Cyan;
                }
            }
        }

        /// <summary>
        /// Draws every arrow red and leaves all other drawing to the base renderer.
        /// </summary>
        public class CustomArrowRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
            {
                e.ArrowColor = Color.Red;

                ToolStripMenuItem tsmi = e.Item as ToolStripMenuItem;
                base.OnRenderArrow(e);

            }
        }

        public class NewColourRenderer_Light : ToolStripProfessionalRenderer
        {

            /// <summary>
            /// Uses the light colour table; arrows and separators keep the base renderer's
            /// defaults.
            /// </summary>
            public NewColourRenderer_Light()
                : base(new MyColours_Light())
            {

            }
        }

        /// <summary>
        /// The light table uses MnuStripItemHighlightColor_Light for the plain selected colour and
        /// MnuStripMainItemHighlightColor_Light for both gradient ends of the selected and pressed
        /// states.
        /// </summary>
        private class MyColours_Light : ProfessionalColorTable
        {
            public override Color MenuItemSelected
            {
                get
                {
                    return GraphicForm.MnuStripItemHighlightColor_Light;
                }
            }
            public override Color MenuItemSelectedGradientBegin
            {
                get
                {
                    return GraphicForm.MnuStripMainItemHighlightColor_Light;
                }
            }

            public override Color MenuItemSelectedGradientEnd
            {
                get
                {
                    return GraphicForm.MnuStripMainItemHighlightColor_Light;
                }
            }

            public override Color MenuItemPressedGradientBegin
            {
                get
                {
                    return GraphicForm.MnuStripMainItemHighlightColor_Light;
                }
            }

            public override Color MenuItemPressedGradientEnd
            {
                get
                {
                    return GraphicForm.MnuStripMainItemHighlightColor_Light;
                }
            }
        }
    }
 
}
