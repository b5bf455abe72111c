namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : System.Windows.Forms.UserControl
    {
        #region Methods - Initialization

        /// <summary>
        /// This function initializes the context menu strip and all related menu items.
        /// It generates and configures a complete context menu hierarchy to handle user interactions 
        /// with groups, buttons, and the host window.
        /// </summary>
        private void InitializeMenus_Core()
        {
            #region Initialize_Context_Menu_System_And_Variables

            /// <summary>
            /// Global state flag: Set to true to indicate that the context menu system 
            /// structure and menu items have been initialized and built.
            /// </summary>
            menuInitialized = true;

            /// <summary>
            /// Initial instance of the main context menu strip control, representing 
            /// the floating panel containing user options, action items, and dynamic submenus.
            /// </summary>
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);

            /// <summary>
            /// Top-level grouping menu item containing options and sub-settings for individual grouping context.
            /// </summary>
            groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Menu option adding a new group.
            /// </summary>
            addGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Menu option allowing users to rename a selected group.
            /// </summary>
            renameGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Menu option displaying the ID of the selected group.
            /// </summary>
            getGroupIdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual toolstrip divider line separating navigation items from layout property menus.
            /// </summary>
            toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Submenu parent hosting visibility constraints assigned to the selected context group.
            /// </summary>
            groupVisibleModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visibility display toggle enabling or disabling the group for all active modes.
            /// </summary>
            allModesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visibility display toggle enabling or disabling the group during subobject editing sessions.
            /// </summary>
            subobjectModesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle to display group options exclusively when object selection mode is active.
            /// </summary>
            objectModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle to display group options exclusively when editing at the mesh level.
            /// </summary>
            meshModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle to display group options exclusively when editing at the polygon level.
            /// </summary>
            polygonModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle to display group options exclusively when editing at the edge level.
            /// </summary>
            edgeModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle to display group options exclusively when editing at the vertex level.
            /// </summary>
            vertexModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle to display group options exclusively when editing vertices within splines.
            /// </summary>
            splineVertexModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual toolstrip divider line separating mode-specific toggles from permanent visibility settings.
            /// </summary>
            toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Master enforcement option to force the selected group to remain hidden regardless of edit modes.
            /// </summary>
            groupHiddenAllTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Submenu parent managing which editing modes activate the selected group.
            /// </summary>
            groupEnabledModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Enablement gate toggle activating the group across all interactive modes.
            /// </summary>
            allModesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Enablement gate toggle activating the group during subobject editing states.
            /// </summary>
            subobjectModesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle activating the group only when objects are selected.
            /// </summary>
            objectModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle activating the group only when meshes are active.
            /// </summary>
            meshModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle activating the group only when polygons are active.
            /// </summary>
            polygonModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle activating the group only when edges are active.
            /// </summary>
            edgeModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle activating the group only when mesh vertices are active.
            /// </summary>
            vertexModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Discrete mode toggle activating the group only when spline vertices are active.
            /// </summary>
            splineVertexModeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual toolstrip divider line isolating context settings from presentation modifiers.
            /// </summary>
            toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Aesthetic styling configurations submenu managing colors and text fonts for this group.
            /// </summary>
            apperanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Text style container hosting the group's text color and font options.
            /// </summary>
            groupTextAppearanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Color selection control changing the group's text color.
            /// </summary>
            groupForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Font selection control altering the group's text typeface and size.
            /// </summary>
            groupFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider line isolating fore color and font options from reset actions.
            /// </summary>
            toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command clearing the group's custom text color.
            /// </summary>
            resetGroupForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command resetting the group's custom font.
            /// </summary>
            resetGroupFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual toolstrip divider line separating group text settings from caption strip settings.
            /// </summary>
            toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Color selection control changing the group's header title text color.
            /// </summary>
            groupTitleForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Font selection control altering the group's header title typeface and size.
            /// </summary>
            groupTitleFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider line isolating header title options from reset actions.
            /// </summary>
            toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command clearing the custom header title color.
            /// </summary>
            resetGroupTitleForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command resetting the custom header title font.
            /// </summary>
            resetGroupTitleFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Container menu holding options to configure background and strip color layouts for the group.
            /// </summary>
            groupBackColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the group's primary background color.
            /// </summary>
            IndividualGroupBackColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the group's secondary background color.
            /// </summary>
            IndividualGroupBackColor2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the group's primary caption color.
            /// </summary>
            IndividualGroupCaptionColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the group's secondary caption color.
            /// </summary>
            IndividualGroupCaptionColor2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider line isolating configuration commands from reset actions.
            /// </summary>
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command reverting the group's background and caption colors.
            /// </summary>
            ResetIndividualGroupBackCaptionColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggle command hiding or displaying the group's header title strip row.
            /// </summary>
            hideGroupCaptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command collapsing or expanding the group.
            /// </summary>
            groupCollapsedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command removing the selected group.
            /// </summary>
            removeGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual toolstrip divider line separating group modification tools from copy/paste options.
            /// </summary>
            toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command copying the selected group.
            /// </summary>
            copyGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command pasting a copied group onto the selected group.
            /// </summary>
            pasteGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();


            /// <summary>
            /// Visual toolstrip divider line isolating group export and import options.
            /// </summary>
            toolStripMenuItem33 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command exporting the selected group to a file.
            /// </summary>
            exportGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command importing a file into the selected group.
            /// </summary>
            importGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Parent menu item handling individual navigation button controls.
            /// </summary>
            buttonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Submenu adding new buttons to the selected group.
            /// </summary>
            addButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            
            /// <summary>
            /// Options choosing how many buttons to add.
            /// </summary>
            add1BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add2BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add3BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add4BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add5BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add10BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add20BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            add40BtnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command customizing the selected navigation button.
            /// </summary>
            customizeButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual toolstrip divider line isolating button adding from configuration actions.
            /// </summary>
            toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Toggle enabling or disabling the tooltip of the selected button.
            /// </summary>
            toolTipEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Enables the tooltips of all buttons.
            /// </summary>
            enableAllButtonToolTipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Disables the tooltips of all buttons.
            /// </summary>
            disableAllButtonToolTipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Deletes all user-defined tooltip texts.
            /// </summary>
            removeAllUserDefinedToolTipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Layout visual separator line.
            /// </summary>
            toolStripMenuItem26 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Visibility toggle for the selected button.
            /// </summary>
            buttonVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Deletion command that removes the active button from its parent group.
            /// </summary>
            removeButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Commands assigning a special role to the selected button.
            /// </summary>
            setAsActiveToolDisplayButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            setAsViewNavigationButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            setAsStreamLineToolStickyButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command displaying the ID of the selected button.
            /// </summary>
            getButtonIDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Cascading menu strip divider separating structural button tools from copy/paste controls.
            /// </summary>
            toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command copying the selected navigation button.
            /// </summary>
            copyButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command pasting a copied button onto the selected navigation button.
            /// </summary>
            pasteButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Separator and command exporting the selected button to a file.
            /// </summary>
            toolStripMenuItem34 = new System.Windows.Forms.ToolStripSeparator();
            exportButtonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Cascading menu structural divider placed before the refresh and window menus.
            /// </summary>
            toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command refreshing the user control.
            /// </summary>
            refreshToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Global window parent menu item covering layout, appearance and window-wide options.
            /// </summary>
            windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Menu option to rename the tool panel window.
            /// </summary>
            renameWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Container menu item bundling orientation configuration commands for horizontal and vertical grid stacking alignment.
            /// </summary>
            layoutStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command changing layout stacking alignment so group headers and buttons run vertically.
            /// </summary>
            verticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command changing layout stacking alignment so group columns run parallel horizontally across the window.
            /// </summary>
            horizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
           
            /// <summary>
            /// Visual divider line isolating layout presets from span options.
            /// </summary>
            toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Container choosing the span mode of the layout.
            /// </summary>
            spanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Automatic span mode.
            /// </summary>
            autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Frozen span mode.
            /// </summary>
            freezeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visibility toggle that shows or hides the standard scroll bars on the panel window.
            /// </summary>
            scrollBarsHiddenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming container hosting the window's appearance options.
            /// </summary>
            windowApperanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the window's background color.
            /// </summary>
            backColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command resetting the window background color.
            /// </summary>
            resetBackColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider line isolating window level colors from group settings.
            /// </summary>
            toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Container aggregating options that apply changes globally across all groups.
            /// </summary>
            windowLevelGroupSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command resetting all appearance settings of the window.
            /// </summary>
            resetAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Container aggregating options to modify the typography of group headers and nested buttons.
            /// </summary>
            textAppearanceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Color picker command changing the group text color at window level.
            /// </summary>
            foreColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Font selection command altering the group font at window level.
            /// </summary>
            fontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider isolating base text appearance from reset actions.
            /// </summary>
            toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Reset command clearing the window level group text color.
            /// </summary>
            resetForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Reset command clearing the window level group font.
            /// </summary>
            resetFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider isolating group text settings from header caption strip styling.
            /// </summary>
            toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Color picker command altering the foreground text color of all group header caption titles.
            /// </summary>
            titleForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Font selection command controlling the typeface and size of all group header title strips.
            /// </summary>
            titleFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            
            /// <summary>
            /// Visual divider isolating base caption header styling from reset actions.
            /// </summary>
            toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Reset command clearing custom header title text colors.
            /// </summary>
            resetTitleForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Reset command clearing custom header title fonts.
            /// </summary>
            resetTitleFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider separating window group header caption options from reset actions.
            /// </summary>
            toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command that reverts all individual group foreground colors back to default values.
            /// </summary>
            resetAllIndividualGroupForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command that reverts all individual group font styles back to default typography.
            /// </summary>
            resetAllIndividualGroupFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider separating different reset settings.
            /// </summary>
            toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command that reverts all individual group title foreground colors back to default values.
            /// </summary>
            resetAllIndividualGroupTitleForeColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command that reverts all individual group title font styles back to default typography.
            /// </summary>
            resetAllIndividualGroupTitleFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider separating window group title text appearance options from reset action controls.
            /// </summary>
            toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command that reverts all text colors and fonts back to default configurations.
            /// </summary>
            resetAllForeColorAndFontSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Background and caption color menu for all groups.
            /// </summary>
            backColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the primary background color of the groups.
            /// </summary>
            setGroupBackColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the secondary background color of the groups.
            /// </summary>
            setGroupBackColo2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the primary caption color of the groups.
            /// </summary>
            setGroupCaptionColoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Theming tool to modify the secondary caption color of the groups.
            /// </summary>
            setGroupCaptionColo2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider isolating setting options from reset color actions.
            /// </summary>
            toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command to restore group background and caption strip colors back to default values.
            /// </summary>
            resetGroupBackCaptionColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Reset command that clears individual group custom background colors and header colors back to defaults.
            /// </summary>
            resetIndividualGroupBackCaptionColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Layout visual separator line grouping simple toggle variables and context-sensitive coloring.
            /// </summary>
            toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Toggle individual button popup tooltips state for all buttons across the entire window.
            /// </summary>
            toolTipEnabledGlobalLevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggles whether popup tooltips use Windows Standard Tooltip Style for all buttons across the entire window.
            /// </summary>
            useWindowsStandardTooltipStyleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggles whether only built-in tooltips are shown.
            /// </summary>
            showBuiltInToolTipsOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual indicator separator dividing structural visibility triggers from modifiers.
            /// </summary>
            toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Visual styling command to customize the button highlight color.
            /// </summary>
            buttonHighlightColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual styling command to customize the button checked color.
            /// </summary>
            buttonCheckedColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Layout visual separator line isolating color themes from mouse action indication settings.
            /// </summary>
            toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Visual overlay toggle that displays the mouse action indication mark.
            /// </summary>
            showMouseActionIndicationMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Color selection tool that customizes the color of the mouse action indication mark.
            /// </summary>
            mouseActionIndicationMarkColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            
            /// <summary>
            /// Layout visual separator isolating global visual indicators from state alteration triggers.
            /// </summary>
            toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command that collapses all groups.
            /// </summary>
            collapseAllGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command that expands all groups.
            /// </summary>
            expandAllGroupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Layout visual separator line isolating group collapse commands from visibility of group caption commands.
            /// </summary>
            toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command to hide group header caption title strips across all functional groups in the tool panel window.
            /// </summary>
            hideAllGroupCaptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command to restore and display group header caption title strips across all groups in the tool panel window.
            /// </summary>
            unhideAllGroupCaptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider separating window group captions from copy/paste actions.
            /// </summary>
            toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command copying the entire tool panel window.
            /// </summary>
            copyWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command pasting a copied tool panel window.
            /// </summary>
            pasteWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider separating copy/paste from export/import.
            /// </summary>
            toolStripMenuItem32 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command exporting the tool panel window to a file.
            /// </summary>
            exportWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Command importing a file into the tool panel window.
            /// </summary>
            importWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider isolating window visibility options from the clear command.
            /// </summary>
            toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Command that clears the window.
            /// </summary>
            clearWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider separating different content scaling options.
            /// </summary>
            toolStripMenuItem35 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Scaling option for the window content.
            /// </summary>
            contentScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Scaling option for tooltips.
            /// </summary>
            tooltipScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Visual divider isolating export/import commands from window visibility options.
            /// </summary>
            toolStripMenuItem30 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Toggle that shows or hides the control box of the window.
            /// </summary>
            controlBoxVisibleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Menu options to set the visual mode filters for the entire tool panel window.
            /// </summary>
            windowVisibleMode = new System.Windows.Forms.ToolStripMenuItem();
            windowAllModes = new System.Windows.Forms.ToolStripMenuItem();
            windowSubobjectMode = new System.Windows.Forms.ToolStripMenuItem();
            windowObjectMode = new System.Windows.Forms.ToolStripMenuItem();
            windowMeshMode = new System.Windows.Forms.ToolStripMenuItem();
            windowPolygonMode = new System.Windows.Forms.ToolStripMenuItem();
            windowEdgeMode = new System.Windows.Forms.ToolStripMenuItem();
            windowVertexMode = new System.Windows.Forms.ToolStripMenuItem();
            windowSplineVertexMode = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggle to enable or disable the active visual mode filtering rules applied to the window.
            /// </summary>
            windowVisibleModeEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggle to automatically resize the window when the application mode changes.
            /// </summary>
            windowAutoResizeEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Horizontal divider separating the window menu from the customization toggles.
            /// </summary>
            toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Toggle allowing the checked state of buttons to display within customization mode.
            /// </summary>
            allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggle enabling automatic checking of buttons.
            /// </summary>
            buttonAutoCheckEnabledToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Horizontal divider isolating visibility toggles from customization toggles.
            /// </summary>
            toolStripMenuItem28 = new System.Windows.Forms.ToolStripSeparator();

            /// <summary>
            /// Exit command shutting down customization mode.
            /// </summary>
            exitCustomizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggle command applying the main form color scheme to the window, groups and buttons.
            /// </summary>
            useMainFormColorSchemeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Toggle command applying the main form color scheme to buttons only.
            /// </summary>
            useMainFormColorSchemeButtonOnlyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            /// <summary>
            /// Entry command that initiates customization mode.
            /// </summary>
            enterCustomizationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            // Initialize the parent container holding context options:
            this.contextMenuStrip1.SuspendLayout();

            /// <summary>
            /// Name and size of the secondary context menu strip.
            /// </summary>
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(61, 4);
            #endregion // End: Initialize_Context_Menu_System_And_Variables

            #region Bind_Primary_Menus_To_Context_Strip

            /// <summary>
            /// Registers the group, button, refresh, window and customization items into the root context panel strip.
            /// </summary>
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                groupToolStripMenuItem,
                buttonToolStripMenuItem,

                this.toolStripMenuItem2, 

                this.refreshToolStripMenuItem,
                this.windowToolStripMenuItem,
                this.toolStripMenuItem5, // Separator
                this.allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem, 
                this.buttonAutoCheckEnabledToolStripMenuItem,   
                this.toolStripMenuItem28, // Separator
                this.exitCustomizationToolStripMenuItem, 
                this.enterCustomizationToolStripMenuItem, 
                this.useMainFormColorSchemeToolStripMenuItem, 
                this.useMainFormColorSchemeButtonOnlyToolStripMenuItem 
            });

            /// <summary>
            /// Name and size of the root context menu strip.
            /// </summary>
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(390, 198);

            /// <summary>
            /// Adds the primary group parent to the dropdown registry for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.groupToolStripMenuItem);

            /// <summary>
            /// Populates group submenu options, separators, and nested colors configuration blocks.
            /// </summary>
            this.groupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.addGroupToolStripMenuItem,
                this.renameGroupToolStripMenuItem,
                this.getGroupIdToolStripMenuItem,
                this.toolStripMenuItem1, // Separator
                this.groupVisibleModeToolStripMenuItem,
                this.groupEnabledModeToolStripMenuItem,
                this.toolStripMenuItem13, // Separator
                this.apperanceToolStripMenuItem,
                this.hideGroupCaptionToolStripMenuItem,
                this.groupCollapsedToolStripMenuItem,
                this.removeGroupToolStripMenuItem,
                this.toolStripMenuItem16, // Separator
                this.copyGroupToolStripMenuItem,
                this.pasteGroupToolStripMenuItem,
                this.toolStripMenuItem33, // Separator
                this.exportGroupToolStripMenuItem,
                this.importGroupToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for the main group context menu parent item.
            /// </summary>
            this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
            this.groupToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.groupToolStripMenuItem.Text = "Group";

            /// <summary>
            /// Action handler assignment for adding a new group.
            /// </summary>
            addGroupToolStripMenuItem.Name = "addGroupToolStripMenuItem";
            addGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            addGroupToolStripMenuItem.Text = "Add Group";
            addGroupToolStripMenuItem.Click += new System.EventHandler(this.addGroupToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for renaming the active group.
            /// </summary>
            renameGroupToolStripMenuItem.Name = "renameGroupToolStripMenuItem";
            renameGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            renameGroupToolStripMenuItem.Text = "Rename Group";
            renameGroupToolStripMenuItem.Click += new System.EventHandler(this.renameGroupToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment showing the ID of the group under the cursor.
            /// </summary>
            getGroupIdToolStripMenuItem.Name = "getGroupIdToolStripMenuItem";
            getGroupIdToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            getGroupIdToolStripMenuItem.Text = "Get Group ID";
            getGroupIdToolStripMenuItem.Click += new System.EventHandler(this.getGroupIdToolStripMenuItem_Click);

            /// <summary>
            /// Separator line after the group ID item.
            /// </summary>
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new System.Drawing.Size(236, 6);

            /// <summary>
            /// Registers the group visibility mode dropdown for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.groupVisibleModeToolStripMenuItem);

            /// <summary>
            /// Populates visibility mode submenu toggles, separators, and constraint parameters for all display modes.
            /// </summary>
            this.groupVisibleModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.allModesToolStripMenuItem,
                this.subobjectModesToolStripMenuItem,
                this.objectModeToolStripMenuItem,
                this.meshModeToolStripMenuItem,
                this.polygonModeToolStripMenuItem,
                this.edgeModeToolStripMenuItem,
                this.vertexModeToolStripMenuItem,
                this.splineVertexModeToolStripMenuItem,
                this.toolStripMenuItem7, // Separator
                this.groupHiddenAllTimeToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for group visible mode dropdown parent item.
            /// </summary>
            this.groupVisibleModeToolStripMenuItem.Name = "groupVisibleModeToolStripMenuItem";
            this.groupVisibleModeToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.groupVisibleModeToolStripMenuItem.Text = "Group Visible Mode";

            /// <summary>
            /// Action handler assignment setting the group visible in all modes.
            /// </summary>
            this.allModesToolStripMenuItem.Name = "allModesToolStripMenuItem";
            this.allModesToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.allModesToolStripMenuItem.Text = "All Modes";
            this.allModesToolStripMenuItem.Click += new System.EventHandler(this.allModesToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in subobject modes.
            /// </summary>
            this.subobjectModesToolStripMenuItem.Name = "subobjectModesToolStripMenuItem";
            this.subobjectModesToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.subobjectModesToolStripMenuItem.Text = "Subobject Modes";
            this.subobjectModesToolStripMenuItem.Click += new System.EventHandler(this.subobjectModesToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in object mode.
            /// </summary>
            this.objectModeToolStripMenuItem.Name = "objectModeToolStripMenuItem";
            this.objectModeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.objectModeToolStripMenuItem.Text = "Object Mode";
            this.objectModeToolStripMenuItem.Click += new System.EventHandler(this.objectModeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in mesh mode.
            /// </summary>
            this.meshModeToolStripMenuItem.Name = "meshModeToolStripMenuItem";
            this.meshModeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.meshModeToolStripMenuItem.Text = "Mesh Mode";
            this.meshModeToolStripMenuItem.Click += new System.EventHandler(this.meshModeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in polygon mode.
            /// </summary>
            this.polygonModeToolStripMenuItem.Name = "polygonModeToolStripMenuItem";
            this.polygonModeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.polygonModeToolStripMenuItem.Text = "Polygon Mode";
            this.polygonModeToolStripMenuItem.Click += new System.EventHandler(this.polygonModeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in edge mode.
            /// </summary>
            this.edgeModeToolStripMenuItem.Name = "edgeModeToolStripMenuItem";
            this.edgeModeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.edgeModeToolStripMenuItem.Text = "Edge Mode";
            this.edgeModeToolStripMenuItem.Click += new System.EventHandler(this.edgeModeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in vertex mode.
            /// </summary>
            this.vertexModeToolStripMenuItem.Name = "vertexModeToolStripMenuItem";
            this.vertexModeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.vertexModeToolStripMenuItem.Text = "Vertex Mode";
            this.vertexModeToolStripMenuItem.Click += new System.EventHandler(this.vertexModeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment setting the group visible in spline vertex mode.
            /// </summary>
            this.splineVertexModeToolStripMenuItem.Name = "splineVertexModeToolStripMenuItem";
            this.splineVertexModeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.splineVertexModeToolStripMenuItem.Text = "SplineVertex Mode";
            this.splineVertexModeToolStripMenuItem.Click += new System.EventHandler(this.splineVertexModeToolStripMenuItem_Click);

            /// <summary>
            /// Separator line before the hidden all time option.
            /// </summary>
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(169, 6);

            /// <summary>
            /// Action handler assignment keeping the group hidden all the time.
            /// </summary>
            this.groupHiddenAllTimeToolStripMenuItem.Name = "groupHiddenAllTimeToolStripMenuItem";
            this.groupHiddenAllTimeToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.groupHiddenAllTimeToolStripMenuItem.Text = "Hidden All Time";
            this.groupHiddenAllTimeToolStripMenuItem.Click += new System.EventHandler(this.groupHidenAllTimeToolStripMenuItem_Click);

            /// <summary>
            /// Registers the group enabled mode dropdown for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.groupEnabledModeToolStripMenuItem);

            /// <summary>
            /// Populates enabled mode submenu toggles for all interaction modes.
            /// </summary>
            this.groupEnabledModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.allModesToolStripMenuItem1,
                this.subobjectModesToolStripMenuItem1,
                this.objectModeToolStripMenuItem1,
                this.meshModeToolStripMenuItem1,
                this.polygonModeToolStripMenuItem1,
                this.edgeModeToolStripMenuItem1,
                this.vertexModeToolStripMenuItem1,
                this.splineVertexModeToolStripMenuItem1
            });

            /// <summary>
            /// Text label configuration for group enabled mode dropdown parent item.
            /// </summary>
            this.groupEnabledModeToolStripMenuItem.Name = "groupEnabledModeToolStripMenuItem";
            this.groupEnabledModeToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.groupEnabledModeToolStripMenuItem.Text = "Group Enabled Mode";

            /// <summary>
            /// Action handler assignment enabling the group in all modes.
            /// </summary>
            this.allModesToolStripMenuItem1.Name = "allModesToolStripMenuItem1";
            this.allModesToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.allModesToolStripMenuItem1.Text = "All Modes";
            this.allModesToolStripMenuItem1.Click += new System.EventHandler(this.allModesToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in subobject modes.
            /// </summary>
            this.subobjectModesToolStripMenuItem1.Name = "subobjectModesToolStripMenuItem1";
            this.subobjectModesToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.subobjectModesToolStripMenuItem1.Text = "Subobject Modes";
            this.subobjectModesToolStripMenuItem1.Click += new System.EventHandler(this.subobjectModesToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in object mode.
            /// </summary>
            this.objectModeToolStripMenuItem1.Name = "objectModeToolStripMenuItem1";
            this.objectModeToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.objectModeToolStripMenuItem1.Text = "Object Mode";
            this.objectModeToolStripMenuItem1.Click += new System.EventHandler(this.objectModeToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in mesh mode.
            /// </summary>
            this.meshModeToolStripMenuItem1.Name = "meshModeToolStripMenuItem1";
            this.meshModeToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.meshModeToolStripMenuItem1.Text = "Mesh Mode";
            this.meshModeToolStripMenuItem1.Click += new System.EventHandler(this.meshModeToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in polygon mode.
            /// </summary>
            this.polygonModeToolStripMenuItem1.Name = "polygonModeToolStripMenuItem1";
            this.polygonModeToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.polygonModeToolStripMenuItem1.Text = "Polygon Mode";
            this.polygonModeToolStripMenuItem1.Click += new System.EventHandler(this.polygonModeToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in edge mode.
            /// </summary>
            this.edgeModeToolStripMenuItem1.Name = "edgeModeToolStripMenuItem1";
            this.edgeModeToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.edgeModeToolStripMenuItem1.Text = "Edge Mode";
            this.edgeModeToolStripMenuItem1.Click += new System.EventHandler(this.edgeModeToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in vertex mode.
            /// </summary>
            this.vertexModeToolStripMenuItem1.Name = "vertexModeToolStripMenuItem1";
            this.vertexModeToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.vertexModeToolStripMenuItem1.Text = "Vertex Mode";
            this.vertexModeToolStripMenuItem1.Click += new System.EventHandler(this.vertexModeToolStripMenuItem1_Click);

            /// <summary>
            /// Action handler assignment enabling the group in spline vertex mode.
            /// </summary>
            this.splineVertexModeToolStripMenuItem1.Name = "splineVertexModeToolStripMenuItem1";
            this.splineVertexModeToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.splineVertexModeToolStripMenuItem1.Text = "SplineVertex Mode";
            this.splineVertexModeToolStripMenuItem1.Click += new System.EventHandler(this.splineVertexModeToolStripMenuItem1_Click);

            /// <summary>
            /// Separator line after the enabled mode menu.
            /// </summary>
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(236, 6);

            /// <summary>
            /// Registers the group appearance dropdown for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.apperanceToolStripMenuItem);

            /// <summary>
            /// Populates appearance submenu blocks for text styling and back color setup blocks.
            /// </summary>
            this.apperanceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.groupTextAppearanceToolStripMenuItem,
                this.groupBackColorsToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for group appearance dropdown parent item.
            /// </summary>
            this.apperanceToolStripMenuItem.Name = "apperanceToolStripMenuItem";
            this.apperanceToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.apperanceToolStripMenuItem.Text = "Appearance";

            /// <summary>
            /// Registers the text appearance dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.groupTextAppearanceToolStripMenuItem);

            /// <summary>
            /// Populates text appearance submenu blocks for color, fonts, resets, and title settings.
            /// </summary>
            this.groupTextAppearanceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.groupForeColorToolStripMenuItem,
                this.groupFontToolStripMenuItem,
                this.toolStripMenuItem8, // Separator
                this.resetGroupForeColorToolStripMenuItem,
                this.resetGroupFontToolStripMenuItem,
                this.toolStripMenuItem10, // Separator
                this.groupTitleForeColorToolStripMenuItem,
                this.groupTitleFontToolStripMenuItem,
                this.toolStripMenuItem11, // Separator
                this.resetGroupTitleForeColorToolStripMenuItem,
                this.resetGroupTitleFontToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for text appearance dropdown parent item.
            /// </summary>
            this.groupTextAppearanceToolStripMenuItem.Name = "groupTextAppearanceToolStripMenuItem";
            this.groupTextAppearanceToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.groupTextAppearanceToolStripMenuItem.Text = "Text Appearance";

            /// <summary>
            /// Action handler assignment for changing the group text color.
            /// </summary>
            this.groupForeColorToolStripMenuItem.Name = "groupForeColorToolStripMenuItem";
            this.groupForeColorToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.groupForeColorToolStripMenuItem.Text = "Group Fore Color";
            this.groupForeColorToolStripMenuItem.Click += new System.EventHandler(this.groupForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the group font.
            /// </summary>
            this.groupFontToolStripMenuItem.Name = "groupFontToolStripMenuItem";
            this.groupFontToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.groupFontToolStripMenuItem.Text = "Group Font";
            this.groupFontToolStripMenuItem.Click += new System.EventHandler(this.groupFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending the group text styling menu block.
            /// </summary>
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(219, 6);

            /// <summary>
            /// Action handler assignment resetting the group text color.
            /// </summary>
            this.resetGroupForeColorToolStripMenuItem.Name = "resetGroupForeColorToolStripMenuItem";
            this.resetGroupForeColorToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.resetGroupForeColorToolStripMenuItem.Text = "Reset Group Fore Color";
            this.resetGroupForeColorToolStripMenuItem.Click += new System.EventHandler(this.resetGroupForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the group font.
            /// </summary>
            this.resetGroupFontToolStripMenuItem.Name = "resetGroupFontToolStripMenuItem";
            this.resetGroupFontToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.resetGroupFontToolStripMenuItem.Text = "Reset Group Font";
            this.resetGroupFontToolStripMenuItem.Click += new System.EventHandler(this.resetGroupFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending the group text reset action block.
            /// </summary>
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(219, 6);

            /// <summary>
            /// Action handler assignment for changing the header title color.
            /// </summary>
            this.groupTitleForeColorToolStripMenuItem.Name = "groupTitleForeColorToolStripMenuItem";
            this.groupTitleForeColorToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.groupTitleForeColorToolStripMenuItem.Text = "Group Title Fore Color";
            this.groupTitleForeColorToolStripMenuItem.Click += new System.EventHandler(this.groupTitleForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the header title font.
            /// </summary>
            this.groupTitleFontToolStripMenuItem.Name = "groupTitleFontToolStripMenuItem";
            this.groupTitleFontToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.groupTitleFontToolStripMenuItem.Text = "GroupTitle Font";
            this.groupTitleFontToolStripMenuItem.Click += new System.EventHandler(this.groupTitleFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending the header title styling menu block.
            /// </summary>
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(219, 6);

            /// <summary>
            /// Action handler assignment resetting the header title text color.
            /// </summary>
            this.resetGroupTitleForeColorToolStripMenuItem.Name = "resetGroupTitleForeColorToolStripMenuItem";
            this.resetGroupTitleForeColorToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.resetGroupTitleForeColorToolStripMenuItem.Text = "Reset Group Title Fore Color";
            this.resetGroupTitleForeColorToolStripMenuItem.Click += new System.EventHandler(this.resetGroupTitleForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the header title font.
            /// </summary>
            this.resetGroupTitleFontToolStripMenuItem.Name = "resetGroupTitleFontToolStripMenuItem";
            this.resetGroupTitleFontToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.resetGroupTitleFontToolStripMenuItem.Text = "Reset Group Title Font";
            this.resetGroupTitleFontToolStripMenuItem.Click += new System.EventHandler(this.resetGroupTitleFontToolStripMenuItem_Click);

            /// <summary>
            /// Registers the group back colors dropdown for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.groupBackColorsToolStripMenuItem);

            /// <summary>
            /// Populates back color submenu blocks for colors, separators, and reset options.
            /// </summary>
            this.groupBackColorsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.IndividualGroupBackColorToolStripMenuItem,
                this.IndividualGroupBackColor2ToolStripMenuItem,
                this.IndividualGroupCaptionColorToolStripMenuItem,
                this.IndividualGroupCaptionColor2ToolStripMenuItem,
                this.toolStripSeparator1, // Separator
                this.ResetIndividualGroupBackCaptionColorToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for back colors dropdown parent item.
            /// </summary>
            this.groupBackColorsToolStripMenuItem.Name = "groupBackColorsToolStripMenuItem";
            this.groupBackColorsToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.groupBackColorsToolStripMenuItem.Text = "Back Colors";

            /// <summary>
            /// Action handler assignment for changing the group's primary background color.
            /// </summary>
            this.IndividualGroupBackColorToolStripMenuItem.Name = "IndividualGroupBackColorToolStripMenuItem";
            this.IndividualGroupBackColorToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.IndividualGroupBackColorToolStripMenuItem.Text = "Group Back Color";
            this.IndividualGroupBackColorToolStripMenuItem.Click += new System.EventHandler(this.IndividualGroupBackColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the group's secondary background color.
            /// </summary>
            this.IndividualGroupBackColor2ToolStripMenuItem.Name = "IndividualGroupBackColor2ToolStripMenuItem";
            this.IndividualGroupBackColor2ToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.IndividualGroupBackColor2ToolStripMenuItem.Text = "Group Back Colo2";
            this.IndividualGroupBackColor2ToolStripMenuItem.Click += new System.EventHandler(this.IndividualGroupBackColor2ToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the group's primary caption color.
            /// </summary>
            this.IndividualGroupCaptionColorToolStripMenuItem.Name = "IndividualGroupCaptionColorToolStripMenuItem";
            this.IndividualGroupCaptionColorToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.IndividualGroupCaptionColorToolStripMenuItem.Text = "Group Caption Color";
            this.IndividualGroupCaptionColorToolStripMenuItem.Click += new System.EventHandler(this.IndividualGroupCaptionColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the group's secondary caption color.
            /// </summary>
            this.IndividualGroupCaptionColor2ToolStripMenuItem.Name = "IndividualGroupCaptionColor2ToolStripMenuItem";
            this.IndividualGroupCaptionColor2ToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.IndividualGroupCaptionColor2ToolStripMenuItem.Text = "Group Caption Color2";
            this.IndividualGroupCaptionColor2ToolStripMenuItem.Click += new System.EventHandler(this.IndividualGroupCaptionColor2ToolStripMenuItem_Click);

            /// <summary>
            /// Horizontal structural separator dividing group color configuration commands from the reset item.
            /// </summary>
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(247, 6);

            /// <summary>
            /// Action handler assignment resetting the group background and caption colors.
            /// </summary>
            this.ResetIndividualGroupBackCaptionColorToolStripMenuItem.Name = "ResetIndividualGroupBackCaptionColorToolStripMenuItem";
            this.ResetIndividualGroupBackCaptionColorToolStripMenuItem.Size = new System.Drawing.Size(250, 22);
            this.ResetIndividualGroupBackCaptionColorToolStripMenuItem.Text = "Reset Group Back/Caption Colors";
            this.ResetIndividualGroupBackCaptionColorToolStripMenuItem.Click += new System.EventHandler(this.ResetIndividualGroupBackCaptionColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment triggering a toggle to hide or show the selected group's header strip title.
            /// </summary>
            this.hideGroupCaptionToolStripMenuItem.Name = "hideGroupCaptionToolStripMenuItem";
            this.hideGroupCaptionToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.hideGroupCaptionToolStripMenuItem.Text = "Group Caption Hidden";
            this.hideGroupCaptionToolStripMenuItem.Click += new System.EventHandler(this.hideGroupCaptionToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment toggling the collapsed state of the group.
            /// </summary>
            this.groupCollapsedToolStripMenuItem.Name = "groupCollapsedToolStripMenuItem";
            this.groupCollapsedToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.groupCollapsedToolStripMenuItem.Text = "Group Collapsed    Double LMB";
            this.groupCollapsedToolStripMenuItem.Click += new System.EventHandler(this.groupCollapsedToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment removing the selected group.
            /// </summary>
            this.removeGroupToolStripMenuItem.Name = "removeGroupToolStripMenuItem";
            this.removeGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.removeGroupToolStripMenuItem.Text = "Remove Group";
            this.removeGroupToolStripMenuItem.Click += new System.EventHandler(this.removeGroupToolStripMenuItem_Click);

            /// <summary>
            /// Menu structure separator line.
            /// </summary>
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(236, 6);

            /// <summary>
            /// Action handler assignment copying the selected group.
            /// </summary>
            this.copyGroupToolStripMenuItem.Name = "copyGroupToolStripMenuItem";
            this.copyGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.copyGroupToolStripMenuItem.Text = "Copy Group    Ctrl+LMB+Drag";
            this.copyGroupToolStripMenuItem.Click += new System.EventHandler(this.copyGroupToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment pasting a copied group onto the active target group.
            /// </summary>
            this.pasteGroupToolStripMenuItem.Name = "pasteGroupToolStripMenuItem";
            this.pasteGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.pasteGroupToolStripMenuItem.Text = "Paste Group     Ctrl+LMB+Drag";
            this.pasteGroupToolStripMenuItem.Click += new System.EventHandler(this.pasteGroupToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending copy/paste actions and starting export/import.
            /// </summary>
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            this.toolStripMenuItem33.Size = new System.Drawing.Size(247, 6);

            /// <summary>
            /// Action handler assignment exporting the active group to a file.
            /// </summary>
            this.exportGroupToolStripMenuItem.Name = "exportGroupToolStripMenuItem";
            this.exportGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.exportGroupToolStripMenuItem.Text = "Export Group";
            this.exportGroupToolStripMenuItem.Click += new System.EventHandler(this.exportGroupToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment importing a file into the active group.
            /// </summary>
            this.importGroupToolStripMenuItem.Name = "importGroupToolStripMenuItem";
            this.importGroupToolStripMenuItem.Size = new System.Drawing.Size(239, 22);
            this.importGroupToolStripMenuItem.Text = "Import Into Group";
            this.importGroupToolStripMenuItem.Click += new System.EventHandler(this.importGroupToolStripMenuItem_Click);

            /// <summary>
            /// Registers the individual button management dropdown for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.buttonToolStripMenuItem);

            /// <summary>
            /// Populates button submenu blocks for tooltips, configurations, separators, and role commands.
            /// </summary>
            this.buttonToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.addButtonToolStripMenuItem,
                this.customizeButtonToolStripMenuItem,
                this.toolStripMenuItem3, // Separator
                this.toolTipEnabledToolStripMenuItem,
                this.enableAllButtonToolTipsToolStripMenuItem,
                this.disableAllButtonToolTipsToolStripMenuItem,
                this.removeAllUserDefinedToolTipsToolStripMenuItem,
                this.toolStripMenuItem26, // Separator
                this.buttonVisibleToolStripMenuItem,
                this.removeButtonToolStripMenuItem,

                this.setAsActiveToolDisplayButtonToolStripMenuItem,
                this.setAsViewNavigationButtonToolStripMenuItem,
                this.setAsStreamLineToolStickyButtonToolStripMenuItem,

                this.getButtonIDToolStripMenuItem,
                this.toolStripMenuItem15, // Separator
                this.copyButtonToolStripMenuItem,
                this.pasteButtonToolStripMenuItem,
                this.toolStripMenuItem34, // Separator
                this.exportButtonToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for the button context menu parent item.
            /// </summary>
            this.buttonToolStripMenuItem.Name = "buttonToolStripMenuItem";
            this.buttonToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.buttonToolStripMenuItem.Text = "Button";

            /// <summary>
            /// Registers the add button dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.addButtonToolStripMenuItem);

            /// <summary>
            /// Populates add button submenu blocks with quantities of 1, 2, 3, 4, 5, 10, 20, and 40 actions.
            /// </summary>
            this.addButtonToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.add1BtnToolStripMenuItem,
                this.add2BtnToolStripMenuItem,
                this.add3BtnToolStripMenuItem,
                this.add4BtnToolStripMenuItem,
                this.add5BtnToolStripMenuItem,
                this.add10BtnToolStripMenuItem,
                this.add20BtnToolStripMenuItem,
                this.add40BtnToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration and action handler for the add buttons dropdown parent item.
            /// </summary>
            this.addButtonToolStripMenuItem.Name = "addButtonToolStripMenuItem";
            this.addButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.addButtonToolStripMenuItem.Text = "Add Button";
            this.addButtonToolStripMenuItem.Click += new System.EventHandler(this.addButtonToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignments adding 1, 2, 3, 4, 5, 10, 20, or 40 buttons to the group.
            /// </summary>
            this.add1BtnToolStripMenuItem.Name = "add1BtnToolStripMenuItem";
            this.add1BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add1BtnToolStripMenuItem.Text = "1";
            this.add1BtnToolStripMenuItem.Click += new System.EventHandler(this.add1BtnToolStripMenuItem_Click);

            this.add2BtnToolStripMenuItem.Name = "add2BtnToolStripMenuItem";
            this.add2BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add2BtnToolStripMenuItem.Text = "2";
            this.add2BtnToolStripMenuItem.Click += new System.EventHandler(this.add2BtnToolStripMenuItem_Click);

            this.add3BtnToolStripMenuItem.Name = "add3BtnToolStripMenuItem";
            this.add3BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add3BtnToolStripMenuItem.Text = "3";
            this.add3BtnToolStripMenuItem.Click += new System.EventHandler(this.add3BtnToolStripMenuItem_Click);

            this.add4BtnToolStripMenuItem.Name = "add4BtnToolStripMenuItem";
            this.add4BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add4BtnToolStripMenuItem.Text = "4";
            this.add4BtnToolStripMenuItem.Click += new System.EventHandler(this.add4BtnToolStripMenuItem_Click);

            this.add5BtnToolStripMenuItem.Name = "add5BtnToolStripMenuItem";
            this.add5BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add5BtnToolStripMenuItem.Text = "5";
            this.add5BtnToolStripMenuItem.Click += new System.EventHandler(this.add5BtnToolStripMenuItem_Click);

            this.add10BtnToolStripMenuItem.Name = "add10BtnToolStripMenuItem";
            this.add10BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add10BtnToolStripMenuItem.Text = "10";
            this.add10BtnToolStripMenuItem.Click += new System.EventHandler(this.add10BtnToolStripMenuItem_Click);

            this.add20BtnToolStripMenuItem.Name = "add20BtnToolStripMenuItem";
            this.add20BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add20BtnToolStripMenuItem.Text = "20";
            this.add20BtnToolStripMenuItem.Click += new System.EventHandler(this.add20BtnToolStripMenuItem_Click);

            this.add40BtnToolStripMenuItem.Name = "add40BtnToolStripMenuItem";
            this.add40BtnToolStripMenuItem.Size = new System.Drawing.Size(86, 22);
            this.add40BtnToolStripMenuItem.Text = "40";
            this.add40BtnToolStripMenuItem.Click += new System.EventHandler(this.add40BtnToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for customizing the selected button.
            /// </summary>
            this.customizeButtonToolStripMenuItem.Name = "customizeButtonToolStripMenuItem";
            this.customizeButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.customizeButtonToolStripMenuItem.Text = "Customize Button    Double Click";
            this.customizeButtonToolStripMenuItem.Click += new System.EventHandler(this.customizeButtonToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending the button manipulation configuration block.
            /// </summary>
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(253, 6);

            /// <summary>
            /// Action handler assignment toggling the tooltip of the selected button.
            /// </summary>
            this.toolTipEnabledToolStripMenuItem.Name = "toolTipEnabledToolStripMenuItem";
            this.toolTipEnabledToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.toolTipEnabledToolStripMenuItem.Text = "Tooltip Enabled";
            this.toolTipEnabledToolStripMenuItem.Click += new System.EventHandler(this.toolTipEnabledToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment enabling the tooltips of all buttons.
            /// </summary>
            this.enableAllButtonToolTipsToolStripMenuItem.Name = "enableAllButtonToolTipsToolStripMenuItem";
            this.enableAllButtonToolTipsToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.enableAllButtonToolTipsToolStripMenuItem.Text = "Enable All Button Tooltips";
            this.enableAllButtonToolTipsToolStripMenuItem.Click += new System.EventHandler(this.enableAllButtonToolTipsToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment disabling the tooltips of all buttons.
            /// </summary>
            this.disableAllButtonToolTipsToolStripMenuItem.Name = "disableAllButtonToolTipsToolStripMenuItem";
            this.disableAllButtonToolTipsToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.disableAllButtonToolTipsToolStripMenuItem.Text = "Disable All Button Tooltips";
            this.disableAllButtonToolTipsToolStripMenuItem.Click += new System.EventHandler(this.disableAllButtonToolTipsToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment removing all user-defined tooltip texts.
            /// </summary>
            this.removeAllUserDefinedToolTipsToolStripMenuItem.Name = "removeAllUserDefinedToolTipsToolStripMenuItem";
            this.removeAllUserDefinedToolTipsToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.removeAllUserDefinedToolTipsToolStripMenuItem.Text = "Remove All User Defined Tooltips";
            this.removeAllUserDefinedToolTipsToolStripMenuItem.Click += new System.EventHandler(this.removeAllUserDefinedToolTipsToolStripMenuItem_Click);

            /// <summary>
            /// Horizontal divider line separating tooltip items from single-button editing options.
            /// </summary>
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(253, 6);

            /// <summary>
            /// Action handler assignment toggling the visibility of the active button.
            /// </summary>
            this.buttonVisibleToolStripMenuItem.Name = "buttonVisibleToolStripMenuItem";
            this.buttonVisibleToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.buttonVisibleToolStripMenuItem.Text = "Button Visible";
            this.buttonVisibleToolStripMenuItem.Click += new System.EventHandler(this.buttonVisibleToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment removing the selected button.
            /// </summary>
            this.removeButtonToolStripMenuItem.Name = "removeButtonToolStripMenuItem";
            this.removeButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.removeButtonToolStripMenuItem.Text = "Remove Button";
            this.removeButtonToolStripMenuItem.Click += new System.EventHandler(this.removeButtonToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignments giving the selected button a special role.
            /// </summary>
            this.setAsActiveToolDisplayButtonToolStripMenuItem.Name = "setAsActiveToolDisplayButtonToolStripMenuItem";
            this.setAsActiveToolDisplayButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.setAsActiveToolDisplayButtonToolStripMenuItem.Text = "Set As Active Tool Display Button";
            this.setAsActiveToolDisplayButtonToolStripMenuItem.Click += new System.EventHandler(this.setAsActiveToolDisplayButtonToolStripMenuItem_Click);

            this.setAsViewNavigationButtonToolStripMenuItem.Name = "setAsViewNavigationButtonToolStripMenuItem";
            this.setAsViewNavigationButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.setAsViewNavigationButtonToolStripMenuItem.Text = "Set As View Navigation Button";
            this.setAsViewNavigationButtonToolStripMenuItem.Click += new System.EventHandler(this.setAsViewNavigationButtonToolStripMenuItem_Click);

            this.setAsStreamLineToolStickyButtonToolStripMenuItem.Name = "setAsStreamLineToolStickyButtonToolStripMenuItem";
            this.setAsStreamLineToolStickyButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.setAsStreamLineToolStickyButtonToolStripMenuItem.Text = "Set As StreamLine Tool Sticky Button";
            this.setAsStreamLineToolStickyButtonToolStripMenuItem.Click += new System.EventHandler(this.setAsStreamLineToolStickyButtonToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment showing the ID of the active button.
            /// </summary>
            this.getButtonIDToolStripMenuItem.Name = "getButtonIDToolStripMenuItem";
            this.getButtonIDToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.getButtonIDToolStripMenuItem.Text = "Get Button ID";
            this.getButtonIDToolStripMenuItem.Click += new System.EventHandler(this.getButtonIDToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending the button role and ID block.
            /// </summary>
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(253, 6);

            /// <summary>
            /// Action handler assignment copying the selected button.
            /// </summary>
            this.copyButtonToolStripMenuItem.Name = "copyButtonToolStripMenuItem";
            this.copyButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.copyButtonToolStripMenuItem.Text = "Copy Button     Ctrl+LMB+Drag";
            this.copyButtonToolStripMenuItem.Click += new System.EventHandler(this.copyButtonToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment pasting a copied button onto the selected button.
            /// </summary>
            this.pasteButtonToolStripMenuItem.Name = "pasteButtonToolStripMenuItem";
            this.pasteButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.pasteButtonToolStripMenuItem.Text = "Paste Button     Ctrl+LMB+Drag";
            this.pasteButtonToolStripMenuItem.Click += new System.EventHandler(this.pasteButtonToolStripMenuItem_Click);

            /// <summary>
            /// Separator line isolating the copy/paste block from the export block.
            /// </summary>
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Size = new System.Drawing.Size(253, 6);

            /// <summary>
            /// Action handler assignment exporting the active button to a file.
            /// </summary>
            this.exportButtonToolStripMenuItem.Name = "exportButtonToolStripMenuItem";
            this.exportButtonToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.exportButtonToolStripMenuItem.Text = "Export Button";
            this.exportButtonToolStripMenuItem.Click += new System.EventHandler(this.exportButtonToolStripMenuItem_Click);

            /// <summary>
            /// Horizontal divider line separating the group and button menus from the refresh and window items.
            /// </summary>
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(386, 6);

            /// <summary>
            /// Action handler assignment refreshing the user control; the item is hidden.
            /// </summary>
            this.refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            this.refreshToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.refreshToolStripMenuItem.Text = "Refresh";
            this.refreshToolStripMenuItem.Visible = false;
            this.refreshToolStripMenuItem.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);

            /// <summary>
            /// Registers the parent window configuration scope dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.windowToolStripMenuItem);

            /// <summary>
            /// Populates main window submenu blocks with naming, layout orientation, appearance, and export/import options.
            /// </summary>
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.renameWindowToolStripMenuItem,
                this.layoutStyleToolStripMenuItem,
                this.scrollBarsHiddenToolStripMenuItem,
                this.windowApperanceToolStripMenuItem,
                this.toolStripMenuItem27, // Separator

                this.toolTipEnabledGlobalLevelToolStripMenuItem,
                this.useWindowsStandardTooltipStyleToolStripMenuItem,
                this.showBuiltInToolTipsOnlyToolStripMenuItem,
                this.toolStripMenuItem4, // Separator
                this.buttonHighlightColorToolStripMenuItem,
                this.buttonCheckedColorToolStripMenuItem,
                this.toolStripMenuItem25, // Separator

                this.showMouseActionIndicationMarkToolStripMenuItem,
                this.mouseActionIndicationMarkColorToolStripMenuItem,
                this.toolStripMenuItem17, // Separator

                this.collapseAllGroupsToolStripMenuItem,
                this.expandAllGroupsToolStripMenuItem,
                this.toolStripMenuItem18, // Separator

                this.hideAllGroupCaptionsToolStripMenuItem,
                this.unhideAllGroupCaptionsToolStripMenuItem,
                this.toolStripMenuItem20, // Separator

                this.copyWindowToolStripMenuItem,
                this.pasteWindowToolStripMenuItem,
                this.toolStripMenuItem32, // Separator

                this.exportWindowToolStripMenuItem,
                this.importWindowToolStripMenuItem,
                this.toolStripMenuItem30, // Separator
                
                this.windowAutoResizeEnabledToolStripMenuItem,
                this.controlBoxVisibleToolStripMenuItem, 
                this.windowVisibleMode,
                this.windowVisibleModeEnabledToolStripMenuItem,


                this.toolStripMenuItem19, // Separator
                this.clearWindowToolStripMenuItem,

                this.toolStripMenuItem35, // Separator
                this.contentScaleToolStripMenuItem,
                this.tooltipScaleToolStripMenuItem               
            });

            /// <summary>
            /// Text label configuration for window settings dropdown parent item.
            /// </summary>
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.windowToolStripMenuItem.Text = "Window";

            /// <summary>
            /// Action handler assignment for renaming the window.
            /// </summary>
            this.renameWindowToolStripMenuItem.Name = "renameWindowToolStripMenuItem";
            this.renameWindowToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.renameWindowToolStripMenuItem.Text = "Rename Window";
            this.renameWindowToolStripMenuItem.Click += new System.EventHandler(this.renamWindowToolStripMenuItem_Click);

            /// <summary>
            /// Registers the layout style parent dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.layoutStyleToolStripMenuItem);

            /// <summary>
            /// Populates layout style submenu blocks for stacking alignment and span modes.
            /// </summary>
            this.layoutStyleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.verticalToolStripMenuItem,
                this.horizontalToolStripMenuItem,
                this.toolStripMenuItem6, // Separator
                this.spanToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for layout style dropdown parent item.
            /// </summary>
            this.layoutStyleToolStripMenuItem.Name = "layoutStyleToolStripMenuItem";
            this.layoutStyleToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.layoutStyleToolStripMenuItem.Text = "Layout Style";

            /// <summary>
            /// Action handler assignment selecting the vertical layout.
            /// </summary>
            this.verticalToolStripMenuItem.Name = "verticalToolStripMenuItem";
            this.verticalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.verticalToolStripMenuItem.Text = "Vertical";
            this.verticalToolStripMenuItem.Click += new System.EventHandler(this.verticalToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment selecting the horizontal layout.
            /// </summary>
            this.horizontalToolStripMenuItem.Name = "horizontalToolStripMenuItem";
            this.horizontalToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.horizontalToolStripMenuItem.Text = "Horizontal";
            this.horizontalToolStripMenuItem.Click += new System.EventHandler(this.horizontalToolStripMenuItem_Click);

            /// <summary>
            /// Separator line splitting orientation modes from span settings.
            /// </summary>
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(126, 6);

            /// <summary>
            /// Registers the span distribution parent dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.spanToolStripMenuItem);

            /// <summary>
            /// Populates span mode selections.
            /// </summary>
            this.spanToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.autoToolStripMenuItem,
                this.freezeToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for span parent item.
            /// </summary>
            this.spanToolStripMenuItem.Name = "spanToolStripMenuItem";
            this.spanToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.spanToolStripMenuItem.Text = "Span";

            /// <summary>
            /// Action handler assignment selecting the automatic span mode.
            /// </summary>
            this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
            this.autoToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.autoToolStripMenuItem.Text = "Auto";
            this.autoToolStripMenuItem.Click += new System.EventHandler(this.autoToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment selecting the frozen span mode.
            /// </summary>
            this.freezeToolStripMenuItem.Name = "freezeToolStripMenuItem";
            this.freezeToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.freezeToolStripMenuItem.Text = "Freeze";
            this.freezeToolStripMenuItem.Click += new System.EventHandler(this.freezeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment toggling the scroll bars of the control.
            /// </summary>
            this.scrollBarsHiddenToolStripMenuItem.Name = "scrollBarsHiddenToolStripMenuItem";
            this.scrollBarsHiddenToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.scrollBarsHiddenToolStripMenuItem.Text = "Scroll Bars Hidden";
            this.scrollBarsHiddenToolStripMenuItem.Click += new System.EventHandler(this.scrollBarsHiddenToolStripMenuItem_Click);

            /// <summary>
            /// Registers the window appearance parent dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.windowApperanceToolStripMenuItem);

            /// <summary>
            /// Populates window appearance submenu blocks for background colors, group settings, and reset options.
            /// </summary>
            this.windowApperanceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.backColorToolStripMenuItem,
                this.resetBackColorToolStripMenuItem,
                this.toolStripMenuItem22, // Separator
                this.windowLevelGroupSettingsToolStripMenuItem,
                this.resetAllToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for window appearance dropdown parent item.
            /// </summary>
            this.windowApperanceToolStripMenuItem.Name = "windowApperanceToolStripMenuItem";
            this.windowApperanceToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.windowApperanceToolStripMenuItem.Text = "Appearance";

            /// <summary>
            /// Action handler assignment for changing the window background color.
            /// </summary>
            this.backColorToolStripMenuItem.Name = "backColorToolStripMenuItem";
            this.backColorToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.backColorToolStripMenuItem.Text = "Back Color";
            this.backColorToolStripMenuItem.Click += new System.EventHandler(this.backColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the window background color.
            /// </summary>
            this.resetBackColorToolStripMenuItem.Name = "resetBackColorToolStripMenuItem";
            this.resetBackColorToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.resetBackColorToolStripMenuItem.Text = "Reset Back Color";
            this.resetBackColorToolStripMenuItem.Click += new System.EventHandler(this.resetBackColorToolStripMenuItem_Click);

            /// <summary>
            /// Separator line splitting window background controls from group settings.
            /// </summary>
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(226, 6);

            /// <summary>
            /// Registers the window level group settings parent dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.windowLevelGroupSettingsToolStripMenuItem);

            /// <summary>
            /// Populates window level group setting submenu blocks for text appearance and back colors.
            /// </summary>
            this.windowLevelGroupSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.textAppearanceToolStripMenuItem,
                this.backColorsToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for window level group settings dropdown parent item.
            /// </summary>
            this.windowLevelGroupSettingsToolStripMenuItem.Name = "windowLevelGroupSettingsToolStripMenuItem";
            this.windowLevelGroupSettingsToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.windowLevelGroupSettingsToolStripMenuItem.Text = "Window Level Group Settings";

            /// <summary>
            /// Action handler assignment resetting all appearance settings.
            /// </summary>
            this.resetAllToolStripMenuItem.Name = "resetAllToolStripMenuItem";
            this.resetAllToolStripMenuItem.Size = new System.Drawing.Size(229, 22);
            this.resetAllToolStripMenuItem.Text = "Reset All";
            this.resetAllToolStripMenuItem.Click += new System.EventHandler(this.resetAllToolStripMenuItem_Click);

            /// <summary>
            /// Registers the window text appearance parent dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.textAppearanceToolStripMenuItem);

            /// <summary>
            /// Populates window text appearance submenu blocks for text colors, fonts and reset options.
            /// </summary>
            this.textAppearanceToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.foreColorToolStripMenuItem,
                this.fontToolStripMenuItem,
                this.toolStripMenuItem9, // Separator
                this.resetForeColorToolStripMenuItem,
                this.resetFontToolStripMenuItem,
                this.toolStripMenuItem12, // Separator

                this.titleForeColorToolStripMenuItem,
                this.titleFontToolStripMenuItem,
                this.toolStripMenuItem14, // Separator
                this.resetTitleForeColorToolStripMenuItem,
                this.resetTitleFontToolStripMenuItem,

                this.toolStripMenuItem21, // Separator
                this.resetAllIndividualGroupForeColorToolStripMenuItem,
                this.resetAllIndividualGroupFontToolStripMenuItem,
                this.toolStripMenuItem23, // Separator
                this.resetAllIndividualGroupTitleForeColorToolStripMenuItem,
                this.resetAllIndividualGroupTitleFontToolStripMenuItem,
                this.toolStripMenuItem24, // Separator
                this.resetAllForeColorAndFontSettingsToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for window text appearance dropdown parent item.
            /// </summary>
            this.textAppearanceToolStripMenuItem.Name = "textAppearanceToolStripMenuItem";
            this.textAppearanceToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.textAppearanceToolStripMenuItem.Text = "Text Appearance";

            /// <summary>
            /// Action handler assignment for changing the group text color at window level.
            /// </summary>
            this.foreColorToolStripMenuItem.Name = "foreColorToolStripMenuItem";
            this.foreColorToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.foreColorToolStripMenuItem.Text = "Group Fore Color";
            this.foreColorToolStripMenuItem.Click += new System.EventHandler(this.foreColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the group font at window level.
            /// </summary>
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.fontToolStripMenuItem.Text = "Group Font";
            this.fontToolStripMenuItem.Click += new System.EventHandler(this.fontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending group text settings and starting reset controls.
            /// </summary>
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(291, 6);

            /// <summary>
            /// Action handler assignment resetting the window level group text color.
            /// </summary>
            this.resetForeColorToolStripMenuItem.Name = "resetForeColorToolStripMenuItem";
            this.resetForeColorToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetForeColorToolStripMenuItem.Text = "Reset Group Fore Color";
            this.resetForeColorToolStripMenuItem.Click += new System.EventHandler(this.resetForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the window level group font.
            /// </summary>
            this.resetFontToolStripMenuItem.Name = "resetFontToolStripMenuItem";
            this.resetFontToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetFontToolStripMenuItem.Text = "Reset Group Font";
            this.resetFontToolStripMenuItem.Click += new System.EventHandler(this.resetFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending group text settings and beginning header title controls.
            /// </summary>
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(291, 6);

            /// <summary>
            /// Action handler assignment for changing the header title color of all groups.
            /// </summary>
            this.titleForeColorToolStripMenuItem.Name = "titleForeColorToolStripMenuItem";
            this.titleForeColorToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.titleForeColorToolStripMenuItem.Text = "Group Title Fore Color";
            this.titleForeColorToolStripMenuItem.Click += new System.EventHandler(this.titleForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the header title font of all groups.
            /// </summary>
            this.titleFontToolStripMenuItem.Name = "titleFontToolStripMenuItem";
            this.titleFontToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.titleFontToolStripMenuItem.Text = "Group Title Font";
            this.titleFontToolStripMenuItem.Click += new System.EventHandler(this.titleFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending custom header title styling and starting reset caption actions.
            /// </summary>
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(291, 6);

            /// <summary>
            /// Action handler assignment resetting the header title text color.
            /// </summary>
            this.resetTitleForeColorToolStripMenuItem.Name = "resetTitleForeColorToolStripMenuItem";
            this.resetTitleForeColorToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetTitleForeColorToolStripMenuItem.Text = "Reset Group Title Fore Color";
            this.resetTitleForeColorToolStripMenuItem.Click += new System.EventHandler(this.resetTitleForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the header title font.
            /// </summary>
            this.resetTitleFontToolStripMenuItem.Name = "resetTitleFontToolStripMenuItem";
            this.resetTitleFontToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetTitleFontToolStripMenuItem.Text = "Reset Group Title Font";
            this.resetTitleFontToolStripMenuItem.Click += new System.EventHandler(this.resetTitleFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending header title actions and starting individual group reset commands.
            /// </summary>
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(291, 6);

            /// <summary>
            /// Action handler assignment resetting the text color of all individual groups.
            /// </summary>
            this.resetAllIndividualGroupForeColorToolStripMenuItem.Name = "resetAllIndividualGroupForeColorToolStripMenuItem";
            this.resetAllIndividualGroupForeColorToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetAllIndividualGroupForeColorToolStripMenuItem.Text = "Reset All Individual Group Fore Color";
            this.resetAllIndividualGroupForeColorToolStripMenuItem.Click += new System.EventHandler(this.resetAllIndividualGroupForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the font of all individual groups.
            /// </summary>
            this.resetAllIndividualGroupFontToolStripMenuItem.Name = "resetAllIndividualGroupFontToolStripMenuItem";
            this.resetAllIndividualGroupFontToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetAllIndividualGroupFontToolStripMenuItem.Text = "Reset All Individual Group Font";
            this.resetAllIndividualGroupFontToolStripMenuItem.Click += new System.EventHandler(this.resetAllIndividualGroupFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending individual reset tasks and starting header title reset commands.
            /// </summary>
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(291, 6);

            /// <summary>
            /// Action handler assignment resetting the header title color of all individual groups.
            /// </summary>
            this.resetAllIndividualGroupTitleForeColorToolStripMenuItem.Name = "resetAllIndividualGroupTitleForeColorToolStripMenuItem";
            this.resetAllIndividualGroupTitleForeColorToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetAllIndividualGroupTitleForeColorToolStripMenuItem.Text = "Reset All Individual Group Title Fore Color";
            this.resetAllIndividualGroupTitleForeColorToolStripMenuItem.Click += new System.EventHandler(this.resetAllIndividualGroupTitleForeColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the header title font of all individual groups.
            /// </summary>
            this.resetAllIndividualGroupTitleFontToolStripMenuItem.Name = "resetAllIndividualGroupTitleFontToolStripMenuItem";
            this.resetAllIndividualGroupTitleFontToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetAllIndividualGroupTitleFontToolStripMenuItem.Text = "Reset All Individual Group Title Font";
            this.resetAllIndividualGroupTitleFontToolStripMenuItem.Click += new System.EventHandler(this.resetAllIndividualGroupTitleFontToolStripMenuItem_Click);

            /// <summary>
            /// Separator line before the overall color and font reset.
            /// </summary>
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(291, 6);

            /// <summary>
            /// Action handler assignment resetting all fore color and font settings.
            /// </summary>
            this.resetAllForeColorAndFontSettingsToolStripMenuItem.Name = "resetAllForeColorAndFontSettingsToolStripMenuItem";
            this.resetAllForeColorAndFontSettingsToolStripMenuItem.Size = new System.Drawing.Size(294, 22);
            this.resetAllForeColorAndFontSettingsToolStripMenuItem.Text = "Reset All Fore Color And Font Settings";
            this.resetAllForeColorAndFontSettingsToolStripMenuItem.Click += new System.EventHandler(this.resetAllForeColorAndFontSettingsToolStripMenuItem_Click);

            /// <summary>
            /// Registers the window level back colors dropdown block for layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.backColorsToolStripMenuItem);

            /// <summary>
            /// Populates window level back color submenu blocks for background colors, caption colors options, separators, and reset commands.
            /// </summary>
            this.backColorsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.setGroupBackColorToolStripMenuItem,
                this.setGroupBackColo2ToolStripMenuItem,
                this.setGroupCaptionColoToolStripMenuItem,
                this.setGroupCaptionColo2ToolStripMenuItem,
                this.toolStripMenuItem29, // Separator
                this.resetGroupBackCaptionColorsToolStripMenuItem,
                this.resetIndividualGroupBackCaptionColorsToolStripMenuItem
            });

            /// <summary>
            /// Text label configuration for back colors dropdown parent item.
            /// </summary>
            this.backColorsToolStripMenuItem.Name = "backColorsToolStripMenuItem";
            this.backColorsToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.backColorsToolStripMenuItem.Text = "Back Colors";

            /// <summary>
            /// Action handler assignment for changing the primary group background color at window level.
            /// </summary>
            this.setGroupBackColorToolStripMenuItem.Name = "setGroupBackColorToolStripMenuItem";
            this.setGroupBackColorToolStripMenuItem.Size = new System.Drawing.Size(305, 22);
            this.setGroupBackColorToolStripMenuItem.Text = "Group Back Color";
            this.setGroupBackColorToolStripMenuItem.Click += new System.EventHandler(this.setGroupBackColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the secondary group background color at window level.
            /// </summary>
            this.setGroupBackColo2ToolStripMenuItem.Name = "setGroupBackColo2ToolStripMenuItem";
            this.setGroupBackColo2ToolStripMenuItem.Size = new System.Drawing.Size(305, 22);
            this.setGroupBackColo2ToolStripMenuItem.Text = "Group Back Colo2";
            this.setGroupBackColo2ToolStripMenuItem.Click += new System.EventHandler(this.setGroupBackColo2ToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the primary group caption color at window level.
            /// </summary>
            this.setGroupCaptionColoToolStripMenuItem.Name = "setGroupCaptionColoToolStripMenuItem";
            this.setGroupCaptionColoToolStripMenuItem.Size = new System.Drawing.Size(305, 22);
            this.setGroupCaptionColoToolStripMenuItem.Text = "Group Caption Color";
            this.setGroupCaptionColoToolStripMenuItem.Click += new System.EventHandler(this.setGroupCaptionColoToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the secondary group caption color at window level.
            /// </summary>
            this.setGroupCaptionColo2ToolStripMenuItem.Name = "setGroupCaptionColo2ToolStripMenuItem";
            this.setGroupCaptionColo2ToolStripMenuItem.Size = new System.Drawing.Size(305, 22);
            this.setGroupCaptionColo2ToolStripMenuItem.Text = "Group Caption Color2";
            this.setGroupCaptionColo2ToolStripMenuItem.Click += new System.EventHandler(this.setGroupCaptionColo2ToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending color settings and starting reset commands.
            /// </summary>
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(302, 6);

            /// <summary>
            /// Action handler assignment resetting the window level group background and caption colors.
            /// </summary>
            this.resetGroupBackCaptionColorsToolStripMenuItem.Name = "resetGroupBackCaptionColorsToolStripMenuItem";
            this.resetGroupBackCaptionColorsToolStripMenuItem.Size = new System.Drawing.Size(305, 22);
            this.resetGroupBackCaptionColorsToolStripMenuItem.Text = "Reset Group Back/Caption Colors";
            this.resetGroupBackCaptionColorsToolStripMenuItem.Click += new System.EventHandler(this.resetGroupBackCaptionColorsToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment resetting the background and caption colors of all individual groups.
            /// </summary>
            this.resetIndividualGroupBackCaptionColorsToolStripMenuItem.Name = "resetIndividualGroupBackCaptionColorsToolStripMenuItem";
            this.resetIndividualGroupBackCaptionColorsToolStripMenuItem.Size = new System.Drawing.Size(305, 22);
            this.resetIndividualGroupBackCaptionColorsToolStripMenuItem.Text = "Reset Individual Group Back/Caption Colors";
            this.resetIndividualGroupBackCaptionColorsToolStripMenuItem.Click += new System.EventHandler(this.resetIndividualGroupBackCaptionColorsToolStripMenuItem_Click);

            /// <summary>
            /// Separator line ending window appearance configuration and starting tooltip options.
            /// </summary>
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment toggling tooltips for all buttons across the entire window.
            /// </summary>
            this.toolTipEnabledGlobalLevelToolStripMenuItem.Name = "toolTipEnabledGlobalLevelToolStripMenuItem";
            this.toolTipEnabledGlobalLevelToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.toolTipEnabledGlobalLevelToolStripMenuItem.Text = "Tooltip Enabled (Global Level)";
            this.toolTipEnabledGlobalLevelToolStripMenuItem.Click += new System.EventHandler(this.toolTipEnabledGlobalLevelToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment toggling whether popup tooltips use Windows Standard Tooltip Style.
            /// </summary>
            this.useWindowsStandardTooltipStyleToolStripMenuItem.Name = "useWindowsStandardTooltipStyleToolStripMenuItem";
            this.useWindowsStandardTooltipStyleToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.useWindowsStandardTooltipStyleToolStripMenuItem.Text = "Use Windows Standard Tooltip Style";
            this.useWindowsStandardTooltipStyleToolStripMenuItem.Click += new System.EventHandler(this.useWindowsStandardTooltipStyleToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment toggling whether only built-in tooltips are shown.
            /// </summary>
            this.showBuiltInToolTipsOnlyToolStripMenuItem.Name = "showBuiltInToolTipsOnlyToolStripMenuItem";
            this.showBuiltInToolTipsOnlyToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.showBuiltInToolTipsOnlyToolStripMenuItem.Text = "Show Built-In Tooltip Only";
            this.showBuiltInToolTipsOnlyToolStripMenuItem.Click += new System.EventHandler(this.showBuiltInToolTipsOnlyToolStripMenuItem_Click);

            /// <summary>
            /// Separator line splitting tooltip options from button colors.
            /// </summary>
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment for changing the button highlight color.
            /// </summary>
            this.buttonHighlightColorToolStripMenuItem.Name = "buttonHighlightColorToolStripMenuItem";
            this.buttonHighlightColorToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.buttonHighlightColorToolStripMenuItem.Text = "Button Highlight Color";
            this.buttonHighlightColorToolStripMenuItem.Click += new System.EventHandler(this.buttonHighlightColorToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the button checked color.
            /// </summary>
            this.buttonCheckedColorToolStripMenuItem.Name = "buttonCheckedColorToolStripMenuItem";
            this.buttonCheckedColorToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.buttonCheckedColorToolStripMenuItem.Text = "Button Checked Color";
            this.buttonCheckedColorToolStripMenuItem.Click += new System.EventHandler(this.buttonCheckedColorToolStripMenuItem_Click);

            /// <summary>
            /// Separator line isolating color theming options from mouse action indication controls.
            /// </summary>
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment showing or hiding the mouse action indication mark.
            /// </summary>
            this.showMouseActionIndicationMarkToolStripMenuItem.Name = "showMouseActionIndicationMarkToolStripMenuItem";
            this.showMouseActionIndicationMarkToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.showMouseActionIndicationMarkToolStripMenuItem.Text = "Show Mouse Action Indication Mark";
            this.showMouseActionIndicationMarkToolStripMenuItem.Click += new System.EventHandler(this.showMouseActionIndicationMarkToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for changing the mouse action indication mark color.
            /// </summary>
            this.mouseActionIndicationMarkColorToolStripMenuItem.Name = "mouseActionIndicationMarkColorToolStripMenuItem";
            this.mouseActionIndicationMarkColorToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.mouseActionIndicationMarkColorToolStripMenuItem.Text = "Mouse Action Indication Mark Color";
            this.mouseActionIndicationMarkColorToolStripMenuItem.Click += new System.EventHandler(this.mouseActionIndicationMarkColorToolStripMenuItem_Click);

            /// <summary>
            /// Separator line placing visual divisions between indication mark options and collapse commands.
            /// </summary>
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment collapsing all groups.
            /// </summary>
            this.collapseAllGroupsToolStripMenuItem.Name = "collapseAllGroupsToolStripMenuItem";
            this.collapseAllGroupsToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.collapseAllGroupsToolStripMenuItem.Text = "Collapse All Groups";
            this.collapseAllGroupsToolStripMenuItem.Click += new System.EventHandler(this.collapseAllGroupsToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment expanding all groups.
            /// </summary>
            this.expandAllGroupsToolStripMenuItem.Name = "expandAllGroupsToolStripMenuItem";
            this.expandAllGroupsToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.expandAllGroupsToolStripMenuItem.Text = "Expand All Groups";
            this.expandAllGroupsToolStripMenuItem.Click += new System.EventHandler(this.expandAllGroupsToolStripMenuItem_Click);

            /// <summary>
            /// Separator line isolating collapse commands from caption visibility commands.
            /// </summary>
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment hiding the captions of all groups.
            /// </summary>
            this.hideAllGroupCaptionsToolStripMenuItem.Name = "hideAllGroupCaptionsToolStripMenuItem";
            this.hideAllGroupCaptionsToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.hideAllGroupCaptionsToolStripMenuItem.Text = "Hide All Group Captions";
            this.hideAllGroupCaptionsToolStripMenuItem.Click += new System.EventHandler(this.hideAllGroupCaptionsToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment showing the captions of all groups.
            /// </summary>
            this.unhideAllGroupCaptionsToolStripMenuItem.Name = "unhideAllGroupCaptionsToolStripMenuItem";
            this.unhideAllGroupCaptionsToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.unhideAllGroupCaptionsToolStripMenuItem.Text = "Unhide All Group Captions";
            this.unhideAllGroupCaptionsToolStripMenuItem.Click += new System.EventHandler(this.unhideAllGroupCaptionsToolStripMenuItem_Click);

            /// <summary>
            /// Separator line grouping visibility toggles from copy/paste actions.
            /// </summary>
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment copying the window.
            /// </summary>
            this.copyWindowToolStripMenuItem.Name = "copyWindowToolStripMenuItem";
            this.copyWindowToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.copyWindowToolStripMenuItem.Text = "Copy Window";
            this.copyWindowToolStripMenuItem.Click += new System.EventHandler(this.copyWindowToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment pasting a copied window.
            /// </summary>
            this.pasteWindowToolStripMenuItem.Name = "pasteWindowToolStripMenuItem";
            this.pasteWindowToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.pasteWindowToolStripMenuItem.Text = "Paste Window";
            this.pasteWindowToolStripMenuItem.Click += new System.EventHandler(this.pasteWindowToolStripMenuItem_Click);

            /// <summary>
            /// Separator line isolating copy/paste commands from export/import commands.
            /// </summary>
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            this.toolStripMenuItem32.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment exporting the window to a file.
            /// </summary>
            this.exportWindowToolStripMenuItem.Name = "exportWindowToolStripMenuItem";
            this.exportWindowToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.exportWindowToolStripMenuItem.Text = "Export Window";
            this.exportWindowToolStripMenuItem.Click += new System.EventHandler(this.exportWindowToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment importing a file into the window.
            /// </summary>
            this.importWindowToolStripMenuItem.Name = "importWindowToolStripMenuItem";
            this.importWindowToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.importWindowToolStripMenuItem.Text = "Import Into Window";
            this.importWindowToolStripMenuItem.Click += new System.EventHandler(this.importWindowToolStripMenuItem_Click);

            /// <summary>
            /// Separator line before the clear command.
            /// </summary>
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment clearing the window.
            /// </summary>
            this.clearWindowToolStripMenuItem.Name = "clearWindowToolStripMenuItem";
            this.clearWindowToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.clearWindowToolStripMenuItem.Text = "Clear Window";
            this.clearWindowToolStripMenuItem.Click += new System.EventHandler(this.clearWindowToolStripMenuItem_Click);

            /// <summary>
            /// Separator line before the scaling options.
            /// </summary>
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment for setting the content scale.
            /// </summary>
            this.contentScaleToolStripMenuItem.Name = "contentScaleToolStripMenuItem";
            this.contentScaleToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.contentScaleToolStripMenuItem.Text = "Content Scale";
            this.contentScaleToolStripMenuItem.Click += new System.EventHandler(this.contentScaleToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment for setting the tooltip scale.
            /// </summary>
            this.tooltipScaleToolStripMenuItem.Name = "tooltipScaleToolStripMenuItem";
            this.tooltipScaleToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.tooltipScaleToolStripMenuItem.Text = "Tooltip Scale";
            this.tooltipScaleToolStripMenuItem.Click += new System.EventHandler(this.tooltipScaleToolStripMenuItem_Click);

            /// <summary>
            /// Separator line grouping export/import tasks from the window visibility options.
            /// </summary>
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            this.toolStripMenuItem30.Size = new System.Drawing.Size(263, 6);

            /// <summary>
            /// Action handler assignment toggling the visibility of the control box.
            /// </summary>
            this.controlBoxVisibleToolStripMenuItem.Name = "controlBoxVisibleToolStripMenuItem";
            this.controlBoxVisibleToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.controlBoxVisibleToolStripMenuItem.Text = "Control Box Visible";
            this.controlBoxVisibleToolStripMenuItem.Click += new System.EventHandler(this.toggleControlBoxVisibleToolStripMenuItem_Click);

            /// <summary>
            /// Registers the window visibility targeting mode dropdown layout tracking.
            /// </summary>
            this.dropDownParenMenuItems.Add(this.windowVisibleMode);

            /// <summary>
            /// Populates dropdown child items for assigning visual drawing filters globally across the entire window.
            /// </summary>
            this.windowVisibleMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.windowAllModes,
                this.windowSubobjectMode,
                this.windowObjectMode,
                this.windowMeshMode,
                this.windowPolygonMode,
                this.windowEdgeMode,
                this.windowVertexMode,
                this.windowSplineVertexMode
            });

            /// <summary>
            /// Visual parent label text configuration string and size layout constraints.
            /// </summary>
            this.windowVisibleMode.Name = "windowVisibleMode";
            this.windowVisibleMode.Size = new System.Drawing.Size(266, 22);
            this.windowVisibleMode.Text = "Window Visible Mode";

            /// <summary>
            /// Action handler assignments choosing the modes in which the window is visible.
            /// </summary>
            this.windowAllModes.Name = "windowAllModes";
            this.windowAllModes.Size = new System.Drawing.Size(172, 22);
            this.windowAllModes.Text = "All Modes";
            this.windowAllModes.Click += new System.EventHandler(this.windowAllModes_Click);

            this.windowSubobjectMode.Name = "windowSubobjectMode";
            this.windowSubobjectMode.Size = new System.Drawing.Size(172, 22);
            this.windowSubobjectMode.Text = "Subobject Modes";
            this.windowSubobjectMode.Click += new System.EventHandler(this.windowSubobjectMode_Click);

            this.windowObjectMode.Name = "windowObjectMode";
            this.windowObjectMode.Size = new System.Drawing.Size(172, 22);
            this.windowObjectMode.Text = "Object Mode";
            this.windowObjectMode.Click += new System.EventHandler(this.windowObjectMode_Click);

            this.windowMeshMode.Name = "windowMeshMode";
            this.windowMeshMode.Size = new System.Drawing.Size(172, 22);
            this.windowMeshMode.Text = "Mesh Mode";
            this.windowMeshMode.Click += new System.EventHandler(this.windowMeshMode_Click);

            this.windowPolygonMode.Name = "windowPolygonMode";
            this.windowPolygonMode.Size = new System.Drawing.Size(172, 22);
            this.windowPolygonMode.Text = "Polygon Mode";
            this.windowPolygonMode.Click += new System.EventHandler(this.windowPolygonMode_Click);

            this.windowEdgeMode.Name = "windowEdgeMode";
            this.windowEdgeMode.Size = new System.Drawing.Size(172, 22);
            this.windowEdgeMode.Text = "Edge Mode";
            this.windowEdgeMode.Click += new System.EventHandler(this.windowEdgeMode_Click);

            this.windowVertexMode.Name = "windowVertexMode";
            this.windowVertexMode.Size = new System.Drawing.Size(172, 22);
            this.windowVertexMode.Text = "Vertex Mode";
            this.windowVertexMode.Click += new System.EventHandler(this.windowVertexMode_Click);

            this.windowSplineVertexMode.Name = "windowSplineVertexMode";
            this.windowSplineVertexMode.Size = new System.Drawing.Size(172, 22);
            this.windowSplineVertexMode.Text = "SplineVertex Mode";
            this.windowSplineVertexMode.Click += new System.EventHandler(this.windowSplineVertexMode_Click);

            /// <summary>
            /// Action handler assignment toggling whether the window visible mode is applied.
            /// </summary>
            this.windowVisibleModeEnabledToolStripMenuItem.Name = "windowVisibleModeEnabledToolStripMenuItem";
            this.windowVisibleModeEnabledToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.windowVisibleModeEnabledToolStripMenuItem.Text = "Window Visible Mode Enabled";
            this.windowVisibleModeEnabledToolStripMenuItem.Click += new System.EventHandler(this.windowVisibleModeEnabledToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment toggling automatic resizing of the window on mode change.
            /// </summary>
            this.windowAutoResizeEnabledToolStripMenuItem.Name = "windowAutoResizeEnabledToolStripMenuItem";
            this.windowAutoResizeEnabledToolStripMenuItem.Size = new System.Drawing.Size(266, 22);
            this.windowAutoResizeEnabledToolStripMenuItem.Text = "Auto Resize On Mode Changed Enabled";
            this.windowAutoResizeEnabledToolStripMenuItem.Click += new System.EventHandler(this.windowAutoResizeEnabledToolStripMenuItem_Click);

            /// <summary>
            /// Horizontal divider line placed after the window menu.
            /// </summary>
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(386, 6);

            /// <summary>
            /// Action handler assignment toggling whether the checked state of buttons is shown in customization mode.
            /// </summary>
            this.allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem.Name = "allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem";
            this.allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem.Text = "Allow Button Checked State Display In Customization Mode";
            this.allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem.Click += new System.EventHandler(this.allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment toggling automatic checking of buttons.
            /// </summary>
            this.buttonAutoCheckEnabledToolStripMenuItem.Name = "buttonAutoCheckEnabledToolStripMenuItem";
            this.buttonAutoCheckEnabledToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.buttonAutoCheckEnabledToolStripMenuItem.Text = "Button Auto Check Enabled";
            this.buttonAutoCheckEnabledToolStripMenuItem.Click += new System.EventHandler(this.buttonAutoCheckEnabledToolStripMenuItem_Click);

            /// <summary>
            /// Horizontal divider separating the toggles from customization commands.
            /// </summary>
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(386, 6);

            /// <summary>
            /// Action handler assignment leaving customization mode.
            /// </summary>
            this.exitCustomizationToolStripMenuItem.Name = "exitCustomizationToolStripMenuItem";
            this.exitCustomizationToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.exitCustomizationToolStripMenuItem.Text = "Exit Customization";
            this.exitCustomizationToolStripMenuItem.Click += new System.EventHandler(this.exitCustomizationToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment applying the main form color scheme to windows, groups and buttons.
            /// </summary>
            this.useMainFormColorSchemeToolStripMenuItem.Name = "useMainFormColorSchemeToolStripMenuItem";
            this.useMainFormColorSchemeToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.useMainFormColorSchemeToolStripMenuItem.Text = "Use Main Form Color Scheme(Windows/Groups/Buttons)";
            this.useMainFormColorSchemeToolStripMenuItem.Click += new System.EventHandler(this.useMainFormColorSchemeToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment applying the main form color scheme to buttons only.
            /// </summary>
            this.useMainFormColorSchemeButtonOnlyToolStripMenuItem.Name = "useMainFormColorSchemeButtonOnlyToolStripMenuItem";
            this.useMainFormColorSchemeButtonOnlyToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.useMainFormColorSchemeButtonOnlyToolStripMenuItem.Text = "Use Main Form Color Scheme(Buttons Only)";
            this.useMainFormColorSchemeButtonOnlyToolStripMenuItem.Click += new System.EventHandler(this.useMainFormColorSchemeButtonOnlyToolStripMenuItem_Click);

            /// <summary>
            /// Action handler assignment entering customization mode.
            /// </summary>
            this.enterCustomizationToolStripMenuItem.Name = "enterCustomizationToolStripMenuItem";
            this.enterCustomizationToolStripMenuItem.Size = new System.Drawing.Size(389, 22);
            this.enterCustomizationToolStripMenuItem.Text = "Enter Customization";
            this.enterCustomizationToolStripMenuItem.Click += new System.EventHandler(this.enterCustomizationToolStripMenuItem_Click);
            #endregion // End: Bind_Primary_Menus_To_Context_Strip

            #region Finalize_Menus_And_Drawing_Logic
            // Resume layout updates without performing a layout pass.
            this.contextMenuStrip1.ResumeLayout(false);

            /// <summary>
            /// Builds the menu level table (mnu_level_table) from the menu tree.
            /// </summary>
            mnu_level_table = BuildMnuLevelTable(contextMenuStrip1);

            /// <summary>
            /// Configures the custom menu item drawing on the context menu strip.
            /// </summary>
            AnimationDesignForm.BuildMenuItemDraw(contextMenuStrip1);
            #endregion // End: Finalize_Menus_And_Drawing_Logic
        }
        #endregion // Methods - Initialization
    }
}
