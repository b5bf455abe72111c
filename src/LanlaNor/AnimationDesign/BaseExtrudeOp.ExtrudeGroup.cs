/*
 * Holds two helpers nested in ExtrudeUnit and the per-group state of an extrusion: vertex and edge
 * tables, weld units, a random extrusion factor and an orient center. PerformAutoWeldSnap is the
 * main flow. It swaps welded extruded vertices for their tag result vertices and walks strips of
 * selected polygons from them, tagging each reached vertex with the walk's start vertex. It then
 * puts every extruded vertex back at its stored original position and moves it along a weld
 * direction chosen through that tag, mirroring the move with MoveSymmetryVertex. includedVerts and
 * extrudedVertexOriginalPositionTable start out null, so they must be filled before
 * PerformAutoWeldSnap or ComputeOrientCenter runs, and polygonSelectionGroup must be set before
 * ComputeOrientCenter.
 */
namespace LanlaNor.AnimationDesign
{
	using System;
	using System.Collections;
	using SlimDX;


	public partial class BaseExtrudeOp : BaseModelingOperation
	{
		protected partial class ExtrudeUnit
		{
			// count the number of polygon pairs in the same winding direction in the loop A and B
			private static int GetNumberOfTwoLoopsPolyWindingTheSameDirection ( ArrayList vertsA , ArrayList vertsB )
			{
				// Null lists, empty lists or lists of different lengths give 0 without any checks.
				int result = 0 ;

				if ( vertsA == null
					|| vertsB == null
					|| vertsA.Count != vertsB.Count
					|| vertsA.Count == 0
					|| vertsB.Count == 0 )
					return result ;

				// Each index i pairs vertex i with vertex i + 1 and wraps at the end, so a loop of
				// 4 vertices checks the pairs 0-1, 1-2, 2-3 and 3-0; a pair is skipped if any of
				// its four vertices has left its component.
				for ( int i = 0 ; i < vertsA.Count ; i ++ )
				{
					Vertex vA_0 = ( Vertex ) vertsA [ i ] ;
					Vertex vA_1 = ( Vertex ) vertsA [ ( i + 1 ) % vertsA.Count ] ;

					Vertex vB_0 = ( Vertex ) vertsB [ i ] ;
					Vertex vB_1 = ( Vertex ) vertsB [ ( i + 1 ) % vertsB.Count ] ;

					if ( !vA_0.ContainedInComponent ( )
									|| !vA_1.ContainedInComponent ( )
									|| !vB_0.ContainedInComponent ( )
									|| !vB_1.ContainedInComponent ( ) )
						continue ;

					// The edge joining a pair is the first edge of the pair's first vertex whose
					// other end is the pair's second vertex; if either loop has no such edge, the
					// pair is skipped.
					Edge eA = null ;
					Edge eB = null ;
					foreach ( Edge e in vA_0.GetEdgeArray ( ) )
					{
						if ( e.GetVertA ( ) == vA_1 || e.GetVertB ( ) == vA_1 )
						{
							eA = e ;
							break ;
						}
					}
					foreach ( Edge e in vB_0.GetEdgeArray ( ) )
					{
						if ( e.GetVertA ( ) == vB_1 || e.GetVertB ( ) == vB_1 )
						{
							eB = e ;
							break ;
						}
					}

					if ( eA == null || eB == null )
						continue ;

					// Only one polygon per edge is used, the one on side A if present, otherwise
					// side B.
					BasePolygon pA = ( eA.GetPolyA ( ) != null ) ? eA.GetPolyA ( ) : eA.GetPolyB ( ) ;
					BasePolygon pB = ( eB.GetPolyA ( ) != null ) ? eB.GetPolyA ( ) : eB.GetPolyB ( ) ;

					if ( pA == null || pB == null )
						continue ;

					BaseVertex [ ] arA =
						pA.GetVertexArray ( ) ;
					BaseVertex [ ] arB =
						pB.GetVertexArray ( ) ;

					// pae becomes 1 when the polygon's vertex ring runs from vA_0 to vA_1
					// (including the wrap from last to first), -1 when it runs from vA_1 to vA_0,
					// and stays 0 when the edge is not in the ring; pbe below works the same way
					// for loop B.
					int pae = 0 ;
					for ( int z = 0 ; z < arA.Length ; z ++ )
					{
						BaseVertex v0 = arA [ z ] ;
						BaseVertex v1 = arA [ ( z + 1 ) % arA.Length ] ;

						if ( v0 == vA_0 && v1 == vA_1 )
						{
							pae = 1 ;
							break ;
						}
						else if ( v1 == vA_0 && v0 == vA_1 )
						{
							pae = - 1 ;
							break ;
						}
					}

					int pbe = 0 ;
					for ( int z = 0 ; z < arB.Length ; z ++ )
					{
						BaseVertex v0 = arB [ z ] ;
						BaseVertex v1 = arB [ ( z + 1 ) % arB.Length ] ;

						if ( v0 == vB_0 && v1 == vB_1 )
						{
							pbe = 1 ;
							break ;
						}
						else if ( v1 == vB_0 && v0 == vB_1 )
						{
							pbe = - 1 ;
							break ;
						}
					}

					// The count grows only when both directions were found and their signs differ:
					// pae = 1 with pbe = -1 counts, but 1 with 1 or anything with 0 does not.
					if ( pae != 0 && pbe != 0 && pae != pbe )
						result ++ ;
				}


				return result ;
			}

