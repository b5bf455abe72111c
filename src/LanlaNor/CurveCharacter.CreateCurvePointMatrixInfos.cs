/*
 * Builds a pair of orientation matrices, one for the incoming side and one for the outgoing side,
 * at every control point of one curve, and also a cusp tangent for sharp points, storing all of
 * them on the points. Positions come from GetPointInfo. Tangents start as chord directions to the
 * neighbouring points, and twists start as perpendiculars in the plane of the two adjacent chords;
 * gaps are then filled from neighbours and from axis-based defaults. A curve whose points carry no
 * tangents, or one flagged lineList, is treated as a polyline and its twist is carried from
 * segment to segment. Otherwise authored tangents and twists and sampled curve tangents override
 * the estimates, and user-set bitangents are enforced. The whole pass runs under a lock, and any
 * exception clears what was built for the curve.
 */
using System;
using System.Collections;
using SlimDX;


namespace LanlaNor
{
	public partial class CurveCharacter : Character, ICurveHolder
	{
		/// <summary>
		/// Works in five stages on parallel per-point arrays: estimate, fill gaps, refine, write
		/// matrices, then fix twist direction. Each stage reads the arrays the previous stage left.
		/// The cusp pass at the end runs even for a curve with fewer than two points.
		/// </summary>
		public void CreateCurvePointMatrixInfos( int curveIndex )
		{
			// Calls on the same instance are serialized, so two passes never interleave their
			// writes to the same points' matrices.
			lock ( this )
			{
				try
				{
					// Every point is cast to CubicPoint below. A point of another type throws,
					// which sends control to the catch block.
					Curve Line = GetCurve( curveIndex );
					// Polyline mode is used when the lineList field asks for it, or when it is
					// detected from the data below.
					var UseLineListVisualAdjustments = lineList;

					if ( !UseLineListVisualAdjustments )
					{
						// Starts as true, so a curve with no points also counts as a polyline.
						var LineListDetected = true;

						for ( var p = 0; p < Line.points.Count; p++ )
						{
							var CubicPt = ( CubicPoint ) Line.points[ p ];

							// One non-zero tangent on any point means the curve has real
							// curvature, and the curve is not treated as a polyline.
							if ( CubicPt.inTangent != Vector3.Zero || CubicPt.outTangent != Vector3.Zero )
							{
								LineListDetected = false;

								break;
							}
						}

						if ( LineListDetected )
							UseLineListVisualAdjustments = true;
					}

					// A single point has no neighbour to take a direction from, so frame building
					// is skipped. Only the cusp pass below runs for it.
					if ( Line.points.Count > 1 )
					{
						// the transform information for the curve
						var m = GetCurveHoldingMatrix();

						// the coordinate of the point
						var refCoordinates = new Vector3[ Line.points.Count ];

						// the normalised tangent vector of the in tangent
						var inTangent = new Vector3[ Line.points.Count ];

						// the normalised vector of the auto generated in
						// twist vector
						var inTwist = new Vector3[ Line.points.Count ];

						// the normalised tangent vector of the out tangent
						var outTangent = new Vector3[ Line.points.Count ];

						// the normalised vector of the auto generated out
						// twist vector
						var outTwist = new Vector3[ Line.points.Count ];

						// Only the position out-parameter is kept here; the other outputs are read
						// again in the authored-data stage.
						for ( var p = 0; p < Line.points.Count; p++ )
						{
							Vector3 LocalPt, LocalInTanget, LocalOutTanget, LocalInCross, LocalOutCross;
							GetPointInfo( curveIndex, p, out LocalPt, out LocalInTanget, out LocalOutTanget, out LocalInCross, out LocalOutCross );
							refCoordinates[ p ] = LocalPt;		// holding the position of the point
						}

						// this loop try to generate an initial twist vector for each point, this vector may be modified later
						for ( var p = 0; p < Line.points.Count; p++ )
						{
							var CurPt = ( CubicPoint ) Line.points[ p ];

							// deal with loop index
							CubicPoint PrevPt = null;

							// For a closed curve the index wraps: with 4 points, p = 0 gives (4 +
							// 0 - 1) % 4 = 3, the last point.
							if ( p > 0 || Line.isEnclosed )
								PrevPt = ( CubicPoint ) Line.points[ ( Line.points.Count + p - 1 ) % Line.points.Count ];

							CubicPoint NextPt = null;

							if ( p < Line.points.Count - 1 || Line.isEnclosed )
								NextPt = ( CubicPoint ) Line.points[ ( Line.points.Count + p + 1 ) % Line.points.Count ];

							// The auto in tangent is the unit chord from the previous point; the
							// out tangent is the unit chord to the next point.
							if ( PrevPt != null )
								inTangent[ p ] = My3DUtil.NormalizeVector3( refCoordinates[ p ] - refCoordinates[ ( Line.points.Count + p - 1 ) % Line.points.Count ] ); // generate auto in tangent

							if ( NextPt != null )
								outTangent[ p ] = My3DUtil.NormalizeVector3( refCoordinates[ ( Line.points.Count + p + 1 ) % Line.points.Count ] - refCoordinates[ p ] ); // generate auto out tangent

							// generate auto twist vector
							if ( PrevPt != null && NextPt != null )
							{
								Vector3 RefOutTangent = outTangent[ p ];

								// Flipping the out tangent when it points back against the in
								// tangent makes the 2-degree test below catch both a straight pass
								// and a hairpin reversal. Neither case has a well-defined bending
								// plane.
								if ( Vector3.Dot( inTangent[ p ], outTangent[ p ] ) < 0.0f )
									RefOutTangent = -RefOutTangent;

								// do not generated auto twist vector when in tangent and out tangent is in same direction
								if ( My3DUtil.GetAngleBetweenTwoVectors( RefOutTangent, inTangent[ p ] ) > Geometry.DegreeToRadian( 2.0f ) )
								{
									// generate the auto twist vector that is perpendicular to both the in tangent and the out tangent
									Vector3 v = My3DUtil.NormalizeVector3( Vector3.Cross( inTangent[ p ], outTangent[ p ] ) );

									if ( v != Vector3.Zero )
										new ReferenceVector3( v );

									// v is normal to the plane of the two chords, so each twist
									// lies in that plane, perpendicular to its own tangent.
									inTwist[ p ] = Vector3.Cross( inTangent[ p ], v );
									outTwist[ p ] = Vector3.Cross( outTangent[ p ], v );
								}
							}
						}

						// try to fill the missing twist vectors
						for ( var p = 0; p < Line.points.Count; p++ )
						{
							// Forward fill: a missing in value takes the previous point's out
							// value. Point 0 of an open curve is left alone.
							if ( inTangent[ p ] == Vector3.Zero )
							{
								if ( p > 0 || Line.isEnclosed )
									inTangent[ p ] = outTangent[ ( Line.points.Count + p - 1 ) % Line.points.Count ];
							}

							if ( inTwist[ p ] == Vector3.Zero )
							{
								if ( p > 0 || Line.isEnclosed )
									inTwist[ p ] = outTwist[ ( Line.points.Count + p - 1 ) % Line.points.Count ];
							}
						}

						// The last point of an open curve has no next point, so its out tangent
						// mirrors its in tangent. The backward pass below relies on that seed.
						if ( outTangent[ Line.points.Count - 1 ] == Vector3.Zero )
							outTangent[ Line.points.Count - 1 ] = inTangent[ Line.points.Count - 1 ];

						// Backward fill: a missing out value takes the next point's in value,
						// walking from the end so values can travel several points.
						for ( var p = Line.points.Count - 1; p > -1; p-- )
						{
							if ( outTangent[ p ] == Vector3.Zero )
							{
								if ( p < Line.points.Count - 1 || Line.isEnclosed )
									outTangent[ p ] = inTangent[ ( Line.points.Count + p + 1 ) % Line.points.Count ];
							}

							if ( outTwist[ p ] == Vector3.Zero )
							{
								if ( p < Line.points.Count - 1 || Line.isEnclosed )
									outTwist[ p ] = inTwist[ ( Line.points.Count + p + 1 ) % Line.points.Count ];
							}
						}

						// Records, before the defaults below, whether either end had no twist at
						// all. The neighbour borrowing is then repeated further down, once the
						// defaults exist.
						var needFillOutWhenBothIsNull = outTwist[ 0 ] == Vector3.Zero || inTwist[ Line.points.Count - 1 ] == Vector3.Zero;

						// Uses the first non-zero out twist found further along the curve as point
						// 0's out twist.
						if ( outTwist[ 0 ] == Vector3.Zero )
						{
							for ( var p = 1; p < Line.points.Count; p++ )
							{
								if ( outTwist[ p ] != Vector3.Zero )
								{
									outTwist[ 0 ] = outTwist[ p ];

									break;
								}
							}

							// we really not having any detail to judge
							if ( outTwist[ 0 ] == Vector3.Zero && outTangent[ 0 ] != Vector3.Zero )
							{
								// add a default one
								if ( Math.Abs( outTangent[ 0 ].Y ) < Math.Abs( outTangent[ 0 ].Z ) )
									outTwist[ 0 ] = Vector3.Cross( outTangent[ 0 ], new Vector3( 0, 1, 0 ) );
								else
									outTwist[ 0 ] = Vector3.Cross( outTangent[ 0 ], new Vector3( 0, 0, 1 ) );
							}
						}

						// Carries each out twist forward to any later point still lacking one.
						for ( var p = 1; p < Line.points.Count; p++ )
						{
							if ( outTwist[ p ] == Vector3.Zero )
								outTwist[ p ] = outTwist[ p - 1 ];
						}

						// Mirror of the point-0 default for the last point's in twist, searching
						// backward and then carrying values toward the start.
						if ( inTwist[ Line.points.Count - 1 ] == Vector3.Zero )
						{
							for ( var p = Line.points.Count - 2; p > -1; p-- )
							{
								if ( inTwist[ p ] != Vector3.Zero )
								{
									inTwist[ Line.points.Count - 1 ] = inTwist[ p ];

									break;
								}
							}

							// we really not having any detail to judge
							if ( inTwist[ Line.points.Count - 1 ] == Vector3.Zero && inTangent[ Line.points.Count - 1 ] != Vector3.Zero )
							{
								// add a default one
								if ( Math.Abs( inTangent[ Line.points.Count - 1 ].Y ) < Math.Abs( inTangent[ Line.points.Count - 1 ].Z ) )
									inTwist[ Line.points.Count - 1 ] = Vector3.Cross( inTangent[ Line.points.Count - 1 ], new Vector3( 0, 1, 0 ) );
								else
									inTwist[ Line.points.Count - 1 ] = Vector3.Cross( inTangent[ Line.points.Count - 1 ], new Vector3( 0, 0, 1 ) );
							}
						}

						for ( var p = Line.points.Count - 2; p > -1; p-- )
						{
							if ( inTwist[ p ] == Vector3.Zero )
								inTwist[ p ] = inTwist[ p + 1 ];
						}

						// we must always let twist vector is perpendicular to the tangent vector
						if ( needFillOutWhenBothIsNull )
						{
							for ( var p = 0; p < Line.points.Count; p++ )
							{
								if ( inTwist[ p ] == Vector3.Zero )
								{
									if ( p > 0 || Line.isEnclosed )
										inTwist[ p ] = outTwist[ ( Line.points.Count + p - 1 ) % Line.points.Count ];
								}
							}

							for ( var p = Line.points.Count - 1; p > -1; p-- )
							{
								if ( outTwist[ p ] == Vector3.Zero )
								{
									if ( p < Line.points.Count - 1 || Line.isEnclosed )
										outTwist[ p ] = inTwist[ ( Line.points.Count + p + 1 ) % Line.points.Count ];
								}
							}
						}

						/* Enable Singled Line Draw Mode */
						if ( UseLineListVisualAdjustments )
						{
							for ( var p = 1; p < Line.points.Count; p++ )
							{
								var PrevCubePt = ( CubicPoint ) Line.points[ p - 1 ];
								var NextCubePt = ( CubicPoint ) Line.points[ p ];

								ReferenceMatrix PrevRefOutMatrix = null;
								ReferenceMatrix NextRefInMatrix = null;

								// With i == 0 the frame uses point p-1; with i == 1 it uses point
								// p. outTwist[p-1] was already rewritten in the previous
								// iteration, so corrections chain along the curve.
								for ( var i = 0; i < 2; i++ )
								{
									Vector3 PrevLocalOutX;
									Vector3 PrevLocalOutY;

									if ( i == 0 )
									{
										PrevLocalOutX = outTangent[ p - 1 ];
										PrevLocalOutY = outTwist[ p - 1 ];
									}
									else
									{
										PrevLocalOutX = outTangent[ p ];
										PrevLocalOutY = outTwist[ p ];
									}

									if ( PrevLocalOutX != Vector3.Zero && PrevLocalOutY != Vector3.Zero )
									{
										var X1 = PrevLocalOutX;
										var Y1 = PrevLocalOutY;

										// Gram-Schmidt style: Z is perpendicular to the tangent
										// and the twist, and Y is rebuilt perpendicular to both.
										// Rows come out as tangent, Z, then Y.
										var Z1 = Vector3.Cross( Y1, X1 );
										Y1 = Vector3.Cross( X1, Z1 );

										X1 = My3DUtil.NormalizeVector3( X1 );
										Z1 = My3DUtil.NormalizeVector3( Z1 );
										Y1 = My3DUtil.NormalizeVector3( Y1 );

										// A twist parallel to the tangent makes Z zero after
										// normalizing, and that frame is dropped.
										if ( X1 != Vector3.Zero && Z1 != Vector3.Zero && Y1 != Vector3.Zero )
										{
											var Mtx = Matrix.Identity;
											Mtx.M11 = X1.X;
											Mtx.M12 = X1.Y;
											Mtx.M13 = X1.Z;
											Mtx.M21 = Z1.X;
											Mtx.M22 = Z1.Y;
											Mtx.M23 = Z1.Z;
											Mtx.M31 = Y1.X;
											Mtx.M32 = Y1.Y;
											Mtx.M33 = Y1.Z;

											if ( i == 0 )
												PrevRefOutMatrix = new ReferenceMatrix( Mtx );
											else
												NextRefInMatrix = new ReferenceMatrix( Mtx );
										}
									}
								}

								if ( PrevRefOutMatrix != null && NextRefInMatrix != null )
								{
									// As assigned, PrevOutTwistOrient holds the frame from point p
									// and NextInTwistOrient the frame from point p-1.
									var PrevOutTwistOrient = NextRefInMatrix.matrix;
									var NextInTwistOrient = PrevRefOutMatrix.matrix;

									// calculate the twist vector when two transform and curved is quit unordinary
									var PrevOutTwistStickVector = new Vector3( NextInTwistOrient.M21, NextInTwistOrient.M22, NextInTwistOrient.M23 );
									var NextOutTangent = new Vector3( NextInTwistOrient.M11, NextInTwistOrient.M12, NextInTwistOrient.M13 );
									var NextInTangent = new Vector3( PrevOutTwistOrient.M11, PrevOutTwistOrient.M12, PrevOutTwistOrient.M13 );
									var stickAngle = My3DUtil.GetAngleBetweenTwoVectors( NextOutTangent, NextInTangent );

									if ( My3DUtil.IsTwoVector3NotAligned( NextOutTangent, NextInTangent ) )
									{
										// The p-1 frame is turned through the angle between the
										// two tangents about their common normal, and its second
										// row is read as the carried twist. The axis is moved into
										// the frame's local space because the rotation is
										// multiplied in before the frame.
										var prevOutSideMat = Matrix.RotationAxis( Vector3.TransformNormal( Vector3.Cross( NextOutTangent, NextInTangent ), Matrix.Invert( NextInTwistOrient ) ), stickAngle ) * NextInTwistOrient;
										PrevOutTwistStickVector = new Vector3( prevOutSideMat.M21, prevOutSideMat.M22, prevOutSideMat.M23 );
									}

									// The candidates are the second and third rows of point p's
									// frame and their negatives, so the pick is limited to quarter
									// turns about p's tangent.
									var twistCandidate = new Vector3[ 4 ];
									twistCandidate[ 0 ] = new Vector3( PrevOutTwistOrient.M21, PrevOutTwistOrient.M22, PrevOutTwistOrient.M23 );
									twistCandidate[ 1 ] = new Vector3( PrevOutTwistOrient.M31, PrevOutTwistOrient.M32, PrevOutTwistOrient.M33 );
									twistCandidate[ 2 ] = -twistCandidate[ 0 ];
									twistCandidate[ 3 ] = -twistCandidate[ 1 ];

									var bestTwist = twistCandidate[ 0 ];
									var leastAngle = float.MaxValue;

									// The candidate at the smallest angle to the carried vector
									// wins. If every angle is NaN, no comparison succeeds and
									// candidate 0 stays.
									foreach ( var aFourthObject in twistCandidate )
									{
										var angle = My3DUtil.GetAngleBetweenTwoVectors( aFourthObject, PrevOutTwistStickVector );

										if ( angle < leastAngle )
										{
											bestTwist = aFourthObject;
											leastAngle = angle;
										}
									}

									// remember the calculated twist vector
									var newInSideVector = Vector3.Cross( new Vector3( PrevOutTwistOrient.M11, PrevOutTwistOrient.M12, PrevOutTwistOrient.M13 ), bestTwist );
									outTwist[ p ] = newInSideVector;
								}
							}
						}

						// Curved mode: authored data from GetPointInfo replaces the chord
						// estimates wherever it is usable.
						if ( !UseLineListVisualAdjustments )
						{
							// use the tangent and twist defined on the curve itself
							for ( var p = 0; p < Line.points.Count; p++ )
							{
								Vector3 LocalPt, LocalInTangent, LocalInTwist, LocalOutTangent, LocalOutTwist;
								GetPointInfo( curveIndex, p, out LocalPt, out LocalInTangent, out LocalInTwist, out LocalOutTangent, out LocalOutTwist );

								// ignore twist vectors that are negligible compared to their tangent
								var ratio = LocalOutTwist.Length() / LocalOutTangent.Length();

								if ( float.IsNaN( ratio ) || float.IsInfinity( ratio ) || ratio < 1e-05f )
									LocalOutTwist = Vector3.Zero;

								ratio = LocalInTwist.Length() / LocalInTangent.Length();

								if ( float.IsNaN( ratio ) || float.IsInfinity( ratio ) || ratio < 1e-05f )
									LocalInTwist = Vector3.Zero;

								var CurPt = ( CubicPoint ) Line.points[ p ];

								// The point has no authored in tangent, but the previous point's
								// out tangent bends the segment. The true tangent is therefore
								// sampled on the curve just before this point.
								if ( CurPt.inTangent == Vector3.Zero )
								{
									if ( Line.isEnclosed || p > 0 )
									{
										var prevPtIndex = ( p + Line.points.Count - 1 ) % Line.points.Count;

										if ( ( ( CubicPoint ) Line.points[ prevPtIndex ] ).outTangent != Vector3.Zero )
										{
											var pos1 = GetPointInCurvePosition( this, curveIndex, p );
											var pos2 = GetPointInCurvePosition( this, curveIndex, prevPtIndex );
											// The parameter gap to the previous point wraps for
											// closed curves. With pos1 = 0.1 and pos2 = 0.9, diff1
											// = -0.8 + 1 = 0.2.
											var diff1 = pos1 - pos2;

											if ( diff1 < 0.0f )
												diff1 = 1.0f + diff1;

											// check the closest position that can get other
											for ( var i = 0; i < 2; i++ )
											{
												// First samples 0.1% of the segment back, then 1% if
												// that tangent is zero. With pos1 = 0.1 and diff1 =
												// 0.2, the first sample is at 0.0998.
												var testDistance = ( i == 0 ? 0.001f : 0.01f );
												var dist1 = pos1 - testDistance * diff1;

												if ( dist1 < 0.0f )
													dist1 = 1.0f + dist1;

												Vector3 tempPos;
												// This call also overwrites LocalInTwist with the
												// twist sampled at the same spot.
												GetPoint( curveIndex, dist1, true, out tempPos, out LocalInTangent, out LocalInTwist, out _ );
												LocalInTangent = My3DUtil.NormalizeVector3( LocalInTangent );

												if ( LocalInTangent != Vector3.Zero )
													break;
											}
										}
									}
								}

								// Same sampling for the out side, stepping forward from the point
								// and wrapping above 1.
								if ( CurPt.outTangent == Vector3.Zero )
								{
									if ( Line.isEnclosed || p < Line.points.Count - 1 )
									{
										var nextPtIndex = ( p + 1 ) % Line.points.Count;

										if ( ( ( CubicPoint ) Line.points[ nextPtIndex ] ).inTangent != Vector3.Zero )
										{
											var pos1 = GetPointInCurvePosition( this, curveIndex, p );
											var diff1 = GetPointInCurvePosition( this, curveIndex, nextPtIndex ) - pos1;

											if ( diff1 < 0.0f )
												diff1 = 1.0f + diff1;

											// check the closest position that can get other
											for ( var i = 0; i < 2; i++ )
											{
												var testDistance = ( i == 0 ? 0.001f : 0.01f );
												var dist1 = pos1 + testDistance * diff1;

												if ( dist1 > 1.0f )
													dist1 = dist1 - 1.0f;

												Vector3 tempPos;
												GetPoint( curveIndex, dist1, true, out tempPos, out LocalOutTangent, out LocalOutTwist, out _ );
												LocalOutTangent = My3DUtil.NormalizeVector3( LocalOutTangent );

												if ( LocalOutTangent != Vector3.Zero )
													break;
											}
										}
									}
								}

								LocalInTwist = My3DUtil.NormalizeVector3( LocalInTwist );
								LocalOutTwist = My3DUtil.NormalizeVector3( LocalOutTwist );

								// Non-zero results replace the estimates. A twist is taken only
								// when it is not aligned with the tangent that now stands, since
								// an aligned twist could not form a frame.
								if ( LocalInTangent != Vector3.Zero )
									inTangent[ p ] = LocalInTangent;

								if ( LocalInTwist != Vector3.Zero && My3DUtil.IsTwoVector3NotAligned( inTangent[ p ], LocalInTwist ) )
									inTwist[ p ] = LocalInTwist;

								if ( LocalOutTangent != Vector3.Zero )
									outTangent[ p ] = LocalOutTangent;

								if ( LocalOutTwist != Vector3.Zero && My3DUtil.IsTwoVector3NotAligned( outTangent[ p ], LocalOutTwist ) )
									outTwist[ p ] = LocalOutTwist;
							}

							var hasBluntPoint = false;

							foreach ( var pt in Line.points )
							{
								// The first blunt point found is enough to rerun the
								// segment-by-segment twist carrying, the same steps as the
								// polyline block.
								if ( Curve.CurveBluntAtCubicPoint( ( CubicPoint ) pt, Line ) )
								{
									hasBluntPoint = true;

									break;
								}
							}

							if ( hasBluntPoint )
							{
								for ( var p = 1; p < Line.points.Count; p++ )
								{
									var PrevCubePt = ( CubicPoint ) Line.points[ p - 1 ];
									var NextCubePt = ( CubicPoint ) Line.points[ p ];

									ReferenceMatrix PrevRefOutMatrix = null;
									ReferenceMatrix NextRefInMatrix = null;

									for ( var i = 0; i < 2; i++ )
									{
										Vector3 PrevLocalOutX;
										Vector3 PrevLocalOutY;

										if ( i == 0 )
										{
											PrevLocalOutX = outTangent[ p - 1 ];
											PrevLocalOutY = outTwist[ p - 1 ];
										}
										else
										{
											PrevLocalOutX = outTangent[ p ];
											PrevLocalOutY = outTwist[ p ];
										}

										if ( PrevLocalOutX != Vector3.Zero && PrevLocalOutY != Vector3.Zero )
										{
											var X1 = PrevLocalOutX;
											var Y1 = PrevLocalOutY;

											var Z1 = Vector3.Cross( Y1, X1 );
											Y1 = Vector3.Cross( X1, Z1 );

											X1 = My3DUtil.NormalizeVector3( X1 );
											Z1 = My3DUtil.NormalizeVector3( Z1 );
											Y1 = My3DUtil.NormalizeVector3( Y1 );

											if ( X1 != Vector3.Zero && Z1 != Vector3.Zero && Y1 != Vector3.Zero )
											{
												var Mtx = Matrix.Identity;
												Mtx.M11 = X1.X;
												Mtx.M12 = X1.Y;
												Mtx.M13 = X1.Z;
												Mtx.M21 = Z1.X;
												Mtx.M22 = Z1.Y;
												Mtx.M23 = Z1.Z;
												Mtx.M31 = Y1.X;
												Mtx.M32 = Y1.Y;
												Mtx.M33 = Y1.Z;

												if ( i == 0 )
													PrevRefOutMatrix = new ReferenceMatrix( Mtx );
												else
													NextRefInMatrix = new ReferenceMatrix( Mtx );
											}
										}
									}

									if ( PrevRefOutMatrix != null && NextRefInMatrix != null )
									{
										var PrevOutTwistOrient = NextRefInMatrix.matrix;
										var NextInTwistOrient = PrevRefOutMatrix.matrix;

										// calculate the twist vector when two transform and curved is quit unordinary
										var PrevOutTwistStickVector = new Vector3( NextInTwistOrient.M21, NextInTwistOrient.M22, NextInTwistOrient.M23 );
										var NextOutTangent = new Vector3( NextInTwistOrient.M11, NextInTwistOrient.M12, NextInTwistOrient.M13 );
										var NextInTangent = new Vector3( PrevOutTwistOrient.M11, PrevOutTwistOrient.M12, PrevOutTwistOrient.M13 );
										var stickAngle = My3DUtil.GetAngleBetweenTwoVectors( NextOutTangent, NextInTangent );

										if ( My3DUtil.IsTwoVector3NotAligned( NextOutTangent, NextInTangent ) )
										{
											var prevOutSideMat = Matrix.RotationAxis( Vector3.TransformNormal( Vector3.Cross( NextOutTangent, NextInTangent ), Matrix.Invert( NextInTwistOrient ) ), stickAngle ) * NextInTwistOrient;
											PrevOutTwistStickVector = new Vector3( prevOutSideMat.M21, prevOutSideMat.M22, prevOutSideMat.M23 );
										}

										var twistCandidate = new Vector3[ 4 ];
										twistCandidate[ 0 ] = new Vector3( PrevOutTwistOrient.M21, PrevOutTwistOrient.M22, PrevOutTwistOrient.M23 );
										twistCandidate[ 1 ] = new Vector3( PrevOutTwistOrient.M31, PrevOutTwistOrient.M32, PrevOutTwistOrient.M33 );
										twistCandidate[ 2 ] = -twistCandidate[ 0 ];
										twistCandidate[ 3 ] = -twistCandidate[ 1 ];

										var bestTwist = twistCandidate[ 0 ];
										var leastAngle = float.MaxValue;

										foreach ( var aFourthObject in twistCandidate )
										{
											var angle = My3DUtil.GetAngleBetweenTwoVectors( aFourthObject, PrevOutTwistStickVector );

											if ( angle < leastAngle )
											{
												bestTwist = aFourthObject;
												leastAngle = angle;
											}
										}

										// remember the calculated twist vector
										var newInSideVector = Vector3.Cross( new Vector3( PrevOutTwistOrient.M11, PrevOutTwistOrient.M12, PrevOutTwistOrient.M13 ), bestTwist );
										outTwist[ p ] = newInSideVector;
									}
								}
							}
						}

						// On an open curve's last point, the in side and out side (tangent cross
						// twist) facing opposite ways means the two frames disagree. Negating the
						// in twist aligns them.
						if ( !Line.isEnclosed )
						{
							var lastInTangent = inTangent[ Line.points.Count - 1 ];
							var lastInTwist = inTwist[ Line.points.Count - 1 ];
							var lastOutTangent = outTangent[ Line.points.Count - 1 ];
							var lastOutTwist = outTwist[ Line.points.Count - 1 ];
							var lastInSide = Vector3.Cross( lastInTangent, lastInTwist );
							var lastOutSide = Vector3.Cross( lastOutTangent, lastOutTwist );

							if ( Vector3.Dot( lastInSide, lastOutSide ) < 0.0f )
								inTwist[ Line.points.Count - 1 ] = -inTwist[ Line.points.Count - 1 ];
						}

						// build the transform information, this will maintain the orientation and position for

						// lock all
						for ( var p = 0; p < Line.points.Count; p++ )
						{
							var CurPt = ( CubicPoint ) Line.points[ p ];

							// check the in matrix
							var orientationed = UseLineListVisualAdjustments;

							if ( !orientationed )
							{
								if ( Line.isEnclosed || p < Line.points.Count - 1 )
								{
									var nextPoint = ( CubicPoint ) Line.points[ ( p + 1 ) % Line.points.Count ];
									orientationed = CurPt.outTangent == Vector3.Zero && nextPoint.inTangent == Vector3.Zero;
								}
								else if ( p == Line.points.Count - 1 )
								{
									var lastPoint = ( CubicPoint ) Line.points[ Line.points.Count - 2 ];
									orientationed = CurPt.inTangent == Vector3.Zero && lastPoint.outTangent == Vector3.Zero;
								}
							}

							if ( CurPt.inBiTangent != null )
							{
								// The user bitangent is moved into the space given by
								// GetCurveHoldingMatrix. TransformNormal ignores translation.
								var twist = Vector3.TransformNormal( CurPt.inBiTangent.v, m );

								// fix the orientation so that the orientation align with tangent
								if ( My3DUtil.IsTwoVector3NotAligned( inTangent[ p ], twist ) )
								{
									if ( CurPt.inTangentCutomed )
									{
										// With a custom tangent, the tangent is made perpendicular
										// to the bitangent on curved segments, or whenever
										// lineListFlowStyle is 1. The two crosses keep only the
										// tangent's part perpendicular to the twist.
										if ( !orientationed || Line.lineListFlowStyle == 1 )
										{
											var dv = Vector3.Cross( inTangent[ p ], twist );
											inTangent[ p ] = My3DUtil.NormalizeVector3( Vector3.Cross( twist, dv ) );
										}
									}

									var localTangentInCross = Vector3.Cross( inTangent[ p ], twist );
									// Storing tangent cross bitangent as the twist means the frame
									// builder's (twist cross tangent) returns the bitangent's
									// perpendicular part. The user vector thus becomes the
									// matrix's second row.
									inTwist[ p ] = My3DUtil.NormalizeVector3( localTangentInCross );
								}
							}

							if ( CurPt.outBiTangent != null )
							{
								var twist = Vector3.TransformNormal( CurPt.outBiTangent.v, m );

								// fix the orientation so that the orientation align with tangent
								if ( My3DUtil.IsTwoVector3NotAligned( outTangent[ p ], twist ) )
								{
									if ( CurPt.outTangentCutomed )
									{
										if ( !orientationed || Line.lineListFlowStyle == 1 )
										{
											var dv = Vector3.Cross( outTangent[ p ], twist );
											outTangent[ p ] = My3DUtil.NormalizeVector3( Vector3.Cross( twist, dv ) );
										}
									}

									var localTangentOutCross = Vector3.Cross( outTangent[ p ], twist );
									outTwist[ p ] = My3DUtil.NormalizeVector3( localTangentOutCross );
								}
							}
						}

						// fill the empty twist vectors
						for ( var p = 0; p < Line.points.Count; p++ )
						{
							if ( inTangent[ p ] == Vector3.Zero )
							{
								if ( p > 0 || Line.isEnclosed )
									inTangent[ p ] = outTangent[ ( Line.points.Count + p - 1 ) % Line.points.Count ];
							}

							if ( inTwist[ p ] == Vector3.Zero )
							{
								if ( p > 0 || Line.isEnclosed )
									inTwist[ p ] = outTwist[ ( Line.points.Count + p - 1 ) % Line.points.Count ];
							}
						}

						for ( var p = Line.points.Count - 1; p > -1; p-- )
						{
							if ( outTangent[ p ] == Vector3.Zero )
							{
								if ( p < Line.points.Count - 1 || Line.isEnclosed )
									outTangent[ p ] = inTangent[ ( Line.points.Count + p + 1 ) % Line.points.Count ];
							}

							if ( outTwist[ p ] == Vector3.Zero )
							{
								if ( p < Line.points.Count - 1 || Line.isEnclosed )
									outTwist[ p ] = inTwist[ ( Line.points.Count + p + 1 ) % Line.points.Count ];
							}
						}

						if ( outTwist[ 0 ] == Vector3.Zero )
						{
							for ( var p = 1; p < Line.points.Count; p++ )
							{
								if ( outTwist[ p ] != Vector3.Zero )
								{
									outTwist[ 0 ] = outTwist[ p ];

									break;
								}
							}

							if ( outTwist[ 0 ] == Vector3.Zero && outTangent[ 0 ] != Vector3.Zero )
							{
								// add a default one
								if ( Math.Abs( outTangent[ 0 ].Y ) < Math.Abs( outTangent[ 0 ].Z ) )
									outTwist[ 0 ] = Vector3.Cross( outTangent[ 0 ], new Vector3( 0, 1, 0 ) );
								else
									outTwist[ 0 ] = Vector3.Cross( outTangent[ 0 ], new Vector3( 0, 0, 1 ) );
							}
						}

						for ( var p = 1; p < Line.points.Count; p++ )
						{
							if ( outTwist[ p ] == Vector3.Zero )
								outTwist[ p ] = outTwist[ p - 1 ];
						}

						// Writes the final matrices: rows are tangent, side and twist, and the
						// translation is the point's position. A degenerate pair leaves the
						// point's existing matrix untouched.
						for ( var p = 0; p < Line.points.Count; p++ )
						{
							var localInCross = refCoordinates[ p ];
							var localInTangent = inTangent[ p ];
							var localInTwist = inTwist[ p ];
							var localOutTwist = outTwist[ p ];
							var localOutCross = refCoordinates[ p ];
							var localOutTangent = outTangent[ p ];

							// for in matrix
							if ( localInTangent != Vector3.Zero && localInTwist != Vector3.Zero )
							{
								var X1 = localInTangent;
								var Y1 = localInTwist;

								var Z1 = Vector3.Cross( Y1, X1 );
								Y1 = Vector3.Cross( X1, Z1 );

								X1 = My3DUtil.NormalizeVector3( X1 );
								Z1 = My3DUtil.NormalizeVector3( Z1 );
								Y1 = My3DUtil.NormalizeVector3( Y1 );

								if ( X1 != Vector3.Zero && Z1 != Vector3.Zero && Y1 != Vector3.Zero )
								{
									// Matrix.Translation places the position in M41..M43; only the
									// upper 3x3 is overwritten afterwards.
									var Mtx = Matrix.Translation( localInCross );
									Mtx.M11 = X1.X;
									Mtx.M12 = X1.Y;
									Mtx.M13 = X1.Z;
									Mtx.M21 = Z1.X;
									Mtx.M22 = Z1.Y;
									Mtx.M23 = Z1.Z;
									Mtx.M31 = Y1.X;
									Mtx.M32 = Y1.Y;
									Mtx.M33 = Y1.Z;
									( ( CubicPoint ) Line.points[ p ] ).refInMatrix = new ReferenceMatrix( Mtx );
								}
							}

							// for out matrix
							if ( localOutTangent != Vector3.Zero && localOutTwist != Vector3.Zero )
							{
								var X1 = localOutTangent;
								var Y1 = localOutTwist;

								var Z1 = Vector3.Cross( Y1, X1 );
								Y1 = Vector3.Cross( X1, Z1 );

								X1 = My3DUtil.NormalizeVector3( X1 );
								Z1 = My3DUtil.NormalizeVector3( Z1 );
								Y1 = My3DUtil.NormalizeVector3( Y1 );

								if ( X1 != Vector3.Zero && Z1 != Vector3.Zero && Y1 != Vector3.Zero )
								{
									var Mtx = Matrix.Translation( localOutCross );
									Mtx.M11 = X1.X;
									Mtx.M12 = X1.Y;
									Mtx.M13 = X1.Z;
									Mtx.M21 = Z1.X;
									Mtx.M22 = Z1.Y;
									Mtx.M23 = Z1.Z;
									Mtx.M31 = Y1.X;
									Mtx.M32 = Y1.Y;
									Mtx.M33 = Y1.Z;
									( ( CubicPoint ) Line.points[ p ] ).refOutMatrix = new ReferenceMatrix( Mtx );
								}
							}
						}

						// lock twist in/out vector
						if ( UseLineListVisualAdjustments )
						{
							// These hold the last seen in matrix and out matrix. They are not
							// reset between passes, so the forward pass can also use values found
							// during the backward pass.
							ReferenceMatrix tCrossMatrix1 = null;
							ReferenceMatrix tCrossMatrix2 = null;

							for ( var v = 0; v < 2; v++ )
							{
								for ( var i = 0; i < Line.points.Count; i++ )
								{
									var pt1 = ( CubicPoint ) Line.points[ i ];
									var pos1 = refCoordinates[ i ];

									if ( v == 0 )
									{
										// Pass v == 0 walks from the last point to the first; pass
										// v == 1 walks from first to last.
										pt1 = ( CubicPoint ) Line.points[ Line.points.Count - 1 - i ];
										pos1 = refCoordinates[ Line.points.Count - 1 - i ];
									}

									if ( pt1.refInMatrix == null )
									{
										if ( tCrossMatrix1 != null )
										{
											// A missing matrix copies the nearest frame's
											// rotation, and its translation is replaced with this
											// point's own position.
											pt1.refInMatrix = new ReferenceMatrix( tCrossMatrix1.matrix );
											pt1.refInMatrix.matrix.M41 = pos1.X;
											pt1.refInMatrix.matrix.M42 = pos1.Y;
											pt1.refInMatrix.matrix.M43 = pos1.Z;
										}
									}
									else
										tCrossMatrix1 = pt1.refInMatrix;

									if ( pt1.refOutMatrix == null )
									{
										if ( tCrossMatrix2 != null )
										{
											pt1.refOutMatrix = new ReferenceMatrix( tCrossMatrix2.matrix );
											pt1.refOutMatrix.matrix.M41 = pos1.X;
											pt1.refOutMatrix.matrix.M42 = pos1.Y;
											pt1.refOutMatrix.matrix.M43 = pos1.Z;
										}
									}
									else
										tCrossMatrix2 = pt1.refOutMatrix;
								}
							}
						}

						// Walks the out frames in order, comparing each with the previous accepted
						// frame. Where the second row points against the one predicted by turning
						// the previous frame onto the new tangent, the frame is flipped.
						if ( !UseLineListVisualAdjustments && Line.points.Count > 1 && Line.autoAdjustTangentFlow )
						{
							// adjust the twist direction so make sure the spline twist in same way

							var needAssignChangeInProcess = false;
							// The table maps each flipped matrix object to its value before the
							// flip, so the flips can be undone.
							var asynChange = new Hashtable();
							var eRefOutMatrix = ( ( CubicPoint ) Line.points[ 0 ] ).refOutMatrix;

							for ( var i = 1; i < Line.points.Count + 1; i++ )
							{
								var pCubicPt = ( CubicPoint ) Line.points[ i % Line.points.Count ];

								// Index Count returns to point 0 only on a closed curve; an open
								// curve stops at the last point.
								if ( i == Line.points.Count && !Line.isEnclosed )
									break;

								ReferenceMatrix refMatrix;

								// The last point of an open curve has only an incoming side, so
								// its in matrix is compared.
								if ( i == Line.points.Count - 1 && !Line.isEnclosed )
								{
									refMatrix = pCubicPt.refInMatrix;

									// Points with a user bitangent are skipped without becoming
									// the new reference, so their orientation is never flipped.
									if ( pCubicPt.inBiTangent != null )
										continue;
								}
								else
								{
									refMatrix = pCubicPt.refOutMatrix;

									if ( pCubicPt.outBiTangent != null )
										continue;
								}

								if ( eRefOutMatrix != null && refMatrix != null )
								{
									var out2 = new Vector3( refMatrix.matrix.M11, refMatrix.matrix.M12, refMatrix.matrix.M13 );
									var in2 = new Vector3( eRefOutMatrix.matrix.M11, eRefOutMatrix.matrix.M12, eRefOutMatrix.matrix.M13 );

									var mag = My3DUtil.GetAngleBetweenTwoVectors( in2, out2 );
									Vector3 crossV;

									// Near-opposite tangents make their cross unstable, so the
									// axis is taken from the offset between the two frames'
									// positions instead.
									if ( Vector3.Dot( out2, in2 ) < 0f && ( Math.Abs( ( mag - Convert.ToSingle( Math.PI ) ) ) < My3DUtil.snapRangeAngleRadian ) )
									{
										var dv = new Vector3( refMatrix.matrix.M41 - eRefOutMatrix.matrix.M41, refMatrix.matrix.M42 - eRefOutMatrix.matrix.M42, refMatrix.matrix.M43 - eRefOutMatrix.matrix.M43 );
										crossV = My3DUtil.NormalizeVector3( Vector3.Cross( in2, dv ) );
									}
									else
										crossV = My3DUtil.NormalizeVector3( Vector3.Cross( in2, out2 ) );

									// Tangents that are parallel and point the same way give a
									// zero axis. The check is then skipped and the reference frame
									// is not advanced.
									if ( crossV != Vector3.Zero )
									{
										crossV = Vector3.TransformNormal( crossV, Matrix.Invert( eRefOutMatrix.matrix ) );
										var mtx = ( Matrix.RotationAxis( crossV, mag ) * eRefOutMatrix.matrix );

										var ofs = Vector3.Dot( new Vector3( refMatrix.matrix.M21, refMatrix.matrix.M22, refMatrix.matrix.M23 ), new Vector3( mtx.M21, mtx.M22, mtx.M23 ) );

										// Negating the second and third rows is a half turn about
										// the tangent, so the frame keeps its handedness.
										if ( ofs < 0.0f )
										{
											// A flip needed on returning to point 0 means the
											// twist cannot be made consistent around a closed
											// loop. The flips made earlier are then undone.
											if ( i == Line.points.Count )
											{
												needAssignChangeInProcess = true;
											}
											else
											{
												asynChange[ refMatrix ] = refMatrix.matrix;
												refMatrix.matrix.M21 = -refMatrix.matrix.M21;
												refMatrix.matrix.M22 = -refMatrix.matrix.M22;
												refMatrix.matrix.M23 = -refMatrix.matrix.M23;
												refMatrix.matrix.M31 = -refMatrix.matrix.M31;
												refMatrix.matrix.M32 = -refMatrix.matrix.M32;
												refMatrix.matrix.M33 = -refMatrix.matrix.M33;
											}
										}

										eRefOutMatrix = refMatrix;
									}
								}
							}

							if ( needAssignChangeInProcess )
							{
								foreach ( ReferenceMatrix o in asynChange.Keys )
									o.matrix = ( Matrix ) asynChange[ o ];
							}
						}
					}
					// Runs for every point count. Points that are neither in polyline mode nor
					// blunt get a null cusp tangent.
					for ( var p = 0; p < Line.points.Count; p++ )
					{
						ReferenceVector3 refV = null;
						var CurPt = ( CubicPoint ) Line.points[ p ];

						if ( UseLineListVisualAdjustments || Curve.CurveBluntAtCubicPoint( CurPt, Line ) )
						{
							Vector3 preOutTangent, postInTangent;

							if ( UseLineListVisualAdjustments )
							{
								preOutTangent = Vector3.Zero;
								postInTangent = Vector3.Zero;
							}
							else
							{
								// The point's own tangents serve as the directions arriving at it
								// and leaving it.
								preOutTangent = My3DUtil.NormalizeVector3( CurPt.inTangent );
								postInTangent = My3DUtil.NormalizeVector3( CurPt.outTangent );
							}

							if ( UseLineListVisualAdjustments || preOutTangent == Vector3.Zero )
							{
								if ( Line.isEnclosed || p > 0 )
								{
									var prevPtIndex = ( p + Line.points.Count - 1 ) % Line.points.Count;
									var PrevCurPt = ( CubicPoint ) Line.points[ prevPtIndex ];

									// A straight neighbour segment uses the chord between vPos
									// values. A curved one is sampled near the point, as in the
									// authored-data stage.
									if ( UseLineListVisualAdjustments || PrevCurPt.outTangent == Vector3.Zero )
										preOutTangent = My3DUtil.NormalizeVector3( CurPt.vPos - PrevCurPt.vPos );
									else
									{
										var pos1 = GetPointInCurvePosition( this, curveIndex, p );
										var pos2 = GetPointInCurvePosition( this, curveIndex, prevPtIndex );
										var diff1 = pos1 - pos2;

										if ( diff1 < 0.0f )
											diff1 = 1.0f + diff1;

										// check the closest position that can get other
										for ( var i = 0; i < 2; i++ )
										{
											var testDistance = ( i == 0 ? 0.001f : 0.01f );
											var dist1 = pos1 - testDistance * diff1;

											if ( dist1 < 0.0f )
												dist1 = 1.0f + dist1;

											Vector3 tempPos;
											// This overload takes only position and tangent, with
											// false as its third argument.
											GetPoint( curveIndex, dist1, false, out tempPos, out preOutTangent );
											preOutTangent = My3DUtil.NormalizeVector3( preOutTangent );

											if ( preOutTangent != Vector3.Zero )
												break;
										}
									}
								}
							}

							if ( UseLineListVisualAdjustments || postInTangent == Vector3.Zero )
							{
								if ( Line.isEnclosed || p < Line.points.Count - 1 )
								{
									var nextPtIndex = ( p + 1 ) % Line.points.Count;
									var NextCurPt = ( CubicPoint ) Line.points[ nextPtIndex ];

									if ( UseLineListVisualAdjustments || NextCurPt.inTangent == Vector3.Zero )
										postInTangent = My3DUtil.NormalizeVector3( NextCurPt.vPos - CurPt.vPos );
									else
									{
										var pos1 = GetPointInCurvePosition( this, curveIndex, p );
										var diff1 = GetPointInCurvePosition( this, curveIndex, nextPtIndex ) - pos1;

										if ( diff1 < 0.0f )
											diff1 = 1.0f + diff1;

										// check the closest position that can get other
										for ( var i = 0; i < 2; i++ )
										{
											var testDistance = ( i == 0 ? 0.001f : 0.01f );
											var dist1 = pos1 + testDistance * diff1;

											if ( dist1 > 1.0f )
												dist1 = dist1 - 1.0f;

											Vector3 tempPos;
											GetPoint( curveIndex, dist1, false, out tempPos, out postInTangent );
											postInTangent = My3DUtil.NormalizeVector3( postInTangent );

											if ( postInTangent != Vector3.Zero )
												break;
										}
									}
								}
							}

							if ( preOutTangent != Vector3.Zero && postInTangent != Vector3.Zero )
							{
								// The sum of the two unit directions bisects them. With (1,0,0)
								// and (0,1,0) it is (1,1,0), which becomes about (0.707,0.707,0)
								// before the transform. A full reversal sums to zero and leaves no
								// cusp tangent.
								var cuspTangent = My3DUtil.NormalizeVector3( Vector3.TransformNormal( preOutTangent + postInTangent, GetCurveHoldingMatrix() ) );

								if ( cuspTangent != Vector3.Zero )
									refV = new ReferenceVector3( cuspTangent );
							}
						}

						CurPt.refCuspPtTangent = refV;
					}
				}
				catch
				{
					// Any exception is swallowed here, and the curve's matrix data is cleared
					// rather than left half-built.
					ClearCurvePointMatrixInfos( curveIndex );
				}
			}
		}
	}
}
