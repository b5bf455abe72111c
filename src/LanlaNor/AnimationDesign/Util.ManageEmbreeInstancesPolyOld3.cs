/*
 * Synchronises the four Embree scenes held by EmbreeSample.Renderer (scene_Static,
 * scene_Static_Edge_New, scene_Static_Edge_Poly and scene_Static_Vertex_Poly) with the mesh
 * components of a ModelDesigner, all inside one static method. It first works out which components
 * need new instances, builds one model per scene for each of them, and queues for removal any
 * instance whose component has left the candidate set, was rebuilt or yields no faces. It then
 * compares every remaining instance with its component's hidden, visibility and selection state
 * and with dirty flags on character holders and characters, collecting geometry, transform and
 * enable/disable changes, and it clears those flags only after every instance has been read.
 * Component.generalFlag is reused as scratch state throughout, so each pass sets it fresh before
 * reading it. The batched changes go to the renderer, all four scenes are committed when anything
 * changed, and any exception switches the Embree path off.
 */
using System;
using System.Management;
using System.Net.Mime;
using DevExpress.XtraBars;
using LanlaNor.FileManager;
using SlimDX;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region Embree


        /// <summary>
        /// Returns nothing; every effect lands on the renderer's scenes and on flags of the
        /// components, character holders and characters it reads. Each dirty flag it consumes is
        /// cleared here, so a change is applied once per setting of the flag.
        /// </summary>
        public static void ManageEmbreeInstances_Poly_Old3(ModelDesigner modelDesigner)
        {
            // When Embree is off the method does nothing. The catch block below sets UseEmbree to
            // false, so after one failure every later call also returns here at once.
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    // componentsNew is the candidate set that every later step compares the scenes
                    // against. It holds only components of mesh characters that are visible, that
                    // are not hidden themselves, and that have at least one entry in ar_Polys.
                    ArrayList componentsNew = new ArrayList();
                    foreach (CharacterHolder charNew in modelDesigner.meshSplineCharacters)
                    {
                        if (charNew.isMeshObject && charNew.IsVisible)
                        {
                            foreach (Component compNew in charNew.components)
                            {
                                if (!compNew.hidden && compNew.ar_Polys.Length > 0)
                                {
                                    componentsNew.Add(compNew);
                                }
                            }
                        }
                    }

                    ArrayList componentsNew2 = new ArrayList();
                    // Marking every candidate true and then every component that already owns a
                    // scene_Static instance false leaves true only on candidates with no instance
                    // yet. Example: A already has an instance and B is new, so A ends false and B
                    // ends true.
                    foreach (object objNew in componentsNew)
                    {
                        ((Component)objNew).generalFlag = true;
                    }
                    // Only scene_Static is consulted here, so a component counts as present in all
                    // four scenes as long as it has an instance in this one.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = false;
                    }
                    // componentsNew2 holds the components to build: the new ones and the ones
                    // whose mesh changed (meshUpdated_Embree_Poly). A changed component that
                    // already has instances is also marked by the deletion passes below, and
                    // removals run before additions, so its old instances are replaced rather than
                    // kept alongside the new ones.
                    foreach (Component compNew2 in componentsNew)
                    {
                        if (compNew2.generalFlag || compNew2.meshUpdated_Embree_Poly)
                        {
                            componentsNew2.Add(compNew2);
                        }
                    }
                    // One list of new models per scene, plus componentsGarbage for components that
                    // produce no faces.
                    ArrayList models = new ArrayList();
                    ArrayList modelsEdge = new ArrayList();
                    ArrayList models_Edge_Poly = new ArrayList();
                    ArrayList models_Vertex_Poly = new ArrayList();
                    ArrayList componentsGarbage = new ArrayList();

                    foreach (Component comp in componentsNew2)
                    {
                        Matrix transform = comp.frame.CombinedTransformationMatrix;
                        // The face model and the edge model receive the same 12 values: the upper
                        // 3x3 of the SlimDX matrix and the translation row M41 to M43; the fourth
                        // column is not passed. For a pure translation by (5, 0, 2) the values are
                        // 1,0,0, 0,1,0, 0,0,1, 5,0,2.
                        EmbreeSample.Model model = new EmbreeSample.Model(comp, Embree.RTC.device, transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43);
                        EmbreeSample.Model_Edge modelEdge = new EmbreeSample.Model_Edge(comp, Embree.RTC.device, transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43);
                        float[] meshArray;
                        int[] faceArray;
                        int[] edgeArray;
                        int[] vertexColorArray;
                        // Flattened vertex positions and face indices; edgeArray and
                        // vertexColorArray are handed straight to AddMesh below.
                        RetrieveVerticesAndFaceIndices(comp, out meshArray, out faceArray, out edgeArray, out vertexColorArray);
                        // A component with polygons can still yield no face indices. In that case
                        // none of its four models is queued, the two objects built above are not
                        // added to any list, and the component goes to componentsGarbage so that
                        // any instances it still owns are deleted.
                        if (faceArray.Length > 0)
                        {
                            model.AddMesh(Embree.RTC.device, meshArray, faceArray, edgeArray, vertexColorArray);
                            models.Add(model);

                            float[] meshArray_Edge;
                            int[] faceArray_Edge;
                            RetrieveVerticesAndEdgeIndices(comp, out meshArray_Edge, out faceArray_Edge);
                            // Unlike model.AddMesh, the edge mesh is given the scene pointer of
                            // scene_Static_Edge_New directly; 0.1f is passed as it stands.
                            modelEdge.AddMesh(Embree.RTC.device, EmbreeSample.Renderer.scene_Static_Edge_New.scenePtr, meshArray_Edge, faceArray_Edge, 0.1f);
                            modelsEdge.Add(modelEdge);

                            // Regroups the flat x, y, z floats into points: 6 floats become 2
                            // Vector3 values. The integer division drops any floats left over when
                            // the length is not a multiple of 3.
                            Vector3[] meshArray_Edge_Vector = new Vector3[meshArray_Edge.Length / 3];
                            for (int i = 0; i < meshArray_Edge_Vector.Length; i++)
                            {
                                meshArray_Edge_Vector[i] = new Vector3(meshArray_Edge[(3 * i)], meshArray_Edge[(3 * i) + 1], meshArray_Edge[(3 * i) + 2]);
                            }
                            // The edge-point and vertex-point models use the constructor that
                            // takes a point array, 0.3f and a flag, true for edge points here and
                            // false for vertex points below; both reuse the transform read at the
                            // top of the loop.
                            EmbreeSample.Model model_Edge_Poly = new EmbreeSample.Model(comp, Embree.RTC.device, transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43, meshArray_Edge_Vector, 0.3f, true);
                            models_Edge_Poly.Add(model_Edge_Poly);

                            Vector3[] meshArray_Vector;
                            // Vertex points come from their own retrieval, not from the edge
                            // arrays, so the two point models can hold different point sets.
                            RetrieveVertices(comp, out meshArray_Vector);
                            EmbreeSample.Model model_Vertex_Poly = new EmbreeSample.Model(comp, Embree.RTC.device, transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43, meshArray_Vector, 0.3f, false);
                            models_Vertex_Poly.Add(model_Vertex_Poly);
                        }
                        else
                        {
                            componentsGarbage.Add(comp);
                        }
                    }
                    // Instances to remove, one list per scene, filled by the four marking passes
                    // that follow.
                    ArrayList models_delete = new ArrayList();
                    ArrayList modelsEdge_delete = new ArrayList();
                    ArrayList models_Edge_Poly_delete = new ArrayList();
                    ArrayList models_Vertex_Poly_delete = new ArrayList();

                    // The deletion mark is rebuilt for each scene because generalFlag is shared:
                    // every component owning an instance in this scene is set true, candidates
                    // with an unchanged mesh are cleared, then componentsGarbage is set again.
                    // Example: instances for A, C and D, where A is unchanged, C has
                    // meshUpdated_Embree_Poly and D is now hidden; A ends false, C and D end true,
                    // so C and D are deleted and C is rebuilt from componentsNew2.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = true;
                    }
                    foreach (Component objNew in componentsNew)
                    {
                        if (!objNew.meshUpdated_Embree_Poly)
                        {
                            objNew.generalFlag = false;
                        }
                    }
                    // Garbage components are marked after the reset, so their instances are always
                    // deleted whatever their meshUpdated_Embree_Poly state.
                    foreach (object objNew in componentsGarbage)
                    {
                        ((Component)objNew).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            models_delete.Add(model);
                        }
                    }
                    // Same three-step mark, repeated against the edge scene's own instance set,
                    // because the flags left by the previous pass describe a different scene.
                    foreach (EmbreeSample.Model_Edge model in EmbreeSample.Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = true;
                    }
                    foreach (Component objNew in componentsNew)
                    {
                        if (!objNew.meshUpdated_Embree_Poly)
                        {
                            objNew.generalFlag = false;
                        }
                    }
                    foreach (object objNew in componentsGarbage)
                    {
                        ((Component)objNew).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model_Edge model in EmbreeSample.Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            modelsEdge_delete.Add(model);
                        }
                    }
                    // Same mark again for the edge-point scene.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = true;
                    }
                    foreach (Component objNew in componentsNew)
                    {
                        if (!objNew.meshUpdated_Embree_Poly)
                        {
                            objNew.generalFlag = false;
                        }
                    }
                    foreach (object objNew in componentsGarbage)
                    {
                        ((Component)objNew).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            models_Edge_Poly_delete.Add(model);
                        }
                    }
                    // Same mark again for the vertex-point scene.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)model.objSrc).generalFlag = true;
                    }
                    foreach (Component objNew in componentsNew)
                    {
                        if (!objNew.meshUpdated_Embree_Poly)
                        {
                            objNew.generalFlag = false;
                        }
                    }
                    foreach (object objNew in componentsGarbage)
                    {
                        ((Component)objNew).generalFlag = true;
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        if (((Component)model.objSrc).generalFlag)
                        {
                            models_Vertex_Poly_delete.Add(model);
                        }
                    }
                    // In each scene, removals are sent before additions, so a rebuilt component's
                    // old instance is gone before its replacement is added; when both lists are
                    // empty nothing is called.
                    if (models.Count > 0 || models_delete.Count > 0)
                    {
                        if (models_delete.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels(models_delete);
                        }
                        if (models.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels(models, EmbreeSample.Renderer.scene_Static);
                        }
                    }
                    // The edge scene has its own delete and add calls, taking Model_Edge lists.
                    if (modelsEdge.Count > 0 || modelsEdge_delete.Count > 0)
                    {
                        if (modelsEdge_delete.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels_Edge(modelsEdge_delete);
                        }
                        if (modelsEdge.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels_Edge(modelsEdge, EmbreeSample.Renderer.scene_Static_Edge_New);
                        }
                    }
                    // Edge-point removals use their own delete call, but additions share AddModels
                    // with scene_Static, with the target scene passed in.
                    if (models_Edge_Poly.Count > 0 || models_Edge_Poly_delete.Count > 0)
                    {
                        if (models_Edge_Poly_delete.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels_Edge_Poly(models_Edge_Poly_delete);
                        }
                        if (models_Edge_Poly.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels(models_Edge_Poly, EmbreeSample.Renderer.scene_Static_Edge_Poly);
                        }
                    }
                    // Vertex-point removals and additions follow the same pattern as the
                    // edge-point scene.
                    if (models_Vertex_Poly.Count > 0 || models_Vertex_Poly_delete.Count > 0)
                    {
                        if (models_Vertex_Poly_delete.Count > 0)
                        {
                            EmbreeSample.Renderer.DeleteModels_Vertex_Poly(models_Vertex_Poly_delete);
                        }
                        if (models_Vertex_Poly.Count > 0)
                        {
                            EmbreeSample.Renderer.AddModels(models_Vertex_Poly, EmbreeSample.Renderer.scene_Static_Vertex_Poly);
                        }
                    }
                    // Cleared only after all four scenes have used the flag for both building and
                    // deletion; components outside componentsNew keep their flag.
                    foreach (Component comp in componentsNew)
                    {
                        comp.meshUpdated_Embree_Poly = false;
                    }

                    // Lists for the visibility and geometry changes of existing scene_Static
                    // instances. The Update list and the UpdateVertices list are filled together,
                    // so entry n of one belongs to entry n of the other.
                    ArrayList models_Hidden = new ArrayList();
                    ArrayList models_NotHidden = new ArrayList();
                    ArrayList models_Update = new ArrayList();
                    ArrayList models_UpdateVertices = new ArrayList();

                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        // An instance counts as hidden when its component is hidden, its character
                        // is not visible, or its character is not selected. Only a change from
                        // model.hidden is queued, so instances already in the right state cause no
                        // call.
                        bool hidden = comp.hidden || !comp.characterHolder.IsVisible || !comp.characterHolder.Selected;
                        if (model.hidden != hidden)
                        {
                            if (hidden)
                            {
                                models_Hidden.Add(model);
                            }
                            else
                            {
                                models_NotHidden.Add(model);
                            }
                        }
                        // meshTransformed_Embree_Poly lives on the character holder and is cleared
                        // after every instance has been checked. Only vertex positions are re-sent here; the
                        // face and edge indices are retrieved but not used.
                        if (comp.characterHolder.meshTransformed_Embree_Poly)
                        {
                            float[] meshArray;
                            int[] faceArray;
                            int[] edgeArray;
                            int[] vertexColorArray;
                            // The flag belongs to the character holder, so all of its components
                            // see the same value; clearing it in a separate loop afterwards lets
                            // every sibling component be queued before the flag goes false.
                            RetrieveVerticesAndFaceIndices(comp, out meshArray, out faceArray, out edgeArray, out vertexColorArray);
                            models_Update.Add(model);
                            models_UpdateVertices.Add(meshArray);
                        }
                    }
                    // Clears the flag on each holder that owns an instance in scene_Static, once
                    // the read loop above has finished.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.meshTransformed_Embree_Poly = false;
                    }
                    ArrayList modelsEdge_Hidden = new ArrayList();
                    ArrayList modelsEdge_NotHidden = new ArrayList();

                    // The edge scene is only checked for visibility here; its geometry is not
                    // re-sent, and its transforms are handled further down.
                    foreach (EmbreeSample.Model_Edge model in EmbreeSample.Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        bool hidden = comp.hidden || !comp.characterHolder.IsVisible || !comp.characterHolder.Selected;
                        if (model.hidden != hidden)
                        {
                            if (hidden)
                            {
                                modelsEdge_Hidden.Add(model);
                            }
                            else
                            {
                                modelsEdge_NotHidden.Add(model);
                            }
                        }
                    }
                    ArrayList models_Edge_Poly_Hidden = new ArrayList();
                    ArrayList models_Edge_Poly_NotHidden = new ArrayList();
                    ArrayList models_Edge_Poly_Update = new ArrayList();
                    ArrayList models_Edge_Poly_UpdateVertices = new ArrayList();

                    // Visibility and geometry for the edge-point scene, with parallel Update and
                    // UpdateVertices lists as for scene_Static.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        bool hidden = comp.hidden || !comp.characterHolder.IsVisible || !comp.characterHolder.Selected;
                        if (model.hidden != hidden)
                        {
                            if (hidden)
                            {
                                models_Edge_Poly_Hidden.Add(model);
                            }
                            else
                            {
                                models_Edge_Poly_NotHidden.Add(model);
                            }
                        }
                        // Edge-point geometry follows meshTransformed_Embree_Edge on the holder,
                        // and the points are rebuilt the same way as when the model was created.
                        if (comp.characterHolder.meshTransformed_Embree_Edge)
                        {
                            float[] meshArray_Edge;
                            int[] faceArray_Edge;
                            RetrieveVerticesAndEdgeIndices(comp, out meshArray_Edge, out faceArray_Edge);

                            Vector3[] meshArray_Edge_Vector = new Vector3[meshArray_Edge.Length / 3];
                            for (int i = 0; i < meshArray_Edge_Vector.Length; i++)
                            {
                                meshArray_Edge_Vector[i] = new Vector3(meshArray_Edge[(3 * i)], meshArray_Edge[(3 * i) + 1], meshArray_Edge[(3 * i) + 2]);
                            }

                            models_Edge_Poly_Update.Add(model);
                            models_Edge_Poly_UpdateVertices.Add(meshArray_Edge_Vector);
                        }
                    }
                    // Cleared after the read loop for the same reason as the holder flag on
                    // scene_Static.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.meshTransformed_Embree_Edge = false;
                    }
                    ArrayList models_Vertex_Poly_Hidden = new ArrayList();
                    ArrayList models_Vertex_Poly_NotHidden = new ArrayList();
                    ArrayList models_Vertex_Poly_Update = new ArrayList();
                    ArrayList models_Vertex_Poly_UpdateVertices = new ArrayList();

                    // Visibility and geometry for the vertex-point scene.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        bool hidden = comp.hidden || !comp.characterHolder.IsVisible || !comp.characterHolder.Selected;
                        if (model.hidden != hidden)
                        {
                            if (hidden)
                            {
                                models_Vertex_Poly_Hidden.Add(model);
                            }
                            else
                            {
                                models_Vertex_Poly_NotHidden.Add(model);
                            }
                        }
                        // Vertex-point geometry is refreshed from meshTransformed_Embree_Vertex,
                        // which is cleared after this loop, once every instance is seen.
                        if (comp.characterHolder.meshTransformed_Embree_Vertex)
                        {
                            Vector3[] meshArray_Vector;
                            RetrieveVertices(comp, out meshArray_Vector);
                            models_Vertex_Poly_Update.Add(model);
                            models_Vertex_Poly_UpdateVertices.Add(meshArray_Vector);
                        }
                    }
                    // Clears the vertex flag on each holder that owns an instance in this scene.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.meshTransformed_Embree_Vertex = false;
                    }
                    ArrayList models_Transform = new ArrayList();
                    ArrayList models_TransformTransform = new ArrayList();

                    // Transform flags live on characterHolder.character, so one flag moves every
                    // instance of every component of that character, and each instance gets the
                    // combined matrix of its own frame, in the same 12-value layout used at
                    // creation.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        if (comp.characterHolder.character.objTransformed_Embree_Poly)
                        {
                            Matrix transform = comp.frame.CombinedTransformationMatrix;
                            float[] transformArray = new float[] { transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43 };
                            models_Transform.Add(model);
                            models_TransformTransform.Add(transformArray);
                        }
                    }
                    // Cleared only after all of scene_Static has been read, so that components
                    // sharing a character are all queued.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.character.objTransformed_Embree_Poly = false;
                    }
                    ArrayList modelsEdge_Transform = new ArrayList();
                    ArrayList modelsEdge_TransformTransform = new ArrayList();

                    // The edge scene follows objTransformed_Embree_Edge, which is separate from
                    // the flag used for scene_Static.
                    foreach (EmbreeSample.Model_Edge model in EmbreeSample.Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        if (comp.characterHolder.character.objTransformed_Embree_Edge)
                        {
                            Matrix transform = comp.frame.CombinedTransformationMatrix;
                            float[] transformArray = new float[] { transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43 };
                            modelsEdge_Transform.Add(model);
                            modelsEdge_TransformTransform.Add(transformArray);
                        }
                    }
                    foreach (EmbreeSample.Model_Edge model in EmbreeSample.Renderer.scene_Static_Edge_New.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.character.objTransformed_Embree_Edge = false;
                    }
                    ArrayList models_Edge_Poly_Transform = new ArrayList();
                    ArrayList models_Edge_Poly_TransformTransform = new ArrayList();

                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        // The edge-point scene is driven by the character's
                        // objTransformed_Embree_Vertex flag. The vertex-point loop below checks
                        // that same flag afterwards, and it is cleared after both loops.
                        if (comp.characterHolder.character.objTransformed_Embree_Vertex)
                        {
                            Matrix transform = comp.frame.CombinedTransformationMatrix;
                            float[] transformArray = new float[] { transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43 };
                            models_Edge_Poly_Transform.Add(model);
                            models_Edge_Poly_TransformTransform.Add(transformArray);
                        }
                    }
                    ArrayList models_Vertex_Poly_Transform = new ArrayList();
                    ArrayList models_Vertex_Poly_TransformTransform = new ArrayList();

                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        Component comp = (Component)model.objSrc;
                        if (comp.characterHolder.character.objTransformed_Embree_Vertex)
                        {
                            Matrix transform = comp.frame.CombinedTransformationMatrix;
                            float[] transformArray = new float[] { transform.M11, transform.M12, transform.M13, transform.M21, transform.M22, transform.M23, transform.M31, transform.M32, transform.M33, transform.M41, transform.M42, transform.M43 };
                            models_Vertex_Poly_Transform.Add(model);
                            models_Vertex_Poly_TransformTransform.Add(transformArray);
                        }
                    }
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Edge_Poly.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.character.objTransformed_Embree_Vertex = false;
                    }
                    // Each of these two loops clears the flag only for holders with an instance in
                    // its own scene, so a character present in just one of the two point scenes is
                    // still cleared.
                    foreach (EmbreeSample.Model model in EmbreeSample.Renderer.scene_Static_Vertex_Poly.instances.Values)
                    {
                        ((Component)model.objSrc).characterHolder.character.objTransformed_Embree_Vertex = false;
                    }
                    // Changes are applied in a fixed order: geometry, then transforms, then
                    // disables, then enables; each call is skipped when its list is empty. The
                    // edge scene has no geometry update call here.
                    if (models_Update.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelGeometry(models_Update, models_UpdateVertices);
                    }
                    if (models_Edge_Poly_Update.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelGeometry_Edge(models_Edge_Poly_Update, models_Edge_Poly_UpdateVertices);
                    }
                    if (models_Vertex_Poly_Update.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelGeometry_Vertex(models_Vertex_Poly_Update, models_Vertex_Poly_UpdateVertices);
                    }
                    if (models_Transform.Count > 0)
                    {
                        // Each transform call gets a list of models and a parallel list of
                        // 12-float arrays.
                        EmbreeSample.Renderer.UpdateModelTransform(models_Transform, models_TransformTransform);
                    }
                    if (modelsEdge_Transform.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform_Edge(modelsEdge_Transform, modelsEdge_TransformTransform);
                    }
                    // Edge-point transforms go through UpdateModelTransform_Vertex, the same call
                    // used for the vertex-point scene just below.
                    if (models_Edge_Poly_Transform.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform_Vertex(models_Edge_Poly_Transform, models_Edge_Poly_TransformTransform);
                    }
                    if (models_Vertex_Poly_Transform.Count > 0)
                    {
                        EmbreeSample.Renderer.UpdateModelTransform_Vertex(models_Vertex_Poly_Transform, models_Vertex_Poly_TransformTransform);
                    }
                    // Disables cover instances whose computed hidden state became true.
                    if (models_Hidden.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels(models_Hidden);
                    }
                    if (modelsEdge_Hidden.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels_Edge(modelsEdge_Hidden);
                    }
                    if (models_Edge_Poly_Hidden.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels_Edge_Poly(models_Edge_Poly_Hidden);
                    }
                    if (models_Vertex_Poly_Hidden.Count > 0)
                    {
                        EmbreeSample.Renderer.DisableModels_Vertex_Poly(models_Vertex_Poly_Hidden);
                    }
                    // Enables cover instances whose computed hidden state became false, including
                    // ones whose character became selected again.
                    if (models_NotHidden.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels(models_NotHidden);
                    }
                    if (modelsEdge_NotHidden.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels_Edge(modelsEdge_NotHidden);
                    }
                    if (models_Edge_Poly_NotHidden.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels_Edge_Poly(models_Edge_Poly_NotHidden);
                    }
                    if (models_Vertex_Poly_NotHidden.Count > 0)
                    {
                        EmbreeSample.Renderer.EnableModels_Vertex_Poly(models_Vertex_Poly_NotHidden);
                    }
                    // Commit changes to the scene
                    if (models_Transform.Count > 0 || models_Update.Count > 0 || models.Count > 0 || models_delete.Count > 0 || models_Hidden.Count > 0 || models_NotHidden.Count > 0 || modelsEdge_Transform.Count > 0 || modelsEdge_Transform.Count > 0 || modelsEdge.Count > 0 || modelsEdge_delete.Count > 0 || modelsEdge_Hidden.Count > 0 || modelsEdge_NotHidden.Count > 0 || models_Edge_Poly_Transform.Count > 0 || models_Edge_Poly_Update.Count > 0 || models_Edge_Poly.Count > 0 || models_Edge_Poly_delete.Count > 0 || models_Edge_Poly_Hidden.Count > 0 || models_Edge_Poly_NotHidden.Count > 0 || models_Vertex_Poly_Transform.Count > 0 || models_Vertex_Poly_Update.Count > 0 || models_Vertex_Poly.Count > 0 || models_Vertex_Poly_delete.Count > 0 || models_Vertex_Poly_Hidden.Count > 0 || models_Vertex_Poly_NotHidden.Count > 0)
                    {
                        // All four scenes are committed together whenever any of the lists above
                        // is non-empty, even if only one scene changed; CheckLastError on the
                        // scene_Static device runs once after the four commits.
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static.scenePtr);
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static_Edge_New.scenePtr);
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static_Edge_Poly.scenePtr);
                        Embree.RTC.Commit(EmbreeSample.Renderer.scene_Static_Vertex_Poly.scenePtr);
                        EmbreeSample.Renderer.scene_Static.Device.CheckLastError();
                    }
                }
                catch (Exception ex)
                {
                    // With DebugingStatic set, the full exception text is shown in a message box.
                    // Either way, Embree use is switched off, and the check at the top then makes
                    // every later call skip the whole method; changes already sent to the renderer
                    // before the failure are not undone here.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        
        #endregion

      
    }
}
