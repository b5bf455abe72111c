using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// What the graphic window tells the designer (settings changed, side processes, layout), and
    /// the subdivision steps of the designer's commands.
    /// </summary>
    public partial class ModelDesigner : IVertexSelector
    {
        #region state the graphic window reads

        /// <summary>True while an edit is under way: its temporary undo key is not confirmed yet.</summary>
        public bool OperationHanging
        {
            get { return this.undoRedoManager.HasTemperaryRecord; }
        }

        /// <summary>Smart tips stay hidden while an edit or a manipulator drag is under way.</summary>
        public bool SmartTipsSystemShowSuppressed
        {
            get { return this.OperationHanging || this.transformManager.gizmoActivated; }
        }

        /// <summary>The designer's busy state, which here does not include the light manager.</summary>
        public bool UIProcessBlockedExcludingLighManagerState
        {
            get { return this.UIProcessBlocked; }
        }

        #endregion

        #region notifications passed to the current tool

        public void OnSideProcessStart() { if (this.currentOperation != null) this.currentOperation.OnSideProcessStart(); }
        public void OnSideProcessStage() { if (this.currentOperation != null) this.currentOperation.OnSideProcessStage(); }
        public void OnSideProcessCancel() { if (this.currentOperation != null) this.currentOperation.OnSideProcessCancel(); }
        public void OnSideProcessCanceled() { if (this.currentOperation != null) this.currentOperation.OnSideProcessCanceled(); }

        /// <summary>The unit settings changed: the current tool shows its values in the new unit.</summary>
        public void OnUnitSettingChanged()
        {
            if (this.currentOperation != null) this.currentOperation.OnUnitSettingChanged();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>The preferences were applied: the current tool takes them, and the views are redrawn.</summary>
        public void OnPreferenceChanged()
        {
            if (this.currentOperation != null) this.currentOperation.OnPreferenceCustomized();
            this.OnRenderOptionChanged();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>A view changed (camera or layout): the current tool recomputes what it shows on screen.</summary>
        public void OnViewChanged()
        {
            if (this.currentOperation != null) this.currentOperation.OnViewChanged();
        }

        public void OnViewportLayoutChanged()
        {
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                ch.updatePolyScrRectRequired = true;
            }
            this.OnViewChanged();
        }

        /// <summary>A bone's symmetry setting changed: the current tool sees a changed object.</summary>
        public void OnCharacterFrameSymmetryChanged()
        {
            if (this.currentOperation != null) this.currentOperation.OnCharacterChanged();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>A modal front operation closed: the selection and views are refreshed.</summary>
        public void OnFrontOperationClosed()
        {
            this.changeFlags.selectionChanged = true;
            this.graphicWindow.UpdateAllViews();
        }

        #endregion

        #region startup

        /// <summary>
        /// Runs once the preferences are applied at startup: the marquee style follows the saved
        /// default, and the menu checks follow the settings they stand for.
        /// </summary>
        public void OnApplicationStartup()
        {
            if (this.IsLassoDefaultSelectionStyle)
            {
                this.SetLassoSelection();
            }
            else
            {
                this.SetSquareSelection();
            }
            this.mainForm.mnuSymmetryEnabled.Checked = this.mainForm.modellingControlBottomBar.cbxSymmetry.Checked;
            this.mainForm.mnuSelectionMode.Checked = this.mainForm.modellingControlBottomBar.cbxSelectionMode.Checked;
            this.mainForm.mnuAntiAliasEnabled.Checked = this.graphicWindow.AntiAliasEnabled;
            this.mainForm.mnuFogEnabled.Checked = this.graphicWindow.FogEnabled;
            this.mainForm.mnuFreezeMatCapAngle.Checked = this.graphicWindow.EnvMapFrozen;
            this.mainForm.mnuUsingShoulderStyleEdgeExtrusion.Checked = this.extrudeEdgeOp.shoulderStyleExtusion;
            this.SetObjectModeMenuChecks();
            this.SetCrossingSelection(this.mainForm.barcbxSelectionBorderStyle.Checked);
        }

        /// <summary>Clears the change flags of every object, so what startup loaded does not count as an edit.</summary>
        public void RefreshChangeFlags()
        {
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                ch.changeFlags.Clear();
                ch.changeFlags.modifiedPersist = false;
            }
            this.changeFlags.selectionChanged = true;
        }

        /// <summary>The composite tools were loaded or changed: the radial menus list them anew.</summary>
        public void PopulateCompositeToolContents()
        {
            this.radialMenuManager.UpdateOnCompositeToolContentsChanged();
        }

        #endregion

        #region settings

        /// <summary>Adds the settings of every tool and the File Format Options to the preference data set, as each saves them.</summary>
        public void RetrieveModelingSettings(DataSet ds)
        {
            foreach (object o in this.visualTools)
            {
                BaseModelingOperation op = o as BaseModelingOperation;
                if (op != null)
                {
                    op.SavePrimitiveSettings(ds);
                }
            }
            this.sceneIO.RetrieveFileFormatSettings_Specific(ds);
        }

        #endregion

        #region subdivision

        public void OnInfoSubDivisionObject(string description, int level)
        {
            this.OnInfoSubDivisionObject(description, level, null, false);
        }

        /// <summary>
        /// Subdivides the enabled meshes of the selected editable objects to level as one undoable
        /// step; levels holds a level per base mesh (keyed by the mesh or its hash code) that
        /// replaces level. A level below 1 removes the subdivision. When the subdivided meshes
        /// would have more polygons than Preference's warning amount (0: no warning), the user is
        /// asked first.
        /// </summary>
        public void OnInfoSubDivisionObject(string description, int level, Hashtable levels, bool levelsPerMesh)
        {
            ArrayList holders = this.AllSelectedEditableMeshCharacters;
            if (holders.Count == 0)
            {
                return;
            }
            long numPolys = 0;
            foreach (CharacterHolder ch in holders)
            {
                foreach (Component c in ch.components)
                {
                    int l = SubdivisionLevelOf(c, level, levels);
                    // each polygon corner makes a quad at level 1, each quad four at the next levels
                    for (int p = 0; l > 0 && p < c.baseMeshComponent.totalNumPolys; p++)
                    {
                        numPolys += c.baseMeshComponent.ar_PolyVertexInfos[p].numVertexs_XXX * (long)Math.Pow(4, l - 1);
                    }
                }
            }
            if (MaxSubdPolyNumber > 0 && numPolys > MaxSubdPolyNumber && MessageBox.Show("The subdivision makes " + numPolys + " polygons, more than the "
                + MaxSubdPolyNumber + " set in Preference > General. Subdivide anyway?", "Subdivision", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }
            this.undoRedoManager.CreateTemperary(description, null, holders);
            this.undoRedoManager.ConfirmTemperaryKey();
            foreach (CharacterHolder ch in holders)
            {
                foreach (Component c in new ArrayList(ch.components))
                {
                    if (c.Disabled) continue;
                    Component.SubDivideComponent(c, SubdivisionLevelOf(c, level, levels));
                }
                ch.changeFlags.transformed = true;
                ch.updatePolyScrRectRequired = true;
            }
            this.changeFlags.selectionChanged = true;
        }

        /// <summary>The level an enabled mesh gets: its own in levels, else level (0 for a disabled one).</summary>
        private static int SubdivisionLevelOf(Component c, int level, Hashtable levels)
        {
            if (c.Disabled) return 0;
            int l = level;
            if (levels != null)
            {
                Component baseMesh = c.baseMeshComponent;
                if (levels.ContainsKey(baseMesh)) l = (int)levels[baseMesh];
                else if (levels.ContainsKey(baseMesh.GetHashCode())) l = (int)levels[baseMesh.GetHashCode()];
            }
            return System.Math.Max(0, l);
        }

        /// <summary>
        /// Subdivision on or off for the selected editable meshes: shown subdivided meshes go back
        /// to their base mesh, keeping their level for the next toggle; otherwise each comes back
        /// at its kept level (or the preset level).
        /// </summary>
        private void ToggleSubdivision()
        {
            if (UIProcessBlocked) return;
            bool anySubdivided = false;
            foreach (CharacterHolder ch in this.AllSelectedEditableMeshCharacters)
            {
                foreach (Component c in ch.components)
                {
                    if (c != c.baseMeshComponent)
                    {
                        anySubdivided = true;
                        c.baseMeshComponent.subdToggleLevel = c.subdivisionLevel;
                    }
                }
            }
            if (anySubdivided)
            {
                this.OnInfoSubDivisionObject("Desubdivision", 0);
                this.graphicWindow.UpdateAllViews();
            }
            else
            {
                this.TurnOnSubdivisionCore();
            }
        }

        /// <summary>
        /// Rebuilds the subdivision of every subdivided mesh of the scene at its level, after a
        /// subdivision setting (smoothing or crease spacing) changed.
        /// </summary>
        public void RefreshObjectSubdivision(bool smoothingChanged, Hashtable evenSpacingSubdCrease)
        {
            foreach (CharacterHolder ch in this.AllModelCharacters)
            {
                bool changed = false;
                foreach (Component c in new ArrayList(ch.components))
                {
                    Component baseMesh = c.baseMeshComponent;
                    if (c == baseMesh) continue;
                    Component.SubDivideComponent(c, c.subdivisionLevel);
                    changed = true;
                }
                if (changed)
                {
                    ch.changeFlags.transformed = true;
                }
            }
            this.graphicWindow.UpdateAllViews();
        }

        #endregion
    }
}
