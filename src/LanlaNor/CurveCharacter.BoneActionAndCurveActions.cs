/*
 * Plays curve-shaped animation data back onto a curve character and defines the nested classes
 * that hold that data. A CurveCharacterAnimation owns one CurveActionObject, which holds a list of
 * CurveAction entries, one per curve. Each CurveAction holds an array of CurveVertexAction step
 * tracks, one per control point, and each step carries a timed CubicPoint. ApplyBoneAction
 * rebuilds the character's curves from the first step of every track, then hands the animation to
 * the base class. The clone and transplant methods deep-copy this tree and re-bind each copied
 * node to the new owning animation, and SortTime refreshes a cached latest key time.
 */
using System;
using System.Drawing;
using System.Collections;

using SlimDX;
using SlimDX.Direct3D9;

using Rectangle = System.Drawing.Rectangle;

namespace LanlaNor
{
    public partial class CurveCharacter : Character, ICurveHolder
    {
        public static bool ModifyNaturalTangentEnabled = false;

        private static ArrayList devices = new ArrayList();

        #region 方法重载与覆写
        /// <summary>
        /// Replaces the whole curve list with one freshly built Curve per CurveAction, in the same
        /// order, so curve index N always matches curve action index N. The direct cast throws for
        /// a non-curve action, while a null action passes the cast and leaves the character with no
        /// curves. The same happens when there are no curve actions, because the list is cleared
        /// before the check.
        /// </summary>
        public override void ApplyBoneAction(BoneAction boneActionIn)
        {
            CurveCharacterAnimation curveCharacterAnimationTmp = (CurveCharacterAnimation)boneActionIn;

            // The old curves are copied aside before the list is replaced, so design mode can
            // still read which point was highlighted on the curve at the same index.
            ArrayList curvesTmp = new ArrayList();
            foreach (Curve curveTmp in curves)
            {
                curvesTmp.Add(curveTmp);
            }

            curves = new ArrayList();

            if (curveCharacterAnimationTmp != null && curveCharacterAnimationTmp.curveActionObject != null &&
                curveCharacterAnimationTmp.curveActionObject.curveActions.Count > 0)
            {
                for (int curveTag = 0; curveTag < curveCharacterAnimationTmp.curveActionObject.curveActions.Count; curveTag++)
                {
                    // The curve is added to curves before it is filled because the compute helpers
                    // below receive this character and curveTag, not the curve itself. A
                    // CurveAction without vertex actions still yields a curve, but one with no
                    // points.
                    Curve curveObj = new Curve(this);
                    curves.Add(curveObj);

                    CurveAction curveActionTmp = (CurveAction)curveCharacterAnimationTmp.curveActionObject.curveActions[curveTag];

                    Curve curve = null;
                    if (curvesTmp.Count > curveTag)
                    {
                        curve = (Curve)curvesTmp[curveTag];
                    }

                    if (curveActionTmp.curveVertexActions != null && curveActionTmp.curveVertexActions.Length > 0)
                    {
                        // Stays -1 unless design mode finds a highlighted point on the old curve;
                        // only the first highlighted point is kept.
                        int pointIndex = -1;
                        if (isInDesignMode && curve != null)
                        {
                            int scanIndex = -1;
                            foreach (CubicPoint cp in curve.points)
                            {
                                scanIndex++;
                                if (cp.highLighted)
                                {
                                    pointIndex = scanIndex;
                                    break;
                                }
                            }
                        }

                        // Only the first step of each vertex track is used here, so every track
                        // must have at least one step. The point is cloned so that editing the
                        // curve does not change the stored key.
                        foreach (CurveVertexAction curveVertexActionTmp in curveActionTmp.curveVertexActions)
                        {
                            curveObj.points.Add(((CurveVertexActionStep)curveVertexActionTmp.steps[0]).point.Clone());
                        }
                        curveObj.isEnclosed = curveActionTmp.isCurveEnclosed;
                        // Auto-naturalizing curves get their data computed from all points; other
                        // curves get their segments set up from the points as given.
                        if (curveActionTmp.isCurveAutoNatralizing)
                        {
                            ComputeDataFromAllPoints(this, curveTag);
                        }
                        else
                        {
                            SetupCurveSegment(this, curveTag);
                        }
                        if (isInDesignMode)
                        {
                            // Only the first curve feeds the object radius.
                            if (curveTag == 0)
                            {
                                ComputeObjectRadius(this, curveTag);
                            }
                            // Only a point strictly inside the rebuilt curve gets its highlight
                            // back, so a highlighted first or last point, or an index past the new
                            // point count, is dropped. If no point was highlighted, pointIndex
                            // stays -1, which this bound also rejects.
                            if (pointIndex > 0 && pointIndex < curveObj.points.Count - 1)
                            {
                                ((CubicPoint)curveObj.points[pointIndex]).highLighted = true;
                            }
                        }
                    }
                }
            }

            // The flag is set even when no curves were built, before the base class applies the
            // rest of the action.
            canUpdate = true;


            base.ApplyBoneAction(curveCharacterAnimationTmp);
        }

