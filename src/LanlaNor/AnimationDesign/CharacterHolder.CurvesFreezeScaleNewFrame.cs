/*
 * Static editing helpers for a character holder's curves, frames and mesh components. One helper
 * cuts a curve at its selected points into several cloned holders. Two helpers join open curves
 * end to end by repeatedly merging the pair of curves whose endpoints are nearest in world space;
 * one handles cubic curves and the other handles CB curves. FreezeScale moves scaling out of the
 * base matrix into the scale vector and then re-normalizes component normals. The remaining
 * helpers collect components under given frames, rebuild mesh arrays whose counts drifted, and add
 * new child frames or empty components with unique names.
 */
using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;
using System.Windows.Forms;
using LanlaNor;
using System.Collections;


namespace LanlaNor.AnimationDesign
{
	public partial class CharacterHolder : BaseCharacterHolder
	{
		/// <summary>
		/// Returns one cloned holder per piece, or an empty list when the curve yields fewer than 2
		/// or more than 9 pieces. Cut points are points that are both selected and IsJointPoint for
		/// CB curves, and selected points for cubic curves. Each cut point ends one piece and
		/// starts the next. Example for an open curve p0..p4 with p2 selected: the pieces are
		/// [p0,p1,p2] and [p2,p3,p4].
		/// </summary>
		public static ArrayList SplitCurveBySelectedPoints(CharacterHolder ch)
		{
			ArrayList retval = new ArrayList();

			CurveCharacter cRef = (CurveCharacter) ch.character;
			Curve c = ((Curve) cRef.curves[0]);
			if (c.IsCBCurve)
			{
				ArrayList l1 = new ArrayList();
				int index = 0;
				ArrayList l2 = new ArrayList();
				CBCurvePoint first = null;
				do
				{
					// The modulo lets an enclosed curve wrap past its last point back to index 0
					// until the walk returns to the first cut point.
					CBCurvePoint curP = (CBCurvePoint) c.curveCBPts[index % c.curveCBPts.Count];
					// On an enclosed curve, points before the first cut point are skipped; they
					// are picked up at the end of the wrap instead. On an open curve, every point
					// is collected from index 0.
					if (!c.isEnclosed || (curP.selected && curP.IsJointPoint) || first != null)
					{
						l2.Add(curP);
					}
					
					if (curP.selected && curP.IsJointPoint)
					{
						// This guard stops a one-point piece from being recorded when the cut
						// point is the first point collected, such as point 0 of an open curve or
						// the first cut point of an enclosed one.
						if (l2.Count > 1)
						{
							l1.Add(l2);
							l2 = new ArrayList();
							l2.Add(curP);
						}
						// The walk is back at the starting cut point, so the ring is closed.
						// Example: an enclosed curve p0..p4 with p1 and p3 selected gives
						// [p1,p2,p3] and [p3,p4,p0,p1], then stops here.
						if (curP == first)
						{
							break;
						}
						if (first == null)
						{
							first = curP;
						}
					}
					++index;
					// An enclosed curve with no cut point never starts collecting, so it stops
					// after one full pass instead of looping forever.
					if (c.isEnclosed && index == c.curveCBPts.Count && l1.Count == 0 && l2.Count == 0)
					{
						break;
					}
				} while (c.isEnclosed || index != c.curveCBPts.Count);

				// Flushes the trailing piece of an open curve. On an enclosed curve the remainder
				// is just the start point, so the Count > 1 test drops it.
				if (l2.Count > 1)
				{
					l1.Add(l2);
				}


				// A single piece means nothing was cut. For example, an enclosed curve with one
				// selected point produces one full ring, so an empty list is returned.
				if (l1.Count > 1 && l1.Count < 10)
				{
					for (int n = 0; n < l1.Count; n++)
					{
						
						// Each piece starts as a full clone of the holder. Its first curve then
						// gets a list of Clone results of the piece's points, so a cut point
						// shared by two pieces is cloned separately for each.
						CharacterHolder newCH = ch.Clone();
						newCH.character.UpdateFrameMatrices();

						CurveCharacter cNew = (CurveCharacter) newCH.character;
						cNew.lineList = cRef.lineList;
						Curve cNewFirstCurve = (Curve) cNew.curves[0];

						ArrayList ll = new ArrayList();
						foreach (CBCurvePoint cp in (ArrayList) l1[n])
						{
							ll.Add(cp.Clone());
						}
						cNewFirstCurve.breakPts = null;
						cNewFirstCurve.curveCBPts = ll;
						// A piece stays enclosed only when an enclosed source produced exactly two
						// pieces.
						cNewFirstCurve.isEnclosed = (l1.Count == 2 && c.isEnclosed);

						retval.Add(newCH);
						// Units are built from the new point list before the pivot reset and
						// rebuilt after it; keep this order if either call changes.
						Curve.BuildCBCurveUnits(cNew, (Curve) cNew.curves[0]);
						ResetCurveCharacterPivotToCurveGeoCenter(cNew, null);
						Curve.BuildCBCurveUnits(cNew, (Curve) cNew.curves[0]);

                        newCH.ComputeProfileData();
					}
				}
			}
			else if (!c.HasCurveBreakPoints && c.points.Count > 2)
			{
				ArrayList l1 = new ArrayList();
				int index = 0;
				ArrayList l2 = new ArrayList();
				CubicPoint first = null;
				do
				{
					CubicPoint curP = (CubicPoint) c.points[index % c.points.Count];
					if (!c.isEnclosed || curP.selected || first != null)
					{
						l2.Add(curP);
					}
					
					if (curP.selected)
					{
						if (l2.Count > 1)
						{
							l1.Add(l2);
							l2 = new ArrayList();
							l2.Add(curP);
						}
						if (curP == first)
						{
							break;
						}
						if (first == null)
						{
							first = curP;
						}
					}
					++index;
					if (c.isEnclosed && index == c.points.Count && l1.Count == 0 && l2.Count == 0)
					{
						break;
					}
				} while (c.isEnclosed || index != c.points.Count);

				if (l2.Count > 1)
				{
					l1.Add(l2);
				}


				if (l1.Count > 1 && l1.Count < 10)
				{
					for (int n = 0; n < l1.Count; n++)
					{
						
						CharacterHolder newCH = ch.Clone();
						newCH.character.UpdateFrameMatrices();

						CurveCharacter cNew = (CurveCharacter) newCH.character;
						cNew.lineList = cRef.lineList;
						Curve cNewFirstCurve = (Curve) cNew.curves[0];

						ArrayList ll = new ArrayList();
						foreach (CubicPoint cp in (ArrayList) l1[n])
						{
							ll.Add(cp.Clone());
						}
						cNewFirstCurve.breakPts = null;
						cNewFirstCurve.points = ll;
						cNewFirstCurve.isEnclosed = (l1.Count == 2 && c.isEnclosed);

						retval.Add(newCH);
						// Unlike the CB branch, the segment setup runs once, after the pivot
						// reset, using the line-list flag copied from the source.
						ResetCurveCharacterPivotToCurveGeoCenter(cNew, null);
						
						CurveCharacter.SetupCurveSegment(cNewFirstCurve, cNew.lineList);
						newCH.ComputeProfileData();
					}
				}
			}
			return retval;
		}




