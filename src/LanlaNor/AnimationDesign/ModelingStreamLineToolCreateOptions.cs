using System;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Asks which element a new StreamLine tool works on: spline vertices, vertices, edges,
    /// polygons, meshes, objects, any subobject, anything (generic), or a subobject toolset. The
    /// choice is remembered for the next time the dialog opens.
    /// </summary>
    public class ModelingStreamLineToolCreateOptions : ModelingRadialMenuCreateOptions
    {
        public ModelingStreamLineToolCreateOptions(BaseGraphicWindow graphicWindow)
            : base(graphicWindow, null)
        {
            this.Name = "ModelingStreamLineToolCreateOptions";
            this.Text = "  New StreamLine Tool";
        }
    }
}
