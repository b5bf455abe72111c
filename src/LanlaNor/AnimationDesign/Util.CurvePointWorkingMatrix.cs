using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        public static Matrix GetCurvePointWorkingMatrix(CurveCharacter curveCharacter, int curveIndex, int pointIndex, bool tangentFrame, bool globalSpace,
            Matrix correctionMat, int refAxisIndex, bool localSpace, bool useOutTangent,
            out Vector3 vPosition, out Vector3 inTangent, out Vector3 outTangent, out Vector3 inTangentPt, out Vector3 outTangentPt, ref Vector3 vzSave)
        {
            return GetCurvePointWorkingMatrix(curveCharacter, curveIndex, pointIndex, 0f, tangentFrame, globalSpace, correctionMat, refAxisIndex, localSpace, useOutTangent, false,
                out vPosition, out inTangent, out outTangent, out inTangentPt, out outTangentPt, ref vzSave);
        }

        public static Matrix GetCurvePointWorkingMatrix(CurveCharacter curveCharacter, int curveIndex, int pointIndex, float lengthFromStart, bool tangentFrame, bool globalSpace,
            Matrix correctionMat, int refAxisIndex, bool localSpace, bool useOutTangent,
            out Vector3 vPosition, out Vector3 inTangent, out Vector3 outTangent, out Vector3 inTangentPt, out Vector3 outTangentPt, ref Vector3 vzSave)
        {
            return GetCurvePointWorkingMatrix(curveCharacter, curveIndex, pointIndex, lengthFromStart, tangentFrame, globalSpace, correctionMat, refAxisIndex, localSpace, useOutTangent, false,
                out vPosition, out inTangent, out outTangent, out inTangentPt, out outTangentPt, ref vzSave);
        }

        /// <summary>
        /// Working frame of a curve point (pointIndex > -1) or of the curve at lengthFromStart.
        /// Outputs the position, tangents and handle end points (position - in tangent, position
        /// + out tangent), in world space unless localSpace. The frame's axis refAxisIndex (X when
        /// -1) runs along the out tangent (in tangent unless useOutTangent or when zero); the
        /// other axes keep close to vzSave, the Z axis of the previous frame, which is updated
        /// (world Y is used when it is zero or parallel). tangentFrame multiplies the frame by the
        /// rotation of correctionMat; globalSpace keeps world axes instead. userTangentMode reads
        /// the user tangents of the point.
        /// </summary>
        public static Matrix GetCurvePointWorkingMatrix(CurveCharacter curveCharacter, int curveIndex, int pointIndex, float lengthFromStart, bool tangentFrame, bool globalSpace,
            Matrix correctionMat, int refAxisIndex, bool localSpace, bool useOutTangent, bool userTangentMode,
            out Vector3 vPosition, out Vector3 inTangent, out Vector3 outTangent, out Vector3 inTangentPt, out Vector3 outTangentPt, ref Vector3 vzSave)
        {
            Vector3 inDT, outDT;
            if (pointIndex > -1)
            {
                curveCharacter.GetPointInfo(curveIndex, pointIndex, userTangentMode, out vPosition, out inTangent, out inDT, out outTangent, out outDT);
                if (!localSpace)
                {
                    Matrix matWorld = curveCharacter.GetCurveSpaceMatrix();
                    vPosition = Vector3.TransformCoordinate(vPosition, matWorld);
                    inTangent = Vector3.TransformNormal(inTangent, matWorld);
                    outTangent = Vector3.TransformNormal(outTangent, matWorld);
                }
            }
            else
            {
                Vector3 tangent;
                curveCharacter.GetPoint(curveIndex, lengthFromStart, !localSpace, out vPosition, out tangent);
                inTangent = outTangent = tangent;
            }
            inTangentPt = vPosition - inTangent;
            outTangentPt = vPosition + outTangent;

            Matrix mat = Matrix.Identity;
            if (!globalSpace)
            {
                Vector3 dir = (useOutTangent && outTangent != Vector3.Zero) || inTangent == Vector3.Zero ? outTangent : inTangent;
                dir = My3DUtil.NormalizeVector3(dir);
                if (dir != Vector3.Zero)
                {
                    Vector3 vz = vzSave;
                    if (vz == Vector3.Zero || Vector3.Cross(vz, dir).Length() < 1e-4f)
                    {
                        vz = Math.Abs(dir.Y) < 0.999f ? new Vector3(0f, 1f, 0f) : new Vector3(0f, 0f, 1f);
                    }
                    Vector3 vy = My3DUtil.NormalizeVector3(Vector3.Cross(vz, dir));
                    vz = Vector3.Cross(dir, vy);
                    vzSave = vz;
                    Vector3[] axes;
                    if (refAxisIndex == 1) axes = new Vector3[] { vz, dir, vy };
                    else if (refAxisIndex == 2) axes = new Vector3[] { vy, vz, dir };
                    else axes = new Vector3[] { dir, vy, vz };
                    mat.M11 = axes[0].X; mat.M12 = axes[0].Y; mat.M13 = axes[0].Z;
                    mat.M21 = axes[1].X; mat.M22 = axes[1].Y; mat.M23 = axes[1].Z;
                    mat.M31 = axes[2].X; mat.M32 = axes[2].Y; mat.M33 = axes[2].Z;
                }
                if (tangentFrame)
                {
                    Matrix rot = correctionMat;
                    rot.M41 = rot.M42 = rot.M43 = 0f;
                    mat = rot * mat;
                }
            }
            mat.M41 = vPosition.X;
            mat.M42 = vPosition.Y;
            mat.M43 = vPosition.Z;
            return mat;
        }
    }
}
