/*
 * Maintains Embree picking scenes for the model designer. The line scene is rebuilt from the edge
 * end points of selected meshes. The static retopo scene of reference meshes is kept in step with
 * what is shown. The vertex scene is either rebuilt wholesale or reconciled into pending add,
 * delete, hide, show and geometry-update lists. Visible components are found by walking character
 * holders, and Component.generalFlag is borrowed as a scratch mark to diff that set against the
 * components behind a scene's current instances. Two helpers turn segments or projected points
 * into screen-space quads of four vertices and six indices, serially or with Parallel.ForEach.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using SlimDX;
using LanlaNor;
using System.Windows.Forms;
using Embree;
using EmbreeSample;
using System.Threading.Tasks;
using System.Linq;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region retopo

        /// <summary>
        /// Rebuilds the line picking scene on every call. The old one is cleared, and a new one is
        /// created only when at least one selected, visible mesh has a shown component with
        /// polygons. For each such component, the transformed end points of every edge are gathered
        /// into a vertex-indexed array. That array goes to Renderer.AddMode_Point with the
        /// view-projection matrix, the viewport size and an 8-pixel radius.
        /// </summary>
        public static void ManageEmbreeInstances_Line(ModelDesigner modelDesigner)
        {
            // Embree work is skipped while this flag is off. The catch below turns it off after
            // any failure, so later calls skip this block until something sets the flag again.
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    // Clearing comes before the visibility scan, so when nothing qualifies the
                    // line scene is left cleared rather than holding the previous geometry.
                    Renderer.ClearExistingScene_Line();

                    ArrayList visibleMeshInfos = new ArrayList();

                    // Only characters that are mesh objects, visible and selected contribute;
                    // within them, hidden components and components with no polygons are skipped.
                    foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                    {
                        if (ch.isMeshObject && ch.IsVisible && ch.Selected)
                        {
                            foreach (Component m in ch.components)
                            {
                                if (m.hidden == false && m.ar_Polys.Length != 0)
                                {
                                    visibleMeshInfos.Add(m);
                                }
                            }
                        }
                    }

                    // With no qualifying component no new scene is created, but the device error
                    // check below still runs.
                    if (visibleMeshInfos.Count > 0)
                    {
                        Renderer.CreateScene_Line(Embree.RTC.device.DevicePtr);

                        // SlimDX uses row vectors, so this product applies the view first and then
                        // the projection.
                        SlimDX.Matrix viewXproj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;

                        // The Embree-side matrix is a separate type from SlimDX's, so the sixteen
                        // elements are copied one by one in the same row and column positions.
                        EmbreeSample.Matrix4x4 transform = new EmbreeSample.Matrix4x4();

                        transform.M11 = viewXproj.M11;
                        transform.M12 = viewXproj.M12;
                        transform.M13 = viewXproj.M13;
                        transform.M14 = viewXproj.M14;

                        transform.M21 = viewXproj.M21;
                        transform.M22 = viewXproj.M22;
                        transform.M23 = viewXproj.M23;
                        transform.M24 = viewXproj.M24;

                        transform.M31 = viewXproj.M31;
                        transform.M32 = viewXproj.M32;
                        transform.M33 = viewXproj.M33;
                        transform.M34 = viewXproj.M34;

                        transform.M41 = viewXproj.M41;
                        transform.M42 = viewXproj.M42;
                        transform.M43 = viewXproj.M43;
                        transform.M44 = viewXproj.M44;

                        // Viewport size in pixels of the selected present target's render target,
                        // passed to AddMode_Point together with the matrix.
                        float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                        float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;

                        // Fixed pick radius here, unlike the vertex methods, which read theirs
                        // from mouseSelectionAllowance.
                        float clickRadiusPixels = 8;

                        foreach (Component m in visibleMeshInfos)
                        {
                            // This array is sized to the vertex count and is filled in this loop
                            // with the world positions of the edge ends, which AddMode_Point projects.
                            EmbreeSample.Vector3[] screenVertices = new EmbreeSample.Vector3[m.ar_Vertexs.Length];

                            // Walks edges rather than vertices. A vertex shared by several edges
                            // is written once per edge with the same value, and a vertex on no
                            // edge keeps the default zero vector.
                            for (int i = 0; i < m.ar_Edges.Length; i++)
                            {
                                // ar_EdgeGeometryInfos is indexed in step with ar_Edges, and vertA
                                // and vertB must be valid indices into both ar_VertexGeometryInfos
                                // and screenVertices.
                                int vert0 = m.ar_EdgeGeometryInfos[i].vertA;
                                int vert1 = m.ar_EdgeGeometryInfos[i].vertB;

                                // TransformCoordinate applies the frame's combined matrix and
                                // divides by the resulting w, giving the edge ends in world space.
                                SlimDX.Vector3 vertex0 = SlimDX.Vector3.TransformCoordinate(m.ar_VertexGeometryInfos[vert0].vPos_XXX, m.frame.CombinedTransformationMatrix);
                                SlimDX.Vector3 vertex1 = SlimDX.Vector3.TransformCoordinate(m.ar_VertexGeometryInfos[vert1].vPos_XXX, m.frame.CombinedTransformationMatrix);

                                SlimDX.Vector3 pt0;
                                SlimDX.Vector3 pt1;
                                ScreenSpaceTransformer.ProjectAndClampLinePoint(modelDesigner, (Edge)m.ar_Edges[i], vertex0, vertex1, viewXproj, width, height, modelDesigner.graphicWindow.selectedPresentTarget.nearViewPlanePos, modelDesigner.graphicWindow.selectedPresentTarget.farViewPlanePos, out pt0, out pt1);

                                screenVertices[vert0] = new EmbreeSample.Vector3 { X = vertex0.X, Y = vertex0.Y, Z = vertex0.Z };
                                screenVertices[vert1] = new EmbreeSample.Vector3 { X = vertex1.X, Y = vertex1.Y, Z = vertex1.Z };
                            }

                            // One call per component, made after all its edges are processed; the
                            // same matrix, size and radius are shared by every component.
                            Renderer.AddMode_Point(m, screenVertices, transform, width, height, clickRadiusPixels);
                        }
                    }

                    // Checked once after all the scene calls above rather than after each one.
                    Embree.RTC.device.CheckLastError();
                }
                catch (Exception er)
                {
                    // The exception text is shown only in debug mode; otherwise the only visible
                    // effect is that Embree is turned off.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(er.ToString());
                    }
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        // Helper to build the edge quad geometry (4 vertices, 6 indices per edge)
        private static void BuildEdgesGeometry(
            SlimDX.Vector3[] vsA,
            SlimDX.Vector3[] vsB,
            float clickRadiusPixels,
            out SlimDX.Vector3[] screenVertices_Out,
            out int[] triIndices_Out)
        {
            // Each pair vsA[i], vsB[i] is one segment and becomes a quad whose corners are both
            // ends pushed by plus and minus clickRadiusPixels along the XY perpendicular. X and Y
            // are treated as pixel coordinates, and vsB must be at least as long as vsA.
            int modelSize = vsA.Length;

            // Sized up front so segment i owns vertex slots 4i to 4i+3 and index slots 6i to 6i+5.
            // No two iterations write the same slot, which lets the parallel branch fill the
            // arrays without locking.
            SlimDX.Vector3[] screenVertices = new SlimDX.Vector3[modelSize * 4];
            int[] triIndices = new int[modelSize * 6];

            // The serial path is used when multithreading is off or the input is empty; an empty
            // input yields two empty arrays.
            if (AbstractGraphicWindow.MultiThreadingDisabled || vsA.Length < 1)
            {
                for (int i = 0; i < vsA.Length; i++)
                {
                    // When embreeBreak is set, filling stops early, but the arrays are still
                    // returned at full size, with unfilled slots left as zero vectors and zero
                    // indices.
                    if (AbstractGraphicWindow.embreeBreak) { break; }

                    int index = i * 4;

                    SlimDX.Vector3 modelVert0 = vsA[i];
                    SlimDX.Vector3 modelVert1 = vsB[i];

                    SlimDX.Vector3 v0 = new SlimDX.Vector3(modelVert0.X, modelVert0.Y, modelVert0.Z);
                    SlimDX.Vector3 v1 = new SlimDX.Vector3(modelVert1.X, modelVert1.Y, modelVert1.Z);

                    // Direction is taken in XY only with Z zeroed, so a segment seen end-on (same
                    // X and Y, different Z) counts as degenerate.
                    SlimDX.Vector3 start2d = new SlimDX.Vector3(modelVert0.X, modelVert0.Y, 0);
                    SlimDX.Vector3 unit2d = My3DUtil.NormalizeVector3(new SlimDX.Vector3(modelVert1.X, modelVert1.Y, 0.0f) - start2d);

                    // Handle degenerate line
                    if (unit2d == SlimDX.Vector3.Zero)
                    {
                        // When the normalized XY direction equals the zero vector, the first end
                        // gets a diamond of fixed offsets of 2 rather than the click radius. For
                        // example, v0 = (10, 20, z) gives corners (10, 18), (10, 22), (8, 20) and
                        // (12, 20).
                        SlimDX.Vector3 vv = v0;
                        screenVertices[index + 0] = new SlimDX.Vector3(vv.X, vv.Y - 2, vv.Z);
                        screenVertices[index + 1] = new SlimDX.Vector3(vv.X, vv.Y + 2, vv.Z);
                        screenVertices[index + 2] = new SlimDX.Vector3(vv.X - 2, vv.Y, vv.Z);
                        screenVertices[index + 3] = new SlimDX.Vector3(vv.X + 2, vv.Y, vv.Z);

                        // Triangles (0,3,2) and (1,2,3) split the diamond along its left-right
                        // diagonal into top-right-left and bottom-left-right.
                        triIndices[i * 6 + 0] = index + 0;
                        triIndices[i * 6 + 1] = index + 3;
                        triIndices[i * 6 + 2] = index + 2;
                        triIndices[i * 6 + 3] = index + 1;
                        triIndices[i * 6 + 4] = index + 2;
                        triIndices[i * 6 + 5] = index + 3;
                        // continue skips the perpendicular step, which needs a non-zero direction.
                        continue;
                    }

                    // Crossing with +Z turns (x, y) into (y, -x, 0). For ends (10, 20) and (13,
                    // 24) the unit direction is (0.6, 0.8) and the perpendicular is (0.8, -0.6).
                    SlimDX.Vector3 perp2d = SlimDX.Vector3.Cross(unit2d, new SlimDX.Vector3(0, 0, 1.0f));

                    // The offsets have zero Z, so each corner keeps its own end's depth. With
                    // radius 8 the first end (10, 20) becomes (16.4, 15.2) and (3.6, 24.8).
                    SlimDX.Vector3 v0p = v0 + (clickRadiusPixels * perp2d);
                    SlimDX.Vector3 v0m = v0 - (clickRadiusPixels * perp2d);
                    SlimDX.Vector3 v1p = v1 + (clickRadiusPixels * perp2d);
                    SlimDX.Vector3 v1m = v1 - (clickRadiusPixels * perp2d);

                    // The slot order v0p, v1m, v0m, v1p suits the shared index pattern. Triangles
                    // (0,3,2) = v0p, v1p, v0m and (1,2,3) = v1m, v0m, v1p together cover the quad,
                    // split along the v0m to v1p diagonal.
                    screenVertices[index + 0] = v0p;
                    screenVertices[index + 1] = v1m;
                    screenVertices[index + 2] = v0m;
                    screenVertices[index + 3] = v1p;

                    triIndices[i * 6 + 0] = index + 0;
                    triIndices[i * 6 + 1] = index + 3;
                    triIndices[i * 6 + 2] = index + 2;
                    triIndices[i * 6 + 3] = index + 1;
                    triIndices[i * 6 + 4] = index + 2;
                    triIndices[i * 6 + 5] = index + 3;
                }
            }
            else
            {
                // Partitioner.Create splits 0 to Length into contiguous ranges, so each task runs
                // a plain for-loop whose body matches the serial branch line for line.
                Parallel.ForEach(Partitioner.Create(0, vsA.Length), (range, loopState) =>
                {
                    for (int i = range.Item1; i < range.Item2; i++)
                    {
                        // This break ends only the current range's loop; other ranges keep going
                        // until they read the flag themselves.
                        if (AbstractGraphicWindow.embreeBreak) { break; }

                        int index = i * 4;

                        SlimDX.Vector3 modelVert0 = vsA[i];
                        SlimDX.Vector3 modelVert1 = vsB[i];

                        SlimDX.Vector3 v0 = new SlimDX.Vector3(modelVert0.X, modelVert0.Y, modelVert0.Z);
                        SlimDX.Vector3 v1 = new SlimDX.Vector3(modelVert1.X, modelVert1.Y, modelVert1.Z);

                        SlimDX.Vector3 start2d = new SlimDX.Vector3(modelVert0.X, modelVert0.Y, 0);
                        SlimDX.Vector3 unit2d = My3DUtil.NormalizeVector3(new SlimDX.Vector3(modelVert1.X, modelVert1.Y, 0.0f) - start2d);

                        // Handle degenerate line
                        if (unit2d == SlimDX.Vector3.Zero)
                        {
                            SlimDX.Vector3 vv = v0;
                            screenVertices[index + 0] = new SlimDX.Vector3(vv.X, vv.Y - 2, vv.Z);
                            screenVertices[index + 1] = new SlimDX.Vector3(vv.X, vv.Y + 2, vv.Z);
                            screenVertices[index + 2] = new SlimDX.Vector3(vv.X - 2, vv.Y, vv.Z);
                            screenVertices[index + 3] = new SlimDX.Vector3(vv.X + 2, vv.Y, vv.Z);

                            triIndices[i * 6 + 0] = index + 0;
                            triIndices[i * 6 + 1] = index + 3;
                            triIndices[i * 6 + 2] = index + 2;
                            triIndices[i * 6 + 3] = index + 1;
                            triIndices[i * 6 + 4] = index + 2;
                            triIndices[i * 6 + 5] = index + 3;
                            continue;
                        }

                        SlimDX.Vector3 perp2d = SlimDX.Vector3.Cross(unit2d, new SlimDX.Vector3(0, 0, 1.0f));

                        SlimDX.Vector3 v0p = v0 + (clickRadiusPixels * perp2d);
                        SlimDX.Vector3 v0m = v0 - (clickRadiusPixels * perp2d);
                        SlimDX.Vector3 v1p = v1 + (clickRadiusPixels * perp2d);
                        SlimDX.Vector3 v1m = v1 - (clickRadiusPixels * perp2d);

                        screenVertices[index + 0] = v0p;
                        screenVertices[index + 1] = v1m;
                        screenVertices[index + 2] = v0m;
                        screenVertices[index + 3] = v1p;

                        triIndices[i * 6 + 0] = index + 0;
                        triIndices[i * 6 + 1] = index + 3;
                        triIndices[i * 6 + 2] = index + 2;
                        triIndices[i * 6 + 3] = index + 1;
                        triIndices[i * 6 + 4] = index + 2;
                        triIndices[i * 6 + 5] = index + 3;
                    }
                });
            }

            // Outputs
            screenVertices_Out = screenVertices;
            // Assigned only after the loops. Parallel.ForEach returns once every range has
            // finished, so the outputs are complete unless embreeBreak stopped them.
            triIndices_Out = triIndices;
        }

        // Helper to build point quad geometry (4 vertices, 6 indices per vertex)
        private static void BuildPointsGeometry(
            Component c,
            SlimDX.Vector3[] worldPoints,
            SlimDX.Matrix viewProj,
            float width,
            float height,
            float clickRadiusPixels,
            out SlimDX.Vector3[] screenVertices_Out,
            out int[] triIndices_Out)
        {
            // Each point j becomes a diamond of radius clickRadiusPixels around its pixel-space
            // projection. c.ar_Vertexs needs at least as many entries as worldPoints, since entry
            // j is passed along with point j.
            int modelSize = worldPoints.Length;

            SlimDX.Vector3[] screenVertices = new SlimDX.Vector3[modelSize * 4];
            int[] triIndices = new int[modelSize * 6];

            // Same serial and parallel split as the edge helper; an empty point array gives empty
            // outputs.
            if (AbstractGraphicWindow.MultiThreadingDisabled || modelSize < 1)
            {
                for (int j = 0; j < modelSize; j++)
                {
                    if (AbstractGraphicWindow.embreeBreak) { break; }

                    // WorldToPixelSpace receives the vertex object together with its precomputed
                    // world position, the view-projection matrix and the viewport size.
                    SlimDX.Vector3 pt = ScreenSpaceTransformer.WorldToPixelSpace((Vertex)c.ar_Vertexs[j], worldPoints[j], viewProj, width, height);

                    int index = j * 4;

                    // Example: pt = (100, 50, 0.3) with radius 8 gives corners (100, 42), (100,
                    // 58), (92, 50) and (108, 50), all at depth 0.3.
                    screenVertices[index + 0] = new SlimDX.Vector3(pt.X, pt.Y - clickRadiusPixels, pt.Z);
                    screenVertices[index + 1] = new SlimDX.Vector3(pt.X, pt.Y + clickRadiusPixels, pt.Z);
                    screenVertices[index + 2] = new SlimDX.Vector3(pt.X - clickRadiusPixels, pt.Y, pt.Z);
                    screenVertices[index + 3] = new SlimDX.Vector3(pt.X + clickRadiusPixels, pt.Y, pt.Z);

                    triIndices[j * 6 + 0] = index + 0;
                    triIndices[j * 6 + 1] = index + 3;
                    triIndices[j * 6 + 2] = index + 2;
                    triIndices[j * 6 + 3] = index + 1;
                    triIndices[j * 6 + 4] = index + 2;
                    triIndices[j * 6 + 5] = index + 3;
                }
            }
            else
            {
                // Each j writes only its own slots, so the parallel ranges never overlap.
                Parallel.ForEach(Partitioner.Create(0, modelSize), (range, loopState) =>
                {
                    for (int j = range.Item1; j < range.Item2; j++)
                    {
                        if (AbstractGraphicWindow.embreeBreak) { break; }

                        SlimDX.Vector3 pt = ScreenSpaceTransformer.WorldToPixelSpace((Vertex)c.ar_Vertexs[j], worldPoints[j], viewProj, width, height);

                        int index = j * 4;

                        screenVertices[index + 0] = new SlimDX.Vector3(pt.X, pt.Y - clickRadiusPixels, pt.Z);
                        screenVertices[index + 1] = new SlimDX.Vector3(pt.X, pt.Y + clickRadiusPixels, pt.Z);
                        screenVertices[index + 2] = new SlimDX.Vector3(pt.X - clickRadiusPixels, pt.Y, pt.Z);
                        screenVertices[index + 3] = new SlimDX.Vector3(pt.X + clickRadiusPixels, pt.Y, pt.Z);

                        triIndices[j * 6 + 0] = index + 0;
                        triIndices[j * 6 + 1] = index + 3;
                        triIndices[j * 6 + 2] = index + 2;
                        triIndices[j * 6 + 3] = index + 1;
                        triIndices[j * 6 + 4] = index + 2;
                        triIndices[j * 6 + 5] = index + 3;
                    }
                });
            }
            // Outputs
            screenVertices_Out = screenVertices;
            triIndices_Out = triIndices;
        }

        /// <summary>
        /// Brings the static retopo scene in line with the reference objects that are shown and not
        /// selected. Components not yet in the scene are built into new models at their current
        /// world transform, and instances whose component has dropped out are removed. The scene is
        /// committed only when something changed. Instances already present are not rebuilt, so
        /// edits to a component that is already in the scene are not picked up here.
        /// </summary>
        public static void ManageEmbreeInstances_Retopo(ModelDesigner modelDesigner)
        {
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    ArrayList visibleMeshInfos = new ArrayList();

                    // Selected reference objects are left out here, and retopo hiding is checked
                    // instead of IsVisible.
                    foreach (CharacterHolder ch in modelDesigner.sceneExplorerControl.retopoReferenceObjects)
                    {
                        if (ch.isMeshObject && ch.IsRetopoHidden == false && ch.Selected == false)
                        {
                            foreach (Component m in ch.components)
                            {
                                if (m.hidden == false && m.ar_Polys.Length != 0)
                                {
                                    visibleMeshInfos.Add(m);
                                }
                            }
                        }
                    }

                    // generalFlag is a mark field on Component that other methods also use. It is
                    // set true on every visible component, then cleared for those already behind
                    // an instance, so the ones still true are missing from the scene.
                    ArrayList meshInfosNotBeenEmbreed = new ArrayList();

                    foreach (Component m in visibleMeshInfos)
                    {
                        m.generalFlag = true;
                    }

                    // Every instance's objSrc is cast to Component; any other type throws, and the
                    // catch below disables Embree.
                    foreach (EmbreeSample.Model inst in Renderer.scene_Static_Retopo.instances.Values)
                    {
                        ((Component)inst.objSrc).generalFlag = false;
                    }

                    foreach (Component m in visibleMeshInfos)
                    {
                        if (m.generalFlag)
                        {
                            meshInfosNotBeenEmbreed.Add(m);
                        }
                    }

                    ArrayList newModels = new ArrayList();
                    ArrayList toDelete = new ArrayList();

                    foreach (Component m in meshInfosNotBeenEmbreed)
                    {
                        // Only the 3x3 part and the translation row of the combined transform are
                        // passed (M11 to M33 and M41 to M43); the fourth column is not.
                        SlimDX.Matrix cXom = m.frame.CombinedTransformationMatrix;

                        EmbreeSample.Model model = new EmbreeSample.Model(m, Embree.RTC.device,
                         cXom.M11, cXom.M12, cXom.M13, cXom.M21, cXom.M22, cXom.M23, cXom.M31, cXom.M32, cXom.M33, cXom.M41, cXom.M42, cXom.M43);

                        float[] array_vertexPositions = null;
                        int[] array_vertexIndices = null;
                        int[] array_uvIndicesA = null;
                        int[] array_uvIndicesB = null;
                        // Fills positions, face indices and two UV index arrays for the component;
                        // only the face index count decides whether a mesh is added.
                        RetrieveVerticesAndFaceIndices(m,
                            out array_vertexPositions,
                            out array_vertexIndices,
                            out array_uvIndicesA,
                            out array_uvIndicesB);

                        // A component that yields no face indices gets no model and goes on
                        // toDelete instead.
                        if (array_vertexIndices.Length != 0)
                        {
                            model.AddMesh(Embree.RTC.device, array_vertexPositions, array_vertexIndices, array_uvIndicesA, array_uvIndicesB);
                            newModels.Add(model);
                        }
                        else
                        {
                            toDelete.Add(m);
                        }
                    }

                    ArrayList instancesNotToBeDeletedList = new ArrayList();

                    // The marks are now set the other way round to find removals. Every instance's
                    // component is set true, visible ones go back to false, and toDelete ones are
                    // set true. For example, if A and B back instances and A and C are visible,
                    // only B stays true, so B's instance is collected below.
                    foreach (EmbreeSample.Model inst in Renderer.scene_Static_Retopo.instances.Values)
                    {
                        ((Component)inst.objSrc).generalFlag = true;
                    }

                    foreach (Component m in visibleMeshInfos)
                    {
                        m.generalFlag = false;
                    }

                    foreach (Component m in toDelete)
                    {
                        m.generalFlag = true;
                    }

                    // The instances collected here are the ones handed to DeleteModels_Retopo
                    // below.
                    foreach (EmbreeSample.Model inst in Renderer.scene_Static_Retopo.instances.Values)
                    {
                        if (((Component)inst.objSrc).generalFlag)
                        {
                            instancesNotToBeDeletedList.Add(inst);
                        }
                    }

                    // Deletions run before additions.
                    if (newModels.Count > 0 || instancesNotToBeDeletedList.Count > 0)
                    {
                        if (instancesNotToBeDeletedList.Count > 0)
                        {
                            Renderer.DeleteModels_Retopo(instancesNotToBeDeletedList);
                        }
                        if (newModels.Count > 0)
                        {
                            Renderer.AddModels(newModels, Renderer.scene_Static_Retopo);
                        }
                    }

                    if (newModels.Count > 0 || instancesNotToBeDeletedList.Count > 0)
                    {
                        // Embree needs a commit after the scene is modified before queries see the
                        // changes; skipping it when nothing changed avoids a rebuild.
                        Embree.RTC.Commit(Renderer.scene_Static_Retopo.scenePtr);
                    }
                }
                catch (Exception er)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(er.ToString());
                    }
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Assigns each of the five pending vertex lists to its counterpart field with the 2
        /// suffix; ManageEmbreeInstances_Vertex clears and refills the unsuffixed ones on every
        /// call.
        /// </summary>
        public void UpdateEmbreeUpdateModelArrays_Vertex()
        {
            modelsToAdd_Vertex2 = modelsToAdd_Vertex;
            modelsToDelete_Vertex2 = modelsToDelete_Vertex;
            modelsToHide_Vertex2 = modelsToHide_Vertex;
            modelsToShow_Vertex2 = modelsToShow_Vertex;
            modelsToUpdateGeo_Vertex2 = modelsToUpdateGeo_Vertex;
        }

        /// <summary>
        /// Decides whether the vertex picking scene is stale and, if so, discards it and rebuilds
        /// every instance. Each vertex of each visible, selected mesh becomes a pixel-space diamond
        /// from BuildPointsGeometry, stored with an identity world matrix. The scene is stale when
        /// the selection radius or view changed, no scene exists, the components differ from the
        /// instances, or an instance's component or character carries a transform or mesh update
        /// flag.
        /// </summary>
        public static void ManageEmbreeInstances_Vertex_Old(ModelDesigner modelDesigner)
        {
            if (AbstractGraphicWindow.UseEmbree)
            {
                try
                {
                    bool viewChanged = false;

                    if (mouseSelectionAllowance_Vertex != ModelDesigner.mouseSelectionAllowance)
                    {
                        viewChanged = true;
                    }

                    // The new radius is stored before the other checks, so a change triggers a
                    // rebuild only on the first call after it.
                    mouseSelectionAllowance_Vertex = ModelDesigner.mouseSelectionAllowance;

                    if (viewChanged == false)
                    {
                        if (modelDesigner.changeFlags.viewChanged == true)
                        {
                            viewChanged = true;
                        }

                        if (viewChanged == false)
                        {
                            // A missing scene forces a rebuild, and the comparison below is
                            // reached only when a scene exists.
                            if (Renderer.scene_Static_Vertex == null)
                            {
                                viewChanged = true;
                            }

                            if (viewChanged == false && Renderer.scene_Static_Vertex != null)
                            {
                                ArrayList visibleMeshInfos = new ArrayList();

                                foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                                {
                                    if (ch.isMeshObject && ch.IsVisible && ch.Selected)
                                    {
                                        foreach (Component m in ch.components)
                                        {
                                            if (m.hidden == false && m.ar_Polys.Length != 0)
                                            {
                                                visibleMeshInfos.Add(m);
                                            }
                                        }
                                    }
                                }

                                // Marks every instance's component, then clears the mark on
                                // visible ones, so a mark left on means an instance whose
                                // component is no longer visible.
                                foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                                {
                                    ((Component)inst.objSrc).generalFlag = true;
                                }

                                foreach (Component m in visibleMeshInfos)
                                {
                                    m.generalFlag = false;
                                }

                                foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                                {
                                    if (((Component)inst.objSrc).generalFlag == true)
                                    {
                                        viewChanged = true;
                                        break;
                                    }
                                }
                                // The count check catches the other direction: visible components
                                // without an instance. For example, two visible components against
                                // one instance differ in count even though no mark is left on.
                                if (visibleMeshInfos.Count != Renderer.scene_Static_Vertex.instances.Values.Count)
                                {
                                    viewChanged = true;
                                }

                                if (viewChanged == false)
                                {
                                    // Per-component dirty flags: a moved object, a transformed
                                    // mesh or edited mesh data each force a rebuild.
                                    foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                                    {
                                        Component c = (Component)inst.objSrc;
                                        if (c.characterHolder.character.objTransformed_Embree_Vertex || c.characterHolder.meshTransformed_Embree_Vertex || c.meshUpdated_Embree_Vertex)
                                        {
                                            viewChanged = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (viewChanged)
                    {
                        // The old scene is disposed before a new one is created, so every instance
                        // is rebuilt, not only the changed ones.
                        Renderer.DisposeScene_Vertex();
                        Renderer.CreateScene_Vertex(Embree.RTC.device);

                        ArrayList visibleMeshInfos = new ArrayList();

                        foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                        {
                            if (ch.isMeshObject && ch.IsVisible && ch.Selected)
                            {
                                foreach (Component m in ch.components)
                                {
                                    if (m.hidden == false && m.ar_Polys.Length != 0)
                                    {
                                        visibleMeshInfos.Add(m);
                                    }
                                }
                            }
                        }

                        if (visibleMeshInfos.Count > 0)
                        {
                            SlimDX.Matrix viewXproj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;

                            float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                            float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;

                            // Here the pick radius follows the designer's selection allowance
                            // rather than a fixed value.
                            float clickRadiusPixels = ModelDesigner.mouseSelectionAllowance;

                            ArrayList newInstances = new ArrayList();

                            foreach (Component m in visibleMeshInfos)
                            {
                                // Identity world matrix, since the geometry built below is already
                                // projected into pixel space.
                                SlimDX.Matrix worldMatrix = SlimDX.Matrix.Identity;
                                EmbreeSample.Model model0 = new EmbreeSample.Model(m, Embree.RTC.device,
                                    worldMatrix.M11, worldMatrix.M12, worldMatrix.M13, worldMatrix.M21, worldMatrix.M22, worldMatrix.M23, worldMatrix.M31, worldMatrix.M32, worldMatrix.M33, worldMatrix.M41, worldMatrix.M42, worldMatrix.M43);

                                // World position of each vertex in ar_Vertexs order, so index w
                                // lines up with vertex w inside BuildPointsGeometry.
                                SlimDX.Vector3[] wts = new SlimDX.Vector3[m.ar_Vertexs.Length];

                                for (int w = 0; w < wts.Length; w++)
                                {
                                    SlimDX.Vector3 pt = BaseVertex.ComputeWorldPosition(m.ar_Vertexs[w]);

                                    wts[w].X = pt.X;
                                    wts[w].Y = pt.Y;
                                    wts[w].Z = pt.Z;
                                }


                                SlimDX.Vector3[] screenVertices;
                                int[] triIndices;
                                BuildPointsGeometry(m, wts, viewXproj, width, height, clickRadiusPixels, out screenVertices, out triIndices);

                                // AddMesh takes a flat float array with three floats per vertex,
                                // so vertex i lands at 3i, 3i+1 and 3i+2.
                                float[] flatVerts = new float[screenVertices.Length * 3];
                                for (int i = 0; i < screenVertices.Length; i++)
                                {
                                    flatVerts[i * 3] = screenVertices[i].X;
                                    flatVerts[i * 3 + 1] = screenVertices[i].Y;
                                    flatVerts[i * 3 + 2] = screenVertices[i].Z;
                                }

                                model0.AddMesh(Embree.RTC.device, flatVerts, triIndices, null, null);

                                newInstances.Add(model0);
                            }

                            // Models are added and the scene committed together. With no visible
                            // mesh the newly created scene stays empty and uncommitted.
                            if (newInstances.Count > 0)
                            {
                                Renderer.AddModels(newInstances, Renderer.scene_Static_Vertex);
                                Embree.RTC.Commit(Renderer.scene_Static_Vertex.scenePtr);
                                Renderer.scene_Static_Vertex.Device.CheckLastError();
                            }
                        }

                        Embree.RTC.device.CheckLastError();

                        // Dirty flags are cleared only after a rebuild completes, and only on
                        // components that made it into the scene; an exception above leaves them
                        // set.
                        if (Renderer.scene_Static_Vertex != null)
                        {
                            foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                            {
                                Component c = (Component)inst.objSrc;
                                if (c.characterHolder.character.objTransformed_Embree_Vertex || c.characterHolder.meshTransformed_Embree_Vertex || c.meshUpdated_Embree_Vertex)
                                {
                                    c.characterHolder.character.objTransformed_Embree_Vertex = false;
                                    c.characterHolder.meshTransformed_Embree_Vertex = false;
                                    c.meshUpdated_Embree_Vertex = false;
                                }
                            }
                        }
                    }
                }
                catch (Exception er)
                {
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        MessageBox.Show(er.ToString());
                    }
                    AbstractGraphicWindow.UseEmbree = false;
                }
            }
        }

        /// <summary>
        /// Reconciles the vertex picking scene without modifying it. It clears and refills five
        /// pending lists of models to add and instances to delete, hide, show or re-project, and
        /// other code applies them. A component is new when no instance backs it or its mesh data
        /// changed. An instance is dropped when its component is no longer visible or its mesh
        /// changed, so changed meshes are deleted and queued again.
        /// </summary>
        public static void ManageEmbreeInstances_Vertex(ModelDesigner modelDesigner)
        {
            {
                // The lists are emptied even when Embree is off, so entries from an earlier call
                // are not left behind.
                modelsToAdd_Vertex.Clear();
                modelsToDelete_Vertex.Clear();
                modelsToHide_Vertex.Clear();
                modelsToShow_Vertex.Clear();
                modelsToUpdateGeo_Vertex.Clear();

                if (AbstractGraphicWindow.UseEmbree)
                {
                    try
                    {
                        bool updateEverything = false;

                        // A new selection radius or a different present target (compared by
                        // reference) sets updateEverything, which queues every kept instance for a
                        // geometry update below.
                        if (mouseSelectionAllowance_Vertex != AnimationDesignGraphicWindow.mouseSelectionAllowance || !ReferenceEquals(prt_Vertex, modelDesigner.graphicWindow.selectedPresentTarget))
                        {
                            updateEverything = true;
                        }

                        mouseSelectionAllowance_Vertex = AnimationDesignGraphicWindow.mouseSelectionAllowance;

                        prt_Vertex = modelDesigner.graphicWindow.selectedPresentTarget;

                        SlimDX.Matrix viewXproj = modelDesigner.graphicWindow.selectedPresentTarget.matView * modelDesigner.graphicWindow.selectedPresentTarget.matProj;

                        float width = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Width;
                        float height = modelDesigner.graphicWindow.selectedPresentTarget.renderTarget.Height;

                        float clickRadiusPixels = AnimationDesignGraphicWindow.mouseSelectionAllowance;

                        ArrayList visibleMeshInfos = new ArrayList();

                        foreach (CharacterHolder ch in modelDesigner.meshSplineCharacters)
                        {
                            if (ch.isMeshObject && ch.IsVisible)
                            {
                                // Image planes are included only while selected; other meshes only
                                // need to be visible.
                                if (ch.character.isImagePlane == false || ch.Selected == true)
                                {

                                    foreach (Component m in ch.components)
                                    {
                                        if (m.hidden == false && m.ar_Polys.Length != 0)
                                        {
                                            visibleMeshInfos.Add(m);
                                        }
                                    }
                                }
                            }
                        }

                        ArrayList meshInfosNotBeenEmbreed = new ArrayList();

                        // Same mark-based diff as the retopo method: a component still marked
                        // after the instances clear it has no instance.
                        foreach (Component m in visibleMeshInfos)
                        {
                            m.generalFlag = true;
                        }

                        // scene_Static_Vertex must exist here; if it is null this dereference
                        // throws and the catch turns Embree off.
                        foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                        {
                            ((Component)inst.objSrc).generalFlag = false;
                        }

                        foreach (Component m in visibleMeshInfos)
                        {
                            // meshUpdated_Embree_Vertex also adds components that already have an
                            // instance but whose mesh changed.
                            if (m.generalFlag || m.meshUpdated_Embree_Vertex)
                            {
                                meshInfosNotBeenEmbreed.Add(m);
                            }
                        }

                        ArrayList toDelete = new ArrayList();

                        foreach (Component m in meshInfosNotBeenEmbreed)
                        {
                            if (m.ar_Polys.Length != 0)
                            {
                                SlimDX.Matrix worldMatrix = SlimDX.Matrix.Identity;

                                // New models carry an identity world matrix and no mesh yet; only
                                // the model objects are queued for adding.
                                EmbreeSample.Model model0 = new EmbreeSample.Model(m, Embree.RTC.device,
                                    worldMatrix.M11, worldMatrix.M12, worldMatrix.M13, worldMatrix.M21, worldMatrix.M22, worldMatrix.M23, worldMatrix.M31, worldMatrix.M32, worldMatrix.M33, worldMatrix.M41, worldMatrix.M42, worldMatrix.M43);
                                modelsToAdd_Vertex.Add(model0);
                            }
                            else
                            {
                                toDelete.Add(m);
                            }
                        }

                        // Removal marks: instance components are set true and visible unchanged
                        // ones cleared. For example, with instances for A and B, A unchanged and B
                        // flagged meshUpdated, A ends false and B true, so B's old instance is
                        // deleted while its replacement is already queued above.
                        foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                        {
                            ((Component)inst.objSrc).generalFlag = true;
                        }

                        foreach (Component m in visibleMeshInfos)
                        {
                            if (m.meshUpdated_Embree_Vertex == false)
                            {
                                m.generalFlag = false;
                            }
                        }

                        // Components with no polygons are marked too, so any instance of theirs is
                        // deleted.
                        foreach (Component m in toDelete)
                        {
                            m.generalFlag = true;
                        }

                        foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                        {
                            if (((Component)inst.objSrc).generalFlag)
                            {
                                modelsToDelete_Vertex.Add(inst);
                            }
                        }

                        // Only kept instances are checked for visibility and geometry changes.
                        foreach (EmbreeSample.Model inst in Renderer.scene_Static_Vertex.instances.Values)
                        {
                            if (modelsToDelete_Vertex.Contains(inst) == false)
                            {
                                Component c = (Component)inst.objSrc;

                                // An instance should be hidden when its component is hidden or its
                                // character holder is not visible; a change is queued only when
                                // this differs from the instance's current hidden state.
                                bool hide = c.hidden || c.characterHolder.IsVisible == false;

                                if (inst.hidden != hide)
                                {
                                    if (hide)
                                    {
                                        modelsToHide_Vertex.Add(inst);
                                    }
                                    else
                                    {
                                        modelsToShow_Vertex.Add(inst);
                                    }
                                }

                                // Geometry is re-projected when the object or mesh moved, the view
                                // changed (globally or in the designer's change flags), a wheel
                                // zoom blocked the previous update, or updateEverything is set.
                                // None of these flags are cleared here.
                                if (c.characterHolder.meshTransformed_Embree_Vertex == true || c.characterHolder.character.objTransformed_Embree_Vertex == true || LanlaNor.AbstractGraphicWindow.embreeViewChanged_Vertex == true || modelDesigner.changeFlags.viewChanged == true || modelDesigner.streamLineEngine.embreeUpdateBlockedByWheelZoomPrev || updateEverything)
                                {
                                    modelsToUpdateGeo_Vertex.Add(inst);
                                }
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        // As in the other entry points, any failure disables Embree, and whatever
                        // the lists held at that point is left in them.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(er.ToString());
                        }

                        AbstractGraphicWindow.UseEmbree = false;
                    }
                }
            }
        }
    }
}
