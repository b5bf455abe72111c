using System;
using System.IO;
using System.Web;
using System.Web.Services;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Concurrent;
using System.Net.Mail;
using System.IO.Compression;
using System.Threading.Tasks;

using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SlimDX;

namespace LanlaNor.AnimationDesign {
	public partial class UVUnwrapOp : BaseModelingOperation {
		private partial class UnfoldGroup {
			private static float OnSamPlanAngleThreshold = 2; //its a degree
			/// <summary>
			/// Limit on the UV bounding box used by IsOverSized. A group whose spread along u or v
			/// is more than 10000 units counts as oversized.
			/// </summary>
			private static float OverSizedThreshold=10000;

			/// <summary>
			/// Pairs a mesh vertex with an attaching-group index, so the vertex's UV can be read
			/// and written in the component's per-vertex attaching-group table.
			/// </summary>
			private class VertVag {
				public Vertex vertex;
				public int vag;
				public bool generalFlag;

				/// <summary>
				/// Index 0 selects attachingGroup0. Any higher index k reads
				/// attachingGroupsExtended[k-1], so vag 2 reads the second extended entry.
				/// </summary>
				public float vagu 
				{
					get 
					{ 
						if ( vag == 0 ) 
							return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u;
						else 
							return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vag-1].u;
					}
					set 
					{
						float tu;
						// NaN, infinities and magnitudes of 1e9 or more are stored as 0 instead of
						// the given value. For example, setting 2e9 writes 0, so a runaway pull
						// cannot leave a non-finite coordinate in the shared table.
						if ( !float.IsNaN ( value ) && ! float.IsInfinity ( value ) && Math.Abs ( value ) < 1000000000 ) 
							tu = value;
						else 
							tu = 0;
						if ( vag == 0 ) 
							vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = tu;
						else 
							vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vag-1].u = tu;
					}
				}

