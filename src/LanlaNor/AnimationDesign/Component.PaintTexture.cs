/*
 * Paints brush strokes into a component's skin textures and builds per-face normal and tangent
 * data for its mesh. PaintTexture takes the mesh pixel points whose screen projections fall inside
 * the brush circle, or a cached list for each container, and keeps those near the cursor ray's
 * depth in world space. For each kept point it computes one ARGB value, by blur, brightening,
 * color or alpha blending, and writes it into every texture of the container's bundle and into the
 * material's dataPaintOn grid. Base colors come from the material's dataCompare grid, or from
 * dataCompare2 for blur, which is refreshed only after a whole blur pass. ComputeFaceNormals
 * rebuilds faceNormalInfos from the mesh index and vertex buffers and can then fill per-corner
 * texture tangents through ComputeFaceTextureTangents, which writes into the array just built.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using D3D = SlimDX.Direct3D9;
using LanlaNor;
using static LanlaNor.My3DUtil;


namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Returns true once any point passes the depth and airbrush tests, even when its mode then
        /// leaves the texel unchanged (a declined blur sample or an out-of-range brightness).
        /// Points in different containers are handled independently, and a failure in one container
        /// is caught so the others are still painted.
        /// </summary>
        public bool PaintTexture(Vector2 centerPt, Vector3 paintPoint, int brushRadius, float weightModifyer, Color targetColor, bool maitainBrightness,
            int targetAlpha, bool paintAlpha, bool paintThrough, int brushWeightStyle, bool isAirBrush, ModelDesigner.AirBrushPattern pattern,
            bool paintBlur, bool useAveColorInCircleForBlur, float colorAIn, float colorRIn, float colorGIn, float colorBIn,
            int blurPattern, bool tiled, int blurLevel, bool blurColorChannels, bool blurAlphaChannel, bool brightening,
            float targetBrightness, bool noBriteDecreasing, bool noBriteIncreasing, ModelDesigner.ColorStamp colorStamp)
        {
            bool hasPaint = false;
            // This runs before the Disabled check, so the field changes even when nothing is
            // painted; blurLevel 2 gives 2.0, and blurLevel 0 gives positive infinity because the
            // division is in floating point.
            blurSampleRange = 4f / (float)blurLevel;
            // Nothing is painted, and false is returned, for a disabled component or one with no
            // pixel point containers.
            if (!Disabled && pixelPointContainers != null && pixelPointContainers.Count > 0)
            {
                // The material list is indexed further down by each container's
                // paintingTextureIndex to find the material that records weights and baseline
                // colors.
                ArrayList usedMaterialList = this.characterHolder.GetUsedMaterialList();
                foreach (PixelPointContainer ppv in pixelPointContainers)
                {
                    // A container needs both its own pixel points and its sub-containers; the
                    // screen-space search below walks only the sub-containers.
                    if (ppv.pixelPoints != null && ppv.pixelPoints.Length > 0 && ppv.pixelPtContainers != null)
                    {
                        // Screen-space square that bounds the brush circle; center (100, 50) with
                        // radius 10 gives a 20 by 20 square from (90, 40).
                        RectangleF rF = new RectangleF(new PointF(centerPt.X - (float)brushRadius, centerPt.Y - (float)brushRadius), new SizeF(2 * brushRadius, 2 * brushRadius));
                        ArrayList targetPixelPoints = new ArrayList();
                        // A cached list of points already known to be inside the paint circle for
                        // this container replaces the screen-space search entirely.
                        if(pixelPointContainer_insidePaintCirclePixelVerts_table != null && pixelPointContainer_insidePaintCirclePixelVerts_table[ppv]!=null)
                        {
                            targetPixelPoints = (ArrayList)pixelPointContainer_insidePaintCirclePixelVerts_table[ppv];
                        }
                        else
                        {
                            // Coarse pass that narrows the search to the sub-containers near the
                            // brush before the points are tested one by one.
                            ArrayList targetControlVertsContainers = SearchIncludingScrControlVertsContainers(centerPt, brushRadius, ppv.pixelPtContainers, 2 * brushRadius);

                            if (targetControlVertsContainers != null)
                            {
                                foreach (ControlVertsContainer cvc in targetControlVertsContainers)
                                {
                                    if (cvc.verts != null)
                                    {
                                        foreach (PixelPoint pp in cvc.verts)
                                        {
                                            // A point must be visible, have a projected depth
                                            // strictly between 0 and 1, and round into the
                                            // bounding square; adding 0.5 before the int cast
                                            // rounds positive coordinates to nearest, so 93.6
                                            // becomes 94.
                                            if (pp.visible && pp.projPosition.Z > 0 && pp.projPosition.Z < 1 && rF.Contains((int)(pp.projPosition.X + 0.5f), (int)(pp.projPosition.Y + 0.5f)))
                                            {
                                                Vector2 vectorPaintTo = new Vector2(centerPt.X, centerPt.Y) - new Vector2(pp.projPosition.X, pp.projPosition.Y);
                                                // The circle test is strict, so a point exactly on
                                                // the rim is left out; with radius 10 an offset of
                                                // (6, 8) has length 10 and is skipped.
                                                if (vectorPaintTo.Length() < brushRadius)
                                                {
                                                    targetPixelPoints.Add(pp);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Containers with no point under the brush skip the ray and texture work,
                        // and no texture data is read for them.
                        if (targetPixelPoints.Count > 0)
                        {
                            // The active view supplies the cursor ray and the projection type used
                            // to size the depth tolerance.
                            var present = ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget;
                            Vector3 paintPoint_In_World_Position = new Vector3();
                            Vector3 paintDir_In_World_Direction = new Vector3();
                            // The cursor position is turned into a world-space point and
                            // direction; the direction is the axis along which each point's depth
                            // from the paint plane is measured.
                            present.cursorClerk.GetCursorPtAndDirInWorldSpace(centerPt.X, centerPt.Y, out paintPoint_In_World_Position, out paintDir_In_World_Direction);
                            // Paint-through moves the reference plane to the cursor point and, in
                            // the depth test below, accepts every depth, so hidden surfaces behind
                            // the brush are painted too.
                            if (paintThrough)
                            {
                                paintPoint = paintPoint_In_World_Position;
                            }

                            // World-space depth window a point must fall within, derived from the
                            // brush radius so larger brushes accept deeper points.
                            float paintTolerance;
                            if (present.orthographicView)
                            {
                                // In orthographic views one screen radius maps to a fixed world
                                // length, whatever the depth.
                                paintTolerance = present.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(brushRadius, 0)).Length();
                            }
                            else
                            {
                                // In perspective the world size of a screen radius grows with
                                // distance, so the mapped length is scaled by target distance over
                                // center distance; a mapped 0.5 with distances 20 and 10 gives a
                                // tolerance of 1.0.
                                float screenPtToCenterLength = present.cursorClerk.GetScreenCenterPtToEyeLength();
                                float targetPtToScreenLength = present.cursorClerk.GetWorldPtToEyeScreenDistance(paintPoint);
                                paintTolerance = present.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(brushRadius, 0)).Length()
                                    * targetPtToScreenLength / screenPtToCenterLength;
                            }

                            // Texture size is used both to flatten (x, y) into the color arrays
                            // and to wrap neighbor coordinates when tiled.
                            int width = ppv.textureWidth;
                            int height = ppv.textureHeight;
                            // Each divisor turns a channel difference of 0 to 255 into a 0 to 1
                            // scale; a difference of 51 becomes 0.2.
                            float divCapA = 255;
                            float divCapR = 255;
                            float divCapG = 255;
                            float divCapB = 255;
                            try
                            {
                                // One color array per texture in the bundle; every array receives
                                // the same value, so all textures of the bundle stay in step.
                                ArrayList colorIntArrays = new ArrayList();
                                foreach (Texture texture in ppv.paintingTextureBundle.textures)
                                {
                                    colorIntArrays.Add(My3DUtil.GetColorIntArrayFromTexture(texture));
                                }

                                if (true)
                                {
                                    // A material that is not a SkinMaterial, or an index past the
                                    // list, throws here and lands in the catch below, which
                                    // unlocks the textures.
                                    SkinMaterial skinMaterial = (SkinMaterial)usedMaterialList[ppv.paintingTextureIndex];


                                    foreach (PixelPoint pp in targetPixelPoints)
                                    {
                                        // Point positions are in model space and are moved into
                                        // world space with the frame's combined transform so they
                                        // can be compared with the world-space paint point.
                                        Vector3 pp_World_Position = Vector3.TransformCoordinate(pp.position, this.frame.CombinedTransformationMatrix);
                                        // The offset from the paint point is projected onto the
                                        // cursor direction and taken as an absolute value, giving
                                        // the point's depth distance from the plane through
                                        // paintPoint in front or behind.
                                        float distance = System.Math.Abs(Vector3.Dot(pp_World_Position - paintPoint, paintDir_In_World_Direction));
                                        if ((distance < paintTolerance || paintThrough) && distance > -0.1f * paintTolerance)
                                        {
                                            bool targetAble = true;
                                            if (isAirBrush)
                                            {
                                                // Airbrush coordinates are measured from the
                                                // top-left corner of the brush square; with radius
                                                // 10, center X 100 and point X 93.2, (int)(-6.3) is
                                                // -6, plus 10 gives column 4.
                                                int x = (int)(pp.projPosition.X - centerPt.X + 0.5f) + brushRadius;
                                                int y = (int)(pp.projPosition.Y - centerPt.Y + 0.5f) + brushRadius;

                                                // Points that map outside the pattern grid stay
                                                // paintable; only cells inside the grid can switch a
                                                // point off.
                                                if (x > -1 && x < pattern.size && y > -1 && y < pattern.size)
                                                {
                                                    targetAble = pattern.states[x, y];
                                                }
                                            }

                                            if (targetAble)
                                            {
                                                // Both material flags are raised as soon as a point
                                                // qualifies, before the mode decides what color, if
                                                // any, to write.
                                                hasPaint = true;
                                                skinMaterial.painted = true;
                                                skinMaterial.paintedLately = true;
                                                float weightScale = weightModifyer;

                                                // The blend factor is the point's own paintWeight.
                                                weightScale = pp.paintWeight;

                                                if (!paintBlur)
                                                {
                                                    // Outside blur, weight accumulates in the material
                                                    // and is capped at 1; a stored 0.7 plus 0.5 becomes
                                                    // 1.0. Since the color modes always blend from the
                                                    // dataCompare baseline with this growing weight,
                                                    // repeated passes move toward the target rather than
                                                    // compounding.
                                                    weightScale = Math.Min(1f, skinMaterial.dataWeight[pp.x, pp.y] + weightScale);
                                                    skinMaterial.dataWeight[pp.x, pp.y] = weightScale;
                                                }

                                                bool paintOn = false;
                                                if (paintBlur)
                                                {
                                                    // Blur reads its base from dataCompare2, which holds
                                                    // the result of the previous blur pass, not of
                                                    // points already changed in this one.
                                                    Color targetBackColor = Color.FromArgb(skinMaterial.dataCompare2[pp.x, pp.y]);
                                                    float colorIntA, colorIntR, colorIntG, colorIntB;
                                                    // A caller-supplied average color blurs every point
                                                    // toward one color; otherwise each point is sampled
                                                    // on its own and SampleColor may decline, leaving
                                                    // the texel untouched.
                                                    if (useAveColorInCircleForBlur)
                                                    {
                                                        colorIntA = colorAIn;
                                                        colorIntR = colorRIn;
                                                        colorIntG = colorGIn;
                                                        colorIntB = colorBIn;
                                                        paintOn = true;
                                                    }
                                                    else
                                                    {
                                                        paintOn = SampleColor(pp, blurLevel, tiled, skinMaterial, out colorIntA, out colorIntR, out colorIntG, out colorIntB);
                                                    }

                                                    if (paintOn)
                                                    {
                                                        float endA, endR, endG, endB;
                                                        // A nonzero pattern makes the blur edge-aware: the
                                                        // blend factor for each channel is scaled by the
                                                        // largest difference between the texel and its
                                                        // neighbors, so flat areas barely change and strong
                                                        // edges are smoothed most.
                                                        if (blurPattern != 0)
                                                        {
                                                            float differenceDA = 0;
                                                            float differenceDR = 0;
                                                            float differenceDG = 0;
                                                            float differenceDB = 0;
                                                            int pxPosX = pp.x;
                                                            int pyPosY = pp.y;
                                                            // The window spans offsets from -blurLevel to
                                                            // -blurLevel + 2 on each axis; with blurLevel 1 that
                                                            // is the 3 by 3 block centered on the texel.
                                                            int range = 3;

                                                            for (int x = 0; x < range; x++)
                                                            {
                                                                int px = pxPosX - blurLevel + x;
                                                                // In C# the remainder keeps the sign of the
                                                                // dividend, so width 256 and px -3 give -3 % 256 =
                                                                // -3 and 256 - 3 = 253; px -256 gives 256, which the
                                                                // next check wraps to 0, so this order of checks
                                                                // matters.
                                                                if (px < 0 && tiled)
                                                                {
                                                                    px = width + px % width;
                                                                }

                                                                if (px > (width - 1) && tiled)
                                                                {
                                                                    px %= width;
                                                                }

                                                                // When not tiled, columns outside the texture are
                                                                // skipped rather than clamped, so edge texels
                                                                // compare against fewer neighbors.
                                                                if (px > -1 && px < width)
                                                                {
                                                                    for (int y = 0; y < range; y++)
                                                                    {
                                                                        int py = pyPosY - blurLevel + y;
                                                                        if (py < 0 && tiled)
                                                                        {
                                                                            py = height + py % height;
                                                                        }

                                                                        if (py > (height - 1) && tiled)
                                                                        {
                                                                            py %= height;
                                                                        }
                                                                        if (py > -1 && py < height)
                                                                        {
                                                                            // The center texel is excluded because its
                                                                            // difference from itself is always zero.
                                                                            if (px != pxPosX || py != pyPosY)
                                                                            {
                                                                                Color SampleColor = Color.FromArgb(skinMaterial.dataCompare2[px, py]);
                                                                                float dA = Math.Abs(targetBackColor.A - SampleColor.A);
                                                                                float dR = Math.Abs(targetBackColor.R - SampleColor.R);
                                                                                float dG = Math.Abs(targetBackColor.G - SampleColor.G);
                                                                                float dB = Math.Abs(targetBackColor.B - SampleColor.B);
                                                                                // Each channel keeps its own maximum, so a sharp
                                                                                // edge in one channel does not force a blur in the
                                                                                // others.
                                                                                if (differenceDA < dA) differenceDA = dA;
                                                                                if (differenceDR < dR) differenceDR = dR;
                                                                                if (differenceDG < dG) differenceDG = dG;
                                                                                if (differenceDB < dB) differenceDB = dB;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            // Pattern 1 scales the factor linearly with the
                                                            // difference; any other nonzero pattern squares it.
                                                            // Difference 51 gives 0.2, and weight 0.5 then gives
                                                            // 0.1 linear or 0.02 squared, so the result is 0.9
                                                            // times the base plus 0.1 times the sample.
                                                            if (blurPattern == 1)
                                                            {
                                                                // Both flags set blends all four channels; color
                                                                // only keeps the base alpha; any other combination,
                                                                // including neither flag, blends alpha only.
                                                                if (blurColorChannels && blurAlphaChannel)
                                                                {
                                                                    float alphaChangeScale = divCapA > 0.001f ? differenceDA / divCapA : 0f;
                                                                    float factorA = weightScale * alphaChangeScale;
                                                                    endA = (1f - factorA) * targetBackColor.A + factorA * colorIntA;
                                                                    float redChangeScale = divCapR > 0.001f ? differenceDR / divCapR : 0f;
                                                                    float factorR = weightScale * redChangeScale;
                                                                    endR = (1f - factorR) * targetBackColor.R + factorR * colorIntR;
                                                                    float greenChangeScale = divCapG > 0.001f ? differenceDG / divCapG : 0f;
                                                                    float factorG = weightScale * greenChangeScale;
                                                                    endG = (1f - factorG) * targetBackColor.G + factorG * colorIntG;
                                                                    float blueChangeScale = divCapB > 0.001f ? differenceDB / divCapB : 0f;
                                                                    float factorB = weightScale * blueChangeScale;
                                                                    endB = (1f - factorB) * targetBackColor.B + factorB * colorIntB;
                                                                }
                                                                else if (blurColorChannels)
                                                                {
                                                                    // Alpha is carried over unchanged when only color
                                                                    // channels are blurred.
                                                                    endA = targetBackColor.A;
                                                                    float redChangeScale = divCapR > 0.001f ? differenceDR / divCapR : 0f;
                                                                    float factorR = weightScale * redChangeScale;
                                                                    endR = (1f - factorR) * targetBackColor.R + factorR * colorIntR;
                                                                    float greenChangeScale = divCapG > 0.001f ? differenceDG / divCapG : 0f;
                                                                    float factorG = weightScale * greenChangeScale;
                                                                    endG = (1f - factorG) * targetBackColor.G + factorG * colorIntG;
                                                                    float blueChangeScale = divCapB > 0.001f ? differenceDB / divCapB : 0f;
                                                                    float factorB = weightScale * blueChangeScale;
                                                                    endB = (1f - factorB) * targetBackColor.B + factorB * colorIntB;
                                                                }
                                                                else
                                                                {
                                                                    float alphaChangeScale = divCapA > 0.001f ? differenceDA / divCapA : 0f;
                                                                    float factorA = weightScale * alphaChangeScale;
                                                                    endA = (1f - factorA) * targetBackColor.A + factorA * colorIntA;
                                                                    // Color channels are carried over unchanged in the
                                                                    // alpha-only case.
                                                                    endR = targetBackColor.R;
                                                                    endG = targetBackColor.G;
                                                                    endB = targetBackColor.B;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Squared scaling: small neighbor differences shrink
                                                                // much faster than large ones, so only pronounced
                                                                // edges are noticeably softened.
                                                                if (blurColorChannels && blurAlphaChannel)
                                                                {
                                                                    float alphaChangeScale = divCapA > 0.001f ? differenceDA / divCapA : 0f;
                                                                    float factorA = weightScale * alphaChangeScale * alphaChangeScale;
                                                                    endA = (1f - factorA) * targetBackColor.A + factorA * colorIntA;
                                                                    float redChangeScale = divCapR > 0.001f ? differenceDR / divCapR : 0f;
                                                                    float factorR = weightScale * redChangeScale * redChangeScale;
                                                                    endR = (1f - factorR) * targetBackColor.R + factorR * colorIntR;
                                                                    float greenChangeScale = divCapG > 0.001f ? differenceDG / divCapG : 0f;
                                                                    float factorG = weightScale * greenChangeScale * greenChangeScale;
                                                                    endG = (1f - factorG) * targetBackColor.G + factorG * colorIntG;
                                                                    float blueChangeScale = divCapB > 0.001f ? differenceDB / divCapB : 0f;
                                                                    float factorB = weightScale * blueChangeScale * blueChangeScale;
                                                                    endB = (1f - factorB) * targetBackColor.B + factorB * colorIntB;
                                                                }
                                                                else if (blurColorChannels)
                                                                {
                                                                    endA = targetBackColor.A;
                                                                    float redChangeScale = divCapR > 0.001f ? differenceDR / divCapR : 0f;
                                                                    float factorR = weightScale * redChangeScale * redChangeScale;
                                                                    endR = (1f - factorR) * targetBackColor.R + factorR * colorIntR;
                                                                    float greenChangeScale = divCapG > 0.001f ? differenceDG / divCapG : 0f;
                                                                    float factorG = weightScale * greenChangeScale * greenChangeScale;
                                                                    endG = (1f - factorG) * targetBackColor.G + factorG * colorIntG;
                                                                    float blueChangeScale = divCapB > 0.001f ? differenceDB / divCapB : 0f;
                                                                    float factorB = weightScale * blueChangeScale * blueChangeScale;
                                                                    endB = (1f - factorB) * targetBackColor.B + factorB * colorIntB;
                                                                }
                                                                else
                                                                {
                                                                    float alphaChangeScale = divCapA > 0.001f ? differenceDA / divCapA : 0f;
                                                                    float factorA = weightScale * alphaChangeScale * alphaChangeScale;
                                                                    endA = (1f - factorA) * targetBackColor.A + factorA * colorIntA;
                                                                    endR = targetBackColor.R;
                                                                    endG = targetBackColor.G;
                                                                    endB = targetBackColor.B;
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Pattern 0 is a plain blend of every channel toward
                                                            // the sampled color by the point's weight; the
                                                            // channel flags below still decide which channels
                                                            // are kept.
                                                            endA = (1f - weightScale) * targetBackColor.A + weightScale * colorIntA;
                                                            endR = (1f - weightScale) * targetBackColor.R + weightScale * colorIntR;
                                                            endG = (1f - weightScale) * targetBackColor.G + weightScale * colorIntG;
                                                            endB = (1f - weightScale) * targetBackColor.B + weightScale * colorIntB;
                                                        }

                                                        int finalA, finalR, finalG, finalB;
                                                        // Adding 0.5 before the cast rounds to nearest and
                                                        // the result is capped at 255; channels outside the
                                                        // chosen set take the base value directly.
                                                        if (blurColorChannels && blurAlphaChannel)
                                                        {
                                                            finalA = Math.Min(255, (int)(endA + 0.5f));
                                                            finalR = Math.Min(255, (int)(endR + 0.5f));
                                                            finalG = Math.Min(255, (int)(endG + 0.5f));
                                                            finalB = Math.Min(255, (int)(endB + 0.5f));
                                                        }
                                                        else if (blurColorChannels)
                                                        {
                                                            finalA = targetBackColor.A;
                                                            finalR = Math.Min(255, (int)(endR + 0.5f));
                                                            finalG = Math.Min(255, (int)(endG + 0.5f));
                                                            finalB = Math.Min(255, (int)(endB + 0.5f));
                                                        }
                                                        else
                                                        {
                                                            finalA = Math.Min(255, (int)(endA + 0.5f));
                                                            finalR = targetBackColor.R;
                                                            finalG = targetBackColor.G;
                                                            finalB = targetBackColor.B;
                                                        }

                                                        // The packed ARGB int is the form stored in both the
                                                        // texture arrays and dataPaintOn.
                                                        Color combineColor = Color.FromArgb(finalA, finalR, finalG, finalB);
                                                        int paintColor = combineColor.ToArgb();

                                                        // The brightness guards apply only when color
                                                        // channels are blurred, since alpha has no bearing
                                                        // on brightness.
                                                        if ((noBriteDecreasing || noBriteIncreasing) && blurColorChannels)
                                                        {
                                                            // The three-argument FromArgb gives full alpha, so
                                                            // only RGB feeds the brightness comparison with the
                                                            // base.
                                                            Color unModifiedColor = Color.FromArgb(finalR, finalG, finalB);
                                                            float briteness = targetBackColor.GetBrightness();
                                                            float briteness2 = (unModifiedColor).GetBrightness();
                                                            // A blend that would darken under noBriteDecreasing,
                                                            // or brighten under noBriteIncreasing, is pulled
                                                            // back to the base brightness; the blended alpha is
                                                            // kept.
                                                            if ((noBriteDecreasing && briteness2 < briteness) || (noBriteIncreasing && briteness2 > briteness))
                                                            {
                                                                Color tunedModifiedColor = GetLinearColorByBrightness(GetTuningPointColor(unModifiedColor), briteness);
                                                                combineColor = Color.FromArgb(finalA, tunedModifiedColor);
                                                                paintColor = combineColor.ToArgb();
                                                            }
                                                        }

                                                        // Arrays are row-major, so with width 256 the texel
                                                        // (10, 3) lands at index 3 * 256 + 10 = 778.
                                                        foreach (int[] colorIntArray in colorIntArrays)
                                                        {
                                                            colorIntArray[pp.y * width + pp.x] = paintColor;
                                                        }
                                                        // dataPaintOn receives the same value as the
                                                        // textures; after a blur pass it is copied into
                                                        // dataCompare2.
                                                        skinMaterial.dataPaintOn[pp.x, pp.y] = paintColor;
                                                    }
                                                }
                                                else if (brightening)
                                                {
                                                    // Brightening starts from the baseline color, so the
                                                    // same stroke applied again gives the same result
                                                    // while the weight is unchanged.
                                                    Color baseColor = Color.FromArgb(skinMaterial.dataCompare[pp.x, pp.y]);
                                                    float baseBrightness = baseColor.GetBrightness();
                                                    // A texel already at the target brightness is left
                                                    // alone, and nothing is written for it.
                                                    if (baseBrightness != targetBrightness)
                                                    {
                                                        bool inRange = true;
                                                        // noBriteDecreasing forbids moving a brighter texel
                                                        // down toward the target; noBriteIncreasing forbids
                                                        // moving a darker one up.
                                                        if (noBriteDecreasing && baseBrightness > targetBrightness)
                                                        {
                                                            inRange = false;
                                                        }
                                                        if (noBriteIncreasing && baseBrightness < targetBrightness)
                                                        {
                                                            inRange = false;
                                                        }
                                                        if (inRange)
                                                        {
                                                            // Brightness is blended by weight; base 0.4, target
                                                            // 0.8 and weight 0.25 give 0.25 * 0.8 + 0.75 * 0.4 =
                                                            // 0.5.
                                                            float targetFinalBrightness = weightScale * targetBrightness + (1f - weightScale) * baseBrightness;
                                                            Color targetFinalColor = GetLinearColorByBrightness(GetTuningPointColor(baseColor), targetFinalBrightness);
                                                            // The hue from GetTuningPointColor is rebuilt at the
                                                            // new brightness, and the base alpha is restored on
                                                            // top of it.
                                                            var paintColor = Color.FromArgb(baseColor.A, targetFinalColor);
                                                            var paintColorInt = paintColor.ToArgb();
                                                            foreach (int[] colorIntArray in colorIntArrays)
                                                            {
                                                                colorIntArray[pp.y * width + pp.x] = paintColorInt;
                                                            }
                                                            skinMaterial.dataPaintOn[pp.x, pp.y] = paintColorInt;
                                                        }
                                                    }
                                                }
                                                else if (!paintAlpha)
                                                {
                                                    // With a stamp, the color comes from the stamp image
                                                    // at the point's relative position inside the brush
                                                    // square; center X 100, radius 10 and point X 105
                                                    // give (105 - 90) / 20 = 0.75. The parameter
                                                    // targetColor is overwritten for each point.
                                                    if (colorStamp != null)
                                                    {
                                                        float relativPositionX = (pp.projPosition.X - (centerPt.X - brushRadius)) / (2f * brushRadius);
                                                        float relativPositionY = (pp.projPosition.Y - (centerPt.Y - brushRadius)) / (2f * brushRadius);
                                                        targetColor = My3DUtil.SampleColor(relativPositionX, relativPositionY, colorStamp.colors);
                                                    }
                                                    Color paintColorResult = Color.FromArgb(skinMaterial.dataCompare[pp.x, pp.y]);
                                                    // The target RGB is given the baseline alpha before
                                                    // blending, so color painting changes only RGB and
                                                    // leaves transparency as it was.
                                                    Color paintColor = ColorOperator.Lerp(paintColorResult,
                                                        Color.FromArgb((int)paintColorResult.A, targetColor), weightScale);

                                                    int intColor = paintColor.ToArgb();
                                                    // Maintaining brightness replaces the blended
                                                    // color's brightness with the baseline's, so only
                                                    // hue and saturation change.
                                                    if (maitainBrightness)
                                                    {
                                                        float briteness = paintColorResult.GetBrightness();
                                                        Color adjustBrightneddColor = GetLinearColorByBrightness(GetTuningPointColor(Color.FromArgb(intColor)), briteness);
                                                        paintColor = Color.FromArgb((int)paintColorResult.A, adjustBrightneddColor);
                                                        intColor = paintColor.ToArgb();
                                                    }

                                                    foreach (int[] colorIntArray in colorIntArrays)
                                                    {
                                                        colorIntArray[pp.y * width + pp.x] = intColor;
                                                    }
                                                    skinMaterial.dataPaintOn[pp.x, pp.y] = intColor;
                                                }
                                                else
                                                {
                                                    // Alpha painting blends only alpha toward
                                                    // targetAlpha and keeps RGB; base alpha 100, target
                                                    // 200 and weight 0.5 give 150 + 0.5, cast to 150.
                                                    Color bkColor = Color.FromArgb(skinMaterial.dataCompare[pp.x, pp.y]);
                                                    int A = Math.Min(255, (int)((1f - weightScale) * bkColor.A + weightScale * targetAlpha + 0.5f));
                                                    // The lower clamp covers a negative targetAlpha,
                                                    // which the blend can carry below zero.
                                                    A = Math.Max(0, A);
                                                    Color paintColor = Color.FromArgb(A, (int)bkColor.R, (int)bkColor.G, (int)bkColor.B);
                                                    int paintColorInt = paintColor.ToArgb();
                                                    foreach (int[] colorIntArray in colorIntArrays)
                                                    {
                                                        colorIntArray[pp.y * width + pp.x] = paintColorInt;
                                                    }
                                                    skinMaterial.dataPaintOn[pp.x, pp.y] = paintColorInt;
                                                }



                                            }


                                        }
                                    }

                                    // Textures are unlocked once every point of the container has
                                    // been written, so all the writes land together.
                                    if (colorIntArrays.Count > 0)
                                    {
                                        foreach (Texture texture in ppv.paintingTextureBundle.textures)
                                        {
                                            texture.UnlockRectangle(0);
                                        }
                                    }


                                    // dataCompare2 is refreshed only after the whole pass, so
                                    // every point in this stroke sampled its neighbors' previous
                                    // values and the next stroke blurs from this result.
                                    if (paintBlur)
                                    {
                                        foreach (PixelPoint pp in targetPixelPoints)
                                        {
                                            skinMaterial.dataCompare2[pp.x, pp.y] = skinMaterial.dataPaintOn[pp.x, pp.y];
                                        }
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                // Errors are shown only in debug mode; otherwise they are
                                // swallowed and painting goes on with the next container.
                                if (AbstractGraphicWindow.DebugingStatic)
                                {
                                    MessageBox.Show(err.ToString());
                                }
                                // The textures are unlocked on the error path as well; any failure
                                // while unlocking is ignored so the loop can continue.
                                try
                                {
                                    foreach (Texture texture in ppv.paintingTextureBundle.textures)
                                    {
                                        texture.UnlockRectangle(0);
                                    }
                                }
                                catch 
                                { 
                                }
                            }
                        }
                    }
                }
            }

            // Also true when points qualified in one container even if a later container threw.
            return hasPaint;
        }

        /// <summary>
        /// Rebuilds faceNormalInfos for the mesh from scratch; it is cleared first, so it stays
        /// null when the frame has no mesh container, no index buffer or no matching vertex format.
        /// </summary>
        public void ComputeFaceNormals(bool includingTextureTangent)
        {
            this.faceNormalInfos = null;
            // A null mesh container casts to null without an exception and skips all the work.
            MeshContainerDerived meshContainer = (MeshContainerDerived)this.frame.MeshContainer;

            if (meshContainer != null)
            {
                int[] faceIndices = null;
                // 16-bit indices are widened to int so the code below handles one index type; a
                // short buffer takes precedence over an int buffer.
                if (meshContainer.faceIndicesShort != null)
                {
                    faceIndices = new int[meshContainer.faceIndicesShort.Length];
                    for (int i = 0; i < faceIndices.Length; i++)
                    {
                        faceIndices[i] = meshContainer.faceIndicesShort[i];
                    }
                }
                else if (meshContainer.faceIndicesInt != null)
                {
                    faceIndices = new int[meshContainer.faceIndicesInt.Length];
                    for (int i = 0; i < faceIndices.Length; i++)
                    {
                        faceIndices[i] = meshContainer.faceIndicesInt[i];
                    }
                }

                // A mesh with fewer than one triangle (3 indices) is skipped as well and leaves
                // faceNormalInfos null.
                if (faceIndices != null && faceIndices.Length >= 3)
                {
                    Vector3[] vertPosition = null;
                    Vector3[] vertNormals = null;
                    Vector3[] vertColor = null;
                    float[] u = null;
                    float[] v = null;

                    // Vertex formats are tried in this order and the first non-null buffer wins;
                    // every branch takes positions from the geometry info through vertexIndexMap
                    // rather than from the buffer.
                    if (meshContainer.vertsPositionNormalTextured != null)
                    {
                        vertPosition = new Vector3[meshContainer.vertsPositionNormalTextured.Length];
                        vertNormals = new Vector3[meshContainer.vertsPositionNormalTextured.Length];
                        vertColor = new Vector3[meshContainer.vertsPositionNormalTextured.Length];
                        u = new float[meshContainer.vertsPositionNormalTextured.Length];
                        v = new float[meshContainer.vertsPositionNormalTextured.Length];

                        for (int i = 0; i < meshContainer.vertsPositionNormalTextured.Length; i++)
                        {
                            // vertexIndexMap maps a mesh vertex to its modeling vertex, so split
                            // copies of one vertex share the edited position.
                            vertPosition[i] = this.ar_VertexGeometryInfos[this.vertexIndexMap[i]].vPos_XXX;
                            vertNormals[i] = meshContainer.vertsPositionNormalTextured[i].Normal;
                            u[i] = meshContainer.vertsPositionNormalTextured[i].Tu;
                            v[i] = meshContainer.vertsPositionNormalTextured[i].Tv;
                        }
                    }
                    else if (meshContainer.vertsPositionNormalColoredTextured != null)
                    {
                        vertPosition = new Vector3[meshContainer.vertsPositionNormalColoredTextured.Length];
                        vertNormals = new Vector3[meshContainer.vertsPositionNormalColoredTextured.Length];
                        vertColor = new Vector3[meshContainer.vertsPositionNormalColoredTextured.Length];
                        u = new float[meshContainer.vertsPositionNormalColoredTextured.Length];
                        v = new float[meshContainer.vertsPositionNormalColoredTextured.Length];

                        for (int i = 0; i < meshContainer.vertsPositionNormalColoredTextured.Length; i++)
                        {
                            vertPosition[i] = this.ar_VertexGeometryInfos[this.vertexIndexMap[i]].vPos_XXX;
                            vertNormals[i] = meshContainer.vertsPositionNormalColoredTextured[i].GetNormal();
                            u[i] = meshContainer.vertsPositionNormalColoredTextured[i].Tu;
                            v[i] = meshContainer.vertsPositionNormalColoredTextured[i].Tv;
                        }
                    }
                    else if (meshContainer.vertsPositionNormal != null)
                    {
                        // Formats without texture coordinates leave u and v null, and the face
                        // records then keep their default UV values.
                        vertPosition = new Vector3[meshContainer.vertsPositionNormal.Length];
                        vertNormals = new Vector3[meshContainer.vertsPositionNormal.Length];
                        vertColor = new Vector3[meshContainer.vertsPositionNormal.Length];
                        for (int i = 0; i < meshContainer.vertsPositionNormal.Length; i++)
                        {
                            vertPosition[i] = this.ar_VertexGeometryInfos[this.vertexIndexMap[i]].vPos_XXX;
                            vertNormals[i] = meshContainer.vertsPositionNormal[i].Normal;
                        }
                    }
                    else if (meshContainer.vertsPositionNormalColored != null)
                    {
                        vertPosition = new Vector3[meshContainer.vertsPositionNormalColored.Length];
                        vertNormals = new Vector3[meshContainer.vertsPositionNormalColored.Length];
                        vertColor = new Vector3[meshContainer.vertsPositionNormalColored.Length];
                        for (int i = 0; i < meshContainer.vertsPositionNormalColored.Length; i++)
                        {
                            vertPosition[i] = this.ar_VertexGeometryInfos[this.vertexIndexMap[i]].vPos_XXX;
                            vertNormals[i] = meshContainer.vertsPositionNormalColored[i].Normal;
                        }
                    }

                    // Vertex colors are stored as R, G, B floats from 0 to 255; mesh vertices
                    // whose map value is out of range keep the zero vector.
                    if (this.vertexIndexMap != null)
                    {
                        for (int i = 0; i < vertColor.Length; i++)
                        {
                            if (i < this.vertexIndexMap.Length && this.vertexIndexMap[i] > -1 && this.vertexIndexMap[i] < this.totalNumVertexs)
                            {
                                Vertex vert = (Vertex)this.ar_Vertexs[this.vertexIndexMap[i]];
                                // The color is found through the vertex object's own array index
                                // rather than through the map value directly.
                                Color color = Color.FromArgb(this.ar_VertexGeometryInfos[vert.vertexIndexInArray].vertexColor);
                                vertColor[i] = new Vector3((float)color.R, (float)color.G, (float)color.B);
                            }
                        }
                    }

                    // Integer division ignores a trailing partial triangle; 10 indices give 3
                    // faces.
                    if (vertPosition != null && vertPosition.Length > 0)
                    {
                        int numFace = faceIndices.Length / 3;
                        this.faceNormalInfos = new FaceNormalInfo[numFace];
                        for (int i = 0; i < numFace; i++)
                        {
                            int ptIndex0 = faceIndices[3 * i + 0];
                            int ptIndex1 = faceIndices[3 * i + 1];
                            int ptIndex2 = faceIndices[3 * i + 2];
                            Vector3 pt0 = vertPosition[ptIndex0];
                            Vector3 pt1 = vertPosition[ptIndex1];
                            Vector3 pt2 = vertPosition[ptIndex2];
                            // The face normal follows the winding order (p1 - p0) x (p2 - p0); it
                            // is moved to world space with TransformNormal, which ignores
                            // translation, and then normalized.
                            Vector3 faceNormal = Vector3.Cross(pt1 - pt0, pt2 - pt0);
                            faceNormal = Vector3.TransformNormal(faceNormal, this.frame.CombinedTransformationMatrix);
                            faceNormal = My3DUtil.NormalizeVector3(faceNormal);
                            this.faceNormalInfos[i] = new FaceNormalInfo();
                            this.faceNormalInfos[i].normal = faceNormal;
                            // Only the face normal is in world space; the stored corner positions,
                            // normals and colors are kept as they came from the buffers.
                            this.faceNormalInfos[i].vPos1 = vertPosition[ptIndex0];
                            this.faceNormalInfos[i].vPos2 = vertPosition[ptIndex1];
                            this.faceNormalInfos[i].vPos3 = vertPosition[ptIndex2];
                            this.faceNormalInfos[i].normal1 = vertNormals[ptIndex0];
                            this.faceNormalInfos[i].normal2 = vertNormals[ptIndex1];
                            this.faceNormalInfos[i].normal3 = vertNormals[ptIndex2];

                            this.faceNormalInfos[i].vertColor1 = vertColor[ptIndex0];
                            this.faceNormalInfos[i].vertColor2 = vertColor[ptIndex1];
                            this.faceNormalInfos[i].vertColor3 = vertColor[ptIndex2];

                            if (u != null && v != null)
                            {
                                this.faceNormalInfos[i].u1 = u[ptIndex0];
                                this.faceNormalInfos[i].u2 = u[ptIndex1];
                                this.faceNormalInfos[i].u3 = u[ptIndex2];
                                this.faceNormalInfos[i].v1 = v[ptIndex0];
                                this.faceNormalInfos[i].v2 = v[ptIndex1];
                                this.faceNormalInfos[i].v3 = v[ptIndex2];
                            }
                        }

                        // Tangents are attached per polygon corner, which needs the link from each
                        // modeling polygon to the mesh triangles it was split into.
                        if (includingTextureTangent)
                        {
                            // A polygon with k vertices is stored as k - 2 mesh triangles, so a
                            // quad has j of 0 and 1.
                            for (int i = 0; i < this.ar_Polys.Length; i++)
                            {
                                for (int j = 0; j < this.ar_PolyVertexInfos[i].numVertexs_XXX - 2; j++)
                                {
                                    int meshFaceIndex = -1;

                                    // The first two triangle indices sit in their own fields;
                                    // later ones are in the extended array, starting at j = 2.
                                    switch (j)
                                    {
                                        case 0:
                                            meshFaceIndex = this.ar_BasePolygonModelingAidInfos[i].meshFaceIndices0;
                                            break;
                                        case 1:
                                            meshFaceIndex = this.ar_BasePolygonModelingAidInfos[i].meshFaceIndices1;
                                            break;
                                        default:
                                            meshFaceIndex = this.ar_BasePolygonModelingAidInfos[i].meshFaceIndicesExtended[j - 2];
                                            break;
                                    }

                                    // Triangle indices past the rebuilt array are skipped so a
                                    // stale polygon link cannot index beyond faceNormalInfos.
                                    if (meshFaceIndex < this.faceNormalInfos.Length)
                                    {
                                        for (int k = 0; k < 3; k++)
                                        {
                                            // Each corner of the triangle is traced back through
                                            // vertexIndexMap to its modeling vertex ID.
                                            int currentIndex = faceIndices[3 * meshFaceIndex + k];
                                            int vertexID = this.vertexIndexMap[currentIndex];

                                            if (vertexID < this.totalNumVertexs)
                                            {
                                                // The polygon's vertex slots are searched for that
                                                // ID; slots 0 to 3 are fields and the rest are in
                                                // the extended array, starting at m = 4.
                                                for (int m = 0; m < this.ar_PolyVertexInfos[i].numVertexs_XXX; m++)
                                                {
                                                    int vertexIndex;
                                                    switch (m)
                                                    {
                                                        case 0:
                                                            vertexIndex = this.ar_PolyVertexInfos[i].vertex0;
                                                            break;
                                                        case 1:
                                                            vertexIndex = this.ar_PolyVertexInfos[i].vertex1;
                                                            break;
                                                        case 2:
                                                            vertexIndex = this.ar_PolyVertexInfos[i].vertex2;
                                                            break;
                                                        case 3:
                                                            vertexIndex = this.ar_PolyVertexInfos[i].vertex3;
                                                            break;
                                                        default:
                                                            vertexIndex = this.ar_PolyVertexInfos[i].vertexsExtended[m - 4];
                                                            break;
                                                    }

                                                    if (vertexIndex == vertexID)
                                                    {
                                                        // Every attaching group of the vertex is tried;
                                                        // group 0 is a field and the others are in the
                                                        // extended array at n - 1, while smoothGroup0 is
                                                        // passed every time.
                                                        for (int n = 0; n < this.ar_VertexAttachingGroupInfos[vertexIndex].numAttachingGroups; n++)
                                                        {
                                                            if (n == 0)
                                                            {
                                                                this.ComputeFaceTextureTangents(ref this.ar_VertexSmoothGroupInfos[vertexIndex].smoothGroup0,
                                                                    ref this.ar_VertexAttachingGroupInfos[vertexIndex].attachingGroup0,
                                                                    this.ar_Vertexs[vertexIndex], meshFaceIndex, (Polygon)this.ar_Polys[i], k);
                                                            }
                                                            else
                                                            {
                                                                this.ComputeFaceTextureTangents(ref this.ar_VertexSmoothGroupInfos[vertexIndex].smoothGroup0,
                                                                    ref this.ar_VertexAttachingGroupInfos[vertexIndex].attachingGroupsExtended[n - 1],
                                                                    this.ar_Vertexs[vertexIndex], meshFaceIndex, (Polygon)this.ar_Polys[i], k);
                                                            }
                                                        }
                                                        // Only the first matching slot in the polygon is
                                                        // used for this corner.
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the tangent and bitangent for corner n of one face, with n 0, 1, and anything
        /// else going to corner 3. Nothing is written when no tangent info can be computed or when
        /// the group's polygons do not include p; when several groups pass for the same corner, the
        /// last one called leaves its values.
        /// </summary>
        void ComputeFaceTextureTangents(ref VertexSmoothGroup vsg, ref VertexAttachingGroup vag, BaseVertex vertex, int faceIndex, Polygon p, int n)
        {
            VertexAttachingGroup.TextrueTangentInfo txTInfo = VertexAttachingGroup.TextrueTangentInfo.ComputeTextureTengents(ref vag, vertex);
            if (txTInfo != null)
            {
                BasePolygon[] pAray = VertexAttachingGroup.GetPolyArray(this, ref vsg, ref vag);
                if (BasePolygon.Contains(p, pAray))
                {
                    if (n == 0)
                    {
                        this.faceNormalInfos[faceIndex].textureTangent1 = txTInfo.txTangent;
                        this.faceNormalInfos[faceIndex].textureBitangent1 = txTInfo.txBitangent;
                    }
                    else if (n == 1)
                    {
                        this.faceNormalInfos[faceIndex].textureTangent2 = txTInfo.txTangent;
                        this.faceNormalInfos[faceIndex].textureBitangent2 = txTInfo.txBitangent;
                    }
                    else
                    {
                        this.faceNormalInfos[faceIndex].textureTangent3 = txTInfo.txTangent;
                        this.faceNormalInfos[faceIndex].textureBitangent3 = txTInfo.txBitangent;
                    }
                }
            }
        }
    }
}
