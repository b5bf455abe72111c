using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        // Hover state of the tool: the cursor is over a chamfer unit, and the polygons under it.
        // Both are reset when the chamfer is finished.
        private bool onUnit;
        private ArrayList onPolyList = new ArrayList();
    }
}
