/*
 * Repositions the vertices created by an edge chamfer for a given chamfer amount and later
 * finalizes the result. MoveChamferPoints(float) computes every position from stored originals
 * rather than from the previous call: the optional extrude push comes first, then dummy chamfer
 * points, main chamfer points, inserted vertices and extra inserted vertices. It then mirrors them
 * when symmetry is on, smooths, and calls Update2 to gather the vertices to refresh and optionally
 * snap them to a retopo reference surface. Last it applies UV changes and calls Update to refresh
 * the mesh. FinalUpdate picks the new edge selection, welds points that hit their move limit (a
 * flag MoveChamferPoints sets) and bridge pairs, then rebuilds symmetry and the mesh. Many passes
 * use generalFlag on vertices, edges and polygons as scratch marks, so each pass clears or sets
 * the flags before reading them.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
	// holds extruded vertices and provides implementation of edge extrusion
	//
	public partial class ChamferEdgeOp : BaseExtrudeOp
	{
		partial class ChamferUnit
		{
			public void MoveChamferPoints( float amount )
			{
				// The amount returned by ChamferAmount for this component drives everything below.
				// Chamfer points use its absolute value, while inserted vertices and UV moves use
				// it signed.
				amount = chamferEdgeOp.ChamferAmount( component, amount );

				// Move-limit clamping of chamfer points happens only when this is true, that is
				// when the unit is not boolean style; the same flag is passed to the UV move
				// infos.
				bool isBooleanModeOperation = ! isBooleanStyle;
					
				// handle extrude style first as final position of each vertex must be known
				// before chamfering occurs
				if( chamferEdgeOp.extrudeStyle )
				{
					// move every chamfer point into position according to its push distance
					// moveDir calculated at orig position
					foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
					{
						// Built from vOriginal each call, so repeated calls with different amounts
						// do not accumulate. Example: push 1, totalExtrudeAmount 0.5 and moveDir
						// (0,1,0) place the vertex at vOriginal + (0,0.5,0).
						Vector3 vertToPos = vci.vOriginal + chamferEdgeOp.push * chamferEdgeOp.modelDesigner.extrudeEdgeOp.totalExtrudeAmount * vci.moveDir;
						SetVertexPosition( vci.vertex, vertToPos );
						MoveSymmetryVertex( vci.vertex );
					}
				}

				// dummy chamfer points
				foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
				{
					// Dummy points move only along the weighted A direction, without any
					// move-limit clamping, and only while their result vertex is still in the
					// component.
					foreach( ChamferPoint cp in vci.chamferPts_Dummy )
					{
						if( BaseVertex.ContainedInComponent( cp.resultVertex ) )
						{
							float moveAmount = Math.Abs( amount );
							Vertex vTo = (Vertex)cp.resultVertex;
				
							Vector3 thisMoveDir = moveAmount * cp.MoveDirA( vertex_weight_table, edge_weight_table );
							SetVertexPosition( vTo, Util.ConfinePositionValue( cp.originalPos + thisMoveDir ));

							if( chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )
							{
								Vertex vSym = (Vertex)BaseVertex.GetSymmetricalVertex( vTo );
								if( vSym != null )
									Util.UpdateSymmetricalVertexPosition( vTo, vSym, vTo.component.ar_VertexGeometryInfos[vTo.vertexIndexInArray].vPos_XXX );
							}
						}
					}
				}
				// move each chamfer point - must use pushed position if main extrusion is used
				foreach( ChamferPoint cp in chamferPoints )
				{
					if( ! cp.deleted )
					{
						float moveAmount = Math.Abs( amount );
						// Reset on every call so the flag reflects only the latest amount;
						// FinalUpdate reads it to decide which points to weld.
						cp.moveLimitReached = false;

						if( isBooleanModeOperation )
						{
							Vector3 moveAAsV3 = moveAmount * cp.MoveDirA( vertex_weight_table, edge_weight_table );  // And weighting 
							// With only edge A the A direction and moveAMax bound the move; when
							// edge B exists, the combined direction and moveMax are used instead.
							float maxMoveA = cp.moveAMax;  // in case no originalEdgeB
							if( cp.originalEdgeB != null )
							{
								moveAAsV3 = moveAmount * cp.MoveDir( vertex_weight_table, edge_weight_table ); // Or weighting
								maxMoveA = cp.moveMax;
							}
							// Clamp scales the amount so the move length equals the limit.
							// Example: amount 2 and direction length 3 give length 6; with a limit
							// of 3 the new amount is 2*3/6 = 1. A non-finite result from the
							// division leaves the amount unchanged.
							if( moveAAsV3.Length() > maxMoveA && ! cp.moveAMaxFinite )	// Length() handles negative cases too as Length always positive so reducePtA always gives positive return value - values can only move outward 
							{
								cp.moveLimitReached = true;
								// scale move amount proportionately
								float newAmount = moveAmount * maxMoveA / moveAAsV3.Length();
								if( ! float.IsInfinity( newAmount ) && ! float.IsNaN( newAmount ))
									moveAmount = newAmount;
							}
						}

						Vertex moveVert = cp.resultVertex;
						Vector3 moveDirA = cp.MoveDirA( vertex_weight_table, edge_weight_table );
						// A reference direction replaces the weighted A direction for positioning,
						// though the clamp above was measured on the weighted directions.
						if( cp.refMoveDirA != null )  // Override with reference
							moveDirA = cp.refMoveDirA.v;

						Vector3 thisMoveDirA = moveAmount * moveDirA;  // Scaling. MoveDirA already has weighting
						// Without edge B the whole move is along A; with edge B the point moves
						// along the combined direction, and the separate A and B vectors are only
						// used for the insert lengths below.
						Vector3 thisMoveDir = thisMoveDirA;
						Vector3 thisMoveDirB = Vector3.Zero;
						if( cp.originalEdgeB != null )
						{
							thisMoveDirB = moveAmount * cp.MoveDirB( vertex_weight_table, edge_weight_table );	// Or weighting, should not need it
							thisMoveDir = moveAmount * cp.MoveDir( vertex_weight_table, edge_weight_table );  // Scaling. MoveDir already has weighting
						}
						if( cp.originalEdgeB != null )
						{
							// Each adjacent edge's insert record stores the move length at the end
							// belonging to this point's original vertex: insertLengthA if that
							// vertex is adjVertexA, otherwise insertLengthB. A missing table entry
							// yields null and is skipped.
							EdgeVertexInsert eviA = (EdgeVertexInsert)edge_edgeVertexInsert_table[ cp.originalEdgeA ];
							if( eviA != null )
							{
								if( eviA.adjVertexA == cp.originalVertex )
									eviA.insertLengthA = thisMoveDirA.Length();
								else
									eviA.insertLengthB = thisMoveDirA.Length();
							}

							EdgeVertexInsert eviB = (EdgeVertexInsert)edge_edgeVertexInsert_table[ cp.originalEdgeB ];
							if( eviB != null )
							{
								if( eviB.adjVertexA == cp.originalVertex )
									eviB.insertLengthA = thisMoveDirB.Length();
								else
									eviB.insertLengthB = thisMoveDirB.Length();
							}
						}

						// Positions are always offset from the stored original, then passed
						// through ConfinePositionValue, before the global mirror update.
						SetVertexPosition( moveVert, Util.ConfinePositionValue( cp.originalPos + thisMoveDir ));
						MoveSymmetryVertex( moveVert );

						if( cp.symmetryVertex != null )	// local symmetry
							Util.UpdateSymmetricalVertexPosition( cp.resultVertex, cp.symmetryVertex, (Vector3)GetVertexPosition( cp.resultVertex ));
						// A point with a sibling also drives its midVert, which moves from the
						// same original position along the B direction built with refDirB.
						if( cp.siblingChamferPoint != null )
						{
							moveVert = cp.midVert;
							thisMoveDir = moveAmount * cp.MoveDirB( vertex_weight_table, edge_weight_table, new ReferenceVector3( cp.refDirB ));  // Scaling. MoveDir already has weighting
							SetVertexPosition( moveVert, Util.ConfinePositionValue( cp.originalPos + thisMoveDir ));
						}
					}
				}

				// The insertedVertex* lists are parallel to insertedVerticesInfo and are read at
				// the same index i.
				for( int i = 0; i < insertedVerticesInfo.Count; i++ )
				{
					float moveAmount = amount;
					InsertedVertexInfo vertexInfo = (InsertedVertexInfo)insertedVerticesInfo[i];
					Vertex moveVert = vertexInfo.vertex;
					Vector3 originalPos = (Vector3)insertedVertexOriginalPositions[i];

					float moveMax = (float)insertedVertexMoveMaxs[i];
					
					Vector3 moveDir = (Vector3)insertedVertexMoveDirs[i];
					
					// Weighting happens only when an edge weight table exists. Example: edge
					// weights 0.4 and 0.8 average to weightB 0.6, and a vertex weight of 0.5
					// scales moveDir by 0.3. A missing entry leaves its factor at 1.
					if( edge_weight_table != null )
					{
						float weightA = 1.0f;  // Constant weighting relative to the whole length of the edge
						Vertex v = (Vertex)insertedVertexMoveDirWeightVerts[i];
						if( v != null && vertex_weight_table[ v ] != null )
							weightA = ((VertexWeightInfo)vertex_weight_table[ v ]).weight;

						float weightB = 1.0f;
						Edge e1 = (Edge)insertedVertexMoveDirWeightEdges1[i];
						Edge e2 = (Edge)insertedVertexMoveDirWeightEdges2[i];
						if( e1 != null && edge_weight_table[ e1 ] != null && e2 != null && edge_weight_table[ e2 ] != null )
							weightB = .5f*(((EdgeWeightInfo)edge_weight_table[ e1 ]).weight + ((EdgeWeightInfo)edge_weight_table[ e2 ]).weight );
						else if( e1 != null && edge_weight_table[ e1 ] != null )
							weightB = ((EdgeWeightInfo)edge_weight_table[ e1 ]).weight;
						else if( e2 != null && edge_weight_table[ e2 ] != null )
							weightB = ((EdgeWeightInfo)edge_weight_table[ e2 ]).weight;

						moveDir = moveDir * weightA * weightB;
					}

					Vector3 moveAmounts = amount * moveDir;
					// Clamping keeps the sign of amount. Example: amount -2, a unit moveDir and
					// moveMax 1.5 give length 2, so the amount becomes -2*1.5/2 = -1.5.
					if( moveAmounts.Length() > moveMax )	// N.B. length always positive, but so is move max
					{
						float newMoveAmount = ( amount * moveMax / moveAmounts.Length() ); 
						if( ! float.IsInfinity( newMoveAmount ) && ! float.IsNaN( newMoveAmount ))
							moveAmount = newMoveAmount;
					}
				
					// Unlike chamfer points, inserted vertices are not passed through
					// ConfinePositionValue.
					SetVertexPosition( moveVert, originalPos + ( moveAmount * moveDir ));
					MoveSymmetryVertex( moveVert );
					if( vertexInfo.symmetryVertex != null )
						Util.UpdateSymmetricalVertexPosition( moveVert, vertexInfo.symmetryVertex, GetVertexPosition( moveVert ));
				}

				// Each extra vertex sits on the line from source A toward source B, at a distance
				// equal to the current gap between the two reference vertices. Positions are read
				// after the moves above, so any of those vertices moved earlier contribute their
				// new positions.
				for( int i = 0; i < extraInsertedVerticesInfo.Count; i++ )
				{
					ExtraInsertedVertexInfo vertexInfo = (ExtraInsertedVertexInfo)extraInsertedVerticesInfo[i];
					Vertex moveVert = vertexInfo.vertex;
					Vertex vRefA = (Vertex)extraInsertedVertexPosRefVertsA[i];
					Vertex vRefB = (Vertex)extraInsertedVertexPosRefVertsB[i];
					Vertex vSourceA = (Vertex)extraInsertedVertDirSourceVertexAs[i];
					Vertex vSourceB = (Vertex)extraInsertedVertDirSourceVertexBs[i];
					Vector3 vSourceAPos = (Vector3)GetVertexPosition( vSourceA );
					Vector3 moveDir = My3DUtil.NormalizeVector3( (Vector3)GetVertexPosition( vSourceB ) - (Vector3)GetVertexPosition( vSourceA ));
					float extraAmount = ( (Vector3)GetVertexPosition( vRefB) - (Vector3)GetVertexPosition( vRefA) ).Length();
					SetVertexPosition( moveVert, vSourceAPos + extraAmount * moveDir );
					MoveSymmetryVertex( moveVert );
					if( vertexInfo.symmetryVertex != null )
						Util.UpdateSymmetricalVertexPosition( moveVert, vertexInfo.symmetryVertex, GetVertexPosition( moveVert ));
				}

				// Mirrors each live midVert still in the component. The same pass is repeated
				// after Smooth so the mirrors also match any positions Smooth changes.
				if( chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )
				{
					foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
					{
						foreach( ChamferPoint cp in vci.chamferPoints )
						{
							// check needed. When some weird extrusions are undone/redone, midVert can end up being outside of component
							if( ! cp.deleted && cp.midVert != null && BaseVertex.ContainedInComponent( cp.midVert ))
							{
								// -- tranforms midVerts
								Vertex vTo = cp.midVert;
								Vertex vSym = (Vertex)BaseVertex.GetSymmetricalVertex( vTo );
								if( vSym != null )
									Util.UpdateSymmetricalVertexPosition( vTo, vSym, vTo.component.ar_VertexGeometryInfos[vTo.vertexIndexInArray].vPos_XXX );
							}
						}
					}
				}

				// Smoothing runs after all positions are set and before the symmetry refresh and
				// Update2.
				Smooth( false );

				if( chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )
				{
					// The list is cached and built once per unit. Marking vertices through
					// generalFlag and then scanning ar_Vertexs collects each touched vertex once,
					// in component order, even if it is reached through several collections.
					if( vertsToUpdateSymmetrically == null )  // doesn't alter between mouse moves for a given chamfer
					{
						vertsToUpdateSymmetrically = new ArrayList();
						foreach( Vertex v in component.ar_Vertexs )
							v.generalFlag = false;

						foreach( ChamferUnit.EdgeInsertVertex eiv in edgeInsertVerts )
							eiv.vert.generalFlag = true;

						foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
							vci.vertex.generalFlag = true;

						foreach( ChamferPoint cp in chamferPoints )
							cp.resultVertex.generalFlag = true;

						for( int i = 0; i < insertedVerticesInfo.Count; i++ )
							((InsertedVertexInfo)insertedVerticesInfo[i]).vertex.generalFlag = true;

						for( int i = 0; i < extraInsertedVerticesInfo.Count; i++ )
							((ExtraInsertedVertexInfo)extraInsertedVerticesInfo[i]).vertex.generalFlag = true;

						foreach( Vertex v in component.ar_Vertexs )
						{
							if( v.generalFlag )
								vertsToUpdateSymmetrically.Add( v );
						}
					}

					foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
					{
						foreach( ChamferPoint cp in vci.chamferPoints )
						{
							if( ! cp.deleted && cp.midVert != null && BaseVertex.ContainedInComponent( cp.midVert )) // don't know why this can happen but additional check needed
							{
								// -- tranforms midVerts
								Vertex vTo = cp.midVert;
								Vertex vSym = (Vertex)BaseVertex.GetSymmetricalVertex( vTo );
								if( vSym != null )
									Util.UpdateSymmetricalVertexPosition( vTo, vSym, vTo.component.ar_VertexGeometryInfos[vTo.vertexIndexInArray].vPos_XXX );
							}
						}
					}
					// Every cached vertex is mirrored after smoothing, not just the ones moved
					// directly above.
					foreach( Vertex vTo in vertsToUpdateSymmetrically )
						MoveSymmetryVertex( vTo );
				}

				// Order matters: Update2 finalizes positions and the refresh list, UV infos are
				// applied next, and Update pushes the result into the mesh last.
				Update2();

				// UV moves receive the signed amount and the mode flag; null slots in either list
				// are skipped.
				foreach( VertexUVMoveInfo vuvmi in vertexUVMoveInfos )
					if( vuvmi != null )
						vuvmi.Apply( amount, isBooleanModeOperation );

				foreach( VertexUVInsertInfoHolder vuviih in vertexUVInsertInfoHolders )
					if( vuviih != null )
						vuviih.Apply();

				Update();
			}

			/// <summary>
			/// Chooses a representative polygon, either the first extended polygon of the group or
			/// the first polygon of the vertex's smoothGroup0. It then gives vag the UV of point A
			/// or B depending on which source polygon index it matches. On no match vag keeps its
			/// previous u and v. Since vag is by ref, the caller's value is changed.
			/// </summary>
			void MoveChamferPoints( BaseComponent c, int vertex, ref VertexAttachingGroup vag, ChamferPoint cp, Vector2 uvPtA, Vector2 uvPtB )
			{
				Polygon p;
				if( vag.polysExtended != null )
					p = (Polygon)c.ar_Polys[vag.polysExtended[0]];
				else
					p = (Polygon)c.ar_Polys[c.ar_VertexSmoothGroupInfos[vertex].smoothGroup0.poly0];

				// The polygon must have an entry in polySourcePolyIndexTable for the unboxing cast
				// to succeed.
				if( (int)polySourcePolyIndexTable[ p ] == cp.uvPolyAAIndex )
				{
					vag.u = uvPtA.X;
					vag.v = uvPtA.Y;
				}
				else if( (int)polySourcePolyIndexTable[ p ] == cp.uvPolyABIndex )
				{
					vag.u = uvPtB.X;
					vag.v = uvPtB.Y;
				}
	
				// Non-finite UV components are reset to 0 so an infinite or NaN value never
				// reaches the stored coordinate.
				if( float.IsInfinity( vag.u ) || float.IsNaN( vag.u ))
					vag.u = 0;
				if( float.IsInfinity( vag.v ) || float.IsNaN( vag.v ))
					vag.v = 0;
			}

			void Update2()
			{
				// The added set is built once per unit, guarded by
				// edgeInsertVertsAddedToUpdateVerts, and covers every vertex the chamfer touched
				// plus its symmetrical partner.
				if( subdivided )	// need to add old vertices so they can have their triangleNormalInfo updated
				{
					if( ! edgeInsertVertsAddedToUpdateVerts )
					{
						edgeInsertVertsAddedToUpdateVerts = true;
						foreach( Vertex v in component.ar_Vertexs )
						{
							if( v != null )
								v.generalFlag = false;
						}
						foreach( ChamferUnit.EdgeInsertVertex eiv in edgeInsertVerts )
							eiv.vert.generalFlag = true;

						foreach( VertexChamferInfo vci in vertexChamferInfoTable.Values )
						{
							vci.vertex.generalFlag = true;
							foreach( ChamferPoint cp in vci.chamferPoints )
							{
								if( cp.midVert != null )	// may not always be set
									cp.midVert.generalFlag = true;
							}
							foreach( ChamferPoint cp in vci.chamferPts_Dummy )
								cp.resultVertex.generalFlag = true;
						}
						foreach( ChamferPoint cp in chamferPoints )
							((Vertex)cp.resultVertex).generalFlag = true;

						foreach( InsertedVertexInfo ivi in insertedVerticesInfo )
							ivi.vertex.generalFlag = true;

						foreach( ExtraInsertedVertexInfo evi in extraInsertedVerticesInfo )
							evi.vertex.generalFlag = true;

						// Clearing flags of vertices already in updateVertices keeps them from
						// being added a second time.
						foreach( Vertex v in updateVertices )
							v.generalFlag = false;

						foreach( Vertex v in component.ar_Vertexs )
						{
							if( v != null && v.generalFlag )
							{
								v.generalFlag = false;
								updateVertices.Add( v );
								if( chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )
								{
									Vertex vSym = (Vertex)BaseVertex.GetSymmetricalVertex( v );
									if( vSym != null && ! updateVertices.Contains( vSym ))
										updateVertices.Add( vSym );
								}
							}
						}
					}
				}

				// Done once per unit: vertices in updateVertices that are no longer in ar_Vertexs
				// keep a cleared flag and are dropped from the rebuilt list.
				if( ! updateVerticesRefreshed )
				{
					updateVerticesRefreshed = true;
					foreach( Vertex v in updateVertices )  // needed because this can happen more than once
						v.generalFlag = false;
					
					foreach( Vertex v in component.ar_Vertexs )
					{
						if( v != null )
							v.generalFlag = true;
					}

					ArrayList newUpdateVerticesArrayList = new ArrayList();
					foreach( Vertex v in updateVertices )
					{
						if( v.generalFlag )
							newUpdateVerticesArrayList.Add( v );
					}
					updateVertices = newUpdateVerticesArrayList;
				}

				// Smoothing groups are set before subdivision, both using the segment chamfer
				// setting.
				SetSmoothingGroup( chamferEdgeOp.SegmentEdgeChamferUsed );
				SubdivideChamfer( chamferEdgeOp.SegmentEdgeChamferUsed );

				// Normals are refreshed first, and every world position and normal is captured
				// before any vertex is snapped, so earlier snaps do not change the normals of
				// later vertices. Vertices outside the component get zero vectors.
				if( component.modelDesigner.sceneExplorerControl.HasRetopoReferenceObject && updateVertices != null && updateVertices.Count > 0 )
				{
					component.UpdateNormals( updateVertices, false );
					ArrayList worldPositions = new ArrayList();
					ArrayList worldNormals = new ArrayList();
					foreach( Vertex v in updateVertices )
					{
						Vector3 worldPosition = Vector3.Zero;
						Vector3 worldNormal = Vector3.Zero;
						if( BaseVertex.ContainedInComponent( v ))
						{
							Vector3 avNormal = BaseVertex.GetAverageNormal( v, false );
							worldPosition = Vector3.TransformCoordinate( (Vector3)GetVertexPosition( v ), component.frame.CombinedTransformationMatrix );
							worldNormal = Vector3.TransformNormal( avNormal, component.frame.CombinedTransformationMatrix );
						}
						worldPositions.Add( worldPosition );
						worldNormals.Add( worldNormal );
					}
					for( int i = 0; i < updateVertices.Count; i++ )
					{
						Vertex v = (Vertex)updateVertices[i];
						Vector3 worldPosition = (Vector3)worldPositions[i];
						Vector3 worldNormal = (Vector3)worldNormals[i];
						// With symmetry on, a vertex is snapped if it is unmirrored or central, or
						// if it lies on the side of the selected edges. If both positive and
						// negative edges are selected, no side vertex qualifies, so only
						// unmirrored or central vertices snap.
						if(( ! ( component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )) ||
							v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryNone ||
							v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryCenter ||
							((( ! hasSelectedPositiveEdge ) || v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive ) &&
							( ! hasSelectedNegativeEdge  ||   ! v.component.ar_VertexSymmetryInfos[v.vertexIndexInArray].symmetryPositive )))
						{
							Polygon retopoReferencePoly;
							Vector3 retopoReferenceIntersectPositionWorld;
							component.modelDesigner.sceneExplorerControl.GetNonScreenIntersectPoint( worldPosition, worldNormal,
								out retopoReferencePoly,
								out retopoReferenceIntersectPositionWorld );
							if( retopoReferencePoly != null )
							{
								// The world hit point is mapped back to local space through the
								// inverse of the frame's combined transform.
								SetVertexPosition( v, Vector3.TransformCoordinate( retopoReferenceIntersectPositionWorld, Matrix.Invert( component.frame.CombinedTransformationMatrix )));
								if( component.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )
									Util.UpdateSymmetricalVertexPosition( v, GetVertexPosition( v ));
							}
						}
					}
				}

				BaseComponent.ApplyVertexSmoothGroupInfoRecord( component, chamferEdgeOp.modelDesigner.IsSymmetryFlagOn );
			}



			void Update()
			{
				// Nothing is refreshed while meshNotUpdated is set. With a subdivision component,
				// an empty update list also skips the refresh.
				if( ! component.meshNotUpdated )
				{
					if( component.subdivisionComponent != null )
					{
						if( updateVertices != null && updateVertices.Count > 0 )
							Component.UpdateSubdivisionComponentAfterBaseComponentTransformed( component, updateVertices, component.modelDesigner.IsSymmetryFlagOn );
					}
					else
					{
						component.UpdateAfterDeforming( updateVertices );
						component.UpdateMeshUVMappingsOnOperationUVPreserve();
					}
				}
			}

			/// <summary>
			/// Vertex marks stay set for new vertices, for chamfer points' original vertices and
			/// for triConnectVerts; edge marks stay set for new edges and for the edges list.
			/// </summary>
			public void FinalUpdate()
			{
				for( int i = 0; i < component.ar_Vertexs.Length; i++ )
					if( component.ar_Vertexs[i] != null )
						component.ar_Vertexs[i].generalFlag = true;
				for( int i = 0; i < originalVerts.Length; i++ )
					if( originalVerts[i] != null )
						originalVerts[i].generalFlag = false;
				foreach( ChamferPoint cp in chamferPoints )
					if( cp.originalVertex != null )
						cp.originalVertex.generalFlag = true;
				foreach( Vertex v in triConnectVerts )
					v.generalFlag = true;

				for( int i = 0; i < component.ar_Edges.Length; i++ )
					if( component.ar_Edges[i] != null )
						component.ar_Edges[i].generalFlag = true;
				for( int i = 0; i < originalEdges.Length; i++ )
					if( originalEdges[i] != null )
						originalEdges[i].generalFlag = false;
				foreach( Edge edge in edges )
					edge.generalFlag = true;

				for( int i = 0; i < component.ar_Polys.Length; i++ )
					if( component.ar_Polys[i] != null )
						component.ar_Polys[i].generalFlag = true;
				for( int i = 0; i < originalPolys.Length; i++ )
					if( originalPolys[i] != null )
						originalPolys[i].generalFlag = true;

				// An edge joins the new selection only if it and both of its end vertices are
				// still marked.
				ArrayList edgesAL = new ArrayList();	// final new edges for updated edge selection
				for( int i = 0; i < component.ar_Edges.Length; i++ )
				{
					if( component.ar_Edges[i] != null && component.ar_Edges[i].generalFlag == true )
					{
						BaseEdge e = component.ar_Edges[i];
						if( BaseEdge.GetVertA( e ).generalFlag && BaseEdge.GetVertB( e ).generalFlag )
							edgesAL.Add( e );
					}
				}

				// Subobject arrays are tidied only after the edges are collected, because edgesAL
				// holds edge objects, not indices.
				component.TidyUpSubobjectArrays();

				if( chamferEdgeOp.modelDesigner.currentObjectMode == ModelDesigner.ObjectMode.edge || isBooleanStyle )
					component.MergeEdgeSelection( edgesAL, ModelDesigner.SelectionOperator.replace );

				bool chamfer_XXXForcedConnect = false;
				ArrayList newMoveLimitVerts = new ArrayList();

				// A point that hit its limit is welded to the result vertex of its limiting
				// chamfer point if it has one, otherwise to its limiting vertex. Each weld target
				// is recorded for the smoothing-group pass below.
				foreach( ChamferPoint cp in chamferPoints )
				{
					if( ! cp.deleted && cp.moveLimitReached && BaseVertex.ContainedInComponent( cp.resultVertex ))
					{
						if( cp.moveLimitCP != null )
						{
							if( cp.moveLimitCP.resultVertex != null && BaseVertex.ContainedInComponent( cp.moveLimitCP.resultVertex ))
							{
								if( ModelUtil.Weld2Vertices( cp.resultVertex, cp.moveLimitCP.resultVertex, false, false, false, true, false, null ))
								{
									chamfer_XXXForcedConnect = true;

									newMoveLimitVerts.Add( cp.moveLimitCP.resultVertex );
								}
							}
						}
						else if( cp.moveLimitVertex != null )
						{
							if( BaseVertex.ContainedInComponent( cp.moveLimitVertex ))
							{
								if( ModelUtil.Weld2Vertices( cp.resultVertex, cp.moveLimitVertex, false, false, false, true, false, null ))
								{
									chamfer_XXXForcedConnect = true;
									newMoveLimitVerts.Add( cp.moveLimitVertex );
								}
							}
						}
					}
				}

				// Each planned weld runs only when both its vertex and its target are still in the
				// component.
				foreach( Vertex v0 in tb_VertWeld_VerteWeldTarget.Keys )
				{
					Vertex vTarget = ((VerteWeldTarget)tb_VertWeld_VerteWeldTarget[ v0 ]).vert;
					if( vTarget != null && BaseVertex.ContainedInComponent( v0 ) && BaseVertex.ContainedInComponent( vTarget ))  // just check vTarget not null doesn't work for some strange reason
					{
						if( ModelUtil.Weld2Vertices( v0, vTarget, false, false, false, true, false, null ))
							chamfer_XXXForcedConnect = true;
					}
				}

				if( bridgeVertsA.Count > 0 )
				{
					// Maps each welded-away vertex to the vertex it was welded into. Example:
					// after pair 0 welds a into b, a later pair naming the removed a resolves to
					// b; chains are followed until a vertex in the component or a null is reached.
					Hashtable replaceVertTable = new Hashtable();

					for( int i = 0; i < bridgeVertsA.Count; i++ )
					{
						Vertex vTarget0 = (Vertex)bridgeVertsA[i];
						Vertex vTarget1 = (Vertex)bridgeVertsB[i];
						while( ! BaseVertex.ContainedInComponent( vTarget0 ))
						{
							if(( vTarget0 = (Vertex)replaceVertTable[ vTarget0 ]) == null )
								break;
						}
						while( ! BaseVertex.ContainedInComponent( vTarget1 ))
						{
							if(( vTarget1 = (Vertex)replaceVertTable[ vTarget1 ]) == null )
								break;
						}
						if( vTarget0 != null && vTarget1 != null && ModelUtil.Weld2Vertices( vTarget0, vTarget1, false, false, false, true, false, null ))
						{
							chamfer_XXXForcedConnect = true;
							replaceVertTable[ vTarget0 ] = vTarget1;
						}
					}
				}

				// Boolean style tidies the arrays again only if welds happened, and it never
				// resets smoothing groups here.
				if( isBooleanStyle )
				{
					if( chamfer_XXXForcedConnect )
						component.TidyUpSubobjectArrays();
				}

				if( ! isBooleanStyle )
				{
					// Smoothing groups are rebuilt after forced welds, or for a flattened chamfer
					// that is not extrude style.
					if( chamfer_XXXForcedConnect || ((( ! chamferEdgeOp.extrudeStyle ) && chamferEdgeOp.Flatten )))
						SetSmoothingGroupCore( newMoveLimitVerts, false );
				}

				if( chamferEdgeOp.modelDesigner.IsSymmetryFlagOn && component.symmetryAxis > -1 )
					Util.RebuildSymmetrySide( component, hasSelectedPositiveEdge );

				// The base mesh is rebuilt before the subdivision component is regenerated from
				// it.
				component.UpdateMesh();

				if( component.subdivisionComponent != null )
					Component.SubDivideComponent( component, component.subdivisionLevel );
			}
		}  // ChamferUnit
	} // class
}
