namespace LanlaNor.AnimationDesign
{
    using System;
    using System.Collections;
    using System.Drawing;
    using SlimDX;
    using SlimDX.Direct3D9;

    /// <summary>
    /// Body paint on the component: the texels of every painted texture that lie on the
    /// component's faces (PixelPoints), their screen positions, and brush and image painting
    /// onto the skin materials' paint buffers.
    /// </summary>
    public partial class Component : BaseComponent
    {
        public partial class ControlVertsContainer
        {
            /// <summary>Screen rectangle around the visible points, as last projected.</summary>
            public RectangleF scrRect = RectangleF.Empty;
            public bool hasVisiblePoints;
        }

        /// <summary>One PixelPointContainer per painted texture on this component.</summary>
        public ArrayList pixelPointContainers;
        /// <summary>Half size in texels of the square a blur sample averages; set per dab from the blur level.</summary>
        float blurSampleRange = 1f;
        /// <summary>Texels per side of the square blocks pixel points are grouped in for the screen search.</summary>
        const int PixelPointBlockSize = 8;
        bool pixelPointScrPositionsValid;
        bool pixelPtContainersSortedByScrX;

        #region texel rasterising

        /// <summary>
        /// Calls visit for every texel of a w x h map whose centre lies inside the face's UV
        /// triangle, with the barycentric weights of the three corners.
        /// </summary>
        static void RasterizeFaceTexels(FaceNormalInfo f, int w, int h, Action<int, int, float, float, float> visit)
        {
            float x1 = f.u1 * w, y1 = f.v1 * h, x2 = f.u2 * w, y2 = f.v2 * h, x3 = f.u3 * w, y3 = f.v3 * h;
            float det = (y2 - y3) * (x1 - x3) + (x3 - x2) * (y1 - y3);
            if (Math.Abs(det) < 1e-12f)
            {
                return;
            }
            int minX = Math.Max(0, (int)Math.Floor(Math.Min(x1, Math.Min(x2, x3))));
            int maxX = Math.Min(w - 1, (int)Math.Ceiling(Math.Max(x1, Math.Max(x2, x3))));
            int minY = Math.Max(0, (int)Math.Floor(Math.Min(y1, Math.Min(y2, y3))));
            int maxY = Math.Min(h - 1, (int)Math.Ceiling(Math.Max(y1, Math.Max(y2, y3))));
            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    float px = x + 0.5f, py = y + 0.5f;
                    float b0 = ((y2 - y3) * (px - x3) + (x3 - x2) * (py - y3)) / det;
                    float b1 = ((y3 - y1) * (px - x3) + (x1 - x3) * (py - y3)) / det;
                    float b2 = 1f - b0 - b1;
                    if (b0 >= 0 && b1 >= 0 && b2 >= 0)
                    {
                        visit(x, y, b0, b1, b2);
                    }
                }
            }
        }

        /// <summary>The mesh triangle indices of polygon i (numVertexs - 2 of them).</summary>
        int[] GetPolygonMeshFaceIndices(int i)
        {
            int n = Math.Max(0, this.ar_PolyVertexInfos[i].numVertexs_XXX - 2);
            int[] faces = new int[n];
            for (int j = 0; j < n; j++)
            {
                faces[j] = j == 0 ? this.ar_BasePolygonModelingAidInfos[i].meshFaceIndices0
                    : j == 1 ? this.ar_BasePolygonModelingAidInfos[i].meshFaceIndices1
                    : this.ar_BasePolygonModelingAidInfos[i].meshFaceIndicesExtended[j - 2];
            }
            return faces;
        }

        /// <summary>The painted texture bundle of a polygon's material, or null when it has none.</summary>
        static DeviceTextureBundle GetPaintingTextureBundle(BasePolygon p)
        {
            if (p == null || p.skinMaterial == null || p.skinMaterial.textureBundle == null || p.skinMaterial.textureBundle.textures.Count == 0)
            {
                return null;
            }
            return p.skinMaterial.textureBundle;
        }

        #endregion

        #region setup

        /// <summary>
        /// First pass of the body paint setup: counts the vertices of polygons that carry a painted
        /// texture into candidateVertNo, and adds each one's distance from the eye to
        /// candidateVertDistances.
        /// </summary>
        public void SetupPaintData(ref int candidateVertNo, ArrayList candidateVertDistances)
        {
            Hashtable counted = new Hashtable();
            Matrix world = this.frame.CombinedTransformationMatrix;
            Matrix view = ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.matView;
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (p == null || GetPaintingTextureBundle(p) == null)
                {
                    continue;
                }
                foreach (BaseVertex v in BasePolygon.GetVertexArray(p))
                {
                    if (!counted.ContainsKey(v))
                    {
                        counted[v] = true;
                        candidateVertNo++;
                        if (candidateVertDistances != null)
                        {
                            Vector3 eyePos = Vector3.TransformCoordinate(Vector3.TransformCoordinate(this.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, world), view);
                            candidateVertDistances.Add(eyePos.Length());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Second pass of the body paint setup: builds one PixelPointContainer per painted texture
        /// from the texels covered by the component's faces, and gives each used skin material its
        /// paint buffers (read from the texture) when it has none yet. candidateVertNo_real counts
        /// the vertices done against candidateVertNo; it stops early when the holder's setup is
        /// cancelled.
        /// </summary>
        public void SetupPaintData(int candidateVertNo, ref int candidateVertNo_real)
        {
            this.pixelPointContainers = new ArrayList();
            this.pixelPointContainer_insidePaintCirclePixelVerts_table = null;
            ComputeFaceNormals(false);
            if (this.faceNormalInfos == null)
            {
                return;
            }
            ArrayList usedMaterialList = this.characterHolder.GetUsedMaterialList();
            Hashtable facesByMaterial = new Hashtable();
            ArrayList materialOrder = new ArrayList();
            foreach (BasePolygon p in this.ar_Polys)
            {
                if (this.characterHolder.quitingBodyPaintDataSetup)
                {
                    return;
                }
                if (p == null || GetPaintingTextureBundle(p) == null)
                {
                    continue;
                }
                SkinMaterial sm = p.skinMaterial;
                ArrayList faces = (ArrayList)facesByMaterial[sm];
                if (faces == null)
                {
                    faces = new ArrayList();
                    facesByMaterial[sm] = faces;
                    materialOrder.Add(sm);
                }
                faces.AddRange(GetPolygonMeshFaceIndices(p.polyIndexInArray));
                candidateVertNo_real += this.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX;
            }

            foreach (SkinMaterial sm in materialOrder)
            {
                if (this.characterHolder.quitingBodyPaintDataSetup)
                {
                    return;
                }
                Texture texture0 = (Texture)sm.textureBundle.textures[0];
                SurfaceDescription desc = texture0.GetLevelDescription(0);
                int w = desc.Width, h = desc.Height;
                if (sm.dataCompare == null || sm.dataCompare.GetLength(0) != w || sm.dataCompare.GetLength(1) != h)
                {
                    int[] colors = My3DUtil.GetColorIntArrayFromTexture(texture0);
                    texture0.UnlockRectangle(0);
                    sm.dataCompare = new int[w, h];
                    sm.dataCompare2 = new int[w, h];
                    sm.dataPaintOn = new int[w, h];
                    sm.dataWeight = new float[w, h];
                    sm.dataPaintFlags = new bool[w, h];
                    for (int x = 0; x < w; x++)
                    {
                        for (int y = 0; y < h; y++)
                        {
                            sm.dataCompare[x, y] = sm.dataCompare2[x, y] = sm.dataPaintOn[x, y] = colors[y * w + x];
                        }
                    }
                }

                ArrayList points = new ArrayList();
                bool[,] taken = new bool[w, h];
                foreach (int faceIndex in (ArrayList)facesByMaterial[sm])
                {
                    if (faceIndex < 0 || faceIndex >= this.faceNormalInfos.Length)
                    {
                        continue;
                    }
                    FaceNormalInfo f = this.faceNormalInfos[faceIndex];
                    RasterizeFaceTexels(f, w, h, (x, y, b0, b1, b2) =>
                    {
                        if (!taken[x, y])
                        {
                            taken[x, y] = true;
                            sm.dataPaintFlags[x, y] = true;
                            PixelPoint pp = new PixelPoint();
                            pp.x = x;
                            pp.y = y;
                            pp.position = b0 * f.vPos1 + b1 * f.vPos2 + b2 * f.vPos3;
                            pp.faceIndex = faceIndex;
                            points.Add(pp);
                        }
                    });
                }

                PixelPointContainer ppc = new PixelPointContainer();
                ppc.pixelPoints = (PixelPoint[])points.ToArray(typeof(PixelPoint));
                ppc.paintingTextureBundle = sm.textureBundle;
                ppc.paintingTextureIndex = usedMaterialList.IndexOf(sm);
                ppc.textureWidth = w;
                ppc.textureHeight = h;
                // Texels are grouped in square blocks of the texture, so a block holds
                // neighbouring surface points.
                Hashtable blocks = new Hashtable();
                ppc.pixelPtContainers = new ArrayList();
                foreach (PixelPoint pp in ppc.pixelPoints)
                {
                    long key = ((long)(pp.x / PixelPointBlockSize) << 32) | (uint)(pp.y / PixelPointBlockSize);
                    ControlVertsContainer cvc = (ControlVertsContainer)blocks[key];
                    if (cvc == null)
                    {
                        cvc = new ControlVertsContainer();
                        blocks[key] = cvc;
                        ppc.pixelPtContainers.Add(cvc);
                    }
                    cvc.verts.Add(pp);
                }
                this.pixelPointContainers.Add(ppc);
            }
            this.pixelPointScrPositionsValid = false;
            UpdatePixelPointsPosition(true);
        }

        /// <summary>
        /// Texels of a mapSize normal map covered by the component's faces, with their
        /// interpolated local normals, texture tangents and bitangents, and the face infos they
        /// index. Each texel is taken by the first face covering it. progress runs from 0 to 1;
        /// a cancelled setup returns what was built so far.
        /// </summary>
        public void SetupNormalPaintData(Size mapSize, ref float progress, out PixelPoint[] pixelPoints, out Vector3[] pixelNormals,
            out Vector3[] pixelTangents, out Vector3[] pixelBitangents, out FaceNormalInfo[] faceNormalInfosOut)
        {
            pixelPoints = null;
            pixelNormals = null;
            pixelTangents = null;
            pixelBitangents = null;
            ComputeFaceNormals(true);
            faceNormalInfosOut = this.faceNormalInfos;
            if (this.faceNormalInfos == null || mapSize.Width < 1 || mapSize.Height < 1)
            {
                return;
            }
            int w = mapSize.Width, h = mapSize.Height;
            bool[,] taken = new bool[w, h];
            ArrayList points = new ArrayList();
            ArrayList normals = new ArrayList();
            ArrayList tangents = new ArrayList();
            ArrayList bitangents = new ArrayList();
            for (int i = 0; i < this.faceNormalInfos.Length; i++)
            {
                if (this.characterHolder.quitingBodyPaintDataSetup)
                {
                    break;
                }
                progress = i / (float)this.faceNormalInfos.Length;
                FaceNormalInfo f = this.faceNormalInfos[i];
                int faceIndex = i;
                RasterizeFaceTexels(f, w, h, (x, y, b0, b1, b2) =>
                {
                    if (!taken[x, y])
                    {
                        taken[x, y] = true;
                        PixelPoint pp = new PixelPoint();
                        pp.x = x;
                        pp.y = y;
                        pp.position = b0 * f.vPos1 + b1 * f.vPos2 + b2 * f.vPos3;
                        pp.faceIndex = faceIndex;
                        points.Add(pp);
                        normals.Add(My3DUtil.NormalizeVector3(b0 * f.normal1 + b1 * f.normal2 + b2 * f.normal3));
                        tangents.Add(My3DUtil.NormalizeVector3(b0 * f.textureTangent1 + b1 * f.textureTangent2 + b2 * f.textureTangent3));
                        bitangents.Add(My3DUtil.NormalizeVector3(b0 * f.textureBitangent1 + b1 * f.textureBitangent2 + b2 * f.textureBitangent3));
                    }
                });
            }
            progress = 1f;
            pixelPoints = (PixelPoint[])points.ToArray(typeof(PixelPoint));
            pixelNormals = (Vector3[])normals.ToArray(typeof(Vector3));
            pixelTangents = (Vector3[])tangents.ToArray(typeof(Vector3));
            pixelBitangents = (Vector3[])bitangents.ToArray(typeof(Vector3));
        }

        /// <summary>Drops the component's pixel points when body paint ends.</summary>
        public void ExitBodyPaint()
        {
            this.pixelPointContainers = null;
            this.pixelPointContainer_insidePaintCirclePixelVerts_table = null;
            this.pixelPointScrPositionsValid = false;
        }

        #endregion

        #region screen positions

        /// <summary>
        /// Projects every pixel point into the selected view: screen position with depth, and
        /// visible when its face looks toward the eye. Each block gets the screen rectangle of its
        /// visible points; sortScrContainers orders the blocks by the rectangle's left side so the
        /// brush search can stop early.
        /// </summary>
        public void UpdatePixelPointsPosition(bool sortScrContainers)
        {
            if (this.pixelPointContainers == null || this.faceNormalInfos == null)
            {
                return;
            }
            AbstractGraphicWindow.PresentTarget present = ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget;
            Matrix world = this.frame.CombinedTransformationMatrix;
            Matrix invView = Matrix.Invert(present.matView);
            Vector3 eye = new Vector3(invView.M41, invView.M42, invView.M43);
            Vector3 viewDir = new Vector3(invView.M31, invView.M32, invView.M33);
            foreach (PixelPointContainer ppc in this.pixelPointContainers)
            {
                foreach (ControlVertsContainer cvc in ppc.pixelPtContainers)
                {
                    float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                    cvc.hasVisiblePoints = false;
                    foreach (PixelPoint pp in cvc.verts)
                    {
                        Vector3 worldPos = Vector3.TransformCoordinate(pp.position, world);
                        pp.projPosition = present.cursorClerk.GetScreenPtWithZFromWorldSpacePt(worldPos);
                        Vector3 toPoint = present.orthographicView ? viewDir : worldPos - eye;
                        pp.visible = pp.faceIndex > -1 && pp.faceIndex < this.faceNormalInfos.Length
                            && Vector3.Dot(this.faceNormalInfos[pp.faceIndex].normal, toPoint) < 0;
                        if (pp.visible)
                        {
                            cvc.hasVisiblePoints = true;
                            minX = Math.Min(minX, pp.projPosition.X);
                            minY = Math.Min(minY, pp.projPosition.Y);
                            maxX = Math.Max(maxX, pp.projPosition.X);
                            maxY = Math.Max(maxY, pp.projPosition.Y);
                        }
                    }
                    cvc.scrRect = cvc.hasVisiblePoints ? RectangleF.FromLTRB(minX, minY, maxX, maxY) : RectangleF.Empty;
                }
                if (sortScrContainers)
                {
                    ppc.pixelPtContainers.Sort(new ScrRectLeftComparer());
                }
            }
            this.pixelPtContainersSortedByScrX = sortScrContainers;
            this.pixelPointScrPositionsValid = true;
        }

        class ScrRectLeftComparer : IComparer
        {
            public int Compare(object a, object b)
            {
                return ((ControlVertsContainer)a).scrRect.Left.CompareTo(((ControlVertsContainer)b).scrRect.Left);
            }
        }

        /// <summary>
        /// Forgets the projected screen positions of the pixel points, so they are rebuilt for the
        /// current view before the next paint.
        /// </summary>
        public void ClearPixelPointScrContainers()
        {
            this.pixelPointScrPositionsValid = false;
            this.pixelPtContainersSortedByScrX = false;
            this.pixelPointContainer_insidePaintCirclePixelVerts_table = null;
            if (this.pixelPointContainers == null)
            {
                return;
            }
            foreach (PixelPointContainer ppc in this.pixelPointContainers)
            {
                foreach (ControlVertsContainer cvc in ppc.pixelPtContainers)
                {
                    cvc.scrRect = RectangleF.Empty;
                    cvc.hasVisiblePoints = false;
                    foreach (PixelPoint pp in cvc.verts)
                    {
                        pp.visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// The blocks with visible points whose screen rectangle meets the square of side
        /// searchSize (at least the brush diameter) around centerPt.
        /// </summary>
        ArrayList SearchIncludingScrControlVertsContainers(Vector2 centerPt, int brushRadius, ArrayList containers, int searchSize)
        {
            if (!this.pixelPointScrPositionsValid)
            {
                UpdatePixelPointsPosition(true);
            }
            ArrayList result = new ArrayList();
            float half = Math.Max(searchSize, 2 * brushRadius) / 2f;
            RectangleF square = RectangleF.FromLTRB(centerPt.X - half, centerPt.Y - half, centerPt.X + half, centerPt.Y + half);
            foreach (ControlVertsContainer cvc in containers)
            {
                if (!cvc.hasVisiblePoints)
                {
                    continue;
                }
                if (this.pixelPtContainersSortedByScrX && cvc.scrRect.Left > square.Right)
                {
                    break;
                }
                if (cvc.scrRect.Left <= square.Right && cvc.scrRect.Right >= square.Left && cvc.scrRect.Top <= square.Bottom && cvc.scrRect.Bottom >= square.Top)
                {
                    result.Add(cvc);
                }
            }
            return result;
        }

        #endregion

        #region painting

        /// <summary>Brush falloff at normalized distance d: 0 smooth, 1 sharp, 2 linear, 3 flat.</summary>
        static float GetBrushFalloff(float d, int brushWeightStyle)
        {
            d = Math.Max(0f, Math.Min(1f, d));
            switch (brushWeightStyle)
            {
                case 1: return (1f - d) * (1f - d);
                case 2: return 1f - d;
                case 3: return 1f;
                default: return 0.5f * (1f + (float)Math.Cos(Math.PI * d));
            }
        }

        /// <summary>
        /// Collects the visible texels inside the brush circle per container (kept for the
        /// following PaintTexture call), gives each its brush weight, and returns the sums of their
        /// current colours per channel, adding their number to aveCount.
        /// </summary>
        public void GetBrushPaintInfo(Vector2 centerPt, int brushRadius, bool paintThrough, Vector3 refPaintPt, int brushWeightStyle, float paintWeight,
            ref float aveCount, out float r, out float g, out float b, out float a)
        {
            r = g = b = a = 0f;
            this.pixelPointContainer_insidePaintCirclePixelVerts_table = null;
            if (this.pixelPointContainers == null || brushRadius <= 0)
            {
                return;
            }
            ArrayList usedMaterialList = this.characterHolder.GetUsedMaterialList();
            this.pixelPointContainer_insidePaintCirclePixelVerts_table = new Hashtable();
            foreach (PixelPointContainer ppc in this.pixelPointContainers)
            {
                ArrayList inside = new ArrayList();
                SkinMaterial sm = ppc.paintingTextureIndex > -1 && ppc.paintingTextureIndex < usedMaterialList.Count ? usedMaterialList[ppc.paintingTextureIndex] as SkinMaterial : null;
                int[,] source = sm == null ? null : (sm.dataCompare2 ?? sm.dataCompare);
                foreach (ControlVertsContainer cvc in SearchIncludingScrControlVertsContainers(centerPt, brushRadius, ppc.pixelPtContainers, 2 * brushRadius))
                {
                    foreach (PixelPoint pp in cvc.verts)
                    {
                        if (!pp.visible || pp.projPosition.Z <= 0 || pp.projPosition.Z >= 1)
                        {
                            continue;
                        }
                        float dist = (centerPt - new Vector2(pp.projPosition.X, pp.projPosition.Y)).Length();
                        if (dist < brushRadius)
                        {
                            pp.paintWeight = paintWeight * GetBrushFalloff(dist / brushRadius, brushWeightStyle);
                            inside.Add(pp);
                            if (source != null)
                            {
                                Color c = Color.FromArgb(source[pp.x, pp.y]);
                                r += c.R;
                                g += c.G;
                                b += c.B;
                                a += c.A;
                                aveCount += 1f;
                            }
                        }
                    }
                }
                this.pixelPointContainer_insidePaintCirclePixelVerts_table[ppc] = inside;
            }
        }

        /// <summary>
        /// Average colour of the texels in the square of half size blurSampleRange around pp, read
        /// from dataCompare2; tiled wraps at the texture borders. False when no texel was sampled.
        /// </summary>
        bool SampleColor(PixelPoint pp, int blurLevel, bool tiled, SkinMaterial skinMaterial, out float colorA, out float colorR, out float colorG, out float colorB)
        {
            colorA = colorR = colorG = colorB = 0f;
            int w = skinMaterial.dataCompare2.GetLength(0), h = skinMaterial.dataCompare2.GetLength(1);
            int range = Math.Max(1, (int)(blurSampleRange + 0.5f));
            int count = 0;
            for (int dx = -range; dx <= range; dx++)
            {
                for (int dy = -range; dy <= range; dy++)
                {
                    int x = pp.x + dx, y = pp.y + dy;
                    if (tiled)
                    {
                        x = ((x % w) + w) % w;
                        y = ((y % h) + h) % h;
                    }
                    if (x < 0 || x >= w || y < 0 || y >= h)
                    {
                        continue;
                    }
                    Color c = Color.FromArgb(skinMaterial.dataCompare2[x, y]);
                    colorA += c.A;
                    colorR += c.R;
                    colorG += c.G;
                    colorB += c.B;
                    count++;
                }
            }
            if (count == 0)
            {
                return false;
            }
            colorA /= count;
            colorR /= count;
            colorG /= count;
            colorB /= count;
            return true;
        }

        /// <summary>
        /// Stamps an image onto the painted textures: each visible texel whose screen position
        /// falls inside the image (imageMatrix maps screen pixels to the unit square centred on
        /// the origin) gets a paint with the image colour, its alpha scaled by opacity, on its
        /// material's pixel paint stack. Stamped materials get generalFlag set.
        /// </summary>
        public bool PaintImage(int stackIndex, Color[,] imageData, Matrix imageMatrix, float opacity,
            SkinMaterial.PixelPaintStack.TextrueOperation textrueOperation)
        {
            bool changed = false;
            if (this.pixelPointContainers == null || imageData == null)
            {
                return false;
            }
            if (!this.pixelPointScrPositionsValid)
            {
                UpdatePixelPointsPosition(true);
            }
            ArrayList usedMaterialList = this.characterHolder.GetUsedMaterialList();
            foreach (PixelPointContainer ppc in this.pixelPointContainers)
            {
                SkinMaterial sm = ppc.paintingTextureIndex > -1 && ppc.paintingTextureIndex < usedMaterialList.Count ? usedMaterialList[ppc.paintingTextureIndex] as SkinMaterial : null;
                if (sm == null || sm.dataCompare == null)
                {
                    continue;
                }
                foreach (PixelPoint pp in ppc.pixelPoints)
                {
                    if (!pp.visible || pp.projPosition.Z <= 0 || pp.projPosition.Z >= 1)
                    {
                        continue;
                    }
                    Vector3 imagePt = Vector3.TransformCoordinate(new Vector3(pp.projPosition.X, pp.projPosition.Y, 0f), imageMatrix);
                    if (imagePt.X < -0.5f || imagePt.X > 0.5f || imagePt.Y < -0.5f || imagePt.Y > 0.5f)
                    {
                        continue;
                    }
                    Color c = My3DUtil.SampleColor(imagePt.X + 0.5f, imagePt.Y + 0.5f, imageData);
                    int alpha = Math.Min(255, (int)(c.A * opacity + 0.5f));
                    if (alpha <= 0)
                    {
                        continue;
                    }
                    if (sm.pixelPaintStacks == null)
                    {
                        sm.pixelPaintStacks = new SkinMaterial.PixelPaintStack[sm.dataCompare.GetLength(0), sm.dataCompare.GetLength(1)];
                    }
                    if (sm.pixelPaintStacks[pp.x, pp.y] == null)
                    {
                        sm.pixelPaintStacks[pp.x, pp.y] = new SkinMaterial.PixelPaintStack();
                    }
                    SkinMaterial.PixelPaintStack.PixelPaint paint = new SkinMaterial.PixelPaintStack.PixelPaint();
                    paint.stackIndex = (byte)Math.Min(255, Math.Max(0, stackIndex));
                    paint.a = (byte)alpha;
                    paint.r = c.R;
                    paint.g = c.G;
                    paint.b = c.B;
                    paint.effect = 1f;
                    paint.textrueOperation = textrueOperation;
                    sm.pixelPaintStacks[pp.x, pp.y].pixelPaints.Add(paint);
                    sm.generalFlag = true;
                    sm.painted = true;
                    changed = true;
                }
            }
            return changed;
        }

        #endregion
    }
}
