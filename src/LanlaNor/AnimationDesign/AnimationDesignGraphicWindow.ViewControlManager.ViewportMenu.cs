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

            /// <summary>
            /// A viewport context menu item: the view items of the View menu are handled as there;
            /// a camera under Cameras is looked through; the display items show or hide their part in the selected view, Align Along
            /// Manipulator aligns it as the window's view commands do; any other item runs the
            /// shortcut command it is bound to (the first whose related menus hold it).
            /// </summary>
            public void OnViewportMenuItem_Click(object sender)
            {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                if (sender == form.mnuCustomPerspective)
                {
                    SetToCustomPerspectiveView();
                    return;
                }
                if (sender == form.mnu2DPanZoomEnabled)
                {
                    Mnu2DPanZoomEnabled_Click(sender, null);
                    return;
                }
                if (sender is System.Windows.Forms.MenuItem && ((System.Windows.Forms.MenuItem)sender).Parent == form.mnuCamera)
                {
                    graphicWindow.modelDesigner.ViewThroughCamera(((System.Windows.Forms.MenuItem)sender).Index);
                    return;
                }
                if (sender == form.mnuFrontView || sender == form.mnuBackView || sender == form.mnuLeftView || sender == form.mnuRightView ||
                    sender == form.mnuTopView || sender == form.mnuBottomView || sender == form.mnuCopyViewportSettings || sender == form.mnuPasteViewportSettings)
                {
                    OnMenuItem_Click(sender);
                    return;
                }
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                if (sender == form.mnuShowEdges) graphicWindow.SwitchEdgeVisibleControl();
                else if (sender == form.mnuShowVertices) graphicWindow.SwitchVertexVisibleControl();
                else if (sender == form.MnuShowMesh) ptv.showMeshSelected = !ptv.showMeshSelected;
                else if (sender == form.MnuShowMeshUnselected) ptv.showMeshUnselected = !ptv.showMeshUnselected;
                else if (sender == form.mnuShowPolygons) ptv.showPolygons = !ptv.showPolygons;
                else if (sender == form.mnuShowBoundingBox) ptv.showBoundingBox = !ptv.showBoundingBox;
                else if (sender == form.mnuToggleGridVisible) ptv.showGrid = !ptv.showGrid;
                else if (sender == form.mnuAlignViewToManipulatorX) graphicWindow.AlignViewToAlongManipulatorX();
                else if (sender == form.mnuAlignViewToManipulatorY) graphicWindow.AlignViewToAlongManipulatorY();
                else if (sender == form.mnuAlignViewToManipulatorZ) graphicWindow.modelDesigner.AlignViewToAlongManipulator(2);
                else graphicWindow.ExecuteMenuItemTool(sender);
                UpdateViewportMenuChecks();
            }

            /// <summary>The viewport menu's display items (and the grid's) are checked as the selected view shows its parts.</summary>
            public void UpdateViewportMenuChecks()
            {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                form.MnuShowMesh.Checked = ptv.showMeshSelected;
                form.MnuShowMeshUnselected.Checked = ptv.showMeshUnselected;
                form.mnuShowVertices.Checked = ptv.showVertices;
                form.mnuShowEdges.Checked = ptv.showEdges;
                form.mnuShowPolygons.Checked = ptv.showPolygons;
                form.mnuShowBoundingBox.Checked = ptv.showBoundingBox;
                form.mnuToggleGridVisible.Checked = ptv.showGrid;
            }

            /// <summary>
            /// Keeps the camera where it is and the focus at its distance: the eye vector keeps its
            /// new direction, and the focus point refPt is put that far in front of the current eye.
            /// </summary>
            private void AdjustOrthoViewCameraSetting(ref SlimDX.Vector3 refPt, ref SlimDX.Vector3 vEyeVector, PresentTarget ptv)
            {
                float distance = (ptv.vEyePt - ptv.vEyeLookAtPt).Length();
                SlimDX.Vector3 direction = My3DUtil.NormalizeVector3(vEyeVector);
                vEyeVector = distance * direction;
                refPt = ptv.vEyePt - vEyeVector;
            }

            // Whether axis view commands may turn a view that looks through a camera into another view.
            private bool switchOutCameraViewEnabled;

            /// <summary>Turns 2D pan and zoom of the selected view on or off; its projection is rebuilt.</summary>
            private void Mnu2DPanZoomEnabled_Click(object sender, System.EventArgs e)
            {
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                if (ptv == null)
                {
                    return;
                }
                RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                ptv.is2DanZoomSet = !ptv.is2DanZoomSet;
                ptv.RefreshProjectionMatrix();
                graphicWindow.OnViewChanged();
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
