/*
 * Copies UV coordinates (vagu, vagv) from a source UV island onto a target island by matching the
 * target's mesh vertices to the source's mesh vertices by 3D position. Paste has two matching
 * modes. In the symmetry mode the source is mirrored across an axis plane, or reflected through
 * the midpoint of the two centroids. In the other mode each island is flattened into the plane of
 * its average normal, scaled to the same size and rotated until the shapes line up. Both modes
 * then share one fix-up step, which picks, for each target UV vertex, the source UV vertex with
 * matching edges. GetEdgeSelectionLoop walks chains of selected polygon UV edges in both
 * directions from a start edge, and the vertices property lists the distinct mesh vertices behind
 * an island's UV vertices.
 */
using System;
using System.Collections;
using SlimDX;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using System.CodeDom.Compiler;
using System.ComponentModel;
using LanlaNor;
using System.Linq;
using System.Drawing.Imaging;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        private partial class UVIsland
        {
            /// <summary>
            /// Returns true only when at least one UV vertex of islandT had its vagu and vagv
            /// overwritten from islandS. It returns false for an empty source, for a holder or
            /// component check that fails, for a paste onto itself, when no match is found, and for
            /// each early exit below. When isForSymmetry is set and symmetryPolys is non-null, the
            /// target vertex set comes from symmetryPolys rather than from islandT.vertices. UV
            /// vertices are still only written on islandT.
            /// </summary>
            public static bool Paste(Component c, UVIsland islandS, UVIsland islandT, bool isForSymmetry, ArrayList symmetryPolys)
            {
                // An empty source has no first polygon to read the component from, so the method
                // exits before indexing polys[0].
                if (islandS.polys.Count == 0)
                {
                    return false;
                }

                Polygon firstPoly = (Polygon)islandS.polys[0];
                // Only the first source polygon's component is checked. The rest of islandS is
                // assumed to belong to the same holder.
                BaseCharacterHolder holder = firstPoly.component.characterHolder;
                if (holder == null)
                {
                    return false;
                }
                if (!holder.components.Contains(firstPoly.component))
                {
                    return false;
                }

                // The holder must be one of the designer's meshSplineCharacters. Otherwise nothing
                // is pasted.
                if (!c.modelDesigner.meshSplineCharacters.Contains(holder))
                {
                    return false;
                }
                // The identity check is skipped when symmetryPolys is given, because a symmetry
                // paste may target polygons that overlap the source island.
                if (symmetryPolys == null)
                {
                    // if the island is already in this position then we are done
                    if (islandS == islandT || AreTwoPolyArraysTheSame(islandS.polys, islandT.polys))
                    {
                        return false;
                    }
                }

                // Symmetry mode: source vertices are compared against target vertices under seven
                // candidate mirror transforms, and the one with the lowest total nearest-distance
                // wins.
                if (isForSymmetry)
                {
                    ArrayList vertsS = islandS.vertices;
                    ArrayList vertsT = islandT.vertices;

                    Vector3 symmetryNormal = Vector3.Zero;
                    // With symmetryPolys, the target and source vertex sets and a combined normal
                    // are rebuilt. Without it, vertsS and vertsT stay as the islands' vertex lists
                    // and symmetryNormal stays zero.
                    if (symmetryPolys != null)
                    {
                        vertsT = new ArrayList();
                        // Marking every vertex first and then collecting each vertex only while
                        // its flag is still set gives a duplicate-free list in one pass. A vertex
                        // shared by two polygons is added once. This also leaves generalFlag
                        // cleared on every visited vertex.
                        foreach (Polygon symmetryPoly in symmetryPolys)
                        {
                            foreach (BaseVertex vertex in BasePolygon.GetVertexArray(symmetryPoly))
                            {
                                vertex.generalFlag = true;
                            }
                        }
                        foreach (Polygon symmetryPoly in symmetryPolys)
                        {
                            foreach (BaseVertex vertex in BasePolygon.GetVertexArray(symmetryPoly))
                            {
                                if (vertex.generalFlag)
                                {
                                    vertsT.Add(vertex);
                                    vertex.generalFlag = false;
                                }
                            }
                        }

                        // when you want to paste a poly into a symmetry position
                        // then we have to make the choice of islandS because
                        // we could be pasting into a welded poly
                        ArrayList polysNotInSymmetry = new ArrayList();
                        foreach (Polygon poly in islandS.polys)
                        {
                            if (!symmetryPolys.Contains(poly))
                            {
                                polysNotInSymmetry.Add(poly);
                            }
                        }

                        // The same flag technique collects the distinct vertices of the source
                        // polygons that are not part of symmetryPolys.
                        ArrayList possibleVertsS = new ArrayList();
                        foreach (Polygon poly in polysNotInSymmetry)
                        {
                            foreach (BaseVertex vertex in BasePolygon.GetVertexArray(poly))
                            {
                                vertex.generalFlag = true;
                            }
                        }
                        foreach (Polygon poly in polysNotInSymmetry)
                        {
                            foreach (BaseVertex vertex in BasePolygon.GetVertexArray(poly))
                            {
                                if (vertex.generalFlag)
                                {
                                    possibleVertsS.Add(vertex);
                                    vertex.generalFlag = false;
                                }
                            }
                        }
                        // If every source polygon is also in symmetryPolys, possibleVertsS is
                        // empty and the full islandS vertex list is kept as the source.
                        if (possibleVertsS.Count > 0)
                        {
                            vertsS = possibleVertsS;
                        }

                        // we only compare thier average normals, if they seem pretty close then we will
                        // go forward with it
                        Vector3 averageNormal = Vector3.Zero;
                        // The per-polygon average normals are summed and then normalised, so
                        // larger polygon counts on one side do not change the final direction,
                        // only its magnitude before normalising.
                        foreach (Polygon poly in symmetryPolys)
                        {
                            averageNormal += BasePolygon.GetAverageNormal(poly);
                        }

                        Vector3 averageNormal2 = Vector3.Zero;
                        foreach (Polygon poly in polysNotInSymmetry)
                        {
                            averageNormal2 += BasePolygon.GetAverageNormal(poly);
                        }

                        averageNormal = My3DUtil.NormalizeVector3(averageNormal);
                        averageNormal2 = My3DUtil.NormalizeVector3(averageNormal2);

                        // The absolute value accepts both nearly parallel and nearly opposite
                        // normals. A threshold of 0.8 corresponds to about 36.9 degrees between
                        // the directions. When the test fails, symmetryNormal stays zero and the
                        // axis-normal skips below never fire.
                        if (Math.Abs(Vector3.Dot(averageNormal, averageNormal2)) > 0.8f)
                        {
                            symmetryNormal = My3DUtil.NormalizeVector3(averageNormal + averageNormal2);
                        }
                    }

                    // 3D positions are read from each vertex's component geometry array by its
                    // vertexIndexInArray. The positions keep the same index order as vertsS and
                    // vertsT, so an index into vertexPosS maps back to vertsS.
                    Vector3[] vertexPosS = new Vector3[vertsS.Count];
                    Vector3[] vertexPosT = new Vector3[vertsT.Count];

                    Vector3 posSum = Vector3.Zero;
                    Vector3 posSum2 = Vector3.Zero;
                    for (int i = 0; i < vertsS.Count; i++)
                    {
                        Vertex vert = (Vertex)vertsS[i];
                        vertexPosS[i] = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                        posSum += vertexPosS[i];
                    }
                    for (int i = 0; i < vertsT.Count; i++)
                    {
                        Vertex vert = (Vertex)vertsT[i];
                        vertexPosT[i] = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                        posSum2 += vertexPosT[i];
                    }
                    // posSum and posSum2 become the centroids of the source and target vertex
                    // sets.
                    posSum /= vertsS.Count;
                    posSum2 /= vertsT.Count;

                    // maybe we have a problem if the sum of the different polys are not the same
                    if (vertsS.Count != vertsT.Count)
                    {
                        // With unequal vertex counts both centroids are zeroed. The axis mirrors
                        // then reflect about the origin with no centroid shift.
                        posSum = Vector3.Zero;
                        posSum2 = Vector3.Zero;
                    }

                    // symmetryMidPoint lies halfway between the two centroids, and symmetryMoveVec
                    // is the unit direction from the source centroid toward it, which is also
                    // toward the target centroid.
                    Vector3 symmetryMidPoint = .5f * (posSum + posSum2);
                    Vector3 symmetryMoveVec = My3DUtil.NormalizeVector3(symmetryMidPoint - posSum);

                    // ht keeps the target-to-source vertex map of the best transform so far, and
                    // smallestMetric keeps its total distance.
                    Hashtable ht = null;
                    float smallestMetric = float.MaxValue;
                    // try different combinations, we want to take into account the whole shape of the poly

                    int si, ei;

                    // The seven transforms are indexed 0 to 6. Types 0, 1 and 2 mirror X, Y or Z
                    // and then shift the source onto the target centroid. Types 3, 4 and 5 mirror
                    // the same axes with no shift. Type 6 reflects across the plane through
                    // symmetryMidPoint perpendicular to symmetryMoveVec.
                    si = 0; ei = 7;
                    for (int type = si; type < ei; type++)
                    {
                        // Axis types are pruned only in the symmetryPolys case. Type 6 is never
                        // pruned.
                        if (symmetryPolys != null)
                        {
                            if (type == 0 || type == 3)
                            {
                                // An axis is skipped when the combined normal points almost along
                                // it (|dot| > 0.9), or when the centroids are offset almost
                                // perpendicular to it (|dot| < 0.1), since mirroring that axis
                                // would not carry the source toward the target.
                                if (Math.Abs(Vector3.Dot(symmetryNormal, new Vector3(1, 0, 0))) > .9f)
                                {
                                    continue;
                                }
                                if (symmetryMoveVec != Vector3.Zero)
                                {
                                    if (Math.Abs(Vector3.Dot(symmetryMoveVec, new Vector3(1, 0, 0))) < .1f)
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (type == 1 || type == 4)
                            {
                                if (Math.Abs(Vector3.Dot(symmetryNormal, new Vector3(0, 1, 0))) > .9f)
                                {
                                    continue;
                                }
                                if (symmetryMoveVec != Vector3.Zero)
                                {
                                    if (Math.Abs(Vector3.Dot(symmetryMoveVec, new Vector3(0, 1, 0))) < .1f)
                                    {
                                        continue;
                                    }
                                }
                            }
                            if (type == 2 || type == 5)
                            {
                                if (Math.Abs(Vector3.Dot(symmetryNormal, new Vector3(0, 0, 1))) > .9f)
                                {
                                    continue;
                                }
                                if (symmetryMoveVec != Vector3.Zero)
                                {
                                    if (Math.Abs(Vector3.Dot(symmetryMoveVec, new Vector3(0, 0, 1))) < .1f)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }

                        // symPlaneNormal holds the source centroid after the same mirror is
                        // applied to it. It is used only to compute the centroid shift below.
                        Vector3 symPlaneNormal = posSum;

                        if (type == 0 || type == 3)
                        {
                            symPlaneNormal.X = -symPlaneNormal.X;
                        }
                        else if (type == 1 || type == 4)
                        {
                            symPlaneNormal.Y = -symPlaneNormal.Y;
                        }
                        else if (type == 2 || type == 5)
                        {
                            symPlaneNormal.Z = -symPlaneNormal.Z;
                        }
                        else
                        {
                            // For type 6 it is set to the target centroid, which makes moveAdjust
                            // zero for that type.
                            symPlaneNormal = posSum2;
                        }

                        float metric = 0;
                        Hashtable currentHT = new Hashtable();

                        // For every target vertex, the nearest transformed source vertex is found
                        // by brute force. The cost is vertsT.Count times vertsS.Count for each
                        // type.
                        for (int i = 0; i < vertexPosT.Length; i++)
                        {
                            Vector3 currentPosT = vertexPosT[i];

                            float lowestMetric = float.MaxValue;
                            int vertIndex = -1;
                            for (int j = 0; j < vertexPosS.Length; j++)
                            {
                                Vector3 currentPosS = vertexPosS[j];

                                // The copy in currentPosS is mirrored, so vertexPosS itself is
                                // never modified between types.
                                if (type == 0 || type == 3)
                                {
                                    currentPosS.X = -currentPosS.X;
                                }
                                else if (type == 1 || type == 4)
                                {
                                    currentPosS.Y = -currentPosS.Y;
                                }
                                else if (type == 2 || type == 5)
                                {
                                    currentPosS.Z = -currentPosS.Z;
                                }
                                else
                                {
                                    // Reflection across the plane through symmetryMidPoint with
                                    // unit normal symmetryMoveVec. Example: with a midpoint of
                                    // (1,0,0) and a normal of (1,0,0), a point (0,0,0) gets
                                    // 2*1*(1,0,0) added and lands at (2,0,0).
                                    currentPosS += 2 * Vector3.Dot(symmetryMidPoint - currentPosS, symmetryMoveVec) * symmetryMoveVec;
                                }

                                // The shift moves the mirrored source centroid onto the target
                                // centroid. Example: a source centroid of (2,0,0) and a target
                                // centroid of (-3,1,0) under type 0 give a mirrored centroid of
                                // (-2,0,0) and a shift of (-1,1,0). The source vertex (3,0,0)
                                // becomes (-3,0,0) and then (-4,1,0).
                                Vector3 moveAdjust = posSum2 - symPlaneNormal;

                                // this adjustment successfully captures the shapes types 0,1,2
                                // but it doesn't work for the types shifted along a 3-axis
                                if (type == 3 || type == 4 || type == 5)
                                {
                                    moveAdjust = Vector3.Zero;
                                }

                                Vector3 metricVec = currentPosT - (currentPosS + moveAdjust);
                                float mag = metricVec.Length();
                                if (mag < lowestMetric)
                                {
                                    lowestMetric = mag;
                                    vertIndex = j;
                                }
                            }

                            // The transform's score is the sum of the nearest distances over all
                            // target vertices. Lower means the mirrored shapes overlap more
                            // closely.
                            metric += lowestMetric;

                            if (vertIndex != -1)
                            {
                                // Several target vertices may map to the same source vertex,
                                // because each lookup is independent.
                                currentHT[vertsT[i]] = vertsS[vertIndex];
                            }
                        }

                        // The strict comparison means a later type with an equal score does not
                        // replace an earlier one.
                        if (smallestMetric > metric)
                        {
                            smallestMetric = metric;
                            ht = currentHT;
                        }
                    }

                    // Fix-up: each target UV vertex whose mesh vertex was mapped takes its vagu
                    // and vagv from a UV vertex of the source island on the mapped source vertex.
                    if (ht != null && ht.Count > 0)
                    {
                        // we have to fix up the connecting vertices in UV of this poly
                        Hashtable newDict = ht;
                        bool changedVertex = false;
                        foreach (UVVertex uvVert in islandT.uvVertices)
                        {
                            // find out if it is in the islandT
                            for (int i = 0; i < vertsT.Count; i++)
                            {
                                // A linear search over vertsT finds whether this UV vertex's mesh
                                // vertex is in the target set. The break statements below end the
                                // search after the first hit, whatever the outcome.
                                if ((Vertex)vertsT[i] == uvVert.vertex)
                                {
                                    // it was selected so we need to find its uvs
                                    Vertex useVert = (Vertex)newDict[vertsT[i]];
                                    // No mapping for this vertex leaves the UV vertex untouched.
                                    if (useVert == null)
                                    {
                                        break;
                                    }
                                    // A single mesh vertex can carry several UV vertices in
                                    // islandS, one per UV split, so every candidate is gathered.
                                    ArrayList possibleAdjacentUVs = new ArrayList();
                                    foreach (UVVertex possibleV in islandS.uvVertices)
                                    {
                                        if (possibleV.vertex == useVert)
                                        {
                                            possibleAdjacentUVs.Add(possibleV);
                                        }
                                    }

                                    // No source UV vertex lies on the mapped vertex, so this UV
                                    // vertex is left as it is and does not count as changed.
                                    if (possibleAdjacentUVs.Count <= 0)
                                    {
                                        break;
                                    }
                                    // From here on a value is always written, so the method's
                                    // result becomes true.
                                    changedVertex = true;
                                    UVVertex adjV = null;
                                    if (possibleAdjacentUVs.Count == 1)
                                    {
                                        adjV = (UVVertex)possibleAdjacentUVs[0];
                                    }
                                    else if (possibleAdjacentUVs.Count > 1)
                                    {
                                        // With several candidates, the first one is chosen for
                                        // which every UV edge of uvVert has a counterpart. The far
                                        // end of the target edge, mapped through newDict, must
                                        // equal the mesh vertex at the far end of some edge of the
                                        // candidate.
                                        ArrayList edges = uvVert.uvEdges;
                                        foreach (UVVertex posUV in possibleAdjacentUVs)
                                        {
                                            bool isMatch = true;
                                            ArrayList posEdges = posUV.uvEdges;
                                            foreach (UVEdge edge in edges)
                                            {
                                                // find the uv on the other end and see if the uv on
                                                // the matching island exists as well
                                                UVVertex endUV;
                                                // The far end is whichever endpoint of the edge is
                                                // not uvVert itself.
                                                if (edge.vertA != uvVert)
                                                {
                                                    endUV = edge.vertA;
                                                }
                                                else
                                                {
                                                    endUV = edge.vertB;
                                                }

                                                // check
                                                bool exists = false;
                                                foreach (UVEdge posEdge in posEdges)
                                                {
                                                    UVVertex endUV2;
                                                    if (posEdge.vertA != posUV)
                                                    {
                                                        endUV2 = posEdge.vertA;
                                                    }
                                                    else
                                                    {
                                                        endUV2 = posEdge.vertB;
                                                    }

                                                    // The far-end target mesh vertex is translated to
                                                    // its source counterpart through the same map before
                                                    // it is compared.
                                                    if (endUV2.vertex == newDict[endUV.vertex])
                                                    {
                                                        exists = true;
                                                        break;
                                                    }
                                                }
                                                if (!exists)
                                                {
                                                    isMatch = false;
                                                    break;
                                                }
                                            }
                                            if (isMatch)
                                            {
                                                adjV = posUV;
                                                break;
                                            }
                                        }
                                    }

                                    float vagu = 0;
                                    float vagv = 0;

                                    if (adjV != null)
                                    {
                                        vagu = adjV.vagu;
                                        vagv = adjV.vagv;
                                    }
                                    else
                                    {
                                        // When no candidate passes the edge test, the average of
                                        // all candidates is used. Example: candidates at vagu 0.2
                                        // and 0.4 give 0.3.
                                        foreach (UVVertex adjACU in possibleAdjacentUVs)
                                        {
                                            vagu += adjACU.vagu;
                                            vagv += adjACU.vagv;
                                        }
                                        vagu /= possibleAdjacentUVs.Count;
                                        vagv /= possibleAdjacentUVs.Count;
                                    }

                                    uvVert.vagu = vagu;
                                    uvVert.vagv = vagv;

                                    // A UV vertex is handled at most once, even if its mesh vertex
                                    // appears again in vertsT.
                                    break;
                                }
                            }
                        }

                        return changedVertex;
                    }
                    return false;
                }
                else
                {
                    // Non-symmetry mode: both islands are projected into their own planes and
                    // matched up to a rotation and a uniform scale.
                    ArrayList vertsS = islandS.vertices;
                    ArrayList vertsT = islandT.vertices;

                    if (vertsS.Count != vertsT.Count)
                    {
                        // shouldn't happen
                        return false;
                    }

                    // Each island's normal is the normalised sum of its polygons' average normals.
                    // If either sum normalises to zero, no plane can be built, and the method
                    // returns false.
                    Vector3 averageNormalS = Vector3.Zero;
                    foreach (Polygon poly in islandS.polys)
                    {
                        averageNormalS += BasePolygon.GetAverageNormal(poly);
                    }
                    averageNormalS = My3DUtil.NormalizeVector3(averageNormalS);

                    Vector3 averageNormalT = Vector3.Zero;
                    foreach (Polygon poly in islandT.polys)
                    {
                        averageNormalT += BasePolygon.GetAverageNormal(poly);
                    }
                    averageNormalT = My3DUtil.NormalizeVector3(averageNormalT);

                    if (averageNormalS == Vector3.Zero || averageNormalT == Vector3.Zero)
                    {
                        return false;
                    }

                    // Each frame uses the island normal as its Z axis. Once its translation row is
                    // set to the centroid and it is inverted, it maps world positions into
                    // island-local coordinates.
                    Matrix matrixS = My3DUtil.BuildMatrixFromZAxis(averageNormalS);
                    Matrix matrixT = My3DUtil.BuildMatrixFromZAxis(averageNormalT);

                    Vector3[] vertexPosS = new Vector3[vertsS.Count];
                    Vector3[] vertexPosT = new Vector3[vertsT.Count];

                    Vector3 posSum = Vector3.Zero;
                    Vector3 posSum2 = Vector3.Zero;

                    // A vertex counts as open if Vertex.IsOpenVertex reports it, or if it belongs
                    // to more than one attaching group. Only open vertices are tried as rotation
                    // anchors below.
                    bool[] isOpenS = new bool[vertsS.Count];
                    bool[] isOpenT = new bool[vertsT.Count];

                    int numOpenS = 0;
                    int numOpenT = 0;

                    for (int i = 0; i < vertsS.Count; i++)
                    {
                        Vertex vertS = (Vertex)vertsS[i];
                        Vertex vertT = (Vertex)vertsT[i];

                        // vertsS[i] and vertsT[i] are visited together only to share one loop,
                        // because the two lists were checked to have equal counts. Their pairing
                        // implies no correspondence.
                        isOpenS[i] = Vertex.IsOpenVertex(vertS) || vertS.component.ar_VertexAttachingGroupInfos[vertS.vertexIndexInArray].numAttachingGroups > 1;
                        isOpenT[i] = Vertex.IsOpenVertex(vertT) || vertT.component.ar_VertexAttachingGroupInfos[vertT.vertexIndexInArray].numAttachingGroups > 1;

                        if (isOpenS[i])
                        {
                            numOpenS++;
                        }
                        if (isOpenT[i])
                        {
                            numOpenT++;
                        }

                        vertexPosS[i] = vertS.component.ar_VertexGeometryInfos[vertS.vertexIndexInArray].vPos_XXX;
                        vertexPosT[i] = vertT.component.ar_VertexGeometryInfos[vertT.vertexIndexInArray].vPos_XXX;

                        posSum += vertexPosS[i];
                        posSum2 += vertexPosT[i];
                    }

                    posSum /= (float)vertsS.Count;
                    posSum2 /= (float)vertsT.Count;

                    // SlimDX uses row vectors, so M41 to M43 form the translation row. The frame's
                    // origin is placed at the island centroid.
                    matrixS.M41 = posSum.X;
                    matrixS.M42 = posSum.Y;
                    matrixS.M43 = posSum.Z;

                    matrixT.M41 = posSum2.X;
                    matrixT.M42 = posSum2.Y;
                    matrixT.M43 = posSum2.Z;

                    matrixS = Matrix.Invert(matrixS);
                    matrixT = Matrix.Invert(matrixT);

                    for (int i = 0; i < vertsS.Count; i++)
                    {
                        // After the transform, Z is the height along the island normal. Zeroing it
                        // projects each vertex onto the island plane centred on its centroid.
                        vertexPosS[i] = Vector3.TransformCoordinate(vertexPosS[i], matrixS);
                        vertexPosT[i] = Vector3.TransformCoordinate(vertexPosT[i], matrixT);

                        vertexPosS[i].Z = 0;
                        vertexPosT[i].Z = 0;
                    }

                    // maxS and maxT are the largest distances from the centroid in each projected
                    // island.
                    float maxS = float.MinValue;
                    foreach (Vector3 posS in vertexPosS)
                    {
                        float length = posS.Length();
                        if (length > maxS)
                        {
                            maxS = length;
                        }
                    }

                    float maxT = float.MinValue;
                    foreach (Vector3 posT in vertexPosT)
                    {
                        float length = posT.Length();
                        if (length > maxT)
                        {
                            maxT = length;
                        }
                    }

                    // Target points are scaled so that both islands have the same outer radius.
                    // Example: maxS of 2 and maxT of 4 give 0.5, so every target point is halved.
                    float minDistance = maxS / maxT;
                    // A zero-size target gives infinity or NaN, and a ratio outside 0.001 to 1000
                    // means the shapes differ too much in size, so both cases abort.
                    if (float.IsInfinity(minDistance) || float.IsNaN(minDistance) || minDistance < .001f || minDistance > 1000)
                    {
                        return false;
                    }

                    for (int i = 0; i < vertsS.Count; i++)
                    {
                        vertexPosT[i] = minDistance * vertexPosT[i];
                    }

                    // ht is filled only during the second pass, with the map for the best
                    // rotation.
                    Hashtable ht = new Hashtable();

                    float smallestMetric = float.MaxValue;
                    int bestFoundSIndex = -1;
                    int bestFoundTIndex = -1;

                    // Pass 0 scores every pair of an open source vertex and an open target vertex.
                    // Pass 1 repeats only the best pair and records its nearest-vertex map.
                    for (int t = 0; t < 2; t++)
                    {
                        // With no open vertex on either side, no pair is ever scored, ht stays
                        // empty, and the method returns false.
                        if (t == 1 && bestFoundSIndex == -1)
                        {
                            break;
                        }

                        for (int s = 0; s < vertexPosS.Length; s++)
                        {
                            if (t != 1 || s == bestFoundSIndex)
                            {
                                if (!isOpenS[s])
                                {
                                    continue;
                                }
                                for (int rot = 0; rot < vertexPosT.Length; rot++)
                                {
                                    if (t != 1 || rot == bestFoundTIndex)
                                    {
                                        if (!isOpenT[rot])
                                        {
                                            continue;
                                        }
                                        // The rotation about the plane normal (Z) is the angle
                                        // GetAngleBetweenTwoVectors gives from the anchor target
                                        // point to the anchor source point. This turns the target
                                        // so that the two anchors point the same way from their
                                        // centroids.
                                        Matrix rotY = Matrix.RotationZ(My3DUtil.GetAngleBetweenTwoVectors(vertexPosT[rot], vertexPosS[s], new Vector3(0, 0, 1)));

                                        float metric = 0;
                                        // As in the symmetry mode, the score is the sum of the
                                        // distances from each rotated target point to its nearest
                                        // source point.
                                        for (int i = 0; i < vertexPosT.Length; i++)
                                        {
                                            Vector3 newPos = Vector3.TransformCoordinate(vertexPosT[i], rotY);
                                            float lowestMetric = float.MaxValue;
                                            int vertIndex = -1;
                                            for (int j = 0; j < vertexPosS.Length; j++)
                                            {
                                                Vector3 metricVec = newPos - vertexPosS[j];

                                                float mag = metricVec.Length();
                                                if (mag < lowestMetric)
                                                {
                                                    lowestMetric = mag;
                                                    vertIndex = j;
                                                }
                                            }
                                            metric += lowestMetric;

                                            // Recording happens only in pass 1, which runs just
                                            // the winning pair, so ht reflects the best rotation
                                            // alone.
                                            if (t == 1 && vertIndex != -1)
                                            {
                                                ht[vertsT[i]] = vertsS[vertIndex];
                                            }
                                        }
                                        // In pass 1 the same pair yields the same score, and the
                                        // strict comparison leaves the best indices unchanged.
                                        if (smallestMetric > metric)
                                        {
                                            smallestMetric = metric;
                                            bestFoundSIndex = s;
                                            bestFoundTIndex = rot;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The same fix-up as in the symmetry mode writes vagu and vagv onto the target
                    // UV vertices through the recorded map.
                    if (ht.Count > 0)
                    {
                        // we have to fix up the connecting vertices in UV of this poly
                        Hashtable newDict = ht;
                        bool changedVertex = false;
                        foreach (UVVertex uvVert in islandT.uvVertices)
                        {
                            // find out if it is in the islandT
                            for (int i = 0; i < vertsT.Count; i++)
                            {
                                // Only the first occurrence in vertsT is handled, because every
                                // path below ends with a break.
                                if ((Vertex)vertsT[i] == uvVert.vertex)
                                {
                                    // it was selected so we need to find its uvs
                                    Vertex useVert = (Vertex)newDict[vertsT[i]];
                                    if (useVert == null)
                                    {
                                        break;
                                    }
                                    ArrayList possibleAdjacentUVs = new ArrayList();
                                    foreach (UVVertex possibleUV in islandS.uvVertices)
                                    {
                                        if (possibleUV.vertex == useVert)
                                        {
                                            possibleAdjacentUVs.Add(possibleUV);
                                        }
                                    }

                                    // Without a source UV vertex on the mapped vertex, the UV
                                    // vertex is skipped and the result is unaffected.
                                    if (possibleAdjacentUVs.Count <= 0)
                                    {
                                        break;
                                    }
                                    changedVertex = true;
                                    UVVertex adjV = null;
                                    if (possibleAdjacentUVs.Count == 1)
                                    {
                                        adjV = (UVVertex)possibleAdjacentUVs[0];
                                    }
                                    else if (possibleAdjacentUVs.Count > 1)
                                    {
                                        // Among several source candidates, the first whose edges
                                        // cover every edge of uvVert under the map is taken.
                                        ArrayList edges = uvVert.uvEdges;
                                        foreach (UVVertex possibleUV in possibleAdjacentUVs)
                                        {
                                            bool isMatch = true;
                                            ArrayList possibleEdges = possibleUV.uvEdges;
                                            foreach (UVEdge edge in edges)
                                            {
                                                // find the uv on the other end and see if the uv on
                                                // the matching island exists as well
                                                UVVertex endUV;
                                                if (edge.vertA != uvVert)
                                                {
                                                    endUV = edge.vertA;
                                                }
                                                else
                                                {
                                                    endUV = edge.vertB;
                                                }

                                                // check
                                                bool exists = false;
                                                foreach (UVEdge possibleEdge in possibleEdges)
                                                {
                                                    UVVertex endUV2;
                                                    if (possibleEdge.vertA != possibleUV)
                                                    {
                                                        endUV2 = possibleEdge.vertA;
                                                    }
                                                    else
                                                    {
                                                        endUV2 = possibleEdge.vertB;
                                                    }

                                                    // The far-end target mesh vertex is mapped through
                                                    // newDict and must match the far-end mesh vertex of
                                                    // some candidate edge.
                                                    if (endUV2.vertex == newDict[endUV.vertex])
                                                    {
                                                        exists = true;
                                                        break;
                                                    }
                                                }
                                                if (!exists)
                                                {
                                                    isMatch = false;
                                                    break;
                                                }
                                            }
                                            if (isMatch)
                                            {
                                                adjV = possibleUV;
                                                break;
                                            }
                                        }
                                    }

                                    float vagu = 0;
                                    float vagv = 0;

                                    if (adjV != null)
                                    {
                                        vagu = adjV.vagu;
                                        vagv = adjV.vagv;
                                    }
                                    else
                                    {
                                        // With no edge-consistent candidate, the candidates' vagu
                                        // and vagv values are averaged.
                                        foreach (UVVertex adjUV in possibleAdjacentUVs)
                                        {
                                            vagu += adjUV.vagu;
                                            vagv += adjUV.vagv;
                                        }
                                        vagu /= possibleAdjacentUVs.Count;
                                        vagv /= possibleAdjacentUVs.Count;
                                    }

                                    uvVert.vagu = vagu;
                                    uvVert.vagv = vagv;

                                    break;
                                }
                            }
                        }

                        // True if at least one target UV vertex received new values.
                        return changedVertex;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Collects the chain of selected polygon UV edges that passes through edge, ordered
            /// from one end of the chain to the other. The result is null as soon as any vertex
            /// along the walk has more than one selected polygon edge to continue on, because the
            /// chain would branch.
            /// </summary>
            public static ArrayList GetEdgeSelectionLoop(UVEdge edge)
            {
                ArrayList returnArray = new ArrayList();
                bool loopFound = false;
                // Direction 0 walks out through vertB and direction 1 through vertA, and both
                // walks start with edge itself in their set.
                for (int d = 0; d < 2; d++)
                {
                    ArrayList edgeSetS = new ArrayList();
                    UVEdge currentEdge = edge;
                    UVVertex nextVertex;
                    if (d == 0)
                    {
                        nextVertex = edge.vertB;
                    }
                    else
                    {
                        nextVertex = edge.vertA;
                    }
                    while (true)
                    {
                        edgeSetS.Add(currentEdge);

                        // find the next poly edge
                        UVEdge polyEdge = null;
                        // The current edge is excluded, so only edges that continue the chain are
                        // considered. Unselected edges and edges that are not polygon edges end
                        // the chain at that vertex.
                        foreach (UVEdge connectedEdge in nextVertex.uvEdges)
                        {
                            if (connectedEdge != currentEdge && connectedEdge.isPolygonEdge && connectedEdge.selected)
                            {
                                if (polyEdge == null)
                                {
                                    polyEdge = connectedEdge;
                                }
                                else
                                {
                                    // can only be one next poly edge or no loop
                                    return null;
                                }
                            }
                        }

                        if (polyEdge == null)
                        {
                            break;
                        }

                        // Returning to an edge already collected means the chain is closed. The
                        // other direction would revisit the same edges, so it is skipped.
                        if (edgeSetS.Contains(polyEdge))
                        {
                            // we found a loop
                            loopFound = true;
                            break;
                        }
                        // The walk advances to the edge's endpoint that is not the vertex it
                        // arrived through.
                        nextVertex = polyEdge.vertA != nextVertex ? polyEdge.vertA : polyEdge.vertB;
                        currentEdge = polyEdge;
                    }
                    // Direction 0 is reversed so the result runs from its far end up to edge.
                    // Example: a walk of [e0, e1, e2] is added as e2, e1, e0.
                    if (d == 0)
                    {
                        // they go in reverse order
                        for (int i = 0; i < edgeSetS.Count; i++)
                        {
                            returnArray.Add(edgeSetS[edgeSetS.Count - 1 - i]);
                        }
                    }
                    else
                    {
                        // Index 0 is the start edge, which direction 0 already added. Continuing
                        // the example, a walk of [e0, e3] appends only e3, giving e2, e1, e0, e3.
                        for (int i = 1; i < edgeSetS.Count; i++)
                        {
                            returnArray.Add(edgeSetS[i]);
                        }
                    }
                    if (loopFound)
                    {
                        break;
                    }
                }
                return returnArray;
            }

            public static ArrayList GetEdgeSelectionLoop(UVEdge edge, UVEdge refEdge, ArrayList refEdges)
            {
                // The edge has to be a poly edge and the refEdge has to
                // come from the same poly edge as well

                if (edge.isPolygonEdge && refEdge.isPolygonEdge && edge.polyEdge == refEdge.polyEdge)
                {
                    // Same walk as the single-edge overload, except that an edge continues the
                    // chain when its polyEdge equals the polyEdge of any edge in refEdges,
                    // regardless of selection.
                    ArrayList returnArray = new ArrayList();
                    bool loopFound = false;
                    for (int d = 0; d < 2; d++)
                    {
                        ArrayList edgeSetS = new ArrayList();
                        UVEdge currentEdge = edge;
                        UVVertex nextVertex;
                        if (d == 0)
                        {
                            nextVertex = edge.vertB;
                        }
                        else
                        {
                            nextVertex = edge.vertA;
                        }
                        while (true)
                        {
                            edgeSetS.Add(currentEdge);

                            // find the next poly edge
                            UVEdge polyEdge = null;
                            foreach (UVEdge connectedEdge in nextVertex.uvEdges)
                            {
                                if (connectedEdge != currentEdge)
                                {
                                    bool isConnected = false;
                                    // The membership test is linear in refEdges for each candidate
                                    // edge.
                                    foreach (UVEdge pickedEdge in refEdges)
                                    {
                                        if (connectedEdge.isPolygonEdge && connectedEdge.polyEdge == pickedEdge.polyEdge)
                                        {
                                            isConnected = true;
                                            break;
                                        }
                                    }
                                    // A second qualifying edge at the same vertex would make the
                                    // chain branch, so the method returns null.
                                    if (connectedEdge.isPolygonEdge && isConnected)
                                    {
                                        if (polyEdge == null)
                                        {
                                            polyEdge = connectedEdge;
                                        }
                                        else
                                        {
                                            // can only be one next poly edge or no loop
                                            return null;
                                        }
                                    }
                                }
                            }

                            if (polyEdge == null)
                            {
                                break;
                            }

                            if (edgeSetS.Contains(polyEdge))
                            {
                                // we found a loop
                                loopFound = true;
                                break;
                            }
                            nextVertex = polyEdge.vertA != nextVertex ? polyEdge.vertA : polyEdge.vertB;
                            currentEdge = polyEdge;
                        }
                        if (d == 0)
                        {
                            // they go in reverse order
                            for (int i = 0; i < edgeSetS.Count; i++)
                            {
                                returnArray.Add(edgeSetS[edgeSetS.Count - 1 - i]);
                            }
                        }
                        else
                        {
                            for (int i = 1; i < edgeSetS.Count; i++)
                            {
                                returnArray.Add(edgeSetS[i]);
                            }
                        }
                        if (loopFound)
                        {
                            break;
                        }
                    }
                    // The list runs from the far end of direction 0 through edge to the far end of
                    // direction 1.
                    return returnArray;
                }

                // null is also the result when edge and refEdge are not polygon edges on the same
                // polyEdge.
                return null;
            }

            /// <summary>
            /// Builds a new list on every access: the distinct mesh vertices of uvVertices, in the
            /// order first seen. Contains makes this quadratic in the UV vertex count, and Paste
            /// reads it more than once.
            /// </summary>
            public ArrayList vertices
            {
                get
                {
                    ArrayList vertices = new ArrayList();
                    foreach (UVVertex uv in uvVertices)
                    {
                        if (!vertices.Contains(uv.vertex))
                        {
                            vertices.Add(uv.vertex);
                        }
                    }

                    return vertices;
                }
            }

            /// <summary>
            /// True when faceCellInfo has been assigned.
            /// </summary>
            public bool HasFaceCellInfo
            {
                get
                {
                    return faceCellInfo != null;
                }
            }
        }
    }
}
