/*
 * Keeps Embree ray-tracing scenes in step with the mesh components of a ModelDesigner, and
 * flattens a component's vertices and polygons into the float and index arrays such scenes take.
 * The two incremental methods pick the visible components that have polygons and use each
 * component's generalFlag as a scratch marker to find which need new instances and which existing
 * instances must go. They build triangle, edge and vertex instances from the component's combined
 * frame transform, then push visibility, geometry and transform changes driven by dirty flags on
 * the component, its holder and its character. Each dirty flag is cleared only after it has been
 * read, and scenes are committed only when some change list is non-empty.
 * ManageEmbreeInstances_Old instead adds one instance per qualifying component and commits
 * scene_Static every time. Any exception in the three scene methods sets
 * AbstractGraphicWindow.UseEmbree to false, and while it is false they do nothing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraBars;
using SlimDX;
using Embree;
using EmbreeSample;
using Matrix = SlimDX.Matrix;
using Vector3 = SlimDX.Vector3;

namespace LanlaNor.AnimationDesign
{
	public partial class Util
	{

        /// <summary>
        /// Reconciles three scenes against the current components in one call: scene_Static holds
        /// triangle models, scene_Static_Edge_New holds edge models and scene_Static_Vertex_Poly
        /// holds vertex models. It adds and deletes instances, then refreshes visibility, geometry
        /// and transforms, and then commits. The phases must stay in this order because the flags
        /// each phase reads are cleared straight after that phase.
        /// </summary>
        public static void ManageEmbreeInstances_Poly_Old2(ModelDesigner modelDesigner)
        {
            // The whole body is skipped while UseEmbree is false, and the catch block below sets
            // it to false, so one failure turns every later call into a no-op.
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    // polyAR holds the candidate components. A component qualifies only if its
                    // holder is a mesh object and visible, the component is not hidden, and it has
                    // at least one polygon. A component that fails any of these tests gets no new
                    // instances, and the passes below delete the instances it already has.
                    ArrayList polyAR = new ArrayList();
                    foreach (CharacterHolder characterHolder in modelDesigner.meshSplineCharacters)
                    {
                        if (characterHolder.isMeshObject && characterHolder.IsVisible)
                        {


                            // Every component of a qualifying holder is tested on its own, so one
                            // hidden component does not exclude its siblings.
                            foreach (Component component in characterHolder.components)
                            {
                                if (!component.hidden)
                                {
                                    if(component.ar_Polys.Length > 0)
                                    {
                                        // The same component object is added at most once, because
                                        // each holder's component list is walked once.
                                        polyAR.Add(component);
                                    }
                                }
                            }
                        }
                    }


                    // objectsAR will collect the components that need new instances built.
                    ArrayList objectsAR = new ArrayList();
                    foreach (Component component in polyAR)
                    {
                        // First use of generalFlag: every candidate is marked true, then the flag
                        // is cleared for each component that already owns a model in scene_Static.
                        // A flag still true afterwards means the component has no triangle
                        // instance yet.
                        component.generalFlag = true;
                    }
                    // This loop also clears flags on components outside polyAR. That does not
                    // matter here, because only polyAR components are read before the flags are
                    // set again further down.
                    foreach (Model model in Renderer.scene_Static.instances.Values)
                    {
                        Component component_0 = (Component)model.objSrc;
                        component_0.generalFlag = false;
                    }
                    // A component is rebuilt if it has no instance yet or if its mesh changed.
                    // Example: A is in the scene and unchanged, so it is skipped. B is not in the
                    // scene, so it is built. C is in the scene with meshUpdated_Embree_Poly set,
                    // so it is built again and its old model is deleted later.
                    foreach (Component component in polyAR)
                    {
                        if (component.generalFlag || component.meshUpdated_Embree_Poly)
                        {
                            objectsAR.Add(component);
                        }
                    }

                    // There is one add list per scene. orphans collects components that produced
                    // no triangles.
                    ArrayList instancesToAdd = new ArrayList();
                    ArrayList instancesToAdd_Edge = new ArrayList();
                    ArrayList instancesToAdd_Vertex_Poly = new ArrayList();
                    ArrayList orphans = new ArrayList();
                    foreach (Component component in objectsAR)
                    {
                        // The twelve values passed below are the first three columns of the 4x4
                        // frame matrix. M11 to M33 hold the 3x3 linear part and M41 to M43 the
                        // translation; the fourth column is dropped.
                        Matrix transform = component.frame.CombinedTransformationMatrix;
                        // The triangle model is created before it is known whether the mesh is
                        // empty. If no triangles come back, this model is never added to any list.
                        Model instance = new Model(
                            component,
                            Embree.RTC.device,
                            transform.M11,
                            transform.M12,
                            transform.M13,
                            transform.M21,
                            transform.M22,
                            transform.M23,
                            transform.M31,
                            transform.M32,
                            transform.M33,
                            transform.M41,
                            transform.M42,
                            transform.M43);
                        // The edge model gets the same twelve transform values, so it lines up
                        // with the triangle model of the same component.
                        Model_Edge instance_Edge = new Model_Edge(
                            component,
                            Embree.RTC.device,
                            transform.M11,
                            transform.M12,
                            transform.M13,
                            transform.M21,
                            transform.M22,
                            transform.M23,
                            transform.M31,
                            transform.M32,
                            transform.M33,
                            transform.M41,
                            transform.M42,
                            transform.M43);

                        float[] vertices;
                        int[] indices;
                        int[] facePolyIndices;
                        int[] faceInPolyIndices;
                        // Fills the flat vertex array, the triangle index array and the two
                        // per-triangle arrays for this component.
                        RetrieveVerticesAndFaceIndices(component, out vertices, out indices, out facePolyIndices, out faceInPolyIndices);


                        // A zero-length index array means the component yields no triangles. It
                        // then gets no instances of any kind and goes into orphans, which forces
                        // the deletion of any instances it still has.
                        if (indices.Length > 0)
                        {


                            // The triangle mesh is attached to the model, with the two
                            // per-triangle arrays passed alongside the indices.
                            instance.AddMesh(
                                Embree.RTC.device,
                                vertices,
                                indices,
                                facePolyIndices,
                                faceInPolyIndices);

                            // Only models that have received a mesh are put in an add list.
                            instancesToAdd.Add(instance);

                            //
                            // ADD AN EDGE INSTANCE TOO
                            //
                            float[] vertices_Edge;
                            int[] indices_Edge;
                            // Edge data come from a separate retrieval. The edge mesh is
                            // registered with scene_Static_Edge_New's scene pointer and takes 0.1f
                            // as its last argument.
                            RetrieveVerticesAndEdgeIndices(component, out vertices_Edge, out indices_Edge);

                            instance_Edge.AddMesh(
                                Embree.RTC.device,
                                Renderer.scene_Static_Edge_New.scenePtr,
                                vertices_Edge,
                                indices_Edge,
                                .1f);

                            // Each component that gets a triangle instance also gets exactly one
                            // edge instance, so the counts of the two add lists always match.
                            instancesToAdd_Edge.Add(instance_Edge);

                            Vector3[] ar;
                            // The component's vertex positions, as Vector3 values, feed the vertex
                            // model. This uses the constructor overload that takes the point array
                            // plus 0.3f and false, with no separate AddMesh call.
                            RetrieveVertices(component, out ar);

                            Model instance_Vertex_Poly = new Model(
                                component,
                                Embree.RTC.device,
                                transform.M11,
                                transform.M12,
                                transform.M13,
                                transform.M21,
                                transform.M22,
                                transform.M23,
                                transform.M31,
                                transform.M32,
                                transform.M33,
                                transform.M41,
                                transform.M42,
                                transform.M43, ar, 0.3f, false);

                            // The vertex model joins its own add list, so the three add lists grow
                            // together.
                            instancesToAdd_Vertex_Poly.Add(instance_Vertex_Poly);



                        }
                        else
                        {
                            // Orphans are still in polyAR. They are listed so the deletion passes
                            // can mark them again after the polyAR loops have spared them.
                            orphans.Add(component);
                        }
                    }


                    // Deletion runs the same three-step marking once per scene, because
                    // generalFlag is shared and each pass overwrites it. An instance is deleted
                    // when its component is outside polyAR, has meshUpdated_Embree_Poly set (its
                    // replacement is already in the add list), or is an orphan.
                    ArrayList instancesToDelete = new ArrayList();
                    ArrayList instancesToDelete_Edge = new ArrayList();
                    ArrayList instances2delete_Vertex_Poly = new ArrayList();

                    foreach (Model model in Renderer.scene_Static.instances.Values)
                    {
                        Component component_0 = (Component)model.objSrc;
                        // Step one marks every component that owns a scene_Static model for
                        // deletion.
                        component_0.generalFlag = true;
                    }

                    foreach (Component component in polyAR)
                    {
                        // Step two spares the candidates whose mesh did not change. Example:
                        // component D is hidden in this frame, so it is not in polyAR; it stays
                        // marked and its model is deleted.
                        if (!component.meshUpdated_Embree_Poly)
                        {
                            component.generalFlag = false;
                        }
                    }

                    // Step three runs last, so orphans are marked again even though step two may
                    // have spared them.
                    foreach (Component component_1 in orphans)
                    {
                        component_1.generalFlag = true;
                    }

                    // Only components that own a model are looked at here, so flags left over on
                    // brand-new components have no effect.
                    foreach (Model model in Renderer.scene_Static.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            instancesToDelete.Add(model);
                        }
                    }



                    // The same marking is repeated for the edge scene, because the components that
                    // own edge models need not be the same as those owning scene_Static models.
                    foreach (Model_Edge model in Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        Component component_0 = (Component)model.objSrc;
                        component_0.generalFlag = true;
                    }

                    foreach (Component component in polyAR)
                    {
                        if (!component.meshUpdated_Embree_Poly)
                        {
                            component.generalFlag = false;
                        }
                    }

                    foreach (object o in orphans)
                    {
                        Component component_1 = (Component)o;
                        component_1.generalFlag = true;
                    }

                    foreach (Model_Edge model in Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            instancesToDelete_Edge.Add(model);
                        }
                    }




                    // The marking is repeated once more for the vertex scene, with the same three
                    // steps in the same order.
                    foreach (Model model in Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component component_0 = (Component)model.objSrc;
                        component_0.generalFlag = true;
                    }

                    foreach (Component component in polyAR)
                    {
                        if (!component.meshUpdated_Embree_Poly)
                        {
                            component.generalFlag = false;
                        }
                    }

                    foreach (object o in orphans)
                    {
                        Component component_1 = (Component)o;
                        component_1.generalFlag = true;
                    }

                    foreach (Model model in Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            instances2delete_Vertex_Poly.Add(model);
                        }
                    }



                    // In each scene, deletes run before adds, so a rebuilt component's old model
                    // is removed before its replacement is inserted.
                    if (instancesToAdd.Count > 0 || instancesToDelete.Count > 0)
                    {
                        if (instancesToDelete.Count > 0)
                        {
                            Renderer.DeleteModels(instancesToDelete);
                        }
                        if (instancesToAdd.Count > 0)
                        {
                            Renderer.AddModels(instancesToAdd, Renderer.scene_Static);
                        }
                    }

                    if (instancesToAdd_Edge.Count > 0 || instancesToDelete_Edge.Count > 0)
                    {
                        if (instancesToDelete_Edge.Count > 0)
                        {
                            // Edge models have their own delete and add calls, with the same
                            // delete-then-add order.
                            Renderer.DeleteModels_Edge(instancesToDelete_Edge);
                        }
                        if (instancesToAdd_Edge.Count > 0)
                        {
                            Renderer.AddModels_Edge(instancesToAdd_Edge, Renderer.scene_Static_Edge_New);
                        }
                    }

                    if (instancesToAdd_Vertex_Poly.Count > 0 || instances2delete_Vertex_Poly.Count > 0)
                    {
                        if (instances2delete_Vertex_Poly.Count > 0)
                        {
                            Renderer.DeleteModels_Vertex_Poly(instances2delete_Vertex_Poly);
                        }
                        if (instancesToAdd_Vertex_Poly.Count > 0)
                        {
                            // The vertex models are Model objects, so they are added through
                            // AddModels with the vertex scene, while their removal goes through
                            // DeleteModels_Vertex_Poly.
                            Renderer.AddModels(instancesToAdd_Vertex_Poly, Renderer.scene_Static_Vertex_Poly);
                        }
                    }





                    // meshUpdated_Embree_Poly is cleared only now, after all three deletion passes
                    // have read it. Clearing it earlier would leave the old models of rebuilt
                    // components in the scenes. Components outside polyAR keep the flag.
                    foreach (Component component_1 in polyAR)
                    {
                        component_1.meshUpdated_Embree_Poly = false;
                    }

                    // Each kind of change gets an instance list and, where a payload is needed, a
                    // value list kept in step with it. Entry i of a value list belongs to entry i
                    // of the matching instance list.
                    ArrayList toDisableArray = new ArrayList();
                    ArrayList toEnableArray = new ArrayList();

                    ArrayList toDisableArray_edge = new ArrayList();
                    ArrayList toEnableArray_edge = new ArrayList();


                    ArrayList toDisableArray_vertex = new ArrayList();
                    ArrayList toEnableArray_vertex = new ArrayList();


                    ArrayList meshChangedInstanceArray = new ArrayList();
                    ArrayList meshChangedVertexArray = new ArrayList();

                    ArrayList meshChangedInstanceArray_edge = new ArrayList();
                    ArrayList meshChangedVertexArray_edge = new ArrayList();

                    ArrayList meshChangedInstanceArray_vertex = new ArrayList();
                    ArrayList meshChangedVertexArray_vertex = new ArrayList();



                    ArrayList transformedInstanceArray = new ArrayList();
                    ArrayList transformValueArray = new ArrayList();

                    ArrayList transformedInstanceArray_edge = new ArrayList();
                    ArrayList transformValueArray_edge = new ArrayList();

                    ArrayList transformedInstanceArray_vertex = new ArrayList();
                    ArrayList transformValueArray_vertex = new ArrayList();



                    // A single walk of scene_Static's instance table queues both the visibility
                    // changes and the geometry refreshes.
                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        Component component = (Component)instance.objSrc;

                        // An instance should be hidden when its component is hidden, its holder is
                        // not visible, or its holder is not Selected. Example: a visible component
                        // of an unselected holder still got an instance above, but it is disabled
                        // here.
                        bool newHidden = component.hidden || !((CharacterHolder)component.characterHolder).IsVisible || !((CharacterHolder)component.characterHolder).Selected;

                        // Only transitions are queued; an instance whose hidden state already
                        // matches is left alone.
                        if (instance.hidden != newHidden)
                        {
                            if (newHidden)
                            {
                                toDisableArray.Add(instance);
                            }
                            else
                            {
                                toEnableArray.Add(instance);
                            }
                        }

                        // The holder-level flag is cleared after this loop, so every instance
                        // under the same holder gets its geometry refreshed by this flag.
                        if (component.characterHolder.meshTransformed_Embree_Poly)
                        {


                            float[] vertices;
                            int[] indices;
                            int[] facePolyIndices;
                            int[] faceInPolyIndices;

                            // Only the vertex array is passed on to UpdateModelGeometry. The index
                            // array and the per-triangle arrays retrieved here are not used.
                            RetrieveVerticesAndFaceIndices(component, out vertices, out indices, out facePolyIndices, out faceInPolyIndices);

                            meshChangedInstanceArray.Add(instance);

                            meshChangedVertexArray.Add(vertices);

                        }
                    }

                    // Only holders reached through a scene_Static instance are cleared here; a
                    // holder with no such instance keeps its flag set.
                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        ((Component)instance.objSrc).characterHolder.meshTransformed_Embree_Poly = false;
                    }


                    // The edge models go through the same visibility test and their own geometry
                    // check.
                    foreach (Model_Edge instanceEdge in Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        Component component = (Component)instanceEdge.objSrc;

                        // The hidden rule is the same as for the triangle instances.
                        bool newHidden = component.hidden || !((CharacterHolder)component.characterHolder).IsVisible || !((CharacterHolder)component.characterHolder).Selected;

                        if (instanceEdge.hidden != newHidden)
                        {
                            if (newHidden)
                            {
                                toDisableArray_edge.Add(instanceEdge);
                            }
                            else
                            {
                                toEnableArray_edge.Add(instanceEdge);
                            }
                        }

                        // Edge geometry is driven by its own holder flag,
                        // meshTransformed_Embree_Edge, so each scene clears only the flag it
                        // reads.
                        if (component.characterHolder.meshTransformed_Embree_Edge)
                        {

                            float[] vertices;
                            int[] indices; 
                            // The fresh edge vertex array is queued beside its instance; the index
                            // array is not kept.
                            RetrieveVerticesAndEdgeIndices(component, out vertices, out indices);

                            meshChangedInstanceArray_edge.Add(instanceEdge);

                            meshChangedVertexArray_edge.Add(vertices);
                        }
                    }
                    // The flag is cleared after the loop, so every edge instance under the same
                    // holder sees it.
                    foreach (Model_Edge instanceEdge in Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        ((Component)instanceEdge.objSrc).characterHolder.meshTransformed_Embree_Edge = false;
                    }

                    // The vertex scene gets the same visibility and geometry treatment.
                    foreach (Model instanceVertex in Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component component = (Component)instanceVertex.objSrc;

                        bool newHidden = component.hidden || !((CharacterHolder)component.characterHolder).IsVisible || !((CharacterHolder)component.characterHolder).Selected;

                        if (instanceVertex.hidden != newHidden)
                        {
                            if (newHidden)
                            {
                                toDisableArray_vertex.Add(instanceVertex);
                            }
                            else
                            {
                                toEnableArray_vertex.Add(instanceVertex);
                            }
                        }

                        // The vertex scene reads its own holder flag and takes Vector3 positions
                        // rather than a flat float array.
                        if (component.characterHolder.meshTransformed_Embree_Vertex)
                        {
                            Vector3[] vector;
                            RetrieveVertices(component, out vector);

                            meshChangedInstanceArray_vertex.Add(instanceVertex);

                            meshChangedVertexArray_vertex.Add(vector);
                        }
                    }
                    // The flag is cleared after the loop, as for the other two scenes.
                    foreach (Model instanceVertex in Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)instanceVertex.objSrc).characterHolder.meshTransformed_Embree_Vertex = false;
                    }

                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        Component component = (Component)instance.objSrc;

                        // This flag lives on the character, one level above the holder, so it is
                        // cleared after this loop, once every instance of that character is seen.
                        if (component.characterHolder.character.objTransformed_Embree_Poly)
                        {
                            // The transform is recomputed from the current combined frame matrix,
                            // in the same twelve-value layout as the constructor arguments above.
                            Matrix transform = component.frame.CombinedTransformationMatrix;
                            float[] ar = { transform.M11, transform.M12, transform.M13,
                                transform.M21, transform.M22, transform.M23,
                                transform.M31, transform.M32, transform.M33,
                                transform.M41, transform.M42, transform.M43 };

                            transformedInstanceArray.Add(instance);
                            transformValueArray.Add(ar);
                        }
                    }

                    // Only characters reached through a scene_Static instance are cleared. The
                    // edge and vertex scenes read their own character flags below.
                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        ((Component)instance.objSrc).characterHolder.character.objTransformed_Embree_Poly = false;
                    }



                    // Edge transforms are keyed on the character's objTransformed_Embree_Edge
                    // flag.
                    foreach (Model_Edge instanceEdge in Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        Component component = (Component)instanceEdge.objSrc;

                        if (component.characterHolder.character.objTransformed_Embree_Edge)
                        {
                            Matrix transform = component.frame.CombinedTransformationMatrix;
                            float[] ar = { transform.M11, transform.M12, transform.M13,
                                transform.M21, transform.M22, transform.M23,
                                transform.M31, transform.M32, transform.M33,
                                transform.M41, transform.M42, transform.M43 };

                            transformedInstanceArray_edge.Add(instanceEdge);
                            transformValueArray_edge.Add(ar);
                        }
                    }
                    foreach (Model_Edge instanceEdge in Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        ((Component)instanceEdge.objSrc).characterHolder.character.objTransformed_Embree_Edge = false;
                    }


                    // Vertex transforms are keyed on objTransformed_Embree_Vertex.
                    foreach (Model instanceVertex in Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component component = (Component)instanceVertex.objSrc;

                        if (component.characterHolder.character.objTransformed_Embree_Vertex)
                        {
                            Matrix transform = component.frame.CombinedTransformationMatrix;
                            float[] ar = { transform.M11, transform.M12, transform.M13,
                                transform.M21, transform.M22, transform.M23,
                                transform.M31, transform.M32, transform.M33,
                                transform.M41, transform.M42, transform.M43 };

                            transformedInstanceArray_vertex.Add(instanceVertex);
                            transformValueArray_vertex.Add(ar);
                        }
                    }
                    // As with the other character flags, this one is cleared only after every
                    // vertex instance has been checked.
                    foreach (Model instanceVertex in Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)instanceVertex.objSrc).characterHolder.character.objTransformed_Embree_Vertex = false;
                    }



                    // Updates run in a fixed order: geometry, then transforms, then disables, then
                    // enables. Each call is skipped when its list is empty.
                    if (meshChangedInstanceArray.Count > 0)
                    {
                        Renderer.UpdateModelGeometry(
                            meshChangedInstanceArray,
                            meshChangedVertexArray);
                    }

                    // Vertex geometry is updated through its own call, taking the queued Vector3
                    // arrays.
                    if (meshChangedInstanceArray_vertex.Count > 0)
                    {
                        Renderer.UpdateModelGeometry_Vertex(
                            meshChangedInstanceArray_vertex,
                            meshChangedVertexArray_vertex);
                    }


                    // Transforms are applied per scene, each paired with its list of twelve-value
                    // arrays.
                    if (transformedInstanceArray.Count > 0)
                    {
                        Renderer.UpdateModelTransform(
                            transformedInstanceArray,
                            transformValueArray);
                    }

                    if (transformedInstanceArray_edge.Count > 0)
                    {
                        Renderer.UpdateModelTransform_Edge(
                            transformedInstanceArray_edge,
                            transformValueArray_edge);
                    }

                    if (transformedInstanceArray_vertex.Count > 0)
                    {
                        Renderer.UpdateModelTransform_Vertex(
                            transformedInstanceArray_vertex,
                            transformValueArray_vertex);
                    }


                    // In every scene, disables run before enables.
                    if (toDisableArray.Count > 0)
                    {
                        Renderer.DisableModels(toDisableArray);
                    }

                    if (toDisableArray_edge.Count > 0)
                    {
                        Renderer.DisableModels_Edge(toDisableArray_edge);
                    }

                    if (toDisableArray_vertex.Count > 0)
                    {
                        Renderer.DisableModels_Vertex_Poly(toDisableArray_vertex);
                    }



                    if (toEnableArray.Count > 0)
                    {
                        Renderer.EnableModels(toEnableArray);
                    }

                    if (toEnableArray_edge.Count > 0)
                    {
                        Renderer.EnableModels_Edge(toEnableArray_edge);
                    }

                    if (toEnableArray_vertex.Count > 0)
                    {
                        Renderer.EnableModels_Vertex_Poly(toEnableArray_vertex);
                    }




                    // One combined test covers all eighteen lists. If any of the three scenes
                    // changed, all three are committed.
                    if ((transformedInstanceArray.Count > 0) ||
                        (meshChangedInstanceArray.Count > 0) ||
                        (instancesToAdd.Count > 0) ||
                        (instancesToDelete.Count > 0) ||
                        (toDisableArray.Count > 0) ||
                        (toEnableArray.Count > 0)
                        ||

                        (transformedInstanceArray_edge.Count > 0) ||
                        (meshChangedInstanceArray_edge.Count > 0) ||
                        (instancesToAdd_Edge.Count > 0) ||
                        (instancesToDelete_Edge.Count > 0) ||
                        (toDisableArray_edge.Count > 0) ||
                        (toEnableArray_edge.Count > 0)
                        ||
                        (transformedInstanceArray_vertex.Count > 0) ||
                        (meshChangedInstanceArray_vertex.Count > 0) ||
                        (instancesToAdd_Vertex_Poly.Count > 0) ||
                        (instances2delete_Vertex_Poly.Count > 0) ||
                        (toDisableArray_vertex.Count > 0) ||
                        (toEnableArray_vertex.Count > 0)
                        )
                    {
                        // All three scenes are committed together, even if only one changed.
                        Embree.RTC.Commit(Renderer.scene_Static.scenePtr);
                        Embree.RTC.Commit(Renderer.scene_Static_Edge_New.scenePtr);
                        Embree.RTC.Commit(Renderer.scene_Static_Vertex_Poly.scenePtr);
                        // The error check runs once after the three commits, on scene_Static's
                        // device.
                        Renderer.scene_Static.Device.CheckLastError();
                    }
                }
                catch (Exception ex)
                {
                    // The exception text is shown only when DebugingStatic is set.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    // UseEmbree is a static switch, so turning it off here makes every later call
                    // of these methods skip Embree work entirely.
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        /// <summary>
        /// Reconciles scene_Static the same way as ManageEmbreeInstances_Poly_Old2. It also builds
        /// a vertex instance of type Model_Edge for scene_Static_Vertex_New. Here the deletion,
        /// visibility, geometry and transform passes cover scene_Static only; the edge scene and
        /// both vertex scenes only receive new instances.
        /// </summary>
        public static void ManageEmbreeInstances_Poly_Old(ModelDesigner modelDesigner)
        {
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    // The candidate filter is the same as in the method above: a visible mesh
                    // holder, an unhidden component, and at least one polygon.
                    ArrayList polyAR = new ArrayList();
                    foreach (CharacterHolder characterHolder in modelDesigner.meshSplineCharacters)
                    {
                        if (characterHolder.isMeshObject && characterHolder.IsVisible)
                        {


                            foreach (Component component in characterHolder.components)
                            {
                                if (!component.hidden)
                                {
                                    if(component.ar_Polys.Length > 0)
                                    {
                                        polyAR.Add(component);
                                    }
                                }
                            }
                        }
                    }



                    ArrayList objectsAR = new ArrayList();

                    // generalFlag marks the components that have no scene_Static model. These,
                    // plus the components whose mesh changed, go into objectsAR.
                    foreach (Component component in polyAR)
                    {
                        component.generalFlag = true;
                    }
                    foreach (Model model in Renderer.scene_Static.instances.Values)
                    {
                        Component component_0 = (Component)model.objSrc;
                        component_0.generalFlag = false;
                    }
                    foreach (Component component in polyAR)
                    {
                        if (component.generalFlag || component.meshUpdated_Embree_Poly)
                        {
                            objectsAR.Add(component);
                        }
                    }

                    ArrayList instancesToAdd = new ArrayList();
                    ArrayList instancesToAdd_Edge = new ArrayList();

                    // There are two vertex add lists: Model_Edge instances for
                    // scene_Static_Vertex_New and Model instances for scene_Static_Vertex_Poly.
                    ArrayList instancesToAdd_Vertex_New = new ArrayList();
                    ArrayList instancesToAdd_Vertex_Poly = new ArrayList();

                    ArrayList orphans = new ArrayList();
                    foreach (Component component in objectsAR)
                    {
                        Matrix transform = component.frame.CombinedTransformationMatrix;
                        // The triangle and edge models are created with the twelve transform
                        // values before the mesh is retrieved, and they are dropped if it is
                        // empty.
                        Model instance = new Model(
                            component,
                            Embree.RTC.device,
                            transform.M11,
                            transform.M12,
                            transform.M13,
                            transform.M21,
                            transform.M22,
                            transform.M23,
                            transform.M31,
                            transform.M32,
                            transform.M33,
                            transform.M41,
                            transform.M42,
                            transform.M43);
                        Model_Edge instance_Edge = new Model_Edge(
                            component,
                            Embree.RTC.device,
                            transform.M11,
                            transform.M12,
                            transform.M13,
                            transform.M21,
                            transform.M22,
                            transform.M23,
                            transform.M31,
                            transform.M32,
                            transform.M33,
                            transform.M41,
                            transform.M42,
                            transform.M43);

                        float[] vertices;
                        int[] indices;
                        int[] facePolyIndices;
                        int[] faceInPolyIndices;
                        RetrieveVerticesAndFaceIndices(component, out vertices, out indices, out facePolyIndices, out faceInPolyIndices);


                        // As above, a component with no triangles becomes an orphan and gets no
                        // instances of any kind.
                        if (indices.Length > 0)
                        {


                            // The triangle mesh is attached together with the per-triangle polygon
                            // arrays.
                            instance.AddMesh(
                                Embree.RTC.device,
                                vertices,
                                indices,
                                facePolyIndices,
                                faceInPolyIndices);

                            instancesToAdd.Add(instance);

                            //
                            // ADD AN EDGE INSTANCE TOO
                            //
                            float[] vertices_Edge;
                            int[] indices_Edge;
                            RetrieveVerticesAndEdgeIndices(component, out vertices_Edge, out indices_Edge);

                            instance_Edge.AddMesh(
                                Embree.RTC.device,
                                Renderer.scene_Static_Edge_New.scenePtr,
                                vertices_Edge,
                                indices_Edge,
                                .1f);

                            instancesToAdd_Edge.Add(instance_Edge);

                            Vector3[] ar;
                            RetrieveVertices(component, out ar);

                            // The same points go into a Model_Edge built with the point-array
                            // overload, which then gets an explicit AddMesh into
                            // scene_Static_Vertex_New with 0.1f. The Model built below receives
                            // its points through its constructor only.
                            Model_Edge instance_Vertex_New = new Model_Edge(
                                component,
                                Embree.RTC.device,
                                transform.M11,
                                transform.M12,
                                transform.M13,
                                transform.M21,
                                transform.M22,
                                transform.M23,
                                transform.M31,
                                transform.M32,
                                transform.M33,
                                transform.M41,
                                transform.M42,
                                transform.M43, ar, 0.3f);

                            instance_Vertex_New.AddMesh(
                                Embree.RTC.device,
                                Renderer.scene_Static_Vertex_New.scenePtr,
                                ar,
                                .1f);

                            instancesToAdd_Vertex_New.Add(instance_Vertex_New);


                            // This vertex model is built exactly as in the method above and is
                            // meant for scene_Static_Vertex_Poly.
                            Model instance_Vertex_Poly = new Model(
                                component,
                                Embree.RTC.device,
                                transform.M11,
                                transform.M12,
                                transform.M13,
                                transform.M21,
                                transform.M22,
                                transform.M23,
                                transform.M31,
                                transform.M32,
                                transform.M33,
                                transform.M41,
                                transform.M42,
                                transform.M43, ar, 0.3f, false);

                            instancesToAdd_Vertex_Poly.Add(instance_Vertex_Poly);



                        }
                        else
                        {
                            // Orphans are marked later, so any scene_Static model they still own
                            // is deleted.
                            orphans.Add(component);
                        }


                        
                    }


                    // Only scene_Static models are collected for deletion, using the same
                    // three-step marking: mark every owner, spare unchanged candidates, then mark
                    // the orphans again.
                    ArrayList instancesToDelete = new ArrayList();
                    // poly


                    foreach (Model model in Renderer.scene_Static.instances.Values)
                    {
                        Component component_0 = (Component)model.objSrc;
                        component_0.generalFlag = true;
                    }

                    foreach (Component component in polyAR)
                    {
                        if (!component.meshUpdated_Embree_Poly)
                        {
                            component.generalFlag = false;
                        }
                    }

                    foreach (Component component_1 in orphans)
                    {
                        component_1.generalFlag = true;
                    }

                    foreach (Model model in Renderer.scene_Static.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            instancesToDelete.Add(model);
                        }
                    }



                    // The edge and vertex adds sit inside this test. Every branch that adds to
                    // instancesToAdd also adds one entry to each of the other three add lists, so
                    // their counts always match and the nesting never skips them.
                    if (instancesToAdd.Count > 0 || instancesToDelete.Count > 0)
                    {
                        if (instancesToDelete.Count > 0)
                        {
                            // Deletion runs before any add, so a rebuilt component's old triangle
                            // model is removed first.
                            Renderer.DeleteModels(instancesToDelete);
                        }
                        if (instancesToAdd.Count > 0)
                        {
                            Renderer.AddModels(instancesToAdd, Renderer.scene_Static);
                        }
                        if (instancesToAdd_Edge.Count > 0)
                        {
                            Renderer.AddModels_Edge(instancesToAdd_Edge, Renderer.scene_Static_Edge_New);
                        }

                        if (instancesToAdd_Vertex_New.Count > 0)
                        {
                            Renderer.AddModels_Edge(instancesToAdd_Vertex_New, Renderer.scene_Static_Vertex_New);
                        }

                        if (instancesToAdd_Vertex_Poly.Count > 0)
                        {
                            Renderer.AddModels(instancesToAdd_Vertex_Poly, Renderer.scene_Static_Vertex_Poly);
                        }
                    }


                    ArrayList toDisableArray = new ArrayList();
                    ArrayList toEnableArray = new ArrayList();

                    ArrayList meshChangedInstanceArray = new ArrayList();
                    ArrayList meshChangedVertexArray = new ArrayList();

                    ArrayList transformedInstanceArray = new ArrayList();
                    ArrayList transformValueArray = new ArrayList();


                    // The flag is cleared after the deletion marking has read it, so each rebuilt
                    // component has its old model removed once.
                    foreach (Component component_1 in polyAR)
                    {
                        component_1.meshUpdated_Embree_Poly = false;
                    }



                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        Component component = (Component)instance.objSrc;

                        // The hidden rule is the same: the component is hidden, or the holder is
                        // not visible or not Selected.
                        bool newHidden = component.hidden || !((CharacterHolder)component.characterHolder).IsVisible || !((CharacterHolder)component.characterHolder).Selected;

                        if (instance.hidden != newHidden)
                        {
                            if (newHidden)
                            {
                                toDisableArray.Add(instance);
                            }
                            else
                            {
                                toEnableArray.Add(instance);
                            }
                        }

                        // The geometry refresh is keyed on the holder flag, which is cleared only
                        // after the loop.
                        if (component.characterHolder.meshTransformed_Embree_Poly)
                        {

                            float[] vertices;
                            int[] indices;
                            int[] facePolyIndices;
                            int[] faceInPolyIndices;

                            RetrieveVerticesAndFaceIndices(component, out vertices, out indices, out facePolyIndices, out faceInPolyIndices);

                            meshChangedInstanceArray.Add(instance);

                            meshChangedVertexArray.Add(vertices);

                        }
                    }
                    // Only holders reached through a scene_Static instance are cleared.
                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        ((Component)instance.objSrc).characterHolder.meshTransformed_Embree_Poly = false;
                    }


                    // The transform refresh is keyed on the character flag and uses the same
                    // twelve-value layout.
                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        Component component = (Component)instance.objSrc;

                        if (component.characterHolder.character.objTransformed_Embree_Poly)
                        {
                            Matrix transform = component.frame.CombinedTransformationMatrix;
                            float[] ar = { transform.M11, transform.M12, transform.M13,
                                transform.M21, transform.M22, transform.M23,
                                transform.M31, transform.M32, transform.M33,
                                transform.M41, transform.M42, transform.M43 };

                            transformedInstanceArray.Add(instance);
                            transformValueArray.Add(ar);
                        }
                    }
                    // The character flag is cleared after every instance has been checked.
                    foreach (Model instance in Renderer.scene_Static.instances.Values)
                    {
                        ((Component)instance.objSrc).characterHolder.character.objTransformed_Embree_Poly = false;
                    }

                    // Geometry first, then transforms, then disables, then enables.
                    if (meshChangedInstanceArray.Count > 0)
                    {
                        Renderer.UpdateModelGeometry(
                            meshChangedInstanceArray,
                            meshChangedVertexArray);
                    }

                    if (transformedInstanceArray.Count > 0)
                    {
                        Renderer.UpdateModelTransform(
                            transformedInstanceArray,
                            transformValueArray);
                    }

                    if (toDisableArray.Count > 0)
                    {
                        Renderer.DisableModels(toDisableArray);
                    }

                    if (toEnableArray.Count > 0)
                    {
                        Renderer.EnableModels(toEnableArray);
                    }

                    // The commit test looks only at scene_Static's lists. Edge and vertex
                    // additions always come together with triangle additions, so they still
                    // trigger it.
                    if ((transformedInstanceArray.Count > 0) ||
                        (meshChangedInstanceArray.Count > 0) ||
                        (instancesToAdd.Count > 0) ||
                        (instancesToDelete.Count > 0) ||
                        (toDisableArray.Count > 0) ||
                        (toEnableArray.Count > 0))
                    {
                        // All four scenes are committed together whenever the test passes.
                        Embree.RTC.Commit(Renderer.scene_Static.scenePtr);
                        Embree.RTC.Commit(Renderer.scene_Static_Edge_New.scenePtr);
                        Embree.RTC.Commit(Renderer.scene_Static_Vertex_New.scenePtr);
                        Embree.RTC.Commit(Renderer.scene_Static_Vertex_Poly.scenePtr);
                        Renderer.scene_Static.Device.CheckLastError();
                    }
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    // A failure here also switches off UseEmbree for every caller.
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        /// <summary>
        /// Adds a new scene_Static instance for every qualifying component on each call, without
        /// looking at the instances already in the scene, and then commits scene_Static. Holder
        /// visibility here comes from the holder's hidden_XXX field rather than IsVisible.
        /// </summary>
        public static void ManageEmbreeInstances_Old(ModelDesigner modelDesigner)
        {
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    ArrayList instancesToAdd = new ArrayList();
                    foreach (CharacterHolder characterHolder in modelDesigner.meshSplineCharacters)
                    {
                        if (characterHolder.isMeshObject && !characterHolder.hidden_XXX)
                        {
                            foreach (Component component in characterHolder.components)
                            {
                                // A component must be unhidden and have at least one polygon.
                                if (!component.hidden && (component.ar_Polys.Length > 0 && component.ar_Polys.Length > 0))
                                {
                                    float[] vertices;
                                    int[] indices;
                                    int[] facePolyIndices;
                                    int[] faceInPolyIndices;
                                    RetrieveVerticesAndFaceIndices(component, out vertices, out indices, out facePolyIndices, out faceInPolyIndices);

                                    // transform model into instance
                                    Matrix transform = component.frame.CombinedTransformationMatrix;
                                    // The model is created with the same twelve transform values
                                    // as in the incremental methods.
                                    Model instance = new Model(
                                        component,
                                        Embree.RTC.device,
                                        transform.M11,
                                        transform.M12,
                                        transform.M13,
                                        transform.M21,
                                        transform.M22,
                                        transform.M23,
                                        transform.M31,
                                        transform.M32,
                                        transform.M33,
                                        transform.M41,
                                        transform.M42,
                                        transform.M43);

                                    // The retrieved triangle data are attached straight away, with
                                    // no check on the index count.
                                    instance.AddMesh(
                                        Embree.RTC.device,
                                        vertices,
                                        indices,
                                        facePolyIndices,
                                        faceInPolyIndices);

                                    instancesToAdd.Add(instance);
                                }
                            }
                        }
                    }

                    // In debug mode, a message box reports how many instances were built.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(instancesToAdd.Count.ToString());
                    }
                    if (instancesToAdd.Count > 0)
                    {
                        // Instances are added only when at least one was built.
                        Renderer.AddModels(instancesToAdd, Renderer.scene_Static);
                    }

                    // scene_Static is committed on every call through the scene object's own
                    // Commit rather than Embree.RTC.Commit, even when nothing was added.
                    Renderer.scene_Static.Commit();
                }
                catch (Exception ex)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }

        }

        /// <summary>
        /// Flattens a component into arrays for a triangle mesh. The output is three floats per
        /// vertex, three vertex indices per triangle, and for each triangle the index of its source
        /// polygon and its number within that polygon. Every visible polygon with n vertices is
        /// split into n - 2 triangles, so the arrays are sized in a first pass and filled in a
        /// second.
        /// </summary>
        public static void RetrieveVerticesAndFaceIndices_Old(Component component, out float[] vertices, out int[] indices, out int[] facePolyIndices, out int[] faceInPolyIndices)
        {
            // The vertex array is laid out as x, y, z for each vertex. The vertex count comes from
            // ar_Vertexs, but the positions come from ar_VertexGeometryInfos[c].vPos_XXX, so that
            // array must be at least as long. Example: 4 vertices give 12 floats, with vertex 2 at
            // positions 6 to 8.
            vertices = new float[component.ar_Vertexs.Length * 3];
            int i = 0;
            for (int c = 0; c < component.ar_Vertexs.Length; c++)
            {
                vertices[i] = component.ar_VertexGeometryInfos[c].vPos_XXX.X;
                i++;
                vertices[i] = component.ar_VertexGeometryInfos[c].vPos_XXX.Y;
                i++;
                vertices[i] = component.ar_VertexGeometryInfos[c].vPos_XXX.Z;
                i++;
            }

            // First pass: a polygon is skipped when it is hidden or isolatedHidden. Otherwise it
            // adds numVertexs_XXX - 2 triangles. Example: a visible quad and a visible pentagon
            // give 2 + 3 = 5 triangles and 15 indices. Each counted polygon must have at least
            // three vertices.
            int numFaces = 0;
            for (int c = 0; c < component.ar_Polys.Length; c++)
            {
                Polygon polygon = (Polygon)component.ar_Polys[c];
                if (!(polygon.hidden || polygon.isolatedHidden))
                {
                    numFaces += component.ar_PolyVertexInfos[c].numVertexs_XXX - 2;
                }
            }

            // The arrays are filled exactly. Every branch below must emit as many triangles for a
            // polygon as the count above gave it; otherwise indexing runs past the end or trailing
            // zeros are left.
            indices = new int[numFaces * 3];
            facePolyIndices = new int[numFaces];
            faceInPolyIndices = new int[numFaces];
            // j moves three steps per triangle through indices, and k moves one step through the
            // per-triangle arrays, so j always equals 3 * k.
            int j = 0;
            int k = 0;
            // The second pass uses the same visibility test as the first, so the counts agree.
            for (int c = 0; c < component.ar_Polys.Length; c++)
            {
                Polygon polygon = (Polygon)component.ar_Polys[c];
                if (!(polygon.hidden || polygon.isolatedHidden))
                {
                    // Polygons with more than three vertices and either an explicit triangle list
                    // or a nonzero fan offset are split through the polygon's vertex objects. All
                    // other polygons, including every triangle, use a plain fan over the stored
                    // vertex slots.
                    if ((component.ar_PolyVertexInfos[c].numVertexs_XXX > 3) && ((component.ar_PolyVertexInfos[c].vertexOffset != 0) || (component.ar_PolyVertexInfos[c].triFaces != null)))
                    {
                        // GetVertexArray gives the polygon's vertices in order. Triangles are
                        // expressed as positions in this array and then mapped to vertex indices
                        // through vertexIndexInArray.
                        BaseVertex[] vertexArray = LanlaNor.BasePolygon.GetVertexArray(polygon);
                        // An explicit triFaces list takes priority over vertexOffset when both are
                        // present. Its length must equal numVertexs_XXX - 2 to match the first
                        // pass.
                        if (component.ar_PolyVertexInfos[c].triFaces != null)
                        {
                            for (int d = 0; d < component.ar_PolyVertexInfos[c].triFaces.Length; d++)
                            {
                                Vertex vertex0 = (Vertex)vertexArray[component.ar_PolyVertexInfos[c].triFaces[d].pt0];
                                Vertex vertex1 = (Vertex)vertexArray[component.ar_PolyVertexInfos[c].triFaces[d].pt1];
                                Vertex vertex2 = (Vertex)vertexArray[component.ar_PolyVertexInfos[c].triFaces[d].pt2];

                                // The stored value is each vertex's vertexIndexInArray, not its
                                // position within the polygon.
                                indices[j] = vertex0.vertexIndexInArray;
                                j++;
                                indices[j] = vertex1.vertexIndexInArray;
                                j++;
                                indices[j] = vertex2.vertexIndexInArray;
                                j++;

                                // Each triangle records its source polygon c and its position d in
                                // that polygon's list.
                                facePolyIndices[k] = c;
                                faceInPolyIndices[k] = d;
                                k++;
                            }
                        }
                        else
                        {
                            // This builds a fan that starts at vertexOffset and wraps around with
                            // the modulo. Example: a pentagon with offset 2 gives triangles
                            // (2,3,4), (2,4,0) and (2,0,1) as vertexArray positions. The loop runs
                            // vertexArray.Length - 2 times, which must equal numVertexs_XXX - 2.
                            int vertexOffset = component.ar_PolyVertexInfos[c].vertexOffset;
                            for (int d = 0; d < (vertexArray.Length - 2); d++)
                            {
                                indices[j] = vertexArray[vertexOffset % vertexArray.Length].vertexIndexInArray;
                                j++;
                                indices[j] = vertexArray[(d + 1 + vertexOffset) % vertexArray.Length].vertexIndexInArray;
                                j++;
                                indices[j] = vertexArray[(d + 2 + vertexOffset) % vertexArray.Length].vertexIndexInArray;
                                j++;

                                facePolyIndices[k] = c;
                                faceInPolyIndices[k] = d;
                                k++;
                            }
                        }
                    }
                    else
                    {
                        // Plain fan from slot 0: triangle d uses slots 0, d + 1 and d + 2. Slots 0
                        // to 3 are the fields vertex0 to vertex3, and slot s from 4 upward is
                        // vertexsExtended[s - 4]. Example: a hexagon's last triangle, d = 3, uses
                        // vertex0, vertexsExtended[0] and vertexsExtended[1]. These slots already
                        // hold indices, so no vertexIndexInArray lookup is needed.
                        for (int d = 0; d < (component.ar_PolyVertexInfos[c].numVertexs_XXX - 2); d++)
                        {
                            int index0 = component.ar_PolyVertexInfos[c].vertex0;
                            int index1;
                            // Maps slot d + 1 to its stored vertex index.
                            switch (d + 1)
                            {
                                case 0:
                                    index1 = component.ar_PolyVertexInfos[c].vertex0;
                                    break;
                                case 1:
                                    index1 = component.ar_PolyVertexInfos[c].vertex1;
                                    break;
                                case 2:
                                    index1 = component.ar_PolyVertexInfos[c].vertex2;
                                    break;
                                case 3:
                                    index1 = component.ar_PolyVertexInfos[c].vertex3;
                                    break;
                                default:
                                    index1 = component.ar_PolyVertexInfos[c].vertexsExtended[d + 1 - 4];
                                    break;
                            };
                            int index2;
                            // Maps slot d + 2 the same way. A triangle only has d = 0 and uses
                            // vertex0, vertex1 and vertex2.
                            switch (d + 2)
                            {
                                case 0:
                                    index2 = component.ar_PolyVertexInfos[c].vertex0;
                                    break;
                                case 1:
                                    index2 = component.ar_PolyVertexInfos[c].vertex1;
                                    break;
                                case 2:
                                    index2 = component.ar_PolyVertexInfos[c].vertex2;
                                    break;
                                case 3:
                                    index2 = component.ar_PolyVertexInfos[c].vertex3;
                                    break;
                                default:
                                    index2 = component.ar_PolyVertexInfos[c].vertexsExtended[d + 2 - 4];
                                    break;
                            };

                            // The three indices are written in slot order 0, d + 1, d + 2, which
                            // keeps the polygon's vertex order in each triangle.
                            indices[j] = index0;
                            j++;
                            indices[j] = index1;
                            j++;
                            indices[j] = index2;
                            j++;

                            facePolyIndices[k] = c;
                            faceInPolyIndices[k] = d;
                            k++;
                        }
                    }
                }
            }
        }
    }
}
