using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        #region bones under the cursor

        /// <summary>
        /// Finds the bone under the cursor: with includeBone along the bone segments, otherwise at
        /// the bone pivots only. Only characters with visible bones are tested; with a hint only
        /// that character. Among the hits the one nearest the eye wins.
        /// </summary>
        public void FindUnderCursorFrame(bool includeBone, bool excludeVirtualBone, CharacterHolder characterHint, out CharacterHolder characterFound, out FrameDerived frameFound, params CharacterHolder[] excludedCharacters)
        {
            characterFound = null;
            frameFound = null;
            AbstractGraphicWindow.PresentTarget prt = graphicWindow.selectedPresentTarget;
            Vector3 vPt, vDir;
            prt.cursorClerk.GetCursorPtAndDirInWorldSpace(prt.cursorClerk.xCurrent, prt.cursorClerk.yCurrent, out vPt, out vDir);
            Vector3 viewDir = prt.vEyeLookAtPt - prt.vEyePt;
            float minDepth = float.MaxValue;
            foreach (CharacterHolder ch in this.AllCharacters)
            {
                if (characterHint != null && ch != characterHint)
                {
                    continue;
                }
                if (excludedCharacters != null && Array.IndexOf(excludedCharacters, ch) >= 0)
                {
                    continue;
                }
                Character character = ch.CharacterObject;
                if (character == null || !character.boneVisible || !character.isDesignVisible)
                {
                    continue;
                }
                FrameDerived frame = includeBone ? character.FindUnderCursorBone(vPt, vDir, excludeVirtualBone) : character.FindUnderCursorBone2(vPt, vDir, excludeVirtualBone);
                if (frame == null)
                {
                    continue;
                }
                float depth = Vector3.Dot(Vector3.TransformCoordinate(Vector3.Zero, frame.CombinedTransformationMatrix) - prt.vEyePt, viewDir);
                if (depth > 0 && depth < minDepth)
                {
                    minDepth = depth;
                    characterFound = ch;
                    frameFound = frame;
                }
            }
        }

        public void FindUnderCursorFrame(bool includeBone, CharacterHolder characterHint, out CharacterHolder characterFound, out FrameDerived frameFound, params CharacterHolder[] excludedCharacters)
        {
            FindUnderCursorFrame(includeBone, true, characterHint, out characterFound, out frameFound, excludedCharacters);
        }

        #endregion

        #region characters

        /// <summary>Every character of the scene; the lattice objects are part of AllCharacters.</summary>
        public ArrayList AllCharacters_IncludeLatticeObjects
        {
            get { return this.AllCharacters; }
        }

        public ArrayList AllSelectedCharacters_IncludeLatticeObjects
        {
            get { return this.AllSelectedCharacters; }
        }

        #endregion

        #region edge ray test

        /// <summary>
        /// Refines the screen position stored in the edge's rayIntersectPos to the point of the
        /// edge nearest the pick ray through screen (x, y). Returns false when the ray and the edge
        /// have no such point.
        /// </summary>
        public bool ComputeEdgeRayIntersectInfo(Edge edge, float x, float y)
        {
            AbstractGraphicWindow.PresentTarget prt = graphicWindow.selectedPresentTarget;
            Vector3 vOrigin = prt.vEyePt;
            Vector3 vTarget = prt.cursorClerk.GetCursorPtInWorldSpace(x, y);
            if (prt.orthographicView)
            {
                Vector3 vCameraDir = My3DUtil.NormalizeVector3(prt.vEyeLookAtPt - prt.vEyePt);
                vOrigin = vTarget;
                vTarget = vOrigin + vCameraDir;
            }
            Vector3 s0 = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertA(edge));
            Vector3 s1 = BaseVertex.ComputeWorldPosition(BaseEdge.GetVertB(edge));
            float rayIntersectPosOnSeg;
            float rayIntersectPosOnRay;
            if (My3DUtil.GetCrossLineIntersectPosition(vOrigin, vTarget, s0, s1, 0, out rayIntersectPosOnSeg, out rayIntersectPosOnRay))
            {
                edge.component.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos = rayIntersectPosOnSeg;
                return true;
            }
            return false;
        }

        #endregion

        #region occlusion sampling chunks

        /// <summary>Side, in sample pixels, of the square chunks the occlusion tests sample pixel by pixel.</summary>
        int filterRectSize = 16;

        /// <summary>Most sample pixels one occlusion test looks at; larger selections are sampled at a reduced scale.</summary>
        const float MaxOcclusionSamples = 250000f;

        /// <summary>
        /// Splits the selection's bounding rectangle into filterRectSize chunks in a scaled sample
        /// space and lists, per chunk, the characters, components and the indices of the
        /// candidate polygons, edges, vertices and isolated vertices whose screen area touches
        /// it. Per chunk the lists are nested like the inputs: per character a list of
        /// components, and per component an int[] of indices (null for isolated vertices when
        /// there are none). scale maps screen pixels to the sample space.
        /// </summary>
        private void GroupExcludeOccludedPolygons(ArrayList rArCharacters, ArrayList rArComponents, ArrayList rArPolys, ArrayList rArEdges, ArrayList rArVerts,
            Region region, RectangleF boundingRectF,
            out ArrayList arRectF, out ArrayList arCharactersOfRegion, out ArrayList arComponentsOfRegion,
            out ArrayList arPolyIDsOfRegion, out ArrayList arEdgeIDsOfRegion, out ArrayList arVertIDsOfRegion, out ArrayList arISOVertIDsOfRegion,
            out float scale)
        {
            arRectF = new ArrayList();
            arCharactersOfRegion = new ArrayList();
            arComponentsOfRegion = new ArrayList();
            arPolyIDsOfRegion = new ArrayList();
            arEdgeIDsOfRegion = new ArrayList();
            arVertIDsOfRegion = new ArrayList();
            arISOVertIDsOfRegion = new ArrayList();

            scale = 1f;
            float area = boundingRectF.Width * boundingRectF.Height;
            if (area > MaxOcclusionSamples)
            {
                scale = (float)Math.Sqrt(MaxOcclusionSamples / area);
            }

            int targetIndex = graphicWindow.SelectedPresentTargetIndex;
            float margin = itemPointSelectAllowance;
            int sx0 = (int)Math.Floor(boundingRectF.Left * scale), sy0 = (int)Math.Floor(boundingRectF.Top * scale);
            int sx1 = (int)Math.Ceiling(boundingRectF.Right * scale), sy1 = (int)Math.Ceiling(boundingRectF.Bottom * scale);
            for (int sx = sx0; sx < sx1; sx += filterRectSize)
            {
                for (int sy = sy0; sy < sy1; sy += filterRectSize)
                {
                    RectangleF chunk = new RectangleF(sx, sy, filterRectSize, filterRectSize);
                    // The chunk in screen pixels, widened by the pick allowance.
                    RectangleF screenChunk = new RectangleF(sx / scale, sy / scale, filterRectSize / scale, filterRectSize / scale);
                    if (!region.IsVisible(screenChunk))
                    {
                        continue;
                    }
                    screenChunk.Inflate(margin, margin);

                    ArrayList chs = new ArrayList(), comsOfChs = new ArrayList(), polysOfChs = new ArrayList(), edgesOfChs = new ArrayList(), vertsOfChs = new ArrayList(), isoOfChs = new ArrayList();
                    for (int i = 0; i < rArCharacters.Count; i++)
                    {
                        ArrayList coms = (ArrayList)rArComponents[i];
                        ArrayList comsIn = new ArrayList(), polysIn = new ArrayList(), edgesIn = new ArrayList(), vertsIn = new ArrayList(), isoIn = new ArrayList();
                        for (int j = 0; j < coms.Count; j++)
                        {
                            Component cpnt = (Component)coms[j];
                            float[] scrX = targetIndex == 1 ? cpnt.ar_VertexScrPresentInfosScrX1 : targetIndex == 2 ? cpnt.ar_VertexScrPresentInfosScrX2 : targetIndex == 3 ? cpnt.ar_VertexScrPresentInfosScrX3 : cpnt.ar_VertexScrPresentInfosScrX0;
                            float[] scrY = targetIndex == 1 ? cpnt.ar_VertexScrPresentInfosScrY1 : targetIndex == 2 ? cpnt.ar_VertexScrPresentInfosScrY2 : targetIndex == 3 ? cpnt.ar_VertexScrPresentInfosScrY3 : cpnt.ar_VertexScrPresentInfosScrY0;
                            float[] isoX = targetIndex == 1 ? cpnt.ar_ISOVertexScrPresentInfosScrX1 : targetIndex == 2 ? cpnt.ar_ISOVertexScrPresentInfosScrX2 : targetIndex == 3 ? cpnt.ar_ISOVertexScrPresentInfosScrX3 : cpnt.ar_ISOVertexScrPresentInfosScrX0;
                            float[] isoY = targetIndex == 1 ? cpnt.ar_ISOVertexScrPresentInfosScrY1 : targetIndex == 2 ? cpnt.ar_ISOVertexScrPresentInfosScrY2 : targetIndex == 3 ? cpnt.ar_ISOVertexScrPresentInfosScrY3 : cpnt.ar_ISOVertexScrPresentInfosScrY0;

                            ArrayList polyIds = new ArrayList();
                            foreach (Polygon poly in (ArrayList)((ArrayList)rArPolys[i])[j])
                            {
                                if (cpnt.ar_PolygonScrPresentInfos[poly.polyIndexInArray].scrRect.IntersectsWith(screenChunk))
                                {
                                    polyIds.Add(poly.polyIndexInArray);
                                }
                            }
                            ArrayList edgeIds = new ArrayList();
                            foreach (Edge edge in (ArrayList)((ArrayList)rArEdges[i])[j])
                            {
                                PointF a = cpnt.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].scrPtA;
                                PointF b = cpnt.ar_EdgeScrPresentInfos[edge.edgeIndexInArray].scrPtB;
                                RectangleF edgeRect = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
                                edgeRect.Inflate(0.5f, 0.5f);
                                if (edgeRect.IntersectsWith(screenChunk))
                                {
                                    edgeIds.Add(edge.edgeIndexInArray);
                                }
                            }
                            ArrayList vertIds = new ArrayList(), isoIds = new ArrayList();
                            foreach (Vertex vertex in (ArrayList)((ArrayList)rArVerts[i])[j])
                            {
                                int index = vertex.vertexIndexInArray;
                                bool iso = cpnt.ar_ISOVertexs != null && index < cpnt.ar_ISOVertexs.Length && cpnt.ar_ISOVertexs[index] == vertex;
                                if (iso)
                                {
                                    if (index < isoX.Length && screenChunk.Contains(isoX[index], isoY[index]))
                                    {
                                        isoIds.Add(index);
                                    }
                                }
                                else if (index < scrX.Length && screenChunk.Contains(scrX[index], scrY[index]))
                                {
                                    vertIds.Add(index);
                                }
                            }
                            if (polyIds.Count + edgeIds.Count + vertIds.Count + isoIds.Count == 0)
                            {
                                continue;
                            }
                            comsIn.Add(cpnt);
                            polysIn.Add((int[])polyIds.ToArray(typeof(int)));
                            edgesIn.Add((int[])edgeIds.ToArray(typeof(int)));
                            vertsIn.Add((int[])vertIds.ToArray(typeof(int)));
                            isoIn.Add(isoIds.Count > 0 ? (int[])isoIds.ToArray(typeof(int)) : null);
                        }
                        if (comsIn.Count > 0)
                        {
                            chs.Add(rArCharacters[i]);
                            comsOfChs.Add(comsIn);
                            polysOfChs.Add(polysIn);
                            edgesOfChs.Add(edgesIn);
                            vertsOfChs.Add(vertsIn);
                            isoOfChs.Add(isoIn);
                        }
                    }
                    arRectF.Add(chunk);
                    arCharactersOfRegion.Add(chs);
                    arComponentsOfRegion.Add(comsOfChs);
                    arPolyIDsOfRegion.Add(polysOfChs);
                    arEdgeIDsOfRegion.Add(edgesOfChs);
                    arVertIDsOfRegion.Add(vertsOfChs);
                    arISOVertIDsOfRegion.Add(isoOfChs);
                }
            }
        }

        #endregion

        #region transform stepping

        /// <summary>True while fine transforming is on (its key or a mouse chord): moves are scaled down.</summary>
        public bool IsSmallTransformIncreament
        {
            get { return AbstractGraphicWindow.IsFineTransformingFlagOn; }
        }

        /// <summary>Stepping is suspended while fine transforming, so fine moves are not snapped to steps.</summary>
        public bool IsSteppingDidabled
        {
            get { return AbstractGraphicWindow.IsFineTransformingFlagOn; }
        }

        /// <summary>Scale stepping adds a step (Maya style) unless the "Iterate" option multiplies by it.</summary>
        public bool MayaStyleScaleStepping
        {
            get { return !mainForm.mnuObjectSteppingScaleIterate.Checked; }
        }

        /// <summary>Additive scale steps land on absolute multiples of the step with the "Incremental" option.</summary>
        public bool MayaStyleScaleSteppingAbsolute
        {
            get { return mainForm.mnuObjectSteppingScaleIncremental.Checked; }
        }

        #endregion
    }
}