		/// <summary>
		/// Returns null when fewer than two inputs qualify. Inputs qualify if they are non-mesh,
		/// cubic, open, have no break points and have at least two points. Qualifying inputs are
		/// cloned first, so the originals are not merged or reversed. The result's lineList is true
		/// only if every non-mesh input had it, including inputs that were rejected.
		/// </summary>
		public static CharacterHolder CombineCurves(ArrayList chsIn)
		{
			ArrayList chs = new ArrayList();

			bool lineList = true;

			foreach (CharacterHolder chCandidate in chsIn)
			{
				if (!chCandidate.isMeshObject)
				{
					CurveCharacter cCandidate = (CurveCharacter) chCandidate.character;
					if (!cCandidate.lineList)
					{
						lineList = false;
					}

					if (!cCandidate.HasCurveBreakPoints && !cCandidate.IsCBCurve && !((Curve) cCandidate.curves[0]).isEnclosed && ((Curve) cCandidate.curves[0]).points.Count > 1)
					{
						CharacterHolder c = chCandidate.Clone();
						// Any clone whose scale differs from (1,1,1) gets its scale frozen before
						// endpoints are measured and points are copied.
						if (c.CharacterObject.VScale != new Vector3(1.0f, 1.0f, 1.0f))
						{
							FreezeScale(c);
						}

						chs.Add(c);

					}
				}
			}

			if (chs.Count > 1)
			{
				// Each pass merges one curve into another and removes it from chs, so the loop
				// shrinks chs until no pair is found.
				while (true)
				{
					CharacterHolder first = null;
					CubicPoint firstCp = null;
					CharacterHolder second = null;
					CubicPoint secondCp = null;
					// The start-start, start-end, end-start and end-end distances are tested for
					// every ordered pair. The strict > test keeps the earliest pair found when two
					// distances tie.
					float dist = float.MaxValue;

					// Pick ch - curve with the smallest distance
					foreach (CharacterHolder ch in chs)
					{
						CurveCharacter c = (CurveCharacter) ch.character;
						Curve cCurve = (Curve) c.curves[0];
						CubicPoint cpCStartPos = (CubicPoint) cCurve.points[0];
						CubicPoint cpCEndPos = (CubicPoint) cCurve.points[cCurve.points.Count-1];

						Matrix mCH = c.GetCurveHoldingMatrix();

						Vector3 wSCPos =  Vector3.TransformCoordinate(cpCStartPos.vPos, mCH);
						Vector3 wECPos =  Vector3.TransformCoordinate(cpCEndPos.vPos, mCH);
						foreach (CharacterHolder chInner in chs)
						{
							if (chInner != ch)
							{
								CurveCharacter cInner = (CurveCharacter) chInner.character;
								Curve cInnerCurve = (Curve) cInner.curves[0];
								CubicPoint cpInnerStartPos = (CubicPoint) cInnerCurve.points[0];
								CubicPoint cpInnerEndPos = (CubicPoint) cInnerCurve.points[cInnerCurve.points.Count-1];

								Matrix mInnerCH = cInner.GetCurveHoldingMatrix();

								Vector3 wISCPos =  Vector3.TransformCoordinate(cpInnerStartPos.vPos, mInnerCH);
								Vector3 wIECPos =  Vector3.TransformCoordinate(cpInnerEndPos.vPos, mInnerCH);

								Vector3 diff = wSCPos - wISCPos;
								float slLength = diff.Length();
								if (dist > slLength)
								{
									dist = slLength;
									first = ch;
									firstCp = cpCStartPos;
									second = chInner;
									secondCp = cpInnerStartPos;
								}	

								diff = wSCPos - wIECPos;
								float elLength = diff.Length();
								if (dist > elLength)
								{
									dist = elLength;
									first = ch;
									firstCp = cpCStartPos;
									second = chInner;
									secondCp = cpInnerEndPos;
								}	

								diff = wECPos - wISCPos;
								float setLength = diff.Length();
								if (dist > setLength)
								{
									dist = setLength;
									first = ch;
									firstCp = cpCEndPos;
									second = chInner;
									secondCp = cpInnerStartPos;
								}	

								diff = wECPos - wIECPos;
								float eetLength = diff.Length();
								if (dist > eetLength)
								{
									dist = eetLength;
									first = ch;
									firstCp = cpCEndPos;
									second = chInner;
									secondCp = cpInnerEndPos;
								}	
							}
						}
					}

					if (first == null)
					{
						break;
					}
					else
					{
						// The second curve is dropped from the working set now; its points survive
						// only as copies appended to the first curve.
						chs.Remove(second);

						CurveCharacter c1 = (CurveCharacter) first.character;
						CurveCharacter c2 =  (CurveCharacter) second.character;

						Curve c1Curve = (Curve) c1.curves[0];
						Curve c2Curve = (Curve) c2.curves[0];

						// The goal is for firstCp to be the tail of c1 and secondCp the head of
						// c2. Endpoints are compared by reference, and nothing is reversed when
						// the pair already meets tail to head.
						if (firstCp != c1Curve.points[c1Curve.points.Count-1] ||
							secondCp != c2Curve.points[0]
							)
						{
							if (firstCp == c1Curve.points[c1Curve.points.Count-1] &&
								secondCp == c2Curve.points[c2Curve.points.Count-1]
								)
							{
								// c2 is at c1 tail - invert c2
								Curve.ReverseOrder(c2Curve);
							}
							else if (firstCp == c1Curve.points[0] && 
								secondCp == c2Curve.points[c2Curve.points.Count-1]
								)
							{
								// c1 is at c2 tail - they both must be reveresed
								Curve.ReverseOrder(c1Curve);
								Curve.ReverseOrder(c2Curve);
							}
							else if (firstCp == c1Curve.points[0] &&
								secondCp == c2Curve.points[0]
								)
							{
								// c1 is invert c at c2 head - reverse c1
								Curve.ReverseOrder(c1Curve);
							}
						}

						// Say, we have two curves, c1 and c2, and they are not on the same frame
						// Converting to c1 space
						Matrix transcTo2 = c2.GetCurveHoldingMatrix() * Matrix.Invert(c1.GetCurveHoldingMatrix());

						// With SlimDX row vectors, transcTo2 applies c2's holding matrix first and
						// then the inverse of c1's. Positions go through TransformCoordinate so
						// translation applies, while tangents use TransformNormal, which ignores
						// translation.
						for (int miPoint = 0; miPoint < c2Curve.points.Count; miPoint++)
						{
							// We need a copy of the curve data
							CubicPoint cp = ((CubicPoint) c2Curve.points[miPoint]).Clone();

							cp.vPos           = Vector3.TransformCoordinate (cp.vPos, transcTo2);
							cp.inTangent      = Vector3.TransformNormal(cp.inTangent, transcTo2);
							cp.outTangent     = Vector3.TransformNormal(cp.outTangent, transcTo2);

							if (cp.inTangentUser != null)
							{
								cp.inTangentUser = new ReferenceVector3(Vector3.TransformNormal(cp.inTangentUser.v, transcTo2));
							}

							if (cp.outTangentUser != null)
							{
								cp.outTangentUser = new ReferenceVector3(Vector3.TransformNormal(cp.outTangentUser.v, transcTo2));
							}

							if (cp.inTangentDTUser != null)
							{
								cp.inTangentDTUser = new ReferenceVector3(Vector3.TransformNormal(cp.inTangentDTUser.v, transcTo2));
							}

							if (cp.outTangentDTUser != null)
							{
								cp.outTangentDTUser = new ReferenceVector3(Vector3.TransformNormal(cp.outTangentDTUser.v, transcTo2));
							}

							// Some joints overlap each other with float differences - care for user contraints
							bool addcp = true;
							// Only c2's first point is compared with c1's last point, axis by
							// axis. If every axis differs by less than the snapping threshold, the
							// copy is skipped and c1's last point takes over its in-tangent as the
							// out-tangent.
							if (miPoint == 0)
							{
								CubicPoint cpLast = (CubicPoint) c1Curve.points[c1Curve.points.Count-1];

								float thres = AbstractGraphicWindow.PointSnappingThreshold;

								float difX = Math.Abs(cpLast.vPos.X - cp.vPos.X);
								float difY = Math.Abs(cpLast.vPos.Y - cp.vPos.Y);
								float difZ = Math.Abs(cpLast.vPos.Z - cp.vPos.Z);

								if (difX < thres &&
									difY < thres &&
									difZ < thres 
									)
								{
									addcp = false;

									// Keep the joint angle right
									cpLast.outTangent = cp.inTangent;
								}
							}
							if (addcp)
							{
								// Finally  append it to c1!!!
								c1Curve.points.Add(cp);
							}
						}
					}
				}

				// The merged curve is the surviving clone. Its pivot is moved to the geometric
				// centre before segments and profile data are rebuilt.
				if (chs.Count == 1)
				{
					CharacterHolder result = (CharacterHolder) chs[0];
					CurveCharacter resC = (CurveCharacter) result.character;

					resC.lineList = lineList;

					ResetCurveCharacterPivotToCurveGeoCenter(resC, null);
					CurveCharacter.SetupCurveSegment(resC, 0);

					result.ComputeProfileData();

					return result;
				}
			}


			return null;
		}