			/// <summary>
			/// A vertex placed at fraction pos along the edge from edgeVertA to edgeVertB; the
			/// endpoint positions are cached so that it can still be placed after an endpoint
			/// leaves its component.
			/// </summary>
			private class EdgeInsertVertex
			{
				public BaseVertex vert ;
				float pos ;
				BaseVertex edgeVertA ;
				BaseVertex edgeVertB ;
				Vector3 edgeVertAPos ;
				Vector3 edgeVertBPos ;
				public bool deleted ;
				/// <summary>
				/// Reads the current positions of both endpoints through their components, so both
				/// endpoints need a component when this object is created.
				/// </summary>
				public EdgeInsertVertex ( BaseVertex vert , float pos , BaseVertex edgeVertA , BaseVertex edgeVertB )
				{
					this.vert = vert ;
					this.pos = pos ;
					this.edgeVertA = edgeVertA ;
					this.edgeVertB = edgeVertB ;

					edgeVertAPos =
					this.edgeVertA.component.ar_VertexGeometryInfos [
					this.edgeVertA.vertexIndexInArray ].vPos_XXX ;

					edgeVertBPos =
						this.edgeVertB.component.ar_VertexGeometryInfos [
						this.edgeVertB.vertexIndexInArray ].vPos_XXX ;
				}

				// inerpolate to it's neighbors
				public void UpdatePos ( )
				{
					// Does nothing once the vertex itself has left its component; each endpoint
					// uses its live position if it is still in a component, otherwise its cached
					// one. With pos = 0.25, A at (0,0,0) and B at (4,0,0), the vertex goes to
					// (1,0,0).
					if ( this.vert.ContainedInComponent ( ) )
					{
						Vector3 vA = this.edgeVertAPos ;
						if ( this.edgeVertA.ContainedInComponent ( ) )
							vA = this.edgeVertA.component.ar_VertexGeometryInfos [ this.edgeVertA.vertexIndexInArray ].vPos_XXX ;

						Vector3 vB = this.edgeVertBPos ;
						if ( this.edgeVertB.ContainedInComponent ( ) )
							vB = this.edgeVertB.component.ar_VertexGeometryInfos [ this.edgeVertB.vertexIndexInArray ].vPos_XXX ;

						this.vert.component.ar_VertexGeometryInfos [ this.vert.vertexIndexInArray ].vPos_XXX
							= ( 1 - this.pos ) * vA + ( this.pos )
							* vB ;
					}
				}
			}
		}




		//  extruding polygons on one side of symmetry border
		//  or polys touching symmetry border
		protected partial class ExtrudeGroup
		{
			public ArrayList fixedVerts = new ArrayList ( ) ;
			public bool crossingSymmetryBorder ;
			public ExtrudeGroup symmetryExtrudeGroup ;
			public bool isSymmetryNone ;
			public bool isSymmetryPositive ;
			public ExtrudeUnit extrudeUnit ;
			// only for pull-pulling a single polygon
			public ReferenceVector3 refEXtrudeDir ;
			// build
			public bool constructed ;

			// not added into internal datastructures
			// belongs to symmetry operation
			public bool generaFlag ;
			// sync with noraml direction changing
			public ReferenceFloat snapAmount ;

			// normally the average over all edge
			// if not averagely distributed
			// we take the shortest one that != 0
			public float shortestNoneZeroEdgeSize ;


