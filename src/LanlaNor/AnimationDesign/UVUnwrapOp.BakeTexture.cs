/*
 * Bakes the rendered look of a component's polygons into one square texture and derives
 * per-triangle UV data for it. It also holds a helper that scatters selected UV islands at random.
 * BakeTexture calls BakeTextureInternal, which sorts polygons by dominant world axis into six
 * AutoGenUnits. It renders each polygon group from an orthographic camera along that axis into
 * packed BakingTextureUnits, then tiles those units into one bitmap, restoring lights, ambient and
 * view after its render try block. BakeTexture then copies the pixels out, snapshots every
 * vertex's attaching groups, and calls RegroupAttaching on each unit so the baked UVs can be read
 * into FaceNormalInfo records indexed by mesh face. Finally it writes the snapshot back onto the
 * vertices; the character's textureBakingMesh and faceDrawStates are set during baking and cleared
 * once the bake ends.
 */
namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Drawing;
    using System.Collections;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml.Serialization;


    using SlimDX;
    using SlimDX.Direct3D9;
    using LanlaNor;
    using LanlaNor.AnimationDesign;


    public partial class UVUnwrapOp : LanlaNor.AnimationDesign.BaseModelingOperation
    {

        /// <summary>
        /// Runs the bake and, on success, turns the result into outputs: colors is indexed [x, y]
        /// over the final bitmap, and faceNormalInfos holds one entry per triangle at its mesh face
        /// index. Both stay null when baking fails or when building the outputs throws.
        /// dataInitializingProgress is written only during the regroup phase, rising from 1/6 to 1
        /// across the six axis units.
        /// </summary>
        public static void BakeTexture(
            ref float dataInitializingProgress,
            ModelDesigner modelDesigner,
            Component component,
            ArrayList polys,
            int txSizeGoal,
            bool fullLighting,
            bool sceneLighting,
            bool lightingOff,
            bool specularOff,
            bool topViewOnly,
            System.Drawing.Color bgColor,
            out Color[,] colors,
            out Component.FaceNormalInfo[] faceNormalInfos)
        {

            // Outputs are nulled first so the failure path, which never assigns them, leaves them
            // empty.
            faceNormalInfos = null;

            colors = null;

            Bitmap bitmap;

            ArrayList bakingTextureUnits;
            ArrayList autoGenUnits;

            // BakeTextureInternal restores lights and view itself, but the bitmap and units it
            // hands back are owned here and are disposed on both paths.
            bool res = 
                BakeTextureInternal(
                modelDesigner,
                component,
                polys,
                txSizeGoal,
               fullLighting,
               sceneLighting,
               lightingOff,
               specularOff,
               topViewOnly,
                bgColor,
                out bitmap,
                out bakingTextureUnits,
                out autoGenUnits);

            if (!res)
            {
                // A failed bake may still have produced units and even a bitmap, and may have set
                // the baking mesh on the character, so all of it is released before falling
                // through with null outputs.
                ReleaseFailedBake(component, bitmap, bakingTextureUnits);
            }

            if (res)
            {
                if (bitmap != null)
                {
                    ArrayList attachingGroupList = null;
                    bool groupsRegrouped = false;
                    try
                    {
                        // Pixels are copied into a plain array so the bitmap and the render-target
                        // units can be disposed straight after, before the vertex work begins.
                        colors = new Color[bitmap.Width, bitmap.Height];
                        for (int j = 0; j < bitmap.Width; j++)
                        {
                            for (int k = 0; k < bitmap.Height; k++)
                            {
                                colors[j, k] = bitmap.GetPixel(j, k);
                            }
                        }
                        bitmap.Dispose();
                        foreach (BakingTextureUnit btu in bakingTextureUnits)
                        {
                            btu.Dispose();
                        }

                        // The baking mesh and face flags are set inside BakeTextureInternal and
                        // cleared here once the colours are read.
                        component.characterHolder.CharacterObject.textureBakingMesh = null;
                        component.characterHolder.CharacterObject.faceDrawStates = null;


                        // retrieve vert data
                        attachingGroupList = new ArrayList();


                        // Snapshot each vertex's attaching groups in ar_Vertexs order before
                        // RegroupAttaching changes them; entry i of attachingGroupList matches
                        // ar_Vertexs[i] when they are written back below.
                        foreach (Vertex vert in component.ar_Vertexs)
                        {
                            ArrayList newAttachingGroupList = new ArrayList();

                            attachingGroupList.Add(newAttachingGroupList);

                            BakeTexture(vert, newAttachingGroupList);
                        }


                        // retrieve faces data.

                        groupsRegrouped = true;
                        // groupsRegrouped is raised before the first RegroupAttaching call, so a
                        // throw anywhere from here until the face data is built makes the catch
                        // write the snapshot back.
                        for (int i = 0; i < autoGenUnits.Count; i++)
                        {
                            ((AutoGenUnit)(autoGenUnits[i])).RegroupAttaching();

                            // Progress is the share of the six axis units regrouped so far: after
                            // the third unit it reads 3/6 = 0.5.
                            dataInitializingProgress = (float)(i + 1) / (float)(autoGenUnits.Count);

                        }

                        // Parallel lists: faceNormalInfoList[i] is the triangle whose mesh face
                        // index is indexList[i], and the two are joined into the final array
                        // afterwards.
                        ArrayList faceNormalInfoList = new ArrayList();
                        ArrayList indexList = new ArrayList();

                        foreach (Polygon poly in polys)
                        {
                            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);

                            // Polygons are fanned from vertex 0, so an n-vertex polygon gives n -
                            // 2 triangles (0, k+1, k+2): a quad yields (0,1,2) and (0,2,3). The
                            // same k picks meshFaceIndices0, meshFaceIndices1 or the extended list
                            // below.
                            for (int k = 0; k < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; k++)
                            {
                                Vertex[] tris = new Vertex[3];
                                tris[0] = (Vertex)(verts[0]);
                                tris[1] = (Vertex)(verts[k + 1]);
                                tris[2] = (Vertex)(verts[k + 2]);

                                float[] us = new float[3];
                                float[] vs = new float[3];

                                // Each corner takes its UV from the first of that vertex's
                                // attaching groups that contains this polygon, now that
                                // RegroupAttaching has run. Group 0 is tested together with
                                // smoothGroup0, and later groups come from attachingGroupsExtended
                                // at m - 1. If no group matches, the corner keeps the zero UV of
                                // the new array.
                                for (int v = 0; v < 3; v++)
                                {
                                    for (int m = 0; m < tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].numAttachingGroups; m++)
                                    {

                                        bool foundVertAgData = false;
                                        if (m == 0)
                                        {
                                            if (VertexAttachingGroup.ContainsPoly(ref tris[v].component.ar_VertexSmoothGroupInfos[tris[v].vertexIndexInArray].smoothGroup0, ref tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].attachingGroup0, poly))
                                            {
                                                us[v] = tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].attachingGroup0.u;
                                                vs[v] = tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].attachingGroup0.v;
                                                foundVertAgData = true;
                                            }
                                        }
                                        else
                                        {

                                            if (VertexAttachingGroup.ContainsPoly(ref tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].attachingGroupsExtended[m - 1], poly))
                                            {
                                                us[v] = tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].attachingGroupsExtended[m - 1].u;
                                                vs[v] = tris[v].component.ar_VertexAttachingGroupInfos[tris[v].vertexIndexInArray].attachingGroupsExtended[m - 1].v;
                                                foundVertAgData = true;
                                            }
                                        }
                                        if (foundVertAgData)
                                        {
                                            break;
                                        }
                                    }
                                }

                                Component.FaceNormalInfo faceNormalInfo = new Component.FaceNormalInfo();
                                faceNormalInfoList.Add(faceNormalInfo);
                                int meshFaceIndex;
                                // Triangle k maps to its mesh face: k = 0 and 1 have their own
                                // fields, and k >= 2 reads meshFaceIndicesExtended[k - 2], so a
                                // pentagon's third triangle uses extended index 0.
                                switch (k)
                                {
                                    case 0:
                                        meshFaceIndex = component.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].meshFaceIndices0;
                                        break;
                                    case 1:
                                        meshFaceIndex = component.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].meshFaceIndices1;
                                        break;
                                    default:
                                        meshFaceIndex = component.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].meshFaceIndicesExtended[k - 2];
                                        break;
                                }
                                indexList.Add(meshFaceIndex);
                                // These are the untransformed vPos_XXX values, not the world-space
                                // positions used for the bake bounds.
                                faceNormalInfo.vPos1 = tris[0].component.ar_VertexGeometryInfos[tris[0].vertexIndexInArray].vPos_XXX;
                                faceNormalInfo.vPos2 = tris[1].component.ar_VertexGeometryInfos[tris[1].vertexIndexInArray].vPos_XXX;
                                faceNormalInfo.vPos3 = tris[2].component.ar_VertexGeometryInfos[tris[2].vertexIndexInArray].vPos_XXX;
                                faceNormalInfo.u1 = us[0];
                                faceNormalInfo.u2 = us[1];
                                faceNormalInfo.u3 = us[2];
                                faceNormalInfo.v1 = vs[0];
                                faceNormalInfo.v2 = vs[1];
                                faceNormalInfo.v3 = vs[2];
                            }
                        }

                        // The array has one slot per triangle built and is filled by mesh face
                        // index, so each index must be below that count; a slot that no triangle
                        // names keeps its default.
                        faceNormalInfos = (Component.FaceNormalInfo[])Array.CreateInstance(typeof(Component.FaceNormalInfo), faceNormalInfoList.Count);

                        for (int i = 0; i < faceNormalInfoList.Count; i++)
                        {
                            faceNormalInfos[(int)indexList[i]] = (Component.FaceNormalInfo)faceNormalInfoList[i];
                        }

                        // The flag is lowered before the write-back, so the catch repeats the
                        // restore only for throws that happen before this point.
                        groupsRegrouped = false;
                        // Put back on each vertex the attaching groups captured before
                        // RegroupAttaching, then recompute that vertex's attaching smooth group.
                        for (int i = 0; i < component.totalNumVertexs; i++)
                        {
                            Vertex vert = (Vertex)component.ar_Vertexs[i];
                            ArrayList vertAgDataList = (ArrayList)attachingGroupList[i];
                            VertexAttachingGroupInfo.AssignAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], vertAgDataList);
                            BaseVertex.AssignAttachingSmoothGroup(vert);

                        }
                    }
                    catch (Exception e)
                    {
                        // Errors are shown only in debug mode; otherwise the only sign of failure
                        // is the null outputs.
                        if (AbstractGraphicWindow.DebugingStatic)
                        {
                            MessageBox.Show(e.ToString());
                        }
                        // If regrouping had started, the snapshot is written back so the vertices
                        // do not keep the regrouped state.
                        if (groupsRegrouped)
                        {
                            for (int i = 0; i < component.totalNumVertexs; i++)
                            {
                                Vertex vert = (Vertex)component.ar_Vertexs[i];
                                ArrayList vertAgDataList = (ArrayList)attachingGroupList[i];
                                VertexAttachingGroupInfo.AssignAttachingGroups(ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray], vertAgDataList);
                                BaseVertex.AssignAttachingSmoothGroup(vert);
                            }
                        }
                        colors = null;
                        faceNormalInfos = null;
                        // On failure, colors and faceNormalInfos are left null, while the bitmap
                        // and units are not disposed on this path.
                        bitmap = null;

                    }
                }


            }




        }

        /// <summary>
        /// Appends one copy per attaching group of the vertex, in group order, to
        /// attachingGroupsNew. Every copy is built against smoothGroup0, the extended groups
        /// included.
        /// </summary>
        private static void BakeTexture(Vertex vert, ArrayList attachingGroupsNew)
        {
            for (int i = 0; i < vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].numAttachingGroups; i++)
            {
                if (i == 0)
                {
                    BakeTexture(
                         vert.component,
                         ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0,
                          ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroup0,
                          attachingGroupsNew);
                }
                else
                {
                    BakeTexture(
                        vert.component,
                        ref vert.component.ar_VertexSmoothGroupInfos[vert.vertexIndexInArray].smoothGroup0,
                         ref vert.component.ar_VertexAttachingGroupInfos[vert.vertexIndexInArray].attachingGroupsExtended[i - 1],
                         attachingGroupsNew);
                }
            }
        }

        /// <summary>
        /// Builds a standalone copy of one attaching group holding its u and v. The polygon list is
        /// copied, through GetPolyArray with the given smooth group, only when vag.polysExtended is
        /// null; otherwise the copy gets no polygons here.
        /// </summary>
        private static void BakeTexture(LanlaNor.BaseComponent component, ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, ArrayList attachingGroupsNew)
        {
            VertexAttachingGroup newVertAgData = new VertexAttachingGroup();

            newVertAgData.u = vag.u;
            newVertAgData.v = vag.v;

            if (vag.polysExtended == null)
            {
                VertexAttachingGroup.AssignPolys(ref newVertAgData, VertexAttachingGroup.GetPolyArray(component, ref vsg, ref vag));
            }

            attachingGroupsNew.Add(newVertAgData);
        }




        /// <summary>
        /// Scatters every UV vertex of the selected islands to a random spot in the unit square,
        /// then pushes the change to the mesh and redraws. Nothing happens when no island is
        /// selected.
        /// </summary>
        private void RandomizeUVs()
        {
            ArrayList islands = uvUnwrapForm.GetSelectedIslands();

            if (islands == null || islands.Count == 0)
            {
                return;
            }

            if (islands != null && islands.Count > 0)
            {

                // The Media folder under the application data path is created if absent before any
                // UV is changed.
                string appDataFolder = AbstractGraphicWindow.ApplicationFolderPathData + "\\Media";

                DirectoryInfo dir = new DirectoryInfo(appDataFolder);

                if (!dir.Exists)
                {
                    dir.Create();
                }

                uvUnwrapForm.CreateTemperaryUVMoveKey("Pack UV", true);
                uvUnwrapForm.ConfirmUVMoveKey();


                // Seeding from the current millisecond allows at most 1000 distinct sequences, and
                // two calls in the same millisecond produce the same layout.
                Random rdm = new Random(DateTime.Now.Millisecond);

                foreach (UVIsland island in islands)
                {
                    foreach (UVUnwrapOp.UVVertex uvv in island.uvVertices)
                    {
                        // Next(1000) / 1000f gives values from 0 to 0.999 in steps of 0.001, so u
                        // and v stay inside [0, 1); a draw of 437 becomes 0.437.
                        uvv.vagu = rdm.Next(1000) / 1000f;
                        uvv.vagv = rdm.Next(1000) / 1000f;
                    }
                }

                // Mesh UV mappings are updated from the island vertices before the full render, so
                // the render shows the new coordinates.
                uvUnwrapForm.UpdateMeshUVMappings();

                uvUnwrapForm.FullRender();
            }
        }


        /// <summary>
        /// Releases what a failed BakeTextureInternal leaves behind: the bitmap, the baking units,
        /// and the baking mesh and face flags it set on the character.
        /// </summary>
        private static void ReleaseFailedBake(Component component, Bitmap bitmap, ArrayList bakingTextureUnits)
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
            foreach (BakingTextureUnit btu in bakingTextureUnits)
            {
                btu.Dispose();
            }
            component.characterHolder.CharacterObject.textureBakingMesh = null;
            component.characterHolder.CharacterObject.faceDrawStates = null;
        }

        /// <summary>
        /// This is a flood fill, using an explicit stack, through polygons that share
        /// smoothing-group vertices. The visited flags must be cleared first.
        /// </summary>
        private static void SpreadPolygons(ArrayList polys, Polygon poly)
        {
            Stack pending = new Stack();
            // Each polygon is flagged when pushed, not when popped, so it enters the stack at most
            // once and is added to polys once.
            poly.generalFlag = true;
            pending.Push(poly);
            while (pending.Count > 0)
            {
                Polygon current = (Polygon)pending.Pop();
                polys.Add(current);
                BaseVertex[] verts = BasePolygon.GetVertexArray(current);
                foreach (Vertex vert in verts)
                {
                    // Adjacency runs through each vertex's smoothing groups: two polygons join
                    // only if GetAllPolysFromSmoothGroups of a shared vertex lists the other.
                    foreach (Polygon adjPoly in BaseVertex.GetAllPolysFromSmoothGroups(vert))
                    {
                        if (!adjPoly.generalFlag)
                        {
                            adjPoly.generalFlag = true;
                            pending.Push(adjPoly);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Renders the polygons into one or more square render targets and tiles them into a bitmap
        /// of txSizeGoal pixels, returning false when any step inside the try throws. The baking
        /// mesh and faceDrawStates it sets on the character, and the units and bitmap, are left for
        /// the caller to clear and dispose.
        /// </summary>
        private static bool BakeTextureInternal(

             ModelDesigner modelDesigner,
            Component component,
            ArrayList polys,
            int txSizeGoal,
            bool fullLighting,
            bool sceneLighting,
            bool lightingOff,
            bool specularOff,
            bool topViewOnly,
            System.Drawing.Color bgColor,
            out Bitmap bitmap,
            out ArrayList bakingTextureUnits,
            out ArrayList autoGenUnits)


        {
            // Normal rendering is blocked and any frame in progress is allowed to finish, so the
            // device is free for the bake; renderBlocked is cleared at the very end.
            modelDesigner.graphicWindow.renderBlocked = true;


            modelDesigner.graphicWindow.WaitUntilCurrentRenderingFinish();

            bool bakingResult = false;
            bitmap = null;

            bakingTextureUnits = new ArrayList();
            autoGenUnits = new ArrayList();

            // Ambient render state and lights are saved so the lighting modes below can be
            // reverted after baking.
            Color oldAmbient =
Color.FromArgb(modelDesigner.graphicWindow.selectedPresentTarget.device.GetRenderState(RenderState.Ambient));
            ArrayList oldLightInfos = null;

            oldLightInfos = modelDesigner.graphicWindow.RetrieveLights();

            // Lighting modes are checked in priority order: fullLighting overrides the others,
            // lightingOff beats sceneLighting, and sceneLighting changes anything only when
            // specularOff is also set.
            if (fullLighting)
            {
                for (int i = 0; i < modelDesigner.graphicWindow.lights.Length; i++)
                {
                    AbstractGraphicWindow.LightObject light = modelDesigner.graphicWindow.lights[i];

                    // Light 0 becomes a directional light with only Gainsboro ambient and black
                    // diffuse and specular, and every other light is switched off. Together with
                    // the white ambient render state, the lights then add no diffuse or specular
                    // term.
                    if (i == 0)
                    {
                        light.Enabledk = true;
                        light.Type = SlimDX.Direct3D9.LightType.Directional;

                        light.Diffuse = System.Drawing.Color.Black;
                        light.Ambient = System.Drawing.Color.Gainsboro;
                        light.Specular =System.Drawing.Color.Black;
                    }
                    else
                    {
                        light.Enabledk = false;
                    }
                    light.Apply(false);
                }
                modelDesigner.graphicWindow.selectedPresentTarget.device.SetRenderState(RenderState.Ambient, Color.White.ToArgb());
            }
            else if (lightingOff)
            {
                LanlaNor.Character.lightingOff = true;
            }
            else if (sceneLighting)
            {
                if (specularOff)
                {
                    foreach (AbstractGraphicWindow.LightObject light in modelDesigner.graphicWindow.lights)
                    {
                        light.Specular = Color.Black;
                        light.Apply(false);
                    }
                }
            }


            // A temporary view key holds the user's camera so RecoverFromTemporaryViewKey can
            // restore it after the bake moves the view.
            modelDesigner.graphicWindow.viewControlManager.CreateTemperaryViewKey(true);

            // By default each render target is half the goal size with a 2.5% margin, and the
            // tiled bitmap is resized to txSizeGoal afterwards; a goal of 1024 gives 512-pixel
            // units.
            int txSize = txSizeGoal / 2;

            float tMarginRateForExpandingBound = 0.025f;


            // When a top-view bake covers the whole component and a flood fill from its first
            // polygon reaches every polygon, units are made at the full goal size with no margin.
            // Flags are cleared first because SpreadPolygons skips flagged polygons.
            if (topViewOnly && polys.Count == component.totalNumPolys)
            {
                foreach (Polygon poly in polys)
                {
                    poly.generalFlag = false;
                }
                ArrayList polysRes = new ArrayList();

                SpreadPolygons(polysRes, (Polygon)polys[0]);

                if (polysRes.Count == polys.Count)
                {
                    tMarginRateForExpandingBound = 0;
                    txSize = txSizeGoal;
                }
            }

            // filter
            try
            {

                ArrayList polysGroupXYZList = new ArrayList();
                ArrayList polysGroupnXYZList = new ArrayList();
                ArrayList polysGroupYZXList = new ArrayList();
                ArrayList polysGroupYnZXList = new ArrayList();
                ArrayList polysGroupZXYList = new ArrayList();
                ArrayList polysGroupZnXYList = new ArrayList();


                // Each polygon goes to the axis unit whose direction best matches its world-space
                // area normal, the largest of six dot products. Ties go to the earlier test in the
                // order +X, -X, +Y, -Y, +Z, -Z, so a normal of (0.7, 0.7, 0) goes to +X. With
                // topViewOnly every polygon goes to the +Y unit.
                foreach (Polygon poly in polys)
                {
                    if (topViewOnly)
                    {
                        polysGroupYZXList.Add(poly);
                    }
                    else
                    {

                        Vector3 polyNoraml = Vector3.TransformNormal(BasePolygon.GetPolygonNormalBaseOnArea(poly), component.frame.CombinedTransformationMatrix);

                        float angleXX = Vector3.Dot(polyNoraml, new Vector3(1, 0, 0));
                        float angleNXX = Vector3.Dot(polyNoraml, new Vector3(-1, 0, 0));

                        float angleYY = Vector3.Dot(polyNoraml, new Vector3(0, 1, 0));
                        float angleNYY = Vector3.Dot(polyNoraml, new Vector3(0, -1, 0));

                        float angleZZ = Vector3.Dot(polyNoraml, new Vector3(0, 0, 1));
                        float angleNZZ = Vector3.Dot(polyNoraml, new Vector3(0, 0, -1));


                        if (angleXX >= angleNXX && angleXX >= angleYY && angleXX >= angleNYY && angleXX >= angleZZ && angleXX >= angleNZZ)
                        {
                            polysGroupXYZList.Add(poly);
                        }
                        else if (angleNXX >= angleYY && angleNXX >= angleNYY && angleNXX >= angleZZ && angleNXX >= angleNZZ)
                        {
                            polysGroupnXYZList.Add(poly);
                        }
                        else if (angleYY >= angleNYY && angleYY >= angleZZ && angleYY >= angleNZZ)
                        {
                            polysGroupYZXList.Add(poly);
                        }
                        else if (angleNYY >= angleZZ && angleNYY >= angleNZZ)
                        {
                            polysGroupYnZXList.Add(poly);
                        }
                        else if (angleZZ >= angleNZZ)
                        {
                            polysGroupZXYList.Add(poly);
                        }
                        else
                        {
                            polysGroupZnXYList.Add(poly);
                        }
                    }
                }

                // Six units are created, one per axis direction, even when a group list is empty;
                // the polygon groups each unit renders are read later from its txBakingPolyGroups.
                AutoGenUnit agu_XYZ = new AutoGenUnit(new Vector3(1, 0, 0), polysGroupXYZList, component);
                AutoGenUnit agu_nXYZ = new AutoGenUnit(new Vector3(-1, 0, 0), polysGroupnXYZList, component);
                AutoGenUnit agu_YZX = new AutoGenUnit(new Vector3(0, 1, 0), polysGroupYZXList, component);
                AutoGenUnit agu_YnZX = new AutoGenUnit(new Vector3(0, -1, 0), polysGroupYnZXList, component);
                AutoGenUnit agu_ZXY = new AutoGenUnit(new Vector3(0, 0, 1), polysGroupZXYList, component);
                AutoGenUnit agu_ZnXY = new AutoGenUnit(new Vector3(0, 0, -1), polysGroupZnXYList, component);

                autoGenUnits.Add(agu_XYZ);
                autoGenUnits.Add(agu_nXYZ);
                autoGenUnits.Add(agu_YZX);
                autoGenUnits.Add(agu_YnZX);
                autoGenUnits.Add(agu_ZXY);
                autoGenUnits.Add(agu_ZnXY);




                float xMin = System.Single.MaxValue;
                float xMax = System.Single.MinValue;
                float yMin = System.Single.MaxValue;
                float yMax = System.Single.MinValue;
                float zMin = System.Single.MaxValue;
                float zMax = System.Single.MinValue;

                // Vertex flags are cleared and then set on first sight, so a vertex shared by
                // several polygons is counted once in polyAddedVerts.
                foreach (Polygon poly in polys)
                {
                    foreach (Vertex vert in BasePolygon.GetVertexArray(poly))
                    {
                        vert.generalFlag = false;
                    }

                }
                ArrayList polyAddedVerts = new ArrayList();


                foreach (Polygon poly in polys)
                {
                    foreach (Vertex vert in BasePolygon.GetVertexArray(poly))
                    {
                        if (!vert.generalFlag)
                        {
                            vert.generalFlag = true;

                            polyAddedVerts.Add(vert);
                        }
                    }

                }

                // The world-space bounding box of all used vertices sets up the camera: boundSize
                // is its largest side and vCenter its centre.
                foreach (Vertex vert in polyAddedVerts)
                {

                    Vector3 pos = Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, vert.component.frame.CombinedTransformationMatrix);


                    if (xMin > pos.X)
                    {
                        xMin = pos.X;
                    }
                    if (xMax < pos.X)
                    {
                        xMax = pos.X;
                    }
                    if (yMin > pos.Y)
                    {
                        yMin = pos.Y;
                    }
                    if (yMax < pos.Y)
                    {
                        yMax = pos.Y;
                    }
                    if (zMin > pos.Z)
                    {
                        zMin = pos.Z;
                    }
                    if (zMax < pos.Z)
                    {
                        zMax = pos.Z;
                    }

                }

                float boundSize;


                boundSize = Math.Max(xMax - xMin, Math.Max(yMax - yMin, zMax - zMin));




                // A degenerate box, with every side under 0.00001, throws, and the catch turns
                // that into a failed bake.
                if (boundSize < 0.00001f)
                {
                    throw new Exception();
                }


                // The orthographic view size is widened so the box fills 1 - 2 * margin of it: a
                // box of side 2 with the 0.025 margin gives 2 / 0.95, about 2.105, and with no
                // margin it equals boundSize.
                float fovy = 1.0f * boundSize / (1.0f - 2f * tMarginRateForExpandingBound);

                Vector3 vCenter = new Vector3((xMax + xMin) * 0.5f, (yMax + yMin) * 0.5f, (zMax + zMin) * 0.5f);

                Device device = modelDesigner.graphicWindow.selectedPresentTarget.device;

                // The first unit is created up front, so packing below always has at least one
                // target to try.
                bakingTextureUnits.Add(new BakingTextureUnit(modelDesigner.graphicWindow, device, txSize));

                // The character is pointed at this component's mesh, and faceDrawStates gets one
                // flag per entry of backFaceStates, so mesh face indices can index it directly.
                component.characterHolder.CharacterObject.textureBakingMesh = (MeshContainerDerived)((SlimDX.Direct3D9.Frame)component.frame).MeshContainer;
                component.characterHolder.CharacterObject.faceDrawStates = new bool[((MeshContainerDerived)((SlimDX.Direct3D9.Frame)component.frame).MeshContainer).backFaceStates.Length];


                // The camera sits boundSize from the centre, so geometry within half of boundSize
                // of the centre lies between 0.5 and 1.5 times boundSize deep, inside the near
                // (0.25) and far (2.0) planes.
                float nearZ = boundSize * 0.25f;
                float farZ = boundSize * 2.0f;



                // Aspect 1 keeps the view square, matching the square render targets.
                Matrix m = AbstractGraphicWindow.PresentTarget.BuildOrthographicProjectionMatrix(fovy, 1.0f, nearZ, farZ);

                modelDesigner.graphicWindow.selectedPresentTarget.matProj = m;
                device.SetTransform(TransformState.Projection, m);

                // Initial UV rects for every group are computed before any rendering; the packing
                // below reads each rect's size and position.
                foreach (AutoGenUnit agu in autoGenUnits)
                {
                    foreach (TxBakingPolyGroup polyGroup in agu.txBakingPolyGroups)
                    {
                        polyGroup.ComputeInitialUVData(vCenter, fovy, agu.vDir, tMarginRateForExpandingBound);
                    }
                }

                foreach (AutoGenUnit agu in autoGenUnits)
                {

                    Vector3 vLookAt = vCenter;

                    Vector3 vUp = new Vector3(0, 1f, 0);

                    // Looking along +Y or -Y, the default Y up vector would be parallel to the
                    // view direction, which LookAtLH cannot use, so Z becomes up.
                    if (agu.vDir == new Vector3(0, 1, 0) || agu.vDir == new Vector3(0, -1, 0))
                    {
                        vUp = new Vector3(0, 0, 1f);
                    }

                    // The eye sits one boundSize out from the centre along the unit's direction
                    // and looks back at it.
                    Vector3 vLookFrom = vCenter + agu.vDir * boundSize;

                    modelDesigner.graphicWindow.selectedPresentTarget.orthographicView = true;

                    Matrix matrix = Matrix.LookAtLH(vLookFrom, vLookAt, vUp);

                    modelDesigner.graphicWindow.selectedPresentTarget.vEyePt = vLookFrom;
                    modelDesigner.graphicWindow.selectedPresentTarget.vEyeLookAtPt = vLookAt;
                    modelDesigner.graphicWindow.selectedPresentTarget.vEyeUp = vUp;


                    modelDesigner.graphicWindow.selectedPresentTarget.matView = matrix;
                    device.SetTransform(TransformState.View, matrix);

                    // rect1 is the unit square of one render target, and every packed group rect
                    // must lie wholly inside it.
                    RectangleF rect1 = new RectangleF(0, 0, 1, 1);
                    foreach (TxBakingPolyGroup polyGroup in agu.txBakingPolyGroups)
                    {
                        {

                            BakingTextureUnit textureUnit = null;

                            Vector2 vOffset = Vector2.Zero;


                            // First-fit packing: an empty unit is taken at offset zero. Otherwise
                            // the candidate spots are the corners (X + Width, Y) and (X, Y +
                            // Height) of each placed rect, nudged by 0.000001, and the first spot
                            // inside rect1 that overlaps no placed rect wins. Units are tried in
                            // creation order, and a new unit is made when nothing fits.
                            foreach (BakingTextureUnit btu in bakingTextureUnits)
                            {
                                if (btu.txBakingPolygonGroups.Count == 0)
                                {
                                    textureUnit = btu;
                                    break;
                                }
                                Vector2 v = Vector2.Zero;
                                float tPixelMargin = 0.000001f;
                                foreach (TxBakingPolyGroup polyGroupExisting in btu.txBakingPolygonGroups)
                                {

                                    for (int c = 0; c < 2; c++)
                                    {
                                        if (c == 0)
                                        {
                                            v = new Vector2(polyGroupExisting.rect.X + polyGroupExisting.rect.Width, polyGroupExisting.rect.Y);
                                        }
                                        else
                                        {
                                            v = new Vector2(polyGroupExisting.rect.X, polyGroupExisting.rect.Y + polyGroupExisting.rect.Height);
                                        }
                                        Vector2 vVert0 = v + new Vector2(tPixelMargin, tPixelMargin);

                                        RectangleF rectCandidate = new RectangleF(new PointF(vVert0.X, vVert0.Y), polyGroup.rect.Size);
                                        bool bFit = true;
                                        if (!rect1.Contains(rectCandidate))
                                        {
                                            bFit = false;
                                        }
                                        else
                                        {
                                            foreach (TxBakingPolyGroup polyGroup2 in btu.txBakingPolygonGroups)
                                            {

                                                if (polyGroup2.rect.IntersectsWith(rectCandidate))
                                                {
                                                    bFit = false;
                                                    break;
                                                }
                                            }
                                        }
                                        if (bFit)
                                        {
                                            textureUnit = btu;
                                            vOffset = v;
                                            break;
                                        }

                                    }

                                    if (textureUnit != null)
                                    {
                                        break;
                                    }
                                }
                                if (textureUnit != null)
                                {
                                    break;
                                }
                            }
                            if (textureUnit == null)
                            {
                                vOffset = Vector2.Zero;
                                textureUnit = new BakingTextureUnit(modelDesigner.graphicWindow, device, txSize);
                                bakingTextureUnits.Add(textureUnit);
                            }

                            // offset is how far the group moved from its initial rect: a rect
                            // first at (0.3, 0.4) placed at (0.5, 0) gets offset (0.2, -0.4). The
                            // camera is then shifted by GetCameraOffset of that amount so the
                            // group renders at its packed spot.
                            Vector2 offset = new Vector2(vOffset.X - polyGroup.rect.X, vOffset.Y - polyGroup.rect.Y);

                            polyGroup.offset = offset;

                            polyGroup.rect = new RectangleF(new PointF(vOffset.X, vOffset.Y), polyGroup.rect.Size);

                            Vector3 offsetCameraVector = agu.GetCameraOffset(offset, fovy);
                            vLookFrom = vCenter + agu.vDir * boundSize - offsetCameraVector;

                            vLookAt = vCenter - offsetCameraVector;

                            matrix = Matrix.LookAtLH(vLookFrom, vLookAt, vUp);

                            device.SetTransform(TransformState.View, matrix);


                            textureUnit.BeginScene();

                            LanlaNor.Character.UpdateEffectValues(modelDesigner.graphicWindow);
                            // The target is cleared to bgColor with zero alpha only for a unit's
                            // first group, so groups already rendered there are kept.
                            if (textureUnit.txBakingPolygonGroups.Count == 0)
                            {
                                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new SlimDX.Color4(System.Drawing.Color.FromArgb(0, bgColor)), 1.0f, 0);
                            }


                            // faceDrawStates is reset and then set only for this group's
                            // triangles, so Render draws just these faces; triangle k maps to a
                            // mesh face the same way as in BakeTexture.
                            for (int h = 0; h < component.characterHolder.CharacterObject.faceDrawStates.Length; h++)
                            {
                                component.characterHolder.CharacterObject.faceDrawStates[h] = false;
                            }
                            foreach (Polygon poly in polyGroup.polys)
                            {
                                for (int k = 0; k < poly.component.ar_PolyVertexInfos[poly.polyIndexInArray].numVertexs_XXX - 2; k++)
                                {


                                    int meshFaceIndex;
                                    switch (k)
                                    {
                                        case 0:
                                            meshFaceIndex = component.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].meshFaceIndices0;
                                            break;
                                        case 1:
                                            meshFaceIndex = component.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].meshFaceIndices1;
                                            break;
                                        default:
                                            meshFaceIndex = component.ar_BasePolygonModelingAidInfos[poly.polyIndexInArray].meshFaceIndicesExtended[k - 2];
                                            break;
                                    }
                                    component.characterHolder.CharacterObject.faceDrawStates[meshFaceIndex] = true;


                                }
                            }

                            // The character is drawn twice into the same scene, first with
                            // renderSolidMaterials on and then off, and the flag is left false
                            // afterwards.
                            Character character = component.characterHolder.CharacterObject;
                            character.renderSolidMaterials = true;
                            character.Render();

                            character.renderSolidMaterials = false;
                            character.Render();

                            textureUnit.EndScene();

                            // The group is recorded in the unit only after rendering, so the clear
                            // check above saw the unit as it was before this group.
                            textureUnit.txBakingPolygonGroups.Add(polyGroup);

                        }






                    }
                }





                // row is the smallest grid side whose square holds all units: 1 unit gives 1, 4
                // give 2, and 5 give 3 (1 < 5, 4 < 5, 9 >= 5).
                int row = 1;

                for (; row * row < bakingTextureUnits.Count; row++)
                {

                }

                // Unit idx = w1 * row + w2 goes to column w2 of row w1, and ttbu is indexed
                // [column, row]; with row 2, units 0 and 1 fill the top row and 2 and 3 the next.
                BakingTextureUnit[,] ttbu = new BakingTextureUnit[row, row];
                for (int w1 = 0; w1 < row; w1++)
                {
                    for (int w2 = 0; w2 < row; w2++)
                    {
                        int idx = w1 * row + w2;
                        if (idx < bakingTextureUnits.Count)
                        {
                            ttbu[w2, w1] = (BakingTextureUnit)(bakingTextureUnits[idx]);
                        }
                    }
                }


                // The tiled bitmap is row * txSize pixels square, and cells with no unit are
                // filled with bgColor.
                bitmap = new Bitmap(row * txSize, row * txSize);


                for (int j = 0; j < row; j++)
                {
                    for (int k = 0; k < row; k++)
                    {
                        BakingTextureUnit unit = ttbu[j, k];
                        if (unit != null)
                        {
                            Point vOffsetTx = new Point(j * txSize, k * txSize);
                            // GetColorData reads the unit's pixels using the background and
                            // margin, indexed [x, y] the same way SetPixel is called.
                            Color[,] colorData = unit.GetColorData(bgColor, tMarginRateForExpandingBound);

                            for (int l = 0; l < unit.txSize; l++)
                            {
                                for (int n = 0; n < unit.txSize; n++)
                                {
                                    bitmap.SetPixel(vOffsetTx.X + l, vOffsetTx.Y + n, colorData[l, n]);
                                }
                            }

                            foreach (TxBakingPolyGroup polyGroup in unit.txBakingPolygonGroups)
                            {

                                // After tiling, each group's offset holds its cell's corner in
                                // 0..1 bitmap space and scale holds the cell's share of the width.
                                // With row 2, a group in column 1 of row 0 gets scale 0.5 and
                                // offset (0.5, 0); this replaces the packing offset set during
                                // rendering.
                                polyGroup.scale = 1.0f / row;
                                polyGroup.offset = new Vector2((float)j / (float)row, (float)k / (float)row);
                            }
                        }
                        else
                        {
                            Point vOffsetTx = new Point(j * txSize, k * txSize);

                            for (int l = 0; l < txSize; l++)
                            {
                                for (int n = 0; n < txSize; n++)
                                {
                                    bitmap.SetPixel(vOffsetTx.X + l, vOffsetTx.Y + n, bgColor);
                                }
                            }
                        }


                    }
                }

                // The tiled bitmap is resampled when it differs from the goal: with goal 1024 and
                // 512-pixel units, one unit gives 512 (scaled up), five give 1536 (scaled down),
                // and four give exactly 1024.
                if (row * txSize != txSizeGoal)
                {
                    Bitmap bitmapFinal = new Bitmap(bitmap, new Size(txSizeGoal, txSizeGoal));

                    bitmap.Dispose();
                    bitmap = bitmapFinal;
                }


                bakingResult = true;

            }
            catch (Exception e)
            {
                // Any failure inside the try leaves bakingResult false, and whatever units and
                // bitmap exist stay in the out parameters for the caller to release.
                if (modelDesigner.graphicWindow.Debuging)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString());
                }
            }





            // These restores run after the try block whatever its outcome, putting back the view,
            // lights, ambient, the static lightingOff flag and the render block.
            modelDesigner.graphicWindow.viewControlManager.RecoverFromTemporaryViewKey();

            modelDesigner.graphicWindow.ApplyLights(oldLightInfos);

            modelDesigner.graphicWindow.selectedPresentTarget.device.SetRenderState(RenderState.Ambient, oldAmbient.ToArgb());

            LanlaNor.Character.lightingOff = false;

            modelDesigner.graphicWindow.renderBlocked = false;

            return bakingResult;
        }

        private void ShowUVWrapForm()
        {
            uvUnwrapForm.Show();
        }

    }
}