		/// <summary>
		/// Works like CombineCurves, but for open CB curves with at least two points. Only
		/// positions are moved into c1's space. The joint point is dropped without touching
		/// tangents, and the lineList flag is left as the first curve had it.
		/// </summary>
		public static CharacterHolder CombineCurves_CB(ArrayList chsIn)
		{
			ArrayList chs = new ArrayList();


			foreach (CharacterHolder chCandidate in chsIn)
			{
				if (!chCandidate.isMeshObject)
				{
					CurveCharacter cCandidate = (CurveCharacter) chCandidate.character;
					if (!cCandidate.HasCurveBreakPoints && cCandidate.IsCBCurve && !((Curve) cCandidate.curves[0]).isEnclosed && ((Curve) cCandidate.curves[0]).curveCBPts.Count > 1)
					{
						CharacterHolder c = chCandidate.Clone();
						if (c.CharacterObject.VScale != new Vector3(1.0f, 1.0f, 1.0f))
						{
							FreezeScale(c);
						}

						chs.Add(c);

					}
				}
			}

			if (chs.Count > 1)
			{
				while (true)
				{
					CharacterHolder first = null;
					CBCurvePoint firstCp = null;
					CharacterHolder second = null;
					CBCurvePoint secondCp = null;
					float dist = float.MaxValue;

					// Pick ch - curve with the smallest distance
					foreach (CharacterHolder ch in chs)
					{
						CurveCharacter c = (CurveCharacter) ch.character;
						Curve cCurve = (Curve) c.curves[0];
						CBCurvePoint cpCStartPos = (CBCurvePoint) cCurve.curveCBPts[0];
						CBCurvePoint cpCEndPos = (CBCurvePoint) cCurve.curveCBPts[cCurve.curveCBPts.Count-1];

						Matrix mCH = c.GetCurveHoldingMatrix();

						Vector3 wSCPos =  Vector3.TransformCoordinate(cpCStartPos.vPos, mCH);
						Vector3 wECPos =  Vector3.TransformCoordinate(cpCEndPos.vPos, mCH);
						foreach (CharacterHolder chInner in chs)
						{
							if (chInner != ch)
							{
								CurveCharacter cInner = (CurveCharacter) chInner.character;
								Curve cInnerCurve = (Curve) cInner.curves[0];
								CBCurvePoint cpInnerStartPos = (CBCurvePoint) cInnerCurve.curveCBPts[0];
								CBCurvePoint cpInnerEndPos = (CBCurvePoint) cInnerCurve.curveCBPts[cInnerCurve.curveCBPts.Count-1];

								Matrix mInnerCH = cInner.GetCurveHoldingMatrix();

								Vector3 wISCPos =  Vector3.TransformCoordinate(cpInnerStartPos.vPos, mInnerCH);
								Vector3 wIECPos =  Vector3.TransformCoordinate(cpInnerEndPos.vPos, mInnerCH);

								Vector3 diff = wSCPos - wISCPos;
								float slLength = diff.Length();
								if (dist > slLength)
								{
									dist = slLength;
									first = ch;
									firstCp = cpCStartPos;
									second = chInner;
									secondCp = cpInnerStartPos;
								}	

								diff = wSCPos - wIECPos;
								float elLength = diff.Length();
								if (dist > elLength)
								{
									dist = elLength;
									first = ch;
									firstCp = cpCStartPos;
									second = chInner;
									secondCp = cpInnerEndPos;
								}	

								diff = wECPos - wISCPos;
								float setLength = diff.Length();
								if (dist > setLength)
								{
									dist = setLength;
									first = ch;
									firstCp = cpCEndPos;
									second = chInner;
									secondCp = cpInnerStartPos;
								}	

								diff = wECPos - wIECPos;
								float eetLength = diff.Length();
								if (dist > eetLength)
								{
									dist = eetLength;
									first = ch;
									firstCp = cpCEndPos;
									second = chInner;
									secondCp = cpInnerEndPos;
								}	
							}
						}
					}

					if (first == null)
					{
						break;
					}
					else
					{
						chs.Remove(second);

						CurveCharacter c1 = (CurveCharacter) first.character;
						CurveCharacter c2 =  (CurveCharacter) second.character;

						Curve c1Curve = (Curve) c1.curves[0];
						Curve c2Curve = (Curve) c2.curves[0];

						if (firstCp != c1Curve.curveCBPts[c1Curve.curveCBPts.Count-1] ||
							secondCp != c2Curve.curveCBPts[0]
							)
						{
							if (firstCp == c1Curve.curveCBPts[c1Curve.curveCBPts.Count-1] &&
								secondCp == c2Curve.curveCBPts[c2Curve.curveCBPts.Count-1]
								)
							{
								// c2 is at c1 tail - invert c2
								Curve.ReverseOrder(c2Curve);
							}
							else if (firstCp == c1Curve.curveCBPts[0] && 
								secondCp == c2Curve.curveCBPts[c2Curve.curveCBPts.Count-1]
								)
							{
								// c1 is at c2 tail - they both must be reveresed
								Curve.ReverseOrder(c1Curve);
								Curve.ReverseOrder(c2Curve);
							}
							else if (firstCp == c1Curve.curveCBPts[0] &&
								secondCp == c2Curve.curveCBPts[0]
								)
							{
								// c1 is invert c at c2 head - reverse c1
								Curve.ReverseOrder(c1Curve);
							}
						}

						// Say, we have two curves, c1 and c2, and they are not on the same frame
						// Converting to c1 space
						Matrix transcTo2 = c2.GetCurveHoldingMatrix() * Matrix.Invert(c1.GetCurveHoldingMatrix());

						for (int miPoint = 0; miPoint < c2Curve.curveCBPts.Count; miPoint++)
						{
							// CB points carry only a position here, so that is the only value
							// transformed.
							CBCurvePoint cp = ((CBCurvePoint) c2Curve.curveCBPts[miPoint]).Clone();
							cp.vPos           = Vector3.TransformCoordinate (cp.vPos, transcTo2);

							// Some joints overlap each other with float differences - care for user contraints
							bool addcp = true;
							if (miPoint == 0)
							{
								CBCurvePoint cpLast = (CBCurvePoint) c1Curve.curveCBPts[c1Curve.curveCBPts.Count-1];

								float thres = AbstractGraphicWindow.PointSnappingThreshold;
								float difX = Math.Abs(cpLast.vPos.X - cp.vPos.X);
								float difY = Math.Abs(cpLast.vPos.Y - cp.vPos.Y);
								float difZ = Math.Abs(cpLast.vPos.Z - cp.vPos.Z);

								if (difX < thres &&
									difY < thres &&
									difZ < thres 
									)
								{
									addcp = false;
								}
							}
							if (addcp)
							{
								// Finally  append it to c1!!!
								c1Curve.curveCBPts.Add(cp);
							}
						}
					}
				}

				if (chs.Count == 1)
				{
					CharacterHolder result = (CharacterHolder) chs[0];
					CurveCharacter resC = (CurveCharacter) result.character;

					// As in the split, units are built before the pivot reset and rebuilt
					// afterwards.
					Curve.BuildCBCurveUnits(resC, (Curve) resC.curves[0]);
					ResetCurveCharacterPivotToCurveGeoCenter(resC, null);
					Curve.BuildCBCurveUnits(resC, (Curve) resC.curves[0]);

					result.ComputeProfileData();
					return result;
				}
			}


			return null;
		}

