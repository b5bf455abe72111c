/*
 * Holds the per-vertex, edge, edge-angle, face and polygon records that the UV unwrap operation
 * works on, plus a comparer that orders vertices by distance from a screen point. UVVertex reads
 * and writes its u and v straight into the owning component's attaching-group arrays, chosen by
 * its vag index, and converts them to and from screen positions given a texture origin and size.
 * Each UVEdge constructor registers the edge in both end vertices' lists, and the overlap tests
 * and loop walkers later traverse those lists. The loop walkers use
 * UVVertex.GetOrderedEdgesAndFaces to find the fan around a vertex. UVFace helpers compute area,
 * perimeter and winding from the same u and v values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SlimDX.Direct3D9;
using SlimDX;
using System.Collections;
using System.Windows.Forms;

namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapOp : BaseModelingOperation
    {
        #region Definitions
        private partial class UVVertex
        {
            /// <summary>
            /// For each ordered run of edges and polygons around the mesh vertex whose polygons are
            /// all selected, maps the mesh edges to this vertex's UV edges by their far end. It
            /// then walks consecutive edge pairs in screen space (pos): a near-zero angle between a
            /// pair returns true at once, and a near-180-degree pair is skipped. Otherwise the sign
            /// of the pair's 2D cross product must match the first sign seen; a change of sign
            /// means the fan folds over itself.
            /// </summary>
            static public bool HasOverlappingEdges_Old(UVVertex vert)
            {
                ArrayList edges;
                ArrayList polys;
                BaseVertex.GetOrderedEdgesAndPolys(vert.vertex, out edges, out polys);

                // edges and polys are read with the same index i, so each run's edge list and
                // polygon list pair up.
                for(int i = 0; i < edges.Count; i++)
                {
                    ArrayList curEdges = (ArrayList)edges[i];
                    ArrayList curPolys = (ArrayList)polys[i];

                    bool selectedOnly = true;
                    foreach (int ind in curPolys)
                    {
                        if (!vert.vertex.component.ar_Polys[ind].selected)
                        {
                            selectedOnly = false;
                            break;
                        }
                    }

                    if (selectedOnly)
                    {
                        ArrayList uvEdges = new ArrayList();
                        for (int j = 0; j < curEdges.Count; j++)
                        {
                            int ind = (int)curEdges[j];
                            BaseEdge edge = vert.vertex.component.ar_Edges[ind];
                            // Picks the end of the mesh edge that is not this vertex, so the UV
                            // edge can be found by its far end.
                            BaseVertex uvVert = (BaseEdge.GetVertA(edge) != vert.vertex) ? BaseEdge.GetVertA(edge) : BaseEdge.GetVertB(edge);

                            // uvEdge stays null when no UV edge ends at uvVert; it is still added
                            // so that uvEdges keeps the same positions as curEdges.
                            UVEdge uvEdge = null;
                            foreach (UVEdge uvEd in vert.uvEdges)
                            {
                                if(uvEd.vertA.vertex == uvVert || uvEd.vertB.vertex == uvVert)
                                {
                                    uvEdge = uvEd;
                                    break;
                                }
                            }
                            
                            uvEdges.Add(uvEdge);
                        }

                        Vector3 vPos = new Vector3((float)vert.pos.X, (float)vert.pos.Y, 0);
                        Vector3 cross = Vector3.Zero;
                        bool crossDetermined = false;

                        for (int j = 0; j < curEdges.Count; j++)
                        {
                            // A run with more edges than polygons is an open fan, for example 3
                            // edges around 2 polygons at a border. Its last edge has no polygon
                            // between it and the first edge, so the wrap-around pair is not
                            // tested. With equal counts, such as 4 and 4, the pair (3, 0) is
                            // tested.
                            if (j == curEdges.Count - 1 && curEdges.Count != curPolys.Count)
                            {
                                break;
                            }

                            UVEdge edgeA = (UVEdge)uvEdges[j];
                            UVEdge edgeB = (UVEdge)uvEdges[(j + 1) % curEdges.Count];

                            UVVertex vertA = (edgeA.vertA != vert) ? edgeA.vertA : edgeA.vertB;
                            UVVertex vertB = (edgeB.vertA != vert) ? edgeB.vertA : edgeB.vertB;

                            Vector3 vp1 = new Vector3((float)vertA.pos.X, (float)vertA.pos.Y, 0);
                            Vector3 vp2 = new Vector3((float)vertB.pos.X, (float)vertB.pos.Y, 0);
                            
                            // Both vectors lie in the z = 0 plane, so only the angle between the
                            // two UV directions matters here.
                            float angle = My3DUtil.GetAngleBetweenTwoVectors((vp1 - vPos), (vp2 - vPos));

                            // case 1. Same or opposite curEdges.
                            if ((float)Math.Cos(angle) > My3DUtil.SnapRangeAngleDot)
                            {
                                return true;
                            }
                            else if ((float)Math.Cos(angle) < -My3DUtil.SnapRangeAngleDot)
                            {
                                continue;
                            }
                            
                            // The inputs have z = 0, so the cross product is purely along z and
                            // its sign gives the turning direction from the first edge to the
                            // second.
                            Vector3 normal = Vector3.Cross(vp1 - vPos, vp2 - vPos);
                            if (!crossDetermined)
                            {
                                cross = normal;
                                crossDetermined = true;
                            }
                            else
                            {
                                // Two z-only vectors have a negative dot product exactly when
                                // their z signs differ, that is, when this pair turns the opposite
                                // way to the first one.
                                if (Vector3.Dot(normal, cross) < 0)
                                    return true;
                            }
                        }
                    }
                }

                return false;
            }

            /// <summary>
            /// Splits each ordered fan around the vertex into runs of consecutive qualifying faces.
            /// A face qualifies when it is selected, or always when selectedPolysOnly is false. For
            /// each run, it checks that every pair of neighbouring bounding edges turns the same
            /// way in u-v space. Any pair turning the opposite way returns true. The ordered fan
            /// data is cached on the vertex.
            /// </summary>
            static public bool HasOverlappingEdges(UVVertex vert, bool selectedPolysOnly)
            {
                // A vertex with no mesh vertex, or whose mesh vertex is no longer in its
                // component, is reported as not overlapping.
                if (vert == null || vert.vertex == null || !BaseVertex.ContainedInComponent(vert.vertex))
                    return false;

                // The cache is filled only when empty, and ResetInfoOnComponentModified clears it
                // so that the next call rebuilds it.
                if (vert.arOrderedEdges == null)
                    GetOrderedEdgesAndFaces(vert, out vert.arOrderedEdges, out vert.arOrderedFaces, out vert.arOrderedMeshAngles);

                ArrayList edges = vert.arOrderedEdges;
                ArrayList faces = vert.arOrderedFaces;

                // edgesPerFace and facesPerFace are parallel lists holding one entry per run: the
                // run's bounding edges and its faces.
                ArrayList edgesPerFace = new ArrayList();
                ArrayList facesPerFace = new ArrayList();

                for (int i = 0; i < faces.Count; i++)
                {
                    ArrayList curEdges = (ArrayList)edges[i];
                    ArrayList curFaces = (ArrayList)faces[i];

                    // curUVEdge collects the UVFace objects of the run in progress and
                    // curEdgesPerFace its edges; both are null while no run is open.
                    ArrayList curUVEdge = null;
                    ArrayList curEdgesPerFace = null;
                    // Adding face j also adds curEdges[j], so edge j is taken as the edge in front
                    // of face j in fan order.
                    for (int j = 0; j < curFaces.Count; j++)
                    {
                        UVFace uvFace = (UVFace)curFaces[j];
                        if ( uvFace.uvPoly.poly.selected || !selectedPolysOnly)
                        {
                            if(curUVEdge == null)
                            {
                                curUVEdge = new ArrayList();
                                curEdgesPerFace = new ArrayList();
                                edgesPerFace.Add(curEdgesPerFace);
                                facesPerFace.Add(curUVEdge);
                            }                            
                            curUVEdge.Add(uvFace);
                            curEdgesPerFace.Add(curEdges[j]);

                            // At the fan's last face, the edge after it closes the run; its index
                            // wraps to 0 when the edge and face counts are equal. It is skipped
                            // when it already opens the run. For example, with 4 selected faces
                            // and 4 edges, curEdges[0] is already first, so the run keeps 4 edges
                            // for 4 faces. With 3 faces and 4 edges, curEdges[3] is added, giving
                            // 4 edges for 3 faces.
                            if (j == curFaces.Count - 1 && curEdges[(j + 1) % curEdges.Count] != curEdgesPerFace[0])
                            {
                                curEdgesPerFace.Add(curEdges[(j + 1) % curEdges.Count]);
                            }
                        }
                        else
                        {
                            // A face that does not qualify ends the open run, and its leading edge
                            // becomes the run's closing edge unless it is the run's first edge.
                            if(curUVEdge != null)
                            {
                                if(curEdges[j] != curEdgesPerFace[0])
                                    curEdgesPerFace.Add(curEdges[j]);
                            }
                            curUVEdge = null;
                            curEdgesPerFace = null;
                        }                        
                    }                    
                }

                for (int i = 0; i < edgesPerFace.Count; i++)
                {
                    ArrayList curEdgesPerFace = (ArrayList)edgesPerFace[i];
                    ArrayList curFacesPerFace = (ArrayList)facesPerFace[i];

                    if (selectedPolysOnly)
                    {
                        bool selectedPoly = true;
                        foreach(UVFace uvFace in curFacesPerFace)
                        {
                            if(!uvFace.uvPoly.poly.selected)
                            {
                                selectedPoly = false;
                                break;
                            }
                        }
                        if (!selectedPoly)
                            continue;
                    }
                    
                    ArrayList uvEdges = curEdgesPerFace;

                    // Unlike the screen-space test above, this test works in u-v coordinates
                    // through vagu and vagv.
                    Vector3 vPos = new Vector3((float)vert.vagu, (float)vert.vagv, 0);
                    Vector3 cross = Vector3.Zero;
                    bool crossDetermined = false;

                    for (int j = 0; j < curEdgesPerFace.Count; j++)
                    {
                        // A run with one more edge than faces is open, so the pair that would wrap
                        // from its last edge back to its first is skipped; a run with equal counts
                        // is closed and checks that pair too.
                        if (j == curEdgesPerFace.Count - 1 && curEdgesPerFace.Count != curFacesPerFace.Count)
                        {
                            break;
                        }

                        UVEdge edgeA = (UVEdge)uvEdges[j];
                        UVEdge edgeB = (UVEdge)uvEdges[(j + 1) % curEdgesPerFace.Count];

                        UVVertex vertA = (edgeA.vertA != vert) ? edgeA.vertA : edgeA.vertB;
                        UVVertex vertB = (edgeB.vertA != vert) ? edgeB.vertA : edgeB.vertB;

                        Vector3 vp1 = new Vector3(vertA.vagu, vertA.vagv, 0);
                        Vector3 vp2 = new Vector3(vertB.vagu, vertB.vagv, 0);

                        // mid - vPos is half of (vp1 - vPos) + (vp2 - vPos), so crossing with it
                        // gives half of Cross(vp1 - vPos, vp2 - vPos) and the same turning sign.
                        Vector3 mid = (float)0.5 * (vp1 + vp2);

                        Vector3 normal = Vector3.Cross(vp1 - vPos, mid - vPos);

                        if (!crossDetermined)
                        {
                            cross = normal;
                            crossDetermined = true;
                        }
                        else
                        {
                            // A later pair whose normal points against the first pair's normal
                            // means the run's edges fold back over each other in u-v.
                            if (Vector3.Dot(normal, cross) < 0)
                                return true;
                        }
                    }
                }

                return false;
            }
            
            /// <summary>
            /// Side length in pixels of the small handle square drawn around pos; RectSizeB is the
            /// larger one.
            /// </summary>
            public static int RectSize = 4;
            public static int RectSizeB = 6;

            /// <summary>
            /// The UVEdge constructor fills uvEdges, or uvFakeEdges for edges built with isFakeEdge
            /// set.
            /// </summary>
            public ArrayList uvEdges = new ArrayList();
            public ArrayList uvFakeEdges = new ArrayList();
            public ArrayList uvFaces = new ArrayList();
            public ArrayList uvEdgeAngles = new ArrayList();
            public float relaxLength = float.NaN;
            /// <summary>
            /// vag 0 selects attachingGroup0 in the component; a value n above 0 selects
            /// attachingGroupsExtended[n - 1].
            /// </summary>
            public int vag
            {
                get
                {
                    return vagInternal;
                }
            }
          
            /// <summary>
            /// For group 0, the count comes from polysExtended when that array is present, and from
            /// smoothGroup0.numPolys otherwise; extended groups always use their polysExtended
            /// length.
            /// </summary>
            public int vagNumPolys
            {
                get
                {
                    if ( vagInternal == 0)
                    {
                        if (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended != null)
                        {
                            return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended.Length;
                        }
                        else
                        {
                            return vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.numPolys;
                        }
                    }
                    else
                    {
                        return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal - 1].polysExtended.Length;
                    }
                }
            }
            
            /// <summary>
            /// Group 0 passes both its smooth group and its attaching group by reference to
            /// GetPolyArray; extended groups pass only their attaching group.
            /// </summary>
            public BasePolygon[] vagPolys
            {
                get
                {
                    if (vagInternal == 0)
                    {
                        return VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0);
                    }
                    else
                    {
                        return VertexAttachingGroup.GetPolyArray(vertex.component, ref vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal - 1]);
                    }
                }
            }
            /// <summary>
            /// The getter reads u directly from the component's attaching-group storage, so every
            /// UVVertex sharing that group sees the same value. A vertex with no mesh vertex keeps
            /// its u in vagU_Dummy instead.
            /// </summary>
            public float vagu
            {
                get
                {
                    if (vertex == null)
                        return vagU_Dummy;

                    if (vagInternal == 0)
                    {
                        return (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u);
                    }
                    else
                    {
                        return (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal - 1].u);
                    }
                }
                set
                {
                    float val;
                    // NaN, infinity or a magnitude of 1e9 or more is stored as 0. For example, 2e9
                    // becomes 0, while -3.5 is kept.
                    if(!float.IsNaN(value) && !float.IsInfinity(value) && Math.Abs(value) < 1000000000)
                    {
                        val = value;
                    }
                    else
                    {
                        val = 0;
                    }

                    if (vertex == null)
                    {
                        vagU_Dummy = val;
                        return;
                    }

                    if (vagInternal == 0)
                    {
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = val;
                    }
                    else
                    {
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal - 1].u = val;
                    }
                }
            }
            /// <summary>
            /// Mirrors vagu for the v coordinate, with the same 0 fallback for invalid values and
            /// vagV_Dummy when there is no mesh vertex.
            /// </summary>
            public float vagv
            {
                get
                {
                    if (vertex == null)
                        return vagV_Dummy;

                    if (vagInternal == 0)
                    {
                        return (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v);
                    }
                    else
                    {
                        return (vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal - 1].v);
                    }
                }
                set
                {
                    float val;
                    if (!float.IsNaN(value) && !float.IsInfinity(value) && Math.Abs(value) < 1000000000)
                    {
                        val = value;
                    }
                    else
                    {
                        val = 0;
                    }

                    if (vertex == null)
                    {
                        vagV_Dummy = val;
                        return;
                    }

                    if (vagInternal == 0)
                    {
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = val;
                    }
                    else
                    {
                        vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal - 1].v = val;
                    }
                }
            }

            /// <summary>
            /// The square is centred on pos by integer halving: with pos (100, 50) and RectSize 4,
            /// the corner is (98, 48) and the size is 4 by 4.
            /// </summary>
            public Rectangle rect
            {
                get
                {
                    Point corner = new Point(pos.X - RectSize / 2, pos.Y - RectSize / 2);
                    Size size = new Size(RectSize, RectSize);
                    return new Rectangle(corner, size);
                }
            }

            /// <summary>
            /// Same as rect with RectSizeB: with pos (100, 50), the corner is (97, 47) and the size
            /// is 6 by 6.
            /// </summary>
            public Rectangle rectB
            {
                get
                {
                    Point corner = new Point(pos.X - RectSizeB / 2, pos.Y - RectSizeB / 2);
                    Size size = new Size(RectSizeB, RectSizeB);
                    return new Rectangle(corner, size);
                }
            }

            /// <summary>
            /// rect2 and rect2B both return bigRect, the hit area sized by the form's selection
            /// allowance.
            /// </summary>
            public Rectangle rect2
            {
                get
                {
                    return this.bigRect;
                }
            }

            public Rectangle rect2B
            {
                get
                {
                    return this.bigRect;
                }
            }

            /// <summary>
            /// A square of side 2 × SelectionAllowance centred on pos: with an allowance of 5 and
            /// pos (100, 50), the result is (95, 45, 10, 10).
            /// </summary>
            public Rectangle bigRect
            {
                get
                {
                    Point corner = new Point(pos.X - UVUnwrapForm.SelectionAllowance, pos.Y - UVUnwrapForm.SelectionAllowance);
                    Size size = new Size(2 * UVUnwrapForm.SelectionAllowance, 2 * UVUnwrapForm.SelectionAllowance);
                    return new Rectangle(corner, size);
                }
            }

            /// <summary>
            /// Stores vag as vagInternal, which selects the attaching group for all u and v access.
            /// The normal is averaged from the mesh vertex at construction time.
            /// </summary>
            public UVVertex(UVVertexHolder uvVertexHolder, Vertex vertex, int vag, bool onOpenMeshEdge)
            {
                this.vertex = vertex;
                this.vagInternal = vag;
                this.uvVertexHolder = uvVertexHolder;
                this.onOpenMeshEdge = onOpenMeshEdge;

                this.normal = BaseVertex.GetAverageNormal(vertex, false);
            }

            public bool isOnSeam { get; set; }

            /// <summary>
            /// pos rounds the pixel offset half away from zero: adding 0.5 × sign and then
            /// truncating toward zero. With txPt.X 10 and width 256, u 0.3 gives 76.8 + 0.5 → 77,
            /// so pos.X is 87; u -0.3 gives -77.3 → -77, so pos.X is -67. vPos keeps the unrounded
            /// value.
            /// </summary>
            public void ConvertUVValuesToPosition(System.Drawing.Point txPt, Size txSize)
            {
                pos = new System.Drawing.Point(txPt.X + (int)(vagu * txSize.Width + 0.5f * Math.Sign(vagu)),
                    txPt.Y + (int)(vagv * txSize.Height + 0.5f * Math.Sign(vagv)));

                vPos = new Vector2(txPt.X + vagu * txSize.Width,
                    txPt.Y + vagv * txSize.Height);
            }

            /// <summary>
            /// Inverts the mapping using vPos rather than the rounded pos, so a round trip loses no
            /// precision. A zero width or height gives an infinite or NaN result, which the setters
            /// store as 0.
            /// </summary>
            public void ConvertPositionToUVValues(Point txPt, Size txSize)
            {
                vagu = ((float)vPos.X - txPt.X) / txSize.Width;
                vagv = ((float)vPos.Y - txPt.Y) / txSize.Height;
            }

            /// <summary>
            /// Locks on this vertex, so concurrent calls add their moves together instead of
            /// overwriting one another; any other code touching vMove is covered only if it takes
            /// the same lock.
            /// </summary>
            public void AddMove(Vector2 moveValue)
            {
                lock (this)
                {
                    vMove = vMove + moveValue;
                }
            }

            /// <summary>
            /// Clears the cached ordered edge, face and angle lists, so that HasOverlappingEdges
            /// rebuilds them on its next call.
            /// </summary>
            public void ResetInfoOnComponentModified()
            {
                arOrderedEdges = null;
                arOrderedFaces = null;
                arOrderedMeshAngles = null;
                arOrderedUVAngles = null;
            }
        }

        /// <summary>
        /// Sorts vertices by squared screen distance from location, nearest first. Ties go to the
        /// vertex with fewer uvEdges. For example, with location (0, 0), vertices at (3, 4) and (5,
        /// 0) both score 25, so their edge counts decide the order.
        /// </summary>
        private class UVVertexSortClass : IComparer
        {
            private Point location;

            public UVVertexSortClass(Point location)
            {
                this.location = location;
            }

            #region IComparer Members

            public int Compare(object x, object y)
            {
                // A null on either side compares as equal rather than throwing.
                if (x == null || y == null)
                    return 0;

                UVVertex vertA = (UVVertex)x;
                UVVertex vertB = (UVVertex)y;

                int ptValA = (vertA.pos.X - location.X) * (vertA.pos.X - location.X) + (vertA.pos.Y - location.Y) * (vertA.pos.Y - location.Y);
                int ptValB = (vertB.pos.X - location.X) * (vertB.pos.X - location.X) + (vertB.pos.Y - location.Y) * (vertB.pos.Y - location.Y);

                if (ptValA == ptValB) // Sort by the number of uvEdges on the vertex.
                {
                    if (vertA.uvEdges.Count < vertB.uvEdges.Count)
                        return -1;
                    else if (vertB.uvEdges.Count < vertA.uvEdges.Count)
                        return 1;
                }
                else
                {
                    if (ptValA < ptValB)
                        return -1;
                    else if(ptValB < ptValA)
                        return 1;
                }

                return 0;
            }

            #endregion
        }

        private class UVEdge
        {
            /// <summary>
            /// Expects at least one edge, with the edges in chain order so that each shares a
            /// vertex with the next. For A-B, B-C, C-A: A is not on the second edge, so A is first.
            /// The walk then adds B and C, and the last step returns to A, so the result is [A, B,
            /// C] with isClosed true.
            /// </summary>
            public static void RetriveOrderedVertices(ArrayList edges, out ArrayList verts, out bool isClosed)
            {
                verts = new ArrayList();
                isClosed = false;

                UVEdge firstEdge = (UVEdge)edges[0];
                // A single edge yields both of its ends, and the chain is reported as open.
                if (edges.Count == 1)
                {
                    verts.Add(firstEdge.vertA);
                    verts.Add(firstEdge.vertB);
                    return;
                }

                UVEdge secondEdge = (UVEdge)edges[1];
                // The start is whichever end of the first edge is not shared with the second edge,
                // so the walk runs away from it.
                UVVertex firstVert = (firstEdge.vertA != secondEdge.vertA) && (firstEdge.vertA != secondEdge.vertB) ? firstEdge.vertA : firstEdge.vertB;
                UVVertex adjVert = (firstEdge.vertA != firstVert) ? firstEdge.vertA : firstEdge.vertB;

                verts.Add(firstVert);

                for (int i = 1; i < edges.Count; i++)
                {
                    verts.Add(adjVert);

                    UVEdge edge = (UVEdge)edges[i];
                    adjVert = (edge.vertA == adjVert) ? edge.vertB : edge.vertA;

                    if (i == edges.Count - 1)
                    {
                        if (adjVert != firstVert)
                            verts.Add(adjVert);
                        else
                            isClosed = true;
                    }
                }
            }

            /// <summary>
            /// Walks one way from vert across edge, at each new centre vertex taking the adjacent
            /// loop edge. It uses the border rule when the starting edge lacks a face on either
            /// side, and the quad rule otherwise. It stops with isClosed false when no edge
            /// continues the loop, or with isClosed true when it reaches an edge it already
            /// collected.
            /// </summary>
            public static ArrayList RetriveLoopEdges(UVVertex vert, UVEdge edge, out bool isClosed)
            {
                isClosed = false;

                ArrayList edges = new ArrayList();
                
                UVVertex vertParent = vert;
                UVVertex vertCenter = (edge.vertA != vert) ? edge.vertA : edge.vertB;
                // Whether to follow the border or the interior is decided once, from the starting
                // edge only.
                bool isEdgeLoopOpen = (edge.faceA == null || edge.faceB == null);

                UVEdge firstEdge = edge;

                while (true)
                {
                    edges.Add(firstEdge);
                    UVEdge adjLoopEdge;
                    if (isEdgeLoopOpen)
                    {
                        adjLoopEdge = GetAdjLoopEdge_Open(firstEdge, vertParent, vertCenter, true);
                    }
                    else
                    {
                        adjLoopEdge = GetAdjLoopEdge_Close(firstEdge, vertParent, vertCenter, true);
                    }

                    if (adjLoopEdge == null)
                    {
                        break;
                    }
                    else if(edges.Contains(adjLoopEdge))
                    {
                        isClosed = true;
                        break;
                    }
                    else
                    {
                        firstEdge = adjLoopEdge;
                        vertParent = vertCenter;
                        // The next centre vertex is the far end of the edge just taken, and the
                        // old centre becomes its parent.
                        vertCenter = (adjLoopEdge.vertA != vertCenter) ? adjLoopEdge.vertA : adjLoopEdge.vertB;
                    }
                }

                return edges;
            }

            /// <summary>
            /// Walks from edgeA in both directions, stopping a side early when it reaches edgeB.
            /// The first pass demands exact valence (3 border edges, or 4 interior ones). A second
            /// pass relaxes this to a unique border edge, or to the interior edge within 30 degrees
            /// of straight ahead. The result is the shorter side that reaches edgeB, or the union
            /// of both sides when neither reaches it.
            /// </summary>
            public static ArrayList RetriveLoopEdges(UVEdge edgeA, UVEdge edgeB)
            {
                // Asking for the loop between an edge and itself gives null.
                if (edgeA == edgeB)
                    return null;

                // When the edges lie in different islands, edgeB is dropped, and the result
                // becomes the loop through edgeA alone.
                if(edgeB != null && edgeA.island != null && edgeB.island != null && edgeA.island != edgeB.island )
                {
                    edgeB = null;
                }

                ArrayList determinedEdges = null;

                bool isOpen = false;
                if (edgeA.faceA == null || edgeA.faceB == null)
                {
                    isOpen = true;
                }
                                
                // must3Edges applies only to border walks; interior walks use the pass index
                // instead, so both are strict on the first pass and relaxed on the second.
                bool must3Edges = true;

                for (int j = 0; j < 2; j++)
                {
                    ArrayList edgesA = new ArrayList();
                    ArrayList edgesB = new ArrayList();
                    
                    for (int i = 0; i < 2; i++)
                    {
                        ArrayList edges = (i == 0) ? edgesA : edgesB;
                        // Side i = 0 walks out through vertB and side i = 1 through vertA, each
                        // starting at edgeA itself.
                        UVVertex parentVert = (i == 0) ? edgeA.vertA : edgeA.vertB;
                        UVVertex centerVert = (i == 0) ? edgeA.vertB : edgeA.vertA;
                        UVEdge firstEdge = edgeA;

                        while (true)
                        {
                            edges.Add(firstEdge);

                            UVEdge adjLoopEdge;
                            if (isOpen)
                            {
                                adjLoopEdge = GetAdjLoopEdge_Open(firstEdge, parentVert, centerVert, must3Edges);
                            }
                            else
                            {
                                adjLoopEdge = GetAdjLoopEdge_Close(firstEdge, parentVert, centerVert, (j == 0));
                            }

                            // A side ends at a dead end, or when the loop comes back to an edge it
                            // already holds.
                            if (adjLoopEdge == null || edges.Contains(adjLoopEdge))
                                break;

                            if (adjLoopEdge == edgeB)
                            {
                                edges.Add(adjLoopEdge);
                                break;
                            }
                            else
                            {
                                firstEdge = adjLoopEdge;
                                parentVert = centerVert;
                                centerVert = (adjLoopEdge.vertA != centerVert) ? adjLoopEdge.vertA : adjLoopEdge.vertB;
                            }
                        }

                    }
                    
                    // Both sides reaching edgeB happens on a closed loop, and the shorter way
                    // round is kept.
                    if (edgesA.Contains(edgeB) || edgesB.Contains(edgeB))
                    {
                        if (edgesA.Contains(edgeB) && edgesB.Contains(edgeB))
                            determinedEdges = (edgesA.Count < edgesB.Count) ? edgesA : edgesB;
                        else if(edgesA.Contains(edgeB))
                        {
                            determinedEdges = edgesA;
                        }
                        else if(edgesB.Contains(edgeB))
                        {
                            determinedEdges = edgesB;
                        }
                    }
                    else if(edgesA.Count > 0 && edgesB.Count > 0)
                    {
                        // Both sides start with edgeA, so the union adds it only once.
                        determinedEdges = new ArrayList();
                        foreach (UVEdge edge1 in edgesA)
                            determinedEdges.Add(edge1);
                        foreach (UVEdge edge1 in edgesB)
                        {
                            if(!determinedEdges.Contains(edge1))
                                determinedEdges.Add(edge1);
                        }
                    }

                    // A result is accepted when it has more than one edge and, if edgeB was given,
                    // contains edgeB. A closed walk without edgeB is accepted after the first pass
                    // whatever it found. Otherwise the loop repeats with relaxed rules, and
                    // whatever the second pass determines is returned.
                    if (isOpen)
                    {
                        if (edgeB == null && determinedEdges != null && determinedEdges.Count > 1)
                            break;

                        else if (edgeB != null && determinedEdges != null && determinedEdges.Count > 1 && determinedEdges.Contains(edgeB))
                            break;
                    }
                    else
                    {
                        if (edgeB == null)
                            break;

                        else if (edgeB != null && determinedEdges != null && determinedEdges.Count > 1 && determinedEdges.Contains(edgeB))
                            break;
                    }

                    must3Edges = false;
                }

                return determinedEdges;
            }

            /// <summary>
            /// Finds the next border edge at vertC and considers only polygon edges. It answers
            /// only when vertC's ordered fan forms a single run. In strict mode it needs exactly 3
            /// polygon edges at vertC and returns the first other border edge. In relaxed mode it
            /// returns the other border edge only when there is exactly one.
            /// </summary>
            private static UVEdge GetAdjLoopEdge_Open(UVEdge edge, UVVertex vertP, UVVertex vertC, bool must3Edges)
            {
                ArrayList edges, polys, angles;
                UVVertex.GetOrderedEdgesAndFaces(vertC, out edges, out polys, out angles);

                // More than one run around vertC means the fan is split there, so the loop ends
                // with null.
                if (edges.Count == 1)
                {
                    ArrayList e = (ArrayList)edges[0];
                    ArrayList curEdges = new ArrayList();
                    foreach(UVEdge ed in e)
                    {
                        if (ed.isPolygonEdge)
                            curEdges.Add(ed);
                    }

                    if (must3Edges)
                    {
                        if (curEdges.Count == 3)
                        {
                            foreach (UVEdge candidate in curEdges)
                            {
                                if (candidate != edge)
                                {
                                    if (candidate.faceA == null || candidate.faceB == null)
                                        return candidate;
                                }
                            }
                        }
                    }
                    else
                    {
                        UVEdge candidate = null;
                        foreach (UVEdge ed in curEdges)
                        {
                            if (ed != edge)
                            {
                                if (ed.faceA == null || ed.faceB == null)
                                {
                                    if(candidate == null)
                                    {
                                        candidate = ed;
                                    }
                                    else
                                    {
                                        // A second border candidate makes the continuation
                                        // ambiguous, so no edge is returned.
                                        return null;
                                    }
                                }
                            }
                        }
                        return candidate;
                    }
                }

                return null;
            }

            /// <summary>
            /// Finds the next interior loop edge at vertC. It answers only when vertC's fan is a
            /// single run and no edge at vertC lies on a border. The strict mode requires exactly 4
            /// polygon edges and returns the opposite one. The relaxed mode picks the edge that
            /// best continues the direction from vP to vC.
            /// </summary>
            private static UVEdge GetAdjLoopEdge_Close(UVEdge edge, UVVertex vertP, UVVertex vertC, bool must4Edges)
            {
                ArrayList edges, polys, angles;
                UVVertex.GetOrderedEdgesAndFaces(vertC, out edges, out polys, out angles);

                if (edges.Count == 1)
                {
                    ArrayList e = (ArrayList)edges[0];
                    // Despite its name, closedNeighbor is set when some edge at vertC lacks a
                    // face, and that ends the interior walk.
                    bool closedNeighbor = false;
                    foreach (UVEdge ed in e)
                    {
                        if (ed.faceA == null || ed.faceB == null)
                        {
                            closedNeighbor = true;
                            break;
                        }
                    }

                    if (!closedNeighbor)
                    {
                        ArrayList curEdges = new ArrayList();
                        foreach(UVEdge ed in e)
                        {
                            if (ed.isPolygonEdge)
                                curEdges.Add(ed);
                        }

                        if (must4Edges)
                        {
                            if (curEdges.Count == 4)
                            {
                                for (int i = 0; i < curEdges.Count; i++)
                                {
                                    if ((UVEdge)curEdges[i] == edge)
                                    {
                                        // curEdges keeps the fan order, so two places along is the
                                        // opposite edge: an edge at index 1 yields index 3, and
                                        // one at index 3 yields index 1.
                                        return (UVEdge)curEdges[(i + 2) % 4];
                                    }
                                }
                            }
                        }
                        else
                        {
                            Vector2 vP = new Vector2(vertP.vagu, vertP.vagv);
                            Vector2 vC = new Vector2(vertC.vagu, vertC.vagv);
                            Vector2 dir = My3DUtil.NormalizeVector2(vC - vP);

                            // Only edges whose direction from vertC has a cosine above cos 30° ≈
                            // 0.866 with dir qualify, and the best one wins. With vP (0, 0) and vC
                            // (1, 0), an edge to (2, 0.2) scores about 0.98 and is taken, while an
                            // edge to (1, 1) scores 0 and is rejected.
                            float cosVal = (float)Math.Cos(Geometry.DegreeToRadian(30));
                            float maxVal = cosVal;
                            UVEdge candidate = null;
                            for (int i = 0; i < curEdges.Count; i++)
                            {
                                UVEdge ed = (UVEdge)curEdges[i];
                                if (ed != edge)
                                {
                                    UVVertex vertA = (ed.vertA != vertC) ? ed.vertA : ed.vertB;
                                    float curVal = Vector2.Dot(My3DUtil.NormalizeVector2(new Vector2(vertA.vagu, vertA.vagv) - vC), dir);
                                    if(maxVal < curVal)
                                    {
                                        maxVal = curVal;
                                        candidate = ed;
                                    }
                                }
                            }
                            return candidate;
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// In a 4-edge polygon, returns the outer edge that shares neither vertex with edge. It
            /// returns null when the polygon does not have exactly 4 outer edges or edge is not
            /// among them.
            /// </summary>
            public static UVEdge GetQuadOpositeEdge(UVEdge edge, UVPoly poly)
            {
                if (poly.outerEdges.Length == 4)
                {
                    for (int i = 0; i < poly.outerEdges.Length; i++)
                    {
                        if (poly.outerEdges[i] == edge)
                        {
                            foreach (UVEdge ed in poly.outerEdges)
                            {
                                if (ed != edge && ed.vertA != edge.vertA && ed.vertB != edge.vertA && ed.vertA != edge.vertB && ed.vertB != edge.vertB)
                                    return ed;
                            }
                        }
                    }
                }

                return null;
            }

            /// <summary>
            /// Builds an ordinary, non-fake edge.
            /// </summary>
            public UVEdge(UVVertex vertA, UVVertex vertB, bool isPolygonEdge)
                : this(vertA, vertB, isPolygonEdge, false)
            {
            }

            /// <summary>
            /// Registers the new edge in both end vertices' lists, so constructing a second edge
            /// for the same pair leaves two entries. Both ends need a mesh vertex, because
            /// lengthInMesh is the 3D distance between their vPos_XXX positions in the component
            /// geometry.
            /// </summary>
            public UVEdge(UVVertex vertA, UVVertex vertB, bool isPolygonEdge, bool isFakeEdge)
            {
                this.vertA = vertA;
                this.vertB = vertB;
                this.isPolygonEdge = isPolygonEdge;

                if (isFakeEdge)
                {
                    this.vertA.uvFakeEdges.Add(this);
                    this.vertB.uvFakeEdges.Add(this);
                }
                else
                {
                    this.vertA.uvEdges.Add(this);
                    this.vertB.uvEdges.Add(this);
                }

                this.lengthInMesh = (this.vertA.vertex.component.ar_VertexGeometryInfos[this.vertA.vertex.vertexIndexInArray].vPos_XXX -
                    this.vertB.vertex.component.ar_VertexGeometryInfos[this.vertB.vertex.vertexIndexInArray].vPos_XXX).Length();
            }

            public UVIsland island;
            public UVVertex vertA;
            public UVVertex vertB;
            /// <summary>
            /// A null faceA or faceB marks a border edge, which the loop walkers follow by the
            /// border rule instead of the interior rule.
            /// </summary>
            public UVFace faceA;
            public UVFace faceB;
            public bool selected;
            public bool isPolygonEdge;
            public BaseEdge polyEdge;
            public float lengthInMesh;
            public float lengthUV;
            public Vector2 uvDir;
            public bool generalFlag;
            public bool drawFlag;
        }

        /// <summary>
        /// Holds, for one edge at one vertex, two parallel slots: an adjacent edge, the angle to
        /// it, and whether that slot is valid.
        /// </summary>
        private class UVEdgeAngle
        {
            public UVVertex vertex;
            public UVEdge edge;
            public float edgeTexturePlaneLength;
            public UVEdge[] adjEdges = new UVEdge[2];
            public float[] edgeAngles = new float[2];
            public bool[] isValids = new bool[2];
        }
        
        private class UVFace
        {
            /// <summary>
            /// Uses the first three vertices and computes 0.5 × |AB| × |AC| × sin of the angle
            /// between them. For example, (0, 0), (1, 0) and (0, 1) give 0.5 × 1 × 1 × sin 90° =
            /// 0.5.
            /// </summary>
            public static float GetFaceArea(UVFace f)
            {
                float area = 0;
                UVVertex vertA = f.vertices[0];
                Vector2 vA = new Vector2(vertA.vagu, vertA.vagv);
                UVVertex vertB = f.vertices[1];
                Vector2 vB = new Vector2(vertB.vagu, vertB.vagv);
                UVVertex vertC = f.vertices[2];
                Vector2 vC = new Vector2(vertC.vagu, vertC.vagv);

                Vector2 edgeA = vB - vA;
                Vector2 edgeB = vC - vA;
                Vector2 edgeC = vC - vA;

                float angle = My3DUtil.GetAngleBetweenTwoVectors(My3DUtil.NormalizeVector2(edgeA), My3DUtil.NormalizeVector2(edgeB));
                area = (float)(0.5 * edgeA.Length() * edgeB.Length() * Math.Sin(angle));

                return area;
            }

            /// <summary>
            /// Sums the normalized cross products of consecutive vertices about the centroid, so
            /// each edge counts equally whatever its length. A negative z total means the vertices
            /// mostly turn clockwise in the u-v plane. For example, (0, 0), (1, 0), (0, 1) turns
            /// counter-clockwise, gives a positive z and returns false.
            /// </summary>
            public static bool Flipped(UVFace p)
            {
                Vector3 center = Vector3.Zero;
                for (int i = 0; i < p.vertices.Length; i++)
                {
                    UVVertex vagVert = p.vertices[i];
                    center += new Vector3(vagVert.vagu, vagVert.vagv, 0);
                }
                center /= p.vertices.Length;

                Vector3 sum = Vector3.Zero;
                for (int i = 0; i < p.vertices.Length; i++)
                {
                    UVVertex vagVert1 = p.vertices[i];
                    UVVertex vagVert2 = p.vertices[(i + 1) % p.vertices.Length];
                    Vector3 cross = Vector3.Cross(new Vector3(vagVert1.vagu, vagVert1.vagv, 0) - center, new Vector3(vagVert2.vagu, vagVert2.vagv, 0) - center);
                    sum += My3DUtil.NormalizeVector3(cross);
                }

                if (sum.Z < 0)
                    return true;
                else
                    return false;
            }

            public UVFace(UVPoly uvPoly)
            {
                this.uvPoly = uvPoly;
            }

            public void ComputeEdgeLength()
            {

            }

            /// <summary>
            /// Computes the u-v side lengths A-B, B-C and C-A, with their sum as the perimeter: (0,
            /// 0), (1, 0), (0, 1) gives 1, about 1.414 and 1, so the total is about 3.414.
            /// </summary>
            internal void ComputeLength(out float[] uvLengths, out float uvLength)
            {
                uvLengths = new float[3];

                Vector2 vertA = new Vector2(vertices[0].vagu, vertices[0].vagv);
                Vector2 vertB = new Vector2(vertices[1].vagu, vertices[1].vagv);
                Vector2 vertC = new Vector2(vertices[2].vagu, vertices[2].vagv);

                uvLengths[0] = (vertA - vertB).Length();
                uvLengths[1] = (vertB - vertC).Length();
                uvLengths[2] = (vertC - vertA).Length();

                uvLength = (uvLengths[0] + uvLengths[1] + uvLengths[2]);

            }

            public UVPoly uvPoly;
            /// <summary>
            /// Faces are fixed at three vertices and three edges, and the area, length and overlap
            /// code reads indices 0 to 2.
            /// </summary>
            public UVVertex[] vertices = new UVVertex[3];
            public UVEdge[] edges = new UVEdge[3];
            public float relaxLength = float.NaN;
            public float[] uvLengths = new float[3];

            public float[] uvLengths2 = new float[3];
            public float uvLength;
            public float uvLength2;
            public bool generalFlag;

            public bool threadProcessFlag;
        }

        private partial class UVPoly
        {
            public Polygon poly;
            public int polyIndex;
            public ArrayList uvVertices;
            /// <summary>
            /// GetQuadOpositeEdge treats a polygon with exactly four outer edges as a quad.
            /// </summary>
            public UVEdge[] outerEdges;
            public bool[] onSeams;
            public bool onSymmetrySideA;

            public System.Drawing.Point[] pts;
            public System.Drawing.Drawing2D.GraphicsPath path;
            public bool selected;

            public bool generalFlag;
        }
        #endregion
    }
}
