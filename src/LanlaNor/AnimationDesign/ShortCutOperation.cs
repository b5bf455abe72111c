using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Root of every tool and command of the designer: its names and group, its hotkeys and mouse
    /// button (current and original), its enabled and smart tips state, the menus and radial check
    /// item that show its hotkey, and the Execute / OnHotKeyChanged hooks the tools override.
    /// </summary>
    public class ShortCutOperation : ITool
    {
        /// <summary>Colours of the tool groups in the customize list.</summary>
        public static Color CommonGroupColor = Color.FromArgb(64, 64, 64);
        public static Color CommonModelingPolygonColor = Color.FromArgb(0, 64, 128);
        public static Color CommonModelingEdgeColor = Color.FromArgb(0, 96, 64);
        /// <summary>The modifier operation that makes a tool run its redirect function instead.</summary>
        public static ShortCutOperation redirectOperation;

        protected AnimationDesignGraphicWindow oz;
        protected KeyboardControler keyboardControler;

        public string toolName = "";
        /// <summary>The internal name given by the tool, and the one the user set (radial menus, user tools).</summary>
        public string toolNameInternalOriginal;
        public string toolNameInternalSet;
        /// <summary>Internal name: the user's name when set, else the tool's own, else the tool name.</summary>
        public string toolNameInternal
        {
            get { return toolNameInternalSet ?? toolNameInternalOriginal ?? toolName; }
            set { toolNameInternalOriginal = value; toolNameInternalSet = value; }
        }
        /// <summary>The user-set internal name as stored in the settings.</summary>
        public string toolNameInternalSet2
        {
            get { return toolNameInternal; }
            set { toolNameInternalSet = value; }
        }
        public string toolShortName;
        public string idName;
        public string groupName = "";
        public string secondGroupName;
        public Color groupColor = CommonGroupColor;
        public string description = "";
        public string helpKeyString;

        public ArrayList hotKeys = new ArrayList();
        public ArrayList hotKeysOriginal = new ArrayList();
        public int maxHotKeys = 4;
        public bool hotKeyCanBeCustomized = true;
        public bool isHotKeyCustomizedNotRecommended;
        public bool canActivateWithZeroKey;
        public MouseButtons mouseButton = MouseButtons.None;
        public MouseButtons mouseButtonOriginal = MouseButtons.None;
        public bool mouseButtonCanBeCustomized;
        public bool usingMouseButton;
        public bool usingMouseScroll;

        public bool enabled = true;
        public bool canbeUserDisable = true;
        public bool canShowOnSmartTips;
        public bool canNeverShowOnSmartTips;
        public bool canShowInCustomizeList = true;
        public bool executable = true;
        public bool canExecuteUnconditionally;
        public bool canNotBeExecutedByKey;
        public bool excludedToStreamLineToolCommandMapping;
        public bool hasRedirectFunction;
        /// <summary>Set on tools that also run on the StreamLine exit command.</summary>
        public bool isOnStreamLineExitCommandTool;
        /// <summary>For commands that take parameters: the fields they read, and a sample input.</summary>
        public string strInputParamFormat;
        public string strInputParamSample;

        public bool isCompositeTool;
        public bool isStreamLineTool;
        public bool isRadialMenuUnit;
        public bool isUserAdded;

        /// <summary>Menu items and bar items whose caption shows this tool's hotkey.</summary>
        public ArrayList relatedMenus;
        public ArrayList relatedBarItems;
        /// <summary>The radial menu check item bound to this tool, if any.</summary>
        public RadialMenuUnit.RadialMenuCheckControl rmc;
        /// <summary>The tools (stream line tools, radial menus) that stand for this tool.</summary>
        public ShortCutOperation representingOperation;
        public ArrayList representingOperations;

        Label toolNameLabel;
        Label hotkeysLabel;
        ArrayList savedHotKeys;
        MouseButtons savedMouseButton;
        bool savedEnabled;
        bool savedCanShowOnSmartTips;
        bool statesSaved;

        public ShortCutOperation(AnimationDesignGraphicWindow graphicWindow, KeyboardControler keyboardControler)
        {
            this.oz = graphicWindow;
            this.keyboardControler = keyboardControler;
        }

        /// <summary>The key state is taken from the window's form once the form exists.</summary>
        public ShortCutOperation(AnimationDesignGraphicWindow graphicWindow)
            : this(graphicWindow, null)
        {
        }

        KeyboardControler KeyState
        {
            get
            {
                if (keyboardControler == null && oz != null && oz.mainForm is AnimationDesignForm)
                    keyboardControler = ((AnimationDesignForm)oz.mainForm).keyboardControler;
                return keyboardControler;
            }
        }

        #region hotkeys

        /// <summary>
        /// Sets the enabled and smart tips state and the default keys, which become both the
        /// current and the original keys.
        /// </summary>
        public virtual void InitializeHotKeys(bool bActualKey, bool bLocationSpecific, params Keys[] keys)
        {
            this.enabled = bActualKey;
            this.canShowOnSmartTips = bLocationSpecific;
            hotKeys = new ArrayList();
            if (keys != null)
                hotKeys.AddRange(keys);
            hotKeysOriginal = new ArrayList(hotKeys);
            mouseButtonOriginal = mouseButton;
            OnHotKeyChanged();
        }

        /// <summary>Called whenever the hotkeys change; shows the new keys on the tool's labels.</summary>
        protected virtual void OnHotKeyChanged()
        {
            if (hotkeysLabel != null)
                hotkeysLabel.Text = GetHotKeyString(true);
            if (toolNameLabel != null)
                toolNameLabel.Text = GetToolDisplayText();
        }

        public void ResetHotKeys()
        {
            SetHotKeys(new ArrayList(hotKeysOriginal));
            SetMouseButtons(mouseButtonOriginal);
        }

        public ArrayList GetOriginalHotKeys() { return hotKeysOriginal; }
        public ArrayList GetHotKeys() { return hotKeys; }

        public virtual void SetHotKeys(ArrayList hotKeysNew)
        {
            hotKeys = hotKeysNew != null ? new ArrayList(hotKeysNew) : new ArrayList();
            OnHotKeyChanged();
        }

        public int GetMaxNumHotKeys() { return maxHotKeys; }
        public bool CanHotKeyBeCustomized() { return hotKeyCanBeCustomized; }
        public bool IsHotKeyCustomizedNotRecommended() { return isHotKeyCustomizedNotRecommended; }
        public bool CanActivateWithZeroKey() { return canActivateWithZeroKey; }

        static string KeysToString(ArrayList keys, MouseButtons button, bool withMouseButton)
        {
            string s = "";
            if (keys != null)
            {
                foreach (object key in keys)
                {
                    if (s.Length > 0)
                        s += " + ";
                    s += KeyboardControler.GetKeyShortName((Keys)key);
                }
            }
            if (withMouseButton && button != MouseButtons.None)
                s += (s.Length > 0 ? " + " : "") + GetMousetButtonShortName(button);
            return s;
        }

        /// <summary>The hotkeys as text, e.g. "Ctrl + Z"; in brackets when bracketed is set.</summary>
        public string GetHotKeyString(bool bracketed)
        {
            return GetHotKeyString(bracketed, usingMouseButton);
        }

        public string GetHotKeyString(bool bracketed, bool withMouseButton)
        {
            string s = KeysToString(hotKeys, mouseButton, withMouseButton);
            if (bracketed && s.Length > 0)
                s = "(" + s + ")";
            return s;
        }

        public string GetHotKeyString() { return GetHotKeyString(false); }
        public string GetOriginalHotKeyString() { return KeysToString(hotKeysOriginal, mouseButtonOriginal, usingMouseButton); }

        public static string GetMousetButtonShortName(MouseButtons button)
        {
            switch (button)
            {
                case MouseButtons.Left: return "LMB";
                case MouseButtons.Middle: return "MMB";
                case MouseButtons.Right: return "RMB";
                case MouseButtons.XButton1: return "XB1";
                case MouseButtons.XButton2: return "XB2";
            }
            return "None";
        }

        /// <summary>True when exactly this tool's hotkeys are held (none more, none less).</summary>
        public virtual bool KeyMatched()
        {
            return HotKeysHeldWith(null);
        }

        /// <summary>True when exactly this tool's hotkeys and the redirect modifier's (redirectOperation) are held.</summary>
        public bool RedirectKeyMatched()
        {
            return redirectOperation != null && HotKeysHeldWith(redirectOperation.hotKeys);
        }

        /// <summary>True when exactly this tool's hotkeys, and the other keys given, are held (none more, none less).</summary>
        private bool HotKeysHeldWith(ArrayList otherKeys)
        {
            KeyboardControler keys = KeyState;
            if (keys == null || hotKeys == null || hotKeys.Count == 0)
                return false;
            if (keys.arPressedDownKeys.Count != hotKeys.Count + (otherKeys == null ? 0 : otherKeys.Count))
                return false;
            foreach (Keys key in hotKeys)
            {
                if (!keys.IsKeyDown(key))
                    return false;
            }
            if (otherKeys != null)
            {
                foreach (Keys key in otherKeys)
                {
                    if (!keys.IsKeyDown(key))
                        return false;
                }
            }
            return true;
        }

        #endregion hotkeys

        #region mouse

        public MouseButtons GetOriginalMouseButton() { return mouseButtonOriginal; }
        public MouseButtons GetMouseButton() { return mouseButton; }

        public virtual void SetMouseButtons(MouseButtons mouseButton)
        {
            this.mouseButton = mouseButton;
            OnHotKeyChanged();
        }

        public bool CanMouseButtonBeCustomized() { return mouseButtonCanBeCustomized; }
        public bool UsingMouseButton() { return usingMouseButton; }
        public bool UsingMouseScroll() { return usingMouseScroll; }
        public bool IsMouseButtonUndifined() { return usingMouseButton && mouseButton == MouseButtons.None; }

        #endregion mouse

        #region names and state

        public string GetGroupName() { return groupName; }
        public Color GetGroupColor() { return groupColor; }

        /// <summary>The id is the internal name unless one was given, so it survives display renames.</summary>
        public string GetToolIDName()
        {
            if (idName != null)
                return idName;
            return toolNameInternalOriginal ?? toolName;
        }

        public string GetToolName() { return toolNameInternal; }
        public virtual string GetToolDisplayText() { return toolName; }
        public string GetToolShortName() { return toolShortName != null ? toolShortName : toolName; }
        public string GetDescription() { return description; }
        public virtual string GetElementTypeString() { return ""; }

        public void SetLabelColor(Color color, Color foreColor)
        {
            foreach (Label label in new Label[] { toolNameLabel, hotkeysLabel })
            {
                if (label != null)
                {
                    label.BackColor = color;
                    label.ForeColor = foreColor;
                }
            }
        }

        public Label GetToolNameLabel()
        {
            if (toolNameLabel == null)
                toolNameLabel = new Label { Text = GetToolDisplayText(), AutoSize = true };
            return toolNameLabel;
        }

        public Label GetHotkeysLabel()
        {
            if (hotkeysLabel == null)
                hotkeysLabel = new Label { Text = GetHotKeyString(true), AutoSize = true };
            return hotkeysLabel;
        }

        public bool CanShowInCustomizeList() { return canShowInCustomizeList; }
        public bool CanShowOnSmartTips() { return canShowOnSmartTips && !canNeverShowOnSmartTips; }
        public bool CanNeverShowOnSmartTips() { return canNeverShowOnSmartTips; }
        public void SetShowOnSmartTipsStatus(bool canShowOnSmartTips) { this.canShowOnSmartTips = canShowOnSmartTips; }
        public bool IsEnabled() { return enabled; }
        public bool EnableStatusCanBeCustomized() { return canbeUserDisable; }
        public void SetEnabledStatus(bool enabled) { this.enabled = enabled; }
        public bool HasRedirectFunction() { return hasRedirectFunction; }
        public bool Executable() { return executable && enabled; }
        public bool ExcludedToStreamLineToolCommandMapping() { return excludedToStreamLineToolCommandMapping; }

        /// <summary>The base matches every mode; tools tied to a mode override it.</summary>
        public virtual bool ModeMatched() { return true; }

        #endregion names and state

        #region saved states

        public virtual void SaveCurrentStates()
        {
            savedHotKeys = new ArrayList(hotKeys);
            savedMouseButton = mouseButton;
            savedEnabled = enabled;
            savedCanShowOnSmartTips = canShowOnSmartTips;
            statesSaved = true;
        }

        public virtual void ClearSavedStates()
        {
            savedHotKeys = null;
            statesSaved = false;
        }

        public virtual void RestoreFromSaveStates()
        {
            if (!statesSaved)
                return;
            enabled = savedEnabled;
            canShowOnSmartTips = savedCanShowOnSmartTips;
            mouseButton = savedMouseButton;
            SetHotKeys(savedHotKeys);
        }

        #endregion saved states

        #region execution

        /// <summary>
        /// Runs the command. The overrides do their work and then call the base, which has nothing
        /// more to do here.
        /// </summary>
        public virtual void Execute()
        {
        }

        /// <summary>The work run while the redirect modifier is held; as with Execute, the overrides call the base, which has nothing more to do.</summary>
        public virtual void ExecuteRedirect()
        {
        }

        #endregion execution
    }
}
