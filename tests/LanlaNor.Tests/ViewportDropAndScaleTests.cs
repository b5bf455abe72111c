/*
 * Tests that drive a started designer form through its own protected event handlers, which are
 * invoked by reflection, and that read private controls and lists by name through
 * DesignerFixture.Field. Each test opens the form with Designer.Start and closes it in a finally
 * block. That block also restores any static option or GUI scale it changed and deletes the
 * temporary PNG files it wrote, because those statics and files outlive the form. Drops on a view
 * are aimed at screen points that the view's cursorClerk projects from world positions after a top
 * view has been set and rendered. The tests then assert which object, polygon or panel button the
 * drop, undo, redo or idle tick reached.
 */
using System;
using System.Collections;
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
    /// <summary>Materials and MatCaps dropped on a view, the idle loop's checks of the bottom bar and the material panels, and Preference > GUI Scale.</summary>
    [Collection("GraphicWindow")]
    public class ViewportDropAndScaleTests
    {
        /// <summary>
        /// Public and NonPublic together find the protected On* handlers of Control and ListView.
        /// Static is left out, so only instance members match.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A short forward to DesignerFixture.Field; the caller's type argument is the type the
        /// private member is read as.
        /// </summary>
        static T Field<T>(object o, string name) { return DesignerFixture.Field<T>(o, name); }

        /// <summary>Raises a drag event on a control as Windows Forms does at the screen point of the view point p.</summary>
        static void Drag(Control c, string name, object data, Vector2 p)
        {
            // Windows Forms drag events carry screen coordinates, so the view point is mapped
            // through the control; p is truncated to whole pixels.
            Point s = c.PointToScreen(new Point((int)p.X, (int)p.Y));
            // Passing the exact parameter array selects the one-argument handler. Key state 0
            // means no modifier key, and the data is wrapped in a DataObject as a real drag would
            // deliver it.
            typeof(Control).GetMethod(name, Any, null, new[] { typeof(DragEventArgs) }, null)
                .Invoke(c, new object[] { new DragEventArgs(new DataObject(data), 0, s.X, s.Y, DragDropEffects.Move, DragDropEffects.None) });
        }

        /// <summary>
        /// Reads only the first component's polygons, copied into a new array on every call, so
        /// repeated calls see the current materials.
        /// </summary>
        static Polygon[] Polys(CharacterHolder ch) { return ((Component)ch.components[0]).ar_Polys.Cast<Polygon>().ToArray(); }

        /// <summary>
        /// Two overlapping boxes, with B moved 300 along X and selected, test where drops land:
        /// library materials in body and polygon mode, the Simple Material panel kept in step with
        /// the Materials list, and MatCaps with the preference option off and on.
        /// </summary>
        [Fact]
        public void AMaterialOrMatCapDroppedOnAViewGoesToTheObjectUnderThePoint()
        {
            // The preference dialog later sets this static option; the finally block puts back
            // this value so other tests start from it.
            bool keptOption = ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects;
            // A GUID in "N" form (32 hex digits) keeps names from colliding. The 16 by 16 blank
            // bitmap is only there so the MatCap panel's file drop has an image to load.
            string png = Path.Combine(Path.GetTempPath(), "matcap_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = new Bitmap(16, 16)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            AnimationDesignForm form = Designer.Start();
            try
            {
                AnimationDesignGraphicWindow w = (AnimationDesignGraphicWindow)form.graphicWindow;
                ModelDesigner md = w.modelDesigner;
                md.SetObjectMode(ModelDesigner.ObjectMode.body);
                CharacterHolder a = md.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true);
                // Both boxes are made with the same arguments, so they overlap until B's vertices
                // are shifted below.
                CharacterHolder b = md.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true);
                Component bc = (Component)b.components[0];
                // Each vertex position is moved through the geometry info at its
                // vertexIndexInArray, which puts B 300 units along X while A stays at the origin.
                foreach (BaseVertex v in bc.ar_Vertexs) bc.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += new Vector3(300, 0, 0);
                // Only B is selected; polygon mode and the MatCap preference option below both
                // depend on this selection.
                a.Selected = false;
                b.Selected = true;
                w.viewControlManager.SetToTopView();
                // A render after switching to the top view, before any world point is projected to
                // the screen.
                form.Render();
                AbstractGraphicWindow.PresentTarget view = w.selectedPresentTarget;
                Vector2 overA = view.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, 50, 0));
                // The X values 0 and 300 match the two boxes' positions, so each point falls on
                // one box only.
                Vector2 overB = view.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(300, 50, 0));

                // two materials of the Material Library panel (View > Windows, beside the views; its New Group and New),
                // the first made red and renamed Blue in its editor (a double click, the Diffuse colour picked, its name box) and dragged onto box A
                Field<MenuItem>(form, "mnuMaterialLibrary2Window").PerformClick();
                Control window = Field<Control>(form, "dockPanelMaterialLibrary2");
                // The docked library window must not cover the view, or the drop points could land
                // outside the view's visible area.
                Assert.False(window.RectangleToScreen(window.ClientRectangle).IntersectsWith(view.renderTarget.RectangleToScreen(view.renderTarget.ClientRectangle)));
                MaterialLibraryControl2 materials = Field<MaterialLibraryControl2>(form, "materialLibraryControl2");
                Field<ToolStripMenuItem>(materials, "newGroupToolStripMenuItem").PerformClick();
                Field<ToolStripMenuItem>(materials, "newToolStripMenuItem").PerformClick();
                // One group holding two materials; the first two buttons of that group belong to
                // these two New clicks, in order.
                Field<ToolStripMenuItem>(materials, "newToolStripMenuItem").PerformClick();
                object[] buttons = Field<ArrayList>(Field<ArrayList>(materials, "toolGroups")[0], "toolBtns").Cast<object>().ToArray();
                PictureBox ptx1 = Field<PictureBox>(buttons[0], "ptx"), ptx2 = Field<PictureBox>(buttons[1], "ptx");
                SkinMaterial m1 = materials.GetMaterial(ptx1), m2 = materials.GetMaterial(ptx2);
                // A left double click on the picture box opens the library's material editor for
                // m1.
                typeof(Control).GetMethod("OnMouseDoubleClick", Any).Invoke(ptx1, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                SkinMaterialEditForm libraryEditor = Field<SkinMaterialEditForm>(materials, "skinMaterialEditForm");
                // Clicking the Diffuse label opens a modal colour dialog that blocks the OnClick
                // call. This timer keeps ticking inside the dialog's message loop, so it can
                // answer the dialog.
                using (Timer pick = new Timer { Interval = 50 })
                {
                    pick.Tick += delegate
                    {
                        // Looks among the open modal forms for one whose owner field holds a
                        // ColorDialog. Until that dialog exists, the tick returns and tries again
                        // 50 ms later.
                        ColorDialog dialog = Application.OpenForms.Cast<Form>().Where(d => d.Modal).Select(d => Field<object>(d, "owner")).OfType<ColorDialog>().FirstOrDefault();
                        if (dialog == null) return;
                        // Stopped before acting, so the colour is set and confirmed once only.
                        pick.Stop();
                        Field<Panel>(dialog, "selectedColorPanel").BackColor = Color.Red;
                        Field<Button>(dialog, "okButton").PerformClick();
                    };
                    pick.Start();
                    typeof(Control).GetMethod("OnClick", Any).Invoke(Field<Label>(libraryEditor, "lblDiffuse"), new object[] { EventArgs.Empty });
                }
                // The name typed into the editor's box must show on the library button once the
                // editor closes, as the next assertion checks.
                Field<TextBox>(libraryEditor, "txtName").Text = "Blue";
                libraryEditor.Close();
                Assert.Equal("Blue", Field<Label>(buttons[0], "lblName").Text);
                Assert.Equal(Color.Red.ToArgb(), m1.material.Diffuse.ToColor().ToArgb());
                // Samples the preview's centre pixel. For example, R 200 with G 60 passes the red
                // test below, while a grey 128 with 128 fails it.
                Color middle = ((Bitmap)ptx1.Image).GetPixel(ptx1.Image.Width / 2, ptx1.Image.Height / 2);
                Assert.True(middle.R > 2 * middle.G, middle.ToString());   // the button's preview is red
                // Enter and Drop are raised in that order here; the later drops in this test raise
                // only Drop and still assign.
                Drag(view.renderTarget, "OnDragEnter", ptx1, overA);
                Drag(view.renderTarget, "OnDragDrop", ptx1, overA);
                // In body mode the whole object under the point takes the material, and the other
                // box keeps what it had.
                Assert.All(Polys(a), p => Assert.Same(m1, p.skinMaterial));
                Assert.DoesNotContain(Polys(b), p => p.skinMaterial == m1);

                // in polygon mode the second goes to box B's selected polygons only, as one undo step
                md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
                // Two of B's polygons are selected directly by their flag, not by a pick in the
                // view.
                Polys(b)[0].selected = Polys(b)[1].selected = true;
                // The position is read before the drop, so the check below proves the polygon
                // assignment adds exactly one undo step.
                int step = md.undoRedoManager.Position;
                Drag(view.renderTarget, "OnDragDrop", ptx2, overB);
                // Only the two selected polygons carry m2, and they come back in the same order as
                // B's polygon list.
                Assert.Equal(new[] { Polys(b)[0], Polys(b)[1] }, Polys(b).Where(p => p.skinMaterial == m2));
                Assert.Equal(step + 1, md.undoRedoManager.Position);
                md.SetObjectMode(ModelDesigner.ObjectMode.body);

                // the Simple Material panel shows the Materials panel's list as a material is made (its double click),
                // renamed (the list's label, then its editor's name box) and removed (Delete Unused); one dragged from it onto box B goes to it
                SimpleMaterialControl simple = Field<SimpleMaterialControl>(form, "simpleMaterialControl");
                // A double click on the Simple Material panel makes a new material and opens its
                // editor; SelectedMaterial is that new material.
                typeof(Control).GetMethod("OnDoubleClick", Any).Invoke(simple, new object[] { EventArgs.Empty });
                SkinMaterialEditForm editor = Field<SkinMaterialEditForm>(simple, "skinMaterialEditForm");
                SkinMaterial m3 = editor.SelectedMaterial;
                ListView list = Field<ListView>(md.materialLibraryControl, "listView1");
                // Renames m3 through the Materials list's label-edit handler, finding its row by
                // Tag; the Simple Material button must follow this rename.
                typeof(ListView).GetMethod("OnAfterLabelEdit", Any).Invoke(list, new object[] { new LabelEditEventArgs(list.Items.Cast<ListViewItem>().Single(i => i.Tag == m3).Index, "Red") });
                Func<object[]> simpleButtons = () => Field<ArrayList>(Field<ArrayList>(simple, "toolGroups")[0], "toolBtns").Cast<object>().ToArray();
                // Single also checks that exactly one Simple Material button holds m3.
                object button3 = simpleButtons().Single(btn => Field<SkinMaterial>(btn, "mtrl") == m3);
                Assert.Equal("Red", Field<Label>(button3, "lblName").Text);
                Field<TextBox>(editor, "txtName").Text = "Green";
                editor.Close();
                // A rename made in the editor must reach both the button label and the list row.
                Assert.Equal(new[] { "Green", "Green" }, new[] { Field<Label>(button3, "lblName").Text, list.Items.Cast<ListViewItem>().Single(i => i.Tag == m3).Text });
                Drag(view.renderTarget, "OnDragDrop", Field<PictureBox>(button3, "ptx"), overB);
                // Every polygon of B, including the two that held m2, now uses m3, which leaves m2
                // unused.
                Assert.All(Polys(b), p => Assert.Same(m3, p.skinMaterial));
                // Delete Unused must drop m2, and the Simple Material buttons must then match the
                // Materials list item by item, in the same order.
                Field<ToolStripMenuItem>(md.materialLibraryControl, "deleteUnusedToolStripMenuItem").PerformClick();
                Assert.DoesNotContain(m2, md.materialLibraryControl.skinMaterials.Cast<SkinMaterial>());
                Assert.Equal(md.materialLibraryControl.skinMaterials.Cast<object>(), simpleButtons().Select(btn => Field<SkinMaterial>(btn, "mtrl")));

                // a MatCap (an image dropped on the MatCap panel) dragged onto box A; with the preference option it goes to the selection, B
                MatCapControl matCaps = Field<MatCapControl>(form, "matCapControl");
                Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
                // A file drop of the temporary PNG onto the MatCap panel adds a MatCap button to
                // the new group, which is the last button read below.
                typeof(Control).GetMethod("OnDragDrop", Any).Invoke(matCaps, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { png }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
                object matCapGroup = Field<ArrayList>(matCaps, "toolGroups")[0];
                // The button's MaterialUnit is the object the view's drop handler receives as drag
                // data.
                MatCapControl.MaterialUnit unit = Field<MatCapControl.MaterialUnit>(Field<ArrayList>(matCapGroup, "toolBtns").Cast<object>().Last(), "mtrlUnit");
                Drag(view.renderTarget, "OnDragDrop", unit, overA);
                // With the option off, the MatCap goes to the object under the point, A, and not
                // to the selected B.
                Assert.NotNull(a.character.assignedEnvMapUnit);
                Assert.Null(b.character.assignedEnvMapUnit);
                // Cleared so that the later Null check on A shows the second drop skipped A.
                a.character.assignedEnvMapUnit = null;
                Field<MenuItem>(form, "mnuitemPreference").PerformClick();
                // DoEvents lets the preference form open so it appears in OpenForms; Single also
                // asserts only one is open.
                Application.DoEvents();
                PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
                Field<CheckBox>(preference, "cbxMatCapDragDropAssignmentWorksOnlyOnSelectedObjects").Checked = true;
                Field<Button>(preference, "btnApply").PerformClick();
                // The same drop on A, now with the option applied, must go to the selection, B.
                Drag(view.renderTarget, "OnDragDrop", unit, overA);
                Assert.Null(a.character.assignedEnvMapUnit);
                Assert.NotNull(b.character.assignedEnvMapUnit);
            }
            finally
            {
                Designer.Close(form);
                // Restored after the form is closed, so the option the preference dialog set does
                // not leak into other tests.
                ModelDesigner.MatCapDragDropAssignmentWorksOnlyOnSelectedObjects = keptOption;
                File.Delete(png);
            }
        }

        /// <summary>
        /// Each idle tick of the start form's render timer must switch the bottom bar's scale step
        /// box to the chosen scaling style and mark the panel buttons whose material or MatCap is
        /// in use.
        /// </summary>
        [Fact]
        public void TheIdleLoopShowsTheScaleStepBoxOfTheScalingStyleAndChecksTheMaterialButtonsInUse()
        {
            string png = Path.Combine(Path.GetTempPath(), "matcap_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = new Bitmap(16, 16)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            AnimationDesignForm form = Designer.Start();
            try
            {
                // a pass of the start form's loop, once the checks' half second has gone by
                Action tick = () => { System.Threading.Thread.Sleep(600); form.OnRenderTimerClick(); };
                // The button types are private, so Checked is read through reflection on whatever
                // type the button has.
                Func<object, bool> isChecked = btn => (bool)btn.GetType().GetProperty("Checked").GetValue(btn);

                // Edit > Options > Transforming Options > Scaling Options > Scaling Styles: Iterate steps by the plain box,
                // Relative adds (Maya style) by the other
                ModellingControlBottomBar bar = Field<ModellingControlBottomBar>(form, "modellingControlBottomBar");
                Field<MenuItem>(form, "mnuObjectSteppingScaleRelative").PerformClick();
                // Each menu change only shows up after an idle tick, so one follows every change.
                tick();
                Assert.False(Field<NumericUpDown>(bar, "nudScaleStep").Visible);
                Assert.True(Field<NumericUpDown>(bar, "nudScaleStepMaya").Visible);
                Field<MenuItem>(form, "mnuObjectSteppingScaleIterate").PerformClick();
                tick();
                Assert.True(Field<NumericUpDown>(bar, "nudScaleStep").Visible);
                Assert.False(Field<NumericUpDown>(bar, "nudScaleStepMaya").Visible);

                // the Material Library Window's button of the material open in its editor is checked; deleting it closes the editor
                Field<MenuItem>(form, "mnuMaterialLibrary2Window").PerformClick();
                MaterialLibraryControl2 materials = Field<MaterialLibraryControl2>(form, "materialLibraryControl2");
                Field<ToolStripMenuItem>(materials, "newGroupToolStripMenuItem").PerformClick();
                Field<ToolStripMenuItem>(materials, "newToolStripMenuItem").PerformClick();
                // The only button of the new group, made by the single New click above.
                object button = Field<ArrayList>(Field<ArrayList>(materials, "toolGroups")[0], "toolBtns")[0];
                typeof(Control).GetMethod("OnMouseDoubleClick", Any).Invoke(Field<PictureBox>(button, "ptx"), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) });
                SkinMaterialEditForm editor = Field<SkinMaterialEditForm>(materials, "skinMaterialEditForm");
                tick();
                Assert.True(isChecked(button));
                // Modal answers the delete confirmation with Yes. The editor stays open until the
                // next tick sees that its material is gone and closes it.
                using (new Modal(DialogResult.Yes)) Field<ToolStripMenuItem>(materials, "deleteToolStripMenuItem").PerformClick();
                Assert.False(editor.IsDisposed);
                tick();
                Assert.True(editor.IsDisposed);

                // the MatCap panel's button of the global MatCap (its context menu's Assign To Global MatCap) is checked
                Field<MenuItem>(form, "mnuMatCapWindow").PerformClick();
                MatCapControl matCaps = Field<MatCapControl>(form, "matCapControl");
                Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
                typeof(Control).GetMethod("OnDragDrop", Any).Invoke(matCaps, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { png }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
                object matCap = Field<ArrayList>(Field<ArrayList>(matCaps, "toolGroups")[0], "toolBtns")[0];
                // The right-button press on the button's inner control makes it the context menu's
                // target before the menu item is clicked.
                typeof(Control).GetMethod("OnMouseDown", Any).Invoke(Field<Control>(matCap, "ctrl"), new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
                Field<ToolStripMenuItem>(matCaps, "assignToObjectToolStripMenuItem").PerformClick();
                tick();
                Assert.True(isChecked(matCap));
            }
            finally
            {
                // Run before Designer.Close, while the MatCap panel still exists.
                Field<ToolStripMenuItem>(Field<MatCapControl>(form, "matCapControl"), "removeMatCapInSceneToolStripMenuItem").PerformClick();   // the global MatCap outlives the designer
                Designer.Close(form);
                File.Delete(png);
            }
        }

        /// <summary>
        /// A box made before the Simple Material panel is first shown must still have its material
        /// among the panel's buttons once it opens.
        /// </summary>
        [Fact]
        public void TheSimpleMaterialPanelListsTheSceneMaterialsOnceShown()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                // Assert.Single both checks that the box uses one material and returns it.
                SkinMaterial boxMaterial = (SkinMaterial)Assert.Single(((CharacterHolder)md.AllCharacters[0]).GetUsedMaterialList());
                Field<MenuItem>(form, "mnuSimpleMaterialWindow").PerformClick();
                SimpleMaterialControl simple = Field<SimpleMaterialControl>(form, "simpleMaterialControl");
                Assert.Contains(boxMaterial, Field<ArrayList>(Field<ArrayList>(simple, "toolGroups")[0], "toolBtns").Cast<object>().Select(btn => Field<SkinMaterial>(btn, "mtrl")));
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Geometry > Create Box twice (the second box takes the listed material), a New material, Object Mode, Select All, Delete and Edit > Undo: the Simple Material panel (View > Windows) and the Materials panel list the New material and the boxes' once, the one they now use; after Redo the New one only.</summary>
        [Fact]
        public void UndoOfADeleteListsTheObjectsMaterialOnceInTheMaterialPanels()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                Field<MenuItem>(form, "mnuSimpleMaterialWindow").PerformClick();
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                // Reads the Tags of the Materials list rows afresh on every call, in list order.
                Func<object[]> listed = () => Field<ListView>(md.materialLibraryControl, "listView1").Items.Cast<ListViewItem>().Select(i => i.Tag).ToArray();
                Field<ToolStripMenuItem>(md.materialLibraryControl, "newToolStripMenuItem").PerformClick();
                // The New item is appended at the end of the list.
                object made = listed().Last();
                Field<MenuItem>(form, "mnuSetObjectMode").PerformClick();
                Field<MenuItem>(form, "mnuSelectAll").PerformClick();
                Field<MenuItem>(form, "mnuModelingDelete").PerformClick();
                // After Select All and Delete, only the material no object uses is left listed.
                Assert.Equal(new[] { made }, listed());
                Field<MenuItem>(form, "mnuUndo").PerformClick();
                SkinMaterial boxMaterial = (SkinMaterial)Assert.Single(((CharacterHolder)md.AllCharacters[0]).GetUsedMaterialList());
                // After the undo, each box again uses one and the same material, so the panels
                // must list it once.
                Assert.All(md.AllCharacters.Cast<CharacterHolder>(), ch => Assert.Equal(new object[] { boxMaterial }, ch.GetUsedMaterialList().Cast<object>()));
                Assert.Equal(new object[] { made, boxMaterial }, listed());
                SimpleMaterialControl simple = Field<SimpleMaterialControl>(form, "simpleMaterialControl");
                // The Simple Material buttons must hold the same materials as the list, in the
                // same order.
                Assert.Equal(listed(), Field<ArrayList>(Field<ArrayList>(simple, "toolGroups")[0], "toolBtns").Cast<object>().Select(btn => Field<SkinMaterial>(btn, "mtrl")));
                Field<MenuItem>(form, "mnuRedo").PerformClick();
                // Redo deletes the boxes again and leaves only the New material.
                Assert.Equal(new object[] { made }, listed());
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Create Box, New Material And Assign, a move by the Manipulation Offset and Edit > Undo: the panel lists the same materials, and the box uses the New one itself, not a copy.</summary>
        [Fact]
        public void UndoOfAMoveKeepsTheNewMaterialOfTheObjectListedOnceAndInUse()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                Field<MenuItem>(form, "mnuSimpleMaterialWindow").PerformClick();
                Field<MenuItem>(form, "mnuSetObjectMode").PerformClick();
                Field<MenuItem>(form, "mnuSelectAll").PerformClick();
                Field<MenuItem>(form, "mnuNewMaterialAndAssign").PerformClick();
                Func<object[]> listed = () => Field<ListView>(md.materialLibraryControl, "listView1").Items.Cast<ListViewItem>().Select(i => i.Tag).ToArray();
                // The listed materials after the assignment; after the undo the list must hold
                // these same objects.
                object[] kept = listed();
                SkinMaterial made = (SkinMaterial)kept.Last();
                Assert.Equal("Mtrl_01", made.name);
                NumericalTextBox x = md.transformManager.manipulationInputControl.ntxtXOffsetMove;
                // Five units formatted by the program's own converter, typed into the X move
                // offset box.
                x.txt.Text = My3DUtil.ConvertFloatValueToUnitString(5f, -1);
                // Return commits the offset, which moves the selected box as one undoable step.
                StartInputTests.Key(x.txt, "OnKeyDown", Keys.Return);
                Field<MenuItem>(form, "mnuUndo").PerformClick();
                Assert.Equal(kept, listed());
                // The box must hold the New material object itself, not another one equal to it.
                Assert.All(Polys((CharacterHolder)Assert.Single(md.AllCharacters)), p => Assert.Same(made, p.skinMaterial));
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Create Box twice, the second box selected, New Material And Assign, Edit > Undo and Redo: the undo gives the box back its material and keeps the box before it, the redo assigns again.</summary>
        [Fact]
        public void AssigningAMaterialIsOneUndoStep()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                ((CharacterHolder)md.AllCharacters[1]).Selected = true;
                SkinMaterial former = Polys((CharacterHolder)md.AllCharacters[1])[0].skinMaterial;
                Field<MenuItem>(form, "mnuNewMaterialAndAssign").PerformClick();
                SkinMaterial made = Polys((CharacterHolder)md.AllCharacters[1])[0].skinMaterial;
                // The new material is a distinct object from the box's former one.
                Assert.NotSame(former, made);
                Field<MenuItem>(form, "mnuUndo").PerformClick();
                // The undo must not remove the box created before the assignment; both boxes
                // remain.
                Assert.Equal(2, md.AllCharacters.Count);
                Assert.All(Polys((CharacterHolder)md.AllCharacters[1]), p => Assert.Same(former, p.skinMaterial));
                Field<MenuItem>(form, "mnuRedo").PerformClick();
                Assert.All(Polys((CharacterHolder)md.AllCharacters[1]), p => Assert.Same(made, p.skinMaterial));
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>Create Box, a yellow New material, the Simple Material panel's Copy and Paste on the box's material (the Materials panel, never shown, has no list handle under Mono), Edit > Undo and Redo: the undo gives the box's material its former colours and power, the redo the pasted ones, and both material panels show them.</summary>
        [Fact]
        public void UndoOfPasteMaterialGivesTheMaterialItsFormerColours()
        {
            AnimationDesignForm form = Designer.Start();
            try
            {
                ModelDesigner md = ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner;
                Field<MenuItem>(form, "mnuCreateBox").PerformClick();
                Field<MenuItem>(form, "mnuSimpleMaterialWindow").PerformClick();
                SkinMaterial boxMaterial = Polys((CharacterHolder)md.AllCharacters[0])[0].skinMaterial;
                ListView list = Field<ListView>(md.materialLibraryControl, "listView1");
                Field<ToolStripMenuItem>(md.materialLibraryControl, "newToolStripMenuItem").PerformClick();
                // The New item is the last row of the Materials list.
                SkinMaterial yellow = (SkinMaterial)list.Items[list.Items.Count - 1].Tag;
                yellow.material.Diffuse = yellow.material.Ambient = new Color4(Color.Yellow);
                yellow.material.Power = 40f;
                // The value held before the paste, against which the material is compared after
                // the undo.
                SlimDX.Direct3D9.Material former = boxMaterial.material;
                // the centre of the box material's picture on its Simple Material panel button and in the Materials list
                SimpleMaterialControl simple = Field<SimpleMaterialControl>(form, "simpleMaterialControl");
                Func<SkinMaterial, object> buttonOf = m => Field<ArrayList>(Field<ArrayList>(simple, "toolGroups")[0], "toolBtns").Cast<object>().Single(btn => Field<SkinMaterial>(btn, "mtrl") == m);
                // A right press and release on a button's inner control open its context menu for
                // that material, and then the named item is clicked.
                Action<SkinMaterial, string> menu = (m, item) =>
                {
                    ModelingCommandTests.Mouse(Field<Control>(buttonOf(m), "ctrl"), "OnMouseDown", MouseButtons.Right, 5, 5);
                    ModelingCommandTests.Mouse(Field<Control>(buttonOf(m), "ctrl"), "OnMouseUp", MouseButtons.Right, 5, 5);
                    Field<ToolStripMenuItem>(simple, item).PerformClick();
                };
                object button = buttonOf(boxMaterial);
                // The list row is found once by Tag; its ImageKey then selects the row's picture
                // in the list's image list.
                ListViewItem item = list.Items.Cast<ListViewItem>().Single(i => i.Tag == boxMaterial);
                Func<Image, Color> centre = img => ((Bitmap)img).GetPixel(img.Width / 2, img.Height / 2);
                // The centre pixel of the box material's button picture and of its list picture,
                // in that order.
                Func<Color[]> shown = () => new[] { centre(Field<PictureBox>(button, "ptx").Image), centre(Field<ImageList>(md.materialLibraryControl, "imageList1").Images[item.ImageKey]) };
                Color[] formerShown = shown();
                menu(yellow, "copyToolStripMenuItem");
                menu(boxMaterial, "pasteToolStripMenuItem");
                // The paste copies the yellow material's colours and power into the box's
                // material.
                Assert.Equal(yellow.material, boxMaterial.material);
                Color[] pastedShown = shown();
                // The button's picture must change, and both panels must show the same colour.
                Assert.NotEqual(formerShown[0], pastedShown[0]);
                Assert.Equal(pastedShown[0], pastedShown[1]);
                Field<MenuItem>(form, "mnuUndo").PerformClick();
                Assert.Equal(former, boxMaterial.material);
                // The undo must restore the values and both pictures; the redo below must bring
                // back the pasted ones.
                Assert.Equal(formerShown, shown());
                Field<MenuItem>(form, "mnuRedo").PerformClick();
                Assert.Equal(yellow.material, boxMaterial.material);
                Assert.Equal(pastedShown, shown());
            }
            finally
            {
                Designer.Close(form);
            }
        }

        /// <summary>
        /// Preference &gt; GUI Scale, with all six boxes set to 2 and applied, must put 2 into the
        /// scale statics and double the toolbar's image size. The finally block restores the seven
        /// saved statics.
        /// </summary>
        [Fact]
        public void GuiScaleSetsTheScalesThatTheControlsTake()
        {
            // The order of this array is the order the finally block uses to write the values
            // back.
            float[] kept = { My3DUtil.ToolbarScale, My3DUtil.menuItemScaleSet, My3DUtil.treeViewItemScaleSet, My3DUtil.tooltipScaleSet, My3DUtil.viewPortBtnScaleSet, RadialMenuUnit.RadialMenuItem.FontScaleSet, RadialMenuUnit.RadialMenuItem.FontScale };
            AnimationDesignForm form = Designer.Start();
            try
            {
                Field<MenuItem>(form, "mnuitemPreference").PerformClick();
                Application.DoEvents();
                PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
                foreach (string box in new[] { "nudToolbarScale", "nudMenuScale", "nudTreeViewScale", "nudTooltipsScale", "nudViewPortBtnScale", "nudRadialMenuFontScale" })
                {
                    Field<NumericUpDown>(preference, box).Value = 2;
                }
                // Modal answers the restart prompt with OK.
                using (new Modal(DialogResult.OK)) Field<Button>(preference, "btnApply").PerformClick();   // asks for a restart

                // Four of the statics are checked directly. The toolbar scale shows through the
                // doubled image size, and the tooltip scale through owner-drawn tooltips.
                Assert.Equal(new[] { 2f, 2f, 2f, 2f }, new[] { My3DUtil.menuItemScaleSet, My3DUtil.treeViewItemScaleSet, My3DUtil.viewPortBtnScaleSet, RadialMenuUnit.RadialMenuItem.FontScale });
                Size icon = Field<ImageList>(form, "imageListToolBar").ImageSize;
                // For example, a 16 by 16 toolbar image list must give the bar manager 32 by 32
                // images.
                Assert.Equal(new Size(icon.Width * 2, icon.Height * 2), Field<DevExpress.XtraBars.BarManager>(form, "barManager1").Images.ImageSize);
                Assert.NotEmpty(AbstractGraphicWindow.ToolTipControls);
                Assert.All(AbstractGraphicWindow.ToolTipControls.Cast<ToolTip>(), t => Assert.True(t.OwnerDraw));   // drawn at the tooltip scale
            }
            finally
            {
                Designer.Close(form);
                My3DUtil.ToolbarScale = kept[0]; My3DUtil.menuItemScaleSet = kept[1]; My3DUtil.treeViewItemScaleSet = kept[2]; My3DUtil.tooltipScaleSet = kept[3];
                My3DUtil.viewPortBtnScaleSet = kept[4]; RadialMenuUnit.RadialMenuItem.FontScaleSet = kept[5]; RadialMenuUnit.RadialMenuItem.FontScale = kept[6];
            }
        }

        /// <summary>A MatCap dropped on a box, then dropped again with Shift (KeyState 4) and with Ctrl (KeyState 8), as the panel's items say: Shift removes the box's matcap, Ctrl toggles its MatCap Enabled, neither assigns.</summary>
        [Fact]
        public void ShiftAndCtrlMatCapDropsRemoveAndToggle()
        {
            string png = Path.Combine(Path.GetTempPath(), "matcap_" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap bmp = new Bitmap(16, 16)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            AnimationDesignForm form = Designer.Start();
            try
            {
                AnimationDesignGraphicWindow w = (AnimationDesignGraphicWindow)form.graphicWindow;
                w.modelDesigner.SetObjectMode(ModelDesigner.ObjectMode.body);
                CharacterHolder box = w.modelDesigner.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true);
                w.viewControlManager.SetToTopView();
                form.Render();
                Control view = w.selectedPresentTarget.renderTarget;
                Vector2 overBox = w.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(0, 50, 0));
                MatCapControl matCaps = Field<MatCapControl>(form, "matCapControl");
                Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
                typeof(Control).GetMethod("OnDragDrop", Any).Invoke(matCaps, new object[] { new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { png }), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move) });
                MatCapControl.MaterialUnit unit = Field<MatCapControl.MaterialUnit>(Field<ArrayList>(Field<ArrayList>(matCaps, "toolGroups")[0], "toolBtns").Cast<object>().Last(), "mtrlUnit");
                // The screen point is taken once; each drop below reuses it with a different key
                // state.
                Point s = view.PointToScreen(new Point((int)overBox.X, (int)overBox.Y));
                Action<int> drop = keys => typeof(Control).GetMethod("OnDragDrop", Any, null, new[] { typeof(DragEventArgs) }, null)
                    .Invoke(view, new object[] { new DragEventArgs(new DataObject(unit), keys, s.X, s.Y, DragDropEffects.Move, DragDropEffects.None) });
                // A plain drop assigns the MatCap and leaves MatCap rendering on.
                drop(0);
                Assert.NotNull(box.character.assignedEnvMapUnit);
                Assert.True(box.character.canRenderInMatCap);
                // With Shift the box's MatCap is removed.
                drop(4);
                Assert.Null(box.character.assignedEnvMapUnit);
                // With Ctrl the box's MatCap stays empty and its MatCap rendering flag turns off.
                drop(8);
                Assert.Null(box.character.assignedEnvMapUnit);
                Assert.False(box.character.canRenderInMatCap);
            }
            finally
            {
                Designer.Close(form);
                File.Delete(png);
            }
        }

        /// <summary>MatCap > Create From Scene renders the scene into cube faces through the selected view; the view picks as before it, so the new matcap dropped on the box goes to the box.</summary>
        [Fact]
        public void AfterCreateFromSceneADropOnTheBoxStillHitsIt()
        {
            // Create From Scene must leave the selected view's picking as it was, so the new
            // MatCap dropped on the box reaches the box.
            AnimationDesignForm form = Designer.Start();
            try
            {
                AnimationDesignGraphicWindow w = (AnimationDesignGraphicWindow)form.graphicWindow;
                w.modelDesigner.SetObjectMode(ModelDesigner.ObjectMode.body);
                CharacterHolder box = w.modelDesigner.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true);
                Component bc = (Component)box.components[0];
                // off the origin, where the capture's eye stands inside the box
                foreach (BaseVertex v in bc.ar_Vertexs) bc.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX += new Vector3(300, 0, 300);
                w.viewControlManager.SetToTopView();
                form.Render();
                Control view = w.selectedPresentTarget.renderTarget;
                // The world point matches the box's new position at 300 along X and Z.
                Vector2 overBox = w.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(300, 50, 300));
                // Taken before Create From Scene, so the drop uses the point as the view projected
                // it beforehand.
                Point s = view.PointToScreen(new Point((int)overBox.X, (int)overBox.Y));
                MatCapControl matCaps = Field<MatCapControl>(form, "matCapControl");
                Field<ToolStripMenuItem>(matCaps, "newGroupToolStripMenuItem").PerformClick();
                // Modal answers the dialog that Create From Scene raises with OK.
                using (new Modal(DialogResult.OK)) Field<ToolStripMenuItem>(matCaps, "createFromSceneToolStripMenuItem").PerformClick();
                // The MatCap just created is the last button of the group.
                MatCapControl.MaterialUnit unit = Field<MatCapControl.MaterialUnit>(Field<ArrayList>(Field<ArrayList>(matCaps, "toolGroups")[0], "toolBtns").Cast<object>().Last(), "mtrlUnit");
                typeof(Control).GetMethod("OnDragDrop", Any, null, new[] { typeof(DragEventArgs) }, null)
                    .Invoke(view, new object[] { new DragEventArgs(new DataObject(unit), 0, s.X, s.Y, DragDropEffects.Move, DragDropEffects.None) });
                Assert.NotNull(box.character.assignedEnvMapUnit);
            }
            finally
            {
                Designer.Close(form);
            }
        }
    }
}
