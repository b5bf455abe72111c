/*
 * Hit-tests a screen cursor position against the edges of this component and against instance
 * edges that are drawn from a source component, then records where along the edge the cursor
 * falls. Each test first checks the cursor against the edge's two end points in screen space, with
 * a tolerance, and only then casts a 3D ray from the camera through the cursor. On success the
 * screen position along the edge and the cursor's distance to the line are written into the edge
 * component's ar_EdgeScrPresentInfos entry, so callers read those fields after a true return.
 * Screen positions are read from caches that belong to the currently selected present target, so
 * those caches must be filled for that target before any test runs. The file also picks the
 * nearest ray-hit polygon in front of the camera and holds convenience overloads for screen-point
 * polygon lookup.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Collections;
	using System.Drawing;
	using LanlaNor;
	using SlimDX;

	/// <summary>
	/// Class representing a construct that allows model designer to cascade between various states.
	/// </summary>
	public partial class Component : LanlaNor.BaseComponent
	{
        // Public Methods: ___________________________________________________________________________________________________________
        /// <summary>
        /// /// According to the view project the line (vPosA---vPosB) to near view plane and far view plane, then get the intersect position with 
        /// these two planes. And then intersect the result position with the view plane, and then we got the intersect position of line 
        /// (vPosA---vPosB) with view plane.
        /// </summary>
        /// <param name="vPosA"></param>
        /// <param name="vPosB"></param>
        /// <param name="intersectPt"></param>
        /// <returns></returns>
        public void GetLineIntersectionPointWithViewPlane(Vector3 vPosA, Vector3 vPosB, out bool hasIntersectPoint,  out Vector3 intersectPt)
        {
            // These defaults are passed by ref into the helper, so they are what the caller gets
            // if the helper does not set them.
            hasIntersectPoint = false;
            intersectPt = Vector3.Zero;

            // Only the sign of this direction against the view direction is used, to choose which
            // clipping plane the line is cut against.
            Vector3 rayDir = vPosB - vPosA;
            {
                Vector3 vFrom;
                // The view direction is normalized so that multiplying it by the near or far plane
                // distance gives a point that lies exactly that far from the eye.
                Vector3 vTargetDir = ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyeLookAtPt - ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyePt;
                vTargetDir.Normalize();
                // A segment that heads back toward the camera is cut at the near plane, and one
                // that heads away is cut at the far plane. For example, with the eye looking along
                // +Z and B − A = (0, 0, −5), the dot product is −5, so the near plane is chosen.
                if (Vector3.Dot(rayDir, vTargetDir) < 0)
                {
                    vFrom = ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyePt + ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.nearViewPlanePos * vTargetDir;
                }
                else
                {
                    vFrom = ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyePt + ((LanlaNor.AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.farViewPlanePos * vTargetDir;
                }

                bool fromInsideBoundry = false;
                // The line is the one through vPosA with direction vPosB − vPosA, and the plane
                // passes through vFrom with the view direction as its normal. The hit point and
                // hit flag come back through the ref outputs.
                My3DUtil.GetLineAndPlaneIntersetPoint(vPosA, vPosB - vPosA, vFrom, vTargetDir, ref intersectPt, ref hasIntersectPoint, ref fromInsideBoundry);
            }
        }




        /// <summary>
        /// Determines if the specified screen X and Y pointer coordinates are within allowance-range of the specified edge. 
        /// The cost of this function is originally O(n), but since each time we need to do a hittest, we only need to 
        /// test against the result from the previous frame hit test, so the cost is reduced to O(1).
        /// </summary>
        /// <param name="x">The screen X poimter coordinate.</param>
        /// <param name="y">The screen Y pointer coordinate.</param>
        /// <param name="e">The specified edge.</param>
        /// <param name="offsetAllowance">The allowable tolerance.</param>
        /// <returns>Whether is the pointer over the edge.</returns>
        public bool IsCursorOverEdge(float x, float y, Edge e, float offsetAllowance)
		{
			// Without the extra argument, the cursor does not snap to the edge's end points.
			return IsCursorOverEdge(x, y, e, offsetAllowance, false);
        }
        /// <summary>
        /// Determines if the specified screen X and Y pointer coordinates are within allowance-range of the specified edge. 
        /// The cost of this function is originally O(n), but since each time we need to do a hittest, we only need to 
        /// test against the result from the previous frame hit test, so the cost is reduced to O(1).
        /// </summary>
        /// <param name="x">The screen X poimter coordinate.</param>
        /// <param name="y">The screen Y pointer coordinate.</param>
        /// <param name="e">The specified edge.</param>
        /// <param name="offsetAllowance">The allowable tolerance.</param>
        /// <param name="canSnapToEndPoint">Whether the pointer may snap to the end points of the edge.</param>
        /// <returns>Whether is the pointer over the edge.</returns>
        public bool IsCursorOverEdge(float x, float y, Edge e, float offsetAllowance, bool canSnapToEndPoint)
		{
            int presentIndex = ((AbstractGraphicWindow)modelDesigner.graphicWindow).SelectedPresentTargetIndex;

            float[] ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ;
            ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX0;
            if (presentIndex == 1)
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX1;
            else if (presentIndex == 2)
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX2;
            else if (presentIndex == 3)
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX3;

            ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY0;
            if (presentIndex == 1)
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY1;
            else if (presentIndex == 2)
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY2;
            else if (presentIndex == 3)
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY3;

            ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ0;
            if (presentIndex == 1)
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ1;
            else if (presentIndex == 2)
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ2;
            else if (presentIndex == 3)
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ3;

            PointF ptCursor = new PointF(x, y);
            // The end points come from the per-edge screen cache rather than from the vertices, so
            // that cache must already hold positions for the selected present target.
            PointF ptA = this.ar_EdgeScrPresentInfos[e.edgeIndexInArray].scrPtA;
            PointF ptB = this.ar_EdgeScrPresentInfos[e.edgeIndexInArray].scrPtB;
            float nowOffsetAllowance;
            // Edges flagged as not in view are rejected at once, unless offsetAllowance is NaN,
            // which forces the test through.
            if (this.ar_EdgeScrPresentInfos[e.edgeIndexInArray].isInView || float.IsNaN(offsetAllowance))
            {
                bool nearEdgeBox;
                // A NaN allowance skips the bounding-box prefilter, and the NaN is then passed
                // unchanged to the exact line test.
                if (float.IsNaN(offsetAllowance))
                {
                    nearEdgeBox = true;
                }
                else
                {
                    nearEdgeBox = false;
                    // The extra 0.1 keeps the box from having zero width for exactly horizontal or
                    // vertical edges when the allowance is 0. With A.Y == B.Y, the test y > A.Y &&
                    // y < A.Y could never pass, so no cursor position would ever match.
                    nowOffsetAllowance = offsetAllowance + 0.1f;
                    // The two checks cover both orderings of the end points, so the test does not
                    // depend on whether A lies to the left of B. The bounds are strict, so a
                    // cursor exactly on the padded border fails.
                    bool Arg2Larger = (x > (ptA.X - nowOffsetAllowance)) && (x < (ptB.X + nowOffsetAllowance));
                    bool Arg2Smaller = (x > (ptB.X - nowOffsetAllowance)) && (x < (ptA.X + nowOffsetAllowance));
                    if (Arg2Larger || Arg2Smaller)
                    {
                        // Example: with A = (10, 10), B = (50, 20) and an allowance of 3, the
                        // padded allowance is 3.1. A cursor at (52, 22) passes the X check (6.9 <
                        // 52 < 53.1) and the Y check (6.9 < 22 < 23.1), so it goes on to the exact
                        // test.
                        Arg2Larger = (y > (ptA.Y - nowOffsetAllowance)) && (y < (ptB.Y + nowOffsetAllowance));
                        Arg2Smaller = (y > (ptB.Y - nowOffsetAllowance)) && (y < (ptA.Y + nowOffsetAllowance));
                        if (Arg2Larger || Arg2Smaller)
                        {
                            nearEdgeBox = true;
                        }
                    }
                }

                if (nearEdgeBox)
                {
                    float intersectPos;
                    // The exact distance test uses the unpadded allowance. The box above only
                    // cheaply rejects cursors that are far from the edge.
                    if (My3DUtil.FindMouseOverLinePosition(ptCursor, ptA, ptB, offsetAllowance, canSnapToEndPoint, out intersectPos))
                    {
                        // The screen position along the edge is stored before the 3D step runs, so
                        // it stays changed even when that step fails and the method returns false.
                        this.ar_EdgeScrPresentInfos[e.edgeIndexInArray].rayIntersectPos = intersectPos;
                        if (this.modelDesigner.ComputeEdgeRayIntersectInfo(e, x, y))
                        {
                            // offcursorPt is set only on a hit. It holds the cursor's distance to
                            // the infinite line through the two screen end points.
                            this.ar_EdgeScrPresentInfos[e.edgeIndexInArray].offcursorPt = My3DUtil.GetPointToLineDistance(new Vector2(x, y), new Vector2(ptA.X, ptA.Y), new Vector2(ptB.X, ptB.Y));
                            return true;
                        }
                    }
                }
            }
            // This is reached when the edge is out of view, the cursor is outside the box, the
            // line test misses or the 3D ray step fails.
            return false;
		}

		/// <summary>
		/// Determines if the specified mouse [X, Y] is over an instance edge.
		/// </summary>
		/// <param name="x">The <see cref="float"/>.</param>
		/// <param name="y">The <see cref="float"/>.</param>
		/// <param name="e">The <see cref="InstanceEdge"/>.</param>
		/// <param name="offsetAllowance">The <see cref="float"/>.</param>
		/// <returns>A <see cref="bool"/>.</returns>
		public bool IsCursorOverInstanceEdge(float x, float y, InstanceEdge e, float offsetAllowance)
        {
            // Without the extra argument, the cursor does not snap to the instance edge's end
            // points.
            return IsCursorOverInstanceEdge(x, y, e, offsetAllowance, false);
        }

        public bool IsCursorOverInstanceEdge(float x, float y, InstanceEdge e, float offsetAllowance, bool canSnapToEndPoint)
        {
            int presentIndex = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).SelectedPresentTargetIndex;

            float[] ar_VertexScrPresentInfosScrX, ar_VertexScrPresentInfosScrY, ar_VertexScrPresentInfosScrZ;
            // The selected present target index chooses one of four sets of per-view screen
            // arrays. Any index other than 1, 2 or 3 falls back to set 0, and the same choice is
            // made for X, Y and Z.
            ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX0;
            if (presentIndex == 1)
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX1;
            else if (presentIndex == 2)
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX2;
            else if (presentIndex == 3)
                ar_VertexScrPresentInfosScrX = this.ar_VertexScrPresentInfosScrX3;

            ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY0;
            if (presentIndex == 1)
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY1;
            else if (presentIndex == 2)
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY2;
            else if (presentIndex == 3)
                ar_VertexScrPresentInfosScrY = this.ar_VertexScrPresentInfosScrY3;

            ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ0;
            if (presentIndex == 1)
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ1;
            else if (presentIndex == 2)
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ2;
            else if (presentIndex == 3)
                ar_VertexScrPresentInfosScrZ = this.ar_VertexScrPresentInfosScrZ3;


            // The base edge's two vertices are mapped to this component's instance vertices, whose
            // array indices address the screen caches above.
            InstanceVertex instanceA = (InstanceVertex)vertex_instanceVertex_table[LanlaNor.BaseEdge.GetVertA(e.edge)];
            InstanceVertex instanceB = (InstanceVertex)vertex_instanceVertex_table[LanlaNor.BaseEdge.GetVertB(e.edge)];

            PointF ptCursor = new PointF(x, y);
            // The screen end points come from the instance vertices' cached X and Y for the chosen
            // view, not from the edge cache.
            PointF ptA = new PointF(ar_VertexScrPresentInfosScrX[instanceA.vertexIndexInArray], ar_VertexScrPresentInfosScrY[instanceA.vertexIndexInArray]);
            PointF ptB = new PointF(ar_VertexScrPresentInfosScrX[instanceB.vertexIndexInArray], ar_VertexScrPresentInfosScrY[instanceB.vertexIndexInArray]);
            // A screen Z strictly between 0 and 1 counts as inside the depth range. A value of
            // exactly 0 or 1 counts as outside.
            if (((AbstractGraphicWindow)modelDesigner.graphicWindow).orthographicView)
            {
                // In orthographic view, one end inside the depth range is enough, and both ends
                // keep their cached screen positions.
                if ((ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] < 1) ||
                     (ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] < 1))
                {
                    float intersectPos;
                    if (My3DUtil.FindMouseOverLinePosition(ptCursor, ptA, ptB, offsetAllowance, canSnapToEndPoint, out intersectPos))
                    {
                        ((Component)e.component).ar_EdgeScrPresentInfos[e.edgeIndexInArray].rayIntersectPos = intersectPos;
                        // The bool this call returns is ignored, so the method still returns true
                        // when the ray step fails. If the ray step succeeds, it overwrites the
                        // rayIntersectPos written just before with the 3D segment parameter.
                        this.ComputeInstanceEdgeRayIntersectInfo(e, x, y);
                        ((Component)e.component).ar_EdgeScrPresentInfos[e.edgeIndexInArray].offcursorPt = My3DUtil.GetPointToLineDistance(new Vector2(x, y), new Vector2(ptA.X, ptA.Y), new Vector2(ptB.X, ptB.Y));
                        return true;
                    }
                }
            }
            else
            {
                // In perspective, the cached screen positions are used directly only when both
                // ends are inside the depth range.
                if ((ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] < 1) &&
                    (ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] < 1))
                {
                    float intersectPos;
                    if (My3DUtil.FindMouseOverLinePosition(ptCursor, ptA, ptB, offsetAllowance, canSnapToEndPoint, out intersectPos))
                    {
                        ((Component)e.component).ar_EdgeScrPresentInfos[e.edgeIndexInArray].rayIntersectPos = intersectPos;
                        this.ComputeInstanceEdgeRayIntersectInfo(e, x, y);
                        ((Component)e.component).ar_EdgeScrPresentInfos[e.edgeIndexInArray].offcursorPt = My3DUtil.GetPointToLineDistance(new Vector2(x, y), new Vector2(ptA.X, ptA.Y), new Vector2(ptB.X, ptB.Y));
                        return true;
                    }
                }
                else if ((ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] < 1) ||
                        (ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] < 1))
                {
                    // When only one end is inside the depth range, both vertices are taken to
                    // world space. Each is passed through the instance source component's combined
                    // frame matrix and then through matWorldFromInstanceSource.
                    Vector3 s0 = Vector3.TransformCoordinate(Vector3.TransformCoordinate(instanceA.vertex.component.ar_VertexGeometryInfos[instanceA.vertex.vertexIndexInArray].vPos_XXX,
                        instanceSourceComponent.frame.CombinedTransformationMatrix), matWorldFromInstanceSource);
                    Vector3 s1 = Vector3.TransformCoordinate(Vector3.TransformCoordinate(instanceB.vertex.component.ar_VertexGeometryInfos[instanceB.vertex.vertexIndexInArray].vPos_XXX,
                        instanceSourceComponent.frame.CombinedTransformationMatrix), matWorldFromInstanceSource);
                    float xA, yA, xB, yB;
                    bool hasIntersectA;
                    // An end inside the depth range keeps its cached screen position.
                    if ((ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceA.vertexIndexInArray] < 1))
                    {
                        xA = ar_VertexScrPresentInfosScrX[instanceA.vertexIndexInArray];
                        yA = ar_VertexScrPresentInfosScrY[instanceA.vertexIndexInArray];
                        hasIntersectA = true;
                    }
                    else
                    {
                        // An end outside the depth range is replaced by where the segment, traced
                        // from the other end toward it, meets the view plane. This clips the edge
                        // to a point that can be projected.
                        GetLineIntersectionPointWithViewPlane(s1, s0, out xA, out yA, out hasIntersectA);
                    }

                    bool hasIntersectB;
                    if ((ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[instanceB.vertexIndexInArray] < 1))
                    {
                        xB = ar_VertexScrPresentInfosScrX[instanceB.vertexIndexInArray];
                        yB = ar_VertexScrPresentInfosScrY[instanceB.vertexIndexInArray];
                        hasIntersectB = true;
                    }
                    else
                    {
                        // The same clipping is done for B, tracing from A toward B.
                        GetLineIntersectionPointWithViewPlane(s0, s1, out xB, out yB, out hasIntersectB);
                    }
                    // Both ends must resolve to screen points. If either clip finds no crossing,
                    // the edge is treated as missed.
                    if (hasIntersectA & hasIntersectB)
                    {
                        // The clipped end points replace the originals, so the line test and
                        // offcursorPt both measure against the visible part of the edge.
                        ptA = new PointF(xA, yA);
                        ptB = new PointF(xB, yB);
                        float intersectPos;
                        if (My3DUtil.FindMouseOverLinePosition(ptCursor, ptA, ptB, offsetAllowance, canSnapToEndPoint, out intersectPos))
                        {
                            ((Component)e.component).ar_EdgeScrPresentInfos[e.edgeIndexInArray].rayIntersectPos = intersectPos;
                            this.ComputeInstanceEdgeRayIntersectInfo(e, x, y);
                            ((Component)e.component).ar_EdgeScrPresentInfos[e.edgeIndexInArray].offcursorPt = My3DUtil.GetPointToLineDistance(new Vector2(x, y), new Vector2(ptA.X, ptA.Y), new Vector2(ptB.X, ptB.Y));
                            return true;
                        }
                    }
                }
            }
            // This is reached when the depth checks, the clipping or the line test rule out a hit.
            // That includes the perspective case where both ends lie outside the depth range.
            return false;
        }

        /// <summary>
        /// Casts a world-space ray through the cursor and intersects it with the instance edge's
        /// world-space segment. On success, the segment parameter is written to the edge
        /// component's rayIntersectPos.
        /// </summary>
        private bool ComputeInstanceEdgeRayIntersectInfo(InstanceEdge edge, float x, float y)
        {
            Vector3 vOrigin = ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyePt;
            // In perspective view, the ray runs from the eye through the cursor's world-space
            // point.
            Vector3 vTarget = ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.cursorClerk.GetCursorPtInWorldSpace(x, y);

            // In orthographic view, the rays are parallel. The ray therefore starts at the
            // cursor's world point and runs one unit along the camera direction.
            if (((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.orthographicView)
            {
                Vector3 vCameraDir = LanlaNor.My3DUtil.NormalizeVector3(
                        ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyeLookAtPt -
                        ((AbstractGraphicWindow)modelDesigner.graphicWindow).selectedPresentTarget.vEyePt);
                vOrigin = vTarget;
                vTarget = vOrigin + vCameraDir;
            }


            
            
            BaseVertex vA = BaseEdge.GetVertA(edge.edge);
            BaseVertex vB = BaseEdge.GetVertB(edge.edge);
            // Both end points go through the base edge component's frame matrix and then through
            // matWorldFromInstanceSource, which puts the segment in the same world space as the
            // ray.
            Vector3 s0 = Vector3.TransformCoordinate(Vector3.TransformCoordinate(vA.component.ar_VertexGeometryInfos[vA.vertexIndexInArray].vPos_XXX,
                edge.edge.component.frame.CombinedTransformationMatrix), matWorldFromInstanceSource);
            Vector3 s1 = Vector3.TransformCoordinate(Vector3.TransformCoordinate(vB.component.ar_VertexGeometryInfos[vB.vertexIndexInArray].vPos_XXX,
                edge.edge.component.frame.CombinedTransformationMatrix), matWorldFromInstanceSource);


            float rayIntersectPosOnSeg;
            float rayIntersectPosOnRay;
            // A tolerance of 0 is passed. Only the position on the segment is stored, and the
            // position along the ray is not used.
            bool isSucc = My3DUtil.GetCrossLineIntersectPosition(vOrigin, vTarget, s0, s1, 0, out rayIntersectPosOnSeg, out rayIntersectPosOnRay);

            // On failure, nothing is written and rayIntersectPos keeps whatever value the caller
            // stored earlier.
            if (isSucc)
            {
                ((Component)edge.component).ar_EdgeScrPresentInfos[edge.edgeIndexInArray].rayIntersectPos = rayIntersectPosOnSeg;
                return true;
            }
            return false;
        }

        /// <summary>
        /// If two polygons at same time intercept with the ray, return the one that is closer. 
        /// </summary>
        /// <param name="interceptedPolys"></param>
        /// <param name="interceptPoly"></param>
        /// <param name="interceptPoint"></param>
        private void FindClosestPolyInterceptPoint(ArrayList interceptedPolys, out Vector3 interceptPoint, out Polygon interceptPoly)
        {
            // With an empty list, or no hit in front of the eye, the outputs stay Vector3.Zero and
            // null.
            interceptPoint = Vector3.Zero;
            interceptPoly = null;
            if (interceptedPolys.Count > 0)
            {
                ArrayList ptInterceptedList = new ArrayList();
                foreach (Polygon p in interceptedPolys)
                {
                    // Hit points are added in the same order as the polygons, so index wi in both
                    // lists refers to the same polygon. Each point is read from the polygon's own
                    // component cache.
                    ptInterceptedList.Add(((Component)p.component).ar_PolygonScrPresentInfos[p.polyIndexInArray].rayIntersetPoint);
                }
                {
                    // Depth is measured from the eye along the normalized look direction, not as a
                    // straight-line distance.
                    Vector3 ptBoundryFrom = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.vEyePt;
                    Vector3 vTargetDir = ((AbstractGraphicWindow)this.modelDesigner.graphicWindow).selectedPresentTarget.vEyeLookAtPt - ptBoundryFrom;
                    vTargetDir.Normalize();
                    float minDistance = float.MaxValue;
                    Vector3 interceptPt;
                    for (int wi = 0; wi < ptInterceptedList.Count; wi++)
                    {
                        // Every hit point is moved into world space with this component's frame
                        // matrix before its depth is measured.
                        interceptPt = Vector3.TransformCoordinate((Vector3)ptInterceptedList[wi], this.frame.CombinedTransformationMatrix);
                        // The dot product with the unit look direction gives the signed depth of
                        // the point in front of the eye.
                        float distance = Vector3.Dot(interceptPt - ptBoundryFrom, vTargetDir);
                        // Points at or behind the eye are skipped, and ties keep the earlier
                        // polygon. Example: depths 5, −2 and 3 give the polygon with depth 3.
                        if (minDistance > distance && distance > 0)
                        {
                            interceptPoint = interceptPt;
                            interceptPoly = (Polygon)interceptedPolys[wi];
                            minDistance = distance;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Intercept the point with the poly on the screen plane, ignoring depth.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="interceptedPolys"></param>
        public void FindUnderScrPtPolys(Vector2 pt, ArrayList interceptedPolys)
        {
            // Without the extra argument, culling is not ignored.
            FindUnderScrPtPolys(pt, interceptedPolys, false);
        }

        public void FindUnderScrPtPolys(Vector2 pt, ArrayList interceptedPolys, bool ignoreCulling)
        {
            Edge interceptEdge;
            // Both remaining flags are passed as false, and the edge reported by the fuller
            // overload is discarded.
            FindUnderScrPtPolys(pt, false, interceptedPolys, ignoreCulling, false, out interceptEdge);
        }



    }

}
