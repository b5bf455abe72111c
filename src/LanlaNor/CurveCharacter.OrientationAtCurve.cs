/*
 * Derives orientation frames, rotation angles and scales along a character's curves, either at a
 * control point given by index or at a position given as a fraction of total curve length.
 * Per-point results come from the matrices cached on each CubicPoint (incoming, outgoing and
 * record matrices plus an optional cusp tangent), optionally tilted toward the cusp tangent and
 * twisted. Position-based results first map the fraction to a segment and a local 0..1 fraction
 * through the cumulative segment lengths, then blend the values of the two enclosing points.
 * Clearing the cached matrices makes the per-point getters return null until they are assigned
 * again. A separate routine builds corner frames and miter scales for the curve treated as a
 * polyline.
 */
using System;

using SlimDX;

using SlimDX.Direct3D9;



namespace LanlaNor
{
	public partial class CurveCharacter : Character, ICurveHolder
	{
		/// <summary>
		///     clear all curve point's transformation matrix info.
		///     created date: 2009/07/20
		/// </summary>
		/// <param name="curveIndex"> 0 for all curves, 1 for 1st, 2 for 2nd ... </param>
		public void ClearCurvePointMatrixInfos( int curveIndex )
		{
			// Only the cached references are dropped; twist, rotation angle and scale stay on each
			// point, and GetOrientationMatrix and GetAveOrientationMatrix return null for these
			// points until the matrices are assigned again.
			foreach( CubicPoint cp in GetCurve( curveIndex ).points )
			{
				cp.refInMatrix = null;
				cp.refOutMatrix = null;
				cp.refCuspPtTangent = null;
			}
		}

		/// <summary>orientation matrix specified by curve index and point index</summary>
		/// <param name="curveIndex"> 0 = relative curve position</param>
		/// <param name="pointIndex"> 0 = relative curve position </param>
		public ReferenceMatrix GetOrientationMatrix( int curveIndex, int pointIndex )
		{
			// Plain lookup with no cusp tilt and no auto scale, though the full overload still
			// applies the point's outTwist.
			return GetOrientationMatrix( curveIndex, pointIndex, false, false );
		}

		/// <summary>orientation matrix specified by curve index and point index</summary>
		/// <param name="curveIndex"> 0 = relative curve position</param>
		/// <param name="pointIndex"> 0 = relative curve position </param>
		public ReferenceMatrix GetOrientationMatrix( int curveIndex, int pointIndex, bool cuspEffectEnabled, bool autoScale )
		{
			var c = GetCurve( curveIndex );

			// The unsigned cast also rejects negative indices, since -1 becomes a huge value; any
			// out-of-range index returns null.
			if( ( ( uint )pointIndex < c.points.Count ) )
			{
				var cp = ( CubicPoint )c.points[pointIndex];
				ReferenceMatrix refMat;
				// The last point of an open curve has no outgoing segment, so its incoming matrix
				// is used; every other point, including the last point of an enclosed curve, uses
				// its outgoing matrix.
				if( ( pointIndex == c.points.Count - 1 ) && ( !c.isEnclosed ) )
				{
					refMat = cp.refInMatrix;
				}
				else
				{
					refMat = cp.refOutMatrix;
				}

				if( refMat != null )
				{
					// Matrix is a struct, so mat is a copy and the matrix cached on the point is
					// not modified here.
					var mat = refMat.matrix;
					// The cusp tangent tilts the frame so that its first row points along the
					// tangent.
					if( cuspEffectEnabled && ( cp.refCuspPtTangent != null ) )
					{
						var cuspPtTan = cp.refCuspPtTangent.v;

						cuspPtTan = My3DUtil.NormalizeVector3( cuspPtTan );

						if( cuspPtTan != Vector3.Zero )
						{
							var normal = My3DUtil.NormalizeVector3( new Vector3( mat.M11, mat.M12, mat.M13 ) );
							var dot = Vector3.Dot( normal, cuspPtTan );
							// Rounding can push the dot of two unit vectors slightly past 1;
							// clamping keeps the snap test consistent.
							if( Math.Abs( dot ) > 1.0f )
							{
								dot = Math.Sign( dot );
							}

							// Rotate only when the first row and the tangent are neither nearly
							// parallel nor nearly opposite, that is, outside the snap range on
							// both sides; otherwise the frame is left as is.
							if( Math.Abs( dot ) < Math.Cos( My3DUtil.snapRangeAngleRadian ) )
							{
								// update orientation axis
								var crossAxis = Vector3.Cross( normal, cuspPtTan );
								var angle = My3DUtil.GetAngleBetweenTwoVectors( normal, cuspPtTan, crossAxis );
								// The axis is found in world space and carried into the matrix's
								// local space with the inverse, because RotationAxis(...) * mat
								// applies the rotation before mat in SlimDX's row-vector
								// convention.
								crossAxis = Vector3.TransformNormal( crossAxis, Matrix.Invert( mat ) );
								mat = Matrix.RotationAxis( crossAxis, angle ) * mat;

								// update scale along the specified slant dir
								if( autoScale )
								{
									// Builds a local-space frame whose first row is the tangent,
									// whose second row is the cross of the rotation axis and the
									// tangent, and whose third row completes it; multiplying by
									// mat moves it into the same space as mat.
									var slantDirLStyle = Vector3.TransformNormal( cuspPtTan, Matrix.Invert( mat ) );
									var slantBiNormalLStyle = Vector3.Cross( crossAxis, slantDirLStyle );
									var slantNormalLStyle = Vector3.Cross( slantDirLStyle, slantBiNormalLStyle );

									var slantMatLStyle = Matrix.Identity;
									slantMatLStyle.M11 = slantDirLStyle.X;
									slantMatLStyle.M12 = slantDirLStyle.Y;
									slantMatLStyle.M13 = slantDirLStyle.Z;

									slantMatLStyle.M21 = slantBiNormalLStyle.X;
									slantMatLStyle.M22 = slantBiNormalLStyle.Y;
									slantMatLStyle.M23 = slantBiNormalLStyle.Z;

									slantMatLStyle.M31 = slantNormalLStyle.X;
									slantMatLStyle.M32 = slantNormalLStyle.Y;
									slantMatLStyle.M33 = slantNormalLStyle.Z;

									slantMatLStyle *= mat;

									// Stretch factor 1/cos of the tilt: a 60° tilt gives 2, and as
									// the tilt nears 90° the factor grows without bound, so
									// infinite, NaN or larger values are capped at 100.
									var normalScale = 1.0f / ( float )Math.Cos( angle );
									if( Single.IsInfinity( normalScale ) || Single.IsNaN( normalScale ) || normalScale > 100.0f )
									{
										normalScale = 100.0f;
									}
									var normalScaleMat = Matrix.Scaling( 1.0f, normalScale, 1.0f );

									// Conjugating the scale by the slant frame (into the frame,
									// scale its second axis, back out) stretches mat only along
									// that frame's second row.
									mat = mat * Matrix.Invert( slantMatLStyle ) * normalScaleMat * slantMatLStyle;
								}
							}
						}
					}

					// Twist is a rotation about the local first axis, applied on top of any cusp
					// adjustment.
					if( cp.outTwist != 0.0f )
					{
						mat = Matrix.RotationX( cp.outTwist ) * mat;
					}

					// A new wrapper is returned on each call, so callers can modify it without
					// touching the point's cache.
					var outRefMat = new ReferenceMatrix( mat );
					return outRefMat;
				}
			}
			// Null for out-of-range indices and for points whose selected matrix is not set.
			return null;
		}

