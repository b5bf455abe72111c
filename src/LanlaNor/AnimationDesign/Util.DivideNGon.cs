/*
 * Splits one polygon of a component by adding a single diagonal edge between two of its vertices,
 * and returns the new polygons it produced. It first collects candidate corner vertices, either by
 * testing each corner against a 2D region (the vertex positions are mapped through regionMatInvert
 * and flattened onto Y/Z) or, without a region, by comparing each corner's bisector with the
 * polygon's bounding center. Each candidate is then paired with the best-scoring opposite vertex,
 * and the cut is made through CreateAnEdgeBtwTwoVertices. When mustDivide is set and no candidate
 * corner was found, a second selection scores every non-adjacent vertex pair in region space and
 * cuts the best one. Free polygon slots in the component are grown before any cut, and any
 * returned polygon not found in c.ar_Polys is dropped from the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Returns an ArrayList of Polygon objects produced by the cut, which is empty when poly
        /// has three or fewer edges or no acceptable diagonal is found. hasChanges is only ever set
        /// to true, and only when the component's geometry storage is reallocated. The region path
        /// runs only when both region and regionMatInvert are non-null.
        /// </summary>
        public static System.Collections.ArrayList DivideNGon(Component c, Polygon poly, bool oneCutOnly, bool mustDivide, Region region, ReferenceMatrix regionMatInvert, int subobjectExpandAmount, bool isFlatPoly,
        ref bool hasChanges)
        {
            // The incoming value is replaced, so the cut loop below stops after the first
            // successful cut and every shared polygon is treated as poly itself.
            oneCutOnly = true;

            System.Collections.ArrayList al = new System.Collections.ArrayList();
            // Triangles and smaller polygons cannot take a diagonal, so they fall straight through
            // to returning the empty list.
            if (BasePolygon.NumPolyEdges_XXX(poly) > 3)
            {
                BaseVertex[] vertChain = BasePolygon.GetVertexArray(poly);
                BaseEdge[] edgeChain = BasePolygon.GetEdgeArray(poly);
                // Maps each vertex object to its vPos_XXX at entry; all later 3D direction and
                // distance tests read positions from here rather than from the component arrays.
                System.Collections.Hashtable originalPositions = new System.Collections.Hashtable();
                SlimDX.Vector3 polyN = BasePolygon.GetPolygonNormalBaseOnArea(poly);
                foreach (Vertex vert in vertChain)
                {
                    SlimDX.Vector3 orig = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                    originalPositions[vert] = orig;
                }
                System.Collections.ArrayList convexVerts = new System.Collections.ArrayList();
                SlimDX.Vector3 polyCenter = BasePolygon.GetPolygonBoundingCenter(poly);
                SlimDX.Vector3[] regionPolyPoints = null;
                SlimDX.Vector3[] preVertDirs = null, nextVertDirs = null;
                bool[] vertHasConvexInfo = null;
                // Region mode: each vertex is transformed into region space and X is zeroed, so
                // the outline lies in the Y/Z plane that Region.IsVisible is queried with.
                if (region != null && regionMatInvert != null)
                {
                    regionPolyPoints = new SlimDX.Vector3[vertChain.Length];
                    for (int i = 0; i < vertChain.Length; i++)
                    {
                        Vertex vert = (Vertex)vertChain[i];
                        regionPolyPoints[i] = SlimDX.Vector3.TransformCoordinate(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX, regionMatInvert.matrix);
                        regionPolyPoints[i].X = 0;
                    }
                    // Per-vertex unit directions to the previous and next vertex in region space,
                    // filled in during the first pass and reused by the fallback selections.
                    preVertDirs = new SlimDX.Vector3[vertChain.Length];
                    nextVertDirs = new SlimDX.Vector3[vertChain.Length];
                    vertHasConvexInfo = new bool[vertChain.Length];
                }


                float oneCutMinDist = float.MaxValue;
                int separationPointIndex = -1;//The point's the index of vertex being used for cutting by 2 lines, not by 1 line
                // Pass 0 examines every vertex; pass 1 reruns the loop body for the single vertex
                // chosen as separationPointIndex, and only when one was chosen.
                for (int repeatIndex = 0; repeatIndex < 2; repeatIndex++)
                {
                    if (repeatIndex == 1 && separationPointIndex == -1)
                        break;

                    for (int vertIndex = 0; vertIndex < vertChain.Length; vertIndex++)
                    {
                        if (repeatIndex == 1 && vertIndex != separationPointIndex)
                            continue;
                        Vertex vert = (Vertex)vertChain[vertIndex];
                        BaseEdge preEdgeInChain = edgeChain[(edgeChain.Length + vertIndex - 1) % edgeChain.Length];
                        BaseEdge nextEdgeInChain = edgeChain[(vertIndex + 1) % edgeChain.Length];
                        // Region branch: corners are judged in flattened region space, but the
                        // directions stored for the cut come from the 3D positions.
                        if(region != null && regionMatInvert != null)
                        {
                            BaseVertex prevVertexInChain = vertChain[(vertChain.Length + vertIndex - 1) % vertChain.Length];
                            BaseVertex nextVertexInChain = vertChain[(vertIndex + 1) % vertChain.Length];
                            SlimDX.Vector3 vertPosition = regionPolyPoints[vertIndex];
                            SlimDX.Vector3 preV = regionPolyPoints[(vertChain.Length + vertIndex - 1) % vertChain.Length] - vertPosition;
                            SlimDX.Vector3 nextV = regionPolyPoints[(vertIndex + 1) % vertChain.Length] - vertPosition;

                            SlimDX.Vector3 preNormalized = My3DUtil.NormalizeVector3(preV);
                            SlimDX.Vector3 nextNormalized = My3DUtil.NormalizeVector3(nextV);
                            preVertDirs[vertIndex] = preNormalized;
                            nextVertDirs[vertIndex] = nextNormalized;
                            // A zero direction means a neighbour coincides with this vertex; such
                            // corners are skipped but keep their zero entries in
                            // preVertDirs/nextVertDirs.
                            if(preNormalized!=SlimDX.Vector3.Zero && nextNormalized != SlimDX.Vector3.Zero)
                            {
                                SlimDX.Vector3 secondV = nextNormalized;
                                // Despite its name, cosA holds the angle between the two edge
                                // directions, as the comparisons with snapRangeAngleRadian and 180
                                // degrees show.
                                float cosA = My3DUtil.GetAngleBetweenTwoVectors(preNormalized, secondV);
                                // Skips corners whose edges are nearly folded back (angle near 0)
                                // or nearly straight (angle near 180 degrees).
                                if (cosA > My3DUtil.snapRangeAngleRadian && Math.Abs(Geometry.DegreeToRadian(180) - cosA) > My3DUtil.snapRangeAngleRadian)
                                {
                                    // Sum of the two unit edge directions, which points into the
                                    // wedge between the edges.
                                    SlimDX.Vector3 dividerDir = My3DUtil.NormalizeVector3(preNormalized + nextNormalized);
                                    if (dividerDir != SlimDX.Vector3.Zero)
                                    {
                                        // Test distance grows as the corner sharpens: 90 degrees
                                        // gives 1/sin(45°) ≈ 1.414, so the test point sits about
                                        // 2.83 units behind the vertex; 60 degrees gives 2, so 4
                                        // units.
                                        float length = 1 / (float)Math.Sin(0.5f * cosA);
                                        if (float.IsInfinity(length) || float.IsNaN(length))
                                            length = 100;
                                        // Caps the distance at 100 so a very sharp corner does not
                                        // push the test point far outside the outline.
                                        length = Math.Min(length, 100);
                                        // The test point lies on the side opposite the bisector;
                                        // if it falls inside the region, the outline bends inward
                                        // at this vertex, as at a reflex corner.
                                        SlimDX.Vector3 testPosition = vertPosition - 2 * length * dividerDir;
                                        // On pass 1 the region test is bypassed so the chosen
                                        // separation vertex is always added as a candidate.
                                        if (region.IsVisible(testPosition.Y, testPosition.Z) || repeatIndex == 1)
                                        {
                                            SlimDX.Vector3 dir1 = My3DUtil.NormalizeVector3((SlimDX.Vector3)originalPositions[prevVertexInChain] - (SlimDX.Vector3)originalPositions[vert]);
                                            SlimDX.Vector3 dir2 = My3DUtil.NormalizeVector3((SlimDX.Vector3)originalPositions[nextVertexInChain] - (SlimDX.Vector3)originalPositions[vert]);
                                            // The last argument is the 3D distance from the vertex
                                            // to the polygon's bounding center.
                                            QuadTriConvexInfo tci = new QuadTriConvexInfo(vert, vertIndex, dir1, dir2, (polyCenter - (SlimDX.Vector3)originalPositions[vert]).Length());
                                            convexVerts.Add(tci);
                                            if (repeatIndex == 0)
                                                vertHasConvexInfo[vertIndex] = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a region, only the first pass does any work; the second pass
                            // never starts because separationPointIndex stays -1.
                            if (repeatIndex == 0)
                            {
                                BaseVertex prevVertexInChain = vertChain[(vertChain.Length + vertIndex - 1) % vertChain.Length];
                                BaseVertex nextVertexInChain = vertChain[(vertIndex + 1) % vertChain.Length];
                                SlimDX.Vector3 vertPosition = (SlimDX.Vector3)originalPositions[vert];
                                SlimDX.Vector3 preV = (SlimDX.Vector3)originalPositions[prevVertexInChain] - vertPosition;
                                SlimDX.Vector3 nextV = (SlimDX.Vector3)originalPositions[nextVertexInChain] - vertPosition;

                                SlimDX.Vector3 preNormalized = My3DUtil.NormalizeVector3(preV);
                                SlimDX.Vector3 nextNormalized = My3DUtil.NormalizeVector3(nextV);
                                if (preNormalized != SlimDX.Vector3.Zero && nextNormalized != SlimDX.Vector3.Zero)
                                {
                                    SlimDX.Vector3 secondV = nextNormalized;
                                    // Flipping next into the same half-space as pre keeps the
                                    // measured angle at most 90 degrees, so one threshold rejects
                                    // both straight and folded-back corners.
                                    if (SlimDX.Vector3.Dot(preNormalized, nextNormalized) < 0)
                                        secondV = -nextNormalized;

                                    if (My3DUtil.GetAngleBetweenTwoVectors(preNormalized, secondV) > My3DUtil.snapRangeAngleRadian)
                                    {
                                        SlimDX.Vector3 dividerDir = My3DUtil.NormalizeVector3(preNormalized + nextNormalized);

                                        SlimDX.Vector3 comparingPoint = polyCenter - (SlimDX.Vector3)originalPositions[vert];
                                        // A corner whose bisector points away from the bounding
                                        // center is taken as a candidate.
                                        if (SlimDX.Vector3.Dot(dividerDir, comparingPoint) < 0)
                                        {
                                            QuadTriConvexInfo tci = new QuadTriConvexInfo(vert, vertIndex, preNormalized, nextNormalized, (polyCenter - (SlimDX.Vector3)originalPositions[vert]).Length());
                                            convexVerts.Add(tci);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Region-only fallback after pass 0 finds no candidate and mustDivide is set:
                    // choose one vertex to force into the list on pass 1.
                    if (repeatIndex == 0 && convexVerts.Count == 0 & mustDivide && region != null && preVertDirs != null)
                    {
                        float convexDot = 0;
                        float minConvexDot = float.MinValue;
                        int leastConvexIndex = -1;
                        float concaveDot = 0;
                        float minConcaveDot = float.MinValue;
                        int leastConcaveIndex = -1;
                        for (int vertIndex = 0; vertIndex < vertChain.Length; vertIndex++)
                        {

                            Vertex vert = (Vertex)vertChain[vertIndex];

                            SlimDX.Vector3 preDir = preVertDirs[vertIndex];
                            SlimDX.Vector3 nextDir = nextVertDirs[vertIndex];
                            float dot = SlimDX.Vector3.Dot(preDir, nextDir);
                            // Near-parallel and near-antiparallel edge pairs give no usable turn
                            // direction and are left out of both counts.
                            if (dot >= My3DUtil.SnapRangeAngleDot || dot <= -My3DUtil.SnapRangeAngleDot)
                                continue;

                            SlimDX.Vector3 cross = SlimDX.Vector3.Cross(nextDir, preDir);
                            // With X zeroed the cross product points along X, so its sign tells
                            // which way the outline turns at this vertex.
                            if (cross.X < 0)
                            {
                                convexDot += 1;
                                // Keeps the largest dot in each group, that is the vertex with the
                                // smallest angle between its two edge directions.
                                if (minConvexDot < dot)
                                {
                                    minConvexDot = dot;
                                    leastConvexIndex = vertIndex;
                                }
                            }
                            else
                            {
                                concaveDot += 1;
                                if (minConcaveDot < dot)
                                {
                                    minConcaveDot = dot;
                                    leastConcaveIndex = vertIndex;
                                }
                            }

                        }
                        // Takes the sharpest vertex from whichever turn direction occurs less
                        // often; on a tie the second group is used.
                        if (convexDot < concaveDot)
                        {
                            if (leastConvexIndex != -1)
                                separationPointIndex = leastConvexIndex;
                        }
                        else
                        {
                            if (leastConcaveIndex != -1)
                                separationPointIndex = leastConcaveIndex;
                        }
                    }

                }
                bool foundWithConvexInfo = false;
                // 15 degrees in radians (about 0.2618), added to both scoring formulas below so a
                // zero angle term does not cancel the distance.
                float snapRangeAngle = Geometry.DegreeToRadian(15);
                if (convexVerts.Count > 0)
                {
                    float maxDistToPolyCenter = float.MinValue;
                    // Center from GetPolygonCenter, moved into region space; maxDistToPolyCenter
                    // only scales the intersection tolerance below.
                    SlimDX.Vector3 regionPolyCenter = BasePolygon.GetPolygonCenter(poly);
                    if(region != null && regionMatInvert != null)
                    {
                        regionPolyCenter = SlimDX.Vector3.TransformCoordinate(regionPolyCenter, regionMatInvert.matrix);
                        regionPolyCenter.X = 0;
                        for (int vertIndex = 0; vertIndex < vertChain.Length; vertIndex++)
                        {
                            float tempDist = (regionPolyPoints[vertIndex] - regionPolyCenter).Length();
                            if (tempDist > maxDistToPolyCenter)
                                maxDistToPolyCenter = tempDist;
                        }
                    }
                    if (convexVerts.Count > 1)
                        convexVerts.Sort(new QuadTriConvexInfoSortClass());
                    // Edges created in this call; a later cut that overlaps one of them is
                    // skipped.
                    System.Collections.ArrayList edgesAlreadyCut = new System.Collections.ArrayList();
                    float distToCenter = float.MaxValue;
                    for (int k = 0; k < convexVerts.Count; k++)
                    {
                        Vertex vert1 = ((QuadTriConvexInfo)convexVerts[k]).vert;
                        SlimDX.Vector3 dir1 = ((QuadTriConvexInfo)convexVerts[k]).dir1;
                        SlimDX.Vector3 dir2 = ((QuadTriConvexInfo)convexVerts[k]).dir2;
                        // Bisector of the two 3D edge directions at the candidate vertex.
                        SlimDX.Vector3 dirD = My3DUtil.NormalizeVector3(dir1 + dir2);
                        int vert1Index = -1;
                        for (int i = 0; i < vertChain.Length; i++)
                        {
                            if (vertChain[i] == vert1)
                            {
                                vert1Index = i;
                                break;
                            }
                        }
                        if (vert1Index == -1)
                            continue;
                        Vertex minDistVert = null;
                        float minDist = float.MaxValue;
                        System.Collections.ArrayList tris = new System.Collections.ArrayList();
                        for (int i = 0; i < vertChain.Length; i++)
                        {
                            Vertex vert2 = (Vertex)vertChain[i];
                            // A partner must differ from vert1, pass the OnSameEdge and
                            // OnSamePolygon checks, and yield a shared polygon.
                            if (vert2 != vert1 && !OnSameEdge(vert1, vert2) && Util.OnSamePolygon(vert1, vert2, out Polygon sharedPoly))
                            {
                                if (oneCutOnly)
                                    sharedPoly = poly;

                                bool intersect = false;
                                // Rejects the diagonal if it crosses any polygon edge not touching
                                // vert1 or vert2; tolerance is 0.001 of the largest vertex
                                // distance, e.g. 0.2 for a distance of 200.
                                if (sharedPoly != null && region != null && regionMatInvert != null)
                                {
                                    SlimDX.Vector3 regionVert1 = regionPolyPoints[vert1Index];
                                    SlimDX.Vector3 regionVert2 = regionPolyPoints[i];
                                    for (int m = 0; m < vertChain.Length; m++)
                                    {
                                        Vertex tempVertA = (Vertex)vertChain[m];
                                        Vertex tempVertB = (Vertex)vertChain[(m + 1) % vertChain.Length];
                                        if (tempVertA != vert1 && tempVertA != vert2 && tempVertB != vert1 && tempVertB != vert2)
                                        {
                                            SlimDX.Vector3 tempPointA = regionPolyPoints[m];
                                            SlimDX.Vector3 tempPointB = regionPolyPoints[(m + 1) % vertChain.Length];
                                            if (My3DUtil.LineIntersectWithEachOther_NoParallelCheck(regionVert1, regionVert2, tempPointA, tempPointB, 0.001f * maxDistToPolyCenter))
                                            {
                                                intersect = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (!intersect)
                                {
                                    SlimDX.Vector3 testDir = (SlimDX.Vector3)originalPositions[vert2] - (SlimDX.Vector3)originalPositions[vert1];
                                    bool canUse = false;
                                    // Accepted when the diagonal points against the bisector, or
                                    // when it lies outside the wedge spanned by dir1 and dir2 (the
                                    // two cross products then point opposite ways).
                                    if (SlimDX.Vector3.Dot(dirD, testDir) < 0)
                                    {
                                        canUse = true;
                                    }
                                    else
                                    {
                                        SlimDX.Vector3 crossA = SlimDX.Vector3.Cross(dir1, testDir);
                                        SlimDX.Vector3 crossB = SlimDX.Vector3.Cross(testDir, dir2);
                                        if (SlimDX.Vector3.Dot(crossA, crossB) < 0)
                                            canUse = true;
                                    }
                                    if (canUse && region != null && regionMatInvert != null)
                                    {
                                        SlimDX.Vector3 regionVert1 = regionPolyPoints[((QuadTriConvexInfo)convexVerts[k]).vertIndex];
                                        SlimDX.Vector3 regionVert2 = regionPolyPoints[i];
                                        //testing points between the two vertices, because region is a bit of curve
                                        //sometimes, there might be some cases we miss here that there are concaves on the outline.
                                        int indexingTotal = 1;
                                        // With indexingTotal 1, progressBy is 0.5, so only the
                                        // diagonal's midpoint is checked against the region.
                                        float progressBy = 1f / (indexingTotal + 1);
                                        for (int pp = 0; pp < indexingTotal; pp++)
                                        {
                                            float progression = (pp + 1) * progressBy;
                                            SlimDX.Vector3 vertWithProg = regionVert1 + progression * (regionVert2 - regionVert1);
                                            if (!region.IsVisible(vertWithProg.Y, vertWithProg.Z))
                                            {
                                                canUse = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (canUse)
                                    {
                                        SlimDX.Vector3 tV = (SlimDX.Vector3)originalPositions[vert2] - (SlimDX.Vector3)originalPositions[vert1];
                                        // rAngle is 0 when the diagonal points exactly opposite
                                        // the bisector and grows as it turns away.
                                        float rAngle = (float)(Math.PI) - My3DUtil.GetAngleBetweenTwoVectors(dirD, tV);
                                        float tempTest = tV.Length();
                                        float ang0 = My3DUtil.GetAngleBetweenTwoVectors(dir1, tV);
                                        float ang1 = My3DUtil.GetAngleBetweenTwoVectors(dir2, tV);
                                        // Stores the partner, its deviation from the
                                        // anti-bisector, the smaller angle to either adjacent
                                        // edge, and the diagonal length.
                                        Util.QuadTriInfo ti = new Util.QuadTriInfo(vert2, rAngle, Math.Min(ang0, ang1), tempTest);
                                        tris.Add(ti);
                                    }
                                }
                            }
                        }
                        if (tris.Count > 1)
                            tris.Sort(new Util.QuadTriInfoSortClass());
                        float minAngle = float.MaxValue;
                        for (int j = 0; j < tris.Count; j++)
                        {
                            Util.QuadTriInfo ti = (Util.QuadTriInfo)tris[j];
                            if (ti.vert != vert1)
                            {
                                float tempAngle = ti.angle;
                                float tempDist = ti.dist;
                                // Lower is better: rAngle 0, length 10 and side angle 90° give (0
                                // + 0.2618) × 10 / 1.5708 ≈ 1.67. A zero side angle gives
                                // infinity, so that partner is never chosen.
                                float tempCompareValue = (ti.angle + snapRangeAngle) * ti.dist / ti.angleSide;
                                // Strict comparison keeps the earliest entry in sorted order when
                                // scores tie.
                                if (minAngle > tempCompareValue)
                                {
                                    minAngle = tempCompareValue;
                                    minDistVert = ti.vert;
                                }
                            }
                        }
                        if (minDistVert != null && !OnSameEdge(vert1, minDistVert))
                        {
                            bool alreadyCut = false;
                            foreach (Edge eg in edgesAlreadyCut)
                            {
                                BaseVertex bv1 = BaseEdge.GetVertA(eg);
                                BaseVertex bv2 = BaseEdge.GetVertB(eg);
                                if (My3DUtil.IsTwoLinesOverlaped(vert1.component.ar_VertexGeometryInfos[vert1.vertexIndexInArray].vPos_XXX, minDistVert.component.ar_VertexGeometryInfos[minDistVert.vertexIndexInArray].vPos_XXX, bv1.component.ar_VertexGeometryInfos[bv1.vertexIndexInArray].vPos_XXX, bv2.component.ar_VertexGeometryInfos[bv2.vertexIndexInArray].vPos_XXX, My3DUtil.VolumeScaleSnapRange))
                                {
                                    alreadyCut = true;
                                    break;
                                }
                            }
                            if (!alreadyCut)
                            {
                                foundWithConvexInfo = true;
                                // Ensures at least four free polygon slots before cutting; the
                                // growth amount is the largest of 100, the vertex count and
                                // subobjectExpandAmount, e.g. 250 for 6 vertices and an expand
                                // amount of 250.
                                if ((c.ar_Polys.Length - c.lastPolyIndex) < 4)
                                {
                                    c.AllocateNewGeometryInMemory(0, Math.Max(100, Math.Max(vertChain.Length, subobjectExpandAmount)), Math.Max(100, Math.Max(vertChain.Length, subobjectExpandAmount)));
                                    hasChanges = true;
                                }
                                Edge resultEdge, resultEdgeB;
                                Vertex newVert;
                                Polygon rPlyA, rPlyB, shPoly;
                                CreateAnEdgeBtwTwoVertices(c, poly, vert1, minDistVert, false, out resultEdge, out resultEdgeB, out newVert, out rPlyA, out rPlyB, out shPoly);
                                // Only rPlyB and shPoly are returned; rPlyA and the new edges are
                                // not.
                                al.Add(rPlyB);
                                al.Add(shPoly);
                                edgesAlreadyCut.Add(resultEdge);
                                // al has just gained two entries, so with oneCutOnly forced true
                                // the candidate loop always ends after the first cut.
                                if (oneCutOnly)
                                {
                                    if (al.Count > 0)
                                        break;
                                }
                            }
                        }
                    }

                    // Drops any returned polygon that BasePolygon.Contains does not find in
                    // c.ar_Polys, done in two steps so the list is not changed while enumerated.
                    System.Collections.ArrayList rgllArrayToDelete = new System.Collections.ArrayList();
                    foreach (Polygon rgllEachSh in al)
                    {
                        if (!BasePolygon.Contains(rgllEachSh, c.ar_Polys))
                        {
                            rgllArrayToDelete.Add(rgllEachSh);
                        }
                    }
                    foreach (Polygon rgllEachSh in rgllArrayToDelete)
                    {
                        al.Remove(rgllEachSh);
                    }

                }
                // Second fallback, for region mode with mustDivide, when no candidate corner
                // existed: score every pair of non-adjacent vertices directly.
                if (!foundWithConvexInfo && convexVerts.Count == 0 & mustDivide && region != null && preVertDirs != null)
                {
                    float sumAngles = 2 * (float)(Math.PI);
                    float snapRange = My3DUtil.snapRangeAngleRadian;
                    int bestIndexVert1 = -1, bestIndexVert2 = -1;
                    float bestDist = float.MaxValue;
                    for (int vertIndex = 0; vertIndex < vertChain.Length; vertIndex++)
                    {
                        SlimDX.Vector3 preNormalized = preVertDirs[vertIndex];
                        SlimDX.Vector3 nextNormalized = nextVertDirs[vertIndex];
                        if (preNormalized == SlimDX.Vector3.Zero || nextNormalized == SlimDX.Vector3.Zero)
                            continue;
                        for (int vertIndex2 = vertIndex + 1; vertIndex2 < vertChain.Length; vertIndex2++)
                        {
                            // Skips the pair when vertIndex2 is a neighbour of vertIndex, since
                            // that segment is already an edge.
                            if (vertIndex2 == vertIndex || (vertChain.Length + vertIndex2 - 1) % vertChain.Length == vertIndex || (vertIndex2 + 1) % vertChain.Length == vertIndex)
                                continue;
                            SlimDX.Vector3 preNormalized2 = preVertDirs[vertIndex2];
                            SlimDX.Vector3 nextNormalized2 = nextVertDirs[vertIndex2];
                            SlimDX.Vector3 lineVector = regionPolyPoints[vertIndex2] - regionPolyPoints[vertIndex];
                            SlimDX.Vector3 divVector1 = lineVector;
                            // Each end's copy of the diagonal is turned to the bisector side of
                            // that end's corner.
                            if (SlimDX.Vector3.Dot(divVector1, preNormalized + nextNormalized) < 0)
                                divVector1 = -divVector1;
                            SlimDX.Vector3 divVector2 = lineVector;
                            if (SlimDX.Vector3.Dot(divVector2, preNormalized2 + nextNormalized2) < 0)
                                divVector2 = -divVector2;

                            // Requires the diagonal to lie between the two edge directions at each
                            // end, so it splits both corners.
                            if (SlimDX.Vector3.Dot(SlimDX.Vector3.Cross(preNormalized, divVector1), SlimDX.Vector3.Cross(nextNormalized, divVector1)) >= 0)
                                continue;
                            if (SlimDX.Vector3.Dot(SlimDX.Vector3.Cross(preNormalized2, divVector2), SlimDX.Vector3.Cross(nextNormalized2, divVector2)) >= 0)
                                continue;

                            float angle1 = My3DUtil.GetAngleBetweenTwoVectors(divVector1, preNormalized);
                            float angle2 = My3DUtil.GetAngleBetweenTwoVectors(divVector1, nextNormalized);
                            float angle3 = My3DUtil.GetAngleBetweenTwoVectors(divVector2, preNormalized2);
                            float angle4 = My3DUtil.GetAngleBetweenTwoVectors(divVector2, nextNormalized2);
                            if (angle1 <= snapRange || angle2 <= snapRange || angle3 <= snapRange || angle4 <= snapRange)
                                continue;

                            // Rejects diagonals that split a corner very unevenly: a ratio of 0.01
                            // or less means one part is at most 1% of the other.
                            float ratio1 = angle1 < angle2 ? angle1 / angle2 : angle2 / angle1;
                            float ratio2 = angle3 < angle4 ? angle3 / angle4 : angle4 / angle3;
                            if (ratio1 <= 0.01f || ratio2 <= 0.01f)
                                continue;
                            float deltaA = Math.Abs(angle1 - angle2);
                            float deltaB = Math.Abs(angle3 - angle4);
                            float deltaAll = deltaA + deltaB;

                            float minAngle = Math.Min(angle1, Math.Min(angle2, Math.Min(angle3, angle4)));
                            // Score is length × (15° + imbalance at both ends + distance of the
                            // four angles' sum from 2π) / smallest angle; e.g. length 10 with all
                            // four angles 45° gives 10 × (0.2618 + 0 + 3.1416) / 0.7854 ≈ 43.3.
                            deltaAll = lineVector.Length() * (snapRangeAngle + deltaAll + Math.Abs(sumAngles - angle1 - angle2 - angle3 - angle4)) / minAngle;

                            if (deltaAll >= bestDist)
                                continue;

                            bestDist = deltaAll;
                            bestIndexVert1 = vertIndex;
                            bestIndexVert2 = vertIndex2;
                        }
                    }
                    // Makes the cut only if some pair passed every filter; otherwise al stays
                    // empty.
                    if (bestIndexVert1 != -1)
                    {
                        Vertex vert1 = (Vertex)vertChain[bestIndexVert1];
                        Vertex vert2 = (Vertex)vertChain[bestIndexVert2];
                        // Same slot growth and pruning as the first cut path.
                        if ((c.ar_Polys.Length - c.lastPolyIndex) < 4)
                        {
                            c.AllocateNewGeometryInMemory(0, Math.Max(100, Math.Max(vertChain.Length, subobjectExpandAmount)), Math.Max(100, Math.Max(vertChain.Length, subobjectExpandAmount)));
                            hasChanges = true;
                        }
                        Edge resultEdge, resultEdgeB;
                        Vertex newVert;
                        Polygon polyA, polyB, shPoly;
                        CreateAnEdgeBtwTwoVertices(c, poly, vert1, vert2, false, out resultEdge, out resultEdgeB, out newVert, out polyA, out polyB, out shPoly);
                        al.Add(polyB);
                        al.Add(shPoly);
                        System.Collections.ArrayList rgllArrayToDelete = new System.Collections.ArrayList();
                        foreach (Polygon rgllEachSh in al)
                        {
                            if (!BasePolygon.Contains(rgllEachSh, c.ar_Polys))
                            {
                                rgllArrayToDelete.Add(rgllEachSh);
                            }
                        }
                        foreach (Polygon rgllEachSh in rgllArrayToDelete)
                        {
                            al.Remove(rgllEachSh);
                        }
                    }
                }
            }
            // Holds the polygons from at most one cut, after pruning.
            return al;
        }

    }
}