		/// <summary>
		/// Moves scale out of the base matrix into vScaleInternal, then counters the change on
		/// every base mesh component's normals. The base matrix rows are read as the local X, Y and
		/// Z axes. Example: with row lengths (2,1,1) and scale (1,1,1), row 1 is halved and the
		/// scale becomes (2,1,1).
		/// </summary>
		public static void FreezeScale(CharacterHolder ch)
		{
			Matrix BaseMatrixLocal = ch.character.baseMatrixInternal;
			Vector3 vx = new Vector3(BaseMatrixLocal.M11, BaseMatrixLocal.M12, BaseMatrixLocal.M13);
			Vector3 vy = new Vector3(BaseMatrixLocal.M21, BaseMatrixLocal.M22, BaseMatrixLocal.M23);
			Vector3 vz = new Vector3(BaseMatrixLocal.M31, BaseMatrixLocal.M32, BaseMatrixLocal.M33);
			Vector3 v;

			// Check for combined rotation and scalings
			// Baking approach can be used when there is no skewing involved
			bool nonRotMatrix = 
				(Math.Abs (vx.Length () - 1.0f) > 0.001f ||
				Math.Abs (vy.Length () - 1.0f) > 0.001f ||
				Math.Abs (vz.Length () - 1.0f) > 0.001f)
				;

			// Baking runs only when some axis length differs from 1 by more than 0.001.
			if (nonRotMatrix)
			{
				float sx = 1.0f / vx.Length ();
				float sy = 1.0f / vy.Length ();
				float sz = 1.0f / vz.Length ();

				// A zero-length row makes its reciprocal infinite, and then baking is skipped
				// entirely.
				if (!(float.IsInfinity (sx) || float.IsNaN (sx) ||
					float.IsInfinity (sy) || float.IsNaN (sy) ||
					float.IsInfinity (sz) || float.IsNaN (sz)))
				{
					Matrix mBake = BaseMatrixLocal;
					mBake.M11 *= sx; mBake.M12 *= sx; mBake.M13 *= sx; 
					mBake.M21 *= sy; mBake.M22 *= sy; mBake.M23 *= sy; 
					mBake.M31 *= sz; mBake.M32 *= sz; mBake.M33 *= sz;

					if (!float.IsInfinity (mBake.M11) && !float.IsNaN (mBake.M11) &&
						!float.IsInfinity (mBake.M12) && !float.IsNaN (mBake.M12) &&
						!float.IsInfinity (mBake.M13) && !float.IsNaN (mBake.M13) &&
						!float.IsInfinity (mBake.M21) && !float.IsNaN (mBake.M21) &&
						!float.IsInfinity (mBake.M22) && !float.IsNaN (mBake.M22) &&
						!float.IsInfinity (mBake.M23) && !float.IsNaN (mBake.M23) &&
						!float.IsInfinity (mBake.M31) && !float.IsNaN (mBake.M31) &&
						!float.IsInfinity (mBake.M32) && !float.IsNaN (mBake.M32) &&
						!float.IsInfinity (mBake.M33) && !float.IsNaN (mBake.M33))
					{
						// New rotation and scaling as local vector set
						vx = new Vector3(mBake.M11, mBake.M12, mBake.M13);
						vy = new Vector3(mBake.M21, mBake.M22, mBake.M23);
						vz = new Vector3(mBake.M31, mBake.M32, mBake.M33);

						if (Math.Abs (vx.Length () - 1.0f) < 0.01f &&
							Math.Abs (vy.Length () - 1.0f) < 0.01f &&
							Math.Abs (vz.Length () - 1.0f) < 0.01f)
						{
							// This will guaranty that it's going to be right handed and that length of Y is 1.0f
							// It will create an artefact where normals lenght will become != 1.0f
							v = Vector3.Cross(vx, vy);
							// vy is rebuilt perpendicular to vx in the plane of vx and vy, and vz
							// is rebuilt perpendicular to both. vx and matrix row 1 keep their
							// normalized values.
							vy = Vector3.Cross(v, vx);
							vz = Vector3.Cross(vx, vy);

							mBake.M21 = vy.X;
							mBake.M22 = vy.Y;
							mBake.M23 = vy.Z;

							mBake.M31 = vz.X;
							mBake.M32 = vz.Y;
							mBake.M33 = vz.Z;

							// Only the projective column is cleared; the translation row M41..M43
							// keeps the base matrix's values.
							mBake.M14 = mBake.M24 = mBake.M34 = 0.0f;
							mBake.M44 = 1.0f;

							ch.character.baseMatrixInternal = mBake;

							Vector3 fScale = ch.character.vScaleInternal;
							// Dividing by the reciprocal multiplies each scale component by the
							// old row length. Example: a row length of 2 and a scale of 1.5 give
							// 3.
							ch.character.vScaleInternal = new Vector3 (fScale.X / sx, fScale.Y / sy, fScale.Z / sz);	
						}
					}
				}
			}

			// The scale is captured after baking and before ResetScale, so the normal correction
			// undoes this value.
			Vector3 predefSc = ch.character.vScaleInternal;

			ch.ResetScale(true);

			// Fix all normals of components
			foreach (Component component in ch.components)
			{
				Component c = (Component) component.baseMeshComponent;
				
				// The matrix takes a normal from the component frame's space into the character's
				// base space, divides by the captured scale, and maps it back to the component
				// frame.
				Matrix m = c.frame.CombinedTransformationMatrix * Matrix.Invert (ch.character.BaseMatrix) *
					Matrix.Scaling (1.0f /  predefSc.X,  1.0f / predefSc.Y , 1.0f / predefSc.Z) *
					ch.character.BaseMatrix * Matrix.Invert (c.frame.CombinedTransformationMatrix);
				ArrayList normals = c.RetrieveNormals();
				if (normals != null)
				{
					for (int i = 0; i < normals.Count; i++)
					{
						Vector3 n = Vector3.TransformNormal((Vector3) normals[i], m);
						// A normal that becomes infinite or NaN, for instance when a scale
						// component is zero, is left as it was; other normals are renormalized.
						if (!float.IsInfinity (n.X) && !float.IsNaN (n.X) && !float.IsInfinity (n.Y) && !float.IsNaN (n.Y) && !float.IsInfinity (n.Z) && !float.IsNaN (n.Z))
						{	
							normals[i] = My3DUtil.NormalizeVector3(n);
						}
					}
					c.ApplyNormals(normals);
				}
			}
		}