		public ReferenceMatrix GetAveOrientationMatrix( int curveIndex, int pointIndex )
		{
			var c = GetCurve( curveIndex );

			if( ( ( uint )pointIndex < c.points.Count ) )
			{
				var cp = ( CubicPoint )c.points[pointIndex];
				if( ( cp.refInMatrix != null ) && ( cp.refOutMatrix != null ) )
				{
					// With both matrices set, the result is a new object holding the halfway blend
					// of the incoming and outgoing frames.
					return new ReferenceMatrix( My3DUtil.InterpulateBetween2Matrices( cp.refInMatrix.matrix, cp.refOutMatrix.matrix, 0.5f, false, false ) );
				}
				else if( ( pointIndex == c.points.Count - 1 ) && ( !c.isEnclosed ) )
				{
					// This fallback returns the point's own cached ReferenceMatrix instance, not a
					// copy, and it may be null; as in GetOrientationMatrix, the incoming matrix is
					// preferred only for the last point of an open curve.
					return cp.refInMatrix;
				}
				else
				{
					return cp.refOutMatrix;
				}
			}
			return null;
		}

		/// <summary>curve normal vector (third row of the orientation matrix)</summary>
		/// <param name="pointIndex"> 0 = relative curve position</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> curve normal, or null when no orientation matrix is available </returns>
		public ReferenceVector3 GetCurveNormal( int curveIndex, int pointIndex )
		{
			// Uses the plain per-point lookup, so the normal includes the point's twist but no
			// cusp tilt.
			var refMat = GetOrientationMatrix( curveIndex, pointIndex );

			if( refMat != null )
			{
				var n = Vector3.Zero;
				n.X = refMat.matrix.M31;
				n.Y = refMat.matrix.M32;
				n.Z = refMat.matrix.M33;
				return new ReferenceVector3( n );
			}
			else
			{
				return null;
			}
		}

		public void ResetCurvePointTransformValues( int curveIndex )
		{
		}

		/// <summary>
		/// rotation angle interpolated between the two control points enclosing the given position.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> interpolated rotation angle, 0 when the curve has no segments</returns>
		public float GetRotationAngleAtCurve( int curveIndex, float lengthFromCurveStartPoint )
		{
			// Stays 0 when the curve has no segments.
			var retAngle = 0.0f;
			var c = GetCurve( curveIndex );

			if( c.segments.Count > 0 )
			{
				// The [0, 1] fraction becomes an absolute distance along the curve.
				var wLength = lengthFromCurveStartPoint * c.TotalLength;
				// Enclosed curves wrap distances into the loop. With TotalLength 8, a distance of
				// 10 becomes 2 and -2 becomes 8 - (2 % 8) = 6; exactly TotalLength is not wrapped
				// and lands at the end of the last segment. Open curves are not clamped.
				if( c.isEnclosed )
				{
					if( wLength > c.TotalLength )
					{
						wLength = wLength % c.TotalLength;
					}
					if( wLength < 0.0f )
					{
						wLength = -wLength;
						wLength = wLength % c.TotalLength;
						wLength = c.TotalLength - wLength;
					}
				}

				// segLengths holds cumulative end distances, with segment j spanning
				// segLengths[j-1] to segLengths[j]. The first segment whose end lies beyond the
				// distance is picked, and the last segment catches everything past the end.
				for( var j = 0; j < c.segLengths.Length; j++ )
				{
					if( ( wLength < c.segLengths[j] ) || ( j == ( c.segLengths.Length - 1 ) ) )
					{
						var seg = ( CubicCurveSegment )c.segments[j];
						// Converts the distance to a local fraction. With segLengths {2, 5, 9} and
						// distance 4.5: j = 1, 4.5 - 2 = 2.5, 2.5 / 3 ≈ 0.83. On an open curve a
						// distance outside the curve gives a local fraction below 0 or above 1,
						// which the blend below extrapolates.
						wLength -= j > 0 ? c.segLengths[j - 1] : 0;

						var segRangeLength = j > 0 ? c.segLengths[j] - c.segLengths[j - 1] : c.segLengths[0];
						wLength /= segRangeLength;

						// A zero-length segment divides by zero; the result is then treated as the
						// segment start.
						if( Single.IsInfinity( wLength ) || Single.IsNaN( wLength ) )
						{
							wLength = 0.0f;
						}

						var cp = ( CubicPoint )c.points[j];
						// The modulo makes the closing segment of an enclosed curve end at point
						// 0.
						var cp2 = ( CubicPoint )c.points[( j + 1 ) % c.points.Count];

						var angle = cp.rotationAngle;
						var angle2 = cp2.rotationAngle;

						// Linear blend: a local fraction of 0.83 gives 0.17 of point j's angle
						// plus 0.83 of the next point's angle, with no wrapping of angle values.
						retAngle = ( ( ( 1 - wLength ) * angle ) + ( wLength * angle2 ) );

						return retAngle;
					}
				}
			}

			return retAngle;
		}

