using System;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Shared helpers of the "rotate a manipulator axis toward a snapped point" tools (transform
    /// rotate, character and group pivot). The user picks a handle axis of the manipulator, then a
    /// target point; the selection is turned so the handle axis points at the target.
    /// </summary>
    public static class SelectionRotationSnapOp
    {
        /// <summary>The world direction of axis 0, 1 or 2 of mat.</summary>
        private static Vector3 GetAxisDir(Matrix mat, int axis)
        {
            Vector3 v;
            if (axis == 0) v = new Vector3(mat.M11, mat.M12, mat.M13);
            else if (axis == 1) v = new Vector3(mat.M21, mat.M22, mat.M23);
            else v = new Vector3(mat.M31, mat.M32, mat.M33);
            return My3DUtil.NormalizeVector3(v);
        }

        /// <summary>
        /// Picks the axis the handle will turn about: of the two other manipulator axes, the one
        /// closest to the view direction, so the turn happens in the plane facing the viewer.
        /// -1 when handleAxis is not 0, 1 or 2.
        /// </summary>
        public static void SelectRotationAxis(AbstractGraphicWindow graphicWindow, int handleAxis, Matrix mat, out int rotationAxis)
        {
            rotationAxis = -1;
            if (handleAxis < 0 || handleAxis > 2)
            {
                return;
            }
            Vector3 viewDir = My3DUtil.NormalizeVector3(graphicWindow.selectedPresentTarget.vEyeLookAtPt - graphicWindow.selectedPresentTarget.vEyePt);
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                if (i == handleAxis)
                {
                    continue;
                }
                float d = Math.Abs(Vector3.Dot(GetAxisDir(mat, i), viewDir));
                if (d > best)
                {
                    best = d;
                    rotationAxis = i;
                }
            }
        }

        /// <summary>
        /// The turn that makes the handle axis (or its negative with alignToOppositeDir) point at
        /// targetPt. With usingManipulatorAxisForRotation the turn is about rotationAxis of mat
        /// (the target is projected onto the plane normal to it), and matOut is mat. Otherwise it
        /// is the shortest turn, about axis 2 of matOut, a frame at mat's origin whose Z axis is
        /// the turn axis. angle is 0 when no turn is needed or possible.
        /// </summary>
        public static void ComputeRotationAngle(bool usingManipulatorAxisForRotation, ModelDesigner modelDesigner, int rotationAxis, int handleAxis,
            bool alignToOppositeDir, Vector3 targetPt, Matrix mat, out float angle, out int axis, out Matrix matOut)
        {
            angle = 0f;
            axis = rotationAxis;
            matOut = mat;
            if (handleAxis < 0 || handleAxis > 2)
            {
                return;
            }
            Vector3 origin = new Vector3(mat.M41, mat.M42, mat.M43);
            Vector3 handleDir = GetAxisDir(mat, handleAxis);
            if (alignToOppositeDir)
            {
                handleDir = -handleDir;
            }
            Vector3 toTarget = targetPt - origin;
            Vector3 axisDir;
            if (usingManipulatorAxisForRotation && rotationAxis > -1)
            {
                axisDir = GetAxisDir(mat, rotationAxis);
                toTarget -= Vector3.Dot(toTarget, axisDir) * axisDir;
            }
            else
            {
                axisDir = My3DUtil.NormalizeVector3(Vector3.Cross(handleDir, toTarget));
                if (axisDir == Vector3.Zero)
                {
                    return;
                }
                Vector3 x = My3DUtil.NormalizeVector3(Vector3.Cross(axisDir, handleDir));
                matOut = Matrix.Identity;
                matOut.M11 = x.X; matOut.M12 = x.Y; matOut.M13 = x.Z;
                matOut.M21 = handleDir.X; matOut.M22 = handleDir.Y; matOut.M23 = handleDir.Z;
                matOut.M31 = axisDir.X; matOut.M32 = axisDir.Y; matOut.M33 = axisDir.Z;
                matOut.M41 = origin.X; matOut.M42 = origin.Y; matOut.M43 = origin.Z;
                axis = 2;
            }
            if (toTarget.Length() < 1e-6f)
            {
                return;
            }
            float a = My3DUtil.GetAngleBetweenTwoVectors(handleDir, toTarget);
            if (a < 1e-6f)
            {
                return;
            }
            // The sign is the one whose turn about axisDir brings the handle closest to the target.
            Vector3 dirPos = Vector3.TransformNormal(handleDir, Matrix.RotationAxis(axisDir, a));
            Vector3 dirNeg = Vector3.TransformNormal(handleDir, Matrix.RotationAxis(axisDir, -a));
            angle = Vector3.Dot(dirPos, toTarget) >= Vector3.Dot(dirNeg, toTarget) ? a : -a;
        }
    }
}
