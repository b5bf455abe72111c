/*
 * Flattens one unfold group into UV space and places its main border vertices on a large circle
 * around the UV centre (0.5, 0.5). Pelt projects every vertex through a projection frame anchored
 * at the component origin, stores the projected X/Y in vagu/vagv, and sorts border vertices into
 * left, right or on-axis by the sign of u. A border that splits evenly is laid out mirrored about
 * the u = 0 axis; otherwise every start angle and winding direction is scored. Vertices are then
 * scaled so the group fits a 0.5 radius, and each vertex gets a string length to its circle
 * position. With existing UVs, the saved UVs are restored and ComputePullingWindingInfo redoes the
 * circle placement against them.
 */
using System;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    //----------------------------------------------------------------------
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        //----------------------------
        private partial class UnfoldGroup
        {
            #region pull

            /// <summary>
            /// Writes vagu/vagv, anglePosInPullingCircle, posInPullingCircle and pullStringLength
            /// on the group's vertices, and sets pulingCenter, pulingCircleRadius,
            /// pulingCircleRadius_Ini, pullingScale and uvRadiusToPullingCenter_Ini. Steps run in a
            /// fixed order: projection, then centring, then circle placement, then zoom, then (with
            /// existing UVs) restoring the saved UVs.
            /// </summary>
            private void Pelt(bool useExistingUVs, bool usePolygonSelection)
            {
                // Returns before any state changes, so the stored flags and all vertex UVs keep
                // their previous values.
                if (!this.canChangeUV)
                    return;
                // The fields are set before the projection, so later checks of this.useExistingUVs
                // see the value passed in on this call.
                this.useExistingUVs = useExistingUVs;
                this.usePolygonSelection = usePolygonSelection;

                // Both arrays stay null unless existing UVs are kept. They are only read inside
                // the matching useExistingUVs block further down.
                Vector2[] vertsUV_Ini = null;
                Vector2[] borderVertsUV_Ini = null;

                // The UVs are copied before projection overwrites vagu/vagv. vertsUV_Ini[i]
                // corresponds to vertexInfos[i], and the restore loop further down relies on that
                // order.
                if (useExistingUVs)
                {
                    vertsUV_Ini = new Vector2[this.vertexInfos.Count];
                    for (int i = 0; i < this.vertexInfos.Count; i++)
                    {
                        VertexInfo vertInfo = (VertexInfo)this.vertexInfos[i];
                        vertsUV_Ini[i] = new Vector2(vertInfo.vagu, vertInfo.vagv);
                    }

                    borderVertsUV_Ini = new Vector2[this.mainBorder.vertexInfos.Count];
                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[i];
                        borderVertsUV_Ini[i] = new Vector2(vertInfo.vagu, vertInfo.vagv);
                    }
                }

                // Only projected UVs refine the matrix. When existing UVs are kept, the base
                // matrix is used because its result is later replaced by the saved UVs anyway.
                Matrix projMatrix = ComputePeltProjectionMatrix();

                if (!this.useExistingUVs)
                {
                    float nop_NOrmalOrDotForNOrmal, nop_MaxDot;

                    // Passing null when useLocalNormalProj is set leaves the method without the
                    // base matrix as a reference. A null result keeps the base matrix.
                    ReferenceMatrix rm = ComputePeltProjectionMatrix_PolyNormal(this.useLocalNormalProj ? null : new ReferenceMatrix(projMatrix), out nop_NOrmalOrDotForNOrmal, out nop_MaxDot);

                    if (rm != null)
                    {
                        // The group counts as lying in one plane when the absolute value returned
                        // through the first out parameter exceeds the cosine of
                        // OnSamPlanAngleThreshold, converted from degrees.
                        this.isAllPolysInSamePlane = (Math.Abs(nop_NOrmalOrDotForNOrmal) > (float)Math.Cos(Geometry.DegreeToRadian(UnfoldGroup.OnSamPlanAngleThreshold)));
                        projMatrix = rm.matrix;
                    }
                }

                //求面部的实际uv坐标				
                Vector3 macLocalPos = Vector3.TransformCoordinate(Vector3.Zero, this.component.frame.CombinedTransformationMatrix);
                // The matrix rows are used as basis vectors with the translation in M41–M43, which
                // is the row-vector convention SlimDX uses. Replacing the translation with the
                // component origin puts u = 0, v = 0 at that origin, so the sign test below splits
                // the border about the vertical line through it.
                projMatrix.M41 = macLocalPos.X;
                projMatrix.M42 = macLocalPos.Y;
                projMatrix.M43 = macLocalPos.Z;
                // Goes from vertex-local space to world space through the frame, then into
                // projection space through the inverse of the projection. Projected X and Y become
                // u and v, and Z is dropped from the UV.
                Matrix resultMatrix = this.component.frame.CombinedTransformationMatrix * Matrix.Invert(projMatrix);

                // The sum also collects Z, so the centroid and the radius below are measured in 3D
                // projection space, not in the UV plane.
                Vector3 totalPosInProj = Vector3.Zero;
                foreach (VertexInfo it in this.vertexInfos)
                {
                    Vector3 posInProj = Vector3.TransformCoordinate(it.vertexPos, resultMatrix);
                    it.vagu = posInProj.X;
                    it.vagv = posInProj.Y;
                    totalPosInProj += posInProj;
                }

                // With zero vertices this divides 0 by 0 and the components become NaN.
                totalPosInProj /= this.vertexInfos.Count;

                // Only used as the radius when existing UVs are kept, and as the zoom divisor in
                // that case.
                float maxRadiusPosInProj = 0;
                foreach (VertexInfo vertInfo in this.vertexInfos)
                {

                    float lineLen = (Vector3.TransformCoordinate(vertInfo.vertexPos, resultMatrix) - totalPosInProj).Length();
                    if (maxRadiusPosInProj < lineLen) maxRadiusPosInProj = lineLen;
                }

                // Border vertices are spaced evenly around the circle. For example, 8 border
                // vertices give 2π/8 = π/4, or 45° between neighbours.
                float intervalAngleRadian = (2f * (float)Math.PI) / this.mainBorder.vertexInfos.Count;

                // Edge i gets the mean u of one adjoining face. It is used to classify border
                // vertices that sit on the u = 0 axis.
                float[] borderEdgeHorizontalPos = new float[mainBorder.edgeInfos.Count];

                for (int i = 0; i < mainBorder.edgeInfos.Count; i++)
                {
                    EdgeInfo crossEdge = (EdgeInfo)this.mainBorder.edgeInfos[i];
                    // A border edge usually has only one face, so whichever side is non-null is
                    // used.
                    FaceInfo fi = (crossEdge.faceA != null ? crossEdge.faceA : crossEdge.faceB);
                    float sumV = 0;
                    foreach (VertexInfo v in fi.vertexInfos)
                    {
                        sumV += v.vagu;
                    }

                    // Dividing by 3 gives the mean u for a triangle. For faces with another corner
                    // count it is the sum divided by 3.
                    borderEdgeHorizontalPos[i] = sumV / 3;
                }


                // borderVertSign holds -1 (left of u = 0), +1 (right) or 0 (undecided) for each
                // border vertex, in border order.
                int leftCount = 0, rightCount = 0, noneCount = 0;
                int[] borderVertSign = new int[this.mainBorder.vertexInfos.Count];
                // Vertices within this snap range of u = 0 are treated as on the axis and are
                // decided by their neighbouring faces instead.
                float dirEpsilon = My3DUtil.generalSnapRange;
                for (int i = 0; i < mainBorder.vertexInfos.Count; i++)
                {
                    VertexInfo border = (VertexInfo)this.mainBorder.vertexInfos[i];
                    border.isBorderVertex = true;
                    // Marking isBorderVertex here is what the crossing-edge pass at the end of the
                    // existing-UV path reads.
                    if (Math.Abs(border.vagu) > dirEpsilon)
                    {
                        borderVertSign[i] = Math.Sign(border.vagu);
                    }
                    else
                    {
                        // Edge i and edge i-1 (wrapping to the last edge when i is 0) are taken as
                        // the two edges on either side of vertex i. The vertex gets a side only
                        // when both neighbouring faces clearly lie on the same side.
                        float dirA = borderEdgeHorizontalPos[i];
                        float dirB = borderEdgeHorizontalPos[(this.mainBorder.edgeInfos.Count + i - 1) % this.mainBorder.edgeInfos.Count];

                        if (dirA < -dirEpsilon && dirB < -dirEpsilon)
                            borderVertSign[i] = -1;
                        else if (dirA > dirEpsilon && dirB > dirEpsilon)
                            borderVertSign[i] = 1;
                        else
                            borderVertSign[i] = 0;
                    }

                    if (borderVertSign[i] == -1)
                        leftCount++;
                    else if (borderVertSign[i] == 1)
                        rightCount++;
                    else
                        noneCount++;
                }

                bool symetric = false;
                //左右数量相等，这个将会用于reorder
                int symetricNoneVertIndexA = -1;
                int symetricNoneVertIndexB = -1;
                int symetricSourceVertIndex = -1;
                int symetricTargetVertIndex = -1;
                // Symmetry is only tested for freshly projected UVs. It needs equal left and right
                // counts and at most two undecided vertices. Example: signs [-1,-1,0,1,1,0] give 2
                // left, 2 right and 2 undecided, which passes this check.
                if (!useExistingUVs && noneCount <= 2 && leftCount == rightCount)
                {
                    symetric = true;
                    int rCount = 0, lCount = 0;
                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        int sign = borderVertSign[i];
                        int nSign = borderVertSign[(i + 1) % borderVertSign.Length];
                        int pSign = borderVertSign[(borderVertSign.Length + i - 1) % borderVertSign.Length];

                        // A run of -1 starts where the previous sign differs. Only a direct switch
                        // from +1 records a source or target index; a switch from 0 does not.
                        if (sign == -1)
                        {
                            if (pSign != -1)
                            {
                                lCount++;
                                if (pSign != 0)
                                {
                                    if (symetricSourceVertIndex == -1)
                                        symetricSourceVertIndex = i;
                                    else
                                        symetricTargetVertIndex = i;
                                }
                            }

                        }
                        else if (sign == 1)
                        {
                            if (pSign != 1)
                            {
                                rCount++;
                                if (pSign != 0)
                                {
                                    if (symetricSourceVertIndex == -1)
                                        symetricSourceVertIndex = i;
                                    else
                                        symetricTargetVertIndex = i;
                                }
                            }
                        }
                        else
                        {
                            // Up to two on-axis vertices are allowed. A third one cancels
                            // symmetry.
                            if (symetricNoneVertIndexA == -1)
                                symetricNoneVertIndexA = i;
                            else if (symetricNoneVertIndexB == -1)
                                symetricNoneVertIndexB = i;
                            else
                                symetric = false;

                            // An on-axis vertex must separate a left run from a right run. The
                            // same sign on both sides means it does not divide the border. In
                            // [-1,-1,0,1,1,0], vertex 2 has -1 before and +1 after, so it
                            // qualifies.
                            if (pSign == nSign)
                                symetric = false;
                        }

                        // More than three run starts mean the sides alternate too often for one
                        // mirror axis.
                        if (rCount + lCount > 3)
                            symetric = false;

                        if (!symetric)
                            break;
                    }
                }

                // foundSourceVert stays false unless a lead vertex and its angle are both
                // determined. Otherwise the layout falls back to the non-symmetric search.
                bool foundSourceVert = false;
                int leadVertIndex = 0;
                float leadVertAngle = 0;
                if (symetric)
                {
                    // An on-axis vertex is preferred as the lead. It is placed straight up (π/2)
                    // or straight down (3π/2), depending on whether its v is above the other
                    // reference vertex.
                    if (symetricNoneVertIndexA != -1)
                    {
                        leadVertIndex = symetricNoneVertIndexA;
                        if (symetricNoneVertIndexB != -1)
                        {
                            VertexInfo vA = (VertexInfo)this.mainBorder.vertexInfos[symetricNoneVertIndexA];
                            VertexInfo vB = (VertexInfo)this.mainBorder.vertexInfos[symetricNoneVertIndexB];
                            // In the [-1,-1,0,1,1,0] example, vertex 2 leads and gets π/2 when its
                            // v is greater than vertex 5's v.
                            if (vA.vagv > vB.vagv)
                                leadVertAngle = (float)Math.PI / 2;
                            else
                                leadVertAngle = (float)Math.PI * 3 / 2;

                            foundSourceVert = true;
                        }
                        else if (symetricSourceVertIndex != -1)
                        {
                            VertexInfo vA = (VertexInfo)this.mainBorder.vertexInfos[symetricNoneVertIndexA];
                            VertexInfo vB = (VertexInfo)this.mainBorder.vertexInfos[symetricSourceVertIndex];
                            if (vA.vagv > vB.vagv)
                                leadVertAngle = (float)Math.PI / 2;
                            else
                                leadVertAngle = (float)Math.PI * 3 / 2;

                            foundSourceVert = true;
                        }
                    }
                    else if (symetricSourceVertIndex != -1)
                    {
                        // Without on-axis vertices, the source vertex is the first vertex after a
                        // direct left/right switch, so the mirror axis passes between it and the
                        // vertex before it.
                        leadVertIndex = symetricSourceVertIndex;
                        if (symetricTargetVertIndex != -1)
                        {
                            VertexInfo vA = (VertexInfo)this.mainBorder.vertexInfos[symetricSourceVertIndex];
                            // The comparison vertex is the border vertex just before the source
                            // vertex; adding Count keeps the index non-negative.
                            VertexInfo vB = (VertexInfo)this.mainBorder.vertexInfos[(this.mainBorder.vertexInfos.Count + symetricSourceVertIndex - 1) % this.mainBorder.vertexInfos.Count];
                            VertexInfo vC = (VertexInfo)this.mainBorder.vertexInfos[symetricTargetVertIndex];
                            // The base angle puts the axis vertical. Shifting it by π/N, half the
                            // spacing, puts the source vertex and its predecessor at mirror
                            // positions. For example, with N = 4 the shift is 45°, giving 45° or
                            // 135° above the centre.
                            if (vA.vagv > vC.vagv)
                            {
                                leadVertAngle = (float)Math.PI / 2;
                                // The sign of the shift depends on whether the source lies right
                                // or left of its predecessor in u, so the pair straddles the axis
                                // the same way it does in the projected UVs.
                                if (vA.vagu > vB.vagu)
                                    leadVertAngle -= (((float)Math.PI / this.mainBorder.vertexInfos.Count));
                                else
                                    leadVertAngle += (((float)Math.PI / this.mainBorder.vertexInfos.Count));
                            }
                            else
                            {
                                leadVertAngle = (float)Math.PI * 3 / 2;

                                if (vA.vagu > vB.vagu)
                                    leadVertAngle += (((float)Math.PI / this.mainBorder.vertexInfos.Count));
                                else
                                    leadVertAngle -= (((float)Math.PI / this.mainBorder.vertexInfos.Count));
                            }

                            foundSourceVert = true;
                        }
                    }
                }

                // Falls back to index 0 and angle 0. From here on, symetric true always comes with
                // a valid leadVertIndex and leadVertAngle, and the non-symmetric branch below
                // always runs with leadVertIndex 0.
                if (!foundSourceVert)
                {
                    symetric = false;
                    leadVertIndex = 0;
                    leadVertAngle = 0;
                }

                // Starting at leadVertIndex only changes the order of the sum, not the result.
                Vector2 centerUV = Vector2.Zero;
                for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                {
                    int vertIndex = (leadVertIndex + i) % this.mainBorder.vertexInfos.Count;
                    VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];

                    centerUV += new Vector2(vertInfo.vagu, vertInfo.vagv);
                }

                centerUV *= (1f / this.mainBorder.vertexInfos.Count);

                // For a mirrored layout the centre stays on u = 0, the axis the border signs were
                // taken from. After the translation below, that axis lands on u = 0.5.
                if (symetric)
                    centerUV.X = 0;

                // Every group is centred on (0.5, 0.5), the middle of the unit UV square.
                this.pulingCenter = new Vector2(0.5f, 0.5f);

                // Moves all vertices, not only border ones, so interior vertices keep their
                // positions relative to the border.
                Vector2 translateUVOffset = this.pulingCenter - centerUV;

                foreach (VertexInfo vi in this.vertexInfos)
                {
                    vi.vagu += translateUVOffset.X;
                    vi.vagv += translateUVOffset.Y;
                }

                // Without existing UVs this is the farthest 2D distance from the new centre. With
                // existing UVs the 3D projection-space radius is reused instead.
                float maxRadiusUV = 0;
                if (useExistingUVs)
                {
                    maxRadiusUV = maxRadiusPosInProj;
                }
                else
                {
                    foreach (VertexInfo it in this.vertexInfos)
                    {
                        float dis = (new Vector2(it.vagu, it.vagv) - this.pulingCenter).Length();
                        if (dis > maxRadiusUV) maxRadiusUV = dis;
                    }
                }

                // String lengths are scored on a circle 1.5 times the group radius, close to the
                // vertices, while the final layout uses a circle 20 times as large. For example, a
                // radius of 0.2 gives a scoring circle of 0.3 and a pulling circle of 4.
                float circleRadiusPullStr = 1.5f * maxRadiusUV;

                float defaultPulingScaleRatio = 20;

                this.pulingCircleRadius = defaultPulingScaleRatio * maxRadiusUV; //我们实际不需要做facet的放大了，所以可以少走点弯路


                if (symetric)
                {
                    float allStringLength = 0, allStringLength_Another = 0;
                    // j = 0 walks the border with increasing angle and j = 1 with decreasing
                    // angle. Both start at the lead vertex and its fixed angle, so the mirror
                    // placement is kept either way.
                    for (int j = 0; j < 2; j++)
                    {
                        for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                        {
                            int vertIndex = (leadVertIndex + i) % this.mainBorder.vertexInfos.Count;

                            VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                            // The vertex i steps after the lead gets leadVertAngle ± i·interval,
                            // wrapping around the border list.
                            vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * i * intervalAngleRadian;
                        }

                        foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                        {

                            // The length of each "string" from a vertex's UV to its circle point
                            // measures how well that winding follows the projected shape.
                            vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(circleRadiusPullStr * (float)Math.Cos(vertInfo.anglePosInPullingCircle), circleRadiusPullStr * (float)Math.Sin(vertInfo.anglePosInPullingCircle));

                            Vector2 stringVec = vertInfo.posInPullingCircle - new Vector2(vertInfo.vagu, vertInfo.vagv);
                            if (j == 0) allStringLength += stringVec.Length(); else allStringLength_Another += stringVec.Length();
                        }
                    }

                    int finalPointChosen = 0;
                    // The winding with the smaller total wins. A tie keeps j = 0.
                    if (allStringLength_Another < allStringLength) finalPointChosen = 1;

                    // Only the chosen j passes the check, so the border is placed once more on the
                    // full pulling circle, replacing the scoring positions.
                    for (int j = 0; j < 2; j++)
                    {
                        if (j == finalPointChosen)
                        {
                            for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                            {
                                int vertIndex = (leadVertIndex + i) % this.mainBorder.vertexInfos.Count;
                                VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * i * intervalAngleRadian;
                            }

                            foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                            {

                                vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(this.pulingCircleRadius * (float)Math.Cos(vertInfo.anglePosInPullingCircle), this.pulingCircleRadius * (float)Math.Sin(vertInfo.anglePosInPullingCircle));
                            }
                        }
                    }

                }
                else
                {

                    // Tries every start angle i·2π/N in both windings, which is 2N layouts scored
                    // in O(N) each. The first layout with the lowest total wins, because the
                    // comparison below is strict.
                    float minAllStringLength = float.MaxValue;
                    //能够把第一个顶点的位置和确认标边很好的确定下来
                    int bestFirstVertIndex = 0;
                    int bestSideSign = 0;
                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        // For example, with N = 6 the candidate start angles are 0°, 60°, 120°,
                        // and so on up to 300°.
                        leadVertAngle = (float)i * 2 * (float)Math.PI / this.mainBorder.vertexInfos.Count;

                        for (int j = 0; j < 2; j++)
                        {
                            for (int k = 0; k < this.mainBorder.vertexInfos.Count; k++)
                            {
                                // leadVertIndex is 0 in this branch, so border vertex k always
                                // gets the k-th step. Only the start angle and the direction vary.
                                int vertIndex = (leadVertIndex + k) % this.mainBorder.vertexInfos.Count;

                                VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * k * intervalAngleRadian;
                            }

                            float allStringLength = 0;
                            foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                            {

                                vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(circleRadiusPullStr * (float)Math.Cos(vertInfo.anglePosInPullingCircle), circleRadiusPullStr * (float)Math.Sin(vertInfo.anglePosInPullingCircle));

                                Vector2 stringVec = vertInfo.posInPullingCircle - new Vector2(vertInfo.vagu, vertInfo.vagv);
                                allStringLength += stringVec.Length();
                            }

                            // Records the candidate index and winding. The vertex positions from
                            // the last candidate are overwritten by the placement below.
                            if (allStringLength < minAllStringLength)
                            {
                                minAllStringLength = allStringLength;
                                bestFirstVertIndex = i;
                                bestSideSign = j;
                            }

                        }
                    }

                    //定好位置以后，确保剩下的顶点位置是最优的


                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        // Only the iteration with i equal to bestFirstVertIndex does any work.
                        if (i == bestFirstVertIndex)
                        {
                            leadVertAngle = (float)i * 2 * (float)Math.PI / this.mainBorder.vertexInfos.Count;

                            float bestSpreadAngle = 0;
                            float minHorCoordAngleValue = float.MaxValue;
                            // Refines the rotation in whole degrees, 0° to 359°, keeping the
                            // chosen winding. It scores the sum of angles between each vertex's
                            // circle direction and its UV direction from the centre, which ignores
                            // distance.
                            for (int k = 0; k < 360; k++)
                            {
                                float spreadAngle = Geometry.DegreeToRadian(k);
                                for (int j = 0; j < 2; j++)
                                {
                                    if (j == bestSideSign)
                                    {
                                        for (int l = 0; l < this.mainBorder.vertexInfos.Count; l++)
                                        {
                                            int vertIndex = (leadVertIndex + l) % this.mainBorder.vertexInfos.Count;

                                            VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                            // The spread angle rotates the whole evenly spaced
                                            // ring, so the spacing and the winding stay fixed.
                                            vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * l * intervalAngleRadian + spreadAngle;
                                        }

                                        float allStringLength = 0;
                                        foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                                        {

                                            vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(this.pulingCircleRadius * (float)Math.Cos(vertInfo.anglePosInPullingCircle), this.pulingCircleRadius * (float)Math.Sin(vertInfo.anglePosInPullingCircle));

                                            Vector2 radLine = vertInfo.posInPullingCircle;
                                            Vector2 uvLine = new Vector2(vertInfo.vagu, vertInfo.vagv);

                                            Vector2 dirRad = My3DUtil.NormalizeVector2(radLine - this.pulingCenter);
                                            Vector2 dirUV = My3DUtil.NormalizeVector2(uvLine - this.pulingCenter);

                                            // The sum uses the angle returned by
                                            // GetAngleBetweenTwoVectors for each border vertex, so
                                            // a smaller total means the ring points match the
                                            // directions of the UVs better.
                                            allStringLength += My3DUtil.GetAngleBetweenTwoVectors(dirRad, dirUV);
                                        }

                                        // A strict comparison keeps the smallest spread angle on
                                        // ties.
                                        if (minHorCoordAngleValue > allStringLength)
                                        {
                                            minHorCoordAngleValue = allStringLength;
                                            bestSpreadAngle = spreadAngle;
                                        }
                                    }
                                }
                            }

                            // The search left positions from the 359° trial, so the best rotation
                            // is applied again here.
                            for (int j = 0; j < 2; j++)
                            {
                                if (j == bestSideSign)
                                {
                                    for (int l = 0; l < this.mainBorder.vertexInfos.Count; l++)
                                    {
                                        int vertIndex = (leadVertIndex + l) % this.mainBorder.vertexInfos.Count;

                                        VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                        vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * l * intervalAngleRadian + bestSpreadAngle;
                                    }

                                    foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                                    {
                                        vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(this.pulingCircleRadius * (float)Math.Cos(vertInfo.anglePosInPullingCircle), this.pulingCircleRadius * (float)Math.Sin(vertInfo.anglePosInPullingCircle));
                                    }
                                }
                            }

                        }
                    }
                }

                // Stores the radius before the zoom. This is 20 times the group radius in pre-zoom
                // units.
                this.pulingCircleRadius_Ini = this.pulingCircleRadius;

                //先要保证其是正好包围住周围
                float zoomScalue;
                // The zoom maps the group radius to 0.5, so the group just fits inside the unit UV
                // square around (0.5, 0.5).
                if (this.useExistingUVs)
                {
                    zoomScalue = 0.5f / maxRadiusPosInProj;
                }
                else
                {
                    zoomScalue = 0.5f / maxRadiusUV;
                }

                // A zero radius makes 0.5/0 infinite, and 0/0 would be NaN. In both cases the
                // scale falls back to 1, which leaves UVs unchanged.
                if (float.IsInfinity(zoomScalue) || float.IsNaN(zoomScalue) || zoomScalue > 1000000000000.0f)
                    zoomScalue = 1;

                // UVs and circle points are scaled about the same centre, so their relative layout
                // is kept.
                foreach (VertexInfo vi in this.vertexInfos)
                {
                    vi.vagu = pulingCenter.X + zoomScalue * (vi.vagu - pulingCenter.X);
                    vi.vagv = pulingCenter.Y + zoomScalue * (vi.vagv - pulingCenter.Y);

                    vi.posInPullingCircle = this.pulingCenter + zoomScalue * (vi.posInPullingCircle - pulingCenter);
                    // The string length is measured after the zoom, so it is in the same units as
                    // the final UVs.
                    vi.pullStringLength = (vi.posInPullingCircle - new Vector2(vi.vagu, vi.vagv)).Length();
                }


                // Without existing UVs and with a nonzero radius r, this is 20·r·0.5/r = 10
                // whatever the group size.
                this.pulingCircleRadius = this.pulingCircleRadius * zoomScalue;
                // Multiplies whatever value pullingScale held before. The existing-UV block below
                // then replaces it.
                this.pullingScale *= zoomScalue;
                // Read after the zoom. Without existing UVs and with a nonzero radius, this equals
                // 0.5.
                this.uvRadiusToPullingCenter_Ini = GetUVRadiusToPullingCenter();


                // Replaces the projected UVs with the saved ones, re-centred and scaled the same
                // way. The circle placement is then redone against them.
                if (this.useExistingUVs)
                {
                    // The saved border UVs define the centre, so the restored border sits around
                    // (0.5, 0.5).
                    Vector2 centerUV_borderVertsUV_Ini = Vector2.Zero;
                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        centerUV_borderVertsUV_Ini += borderVertsUV_Ini[i];
                    }

                    centerUV_borderVertsUV_Ini *= (1f / this.mainBorder.vertexInfos.Count);

                    // The same offset moves both saved arrays. borderVertsUV_Ini is only
                    // translated here.
                    Vector2 translateUVOffset_borderVertsUV_Ini = this.pulingCenter - centerUV_borderVertsUV_Ini;

                    for (int i = 0; i < vertsUV_Ini.Length; i++)
                    {
                        vertsUV_Ini[i] += translateUVOffset_borderVertsUV_Ini;
                    }

                    for (int i = 0; i < borderVertsUV_Ini.Length; i++)
                    {
                        borderVertsUV_Ini[i] += translateUVOffset_borderVertsUV_Ini;
                    }

                    //先要保证其是正好包围住周围
                    float zoomScalue_2 = 0;
                    // Despite its name, zoomScalue_2 holds the largest distance of any saved
                    // vertex from the centre. The scale factor is derived from it next.
                    for (int i = 0; i < vertsUV_Ini.Length; i++)
                    {
                        float dis = (vertsUV_Ini[i] - this.pulingCenter).Length();
                        if (dis > zoomScalue_2) zoomScalue_2 = dis;
                    }

                    // Same rule as before: the farthest saved vertex lands at 0.5, and an
                    // infinite, NaN or huge factor falls back to 1.
                    float zoomScalue_2_PlusHalf = 0.5f / zoomScalue_2;

                    if (float.IsInfinity(zoomScalue_2_PlusHalf) || float.IsNaN(zoomScalue_2_PlusHalf) || zoomScalue_2_PlusHalf > 1000000000000.0f)
                        zoomScalue_2_PlusHalf = 1;


                    for (int i = 0; i < vertsUV_Ini.Length; i++)
                    {
                        vertsUV_Ini[i] = this.pulingCenter + zoomScalue_2_PlusHalf * (vertsUV_Ini[i] - this.pulingCenter);
                        // Writes the saved UV back by index, using the order in which vertsUV_Ini
                        // was filled from vertexInfos.
                        VertexInfo vInfo = (VertexInfo)this.vertexInfos[i];
                        vInfo.vagu = vertsUV_Ini[i].X;
                        vInfo.vagv = vertsUV_Ini[i].Y;
                    }

                    // ei.length is summed as stored for each edge, while the second total measures
                    // the same edges in the restored UV coordinates.
                    float lengthEdgeTotal_1 = 0;
                    foreach (EdgeInfo ei in this.edgeInfos)
                    {
                        lengthEdgeTotal_1 += ei.length;
                    }

                    float lengthEdgeTotal_2 = 0;
                    foreach (EdgeInfo ei in this.edgeInfos)
                    {
                        lengthEdgeTotal_2 += (new Vector2(ei.vertA.vagu, ei.vertA.vagv) - new Vector2(ei.vertB.vagu, ei.vertB.vagv)).Length();
                    }

                    // The ratio is UV edge length per unit of stored edge length. For example,
                    // totals of 2 in UV and 8 stored give 0.25, so pullingScale becomes 0.1875.
                    float ratioUVLength = lengthEdgeTotal_2 / lengthEdgeTotal_1;
                    this.pullingScale = ratioUVLength * 0.75f;

                    // symetric is always false here, because the symmetry test needs
                    // !useExistingUVs, so the call takes the exhaustive start-angle search. The
                    // scoring radius passed in was computed before the zoom.
                    this.ComputePullingWindingInfo(symetric, leadVertIndex, ref leadVertAngle, intervalAngleRadian, circleRadiusPullStr);

                    // An edge with faces on both sides whose two ends are both border vertices
                    // crosses the group, and both of its ends get marked. This pass only runs for
                    // existing UVs.
                    foreach (EdgeInfo ei in this.edgeInfos)
                    {
                        if (ei.faceA != null && ei.faceB != null && ei.vertA.isBorderVertex && ei.vertB.isBorderVertex)
                        {
                            ei.vertA.isCrossingBorderVertex = ei.vertB.isCrossingBorderVertex = true;
                        }
                    }
                }
            }

            /// <summary>
            /// Places the main border on the pulling circle using the current vagu/vagv, without
            /// the degree-step rotation search that Pelt runs. In the non-symmetric branch it
            /// overwrites the caller's leadVertAngle with the best start angle, i·2π/N. Only
            /// anglePosInPullingCircle and posInPullingCircle are rewritten; pullStringLength is
            /// not.
            /// </summary>
            private void ComputePullingWindingInfo(bool symetric, int leadVertIndex, ref float leadVertAngle, float intervalAngleRadian, float circleRadiusPullStrOrdCheck)
            {
                // Mirrored layout: scores both windings from the fixed lead angle on the scoring
                // circle. The smaller total wins, and a tie keeps increasing angles.
                if (symetric)
                {
                    float allStringLength = 0, allStringLength_Another = 0;
                    for (int j = 0; j < 2; j++)
                    {
                        for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                        {
                            int vertIndex = (leadVertIndex + i) % this.mainBorder.vertexInfos.Count;

                            VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                            // The vertex i steps after the lead gets leadVertAngle ± i·interval,
                            // wrapping around the border list.
                            vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * i * intervalAngleRadian;
                        }

                        foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                        {

                            vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(circleRadiusPullStrOrdCheck * (float)Math.Cos(vertInfo.anglePosInPullingCircle), circleRadiusPullStrOrdCheck * (float)Math.Sin(vertInfo.anglePosInPullingCircle));

                            Vector2 stringVec = vertInfo.posInPullingCircle - new Vector2(vertInfo.vagu, vertInfo.vagv);
                            if (j == 0) allStringLength += stringVec.Length(); else allStringLength_Another += stringVec.Length();
                        }
                    }

                    // Both windings are scored before this point, so the chosen one is placed
                    // again on the current pulingCircleRadius.
                    int finalPointChosen = 0;
                    if (allStringLength_Another < allStringLength) finalPointChosen = 1;

                    for (int j = 0; j < 2; j++)
                    {
                        if (j == finalPointChosen)
                        {
                            for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                            {
                                int vertIndex = (leadVertIndex + i) % this.mainBorder.vertexInfos.Count;
                                VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * i * intervalAngleRadian;
                            }

                            foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                            {

                                vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(this.pulingCircleRadius * (float)Math.Cos(vertInfo.anglePosInPullingCircle), this.pulingCircleRadius * (float)Math.Sin(vertInfo.anglePosInPullingCircle));
                            }
                        }
                    }

                }
                else
                {
                    // Tries each start angle i·2π/N in both windings and keeps the first with the
                    // lowest total string length.
                    float minAllStringLength = float.MaxValue;
                    //能够把第一个顶点的位置和确认标边很好的确定下来
                    int bestFirstVertIndex = 0;
                    int bestSideSign = 0;
                    // leadVertAngle is the ref parameter, so each trial angle is written through
                    // to the caller's variable.
                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        leadVertAngle = (float)i * 2 * (float)Math.PI / this.mainBorder.vertexInfos.Count;

                        for (int j = 0; j < 2; j++)
                        {
                            for (int k = 0; k < this.mainBorder.vertexInfos.Count; k++)
                            {
                                int vertIndex = (leadVertIndex + k) % this.mainBorder.vertexInfos.Count;

                                VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * k * intervalAngleRadian;
                            }

                            float allStringLength = 0;
                            foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                            {

                                vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(circleRadiusPullStrOrdCheck * (float)Math.Cos(vertInfo.anglePosInPullingCircle), circleRadiusPullStrOrdCheck * (float)Math.Sin(vertInfo.anglePosInPullingCircle));

                                Vector2 stringVec = vertInfo.posInPullingCircle - new Vector2(vertInfo.vagu, vertInfo.vagv);
                                allStringLength += stringVec.Length();
                            }

                            if (allStringLength < minAllStringLength)
                            {
                                minAllStringLength = allStringLength;
                                bestFirstVertIndex = i;
                                bestSideSign = j;
                            }

                        }
                    }

                    // Only the iteration matching the best start angle places the border. The last
                    // trial's scoring positions are overwritten on the full pulling circle.
                    for (int i = 0; i < this.mainBorder.vertexInfos.Count; i++)
                    {
                        if (i == bestFirstVertIndex)
                        {
                            // The caller's leadVertAngle ends with this value, for example 2π/3
                            // when the second of three start angles won.
                            leadVertAngle = (float)i * 2 * (float)Math.PI / this.mainBorder.vertexInfos.Count;

                            for (int j = 0; j < 2; j++)
                            {
                                if (j == bestSideSign)
                                {
                                    for (int l = 0; l < this.mainBorder.vertexInfos.Count; l++)
                                    {
                                        int vertIndex = (leadVertIndex + l) % this.mainBorder.vertexInfos.Count;

                                        VertexInfo vertInfo = (VertexInfo)this.mainBorder.vertexInfos[vertIndex];
                                        vertInfo.anglePosInPullingCircle = leadVertAngle + (j == 0 ? 1 : -1) * l * intervalAngleRadian;
                                    }

                                    foreach (VertexInfo vertInfo in this.mainBorder.vertexInfos)
                                    {
                                        vertInfo.posInPullingCircle = this.pulingCenter + new Vector2(this.pulingCircleRadius * (float)Math.Cos(vertInfo.anglePosInPullingCircle), this.pulingCircleRadius * (float)Math.Sin(vertInfo.anglePosInPullingCircle));
                                    }
                                }
                            }

                        }
                    }
                }
            }


            #endregion

            /// <summary>
            /// Returns the largest 2D distance of any vertex's vagu/vagv from pulingCenter. Pelt
            /// reads it right after the zoom to record the starting UV radius.
            /// </summary>
            private float GetUVRadiusToPullingCenter()
            {
                // Stays 0 when the vertex list is empty, so an empty group reports a zero radius.
                float dis = 0;

                foreach (VertexInfo it in vertexInfos)
                {
                    float d = (new Vector2(it.vagu, it.vagv) - this.pulingCenter).Length();
                    if (d > dis) dis = d;
                }

                return dis;
            }


        };

    }
}
