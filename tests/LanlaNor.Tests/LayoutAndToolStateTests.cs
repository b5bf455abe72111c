using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Viewport layouts and Recent Files after a restart, composite tools beside an open creation tool, selection mode, group pivot and bone length undo.</summary>
    [Collection("GraphicWindow")]
    public class LayoutAndToolStateTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static void Menu(AnimationDesignForm form, string item)
        {
            ((MenuItem)typeof(AnimationDesignForm).GetField(item, Any).GetValue(form)).PerformClick();
        }

        /// <summary>After File > Save User Settings and a restart, Four Views and Three Views show each view on the form where the layout puts it.</summary>
        [Fact]
        public void LayoutsAfterSavedSettingsAndARestartShowEveryViewInTheForm()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                using (new Modal(DialogResult.OK)) Menu(form, "mnuSaveUserSettings");
                Designer.Close(form);
                form = Designer.Start(keepUserSettings: true);
                foreach (string layout in new[] { "mnuFourViews", "mnuThreeViewsLeft" })
                {
                    Menu(form, layout);
                    foreach (Control view in form.graphicWindow.presentTargets.Cast<AbstractGraphicWindow.PresentTarget>().Select(t => t.renderTarget).Where(v => v.Visible))
                    {
                        Assert.Equal(form.PointToScreen(view.Location), view.PointToScreen(Point.Empty));
                    }
                }
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>In Four Views a click in each view moves the teal frame (panelSelectedT/B/L/R) round that view.</summary>
        [Fact]
        public void AClickInEachViewOfFourViewsMovesTheSelectionFrameThere()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Menu(form, "mnuFourViews");
                foreach (Control view in form.graphicWindow.presentTargets.Cast<AbstractGraphicWindow.PresentTarget>().Select(t => t.renderTarget).Where(v => v.Visible))
                {
                    ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, 20, 20);
                    ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, 20, 20);
                    Control[] frame = new[] { "panelSelectedT", "panelSelectedB", "panelSelectedL", "panelSelectedR" }
                        .Select(n => DesignerFixture.Field<Control>(form, n)).Where(p => p.Visible).ToArray();
                    Assert.NotEmpty(frame);
                    foreach (Control p in frame)   // each side shown lies in the gap round the view
                    {
                        Assert.True(Rectangle.Inflate(view.Bounds, 3, 3).Contains(p.Bounds) && !p.Bounds.IntersectsWith(view.Bounds), p.Name + " " + p.Bounds + " round " + view.Bounds);
                    }
                }
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>From a fresh start, Step Viewport Forward moves the selected view to another view's place, in Four, Three and Two Views; Backward brings it back.</summary>
        [Fact]
        public void StepViewportForwardAndBackwardMoveTheSelectedViewFromAFreshStart()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                foreach (string layout in new[] { "mnuFourViews", "mnuThreeViewsLeft", "mnuTwoViewsVertical" })
                {
                    Menu(form, layout);
                    Control[] views = form.graphicWindow.presentTargets.Cast<AbstractGraphicWindow.PresentTarget>().Select(t => t.renderTarget).Where(v => v.Visible).ToArray();
                    Rectangle[] before = views.Select(v => v.Bounds).ToArray();
                    ModelingCommandTests.Mouse(views[1], "OnMouseDown", MouseButtons.Left, 20, 20);
                    ModelingCommandTests.Mouse(views[1], "OnMouseUp", MouseButtons.Left, 20, 20);
                    Menu(form, "mnuStepViewForward");
                    Assert.Contains(views[1].Bounds, before.Where(b => b != before[1]));
                    Menu(form, "mnuStepViewBackward");
                    Assert.Equal(before[1], views[1].Bounds);
                }
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Reset Layout after steps in Four Views or Two Views shows Four Views with the views in panel order; a Step then moves only the selected view (and the one it swaps with). New Scene, set to clear the layout, puts a stepped view back.</summary>
        [Fact]
        public void ResetLayoutShowsFourViewsInPanelOrderAndAStepThenMovesOnlyTheSelectedView()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Control[] views = form.graphicWindow.presentTargets.Cast<AbstractGraphicWindow.PresentTarget>().Select(t => t.renderTarget).ToArray();
                Menu(form, "mnuFourViews");
                Rectangle[] panelOrder = views.Select(v => v.Bounds).ToArray();
                foreach (var (layout, steps) in new[] { ("mnuFourViews", 2), ("mnuTwoViewsVertical", 1) })
                {
                    Menu(form, layout);
                    for (int i = 0; i < steps; i++) Menu(form, "mnuStepViewForward");
                    Menu(form, "mnuClearLayoutHistry");
                    Assert.Equal(panelOrder, views.Select(v => v.Bounds));
                    Assert.All(views, v => Assert.True(v.Visible));
                    Control selected = form.graphicWindow.SelectedPresentTarget.renderTarget;
                    Menu(form, "mnuStepViewForward");
                    Control[] moved = views.Where((v, i) => v.Bounds != panelOrder[i]).ToArray();
                    Assert.Equal(2, moved.Length);
                    Assert.Contains(selected, moved);
                }
                // New Scene with Clear viewport layout on New Scene: the views of the layout shown go back to panel order
                ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner.ClearViewportLayoutOnNewScene = true;
                Menu(form, "mnuStepViewForward");
                using (new Modal(DialogResult.Yes)) Menu(form, "mnuClearScene");
                Assert.Equal(panelOrder, views.Select(v => v.Bounds));
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>File > Recent Files of the menu strip (the top menu by default): its items, as the strip shows them.</summary>
        static ToolStripItemCollection StripRecentFiles(AnimationDesignForm form)
        {
            MenuItem recent = DesignerFixture.Field<MenuItem>(form, "mnuRecentFiles");
            ToolStripMenuItem file = DesignerFixture.Field<MenuStrip>(form, "menuStrip1").Items.OfType<ToolStripMenuItem>().Single(i => i.Text == ((MenuItem)recent.Parent).Text);
            return file.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == recent.Text).DropDownItems;
        }

        /// <summary>A scene saved is listed under the menu strip's File > Recent Files, also after a restart, and opens from there.</summary>
        [Fact]
        public void RecentFilesOfTheMenuStripListASavedSceneAlsoAfterARestartAndOpenIt()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "lnrecent_" + Guid.NewGuid().ToString("N"))).FullName;
            string scene = Path.Combine(folder, "s.lnscene");
            AnimationDesignForm form = Designer.Start();
            try
            {
                Menu(form, "mnuCreateBox");
                ((AnimationDesignGraphicWindow)form.graphicWindow).currentDirectory = folder;   // the file dialog opens there
                using (new Modal(DialogResult.OK, scene)) Menu(form, "mnuSaveModelSceneAs");
                Assert.Equal(new[] { scene }, StripRecentFiles(form).Cast<ToolStripItem>().Select(i => i.Text));
                Designer.Close(form);

                form = Designer.Start(keepUserSettings: true);
                ToolStripItem item = StripRecentFiles(form).Cast<ToolStripItem>().Single();
                Assert.Equal(scene, item.Text);
                item.PerformClick();
                Assert.Single(((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner.AllCharacters);
            }
            finally
            {
                Designer.Close(form);
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// With the Cylinder tool open and a cylinder dragged at 9 slices, a composite tool saved at 5 slices (run from
        /// Customize Composite Tools) makes its own 5-slice cylinder and leaves the dragged one and the panel at 9.
        /// </summary>
        [Fact]
        public void ACompositeToolRunBesideTheOpenCylinderToolMakesItsOwnCylinder()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                NudCtrlPair slices = DesignerFixture.Field<BodyModControl>(form, "bodyModControl").cylinderParamControl.nudCtrlPairSlice;
                Menu(form, "mnuOpenCylinderTool");
                slices.SetValue(5);
                Menu(form, "mnuCreateCompositeToolFromCurrentVisualToolSettings");
                ShortCutOperation composite = (ShortCutOperation)md.shortCutToolManager.compositeOps[0];
                slices.SetValue(9);
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                Control view = form.graphicWindow.selectedPresentTarget.renderTarget;
                Vector2 p = form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, p.X, p.Y);
                for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.Left, p.X + 10 * k, p.Y);
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + 40, p.Y);
                for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, p.X + 40, p.Y - 10 * k);
                ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, p.X + 40, p.Y - 40);
                ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, p.X + 40, p.Y - 40);
                Component dragged = (Component)Assert.Single(md.AllCharacters.Cast<CharacterHolder>()).components[0];
                int draggedVertices = dragged.totalNumVertexs;

                Menu(form, "mnuCustomizeCompositeTool2");
                OperationCustomizeFormDerived customize = md.graphicWindow.customizeFormManager.operationCustomizeForm;
                customize.SelectTool(OperationCustomizeFormDerived.combinedToolGroupName, composite.GetToolIDName());
                DesignerFixture.Field<ToolStripMenuItem>(customize, "executeToolStripMenuItem").PerformClick();
                customize.Close();

                Assert.Equal(2, md.AllCharacters.Count);
                Assert.Equal(draggedVertices, ((Component)((CharacterHolder)md.AllCharacters[0]).components[0]).totalNumVertexs);
                // five vertices a slice
                Assert.Equal(draggedVertices - 4 * 5, ((Component)((CharacterHolder)md.AllCharacters[1]).components[0]).totalNumVertexs);
                Assert.Equal(9, (int)slices.GetValue());
            }
            finally
            {
                Designer.Close(form);
            }
        }

        static void Click(Control c)
        {
            typeof(Control).GetMethod("OnClick", Any).Invoke(c, new object[] { EventArgs.Empty });
        }

        static void Drag(Control view, Vector2 from, Vector2 to)
        {
            ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, from.X, from.Y);
            ModelingCommandTests.Mouse(view, "OnMouseDown", MouseButtons.Left, from.X, from.Y);
            for (int k = 1; k <= 4; k++) ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.Left, from.X + (to.X - from.X) * k / 4, from.Y + (to.Y - from.Y) * k / 4);
            ModelingCommandTests.Mouse(view, "OnMouseUp", MouseButtons.Left, to.X, to.Y);
        }

        /// <summary>
        /// The bottom bar's Sele puts selection mode on and the manipulator buttons off, so a drag from the move
        /// manipulator's X axis selects and leaves the box; Mo puts selection mode off and the same drag moves the box.
        /// </summary>
        [Fact]
        public void SeleLetsADragOnTheManipulatorSelectAndMoEndsIt()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                ModellingControlBottomBar bar = DesignerFixture.Field<ModellingControlBottomBar>(form, "modellingControlBottomBar");
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                Menu(form, "mnuCreateBox");
                CharacterHolder box = md.CharacterCurrent;
                box.Selected = true;
                form.Render();
                AbstractGraphicWindow.PresentTarget target = form.graphicWindow.selectedPresentTarget;
                MotionGismo gismo = md.transformManager.motionGismo;
                Vector2 p = (target.cursorClerk.GetScreenPtFromWorldSpacePt(gismo.GetAxisEndPoint(0, false)) + target.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero)) * 0.5f;
                Func<float> x = () => box.CharacterObject.BaseMatrix.M41;

                Click(bar.cbxSelectionMode);
                Assert.True(md.transformManager.selectionModeManager.IsOn());
                Assert.False(bar.cbxMove.Checked);
                Drag(target.renderTarget, p, p + new Vector2(40, 0));
                Assert.Equal(0f, x());
                Assert.False(box.Selected);   // the marquee, holding no object, took the selection

                box.Selected = true;
                form.Render();

                Click(bar.cbxMove);
                Assert.False(md.transformManager.selectionModeManager.IsOn());
                Assert.False(bar.cbxSelectionMode.Checked);
                Drag(target.renderTarget, p, p + new Vector2(40, 0));
                Assert.True(x() > 1f);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Edit > Undo after Group Pivot's Align to Bounding Box Center puts the group pivot back; Edit > Redo moves it there again.</summary>
        [Fact]
        public void UndoAndRedoPutTheGroupPivotBackAndAgainAfterItsAlign()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                BodyModControl panel = DesignerFixture.Field<BodyModControl>(form, "bodyModControl");
                TreeView groups = DesignerFixture.Field<TreeView>(md.sceneExplorerControl, "treeViewGroups");
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                Menu(form, "mnuCreateBox");
                CharacterHolder box = md.CharacterCurrent;
                Component c = (Component)box.components[0];
                foreach (BaseVertex v in c.ar_Vertexs) c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += new Vector3(200, 100, 0);
                md.MergeCharacterSelection(new System.Collections.ArrayList { box }, ModelDesigner.SelectionOperator.replace);
                // a new group of the Object Groups tree (its menu on empty space), clicked there
                ModelingCommandTests.Mouse(groups, "OnMouseDown", MouseButtons.Right, 2, groups.ClientSize.Height - 2);
                DesignerFixture.Field<ToolStripMenuItem>(md.sceneExplorerControl, "mnuNewGroup").PerformClick();
                TreeNode node = groups.Nodes[groups.Nodes.Count - 1];
                ModelingCommandTests.Mouse(groups, "OnMouseDown", MouseButtons.Left, node.Bounds.X + 2, node.Bounds.Y + 2);
                ModelingCommandTests.Mouse(groups, "OnMouseUp", MouseButtons.Left, node.Bounds.X + 2, node.Bounds.Y + 2);
                var group = (ModelDesigner.SceneExplorerControlDerived.ObjectGroupTreeNode)node;
                Func<Vector3> pivot = () => new Vector3(group.matrix.M41, group.matrix.M42, group.matrix.M43);
                Vector3 before = pivot();

                Click(panel.cbxGroupPivot);
                DesignerFixture.Field<Button>(panel.groupPivotControl, "btnAlignToBoundingBoxCenter").PerformClick();
                Click(panel.cbxGroupPivot);
                Assert.Equal(new Vector3(200, 100, 0), pivot());
                Menu(form, "mnuUndo");
                Assert.Equal(before, pivot());
                Assert.Same(group, groups.Nodes[groups.Nodes.Count - 1]);
                Assert.Single(group.Nodes);   // the group keeps its box
                Menu(form, "mnuRedo");
                Assert.Equal(new Vector3(200, 100, 0), pivot());
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Bone Scale's Length spinner on a box's bone: a new length, the spinner focused again and then left keeps
        /// the length step in undo.
        /// </summary>
        [Fact]
        public void ABoneLengthEditStaysInUndoWhenItsSpinnerIsFocusedAgainBeforeItIsLeft()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Menu(form, "mnuCreateBox");
                // the design data that bone tools read on the box's frames, and the Bone Scale tool on the form's panel
                Character.SetupHelpingFrameInfos(md.CharacterCurrent.CharacterObject);
                FrameDerived bone = md.CharacterCurrent.CharacterObject.allFrames[0];
                bone.designPurposeProperties.selected = true;
                md.SelectedFrame = bone;
                new BoneScaleOp(md);
                NumericUpDown length = DesignerFixture.Field<BoneModControl>(form, "boneModControl").boneScaleCtrl.nudBoneScaleLength;
                MethodInfo gotFocus = typeof(Control).GetMethod("OnGotFocus", Any);
                int steps = md.undoRedoManager.Position;
                gotFocus.Invoke(length, new object[] { EventArgs.Empty });
                length.Value = length.Value + 0.5M;
                gotFocus.Invoke(length, new object[] { EventArgs.Empty });
                typeof(Control).GetMethod("OnLostFocus", Any).Invoke(length, new object[] { EventArgs.Empty });
                Assert.Equal(steps + 1, md.undoRedoManager.Position);
                Assert.Equal((float)length.Value, bone.freshScaleLength);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Create Box in Vertex Mode, then Object Mode, Select All and a typed Offset X: Edit > Undo back over the move, the
        /// selection and the box ticks Vertex Mode and shows its panel, as the designer's mode; Edit > Redo ticks and shows Object Mode again.
        /// </summary>
        [Fact]
        public void UndoAndRedoOverAModeChangeTickAndShowTheModeTheyPutBack()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Func<string, bool> shown = name => DesignerFixture.Field<Control>(form, name).Visible;
                Menu(form, "mnuSetVertexMode");
                Menu(form, "mnuCreateBox");   // a step made in Vertex Mode
                Menu(form, "mnuSetObjectMode");
                Menu(form, "mnuSelectAll");
                NumericalTextBox x = md.transformManager.manipulationInputControl.ntxtXOffsetMove;
                x.txt.Text = My3DUtil.ConvertFloatValueToUnitString(5f, -1);
                StartInputTests.Key(x.txt, "OnKeyDown", Keys.Return);
                for (int i = 0; i < 3; i++) Menu(form, "mnuUndo");   // the move, the selection, the box's add
                Assert.Empty(md.AllCharacters);
                Assert.Equal(ModelDesigner.ObjectMode.vertex, md.CurrentObjectMode);
                Assert.True(DesignerFixture.Field<MenuItem>(form, "mnuSetVertexMode").Checked);
                Assert.False(DesignerFixture.Field<MenuItem>(form, "mnuSetObjectMode").Checked);
                Assert.True(shown("vertexModControl") && !shown("bodyModControl"));
                Menu(form, "mnuRedo");
                Assert.Equal(ModelDesigner.ObjectMode.body, md.CurrentObjectMode);
                Assert.True(DesignerFixture.Field<MenuItem>(form, "mnuSetObjectMode").Checked);
                Assert.True(shown("bodyModControl") && !shown("vertexModControl"));
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// The floating Smart Tips shown after the cursor rests over a box in the view: a click there, which reaches the
        /// tip line standing topmost at that point, selects the box as with the tips off.
        /// </summary>
        [Fact]
        public void AClickWhereTheFloatingSmartTipsStandSelectsTheObjectUnderThem()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                Menu(form, "mnuCreateBox");
                CharacterHolder box = md.CharacterCurrent;
                form.Render();
                Control view = form.graphicWindow.selectedPresentTarget.renderTarget;
                Vector2 p = form.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.Zero);
                form.SmartTipsSystemLocation = new Point((int)p.X - 20, (int)p.Y - 10);   // the tips' kept place, over the box
                Cursor.Position = view.PointToScreen(new Point((int)p.X, (int)p.Y));
                ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, p.X, p.Y);   // the cursor rests there
                System.Threading.Thread.Sleep(600);
                form.OnRenderTimerClick();
                Assert.True(DesignerFixture.Field<Panel>(form, "panelSmartTips").Visible);
                Control top = form;   // the click goes to the topmost control at the cursor
                for (Control c = form; c != null; c = c.GetChildAtPoint(c.PointToClient(Cursor.Position))) top = c;
                Assert.NotSame(view, top);
                Point at = top.PointToClient(Cursor.Position);
                ModelingCommandTests.Mouse(top, "OnMouseDown", MouseButtons.Left, at.X, at.Y);
                Control up = view.Capture ? view : top;   // the release goes to the control holding the mouse
                at = up.PointToClient(Cursor.Position);
                ModelingCommandTests.Mouse(up, "OnMouseUp", MouseButtons.Left, at.X, at.Y);
                Assert.True(box.Selected);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Box tool panel open in the view, floating Smart Tips over its Height field: a press on them there reaches the field, not the view, and they stay away while the pointer rests on the panel.</summary>
        [Fact]
        public void APressOnTheFloatingSmartTipsOverAToolPanelReachesTheFieldUnderThem()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Menu(form, "mnuOpenBoxTool");
                TextBox field = DesignerFixture.Field<TextBox>(DesignerFixture.Field<BodyModControl>(form, "bodyModControl").boxParamControl, "txtHeight");
                Control view = form.graphicWindow.selectedPresentTarget.renderTarget;
                Point onField = view.PointToClient(field.PointToScreen(new Point(5, 5)));
                form.SmartTipsSystemLocation = new Point(onField.X - 10, onField.Y - 5);   // the tips' kept place, over the field
                Cursor.Position = view.PointToScreen(new Point(view.Width - 20, view.Height - 20));
                ModelingCommandTests.Mouse(view, "OnMouseMove", MouseButtons.None, view.Width - 20, view.Height - 20);   // the cursor rests in the view
                System.Threading.Thread.Sleep(600);
                form.OnRenderTimerClick();
                Panel tips = DesignerFixture.Field<Panel>(form, "panelSmartTips");
                Assert.True(tips.Visible);
                Cursor.Position = field.PointToScreen(new Point(5, 5));   // then on the field, under the tips
                Control top = form;
                for (Control c = form; c != null; c = c.GetChildAtPoint(c.PointToClient(Cursor.Position))) top = c;
                Assert.True(tips.Contains(top));
                Point at = top.PointToClient(Cursor.Position);
                ModelingCommandTests.Mouse(top, "OnMouseDown", MouseButtons.Left, at.X, at.Y);
                Control up = view.Capture ? view : field.Capture ? field : top;   // the release goes to the control holding the mouse
                at = up.PointToClient(Cursor.Position);
                ModelingCommandTests.Mouse(up, "OnMouseUp", MouseButtons.Left, at.X, at.Y);
                Assert.True(field.Focused);
                System.Threading.Thread.Sleep(600);
                form.OnRenderTimerClick();
                Assert.False(tips.Visible);
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>View > Windows > Spline Tools Window and Tweak Settings Window show their panels in their windows, the tweak panel as wide as its window.</summary>
        [Fact]
        public void SplineToolsAndTweakSettingsWindowsShowTheirPanels()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                foreach (string name in new[] { "SplineTools", "TweakSettings" })
                {
                    Menu(form, "mnu" + name + "Window");
                    Control host = DesignerFixture.Field<Control>(form, "dockPanel" + name + "_Container");
                    Control panel = DesignerFixture.Field<Control>(form, name == "SplineTools" ? "splineToolsControl" : "miscModControl");
                    Assert.True(host.Visible && panel.Visible);
                    Assert.Same(host, panel.Parent);
                }
                Assert.Equal(DesignerFixture.Field<Control>(form, "dockPanelTweakSettings_Container").ClientSize.Width, DesignerFixture.Field<Control>(form, "miscModControl").Width);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
