using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// One radial menu: a tool of its own (it has hotkeys and a mouse button that open it), with
    /// the items laid out around the ring (radialMenuItems, at the ring positions in
    /// radialMenuItemLayouts) and the items listed below it (linearMenuItems). A menu that switches
    /// on the editing mode holds its per-mode variants in representingOperations, each with its
    /// elementType.
    /// </summary>
    public class RadialMenuUnit : ShortCutOperation
    {
        /// <summary>The editing mode a menu belongs to.</summary>
        public enum ElementType
        {
            AllModes,
            Object,
            Mesh,
            Polygon,
            Edge,
            Vertex,
            SplineVertex,
            Subobjects,
            Blank
        }

        /// <summary>The command an item runs.</summary>
        public delegate void ApplyCommand();
        /// <summary>The command of an item that opens another menu (or goes back to its parent).</summary>
        public delegate void GoToMenuCommand(RadialMenuUnit radialMenuUnit, bool isToParent);

        /// <summary>Scale of the radial menu drawing, from the preferences.</summary>
        public static float RadialMenuScaleSet = 1f;
        /// <summary>The menu opened by the viewport's own mouse gesture, and its id in the settings.</summary>
        public static RadialMenuUnit ViewportRadialMenuUnit;
        public static string viewportRadialMenuUnitID;

        public ElementType elementType;
        /// <summary>The menu this one was opened from, for going back.</summary>
        public RadialMenuUnit parent;
        public ArrayList radialMenuItems = new ArrayList();
        public ArrayList radialMenuItemLayouts = new ArrayList();
        public ArrayList linearMenuItems = new ArrayList();

        ArrayList savedRadialMenuItems;
        ArrayList savedRadialMenuItemLayouts;
        ArrayList savedLinearMenuItems;
        ArrayList originalRadialMenuItems;
        ArrayList originalRadialMenuItemLayouts;
        ArrayList originalLinearMenuItems;
        string savedToolNameInternalSet;

        public RadialMenuUnit(AnimationDesignGraphicWindow graphicWindow, string idName, string toolName, ElementType elementType)
            : base(graphicWindow)
        {
            this.idName = idName;
            this.toolName = toolName;
            this.toolNameInternal = toolName;
            this.elementType = elementType;
            this.groupName = "Radial Menu";
            this.isRadialMenuUnit = true;
            this.usingMouseButton = true;
            this.mouseButtonCanBeCustomized = true;
        }

        public override string GetElementTypeString()
        {
            return elementType == ElementType.AllModes ? "" : elementType.ToString();
        }

        public override string GetToolDisplayText()
        {
            return toolNameInternal;
        }

        /// <summary>Adds a per-mode variant of this menu.</summary>
        public void AddRepresentingOperation(RadialMenuUnit radialMenuUnit)
        {
            if (representingOperations == null)
                representingOperations = new ArrayList();
            if (!representingOperations.Contains(radialMenuUnit))
                representingOperations.Add(radialMenuUnit);
            radialMenuUnit.representingOperation = this;
        }

        /// <summary>This menu and all its variants.</summary>
        public ArrayList GetAllRelatedShortcutOperations()
        {
            ArrayList list = new ArrayList();
            list.Add(this);
            if (representingOperations != null)
                list.AddRange(representingOperations);
            return list;
        }

        /// <summary>Places an item on the ring at radialPos, or in the list below the ring when radialPos is -1.</summary>
        public void AddItem(int radialPos, RadialMenuItem item)
        {
            if (item == null)
                return;
            if (radialPos > -1)
            {
                radialMenuItems.Add(item);
                radialMenuItemLayouts.Add(radialPos);
            }
            else
            {
                linearMenuItems.Add(item);
            }
        }

        /// <summary>Keeps the items the menu is built with, for RestoreOriginalRadialMenuStates.</summary>
        public void SaveOriginalRadialMenuStates()
        {
            originalRadialMenuItems = new ArrayList(radialMenuItems);
            originalRadialMenuItemLayouts = new ArrayList(radialMenuItemLayouts);
            originalLinearMenuItems = new ArrayList(linearMenuItems);
        }

        /// <summary>Keeps the current items and name, so a customize session can be cancelled.</summary>
        public void SaveRadialMenuStates()
        {
            savedRadialMenuItems = new ArrayList(radialMenuItems);
            savedRadialMenuItemLayouts = new ArrayList(radialMenuItemLayouts);
            savedLinearMenuItems = new ArrayList(linearMenuItems);
            savedToolNameInternalSet = toolNameInternalSet;
            if (originalRadialMenuItems == null)
            {
                originalRadialMenuItems = new ArrayList(radialMenuItems);
                originalRadialMenuItemLayouts = new ArrayList(radialMenuItemLayouts);
                originalLinearMenuItems = new ArrayList(linearMenuItems);
            }
        }

        public void RestoreRadialMenuStates()
        {
            if (savedRadialMenuItems == null)
                return;
            radialMenuItems = new ArrayList(savedRadialMenuItems);
            radialMenuItemLayouts = new ArrayList(savedRadialMenuItemLayouts);
            linearMenuItems = new ArrayList(savedLinearMenuItems);
            toolNameInternalSet = savedToolNameInternalSet;
        }

        /// <summary>Brings back the items the menu had when its states were first saved.</summary>
        public void RestoreOriginalRadialMenuStates()
        {
            if (originalRadialMenuItems == null)
                return;
            radialMenuItems = new ArrayList(originalRadialMenuItems);
            radialMenuItemLayouts = new ArrayList(originalRadialMenuItemLayouts);
            linearMenuItems = new ArrayList(originalLinearMenuItems);
            toolNameInternalSet = toolNameInternalOriginal;
        }

        /// <summary>True for a menu item that shows a check mark (a checked or check-on-click item).</summary>
        public static bool IsMenuCheckable(ToolStripMenuItem mi)
        {
            return mi != null && (mi.CheckOnClick || mi.Checked);
        }

        /// <summary>Brings a menu item's check mark in line with the state its tag holds.</summary>
        public static void UpdateCheckState(ToolStripMenuItem mi)
        {
            if (mi == null)
                return;
            RadialMenuCheckControl rmc = mi.Tag as RadialMenuCheckControl;
            if (rmc == null && mi.Tag is ShortCutOperation)
                rmc = ((ShortCutOperation)mi.Tag).rmc;
            if (rmc != null)
                mi.Checked = rmc.IsChecked();
        }

        /// <summary>Sorts items by the name they show (the child menu's name for a menu link).</summary>
        public class RadialMenuItemSortByToolNameClass : IComparer
        {
            public int Compare(object x, object y)
            {
                return string.Compare(NameOf(x), NameOf(y), StringComparison.OrdinalIgnoreCase);
            }

            static string NameOf(object o)
            {
                RadialMenuItem item = o as RadialMenuItem;
                if (item != null)
                    return item.childMenu != null ? item.childMenu.toolNameInternal : item.lblText;
                return o != null ? o.ToString() : "";
            }
        }

        /// <summary>
        /// The check state of a radial item (and its menu item): read from the source it is bound
        /// to (a menu or bar check item, a check box, or a boolean of the window or scene). When the
        /// item is clicked, the change callback runs; without one, a toggling item flips the source.
        /// </summary>
        public class RadialMenuCheckControl
        {
            public delegate void OnControlCheckChanged();

            public ShortCutOperation tool;
            public string name;
            public object checkSource;
            public bool toggleOnClick;
            public bool isRadioItem;
            public OnControlCheckChanged onControlCheckChanged;

            public RadialMenuCheckControl(ShortCutOperation tool, string name, object checkSource, bool toggleOnClick, OnControlCheckChanged onControlCheckChanged, bool isRadioItem)
            {
                this.tool = tool;
                this.name = name;
                this.checkSource = checkSource;
                this.toggleOnClick = toggleOnClick;
                this.onControlCheckChanged = onControlCheckChanged;
                this.isRadioItem = isRadioItem;
            }

            public RadialMenuCheckControl(ShortCutOperation tool, string name, object checkSource, bool toggleOnClick, OnControlCheckChanged onControlCheckChanged)
                : this(tool, name, checkSource, toggleOnClick, onControlCheckChanged, false)
            {
            }

            public RadialMenuCheckControl(ShortCutOperation tool, string name, object checkSource, bool toggleOnClick)
                : this(tool, name, checkSource, toggleOnClick, null, false)
            {
            }

            public RadialMenuCheckControl(ShortCutOperation tool, string name, object checkSource)
                : this(tool, name, checkSource, true, null, false)
            {
            }

            public RadialMenuCheckControl(string name, object checkSource, bool toggleOnClick, OnControlCheckChanged onControlCheckChanged)
                : this(null, name, checkSource, toggleOnClick, onControlCheckChanged, false)
            {
            }

            public bool IsChecked()
            {
                object s = checkSource;
                if (s is bool) return (bool)s;
                if (s is ReferenceContextBoolean) return ((ReferenceContextBoolean)s).value;
                if (s is ReferenceBoolean) return ((ReferenceBoolean)s).b;
                if (s is GraphicWindowBoolean) return ((GraphicWindowBoolean)s).IsChecked();
                if (s is MenuItem) return ((MenuItem)s).Checked;
                if (s is ToolStripMenuItem) return ((ToolStripMenuItem)s).Checked;
                if (s is CheckBox) return ((CheckBox)s).Checked;
                if (s is DevExpress.XtraBars.BarCheckItem) return ((DevExpress.XtraBars.BarCheckItem)s).Checked;
                return false;
            }

            /// <summary>The radial item was clicked.</summary>
            public void OnItemClicked()
            {
                if (onControlCheckChanged != null)
                {
                    onControlCheckChanged();
                }
                else if (toggleOnClick)
                {
                    object s = checkSource;
                    if (s is ReferenceBoolean) ((ReferenceBoolean)s).b = !((ReferenceBoolean)s).b;
                    else if (s is ReferenceContextBoolean) ((ReferenceContextBoolean)s).value = !((ReferenceContextBoolean)s).value;
                    else if (s is GraphicWindowBoolean) ((GraphicWindowBoolean)s).value = !((GraphicWindowBoolean)s).value;
                    else if (s is MenuItem) ((MenuItem)s).PerformClick();
                    else if (s is ToolStripMenuItem) ((ToolStripMenuItem)s).PerformClick();
                    else if (s is CheckBox) ((CheckBox)s).Checked = !((CheckBox)s).Checked;
                    else if (s is DevExpress.XtraBars.BarCheckItem) ((DevExpress.XtraBars.BarCheckItem)s).Checked = !((DevExpress.XtraBars.BarCheckItem)s).Checked;
                }
                else if (tool != null)
                {
                    tool.Execute();
                }
            }
        }

        /// <summary>
        /// One entry of a radial menu: a command (with an optional second command run when a
        /// checked item is clicked off), a tool, a stream line tool, or a link to another menu.
        /// </summary>
        public class RadialMenuItem
        {
            public static int ItemGap = 4;
            public static string FontFamilyName = "Tahoma";
            public static FontStyle FontStyle = FontStyle.Regular;
            public static float FontSize = 9f;
            /// <summary>Scale of the item font, from the preferences.</summary>
            public static float FontScaleSet = 1f;
            public static Color fixedBackColor = Color.FromArgb(64, 64, 64);
            public static Color fixedHighlightBackColor = Color.FromArgb(255, 160, 0);
            public static Color fixedForeColor = Color.White;
            public static Color fixedHighlightForeColor = Color.Black;
            /// <summary>Opacity of the items, 0.1 (nearly clear) to 1 (solid).</summary>
            public static float Opacity = 1f;

            /// <summary>The item font scale in use (the preference scale times the screen's).</summary>
            public static float FontScale = 1f;

            public static void SetFontScale(float scale)
            {
                FontScale = Math.Max(0.1f, scale);
            }

            public static void SetOpacity(float opacity)
            {
                Opacity = Math.Max(0.1f, Math.Min(1f, opacity));
            }

            public Form mainForm;
            public string groupName;
            public string name;
            public string lblText;
            public string strSufix;
            public string hotkeyString;
            public RadialMenuCheckControl rmc;
            public bool isCheckable;
            public bool isMenuLink;
            public bool isUserAdded;
            public ShortCutOperation shortcutTool;
            public ModelDesigner.StreamLineTool streamLineTool;
            public ApplyCommand command;
            public ApplyCommand commandUnchecked;
            public GoToMenuCommand goToMenu;
            public RadialMenuUnit childMenu;

            public RadialMenuItem(Form mainForm, string groupName, string name, string lblText, RadialMenuCheckControl rmc, bool isCheckable,
                ShortCutOperation shortcutTool, ApplyCommand command, ApplyCommand commandUnchecked)
            {
                this.mainForm = mainForm;
                this.groupName = groupName;
                this.name = name;
                this.lblText = lblText;
                this.rmc = rmc;
                this.isCheckable = isCheckable;
                this.shortcutTool = shortcutTool;
                this.streamLineTool = shortcutTool as ModelDesigner.StreamLineTool;
                this.command = command;
                this.commandUnchecked = commandUnchecked;
            }

            public RadialMenuItem(Form mainForm, string groupName, string name, string lblText, RadialMenuCheckControl rmc, bool isCheckable,
                bool isMenuLink, ShortCutOperation shortcutTool, ApplyCommand command, ApplyCommand commandUnchecked,
                GoToMenuCommand goToMenu, RadialMenuUnit childMenu)
                : this(mainForm, groupName, name, lblText, rmc, isCheckable, shortcutTool, command, commandUnchecked)
            {
                this.isMenuLink = isMenuLink;
                this.goToMenu = goToMenu;
                this.childMenu = childMenu;
            }

            public string GetHotKeyString()
            {
                if (shortcutTool != null)
                    return shortcutTool.GetHotKeyString(false);
                return hotkeyString ?? "";
            }

            /// <summary>Runs the item: opens its menu, runs its tool, or its (un)check command.</summary>
            public void Fire()
            {
                if (childMenu != null && goToMenu != null)
                    goToMenu(childMenu, false);
                else if (shortcutTool != null)
                    shortcutTool.Execute();
                else if (isCheckable && rmc != null && rmc.IsChecked() && commandUnchecked != null)
                    commandUnchecked();
                else if (command != null)
                    command();
                else if (rmc != null)
                    rmc.OnItemClicked();
            }
        }
    }
}
