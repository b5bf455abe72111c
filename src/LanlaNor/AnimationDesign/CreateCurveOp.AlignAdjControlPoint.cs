/*
 * Keeps a compound curve's handles consistent while its points are edited, and places circle
 * points from an arc height. AlignAdjControlPointCore takes the point just moved and a list of
 * curve points. It repositions a neighbour, or the point itself, so the curve stays tangent or
 * collinear at a joint, and returns true after the first adjustment or false if none applies. The
 * selection-based SetCBCirclePointBaseOnArcHeight adds an undo record, asks the per-point overload
 * for a target on an arc of the given height between two bounding points, and applies the targets.
 * It then rebuilds the curve units and flags the selection as changed. Point roles come from the
 * isControlPt, isCirclePt and IsJointPoint flags, and neighbours are found by position in the
 * list, with wraparound for enclosed curves.
 */
using SlimDX;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace LanlaNor.AnimationDesign
{
    public partial class CreateCurveOp : BaseModelingOperation
    {
		/// <summary>
		/// Dispatches on the role of cp. A control point aligns the control point two slots away
		/// across their shared joint, and a circle point aligns a neighbouring joint's handle to
		/// the circle tangent. A joint point realigns one or both of its neighbours, or recentres
		/// itself. Each branch returns true right after its adjustment, and vMoved is used only
		/// when both neighbours of a joint are control points.
		/// </summary>
		private bool AlignAdjControlPointCore(CBCurvePoint cp,Vector3 vMoved, ArrayList ptsCB, bool isEnclosed)
		{
			#region CBCurvePoint is Control Point
			if (cp.isControlPt)
			{
				// Linear search by reference; if cp is not in ptsCB, nothing is aligned and the
				// method falls through to return false.
				int index = -1;
				for (int j = 0; j < ptsCB.Count; j++)
				{
					if (ptsCB[j] == cp)
					{
						index = j;
						break;
					}
				}
				if (index != -1)
				{
					// The control point on the other side of a joint sits two slots away. For an
					// enclosed curve of 6 points, index 1 gives idxA -1, wrapped to 5, and idxB 3.
					// On an open curve, out-of-range indices are left as they are and skipped by
					// the range check below.
					int idxA = index - 2;
					if (idxA < 0 && isEnclosed)
						idxA = ptsCB.Count + idxA;
					int idxB = index + 2;
					if (idxB > ptsCB.Count - 1 && isEnclosed)
						idxB -= ptsCB.Count;
					for (int n = 0; n < 2; n++)
					{
						int idx = (n == 0 ? idxA : idxB);
						if (idx > -1 && idx < ptsCB.Count)
						{
							CBCurvePoint otherCP = (CBCurvePoint)ptsCB[idx];
							#region otherCP is Control Point
							if (otherCP.isControlPt && otherCP != cp)
							{
								// Finds the point lying between otherCP and cp, in either order.
								// The neighbour indices wrap with modulo even on open curves, so
								// the first point's previous neighbour is taken to be the last
								// point.
								for (int j = 0; j < ptsCB.Count; j++)
								{
									CBCurvePoint cpJointPre = (CBCurvePoint)ptsCB[(ptsCB.Count + j - 1) % ptsCB.Count];
									CBCurvePoint cpJointPost = (CBCurvePoint)ptsCB[(j + 1) % ptsCB.Count];
									if ((cpJointPre == otherCP && cpJointPost == cp) || (cpJointPre == cp && cpJointPost == otherCP))
									{
										CBCurvePoint cpJoint = (CBCurvePoint)ptsCB[j];
										#region (cpJointPre == otherCP && cpJointPost == cp) || (cpJointPre == cp && cpJointPost == otherCP)
										// Only a plain joint, neither circle nor control point, is
										// handled; otherwise the scan continues and may end with
										// false.
										if (!cpJoint.isCirclePt && !cpJoint.isControlPt)
										{
											float f_length = (cpJoint.vPos - cp.vPos).Length();
											// Unit vector from cp toward the joint; otherCP is
											// placed on the far side of the joint along it, so cp,
											// the joint and otherCP stay collinear. A zero vector,
											// with cp on the joint, skips the move.
											Vector3 vDir = My3DUtil.NormalizeVector3(cpJoint.vPos - cp.vPos);
											if (vDir != Vector3.Zero)
											{
												var f_length_latPt = (otherCP.vPos - cpJoint.vPos).Length();
												// With exactly Shift and Control held, the opposite
												// handle takes cp's distance to the joint; otherwise
												// it keeps its own length. For example, with cp at
												// (0,0,0), the joint at (1,0,0) and otherCP 3 away,
												// otherCP moves to (4,0,0), or to (2,0,0) with
												// Shift+Control.
												if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
													f_length_latPt = f_length;
												otherCP.vPos = cpJoint.vPos + f_length_latPt * vDir;
												return true;
											}
										}
										#endregion
									}
								}
							}
							#endregion
						}
					}
				}
			}
			#endregion
			#region CBCurvePoint is Circle Point
			else if (cp.isCirclePt)
			{
				CBCurvePoint cpArcPt_min_angleChange = null, cpArcPt_max_angleChange = null;
				Vector3 vTangentA = Vector3.Zero, vTangentB = Vector3.Zero;
				// Nothing is aligned unless ComputeCicleTangents succeeds; it is given the curve
				// field rather than ptsCB.
				if (CBCurveUnit.ComputeCicleTangents(curve, cp, out cpArcPt_min_angleChange, out cpArcPt_max_angleChange, out vTangentA, out vTangentB))
				{
					int index = -1;
					for (int j = 0; j < ptsCB.Count; j++)
					{
						if (ptsCB[j] == cp)
						{
							index = j;
							break;
						}
					}
					if (index != -1)
					{
						int idxA = index - 2;
						if (idxA < 0 && isEnclosed)
							idxA = ptsCB.Count + idxA;
						int idxB = index + 2;
						if (idxB > ptsCB.Count - 1 && isEnclosed)
							idxB -= ptsCB.Count;
						for (int n = 0; n < 2; n++)
						{
							int idx = (n == 0 ? idxA : idxB);
							if (idx > -1 && idx < ptsCB.Count)
							{
								CBCurvePoint otherCP = (CBCurvePoint)ptsCB[idx];
								#region otherCP is Joint Point
								// Here the point two slots away must be a joint point rather than
								// a control point, and the point between them must also be a
								// joint.
								if (otherCP.IsJointPoint && (otherCP != cp))
								{
									for (int j = 0; j < ptsCB.Count; j++)
									{
										CBCurvePoint cpJointPre = (CBCurvePoint)ptsCB[(ptsCB.Count + j - 1) % ptsCB.Count];
										CBCurvePoint cpJointPost = (CBCurvePoint)ptsCB[(j + 1) % ptsCB.Count];
										if ((cpJointPre == otherCP && cpJointPost == cp) || (cpJointPre == cp && cpJointPost == otherCP))
										{
											CBCurvePoint cpJoint = (CBCurvePoint)ptsCB[j];
											#region (cpJointPre == otherCP && cpJointPost == cp) || (cpJointPre == cp && cpJointPost == otherCP)
											if (cpJoint.IsJointPoint)
											{
												// vTangentB is used when the shared joint is the
												// point reported as min_angleChange, and vTangentA
												// otherwise. otherCP is then set along that tangent
												// from the joint, keeping its distance to the joint.
												Vector3 tangent = (cpJoint == cpArcPt_min_angleChange) ? vTangentB : vTangentA;
												if (tangent != Vector3.Zero)
												{
													// If otherCP is itself a circle point, it is left in
													// place, yet the call still returns true and stops.
													if (!otherCP.isCirclePt)
													{
														float f_length_latPt = (otherCP.vPos - cpJoint.vPos).Length();
														otherCP.vPos = cpJoint.vPos + f_length_latPt * tangent;
													}
													return true;
												}
											}
											#endregion
										}
									}
								}
								#endregion
							}
						}
					}
				}
			}
			#endregion
			#region CBCurvePoint is Joint Point
			else if (cp.IsJointPoint)
			{
				// Locates cp by reference; an end point of an open curve has only one neighbour
				// and is skipped by the test below.
				for (int j = 0; j < ptsCB.Count; j++)
				{
					if (ptsCB[j] == cp)
					{
						#region
						if (isEnclosed ||
							(j != 0 && j != ptsCB.Count - 1))
						{
							// On an open curve j is interior here, so the modulo only wraps for
							// enclosed curves.
							CBCurvePoint cpJointPre = (CBCurvePoint)ptsCB[(ptsCB.Count + j - 1) % ptsCB.Count];
							CBCurvePoint cpJointPost = (CBCurvePoint)ptsCB[(j + 1) % ptsCB.Count];
							#region BOTH CONTROL POINTS
							if (cpJointPre != null && cpJointPost != null &&
								cpJointPre.isControlPt && cpJointPost.isControlPt)
							{
								CBCurvePoint cpJoint = (CBCurvePoint)ptsCB[j];
								// vDir bisects the incoming and outgoing directions at the joint,
								// so both handles end up on one line through it. For example, with
								// pre at (-1,0,0), the joint at the origin and post at (0,2,0),
								// vDiffA (1,0,0) plus vDirA (0,1,0) normalises to about
								// (0.707,0.707,0).
								Vector3 vDiffA = My3DUtil.NormalizeVector3(cpJoint.vPos - cpJointPre.vPos);
								Vector3 vDirA = My3DUtil.NormalizeVector3(cpJointPost.vPos - cpJoint.vPos);
								Vector3 vDir = My3DUtil.NormalizeVector3(vDiffA + vDirA);
								if (vDir != Vector3.Zero)
								{
									// Both handles are shifted by vMoved only after vDir is
									// computed, so the direction comes from the positions before
									// the shift and the lengths from the positions after it.
									cpJointPre.vPos += vMoved;
									cpJointPost.vPos += vMoved;
									var f_length_cpA = (cpJointPre.vPos - cpJoint.vPos).Length();
									var f_length_cpB = (cpJointPost.vPos - cpJoint.vPos).Length();
									// Shift+Control sets both handle lengths to their mean; for
									// example, lengths 1 and 3 become 2 each.
									if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
										f_length_cpA = f_length_cpB = 0.5f * (f_length_cpA + f_length_cpB);
									cpJointPre.vPos = cpJoint.vPos - f_length_cpA * vDir;
									cpJointPost.vPos = cpJoint.vPos + f_length_cpB * vDir;
									return true;
								}
							}
							#endregion
							#region one pre or post is ControlPoint
							else if (cpJointPre != null && cpJointPost != null &&
									(cpJointPre.isControlPt || cpJointPost.isControlPt) &&
									(!cpJointPre.isCirclePt && !cpJointPost.isCirclePt))
							{
								// cpCBPt is the control-point neighbour and cpLatPt the plain one;
								// the case where both are control points was taken by the branch
								// above.
								CBCurvePoint cpCBPt, cpLatPt;
								if (cpJointPre.isControlPt)
								{
									cpCBPt = cpJointPre;
									cpLatPt = cpJointPost;
								}
								else
								{
									cpLatPt = cpJointPre;
									cpCBPt = cpJointPost;
								}
								// The control point goes on the extension of the line from cpLatPt
								// through cp, beyond cp, at its current distance from cp, so the
								// segment and the handle stay collinear.
								Vector3 vDir = My3DUtil.NormalizeVector3(cp.vPos - cpLatPt.vPos);
								if (vDir != Vector3.Zero)
								{
									float f_length_cp = (cpCBPt.vPos - cp.vPos).Length();
									cpCBPt.vPos = cp.vPos + f_length_cp * vDir;
									return true;
								}
							}
							#endregion
							#region one pre or post is A Circle Point
							else if (cpJointPre != null && cpJointPost != null &&
									(cpJointPre.isCirclePt || cpJointPost.isCirclePt) &&
									(!cpJointPre.isControlPt && !cpJointPost.isControlPt))
							{
								CBCurvePoint cpCBCircle = null;
								CBCurvePoint cpLatPt = null;
								if (cpJointPre.isCirclePt)
								{
									cpCBCircle = cpJointPre;
									cpLatPt = cpJointPost;
								}
								else if (cpJointPost.isCirclePt)
								{
									cpCBCircle = cpJointPost;
									cpLatPt = cpJointPre;
								}
								if (cpCBCircle != null && cpLatPt != null)
								{
									// With a plain neighbour on the other side, the circle point
									// itself is moved. Otherwise that neighbour is a circle point
									// too, and the else branch moves it instead.
									if (!cpLatPt.isCirclePt && !cpLatPt.isControlPt)
									{
										CBCurvePoint cpJoint_opposite = null;
										// Finds the circle point's neighbour on the side away from
										// cp. On an open curve, a circle point at either end
										// leaves cpJoint_opposite null, and nothing moves.
										for (int k = 0; k < ptsCB.Count; k++)
										{
											if (ptsCB[k] == cpCBCircle)
											{
												int idx_2 = k - 1;
												if (idx_2 < 0 && isEnclosed)
													idx_2 = ptsCB.Count + idx_2;
												int idx_3 = k + 1;
												if (idx_3 > ptsCB.Count - 1 && isEnclosed)
													idx_3 -= ptsCB.Count;
												if (idx_2 > -1 && idx_2 < ptsCB.Count && idx_3 > -1 && idx_3 < ptsCB.Count)
												{
													if (ptsCB[idx_2] == cp)
														cpJoint_opposite = (CBCurvePoint)ptsCB[idx_3];
													else
														cpJoint_opposite = (CBCurvePoint)ptsCB[idx_2];
												}
												break;
											}
										}
										if (cpJoint_opposite != null &&
											!cpJoint_opposite.isCirclePt &&
											!cpJoint_opposite.isControlPt)
										{
											// The circle point's new position is whatever
											// GetCircleSideTangentPoint returns for the plain
											// neighbour, cp and the opposite joint.
											cpCBCircle.vPos = CBCurveUnit.GetCircleSideTangentPoint(cpLatPt, cp, cpJoint_opposite);
											return true;
										}
									}
									else
									{
										CBCurvePoint cpArcPt_min_angleChange = null, cpArcPt_max_angleChange = null;
										Vector3 vTangentA = Vector3.Zero, vTangentB = Vector3.Zero;
										Vector3 vTangent;
										// Tangents belong to cpCBCircle. Here vTangentA is chosen
										// when cp is the min_angleChange point, and the neighbour
										// circle point is set along it, keeping its distance to
										// cp.
										if (CBCurveUnit.ComputeCicleTangents(curve, cpCBCircle, out cpArcPt_min_angleChange, out cpArcPt_max_angleChange, out vTangentA, out vTangentB))
										{
											if (cp == cpArcPt_min_angleChange)
												vTangent = vTangentA;
											else
												vTangent = vTangentB;
											var f_length = (cpLatPt.vPos - cp.vPos).Length();
											cpLatPt.vPos = cp.vPos + f_length * vTangent;
											return true;
										}
									}
								}
							}
							#endregion
							#region both are Latitude Points
							else if (cpJointPre != null && cpJointPost != null 
								&& !cpJointPre.isCirclePt && !cpJointPre.isControlPt
								&& !cpJointPost.isCirclePt && !cpJointPost.isControlPt)
							{
								// the point is center of cpLatPtPre & cpLatPtPost
								cp.vPos = 0.5f * (cpJointPre.vPos + cpJointPost.vPos);
								return true;
							}
							#endregion
						}
						#endregion
					}
				}
			}
			#endregion
			// Reached when cp has no role flag set, is not in ptsCB, or no case above made a
			// change.
			return false;
		}
		/// <summary>
		/// Applies an arc height to the selected points, where a negative height means half the
		/// chord between the bounding points. The undo record is added before any point moves.
		/// </summary>
		private void SetCBCirclePointBaseOnArcHeight(float height)
        {
            if (curve != null && curve.curveCBPts != null)
            {
                // Snapshot of selectedCBPts, taken before any point is moved.
                System.Collections.ArrayList l_selectedCBPts = new System.Collections.ArrayList();
                foreach (CBCurvePoint cbPt in this.selectedCBPts)
                {
                    l_selectedCBPts.Add(cbPt);
                }
                if (l_selectedCBPts.Count > 0)
                {
                    undoRedoManager.AddRecord();
                    // A full-circle curve is changed only when exactly one control point is
                    // selected. Any other selection there moves nothing, though the undo record
                    // and the rebuild still happen.
                    if (curve.IsCBFullCircleCurve)
                    {
                        if (l_selectedCBPts.Count == 1)
                        {
                            CBCurvePoint cbPt = (CBCurvePoint)l_selectedCBPts[0];
                            if (cbPt.isControlPt)
                            {
                                // Reads the first three curve points. If index 1 is a control
                                // point, pt1 and pt2 are swapped, and the edit proceeds only when
                                // the selected point is pt2 after that.
                                CBCurvePoint pt0 = (CBCurvePoint)curve.curveCBPts[0];
                                CBCurvePoint pt1 = (CBCurvePoint)curve.curveCBPts[1];
                                CBCurvePoint pt2 = (CBCurvePoint)curve.curveCBPts[2];
                                CBCurvePoint pt0Joint = pt0;
                                if (pt1.isControlPt)
                                {
                                    CBCurvePoint pt = pt1;
                                    pt1 = pt2;
                                    pt2 = pt;
                                }
                                if (cbPt == pt2)
                                {
                                    // Projects pt2 onto the line from pt1 toward pt0. If the
                                    // projection falls on pt0's side beyond three quarters of that
                                    // segment, pt0 is replaced by a new point twice as far from
                                    // pt1, and that point is not added to the curve. For example,
                                    // with pt1 at the origin, pt0 at (1,0,0) and a projection at
                                    // 0.8, pt0 becomes (2,0,0).
                                    Vector3 vDir = My3DUtil.NormalizeVector3(pt0.vPos - pt1.vPos);
                                    Vector3 vProjPoint = pt1.vPos + Vector3.Dot(pt2.vPos - pt1.vPos, vDir) * vDir;
                                    if (Vector3.Dot(vProjPoint - pt1.vPos, pt0.vPos - pt1.vPos) > 0)
                                    {
                                        float f = (pt0.vPos - pt1.vPos).Length();
                                        if ((vProjPoint - pt1.vPos).Length() > 0.75f * f)
                                        {
                                            pt0 = new CBCurvePoint(pt0.vPos + pt0.vPos - pt1.vPos, false, false);
                                        }
                                    }
                                    // The default height uses pt0 after any replacement, so in
                                    // that example it is 1 rather than 0.5.
                                    if (height < 0)
                                        height = 0.5f * (pt0.vPos - pt1.vPos).Length();
                                    ReferenceVector3 pt_circleRefPt = CBCurveUnit.GetCirclePointFromArcHeight(pt0, pt2, pt1, height);
                                    if (pt_circleRefPt != null)
                                    {
                                        pt2.vPos = pt_circleRefPt.v;
                                    }
                                    else
                                    {
                                        // When no circle point comes back, pt2 falls back to the
                                        // midpoint of the real first point and pt1.
                                        pt2.vPos = 0.5f * (pt0Joint.vPos + pt1.vPos);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Each pass computes targets for all selected points from the current
                        // positions, then applies them all, so no target sees another point's move
                        // within the same pass. Only a height of exactly zero runs all 100 passes;
                        // any other height stops after the first.
                        int n_loop = 100;
                        for (int j = 0; j < n_loop; j++)
                        {
                            ArrayList a_cpA = new ArrayList();
                            ArrayList a_cpB = new ArrayList();
                            ArrayList a_circleRefPt = new ArrayList();
                            foreach (CBCurvePoint cpM in l_selectedCBPts)
                            {
                                ReferenceVector3 pt_circleRefPt;
                                CBCurvePoint cpA, cpB;
                                SetCBCirclePointBaseOnArcHeight(cpM, height, out pt_circleRefPt, out cpA, out cpB);
                                a_circleRefPt.Add(pt_circleRefPt);
                                a_cpA.Add(cpA);
                                a_cpB.Add(cpB);
                            }
                            for (int i = 0; i < l_selectedCBPts.Count; i++)
                            {
                                CBCurvePoint cpM = (CBCurvePoint)l_selectedCBPts[i];
                                ReferenceVector3 refPt = (ReferenceVector3)a_circleRefPt[i];
                                CBCurvePoint cpJointA = (CBCurvePoint)a_cpA[i];
                                CBCurvePoint cpJointB = (CBCurvePoint)a_cpB[i];
                                // A point with no circle target but with both bounding points goes
                                // to their midpoint; with neither, it stays put.
                                if (refPt != null)
                                {
                                    cpM.vPos = refPt.v;
                                }
                                else
                                if (cpJointA != null && cpJointB != null)
                                {
                                    cpM.vPos = 0.5f * (cpJointA.vPos + cpJointB.vPos);
                                }
                            }
                            if (height != 0)
                                break;
                        }
                    }
                    // Rebuilds the curve units from the moved points and sets
                    // changeFlags.selectionChanged on modelDesigner.
                    BuildCBCurveUnits();
                    this.modelDesigner.changeFlags.selectionChanged = true;
                }
            }
        }

        /// <summary>
        /// Computes the target for one point without moving anything. refPt is the arc point for
        /// the given height, or null, and cpJointA and cpJointB are the bounding points used, or
        /// null. A negative height is replaced by half the distance between those bounding points.
        /// </summary>
        private void SetCBCirclePointBaseOnArcHeight(CBCurvePoint cpM, float height, out ReferenceVector3 refPt, out CBCurvePoint cpJointA, out CBCurvePoint cpJointB)
        {
            refPt = null;
			cpJointA = null;
			cpJointB = null;
			CBCurvePoint cpA, cpB;

            // Nothing is computed unless GetAdjCBCurvePoints returns neighbours on both sides of
            // cpM.
            Curve.GetAdjCBCurvePoints(curve.curveCBPts, curve.isEnclosed, cpM, out cpA, out cpB);
            if (cpA != null && cpB != null)
            {
                if (cpM.IsJointPoint)
                {
                    // A joint point is placed only when both neighbours are joints, and it is
                    // arced between them.
                    if (cpA.IsJointPoint && cpB.IsJointPoint)
                    {
                        cpJointA = cpA;
                        cpJointB = cpB;
                        if (height < 0)
                            height = 0.5f * (cpJointA.vPos - cpJointB.vPos).Length();
                        refPt = CBCurveUnit.GetCirclePointFromArcHeight(cpA, cpM, cpB, height);
                    }
                }
                else
                if (!cpA.IsJointPoint || !cpB.IsJointPoint)
                {
                    // Reached when cpM is not a joint and at least one neighbour is not a joint.
                    // The circle point that defines the arc is cpM, else cpA, else cpB, checked in
                    // that order.
                    CBCurvePoint cp = null;
                    if (cpM.isCirclePt)
                        cp = cpM;
                    else if (cpA.isCirclePt)
                        cp = cpA;
                    else if (cpB.isCirclePt)
                        cp = cpB;
                    if (cp != null)
                    {
                        int j = -1;
                        for (int i = 0; i < curve.curveCBPts.Count; i++)
                        {
                            if (curve.curveCBPts[i] == cp)
                            {
                                j = i;
                                break;
                            }
                        }
                        if (j != -1)
                        {
                            // Walks back up to two slots from the circle point to find a joint,
                            // wrapping for enclosed curves. For example, with 5 enclosed points
                            // and j 0, it checks index 4 and then index 3.
                            CBCurvePoint cpA_1 = null;
                            int n = j - 1;
                            if (curve.isEnclosed)
                                n = (curve.curveCBPts.Count + n) % curve.curveCBPts.Count;
                            if (n > -1 && n < curve.curveCBPts.Count)
                            {
                                CBCurvePoint cpT = (CBCurvePoint)curve.curveCBPts[n];
                                if (cpT.IsJointPoint)
                                    cpA_1 = cpT;
                                else
                                {
                                    n--;
                                    if (curve.isEnclosed)
                                        n = (curve.curveCBPts.Count + n) % curve.curveCBPts.Count;
                                    if (n > -1 && n < curve.curveCBPts.Count)
                                    {
                                        cpT = (CBCurvePoint)curve.curveCBPts[n];
                                        if (cpT.IsJointPoint)
                                            cpA_1 = cpT;
                                    }
                                }
                            }
                            // The same walk, forward, for the joint after the circle point.
                            CBCurvePoint cpB_1 = null;
                            int m = j + 1;
                            if (curve.isEnclosed)
                                m = (curve.curveCBPts.Count + m) % curve.curveCBPts.Count;
                            if (m > -1 && m < curve.curveCBPts.Count)
                            {
                                CBCurvePoint cpT = (CBCurvePoint)curve.curveCBPts[m];
                                if (cpT.IsJointPoint)
                                    cpB_1 = cpT;
                                else
                                {
                                    m++;
                                    if (curve.isEnclosed)
                                        m = (curve.curveCBPts.Count + m) % curve.curveCBPts.Count;
                                    if (m > -1 && m < curve.curveCBPts.Count)
                                    {
                                        cpT = (CBCurvePoint)curve.curveCBPts[m];
                                        if (cpT.IsJointPoint)
                                            cpB_1 = cpT;
                                    }
                                }
                            }
                            if (cpA_1 != null && cpB_1 != null)
                            {
                                cpJointA = cpA_1;
                                cpJointB = cpB_1;
                                if (height < 0)
                                    height = 0.5f * (cpJointA.vPos - cpJointB.vPos).Length();
                                refPt = CBCurveUnit.GetCirclePointFromArcHeight(cpA_1, cp, cpB_1, height);
                                // When the circle point is a neighbour rather than cpM, the target
                                // is reflected through the chord midpoint if it lies opposite cpM.
                                // For example, with the midpoint at the origin, refPt (0,1,0) and
                                // cpM at (0,-0.3,0), the dot product is -0.3, so refPt becomes
                                // (0,-1,0).
                                if (refPt != null && cpM != cp)
                                {
                                    Vector3 vMid = 0.5f * (cpA_1.vPos + cpB_1.vPos);
                                    if (Vector3.Dot(refPt.v - vMid, cpM.vPos - vMid) < 0)
                                    {
                                        refPt.v = 2 * vMid - refPt.v;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no circle point nearby, the bounding joints come from
                        // GetAdjCBJointPoints and the arc runs through cpM itself.
                        CBCurvePoint cpA_1, cpB_1;
                        Curve.GetAdjCBJointPoints(curve.curveCBPts, curve.isEnclosed, cpM, out cpA_1, out cpB_1);
                        if (cpA_1 != null && cpB_1 != null)
                        {
                            cpJointA = cpA_1;
                            cpJointB = cpB_1;
                            if (height < 0)
                                height = 0.5f * (cpJointA.vPos - cpJointB.vPos).Length();
                            refPt = CBCurveUnit.GetCirclePointFromArcHeight(cpA_1, cpM, cpB_1, height);
                        }
                    }
                }
                else
                {
                    // cpM is not a joint but both neighbours are, so the arc runs between the
                    // immediate neighbours. The range test stops at the ends of an open curve,
                    // where m is -1 or n equals the count.
                    int j = -1;
                    for (int i = 0; i < curve.curveCBPts.Count; i++)
                    {
                        if (curve.curveCBPts[i] == cpM)
                        {
                            j = i;
                            break;
                        }
                    }
                    if (j != -1)
                    {
                        int m = j - 1;
                        int n = j + 1;
                        if (curve.isEnclosed)
                        {
                            m = (curve.curveCBPts.Count + m) % curve.curveCBPts.Count;
                            n = (curve.curveCBPts.Count + n) % curve.curveCBPts.Count;
                        }
                        if (m > -1 && n < curve.curveCBPts.Count)
                        {
                            CBCurvePoint cpB_1 = (CBCurvePoint)curve.curveCBPts[m];
                            CBCurvePoint cpA_1 = (CBCurvePoint)curve.curveCBPts[n];
                            cpJointA = cpB_1;
                            cpJointB = cpA_1;
                            if (height < 0)
                                height = 0.5f * (cpJointA.vPos - cpJointB.vPos).Length();
                            refPt = CBCurveUnit.GetCirclePointFromArcHeight(cpB_1, cpM, cpA_1, height);
                        }
                    }
                }
            }
        }
    }
}
