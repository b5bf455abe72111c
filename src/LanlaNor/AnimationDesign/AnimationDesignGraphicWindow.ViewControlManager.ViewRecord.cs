using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        public partial class ViewControlManager
        {
            /// <summary>
            /// The views copied by CopyViewportSettings, pasted onto a view by
            /// PasteViewportSettings.
            /// </summary>
            private ViewRecord copiedViewKey;

            /// <summary>
            /// The camera and display settings of every view at one moment, and which view was
            /// selected then.
            /// </summary>
            public class ViewRecord
            {
                public PresentTarget selectedPrt;
                public ArrayList viewParameters = new ArrayList();

                public ViewRecord(ViewControlManager viewControlManager, AnimationDesignGraphicWindow graphicWindow)
                {
                    this.selectedPrt = graphicWindow.selectedPresentTarget;
                    foreach (PresentTarget prt in graphicWindow.presentTargets)
                    {
                        this.viewParameters.Add(new ViewParameters(prt));
                    }
                }

                /// <summary>
                /// One view's settings; presentTarget is the view they were taken from, and
                /// Apply writes them onto a view.
                /// </summary>
                public class ViewParameters : ViewPortSettings
                {
                    public ViewParameters(PresentTarget presentTarget)
                        : base(presentTarget)
                    {
                    }
                }
            }
        }
    }
}
