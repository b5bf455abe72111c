/*
 * Part of the UV island class. It snaps a quad island onto a rectangular grid, marks selected UV
 * edges as pelt edges on the model, scales the island to a target texel density, picks split or
 * sew from the edge selection, and collects the polys and edges that are drawn. Gridify and
 * BuildEdgeRenderInfo both use the generalFlag field of vertices, edges and polys as scratch marks
 * and set it again before they read it. Its value therefore means nothing between calls.
 * SelectionLoop holds an ordered chain of UV vertices and builds one original frame and one
 * straightened frame per segment.
 */
using System;
using System.Collections;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
	public partial class UVUnwrapOp:BaseModelingOperation
	{
		#region UVIsland
		private partial class UVIsland
		{
		#region Align

			/// <summary>
			/// Moves every island vertex onto a grid anchored at the first vertex of the first
			/// border loop. It returns false when no island vertex is selected, no corner is found,
			/// or the loops don't form an exact grid. With proportional set, grid lines keep the
			/// island's average spacing; otherwise they are evenly spaced.
			/// </summary>
			public bool Gridify( bool proportional )
			{
				bool hasSelectedVertex = false;

				// Clear all flags first so that marks left by an earlier use of generalFlag are
				// not read as selection.
				foreach( UVVertex v in uvVertices ) {
					v.generalFlag = false;
				}

				// The selection list may hold vertices of other islands; marking them does no
				// harm, because the next loop only tests this island's vertices.
				foreach( UVVertex v in uvUnwrapOp.uvUnwrapForm.selectedUVVerticesInternal ) {
					v.generalFlag = true;
				}

				foreach( UVVertex v in uvVertices ) {
					if( v.generalFlag ) {
						hasSelectedVertex = true;
						break;
					}
				}

				if( !hasSelectedVertex ) {
					return false;
				}

				UVVertex v1With2Edges = null;

				// A corner is a vertex with exactly two edges, at least one of them on the border
				// (one face missing). The grid walk starts from the first such vertex.
				foreach( UVVertex v in uvVertices ) {
					if( v.uvEdges.Count == 2 ) {
						bool touchesBorder = false;
						foreach( UVEdge pe in v.uvEdges ) {
							if( pe.faceA == null || pe.faceB == null ) {
								touchesBorder = true;
								break;
							}
						}
						if( touchesBorder ) {
							v1With2Edges = v;
							break;
						}
					}
				}

				// Without a corner the island can't be read as an open grid.
				if( v1With2Edges == null ) {
					eError( );
					return false;
				}

				// Find starting edge, which is a border edge.
				UVEdge startEdge = ( UVEdge )v1With2Edges.uvEdges[ 0 ];

				// Find all other edges on the same loop.
				bool loopIsClosed;
				// The loop is followed from the corner through the corner's first edge. A closed
				// loop has no ends, so it can't be a grid side.
				ArrayList firstLoopEdges = UVEdge.RetriveLoopEdges( v1With2Edges, startEdge, out loopIsClosed );
				if( startEdge == null || loopIsClosed ) {
					eError( );
					return false;
				}

				// Sort all vertices in order along the loop.
				ArrayList firstLoopVertices;
				// firstLoopVertices holds the vertices of the first border loop in order; each later crossLoops[m] is
				// the loop crossing it at firstLoopVertices[m].
				UVEdge.RetriveOrderedVertices( firstLoopEdges, out firstLoopVertices, out loopIsClosed );

				ArrayList[] crossLoops = new ArrayList[ firstLoopVertices.Count ];

				// For each vertex, find the other edge and search out the opposite loop.
				int crossLoopVertexCount = 0;
				// Each vertex of the first loop owns one cross loop, so crossLoops[m] is a grid
				// column and firstLoopVertices.Count is the column count.
				for( int m = 0; m < firstLoopVertices.Count; m++ ) {
					UVVertex firstLoopVertex = ( UVVertex )firstLoopVertices[ m ];

					UVEdge crossEdge = null;
					foreach( UVEdge pe2 in firstLoopVertex.uvEdges ) {
						// The cross edge is the first edge at this vertex that is not part of the
						// first loop.
						if( !firstLoopEdges.Contains( pe2 ) ) {
							crossEdge = pe2;
							break;
						}
					}
					// A first-loop vertex with no edge leaving the loop breaks the grid walk; this
					// case raises an exception instead of returning false.
					if( crossEdge == null ) {
						throw new Exception( );
					}

					ArrayList crossLoopEdges = UVEdge.RetriveLoopEdges( firstLoopVertex, crossEdge, out loopIsClosed );
					ArrayList orderedCrossLoop;
					UVEdge.RetriveOrderedVertices( crossLoopEdges, out orderedCrossLoop, out loopIsClosed );
					crossLoops[ m ] = orderedCrossLoop;

					// The first cross loop sets the column height. Any other length means the
					// island is not a regular grid.
					if( m == 0 ) {
						crossLoopVertexCount = orderedCrossLoop.Count;
					} else if( orderedCrossLoop.Count != crossLoopVertexCount ) {
						return false;
					}
				}

				// Example: 4 first-loop vertices with 3 vertices per cross loop need exactly 12
				// island vertices. Any other count means vertices are shared or left out.
				if( crossLoopVertexCount * firstLoopVertices.Count != uvVertices.Count ) {
					return false;
				}

				float firstLoopStep = 1f / ( firstLoopVertices.Count - 1 );
				float crossLoopStep = 1f / ( crossLoopVertexCount - 1 );

				Vector2 gridOrigin = Vector2.Zero;

				// Orientation is taken from the end points of the first loop and of crossLoops[0].
				bool firstLoopAlongV = false;
				{
					ArrayList firstLoop = firstLoopVertices;
					ArrayList firstCrossLoop = crossLoops[ 0 ];
					UVVertex firstLoopStart = ( UVVertex )firstLoop[ 0 ];
					UVVertex firstLoopEnd = ( UVVertex )firstLoop[ firstLoop.Count - 1 ];
					UVVertex crossLoopStart = ( UVVertex )firstCrossLoop[ 0 ];
					UVVertex crossLoopEnd = ( UVVertex )firstCrossLoop[ firstCrossLoop.Count - 1 ];
					Vector2 firstLoopStartPos = new Vector2( firstLoopStart.vagu, firstLoopStart.vagv );
					Vector2 firstLoopEndPos = new Vector2( firstLoopEnd.vagu, firstLoopEnd.vagv );
					Vector2 crossLoopStartPos = new Vector2( crossLoopStart.vagu, crossLoopStart.vagv );
					Vector2 crossLoopEndPos = new Vector2( crossLoopEnd.vagu, crossLoopEnd.vagv );
					float firstLoopSpan = ( firstLoopStartPos - firstLoopEndPos ).Length( );
					float crossLoopSpan = ( crossLoopStartPos - crossLoopEndPos ).Length( );
					firstLoopStep = firstLoopSpan / ( firstLoop.Count - 1 );
					crossLoopStep = crossLoopSpan / ( firstCrossLoop.Count - 1 );

					// firstLoopAlongV is true when the first loop runs mostly along V. Then its steps go to V
					// and the cross loops' steps go to U. Only the signs of firstLoopStep and crossLoopStep are used
					// later, so the grid keeps the island's orientation.
					if( Math.Abs( firstLoopStart.vagu - firstLoopEnd.vagu ) < Math.Abs( firstLoopStart.vagv - firstLoopEnd.vagv ) ) {
						firstLoopAlongV = true;

						// Example: a first loop running from v=0.8 down to v=0.2 gets a negative
						// step, so the grid also grows toward lower v.
						if( firstLoopStart.vagv > firstLoopEnd.vagv ) {
							firstLoopStep *= -1;
						}
						if( crossLoopStart.vagu > crossLoopEnd.vagu ) {
							crossLoopStep *= -1;
						}
					} else {
						if( firstLoopStart.vagu > firstLoopEnd.vagu ) {
							firstLoopStep *= -1;
						}
						if( crossLoopStart.vagv > crossLoopEnd.vagv ) {
							crossLoopStep *= -1;
						}
					}
				}

				// The origin vertex keeps its UV, and every other vertex is placed relative to it.
				UVVertex originVertex = ( UVVertex )firstLoopVertices[ 0 ];
				gridOrigin = new Vector2( originVertex.vagu, originVertex.vagv );

				// Transposes the columns: row j gathers the j-th vertex of every cross loop. Each
				// row has crossLoops.Length vertices, and index j is taken as the same row in
				// every loop.
				int rowCount = crossLoops[ 0 ].Count;
				ArrayList gridRows = new ArrayList( );

				for( int  j = 0; j < rowCount; j++ ) {
					ArrayList newRow = new ArrayList( );
					gridRows.Add( newRow );
					for( int i2 = 0; i2 < crossLoops.Length; i2++ ) {
						newRow.Add( crossLoops[ i2 ][ j ] );
					}
				}

				ArrayList rowFractionsList = new ArrayList( );
				float averageRowLength = 0f;
				for( int i = 0; i < gridRows.Count; i++ ) {
					ArrayList currentRow = ( ArrayList )gridRows[ i ];
					float rowLength = 0f;
					// There is one slot per vertex but only Count-1 segments, so the last slot
					// stays 0 through normalization.
					float[] rowSegments = new float[ currentRow.Count ];
					for( int k = 0; k < currentRow.Count - 1; k++ ) {
						UVVertex rowSegmentStart = ( UVVertex )currentRow[ k ];
						UVVertex rowSegmentEnd = ( UVVertex )currentRow[ k + 1 ];
						Vector2 rowSegmentStartPos = new Vector2( rowSegmentStart.vagu, rowSegmentStart.vagv );
						Vector2 rowSegmentEndPos = new Vector2( rowSegmentEnd.vagu, rowSegmentEnd.vagv );
						float rowSegmentLength = ( rowSegmentEndPos - rowSegmentStartPos ).Length( );
						rowLength += rowSegmentLength;
						rowSegments[ k ] = rowSegmentLength;
					}
					for( int l = 0; l < rowSegments.Length; l++ ) {
						float rowSegmentFraction = rowSegments[ l ] / rowLength;
						// A row of zero length gives 0/0 = NaN. It is set to 0 so one collapsed
						// row does not spoil the column sums below.
						if( float.IsNaN( rowSegmentFraction ) || float.IsInfinity( rowSegmentFraction ) ) {
							rowSegmentFraction = 0f;
						}
						rowSegmentFraction = Math.Min( 1f, rowSegmentFraction );
						rowSegments[ l ] = rowSegmentFraction;
					}
					rowFractionsList.Add( rowSegments );
					// Summed here and divided by the row count after the loop.
					averageRowLength += rowLength;
				}

				// averageRowLength is the average row length, which the spread along the first loop is scaled
				// to.
				averageRowLength /= rowFractionsList.Count;

				ArrayList crossFractionsList = new ArrayList( );
				float averageCrossLoopLength = 0f;
				// Same measure as for rows, taken down each cross loop. It produces per-row
				// fractions and the average cross-loop length.
				for( int i = 0; i < crossLoops.Length; i++ ) {
					ArrayList currentCrossLoop = crossLoops[ i ];
					float crossLoopLength = 0f;
					float[] crossSegments = new float[ currentCrossLoop.Count ];
					for( int m = 0; m < currentCrossLoop.Count - 1; m++ ) {
						UVVertex crossSegmentStart = ( UVVertex )currentCrossLoop[ m ];
						UVVertex crossSegmentEnd = ( UVVertex )currentCrossLoop[ m + 1 ];
						Vector2 crossSegmentStartPos = new Vector2( crossSegmentStart.vagu, crossSegmentStart.vagv );
						Vector2 crossSegmentEndPos = new Vector2( crossSegmentEnd.vagu, crossSegmentEnd.vagv );
						float crossSegmentLength = ( crossSegmentEndPos - crossSegmentStartPos ).Length( );
						crossLoopLength += crossSegmentLength;
						crossSegments[ m ] = crossSegmentLength;
					}
					for( int j2 = 0; j2 < crossSegments.Length; j2++ ) {
						float crossSegmentFraction = crossSegments[ j2 ] / crossLoopLength;
						if( float.IsNaN( crossSegmentFraction ) || float.IsInfinity( crossSegmentFraction ) ) {
							crossSegmentFraction = 0f;
						}
						crossSegmentFraction = Math.Min( 1f, crossSegmentFraction );
						crossSegments[ j2 ] = crossSegmentFraction;
					}
					crossFractionsList.Add( crossSegments );
					averageCrossLoopLength += crossLoopLength;
				}

				averageCrossLoopLength /= crossFractionsList.Count;

				// Per-column offsets. Example: two rows, each with segments 1 and 3, give
				// fractions [0.25,0.75,0]. The column sums [0.5,1.5,0] normalize to [0.25,0.75,0].
				// With averageRowLength 4 the running sums are [1,4,4], and the shift below turns
				// them into [0,1,4].
				float[] firstLoopOffsets = new float[ crossLoops.Length ];
				for( int i = 0; i < gridRows.Count; i++ ) {
					float[] rowFractions = ( float[] )rowFractionsList[ i ];
					for( int j2 = 0; j2 < rowFractions.Length; j2++ ) {
						firstLoopOffsets[ j2 ] += rowFractions[ j2 ];
					}
				}
				float rowFractionSum = 0f;
				for( int j2 = 0; j2 < firstLoopOffsets.Length; j2++ ) {
					rowFractionSum += firstLoopOffsets[ j2 ];
				}
				for( int j2 = 0; j2 < firstLoopOffsets.Length; j2++ ) {
					firstLoopOffsets[ j2 ] /= rowFractionSum;
				}
				float runningOffset = 0;
				for( int j2 = 0; j2 < firstLoopOffsets.Length; j2++ ) {
					float firstLoopOffsetStep = averageRowLength * firstLoopOffsets[ j2 ];
					firstLoopOffsets[ j2 ] = runningOffset + firstLoopOffsetStep;
					runningOffset += firstLoopOffsetStep;
				}
				// Shifting right by one turns end-of-segment positions into start-of-segment
				// positions, so column 0 sits at offset 0.
				for( int j2 = firstLoopOffsets.Length - 1; j2 > 0; j2-- ) {
					firstLoopOffsets[ j2 ] = firstLoopOffsets[ j2 - 1 ];
				}
				firstLoopOffsets[ 0 ] = 0f;

				// Same as firstLoopOffsets, but across the cross loops, scaled by their average length
				// averageCrossLoopLength.
				float[] crossLoopOffsets = new float[ gridRows.Count ];
				// Adds each cross loop's fractions by row index, so rows that are wide apart in
				// most columns stay wide apart.
				for( int j2 = 0; j2 < crossLoops.Length; j2++ ) {
					float[] crossFractions = ( float[] )crossFractionsList[ j2 ];
					for( int i = 0; i < crossFractions.Length; i++ ) {
						crossLoopOffsets[ i ] += crossFractions[ i ];
					}
				}
				float crossFractionSum = 0f;
				for( int j2 = 0; j2 < crossLoopOffsets.Length; j2++ ) {
					crossFractionSum += crossLoopOffsets[j2];
				}
				for( int j2 = 0; j2 < crossLoopOffsets.Length; j2++ ) {
					crossLoopOffsets[j2] /= crossFractionSum;
				}
				runningOffset = 0;
				for( int j2 = 0; j2 < crossLoopOffsets.Length; j2++ ) {
					float crossLoopOffsetStep = averageCrossLoopLength * crossLoopOffsets[j2];
					crossLoopOffsets[ j2 ] = runningOffset + crossLoopOffsetStep;
					runningOffset += crossLoopOffsetStep;
				}
				for( int j2 = crossLoopOffsets.Length - 1; j2 > 0; j2-- ) {
					crossLoopOffsets[ j2 ] = crossLoopOffsets[j2 - 1];
				}
				crossLoopOffsets[ 0 ] = 0f;

				// Proportional mode: a vertex's column offset comes from j2 and its row offset
				// from i. Only the signs of the steps are used, and they set the direction away
				// from gridOrigin.
				if( proportional ) {
					for( int j2 = 0; j2 < firstLoopVertices.Count; j2++ ) {
						ArrayList proportionalCrossLoop = crossLoops[ j2 ];
						for( int i = 0; i < proportionalCrossLoop.Count; i++ ) {
							UVVertex proportionalVertex = ( UVVertex )proportionalCrossLoop[ i ];
							// When the first loop runs along V, columns step in V and rows step in
							// U; otherwise the axes swap.
							if( firstLoopAlongV ) {
								proportionalVertex.vagu = gridOrigin.X + Math.Sign( crossLoopStep ) * crossLoopOffsets[ i ];
								proportionalVertex.vagv = gridOrigin.Y + Math.Sign( firstLoopStep ) * firstLoopOffsets[ j2 ];
							} else {
								proportionalVertex.vagu = gridOrigin.X + Math.Sign( firstLoopStep ) * firstLoopOffsets[ j2 ];
								proportionalVertex.vagv = gridOrigin.Y + Math.Sign( crossLoopStep ) * crossLoopOffsets[ i ];
							}
						}
					}

				} else {
					// Even spacing. Example: averageRowLength 4 over 3 columns gives a step of
					// 4/3, so column j2=2 lands at 8/3 from the origin in the first loop's
					// direction.
					firstLoopStep = Math.Sign( firstLoopStep ) * averageRowLength / crossLoops.Length;
					crossLoopStep = Math.Sign( crossLoopStep ) * averageCrossLoopLength / rowCount;

					for( int j2 = 0; j2 < firstLoopVertices.Count; j2++ ) {
						ArrayList uniformCrossLoop = crossLoops[ j2 ];
						float firstLoopOffset = j2 * firstLoopStep;
						for( int i = 0; i < uniformCrossLoop.Count; i++ ) {
							float crossLoopOffset = i * crossLoopStep;
							UVVertex uniformVertex = ( UVVertex )uniformCrossLoop[ i ];
							if( firstLoopAlongV ) {
								uniformVertex.vagu = crossLoopOffset + gridOrigin.X;
								uniformVertex.vagv = firstLoopOffset + gridOrigin.Y;
							} else {
								uniformVertex.vagu = firstLoopOffset + gridOrigin.X;
								uniformVertex.vagv = crossLoopOffset + gridOrigin.Y;
							}
						}
					}
				}

				return true;
			}

		#endregion

		#region Mark UVSew Edges

			/// <summary>
			/// Writes the pelt flag onto the model edge behind each selected UV edge, found through
			/// the owning component's per-edge array and the edge's index in it.
			/// </summary>
			public void MarkSelectedUVEdgesAsPeltEdges( )
			{
				foreach( UVEdge uvEdge in this.uvEdges ) {
					// UV edges without a model edge are skipped. Flags are only set here and never
					// cleared.
					if( uvEdge.selected && uvEdge.polyEdge != null ) {
						uvEdge.polyEdge.component.ar_EdgeModelingAidInfos[ uvEdge.polyEdge.edgeIndexInArray ].isUVPeltEdge = true;
					}
				}
			}

		#endregion

		#region Compute To Target Texel Density

			internal void ScaleToTargetTD( Vector2 selectionCenter, bool anchor_SelectionCenter, bool anchor_Origin, float targetTexelDensity )
			{
				// Refreshes the uvRect and texelDensity fields, which are both read below.
				this.ComputeUVRect( );
				this.ComputeTexelDensity( );

				// Example: density 256 with target 512 gives scale 2. A zero density gives
				// infinity, and any NaN, infinite or huge factor falls back to 1, which leaves the
				// island unchanged.
				float scale = targetTexelDensity / this.texelDensity;
				if( float.IsNaN( scale ) || float.IsInfinity( scale ) || scale > 100000000 ) {
					scale = 1f;
				}

				Vector2 uvRectCenter = new Vector2( this.uvRect.X + this.uvRect.Width * 0.5f, this.uvRect.Y + this.uvRect.Height * 0.5f );

				// The anchor order is selection center, then UV origin, then the island's own rect
				// center.
				if( anchor_SelectionCenter ) {
					uvRectCenter = selectionCenter;
				} else if( anchor_Origin ) {
					uvRectCenter = Vector2.Zero;
				}

				// Scales about the anchor. Example: anchor (0.5,0.5), scale 2, vertex (0.6,0.5)
				// gives (0.7,0.5).
				foreach( UVVertex uvVertex in this.uvVertices ) {
					uvVertex.vagu = uvRectCenter.X + scale * ( uvVertex.vagu - uvRectCenter.X );
					uvVertex.vagv = uvRectCenter.Y + scale * ( uvVertex.vagv - uvRectCenter.Y );
				}
			}

		#endregion

		#region Split / Sew UV Edges

			/// <summary>
			/// Sorts the selected edges into border edges (one face missing) and interior edges.
			/// Interior edges win: a selection with both kinds goes to the split path only. The
			/// result and numSplits come from the chosen helper.
			/// </summary>
			public bool SplitOrSewByEdges( ArrayList verts, Hashtable vertex_vagsRemove, Hashtable vertex_vagsAdd, ref int numSplits )
			{
				bool hasSelectedBorderEdge = false;
				bool hasSelectedInteriorEdge = false;

				foreach( UVEdge uvEdge in this.uvEdges ) {
					if( uvEdge.selected ) {
						if( uvEdge.faceA == null || uvEdge.faceB == null ) {
							hasSelectedBorderEdge = true;
						} else {
							hasSelectedInteriorEdge = true;
						}
					}
				}

				if( hasSelectedInteriorEdge ) {
					if( this.SplitByEdges( verts, vertex_vagsRemove, vertex_vagsAdd, ref numSplits ) ) {
						return true;
					}
				} else if( hasSelectedBorderEdge ) {
					if( this.SewByEdges( ) ) {
						return true;
					}
				}

				return false;
			}

			private bool SewByEdges( )
			{
				return false;
			}

			private bool SplitByEdges( ArrayList verts, Hashtable vertex_vagsRemove, Hashtable vertex_vagsAdd, ref int numSplits )
			{
				return false;
			}

		#endregion

		#region Build Edge Render Info

			/// <summary>
			/// Holds twelve flags that all start true, the outer and inner regions and rectangles,
			/// and an offset dx/dy.
			/// </summary>
			public class PackInfo
			{
				public bool pt0 = true;
				public bool pt0_X = true;
				public bool pt0_Y = true;

				public bool ptX = true;
				public bool ptX_0 = true;
				public bool ptX_Y = true;

				public bool ptY = true;
				public bool ptY_0 = true;
				public bool ptY_X = true;

				public bool ptXY = true;
				public bool ptXY_X = true;
				public bool ptXY_Y = true;

				public System.Drawing.Region region_Out;
				public System.Drawing.Region region_In;

				public System.Drawing.RectangleF rect_Out;
				public System.Drawing.RectangleF rect_In;

				public float dx;
				public float dy;

				/// <summary>
				/// Releases both GDI+ regions; either one may be null.
				/// </summary>
				public void Dispose( )
				{
					if( region_Out != null ) region_Out.Dispose( );
					if( region_In != null ) region_In.Dispose( );
				}
			}

			private class FaceCellInfo
			{
				public ArrayList[ , ] arFaces;
				public float minX;
				public float minY;
				public float incX;
				public float incY;
			}

			private partial class SelectionLoop
			{
				private UVIsland island;
				public UVVertex[] verts;
				private Hashtable tb_uvVert_pos;

				/// <summary>
				/// Filled by Straighten_Old with one position per loop vertex.
				/// </summary>
				private Vector2[] vPositions_original;
				public Vector2[] vPositions_straighten;
				private Vector2[] vPositions_ini;
				public Vector2[] vPositions_final;

				public float straightenedLength;

				/// <summary>
				/// One frame per segment, so each array has vertex count minus one entries.
				/// </summary>
				public Matrix[] mats_Original;
				public Matrix[] mats_Straighten;
	
				public bool alignU;
				public float dirDot;
				public Vector2 alignDir;

				public float length;
				public float[] lengths;
				public float[] lengths_Inc;

				public int numSegs;
				private int[] matIndices;
				private float[] matPositions;

				/// <summary>
				/// Caches segment lengths and running totals. Example: points (0,0),(3,0),(3,4)
				/// give lengths [3,4], lengths_Inc [3,7] and length 7. An empty list makes the
				/// array sizes negative, and the allocation throws.
				/// </summary>
				public SelectionLoop( UVIsland island, ArrayList vertsIn, Hashtable tb_vert_pos )
				{
					this.island = island;
					this.tb_uvVert_pos = tb_vert_pos;

					this.verts = new UVVertex[ vertsIn.Count ];
					this.lengths = new float[ vertsIn.Count - 1 ];
					this.lengths_Inc = new float[ vertsIn.Count - 1 ];

					for( int i = 0; i < vertsIn.Count; i++ ) {
						this.verts[ i ] = ( UVVertex )vertsIn[ i ];
						if( i > 0 ) {
							this.lengths[ i - 1 ] = ( new Vector2( this.verts[ i ].vagu, this.verts[ i ].vagv ) - new Vector2( this.verts[ i - 1 ].vagu, this.verts[ i - 1 ].vagv ) ).Length( );
							this.length += this.lengths[ i - 1 ];
							this.lengths_Inc[ i - 1 ] = this.length;
						}
					}

					this.mats_Original = new Matrix[ vertsIn.Count - 1 ];
					this.mats_Straighten = new Matrix[ vertsIn.Count - 1 ];

					Vector2 p1 = new Vector2( this.verts[ 0 ].vagu, this.verts[ 0 ].vagv );
					Vector2 p2 = new Vector2( this.verts[ this.verts.Length - 1 ].vagu, this.verts[ this.verts.Length - 1 ].vagv );

					// The chord from the first to the last vertex sets the loop's axis. Example: a
					// direction of (0.6,0.8) gives alignU false and dirDot 0.8.
					this.alignDir = My3DUtil.NormalizeVector2( p2 - p1 );
					this.alignU = Math.Abs( this.alignDir.X ) > Math.Abs( this.alignDir.Y );
					this.dirDot = Math.Max( Math.Abs( this.alignDir.X ), Math.Abs( this.alignDir.Y ) );
				}

				/// <summary>
				/// Lays the loop out straight along one UV axis using the segment lengths from
				/// tb_vert_originalUV. It stores the original and straightened positions and builds
				/// one frame matrix per segment for each layout.
				/// </summary>
				public void Straighten_Old( Hashtable tb_vert_originalUV, ArrayList straightenedLoops, bool isSqareType )
				{
					Vector2[] vPosition_original = new Vector2[ this.verts.Length ];
					float[] lengths = new float[ this.verts.Length - 1 ];
					float totalLength = 0;

					for( int i = 0; i < this.verts.Length; i++ ) {
						// Every loop vertex needs an entry in the table; unboxing a missing entry
						// throws.
						Vector2 p = ( Vector2 )tb_vert_originalUV[ this.verts[ i ] ];
						vPosition_original[ i ].X = p.X;
						vPosition_original[ i ].Y = p.Y;
						if( i > 0 ) {
							Vector2 pv = vPosition_original[ i ] - vPosition_original[ i - 1 ];
							lengths[ i - 1 ] = pv.Length( );
							totalLength += lengths[ i - 1 ];
						}
					}

					float scale = 1;

					// For square layouts with two or three loops already straightened, this loop
					// is stretched to the straightened length of the first loop (or of the second,
					// when there are three). This keeps opposite sides equal. Ratios that are not
					// finite or reach 1e6 are ignored.
					if( isSqareType ) {
						if( straightenedLoops.Count == 2 || straightenedLoops.Count == 3 ) {
							SelectionLoop sl = ( straightenedLoops.Count == 2 ) ? ( SelectionLoop )straightenedLoops[ 0 ] : ( SelectionLoop )straightenedLoops[ 1 ];
							float s = sl.straightenedLength / totalLength;
							if( !float.IsNaN( s ) && !float.IsInfinity( s ) && Math.Abs( s ) < 1000000 ) {
								scale = s;
								totalLength = sl.straightenedLength;
								for( int i = 0; i < lengths.Length; i++ ) {
									lengths[ i ] = s * lengths[ i ];
								}
							}
						}
					}

					Vector2[] vPosition_straighten = new Vector2[ this.verts.Length ];
					vPosition_straighten[ 0 ] = vPosition_original[ 0 ];

					bool isU = this.alignU;
					// If an earlier loop shares this loop's first vertex, start from that loop's
					// current UV so the two loops meet.
					if( straightenedLoops.Count > 0 ) {
						UVVertex vert0 = this.verts[ 0 ];
						UVVertex vertLast = this.verts[ this.verts.Length - 1 ];

						foreach( SelectionLoop loop in straightenedLoops ) {
							UVVertex loopVert0 = loop.verts[ 0 ];
							UVVertex loopVertLast = loop.verts[ loop.verts.Length - 1 ];
							if( loopVert0 == vert0 ) {
								vPosition_straighten[ 0 ] = new Vector2( loopVert0.vagu, loopVert0.vagv );
								break;
							} else if( loopVertLast == vert0 ) {
								vPosition_straighten[ 0 ] = new Vector2( loopVertLast.vagu, loopVertLast.vagv );
								break;
							}
						}

						// A loop sharing either end point with an earlier loop runs across it, so
						// it takes the other axis.
						foreach( SelectionLoop loop in straightenedLoops ) {
							UVVertex loopVert0 = loop.verts[ 0 ];
							UVVertex loopVertLast = loop.verts[ loop.verts.Length - 1 ];
							if( loopVert0 == vert0 || loopVertLast == vert0 || loopVert0 == vertLast || loopVertLast == vertLast ) {
								isU = !loop.alignU;
								break;
							}
						}
					}

					// A unit axis signed by the chord direction. Example: alignDir (-0.9,0.3) with
					// isU gives (-1,0).
					Vector2 dir = isU ? new Vector2( Math.Sign( this.alignDir.X ), 0 ) : new Vector2( 0, Math.Sign( this.alignDir.Y ) );

					float[] lengths_straighten = new float[ this.verts.Length - 1 ];
					for( int i = 1; i < this.verts.Length; i++ ) {
						// Each point steps from the one before by its original (possibly scaled)
						// segment length along dir.
						vPosition_straighten[ i ] = vPosition_straighten[ i - 1 ] + lengths[ i - 1 ] * dir;
						if( i > 0 ) {
							Vector2 pv = vPosition_straighten[ i ] - vPosition_straighten[ i - 1 ];
							lengths_straighten[ i - 1 ] = pv.Length( );
							this.straightenedLength += lengths_straighten[ i - 1 ];
						}
					}

					this.vPositions_original = vPosition_original;
					this.vPositions_straighten = vPosition_straighten;

					// Each frame is centered on the segment's midpoint, with the x axis along the
					// segment and the z axis out of the UV plane.
					for( int i = 0; i < this.verts.Length - 1; i++ ) {
						// Original
						Vector2 p10 = this.vPositions_original[ i ];
						Vector2 p11 = this.vPositions_original[ i + 1 ];
						Vector2 p1s = 0.5f * ( p10 + p11 );

						Vector2 dir1 = My3DUtil.NormalizeVector2( p11 - p10 );
						// A zero-length segment has no direction, so it borrows the loop axis to
						// keep the frame valid.
						if( dir1 == Vector2.Zero ) {
							dir1 = dir;
						}
						Vector3 vx1 = new Vector3( dir1.X, dir1.Y, 0 );
						Vector3 vz1 = new Vector3( 0, 0, 1 );
						// z × x turns the segment direction 90° counter-clockwise: (dx,dy) becomes
						// (-dy,dx).
						Vector3 vy1 = Vector3.Cross( vz1, vx1 );

						this.mats_Original[ i ] = Matrix.Translation( new Vector3( p1s.X, p1s.Y, 0 ) );
						this.mats_Original[ i ].M11 = vx1.X;
						this.mats_Original[ i ].M12 = vx1.Y;
						this.mats_Original[ i ].M13 = vx1.Z;

						this.mats_Original[ i ].M21 = vy1.X;
						this.mats_Original[ i ].M22 = vy1.Y;
						this.mats_Original[ i ].M23 = vy1.Z;

						this.mats_Original[ i ].M31 = vz1.X;
						this.mats_Original[ i ].M32 = vz1.Y;
						this.mats_Original[ i ].M33 = vz1.Z;
					}

					for( int i = 0; i < this.verts.Length - 1; i++ ) {
						// Straighten
						Vector2 p20 = this.vPositions_straighten[ i ];
						Vector2 p21 = this.vPositions_straighten[ i + 1 ];
						Vector2 p2s = 0.5f * ( p20 + p21 );

						Vector2 dir2 = My3DUtil.NormalizeVector2( p21 - p20 );
						if( dir2 == Vector2.Zero ) {
							dir2 = dir;
						}

						Vector3 vx2 = new Vector3( dir2.X, dir2.Y, 0 );
						Vector3 vz2 = new Vector3( 0, 0, 1 );
						Vector3 vy2 = Vector3.Cross( vz2, vx2 );

						this.mats_Straighten[ i ] = Matrix.Translation( new Vector3( p2s.X, p2s.Y, 0 ) );
						this.mats_Straighten[ i ].M11 = vx2.X;
						this.mats_Straighten[ i ].M12 = vx2.Y;
						this.mats_Straighten[ i ].M13 = vx2.Z;

						this.mats_Straighten[ i ].M21 = vy2.X;
						this.mats_Straighten[ i ].M22 = vy2.Y;
						this.mats_Straighten[ i ].M23 = vy2.Z;

						this.mats_Straighten[ i ].M31 = vz2.X;
						this.mats_Straighten[ i ].M32 = vz2.Y;
						this.mats_Straighten[ i ].M33 = vz2.Z;

						float length = lengths[ i ];
						float length2 = lengths_straighten[ i ];
						// When dir is a unit axis, length2 equals length, so ss usually equals
						// scale. Example: square-type scale 2 gives ss 2.
						float ss = scale * length2 / length; 
						if( !float.IsNaN( ss ) && !float.IsInfinity( length ) ) {
							// The scale comes first in the product, so it stretches only along the
							// segment's own x axis before the frame is applied.
							this.mats_Straighten[ i ] = Matrix.Scaling( ss, 1, 1 ) * this.mats_Straighten[ i ];
						}
					}
				}
    
			}

			/// <summary>
			/// Finds polys whose outer edges touch no poly already claimed, growing the claimed set
			/// outward from seed polys. It then sorts the UV edges into fill polys, inner polygon
			/// edges and border edges for EdgeRenderInfo.
			/// </summary>
			public void BuildEdgeRenderInfo( )
			{
				// True means unclaimed for polys and free for edges.
				foreach( UVPoly p in uvPolys ) {
					p.generalFlag = true;
				}

				foreach( UVEdge pe in uvEdges ) {
					pe.generalFlag = true;
				}

				// Build Poly Side Edge

				ArrayList polyOuters = new ArrayList( );

				while( true ) {
					UVPoly kernelPoly = null;

					// Find kernel PolyModel.
					foreach( UVPoly p in uvPolys ) {
						if( p.generalFlag ) {
							bool isKernel = true;
							foreach( UVEdge e in p.outerEdges ) {
								if( !e.generalFlag ) {
									isKernel = false;
									break;
								}
							}
							if( isKernel ) {
								kernelPoly = p;
								break;
							}
						}
					}

					if( kernelPoly == null ) {
						break;
					}

					ArrayList currentPolys = new ArrayList( );
					currentPolys.Add( kernelPoly );
					kernelPoly.generalFlag = false;

					// Claiming a poly marks its outer edges as used. A poly sharing any of them
					// can then never be claimed, by this search or a later one.
					foreach( UVEdge pe in kernelPoly.outerEdges ) {
						pe.generalFlag = false;
					}

					while( true ) {
						ArrayList next_currentPolys = new ArrayList( );

						// Find Two-Sibling Poly as chained PolyModels.
						foreach( UVPoly pc in currentPolys ) {
							polyOuters.Add( pc );
							foreach( UVVertex pv in pc.uvVertices ) {
								ArrayList otherPolys = new ArrayList( );
								foreach( UVEdge pe in pv.uvEdges ) {
									for( int k = 0; k < 2; k++ ) {
										UVFace pf = ( k == 0 ) ? pe.faceA : pe.faceB;
										// Neighbours are reached through faces on edges at each
										// vertex, which also covers polys that touch only at a
										// corner. Each is taken once and only if all its outer
										// edges are free.
										if( pf != null && pf.uvPoly.generalFlag && !otherPolys.Contains( pf.uvPoly ) ) {
											bool isNextPoly = true;
											foreach( UVEdge pe2 in pf.uvPoly.outerEdges ) {
												if( !pe2.generalFlag ) {
													isNextPoly = false;
													break;
												}
											}
											if( isNextPoly ) {
												otherPolys.Add( pf.uvPoly );
												pf.uvPoly.generalFlag = false;
												foreach( UVEdge pe2 in pf.uvPoly.outerEdges ) {
													pe2.generalFlag = false;
												}
											}
										}
									}
								}
								foreach( UVPoly p in otherPolys ) {
									next_currentPolys.Add( p );
								}
							}
						}

						// The search stops when a ring adds nothing. Each claim clears a flag, so
						// the loops end.
						if( next_currentPolys.Count == 0 ) {
							break;
						}
						currentPolys = next_currentPolys;
					}
				}

				// Fill the selection polys
				ArrayList selectedPolys1 = new ArrayList( );
				// Keeps claimed polys that are visible, and only selected ones when the form shows
				// selected polys only.
				foreach( UVPoly p in polyOuters ) {
					if( !p.poly.hidden ) {
						if( !uvUnwrapOp.uvUnwrapForm.showSelectedPolysOnly || p.poly.selected ) {
							selectedPolys1.Add( p );
						}
					}
				}

				// Gennerate PolyEdges
				foreach( UVEdge e in uvEdges ) e.generalFlag = true;
				// Edges on the outline of a kept poly are marked off, so they are not listed again
				// as inner polygon edges.
				foreach( UVPoly p in selectedPolys1 ) {
					foreach( UVEdge e in p.outerEdges ) {
						e.generalFlag = false;
					}
				}

				ArrayList polyEdges1 = new ArrayList( );

				// Inner polygon edges have faces on both sides and lie on no kept poly's outline.
				foreach( UVEdge e in uvEdges ) {
					if( e.generalFlag && e.isPolygonEdge && e.faceA != null && e.faceB != null ) {
						polyEdges1.Add( e );
					}
				}

				// Gennerate Border Edges
				ArrayList borderEdges1 = new ArrayList( );

				// Build Border Edges
				foreach( UVEdge e in uvEdges ) e.generalFlag = false;
				// Border edges come from every visible poly, not only the claimed ones.
				foreach( UVPoly p in uvPolys ) {
					if( !p.poly.hidden ) {
						if( !uvUnwrapOp.uvUnwrapForm.showSelectedPolysOnly || p.poly.selected ) {
							foreach( UVEdge e in p.outerEdges ) {
								e.generalFlag = true;
							}
						}
					}
				}

				foreach( UVEdge e in uvEdges ) {
					if( e.isPolygonEdge && e.generalFlag ) {
						if( e.faceA == null || e.faceB == null ) {
							borderEdges1.Add( e );
						}
					}
				}

				// Replaces any earlier render info with the three newly built lists.
				this.edgeRenderInfo = new UVUnwrapOp.UVIsland.EdgeRenderInfo( selectedPolys1, polyEdges1, borderEdges1 );
			}

		#endregion
		}
		#endregion
	}
}
