/*
 * Computes how far, and in which direction, a point inserted near a vertex moves when edges
 * meeting there are chamfered. The three ComputePolygonInsertVertMoveValue variants work on two
 * edges that share a vertex. They turn the two edge directions into unit vectors and add them into
 * a bisector. Where the corner is clearly bent, they scale the vector so its tip sits at unit
 * distance from both edge lines. Otherwise they fall back to a direction perpendicular to the
 * nearly straight line, or, in the first variant, to the averaged inward face direction.
 * ComputeEdgeInsertVertMoveValueBooleanStyle walks the vertex's edge ring to find the nearest
 * selected edge on each side, applies the same bisector logic in an averaged tangent plane, and
 * replaces the result with scaled inward face directions when both bounding faces are known. Every
 * variant replaces a non-finite result with zero, and the ring version returns null instead of a
 * zero vector.
 */
using System;
using System.Collections;

using SlimDX;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
        /// <summary>
        /// Writes every out value. moveMax is Single.MaxValue on every path. isNormalPolyInserPt
        /// tells whether the scaled bisector branch was taken (true) or the face-normal fallback
        /// (false).
        /// </summary>
        private static void ComputePolygonInsertVertMoveValue_Obselete(Edge selectedEdgeA, Edge selectedEdgeB, float edgeWeightA, float edgeWeightB, Edge edge, Polygon poly, bool canReverseDirection, out Vector3 vMoveDir, out Vector3 moveDirA, out Vector3 moveDirB, out float moveMax, out bool isNormalPolyInserPt)
        {
            // When no face is passed, it uses edge A's PolyA if that face also borders edge B.
            // Otherwise it uses PolyA's counterpart, PolyB, without checking that face against
            // edge B.
            if (poly == null)
            {
                poly = (selectedEdgeA.GetPolyA() != null && (selectedEdgeA.GetPolyA() == selectedEdgeB.GetPolyA() || selectedEdgeA.GetPolyA() == selectedEdgeB.GetPolyB())) ? (Polygon)selectedEdgeA.GetPolyA() : (Polygon)selectedEdgeA.GetPolyB();
            }
            // The shared vertex is taken as edge A's VertA if that is an endpoint of B, and
            // otherwise as VertB without a check, so the two edges are expected to meet.
            Vertex vCommon = (selectedEdgeA.GetVertA() == selectedEdgeB.GetVertA() || selectedEdgeA.GetVertA() == selectedEdgeB.GetVertB()) ? (Vertex)selectedEdgeA.GetVertA() : (Vertex)selectedEdgeA.GetVertB();
            Vertex v1 = (selectedEdgeA.GetVertA() != vCommon) ? (Vertex)selectedEdgeA.GetVertA() : (Vertex)selectedEdgeA.GetVertB();
            Vertex v2 = (selectedEdgeB.GetVertA() != vCommon) ? (Vertex)selectedEdgeB.GetVertA() : (Vertex)selectedEdgeB.GetVertB();
            moveDirA = GetVertexPosition(v1) - GetVertexPosition(vCommon);
            moveDirB = GetVertexPosition(v2) - GetVertexPosition(vCommon);

            moveDirA = My3DUtil.NormalizeVector3(moveDirA);
            moveDirB = My3DUtil.NormalizeVector3(moveDirB);

            // With θ = angleAB, the scale factor cot(θ/2) + cot(π−θ) reduces to 1/sin θ. For θ =
            // 60°, 1.732 − 0.577 = 1.155.
            float angleAB = My3DUtil.GetAngleBetweenTwoVectors(moveDirA, moveDirB);
            float halfAngle = 0.5f * angleAB;
            float angleAOM = (float)Math.PI - angleAB;

            Vector3 faceNormalSelectedEdgeA = poly.GetEdgeInwardDir(selectedEdgeA);
            Vector3 faceNormalSelectedEdgeB = poly.GetEdgeInwardDir(selectedEdgeB);
            // The averaged inward direction of the two edges within the face is the move direction
            // used when the corner is nearly flat or folded back on itself.
            Vector3 faceNormalCommonVert = My3DUtil.NormalizeVector3(faceNormalSelectedEdgeA + faceNormalSelectedEdgeB);

            vMoveDir = moveDirA + moveDirB;
            vMoveDir.Normalize();

            moveMax = Single.MaxValue;

            // The scaled bisector is used only when θ lies more than ten snap angles away from
            // both 0 and π. Near those values 1/sin θ blows up and the bisector loses its meaning.
            if (angleAB > 10*Util.snapRangeAngle && Math.Abs((Math.PI - angleAB))> 10*Util.snapRangeAngle)
            {
                isNormalPolyInserPt = true;
                // Each unit edge direction is stretched by 1/sin θ, capped at 100. Their sum then
                // lies at unit distance from both edge lines. For θ = 90° the factor is 1, so the
                // sum has length √2.
                moveDirA = moveDirA * Math.Min(100, (1/(float)Math.Tan(halfAngle)) + (1/(float)Math.Tan(angleAOM)));
                moveDirB = moveDirB * Math.Min(100, (1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM)));

                vMoveDir = moveDirA + moveDirB;

                float fMax=  ComputMaxMoveAmount(vCommon, selectedEdgeA);
                float fMax2 = ComputMaxMoveAmount(vCommon, selectedEdgeB);
            }
            else
            {
                isNormalPolyInserPt = false;

                vMoveDir = faceNormalCommonVert;
            }

            // A zero-length edge or a degenerate angle can leave NaN or infinite components, which
            // collapse to a zero vector here.
            if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) || float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) || float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
            {
                vMoveDir = Vector3.Zero;
            }
        }



        /// <summary>
        /// Same corner computation without a face. The caller states through isStraightBorder
        /// whether the two edges form a straight line, and edge gives the side to move toward in
        /// that case.
        /// </summary>
        private static void ComputePolygonInsertVertMoveValue_Obselete(Edge edge, Edge edgeA, Edge edgeB, bool isStraightBorder,
            out Vector3 vMoveDir)
        {
            Vertex vCommon = (edgeA.GetVertA() == edgeB.GetVertA() || edgeA.GetVertA() == edgeB.GetVertB()) ? (Vertex)edgeA.GetVertA() : (Vertex)edgeA.GetVertB();

            Vertex v1 = (edgeA.GetVertA() != vCommon) ? (Vertex)edgeA.GetVertA() : (Vertex)edgeA.GetVertB();
            Vertex v2 = (edgeB.GetVertA() != vCommon) ? (Vertex)edgeB.GetVertA() : (Vertex)edgeB.GetVertB();
            Vertex eV = (edge.GetVertA() != vCommon) ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();

            Vector3 moveDirA = My3DUtil.NormalizeVector3(GetVertexPosition(v1) - GetVertexPosition(vCommon));
            Vector3 moveDirB = My3DUtil.NormalizeVector3(GetVertexPosition(v2) - GetVertexPosition(vCommon));

            float angleAB = My3DUtil.GetAngleBetweenTwoVectors(moveDirA, moveDirB);
            float halfAngle = 0.5f * angleAB;
            float angleAOM = (float)Math.PI - angleAB;

            vMoveDir = moveDirA + moveDirB;
            vMoveDir.Normalize();

            if (!isStraightBorder)
            {
                moveDirA *= (1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM));
                moveDirB *= (1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM));

                // A unit bisector divided by sin(θ/2) has the same length as the sum of the two
                // 1/sin θ–scaled edge vectors. For θ = 90° that is 1/sin 45° ≈ 1.414.
                vMoveDir = vMoveDir * (1 / (float)Math.Sin(halfAngle));
            }
            else
            {
                // For a straight border, moveDirA − moveDirB runs along the line.
                vMoveDir = moveDirA - moveDirB;


                Vector3 edgeDir = GetVertexPosition(eV) - GetVertexPosition(vCommon);
                Vector3 normal = Vector3.Cross(edgeDir, vMoveDir);

                // Because v × (e × v) = e·|v|² − v·(v·e), this leaves the part of the edge
                // direction that is perpendicular to the line. The result is normalized and points
                // toward the far end of edge.
                vMoveDir = (My3DUtil.NormalizeVector3(Vector3.Cross(vMoveDir, normal)));

            }

            if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) || float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) || float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
            {
                vMoveDir = Vector3.Zero;
            }
        }

        /// <summary>
        /// Like the variant above, but it decides between the bent and straight cases itself and
        /// measures the corner in the plane perpendicular to aveNormal.
        /// </summary>
        private static void ComputePolygonInsertVertMoveValue(Edge edge, Edge edgeA, Edge edgeB,
            Vector3 aveNormal, out Vector3 vMoveDir)
        {
            Vertex vCommon = (edgeA.GetVertA() == edgeB.GetVertA() || edgeA.GetVertA() == edgeB.GetVertB()) ? (Vertex)edgeA.GetVertA() : (Vertex)edgeA.GetVertB();

            Vertex v1 = (edgeA.GetVertA() != vCommon) ? (Vertex)edgeA.GetVertA() : (Vertex)edgeA.GetVertB();
            Vertex v2 = (edgeB.GetVertA() != vCommon) ? (Vertex)edgeB.GetVertA() : (Vertex)edgeB.GetVertB();
            Vertex eV = (edge.GetVertA() != vCommon) ? (Vertex)edge.GetVertA() : (Vertex)edge.GetVertB();

            Vector3 moveDirA = GetVertexPosition(v1) - GetVertexPosition(vCommon);
            Vector3 moveDirB = GetVertexPosition(v2) - GetVertexPosition(vCommon);

            // Removing the aveNormal component projects both edge directions into the plane that
            // aveNormal defines, assuming it has unit length. The corner angle is then measured as
            // seen along that normal.
            moveDirA = moveDirA-Vector3.Dot(aveNormal,moveDirA)*aveNormal;
            moveDirB = moveDirB - Vector3.Dot(aveNormal, moveDirB) * aveNormal;

            moveDirA = My3DUtil.NormalizeVector3(moveDirA);
            moveDirB = My3DUtil.NormalizeVector3(moveDirB);

            float angleAB = My3DUtil.GetAngleBetweenTwoVectors(moveDirA, moveDirB);
            float halfAngle = 0.5f * angleAB;
            float angleAOM = (float)Math.PI - angleAB;

            vMoveDir = moveDirA + moveDirB;
            vMoveDir.Normalize();

            // The threshold here is one snap angle, not the ten used by the other two methods, so
            // more nearly straight corners still take the scaled bisector.
            if (angleAB>Util.snapRangeAngle && Math.Abs((Math.PI - angleAB)) > Util.snapRangeAngle)
            {
                moveDirA *= (1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM));
                moveDirB *= (1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM));
                vMoveDir = vMoveDir * (1 / (float)Math.Sin(halfAngle));
            }
            else
            {
                // Near 0 or π the corner is treated as a straight line, and the direction is taken
                // perpendicular to it toward edge's far vertex, as in the variant above.
                vMoveDir =  moveDirA - moveDirB;

                Vector3 edgeDir = GetVertexPosition(eV) - GetVertexPosition(vCommon);
                Vector3 normal = Vector3.Cross(edgeDir, vMoveDir);

                vMoveDir = (My3DUtil.NormalizeVector3(Vector3.Cross(vMoveDir, normal)));
            }

            if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) || float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) || float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
            {
                vMoveDir = Vector3.Zero;
            }
        }





        /// <summary>
        /// Returns null when edge belongs to no ring in vci.arEdges, when a side has no selected
        /// edge, when both sides reach the same selected edge, or when the computed vector is zero.
        /// </summary>
        private static ReferenceVector3 ComputeEdgeInsertVertMoveValueBooleanStyle(Edge edge, Vertex vert,
          VertexChamferInfo vci)
        {
         

            ArrayList neighborEdges = null;

            // Each entry of arEdges is an ArrayList of edges treated as a cyclic ring around the
            // vertex. The first ring that contains edge is used.
            for (int i1 = 0; i1 < vci.arEdges.Count; i1++)
            {
                ArrayList aEdge = (ArrayList)vci.arEdges[i1];

                if (aEdge.Contains(edge))
                {
                    neighborEdges = aEdge;
                    break;
                }
            }

            if (neighborEdges != null)
            {
                Edge edgeA = null, edgeB = null;

                ArrayList neighborEdgesA = new ArrayList();
                ArrayList neighborEdgesB = new ArrayList();
                ArrayList polysCommon = new ArrayList();

                // polysCommon gathers the faces of edge and of every unselected edge visited on
                // the walk. These faces lie between the two selected edges found, and they later
                // identify which face of each selected edge points into that gap.
                polysCommon.Add(edge.GetPolyA());
                polysCommon.Add(edge.GetPolyB());
                int nidx = neighborEdges.IndexOf(edge);

                // Pass 0 walks forward through the ring from edge and pass 1 walks backward, each
                // wrapping modulo the ring size and visiting at most Count−1 other edges. Every
                // visited edge is recorded for its side, but a selected edge stops the pass before
                // its faces are added.
                for (int i2 = 0; i2 < 2; i2++)
                {
                    for (int i1 = 0; i1 < neighborEdges.Count - 1; i1++)
                    {
                       

                        Edge nEdgeI;
                        if (i2 == 0)
                            nEdgeI = (Edge)neighborEdges[(nidx + 1 + i1) % neighborEdges.Count];
                        else
                            nEdgeI = (Edge)neighborEdges[(neighborEdges.Count + nidx - 1 - i1) % neighborEdges.Count];

                        if (i2 == 0)
                            neighborEdgesA.Add(nEdgeI);
                        else
                            neighborEdgesB.Add(nEdgeI);

                        if (nEdgeI.selected)
                        {
                            if (i2 == 0)
                                edgeA = nEdgeI;
                            else
                                edgeB = nEdgeI;

                            break;
                        }

                        polysCommon.Add(nEdgeI.GetPolyA());
                        polysCommon.Add(nEdgeI.GetPolyB());
                    }
                }

                // With ring [e0, e1, e2, e3], edge e0 and only e2 selected, both passes stop at
                // e2, so the method returns null. With e1 and e3 selected, edgeA is e1 and edgeB
                // is e3.
                if (edgeA == null || edgeB == null || edgeA == edgeB)
                    return null;
           

                // The sorted list runs from edgeB, through the unselected edges and edge, to
                // edgeA. The earlier example gives [e3, e0, e1], so it always holds at least three
                // edges.
                ArrayList neighborEdgesSorted = new ArrayList();

                for (int i = 0; i < neighborEdgesB.Count; i++)
                {
                    neighborEdgesSorted.Add(neighborEdgesB[neighborEdgesB.Count - 1 - i]);
                }

                neighborEdgesSorted.Add(edge);

                for (int i = 0; i < neighborEdgesA.Count; i++)
                {
                    neighborEdgesSorted.Add(neighborEdgesA[i]);
                }

                ArrayList tangentProjectionDirs = new ArrayList();
                ArrayList minTangentAngles = new ArrayList();

                Vector3 pos = vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX;
                Vector3 midAngleDir = Vector3.Zero;

                // Each consecutive pair of edges forms one wedge of the fan. The wedge normal
                // comes from the cross product of the two spokes, and the angle between those
                // spokes is also collected.
                for (int i1 = 0; i1 < neighborEdgesSorted.Count - 1; i1++)
                {
                    Edge nEdgeI = (Edge)neighborEdgesSorted[i1];
                    Edge nEdgeI1 = (Edge)neighborEdgesSorted[i1 + 1];

                    BaseVertex v0 = (nEdgeI.GetVertA() != vert) ? nEdgeI.GetVertA() : nEdgeI.GetVertB();
                    BaseVertex v1 = (nEdgeI1.GetVertA() != vert) ? nEdgeI1.GetVertA() : nEdgeI1.GetVertB();

                    Vector3 pos0 = vert.component.ar_VertexGeometryInfos[v0.vertexIndexInArray].vPos_XXX;
                    Vector3 pos1 = vert.component.ar_VertexGeometryInfos[v1.vertexIndexInArray].vPos_XXX;
       
                    // Only the far endpoints of the interior edges (indices 1 to Count−2) are
                    // summed. In the [e3, e0, e1] example that is just e0's far end.
                    if (i1 < neighborEdgesSorted.Count - 2)
                    {
                        midAngleDir += pos1;
                    }

                    Vector3 v0v = (pos0 - pos);
                    Vector3 v1v = (pos1 - pos);

                    tangentProjectionDirs.Add(
                        My3DUtil.NormalizeVector3(Vector3.Cross(
                       v0v, v1v)));

                    minTangentAngles.Add(
                        My3DUtil.GetAngleBetweenTwoVectors(v0v,
                       v1v));
                }

                // Dividing by Count−2, the number of interior edges and at least 1, then
                // subtracting the vertex position gives the average spoke direction into the
                // unselected gap.
                midAngleDir /= (neighborEdgesSorted.Count - 2);
                midAngleDir-=pos;

                Vector3 vMoveDir = Vector3.Zero;
                Vector3 tangentProjectionDir = Vector3.Zero;
                float minTangentAngle = 0f;

                foreach (float angle in minTangentAngles)
                {
                    minTangentAngle += angle;
                }

                foreach (Vector3 v in tangentProjectionDirs)
                {
                    tangentProjectionDir += v;
                }

                // The normalized sum of wedge normals serves as the normal of a tangent plane
                // across the fan.
                tangentProjectionDir = My3DUtil.NormalizeVector3(tangentProjectionDir);

                Vertex vA = (edgeA.GetVertA() != vert) ? (Vertex)edgeA.GetVertA() : (Vertex)edgeA.GetVertB();
                Vertex vB = (edgeB.GetVertA() != vert) ? (Vertex)edgeB.GetVertA() : (Vertex)edgeB.GetVertB();

                Vector3 PA = GetVertexPosition(vA) - GetVertexPosition(vert);
                Vector3 PB = GetVertexPosition(vB) - GetVertexPosition(vert);

                // Both selected edge directions are projected into that tangent plane before the
                // corner angle between them is measured.
                PA -= Vector3.Dot(tangentProjectionDir, PA) * tangentProjectionDir;
                PB -= Vector3.Dot(tangentProjectionDir, PB) * tangentProjectionDir;

                PA = My3DUtil.NormalizeVector3(PA);
                PB = My3DUtil.NormalizeVector3(PB);

                float angleAB = My3DUtil.GetAngleBetweenTwoVectors(PA, PB);
    
                float halfAngle = 0.5f * angleAB;
                float angleAOM = (float)Math.PI - angleAB;

                vMoveDir = PA + PB;
                vMoveDir.Normalize();

                if (angleAB > 10* Util.snapRangeAngle && Math.Abs((Math.PI - angleAB)) > 10* Util.snapRangeAngle)
                {
                    // The same 1/sin θ scaling as the two-edge variants, capped at 100, is applied
                    // here.
                    PA *= Math.Min(100,(1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM)));
                    PB *= Math.Min(100, (1 / (float)Math.Tan(halfAngle)) + (1 / (float)Math.Tan(angleAOM)));

                    vMoveDir = PA + PB;

                    // The bisector is flipped when needed so it points into the gap that holds the
                    // unselected edges.
                    if (Vector3.Dot(vMoveDir, midAngleDir) < 0)
                    {
                        vMoveDir = -vMoveDir;
                    }
                }
                else
                {
                    // For a nearly straight corner, PA × (midAngleDir × PA) keeps the part of
                    // midAngleDir perpendicular to PA, so the direction is normal to the line and
                    // leans toward the gap.
                    Vector3 normal = Vector3.Cross(midAngleDir, PA);
                    vMoveDir = My3DUtil.NormalizeVector3(Vector3.Cross(PA, normal));
                }

                BasePolygon pA = null, pB = null;

                // For each selected edge, the face used is whichever of its two faces was also
                // seen on the walk, meaning the face lying inside the gap.
                for (int i = 0; i < 2; i++)
                {
                    BasePolygon pc = (i == 0) ? edgeA.GetPolyA() : edgeA.GetPolyB();

                    if (polysCommon.Contains(pc))
                    {
                        pA = pc;
                        break;
                    }
                }

                for (int i = 0; i < 2; i++)
                {
                    BasePolygon pc = (i == 0) ? edgeB.GetPolyA() : edgeB.GetPolyB();

                    if (polysCommon.Contains(pc))
                    {
                        pB = pc;
                        break;
                    }
                }

                if (pA != null && pB != null)
                {
                    Vector3 faceNormalA = pA.GetEdgeInwardDir(edgeA);
                    Vector3 faceNormalB = pB.GetEdgeInwardDir(edgeB);


                    // The angle between the two inward directions is clamped just below π so that
                    // cos of its half never reaches zero.
                    float angleAB2 = Math.Min((float)Math.PI - Geometry.DegreeToRadian(0.1f), My3DUtil.GetAngleBetweenTwoVectors(faceNormalA, faceNormalB));

                    if (Vector3.Dot(vMoveDir, faceNormalA + faceNormalB) < 0)
                    {
                        vMoveDir = -vMoveDir;

                    }


                    //get base edges
                    ReferenceVector3 baseEdgeDir = ChamferUnit.GetFlattenDir_Local(pA.component, vert);

                    if (baseEdgeDir != null)
                    {
                        // When a flatten direction exists, its component is removed from both
                        // inward directions, and each is renormalized.
                        faceNormalA -= Vector3.Dot(faceNormalA, baseEdgeDir.v) * baseEdgeDir.v;
                        faceNormalB -= Vector3.Dot(faceNormalB, baseEdgeDir.v) * baseEdgeDir.v;

                        faceNormalA = My3DUtil.NormalizeVector3(faceNormalA);
                        faceNormalB = My3DUtil.NormalizeVector3(faceNormalB);
                    }

                    // When both gap faces are known, the move direction becomes the normalized sum
                    // of their inward directions.
                    vMoveDir = My3DUtil.NormalizeVector3(faceNormalA + faceNormalB);

                    if (baseEdgeDir == null)
                    {
                        // Without a flatten direction, the averaged face normal of the two gap
                        // faces is removed from the move direction, which keeps the direction in
                        // their mean surface plane.
                        Vector3 nRs = pA.GetFaceNormal(edgeA);
                        Vector3 nLs = pB.GetFaceNormal(edgeB);

                        Vector3 nBs = My3DUtil.NormalizeVector3(nRs + nLs);

                        vMoveDir = vMoveDir - Vector3.Dot(vMoveDir, nBs) * nBs;
                        vMoveDir = My3DUtil.NormalizeVector3(vMoveDir);
                    }

                    // The direction is stretched by 1/cos(half the angle between the inward
                    // directions), capped at 100. At 90° this gives ≈1.414, at 0° it gives 1, and
                    // near the clamp the cap applies.
                    vMoveDir = vMoveDir * Math.Min(100, 1 / (float)Math.Cos(0.5f * angleAB2));
      
                }

                // Non-finite components from degenerate geometry collapse to zero, and a zero
                // vector makes the method return null below.
                if (float.IsInfinity(vMoveDir.X) || float.IsNaN(vMoveDir.X) ||
                    float.IsInfinity(vMoveDir.Y) || float.IsNaN(vMoveDir.Y) ||
                    float.IsInfinity(vMoveDir.Z) || float.IsNaN(vMoveDir.Z))
                {
                    vMoveDir = Vector3.Zero;
                }

              

                if (vMoveDir != Vector3.Zero)
                    return new ReferenceVector3(vMoveDir);
            }

            return null;
        }



    }


}
