using System.Linq;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using SlimDX.Direct3D9;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>Edit > Preference's Silhouette and Back Face colours, through View > Silhouette and Back Face In Gray.</summary>
    [Collection("GraphicWindow")]
    public class SilhouetteBackFaceTests : IClassFixture<DesignerFixture>
    {
        readonly DesignerFixture f;
        public SilhouetteBackFaceTests(DesignerFixture f) { this.f = f; }

        /// <summary>The texture factors the devices hold after a frame (a flat pass draws in it).</summary>
        int[] FrameTextureFactors()
        {
            f.form.Render();
            return ((AnimationDesignGraphicWindow)f.form.graphicWindow).presentTargets.Cast<AbstractGraphicWindow.PresentTarget>()
                .Select(t => t.device.GetRenderState(RenderState.TextureFactor)).ToArray();
        }

        /// <summary>
        /// With a box in the scene, View > Silhouette draws the meshes flat in the Silhouette colour
        /// and, once it is off again, Back Face In Gray draws their back faces in the Back Face colour.
        /// </summary>
        [Fact]
        public void SilhouetteAndBackFacesAreDrawnInTheirColours()
        {
            System.Drawing.Color silhouette = AbstractGraphicWindow.modelSilhouetteColor, backFace = AnimationDesignGraphicWindow.modelBackFaceColor;
            System.Drawing.Color s = System.Drawing.Color.FromArgb(11, 22, 33), b = System.Drawing.Color.FromArgb(44, 55, 66);
            f.Click("mnuCreateBox");
            try
            {
                f.Click("mnuitemPreference");
                Application.DoEvents();
                PreferenceForm p = Application.OpenForms.OfType<PreferenceForm>().Single();
                try
                {
                    DesignerFixture.Field<Label>(p, "lblModelSilhouetteColor").BackColor = s;
                    DesignerFixture.Field<Label>(p, "lblModelBackFaceColor").BackColor = b;
                    DesignerFixture.Field<Button>(p, "btnApply").PerformClick();
                }
                finally
                {
                    if (!p.IsDisposed) p.Close();
                }
                f.Click("mnuSilhouette");
                Assert.Contains(s.ToArgb(), FrameTextureFactors());
                f.Click("mnuSilhouette");
                f.Click("mnuModelingBackFaceInGray");
                Assert.Contains(b.ToArgb(), FrameTextureFactors());
            }
            finally
            {
                if (f.md.isInSilhouetteState) f.Click("mnuSilhouette");
                if (LanlaNor.Character.isRenderingBackFaceInBlack) f.Click("mnuModelingBackFaceInGray");
                AbstractGraphicWindow.modelSilhouetteColor = silhouette;
                AnimationDesignGraphicWindow.modelBackFaceColor = backFace;
            }
        }
    }
}