			// the vertex welded to is behind this table, the ReferenceVector2 is where the weldTo vertex lies
			public Hashtable tb_vertWeldTo_vertWelding = new Hashtable ( ) ;

			// the vertex which is welding to another behind this table,
			// all vertex can be welding have their entry here even crossing symmerty border
			// the ReferenceVector3 is the distance from source vert to target vert
			public Hashtable tb_vertWelding_vertWeldTo = new Hashtable ( ) ;



			// vertex appears from side polygon extrusion
			// these are the vertice , should be
			// verts which the edge belongs to, meaning every poly extrusion will change the point
			public ArrayList borderAppearVerts = new ArrayList ( ) ;


			Util.PolygonSelectionGroup polygonSelectionGroupInternal ;
			public Util.PolygonSelectionGroup polygonSelectionGroup
			{
				get { return polygonSelectionGroupInternal ; }
				// Each assignment recomputes shortestNoneZeroEdgeSize from value.polys, so the
				// value must not be null.
				set
				{
					this.polygonSelectionGroupInternal = value ;

					shortestNoneZeroEdgeSize = Util.GetShortestNoneZeroEdgeSize ( value.polys ) ;
				}
			}

			// original verts
			public ArrayList originalVertices = new ArrayList ( ) ;
			// we only control vertex position in this array

			public ArrayList extrudedVertices = new ArrayList ( ) ;
			// hashtable for help
			public Hashtable extrudedVertex_originalVertex_table = new Hashtable ( ) ;
			// hashtable for help
			public Hashtable extrudedVertex_extrudedEdge_table = new Hashtable ( ) ;
			// hashtable for help
			// one extruded vertex may be welded to other extrude vertex, in this case they finally
			// will be replaced with one tag result vertex.
			public Hashtable extrudedVertex_tagResultVertex_table = new Hashtable ( ) ;

			/// <summary>
			/// Always false outside push-pull mode or once the lock has been released; otherwise
			/// true while the group is welded, snapped or welded back.
			/// </summary>
			public bool transformLocked
			{
				get
				{
					if ( !extrudeUnit.baseExtrudeOp.IsInPushPullMode )
						return false ;
					else if ( extrudeUnit.baseExtrudeOp.pushPullTransformLockReleased )
						return false ;
					return welded || snapped || weldedBack ;
				}
			}

			public SlimDX.Matrix selectionMatrix = SlimDX.Matrix.Identity ;
			public SlimDX.Matrix selectionOffsetMatrix = SlimDX.Matrix.Identity ;

			// all polys included before extruding
			public ArrayList includedPolys ;

			public ArrayList includedVerts ;

			public ArrayList extrudedEdges ;


			public float[] includedVertsRandomK ;
			public float[] randoms ;
			public ArrayList borderEdges ;
			public ArrayList borderVerts ;
			// this list may be smaller than the orignal
			public ArrayList iniBorderVerts ;

			/// <summary>
			/// Maps each extruded vertex to its Vector3 position before the move;
			/// PerformAutoWeldSnap resets vertices to these positions and ComputeOrientCenter
			/// iterates over its keys.
			/// </summary>
			public Hashtable extrudedVertexOriginalPositionTable ;
			public Component component
			{
				get { return extrudeUnit.component ; }
			}

			public SlimDX.Vector3 vNormal ;
			public SlimDX.Vector3 vCenter ;
			public Hashtable vertex_normal_table ;
			public Hashtable Vertex_dir_table ;

			/// <summary>
			/// Stays 1 when both random weights are negligible, because the constructor returns
			/// early in that case.
			/// </summary>
			public float randomKf = 1.0f ;
			public bool allowIndividualVertexRandom ;
			public float individualVertexRandomWeight ;

			/// <summary>
			/// Written by the tagging walks: vert is the vertex the walk started from, isMidStyle
			/// tells a middle-strip walk from a side walk, dot is the middle walk's corner value,
			/// and stride is the 1-based step at which the walk reached this vertex.
			/// </summary>
			public class TagVertInfo
			{
				public Vertex vert ;
				public bool isMidStyle ;
				public float dot ;
				public int stride ;
				public TagVertInfo ( Vertex vert ,
					float dot ,
					bool style ,
					int stride )
				{
					this.vert = vert ;
					this.dot = dot ;
					this.isMidStyle = style ;
					this.stride = stride ;
				}
			}