        public override void ApplyAnimationBlendingCharacterBoneAction(BoneAction boneActionIn)
        {
            // Curve data is copied from the blending character before the base blending runs, so
            // the cast fails if that character is not a CurveCharacter.
            TransplantCurveData((CurveCharacter)animationBlendingCharacter);
            base.ApplyAnimationBlendingCharacterBoneAction(boneActionIn);
        }

        /// <summary>
        /// Picks a line width from the spline vertex size. For example, a size of 30 gives
        /// line_WD4, 16 gives line_WD2, and 11 or less gives line_WD1, because both bounds are
        /// strict.
        /// </summary>
        public Line GetDrawLine()
        {
            if (Curve.SplineVertexSize > 23)
            {
                return graphicWindow.line_WD4;
            }
            else if (Curve.SplineVertexSize > 11)
            {
                return graphicWindow.line_WD2;
            }
            else
            {
                return graphicWindow.line_WD1;
            }
        }

        public AbstractGraphicWindow GetGraphicWindow()
        {
            return graphicWindow;
        }
        #endregion

        #region 方法扩展与封装
        public Matrix GetCurveHoldingMatrix()
        {
            // Uses the root's first child when it has one, otherwise the root itself; either frame
            // must be a FrameDerived or the cast throws.
            FrameDerived rootChildFrame = (frameRoot.FirstChild != null ? (FrameDerived)frameRoot.FirstChild : frameRoot);
            return rootChildFrame.CombinedTransformationMatrix;
        }

        public Vector3 AdvancePointInView(Vector3 vPos, Matrix matVP)
        {
            // The character-level adjustment runs first, then the result is projected by matVP.
            // TransformCoordinate divides by w, so the output is in post-projection coordinates.
            return Vector3.TransformCoordinate(Character.AdvancePointInView(this, vPos), matVP);
        }

        public bool IsFirstCurve(Curve curve)
        {
            // Compares references with the first curve, so it needs a non-empty curves list;
            // indexing an empty ArrayList throws ArgumentOutOfRangeException.
            bool isFirstCurve = (curve == curves[0]);
            return isFirstCurve;
        }

        public bool CanDrawHighlight()
        {
            // Outside modeling, highlights are always drawn; inside modeling they need a character
            // selected for animation design plus vertex mode or the window's spline-point
            // selectable mode.
            if (!isInModeling)
            {
                return true;
            }
            if (isSelectedForAnimationDesign && (isInVertexMode || (graphicWindow.IsInSplinePointSelectableMode)))
            {
                return true;
            }
            return false;
        }

        public void UpdateCurveFromPoints()
        {
            // Recomputes only the curve at index 0.
            ComputeDataFromAllPoints(this, 0);
        }
        #endregion
    }

    public partial class CurveCharacter
    {
        /// <summary>
        /// The animation type for curve characters; it adds the curve data tree and a cached latest
        /// curve key time to the base bone action.
        /// </summary>
        public class CurveCharacterAnimation : BoneAction
        {
            public CurveActionObject curveActionObject;
            public int maxCurveActionKeyTime;

            /// <summary>
            /// Delegates to the curve action object and falls back to 0 when there is none. Reading
            /// it also rewrites each CurveAction's maxActionTime.
            /// </summary>
            private int MaxCurveActionKeyTime
            {
                get
                {
                    int maxTime = 0;
                    if (curveActionObject != null)
                    {
                        return curveActionObject.MaxCurveActionKeyTime;
                    }
                    return maxTime;
                }
            }

