using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Determines if the Embree scenes should be updated to current
        /// and up-do-date versions of the primitives that make up the
        /// game world. This is, of course, contingent on if the corresponding
        /// checkboxes and no manipulations are currently in progress
        /// or state and if certain modes are selected in the GUI. 
        /// </summary>
        public bool CanUpdateEmbreeScenes_SnappingDetection
        {
            get
            {
                // Refreshing is allowed only when the ray-tracing engine is on; with it off, the
                // snapping scenes are never refreshed, whatever else holds.
                if (AbstractGraphicWindow.UseEmbree == false)
                    return false;

                // Any navigation type other than Normal blocks the refresh, so the scenes keep
                // their last state while the view is being navigated.
                if (graphicWindow.selectedPresentTarget.viewNavigateType !=
                    AbstractGraphicWindow.ViewNavigateType.None)
                    return false;

                // Culling must be off; any other cull mode blocks the refresh.
                if (ObjectCullMode != Cull.None)
                    return false;

                // While a gizmo is active the primitives are mid-change, so the refresh waits
                // until it ends.
                if (transformManager.gizmoActivated)
                    return false;

                // A timed move or rotate that is under way also blocks the refresh.
                if (OperationHanging)
                    return false;

                return true;
            }
        }
    }
}
