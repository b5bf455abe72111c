/*
 * Drives the designer form the way Windows Forms would, by calling Control's protected OnMouse and
 * OnKey handlers through reflection with made-up event args, and by reaching private menu items,
 * fields and methods by name. Each test starts a form with Designer.Start, acts, asserts and
 * closes it in a finally block. Tests about persistence close the form and start a new one with
 * keepUserSettings: true, then put back any static setting or hotkey file they changed. Click,
 * Drag and Key are internal so other test classes, such as the shortcut tests' PressAs, can reuse
 * them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The start file, keys and the mouse in the viewports, through the controls' own events.</summary>
    [Collection("GraphicWindow")]
    public class StartInputTests
    {
        /// <summary>
        /// NonPublic reaches protected handlers like OnMouseDown and private designer fields.
        /// Instance-only lookups cannot find static members, so static settings are read directly
        /// by name.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        // a mouse event as Windows Forms raises it on the control
        static void Mouse(Control c, string name, MouseButtons button, Vector2 p)
        {
            // The exact parameter-type array selects the MouseEventArgs overload. The click count
            // is 0 for a move and 1 otherwise. Coordinates are cut to int, so (10.7, 3.2) arrives
            // as (10, 3).
            typeof(Control).GetMethod(name, Any, null, new[] { typeof(MouseEventArgs) }, null)
                .Invoke(c, new object[] { new MouseEventArgs(button, name == "OnMouseMove" ? 0 : 1, (int)p.X, (int)p.Y, 0) });
        }

        /// <summary>
        /// The move comes first so the control knows where the cursor is before the button goes
        /// down; then down and up at the same point.
        /// </summary>
        internal static void Click(Control c, Vector2 p)
        {
            Mouse(c, "OnMouseMove", MouseButtons.None, p);
            Mouse(c, "OnMouseDown", MouseButtons.Left, p);
            Mouse(c, "OnMouseUp", MouseButtons.Left, p);
        }

        /// <summary>
        /// Left is reported as held during every move, which the control needs in order to treat
        /// the moves as a drag rather than a hover.
        /// </summary>
        internal static void Drag(Control c, Vector2 from, Vector2 to)
        {
            Mouse(c, "OnMouseDown", MouseButtons.Left, from);
            // Four moves at quarter steps: from (0,0) to (60,30) they land on (15,7), (30,15),
            // (45,22) and (60,30), so the last move already sits on the release point.
            for (int i = 1; i <= 4; i++) Mouse(c, "OnMouseMove", MouseButtons.Left, from + (to - from) * (i / 4f));
            Mouse(c, "OnMouseUp", MouseButtons.Left, to);
        }

        /// <summary>
        /// An unknown field name makes GetField return null, so the test stops with an exception
        /// instead of silently clicking nothing.
        /// </summary>
        static void Menu(AnimationDesignForm form, string item)
        {
            ((MenuItem)typeof(AnimationDesignForm).GetField(item, Any).GetValue(form)).PerformClick();
        }

        /// <summary>
        /// Counts only the first component's polygons, which holds all six faces of a newly created
        /// box.
        /// </summary>
        static int SelectedFaces(CharacterHolder ch)
        {
            return ((Component)ch.components[0]).ar_Polys.Cast<Polygon>().Count(q => q.selected);
        }

        [Fact]
        public void TheFileHandedOverAtStartIsOpenedOrImported()
        {
            // A GUID in the folder name keeps runs apart; the folder is removed with everything in
            // it in the finally block.
            string folder = Path.Combine(Path.GetTempPath(), "start_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string scene = Path.Combine(folder, "box.lnscene"), obj = Path.Combine(folder, "tri.obj");
            // Three vertices and one face, so importing gives a single triangle, expected under
            // the file's base name "tri".
            File.WriteAllText(obj, "v 0 0 0\nv 10 0 0\nv 0 10 0\nf 1 2 3\n");
            AnimationDesignForm form = Designer.Start();
            ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
            Menu(form, "mnuCreateBox");
            // The private sceneIO field is used to call SaveWholeScene directly, which writes the
            // scene without showing the Save As dialog.
            object sceneIO = typeof(ModelDesigner).GetField("sceneIO", Any).GetValue(md);
            sceneIO.GetType().GetMethod("SaveWholeScene", Any).Invoke(sceneIO, new object[] { scene });   // Save As after its dialog
            ((CharacterHolder)md.AllCharacters[0]).changeFlags.modifiedPersist = false;
            Designer.Close(form);
            try
            {
                foreach (string file in new[] { scene, obj })
                {
                    // Each path is handed to a fresh form as its start file. Single then demands
                    // exactly one character, so the start file must be the only content loaded,
                    // whether it is opened or imported.
                    form = Designer.Start(file);
                    md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                    Assert.Equal(file == scene ? "Object_Box" : "tri", md.AllCharacters.Cast<CharacterHolder>().Single().name);
                    Designer.Close(form);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // a key as Windows Forms raises it on the form (KeyPreview) or another control
        internal static void Key(Control control, string name, Keys keyData)
        {
            // KeyEventArgs takes key and modifier bits in one value, so a call with Z | Control
            // arrives as Ctrl+Z.
            typeof(Control).GetMethod(name, Any, null, new[] { typeof(KeyEventArgs) }, null).Invoke(control, new object[] { new KeyEventArgs(keyData) });
        }

        /// <summary>
        /// Any modifier other than Control is sent as Shift. Ctrl+Z becomes: down
        /// ControlKey|Control, down Z|Control, up Z|Control, up ControlKey.
        /// </summary>
        static void Press(Form form, Keys key, Keys modifier)
        {
            if (modifier != Keys.None) Key(form, "OnKeyDown", (modifier == Keys.Control ? Keys.ControlKey : Keys.ShiftKey) | modifier);
            Key(form, "OnKeyDown", key | modifier);
            Key(form, "OnKeyUp", key | modifier);
            if (modifier != Keys.None) Key(form, "OnKeyUp", modifier == Keys.Control ? Keys.ControlKey : Keys.ShiftKey);
        }

        /// <summary>
        /// Two boxes and one Ctrl+Z must leave exactly one. A handler firing on both key down and
        /// key up would undo twice and leave none.
        /// </summary>
        [Fact]
        public void HotkeysRunTheirToolOnce()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Menu(form, "mnuCreateBox");
                Menu(form, "mnuCreateBox");
                Press(form, Keys.Z, Keys.Control);
                Assert.Single(md.AllCharacters);
                Press(form, Keys.Y, Keys.Control);
                Assert.Equal(2, md.AllCharacters.Count);

                // F5 switches the form to borderless, and the second press restores Sizable, so
                // each press toggles once.
                Press(form, Keys.F5, Keys.None);
                Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
                Press(form, Keys.F5, Keys.None);
                Assert.Equal(FormBorderStyle.Sizable, form.FormBorderStyle);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        [Fact]
        public void AStreamLineToolsKeyOverTheViewportFiresIt()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                // what Edit > Customize > StreamLine Tools' Set Hotkey gives Draw Mesh
                md.streamLineEngine.strln_DrawRetopo.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                // The form-level press has to reach the StreamLine engine's own hotkey table, not
                // just the tool list.
                Press(form, Keys.L, Keys.None);
                Assert.True(md.streamLineEngine.IsDrawMeshToolActivated);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        [Fact]
        public void AKeyAssignedUnderCustomizeRunsItsToolAfterTheNextStart()
        {
            AnimationDesignForm form = Designer.Start();
            AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)form.graphicWindow;
            // The private GetHotKeyFileName gives the per-user file. Its contents, or null if it
            // is absent, are kept so the finally block can restore or delete it.
            string file = (string)typeof(AnimationDesignGraphicWindow).GetMethod("GetHotKeyFileName", Any).Invoke(window, null);
            string kept = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // what Edit > Customize > Tools does when F9 is given to the tool and OK pressed
                ShortCutOperation tool = ((System.Collections.ArrayList)typeof(AnimationDesignGraphicWindow).GetMethod("GetAllShortCutOperations", Any)
                    .Invoke(window, null)).Cast<ShortCutOperation>().First(t => t.GetToolIDName() == "Light Setting Window");
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.F9 });
                // Writes the file the next Designer.Start reads. Without this, the F9 key would be
                // lost with the closed form.
                window.SaveHotKeySettings();
                Designer.Close(form);

                form = Designer.Start(keepUserSettings: true);
                DevExpress.XtraBars.Docking.DockPanel panel = (DevExpress.XtraBars.Docking.DockPanel)typeof(AnimationDesignForm).GetField("dockPanelLightSettings", Any).GetValue(form);
                // The first F9 must show the Light Settings dock panel and the second must hide it
                // again.
                Press(form, Keys.F9, Keys.None);
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Visible, panel.Visibility);
                Press(form, Keys.F9, Keys.None);
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Hidden, panel.Visibility);
            }
            finally
            {
                Designer.Close(form);
                if (kept != null) File.WriteAllText(file, kept); else File.Delete(file);
            }
        }

        [Fact]
        public void APreferenceAppliedIsThereAfterTheNextStart()
        {
            // The grid interval is a static field that outlives a form, so it is read before
            // anything changes.
            int kept = AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval;
            AnimationDesignForm form = Designer.Start();
            try
            {
                Menu(form, "mnuitemPreference");
                // The menu click returns with the preference dialog still open. DoEvents pumps
                // pending messages before the dialog is looked up in OpenForms, and Single fails
                // if there is none or more than one.
                Application.DoEvents();
                Form preference = Application.OpenForms.OfType<PreferenceForm>().Single();
                ((NumericUpDown)typeof(PreferenceForm).GetField("nudOrthgraphicGridMinScrnInterval", Any).GetValue(preference)).Value = 9;
                ((Button)typeof(PreferenceForm).GetField("btnApply", Any).GetValue(preference)).PerformClick();
                Designer.Close(form);
                // Putting the old value back before the restart means a 9 seen afterwards can only
                // come from the saved settings.
                AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval = kept;

                form = Designer.Start(keepUserSettings: true);
                Assert.Equal(9, AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval);
            }
            finally
            {
                Designer.Close(form);
                AnimationDesignGraphicWindow.OrthgraphicGridMinScrnInterval = kept;
            }
        }

        /// <summary>A composite tool made with Composite Tools > Create New is there again after the designer is closed and started.</summary>
        [Fact]
        public void ACompositeToolMadeIsThereAfterTheNextStart()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                // A new composite tool is expected to get the default name "Composite Tool" and to
                // be the only composite tool after the restart.
                Menu(form, "mnuCreateNewCompositeTool");
                Designer.Close(form);

                form = Designer.Start(keepUserSettings: true);
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Assert.Equal(new[] { "Composite Tool" }, md.shortCutToolManager.compositeOps.Cast<ShortCutOperation>().Select(t => t.toolName).ToArray());
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>File > Save User Settings on a new home, the preference dialog never opened, writes the dialog's defaults, not 0.</summary>
        [Fact]
        public void AFirstSaveUserSettingsWritesThePreferenceDefaults()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                using (new Modal(DialogResult.OK)) Menu(form, "mnuSaveUserSettings");
                System.Data.DataSet saved = new System.Data.DataSet();
                // ReadSchema takes column types from the inline schema, so values come back typed.
                // The boxed comparisons below only pass if the stored value is an Int32 equal to 4
                // or 6.
                using (FileStream fs = File.OpenRead(AnimationDesignGraphicWindow.GetPreferenceFileName())) saved.ReadXml(fs, System.Data.XmlReadMode.ReadSchema);
                // The preference table is found by its vertexSize column, not by table name or
                // index.
                System.Data.DataRow row = saved.Tables.Cast<System.Data.DataTable>().Single(t => t.Columns.Contains("vertexSize")).Rows[0];
                Assert.Equal(4, row["vertexSize"]);
                Assert.Equal(6, row["ExtrudeThreshold"]);
                // The enum is cast to int because the saved column holds the number, not the enum.
                Assert.Equal((int)AbstractGraphicWindow.ViewNavigateType.Rotate, row["LMBViewNavigateType"]);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        [Fact]
        public void PreferenceCancelTakesBackWhatTheDialogAppliedWhileOpen()
        {
            bool kept = AbstractGraphicWindow.zoomAtCursor;
            AnimationDesignForm form = Designer.Start();
            try
            {
                Menu(form, "mnuitemPreference");
                Application.DoEvents();
                Form preference = Application.OpenForms.OfType<PreferenceForm>().Single();
                CheckBox zoomAtCursor = (CheckBox)typeof(PreferenceForm).GetField("cbxZoomAtCursor", Any).GetValue(preference);
                zoomAtCursor.Checked = !kept;
                // The checkbox change reaches the static setting while the dialog is still open,
                // before any OK or Apply.
                Assert.Equal(!kept, AbstractGraphicWindow.zoomAtCursor);   // applied at once
                ((Button)typeof(PreferenceForm).GetField("btnCancel", Any).GetValue(preference)).PerformClick();
                Assert.Equal(kept, AbstractGraphicWindow.zoomAtCursor);
            }
            finally
            {
                Designer.Close(form);
                // Resets the static even if an assertion failed, so later tests start from the
                // original value.
                AbstractGraphicWindow.zoomAtCursor = kept;
            }
        }

        [Fact]
        public void AButtonAddedInAUserToolWindowIsThereAfterTheNextStart()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                UserToolWindowControl tools = (UserToolWindowControl)form.userToolWindowControls[0];
                // A right button press at (20,20) opens the tool window's customization menu,
                // whose Add Button > 1 item is clicked next.
                Mouse(tools, "OnMouseDown", MouseButtons.Right, new Vector2(20, 20));   // its customization menu, Add Button > 1
                ((ToolStripMenuItem)typeof(UserToolWindowControl).GetField("add1BtnToolStripMenuItem", Any).GetValue(tools)).PerformClick();
                Designer.Close(form);

                form = Designer.Start(keepUserSettings: true);
                tools = (UserToolWindowControl)form.userToolWindowControls[0];
                // The inner Assert.Single returns the one tool group, which must in turn hold
                // exactly one button.
                Assert.Single(((UserToolWindowControl.ToolGroup)Assert.Single(tools.toolGroups.Cast<object>())).toolBtns.Cast<object>());
            }
            finally
            {
                Designer.Close(form);
            }
        }

        [Fact]
        public void ClickInAViewportSelectsAnObjectAndMarqueeOrFenceItsFaces()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                // The selected viewport's render target is the control that receives the synthetic
                // mouse events.
                Control view = form.graphicWindow.selectedPresentTarget.renderTarget;
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                Menu(form, "mnuCreateBox");
                CharacterHolder box = (CharacterHolder)md.AllCharacters[0];
                // Starts unselected so the later assertion shows the click did the selecting.
                box.Selected = false;
                // A frame is rendered first so the viewport's projection is set up before the
                // world origin is turned into a screen point.
                form.Render();
                // p is the world origin on screen, where the box is expected to sit.
                Vector2 p = form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);

                Click(view, p);
                Assert.True(box.Selected);

                md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
                // A 160-pixel square centred on the box should catch all six faces in polygon
                // mode.
                Drag(view, p - new Vector2(80, 80), p + new Vector2(80, 80));
                Assert.Equal(6, SelectedFaces(box));

                // a fence: clicks around the box, the last one back on the first
                Menu(form, "mnuModelingClearSelection");
                Menu(form, "mnuFenceMarquee");
                // Five points, the last repeating the first, which closes the fence around the
                // box.
                foreach (Vector2 d in new[] { new Vector2(-80, -80), new Vector2(80, -80), new Vector2(80, 80), new Vector2(-80, 80), new Vector2(-80, -80) })
                {
                    Click(view, p + d);
                }
                Assert.Equal(6, SelectedFaces(box));
            }
            finally
            {
                Designer.Close(form);
            }
        }

        [Fact]
        public void DraggingTheBoxToolAndClickingTheSplineToolCreateObjects()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Control view = form.graphicWindow.selectedPresentTarget.renderTarget;
                Vector2 p = form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);

                // the dragged base becomes the bottom of the box, on the ground plane
                Menu(form, "mnuOpenBoxTool");
                // A 60 by 30 pixel drag from the origin draws the box's base on the ground plane.
                Drag(view, p, p + new Vector2(60, 30));
                Component c = (Component)md.AllCharacters.Cast<CharacterHolder>().Single().components[0];
                Assert.Equal(6, c.totalNumPolys);
                float[] ys = Enumerable.Range(0, c.totalNumVertexs).Select(i => BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]).Y).ToArray();
                // The lowest vertex must lie at Y = 0 to one decimal place, meaning the base stays
                // on the ground.
                Assert.Equal(0, ys.Min(), 1);
                // The tool must also give the box some height above the base.
                Assert.True(ys.Max() > 1);
                // Clicking the menu item again closes the box tool before the spline tool opens.
                Menu(form, "mnuOpenBoxTool");

                // three clicks of Create Spline make a spline of three points once the tool closes
                Menu(form, "mnuCreateSpline");
                Click(view, p);
                Click(view, p + new Vector2(50, 0));
                Click(view, p + new Vector2(50, 50));
                // The spline is only checked after this second click closes the tool.
                Menu(form, "mnuCreateSpline");
                // Exactly one character wrapping a CurveCharacter must exist, and its first curve
                // must hold the three clicked points.
                CurveCharacter spline = md.AllCharacters.Cast<CharacterHolder>().Select(ch => ch.character).OfType<CurveCharacter>().Single();
                Assert.Equal(3, ((Curve)spline.curves[0]).points.Count);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