            public override int MaxActionKeyTime
            {
                get {
                    // The overall length is the latest key among position, frame, effect, curve
                    // and additional tracks. For example, keys ending at 40, 0, 0, 55 and 10 give
                    // 55.
                    return Math.Max(MaxPositionKeyTime, Math.Max(MaxFrameActionKeyTime, Math.Max(MaxEffectKeyTime, Math.Max(MaxCurveActionKeyTime, MaxAdditionalActionKeyTime))));
                }
            }

            public CurveCharacterAnimation(Character character, Type type, float scale) : base(character, type, scale)
            {
                // A new animation starts with one CurveAction whose vertex-action array is null,
                // so it contributes no key time until tracks are assigned.
                curveActionObject = new CurveActionObject(this); // 先创建一个对象吧
                curveActionObject.curveActions.Add(new CurveAction(this));
            }

            public override BoneAction CreateNewInstance()
            {
                // Returns an empty animation with the same character, type and scale; none of this
                // instance's curve data is copied.
                return new CurveCharacterAnimation(character, type, scale);
            }

            /// <summary>
            /// Copies only the cached latest curve key time; the curve data itself is copied by
            /// Transplant and the Clone overloads.
            /// </summary>
            protected override void TransplantCommonProperties(BoneAction sourceAction, BoneAction targetAction, bool changeDefaultData)
            {
                ((CurveCharacterAnimation)targetAction).maxCurveActionKeyTime = ((CurveCharacterAnimation)sourceAction).maxCurveActionKeyTime;
                base.TransplantCommonProperties(sourceAction, targetAction, changeDefaultData);
            }

            public override BoneAction Clone()
            {
                // The base clone is cast back to this type, and the curve tree is deep-cloned so
                // that its nodes point at the new animation rather than this one.
                CurveCharacterAnimation curveAnimation = (CurveCharacterAnimation)base.Clone();
                if (curveActionObject != null)
                {
                    curveAnimation.curveActionObject = curveActionObject.Clone(curveAnimation);
                }
                else
                {
                    curveAnimation.curveActionObject = null;
                }
                return curveAnimation;
            }

            public override void Transplant(BoneAction boneAction, bool changeDefaultData)
            {
                // Copies in the other direction from Clone: the source animation's curve tree is
                // deep-cloned into this instance and re-bound to it.
                base.Transplant(boneAction, changeDefaultData);
                CurveCharacterAnimation curveAnimation = (CurveCharacterAnimation)boneAction;
                if (curveAnimation.curveActionObject != null)
                {
                    curveActionObject = curveAnimation.curveActionObject.Clone(this);
                }
                else
                {
                    curveActionObject = null;
                }
            }

            public override BoneAction Clone(Character character, BaseSoundManager soundManager)
            {
                // Unlike the parameterless Clone, this overload calls SortTime afterwards, so the
                // cached latest key time matches the copied data.
                CurveCharacterAnimation curveAnimation = (CurveCharacterAnimation)base.Clone(character, soundManager);
                if (curveActionObject != null)
                {
                    curveAnimation.curveActionObject = curveActionObject.Clone(curveAnimation);
                }
                else
                {
                    curveAnimation.curveActionObject = null;
                }
                curveAnimation.SortTime();
                return curveAnimation;
            }

            public override void SortTime()
            {
                base.SortTime();
                // Runs after the base sort and stores the recomputed latest curve key time in the
                // public field.
                maxCurveActionKeyTime = MaxCurveActionKeyTime;
            }
        }

        public partial class CurveVertexAction : BaseStepContainer
        {
            public CurveCharacterAnimation action;
            /// <summary>
            /// Defaults to -1.
            /// </summary>
            public int curveAttachToIndex = -1;

            public CurveVertexAction(CurveCharacterAnimation action)
            {
                this.action = action;
                // Both the typed field and the base container's boneAction are set to the same
                // animation.
                boneAction = action;
            }

            public CurveVertexAction Clone(CurveCharacterAnimation action)
            {
                CurveVertexAction curveVertexActionTmp = new CurveVertexAction(action);
                curveVertexActionTmp.curveAttachToIndex = curveAttachToIndex;
                foreach (BaseStep curveVertexActionStepTmp in steps)
                {
                    // Each copied step is re-parented to the new container instead of the one it
                    // came from.
                    curveVertexActionTmp.steps.Add(curveVertexActionStepTmp.Clone((BaseStepContainer)curveVertexActionTmp));
                }

                return curveVertexActionTmp;
            }

