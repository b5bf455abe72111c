/*
 * Records how a vertex's UV values change per unit of movement along an edge, so the change can be
 * replayed for any move distance. Each VertexUVMoveInfo holds VertexUVSubMoveInfo records, one per
 * attaching group it writes. Each record has a base UV, a UV slope per unit of distance taken from
 * a neighbor vertex, and a cap on the distance. The constructors derive slopes as the UV
 * difference to a neighbor divided by the 3D distance to it. AddSymmetryInfo copies records to
 * mirrored groups or to the mirrored vertex, and Apply(m) writes base + m × slope into each group.
 * Because the base is kept, each Apply sets the UV from scratch instead of adding to the last
 * result.
 */
using System;
using System.Collections;

namespace LanlaNor
{
    // *** holds info for moving a vertex along loop direction
    public class VertexUVMoveInfo
    {
        /// <summary>
        /// Follows the edge to its far end and uses that vertex as the lookup vertex of the
        /// two-vertex constructor.
        /// </summary>
        public VertexUVMoveInfo(BaseVertex vertA, BaseEdge edge) : this(vertA, BaseEdge.GetVertA(edge) != vertA ? BaseEdge.GetVertA(edge) : BaseEdge.GetVertB(edge))
        {
            this.vertex = null;
        }

        /// <summary>
        /// Builds one record for vertA's group that covers poly, with a slope summed from two
        /// neighbors: the far ends of edge1 and edge2. Nothing is recorded when edge2 has no
        /// component. The cap is Single.MaxValue, so boundary-controlled Apply never clamps this
        /// record.
        /// </summary>
        public VertexUVMoveInfo(BaseVertex vertA, BaseEdge edge1, BaseEdge edge2, BasePolygon poly)
        {
            if (edge2.component != null)
            {
                BaseVertex vertB = BaseEdge.GetVertA(edge1) != vertA ? BaseEdge.GetVertA(edge1) : BaseEdge.GetVertB(edge1);
                BaseVertex vertC = BaseEdge.GetVertA(edge2) != vertA ? BaseEdge.GetVertA(edge2) : BaseEdge.GetVertB(edge2);

                VertexAttachingGroup[] vagsA = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertA.component.ar_VertexAttachingGroupInfos[vertA.vertexIndexInArray]);
                VertexAttachingGroup[] vagsB = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertB.component.ar_VertexAttachingGroupInfos[vertB.vertexIndexInArray]);
                VertexAttachingGroup[] vagsC = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertC.component.ar_VertexAttachingGroupInfos[vertC.vertexIndexInArray]);

                float u0 = 0, v0 = 0, uk = 0, vk = 0;
                int vagA = 0;

                // d is the 3D distance from vertA to the edge1 neighbor, so the slope is UV change
                // per unit of that distance.
                float d = (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertB.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX).Length();
                ComputMaxMoveAmount(vertA, null, edge1);
                // Looks for the first group of vertA covering poly for which vertB also has a
                // group covering poly. Those are the UVs of poly at its two corners.
                for (int i = 0; i < vagsA.Length; i++)
                {
                    VertexAttachingGroup vag = vagsA[i];
                    int vagIndex1 = -1;
                    BasePolygon[] polys = VertexAttachingGroup.GetPolyArray(vertA.component, ref vertA.component.ar_VertexSmoothGroupInfos[vertA.vertexIndexInArray].smoothGroup0, ref vag);
                    if (BasePolygon.Contains(poly, polys))
                    {
                        for (int j = 0; j < vagsB.Length; j++)
                        {
                            BasePolygon[] polys1 = VertexAttachingGroup.GetPolyArray(vertB.component, ref vertB.component.ar_VertexSmoothGroupInfos[vertB.vertexIndexInArray].smoothGroup0, ref vagsB[j]);
                            if (BasePolygon.Contains(poly, polys1))
                            {
                                vagIndex1 = j;
                                break;
                            }
                        }

                        if (vagIndex1 != -1)
                        {
                            u0 = vagsA[i].u;
                            v0 = vagsA[i].v;
                            vagA = i;
                            float temp1 = (vagsB[vagIndex1].u - vagsA[i].u) / d;
                            // A zero distance makes the division NaN or infinite. Such a slope is
                            // set to 0 so it can't spoil the sum.
                            if (Single.IsNaN(temp1) || Single.IsInfinity(temp1)) temp1 = 0;
                            float temp2 = (vagsB[vagIndex1].v - vagsA[i].v) / d;
                            if (Single.IsNaN(temp2) || Single.IsInfinity(temp2)) temp2 = 0;
                            // Slopes add. With vertA at UV (0, 0), vertB 2 units away at (0.2, 0)
                            // and vertC 1 unit away at (0, 0.1), the result is uk = 0.1 and vk =
                            // 0.1.
                            uk += temp1;
                            vk += temp2;
                            break;
                        }
                    }
                }