		/// <summary>
		/// Returns the components whose frame is one of the given frames or, when
		/// includeChildFrames is set, one of the frames that GetContainingFrames returns for them.
		/// generalFlag on every frame is used as a scratch mark and stays set on marked frames
		/// afterwards. Given frames that are missing from allFrames are flagged but never
		/// collected.
		/// </summary>
		public static ArrayList GetContainingComponents(CharacterHolder character, ArrayList frames, bool includeChildFrames)
		{
			ArrayList conts = new ArrayList();
			
			ArrayList frsColl = new ArrayList();

			foreach (FrameDerived f in character.CharacterObject.allFrames)
			{
				f.generalFlag = false;
			}

			foreach (FrameDerived f in frames)
			{
				f.generalFlag = true;

				if (includeChildFrames)
				{
					foreach (FrameDerived cf in FrameDerived.GetContainingFrames(f, false))
					{
						cf.generalFlag = true;
					}
				}
			}

			foreach (FrameDerived f in character.CharacterObject.allFrames)
			{
				if (f.generalFlag)
				{
					frsColl.Add (f);
				}
			}
					
			// Each component is added at most once, in the order of the components list.
			foreach (Component c in character.components)
			{
				if (frsColl.Contains(c.frame))
				{
					if (!conts.Contains(c))
					{
						conts.Add (c);
					}
				}
			}
			return conts;
		}


