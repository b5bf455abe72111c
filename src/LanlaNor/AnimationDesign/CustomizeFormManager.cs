using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Keeps the designer's open customize forms (the tool customize form and the radial menu
    /// customize form) and passes on to them what changes while they are open: tool contents,
    /// hotkeys, the key chart and the radial menus.
    /// </summary>
    public class CustomizeFormManager
    {
        public AnimationDesignGraphicWindow graphicWindow;
        public OperationCustomizeFormDerived operationCustomizeForm;
        public RadialMenuCustomizeFormDerived radialMenuCustomizeFormDerived;

        public CustomizeFormManager(AnimationDesignGraphicWindow graphicWindow)
        {
            this.graphicWindow = graphicWindow;
        }

        /// <summary>The composite tools changed: the open forms list the tools again.</summary>
        public void OnCompositeToolContentsChanged()
        {
            if (this.radialMenuCustomizeFormDerived != null)
                this.radialMenuCustomizeFormDerived.OnCompositeToolContentsChaned();
            if (this.operationCustomizeForm != null)
                this.operationCustomizeForm.OnToolContentsChanged();
        }

        /// <summary>A composite tool was added from the tool settings; it joins the open forms' lists.</summary>
        public void OnNewCompositeToolFromToolSettingsAdded()
        {
            OnCompositeToolContentsChanged();
        }

        /// <summary>Hotkeys were changed outside the forms: the open forms show the new keys.</summary>
        public void OnHotkeyChanged()
        {
            if (this.radialMenuCustomizeFormDerived != null)
                this.radialMenuCustomizeFormDerived.OnHotKeyChanged();
            if (this.operationCustomizeForm != null)
                this.operationCustomizeForm.OnToolContentsChanged();
        }

        /// <summary>The key chart layout changed: the tool form, which shows keys on it, is rebuilt.</summary>
        public void OnKeyChartChanged()
        {
            if (this.operationCustomizeForm != null)
                this.operationCustomizeForm.OnToolContentsChanged();
        }

        /// <summary>The radial menus were replaced (imported): the open radial form lists their items again.</summary>
        public void OnRadialMenuContentsChaned()
        {
            if (this.radialMenuCustomizeFormDerived != null)
                this.radialMenuCustomizeFormDerived.OnStreamlineToolContentsChaned();
        }

        /// <summary>
        /// User tool window settings can be imported only while no composite tool, stream line
        /// tool or radial menu customize form is open, since they edit the tools being replaced.
        /// </summary>
        public bool CanImportUserToolWindowSettings()
        {
            if (this.radialMenuCustomizeFormDerived != null && !this.radialMenuCustomizeFormDerived.IsDisposed)
                return false;
            foreach (Form form in Application.OpenForms)
            {
                if (form is StreamLineToolsCustomizeForm || form is RadialMenuCustomizeForm)
                    return false;
            }
            return true;
        }
    }
}
