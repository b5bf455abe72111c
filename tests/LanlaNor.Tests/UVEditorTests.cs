using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    public sealed class UVDesigner : IDisposable
    {
        public readonly AnimationDesignForm form = Designer.Start();
        public ModelDesigner md { get { return ((AnimationDesignGraphicWindow)form.graphicWindow).modelDesigner; } }
        public void Dispose() { Designer.Close(form); }
    }

    [Collection("GraphicWindow")]
    public class UVEditorTests : IClassFixture<UVDesigner>
    {
        readonly UVDesigner d;
        public UVEditorTests(UVDesigner d) { this.d = d; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object Field(object target, string name) { return DesignerFixture.Field<object>(target, name); }

        /// <summary>
        /// The form is the UV window: showing it renders the layout (the Direct2D target on the form
        /// and its brushes are built), and a wheel notch over it zooms the texture square in.
        /// </summary>
        [Fact]
        public void ShownFormRendersAndWheelZoomsTheLayout()
        {
            UVUnwrapForm form = new UVUnwrapForm();
            typeof(FrontOperationForm).GetField("graphicWindow", Any).SetValue(form, AnimationTests.NewWindow());
            try
            {
                form.Show();
                Application.DoEvents();
                Assert.Same(form, Field(form, "ctrlUVWindow"));
                Assert.NotNull(Field(form, "renderTarget"));
                Assert.NotNull(Field(form, "edgeBrush"));
                Size before = (Size)Field(form, "textureSize");
                Assert.True(before.Width > 0);

                MethodInfo onWheel = typeof(Control).GetMethod("OnMouseWheel", Any);
                onWheel.Invoke(form, new object[] { new MouseEventArgs(MouseButtons.None, 0, form.ClientSize.Width / 2, form.ClientSize.Height / 2, 120) });

                Size after = (Size)Field(form, "textureSize");
                Assert.True(after.Width > before.Width, before + " -> " + after);
            }
            finally
            {
                form.Close();
            }
        }

        static void Invoke(object target, string name, params object[] args)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Any | BindingFlags.DeclaredOnly);
                if (m != null) { m.Invoke(target, args); return; }
            }
            throw new MissingMethodException(name);
        }

        static ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            foreach (ToolStripItem i in items)
                if (i.Text == text) return (ToolStripMenuItem)i;
            throw new InvalidOperationException(text);
        }

        /// <summary>
        /// Polygon > UV Map on a new box with its faces selected opens the UV window on the box's UVs.
        /// Over a box pick of the whole window, the window's own Extra Tools menu runs its commands:
        /// U +1 / V -1 shift every UV of the mesh by that amount, Rotate +90 turns them about the
        /// selection's centre. Leaving the tool closes the window.
        /// </summary>
        [Fact]
        public void UVMapMenuOpensTheMeshAndItsMenuCommandsChangeItsUVs()
        {
            ModelDesigner md = d.md;
            DesignerFixture.Field<MenuItem>(d.form, "mnuCreateBox").PerformClick();
            Component box = (Component)md.CharacterCurrent.components[0];
            md.MergeCharacterSelection(new ArrayList { md.CharacterCurrent }, ModelDesigner.SelectionOperator.replace);
            foreach (Polygon p in box.ar_Polys) p.selected = true;
            DesignerFixture.Field<MenuItem>(d.form, "mnuPolygonUVMap").PerformClick();
            Application.DoEvents();

            UVUnwrapForm uv = (UVUnwrapForm)Field(md.uvUnwrapOp, "uvUnwrapForm");
            Assert.Same(md.uvUnwrapOp, md.currentOperation);
            Assert.True(uv.Visible);
            Assert.Equal(new object[] { box }, ((ArrayList)Field(uv, "components")).ToArray());

            VertexAttachingGroupInfo info = box.ar_VertexAttachingGroupInfos[0];
            float u0 = info.attachingGroup0.u, v0 = info.attachingGroup0.v;
            Invoke(uv, "SelectVertex", new Rectangle(-10000, -10000, 20000, 20000), false, false, false, false, false);
            ToolStripMenuItem tools = Item(((MenuStrip)Field(uv, "menuStrip1")).Items, "Extra Tools");
            tools.PerformClick();
            Item(tools.DropDownItems, "U +1").PerformClick();
            Item(tools.DropDownItems, "V -1").PerformClick();
            info = box.ar_VertexAttachingGroupInfos[0];
            Assert.Equal(u0 + 1, info.attachingGroup0.u, 4);
            Assert.Equal(v0 - 1, info.attachingGroup0.v, 4);

            float[] before = Array.ConvertAll(box.ar_VertexAttachingGroupInfos, i => i.attachingGroup0.u);
            Item(tools.DropDownItems, "Rotate +90").PerformClick();
            Assert.NotEqual(before, Array.ConvertAll(box.ar_VertexAttachingGroupInfos, i => i.attachingGroup0.u));

            md.CurrentOperation = null;
            Assert.Null(Field(md.uvUnwrapOp, "uvUnwrapForm"));
            Assert.True(uv.IsDisposed || !uv.Visible);
        }
    }
}
