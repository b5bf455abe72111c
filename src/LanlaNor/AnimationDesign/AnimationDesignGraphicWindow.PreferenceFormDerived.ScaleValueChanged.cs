/*
 * Handlers for the scale boxes each copy the box's Value into a static scale setting held by
 * My3DUtil, RadialMenuUnit, SmartTipsSystem or AnimationDesignGraphicWindow. Some also refresh
 * what depends on that setting: toolbar icons, text scale, all views, radial menu font or the
 * smart tips system. Others only store the value.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class PreferenceFormDerived : PreferenceForm
        {
            // GUI Scale tab: each box sets the scale the program reads, and what the start-up sets
            // from the settings file's value is set again from the box's.
            protected override void OnToolBarScaleValueChanged(bool setChangeFlag)
            {
                My3DUtil.ToolbarScale = nudValueChangeEventorToolbarScale.Value;
                // The scale is stored before this refresh runs, so the new value is already in
                // place when icons are resized.
                mainForm.SetTooBarIconSize();
            }
            protected override void OnMenuScaleValueChanged(bool setChangeFlag)
            {
                // Only the stored setting changes here; no refresh call follows.
                My3DUtil.menuItemScaleSet = nudValueChangeEventorMenuScale.Value;
            }
            protected override void OnTreeViewScaleValueChanged(bool setChangeFlag)
            {
                My3DUtil.treeViewItemScaleSet = nudValueChangeEventorTreeViewScale.Value;
            }
            protected override void OnToolTipsScaleValueChanged()
            {
                // Captured before the new value is stored so a crossing of scale one can be
                // detected. For example, going from 1 to 1.5 flips the check and triggers the
                // call, while 1.5 to 2 does not.
                bool wasOne = My3DUtil.IsTooltipScaleScale_One;
                My3DUtil.tooltipScaleSet = nudValueChangeEventorTooltipsScale.Value;
                // Tooltips at scale one are drawn by the system, the others by the program.
                if (wasOne != My3DUtil.IsTooltipScaleScale_One)
                {
                    // wasOne is true exactly when the new scale has left one, and false when it
                    // has returned to one.
                    AbstractGraphicWindow.SetToolTipOwnerDraw(wasOne);
                }
            }
            protected override void OnViewportBtnScaleValueChanged()
            {
                My3DUtil.viewPortBtnScaleSet = nudValueChangeEventorViewportBtnScale.Value;
            }
            protected override void OnGeneralScaleValueChanged()
            {
                My3DUtil.OverallScale = nudValueChangeEventorOverallScale.Value;
                mainForm.RefreshTextScale();
            }
            protected override void OnFontScaleValueChanged()
            {
                My3DUtil.TextFontScale = nudValueChangeEventorTextFontScale.Value;
            }
            protected override void OnViewPortFontScaleValueChanged()
            {
                // Unlike the other scales, this one is stored on AnimationDesignGraphicWindow, and
                // every view is redrawn afterward.
                AnimationDesignGraphicWindow.viewPortFontScaleSet = nudValueChangeEventorViewportFontScale.Value;
                graphicWindow.UpdateAllViews();
            }
            protected override void OnHiddenDockPanelTitleScaleValueChanged()
            {
                My3DUtil.HiddenDockPanelCaptionScale = nudValueChangeEventorHiddeonDockPanelCaptionScale.Value;
                mainForm.RefreshTextScale();
            }
            protected override void OnRadialMenuScaleValueChanged()
            {
                RadialMenuUnit.RadialMenuScaleSet = nudValueChangeEventorRadialMenuScale.Value;
            }
            protected override void OnRadialMenuFontScaleValueChanged()
            {
                RadialMenuUnit.RadialMenuItem.FontScaleSet = nudValueChangeEventorRadialMenuFontScale.Value;
                // The value just stored is passed straight on, so the static field and the applied
                // font scale match.
                RadialMenuUnit.RadialMenuItem.SetFontScale(RadialMenuUnit.RadialMenuItem.FontScaleSet);
            }
            protected override void OnSmartTipsScaleValueChanged()
            {
                SmartTipsSystem.SmartTipsScaleSet2 = nudValueChangeEventorSmartTipsScale.Value;
                // The static setting is stored first, then applied to this window's smart tips
                // instance.
                aniGraphicWindow.smartTipsSystem.SetScale(SmartTipsSystem.SmartTipsScaleSet2, true);
            }
            protected override void OnSmartTipsFontScaleValueChanged()
            {
                SmartTipsSystem.ScaleFontSet2 = nudValueChangeEventorSmartTipsFontScale.Value;
                aniGraphicWindow.smartTipsSystem.SetFontScale(SmartTipsSystem.ScaleFontSet2);
            }
        }
    }
}
