namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>Viewport sizes changed: every view's projection is rebuilt for its new aspect ratio.</summary>
        public void OnViewLayoutChanged()
        {
            foreach (PresentTarget ptv in this.presentTargets)
            {
                ptv.RefreshProjectionMatrix();
            }
        }

        public partial class ViewControlManager
        {
            /// <summary>
            /// Switches between the layout's viewports side by side and the selected viewport alone
            /// over the whole render area.
            /// </summary>
            public void SwitchSingleMultyWindow()
            {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                graphicWindow.isInMultyWindowDisplay = !graphicWindow.isInMultyWindowDisplay;
                if (graphicWindow.isInMultyWindowDisplay)
                {
                    form.SetEvenRenderWindows(true);
                }
                else
                {
                    form.ExpandSelectedRenderWindow(graphicWindow.selectedPresentTarget.renderTarget);
                }
                graphicWindow.OnViewLayoutChanged();
                graphicWindow.resetDeviceRequired = true;
                graphicWindow.UpdateAllViews();
            }

            public void SelectAndMaximizePerspectiveView() { SelectAndMaximizeView(AbstractGraphicWindow.ViewType.Custom); }
            public void SelectAndMaximizeTopView() { SelectAndMaximizeView(AbstractGraphicWindow.ViewType.Top); }
            public void SelectAndMaximizeBottomView() { SelectAndMaximizeView(AbstractGraphicWindow.ViewType.Bottom); }
            public void SelectAndMaximizeLeftView() { SelectAndMaximizeView(AbstractGraphicWindow.ViewType.Left); }
            public void SelectAndMaximizeRightView() { SelectAndMaximizeView(AbstractGraphicWindow.ViewType.Right); }
            public void SelectAndMaximizeFrontView() { SelectAndMaximizeView(AbstractGraphicWindow.ViewType.Front); }

            /// <summary>
            /// Selects the viewport showing viewType (the perspective one for Custom) and shows it
            /// alone; with no such viewport the selected one is turned into that view first.
            /// </summary>
            private void SelectAndMaximizeView(AbstractGraphicWindow.ViewType viewType)
            {
                PresentTarget found = null;
                foreach (PresentTarget ptv in graphicWindow.presentTargets)
                {
                    if (ptv.viewType == viewType && (viewType != AbstractGraphicWindow.ViewType.Custom || !ptv.orthographicView))
                    {
                        found = ptv;
                        break;
                    }
                }
                if (found != null)
                {
                    graphicWindow.SelectedPresentTarget = found;
                }
                else
                {
                    switch (viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Top: SetToTopView(); break;
                        case AbstractGraphicWindow.ViewType.Bottom: SetToBottomView(); break;
                        case AbstractGraphicWindow.ViewType.Left: SetToLeftView(); break;
                        case AbstractGraphicWindow.ViewType.Right: SetToRightView(); break;
                        case AbstractGraphicWindow.ViewType.Front: SetToFrontView(); break;
                        default: SetToCustomPerspectiveView(); break;
                    }
                }
                if (graphicWindow.isInMultyWindowDisplay)
                {
                    SwitchSingleMultyWindow();
                }
                else
                {
                    ((AnimationDesignForm)graphicWindow.mainForm).ExpandSelectedRenderWindow(graphicWindow.selectedPresentTarget.renderTarget);
                    graphicWindow.UpdateAllViews();
                }
            }
        }
    }
}
