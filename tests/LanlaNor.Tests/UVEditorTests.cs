using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    [Collection("GraphicWindow")]
    public class UVEditorTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object Field(object target, string name)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return f.GetValue(target);
            }
            return null;
        }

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
    }
}
