/*
 * Keeps a three-axis move handle's picking and dragging in step with the view. Update refreshes
 * the frame through the base class, then projects each axis into a unit screen direction.
 * FindSelectedAxes uses the same projected geometry to pick a plane square or an axis segment
 * under the cursor. OnGismoMove projects a cursor drag onto the picked screen directions, converts
 * pixels into world units and calls Update with the moved frame. Drag and Render both read the
 * picked indices and axisScreenDirs.
 */
using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Base of the move gizmos: three axis arrows with plane handles between each pair. It keeps
    /// the screen direction of every axis, picks the axis or plane under the cursor and turns
    /// cursor drags into world moves along the picked axes.
    /// </summary>
    public class BaseMotionGismo : SubBaseMotionGismo
    {
        /// <summary>
        /// Backs IsActing. While true, FindSelectedAxes keeps the current pick and OnGismoMove
        /// takes its axes from moveMatrix instead of matrix.
        /// </summary>
        protected bool isActing;
        public bool canUpdate = true;
        /// <summary>True when the last pick hit the negative extension of the picked axis.</summary>
        public bool touchedInNegativePart;

        /// <summary>Screen directions (pixels, y down) of the X, Y and Z axes.</summary>
        protected Vector2[] axisScreenDirs = new Vector2[] { new Vector2(1, 0), new Vector2(0, -1), new Vector2(1, 0) };

        public BaseMotionGismo(BaseGraphicWindow graphicWindow)
            : base(graphicWindow)
        {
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

        /// <summary>The gizmo's frame (true position).</summary>
        public Matrix Matrix
        {
            get
            {
                return matrix;
            }
        }

        protected Vector2 SelectedAxisIndex1Dir
        {
            get
            {
                // Indices outside 0..2, such as -1 when nothing is picked, give a zero vector, so
                // dot products with it in OnGismoMove add no movement.
                return selectedAxisIndex1 >= 0 && selectedAxisIndex1 < 3 ? axisScreenDirs[selectedAxisIndex1] : Vector2.Zero;
            }
        }

        protected Vector2 SelectedAxisIndex2Dir
        {
            get
            {
                return selectedAxisIndex2 >= 0 && selectedAxisIndex2 < 3 ? axisScreenDirs[selectedAxisIndex2] : Vector2.Zero;
            }
        }

        /// <summary>World length of the drawn axes.</summary>
        protected float AxisLength
        {
            get
            {
                // The axis length follows the base class's world half size, so arrows, plane
                // squares and picking all scale together.
                return GetGismoWroldSpaceHalfSize();
            }
        }

        protected static Vector3 AxisUnit(int axis)
        {
            return axis == 0 ? new Vector3(1, 0, 0) : axis == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1);
        }

        Vector2 ToScreen(Vector3 local)
        {
            // A gizmo-local point goes to world space through matrixRender, then to pixels through
            // the selected present target.
            return graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt(Vector3.TransformCoordinate(local, matrixRender));
        }

        public override void Update(Matrix matCombined)
        {
            // The base update runs first so that matrixRender is current before the axes are
            // projected.
            base.Update(matCombined);
            float len = AxisLength;
            Vector2 center = ToScreen(Vector3.Zero);
            for (int axis = 0; axis < 3; axis++)
            {
                Vector2 dir = ToScreen(len * AxisUnit(axis)) - center;
                // An axis pointing almost straight at the eye projects to nearly nothing, so its
                // previous direction is kept rather than normalising a near-zero vector.
                if (dir.Length() > 1e-4f)
                {
                    dir.Normalize();
                    axisScreenDirs[axis] = dir;
                }
            }
            // Refreshes the cached directions of the picked axes so they match the new projection.
            selectedAxisIndex1Dir = SelectedAxisIndex1Dir;
            selectedAxisIndex2Dir = SelectedAxisIndex2Dir;
        }

        /// <summary>World end point of an axis arrow, or of its negative extension.</summary>
        public Vector3 GetAxisEndPoint(int axis, bool negative)
        {
            Vector3 local = (negative ? -AxisLength : AxisLength) * AxisUnit(axis);
            return Vector3.TransformCoordinate(local, matrixRender);
        }

        /// <summary>World direction of the first picked axis (zero when none).</summary>
        public Vector3 GetSelectedAxisVector()
        {
            if (selectedAxisIndex1 < 0 || selectedAxisIndex1 > 2)
            {
                return Vector3.Zero;
            }
            return My3DUtil.NormalizeVector3(Vector3.TransformNormal(AxisUnit(selectedAxisIndex1), matrix));
        }

        /// <summary>
        /// Picks the plane square between two axes, else the nearest axis (either direction) within
        /// the manipulator tolerance.
        /// </summary>
        public override void FindSelectedAxes(int screenX, int screenY)
        {
            // During a drag the pick stays fixed, even if the cursor leaves the handle.
            if (isActing)
            {
                return;
            }
            selectedAxisIndex1 = -1;
            selectedAxisIndex2 = -1;
            selectedAxisIndex3 = -1;
            touchedInNegativePart = false;
            // A display-only gizmo leaves nothing picked.
            if (displayOnly)
            {
                return;
            }
            Vector2 cursor = new Vector2(screenX, screenY);
            float len = AxisLength;
            // Plane squares span 3/8 of the axis length from the centre; for example, an axis
            // length of 8 gives squares of side 3.
            float q = len * 3 / 8;
            // plane squares: (x,y), (y,z), (z,x)
            for (int a = 0; a < 3; a++)
            {
                int b = (a + 1) % 3;
                Vector2 p0 = ToScreen(Vector3.Zero);
                Vector2 p1 = ToScreen(q * AxisUnit(a));
                Vector2 p2 = ToScreen(q * (AxisUnit(a) + AxisUnit(b)));
                Vector2 p3 = ToScreen(q * AxisUnit(b));
                // Each square is tested as two triangles, p0-p1-p2 and p0-p2-p3. Planes are
                // checked before axes and return at once, so a plane hit wins over a nearby axis.
                if (InTriangle(cursor, p0, p1, p2) || InTriangle(cursor, p0, p2, p3))
                {
                    selectedAxisIndex1 = a;
                    selectedAxisIndex2 = b;
                    selectedAxisIndex1Dir = SelectedAxisIndex1Dir;
                    selectedAxisIndex2Dir = SelectedAxisIndex2Dir;
                    return;
                }
            }
            // Only a segment closer than the tolerance plus half a pixel can be picked. The strict
            // comparison keeps the earlier axis on a tie.
            float best = ManipulatorTolerance + 0.5f;
            Vector2 c = ToScreen(Vector3.Zero);
            for (int axis = 0; axis < 3; axis++)
            {
                for (int side = 0; side < 2; side++)
                {
                    // Both the positive arrow and its negative extension are tested, and a hit on
                    // the extension sets touchedInNegativePart.
                    Vector2 end = ToScreen((side == 0 ? len : -len) * AxisUnit(axis));
                    float d = DistanceToSegment(cursor, c, end);
                    if (d < best)
                    {
                        best = d;
                        selectedAxisIndex1 = axis;
                        touchedInNegativePart = side == 1;
                    }
                }
            }
            selectedAxisIndex1Dir = SelectedAxisIndex1Dir;
        }

        static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float len2 = Vector2.Dot(ab, ab);
            // t is p's projection onto the segment, clamped to 0..1. A zero-length segment gives t
            // = 0, which is the distance to a.
            float t = len2 > 0 ? Math.Max(0, Math.Min(1, Vector2.Dot(p - a, ab) / len2)) : 0;
            return (p - (a + t * ab)).Length();
        }

        static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c)
        {
            // a plane seen edge-on covers no area on screen
            if (Math.Abs(Cross(b - a, c - a)) < 1e-3f)
            {
                return false;
            }
            float d1 = Cross(b - a, p - a);
            float d2 = Cross(c - b, p - b);
            float d3 = Cross(a - c, p - c);
            // When all cross products share a sign, the point is inside; a zero means the point
            // lies on an edge and still counts as inside.
            bool hasNeg = d1 < 0 || d2 < 0 || d3 < 0;
            bool hasPos = d1 > 0 || d2 > 0 || d3 > 0;
            return !(hasNeg && hasPos);
        }

        static float Cross(Vector2 u, Vector2 v)
        {
            return u.X * v.Y - u.Y * v.X;
        }

        /// <summary>
        /// Turns a cursor drag into a world move along the picked axis or plane (scaled by depth so
        /// the gizmo follows the cursor), moves the gizmo by it and returns it.
        /// </summary>
        public virtual Vector3 OnGismoMove(Vector2 cursorMovedVector)
        {
            if (cursorMovedVector.Length() == 0.0f || selectedAxisIndex1 < 0)
            {
                return Vector3.Zero;
            }
            AbstractGraphicWindow.CursorClerk clerk = graphicWindow.cursorClerk;
            // World units per pixel: the world length of the drag divided by its pixel length.
            float worldPerPixel = clerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(cursorMovedVector).Length() / cursorMovedVector.Length();
            if (!graphicWindow.orthographicView)
            {
                // In perspective, this is scaled by the gizmo's eye distance relative to the
                // screen centre's, so a gizmo twice as far moves twice as far per pixel.
                worldPerPixel *= clerk.GetWorldPtToEyeScreenDistance(new Vector3(matrix.M41, matrix.M42, matrix.M43)) / clerk.GetScreenCenterPtToEyeLength();
            }
            Matrix axes = isActing ? moveMatrix : matrix;
            // For example, a drag of (10, 0) with the X axis seen as (1, 0) gives a dot product of
            // 10, so the move is 10 × worldPerPixel along the world X direction. A plane pick adds
            // the second axis's share.
            Vector3 move = worldPerPixel * Vector2.Dot(SelectedAxisIndex1Dir, cursorMovedVector) *
                My3DUtil.NormalizeVector3(Vector3.TransformNormal(AxisUnit(selectedAxisIndex1), axes));
            if (selectedAxisIndex2 >= 0)
            {
                move += worldPerPixel * Vector2.Dot(SelectedAxisIndex2Dir, cursorMovedVector) *
                    My3DUtil.NormalizeVector3(Vector3.TransformNormal(AxisUnit(selectedAxisIndex2), axes));
            }
            canUpdate = true;
            // The translation comes after the current frame, so the move is in world space; Update
            // then re-projects the axes for the next drag step.
            Matrix moved = matrix * Matrix.Translation(move);
            Update(moved);
            return move;
        }

        public override void Render()
        {
            base.Render();
            if (line == null)
            {
                return;
            }
            float len = AxisLength;
            Matrix transform = matrixRender * graphicWindow.matView * graphicWindow.matProj;
            Color[] colors = new Color[] { xAxisColor, yAxisColor, zAxisColor };
            line.Begin();
            for (int axis = 0; axis < 3; axis++)
            {
                bool picked = axis == selectedAxisIndex1 || axis == selectedAxisIndex2;
                Color color = drawInGrayColor ? Color.Gray : (picked ? selectedColor : colors[axis]);
                line.DrawTransformed(new Vector3[] { Vector3.Zero, len * AxisUnit(axis) }, transform, new Color4(color));
                int b = (axis + 1) % 3;
                float q = len * 3 / 8;
                // Each pass draws one arrow and the two outer edges of the plane square towards
                // the next axis. The square is highlighted only for the picked pair in this order,
                // which is the order FindSelectedAxes stores it in.
                line.DrawTransformed(new Vector3[] { q * AxisUnit(axis), q * (AxisUnit(axis) + AxisUnit(b)), q * AxisUnit(b) }, transform,
                    new Color4(selectedAxisIndex1 == axis && selectedAxisIndex2 == b ? selectedColor : colors[axis]));
            }
            // the pivot: a small square round the gizmo's centre
            Vector2 c = screenCenterPos;
            float h = ManipulatorTolerance;
            // The pivot square has half-side ManipulatorTolerance, and its first corner repeats to
            // close the outline.
            line.Draw(new Vector2[] { c + new Vector2(-h, -h), c + new Vector2(h, -h), c + new Vector2(h, h), c + new Vector2(-h, h), c + new Vector2(-h, -h) },
                new Color4(drawInGrayColor ? Color.Gray : PivotColor));
            line.End();
        }
    }
}
