/*
 * Provides the fields, shared static state and small helpers for a Windows Forms user control that
 * shows tool buttons in groups inside a DevExpress dock panel. Static fields hold what every
 * instance shares: the copy-and-paste clipboard, the button under the cursor, change flags and a
 * mouse-button brush. The clipboard getters check that a copied group or button still belongs to a
 * live window before handing it out. Whether the window shows depends on edit mode, the dock panel
 * state, a closed flag and a table that matches the graphic window's ModelingMode to the window's
 * element type. Assigning the dockPanel property hooks the panel's mouse, double-click, visibility
 * and dock events to handlers in this class.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using LanlaNor;
using SlimDX;
using System.Drawing;
using System.Xml.XPath;
using System.Windows.Media.Media3D;




namespace LanlaNor.AnimationDesign
{
    public partial class UserToolWindowControl : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Public and null until something assigns it, so code outside the class that uses it must
        /// check for null first.
        /// </summary>
        public System.Windows.Forms.ContextMenu contexMenuVisualToolButton = null;

        /// <summary>
        /// URL entries shown in a tool button's menu; OpenURL works on the tool button currently
        /// under the cursor.
        /// </summary>
        private System.Windows.Forms.MenuItem mnuUrlSeparator;
        private System.Windows.Forms.MenuItem mnuToolURL;

        /// <summary>
        /// Nine menu items for the left mouse button. The same nine-field pattern repeats for
        /// middle, right, X1, X2, scroll up and scroll down, so seven blocks in all, and a change
        /// to one block usually needs the same change in the other six.
        /// </summary>
        private System.Windows.Forms.MenuItem mnuTool_LMB;
        private System.Windows.Forms.MenuItem mnuToolExecute_LMB;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_LMB;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_LMB;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_LMB;
        private System.Windows.Forms.MenuItem mnuEditTool_LMB;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem mnuHelp_LMB;

        private System.Windows.Forms.MenuItem mnuTool_MMB;
        private System.Windows.Forms.MenuItem mnuToolExecute_MMB;
        private System.Windows.Forms.MenuItem menuItem12;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_MMB;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_MMB;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_MMB;
        private System.Windows.Forms.MenuItem mnuEditTool_MMB;
        private System.Windows.Forms.MenuItem menuItem17;
        private System.Windows.Forms.MenuItem mnuHelp_MMB;

        private System.Windows.Forms.MenuItem mnuTool_RMB;
        private System.Windows.Forms.MenuItem mnuToolExecute_RMB;
        private System.Windows.Forms.MenuItem menuItem21;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_RMB;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_RMB;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_RMB;
        private System.Windows.Forms.MenuItem mnuEditTool_RMB;
        private System.Windows.Forms.MenuItem menuItem26;
        private System.Windows.Forms.MenuItem mnuHelp_RMB;

        private System.Windows.Forms.MenuItem mnuTool_X1;
        private System.Windows.Forms.MenuItem mnuToolExecute_X1;
        private System.Windows.Forms.MenuItem menuItem30;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_X1;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_X1;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_X1;
        private System.Windows.Forms.MenuItem mnuEditTool_X1;
        private System.Windows.Forms.MenuItem menuItem35;
        private System.Windows.Forms.MenuItem mnuHelp_X1;

        private System.Windows.Forms.MenuItem mnuTool_X2;
        private System.Windows.Forms.MenuItem mnuToolExecute_X2;
        private System.Windows.Forms.MenuItem menuItem39;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_X2;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_X2;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_X2;
        private System.Windows.Forms.MenuItem mnuEditTool_X2;
        private System.Windows.Forms.MenuItem menuItem44;
        private System.Windows.Forms.MenuItem mnuHelp_X2;

        /// <summary>
        /// The scroll-wheel directions get their own blocks, laid out like the buttons, so a wheel
        /// step can have its own tool just as a click can.
        /// </summary>
        private System.Windows.Forms.MenuItem mnuTool_ScrollUp;
        private System.Windows.Forms.MenuItem mnuToolExecute_ScrollUp;
        private System.Windows.Forms.MenuItem menuItem48;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_ScrollUp;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_ScrollUp;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_ScrollUp;
        private System.Windows.Forms.MenuItem mnuEditTool_ScrollUp;
        private System.Windows.Forms.MenuItem menuItem53;
        private System.Windows.Forms.MenuItem mnuHelp_ScrollUp;

        private System.Windows.Forms.MenuItem mnuTool_ScrollDown;
        private System.Windows.Forms.MenuItem mnuToolExecute_ScrollDown;
        private System.Windows.Forms.MenuItem menuItem57;
        private System.Windows.Forms.MenuItem mnuEditCompositeTool_ScrollDown;
        private System.Windows.Forms.MenuItem mnuEditRadialMenu_ScrollDown;
        private System.Windows.Forms.MenuItem mnuEditStreamLineTool_ScrollDown;
        private System.Windows.Forms.MenuItem mnuEditTool_ScrollDown;
        private System.Windows.Forms.MenuItem menuItem62;
        private System.Windows.Forms.MenuItem mnuHelp_ScrollDown;

        /// <summary>
        /// One tooltip component per control instance. Tooltip size comes from the static
        /// TooltipScale.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Static, so it is shared by every window rather than kept per window.
        /// </summary>
        private static ToolButton activeToolDisplayButton = null;
        /// <summary>
        /// Public static flag that any instance or outside caller can read or set while a command
        /// runs.
        /// </summary>
        public static bool ExecutingCommand = false;
        /// <summary>
        /// Clipboard fields are static so a window, group or button copied in one window can be
        /// pasted into another. Read the group and button through clipboardToolGroup and
        /// clipboardToolButton, which check that the item still exists; the Internal fields hold
        /// the value without any check.
        /// </summary>
        private static UserToolWindowControl clipboardUserToolWindowControl;
        private static ToolGroup clipboardToolGroupInternal;
        private static ToolButton clipboardToolButtonInternal;
        private static Control UnderCursorButton; //Should not be confused with UnderCursorToolButton
        /// <summary>
        /// OpenURL works on this button. Null means no tool button is under the cursor, and OpenURL
        /// then returns false.
        /// </summary>
        private static ToolButton UnderCursorToolButton;
        public static bool isOldImplementation = false;
        /// <summary>
        /// Dirty flags shared by all windows. The scrollPos setter raises ButtonSettingChanged, and
        /// nothing in this part of the class clears either flag.
        /// </summary>
        public static bool ButtonSettingChanged = false;
        public static bool ImageSettingChanged = false;
        /// <summary>
        /// Starts as Gray and is shared by all instances, so changing it affects every window at
        /// once.
        /// </summary>
        public static System.Drawing.Color MouseActionIndicationColorCurrent = System.Drawing.Color.Gray;
        /// <summary>
        /// Released and set to null by the static Dispose; code that draws with it after that must
        /// create it again.
        /// </summary>
        public static System.Drawing.Brush brush_MouseButton;


        private ContextMenuStrip contextMenuStrip2;
        /// <summary>
        /// Per-instance flag, false until set from outside this part of the class.
        /// </summary>
        public bool initialized = false;

        /// <summary>
        /// Draws the source image into a new Bitmap of exactly newWidth by newHeight with bicubic
        /// interpolation and high-quality smoothing, pixel offset and compositing. Aspect ratio is
        /// not kept: a 100x50 image resized to 32x32 comes out stretched vertically. The source
        /// image is left as it is and not disposed, and the caller owns the returned bitmap. A
        /// width or height of zero or less makes the Bitmap constructor throw ArgumentException.
        /// </summary>
        public static Image ResizeImage(Image image, int newWidth, int newHeight)
        {
            Bitmap newImage = new Bitmap(newWidth, newHeight);
            using (Graphics gr = Graphics.FromImage(newImage))
            {
                gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                gr.DrawImage(image, 0, 0, newWidth, newHeight);
            }

            return newImage;
        }

        /// <summary>
        /// Writes toolString into the control text of every button in activeToolDisplayButtons. It
        /// returns true as soon as at least one button was updated. An empty collection leaves
        /// found false, so callers can tell that no display button is set up.
        /// </summary>
        public static bool SetActiveToolNameDisplay(string toolString)
        {
            bool found = false;
            foreach (ToolButton tb in activeToolDisplayButtons)
            {
                tb.ctrl.Text = toolString;
                found = true;
            }

            return found;
        }




        /// <summary>
        /// Instance identifier string for this control type.
        /// </summary>
        private string Id = "LanlaNor.AnimationDesign.UserToolWindowControl";


        /// <summary>
        /// Returns the copied group only while it still has an owning window and that window's
        /// toolGroups still contains it; otherwise it returns null. The stored field is not
        /// cleared, so if the same group object is added back to its window, the getter returns it
        /// again. The setter stores any value without checking it.
        /// </summary>
        private static UserToolWindowControl.ToolGroup clipboardToolGroup
        {
            get
            {
                if (true)
                {
                    bool remove = false;
                    UserToolWindowControl.ToolGroup tempToolGroup = clipboardToolGroupInternal;
                  

                    // A null stored group skips both checks and falls through to return null
                    // through clipboardToolGroupInternal.
                    if (tempToolGroup != null)
                    {
                        if (tempToolGroup.userToolWindowControl == null)
                        {
                            remove = true;
                        }
                        else if (!tempToolGroup.userToolWindowControl.toolGroups.Contains(tempToolGroup))
                        {
                            remove = true;
                        }
                    }
                    if (remove == true)
                    {
                        return null;
                    }
                    else
                    {
                        return clipboardToolGroupInternal;
                    }
                }
            }
            set
            {
                clipboardToolGroupInternal = value;
            }

        }

        /// <summary>
        /// Checks the copied button link by link: the button has a group, that group still lists
        /// the button, the group has a window, and that window still lists the group. The order
        /// matters, because each test reads the object the previous test checked for null. Any
        /// failed link returns null without clearing the stored field.
        /// </summary>
        private static UserToolWindowControl.ToolButton clipboardToolButton
        {
            get
            {
                if (clipboardToolButtonInternal != null)
                {
                    bool remove = false;
                    UserToolWindowControl.ToolGroup toolGroup = clipboardToolButtonInternal.toolGroup;
              
                    if (toolGroup == null)
                    {
                        remove = true;
                    }
                    else if (!toolGroup.toolBtns.Contains(clipboardToolButtonInternal))
                    {
                        remove = true;
                    }
                    else if (toolGroup.userToolWindowControl == null)
                    {
                        remove = true;
                    }
                    else if (!toolGroup.userToolWindowControl.toolGroups.Contains(toolGroup))
                    {
                        remove = true;
                    }

                    if (remove == true)
                    {
                        return null;
                    }
                    else
                    {
                        return clipboardToolButtonInternal;
                    }
                }
                else
                {
                    return null;
                }

            
            }
            set
            {
                clipboardToolButtonInternal = value;
            }
        }


        /// <summary>
        /// Forwards to the tool button under the cursor and returns its result, or false when no
        /// button is under the cursor.
        /// </summary>
        public static bool OpenURL()
        {
            if (UnderCursorToolButton != null)
            {
                return UnderCursorToolButton.OpenURL();
            }

            return false;
        }


        /// <summary>
        /// The getter requires both AbstractGraphicWindow.IsRocket3FMinor and the stored flag, so
        /// setting this to true does not enable customization unless the other condition also
        /// holds.
        /// </summary>
        public static bool UserToolWindowCustomizeEnabled
        {
            get
            {
                return AbstractGraphicWindow.IsRocket3FMinor && UserToolWindowCustomizeEnabledInternal;
            }
            set
            {
                UserToolWindowCustomizeEnabledInternal = value;
            }
        }

        public static bool AutoCheckEnabled
        { 
            get
            { 
             return false;
             } 
            set
            { } 
        }

        /// <summary>
        /// Static and only releases the shared brush. A second call finds brush_MouseButton null
        /// and does nothing more than set it to null again.
        /// </summary>
        public static void Dispose()
        {
            if (brush_MouseButton != null)
            {
                brush_MouseButton.Dispose();
            }
            brush_MouseButton = null;
        }

        /// <summary>
        /// Backing value for scrollPos, starting at the top, 0.
        /// </summary>
        private float scrollPosInternal = 0.0f;
        /// <summary>
        /// Assigning a value that differs, compared exactly as a float, sets ButtonSettingChanged.
        /// Assigning the same value again leaves the flag alone, so redundant writes do not mark
        /// settings as changed.
        /// </summary>
        private float scrollPos 
        {
            get 
            {
                return scrollPosInternal;
            }
            set
            {
                if (value != scrollPosInternal)
                {
                    ButtonSettingChanged = true;
                }
                scrollPosInternal = value;
            }
        }


        /// <summary>
        /// Window-level visibility flags. closedInVisibleMode hides the window outside edit mode
        /// even when the current mode would show it.
        /// </summary>
        private bool modeVisibilityEnabled = false;
        private bool closedInVisibleMode = false;
        /// <summary>
        /// In edit mode, only the dock panel matters: anything but Hidden counts as visible,
        /// whatever the mode. Outside edit mode, closedInVisibleMode wins, and after that
        /// IsInVisibleMode decides. Example: not in edit mode, closedInVisibleMode false,
        /// ModelingMode 2 and elementType Edge gives true.
        /// </summary>
        private bool WindowVisible
        {
            get
            {
                if (InEditMode)
                {
                    if (dockPanel.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden)
                    {
                        return false;
                    }

                    return true;
                }

                if (closedInVisibleMode)
                {
                    return false;
                }

                return IsInVisibleMode;
            }

        }

        /// <summary>
        /// Maps graphicWindow.ModelingMode to the element types that show the window. 0 shows
        /// Subobjects or SplineVertex, 1 shows Subobjects or Vertex, 2 shows Subobjects or Edge, 3
        /// shows Subobjects or Polygon, 4 shows Mesh and 5 shows Object. Subobjects is visible only
        /// in modes 0 to 3, and any other mode number gives false unless the type is AllModes.
        /// </summary>
        private bool IsInVisibleMode
        {
            get
            {
                // AllModes returns before graphicWindow is read, so such a window does not depend
                // on the graphic window's mode.
                if (elementType == ElementType.AllModes)
                {
                    return true;
                }
         
                switch(graphicWindow.ModelingMode)
                {
                    case 0:
                        if (elementType == ElementType.Subobjects)
                        {
                            return true;
                        }
                        if (elementType == ElementType.SplineVertex)
                        {
                            return true;
                        }
                        
                        break;
                    case 1:
                        if (elementType == ElementType.Subobjects)
                        {
                            return true;
                        }
                        if (elementType == ElementType.Vertex)
                        {
                            return true;
                        }
                        break;
                    case 2:
                        if (elementType == ElementType.Subobjects)
                        {
                            return true;
                        }
                        if (elementType == ElementType.Edge)
                        {
                            return true;
                        }
                       break;
                    case 3:
                        if (elementType == ElementType.Subobjects)
                        {
                            return true;
                        }
                        if (elementType == ElementType.Polygon)
                        {
                            return true;
                        }
                    break;
                    case 4:
                        if (elementType == ElementType.Mesh)
                        {
                            return true;
                        }
                        break;
                    case 5:
                        if (elementType == ElementType.Object)
                        {
                            return true;
                        }
                        break;
                }

                return false;
            }
        }

        private DevExpress.XtraBars.Docking.DockPanel dockPanelInternal = null;
        /// <summary>
        /// Casts the dock panel's container to MyControlContainer; a container of any other type
        /// throws InvalidCastException here.
        /// </summary>
        private MyControlContainer controlContainer
        {
            get
            {
                return (MyControlContainer)dockPanel.ControlContainer;
            }
        }
        /// <summary>
        /// Storing the panel also subscribes four handlers to it, so assign the property only after
        /// the panel exists. The getter just returns the stored value.
        /// </summary>
        public DevExpress.XtraBars.Docking.DockPanel dockPanel 
        {
            get
            {
                return dockPanelInternal;
            }
            set
            {
                dockPanelInternal = value;
                value.MouseDown += new MouseEventHandler(dockPane_MouseDown);
                value.DoubleClick += new EventHandler(dockPane_DoubleClick);
                value.VisibilityChanged += new DevExpress.XtraBars.Docking.VisibilityChangedEventHandler(dockPane_VisibilityChanged);
                value.DockChanged += new EventHandler(dockPane_DockChanged);
            }
        }

        /// <summary>
        /// FloatForm is non-null only while the panel floats. KeyPreview lets that form see key
        /// presses before its focused child does, so keys reach FloatForm_KeyDown even while a
        /// button has focus.
        /// </summary>
        void dockPane_DockChanged(object sender, EventArgs e)
        {
            if (dockPanel.FloatForm != null)
            {
                dockPanel.FloatForm.KeyPreview = true;
                dockPanel.FloatForm.KeyDown += new KeyEventHandler(FloatForm_KeyDown);
            }
        }
        /// <summary>
        /// Any key press on the floating form, whatever the key, calls OpenURL for the button under
        /// the cursor.
        /// </summary>
        void FloatForm_KeyDown(object sender, KeyEventArgs e)
        {
            OpenURL();
        }

        /// <summary>
        /// Per-window span setting, starting at 0.
        /// </summary>
        private int span = 0;
        private ToolStripMenuItem windowVisibleModeEnabledToolStripMenuItem;
        private ToolStripMenuItem windowAutoResizeEnabledToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem31;
        /// <summary>
        /// Static default of 1.0, written by the TooltipScale setter.
        /// </summary>
        private static float TooltipScaleInternal = 1.0f;
        /// <summary>
        /// Starts true for each window.
        /// </summary>
        private bool disposeImageOnHidden = true;

 
        /// <summary>
        /// Window-level appearance defaults: the back colour starts from the system control colour,
        /// the fore colour is black, and the font family and style come from Control.DefaultFont.
        /// </summary>
        private ReferenceColor backColor = new ReferenceColor(System.Drawing.SystemColors.Control);

        private ReferenceColor foreColor = new ReferenceColor(System.Drawing.Color.Black);
        private string fontFamilyName = System.Windows.Forms.Control.DefaultFont.FontFamily.Name;
        private System.Drawing.FontStyle fontStyle = System.Windows.Forms.Control.DefaultFont.Style;

        /// <summary>
        /// Title text defaults to DimGray in bold Arial, apart from the body font settings above.
        /// </summary>
        private ReferenceColor foreColorTitle = new ReferenceColor(System.Drawing.Color.DimGray);
        private string fontFamilyNameTitle = "Arial";
        private System.Drawing.FontStyle fontStyleTitle = System.Drawing.FontStyle.Bold;

        /// <summary>
        /// Group body colours start at WhiteSmoke and Gainsboro, and caption colours at White and
        /// WhiteSmoke; each is a separate ReferenceColor object.
        /// </summary>
        private ReferenceColor groupBackColor = new ReferenceColor(System.Drawing.Color.WhiteSmoke);
        private ReferenceColor groupBackColor2 = new ReferenceColor(System.Drawing.Color.Gainsboro);
        private ReferenceColor groupBackColorCaption = new ReferenceColor(System.Drawing.Color.White);
        private ReferenceColor groupBackColorCaption2 = new ReferenceColor(System.Drawing.Color.WhiteSmoke);

        private ToolStripMenuItem layoutStyleToolStripMenuItem;
        private ToolStripMenuItem verticalToolStripMenuItem;
        private ToolStripMenuItem horizontalToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem spanToolStripMenuItem;
        private ToolStripMenuItem autoToolStripMenuItem;
        private ToolStripMenuItem freezeToolStripMenuItem;
        private ToolStripMenuItem scrollBarsHiddenToolStripMenuItem;
        private ToolStripMenuItem buttonVisibleToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem groupHiddenAllTimeToolStripMenuItem;
        private ToolStripMenuItem renameWindowToolStripMenuItem;
        private ToolStripMenuItem windowApperanceToolStripMenuItem;
        private ToolStripMenuItem apperanceToolStripMenuItem;
        private ToolStripMenuItem groupEnabledModeToolStripMenuItem;
        private ToolStripMenuItem allModesToolStripMenuItem1;
        private ToolStripMenuItem subobjectModesToolStripMenuItem1;
        private ToolStripMenuItem objectModeToolStripMenuItem1;
        private ToolStripMenuItem meshModeToolStripMenuItem1;
        private ToolStripMenuItem polygonModeToolStripMenuItem1;
        private ToolStripMenuItem edgeModeToolStripMenuItem1;
        private ToolStripMenuItem vertexModeToolStripMenuItem1;
        private ToolStripMenuItem splineVertexModeToolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem groupCollapsedToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem buttonHighlightColorToolStripMenuItem;
        private ToolStripMenuItem buttonCheckedColorToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem copyGroupToolStripMenuItem;
        private ToolStripMenuItem pasteGroupToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem exportGroupToolStripMenuItem;
        private ToolStripMenuItem importGroupToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem15;
        private ToolStripMenuItem copyButtonToolStripMenuItem;
        private ToolStripMenuItem pasteButtonToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem34;
        private ToolStripMenuItem exportButtonToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem copyWindowToolStripMenuItem;
        private ToolStripMenuItem pasteWindowToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem32;
        private ToolStripMenuItem exportWindowToolStripMenuItem;
        private ToolStripMenuItem importWindowToolStripMenuItem;
        private ToolStripMenuItem collapseAllGroupsToolStripMenuItem;
        private ToolStripMenuItem expandAllGroupsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem clearWindowToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem35;
        private ToolStripMenuItem contentScaleToolStripMenuItem;
        private ToolStripMenuItem tooltipScaleToolStripMenuItem;
        private ToolStripMenuItem hideAllGroupCaptionsToolStripMenuItem;
        private ToolStripMenuItem unhideAllGroupCaptionsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem showMouseActionIndicationMarkToolStripMenuItem;
        private ToolStripMenuItem mouseActionIndicationMarkColorToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem enableAllButtonToolTipsToolStripMenuItem;
        private ToolStripMenuItem disableAllButtonToolTipsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripMenuItem toolTipEnabledToolStripMenuItem;
        private ToolStripMenuItem toolTipEnabledGlobalLevelToolStripMenuItem;
        private ToolStripMenuItem useWindowsStandardTooltipStyleToolStripMenuItem;
        private ToolStripMenuItem removeAllUserDefinedToolTipsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem showBuiltInToolTipsOnlyToolStripMenuItem;
        private ToolStripMenuItem windowLevelGroupSettingsToolStripMenuItem;
        private ToolStripMenuItem resetAllToolStripMenuItem;
        private ToolStripMenuItem textAppearanceToolStripMenuItem;
        private ToolStripMenuItem foreColorToolStripMenuItem;
        private ToolStripMenuItem fontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem9;

        private ToolStripMenuItem resetForeColorToolStripMenuItem;
        private ToolStripMenuItem resetFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;

        private ToolStripMenuItem titleForeColorToolStripMenuItem;
        private ToolStripMenuItem titleFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem resetTitleForeColorToolStripMenuItem;
        private ToolStripMenuItem resetTitleFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem resetBackColorToolStripMenuItem;
        private ToolStripMenuItem backColorToolStripMenuItem;
  
        /// <summary>
        /// Static and shared by all windows, so switching either one affects every tool window, not
        /// only the one whose menu was used.
        /// </summary>
        public static bool UseMainFormScheme = false;
        public static bool UseMainFormScheme_ButtonOnly = false;
        private ToolStripMenuItem resetAllIndividualGroupForeColorToolStripMenuItem;
        private ToolStripMenuItem resetAllIndividualGroupFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem resetAllIndividualGroupTitleForeColorToolStripMenuItem;
        private ToolStripMenuItem resetAllIndividualGroupTitleFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem resetAllForeColorAndFontSettingsToolStripMenuItem;
        private ToolStripMenuItem backColorsToolStripMenuItem;
        private ToolStripMenuItem setGroupBackColorToolStripMenuItem;
        private ToolStripMenuItem setGroupBackColo2ToolStripMenuItem;
        private ToolStripMenuItem setGroupCaptionColoToolStripMenuItem;
        private ToolStripMenuItem setGroupCaptionColo2ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem resetGroupBackCaptionColorsToolStripMenuItem;
        private ToolStripMenuItem resetIndividualGroupBackCaptionColorsToolStripMenuItem;
        private ToolStripMenuItem groupTextAppearanceToolStripMenuItem;
        private ToolStripMenuItem groupBackColorsToolStripMenuItem;
        private ToolStripMenuItem groupForeColorToolStripMenuItem;
        private ToolStripMenuItem groupFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem resetGroupForeColorToolStripMenuItem;
        private ToolStripMenuItem resetGroupFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem groupTitleForeColorToolStripMenuItem;
        private ToolStripMenuItem groupTitleFontToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem resetGroupTitleForeColorToolStripMenuItem;
        private ToolStripMenuItem resetGroupTitleFontToolStripMenuItem;
        private ToolStripMenuItem IndividualGroupBackColorToolStripMenuItem;
        private ToolStripMenuItem IndividualGroupBackColor2ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem ResetIndividualGroupBackCaptionColorToolStripMenuItem;
        private ToolStripMenuItem IndividualGroupCaptionColor2ToolStripMenuItem;
        private ToolStripMenuItem IndividualGroupCaptionColorToolStripMenuItem;
        private ToolStripMenuItem allowButtonCheckedStateDisplayInCustomizationModeToolStripMenuItem;
        private ToolStripMenuItem buttonAutoCheckEnabledToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripMenuItem controlBoxVisibleToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem30;
        /// <summary>
        /// These window mode items mirror the ElementType values that IsInVisibleMode tests: all
        /// modes, subobject, object, mesh, polygon, edge, vertex and spline vertex.
        /// </summary>
        private ToolStripMenuItem windowVisibleMode;
        private ToolStripMenuItem windowAllModes;
        private ToolStripMenuItem windowSubobjectMode;
        private ToolStripMenuItem windowObjectMode;
        private ToolStripMenuItem windowMeshMode;
        private ToolStripMenuItem windowPolygonMode;
        private ToolStripMenuItem windowEdgeMode;
        private ToolStripMenuItem windowVertexMode;
        private ToolStripMenuItem windowSplineVertexMode;

        /// <summary>
        /// Auto-resize state kept per window: one flag for whether it is switched on and one for
        /// whether it has been set up yet. Both start false.
        /// </summary>
        private bool autoResizeInitialized = false;
        private bool autoResizeEnabled = false;

        private MenuStripConvertUnit menuStripConvertUnit;

        /// <summary>
        /// Holds the object the context menu was opened from.
        /// </summary>
        private object contextMenuFromObject;
        /// <summary>
        /// Public static flags shared by every window; showCheckStateInEditMode starts false.
        /// </summary>
        public static bool inEditMode = false;
        public static bool showCheckStateInEditMode = false;
        /// <summary>
        /// Per-instance flag, false at construction.
        /// </summary>
        private bool menuInitialized = false;

        /// <summary>
        /// Multiplies the stored ContentScaleSet by My3DUtil.GUIScale on every read. For example,
        /// 1.25 times 1.5 gives 1.875. Because it is computed each time, a change to either factor
        /// shows up on the next read.
        /// </summary>
        private static float ContentScale
        {
            get
            {
                return ContentScaleSet * My3DUtil.GUIScale;
            }
        }
        /// <summary>
        /// The getter returns ContentScale when UseContentScaleAsTooltipScale is set, and
        /// My3DUtil.viewPortBtnScale otherwise. The setter only stores into TooltipScaleInternal.
        /// </summary>
        public static float TooltipScale
        {
            get
            {
                if (UseContentScaleAsTooltipScale)
                {
                    return ContentScale;
                }

                return My3DUtil.viewPortBtnScale;
            }
            set
            {
                TooltipScaleInternal = value;
            }
        }


        /// <summary>
        /// A static form reference shared by all windows, alongside this instance's own form
        /// reference.
        /// </summary>
        private static AnimationDesignForm mainForm_Static;
        private AnimationDesignForm mainForm;

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem groupToolStripMenuItem;
        private ToolStripMenuItem addGroupToolStripMenuItem;
        private ToolStripMenuItem removeGroupToolStripMenuItem;
        private ToolStripMenuItem renameGroupToolStripMenuItem;
        private ToolStripMenuItem getGroupIdToolStripMenuItem;
        private ToolStripMenuItem hideGroupCaptionToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem buttonToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem exitCustomizationToolStripMenuItem;
        private ToolStripMenuItem addButtonToolStripMenuItem;
        private ToolStripMenuItem removeButtonToolStripMenuItem;
        private ToolStripMenuItem setAsActiveToolDisplayButtonToolStripMenuItem;
        private ToolStripMenuItem setAsViewNavigationButtonToolStripMenuItem;
        private ToolStripMenuItem setAsStreamLineToolStickyButtonToolStripMenuItem;
        private ToolStripMenuItem getButtonIDToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem customizeButtonToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        /// <summary>
        /// Items that add 1, 2, 3, 4, 5, 10, 20 or 40 buttons at once.
        /// </summary>
        private ToolStripMenuItem add1BtnToolStripMenuItem;
        private ToolStripMenuItem add2BtnToolStripMenuItem;
        private ToolStripMenuItem add3BtnToolStripMenuItem;
        private ToolStripMenuItem add4BtnToolStripMenuItem;
        private ToolStripMenuItem add5BtnToolStripMenuItem;
        private ToolStripMenuItem add10BtnToolStripMenuItem;
        private ToolStripMenuItem add20BtnToolStripMenuItem;
        private ToolStripMenuItem add40BtnToolStripMenuItem;
        private ToolStripMenuItem useMainFormColorSchemeToolStripMenuItem;
        private ToolStripMenuItem useMainFormColorSchemeButtonOnlyToolStripMenuItem;
        private ToolStripMenuItem enterCustomizationToolStripMenuItem;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem groupVisibleModeToolStripMenuItem;
        private ToolStripMenuItem allModesToolStripMenuItem;
        private ToolStripMenuItem subobjectModesToolStripMenuItem;
        private ToolStripMenuItem objectModeToolStripMenuItem;
        private ToolStripMenuItem meshModeToolStripMenuItem;
        private ToolStripMenuItem polygonModeToolStripMenuItem;
        private ToolStripMenuItem edgeModeToolStripMenuItem;
        private ToolStripMenuItem vertexModeToolStripMenuItem;
        private ToolStripMenuItem splineVertexModeToolStripMenuItem;




        /// <summary>
        /// Container that the component model uses to hold components created with this control.
        /// </summary>
        private System.ComponentModel.IContainer components;




        /// <summary>
        /// Public per-instance hide and unhide requests, both false at construction.
        /// </summary>
        public bool toUnhide = false;
        public bool toHide = false;

        /// <summary>
        /// Per-instance selected button and the context menu strip used, both null until set.
        /// </summary>
        private ToolButton tbSelected = null;
        private ContextMenuStrip contextMenuStrip1_Used = null;
    }





}
