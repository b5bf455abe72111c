/*
 * Copies vertex positions from another mesh character onto the current one, blending each vertex
 * by its weight. While the operation is active, SetContent fills a list with the other meshes that
 * share at least one component of equal name and vertex count. Begin and OnCharacterChanged
 * rebuild that list, and Exit empties it. Clicking Apply finds the chosen source, collects the
 * current mesh's eligible components and records an undo step. It then blends positions index by
 * index, refreshes each mesh and its character's profile data, and sets change flags. Hidden
 * vertices and vertices with zero weight are never moved.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;



using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;

using dbg = System.Diagnostics.Debug;
using dbc = System.Diagnostics.Debugger;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Binds the operation to the vertex panel's import shape checkbox and control; every piece of
    /// UI it reads or writes lives on that control.
    /// </summary>
    public class ImportShapeOp : BaseModelingOperation
    {
        /// <summary>
        /// Resolved through the form chain on each access rather than cached, so it returns
        /// whatever list view importShapeCtrl holds at that moment.
        /// </summary>
        ListView characterListView
        {
            get 
            {
                return modelDesigner.mainForm.vertexModControl.importShapeCtrl.characterListView;
            }
        }
        /// <summary>
        /// Wires the Apply button once per instance; the list itself stays empty until SetContent
        /// runs while the operation is active.
        /// </summary>
        public ImportShapeOp(ModelDesigner modelDesigner)
            : base(modelDesigner, modelDesigner.mainForm.vertexModControl.cbxImportShape, modelDesigner.mainForm.vertexModControl.importShapeCtrl)
        {
            helpKeyString = "Topics\\Modeling\\Vertex Section\\Mesh Vertex\\Copy Shape.htm";
            gbxSettings = this.modelDesigner.mainForm.vertexModControl.importShapeCtrl.gbxMain;
            isNormalSleepMethod = false;
            constraintObjectSelectionToOneOnAtivated = true;

            modelDesigner.mainForm.vertexModControl.importShapeCtrl.btnApply.Click += new EventHandler(btnApply_Click);
        }
        void btnApply_Click(object sender, EventArgs e)
        {
            // Apply does nothing unless the current character is a mesh and a list row is
            // selected; only the first selected row is used.
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                if(characterListView.SelectedItems.Count>0)
                {
                    CharacterHolder importSource = null;
                    string nameImport = characterListView.SelectedItems[0].Text.Trim();
                    
                    // The source is looked up by its trimmed name, the same form shown in the
                    // list, and the first other mesh with a matching name is used.
                    foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if(ch.name.Trim()== nameImport && ch.isMeshObject && ch != modelDesigner.characterCurrent)
                        {
                            importSource = ch;
                            break;
                        }
                    }

                    if(importSource!=null)
                    {
                        // Collects target components that will change: enabled, not subdivided,
                        // with a same-named source component of equal vertex count, and holding at
                        // least one visible vertex of nonzero weight.
                        ArrayList ar_motifiedCmps = new ArrayList();
                        foreach (Component cmp in modelDesigner.characterCurrent.components)
                        {
                            if (!cmp.Disabled && !cmp.Subdivided)
                            {
                                foreach(Component refCmp in importSource.components)
                                {
                                    if(refCmp.Name==cmp.Name)
                                    {
                                        if(refCmp.totalNumVertexs!= cmp.totalNumVertexs)
                                        {
                                            // Every break in this block leaves the source loop, so
                                            // only the first source component with this name is
                                            // compared; a vertex count mismatch skips cmp
                                            // entirely.
                                            break;
                                        }

                                        bool hasVis = false;
                                        foreach(Vertex v in cmp.ar_Vertexs)
                                        {
                                            if (!v.IsHidden() && v.weight != 0f)
                                            {
                                                hasVis = true;
                                                break;
                                            }
                                        }

                                        if(!hasVis)
                                        {
                                            break;
                                        }

                                        // Each target component is visited once by the outer loop,
                                        // and this Contains check also keeps it from being listed
                                        // twice.
                                        if (ar_motifiedCmps.Contains(cmp))
                                        {
                                            break;
                                        }
                                        ar_motifiedCmps.Add(cmp);
                                        break;
                                    }
                                }
                            }
                        }

                        if (ar_motifiedCmps.Count > 0)
                        {
                            Cursor oldCursor = modelDesigner.mainForm.Cursor;
                            modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                            
                            ArrayList ar_validModifiedCharacters = new ArrayList();
                            ArrayList ar_temporaryPolygonGroups = new ArrayList();
                            ArrayList ar_modifiedObjects = new ArrayList();

                            // Builds three parallel lists that share one index per component: the
                            // component itself, a null polygon group entry, and the vertices that
                            // will move.
                            foreach (Component modifiedComponent in ar_motifiedCmps)
                            {
                                ArrayList ar_indices = new ArrayList();


                                foreach (Vertex meshVertex in modifiedComponent.ar_Vertexs)
                                {
                                    if (!meshVertex.IsHidden() && meshVertex.weight!=0)
                                    {
                                        ar_indices.Add(meshVertex);
                                    }
                                }


                                if (ar_indices.Count > 0)
                                {
                                    ar_validModifiedCharacters.Add(modifiedComponent);
                                    ar_temporaryPolygonGroups.Add(null);
                                    ar_modifiedObjects.Add(ar_indices);

                                }
                            }

                            if (ar_validModifiedCharacters.Count > 0)
                            {
                                // The undo record is created and confirmed before any vertex is
                                // moved, so any positions it reads from these components are still
                                // the pre-copy ones; polygonRetopoRewindDisabled is set in its
                                // flags.
                                ModelDesigner.UndoRedoManager.UndoRedoFlags urfFlags = new ModelDesigner.UndoRedoManager.UndoRedoFlags();
                                urfFlags.polygonRetopoRewindDisabled = true;
                                modelDesigner.undoRedoManager.CreateTemporaryVertexDeformRecord("Copy shape", ar_validModifiedCharacters, ar_temporaryPolygonGroups, ar_modifiedObjects, urfFlags);
                                modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                                foreach (Component modifiedComponent in ar_validModifiedCharacters)
                                {
                                    foreach (Component refCmp in importSource.components)
                                    {
                                        if (refCmp.Name == modifiedComponent.Name)
                                        {
                                            if (refCmp.totalNumVertexs != modifiedComponent.totalNumVertexs)
                                            {
                                                break;
                                            }

                                            // Vertices are paired purely by array index, which is
                                            // why the equal totalNumVertexs check is repeated just
                                            // above before indexing refCmp.
                                            for (int i = 0; i < modifiedComponent.totalNumVertexs; i++)
                                            {
                                                Vertex v = (Vertex)modifiedComponent.ar_Vertexs[i];
                                                if (!v.IsHidden() && v.weight != 0f)
                                                {
                                                    Vertex refVertex = (Vertex)refCmp.ar_Vertexs[i];

                                                    // Linear blend by weight. With weight 0.25, a
                                                    // current x of 4 and a source x of 8 give 0.75*4 +
                                                    // 0.25*8 = 5. A weight of 1 copies the source
                                                    // position exactly.
                                                    v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX = ((1f - v.weight) * v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX) + (v.weight * refVertex.component.ar_VertexGeometryInfos[refVertex.vertexIndexInArray].vPos_XXX);
                                                }
                                            }

                                            // UpdateMesh runs once per component, after all of its
                                            // positions have been written.
                                            modifiedComponent.UpdateMesh();
                                            break;
                                        }
                                    }

                                }

                                //한 캐릭터딩 발생할 수 있으므로 캐릭터 별.
                                ArrayList ar_alterdChartacers = new ArrayList();
                                // Reduces the components to their distinct owning characters so
                                // that ComputeProfileData runs once per character instead of once
                                // per component.
                                foreach (Component cmp in ar_validModifiedCharacters)
                                {
                                    if (!ar_alterdChartacers.Contains(cmp.characterHolder))
                                    {
                                        ar_alterdChartacers.Add(cmp.characterHolder);
                                    }
                                }

                                foreach (object cmpObj in ar_alterdChartacers)
                                {
                                    CharacterHolder mesh = (CharacterHolder)cmpObj;
                                    mesh.ComputeProfileData();
                                }



                                //변형 관련
                                modelDesigner.CharacterCurrent.changeFlags.transformed = true;
                                // Only flags are set here: the current character is marked as
                                // transformed and the selection as changed.
                                modelDesigner.changeFlags.selectionChanged = true;
                            }
                            modelDesigner.mainForm.Cursor = oldCursor;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// SetContent only fills the list while active is true; it runs after base.Begin, and the
        /// activation thread is put to sleep last.
        /// </summary>
        public override void Begin()
        {
            base.Begin();

            this.SetContent();
            this.PutActivationThreadToSleep();
        }
        /// <summary>
        /// Clears the list before base.Exit so that no stale candidates remain once the operation
        /// ends.
        /// </summary>
        public override void Exit()
        {
            characterListView.Items.Clear();

            base.Exit();
        }
        /// <summary>
        /// Rebuilds the candidate list for the new current character before the base handling runs.
        /// </summary>
        public override void OnCharacterChanged()
        { 
            SetContent();
            base.OnCharacterChanged();
        }
        /// <summary>
        /// A candidate qualifies when at least one of its components matches a current component in
        /// both name and vertex count; a match on name alone is not enough.
        /// </summary>
        void SetContent()
        {
            if (!active)
            {
                return;
            }

            characterListView.Items.Clear();
            if (modelDesigner.characterCurrent != null && modelDesigner.characterCurrent.isMeshObject)
            {
                ArrayList ar_items = new ArrayList();
                foreach(CharacterHolder meshCandi in modelDesigner.meshSplineCharacters)
                {
                    if (meshCandi.isMeshObject)
                    {
                        if (meshCandi != modelDesigner.characterCurrent)
                        {

                            bool isValid = false;
                            foreach(Component c in meshCandi.components)
                            {
                                foreach(Component cc in modelDesigner.characterCurrent.components)
                                {
                                    if(cc.Name==c.Name && cc.totalNumVertexs==c.totalNumVertexs)
                                    {
                                        isValid = true;
                                        break;
                                    }
                                }
                            }

                            if(isValid)
                            {
                                ar_items.Add(meshCandi.name.Trim());
                            }
                        }
                    }
                }
                // Names are sorted as plain strings; a list holding a single name is left as it
                // is.
                if(ar_items.Count>1)
                {
                    ar_items.Sort();
                }

                foreach(string chName in ar_items)
                {
                    ListViewItem lvi = new ListViewItem(chName);
                    // The face count, vertex count and size come from the first mesh whose trimmed
                    // name matches, so two meshes that share a name show the same figures.
                    foreach (CharacterHolder meshCandi in modelDesigner.meshSplineCharacters)
                    {
                        if (meshCandi.name.Trim() == chName.Trim())
                        {
                            lvi.SubItems.Add(meshCandi.NumFaces.ToString());
                            lvi.SubItems.Add(meshCandi.NumVertices.ToString());
                            lvi.SubItems.Add(meshCandi.SizeString);

                            break;
                        }
                    }

                    this.characterListView.Items.Add(lvi);
                }

                // Scrolls the first selected row into view, if any row is selected.
                if (this.characterListView.SelectedIndices.Count > 0)
                {
                    this.characterListView.EnsureVisible(this.characterListView.SelectedIndices[0]);
                }
            }
        }
    }
}
