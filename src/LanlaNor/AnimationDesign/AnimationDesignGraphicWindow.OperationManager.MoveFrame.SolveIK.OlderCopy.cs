/*
 * Does the per-arm inverse-kinematics math for dragging bones, moves one bone, and handles bone
 * selection for the move operation. ComputeIKArmRotation measures one joint against a pivot and a
 * move direction, stores the axis, arm length and angles in a shared table, and adds a rotation
 * vector to one of three level slots. SolveIKRotationScale finds weights k1..k3 that make up to
 * three planar vectors cancel, snapping near-zero parts and treating near-parallel vectors as a
 * special case. MoveSingleBone moves a bone through the gizmo or by copying translation, then
 * rebuilds previous-transform matrices so free children stay in place. SelectFrame sets the shared
 * state (targetFrame, IK chain lists, rig frames, method, forceIK) that decides how later drags
 * act, and sets which frames show the scale marker.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow:BaseGraphicWindow
    {
        public partial class OperationManager
        {
            public partial class MoveFrame:LiveOnOperation, ISingleInput, IMoveable
            {
                #region IK operation functions

                //ForceIK:改变中间轴的Local Transform Matrix，让L1的终端节点能到达vEndPt点。L0，L2为构建L1的力臂, 但并不一定是父子关系，也可以内含父子节点关系，此时目的节点低于参考节点或其祖先。       
                //上臂L0，下臂L1（IK位置标志在此），脚跟L2
                void ComputeIKArmRotation(int IKLevel, Vector3 vEndPt,
                                            ref Vector3 vMoveLocal, Matrix matMoveInvert,
                                            FrameDerived pivotFrame, FrameDerived jointFrame,
                                            Hashtable frameRotationDirTable, FrameDerived effectiveFrame, bool inversed,
                                            ref bool streching, ref int numThirdArm, ref float maxGain,
                                            ref Vector3 v1, ref Vector3 v2, ref Vector3 v3,
                                            ref float r1, ref float r2, ref float r3,
                                            out float localArmLength
                                              )
                {
                    // World position of each frame's origin, found by transforming the zero vector
                    // by its combined matrix; both are needed so that all later vectors share the
                    // joint as their origin.
                    Vector3 jointFromWorld = Vector3.TransformCoordinate(Vector3.Zero,
                                                 jointFrame.CombinedTransformationMatrix);
                    Vector3 pivotFromWorld = Vector3.TransformCoordinate(Vector3.Zero,
                                                 pivotFrame.CombinedTransformationMatrix);

                    // vEnd points from the joint to the target and vFromTo from the joint to the
                    // pivot, so cross products and angles below all measure about the joint.
                    Vector3 vEnd = vEndPt - jointFromWorld;
                    Vector3 vFromTo = pivotFromWorld - jointFromWorld;//原位置
                    float fromToAngle = 0.0f;

                    Vector3 vAxisWorld = Vector3.Zero;
                    Vector3 vAxisLocal = Vector3.Zero;

                    //计算system armlength, fromTo alwasy inside 0-180 degree limits, arbitrary direction-vector(up or down, same result)
                    fromToAngle = My3DUtil.GetAngleBetweenTwoVectors(pivotFromWorld - jointFromWorld, vMoveLocal);

                    // Angles above π/2 become π minus the angle, so a direction and its reverse
                    // count alike: 170° becomes 10°, which marks the arm as nearly collinear with
                    // the move.
                    if (fromToAngle > (FloatConstants.PI / 2))
                        fromToAngle = (float)Math.Abs(FloatConstants.PI - fromToAngle);

                    // When the joint-to-pivot arm is within about 0.54° of the move line, its
                    // cross product with the move is too small to give an axis, so the axis comes
                    // from the target vector instead.
                    if (fromToAngle < 0.009424778042692792)//<0.54 degree
                    {
                        float vEndAngle = My3DUtil.GetAngleBetweenTwoVectors(vEnd, vMoveLocal);
                        if (vEndAngle > (FloatConstants.PI / 2))
                        {
                            vEndAngle = (float)Math.Abs(FloatConstants.PI - vEndAngle);
                        }
                        // If the target vector is also collinear with the move, no axis can be
                        // formed and both axes stay zero, which later zeroes the rotation for this
                        // arm.
                        if (vEndAngle < 0.009424778042692792)//<0.54 degree
                        {
                            vAxisWorld = Vector3.Zero;
                            vAxisLocal = Vector3.Zero;
                        }
                        else
                        {
                            // The axis is perpendicular to both the target vector and the move;
                            // any result whose length is not within 0.1 of 1 after normalizing
                            // counts as degenerate and becomes zero.
                            vAxisWorld = Vector3.Cross(vEnd, vMoveLocal);
                            vAxisWorld.Normalize();
                            if (Math.Abs(1.0f - vAxisWorld.Length()) > 0.1f)//scaling may add lenth here
                                vAxisWorld = Vector3.Zero;

                            // TransformNormal with the inverse combined matrix expresses the world
                            // axis in the effective frame's own space, ignoring translation.
                            vAxisLocal = Vector3.TransformNormal(vAxisWorld,
                                                    Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                        }
                    }
                    else
                    {
                        // Same axis construction as the collinear branch, but using the pivot arm
                        // against the move vector.
                        vAxisWorld = Vector3.Cross(pivotFromWorld - jointFromWorld, vMoveLocal);
                        vAxisWorld.Normalize();
                        if (Math.Abs(1.0f - vAxisWorld.Length()) > 0.1f)//scaling may add lenth here
                            vAxisWorld = Vector3.Zero;

                        vAxisLocal = Vector3.TransformNormal(vAxisWorld,
                                                  Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));
                    }

                    //WorldSpace:Must filp Cross(a,b)/Cross(b,a) to make IK arm rotation consistency for partners Arm/LowerArm
                    if (vAxisWorld != Vector3.Zero)
                    {
                        // The computed axis only picks a sign; the axis actually used is the
                        // shared vIKSpinAxis or its negation. For example, a dot product of -0.3
                        // yields -vIKSpinAxis, so partner arms turn about the same line.
                        if (Vector3.Dot(vAxisWorld, vIKSpinAxis) < 0.0f)
                            vAxisWorld = -vIKSpinAxis;
                        else
                            vAxisWorld = vIKSpinAxis;
                    }
                    // Recomputed from the final world axis so the local axis matches the spin-axis
                    // substitution made just above.
                    vAxisLocal = Vector3.TransformNormal(vAxisWorld,
                                             Matrix.Invert(effectiveFrame.CombinedTransformationMatrix));

                    // The same length test as for the world axis; with a zero world axis the local
                    // axis ends up zero too.
                    vAxisLocal.Normalize();
                    if (Math.Abs(1.0f - vAxisLocal.Length()) > 0.1f)//scaling may add lenth here
                        vAxisLocal = Vector3.Zero;

                    //计算局部轴力臂长度(system armlength), fromTo只是进行模长计算，方向与jointFrame无关，长度不变
                    Vector3 vFromToTwist = vFromTo - vAxisWorld * Vector3.Dot(vFromTo, vAxisWorld);
                    // Arm length is the part of the pivot arm perpendicular to the axis. For
                    // vFromTo (3,4,0) and axis (0,1,0), removing the Y part leaves (3,0,0), so the
                    // length is 3; with axis (0,0,1) it would be 5.
                    localArmLength = vFromToTwist.Length();

                    //计算局部系力矩向量，起止点分别为Arm/lowerArm过渡点，和二者的自由端who has no force applies on it
                    //目标向量和力臂向量都考虑为force支点的twist向量.Move input vector也是要被局部化的
                    Vector3 vFromToTwistNormalized = vFromToTwist;
                    // Unit direction of the projected arm, or zero when the arm lies along the
                    // axis.
                    vFromToTwistNormalized.Normalize();
                    if (Math.Abs(1.0f - vFromToTwistNormalized.Length()) > 0.1f)//scaling may add lenth here
                        vFromToTwistNormalized = Vector3.Zero;

                    // The move vector is projected into the same plane perpendicular to the axis,
                    // so both angles below are measured in that rotation plane.
                    Vector3 vMoveLocalTwist = vMoveLocal - vAxisWorld * Vector3.Dot(vMoveLocal, vAxisWorld);
                    vMoveLocalTwist.Normalize();
                    if (Math.Abs(1.0f - vMoveLocalTwist.Length()) > 0.1f)//scaling may add lenth here
                        vMoveLocalTwist = Vector3.Zero;


                    // For nonzero vectors the two angles add up to π: one measures the arm against
                    // the move and the other against the reversed move. Both are stored for
                    // callers.
                    float fromToTwistAngle = My3DUtil.GetAngleBetweenTwoVectors(vFromToTwistNormalized, vMoveLocalTwist);
                    float invFromToTwistAngle = My3DUtil.GetAngleBetweenTwoVectors(vFromToTwistNormalized, -vMoveLocalTwist);//to what extent we should streching/shrinking the length

                    //求出力臂的想要转动的角度，当首先进行的操作是扭转时，将出现偏差。但是总能得到force对对端力臂有力矩值。
                    //当不是首先操作时，要注意最终的增益为force (Arm/LowerArm) 值，如果以ThirdArm作为运算单元将产生巨大力值。
                    //当姿态在逆中微调时，vFromOld拉扯fromToTwist来进行内旋和外旋操作productively
                    if (vFromToTwist != Vector3.Zero &&
                         vMoveLocalTwist != Vector3.Zero &&
                       Vector3.Dot(vFromToTwistNormalized, vMoveLocalTwist) < 0.7f)
                    {
                        // A dot product below 0.7 means the projected arm and move differ by more
                        // than about 45.6°, and stretching is then turned off. This method only
                        // ever clears the flag; setting it is left to the caller.
                        streching = false;
                    }

                    // From here the angle is the in-plane one, folded into [0, π/2] as before, and
                    // it scales the rotation strength below.
                    fromToAngle = fromToTwistAngle;//我们只能负担起绝对势能为低于45度的下转动，没能力向上转动超过45度的角变量，否则必生成overshooting，当然个别例外
                    if (fromToAngle > (FloatConstants.PI / 2))
                    {
                        fromToAngle = (float)Math.Abs(FloatConstants.PI - fromToAngle);
                    }

                    // An arm lying along the axis has no lever in the rotation plane, so the axis
                    // and both angles are zeroed before they are recorded.
                    if (vFromToTwist == Vector3.Zero)
                    {
                        vAxisLocal = Vector3.Zero;
                        vAxisWorld = Vector3.Zero;
                        fromToTwistAngle = 0.0f;
                        invFromToTwistAngle = 0.0f;
                    }

                    //关节处理结果再次被存储，这是我们保存需要寻根关节的动作mapping关系的方法
                    //技巧：这个函数的frameRotationDirTable要求尽量反复被计算，否则，在优先求解了其它轴心后，不能容忍待处理一个轴心后的运作，只有在新轴心下重新运转计算才有意义。
                    frameRotationDirTable[effectiveFrame] =
                           new FrameRotationAxisInfo(vAxisLocal, vAxisWorld, localArmLength,
                                  fromToAngle, fromToTwistAngle, invFromToTwistAngle, inversed);

                    //应用关节处理结果，欲使得第二级框架朝指定点运动
                    //首先做可以肉眼进行的旋转, vEnd含有twist，但linear rotation不包含
                    Vector3 vEndNoTwist = vEnd - vAxisWorld * Vector3.Dot(vEnd, vAxisWorld);

                    // With forceIK off, the tangent vector axis × vEnd is weighted by arm length
                    // times angle. With it on, the bare tangent is used, so all arms push equally
                    // hard whatever their geometry.
                    Vector3 localRotation;
                    if (!forceIK)
                        localRotation = localArmLength * fromToAngle * Vector3.Cross(vAxisWorld, vEndNoTwist);
                    else
                        localRotation = Vector3.Cross(vAxisWorld, vEndNoTwist);
                    // Adds the most this arm could move the end: |vEndNoTwist|·(1 − cos angle).
                    // For length 2 and 60°, that is 2·0.5 = 1.
                    maxGain += vEndNoTwist.Length() * (1.0f - (float)Math.Cos(fromToTwistAngle));//这个值是最大可能轴心转动值

                    // Moves the rotation vector into the move gizmo's space with the inverse
                    // matrix passed in by the caller.
                    localRotation = Vector3.TransformNormal(localRotation, matMoveInvert);

                    // Levels 0 and 1 overwrite their slots. Every other level adds to v3 and r3
                    // and counts itself in numThirdArm, so those three hold running totals over
                    // all deeper arms.
                    if (IKLevel == 0)
                    {
                        v1 = localRotation;
                        r1 = localArmLength * fromToAngle;
                        return;
                    }

                    if (IKLevel == 1)
                    {
                        v2 = localRotation;
                        r2 = localArmLength * fromToAngle;
                        return;
                    }

                    v3 += localRotation;
                    r3 += localArmLength * fromToAngle;
                    numThirdArm++;
                }


                //SystemStructureBreak:如果使用frame的polygon无法解释IK动作，只能单一建立绘图结构明示我们的扩大
                //下面的函数对vz的Minus处理存在问题，但是为了处理方便，需要Minus，INVALID TO CHANGE IT UNTIL DOWN HERE
                void SolveIKRotationScale(Vector2 v1, Vector2 v2, Vector2 v3, float vz1, float vz2, float vz3,
                                                                     float r1, float r2, float r3,
                                                                out float k1, out float k2, out float k3
                                                              )
                {
                    //Variables for outputing
                    k1 = 1.0f;
                    // Every weight starts at 1, so any case below that leaves a weight unassigned
                    // returns it unscaled.
                    k2 = 1.0f;
                    k3 = 1.0f;

                    //计算收缩程度FOR IK arms. 当前节点的伸缩符号确定为其父节点的反拉伸长度.
                    float stretchRatio1, stretchRatio2, stretchRatio3;
                    // Ratio of each arm's out-of-plane part vz to its planar length; the largest
                    // ratio decides which arm is held at weight 1. A zero planar vector gives
                    // infinity, or NaN when vz is also zero.
                    stretchRatio1 = (float)Math.Abs(vz1 / (v1.Length()));
                    stretchRatio2 = (float)Math.Abs(vz2 / (v2.Length()));
                    stretchRatio3 = (float)Math.Abs(vz3 / (v3.Length()));

                    //通过选举和平均的值，形成最使目标点到达的伸缩力
                    float absV1 = Math.Max(Math.Abs(v1.X), Math.Abs(v1.Y));
                    float absV2 = Math.Max(Math.Abs(v2.X), Math.Abs(v2.Y));
                    float absV3 = Math.Max(Math.Abs(v3.X), Math.Abs(v3.Y));
                    float absVMax = Math.Max(absV1, Math.Max(absV2, absV3));
                    // Components below 0.1% of the largest component are snapped to zero. With a
                    // largest component of 5 the cutoff is 0.005, which keeps round-off from
                    // creating false non-parallel pairs.
                    float nearZero = 0.001f * absVMax;

                    if (Math.Abs(v1.X) < nearZero)
                        v1.X = 0.0f;
                    if (Math.Abs(v1.Y) < nearZero)
                        v1.Y = 0.0f;
                    if (Math.Abs(v2.X) < nearZero)
                        v2.X = 0.0f;
                    if (Math.Abs(v2.Y) < nearZero)
                        v2.Y = 0.0f;
                    if (Math.Abs(v3.X) < nearZero)
                        v3.X = 0.0f;
                    if (Math.Abs(v3.Y) < nearZero)
                        v3.Y = 0.0f;

                    // Two vectors count as parallel when their folded angle is under 0.01π (1.8°),
                    // so pointing the same way or opposite both qualify.
                    bool parallel1 = false;
                    float angle = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v1, v2));
                    if (angle >= FloatConstants.PI / 2)
                        angle = (float)(FloatConstants.PI - angle);
                    if (Math.Abs(angle) < 0.01f * FloatConstants.PI)
                        parallel1 = true;

                    bool parallel2 = false;
                    angle = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v2, v3));
                    if (angle >= FloatConstants.PI / 2)
                        angle = (float)(FloatConstants.PI - angle);
                    if (Math.Abs(angle) < 0.01f * FloatConstants.PI)
                        parallel2 = true;

                    bool parallel3 = false;
                    angle = Math.Abs(My3DUtil.GetAngleBetweenTwoVectors(v3, v1));
                    if (angle >= FloatConstants.PI / 2)
                        angle = (float)(FloatConstants.PI - angle);
                    if (Math.Abs(angle) < 0.01f * FloatConstants.PI)
                        parallel3 = true;
                    if (v1 == Vector2.Zero && v2 == Vector2.Zero && v3 == Vector2.Zero)
                    {
                    }
                    else if (v1 != Vector2.Zero && v2 != Vector2.Zero && v3 != Vector2.Zero)
                    {
                        // Parallelism is made transitive: if two of the three pairs are parallel,
                        // the third pair is marked parallel too, and the all-parallel branch
                        // handles them.
                        if (parallel1 && parallel2)
                        {
                            parallel3 = true;//如果只有两个骨骼的局部旋转轴线相同，那么第三个骨骼一定也与之相同。他们必须选举并平均拉伸力(有效值时正负号)
                        }

                        if (parallel2 && parallel3)
                        {
                            parallel1 = true;
                        }

                        if (parallel3 && parallel1)
                        {
                            parallel2 = true;
                        }

                        //每次收缩计算都不同的原因，是因为被投影模长本来就一直不同，这样确保了投影调整的tightly link他们
                        if (!parallel1 && !parallel2 && !parallel3)//不是平行关系
                        {
                            // With no parallel pair, the arm with the largest stretch ratio keeps
                            // weight 1 and the other two are solved so the weighted sum is zero.
                            // For v1 (1,0), v2 (0,1), v3 (1,1) this gives k2 = (0 − 1)/(0 − 1) = 1
                            // and k3 = −(1 + 0)/1 = −1, and (1,0) + (0,1) − (1,1) = 0.
                            if (stretchRatio1 >= stretchRatio2 && stretchRatio1 >= stretchRatio3)
                            {
                                k1 = 1.0f;
                                // k2 comes from crossing v1 + k2·v2 + k3·v3 = 0 with v3, which
                                // removes the k3 term: k2 = −(v1×v3)/(v2×v3), using the 2D cross
                                // product a.X·b.Y − a.Y·b.X.
                                k2 = (v1.Y * v3.X - v1.X * v3.Y) / (v2.X * v3.Y - v2.Y * v3.X);

                                // k3 is read from whichever component of v3 is larger in size, so
                                // the division uses the bigger divisor.
                                if ((v3.X != 0.0f) &&
                                   (Math.Abs(v3.X) >= Math.Abs(v3.Y)))
                                    k3 = -(v1.X + k2 * v2.X) / (v3.X);//从中线投影效果可以看出，靠近Axis内的力矩模长相对我们要拉伸的向量而言是比较长的，因此我们要进行缩减运动
                                else
                                    k3 = -(v1.Y + k2 * v2.Y) / (v3.Y);
                            }
                            else if (stretchRatio2 >= stretchRatio1 && stretchRatio2 >= stretchRatio3)
                            {
                                k2 = 1.0f;
                                // Same elimination with v2 held at 1: crossing with v3 gives k1 =
                                // −(v2×v3)/(v1×v3), and k3 then follows from one component.
                                k1 = (v2.Y * v3.X - v2.X * v3.Y) / (v1.X * v3.Y - v1.Y * v3.X);
                                if ((v3.X != 0.0f) &&
                                   (Math.Abs(v3.X) >= Math.Abs(v3.Y)))
                                    k3 = -(k1 * v1.X + v2.X) / (v3.X);
                                else
                                    k3 = -(k1 * v1.Y + v2.Y) / (v3.Y);
                            }
                            else
                            {
                                k3 = 1.0f;
                                // With v3 held at 1, crossing with v2 removes k2: k1 =
                                // −(v3×v2)/(v1×v2). k2 is then solved from v2's larger component.
                                k1 = (v3.Y * v2.X - v3.X * v2.Y) / (v1.X * v2.Y - v1.Y * v2.X);
                                if ((v2.X != 0.0f) &&
                                   (Math.Abs(v2.X) >= Math.Abs(v2.Y)))
                                    k2 = -(k1 * v1.X + v3.X) / (v2.X);
                                else
                                    k2 = -(k1 * v1.Y + v3.Y) / (v2.Y);
                            }
                        }
                        else if (parallel1 && parallel2 && parallel3)//三者是平行关系
                        {
                            // All parallel: the two arms with the largest stretch ratios keep
                            // weight 1, and the third is scaled to the length of their sum with
                            // the sign flipped against it. For v1 (2,0), v2 (1,0), v3 (3,0): k3 =
                            // 3/3 = 1, negated to −1, and 2 + 1 − 3 = 0.
                            if (stretchRatio1 >= stretchRatio2 && stretchRatio1 >= stretchRatio3)
                            {
                                k1 = 1.0f;//我们要向外拉伸的向量方向
                                // The second-largest ratio decides which of the remaining two also
                                // stays at 1; the smallest-ratio arm takes the cancelling weight.
                                if (stretchRatio2 >= stretchRatio3)
                                {
                                    k2 = 1.0f;
                                    Vector2 v = v1 + v2;
                                    k3 = v.Length() / (v3.Length());
                                    if (Vector2.Dot(v, v3) >= 0.0f)
                                        k3 = -k3;
                                }
                                else
                                {
                                    k3 = 1.0f;
                                    Vector2 v = v1 + v3;
                                    k2 = v.Length() / (v2.Length());
                                    if (Vector2.Dot(v, v2) >= 0.0f)
                                        k2 = -k2;
                                }
                            }
                            else if (stretchRatio2 >= stretchRatio1 && stretchRatio2 >= stretchRatio3)
                            {
                                // Same scheme with v2 as the reference arm.
                                k2 = 1.0f;//我们要向外拉伸的向量方向                    
                                if (stretchRatio1 >= stretchRatio3)
                                {
                                    k1 = 1.0f;
                                    Vector2 v = v1 + v2;
                                    k3 = v.Length() / (v3.Length());
                                    if (Vector2.Dot(v, v3) >= 0.0f)
                                        k3 = -k3;
                                }
                                else
                                {
                                    k3 = 1.0f;
                                    Vector2 v = v2 + v3;
                                    k1 = v.Length() / (v1.Length());
                                    if (Vector2.Dot(v, v1) >= 0.0f)
                                        k1 = -k1;
                                }
                            }
                            else
                            {
                                // Same scheme with v3 as the reference arm.
                                k3 = 1.0f;//我们要向外拉伸的向量方向            
                                if (stretchRatio1 >= stretchRatio2)
                                {
                                    k1 = 1.0f;
                                    Vector2 v = v1 + v3;
                                    k2 = v.Length() / (v2.Length());
                                    if (Vector2.Dot(v, v2) >= 0.0f)
                                        k2 = -k2;
                                }
                                else
                                {
                                    k2 = 1.0f;
                                    Vector2 v = v2 + v3;
                                    k1 = v.Length() / (v1.Length());
                                    if (Vector2.Dot(v, v1) >= 0.0f)
                                        k1 = -k1;
                                }
                            }
                        }
                        else//具有平行关系，但非全平行关系
                        {
                            // Mixed parallel and non-parallel: the weights are the stretch ratios
                            // divided by their maximum, so the largest becomes 1. Ratios 2, 1 and
                            // 0.5 give 1, 0.5 and 0.25.
                            k1 = Math.Abs(vz1 / (v1.Length()));
                            k2 = Math.Abs(vz2 / (v2.Length()));
                            k3 = Math.Abs(vz3 / (v3.Length()));

                            // If any ratio is infinite, infinite ones become 1 and all others 0,
                            // because dividing by an infinite maximum would zero every finite
                            // weight.
                            if (float.IsInfinity(k1) ||
                                float.IsInfinity(k2) ||
                                float.IsInfinity(k3)
                               )
                            {
                                k1 = float.IsInfinity(k1) ? 1 : 0;
                                k2 = float.IsInfinity(k2) ? 1 : 0;
                                k3 = float.IsInfinity(k3) ? 1 : 0;
                            }
                            else
                            {
                                // If every vz is zero, the maximum is 0 and each division gives
                                // NaN, which the final check turns into 0.
                                float max = Math.Max(k1, Math.Max(k2, k3));
                                k1 = k1 / max;
                                k2 = k2 / max;
                                k3 = k3 / max;
                            }
                        }
                    }
                    else if (v1 == Vector2.Zero)
                    {
                        // v1 is zero, so it keeps weight 1. Only when v2 and v3 are both nonzero
                        // and parallel is one of them scaled to cancel the other; every other case
                        // leaves both at 1.
                        k1 = 1.0f;
                        if (v2 == Vector2.Zero)
                        {
                            k2 = 1.0f; k3 = 1.0f;
                        }
                        else if (v3 == Vector2.Zero)
                        {
                            k2 = 1.0f; k3 = 1.0f;
                        }
                        else if (parallel2)
                        {
                            if (stretchRatio2 >= stretchRatio3)
                            {
                                k2 = 1.0f;
                                // For v2 (2,0) and v3 (4,0) with v2's ratio larger: k3 = 2/4 =
                                // 0.5, negated because the dot product is positive, so 2 − 0.5·4 =
                                // 0.
                                k3 = v2.Length() / (v3.Length());
                                if (Vector2.Dot(v2, v3) >= 0.0f)
                                    k3 = -k3;
                            }
                            else
                            {
                                k3 = 1.0f;
                                k2 = v3.Length() / (v2.Length());
                                if (Vector2.Dot(v2, v3) >= 0.0f)
                                    k2 = -k2;
                            }
                        }
                        else
                        {
                            k2 = 1.0f; k3 = 1.0f;
                        }
                    }
                    else if (v2 == Vector2.Zero)
                    {
                        // v2 is zero; v1 and v3 are paired through parallel3 in the same way, and
                        // the arm with the larger ratio keeps weight 1.
                        k2 = 1.0f;
                        if (v1 == Vector2.Zero && v3 == Vector2.Zero)
                        {
                            k1 = 1.0f; k3 = 1.0f;
                        }
                        else if (v3 == Vector2.Zero)
                        {
                            k1 = 1.0f; k3 = 1.0f;
                        }
                        else if (parallel3)//have to be parallel3
                        {
                            if (stretchRatio3 >= stretchRatio1)
                            {
                                k3 = 1.0f;
                                // v1's weight is v3's length over v1's, negated when the two point
                                // the same way, so k1·v1 cancels v3.
                                k1 = v3.Length() / (v1.Length());
                                if (Vector2.Dot(v1, v3) >= 0.0f)
                                    k1 = -k1;
                            }
                            else
                            {
                                k1 = 1.0f;
                                k3 = v1.Length() / (v3.Length());
                                if (Vector2.Dot(v1, v3) >= 0.0f)
                                    k3 = -k3;
                            }

                        }
                        else
                        {
                            k1 = 1.0f; k3 = 1.0f;
                        }
                    }
                    else
                    {
                        // Here v1 and v2 are both nonzero and v3 is zero. v1 and v2 are paired
                        // through parallel1, and the larger-ratio arm keeps weight 1.
                        k3 = 1.0f;
                        if (v2 == Vector2.Zero && v1 == Vector2.Zero)
                        {
                            k2 = 1.0f; k1 = 1.0f;
                        }
                        else if (v1 == Vector2.Zero)
                        {
                            k2 = 1.0f; k1 = 1.0f;
                        }
                        else if (parallel1)
                        {
                            if (stretchRatio1 >= stretchRatio2)
                            {
                                k1 = 1.0f;
                                // v2's weight is v1's length over v2's, negated when they point
                                // the same way, so k2·v2 cancels v1.
                                k2 = v1.Length() / (v2.Length());
                                if (Vector2.Dot(v1, v2) >= 0.0f)
                                    k2 = -k2;
                            }
                            else
                            {
                                k2 = 1.0f;
                                k1 = v2.Length() / (v1.Length());
                                if (Vector2.Dot(v1, v2) >= 0.0f)
                                    k1 = -k1;
                            }
                        }
                        else
                        {
                            k2 = 1.0f; k1 = 1.0f;
                        }
                    }

                    // Any infinite or NaN weight from a zero-length divisor is reduced to 0, so
                    // callers always get finite weights.
                    if (float.IsInfinity(k1) || float.IsNaN(k1))
                        k1 = 0.0f;
                    if (float.IsInfinity(k2) || float.IsNaN(k2))
                        k2 = 0.0f;
                    if (float.IsInfinity(k3) || float.IsNaN(k3))
                        k3 = 0.0f;
                }
                #endregion

                //操作单一骨骼、可能含有父子节点的多个骨骼对象，提供IK操作的基础功能.
                void MoveSingleBone(FrameDerived chosenFrame, bool throuGismo, bool usingInput)
                {
                    //probably評価 and correct child bones orientations localSpace later
                    FrameDerived[] childFrames = FrameDerived.FindDirectChildBoneFrames(chosenFrame, true);//That's for locating child-bone standard direction vectors, which are child correlative
                    // Child world matrices are captured before the move so that, in free-child
                    // mode, each child can be put back where it was in world space.
                    ArrayList childTransMats = new ArrayList();
                    if (childFrames != null)
                    {
                        for (int i = 0; i < childFrames.Length; i++)
                        {
                            FrameDerived childFrame = childFrames[i];
                            childTransMats.Add(childFrame.CombinedTransformationMatrix);
                        }
                    }

                    //FREE CHILD:
                    //根节点的移动不考虑旋转传播，chosenFrame是要移动的骨骼，它的positionFrame, positionChild, restPositionMat(alwasy stay root-frame)都不受任何操作影响
                    Matrix childFramePositionMatAntedecent = chosenFrame.character.frameRoot.TransformMatrixPrev;
                    // The parent's combined matrix from before the move, or identity for a frame
                    // with no parent; later it anchors the chosen frame's new previous transform.
                    Matrix chosenFramePositionMatAntedecent = Matrix.Identity;

                    // This has to be read before the move, because UpdateFrameMatrices below
                    // changes the parent's combined matrix.
                    if (chosenFrame.parentFrame != null)
                    {
                        chosenFramePositionMatAntedecent = chosenFrame.parentFrame.CombinedTransformationMatrix;
                    }

                    //调节骨骼 + All Mark Dislocations, 其本地运动方向的决定受Target Frame的影响
                    if (throuGismo)
                    {
                        // The gizmo path applies a world-space drag. The other path only copies
                        // the current translation into the previous-transform matrix, and the
                        // matrices are refreshed right after.
                        moveSingleBoneThroughGismo(usingInput);
                    }
                    else//move inside one mark, update will be done later
                    {
                        MoveSingleBoneByRestore(chosenFrame);
                    }

                    //Update important
                    chosenFrame.character.UpdateFrameMatrices();

                    //只有遵循IK运算原则，子骨骼的移动， restore_transformMat就另行单独处理，
                    if (operationManager.mainForm.moveBoneControl.FreeChild)
                    {
                        // Each child's previous transform is solved from its saved world matrix
                        // and its parent's new combined matrix, so the child keeps its world
                        // position. childFrames and childTransMats were filled in the same order,
                        // so index i matches in both.
                        if (childTransMats.Count > 0)//// move_object顺势被child改变状态，为它锁定子骨骼的位置,处理child transform matrices, derive from absolute child world transmatrices
                        {
                            for (int i = 0; i < childTransMats.Count; i++)
                            {
                                FrameDerived childFrame = childFrames[i];
                                childFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation
                                                (childFrame, (Matrix)childTransMats[i],
                                                childFrame.parentFrame.CombinedTransformationMatrix);
                            }
                        }

                        // For any bone other than the root, the root's previous transform is set
                        // back to the value read before the move, so the drag does not carry into
                        // the root.
                        if (chosenFrame != chosenFrame.character.frameRoot)
                        {
                            //Chanel root的移动不可影响child，只能反着使其prev影响child。Config的意义在于对单步运动的movePrev-stable性，其未来的结果应由move可控制，因此整个MaxRelExLimit棋盘运动体系都可以控制
                            chosenFrame.character.frameRoot.TransformMatrixPrev = childFramePositionMatAntedecent;
                        }

                        // The chosen frame's own previous transform is rebuilt from its new
                        // combined matrix relative to the parent's pre-move matrix.
                        if (chosenFrame.parentFrame != null)
                        {
                            chosenFrame.TransformMatrixPrev = FrameDerived.GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation
                                (chosenFrame, chosenFrame.CombinedTransformationMatrix,
                                chosenFramePositionMatAntedecent);
                        }



                        //如果是被IK/JointPin的对象
                        if (FrameDerived.Contains(chosenFrame, motionGismo.pinnedFrame) && chosenFrame != motionGismo.pinnedFrame)
                        {
                            //最后调整它的最终结果,所有已经制作或即将引用render的transform matrices，包括character.frameMatrices
                            chosenFrame.character.UpdateFrameMatrices();//只是跟随pin骨骼而摆动，实际上得求中间轴局部转角累乘之积，这里是非约束本层的父到子的叠加
                        }
                    }

                    //Remake frameMatrices in Graphic Window
                    graphicWindow.UpdateEngagedCharactersMatrices(operationManager.SelectedCharacter);
                }

                /// <summary>
                /// Moves the gizmo's frame by either the typed input vector or the cursor's screen
                /// movement turned into a world vector, then flags the gizmo for updating.
                /// </summary>
                void moveSingleBoneThroughGismo(bool usingInput)
                {
                    //important: 工具条的class名称不能改变，因为IK中引用了它，这种发布才能分包
                    motionGismo.moveOnStaticAxis = moveOnStaticAxis;

                    // The static-axis setting is pushed to the gizmo before the vector is
                    // computed, since GetWorldSpaceMovedVector runs on the gizmo after it.
                    Vector3 vMove;
                    if (usingInput)
                        vMove = vMoveInput;
                    else
                        vMove = motionGismo.GetWorldSpaceMovedVector(graphicWindow.cursorClerk.GetCursorMovedScreenVector());

                    //if(no constraints involved, and easy to use some simple function to cone out combination matrix and rest position matrix by just transMat and inversedAntecedentMat)
                    motionGismo.OnWorldSpaceMoveNew(vMove);

                    //runGismoUpdate:上面已经updated了本骨骼和child帧的的transMatrices了。是否要应用gismo操控下的运动数据强制
                    motionGismo.canUpdate = true;
                }

                /// <summary>
                /// 结构中的赋值顺序会影响结果，因为child受到parents的影响，所以应该先改变parents的值，投影起来才较合理.
                /// 我们刚刚设定的grandParent应该已经使parent和child当前transform矩阵落到该处，需要确保最终改回的就是这里，作为尊重restore TransfromMatrix系统持续性
                /// </summary>
                /// <param name="chosenFrame"></param>
                void MoveSingleBoneByRestore(FrameDerived chosenFrame)//move inside one mark, update will be done later
                {
                    // Copies only the translation row (M41–M43) of the current transform into the
                    // previous-transform matrix. The upper 3×3 rotation and scale part of the
                    // previous matrix stays as it was, following Direct3D's row-vector layout.
                    Matrix transMat = chosenFrame.TransformMatrixPrev;

                    transMat.M41 = chosenFrame.TransformationMatrix.M41;
                    transMat.M42 = chosenFrame.TransformationMatrix.M42;
                    transMat.M43 = chosenFrame.TransformationMatrix.M43;
                    chosenFrame.TransformMatrixPrev = transMat;
                }
                #region Get moving properties, like held frame choices，move direction for frame, IK axis, moving child-bones

                /// <summary>
                /// A frame picked in the view is handled as a full selection, not an
                /// indication-only one.
                /// </summary>
                public override void OnFrameSelected(FrameDerived frame)
                {
                    SelectFrame(frame, false);
                }

                /// <summary>
                /// Sets targetFrame, the IK chain lists, the rig frames and method from the clicked
                /// frame and the move-bone control's style. It also sets which frames carry the
                /// scale marker. With indicationOnly the markers are shown but the selection is
                /// cleared at the end.
                /// </summary>
                void SelectFrame(FrameDerived frameToSelect, bool indicationOnly)
                {
                    #region turn off the flags
                    // In marker-editing modes a click toggles a flag on the clicked frame,
                    // refreshes the view and returns at once, leaving the selection and method
                    // unchanged.
                    if (settingIKEndBones || settingCascadStopBones)
                    {
                        if (targetFrame != null)
                        {
                            targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
                            targetFrame.character.SelectFrame(null, null);
                        }

                        if (operationManager.SelectedCharacter != null)
                        {
                            if (settingIKEndBones)
                            {
                                //Save the frame if nesessary
                                if (frameToSelect != null && frameToSelect.character == operationManager.SelectedCharacter)
                                    frameToSelect.isIKEndBone = !frameToSelect.isIKEndBone;

                                //Indication frames
                                foreach (FrameDerived frame in operationManager.SelectedCharacter.allFrames)
                                {
                                    // After the toggle, every IK end bone of the selected
                                    // character is marked so the full set stays visible.
                                    if (frame.isIKEndBone)
                                        frame.designPurposeProperties.isSelectedForScaling = true;
                                }
                            }
                            else if (settingCascadStopBones && targetFrame != null)
                            {
                                // Stop bones are edited only when the target is not the effective
                                // pin frame itself.
                                FrameDerived crossFrame = operationManager.FindCurrentEffectivePinFrame(targetFrame.character);

                                if (targetFrame != crossFrame)
                                {
                                    if (frameToSelect != null)
                                    {
                                        // A stop-bone flag toggles only for frames inside the
                                        // cascade chain from the target to the pin frame. The
                                        // dragged frame and the target are always forced back to
                                        // not being stop bones.
                                        ArrayList cascadeFrames =
                                        BaseRotateFrameOperation.ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame,
                                        -1, operationManager.FindCurrentEffectivePinFrame(targetFrame.character), false, false, true);

                                        if (cascadeFrames.Contains(frameToSelect))
                                            frameToSelect.isCascadStopBone = !frameToSelect.isCascadStopBone;

                                        //Drag frame should not be a stopbone
                                        if (frameToSelect == motionGismo.actingFrame)
                                            frameToSelect.isCascadStopBone = false;

                                        if (frameToSelect == targetFrame)
                                            frameToSelect.isCascadStopBone = false;
                                    }
                                    // The cascade indication is drawn again so the changed stop
                                    // bones show up.
                                    BaseRotateFrameOperation.ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame,
                                                                               -1, crossFrame, false, true);
                                }
                            }
                        }
                        UpdateView();
                        return;
                    }
                    #endregion

                    //中间只选择骨骼面片：枢轴只能滑动，执行IK动作后，枢轴将矫正到IK目标点附近。通过表明IK对象而吸纳灵活多样的IK挤出功能。
                    if (indicationOnly || targetFrame != frameToSelect || frameToSelect == null)//如果是相同的骨骼，但不改变方式，目标骨骼将保持选中状态，以免混乱
                    {
                        //initialize old settings
                        IKEndFrame = null;
                        // Chain state is cleared for a new target, a null target or an indication;
                        // rig frames are cleared only when the target actually changes.
                        IKCrossFrame = null;
                        pinFrame = null;
                        normalIKChainFrames = null;
                        inverseIKChainFrames = null;
                        if (targetFrame != frameToSelect)
                        {
                            masterRigFrame = null;
                            slaveRigFrame = null;
                            fixedRigFrame = null;
                            controlRigFrame = null;
                        }
                        // single is the default, and each style branch below may replace it.
                        method = Methods.single;//注意：IK显示并不等于IK被选中，在此给一个初始值很重要, SingleMotion is 1st choice
                        
                        #region  reset selected marks to avoid confusing
                        // Clears scale markers on both the previous character and the current
                        // target's character so no old markers remain.
                        if (prevSelectedFrame != null)
                            prevSelectedFrame.character.DeselecteScaleFrames(prevSelectedFrame.character.frameRoot, false);

                        if (targetFrame != null)
                        {
                            targetFrame.character.DeselecteScaleFrames(targetFrame.character.frameRoot, false);
                            targetFrame.character.SelectFrame(null, null);//避免选集滞留
                        }
                        // The new target is assigned only after the old one's selection is
                        // cleared.
                        targetFrame = frameToSelect;
                        if (targetFrame != null)
                        {
                            targetFrame.character.SelectFrame(targetFrame, null);
                        }
                        #endregion

                        // When attaching to a curve, the target is simply marked, and no IK or
                        // rigging search is done.
                        if (movingAttachingToCurveFrame && targetFrame != null)
                        {
                            targetFrame.designPurposeProperties.isSelectedForScaling = true;
                        }
                        else if (targetFrame != null)
                        {
                            // Cascade style shows the cascade chain from the target to the
                            // effective pin frame, unless only an indication is wanted.
                            if (operationManager.mainForm.moveBoneControl.CascadeStyle)
                            {
                                if (!indicationOnly)
                                {
                                    this.method = Methods.cascade;

                                    BaseRotateFrameOperation.ShowCascadeRotationIndication_Static(targetFrame, motionGismo.actingFrame, motionGismo.selectedAxisIndex1,
                                    operationManager.FindCurrentEffectivePinFrame(targetFrame.character),
                                    false, true);
                                }
                                targetFrame.designPurposeProperties.isSelectedForScaling = true;
                            }
                            else if (operationManager.mainForm.moveBoneControl.SingleBoneStyle)
                            {
                                if (!indicationOnly)
                                    this.method = Methods.single;
                                targetFrame.designPurposeProperties.isSelectedForScaling = true;
                            }
                            else
                            {
                                // forceIK is read from Shift on every selection;
                                // ComputeIKArmRotation later uses it to drop the arm-length and
                                // angle weighting.
                                forceIK = operationManager.mainForm.Key_Shift_Down;//if Shift down, normalIK condition will not take in inverseIK operation for IKChain

                                //INC/Rigging
                                FindIKEndFrame(frameToSelect, out IKEndFrame, out IKCrossFrame, out pinFrame,
                                               out normalIKChainFrames, out inverseIKChainFrames);

                                //禁止一切IK功能
                                if (operationManager.mainForm.Key_Ctrl_Down)
                                {
                                    // Holding Ctrl clears everything FindIKEndFrame returned, so
                                    // the selection falls through to rigging or single-bone
                                    // handling.
                                    IKEndFrame = null;
                                    IKCrossFrame = null;
                                    pinFrame = null;
                                    normalIKChainFrames = null;
                                    inverseIKChainFrames = null;
                                }

                                // With no IK end frame, a rigging setup is tried; if none is
                                // found, the bone moves alone.
                                if (IKEndFrame == null)
                                {
                                    candoRigging = FindRiggingFrames(targetFrame);

                                    if (candoRigging)//如果有rigging条件
                                    {
                                        if (!indicationOnly)
                                            method = Methods.rigging;

                                        #region  reset starting position marks
                                        // Starting positions of each rig frame are recorded from
                                        // the translation row of its previous transform, for later
                                        // rigging drags.
                                        if (masterRigFrame != null)
                                            masterRigFramePos = new Vector3(masterRigFrame.TransformMatrixPrev.M41,
                                                                   masterRigFrame.TransformMatrixPrev.M42,
                                                                   masterRigFrame.TransformMatrixPrev.M43);
                                        if (slaveRigFrame != null)
                                            slaveRigFramePos = new Vector3(slaveRigFrame.TransformMatrixPrev.M41,
                                                                  slaveRigFrame.TransformMatrixPrev.M42,
                                                                  slaveRigFrame.TransformMatrixPrev.M43);
                                        if (fixedRigFrame != null)
                                            fixedRigFramePos = new Vector3(fixedRigFrame.TransformMatrixPrev.M41,
                                                                  fixedRigFrame.TransformMatrixPrev.M42,
                                                                  fixedRigFrame.TransformMatrixPrev.M43);
                                        if (controlRigFrame != null)
                                            controlRigFramePos = new Vector3(controlRigFrame.TransformMatrixPrev.M41,
                                                                 controlRigFrame.TransformMatrixPrev.M42,
                                                                 controlRigFrame.TransformMatrixPrev.M43);

                                        //each time we finish a rigging operation, mark the animationRefreshed to ask to build new animation 
                                        if (!animationRefreshed)
                                        {
                                            // Marks that the animation needs rebuilding after this
                                            // rigging selection.
                                            animationRefreshed = true;
                                        }
                                        #endregion

                                        #region turn on the selection flags and adjust the targetFrame indicator
                                        // The master and slave rig frames are always marked. The
                                        // control frame is marked only when its current mark step
                                        // is nailed or half-free mode is on.
                                        masterRigFrame.designPurposeProperties.isSelectedForScaling = true;
                                        slaveRigFrame.designPurposeProperties.isSelectedForScaling = true;

                                        //Turn off controlFrame here,which will determine if we are in free or half free mode
                                        if (controlRigFrame.currentMarkStep != null && controlRigFrame.currentMarkStep.isNailed ||
                                            operationManager.mainForm.moveBoneControl.HalfFreeChild)
                                            controlRigFrame.designPurposeProperties.isSelectedForScaling = true;

                                        // The target keeps its marker only for center-bone offset
                                        // rigging without the target direction constraint.
                                        if ((isCenterBoneOffSetRigging == true && TargetFrameDirConstraint == false))//HAVE TO DO IT THIS WAY
                                        {
                                            targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                        }
                                        else
                                        {
                                            targetFrame.designPurposeProperties.isSelectedForScaling = false;
                                        }
                                        #endregion

                                    }
                                    else//IK OFF and Rigging OFF
                                    {
                                        // Neither IK nor rigging applies, so the single-bone
                                        // method is used and the target is marked.
                                        if (!indicationOnly)
                                            method = Methods.single;//奇怪的是，在useIK_L2选择它 == false时，任何骨骼都不在显示SCALE标记，即便是IK对象

                                        targetFrame.designPurposeProperties.isSelectedForScaling = true;
                                    }
                                }
                                else//对IK始终点进行反向IK动作演算，如四向锥，视频1，Pr.41281
                                {
                                    // An IK end frame was found: the method becomes rigging, all
                                    // rig frames are cleared, and candoRigging is reset.
                                    if (!indicationOnly)
                                        method = Methods.rigging;

                                    //offline rigging operators
                                    masterRigFrame = null;
                                    slaveRigFrame = null;
                                    fixedRigFrame = null;
                                    controlRigFrame = null;
                                    candoRigging = false;

                                    // Every frame in the normal IK chain gets a scale marker.
                                    if (normalIKChainFrames != null)
                                    {
                                        foreach (FrameDerived frame in normalIKChainFrames)
                                        {
                                            frame.designPurposeProperties.isSelectedForScaling = true;
                                        }
                                    }

                                    //调整targetFrame indicator
                                    if (inverseIKChainFrames != null)
                                    {
                                        // Inverse-chain frames are marked except the last one.
                                        // When the direction constraint is on and no cross frame
                                        // exists, the parent of the first one is marked as well.
                                        if (inverseIKChainFrames.Count > 0)
                                        {
                                            foreach (FrameDerived frame in inverseIKChainFrames)
                                            {
                                                frame.designPurposeProperties.isSelectedForScaling = true;
                                            }
                                            //inverseIKChainFrames[0]即MotionGismo.pinnedFrame不一定存场景里已经被Scale标记过的骨骼名单里，确保后定的donothing在此执行
                                            ((FrameDerived)inverseIKChainFrames[inverseIKChainFrames.Count - 1]).designPurposeProperties.isSelectedForScaling = false;
                                            if (TargetFrameDirConstraint && IKCrossFrame == null)
                                            {
                                                ((FrameDerived)inverseIKChainFrames[0]).parentFrame.designPurposeProperties.isSelectedForScaling = true;
                                            }
                                        }
                                    }
                                    // The dragged target itself is left unmarked in IK mode.
                                    targetFrame.designPurposeProperties.isSelectedForScaling = false;
                                }
                            }
                        }
                    }

                    //设置当前用来操作的骨骼，回到Form上的IK/Rigging任意Model/MotionGismo(disabled)
                    if (indicationOnly)
                    {
                        // An indication leaves no active target or master/slave rig frames behind;
                        // a real selection is published to the operation manager.
                        targetFrame = null;
                        curveCharacter = null;
                        masterRigFrame = null;
                        slaveRigFrame = null;
                    }
                    else
                    {
                        operationManager.SelectedFrame = frameToSelect;
                    }

                    // Redraws so the new markers and selection are shown.
                    UpdateView();
                }

                /// <summary>
                /// Find bones which satisfy the Rigging-Condition
                /// </summary>    
                bool FindRiggingFrames(FrameDerived underCursorFrame)
                {
                    //Find currentEffective pin frame, if no marks set, this gives a default root frame
                    return Character.FindIKFrames((float)graphicWindow.timeScaler.currentScaleNum, underCursorFrame,
                    operationManager.mainForm.moveBoneControl.HalfFreeChild,//會受到CurveCharacter的影響，當activeCharacter为curveCharacter时，
                    //rotation over true by default. free or half free. There's no HalfFree checker box for CurveCharacter in moveBoneControl
                    ref this.masterRigFrame, ref this.slaveRigFrame, ref this.fixedRigFrame, ref this.controlRigFrame,
                    ref this.isCenterBoneOffSetRigging);
                }
                #endregion
            }
        }

    }
}