			public Hashtable tb_vertexPolygConnectInfos ;

			public Vertex [ ] additionalVerts ;
			public Vector3 [ ] aditionalVertOriginalPositions ;
			public Vector3 [ ] aditionalVertNormalDirs ;

			// in normal extrusion, the orient center is concrete
			// since extrusion should be performed towards the same
			// normal direction no mattter how large they extrude
			// but for pull extrusion, this should do the same thing.

			// later we enabled this for all extrusions with snapping going on
			public ReferenceVector3 refOrientCenter ;

			// we should have information to compute how the gizmo
			// should rotate for this extrusion
			public bool welded ;

			// this extrusion group has it's distance shortened
			public bool snapped ;

			// this group has it's vertices welded back to it's neighbors for
			// it's distance become too small
			public bool weldedBack ;

			/// <summary>
			/// Picks, among weld units with a non-null weldToDir, the one with the shortest vector,
			/// keeping the first on ties; null when no unit has a direction. It is recomputed on
			/// every read.
			/// </summary>
			public ReferenceVector3 RefWeldDir
			{
				get
				{
					ReferenceVector3 refVect = null ;
					float dt = float.MaxValue ;
					foreach ( WeldUnit wu in this.weldUnits )
					{
						if ( wu.weldToDir == null )
							continue ;

						if ( dt > wu.weldToDir.v.Length ( ) )
						{
							dt = wu.weldToDir.v.Length ( ) ;
							refVect = wu.weldToDir ;
						}
					}
					// return the closest one
					return refVect ;
				}
			}

			public ArrayList weldUnits = new ArrayList ( ) ;

			/// <summary>
			/// Weights with a magnitude of 0.001 or less count as unused, so negative weights also
			/// take part.
			/// </summary>
			public ExtrudeGroup ( ExtrudeUnit extrudeUnit )
			{
				this.extrudeUnit = extrudeUnit ;

				float weight = this.extrudeUnit.baseExtrudeOp.RandomWeight ;
				float weight2 = this.extrudeUnit.baseExtrudeOp.RandomWeight2 ;
				bool useWeight = Math.Abs ( weight ) > 0.001f ;
				bool useWeight2 = Math.Abs ( weight2 ) > 0.001f ;
				if ( !useWeight && !useWeight2 )
					return ;

				// pick which of the two random weights applies to this group
				int sign ;
				// With both weights in use, a draw from random2 below RandomPercent selects weight
				// with a positive sign; otherwise weight2 is selected with a negative sign.
				if ( useWeight && useWeight2 )
					sign = ( ( float ) random2.NextDouble ( ) < this.extrudeUnit.baseExtrudeOp.RandomPercent ) ? 1 : - 1 ;
				else if ( useWeight )
					sign = 1 ;
				else
					sign = - 1 ;

				float w = ( sign == 1 ) ? weight : weight2 ;
				// A positive w gives sign times a random value in [1 - w, 1); with w = 0.4 and a
				// draw of 0.5 that is 1 - 0.4 + 0.2 = 0.8. A non-positive w gives sign times |w|,
				// so w = -0.3 with sign 1 gives 0.3, without the per-vertex random option.
				if ( w > 0.0f )
				{
					randomKf = sign * ( 1.0f - w + w * ( float ) random.NextDouble ( ) ) ;
					if ( this.extrudeUnit.baseExtrudeOp.AllowIndividualVertexRandom )
					{
						allowIndividualVertexRandom = true ;
						individualVertexRandomWeight = w ;
					}
				}
				else
					randomKf = sign * Math.Abs ( w ) ;
			}