				/// <summary>
				/// Reads and writes v with the same group-index mapping and the same sanitizing as
				/// vagu.
				/// </summary>
				public float vagv 
				{
					get 
					{ 
						if ( vag == 0 ) 
							return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v;
						else 
							return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vag-1].v;
					}
					set 
					{
						float tv;
						if ( !float.IsNaN ( value ) && ! float.IsInfinity ( value ) && Math.Abs ( value ) < 1000000000 ) 
							tv = value;
						else 
							tv = 0;
						if ( vag == 0 ) 
							vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = tv;
						else 
							vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vag-1].v = tv;
					}
				}

				public VertVag(Vertex vertex,int vag) {
					this.vertex = vertex;
					this.vag = vag;
				}
			}

			/// <summary>
			/// Works on one slice [startPos, endPos) of a face or vertex list. One of the two
			/// SetData methods chooses the pass and the slice, and Run executes that pass, so
			/// several instances can each relax their own part of a group.
			/// </summary>
			private class FaceAnlgeRelaxer {
				private UnfoldGroup unfoldGroup;

				public FaceAnlgeRelaxer(UnfoldGroup unfoldGroup) {
					this.unfoldGroup = unfoldGroup;
				}

				/// <summary>
				/// Exactly one of these two flags is set true by each SetData method, and Run uses
				/// them to choose the pass.
				/// </summary>
				private bool faceAngleRelax;
				private bool edgeRelax;
				private bool respectCircleBorderPosition;
				private float edgeRelaxScale;
				private ArrayList faceInfos;
				private ArrayList vertexInfos;
				private float weight;
				/// <summary>
				/// startPos is inclusive and endPos is exclusive, since endPos is computed as
				/// startPos+count.
				/// </summary>
				private int startPos;
				private int endPos;
				/// <summary>
				/// Both SetData methods reset this to false and each pass sets it true when
				/// finished, so a caller can poll it to learn that the assigned slice is done.
				/// </summary>
				public bool done;

				/// <summary>
				/// Sets up edge relaxation over vertexInfos. edgeRelaxScale multiplies every target
				/// edge length, and respectCircleBorderPosition adds one edge-less slot to each
				/// vertex's edge loop in the relax passes.
				/// </summary>
				public void SetDataEdge(ArrayList vertexInfos,float weight,int startPos, int count,bool respectCircleBorderPosition,float edgeRelaxScale) {
					this.faceAngleRelax = false;
					this.edgeRelax = true;
					this.respectCircleBorderPosition = respectCircleBorderPosition;
					this.edgeRelaxScale = edgeRelaxScale;
					this.vertexInfos = vertexInfos;
					this.weight = weight;
					this.startPos = startPos;
					this.endPos = startPos+count;
					this.done = false;
				}

				/// <summary>
				/// Sets up the face-angle pass over a slice of faceInfos. weight scales every pull
				/// it adds.
				/// </summary>
				public void SetDataFaceAngle(ArrayList faceInfos,float weight,int startPos, int count) {
					this.faceAngleRelax = true;
					this.edgeRelax = false;
					this.faceInfos = faceInfos;
					this.weight = weight;
					this.startPos = startPos;
					this.endPos = startPos+count;
					this.done = false;
				}

				/// <summary>
				/// Loops forever: it runs the configured pass, marks done, then sleeps without end.
				/// Any exception, including the one raised when the sleeping thread is interrupted,
				/// is caught, and the loop then runs whichever pass is configured at that moment.
				/// </summary>
				public void Run() {
					while ( true ) {
						try {
							if ( faceAngleRelax ) 
								RelaxFaceAngle();
							else
								if ( edgeRelax ) 
									RelaxEdge();
							this.done = true;
							Thread.Sleep(System.Threading.Timeout.Infinite);
						}
						catch {
						}
					}
				}

				/// <summary>
				/// For each triangle in the slice, compares the current UV edge lengths with the 3D
				/// lengths scaled to a common factor. Pulls are only accumulated into each vertex's
				/// vPull through AddPull, and no UV is moved here.
				/// </summary>
				public void RelaxFaceAngle() {
					for ( int tindex = startPos ; tindex < endPos ; tindex ++ ) {
						FaceInfo fi = (FaceInfo)faceInfos[tindex];

						// A face with any zero-length 3D edge is skipped, which keeps the
						// perimeter denominator below from being built on a degenerate triangle.
						if ( 
							fi.edgeInfos[0].length != 0 
							&& fi.edgeInfos[1].length != 0 
							&& fi.edgeInfos[2].length != 0  
							) {
							float[] lengths = new float[3];
							Vector2[] dirs = new Vector2[3];

							// For each edge, builds the UV vector from vertA to vertB and keeps
							// its length and unit direction.
							for ( int i = 0 ; i < 3 ; i ++ ) {
								EdgeInfo ei = fi.edgeInfos[i];
								Vector2 vv = new Vector2 ( ei.vertB.vagu , ei.vertB.vagv ) - new Vector2 ( ei.vertA.vagu , ei.vertA.vagv );
								lengths[i] = vv.Length (); 
								dirs[i] = My3DUtil.NormalizeVector2 ( vv );
							}
												
							// A zero direction means the two endpoints coincide in UV, so such a
							// face gets no pull.
							if ( 
								dirs[0] != Vector2.Zero 
								&& dirs[1] != Vector2.Zero 
								&& dirs[2] != Vector2.Zero  
								) { 
								// The ratio of UV perimeter to scaled 3D perimeter. Each edge's
								// target is this ratio times its scaled 3D length, so the face
								// keeps its UV size and only its proportions relax. For example,
								// with 3D lengths 1,1,1, pullingScale 1 and UV lengths 2,1,1, the
								// ratio is 4/3 and every target is 4/3.
								float sum = ( lengths[0] + lengths[1] + lengths[2] ) 
									/ ( unfoldGroup.pullingScale * ( fi.edgeInfos[0].length + fi.edgeInfos[1].length + fi.edgeInfos[2].length ) );

								if ( !float.IsInfinity ( sum ) && !float.IsNaN ( sum ) ) {
									for ( int i = 0 ; i < 3 ; i ++ ) {
										float t1 = sum * unfoldGroup.pullingScale * fi.edgeInfos[i].length;
										float t2 = lengths[i] - t1;
										// Half of the excess goes to each endpoint. vA moves along
										// dir, toward vB, and vB moves the opposite way. In the
										// example above, edge 0 is 2/3 too long, so with weight 1
										// each end gets 1/3 and the edge would shrink to 4/3.
										Vector2 pull = 0.5f * t2 * dirs[i];
										EdgeInfo ei = fi.edgeInfos[i];

										VertexInfo vA = ei.vertA;
										VertexInfo vB = ei.vertB;
										// AddPull locks the vertex, so slices that share a vertex
										// add their pulls to it without losing updates.
										vA.AddPull ( weight * pull );
										vB.AddPull ( -weight * pull );
									}
								}
							}
						}
					}
					this.done = true;
				}

				/// <summary>
				/// Runs ten iterations over the slice. Each one sums a pull per vertex from its
				/// edges and then adds it straight to the vertex's UV, with no border-region test.
				/// </summary>
				public void RelaxEdge_Old() {
					for ( int iiii = 0 ; iiii < 10 ; iiii ++ ) {
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vInfo = (VertexInfo)vertexInfos[i];
							vInfo.vPull = Vector2.Zero;
						}
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vertInfo = (VertexInfo)vertexInfos[i];
							vertInfo.vPull = Vector2.Zero;
							for ( int ii = 0 ; ii < vertInfo.edgeInfos.Count + (respectCircleBorderPosition?1:0); ii ++ ) {
								EdgeInfo ei = ii < vertInfo.edgeInfos.Count ? (EdgeInfo)vertInfo.edgeInfos[ii] : null;
								// An edge whose faceEdge has no mesh edge contributes nothing
								// unless it is a hole-fill edge.
								if ( ei != null && ei.faceEdge.edge == null && ! ei.isHoleFillEdge ) 
									continue;
								if ( ei == null && ! vertInfo.isBorderVertex )
									continue;

								VertexInfo vInfo = null;
								if ( ei != null ) 
									vInfo = ei.vertA == vertInfo ? ei.vertB : ei.vertA;
						
								if ( ei != null ) {
									Vector2 v = new Vector2 ( vInfo.vagu , vInfo.vagv ) - new Vector2 ( vertInfo.vagu , vertInfo.vagv );
									Vector2 vn = My3DUtil.NormalizeVector2 ( v ); 

									float targetLength = edgeRelaxScale * unfoldGroup.pullingScale * ei.length;
									Vector2 pull = Vector2.Zero;

									if ( vn != Vector2.Zero ) {
										float dd = v.Length()- targetLength;

										if ( ei == null && dd < 0 )
											continue;

										float tmpValue;
										if ( v.Length () < targetLength )
											tmpValue = v.Length () / targetLength;
										else
											tmpValue = targetLength / v.Length ();

										// The factor 1 - sqrt(shorter/longer) grows with mismatch.
										// For a UV length of 2 against a target of 1, it is 1 -
										// 0.707 = 0.293, so the pull is 0.293·weight·1 toward the
										// neighbour.
										pull = ( 1 - (float)Math.Sqrt ( tmpValue ) ) * weight * dd * vn; 
									}
									vertInfo.vPull += pull;
								}
							}
						}
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vInfo = (VertexInfo)vertexInfos[i];
							{
								// A locked UV vertex keeps its position, and a non-finite result
								// is dropped, showing a message only in debug mode.
								if ( vInfo.uvVertex == null || ! vInfo.uvVertex.locked ) {
									Vector2 vAfter = new Vector2 ( vInfo.vagu , vInfo.vagv ) + vInfo.vPull;
									if ( !float.IsInfinity ( vAfter.X ) && !float.IsNaN ( vAfter.X ) 
										&& !float.IsInfinity ( vAfter.Y ) && !float.IsNaN ( vAfter.Y ) 
										) {
										vInfo.vagu = vAfter.X;
										vInfo.vagv = vAfter.Y;
									}
									else {
										if ( AbstractGraphicWindow.DebugingStatic ) {
											MessageBox.Show ( "uv value invalid in pelt edge relax." );
										}
									}
								}
							}
						}
					}
					this.done = true;
				}


				/// <summary>
				/// Runs ten iterations. Each one computes edge pulls for every vertex, moves border
				/// vertices and rebuilds the border region, and undoes that border move if any free
				/// interior vertex would fall outside it. It then moves interior vertices only
				/// where their new position stays inside the region, and finally releases the
				/// region.
				/// </summary>
				public void RelaxEdge() {
					for ( int iiii = 0 ; iiii < 10 ; iiii ++ ) {
						// Clears the accumulators for the slice before each iteration adds new
						// pulls.
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vInfo = (VertexInfo)vertexInfos[i];
							vInfo.vPull = Vector2.Zero;
							vInfo.vPull2 = Vector2.Zero;
							vInfo.ClearMovPulls();
						}

						// Shared factor turning each edge's 3D length into its UV target length.
						float scale = edgeRelaxScale * unfoldGroup.pullingScale; 

						Action<int, int> updateOfCount = (_startIdx, _endIdx) => {
							for ( int i = _startIdx ; i < _endIdx ; i ++ ) 
							{
								VertexInfo vertInfo = (VertexInfo)vertexInfos[i];
								vertInfo.vPull = Vector2.Zero;
								vertInfo.vPull2 = Vector2.Zero;
								// When respectCircleBorderPosition is set, the bound adds one slot
								// with no edge. That slot is skipped for any non-border vertex.
								for ( int ii = 0 ; ii < vertInfo.edgeInfos.Count + (respectCircleBorderPosition?1:0); ii ++ ) {
									EdgeInfo ei = ii < vertInfo.edgeInfos.Count ? (EdgeInfo)vertInfo.edgeInfos[ii] : null;
									if ( ei != null && ei.faceEdge.edge == null && ! ei.isHoleFillEdge ) 
										continue;
									if ( ei == null && ! vertInfo.isBorderVertex )
										continue;

									VertexInfo vInfo = null;
									if ( ei != null ) 
										vInfo = ei.vertA == vertInfo ? ei.vertB : ei.vertA;
						
									if ( ei != null ) {
										Vector2 v = new Vector2 ( vInfo.vagu , vInfo.vagv ) - new Vector2 ( vertInfo.vagu , vertInfo.vagv );
										Vector2 vn = My3DUtil.NormalizeVector2 ( v ); 
										// Stores the unit direction pointing from the neighbour
										// toward this vertex.
										ei.uvLineDir = -vn;

										float targetLength = scale * ei.length;
										Vector2 pull = Vector2.Zero;

										if ( vn != Vector2.Zero ) {
											float pp = v.Length ();
											float dd = pp - targetLength;
											// With existing UVs, each iteration's correction is
											// capped at 10% of the larger of the target and
											// current lengths. For example, with pp 5 and target
											// 1, dd of 4 is capped to max(0.1, 0.5) = 0.5.
											if ( unfoldGroup.useExistingUVs ) {
												dd = Math.Sign ( dd ) * Math.Min ( Math.Abs ( dd ) , Math.Max ( 0.1f * targetLength , 0.1f * pp ) );
											}

											if ( ei == null && dd < 0 )
												continue;

											// The ratio of shorter to longer length, which lies in
											// (0,1]. It stays 0 when the two are equal, but then
											// dd is 0 and the pull vanishes.
											float tmpValue = 0;
											if ( v.Length () < targetLength )
												tmpValue = v.Length () / targetLength;
											else if ( targetLength < v.Length () )
												tmpValue = targetLength / v.Length ();

											// Cubing before the square root makes the factor 1 -
											// r^1.5. For a UV length of 2 against a target of 1,
											// r^3 = 0.125 and its root is 0.354, so the factor is
											// 0.646, stronger than the 0.293 used by
											// RelaxEdge_Old.
											tmpValue *= tmpValue * tmpValue; 
											pull = ( 1 - (float)Math.Sqrt ( tmpValue ) ) * weight * dd * vn; 
										}
										// The lock on the relaxer serializes these writes among
										// the parallel partitions of this call. pullA or pullB
										// keeps the pull for whichever endpoint this vertex is.
										lock ( this ) {
											vertInfo.vPull += pull;
											vertInfo.AddMovPull ( pull );
											if ( vertInfo == ei.vertA ) 
												ei.pullA = pull;
											else
												ei.pullB = pull;
										}
									}
								}
							}
						};

						// Runs sequentially when multithreading is disabled or the list is empty.
						// Otherwise the index range 0..vertexInfos.Count is split into chunks for
						// Parallel.ForEach.
						if ( AbstractGraphicWindow.MultiThreadingDisabled || vertexInfos.Count < 1 ) {
							updateOfCount ( 0 , vertexInfos.Count );
						}
						else {
							Parallel.ForEach ( Partitioner.Create ( 0 , vertexInfos.Count ) , ( range , loopState ) => {
								updateOfCount ( range.Item1 , range.Item2 );
							} );
						}

						// Border vertices move first, and their previous UV is saved in
						// uSave/vSave so the move can be undone.
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vInfo = (VertexInfo)vertexInfos[i];
							if ( vInfo.isBorderVertex ) {
								vInfo.uSave = vInfo.vagu;
								vInfo.vSave = vInfo.vagv;

								if ( vInfo.uvVertex == null || ! vInfo.uvVertex.locked ) {
									// Returns the vertex's summed vPull.
									Vector2 sum = vInfo.GetMovPull ();
									Vector2 vAfter = new Vector2 ( vInfo.vagu , vInfo.vagv ) + sum;
									if ( !float.IsInfinity ( vAfter.X ) && !float.IsNaN ( vAfter.X ) 
										&& !float.IsInfinity ( vAfter.Y ) && !float.IsNaN ( vAfter.Y ) 
										) {
										vInfo.vagu = vAfter.X;
										vInfo.vagv = vAfter.Y;
									}
									else {
										if ( AbstractGraphicWindow.DebugingStatic ) {
											MessageBox.Show ( "uv value invalid in pelt edge relax." );
										}
									}
								}
							}
						}
						// The border region must be rebuilt from the moved border before any
						// IsInsideBorderRegion test below.
						this.unfoldGroup.UpdateBorderRegion ();

						// If any unlocked interior vertex now lies outside the moved border, the
						// whole border move of this iteration is reverted and the region is
						// rebuilt from the restored positions.
						bool borderVerticesOk = true;
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vInfo = (VertexInfo)vertexInfos[i];
							if ( ! vInfo.isBorderVertex ) {
								if ( vInfo.uvVertex == null || ! vInfo.uvVertex.locked ) {
									if ( ! this.unfoldGroup.IsInsideBorderRegion ( vInfo.vagu , vInfo.vagv ) ) {
										borderVerticesOk = false;
									}
								}
							}
						}
						if ( ! borderVerticesOk ) {
							for ( int i = startPos ; i < endPos ; i ++ ) {
								VertexInfo vInfo = (VertexInfo)vertexInfos[i];
								if ( vInfo.isBorderVertex ) {
									vInfo.vagu = vInfo.uSave;
									vInfo.vagv = vInfo.vSave;
								}
							}
							this.unfoldGroup.UpdateBorderRegion ();
						}

						// An interior vertex moves only when its new position is finite and inside
						// the border region. Otherwise it stays put for this iteration.
						for ( int i = startPos ; i < endPos ; i ++ ) {
							VertexInfo vInfo = (VertexInfo)vertexInfos[i];
							if ( !vInfo.isBorderVertex ) {
								if ( vInfo.uvVertex == null || ! vInfo.uvVertex.locked ) {
									Vector2 sum = vInfo.GetMovPull();

									Vector2 vAfter = new Vector2 ( vInfo.vagu , vInfo.vagv ) + sum;
									if ( !float.IsInfinity ( vAfter.X ) && !float.IsNaN ( vAfter.X ) 
										&& !float.IsInfinity ( vAfter.Y ) && !float.IsNaN ( vAfter.Y ) 
										) {
										bool ok = true;
										if ( ! this.unfoldGroup.IsInsideBorderRegion ( vAfter.X , vAfter.Y ) ) {
											ok = false;
										}
										if ( ok ) { 
											vInfo.vagu = vAfter.X;
											vInfo.vagv = vAfter.Y;
										}
									}
									else {
										if ( AbstractGraphicWindow.DebugingStatic ) {
											MessageBox.Show ( "uv value invalid in pelt edge relax." );
										}
									}
								}
							}
						}
						// Releases the region at the end of each iteration, and the next iteration
						// builds it again after moving the border.
						this.unfoldGroup.DisposeBorderRegion ();
					}
					this.done = true;
				}

			}

			/// <summary>
			/// Recomputes each edge's UV length and unit direction from vertA to vertB. Each index
			/// is handled by exactly one chunk, so the parallel path writes every EdgeInfo once
			/// without locks.
			/// </summary>
			private void UpdateEdgeUVInfo ()
			{
				if ( AbstractGraphicWindow.MultiThreadingDisabled || edgeInfos.Count < 1 ) {
					for ( int i = 0 ; i < edgeInfos.Count ; i ++ ) {
						EdgeInfo ei = (EdgeInfo)edgeInfos[i];
						Vector2 v = new Vector2 ( ei.vertB.vagu , ei.vertB.vagv ) - new Vector2 ( ei.vertA.vagu , ei.vertA.vagv );
						ei.lengthUV = v.Length ();
						ei.uvLineDir = My3DUtil.NormalizeVector2 ( v );
					}
				}
				else {
					System.Threading.Tasks.Parallel.ForEach (
						System.Collections.Concurrent.Partitioner.Create ( 0 , edgeInfos.Count ) ,
						( range , loopState ) => {
							for ( int i = range.Item1 ; i < range.Item2 ; i ++ ) {
								EdgeInfo ei = ( EdgeInfo )edgeInfos [i];
								Vector2 v = new Vector2 ( ei.vertB.vagu , ei.vertB.vagv ) - new Vector2 ( ei.vertA.vagu , ei.vertA.vagv );
								ei.lengthUV = v.Length ();
								ei.uvLineDir = My3DUtil.NormalizeVector2 ( v );
							}
						} );
				}
			}

			/// <summary>
			/// Compares total UV length with total scaled 3D length over edges whose two endpoints
			/// are both border vertices. It returns 1 when existing UVs are in use.
			/// </summary>
			private float ComputeEdgeRelaxScale() {
				if ( useExistingUVs ) {
					return 1;
				}

				this.UpdateEdgeUVInfo ();

				float vLength = 0;
				float uvLength = 0;
				foreach ( EdgeInfo ei in edgeInfos ) {
					if ( ei.vertA.isBorderVertex && ei.vertB.isBorderVertex ) {
						float len = this.pullingScale * ei.length;
						vLength += len;

						uvLength += ei.lengthUV;
					}

				}
				// The scale is UV length divided by the mean of the two totals. For example, UV 6
				// and 3D 2 give a mean of 4 and a scale of 1.5. With no border edges it computes
				// 0/0, and that NaN falls back to 1.
				float sum = 0.5f * (uvLength + vLength);
				float scale = uvLength / sum;
				if ( float.IsNaN ( scale ) || float.IsInfinity ( scale ) || scale > 1e7f ) {
					scale = 1;
				}

				return scale;
			}

			/// <summary>
			/// Finds the UV bounding box of all vertices and reports whether its width or height is
			/// more than OverSizedThreshold. For an empty list the extremes keep their start
			/// values, so the span is negative and the result is false.
			/// </summary>
			internal bool IsOverSized()
			{
				float umin = float.MaxValue;
				float umax = float.MinValue;
				float vmin = float.MaxValue;
				float vmax = float.MinValue;
				foreach ( VertexInfo vertex in this.vertexInfos ) {
					float u = vertex.vagu;
					float v = vertex.vagv;
					if ( umin > u )
						umin = u;
					if ( umax < u ) 
						umax = u;
					if ( vmin > v )
						vmin = v;
					if ( vmax < v )
						vmax = v;
				}
				return Math.Max ( umax - umin , vmax - vmin ) > OverSizedThreshold;
			}


			/// <summary>
			/// Cosine of 15 degrees, about 0.966. Two unit vectors whose dot product is above it
			/// are less than 15 degrees apart.
			/// </summary>
			static float Dot15 = (float)Math.Cos( Geometry.DegreeToRadian(15.0f) );
			static Vector2[] pullingDrawPoints = new Vector2[2];

		}

		/// <summary>
		/// Unwrap record for one vertex within one attaching group. vag chooses where its UV lives:
		/// -1 keeps it in vagu_Hole/vagv_Hole, 0 in attachingGroup0, and k&gt;0 in
		/// attachingGroupsExtended[k-1].
		/// </summary>
		private class VertexInfo {
			public bool isHoleFillVertex;
			public Vertex vertex;
			public Vector3 vertexPos;
			//changed for mesh unfold
			public UVUnwrapOp.UVVertex uvVertex; //for remeshing 
			public ArrayList edgeInfos = new ArrayList();
			public ArrayList movPulls = new ArrayList();
			public ArrayList arUVs = new ArrayList();

			private int vagInternal;
			public int vag {
				get 
				{
					return this.vagInternal; 
				}
			}
			public float vagu_Hole;
			public float vagv_Hole;


			/// <summary>
			/// Gives 0 for -1. For group 0 it gives the polysExtended count when that array exists,
			/// and otherwise smoothGroup0.numPolys. For higher indices it gives the extended
			/// group's polygon count.
			/// </summary>
			public int vagNumPolys { //only the non-hole ones
				get {
					if ( vagInternal == -1 ) {
						return 0;
					}
					else if ( vagInternal == 0 ) {
						if ( vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended != null ) 
							return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.polysExtended.Length;
						else 
							return vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0.numPolys;
					}
					else {
						return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal-1].polysExtended.Length;
					}
				}
			}
			public BasePolygon[] vagPolys {
				get {
					if ( vagInternal == -1  ) {
						//probably not needed 
						return new BasePolygon[0];
					}
					else if ( vagInternal == 0 ) {
						return VertexAttachingGroup.GetPolyArray ( this.vertex.component , ref this.vertex.component.ar_VertexSmoothGroupInfos[vertex.vertexIndexInArray].smoothGroup0 , ref this.vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0 );
					}
					else {
						return VertexAttachingGroup.GetPolyArray ( this.vertex.component , ref this.vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal-1] );
					}
				}
			}
			private BasePolygon[] adjPolys;

			/// <summary>
			/// Uses the same index mapping and the same sanitizing of NaN, infinite or huge values
			/// as VertVag, plus the local hole field for index -1.
			/// </summary>
			public float vagu {
				get 
				{ 
					if ( vagInternal == -1 ) 
						return vagu_Hole;
					else if ( vagInternal == 0 ) 
						return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u;
					else 
						return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal-1].u;
				}
				set 
				{
					float tu;
					if ( !float.IsNaN ( value ) && ! float.IsInfinity ( value ) && Math.Abs ( value ) < 1000000000 ) 
						tu = value;
					else 
						tu = 0;

					if ( vagInternal == -1 ) 
						vagu_Hole = tu;
					else if ( vagInternal == 0 ) 
						vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.u = tu;
					else 
						vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal-1].u = tu;
				}
			}

			public float vagv {
				get 
				{ 
					if ( vagInternal == -1 ) 
						return vagv_Hole;
					else if ( vagInternal == 0 ) 
						return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v;
					else 
						return vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal-1].v;
				}
				set 
				{
					float tv;
					if ( !float.IsNaN ( value ) && ! float.IsInfinity ( value ) && Math.Abs ( value ) < 1000000000 ) 
						tv = value;
					else 
						tv = 0;

					if ( vagInternal == -1 ) 
						vagv_Hole = tv;
					else if ( vagInternal == 0 ) 
						vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroup0.v = tv;
					else 
						vertex.component.ar_VertexAttachingGroupInfos[vertex.vertexIndexInArray].attachingGroupsExtended[vagInternal-1].v = tv;
				}
			}

			public float anglePosInPullingCircle;
			public Vector2 posInPullingCircle;
			public Vector2 circlrPullDirection;

			public bool isCrossingBorderVertex;
			public bool isBorderVertex;
			public bool isBorderVertex_General;
			public float pullStringLength;
			/// <summary>
			/// Receives pulls from the relax passes. GetMovPull returns it, so it decides how far
			/// RelaxEdge moves the vertex.
			/// </summary>
			public Vector2 vPull;
			public Vector2 vPull2;
			public int numPulls;
			public bool generalFlag;
			public bool generalFlag1;
			public Vector2 vMove;
			/// <summary>
			/// UV saved before a border move, used by RelaxEdge to undo it when interior vertices
			/// would end up outside.
			/// </summary>
			public float uSave, vSave;
			public Vector3 worldPos;
			public int index;


			/// <summary>
			/// adjPolys is kept so ResetVag can later find the group holding these polygons.
			/// </summary>
			public VertexInfo(Vertex vertex,Vector3 vertexPos,int vag,BasePolygon[] adjPolys) {
				this.vertex = vertex;
				this.vertexPos = vertexPos;
				this.vagInternal = vag;
				this.adjPolys = adjPolys;
			}

			public void AddPull(Vector2 vPull) {
				lock ( this ) {
					this.vPull += vPull;
				}
			}

			/// <summary>
			/// Finds the attaching group whose polygon count equals adjPolys.Length and which
			/// contains adjPolys[0], and takes the first match as the new index. Index -1 and the
			/// single-group index 0 are left unchanged. Otherwise adjPolys must be non-empty.
			/// </summary>
			public void ResetVag() {
				if ( vag > -1 ) {
					Vertex v = vertex;

					//testing for failing the case of one attaching group. 
					//this is actually normal case
					if ( v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].numAttachingGroups == 1 && vag == 0 ) {
						//we cant test here because the angle based hole fill would need adjPoly update
						return;
					}

					VertexAttachingGroup[] vags = VertexAttachingGroupInfo.GetVertexAttachingGroupArray ( ref v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray] );
					for ( int i = 0; i < vags.Length ; i ++ ) {
						VertexAttachingGroup vag = vags[i];
						BasePolygon[] polys = VertexAttachingGroup.GetPolyArray ( v.component , ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0 , ref vag );
						if ( polys.Length == this.adjPolys.Length && BasePolygon.Contains ( this.adjPolys[0] , polys ) ) {
							this.vagInternal = i;
							break;
						}
					}
					// Diagnostic for a non-zero index chosen with no extended array. It shows, for
					// each group, its polygon hashes next to the first stored polygon's hash.
					if ( vagInternal > 0 && v.component.ar_VertexAttachingGroupInfos[v.vertexIndexInArray].attachingGroupsExtended == null ) {
						MessageBox.Show ( "attachingGroupsExtendedAAAA, " + this.vagInternal );
						for ( int i = 0; i < vags.Length ; i ++ ) {
							VertexAttachingGroup vag = vags[i];
							BasePolygon[] polys = VertexAttachingGroup.GetPolyArray ( v.component , ref v.component.ar_VertexSmoothGroupInfos[v.vertexIndexInArray].smoothGroup0 , ref vag );
							string s = i + ", " + vags.Length + "\r";
							foreach ( Polygon p in polys ) 
								s = s + p.GetHashCode() + ",";
							s = s + "\r" + this.adjPolys[0].GetHashCode();
							bool b = BasePolygon.Contains ( this.adjPolys[0] , polys );
							MessageBox.Show ( s + "\r" + this.adjPolys.Length + ", " + polys.Length + " pslength" + b );
						}
					}
				}
			}


			public void ClearMovPulls() {
				this.movPulls.Clear();
			}

			public void AddMovPull(Vector2 v ) {
			}

			/// <summary>
			/// Returns the summed vPull.
			/// </summary>
			public Vector2 GetMovPull() {
				return this.vPull;
			}
		}

		/// <summary>
		/// Edge between two VertexInfos. length is computed once from their 3D positions, and
		/// relaxation scales it into UV targets.
		/// </summary>
		private class EdgeInfo {
			public bool isHoleFillEdge;
			public FaceEdge faceEdge;
			public VertexInfo vertA;
			public VertexInfo vertB;
			public FaceInfo faceA;
			public FaceInfo faceB;
			public int indexInFaceA;
			public int indexInFaceB;
			/// <summary>
			/// Starts as NaN until a distortion value is assigned.
			/// </summary>
			public float distortion=float.NaN;
			public float length;
			public float lengthUV;
			public Vector2 uvLineDir;
			public bool generalFlag;
			//changed for mesh unfold
			public float edgeLengthMesh;
			public bool stretched=true;
			/// <summary>
			/// Latest pull RelaxEdge computed along this edge for vertA and for vertB respectively.
			/// </summary>
			public Vector2 pullA;
			public Vector2 pullB;
			public float targetUVLength;

			public EdgeInfo ( FaceEdge faceEdge , VertexInfo vertA , VertexInfo vertB ) {
				this.faceEdge = faceEdge;
				this.vertA = vertA;
				this.vertB = vertB;
				this.length = (this.vertA.vertexPos-this.vertB.vertexPos).Length ();
			}
		}


		private partial class Border {
			public ArrayList edgeInfos;
			public float length;
		}
	}
}
