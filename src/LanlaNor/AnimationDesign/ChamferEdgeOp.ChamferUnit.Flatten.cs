/*
 * Straightens the geometry around chamfered corners and fixes the side order used when a chamfer
 * follows a custom spline shape. Flatten works per VertexChamferInfo. On the initial pass it
 * gathers the control vertices around each corner and caches them on the info; later passes reuse
 * that cache. It then moves the corner vertex to an average of those controls and spreads the
 * vertices along each edge and smoothing-grid row evenly on straight lines. After that it can lay
 * the stored spline onto the corner and welds pending vertex pairs. Vertex generalFlag marks what
 * Flatten moved, so that the initial pass with an offset can harden the edges between moved
 * vertices. SortCustomShapeInfo walks chains of adjacent edge pairs and decides, per info, which
 * side is A and which is B; Flatten's spline step reads these as edgePair_VertA and
 * edgePair_VertB.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SlimDX;
using System.Windows.Forms;
using LanlaNor;


namespace LanlaNor.AnimationDesign
{
    public partial class ChamferEdgeOp : BaseExtrudeOp
    {

        // ChamferUnit is the unit that can be computed separately for each component
        partial class ChamferUnit
        {
			#region Flatten

            /// <summary>
            /// Every index and interpolation below uses the span segments-offsetSegments. For
            /// example, segments 4 and offsetSegments 1 give span 3: division vertex 2 becomes the
            /// control point, vertices 0 and 1 land at 1/3 and 2/3 of the way from the corner, and
            /// grid element [3][3] is read. With offsetSegments 0 the span is the full segments
            /// count and the far edge ends serve as controls.
            /// </summary>
            void Flatten( int segments, int offsetSegments, bool isInitialPass )
            {
                // A span of zero or less would make the control index negative and the
                // interpolation denominators zero, so such calls change nothing.
                if( offsetSegments >= segments )
                    return;

                if( isInitialPass )
                {
                    // Snapshot of the component's vertex references, refilled only on the initial
                    // pass; later passes reset flags on this same snapshot rather than on the
                    // component's current array.
                    ar_Vertexs = new BaseVertex[ component.ar_Vertexs.Length ];
                    for( int i=0; i<ar_Vertexs.Length; i++ )
                    {
                        ar_Vertexs[ i ]= component.ar_Vertexs[ i ];
                    }
                }

				// Marks are cleared first so that generalFlag means "moved by this call" when the
				// hardening step at the end reads it.
				foreach( Vertex vert in ar_Vertexs )
				{
					if( null != vert )
					{
						vert.generalFlag = false;
					}
			    }

				// Each info describes one chamfered corner vertex. The working lists are built on
				// the initial pass and stored on the info; later passes reuse the vertices chosen
				// with the initial pass's offset instead of recomputing them.
				foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
                {
                    // workingEdges starts as all internal edges and ends as those not claimed by a
                    // couple or pairing. workingVertexVs collects the control vertices whose
                    // average becomes the corner. workingEdgeVs records the edge each non-grid
                    // control vertex came from.
                    ArrayList workingEdges = new ArrayList();
                    ArrayList workingVertexVs = new ArrayList();
                    ArrayList workingEdgeVs = new ArrayList();
                    Vector3 averagePt; bool bStopped;

                    if( isInitialPass )
                    {
                        foreach( Edge edge in vci.internalEdges )
                        {
                            workingEdges.Add( edge );
                        }

                        foreach( AdjEdgePairCouple couple in vci.adjEdgePairCouples )
                        {
                            // A couple whose two adjacent pairs both carry smoothing grids
                            // contributes the diagonal vertex of each grid instead of an edge
                            // vertex; the Contains checks keep a vertex shared by two couples from
                            // being counted twice in the average.
                            if( null != couple.adjEdgePairA && null != couple.adjEdgePairA.vertexSmoothArray &&
                                null != couple.adjEdgePairB && null != couple.adjEdgePairB.vertexSmoothArray )
                            {
                                // Row and column span of each grid, e.g. element [4][4] for
                                // segments 4 and offset 0.
                                Vertex vert1 = couple.adjEdgePairA.vertexSmoothArray[ segments-offsetSegments ][ segments-offsetSegments ];
                                Vertex vert2 = couple.adjEdgePairB.vertexSmoothArray[ segments-offsetSegments ][ segments-offsetSegments ];
                                if( ! workingVertexVs.Contains( vert1 ) )
                                {
                                    workingVertexVs.Add( vert1 );
                                }
                                if( ! workingVertexVs.Contains( vert2 ) )
                                {
                                    workingVertexVs.Add( vert2 );
                                }
                                // The edge is handled through its couple, so it is dropped from
                                // the leftover set.
                                workingEdges.Remove( couple.edge );
                            }
                            else if( vci.smoothControlInternalEdges.Contains( couple.edge ) )
                            {
                                // With no offset the edge's far end vertB is the control; with an
                                // offset inside the span, the division vertex at index span-1 is
                                // used, e.g. index 2 for segments 4 and offset 1.
                                if( 0 == offsetSegments )
                                {
                                    workingVertexVs.Add( couple.vertB );
                                    workingEdgeVs.Add( couple.edge );
                                }
                                else if( segments == offsetSegments )
                                {
                                    workingVertexVs.Add( couple.vertA );
                                    workingEdgeVs.Add( couple.edge );
                                }
                                else
                                {
                                    // edge_divideVerts_table maps an edge to the vertices inserted
                                    // along it; the interpolation below treats index 0 as nearest
                                    // the corner, filling index i at fraction (i+1)/span.
                                    ArrayList verts = (ArrayList)edge_divideVerts_table[ couple.edge ];
                                    workingVertexVs.Add( verts[ segments-offsetSegments-1 ] );
                                    workingEdgeVs.Add( couple.edge );
                                }
                                workingEdges.Remove( couple.edge );
                            }
                        }

                        // Edges paired only with another corner's info keep their end vertices in
                        // the parallel lists paringToOtherVCIOnlyEdgeVertBs and
                        // paringToOtherVCIOnlyEdgeVertAs, indexed like paringToOtherVCIOnlyEdges.
                        // The same offset rule picks the control vertex.
                        for( int i=0; i < vci.paringToOtherVCIOnlyEdges.Count; i++ )
                        {
                            Edge edge = (Edge)vci.paringToOtherVCIOnlyEdges[ i ];
                            if( 0 == offsetSegments )
                            {
                                workingVertexVs.Add( vci.paringToOtherVCIOnlyEdgeVertBs[ i ] );
                                workingEdgeVs.Add( edge );
                            }
                            else if( segments == offsetSegments )
                            {
                                workingVertexVs.Add( vci.paringToOtherVCIOnlyEdgeVertAs[ i ] );
                                workingEdgeVs.Add( edge );
                            }
                            else
                            {
                                ArrayList verts = (ArrayList)edge_divideVerts_table[ edge ];
                                workingVertexVs.Add( verts[ segments-offsetSegments-1 ] );
                                workingEdgeVs.Add( edge );
                            }
                            workingEdges.Remove( edge );
                        }

                        // A corner with no couples and no pairings is controlled by all of its
                        // remaining internal edges.
                        if( ( 0 == vci.adjEdgePairCouples.Count ) &&
                            ( 0 == vci.paringToOtherVCIOnlyEdges.Count ) )
                        {
                            foreach( Edge edge in workingEdges )
                            {
                                if( 0 == offsetSegments )
                                {
                                    for( int i=0; i<vci.internalEdges.Count; i++ )
                                    {
                                        if( edge == vci.internalEdges[ i ] )
                                        {
                                            // internalEdgeVertBs is indexed like internalEdges, so
                                            // the matching end vertex is found through the edge's
                                            // position in that list.
                                            workingVertexVs.Add( vci.internalEdgeVertBs[ i ] );
                                            workingEdgeVs.Add( edge );
                                            break;
                                        }
                                    }
                                }
                                else if( segments == offsetSegments )
                                {
                                    for( int i=0; i<vci.internalEdges.Count; i++ )
                                    {
                                        if( edge == vci.internalEdges[ i ] )
                                        {
                                            workingVertexVs.Add( vci.internalEdgeVertAs[ i ] );
                                            workingEdgeVs.Add( edge );
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    ArrayList verts = (ArrayList)edge_divideVerts_table[ edge ];
                                    workingVertexVs.Add( verts[ segments-offsetSegments-1 ] );
                                    workingEdgeVs.Add( edge );
                                }
                            }
                        }
                        else
                        {
                            // When couples or pairings exist, the leftover edges are kept only for
                            // a vertex on the symmetry center of a component with symmetry active.
                            // In every other case the leftover loop further down does not
                            // reposition their division vertices.
                            if( ( ! chamferEdgeOp.modelDesigner.IsSymmetryFlagOn ) ||
                                ( component.symmetryAxis <= -1 ) ||
                                ( vci.vertex.component.ar_VertexSymmetryInfos[ vci.vertex.vertexIndexInArray ].symmetryNone ) ||
                                ( ! vci.vertex.component.ar_VertexSymmetryInfos[ vci.vertex.vertexIndexInArray ].symmetryCenter ) )
                            {
                                workingEdges.Clear();
                            }
                        }

                        // Stored on the info for later passes, which take the else branch and
                        // reuse these lists as they are.
                        vci.leftOverEdgesFlatten = workingEdges;
                        vci.cornerVertCenterControlVertsFlatten = workingVertexVs;
                        vci.linkedEdges = workingEdgeVs;
                    }
                    else
                    {
                        workingEdges = vci.leftOverEdgesFlatten;
                        workingVertexVs = vci.cornerVertCenterControlVertsFlatten;
                        workingEdgeVs = vci.linkedEdges;
                    }

                    // A corner with no control vertices is left untouched, including its spline
                    // and weld steps.
                    if( 0 != workingVertexVs.Count )
                    {
                        averagePt = new Vector3( 0, 0, 0 );

                        bStopped = false;
                        // For a corner with two selected edges and grouped internal edges, the
                        // corner is the average of per-group averages, so groups of different size
                        // weigh equally. For example, groups {P1,P2} and {P3} with P1=(0,0,0),
                        // P2=(2,0,0) and P3=(4,0,0) give (1,0,0) and (4,0,0), so the corner is
                        // (2.5,0,0); the plain average would give (2,0,0).
                        if( vci.isTwoSelectedEdge && 0 < vci.arInternalEdges.Count )
                        {
                            bStopped = true;
                            for( int i=0; i<vci.arInternalEdges.Count; i++ )
                            {
                                // Each element of arInternalEdges is itself a list of edges; each
                                // edge's control vertex is found by its position in workingEdgeVs.
                                ArrayList edges = (ArrayList)vci.arInternalEdges[ i ];
                                Vector3 edgeAveragePt = new Vector3( 0, 0, 0 );
                                for( int j=0; j<edges.Count; j++ )
                                {
                                    Edge edge = (Edge)edges[ j ];
                                    Vertex vert = null;
                                    for( int k=0; k<workingEdgeVs.Count; k++ )
                                    {
                                        if( edge == workingEdgeVs[ k ] )
                                        {
                                            vert = (Vertex)workingVertexVs[ k ];
                                            break;
                                        }
                                    }
                                    // If any edge of a group has no recorded control vertex, the
                                    // grouped average is abandoned and the plain average below
                                    // decides the corner.
                                    if( null == vert )
                                    {
                                        bStopped = false;
                                        break;
                                    }
                                    // Positions here are read straight from vPos_XXX of this
                                    // component's geometry infos, while the plain average reads
                                    // through GetVertexPosition.
                                    edgeAveragePt += component.ar_VertexGeometryInfos[ vert.vertexIndexInArray ].vPos_XXX;
                                }
                                if( ! bStopped )
                                {
                                    break;
                                }

                                edgeAveragePt *= 1.0f / (float)edges.Count;
                                averagePt += edgeAveragePt;
                            }

                            // When the grouped average was abandoned, this still writes a partial
                            // value, which the plain average below then replaces.
                            averagePt /= (float)vci.arInternalEdges.Count;

                            SetVertexPosition( vci.vertex, averagePt );
                        }

                        // Plain centroid of all control vertices; e.g. (0,0,0), (2,0,0) and
                        // (1,3,0) give (1,1,0).
                        if( ! bStopped )
                        {
                            averagePt = new Vector3( 0, 0, 0 );
                            foreach( Vertex vert in workingVertexVs )
                            {
                                averagePt += GetVertexPosition( vert );
                            }
                            averagePt *= 1.0f / (float)workingVertexVs.Count;
                            SetVertexPosition( vci.vertex, averagePt );
                        }

                        // Each couple rebuilds the strip between the corner and its two smoothing
                        // grids, or just its edge when the grids are missing.
                        foreach( AdjEdgePairCouple couple in vci.adjEdgePairCouples )
                        {
                            if( null != couple.adjEdgePairA && null != couple.adjEdgePairA.vertexSmoothArray &&
                                null != couple.adjEdgePairB && null != couple.adjEdgePairB.vertexSmoothArray )
                            {
                                Vertex vert1 = couple.adjEdgePairA.vertexSmoothArray[ segments-offsetSegments ][ segments-offsetSegments ];
                                Vertex vert2 = couple.adjEdgePairB.vertexSmoothArray[ segments-offsetSegments ][ segments-offsetSegments ];
                                // Marked so that edges among these vertices are hardened at the
                                // end of an initial pass with an offset.
                                vert1.generalFlag = true;
                                vert2.generalFlag = true;

                                couple.adjEdgePairA.vertexSmoothArray[ segments-offsetSegments ][0].generalFlag = true;

                                Vector3 cornerPos = averagePt;
                                // The couple's control point is the midpoint of the two grid
                                // diagonal vertices. It is written to vertB with no offset, or to
                                // column 0 of grid A's row span otherwise.
                                Vector3 controlPos = 0.5f * ( GetVertexPosition( vert1 ) + GetVertexPosition( vert2 ) );

                                if( 0 == offsetSegments )
                                {
                                    SetVertexPosition( couple.vertB, controlPos );
                                }
                                else if( offsetSegments == segments )
                                {
                                    SetVertexPosition( couple.vertA, controlPos );
                                }
                                else
                                {
                                    SetVertexPosition( couple.adjEdgePairA.vertexSmoothArray[ segments-offsetSegments ][0], controlPos );
                                }

                                // Division vertices 0 to span-2 of the couple's edge are spaced
                                // evenly from the corner to the control point; for span 4 they sit
                                // at 1/4, 2/4 and 3/4 of the way.
                                ArrayList verts = (ArrayList)edge_divideVerts_table[ couple.edge ];
                                for( int i=0; i < segments-offsetSegments-1; i++ )
                                {
                                    SetVertexPosition( (Vertex)verts[ i ], cornerPos + ( controlPos - cornerPos ) * ( (float)( i+1 ) / (float)( segments-offsetSegments ) ) );
                                }

                                // With an offset, each grid row past span (span+1 up to segments)
                                // gets its column 0 set to the midpoint of both grids' column
                                // span. Each such row's inner columns are then spread evenly
                                // between column 0 and column span, in both grids.
                                if( 0 < offsetSegments )
                                {
                                    for( int offset = 0; offset < offsetSegments; offset ++ )
                                    {
                                        Vertex vert3 = couple.adjEdgePairA.vertexSmoothArray[ segments-offsetSegments + offset + 1 ][ segments-offsetSegments ];
                                        Vertex vert4 = couple.adjEdgePairB.vertexSmoothArray[ segments-offsetSegments + offset + 1 ][ segments-offsetSegments ];
                                        vert3.generalFlag = true;
                                        vert4.generalFlag = true;

                                        Vector3 controlPos2 = 0.5f * ( GetVertexPosition( vert3 ) + GetVertexPosition( vert4 ) );

                                        SetVertexPosition( couple.adjEdgePairA.vertexSmoothArray[ segments-offsetSegments + offset + 1 ][0], controlPos2 );

                                        for( int k=0; k<2; k++ )
                                        {
                                            AdjEdgePair adjEdgePair = ( 0 ==k ) ? couple.adjEdgePairA : couple.adjEdgePairB;

                                            if( null != adjEdgePair && null != adjEdgePair.vertexSmoothArray )
                                            {
                                                Vertex[] verts2 = adjEdgePair.vertexSmoothArray[ segments-offsetSegments + offset + 1 ];

                                                Vector3 v0 = GetVertexPosition( verts2[0] );
                                                Vector3 v1 = GetVertexPosition( verts2[ segments-offsetSegments ] );
                                                for( int i=1; i < segments-offsetSegments; i++ )
                                                {
                                                    SetVertexPosition( verts2[i], v0 + ( v1 - v0 ) * ( (float)i / (float)( segments-offsetSegments ) ) );
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Without smoothing grids, the control point is vertB with no
                                // offset, or division vertex span-1 with an offset inside the
                                // span.
                                ArrayList verts = (ArrayList)edge_divideVerts_table[ couple.edge ];
                                Vector3 cornerPos = averagePt;
                                Vector3 controlPos;

                                {
                                    if( 0 == offsetSegments )
                                    {
                                        controlPos = GetVertexPosition( couple.vertB );
                                    }
                                    else if( offsetSegments == segments )
                                    {
                                        controlPos = averagePt;
                                    }
                                    else
                                    {
                                        controlPos = GetVertexPosition( (Vertex)verts[ segments-offsetSegments-1 ] );
                                    }
                                }

                                for( int i=0; i < segments-offsetSegments-1; i++ )
                                {
                                    // Indices beyond the edge's division list are skipped rather
                                    // than read.
                                    if( i < verts.Count )
                                    {
                                        Vertex vert = (Vertex)verts[ i ];
                                        SetVertexPosition( vert, cornerPos + ( controlPos - cornerPos ) * ( (float)( i+1 ) / (float)( segments-offsetSegments ) ) );
                                        vert.generalFlag = true;
                                    }
                                }
                                // The control division vertex itself is marked too, so edges
                                // ending at it can be hardened.
                                if( 0 < offsetSegments )
                                {
                                    ((Vertex)verts[ segments-offsetSegments-1 ]).generalFlag = true;
                                }
                                vci.vertex.generalFlag = true;
                            }


                            // Whichever branch ran, every row 1 to span of each present grid has
                            // its inner columns spread evenly between column 0 and column span;
                            // e.g. span 3 puts columns 1 and 2 at 1/3 and 2/3. Only the inner
                            // vertices of the last row (row span) are marked.
                            for( int k=0; k<2; k++ )
                            {
                                AdjEdgePair adjEdgePair = ( 0 ==k ) ? couple.adjEdgePairA : couple.adjEdgePairB;

                                if( null != adjEdgePair && null != adjEdgePair.vertexSmoothArray )
                                {
                                    for( int i=1; i < segments-offsetSegments+1; i++ )
                                    {
                                        Vertex[] verts = adjEdgePair.vertexSmoothArray[ i ];

                                        Vector3 v0= GetVertexPosition( verts[0] );
                                        Vector3 v1 = GetVertexPosition( verts[ segments-offsetSegments ] );

                                        for( int j=1; j < segments-offsetSegments; j++ )
                                        {
                                            Vertex vert = verts[ j ];
                                            SetVertexPosition( vert, v0 + ( v1 - v0 ) * ( (float)j / (float)( segments-offsetSegments ) ) );
                                            if( i == segments-offsetSegments )
                                            {
                                                vert.generalFlag = true;
                                            }
                                        }
                                    }
                                }
                            }

                        }


                        // First the edges paired only with other infos, then the leftover edges,
                        // get their division vertices spread from the corner to a control point.
                        for( int k=0; k<2; k++ )
                        {
                            ArrayList edgesArray = ( 0 ==k ) ? vci.paringToOtherVCIOnlyEdges : workingEdges;

							if( null != edgesArray )
							{
								foreach( Edge edge in edgesArray )
								{
									ArrayList verts = (ArrayList)edge_divideVerts_table[ edge ];
									vci.vertex.generalFlag = true;
									Vector3 cornerPos = averagePt;
									// controlPos defaults to the corner, so an edge whose end is
									// not found below has its division vertices collapsed onto the
									// corner.
									Vector3 controlPos = cornerPos;
									if( 0 == offsetSegments )
									{
										// For an edge of this component the control is its own
										// vertB. Otherwise it is the vertB recorded with the
										// matching couple, or, failing that, with the matching
										// pairing entry.
										if( Edge.ContainedInComponent( edge ) )
										{
											controlPos = GetVertexPosition( Edge.GetVertB( edge ) );
										}
										else
										{
											bool bFound = false;
											foreach( AdjEdgePairCouple apc in vci.adjEdgePairCouples )
											{
												if( edge == apc.edge )
												{
													controlPos = GetVertexPosition( apc.vertB );
													bFound = true;
													break;
												}
											}
											if( ! bFound )
											{
												for( int i=0; i<vci.paringToOtherVCIOnlyEdges.Count; i++ )
												{
													if( edge == vci.paringToOtherVCIOnlyEdges[ i ] )
													{
														controlPos = GetVertexPosition( (Vertex)vci.paringToOtherVCIOnlyEdgeVertBs[ i ] );
														break;
													}
												}
											}
										}
									}
									else if( segments == offsetSegments )
									{
										if( Edge.ContainedInComponent( edge ) )
										{
											controlPos = GetVertexPosition( Edge.GetVertA( edge ) );
										}
										else
										{
											bool bFound = false;
											foreach( AdjEdgePairCouple apc in vci.adjEdgePairCouples )
											{
												if( edge == apc.edge )
												{
													controlPos = GetVertexPosition( apc.vertA );
													bFound = true;
													break;
												}
											}
											if( ! bFound )
											{
												for( int i=0; i<vci.paringToOtherVCIOnlyEdges.Count; i++ )
												{
													if( edge == vci.paringToOtherVCIOnlyEdges[ i ] )
													{
														controlPos = GetVertexPosition( (Vertex)vci.paringToOtherVCIOnlyEdgeVertAs[ i ] );
														break;
													}
												}
											}
										}
									}
									else
									{
										// With an offset inside the span, the division vertex at
										// span-1 is the control and is marked as moved.
										Vertex vert = (Vertex)verts[ segments-offsetSegments-1 ];
										controlPos = GetVertexPosition( vert );
										vert.generalFlag = true;
									}
									for( int i=0; i < segments-offsetSegments-1; i++ )
									{
										if( i < verts.Count )
										{
											Vertex vert = (Vertex)verts[ i ];
											SetVertexPosition( vert, cornerPos + ( controlPos - cornerPos ) * ( (float)( i+1 ) / (float)( segments-offsetSegments ) ) );
											vert.generalFlag = true;
										}
									}
								}
							}
						}

                        // With spline shaping, a corner qualifies when both side ends A and B are
                        // set and in this component and moveDir is nonzero. Its vertex chain is
                        // then replaced by the stored spline shape, mapped into a frame built on
                        // those ends.
                        if( chamferEdgeOp.useSpline && null != vci.edgePair_VertA && null != vci.edgePair_VertB && Vector3.Zero != vci.moveDir && Vertex.ContainedInComponent( vci.edgePair_VertA ) && Vertex.ContainedInComponent( vci.edgePair_VertB ) )
                        {
                            Vector3 pos1 = component.ar_VertexGeometryInfos[ vci.edgePair_VertA.vertexIndexInArray ].vPos_XXX;
                            Vector3 vZ = component.ar_VertexGeometryInfos[ vci.edgePair_VertB.vertexIndexInArray ].vPos_XXX - pos1;
                            float fLen = vZ.Length();

                            // Ends closer than the snap range give no usable direction, so the
                            // shape is skipped.
                            if( My3DUtil.generalSnapRange < fLen )
                            {
                                vZ = My3DUtil.NormalizeVector3( vZ );
                                if( vZ != Vector3.Zero )
                                {
                                    // vZ runs from end A to end B, vX is perpendicular to moveDir
                                    // and vZ, and vY is perpendicular to both, giving three unit
                                    // axes.
                                    Vector3 vX = My3DUtil.NormalizeVector3( Vector3.Cross( vci.moveDir, vZ ) );
                                    Vector3 vY = Vector3.Cross( vZ, vX );
                                    Matrix mat = Matrix.Identity;
                                    // In SlimDX's row-vector convention these rows send local x
                                    // along vY, local y along vZ and local z along vX, then add
                                    // pos1. After the scaling below, local (0,1,0) lands exactly
                                    // on end B.
                                    mat.M11 = vY.X; mat.M12 = vY.Y; mat.M13 = vY.Z;
                                    mat.M21 = vZ.X; mat.M22 = vZ.Y; mat.M23 = vZ.Z;
                                    mat.M31 = vX.X; mat.M32 = vX.Y; mat.M33 = vX.Z;
                                    mat.M41 = pos1.X; mat.M42 = pos1.Y; mat.M43 = pos1.Z;
                                    // Scaling is applied before the frame, so every local axis is
                                    // stretched by the A-to-B distance, and local x is stretched
                                    // further by the extrude scale value from the chamfer control.
                                    mat = Matrix.Scaling( new Vector3( (float)chamferEdgeOp.modelDesigner.mainForm.edgeModControl.chamferEdgeCtrl.nudExtrudeScale.Value * fLen, fLen, fLen ) ) * mat;

                                    // With a reference move direction, the result is stretched
                                    // again by that direction's length along the x axis of the
                                    // reference scale frame. The inverse brings points into that
                                    // frame, Scaling stretches x, and the matrix takes them back.
                                    if( null != vci.refMoveDir )
                                    {
                                        float length = vci.refMoveDir.v.Length();
                                        mat = mat * Matrix.Invert( vci.refMatScale.matrix ) * Matrix.Scaling( length, 1, 1 ) * vci.refMatScale.matrix;
                                    }

                                    // Points are ordered end A, the A-side vertices in reverse,
                                    // the corner, the B-side vertices, then end B. The shape is
                                    // applied only when this count equals the number of stored
                                    // spline points, pairing them one to one.
                                    ArrayList pts = new ArrayList();
                                    pts.Add( vci.edgePair_VertA );
                                    if( null != vci.edgePair_VertsA )
                                    {
                                        for( int i=0; i < vci.edgePair_VertsA.Count; i++ )
                                        {
                                            pts.Add( vci.edgePair_VertsA[ vci.edgePair_VertsA.Count-1 -i ] );
                                        }
                                    }
                                    pts.Add( vci.vertex );
                                    if( null != vci.edgePair_VertsB )
                                    {
                                        for( int i=0; i < vci.edgePair_VertsB.Count; i++ )
                                        {
                                            pts.Add( vci.edgePair_VertsB[ i ] );
                                        }
                                    }
                                    pts.Add( vci.edgePair_VertB );

                                    if( pts.Count == chamferEdgeOp.splinePts.Length )
                                    {
                                        for( int i=0; i < pts.Count; i++ )
                                        {
                                            if( i <= chamferEdgeOp.splinePts.Length - 1 )
                                            {
                                                Vertex vert = (Vertex)pts[ i ];
                                                Vector3 pos = (Vector3)chamferEdgeOp.splinePts[ i ];
                                                pos = Vector3.TransformCoordinate( pos, mat );
                                                // Written directly to the geometry info rather than
                                                // through SetVertexPosition, then mirrored with
                                                // MoveSymmetryVertex.
                                                component.ar_VertexGeometryInfos[ vert.vertexIndexInArray ].vPos_XXX = pos;
                                                MoveSymmetryVertex( vert );
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Pending weld pairs are joined when both vertices are still in the
                        // component; if ModelUtil.Weld2Vertices returns false, Util.Weld2Vertices
                        // is tried with the same arguments. This loop is inside the per-corner
                        // loop, so it runs once for each corner that had control vertices.
                        foreach( Vertex vert in tb_VertWeld_VerteWeldTarget.Keys )
                        {
                            VerteWeldTarget vwt = (VerteWeldTarget)tb_VertWeld_VerteWeldTarget[ vert ];
                            Vertex targetVert = vwt.vert;
                            if( null != targetVert )
                            {
                                if( Vertex.ContainedInComponent( vert ) &&
                                    Vertex.ContainedInComponent( targetVert ) )
                                {
                                    if( ! ModelUtil.Weld2Vertices( (Vertex)vert, (Vertex)targetVert, false, false, false, true, false, null ) )
                                    {
                                        Util.Weld2Vertices( (Vertex)vert, (Vertex)targetVert, false, false, false, true, false, null );
                                    }
                                }
                            }
                        }
                    }
                }

                // Only on the initial pass with an offset: edges whose two ends were both marked
                // during this call are hardened as one set.
                if( isInitialPass && 0 < offsetSegments )
                {
                    ArrayList faitEdges = new ArrayList();
                    foreach( Edge edge in component.ar_Edges )
                    {
                        if( null != edge )
                        {
                            if( Edge.GetVertA( edge ).generalFlag && Edge.GetVertB( edge ).generalFlag )
                            {
                                faitEdges.Add( edge );
                            }
                        }
                    }
                    Component.HardenEdges( component, faitEdges );
                }
            }


			#endregion Flatten

			#region SortCustomShapeInfo

            /// <summary>
            /// Runs only with spline shaping. It walks each chain of adjacent edge pairs from the
            /// first unvisited corner and sets every reached info's A and B sides
            /// (edgePair_EdgeA/VertA and EdgeB/VertB) consistently along the chain. The orientation
            /// is chosen once per chain from the view direction. generalFlag on infos and edge
            /// pairs marks them visited; this method sets those flags but never clears them.
            /// </summary>
            void SortCustomShapeInfo()
            {
                if( ! chamferEdgeOp.useSpline )
                {
                    return;
                }

                // Snapshot of the table's values, used both as the outer loop and for finding the
                // info at the held edge's other end.
                ArrayList workingVertexChamferInfos = new ArrayList();
                foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
                {
                    workingVertexChamferInfos.Add( vci );
                }

                int iTotalVertices = 0;
                int iTotalChecked = 0;
                foreach( VertexChamferInfo vci in workingVertexChamferInfos )
                {
                    // An info already reached as an endpoint of some chain is skipped here, so
                    // each chain is started only once.
                    if( Vertex.ContainedInComponent( vci.vertex ) && ! vci.generalFlag )
                    {
                        vci.generalFlag = true;
                        iTotalChecked ++;

                        bool bStopImmediately = false;
                        ArrayList workingEdgePairs = new ArrayList();
                        ArrayList verticesForEdgePairs = new ArrayList();

                        Vertex vertAForBStopedPt = null;
                        // The info's unvisited edge pairs seed the walk, each recorded with this
                        // info in verticesForEdgePairs at the same index.
                        if( null != vci.edgePair11 && ! vci.edgePair11.generalFlag )
                        {
                            workingEdgePairs.Add( vci.edgePair11 );
                            vci.edgePair11.generalFlag = true;
                            // Both branches record edgePair_Vert1 as the reference vertex for the
                            // stop test below.
                            vertAForBStopedPt = vci.edgePair_Vert1;
                            iTotalVertices ++;
                            verticesForEdgePairs.Add( vci );
                        }
                        if( null != vci.edgePair12 && ! vci.edgePair12.generalFlag )
                        {
                            workingEdgePairs.Add( vci.edgePair12 );
                            vci.edgePair12.generalFlag = true;
                            vertAForBStopedPt = vci.edgePair_Vert1;
                            iTotalVertices ++;
                            verticesForEdgePairs.Add( vci );
                        }

                        if( 0 < workingEdgePairs.Count )
                        {
                            // moveDir starts along the first selected edge, from the corner to its
                            // other end, in world coordinates.
                            Edge heldEdge = (Edge)vci.selectedEdges[ 0 ];
                            BaseVertex targetVert = ( Edge.GetVertA( heldEdge ) != vci.vertex ) ? Edge.GetVertA( heldEdge ) : Edge.GetVertB( heldEdge );
                            Vector3 moveDir = BaseVertex.ComputeWorldPosition( targetVert ) - BaseVertex.ComputeWorldPosition( vci.vertex );

                            VertexChamferInfo vci1 = null;
                            foreach( VertexChamferInfo vci0 in workingVertexChamferInfos )
                            {
                                if( vci0.vertex == targetVert )
                                {
                                    vci1 = vci0;
                                    break;
                                }
                            }

                            // v sums terms over the chamfer points of this corner, and of the info
                            // at the held edge's other end if one exists. Each term is the cross
                            // product of the point's unit direction toward its move limit with
                            // moveDir. Each term is flipped to agree in sign with the running sum,
                            // so terms from opposite sides add instead of cancelling.
                            Vector3 v = Vector3.Zero;
                            if( null != vci1 )
                            {
                                for( int i=0; i<2; i++ )
                                {
                                    VertexChamferInfo vci0 = ( 0 == i ) ? vci : vci1;
                                    foreach( ChamferPoint cp in chamferPoints )
                                    {
                                        if( vci0.vertex == cp.originalVertex && null != cp.moveLimitVertex )
                                        {
                                            Vector3 v1 = Vector3.Cross( My3DUtil.NormalizeVector3( BaseVertex.ComputeWorldPosition( cp.moveLimitVertex ) - BaseVertex.ComputeWorldPosition( vci0.vertex ) ), moveDir );
                                            if( Vector3.Dot( v, v1 ) < 0.0f )
                                            {
                                                v1 = - v1;
                                            }
                                            v += v1;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach( ChamferPoint cp in chamferPoints )
                                {
                                    if( vci.vertex == cp.originalVertex && null != cp.moveLimitVertex )
                                    {
                                        Vector3 v1 = Vector3.Cross( My3DUtil.NormalizeVector3( BaseVertex.ComputeWorldPosition( cp.moveLimitVertex ) - BaseVertex.ComputeWorldPosition( vci.vertex ) ), moveDir );
                                        if( Vector3.Dot( v, v1 ) < 0.0f )
                                        {
                                            v1 = - v1;
                                        }
                                        v += v1;
                                    }
                                }
                            }
                            // moveDir is then turned perpendicular to both the held edge and that
                            // summed vector; if the sum is zero, the edge direction is kept.
                            if( Vector3.Zero != v )
                            {
                                moveDir = My3DUtil.NormalizeVector3( Vector3.Cross( moveDir, v ) );
                            }

                            // The view axis most aligned with moveDir becomes the reference
                            // direction, with the view's third row negated. Ties fall back to Y:
                            // |cos| values 0.2, 0.7 and 0.7 for X, Y and Z pick Y, because Z is
                            // not strictly larger.
                            Matrix directionalViewDefinitionMatrix = chamferEdgeOp.graphicWindow.selectedPresentTarget.directionalViewDefinitionMatrix;
                            Vector3 directionX = new Vector3( directionalViewDefinitionMatrix.M11, directionalViewDefinitionMatrix.M12, directionalViewDefinitionMatrix.M13 );
                            Vector3 directionY = new Vector3( directionalViewDefinitionMatrix.M21, directionalViewDefinitionMatrix.M22, directionalViewDefinitionMatrix.M23 );
                            Vector3 directionZ = - new Vector3( directionalViewDefinitionMatrix.M31, directionalViewDefinitionMatrix.M32, directionalViewDefinitionMatrix.M33 );
                            float cosX = Math.Abs( Vector3.Dot( moveDir, directionX ) );
                            float cosY = Math.Abs( Vector3.Dot( moveDir, directionY ) );
                            float cosZ = Math.Abs( Vector3.Dot( moveDir, directionZ ) );
                            Vector3 refDir = directionY;
                            if( ( cosX > cosY ) && ( cosX > cosZ ) )
                            {
                                refDir = directionX;
                            }
                            else if( ( cosZ > cosY ) && ( cosZ > cosX ) )
                            {
                                refDir = directionZ;
                            }

                            // Among this corner's chamfer points with a move limit, the one whose
                            // offset to its limit has the smallest dot product with the reference
                            // direction is chosen.
                            float dot = float.MaxValue;
                            ChamferPoint chamferPoint = null;
                            int iTotal = 0;
                            foreach( ChamferPoint cp in chamferPoints )
                            {
                                if( vci.vertex == cp.originalVertex && null != cp.moveLimitVertex )
                                {
                                    iTotal ++;
                                    float dotProduct = Vector3.Dot( BaseVertex.ComputeWorldPosition( cp.moveLimitVertex ) - BaseVertex.ComputeWorldPosition( vci.vertex ) , refDir );
                                    if( dot > dotProduct )
                                    {
                                        dot = dotProduct;
                                        chamferPoint = cp;
                                    }
                                }
                            }
                            // A single such point reverses the chain when it lies behind the
                            // reference direction (dot below zero). With several, the chain is
                            // reversed when the chosen point's result vertex is not the recorded
                            // edgePair_Vert1. With none, it is not reversed.
                            if( 1 == iTotal )
                            {
                                bStopImmediately = ( dot < 0 );
                            }
                            else if( ( null != chamferPoint ) && (chamferPoint.resultVertex != vertAForBStopedPt ) )
                            {
                                bStopImmediately = true;
                            }

                            // Breadth-first walk: each wave orients the infos at both ends of its
                            // edge pairs, then collects their unvisited sibling pairs as the next
                            // wave. The loop ends when a wave adds no new pair.
                            int iChecks = 0;
                            while( 0 < workingEdgePairs.Count )
                            {
                                iChecks ++;
                                for( int i=0; i<workingEdgePairs.Count; i++ )
                                {
                                    AdjEdgePair edgePair = (AdjEdgePair)workingEdgePairs[ i ];
                                    VertexChamferInfo vci2 = (VertexChamferInfo)verticesForEdgePairs[ i ];
                                    if( null != edgePair.vciA )
                                    {
                                        // Marking the end infos visited also keeps the outer loop
                                        // from starting a new chain at them.
                                        edgePair.vciA.generalFlag = true;
                                    }
                                    if( null != edgePair.vciB )
                                    {
                                        edgePair.vciB.generalFlag = true;
                                    }

                                    for( int j=0; j<2; j++ )
                                    {
                                        AdjEdgePair workEdgePair = edgePair;
                                        if( null != workEdgePair )
                                        {
                                            for( int k=0; k<2; k++ )
                                            {
                                                VertexChamferInfo workVCI = ( 0 ==k ) ? workEdgePair.vciA : workEdgePair.vciB;
                                                // An info is oriented only by the first wave that
                                                // reaches it, because edgePair_EdgeA is non-null
                                                // afterwards.
                                                if( null != workVCI && Vertex.ContainedInComponent( workVCI.vertex ) && null == workVCI.edgePair_EdgeA )
                                                {
                                                    // A pair listed as the info's edgePair11 or
                                                    // edgePair12 normally makes side 1 the A side;
                                                    // bStopImmediately swaps the sides for the whole
                                                    // chain.
                                                    if( bStopImmediately )
                                                    {
                                                        if( ( workVCI.edgePair11 == workEdgePair ) || ( workVCI.edgePair12 == workEdgePair ) )
                                                        {
                                                            workVCI.edgePair_EdgeA = workVCI.edgePair_Edge2;
                                                            workVCI.edgePair_VertA = workVCI.edgePair_Vert2;
                                                            workVCI.edgePair_EdgeB = workVCI.edgePair_Edge1;
                                                            workVCI.edgePair_VertB = workVCI.edgePair_Vert1;
                                                        }
                                                        else
                                                        {
                                                            workVCI.edgePair_EdgeA = workVCI.edgePair_Edge1;
                                                            workVCI.edgePair_VertA = workVCI.edgePair_Vert1;
                                                            workVCI.edgePair_EdgeB = workVCI.edgePair_Edge2;
                                                            workVCI.edgePair_VertB = workVCI.edgePair_Vert2;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if( ( workVCI.edgePair11 == workEdgePair ) || ( workVCI.edgePair12 == workEdgePair ) )
                                                        {
                                                            workVCI.edgePair_EdgeA = workVCI.edgePair_Edge1;
                                                            workVCI.edgePair_VertA = workVCI.edgePair_Vert1;
                                                            workVCI.edgePair_EdgeB = workVCI.edgePair_Edge2;
                                                            workVCI.edgePair_VertB = workVCI.edgePair_Vert2;
                                                        }
                                                        else
                                                        {
                                                            workVCI.edgePair_EdgeA = workVCI.edgePair_Edge2;
                                                            workVCI.edgePair_VertA = workVCI.edgePair_Vert2;
                                                            workVCI.edgePair_EdgeB = workVCI.edgePair_Edge1;
                                                            workVCI.edgePair_VertB = workVCI.edgePair_Vert1;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                ArrayList tempEdgePairs = new ArrayList();
                                ArrayList tempVertexes = new ArrayList();
                                for( int i=0; i<workingEdgePairs.Count; i++ )
                                {
                                    AdjEdgePair edgePair = (AdjEdgePair)workingEdgePairs[ i ];
                                    VertexChamferInfo otherVCI = (VertexChamferInfo)verticesForEdgePairs[ i ];
                                    if( null != otherVCI )
                                    {
                                        for( int j=0; j<2; j++ )
                                        {
                                            // Unvisited siblings form the next wave. Each is
                                            // paired with the current pair's end info that is not
                                            // the one it was reached from, or with null if either
                                            // end is missing; a null entry stops expansion from
                                            // that pair on the next wave.
                                            AdjEdgePair ep1 = ( 0 == j ) ? edgePair.siblingA : edgePair.siblingB;
                                            if( null != ep1 && ! ep1.generalFlag )
                                            {
                                                tempEdgePairs.Add( ep1 );
                                                ep1.generalFlag = true;
                                                iTotalVertices ++;

                                                VertexChamferInfo vci3 = null;
                                                if( ( null != edgePair.vciA ) && ( null != edgePair.vciB ) )
                                                {
                                                    vci3 = ( edgePair.vciA != otherVCI ) ? edgePair.vciA : edgePair.vciB;
                                                }
                                                tempVertexes.Add( vci3 );
                                            }
                                        }
                                    }
                                }
                                // The new wave replaces the old one; flagged pairs are never
                                // re-added, so the walk ends.
                                workingEdgePairs = tempEdgePairs;
                                verticesForEdgePairs = tempVertexes;
                            }
                        }
                    }
                }
            }

			#endregion
        }
    }
}
