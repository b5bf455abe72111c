/*
 * Connects the background image control to the current character's per-view background images, so
 * the image for the active orthographic view can be positioned and scaled. The constructor
 * registers five callbacks on the control. Begin and OnCharacterChanged push the current
 * character's image sets into the control, and Exit clears it. OnViewChanged picks one image from
 * the selected set according to the axis the view looks along. The get/set pairs map the view's 2D
 * u/v onto the image's 3D vPos and vScale, flipping signs for the back, left and bottom views.
 * Move and Scale change the image directly and mark the character modified.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

using SlimDX;
using SlimDX.Direct3D9;



namespace LanlaNor.AnimationDesign
{
    public class SetBackgroundImageOp_Obselete : BaseModelingOperation
    {
        /// <summary>
        /// Both properties read the control live on each access rather than caching, and they rely
        /// on mainForm being an AnimationDesignForm.
        /// </summary>
        public LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet ImageSet
        {
            get
            {
                return ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.SelectedBGImageSet;
            }
        }

        public LanlaNor.BaseCharacterHolder.ViewBackgroundImage BGImage
        {
            get
            {
                return ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.BGImage;
            }
        }
        public override bool ItemClearActionDisabled
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// The callbacks are assigned with =, so they replace any delegates previously set on the
        /// control instead of adding to them.
        /// </summary>
        public SetBackgroundImageOp_Obselete(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.bodyModControl.cbxBGImg, modelDesigner.mainForm.bodyModControl.backgroundImageControl)
        {

            this.helpKeyString = "Topics\\Modeling\\Object Section\\Object Back Ground Image.htm";
            this.itemSelectionOpLocked = true;
            this.itemTransformOpOnAllTime = true;


            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.onImageChanged =
                new BackgroundImageControl.OnImageChanged(OnImageChanged);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.getPositionValues =
                new BackgroundImageControl.GetPositionValues(this.GetPositionValues);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.setPositionValues =
                new BackgroundImageControl.SetPositionValues(this.SetPositionValues);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.getScaleValues =
                new BackgroundImageControl.GetScaleValues(this.GetScaleValues);
            this.modelDesigner.mainForm.bodyModControl.backgroundImageControl.setScaleValues =
                new BackgroundImageControl.SetScaleValues(this.SetScaleValues);
        }
        public override void Begin()
        {
            // Loads the character's image sets into the control before base.Begin runs.
            this.SetContent(modelDesigner.CharacterCurrent);
            base.Begin();
        }
        public override void Exit()
        {
            ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.SetContent(null, null);
            base.Exit();
        }
        public override void OnCharacterChanged()
        {
            this.SetContent(modelDesigner.CharacterCurrent);
            base.OnCharacterChanged();
        }
        /// <summary>
        /// Opposite views share one image: front/back, right/left and top/bottom. With no selected
        /// set, a non-orthographic view or any other view type, the control's image is set to null.
        /// </summary>
        public void OnViewChanged()
        {
            LanlaNor.BaseCharacterHolder.ViewBackgroundImage image = null;
            LanlaNor.BaseCharacterHolder.ViewBackgroundImageSet imSet = this.ImageSet;
            if (imSet != null && this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
            {
                switch (graphicWindow.selectedPresentTarget.viewType)
                {
                    case LanlaNor.AbstractGraphicWindow.ViewType.FRONT:
                    case LanlaNor.AbstractGraphicWindow.ViewType.BACK:
                        image = imSet.backgroundImageFrontBack;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.RIGHT:
                    case LanlaNor.AbstractGraphicWindow.ViewType.LEFT:
                        image = imSet.backgroundImageRightLeft;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.TOP:
                    case LanlaNor.AbstractGraphicWindow.ViewType.BOTTOM:
                        image = imSet.backgroundImageTopBottom;
                        break;
                    default:
                        break;
                }
            }
            ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.BGImage = image;
        }

        /// <summary>
        /// Reselects the image for the current view after the control reports a change, then flags
        /// the character as modified and raises selectionChanged so dependent state refreshes.
        /// </summary>
        private void OnImageChanged()
        {
            this.OnViewChanged();

            if (modelDesigner.characterCurrent != null)
                modelDesigner.characterCurrent.modified = true;
            modelDesigner.changeFlags.selectionChanged = true;
        }
        /// <summary>
        /// Returns (0,0) when there is no image or the view is not orthographic. Example: a LEFT
        /// view with vPos (5,2,3) gives u = -3 and v = 2.
        /// </summary>
        public void GetPositionValues(out float u, out float v)
        {
            u = 0;
            v = 0;
            if (this.BGImage != null && this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
            {
                switch (graphicWindow.selectedPresentTarget.viewType)
                {
                    case LanlaNor.AbstractGraphicWindow.ViewType.FRONT:
                        u = BGImage.vPos.X;
                        v = BGImage.vPos.Y;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.BACK:
                        u = -BGImage.vPos.X;
                        v = BGImage.vPos.Y;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.LEFT:
                        u = -BGImage.vPos.Z;
                        v = BGImage.vPos.Y;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.RIGHT:
                        u = BGImage.vPos.Z;
                        v = BGImage.vPos.Y;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.TOP:
                        u = BGImage.vPos.X;
                        v = BGImage.vPos.Z;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.BOTTOM:
                        u = BGImage.vPos.X;
                        v = -BGImage.vPos.Z;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Inverse of GetPositionValues, and only the two in-plane components change. Example: in a
        /// LEFT view, u = -3 and v = 2 set vPos.Z to 3 and vPos.Y to 2, leaving X unchanged, so a
        /// get/set round trip preserves the value.
        /// </summary>
        public void SetPositionValues(float u, float v)
        {
            if (this.BGImage != null && this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
            {
                switch (graphicWindow.selectedPresentTarget.viewType)
                {
                    case LanlaNor.AbstractGraphicWindow.ViewType.FRONT:
                        BGImage.vPos.X = u;
                        BGImage.vPos.Y = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.BACK:
                        BGImage.vPos.X = -u;
                        BGImage.vPos.Y = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.LEFT:
                        BGImage.vPos.Z = -u;
                        BGImage.vPos.Y = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.RIGHT:
                        BGImage.vPos.Z = u;
                        BGImage.vPos.Y = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.TOP:
                        BGImage.vPos.X = u;
                        BGImage.vPos.Z = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.BOTTOM:
                        BGImage.vPos.X = u;
                        BGImage.vPos.Z = -v;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Returns (1,1) when there is no image or the view is not orthographic. There are no sign
        /// flips, because a scale is shared by both opposite views.
        /// </summary>
        public void GetScaleValues(out float u, out float v)
        {
            u = 1;
            v = 1;
            if (this.BGImage != null && this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
            {
                switch (graphicWindow.selectedPresentTarget.viewType)
                {
                    case LanlaNor.AbstractGraphicWindow.ViewType.FRONT:
                    case LanlaNor.AbstractGraphicWindow.ViewType.BACK:
                        u = BGImage.vScale.X;
                        v = BGImage.vScale.Y;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.RIGHT:
                    case LanlaNor.AbstractGraphicWindow.ViewType.LEFT:
                        u = BGImage.vScale.Z;
                        v = BGImage.vScale.Y;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.TOP:
                    case LanlaNor.AbstractGraphicWindow.ViewType.BOTTOM:
                        u = BGImage.vScale.X;
                        v = BGImage.vScale.Z;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Writes the two in-plane scale components; the third axis keeps its value.
        /// </summary>
        public void SetScaleValues(float u, float v)
        {
            if (this.BGImage != null && this.modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
            {
                switch (graphicWindow.selectedPresentTarget.viewType)
                {
                    case LanlaNor.AbstractGraphicWindow.ViewType.FRONT:
                    case LanlaNor.AbstractGraphicWindow.ViewType.BACK:
                        BGImage.vScale.X = u;
                        BGImage.vScale.Y = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.RIGHT:
                    case LanlaNor.AbstractGraphicWindow.ViewType.LEFT:
                        BGImage.vScale.Z = u;
                        BGImage.vScale.Y = v;
                        break;
                    case LanlaNor.AbstractGraphicWindow.ViewType.TOP:
                    case LanlaNor.AbstractGraphicWindow.ViewType.BOTTOM:
                        BGImage.vScale.X = u;
                        BGImage.vScale.Z = v;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// vMoved is a view-space offset. TransformNormal with the inverse view-definition matrix
        /// turns it into a model-space direction and ignores any translation, and the result is
        /// added to vPos.
        /// </summary>
        public void Move(Vector3 vMoved)
        {
            LanlaNor.BaseCharacterHolder.ViewBackgroundImage image = this.BGImage;
            if (image != null)
            {
                vMoved = Vector3.TransformNormal(vMoved, Matrix.Invert(LanlaNor.AbstractGraphicWindow.PresentTarget.DirectionalViewDefinitionMatrix));
                image.vPos += vMoved;
                if (this.modelDesigner.characterCurrent != null)
                    this.modelDesigner.characterCurrent.modified = true;
            }
        }
        /// <summary>
        /// Each component of vScale is a relative change, so the new scale is the old one times (1
        /// + change). Example: scale 2 with change 0.5 becomes 3, and change -1 gives 0, which is
        /// clamped up to 1e-6. The result is kept within [1e-6, 1e6]. The empty catch leaves the
        /// scale untouched if anything throws before the assignment.
        /// </summary>
        public void Scale(Vector3 vScale)
        {
            LanlaNor.BaseCharacterHolder.ViewBackgroundImage image = this.BGImage;
            if (image != null)
            {
                try
                {
                    Vector3 newScale = new Vector3(image.vScale.X * (1 + vScale.X),
                        image.vScale.Y * (1 + vScale.Y), image.vScale.Z * (1 + vScale.Z));
                    float maxScaleValue = 1000000;
                    float minScaleValue = 1e-006f;
                    newScale.X = Math.Min(maxScaleValue, newScale.X);
                    newScale.X = Math.Max(minScaleValue, newScale.X);
                    newScale.Y = Math.Min(maxScaleValue, newScale.Y);
                    newScale.Y = Math.Max(minScaleValue, newScale.Y);
                    newScale.Z = Math.Min(maxScaleValue, newScale.Z);
                    newScale.Z = Math.Max(minScaleValue, newScale.Z);
                    image.vScale = newScale;
                    if (this.modelDesigner.characterCurrent != null)
                        this.modelDesigner.characterCurrent.modified = true;
                }
                catch { }
            }
        }
        /// <summary>
        /// A null character clears the control by passing null for both the sets and the character.
        /// </summary>
        void SetContent(CharacterHolder character)
        {
            if (character != null)
                ((AnimationDesignForm)graphicWindow.mainForm).
                    bodyModControl.backgroundImageControl.SetContent(character.backGroundImageSets, character);
            else
                ((AnimationDesignForm)graphicWindow.mainForm).bodyModControl.backgroundImageControl.SetContent(null, null);
        }
    }
}