            /// <summary>
            /// Scans the steps in order and keeps the last one whose time is at or before the
            /// reading, so the steps must be sorted by time. For example, with steps at 0, 10 and
            /// 20, a reading of 15 gives index 1 and a reading of 20 gives index 2. A reading below
            /// the first time, or an empty list, gives null and -1.
            /// </summary>
            public void GetCurrentStep(float timeScaleReading,
                out CurveVertexActionStep currentStep, out int currentStepSquenceNo)
            {
                currentStep = null;
                currentStepSquenceNo = -1;
                for (int i = 0; i < steps.Count; i++)
                {
                    CurveVertexActionStep curStep = (CurveVertexActionStep)steps[i];
                    if (curStep.timeScaleReading > timeScaleReading)
                    {
                        // 眼下时刻即时点没有抵达这个状态的时间点，退出
                        break;
                    }
                    currentStepSquenceNo = i;
                    currentStep = curStep;
                }
            }

            /// <summary>
            /// The next step is filled only when a current step exists and is not the last one.
            /// With steps at 0, 10 and 20, a reading of 25 gives current index 2 and next null.
            /// </summary>
            public void GetCurrentAndNextSteps(float timeScaleReading,
                out CurveVertexActionStep currentStep, out int currentStepSquenceNo, out CurveVertexActionStep nextStep, out int nextStepSquenceNo)
            {
                currentStep = null;
                currentStepSquenceNo = -1;

                nextStep = null;
                nextStepSquenceNo = -1;


                GetCurrentStep(timeScaleReading, out currentStep, out currentStepSquenceNo);

                if (currentStep != null)
                {
                    if (currentStepSquenceNo < steps.Count - 1)
                    {
                        nextStepSquenceNo = currentStepSquenceNo + 1;
                        nextStep = (CurveVertexActionStep)steps[nextStepSquenceNo];
                    }
                }
            }

            /// <summary>
            /// The previous step is filled only when the current index is above 0. A reading of 5
            /// with steps at 0 and 10 gives no previous step, current 0 and next 1.
            /// </summary>
            public void GetPrevAndCurrentAndNextSteps(float timeScaleReading,
                out CurveVertexActionStep prevStep, out int prevStepSquenceNo,
                out CurveVertexActionStep currentStep, out int currentStepSquenceNo, out CurveVertexActionStep nextStep, out int nextStepSquenceNo)
            {
                prevStep = null;
                prevStepSquenceNo = -1;

                currentStep = null;
                currentStepSquenceNo = -1;

                nextStep = null;
                nextStepSquenceNo = -1;


                GetCurrentAndNextSteps(timeScaleReading, out currentStep, out currentStepSquenceNo, out nextStep, out nextStepSquenceNo);

                if (currentStep != null)
                {
                    if (currentStepSquenceNo > 0)
                    {
                        prevStepSquenceNo = currentStepSquenceNo - 1;
                        prevStep = (CurveVertexActionStep)steps[prevStepSquenceNo];
                    }
                }
            }
        }

        public class CurveVertexActionStep : BaseStep
        {
            /// <summary>
            /// The control point this step keys; clones copy it deeply.
            /// </summary>
            public CubicPoint point;
            public float curveAttachingPos;

            public CurveVertexActionStep() : base() { }

            public CurveVertexActionStep(CurveVertexAction curveVertexAction, CubicPoint point)
                : base()
            {
                parent = curveVertexAction;
                this.point = point;
            }

            public override BasicStep Clone(int timeScaleReading)
            {
                // Copies the step, then overrides its time with the given reading.
                BasicStep vet = Clone();
                vet.timeScaleReading = timeScaleReading;
                return vet;
            }

            public override BasicStep Clone()
            {
                
                // Copies the timing and softening fields one by one and deep-clones point, which
                // must not be null. The parent reference is shared with the source step.
                return new CurveVertexActionStep()
                {
                    timeScaleReading = timeScaleReading,
                    parent = parent,

                    softingStart = softingStart,
                    softingFinish = softingFinish,

                    smothStart = smothStart,
                    smothFinish = smothFinish,

                    softTf = softTf,
                    softTfm = softTfm,
                    softTr = softTr,
                    softTrm = softTrm,


                    point = point.Clone(),
                    curveAttachingPos = curveAttachingPos
                };


            }