		/// <summary>
		/// Returns whether any base mesh component's stored poly, edge, vertex or ISO vertex count
		/// differs from its array length. The check stops at the first mismatch. Edges are compared
		/// only when polys match, and so on down the chain. Rebuilding happens only when
		/// checkingOnly is false.
		/// </summary>
		public static bool TidyUpSubobjectArrays(CharacterHolder ch, bool checkingOnly)
		{		
			bool dirty = false;
			foreach (Component component in ch.components)
			{
				Component c = (Component) component.baseMeshComponent;
				if (c.totalNumPolys != c.ar_Polys.Length)
				{
					dirty = true;
				}
				else if (c.totalNumEdges != c.ar_Edges.Length)
				{
					dirty = true;
				}
				else if (c.totalNumVertexs != c.ar_Vertexs.Length)
				{
					dirty = true;
				}
				else if (c.totalNumISOVertexs != c.ar_ISOVertexs.Length)
				{
					dirty = true;
				}
				if (dirty)
				{
					break;
				}
			}

			if (!checkingOnly & dirty)
			{
				// The base components are gathered into a separate list first, so the rebuild loop
				// runs over a snapshot taken before any component is rebuilt.
				ArrayList uchs = new ArrayList();
				foreach (Component c in ch.components)
				{
					uchs.Add (c.baseMeshComponent);
				}
				// Every base component is rebuilt, not only the mismatched one. Components that
				// have a subdivision component are subdivided again at their stored level.
				foreach (Component c in uchs)
				{
					c.TidyUpSubobjectArrays();
					c.UpdateMesh(); 
					if (c.subdivisionComponent != null)
					{
						Component.SubDivideComponent(c, c.subdivisionLevel);
					}
				}
			}

			return dirty;
		}



