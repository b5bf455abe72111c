namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StreamLineEngine
        {
            /// <summary>
            /// Opens the StreamLine tool settings dialog with tool as the one to select; the dialog
            /// saves, exports and imports through the designer's settings file handler.
            /// </summary>
            public void ShowCustomizeForm(StreamLineTool tool)
            {
                StreamLineToolsCustomizeFormDerived form = new StreamLineToolsCustomizeFormDerived(modelDesigner, null);
                if (tool != null)
                {
                    form.SelectToolOnOpen(tool);
                }
                form.saveStreamlineToolSettings = modelDesigner.SaveStreamLineToolSettings;
                // New names and keys show in the other open customize forms.
                form.onToolNameChanged = delegate { modelDesigner.graphicWindow.customizeFormManager.OnHotkeyChanged(); };
                modelDesigner.graphicWindow.ShowDialog(form);
            }

            private partial class StreamLineToolsCustomizeFormDerived
            {
                /// <summary>The tool to select when the dialog opens.</summary>
                public void SelectToolOnOpen(StreamLineTool tool)
                {
                    toolSavedOnExit = tool;
                }
            }
        }

        /// <summary>Opens the StreamLine tool settings dialog for t (a StreamLine tool, or null).</summary>
        public void CustomizeStreamLineTool(ITool t)
        {
            streamLineEngine.ShowCustomizeForm(t as StreamLineTool);
        }

        /// <summary>
        /// The settings dialog's save handler: with save, the settings are written to fileName
        /// (export); with load, fileName is applied and then kept as the user's settings (import);
        /// otherwise the user's settings file is written.
        /// </summary>
        private void SaveStreamLineToolSettings(string fileName, bool save, bool load)
        {
            if (save && fileName != null)
            {
                SaveStreamLineToolCustomSettings(fileName);
                return;
            }
            if (load && fileName != null)
            {
                ApplyCustomSettingsAfterRadialMenuSetup(ApplyStreamLineToolCustomSettings(fileName));
            }
            SaveStreamLineToolCustomSettings(null);
        }
    }
}
