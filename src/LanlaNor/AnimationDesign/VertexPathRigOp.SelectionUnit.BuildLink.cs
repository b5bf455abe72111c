/*
 * Links the component's visible vertices to the nearest point on one or more path curves. For each
 * vertex it stores the distance, the position along the curve as a 0..1 fraction, the winning
 * curve holder, the vertex position in a frame at that curve point, and a weight. BuildLink first
 * caches each curve's points in world space, plus a bounding sphere and largest point scale used
 * to skip far curves in soft selection mode. It then runs the same per-vertex search either in
 * parallel ranges or in a plain loop. Finally it flags linked vertices and their symmetric
 * partners, and rebuilds the vertices_Trans lists from those flags. With a single main curve it
 * also records each link's relative span position and the world length the span covers.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using SlimDX;

using System.Windows;
using System.Threading.Tasks;

namespace LanlaNor.AnimationDesign
{
    public partial class VertexPathRigOp : BaseModelingOperation
    {
        private partial class SelectionUnit
        {
            /// <summary>
            /// Rebuilds linkInfos from the current vertex positions and curve shapes. Each
            /// linkInfos[i] describes vertices[i] and vertexPositonsOriginal2[i], so the three
            /// share one index. If the component is not contained in a character holder, nothing is
            /// changed, including the weights.
            /// </summary>
            public void BuildLink()
            {
                if (!BaseComponent.ContainedInCharacterHolder(component))
                {
                    return;
                }
                
                // Captured here for the single-curve span calculation at the end of the method.
                CharacterHolder mainCh = this.selectionInfo.op.pathCurveCharacter;
                
                // Every weight starts at 0, so a vertex that is hidden or gets no orientation
                // frame stays unweighted. The flagging pass below skips links whose weight is 0.
                for (int i = 0; i < this.linkInfos.Length; i++)
                {
                    this.linkInfos[i].weight = 0;
                }
                // The main path curve comes first when present, then the additional holders. The
                // lists ar_arPts, vCenters, radius and maxScales are filled by walking chs in this
                // same order, so index j matches across all of them.
                ArrayList chs = new ArrayList();
                if (this.selectionInfo.op.pathCurveCharacter != null)
                {
                    chs.Add(this.selectionInfo.op.pathCurveCharacter);
                }
                foreach (CharacterHolder ch in this.selectionInfo.op.additionalChs)
                {
                    chs.Add(ch);
                }
                // One entry per curve holder: a jagged array indexed [segment][point] holding that
                // segment's vPts in world space.
                ArrayList ar_arPts = new ArrayList();

                foreach (CharacterHolder ch_1 in chs)
                {
                    Curve curve;
                    SlimDX.Vector3[][] arPts;
                    SlimDX.Matrix matC2W;
                    int no_seg, no_point;
                    CubicCurveSegment seg;
                    // Only the first curve of each holder's CurveCharacter is used, here and in
                    // every later pass. A character of another type fails the cast.
                    CurveCharacter ch = (CurveCharacter)ch_1.character;
                    curve = (Curve)ch.curves[0];
                    arPts = new SlimDX.Vector3[curve.segments.Count][];
                    // The holding matrix maps curve-local points to world space, so the chords
                    // below can be compared directly with ComputeWorldPosition results.
                    matC2W = ch.GetCurveHoldingMatrix();
                    for (no_seg = 0; no_seg < curve.segments.Count; no_seg++)
                    {
                        seg = (CubicCurveSegment)curve.segments[no_seg];
                        arPts[no_seg] = new SlimDX.Vector3[seg.vPts.Length];
                        for (no_point = 0; no_point < seg.vPts.Length; no_point++)
                        {
                            arPts[no_seg][no_point] = SlimDX.Vector3.TransformCoordinate(seg.vPts[no_point], matC2W);
                        }
                    }
                    ar_arPts.Add(arPts);
                }
                // Per-curve culling data in chs order: bounding center, bounding radius, and the
                // largest CubicPoint.scale.
                ArrayList vCenters = new ArrayList();
                ArrayList radius = new ArrayList();
                ArrayList maxScales = new ArrayList();
                Curve curve1;
                SlimDX.Vector3 vCenter = new SlimDX.Vector3();
                float radius_1 = 0;
                float maxScale;
                foreach (CharacterHolder ch_1 in chs)
                {
                    curve1 = (Curve)((CurveCharacter)ch_1.character).curves[0];
                    curve1.ComputeBoundingInfo(out vCenter, out radius_1);
                    vCenters.Add(vCenter);
                    radius.Add(radius_1);
                    // Starting from 0, a curve with no points or only non-positive scales adds no
                    // falloff margin to its culling sphere.
                    maxScale = 0;
                    foreach (CubicPoint pt in curve1.points)
                    {
                        if (maxScale < pt.scale)
                        {
                            maxScale = pt.scale;
                        }
                    }
                    maxScales.Add(maxScale);
                }
                // The soft selection falloff distance, before it is scaled by the curve scale
                // found near each vertex.
                float fallOut = this.selectionInfo.op.modelDesigner.SoftSelectionFallout;

                // The two branches run identical per-vertex logic, so any change must be made in
                // both. Here the index range is split into contiguous chunks by
                // Partitioner.Create. Each chunk writes only linkInfos entries for its own indices
                // and only reads the shared per-curve lists.
                if (!AbstractGraphicWindow.MultiThreadingDisabled && vertices.Length >= 1)
                {
                    Parallel.ForEach(Partitioner.Create(0, vertices.Length), 
                             (range, loopState) =>
                                 {
                                     for (int i = range.Item1; i < range.Item2; i++)
                                     {
                                         Vertex vertex;
                                         vertex = vertices[i];
                                         if (!BaseVertex.IsHidden(vertex))
                                         {
                                             // The search runs on the current world position. The
                                             // stored vPosOriginal is copied into the link
                                             // unchanged.
                                             SlimDX.Vector3 position = BaseVertex.ComputeWorldPosition(vertex);
                                             SlimDX.Vector3 vPosOriginal = (SlimDX.Vector3)this.vertexPositonsOriginal2[i];
                                             bool isFound = false;

                                             // minProjLength holds the best distance divided by
                                             // the curve scale. Starting at float.MaxValue lets
                                             // the first finite candidate win. A NaN or infinite
                                             // ratio, as from a zero scale, never passes the
                                             // comparison and is never chosen.
                                             float minProjLength = float.MaxValue;
                                             float dist = float.MaxValue;

                                             float posInCurve = 0;
                                             float scale = 1;
                                             CharacterHolder chBest = null;

                                             CharacterHolder ch_1;

                                             SlimDX.Vector3 vCenter_1;
                                             float radius_2, maxScale_1, dist_1;
                                             Curve curve_1;
                                             CubicCurveSegment seg;
                                             int no_seg;
                                             int no_point;
                                             SlimDX.Vector3 v1, v2;
                                             bool needProjectionPointToBeBetweenInputPoints;
                                             SlimDX.Vector3 vProject = new SlimDX.Vector3();
                                             float segLength_1;
                                             float rate;
                                             float portionLength;
                                             float distToCirclePt;
                                             float scale_1;
                                             float minProjLengthOnThisCurve;
                                             for (int j = 0; j < chs.Count; j++)
                                             {
                                                 ch_1 = (CharacterHolder)chs[j];
                                                 SlimDX.Vector3[][] arPts_1 = (SlimDX.Vector3[][])ar_arPts[j];

                                                 // In soft selection mode, a curve is skipped when
                                                 // the vertex lies outside 1.1 × (radius + maxScale ×
                                                 // fallOut) from its center. For example, radius 10,
                                                 // maxScale 2 and fallOut 3 skip vertices beyond
                                                 // 17.6. If every curve is skipped, isFound stays
                                                 // false.
                                                 if (
                                                     !this.selectionInfo.selectionOnly &&
                                                     this.selectionInfo.op.isInSoftSelectionMode
                                                     )
                                                 {
                                                     vCenter_1 = (SlimDX.Vector3)vCenters[j];
                                                     radius_2 = (float)radius[j];
                                                     maxScale_1 = (float)maxScales[j];
                                                     if (
                                                         (position - vCenter_1).Length() > 
                                                         1.1f * (radius_2 + (maxScale_1 * fallOut))
                                                         )
                                                     {
                                                         continue;
                                                     }
                                                 }

                                                 curve_1 = (Curve)((CurveCharacter)ch_1.character).curves[0];

                                                 for (no_seg = 0; no_seg < curve_1.segments.Count; no_seg++)
                                                 {
                                                     seg = (CubicCurveSegment)curve_1.segments[no_seg];
                                                     // Each segment is treated as a polyline of
                                                     // vPts.Length - 1 chords between consecutive cached
                                                     // world points.
                                                     for (no_point = 0; no_point < seg.vPts.Length - 1; no_point++)
                                                     {
                                                         v1 = arPts_1[no_seg][no_point];
                                                         v2 = arPts_1[no_seg][no_point + 1];

                                                         needProjectionPointToBeBetweenInputPoints = true;
                                                         // Only the projected point written into vProject is
                                                         // used; the returned value is discarded. The flag is
                                                         // passed as true for every chord.
                                                         My3DUtil.GetPointToLineDistance(
                                                             position, 
                                                             v1, v2, 
                                                             needProjectionPointToBeBetweenInputPoints,
                                                             ref vProject
                                                             );
                                                         // rate is how far the projection lies along the
                                                         // chord. A chord of length 4 with the projection 1
                                                         // from v1 gives 0.25. A zero-length chord gives NaN
                                                         // or infinity, which is replaced by 0.
                                                         dist_1 = (vProject - v1).Length();
                                                         segLength_1 = (v2 - v1).Length();
                                                         rate = dist_1 / segLength_1;

                                                         if (float.IsInfinity(rate) || float.IsNaN(rate))
                                                         {
                                                             rate = 0;
                                                         }

                                                         // Lengths are non-negative, so this clamp keeps rate
                                                         // within 0..1.
                                                         rate = Math.Min(1, rate);
                                                         // Converts the chord position into length within the
                                                         // segment, adds the segLengths entry of the previous
                                                         // segment, then divides by TotalLength. For example,
                                                         // in-segment 2 plus previous entry 6 over total 16
                                                         // gives 0.5. A zero total length gives 0.
                                                         portionLength = CubicCurveSegment.GetInSegmentLength(seg, no_point, rate);

                                                         portionLength = 
                                                                portionLength +
                                                                 ((no_seg > 0) ? curve_1.segLengths[no_seg - 1] : 0);

                                                         portionLength = curve_1.TotalLength == 0 ? 0 : portionLength / curve_1.TotalLength;

                                                         if (float.IsInfinity(portionLength) || float.IsNaN(portionLength))
                                                         {
                                                             portionLength = 0;
                                                         }

                                                         portionLength = Math.Min(1, portionLength);
                                                         // The distance from the vertex to its projection,
                                                         // before scale is applied.
                                                         distToCirclePt = (vProject - position).Length();
                                                         // Dividing by the curve scale at the projection lets
                                                         // wider parts of the curve reach farther. Distance 3
                                                         // at scale 2 (ratio 1.5) beats distance 2 at scale 1
                                                         // (ratio 2).
                                                         scale_1 = CubicCurveSegment.GetScale(curve_1, no_seg, seg, no_point, rate);
                                                         minProjLengthOnThisCurve = distToCirclePt / scale_1;

                                                         // The comparison is strict, so on a tie the earlier
                                                         // curve in chs, segment or chord is kept.
                                                         if (minProjLength > minProjLengthOnThisCurve)
                                                         {
                                                             isFound = true;
                                                             minProjLength = minProjLengthOnThisCurve;
                                                             dist = distToCirclePt;
                                                             posInCurve = portionLength;
                                                             chBest = ch_1;
                                                             scale = scale_1;
                                                         }
                                                     }
                                                 }
                                             }

                                             // No curve qualified in soft mode, so the link is
                                             // cleared. The vertex weight is written only when it
                                             // is not already 0.
                                             if (!isFound &&
                                                 !this.selectionInfo.selectionOnly &&
                                                 this.selectionInfo.op.isInSoftSelectionMode
                                                 )
                                             {
                                                 linkInfos[i].weight = 0;
                                                 linkInfos[i].vert = null;
                                                 linkInfos[i].ch = null;
                                                 if (vertex.weight != 0)
                                                 {
                                                     Vertex.SetVertexWeight(vertex, linkInfos[i].weight);
                                                 }
                                             }
                                             if (isFound)
                                             {
                                                 // Builds a frame at the closest curve point: the
                                                 // orientation matrix for posInCurve, with its
                                                 // translation row replaced by the curve point at
                                                 // that fraction.
                                                 CurveCharacter ch = (CurveCharacter)chBest.character;
                                                 ReferenceMatrix refMatrix = selectionInfo.op.GetOrientationMatrix(ch, posInCurve);
                                                 // With no orientation matrix, nothing is written for
                                                 // this vertex and its weight stays at the 0 set at
                                                 // the start.
                                                 if (refMatrix != null)
                                                 {
                                                     SlimDX.Vector3 pos = ch.GetPoint(0, posInCurve, true);
                                                     refMatrix.matrix.M41 = pos.X;
                                                     refMatrix.matrix.M42 = pos.Y;
                                                     refMatrix.matrix.M43 = pos.Z;

                                                     // The inverse matrix maps world space into that
                                                     // frame. vPos below is the vertex expressed in frame
                                                     // coordinates.
                                                     SlimDX.Matrix matInv = SlimDX.Matrix.Invert(refMatrix.matrix);

                                                     linkInfos[i].vert = vertex;
                                                     linkInfos[i].vPosOriginal = vPosOriginal;
                                                     linkInfos[i].dist = dist;
                                                     linkInfos[i].ch = chBest;
                                                     // Selection-only mode keeps the vertex's own weight.
                                                     // Otherwise the weight is 1, and soft mode may
                                                     // replace it just below.
                                                     linkInfos[i].weight = this.selectionInfo.selectionOnly ? vertex.weight : 1;

                                                     if (!this.selectionInfo.selectionOnly && 
                                                         this.selectionInfo.op.isInSoftSelectionMode)
                                                     {
                                                         // The falloff grows with the curve scale at the
                                                         // closest point. With scale 2 and fallOut 5 the
                                                         // limit is 10, so a distance of 4 passes 0.4 to
                                                         // softSelectionClerk.GetValue. A distance of 10 or
                                                         // more, or a fallOut of 0, gives weight 0.
                                                         float fallOutInSegSpace_1 = scale * fallOut;
                                                         if (dist < fallOutInSegSpace_1)
                                                         {
                                                             linkInfos[i].weight =
                                                                 selectionInfo.op.modelDesigner.softSelectionClerk.GetValue(
                                                                 dist / fallOutInSegSpace_1
                                                                 );
                                                         }
                                                         else
                                                         {
                                                             linkInfos[i].weight = 0;
                                                         }
                                                         // The computed weight is written back onto the
                                                         // vertex itself, not only into the link.
                                                         Vertex.SetVertexWeight(linkInfos[i].vert, linkInfos[i].weight);
                                                     }

                                                     linkInfos[i].vPos = SlimDX.Vector3.TransformCoordinate(position, matInv);
                                                     // posInCurveIni keeps the fraction found at link
                                                     // time, alongside the working posInCurve.
                                                     linkInfos[i].posInCurve = linkInfos[i].posInCurveIni = posInCurve;
                                                 }
                                             }
                                         }
                                     }
                                     return;
                                 }
                            );
                }
                else
                {
                    // The sequential path runs when multithreading is disabled or there are no
                    // vertices. Its body matches the parallel lambda step for step.
                    Vertex vertex;
                    for (int i = 0; i < this.vertices.Length; i++)
                    {
                        vertex = (Vertex)this.vertices[i];
                        if (!BaseVertex.IsHidden(vertex))
                        {
                            SlimDX.Vector3 position = BaseVertex.ComputeWorldPosition(vertex);
                            SlimDX.Vector3 vPosOriginal = (SlimDX.Vector3)this.vertexPositonsOriginal2[i];
                            bool isFound = false;

                            float minProjLength = float.MaxValue;
                            float dist = float.MaxValue;

                            float posInCurve = 0;
                            float scale = 1;
                            CharacterHolder chBest = null;

                            CharacterHolder ch_1;

                            SlimDX.Vector3 vCenter_1;
                            float radius_2, maxScale_1, dist_1;
                            Curve curve_1;
                            CubicCurveSegment seg;
                            int no_seg;
                            int no_point;
                            SlimDX.Vector3 v1, v2;
                            bool needProjectionPointToBeBetweenInputPoints;
                            SlimDX.Vector3 vProject = new SlimDX.Vector3();
                            float segLength_1;
                            float rate;
                            float portionLength;
                            float distToCirclePt;
                            float scale_1;
                            float minProjLengthOnThisCurve;
                            for (int j = 0; j < chs.Count; j++)
                            {
                                ch_1 = (CharacterHolder)chs[j];
                                SlimDX.Vector3[][] arPts_1 = (SlimDX.Vector3[][])ar_arPts[j];

                                // Same bounding-sphere culling as the parallel branch: distance
                                // from center above 1.1 × (radius + maxScale × fallOut) skips this
                                // curve.
                                if (
                                    !this.selectionInfo.selectionOnly &&
                                    this.selectionInfo.op.isInSoftSelectionMode
                                    )
                                {
                                    vCenter_1 = (SlimDX.Vector3)vCenters[j];
                                    radius_2 = (float)radius[j];
                                    maxScale_1 = (float)maxScales[j];
                                    if (
                                        (position - vCenter_1).Length() >
                                        1.1f * (radius_2 + (maxScale_1 * fallOut))
                                        )
                                    {
                                        continue;
                                    }
                                }

                                curve_1 = (Curve)((CurveCharacter)ch_1.character).curves[0];

                                for (no_seg = 0; no_seg < curve_1.segments.Count; no_seg++)
                                {
                                    seg = (CubicCurveSegment)curve_1.segments[no_seg];
                                    // Walks each chord of each segment using the world-space
                                    // points cached for curve j.
                                    for (no_point = 0; no_point < seg.vPts.Length - 1; no_point++)
                                    {
                                        v1 = arPts_1[no_seg][no_point];
                                        v2 = arPts_1[no_seg][no_point + 1];

                                        needProjectionPointToBeBetweenInputPoints = true;
                                        My3DUtil.GetPointToLineDistance(
                                                             position,
                                                             v1, v2,
                                                             needProjectionPointToBeBetweenInputPoints,
                                                             ref vProject
                                                             );
                                        dist_1 = (vProject - v1).Length();
                                        segLength_1 = (v2 - v1).Length();
                                        // Fraction along the chord. Degenerate chords give NaN or
                                        // infinity, which become 0.
                                        rate = dist_1 / segLength_1;

                                        if (float.IsInfinity(rate) || float.IsNaN(rate))
                                        {
                                            rate = 0;
                                        }

                                        rate = Math.Min(1, rate);
                                        portionLength = CubicCurveSegment.GetInSegmentLength(seg, no_point, rate);

                                        // Segment-local length plus the previous segment's
                                        // segLengths entry, normalised by TotalLength into 0..1.
                                        portionLength =
                                               portionLength +
                                                ((no_seg > 0) ? curve_1.segLengths[no_seg - 1] : 0);

                                        portionLength = curve_1.TotalLength == 0 ? 0 : portionLength / curve_1.TotalLength;

                                        if (float.IsInfinity(portionLength) || float.IsNaN(portionLength))
                                        {
                                            portionLength = 0;
                                        }

                                        portionLength = Math.Min(1, portionLength);
                                        distToCirclePt = (vProject - position).Length();
                                        scale_1 = CubicCurveSegment.GetScale(curve_1, no_seg, seg, no_point, rate);
                                        // Scale-normalised distance. The smallest value over all
                                        // curves and chords wins, and ties keep the first one.
                                        minProjLengthOnThisCurve = distToCirclePt / scale_1;

                                        if (minProjLength > minProjLengthOnThisCurve)
                                        {
                                            isFound = true;
                                            minProjLength = minProjLengthOnThisCurve;
                                            dist = distToCirclePt;
                                            posInCurve = portionLength;
                                            chBest = ch_1;
                                            scale = scale_1;
                                        }
                                    }
                                }
                            }

                            // Clears the link in soft mode when no curve was in range, zeroing the
                            // vertex weight only if it is non-zero.
                            if (!isFound &&
                                !this.selectionInfo.selectionOnly && 
                                this.selectionInfo.op.isInSoftSelectionMode
                                )
                            {
                                linkInfos[i].weight = 0;
                                linkInfos[i].vert = null;
                                linkInfos[i].ch = null;
                                if (vertex.weight != 0)
                                {
                                    Vertex.SetVertexWeight(vertex, linkInfos[i].weight);
                                }
                            }
                            if (isFound)
                            {
                                CurveCharacter ch = (CurveCharacter)chBest.character;
                                // Frame at the chosen curve position. Its translation is replaced
                                // by the world point at posInCurve before inverting.
                                ReferenceMatrix refMatrix = selectionInfo.op.GetOrientationMatrix(ch, posInCurve);
                                if (refMatrix != null)
                                {
                                    SlimDX.Vector3 pos = ch.GetPoint(0, posInCurve, true);
                                    refMatrix.matrix.M41 = pos.X;
                                    refMatrix.matrix.M42 = pos.Y;
                                    refMatrix.matrix.M43 = pos.Z;

                                    SlimDX.Matrix matInv = SlimDX.Matrix.Invert(refMatrix.matrix);

                                    linkInfos[i].vert = vertex;
                                    linkInfos[i].vPosOriginal = vPosOriginal;
                                    linkInfos[i].dist = dist;
                                    linkInfos[i].ch = chBest;
                                    // Selection-only mode uses the vertex's weight. Otherwise it
                                    // is 1, or the falloff value in soft mode.
                                    linkInfos[i].weight = this.selectionInfo.selectionOnly ? vertex.weight : 1;

                                    if (!this.selectionInfo.selectionOnly && 
                                        this.selectionInfo.op.isInSoftSelectionMode)
                                    {
                                        // The same scaled falloff as the parallel branch: a
                                        // distance below scale × fallOut maps through GetValue,
                                        // and anything beyond gets 0.
                                        float fallOutInSegSpace_1 = scale * fallOut;
                                        if (dist < fallOutInSegSpace_1)
                                        {
                                            linkInfos[i].weight =
                                                    selectionInfo.op.modelDesigner.softSelectionClerk.GetValue(
                                                    dist / fallOutInSegSpace_1
                                                    );
                                        }
                                        else
                                        {
                                            linkInfos[i].weight = 0;
                                        }
                                        Vertex.SetVertexWeight(linkInfos[i].vert, linkInfos[i].weight);
                                    }

                                    linkInfos[i].vPos = SlimDX.Vector3.TransformCoordinate(position, matInv);
                                    linkInfos[i].posInCurve = linkInfos[i].posInCurveIni = posInCurve;
                                }
                            }
                        }
                    }
                }
                // When a subdivision component exists, the base mesh selection is copied to the
                // most-subdivided mesh.
                if (this.component.subdivisionComponent != null)
                {
                    Component.SynclonizeSelection_BaseMeshComponentToSubMeshComponent(this.component, this.component.mostSubDivisionMeshComponent);
                }

                // Both flags are cleared on every vertex of the component, so only links from this
                // pass can set them.
                foreach (BaseVertex vert_1 in this.component.ar_Vertexs)
                {
                    Vertex vert = (Vertex)vert_1;
                    vert.generalFlag = false;
                    vert.generalFlag1 = false;                    
                }
                

                // generalFlag marks vertices to move. generalFlag1 also marks their symmetric
                // partners whenever symmetryAxis is above -1, but a partner gets generalFlag only
                // when the designer's symmetry flag is on. Links with a null vertex or zero weight
                // mark nothing.
                foreach (LinkInfo link in this.linkInfos)
                {
                    if (link.vert != null && link.weight != 0)
                    {
                        link.vert.generalFlag = true;
                        link.vert.generalFlag1 = true;
                        if (this.component.symmetryAxis > -1)
                        {
                            BaseVertex vert = BaseVertex.GetSymmetricalVertex(link.vert);
                            if (vert != null)
                            {
                                vert.generalFlag1 = true;
                                if (this.selectionInfo.op.modelDesigner.IsSymmetryFlagOn)
                                {
                                    vert.generalFlag = true;
                                }
                            }
                        }
                    }
                }

                // Both lists are rebuilt in ar_Vertexs order from the flags: vertices_Trans from
                // generalFlag and vertices_Trans1 from generalFlag1.
                this.vertices_Trans.Clear();
                this.vertices_Trans1.Clear();
                foreach (Vertex vert in this.component.ar_Vertexs)
                {
                    if (vert.generalFlag)
                    {
                        this.vertices_Trans.Add(vert);
                    }

                    if (vert.generalFlag1)
                    {
                        this.vertices_Trans1.Add(vert);
                    }
                }

                // chs.Count == 1 with mainCh non-null means the only curve is the main path curve,
                // since it is always added first.
                if (!selectionOnly &&
                    chs.Count == 1 && mainCh != null)
                {
                    Curve curve = (Curve)((CurveCharacter)mainCh.character).curves[0];

                    this.maintainLengthPossible = true;
                    // Finds the smallest and largest posInCurve over every linkInfos entry,
                    // including unlinked ones. minPosLinkInfo is set only if some entry lies below
                    // 1. For positions 0.2 and 0.7, the span is 0.2..0.7.
                    float startPos = 1;
                    float endPos = 0;
                    foreach (LinkInfo info in this.linkInfos)
                    {
                        if (startPos > info.posInCurve)
                        {
                            startPos = info.posInCurve;
                            this.minPosLinkInfo = info;
                        }
                        if (endPos < info.posInCurve)
                        {
                            endPos = info.posInCurve;
                        }
                    }
                    
                    {
                        // Maps each position into 0..1 across the span, so 0.45 in 0.2..0.7 gives
                        // 0.5. A zero span, including the untouched start 1 and end 0, divides by
                        // 0; the resulting NaN or infinity becomes 0.
                        float posDiff = Math.Max(0, endPos - startPos);
                        for (int i = 0; i < this.linkInfos.Length; i++)
                        {
                            float posInCurve_1 = (this.linkInfos[i].posInCurve - startPos) / posDiff;
                            if (float.IsInfinity(posInCurve_1) || float.IsNaN(posInCurve_1))
                            {
                                posInCurve_1 = 0;
                            }
                            this.linkInfos[i].posInCurve_Relative = posInCurve_1;
                        }

                        // portionLength is the world-space curve length between the start and end
                        // fractions.
                        float lengthStart = Curve.GetLengthAtPoint_WorldSpace(curve, startPos);

                        float lengthEnd = Curve.GetLengthAtPoint_WorldSpace(curve, endPos);
                        float length = lengthEnd - lengthStart;
                        this.portionLength = length;
                    }
                }
            }

            /// <summary>
            /// Points every link at a new curve holder. Distances, positions, weights and frames
            /// are left as computed by BuildLink.
            /// </summary>
            internal void ChangePathCurve(CharacterHolder chNew)
            {
                for (int i = 0; i < this.linkInfos.Length; i++)
                {
                    this.linkInfos[i].ch = chNew;
                }
            }


            /// <summary>
            /// Returns true only when X, Y and Z each lie within criticalValue of 1, meaning the
            /// vector equals (1,1,1). Near 1 a float's spacing is about 1.2e-7, so this tolerance
            /// requires each component to be exactly 1.
            /// </summary>
            private static bool IsUnitVector3(SlimDX.Vector3 v)
            {
                float criticalValue = 0.0000000001f;
                return Math.Abs(1 - v.X) < criticalValue && Math.Abs(1 - v.Y) < criticalValue && Math.Abs(1 - v.Z) < criticalValue;
            }
        }
    }
}
