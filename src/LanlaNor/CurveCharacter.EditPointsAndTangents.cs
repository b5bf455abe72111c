/*
 * Edits the control points of a CurveCharacter's cubic curves: inserting a point on a segment,
 * opening or closing a loop, moving, scaling or rotating chosen points, setting tangents, and
 * recomputing tangents so the curve stays smooth. Positions and tangents are kept in the curve's
 * own space, so world-space input is first mapped back through the inverse of a frame matrix,
 * taken from the root's first child when there is one and from the root otherwise. After changing
 * points, most edits either rebuild all tangents and segments or only refresh neighbouring
 * tangents or segment lengths. The full rebuild runs when the character is not in modeling and the
 * curve action has isCurveAutoNatralizing set. Tangents come either from repeated neighbour sweeps
 * or from one linear solve through SortMatrix.
 */
namespace LanlaNor {
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using SlimDX;
	using SlimDX.Direct3D9;

	public partial class CurveCharacter : Character, ICurveHolder {
		#region Edit Operations
		/// <summary>
		/// Inserts a point at a normalized position strictly between 0 and 1 along the curve, and
		/// returns its index through newPointIndex. The function returns false, leaving
		/// newPointIndex at -1, for a null character, a position at or beyond either end, or a
		/// segment index that GetPoint reports out of range.
		/// </summary>
		public static bool InsertPoint(CurveCharacter curveCharacter, int curveIndex, float lengthFromCurveStartPoint, out int newPointIndex) {
			newPointIndex = -1;

			if (curveCharacter != null) {
				Curve curve = curveCharacter.GetCurve(curveIndex);

				if (0.0f < lengthFromCurveStartPoint && lengthFromCurveStartPoint < 1.0f) {
					// The position and tangent from GetPoint are in this frame's combined space
					// and are brought back to curve space with the inverted matrix below.
					FrameDerived frameDerived = curveCharacter.frameRoot.FirstChild != null ? curveCharacter.frameRoot.FirstChild as FrameDerived : curveCharacter.frameRoot;
					Matrix matrix = frameDerived.CombinedTransformationMatrix;

					// now calculate point original position
					Vector3 vPosition, vTangent;
					int curveSegmentIndex;
					curveCharacter.GetPoint(curveIndex, lengthFromCurveStartPoint, true, out vPosition, out vTangent, out curveSegmentIndex);
					if (curveSegmentIndex > -1 && curveSegmentIndex < curve.segments.Count) {
						int prevPointIndex = curveSegmentIndex;
						int nextPointIndex = curveSegmentIndex + 1;
						CubicPoint prevPt = (CubicPoint)curve.points[prevPointIndex];
						// On the last segment of a closed curve the next point wraps to point 0.
						CubicPoint nextPt = nextPointIndex > curve.points.Count - 1 ? (CubicPoint)curve.points[0] : (CubicPoint)curve.points[nextPointIndex];
						Vector3 vOgPosition = Vector3.TransformCoordinate(vPosition, Matrix.Invert(matrix));
						Vector3 vOgTangent = Vector3.TransformNormal(vTangent, Matrix.Invert(matrix));

						float segLength = (prevPt.vPos - nextPt.vPos).Length();
						if (segLength > 0.0f) {
							float lengthFromPrevPt = (vOgPosition - prevPt.vPos).Length();
							float lengthFromNextPt = (vOgPosition - nextPt.vPos).Length();

							// A point closer than 1% of the chord to either end is pushed onto the
							// straight chord at 1% or 99%. Example: with a chord of 10 and the
							// point 0.05 from prev, the ratio is 0.005, so the point moves to prev
							// plus 0.1 along the chord.
							if ((lengthFromPrevPt / segLength) < 0.01f) {
								vOgPosition = prevPt.vPos + 0.01f * (nextPt.vPos - prevPt.vPos);
							} else if ((lengthFromNextPt / segLength) < 0.01f) {
								vOgPosition = prevPt.vPos + 0.99f * (nextPt.vPos - prevPt.vPos);
							}
						}

						// add new point here
						if (prevPointIndex > curve.points.Count - 2 && curve.isEnclosed) {
							curve.points.Add(new CubicPoint(vOgPosition, vOgTangent, vOgTangent));
							// The full rebuild recomputes every tangent. The other branch only
							// naturalizes the new point and its two neighbours and then rebuilds
							// the segments, so the segment list includes the new point.
							if (curveCharacter.isInModeling == false && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing == true) {
								ComputeDataFromAllPoints(curveCharacter, curveIndex);
							} else {
								NaturalizePointAndAdjacentPoints(curveCharacter, curveIndex, curve.points.Count - 1);
								SetupCurveSegment(curveCharacter, curveIndex);
							}
							NaturalizeOnePointTangentFromNeighbourPoints(curveCharacter, curveIndex, (curve.points.Count - 1));
							ComputeObjectRadius(curveCharacter, curveIndex);
							newPointIndex = curve.points.Count - 1;
							return true;
						} else {
							curve.points.Insert(nextPointIndex, new CubicPoint(vOgPosition, vOgTangent, vOgTangent));
							if (curveCharacter.isInModeling == false && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing == true) {
								ComputeDataFromAllPoints(curveCharacter, curveIndex);
							} else {
								NaturalizePointAndAdjacentPoints(curveCharacter, curveIndex, nextPointIndex);
								SetupCurveSegment(curveCharacter, curveIndex);
							}
							NaturalizeOnePointTangentFromNeighbourPoints(curveCharacter, curveIndex, nextPointIndex);
							ComputeObjectRadius(curveCharacter, curveIndex);
							newPointIndex = nextPointIndex;
							return true;
						}

					}
				}
			}

			return false;
		}

