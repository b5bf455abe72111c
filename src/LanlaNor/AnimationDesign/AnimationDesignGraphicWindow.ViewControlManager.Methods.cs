using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        public partial class ViewControlManager
        {
            /// <summary>
            /// One step of the view history: the views as they were before a change, which of them
            /// the change touched (-1 for all) and whether the display toggles go back too.
            /// Applying a step swaps it with the views as they are, so undo and redo use the same step.
            /// </summary>
            private class ViewHistoryStep
            {
                public ViewRecord record;
                public int presentTargetIndex;
                public bool allSettings;
            }

            private const int MaxViewHistorySteps = 100;
            private ArrayList viewHistory = new ArrayList();
            private int viewHistoryPosition = -1;
            private ViewHistoryStep temporaryViewKey;

            /// <summary>True when the selected view pans and zooms in 2D.</summary>
            private bool PanZoom2D
            {
                get { return graphicWindow.selectedPresentTarget != null && graphicWindow.selectedPresentTarget.Is2DPanZoom; }
            }

            private bool SelectedPresentTargetCameraAttached
            {
                get { return graphicWindow.GetCamera(graphicWindow.SelectedPresentTargetIndex) != null; }
            }

            /// <summary>Detaches the camera from the selected view, so the view can be moved freely.</summary>
            private void DisableCamera()
            {
                int index = graphicWindow.SelectedPresentTargetIndex;
                if (graphicWindow.cameraTable[index] != null)
                {
                    graphicWindow.cameraTable[index] = null;
                }
            }

            private ViewHistoryStep CreateViewHistoryStep(int presentTargetIndex, bool allSettings)
            {
                ViewHistoryStep step = new ViewHistoryStep();
                step.record = new ViewRecord(this, graphicWindow);
                foreach (ViewRecord.ViewParameters vp in step.record.viewParameters)
                {
                    vp.isUndoRedoRecord = true;
                }
                step.presentTargetIndex = presentTargetIndex;
                step.allSettings = allSettings;
                return step;
            }

            /// <summary>Records the views before a change; presentTargetIndex -1 records them all.</summary>
            public void RecordViewParemeters(int presentTargetIndex)
            {
                RecordViewParemeters(presentTargetIndex, false);
            }

            public void RecordViewParemeters(int presentTargetIndex, bool allSettings)
            {
                if (viewHistoryPosition < viewHistory.Count - 1)
                {
                    viewHistory.RemoveRange(viewHistoryPosition + 1, viewHistory.Count - viewHistoryPosition - 1);
                }
                viewHistory.Add(CreateViewHistoryStep(presentTargetIndex, allSettings));
                if (viewHistory.Count > MaxViewHistorySteps)
                {
                    viewHistory.RemoveAt(0);
                }
                viewHistoryPosition = viewHistory.Count - 1;
                UpdateUndoRedoViewMenus();
            }

            /// <summary>View > Undo/Redo View Change are enabled while there is a change to undo or redo.</summary>
            private void UpdateUndoRedoViewMenus()
            {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                form.menuUndoView.Enabled = viewHistoryPosition >= 0;
                form.menuRedoView.Enabled = viewHistoryPosition < viewHistory.Count - 1;
            }

            /// <summary>Puts the step's views back and returns the views as they were before.</summary>
            private ViewHistoryStep ApplyViewHistoryStep(ViewHistoryStep step)
            {
                ViewHistoryStep current = CreateViewHistoryStep(step.presentTargetIndex, step.allSettings);
                foreach (ViewRecord.ViewParameters vp in step.record.viewParameters)
                {
                    if (step.presentTargetIndex == -1 || vp.presentTarget.index == step.presentTargetIndex)
                    {
                        vp.Apply(vp.presentTarget, step.allSettings);
                    }
                }
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
                return current;
            }

            public void UndoViewChange()
            {
                if (viewHistoryPosition < 0)
                    return;
                viewHistory[viewHistoryPosition] = ApplyViewHistoryStep((ViewHistoryStep)viewHistory[viewHistoryPosition]);
                viewHistoryPosition--;
                UpdateUndoRedoViewMenus();
            }

            public void RedoViewChange()
            {
                if (viewHistoryPosition >= viewHistory.Count - 1)
                    return;
                viewHistoryPosition++;
                viewHistory[viewHistoryPosition] = ApplyViewHistoryStep((ViewHistoryStep)viewHistory[viewHistoryPosition]);
                UpdateUndoRedoViewMenus();
            }

            /// <summary>Keeps the views aside (outside the history) while a tool borrows them.</summary>
            public void CreateTemperaryViewKey(bool allSettings)
            {
                temporaryViewKey = CreateViewHistoryStep(-1, allSettings);
            }

            public void RecoverFromTemporaryViewKey()
            {
                if (temporaryViewKey != null)
                {
                    ApplyViewHistoryStep(temporaryViewKey);
                    temporaryViewKey = null;
                }
            }

            /// <summary>
            /// The surface point under a screen position of the selected view (the camera focus
            /// point of the modeling tools), or null where the cursor meets nothing or outside modeling.
            /// </summary>
            private ReferenceVector3 GetCursorInterceptPoint(float x, float y)
            {
                if (graphicWindow.designMode != AnimationDesignGraphicWindow.DesignMode.modelDesign)
                    return null;
                return graphicWindow.modelDesigner.GetCameraFocusPoint(x, y);
            }

            /// <summary>
            /// Moves the selected view's focus point onto the surface under the screen centre; the
            /// eye and the view direction stay, since that point lies on the central ray.
            /// </summary>
            private void SnapFocusPointByScreenCenter()
            {
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                ReferenceVector3 cip = GetCursorInterceptPoint(ptv.backBufferWidth / 2.0f, ptv.backBufferHeight / 2.0f);
                if (cip == null || (cip.v - ptv.vEyePt).Length() < 1e-6f)
                    return;
                ptv.CalculateViewMatrix(ptv.vEyePt, cip.v, CursorClerk.GetEyeUpVector(ptv, ptv.vEyePt, cip.v, ptv.vEyeUp, ptv.vFixedEyeUp, ptv.vEyeUp));
            }

            /// <summary>Fits the selected view (or all views) to the whole scene, recorded for undo.</summary>
            public void SetBestFitAllView(bool allViews)
            {
                SetBestFitAllView(true, allViews);
            }

            /// <summary>
            /// Fits the selected view (or all views) to the selection: the selected objects while
            /// modeling, the selected character in animation. With nothing selected the whole scene
            /// is fitted. The eye keeps its direction and moves to where the selection's bounding
            /// sphere fills the field of view with a 1.5 times margin.
            /// </summary>
            public void SetBestFitView(bool allViews)
            {
                ArrayList selected = new ArrayList();
                if (graphicWindow.designMode != AnimationDesignGraphicWindow.DesignMode.modelDesign && graphicWindow.SelectedCharacter != null)
                {
                    selected.Add(graphicWindow.SelectedCharacter);
                }
                RecordViewParemeters(allViews ? -1 : graphicWindow.SelectedPresentTargetIndex);
                bool fitted = false;
                foreach (PresentTarget ptv in graphicWindow.presentTargets)
                {
                    if (!ptv.active || ptv.hidden || ptv.Is2DPanZoom || graphicWindow.GetCamera(ptv.index) != null) continue;
                    if (ptv != graphicWindow.selectedPresentTarget && !allViews) continue;
                    Vector3 center;
                    float radius;
                    if (graphicWindow.designMode == AnimationDesignGraphicWindow.DesignMode.modelDesign)
                    {
                        bool emptySelection, isObjectBound;
                        graphicWindow.modelDesigner.GetBestFitViewInfo(ptv, false, true, false, out center, out radius, out emptySelection, out isObjectBound);
                        if (emptySelection) continue;
                    }
                    else
                    {
                        if (selected.Count == 0) continue;
                        CalculateCharactersGeometryCombinedData(selected, out center, out radius);
                    }
                    if (radius < 1e-5f) continue;
                    Vector3 direct = ptv.vEyePt - ptv.vEyeLookAtPt;
                    if (direct.Length() < 1e-6f) direct = new Vector3(-1.0f, 0.5f, -1.0f);
                    direct.Normalize();
                    direct *= Math.Max(1e-5f, 1.5f * radius / (float)Math.Sin(ptv.eyeViewAngle / 2.0));
                    ptv.orthoScale = 1.0f;
                    ptv.CalculateViewMatrix(direct + center, center, CursorClerk.GetEyeUpVector(ptv, direct + center, center, ptv.vEyeUp, ptv.vFixedEyeUp, ptv.vEyeUp));
                    ptv.SetAutoViewPlanePosition();
                    fitted = true;
                }
                if (!fitted)
                {
                    SetBestFitAllView(false, allViews);
                    return;
                }
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// The centre of the characters' centres, and half the widest span between two of
            /// them counting both bounding radii (a single character gives its own radius).
            /// </summary>
            private void CalculateCharactersGeometryCombinedData(ArrayList characters, out Vector3 center, out float radius)
            {
                center = Vector3.Zero;
                foreach (Character character in characters)
                {
                    center += character.ObjectCenter;
                }
                center *= 1.0f / characters.Count;
                float maxDistance = 0.0f;
                foreach (Character a in characters)
                {
                    foreach (Character b in characters)
                    {
                        maxDistance = Math.Max(maxDistance, (a.ObjectCenter - b.ObjectCenter).Length() + a.ObjectRadius + b.ObjectRadius);
                    }
                }
                radius = maxDistance / 2.0f;
            }

            /// <summary>Switches the selected view between perspective and orthographic.</summary>
            public void SwithViewStyle()
            {
                if (PanZoom2D)
                    return;
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                ptv.orthographicView = !ptv.orthographicView;
                ptv.orthoScale = 1.0f;
                ptv.RefreshProjectionMatrix();
                ptv.SetAutoViewPlanePosition();
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Sets the selected view's fixed up axis back to world Y, keeping eye and focus.</summary>
            public void ResetFixedEyeup()
            {
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                ptv.vFixedEyeUp = new Vector3(0.0f, 1.0f, 0.0f);
                ptv.CalculateViewMatrix(ptv.vEyePt, ptv.vEyeLookAtPt, CursorClerk.GetEyeUpVector(ptv, ptv.vEyePt, ptv.vEyeLookAtPt, ptv.vEyeUp, ptv.vFixedEyeUp, ptv.vFixedEyeUp));
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }

            public void SetToFrontView() { SetToDirectionalView(AbstractGraphicWindow.ViewType.Front); }
            public void SetToBackView() { SetToDirectionalView(AbstractGraphicWindow.ViewType.Back); }
            public void SetToLeftView() { SetToDirectionalView(AbstractGraphicWindow.ViewType.Left); }
            public void SetToRightView() { SetToDirectionalView(AbstractGraphicWindow.ViewType.Right); }
            public void SetToTopView() { SetToDirectionalView(AbstractGraphicWindow.ViewType.Top); }
            public void SetToBottomView() { SetToDirectionalView(AbstractGraphicWindow.ViewType.Bottom); }

            /// <summary>
            /// Turns the selected view into an orthographic axis view: the settings the view last had
            /// as that type when they were kept, otherwise looking along the type's axis of the
            /// directional view frame (Front +Z, Back -Z, Top -Y, Bottom +Y, Right -X, Left +X) at
            /// the current focus and distance.
            /// </summary>
            private void SetToDirectionalView(AbstractGraphicWindow.ViewType viewType)
            {
                if (PanZoom2D)
                    return;
                DisableCamera();
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                ptv.cursorClerk.viewSetBySnapView = false;
                RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                ptv.RecordIndividualViewTypeViewSettings();
                ptv.viewType = viewType;
                if (!ptv.ApplyIndividualViewTypeViewSettings())
                {
                    Vector3 lookDir, up = new Vector3(0.0f, 1.0f, 0.0f);
                    switch (viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Back: lookDir = new Vector3(0, 0, -1); break;
                        case AbstractGraphicWindow.ViewType.Top: lookDir = new Vector3(0, -1, 0); up = new Vector3(0, 0, 1); break;
                        case AbstractGraphicWindow.ViewType.Bottom: lookDir = new Vector3(0, 1, 0); up = new Vector3(0, 0, -1); break;
                        case AbstractGraphicWindow.ViewType.Right: lookDir = new Vector3(-1, 0, 0); break;
                        case AbstractGraphicWindow.ViewType.Left: lookDir = new Vector3(1, 0, 0); break;
                        default: lookDir = new Vector3(0, 0, 1); break;
                    }
                    Matrix definition = PresentTarget.GetDirectionalViewDefinitionMatrix2(ptv);
                    lookDir = Vector3.TransformNormal(lookDir, definition);
                    up = Vector3.TransformNormal(up, definition);
                    float distance = Math.Max(1e-5f, (ptv.vEyePt - ptv.vEyeLookAtPt).Length());
                    ptv.orthographicView = true;
                    ptv.CalculateViewMatrix(ptv.vEyeLookAtPt - distance * lookDir, ptv.vEyeLookAtPt, up);
                    ptv.RefreshProjectionMatrix();
                    ptv.SetAutoViewPlanePosition();
                }
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Back to the free (custom) view, perspective, with its kept settings when it has them.</summary>
            public void SetToCustomPerspectiveView()
            {
                SetToCustomView(false);
            }

            public void SetToCustomOrthographicView()
            {
                SetToCustomView(true);
            }

            private void SetToCustomView(bool orthographic)
            {
                if (PanZoom2D)
                    return;
                DisableCamera();
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                ptv.cursorClerk.viewSetBySnapView = false;
                RecordViewParemeters(graphicWindow.SelectedPresentTargetIndex);
                ptv.RecordIndividualViewTypeViewSettings();
                ptv.viewType = AbstractGraphicWindow.ViewType.Custom;
                ptv.ApplyIndividualViewTypeViewSettings();
                ptv.orthographicView = orthographic;
                ptv.RefreshProjectionMatrix();
                ptv.SetAutoViewPlanePosition();
                graphicWindow.OnViewChanged();
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Turns an axis view round to the opposite side (front and back, left and right, top and bottom).</summary>
            public void FlipDirectionalOrthographicView()
            {
                switch (graphicWindow.selectedPresentTarget.viewType)
                {
                    case AbstractGraphicWindow.ViewType.Front: SetToBackView(); break;
                    case AbstractGraphicWindow.ViewType.Back: SetToFrontView(); break;
                    case AbstractGraphicWindow.ViewType.Left: SetToRightView(); break;
                    case AbstractGraphicWindow.ViewType.Right: SetToLeftView(); break;
                    case AbstractGraphicWindow.ViewType.Top: SetToBottomView(); break;
                    case AbstractGraphicWindow.ViewType.Bottom: SetToTopView(); break;
                }
            }

            /// <summary>Shows or hides the edges in the selected view.</summary>
            public void SwitchEdgeVisibleControl()
            {
                graphicWindow.selectedPresentTarget.showEdges = !graphicWindow.selectedPresentTarget.showEdges;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Shows or hides the vertices in the selected view.</summary>
            public void SwitchVertexVisibleControl()
            {
                graphicWindow.selectedPresentTarget.showVertices = !graphicWindow.selectedPresentTarget.showVertices;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Directional views are defined by the world axes.</summary>
            public void SetWorldSpaceDirectionalViewDefinitionMatrix()
            {
                PresentTarget.DirectionalViewDefinitionMatrix = Matrix.Identity;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Directional views are defined by the workplane's axes.</summary>
            public void SetWorkplaneSpaceDirectionalViewDefinitionMatrix()
            {
                Matrix m = graphicWindow.workPlane.matrix;
                m.M41 = 0.0f;
                m.M42 = 0.0f;
                m.M43 = 0.0f;
                PresentTarget.DirectionalViewDefinitionMatrix = m;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>The option lives in its menu check, which the preferences save.</summary>
            public void ToggleUseWorldUpAxisInViewportRotation()
            {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                form.mnuUseWorldUpAxisInViewportRotation.Checked = !form.mnuUseWorldUpAxisInViewportRotation.Checked;
                graphicWindow.UpdateAllViews();
            }

            public void ToggleUseWorldUpAxisInViewportRotationForCurrentSelectedViewport()
            {
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                ptv.UseWorldUpAxisInViewportRotation_IndividualViewport = !ptv.UseWorldUpAxisInViewportRotation_IndividualViewport;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>Toggles whether the selected view always defines its directional views by the world axes.</summary>
            public void ToggleWorldSpaceAllTimeFlag()
            {
                PresentTarget ptv = graphicWindow.selectedPresentTarget;
                ptv.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime = !ptv.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime;
                graphicWindow.UpdateAllViews();
            }

            /// <summary>
            /// The View menu items this manager owns; any other sender is ignored, because the
            /// window passes every menu click through here.
            /// </summary>
            public void OnMenuItem_Click(object sender)
            {
                AnimationDesignForm form = (AnimationDesignForm)graphicWindow.mainForm;
                if (sender == form.mnuFrontView) SetToFrontView();
                else if (sender == form.mnuBackView) SetToBackView();
                else if (sender == form.mnuLeftView) SetToLeftView();
                else if (sender == form.mnuRightView) SetToRightView();
                else if (sender == form.mnuTopView) SetToTopView();
                else if (sender == form.mnuBottomView) SetToBottomView();
                else if (sender == form.mnuResetView) ResetView();
                else if (sender == form.mnuResetAllViews) ResetAllViews();
                else if (sender == form.mnuCopyViewportSettings) CopyViewportSettings();
                else if (sender == form.mnuPasteViewportSettings) PasteViewportSettings();
                else if (sender == form.mnuBestFitAllViews) SetBestFitView(true);
                else if (sender == form.mnuBestFitAllAllViews) SetBestFitAllView(true);
            }

            /// <summary>
            /// The view buttons of the toolbar, told apart by Name: the six axis views. The other
            /// buttons on this handler (bone display, gray shading) are not handled here.
            /// </summary>
            public void OnObjectViewCbx_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
            {
                System.Windows.Forms.Control control = sender as System.Windows.Forms.Control;
                if (control == null)
                    return;
                switch (control.Name)
                {
                    case "cbxFrontView": SetToFrontView(); break;
                    case "cbxBackView": SetToBackView(); break;
                    case "cbxLeftView": SetToLeftView(); break;
                    case "cbxRightView": SetToRightView(); break;
                    case "cbxUpView": SetToTopView(); break;
                    case "cbxDownView": SetToBottomView(); break;
                }
            }

            /// <summary>The camera button of the view controls attaches a camera to the selected view or detaches it.</summary>
            public void OnCheckBoxClick(object sender, EventArgs e)
            {
                System.Windows.Forms.Control control = sender as System.Windows.Forms.Control;
                if (control != null && control.Name == "cbxCamera")
                {
                    graphicWindow.AttachOrDetachCamera();
                }
            }
        }
    }
}
