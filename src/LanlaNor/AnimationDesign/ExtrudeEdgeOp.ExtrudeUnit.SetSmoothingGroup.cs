/*
 * Holds the per-unit and per-group helpers behind edge extrusion and its live preview. ExtrudeUnit
 * fixes smoothing groups once per unit. It also records vertex positions and puts them back so a
 * preview can be moved again from the same start, and it keeps inserted vertices at fixed
 * fractions along their edges. OpenEdgeSelectionGroup holds one selected edge group's geometry,
 * and BuildLocalExtrudeInfo turns it into a per-vertex push direction plus an average normal. The
 * preview form calls ExtrudPreview under a temporary undo key and reacts to value and style
 * changes. On close it confirms or rolls back that key and resets the operation.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp : BaseExtrudeOp
    {
        #region extrudeUnit
        private partial class ExtrudeUnit
        {
            /// <summary>
            /// The flag is set before any work, so this runs at most once per unit, even when there
            /// are no groups and nothing gets changed. Every edge's old/new flag is set up first.
            /// Then both end vertices of each bridge edge still in the component recompute their
            /// smoothing groups against the hard-edge threshold. Finally the mesh is either tidied
            /// or re-profiled, depending on the division count.
            /// </summary>
            public void SetSmoothingGroup(int extrusionDivision)
            {
                if (!smoothingSorted)
                {
                    smoothingSorted = true;
                    if (openEdgeSelectionGroups != null && openEdgeSelectionGroups.Count > 0)
                    {
                        foreach (Edge edge in component.ar_Edges)
                        {
                            Edge.SetupOldNewFlag(edge);
                        }
                        foreach (OpenEdgeSelectionGroup oesg in openEdgeSelectionGroups)
                        {
                            if (oesg.bridgeEdges != null)
                            {
                                foreach (Edge edge in oesg.bridgeEdges)
                                {
                                    // Bridge edges no longer in the component's edge list are
                                    // skipped, so vertices of removed edges are never touched.
                                    if (edge.Contains(component.ar_Edges))
                                    {
                                        BaseVertex vertA = edge.GetVertA();
                                        BaseVertex vertB = edge.GetVertB();

                                        // The global threshold is stored in degrees and is
                                        // converted to radians before being passed on.
                                        float threshHoldAngleInRadian = Geometry.DegreeToRadian(AnimationDesignGraphicWindow.hardEdgeThresholdAngle);
                                        vertA.SetSmoothingGroupBaseOnThresholdAngle(threshHoldAngleInRadian, true, true);
                                        vertB.SetSmoothingGroupBaseOnThresholdAngle(threshHoldAngleInRadian, true, true);
                                    }
                                }
                            }
                        }
                        // Divisions above 1 tidy the subobject arrays. One division or fewer only
                        // recomputes the mesh profile.
                        if (extrusionDivision > 1)
                        {
                            component.TidyUpSubobjectArrays();
                        }
                        else
                        {
                            component.UpdateMesh_ComputeObjectProfile();
                        }
                    }
                }
            }
            /// <summary>
            /// Appends one position per base-mesh vertex without clearing earlier entries.
            /// RestoreVertexOriginalPositions reads by index, so this must run once before any
            /// restore, and the base mesh vertex order must not change in between.
            /// </summary>
            public void RecordVertexOriginalPositions()
            {
                foreach (Vertex vert in component.baseMeshComponent.ar_Vertexs)
                {
                    vertexOriginalPositions.Add(vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX);
                }
            }
            /// <summary>
            /// Copies the recorded positions back into the base mesh's geometry by index. With a
            /// subdivision component, the base is re-smoothed, and the most-subdivided mesh gets
            /// new positions and normals and is flagged as transformed. Without one, the base mesh
            /// alone is updated as deformed.
            /// </summary>
            public void RestoreVertexOriginalPositions()
            {
                for (int i = 0; i < component.baseMeshComponent.totalNumVertexs; i++)
                {
                    component.baseMeshComponent.ar_VertexGeometryInfos[i].vPos_XXX = (Vector3)vertexOriginalPositions[i];
                }
                if (component.baseMeshComponent.subdivisionComponent != null)
                {
                    Util.SmoothSubdivisionComponent(component.baseMeshComponent, true);
                    ArrayList newArVerts = component.mostSubDivisionMeshComponent.ConvertVertexArrayToArrayList();
                    component.mostSubDivisionMeshComponent.UpdateMeshVerticesPositions(newArVerts);
                    component.mostSubDivisionMeshComponent.UpdateNormals(newArVerts);
                    component.mostSubDivisionMeshComponent.changeFlags.transformed = true;
                }
                else
                {
                    component.baseMeshComponent.UpdateAfterDeforming(component.baseMeshComponent.ConvertVertexArrayToArrayList());
                }
            }
            /// <summary>
            /// Holds a vertex placed on the edge from edgeVertA to edgeVertB, with pos as the
            /// fraction of the way from A to B.
            /// </summary>
            class EdgeInsertVertex
            {
                public BaseVertex vert;
                float pos;
                BaseVertex edgeVertA;
                BaseVertex edgeVertB;
                public bool deleted = false;
                public EdgeInsertVertex(BaseVertex vert, float pos, BaseVertex edgeVertA, BaseVertex edgeVertB)
                {
                    this.vert = vert;
                    this.pos = pos;
                    this.edgeVertA = edgeVertA;
                    this.edgeVertB = edgeVertB;
                }
                /// <summary>
                /// Re-places the vertex by linear interpolation, A + pos·(B − A). For example, pos
                /// 0.25 with A = (0,0,0) and B = (4,0,0) gives (1,0,0). Nothing changes if any of
                /// the three vertices has left its component.
                /// </summary>
                public void UpdatePos()
                {
                    if (vert.ContainedInComponent() && edgeVertA.ContainedInComponent() && edgeVertB.ContainedInComponent())
                    {
                        vert.component.ar_VertexGeometryInfos[vert.vertexIndexInArray].vPos_XXX = edgeVertA.component.ar_VertexGeometryInfos[edgeVertA.vertexIndexInArray].vPos_XXX + pos * (edgeVertB.component.ar_VertexGeometryInfos[edgeVertB.vertexIndexInArray].vPos_XXX - edgeVertA.component.ar_VertexGeometryInfos[edgeVertA.vertexIndexInArray].vPos_XXX);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Per-group extrusion data. normalsH and normalsV hold one entry per edge segment, and
        /// BuildLocalExtrudeInfo indexes them by segment. centerDirs ends up with one direction per
        /// entry of extrudedVertices, in the same order.
        /// </summary>
        private class OpenEdgeSelectionGroup
        {
            public bool seperateExtrusion;
            public bool crossingSymmetryBorder;
            public ArrayList edges;
            public ArrayList normalsH;
            public ArrayList normalsV;
            public ArrayList normals;
            public bool closed;
            public bool closedRetopo;
            public SlimDX.Vector3 aveNormal;
            public SlimDX.Vector3 geoCenter;
            public ArrayList bridgeEdges;
            public ArrayList extrudedVertices;
            public ArrayList centerDirs = new ArrayList();
            public ArrayList updateVertices = new ArrayList();
            public ArrayList edgeInsertVerts = new ArrayList();
            /// <summary>
            /// Maps vertices to their boxed original positions. BuildLocalExtrudeInfo unboxes the
            /// entry for every extruded vertex, so each one must be a key.
            /// </summary>
            public Hashtable vertex_originalPostion_table = new Hashtable();
            public ArrayList iniVerts;
            public ArrayList extrudedEdges;

            /// <summary>
            /// Replaces each edge that appears in the table with its mapped edge and leaves
            /// unmapped edges in place. Only the edges list is remapped.
            /// </summary>
            public void OnRebuildSymmetry(Hashtable old_new_centerEdgeTable)
            {
                if (edges != null)
                {
                    for (int i = 0; i < edges.Count; i++)
                    {
                        if (old_new_centerEdgeTable[edges[i]] != null)
                        {
                            edges[i] = old_new_centerEdgeTable[edges[i]];
                        }
                    }
                }
            }
            /// <summary>
            /// Starts from the direction toward the group's centroid and builds aveNormal. With
            /// more than two vertices and both normal lists present, it then computes a per-vertex
            /// direction from the boundary edges at each vertex. It fills gaps from neighbours, and
            /// those results replace the centroid directions.
            /// </summary>
            internal void BuildLocalExtrudeInfo()
            {
                SlimDX.Vector3 vCenter = SlimDX.Vector3.Zero;
                BaseComponent component = null;
                // Sums original positions to get the centroid. After the loop, component holds the
                // last vertex's component, which is later used to read current positions of
                // neighbours that are not extruded.
                foreach (Vertex vert in extrudedVertices)
                {
                    component = vert.component;
                    Vector3 pos = (Vector3)vertex_originalPostion_table[vert];
                    vCenter = vCenter + pos;
                }
                vCenter = vCenter / extrudedVertices.Count;
                // Each entry is the unit vector from a vertex toward the centroid. For example,
                // vertices at (0,0,0) and (2,0,0) have centroid (1,0,0) and give (1,0,0) and
                // (−1,0,0).
                centerDirs = new ArrayList();
                foreach (Vertex vert in extrudedVertices)
                {
                    Vector3 pos = (Vector3)vertex_originalPostion_table[vert];
                    Vector3 dif = vCenter - pos;
                    centerDirs.Add(My3DUtil.NormalizeVector3(dif));
                }
                Vector3 centerNormal = Vector3.Zero;
                if (normalsV != null)
                {
                    foreach (Vector3 nml in normalsV)
                    {
                        centerNormal = centerNormal + nml;
                    }
                    centerNormal = My3DUtil.NormalizeVector3(centerNormal);
                    aveNormal = Vector3.Zero;
                    // Sums the cross product of each centroid direction with the previous one,
                    // wrapping from last to first. Each term is flipped to agree with the running
                    // sum, so the first term sets the orientation. This only happens when normalsV
                    // exists.
                    for (int i = 0; i < centerDirs.Count; i++)
                    {
                        SlimDX.Vector3 thisDir = (SlimDX.Vector3)centerDirs[i];
                        SlimDX.Vector3 nextDir = (SlimDX.Vector3)centerDirs[(i + 1) % centerDirs.Count];
                        SlimDX.Vector3 dirZ = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(nextDir, thisDir));
                        if (Vector3.Dot(dirZ, aveNormal) < 0)
                        {
                            dirZ = -dirZ;
                        }
                        aveNormal += dirZ;
                    }
                }
                // Flips aveNormal to the same side as the summed segment normals. With no
                // normalsV, centerNormal stays zero, the dot product is zero and no flip happens.
                aveNormal = My3DUtil.NormalizeVector3(aveNormal);
                if (Vector3.Dot(aveNormal, centerNormal) < 0)
                {
                    aveNormal = -aveNormal;
                }
                if (extrudedVertices.Count > 2 && normalsV != null && normalsH != null)
                {
                    ArrayList vertexExtrudeNormals = new ArrayList();
                    ArrayList ar_ReferenceVectors = new ArrayList();
                    // cos(1°) is about 0.99985. Edge pairs whose angle is within 1° of 0° or 180°
                    // are treated as straight, and a reference vector is stored instead of a
                    // direction.
                    float limitDotForCosDivisionOfSin = (float)Math.Cos(Geometry.DegreeToRadian(1));
                    for (int i = 0; i < extrudedVertices.Count; i++)
                    {
                        // For an open group, the visit order is 1, 2, …, n−1, then 0. For n = 4
                        // the order is 1, 2, 3, 0. Vertex 3 then uses the last stored result,
                        // which is vertex 2's, and vertex 0 uses entry 0, which is vertex 1's.
                        // Vertex 0's result is inserted at the front, so the list lines up with
                        // extrudedVertices again.
                        int vertIndexInArray = i;
                        if (!closed)
                        {
                            vertIndexInArray = (i + 1) % extrudedVertices.Count;
                        }
                        SlimDX.Vector3 dir = SlimDX.Vector3.Zero;
                        ReferenceVector3 refV = null;
                        Vertex vert = (Vertex)extrudedVertices[vertIndexInArray];



                        ArrayList edgesLinkAssignedExtrudedVert = new ArrayList();
                        ArrayList edgesLinkMissAssignedExtrudedVert = new ArrayList();
                        Edge edge1 = null;
                        Edge edge2 = null;
                        // Collects boundary edges at the vertex (those missing a polygon on one
                        // side), split by whether they are among the extruded edges.
                        foreach (Edge edge in vert.GetEdgeArray())
                        {
                            if (edge.GetPolyA() == null || edge.GetPolyB() == null)
                            {
                                if (extrudedEdges.Contains(edge))
                                {
                                    edgesLinkAssignedExtrudedVert.Add(edge);
                                }
                                else
                                {
                                    edgesLinkMissAssignedExtrudedVert.Add(edge);
                                }
                            }
                        }

                        // Prefers two extruded edges. With none, it uses two other boundary edges.
                        // With exactly one, it pairs it with a non-extruded one. If no pair is
                        // found, dir stays zero for this vertex.
                        if (edgesLinkAssignedExtrudedVert.Count > 1)
                        {
                            edge1 = (Edge)edgesLinkAssignedExtrudedVert[0];
                            edge2 = (Edge)edgesLinkAssignedExtrudedVert[1];
                        }
                        else if (edgesLinkAssignedExtrudedVert.Count == 0)
                        {
                            if (edgesLinkMissAssignedExtrudedVert.Count > 1)
                            {
                                edge1 = (Edge)edgesLinkMissAssignedExtrudedVert[0];
                                edge2 = (Edge)edgesLinkMissAssignedExtrudedVert[1];
                            }
                        }
                        else if (edgesLinkAssignedExtrudedVert.Count == 1 && edgesLinkMissAssignedExtrudedVert.Count > 0)
                        {
                            edge1 = (Edge)edgesLinkAssignedExtrudedVert[0];
                            edge2 = (Edge)edgesLinkMissAssignedExtrudedVert[0];
                        }
                        if (edge1 != null && edge2 != null)
                        {
                            SlimDX.Vector3 normalV;
                            SlimDX.Vector3 normalH;
                            // Open start vertex: it uses the first segment's normals. With one
                            // extruded edge, it takes the neighbour's direction n and the incision
                            // edge a and forms (a×n)×a, which equals n(a·a) − a(a·n). That is n
                            // with its component along the edge removed. The edge direction is
                            // also kept as the reference.
                            if (vertIndexInArray == 0 && !closed)
                            {
                                normalV = (Vector3)normalsV[vertIndexInArray];
                                normalH = (Vector3)normalsH[vertIndexInArray];
                                if (edgesLinkAssignedExtrudedVert.Count == 1)
                                {
                                    SlimDX.Vector3 vert2ToVert3Normal = (Vector3)vertexExtrudeNormals[0];
                                    BaseVertex incisionVert;
                                    if (edgesLinkAssignedExtrudedVert.Contains(edge1))
                                    {
                                        incisionVert = edge1.GetVertA() != vert ? edge1.GetVertA() : edge1.GetVertB();
                                    }
                                    else
                                    {
                                        incisionVert = edge2.GetVertA() != vert ? edge2.GetVertA() : edge2.GetVertB();
                                    }
                                    if (this.vertex_originalPostion_table[incisionVert] != null)
                                    {
                                        SlimDX.Vector3 incisionDir = (Vector3)this.vertex_originalPostion_table[vert] - (Vector3)this.vertex_originalPostion_table[incisionVert];
                                        dir = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(SlimDX.Vector3.Cross(incisionDir, vert2ToVert3Normal), incisionDir));
                                        refV = new ReferenceVector3(My3DUtil.NormalizeVector3(incisionDir));
                                    }
                                }
                            }
                            else if (vertIndexInArray == extrudedVertices.Count - 1 && !closed)
                            {
                                // Open end vertex: it mirrors the start case, using the previous
                                // segment's normals and the direction already computed for the
                                // vertex before it.
                                normalV = (Vector3)normalsV[(normalsV.Count + vertIndexInArray - 1) % normalsV.Count];
                                normalH = (Vector3)normalsH[(normalsH.Count + vertIndexInArray - 1) % normalsH.Count];
                                if (edgesLinkAssignedExtrudedVert.Count == 1)
                                {
                                    SlimDX.Vector3 preVertToEndVertNormal = (Vector3)vertexExtrudeNormals[vertexExtrudeNormals.Count - 1];
                                    BaseVertex incisionVert;
                                    if (edgesLinkAssignedExtrudedVert.Contains(edge1))
                                    {
                                        incisionVert = edge1.GetVertA() != vert ? edge1.GetVertA() : edge1.GetVertB();
                                    }
                                    else
                                    {
                                        incisionVert = edge2.GetVertA() != vert ? edge2.GetVertA() : edge2.GetVertB();
                                    }
                                    if (this.vertex_originalPostion_table[incisionVert] != null)
                                    {
                                        SlimDX.Vector3 incisionDir = (Vector3)this.vertex_originalPostion_table[vert] - (Vector3)this.vertex_originalPostion_table[incisionVert];
                                        dir = My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(SlimDX.Vector3.Cross(incisionDir, preVertToEndVertNormal), incisionDir));
                                        refV = new ReferenceVector3(My3DUtil.NormalizeVector3(incisionDir));
                                    }
                                }
                            }
                            else
                            {
                                // Interior vertex: the normals of the two adjoining segments are
                                // summed. With two extruded edges, the direction is the bisector
                                // of the two edge directions, scaled by 1/sin(half the angle) so
                                // the offset stays the same distance from both edges.
                                normalV = (Vector3)normalsV[vertIndexInArray] + (Vector3)normalsV[(normalsV.Count + vertIndexInArray - 1) % normalsV.Count];
                                normalH = (Vector3)normalsH[vertIndexInArray] + (Vector3)normalsH[(normalsH.Count + vertIndexInArray - 1) % normalsV.Count];
                                if (edgesLinkAssignedExtrudedVert.Count == 2)
                                {
                                    BaseVertex inciVertA = edge1.GetVertA() != vert ? edge1.GetVertA() : edge1.GetVertB();
                                    BaseVertex inciVertB = edge2.GetVertA() != vert ? edge2.GetVertA() : edge2.GetVertB();
                                    SlimDX.Vector3 vertPos = (Vector3)this.vertex_originalPostion_table[vert];
                                    SlimDX.Vector3 inciA;
                                    // A neighbour without a recorded original position is read
                                    // from the component's current geometry.
                                    if (this.vertex_originalPostion_table[inciVertA] != null)
                                    {
                                        inciA = (Vector3)this.vertex_originalPostion_table[inciVertA];
                                    }
                                    else
                                    {
                                        inciA = component.ar_VertexGeometryInfos[inciVertA.vertexIndexInArray].vPos_XXX;
                                    }
                                    SlimDX.Vector3 inciB;
                                    if (this.vertex_originalPostion_table[inciVertB] != null)
                                    {
                                        inciB = (Vector3)this.vertex_originalPostion_table[inciVertB];
                                    }
                                    else
                                    {
                                        inciB = component.ar_VertexGeometryInfos[inciVertB.vertexIndexInArray].vPos_XXX;
                                    }
                                    SlimDX.Vector3 incDirA = My3DUtil.NormalizeVector3(inciA - vertPos);
                                    SlimDX.Vector3 incDirB = My3DUtil.NormalizeVector3(inciB - vertPos);
                                    float angleBetween = My3DUtil.GetAngleBetweenTwoVectors(incDirA, incDirB);

                                    float absCosValue = (float)Math.Abs(Math.Cos(angleBetween));
                                    if (absCosValue < limitDotForCosDivisionOfSin)
                                    {
                                        // For a 90° corner the scale is 1/sin 45°, about 1.414. A
                                        // NaN or infinite result becomes 0, and the scale is
                                        // capped at 100 for very sharp corners.
                                        float sinValue = 1 / (float)Math.Sin(0.5f * angleBetween);
                                        if (float.IsNaN(sinValue) || float.IsInfinity(sinValue))
                                        {
                                            sinValue = 0;
                                        }
                                        sinValue = Math.Min(100, sinValue);
                                        dir = sinValue * My3DUtil.NormalizeVector3(incDirA + incDirB);
                                    }
                                    else
                                    {
                                        // The edges are nearly straight, so the direction is left
                                        // zero. The normalized difference of the edge directions
                                        // is stored as the reference, and the propagation below
                                        // fills this vertex in from its neighbours.
                                        refV = new ReferenceVector3(My3DUtil.NormalizeVector3(incDirA - incDirB));
                                    }
                                }
                            }
                            // normalV and the negated normalH are compared, and whichever has the
                            // larger absolute dot product with dir is picked. dir is then turned
                            // to point against it. A zero dir gives equal dots, picks normalH and
                            // is not flipped.
                            normalH = -normalH;
                            SlimDX.Vector3 normal;
                            if (Math.Abs(Vector3.Dot(dir, normalV)) > Math.Abs(Vector3.Dot(dir, normalH)))
                            {
                                normal = normalV;
                            }
                            else
                            {
                                normal = normalH;
                            }
                            if (Vector3.Dot(dir, normal) > 0)
                            {
                                dir = -dir;
                            }
                        }
                        if (vertIndexInArray == 0 && !closed)
                        {
                            vertexExtrudeNormals.Insert(0, dir);
                            ar_ReferenceVectors.Insert(0, refV);
                        }
                        else
                        {
                            vertexExtrudeNormals.Add(dir);
                            ar_ReferenceVectors.Add(refV);
                        }
                    }
                    // If every direction is nonzero, they replace centerDirs. If all are zero, the
                    // centroid directions stay. A mix goes to propagation.
                    bool hasDir = false;
                    bool hasNoDir = false;
                    foreach (SlimDX.Vector3 v in vertexExtrudeNormals)
                    {
                        if (v != SlimDX.Vector3.Zero)
                        {
                            hasDir = true;
                        }
                        else
                        {
                            hasNoDir = true;
                        }
                    }
                    if (hasDir)
                    {
                        if (!hasNoDir)
                        {
                            centerDirs.Clear();
                            foreach (SlimDX.Vector3 v in vertexExtrudeNormals)
                            {
                                centerDirs.Add(v);
                            }
                        }
                        else
                        {
                            bool[] directionSet = new bool[vertexExtrudeNormals.Count];
                            for (int i = 0; i < vertexExtrudeNormals.Count; i++)
                            {
                                if ((Vector3)vertexExtrudeNormals[i] != Vector3.Zero)
                                {
                                    directionSet[i] = true;
                                }
                            }
                            // Each pass gathers the unset neighbours of set entries, wrapping
                            // around only for closed groups. It computes them from values set
                            // before the pass, then marks them set even if they have no reference.
                            // Every pass marks at least one new index or stops, so the loop ends.
                            while (true)
                            {
                                ArrayList needCalculateIndices = new ArrayList();
                                for (int i = 0; i < vertexExtrudeNormals.Count; i++)
                                {
                                    if (directionSet[i])
                                    {
                                        int preIndex = i - 1;
                                        int nextIndex = i + 1;
                                        if (closed)
                                        {
                                            preIndex = (vertexExtrudeNormals.Count + preIndex) % vertexExtrudeNormals.Count;
                                            nextIndex = nextIndex % vertexExtrudeNormals.Count;
                                        }
                                        if (preIndex > -1 && !directionSet[preIndex] && !needCalculateIndices.Contains(preIndex))
                                        {
                                            needCalculateIndices.Add(preIndex);
                                        }
                                        if (nextIndex < vertexExtrudeNormals.Count && !directionSet[nextIndex] && !needCalculateIndices.Contains(nextIndex))
                                        {
                                            needCalculateIndices.Add(nextIndex);
                                        }
                                    }
                                }
                                if (needCalculateIndices.Count == 0)
                                {
                                    break;
                                }
                                foreach (int index in needCalculateIndices)
                                {
                                    ReferenceVector3 vInRef = (ReferenceVector3)ar_ReferenceVectors[index];
                                    if (vInRef != null)
                                    {
                                        int preIndex = index - 1;
                                        int nextIndex = index + 1;
                                        if (closed)
                                        {
                                            preIndex = (vertexExtrudeNormals.Count + preIndex) % vertexExtrudeNormals.Count;
                                            nextIndex = nextIndex % vertexExtrudeNormals.Count;
                                        }
                                        ReferenceVector3 refPre = null;
                                        ReferenceVector3 refNext = null;
                                        if (preIndex > -1 && directionSet[preIndex])
                                        {
                                            refPre = new ReferenceVector3((Vector3)vertexExtrudeNormals[preIndex]);
                                        }
                                        if (nextIndex < vertexExtrudeNormals.Count && directionSet[nextIndex])
                                        {
                                            refNext = new ReferenceVector3((Vector3)vertexExtrudeNormals[nextIndex]);
                                        }
                                        if (refPre != null)
                                        {
                                            // Removes from each neighbour's direction its
                                            // component along this vertex's reference vector. The
                                            // result lies perpendicular to it, and the two
                                            // projections are averaged when both neighbours exist.
                                            SlimDX.Vector3 proj = refPre.v - SlimDX.Vector3.Dot(refPre.v, vInRef.v) * vInRef.v;
                                            refPre.v = My3DUtil.NormalizeVector3(proj);
                                        }
                                        if (refNext != null)
                                        {
                                            SlimDX.Vector3 proj = refNext.v - SlimDX.Vector3.Dot(refNext.v, vInRef.v) * vInRef.v;
                                            refNext.v = My3DUtil.NormalizeVector3(proj);
                                        }
                                        if (refPre != null && refNext != null)
                                        {
                                            vertexExtrudeNormals[index] = My3DUtil.NormalizeVector3(refPre.v + refNext.v);
                                        }
                                        else if (refPre != null)
                                        {
                                            vertexExtrudeNormals[index] = My3DUtil.NormalizeVector3(refPre.v);
                                        }
                                        else if (refNext != null)
                                        {
                                            vertexExtrudeNormals[index] = My3DUtil.NormalizeVector3(refNext.v);
                                        }
                                    }
                                }
                                foreach (int index in needCalculateIndices)
                                {
                                    directionSet[index] = true;
                                }
                            }

                            centerDirs.Clear();
                            foreach (SlimDX.Vector3 v in vertexExtrudeNormals)
                            {
                                centerDirs.Add(v);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// keyCreated records whether ExtrudPreview made a temporary undo key. The style and value
        /// handlers do nothing without it, and CloseForm confirms or recovers only when it is set.
        /// </summary>
        protected class ExtrusionPreviewFormDerived : ExtrusionPreviewForm
        {
            ExtrudeEdgeOp operation;
            bool keyCreated = false;

            /// <summary>
            /// Runs the preview immediately under a wait cursor on both this form and the main
            /// form, then restores both cursors. While the form is open, it disables the direction,
            /// inset and style options and shows the extrude picture box. CloseForm reverses each
            /// of these.
            /// </summary>
            public ExtrusionPreviewFormDerived(ExtrudeEdgeOp operation, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm)
                : base("Edge Extrude Preview", graphicWindow, parentForm)
            {
                this.operation = operation;
                Cursor original = Cursor;
                Cursor m_original = operation.modelDesigner.mainForm.Cursor;
                Cursor = Cursors.WaitCursor;
                operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                keyCreated = this.operation.ExtrudPreview();
                Cursor = original;
                operation.modelDesigner.mainForm.Cursor = m_original;
                graphicWindow.UpdateAllViews();
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbCursorControlDir.Enabled = false;
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbInset.Enabled = false;
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.ptxExtrude.Visible = true;
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Enabled = false;
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Enabled = false;
            }
            /// <summary>
            /// An empty extrusion is always treated as cancelled. Cancelling rolls back to the
            /// temporary key if one exists. Otherwise the key is confirmed, redundant undo data is
            /// dropped and the extruded components are updated. The operation's flags and units are
            /// then reset and its reference to this form is cleared before closing.
            /// </summary>
            public override void CloseForm(bool cancel)
            {
                AbstractGraphicWindow.strTransformationValueDisplay = null;
                if (this.operation.EmptyExtrusion)
                {
                    cancel = true;
                }
                Cursor original = Cursor;
                Cursor m_original = operation.modelDesigner.mainForm.Cursor;
                Cursor = Cursors.WaitCursor;
                operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                if (keyCreated)
                {
                    // keyCreated is cleared first so a second close cannot confirm or roll back
                    // the same key again.
                    keyCreated = false;
                    if (cancel)
                    {
                        if (operation.modelDesigner.undoRedoManager.HasTemperaryRecord)
                        {
                            operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                        }
                    }
                    else
                    {
                        operation.modelDesigner.undoRedoManager.ConfirmTemperaryKey();
                        operation.modelDesigner.undoRedoManager.RemoveRedundantData();
                        operation.UpdateExtrudedComponents();
                    }
                }
                operation.extruded = false;
                operation.beveled = false;
                operation.extrudeGroupSorted = false;
                operation.extrudeUnits.Clear();
                operation.ConstraintExtrusionSegment();
                operation.modelDesigner.changeFlags.selectionChanged = true;
                Cursor = original;
                operation.modelDesigner.mainForm.Cursor = m_original;
                operation.extrudPreviewForm = null;
                Close();
                graphicWindow.UpdateAllViews();
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbCursorControlDir.Enabled = true;
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbInset.Enabled = true;
                this.operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.ptxExtrude.Visible = false;
                operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbFlatStyle.Enabled = true;
                operation.modelDesigner.mainForm.edgeModControl.extrudeEdgeCtrl.rdbShoulderStyle.Enabled = true;
            }
            /// <summary>
            /// A style change needs a full rebuild. It rolls back to the temporary key to undo the
            /// previous preview and then runs the preview again, which sets keyCreated from the new
            /// result.
            /// </summary>
            public void OnExtrudStyleChanged()
            {
                if (keyCreated)
                {
                    Cursor original = Cursor;
                    Cursor m_original = operation.modelDesigner.mainForm.Cursor;
                    Cursor = Cursors.WaitCursor;
                    operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                    this.operation.modelDesigner.undoRedoManager.RecoverFromTemperaryKey();
                    keyCreated = this.operation.ExtrudPreview();
                    Cursor = original;
                    operation.modelDesigner.mainForm.Cursor = m_original;
                    graphicWindow.UpdateAllViews();
                }
            }
            /// <summary>
            /// A value change skips the undo rollback. Each unit puts back its recorded positions,
            /// and the groups are then moved by the new amount. This depends on
            /// RecordVertexOriginalPositions having run for each unit.
            /// </summary>
            public void OnExtrudValueChanged(float amount)
            {
                if (keyCreated)
                {
                    Cursor original = Cursor;
                    Cursor m_original = operation.modelDesigner.mainForm.Cursor;
                    Cursor = Cursors.WaitCursor;
                    operation.modelDesigner.mainForm.Cursor = Cursors.WaitCursor;
                    foreach (ExtrudeUnit exUnit in operation.extrudeUnits)
                    {
                        exUnit.RestoreVertexOriginalPositions();
                    }
                    this.operation.MoveExtrudeGroup(false, amount, Vector3.Zero, true);
                    Cursor = original;
                    operation.modelDesigner.mainForm.Cursor = m_original;
                    graphicWindow.UpdateAllViews();
                }
            }
        }
    }
}
