/*
 * Fills in UV values for vertices that lie along a chain of edges between two end vertices, by
 * linear interpolation between the ends' UVs. VertexUVInsertInfoHolder is built for one chain. Its
 * constructor works out which attaching group of each inner vertex and of each end to read and
 * write, and stores one VertexUVInsertInfo per inner vertex, each holding one or two
 * VertexUVSubInsertInfo records. AddSymmetryInfo can add a second holder for the mirrored chain.
 * Apply then walks the records in chain order, moving the i-th inner vertex the fraction
 * (i+1)/(n+1) of the way from the first end to the second, and then applies the mirrored holder.
 */
using SlimDX;
using System.Collections;

namespace LanlaNor
{
    // *** a holder class that implements line insert for all line end verts
    public class VertexUVInsertInfoHolder
    {
        /// <summary>
        /// verts must list the inner vertices in order from vertA to vertB. Each consecutive pair
        /// is looked up as an edge, and Apply uses list position as the interpolation fraction.
        /// When the chain or its first polygon strip can't be built, vertexUVInsertInfos stays
        /// empty and Apply changes nothing.
        /// </summary>
        public VertexUVInsertInfoHolder(BaseVertex vertA, BaseVertex vertB, ArrayList verts)
        {
            this.vertA = vertA;
            this.vertB = vertB;
            this.verts = verts;

            // A vertex can have several attaching groups, each with its own UV for the polygons it
            // covers. When both ends have exactly one group, there is no choice to make.
            VertexAttachingGroup[] vagA = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertA.component.ar_VertexAttachingGroupInfos[vertA.vertexIndexInArray]);
            VertexAttachingGroup[] vagB = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref vertB.component.ar_VertexAttachingGroupInfos[vertB.vertexIndexInArray]);

