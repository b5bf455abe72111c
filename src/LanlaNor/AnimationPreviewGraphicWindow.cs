using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SlimDX.Direct3D9;
using SlimDX;

namespace LanlaNor
{
    
    /// <summary>
    /// Animation preview window. Most overrides here are empty, so as shown it creates no device
    /// objects, moves nothing per frame and draws nothing.
    /// </summary>
    public class AnimationPreviewGraphicWindow : BaseGraphicWindow
    {
        // Member variables

        private Cursor myCursor;
        private ViewControlManager viewControlManager;
        
        private Cursor normalCursor;
        private Cursor mouseUpCursor;            
        private Cursor rotateViewCursor;
        private Cursor panViewCursor;
        private Cursor zoomViewCursor;

        private bool isPlayingAnimation;
        private float playAnimationEnableTime;
        private float playAnimationStartTime;
        private float playAnimationStartTimeScaleReading;
        private int timeScaleReadingSaved;

        // we use this scale reading to convert from milliseconds to seconds, basically.  It gives
        // us places to expand to that we might want, like to use timeScaleReading to make things go more or less fast
        private float secondsPerScale = 0.1f;

        /// <summary>
        /// Only stores the flag; nothing shown reads it to start or stop playback.
        /// </summary>
        public bool IsPlayingAnimation
        {
            get
            {
                return isPlayingAnimation;
            }
            set
            {
                isPlayingAnimation = value;
            }
        }

        public AnimationPreviewGraphicWindow(FrontOperationForm mainForm, Control ourRenderTarget)
            : base(mainForm, ourRenderTarget)
        {

        }

        protected override bool ConfirmDevice(Caps caps, VertexProcessingType vertexProcessingType, Format adapterFormat, Format backBufferFormat)
        {
            // Accepts every device, vertex processing type and format combination without checking
            // caps.
            return true;
        }

        protected override void OneTimeSceneInitialization()
        {
            
           
        }

        protected override void InitializeDeviceObjects()
        {
        }

        protected override void RestoreDeviceObjects(PresentTarget presentTarget)
        {
        }

        public override void UpdateView()
        {
        }

        protected override void FrameMove()
        {
         
        }

        /// <summary>
        /// Both out lists are always null, so callers must handle null rather than empty lists.
        /// </summary>
        private void ReorderCharactersBeforeUpdate(ArrayList characters, float timePosition, out ArrayList terrainCharacters, out ArrayList charactersInPlay)
        {
            // always null at this stage
            terrainCharacters = null;
            charactersInPlay = null;
        }

        private void UpdateCharacter(Character character, float timeScaleReading)
        {
           
        }

        protected override void Render()
        {
            
        }


        /// <summary>
        /// Render with the device the objects currently being managed by this object
        /// </summary>
        private void RenderObjects()
        {
            
        }

        protected override void InvalidateDeviceObjects(object sender, EventArgs e)
        {
            
        }

        protected override void DeleteDeviceObjects(object sender, EventArgs e)
        {
            
        }

        // used for removing stuff like prints, where we need to get rid of the old objects
        public void DeleteCharacters()
        {
        }

        private void mainForm_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Releases nothing; the cursors and view manager fields are never disposed here.
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Called when the form is closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnClosing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Called when the mouse enters our window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called when the user releases the mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseUp(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Called when the user clicks the mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseDown(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Called when the mouse moves
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnMouseMove(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Class that is used to manage viewing our scene with the mouse wheel
        /// </summary>
        private class ViewControlManager
        {
            private AnimationPreviewGraphicWindow graphicWindow;


            /// <summary>
            /// Keeps a back-reference to the owning window so view changes can act on that window's
            /// camera.
            /// </summary>
            public ViewControlManager(AnimationPreviewGraphicWindow graphicWindow)
            {
                // record a reference to our graphic window so that we can set and
                // get its camera
                this.graphicWindow = graphicWindow;
            }

            public void SetBestFitView()
            {
              
            }

            private void SetBestFitAllView()
            {
              
            }


            public void SetViewPlanePosition()
            {
               
            }


            private void CalculateCharactersGeometryCombinedData(out Vector3 center, out float radius)
            {
                // no logic here
                center = Vector3.Zero;
                // Always gives a zero center and zero radius, so anything fitting the view to it
                // gets the origin and no extent.
                radius = 0.0f;
            }



        }

     }
}
