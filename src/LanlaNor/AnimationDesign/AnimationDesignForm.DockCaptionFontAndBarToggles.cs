using System;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignForm
    {
        public void SetDockPanelCaptionFontUserSetting(System.Drawing.Font font, bool isSettingCustFont)
        {
            if (isSettingCustFont && font != null)
            {
                DockPanelCaptionFontUsingGUIScale = false;
                DockPanelFont_Cust = font;
            }

            if (font == null && Math.Abs(1f - My3DUtil.OverallScale) > 0.001f)
            {
                string family = Font.FontFamily.Name;
                if (string.IsNullOrWhiteSpace(family))
                    family = My3DUtil.defaultFontFamilyName;
                float size = My3DUtil.OverallScale * My3DUtil.defaultFontSize;
                System.Drawing.FontStyle style = Font.Style;
                font = new System.Drawing.Font(family,size,style);
            }

            if (font != null || Math.Abs(1f - My3DUtil.HiddenDockPanelCaptionScale) > 0.001f)
            {
                //set dock panel caption font
                if (font == null)
                    font = this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Font;


                this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Font =
                this.barAndDockingController1.AppearancesDocking.FloatFormCaptionActive.Font =
                this.barAndDockingController1.AppearancesDocking.PanelCaption.Font =
                this.barAndDockingController1.AppearancesDocking.PanelCaptionActive.Font = font;


                this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.FloatFormCaptionActive.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.PanelCaption.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.PanelCaptionActive.Options.UseFont = true;


                System.Drawing.Font hiddenFont = font;
                float scale = My3DUtil.HiddenDockPanelCaptionScale;
                if (Math.Abs(1f - scale) > 0.001f)
                {
                    hiddenFont = new System.Drawing.Font(font.FontFamily, scale * font.Size);
                }
                //set dock panel caption Hidden font
                this.barAndDockingController1.AppearancesDocking.HidePanelButton.Font =
                this.barAndDockingController1.AppearancesDocking.HidePanelButtonActive.Font = hiddenFont;

                this.barAndDockingController1.AppearancesDocking.HidePanelButton.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.HidePanelButtonActive.Options.UseFont = true;
            }
        }

        public void ResetSetDockPanelCaptionFontUserSetting()
        {
            if (!DockPanelCaptionFontUsingGUIScale)
            {
                DockPanelCaptionFontUsingGUIScale = true;
                SetDockPanelCaptionFontBaseOnGUIScale();
            }
        }

        void SetDockPanelCaptionFontBaseOnGUIScale()
        {
            if (My3DUtil.OverallScale > 1f || Math.Abs(1f - My3DUtil.HiddenDockPanelCaptionScale) > 0.001f)
            {
                System.Drawing.Font font = null;
                if (My3DUtil.OverallScale > 1f)
                {
                    string family = Font.FontFamily.Name;
                    if (string.IsNullOrWhiteSpace(family))
                        family = My3DUtil.defaultFontFamilyName;
                    float size = My3DUtil.OverallScale * My3DUtil.defaultFontSize;
                    System.Drawing.FontStyle style = Font.Style;
                    font = new System.Drawing.Font(family, size, style);

                    this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Font =
                    this.barAndDockingController1.AppearancesDocking.FloatFormCaptionActive.Font =
                    this.barAndDockingController1.AppearancesDocking.PanelCaption.Font =
                    this.barAndDockingController1.AppearancesDocking.PanelCaptionActive.Font = font;


                    this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Options.UseFont =
                    this.barAndDockingController1.AppearancesDocking.FloatFormCaptionActive.Options.UseFont =
                    this.barAndDockingController1.AppearancesDocking.PanelCaption.Options.UseFont =
                    this.barAndDockingController1.AppearancesDocking.PanelCaptionActive.Options.UseFont = true;
                }

                if (font == null)
                    font = this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Font;

                System.Drawing.Font hiddenFont = font;
                float scale = My3DUtil.HiddenDockPanelCaptionScale;
                if (Math.Abs(1f - scale) > 0.001f)
                {
                    hiddenFont = new System.Drawing.Font(font.FontFamily, scale * font.Size);
                }
                //set dock panel caption Hidden font
                this.barAndDockingController1.AppearancesDocking.HidePanelButton.Font =
                this.barAndDockingController1.AppearancesDocking.HidePanelButtonActive.Font = hiddenFont;

                this.barAndDockingController1.AppearancesDocking.HidePanelButton.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.HidePanelButtonActive.Options.UseFont = true;
            }
            else
            {
                this.barAndDockingController1.AppearancesDocking.FloatFormCaption.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.FloatFormCaptionActive.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.PanelCaption.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.PanelCaptionActive.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.HidePanelButton.Options.UseFont =
                this.barAndDockingController1.AppearancesDocking.HidePanelButtonActive.Options.UseFont = false;
            }
        }

        public ReferenceColor AutoHideButtonColor
        {
            get 
            {
                if (this.barAndDockingController1.AppearancesDocking.HidePanelButton.Options.UseForeColor)
                    return new ReferenceColor(this.barAndDockingController1.AppearancesDocking.HidePanelButton.ForeColor);
                else
                    return null; 
            }
            set 
            {
                SetAutoHideButtonForeColor(value);

             }
        }

        void SetAutoHideButtonForeColor(ReferenceColor color)
        {
            if (color == null)
            {
                ResetAutoHideButtonForeColor();
                return;
            }
            this.barAndDockingController1.AppearancesDocking.HidePanelButton.ForeColor = color.color;
            this.barAndDockingController1.AppearancesDocking.HidePanelButton.Options.UseForeColor = true;
        }
        void ResetAutoHideButtonForeColor()
        {
            this.barAndDockingController1.AppearancesDocking.HidePanelButton.Options.UseForeColor = false;
        }

        public void ToggleBarMiscCommandVisible()
        {
            barMiscCommand.Visible = !barMiscCommand.Visible;
        }
        public void ToggleBarSnappingVisible()
        {
            barSnapping.Visible = !barSnapping.Visible;
        }
        public void ToggleBarFileVisible()
        {
            barFile.Visible = !barFile.Visible;
        }
        public void ToggleBarRenderingVisible()
        {
            barRendering.Visible = !barRendering.Visible;
        }
        public void ToggleBarSelectionVisible()
        {
            barSelection.Visible = !barSelection.Visible;
        }
        public void ToggleBarUndoRedoVisible()
        {
            barUndoRedo.Visible = !barUndoRedo.Visible;
        }
        public void ToggleBarViewVisible()
        {
            barView.Visible = !barView.Visible;
        }
        public void ToggleVisualToolWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelTools))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelTools.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelTools.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelTools_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelTools;
            }
            else
            {
                dockPanelTools.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelTools;
            }
        }

        public void ToggleLightSettingWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelLightSettings))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelLightSettings.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelLightSettings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelLightSettings_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelLightSettings;
            }
            else
            {
                dockPanelLightSettings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelLightSettings;
            }
        }
        public void ToggleSoftSelectionWindowVisible()
        {
            ToggleSoftSelectionWindowVisible(true);
        }
        public void ToggleSoftSelectionWindowVisible(bool showMsg)
        {
            if (!dockManager1.Panels.Contains(dockPanelSoftSelection))
            {
                if(showMsg)
                    ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSoftSelection.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSoftSelection.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSoftSelection_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSoftSelection;
            }
            else
            {
                dockPanelSoftSelection.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSoftSelection;
            }
        }
        public void ToggleManipulationWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelManipulation))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelManipulation.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelManipulation.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelManipulation_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelManipulation;
            }
            else
            {
                dockPanelManipulation.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelManipulation;
            }
        }
        public void ToggleTransformListWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelTransformList))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelTransformList.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelTransformList.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelTransformList_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelTransformList;

            }
            else
            {
                dockPanelTransformList.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelTransformList;
            }
        }
        public void ToggleSceneExplorerWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSceneExplorer))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSceneExplorer.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSceneExplorer.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSceneExplorer_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSceneExplorer;
            }
            else
            {
                dockPanelSceneExplorer.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSceneExplorer;
            }
        }

        public void ShowSceneExplorerWindow()
        {
            var dv = dockPanelSceneExplorer.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSceneExplorer.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSceneExplorer_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSceneExplorer;
            }
            else if(dockPanelSceneExplorer.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSceneExplorer.Show();
            }
        }

        public void ToggleSceneHierarchyWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSceneHierarchy))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSceneHierarchy.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSceneHierarchy.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSceneHierarchy_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSceneHierarchy;
            }
            else
            {
                dockPanelSceneHierarchy.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSceneHierarchy;
            }
        }
        public void ToggleSteppingsWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSteppings))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSteppings.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSteppings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSteppings_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSteppings;
            }
            else
            {
                dockPanelSteppings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSteppings;
            }
        }
        public void ToggleMatCapWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelMatCap))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelMatCap.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelMatCap.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelMatCap_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelMatCap;
                if (AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime)
                {
                    if (dockPanelMaterialLibrary2.Index < dockPanelSimpleMaterial.Index)
                    {
                        if (dockPanelMaterialLibrary2.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                            ToggleMaterialLibrary2WindowVisible();
                        if (dockPanelSimpleMaterial.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                            ToggleSimpleMaterialWindowVisible();
                    }
                    else
                    {
                        if (dockPanelSimpleMaterial.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                            ToggleSimpleMaterialWindowVisible();
                        if (dockPanelMaterialLibrary2.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                            ToggleMaterialLibrary2WindowVisible();
                    }

                    if (dockPanelMaterialLibrary.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                        ToggleMaterialLibraryWindowVisible();
                }
            }
            else
            {
                dockPanelMatCap.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelMatCap;
            }
        }
        public void ToggleObjectListWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelObjectList))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelObjectList.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelObjectList.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelObjectList_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelObjectList;
            }
            else
            {
                dockPanelObjectList.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelObjectList;

            }
        }
        public void ToggleRetopoWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelRetopo))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelRetopo.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelRetopo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelRetopo_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelRetopo;
            }
            else
            {
                dockPanelRetopo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelRetopo;
            }
        }
        public void ShowRetopoWindow()
        {
            var dv = dockPanelRetopo.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelRetopo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelRetopo_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelRetopo;
            }
            else if (dockPanelRetopo.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelRetopo.Show();
            }
        }

        public void ToggleSceneInfoWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSceneInfo))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSceneInfo.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSceneInfo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSceneInfo_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSceneInfo;
            }
            else
            {
                dockPanelSceneInfo.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSceneInfo;
            }
        }
        public void ToggleMathSelectionWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelMathSelection))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelMathSelection.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelMathSelection.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelMathSelection_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelMathSelection;
            }
            else
            {
                dockPanelMathSelection.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelMathSelection;

            }
        }
        public void ToggleSubdEdgeCreaseGroupsWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSubdEdgeCreaseGroups))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSubdEdgeCreaseGroups.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSubdEdgeCreaseGroups.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSubdEdgeCreaseGroups_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSubdEdgeCreaseGroups;
            }
            else
            {
                dockPanelSubdEdgeCreaseGroups.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSubdEdgeCreaseGroups;
            }
        }
        public void ToggleSplineToolsWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSplineTools))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSplineTools.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSplineTools.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSplineTools_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSplineTools;
            }
            else
            {
                dockPanelSplineTools.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSplineTools;
            }
        }
        public void ToggleTweakSettingsWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelTweakSettings))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelTweakSettings.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelTweakSettings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelTweakSettings_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelTweakSettings;
            }
            else
            {
                dockPanelTweakSettings.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelTweakSettings;
            }
        }
        public void ToggleMaterialLibraryWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelMaterialLibrary))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelMaterialLibrary.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelMaterialLibrary.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelMaterialLibrary_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelMaterialLibrary;
                if( AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime && dockPanelMatCap.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                    ToggleMatCapWindowVisible();
            }
            else
            {
                dockPanelMaterialLibrary.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelMaterialLibrary;

            }
        }
        public void ToggleMaterialLibrary2WindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelMaterialLibrary2))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelMaterialLibrary2.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelMaterialLibrary2.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelMaterialLibrary2_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelMaterialLibrary2;
                if (AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime && dockPanelMatCap.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                    ToggleMatCapWindowVisible();
            }
            else
            {
                dockPanelMaterialLibrary2.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelMaterialLibrary2;

            }
        }
        public void ToggleSimpleMaterialWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSimpleMaterial))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSimpleMaterial.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSimpleMaterial.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSimpleMaterial_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSimpleMaterial;
                if( AnimationDesignGraphicWindow.MaitainMatCapWindowAndMaterialWinodwNotShowAtTheSameTime && dockPanelMatCap.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Visible)
                    ToggleMatCapWindowVisible();
            }
            else
            {
                dockPanelSimpleMaterial.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSimpleMaterial;

            }
        }
        public void ToggleToolSearchWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelToolSearch))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelToolSearch.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelToolSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelToolSearch_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelToolSearch;
            }
            else
            {
                dockPanelToolSearch.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelToolSearch;

            }
        }
        public void ToggleSmartTipsWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelSmartTips))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelSmartTips.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelSmartTips.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelSmartTips_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelSmartTips;
            }
            else
            {
                dockPanelSmartTips.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelSmartTips;

            }
        }
        public void ToggleManipulationInputWindowVisible()
        {
            if (!dockManager1.Panels.Contains(dockPanelManipulationInput))
            {
                ShowNewDockWindowMessage();
                return;
            }
            var dv = dockPanelManipulationInput.Visibility;
            if (dv != DevExpress.XtraBars.Docking.DockVisibility.Visible && dv != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
            {
                dockPanelManipulationInput.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                dockPanelManipulation_Container.Visible = true;
                dockManager1.ActivePanel = dockPanelManipulationInput;
            }
            else
            {
                dockPanelManipulationInput.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                dockManager1.ActivePanel = dockPanelManipulationInput;
            }
        }

      

        public static void SetDockPanelEnabled(DevExpress.XtraBars.Docking.DockPanel dp, bool enabled)
        {
            if (enabled)
                dp.Tag = null;
            else
                dp.Tag = false;

        }
        public static bool DockPanelEnabled(DevExpress.XtraBars.Docking.DockPanel dp)
        {
            if (dp.Tag != null && (bool)dp.Tag == false)
                return false;
            else
                return true;
        }
        public void ShowHideUserWindowsWithWord(string word, bool show)
        {
            foreach (DevExpress.XtraBars.Docking.DockPanel dp in
                userToolWindowDockPanels)
            {
                if (dp.Text.Contains(word))
                {
                    if (show)
                    {
                        if (dp.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Visible
                            && dp.Visibility != DevExpress.XtraBars.Docking.DockVisibility.AutoHide)
                            dp.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Visible;
                    }
                    else
                    {
                        if (dp.Visibility != DevExpress.XtraBars.Docking.DockVisibility.Hidden)
                            dp.Visibility = DevExpress.XtraBars.Docking.DockVisibility.Hidden;
                    }
                }
            }
        }
       
       
    }
}
