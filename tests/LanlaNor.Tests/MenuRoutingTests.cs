using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Main menu, toolbar, viewport menu and Esc reach their commands through the form's own wiring.</summary>
    [Collection("GraphicWindow")]
    public class MenuRoutingTests : IClassFixture<DesignerFixture>
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        readonly DesignerFixture f;
        public MenuRoutingTests(DesignerFixture f) { this.f = f; }

        T Field<T>(string name) { return (T)typeof(AnimationDesignForm).GetField(name, Any).GetValue(f.form); }
        void Click(string item) { Field<MenuItem>(item).PerformClick(); }

        /// <summary>The modal forms that open while the click runs, closed again by a timer.</summary>
        static List<string> Dialogs(Action click)
        {
            List<string> shown = new List<string>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                        if (form.Modal) { shown.Add(form.GetType().Name); form.Close(); }
                };
                timer.Start();
                click();
            }
            return shown;
        }

        [Fact]
        public void MenuItemsRunTheirCommandOnce()
        {
            int count = f.md.AllCharacters.Count;
            Click("mnuCreateBox");
            Click("mnuCreateBox");
            Click("mnuUndo");   // its branch stands in the shared animation control handler
            Assert.Equal(count + 1, f.md.AllCharacters.Count);
            Click("mnuRedo");
            Assert.Equal(count + 2, f.md.AllCharacters.Count);

            BarCheckItem crossing = Field<BarCheckItem>("barcbxSelectionBorderStyle");
            bool wasCrossing = crossing.Checked;
            Click("mnuCrossingSelection");   // has a Click handler of its own
            Assert.NotEqual(wasCrossing, crossing.Checked);

            DockPanel explorer = Field<DockPanel>("dockPanelSceneExplorer");
            DockVisibility shown = explorer.Visibility;
            Click("mnuSceneExplorerWindow");   // its command is the shortcut tool bound to it
            Assert.NotEqual(shown, explorer.Visibility);
            Click("mnuSceneExplorerWindow");

            Assert.Equal(new[] { "About" }, Dialogs(() => Click("mnuAbout")));
        }

        [Fact]
        public void BarButtonViewportMenuAndEscReachTheirCommands()
        {
            string file = Path.Combine(Path.GetTempPath(), "routing_" + Guid.NewGuid().ToString("N") + ".lnscene");
            object sceneIO = typeof(ModelDesigner).GetField("sceneIO", Any).GetValue(f.md);
            sceneIO.GetType().GetField("currentSceneFileName").SetValue(sceneIO, file);
            Click("mnuCreateBox");
            BarItem save = Field<BarItem>("barBtnSaveScene");
            ((List<ToolStripItem>)typeof(BarItem).GetField("toolItems", Any).GetValue(save))[0].PerformClick();
            Assert.True(File.Exists(file));
            File.Delete(file);

            AbstractGraphicWindow.PresentTarget view = ((AnimationDesignGraphicWindow)f.form.graphicWindow).selectedPresentTarget;
            Click("mnuBottomView");   // items of the viewport's context menu
            Assert.Equal(AbstractGraphicWindow.ViewType.Bottom, view.viewType);
            bool panZoom2D = view.is2DanZoomSet;
            Click("mnu2DPanZoomEnabled");   // its shortcut tool hands the click back to this menu
            Assert.NotEqual(panZoom2D, view.is2DanZoomSet);
            Click("mnu2DPanZoomEnabled");
            Click("mnuShowBoundingBox");   // its tool hands it back too, and nothing else holds it: no endless loop

            ModellingControlBottomBar bottomBar = Field<ModellingControlBottomBar>("modellingControlBottomBar");
            ContextMenuStrip objectMenu = (ContextMenuStrip)typeof(ModellingControlBottomBar).GetField("contextMenuStrip1", Any).GetValue(bottomBar);
            Click("mnuMainContextMenu");   // the object menu, built on its first showing
            Assert.True(objectMenu.Visible);
            objectMenu.Close();

            // Esc closes the second menu row's menus; no window is ever active under Xvfb, so the key
            // goes to the handler that the form's key events reach once it is.
            typeof(AnimationDesignForm).GetMethod("OnKeyDown", Any, null, new[] { typeof(object), typeof(KeyEventArgs) }, null)
                .Invoke(f.form, new object[] { f.form, new KeyEventArgs(Keys.Escape) });
            Assert.False(f.form.IsDisposed);
        }

        [Fact]
        public void OptionAndViewDisplayItemsSwitchTheirState()
        {
            bool equal = f.md.EqualChamferAmount;
            Click("mnuEqualChamferAmount");   // an option only its check holds, read by the chamfer
            Assert.NotEqual(equal, f.md.EqualChamferAmount);
            Click("mnuEqualChamferAmount");
            Click("mnuHUDHorizontalStyle");   // a radio option: its sibling is cleared
            Assert.True(Field<MenuItem>("mnuHUDHorizontalStyle").Checked && !Field<MenuItem>("mnuHUDVerticalStyle").Checked);

            AbstractGraphicWindow.PresentTarget view = ((AnimationDesignGraphicWindow)f.form.graphicWindow).selectedPresentTarget;
            bool grid = view.showGrid;
            Click("mnuToggleGridVisible");   // a display item of the viewport menu
            Assert.NotEqual(grid, view.showGrid);
            Click("mnuToggleGridVisible");
        }

        /// <summary>View > Attach Main Light To Camera with a camera selected switches the other lights off; Detach switches them on again.</summary>
        [Fact]
        public void AttachMainLightToCameraSwitchesTheOtherLightsOffUntilDetached()
        {
            AbstractGraphicWindow.LightObject second = f.form.graphicWindow.lights[1];
            bool enabled = second.enabledk;
            CharacterHolder current = f.md.CharacterCurrent;
            Click("mnuAddCamera");
            CharacterHolder camera = f.md.CharacterCurrent;
            try
            {
                second.Enabledk = true;
                Click("mnuAttachMainLightToCamera");
                Assert.False(second.enabledk);
                Click("mnuDettachMainLightOffCamera");
                Assert.True(second.enabledk);
            }
            finally
            {
                second.Enabledk = enabled;
                f.md.RemoveObject(new System.Collections.ArrayList { camera });
                f.md.CharacterCurrent = current;
            }
        }

        [Fact]
        public void BestFitAllFramesAndTheWheelZoomsTheTopView()
        {
            string obj = Path.Combine(Path.GetTempPath(), "boxes_" + Guid.NewGuid().ToString("N") + ".obj"), text = "";
            foreach (int o in new[] { 0, 20 })   // two 10-unit boxes off the origin: x 20..30 and 40..50, z 10..20 and 30..40
            {
                text += "o Box" + o + "\n";
                for (int i = 0; i < 8; i++) text += string.Format("v {0} {1} {2}\n", 20 + o + 10 * (i >> 2), 10 * (i >> 1 & 1), 10 + o + 10 * (i & 1));
                foreach (string face in new[] { "1 2 4 3", "5 7 8 6", "1 5 6 2", "3 4 8 7", "1 3 7 5", "2 6 8 4" })
                    text += "f " + string.Join(" ", Array.ConvertAll(face.Split(' '), v => (int.Parse(v) + o / 20 * 8).ToString())) + "\n";
            }
            File.WriteAllText(obj, text);
            AnimationDesignForm form = Designer.Start(obj);
            try
            {
                AbstractGraphicWindow.PresentTarget top = form.graphicWindow.selectedPresentTarget;
                DesignerFixture.Field<MenuItem>(form, "mnuTopView").PerformClick();
                DesignerFixture.Field<MenuItem>(form, "mnuBestFitAll").PerformClick();
                // the middle of the boxes (z flipped by the import) comes to the view's centre
                Func<float, float, float, SlimDX.Vector2> screen = (x, y, z) => top.cursorClerk.GetScreenPtFromWorldSpacePt(new SlimDX.Vector3(x, y, z));
                SlimDX.Vector2 mid = screen(35, 5, -25);
                float span = (screen(20, 0, -10) - screen(50, 0, -40)).Length();
                Assert.Equal(top.backBufferWidth / 2f, mid.X, 0);
                Assert.Equal(top.backBufferHeight / 2f, mid.Y, 0);

                // with View > Synchronize View Zooming the other views zoom too
                DesignerFixture.Field<MenuItem>(form, "mnuSynchronizeViewZooming").PerformClick();
                AbstractGraphicWindow.PresentTarget other = form.graphicWindow.presentTargets.Find(t => t != top && !t.orthographicView);
                float distance = (other.vEyePt - other.vEyeLookAtPt).Length();
                Cursor.Position = top.renderTarget.PointToScreen(new System.Drawing.Point((int)mid.X, (int)mid.Y));
                typeof(Control).GetMethod("OnMouseWheel", Any).Invoke(top.renderTarget, new object[] { new MouseEventArgs(MouseButtons.None, 0, (int)mid.X, (int)mid.Y, 120) });
                Assert.True((screen(20, 0, -10) - screen(50, 0, -40)).Length() > 1.1f * span);   // zoomed in
                Assert.True((other.vEyePt - other.vEyeLookAtPt).Length() < 0.95f * distance);
            }
            finally
            {
                Designer.Close(form);
                File.Delete(obj);
            }
        }

        /// <summary>
        /// In animation design, Cycle Individual Object Shading moves the selected object one step
        /// (solid to gray) and leaves the other objects as they are.
        /// </summary>
        [Fact]
        public void CycleIndividualObjectShadingInAnimationDesignStepsTheSelectedObjectOnly()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                AnimationDesignGraphicWindow w = (AnimationDesignGraphicWindow)form.graphicWindow;
                w.modelDesigner.SetObjectMode(ModelDesigner.ObjectMode.body);
                Character a = w.modelDesigner.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true).character;
                Character b = w.modelDesigner.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true).character;
                w.AddCharacter(a);
                w.AddCharacter(b);
                w.SetDesignMode(AnimationDesignGraphicWindow.DesignMode.animtion);
                w.operationManager.SelectedCharacter = b;
                DesignerFixture.Field<MenuItem>(form, "mnuCycleIndividualObjectShading").PerformClick();
                Assert.True(b.drawInGray && !b.drawInTransparent);
                Assert.False(a.drawInGray || a.drawInTransparent || a.drawInWireFrame);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Opens Edit > Customize > StreamLine Tools and runs inDialog on it once shown (ending with a
        /// click that closes it); every other modal form is handed to onOther until it is answered.
        /// </summary>
        void StreamLineTools(Action<Form> inDialog, Action<Form> onOther)
        {
            bool started = false;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in new List<Form>(System.Linq.Enumerable.Cast<Form>(Application.OpenForms)))
                        if (form.Modal && form.GetType().Name == "StreamLineToolsCustomizeFormDerived" && !started)
                        {
                            started = true;
                            form.BeginInvoke((MethodInvoker)delegate { inDialog(form); });
                        }
                        else if (form.Modal && form.GetType().Name != "StreamLineToolsCustomizeFormDerived" && form.DialogResult == DialogResult.None) onOther(form);
                };
                timer.Start();
                Click("mnuCustomizeModelingStreamLineTools");
            }
        }

        /// <summary>Selects the tool's node in the dialog's tree.</summary>
        static void SelectInTree(Form form, ModelDesigner.StreamLineTool tool)
        {
            DesignerFixture.Field<TreeView>(form, "treeView1").SelectedNode = (TreeNode)DesignerFixture.Field<System.Collections.Hashtable>(form, "tool_node_table")[tool];
        }

        /// <summary>In the StreamLine Tools dialog: the tool selected, the edit made, Apply clicked and confirmed.</summary>
        void ApplyInStreamLineTools(ModelDesigner.StreamLineTool tool, Action<Form> edit)
        {
            StreamLineTools(form =>
            {
                SelectInTree(form, tool);
                edit(form);
                DesignerFixture.Field<Button>(form, "btnOK").PerformClick();
            }, form => form.DialogResult = DialogResult.Yes);
        }

        /// <summary>
        /// A quick tap of a StreamLine tool's key leaves it running only while its Allow tapped to stay live is ticked (unticked here in the
        /// dialog and applied); Reset Selected ticks it again for Draw Mesh, whose constructor does.
        /// </summary>
        [Fact]
        public void StreamLineToolsTappedToolStaysLiveOnlyWhenAllowed()
        {
            ModelDesigner.StreamLineTool tool = f.md.streamLineEngine.strln_DrawRetopo;
            System.Collections.ArrayList keys = tool.GetHotKeys();
            float delay = ModelDesigner.StreamLineDelayEventTiming;
            Func<bool> tap = () =>
            {
                StartInputTests.Key(f.form, "OnKeyDown", Keys.L);
                StartInputTests.Key(f.form, "OnKeyUp", Keys.L);
                bool live = f.md.streamLineEngine.HasToolActivated;
                f.md.streamLineEngine.ExitBasicStreamLineTool();
                return live;
            };
            try
            {
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                ModelDesigner.StreamLineDelayEventTiming = 100f;
                Assert.True(tap());
                ApplyInStreamLineTools(tool, form => DesignerFixture.Field<CheckBox>(form, "cbxAllowTappedToStayLive").Checked = false);
                Assert.False(tool.allowTappedToStayLive);
                Assert.False(tap());
                ApplyInStreamLineTools(tool, form => DesignerFixture.Field<Button>(form, "btnResetSelected").PerformClick());   // the tool's own setting back
                Assert.True(tap());
            }
            finally
            {
                tool.allowTappedToStayLive = tool.allowTappedToStayLiveInHold = true;
                tool.SetHotKeys(keys);
                ModelDesigner.StreamLineDelayEventTiming = delay;
            }
        }

        /// <summary>
        /// Edit > Customize > StreamLine Tools opened and cancelled: the closed dialog's 10 ms timer no longer runs and the
        /// main form's Activated and Deactivate events no longer call into it, so nothing keeps the dialog alive.
        /// </summary>
        [Fact]
        public void AClosedStreamLineToolsDialogLeavesNoTimerOrMainFormHandlerBehind()
        {
            Form dialog = null;
            StreamLineTools(form =>
            {
                dialog = form;
                DesignerFixture.Field<Button>(form, "btnCancel").PerformClick();
            }, form => form.DialogResult = DialogResult.No);
            Assert.NotNull(dialog);
            Assert.False(DesignerFixture.Field<Timer>(dialog, "timer").Enabled);
            var events = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f.form, null);
            foreach (string key in new[] { "ActivatedEvent", "DeactivateEvent" })
            {
                Delegate handlers = events[typeof(Form).GetField(key, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)];
                if (handlers != null)
                    foreach (Delegate d in handlers.GetInvocationList())
                        Assert.NotSame(dialog, d.Target);
            }
        }

        /// <summary>A StreamLine tool with Can be activated only when Retopo tool is on (ticked in the dialog and applied) starts by its key only under Geometry's Retopo tool.</summary>
        [Fact]
        public void StreamLineToolsRetopoOnlyToolStartsOnlyUnderRetopo()
        {
            ModelDesigner.StreamLineTool tool = f.md.streamLineEngine.strln_DrawRetopo;
            System.Collections.ArrayList keys = tool.GetHotKeys();
            Func<bool> press = () =>
            {
                StartInputTests.Key(f.form, "OnKeyDown", Keys.L);
                bool live = f.md.streamLineEngine.HasToolActivated;
                f.md.streamLineEngine.ExitBasicStreamLineTool();
                StartInputTests.Key(f.form, "OnKeyUp", Keys.L);
                return live;
            };
            try
            {
                tool.SetHotKeys(new System.Collections.ArrayList { Keys.L });
                ApplyInStreamLineTools(tool, form => DesignerFixture.Field<CheckBox>(form, "cbxCanOpenOnlyWhenRetopoToolOn").Checked = true);
                Assert.False(press());
                Click("mnuRetopo");
                Assert.Same(f.md.polygonCreateOp, f.md.currentOperation);
                Assert.True(press());
            }
            finally
            {
                tool.canOpenOnlyWhenRetopoToolOn = tool.canOpenOnlyWhenRetopoToolOnInHold = false;
                tool.SetHotKeys(keys);
                f.md.CloseCurrentOperation();
            }
        }

        [Fact]
        public void StreamLineToolsNewToolAddsAToolThatCancelTakesBack()
        {
            int count = f.md.streamLineEngine.strlTools.Count, during = -1;
            string name = null;
            StreamLineTools(form =>
            {
                DesignerFixture.Field<Button>(form, "btnNew").PerformClick();   // its options dialog is answered OK
                during = f.md.streamLineEngine.strlTools.Count;
                name = DesignerFixture.Field<TextBox>(form, "txtToolName").Text;   // the new tool's name, not its id
                DesignerFixture.Field<Button>(form, "btnCancel").PerformClick();
            }, form => form.DialogResult = DialogResult.OK);
            Assert.Equal(count + 1, during);
            Assert.StartsWith("New Tool", name);
            Assert.Equal(count, f.md.streamLineEngine.strlTools.Count);
        }

        [Fact]
        public void StreamLineToolsOpensWithItsToolsAndSetHotkeyKeysTheSelectedOne()
        {
            ModelDesigner.StreamLineTool tool = (ModelDesigner.StreamLineTool)f.md.streamLineEngine.strlTools[0];
            string text = null;
            bool listed = false;
            StreamLineTools(form =>
            {
                TreeNode node = (TreeNode)DesignerFixture.Field<System.Collections.Hashtable>(form, "tool_node_table")[tool];
                listed = node != null && node.TreeView == DesignerFixture.Field<TreeView>(form, "treeView1");
                SelectInTree(form, tool);
                DesignerFixture.Field<Button>(form, "btnSetHotkey").PerformClick();   // J is pressed on its key layout
                text = listed ? node.Text : "";
                DesignerFixture.Field<Button>(form, "btnCancel").PerformClick();
            }, form =>
            {
                if (form is KeyLayoutFormDerived) DesignerFixture.Field<Button>(form, "btnJ").PerformClick();
                else form.DialogResult = DialogResult.OK;
            });
            Assert.True(listed);
            Assert.EndsWith("J", text);
        }

        [Fact]
        public void StreamLineToolsEventActionToolListLeavesEveryToolListed()
        {
            Func<int> toolCount = () =>
            {
                System.Collections.ArrayList all = new System.Collections.ArrayList();
                ((AnimationDesignGraphicWindow)f.form.graphicWindow).RetrieveAllTools(all);
                return System.Linq.Enumerable.Sum(System.Linq.Enumerable.Cast<System.Collections.ArrayList>(all), l => l.Count);
            };
            int count = toolCount(), offered = 0;
            StreamLineTools(form =>
            {
                SelectInTree(form, (ModelDesigner.StreamLineTool)f.md.streamLineEngine.strlTools[0]);
                DesignerFixture.Field<Button[]>(form, "btnSets")[0].PerformClick();   // its Tool List is cancelled
                DesignerFixture.Field<Button>(form, "btnCancel").PerformClick();
            }, form =>
            {
                if (form is OperationCustomizeFormDerived)
                {
                    offered = DesignerFixture.Field<System.Collections.ArrayList>(form, "toolControlHolders").Count;
                    DesignerFixture.Field<Button>(form, "btnCancel").PerformClick();
                }
                else form.DialogResult = DialogResult.OK;
            });
            Assert.True(offered > 20);
            Assert.Equal(count, toolCount());   // the list drops the tools it does not offer from copies only
        }

        [Fact]
        public void StreamLineToolsSetBasicToolTakesTheToolChosenInTheList()
        {
            ModelDesigner.StreamLineTool tool = (ModelDesigner.StreamLineTool)f.md.streamLineEngine.strlTools[0];
            object chosen = null, set = null;
            StreamLineTools(form =>
            {
                SelectInTree(form, tool);
                DesignerFixture.Field<Button[]>(form, "btnSetMBFunctions")[1].PerformClick();   // the LMB tool's picker
                set = tool.basicTools[1];
                DesignerFixture.Field<Button>(form, "btnCancel").PerformClick();
            }, form =>
            {
                if (form.GetType().Name != "ModelingStreamLineBasicToolFormDerived") { form.DialogResult = DialogResult.OK; return; }
                foreach (object holder in DesignerFixture.Field<System.Collections.ArrayList>(form, "toolControlHolders"))
                    if ((chosen = holder.GetType().GetProperty("tool").GetValue(holder)) != null && chosen != tool.basicTools[1])
                    {
                        // a press on the tool's tile in the right-hand list, then OK
                        typeof(Control).GetMethod("OnMouseDown", Any).Invoke(DesignerFixture.Field<Control>(holder, "tcc"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });
                        break;
                    }
                DesignerFixture.Field<Button>(form, "btnOK").PerformClick();
            });
            Assert.NotNull(chosen);
            Assert.Same(chosen, set);
        }
    }
}
