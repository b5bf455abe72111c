/*
 * Bakes one map image from component B onto component A's texture layout. It casts a ray from each
 * texel's surface point on A along that texel's normal and finds which of B's faces the ray hits.
 * The map can be a normal, displacement, diffuse, vertex-color, ambient-occlusion or shadow map.
 * DoActionCore prepares A's per-pixel points, normals, tangents and bitangents, and B's face infos
 * and per-face matrices. It then walks the pixels, serially or in parallel, calling
 * FindMapRayInterceptInfo for each, and fills a color grid or height grid. The grid is bled and
 * written to fileName as BMP or DDS. rayIntersectInfos keeps the face index hit by each pixel
 * across runs, so a later run at the same map size skips the spatial search.
 * characterHolder.quitingBodyPaintDataSetup is polled throughout to abandon work, and A's mesh is
 * rebuilt without UVs at the end if it was rebuilt with them at the start.
 */
namespace LanlaNor.AnimationDesign
{
    using DevExpress.XtraEditors;
    using SlimDX;
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class ComponentNormalMapOp : BaseModelingOperation
    {
        /// <summary>
        /// Runs the whole bake. Pixel data comes from componentA and face data from ComponentB.
        /// Results go to disk and to maxRay, mapCreated, numMissedPixels and rayIntersectInfos. Any
        /// exception inside the main block is caught and reported, so the mesh restore at the end
        /// still runs after a failure.
        /// </summary>
        private void DoActionCore()
        {
            Component.PixelPoint[] pixelPoints;
            bool useSavedRayIntersectInfos;
            Vector3[] pixelNormals;
            Vector3[] pixelTangents;
            Vector3[] pixelBitangents;
            Color[,] diffuseSampleMap;
            My3DUtil.CubicCellContainer faceCellContainer;
            float rayRange;
            Component.FaceNormalInfo[] faceNormalInfosBAll;
            Hashtable faceMatrixTable;
            Matrix matMedia;
            float maxRayFound;
            Matrix matInvertA;
            float[,] displacementHeights;
            float minDisplacementHeight;
            float maxDisplacementHeight;
            Color[,] colors;
            int index;
            string suffix;
            // For a shadow map, lightDirs is checked only after CreateShadowRenderer(false) has
            // run. If it is null or empty, the method reports the problem and returns before A's
            // mesh is touched, so no restore is needed on that path.
            if (this.shadowMap)
            {
                this.aoRenderer = this.CreateShadowRenderer(false);
                if ((this.lightDirs == null) || (this.lightDirs.Count == 0))
                {
                    base.modelDesigner.graphicWindow.myMessageBox.Show("There is no shadow casting light in the scene. Make sure light's diffuse color is not completely black.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            // Records whether A was rebuilt, so the mirror steps after the catch block rebuild it
            // again with updateWithUV false. normals holds A's normals from before the rebuild, so
            // both rebuilds can reapply the same normals.
            bool lowModelRebuilt = false;
            ArrayList normals = null;
            // An untextured A is rebuilt with updateWithUV set before its per-pixel paint data is
            // set up. Normals are captured first and reapplied after UpdateMesh and
            // ComputeProfileData. The transformed flag makes UpdateCharacter refresh the
            // character.
            if (!this.ComponentTextured(this.componentA))
            {
                normals = this.componentA.RetrieveNormals();
                this.componentA.updateWithUV = true;
                this.componentA.UpdateMesh();
                this.componentA.characterHolder.ComputeProfileData();
                this.componentA.ApplyNormals(normals);
                CharacterHolder characterHolder = this.componentA.characterHolder;
                characterHolder.changeFlags.transformed = true;
                base.modelDesigner.UpdateCharacter(characterHolder);
                lowModelRebuilt = true;
            }
            try
            {
                // Clears the quit flag so a quit left over from an earlier run does not stop this
                // one. The flag is read again after setup and inside each pixel loop.
                this.componentA.characterHolder.quitingBodyPaintDataSetup = false;
                Component.FaceNormalInfo[] infoArray1;
                // Fills arrays that are indexed together: pixelNormals[i], pixelTangents[i] and
                // pixelBitangents[i] belong to pixelPoints[i]. Each point also carries its grid x
                // and y and a faceIndex. The setup reports progress through the
                // dataInitializingProgress field passed by ref. infoArray1 is only tested for
                // null.
                this.componentA.SetupNormalPaintData(this.mapSize, ref this.dataInitializingProgress, out pixelPoints, out pixelNormals, out pixelTangents, out pixelBitangents, out infoArray1);
                // True means each pixel's candidate face comes from the cached rayIntersectInfos
                // rather than from a spatial search over B.
                useSavedRayIntersectInfos = true;
                // The cache is reused only when it exists and matches the map size. For example, a
                // saved 512x512 cache with a new 1024x1024 map is replaced by a fresh grid, and
                // this run refills it.
                if (!this.LowHighComponentTheSame)
                {
                    if ((this.rayIntersectInfos == null) || ((this.rayIntersectInfos.GetLength(0) != this.mapSize.Width) || (this.rayIntersectInfos.GetLength(1) != this.mapSize.Height)))
                    {
                        useSavedRayIntersectInfos = false;
                        this.rayIntersectInfos = new RayIntersectInfo[this.mapSize.Width, this.mapSize.Height];
                        index = 0;
                        while (index < this.rayIntersectInfos.GetLength(0))
                        {
                            int row = 0;
                            while (row < this.rayIntersectInfos.GetLength(1))
                            {
                                // A faceIndex of -1 means no face was recorded for that pixel. The
                                // reuse path adds a candidate only for values above -1.
                                this.rayIntersectInfos[index, row].faceIndex = -1;
                                row++;
                            }
                            index++;
                        }
                    }
                }
                else
                {
                    // When A and B are the same component, each pixel already knows its own face
                    // through point.faceIndex. No cache is kept, and no misses are counted in this
                    // case.
                    useSavedRayIntersectInfos = false;
                    this.rayIntersectInfos = null;
                }
                // Continues only if setup produced pixel and face data and no quit was requested.
                // Otherwise control drops to the cache cleanup after this block.
                if (((pixelPoints != null) && (infoArray1 != null)) && !this.componentA.characterHolder.quitingBodyPaintDataSetup)
                {
                    diffuseSampleMap = null;
                    // For a diffuse map, B's visible polygons are baked into diffuseSampleMap at
                    // the larger of the map's two dimensions. The baked face infos then replace
                    // B's faceNormalInfos, so the u and v found by the ray search are sampled from
                    // that bake.
                    if (this.diffuseMap)
                    {
                        this.dataInitializingProgress = 0f;
                        this.processForm.SetInfoString("Render to texture...");
                        ArrayList polys = new ArrayList();
                        Component.FaceNormalInfo[] bakedInfos;
                        foreach (Polygon current in this.ComponentB.ar_Polys)
                        {
                            if (!current.hidden)
                            {
                                polys.Add(current);
                            }
                        }
                        UVUnwrapOp.BakeTexture(ref this.dataInitializingProgress, this.modelDesigner, this.ComponentB, polys, Math.Max(this.mapSize.Width, this.mapSize.Height), false, true, false, true, false, this.backColor, out diffuseSampleMap, out bakedInfos);
                        // A failed bake is turned into an exception, which the catch block reports
                        // with the generic failure message before the mesh restore.
                        if ((diffuseSampleMap == null) || (bakedInfos == null))
                        {
                            throw new Exception();
                        }
                        this.ComponentB.faceNormalInfos = bakedInfos;
                    }
                    else
                    {
                        // Without a diffuse bake, B's face infos come from ComputeFaceNormals.
                        this.ComponentB.ComputeFaceNormals(false);
                    }
                    // With no faces on B there is nothing to hit, so the run is abandoned through
                    // the catch block.
                    if ((this.ComponentB.faceNormalInfos == null) || (this.ComponentB.faceNormalInfos.Length == 0))
                    {
                        throw new Exception();
                    }
                    // Each face stores its own array position. rayIntersectInfos saves this value,
                    // and faceNormalInfosBAll[faceIndex] looks it up later, so the two must agree.
                    for (index = 0; index < this.ComponentB.faceNormalInfos.Length; index++)
                    {
                        this.ComponentB.faceNormalInfos[index].index = index;
                    }
                    if (!this.componentA.characterHolder.quitingBodyPaintDataSetup)
                    {
                        faceCellContainer = null;
                        // Converts maxRay from world units into B's local units. It does this by
                        // pushing an X-axis vector of that length through the inverse of B's world
                        // matrix, where TransformNormal ignores translation. For example, if B is
                        // uniformly scaled by 2, a maxRay of 10 gives a rayRange of 5.
                        Vector3 rayVector = new Vector3(this.maxRay, 0f, 0f);
                        rayVector = Vector3.TransformNormal(rayVector, Matrix.Invert(this.ComponentB.frame.CombinedTransformationMatrix));
                        rayRange = rayVector.Length();
                        // The face cell grid is built only when a fresh search will run. In the
                        // other two modes faceCellContainer stays null and GetCellFaces is never
                        // called.
                        if (!this.LowHighComponentTheSame && !useSavedRayIntersectInfos)
                        {
                            ComponentNormalMapOp.BuildFaceCellContainer(this.ComponentB, this.ComponentB.faceNormalInfos, out faceCellContainer);
                        }
                        // Precomputes each face's local matrix, projected corners, normal, UVs and
                        // 2D bounds once, keyed by the FaceNormalInfo itself.
                        // FindMapRayInterceptInfo reads the table with the same objects for every
                        // ray.
                        faceMatrixTable = new Hashtable();
                        foreach (Component.FaceNormalInfo key in this.ComponentB.faceNormalInfos)
                        {
                            Matrix faceMatrix;
                            Vector3 faceV1;
                            Vector3 faceV2;
                            Vector3 faceV3;
                            Vector3 faceNormal;
                            float minX;
                            float maxX;
                            float minY;
                            float maxY;
                            Util.ComputFaceMatrix(key.vPos1, key.vPos2, key.vPos3, out faceMatrix, out faceV1, out faceV2, out faceV3, out faceNormal, out minX, out maxX, out minY, out maxY);
                            FaceMatrixInfo info = new FaceMatrixInfo();
                            info.matrix = faceMatrix;
                            info.v1 = faceV1;
                            info.v2 = faceV2;
                            info.v3 = faceV3;
                            info.vNormal = faceNormal;
                            info.uv1 = new Vector2(key.u1, key.v1);
                            info.uv2 = new Vector2(key.u2, key.v2);
                            info.uv3 = new Vector2(key.u3, key.v3);
                            info.minX = minX;
                            info.maxX = maxX;
                            info.minY = minY;
                            info.maxY = maxY;
                            faceMatrixTable[key] = info;
                        }
                        // The indexed array is kept only where pixels look faces up by index, in
                        // the same-component and cached modes. In fresh-search mode it stays null,
                        // and candidates come only from the cell grid.
                        faceNormalInfosBAll = null;
                        if (this.LowHighComponentTheSame || useSavedRayIntersectInfos)
                        {
                            faceNormalInfosBAll = this.ComponentB.faceNormalInfos;
                        }
                        // From here on B's faceNormalInfos is null. Face data lives only in
                        // faceNormalInfosBAll, the cell grid and faceMatrixTable.
                        this.ComponentB.faceNormalInfos = null;
                        if (!this.componentA.characterHolder.quitingBodyPaintDataSetup)
                        {
                            // Pre-filling with backColor leaves every texel no pixel point writes,
                            // and every displacement texel with no height, at the background color
                            // before bleeding.
                            colors = new Color[this.mapSize.Width, this.mapSize.Height];
                            index = 0;
                            while (index < this.mapSize.Width)
                            {
                                int row = 0;
                                while (row < this.mapSize.Height)
                                {
                                    colors[index, row] = this.backColor;
                                    row++;
                                }
                                index++;
                            }
                            displacementHeights = null;
                            // NaN marks a texel with no measured height. Normalization later skips
                            // NaN entries, so those texels keep the background color.
                            if (this.displacementMap)
                            {
                                displacementHeights = new float[this.mapSize.Width, this.mapSize.Height];
                                index = 0;
                                while (index < this.mapSize.Width)
                                {
                                    int row = 0;
                                    while (row < this.mapSize.Height)
                                    {
                                        displacementHeights[index, row] = float.NaN;
                                        row++;
                                    }
                                    index++;
                                }
                            }
                            // The progress label follows the order of the checks, so a
                            // displacement map takes precedence over the other flags when several
                            // are set.
                            suffix = string.Empty;
                            if (this.displacementMap)
                            {
                                this.processForm.SetInfoString("Recording heights..." + suffix);
                            }
                            else if (this.vertexColorMap)
                            {
                                this.processForm.SetInfoString("Recording colors..." + suffix);
                            }
                            else if (this.diffuseMap)
                            {
                                this.processForm.SetInfoString("Recording diffuse colors..." + suffix);
                            }
                            else if (this.ambientOcclMap)
                            {
                                this.processForm.SetInfoString("Recording ambient occlusion..." + suffix);
                            }
                            else if (this.shadowMap)
                            {
                                this.processForm.SetInfoString("Recording shadow..." + suffix);
                            }
                            else
                            {
                                this.processForm.SetInfoString("Recording normals..." + suffix);
                            }
                            // matMedia maps A's local space into B's local space, by A's world
                            // matrix followed by the inverse of B's world matrix. Ray origins and
                            // directions must be in B's space to be tested against the cell grid.
                            // matInvertA later brings world-space offsets back into A's local
                            // space.
                            matMedia = this.componentA.frame.CombinedTransformationMatrix * Matrix.Invert(this.ComponentB.frame.CombinedTransformationMatrix);
                            matInvertA = Matrix.Invert(this.componentA.frame.CombinedTransformationMatrix);
                            // These extreme sentinels let later code tell whether any hit or any
                            // height was recorded at all.
                            maxRayFound = float.MinValue;
                            minDisplacementHeight = float.MaxValue;
                            maxDisplacementHeight = float.MinValue;
                            // Ambient occlusion begins one render scene before the pixel loop, and
                            // the scene is ended after the loop. Lighting, culling, fill and alpha
                            // blending are set once here for every ray in that scene.
                            if (this.ambientOcclMap)
                            {
                                this.aoRenderer = this.CreateAORays(null);
                                this.aoRenderer.rts.BeginScene(this.aoRenderer.renderSurface, this.aoRenderer.viewport);
                                LanlaNor.Character.UpdateEffectValues(this.graphicWindow);
                                this.aoRenderer.device.SetRenderState(SlimDX.Direct3D9.RenderState.Lighting, false);
                                this.aoRenderer.device.SetRenderState(SlimDX.Direct3D9.RenderState.CullMode, SlimDX.Direct3D9.Cull.None);
                                this.aoRenderer.device.SetRenderState(SlimDX.Direct3D9.RenderState.FillMode, SlimDX.Direct3D9.FillMode.Solid);
                                this.aoRenderer.device.SetRenderState(SlimDX.Direct3D9.RenderState.AlphaBlendEnable, false);
                            }
                            // The serial loop runs for ambient-occlusion maps, when multithreading
                            // is globally disabled, or when there are no pixels. Every other case
                            // uses the partitioned parallel loop below, which repeats the same
                            // per-pixel steps.
                            if ((this.ambientOcclMap || LanlaNor.AbstractGraphicWindow.MultiThreadingDisabled) || (pixelPoints.Length < 1))
                            {
                                index = 0;
                                while (index < pixelPoints.Length)
                                {
                                    // A quit stops the loop with the grids only partly filled. The
                                    // save step below checks the same flag and skips writing.
                                    if (this.componentA.characterHolder.quitingBodyPaintDataSetup)
                                    {
                                        break;
                                    }
                                    // Progress runs from 0 toward 1 by pixel index; for example,
                                    // pixel 250 of 1000 reports 0.25.
                                    this.dataInitializingProgress = index / ((float)pixelPoints.Length);
                                    Component.PixelPoint point = pixelPoints[index];
                                    ArrayList candidates;
                                    // Candidates come from one of three sources. A fresh search
                                    // walks the cell grid along the ray up to rayRange. The cache
                                    // gives the single face recorded for this texel. When both
                                    // components are the same, the pixel's own face is used.
                                    if (!this.LowHighComponentTheSame)
                                    {
                                        if (!useSavedRayIntersectInfos)
                                        {
                                            Vector3 rayOrigin = Vector3.TransformCoordinate(point.position, matMedia);
                                            Vector3 rayDirection = Vector3.TransformNormal(pixelNormals[index], matMedia);
                                            candidates = ComponentNormalMapOp.GetCellFaces(faceCellContainer, rayOrigin, rayDirection, rayRange);
                                        }
                                        else
                                        {
                                            candidates = new ArrayList();
                                            // A texel that missed when the cache was built still
                                            // holds -1. It gets no candidate now and is counted as
                                            // a miss again.
                                            if (this.rayIntersectInfos[point.x, point.y].faceIndex > -1)
                                            {
                                                candidates.Add(faceNormalInfosBAll[this.rayIntersectInfos[point.x, point.y].faceIndex]);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        candidates = new ArrayList();
                                        candidates.Add(faceNormalInfosBAll[point.faceIndex]);
                                    }
                                    Vector3 interceptPos = Vector3.Zero;
                                    Vector3 normal = Vector3.Zero;
                                    float texU = 0f;
                                    float texV = 0f;
                                    Color ambientColor = Color.Black;
                                    Component.FaceNormalInfo foundInfo;
                                    // With no candidates the search is skipped. In that case
                                    // normal stays zero and ambientColor stays Black. When the
                                    // search runs and finds nothing, its out color is White.
                                    if ((candidates.Count != 0) && this.FindMapRayInterceptInfo(point, pixelNormals[index], candidates, faceNormalInfosBAll, faceMatrixTable, out normal, out interceptPos, out texU, out texV, out ambientColor, out foundInfo))
                                    {
                                        // The intercept comes back in world space, so the pixel
                                        // point is also moved to world space before the two are
                                        // subtracted. The longest such distance is remembered in
                                        // maxRayFound.
                                        Vector3 offset = interceptPos - Vector3.TransformCoordinate(point.position, this.componentA.frame.CombinedTransformationMatrix);
                                        float length = offset.Length();
                                        if (maxRayFound < length)
                                        {
                                            maxRayFound = length;
                                        }
                                        if (this.displacementMap)
                                        {
                                            // The height is the world offset brought into A's
                                            // local space and projected onto the unit pixel
                                            // normal, so it is signed. For example, an offset of
                                            // (0,0,0.3) with a normal of (0,0,2) gives 0.3, and a
                                            // hit behind the surface gives a negative value.
                                            offset = Vector3.TransformNormal(offset, matInvertA);
                                            float height = Vector3.Dot(offset, My3DUtil.NormalizeVector3(pixelNormals[index]));
                                            displacementHeights[point.x, point.y] = height;
                                            if (minDisplacementHeight > height)
                                            {
                                                minDisplacementHeight = height;
                                            }
                                            if (maxDisplacementHeight < height)
                                            {
                                                maxDisplacementHeight = height;
                                            }
                                        }
                                        // Only a fresh search records the face that was hit,
                                        // filling the cache a later run at the same map size can
                                        // reuse.
                                        if (!this.LowHighComponentTheSame && !useSavedRayIntersectInfos)
                                        {
                                            this.rayIntersectInfos[point.x, point.y].faceIndex = foundInfo.index;
                                        }
                                    }
                                    else if (!this.LowHighComponentTheSame)
                                    {
                                        // Misses are counted only when A and B differ; in the
                                        // same-component mode every pixel has a candidate.
                                        this.numMissedPixels++;
                                    }
                                    // In debug runs, for normal maps only and points past a fixed
                                    // height, this adds marker vertices on both components and
                                    // saves the pixel's frame vectors and the found normal into
                                    // the debug lists.
                                    if (((this.debug && !this.ambientOcclMap) && (!this.displacementMap && !this.shadowMap)) && (point.position.Y > 49.5f))
                                    {
                                        Vertex vertex = new Vertex(this.componentA);
                                        this.componentA.AddISOVertexIntoArray(vertex, point.position);
                                        Vertex.SetVertexWeight(vertex, 1f);
                                        this.Verts.Add(vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX);
                                        this.Ns.Add(pixelNormals[index]);
                                        this.Ts.Add(pixelTangents[index]);
                                        this.Bs.Add(pixelBitangents[index]);
                                        this.Norms.Add(normal);
                                        Vertex vertex2 = new Vertex(this.ComponentB);
                                        this.ComponentB.AddISOVertexIntoArray(vertex2, interceptPos);
                                        Vertex.SetVertexWeight(vertex2, 1f);
                                    }
                                    // A plain normal map is baked when none of the other map flags
                                    // is set.
                                    if ((((!this.displacementMap && !this.diffuseMap) && !this.ambientOcclMap) && !this.shadowMap) && !this.vertexColorMap)
                                    {
                                        // For a tangent-space map, the normal is expressed in the
                                        // pixel's normal, tangent and bitangent frame. Any
                                        // non-finite component resets the whole vector to zero
                                        // before normalizing.
                                        if (!this.objectSpaceMap)
                                        {
                                            Matrix textureSpaceMatrix = this.CreateTextureSpaceMatrix(pixelNormals[index], pixelTangents[index], pixelBitangents[index]);
                                            normal = Vector3.TransformNormal(normal, textureSpaceMatrix);
                                            if (((float.IsInfinity(normal.X) || float.IsNaN(normal.X)) || (float.IsInfinity(normal.Y) || float.IsNaN(normal.Y))) || (float.IsInfinity(normal.Z) || float.IsNaN(normal.Z)))
                                            {
                                                normal = Vector3.Zero;
                                            }
                                        }
                                        normal = My3DUtil.NormalizeVector3(normal);
                                        // Maps each unit component from the range -1..1 to 0..255
                                        // by (n+1)*127.5, clamped at both ends. For example,
                                        // (0,0,1) becomes RGB (127,127,255).
                                        float scaledX = Math.Max(0f, normal.X + 1f);
                                        float scaledY = Math.Max(0f, normal.Y + 1f);
                                        float scaledZ = Math.Max(0f, normal.Z + 1f);
                                        int red = Math.Min(0xff, (int)((127.5f * scaledX) + 0f));
                                        int green = Math.Min(0xff, (int)((127.5f * scaledY) + 0f));
                                        int blue = Math.Min(0xff, (int)((127.5f * scaledZ) + 0f));
                                        Color color = Color.FromArgb(red, green, blue);
                                        colors[point.x, point.y] = color;
                                    }
                                    else if (this.diffuseMap)
                                    {
                                        // The diffuse color is sampled from the baked texture at
                                        // the u and v found on the hit face.
                                        colors[point.x, point.y] = My3DUtil.SampleColor(texU, texV, diffuseSampleMap);
                                    }
                                    else if ((this.ambientOcclMap || this.shadowMap) || this.vertexColorMap)
                                    {
                                        // Ambient-occlusion, shadow and vertex-color maps use the
                                        // color that FindMapRayInterceptInfo computed for the hit.
                                        colors[point.x, point.y] = ambientColor;
                                    }
                                    // Drops each processed point entry as the loop goes. The array
                                    // reference itself is released after the loop.
                                    pixelPoints[index] = null;
                                    index++;
                                }
                            }
                            else
                            {
                                // The range partitioner hands each worker a contiguous block of
                                // pixel indices. Leaving one core free, but never using fewer than
                                // one worker, gives seven workers on an eight-core machine, for
                                // example. The shared maxima, minima, miss count, cache writes and
                                // debug additions are updated under lock(this).
                                Partitioner<Tuple<int, int>> source = Partitioner.Create(0, pixelPoints.Length);
                                ParallelOptions parallelOptions = new ParallelOptions();
                                parallelOptions.MaxDegreeOfParallelism = Math.Max(1, Environment.ProcessorCount - 1);
                                Parallel.ForEach<Tuple<int, int>>(source, parallelOptions, (delegate (Tuple<int, int> range, ParallelLoopState loopState)
                                {
                                    for (int i = range.Item1; i < range.Item2; i++)
                                    {
                                        // This break leaves only the current block's loop. Each
                                        // other block checks the quit flag on its own.
                                        if (this.componentA.characterHolder.quitingBodyPaintDataSetup)
                                        {
                                            break;
                                        }
                                        // Several workers write progress, so the reported value is
                                        // whichever block wrote last.
                                        this.dataInitializingProgress = ((float)i) / ((float)pixelPoints.Length);
                                        Component.PixelPoint pixel = pixelPoints[i];
                                        ArrayList faceCandidates;
                                        if (!this.LowHighComponentTheSame)
                                        {
                                            if (!useSavedRayIntersectInfos)
                                            {
                                                Vector3 origin = Vector3.TransformCoordinate(pixel.position, matMedia);
                                                Vector3 direction = Vector3.TransformNormal(pixelNormals[i], matMedia);
                                                faceCandidates = ComponentNormalMapOp.GetCellFaces(faceCellContainer, origin, direction, rayRange);
                                            }
                                            else
                                            {
                                                faceCandidates = new ArrayList();
                                                if (this.rayIntersectInfos[pixel.x, pixel.y].faceIndex > -1)
                                                {
                                                    faceCandidates.Add(faceNormalInfosBAll[this.rayIntersectInfos[pixel.x, pixel.y].faceIndex]);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            faceCandidates = new ArrayList();
                                            faceCandidates.Add(faceNormalInfosBAll[pixel.faceIndex]);
                                        }
                                        Vector3 hitPos = Vector3.Zero;
                                        Vector3 hitNormal = Vector3.Zero;
                                        float x = 0f;
                                        float y = 0f;
                                        Color hitColor = Color.Black;
                                        Component.FaceNormalInfo hitInfo;
                                        // Same search as the serial loop, with the same defaults:
                                        // an empty candidate list leaves hitColor Black.
                                        if ((faceCandidates.Count != 0) && this.FindMapRayInterceptInfo(pixel, pixelNormals[i], faceCandidates, faceNormalInfosBAll, faceMatrixTable, out hitNormal, out hitPos, out x, out y, out hitColor, out hitInfo))
                                        {
                                            Vector3 rayOffset = hitPos - Vector3.TransformCoordinate(pixel.position, this.componentA.frame.CombinedTransformationMatrix);
                                            float rayLength = rayOffset.Length();
                                            // Holds the lock while updating the running maximum,
                                            // the height range and the cache entry, since several
                                            // blocks can update them at once.
                                            lock (this)
                                            {
                                                if (maxRayFound < rayLength)
                                                {
                                                    maxRayFound = rayLength;
                                                }
                                                if (this.displacementMap)
                                                {
                                                    rayOffset = Vector3.TransformNormal(rayOffset, matInvertA);
                                                    float pixelHeight = Vector3.Dot(rayOffset, My3DUtil.NormalizeVector3(pixelNormals[i]));
                                                    displacementHeights[pixel.x, pixel.y] = pixelHeight;
                                                    if (minDisplacementHeight > pixelHeight)
                                                    {
                                                        minDisplacementHeight = pixelHeight;
                                                    }
                                                    if (maxDisplacementHeight < pixelHeight)
                                                    {
                                                        maxDisplacementHeight = pixelHeight;
                                                    }
                                                }
                                                if (!this.LowHighComponentTheSame && !useSavedRayIntersectInfos)
                                                {
                                                    this.rayIntersectInfos[pixel.x, pixel.y].faceIndex = hitInfo.index;
                                                }
                                            }
                                        }
                                        else if (!this.LowHighComponentTheSame)
                                        {
                                            // The miss count is shared by all workers, so it is
                                            // incremented under the same lock.
                                            lock (this)
                                            {
                                                this.numMissedPixels++;
                                            }
                                        }
                                        if (((this.debug && !this.ambientOcclMap) && (!this.displacementMap && !this.shadowMap)) && (pixel.position.Y > 49.5f))
                                        {
                                            // Adding vertices to the components and items to the
                                            // debug lists is done under the lock.
                                            lock (this)
                                            {
                                                Vertex debugVertex = new Vertex(this.componentA);
                                                this.componentA.AddISOVertexIntoArray(debugVertex, pixel.position);
                                                Vertex.SetVertexWeight(debugVertex, 1f);
                                                this.Verts.Add(debugVertex.component.ar_VertexGeometryInfos[debugVertex.vertexIndexInArray].vPos_XXX);
                                                this.Ns.Add(pixelNormals[i]);
                                                this.Ts.Add(pixelTangents[i]);
                                                this.Bs.Add(pixelBitangents[i]);
                                                this.Norms.Add(hitNormal);
                                                Vertex debugVertex2 = new Vertex(this.ComponentB);
                                                this.ComponentB.AddISOVertexIntoArray(debugVertex2, hitPos);
                                                Vertex.SetVertexWeight(debugVertex2, 1f);
                                            }
                                        }
                                        // Normal encoding matches the serial path: tangent-space
                                        // conversion unless objectSpaceMap is set, non-finite
                                        // results reset to zero, then (n+1)*127.5 clamped to
                                        // 0..255.
                                        if ((((!this.displacementMap && !this.diffuseMap) && !this.ambientOcclMap) && !this.shadowMap) && !this.vertexColorMap)
                                        {
                                            if (!this.objectSpaceMap)
                                            {
                                                Matrix textureSpace = this.CreateTextureSpaceMatrix(pixelNormals[i], pixelTangents[i], pixelBitangents[i]);
                                                hitNormal = Vector3.TransformNormal(hitNormal, textureSpace);
                                                if (((float.IsInfinity(hitNormal.X) || float.IsNaN(hitNormal.X)) || (float.IsInfinity(hitNormal.Y) || float.IsNaN(hitNormal.Y))) || (float.IsInfinity(hitNormal.Z) || float.IsNaN(hitNormal.Z)))
                                                {
                                                    hitNormal = Vector3.Zero;
                                                }
                                            }
                                            hitNormal = My3DUtil.NormalizeVector3(hitNormal);
                                            float shiftedX = Math.Max(0f, hitNormal.X + 1f);
                                            float shiftedY = Math.Max(0f, hitNormal.Y + 1f);
                                            float shiftedZ = Math.Max(0f, hitNormal.Z + 1f);
                                            int r = Math.Min(0xff, (int)((127.5f * shiftedX) + 0f));
                                            int g = Math.Min(0xff, (int)((127.5f * shiftedY) + 0f));
                                            int b = Math.Min(0xff, (int)((127.5f * shiftedZ) + 0f));
                                            Color normalColor = Color.FromArgb(r, g, b);
                                            colors[pixel.x, pixel.y] = normalColor;
                                        }
                                        else if (this.diffuseMap)
                                        {
                                            colors[pixel.x, pixel.y] = My3DUtil.SampleColor(x, y, diffuseSampleMap);
                                        }
                                        else if ((this.ambientOcclMap || this.shadowMap) || this.vertexColorMap)
                                        {
                                            colors[pixel.x, pixel.y] = hitColor;
                                        }
                                        // Each index belongs to exactly one block, so each entry
                                        // is cleared once.
                                        pixelPoints[i] = null;
                                    }
                                }));
                            }
                            // Closes the render scene opened before the pixel loop.
                            if (this.ambientOcclMap)
                            {
                                this.aoRenderer.rts.EndScene(SlimDX.Direct3D9.Filter.None);
                            }
                            // Releases the large per-pixel arrays and face tables before bleeding
                            // and saving.
                            pixelPoints = null;
                            infoArray1 = null;
                            pixelNormals = null;
                            faceCellContainer = null;
                            faceMatrixTable.Clear();
                            diffuseSampleMap = null;
                            // Nothing is written, and maxRay and mapCreated stay unchanged, if the
                            // run was abandoned.
                            if (!this.componentA.characterHolder.quitingBodyPaintDataSetup)
                            {
                                // Height bleeding happens before either output path, so both the
                                // DDS file and the gray image use the bled heights.
                                if (displacementHeights != null)
                                {
                                    displacementHeights = this.BleedHeightMap(displacementHeights);
                                }
                                // A DDS displacement map writes the raw float heights directly,
                                // and the color grid is discarded unused.
                                if (this.displacementMap && this.ddsFormat)
                                {
                                    colors = null;
                                    FileStream output = new FileStream(this.fileName, FileMode.Create, FileAccess.Write);
                                    DdsFile file = new DdsFile();
                                    BinaryWriter writer = new BinaryWriter(output);
                                    file.Save(writer, displacementHeights);
                                    output.Close();
                                    displacementHeights = null;
                                }
                                else
                                {
                                    if (this.displacementMap)
                                    {
                                        // If the sentinels were never moved, no height was
                                        // recorded, and the whole image becomes flat mid-gray 127.
                                        if ((minDisplacementHeight < float.MaxValue) && (maxDisplacementHeight > float.MinValue))
                                        {
                                            // Heights are divided by the largest absolute height,
                                            // shifted from -1..1 to 0..1, and scaled to 0..255.
                                            // For example, with heights -0.2 and 0.5 the scale is
                                            // 0.5, so -0.2 becomes 76, 0 becomes 127 and 0.5
                                            // becomes 255. If every height is 0, the 0/0 NaN is
                                            // reset to 0 and gives 127.
                                            float scale = Math.Max(Math.Abs(maxDisplacementHeight), Math.Abs(minDisplacementHeight));
                                            for (index = 0; index < colors.GetLength(0); index++)
                                            {
                                                for (int j = 0; j < colors.GetLength(1); j++)
                                                {
                                                    // NaN entries mark texels with no height, and those
                                                    // keep the background color.
                                                    if (!float.IsNaN(displacementHeights[index, j]) && !float.IsInfinity(displacementHeights[index, j]))
                                                    {
                                                        displacementHeights[index, j] = displacementHeights[index, j] / scale;
                                                        if (float.IsInfinity(displacementHeights[index, j]) || float.IsNaN(displacementHeights[index, j]))
                                                        {
                                                            displacementHeights[index, j] = 0f;
                                                        }
                                                        displacementHeights[index, j] = Math.Max(0f, (displacementHeights[index, j] / 2f) + 0.5f);
                                                        int gray = Math.Min(0xff, (int)(displacementHeights[index, j] * 255f));
                                                        colors[index, j] = Color.FromArgb(0xff, gray, gray, gray);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (index = 0; index < colors.GetLength(0); index++)
                                            {
                                                for (int j = 0; j < colors.GetLength(1); j++)
                                                {
                                                    colors[index, j] = Color.FromArgb(0xff, 0x7f, 0x7f, 0x7f);
                                                }
                                            }
                                        }
                                        displacementHeights = null;
                                    }
                                    // Colors are bled, then copied pixel by pixel into a bitmap
                                    // with alpha forced to 255. The bitmap is saved in BMP format
                                    // whatever extension fileName has.
                                    colors = this.BleedMapColor(colors);
                                    Bitmap image = new Bitmap(this.mapSize.Width, this.mapSize.Height);
                                    for (int column = 0; column < image.Width; column++)
                                    {
                                        for (int row = 0; row < image.Height; row++)
                                        {
                                            image.SetPixel(column, row, Color.FromArgb(0xff, colors[column, row].R, colors[column, row].G, colors[column, row].B));
                                        }
                                    }
                                    colors = null;
                                    image.Save(this.fileName, ImageFormat.Bmp);
                                    image.Dispose();
                                }
                                // The longest hit distance becomes the new maxRay, which sets
                                // rayRange on the next run; a run with no hits keeps the old
                                // value.
                                if (maxRayFound > float.MinValue)
                                {
                                    this.maxRay = maxRayFound;
                                }
                                this.mapCreated = true;
                            }
                        }
                    }
                }
                // A quit during a fresh search leaves the cache only partly filled, so it is
                // dropped and cannot be reused as if complete.
                if (this.componentA.characterHolder.quitingBodyPaintDataSetup && !useSavedRayIntersectInfos)
                {
                    this.rayIntersectInfos = null;
                }
            }
            catch (Exception exception)
            {
                // Closes the progress form, shows the full exception only while debugging, then
                // the generic message. The exception is not rethrown, so the restore below still
                // runs.
                this.processForm.CloseForm();
                if (this.graphicWindow.Debuging)
                {
                    MessageBox.Show(exception.ToString());
                }
                MessageBox.Show("Failed to generate the required map for unknown reason.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Rebuilds A without UVs, reapplying the normals captured before the first rebuild and
            // refreshing the character.
            if (lowModelRebuilt)
            {
                this.componentA.updateWithUV = false;
                this.componentA.UpdateMesh();
                this.componentA.characterHolder.ComputeProfileData();
                this.componentA.ApplyNormals(normals);
                CharacterHolder holder2 = this.componentA.characterHolder;
                holder2.changeFlags.transformed = true;
                base.modelDesigner.UpdateCharacter(holder2);
            }
        }

        /// <summary>
        /// Finds where the ray from one pixel meets B among the candidate faces. It returns false
        /// when no candidate is hit. On a hit it returns the world-space intercept, the UV of the
        /// hit, the face that was hit, and a normal in A's local space or a color, depending on the
        /// map type.
        /// </summary>
        private bool FindMapRayInterceptInfo(Component.PixelPoint pixelPoint, Vector3 pixelNormal, ArrayList faceNormalInfos, Component.FaceNormalInfo[] faceNormalInfosBAll, Hashtable face_matrix_table, out Vector3 normal, out Vector3 interceptPtOut, out float u, out float v, out Color ambientColor, out Component.FaceNormalInfo faceNormalInfoFound)
        {
            normal = Vector3.Zero;
            interceptPtOut = Vector3.Zero;
            u = 0f;
            v = 0f;
            // White is the color returned whenever no face is hit, or the map type sets no color.
            ambientColor = Color.White;
            bool found = false;
            // Uses the same A-local to B-local transform as matMedia in the caller, so the ray is
            // tested in B's space where the face positions are. The direction is normalized after
            // transforming.
            Vector3 initOrigin = Vector3.TransformCoordinate(pixelPoint.position, this.componentA.frame.CombinedTransformationMatrix * Matrix.Invert(this.ComponentB.frame.CombinedTransformationMatrix));
            Vector3 direction = Vector3.TransformNormal(pixelNormal, this.componentA.frame.CombinedTransformationMatrix * Matrix.Invert(this.ComponentB.frame.CombinedTransformationMatrix));
            direction = My3DUtil.NormalizeVector3(direction);
            // The same snapResult is passed by ref to every face test in both passes, so each test
            // sees what earlier tests left there. The last face for which the test returns true is
            // the one kept.
            float snapResult = float.MaxValue;
            Vector3 interceptPos = Vector3.Zero;
            faceNormalInfoFound = null;
            // Runs two passes. The first uses B's snap range as it is; the second, reached only
            // when the first hits nothing, widens it 100 times.
            for (int i = 0; i < 2; i++)
            {
                float snapScale = 1f;
                if (i == 1)
                {
                    snapScale = 100f;
                }
                foreach (Component.FaceNormalInfo info in faceNormalInfos)
                {
                    Vector3 hitPos;
                    float hitU;
                    float hitV;
                    if (GetProjectLineCrossTriangleFacePosition((FaceMatrixInfo)face_matrix_table[info], info.vPos1, info.vPos2, info.vPos3, initOrigin, direction, snapScale * My3DUtil.GetSnapRange(this.ComponentB.boundingRadius), ref snapResult, out hitPos, out hitU, out hitV))
                    {
                        faceNormalInfoFound = info;
                        interceptPos = hitPos;
                        interceptPtOut = interceptPos;
                        u = hitU;
                        v = hitV;
                    }
                }
                if (faceNormalInfoFound != null)
                {
                    break;
                }
            }
            // After a hit, the output is chosen by map type. Shadow and vertex-color results
            // overwrite ambientColor, and the intercept is moved into world space last.
            if (faceNormalInfoFound != null)
            {
                found = true;
                float range = My3DUtil.GetSnapRange(this.ComponentB.boundingRadius);
                // Normal and ambient-occlusion maps interpolate the three vertex normals at the
                // intercept. Ambient occlusion computes its color from that normal while it is
                // still in B's space.
                if ((!this.displacementMap && !this.diffuseMap) && (!this.shadowMap && !this.vertexColorMap))
                {
                    normal = Util.ComputePixelNormal(interceptPos, faceNormalInfoFound.vPos1, faceNormalInfoFound.vPos2, faceNormalInfoFound.vPos3, faceNormalInfoFound.normal1, faceNormalInfoFound.normal2, faceNormalInfoFound.normal3, true, range);
                    if (this.ambientOcclMap)
                    {
                        ambientColor = this.ComputeAmbientColor(pixelPoint, face_matrix_table, faceNormalInfosBAll, interceptPos, normal, faceNormalInfoFound);
                    }
                    // The normal is moved from B's local space to A's local space through world
                    // space, matching A's pixel frame used by the caller.
                    normal = Vector3.TransformNormal(normal, this.ComponentB.frame.CombinedTransformationMatrix * Matrix.Invert(this.componentA.frame.CombinedTransformationMatrix));
                }
                if (this.shadowMap)
                {
                    // A shadow map uses the face's single normal rather than an interpolated one.
                    ambientColor = ComputeShadowColor(interceptPos, faceNormalInfoFound.normal);
                }
                if (this.vertexColorMap)
                {
                    // Vertex colors are interpolated at the intercept from the face's three corner
                    // colors.
                    ambientColor = Util.ComputPixelColor(interceptPos, faceNormalInfoFound.vPos1, faceNormalInfoFound.vPos2, faceNormalInfoFound.vPos3, faceNormalInfoFound.vertColor1, faceNormalInfoFound.vertColor2, faceNormalInfoFound.vertColor3, range);
                }
                // The intercept is returned in world space, and the caller subtracts the pixel's
                // world position from it.
                interceptPtOut = Vector3.TransformCoordinate(interceptPtOut, this.ComponentB.frame.CombinedTransformationMatrix);
            }
            return found;
        }
    }
}
