using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the rotation ring gizmos: three rings about the local X, Y and Z axes. It picks the
    /// ring under the cursor, keeps the screen direction of a drag along the picked ring point,
    /// and the angles accumulated while acting.
    /// </summary>
    public class BaseRotationGismo : BaseGismo
    {
        /// <summary>Points per ring.</summary>
        protected const int RingPointCount = 48;

        protected bool isActing;
        public bool canUpdate = true;
        /// <summary>0, 1, 2 for the X, Y, Z ring; -1 when none is picked.</summary>
        public int selectedAxisIndex = -1;
        /// <summary>The ring point picked on a drag, and the one under the cursor before it starts.</summary>
        protected int selectedPtIndex = -1;
        protected int selectedPtIndexTemp = -1;
        /// <summary>Unit screen direction (pixels, y down) that turns the picked ring positively.</summary>
        protected Vector2 selectedArrowDir = new Vector2(1, 0);
        protected Matrix oldMatrix = Matrix.Identity;

        protected float rotatedAngle;
        protected float performedRotationAngle;
        protected float totalAccumulatedRotationAngle;
        protected float totalAccumulatedRotationAnglePerformed;
        protected int lastScaleReading;
        /// <summary>Angle step (radians) of the drag, taken from the window when a drag starts.</summary>
        protected float angleSnapValue;
        protected bool steppingEnabledOnShiftDown;

        protected bool isXAxisActive = true;
        protected bool isYAxisActive = true;
        protected bool isZAxisActive = true;

        public BaseRotationGismo(BaseGraphicWindow graphicWindow)
            : base(graphicWindow, false)
        {
            angleSnapValue = graphicWindow.angleSnapValue;
        }

        public override bool IsActing
        {
            get
            {
                return isActing;
            }
            set
            {
                isActing = value;
            }
        }

        /// <summary>A cursor move while acting: moving gismoScreenSize pixels along the arrow turns π.</summary>
        public virtual Vector2 NewCursorMovedVector
        {
            set
            {
                rotatedAngle += Vector2.Dot(selectedArrowDir, value) / gismoScreenSize * (float)Math.PI;
            }
        }

        /// <summary>Clears the per-drag angles and takes the stepping settings for the new drag.</summary>
        protected void ResetTransformationStartData()
        {
            rotatedAngle = 0;
            performedRotationAngle = 0;
            totalAccumulatedRotationAngle = 0;
            totalAccumulatedRotationAnglePerformed = 0;
            lastScaleReading = 0;
            angleSnapValue = graphicWindow.angleSnapValue;
            AnimationDesignForm form = graphicWindow.mainForm as AnimationDesignForm;
            if (form != null && form.modellingControlBottomBar != null)
            {
                steppingEnabledOnShiftDown = form.modellingControlBottomBar.cbxSteppingEnabledOnCtrlDown.Checked;
            }
        }

        /// <summary>Ring point i of an axis in gizmo space (unit radius).</summary>
        protected static Vector3 GetRingPoint(int axis, int i)
        {
            return GetRingPoint(axis, 2.0 * Math.PI * i / RingPointCount);
        }

        /// <summary>The point at angle t (radians) on the ring of an axis in gizmo space (unit radius).</summary>
        static Vector3 GetRingPoint(int axis, double t)
        {
            float c = (float)Math.Cos(t);
            float s = (float)Math.Sin(t);
            switch (axis)
            {
                case 0:
                    return new Vector3(0, c, s);
                case 1:
                    return new Vector3(s, 0, c);
                default:
                    return new Vector3(c, s, 0);
            }
        }

        protected float RingRadius
        {
            get
            {
                return GetGismoWroldSpaceHalfSize() * RotationGizmoScale;
            }
        }

        Vector2 GetRingScreenPoint(int axis, int i, float radius)
        {
            Vector3 pt = Vector3.TransformCoordinate(radius * GetRingPoint(axis, (i + RingPointCount) % RingPointCount), matrixRender);
            return graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(pt);
        }

        /// <summary>True when a ring point lies on the half of the ring facing the eye.</summary>
        bool IsRingPointFacingEye(int axis, int i, float radius)
        {
            Vector3 center = new Vector3(matrixRender.M41, matrixRender.M42, matrixRender.M43);
            Vector3 pt = Vector3.TransformCoordinate(radius * GetRingPoint(axis, i), matrixRender);
            AbstractGraphicWindow.PresentTarget target = graphicWindow.selectedPresentTarget;
            Vector3 toEye = target.orthographicView ? target.vEyePt - target.vEyeLookAtPt : target.vEyePt - center;
            return Vector3.Dot(pt - center, toEye) >= -1e-4f * radius;
        }

        /// <summary>Takes the screen tangent of the picked ring point as the drag direction.</summary>
        protected virtual void DrawImage()
        {
            if (selectedAxisIndex < 0 || selectedPtIndex < 0)
            {
                return;
            }
            float radius = RingRadius;
            Vector2 dir = GetRingScreenPoint(selectedAxisIndex, selectedPtIndex + 1, radius) - GetRingScreenPoint(selectedAxisIndex, selectedPtIndex - 1, radius);
            if (dir.Length() > 0)
            {
                dir.Normalize();
                selectedArrowDir = dir;
            }
        }

        /// <summary>Sets the gizmo's frame: the rotation rows are normalised, the position kept.</summary>
        public virtual void Update(Matrix mat)
        {
            matrix = My3DUtil.NormalizeMatrix(mat);
            matrix.M41 = mat.M41;
            matrix.M42 = mat.M42;
            matrix.M43 = mat.M43;
            matrixRender = matrix;
            screenCenterPos = graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(new Vector3(matrix.M41, matrix.M42, matrix.M43));
        }

        /// <summary>
        /// Picks the active ring whose visible part passes nearest the cursor, within the
        /// manipulator tolerance. Axes listed in disabledAxis are skipped.
        /// </summary>
        public virtual void FindSelectedAxisToRotate(int screenX, int screenY, bool isUMOn, params int[] disabledAxis)
        {
            if (isActing)
            {
                return;
            }
            selectedAxisIndex = -1;
            selectedPtIndexTemp = -1;
            if (displayOnly)
            {
                return;
            }
            float radius = RingRadius;
            Vector2 cursor = new Vector2(screenX, screenY);
            float best = ManipulatorTolerance + 0.5f;
            bool[] active = new bool[] { isXAxisActive, isYAxisActive, isZAxisActive };
            for (int axis = 0; axis < 3; axis++)
            {
                if (!active[axis] || (disabledAxis != null && Array.IndexOf(disabledAxis, axis) >= 0))
                {
                    continue;
                }
                for (int i = 0; i < RingPointCount; i++)
                {
                    if (!IsRingPointFacingEye(axis, i, radius))
                    {
                        continue;
                    }
                    Vector2 a = GetRingScreenPoint(axis, i, radius);
                    Vector2 b = GetRingScreenPoint(axis, i + 1, radius);
                    float d = DistanceToSegment(cursor, a, b);
                    if (d < best)
                    {
                        best = d;
                        selectedAxisIndex = axis;
                        selectedPtIndexTemp = i;
                    }
                }
            }
        }

        static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = Vector2.Dot(ab, ab);
            float t = len2 > 0 ? Math.Max(0, Math.Min(1, Vector2.Dot(p - a, ab) / len2)) : 0;
            return (p - (a + t * ab)).Length();
        }

        /// <summary>The screen point of a point in gizmo space.</summary>
        Vector2 ToScreen(Vector3 local)
        {
            return graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(local, matrixRender));
        }

        /// <summary>Screen points round a circle facing the eye.</summary>
        static Vector2[] GetCirclePoints(Vector2 center, float radius)
        {
            Vector2[] pts = new Vector2[RingPointCount + 1];
            for (int i = 0; i <= RingPointCount; i++)
            {
                double t = 2.0 * Math.PI * i / RingPointCount;
                pts[i] = center + radius * new Vector2((float)Math.Cos(t), (float)Math.Sin(t));
            }
            return pts;
        }

        /// <summary>Fills the fan from the centre through the screen points in the colour with its alpha (0 to 255).</summary>
        void FillFan(Vector2 center, Vector2[] pts, Color color, int alpha)
        {
            int argb = Color.FromArgb(Math.Max(0, Math.Min(255, alpha)), drawInGrayColor ? Color.Gray : color).ToArgb();
            CustomVertex.TransformedColored[] verts = new CustomVertex.TransformedColored[(pts.Length - 1) * 3];
            for (int i = 0; i + 1 < pts.Length; i++)
            {
                verts[i * 3] = new CustomVertex.TransformedColored(new Vector4(center.X, center.Y, 0f, 1f), argb);
                verts[i * 3 + 1] = new CustomVertex.TransformedColored(new Vector4(pts[i].X, pts[i].Y, 0f, 1f), argb);
                verts[i * 3 + 2] = new CustomVertex.TransformedColored(new Vector4(pts[i + 1].X, pts[i + 1].Y, 0f, 1f), argb);
            }
            bool blend = device.GetRenderState<bool>(RenderState.AlphaBlendEnable);
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            device.VertexFormat = CustomVertex.TransformedColored.Format;
            device.SetTexture(0, null);
            device.DrawUserPrimitives(PrimitiveType.TriangleList, pts.Length - 1, verts);
            device.SetRenderState(RenderState.AlphaBlendEnable, blend);
        }

        /// <summary>
        /// Draws the sphere the rings lie on (a disc facing the eye), the area a drag has turned
        /// on the picked ring, the three rings (the picked one in the highlight colour) and the
        /// outer circle round them, in the manipulator colours of Preference > Colors.
        /// </summary>
        public override void Render()
        {
            if (line == null || device == null)
            {
                return;
            }
            float radius = RingRadius;
            Vector2 center = screenCenterPos;
            Matrix view = graphicWindow.matView;
            Vector3 right = My3DUtil.NormalizeVector3(Vector3.TransformNormal(new Vector3(view.M11, view.M21, view.M31), Matrix.Invert(matrixRender)));
            float screenRadius = (ToScreen(radius * right) - center).Length();
            FillFan(center, GetCirclePoints(center, screenRadius), RotationSphereColor, RotationSphereColorAlpha);
            if (isActing && selectedAxisIndex >= 0 && selectedPtIndex >= 0 && totalAccumulatedRotationAngle != 0)
            {
                double start = 2.0 * Math.PI * selectedPtIndex / RingPointCount;
                int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(totalAccumulatedRotationAngle) / (2.0 * Math.PI) * RingPointCount));
                Vector2[] swept = new Vector2[n + 1];
                for (int i = 0; i <= n; i++)
                {
                    swept[i] = ToScreen(radius * GetRingPoint(selectedAxisIndex, start + totalAccumulatedRotationAngle * i / n));
                }
                FillFan(center, swept, RotationAreaColor, RotationAreaColorAlpha);
            }
            Matrix transform = Matrix.Scaling(radius, radius, radius) * matrixRender * graphicWindow.matView * graphicWindow.matProj;
            Color[] colors = new Color[] { XColor, YColor, ZColor };
            bool[] active = new bool[] { isXAxisActive, isYAxisActive, isZAxisActive };
            line.Begin();
            for (int axis = 0; axis < 3; axis++)
            {
                if (!active[axis])
                {
                    continue;
                }
                Vector3[] pts = new Vector3[RingPointCount + 1];
                for (int i = 0; i <= RingPointCount; i++)
                {
                    pts[i] = GetRingPoint(axis, i % RingPointCount);
                }
                Color color = drawInGrayColor ? Color.Gray : (axis == selectedAxisIndex ? HighlightColor : colors[axis]);
                line.DrawTransformed(pts, transform, new Color4(color));
            }
            line.Draw(GetCirclePoints(center, screenRadius * 1.2f), new Color4(drawInGrayColor ? Color.Gray : RotationOuterCircleColor));
            line.End();
            base.Render();
        }
    }
}
