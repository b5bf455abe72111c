/*
 * Finds the components tied together by barycentric surface bindings among the selected
 * editable-mesh characters, then either re-fits them to their surfaces or cuts the bindings, with
 * undo support in both cases. A binding has two sides: a surface component keeps a face-binding
 * table keyed by the components attached to it, and each attached component points back through
 * its vertex-binding component and its own binding data. Both methods collect affected components
 * along with their character holders and group them per holder, in the parallel lists the undo
 * manager takes. They then create an undo key before changing anything. UpdateSurfaceDeform then
 * moves the attached vertices and redraws the views. RemoveSurfaceDeformBinding instead walks the
 * same bindings a second time and clears both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Collections;
using LanlaNor;
using System.Windows.Forms;


namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Stateless helpers; every method works only on the ModelDesigner passed in and the components
    /// it reaches.
    /// </summary>
    class CommandUtil
    {
        /// <summary>
        /// Re-fits every attached component linked to the selected characters onto the surface it
        /// is bound to, and records one "Update surface deform" undo step covering all vertices
        /// that move.
        /// </summary>
        public static void UpdateSurfaceDeform(ModelDesigner modelDesigner)
        {
            // Two lists filled side by side: the components to re-fit, and each distinct holder
            // that owns one of them.
            ArrayList tempCharacterClass = new ArrayList();
            ArrayList tempComponent = new ArrayList();

            // Partners may belong to unselected characters; they are still processed if their
            // character is editable.
            ArrayList editableMeshCharacters = modelDesigner.AllEditableMeshCharacters;

            foreach(CharacterHolder ch in modelDesigner.AllSelectedEditableMeshCharacters)
            {
                foreach(Component com in ch.components)
                {
                    // Work is done on the base mesh, because the binding tables and links are
                    // stored there and not on subdivision levels.
                    Component baseComponent = (Component)com.baseMeshComponent;
                    if (baseComponent.baseMeshComponent.tb_FaceBaryBindingInfo!=null)
                    {
                        // Each key is a component attached to this surface, so this branch handles
                        // the case where the selected component is the surface.
                        foreach(Component component in baseComponent.tb_FaceBaryBindingInfo.Keys)
                        {
                            // An attachment qualifies only if its character is editable, its
                            // character currently holds its most-subdivided mesh, and its
                            // vertex-binding link points back at this same base mesh, so only
                            // links that agree in both directions are processed.
                            if (editableMeshCharacters.Contains(component.characterHolder) && component.characterHolder.components.Contains(component.mostSubDivisionMeshComponent)
                                && component.vertexBaryBindingComponent == baseComponent.baseMeshComponent)
                            {
                                tempComponent.Add(component);
                                if (!tempCharacterClass.Contains(component.characterHolder))
                                    tempCharacterClass.Add(component.characterHolder);
                            }
                        }
                    }

                    // Reverse case: the selected component is itself attached to another surface,
                    // which must belong to an editable character that holds either that surface or
                    // its most-subdivided level.
                    if (baseComponent.ar_VertexBaryBindingInfos!=null&&baseComponent.vertexBaryBindingComponent!=null&& editableMeshCharacters.Contains(baseComponent.vertexBaryBindingComponent.characterHolder))
                    {
                        if(baseComponent.vertexBaryBindingComponent.characterHolder.components.Contains(baseComponent.vertexBaryBindingComponent)||
                            baseComponent.vertexBaryBindingComponent.characterHolder.components.Contains(baseComponent.vertexBaryBindingComponent.mostSubDivisionMeshComponent))
                        {
                            tempComponent.Add(baseComponent);
                            if (!tempCharacterClass.Contains(baseComponent.characterHolder))
                                tempCharacterClass.Add(baseComponent.characterHolder);
                        }
                    }

                }
            }

            //check data for undo
            ArrayList tempCharacterClass1 = new ArrayList();
            // Built from the lists above: index i of tempCharacterClass1, tempComponent1,
            // tempRedoArray and tempUndoArray all describe the same holder.
            ArrayList tempComponent1 = new ArrayList();
            ArrayList tempRedoArray = new ArrayList();
            ArrayList tempUndoArray = new ArrayList();

            // Groups components by holder, keeping holder order and component order; e.g. holders
            // [A,B] and components [a1,b1,a2] become holders [A,B] with groups [[a1,a2],[b1]].
            foreach (CharacterHolder ch in tempCharacterClass)
            {
                ArrayList tempCom = new ArrayList();
                foreach(Component com in tempComponent)
                {
                    if(com.characterHolder==ch)
                    {
                        tempCom.Add(com);
                    }
                }
                if(tempCom.Count>0)
                {
                    tempCharacterClass1.Add(ch);
                    tempComponent1.Add(tempCom);

                    ArrayList redoArray = new ArrayList();
                    ArrayList undoArray = new ArrayList();
                    foreach(Component com in tempCom)
                    {
                        // Redo slots start as null; each undo entry is a snapshot of the
                        // component's vertices taken before any re-fitting.
                        redoArray.Add(null);
                        undoArray.Add(com.ConvertVertexArrayToArrayList());
                    }
                    tempRedoArray.Add(redoArray);
                    tempUndoArray.Add(undoArray);
                }
            }


            // Nothing qualified: no undo key is created and the views are not redrawn.
            if (tempCharacterClass1.Count>0)
            {

                for (int i = 0; i < tempCharacterClass1.Count; i++)
                {
                    // Smooth-group information is recorded per holder's group before positions
                    // change, and every vertex that has such a record is flagged as having changed
                    // normals.
                    BaseComponent.RecordVertexSmoothGroupInfoRecord((ArrayList)tempComponent1[i]);

                    foreach (Component com in (ArrayList)tempComponent1[i])
                    {
                        foreach (Vertex V in com.ar_Vertexs)
                        {
                            if (V.vertexSmoothGroupInfoRecord != null)
                                V.vertexSmoothGroupInfoRecord.normalChanged = true;
                        }
                    }
                }

                // The undo key is created and confirmed before any vertex moves, so this step
                // appears in history ahead of the change it undoes.
                modelDesigner.undoRedoManager.CreateTemperaryVertexPositionRecord("Update surface deform",tempCharacterClass1,tempComponent1,tempRedoArray, tempUndoArray, false);
                modelDesigner.undoRedoManager.ConfirmTemperaryKey();

                for (int i = 0; i < tempCharacterClass1.Count; i++)
                {
                    CharacterHolder ch = (CharacterHolder)tempCharacterClass1[i];
                    foreach (Component com in (ArrayList)tempComponent1[i])
                    {
                        // Re-fits the component onto the most-subdivided level of its bound
                        // surface; for attachments found through a face table this surface is the
                        // selected base mesh.
                        Util.UpdateSurfaceAttaching((Component)com.vertexBaryBindingComponent.mostSubDivisionMeshComponent, com);
                    }
                }
                // A single redraw after all components are re-fitted.
                modelDesigner.graphicWindow.UpdateAllViews();



            }




        }

        /// <summary>
        /// Removes the surface bindings between the selected characters' components and their
        /// editable partners in both directions, after recording one undo key for every component
        /// whose binding data changes.
        /// </summary>
        public static void RemoveSurfaceDeformBinding(ModelDesigner modelDesigner)
        {
            ArrayList tempCharacterClass = new ArrayList();
            ArrayList tempComponent = new ArrayList();

            ArrayList editableMeshCharacters = modelDesigner.AllEditableMeshCharacters;
            ArrayList selectedCharacters = modelDesigner.AllSelectedEditableMeshCharacters;


            foreach (CharacterHolder ch in selectedCharacters)
            {
                foreach (Component com in ch.components)
                {
                    Component baseComponent = (Component)com.baseMeshComponent;
                    if (baseComponent.baseMeshComponent.tb_FaceBaryBindingInfo != null)
                    {
                        foreach (Component component in baseComponent.tb_FaceBaryBindingInfo.Keys)
                        {
                            if (editableMeshCharacters.Contains(component.characterHolder) && component.characterHolder.components.Contains(component.mostSubDivisionMeshComponent)
                                && component.vertexBaryBindingComponent == baseComponent.baseMeshComponent)
                            {
                                // Duplicates are filtered here because several selected components
                                // can share a base mesh and reach the same attachments.
                                if (!tempComponent.Contains(component))
                                    tempComponent.Add(component);
                                if (!tempCharacterClass.Contains(component.characterHolder))
                                    tempCharacterClass.Add(component.characterHolder);
                            }
                        }

                        // Unlike the update, the surface itself is collected too, since its face
                        // table is edited when attachments are removed.
                        if(!tempComponent.Contains(baseComponent))
                        {
                            tempComponent.Add(baseComponent);
                            if (!tempCharacterClass.Contains(baseComponent.characterHolder))
                                tempCharacterClass.Add(baseComponent.characterHolder);
                        }
                    }

                    if (baseComponent.ar_VertexBaryBindingInfos != null && baseComponent.vertexBaryBindingComponent != null && editableMeshCharacters.Contains(baseComponent.vertexBaryBindingComponent.characterHolder))
                    {
                        if (baseComponent.vertexBaryBindingComponent.characterHolder.components.Contains(baseComponent.vertexBaryBindingComponent) ||
                            baseComponent.vertexBaryBindingComponent.characterHolder.components.Contains(baseComponent.vertexBaryBindingComponent.mostSubDivisionMeshComponent))
                        {
                            if (!tempComponent.Contains(baseComponent))
                            {
                                tempComponent.Add(baseComponent);
                                if (!tempCharacterClass.Contains(baseComponent.characterHolder))
                                    tempCharacterClass.Add(baseComponent.characterHolder);
                            }
                            // The partner surface is collected as well, because it loses this
                            // component from its face table.
                            if(!tempComponent.Contains(baseComponent.vertexBaryBindingComponent))
                            {
                                tempComponent.Add(baseComponent.vertexBaryBindingComponent);
                                if (!tempCharacterClass.Contains(baseComponent.vertexBaryBindingComponent.characterHolder))
                                    tempCharacterClass.Add(baseComponent.vertexBaryBindingComponent.characterHolder);
                            }
                        } 
                    }



                }
            }

            //check data for undo
            ArrayList tempCharacterClass1 = new ArrayList();
            // Same per-holder grouping as in UpdateSurfaceDeform.
            ArrayList tempComponent1 = new ArrayList();
            ArrayList tempRedoArray = new ArrayList();
            ArrayList tempUndoArray = new ArrayList();

            foreach (CharacterHolder ch in tempCharacterClass)
            {
                ArrayList tempCom = new ArrayList();
                foreach (Component com in tempComponent)
                {
                    if (com.characterHolder == ch)
                    {
                        tempCom.Add(com);
                    }
                }
                if (tempCom.Count > 0)
                {
                    tempCharacterClass1.Add(ch);
                    tempComponent1.Add(tempCom);

                    ArrayList redoArray = new ArrayList();
                    ArrayList undoArray = new ArrayList();
                    foreach (Component com in tempCom)
                    {
                        redoArray.Add(null);
                        undoArray.Add(com.ConvertVertexArrayToArrayList());
                    }
                    tempRedoArray.Add(redoArray);
                    tempUndoArray.Add(undoArray);
                }
            }


            if (tempCharacterClass1.Count > 0)
            {
                // The remove key is created before the second pass clears any binding.
                modelDesigner.undoRedoManager.CreateSurfaceDeformBingingRemoveKey(tempCharacterClass1, tempComponent1);


                // Second pass: repeats the collection pass's traversal and conditions, so it
                // changes the same components that were just recorded.
                foreach (CharacterHolder ch in selectedCharacters)
                {
                    foreach (Component com in ch.components)
                    {
                        Component baseComponent = (Component)com.baseMeshComponent;
                        if (baseComponent.baseMeshComponent.tb_FaceBaryBindingInfo != null)
                        {
                            // Iterates a copy of the keys so that removing entries from the table
                            // inside the loop does not change the collection being enumerated.
                            foreach (Component component in new ArrayList(baseComponent.tb_FaceBaryBindingInfo.Keys))
                            {
                                if (editableMeshCharacters.Contains(component.characterHolder) && component.characterHolder.components.Contains(component.mostSubDivisionMeshComponent)
                                    && component.vertexBaryBindingComponent == baseComponent.baseMeshComponent)
                                {
                                    // Both sides are cut: the attachment forgets its surface and
                                    // binding data, and the surface drops the attachment from its
                                    // face table and, if present, its direction table.
                                    component.vertexBaryBindingComponent = null;
                                    component.ar_VertexBaryBindingInfos = null;
                                    baseComponent.tb_FaceBaryBindingInfo.Remove(component);
                                    if (baseComponent.tb_FaceBaryBindingDirectionInfo != null)
                                        baseComponent.tb_FaceBaryBindingDirectionInfo.Remove(component);
                                }
                            }

                            // Only the detached attachments are dropped from this surface; its
                            // tables are set back to null once empty.
                            if (baseComponent.tb_FaceBaryBindingInfo.Count == 0)
                                baseComponent.tb_FaceBaryBindingInfo = null;
                            if (baseComponent.tb_FaceBaryBindingDirectionInfo != null && baseComponent.tb_FaceBaryBindingDirectionInfo.Count == 0)
                                baseComponent.tb_FaceBaryBindingDirectionInfo = null;
                        }

                        // Reverse case: this component is attached to another surface, and that
                        // surface's character is editable and holds the surface or its
                        // most-subdivided level.
                        if (baseComponent.ar_VertexBaryBindingInfos != null && baseComponent.vertexBaryBindingComponent != null && editableMeshCharacters.Contains(baseComponent.vertexBaryBindingComponent.characterHolder))
                        {
                            if (baseComponent.vertexBaryBindingComponent.characterHolder.components.Contains(baseComponent.vertexBaryBindingComponent) ||
                                baseComponent.vertexBaryBindingComponent.characterHolder.components.Contains(baseComponent.vertexBaryBindingComponent.mostSubDivisionMeshComponent))
                            {
                                // This component is removed from the partner surface's tables, and
                                // each table is set to null once it is empty, the same rule used
                                // for this component's own tables.
                                if(baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingInfo!=null)
                                {
                                    baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingInfo.Remove(baseComponent);
                                    if(baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingInfo.Count==0)
                                    {
                                        baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingInfo = null;
                                    }
                                }

                                if (baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingDirectionInfo != null)
                                {
                                    baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingDirectionInfo.Remove(baseComponent);
                                    if (baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingDirectionInfo.Count == 0)
                                    {
                                        baseComponent.vertexBaryBindingComponent.tb_FaceBaryBindingDirectionInfo = null;
                                    }
                                }

                                // The link is cleared last because the lines above reach the
                                // partner through it; clearing it first would leave them
                                // dereferencing null.
                                baseComponent.vertexBaryBindingComponent = null;
                                baseComponent.ar_VertexBaryBindingInfos = null;

                            }
                        }



                    }
                }

            }

        }
    }
}
