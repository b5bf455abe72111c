/*
 * Tests whether faces, edges and vertices of two boolean block units (bluA and bluB) touch within
 * a snap tolerance, and records cut points where an edge of B crosses a face of A. It also
 * collects the skin materials that one character's component uses but another character lacks.
 * IsTwoFaceIntersectWithEachother first rejects face pairs whose bounding spheres are apart. It
 * then hands each edge to FaceEdgeIntersectWithFace, which tries six contact kinds in a fixed
 * order and stops at the first hit. CreateBooleanCutPoints uses B's cubic cell grid to find B's
 * edges near each in-range face of A, then passes each close pair to FindEdgeCutOnSingleFace,
 * which adds points to the edge's cutPoints list. Every position is read from the block unit that
 * owns the vertex, through its vertexIndexInArray.
 */
using System;
using System.Collections;
using System.Linq;
using SlimDX;

using LanlaNor.AnimationDesign;
using static LanlaNor.AnimationDesign.ModelDesigner;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Does nothing when characterB is the holder of componentA itself. Otherwise it gathers
        /// each distinct skin material used by A's polygons that B's material list lacks. When
        /// adpaptComponentAMaterial is false, it also checks whether any gathered material has its
        /// texture only at the source, and if so reads B's texture file info from the character
        /// source clerk.
        /// </summary>
        private static void AssingBooleanObbjectAddPolyMaterialInf(Component componentA, ArrayList existingTextureGroupsA, CharacterHolder characterB, bool adpaptComponentAMaterial)
        {
            //For those polys in object A who are also existing in objB, the also need to have things mapping between them
            //First, we need to add those object A material into objB, if we want to keep the material in A
            //We can set the objB's new material name to something like "A's Mat Name_snp" to avoid texture name conflict
            //We need to set "lastEditFilePathName" value for not existing material or when adpaptComponentAMaterial = true,
            //so that if the targets component later needs to be saved to xml that info can be preserved by extracting the file
            //from that path within the source mesh asset
            //We also need to do something like: Create new Texture Group if there was none existed before, or assign
            //a shared texture group for all its participated object
            //
            //There is a special situation is: if above scenario only affect one poly, we directly use the new material
            //reside on ends position, so that the color and stuff should preserve.  For example, if we use some boolean to
            //cut a polygon into half in an object, the newly formed poly may use the old object's material, so the two new
            //polygon will have the same face of the old one
            //

            CharacterHolder charA = (CharacterHolder)componentA.characterHolder;

            // This is a reference comparison of the two holders. When it fails, no list or texture
            // group is touched.
            if (characterB != componentA.characterHolder)
            {
                //As discussed, we only consider the initial polys for now
                ArrayList initialSkinMatsInCharB = characterB.GetMaterialList();
                // Holds each skin material of A once, and only when B's initial material list does
                // not already hold it.
                ArrayList initialSkinMatsInCharA = new ArrayList();

                ArrayList deformedSkinMatsInCharA = new ArrayList();

                //First pass, find out all "true" initial, not deformed, material
                //We need to classify those polygon's material in componentA and add them to componentB if possible
                //Here is the clussification:
                //1.  Already exist in objB, use the object B's material
                //1.1 if above concludes there are only one skin material in object A, we assume all polys in object A should use
                //the object poly's material intead of the object B's material, if they are all in objBooleand cut range at all.
                //
                //2.  Not previously exist in Object B, find the closet material from neighboring polys, if Object A's
                //material is selected, create a copy and appended to object B's material list
                foreach (Polygon p in componentA.ar_Polys)
                {
                    // Null slots and polygons without a skin material are skipped, so they never
                    // add a null entry to the list.
                    if (p != null && p.skinMaterial != null)
                    {
                        // ArrayList.Contains compares with Equals, so one material object shared
                        // by many polygons is added only once. For example, polygons using M1, M2,
                        // M1, where B already has M2, leave the list as [M1].
                        if (!initialSkinMatsInCharB.Contains(p.skinMaterial) && !initialSkinMatsInCharA.Contains(p.skinMaterial))
                        {
                            //We found a new skin material in object A, which is not previously exist in object B.  We need to
                            //add this material to B, with the polygon group
                            initialSkinMatsInCharA.Add(p.skinMaterial);
                        }
                    }
                }

                foreach (PolygonTextureGroup newGroup in deformedSkinMatsInCharA)
                {
                    ArrayList existingGroupNames = new ArrayList();

                    foreach (PolygonTextureGroup g in existingTextureGroupsA)
                    {
                        existingGroupNames.Add(g.groupName);
                    }

                    PolygonTextureGroup matchGroup = new PolygonTextureGroup(My3DUtil.GetUniqueName(existingGroupNames, newGroup.groupName));
                    existingTextureGroupsA.Add(matchGroup);

                    foreach (BasePolygon pp in componentA.ar_Polys)
                    {
                        //Need to check, if a poly's group is the same as newGroup, we need to change its
                        //group to matching group
                        Polygon ppp = (Polygon)pp;
                    }
                }

                // The texture-source check below runs only when A's own materials are not being
                // adapted.
                if (!adpaptComponentAMaterial)
                {
                    //Already exist in objB, use the object B's material
                    //But we need to update the match group material target
                    bool textureFoundOnSource = false;
                    // Stops at the first gathered material that qualifies. An empty list leaves
                    // textureFoundOnSource false, so no lookup is made.
                    foreach (SkinMaterial m in initialSkinMatsInCharA)
                    {
                        // A null or empty source file name rules the material out at once.
                        if (m.fileNameOnSource != null && m.fileNameOnSource != string.Empty)
                        {
                            // A material qualifies only if its bundle holds at least one texture
                            // and it has no machine file name. Only null counts as missing here,
                            // so an empty machine file name still rules the material out.
                            if (m.textureBundle != null && m.textureBundle.textures != null && m.textureBundle.textures.Count > 0 && m.fileNameOnMachine == null)
                            {
                                textureFoundOnSource = true;
                                break;
                            }
                        }
                    }

                    // These three lists stay null unless the lookup below runs.
                    ArrayList jointSetNames = null;
                    ArrayList textureGroupNames = null;
                    ArrayList defaultImageFileNames = null;

                    if (textureFoundOnSource)
                    {
                        // The lookup is keyed by B's characterID and meshID, not A's, and fills
                        // the three lists through out parameters.
                        AnimationStorer.CharacterSourceClerk.GetTextureFileInfo(characterB.characterID, characterB.meshID, out jointSetNames, out textureGroupNames, out defaultImageFileNames);
                    }
                }
            }
        }

        private static void CheckBooleanObjectDataIntegrity(Component component)
        {
        }

        //Not used due to slow
        private static void SetFaceCutRangeStateSecondPass(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
        }

        /// <summary>
        /// Returns true as soon as any contact test succeeds, and false when the bounding spheres
        /// are apart or no test hits. Faces whose corners collapse to a point are compared by their
        /// centers. A face with a zero normal is tested only through its longest edge. Two faces
        /// that both have normals get edge-against-face tests in both directions.
        /// </summary>
        private static bool IsTwoFaceIntersectWithEachother(Face faceA, Face faceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            // Compares squared center distance with the squared sum of the radii, so no square
            // root is needed. Spheres that exactly touch count as apart. For example, centers 3
            // apart with radii 1 and 2 give 9 >= 9, so the method returns false.
            if ((faceA.center.X - faceB.center.X) * (faceA.center.X - faceB.center.X) + (faceA.center.Y - faceB.center.Y) * (faceA.center.Y - faceB.center.Y) + (faceA.center.Z - faceB.center.Z) * (faceA.center.Z - faceB.center.Z) >= (faceA.radius + faceB.radius) * (faceA.radius + faceB.radius))
            {
                return false;
            }

            {
                Vector3 vPosA0 = faceA.vPos0;
                Vector3 vPosA1 = faceA.vPos1;
                Vector3 vPosA2 = faceA.vPos2;

                Vector3 vPosB0 = faceB.vPos0;
                Vector3 vPosB1 = faceB.vPos1;
                Vector3 vPosB2 = faceB.vPos2;

                // These checks use the face's own vPos corners, not the block units' world
                // position arrays. A face whose three corners lie within the snap range of each
                // other acts as a point. It then counts as touching only if the two centers lie
                // within five times the snap range on every axis.
                if (ThreePointsTheSame(vPosA0, vPosA1, vPosA2, booleanSnapRange))
                {
                    // With snap 0.01, the centers must differ by less than 0.05 on each axis.
                    if (TwoPointsTheSame(faceA.center, faceB.center, 5f * booleanSnapRange))
                    {
                        return true;
                    }
                }
                else if (ThreePointsTheSame(vPosB0, vPosB1, vPosB2, booleanSnapRange))
                {
                    // This branch is reached only when A did not collapse, so B's collapse gets
                    // the same center test.
                    if (TwoPointsTheSame(faceA.center, faceB.center, 5f * booleanSnapRange))
                    {
                        return true;
                    }
                }
                else
                {
                    // A zero normal gives no plane to test against, so the face can only be probed
                    // by its edges or compared by its center.
                    if (faceA.normal == Vector3.Zero)
                    {
                        if (faceB.normal == Vector3.Zero)
                        {
                            // When neither face has a plane, only the five-times-snap center test
                            // is left.
                            if (TwoPointsTheSame(faceA.center, faceB.center, 5f * booleanSnapRange))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Only A's longest edge, picked through maxLengthEdgeIndex, is tested
                            // against B's face.
                            if (FaceEdgeIntersectWithFace((FaceEdge)faceA.faceEdges[faceA.maxLengthEdgeIndex], faceB, bluA, bluB, booleanSnapRange))
                            {
                                return true;
                            }
                        }
                    }
                    else
                    {
                        if (faceB.normal == Vector3.Zero)
                        {
                            // This mirrors the case above with the block units swapped, so B's
                            // edge reads its positions from bluB.
                            if (FaceEdgeIntersectWithFace((FaceEdge)faceB.faceEdges[faceB.maxLengthEdgeIndex], faceA, bluB, bluA, booleanSnapRange))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Both directions are needed. A small face B passing through the
                            // interior of a large face A has edges that pierce A, while none of
                            // A's edges pierce B.
                            foreach (FaceEdge e in faceA.faceEdges)
                            {
                                if (FaceEdgeIntersectWithFace(e, faceB, bluA, bluB, booleanSnapRange))
                                {
                                    return true;
                                }
                            }

                            foreach (FaceEdge e in faceB.faceEdges)
                            {
                                if (FaceEdgeIntersectWithFace(e, faceA, bluB, bluA, booleanSnapRange))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses a per-axis box test with a strict comparison, not a Euclidean distance. With
        /// tolerance 0.1, points that differ by exactly 0.1 on one axis are not the same.
        /// </summary>
        static bool TwoPointsTheSame(Vector3 vPt0, Vector3 vPt1, float tolerance)
        {
            if (Math.Abs(vPt0.X - vPt1.X) < tolerance && Math.Abs(vPt0.Y - vPt1.Y) < tolerance && Math.Abs(vPt0.Z - vPt1.Z) < tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// All three pairs must match on every axis. Each pair is checked directly rather than
        /// inferred, because closeness within the box tolerance does not carry over from one pair
        /// to the next.
        /// </summary>
        static bool ThreePointsTheSame(Vector3 vPt0, Vector3 vPt1, Vector3 vPt2, float tolerance)
        {
            if (Math.Abs(vPt0.X - vPt1.X) < tolerance && Math.Abs(vPt0.Y - vPt1.Y) < tolerance && Math.Abs(vPt0.Z - vPt1.Z) < tolerance
                && Math.Abs(vPt0.X - vPt2.X) < tolerance && Math.Abs(vPt0.Y - vPt2.Y) < tolerance && Math.Abs(vPt0.Z - vPt2.Z) < tolerance
                && Math.Abs(vPt2.X - vPt1.X) < tolerance && Math.Abs(vPt2.Y - vPt1.Y) < tolerance && Math.Abs(vPt2.Z - vPt1.Z) < tolerance)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs six contact tests in turn and returns at the first that succeeds. The tests run in
        /// this order: vertex-vertex, vertex on B's edge lines, B's vertex on the edge, edge
        /// crossing edge, endpoint on B's face, and edge through B's face.
        /// </summary>
        static bool FaceEdgeIntersectWithFace(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            if (FaceEdgeIntersectWithFace_VertexToVertex(eA, targetFaceB, bluA, bluB, booleanSnapRange))
            {
                return true;
            }

            if (FaceEdgeIntersectWithFace_VertexToEdge(eA, targetFaceB, bluA, bluB, booleanSnapRange))
            {
                return true;
            }

            if (FaceEdgeIntersectWithFace_EdgeToVertex(eA, targetFaceB, bluA, bluB, booleanSnapRange))
            {
                return true;
            }

            if (FaceEdgeIntersectWithFace_EdgeToEdge(eA, targetFaceB, bluA, bluB, booleanSnapRange))
            {
                return true;
            }

            if (FaceEdgeIntersectWithFace_VertexToFace(eA, targetFaceB, bluA, bluB, booleanSnapRange))
            {
                return true;
            }

            if (FaceEdgeIntersectWithFace_EdgeToFace(eA, targetFaceB, bluA, bluB, booleanSnapRange))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Doubling changes only the local copy of the parameter; the caller's snap range stays as
        /// it was. For example, 0.01 becomes 0.02 within this test.
        /// </summary>
        private static bool FaceEdgeIntersectWithFace_VertexToVertex(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            booleanSnapRange *= 2.0f;

            for (int i = 0; i < 2; i++)
            {
                Vertex et;

                if (i == 0)
                {
                    et = eA.vertA;
                }
                else
                {
                    et = eA.vertB;
                }

                foreach (Vertex pt in targetFaceB.vertices)
                {
                    // B's face vertices must be read from bluB and A's edge endpoints from bluA.
                    // Each vertexIndexInArray indexes only its own unit's array.
                    Vector3 vtxVec = (Vector3)(bluB.vertexWorldPositions[pt.vertexIndexInArray]);
                    Vector3 edgVec = (Vector3)(bluA.vertexWorldPositions[et.vertexIndexInArray]);

                    if (Math.Abs(vtxVec.X - edgVec.X) < booleanSnapRange && Math.Abs(vtxVec.Y - edgVec.Y) < booleanSnapRange && Math.Abs(vtxVec.Z - edgVec.Z) < booleanSnapRange)
                    {
                        //This target point is internal to target face, return true in such case
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Tests each endpoint of eA against every edge of B's face through PointSnapsToLine, using
        /// the doubled snap range. The fT output is not used here.
        /// </summary>
        private static bool FaceEdgeIntersectWithFace_VertexToEdge(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            booleanSnapRange *= 2.0f;
            //First, 0 or 1 from target edge should snap to eA's line or "touch" eAs line at end points
            for (int i = 0; i < 2; i++)
            {
                Vertex et;
                if (i == 0)
                {
                    et = eA.vertA;
                }
                else
                {
                    et = eA.vertB;
                }
                foreach (FaceEdge e in targetFaceB.faceEdges)
                {
                    float fT;

                    if (My3DUtil.PointSnapsToLine((Vector3)bluA.vertexWorldPositions[et.vertexIndexInArray], (Vector3)bluB.vertexWorldPositions[e.vertA.vertexIndexInArray], (Vector3)bluB.vertexWorldPositions[e.vertB.vertexIndexInArray], booleanSnapRange, true, out fT))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This is the reverse of the test above: each vertex of B's face is tested against the
        /// line of eA, with the snap range doubled.
        /// </summary>
        private static bool FaceEdgeIntersectWithFace_EdgeToVertex(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            booleanSnapRange *= 2.0f;

            foreach (Vertex pt in targetFaceB.vertices)
            {
                float fT;
                if (My3DUtil.PointSnapsToLine((Vector3)bluB.vertexWorldPositions[pt.vertexIndexInArray], (Vector3)bluA.vertexWorldPositions[eA.vertA.vertexIndexInArray], (Vector3)bluA.vertexWorldPositions[eA.vertB.vertexIndexInArray], booleanSnapRange, true, out fT))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Unlike the tests above, this one uses the snap range undoubled.
        /// </summary>
        private static bool FaceEdgeIntersectWithFace_EdgeToEdge(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            foreach (FaceEdge e in targetFaceB.faceEdges)
            {
                Vector3 wPosA = (Vector3)bluA.vertexWorldPositions[eA.vertA.vertexIndexInArray];
                Vector3 wPosB = (Vector3)bluA.vertexWorldPositions[eA.vertB.vertexIndexInArray];

                Vector3 wPosC = (Vector3)bluB.vertexWorldPositions[e.vertA.vertexIndexInArray];
                Vector3 wPosD = (Vector3)bluB.vertexWorldPositions[e.vertB.vertexIndexInArray];

                float fT;
                float fS;

                // GetCrossLineIntersectPosition returns two line parameters, fT and fS. A hit also
                // needs the checks that follow.
                if (My3DUtil.GetCrossLineIntersectPosition(wPosA, wPosB, wPosC, wPosD, booleanSnapRange, out fT, out fS))
                {
                    // The strict bounds exclude hits at either segment's ends, since contacts at
                    // endpoints belong to the vertex tests.
                    if (fT > 0f && fT < 1f && fS > 0f && fS < 1f)
                    {
                        // Rebuilds one point on each segment from the returned parameters. The
                        // pair is accepted only if the two points agree within the snap range on
                        // every axis, so nearby lines that do not meet are rejected.
                        Vector3 wPosA1 = wPosA + fS * (wPosB - wPosA);
                        Vector3 wPosC1 = wPosC + fT * (wPosD - wPosC);
                        //Should be the same
                        if (Math.Abs(wPosA1.X - wPosC1.X) < booleanSnapRange && Math.Abs(wPosA1.Y - wPosC1.Y) < booleanSnapRange && Math.Abs(wPosA1.Z - wPosC1.Z) < booleanSnapRange)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Faces flagged isInvalidFace are never probed here and always yield false.
        /// </summary>
        private static bool FaceEdgeIntersectWithFace_VertexToFace(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            if (!targetFaceB.isInvalidFace)
            {
                for (int ii = 0; ii < 2; ii++)
                {
                    Vertex e;
                    if (ii == 0)
                    {
                        e = eA.vertA;
                    }
                    else
                    {
                        e = eA.vertB;
                    }

                    // B's plane is taken through its first corner, vertices[0].
                    Vector3 norB = targetFaceB.normal;
                    Vector3 posA = (Vector3)bluA.vertexWorldPositions[e.vertexIndexInArray];
                    Vertex vB0 = (Vertex)targetFaceB.vertices[0];
                    Vector3 posB0 = (Vector3)bluB.vertexWorldPositions[vB0.vertexIndexInArray];

                    // This is the offset from B's first corner projected onto B's normal; for a
                    // unit normal it equals the point's distance from the plane. Only endpoints
                    // within the snap range of the plane go on to the triangle test.
                    if (Math.Abs(Vector3.Dot(posA - posB0, norB)) < booleanSnapRange)
                    {
                        Vector3 posTarget = posA;
                        int targetTriSubIndex;
                        int intersectEdgeLowTriSubIndex;
                        int intersectEdgeHighTriSubIndex;
                        float interpolateVLowEdge;
                        float interpolateVHighEdge;
                        float interpolateUV;

                        // The first argument is a snap range derived from the bounding radius of
                        // the endpoint's own component. The separate booleanSnapRange is passed
                        // further along in the call.
                        if (GetPointInTriangleFacePosition(My3DUtil.GetSnapRange(e.component.boundingRadius), targetFaceB.vertices[0], targetFaceB.vertices[1], targetFaceB.vertices[2],
                             (Vector3)bluB.vertexWorldPositions[targetFaceB.vertices[0].vertexIndexInArray], (Vector3)bluB.vertexWorldPositions[targetFaceB.vertices[1].vertexIndexInArray], (Vector3)bluB.vertexWorldPositions[targetFaceB.vertices[2].vertexIndexInArray],
                             targetFaceB.poly, booleanSnapRange, posTarget, false, false,
                            out targetTriSubIndex, out intersectEdgeLowTriSubIndex, out intersectEdgeHighTriSubIndex, out interpolateVLowEdge, out interpolateVHighEdge, out interpolateUV))
                        {
                            // Only a result where both targetTriSubIndex and
                            // intersectEdgeHighTriSubIndex are -1 counts as a hit. Any other
                            // combination moves on to the next endpoint.
                            if (targetTriSubIndex == -1 && intersectEdgeHighTriSubIndex == -1)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Treats eA as a ray that starts at its first endpoint, with the vector to the second
        /// endpoint as its direction, so a parameter of 0 to 1 spans the edge.
        /// </summary>
        static bool FaceEdgeIntersectWithFace_EdgeToFace(FaceEdge eA, Face targetFaceB, BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            Vector3 wPosA_R = (Vector3)bluA.vertexWorldPositions[eA.vertA.vertexIndexInArray];
            Vector3 wPosB_R = (Vector3)bluA.vertexWorldPositions[eA.vertB.vertexIndexInArray];

            Vector3 Vector3B = wPosB_R - wPosA_R;
            // The search window is widened by the snap range at both ends. With snap 0.01 it runs
            // from -0.01 to 1.01. TMax is passed by ref, so the callee may change it.
            float TMin = -booleanSnapRange;
            float TMax = 1 + booleanSnapRange;

            float intersectFactor;
            Vector3 Vector3I;
            int targetTriSubIndex;
            int intersectEdgeLowTriSubIndex;
            int intersectEdgeHighTriSubIndex;
            float InterpolateVLow;
            float InterpolateVHigh;
            float InterpolateUV;

            if (GetProjectLineCrossTriangleFacePositionInPolygon(My3DUtil.GetSnapRange(eA.vertA.component.boundingRadius),
                targetFaceB.vertices[0], targetFaceB.vertices[1], targetFaceB.vertices[2],
                (Vector3)bluB.vertexWorldPositions[targetFaceB.vertices[0].vertexIndexInArray], (Vector3)bluB.vertexWorldPositions[targetFaceB.vertices[1].vertexIndexInArray], (Vector3)bluB.vertexWorldPositions[targetFaceB.vertices[2].vertexIndexInArray],
                wPosA_R, Vector3B, false, targetFaceB.poly,
                booleanSnapRange, TMin, ref TMax,
                false, true, out intersectFactor, out Vector3I, out targetTriSubIndex, out intersectEdgeLowTriSubIndex, out intersectEdgeHighTriSubIndex,
                out InterpolateVLow, out InterpolateVHigh, out InterpolateUV))
            {
                // Acceptance is stricter than the search window. The crossing must lie strictly
                // inside the edge, and both sub-index outputs must be -1.
                if (intersectFactor > 0 && intersectFactor < 1f && targetTriSubIndex == -1 && intersectEdgeHighTriSubIndex == -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs every cut-point generator and ORs their results. Each call runs even after an
        /// earlier one has found a point, so all of them get to record their cut points. Every kind
        /// runs in both directions except edge-to-edge, which runs once with A and B in that order.
        /// </summary>
        static bool CreateBooleanCutPoints_NotUsed(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
        {
            bool hasCutPoint = false;

            // One snap range, from booleanSnapRange_Min over both components, is shared by every
            // generator.
            float booleanSnapRange = booleanSnapRange_Min(bluA.component, bluB.component);

            //Now we start calculating the critical points that need to be cut on each face.  We donnt really touch
            //the object A's polygon right now, all modification will be recorded in the polygon edge cut point list,
            //which will be later combined with object A's actual polygon's temporal polygon, each polygon will be
            //marked as either "clippedFromA" or "clippedFromB", when "clippedFromB", the two original polygons will
            //both be clipped, that is, the polygon's vertex array will be overwritten and all "new polygons" will
            //be appended to the component which identical to the other one

            if (CreateBooleanCutPoints_VertexToVertex(bluA, bluB, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_VertexToVertex(bluB, bluA, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_VertexToEdge(bluA, bluB, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_VertexToEdge(bluB, bluA, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_EdgeToVertex(bluA, bluB, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_EdgeToVertex(bluB, bluA, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_EdgeToEdge(bluA, bluB, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_VertexToFace(bluA, bluB, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_VertexToFace(bluB, bluA, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_EdgeToFace(bluA, bluB, booleanSnapRange))
            {
                hasCutPoint = true;
            }

            if (CreateBooleanCutPoints_EdgeToFace(bluB, bluA, booleanSnapRange))
            {
                hasCutPoint = true;
            }


            return hasCutPoint;
        }

        /// <summary>
        /// Compares every vertex of B with every vertex of A, so the cost is the product of the two
        /// vertex counts. Both sides are tagged as vertex targets.
        /// </summary>
        static bool CreateBooleanCutPoints_VertexToVertex(BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            bool hasCutPoint = false;

            foreach (Vertex vertB in bluB.vertices)
            {
                CutPointTarget objectBCutPtTarget = CutPointTarget.vertex;

                foreach (Vertex vertA in bluA.vertices)
                {
                    CutPointTarget objectACutPtTarget = CutPointTarget.vertex;

                    // Unlike the parameter order of this method, B's vertex is passed before A's.
                    if (FindEdgeCutOnSingleFace_VertexToVertex(vertB, vertA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget, booleanSnapRange))
                    {
                        hasCutPoint = true;
                    }
                }
            }

            return hasCutPoint;
        }

        static bool CreateBooleanCutPoints_VertexToEdge(BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            bool hasCutPoint = false;

            foreach (Vertex vertB in bluB.vertices)
            {
                CutPointTarget objectBCutPtTarget = CutPointTarget.edge;
                foreach (FaceEdge edgeA in bluA.faceEdges)
                {
                    // A face edge with no mesh edge attached (edge == null) is tagged as an
                    // internal edge, and any other as an edge.
                    CutPointTarget objectACutPtTarget = (edgeA.edge != null) ? CutPointTarget.edge : CutPointTarget.internalEdge;

                    if (FindEdgeCutOnSingleFace_VertexToEdge(vertB, edgeA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget, booleanSnapRange))
                    {
                        hasCutPoint = true;
                    }
                }
            }

            return hasCutPoint;
        }

        static bool CreateBooleanCutPoints_EdgeToVertex(BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            bool hasCutPoint = false;

            foreach (FaceEdge edgeB in bluB.faceEdges)
            {
                // B's edges are tagged the same way as A's, by whether a mesh edge is attached.
                CutPointTarget objectBCutPtTarget = (edgeB.edge != null) ? CutPointTarget.edge : CutPointTarget.internalEdge;

                foreach (Vertex vertA in bluA.vertices)
                {
                    CutPointTarget objectACutPtTarget = CutPointTarget.vertex;

                    if (FindEdgeCutOnSingleFace_EdgeToVertex(edgeB, vertA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget, booleanSnapRange))
                    {
                        hasCutPoint = true;
                    }
                }
            }

            return hasCutPoint;
        }

        /// <summary>
        /// Tests every edge of B against every edge of A, with each side tagged as an edge or an
        /// internal edge.
        /// </summary>
        static bool CreateBooleanCutPoints_EdgeToEdge(BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            bool hasCutPoint = false;

            foreach (FaceEdge edgeB in bluB.faceEdges)
            {
                CutPointTarget objectBCutPtTarget = (edgeB.edge != null) ? CutPointTarget.edge : CutPointTarget.internalEdge;

                foreach (FaceEdge edgeA in bluA.faceEdges)
                {
                    CutPointTarget objectACutPtTarget = (edgeA.edge != null) ? CutPointTarget.edge : CutPointTarget.internalEdge;

                    if (FindEdgeCutOnSingleFace_EdgeToEdge(edgeB, edgeA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget, booleanSnapRange))
                    {
                        hasCutPoint = true;
                    }
                }
            }
            //For "edge to edge", we will have four cut points
            return hasCutPoint;
        }

        /// <summary>
        /// Tests every vertex of B against every face of A, so the cost grows with vertices times
        /// faces.
        /// </summary>
        static bool CreateBooleanCutPoints_VertexToFace(BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            bool hasCutPoint = false;

            foreach (Vertex vertB in bluB.vertices)
            {
                CutPointTarget objectBCutPtTarget = CutPointTarget.vertex;

                foreach (Face faceA in bluA.faces)
                {
                    CutPointTarget objectACutPtTarget = CutPointTarget.face;

                    if (FindEdgeCutOnSingleFace_VertexToFace(vertB, faceA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget, booleanSnapRange))
                    {
                        hasCutPoint = true;
                    }
                }
            }

            return hasCutPoint;
        }

        /// <summary>
        /// Tests every edge of B against every face of A. A's side is always tagged as a face
        /// target.
        /// </summary>
        static bool CreateBooleanCutPoints_EdgeToFace(BooleanBlockUnit bluA, BooleanBlockUnit bluB, float booleanSnapRange)
        {
            bool hasCutPoint = false;

            foreach (FaceEdge edgeB in bluB.faceEdges)
            {
                CutPointTarget objectBCutPtTarget = (edgeB.edge != null) ? CutPointTarget.edge : CutPointTarget.internalEdge;

                foreach (Face faceA in bluA.faces)
                {
                    CutPointTarget objectACutPtTarget = CutPointTarget.face;
                        
                    if (FindEdgeCutOnSingleFace_EdgeToFace(edgeB, faceA, bluA, bluB, objectBCutPtTarget, objectACutPtTarget, booleanSnapRange))
                    {
                        hasCutPoint = true;
                    }
                }
            }
            return hasCutPoint;
        }

        /// <summary>
        /// For each face of A that is not outside the cut range, finds the edges of B in nearby
        /// grid cells whose kind matches objectBCutPtTarget. Each close pair goes to
        /// FindEdgeCutOnSingleFace. hasCutPoint reports whether any examined edge ends with cut
        /// points in its list.
        /// </summary>
        private static void CreateBooleanCutPoints(BooleanBlockUnit bluA, BooleanBlockUnit bluB, CutPointTarget objectBCutPtTarget, CutPointTarget objectACutPtTarget, out bool hasCutPoint)
        {
            hasCutPoint = false;
            bool hasCutPointTemp = false;
            // generalFlag is the mark that FindEdgeCutOnSingleFace_NotUsed checks on edge
            // endpoints. Clearing it on every vertex of B means only marks set during this pass
            // count.
            foreach (Vertex v in bluB.vertices)
            {
                v.generalFlag = false;
            }

            Component targetComp = bluA.component;
            float booleanSnapRange = booleanSnapRange_Min(bluA.component, bluB.component);


        //For each face in A
        for (int i = 0; i < bluA.faces.Count; i++)
        {
            Face targetFace = (Face)bluA.faces[i];
            // Faces flagged outsideCutRange are skipped entirely, with no grid lookup.
            if (targetFace.outsideCutRange == false)
            {

            Vertex aV0 = targetFace.vertices[0];
            Vertex aV2 = targetFace.vertices[1];
            Vertex aV4 = targetFace.vertices[2];
            Vector3 nor = targetFace.normal;
            //Necessary, the vertex starts with index 0, therefore, "aV0" must be on targetFace's vertices
            foreach (Vertex v in bluB.vertices)
            {
                break;
            }
            // bxPos is the low corner of the face's box, and bxWx, bxWy and bxWz are its extents.
            // The search box therefore runs from bxPos minus snap to bxPos plus extent plus snap
            // on each axis.
            Vector3 center = targetFace.bxPos;

            float bxWX = targetFace.bxWx;
            float bxWY = targetFace.bxWy;
            float bxWZ = targetFace.bxWz;

            float snap = booleanSnapRange;

            float mMinX = center.X - snap;
            float mMaxX = center.X + bxWX + snap;
            int pMinX = 0;
            // The cell index is the distance from the grid origin divided by the cell size,
            // truncated and clamped to the last cell. A bound at or below the origin stays at cell
            // 0. For example, with origin 0, cell size 2 and 5 cells, a bound of 3.1 gives cell 1,
            // and a bound of 12 gives 6, clamped to 4.
            if (mMinX > bluB.cubicCellContainer.vOrigin.X)
            {
                float fIndex = (mMinX - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                // A cell size of zero makes the division infinite or NaN, and the index then stays
                // at 0.
                if (!Single.IsInfinity(fIndex) && !Single.IsNaN(fIndex))
                {
                    pMinX = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)fIndex);
                }
            }
            int pMaxX = 0;
            if (mMaxX > bluB.cubicCellContainer.vOrigin.X)
            {
                float fIndex = (mMaxX - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                if (!Single.IsInfinity(fIndex) && !Single.IsNaN(fIndex))
                {
                    pMaxX = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)fIndex);
                }
            }
            float mMinY = center.Y - snap;
            float mMaxY = center.Y + bxWY + snap;
            int pMinY = 0;
            if (mMinY > bluB.cubicCellContainer.vOrigin.Y)
            {
                float fIndex = (mMinY - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                if (!Single.IsInfinity(fIndex) && !Single.IsNaN(fIndex))
                {
                    pMinY = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)fIndex);
                }
            }
            int pMaxY = 0;
            if (mMaxY > bluB.cubicCellContainer.vOrigin.Y)
            {
                float fIndex = (mMaxY - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                if (!Single.IsInfinity(fIndex) && !Single.IsNaN(fIndex))
                {
                    pMaxY = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)fIndex);
                }
            }
            float mMinZ = center.Z - snap;
            float mMaxZ = center.Z + bxWZ + snap;
            int pMinZ = 0;
            if (mMinZ > bluB.cubicCellContainer.vOrigin.Z)
            {
                float fIndex = (mMinZ - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ; if (!Single.IsInfinity(fIndex) && !Single.IsNaN(fIndex))
                {
                    pMinZ = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)fIndex);
                }
            }
            int pMaxZ = 0;

            if (mMaxZ > bluB.cubicCellContainer.vOrigin.Z)
            {
                float fIndex = (mMaxZ - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                if (!Single.IsInfinity(fIndex) && !Single.IsNaN(fIndex))
                {
                    pMaxZ = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)fIndex);
                }
            }

            // es is shared and cleared for each face, so it holds only the candidates for the
            // current face.
            es.Clear();
            //Now loop through each cube, at the "face/edge" level, and examine each face/edge inside cube set
            for (int u = pMinX; u <= pMaxX; u++)
            {
                for (int v = pMinY; v <= pMaxY; v++)
                {
                    for (int w = pMinZ; w <= pMaxZ; w++)
                    {
                        // Empty cells are null and are skipped.
                        if (bluB.cubicCellContainer.cells[u, v, w] != null)
                        {
                            ArrayList edgesInCell = bluB.cubicCellContainer.cells[u, v, w].objects;
                            if (edgesInCell != null)
                            {
                                // Cells hold indices into bluB.faceEdges, not the edges
                                // themselves.
                                foreach (int edgeIndex in edgesInCell)
                                {
                                    FaceEdge tempEdge = (FaceEdge)bluB.faceEdges[edgeIndex];
                                    // An internalEdge request keeps only edges with no mesh edge
                                    // attached; any other target kind keeps only edges that have
                                    // one.
                                    if (objectBCutPtTarget == CutPointTarget.internalEdge && tempEdge.edge != null) continue;
                                    if (objectBCutPtTarget != CutPointTarget.internalEdge && tempEdge.edge == null) continue;
                                    
                                    // An edge that spans several cells is found once per cell, so
                                    // the Contains check keeps it in es only once.
                                    if (!tempEdge.outsideCutRange && !es.Contains(tempEdge))
                                    {
                                        es.Add(tempEdge);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Loop open edges, and check each segment
            for (int k = 0; k < es.Count; k++)
            {
                FaceEdge tempEdge = (FaceEdge)es[k];

                // This is a per-axis box check on the two bounding radii plus twice the snap
                // range. With radii 1 and 0.5 and snap 0.01, the centers must differ by less than
                // 1.52 on every axis.
                float dist = tempEdge.radius + targetFace.radius + 2f * booleanSnapRange;
                if (Math.Abs(tempEdge.center.X - targetFace.center.X) < dist && Math.Abs(tempEdge.center.Y - targetFace.center.Y) < dist && Math.Abs(tempEdge.center.Z - targetFace.center.Z) < dist)
                {
                   FindEdgeCutOnSingleFace(booleanSnapRange, tempEdge, targetFace, bluA, bluB, objectBCutPtTarget, objectACutPtTarget);

                        // The count includes cut points added to this edge while earlier faces
                        // were processed. The flag is therefore set whenever the edge holds any
                        // cut point at all.
                        if (tempEdge.cutPoints.Count > 0)
                        {
                            hasCutPointTemp = true;
                        }
                }
            }
            }
            }

                // The out parameter gets its final value only here, after every face of A has been
                // processed.
                hasCutPoint = hasCutPointTemp;
        }

        /// <summary>
        /// Sends the edge to one of three case handlers, checked in order: an invalid target face,
        /// an edge with an endpoint whose generalFlag is false, and an edge whose two adjacent
        /// faces are both invalid. When none of these applies, it returns without recording
        /// anything.
        /// </summary>
        static void FindEdgeCutOnSingleFace_NotUsed(FaceEdge e, Face targetFaceA, BooleanBlockUnit targetFaceBlu, CutPointTarget objectBCutPtTarget, CutPointTarget objectACutPtTarget)
        {
            // An invalid target face is handled first, before any flags are read.
            if (targetFaceA.isInvalidFace)
            {
                FindEdgeCutOnSingleFaceCaseFaceInvalid_NotUsed(e, targetFaceA, targetFaceBlu, objectBCutPtTarget, objectACutPtTarget);
                return;
            }

            //case moved to and extrusion and all polygon fliiped to same nornal consideration
            if (!e.vertA.generalFlag || !e.vertB.generalFlag)
            {
                //Edge not in plane case
                FindEdgeCutOnSingleFaceCaseEdgeNotInFacePlane_NotUsed(e, targetFaceA, targetFaceBlu, objectBCutPtTarget, objectACutPtTarget);
                return;
            }

            //case exception if the two edge's two faces are sharing the same plane
            if (e.faceA != null && e.faceA.isInvalidFace && e.faceB != null && e.faceB.isInvalidFace)
            {
                //Two edge's faces are sharing the same plane case
                FindEdgeCutOnSingleFaceCaseEdgeInFacePlane_NotUsed(e, targetFaceA, targetFaceBlu, objectBCutPtTarget, objectACutPtTarget);
                return;
            }
        }
    }
}
