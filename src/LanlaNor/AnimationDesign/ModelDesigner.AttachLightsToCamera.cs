namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region light attaching

        /// <summary>
        /// The main light follows a camera object: the selected camera, or else the camera the
        /// selected viewport looks through. Without either nothing changes.
        /// </summary>
        private void AttachMainLightToCamera()
        {
            CameraCharacter camera = null;
            if (characterCurrent != null && characterCurrent.IsCameraObject)
            {
                camera = (CameraCharacter)characterCurrent.character;
            }
            else if (graphicWindow.IsCameraAttached(graphicWindow.SelectedPresentTargetIndex))
            {
                camera = (CameraCharacter)graphicWindow.cameraTable[graphicWindow.SelectedPresentTargetIndex];
            }
            if (camera == null)
            {
                graphicWindow.strOperationError = "No camera object selected";
                graphicWindow.UpdateAllViews();
                return;
            }
            graphicWindow.Lightcamera = camera;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The main light stops following its camera object and gets its own direction back.</summary>
        private void DettachMainLightOffCamera()
        {
            graphicWindow.Lightcamera = null;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>The lights follow the viewport camera (head light mode), lighting from the eye.</summary>
        private void AttachLightsToViewportCamera()
        {
            graphicWindow.HeadLightOn = true;
            graphicWindow.UpdateAllViews();
        }

        private void DettachLightsOffViewportCamera()
        {
            graphicWindow.HeadLightOn = false;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Head light mode takes each viewport's own eye when it renders, so it covers all views.
        /// </summary>
        private void AttachLightsToViewportCamera_AllViews()
        {
            AttachLightsToViewportCamera();
        }

        private void DettachLightsOffViewportCamera_AllViews()
        {
            DettachLightsOffViewportCamera();
        }

        #endregion
    }
}
