/*
 * Keeps the Embree ray-tracing scenes in step with the designer's meshes: polygon models go into
 * the static scene, and edges go into a separate edge scene as screen-space line geometry. For
 * polygons, ManageEmbreeInstances_PolyOnly_New only plans the work. It compares the visible
 * components with the models already in the static scene and fills the shared add, delete, hide,
 * show, geometry and transform lists. UpdateEmbreeInstances_Poly then applies those lists to the
 * renderer, clears the dirty flags of every touched component and commits the scene. The edge
 * update follows the same pattern over its own edge lists, and any exception turns Embree off
 * globally.
 */
using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Applies the pending edge lists to the edge scene. Each added or geometry-updated
        /// component has its edges projected to screen space, widened by BuildEdgesGeometry into a
        /// mesh, flattened and handed to the renderer. Hide and show follow, then the dirty flags
        /// are reset and the scene is committed. The edge scene therefore holds screen-space
        /// geometry, so it depends on the current view and projection as well as on the model.
        /// </summary>
        public static void UpdateEmbreeInstances_Edge(ModelDesigner modelDesigner)
        {
            try
            {

                // SlimDX uses row vectors, so a point is multiplied by view first and then
                // projection; the operand order here must stay view * projection.
                Matrix matViewProj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;
                // The mouse-selection allowance is passed to BuildEdgesGeometry, so the edge mesh
                // can be hit within that tolerance of the projected line.
                float inputTolerance = AnimationDesignGraphicWindow.mouseSelectionAllowance;
                if (modelsToAdd_Edge.Count > 0 || modelsToDelete_Edge.Count > 0)
                {
                    // Deletions are sent before additions, so a component whose old model is
                    // deleted and whose new model is added ends up with only the new one.
                    if (modelsToDelete_Edge.Count > 0)
                        EmbreeSample.Renderer.DeleteModels_Edge_Scr(modelsToDelete_Edge);

                    if (modelsToAdd_Edge.Count > 0)
                    {
                        foreach (EmbreeSample.Model model in modelsToAdd_Edge)
                        {
                            // Every queued model's objSrc must be a Component; any other type
                            // throws here, which lands in the catch below and disables Embree.
                            Component component = (Component)model.objSrc;
                            // Both arrays have one slot per edge, indexed by edge number. Slot i
                            // holds the projected start and end of edge i, so the parallel loop
                            // below never has two workers writing the same slot.
                            SlimDX.Vector3[] screenSpaceLinePointFromA = new SlimDX.Vector3[component.ar_Edges.Length];
                            SlimDX.Vector3[] screenSpaceLinePointFromB = new SlimDX.Vector3[component.ar_Edges.Length];
                            // The sequential path also covers components with no edges.
                            // Partitioner.Create throws when the range end is not greater than its
                            // start, so Create(0, 0) must never be reached.
                            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Edges.Length < 1)
                            {
                                for (int i = 0; i < component.ar_Edges.Length; i++)
                                {
                                    // vertA and vertB index into ar_VertexGeometryInfos, and each
                                    // endpoint is moved into world space by the frame's combined
                                    // matrix. TransformCoordinate divides by w.
                                    int i1 = component.ar_EdgeGeometryInfos[i].vertA;
                                    int i2 = component.ar_EdgeGeometryInfos[i].vertB;
                                    SlimDX.Vector3 v1 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i1].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                    SlimDX.Vector3 v2 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i2].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                    // The near and far plane positions are passed along with the
                                    // view-projection matrix and viewport size; the clamped
                                    // screen-space endpoints come back through the out slots for
                                    // this edge.
                                    ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)component.ar_Edges[i], v1, v2, matViewProj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out screenSpaceLinePointFromA[i], out screenSpaceLinePointFromB[i]);

                                }
                            }
                            else
                            {
                                // The range partitioner hands each worker a contiguous block of
                                // edge indices instead of one delegate call per edge. The lambda
                                // only reads the component, matrix and sizes, and writes disjoint
                                // array slots. Parallel.ForEach returns only after every block has
                                // finished.
                                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, component.ar_Edges.Length),
            (range, loopState) => // passing in our delegate
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    int i1 = component.ar_EdgeGeometryInfos[i].vertA;
                    int i2 = component.ar_EdgeGeometryInfos[i].vertB;
                    SlimDX.Vector3 v1 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i1].vPos_XXX, component.frame.CombinedTransformationMatrix);
                    SlimDX.Vector3 v2 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i2].vPos_XXX, component.frame.CombinedTransformationMatrix);
                    ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)component.ar_Edges[i], v1, v2, matViewProj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out screenSpaceLinePointFromA[i], out screenSpaceLinePointFromB[i]);

                }
            }
        );
                            }
                            SlimDX.Vector3[] points;
                            int[] indices;
                            // Turns each pair of projected endpoints into a point list and an
                            // index list that Embree can intersect.
                            BuildEdgesGeometry(screenSpaceLinePointFromA, screenSpaceLinePointFromB, inputTolerance, out points, out indices);
                            // Embree takes a flat float array, so each point fills three
                            // consecutive slots; for example, points[2] goes to edgePoints[6], [7]
                            // and [8].
                            float[] edgePoints = new float[points.Length * 3];
                            for (int i = 0; i < points.Length; i++)
                            {
                                edgePoints[i * 3] = points[i].X;
                                edgePoints[i * 3 + 1] = points[i].Y;
                                edgePoints[i * 3 + 2] = points[i].Z;
                            }
                            

                            // Edge meshes are added with null polygon and face-index arrays; only
                            // the widened points and their indices describe them.
                            model.AddMesh(Embree.RTC.device, edgePoints, indices, null, null);


                        }
                        // All new edge models are added in one call, after every mesh has been
                        // built.
                        EmbreeSample.Renderer.AddModels(modelsToAdd_Edge, EmbreeSample.Renderer.scene_Static_Edge);
                    }
                }

                // Geometry updates rebuild the screen-space points of models that are already in
                // the edge scene. Unlike the add path, this loop polls embreeBreak so a long
                // rebuild can be abandoned.
                if (modelsToUpdateGeo_Edge.Count > 0)
                {
                    // Gets one float array per model, appended in the same order as
                    // modelsToUpdateGeo_Edge is iterated.
                    ArrayList verticesAndFaceIndicesArray = new ArrayList();
                    foreach (EmbreeSample.Model model in modelsToUpdateGeo_Edge)
                    {
                        Component component = (Component)model.objSrc;
                        SlimDX.Vector3[] screenSpaceLinePointFromA = new SlimDX.Vector3[component.ar_Edges.Length];
                        SlimDX.Vector3[] screenSpaceLinePointFromB = new SlimDX.Vector3[component.ar_Edges.Length];
                        if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Edges.Length < 1)
                        {
                            for (int i = 0; i < component.ar_Edges.Length; i++)
                            {
                                // A set break stops the loop early and leaves the remaining
                                // endpoint slots at zero vectors. Those partial results are never
                                // applied, because the renderer update and the commit below both
                                // require the flag to be clear.
                                if (AbstractGraphicWindow.embreeBreak)
                                    break;
                                int i1 = component.ar_EdgeGeometryInfos[i].vertA;
                                int i2 = component.ar_EdgeGeometryInfos[i].vertB;
                                SlimDX.Vector3 v1 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i1].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                SlimDX.Vector3 v2 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i2].vPos_XXX, component.frame.CombinedTransformationMatrix);
                                ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)component.ar_Edges[i], v1, v2, matViewProj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out screenSpaceLinePointFromA[i], out screenSpaceLinePointFromB[i]);
                            }
                        }
                        else
                        {

                            System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, component.ar_Edges.Length),
            (range, loopState) => // passing in our delegate
            {
                for (int i = range.Item1; i < range.Item2; i++)
                {
                    // Inside the parallel loop, break ends only this worker's block; the other
                    // blocks check the flag themselves and stop at their next index.
                    if (AbstractGraphicWindow.embreeBreak)
                        break;
                    int i1 = component.ar_EdgeGeometryInfos[i].vertA;
                    int i2 = component.ar_EdgeGeometryInfos[i].vertB;
                    SlimDX.Vector3 v1 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i1].vPos_XXX, component.frame.CombinedTransformationMatrix);
                    SlimDX.Vector3 v2 = SlimDX.Vector3.TransformCoordinate(component.ar_VertexGeometryInfos[i2].vPos_XXX, component.frame.CombinedTransformationMatrix);
                    ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)component.ar_Edges[i], v1, v2, matViewProj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out screenSpaceLinePointFromA[i], out screenSpaceLinePointFromB[i]);
                }
            }
        );
                        }
                        var vertices = new SlimDX.Vector3[component.ar_Vertexs.Length];
                        for (int i = 0; i < vertices.Length; i++)
                        {
                            if (AbstractGraphicWindow.embreeBreak)
                                break;
                            var v1 = BaseVertex.ComputeWorldPosition(component.ar_Vertexs[i]);
                            vertices[i].X = v1.X;
                            vertices[i].Y = v1.Y;
                            vertices[i].Z = v1.Z;
                        }
                        SlimDX.Vector3[] points;
                        int[] indices;
                        BuildEdgesGeometry(screenSpaceLinePointFromA, screenSpaceLinePointFromB, inputTolerance, out points, out indices);
                        float[] edgePoints = new float[points.Length * 3];

                        for (int i = 0; i < points.Length; i++)
                        {
                            // If a break arrives here the float array is left partly filled; it is
                            // still appended but discarded by the check after the loop.
                            if (AbstractGraphicWindow.embreeBreak)
                                break;
                           
                            edgePoints[i * 3] = points[i].X;
                            edgePoints[i * 3 + 1] = points[i].Y;
                            edgePoints[i * 3 + 2] = points[i].Z;

                        }
                        verticesAndFaceIndicesArray.Add(edgePoints);

                    }
                    // The geometry is pushed only when no break arrived during any model's
                    // rebuild, so the renderer never receives a partly built set.
                    if (!AbstractGraphicWindow.embreeBreak)
                    {
                        EmbreeSample.Renderer.UpdateModelGeometry(EmbreeSample.Renderer.scene_Static_Edge, modelsToUpdateGeo_Edge, verticesAndFaceIndicesArray, true);
                    }

                }
                // On a break the whole finishing stage is skipped: hide and show are not applied,
                // dirty flags stay set, nothing is committed, and embreeViewChanged_Edge keeps its
                // value.
                if (!AbstractGraphicWindow.embreeBreak)
                {
                    if (modelsToHide_Edge.Count > 0)
                        EmbreeSample.Renderer.DisableModels_Edge_Scr(modelsToHide_Edge);
                    if (modelsToShow_Edge.Count > 0)
                        EmbreeSample.Renderer.EnableModels_Edge_Scr(modelsToShow_Edge);
                    // All pending edge models are gathered so their dirty flags can be cleared. A
                    // model that sits in more than one list is just reset more than once.
                    ArrayList modelsForResetList = new ArrayList();
                    foreach (object model in modelsToAdd_Edge)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToDelete_Edge)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToHide_Edge)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToShow_Edge)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToUpdateGeo_Edge)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsForResetList)
                    {
                        Component comp = (Component)((EmbreeSample.Model)model).objSrc;
                        comp.meshUpdated_Embree_Edge = false;
                        // Components without a character holder only have their own flag cleared.
                        // When a holder exists, its character is used without a null check.
                        if (comp.characterHolder != null)
                        {
                            comp.characterHolder.meshTransformed_Embree_Edge = false;
                            comp.characterHolder.character.objTransformed_Embree_Edge = false;
                        }
                    }
                    // Commit runs after every add, delete, update, hide and show, so ray queries
                    // see all of them together. Afterwards the scene is marked committed and the
                    // view-changed flag is cleared.
                    Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static_Edge.scenePtr);
                    embreeSceneCommited_Edge = true;
                    AbstractGraphicWindow.embreeViewChanged_Edge = false;
                }
            }
            catch (System.Exception exc)
            {
                // Any failure in this update shows a message box only in debug mode, and then
                // switches Embree off by clearing UseEmbree.
                if (AbstractGraphicWindow.DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(exc.ToString());
                AbstractGraphicWindow.UseEmbree = false;
            }
        }


        /// <summary>
        /// Assigns references, not copies: each "2" field then points at the same ArrayList as its
        /// source. ManageEmbreeInstances_PolyOnly_New allocates fresh lists, so after it runs the
        /// "2" fields still hold the previous set. A Clear on the originals would empty the "2"
        /// fields too.
        /// </summary>
        public void UpdateEmbreeUpdateModelArrays_Poly()
        {

            modelsToAdd_Poly2 = modelsToAdd_Poly;
            modelsToDelete_Poly2 = modelsToDelete_Poly;
            modelsToHide_Poly2 = modelsToHide_Poly;
            modelsToShow_Poly2 = modelsToShow_Poly;
            modelsToUpdateGeo_Poly2 = modelsToUpdateGeo_Poly;
            modelsUpdateTransform_Poly2 = modelsUpdateTransform_Poly;


        }

        /// <summary>
        /// Plans and applies polygon changes in a single pass. Unlike the _New and Update pair, it
        /// builds meshes while planning, talks to the renderer immediately, and also hides models
        /// whose holder is not selected.
        /// </summary>
        public static void ManageEmbreeInstances_PolyOnly_NotUsed(ModelDesigner modelDesigner)
        {
            // The lists are cleared in place, so every other reference to them, including the "2"
            // fields, sees them emptied.
            modelsToAdd_Poly.Clear();
            modelsToDelete_Poly.Clear();
            modelsToHide_Poly.Clear();
            modelsToShow_Poly.Clear();
            modelsToUpdateGeo_Poly.Clear();
            modelsUpdateTransform_Poly.Clear();
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {


                    // Candidates are the non-hidden components with at least one polygon, taken
                    // from visible mesh-object character holders.
                    ArrayList parentComponentList = new ArrayList();
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (ch.isMeshObject && ch.IsVisible)
                        {
                            foreach (Component component in ch.components)
                            {
                                if (!component.hidden && component.ar_Polys.Length != 0)
                                {
                                    parentComponentList.Add(component);
                                }
                            }
                        }
                    }
                    // generalFlag is used as a scratch mark for a set difference. First, every
                    // candidate is set true; then every component that already has a scene model
                    // is set false. A component left true is a candidate with no model yet.
                    ArrayList componentsWithGeoUpdated = new ArrayList();
                    foreach (Object component in parentComponentList)
                    {
                        ((Component)component).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model modelx in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)modelx.objSrc).generalFlag = false;
                    }

                    // Example: A is in the scene and unchanged, B is in the scene with meshUpdated
                    // set, and C is new. After the marks, A and B are false and C is true. The
                    // selected set is B, through its mesh flag, and C, through its mark.
                    foreach (Component component in parentComponentList)
                    {
                        if (component.generalFlag || component.meshUpdated_Embree_Poly)
                        {
                            componentsWithGeoUpdated.Add(component);
                        }
                    }

                    ArrayList componentsWithNoFaces_Poly = new ArrayList();
                    foreach (Component component in componentsWithGeoUpdated)
                    {
                        // The world matrix is read before the mesh is built, so the model's
                        // instance transform matches the frame at this moment.
                        var cWorldMatrix = component.frame.CombinedTransformationMatrix;
                        float[] points;
                        int[] edges;
                        int[] polygonList;
                        int[] faceIndices;
                        RetrieveVerticesAndFaceIndices(component, out points, out edges, out polygonList, out faceIndices);
                        // Components that yield no edge indices get no model; they are recorded so
                        // the delete pass below can remove any model they already have.
                        if (edges.Length != 0)
                        {

                            // The model takes the upper 3x3 of the matrix plus the translation row
                            // M41 to M43; the fourth column is not passed.
                            EmbreeSample.Model o = new EmbreeSample.Model(component, Embree.RTC.device, cWorldMatrix.M11, cWorldMatrix.M12, cWorldMatrix.M13, cWorldMatrix.M21, cWorldMatrix.M22, cWorldMatrix.M23, cWorldMatrix.M31, cWorldMatrix.M32, cWorldMatrix.M33, cWorldMatrix.M41, cWorldMatrix.M42, cWorldMatrix.M43);
                            o.AddMesh(Embree.RTC.device, points, edges, polygonList, faceIndices);
                            modelsToAdd_Poly.Add(o);
                        }
                        else
                        {
                            componentsWithNoFaces_Poly.Add(component);
                        }
                    }
                    // Second marking pass to choose deletions. Every component with a scene model
                    // is set true, candidates whose mesh did not change are set back to false, and
                    // faceless components are forced true. In the earlier example, A ends false
                    // and B stays true, so B's old model is deleted and replaced. A scene
                    // component that is no longer a candidate stays true and is deleted.
                    foreach (EmbreeSample.Model modelx in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)modelx.objSrc).generalFlag = true;
                    }
                    foreach (Component component in parentComponentList)
                    {
                        if (!component.meshUpdated_Embree_Poly)
                        {
                            component.generalFlag = false;
                        }
                    }
                    foreach (Object component in componentsWithNoFaces_Poly)
                    {
                        ((Component)component).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                            modelsToDelete_Poly.Add(model);
                    }
                    // Here deletions and additions reach the renderer straight away, and the later
                    // loops read the scene instances after these changes.
                    if (modelsToAdd_Poly.Count > 0 || modelsToDelete_Poly.Count > 0)
                    {
                        if (modelsToDelete_Poly.Count > 0)
                            EmbreeSample.Renderer.DeleteModels(modelsToDelete_Poly);
                        if (modelsToAdd_Poly.Count > 0)
                            EmbreeSample.Renderer.AddModels(modelsToAdd_Poly, EmbreeSample.Renderer.scene_Static);
                    }
                    // The mesh-update flag is cleared on every candidate whether or not it was
                    // rebuilt, so each mesh change is handled once.
                    foreach (Object component in parentComponentList)
                    {
                        ((Component)component).meshUpdated_Embree_Poly = false;
                    }

                    ArrayList modelsForGeoUpdate = new ArrayList();
                    ArrayList modelsForTransformUpdate = new ArrayList();
                    // Models queued for deletion are skipped. For the rest, the model's current
                    // hidden state is compared with the one wanted, and only a change queues a
                    // hide or show.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (!modelsToDelete_Poly.Contains(model))
                        {
                            Component comp = (Component)model.objSrc;
                            // In this method a model is also hidden when its holder is not
                            // selected.
                            bool hidden = comp.hidden || !((CharacterHolder)comp.characterHolder).IsVisible || !((CharacterHolder)comp.characterHolder).Selected;
                            if (model.hidden != hidden)
                            {
                                if (hidden)
                                    modelsToHide_Poly.Add((object)model);
                                else
                                    modelsToShow_Poly.Add((object)model);
                            }
                            // A mesh change on the holder queues a geometry update carrying
                            // freshly retrieved points; the holder's flag is cleared as soon as it
                            // is seen.
                            if (comp.characterHolder.meshTransformed_Embree_Poly)
                            {
                                comp.characterHolder.meshTransformed_Embree_Poly = false;

                                float[] points;
                                int[] edges;
                                int[] polygonList;
                                int[] faceIndices;
                                RetrieveVerticesAndFaceIndices(comp, out points, out edges, out polygonList, out faceIndices);
                                modelsToUpdateGeo_Poly.Add(model);
                                modelsForGeoUpdate.Add(points);
                            }
                        }
                    }


                    // A transform change on the character queues a new instance matrix for the
                    // model, and the character's flag is cleared as soon as it is seen.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (!modelsToDelete_Poly.Contains(model))
                        {
                            Component comp = (Component)model.objSrc;
                            if (comp.characterHolder.character.objTransformed_Embree_Poly)
                            {

                                comp.characterHolder.character.objTransformed_Embree_Poly = false;

                                var cWorldMatrix = comp.frame.CombinedTransformationMatrix;
                                // Twelve floats, row by row without the fourth column. A pure
                                // translation by (tx, ty, tz) gives {1,0,0, 0,1,0, 0,0,1,
                                // tx,ty,tz}.
                                float[] p = { cWorldMatrix.M11, cWorldMatrix.M12, cWorldMatrix.M13, cWorldMatrix.M21, cWorldMatrix.M22, cWorldMatrix.M23, cWorldMatrix.M31, cWorldMatrix.M32, cWorldMatrix.M33, cWorldMatrix.M41, cWorldMatrix.M42, cWorldMatrix.M43 };

                                modelsUpdateTransform_Poly.Add(model);
                                modelsForTransformUpdate.Add(p);
                            }

                        }
                    }

                    // Geometry, transform, hide and show updates are applied in that order, each
                    // only when its list is non-empty.
                    if (modelsToUpdateGeo_Poly.Count > 0)
                        EmbreeSample.Renderer.UpdateModelGeometry(EmbreeSample.Renderer.scene_Static, modelsToUpdateGeo_Poly, modelsForGeoUpdate, false);

                    if (modelsUpdateTransform_Poly.Count > 0)
                        EmbreeSample.Renderer.UpdateModelTransform(modelsUpdateTransform_Poly, modelsForTransformUpdate);
                    if (modelsToHide_Poly.Count > 0)
                        EmbreeSample.Renderer.DisableModels(modelsToHide_Poly);
                    if (modelsToShow_Poly.Count > 0)
                        EmbreeSample.Renderer.EnableModels(modelsToShow_Poly);
                    // Flags are reset and the scene is committed only when at least one list
                    // changed anything, so an idle pass leaves Embree untouched.
                    if (modelsUpdateTransform_Poly.Count > 0 || modelsToUpdateGeo_Poly.Count > 0 || modelsToAdd_Poly.Count > 0 || modelsToDelete_Poly.Count > 0 || modelsToHide_Poly.Count > 0 || modelsToShow_Poly.Count > 0)
                    {
                        ArrayList modelsForResetList = new ArrayList();
                        foreach (object model in modelsToAdd_Poly)
                            modelsForResetList.Add(model);
                        foreach (object model in modelsToDelete_Poly)
                            modelsForResetList.Add(model);
                        foreach (object model in modelsToHide_Poly)
                            modelsForResetList.Add(model);
                        foreach (object model in modelsToShow_Poly)
                            modelsForResetList.Add(model);
                        foreach (object model in modelsToUpdateGeo_Poly)
                            modelsForResetList.Add(model);
                        foreach (object model in modelsUpdateTransform_Poly)
                            modelsForResetList.Add(model);
                        foreach (object model in modelsForResetList)
                        {
                            Component comp = (Component)((EmbreeSample.Model)model).objSrc;
                            comp.meshUpdated_Embree_Poly = false;
                            if (comp.characterHolder != null)
                            {
                                comp.characterHolder.meshTransformed_Embree_Poly = false;
                                comp.characterHolder.character.objTransformed_Embree_Poly = false;
                            }
                        }
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static.scenePtr);
                    }
                    // The committed flag is set even when nothing was committed in this pass.
                    embreeSceneCommited_Poly = true;
                }



                catch (System.Exception exc)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                        System.Windows.Forms.MessageBox.Show(exc.ToString());
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }
        /// <summary>
        /// Only plans the polygon work. It fills the six shared lists and changes no renderer state
        /// and no dirty flags; UpdateEmbreeInstances_Poly must run afterwards to build meshes,
        /// apply the lists, clear the flags and commit.
        /// </summary>
        public static void ManageEmbreeInstances_PolyOnly_New(ModelDesigner modelDesigner)
        {


            // Fresh lists are allocated instead of being cleared, so lists captured earlier
            // through the "2" fields keep their contents.
            modelsToAdd_Poly = new ArrayList();
            modelsToDelete_Poly = new ArrayList();
            modelsToHide_Poly = new ArrayList();
            modelsToShow_Poly = new ArrayList();
            modelsToUpdateGeo_Poly = new ArrayList();
            modelsUpdateTransform_Poly = new ArrayList();




            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {


                    ArrayList parentComponentList = new ArrayList();
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (ch.isMeshObject && ch.IsVisible)
                        {
                            // Image-plane characters take part only while selected; all other mesh
                            // characters take part whenever they are visible.
                            if (!ch.character.isImagePlane || ch.Selected)
                            {
                                foreach (Component component in ch.components)
                                {
                                    if (!component.hidden && component.ar_Polys.Length != 0)
                                    {
                                        parentComponentList.Add(component);
                                    }
                                }
                            }
                        }
                    }
                    // The same two-pass generalFlag difference as in
                    // ManageEmbreeInstances_PolyOnly_NotUsed decides which components need a new
                    // model and which old models must go.
                    ArrayList componentsWithGeoUpdated = new ArrayList();
                    foreach (Object component in parentComponentList)
                    {
                        ((Component)component).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = false;
                    }

                    foreach (Component component in parentComponentList)
                    {
                        if (component.generalFlag || component.meshUpdated_Embree_Poly)
                        {
                            componentsWithGeoUpdated.Add(component);
                        }
                    }

                    ArrayList componentsWithNoFaces_Poly = new ArrayList();
                    foreach (Component component in componentsWithGeoUpdated)
                    {
                        // New models are created with only their world transform; their mesh is
                        // retrieved and attached later, in UpdateEmbreeInstances_Poly.
                        if (component.ar_Polys.Length != 0)
                        {
                            var cWorldMatrix = component.frame.CombinedTransformationMatrix;
                            EmbreeSample.Model o = new EmbreeSample.Model(component, Embree.RTC.device, cWorldMatrix.M11, cWorldMatrix.M12, cWorldMatrix.M13, cWorldMatrix.M21, cWorldMatrix.M22, cWorldMatrix.M23, cWorldMatrix.M31, cWorldMatrix.M32, cWorldMatrix.M33, cWorldMatrix.M41, cWorldMatrix.M42, cWorldMatrix.M43);
                            modelsToAdd_Poly.Add(o);
                        }
                        else
                        {
                            componentsWithNoFaces_Poly.Add(component);
                        }
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = true;
                    }
                    foreach (Component component in parentComponentList)
                    {
                        if (!component.meshUpdated_Embree_Poly)
                        {
                            component.generalFlag = false;
                        }
                    }
                    foreach (Object component in componentsWithNoFaces_Poly)
                    {
                        ((Component)component).generalFlag = true;
                    }
                    // Any scene model whose component is still marked at this point is queued for
                    // deletion; a changed component's old model goes here while its replacement
                    // waits in the add list.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                            modelsToDelete_Poly.Add(model);
                    }


                    ArrayList modelsForGeoUpdate = new ArrayList();
                    ArrayList modelsForTransformUpdate = new ArrayList();
                    // This loop and the next read the scene as it stands before this plan is
                    // applied, so models in the add list get no hide, show or update entries.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (!modelsToDelete_Poly.Contains(model))
                        {
                            Component comp = (Component)model.objSrc;
                            // Here the hidden state ignores selection: a model is hidden only when
                            // its component is hidden or its holder is invisible.
                            bool hidden = comp.hidden || (((CharacterHolder)comp.characterHolder).IsVisible == false);
                            if (model.hidden != hidden)
                            {
                                if (hidden)
                                    modelsToHide_Poly.Add((object)model);
                                else
                                    modelsToShow_Poly.Add((object)model);
                            }
                            // Only queued here; the holder's mesh flag is cleared later, when the
                            // update actually retrieves the new points.
                            if (comp.characterHolder.meshTransformed_Embree_Poly)
                            {
                                modelsToUpdateGeo_Poly.Add(model);
                            }
                        }
                    }


                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (!modelsToDelete_Poly.Contains(model))
                        {
                            Component comp = (Component)model.objSrc;
                            // Queues a transform update for models whose character moved; the
                            // character's flag is also left for the update method to clear.
                            if (comp.characterHolder.character.objTransformed_Embree_Poly)
                            {
                                modelsUpdateTransform_Poly.Add(model);

                            }

                        }
                    }


                  

                }



                catch (System.Exception exc)
                {
                    // A planning failure disables Embree in the same way as the update methods do.
                    if (AbstractGraphicWindow.DebugingStatic)
                        System.Windows.Forms.MessageBox.Show(exc.ToString());
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }
        /// <summary>
        /// Carries out the plan left in the shared polygon lists: it deletes old models, builds and
        /// adds new ones, refreshes geometry and transforms, applies visibility, resets the dirty
        /// flags and commits. It does not check UseEmbree itself.
        /// </summary>
        public static void UpdateEmbreeInstances_Poly(ModelDesigner modelDesigner)
        {
            try
            {

                Matrix matViewProj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;
                float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;
                float inputTolerance = ModelDesigner.mouseSelectionAllowance;


                if (modelsToAdd_Poly.Count > 0 || modelsToDelete_Poly.Count > 0)
                {
                    // Deletions go first, so a replaced component never has both its old and new
                    // model in the scene.
                    if (modelsToDelete_Poly.Count > 0)
                        EmbreeSample.Renderer.DeleteModels(modelsToDelete_Poly);
                    if (modelsToAdd_Poly.Count > 0)
                    {
                        // Models planned without a mesh get their points, edges, polygon list and
                        // face indices attached here, just before the whole batch is added.
                        foreach (EmbreeSample.Model model in modelsToAdd_Poly)
                        {
                            Component component = (Component)model.objSrc;
                            var cWorldMatrix = component.frame.CombinedTransformationMatrix;
                            float[] points;
                            int[] edges;
                            int[] polygonList;
                            int[] faceIndices;
                            RetrieveVerticesAndFaceIndices(component, out points, out edges, out polygonList, out faceIndices);
                            model.AddMesh(Embree.RTC.device, points, edges, polygonList, faceIndices);

                        }

                        EmbreeSample.Renderer.AddModels(modelsToAdd_Poly, EmbreeSample.Renderer.scene_Static);
                    }
                }

                if (modelsToUpdateGeo_Poly.Count > 0)
                {
                    // One float array of freshly retrieved points per model, appended in the same
                    // order as modelsToUpdateGeo_Poly.
                    ArrayList geoGameData = new ArrayList();
                    foreach (EmbreeSample.Model model in modelsToUpdateGeo_Poly)
                    {
                        Component component = (Component)model.objSrc;
                        float[] points;
                        int[] edges;
                        int[] polygonList;
                        int[] faceIndices;

                        // The holder's mesh flag is cleared before the points are read, so a
                        // change made during retrieval sets it again and is handled next time.
                        component.characterHolder.meshTransformed_Embree_Poly = false;
                        RetrieveVerticesAndFaceIndices(component, out points, out edges, out polygonList, out faceIndices);
                        geoGameData.Add(points);


                    }
                    EmbreeSample.Renderer.UpdateModelGeometry(EmbreeSample.Renderer.scene_Static, modelsToUpdateGeo_Poly, geoGameData, false);

                }
                if (modelsUpdateTransform_Poly.Count > 0)
                {
                    ArrayList transformGameData = new ArrayList();
                    // Each queued model gets its current world matrix packed as twelve floats, the
                    // same layout the Model constructor receives.
                    foreach (EmbreeSample.Model model in modelsUpdateTransform_Poly)
                    {
                        Component component = (Component)model.objSrc;
                        // The character's transform flag is cleared before the matrix is read, so
                        // a later move sets it again.
                        component.characterHolder.character.objTransformed_Embree_Poly = false;
                        var cWorldMatrix = component.frame.CombinedTransformationMatrix;
                        float[] p = { cWorldMatrix.M11, cWorldMatrix.M12, cWorldMatrix.M13, cWorldMatrix.M21, cWorldMatrix.M22, cWorldMatrix.M23, cWorldMatrix.M31, cWorldMatrix.M32, cWorldMatrix.M33, cWorldMatrix.M41, cWorldMatrix.M42, cWorldMatrix.M43 };

                        transformGameData.Add(p);

                    }
                    EmbreeSample.Renderer.UpdateModelTransform(modelsUpdateTransform_Poly, transformGameData);

                }
                {

                    // This block is not guarded by any condition, so hide, show, the flag reset
                    // and the commit run on every call, even when all lists are empty.
                    if (modelsToHide_Poly.Count > 0)
                        EmbreeSample.Renderer.DisableModels(modelsToHide_Poly);
                    if (modelsToShow_Poly.Count > 0)
                        EmbreeSample.Renderer.EnableModels(modelsToShow_Poly);
                    // Every model touched in this round has the mesh, holder and character flags
                    // cleared, so the next plan starts clean; a model held in several lists is
                    // just reset more than once.
                    ArrayList modelsForResetList = new ArrayList();
                    foreach (object model in modelsToAdd_Poly)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToDelete_Poly)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToHide_Poly)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToShow_Poly)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsToUpdateGeo_Poly)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsUpdateTransform_Poly)
                        modelsForResetList.Add(model);
                    foreach (object model in modelsForResetList)
                    {
                        Component comp = (Component)((EmbreeSample.Model)model).objSrc;
                        comp.meshUpdated_Embree_Poly = false;
                        if (comp.characterHolder != null)
                        {
                            comp.characterHolder.meshTransformed_Embree_Poly = false;
                            comp.characterHolder.character.objTransformed_Embree_Poly = false;
                        }
                    }
                    // The static scene is committed after all changes have been applied, so ray
                    // queries see one consistent scene.
                    Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static.scenePtr);
                    embreeSceneCommited_Poly = true;

                }
            }
            catch (System.Exception exc)
            {
                // In debug mode the message also shows Environment.StackTrace, which is the stack
                // of this catch block and not the throw site. After that, Embree is disabled.
                if (AbstractGraphicWindow.DebugingStatic)
                    System.Windows.Forms.MessageBox.Show(exc.ToString() + "\r\r" + Environment.StackTrace);
                AbstractGraphicWindow.UseEmbree = false;
            }
        }



    }
}
