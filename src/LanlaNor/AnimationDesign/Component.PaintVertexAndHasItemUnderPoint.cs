/*
 * Hit-tests and brush-paints one component's geometry against a screen point or circle in
 * whichever of the four viewport targets is selected. Each public method first picks that target's
 * set of per-vertex, per-edge or per-polygon arrays (cull flags, projected X/Y/Z, facing flags)
 * and reads only from them. FindPaintPoint gathers the vertices under a screen circle and records
 * each one's pixel distance to the centre in ar_VertexRenderingInfos. PaintVertex later reads that
 * distance back, so it expects FindPaintPoint to have run for the same circle and target.
 * HasItemUnderPoint and FindShortestScrRayIntersectPoint pick at a single point, and the polygon
 * path stores its ray hit data per polygon.
 */
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : BaseComponent
    {
        /// <summary>
        /// Finds what a circular brush at centerPt with the given pixel radius touches. Without
        /// paintThrough it asks FindUnderScrPtPolysBaseOnCircleStatic for a surface point and
        /// polygon. With collectingInsideCircleVerts it also lists every shown, unculled vertex
        /// whose projected position lies strictly inside the circle. The list is returned through
        /// insidePaintCircleVerts and is meant to be handed to PaintVertex.
        /// </summary>
        public void FindPaintPoint(Vector2 centerPt, int radius, bool paintThrough, bool collectingInsideCircleVerts,
            bool pickClosestToEyeVertexForPositioning, out Vector3 paintPoint, out Polygon interceptPoly, out bool hasPaintPoint, out ArrayList insidePaintCircleVerts)
        {
            // The selected target index decides which of the four copies (suffix 0 to 3) of each
            // per-vertex array is read below. All of them are chosen by the same index, so the
            // cull flags and the X, Y and Z screen positions always describe the same viewport.
            int targetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;

            // Copy 0 is the fallback: an index that matches none of Target_1, Target_2 or Target_3
            // reads the 0 arrays.
            bool[] ar_VertexCullInfos = this.ar_VertexCullInfos0;

            if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos1;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos2;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
            {
                ar_VertexCullInfos = this.ar_VertexCullInfos3;
            }

            float[] ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX0;

            if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
            {
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX1;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
            {
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX2;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
            {
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX3;
            }

            float[] ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY0;

            if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
            {
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY1;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
            {
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY2;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
            {
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY3;
            }


            float[] ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ0;

            if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
            {
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ1;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
            {
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ2;
            }
            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
            {
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ3;
            }


            // The outputs are set before the Disabled test, so a disabled component returns an
            // empty list, Vector3.Zero, a null polygon and hasPaintPoint false instead of leaving
            // them unassigned.
            insidePaintCircleVerts = new ArrayList();

            paintPoint = Vector3.Zero;
            interceptPoly = null;
            hasPaintPoint = false;

            if (!Disabled)
            {
                if (!paintThrough)
                {
                    Vector3 _paintPoint;

                    // When vertices are being collected, the minimum polygon count passed is 0
                    // rather than ss_minNumPolys.
                    FindUnderScrPtPolysBaseOnCircleStatic(centerPt, radius, collectingInsideCircleVerts ? 0 : ss_minNumPolys, out _paintPoint, out interceptPoly);

                    paintPoint = _paintPoint;
                    // A paint point first counts as found only if a polygon was intercepted.
                    hasPaintPoint = (interceptPoly != null);
                    Vector3 cursorPt, cursorDirection;
                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetCursorPtAndDirInWorldSpace(centerPt.X, centerPt.Y, out cursorPt, out cursorDirection);

                    // Outside collection mode, that result is overridden and hasPaintPoint ends up
                    // true even when interceptPoly is null, so callers must check interceptPoly
                    // themselves before using it.
                    if (!collectingInsideCircleVerts)
                    {
                        hasPaintPoint = true;
                    }

                    if (collectingInsideCircleVerts)
                    {
                        // The square that bounds the circle is a cheap first filter. For centre
                        // (100,100) and radius 10 it spans x and y from 90 up to, but not
                        // including, 110, because RectangleF.Contains excludes the right and
                        // bottom edges.
                        RectangleF paintCircleRect = new RectangleF(new PointF(centerPt.X - radius, centerPt.Y - radius), new SizeF(2 * radius, 2 * radius));

                        foreach (Vertex v in this.ar_Vertexs)
                        {
                            // A vertex qualifies only if none of its three hidden flags is set, it
                            // is not culled in this target, and its projected Z lies strictly
                            // between 0 and 1. Its screen position must also fall in the square.
                            if (!v.selfHidden && !v.polyHidden && !v.subdivisionHidden && !ar_VertexCullInfos[v.vertexIndexInArray]
                                && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] < 1
                                && paintCircleRect.Contains(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray], ar_VertexScrPresentInfosScrY[v.vertexIndexInArray]))
                            {


                                // This is the pixel vector from the vertex's projected position to
                                // the brush centre. Its length is the exact test that turns the
                                // square into a circle.
                                Vector2 toPaintCenterVec = new Vector2(centerPt.X, centerPt.Y)
                                    - new Vector2(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray], ar_VertexScrPresentInfosScrY[v.vertexIndexInArray]);
                                // The length is stored for every vertex inside the square,
                                // including ones that then fail the circle test. PaintVertex reads
                                // this field back as its paint-through falloff distance.
                                ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength = toPaintCenterVec.Length();
                                // The test is strict. With radius 10, a vertex at (107,107) is
                                // 9.90 away and is kept. One at (108,108) is 11.31 away and is
                                // dropped even though it lies inside the square.
                                if (ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength < radius)
                                {
                                    insidePaintCircleVerts.Add(v);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Paint-through skips the polygon search entirely, so paintPoint stays zero
                    // and interceptPoly stays null, yet hasPaintPoint is reported true.
                    hasPaintPoint = true;

                    if (collectingInsideCircleVerts)
                    {
                        RectangleF paintCircleRect = new RectangleF(new PointF(centerPt.X - radius, centerPt.Y - radius), new SizeF(2 * radius, 2 * radius));

                        foreach (Vertex v in this.ar_Vertexs)
                        {
                            // This branch filters on the combined Hidden property rather than on
                            // the three separate flags used above. The circle test and the
                            // distance caching are the same as in the other branch.
                            if (!v.Hidden && !ar_VertexCullInfos[v.vertexIndexInArray] && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] < 1
                                && paintCircleRect.Contains(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray], ar_VertexScrPresentInfosScrY[v.vertexIndexInArray]))
                            {


                                Vector2 toPaintCenterVec = new Vector2(centerPt.X, centerPt.Y)
                                    - new Vector2(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray], ar_VertexScrPresentInfosScrY[v.vertexIndexInArray]);
                                ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength = toPaintCenterVec.Length();
                                if (ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength < radius)
                                {
                                    insidePaintCircleVerts.Add(v);
                                }
                            }
                        }
                    }
                }
            }
        }


        
        /// <summary>
        /// Applies the brush to the vertices that FindPaintPoint collected, either adding skin
        /// blending weight for frameIndex or blending vertex colours toward paintColor. The step
        /// size is influence times increament. It returns true only when adjustingWeight is set and
        /// at least one vertex passes the depth test; a disabled or subdivided component returns
        /// false untouched.
        /// </summary>
        public bool PaintVertex(ArrayList insidePaintCircleVerts, Vector3 painterPt, Point centerPt, int radius,
            bool adjustingWeight, bool skinning, Color paintColor, float increament, int frameIndex, bool paintThrough, out ArrayList containedVerts)
        {
            bool result = false;



            // containedVerts is set to null here and is not assigned again on any path in this
            // method.
            containedVerts = null;

            // Subdivided components are excluded as well as disabled ones, so neither weights nor
            // colours change while subdivision is active.
            if (!Disabled && !Subdivided)
            {
                MeshContainerDerived meshContainer = null;

                // The cast assumes that any MeshContainer on the frame is a MeshContainerDerived;
                // colour painting is skipped below when there is none.
                if (frame != null && frame.MeshContainer != null)
                {
                    meshContainer = (MeshContainerDerived)frame.MeshContainer;
                }

                // Holds the vertices that pass the depth test. Its order must match influences,
                // because both lists are read with the same index i.
                ArrayList thereEffectVerts = new ArrayList();

                Vector3 cursorPt, cursorDirection;
                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.
                    GetCursorPtAndDirInWorldSpace(centerPt.X, centerPt.Y, out cursorPt, out cursorDirection);
                // Normalising makes the Dot product below a signed distance in world units along
                // the cursor ray.
                cursorDirection.Normalize();

                // A null or empty list means nothing to paint, and the method returns false.
                if (insidePaintCircleVerts != null && insidePaintCircleVerts.Count > 0)
                {
                    float newRadius;
                    // In an orthographic view, one on-screen pixel spans the same world distance
                    // at every depth, so the screen radius converts directly into world units.
                    if (modelDesigner.graphicWindow.selectedPresentTarget.orthographicView)
                    {
                        Vector3 radiusVec = modelDesigner.graphicWindow.selectedPresentTarget.
                            cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(radius, 0));
                        newRadius = radiusVec.Length();
                    }
                    else
                    {
                        // In perspective, the converted radius is scaled by the ratio of the two
                        // eye distances. For example, a converted length of 0.5 with
                        // dist_eye_to_wolrdPt 20 and dist_eye_to_screenCenter 10 gives newRadius
                        // 0.5 × 20 / 10 = 1.0.
                        float dist_eye_to_screenCenter = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenCenterPtToEyeLength();
                        float dist_eye_to_wolrdPt = modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetWorldPtToEyeScreenDistance(painterPt);
                        Vector3 radiusVec = modelDesigner.graphicWindow.selectedPresentTarget.
                            cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(new Vector2(radius, 0));
                        newRadius = radiusVec.Length() * dist_eye_to_wolrdPt / dist_eye_to_screenCenter;
                    }

                    // In paint-through mode, depth is measured from the cursor point rather than
                    // from the surface point passed in.
                    if (paintThrough)
                    {
                        painterPt = cursorPt;
                    }

                    ArrayList influences = new ArrayList();

                    for (int i = 0; i < insidePaintCircleVerts.Count; i++)
                    {
                        Vertex v = (Vertex)insidePaintCircleVerts[i];

                        // This is the signed distance of the vertex along the normalised cursor
                        // direction, measured from painterPt. It is positive for vertices beyond
                        // painterPt and negative for vertices on the near side.
                        float toSceneSurfLen = Vector3.Dot(BaseVertex.ComputeWorldPosition(v) - painterPt, cursorDirection);

                        // && binds tighter than ||, so this reads toSceneSurfLen < newRadius ||
                        // (paintThrough && toSceneSurfLen > -0.1f * newRadius). Without
                        // paint-through there is only an upper bound. With paint-through and
                        // newRadius 2, the tests cover values below 2 and values above -0.2, which
                        // together admit every finite distance.
                        if (toSceneSurfLen < newRadius || paintThrough && toSceneSurfLen > -0.1f * newRadius)
                        {
                            // With EvenBrushWeight on, every vertex that passes gets the full
                            // influence of 1.
                            float influence = 1;

                            if (!modelDesigner.EvenBrushWeight)
                            {
                                float a_Influence = 0;

                                if (!paintThrough)
                                {
                                    // projPoint is the foot of the perpendicular from the vertex
                                    // onto the cursor line. dis therefore measures how far the
                                    // vertex lies sideways from the brush axis in world units.
                                    Vector3 projPoint = painterPt + toSceneSurfLen * cursorDirection;

                                    float dis = (BaseVertex.ComputeWorldPosition(v) - projPoint).Length();

                                    // The falloff is quadratic. With newRadius 1, dis 0.5 gives 1
                                    // − 0.25 = 0.75; dis 1 gives 0; anything farther goes negative
                                    // and relies on the clamping below.
                                    a_Influence = 1 - dis * dis / (newRadius * newRadius);
                                }
                                else
                                {
                                    // Paint-through uses the pixel distance cached by
                                    // FindPaintPoint against the pixel radius. For example, 5
                                    // pixels with radius 10 gives 1 − 25/100 = 0.75.
                                    float dis = ar_VertexRenderingInfos[v.vertexIndexInArray].toPaintCenterLength;

                                    a_Influence = 1 - dis * dis / (radius * radius);
                                }

                                float verticalInfluence = 1;

                                if (!paintThrough)
                                {
                                    float dot = toSceneSurfLen;
                                    // The same quadratic falloff is applied along the ray. A
                                    // vertex 0.5 deep with newRadius 1 gets 0.75, so when combined
                                    // with a lateral 0.75 the influence becomes 0.5625.
                                    verticalInfluence = 1 - dot * dot / (newRadius *newRadius);
                                }
                                else
                                {
                                    verticalInfluence = 1;
                                }

                                // The product is clamped to [0,1] only after multiplying, so each
                                // factor may be negative before the clamp.
                                influence = a_Influence * verticalInfluence;

                                influence = Math.Max(0, influence);
                                influence = Math.Min(1, influence);
                            }

                            // A vertex and its influence are appended together, which keeps the
                            // two lists aligned by index.
                            if (adjustingWeight)
                            {
                                thereEffectVerts.Add(v);
                                influences.Add(influence);
                            }
                            else
                            {
                                // Outside weight adjustment, only vertices with positive weight
                                // are kept. Their influence is not recorded, and the block below
                                // acts only when adjustingWeight is true.
                                if (v.weight > 0)
                                {
                                    thereEffectVerts.Add(v);
                                }
                            }
                        }
                    }

                    if (thereEffectVerts.Count > 0)
                    {
                        // The result becomes true as soon as at least one vertex is to be
                        // adjusted, whether or not a mesh container exists for colour painting.
                        if (adjustingWeight)
                        {
                            result = true;

                            for (int i = 0; i < thereEffectVerts.Count; i++)
                            {
                                Vertex v = (Vertex)thereEffectVerts[i];

                                if (skinning)
                                {
                                    // Skinning adds influence × increament to the vertex's
                                    // blending weight for frameIndex. For example, influence 0.5
                                    // and increament 0.2 add 0.1.
                                    Vertex.IncreaseBlendingWeight(v, frameIndex, (float)influences[i] * increament);
                                }
                                else
                                {
                                    // Without a mesh container, colour painting changes nothing,
                                    // yet the method still returns true.
                                    if (meshContainer != null)
                                    {
                                        // The stored ARGB colour is moved toward paintColor by
                                        // influence × increament through ColorOperator.Interpulate
                                        // and written back as an int. This int is then copied to
                                        // the mesh vertices.
                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor =
                                            ColorOperator.Interpulate(Color.FromArgb(this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor),
                                            ref paintColor, (float)influences[i] * increament).ToArgb();

                                        // One logical vertex can map to several mesh vertices,
                                        // numMeshVerts in all, and each receives the same colour.
                                        for (int k = 0; k < this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].numMeshVerts; k++)
                                        {
                                            switch (k)
                                            {
                                                case 0:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex0,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 1:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex1,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 2:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex2,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 3:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex3,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 4:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex4,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 5:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex5,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 6:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex6,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                case 7:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndex7,
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
                                                    break;
                                                // The first eight mesh indices live in named fields;
                                                // later ones come from the extended array offset by
                                                // 8, so k = 10 reads meshVerticesIndicesExtended[2].
                                                default:
                                                    PaintVertex(meshContainer, this.ar_VertexMeshVerticesIndexInfos[v.vertexIndexInArray].meshVerticesIndicesExtended[k - 8],
                                                        this.ar_VertexGeometryInfos[v.vertexIndexInArray].vertexColor);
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

            return result;
        }

        /// <summary>
        /// Writes one colour into whichever vertex array the mesh has filled, trying the
        /// position-normal-coloured array before the textured one. When both are null nothing
        /// happens.
        /// </summary>
        void PaintVertex(MeshContainerDerived mesh, int index, int color)
        {
            if (mesh.vertsPositionNormalColored != null)
            {
                // An index at or past the array end is ignored rather than throwing.
                if (index < mesh.vertsPositionNormalColored.Length)
                {
                    mesh.vertsPositionNormalColored[index].Color = color;
                }
            }
            else if (mesh.vertsPositionNormalColoredTextured != null)
            {
                if (index < mesh.vertsPositionNormalColoredTextured.Length)
                {
                    mesh.vertsPositionNormalColoredTextured[index].Color = color;
                }
            }
        }

        /// <summary>
        /// Reports whether anything pickable in the current object mode lies under the screen point
        /// (x, y) in the selected target. In polygon mode a hit also stores ray-intersection data
        /// on the hit polygon. It returns false when the component is disabled or the point is
        /// outside its bounding rectangle.
        /// </summary>
        public bool HasItemUnderPoint(int x, int y)
        {
            if (!Disabled)
            {
                // As in FindPaintPoint, every array below is chosen from the same target index,
                // and copy 0 is the fallback for any other value.
                int targetIndex = modelDesigner.graphicWindow.SelectedPresentTargetIndex;

                BasePolygonFrontFacingInfo[] ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_BasePolygonFrontFacingInfos = this.ar_BasePolygonFrontFacingInfos3;
                }

                BasePolygonBackFacingInfo[] ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_BasePolygonBackFacingInfos = this.ar_BasePolygonBackFacingInfos3;
                }


                bool[] ar_PolygonCullInfos = this.ar_PolygonCullInfos0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_PolygonCullInfos = this.ar_PolygonCullInfos1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_PolygonCullInfos = this.ar_PolygonCullInfos2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_PolygonCullInfos = this.ar_PolygonCullInfos3;
                }


                bool[] ar_VertexCullInfos = this.ar_VertexCullInfos0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_VertexCullInfos = this.ar_VertexCullInfos1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_VertexCullInfos = this.ar_VertexCullInfos2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_VertexCullInfos = this.ar_VertexCullInfos3;
                }


                bool[] ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_ISOVertexCullInfos = this.ar_ISOVertexCullInfos3;
                }


                float[] ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX3;
                }

                float[] ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY3;
                }


                float[] ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ3;
                }


                float[] ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_ISOVertexScrPresentInfosScrX = this.ar_ISOVertexScrPresentInfosScrX3;
                }

                float[] ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_ISOVertexScrPresentInfosScrY = this.ar_ISOVertexScrPresentInfosScrY3;
                }

                float[] ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ0;

                if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                {
                    ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ1;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                {
                    ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ2;
                }
                else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                {
                    ar_ISOVertexScrPresentInfosScrZ = this.ar_ISOVertexScrPresentInfosScrZ3;
                }





                // The bounding rectangle check rejects points outside the component before any
                // per-item test runs.
                if (base.BoundingRectContainsPoint(x, y))
                {
                    bool found = false;

                    // A mode that matches none of the cases leaves found false.
                    switch (modelDesigner.currentObjectMode as ModelDesigner.ObjectMode?)
                    {
                        // Vertex and skin modes share the same test, covering the regular vertices
                        // and then the ISO vertices.
                        case ModelDesigner.ObjectMode.skin:
                        case ModelDesigner.ObjectMode.vertex:

                            if (ar_Vertexs.Length > 0)
                            {
                                // Small arrays, or a disabled multithreading setting, use a plain
                                // loop. Larger ones are split into index ranges for
                                // Parallel.ForEach once the count reaches
                                // _minMultiThreadingItemCount.
                                if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Vertexs.Length < _minMultiThreadingItemCount)
                                {
                                    for (int i = 0; i < ar_Vertexs.Length; i++)
                                    {
                                        // The scan stops at the first hit, since only a yes or no
                                        // is needed.
                                        if (found)
                                        {
                                            break;
                                        }

                                        Vertex v = (Vertex)ar_Vertexs[i];

                                        // A vertex is a hit when it is shown, not culled, and
                                        // within mouseSelectionAllowance pixels of the point on
                                        // both axes. This makes the pick area a square rather than
                                        // a circle. Its projected Z must also be strictly between
                                        // 0 and 1.
                                        if (!v.Hidden && !ar_VertexCullInfos[v.vertexIndexInArray]
                                            && Math.Abs(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray] - x) < ModelDesigner.mouseSelectionAllowance
                                            && Math.Abs(ar_VertexScrPresentInfosScrY[v.vertexIndexInArray] - y) < ModelDesigner.mouseSelectionAllowance
                                            && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] < 1)
                                        {
                                            found = true;
                                        }
                                    }
                                }
                                else
                                {
                                    // Each range is walked by one worker, and all of them share
                                    // the captured found flag.
                                    var rangePartitioner1 = Partitioner.Create(0, ar_Vertexs.Length);
                                    object lock_obj = new object();
                                    Parallel.ForEach(rangePartitioner1, (range, loopState) =>
                                    {
                                        for (int i = range.Item1; i < range.Item2; i++)
                                        {
                                            // Each worker checks the shared flag under the lock
                                            // before each item, and a break here leaves its range
                                            // once any worker has found a hit.
                                            lock (lock_obj)
                                            {
                                                if (found)
                                                {
                                                    break;
                                                }
                                            }

                                            Vertex v = (Vertex)ar_Vertexs[i];

                                            if (!v.Hidden && !ar_VertexCullInfos[v.vertexIndexInArray]
                                                && Math.Abs(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray] - x) < ModelDesigner.mouseSelectionAllowance
                                                && Math.Abs(ar_VertexScrPresentInfosScrY[v.vertexIndexInArray] - y) < ModelDesigner.mouseSelectionAllowance
                                                && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] < 1)
                                            {
                                                // The flag is set under the same lock used to read
                                                // it, so all workers use one shared guard.
                                                lock (lock_obj)
                                                {
                                                    found = true;
                                                }
                                            }
                                        }
                                    });
                                }
                            }



                            // ISO vertices use their own cull and screen arrays and are scanned
                            // serially even when a regular vertex was already found.
                            foreach (Vertex iso in this.ar_ISOVertexs)
                            {
                                if (iso.selfHidden || iso.polyHidden || iso.subdivisionHidden)
                                {
                                    // Debug.Print writes only in debug builds, where it logs the
                                    // three hidden flags of any hidden ISO vertex.
                                    Debug.Print("iso.selfHidden: " + iso.selfHidden.ToString());
                                    Debug.Print("iso.polyHidden: " + iso.polyHidden.ToString());
                                    Debug.Print("iso.subdivisionHidden: " + iso.subdivisionHidden.ToString());
                                }

                                // This uses the same square-plus-depth test as regular vertices
                                // but returns immediately on a hit instead of setting found.
                                if (!iso.Hidden && !ar_ISOVertexCullInfos[iso.vertexIndexInArray]
                                     && Math.Abs(ar_ISOVertexScrPresentInfosScrX[iso.vertexIndexInArray] - x) < ModelDesigner.mouseSelectionAllowance
                                    && Math.Abs(ar_ISOVertexScrPresentInfosScrY[iso.vertexIndexInArray] - y) < ModelDesigner.mouseSelectionAllowance
                                    && ar_ISOVertexScrPresentInfosScrZ[iso.vertexIndexInArray] > 0 && ar_ISOVertexScrPresentInfosScrZ[iso.vertexIndexInArray] < 1)
                                {
                                    return true;
                                }
                            }

                            // Without an ISO hit, the result is whatever the regular vertex scan
                            // set in found.
                            break;
                        case ModelDesigner.ObjectMode.edge:

                            // Edge cull flags are chosen only in this case, again from the same
                            // target index.
                            bool[] ar_EdgeCullInfos = ar_EdgeCullInfos0;


                            if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_1)
                            {
                                ar_EdgeCullInfos = ar_EdgeCullInfos1;
                            }
                            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_2)
                            {
                                ar_EdgeCullInfos = ar_EdgeCullInfos2;
                            }
                            else if (targetIndex == (int)GraphicWindow.PresentTargetIndex.Target_3)
                            {
                                ar_EdgeCullInfos = ar_EdgeCullInfos3;
                            }

                            if (ar_Edges.Length > 0)
                            {
                                if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Edges.Length < _minMultiThreadingItemCount)
                                {
                                    for (int i = 0; i < ar_Edges.Length; i++)
                                    {
                                        if (found) break;

                                        Edge e = (Edge)ar_Edges[i];

                                        // A shown, unculled edge is a hit when IsCursorOverEdge
                                        // accepts the point within mouseSelectionAllowance.
                                        if (!e.Hidden && !ar_EdgeCullInfos[e.edgeIndexInArray]
                                            && this.IsCursorOverEdge(x, y, e, ModelDesigner.mouseSelectionAllowance))
                                        {
                                            found = true;
                                        }
                                    }
                                }
                                else
                                {
                                    var rangePartitioner1 = Partitioner.Create(0, ar_Edges.Length);
                                    object lock_obj = new object();
                                    Parallel.ForEach(rangePartitioner1, (range, loopState) =>
                                    {
                                        for (int i = range.Item1; i < range.Item2; i++)
                                        {
                                            lock (lock_obj)
                                            {
                                                if (found) break;
                                            }

                                            Edge e = (Edge)ar_Edges[i];

                                            if (!e.Hidden && !ar_EdgeCullInfos[e.edgeIndexInArray]
                                                && this.IsCursorOverEdge(x, y, e, ModelDesigner.mouseSelectionAllowance))
                                            {
                                                lock (lock_obj)
                                                {
                                                    found = true;
                                                }
                                            }
                                        }
                                    });
                                }
                            }
                            break;
                        case ModelDesigner.ObjectMode.polygon:

                            // Polygon picking casts a world-space ray through the point and
                            // accepts a polygon only after a facing check, a screen-rectangle
                            // check and an actual ray intersection.
                            if (ar_Polys.Length > 0)
                            {
                                // The ray origin and direction are computed once here and shared
                                // by every polygon tested.
                                Vector3 projPt, projDir;
                                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.
                                    GetCursorPtAndDirInWorldSpace(x, y, out projPt, out projDir);
                                // The scene region is fetched once and handed to
                                // IsPointInsidePolyRect for each polygon.
                                Region regionScr = this.GetSceneRegion();

                                // Instance components skip the polygon test, so for them this case
                                // returns false.
                                if (!this.IsInstance)
                                {
                                    if (AbstractGraphicWindow.MultiThreadingDisabled || ar_Polys.Length < _minMultiThreadingItemCount)
                                    {
                                        for (int i = 0; i < ar_Polys.Length; i++)
                                        {
                                            if (found)
                                            {
                                                break;
                                            }

                                            Polygon p = (Polygon)ar_Polys[i];

                                            if (!p.Hidden && !ar_PolygonCullInfos[p.polyIndexInArray])
                                            {
                                                bool facingVisited = false;

                                                // With culling off, both sides of a polygon are
                                                // pickable and the facing flags are not read.
                                                if (characterHolder.CharacterObject.FaceCullMode == Cull.None)
                                                {
                                                    facingVisited = true;
                                                }
                                                else
                                                {
                                                    // There is one facing flag per k over numVertexs_XXX
                                                    // − 2 entries. A quad with four vertices reads k = 0
                                                    // and 1; a pentagon also reads k = 2 from the
                                                    // extended arrays.
                                                    for (int k = 0; k < ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; k++)
                                                    {
                                                        bool frontFacing = false;


                                                        switch (k)
                                                        {
                                                            case 0:
                                                                frontFacing = ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings0;
                                                                break;
                                                            case 1:
                                                                frontFacing = ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings1;
                                                                break;
                                                            // The first two flags have their own fields, and
                                                            // later ones come from the extended array offset by
                                                            // 2, so k = 2 reads frontFacingsExtended[0].
                                                            default:
                                                                frontFacing = ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacingsExtended[k - 2];
                                                                break;
                                                        }

                                                        bool backFacing = false;

                                                        switch (k)
                                                        {
                                                            case 0:
                                                                backFacing = ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings0;
                                                                break;
                                                            case 1:
                                                                backFacing = ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings1;
                                                                break;
                                                            default:
                                                                backFacing = ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacingsExtended[k - 2];
                                                                break;
                                                        }

                                                        // Under Counterclockwise cull mode, any front-facing
                                                        // flag admits the polygon; under Clockwise, any
                                                        // back-facing flag does. The first match ends the
                                                        // loop.
                                                        if (frontFacing && characterHolder.CharacterObject.FaceCullMode == Cull.Counterclockwise)
                                                        {
                                                            facingVisited = true;
                                                            break;
                                                        }

                                                        if (backFacing && characterHolder.CharacterObject.FaceCullMode == Cull.Clockwise)
                                                        {
                                                            facingVisited = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                                if (facingVisited)
                                                {
                                                    // The cheap screen-rectangle test runs before the
                                                    // costlier ray intersection.
                                                    if (IsPointInsidePolyRect(regionScr, p, null, x, y))
                                                    {
                                                        int faceIndex;
                                                        int edgeIndex;
                                                        float uTemp;
                                                        float vTemp;
                                                        Vector3 intersectionPoint;

                                                        // minLength is reset for each polygon, so the
                                                        // intersection is tested on this polygon alone and
                                                        // is not compared with other polygons.
                                                        float minLength = float.MaxValue;

                                                        // A hit writes the face index, edge index, U, V and
                                                        // world point into the polygon owner's
                                                        // ar_PolygonScrPresentInfos entry.
                                                        // FindShortestScrRayIntersectPoint reads its point
                                                        // from that same field.
                                                        if (Util.GetPolygonRayIntersectInfo(this, p, Polygon.PenetratedUV, true, x, y, false, projPt, projDir, ref minLength, out faceIndex, out edgeIndex, out uTemp, out vTemp, out intersectionPoint))
                                                        {
                                                            ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetFaceIndex = faceIndex;
                                                            ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetFaceEdgeIndex = edgeIndex;
                                                            ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPointTxU = uTemp;
                                                            ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPointTxV = vTemp;
                                                            ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPoint = intersectionPoint;

                                                            found = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {

                                        var rangePartitioner1 = Partitioner.Create(0, ar_Polys.Length);
                                        object lock_obj = new object();

                                        // The parallel pass repeats the serial test. Workers
                                        // already inside an item can still finish and write hit
                                        // data, so more than one polygon may be updated before the
                                        // others see found.
                                        Parallel.ForEach(rangePartitioner1, (range, loopState) =>
                                        {
                                            for (int i = range.Item1; i < range.Item2; i++)
                                            {
                                                lock (lock_obj)
                                                {
                                                    if (found)
                                                    {
                                                        break;
                                                    }
                                                }

                                                Polygon p = (Polygon)ar_Polys[i];

                                                if (!p.Hidden && !ar_PolygonCullInfos[p.polyIndexInArray])
                                                {
                                                    bool facingVisited = false;

                                                    if (characterHolder.CharacterObject.FaceCullMode == Cull.None)
                                                    {
                                                        facingVisited = true;
                                                    }
                                                    else
                                                    {
                                                        for (int k = 0; k < ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX - 2; k++)
                                                        {
                                                            bool frontFacing = false;


                                                            switch (k)
                                                            {
                                                                case 0:
                                                                    frontFacing = ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings0;
                                                                    break;
                                                                case 1:
                                                                    frontFacing = ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacings1;
                                                                    break;
                                                                default:
                                                                    frontFacing = ar_BasePolygonFrontFacingInfos[p.polyIndexInArray].frontFacingsExtended[k - 2];
                                                                    break;
                                                            }

                                                            bool backFacing = false;

                                                            switch (k)
                                                            {
                                                                case 0:
                                                                    backFacing = ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings0;
                                                                    break;
                                                                case 1:
                                                                    backFacing = ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacings1;
                                                                    break;
                                                                default:
                                                                    backFacing = ar_BasePolygonBackFacingInfos[p.polyIndexInArray].backFacingsExtended[k - 2];
                                                                    break;
                                                            }

                                                            if (frontFacing && characterHolder.CharacterObject.FaceCullMode == Cull.Counterclockwise)
                                                            {
                                                                facingVisited = true;
                                                                break;
                                                            }

                                                            if (backFacing && characterHolder.CharacterObject.FaceCullMode == Cull.Clockwise)
                                                            {
                                                                facingVisited = true;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    if (facingVisited)
                                                    {
                                                        if (IsPointInsidePolyRect(regionScr, p, null, x, y))
                                                        {
                                                            int faceIndex;
                                                            int edgeIndex;
                                                            float uTemp;
                                                            float vTemp;
                                                            Vector3 intersectionPoint;

                                                            float minLength = float.MaxValue;

                                                            if (Util.GetPolygonRayIntersectInfo(this, p, Polygon.PenetratedUV, true, x, y, false, projPt, projDir, ref minLength, out faceIndex, out edgeIndex, out uTemp, out vTemp, out intersectionPoint))
                                                            {
                                                                ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetFaceIndex = faceIndex;
                                                                ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetFaceEdgeIndex = edgeIndex;
                                                                ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPointTxU = uTemp;
                                                                ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPointTxV = vTemp;
                                                                ((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPoint = intersectionPoint;

                                                                // Only the found flag is written under the lock; the
                                                                // hit data above is written per polygon entry
                                                                // outside it.
                                                                lock (lock_obj)
                                                                {
                                                                    found = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        });
                                    }
                                }
                            }

                            break;
                    }

                    // A point inside the bounding rectangle returns the result of the mode's scan.
                    return found;
                }
            }

            // Reached only when the component is disabled or the point lies outside its bounding
            // rectangle.
            return false;
        }

        /// <summary>
        /// Sets rayIntersetPoint to the ray hit point of one polygon under (x, y), or leaves it
        /// null when there is none. The component must be a mesh object and contain the point in
        /// its bounding rectangle.
        /// </summary>
        public void FindShortestScrRayIntersectPoint(int x, int y)
        {
            // Clearing first means every miss or early exit leaves null rather than the previous
            // hit.
            this.rayIntersetPoint = null;

            if (BoundingRectContainsPoint(x, y) && characterHolder.isMeshObject)
            {
                ArrayList intersectPolyInfos = new ArrayList();

                this.FindUnderScrPtPolys(new Vector2(x, y), intersectPolyInfos);

                if (intersectPolyInfos.Count > 0)
                {
                    if (intersectPolyInfos.Count > 1)
                    {
                        // Sorting uses PolygonSortByRayIntersectClass, and the last element
                        // afterwards is the one used. The comparer's order therefore decides which
                        // hit wins, and a single hit needs no sort.
                        intersectPolyInfos.Sort(new PolygonSortByRayIntersectClass(modelDesigner.graphicWindow));
                    }

                    // A regular Polygon reads the point from its owning component's array, which
                    // may differ from this component.
                    if (intersectPolyInfos[intersectPolyInfos.Count - 1] is Polygon)
                    {
                        Polygon polyTemp = (Polygon)intersectPolyInfos[intersectPolyInfos.Count - 1];

                        this.rayIntersetPoint = new ReferenceVector3(((Component)polyTemp.component).ar_PolygonScrPresentInfos[polyTemp.polyIndexInArray].rayIntersetPoint);
                    }
                    else
                    {
                        // Any other entry is cast to InstancePolygon and reads from this
                        // component's own array at its index.
                        InstancePolygon ip = (InstancePolygon)intersectPolyInfos[intersectPolyInfos.Count - 1];

                        this.rayIntersetPoint = new ReferenceVector3(ar_PolygonScrPresentInfos[ip.polyIndexInArray].rayIntersetPoint);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the designer's default mouse selection allowance as the pick tolerance.
        /// </summary>
        public void SelectMeshVertexAtPoint(float x, float y, ArrayList objects)
        {
            SelectMeshVertexAtPoint(x, y, objects, ModelDesigner.mouseSelectionAllowance);
        }
    }
}
