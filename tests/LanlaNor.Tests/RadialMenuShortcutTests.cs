using System.Collections;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The Show ... Radial Menu shortcuts: a key given in Edit > Customize opens the menu over the viewport.</summary>
    [Collection("GraphicWindow")]
    public class RadialMenuShortcutTests
    {
        /// <summary>A mouse event of the control at p, the screen pointer put there first (the menu picks by the pointer).</summary>
        internal static void Mouse(Control c, string name, MouseButtons button, Point p)
        {
            Cursor.Position = c.PointToScreen(p);
            ModelingCommandTests.Mouse(c, name, button, p.X, p.Y);
        }

        /// <summary>
        /// "Show Views Radial Menu" listed among the customizable tools and given F9: F9 held over
        /// the viewport opens the Views menu; the cursor moved right and the key let go runs the
        /// right-hand item (Soft Selection Window). Tapped, the menu stays; the cursor moved left
        /// and a left click runs the left-hand item (Object List Window) without the click
        /// deselecting the box; a right click closes the menu.
        /// </summary>
        [Fact]
        public void KeyOpensTheMenuAndKeyReleaseOrClickRunsTheItem()
        {
            AnimationDesignForm form = Designer.Start();
            AnimationDesignGraphicWindow gw = (AnimationDesignGraphicWindow)form.graphicWindow;
            ModelDesigner md = gw.modelDesigner;
            try
            {
                ArrayList lists = new ArrayList();
                gw.RetrieveAllTools(lists);
                ShortCutOperation tool = lists.Cast<ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>()).Single(t => t.toolName == "Show Views Radial Menu");
                tool.SetHotKeys(new ArrayList { Keys.F9 });
                DesignerFixture.Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
                DockPanel soft = DesignerFixture.Field<DockPanel>(form, "dockPanelSoftSelection"), list = DesignerFixture.Field<DockPanel>(form, "dockPanelObjectList");
                DockVisibility softBefore = soft.Visibility, listBefore = list.Visibility;
                Control view = gw.selectedPresentTarget.renderTarget;
                Point at = new Point(view.Width / 2, view.Height / 8);
                Mouse(view, "OnMouseMove", MouseButtons.None, at);

                StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                Assert.True(md.RadialMenuActivated);
                Mouse(view, "OnMouseMove", MouseButtons.None, new Point(at.X + 60, at.Y));
                StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                Assert.False(md.RadialMenuActivated);
                Assert.NotEqual(softBefore, soft.Visibility);

                Mouse(view, "OnMouseMove", MouseButtons.None, at);
                StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                Assert.True(md.RadialMenuActivated);
                Mouse(view, "OnMouseMove", MouseButtons.None, new Point(at.X - 60, at.Y));
                Mouse(view, "OnMouseDown", MouseButtons.Left, new Point(at.X - 60, at.Y));
                Mouse(view, "OnMouseUp", MouseButtons.Left, new Point(at.X - 60, at.Y));
                Assert.False(md.RadialMenuActivated);
                Assert.NotEqual(listBefore, list.Visibility);
                Assert.Contains(md.CharacterCurrent, md.AllSelectedCharacters.Cast<object>());

                StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                Mouse(view, "OnMouseDown", MouseButtons.Right, at);
                Mouse(view, "OnMouseUp", MouseButtons.Right, at);
                Assert.False(md.RadialMenuActivated);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// The Rendering menu's Wire Frame and Cull BackFacing items run their commands (looked up
        /// by name: the shading commands are the designer's own, Cull BackFacing's unchecked one is
        /// SetNoneCullingRenderMode): each picked by its key released over the item.
        /// </summary>
        [Fact]
        public void RenderingMenuItemsRunTheirCommands()
        {
            AnimationDesignForm form = Designer.Start();
            AnimationDesignGraphicWindow gw = (AnimationDesignGraphicWindow)form.graphicWindow;
            ModelDesigner md = gw.modelDesigner;
            try
            {
                ArrayList lists = new ArrayList();
                gw.RetrieveAllTools(lists);
                lists.Cast<ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>()).Single(t => t.toolName == "Show Rendering Radial Menu").SetHotKeys(new ArrayList { Keys.F9 });
                Control view = gw.selectedPresentTarget.renderTarget;
                Point at = new Point(view.Width / 2, view.Height / 2);
                foreach (string item in new[] { "Wire Frame", "Cull BackFacing", "Cull BackFacing" })
                {
                    Mouse(view, "OnMouseMove", MouseButtons.None, at);
                    StartInputTests.Key(form, "OnKeyDown", Keys.F9);
                    RadialMenuUnit rmu = md.radialMenuManager.CurrentRadialMenuUnit;
                    int index = rmu.radialMenuItems.Cast<RadialMenuUnit.RadialMenuItem>().ToList().FindIndex(i => i.lblText == item);
                    double angle = (int)rmu.radialMenuItemLayouts[index] * System.Math.PI / 4;
                    Mouse(view, "OnMouseMove", MouseButtons.None, new Point(at.X + (int)(60 * System.Math.Sin(angle)), at.Y - (int)(60 * System.Math.Cos(angle))));
                    StartInputTests.Key(form, "OnKeyUp", Keys.F9);
                    Assert.False(md.RadialMenuActivated);
                }
                Assert.True(DesignerFixture.Field<MenuItem>(form, "mnuModelingWireFrame").Checked);
                Assert.True(DesignerFixture.Field<MenuItem>(form, "mnuModelingCullNone").Checked);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