			// walk along a strip of doubly selected edges, tagging every vertex with the start vertex
			private static void GrowTagVerts_Mid ( ExtrudeGroup eg , BaseVertex iniVert , BaseEdge iniEdge , float dot , ArrayList finalExtrudedVerts , Hashtable vert_TagVert_tb )
			{
				BaseVertex startVert = iniVert ;
				ArrayList visited = new ArrayList ( ) ;
				// The walk continues while the vertex is an extruded or included vertex not yet
				// visited; the visited list ends walks around closed loops.
				while ( ( finalExtrudedVerts.Contains ( iniVert ) || eg.includedVerts.Contains ( iniVert ) )
					&& !visited.Contains ( iniVert ) )
				{
					visited.Add ( iniVert ) ;

					TagVertInfo info = ( TagVertInfo ) vert_TagVert_tb [ iniVert ] ;
					// A middle tag replaces a missing tag, a side tag, or a middle tag with a
					// smaller dot, so among middle walks the one starting at the flattest corner
					// wins.
					if ( info == null || !info.isMidStyle || info.dot < dot )
						vert_TagVert_tb [ iniVert ] = new TagVertInfo ( ( Vertex ) startVert , dot , true , visited.Count ) ;

					if ( iniEdge == null )
						break ;

					// The next vertex is always processed, but the walk only goes on beyond it
					// when it has exactly four edges and the edge across from the arriving edge
					// has selected polygons on both sides.
					BaseVertex nextVert = ( iniEdge.GetVertA ( ) != iniVert ) ? iniEdge.GetVertA ( ) : iniEdge.GetVertB ( ) ;
					BaseEdge nextEdge = null ;
					if ( nextVert.GetEdgeArray ( ).Length == 4 )
					{
						Edge opposite = Util.GetCrossOppositeEge ( ( Edge ) iniEdge , ( Vertex ) nextVert ) ;
						BasePolygon pA = opposite.GetPolyA ( ) ;
						BasePolygon pB = opposite.GetPolyB ( ) ;
						if ( pA != null && pA.selected && pB != null && pB.selected )
							nextEdge = opposite ;
					}

					iniVert = nextVert ;
					iniEdge = nextEdge ;
				}
			}

			// walk along the border of the selection, tagging every vertex with the start vertex
			private static void GrowTagVerts_Side ( ExtrudeGroup eg , BaseVertex iniVert , BaseEdge iniEdge , ArrayList finalExtrudedVerts , Hashtable vert_TagVert_tb )
			{
				BaseVertex startVert = iniVert ;
				ArrayList visited = new ArrayList ( ) ;
				while ( ( finalExtrudedVerts.Contains ( iniVert ) || eg.includedVerts.Contains ( iniVert ) )
					&& !visited.Contains ( iniVert ) )
				{
					visited.Add ( iniVert ) ;

					TagVertInfo info = ( TagVertInfo ) vert_TagVert_tb [ iniVert ] ;
					// A side tag never replaces a middle tag; it replaces another side tag only
					// when it reaches the vertex in fewer steps, so the nearest start vertex wins.
					if ( info == null || ( !info.isMidStyle && info.stride > visited.Count ) )
						vert_TagVert_tb [ iniVert ] = new TagVertInfo ( ( Vertex ) startVert , 0.0f , false , visited.Count ) ;

					if ( iniEdge == null )
						break ;

					BaseVertex nextVert = ( iniEdge.GetVertA ( ) != iniVert ) ? iniEdge.GetVertA ( ) : iniEdge.GetVertB ( ) ;
					BaseEdge [ ] edges = nextVert.GetEdgeArray ( ) ;

					// The walk continues only through vertices touching exactly two selected
					// polygons, counted over all smooth groups.
					int selectedCount = 0 ;
					foreach ( Polygon p in nextVert.GetAllPolysFromSmoothGroups ( ) )
					{
						if ( p.selected )
							selectedCount ++ ;
					}

					BaseEdge nextEdge = null ;
					if ( selectedCount == 2 )
					{
						// Uses the first edge with selected polygons on both sides as the inner
						// edge, then takes the first other edge that touches a selected polygon
						// and is not the arriving edge.
						foreach ( Edge inner in edges )
						{
							BasePolygon pA = inner.GetPolyA ( ) ;
							BasePolygon pB = inner.GetPolyB ( ) ;
							if ( pA == null || pB == null || !pA.selected || !pB.selected )
								continue ;

							foreach ( Edge side in edges )
							{
								BasePolygon sA = side.GetPolyA ( ) ;
								BasePolygon sB = side.GetPolyB ( ) ;
								if ( ( ( sA != null && sA.selected ) || ( sB != null && sB.selected ) )
									&& side != inner && side != iniEdge )
								{
									nextEdge = side ;
									break ;
								}
							}
							break ;
						}
					}

					iniVert = nextVert ;
					iniEdge = nextEdge ;
				}
			}

