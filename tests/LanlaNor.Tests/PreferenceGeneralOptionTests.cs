using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Edit > Preference's General, Filters and Colors options and the soft selection style, each through its control and the action it names.</summary>
    [Collection("GraphicWindow")]
    public class PreferenceGeneralOptionTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public PreferenceGeneralOptionTests(DesignerFixture f) { this.f = f; }

        /// <summary>Opens Edit > Preference, sets its controls and presses Apply (which closes it).</summary>
        void Preference(Action<PreferenceForm> set)
        {
            f.Click("mnuitemPreference");
            Application.DoEvents();
            PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
            try
            {
                set(preference);
                DesignerFixture.Field<Button>(preference, "btnApply").PerformClick();
            }
            finally
            {
                if (!preference.IsDisposed) preference.Close();
            }
        }

        static void Tick(PreferenceForm p, string box, bool value) { DesignerFixture.Field<CheckBox>(p, box).Checked = value; }

        /// <summary>A fresh box from Geometry > Create > Box, the only object selected.</summary>
        CharacterHolder NewBox()
        {
            f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            f.md.ClearSelection(true);
            f.Click("mnuCreateBox");
            f.md.CharacterCurrent.Selected = true;
            return f.md.CharacterCurrent;
        }

        static void Set(PreferenceForm p, string nud, decimal value) { DesignerFixture.Field<NumericUpDown>(p, nud).Value = value; }

        /// <summary>
        /// General tab: Subdivision toggles on at the Startup subdivision level; with a warning
        /// amount of 100 polygons, Subdivision 3 of a box (384 quads) asks first and a No leaves it
        /// as it was, while Subdivision 1 (24) does not ask; an object with Auto Subd Crease gets
        /// its hard edges creased by the Auto subd crease weight; the Pivot tool's manipulator
        /// has the Pivot size.
        /// </summary>
        [Fact]
        public void GeneralOptionsActOnSubdivisionAndThePivot()
        {
            Component c = (Component)NewBox().components[0];
            float keptWeight = BaseCharacterHolder.AutoSubDCreaseWeight;
            int keptPolys = ModelDesigner.MaxSubdPolyNumber, keptPivot = BaseGismo.PivotManipulatorSize;
            try
            {
                f.Click("mnuToggleSubdivision");
                Assert.Equal(ModelDesigner.startupSubdivisionLevel, ((Component)f.md.CharacterCurrent.components[0]).subdivisionLevel);
                f.Click("mnuToggleSubdivision");

                Preference(p =>
                {
                    Set(p, "nudMaxSubdPolyNumber", 100);
                    Set(p, "nudAutoSubdCreaseWeight", 0.5m);
                    Set(p, "nudPivotManipulatorSize", 32);
                });
                using (Modal modal = new Modal(DialogResult.No))
                {
                    f.Click("mnuSubdivision3");
                    Assert.Single(modal.messages);
                }
                Assert.Equal(0, ((Component)f.md.CharacterCurrent.components[0]).subdivisionLevel);

                f.Click("mnuAutoSubdCrease");
                f.Click("mnuSubdivision1");
                Assert.Equal(1, ((Component)f.md.CharacterCurrent.components[0]).subdivisionLevel);
                Assert.Equal(12, c.ar_Edges.Take(c.totalNumEdges).Count(e => c.ar_EdgeSubdCreaseValues[e.edgeIndexInArray].creaseWeight == 0.5f));
                f.Click("mnuSubdivision0");

                f.Click("mnuPivotTool");
                f.form.Render();
                MotionGismo pivot = f.md.transformManager.pivotGismo;
                Vector3 centre = new Vector3(pivot.Matrix.M41, pivot.Matrix.M42, pivot.Matrix.M43);
                float expected = My3DUtil.GetGismoWroldSpaceHalfSizeStatic(f.md.graphicWindow, centre, new Vector2(32, 32));
                Assert.Equal(expected, Vector3.Distance(pivot.GetAxisEndPoint(0, false), centre), 2);
                f.Click("mnuPivotTool");
            }
            finally
            {
                BaseCharacterHolder.AutoSubDCreaseWeight = keptWeight;
                ModelDesigner.MaxSubdPolyNumber = keptPolys;
                BaseGismo.PivotManipulatorSize = keptPivot;
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }

        static void Colour(PreferenceForm p, string label, System.Drawing.Color colour) { DesignerFixture.Field<Label>(p, label).BackColor = colour; }

        /// <summary>The colours of the lines the last frame drew (the stand-in device keeps them).</summary>
        int[] DrawnLines()
        {
            f.form.Render();
            return ((AnimationDesignGraphicWindow)f.form.graphicWindow).presentTargets.Cast<AbstractGraphicWindow.PresentTarget>()
                .SelectMany(t => t.device.LineColors).Select(c => c.ToArgb()).ToArray();
        }

        /// <summary>
        /// Units: clearing the inch box and leaving it puts the old value back, with no error.
        /// </summary>
        [Fact]
        public void ClearedUnitBoxGetsItsValueBackOnLeaving()
        {
            f.Click("mnuitemPreference");
            Application.DoEvents();
            PreferenceForm preference = Application.OpenForms.OfType<PreferenceForm>().Single();
            try
            {
                TextBox inch = DesignerFixture.Field<TextBox>(preference, "txtUnitInch");
                string before = inch.Text;
                typeof(Control).GetMethod("OnGotFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(inch, new object[] { EventArgs.Empty });
                inch.Text = string.Empty;
                typeof(Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(inch, new object[] { EventArgs.Empty });
                Assert.Equal(before, inch.Text);
            }
            finally
            {
                DesignerFixture.Field<Button>(preference, "btnCancel").PerformClick();
                if (!preference.IsDisposed) preference.Close();
            }
        }

        /// <summary>
        /// Colors tab: the frame draws with the fog colour, the grid axis in its colour and alpha,
        /// the move manipulator's pivot, the rotation manipulator's outer circle and a guide line
        /// (Create Object Guide Lines from an edge) in theirs; a selected object's hierarchy node
        /// is marked in the tree node check colour; the form takes the dock caption scheme and its
        /// dock manager the hide speed.
        /// </summary>
        [Fact]
        public void ColorsReachWhatTheFrameAndTheTreesDraw()
        {
            CharacterHolder box = NewBox();
            System.Drawing.Color fog = LanlaNor.Character.FogColor, pivot = BaseGismo.PivotColor, outer = BaseGismo.RotationOuterCircleColor;
            System.Drawing.Color check = AnimationDesignGraphicWindow.TreeNodeCheckColor;
            int axisX = ModelDesigner.GridAxisColorX, axisAlpha = ModelDesigner.GridAxisAlpha, guide = ModelDesigner.GuidLineColor;
            bool sync = f.md.SynchronizeObjectHierarchyNodeSelection;
            MenuItem gridAxis = DesignerFixture.Field<MenuItem>(f.form, "mnuShowGridAxis");
            bool gridAxisShown = gridAxis.Checked;
            try
            {
                Preference(p =>
                {
                    Colour(p, "lblFogColor", System.Drawing.Color.FromArgb(10, 20, 30));
                    Colour(p, "lblClrGridAxisColorX", System.Drawing.Color.FromArgb(40, 50, 60));
                    Set(p, "nudGridAxisAlpha", 200);
                    Colour(p, "lblPivotColor", System.Drawing.Color.FromArgb(70, 80, 90));
                    Colour(p, "lblRotationOuterCircleColor", System.Drawing.Color.FromArgb(100, 110, 120));
                    Colour(p, "lblClrGuidLine", System.Drawing.Color.FromArgb(130, 140, 150));
                    Colour(p, "lblTreeNodeCheckColor", System.Drawing.Color.FromArgb(160, 170, 180));
                    Tick(p, "cbxSynchronizeObjectHierarchyNodeSelection", true);
                    DesignerFixture.Field<ComboBox>(p, "cmbxDxpScheme").SelectedIndex = 2;
                    Set(p, "nudDockHideSpeed", 5);
                });
                if (!gridAxis.Checked) f.Click("mnuShowGridAxis");
                f.Click("mnuMoveManipulator");
                int[] lines = DrawnLines();
                Assert.Equal(System.Drawing.Color.FromArgb(10, 20, 30).ToArgb(), f.md.graphicWindow.device.GetRenderState(SlimDX.Direct3D9.RenderState.FogColor));
                Assert.Contains(System.Drawing.Color.FromArgb(200, 40, 50, 60).ToArgb(), lines);
                Assert.Contains(System.Drawing.Color.FromArgb(70, 80, 90).ToArgb(), lines);
                f.Click("mnuRotateManipulator");
                Assert.Contains(System.Drawing.Color.FromArgb(100, 110, 120).ToArgb(), DrawnLines());

                f.md.SetObjectMode(ModelDesigner.ObjectMode.edge);
                Component c = (Component)box.components[0];
                c.MergeEdgeSelection(new ArrayList { c.ar_Edges[0] }, ModelDesigner.SelectionOperator.replace);
                f.Click("mnuCreateGuidLines");
                Assert.Contains(System.Drawing.Color.FromArgb(130, 140, 150).ToArgb(), DrawnLines());

                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
                box.Selected = false;
                box.Selected = true;
                Assert.Equal(System.Drawing.Color.FromArgb(160, 170, 180), box.hierarchyNode.BackColor);
                Assert.Equal("iMaginary", DesignerFixture.Field<DevExpress.LookAndFeel.DefaultLookAndFeel>(f.form, "defaultLookAndFeel1").LookAndFeel.SkinName);
                Assert.Equal(5, DesignerFixture.Field<DevExpress.XtraBars.Docking.DockManager>(f.form, "dockManager1").AutoHideSpeed);
            }
            finally
            {
                LanlaNor.Character.FogColor = fog;
                BaseGismo.PivotColor = pivot;
                BaseGismo.RotationOuterCircleColor = outer;
                AnimationDesignGraphicWindow.TreeNodeCheckColor = check;
                ModelDesigner.GridAxisColorX = axisX;
                ModelDesigner.GridAxisAlpha = axisAlpha;
                ModelDesigner.GuidLineColor = guide;
                f.md.SynchronizeObjectHierarchyNodeSelection = sync;
                if (gridAxis.Checked != gridAxisShown) f.Click("mnuShowGridAxis");
                f.Click("mnuMoveManipulator");
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }

        /// <summary>
        /// View > Fog Enabled unticks and ticks again; the frame fogs with the preferences' fog start
        /// and end only while it is ticked, and File > Save User Settings keeps it.
        /// </summary>
        [Fact]
        public void FogEnabledTurnsTheFrameFogOnAndOffAndTheSaveKeepsIt()
        {
            MenuItem fog = DesignerFixture.Field<MenuItem>(f.form, "mnuFogEnabled");
            SlimDX.Direct3D9.Device device = f.md.graphicWindow.device;
            bool ticked = fog.Checked;
            try
            {
                if (!ticked) f.Click("mnuFogEnabled");
                f.form.Render();
                Assert.Equal(1, device.GetRenderState(SlimDX.Direct3D9.RenderState.FogEnable));
                Assert.Equal(LanlaNor.Character.FogStart, device.GetRenderState<float>(SlimDX.Direct3D9.RenderState.FogStart));
                Assert.Equal(LanlaNor.Character.FogEnd, device.GetRenderState<float>(SlimDX.Direct3D9.RenderState.FogEnd));
                f.Click("mnuFogEnabled");
                Assert.False(fog.Checked);
                f.form.Render();
                Assert.Equal(0, device.GetRenderState(SlimDX.Direct3D9.RenderState.FogEnable));
                using (new Modal(DialogResult.OK)) f.Click("mnuSaveUserSettings");
                System.Data.DataSet saved = new System.Data.DataSet();
                using (System.IO.FileStream fs = System.IO.File.OpenRead(AnimationDesignGraphicWindow.GetPreferenceFileName())) saved.ReadXml(fs, System.Data.XmlReadMode.ReadSchema);
                Assert.Equal(false, saved.Tables.Cast<System.Data.DataTable>().Single(t => t.Columns.Contains("FogEnabled")).Rows[0]["FogEnabled"]);
            }
            finally
            {
                if (fog.Checked != ticked) f.Click("mnuFogEnabled");
            }
        }

        /// <summary>File > Save User Settings, then the saved value of the column.</summary>
        object SavedUserSetting(string column)
        {
            using (new Modal(DialogResult.OK)) f.Click("mnuSaveUserSettings");
            System.Data.DataSet saved = new System.Data.DataSet();
            using (System.IO.FileStream fs = System.IO.File.OpenRead(AnimationDesignGraphicWindow.GetPreferenceFileName())) saved.ReadXml(fs, System.Data.XmlReadMode.ReadSchema);
            return saved.Tables.Cast<System.Data.DataTable>().Single(t => t.Columns.Contains(column)).Rows[0][column];
        }

        /// <summary>
        /// View > Render Options > Anti-Alias Enabled ticks and unticks; every viewport's device is made again, with the
        /// preferences' multisample type and quality while it is ticked and with none after, and
        /// File > Save User Settings keeps it.
        /// </summary>
        [Fact]
        public void AntiAliasEnabledRemakesTheDevicesMultisampledAndTheSaveKeepsIt()
        {
            MenuItem antiAlias = DesignerFixture.Field<MenuItem>(f.form, "mnuAntiAliasEnabled");
            bool ticked = antiAlias.Checked;
            try
            {
                if (ticked) f.Click("mnuAntiAliasEnabled");
                f.Click("mnuAntiAliasEnabled");
                Assert.True(antiAlias.Checked);
                foreach (AbstractGraphicWindow.PresentTarget pt in f.md.graphicWindow.presentTargets)
                {
                    Assert.Equal((SlimDX.Direct3D9.MultisampleType)AbstractGraphicWindow.MultisampleType, pt.device.PresentParameters.Multisample);
                    Assert.Equal(AbstractGraphicWindow.MultisampleQuality, pt.device.PresentParameters.MultisampleQuality);
                }
                Assert.Equal(true, SavedUserSetting("AntiAliasEnabled"));
                f.Click("mnuAntiAliasEnabled");
                Assert.False(antiAlias.Checked);
                foreach (AbstractGraphicWindow.PresentTarget pt in f.md.graphicWindow.presentTargets)
                    Assert.Equal(SlimDX.Direct3D9.MultisampleType.None, pt.device.PresentParameters.Multisample);
            }
            finally
            {
                if (antiAlias.Checked != ticked) f.Click("mnuAntiAliasEnabled");
            }
        }

        /// <summary>
        /// View > Object Shading > Freeze MatCap Angle ticks; with a MatCap in use, the env map pass keeps the view of
        /// the frame that froze it when the camera turns after, and File > Save User Settings keeps it.
        /// </summary>
        [Fact]
        public void FreezeMatCapAngleKeepsTheEnvMapViewOfTheFrameThatFrozeItAndTheSaveKeepsIt()
        {
            MenuItem freeze = DesignerFixture.Field<MenuItem>(f.form, "mnuFreezeMatCapAngle");
            AbstractGraphicWindow.PresentTarget pt = f.md.graphicWindow.selectedPresentTarget;
            Character.EnvMapUnit selected = Character.selectedEnvMapUnit;
            bool ticked = freeze.Checked;
            try
            {
                Character.selectedEnvMapUnit = new Character.EnvMapUnit("MatCap");   // the MatCap picked in the MatCap window
                Character.TestingEnvMap = true;   // the env map pass, on while MatCap > Create From Scene renders
                if (ticked) f.Click("mnuFreezeMatCapAngle");
                f.Click("mnuFrontView");
                f.Click("mnuFreezeMatCapAngle");
                Assert.True(freeze.Checked);
                f.form.Render();
                Matrix front = pt.matView;
                Assert.True(pt.envMapFrozen);
                Assert.Equal(front, pt.envMapFrozenMatView);
                f.Click("mnuTopView");
                f.form.Render();
                Assert.NotEqual(front, pt.matView);
                Assert.Equal(front, pt.envMapFrozenMatView);
                Assert.Equal(true, SavedUserSetting("EnvMapFrozen"));
            }
            finally
            {
                Character.TestingEnvMap = false;
                Character.selectedEnvMapUnit = selected;
                if (freeze.Checked != ticked) f.Click("mnuFreezeMatCapAngle");
            }
        }

        /// <summary>
        /// Entries unticked on the Filters tab are passed over by Selection Modes > Cycle Down,
        /// Cycle Shading, the manipulator orientation's Cycle Up and Cycle Individual Object Shading.
        /// </summary>
        [Fact]
        public void CyclesPassOverTheEntriesTheFiltersUntick()
        {
            NewBox();
            ModellingControlBottomBar bar = DesignerFixture.Field<ModellingControlBottomBar>(f.form, "modellingControlBottomBar");
            try
            {
                Preference(p =>
                {
                    Tick(p, "cbxEdgeMode", false);
                    Tick(p, "cbxShadingShaded", false);
                    Tick(p, "cbxManipulatorOriObject", false);
                    Tick(p, "cbxIndividualMeshShadingSolidGray", false);
                });
                f.md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
                f.Click("mnuCycleSelectionModeDown");
                Assert.Equal(ModelDesigner.ObjectMode.vertex, f.md.currentObjectMode);

                f.Click("mnuModelingWireFrame");
                f.Click("mnuModelingCycleShading");
                Assert.True(DesignerFixture.Field<MenuItem>(f.form, "mnuModelingShadedPlusWireFrame").Checked);

                bar.rdbWorldOri.Checked = true;
                f.Click("mnuCycleManipulatorOrientationUp");
                Assert.True(bar.rdbSelectionOri.Checked);

                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
                Character box = f.md.CharacterCurrent.character;
                box.drawInGray = box.drawInTransparent = box.drawInWireFrame = false;
                f.Click("mnuCycleIndividualObjectShading");
                Assert.True(box.drawInTransparent);
            }
            finally
            {
                foreach (bool[] flags in new[] { f.md.CycleObjectModeFilterFlags, f.md.CycleShadingFilterFlags, f.md.CycleManipulatorOrientationStyleFilterFlags, f.md.CycleObjectIndividualShadingFilterFlags })
                    Array.Clear(flags, 0, flags.Length);
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }

        /// <summary>
        /// With a box corner selected and a fall-off of 180, Spherical weights every corner but the
        /// opposite one (173 away in a straight line); Over surface, chosen on the Soft Selection
        /// panel, only the three along an edge (the others are 200 and 300 away along the mesh);
        /// Selection > Soft Selection Options > Spherical brings the others back.
        /// </summary>
        [Fact]
        public void OverSurfaceWeightsByTheDistanceAlongTheMesh()
        {
            Component c = (Component)NewBox().components[0];
            f.md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            Vertex corner = (Vertex)c.ar_Vertexs.First(v => Meshes.Pos(v) == new Vector3(50, 50, 50));
            c.MergeVertexSelection(new ArrayList { corner }, ModelDesigner.SelectionOperator.replace);
            SoftSelectionControl window = DesignerFixture.Field<SoftSelectionControl>(f.form, "modellingSoftSelectionControl");
            try
            {
                window.cbxVertexSoftSelectionEnable.Checked = true;
                window.nudFallOut.Value = 180;
                Assert.Equal(7, c.ar_Vertexs.Cast<Vertex>().Count(v => v.weight > 0));

                DesignerFixture.Field<RadioButton>(window, "rdbSurface").PerformClick();
                Assert.True(window.SurfaceSoftSelectionStyle);
                Assert.Equal(4, c.ar_Vertexs.Cast<Vertex>().Count(v => v.weight > 0));

                f.Click("mnuSoftSelectionSpherical");
                Assert.Equal(7, c.ar_Vertexs.Cast<Vertex>().Count(v => v.weight > 0));
            }
            finally
            {
                f.Click("mnuSoftSelectionSpherical");
                window.cbxVertexSoftSelectionEnable.Checked = false;
                window.nudFallOut.Value = 1;
                f.md.SetObjectMode(ModelDesigner.ObjectMode.body);
            }
        }
    }
}
