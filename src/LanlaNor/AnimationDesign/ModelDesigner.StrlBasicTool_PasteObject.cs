/*
 * Applies one mouse-drag step of the paste tool's interactive transform to pasted content. The
 * held keys pick the mode: moving along one of the object's own axes, rotating about X, Y or Z, or
 * scaling, either uniformly or along a single axis. Each mode acts on createdObject when it
 * exists. Otherwise, once iniObjectCreationDone is set, it acts on createdInstances or on the
 * instances held by the selection groups. Running totals (rotation angles, accumulated scale, the
 * single-axis and skip flags) live in fields of the tool and persist between calls, so each call
 * applies only the change since the previous step. The readout text and origin point on
 * AbstractGraphicWindow are updated, and settings records what was applied; when isPolygonCopy is
 * false, the whole step is handed to Transform_PasteObjects.
 */
using System;
using SlimDX;
using Geometry = LanlaNor.Geometry;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
        {
            /// <summary>
            /// Handles a single drag increment. The keys are read from ti on every call, so the
            /// mode can change partway through a drag. Translation keys are checked first, then
            /// rotation keys 1, 2 and 3, and anything else falls through to scaling.
            /// </summary>
            private void Transform(TransformInfo ti)
            {
                // This vertical mouse delta is the only movement input. Translation distance,
                // rotation angle and scale change are all derived from it, and horizontal mouse
                // movement is never read here.
                float difY = ti.difY;
                bool Key_X_Down = ti.Key_X_Down;
                bool Key_Y_Down = ti.Key_Y_Down;
                bool Key_Z_Down = ti.Key_Z_Down;
                bool Key_1_Down = ti.Key_1_Down;
                bool Key_2_Down = ti.Key_2_Down;
                bool Key_3_Down = ti.Key_3_Down;
                bool Key_A_Down = ti.Key_A_Down;
                bool Key_S_Down = ti.Key_S_Down;
                bool Key_D_Down = ti.Key_D_Down;
                bool Key_Alt_Down = ti.Key_Alt_Down;

                // Only polygon copies are handled inline. Every other paste goes to
                // Transform_PasteObjects at the end of the method.
                if (isPolygonCopy)
                {
                    modelDesigner.graphicWindow.UpdateAllViews();

                    // Any of X, Y or Z selects translation. Because this test comes first, holding
                    // X together with 1, or with A, still translates.
                    if (Key_X_Down || Key_Y_Down || Key_Z_Down)
                    {
                        // Translate along axis

                        // Mark all as transformed
                        foreach (SelectionUnit su in selectionUnits)
                            foreach (SelectionGroup sg in su.selectionGroups)
                            {
                                // Groups are flagged as transformed before anything else runs, so
                                // they are flagged even when neither createdObject nor
                                // iniObjectCreationDone lets this branch move anything.
                                sg.transformed = true;
                            }

                        // Compute translation difference
                        float am = Util.ComputeExtrudeAmountFromMouseMove(modelDesigner.graphicWindow, difY,
                            modelDesigner.graphicWindow.SelectedPresentTarget.vEyeLookAtPt);

                        // Apply translation
                        if (createdObject != null)
                        {
                            // In SlimDX's row-vector layout, rows 1 to 3 of a world matrix are the
                            // object's local X, Y and Z axes and row 4 is its position. The move
                            // therefore follows the object's own axis, not the world axis.
                            if (createdObject.isInstance)
                            {
                                // SlimDX Matrix is a struct, so this is a local copy. The edits
                                // only take effect because the copy is assigned back to
                                // instanceBaseMatrix at the end of this block.
                                Matrix mTransformWorld = createdObject.instanceBaseMatrix;
                                Vector3 vTransformComponent = new Vector3(
                                    mTransformWorld.M11, mTransformWorld.M12, mTransformWorld.M13);

                                // The local X axis is the default. Y replaces it here and Z
                                // replaces it below, so when several axis keys are held, Z wins
                                // over Y, and Y wins over X.
                                if (Key_Y_Down)
                                {
                                    vTransformComponent = new Vector3(
                                        mTransformWorld.M21, mTransformWorld.M22, mTransformWorld.M23);
                                }
                                if (Key_Z_Down)
                                {
                                    vTransformComponent = new Vector3(
                                        mTransformWorld.M31, mTransformWorld.M32, mTransformWorld.M33);
                                }

                                // Normalizing removes any scale baked into the axis row, so the
                                // distance moved equals am. For example, a row of (2,0,0) becomes
                                // (1,0,0), and am = 0.5 moves the object by 0.5, not 1.0.
                                vTransformComponent = My3DUtil.NormalizeVector3(vTransformComponent);
                                Vector3 apply = am * vTransformComponent;

                                // Only the translation row is changed. Rotation and scale rows
                                // stay as they were, so the object slides without turning.
                                Vector3 vPt = new Vector3(mTransformWorld.M41, mTransformWorld.M42, mTransformWorld.M43);
                                vPt = vPt + apply;
                                mTransformWorld.M41 = vPt.X;
                                mTransformWorld.M42 = vPt.Y;
                                mTransformWorld.M43 = vPt.Z;

                                // Writing the edited copy back is what actually moves the
                                // instance.
                                createdObject.instanceBaseMatrix = mTransformWorld;
                            }
                            else
                            {
                                // Non-instance objects use the same axis-and-offset arithmetic on
                                // the character's base matrix.
                                Matrix mTransformWorld = createdObject.character.baseMatrix;
                                Vector3 vTransformComponent = new Vector3(
                                    mTransformWorld.M11, mTransformWorld.M12, mTransformWorld.M13);

                                if (Key_Y_Down)
                                {
                                    vTransformComponent = new Vector3(
                                        mTransformWorld.M21, mTransformWorld.M22, mTransformWorld.M23);
                                }
                                if (Key_Z_Down)
                                {
                                    vTransformComponent = new Vector3(
                                        mTransformWorld.M31, mTransformWorld.M32, mTransformWorld.M33);
                                }

                                vTransformComponent = My3DUtil.NormalizeVector3(vTransformComponent);
                                Vector3 apply = am * vTransformComponent;

                                Vector3 vPt = new Vector3(mTransformWorld.M41, mTransformWorld.M42, mTransformWorld.M43);
                                vPt = vPt + apply;
                                mTransformWorld.M41 = vPt.X;
                                mTransformWorld.M42 = vPt.Y;
                                mTransformWorld.M43 = vPt.Z;

                                createdObject.character.baseMatrix = mTransformWorld;
                                // The frame matrices are recomputed from the new base matrix.
                                // Without this call, the character's frames would keep their old
                                // placement.
                                createdObject.character.UpdateFrameMatrices();
                            }
                        }
                        else if (iniObjectCreationDone)
                        {
                            // Apply transform to all movable objects
                            foreach (CharacterHolder ch in createdInstances)
                            {
                                // Each instance uses the axes from its own matrix. Instances with
                                // different orientations therefore move in different world
                                // directions for the same drag.
                                Matrix mTransformWorld = ch.instanceBaseMatrix;
                                Vector3 vTransformComponent = new Vector3(
                                    mTransformWorld.M11, mTransformWorld.M12, mTransformWorld.M13);

                                if (Key_Y_Down)
                                {
                                    vTransformComponent = new Vector3(
                                        mTransformWorld.M21, mTransformWorld.M22, mTransformWorld.M23);
                                }
                                if (Key_Z_Down)
                                {
                                    vTransformComponent = new Vector3(
                                        mTransformWorld.M31, mTransformWorld.M32, mTransformWorld.M33);
                                }

                                vTransformComponent = My3DUtil.NormalizeVector3(vTransformComponent);
                                Vector3 apply = am * vTransformComponent;

                                Vector3 vPt = new Vector3(mTransformWorld.M41, mTransformWorld.M42, mTransformWorld.M43);
                                vPt = vPt + apply;
                                mTransformWorld.M41 = vPt.X;
                                mTransformWorld.M42 = vPt.Y;
                                mTransformWorld.M43 = vPt.Z;

                                ch.instanceBaseMatrix = mTransformWorld;
                            }

                            // The distance is recorded with the same precedence used to pick the
                            // axis (Z, then Y, then X). Each call adds am to exactly one of the
                            // three totals.
                            if (Key_Z_Down) settings.moveZ += am;
                            else if (Key_Y_Down) settings.moveY += am;
                            else settings.moveX += am;
                        }
                    }
                    else if (Key_1_Down) // X axis rotate
                    {
                        // Mark all as transformed
                        foreach (SelectionUnit su in selectionUnits)
                            foreach (SelectionGroup sg in su.selectionGroups)
                            {
                                // As with translation, every group is flagged before it is known
                                // whether any target exists.
                                sg.transformed = true;
                            }

                        // One full back-buffer height of drag maps to one full turn (2π). For
                        // example, difY = 100 on an 800-pixel-high target gives 2π·100/800 ≈ 0.785
                        // rad, which is 45°.
                        float difAngle = 6.2831855f * difY /
                            modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;

                        string strMove = "X";
                        float tmpRotatedAngleX;
                        float tmp2Angle;
                        // The per-axis rotatedAngleX, performedRotationAngleX and
                        // lastScaleReadingX are passed by ref, so the helper keeps its state
                        // between calls. angleSnapValue also goes in. The return value is the
                        // angle to apply in this step only.
                        tmpRotatedAngleX = (float)My3DUtil.ComputeIncreaseValue_Rotate(difAngle,
                            angleSnapValue, ref rotatedAngleX, ref performedRotationAngleX, ref lastScaleReadingX);
                        // The running total is used only for the on-screen readout. The matrices
                        // receive just the step angle.
                        totalRotationAngleX = totalRotationAngleX + tmpRotatedAngleX;
                        // The origin is captured only on the first step that finds it null, so it
                        // stays at the cursor position where the transform began.
                        if (AbstractGraphicWindow.ptTransformationOrigin == null)
                            AbstractGraphicWindow.ptTransformationOrigin =
                                new ReferencePoint(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,
                                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                        tmp2Angle = Geometry.RadianToDegree(totalRotationAngleX);
                        // The readout shows the total in degrees with four decimals plus the axis
                        // letter. A total of π/4 rad, for example, displays as "45.0000  X".
                        AbstractGraphicWindow.strTransformationValueDisplay = tmp2Angle.ToString("f4") +
                            "  " + strMove;

                        if (createdObject != null)
                        {
                            // Instances are rebuilt with SetInstanceBaseMatrixFromTransformMatrix
                            // from their matrix without scale. Placing the rotation on the left
                            // rotates about the object's own X axis, because SlimDX applies the
                            // left factor first to row vectors.
                            if (createdObject.isInstance)
                                createdObject.SetInstanceBaseMatrixFromTransformMatrix(
                                    Matrix.RotationX(tmpRotatedAngleX) *
                                    createdObject.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                            else
                            {
                                // Non-instance characters get the same left-side rotation on their
                                // base matrix. UpdateFrameMatrices then brings the frames in line
                                // with it.
                                createdObject.character.baseMatrix = Matrix.RotationX(tmpRotatedAngleX) *
                                    createdObject.character.baseMatrix;
                                createdObject.character.UpdateFrameMatrices();
                            }
                        }
                        else if (iniObjectCreationDone)
                        {
                            // Apply transform to all
                            foreach (CharacterHolder ch in createdInstances)
                                ch.SetInstanceBaseMatrixFromTransformMatrix(
                                    Matrix.RotationX(tmpRotatedAngleX) *
                                    ch.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                        }

                        // settings.mat accumulates every step angle, in the same left-multiplied
                        // order, whether or not any object was rotated in this call.
                        settings.mat = Matrix.RotationX(tmpRotatedAngleX) * settings.mat;
                    }
                    else if (Key_2_Down) // Y axis rotate
                    {
                        // Mark all as transformed
                        foreach (SelectionUnit su in selectionUnits)
                            foreach (SelectionGroup sg in su.selectionGroups)
                            {
                                sg.transformed = true;
                            }

                        // The angle mapping is the same as for the X axis: a full target height of
                        // drag equals 2π.
                        float difAngle = 6.2831855f * difY /
                            modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;

                        string strMove = "Y";
                        float tmpRotatedAngleY;
                        float tmp2Angle;
                        // This axis has its own set of ref state, so Y rotation does not disturb
                        // the X or Z accumulators.
                        tmpRotatedAngleY = (float)My3DUtil.ComputeIncreaseValue_Rotate(difAngle,
                            angleSnapValue, ref rotatedAngleY, ref performedRotationAngleY, ref lastScaleReadingY);
                        totalRotationAngleY = totalRotationAngleY + tmpRotatedAngleY;
                        // Only the first step of the transform sets the origin.
                        if (AbstractGraphicWindow.ptTransformationOrigin == null)
                            AbstractGraphicWindow.ptTransformationOrigin =
                                new ReferencePoint(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,
                                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                        tmp2Angle = Geometry.RadianToDegree(totalRotationAngleY);
                        AbstractGraphicWindow.strTransformationValueDisplay = tmp2Angle.ToString("f4") +
                            "  " + strMove;

                        if (createdObject != null)
                        {
                            // The object is rotated about its own Y axis by the step angle, using
                            // the same matrix pattern as the X branch.
                            if (createdObject.isInstance)
                                createdObject.SetInstanceBaseMatrixFromTransformMatrix(
                                    Matrix.RotationY(tmpRotatedAngleY) *
                                    createdObject.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                            else
                            {
                                createdObject.character.baseMatrix = Matrix.RotationY(tmpRotatedAngleY) *
                                    createdObject.character.baseMatrix;
                                createdObject.character.UpdateFrameMatrices();
                            }
                        }
                        else if (iniObjectCreationDone)
                        {
                            // Apply transform to all
                            if (isPolygonCopy)
                            {
                                // Here the targets are the instances attached to selection groups,
                                // not createdInstances. Groups without an instance are skipped.
                                foreach (SelectionUnit su in selectionUnits)
                                    foreach (SelectionGroup sg in su.selectionGroups)
                                    {
                                        if (sg.g.chInstance != null)
                                        {
                                            // Each group keeps its own running Y angle alongside
                                            // the matrix change.
                                            sg.rotationAngleY = sg.rotationAngleY + tmpRotatedAngleY;
                                            CharacterHolder chTmp = sg.g.chInstance;
                                            // The matrix without scale is rotated, and the
                                            // instance base matrix is rebuilt from it.
                                            chTmp.SetInstanceBaseMatrixFromTransformMatrix(
                                                Matrix.RotationY(tmpRotatedAngleY) *
                                                chTmp.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                                        }
                                    }
                            }
                            else
                            {
                                foreach (CharacterHolder ch in createdInstances)
                                    ch.SetInstanceBaseMatrixFromTransformMatrix(
                                        Matrix.RotationY(tmpRotatedAngleY) *
                                        ch.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                            }
                        }

                        // The same Y step is folded into the recorded settings matrix.
                        settings.mat = Matrix.RotationY(tmpRotatedAngleY) * settings.mat;
                    }
                    else if (Key_3_Down) // Z axis rotate
                    {
                        // Mark all as transformed
                        foreach (SelectionUnit su in selectionUnits)
                            foreach (SelectionGroup sg in su.selectionGroups)
                            {
                                sg.transformed = true;
                            }

                        // The angle mapping is the same as for X and Y: a full target height
                        // equals one turn.
                        float difAngle = 6.2831855f * difY /
                            modelDesigner.graphicWindow.selectedPresentTarget.backBufferHeight;

                        string strMove = "Z";
                        float tmpRotatedAngleZ;
                        float tmp2Angle;
                        // This call uses the Z axis's own ref state and returns only this step's
                        // angle.
                        tmpRotatedAngleZ = (float)My3DUtil.ComputeIncreaseValue_Rotate(difAngle,
                            angleSnapValue, ref rotatedAngleZ, ref performedRotationAngleZ, ref lastScaleReadingZ);
                        totalRotationAngleZ = totalRotationAngleZ + tmpRotatedAngleZ;
                        // Only the first step of the transform sets the origin.
                        if (AbstractGraphicWindow.ptTransformationOrigin == null)
                            AbstractGraphicWindow.ptTransformationOrigin =
                                new ReferencePoint(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,
                                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                        tmp2Angle = Geometry.RadianToDegree(totalRotationAngleZ);
                        AbstractGraphicWindow.strTransformationValueDisplay = tmp2Angle.ToString("f4") +
                            "  " + strMove;

                        if (createdObject != null)
                        {
                            // The object is rotated about its own Z axis by the step angle.
                            if (createdObject.isInstance)
                                createdObject.SetInstanceBaseMatrixFromTransformMatrix(
                                    Matrix.RotationZ(tmpRotatedAngleZ) *
                                    createdObject.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                            else
                            {
                                createdObject.character.baseMatrix = Matrix.RotationZ(tmpRotatedAngleZ) *
                                    createdObject.character.baseMatrix;
                                createdObject.character.UpdateFrameMatrices();
                            }
                        }
                        else if (iniObjectCreationDone)
                        {
                            // Apply transform to all
                            foreach (CharacterHolder ch in createdInstances)
                                ch.SetInstanceBaseMatrixFromTransformMatrix(
                                    Matrix.RotationZ(tmpRotatedAngleZ) *
                                    ch.InstanceTransformMatrixWithoutScale_LeftHandedEnsured);
                        }

                        // The Z step is folded into the recorded settings matrix.
                        settings.mat = Matrix.RotationZ(tmpRotatedAngleZ) * settings.mat;
                    }
                    else
                    {
                        // Uniform scaling
                        // dif (to apply) = accumulated (performed) - rest of scale (which has been performed)
                        float previousAccumulatedToApply = accumulatedPerformedScale;

                        // A null reference point, zero distance and null reference vector are
                        // passed in. The scale is therefore driven only by the mouse delta and the
                        // stepping options.
                        ReferencePoint refPt = null;
                        float refDistance = 0.0f;
                        ReferenceVector3 refVec = null;
                        Vector3 transformCenterPt = Vector3.Zero;
                        bool scaleStepping = modelDesigner.graphicWindow.MayaStyleScaleStepping;
                        bool absoluteStepping = modelDesigner.graphicWindow.MayaStyleScaleSteppingAbsolute;
                        // difY is negated before it is passed in, which reverses the sign of the
                        // vertical drag. The window's stepping options and stepValueScale decide
                        // how the delta becomes scale. All the accumulators are updated by ref and
                        // persist for the next call.
                        My3DUtil.ComputeScaleValue(-difY, scaleStepping, absoluteStepping,
                            true, true, true, steppingEnabledScale, stepValueScale,
                            refPt, refDistance, ref freeScaled,
                            ref accumulatedPerformedScale, ref accumulatedScale, ref stepPos, ref freeScaledAbs,
                            ref accumulatedPerformedScaleAbs, ref accumulatedScaleAbs, ref refVec,
                            ref transformCenterPt);

                        // The origin is fixed only on the first step, as in the other modes.
                        if (AbstractGraphicWindow.ptTransformationOrigin == null)
                            AbstractGraphicWindow.ptTransformationOrigin =
                                new ReferencePoint(modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,
                                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                        // The readout shows the accumulated uniform factor with four decimals, for
                        // example "1.3500".
                        AbstractGraphicWindow.strTransformationValueDisplay =
                            accumulatedPerformedScale.ToString("f4");

                        #region
                        float fApply = accumulatedPerformedScale;
                        // This is the change in this step only. For example, a total that moves
                        // from 1.20 to 1.35 gives fDif = 0.15, which the per-axis code adds to one
                        // component.
                        float fDif = fApply - previousAccumulatedToApply;

                        // Per-axis scaling with A, S or D becomes available only after the first
                        // uniform step has set iniScaleSkipped. Before that, these keys fall
                        // through to the uniform path below.
                        if (iniScaleSkipped && (Key_A_Down || Key_S_Down || Key_D_Down))
                        {
                            if (isPolygonCopy)
                            {
                                // Each group that has an instance gets the step added to one axis
                                // of its own scale vector. A takes precedence over S, and S over
                                // D.
                                foreach (SelectionUnit su in selectionUnits)
                                    foreach (SelectionGroup sg in su.selectionGroups)
                                    {
                                        if (sg.g.chInstance != null)
                                        {
                                            CharacterHolder chTmp = sg.g.chInstance;
                                            if (Key_A_Down)
                                            {
                                                // On the first per-axis step, the code only sets
                                                // singleScalePerformed, resets moveThresholdSkipped
                                                // and returns from the whole method. No group is
                                                // scaled in that call, and the scaling starts on the
                                                // next step.
                                                if (!singleScalePerformed)
                                                {
                                                    singleScalePerformed = true;
                                                    moveThresholdSkipped = false;
                                                    return;
                                                }
                                                // A adds this step's change to the X scale factor.
                                                sg.scale.X = sg.scale.X + fDif;
                                            }
                                            else if (Key_S_Down)
                                            {
                                                // S gets the same first-step handling as A: the flag
                                                // is set, the threshold is reset, and nothing is
                                                // scaled.
                                                if (!singleScalePerformed)
                                                {
                                                    singleScalePerformed = true;
                                                    moveThresholdSkipped = false;
                                                    return;
                                                }
                                                // S adds this step's change to the Y scale factor.
                                                sg.scale.Y = sg.scale.Y + fDif;
                                            }
                                            else if (Key_D_Down)
                                            {
                                                // D gets the same first-step handling: the flag is
                                                // set, the threshold is reset, and nothing is
                                                // scaled.
                                                if (!singleScalePerformed)
                                                {
                                                    singleScalePerformed = true;
                                                    moveThresholdSkipped = false;
                                                    return;
                                                }
                                                // D adds this step's change to the Z scale factor.
                                                sg.scale.Z = sg.scale.Z + fDif;
                                            }

                                            // Each factor is kept within 0.001 to 1000. A factor
                                            // driven to 0 or below becomes 0.001 and never zero or
                                            // negative, and 1500 becomes 1000.
                                            sg.scale.X = Math.Max(0.0010f, Math.Min(1000.00f, sg.scale.X));
                                            sg.scale.Y = Math.Max(0.0010f, Math.Min(1000.00f, sg.scale.Y));
                                            sg.scale.Z = Math.Max(0.0010f, Math.Min(1000.00f, sg.scale.Z));
                                            // The final scale is the last uniform factor times the
                                            // local scale times the per-axis factor. For example,
                                            // lastUniformScale = 2, scaleLocal = (1,1,1) and scale
                                            // = (1.15,1,1) give (2.3,2,2).
                                            Vector3 v =
                                                lastUniformScale * new Vector3(
                                                    sg.scaleLocal.X * sg.scale.X,
                                                    sg.scaleLocal.Y * sg.scale.Y,
                                                    sg.scaleLocal.Z * sg.scale.Z);
                                            // The combined scale gets the same 0.001 to 1000 clamp
                                            // before it is written to the instance.
                                            v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                            v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                            v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                            chTmp.vInstanceScale = v;

                                            // Groups that were actually rescaled are flagged here.
                                            sg.transformed = true;
                                        }
                                    }

                                // The settings total receives fDif once per call for the chosen
                                // axis, using the same A, S, D precedence.
                                if (Key_A_Down) settings.vScaleApplied.X = settings.vScaleApplied.X + fDif;
                                else if (Key_S_Down) settings.vScaleApplied.Y = settings.vScaleApplied.Y + fDif;
                                else if (Key_D_Down) settings.vScaleApplied.Z = settings.vScaleApplied.Z + fDif;
                            }
                            else
                            {
                                if (Key_A_Down)
                                {
                                    if (!singleScalePerformed)
                                    {
                                        singleScalePerformed = true;
                                        moveThresholdSkipped = false;
                                        return;
                                    }
                                    vAccumulatedPerformedScale.X = vAccumulatedPerformedScale.X + fDif;
                                }
                                if (Key_S_Down)
                                {
                                    if (!singleScalePerformed)
                                    {
                                        singleScalePerformed = true;
                                        moveThresholdSkipped = false;
                                        return;
                                    }
                                    vAccumulatedPerformedScale.Y = vAccumulatedPerformedScale.Y + fDif;
                                }
                                if (Key_D_Down)
                                {
                                    if (!singleScalePerformed)
                                    {
                                        singleScalePerformed = true;
                                        moveThresholdSkipped = false;
                                        return;
                                    }
                                    vAccumulatedPerformedScale.Z = vAccumulatedPerformedScale.Z + fDif;
                                }

                                if (isSourceInScene_Ini)
                                {
                                    Vector3 v =
                                        lastUniformScale * chScale_Ini;
                                    v.X = v.X * vAccumulatedPerformedScale.X;
                                    v.Y = v.Y * vAccumulatedPerformedScale.Y;
                                    v.Z = v.Z * vAccumulatedPerformedScale.Z;
                                    v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                    v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                    v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                    foreach (CharacterHolder ch in createdInstances)
                                        ch.vInstanceScale = v;
                                }
                                else if (chInfos_Ini != null && chInfos_Ini.Count > 0)
                                {
                                    Vector3 v =
                                        lastUniformScale * chScale_Ini;
                                    v.X = v.X * vAccumulatedPerformedScale.X;
                                    v.Y = v.Y * vAccumulatedPerformedScale.Y;
                                    v.Z = v.Z * vAccumulatedPerformedScale.Z;
                                    v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                    v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                    v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                    foreach (CharacterCopyInfo chInfo in chInfos_Ini)
                                    {
                                        chInfo.ch.character.vScale = v;
                                        chInfo.ch.character.UpdateFrameMatrices();
                                    }
                                }
                                else if (chCopied_Ini != null)
                                {
                                    Vector3 v =
                                        lastUniformScale * chScale_Ini;
                                    v.X = v.X * vAccumulatedPerformedScale.X;
                                    v.Y = v.Y * vAccumulatedPerformedScale.Y;
                                    v.Z = v.Z * vAccumulatedPerformedScale.Z;
                                    v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                    v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                    v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                    chCopied_Ini.character.vScale = v;
                                    chCopied_Ini.character.UpdateFrameMatrices();
                                }
                            }
                        }
                        else
                        {
                            // Uniform scaling of a single created object sets its scale to the
                            // accumulated factor times vScale. This is an absolute value, not an
                            // increment.
                            if (createdObject != null)
                            {
                                if (createdObject.isInstance)
                                    createdObject.vInstanceScale = fApply * vScale;
                                else
                                {
                                    // Non-instance characters need their frames recomputed after
                                    // the scale changes.
                                    createdObject.character.vScale = fApply * vScale;
                                    createdObject.character.UpdateFrameMatrices();
                                }
                            }
                            else if (iniObjectCreationDone)
                            {
                                // This runs on the first uniform step after per-axis scaling. The
                                // accumulators are reset to the last uniform factor so the uniform
                                // scale resumes from where it stood, and the call returns without
                                // applying anything.
                                if (singleScalePerformed)
                                {
                                    singleScalePerformed = false;
                                    accumulatedPerformedScale = accumulatedScale = lastUniformScale;
                                    moveThresholdSkipped = false;
                                    return;
                                }
                                // Apply to all
                                lastUniformScale = fApply;

                                if (isPolygonCopy)
                                {
                                    // First time into it skip scale to get new as value
                                    if (!iniScaleSkipped)
                                    {
                                        // The first uniform step of a polygon copy sets
                                        // iniScaleSkipped. From then on, the A, S and D keys use
                                        // the per-axis path.
                                        iniScaleSkipped = true;
                                        // With Alt held, every group's local and per-axis scale is
                                        // reset to 1. Each instance then gets a plain uniform
                                        // scale, so fApply = 1.4 gives (1.4,1.4,1.4).
                                        if (Key_Alt_Down)
                                        {
                                            foreach (SelectionUnit su in selectionUnits)
                                                foreach (SelectionGroup sg in su.selectionGroups)
                                                {
                                                    if (sg.g.chInstance != null)
                                                    {
                                                        // Resetting both vectors discards any earlier
                                                        // non-uniform shape before the uniform factor is
                                                        // applied.
                                                        sg.scaleLocal = new Vector3(1, 1, 1);
                                                        sg.scale = new Vector3(1, 1, 1);
                                                        CharacterHolder chTmp = sg.g.chInstance;
                                                        // Scale reset to uniform
                                                        Vector3 v =
                                                            fApply * new Vector3(
                                                                sg.scaleLocal.X * sg.scale.X,
                                                                sg.scaleLocal.Y * sg.scale.Y,
                                                                sg.scaleLocal.Z * sg.scale.Z);
                                                        v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                                        v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                                        v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                                        chTmp.vInstanceScale = v;
                                                        sg.transformed = true;
                                                    }
                                                }
                                        }
                                        else
                                        {
                                            // Without Alt, each instance gets back its existing
                                            // local and per-axis scale with no uniform factor
                                            // applied. According to the comment on the vector
                                            // below, this keeps groups with different start scales
                                            // from jumping.
                                            foreach (SelectionUnit su in selectionUnits)
                                                foreach (SelectionGroup sg in su.selectionGroups)
                                                {
                                                    if (sg.g.chInstance != null)
                                                    {
                                                        CharacterHolder chTmp = sg.g.chInstance;
                                                        // Holding S at this moment resets only the local Y
                                                        // scale to 1. The other local axes are kept.
                                                        if (Key_S_Down) sg.scaleLocal.Y = 1;
                                                        // Mouse move "skip" to make sure that
                                                        // there is no jump because of different new start scales !!!
                                                        Vector3 v =
                                                            new Vector3(
                                                                sg.scaleLocal.X * sg.scale.X,
                                                                sg.scaleLocal.Y * sg.scale.Y,
                                                                sg.scaleLocal.Z * sg.scale.Z);
                                                        // The same 0.001 to 1000 clamp is applied to the
                                                        // restored scale.
                                                        v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                                        v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                                        v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                                        chTmp.vInstanceScale = v;
                                                        // The group is flagged as already adjusted for the
                                                        // start-scale jump, not as transformed.
                                                        sg.scaleJumpDone = true;
                                                    }
                                                }

                                            // The drag start is moved to the current cursor
                                            // position and skipScale is set to 3. Returning here
                                            // means this step applies no uniform factor, and
                                            // settings no longer report a uniform scale.
                                            moveThresholdSkipped = false;
                                            mouseDownPt = new System.Drawing.Point(
                                                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.xCurrent,
                                                modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
                                            skipScale = 3;
                                            settings.isUniformScale = false;

                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // From the second uniform step on, each instance gets the
                                        // accumulated factor times its local and per-axis scale.
                                        // For example, fApply = 1.5, scaleLocal = (1,2,1) and
                                        // scale = (1,1,1) give (1.5,3,1.5), clamped to 0.001 to
                                        // 1000.
                                        foreach (SelectionUnit su in selectionUnits)
                                            foreach (SelectionGroup sg in su.selectionGroups)
                                            {
                                                if (sg.g.chInstance != null)
                                                {
                                                    CharacterHolder chTmp = sg.g.chInstance;
                                                    Vector3 v = fApply * new Vector3(
                                                        sg.scaleLocal.X * sg.scale.X,
                                                        sg.scaleLocal.Y * sg.scale.Y,
                                                        sg.scaleLocal.Z * sg.scale.Z);
                                                    v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                                    v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                                    v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                                    chTmp.vInstanceScale = v;
                                                    // Only groups whose instance was rescaled in this
                                                    // step are flagged as transformed.
                                                    sg.transformed = true;
                                                }
                                            }
                                    }
                                }
                                else
                                {
                                    settings.vScaleApplied = settings.vScaleApplied * fApply;
                                    // First time into it skip scale to get new as value
                                    if (!iniScaleSkipped)
                                    {
                                        iniScaleSkipped = true;
                                    }
                                    if (isSourceInScene_Ini)
                                    {
                                        Vector3 v =
                                            fApply * chScale_Ini;
                                        v.X = v.X * vAccumulatedPerformedScale.X;
                                        v.Y = v.Y * vAccumulatedPerformedScale.Y;
                                        v.Z = v.Z * vAccumulatedPerformedScale.Z;
                                        v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                        v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                        v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                        foreach (CharacterHolder ch in createdInstances)
                                            ch.vInstanceScale = v;
                                    }
                                    else if (chInfos_Ini != null && chInfos_Ini.Count > 0)
                                    {
                                        Vector3 v =
                                            fApply * chScale_Ini;
                                        v.X = v.X * vAccumulatedPerformedScale.X;
                                        v.Y = v.Y * vAccumulatedPerformedScale.Y;
                                        v.Z = v.Z * vAccumulatedPerformedScale.Z;
                                        v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                        v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                        v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                        foreach (CharacterCopyInfo chInfo in chInfos_Ini)
                                        {
                                            chInfo.ch.character.vScale = v;
                                            chInfo.ch.character.UpdateFrameMatrices();
                                        }
                                    }
                                    else if (chCopied_Ini != null)
                                    {
                                        Vector3 v =
                                            fApply * chScale_Ini;
                                        v.X = v.X * vAccumulatedPerformedScale.X;
                                        v.Y = v.Y * vAccumulatedPerformedScale.Y;
                                        v.Z = v.Z * vAccumulatedPerformedScale.Z;
                                        v.X = Math.Max(0.0010f, Math.Min(1000.00f, v.X));
                                        v.Y = Math.Max(0.0010f, Math.Min(1000.00f, v.Y));
                                        v.Z = Math.Max(0.0010f, Math.Min(1000.00f, v.Z));
                                        chCopied_Ini.character.vScale = v;
                                        chCopied_Ini.character.UpdateFrameMatrices();
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
                else Transform_PasteObjects(difY);
            }
        }
    }
}