		/// <summary>
		/// scale interpolated between the two control points enclosing the given position.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> interpolated scale, the first point's scale when the curve has no segments</returns>
		public Vector3 GetScaleAtCurve( int curveIndex, float lengthFromCurveStartPoint )
		{
			// Neutral default, replaced by the first point's scale when there are points; a curve
			// without segments returns this value.
			var retScale = new Vector3( 1.0f, 1.0f, 1.0f );
			var c = GetCurve( curveIndex );
			if( c.points.Count > 0 )
			{
				retScale = ( ( CubicPoint )c.points[0] ).vScale;
			}

			if( c.segments.Count > 0 )
			{
				// Same distance wrapping, segment lookup and local fraction as
				// GetRotationAngleAtCurve.
				var wLength = lengthFromCurveStartPoint * c.TotalLength;
				if( c.isEnclosed )
				{
					if( wLength > c.TotalLength )
					{
						wLength = wLength % c.TotalLength;
					}
					if( wLength < 0.0f )
					{
						wLength = -wLength;
						wLength = wLength % c.TotalLength;
						wLength = c.TotalLength - wLength;
					}
				}

				for( var j = 0; j < c.segLengths.Length; j++ )
				{
					if( ( wLength < c.segLengths[j] ) || ( j == ( c.segLengths.Length - 1 ) ) )
					{
						var seg = ( CubicCurveSegment )c.segments[j];
						wLength -= j > 0 ? c.segLengths[j - 1] : 0;

						var segRangeLength = j > 0 ? c.segLengths[j] - c.segLengths[j - 1] : c.segLengths[0];
						wLength /= segRangeLength;

						if( Single.IsInfinity( wLength ) || Single.IsNaN( wLength ) )
						{
							wLength = 0.0f;
						}



						var cp = ( CubicPoint )c.points[j];
						var cp2 = ( CubicPoint )c.points[( j + 1 ) % c.points.Count];

						var scale = cp.vScale;
						var scale2 = cp2.vScale;

						// Component-wise linear blend of the two points' scale vectors.
						retScale = ( ( ( 1 - wLength ) * scale ) + ( wLength * scale2 ) );

						return retScale;
					}
				}
			}

			return retScale;
		}


		/// <summary>
		/// the two control points enclosing the given position and the relative position between them.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		public void GetBetweenPointsAtCurve( int curveIndex, float lengthFromCurveStartPoint, out CubicPoint cp1, out CubicPoint cp2, out float interPos )
		{
			// Outputs start as null, null and 0, and they stay that way when the curve has no
			// segments and neither endpoint case applies.
			cp1 = null;
			cp2 = null;
			interPos = 0.0f;

			var c = GetCurve( curveIndex );

			var thsld = 1e-6f;
			// A fraction within 1e-6 of the start returns only the first point, leaving cp2 null
			// and interPos 0, so callers must handle a null cp2.
			if( Math.Abs( lengthFromCurveStartPoint ) < thsld )
			{
				cp1 = ( CubicPoint )c.points[0];
				return;
			}
			if( Math.Abs( lengthFromCurveStartPoint - 1.0f ) < thsld )
			{
				// At the end, an enclosed curve is back at its first point, while an open curve
				// ends at its last point.
				if( c.isEnclosed )
				{
					cp1 = ( CubicPoint )c.points[0];
					return;
				}
				else
				{
					cp1 = ( CubicPoint )c.points[c.points.Count - 1];
					return;
				}
			}

			if( c.segments.Count > 0 )
			{
				// The lookup matches GetRotationAngleAtCurve; cp2 wraps to point 0 on the closing
				// segment of an enclosed curve, and interPos receives the local fraction.
				var wLength = lengthFromCurveStartPoint * c.TotalLength;
				if( c.isEnclosed )
				{
					if( wLength > c.TotalLength )
					{
						wLength = wLength % c.TotalLength;
					}
					if( wLength < 0.0f )
					{
						wLength = -wLength;
						wLength = wLength % c.TotalLength;
						wLength = c.TotalLength - wLength;
					}
				}

				for( var j = 0; j < c.segLengths.Length; j++ )
				{
					if( ( wLength < c.segLengths[j] ) || ( j == ( c.segLengths.Length - 1 ) ) )
					{
						var seg = ( CubicCurveSegment )c.segments[j];
						wLength -= j > 0 ? c.segLengths[j - 1] : 0;

						var segRangeLength = j > 0 ? c.segLengths[j] - c.segLengths[j - 1] : c.segLengths[0];
						wLength /= segRangeLength;

						if( Single.IsInfinity( wLength ) || Single.IsNaN( wLength ) )
						{
							wLength = 0.0f;
						}

						cp1 = ( CubicPoint )c.points[j];
						cp2 = ( CubicPoint )c.points[( j + 1 ) % c.points.Count];
						interPos = wLength;
						return;
					}
				}
			}
		}