                d = (vertA.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vertC.component.ar_VertexGeometryInfos[vertC.vertexIndexInArray].vPos_XXX).Length();
                ComputMaxMoveAmount(vertA, null, edge2);
                for (int i = 0; i < vagsA.Length; i++)
                {
                    VertexAttachingGroup vag = vagsA[i];
                    int vagIndex1 = -1;
                    BasePolygon[] polys = VertexAttachingGroup.GetPolyArray(vertA.component, ref vertA.component.ar_VertexSmoothGroupInfos[vertA.vertexIndexInArray].smoothGroup0, ref vag);
                    if (BasePolygon.Contains(poly, polys))
                    {
                        for (int j = 0; j < vagsC.Length; j++)
                        {
                            BasePolygon[] polys1 = VertexAttachingGroup.GetPolyArray(vertC.component, ref vertC.component.ar_VertexSmoothGroupInfos[vertC.vertexIndexInArray].smoothGroup0, ref vagsC[j]);
                            if (BasePolygon.Contains(poly, polys1))
                            {
                                vagIndex1 = j;
                                break;
                            }
                        }

                        if (vagIndex1 != -1)
                        {
                            // When this loop matches, its group index and base UV overwrite those
                            // found for edge1.
                            u0 = vagsA[i].u;
                            v0 = vagsA[i].v;
                            vagA = i;
                            float temp1 = (vagsC[vagIndex1].u - vagsA[i].u) / d;
                            if (Single.IsNaN(temp1) || Single.IsInfinity(temp1)) temp1 = 0;
                            float temp2 = (vagsC[vagIndex1].v - vagsA[i].v) / d;
                            if (Single.IsNaN(temp2) || Single.IsInfinity(temp2)) temp2 = 0;
                            uk += temp1;
                            vk += temp2;
                            break;
                        }
                    }
                }

