/*
 * Keeps three Embree ray-tracing scenes in step with the visible mesh components of a model
 * designer: a face scene of polygon meshes, an edge scene built from boundary vertex positions,
 * and a vertex scene built from mesh vertices. One pass gathers the eligible components and uses
 * each component's generalFlag twice: first to find components that need new models, then to find
 * existing instances that are stale. Stale instances are deleted before fresh ones are added.
 * Visibility, geometry and transform changes are then queued for the models already in each scene.
 * Change flags on components, character holders and characters are read here and then cleared, so
 * each change is applied once, and the three scenes are committed together only when some list
 * records a change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;



using System.Timers;

using System.Windows.Threading;

using System.Windows.Controls;
using SlimDX;


using System.Web.Services;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Works on static renderer state (the three scenes' instance tables and the Embree device)
        /// and on flags stored on components, holders and characters. The order of the phases below
        /// matters because several of them read flags that a later phase clears.
        /// </summary>
        public static void ManageEmbreeInstances_Poly_NotUsed(ModelDesigner modelDesigner)
        {
            // When the edge and vertex scenes are switched off, the face-only variant does the
            // whole job, and this method returns without touching the edge or vertex scenes.
            if (AbstractGraphicWindow.UseEmbree_InludeEdgeVertex == false)
            {
                ManageEmbreeInstances_PolyOnly_NotUsed(modelDesigner);
                return;
            }

            // Everything below runs only while Embree is enabled. The catch block at the end
            // clears this switch, so one exception turns off all later Embree work through this
            // path.
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    // Eligible components are gathered first; all later creation and
                    // stale-instance decisions are measured against this list.
                    ArrayList list_All_Components = new ArrayList();

                    foreach(CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        // Only mesh characters that are visible contribute, so spline characters
                        // and hidden characters never receive new models here.
                        if(ch.isMeshObject && ch.IsVisible)
                        {
                            foreach(Component comp in ch.components)
                            {
                                // A hidden component or one without polygons is left out. Any
                                // instance it already has is therefore treated as stale by the
                                // search further down and deleted.
                                if(comp.hidden == false && comp.ar_Polys.Length != 0)
                                {
                                    list_All_Components.Add(comp);
                                }
                            }
                        }
                    }

                    //1) Get list of Components that meet criteria for embree instances in this method call

                    //First, use generalFlag to logically delete existing models in the poly scene
                    ArrayList list_TB_Component = new ArrayList();
                    // First use of generalFlag: it starts true on every eligible component. The
                    // next loop clears it for each component that already owns a face-scene
                    // instance, so afterwards true means "no face model yet".
                    foreach (Component ending in list_All_Components)
                    {
                        ending.generalFlag = true;
                    }
                    // Only the face scene is consulted here. Creation of all three models
                    // therefore follows the face scene alone, since the three models are built
                    // together below.
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)em.objSrc).generalFlag = false;
                    }
                    //2) Get List of components to be updated = meet criteria, but do not have a current instance
                    foreach (Component b in list_All_Components)
                    {
                        // A component is rebuilt when it lacks a face instance or its mesh was
                        // flagged as changed. Example: component A is already in the scene with
                        // meshUpdated_Embree_Poly set, so it is rebuilt. Component B is already in
                        // the scene and unchanged, so it is skipped. A new component C is built.
                        if (b.generalFlag || b.meshUpdated_Embree_Poly)
                        {
                            list_TB_Component.Add(b);
                        }
                    }

                    // New models per scene, added after stale instances are deleted. The face,
                    // edge-poly and vertex lists each receive one entry per successful component,
                    // in the same order.
                    ArrayList list_TB_Component_EmbreeModel_Poly = new ArrayList();
                    ArrayList list_TB_Component_EmbreeModel_Edge = new ArrayList();
                    ArrayList list_TB_Component_EmbreeModel_Edge_Poly = new ArrayList();
                    ArrayList list_TB_Component_EmbreeModel_Vertex_Poly = new ArrayList();

                    // Components whose triangulation came back empty. The stale search below
                    // forces their old instances out of each scene instead of leaving them without
                    // a replacement.
                    ArrayList list_TB_Component_Failed = new ArrayList();
                    // 3) Build Embree Models to be added to Embree
                    foreach (Component tb_Comp in list_TB_Component)
                    {
                        // transform matrix definition
                        Matrix mtx = tb_Comp.frame.CombinedTransformationMatrix;
                        // The combined frame matrix is passed as twelve floats: the upper-left 3x3
                        // block row by row, then the translation row M41..M43. The fourth column
                        // is dropped. Every transform update below uses the same layout.
                        EmbreeSample.Model mdl = new EmbreeSample.Model(tb_Comp, Embree.RTC.device, mtx.M11, mtx.M12, mtx.M13, mtx.M21, mtx.M22, mtx.M23, mtx.M31, mtx.M32, mtx.M33, mtx.M41, mtx.M42, mtx.M43);

                        float[] vertices;
                        int[] triangleIndices;
                        int[] polyIndexCounts;
                        int[] polyIndices; 
                        // Supplies a flat xyz vertex array, triangle indices, and per-polygon
                        // index counts with polygon indices. AddMesh takes all four together.
                        RetrieveVerticesAndFaceIndices(tb_Comp, out vertices, out triangleIndices, out polyIndexCounts, out polyIndices);
                        // With no triangles, no face model is built, and the edge and vertex
                        // models are skipped too, so the component gets nothing in any scene.
                        if (triangleIndices.Length > 0)
                        {
                            //add face models
                            mdl.AddMesh(Embree.RTC.device, vertices, triangleIndices, polyIndexCounts, polyIndices);

                            list_TB_Component_EmbreeModel_Poly.Add(mdl);

                            //add boundary models
                            float[] boundaryVertices;
                            int[] indices;

                            // Only the boundary vertex array is used from this call; the returned
                            // edge indices are not passed on.
                            RetrieveVerticesAndEdgeIndices(tb_Comp, out boundaryVertices, out indices);

                            // Packs the flat array into points of three floats each. A 12-float
                            // array gives 4 origins; any trailing one or two floats would be
                            // dropped by the integer division.
                            Vector3[] origins = new Vector3[boundaryVertices.Length / 3];
                            for (int oi = 0; oi < origins.Length; oi++)
                            {
                                origins[oi] = new Vector3(boundaryVertices[3 * oi + 0], boundaryVertices[3 * oi + 1], boundaryVertices[3 * oi + 2]);
                            }


                            // The edge model is built from these points with the component's
                            // transform, a size argument of 0.3 and a true flag. The vertex model
                            // below uses the same size with false. These two arguments and the
                            // point source are what distinguish the two point models.
                            EmbreeSample.Model mdl2 = new EmbreeSample.Model(tb_Comp, Embree.RTC.device, mtx.M11, mtx.M12, mtx.M13, mtx.M21, mtx.M22, mtx.M23, mtx.M31, mtx.M32, mtx.M33, mtx.M41, mtx.M42, mtx.M43, origins, 0.3f, true);
                            list_TB_Component_EmbreeModel_Edge_Poly.Add(mdl2);

                            //add vertex models
                            RetrieveVertices(tb_Comp, out Vector3[] vertices_only);
                            // Vertex model built from the component's plain vertex list with the
                            // same transform layout as the face and edge models.
                            EmbreeSample.Model mdl3 = new EmbreeSample.Model(tb_Comp, Embree.RTC.device, mtx.M11, mtx.M12, mtx.M13, mtx.M21, mtx.M22, mtx.M23, mtx.M31, mtx.M32, mtx.M33, mtx.M41, mtx.M42, mtx.M43, vertices_only, 0.3f, false);

                            list_TB_Component_EmbreeModel_Vertex_Poly.Add(mdl3);
                        }
                        else
                        {
                            // A failed component gets no models in this call; it is singled out
                            // again during the stale search.
                            list_TB_Component_Failed.Add(tb_Comp);
                        }
                    }

                    // Pending operations on models already in the scenes. Lists named Delete
                    // collect models to disable, and TB_Scene lists collect models to enable.
                    ArrayList list_TB_Com_EmbreeModel_Delete = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_Delete_Edge = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_Delete_Edge_Poly = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_Delete_Vertex = new ArrayList();

                    // Each UpdateGeometry list is paired with a Data list, and each
                    // UpdateTransform list with a Matrix list. Entries must match index for index,
                    // which the loops below keep by adding to both lists together.
                    ArrayList list_TB_Com_EmbreeModel_UpdateGeometry = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateGeometry_Data = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly_Data = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateGeometry_Vertex = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateGeometry_Vertex_Data = new ArrayList();

                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Matrix = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Edge = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Edge_Matrix = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly_Matrix = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Vertex = new ArrayList();
                    ArrayList list_TB_Com_EmbreeModel_UpdateTransform_Vertex_Matrix = new ArrayList();

                    ArrayList list_TB_Scene_EmbreeModel_Poly = new ArrayList();
                    ArrayList list_TB_Scene_EmbreeModel_Edge = new ArrayList();
                    ArrayList list_TB_Scene_EmbreeModel_Edge_Poly = new ArrayList();
                    ArrayList list_TB_Scene_EmbreeModel_Vertex_Poly = new ArrayList();

                    //the rest of the models that exist and need be deleted and INSTANCES

                    //First, use generalFlag to find existing instances to be deleted
                    ArrayList list_Scene_Embree_Poly = new ArrayList();
                    ArrayList list_Scene_Embree_Edge = new ArrayList();
                    // Second use of generalFlag, now meaning "stale". Every component owning a
                    // face instance starts true, eligible components with unchanged meshes are
                    // cleared, and failed components are set true again. What stays true:
                    // components no longer eligible, components being rebuilt, and components that
                    // failed.
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)em.objSrc).generalFlag = true;
                    }
                   
                    // Example: a component that was hidden since the last call is not in
                    // list_All_Components, so its flag stays true and its face instance is
                    // collected for deletion.
                    foreach (Component ending in list_All_Components)
                    {
                        if (ending.meshUpdated_Embree_Poly == false)
                        {
                            ending.generalFlag = false;
                        }
                    }
                    // This covers a failed component whose flag was cleared above. Any instance it
                    // still has in this scene is removed rather than left with no replacement.
                    foreach (Component comp in list_TB_Component_Failed)
                    {
                        comp.generalFlag = true;
                    }
                    // Collects the stale instances by looking up each instance's source component
                    // flag.
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (((Component)em.objSrc).generalFlag)
                        {
                            list_Scene_Embree_Poly.Add(em);
                        }
                    }

                    ArrayList list_Scene_Embree_Poly_Edge = new ArrayList();
                    // The same three-step marking is repeated for the edge scene, so a component
                    // owning an edge instance is judged on its own, whatever the face scene holds.
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        ((Component)em.objSrc).generalFlag = true;
                    }
                    foreach (Component ending in list_All_Components)
                    {
                        if (ending.meshUpdated_Embree_Poly == false)
                        {
                            ending.generalFlag = false;
                        }
                    }
                    foreach (Component comp in list_TB_Component_Failed)
                    {
                        comp.generalFlag = true;
                    }
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        if (((Component)em.objSrc).generalFlag)
                        {
                            list_Scene_Embree_Poly_Edge.Add(em);
                        }
                    }

                    ArrayList list_Scene_Embree_Poly_Vertex = new ArrayList();
                    // And once more for the vertex scene, with the same rules for eligible,
                    // changed and failed components.
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)em.objSrc).generalFlag = true;
                    }
                    foreach (Component ending in list_All_Components)
                    {
                        if (ending.meshUpdated_Embree_Poly == false)
                        {
                            ending.generalFlag = false;
                        }
                    }
                    foreach (Component comp in list_TB_Component_Failed)
                    {
                        comp.generalFlag = true;
                    }
                    foreach (EmbreeSample.Model em in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        if (((Component)em.objSrc).generalFlag)
                        {
                            list_Scene_Embree_Poly_Vertex.Add(em);
                        }
                    }

                    //now, on the INSTANCES, delete the old ones and add the new ones
                    if (list_TB_Component_EmbreeModel_Poly.Count > 0 || list_Scene_Embree_Poly.Count > 0)
                    {
                        // In each scene, deletion runs before addition, so a rebuilt component's
                        // old instance is gone before its new one is added.
                        if (list_Scene_Embree_Poly.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels(list_Scene_Embree_Poly);
                        }
                        if (list_TB_Component_EmbreeModel_Poly.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels(list_TB_Component_EmbreeModel_Poly, EmbreeSample.Renderer.scene_Static);
                        }
                       
                    }
                    // Edge-poly scene: stale instances go through that scene's own delete routine,
                    // then new edge models are added to scene_Static_Edge_Poly.
                    if (list_TB_Component_EmbreeModel_Edge_Poly.Count > 0 || list_Scene_Embree_Poly_Edge.Count > 0)
                    {
                        if (list_Scene_Embree_Poly_Edge.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels_Edge_Poly(list_Scene_Embree_Poly_Edge);
                        }
                        if (list_TB_Component_EmbreeModel_Edge_Poly.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels(list_TB_Component_EmbreeModel_Edge_Poly, EmbreeSample.Renderer.scene_Static_Edge_Poly);
                        }
                       
                    }

                    // Vertex scene: same order, with its own delete routine and scene.
                    if (list_TB_Component_EmbreeModel_Vertex_Poly.Count > 0 || list_Scene_Embree_Poly_Vertex.Count > 0)
                    {
                        if (list_Scene_Embree_Poly_Vertex.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels_Vertex_Poly(list_Scene_Embree_Poly_Vertex);
                        }
                        if (list_TB_Component_EmbreeModel_Vertex_Poly.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels(list_TB_Component_EmbreeModel_Vertex_Poly, EmbreeSample.Renderer.scene_Static_Vertex_Poly);
                        }
                       
                    }

                    //Also, now remove mesh updatedFlag
                    foreach (Component comp in list_All_Components)
                    {
                        // Cleared only after the stale search, which read this flag for all three
                        // scenes. Clearing it earlier would let old instances of changed meshes
                        // survive next to their rebuilt copies.
                        comp.meshUpdated_Embree_Poly = false;
                    }
                    
                    //4) Of the existing models in each scene...
                    //a) reset model visibilty flags/bools based upon comp hide-or-not state

                    //b) those that are flagged as mesh updaeted (update mesh for all 3 scenes)

                    //c) identify those that are Transformed and update
                    
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        Component this_comp = (Component)emodel.objSrc;
                        // temp_Vis is true when the model should be hidden: the component is
                        // hidden, its holder is not visible, or its holder is not selected.
                        // Example: deselecting a holder leaves its components eligible but makes
                        // temp_Vis true, so a model with hidden false is queued for disabling.
                        // Reselecting it queues the model for enabling.
                        bool temp_Vis = (this_comp.hidden || !this_comp.characterHolder.IsVisible || !this_comp.characterHolder.Selected);
                        // Only models whose hidden state differs from the wanted one are queued,
                        // so an unchanged selection adds nothing to the disable and enable lists.
                        if (emodel.hidden != temp_Vis)
                        {
                            if (temp_Vis)
                            {
                                list_TB_Com_EmbreeModel_Delete.Add(emodel);
                            }
                            else
                            {
                                list_TB_Scene_EmbreeModel_Poly.Add(emodel);
                            }
                        }

                        // The flag lives on the character holder and is reset once every face
                        // model has been seen. Only the vertex array is passed on as update data for the
                        // face model.
                        if (this_comp.characterHolder.meshTransformed_Embree_Poly)
                        {
                            float[] vertices;
                            int[] triangleIndices;
                            int[] polyIndexCounts;
                            int[] polyIndices;
                            RetrieveVerticesAndFaceIndices(this_comp, out vertices, out triangleIndices, out polyIndexCounts, out polyIndices);

                            list_TB_Com_EmbreeModel_UpdateGeometry.Add(emodel);
                            list_TB_Com_EmbreeModel_UpdateGeometry_Data.Add(vertices);

                        }
                    }
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)emodel.objSrc).characterHolder.meshTransformed_Embree_Poly = false;
                    }
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        Component this_comp = (Component)emodel.objSrc;
                        // Same visibility rule as the face scene, feeding the edge-poly disable
                        // and enable lists.
                        bool temp_Vis = (this_comp.hidden || !this_comp.characterHolder.IsVisible || !this_comp.characterHolder.Selected);
                        if (emodel.hidden != temp_Vis)
                        {
                            if (temp_Vis)
                            {
                                list_TB_Com_EmbreeModel_Delete_Edge_Poly.Add(emodel);
                            }
                            else
                            {
                                list_TB_Scene_EmbreeModel_Edge_Poly.Add(emodel);
                            }
                        }

                        // Edge geometry is refreshed from boundary vertices packed into points
                        // exactly as when the edge model was created, so the update data has the
                        // shape the model was built from.
                        if (this_comp.characterHolder.meshTransformed_Embree_Edge)
                        {
                            float[] boundaryVertices;
                            int[] indices;
                            RetrieveVerticesAndEdgeIndices(this_comp, out boundaryVertices, out indices);

                            // Same packing as at creation: three floats per origin, with any
                            // remainder dropped.
                            Vector3[] origins = new Vector3[boundaryVertices.Length / 3];
                            for (int oi = 0; oi < origins.Length; oi++)
                            {
                                origins[oi] = new Vector3(boundaryVertices[3 * oi + 0], boundaryVertices[3 * oi + 1], boundaryVertices[3 * oi + 2]);
                            }

                            list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly.Add(emodel);
                            list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly_Data.Add(origins);
                        }

                     
                    }
                    // Cleared in its own pass after the scan, like the face flag. Several
                    // components of one holder share this edge flag, and each needs its edge
                    // points refreshed before the flag goes.
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        ((Component)emodel.objSrc).characterHolder.meshTransformed_Embree_Edge = false;
                    }
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component this_comp = (Component)emodel.objSrc;
                        // Same visibility rule again for the vertex scene.
                        bool temp_Vis = (this_comp.hidden || !this_comp.characterHolder.IsVisible || !this_comp.characterHolder.Selected);
                        if (emodel.hidden != temp_Vis)
                        {
                            if (temp_Vis)
                            {
                                list_TB_Com_EmbreeModel_Delete_Vertex.Add(emodel);
                            }
                            else
                            {
                                list_TB_Scene_EmbreeModel_Vertex_Poly.Add(emodel);
                            }
                        }

                        // Vertex models are refreshed with the plain vertex list, matching how
                        // they were built.
                        if (this_comp.characterHolder.meshTransformed_Embree_Vertex)
                        {
                            RetrieveVertices(this_comp, out Vector3[] vertices_only);

                            list_TB_Com_EmbreeModel_UpdateGeometry_Vertex.Add(emodel);

                            list_TB_Com_EmbreeModel_UpdateGeometry_Vertex_Data.Add(vertices_only);
                        }
                        
                    }
                    // Cleared only after every vertex-scene model has been checked, for the same
                    // shared-flag reason.
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)emodel.objSrc).characterHolder.meshTransformed_Embree_Vertex = false;
                    }

                    //Call for character and components of obj7ton
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        Component this_comp = (Component)emodel.objSrc;
                       

                        // The transform flag lives on the character, shared by all its components.
                        // It is read for every face model and cleared in a separate pass, so every
                        // face model of a moved character gets its new matrix.
                        if (this_comp.characterHolder.character.objTransformed_Embree_Poly)
                        {
                            Matrix mtx = this_comp.frame.CombinedTransformationMatrix;
                            // Same twelve-float layout as the model constructor calls above, so a
                            // transform update and a fresh build describe a component's placement
                            // identically.
                            float[] temp_matrix = new float[12] { mtx.M11, mtx.M12, mtx.M13, mtx.M21, mtx.M22, mtx.M23, mtx.M31, mtx.M32, mtx.M33, mtx.M41, mtx.M42, mtx.M43 };
                            list_TB_Com_EmbreeModel_UpdateTransform.Add(emodel);
                            list_TB_Com_EmbreeModel_UpdateTransform_Matrix.Add(temp_matrix);
                        }

                    }
                    // Clears the face transform flag only after the whole face scan has read it.
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)emodel.objSrc).characterHolder.character.objTransformed_Embree_Poly = false;
                    }
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        Component this_comp = (Component)emodel.objSrc;
                        // Edge-poly and vertex transform updates are both gated by the same
                        // character flag, objTransformed_Embree_Vertex. That is why the flag is
                        // cleared only after both scans have read it.
                        if (this_comp.characterHolder.character.objTransformed_Embree_Vertex)
                        {
                            Matrix mtx = this_comp.frame.CombinedTransformationMatrix;
                            float[] temp_matrix = new float[12] { mtx.M11, mtx.M12, mtx.M13, mtx.M21, mtx.M22, mtx.M23, mtx.M31, mtx.M32, mtx.M33, mtx.M41, mtx.M42, mtx.M43 };
                            list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly.Add(emodel);
                            list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly_Matrix.Add(temp_matrix);
                        }
                    }
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component this_comp = (Component)emodel.objSrc;
                        if (this_comp.characterHolder.character.objTransformed_Embree_Vertex)
                        {
                            Matrix mtx = this_comp.frame.CombinedTransformationMatrix;
                            float[] temp_matrix = new float[12] { mtx.M11, mtx.M12, mtx.M13, mtx.M21, mtx.M22, mtx.M23, mtx.M31, mtx.M32, mtx.M33, mtx.M41, mtx.M42, mtx.M43 };
                            list_TB_Com_EmbreeModel_UpdateTransform_Vertex.Add(emodel);
                            list_TB_Com_EmbreeModel_UpdateTransform_Vertex_Matrix.Add(temp_matrix);
                        }
                    }
                    // Both clearing passes run after both scans. Clearing between them would stop
                    // the vertex scene from seeing a move the edge scene already picked up.
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        ((Component)emodel.objSrc).characterHolder.character.objTransformed_Embree_Vertex = false;
                    }
                    foreach (EmbreeSample.Model emodel in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)emodel.objSrc).characterHolder.character.objTransformed_Embree_Vertex = false;
                    }


                    //now, on the existing models, either delete all, update all, disable all, enable all, called appropriately with 3 iterative lists (w/lists..)


                    //call it an UPDATE not delete on all previous instances, then call docommit

                    //Next, call update mesh on each category
                    if(list_TB_Com_EmbreeModel_UpdateGeometry.Count > 0)
                    {
                        // Geometry updates run first, then transform updates, then disabling and
                        // enabling, all before the single commit at the end.
                        EmbreeSample.Renderer.UpdateModelGeometry(list_TB_Com_EmbreeModel_UpdateGeometry, list_TB_Com_EmbreeModel_UpdateGeometry_Data);
                    }
                    if (list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelGeometry_Edge(list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly, list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly_Data);
                    }
                    if (list_TB_Com_EmbreeModel_UpdateGeometry_Vertex.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelGeometry_Vertex(list_TB_Com_EmbreeModel_UpdateGeometry_Vertex, list_TB_Com_EmbreeModel_UpdateGeometry_Vertex_Data);
                    }

                    // Transform updates pass each model with its twelve-float matrix from the
                    // paired list.
                    if (list_TB_Com_EmbreeModel_UpdateTransform.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform(list_TB_Com_EmbreeModel_UpdateTransform, list_TB_Com_EmbreeModel_UpdateTransform_Matrix);
                    }
                    if (list_TB_Com_EmbreeModel_UpdateTransform_Edge.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform_Edge(list_TB_Com_EmbreeModel_UpdateTransform_Edge, list_TB_Com_EmbreeModel_UpdateTransform_Edge_Matrix);
                    }
                    if (list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform_Vertex(list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly, list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly_Matrix);
                    }
                    if(list_TB_Com_EmbreeModel_UpdateTransform_Vertex.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform_Vertex(list_TB_Com_EmbreeModel_UpdateTransform_Vertex, list_TB_Com_EmbreeModel_UpdateTransform_Vertex_Matrix);
                    }

                    //e) Then disable the models not needed
                    if (list_TB_Com_EmbreeModel_Delete.Count > 0)
                    {
                        // Models queued for hiding by the visibility checks above go to the
                        // disable routine of their own scene.
                        EmbreeSample.Renderer.DisableModels(list_TB_Com_EmbreeModel_Delete);
                    }
                    if (list_TB_Com_EmbreeModel_Delete_Edge.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels_Edge(list_TB_Com_EmbreeModel_Delete_Edge);
                    }
                    if (list_TB_Com_EmbreeModel_Delete_Edge_Poly.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels_Edge_Poly(list_TB_Com_EmbreeModel_Delete_Edge_Poly);
                    }
                    if (list_TB_Com_EmbreeModel_Delete_Vertex.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels_Vertex_Poly(list_TB_Com_EmbreeModel_Delete_Vertex);
                    }

                    //f) Then enable the models needed
                    if (list_TB_Scene_EmbreeModel_Poly.Count > 0)
                    {
                        // Models queued for showing go to the enable routine of their own scene.
                        EmbreeSample.Renderer.EnableModels(list_TB_Scene_EmbreeModel_Poly);
                    }
                    if (list_TB_Scene_EmbreeModel_Edge.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels_Edge(list_TB_Scene_EmbreeModel_Edge);
                    }
                    if (list_TB_Scene_EmbreeModel_Edge_Poly.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels_Edge_Poly(list_TB_Scene_EmbreeModel_Edge_Poly);
                    }
                    if (list_TB_Scene_EmbreeModel_Vertex_Poly.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels_Vertex_Poly(list_TB_Scene_EmbreeModel_Vertex_Poly);
                    }
                    //c) Based on category, call a. delete, b. set visibility. c. update mesh

                    //e) Finally, C) Call DoCommit() when finished all 3 categories
                    if (list_TB_Com_EmbreeModel_UpdateTransform.Count > 0 || list_TB_Com_EmbreeModel_UpdateGeometry.Count > 0 || list_TB_Component_EmbreeModel_Poly.Count > 0 ||
                        list_Scene_Embree_Poly.Count > 0 || list_TB_Com_EmbreeModel_Delete.Count > 0 || list_TB_Scene_EmbreeModel_Poly.Count > 0 ||
                        list_TB_Com_EmbreeModel_UpdateTransform_Edge.Count > 0 || list_TB_Com_EmbreeModel_UpdateTransform_Edge.Count > 0 || list_TB_Component_EmbreeModel_Edge.Count > 0 ||
                        list_Scene_Embree_Edge.Count > 0 || list_TB_Com_EmbreeModel_Delete_Edge.Count > 0 || list_TB_Scene_EmbreeModel_Edge.Count > 0 ||
                        list_TB_Com_EmbreeModel_UpdateTransform_Edge_Poly.Count > 0 || list_TB_Com_EmbreeModel_UpdateGeometry_Edge_Poly.Count > 0 || list_TB_Component_EmbreeModel_Edge_Poly.Count > 0 ||
                        list_Scene_Embree_Poly_Edge.Count > 0 || list_TB_Com_EmbreeModel_Delete_Edge_Poly.Count > 0 || list_TB_Scene_EmbreeModel_Edge_Poly.Count > 0 ||
                        list_TB_Com_EmbreeModel_UpdateTransform_Vertex.Count > 0 || list_TB_Com_EmbreeModel_UpdateGeometry_Vertex.Count > 0 || list_TB_Component_EmbreeModel_Vertex_Poly.Count > 0 ||
                        list_Scene_Embree_Poly_Vertex.Count > 0 || list_TB_Com_EmbreeModel_Delete_Vertex.Count > 0 || list_TB_Scene_EmbreeModel_Vertex_Poly.Count > 0)
                    {
                        // All three scenes are committed whenever the condition finds a change,
                        // even if only one scene changed. The condition spans the creation,
                        // deletion, visibility, geometry and transform lists of all three scenes.
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static.scenePtr);
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static_Edge_Poly.scenePtr);
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static_Vertex_Poly.scenePtr);
                        // Device errors are checked once, after all three commits, rather than
                        // after each one.
                        EmbreeSample.Renderer.scene_Static.Device.CheckLastError();
                    }
                }
                catch (Exception e5)
                {
                    // The full exception text is shown only in static debug mode. Otherwise the
                    // only effect of a failure is that Embree is switched off.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(e5.ToString());
                    }
                    // With UseEmbree false, the check near the top skips the whole try block on
                    // every later call.
                    AbstractGraphicWindow.UseEmbree = false;
                }

            }
        }
    }
}