		/// <summary>
		/// space matrix of the curve at the given position.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> space matrix of the curve point, or null when it cannot be computed</returns>
		public ReferenceMatrix GetSpaceMatrixAtCurve( int curveIndex, float lengthFromCurveStartPoint )
		{
			var c = GetCurve( curveIndex );

			var thsld = 1e-6f;
			// At the endpoints the point's cached refMatRecord instance is returned directly,
			// without the position and direction adjustments below, and it may be null.
			if( Math.Abs( lengthFromCurveStartPoint ) < thsld )
			{
				return ( ( CubicPoint )c.points[0] ).refMatRecord;
			}
			if( Math.Abs( lengthFromCurveStartPoint - 1.0f ) < thsld )
			{
				if( c.isEnclosed )
				{
					return ( ( CubicPoint )c.points[0] ).refMatRecord;
				}
				else
				{
					return ( ( CubicPoint )c.points[c.points.Count - 1] ).refMatRecord;
				}
			}

			var vp = Vector3.Zero;
			var dir = Vector3.Zero;
			var dir2 = Vector3.Zero;
			var i = -1;

			// Curve.GetPoint supplies the position and direction at the fraction, which are then
			// mapped by the holding matrix; the position later becomes the translation of the
			// result.
			Curve.GetPoint( c, lengthFromCurveStartPoint, out vp, out dir, out dir2, out i );
			vp = Vector3.TransformCoordinate( vp, GetCurveHoldingMatrix( ) );
			dir = Vector3.TransformNormal( dir, GetCurveHoldingMatrix( ) );

			if( c.segments.Count > 0 )
			{
				var wLength = lengthFromCurveStartPoint * c.TotalLength;
				if( c.isEnclosed )
				{
					if( wLength > c.TotalLength )
					{
						wLength = wLength % c.TotalLength;
					}
					if( wLength < 0.0f )
					{
						wLength = -wLength;
						wLength = wLength % c.TotalLength;
						wLength = c.TotalLength - wLength;
					}
				}

				for( var j = 0; j < c.segLengths.Length; j++ )
				{
					if( ( wLength < c.segLengths[j] ) || ( j == ( c.segLengths.Length - 1 ) ) )
					{
						var seg = ( CubicCurveSegment )c.segments[j];
						wLength -= j > 0 ? c.segLengths[j - 1] : 0;

						var segRangeLength = j > 0 ? c.segLengths[j] - c.segLengths[j - 1] : c.segLengths[0];
						wLength /= segRangeLength;

						if( Single.IsInfinity( wLength ) || Single.IsNaN( wLength ) )
						{
							wLength = 0.0f;
						}

						var cp = ( CubicPoint )c.points[j];
						var cp2 = ( CubicPoint )c.points[( j + 1 ) % c.points.Count];

						var refmat1 = cp.refMatRecord;
						var refmat2 = cp2.refMatRecord;

						if( ( refmat1 != null ) && ( refmat2 != null ) )
						{
							// The rotation part comes from blending the two points' recorded
							// matrices by the local fraction, and the translation is then replaced
							// by the curve position.
							var mat = My3DUtil.InterpulateBetween2Matrices( refmat1.matrix, refmat2.matrix, wLength, false );
							mat.M41 = vp.X;
							mat.M42 = vp.Y;
							mat.M43 = vp.Z;

							var normal = new Vector3( mat.M11, mat.M12, mat.M13 );

							dir = My3DUtil.NormalizeVector3( dir );

							if( ( dir != Vector3.Zero ) )
							{
								var dot = Math.Abs( Vector3.Dot( normal, dir ) );
								// If the first row is outside the snap range of the curve
								// direction (|dot| below My3DUtil.SnapRangeAngleDot), the frame is
								// rotated so that row follows the direction, using a local-space
								// axis as in the per-point overload.
								if( dot < My3DUtil.SnapRangeAngleDot )
								{
									var axis = My3DUtil.NormalizeVector3( Vector3.Cross( normal, dir ) );
									var angle = My3DUtil.GetAngleBetweenTwoVectors( normal, dir, axis );
									axis = Vector3.TransformNormal( axis, Matrix.Invert( mat ) );
									mat = Matrix.RotationAxis( axis, angle ) * mat;
								}
							}

							return new ReferenceMatrix( mat );
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// orientation matrix of the curve at the given position.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> orientation matrix of the curve point, or null when it cannot be computed</returns>
		public ReferenceMatrix GetOrientationMatrix( int curveIndex, float lengthFromCurveStartPoint )
		{
			// Passes no cusp or scale option; each point's twist still applies through the
			// per-point lookups.
			return GetOrientationMatrix( curveIndex, lengthFromCurveStartPoint, false, false );
		}

		public ReferenceMatrix GetOrientationMatrix( int curveIndex, float lengthFromCurveStartPoint, bool cuspEffectEnabled, bool autoScale )
		{
			var c = GetCurve( curveIndex );

			var thsld = 1e-6f;
			// A fraction within 1e-6 of either end uses the per-point overload and passes the cusp
			// and scale options through; the end of an enclosed curve maps to point 0.
			if( Math.Abs( lengthFromCurveStartPoint ) < thsld )
			{
				return GetOrientationMatrix( curveIndex, 0, cuspEffectEnabled, autoScale );
			}

			if( Math.Abs( lengthFromCurveStartPoint - 1.0f ) < thsld )
			{
				if( c.isEnclosed )
				{
					return GetOrientationMatrix( curveIndex, 0, cuspEffectEnabled, autoScale );
				}
				else
				{
					return GetOrientationMatrix( curveIndex, c.points.Count - 1, cuspEffectEnabled, autoScale );
				}
			}

			var vp = Vector3.Zero;
			var dir = Vector3.Zero;
			var dir2 = Vector3.Zero;
			var i = -1;

			Curve.GetPoint( c, lengthFromCurveStartPoint, out vp, out dir, out dir2, out i );

			var isLineList = lineList;

			// Unlike GetSpaceMatrixAtCurve, the position and both directions are mapped with the
			// curve space matrix.
			var scMat = GetCurveSpaceMatrix( );
			vp = Vector3.TransformCoordinate( vp, scMat );
			dir = Vector3.TransformNormal( dir, scMat );
			dir2 = Vector3.TransformNormal( dir2, scMat );

			// First path: blend the orientation matrices of the two enclosing points. It runs for
			// smooth curves, and for line lists only when lineListFlowStyle is 1.
			if( !isLineList || ( c.lineListFlowStyle == 1 ) )
			{
				// The fraction is saved because the lookup below overwrites
				// lengthFromCurveStartPoint with the local fraction, and the fallback path needs
				// the original.
				var origWLength = lengthFromCurveStartPoint;
				lengthFromCurveStartPoint *= c.TotalLength;
				if( c.segments.Count > 0 )
				{
					if( c.isEnclosed )
					{
						if( lengthFromCurveStartPoint > c.TotalLength )
						{
							lengthFromCurveStartPoint = lengthFromCurveStartPoint % c.TotalLength;
						}
						if( lengthFromCurveStartPoint < 0.0f )
						{
							lengthFromCurveStartPoint = -lengthFromCurveStartPoint;
							lengthFromCurveStartPoint = lengthFromCurveStartPoint % c.TotalLength;
							lengthFromCurveStartPoint = c.TotalLength - lengthFromCurveStartPoint;
						}
					}

					for( var j = 0; j < c.segLengths.Length; j++ )
					{
						if( ( lengthFromCurveStartPoint < c.segLengths[j] ) || ( j == ( c.segLengths.Length - 1 ) ) )
						{
							var seg = ( CubicCurveSegment )c.segments[j];
							lengthFromCurveStartPoint -= j > 0 ? c.segLengths[j - 1] : 0;

							var segRangeLength = j > 0 ? c.segLengths[j] - c.segLengths[j - 1] : c.segLengths[0];
							lengthFromCurveStartPoint /= segRangeLength;

							if( Single.IsInfinity( lengthFromCurveStartPoint ) || Single.IsNaN( lengthFromCurveStartPoint ) )
							{
								lengthFromCurveStartPoint = 0.0f;
							}

							// These calls use no cusp or scale option, whatever was passed in.
							var refmat1 = GetOrientationMatrix( curveIndex, j );
							var refmat2 = GetOrientationMatrix( curveIndex, ( j + 1 ) % c.points.Count );

							var cp = ( CubicPoint )c.points[j];
							var cp2 = ( CubicPoint )c.points[( j + 1 ) % c.points.Count];

							if( ( refmat1 != null ) && ( refmat2 != null ) )
							{
								var mat = My3DUtil.InterpulateBetween2Matrices( refmat1.matrix, refmat2.matrix, lengthFromCurveStartPoint, false );

								// For smooth curves the blended frame is turned so its first row
								// follows the curve direction; line lists keep the blended frame.
								if( !isLineList )
								{
									var forward = dir;

									var up = new Vector3( mat.M11, mat.M12, mat.M13 );

									var angle = My3DUtil.GetAngleBetweenTwoVectors( up, forward );

									var axis = Vector3.Zero;
									// When the direction is nearly opposite the first row (within
									// ten snap ranges of 180°), their cross product is short and
									// unstable, so the axis is built from the first row and the
									// offset between the blended origin and the curve position.
									if( Vector3.Dot( forward, up ) < 0.0f && ( Math.Abs( angle - ( float )Math.PI ) < ( 10.0f * My3DUtil.snapRangeAngleRadian ) ) )
									{
										var dirToBase = new Vector3( vp.X - mat.M41, vp.Y - mat.M42, vp.Z - mat.M43 );
										axis = My3DUtil.NormalizeVector3( Vector3.Cross( up, dirToBase ) );
									}

									else
									{
										axis = My3DUtil.NormalizeVector3( Vector3.Cross( up, forward ) );
									}

									// A zero axis, from parallel vectors or no usable offset,
									// leaves the frame unrotated.
									if( axis != Vector3.Zero )
									{
										axis = Vector3.TransformNormal( axis, Matrix.Invert( mat ) );
										mat = Matrix.RotationAxis( axis, angle ) * mat;
									}
								}

								if( cuspEffectEnabled )
								{
									if( ( cp.refCuspPtTangent != null ) || ( cp2.refCuspPtTangent != null ) )
									{
										// The translation is cleared so the inverses and rotations
										// below act on the orientation alone; the curve position
										// is written back before returning.
										mat.M41 = 0.0f;
										mat.M42 = 0.0f;
										mat.M43 = 0.0f;

										// An end without a cusp tangent contributes its own first
										// row, so the tilt fades in from one side only.
										var cuspDir1 = new Vector3( refmat1.matrix.M11, refmat1.matrix.M12, refmat1.matrix.M13 );
										if( cp.refCuspPtTangent != null )
										{
											cuspDir1 = cp.refCuspPtTangent.v;
										}

										var cuspDir2 = new Vector3( refmat2.matrix.M11, refmat2.matrix.M12, refmat2.matrix.M13 );
										if( cp2.refCuspPtTangent != null )
											cuspDir2 = cp2.refCuspPtTangent.v;

										var cuspDir = ( ( 1 - lengthFromCurveStartPoint ) * cuspDir1 ) + ( lengthFromCurveStartPoint * cuspDir2 );

										cuspDir = My3DUtil.NormalizeVector3( cuspDir );

										if( cuspDir != Vector3.Zero )
										{
											var normal = My3DUtil.NormalizeVector3( new Vector3( mat.M11, mat.M12, mat.M13 ) );

											// Pulls the cusp direction toward the current first
											// row with a tent weight: the cusp direction has full
											// weight at local fractions 0 and 1 and none at 0.5.
											// At 0.25 the result is half cusp direction and half
											// first row; at 0.5 it equals the first row, so no
											// rotation follows.
											cuspDir = ( lengthFromCurveStartPoint < 0.5f )
												? ( ( 1 - ( 2.0f * lengthFromCurveStartPoint ) ) * cuspDir ) + ( 2.0f * lengthFromCurveStartPoint * normal )
												: ( ( 1 - ( 2.0f - ( 2.0f * lengthFromCurveStartPoint ) ) ) * cuspDir ) + ( ( 2.0f - ( 2.0f * lengthFromCurveStartPoint ) ) * normal );

											var dot = Vector3.Dot( normal, cuspDir );
											// The blended vector is not renormalized, so the dot
											// can exceed 1 and is clamped.
											if( Math.Abs( dot ) > 1.0f )
											{
												dot = Math.Sign( dot );
											}

											if( Math.Abs( dot ) < Math.Cos( My3DUtil.snapRangeAngleRadian ) )
											{
												// update orientation axis
												var crossAxis = Vector3.Cross( normal, cuspDir );
												// From here on, the tilt and the optional stretch
												// repeat the per-point overload.
												var angle = My3DUtil.GetAngleBetweenTwoVectors( normal, cuspDir, crossAxis );
												crossAxis = Vector3.TransformNormal( crossAxis, Matrix.Invert( mat ) );
												mat = Matrix.RotationAxis( crossAxis, angle ) * mat;


												// update scale along the specified slant dir
												if( autoScale )
												{
													var slantDirLStyle = Vector3.TransformNormal( cuspDir, Matrix.Invert( mat ) );
													var slantBiNormalLStyle = Vector3.Cross( crossAxis, slantDirLStyle );
													var slantNormalLStyle = Vector3.Cross( slantDirLStyle, slantBiNormalLStyle );

													var slantMatLStyle = Matrix.Identity;
													slantMatLStyle.M11 = slantDirLStyle.X;
													slantMatLStyle.M12 = slantDirLStyle.Y;
													slantMatLStyle.M13 = slantDirLStyle.Z;

													slantMatLStyle.M21 = slantBiNormalLStyle.X;
													slantMatLStyle.M22 = slantBiNormalLStyle.Y;
													slantMatLStyle.M23 = slantBiNormalLStyle.Z;

													slantMatLStyle.M31 = slantNormalLStyle.X;
													slantMatLStyle.M32 = slantNormalLStyle.Y;
													slantMatLStyle.M33 = slantNormalLStyle.Z;

													slantMatLStyle *= mat;

													var normalScale = 1.0f / ( float )Math.Cos( angle );
													if( Single.IsInfinity( normalScale ) || Single.IsNaN( normalScale ) || normalScale > 100.0f )
													{
														normalScale = 100.0f;
													}
													var normalScaleMat = Matrix.Scaling( 1.0f, normalScale, 1.0f );

													mat = mat * Matrix.Invert( slantMatLStyle ) * normalScaleMat * slantMatLStyle;
												}
											}
										}
									}
								}

								mat.M41 = vp.X;
								mat.M42 = vp.Y;
								mat.M43 = vp.Z;

								return new ReferenceMatrix( mat );
							}
						}
					}
				}

				// Reached when either point's orientation matrix is missing; clearing the
				// directions forces the fallback below, which needs the original fraction
				// restored.
				dir = Vector3.Zero;
				dir2 = Vector3.Zero;
				lengthFromCurveStartPoint = origWLength;
			}


			// Fallback: take the frame directions from the outgoing matrix of the point that
			// starts the segment, without interpolation.
			if( isLineList || ( dir == Vector3.Zero ) || ( dir2 == Vector3.Zero ) )
			{
				lengthFromCurveStartPoint *= c.TotalLength;
				i = -1;
				if( c.segments.Count > 0 )
				{
					if( c.isEnclosed )
					{
						if( lengthFromCurveStartPoint > c.TotalLength )
						{
							lengthFromCurveStartPoint = lengthFromCurveStartPoint % c.TotalLength;
						}
						if( lengthFromCurveStartPoint < 0.0f )
						{
							lengthFromCurveStartPoint = -lengthFromCurveStartPoint;
							lengthFromCurveStartPoint = lengthFromCurveStartPoint % c.TotalLength;
							lengthFromCurveStartPoint = c.TotalLength - lengthFromCurveStartPoint;
						}
					}
					var isFound = false;
					for( var j = 0; j < c.segLengths.Length; j++ )
					{
						if( ( lengthFromCurveStartPoint < c.segLengths[j] ) || ( j == ( c.segLengths.Length - 1 ) ) )
						{
							i = j;
							isFound = true;
							break;
						}
					}
					// This only happens when segLengths is empty while segments exist; the last
					// segment is then used.
					if( !isFound )
					{
						i = c.segments.Count - 1;
					}
				}
				if( i > -1 )
				{
					// If the point has no outgoing matrix, a line list keeps the directions from
					// Curve.GetPoint, while a fallthrough from the first path keeps zero vectors
					// and ends in null.
					var refmat = ( ( CubicPoint )c.points[i] ).refOutMatrix;
					if( refmat != null )
					{
						dir.X = refmat.matrix.M11;
						dir.Y = refmat.matrix.M12;
						dir.Z = refmat.matrix.M13;

						dir2.X = refmat.matrix.M31;
						dir2.Y = refmat.matrix.M32;
						dir2.Z = refmat.matrix.M33;
					}
				}
			}


			if( ( dir != Vector3.Zero ) && ( dir2 != Vector3.Zero ) )
			{
				var fwd = dir;
				var n = dir2;
				// Re-orthogonalizes the frame: the second row is perpendicular to both inputs, and
				// the third row is recomputed to be perpendicular to the first row, which is kept
				// as given.
				var up = Vector3.Cross( n, fwd );
				n = Vector3.Cross( fwd, up );


				fwd = My3DUtil.NormalizeVector3( fwd );
				up = My3DUtil.NormalizeVector3( up );
				n = My3DUtil.NormalizeVector3( n );

				// Any zero axis means parallel or zero inputs, so no frame can be built and null
				// is returned.
				if( ( fwd != Vector3.Zero ) && ( up != Vector3.Zero ) && ( n != Vector3.Zero ) )
				{
					var mat = Matrix.Translation( vp );
					mat.M11 = fwd.X;
					mat.M12 = fwd.Y;
					mat.M13 = fwd.Z;


					mat.M21 = up.X;
					mat.M22 = up.Y;
					mat.M23 = up.Z;

					mat.M31 = n.X;
					mat.M32 = n.Y;
					mat.M33 = n.Z;

					return new ReferenceMatrix( mat );
				}
			}
			return null;
		}



		/// <summary>
		/// curve normal (third row of the orientation matrix) at the given position.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> curve normal, or null when no orientation matrix is available</returns>
		public ReferenceVector3 GetCurveNormal( int curveIndex, float lengthFromCurveStartPoint )
		{
			// Uses the position-based orientation without cusp or scale options, so only the twist
			// carried by the point matrices affects the normal.
			var refMat = GetOrientationMatrix( curveIndex, lengthFromCurveStartPoint );

			if( refMat != null )
			{
				var n = Vector3.Zero;
				n.X = refMat.matrix.M31;
				n.Y = refMat.matrix.M32;
				n.Z = refMat.matrix.M33;
				return new ReferenceVector3( n );
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// curve direction (first row of the orientation matrix) at the given position.
		/// </summary>
		/// <param name="lengthFromCurveStartPoint"> [0, 1]</param>
		/// <param name="curveIndex"> 0 = relative curve position </param>
		/// <returns> curve direction, or null when no orientation matrix is available</returns>
		public ReferenceVector3 GetCurveDirection( int curveIndex, float lengthFromCurveStartPoint )
		{
			// Uses the same lookup as GetCurveNormal, taking the first row instead of the third.
			var refMat = GetOrientationMatrix( curveIndex, lengthFromCurveStartPoint );

			if( refMat != null )
			{
				var n = Vector3.Zero;
				n.X = refMat.matrix.M11;
				n.Y = refMat.matrix.M12;
				n.Z = refMat.matrix.M13;
				return new ReferenceVector3( n );
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// points, directions, corner matrices and miter scales of the curve treated as a line list.
		/// </summary>
		public void GetLineListCurvePointMatrixInfos( int curveIndex, out Vector3[] curvPts, out Vector3[] curvPtDirs, out ReferenceMatrix[] refCurvePtMats, out ReferenceFloat[] refScales )
		{
			var c = GetCurve( curveIndex );
			// The arrays always match the point count; with fewer than two points every entry
			// stays zero or null, including the scales.
			curvPts = new Vector3[c.points.Count];
			curvPtDirs = new Vector3[c.points.Count];
			refCurvePtMats = new ReferenceMatrix[c.points.Count];
			refScales = new ReferenceFloat[c.points.Count];

			if( c.points.Count > 1 )
			{
				ReferenceVector3 refPrevDir = null;
				for( var i = 0; i < c.points.Count; i++ )
				{
					// Positions for all points are fetched first because each direction needs both
					// neighbours.
					GetPointInfo( curveIndex, i, out curvPts[i] );
				}

				for( var i = 0; i < c.points.Count; i++ )
				{
					refScales[i] = new ReferenceFloat( 1.0f );

					var dir = Vector3.Zero;
					if( ( i == 0 ) && ( !c.isEnclosed ) )
					{
						// The ends of an open curve have no corner: their direction is the chord
						// to the single neighbour, and their frame is filled in by the passes
						// below.
						dir = curvPts[1] - curvPts[0];
					}
					else if( ( i == ( c.points.Count - 1 ) ) && ( !c.isEnclosed ) )
					{
						dir = curvPts[c.points.Count - 1] - curvPts[c.points.Count - 2];
					}
					else
					{
						var vCur = curvPts[i];
						var vPrev = curvPts[( ( c.points.Count + i ) - 1 ) % c.points.Count];
						var vNext = curvPts[( i + 1 ) % c.points.Count];

						var vCur2Prev = vCur - vPrev;
						var vNext2Cur = vNext - vCur;

						vCur2Prev = My3DUtil.NormalizeVector3( vCur2Prev );
						vNext2Cur = My3DUtil.NormalizeVector3( vNext2Cur );

						// The sum of the unit incoming and outgoing vectors bisects the corner; a
						// full reversal sums to zero and leaves this point without a frame.
						dir = My3DUtil.NormalizeVector3( vCur2Prev + vNext2Cur );
						if( dir != Vector3.Zero )
						{
							// The cross of the incoming and outgoing vectors is the corner's
							// turning axis; collinear neighbours give zero and leave the point
							// without a frame.
							var prevChangeUp = My3DUtil.NormalizeVector3( Vector3.Cross( vCur2Prev, vNext2Cur ) );

							if( prevChangeUp != Vector3.Zero )
							{
								// The axis is flipped to agree in sign with the previous corner's
								// axis, so consecutive corners keep the same up side even when the
								// curve turns the other way.
								if( ( refPrevDir != null ) && ( Vector3.Dot( prevChangeUp, refPrevDir.v ) < 0 ) )
								{
									prevChangeUp = -prevChangeUp;
								}

								var left = Vector3.Cross( dir, prevChangeUp );
								var mat = Matrix.Translation( vCur );
								mat.M11 = dir.X;
								mat.M12 = dir.Y;
								mat.M13 = dir.Z;

								mat.M21 = prevChangeUp.X;
								mat.M22 = prevChangeUp.Y;
								mat.M23 = prevChangeUp.Z;

								mat.M31 = left.X;
								mat.M32 = left.Y;
								mat.M33 = left.Z;
								refCurvePtMats[i] = new ReferenceMatrix( mat );

								var angle = My3DUtil.GetAngleBetweenTwoVectors( vCur2Prev, vNext2Cur, prevChangeUp );
								// Miter scale 1/cos(half the turn): a 90° turn gives about 1.414
								// and a straight run gives 1; infinite or NaN results fall back to
								// 1, and the result is capped at 100.
								var scale = 1.0f / ( float )Math.Cos( ( 0.5f * angle ) );
								if( Single.IsInfinity( scale ) || Single.IsNaN( scale ) )
								{
									scale = 1.0f;
								}
								scale = Math.Min( 100.0f, scale );
								refScales[i] = new ReferenceFloat( scale );
								// Only corners that received a frame update the reference axis.
								refPrevDir = new ReferenceVector3( prevChangeUp );
							}
						}
					}

					curvPtDirs[i] = My3DUtil.NormalizeVector3( dir );
				}

				// Forward pass: a point without a frame borrows the second row of the previous
				// point's frame and re-orthonormalizes it against its own direction. Frames filled
				// here seed the next point, so straight runs chain from the last corner.
				for( var i = 0; i < c.points.Count; i++ )
				{
					if( refCurvePtMats[i] == null )
					{
						// The first point of an open curve has no previous point; on an enclosed
						// curve it looks at the last point.
						if( ( i > 0 ) || c.isEnclosed )
						{
							var prevIdx = ( ( c.points.Count + i ) - 1 ) % c.points.Count;

							if( refCurvePtMats[prevIdx] != null )
							{
								var dir = curvPtDirs[i];
								var up = new Vector3( refCurvePtMats[prevIdx].matrix.M21, refCurvePtMats[prevIdx].matrix.M22, refCurvePtMats[prevIdx].matrix.M23 );

								var left = My3DUtil.NormalizeVector3( Vector3.Cross( dir, up ) );

								up = My3DUtil.NormalizeVector3( Vector3.Cross( left, dir ) );

								if( ( dir != Vector3.Zero ) && ( up != Vector3.Zero ) && ( left != Vector3.Zero ) )
								{
									refCurvePtMats[i] = new ReferenceMatrix( Matrix.Identity );
									refCurvePtMats[i].matrix.M11 = dir.X;
									refCurvePtMats[i].matrix.M12 = dir.Y;
									refCurvePtMats[i].matrix.M13 = dir.Z;

									refCurvePtMats[i].matrix.M21 = up.X;
									refCurvePtMats[i].matrix.M22 = up.Y;
									refCurvePtMats[i].matrix.M23 = up.Z;

									refCurvePtMats[i].matrix.M31 = left.X;
									refCurvePtMats[i].matrix.M32 = left.Y;
									refCurvePtMats[i].matrix.M33 = left.Z;

									refCurvePtMats[i].matrix.M41 = curvPts[i].X;
									refCurvePtMats[i].matrix.M42 = curvPts[i].Y;
									refCurvePtMats[i].matrix.M43 = curvPts[i].Z;
								}
							}
						}
					}
				}

				// The backward pass fills what the forward pass could not, such as the start of an
				// open curve, from the next point's frame. If no point has a corner frame, as when
				// all points lie on one straight line, every matrix stays null.
				for( var i = c.points.Count - 1; i > -1; i-- )
				{
					if( refCurvePtMats[i] == null )
					{
						if( ( i < ( c.points.Count - 1 ) ) || c.isEnclosed )
						{
							var nextIdx = ( i + 1 ) % c.points.Count;

							if( refCurvePtMats[nextIdx] != null )
							{
								var dir = curvPtDirs[i];
								var up = new Vector3( refCurvePtMats[nextIdx].matrix.M21, refCurvePtMats[nextIdx].matrix.M22, refCurvePtMats[nextIdx].matrix.M23 );

								var left = My3DUtil.NormalizeVector3( Vector3.Cross( dir, up ) );

								up = My3DUtil.NormalizeVector3( Vector3.Cross( left, dir ) );

								if( ( dir != Vector3.Zero ) && ( up != Vector3.Zero ) && ( left != Vector3.Zero ) )
								{
									refCurvePtMats[i] = new ReferenceMatrix( Matrix.Identity );
									refCurvePtMats[i].matrix.M11 = dir.X;
									refCurvePtMats[i].matrix.M12 = dir.Y;
									refCurvePtMats[i].matrix.M13 = dir.Z;

									refCurvePtMats[i].matrix.M21 = up.X;
									refCurvePtMats[i].matrix.M22 = up.Y;
									refCurvePtMats[i].matrix.M23 = up.Z;

									refCurvePtMats[i].matrix.M31 = left.X;
									refCurvePtMats[i].matrix.M32 = left.Y;
									refCurvePtMats[i].matrix.M33 = left.Z;

									refCurvePtMats[i].matrix.M41 = curvPts[i].X;
									refCurvePtMats[i].matrix.M42 = curvPts[i].Y;
									refCurvePtMats[i].matrix.M43 = curvPts[i].Z;
								}
							}
						}
					}
				}
			}
		}
	}
}
