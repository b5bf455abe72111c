using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Scene level commands: a new scene, tool defaults, the settings folder and mirror instances.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>
        /// Empties the scene: the open tool closes, every object leaves with its materials, the
        /// undo history is cleared and the scene has no file any more. When the scene (an object
        /// added or marked modified) or an object's mesh was changed since it was last saved or
        /// opened, the user confirms first.
        /// </summary>
        private void NewScene()
        {
            NewScene(true);
        }

        /// <summary>
        /// As NewScene(); without warning (a scene opened with the load scene warning disabled)
        /// unsaved changes are dropped unasked. With Clear viewport layout on New Scene the
        /// layouts forget their views (Reset Layout).
        /// </summary>
        private void NewScene(bool warning)
        {
            if (UIProcessBlocked) return;
            if (warning && this.SceneHasUnsavedChanges && MessageBox.Show(mainForm, "The scene has changes that were not saved. Clear the scene anyway?",
                    AbstractGraphicWindow.ProdName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            if (this.currentOperation != null)
            {
                this.CloseCurrentOperation();
            }
            this.RemoveObject(this.meshSplineCharacters.Clone() as ArrayList, this.instanceCharacters.Clone() as ArrayList,
                this.latticeCharacters.Clone() as ArrayList, this.guidlineCharacters.Clone() as ArrayList);
            this.RemoveObject(this.cameraCharacters.Clone() as ArrayList);
            ((SceneExplorerControlDerived)this.sceneExplorerControl).ClearObjectGroups();
            this.materialLibraryControl.DeleteUnusedMaterials();
            this.characterCurrent = null;
            this.undoRedoManager.Clear();
            this.SceneModified = false;
            this.sceneIO.currentSceneFileName = null;
            this.CurrentObjectMode = ObjectMode.body;
            if (this.ClearViewportLayoutOnNewScene)
            {
                this.mainForm.ClearLayoutHistry();
            }
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// True when the scene (an object added or marked modified) or an object's mesh was
        /// changed since it was last saved or opened.
        /// </summary>
        public bool SceneHasUnsavedChanges
        {
            get
            {
                ArrayList all = this.AllCharacters;
                bool modified = this.SceneModified && all.Count > 0;
                foreach (CharacterHolder ch in all)
                {
                    if (ch.changeFlags.modified) { modified = true; break; }
                }
                return modified;
            }
        }

        /// <summary>Stores the current settings of every tool as its defaults.</summary>
        private void SavePrimitiveSettingsAsDefault()
        {
            foreach (object o in this.visualTools)
            {
                BaseModelingOperation op = o as BaseModelingOperation;
                if (op != null)
                {
                    op.SavePrimitiveSettingsAsDefault();
                }
            }
        }

        /// <summary>
        /// Opens the folder of the user settings in the file browser, or tells why it cannot. The
        /// setting files are named with the folder path and a backslash; where a backslash is no
        /// separator (Mono) they stand in the folder that holds that path.
        /// </summary>
        private void OpenUserSettingsFolder()
        {
            AnimationDesignGraphicWindow.OpenInWin(System.IO.Path.GetDirectoryName(AnimationDesignForm.GetCustomSettinsFolderPath() + @"\"));
        }

        /// <summary>Re-derives the mirror instances of the selected objects (or the selected mirror instances).</summary>
        private void UpdateMirrorInstance()
        {
            this.UpdateMirrorInstance(this.AllSelectedCharacters, false);
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Re-derives every mirror instance in the list or made from an object in it.
        /// realTimeOnly leaves them alone unless mirror instances follow in real time.
        /// </summary>
        public void UpdateMirrorInstance(ArrayList characters, bool realTimeOnly)
        {
            if (realTimeOnly && !this.UpdateMirrorInstancesInRealTime)
            {
                return;
            }
            foreach (CharacterHolder inst in this.instanceCharacters)
            {
                if (inst.instanceMirrorMatrixInCreation == null) continue;
                if (characters.Contains(inst) || characters.Contains(inst.directInstanceSourceCharacterHolder))
                {
                    CharacterHolder.UpdateMirrorInstancePosition(inst);
                }
            }
        }
    }
}