		/// <summary>
		/// Adds a child frame under the root and returns it. The frame is named "Bone_" plus a
		/// unique component name built from the head and "Mesh_01". No component is created; only
		/// its name is returned through newComponentName. Afterwards the holder's root is replaced
		/// by the dummy character's root, and frame matrices are updated.
		/// </summary>
		public static FrameDerived CreateNewFrame(CharacterHolder characterHolder, string componentNameHead, Vector3 newFramePos, bool isNewFramePosWorldSpace, out FrameDerived newChildFrame, out string newComponentName) 
		{       
			ArrayList existingFrameNames = new ArrayList(); 
			foreach (FrameDerived f in characterHolder.CharacterObject.allFrames)
			{
				existingFrameNames.Add(f.Name);
			}

			ArrayList existingComponentNames = new ArrayList();
			foreach (Component cc in characterHolder.components)
			{
				existingComponentNames.Add (cc.Name);
			}
			newComponentName = My3DUtil.GetUniqueName(existingComponentNames, componentNameHead + "Mesh_01");
			existingComponentNames.Add (newComponentName);

			string boneName = My3DUtil.GetUniqueName(existingFrameNames, "Bone_" + newComponentName);
			existingFrameNames.Add (boneName);


			Character dummy;
			FrameDerived subFrameDummy;

			Character.AddChildFrame (characterHolder.CharacterObject, characterHolder.CharacterObject.frameRoot, boneName, out dummy, out subFrameDummy, out newChildFrame);

			// World positions are brought into root space using the root's combined matrix, before
			// the root frame is reassigned.
			if (isNewFramePosWorldSpace)
			{
				newFramePos = Vector3.TransformCoordinate(newFramePos, Matrix.Invert(characterHolder.character.frameRoot.CombinedTransformationMatrix));
			}
			Matrix matrix = Matrix.Translation(newFramePos);
			// Setting transformPrev to the same translation keeps the previous and current
			// transforms equal at creation.
			newChildFrame.transformPrev = newChildFrame.TransformationMatrix = matrix;

			characterHolder.AssignNewRootFrame(dummy.frameRoot);
			characterHolder.CharacterObject.UpdateFrameMatrices();
			
			return newChildFrame;
		}

