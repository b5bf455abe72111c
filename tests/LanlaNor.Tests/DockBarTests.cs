using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>The mode buttons of the Visual Tools window and the modeling bar in the Manipulation window.</summary>
    [Collection("GraphicWindow")]
    public class DockBarTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public DockBarTests(DesignerFixture f) { this.f = f; }

        ModellingControlBottomBar Bar { get { return DesignerFixture.Field<ModellingControlBottomBar>(f.form, "modellingControlBottomBar"); } }

        /// <summary>A click on the control as shown (its twin where it has one).</summary>
        internal static void Press(Control c)
        {
            Control shown = (Control)CheckBoxTwin.tb_cbxSrc_cbxTwin[c] ?? c;
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(shown, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void ModeButtonsSwitchTheSelectionModeAsTheMenuDoes()
        {
            ModelDesignMainControl mc = DesignerFixture.Field<ModelDesignMainControl>(f.form, "modelDesignMainControl");
            Press(mc.cbxModEdge);
            Assert.Equal(ModelDesigner.ObjectMode.edge, f.md.currentObjectMode);
            Assert.True(mc.cbxModEdge.Checked && DesignerFixture.Field<MenuItem>(f.form, "mnuSetEdgeMode").Checked);
            Press(mc.cbxModBody);
            Assert.Equal(ModelDesigner.ObjectMode.body, f.md.currentObjectMode);
            Assert.False(mc.cbxModEdge.Checked);
        }

        /// <summary>Once the control has loaded, the mode buttons still sit in the painted mode strip.</summary>
        [Fact]
        public void ModeButtonsStayInTheModeStripAfterLoad()
        {
            ModelDesignMainControl mc = DesignerFixture.Field<ModelDesignMainControl>(f.form, "modelDesignMainControl");
            Panel strip = DesignerFixture.Field<Panel>(mc, "panelMod");
            Assert.All(new Control[] { mc.cbxModBone, mc.cbxModVertex, mc.cbxModEdge, mc.cbxModPolygon, mc.cbxModComponent, mc.cbxModBody },
                b => Assert.Same(strip, b.Parent));
        }

        /// <summary>The bar fills the Manipulation window at the bottom, which is as high as the bar.</summary>
        [Fact]
        public void BottomBarStandsWholeInTheManipulationWindow()
        {
            Control host = DesignerFixture.Field<Control>(f.form, "dockPanelManipulation_Container");
            Assert.Same(host, Bar.Parent);
            Assert.True(host.Visible && Bar.Bottom <= host.ClientSize.Height);
        }

        [Fact]
        public void ObjectOptionsButtonOpensTheObjectMenu()
        {
            Button btn = DesignerFixture.Field<Button>(Bar, "btnObjectOpt");
            ContextMenuStrip menu = DesignerFixture.Field<ContextMenuStrip>(Bar, "contextMenuStrip1");
            Press(btn);
            Assert.True(menu.Visible);
            menu.Close();
        }

        /// <summary>The bar's Manual Position button opens Set Manipulator Position, and closes it again.</summary>
        [Fact]
        public void ManualPositionButtonOpensTheSetManipulatorPositionTool()
        {
            Press(Bar.cbxManualPos);
            Assert.IsType<TransformMoveOp>(f.md.currentOperation);
            Press(Bar.cbxManualPos);
            Assert.Null(f.md.currentOperation);
        }

        [Fact]
        public void SelectionModeButtonTurnsSelectToolOn()
        {
            Press(Bar.cbxSelectionMode);
            Assert.True(Bar.cbxSelectionMode.Checked && DesignerFixture.Field<MenuItem>(f.form, "mnuSelectionMode").Checked);
            Press(Bar.cbxSelectionMode);
            Assert.False(DesignerFixture.Field<MenuItem>(f.form, "mnuSelectionMode").Checked);
        }

        /// <summary>C copies where the manipulator stands, P moves the selection back there after a move, 0 to the origin.</summary>
        [Fact]
        public void CopyPasteAndZeroButtonsPlaceTheSelectedBox()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.Click("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            f.md.ClearSelection(true);
            box.Selected = true;
            Component c = (Component)box.components[0];
            Func<Vector3> centre = () => c.ar_Vertexs.Select(v => BaseVertex.ComputeWorldPosition(v)).Aggregate((a, b) => a + b) * (1f / 8);
            f.md.transformManager.MoveSelectionByInput(0, 30, true);
            Press(DesignerFixture.Field<Button>(Bar, "btnCopy_Coord"));
            f.md.transformManager.MoveSelectionByInput(2, -40, true);
            Press(DesignerFixture.Field<Button>(Bar, "btnPaste_Coord"));
            GeometryTests.AssertNear(new Vector3(30, 0, 0), centre());
            Press(DesignerFixture.Field<Button>(Bar, "btnZero_Coord"));
            GeometryTests.AssertNear(Vector3.Zero, centre());
        }

        /// <summary>The bar's Absolute box in Move mode places the selected box; in Scale mode its Offset (Scale) box scales it.</summary>
        [Fact]
        public void AbsoluteAndOffsetBoxesActInTheBarsMode()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.Click("mnuCreateBox");
            CharacterHolder box = f.md.CharacterCurrent;
            f.md.ClearSelection(true);
            box.Selected = true;
            Component c = (Component)box.components[0];
            Action<NumericalTextBox, float> type = (n, val) =>
            {
                n.txt.Text = n.pureNumericalOnly ? val.ToString() : My3DUtil.ConvertFloatValueToUnitString(val, -1);
                StartInputTests.Key(n.txt, "OnKeyDown", Keys.Return);
            };
            Press(Bar.cbxMove);
            type(Bar.ntxtXAbs, 30);
            Assert.Equal(30f, c.ar_Vertexs.Average(v => BaseVertex.ComputeWorldPosition(v).X), 2);
            Press(Bar.cbxScale);
            type(Bar.ntxtYOffset, 2);
            Assert.Equal(200f, c.ar_Vertexs.Max(v => BaseVertex.ComputeWorldPosition(v).Y) - c.ar_Vertexs.Min(v => BaseVertex.ComputeWorldPosition(v).Y), 2);
            Press(Bar.cbxMove);
            type(Bar.ntxtXAbs, 0);   // the manipulator back at the origin, where the next test expects it
        }

        /// <summary>The arrow of the Undo button drops the undo list down in its panel, which Escape closes; a click on a step of the list undoes it and closes the panel.</summary>
        [Fact]
        public void UndoArrowDropsTheUndoListDown()
        {
            f.Click("mnuCreateBox");
            int count = f.md.AllCharacters.Count;
            ToolStripItem undo = DesignerFixture.Field<System.Collections.Generic.List<ToolStripItem>>(DesignerFixture.Field<object>(f.form, "barBtnUndo"), "toolItems").Single();
            Action open = () =>
            {
                foreach (string e in new[] { "OnMouseMove", "OnMouseDown" })   // on the arrow
                    ModelingCommandTests.Mouse(undo.Owner, e, MouseButtons.Left, undo.Bounds.Right - 1, undo.Bounds.Top + 1);
                Application.DoEvents();
            };
            open();
            Form panel = DesignerFixture.Field<Control>(f.form, "popupControlContainerUndo").FindForm();
            Assert.True(panel.Visible);
            StartInputTests.Key(panel, "OnKeyDown", Keys.Escape);
            Assert.False(panel.Visible);
            open();
            Assert.True(f.form.undoRedoControl.Visible && panel.Contains(f.form.undoRedoControl));
            Assert.Equal(f.form.undoRedoControl.Size, panel.ClientSize);
            ListBox list = DesignerFixture.Field<ListBox>(f.form.undoRedoControl, "listBox1");
            list.SelectedIndex = 0;   // the item under the pointer
            ModelingCommandTests.Mouse(list, "OnMouseUp", MouseButtons.Left, 5, 5);
            Assert.False(panel.Visible);
            Assert.Equal(count - 1, f.md.AllCharacters.Count);
        }

        /// <summary>Visual Tools closed with the ✕ of its caption.</summary>
        static DevExpress.XtraBars.Docking.DockPanel CloseVisualTools(AnimationDesignForm form)
        {
            var tools = DesignerFixture.Field<DevExpress.XtraBars.Docking.DockPanel>(form, "dockPanelTools");
            var close = (System.Drawing.Rectangle)tools.GetType().GetProperty("CloseButtonBounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tools);
            ModelingCommandTests.Mouse(tools, "OnMouseDown", MouseButtons.Left, close.X + 4, close.Y + 4);
            Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Hidden, tools.Visibility);
            return tools;
        }

        /// <summary>A panel closed, the program closed (which saves the settings) and started again: the panel stays closed.</summary>
        [Fact]
        public void APanelClosedStaysClosedAtTheNextStart()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                CloseVisualTools(form);
                Designer.Close(form);
                form = Designer.Start(keepUserSettings: true);
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Hidden, DesignerFixture.Field<DevExpress.XtraBars.Docking.DockPanel>(form, "dockPanelTools").Visibility);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Load Default Settings brings back the docking Save Default Settings saved.</summary>
        [Fact]
        public void LoadDefaultSettingsBringsTheSavedDockingBack()
        {
            using (new Modal(DialogResult.Yes)) f.Click("mnuSaveDefaultSettings");   // its question comes three times
            var tools = CloseVisualTools(f.form);
            f.Click("mnuLoadDefaultSettings");
            Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Visible, tools.Visibility);
        }

        /// <summary>With Load default settings on startup ticked, the start brings the saved default docking, not the last closing's.</summary>
        [Fact]
        public void LoadDefaultSettingsOnStartupBringsTheDefaultDocking()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                using (new Modal(DialogResult.Yes)) DesignerFixture.Field<MenuItem>(form, "mnuSaveDefaultSettings").PerformClick();
                CloseVisualTools(form);
                PreferenceFileOptionTests.Preference(form, "cbxLoadDefaultSettingsOnStart", true);
                Designer.Close(form);
                form = Designer.Start(keepUserSettings: true);
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Visible, DesignerFixture.Field<DevExpress.XtraBars.Docking.DockPanel>(form, "dockPanelTools").Visibility);
            }
            finally
            {
                Designer.Close(form);
                AnimationDesignGraphicWindow.LoadDefaultSettingsOnStart = false;
            }
        }
    }
}
