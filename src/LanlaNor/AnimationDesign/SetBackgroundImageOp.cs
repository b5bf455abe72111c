/*
 * Lets the user place, move, rotate, scale, flip, cycle and delete reference images in the 3D
 * viewports of the animation designer, and keeps the background image panel in sync with them. The
 * constructor wires the panel's delegates and button clicks to this operation, so panel edits
 * reach the shared background image manager and viewport redraws follow. Begin records the
 * bottom-bar tool and selection mode, switches to the UM tool, creates an image if none exists and
 * refreshes the panel. Exit clears the panel and restores what Begin recorded. Move, Rotate and
 * Scale change the selected image, and TransformMatrix gives the frame where the gizmo is drawn.
 */
using System;
using System.IO;
using SlimDX;
using LanlaNor;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// A modeling operation bound to the cbxBGImg checkbox and the background image panel. All
    /// image state lives in modelDesigner.backGroundImageManager and the panel, and this class only
    /// routes input to them.
    /// </summary>
    public class SetBackgroundImageOp : BaseModelingOperation
    {
        #region fields

        /// <summary>
        /// True when the selection mode manager reported off as Begin ran. RestoreUIStates then
        /// turns selection mode off again, otherwise on.
        /// </summary>
        bool isSelectionModeOn;
        /// <summary>
        /// Which bottom-bar tool was checked as Begin ran: 0 Move, 1 Rotate, 2 Scale, 3 UM, or -1
        /// if none was checked. RestoreUIStates reads it to put the same tool back.
        /// </summary>
        int index;

        #endregion

        #region properties
        /// <summary>
        /// The image set selected in the background image panel. The cast of mainForm to
        /// AnimationDesignForm throws InvalidCastException if the window belongs to another form
        /// type.
        /// </summary>
        LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet ImageSet
        {
            get
            {
                return ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.SelectedBGImageSet;
            }
        }
        /// <summary>
        /// The per-view image being edited in the panel. OnViewChanged sets it, and the Get/Set
        /// position and scale callbacks read and write its vPos and vScale through it.
        /// </summary>
        LanlaNor.BaseCharacterHolder.ViewBackgroundImage BGImage
        {
            get {
                return ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.BGImage;
            }
        }
        /// <summary>
        /// Always true, so this operation turns off the item clear action while it runs.
        /// </summary>
        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }
        #endregion

        #region ctor
        /// <summary>
        /// The base class gets the checkbox and panel for this operation. The body points the
        /// panel's delegates at this instance's methods and adds click handlers to its buttons. The
        /// delegates are assigned with =, so each new instance replaces the last one's callbacks.
        /// The Click events use +=, so handlers add up instead.
        /// </summary>
        public SetBackgroundImageOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxBGImg, modelDesigner.mainForm.bodyModControl.backgroundImageControl)
        {
            // The settings group shown for this operation is the panel's parameter box.
            this.gbxSettings = this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.gbxParams;
            this.helpKeyString = @"Topics\Modeling\Object Section\Background Image.htm";
            // Item selection stays locked and the transform gizmo stays on for the whole run.
            // Move, Rotate and Scale act on the background image, not on scene items.
            this.itemSelectionOpLocked = true;
            this.itemTransformOpOnAllTime = true;
            this.isNormalInterruptMethod = false;
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.onOpacityChanged = new BackgroundImageControl.OnOpacityChanged(OnOpacityChanged);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.onImageChanged = new BackgroundImageControl.OnImageChanged(OnImageChanged);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.getPositionValues = new BackgroundImageControl.GetPositionValues(GetPositionValues);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.setPositionValues = new BackgroundImageControl.SetPositionValues(SetPositionValues);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.getScaleValues = new BackgroundImageControl.GetScaleValues(GetScaleValues);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.setScaleValues = new BackgroundImageControl.SetScaleValues(SetScaleValues);

            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnCreate.Click += new EventHandler(btnCreate_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnCycle.Click += new EventHandler(btnCycle_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnCycleDown.Click += new EventHandler(btnCycleDown_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnDelete.Click += new EventHandler(btnDelete_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnDeleteAll.Click += new EventHandler(btnDeleteAll_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnFlipH.Click += new EventHandler(btnFlipH_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnFlipV.Click += new EventHandler(btnFlipV_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnToggleVisible.Click += new EventHandler(btnToggleVisible_Click);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.reset = new BackgroundImageControl.Reset(Reset);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.btnToggleFrontBackRender.Click += new EventHandler(btnToggleFrontBackRender_Click);
        }
        #endregion

        #region Methods

        #region public functions
        /// <summary>
        /// Builds the frame for the gizmo. If the selected image is visible, its matrix is used
        /// with the scale taken out. Its origin is then slid along the view direction until it lies
        /// on the plane through the look-at point facing the eye. In every other case the fixed
        /// directional view matrix is placed at the look-at point.
        /// </summary>
        public Matrix TransformMatrix()
        {
            LanlaNor.AbstractGraphicWindow.PresentTarget presTarget = this.modelDesigner.graphicWindow.selectedPresentTarget;
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null && bgViewportImage.visible)
            {
                Matrix matrix = bgViewportImage.matrix;
                // The custom image has no world placement of its own. It follows the screen, so
                // its frame comes from the screen view matrix at the look-at point. If that matrix
                // can't be made, a plain translation to the look-at point is used.
                if (bgViewportImage == this.modelDesigner.backGroundImageManager.viewPortBackgroundImageSet.backgroundImage_Custom)
                {
                    Vector3 lookAtPos = this.modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt;
                    LanlaNor.ReferenceMatrix screenViewMatrix = this.modelDesigner.graphicWindow.selectedPresentTarget.CreateScreenViewMatrix(lookAtPos, true);
                    if (screenViewMatrix != null)
                        matrix = screenViewMatrix.matrix;
                    else
                        matrix = Matrix.Translation(lookAtPos);
                }

                Matrix x = My3DUtil.NormalizeMatrix(matrix);
                Vector3 normalizedEyeDirection = My3DUtil.NormalizeVector3(presTarget.vEyePt - presTarget.vEyeLookAtPt);
                Vector3 originalBkgImagePos = Vector3.TransformCoordinate(Vector3.Zero, x);
                // Projects the look-at offset onto the unit eye direction. Example: eye (0,0,10),
                // look-at (0,0,0), origin (2,3,-5). The direction is (0,0,1), the dot product is 5
                // and the offset is (0,0,5), so the origin becomes (2,3,0).
                Vector3 offsetAlongNormalEyeDir = Vector3.Dot(presTarget.vEyeLookAtPt - originalBkgImagePos, normalizedEyeDirection) * normalizedEyeDirection;
                originalBkgImagePos += offsetAlongNormalEyeDir;
                // M41 to M43 hold the translation row, so writing them moves the frame without
                // changing its axes.
                x.M41 = originalBkgImagePos.X;
                x.M42 = originalBkgImagePos.Y;
                x.M43 = originalBkgImagePos.Z;
               
                return x;
            }
           
            // Used when no image is selected or the selected one is hidden.
            Matrix m = LanlaNor.AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix;
            m.M41 = presTarget.vEyeLookAtPt.X;
            m.M42 = presTarget.vEyeLookAtPt.Y;
            m.M43 = presTarget.vEyeLookAtPt.Z;
            return m;
        }

        /// <summary>
        /// Creates an image only when none is selected and no custom image exists yet, so a second
        /// Begin does not add a duplicate. btnCreate_Click ignores its arguments, so passing null
        /// is enough.
        /// </summary>
        public void CreateBGImage()
        {
            if (modelDesigner.backGroundImageManager.SelectedViewportImage == null && !modelDesigner.backGroundImageManager.CustomImageExist)
                btnCreate_Click(null, null);
        }

        public void CycleBGImages()
        {
            this.modelDesigner.backGroundImageManager.CycleBGImages();
        }

        public void CycleBGImagesDown()
        {
            this.modelDesigner.backGroundImageManager.CycleBGImagesDown();
        }

        public void DeleteBGImage()
        {
            // Removes only the manager's selected image, with no confirmation and no redraw here.
            this.modelDesigner.backGroundImageManager.RemoveSelectedImag();
        }

        public void Reset()
        {
            Reset(false);
        }

        /// <summary>
        /// Resets the image the manager returns as workable. Unless noDlg is true, it first asks a
        /// Yes/No question, and any answer but Yes returns before the redraw. SetContent afterwards
        /// refreshes the opacity display from the reset values. The views are redrawn even when no
        /// workable image exists.
        /// </summary>
        public void Reset(bool noDlg)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.GetWorkableBGViewportImage();
            if (bgViewportImage != null)
            {
                if(!noDlg && DialogResult.Yes != this.modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to reset the selected background image?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    return;
                bgViewportImage.Reset();
                SetContent(null);
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Toggles the horizontal flip of the workable image. A hidden image, or one at opacity 0,
        /// is left alone and the views are not redrawn, so a flip the user can't see never happens.
        /// The flag also flips the sign of gizmo rotation in Rotate.
        /// </summary>
        public void FlipHorizontal()
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.GetWorkableBGViewportImage();
            if (bgViewportImage != null)
            {
                if (!bgViewportImage.visible || bgViewportImage.opacity == 0.0f)
                    return;
                bgViewportImage.flipHorizotal = !bgViewportImage.flipHorizotal;
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// The vertical version of FlipHorizontal, with the same visibility and opacity guard.
        /// </summary>
        public void FlipVertical()
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.GetWorkableBGViewportImage();
            if (bgViewportImage != null)
            {
                if (!bgViewportImage.visible || bgViewportImage.opacity == 0.0f)
                    return;
                bgViewportImage.flipVertical = !bgViewportImage.flipVertical;
            }
            graphicWindow.UpdateAllViews();
        }
        #endregion

        /// <summary>
        /// RecordUIStates must run before cbxUM is checked here. Otherwise the recorded tool would
        /// always be UM and Exit could not give the user back their own tool. Selection mode is
        /// turned off so clicks go to the image, not to scene items.
        /// </summary>
        public override void Begin()
        {
            RecordUIStates();
            this.modelDesigner.TurnOffSelectionMode();
            this.modelDesigner.mainForm.modellingControlBottomBar.cbxUM.Checked = true;
            // Creates an image first so that SetContent and the opacity display below have one to
            // show.
            CreateBGImage();
            SetContent(this.modelDesigner.CharacterCurrent);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.UpdateOpacityDisplayValue_ImgPlane();
            base.Begin();
        }
        /// <summary>
        /// The panel is cleared before base.Exit, and the UI is restored afterwards.
        /// InterruptActivationThread runs last.
        /// </summary>
        public override void Exit()
        {
            ((AnimationDesignForm)this.graphicWindow.mainForm).bodyModControl.backgroundImageControl.SetContent(null, null);
            base.Exit();
            RestoreUIStates();
            InterruptActivationThread();
        }

        /// <summary>
        /// Checks the tools in the order Move, Rotate, Scale, UM, and the first checked one wins.
        /// If none is checked, index stays -1.
        /// </summary>
        void RecordUIStates()
        {
            isSelectionModeOn = !this.modelDesigner.transformManager.selectionModeManager.IsOn();
            index = -1;
            if (this.modelDesigner.mainForm.modellingControlBottomBar.cbxMove.Checked == true)
                index = 0;
            else
                if (this.modelDesigner.mainForm.modellingControlBottomBar.cbxRotate.Checked == true)
                    index = 1;
                else
                    if (this.modelDesigner.mainForm.modellingControlBottomBar.cbxScale.Checked == true)
                        index = 2;
                    else
                        if (this.modelDesigner.mainForm.modellingControlBottomBar.cbxUM.Checked == true)
                            index = 3;

        }

        /// <summary>
        /// Re-checks the recorded tool. For -1 it unchecks all four, because no tool was active
        /// before Begin checked UM.
        /// </summary>
        void RestoreUIStates()
        {
            switch (index)
            {
                case 0:
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxMove.Checked = true;
                    break;
                case 1:
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxRotate.Checked = true;
                    break;
                case 2:
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxScale.Checked = true;
                    break;
                case 3:
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxUM.Checked = true;
                    break;
                default:
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxMove.Checked = false;
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxRotate.Checked = false;
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxScale.Checked = false;
                    this.modelDesigner.mainForm.modellingControlBottomBar.cbxUM.Checked = false;
                    break;
            }
            if (isSelectionModeOn)
                this.modelDesigner.TurnOffSelectionMode();
            else
                this.modelDesigner.TurnOnSelectionMode();
        }

        /// <summary>
        /// Refreshes the panel's opacity display when the current character changes. SetContent
        /// does not use the character it is passed.
        /// </summary>
        public override void OnCharacterChanged()
        {
            SetContent(this.modelDesigner.CharacterCurrent);
            base.OnCharacterChanged();
        }

        /// <summary>
        /// Toggles visibility of the selected image only, not the workable one. The views are
        /// redrawn even if nothing is selected.
        /// </summary>
        void btnToggleVisible_Click(object sender, EventArgs e)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null)
            {
                bgViewportImage.visible = !bgViewportImage.visible;
            }
            this.graphicWindow.UpdateAllViews();
        }

        void btnFlipH_Click(object sender, EventArgs e)
        {
            FlipHorizontal();
        }

        void btnFlipV_Click(object sender, EventArgs e)
        {
            FlipVertical();
        }

        /// <summary>
        /// Toggles whether the workable image is drawn in front of or behind the scene. It redraws
        /// only when such an image exists.
        /// </summary>
        void btnToggleFrontBackRender_Click(object sender, EventArgs e)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.GetWorkableBGViewportImage();
            if (bgViewportImage != null)
            {
                bgViewportImage.renderInFront = !bgViewportImage.renderInFront;
                graphicWindow.UpdateAllViews();
            }
        }

        void btnCycle_Click(object sender, EventArgs e)
        {
            CycleBGImages();
        }

        void btnCycleDown_Click(object sender, EventArgs e)
        {
            CycleBGImagesDown();
        }

        /// <summary>
        /// Removes every image after a Yes answer. Setting selectionChanged asks the designer to
        /// refresh its state, and this handler does no redraw of its own.
        /// </summary>
        void btnDeleteAll_Click(object sender, EventArgs e)
        {
            if (DialogResult.Yes != modelDesigner.graphicWindow.myMessageBox.Show("Are you sure you want to delete all viewport images?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;
            modelDesigner.backGroundImageManager.RemoveAllImages();
            this.modelDesigner.changeFlags. selectionChanged = true;
           
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            DeleteBGImage();
        }

        /// <summary>
        /// Does nothing unless a viewport is selected, since the new image belongs to a view. An
        /// active streamline tool is turned off and the key status is cleared before the manager
        /// creates the image. OnImageChanged then points the panel at the new image before the
        /// redraw.
        /// </summary>
        void btnCreate_Click(object sender, EventArgs e)
        {
            if (graphicWindow.SelectedPresentTarget != null)
            {
                if (this.modelDesigner.streamLineEngine.activatedStrlTool != null)
                    this.modelDesigner.streamLineEngine.DeactivateToolCore();
                this.modelDesigner.mainForm.keyboardControler.ClearKeysStatus();
                modelDesigner.backGroundImageManager.Create();
                OnImageChanged();
                graphicWindow.UpdateAllViews();
            }
        }

        void OnOpacityChanged()
        {
            // Passes the panel's numeric opacity value to the manager as a float, which applies it
            // through SetOpacity.
            modelDesigner.backGroundImageManager.SetOpacity( (float)modelDesigner.mainForm.bodyModControl.backgroundImageControl.nudOpacity.Value);
        }


        /// <summary>
        /// Runs on every view change. It first updates the opacity display, in the same way as
        /// SetContent. It then chooses which image of the selected set the panel edits: both views
        /// of an axis share one image, so Front and Back use the same entry. Perspective views, the
        /// Custom type and the absence of a set all leave the panel's image at null. This switches
        /// off the position and scale callbacks.
        /// </summary>
        public override void OnViewChanged()
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null)
                this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.UpdateOpacityDisplayValue(bgViewportImage.opacity, bgViewportImage.NumImgContents);

            else
            {
                // With nothing selected, the display gets the workable image's opacity and its
                // content count negated. With no workable image either, it gets opacity 1 and
                // count 0.
                bgViewportImage = this.modelDesigner.backGroundImageManager.GetWorkableBGViewportImage();
                this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.UpdateOpacityDisplayValue(bgViewportImage != null ? bgViewportImage.opacity : 1, bgViewportImage != null? -bgViewportImage.NumImgContents : 0);
            }

            LanlaNor.BaseCharacterHolder.ViewBackgroundImage bgImage = null;
            LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet current = this.ImageSet;
            if (current != null)
            {
                if (this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                {
                    switch (graphicWindow.selectedPresentTarget.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Front:
                        case AbstractGraphicWindow.ViewType.Back:
                            bgImage = current.backgroundImageFrontBack;
                            break;
                        case AbstractGraphicWindow.ViewType.Left:
                        case AbstractGraphicWindow.ViewType.Right:
                            bgImage = current.backgroundImageRightLeft;
                            break;
                        case AbstractGraphicWindow.ViewType.Top:
                        case AbstractGraphicWindow.ViewType.Bottom:
                            bgImage = current.backgroundImageTopBottom;
                            break;
                    }
                }

            }
            ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.BGImage = bgImage;

            base.OnViewChanged();
        }

        /// <summary>
        /// Points the panel at the right image for the current view, then sets selectionChanged so
        /// the designer picks up the change.
        /// </summary>
        void OnImageChanged()
        {
            OnViewChanged();

            this.modelDesigner.changeFlags.selectionChanged = true;
        }

        #region UI callbacks
        /// <summary>
        /// Turns the 3D vPos of the panel image into the two values the panel shows for the current
        /// view. The sign is flipped where the view's horizontal or vertical axis runs against
        /// world X or Z. If there is no image, or the view is not orthographic, both values stay 0.
        /// </summary>
        public void GetPositionValues(out float u, out float v)
        {
            u = v = 0.0f; if (BGImage != null)
            {
                if (this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                {
                    switch (graphicWindow.selectedPresentTarget.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Front:
                            u = BGImage.vPos.X;
                            v = BGImage.vPos.Y;
                            break;
                        // The Back view looks along the opposite direction to Front, so horizontal
                        // is -X. Example: vPos.X 2 shows as u -2, and SetPositionValues turns -2
                        // back into X 2.
                        case AbstractGraphicWindow.ViewType.Back:
                            u = -BGImage.vPos.X;
                            v = BGImage.vPos.Y;
                            break;
                        case AbstractGraphicWindow.ViewType.Right:
                            u = -BGImage.vPos.Z;
                            v = BGImage.vPos.Y;
                            break;
                        case AbstractGraphicWindow.ViewType.Left:
                            u = BGImage.vPos.Z;
                            v = BGImage.vPos.Y;
                            break;
                        case AbstractGraphicWindow.ViewType.Top:
                            u = BGImage.vPos.X;
                            v = BGImage.vPos.Z;
                            break;
                        case AbstractGraphicWindow.ViewType.Bottom:
                            u = BGImage.vPos.X;
                            v = -BGImage.vPos.Z;
                            break;
                    }
                }

            }
        }

        /// <summary>
        /// The inverse of GetPositionValues, with the same axes and signs, so a value read and
        /// written back leaves vPos unchanged. In perspective or Custom views nothing is written.
        /// Only the two axes the view shows are changed, and the depth axis keeps its value.
        /// </summary>
        public void SetPositionValues(float u, float v)
        {
            if (BGImage != null)
            {
                if (this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                {
                    switch (graphicWindow.selectedPresentTarget.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Front:
                            BGImage.vPos.X = u;
                            BGImage.vPos.Y = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Back:
                            BGImage.vPos.X = -u;
                            BGImage.vPos.Y = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Right:
                            BGImage.vPos.Z = -u;
                            BGImage.vPos.Y = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Left:
                            BGImage.vPos.Z = u;
                            BGImage.vPos.Y = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Top:
                            BGImage.vPos.X = u;
                            BGImage.vPos.Z = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Bottom:
                            BGImage.vPos.X = u;
                            BGImage.vPos.Z = -v;
                            break;
                    }
                }
            }
        }

        

        /// <summary>
        /// Reads scale the way GetPositionValues reads position, but with no sign flips, since both
        /// views of an axis show the same extent. It defaults to 1 when there is no image to read.
        /// </summary>
        public void GetScaleValues(out float u, out float v)
        {
            u = v = 1.0f;

            if (BGImage != null)
            {
                if (this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                {
                    switch (graphicWindow.selectedPresentTarget.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Front:
                        case AbstractGraphicWindow.ViewType.Back:
                            u = BGImage.vScale.X;
                            v = BGImage.vScale.Y;
                            break;
                        case AbstractGraphicWindow.ViewType.Right:
                        case AbstractGraphicWindow.ViewType.Left:
                            u = BGImage.vScale.Z;
                            v = BGImage.vScale.Y;
                            break;
                        case AbstractGraphicWindow.ViewType.Top:
                        case AbstractGraphicWindow.ViewType.Bottom:
                            u = BGImage.vScale.X;
                            v = BGImage.vScale.Z;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the two scale axes for the current view. There is no clamp here, so panel values
        /// go in unchecked, unlike Scale.
        /// </summary>
        public void SetScaleValues(float u, float v)
        {
            if (BGImage != null)
            {
                if (this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                {
                    switch (graphicWindow.selectedPresentTarget.viewType)
                    {
                        case AbstractGraphicWindow.ViewType.Front:
                        case AbstractGraphicWindow.ViewType.Back:
                            BGImage.vScale.X = u;
                            BGImage.vScale.Y = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Right:
                        case AbstractGraphicWindow.ViewType.Left:
                            BGImage.vScale.Z = u;
                            BGImage.vScale.Y = v;
                            break;
                        case AbstractGraphicWindow.ViewType.Top:
                        case AbstractGraphicWindow.ViewType.Bottom:
                            BGImage.vScale.X = u;
                            BGImage.vScale.Z = v;
                            break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Moves the selected image only if it is visible and not fully transparent. The custom
        /// image moves by the screen delta divided by the back buffer width. Both axes use the
        /// width, so a pixel is the same size both ways: at 800 wide, a move of (40,20) adds
        /// (0.05,0.025). The w &gt; 0 check prevents a division by zero.
        /// </summary>
        public void Move(Vector3 vMoved, Vector2 scrMove)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null)
            {
                if (!bgViewportImage.visible || bgViewportImage.opacity == 0.0f)
                    return;
                if (bgViewportImage == this.modelDesigner.backGroundImageManager.viewPortBackgroundImageSet.backgroundImage_Custom)
                {
                    int w = this.modelDesigner.graphicWindow.CurrentPresentTarget.backBufferWidth;
                    if (w > 0)
                    {
                        float dx = scrMove.X / w;
                        float dy = scrMove.Y / w;
                        bgViewportImage.vPos.X += dx;
                        bgViewportImage.vPos.Y += dy;
                    }
                }
                else
                {
                    // Other images take the world move turned back into the frame of the
                    // directional view matrix. TransformNormal drops translation, so only
                    // direction and length carry over.
                    Matrix inverseViewMatrix = Matrix.Invert(LanlaNor.AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix);
                    vMoved = Vector3.TransformNormal(vMoved, inverseViewMatrix);
                    bgViewportImage.vPos += vMoved;
                }
            }
        }

        /// <summary>
        /// Adds the gizmo spin to the selected image's angle. The custom image turns the other way.
        /// The rest turn only in orthographic views other than Custom, with a sign set by the view
        /// and by whether axis 3 is used. Perspective views change nothing. Any exception is
        /// swallowed, which leaves the angle as it was.
        /// </summary>
        public void Rotate(float spinAngle, int gismoSelectedAxis)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null)
            {
                if (!bgViewportImage.visible || bgViewportImage.opacity == 0.0f)
                    return;
                try
                {
                    if (bgViewportImage == this.modelDesigner.backGroundImageManager.viewPortBackgroundImageSet.backgroundImage_Custom)
                        bgViewportImage.rotationAngle -= spinAngle;
                    else
                    {
                        if (graphicWindow.SelectedPresentTarget != null && graphicWindow.SelectedPresentTarget.orthographicView && graphicWindow.SelectedPresentTarget.viewType != AbstractGraphicWindow.ViewType.Custom)
                        {
                            // The table gives the sign for each view, with axis 3 handled apart
                            // from the other axes. Front is always 1, Right and Top are always -1,
                            // and Back, Left and Bottom differ by axis.
                            int coefficent = 1;
                            switch (graphicWindow.SelectedPresentTarget.viewType)
                            {
                                case AbstractGraphicWindow.ViewType.Front:
                                if (gismoSelectedAxis == 3)
                                    coefficent = 1;
                                else
                                    coefficent = 1;
                                break;
                                case AbstractGraphicWindow.ViewType.Back:
                                if (gismoSelectedAxis == 3)
                                    coefficent = 1;
                                else
                                    coefficent = -1;
                                break;
                                case AbstractGraphicWindow.ViewType.Right:
                                if (gismoSelectedAxis == 3)
                                    coefficent = -1;
                                else
                                    coefficent = -1;
                                break;
                                case AbstractGraphicWindow.ViewType.Left:
                                if (gismoSelectedAxis == 3)
                                    coefficent = -1;
                                else
                                    coefficent = 1;
                                break;
                                case AbstractGraphicWindow.ViewType.Top:
                                if (gismoSelectedAxis == 3)
                                    coefficent = -1;
                                else
                                    coefficent = -1;
                                break;
                                case AbstractGraphicWindow.ViewType.Bottom:
                                if (gismoSelectedAxis == 3)
                                    coefficent = -1;
                                else
                                    coefficent = 1;
                                break;
                            }

                            // Each flip reverses the sign for axes other than 3, so two flips
                            // cancel. Example: Back view, axis 0, horizontal flip gives -1 * -1 =
                            // 1.
                            if (bgViewportImage.flipHorizotal && gismoSelectedAxis != 3)
                                coefficent *= -1;
                            if (bgViewportImage.flipVertical && gismoSelectedAxis != 3)
                                coefficent *= -1;

                            bgViewportImage.rotationAngle += coefficent * spinAngle;
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Scales the selected image only if it is visible and not fully transparent. Every result
        /// is held in [0.000001, 1000000], so a factor of 1 + d that goes zero or negative, such as
        /// d = -2, ends at the lower bound instead of flipping the image. Any exception is
        /// swallowed.
        /// </summary>
        public void Scale(Vector3 vScale)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null)
            {
                if (!bgViewportImage.visible || bgViewportImage.opacity == 0.0f)
                    return;
                try
                {
                    float maxScale = 1000000.0f;
                    float minScale = 0.000001f;
                    if (bgViewportImage == this.modelDesigner.backGroundImageManager.viewPortBackgroundImageSet.backgroundImage_Custom)
                    {
                        // The custom image scales only X and Y by 1 + the matching delta, and Z is
                        // kept.
                        bgViewportImage.vScale = new Vector3(bgViewportImage.vScale.X * (1.0f + vScale.X), bgViewportImage.vScale.Y * (1.0f + vScale.Y), bgViewportImage.vScale.Z);
                        bgViewportImage.vScale.X = Math.Max(minScale, Math.Min(maxScale, bgViewportImage.vScale.X));
                        bgViewportImage.vScale.Y = Math.Max(minScale, Math.Min(maxScale, bgViewportImage.vScale.Y));
                    }
                    else
                    {
                        // Despite its name, this ends up holding the last non-zero delta in X, Y,
                        // Z order, not the largest. With (0.1,0.3,0) it is 0.3.
                        float maxSpeedScale      = 0.0f;
                        int   nonZeroScaleCount    = 0;
                        
                        if (vScale.X != 0.0f)
                        {
                            maxSpeedScale = vScale.X;
                            nonZeroScaleCount++;
                        }
                        if (vScale.Y != 0.0f)
                        {
                            maxSpeedScale = vScale.Y;
                            nonZeroScaleCount++;
                        }
                        if (vScale.Z != 0.0f)
                        {
                            maxSpeedScale = vScale.Z;
                            nonZeroScaleCount++;
                        }

                        // scale bgimage uniformly
                        if (nonZeroScaleCount > 1)
                        {
                            float scale = (1.0f + maxSpeedScale) * bgViewportImage.scale;
                            scale = Math.Min(maxScale, scale);
                            scale = Math.Max(minScale, scale);
                            bgViewportImage.scale = scale;
                        }
                        else
                        {
                            // With one axis moved, side views copy X into Z and Top/Bottom copy Y
                            // into Z, so the view's depth axis follows. Example: Left view, delta
                            // (0.1,0,0) multiplies both X and Z by 1.1.
                            switch (this.modelDesigner.graphicWindow.selectedPresentTarget.viewType)
                            {
                                case AbstractGraphicWindow.ViewType.Right:
                                case AbstractGraphicWindow.ViewType.Left:
                                    vScale.Z = vScale.X;
                                    break;
                                case AbstractGraphicWindow.ViewType.Top:
                                case AbstractGraphicWindow.ViewType.Bottom:
                                    vScale.Z = vScale.Y;
                                    break;
                            }

                            Vector3 newScale = new Vector3(bgViewportImage.vScale.X * (1.0f + vScale.X), bgViewportImage.vScale.Y * (1.0f + vScale.Y), bgViewportImage.vScale.Z * (1.0f + vScale.Z));

                            newScale.X = Math.Min(maxScale, newScale.X);
                            newScale.X = Math.Max(minScale, newScale.X);
                            newScale.Y = Math.Min(maxScale, newScale.Y);
                            newScale.Y = Math.Max(minScale, newScale.Y);
                            newScale.Z = Math.Min(maxScale, newScale.Z);
                            newScale.Z = Math.Max(minScale, newScale.Z);

                            bgViewportImage.vScale = newScale;
                        }

                        // Clamps vScale again on both paths. On the uniform path this also bounds
                        // any vScale that is already out of range.
                        bgViewportImage.vScale.X = Math.Max(minScale, Math.Min(maxScale, bgViewportImage.vScale.X));
                        bgViewportImage.vScale.Y = Math.Max(minScale, Math.Min(maxScale, bgViewportImage.vScale.Y));
                        bgViewportImage.vScale.Z = Math.Max(minScale, Math.Min(maxScale, bgViewportImage.vScale.Z));
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Updates only the panel's opacity value and content count, from the selected image or
        /// else the workable one. The character argument is not read, so passing null, as Reset
        /// does, works too.
        /// </summary>
        public void SetContent(CharacterHolder character)
        {
            ViewPortBackgroundImage bgViewportImage = this.modelDesigner.backGroundImageManager.SelectedViewportImage;
            if (bgViewportImage != null)
                this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.UpdateOpacityDisplayValue(bgViewportImage.opacity, bgViewportImage.NumImgContents);
            else
            {
                bgViewportImage = this.modelDesigner.backGroundImageManager.GetWorkableBGViewportImage();
                this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.UpdateOpacityDisplayValue(bgViewportImage != null ? bgViewportImage.opacity : 1, bgViewportImage != null ? -bgViewportImage.NumImgContents : 0);
            }
        }

        #endregion

    }

}