			public void PerformAutoWeldSnap ( )
			{
				// extruded vertices, the welded ones replaced by their tag result vertex
				ArrayList finalVerts = new ArrayList ( ) ;
				// An entry is replaced only when the extruded vertex has left the component and
				// has a tag result; finalVerts holds the tag result in its place.
				bool [ ] replaced = new bool [ extrudedVertices.Count ] ;
				for ( int i = 0 ; i < extrudedVertices.Count ; i ++ )
				{
					Vertex v = ( Vertex ) extrudedVertices [ i ] ;
					object tagResult = extrudedVertex_tagResultVertex_table [ v ] ;
					replaced [ i ] = !v.ContainedInComponent ( ) && tagResult != null ;
					finalVerts.Add ( replaced [ i ] ? tagResult : v ) ;
				}

				Hashtable vert_TagVert_tb = new Hashtable ( ) ;
				// side strips first, then the middle strips
				for ( int pass = 0 ; pass < 2 ; pass ++ )
				{
					for ( int i = 0 ; i < extrudedVertices.Count ; i ++ )
					{
						if ( !replaced [ i ] )
							continue ;

						Vertex tagVert = ( Vertex ) finalVerts [ i ] ;
						if ( !tagVert.ContainedInComponent ( ) )
							continue ;

						BaseEdge [ ] edges = tagVert.GetEdgeArray ( ) ;
						int selectedCount = 0 ;
						foreach ( Polygon p in tagVert.GetAllPolysFromSmoothGroups ( ) )
						{
							if ( p.selected )
								selectedCount ++ ;
						}

						if ( selectedCount == 2 && pass == 1 )
						{
							Edge midEdge = null ;
							foreach ( Edge e in edges )
							{
								BasePolygon pA = e.GetPolyA ( ) ;
								BasePolygon pB = e.GetPolyB ( ) ;
								if ( pA != null && pB != null && pA.selected && pB.selected )
								{
									midEdge = e ;
									break ;
								}
							}
							if ( midEdge == null )
								continue ;

							// Collects the far ends of the other selected edges; if there are more
							// than two, sideVertB ends up as the last one.
							BaseVertex sideVertA = null ;
							BaseVertex sideVertB = null ;
							foreach ( Edge e in edges )
							{
								BasePolygon pA = e.GetPolyA ( ) ;
								BasePolygon pB = e.GetPolyB ( ) ;
								if ( ( ( pA != null && pA.selected ) || ( pB != null && pB.selected ) ) && e != midEdge )
								{
									BaseVertex other = ( e.GetVertA ( ) != tagVert ) ? e.GetVertA ( ) : e.GetVertB ( ) ;
									if ( sideVertA == null )
										sideVertA = other ;
									else
										sideVertB = other ;
								}
							}

							if ( sideVertA != null && sideVertB != null )
							{
								Vector3 pos = tagVert.component.ar_VertexGeometryInfos [ tagVert.vertexIndexInArray ].vPos_XXX ;
								Vector3 dirA = My3DUtil.NormalizeVector3 ( sideVertA.component.ar_VertexGeometryInfos [ sideVertA.vertexIndexInArray ].vPos_XXX - pos ) ;
								Vector3 dirB = My3DUtil.NormalizeVector3 ( sideVertB.component.ar_VertexGeometryInfos [ sideVertB.vertexIndexInArray ].vPos_XXX - pos ) ;
								// The dot of the unit directions to the two side vertices is the
								// cosine of the corner angle: -1 for a straight run and 0 for a
								// right angle.
								GrowTagVerts_Mid ( this , tagVert , midEdge , Vector3.Dot ( dirA , dirB ) , finalVerts , vert_TagVert_tb ) ;
							}
						}
						else if ( selectedCount == 1 && pass == 0 )
						{
							foreach ( Edge e in edges )
							{
								BasePolygon pA = e.GetPolyA ( ) ;
								BasePolygon pB = e.GetPolyB ( ) ;
								if ( ( pA != null && pA.selected ) || ( pB != null && pB.selected ) )
									GrowTagVerts_Side ( this , tagVert , e , finalVerts , vert_TagVert_tb ) ;
							}
						}
					}
				}

				foreach ( Vertex v in extrudedVertexOriginalPositionTable.Keys )
				{
					if ( !v.ContainedInComponent ( ) )
						continue ;

					Vector3 oriPos = ( Vector3 ) extrudedVertexOriginalPositionTable [ v ] ;
					// moveDir keeps the direction in which the vertex was already moved before it
					// is reset to its original position.
					Vector3 moveDir = My3DUtil.NormalizeVector3 ( component.ar_VertexGeometryInfos [ v.vertexIndexInArray ].vPos_XXX - oriPos ) ;
					v.component.ar_VertexGeometryInfos [ v.vertexIndexInArray ].vPos_XXX = oriPos ;

					// The closest weld direction is the default; a tagged vertex instead uses the
					// A or B direction of the first weld unit whose tag result vertex is the tag's
					// start vertex, keeping the default when that direction is null.
					ReferenceVector3 weldDir = RefWeldDir ;
					TagVertInfo info = ( TagVertInfo ) vert_TagVert_tb [ v ] ;
					if ( info != null )
					{
						foreach ( WeldUnit wu in weldUnits )
						{
							if ( wu.tagResultVertA == info.vert )
							{
								if ( wu.weldToDirA != null )
									weldDir = wu.weldToDirA ;
								break ;
							}
							if ( wu.tagResultVertB == info.vert )
							{
								if ( wu.weldToDirB != null )
									weldDir = wu.weldToDirB ;
								break ;
							}
						}
					}

					// With no weld direction at all, the vertex stays at its original position.
					if ( weldDir != null )
					{
						Vector3 newPos = oriPos + weldDir.v ;
						// An untagged vertex keeps its own direction but takes the weld length:
						// original (0,0,0), current (0,2,0) and a weld vector of length 5 give
						// (0,5,0).
						if ( info == null )
							newPos = oriPos + weldDir.v.Length ( ) * moveDir ;
						v.component.ar_VertexGeometryInfos [ v.vertexIndexInArray ].vPos_XXX = newPos ;
						// The moved vertex's mirrored counterpart is updated right after each
						// move.
						extrudeUnit.baseExtrudeOp.MoveSymmetryVertex ( extrudeUnit , v ) ;
					}
				}
			}