		/// <summary>
		/// This overload adds the frame straight to the character and never replaces the root. When
		/// final is false, both the helping-frame setup and the matrix update are skipped, so
		/// combined matrices are not updated by this call.
		/// </summary>
		public static FrameDerived CreateNewFrame(CharacterHolder characterHolder, string componentNameHead, Vector3 newFramePos, bool isNewFramePosWorldSpace, bool final, out FrameDerived newChildFrame, out string newComponentName) 
		{       
			ArrayList existingFrameNames = new ArrayList(); 
			foreach (FrameDerived f in characterHolder.CharacterObject.allFrames)
			{
				existingFrameNames.Add(f.Name);
			}

			ArrayList existingComponentNames = new ArrayList();
			foreach (Component cc in characterHolder.components)
			{
				existingComponentNames.Add (cc.Name);
			}
			newComponentName = My3DUtil.GetUniqueName(existingComponentNames, componentNameHead + "Mesh_01");
			existingComponentNames.Add (newComponentName);

			string boneName = My3DUtil.GetUniqueName(existingFrameNames, "Bone_" + newComponentName);
			existingFrameNames.Add (boneName);


			Character.AddChildFrame (characterHolder.CharacterObject, characterHolder.CharacterObject.frameRoot, boneName, out newChildFrame);
			if (final)
			{
				Character.SetupHelpingFrameInfos(characterHolder.CharacterObject);
			}
			if (isNewFramePosWorldSpace)
			{
				newFramePos = Vector3.TransformCoordinate(newFramePos, Matrix.Invert(characterHolder.character.frameRoot.CombinedTransformationMatrix));
			}
			Matrix matrix = Matrix.Translation(newFramePos);
			newChildFrame.transformPrev = newChildFrame.TransformationMatrix = matrix;
			if (final)
			{
				characterHolder.CharacterObject.UpdateFrameMatrices();
			}

			return newChildFrame;
		}


		/// <summary>
		/// Returns null without changing anything if a component already uses the frame; that check
		/// runs while the names are gathered. Otherwise it attaches a new mesh container with a
		/// unique name to the frame. It then refreshes profile, animation drawing and bone data for
		/// the whole character.
		/// </summary>
		public static Component CreateEmptyComponent (CharacterHolder character, FrameDerived frame, string componentName) 
		{       
			ArrayList existingComponentNames = new ArrayList();
			foreach (Component cc in character.components)
			{
				existingComponentNames.Add (cc.Name);
				if (cc.frame == frame)
				{
					return null;
				}
			}
			
			string newComponentName = My3DUtil.GetUniqueName(existingComponentNames, componentName);
			
			Component newComponent = new Component();
			character.components.Add (newComponent);
			newComponent.frame = frame;
			// Any mesh container already on the frame is replaced by the new one.
			frame.MeshContainer = (MeshContainer) BaseCharacterHolder.CreateNewMeshContainer(false, character.modelDesigner.graphicWindow);
			frame.MeshContainer.Name = newComponentName;
			newComponent.characterHolder = character;
			// Created as an empty mesh component to draw curve initially 
			newComponent.UpdateMesh();
			character.ComputeProfileData();

			character.CharacterObject.SetupAnimationDrawingData();
			Character.SetBoneNature(character.CharacterObject);
			Character.SetVirtualBone(character.CharacterObject);

			return newComponent;
		}
	}
}
