/*
 * Drives the input and display options of Edit > Preference from end to end. Each test starts its
 * own designer form, ticks the named check boxes or radio buttons in the dialog through reflection
 * and presses Apply. It then replays mouse and key events on the selected viewport and checks the
 * selection, tool, snapping or camera state that results. Screen points come from projecting world
 * points of a 100-unit box seen from the top, so the projection follows whatever camera is current
 * when it is called. Each finally closes the form and writes back the static option members the
 * dialog set, so later tests in the GraphicWindow collection start from those values.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Edit > Preference's input and display options: set and applied in the dialog, then used.</summary>
    [Collection("GraphicWindow")]
    public class PreferenceInputOptionTests
    {
        /// <summary>
        /// Reaches the dialog's private control fields and Control's protected event methods, which
        /// are instance members that may be non-public.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Runs the named menu item's Click through PerformClick, so its handler runs as it would
        /// for a user's click.
        /// </summary>
        static void Menu(AnimationDesignForm form, string item) { DesignerFixture.Field<MenuItem>(form, item).PerformClick(); }

        /// <summary>Edit > Preference, the named check boxes and radio buttons set, Apply.</summary>
        static void ApplyPreference(AnimationDesignForm form, params string[] checkedBoxes)
        {
            Menu(form, "mnuitemPreference");
            // Lets the messages from opening the dialog be processed before the open forms are
            // searched.
            Application.DoEvents();
            // Single throws when no PreferenceForm is open or when more than one is, so a dialog
            // left open by an earlier step fails the test here.
            Form preference = Application.OpenForms.OfType<PreferenceForm>().Single();
            foreach (string name in checkedBoxes)
            {
                // Each name must be a field of PreferenceForm. For an unknown name GetField
                // returns null and GetValue throws.
                object box = typeof(PreferenceForm).GetField(name, Any).GetValue(preference);
                // Anything that is not a CheckBox is cast to RadioButton, so only those two
                // control types may be named.
                if (box is CheckBox) ((CheckBox)box).Checked = true; else ((RadioButton)box).Checked = true;
            }
            ((Button)typeof(PreferenceForm).GetField("btnApply", Any).GetValue(preference)).PerformClick();
        }

        /// <summary>
        /// The designer behind the form's graphic window. The cast requires that window to be an
        /// AnimationDesignGraphicWindow.
        /// </summary>
        static ModelDesigner Md(AnimationDesignForm form) { return ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner; }

        /// <summary>
        /// The control of the selected viewport, which receives every replayed mouse event.
        /// </summary>
        static Control View(AnimationDesignForm form) { return form.graphicWindow.selectedPresentTarget.renderTarget; }

        /// <summary>
        /// Projects a world point to pixel coordinates of the selected viewport, using the camera
        /// as it stands at the moment of the call.
        /// </summary>
        static Vector2 Screen(AnimationDesignForm form, Vector3 world) { return form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(world); }

        static void Mouse(AnimationDesignForm form, string name, MouseButtons button, Vector2 p)
        {
            ModelingCommandTests.Mouse(View(form), name, button, p.X, p.Y);
        }

        /// <summary>
        /// Replays a left-button drag in steps rather than as a single jump.
        /// </summary>
        static void Drag(AnimationDesignForm form, Vector2 from, Vector2 to)
        {
            Mouse(form, "OnMouseDown", MouseButtons.Left, from);
            // Moves at a quarter, half, three quarters and the full way. For example, a drag from
            // (0,0) to (40,0) passes through x = 10, 20, 30 and 40.
            for (int i = 1; i <= 4; i++) Mouse(form, "OnMouseMove", MouseButtons.Left, from + (to - from) * (i / 4f));
            Mouse(form, "OnMouseUp", MouseButtons.Left, to);
        }

        static void Click(AnimationDesignForm form, Vector2 p)
        {
            // Puts the system cursor over the same point in screen coordinates, so the cursor
            // position and the event coordinates agree.
            Cursor.Position = View(form).PointToScreen(new System.Drawing.Point((int)p.X, (int)p.Y));
            Application.DoEvents();
            // A move with no button held comes before the press, so the viewport has tracked the
            // cursor to the point it is clicked at.
            Mouse(form, "OnMouseMove", MouseButtons.None, p);
            Mouse(form, "OnMouseDown", MouseButtons.Left, p);
            Mouse(form, "OnMouseUp", MouseButtons.Left, p);
        }

        /// <summary>A 100-unit box from Geometry > Create > Box, selected, seen from the top.</summary>
        static CharacterHolder BoxFromTheTop(AnimationDesignForm form)
        {
            // Body mode is set first so the create command makes a whole object. The new box
            // becomes CharacterCurrent.
            Md(form).SetObjectMode(ModelDesigner.ObjectMode.body);
            Menu(form, "mnuCreateBox");
            Md(form).CharacterCurrent.Selected = true;
            // Top view plus a render fix the camera that later Screen calls project with.
            Menu(form, "mnuTopView");
            form.Render();
            return Md(form).CharacterCurrent;
        }

        static void Type(NumericalTextBox box, float value)
        {
            // A box that takes pure numbers gets the plain float text; any other box gets the unit
            // string. Return commits the value, so -300 typed into the Y move offset becomes the
            // move.
            box.txt.Text = box.pureNumericalOnly ? value.ToString() : My3DUtil.ConvertFloatValueToUnitString(value, -1);
            StartInputTests.Key(box.txt, "OnKeyDown", Keys.Return);
        }

        static int SelectedFaces(CharacterHolder ch)
        {
            // Counts only the selected polygons of the box's first component.
            return ((Component)ch.components[0]).ar_Polys.Cast<Polygon>().Count(p => p.selected);
        }

        /// <summary>
        /// Options 1: with soft selection linked to its window, Selection > Soft Selection Enabled
        /// shows the window and turning it off hides it; with LeftToRight window selection a
        /// marquee dragged rightwards over half the top face picks nothing (inside only) and the
        /// same marquee dragged leftwards picks the face it crosses.
        /// </summary>
        [Fact]
        public void SoftSelectionWindowLinkAndMarqueeDirection()
        {
            // A fresh form per test keeps objects and modes from other tests out of this one.
            AnimationDesignForm form = Designer.Start();
            try
            {
                ApplyPreference(form, "cbxLinkSoftSelectionEnabledAndSoftSelectionWindowVisibled", "rdbSqareMarqueeLeftToRight");
                DockPanel panel = DesignerFixture.Field<DockPanel>(form, "dockPanelSoftSelection");
                // The window is hidden first, so the first toggle has to show it.
                if (panel.Visibility != DockVisibility.Hidden) form.ToggleSoftSelectionWindowVisible(false);
                Menu(form, "mnuSoftSelectionEnabled");
                Assert.Equal(DockVisibility.Visible, panel.Visibility);
                Menu(form, "mnuSoftSelectionEnabled");
                Assert.Equal(DockVisibility.Hidden, panel.Visibility);

                CharacterHolder box = BoxFromTheTop(form);
                Md(form).SetObjectMode(ModelDesigner.ObjectMode.polygon);
                // a and b are opposite corners of the top face, which lies at y = 50.
                Vector2 a = Screen(form, new Vector3(-50, 50, -50)), b = Screen(form, new Vector3(50, 50, 50));
                // min sits 10 pixels outside the smaller corner and mid is the face centre. The
                // first marquee therefore holds only part of the top polygon, so inside-only picks
                // nothing.
                Vector2 min = new Vector2(Math.Min(a.X, b.X) - 10, Math.Min(a.Y, b.Y) - 10), mid = (a + b) * 0.5f;
                Drag(form, min, mid);
                Assert.Equal(0, SelectedFaces(box));
                // Covers the same rectangle but is dragged from its right edge to its left, which
                // switches to crossing and picks the face it overlaps.
                Drag(form, new Vector2(mid.X, min.Y), new Vector2(min.X, mid.Y));
                Assert.True(SelectedFaces(box) > 0);
            }
            finally
            {
                Designer.Close(form);
                // These options live in static members that outlive the form, so they are set back
                // here.
                AnimationDesignGraphicWindow.LinkSoftSelectionEnabledAndSoftSelectionWindowVisibled = false;
                SquareVertexSelection.DefaultBehaviour = true;
                SquareVertexSelection.LeftToRightWindow = false;
            }
        }

        /// <summary>
        /// Options 2, Selection: with the keyless contextual operator a second click on the
        /// selected face deselects it; with Multi-Selection turned off on mode change, Edge Mode
        /// unticks Multi-Selection; with paint select on the left button, a Brushes drag selects
        /// the vertices it passes; with retopo reference objects in the occlusion, a click on a
        /// face under a reference object's surface picks nothing.
        /// </summary>
        [Fact]
        public void ContextualClickAndMultiSelectionOffOnModeChange()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ApplyPreference(form, "cbxUseKeylessContextualSelectionOperator", "cbxMultiSelectionTurnedOffOnModeChanged",
                    "cbxOcclusionSelectionSnappingIncludeRetopoReferenceObjects", "cbxSwitchPaintSelectFromMMBToLMB");
                CharacterHolder box = BoxFromTheTop(form);
                Md(form).SetObjectMode(ModelDesigner.ObjectMode.polygon);
                // (35, 50, -35) lies on the top face of the box, whose corners run from -50 to 50.
                Vector2 top = Screen(form, new Vector3(35, 50, -35));   // off the manipulator at its centre
                Click(form, top);
                Assert.Equal(1, SelectedFaces(box));
                System.Threading.Thread.Sleep(600);   // no double click
                Click(form, top);
                Assert.Equal(0, SelectedFaces(box));

                MenuItem multi = DesignerFixture.Field<MenuItem>(form, "mnuStreamLineEngineMultiSelection");
                // Multi-Selection is switched on first, so the change to Edge Mode has something
                // to turn off.
                if (!multi.Checked) multi.PerformClick();
                Assert.True(multi.Checked);
                Menu(form, "mnuSetEdgeMode");
                Assert.False(multi.Checked);

                // Brushes with paint select on the left button: a drag over a corner selects the vertices under the brush
                Md(form).SetObjectMode(ModelDesigner.ObjectMode.vertex);
                Menu(form, "mnuBrushes");
                Vector2 corner = Screen(form, new Vector3(50, 50, 50));
                // Drags six pixels across the projected corner at (50,50,50). The corner counts as
                // brushed only if its weight ends at 1.
                Drag(form, corner - new Vector2(3, 3), corner + new Vector2(3, 3));
                Menu(form, "mnuBrushes");
                Assert.Contains(((Component)box.components[0]).ar_Vertexs.Cast<Vertex>(), v => BaseVertex.ComputeWorldPosition(v) == new Vector3(50, 50, 50) && v.weight == 1f);

                // a second box 300 below the first, which becomes a retopo reference: its top face hides the lower box's
                Md(form).SetObjectMode(ModelDesigner.ObjectMode.body);
                // The first box is deselected so that the new box alone is selected and moved.
                box.Selected = false;
                Menu(form, "mnuCreateBox");
                CharacterHolder lower = Md(form).CharacterCurrent;
                lower.Selected = true;
                // A Y offset of -300 puts the lower box's top face at y = -250. The upper box then
                // sits between that face and the top-view camera.
                Type(Md(form).transformManager.manipulationInputControl.ntxtYOffsetMove, -300f);
                // The upper box becomes a retopo reference, and the occlusion option includes such
                // objects when picking.
                Md(form).sceneExplorerControl.AddRetopoRefernceObjects(new System.Collections.ArrayList { box });
                Md(form).SetObjectMode(ModelDesigner.ObjectMode.polygon);
                form.Render();
                System.Threading.Thread.Sleep(600);
                // (35, -250, -35) is on the lower box's top face, straight under the upper box's
                // face, so the click has to be occluded and select nothing.
                Click(form, Screen(form, new Vector3(35, -250, -35)));
                Assert.Equal(0, SelectedFaces(lower));
            }
            finally
            {
                Designer.Close(form);
                AnimationDesignGraphicWindow.UseKeylessContextualSelectionOperator = false;
                ModelDesigner.MultiSelectionTurnedOffOnModeChanged = false;
                ModelDesigner.OcclusionSelectionSnappingIncludeRetopoReferenceObjects = false;
                ModelDesigner.SwitchPaintSelectFromMMBToLMB = false;
            }
        }

        /// <summary>
        /// Options 2, Modeling: Vertex Mode pressed again goes back to the mode before it; a right
        /// press during a scale manipulator drag puts the box back; Escape on a Move tool started
        /// over Draw Mesh brings Draw Mesh back; Space held takes snapping off.
        /// </summary>
        [Fact]
        public void ModeToggleRightButtonCancelToolDropAndSpaceSnapping()
        {
            AnimationDesignForm form = Designer.Start();
            ModelDesigner md = Md(form);
            try
            {
                ApplyPreference(form, "cbxAllowSuobjectTypeHotkeyToggleBetweenPreviousType", "cbxRMBActionCancelEnabled",
                    "cbxDropStreamLineToolByKeyWillActivateLastStreamLineTool", "cbxDisableSnappingBySpace");
                Menu(form, "mnuSetPolygonMode");
                // Polygon mode, then Vertex Mode twice: the second press toggles back to the mode
                // before it.
                Menu(form, "mnuSetVertexMode");
                Menu(form, "mnuSetVertexMode");
                Assert.Equal(ModelDesigner.ObjectMode.polygon, md.CurrentObjectMode);

                CharacterHolder box = BoxFromTheTop(form);
                md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
                // All faces are selected so the scale drag acts on the whole box.
                Menu(form, "mnuSelectAll");
                Menu(form, "mnuScaleManipulator");
                form.Render();
                ScaleGismo gismo = md.transformManager.scaleGismo;
                Vector2 centre = DesignerFixture.Field<Vector2>(gismo, "screenCenterPos");
                Vector3[] x = (Vector3[])DesignerFixture.Field<System.Collections.ArrayList>(gismo, "arXYZDirectionPts")[0];
                // Places p at the centre plus the mean of the X axis' third and fourth points,
                // with their Y flipped, which puts it on the X handle.
                Vector2 p = centre + new Vector2(x[2].X + x[3].X, -x[2].Y - x[3].Y) * 0.5f;
                Mouse(form, "OnMouseMove", MouseButtons.None, p);
                Mouse(form, "OnMouseDown", MouseButtons.Left, p);
                // Four 10-pixel moves right with the left button held scale the box along X while
                // the drag is live. A width above 101 shows the scale took effect before the
                // cancel.
                for (int k = 1; k <= 4; k++) Mouse(form, "OnMouseMove", MouseButtons.Left, p + new Vector2(10 * k, 0));
                Vector3[] w = ((Component)box.components[0]).ar_Vertexs.Select(v => BaseVertex.ComputeWorldPosition(v)).ToArray();
                Assert.True(w.Max(v => v.X) - w.Min(v => v.X) > 101f);
                // A right press and release during the drag cancel it. The left release that
                // follows must not commit the scale, so the width returns to 100 within two
                // decimals.
                Mouse(form, "OnMouseDown", MouseButtons.Right, p + new Vector2(40, 0));
                Mouse(form, "OnMouseUp", MouseButtons.Right, p + new Vector2(40, 0));
                Mouse(form, "OnMouseUp", MouseButtons.Left, p + new Vector2(40, 0));
                // Single also checks that the cancel left exactly one object.
                box = md.AllCharacters.Cast<CharacterHolder>().Single();   // the undo keeps objects as copies
                w = ((Component)box.components[0]).ar_Vertexs.Select(v => BaseVertex.ComputeWorldPosition(v)).ToArray();
                Assert.Equal(100f, w.Max(v => v.X) - w.Min(v => v.X), 2);
                Menu(form, "mnuMoveManipulator");

                Menu(form, "mnuDrawMesh");
                Assert.True(md.streamLineEngine.IsDrawMeshToolActivated);
                CheckBox move = DesignerFixture.Field<PolygonModControl>(form, "polygonModControl").cbxMove;
                // Starts Move over the active Draw Mesh through the check box's protected OnClick,
                // the path a user's click takes.
                typeof(Control).GetMethod("OnClick", Any).Invoke(move, new object[] { EventArgs.Empty });
                Assert.Equal("Move", md.streamLineEngine.activatedStrlTool.idName);
                // One Escape drops Move and, with the option set, brings Draw Mesh back.
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);
                StartInputTests.Key(form, "OnKeyUp", Keys.Escape);
                Assert.True(md.streamLineEngine.IsDrawMeshToolActivated);
                StartInputTests.Key(form, "OnKeyDown", Keys.Escape);
                StartInputTests.Key(form, "OnKeyUp", Keys.Escape);

                // Snapping is turned on from the bottom bar. Space held switches it off only while
                // the key is down, and the release restores it.
                DesignerFixture.Field<ModellingControlBottomBar>(form, "modellingControlBottomBar").SetSnappingEnabled(true);
                Assert.True(md.snappingManager.SnappingEnabled);
                StartInputTests.Key(form, "OnKeyDown", Keys.Space);
                Assert.False(md.snappingManager.SnappingEnabled);
                StartInputTests.Key(form, "OnKeyUp", Keys.Space);
                Assert.True(md.snappingManager.SnappingEnabled);
            }
            finally
            {
                Designer.Close(form);
                ModelDesigner.AllowSuobjectTypeHotkeyToggleBetweenPreviousType = false;
                ModelDesigner.RMBActionCancelEnabled = false;
                AnimationDesignGraphicWindow.DropStreamLineToolByKeyWillActivateLastStreamLineTool = false;
                ModelDesigner.DisableSnappingBySpace = false;
            }
        }

        /// <summary>
        /// Options 2, Viewport Navigation: with Key+NMB pan, Alt held and the cursor moved with no
        /// button pans the view; Snap View (Shift+Space) leaves the view it sets free to rotate
        /// while the lock is ignored there, and takes the workplane's axes for the navigation
        /// space while the workplane is visible, the world's when it is hidden.
        /// </summary>
        [Fact]
        public void KeyPanAndSnapViewOptions()
        {
            AnimationDesignForm form = Designer.Start();
            AbstractGraphicWindow.PresentTarget ptv = form.graphicWindow.selectedPresentTarget;
            try
            {
                ApplyPreference(form, "cbxKeyNMBPanView", "cbxOrthographicRotationLocked", "cbxIgnoreDirectionalOrthographicViewRotationLockedInSnapView",
                    "cbxAutoChangeViewNavigationSpaceBaseOnWorkplaneVisible");
                // The cursor is parked at the viewport centre before Alt goes down, so the moves
                // that follow are measured from there.
                Vector2 c = new Vector2(View(form).Width / 2, View(form).Height / 2);
                Mouse(form, "OnMouseMove", MouseButtons.None, c);
                Vector3 eye = ptv.vEyePt;
                // Keys.Menu is the Alt key code and Keys.Alt is the modifier flag in the event's
                // key data.
                StartInputTests.Key(form, "OnKeyDown", Keys.Menu | Keys.Alt);
                for (int k = 1; k <= 4; k++) Mouse(form, "OnMouseMove", MouseButtons.None, c + new Vector2(10 * k, 0));
                StartInputTests.Key(form, "OnKeyUp", Keys.Menu);
                // With Key+NMB pan on, moves with no button held while Alt is down shift the eye
                // point.
                Assert.True((ptv.vEyePt - eye).Length() > 1e-3f);
                eye = ptv.vEyePt;
                // After Alt is released, a move back to the centre has to leave the eye where it
                // is.
                Mouse(form, "OnMouseMove", MouseButtons.None, c);
                Assert.Equal(eye, ptv.vEyePt);

                // The workplane is aligned to world YZ and made visible, so the snap view takes
                // its axes, which differ from the identity.
                Menu(form, "mnuAlignWorkPlaneToWorldYZ");
                if (!DesignerFixture.Field<MenuItem>(form, "mnuWorkPlaneVisible").Checked) Menu(form, "mnuWorkPlaneVisible");
                // Shift goes down, Space is pressed with Shift, then both are released, as a user
                // pressing Shift+Space does.
                StartInputTests.Key(form, "OnKeyDown", Keys.ShiftKey | Keys.Shift);
                StartInputTests.Key(form, "OnKeyDown", Keys.Space | Keys.Shift);
                StartInputTests.Key(form, "OnKeyUp", Keys.Space | Keys.Shift);
                StartInputTests.Key(form, "OnKeyUp", Keys.ShiftKey);
                form.Render();
                Assert.NotEqual(Matrix.Identity, AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
                // With the lock ignored in snap view, rotation stays enabled even though
                // orthographic rotation lock is ticked.
                Assert.False(ptv.cursorClerk.ViewRotationDisabled);

                // With the workplane hidden, the next snap view uses the world axes, so the matrix
                // becomes the identity.
                Menu(form, "mnuWorkPlaneVisible");
                StartInputTests.Key(form, "OnKeyDown", Keys.ShiftKey | Keys.Shift);
                StartInputTests.Key(form, "OnKeyDown", Keys.Space | Keys.Shift);
                StartInputTests.Key(form, "OnKeyUp", Keys.Space | Keys.Shift);
                StartInputTests.Key(form, "OnKeyUp", Keys.ShiftKey);
                Assert.Equal(Matrix.Identity, AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
            }
            finally
            {
                Designer.Close(form);
                AbstractGraphicWindow.KeyNMBPanView = false;
                AnimationDesignGraphicWindow.AutoChangeViewNavigationSpaceBaseOnWorkplaneVisible = false;
                // DirectionalViewDefinitionMatrix is static on PresentTarget and outlives the
                // form, so it is set back to the identity.
                AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix = Matrix.Identity;
            }
        }
    }
}