			public void OnRebuildSymmetry ( Hashtable old_new_centerPolyTable )
			{
				// Polygons absent from the table keep their entries, since the Hashtable indexer
				// returns null for missing keys.
				for ( int i = 0 ; i < includedPolys.Count ; i ++ )
				{
					object newPoly = old_new_centerPolyTable [ includedPolys [ i ] ] ;
					if ( newPoly != null )
						includedPolys [ i ] = newPoly ;
				}
			}

			public void ComputeOrientCenter ( )
			{
				Vector3 center = Vector3.Zero ;
				int count = 0 ;
				// With a single selected polygon, each extruded vertex adds the far end of its
				// first edge for which e.Contains(polyEdges) is false; with several, the first
				// edge with no selected polygon on either side is used instead.
				if ( polygonSelectionGroup.polys.Count == 1 )
				{
					BaseEdge [ ] polyEdges = ( ( Polygon ) polygonSelectionGroup.polys [ 0 ] ).GetEdgeArray ( ) ;
					foreach ( Vertex v in extrudedVertexOriginalPositionTable.Keys )
					{
						foreach ( Edge e in v.GetEdgeArray ( ) )
						{
							if ( !e.Contains ( polyEdges ) )
							{
								BaseVertex other = ( e.GetVertA ( ) != v ) ? e.GetVertA ( ) : e.GetVertB ( ) ;
								center += other.component.ar_VertexGeometryInfos [ other.vertexIndexInArray ].vPos_XXX ;
								count ++ ;
								break ;
							}
						}
					}
				}
				else
				{
					foreach ( Vertex v in extrudedVertexOriginalPositionTable.Keys )
					{
						foreach ( Edge e in v.GetEdgeArray ( ) )
						{
							if ( ( e.GetPolyA ( ) == null || !e.GetPolyA ( ).selected )
								&& ( e.GetPolyB ( ) == null || !e.GetPolyB ( ).selected ) )
							{
								BaseVertex other = ( e.GetVertA ( ) != v ) ? e.GetVertA ( ) : e.GetVertB ( ) ;
								center += other.component.ar_VertexGeometryInfos [ other.vertexIndexInArray ].vPos_XXX ;
								count ++ ;
								break ;
							}
						}
					}
				}

				// The center is set only when more than two neighbors were found, otherwise
				// refOrientCenter keeps its earlier value; four neighbors summing to (4,8,0) give
				// (1,2,0).
				if ( count > 2 )
				{
					center *= 1.0f / count ;
					refOrientCenter = new ReferenceVector3 ( center ) ;
				}
			}
		}
	}
}
