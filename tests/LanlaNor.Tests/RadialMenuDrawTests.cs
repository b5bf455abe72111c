/*
 * Sets the radial menu's colours and item gap in the Preference form on a fresh designer, opens
 * the menu in the UV window with a simulated Shift + right click and renders one frame. It then
 * reads what the render device recorded (label texts with positions, their colours, line colours)
 * to check the colours and layout. The menu item's static colours and gap are saved first and
 * restored in the finally block, so later tests in the collection see the values they started
 * with.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Edit > Preference > Colors: the radial menu's colours and item gap reach the open menu the viewport draws.</summary>
    [Collection("GraphicWindow")]
    public class RadialMenuDrawTests
    {
        /// <summary>
        /// Reaches private instance fields such as key_state_table and uvUnwrapForm as well as
        /// public ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Shift held or let go, as Mono's keyboard state gives it to Control.ModifierKeys.</summary>
        static void Shift(bool down)
        {
            Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            // The static Keyboard object of Mono's X11 backend holds a key state table indexed by
            // virtual key; the high bit 0x80 marks a key as down and 0 as up.
            object keyboard = x11.GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            ((byte[])keyboard.GetType().GetField("key_state_table", Any).GetValue(keyboard))[(int)Keys.ShiftKey] = (byte)(down ? 0x80 : 0);
        }

        /// <summary>
        /// Back, highlight back, fore and highlight fore colours and the item gap set in the
        /// Preference form and applied; the main radial menu opened in the UV window (Shift + right
        /// click) and the cursor moved to the right: the next frame draws each ring item's label in
        /// the fore colour on a box in the back colour, the item under the cursor (the right-hand
        /// one) in the highlight colours and the gap away from the dead zone round the centre.
        /// </summary>
        [Fact]
        public void OpenMenuIsDrawnInThePreferenceColours()
        {
            // Captured before the Preference form is applied, so the finally block can put them
            // back.
            Color back = RadialMenuUnit.RadialMenuItem.fixedBackColor, backLit = RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor;
            Color fore = RadialMenuUnit.RadialMenuItem.fixedForeColor, foreLit = RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor;
            int gap = RadialMenuUnit.RadialMenuItem.ItemGap;
            AnimationDesignForm form = Designer.Start();
            AnimationDesignGraphicWindow gw = (AnimationDesignGraphicWindow)form.graphicWindow;
            ModelDesigner md = gw.modelDesigner;
            try
            {
                // DoEvents lets the Preference form show, so OpenForms finds it; Single fails if
                // none or more than one is open.
                DesignerFixture.Field<MenuItem>(form, "mnuitemPreference").PerformClick();
                Application.DoEvents();
                PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
                try
                {
                    // Colour choices are held as label BackColor values; as the asserts below
                    // show, suffix 1 is the normal colour and suffix 2 the highlight colour.
                    DesignerFixture.Field<Label>(preference, "lblRadialMenuBackColor1").BackColor = Color.FromArgb(10, 20, 30);
                    DesignerFixture.Field<Label>(preference, "lblRadialMenuBackColor2").BackColor = Color.FromArgb(40, 50, 60);
                    DesignerFixture.Field<Label>(preference, "lblRadialMenuForeColor1").BackColor = Color.FromArgb(70, 80, 90);
                    DesignerFixture.Field<Label>(preference, "lblRadialMenuForeColor2").BackColor = Color.FromArgb(100, 110, 120);
                    DesignerFixture.Field<NumericUpDown>(preference, "nudRadialMenuItemGap").Value = 10;
                    DesignerFixture.Field<Button>(preference, "btnApply").PerformClick();
                }
                finally
                {
                    // Closed only if Apply did not already dispose it.
                    if (!preference.IsDisposed) preference.Close();
                }

                DesignerFixture.Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                // The box is selected and all its polygons flagged, so UV Map has faces to open
                // its window with.
                md.MergeCharacterSelection(new System.Collections.ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
                foreach (Polygon p in ((Component)md.CharacterCurrent.components[0]).ar_Polys) p.selected = true;
                DesignerFixture.Field<MenuItem>(form, "mnuPolygonUVMap").PerformClick();
                Application.DoEvents();
                // The UV window is reached through the operation's private field.
                UVUnwrapForm uv = (UVUnwrapForm)typeof(UVUnwrapOp).GetField("uvUnwrapForm", Any).GetValue(md.uvUnwrapOp);
                Point at = new Point(uv.ClientSize.Width / 2, uv.ClientSize.Height / 2);
                // The pointer is placed at the window's centre, since the menu picks items by the
                // pointer position.
                Cursor.Position = uv.PointToScreen(at);
                // Shift is held only for the right click and released in finally, so a failing
                // click cannot leave it down for later tests.
                Shift(true);
                try
                {
                    RadialMenuShortcutTests.Mouse(uv, "OnMouseDown", MouseButtons.Right, at);
                }
                finally
                {
                    Shift(false);
                }
                Assert.True(md.RadialMenuActivated);
                // Slots are eighths of a circle clockwise from the top (slot times pi/4): slot 2
                // is pi/2, so a move 60 pixels right lands on it.
                RadialMenuShortcutTests.Mouse(uv, "OnMouseMove", MouseButtons.None, new Point(at.X + 60, at.Y));

                form.Render();
                SlimDX.Direct3D9.Device device = gw.selectedPresentTarget.device;
                RadialMenuUnit rmu = md.radialMenuManager.CurrentRadialMenuUnit;
                Assert.Contains(2, rmu.radialMenuItemLayouts.Cast<int>());
                // The menu centre is converted into the viewport's client coordinates, where the
                // labels are drawn.
                Point centre = gw.selectedPresentTarget.renderTarget.PointToClient(uv.PointToScreen(at));
                for (int i = 0; i < rmu.radialMenuItems.Count; i++)
                {
                    string label = ((RadialMenuUnit.RadialMenuItem)rmu.radialMenuItems[i]).lblText;
                    int slot = (int)rmu.radialMenuItemLayouts[i];
                    // The index into Texts is also the index into TextColors.
                    int drawn = device.Texts.FindIndex(t => t.Key == label);
                    Assert.True(drawn > -1, label);
                    Assert.Equal((slot == 2 ? Color.FromArgb(100, 110, 120) : Color.FromArgb(70, 80, 90)).ToArgb(), device.TextColors[drawn].ToArgb());
                    // Expected x is the centre plus 20 scaled and truncated, plus the gap of 10
                    // scaled and rounded; with a scale of 1.5 that is 30 + (int)15.5 = 45 pixels
                    // right of the centre.
                    if (slot == 2) Assert.Equal(centre.X + (int)(20 * RadialMenuUnit.RadialMenuScaleSet) + (int)(10 * RadialMenuUnit.RadialMenuScaleSet + 0.5f), device.Texts[drawn].Value.X);
                }
                // The item boxes are drawn with lines, so both back colours must show among the
                // line colours.
                Assert.Contains(Color.FromArgb(10, 20, 30).ToArgb(), device.LineColors.Select(c => c.ToArgb()));
                Assert.Contains(Color.FromArgb(40, 50, 60).ToArgb(), device.LineColors.Select(c => c.ToArgb()));
                // A second right click closes the open menu.
                RadialMenuShortcutTests.Mouse(uv, "OnMouseDown", MouseButtons.Right, at);
                Assert.False(md.RadialMenuActivated);
            }
            finally
            {
                // The form is closed before the statics are restored.
                Designer.Close(form);
                RadialMenuUnit.RadialMenuItem.fixedBackColor = back;
                RadialMenuUnit.RadialMenuItem.fixedHighlightBackColor = backLit;
                RadialMenuUnit.RadialMenuItem.fixedForeColor = fore;
                RadialMenuUnit.RadialMenuItem.fixedHighlightForeColor = foreLit;
                RadialMenuUnit.RadialMenuItem.ItemGap = gap;
            }
        }
    }
}