		/// <summary>
		/// Breaks a closed curve at the segment that leaves point index. The list is rotated so
		/// that point index+1 comes first and index comes last. Example: with 5 points and index 2
		/// the order becomes 3,4,0,1,2. With index 4 it wraps to 0, so the order stays the same and
		/// only the closing segment is dropped. The function returns false for an open curve or an
		/// index that is out of range.
		/// </summary>
		public static bool OpenCurveAt(CurveCharacter curveCharacter, int curveIndex, int index) {
			if (curveCharacter != null) {
				Curve curve = curveCharacter.GetCurve(curveIndex);

				if (curve.isEnclosed && -1 < index && index < curve.points.Count) {
					curve.isEnclosed = false;
					ArrayList points = new ArrayList();
					index++;
					if (index > (curve.points.Count - 1)) {
						index = 0;
					}
					for (int i = index; i < curve.points.Count; i++) {
						points.Add(curve.points[i]);
					}
					for (int i = 0; i < index; i++) {
						points.Add(curve.points[i]);
					}
					// curve.points is replaced by a new list, so code that still holds the old
					// list does not see the new order.
					curve.points = points;

					if (curveCharacter.isInModeling == false && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing == true) {
						ComputeDataFromAllPoints(curveCharacter, curveIndex);
					} else {
						SetupCurveSegment(curveCharacter, curveIndex);
					}
					ComputeObjectRadius(curveCharacter, curveIndex);

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Scales the listed points about the frame given by scaleMatrix. Indices that are out of
		/// range are skipped. The output list names each index that is processed, in input order.
		/// </summary>
		public static void ScalePoints(CurveCharacter curveCharacter, int curveIndex, int[] pointIndices, Vector3 vScale, Matrix scaleMatrix, bool natralizing, out ArrayList modifiedPointsIndexes) {
			modifiedPointsIndexes = null;

			if (curveCharacter != null && pointIndices != null && pointIndices.Length != 0) {
				FrameDerived frameDerived = curveCharacter.frameRoot.FirstChild != null ? curveCharacter.frameRoot.FirstChild as FrameDerived : curveCharacter.frameRoot;
				Matrix matrix = frameDerived.CombinedTransformationMatrix;

				Curve curve = curveCharacter.GetCurve(curveIndex);
				if (curve != null && curve.points.Count > 0) {
					modifiedPointsIndexes = new ArrayList();
					for (int pi = 0; pi < pointIndices.Length; pi++) {
						int pointIndex = pointIndices[pi];
						if (curve.points.Count > pointIndex && pointIndex > -1) {
							CubicPoint pt = (CubicPoint)curve.points[pointIndex];
							Matrix scaleOnlyMatrix = Matrix.Scaling(vScale);
							Vector3 vPos = pt.vPos;
							// With SlimDX row vectors the product applies from left to right. It
							// goes from curve space to frame space, then into scaleMatrix's local
							// space, applies the scale there, and then reverses both steps. So the
							// scale acts along scaleMatrix's axes about its origin.
							vPos = Vector3.TransformCoordinate(vPos, matrix * (Matrix.Invert(scaleMatrix)) * scaleOnlyMatrix * scaleMatrix * Matrix.Invert(matrix));
							pt.vPos = vPos;
							if (natralizing) {
								NaturalizeOnePointTangentFromNeighbourPoints(curveCharacter, curveIndex, pointIndex);
							}
							modifiedPointsIndexes.Add(pointIndex);
							// This recompute runs once for each processed point, not once after
							// the loop.
							if (curveCharacter.isInModeling == false && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing == true) {
								ComputeDataFromAllPoints(curveCharacter, curveIndex);
							} else {
								ComputeSegmentLength(curveCharacter, curveIndex);
							}
						}
					}
					ComputeObjectRadius(curveCharacter, curveIndex);
				}
			}
		}

		/// <summary>
		/// Wraps a single index in an array for MovePoints.
		/// </summary>
		public static void MovePoint(CurveCharacter curveCharacter, int curveIndex, int index, Vector3 vMove, bool natralizing, out ArrayList modifiedPointsIndexes) {
			MovePoints(curveCharacter, curveIndex, new int[] { index }, vMove, natralizing, out modifiedPointsIndexes);
		}

		/// <summary>
		/// Shifts the listed points by vMove, given in frame space. Indices that are out of range
		/// are skipped. An index listed twice is moved twice and reported twice.
		/// </summary>
		public static void MovePoints(CurveCharacter curveCharacter, int curveIndex, int[] pointIndices, Vector3 vMove, bool natralizing, out ArrayList modifiedPointsIndexes) {
			modifiedPointsIndexes = null;

			if (curveCharacter != null && pointIndices != null && pointIndices.Length != 0) {
				FrameDerived frameDerived = curveCharacter.frameRoot.FirstChild != null ? curveCharacter.frameRoot.FirstChild as FrameDerived : curveCharacter.frameRoot;
				Matrix matrix = frameDerived.CombinedTransformationMatrix;

				Curve curve = curveCharacter.GetCurve(curveIndex);
				if (curve != null && curve.points.Count > 0) {
					modifiedPointsIndexes = new ArrayList();
					for (int pi = 0; pi < pointIndices.Length; pi++) {
						int pointIndex = pointIndices[pi];
						if (curve.points.Count > pointIndex && pointIndex > -1) {
							CubicPoint pt = (CubicPoint)curve.points[pointIndex];
							// TransformNormal ignores the translation part of the inverted frame
							// matrix, so only the direction and scale of the move are converted
							// into curve space.
							pt.vPos += Vector3.TransformNormal(vMove, Matrix.Invert(matrix));
							if (natralizing) {
								NaturalizeOnePointTangentFromNeighbourPoints(curveCharacter, curveIndex, pointIndex);
							}
							modifiedPointsIndexes.Add(pointIndex);
							if (curveCharacter.isInModeling == false && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing == true) {
								ComputeDataFromAllPoints(curveCharacter, curveIndex);
							} else {
								ComputeSegmentLength(curveCharacter, curveIndex);
							}
						}
					}
					ComputeObjectRadius(curveCharacter, curveIndex);
				}
			}
		}

		/// <summary>
		/// Rotates the listed points by angle about the X, Y or Z axis (axisIndex 0, 1 or 2) of
		/// rotateMatrix's local frame. This edit does not naturalize tangents and does not
		/// recompute the object radius.
		/// </summary>
		public static void RotatePoints(CurveCharacter curveCharacter, int curveIndex, int[] pointIndices, float angle, int axisIndex, Matrix rotateMatrix) {
			if (curveCharacter != null && pointIndices != null && pointIndices.Length != 0) {
				FrameDerived frameDerived = curveCharacter.frameRoot.FirstChild != null ? curveCharacter.frameRoot.FirstChild as FrameDerived : curveCharacter.frameRoot;
				Matrix frameRootMatrix = frameDerived.CombinedTransformationMatrix;

				Matrix newMatrix = rotateMatrix;
				// For any other axisIndex, newMatrix stays equal to rotateMatrix, so the product
				// below reduces to identity and the points are left unmoved.
				switch (axisIndex) {
					case 0: newMatrix = Matrix.RotationX(angle) * rotateMatrix; break;
					case 1: newMatrix = Matrix.RotationY(angle) * rotateMatrix; break;
					case 2: newMatrix = Matrix.RotationZ(angle) * rotateMatrix; break;
				}

				// The rotation is conjugated the same way as in ScalePoints: from curve space to
				// frame space, into rotateMatrix's space, rotated, and then back again.
				Matrix matrix = frameRootMatrix * (Matrix.Invert(rotateMatrix)) * newMatrix * Matrix.Invert(frameRootMatrix);

				Curve curve = curveCharacter.GetCurve(curveIndex);
				if (curve != null && curve.points.Count > 0) {
					for (int pi = 0; pi < pointIndices.Length; pi++) {
						int pointIndex = pointIndices[pi];
						if (curve.points.Count > pointIndex && pointIndex > -1) {
							CubicPoint pt = (CubicPoint)curve.points[pointIndex];
							Vector3 vPos = pt.vPos;
							vPos = Vector3.TransformCoordinate(vPos, matrix);
							pt.vPos = vPos;
							if (curveCharacter.isInModeling == false && curveCharacter.GetCurveAction(curveIndex) != null && curveCharacter.GetCurveAction(curveIndex).isCurveAutoNatralizing == true) {
								ComputeDataFromAllPoints(curveCharacter, curveIndex);
							} else {
								ComputeSegmentLength(curveCharacter, curveIndex);
							}
						}
					}
				}
			}
		}

		public static bool UpdateTangent(CurveCharacter curveCharacter, int curveIndex, int pointIndex, bool userData, Vector3 inTangent, Vector3 outTangent, ReferenceVector3 inTangentDt, ReferenceVector3 outTangentDt) {
			return UpdateTangent(curveCharacter, curveIndex, pointIndex, userData, inTangent, outTangent, inTangentDt, outTangentDt, true);
		}

		/// <summary>
		/// Sets a point's in and out tangents through Curve.UpdateTangent. When isWorldSpaceIn is
		/// true, the tangents are first converted into curve space as directions.
		/// </summary>
		public static bool UpdateTangent(CurveCharacter curveCharacter, int curveIndex, int pointIndex, bool userData, Vector3 inTangent, Vector3 outTangent, ReferenceVector3 inTangentDt, ReferenceVector3 outTangentDt, bool isWorldSpaceIn) {
			if (curveCharacter != null) {
				Curve curve = curveCharacter.GetCurve(curveIndex);
				if (isWorldSpaceIn) {
					Matrix matrix = Matrix.Invert(curveCharacter.GetCurveHoldingMatrix());
					inTangent = Vector3.TransformNormal(inTangent, matrix);
					outTangent = Vector3.TransformNormal(outTangent, matrix);
					// The Dt reference vectors are converted in place, so the caller's objects
					// come back holding curve-space values.
					if (inTangentDt != null) {
						inTangentDt.v = Vector3.TransformNormal(inTangentDt.v, matrix);
					}
					if (outTangentDt != null) {
						outTangentDt.v = Vector3.TransformNormal(outTangentDt.v, matrix);
					}
				}

				return curve.UpdateTangent(pointIndex, userData, inTangent, outTangent, inTangentDt, outTangentDt, curveCharacter.lineList);
			}

			return false;
		}

		/// <summary>
		/// Sets the tangents after a point has been appended, then adds the segment from the
		/// previous point to the new one and refreshes the segment lengths. With three or more
		/// points it uses the last three points and reports their indices. With two points it uses
		/// the chord between them. With one point it only reports index 0.
		/// </summary>
		private static void CalculateTangetsForNewPoint(CurveCharacter curveCharacter, int curveIndex, out ArrayList modifiedPointsIndexes) {
			modifiedPointsIndexes = null;
			Curve curve = curveCharacter.GetCurve(curveIndex);
			if (curve.points.Count > 1) {
				if (curve.points.Count > 2) {
					CubicPoint pt0 = (CubicPoint)curve.points[curve.points.Count - 3];
					CubicPoint pt1 = (CubicPoint)curve.points[curve.points.Count - 2];
					CubicPoint pt2 = (CubicPoint)curve.points[curve.points.Count - 1];
					// T1 is three times the last chord. T0 is three times the span from pt0 to pt2
					// minus pt0's out tangent. The new point gets (4·T1 − T0)/7, and pt1's tangent
					// is then derived from T1 and pt2's in tangent as it stands after that
					// assignment.
					Vector3 T1 = 3.0f * (pt2.vPos - pt1.vPos);
					Vector3 T0 = 3.0f * (pt2.vPos - pt0.vPos) - pt0.outTangent;
					pt2.Tangent = (4.0f * T1 - T0) * (1.0f / 7.0f);
					pt1.Tangent = T1 - 2.0f * pt2.inTangent;

					modifiedPointsIndexes = new ArrayList();
					modifiedPointsIndexes.Add(curve.points.Count - 3);
					modifiedPointsIndexes.Add(curve.points.Count - 2);
					modifiedPointsIndexes.Add(curve.points.Count - 1);

					// Four rounds alternating between the last point and the one before it let
					// each correction feed into the other.
					for (int i = 0; i < 4; i++) {
						NaturalizeWithOwnMethod(curve, curve.points.Count - 1);
						NaturalizeWithOwnMethod(curve, curve.points.Count - 2);
					}
				} else {
					CubicPoint pt0 = (CubicPoint)curve.points[0];
					CubicPoint pt1 = (CubicPoint)curve.points[1];
					// Both points are set from the chord: pt0's tangent is the chord, and pt1 then
					// takes pt0's out tangent as its own tangent.
					pt0.Tangent = pt1.vPos - pt0.vPos;
					pt1.Tangent = pt0.outTangent;

					modifiedPointsIndexes = new ArrayList();
					modifiedPointsIndexes.Add(0);
					modifiedPointsIndexes.Add(1);
				}

				if (curve.points.Count >= 2) {
					// Aligns the second-to-last point on both sides, with no incoming side when
					// only two points exist. The next call aligns the incoming side of the last
					// point.
					AlignTangentToBiTangent(curve.points.Count == 2 ? null : (CubicPoint)curve.points[curve.points.Count - 3], (CubicPoint)curve.points[curve.points.Count - 2], (CubicPoint)curve.points[curve.points.Count - 1]);
				}
				AlignTangentToBiTangent((CubicPoint)curve.points[curve.points.Count - 2], (CubicPoint)curve.points[curve.points.Count - 1], (CubicPoint)null);

				curve.AddSegment(new CubicCurveSegment((CubicPoint)curve.points[curve.points.Count - 2], (CubicPoint)curve.points[curve.points.Count - 1]), curveCharacter.lineList);
				ComputeSegmentLength(curveCharacter, curveIndex);
			} else {
				if (curve.points.Count > 0) {
					modifiedPointsIndexes = new ArrayList();
					modifiedPointsIndexes.Add(0);
				}
			}
		}
		private static void AlignTangentToBiTangent(CubicPoint pt0, CubicPoint pt1, CubicPoint pt2) {
			AlignTangentToBiTangent(pt0, pt1, pt2, -1);
		}

		/// <summary>
		/// Turns pt1's in tangent (when pt0 is given) and its out tangent (when pt2 is given) so
		/// that each lies perpendicular to the matching bi-tangent, keeping the tangent's length.
		/// Nothing changes when the point has no bi-tangent on that side, when the curvature normal
		/// is zero, or when the tangent is already within the snap angle of perpendicular.
		/// </summary>
		private static void AlignTangentToBiTangent(CubicPoint pt0, CubicPoint pt1, CubicPoint pt2, int ptIndex) {
			if (pt0 != null) {
				// This is the second derivative at the end of the Hermite segment from pt0 to pt1.
				// Crossing it with the in tangent gives the normal of the segment's bending plane
				// at pt1.
				ReferenceVector3 vCNormal = new ReferenceVector3(6 * pt0.vPos - 6 * pt1.vPos + 2 * pt0.outTangent + 4 * pt1.inTangent);
				vCNormal.v = Vector3.Cross(vCNormal.v, pt1.inTangent);
				if (vCNormal.v == Vector3.Zero || (pt0.outTangent == Vector3.Zero && pt1.inTangent == Vector3.Zero)) {
					vCNormal = null;
				}
				if (pt1.inBiTangent != null && vCNormal != null) {
					Vector3 vC = vCNormal.v;
					if (Vector3.Dot(vC, pt1.inBiTangent.v) < 0.0f) {
						// The normal is flipped to face the bi-tangent, so newAngle measures the
						// smaller angle between the two.
						vC = -vC;
					}
					float newAngle = My3DUtil.GetAngleBetweenTwoVectors(pt1.inBiTangent.v, vC);
					if (Math.Abs(Geometry.DegreeToRadian(90.0f) - My3DUtil.GetAngleBetweenTwoVectors(pt1.inBiTangent.v, pt1.inTangent)) > My3DUtil.snapRangeAngleRadian && newAngle > My3DUtil.snapRangeAngleRadian) {
						// calculates new bi-tangent
						Vector3 vBi = My3DUtil.NormalizeVector3(Vector3.Cross(vCNormal.v, pt1.inBiTangent.v));
						if (Vector3.Dot(vBi, pt1.inTangent) < 0.0f) {
							vBi = -vBi;
						}
						pt1.inTangent = pt1.inTangent.Length() * vBi;
					}
				}
			}

			if (pt2 != null) {
				// This is the second derivative at the start of the segment from pt1 to pt2, used
				// the same way for the out tangent.
				ReferenceVector3 vCNormal = new ReferenceVector3(-6 * pt1.vPos + 6 * pt2.vPos - 4 * pt1.outTangent - 2 * pt2.inTangent);
				vCNormal.v = Vector3.Cross(vCNormal.v, pt1.outTangent);
				if (vCNormal.v == Vector3.Zero || (pt1.outTangent == Vector3.Zero && pt2.inTangent == Vector3.Zero)) {
					vCNormal = null;
				}
				if (pt1.outBiTangent != null && vCNormal != null) {
					Vector3 vC = vCNormal.v;
					if (Vector3.Dot(vC, pt1.outBiTangent.v) < 0.0f) {
						vC = -vC;
					}
					float newAngle = My3DUtil.GetAngleBetweenTwoVectors(pt1.outBiTangent.v, vC);
					if (Math.Abs(Geometry.DegreeToRadian(90.0f) - My3DUtil.GetAngleBetweenTwoVectors(pt1.outBiTangent.v, pt1.outTangent)) > My3DUtil.snapRangeAngleRadian && newAngle > My3DUtil.snapRangeAngleRadian) {
						Vector3 vBi = My3DUtil.NormalizeVector3(Vector3.Cross(vCNormal.v, pt1.outBiTangent.v));
						if (Vector3.Dot(vBi, pt1.outTangent) < 0.0f) {
							vBi = -vBi;
						}
						pt1.outTangent = pt1.outTangent.Length() * vBi;
					}
				}
			}
		}

		/// <summary>
		/// Replaces every point and segment with points built from plain positions, then derives
		/// the tangents, segments and radius from them.
		/// </summary>
		public static void InitializeCurveFromPoints_NotUsed(CurveCharacter curveCharacter, int curveIndex, ArrayList vPts) {
			Curve curve = curveCharacter.GetCurve(curveIndex);

			// set points
			curve.points.Clear();
			curve.segments.Clear();
			foreach (Vector3 vPt in vPts) {
				curve.points.Add(new CubicPoint(vPt));
			}
			ComputeDataFromAllPoints(curveCharacter, curveIndex);
			ComputeObjectRadius(curveCharacter, curveIndex);
		}

		public static void ComputeDataFromAllPoints(CurveCharacter curveCharacter, int curveIndex) {
			ComputeDataFromAllPoints(curveCharacter.GetCurve(curveIndex), curveCharacter.lineList);
		}

		/// <summary>
		/// Segments are always cleared. A curve with fewer than two points is left without
		/// segments, and its tangents are not touched.
		/// </summary>
		public static void ComputeDataFromAllPoints(Curve curve, bool lineList) {
			curve.segments.Clear();
			if (curve.points.Count > 1) {
				CalculateTangentsFromAllPoints(curve, lineList);
				SetupCurveSegment(curve, lineList);
			}
		}

		/// <summary>
		/// Re-naturalizes a point and its neighbours, wrapping the indices on a closed curve. On an
		/// open curve, a neighbour before 0 or past the end is left out. The passes repeat while
		/// any NaturalizeAtPoint call reports a change, up to 12 passes, because the counter must
		/// exceed 10 before the loop stops.
		/// </summary>
		public static void NaturalizePointAndAdjacentPoints(CurveCharacter curveCh, int curveIndex, int pointIndex) {
			Curve curve = curveCh.GetCurve(curveIndex);
			int previousIndex = pointIndex - 1;
			if (curve.isEnclosed) {
				previousIndex = (curve.points.Count + previousIndex) % curve.points.Count;
			}
			int nextIndex = pointIndex + 1;
			if (curve.isEnclosed) {
				nextIndex = nextIndex % curve.points.Count;
			}

			ArrayList indices = new ArrayList();
			if (previousIndex > -1 && previousIndex < curve.points.Count) {
				indices.Add(previousIndex);
			}
			indices.Add(pointIndex);
			if (nextIndex > -1 && nextIndex < curve.points.Count) {
				indices.Add(nextIndex);
			}

			int numNaturalizeChecks = 0;
			while (true) {
				bool naturalized = false;
				foreach (int index in indices) {
					if (NaturalizeAtPoint(curveCh, curveIndex, index) == true) {
						naturalized = true;
					}
				}

				if (naturalized == false || numNaturalizeChecks > 10) {
					break;
				}

				numNaturalizeChecks++;
			}
		}

		public static void SetupCurveSegment(CurveCharacter curveCharacter, int curveIndex) {
			SetupCurveSegment(curveCharacter.GetCurve(curveIndex), curveCharacter.lineList);
		}

		/// <summary>
		/// Rebuilds the segments first and then computes their lengths, in that order.
		/// </summary>
		public static void SetupCurveSegment(Curve curve, bool lineList) {
			curve.SetupSegments(lineList);
			curve.ComputeSegmentLength(lineList);
		}

		private static void CalculateTangentsFromAllPoints(CurveCharacter curveCharacter, int curveIndex) {
			CalculateTangentsFromAllPoints(curveCharacter.GetCurve(curveIndex), curveCharacter.lineList);
		}

		/// <summary>
		/// Runs four full sweeps in index order over every point, so that tangent changes can
		/// spread along the curve.
		/// </summary>
		private static void CalculateTangentsFromAllPoints(Curve curve, bool lineList) {
			if (curve.points.Count > 1) {
				int pointCorrection = 4;
				for (int p = 0; p < pointCorrection; p++) {
					for (int i = 0; i < curve.points.Count; i++) {
						NaturalizeOnePointTangentFromNeighbourPoints(curve, i, lineList);
					}
				}
			}
		}

		private static void CalculateTangentsFromAllPointsOnePass(CurveCharacter curveCharacter, int curveIndex) {
			CalculateTangentsFromAllPointsOnePass(curveCharacter.GetCurve(curveIndex));
		}

		/// <summary>
		/// Solves for all tangents at once as a linear system, with one row per point. Interior
		/// rows have the form T(i−1) + 4·T(i) + T(i+1) = 3·(P(i+1) − P(i−1)). Open ends use 2·T0 +
		/// T1 and T(n−2) + 2·T(n−1).
		/// </summary>
		public static void CalculateTangentsFromAllPointsOnePass(Curve curve) {
			ArrayList points = curve.points;

			double[,] a = new double[points.Count, points.Count];

			double[,] b = new double[points.Count, 3];

			for (int i = 0; i < points.Count; i++) {
				for (int j = 0; j < points.Count; j++) {
					a[i, j] = 0;
				}

				if (i == 0) {
					// On a closed curve with more than two points, row 0 holds the equation
					// centred on the last point. That is T(n−2) + 4·T(n−1) + T0 = 3·(P0 − P(n−2)).
					// The last row holds the equation centred on point 0, so both diagonal entries
					// of these rows are 1.
					if (curve.isEnclosed && curve.points.Count > 2) {
						a[i, 0] = 1;
						a[i, points.Count - 2] = 1;
						a[i, points.Count - 1] = 4;
					} else {
						a[i, 0] = 2;
						a[i, 1] = 1;
					}
				} else if (i == (points.Count - 1)) {
					if (curve.isEnclosed && curve.points.Count > 2) {
						a[i, 0] = 4;
						a[i, 1] = 1;
						a[i, points.Count - 1] = 1;
					} else {
						a[i, points.Count - 2] = 1;
						a[i, points.Count - 1] = 2;
					}
				} else {
					a[i, i - 1] = 1;
					a[i, i] = 4;
					a[i, i + 1] = 1;
				}
			}

			for (int i = 0; i < points.Count; i++) {
				Vector3 RHS;
				if (i == 0) {
					if (curve.isEnclosed && curve.points.Count > 2) {
						RHS = 3 * (((CubicPoint)points[0]).vPos - ((CubicPoint)points[points.Count - 2]).vPos);
					} else {
						RHS = 3 * (((CubicPoint)points[1]).vPos - ((CubicPoint)points[0]).vPos);
					}
				} else if (i == (points.Count - 1)) {
					if (curve.isEnclosed && curve.points.Count > 2) {
						RHS = 3 * (((CubicPoint)points[1]).vPos - ((CubicPoint)points[points.Count - 1]).vPos);
					} else {
						RHS = 3 * (((CubicPoint)points[points.Count - 1]).vPos - ((CubicPoint)points[points.Count - 2]).vPos);
					}
				} else {
					RHS = 3 * (((CubicPoint)points[i + 1]).vPos - ((CubicPoint)points[i - 1]).vPos);
				}
				b[i, 0] = RHS.X;
				b[i, 1] = RHS.Y;
				b[i, 2] = RHS.Z;
			}

			// After SortMatrix, a is diagonal and b is scaled to match, so each tangent is b's row
			// divided by its diagonal entry.
			SortMatrix(a, b);

			// Example with two open points and chord d: a = [[2,1],[1,2]] and both b rows are 3d.
			// SortMatrix turns these into diagonals 3 and 6 with right sides 3d and 6d, so both
			// tangents equal d.
			for (int i = 0; i < points.Count; i++) {
				((CubicPoint)points[i]).Tangent = new Vector3((float)b[i, 0], (float)b[i, 1], (float)b[i, 2]) * (1 / ((float)a[i, i]));
			}

			if (curve.NaturalizeWithOwnMethodEnabled) {
				// now correct
				for (int i = 0; i < curve.points.Count; i++) {
					NaturalizeWithOwnMethod(curve, i);
				}
			}
		}

		// M x N = C(M) x L --> N = M-1 x L (bigger M-N)
		private static void SortMatrix(double[,] M, double[,] N) {
			// Eliminates without pivoting and works in place on both arrays. The first phase works
			// bottom-up: for each pivot row it clears that column in every row above. It does this
			// by scaling the row by pivot/key and subtracting the pivot row, which leaves M lower
			// triangular.
			int numPoints = M.GetLength(0);
			int numColumn = N.GetLength(1);

			int len = numPoints;

			while (len > 1) {
				int row = 0;
				while (row < len - 1) {
					if (M[row, len - 1] != 0) {
						double keyValue = M[row, len - 1];
						for (int i = 0; i < len; i++) {
							M[row, i] = (M[row, i] * (M[len - 1, len - 1]) / keyValue) - M[len - 1, i];
						}
						for (int j = 0; j < numColumn; j++) {
							N[row, j] = (N[row, j] * (M[len - 1, len - 1]) / keyValue) - N[len - 1, j];
						}
					}
					row += 1;
				}
				len--;
			}

			len = numPoints;

			// The second phase works top-down: each pivot row k clears column k in the rows below
			// it in the same way. This leaves only the diagonal nonzero, with N carrying the
			// matching right-hand sides.
			while (len > 1) {
				int row = numPoints - len + 1;
				while (row < numPoints) {
					if (M[row, numPoints - len] != 0) {
						double keyValue = M[row, numPoints - len];
						for (int i = numPoints - len; i < numPoints; i++) {
							M[row, i] = (M[row, i] * (M[numPoints - len, numPoints - len]) / keyValue) - M[numPoints - len, i];
						}
						for (int j = 0; j < numColumn; j++) {
							N[row, j] = (N[row, j] * (M[numPoints - len, numPoints - len]) / keyValue) - N[numPoints - len, j];
						}
					}
					row += 1;
				}
				len--;
			}
		}

		/// <summary>
		/// Closes an open curve of at least two points. It computes tangents for the last and first
		/// points, adds the closing segment from the last point to the first, and refreshes the
		/// segment lengths. The reported indices are n−2, n−1, 0 and 1, which repeat as 0, 1, 0, 1
		/// when there are only two points.
		/// </summary>
		public static bool CloseSpline(CurveCharacter curveCharacter, int curveIndex, out ArrayList modifiedPointsIndexes) {
			Curve curve = curveCharacter.GetCurve(curveIndex);
			modifiedPointsIndexes = null;
			if (curve.isEnclosed == false && curve.points.Count > 1) {
				curve.isEnclosed = true;
				curve.lastPointIsTemperary = false;
				CubicPoint ptEnd = (CubicPoint)curve.points[curve.points.Count - 2];
				CubicPoint ptLast = (CubicPoint)curve.points[curve.points.Count - 1];
				CubicPoint ptStart = (CubicPoint)curve.points[0];
				CubicPoint ptSecond = (CubicPoint)curve.points[1];

				// Tangent0 and Tangent6 combine the chords across the join with the neighbours'
				// tangents. The last point receives Tangent0 − 4·e and the first point receives e,
				// where e = (4·Tangent0 − Tangent6)/15.
				Vector3 Tangent0 = 3 * ptSecond.vPos - 3 * ptLast.vPos - ptSecond.inTangent;
				Vector3 Tangent6 = 3 * ptStart.vPos - 3 * ptEnd.vPos - ptEnd.outTangent;
				Vector3 newTangentEnd = (4 * Tangent0 - Tangent6) * (1.0f / 15.0f);
				Vector3 newTangentStart = Tangent0 - 4 * newTangentEnd;
				ptLast.Tangent = newTangentStart;
				ptStart.Tangent = newTangentEnd;

				curve.AddSegment(new CubicCurveSegment(ptLast, ptStart), curveCharacter.lineList);
				ComputeSegmentLength(curveCharacter, curveIndex);

				modifiedPointsIndexes = new ArrayList();
				modifiedPointsIndexes.Add(curve.points.Count - 2);
				modifiedPointsIndexes.Add(curve.points.Count - 1);
				modifiedPointsIndexes.Add(0);
				modifiedPointsIndexes.Add(1);

				return true;
			}
			return false;
		}

		/// <summary>
		/// Turns both tangents of an interior point, or of any point on a closed curve, to a
		/// chord-weighted blend of the incoming and outgoing directions, keeping each tangent's
		/// length. Example: with chords 1 and 3 the direction is 0.25·vPrev + 0.75·vNext. This
		/// needs more than two points. It skips points where the path is nearly straight or nearly
		/// doubles back within the snap angle.
		/// </summary>
		public static void ModifyNaturalTangentDirection(CurveCharacter curveCharacter, int curveIndex, int index) {
			if (curveCharacter != null) {
				Curve curve = curveCharacter.GetCurve(curveIndex);

				if (curve.NumPoints > 2) {
					if (-1 < index && index < curve.points.Count) {
						CubicPoint cpt = (CubicPoint)curve.points[index];
						CubicPoint cptPrevious = null;
						CubicPoint cptNext = null;
						if (index == 0) {
							if (curve.isEnclosed) {
								cptPrevious = (CubicPoint)curve.points[curve.points.Count - 1];
							}
						} else {
							cptPrevious = (CubicPoint)curve.points[index - 1];
						}
						if (index == curve.points.Count - 1) {
							if (curve.isEnclosed) {
								cptNext = (CubicPoint)curve.points[0];
							}
						} else {
							cptNext = (CubicPoint)curve.points[index + 1];
						}

						if (cptPrevious != null && cptNext != null) {
							Vector3 vPrev = My3DUtil.NormalizeVector3(cpt.vPos - cptPrevious.vPos);
							Vector3 vNext = My3DUtil.NormalizeVector3(cptNext.vPos - cpt.vPos);

							if (vPrev != Vector3.Zero && vNext != Vector3.Zero) {
								float angle = My3DUtil.GetAngleBetweenTwoVectors(vPrev, vNext);
								if (angle > My3DUtil.snapRangeAngleRadian && Math.Abs(angle - Math.PI) > My3DUtil.snapRangeAngleRadian) {
									float prevLength = (cpt.vPos - cptPrevious.vPos).Length();
									float nextLength = (cptNext.vPos - cpt.vPos).Length();
									Vector3 vTangent = (prevLength / (prevLength + nextLength)) * vPrev + (nextLength / (prevLength + nextLength)) * vNext;
									vTangent = My3DUtil.NormalizeVector3(vTangent);

									cpt.inTangent = cpt.inTangent.Length() * vTangent;
									cpt.outTangent = cpt.outTangent.Length() * vTangent;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The factor applied to the distance from the point to the tangent-line intercept when
		/// capping a tangent's length.
		/// </summary>
		private const float tangentLengthRatio = 3.4f;
		/// <summary>
		/// Caps a point's in tangent (pass 0, against the previous point) and out tangent (pass 1,
		/// against the next point). Each pass intersects the line along the point's tangent with
		/// the line along the neighbour's facing tangent. It limits the tangent to 3.4 times the
		/// distance to that intercept; for example, an intercept 2 away gives a cap of 6.8.
		/// Tangents are only ever shortened.
		/// </summary>
		public static void ModifyNaturalTangentLength(CurveCharacter curveCharacter, int curveIndex, int index) {
			if (curveCharacter != null) {
				Curve curve = curveCharacter.GetCurve(curveIndex);

				for (int pi = 0; pi < 2; pi++) {
					if (-1 < index && index < curve.points.Count) {
						CubicPoint cpt = (CubicPoint)curve.points[index];
						CubicPoint cptPrevious = null;
						CubicPoint cptNext = null;
						CubicPoint cptTarget = null;
						if (index == 0) {
							if (curve.isEnclosed) {
								cptPrevious = (CubicPoint)curve.points[curve.points.Count - 1];
							}
						} else {
							cptPrevious = (CubicPoint)curve.points[index - 1];
						}
						if (index == curve.points.Count - 1) {
							if (curve.isEnclosed) {
								cptNext = (CubicPoint)curve.points[0];
							}
						} else {
							cptNext = (CubicPoint)curve.points[index + 1];
						}

						if (pi == 0) {
							cptTarget = cptPrevious;
						} else {
							cptTarget = cptNext;
						}

						if (cptTarget != null) {
							Vector3 v0;
							if (pi == 0) {
								v0 = -cpt.inTangent;
							} else {
								v0 = cpt.outTangent;
							}
							Vector3 v1;
							if (pi == 0) {
								v1 = cptTarget.outTangent;
							} else {
								v1 = -cptTarget.inTangent;
							}

							if (v0 != Vector3.Zero && v1 != Vector3.Zero) {
								v0 = My3DUtil.NormalizeVector3(v0);
								v1 = My3DUtil.NormalizeVector3(v1);
								Vector3 vIntercept;
								// The intercept tolerance scales with objectRadius, so it follows
								// the size of the object.
								if (My3DUtil.GetCrossLineInterceptPoint(cpt.vPos, cpt.vPos + v0, cptTarget.vPos, cptTarget.vPos + v1, 0.000001f * curveCharacter.objectRadius, out vIntercept)) {
									float maxLength = tangentLengthRatio * (cpt.vPos - vIntercept).Length();
									if (pi == 0) {
										if (cpt.inTangent.Length() > maxLength) {
											cpt.inTangent = maxLength * My3DUtil.NormalizeVector3(cpt.inTangent);
										}
									} else {
										if (cpt.outTangent.Length() > maxLength) {
											cpt.outTangent = maxLength * My3DUtil.NormalizeVector3(cpt.outTangent);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Naturalizes every point that has an in or out bi-tangent, using the overload with the
		/// extra flag set to true. It returns true if any such point exists, whatever those calls
		/// return.
		/// </summary>
		public static bool NaturalizeAtBiTangentSetPoint(CurveCharacter curveCharacter, int curveIndex) {
			bool naturalized = false;
			Curve curve = curveCharacter.GetCurve(curveIndex);
			for (int i = 0; i < curve.points.Count; i++) {
				CubicPoint cpt = (CubicPoint)curve.points[i];
				if (cpt.inBiTangent != null || cpt.outBiTangent != null) {
					naturalized = true;
					NaturalizeAtPoint(curveCharacter, curveIndex, i, true);
				}
			}

			return naturalized;
		}

		public static bool IsLineListAndAllPointsAreZeroTangent(CurveCharacter curveCharacter, int curveIndex) {
			// Any of these three flags makes the result true without looking at the points.
			if (curveCharacter.HasCurveBreakPoints || curveCharacter.IsCBCurve || curveCharacter.lineList) {
				return true;
			}

			Curve curve = curveCharacter.GetCurve(curveIndex);
			if (curveCharacter.lineList) {
				bool isAllPointsAreZeroTangent = true;
				foreach (CubicPoint cpt in curve.points) {
					if (cpt.inTangent != Vector3.Zero || cpt.outTangent != Vector3.Zero) {
						isAllPointsAreZeroTangent = false;
						break;
					}
				}
				if (isAllPointsAreZeroTangent) {
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Calls the four-argument overload with its flag set to false.
		/// </summary>
		public static bool NaturalizeAtPoint(CurveCharacter curveCharacter, int curveIndex, int index) {
			return NaturalizeAtPoint(curveCharacter, curveIndex, index, false);
		}
		#endregion
	}
}
