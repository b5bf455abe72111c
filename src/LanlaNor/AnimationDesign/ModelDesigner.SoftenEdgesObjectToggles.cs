using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Edge smoothing, mesh symmetry info, empty meshes, floor placement and the object pose offset.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        /// <summary>Softens the given edges of each selected editable mesh (all of them with allEdges), as one undoable step.</summary>
        private void SoftenEdges(bool allEdges, string description)
        {
            if (UIProcessBlocked || characterCurrent == null || !characterCurrent.isMeshObject) return;
            ArrayList meshes = SelectedEditableMeshes();
            if (meshes.Count == 0) return;
            undoRedoManager.CreateTemperary(description, null, meshes);
            bool changed = false;
            foreach (Component mesh in meshes)
            {
                ArrayList edges = new ArrayList();
                foreach (Edge e in mesh.ar_Edges)
                {
                    if (e != null && (allEdges || e.selected)) edges.Add(e);
                }
                if (edges.Count == 0) continue;
                BaseComponent.SoftenEdges(mesh, edges);
                mesh.meshNotUpdated = true;
                mesh.UpdateMesh();
                changed = true;
            }
            if (changed) undoRedoManager.ConfirmTemperaryKey();
            else undoRedoManager.UnconfirmTemperaryKey();
            graphicWindow.UpdateAllViews();
        }

        private void SoftenSelectedEdges() { SoftenEdges(false, "Soften edges"); }
        private void SmoothAll() { SoftenEdges(true, "Smooth all"); }

        /// <summary>The selected editable meshes forget their symmetry axis.</summary>
        private void RemoveSymmetryInfo()
        {
            if (UIProcessBlocked) return;
            foreach (Component mesh in SelectedEditableMeshes())
            {
                mesh.symmetryAxis = -1;
                mesh.changeFlags.modifiedPersist = true;
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>In mesh mode, selects the meshes of the selected objects that have no faces.</summary>
        private void SelectEmptyMeshes()
        {
            if (UIProcessBlocked) return;
            undoRedoManager.CreateComponentSelectionKey();
            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    c.selected = c.NumFaces == 0;
                }
            }
            if (currentObjectMode != ObjectMode.component)
            {
                CurrentObjectMode = ObjectMode.component;
            }
            changeFlags.selectionChanged = true;
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Moves each selected object up or down so its lowest point rests on the floor grid (y = 0).</summary>
        private void PlaceOnFloorGrid()
        {
            ResetSelectedCharacters("Place on floor grid", delegate (CharacterHolder ch)
            {
                ch.UpdateFrameRenderingData();
                bool any = false;
                float minY = float.MaxValue;
                foreach (Component c in ch.components)
                {
                    if (c.Disabled) continue;
                    foreach (Vertex v in c.ar_Vertexs)
                    {
                        if (v == null) continue;
                        minY = System.Math.Min(minY, GetWorldPosition(v).Y);
                        any = true;
                    }
                }
                if (!any) return false;
                Matrix m = ch.character.BaseMatrix;
                m.M42 -= minY;
                ch.character.BaseMatrix = m;
                return true;
            });
        }

        /// <summary>Records the placement of the current object as the object pose offset.</summary>
        private void RecordObjectPoseOffset()
        {
            if (UIProcessBlocked || characterCurrent == null || characterCurrent.character == null) return;
            SetRefObjectPoseOffset(new ReferenceMatrix(characterCurrent.character.BaseMatrix), characterCurrent.character.VScale);
            graphicWindow.UpdateAllViews();
        }

        /// <summary>Turns automatic subdivision creases on or off for the selected mesh objects; the crease settings are applied again.</summary>
        private void toggleObjectAutoSubdCrease()
        {
            if (UIProcessBlocked) return;
            foreach (CharacterHolder ch in AllSelectedEditableMeshCharacters)
            {
                ch.autoSubdCrease = !ch.autoSubdCrease;
                ch.changeFlags.edgeSubdCreaseSettingChanged = true;
                ch.modified = true;
            }
            graphicWindow.UpdateAllViews();
        }

        /// <summary>MatCap (environment map) on the selected objects on or off: an object without one gets the selected MatCap.</summary>
        private void ToggleEnvMapEnabledOnCharacters()
        {
            if (UIProcessBlocked) return;
            ToggleEnvMapEnabledOnCharacters(AllSelectedCharacters);
        }

        /// <summary>MatCap on the given objects on or off (the Scene Explorer's Render Options give a node's objects).</summary>
        private void ToggleEnvMapEnabledOnCharacters(IEnumerable holders)
        {
            Character.EnvMapUnit unit = Character.selectedEnvMapUnit ?? Character.defaultEnvMapUnit;
            foreach (CharacterHolder ch in holders)
            {
                if (ch.character == null) continue;
                ch.character.assignedEnvMapUnit = ch.character.assignedEnvMapUnit != null ? null : unit;
            }
            graphicWindow.UpdateAllViews();
        }
    }
}
