using System;
using System.Linq;
using LanlaNor.AnimationDesign;
using SlimDX;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Selection, transform and view jobs through a running designer holding one box.</summary>
    public sealed class BoxDesigner : IDisposable
    {
        public readonly AnimationDesignForm form = Designer.Start();
        public AnimationDesignGraphicWindow Window { get { return (AnimationDesignGraphicWindow)form.graphicWindow; } }
        public ModelDesigner Md { get { return Window.modelDesigner; } }
        /// <summary>A menu item of the form (internal fields).</summary>
        public System.Windows.Forms.MenuItem Mnu(string name) { return DesignerFixture.Field<System.Windows.Forms.MenuItem>(form, name); }
        public void Dispose() { form.Close(); }

        /// <summary>A fresh 100-unit box made by the box tool into the scene (earlier ones deselected), in object mode.</summary>
        public CharacterHolder NewBox()
        {
            Md.SetObjectMode(ModelDesigner.ObjectMode.body);
            foreach (CharacterHolder old in Md.AllCharacters.Cast<CharacterHolder>().ToArray()) old.Selected = false;
            return Md.createBoxOp.Create(100, 100, 100, 1, 1, 1, false, true);
        }
    }

    [Collection("GraphicWindow")]
    public class SelectionViewTests : IClassFixture<BoxDesigner>
    {
        readonly BoxDesigner d;
        public SelectionViewTests(BoxDesigner d) { this.d = d; }

        static Component Mesh(CharacterHolder ch) { return (Component)ch.components[0]; }
        static int SelectedPolys(CharacterHolder ch) { return Mesh(ch).ar_Polys.Cast<Polygon>().Count(p => p.selected); }

        static Vector3 Center(CharacterHolder ch)
        {
            Component c = Mesh(ch);
            Vector3 s = Vector3.Zero;
            for (int i = 0; i < c.totalNumVertexs; i++) s += BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]);
            return s * (1f / c.totalNumVertexs);
        }

        [Fact]
        public void SelectAllInvertAndGrowFollowTheMode()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            Assert.True(box.Selected);

            md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            d.Mnu("mnuSelectAll").PerformClick();
            Assert.Equal(6, SelectedPolys(box));
            d.Mnu("mnuModelingClearSelection").PerformClick();
            Assert.Equal(0, SelectedPolys(box));
            ((Polygon)Mesh(box).ar_Polys[0]).selected = true;
            d.Mnu("mnuGrowSelection").PerformClick();
            Assert.Equal(5, SelectedPolys(box));
            d.Mnu("mnuInverseSelection").PerformClick();
            Assert.Equal(1, SelectedPolys(box));
            d.Mnu("mnuShrinkSelection").PerformClick();
            Assert.Equal(0, SelectedPolys(box));
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        /// <summary>
        /// Save Current Subobject Selection keeps the polygon selection and Restore Last puts it back;
        /// saving again opens the dialog, where Merge and Confirm keep the union of both selections.
        /// </summary>
        [Fact]
        public void SavedSubobjectSelectionIsRestoredAndMergedThroughTheDialog()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            Polygon[] polys = Mesh(box).ar_Polys.Cast<Polygon>().ToArray();
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys[0] }, ModelDesigner.SelectionOperator.replace);
            d.Mnu("mnuSaveSubobjectSelection").PerformClick();
            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys[1] }, ModelDesigner.SelectionOperator.replace);
            d.Mnu("mnuRestoreLastSubobjectSelection").PerformClick();
            Assert.True(polys[0].selected && !polys[1].selected);

            Mesh(box).MergePolygonSelection(new System.Collections.ArrayList { polys[1] }, ModelDesigner.SelectionOperator.replace);
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                var dlg = System.Windows.Forms.Application.OpenForms.OfType<SaveSubobjectSelectionForm>().FirstOrDefault();
                if (dlg == null) return;
                timer.Stop();
                foreach (string button in new[] { "btnMerge", "btnConfirm" })
                    ((System.Windows.Forms.Button)typeof(SaveSubobjectSelectionForm).GetField(button, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dlg)).PerformClick();
            };
            timer.Start();
            d.Mnu("mnuSaveSubobjectSelection").PerformClick();
            d.Mnu("mnuModelingClearSelection").PerformClick();
            d.Mnu("mnuRestoreLastSubobjectSelection").PerformClick();
            Assert.Equal(2, SelectedPolys(box));
            Assert.True(polys[0].selected && polys[1].selected);
        }

        [Fact]
        public void FlippingTheSelectionTurnsItAboutTheManipulator()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.polygon);
            d.Mnu("mnuSelectAll").PerformClick();
            md.transformManager.Update();
            Matrix t = md.transformManager.MatTransform;
            Assert.Equal(Vector3.Zero, new Vector3(t.M41, t.M42, t.M43));
            BaseVertex corner = Mesh(box).ar_Vertexs[0];
            Vector3 before = BaseVertex.ComputeWorldPosition(corner);

            md.transformRotateOp.FlipAxis(0);
            Vector3 now = BaseVertex.ComputeWorldPosition(corner);
            Assert.Equal(before.X, now.X, 2);
            Assert.Equal(-before.Y, now.Y, 2);
            Assert.Equal(-before.Z, now.Z, 2);
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        [Fact]
        public void TypedXOffsetInTheManipulationPanelMovesTheSelectedVertices()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            d.Mnu("mnuSelectAll").PerformClick();
            Component c = Mesh(box);
            Vector3[] before = Enumerable.Range(0, c.totalNumVertexs).Select(i => BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i])).ToArray();

            NumericalTextBox ntxt = md.transformManager.manipulationInputControl.ntxtXOffsetMove;
            ntxt.txt.Text = My3DUtil.ConvertFloatValueToUnitString(10f, -1);
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(ntxt.txt, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return) });
            for (int i = 0; i < before.Length; i++)
            {
                Vector3 now = BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]);
                Assert.Equal(before[i].X + 10f, now.X, 2);
                Assert.Equal(before[i].Y, now.Y, 2);
            }
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        [Fact]
        public void TransformListSavesAlignsBackRenamesAndDeletes()
        {
            CharacterHolder box = d.NewBox();
            ModelDesigner md = d.Md;
            d.Mnu("mnuSelectAll").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.vertex);
            d.Mnu("mnuSelectAll").PerformClick();
            md.transformManager.Update();
            Component c = Mesh(box);
            Vector3[] before = Enumerable.Range(0, c.totalNumVertexs).Select(i => BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i])).ToArray();
            d.Mnu("mnuTransformListWindow").PerformClick();
            TransformListControl tl = DesignerFixture.Field<TransformListControl>(d.form, "transformListControl");
            System.Windows.Forms.ListBox names = DesignerFixture.Field<System.Windows.Forms.ListBox>(tl, "listBxNames");
            DesignerFixture.Field<System.Windows.Forms.TabControl>(tl, "tabControl1").SelectedTab = DesignerFixture.Field<System.Windows.Forms.TabPage>(tl, "tabPage1");
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnSave").PerformClick();
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnSave").PerformClick();
            Assert.Equal(2, names.Items.Count);

            NumericalTextBox ntxt = md.transformManager.manipulationInputControl.ntxtXOffsetMove;
            ntxt.txt.Text = My3DUtil.ConvertFloatValueToUnitString(20f, -1);
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(ntxt.txt, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Return) });
            Assert.Equal(20f, (BaseVertex.ComputeWorldPosition(c.ar_Vertexs[0]) - before[0]).Length(), 2);
            names.ClearSelected();
            names.SetSelected(0, true);
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnApply").PerformClick();
            for (int i = 0; i < before.Length; i++)
            {
                Assert.True((BaseVertex.ComputeWorldPosition(c.ar_Vertexs[i]) - before[i]).Length() < 0.01f);
            }

            System.Windows.Forms.TextBox txtName = DesignerFixture.Field<System.Windows.Forms.TextBox>(tl, "txtName");
            typeof(System.Windows.Forms.Control).GetMethod("OnGotFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(txtName, new object[] { EventArgs.Empty });
            txtName.Text = "Rest";
            typeof(System.Windows.Forms.Control).GetMethod("OnLostFocus", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(txtName, new object[] { EventArgs.Empty });
            Assert.Equal("Rest", names.Items[0]);
            DesignerFixture.Field<System.Windows.Forms.Button>(tl, "btnDelete").PerformClick();
            Assert.Single(names.Items);
            Assert.NotEqual("Rest", names.Items[0]);
            d.Mnu("mnuTransformListWindow").PerformClick();
            md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        [Fact]
        public void MathSelectionAppliesItsRuleWithTheBooleanOption()
        {
            CharacterHolder box = d.NewBox();
            d.Mnu("mnuSelectAll").PerformClick();
            d.Mnu("mnuMathSelectionWindow").PerformClick();
            MathSelectionControl ms = DesignerFixture.Field<MathSelectionControl>(d.form, "mathSelectionControl");
            System.Windows.Forms.ComboBox rule = DesignerFixture.Field<System.Windows.Forms.ComboBox>(ms, "cmbxMath");
            System.Windows.Forms.NumericUpDown value = DesignerFixture.Field<System.Windows.Forms.NumericUpDown>(ms, "numNumber");
            System.Windows.Forms.Button apply = DesignerFixture.Field<System.Windows.Forms.Button>(ms, "btnApply");
            rule.SelectedItem = "Polygon sides =";
            value.Value = 4;
            apply.PerformClick();
            Assert.Equal(6, SelectedPolys(box));

            rule.SelectedItem = "Polygon sides >";
            value.Value = 3;
            DesignerFixture.Field<System.Windows.Forms.ComboBox>(ms, "cmbxBoolean").SelectedItem = "Exclude";
            apply.PerformClick();
            Assert.Equal(0, SelectedPolys(box));
            d.Mnu("mnuMathSelectionWindow").PerformClick();
            d.Md.SetObjectMode(ModelDesigner.ObjectMode.body);
        }

        [Fact]
        public void TopViewLooksDownAndBestFitCentresTheBox()
        {
            CharacterHolder box = d.NewBox();
            box.Selected = true;
            AnimationDesignGraphicWindow w = d.Window;
            AbstractGraphicWindow.PresentTarget ptv = w.selectedPresentTarget;
            w.viewControlManager.SetToTopView();
            Vector3 look = Vector3.Normalize(ptv.vEyeLookAtPt - ptv.vEyePt);
            Assert.True(ptv.orthographicView);
            Assert.Equal(-1f, look.Y, 3);

            w.SetBestFitView(false);
            Assert.True((ptv.vEyeLookAtPt - Center(box)).Length() < 1f);

            w.viewControlManager.SwithViewStyle();
            Assert.False(ptv.orthographicView);
        }

        [Fact]
        public void ViewportCommandFoundByNameSwitchesSingleAndMultiView()
        {
            AnimationDesignGraphicWindow w = d.Window;
            System.Collections.ArrayList all = new System.Collections.ArrayList();
            w.RetrieveAllTools(all);
            ShortCutOperation op = all.Cast<System.Collections.ArrayList>().SelectMany(l => l.OfType<ShortCutOperation>())
                .First(o => o.GetToolName() == "Minimize/Maximize Viewport");
            bool multi = w.isInMultyWindowDisplay;
            op.Execute();
            Assert.Equal(!multi, w.isInMultyWindowDisplay);
            op.Execute();
            Assert.Equal(multi, w.isInMultyWindowDisplay);
        }
    }
}
