/*
 * Keeps two Embree scenes in step with the model: one built from vertex points and one built from
 * edges, both placed in screen space using the current camera and the mouse selection allowance.
 * UpdateEmbreeInstances_Vertex applies five vertex work lists (add, delete, hide, show, update
 * geometry) to Renderer.scene_Static_Vertex, clears the change flags of the components it touched
 * and commits the scene. ManageEmbreeInstances_Edge only decides the work for the edge scene. It
 * compares the wanted components with the instances already present and fills five edge lists of
 * the same kinds, using each component's generalFlag as scratch state over several ordered passes.
 * ManageEmbreeInstances_Edge_Old instead disposes the whole edge scene and rebuilds it whenever a
 * relevant change is detected. An exception in any of the three methods switches the static
 * UseEmbree off.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using System.Diagnostics.Eventing.Reader;
using Embree;
using EmbreeSample;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Applies the pending vertex lists in a fixed order: deletes, then adds, then geometry
        /// updates, then hides and shows, then flag clearing and the commit. The view-projection
        /// matrix, render target size and selection allowance are read once at the start, so every
        /// mesh built in this call uses the same camera state.
        /// </summary>
        public static void UpdateEmbreeInstances_Vertex(ModelDesigner modelDesigner)
        {
            try
            {
                SlimDX.Matrix matViewProj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;
                float mouseSelectionAllowance = AnimationDesignGraphicWindow.mouseSelectionAllowance;
                if (modelsToAdd_Vertex.Count > 0 || modelsToDelete_Vertex.Count > 0)
                {
                    //MARK_20240929_B: included delete functionality
                    if (modelsToDelete_Vertex.Count > 0)
                    {
                        // Deletes are applied before the adds below, and both happen even on a
                        // pass that embreeBreak later cuts short.
                        Renderer.DeleteModels_Vertex_Scr(modelsToDelete_Vertex);
                    }
                    if (modelsToAdd_Vertex.Count > 0)
                    {
                        foreach (EmbreeSample.Model model in modelsToAdd_Vertex)
                        {
                            // objSrc holds the Component the model was made for. A different type
                            // makes this cast throw, which lands in the catch and turns Embree
                            // off.
                            Component obj = (Component)model.objSrc;

                            SlimDX.Vector3[] vs = new SlimDX.Vector3[obj.ar_Vertexs.Length];
                            for (int j = 0; j < vs.Length; j++)
                            {
                                // Each world position comes from ComputeWorldPosition, so vs lines
                                // up index for index with obj.ar_Vertexs.
                                SlimDX.Vector3 tempPos = BaseVertex.ComputeWorldPosition(obj.ar_Vertexs[j]);
                                vs[j].X = tempPos.X;
                                vs[j].Y = tempPos.Y;
                                vs[j].Z = tempPos.Z;
                            }

                            SlimDX.Vector3[] vertBuffer_OBJ; int[] indBuffer_OBJ;
                            // BuildPointsGeometry receives the world positions together with the
                            // view-projection, render target size and selection allowance, and
                            // returns a vertex buffer and an index buffer for the mesh.
                            BuildPointsGeometry(obj, vs, matViewProj, width, height, mouseSelectionAllowance, out vertBuffer_OBJ, out indBuffer_OBJ);
                            // Embree takes a flat float array, so each Vector3 becomes three
                            // consecutive floats. For example, vertex 2 fills indices 6, 7 and 8.
                            float[] vertBuffer_Embree = new float[vertBuffer_OBJ.Length * 3];
                            for (int i = 0; i < vertBuffer_OBJ.Length; i++)
                            {
                                vertBuffer_Embree[i * 3] = vertBuffer_OBJ[i].X;
                                vertBuffer_Embree[i * 3 + 1] = vertBuffer_OBJ[i].Y;
                                vertBuffer_Embree[i * 3 + 2] = vertBuffer_OBJ[i].Z;
                            }

                            // The mesh is attached to each model before the loop ends, so
                            // Renderer.AddModels receives models that already carry their
                            // geometry.
                            model.AddMesh(RTC.device, vertBuffer_Embree, indBuffer_OBJ, null, null);
                        }
                        Renderer.AddModels(modelsToAdd_Vertex, Renderer.scene_Static_Vertex);
                    }
                }
                // Geometry updates rebuild the buffers of models already in the scene, using the
                // same steps as the add path. The buffers are collected first and handed over in
                // one call.
                if (modelsToUpdateGeo_Vertex.Count > 0)
                {
                    //MARK_20250524_A if the loop is broken then don't update the geo at all and the model render during the redraw will not show this time.
                    //              It will just leave in place the old rendering until a later draw cycle updates the geo.
                    ArrayList floatVertexBufferUpdateList = new ArrayList();
                    foreach (EmbreeSample.Model model in modelsToUpdateGeo_Vertex)
                    {
                        // embreeBreak is read again at every loop level, so a stop is honoured
                        // partway through the work. A buffer cut short can still be appended
                        // below, but the same flag then blocks UpdateModelGeometry.
                        if (LanlaNor.AbstractGraphicWindow.embreeBreak)
                        {
                            break;
                        }

                        Component obj = (Component)model.objSrc;
                        SlimDX.Vector3[] vs = new SlimDX.Vector3[obj.ar_Vertexs.Length];


                        for (int j = 0; j < vs.Length; j++)
                        {
                            if (LanlaNor.AbstractGraphicWindow.embreeBreak)
                            {
                                break;
                            }
                            SlimDX.Vector3 tempPos = BaseVertex.ComputeWorldPosition(obj.ar_Vertexs[j]);
                            vs[j].X = tempPos.X;
                            vs[j].Y = tempPos.Y;
                            vs[j].Z = tempPos.Z;
                        }
                        SlimDX.Vector3[] vertBuffer_OBJ; int[] indBuffer_OBJ;
                        BuildPointsGeometry(obj, vs, matViewProj, width, height, mouseSelectionAllowance, out vertBuffer_OBJ, out indBuffer_OBJ);
                        float[] vertBuffer_Embree = new float[vertBuffer_OBJ.Length * 3];
                        for (int i = 0; i < vertBuffer_OBJ.Length; i++)
                        {
                            if (LanlaNor.AbstractGraphicWindow.embreeBreak)
                            {
                                break;
                            }
                            vertBuffer_Embree[i * 3] = vertBuffer_OBJ[i].X;
                            vertBuffer_Embree[i * 3 + 1] = vertBuffer_OBJ[i].Y;
                            vertBuffer_Embree[i * 3 + 2] = vertBuffer_OBJ[i].Z;
                        }

                        // Buffers are appended in the order the models are visited, so entry k
                        // belongs to model k of modelsToUpdateGeo_Vertex. A break in the outer
                        // loop leaves this list shorter than the model list.
                        floatVertexBufferUpdateList.Add(vertBuffer_Embree);
                    }

                    if (!LanlaNor.AbstractGraphicWindow.embreeBreak)
                    {
                        Renderer.UpdateModelGeometry(Renderer.scene_Static_Vertex, modelsToUpdateGeo_Vertex, floatVertexBufferUpdateList, true);

                    }
                }

                //MARK_20250524_A if the loop is broken then don't commit the scene at all and just leave it as is so the scene will render different this time.
                //              The next time thru this method the scene will be updated.
                if (!LanlaNor.AbstractGraphicWindow.embreeBreak)
                {
                    // From here on the block runs only on an unbroken pass. Hides, shows, flag
                    // clearing and the commit are therefore skipped together, and the change flags
                    // stay set for the next pass.
                    if (modelsToHide_Vertex.Count > 0)
                    {
                        Renderer.DisableModels_Vertex_Scr(modelsToHide_Vertex);
                    }

                    if (modelsToShow_Vertex.Count > 0)
                    {
                        Renderer.EnableModels_Vertex_Scr(modelsToShow_Vertex);
                    }

                    // All five lists are merged only to clear the change flags of every component
                    // touched this pass. A model that sits in several lists is visited more than
                    // once, and each visit only writes false.
                    ArrayList combinedEmbreaeUpdateList = new ArrayList();
                    foreach (object modelObj in modelsToAdd_Vertex)
                    {
                        combinedEmbreaeUpdateList.Add(modelObj);
                    }
                    foreach (object modelObj in modelsToDelete_Vertex)
                    {
                        combinedEmbreaeUpdateList.Add(modelObj);
                    }
                    foreach (object modelObj in modelsToHide_Vertex)
                    {
                        combinedEmbreaeUpdateList.Add(modelObj);
                    }
                    foreach (object modelObj in modelsToShow_Vertex)
                    {
                        combinedEmbreaeUpdateList.Add(modelObj);
                    }
                    foreach (object modelObj in modelsToUpdateGeo_Vertex)
                    {
                        combinedEmbreaeUpdateList.Add(modelObj);
                    }

                    foreach (object modelObj in combinedEmbreaeUpdateList)
                    {
                        Component component = (Component)((EmbreeSample.Model)modelObj).objSrc;

                        component.meshUpdated_Embree_Vertex = false;
                        // The cast to object makes this a plain reference null test, bypassing any
                        // == operator the holder type may define.
                        if ((object)component.characterHolder != null)
                        {
                            component.characterHolder.meshTransformed_Embree_Vertex = false;
                            component.characterHolder.character.objTransformed_Embree_Vertex = false;
                        }
                    }

                    // The commit makes the edits visible to Embree. embreeSceneCommited_Vertex and
                    // the cleared embreeViewChanged_Vertex then record that the vertex scene
                    // matches the current view.
                    Embree.RTC.Commit(Renderer.scene_Static_Vertex.scenePtr);
                    embreeSceneCommited_Vertex = true;
                    AbstractGraphicWindow.embreeViewChanged_Vertex = false;
                }

            }
            catch (Exception ex)
            {
                if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(ex.ToString());
                // Any failure, including a bad cast, switches the static UseEmbree off. The
                // exception text is shown only when DebugingStatic is set.
                AbstractGraphicWindow.UseEmbree = false;
            }
        }

        /// <summary>
        /// Assigns each of the five edge work lists to its matching field ending in 2. The lists
        /// themselves are not filtered or changed here.
        /// </summary>
        public void UpdateEmbreeUpdateModelArrays_Edge()
        {
            modelsToAdd_Edge2 = modelsToAdd_Edge;
            modelsToDelete_Edge2 = modelsToDelete_Edge;
            modelsToHide_Edge2 = modelsToHide_Edge;
            modelsToShow_Edge2 = modelsToShow_Edge;
            modelsToUpdateGeo_Edge2 = modelsToUpdateGeo_Edge;
        }

        /// <summary>
        /// Decides whether the edge scene is stale and, if so, disposes it and rebuilds it from
        /// every selected, visible mesh component. The tests run in order: changed selection
        /// allowance, changed view, missing scene, changed set of components, then per-component
        /// transform flags. Each later test runs only when the earlier ones found nothing.
        /// </summary>
        public static void ManageEmbreeInstances_Edge_Old(ModelDesigner modelDesigner)
        {
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    bool reupdate = false;
                    if (mouseSelectionAllowance_Edge != ModelDesigner.mouseSelectionAllowance)
                    {
                        reupdate = true;
                    }
                    // The stored allowance is refreshed straight after the comparison, so the next
                    // call compares against this value.
                    mouseSelectionAllowance_Edge = ModelDesigner.mouseSelectionAllowance;

                    if (!reupdate)
                    {
                        if (modelDesigner.changeFlags.viewChanged)
                        {
                            reupdate = true;
                        }

                        if (!reupdate)
                        {
                            if (Renderer.scene_Static_Edge == null)
                            {
                                reupdate = true;
                            }

                            if (!reupdate)
                            {
                                if (Renderer.scene_Static_Edge != null)
                                {
                                    // This uses the same filter as the rebuild below: selected,
                                    // visible mesh-object characters, and those of their
                                    // components that are not hidden and have polygons.
                                    System.Collections.ArrayList selectedChars = new System.Collections.ArrayList();
                                    foreach (CharacterHolder charHolder in modelDesigner.meshSplineCharacters)
                                    {
                                        if ((charHolder.isMeshObject && charHolder.IsVisible) && charHolder.Selected)
                                        {
                                            foreach (Component component in charHolder.components)
                                            {
                                                if (!component.hidden && component.ar_Polys.Length > 0)
                                                {
                                                    selectedChars.Add(component);
                                                }
                                            }
                                        }
                                    }

                                    //MARK_20201018_A 
                                    //Following statements are for the purpose of checking whether any objects visibilty has changed and if so then 
                                    //we need to update the Embree Scene
                                    foreach (EmbreeSample.Model charHolder in Renderer.scene_Static_Edge.instances.Values)
                                    {
                                        ((Component)charHolder.objSrc).generalFlag = true;
                                    }
                                    // generalFlag is scratch state here. It is set true on every
                                    // component in the scene, then cleared on every wanted one, so
                                    // a scene instance still true is no longer wanted. For
                                    // example, with A and B in the scene and only A wanted, B
                                    // stays true and forces a rebuild.
                                    foreach (Component component in selectedChars)
                                    {
                                        component.generalFlag = false;
                                    }
                                    foreach (EmbreeSample.Model charHolder in Renderer.scene_Static_Edge.instances.Values)
                                    {
                                        if (((Component)charHolder.objSrc).generalFlag)
                                        {
                                            reupdate = true;
                                            break;
                                        }
                                    }
                                    // The flag pass cannot see wanted components that are missing
                                    // from the scene, so a count mismatch catches those. For
                                    // example, a scene holding {A} against wanted {A, C} gives 1
                                    // against 2.
                                    if (selectedChars.Count != Renderer.scene_Static_Edge.instances.Values.Count)
                                    {
                                        reupdate = true;
                                    }

                                    //MARK_20201022_A Additional checking of all variable that could force an update
                                    if (!reupdate)
                                    {
                                        foreach (EmbreeSample.Model charHolder in Renderer.scene_Static_Edge.instances.Values)
                                        {
                                            Component component = (Component)charHolder.objSrc;
                                            // This runs only when nothing else has asked for a
                                            // rebuild. Any instance whose character, mesh or
                                            // component is marked as changed forces one.
                                            if (component.characterHolder.character.objTransformed_Embree_Edge || component.characterHolder.meshTransformed_Embree_Edge || component.meshUpdated_Embree_Edge)
                                            {
                                                reupdate = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }


                    if (reupdate)
                    {
                        // The whole scene is thrown away and recreated, so every instance is
                        // rebuilt even when only one changed.
                        Renderer.DisposeScene_Edge();
                        Renderer.CreateScene_Edge(Embree.RTC.device);
                        ArrayList activeComponents = new ArrayList();
                        foreach (CharacterHolder charHolder in modelDesigner.meshSplineCharacters)
                        {
                            if ((charHolder.isMeshObject && charHolder.IsVisible) && charHolder.Selected)
                            {
                                foreach (Component component in charHolder.components)
                                {
                                    if (!component.hidden && component.ar_Polys.Length > 0)
                                    {
                                        activeComponents.Add(component);
                                    }
                                }
                            }
                        }

                        if (activeComponents.Count > 0)
                        {
                            SlimDX.Matrix cameraMatViewProj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                            float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                            float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;
                            float mouseSelectionAllowance = ModelDesigner.mouseSelectionAllowance;
                            ArrayList modelsToAdd = new ArrayList();
                            foreach (Component component in activeComponents)
                            {
                                //Added an overriding transform because we only want to use the world center pos
                                //The camera has been computed streight into the coords of the individual objects
                                SlimDX.Matrix cameraNoRotMatIdentity = SlimDX.Matrix.Identity;
                                // The twelve values are the 3x3 part and the translation row of
                                // Matrix.Identity, so the instance adds no transform. The edge
                                // endpoints computed below are already placed by the camera
                                // projection.
                                EmbreeSample.Model embreeModel = new EmbreeSample.Model(component, Embree.RTC.device, cameraNoRotMatIdentity.M11, cameraNoRotMatIdentity.M12, cameraNoRotMatIdentity.M13, cameraNoRotMatIdentity.M21, cameraNoRotMatIdentity.M22, cameraNoRotMatIdentity.M23, cameraNoRotMatIdentity.M31, cameraNoRotMatIdentity.M32, cameraNoRotMatIdentity.M33, cameraNoRotMatIdentity.M41, cameraNoRotMatIdentity.M42, cameraNoRotMatIdentity.M43);
                                SlimDX.Vector3[] startGeoVert = new SlimDX.Vector3[component.ar_Edges.Length];
                                SlimDX.Vector3[] endGeoVert = new SlimDX.Vector3[component.ar_Edges.Length];
                                // The edges run serially when multithreading is disabled or the
                                // component has no edges. Otherwise the edge range is split into
                                // chunks for Parallel.ForEach.
                                if (AbstractGraphicWindow.MultiThreadingDisabled || (component != null && component.ar_Edges.Length < 1))
                                {
                                    for (int i = 0; i < component.ar_Edges.Length; i++)
                                    {
                                        int vert1 = component.ar_EdgeGeometryInfos[i].vertA;
                                        int vert2 = component.ar_EdgeGeometryInfos[i].vertB;
                                        // vertA and vertB index into ar_VertexGeometryInfos. Each
                                        // endpoint is taken to world space with the frame's
                                        // combined matrix before it is projected.
                                        SlimDX.Vector3 vecA = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vert1].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                        SlimDX.Vector3 vecB = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vert2].vPos_XXX, component.frame.CombinedTransformationMatrix);

                                        SlimDX.Vector3 vecA_clamped, vecB_clamped;
                                        // ProjectAndClampLinePoint receives both endpoints with
                                        // the view-projection, render target size and the near and
                                        // far plane positions, and returns the adjusted pair
                                        // through its out parameters.
                                        ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)component.ar_Edges[i], vecA, vecB, cameraMatViewProj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out vecA_clamped, out vecB_clamped);

                                        startGeoVert[i] = vecA_clamped;
                                        endGeoVert[i] = vecB_clamped;
                                    }
                                }
                                else
                                {
                                    // Partitioner.Create(0, n) hands out half-open ranges from
                                    // Item1 up to but not including Item2. Each index i is written
                                    // by exactly one task, so the two arrays need no locking.
                                    Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, component.ar_Edges.Length), (range, loopState) =>
                                    {
                                        for (int i = range.Item1; i < range.Item2; i++)
                                        {
                                            int vert1 = component.ar_EdgeGeometryInfos[i].vertA;
                                            int vert2 = component.ar_EdgeGeometryInfos[i].vertB;
                                            SlimDX.Vector3 vecA = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vert1].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                            SlimDX.Vector3 vecB = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[vert2].vPos_XXX, component.frame.CombinedTransformationMatrix);

                                            SlimDX.Vector3 vecA_clamped, vecB_clamped;
                                            ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)component.ar_Edges[i], vecA, vecB, cameraMatViewProj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out vecA_clamped, out vecB_clamped);

                                            startGeoVert[i] = vecA_clamped;
                                            endGeoVert[i] = vecB_clamped;
                                        }
                                    }
                                    );
                                }

                                SlimDX.Vector3[] vs = new SlimDX.Vector3[component.ar_Vertexs.Length];
                                for (int j = 0; j < vs.Length; j++)
                                {
                                    SlimDX.Vector3 tempPos = BaseVertex.ComputeWorldPosition(component.ar_Vertexs[j]);
                                    vs[j].X = tempPos.X;
                                    vs[j].Y = tempPos.Y;
                                    vs[j].Z = tempPos.Z;
                                }
                                SlimDX.Vector3[] vertBuffer_OBJ; int[] indBuffer_OBJ;
                                // BuildEdgesGeometry turns the matching start and end entries into
                                // one vertex buffer and one index buffer, using the selection
                                // allowance.
                                BuildEdgesGeometry(startGeoVert, endGeoVert, mouseSelectionAllowance, out vertBuffer_OBJ, out indBuffer_OBJ);

                                float[] vertBuffer_Embree = new float[vertBuffer_OBJ.Length * 3];
                                for (int i = 0; i < vertBuffer_OBJ.Length; i++)
                                {
                                    vertBuffer_Embree[i * 3] = vertBuffer_OBJ[i].X;
                                    vertBuffer_Embree[i * 3 + 1] = vertBuffer_OBJ[i].Y;
                                    vertBuffer_Embree[i * 3 + 2] = vertBuffer_OBJ[i].Z;
                                }

                                // The flattening step above uses the same three-floats-per-vertex
                                // layout as the vertex path.
                                embreeModel.AddMesh(Embree.RTC.device, vertBuffer_Embree, indBuffer_OBJ, null, null);
                                modelsToAdd.Add(embreeModel);

                            }

                            if (modelsToAdd.Count > 0)
                            {
                                EmbreeSample.Renderer.AddModels(modelsToAdd, Renderer.scene_Static_Edge);
                                // The scene is committed only when at least one model was added.
                                // With none, the freshly created scene stays empty and
                                // uncommitted.
                                Embree.RTC.Commit(Renderer.scene_Static_Edge.scenePtr);
                                Renderer.scene_Static_Edge.Device.CheckLastError();
                            }
                        }

                        Embree.RTC.device.CheckLastError();
                        if (Renderer.scene_Static_Edge != null)
                        {
                            // After a rebuild, the change flags on each instance's component, its
                            // holder and its character are cleared. The transform test above then
                            // stays quiet until something sets them again.
                            foreach (EmbreeSample.Model charHolder in Renderer.scene_Static_Edge.instances.Values)
                            {
                                Component component = (Component)charHolder.objSrc;
                                if (component.characterHolder.character.objTransformed_Embree_Edge || component.characterHolder.meshTransformed_Embree_Edge || component.meshUpdated_Embree_Edge)
                                {
                                    component.characterHolder.character.objTransformed_Embree_Edge = false;
                                    component.characterHolder.meshTransformed_Embree_Edge = false;
                                    component.meshUpdated_Embree_Edge = false;
                                }


                            }
                        }


                    }

                }
                catch (Exception ex)
                {
                    // Failures are handled the same way as in the vertex update.
                    if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(ex.ToString());
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        /// <summary>
        /// Works out what must change in the edge scene without touching the scene itself. It fills
        /// the five edge lists from the difference between the wanted components and
        /// Renderer.scene_Static_Edge.instances. The lists are emptied first, so a call with
        /// UseEmbree off leaves all five empty.
        /// </summary>
        public static void ManageEmbreeInstances_Edge(ModelDesigner modelDesigner)
        {
            modelsToAdd_Edge.Clear();
            modelsToDelete_Edge.Clear();
            modelsToHide_Edge.Clear();
            modelsToShow_Edge.Clear();
            modelsToUpdateGeo_Edge.Clear();

            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    bool reupdate = false;
                    // A new selection allowance or a switch to another present target marks every
                    // kept instance for a geometry update. Both values are stored for the next
                    // comparison.
                    if (mouseSelectionAllowance_Edge != AnimationDesignGraphicWindow.mouseSelectionAllowance ||
                        prt_Edge != modelDesigner.graphicWindow.selectedPresentTarget)
                    {
                        reupdate = true;
                    }
                    mouseSelectionAllowance_Edge = AnimationDesignGraphicWindow.mouseSelectionAllowance;
                    prt_Edge = modelDesigner.graphicWindow.selectedPresentTarget;

                    SlimDX.Matrix matViewProj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                    float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                    float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;
                    float mouseSelectionAllowance = AnimationDesignGraphicWindow.mouseSelectionAllowance;

                    ArrayList allComponents = new ArrayList();
                    foreach (CharacterHolder charHolder in modelDesigner.meshSplineCharacters)
                    {
                        // Image planes take part only while their holder is selected. Other
                        // visible mesh objects always take part.
                        if (charHolder.isMeshObject && charHolder.IsVisible && (!charHolder.character.isImagePlane || charHolder.Selected))
                        {
                            foreach (Component component in charHolder.components)
                            {
                                if (!component.hidden && component.ar_Polys.Length > 0)
                                {
                                    allComponents.Add(component);
                                }
                            }
                        }
                    }

                    ArrayList selectedComponents = new ArrayList();
                    foreach (Component component in allComponents)
                    {
                        // First generalFlag pass: every wanted component is marked, then the mark
                        // is removed from components already in the scene, so a marked component
                        // is new. Components whose mesh was updated are taken as well, so they get
                        // a fresh model even when already present.
                        component.generalFlag = true;
                    }
                    foreach (EmbreeSample.Model embreeModel in Renderer.scene_Static_Edge.instances.Values)
                    {
                        ((Component)embreeModel.objSrc).generalFlag = false;
                    }
                    foreach (Component component in allComponents)
                    {
                        if (component.generalFlag || component.meshUpdated_Embree_Edge)
                        {
                            selectedComponents.Add(component);
                        }
                    }

                    ArrayList dumyComponents = new ArrayList();
                    foreach (Component component in selectedComponents)
                    {
                        if (component.ar_Polys.Length > 0)
                        {
                            //Added an overriding transform because we only want to use the world center pos
                            //The camera has been computed streight into the coords of the individual objects
                            SlimDX.Matrix cameraNoRotMatIdentity = SlimDX.Matrix.Identity;
                            // New models get only the identity instance transform here; no mesh is
                            // attached to them in this method.
                            EmbreeSample.Model embreeModel = new EmbreeSample.Model(component, Embree.RTC.device, cameraNoRotMatIdentity.M11, cameraNoRotMatIdentity.M12, cameraNoRotMatIdentity.M13, cameraNoRotMatIdentity.M21, cameraNoRotMatIdentity.M22, cameraNoRotMatIdentity.M23, cameraNoRotMatIdentity.M31, cameraNoRotMatIdentity.M32, cameraNoRotMatIdentity.M33, cameraNoRotMatIdentity.M41, cameraNoRotMatIdentity.M42, cameraNoRotMatIdentity.M43);

                            modelsToAdd_Edge.Add(embreeModel);
                        }
                        else
                        {
                            // A component without polygons gets no new model. It is kept apart so
                            // that the next pass marks its scene instance for deletion.
                            dumyComponents.Add(component);
                        }
                    }

                    // Second generalFlag pass, reusing the same field. Scene components are
                    // marked, then unmarked if still wanted and not mesh-updated, and components
                    // without polygons are marked again; marked scene instances are deleted.
                    // Example: scene {A, B}, wanted {A, B, C}, B mesh-updated. A is kept, B's old
                    // instance is deleted, and B and C are added as new models.
                    foreach (EmbreeSample.Model embreeModel in Renderer.scene_Static_Edge.instances.Values)
                    {
                        ((Component)embreeModel.objSrc).generalFlag = true;
                    }
                    foreach (Component component in allComponents)
                    {
                        if (!component.meshUpdated_Embree_Edge)
                        {
                            component.generalFlag = false;
                        }
                    }
                    foreach (Component component in dumyComponents)
                    {
                        component.generalFlag = true;
                    }
                    foreach (EmbreeSample.Model embreeModel in Renderer.scene_Static_Edge.instances.Values)
                    {
                        if (((Component)embreeModel.objSrc).generalFlag)
                        {
                            modelsToDelete_Edge.Add(embreeModel);
                        }
                    }
                    foreach (EmbreeSample.Model embreeModel in Renderer.scene_Static_Edge.instances.Values)
                    {
                        // Only surviving instances are checked for visibility. The model's hidden
                        // flag is compared with the component's hidden state and its holder's
                        // IsVisible, and a mismatch queues a hide or a show.
                        if (!modelsToDelete_Edge.Contains(embreeModel))
                        {
                            Component component = (Component)embreeModel.objSrc;
                            bool componentHidden = component.hidden || !((CharacterHolder)component.characterHolder).IsVisible;
                            if (embreeModel.hidden != componentHidden)
                            {
                                if (componentHidden)
                                {
                                    modelsToHide_Edge.Add(embreeModel);
                                }
                                else
                                {
                                    modelsToShow_Edge.Add(embreeModel);
                                }
                            }

                            // Geometry is queued for rebuilding when the character or mesh moved,
                            // when either view-change flag is set, when the previous wheel zoom
                            // blocked an update, or when the allowance or present target changed
                            // above. This method only reads these flags and clears none of them.
                            if ((component.characterHolder.meshTransformed_Embree_Edge || component.characterHolder.character.objTransformed_Embree_Edge || AbstractGraphicWindow.embreeViewChanged_Edge || modelDesigner.changeFlags.viewChanged || modelDesigner.streamLineEngine.embreeUpdateBlockedByWheelZoomPrev) || reupdate)
                            {
                                modelsToUpdateGeo_Edge.Add(embreeModel);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // As in the other methods, a failure disables UseEmbree. Any lists already
                    // filled before the exception keep their entries.
                    if (AbstractGraphicWindow.DebugingStatic) MessageBox.Show(ex.ToString());
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }
    }
}
