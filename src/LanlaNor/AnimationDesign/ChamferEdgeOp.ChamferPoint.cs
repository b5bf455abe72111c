/*
 * Holds the per-vertex state of an edge chamfer and works out how each new vertex moves. A
 * ChamferPoint is built for one vertex and the one or two edges that meet at it. Its constructor
 * derives move directions, edge lengths, move limits, UV end points and smoothing and attaching
 * group flags. MoveDir, MoveDirA and MoveDirB then return those directions scaled by per-vertex
 * and per-edge weight tables, and UpdateVertexUVMoveInfo moves the UV bookkeeping onto the result
 * vertex once that vertex has group data. Inside ChamferUnit, EdgeInsertVertexInfo and
 * EdgeInsertVertex keep vertices at a fraction along an edge or along a sub-chain cut from a
 * vertex chain, and re-place them by linear interpolation.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using D3D9 = SlimDX.Direct3D9;


using LanlaNor;


namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {
               
        partial class ChamferPoint
        {
            /// <summary>
            /// The mesh vertex this point starts from. Its position, its vertex weight and its
            /// smooth and attaching group data are all read through it.
            /// </summary>
            public Vertex originalVertex = null;

            //there are 4 cases here
            //1) one vertex has more than one chamfer point (symmetry), if this vertex chamfers only by Edges not by Vertex coming from attached Polygons, each chamfer point will use the same VertexChamferInfo instance
            //2) This edge/vertex chamfers is by Polygon
            //3) if the vertex( one of the two edges A and B adjacent to vertex V) this chamfer point chamfers is NOT shared with another chamfer point this reference is used to store that info
            //4) if the vertex( one of the two edges A and B adjacent to vertex V) is shared with another chamfer point , this reference is used to store that info

            public ChamferEdgeOp.VertexChamferInfo vertexChamferInfo = null;


            /// <summary>
            /// Must not be null, because the constructor and GetChamferPointDisplayPosition
            /// dereference it. An edge whose component is null is not a real mesh edge, so its
            /// direction is taken from refDirB instead of from its end points.
            /// </summary>
            public Edge originalEdgeA = null;
            /// <summary>
            /// Null means the point lies on a single (border) edge; non-null means a closed corner
            /// between two edges. This test picks the branch in the constructor, the weighting
            /// methods and the display position.
            /// </summary>
            public Edge originalEdgeB = null;


            

            /// <summary>
            /// Passed in by the caller. It becomes moveDirA when edge A has no component and feeds
            /// ComputePolygonInsertVertMoveValue for closed points.
            /// </summary>
            public SlimDX.Vector3 refDirB = SlimDX.Vector3.Zero;

            public Edge dummyEdgeA = null;
            public Edge dummyEdgeB = null;
            public Edge cornerCutEdgeA = null;
            public Edge cornerCutAdjEdgeA = null;
            public Edge cornerCutEdgeB = null;
            public Edge cornerCutAdjEdgeB = null;
            //if either originalEdgeA ore originalEdgeB is sharrow (has only one Polygon), these are not used
            public Edge originalEdgeA_A_AdjEdge1 = null;
            /// <summary>
            /// Together with the field above, these are named by edge (A or B), by that edge's end
            /// (A is GetVertA, B is GetVertB) and by slot 1 or 2. They hold the two edges adjacent
            /// at that end, filled only for closed points and left null for an edge without
            /// component.
            /// </summary>
            public Edge originalEdgeA_A_AdjEdge2 = null;
            public Edge originalEdgeA_B_AdjEdge1 = null;
            public Edge originalEdgeA_B_AdjEdge2 = null;

            /// <summary>
            /// Same layout for edge B: its ends, each with two adjacent edges, as returned by
            /// BaseEdge.GetAdjEdges.
            /// </summary>
            public Edge originalEdgeB_A_AdjEdge1 = null;
            public Edge originalEdgeB_A_AdjEdge2 = null;
            public Edge originalEdgeB_B_AdjEdge1 = null;
            public Edge originalEdgeB_B_AdjEdge2 = null;

            //if both edges A and B are full closed, these are used, either they both got to true, or both to false
            public bool isFullClosedEdgeSelectionA = false;
            /// <summary>
            /// Set in the constructor only for closed points, true only when all four neighbours of
            /// edge B exist and are selected; computed apart from the A flag.
            /// </summary>
            public bool isFullClosedEdgeSelectionB = false;


            /// <summary>
            /// Position of originalVertex cached at construction; edgeLengthB is measured from it.
            /// </summary>
            public SlimDX.Vector3 originalPos = SlimDX.Vector3.Zero;

            /// <summary>
            /// Combined move direction of a closed point, set by ComputePolygonInsertVertMoveValue.
            /// It is the base vector of MoveDir and the marker offset in
            /// GetChamferPointDisplayPosition when edge B exists.
            /// </summary>
            public SlimDX.Vector3 moveDir = SlimDX.Vector3.Zero;
            public Polygon originalPoly = null;

            

            /// <summary>
            /// Only set in boolean style for border points with a real edge A; normalized along
            /// with moveDirA in spline mode.
            /// </summary>
            public LanlaNor.ReferenceVector3 refMoveDirA; //if this is not null , this is used instead of moveDirA;
            /// <summary>
            /// Starts as the unit vector from originalVertex toward the far end of edge A. Each
            /// case in the constructor then replaces it.
            /// </summary>
            public SlimDX.Vector3 moveDirA = SlimDX.Vector3.Zero;
            /// <summary>
            /// Full length of edge A, the bound returned by maxMoveLengthA; float.MaxValue stands
            /// for no bound.
            /// </summary>
            public float edgeLengthA = float.MaxValue;

            public SlimDX.Vector3 moveDirB = SlimDX.Vector3.Zero;
            /// <summary>
            /// Length of edge B as read by maxMoveLengthB; the constructor sets it only when edge A
            /// has a component.
            /// </summary>
            public float edgeLengthB = float.MaxValue;


            /// <summary>
            /// Becomes true when the far vertex of edge A is a weld target of the chamfer unit,
            /// linking that target to resultVertex.
            /// </summary>
            public bool moveAMaxFinite = false; //used in the modeldesignere to build movelimitCPInfos

            /// <summary>
            /// Move limit along edge A for border points: ComputMaxMoveAmount for a real edge,
            /// float.MaxValue for an edge without component.
            /// </summary>
            public float moveAMax = float.MaxValue;
            /// <summary>
            /// Move limit of a closed point, written by ComputePolygonInsertVertMoveValue.
            /// </summary>
            public float moveMax = float.MaxValue;
            /// <summary>
            /// Far end of edge A for a border point with a real edge; null when edge A has no
            /// component.
            /// </summary>
            public Vertex moveLimitVertex = null;
            public ChamferPoint moveLimitCP = null;
            public bool moveLimitReached = false;

            /// <summary>
            /// Parallel to weightEdgeWeights and used only by border points. Each edge's table
            /// weight times its factor is averaged; if the lists are null, empty or of unequal
            /// length, the factor is 1.
            /// </summary>
            System.Collections.ArrayList weightEdges = null;
            /// <summary>
            /// Each element is unboxed as float, so it must hold a boxed float or the cast throws
            /// InvalidCastException.
            /// </summary>
            System.Collections.ArrayList weightEdgeWeights = null;

            /// <summary>
            /// Output of ComputePolygonInsertVertMoveValue. When true and spline mode is off,
            /// MoveDir returns the sum of the weighted A and B directions instead of scaling
            /// moveDir.
            /// </summary>
            bool isNormalPolyInserPt = false;
            public bool deleted = false;

            //the ChamferPoints creted on the other side of a symmetry line are not insterted into the scene, they
            //only shadow some of chamferPoints stored in the chamferEdgeOp array. This vertex is there to indicate
            //which one they shadow (according to the symmetry plane)
            public Vertex symmetryVertex = null;

            /// <summary>
            /// Full length of edge A with factor 1; float.MaxValue when edge A has no component,
            /// since edgeLengthA keeps its initial value.
            /// </summary>
            public float maxMoveLengthA
            {
                get
                {
                    return 1.0f * edgeLengthA;
                    
                }
            }

            /// <summary>
            /// UVs on polygon A of edge A: Original is the UV of originalVertex and End the UV of
            /// the far vertex in that polygon, and Index is its polyIndexInArray. An index of -1
            /// means edge A has no polygon on that side.
            /// </summary>
            public SlimDX.Vector2 uvOriginalAA = SlimDX.Vector2.Zero;
            public SlimDX.Vector2 uvEndAA = SlimDX.Vector2.Zero;
            public Polygon uvPolyAA = null;
            public int uvPolyAAIndex = -1;

            /// <summary>
            /// Same data for polygon B of edge A.
            /// </summary>
            public SlimDX.Vector2 uvOriginalAB = SlimDX.Vector2.Zero;
            public SlimDX.Vector2 uvEndAB = SlimDX.Vector2.Zero;
            public Polygon uvPolyAB = null;
            public int uvPolyABIndex = -1;

            public SlimDX.Vector2 uvOriginalBA = SlimDX.Vector2.Zero;
            public SlimDX.Vector2 uvEndBA = SlimDX.Vector2.Zero;
            public Polygon uvPolyBA = null;
            public int uvPolyBAIndex = -1;

            public SlimDX.Vector2 uvOriginalBB = SlimDX.Vector2.Zero;
            public SlimDX.Vector2 uvEndBB = SlimDX.Vector2.Zero;
            public Polygon uvPolyBB = null;
            public int uvPolyBBIndex = -1;

            /// <summary>
            /// Created in the constructor for closed points (with both edges and originalPoly) or
            /// for border points whose edge A has a component; it stays null otherwise.
            /// UpdateVertexUVMoveInfo retargets it to resultVertex.
            /// </summary>
            public LanlaNor.VertexUVMoveInfo vertexUVMoveInfo = null;
            
           


            

            /// <summary>
            /// The new vertex, created in chamferUnit.component by the constructor before any
            /// branch, so the weld-table link can already point at it.
            /// </summary>
            public Vertex resultVertex = null;
            public Edge resultDummyEdge = null;

            /// <summary>
            /// True for every closed point and for border edges with a polygon on one side only;
            /// otherwise it is decided by the smooth group test in the constructor.
            /// </summary>
            public bool sameSmoothGroup = false;
            /// <summary>
            /// Set by the same rules as sameSmoothGroup, but tested against the vertex's attaching
            /// groups.
            /// </summary>
            public bool sameAttachingGroup = false;

            /// <summary>
            /// The owning operation; its useSpline flag and modelDesigner.EqualChamferAmount
            /// setting steer normalization and weighting.
            /// </summary>
            ChamferEdgeOp chamferEdgeOp = null;

            public ChamferEdgeOp.ChamferPoint siblingChamferPoint = null;

            public Edge adjEdge_NotUsed = null;
            public Edge adjEdgeNew = null; 

            public Vertex midVert = null;
            public Edge  midEdge = null;

            public Edge cornerDivideEdge = null;

            //if edgeA is null Edge (no actual Edge at all, like just Polygons edge split)
            public static SlimDX.Vector3 GetChamferPointDisplayPosition(ChamferPoint cp)
            {
                // An edge A with a null component has no real edge, so the marker is pushed along
                // moveDirA, which then came from refDirB. The offset is 0.1 times the direction in
                // the vertex's local space, and TransformCoordinate maps the sum through the
                // frame's combined matrix into world space.
                if(cp.originalEdgeA.component == null)
                {
                    return SlimDX.Vector3.TransformCoordinate(cp.originalVertex.component.ar_VertexGeometryInfos[cp.originalVertex.vertexIndexInArray].vPos_XXX + 0.1f * cp.moveDirA, cp.originalVertex.component.frame.CombinedTransformationMatrix);
                }
                else
                {
                    SlimDX.Vector3 moveDir = SlimDX.Vector3.Zero;
                    // A closed corner uses the combined moveDir and a single border edge uses
                    // moveDirA. These are the stored, unweighted vectors, so the weight tables
                    // never shift the marker.
                    if(cp.originalEdgeB != null ) //closed edge
                    {
                        moveDir = cp.moveDir;
                    }
                    else
                    {
                        moveDir = cp.moveDirA;
                    }
                    return SlimDX.Vector3.TransformCoordinate(cp.originalVertex.component.ar_VertexGeometryInfos[cp.originalVertex.vertexIndexInArray].vPos_XXX + 0.1f*moveDir, cp.originalVertex.component.frame.CombinedTransformationMatrix);
                }
            }


            public SlimDX.Vector3 MoveDir(System.Collections.Hashtable vertex_weight_table, System.Collections.Hashtable edge_weight_table)
            {
                // Weighting needs both tables; if either is null the stored moveDir is returned
                // unscaled. A missing key in either table counts as weight 1.
                SlimDX.Vector3 ret = moveDir;

                if (vertex_weight_table != null && edge_weight_table != null)
                {
                    float vertexWeight = 1.0f;
                    if (vertex_weight_table[originalVertex] != null)
                    {
                        vertexWeight = ((VertexWeightInfo)vertex_weight_table[originalVertex]).weight;
                    }

                    float edgeWeightFactor = 1.0f;
                    // Border point: the edge factor is the mean of table weight times factor over
                    // weightEdges. Example: table weights 2 and missing (1) with factors 0.5 and 1
                    // give (1 + 1) / 2 = 1, so a vertex weight of 0.5 yields 0.5 × moveDir.
                    if (originalEdgeB == null)
                    {
                        if (weightEdges != null && weightEdgeWeights != null && weightEdges.Count > 0 && weightEdges.Count == weightEdgeWeights.Count)
                        {
                            float sum = 0;
                            for (int i = 0; i < weightEdges.Count; i++)
                            {
                                float tempWeight1 = 1.0f;
                                Edge tempWeightEdge1 = (Edge)(weightEdges[i]);
                                if (tempWeightEdge1 != null && edge_weight_table[tempWeightEdge1] != null)
                                {
                                    tempWeight1 = ((EdgeWeightInfo)edge_weight_table[tempWeightEdge1]).weight;
                                }
                                float tempEw1 = (float)(weightEdgeWeights[i]);
                                sum += tempWeight1 * tempEw1;
                            }

                            sum = sum * (1.0f / (float)(weightEdges.Count));
                            edgeWeightFactor = sum;
                        }

                        return vertexWeight * edgeWeightFactor * ret;
                    }
                    else //closed edge
                    {
                        // Closed point. Outside spline mode, a normal polygon insert point is
                        // rebuilt from its two sides, and each side already carries the vertex
                        // weight once.
                        if (isNormalPolyInserPt && !chamferEdgeOp.useSpline)
                        {
                            return this.MoveDirA(vertex_weight_table, edge_weight_table) + this.MoveDirB(vertex_weight_table, edge_weight_table);
                        }
                        else
                        {
                            // Otherwise moveDir is scaled by the vertex weight and the mean of the
                            // two edge weights. Example: edge A weight 2, edge B missing (1),
                            // vertex weight 1 gives 0.5 × 3 = 1.5 × moveDir.
                            float edgeWeightA = 1.0f;
                            if (edge_weight_table[originalEdgeA] != null)
                            {
                                edgeWeightA = ((EdgeWeightInfo)edge_weight_table[originalEdgeA]).weight;
                            }

                            float edgeWeightB = 1.0f;
                            if (edge_weight_table[originalEdgeB] != null)
                            {
                                edgeWeightB = ((EdgeWeightInfo)edge_weight_table[originalEdgeB]).weight;
                            }

                            return vertexWeight * 0.5f * (edgeWeightA + edgeWeightB) * ret;
                        }
                    }
                }
                else
                {
                    return moveDir;
                }
            }

            

            /// <summary>
            /// Returns moveDirA scaled by the vertex weight and a side weight, or unscaled if
            /// either table is null. Border points use the same weightEdges average as MoveDir.
            /// Closed points use edge B's weight, so the offset along edge A follows the opposite
            /// edge; MoveDirB mirrors this with edge A's weight.
            /// </summary>
            public SlimDX.Vector3 MoveDirA( System.Collections.Hashtable vertex_weight_table, System.Collections.Hashtable edge_weight_table)
            {
                if (vertex_weight_table != null && edge_weight_table != null)
                {
                    float vertexWeight = 1.0f;
                    if (vertex_weight_table[originalVertex] != null)
                    {
                        vertexWeight = ((VertexWeightInfo)vertex_weight_table[originalVertex]).weight;
                    }

                    float weightA = 1.0f;
                    if (originalEdgeB == null)
                    {
                        if (weightEdges != null && weightEdgeWeights != null && weightEdges.Count > 0 && weightEdges.Count == weightEdgeWeights.Count)
                        {
                            float sum = 0;
                            for (int i = 0; i < weightEdges.Count; i++)
                            {
                                float tempWeight1 = 1.0f;
                                Edge tempWeightEdge1 = (Edge)(weightEdges[i]);
                                if (tempWeightEdge1 != null && edge_weight_table[tempWeightEdge1] != null)
                                {
                                    tempWeight1 = ((EdgeWeightInfo)edge_weight_table[tempWeightEdge1]).weight;
                                }
                                float tempEw1 = (float)(weightEdgeWeights[i]);
                                sum += tempWeight1 * tempEw1;
                            }

                            sum = sum * (1.0f / (float)(weightEdges.Count));
                            weightA = sum;
                        }
                    }
                    else
                    {
                        // Closed point: edge B's weight, 1 when missing, scales the direction
                        // along edge A.
                        if (edge_weight_table[originalEdgeB] != null)
                        {
                            weightA = ((EdgeWeightInfo)edge_weight_table[originalEdgeB]).weight;
                        }
                    }

                    return vertexWeight * weightA * moveDirA;
                }
                else
                {
                    return moveDirA;
                }
            }

            /// <summary>
            /// Mirrors maxMoveLengthA for edge B: 0 for a single-edge point, float.MaxValue when
            /// edge A or edge B has no component, otherwise the length of edge B.
            /// </summary>
            public float maxMoveLengthB
            {
                get
                {
                    return 1.0f * edgeLengthB;
                }
            }

            

            /// <summary>
            /// Weights the stored moveDirB, with no override vector.
            /// </summary>
            public SlimDX.Vector3 MoveDirB( System.Collections.Hashtable vertex_weight_table, System.Collections.Hashtable edge_weight_table)
            {
                return this.MoveDirB(vertex_weight_table, edge_weight_table, null);
            }

            /// <summary>
            /// refMovDirIn, when given, replaces moveDirB as the base vector, and the weighting
            /// stays the same. Example: vertex weight 2 and edge A weight 0.5 on a closed point
            /// give 1 × the base vector.
            /// </summary>
            public SlimDX.Vector3 MoveDirB(System.Collections.Hashtable vertex_weight_table, System.Collections.Hashtable edge_weight_table, LanlaNor.ReferenceVector3 refMovDirIn)
            {
                SlimDX.Vector3 ret = this.moveDirB;
                if (refMovDirIn != null)
                {
                    ret = refMovDirIn.v;
                }
                if (vertex_weight_table != null && edge_weight_table != null)
                {
                    float vertexWeight = 1.0f;
                    if (vertex_weight_table[originalVertex] != null)
                    {
                        vertexWeight = ((VertexWeightInfo)vertex_weight_table[originalVertex]).weight;
                    }

                    float weightB = 1.0f;
                    if (originalEdgeB == null)
                    {
                        if (weightEdges != null && weightEdgeWeights != null && weightEdges.Count > 0 && weightEdges.Count == weightEdgeWeights.Count)
                        {
                            float sum = 0;
                            for (int i = 0; i < weightEdges.Count; i++)
                            {
                                float tempWeight1 = 1.0f;
                                Edge tempWeightEdge1 = (Edge)(weightEdges[i]);
                                if (tempWeightEdge1 != null && edge_weight_table[tempWeightEdge1] != null)
                                {
                                    tempWeight1 = ((EdgeWeightInfo)edge_weight_table[tempWeightEdge1]).weight;
                                }
                                float tempEw1 = (float)(weightEdgeWeights[i]);
                                sum += tempWeight1 * tempEw1;
                            }

                            // Same mean as in MoveDir: the sum of weight × factor divided by the
                            // edge count.
                            sum = sum * 1.0f / (float)(weightEdges.Count);
                            weightB = sum;
                        }
                    }
                    else
                    {
                        // Closed point: edge A's weight scales the direction along edge B.
                        if (edge_weight_table[originalEdgeA] != null)
                        {
                            weightB = ((EdgeWeightInfo)edge_weight_table[originalEdgeA]).weight;
                        }
                    }
                    return vertexWeight * weightB * ret;
                }
                else
                {
                    return ret;
                }
            }

            /// <summary>
            /// Builds the derived data in a fixed order: result vertex, UV move info and adjacent
            /// edges, start position and edge lengths, then move directions and limits by case.
            /// Later steps overwrite moveDirA from earlier ones. The unit edge direction is
            /// replaced by ComputePolygonInsertVertMoveValue for closed points and by
            /// ComputeEdgeInsertVertMoveValue for border points with a real edge.
            /// </summary>
            public ChamferPoint(ChamferEdgeOp chamferEdgeOp, ChamferUnit chamferUnit,  Vertex originalVertex, ChamferEdgeOp.VertexChamferInfo vertexChamferInfo, Edge originalEdgeA, Edge originalEdgeB, SlimDX.Vector3 refDirB, Polygon originalPoly, 
                float edgeWeight, System.Collections.ArrayList weightEdges, System.Collections.ArrayList weightEdgeWeights, System.Collections.Hashtable edge_weight_table, System.Collections.Hashtable vertex_weight_table)
            {
                this.chamferEdgeOp = chamferEdgeOp;
                this.originalVertex = originalVertex;
                this.vertexChamferInfo = vertexChamferInfo;
                this.originalEdgeA = originalEdgeA;
                this.originalEdgeB = originalEdgeB;
                this.refDirB = refDirB;
                this.originalPoly = originalPoly;

                this.weightEdges = weightEdges;
                this.weightEdgeWeights = weightEdgeWeights;


                // Made first so the weld-table mapping further down can refer to it.
                resultVertex = new Vertex(chamferUnit.component);

                // Closed point: for both edges and both ends of each, fetch the two edges adjacent
                // at that end, then derive the full-selection flags from them.
                if(originalEdgeB != null)
                {
                    vertexUVMoveInfo = new LanlaNor.VertexUVMoveInfo(this.originalVertex, this.originalEdgeA, this.originalEdgeB, this.originalPoly);

                    for(int i = 0; i < 2; i++)
                    {
                        Edge edge = this.originalEdgeA;
                        if (i == 1) edge = this.originalEdgeB;

                        for(int j = 0; j < 2; j++)
                        {
                            BaseEdge adjEdge1 = null;
                            BaseEdge adjEdge2 = null;
                            // An edge with a null component is not a mesh edge, so GetAdjEdges is
                            // skipped and both slots stay null; the full-selection flag for that
                            // edge then comes out false.
                            if (edge.component != null)
                            {
                                BaseVertex currVert = null;
                                if(j == 0)
                                {
                                    currVert = BaseEdge.GetVertA(edge);
                                }
                                else
                                {
                                    currVert = BaseEdge.GetVertB(edge);
                                }
                                

                               BaseEdge.GetAdjEdges(edge, currVert, out adjEdge1, out adjEdge2);
                            }

                            if (i == 0)
                            {
                                if (j == 0)
                                {
                                    originalEdgeA_A_AdjEdge1 = (Edge)adjEdge1;
                                    originalEdgeA_A_AdjEdge2 = (Edge)adjEdge2;
                                }
                                else
                                {
                                    originalEdgeA_B_AdjEdge1 = (Edge)adjEdge1;
                                    originalEdgeA_B_AdjEdge2 = (Edge)adjEdge2;
                                }
                            }
                            else
                            {
                                if (j == 0)
                                {
                                    originalEdgeB_A_AdjEdge1 = (Edge)adjEdge1;
                                    originalEdgeB_A_AdjEdge2 = (Edge)adjEdge2;
                                }
                                else
                                {
                                    originalEdgeB_B_AdjEdge1 = (Edge)adjEdge1;
                                    originalEdgeB_B_AdjEdge2 = (Edge)adjEdge2;
                                }
                            }
                        }
                    }

                    //to store info later if these edges are fully selected by default: [when the max edge chamferable is contained in this (if true) selection]
                    isFullClosedEdgeSelectionA = true;
                    // The flag stays true only if all four neighbours of edge A (two at each end)
                    // exist and are selected; the else-if chain stops at the first one that fails.
                    if (originalEdgeA_A_AdjEdge1 == null || originalEdgeA_A_AdjEdge1.selected == false)
                    {
                        isFullClosedEdgeSelectionA = false;
                    }
                    else if(originalEdgeA_A_AdjEdge2 == null || originalEdgeA_A_AdjEdge2.selected == false)
                    {
                        isFullClosedEdgeSelectionA = false;
                    }
                    else if(originalEdgeA_B_AdjEdge1 == null || originalEdgeA_B_AdjEdge1.selected == false)
                    {
                        isFullClosedEdgeSelectionA = false;
                    }
                    else if(originalEdgeA_B_AdjEdge2 == null || originalEdgeA_B_AdjEdge2.selected == false)
                    {
                        isFullClosedEdgeSelectionA = false;
                    }

                    // Same test for edge B, computed independently of the result for edge A.
                    isFullClosedEdgeSelectionB = true;
                    if (originalEdgeB_A_AdjEdge1 == null || originalEdgeB_A_AdjEdge1.selected == false)
                    {
                        isFullClosedEdgeSelectionB = false;
                    }
                    else if (originalEdgeB_A_AdjEdge2 == null || originalEdgeB_A_AdjEdge2.selected == false)
                    {
                        isFullClosedEdgeSelectionB = false;
                    }
                    else if (originalEdgeB_B_AdjEdge1 == null || originalEdgeB_B_AdjEdge1.selected == false)
                    {
                        isFullClosedEdgeSelectionB = false;
                    }
                    else if (originalEdgeB_B_AdjEdge2 == null || originalEdgeB_B_AdjEdge2.selected == false)
                    {
                        isFullClosedEdgeSelectionB = false;
                    }


                }
                else if(this.originalEdgeA.component != null)   
                {
                    //if this is not a close Edge , create the UV,VC info not for just the Edge originalEdgeB, but also for the
                    //poly edges of the Polygon in the Component frame
                    vertexUVMoveInfo = new LanlaNor.VertexUVMoveInfo(this.originalVertex, this.originalEdgeA);
                }


                // edgeLengthB below measures from this cached position.
                this.originalPos = ChamferEdgeOp.GetVertexPosition(this.originalVertex);

                // In this case moveDirA is the unit refDirB and edgeLengthA stays unbounded, so
                // maxMoveLengthA returns float.MaxValue.
                if (this.originalEdgeA.component == null) //not initial Edge, just an internal edge of a part of the Polygon (multi subdivided polygon edge)
                {
                    this.edgeLengthA = float.MaxValue;
                    this.moveDirA = LanlaNor.My3DUtil.NormalizeVector3(refDirB);
                }
                else
                {
                    // The far end of edge A is whichever end point is not originalVertex.
                    Vertex otherVert = (BaseEdge.GetVertA(originalEdgeA) != originalVertex) ? (Vertex)BaseEdge.GetVertA(originalEdgeA) : (Vertex)BaseEdge.GetVertB(originalEdgeA);

                    // Example: originalVertex at (0,0,0) and far end at (3,4,0) give edgeLengthA
                    // 5; after normalizing below, moveDirA is (0.6,0.8,0).
                    this.moveDirA = ChamferEdgeOp.GetVertexPosition(otherVert) - ChamferEdgeOp.GetVertexPosition(this.originalVertex);
                    this.edgeLengthA = moveDirA.Length();
                    // edgeLengthB, read by maxMoveLengthB, is set beside it: edge B's length (unbounded
                    // for an edge without component, as for A); a point on one edge has no B side.
                    this.edgeLengthB = (this.originalEdgeB == null) ? 0f : (this.originalEdgeB.component == null) ? float.MaxValue
                        : (ChamferEdgeOp.GetVertexPosition((BaseEdge.GetVertA(this.originalEdgeB) != this.originalVertex) ? BaseEdge.GetVertA(this.originalEdgeB) : BaseEdge.GetVertB(this.originalEdgeB)) - this.originalPos).Length();

                    // Normalized only after the length has been taken from the raw difference.
                    this.moveDirA = LanlaNor.My3DUtil.NormalizeVector3(this.moveDirA);

                    // For each polygon on a side of edge A, store the polygon, its array index
                    // and, by ref through ChamferPointIni, the UVs of the start and far vertex in
                    // it. A border edge has one side only, so the other set keeps index -1.
                    if (BaseEdge.GetPolyA(this.originalEdgeA) != null)
                    {
                        uvPolyAA = (Polygon)(BaseEdge.GetPolyA(this.originalEdgeA));
                        uvPolyAAIndex = BaseEdge.GetPolyA(this.originalEdgeA).polyIndexInArray;
                        this.ChamferPointIni(this.originalVertex, ref this.uvOriginalAA, uvPolyAA);
                        this.ChamferPointIni(otherVert, ref this.uvEndAA, uvPolyAA);
                    }

                    if (BaseEdge.GetPolyB(this.originalEdgeA) != null)
                    {
                        uvPolyAB = (Polygon)(BaseEdge.GetPolyB(this.originalEdgeA));
                        uvPolyABIndex = BaseEdge.GetPolyB(this.originalEdgeA).polyIndexInArray;
                        this.ChamferPointIni(this.originalVertex, ref this.uvOriginalAB, uvPolyAB);
                        this.ChamferPointIni(otherVert, ref this.uvEndAB, uvPolyAB);
                    }
                    
                }

                // Closed points always get both group flags true. The group tests further down run
                // only for border points whose real edge A has polygons on both sides.
                if (this.originalEdgeB != null) //if both edges next to the vertex are border edges this.originalEdgeB will be null
                {
                    this.sameSmoothGroup = true;
                    this.sameAttachingGroup = true;

                    float edgeWeightA = 1.0f;
                    float edgeWeightB = 1.0f;
                    // Each edge weight defaults to 1 when the table is null or has no entry for
                    // that edge.
                    if (edge_weight_table != null)
                    {
                        if(edge_weight_table[originalEdgeA] != null)
                        {
                            edgeWeightA = ((EdgeWeightInfo)edge_weight_table[originalEdgeA]).weight;
                        }
                        if (edge_weight_table[originalEdgeB] != null)
                        {
                            edgeWeightB = ((EdgeWeightInfo)edge_weight_table[originalEdgeB]).weight;
                        }
                    }

                    // Overwrites the moveDirA set above. Also writes moveDir, moveDirB, moveMax
                    // and isNormalPolyInserPt, from both edges, refDirB, originalPoly and the two
                    // edge weights.
                    ChamferEdgeOp.ComputePolygonInsertVertMoveValue(this.originalVertex, this.originalEdgeA, this.originalEdgeB, this.refDirB,
                        edgeWeightA, edgeWeightB, this.originalPoly, true,
                        out this.moveDir, out this.moveDirA, out this.moveDirB,
                        out this.moveMax, out this.isNormalPolyInserPt);

                    // Replaces moveDirB with the unit vector perpendicular to moveDirA that lies
                    // in the A–B plane on B's side. Example: A (1,0,0) and B (1,1,0) give
                    // Cross(A,B) = (0,0,1), and Cross((0,0,1), A) = (0,1,0).
                    if(this.originalEdgeB.component == null) //this edge is not an initial edge, but an auxillary edge formed from subdividing a polygons edge
                    {
                        SlimDX.Vector3 tempCross = SlimDX.Vector3.Cross(this.moveDirA, this.moveDirB);
                        tempCross =  LanlaNor.My3DUtil.NormalizeVector3(SlimDX.Vector3.Cross(tempCross, this.moveDirA));

                        // Parallel A and B give no perpendicular; this check then keeps the
                        // moveDirB that was computed.
                        if (tempCross != SlimDX.Vector3.Zero)
                        {
                            this.moveDirB = tempCross;

                            // This runs after refDirB was already passed to
                            // ComputePolygonInsertVertMoveValue, so only later readers of the
                            // field see the unit vector.
                            if (this.chamferEdgeOp.modelDesigner.EqualChamferAmount == true)
                            {
                                this.refDirB = SlimDX.Vector3.Normalize(this.refDirB);
                            }
                        }
                    }

                    // Spline mode works with unit directions, so all three are normalized,
                    // dropping any length from the weights used above.
                    if (chamferEdgeOp.useSpline)
                    {
                        this.moveDir = LanlaNor.My3DUtil.NormalizeVector3(this.moveDir);
                        this.moveDirA = LanlaNor.My3DUtil.NormalizeVector3(this.moveDirA);
                        this.moveDirB = LanlaNor.My3DUtil.NormalizeVector3(this.moveDirB);
                    }
                }
                else //border, or originalEdgeA is trivial
                {
                    // Here moveDirA takes refDirB at its given length, replacing the normalized
                    // copy set above, and the move along it has no limit.
                    if (this.originalEdgeA.component == null) //this info point gets only placed on the interior vertex of a border edge subdivided (no insertVertex on the edge)
                    {
                        this.moveDirA = refDirB;
                        this.moveAMax = float.MaxValue;
                        this.moveLimitVertex = null;
                    }
                    else
                    {
                        // Replaces the unit edge direction with the edge insertion move, which
                        // also depends on vertexChamferInfo.
                        this.moveDirA = ChamferEdgeOp.ComputeEdgeInsertVertMoveValue(this.originalEdgeA, this.originalVertex, this.vertexChamferInfo);

           
                        this.moveAMax = ComputMaxMoveAmount(this.originalVertex, this.originalEdgeA);

                        // The limit vertex is the far end of edge A, found as in the length
                        // computation above.
                        this.moveLimitVertex = (BaseEdge.GetVertA(this.originalEdgeA) != this.originalVertex) ? (Vertex)BaseEdge.GetVertA(this.originalEdgeA) : (Vertex)BaseEdge.GetVertB(this.originalEdgeA);
                        // If that far vertex is a weld target in this unit, the target now points
                        // at resultVertex and the reverse table maps resultVertex back to the far
                        // vertex; the limit is then marked finite.
                        if (chamferUnit.tb_VertWeld_VerteWeldTarget[this.moveLimitVertex] != null)
                        {
                            ((ChamferEdgeOp.ChamferUnit.VerteWeldTarget)chamferUnit.tb_VertWeld_VerteWeldTarget[this.moveLimitVertex]).vert = this.resultVertex;
                            chamferUnit.VerteWeldTarget_tb_VertWeld[this.resultVertex] = this.moveLimitVertex;

                            this.moveAMaxFinite = true;
                        }

                        // With EqualChamferAmount every border point moves by the same amount per
                        // unit, so the direction is made unit length.
                        if (this.chamferEdgeOp.modelDesigner.EqualChamferAmount == true)
                        {
                            this.moveDirA = LanlaNor.My3DUtil.NormalizeVector3(this.moveDirA);
                        }

                        // In boolean style a separate reference direction is stored, and per its
                        // field comment it takes the place of moveDirA.
                        if (ChamferUnit.isBooleanStyle)
                        {
                            this.refMoveDirA = ChamferEdgeOp.ComputeEdgeInsertVertMoveValueBooleanStyle(this.originalEdgeA, this.originalVertex, this.vertexChamferInfo);
                        }

                        // Spline mode needs unit vectors for both the plain and the reference
                        // direction.
                        if (chamferEdgeOp.useSpline)
                        {
                            this.moveDirA = LanlaNor.My3DUtil.NormalizeVector3(this.moveDirA);
                            if (this.refMoveDirA != null)
                            {
                                this.refMoveDirA.v = LanlaNor.My3DUtil.NormalizeVector3(this.refMoveDirA.v);
                            }
                        }

                        // An edge with a polygon on one side only gives no pair to compare, so
                        // both flags are set true.
                        if ((BaseEdge.GetPolyA(this.originalEdgeA) == null) || (BaseEdge.GetPolyB(this.originalEdgeA) == null)) //border like initial box
                        {
                            this.sameSmoothGroup = true;
                            this.sameAttachingGroup = true;
                        }
                        else
                        {
                            //to test wether the chamfer, attach the vertexinserted into the actual inserted egde should be attached
                            //to a given polygon of the icosahedon mesh (one fo the pentagons e.g.), given the simoothing and attachaing
                            //info of it. We see if the two polygons (there are two adjpolys in each edge)
                            for (int i = 0; i < this.originalVertex.component.ar_VertexSmoothGroupInfos[this.originalVertex.vertexIndexInArray].numSmoothGroups; i++)
                            {
                                // asdf marks that this group holds one of edge A's two polygons.
                                // The loop stops at the first such group, so sameSmoothGroup
                                // becomes true only when that first group holds both polygons.
                                bool asdf = false;

                                bool sameA = false;
                                bool sameB = false;

                                bool sameSmooth = false;

                                // Group 0 is stored in smoothGroup0 and group i ≥ 1 in
                                // smoothGroupsExtended[i - 1]. Example: numSmoothGroups 3 visits
                                // smoothGroup0, then extended entries 0 and 1.
                                if (i == 0)
                                {
                                    sameA = VertexSmoothGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexSmoothGroupInfos[originalVertex.vertexIndexInArray].smoothGroup0, BaseEdge.GetPolyA(this.originalEdgeA));
                                    sameB = VertexSmoothGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexSmoothGroupInfos[originalVertex.vertexIndexInArray].smoothGroup0, BaseEdge.GetPolyB(this.originalEdgeA));

                                    sameSmooth = sameA | sameB;
                                    if (sameSmooth)
                                    {
                                        if (sameA && sameB)
                                        {
                                            this.sameSmoothGroup = true;
                                        }

                                        asdf = true;

                                    }
                                }
                                else
                                {
                                    sameA = VertexSmoothGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexSmoothGroupInfos[originalVertex.vertexIndexInArray].smoothGroupsExtended[i - 1], BaseEdge.GetPolyA(this.originalEdgeA));
                                    sameB = VertexSmoothGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexSmoothGroupInfos[originalVertex.vertexIndexInArray].smoothGroupsExtended[i - 1], BaseEdge.GetPolyB(this.originalEdgeA));

                                    sameSmooth = sameA || sameB;
                                    if (sameSmooth)
                                    {
                                        if (sameA && sameB)
                                        {
                                            this.sameSmoothGroup = true;
                                        }
                                        asdf = true;
                                    }
                                }

                                if (asdf == true) break;
                            }

                            // Same first-match rule for attaching groups. Group 0's test also
                            // takes the vertex's smoothGroup0, while extended groups pass only
                            // their attaching group.
                            for (int i = 0; i < this.originalVertex.component.ar_VertexAttachingGroupInfos[this.originalVertex.vertexIndexInArray].numAttachingGroups; i++)
                            {
                                bool asdf = false;

                                bool sameA = false;
                                bool sameB = false;

                                if (i == 0)
                                {
                                    sameA = VertexAttachingGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexSmoothGroupInfos[originalVertex.vertexIndexInArray].smoothGroup0, ref this.originalVertex.component.ar_VertexAttachingGroupInfos[originalVertex.vertexIndexInArray].attachingGroup0, BaseEdge.GetPolyA(this.originalEdgeA));
                                    sameB = VertexAttachingGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexSmoothGroupInfos[originalVertex.vertexIndexInArray].smoothGroup0, ref this.originalVertex.component.ar_VertexAttachingGroupInfos[originalVertex.vertexIndexInArray].attachingGroup0, BaseEdge.GetPolyB(this.originalEdgeA));

                                    if (sameA || sameB)
                                    {
                                        if (sameA && sameB)
                                        {
                                            this.sameAttachingGroup = true;
                                        }

                                        asdf = true;

                                    }
                                }
                                else
                                {
                                    sameA = VertexAttachingGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexAttachingGroupInfos[originalVertex.vertexIndexInArray].attachingGroupsExtended[i - 1], BaseEdge.GetPolyA(this.originalEdgeA));
                                    sameB = VertexAttachingGroup.ContainsPoly(ref this.originalVertex.component.ar_VertexAttachingGroupInfos[originalVertex.vertexIndexInArray].attachingGroupsExtended[i - 1], BaseEdge.GetPolyB(this.originalEdgeA));

                                    if (sameA || sameB)
                                    {
                                        if (sameA && sameB)
                                        {
                                            this.sameAttachingGroup = true;
                                        }
                                        asdf = true;
                                    }
                                }

                                if (asdf == true) break;
                            }
                        }
                    }

                }
            }

          
            
            /// <summary>
            /// Hands the UV move info to resultVertex and re-indexes each sub-info's attaching
            /// group from originalVertex's groups to resultVertex's. It reads resultVertex's group
            /// arrays at its vertexIndexInArray, so these must already be built. The early return
            /// covers points without a real edge A, whose vertexUVMoveInfo may be null.
            /// </summary>
            public void UpdateVertexUVMoveInfo()
            {
                if (this.originalEdgeA.component == null) return;

                this.vertexUVMoveInfo.vertex = this.resultVertex;
                foreach (LanlaNor.VertexUVMoveInfo.VertexUVSubMoveInfo vuvInfo in this.vertexUVMoveInfo.vertexUVSubMoveInfos)
                {
                    vuvInfo.vertex = this.resultVertex;
                }


                VertexAttachingGroup[] originalVag = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref this.originalVertex.component.ar_VertexAttachingGroupInfos[this.originalVertex.vertexIndexInArray]);
                VertexAttachingGroup[] resultVag = VertexAttachingGroupInfo.GetVertexAttachingGroupArray(ref this.resultVertex.component.ar_VertexAttachingGroupInfos[this.resultVertex.vertexIndexInArray]);

                // With at most one attaching group on the original vertex, the vag indices are
                // left as they are.
                if (originalVag.Length <= 1) return;

                //for each VertexUVSubMoveInfo, we make sure it has the correct attaching group index now
                foreach (LanlaNor.VertexUVMoveInfo.VertexUVSubMoveInfo info1 in this.vertexUVMoveInfo.vertexUVSubMoveInfos)
                {
                    // Indices beyond the original vertex's groups are skipped and keep their
                    // value.
                    if (info1.vag >= originalVag.Length) continue;

                    BasePolygon[] originalPolyList = VertexAttachingGroup.GetPolyArray(this.originalVertex.component,ref this.originalVertex.component.ar_VertexSmoothGroupInfos[this.originalVertex.vertexIndexInArray].smoothGroup0, ref originalVag[info1.vag]);
                    int foundIndex = -1;

                    // The new index is the first result group sharing any polygon with the
                    // original group; if none shares one, vag keeps its old value. Example:
                    // original group 1 holds P and Q, result groups are [{R}, {Q, S}], so vag
                    // becomes 1.
                    for(int i = 0; i < resultVag.Length; i++)
                    {
                        BasePolygon[] resultPolyList = VertexAttachingGroup.GetPolyArray(this.resultVertex.component, ref this.resultVertex.component.ar_VertexSmoothGroupInfos[this.resultVertex.vertexIndexInArray].smoothGroup0, ref resultVag[i]);

                        foreach(BasePolygon p1 in resultPolyList)
                        {
                            if(BasePolygon.Contains(p1, originalPolyList))
                            {
                                foundIndex = i;
                                break;
                            }
                        }
                        if (foundIndex != -1) break;
                    }
                    if (foundIndex != -1) info1.vag = foundIndex;
                }
                
            }
        }

        partial class ChamferUnit
        {
            partial class EdgeInsertVertexInfo
            {
                /// <summary>
                /// Copies the part of verts between one chain end, vertTop, and an interior vertex,
                /// vertMid, into verts2 in chain order. Example: verts [V0,V1,V2,V3,V4] with
                /// vertMid V2 gives [V0,V1,V2] for vertTop V0 and [V2,V3,V4] for vertTop V4. In the
                /// first case the run ends at vertMid; in the second it starts there.
                /// </summary>
                public void SetSecondVertexArray(BaseVertex vertMid, BaseVertex vertTop)
                {
                    // vertMid must be interior and vertTop must be an end, otherwise nothing
                    // changes.
                    if (vertMid == this.verts[0] || vertMid == this.verts[this.verts.Length - 1]) return;
                    if (vertTop != this.verts[0] && vertTop != this.verts[this.verts.Length - 1]) return;

                    ArrayList l = new ArrayList();
                    bool foundMid = false;
                    //if vertex order is the way is arrived at in the boolean (WorkShop, not Maya style
                    if (vertTop == this.verts[0]) //start from the front
                    {
                        // Copies from the front up to and including vertMid.
                        for (int i = 0; i < this.verts.Length; i++)
                        {
                            l.Add(this.verts[i]);
                            if (this.verts[i] == vertMid) 
                            {
                                foundMid = true;
                                break;
                            }
                        }
                    }   
                    else if(vertTop == this.verts[this.verts.Length - 1]) //start from the back
                    {
                        //vertMid appears after the half point
                        for (int i = 0; i < this.verts.Length; i++)
                        {
                            // Copies from vertMid, inclusive, through to the end.
                            if (this.verts[i] == vertMid) foundMid = true;
                            if (foundMid == true)
                            {
                                l.Add(this.verts[i]);
                            }
                        }
                    }

                    // Because vertMid is interior, a found run holds at least two vertices. verts2
                    // is replaced only here, so a call that fails keeps any earlier verts2.
                    if (foundMid && l.Count > 1)
                    {
                        this.verts2 = new BaseVertex[l.Count];
                        for(int i = 0; i < this.verts2.Length; i++)
                        {
                            this.verts2[i] = (BaseVertex)l[i];
                        }
                    }
                }

                /// <summary>
                /// Finds vertIn among the interior entries of verts2 and returns the run's two ends
                /// with vertIn's fraction along the run, counted in vertex steps, not distance.
                /// Example: verts2 [V2,V3,V4] and vertIn V3 give V2, V4 and 0.5. A null verts2, or
                /// a vertIn that is absent or an end, yields null, null and 0.
                /// </summary>
                public void RetrieveVertexInsertInfo(BaseVertex vertIn, out BaseVertex vertA, out BaseVertex vertB, out float pos)
                {
                    vertA = null;
                    vertB = null;
                    pos = 0;
                    if (this.verts2 != null)
                    {
                        // There is no break, so if vertIn occurs twice the later position wins.
                        for(int i = 1; i < this.verts2.Length - 1; i++)
                        {
                            if(this.verts2[i] == vertIn)
                            {
                                vertA = this.verts2[0];
                                vertB = this.verts2[this.verts2.Length - 1];
                                pos = (float)(i)/(float)(this.verts2.Length - 1);
                            }
                        }
                    }
                }
            }
            

            /// <summary>
            /// A vertex kept at fraction pos from edgeVertA to edgeVertB, plus an optional second
            /// placement (pos2 with edgeVertA2 and edgeVertB2) read from an EdgeInsertVertexInfo's
            /// verts2 run.
            /// </summary>
            class EdgeInsertVertex
            {
                public BaseVertex vert = null;

                public EdgeInsertVertexInfo edgeInsertVertexInfo = null;

                public float pos = 0;
                public BaseVertex edgeVertA = null;
                public BaseVertex edgeVertB = null;

                public float pos2 = 0;
                public BaseVertex edgeVertA2 = null;
                public BaseVertex edgeVertB2 = null;

                public bool deleted = false; //added sth btw 5/11/09 and 5/14/09 to delete unneeded EIV, when replacing with 
                //the updated (like length 4 versions) of InsertVertices, deleted EIVs will not copy weird attachingGroup (memory blooper)

                public int offset = -1;

                /// <summary>
                /// pos 0 puts vert on edgeVertA and 1 on edgeVertB; the second placement starts
                /// empty.
                /// </summary>
                public EdgeInsertVertex(BaseVertex vert, float pos, BaseVertex edgeVertA, BaseVertex edgeVertB)
                {
                    this.vert = vert;
                    this.pos = pos;

                    this.edgeVertA = edgeVertA;
                    this.edgeVertB = edgeVertB;
                }

                /// <summary>
                /// Linear interpolation between the current end positions. Example: pos 0.25, A at
                /// (0,0,0), B at (4,0,0) puts vert at (1,0,0).
                /// </summary>
                public void UpdatePos()
                {
                    ChamferEdgeOp.SetVertexPosition(this.vert, ChamferEdgeOp.GetVertexPosition(this.edgeVertA) + pos * (ChamferEdgeOp.GetVertexPosition(edgeVertB) - ChamferEdgeOp.GetVertexPosition(edgeVertA)));
                }

                /// <summary>
                /// Does nothing until both second ends are set, for example after
                /// SetInfoOnSecondArray found vert inside verts2.
                /// </summary>
                public void UpdatePos2()
                {
                    if(this.edgeVertA2 != null && this.edgeVertB2 != null)
                    {
                        ChamferEdgeOp.SetVertexPosition(this.vert, ChamferEdgeOp.GetVertexPosition(this.edgeVertA2) + pos2 * (ChamferEdgeOp.GetVertexPosition(edgeVertB2) - ChamferEdgeOp.GetVertexPosition(edgeVertA2)));
                    }
                }

                /// <summary>
                /// Without an info object the second placement keeps its values. With one, it is
                /// overwritten; if vert is not interior to verts2 the ends become null and pos2 0,
                /// which makes UpdatePos2 a no-op. Call after SetSecondVertexArray and before
                /// UpdatePos2.
                /// </summary>
                public void SetInfoOnSecondArray()
                {
                    if(this.edgeInsertVertexInfo != null)
                    {
                        this.edgeInsertVertexInfo.RetrieveVertexInsertInfo(this.vert, out this.edgeVertA2, out this.edgeVertB2, out this.pos2);
                    }
                }

               
            }
        }
    }

}