            public override BasicStep Clone(BaseStepContainer parent)
            {
                // Same copy as Clone(), but attached to the given container.
                BasicStep vet = Clone();
                vet.parent = parent;
                return vet;
            }
        }

        /// <summary>
        /// Holds the per-curve actions of one animation, in curve order.
        /// </summary>
        public class CurveActionObject
        {
            public CurveCharacterAnimation action;
            public ArrayList curveActions = new ArrayList();

            /// <summary>
            /// For each curve action with vertex tracks, resets and recomputes its maxActionTime as
            /// the latest final-step time across its tracks; it reads only the last step of each
            /// track, so steps must be sorted. For example, tracks ending at 30 and 45 give 45.
            /// Curve actions without tracks keep their old maxActionTime and are left out of the
            /// overall maximum.
            /// </summary>
            public int MaxCurveActionKeyTime
            {
                get
                {
                    int maxTime = 0;
                    if (curveActions != null && curveActions.Count > 0)
                    {
                        foreach (CurveAction curveActionTmp in curveActions)
                        {
                            if (curveActionTmp.curveVertexActions != null && curveActionTmp.curveVertexActions.Length > 0)
                            {
                                curveActionTmp.maxActionTime = 0;
                                foreach (CurveVertexAction cvA in curveActionTmp.curveVertexActions)
                                {
                                    int pMaxTime = 0;
                                    if (cvA.steps.Count > 0)
                                    {
                                        pMaxTime = ((BaseStep)cvA.steps[cvA.steps.Count - 1]).timeScaleReading;
                                    }
                                    if (curveActionTmp.maxActionTime < pMaxTime)
                                    {
                                        curveActionTmp.maxActionTime = pMaxTime;
                                    }
                                }

                                if (maxTime < curveActionTmp.maxActionTime)
                                {
                                    maxTime = curveActionTmp.maxActionTime;
                                }
                            }
                        }
                    }
                    return maxTime;
                }
            }

            public CurveActionObject(CurveCharacterAnimation action)
            {
                this.action = action;
            }

            public CurveActionObject Clone(CurveCharacterAnimation action)
            {
                // Every curve action is deep-cloned and bound to the given animation, keeping the
                // original order.
                CurveActionObject curveActionObject = new CurveActionObject(action);
                foreach (CurveAction curveActionTmp in curveActions)
                {
                    curveActionObject.curveActions.Add(curveActionTmp.Clone(action));
                }
                return curveActionObject;
            }
        }
        public class CurveAction
        {
            public CurveCharacterAnimation action;

            public bool isCurveEnclosed;
            /// <summary>
            /// Defaults to true, so new curves are computed from all their points unless this is
            /// turned off.
            /// </summary>
            public bool isCurveAutoNatralizing = true;
            public CurveVertexAction[] curveVertexActions;
            /// <summary>
            /// Cached latest key time across this curve's tracks; the object-level
            /// MaxCurveActionKeyTime getter rewrites it.
            /// </summary>
            public int maxActionTime;

            public CurveAction(CurveCharacterAnimation action)
            {
                this.action = action;
            }

            public CurveAction Clone(CurveCharacterAnimation action)
            {
                // Flags and the cached time are copied as values. A null track array stays null,
                // while a non-null array is rebuilt with each track cloned for the given
                // animation.
                CurveAction curveActionTmp = new CurveAction(action);
                curveActionTmp.isCurveEnclosed = isCurveEnclosed;
                curveActionTmp.isCurveAutoNatralizing = isCurveAutoNatralizing;
                curveActionTmp.maxActionTime = maxActionTime;
                if (curveVertexActions != null)
                {
                    curveActionTmp.curveVertexActions = new CurveVertexAction[curveVertexActions.Length];
                    for (int i = 0; i < curveVertexActions.Length; i++)
                    {
                        curveActionTmp.curveVertexActions[i] = curveVertexActions[i].Clone(action);
                    }
                }
                return curveActionTmp;
            }
        }
    }
}
