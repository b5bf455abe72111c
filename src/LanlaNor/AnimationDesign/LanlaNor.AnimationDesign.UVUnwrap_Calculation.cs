/*
 * Lays triangles of a mesh region out flat in UV space, draws the pelt's pull lines and tension
 * markers over the UV view, and measures how far edge proportions drift. Unfold walks from face to
 * face across edges that are not pelt edges. ComputeFaceLocalMatrix hinges a face into the plane
 * of its already placed neighbours and appends one UV per vertex to that vertex's arUVs.
 * UnfoldFace and GetFacePointUnfoldPosition work on the vagu/vagv coordinates instead, building
 * each vertex from edge lengths and corner angles. The flags generalFalg on faces and generalFlag
 * on vertices mark items that are not yet placed and are cleared once an item has been processed,
 * so the order of calls decides which faces act as references for later ones.
 */
namespace LanlaNor.AnimationDesign {
    public partial class UVUnwrapOp : BaseModelingOperation {
        private partial class UnfoldGroup {
            /// <summary>
            /// Places the given face if it is still unplaced, then returns the neighbours the walk
            /// may reach next. Only neighbours across an edge with no mesh edge, or across a mesh
            /// edge not marked as a pelt edge, are returned, and only if their generalFalg is still
            /// set. A neighbour sharing two edges with this face can appear twice, but a second
            /// Unfold call on it does not recompute it, because its flag is already cleared by
            /// then.
            /// </summary>
            private System.Collections.ArrayList Unfold(UVUnwrapOp.FaceInfo faceInfo) {
                // A face reached twice, for example from two neighbours, is placed only on its
                // first visit.
                if (faceInfo.generalFalg) {
                    ComputeFaceLocalMatrix(faceInfo);
                }
                System.Collections.ArrayList nextFaces = new System.Collections.ArrayList();
                for (int i = 0; i < 3; i++) { 
                    UVUnwrapOp.EdgeInfo edgeInfo = faceInfo.edgeInfos[i];
                    // The pelt test looks up aid info by the source edge's index in the array, so
                    // a pelt edge blocks the walk even though the faces on both sides of it are
                    // linked.
                    if ((edgeInfo.faceEdge.edge == null || 
                        !component.ar_EdgeModelingAidInfos[edgeInfo.faceEdge.edge.sourceEdge.edgeIndexInArray].isUVPeltEdge)) {
                        // An edge record stores both of its faces, so the neighbour is whichever
                        // of the two is not this face; on a border the other slot can be null,
                        // which the next check skips.
                        UVUnwrapOp.FaceInfo adjacentFace = edgeInfo.faceA != faceInfo ? edgeInfo.faceA : edgeInfo.faceB;
                        if (adjacentFace != null && adjacentFace.generalFalg) {
                            nextFaces.Add(adjacentFace);
                        }
                    }
                }
                // The list holds boxed FaceInfo references and is empty when every neighbour is
                // placed, missing or behind a pelt edge.
                return nextFaces;
            }
            /// <summary>
            /// Builds a 4x4 frame for the face whose Z axis follows the face normal and whose
            /// origin is the face centre, chooses the face's centre UV, and then projects the three
            /// vertices into that frame to get their UVs. Neighbours that are already placed act as
            /// references: each one's frame is hinged over the shared edge into this face's plane.
            /// A face with no placed neighbour starts from the camera view instead.
            /// </summary>
            private void ComputeFaceLocalMatrix(UVUnwrapOp.FaceInfo faceInfo) { 
                // The flag is cleared first, so this face counts as placed from here on, even for
                // faces processed later in the same walk.
                faceInfo.generalFalg = false;
                LanlaNor.ReferenceMatrix [] adjacentMatrices = new LanlaNor.ReferenceMatrix[3];
                SlimDX.Vector2 [] adjacentCenterUVs = new SlimDX.Vector2[3];
                SlimDX.Matrix invLocalMatrix;
                // Index i pairs adjFaceInfos[i] with edgeCenters[i], so the neighbour and the
                // centre of the edge it shares must use the same slot.
                for (int i = 0; i < faceInfo.adjFaceInfos.Length; i++) { 
                    UVUnwrapOp.FaceInfo adjFace = faceInfo.adjFaceInfos[i];
                    // Only neighbours that are already placed (flag cleared) have a localMatrix
                    // and centerUVPoint that can be trusted as a reference.
                    if (adjFace != null && !adjFace.generalFalg) {  
                        // Subtracting the neighbour's centre and using TransformNormal, which
                        // ignores translation, gives the shared edge's midpoint in the neighbour's
                        // own axes, that is, its UV offset from the neighbour's centre.
                        SlimDX.Vector3 edgeCenterLocal = SlimDX.Vector3.TransformNormal(
                            faceInfo.edgeCenters[i] - adjFace.center, SlimDX.Matrix.Invert(adjFace.localMatrix.matrix));
                        // The neighbour's axes are kept but the origin moves to the shared edge's
                        // centre, so the rotation below turns the frame about the edge as a hinge
                        // instead of about the neighbour's centre.
                        SlimDX.Matrix edgeMatrix = adjFace.localMatrix.matrix;
                        edgeMatrix.M41 = faceInfo.edgeCenters[i].X;
                        edgeMatrix.M42 = faceInfo.edgeCenters[i].Y;
                        edgeMatrix.M43 = faceInfo.edgeCenters[i].Z;
                        // Row 3 of the frame is its local Z, so this is the neighbour's normal in
                        // the same space as faceInfo.face.normal.
                        SlimDX.Vector3 adjNormal = SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(
                            0.0f, 0.0f, 1.0f), edgeMatrix);
                        // A zero cross product means the two normals are parallel, and then the
                        // frame is used without rotation.
                        SlimDX.Vector3 rotationAxis = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(adjNormal,
                            faceInfo.face.normal));
                        float u, v;
                        SlimDX.Vector3 centerOffset;
                        // The axis is moved into the frame's local space, and the rotation is
                        // multiplied on the left, so it acts before the frame in SlimDX's
                        // row-vector order. This turns the neighbour's Z onto this face's normal
                        // while the origin stays on the edge.
                        if (rotationAxis != SlimDX.Vector3.Zero) {
                            float angle = My3DUtil.GetAngleBetweenTwoVectors(adjNormal, faceInfo.face.normal, rotationAxis);
                            edgeMatrix = SlimDX.Matrix.RotationAxis(SlimDX.Vector3.TransformNormal(
                                rotationAxis, SlimDX.Matrix.Invert(edgeMatrix)), angle) * edgeMatrix;
                        }
                        // The offset from edge centre to face centre, in the hinged frame's axes,
                        // is how far this face's centre lies from the shared edge in the flattened
                        // plane.
                        centerOffset = faceInfo.center - faceInfo.edgeCenters[i];
                        centerOffset = SlimDX.Vector3.TransformNormal(centerOffset, SlimDX.Matrix.Invert(edgeMatrix));
                        // Neighbour centre to edge, plus edge to this centre, gives this face's
                        // centre offset in UV. For example, an edge at (0.5, 0) from the neighbour
                        // and a centre offset of (0.3, 0.1) give (0.8, 0.1).
                        u = edgeCenterLocal.X + centerOffset.X;
                        v = edgeCenterLocal.Y + centerOffset.Y;
                        // Adding the neighbour's own centre UV turns the offset into an absolute
                        // UV prediction from this one neighbour.
                        adjacentCenterUVs[i] = new SlimDX.Vector2(u, v) + adjFace.centerUVPoint;
                        adjacentMatrices[i] = new LanlaNor.ReferenceMatrix(edgeMatrix);
                    }
                }  
                // All three slots stay null when no neighbour was placed, so this face seeds a new
                // patch.
                if (adjacentMatrices[0] == null && 
                    adjacentMatrices[1] == null && 
                    adjacentMatrices[2] == null) { 
                    // Inverting the view matrix gives the camera's orientation in world space, so
                    // the first face of a patch is oriented as it is seen on screen.
                    SlimDX.Matrix viewMatrix = SlimDX.Matrix.Invert(((LanlaNor.AbstractGraphicWindow)uvUnwrapOp.graphicWindow).selectedPresentTarget.matView);
                    // The Y and Z rows are negated, which flips two of the camera axes before the
                    // frame is fitted to the face.
                    viewMatrix.M21 = -viewMatrix.M21;
                    viewMatrix.M22 = -viewMatrix.M22;
                    viewMatrix.M23 = -viewMatrix.M23;
                    viewMatrix.M31 = -viewMatrix.M31;
                    viewMatrix.M32 = -viewMatrix.M32;
                    viewMatrix.M33 = -viewMatrix.M33;
                    // The origin is set to the face centre before the frame is carried into the
                    // component's local space by the inverse of its combined transformation.
                    viewMatrix.M41 = faceInfo.center.X;
                    viewMatrix.M42 = faceInfo.center.Y;
                    viewMatrix.M43 = faceInfo.center.Z;
                    viewMatrix *= SlimDX.Matrix.Invert(component.frame.CombinedTransformationMatrix);
                    // The rotation axis that brings the camera frame's Z row onto the face normal;
                    // it is zero when the two are parallel or opposite.
                    SlimDX.Vector3 axis = LanlaNor.My3DUtil.NormalizeVector3(
                        SlimDX.Vector3.Cross(
                            new SlimDX.Vector3(viewMatrix.M31, viewMatrix.M32, viewMatrix.M33), 
                            faceInfo.face.normal));
                    float angle;
                    // When the vectors are parallel the cross product gives no axis, so the
                    // frame's Y row is used. It turns half a circle when the face points away from
                    // the camera Z and does not turn when it points the same way.
                    if (axis == SlimDX.Vector3.Zero) { 
                        axis = new SlimDX.Vector3(
                            viewMatrix.M21, viewMatrix.M22, viewMatrix.M23);
                        if (SlimDX.Vector3.Dot(
                            new SlimDX.Vector3(viewMatrix.M31, viewMatrix.M32, viewMatrix.M33), 
                            faceInfo.face.normal) < 0.0f) { 
                            angle = (float)System.Math.PI;
                        } else { 
                            angle = 0.0f; 
                        }
                    } else { 
                        angle = LanlaNor.My3DUtil.GetAngleBetweenTwoVectors(
                            new SlimDX.Vector3(viewMatrix.M31, viewMatrix.M32, viewMatrix.M33), 
                            faceInfo.face.normal); 
                    }
                    // The same rotation about the local axis as in the neighbour case. The
                    // centerUVPoint is left as it was, so a seeded face centres on that value.
                    viewMatrix = SlimDX.Matrix.RotationAxis(SlimDX.Vector3.TransformNormal(
                            axis, SlimDX.Matrix.Invert(viewMatrix)), angle) * viewMatrix;
                    faceInfo.localMatrix = new LanlaNor.ReferenceMatrix(viewMatrix); 
                } else { 
                    // Combines every placed neighbour's prediction, and count is at least 1 here
                    // because at least one slot is non-null.
                    SlimDX.Vector3 xAxis = SlimDX.Vector3.Zero;
                    SlimDX.Vector2 centerUV = SlimDX.Vector2.Zero;
                    int count = 0;
                    for (int i = 0; i < 3; i++) {
                        if (adjacentMatrices[i] != null) {
                            xAxis += SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(1.0f, 0.0f, 0.0f), adjacentMatrices[i].matrix);
                            centerUV += adjacentCenterUVs[i];
                            count++;
                        }
                    }
                    // The centre UV is the mean of the predictions; for example, (0.5, 0.2) and
                    // (0.7, 0.4) give (0.6, 0.3).
                    centerUV *= 1.0f / count;
                    faceInfo.centerUVPoint = centerUV;
                    // Summed X axes can cancel, for example two hinged neighbour frames whose X
                    // axes point in opposite directions, and normalizing then returns zero.
                    xAxis = LanlaNor.My3DUtil.NormalizeVector3(xAxis);
                    // When the directions cancel, the first placed neighbour's hinged frame is
                    // copied as it is, axes and edge origin included; the origin is replaced
                    // below.
                    if (xAxis == SlimDX.Vector3.Zero) { 
                        for (int i = 0; i < 3; i++) { 
                            if (adjacentMatrices[i] != null) { 
                                faceInfo.localMatrix = new LanlaNor.ReferenceMatrix(adjacentMatrices[i].matrix);
                                break;
                            }
                        }
                    } else { 
                        // Two cross products with the normal remove any part of the averaged X
                        // along the normal, so X, Y and the normal form a right-angled basis lying
                        // in the face plane.
                        SlimDX.Vector3 yAxis = SlimDX.Vector3.Cross(faceInfo.face.normal, xAxis);
                        xAxis = SlimDX.Vector3.Cross(yAxis, faceInfo.face.normal);  
                        yAxis.Normalize();
                        xAxis.Normalize();
                        // The rows are written as X, Y and normal on an identity matrix, so the
                        // frame has no translation until the step below.
                        SlimDX.Matrix axisMatrix = SlimDX.Matrix.Identity;
                        axisMatrix.M11 = xAxis.X;
                        axisMatrix.M12 = xAxis.Y;
                        axisMatrix.M13 = xAxis.Z;
                        axisMatrix.M21 = yAxis.X;
                        axisMatrix.M22 = yAxis.Y;
                        axisMatrix.M23 = yAxis.Z;
                        axisMatrix.M31 = faceInfo.face.normal.X;
                        axisMatrix.M32 = faceInfo.face.normal.Y;
                        axisMatrix.M33 = faceInfo.face.normal.Z;
                        faceInfo.localMatrix = new LanlaNor.ReferenceMatrix(axisMatrix); 
                    } 
                    // Whichever branch chose the axes, the origin is moved to the face centre so
                    // that vertex UVs are measured from it.
                    SlimDX.Matrix localMatrix = faceInfo.localMatrix.matrix;
                    localMatrix.M41 = faceInfo.center.X;
                    localMatrix.M42 = faceInfo.center.Y;
                    localMatrix.M43 = faceInfo.center.Z;
                    faceInfo.localMatrix = new LanlaNor.ReferenceMatrix(localMatrix);
                }
                // Vertices are taken into the face frame; the local X and Y, shifted by the centre
                // UV, become the UV, and the local Z, which is about zero for a flat triangle, is
                // dropped.
                invLocalMatrix = SlimDX.Matrix.Invert(faceInfo.localMatrix.matrix);
                for (int i = 0; i < 3; i++) { 
                    SlimDX.Vector3 pos = faceInfo.vertexInfos[i].vertexPos;
                    pos = SlimDX.Vector3.TransformCoordinate(pos, invLocalMatrix);
                    // One entry is appended per call, so a vertex shared by several faces collects
                    // one UV from each face it belongs to. For example, a local position of (0.2,
                    // -0.1) with a centre UV of (0.5, 0.5) adds (0.7, 0.4).
                    faceInfo.vertexInfos[i].arUVs.Add(new SlimDX.Vector2(
                        pos.X, pos.Y) + faceInfo.centerUVPoint);
                }
            }
            /// <summary>
            /// Places the face's vertices in vagu/vagv from the face's edge lengths and corner
            /// angles, then marks all three vertices and the face as placed. edgeInfos[0] is taken
            /// as the side from vertex 0 to vertex 1, edgeInfos[2] as the side back to vertex 0,
            /// and angles[0] as the corner at vertex 0.
            /// </summary>
            private void UnfoldFace(UVUnwrapOp.FaceInfo faceInfo, UVUnwrapOp.VertexInfo vertexInfoA, UVUnwrapOp.VertexInfo
                vertexInfoB) { 
                faceInfo.generalFalg = false;
                UVUnwrapOp.VertexInfo vertexInfo0 = faceInfo.vertexInfos[0];
                UVUnwrapOp.VertexInfo vertexInfo1 = faceInfo.vertexInfos[1];
                UVUnwrapOp.VertexInfo vertexInfo2 = faceInfo.vertexInfos[2];
                // A face whose three vertices are all unplaced starts a new layout. For example,
                // side lengths 2 and 1 with a right angle give (0,0), (2,0) and about (0,1).
                if (vertexInfo0.generalFlag && vertexInfo1.generalFlag && vertexInfo2.generalFlag) { 
                    vertexInfo0.vagu = 0.0f;
                    vertexInfo0.vagv = 0.0f;
                    vertexInfo1.vagu = faceInfo.edgeInfos[0].length;
                    vertexInfo1.vagv = 0.0f;
                    vertexInfo2.vagu = faceInfo.edgeInfos[2].length * (float)System.Math.Cos(faceInfo.angles[0]);
                    vertexInfo2.vagv = faceInfo.edgeInfos[2].length * (float)System.Math.Sin(faceInfo.angles[0]);    
                } else if (vertexInfo0.generalFlag) { 
                    // Only the first unplaced vertex, checked in the order 0, 1, 2, is built from
                    // the other two. Any other unplaced vertex keeps whatever vagu/vagv it already
                    // holds.
                    int pointIndex = 0;
                    UVUnwrapOp.VertexInfo vertexInfo = faceInfo.vertexInfos[pointIndex];
                    SlimDX.Vector3 unfoldPos;
                    if (GetFacePointUnfoldPosition(faceInfo, pointIndex, out unfoldPos)) {
                        vertexInfo.vagu = unfoldPos.X;
                        vertexInfo.vagv = unfoldPos.Y;
                    }  else {
                        // If no position can be built, the vertex is put on top of the next vertex
                        // around the triangle, so it collapses onto that corner instead of being
                        // left unset.
                        vertexInfo.vagu = faceInfo.vertexInfos[(pointIndex + 1) % 3].vagu;
                        vertexInfo.vagv = faceInfo.vertexInfos[(pointIndex + 1) % 3].vagv;
                    }
                } else if (vertexInfo1.generalFlag) { 
                    int pointIndex = 1;
                    UVUnwrapOp.VertexInfo vertexInfo = faceInfo.vertexInfos[pointIndex];
                    SlimDX.Vector3 unfoldPos;
                    if (GetFacePointUnfoldPosition(faceInfo, pointIndex, out unfoldPos)) {
                        vertexInfo.vagu = unfoldPos.X;
                        vertexInfo.vagv = unfoldPos.Y;
                    } else {
                        vertexInfo.vagu = faceInfo.vertexInfos[(pointIndex + 1) % 3].vagu;
                        vertexInfo.vagv = faceInfo.vertexInfos[(pointIndex + 1) % 3].vagv;
                    }
                } else if (vertexInfo2.generalFlag) { 
                    int pointIndex = 2;
                    UVUnwrapOp.VertexInfo vertexInfo = faceInfo.vertexInfos[pointIndex];
                    SlimDX.Vector3 unfoldPos;
                    if (GetFacePointUnfoldPosition(faceInfo, pointIndex, out unfoldPos)) {
                        vertexInfo.vagu = unfoldPos.X;
                        vertexInfo.vagv = unfoldPos.Y;
                    } else {
                        vertexInfo.vagu = faceInfo.vertexInfos[(pointIndex + 1) % 3].vagu;
                        vertexInfo.vagv = faceInfo.vertexInfos[(pointIndex + 1) % 3].vagv;
                    }
                } else { 
                    // With all three vertices placed, each is pulled halfway toward the position
                    // the other two imply. Every target is computed before any vertex moves, so
                    // the averages do not feed into each other, although edge shortening inside
                    // each call does take effect between calls.
                    SlimDX.Vector2 [] unfoldPositions = new SlimDX.Vector2[3];
                    bool [] hasPosition = new bool[3];
                    for (int i = 0; i < 3; i++) {
                        int pointIndex = i;
                        SlimDX.Vector3 unfoldPos;
                        if (GetFacePointUnfoldPosition(faceInfo, pointIndex, out unfoldPos)) {
                            unfoldPositions[i].X = unfoldPos.X;
                            unfoldPositions[i].Y = unfoldPos.Y;
                            hasPosition[i] = true;
                        }
                    }
                    // A vertex whose target could not be built stays where it is.
                    for (int i = 0; i < 3; i++) {
                        if (hasPosition[i]) { 
                            SlimDX.Vector2 unfoldPos = unfoldPositions[i];
                            UVUnwrapOp.VertexInfo vertexInfo = faceInfo.vertexInfos[i];
                            // A plain midpoint: a vertex at (0, 0) with a target of (0.2, 0.4)
                            // moves to (0.1, 0.2).
                            vertexInfo.vagu = 0.5f * (unfoldPos.X + vertexInfo.vagu);
                            vertexInfo.vagv = 0.5f * (unfoldPos.Y + vertexInfo.vagv);     
                        }
                    }
                }
                // Every vertex is marked placed, even one that kept an old value, so later faces
                // treat all three as fixed.
                vertexInfo0.generalFlag = false;
                vertexInfo1.generalFlag = false;
                vertexInfo2.generalFlag = false;
            }
            /// <summary>
            /// Builds where vertex pointIndex should sit from the other two vertices. The base runs
            /// from vertex p+1 to vertex p+2, its 3D length is edgeInfos[p+1], the side from p+1
            /// has length edgeInfos[p], and the corner at p+1 is angles[p+1], with indices taken
            /// modulo 3. It returns false, with vGoal left at zero, when the scaling turns into NaN
            /// or infinity.
            /// </summary>
            private bool GetFacePointUnfoldPosition(UVUnwrapOp.FaceInfo faceInfo, int pointIndex, 
                out SlimDX.Vector3 vGoal) {
                vGoal = SlimDX.Vector3.Zero;
                // The current 2D positions are lifted to z = 0 so that 3D matrices can rotate and
                // translate them.
                SlimDX.Vector3 [] points = new SlimDX.Vector3[3];
                for (int i = 0; i < 3; i++) { 
                    points[i] = new SlimDX.Vector3(
                        faceInfo.vertexInfos[i].vagu,
                        faceInfo.vertexInfos[i].vagv,
                        0.0f); 
                }
                float angle = faceInfo.angles[(pointIndex + 1) % 3];
                SlimDX.Vector3 origin = points[(pointIndex + 1) % 3];
                SlimDX.Vector3 edgeVector = points[(pointIndex + 2) % 3] - points[(pointIndex + 1) % 3];
                float edgeLength = faceInfo.edgeInfos[(pointIndex + 1) % 3].length;
                float sideLength = faceInfo.edgeInfos[pointIndex].length;
                // A base that is longer in UV than in 3D is shortened to its 3D length about its
                // midpoint, and the two moved vertices are written back to the face. For example,
                // ends at (0,0) and (4,0) with a length of 2 become (1,0) and (3,0).
                if (edgeVector.Length() - edgeLength > 0.0f) { 
                    SlimDX.Vector3 direction = edgeVector * (1.0f / edgeVector.Length());
                    SlimDX.Vector3 midPoint = points[(pointIndex + 1) % 3] + 0.5f * edgeVector;
                    points[(pointIndex + 2) % 3] = midPoint + 0.5f * edgeLength * direction;
                    points[(pointIndex + 1) % 3] = midPoint - 0.5f * edgeLength * direction;
                    origin = points[(pointIndex + 1) % 3];
                    edgeVector = points[(pointIndex + 2) % 3] - points[(pointIndex + 1) % 3];
                    faceInfo.vertexInfos[(pointIndex + 1) % 3].vagu = points[(pointIndex + 1) % 3].X;
                    faceInfo.vertexInfos[(pointIndex + 1) % 3].vagv = points[(pointIndex + 1) % 3].Y;
                    faceInfo.vertexInfos[(pointIndex + 2) % 3].vagu = points[(pointIndex + 2) % 3].X;
                    faceInfo.vertexInfos[(pointIndex + 2) % 3].vagv = points[(pointIndex + 2) % 3].Y;
                }
                // A base shorter in UV than in 3D shrinks the side by the same ratio, while a
                // longer one cannot occur after the step above, so the scale is at most 1.
                float scale = System.Math.Min(1.0f, edgeVector.Length() / edgeLength);
                // A zero 3D base length ends here with NaN: a non-zero UV base is first shortened
                // to its midpoint, then 0/0 gives NaN, which Math.Min passes on.
                if (!float.IsInfinity(scale) && !float.IsNaN(scale)) {
                    sideLength *= scale;
                    if (!float.IsInfinity(sideLength) && !float.IsNaN(sideLength)) {
                        // The base's direction is measured from +X with +Z as the reference axis,
                        // so the corner angle can be added to it.
                        float edgeAngle = My3DUtil.GetAngleBetweenTwoVectors(new SlimDX.Vector3(
                            1.0f, 0.0f, 0.0f), edgeVector, new SlimDX.Vector3(
                            0.0f, 0.0f, 1.0f));
                        // Rotating the point (side, 0) by corner plus base direction and then
                        // moving it to the base's start point places the vertex. For example, a
                        // base along +X, a 60 degree corner and a side of 1 give about (0.5,
                        // 0.866) from the start point.
                        SlimDX.Matrix transform = SlimDX.Matrix.RotationZ(angle + edgeAngle) * SlimDX.Matrix.Translation(origin);
                        vGoal = SlimDX.Vector3.TransformCoordinate(new SlimDX.Vector3(
                            sideLength, 0.0f, 0.0f), transform);
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Draws the pelt's pull lines on the form's bitmap target, with txSize scaling UV to
            /// pixels and txPt as the pixel offset. It draws nothing while UV editing is off, while
            /// existing UVs are kept, or when there is no main border.
            /// </summary>
            public void RenderPulling(System.Drawing.Size txSize, System.Drawing.Point txPt) {
                if (!canChangeUV) { 
                    return;
                }
                if (useExistingUVs) { 
                    return;
                }
                if (mainBorder == null) { 
                    return;
                }
                // The width passes through the form's helper instead of being a fixed 1.
                float lineWidth = UVUnwrapForm.GetLineWidthF(1.0f);
                if (uvUnwrapOp.uvUnwrapForm.showPeltLines) { 
                    // First pass: a dashed line from each border vertex's UV to its point on the
                    // pulling circle.
                    for (int i = 0; i < mainBorder.vertexInfos.Count; i++) { 
                        UVUnwrapOp.VertexInfo vertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[i];
                        // Adding half the sign before the int cast, which truncates toward zero,
                        // rounds to the nearest pixel in both directions. For example, 30.6
                        // becomes 31 and -2.6 becomes -3.
                        System.Drawing.Point uvPoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.vagu * txSize.Width + System.Math.Sign(vertexInfo.vagu) * 0.5f),
                            txPt.Y + (int)(vertexInfo.vagv * txSize.Height + System.Math.Sign(vertexInfo.vagv) * 0.5f)); 
                        System.Drawing.Point circlePoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            vertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(vertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            vertexInfo.posInPullingCircle.Y) * 0.5f)); 
                        // Once any end goes past the form's maximum drawing dimension, the loop
                        // stops, so the remaining lines of this pass are not drawn.
                        if (System.Math.Abs(uvPoint.X) > UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(uvPoint.Y) > UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(circlePoint.X) > UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(circlePoint.Y) > UVUnwrapForm.maxDrawDimention) {
                            break;
                        }
                        uvUnwrapOp.uvUnwrapForm.bitmapTarget.DrawLine(
                            uvUnwrapOp.uvUnwrapForm.pelt_Controlstring_Brush, uvPoint, circlePoint, lineWidth, 
                            uvUnwrapOp.uvUnwrapForm.strokeStyle_Dash);
                    }
                    // Second pass: solid segments join consecutive circle points, and the modulo
                    // closes the loop from the last point back to the first; a single vertex gives
                    // a line of zero length.
                    for (int i = 0; i < mainBorder.vertexInfos.Count; i++) { 
                        UVUnwrapOp.VertexInfo vertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[i];
                        int nextIndex = (i + 1) % mainBorder.vertexInfos.Count;
                        UVUnwrapOp.VertexInfo nextVertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[nextIndex];  
                        System.Drawing.Point circlePoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            vertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(vertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            vertexInfo.posInPullingCircle.Y) * 0.5f)); 
                        System.Drawing.Point nextCirclePoint = new System.Drawing.Point(
                            txPt.X + (int)(nextVertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            nextVertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(nextVertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            nextVertexInfo.posInPullingCircle.Y) * 0.5f)); 
                        if (System.Math.Abs(circlePoint.X) > UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(circlePoint.Y) > UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(nextCirclePoint.X) > UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(nextCirclePoint.Y) > UVUnwrapForm.maxDrawDimention) {
                            break;
                        }
                        uvUnwrapOp.uvUnwrapForm.bitmapTarget.DrawLine(
                            uvUnwrapOp.uvUnwrapForm.pelt_ControlLine_Brush, circlePoint, nextCirclePoint, lineWidth, 
                            uvUnwrapOp.uvUnwrapForm.strokeStyle_Solid); 
                    }
                }
            }
            /// <summary>
            /// Does the same drawing as RenderPulling through the form's Direct3D9 Line, under the
            /// same three guards and pixel rounding.
            /// </summary>
            public void RenderPulling_3D(System.Drawing.Size txSize, System.Drawing.Point txPt) {
                if (!canChangeUV) {
                    return;
                }
                if (useExistingUVs) {
                    return;
                }
                if (mainBorder == null) {
                    return;
                }
                // The pattern and its scale are set once for both passes, because the line object
                // is shared with the form.
                SlimDX.Direct3D9.Line line_Grid = uvUnwrapOp.uvUnwrapForm.line_Grid;
                line_Grid.Pattern = AbstractGraphicWindow.SolidPattern;
                line_Grid.PatternScale = LanlaNor.My3DUtil.GUIScale; 
                float lineWidthF = UVUnwrapForm.GetLineWidthF(1.0f);
                // The Direct3D line takes whole-pixel widths, so the scaled width is rounded, for
                // example 1.5 to 2.
                int lineWidth = (int)(lineWidthF + 0.5f);
                if (uvUnwrapOp.uvUnwrapForm.showPeltLines) {
                    for (int i = 0; i < mainBorder.vertexInfos.Count; i++) {
                        UVUnwrapOp.VertexInfo vertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[i];
                        System.Drawing.Point uvPoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.vagu * txSize.Width + System.Math.Sign(vertexInfo.vagu) * 0.5f),
                            txPt.Y + (int)(vertexInfo.vagv * txSize.Height + System.Math.Sign(
                            vertexInfo.vagv) * 0.5f));
                        System.Drawing.Point circlePoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            vertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(vertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            vertexInfo.posInPullingCircle.Y) * 0.5f));
                        if (System.Math.Abs(uvPoint.X) >
                            UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(uvPoint.Y) >
                            UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(circlePoint.X) >
                            UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(circlePoint.Y) >
                            UVUnwrapForm.maxDrawDimention) { 
                            break;
                        }
                        // Width, Begin, Draw and End are repeated for each segment; the two-point
                        // array pullingDrawPoints is overwritten each time after the previous Draw
                        // has run.
                        line_Grid.Width = lineWidth;
                        line_Grid.Begin();
                        pullingDrawPoints[0] = new SlimDX.Vector2(
                            (float)uvPoint.X, (float)uvPoint.Y);
                        pullingDrawPoints[1] = new SlimDX.Vector2(
                            (float)circlePoint.X, (float)circlePoint.Y);
                        line_Grid.Draw(pullingDrawPoints, (SlimDX.Color4)LanlaNor.BaseCharacterHolder.UVWrapingPeltControlColorStatic);
                        line_Grid.End();
                    }
                    for (int i = 0; i < mainBorder.vertexInfos.Count; i++) {
                        UVUnwrapOp.VertexInfo vertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[i];
                        int nextIndex = (i + 1) % mainBorder.vertexInfos.Count;
                        UVUnwrapOp.VertexInfo nextVertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[nextIndex];
                        System.Drawing.Point circlePoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            vertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(vertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            vertexInfo.posInPullingCircle.Y) * 0.5f));
                        System.Drawing.Point nextCirclePoint = new System.Drawing.Point(
                            txPt.X + (int)(nextVertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            nextVertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(nextVertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            nextVertexInfo.posInPullingCircle.Y) * 0.5f));
                        if (System.Math.Abs(circlePoint.X) >
                            UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(circlePoint.Y) >
                            UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(nextCirclePoint.X) >
                            UVUnwrapForm.maxDrawDimention ||
                            System.Math.Abs(nextCirclePoint.Y) >
                            UVUnwrapForm.maxDrawDimention) { 
                            break;
                        }
                        line_Grid.Width = lineWidth;
                        line_Grid.Begin();
                        pullingDrawPoints[0] = new SlimDX.Vector2(
                            (float)circlePoint.X, (float)circlePoint.Y);
                        pullingDrawPoints[1] = new SlimDX.Vector2(
                            (float)nextCirclePoint.X, (float)nextCirclePoint.Y);
                        line_Grid.Draw(pullingDrawPoints, (SlimDX.Color4)LanlaNor.BaseCharacterHolder.UVWrapingPeltControlColorStatic);
                        line_Grid.End();
                    }
                }
            }
            /// <summary>
            /// GDI+ version of the pelt lines, which can also draw tension markers. It has no
            /// canChangeUV check. The pens are disposed at the end, also when an exception is thrown.
            /// </summary>
            public void DrawPulling(System.Drawing.Graphics graphics, System.Drawing.Size txSize, System.Drawing.Point
                txPt) {
                // Both guards here match those of the other pelt renderers.
                if (useExistingUVs) { 
                    return;
                }
                if (mainBorder == null) {
                    return;
                }
                // The solid and dashed pens share the pelt control colour; the two tension pens
                // use alpha 250 and a doubled width.
                System.Drawing.Pen solidPen = new System.Drawing.Pen(LanlaNor.BaseCharacterHolder.UVWrapingPeltControlColorStatic, 
                    UVUnwrapForm.GetLineWidth(1));
                System.Drawing.Pen dashPen = new System.Drawing.Pen(LanlaNor.BaseCharacterHolder.UVWrapingPeltControlColorStatic,
                    UVUnwrapForm.GetLineWidth(1));
                dashPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                System.Drawing.Pen stretchedPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(250,
                    LanlaNor.BaseCharacterHolder.UVWrapingPeltEdgeTensionColorStatic), UVUnwrapForm.GetLineWidth(1));
                stretchedPen.Width = UVUnwrapForm.GetLineWidth(2);
                System.Drawing.Pen shrunkPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(250,
                    LanlaNor.BaseCharacterHolder.UVWrapingPeltEdgeTensionShrunkColorStatic), UVUnwrapForm.GetLineWidth(1));
                shrunkPen.Width = UVUnwrapForm.GetLineWidth(2);
                try {
                if (uvUnwrapOp.uvUnwrapForm.showPeltLines) {
                    // This pass has no maximum-dimension check, so every line is handed to GDI+.
                    foreach (UVUnwrapOp.VertexInfo vertexInfo in mainBorder.vertexInfos) {
                        System.Drawing.Point uvPoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.vagu * txSize.Width + System.Math.Sign(vertexInfo.vagu) * 0.5f),
                            txPt.Y + (int)(vertexInfo.vagv * txSize.Height + System.Math.Sign(vertexInfo.vagv) * 0.5f)); 
                        System.Drawing.Point circlePoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            vertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(vertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            vertexInfo.posInPullingCircle.Y) * 0.5f));
                        graphics.DrawLine(dashPen, uvPoint, circlePoint);
                        // A tension marker of length pullStringLength is centred on the middle of
                        // the pull line and laid along it, so it can be compared with the drawn
                        // line.
                        if (uvUnwrapOp.uvUnwrapForm.showPeltTensionLines) {
                            SlimDX.Vector2 uv = new SlimDX.Vector2(vertexInfo.vagu, vertexInfo.vagv);
                            SlimDX.Vector2 circle = vertexInfo.posInPullingCircle;
                            SlimDX.Vector2 direction = LanlaNor.My3DUtil.NormalizeVector2(circle - uv);
                            SlimDX.Vector2 center = 0.5f * (uv + circle);
                            float stringLength = vertexInfo.pullStringLength;
                            // A vertex whose UV coincides with its circle point has no direction,
                            // and its marker is skipped.
                            if (direction != SlimDX.Vector2.Zero) {
                                SlimDX.Vector2 start = center - 0.5f * stringLength * direction;
                                SlimDX.Vector2 end = center + 0.5f * stringLength * direction;
                                System.Drawing.Point startPoint = new System.Drawing.Point(
                                    txPt.X + (int)(start.X * txSize.Width + System.Math.Sign(start.X) * 0.5f),
                                    txPt.Y + (int)(start.Y * txSize.Height + System.Math.Sign(start.Y) * 0.5f));
                                System.Drawing.Point centerPoint = new System.Drawing.Point(
                                    txPt.X + (int)(center.X * txSize.Width + System.Math.Sign(center.X) * 0.5f),
                                    txPt.Y + (int)(center.Y * txSize.Height + System.Math.Sign(center.Y) * 0.5f));
                                System.Drawing.Point endPoint = new System.Drawing.Point(
                                    txPt.X + (int)(end.X * txSize.Width + System.Math.Sign(
                                    end.X) * 0.5f),
                                    txPt.Y + (int)(end.Y * txSize.Height + System.Math.Sign(
                                    end.Y) * 0.5f));
                                // Each marker is drawn as two halves meeting at the centre point,
                                // each rounded to pixels on its own.
                                graphics.DrawLine(stretchedPen, startPoint, centerPoint);
                                graphics.DrawLine(stretchedPen, centerPoint, endPoint);
                            }
                        }
                    }
                    // Closed outline through the circle points, as in RenderPulling.
                    for (int i = 0; i < mainBorder.vertexInfos.Count; i++) {
                        UVUnwrapOp.VertexInfo vertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[i];
                        int nextIndex = (i + 1) % mainBorder.vertexInfos.Count;
                        UVUnwrapOp.VertexInfo nextVertexInfo = (UVUnwrapOp.VertexInfo)mainBorder.vertexInfos[nextIndex]; 
                        System.Drawing.Point circlePoint = new System.Drawing.Point(
                            txPt.X + (int)(vertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            vertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(vertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            vertexInfo.posInPullingCircle.Y) * 0.5f)); 
                        System.Drawing.Point nextCirclePoint = new System.Drawing.Point(
                            txPt.X + (int)(nextVertexInfo.posInPullingCircle.X * txSize.Width + System.Math.Sign(
                            nextVertexInfo.posInPullingCircle.X) * 0.5f),
                            txPt.Y + (int)(nextVertexInfo.posInPullingCircle.Y * txSize.Height + System.Math.Sign(
                            nextVertexInfo.posInPullingCircle.Y) * 0.5f));
                        graphics.DrawLine(solidPen, circlePoint, nextCirclePoint);
                    }
                }
                // Edge tension markers depend only on showPeltTensionLines, so they are drawn even
                // when pelt lines are hidden.
                if (uvUnwrapOp.uvUnwrapForm.showPeltTensionLines) {
                    foreach (UVUnwrapOp.EdgeInfo edgeInfo in edgeInfos) {
                        // An edge is included when it has no face edge or when its face edge has a
                        // mesh edge behind it; hole-fill edges are left out below.
                        if (edgeInfo.faceEdge == null || edgeInfo.faceEdge.edge != null) {
                            if (!edgeInfo.isHoleFillEdge) {
                                UVUnwrapOp.VertexInfo vertA = edgeInfo.vertA;
                                UVUnwrapOp.VertexInfo vertB = edgeInfo.vertB;
                                SlimDX.Vector2 uvA = new SlimDX.Vector2(vertA.vagu, vertA.vagv);
                                SlimDX.Vector2 uvB = new SlimDX.Vector2(vertB.vagu, vertB.vagv);
                                SlimDX.Vector2 direction = My3DUtil.NormalizeVector2(uvB - uvA);
                                SlimDX.Vector2 center = 0.5f * (uvA + uvB);
                                // The marker shows the edge's target UV length, its 3D length
                                // times pullingScale, centred on the UV edge. For example, a
                                // length of 0.3 with a scale of 0.5 gives a 0.15 marker, which can
                                // be set against the drawn edge.
                                float length = pullingScale * edgeInfo.length;
                                if (direction != SlimDX.Vector2.Zero) {
                                    SlimDX.Vector2 start = center - 0.5f * length * direction;
                                    SlimDX.Vector2 end = center + 0.5f * length * direction;
                                    System.Drawing.Point startPoint = new System.Drawing.Point(
                                        txPt.X + (int)(start.X * txSize.Width + System.Math.Sign(start.X) * 0.5f),
                                        txPt.Y + (int)(start.Y * txSize.Height + System.Math.Sign(start.Y) * 0.5f));
                                    System.Drawing.Point centerPoint = new System.Drawing.Point(
                                        txPt.X + (int)(center.X * txSize.Width + System.Math.Sign(
                                        center.X) * 0.5f),
                                        txPt.Y + (int)(center.Y * txSize.Height + System.Math.Sign(
                                        center.Y) * 0.5f));
                                    System.Drawing.Point endPoint = new System.Drawing.Point(
                                        txPt.X + (int)(end.X * txSize.Width + System.Math.Sign(
                                        end.X) * 0.5f),
                                        txPt.Y + (int)(end.Y * txSize.Height + System.Math.Sign(
                                        end.Y) * 0.5f));
                                    // The stretched flag picks between the two tension pens; the
                                    // marker's length is the same for both.
                                    if (edgeInfo.stretched) { 
                                        graphics.DrawLine(stretchedPen, startPoint, centerPoint);
                                        graphics.DrawLine(stretchedPen, centerPoint, endPoint);       
                                    } else {
                                        graphics.DrawLine(shrunkPen, startPoint, centerPoint);
                                        graphics.DrawLine(shrunkPen, centerPoint, endPoint);  
                                    } 
                                }
                            }
                        }
                    }
                }
                } finally {
                    solidPen.Dispose();
                    dashPen.Dispose();
                    stretchedPen.Dispose();
                    shrunkPen.Dispose();
                }
            }
            /// <summary>
            /// Returns the largest ratio, over all faces, of an edge's UV length to the length it
            /// would have if the face kept its 3D proportions. A face with any zero 3D edge is
            /// skipped, and 0 is returned when no face counts.
            /// </summary>
            public float GetMaximumEdgeOffset() { 
                float maxOffset = 0.0f;
                for (int i = 0; i < faceInfos.Count; i++) { 
                    UVUnwrapOp.FaceInfo faceInfo = (UVUnwrapOp.FaceInfo)faceInfos[i];
                    // All three 3D lengths must be non-zero, so that no expected length below can
                    // be zero for a counted face.
                    if (faceInfo.edgeInfos[0].length != 0.0f &&
                        faceInfo.edgeInfos[1].length != 0.0f &&
                        faceInfo.edgeInfos[2].length != 0.0f) { 
                        float [] uvLengths = new float[3];
                        for (int j = 0; j < 3; j++) { 
                            UVUnwrapOp.EdgeInfo edgeInfo = faceInfo.edgeInfos[j];
                            SlimDX.Vector2 edgeVector = new SlimDX.Vector2(edgeInfo.vertB.vagu, edgeInfo.vertB.vagv) -
                                new SlimDX.Vector2(edgeInfo.vertA.vagu, edgeInfo.vertA.vagv);
                            uvLengths[j] = edgeVector.Length();
                        }
                        // The ratio of UV perimeter to scaled 3D perimeter fixes the face's size,
                        // so only the shape is judged; pullingScale cancels out of the final
                        // offsets.
                        float ratio = (uvLengths[0] + uvLengths[1] + uvLengths[2]) / 
                            (pullingScale * (faceInfo.edgeInfos[0].length + 
                            faceInfo.edgeInfos[1].length + faceInfo.edgeInfos[2].length));
                        // A pullingScale of zero makes the ratio infinite, and the face is
                        // skipped.
                        if (!float.IsInfinity(ratio) && !float.IsNaN(ratio)) {
                            for (int j = 0; j < 3; j++) {
                                float expectedLength = ratio * pullingScale * faceInfo.edgeInfos[j].length;
                                // Expected lengths add up to the UV perimeter, so a face's largest
                                // offset is not below 1 apart from rounding. For example, 3D sides
                                // 3, 4, 5 and UV sides 3, 4, 7 give expected 3.5, 4.67, 5.83 and a
                                // largest offset of 1.2. A face with all UV sides zero gives NaN,
                                // which never passes the comparison.
                                float offset = uvLengths[j] / expectedLength;
                                if (maxOffset < offset) {
                                    maxOffset = offset;
                                }
                            }
                        }
                    }
                }
                return maxOffset;
            }
            /// <summary>
            /// Gathers the UV-to-3D length ratio of every edge in the group and shows the overall,
            /// smallest, largest and mean ratio in a message box.
            /// </summary>
            private void TestFunction() { 
                float totalLength = 0.0f;
                float totalUVLength = 0.0f;
                float minRatio = float.MaxValue;
                float maxRatio = 0.0f;
                float averageRatio = 0.0f;
                foreach (UVUnwrapOp.EdgeInfo edgeInfo in edgeInfos) {
                    SlimDX.Vector2 edgeVector = new SlimDX.Vector2(edgeInfo.vertA.vagu, edgeInfo.vertA.vagv) -
                        new SlimDX.Vector2(edgeInfo.vertB.vagu, edgeInfo.vertB.vagv);
                    float uvLength = edgeVector.Length();
                    float length = edgeInfo.length;
                    totalLength += length;
                    totalUVLength += uvLength;
                    // A zero 3D length gives an infinite or NaN ratio; NaN fails both comparisons
                    // below and leaves the minimum and maximum unchanged, while it still enters
                    // the mean.
                    float ratio = uvLength / length;
                    averageRatio += ratio;
                    if (minRatio > ratio) { 
                        minRatio = ratio;
                    }
                    if (maxRatio < ratio) { 
                        maxRatio = ratio;
                    }
                }
                // The mean divides by the edge count, so an empty list gives NaN here.
                averageRatio /= edgeInfos.Count;
                float overallRatio = totalUVLength / totalLength;
                System.Windows.Forms.MessageBox.Show(overallRatio.ToString() + ", " + minRatio.ToString() + ", " +
                    maxRatio.ToString() + ", " + averageRatio.ToString());
            }
        }
    }
}