            // Simple case: every inner vertex and both ends use group 0, giving one sub-info per
            // vertex.
            if (vagA.Length == 1 && vagB.Length == 1)
            {
                foreach (BaseVertex vert in verts)
                {
                    VertexUVInsertInfo vertexUVInsertInfo = new VertexUVInsertInfo(vert);
                    vertexUVInsertInfos.Add(vertexUVInsertInfo);

                    VertexUVInsertInfo.VertexUVSubInsertInfo subInfo = new VertexUVInsertInfo.VertexUVSubInsertInfo(vert, 0, vertA, 0, vertB, 0);
                    vertexUVInsertInfo.vertexUVSubInsertInfos.Add(subInfo);
                }
            }
            else
            {
                // Chain of all vertices with the ends included. For 2 inner vertices, allVerts is
                // [vertA, v0, v1, vertB] and there are 3 edges.
                BaseVertex[] allVerts = new BaseVertex[this.verts.Count + 2];
                allVerts[0] = vertA;
                allVerts[allVerts.Length - 1] = vertB;
                for (int i = 0; i < this.verts.Count; i++)
                {
                    allVerts[i + 1] = (BaseVertex)this.verts[i];
                }

                // edges[i] joins allVerts[i] and allVerts[i+1]. If any pair shares no edge,
                // feasible becomes false and no infos are made.
                BaseEdge[] edges = new BaseEdge[this.verts.Count + 1];
                bool feasible = true;
                for (int i = 0; i < edges.Length; i++)
                {
                    BaseVertex vertA0 = allVerts[i];
                    BaseVertex vertB0 = allVerts[i + 1];

                    foreach (BaseEdge edge in BaseVertex.GetEdgeArray(vertA0))
                    {
                        if (BaseEdge.GetVertA(edge) == vertB0 || BaseEdge.GetVertB(edge) == vertB0)
                        {
                            edges[i] = edge;
                            break;
                        }
                    }

                    if (edges[i] == null)
                    {
                        feasible = false;
                        break;
                    }
                }

                if (feasible)
                {
                    // The polygons on each side of each chain edge: one for a border edge, two for
                    // an interior edge. Picked polygons are removed from these lists, so the
                    // second strip can only use what the first left.
                    ArrayList[] lstPolys = new ArrayList[edges.Length];
                    for (int i = 0; i < edges.Length; i++)
                    {
                        lstPolys[i] = new ArrayList();
                        if (BaseEdge.GetPolyA(edges[i]) != null) lstPolys[i].Add(BaseEdge.GetPolyA(edges[i]));
                        if (BaseEdge.GetPolyB(edges[i]) != null) lstPolys[i].Add(BaseEdge.GetPolyB(edges[i]));
                    }

                    // lstPolys0 and lstPolys1 hold one polygon per edge, one list for each side of
                    // the chain. feasible0 or feasible1 becoming true marks that the matching
                    // strip could not be completed.
                    BasePolygon[] lstPolys0 = new BasePolygon[edges.Length];
                    bool feasible0 = false;

                    BasePolygon[] lstPolys1 = new BasePolygon[edges.Length];
                    bool feasible1 = false;

                    BasePolygon poly = null;

                    // The first strip starts from whichever polygon edge 0 lists first. If edge 0
                    // has no polygons, no infos are made.
                    if (lstPolys[0].Count > 0)
                    {
                        poly = (BasePolygon)lstPolys[0][0];
                        lstPolys0[0] = poly;
                        lstPolys[0].Remove(poly);
                    }
                    else
                    {
                        feasible0 = true;
                    }

                    if (!feasible0)
                    {
                        // The polygon picked for each edge must be the one picked for the previous
                        // edge or share an edge off the chain with it. This keeps every picked
                        // polygon in one strip on the same side of the chain.
                        for (int i = 1; i < edges.Length; i++)
                        {
                            BasePolygon nextPoly = null;
                            BaseEdge[] edgesOfPoly = BasePolygon.GetEdgeArray(poly);

                            foreach (BasePolygon polyTemp in lstPolys[i])
                            {
                                foreach (BaseEdge edge in BasePolygon.GetEdgeArray(polyTemp))
                                {
                                    foreach (BaseEdge edgeOfPoly in edgesOfPoly)
                                    {
                                        // When polyTemp is poly itself, the shared-edge test
                                        // always passes. This lets one polygon that borders two
                                        // successive chain edges serve both.
                                        if (edgeOfPoly == edge && (polyTemp == poly || System.Array.IndexOf(edges, edge) < 0))
                                        {
                                            nextPoly = polyTemp;
                                            break;
                                        }
                                    }
                                    if (nextPoly != null) break;
                                }
                                if (nextPoly != null) break;
                            }

                            if (nextPoly != null)
                            {
                                lstPolys0[i] = nextPoly;
                                lstPolys[i].Remove(nextPoly);

                                poly = nextPoly;
                            }
                            else
                            {
                                // One missing link abandons the strip, and with it every insert
                                // info for this chain.
                                feasible0 = true;
                                break;
                            }
                        }
                    }

                    // The second strip is tried only after the first succeeded, starting from the
                    // polygon of edge 0 the first strip didn't take. Its link rule accepts any
                    // shared edge, chain edges included.
                    if (!feasible0)
                    {
                        poly = null;
                        if (lstPolys[0].Count > 0)
                        {
                            poly = (BasePolygon)lstPolys[0][0];
                            lstPolys1[0] = poly;
                            lstPolys[0].Remove(poly);
                        }
                        else
                        {
                            // With no second polygon on edge 0, feasible1 is set and each inner
                            // vertex gets only one sub-info.
                            feasible1 = true;
                        }

                        if (!feasible1)
                        {
                            for (int i = 1; i < edges.Length; i++)
                            {
                                BasePolygon nextPoly = null;
                                BaseEdge[] edgesOfPoly = BasePolygon.GetEdgeArray(poly);

                                foreach (BasePolygon polyTemp in lstPolys[i])
                                {
                                    foreach (BaseEdge edge in BasePolygon.GetEdgeArray(polyTemp))
                                    {
                                        foreach (BaseEdge edgeOfPoly in edgesOfPoly)
                                        {
                                            if (edgeOfPoly == edge)
                                            {
                                                nextPoly = polyTemp;
                                                break;
                                            }
                                        }
                                        if (nextPoly != null) break;
                                    }
                                    if (nextPoly != null) break;
                                }

                                if (nextPoly != null)
                                {
                                    lstPolys1[i] = nextPoly;
                                    lstPolys[i].Remove(nextPoly);

                                    poly = nextPoly;
                                }
                                else
                                {
                                    feasible1 = true;
                                    break;
                                }
                            }
                        }
                    }

                    {
                        // For each chain vertex, the index of its attaching group that covers the
                        // strip polygon at that vertex. An entry stays 0 when no group matches.
                        int[] intVagsPolys = new int[allVerts.Length];
                        int[] intVagsPolys1 = new int[allVerts.Length];

                        if (!feasible0)
                        {
                            for (int i = 0; i < intVagsPolys.Length; i++)
                            {
                                BasePolygon poly0;
                                // Vertex i reads the polygon of edge i, the edge leaving it. The
                                // last vertex, vertB, has no leaving edge, so it reads the polygon
                                // of the last edge, the one arriving at it.
                                if (i < allVerts.Length - 1)
                                {
                                    poly0 = lstPolys0[i];
                                }
                                else
                                {
                                    poly0 = lstPolys0[lstPolys0.Length - 1];
                                }

                                VertexAttachingGroup[] vagsVert = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref allVerts[i].component.ar_VertexAttachingGroupInfos[allVerts[i].vertexIndexInArray]);
                                for (int j = 0; j < vagsVert.Length; j++)
                                {
                                    BasePolygon[] polysOfVag = VertexAttachingGroup.GetPolyArray(allVerts[i].component, ref allVerts[i].component.ar_VertexSmoothGroupInfos[allVerts[i].vertexIndexInArray].smoothGroup0, ref vagsVert[j]);
                                    if (BasePolygon.Contains(poly0, polysOfVag))
                                    {
                                        intVagsPolys[i] = j;
                                        break;
                                    }
                                }
                            }

                            // Same lookup along the second strip, giving each vertex its group on
                            // the other side of the chain.
                            if (!feasible1)
                            {
                                for (int i = 0; i < intVagsPolys1.Length; i++)
                                {
                                    BasePolygon poly0;
                                    if (i < allVerts.Length - 1)
                                    {
                                        poly0 = lstPolys1[i];
                                    }
                                    else
                                    {
                                        poly0 = lstPolys1[lstPolys1.Length - 1];
                                    }

                                    VertexAttachingGroup[] vagsVert = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref allVerts[i].component.ar_VertexAttachingGroupInfos[allVerts[i].vertexIndexInArray]);
                                    for (int j = 0; j < vagsVert.Length; j++)
                                    {
                                        BasePolygon[] polysOfVag = VertexAttachingGroup.GetPolyArray(allVerts[i].component, ref allVerts[i].component.ar_VertexSmoothGroupInfos[allVerts[i].vertexIndexInArray].smoothGroup0, ref vagsVert[j]);
                                        if (BasePolygon.Contains(poly0, polysOfVag))
                                        {
                                            intVagsPolys1[i] = j;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        if (!feasible0)
                        {
                            for (int i = 0; i < this.verts.Count; i++)
                            {
                                BaseVertex vertex = (BaseVertex)this.verts[i];
                                VertexUVInsertInfo vertexUVInsertInfo = new VertexUVInsertInfo(vertex);
                                vertexUVInsertInfos.Add(vertexUVInsertInfo);

                                // intVagsPolys is indexed like allVerts, so inner vertex i sits at
                                // i+1, vertA at 0 and vertB at the end.
                                VertexUVInsertInfo.VertexUVSubInsertInfo subInfo = new VertexUVInsertInfo.VertexUVSubInsertInfo(vertex, intVagsPolys[i + 1], vertA, intVagsPolys[0], vertB, intVagsPolys[intVagsPolys.Length - 1]);
                                vertexUVInsertInfo.vertexUVSubInsertInfos.Add(subInfo);

                                if (!feasible1)
                                {
                                    // A second sub-info writes the other side's group. A vertex
                                    // whose groups differ across the chain thus gets both UV
                                    // values interpolated.
                                    VertexUVInsertInfo.VertexUVSubInsertInfo subInfo1 = new VertexUVInsertInfo.VertexUVSubInsertInfo(vertex, intVagsPolys1[i + 1], vertA, intVagsPolys1[0], vertB, intVagsPolys1[intVagsPolys1.Length - 1]);
                                    vertexUVInsertInfo.vertexUVSubInsertInfos.Add(subInfo1);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a holder for the mirror of this chain, only when both ends are in their component
        /// and carry symmetry info, and at least one end is off the center. A center end stands for
        /// itself, while every other end and inner vertex is swapped for its mirror. If any mirror
        /// is missing, no holder is made. The mirror holder's constructor does not call
        /// AddSymmetryInfo, so this goes only one level deep.
        /// </summary>
        public void AddSymmetryInfo()
        {
            if (BaseVertex.ContainedInComponent(vertA) &&
                BaseVertex.ContainedInComponent(vertB) &&
                !vertA.component.ar_VertexSymmetryInfos[vertA.vertexIndexInArray].symmetryNone &&
                !vertB.component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryNone)
            {
                // A chain whose two ends both lie on the center gets no mirror holder.
                if (!vertA.component.ar_VertexSymmetryInfos[vertA.vertexIndexInArray].symmetryCenter ||
                    !vertB.component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryCenter)
                {
                    BaseVertex vertA0;
                    if (vertA.component.ar_VertexSymmetryInfos[vertA.vertexIndexInArray].symmetryCenter)
                    {
                        vertA0 = vertA;
                    }
                    else
                    {
                        vertA0 = BaseVertex.GetSymmetricalVertex(vertA);
                    }

                    BaseVertex vertB0;
                    if (vertB.component.ar_VertexSymmetryInfos[vertB.vertexIndexInArray].symmetryCenter)
                    {
                        vertB0 = vertB;
                    }
                    else
                    {
                        vertB0 = BaseVertex.GetSymmetricalVertex(vertB);
                    }

                    if (vertA0 != null && vertB0 != null)
                    {
                        bool feasible0 = true;
                        ArrayList verts0 = new ArrayList();
                        foreach (object obj in verts)
                        {
                            BaseVertex vertTemp = BaseVertex.GetSymmetricalVertex((BaseVertex)obj);
                            if (vertTemp != null)
                            {
                                verts0.Add(vertTemp);
                            }
                            else
                            {
                                feasible0 = false;
                                break;
                            }
                        }

                        if (feasible0)
                        {
                            vertexUVInsertInfoHolderSymmetry = new VertexUVInsertInfoHolder(vertA0, vertB0, verts0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks only on the first call whether either end has left its component, and reuses that
        /// answer later. Then the i-th of n infos gets k = (i+1)/(n+1); with 3 inner vertices the
        /// fractions are 0.25, 0.5 and 0.75. The mirror holder, if any, is applied afterwards with
        /// its own check.
        /// </summary>
        public void Apply()
        {
            if (!deleteStateChecked)
            {
                deleteStateChecked = true;

                if (!BaseVertex.ContainedInComponent(vertA)) deleted = true;
                if (!BaseVertex.ContainedInComponent(vertB)) deleted = true;
            }

            if (!deleted)
            {
                for (int i = 0; i < vertexUVInsertInfos.Count; i++)
                {
                    VertexUVInsertInfo vertexUVInsertInfo = (VertexUVInsertInfo)vertexUVInsertInfos[i];
                    // Infos are made one per vertex in chain order, so index i is the vertex's
                    // place in verts and verts.Count is n.
                    float k = ((float)i + 1.0f) / ((float)this.verts.Count + 1.0f);
                    vertexUVInsertInfo.Apply(k);
                }

                if (vertexUVInsertInfoHolderSymmetry != null)
                {
                    vertexUVInsertInfoHolderSymmetry.Apply();
                }
            }
        }

        public BaseVertex vertA;
        public BaseVertex vertB;
        public ArrayList verts;
        public ArrayList vertexUVInsertInfos = new ArrayList();
        /// <summary>
        /// Mirror-side holder set by AddSymmetryInfo; null when no mirror chain was built or
        /// AddSymmetryInfo was not called.
        /// </summary>
        private VertexUVInsertInfoHolder vertexUVInsertInfoHolderSymmetry = null;
        private bool deleted;
        /// <summary>
        /// Set on the first Apply so the component check on the ends runs once; deleted then keeps
        /// its result.
        /// </summary>
        private bool deleteStateChecked = false;
    }

    // *** holds info for inserting a vertex into an edge
    public class VertexUVInsertInfo
    {
        /// <summary>
        /// One inner vertex with one sub-info for each attaching group that gets written.
        /// </summary>
        public VertexUVInsertInfo(BaseVertex vertex)
        {
            this.vertex = vertex;
        }

        /// <summary>
        /// k is the fraction from vertexA to vertexB, 0 at A and 1 at B. The vertex is skipped if
        /// it was not in its component at the first call, and every later call reuses that answer.
        /// </summary>
        public void Apply(float k)
        {
            if (!deleteStateChecked)
            {
                deleteStateChecked = true;

                deleted = !BaseVertex.ContainedInComponent(vertex);
            }

            if (!deleted)
            {
                foreach (object obj in vertexUVSubInsertInfos)
                {
                    VertexUVSubInsertInfo vertexUVSubInsertInfo = (VertexUVSubInsertInfo)obj;
                    vertexUVSubInsertInfo.Apply(k);
                }
            }
        }

        public BaseVertex vertex;
        public ArrayList vertexUVSubInsertInfos = new ArrayList();
        bool deleted;
        bool deleteStateChecked;


        // *** holds one sub-info for interpolating
        public class VertexUVSubInsertInfo
        {
            /// <summary>
            /// vag, vagA and vagB are indices into the attaching-group arrays of vertex, vertexA
            /// and vertexB, chosen by the holder.
            /// </summary>
            public VertexUVSubInsertInfo(BaseVertex vertex, int vag, BaseVertex vertexA, int vagA, BaseVertex vertexB, int vagB)
            {
                this.vertex = vertex;
                this.vag = vag;
                this.vertexA = vertexA;
                this.vagA = vagA;
                this.vertexB = vertexB;
                this.vagB = vagB;
            }

            public void Apply(float k)
            {

                // Linear blend: uvA = (0, 0), uvB = (0.6, 0.3) and k = 1/3 give the vertex (0.2,
                // 0.1). The holder passes k strictly between 0 and 1, so the result lies between
                // the two ends.
                Vector2 uvA = BaseVertex.GetUVValue(vertexA, vagA);
                Vector2 uvB = BaseVertex.GetUVValue(vertexB, vagB);
                float u = (1.0f - k) * uvA.X + k * uvB.X;
                float v = (1.0f - k) * uvA.Y + k * uvB.Y;
                BaseVertex.AssignUVValue(vertex, vag, u, v);
            }

            public BaseVertex vertex;
            public int vag;
            public BaseVertex vertexA;
            public int vagA;
            public BaseVertex vertexB;
            public int vagB;
        }
    }
}