                vertexUVSubMoveInfos.Add(new VertexUVSubMoveInfo(vertA, vagA, u0, v0, uk, vk, Single.MaxValue));
            }
        }

        /// <summary>
        /// For each attaching group of vertex, finds the first group of the lookup vertex that
        /// shares any polygon with it and records slope = (lookup UV − own UV) / distance. Groups
        /// with no such partner get no record. The cap comes from ComputMaxMoveAmount for the edge
        /// joining the two vertices.
        /// </summary>
        public VertexUVMoveInfo(BaseVertex vertex, BaseVertex loopupVertex)
        {
            this.vertex = vertex;
            this.loopupVertex = loopupVertex;

            VertexAttachingGroup[] vags = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
            VertexAttachingGroup[] vagsLookup = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref loopupVertex.component.ar_VertexAttachingGroupInfos[loopupVertex.vertexIndexInArray]);

            float d = (vertex.component.ar_VertexGeometryInfos[vertex.vertexIndexInArray].vPos_XXX - loopupVertex.component.ar_VertexGeometryInfos[loopupVertex.vertexIndexInArray].vPos_XXX).Length();

            for (int i = 0; i < vags.Length; i++)
            {
                VertexAttachingGroup vag = vags[i];
                BasePolygon[] polys0 = VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vag);

                int vagIndex1 = -1;

                for (int j = 0; j < vagsLookup.Length; j++)
                {
                    BasePolygon[] polys1 = VertexAttachingGroup.GetPolyArray(loopupVertex.component, ref loopupVertex.component.ar_VertexSmoothGroupInfos[loopupVertex.vertexIndexInArray].smoothGroup0, ref vagsLookup[j]);

                    foreach (BasePolygon temp in polys0)
                    {
                        foreach (BasePolygon temp1 in polys1)
                        {
                            if (temp1 == temp)
                            {
                                vagIndex1 = j;
                                break;
                            }
                        }
                        if (vagIndex1 != -1) break;
                    }

                    if (vagIndex1 != -1) break;
                }

                if (vagIndex1 != -1)
                {
                    // Example: own u 0.4, lookup u 0.7 and distance 3 give uk = 0.1, so moving the
                    // full 3 units reaches 0.7.
                    float uk = (vagsLookup[vagIndex1].u - vags[i].u) / d;
                    if (Single.IsNaN(uk) || Single.IsInfinity(uk)) uk = 0;
                    float vk = (vagsLookup[vagIndex1].v - vags[i].v) / d;
                    if (Single.IsNaN(vk) || Single.IsInfinity(vk)) vk = 0;
                    vertexUVSubMoveInfos.Add(new VertexUVSubMoveInfo(vertex, i, vags[i].u, vags[i].v, uk, vk, ComputMaxMoveAmount(vertex, loopupVertex, null)));
                }
            }
        }

        /// <summary>
        /// Returns the length of the edge joining vert and vert2, or of edge when one is given, or
        /// Single.MaxValue when no edge joins them. The length is halved when a different selected
        /// edge at the far end borders either polygon of that edge. Example: an edge of length 4
        /// whose far end has another selected edge on one of its polygons gives 2.
        /// </summary>
        static float ComputMaxMoveAmount(BaseVertex vert, BaseVertex vert2, BaseEdge edge = null)
        {
            float maxAmount = Single.MaxValue;

            if (edge == null)
            {
                foreach (BaseEdge edge0 in BaseVertex.GetEdgeArray(vert))
                {
                    if (BaseEdge.GetVertA(edge0) == vert2 || BaseEdge.GetVertB(edge0) == vert2)
                    {
                        edge = edge0;
                        break;
                    }
                }
            }

            if (edge != null)
            {
                // vert3 is whichever end of the edge is not vert.
                BaseVertex vert3 = BaseEdge.GetVertB(edge);
                if (vert3 == vert) vert3 = BaseEdge.GetVertA(edge);

                maxAmount = (vert3.component.ar_VertexGeometryInfos[vert3.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX).Length();

                BasePolygon polyA = BaseEdge.GetPolyA(edge);
                BasePolygon polyB = BaseEdge.GetPolyB(edge);

                foreach (BaseEdge edge30 in BaseVertex.GetEdgeArray(vert3))
                {
                    if (edge30.selected && edge30 != edge)
                    {
                        BasePolygon polyA2 = BaseEdge.GetPolyA(edge30);
                        BasePolygon polyB2 = BaseEdge.GetPolyB(edge30);

                        // The null checks keep two border edges from matching through their
                        // missing polygons, since null == null would otherwise count as a shared
                        // polygon.
                        if ((polyA2 != null && (polyA2 == polyA || polyA2 == polyB)) ||
                            (polyB2 != null && (polyB2 == polyA || polyB2 == polyB)))
                        {
                            maxAmount *= 0.5f;
                            break;
                        }
                    }
                }
            }

            return maxAmount;
        }

        /// <summary>
        /// Extends the records to the mirror side. It does nothing unless the component has a
        /// symmetry axis (symmetryAxis &gt; -1), vertex is in it and vertex has symmetry info. A
        /// center vertex with a nonzero symmetrySign copies records from one side's groups to the
        /// mirrored groups on itself, and with symmetrySign 0 it gets nothing. An off-center vertex
        /// gets copies of its records on its mirrored vertex's matching groups.
        /// </summary>
        public void AddSymmetryInfo(int symmetrySign)
        {
            if (vertex.component.symmetryAxis > -1 &&
                BaseVertex.ContainedInComponent(vertex) &&
                !vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone)
            {
                if (!vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryNone &&
                    vertex.component.ar_VertexSymmetryInfos[vertex.vertexIndexInArray].symmetryCenter)
                {
                    if (symmetrySign != 0)
                    {
                        ArrayList polysArray1 = new ArrayList(); ;
                        ArrayList vertexUVSubMoveInfosPositive = new ArrayList();

                        ArrayList polysArray2 = new ArrayList(); ;
                        ArrayList vertexUVSubMoveInfosNegative = new ArrayList();

                        VertexAttachingGroup[] vagsOfVert0 = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);
                        // Sorts records by side. A group whose polygons are all positive goes to
                        // the positive list and one that is all negative goes to the negative
                        // list. A group with any unsided polygon, or with polygons on both sides,
                        // is left out. Each polygon list grows together with its record list, so
                        // index j in one matches index j in the other.
                        foreach (VertexUVMoveInfo.VertexUVSubMoveInfo vertexUVSubMoveInfo in vertexUVSubMoveInfos)
                        {
                            ArrayList polysOfVagArray = VertexAttachingGroup.GetPolyList(vertexUVSubMoveInfo.vertex.component, ref vertexUVSubMoveInfo.vertex.component.ar_VertexSmoothGroupInfos[vertexUVSubMoveInfo.vertex.vertexIndexInArray].smoothGroup0, ref vagsOfVert0[vertexUVSubMoveInfo.vag]);

                            bool feasible = false;
                            bool flagPositive = false;
                            bool flagNegative = false;

                            foreach (BasePolygon poly in polysOfVagArray)
                            {
                                if (BasePolygon.IsSymmetricalNegative(poly))
                                {
                                    flagNegative = true;
                                }
                                else if (BasePolygon.IsSymmetricalPositive(poly))
                                {
                                    flagPositive = true;
                                }
                                else
                                {
                                    feasible = true;
                                    break;
                                }
                            }

                            if (!feasible && !(flagPositive & flagNegative))
                            {
                                if (flagPositive)
                                {
                                    polysArray1.Add(polysOfVagArray);
                                    vertexUVSubMoveInfosPositive.Add(vertexUVSubMoveInfo);
                                }
                                else if (flagNegative)
                                {
                                    polysArray2.Add(polysOfVagArray);
                                    vertexUVSubMoveInfosNegative.Add(vertexUVSubMoveInfo);
                                }
                            }
                        }

                        ArrayList sourcePolyGroups;
                        ArrayList targetPolyGroups;
                        ArrayList vertexUVSubMoveInfosTemp1;
                        ArrayList vertexUVSubMoveInfosTemp2;

                        // symmetrySign > 0 copies from the positive side to the negative side, and
                        // below 0 the other way.
                        if (symmetrySign > 0)
                        {
                            sourcePolyGroups = polysArray1;
                            targetPolyGroups = polysArray2;
                            vertexUVSubMoveInfosTemp1 = vertexUVSubMoveInfosPositive;
                            vertexUVSubMoveInfosTemp2 = vertexUVSubMoveInfosNegative;
                        }
                        else
                        {
                            sourcePolyGroups = polysArray2;
                            targetPolyGroups = polysArray1;
                            vertexUVSubMoveInfosTemp1 = vertexUVSubMoveInfosNegative;
                            vertexUVSubMoveInfosTemp2 = vertexUVSubMoveInfosPositive;
                        }

                        for (int j = 0; j < sourcePolyGroups.Count; j++)
                        {
                            ArrayList polysOfVagArray1 = (ArrayList)sourcePolyGroups[j];
                            ArrayList polysOfVagArray2 = new ArrayList();

                            foreach (BasePolygon poly in polysOfVagArray1)
                            {
                                // The mirror of the source group's polygons is the set a matching
                                // target group must cover.
                                polysOfVagArray2.Add(BasePolygon.GetSymmetricalPolygon(poly));
                            }

                            bool done = false;

                            for (int i = 0; i < targetPolyGroups.Count; i++)
                            {
                                ArrayList polysOfVagArray = (ArrayList)targetPolyGroups[i];
                                // Same count and every mirrored polygon present means the target
                                // group covers the mirrored set.
                                if (polysOfVagArray.Count == polysOfVagArray2.Count)
                                {
                                    bool feasible = true;
                                    foreach (BasePolygon poly in polysOfVagArray2)
                                    {
                                        if (!polysOfVagArray.Contains(poly))
                                        {
                                            feasible = false;
                                            break;
                                        }
                                    }

                                    if (feasible)
                                    {
                                        done = true;

                                        VertexUVMoveInfo.VertexUVSubMoveInfo vertexUVSubMoveInfoTemp = (VertexUVMoveInfo.VertexUVSubMoveInfo)vertexUVSubMoveInfosTemp1[j];
                                        VertexUVMoveInfo.VertexUVSubMoveInfo vertexUVSubMoveInfoTemp_ = (VertexUVMoveInfo.VertexUVSubMoveInfo)vertexUVSubMoveInfosTemp2[i];

                                        // The target record takes the source's base UV and slopes,
                                        // and keeps its own vertex, group index and cap.
                                        vertexUVSubMoveInfoTemp_.u = vertexUVSubMoveInfoTemp.u;
                                        vertexUVSubMoveInfoTemp_.v = vertexUVSubMoveInfoTemp.v;
                                        vertexUVSubMoveInfoTemp_.uk = vertexUVSubMoveInfoTemp.uk;
                                        vertexUVSubMoveInfoTemp_.vk = vertexUVSubMoveInfoTemp.vk;

                                        break;
                                    }
                                }
                            }

                            // When no existing record covers the mirrored set, all of vertex's
                            // groups are searched for one that does, and a new record copying the
                            // cap too is added. Adding here is allowed because the loop in
                            // progress enumerates sourcePolyGroups, not vertexUVSubMoveInfos.
                            if (!done)
                            {
                                for (int i = 0; i < vagsOfVert0.Length; i++)
                                {
                                    ArrayList polysOfVagArray = VertexAttachingGroup.GetPolyList(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vagsOfVert0[i]);

                                    if (polysOfVagArray.Count == polysOfVagArray2.Count)
                                    {
                                        bool feasible = true;
                                        foreach (BasePolygon poly in polysOfVagArray2)
                                        {
                                            if (!polysOfVagArray.Contains(poly))
                                            {
                                                feasible = false;
                                                break;
                                            }
                                        }

                                        if (feasible)
                                        {
                                            VertexUVMoveInfo.VertexUVSubMoveInfo vertexUVSubMoveInfoTemp = (VertexUVMoveInfo.VertexUVSubMoveInfo)vertexUVSubMoveInfosTemp1[j];

                                            vertexUVSubMoveInfos.Add(new VertexUVMoveInfo.VertexUVSubMoveInfo(vertex, i,
                                                vertexUVSubMoveInfoTemp.u,
                                                vertexUVSubMoveInfoTemp.v,
                                                vertexUVSubMoveInfoTemp.uk,
                                                vertexUVSubMoveInfoTemp.vk,
                                                vertexUVSubMoveInfoTemp.maxAmount)
                                            );

                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        return;
                    }
                }
                else
                {
                    // Off-center vertex: each record's group polygons are mapped to the mirror
                    // side, with sided polygons swapped for their mirrors and unsided ones kept.
                    // The mirrored vertex's group covering that set gets a copy of the record.
                    BaseVertex symmetricalVertex = BaseVertex.GetSymmetricalVertex(vertex);
                    if (symmetricalVertex != null)
                    {
                        // New records are gathered here and appended after the loop, because
                        // adding to vertexUVSubMoveInfos while enumerating it with foreach would
                        // make the enumerator throw InvalidOperationException.
                        ArrayList vertexUVSubMoveInfosTemp = new ArrayList();

                        VertexAttachingGroup[] vagsOfVert0 = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray]);

                        foreach (VertexUVMoveInfo.VertexUVSubMoveInfo vertexUVSubMoveInfo in vertexUVSubMoveInfos)
                        {
                            ArrayList polysOfVagArray = VertexAttachingGroup.GetPolyList(vertexUVSubMoveInfo.vertex.component, ref vertexUVSubMoveInfo.vertex.component.ar_VertexSmoothGroupInfos[vertexUVSubMoveInfo.vertex.vertexIndexInArray].smoothGroup0, ref vagsOfVert0[vertexUVSubMoveInfo.vag]);

                            ArrayList polysOfVagArray2 = new ArrayList();

                            foreach (BasePolygon poly in polysOfVagArray)
                            {
                                if (!BasePolygon.IsSymmetricalNegative(poly) && !BasePolygon.IsSymmetricalPositive(poly))
                                    polysOfVagArray2.Add(poly);
                                        else
                                    polysOfVagArray2.Add(BasePolygon.GetSymmetricalPolygon(poly));
                            }

                            VertexAttachingGroup[] vagsOfVert2 = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref symmetricalVertex.component.ar_VertexAttachingGroupInfos[symmetricalVertex.vertexIndexInArray]);

                            for (int i = 0; i < vagsOfVert2.Length; i++)
                            {
                                BasePolygon[] polysOfVagArray1 = VertexAttachingGroup.GetPolyArray(symmetricalVertex.component, ref symmetricalVertex.component.ar_VertexSmoothGroupInfos[symmetricalVertex.vertexIndexInArray].smoothGroup0, ref vagsOfVert2[i]);

                                if (polysOfVagArray2.Count == polysOfVagArray1.Length)
                                {
                                    bool feasible = true;
                                    foreach (BasePolygon poly in polysOfVagArray1)
                                    {
                                        if (!polysOfVagArray2.Contains(poly))
                                        {
                                            feasible = false;
                                            break;
                                        }
                                    }

                                    if (feasible)
                                    {
                                        vertexUVSubMoveInfosTemp.Add(new VertexUVSubMoveInfo(symmetricalVertex, i,
                                            vertexUVSubMoveInfo.u,
                                            vertexUVSubMoveInfo.v,
                                            vertexUVSubMoveInfo.uk,
                                            vertexUVSubMoveInfo.vk,
                                            vertexUVSubMoveInfo.maxAmount)
                                        );

                                        break;
                                    }
                                }
                            }
                        }

                        foreach (VertexUVMoveInfo.VertexUVSubMoveInfo vertexUVSubMoveInfo in vertexUVSubMoveInfosTemp)
                        {
                            vertexUVSubMoveInfos.Add(vertexUVSubMoveInfo);
                        }
                    }
                }
            }
        }

        public void Apply(float m)
        {
            Apply(m, false);
        }

        /// <summary>
        /// m is the move distance, in the same units as the distances behind the slopes. With
        /// boundaryControlled, each record is capped at its own maxAmount, so m = 3 with a cap of 2
        /// applies 2. Whether vertex has left its component is checked only on the first call.
        /// </summary>
        public void Apply(float m, bool boundaryControlled)
        {
            if (!deleteStateChecked)
            {
                deleteStateChecked = true;

                deleted = !BaseVertex.ContainedInComponent(vertex);
            }

            if (!deleted)
            {
                foreach (VertexUVSubMoveInfo vertexUVSubMoveInfo in vertexUVSubMoveInfos)
                {
                    vertexUVSubMoveInfo.Apply(boundaryControlled ? Math.Min(vertexUVSubMoveInfo.maxAmount, m) : m);
                }
            }
        }

        public BaseVertex vertex;
        public ArrayList vertexUVSubMoveInfos = new ArrayList();

        /// <summary>
        /// Neighbor vertex the slopes point toward, set by the two-vertex constructor, which the
        /// single-edge constructor calls.
        /// </summary>
        BaseVertex loopupVertex;
        bool deleted;
        bool deleteStateChecked;


        /// <summary>
        /// One attaching group of one vertex: u and v are the base UV, uk and vk the UV change per
        /// unit of move, and maxAmount the largest move applied when boundary-controlled. Its
        /// vertex can differ from the owning info's vertex when a mirrored record was added for the
        /// symmetrical vertex, so the record checks its own vertex.
        /// </summary>
        public class VertexUVSubMoveInfo
        {
            // *** initializes new instance
            public VertexUVSubMoveInfo(BaseVertex vertex, int vag, float u, float v, float uk, float vk, float maxAmount)
            {
                this.vertex = vertex;
                this.vag = vag;
                this.u = u;
                this.v = v;
                this.uk = uk;
                this.vk = vk;
                this.maxAmount = maxAmount;
            }

            /// <summary>
            /// Writes u + m·uk and v + m·vk into group vag. A base of (0.5, 0.2), slopes of (0.1,
            /// 0) and m = 2 give (0.7, 0.2). The component check on vertex runs on the first call
            /// only.
            /// </summary>
            public void Apply(float m)
            {
                if (!deleteStateChecked)
                {
                    deleteStateChecked = true;

                    deleted = !BaseVertex.ContainedInComponent(vertex);
                }

                if (!deleted)
                {
                    float u = this.u + m * uk;
                    float v = this.v + m * vk;
                    BaseVertex.AssignUVValue(vertex, vag, u, v);
                }
            }

            public BaseVertex vertex;
            public int vsg;
            public int vag;
            public float u;
            public float v;
            public float uk;
            public float vk;
            /// <summary>
            /// Single.MaxValue means no cap.
            /// </summary>
            public float maxAmount;

            private bool deleted;
            private bool deleteStateChecked;
        }
    }
}
