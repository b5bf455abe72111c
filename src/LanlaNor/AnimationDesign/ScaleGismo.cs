/*
 * Implements a scale manipulator with three parts: axis lines with sphere heads, plane handles
 * between pairs of axes, and a central triangle for uniform scaling. Update refreshes each axis's
 * four local points and their projected screen offsets in arXYZDirectionPts. FindSelectedAxes
 * hit-tests those offsets to set the selectedAxisIndex fields and the drag direction
 * effectDirection. OnMouseEffectiveMove turns each mouse move into per-axis scale deltas, where 1
 * plus a component is the factor to apply, using the drag-start state that
 * ResetTransformationStartData fills whenever IsActing is set. Picking and drawing read the points
 * computed by the last Update.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using System.IO;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
	/// <summary>
	/// Summary description for ScaleGismo.
	/// </summary>
    public partial class ScaleGismo : SubBaseMotionGismo
    {

		#region IsActing

		/// <summary>
		/// Every set, whether to true or false, clears the damped drag memory and re-snapshots
		/// stepping settings, accumulators and the start mouse point before the base flag changes.
		/// Each drag therefore starts from a total scale of 1.
		/// </summary>
		public override bool IsActing
		{
			get
			{
				return base.IsActing;
			}
			set
			{
                refMoveEffectToIniMousePt = null;
                ResetTransformationStartData();
                base.IsActing = value;
			}
		}

        /// <summary>
        /// Snapshot of the bottom bar checkbox. When true, stepping is on only while the toggle key
        /// is active; when false, the key turns stepping off instead.
        /// </summary>
        bool steppingEnabledOnShiftDown;

        /// <summary>
        /// Mode flags are copied from graphicWindow at drag start, so OnMouseEffectiveMove keeps
        /// one mode for the whole drag. With MayaStyleScaleStepping the step value is added (grid
        /// values 1 + n·step); without it the step value is a multiplier per step.
        /// </summary>
        bool MayaStyleScaleStepping;
        bool MayaStyleScaleSteppingAbsolute;

        /// <summary>
        /// 依照是否Shift增量if else
        /// </summary>
        bool steppingEnabledScale
        {
            // A step value of 0 in the additive mode, or 1 in the multiplicative mode, would leave
            // the scale unchanged on each step, so either counts as stepping off.
            get
            {
                if (graphicWindow.MayaStyleScaleStepping)
                    return graphicWindow.scaleStepValue > 0;
                else
                    return !(graphicWindow.scaleStepValue == 1);
            }
        }

        /// <summary>
        /// Step value read once per drag. It is an added amount in MayaStyleScaleStepping mode and
        /// a ratio per step otherwise.
        /// </summary>
        float stepValueScale;
        // 處理受到冰凍階梯影響的縮放值
		float accumulatedScale;
        /// <summary>
        /// Product of every (1 + second) applied since the drag began. It starts at 1 and is the
        /// current relative scale that stepped and free moves are measured against.
        /// </summary>
        float accumulatedPerformedScale = 1;
        /// <summary>
        /// 是否是自由控制物件
        /// </summary>
		bool freeScaled;
		/// <summary>
		/// Index n of the current grid value 1 + n·stepValueScale in the non-absolute
		/// MayaStyleScaleStepping mode.
		/// </summary>
		int stepPos;

        /// <summary>
        /// 純累計增量縮放值
        /// </summary>
		float accumulatedScaleAbs;
        /// <summary>
        /// Sum of additive scale amounts applied in MayaStyleScaleSteppingAbsolute mode. It starts
        /// at 0 and is the value shown in the display in that mode.
        /// </summary>
        float accumulatedPerformedScaleAbs;
        /// <summary>
        /// 是否是自由控制物件
        /// </summary>
		bool freeScaledAbs;
		int stepPosAbs;

		/// <summary>
		/// Per-axis product of (1 + sd) over the drag, shown in the value display when that axis is
		/// the first selected index.
		/// </summary>
		float totalScaleX;
		float totalScaleY;
		float totalScaleZ;

		/// <summary>
		/// Captures the stepping settings and zeroes every accumulator so scale state cannot carry
		/// over from one drag to the next.
		/// </summary>
		private void ResetTransformationStartData()
		{
            steppingEnabledOnShiftDown = mainForm.modellingControlBottomBar.cbxSteppingEnabledOnCtrlDown.Checked;

            MayaStyleScaleStepping          = graphicWindow.MayaStyleScaleStepping;
            MayaStyleScaleSteppingAbsolute  = graphicWindow.MayaStyleScaleSteppingAbsolute;

            // The raw step value read depends on the mode flag passed in, matching the additive or
            // multiplicative meaning used later.
            stepValueScale = mainForm.modellingControlBottomBar.GetScaleStepValue_Raw(MayaStyleScaleStepping);

			accumulatedScale = 0;
            // Multiplicative accumulators restart at 1 while the additive ones restart at 0, so
            // each begins at its neutral value.
            accumulatedPerformedScale = 1;
			freeScaled = false;
			stepPos = 0;

			accumulatedScaleAbs = 0;
            accumulatedPerformedScaleAbs = 0;
			freeScaledAbs = false;
			stepPosAbs = 0;
            
			totalScaleX = 1;
			totalScaleY = 1;
			totalScaleZ = 1;
            
            // The current cursor becomes the reference from which OnMouseEffectiveMove measures
            // the total drag distance for free scaling.
            iniMousePt = new ReferencePoint(graphicWindow.selectedPresentTarget.cursorClerk.xCurrent, graphicWindow.selectedPresentTarget.cursorClerk.yCurrent);
		}
		#endregion

        /// <summary>
        /// 初始滑鼠操作座標位置
        /// </summary>
        ReferencePoint iniMousePt;

        /// <summary>
        /// Unit 2D direction in the gizmo's projected space (Y up) along which drags are measured.
        /// The hit tests set it, and it is flipped in Y before being dotted with screen deltas,
        /// whose Y grows downward.
        /// </summary>
        Vector2 effectDirection = new Vector2();

        /// <summary>
        /// When true, FindSelectedAxes tests only the central triangle, and RenderAxisLine leaves
        /// out the outer plane edges.
        /// </summary>
        public bool isAllDirectionsOnly = false;

        /// <summary>
        /// When true, SetPointsInfo shrinks the gizmo to two thirds of its normal world-space size.
        /// </summary>
        public bool isInSmallScale = false;

        public ScaleGismo(BaseGraphicWindow graphicWindow) : base(graphicWindow)
        {
        }

        // The vertices of the polygons that represent the axis arrows.
        static private CustomVertex.PositionNormal[] meshVerts = null;
        /// <summary>
        /// Sphere geometry shared by every instance. It is built once and drawn from user memory
        /// with DrawIndexedUserPrimitives, so no device buffer is held.
        /// </summary>
        static private short[] meshIndices = null;

        /// <summary>
        /// For display.
        /// </summary>
        private CustomVertex.PositionColored[] vertsPane = new CustomVertex.PositionColored[4];

        /// <summary>
        /// Local points per axis at 0, 0.5, 0.75 and the full arrow length, each multiplied by the
        /// axis's dirModifier. Index 1 is the inner plane corner, index 2 is the outer plane corner
        /// and the start of the pickable arrow segment, and index 3 is the tip where the sphere
        /// sits.
        /// </summary>
        private Vector3[] xAxisPts = new Vector3[4];
        private Vector3[] yAxisPts = new Vector3[4];
        private Vector3[] zAxisPts = new Vector3[4];

        /// <summary>
        /// Holds three Vector3[5] arrays, one per axis, of the same points as pixel-scaled offsets
        /// from the projected gizmo center with Y up. FindSelectedAxes requires all three.
        /// </summary>
        ArrayList arXYZDirectionPts = new ArrayList();

        /// <summary>
        /// Sign, +1 or -1, for each axis so that it points toward the viewer. A value of 0 means no
        /// sign has been chosen yet and forces a first choice.
        /// </summary>
        float dirModifierX = 0;
        float dirModifierY = 0;
        float dirModifierZ = 0;

        /// <summary>
        /// The radius of the sphere at the end of the axis arrows.
        /// </summary>
        float axisHeadRadius = 0.3f;

        #region InitializeDeviceObjects
        /// <summary>
        /// Only the static sphere arrays are created here. The first call that finds meshVerts null
        /// builds them, and later calls on any instance reuse them.
        /// </summary>
        public override void InitializeDeviceObjects(Device device)
        {
            base.InitializeDeviceObjects(device);

            if (meshVerts == null)
            {
                try
                {
                    // Sphere with 12 slices and 12 stacks at axisHeadRadius; RenderAxisHead scales
                    // it further by scale.
                    Mesh mesh = Mesh.CreateSphere(device, this.axisHeadRadius, 12, 12);

                    DataStream vertexStream = mesh.LockVertexBuffer(LockFlags.None);
                    vertexStream.Seek(0, System.IO.SeekOrigin.Begin);
                    // Vertex data is copied into plain arrays so the mesh itself can be disposed
                    // right after.
                    CustomVertex.PositionNormal[] newVerts = vertexStream.ReadRange<CustomVertex.PositionNormal>(mesh.VertexCount);
                    mesh.UnlockVertexBuffer();

                    meshVerts = new CustomVertex.PositionNormal[newVerts.Length];

                    for (int i = 0; i < newVerts.Length; ++i)
                    {
                        meshVerts[i].Position       = newVerts[i].Position;
                        meshVerts[i].Normal         = newVerts[i].Normal;
                    }

                    DataStream indexStream = mesh.LockIndexBuffer(LockFlags.None);
                    indexStream.Seek(0, System.IO.SeekOrigin.Begin);
                    // Three 16-bit indices per face, matching the Format.Index16 that DrawAxisCone
                    // passes when drawing.
                    short[] newIndices = indexStream.ReadRange<short>(mesh.FaceCount * 3);
                    mesh.UnlockIndexBuffer();

                    meshIndices = new short[newIndices.Length];

                    for (int i = 0; i < newIndices.Length; ++i)
                    {
                        meshIndices[i] = newIndices[i];
                    }

                    // The temporary mesh is no longer needed once its vertices and indices have
                    // been copied.
                    mesh.Dispose();
                }
                catch
                {
                    // Without these arrays DrawAxisCone cannot draw, so a failure here ends the
                    // application.
                    System.Windows.Forms.MessageBox.Show("Failed to initialize scale ball object");
                    System.Windows.Forms.Application.Exit();
                }
            }
        }
        #endregion

        /// <summary>
        /// SetPointsInfo reads matToProj, matrix and matrixRender. It runs after base.Update(mat)
        /// so that it sees whatever that call sets.
        /// </summary>
        public override void Update(Matrix mat)
        {
            base.Update(mat);
            SetPointsInfo();
        }

        /// <summary>
        /// 依據目前的視野方案材質，以決定在3D空間中的X軸，Y軸，Z軸的座標點。
        /// </summary>
        private void SetPointsInfo()
        {
            // matToProj is what the base class TransformationGizmo uses as a matrix
            // to convert the gizmos X, Y, Z axes to the world axes.  Must be set by
            // all subclasses.
            Matrix matrixToProjection = matToProj;
            // All point distances below derive from this half size; the arrow radius is half of
            // it.
            float gismoWroldSpaceHalfSize = GetGismoWroldSpaceHalfSize();
            if (isInSmallScale) gismoWroldSpaceHalfSize *= 2f / 3f;
            arXYZDirectionPts.Clear();

            Vector3 vectorOrigin = new Vector3(0, 0, 0);
            // The projected origin is subtracted from every projected point later, so the stored
            // results are offsets from the gizmo center.
            vectorOrigin = Vector3.TransformCoordinate(vectorOrigin, matrixToProjection);

            // Only sizes above the default lengthen the arrows; smaller sizes keep a factor of 1.
            // Example: ManipulatorSize 150 with a default of 100 gives 1.5.
            float ManipulatorSizeScale = 1f;
            if (ManipulatorSize > ManipulatorSizeDefault)
            {
                ManipulatorSizeScale = ((float)ManipulatorSize) / (float)ManipulatorSizeDefault;
            }

            // Need to know camera's Z-axis.
            // In perspective view, should be from camera position toward look-at point.
            // And the axes need to be have modified length so that their ends are not hidden by the axis head.
            // Calculate points for the center + axis-head cylinders
            float arrowAxisRadius = gismoWroldSpaceHalfSize * 0.5f;

            // Calc point at the other end of the 3 axis arrows, +X, +Y and +Z axes, 
            float arrowLength = arrowAxisRadius * ManipulatorSizeScale;

            
            // scale sizes the head sphere in RenderAxisHead, and length keeps the full arrow
            // length including ManipulatorSizeScale.
            scale = (arrowAxisRadius / 4f);
            length = arrowLength;


            // Fractions of arrowAxisRadius for points 0 to 3; point 3 is also multiplied by
            // ManipulatorSizeScale. Example: radius 2 and size scale 1.5 give X points 0, 1, 1.5
            // and 3.
            float[] factors = {0f, 0.5f, 0.75f, 1f };
            

            // In orthographic view the view direction is the look-at point minus the eye. In
            // perspective it runs from the eye to the gizmo position, taken from the translation
            // row of matrixRender.
            Vector3 eyeDir;
            if (graphicWindow.orthographicView)
            {
                eyeDir = graphicWindow.vEyeLookAtPt - graphicWindow.vEyePt;
            }
            else
            {
                eyeDir = new Vector3(matrixRender.M41, matrixRender.M42, matrixRender.M43) - graphicWindow.vEyePt;
            }

            // Builds one point set per axis in the order X, Y, Z, which is the order
            // FindSelectedAxes reads them back as pts0, pts1 and pts2.
            for (int i = 0; i < 3; i++)
            {
                //0:center, 1:xoffset, 2:xoffset-head, 3: highlight xoffset-head 
                Vector3[] points = new Vector3[5];
                points[0] = Vector3.Zero;

                switch (i)
                {
                    case 0:
                        for (int j = 0; j < xAxisPts.Length; j++)
                        {
                            Vector3 xvector = new Vector3(matrix.M11, matrix.M12, matrix.M13);
                            // angle is how far the axis is from perpendicular to the view. Within
                            // 0.001 rad the sign of the dot product is unstable, so the previous
                            // sign is kept to stop the axis flipping from frame to frame.
                            float angle = Math.Abs((float)(Math.PI / 2) - My3DUtil.GetAngleBetweenTwoVectors(xvector, eyeDir));
                            if (dirModifierX == 0 || angle > 0.001f)
                            {
                                // An axis pointing away from the viewer, meaning a positive dot
                                // product with the view direction, is reversed so that its handle
                                // faces the camera.
                                if (Vector3.Dot(xvector, eyeDir) > 0) dirModifierX = -1;
                                else dirModifierX = 1;
                            }
                            xAxisPts[j] = new Vector3(((j == 3) ? ManipulatorSizeScale : 1f) * dirModifierX * factors[j] * arrowAxisRadius, 0, 0);
                            points[j] = xAxisPts[j];
                        }
                        break;
                    case 1:
                        for (int j = 0; j < xAxisPts.Length; j++)
                        {
                            Vector3 yvector = new Vector3(matrix.M21, matrix.M22, matrix.M23);
                            float angle = Math.Abs((float)(Math.PI / 2) - My3DUtil.GetAngleBetweenTwoVectors(yvector, eyeDir));
                            if (dirModifierY == 0 || angle > 0.001f)
                            {
                                if (Vector3.Dot(yvector, eyeDir) > 0) dirModifierY = -1;
                                else dirModifierY = 1;
                            }
                            yAxisPts[j] = new Vector3(0, ((j == 3) ? ManipulatorSizeScale : 1f) * dirModifierY * factors[j] * arrowAxisRadius, 0);
                            points[j] = yAxisPts[j];
                        }
                        break;

                    case 2:
                        for (int j = 0; j < xAxisPts.Length; j++)
                        {
                            Vector3 zvector = new Vector3(matrix.M31, matrix.M32, matrix.M33);
                            float angle = Math.Abs((float)(Math.PI / 2) - My3DUtil.GetAngleBetweenTwoVectors(zvector, eyeDir));
                            if (dirModifierZ == 0 || angle > 0.001f)
                            {
                                if (Vector3.Dot(zvector, eyeDir) > 0) dirModifierZ = -1;
                                else dirModifierZ = 1;
                            }
                            zAxisPts[j] = new Vector3(0, 0, ((j == 3) ? ManipulatorSizeScale : 1f) * dirModifierZ * factors[j] * arrowAxisRadius);
                            points[j] = zAxisPts[j];
                        }
                        break;
                }

                // points has five slots but only 0 to 3 are filled. The fifth stays at the origin
                // and ends up as a zero offset.
                for (int j = 0; j < points.Length; j++)
                {
                    // After projection, the projected origin is subtracted and the result is
                    // multiplied by half the back-buffer width and height. This turns the points
                    // into pixel-scaled offsets from the gizmo center, with Y pointing up.
                    points[j] = Vector3.TransformCoordinate(points[j], matrixToProjection);
                    points[j] = points[j] - vectorOrigin;
                    points[j].X = points[j].X * BackBufferWidth / 2;
                    points[j].Y = points[j].Y * BackBufferHeight / 2;
                }
                arXYZDirectionPts.Add(points);
            }

        }

        /// <summary>
        /// 滑鼠游標進入X軸、Y軸與Z軸三軸所圍成的三角形區域。
        /// </summary>
        private void FindIfAllThreeAxisSelected(Vector2 cursorPt, Vector3[] pts0, Vector3[] pts1, Vector3[] pts2)
        {
            // The Y is actually treated as Z because the coordinate is not a 3D space value
            // just a 2D projection of the space, where the Y value is interpreted as the Z relative to
            // the camera, which is located at 0,0,0
            Vector3 cursorPtTransformed = new Vector3(cursorPt.Y, 0, cursorPt.X);

            // The triangle uses each axis's point 1, the inner plane corners, so it covers the
            // area inside all three plane handles. The 2D point is laid into the XZ plane so a 3D
            // containment test can be used.
            Vector3 xPt = new Vector3(pts0[1].Y, 0, pts0[1].X);
            Vector3 yPt = new Vector3(pts1[1].Y, 0, pts1[1].X);
            Vector3 zPt = new Vector3(pts2[1].Y, 0, pts2[1].X);

            // Normal of the flattened triangle, required by the containment test. Its sign follows
            // the winding of the three projected points.
            Vector3 normal = Vector3.Cross(yPt - xPt, zPt - xPt);
            if (My3DUtil.IsTriangleContainsPoint(cursorPtTransformed, xPt, yPt, zPt, normal))
            {
                selectedAxisIndex1 = 0;
                selectedAxisIndex2 = 1;
                selectedAxisIndex3 = 2;
                // Uniform scaling is driven by horizontal drags: moving the mouse right scales up.
                effectDirection = new Vector2(1, 0);
            }
        }

        /// <summary>
        /// 滑鼠游標進入X軸與Y軸的雙軸平面。
        /// 滑鼠游標需要在近XY平面的內部，並且離XY原點距離沒有必須小於任何其他雙軸平面的距離。
        /// </summary>
        private void FindIfTwoAxisSelected(Vector2 cursorPt, Vector3[] pts0, Vector3[] pts1, Vector3[] pts2)
        {
            Vector2 topLeft;
            Vector2 topRight;
            Vector2 bottomLeft;
            Vector2 bottomRight;

            // The X-Y handle is the quad between the inner (index 1) and outer (index 2) points of
            // the X and Y axes, listed in winding order.
            topLeft = new Vector2(pts0[1].X, pts0[1].Y);
            topRight = new Vector2(pts0[2].X, pts0[2].Y);
            bottomRight = new Vector2(pts1[2].X, pts1[2].Y);
            bottomLeft = new Vector2(pts1[1].X, pts1[1].Y);

			// minDist keeps the hit whose quad center is nearest the cursor when projected quads
			// overlap. A later plane replaces an earlier one only when it is strictly nearer.
			float minDist = float.MaxValue;

            if (My3DUtil.IsIregularSquareContainsPoint(cursorPt, topLeft, topRight, bottomRight, bottomLeft))
            {
                Vector2 dist = cursorPt - (topLeft + topRight + bottomRight + bottomLeft) * 0.25f;
                // dist is the cursor's offset from the quad's center, the average of its four
                // corners.
                if (dist.Length() < minDist)
                {
                    selectedAxisIndex1 = 0;
                    selectedAxisIndex2 = 1;

                    Vector2 pt0 = new Vector2(pts0[1].X, pts0[1].Y);
                    Vector2 pt1 = new Vector2(pts1[1].X, pts1[1].Y);

                    // The drag direction is perpendicular to the inner edge joining the two inner
                    // corners. Example: pt0 (10,0) and pt1 (0,10) give edge (10,-10),
                    // perpendicular (10,10), and after normalizing about (0.707, 0.707).
                    effectDirection = pt0 - pt1;
                    effectDirection = new Vector2(-effectDirection.Y, effectDirection.X);
                    // Turns the perpendicular to point away from the gizmo center, so dragging
                    // outward scales up.
                    if (Vector2.Dot(effectDirection, pt0) < 0)
                        effectDirection = -effectDirection;

                    effectDirection.Normalize();
                    minDist = dist.Length();
                }
            }

            //Y-Z plane
            topLeft = new Vector2(pts1[1].X, pts1[1].Y);
            // Y-Z handle: same test and direction rule, using the Y and Z points.
            topRight = new Vector2(pts1[2].X, pts1[2].Y);
            bottomRight = new Vector2(pts2[2].X, pts2[2].Y);
            bottomLeft = new Vector2(pts2[1].X, pts2[1].Y);

            if (My3DUtil.IsIregularSquareContainsPoint(cursorPt, topLeft, topRight, bottomRight, bottomLeft))
            {
                Vector2 dist = cursorPt - (topLeft + topRight + bottomRight + bottomLeft) * 0.25f;
                if (dist.Length() < minDist)
                {
                    selectedAxisIndex1 = 1;
                    selectedAxisIndex2 = 2;

                    Vector2 pt0 = new Vector2(pts1[1].X, pts1[1].Y);
                    Vector2 pt1 = new Vector2(pts2[1].X, pts2[1].Y);

                    effectDirection = pt0 - pt1;
                    effectDirection = new Vector2(-effectDirection.Y, effectDirection.X);
                    if (Vector2.Dot(effectDirection, pt0) < 0)
                        effectDirection = -effectDirection;

                    effectDirection.Normalize();
                    minDist = dist.Length();
                }
            }

            //Z-X plane
            topLeft = new Vector2(pts2[1].X, pts2[1].Y);
            // Z-X handle: same test and direction rule, using the Z and X points.
            topRight = new Vector2(pts2[2].X, pts2[2].Y);
            bottomRight = new Vector2(pts0[2].X, pts0[2].Y);
            bottomLeft = new Vector2(pts0[1].X, pts0[1].Y);

            if (My3DUtil.IsIregularSquareContainsPoint(cursorPt, topLeft, topRight, bottomRight, bottomLeft))
            {
                Vector2 dist = cursorPt - (topLeft + topRight + bottomRight + bottomLeft)*0.25f;
                if (dist.Length() < minDist)
                {
                    selectedAxisIndex1 = 2;
                    selectedAxisIndex2 = 0;

                    Vector2 pt0 = new Vector2(pts2[1].X, pts2[1].Y);
                    Vector2 pt1 = new Vector2(pts0[1].X, pts0[1].Y);

                    effectDirection = pt0 - pt1;
                    effectDirection = new Vector2(-effectDirection.Y, effectDirection.X);
                    if (Vector2.Dot(effectDirection, pt0) < 0)
                        effectDirection = -effectDirection;

                    effectDirection.Normalize();
                    minDist = dist.Length();
                }
            }
        }

        /// <summary>
        /// Tests X, then Y, then Z. The first axis whose outer segment contains the cursor is
        /// selected and the remaining axes are skipped.
        /// </summary>
        private void FindIfSingleAxisSelected(Vector2 cursorPt, Vector3[] pts0, Vector3[] pts1, Vector3[] pts2)
        {
            float distFromOrigin = cursorPt.Length();

            Vector2 arrowHeadDir0 = new Vector2(pts0[2].X, pts0[2].Y);
            float distToArrowHead0 = arrowHeadDir0.Length();
            float arrowHeadEnd0Dist = new Vector2(pts0[3].X, pts0[3].Y).Length();
            arrowHeadDir0.Normalize();

            float ddotxV = Vector2.Dot(cursorPt, arrowHeadDir0);
            // Perpendicular distance from the cursor to the axis line by Pythagoras, where ddotxV
            // is the distance along the axis. Example: with the head at (30,40) and the cursor at
            // (33,41), the distance along is 52.6, the cursor lies 52.63 from the center, and it
            // is about 1.8 off the line.
            float distFromLine = (float)Math.Sqrt(distFromOrigin * distFromOrigin - ddotxV * ddotxV);

            // The cursor must be on the arrow's side of the center; the opposite half of the line
            // is ignored.
            if (ddotxV > 0.0f)
            {
                // Allows a tolerance of at least 1 even when ManipulatorTolerance is smaller.
                if (distFromLine < ManipulatorTolerance || distFromLine < 1)
                {
                    // Only the stretch between point 2 and the tip can be picked; points nearer
                    // the center belong to the plane handles. Example continued: the head is at 50
                    // and the tip at 70, so 52.63 falls between them and X is picked.
                    if (distFromOrigin > distToArrowHead0 && distFromOrigin < arrowHeadEnd0Dist)
                    {
                        selectedAxisIndex1 = 0;
                        // Screen-space axis direction, with Y flipped back to the downward-growing
                        // screen convention.
                        this.selectedAxisIndex1Dir = new Vector2(arrowHeadDir0.X, -arrowHeadDir0.Y);

                        // The drag direction runs along the projected axis, from the center toward
                        // point 1.
                        effectDirection = new Vector2(pts0[1].X, pts0[1].Y) - new Vector2(pts0[0].X, pts0[0].Y);
                        effectDirection.Normalize();
                        return;
                    }
                }
            }

            Vector2 arrowHeadDir1 = new Vector2(pts1[2].X, pts1[2].Y);
            float distToArrowHead1 = arrowHeadDir1.Length();
            float arrowHeadEnd1Dist = new Vector2(pts1[3].X, pts1[3].Y).Length();
            arrowHeadDir1.Normalize();

            ddotxV = Vector2.Dot(cursorPt, arrowHeadDir1);
            distFromLine = (float)Math.Sqrt(distFromOrigin * distFromOrigin - ddotxV * ddotxV);

            if (ddotxV > 0.0f)
            {
                if (distFromLine < ManipulatorTolerance || distFromLine < 1)
                {
                    if (distFromOrigin > distToArrowHead1 && distFromOrigin < arrowHeadEnd1Dist)
                    {
                        selectedAxisIndex1 = 1;
                        this.selectedAxisIndex1Dir = new Vector2(arrowHeadDir1.X, -arrowHeadDir1.Y);

                        effectDirection = new Vector2(pts1[1].X, pts1[1].Y) - new Vector2(pts1[0].X, pts1[0].Y);
                        effectDirection.Normalize();
                        return;
                    }
                }
            }

            Vector2 arrowHeadDir2 = new Vector2(pts2[2].X, pts2[2].Y);
            float distToArrowHead2 = arrowHeadDir2.Length();
            float arrowHeadEnd2Dist = new Vector2(pts2[3].X, pts2[3].Y).Length();
            arrowHeadDir2.Normalize();

            ddotxV = Vector2.Dot(cursorPt, arrowHeadDir2);
            distFromLine = (float)Math.Sqrt(distFromOrigin * distFromOrigin - ddotxV * ddotxV);


            if (ddotxV > 0.0f)
            {
                if (distFromLine < ManipulatorTolerance || distFromLine < 1)
                {
                    if (distFromOrigin > distToArrowHead2 && distFromOrigin < arrowHeadEnd2Dist)
                    {
                        selectedAxisIndex1 = 2;
                        this.selectedAxisIndex1Dir = new Vector2(arrowHeadDir2.X, -arrowHeadDir2.Y);

                        effectDirection = new Vector2(pts2[1].X, pts2[1].Y) - new Vector2(pts2[0].X, pts2[0].Y);
                        effectDirection.Normalize();
                    }
                }
            }
        }

		#region FindSelectedAxes
		public override void FindSelectedAxes(int screenX, int screenY)
		{
            // The pick area grows with ManipulatorSize in the same way the arrows do in
            // SetPointsInfo.
            float ManipulatorSizeScale = 1f;
            if (ManipulatorSize > ManipulatorSizeDefault)
            {
                ManipulatorSizeScale = ((float)ManipulatorSize / (float)ManipulatorSizeDefault);
            }

            // The pick area is the bitmap size scaled and rounded, padded by 10 on every side and
            // centered on screenCenterPos. Example: bitmapSize 100 and scale 1.5 give a 170 by 170
            // square.
            int scaleBitmapSize = (int)(ManipulatorSizeScale * bitmapSize + 0.5f);

            Point topLeft = new Point((int)(this.screenCenterPos.X + 0.5f) - scaleBitmapSize / 2 -10, (int)(this.screenCenterPos.Y + 0.5f) - scaleBitmapSize / 2-10);
            Size size = new Size(scaleBitmapSize+20, scaleBitmapSize+20);
			// Selection is cleared on every call, so a cursor outside all handles leaves nothing
			// selected.
			selectedAxisIndex1 = -1;
			selectedAxisIndex2 = -1;
			selectedAxisIndex3 = -1;

            // Check if the picked point is inside the bitmap region.
            if (new Rectangle(topLeft, size).Contains(screenX, screenY))
            {
                // The point sets exist only after SetPointsInfo has run at least once.
                if (arXYZDirectionPts.Count == 3 && arXYZDirectionPts[0] != null && arXYZDirectionPts[1] != null && arXYZDirectionPts[2] != null)
                {
                    // ScreenCenterPos is the screenposition of the center points.
                    // And the the PickX/PickY value, which is mapped to the whole client region of the ModelView
                    // has to be mapped to the bitmap, which has the dimensions of:
                    // (BitmapSize)
                    Vector2 cursorPt = new Vector2(screenX - screenCenterPos.X, screenY - screenCenterPos.Y);

					// The cursor offset is scaled by bitmapSize / gismoScreenSize, and its Y is
					// negated to match the Y-up offsets in arXYZDirectionPts.
					float scale = (float)bitmapSize / (float)gismoScreenSize;
					cursorPt.X *= scale;
					cursorPt.Y *= -scale;

                    Vector3[] pts0 = (Vector3[])arXYZDirectionPts[0];
                    Vector3[] pts1 = (Vector3[])arXYZDirectionPts[1];
                    Vector3[] pts2 = (Vector3[])arXYZDirectionPts[2];

                    // Priority order: the central triangle, then the plane handles, then single
                    // axes. Each later test runs only if nothing has been chosen yet, and
                    // isAllDirectionsOnly stops after the triangle.
                    FindIfAllThreeAxisSelected(cursorPt, pts0, pts1, pts2);

                    if (isAllDirectionsOnly == false && selectedAxisIndex1 == -1)
                    {
                        FindIfTwoAxisSelected(cursorPt, pts0, pts1, pts2);

                        if (selectedAxisIndex1 == -1)
                        {
                            FindIfSingleAxisSelected(cursorPt, pts0, pts1, pts2);
                        }
                    }
                }
            }
		}
		#endregion
		#region OnMouseEffectiveMove
		/// <summary>
		/// Linear variant: the move along effectDirection, divided by gismoScreenSize, becomes the
		/// same delta on each selected axis, with no stepping or accumulated state. Example:
		/// gismoScreenSize 100 and a 20-pixel move along the direction give 0.2.
		/// </summary>
		public Vector3 OnMouseEffectiveMove_Original(Point oldMousePt, Point currentMousePt)
		{
			Vector2 diff = new Vector2(currentMousePt.X - oldMousePt.X, currentMousePt.Y - oldMousePt.Y);
            float dot = Vector2.Dot(new Vector2(effectDirection.X, -effectDirection.Y), diff) / gismoScreenSize;
			Vector3 sd = new Vector3();

			// Three indices set means uniform scaling, two means a plane identified by the missing
			// axis, and one means a single axis.
			if(this.selectedAxisIndex1 != -1 && this.selectedAxisIndex2 != -1 && this.selectedAxisIndex3 != -1)
			{
				sd = new Vector3(dot, dot, dot);
			}
			else if(this.selectedAxisIndex1 != -1 && this.selectedAxisIndex2 != -1)
			{
				// A pair without index 0 is Y-Z, a pair without index 1 is Z-X, and any other pair
				// is X-Y.
				if(this.selectedAxisIndex1 != 0 && this.selectedAxisIndex2 != 0)
				{
					sd = new Vector3(0, dot, dot);
				}
				else if(this.selectedAxisIndex1 != 1 && this.selectedAxisIndex2 != 1)
				{
					sd = new Vector3(dot, 0, dot);
				}
				else
				{
					sd = new Vector3(dot, dot, 0);
				}
			}
			else if(this.selectedAxisIndex1 != -1)
			{
				if(this.selectedAxisIndex1 == 0)
				{
					sd = new Vector3(dot, 0, 0);
				}
				else if(this.selectedAxisIndex1 == 1)
				{
					sd = new Vector3(0, dot, 0);
				}
				else
				{
					sd = new Vector3(0, 0, dot);
				}
			}

			// Fine-increment mode scales the result down by fineTransformNavigateSpeed.
			if(((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.IsSmallTransformIncreament)
			{
                sd *= LanlaNor.AbstractGraphicWindow.fineTransformNavigateSpeed;
			}

			return sd;
		}

        /// <summary>
        /// Convenience overload that discards the absolute-scale result.
        /// </summary>
        public Vector3 OnMouseEffectiveMove(Point oldMousePt, Point currentMousePt)
        {
            ReferenceVector3 refAbsScale;
            return OnMouseEffectiveMove(oldMousePt, currentMousePt, out refAbsScale);
        }

        /// <summary>
        /// Returns per-axis deltas; the caller multiplies each scale by (1 + component). In the
        /// non-stepped MayaStyleScaleSteppingAbsolute path the amount comes back only in
        /// refAbsScale and the returned vector is zero. The method also updates the running totals
        /// and the value display string.
        /// </summary>
        public Vector3 OnMouseEffectiveMove(Point oldMousePt, Point currentMousePt, out ReferenceVector3 refAbsScale)
        {
            // modelDesigner is fetched from aniGraphicWindow on first use.
            if (modelDesigner == null)
                modelDesigner = aniGraphicWindow.modelDesigner;

            bool steppingEnabled = false;

            // A neutral step value turns stepping off. Otherwise the toggle key enables or
            // disables stepping depending on steppingEnabledOnShiftDown, and IsSteppingDidabled
            // overrides both.
            if (this.MayaStyleScaleStepping && this.stepValueScale == 0
                || !this.MayaStyleScaleStepping && this.stepValueScale == 1)
                steppingEnabled = false;
            else if (steppingEnabledOnShiftDown)
                steppingEnabled = modelDesigner.IsSteppingEnabledToggleKeyActivated;
            else
                steppingEnabled = !modelDesigner.IsSteppingEnabledToggleKeyActivated;

            if (modelDesigner.IsSteppingDidabled)
                steppingEnabled = false;

            refAbsScale = null;
            Vector3 sd = new Vector3();

            // Y is negated because effectDirection is Y-up while mouse coordinates grow downward.
            Vector2 dir = new Vector2(effectDirection.X, -effectDirection.Y);

            float iniMoveEffect = 0f;
            // iniMoveEffect is the total drag since drag start, projected onto the drag direction,
            // in pixels.
            if (iniMousePt != null)
            {
                Vector2 iniDiff = new Vector2(currentMousePt.X - iniMousePt.X, currentMousePt.Y - iniMousePt.Y);
                iniMoveEffect = Vector2.Dot(dir, iniDiff);
            }

            // In fine-increment mode the total moves toward the raw value by 1% of the gap from
            // the last stored value. Example: a last value of 100 and a raw value of 120 give
            // 100.2.
            if (((AnimationDesignGraphicWindow)graphicWindow).modelDesigner.IsSmallTransformIncreament && refMoveEffectToIniMousePt != null)
            {
                iniMoveEffect = refMoveEffectToIniMousePt.f + 0.01F * (iniMoveEffect - refMoveEffectToIniMousePt.f);
            }

            // Stored for the next call. IsActing resets it to null, so the first move of a drag is
            // not damped.
            refMoveEffectToIniMousePt = new ReferenceFloat(iniMoveEffect);

            Vector2 diff = new Vector2(currentMousePt.X - oldMousePt.X, currentMousePt.Y - oldMousePt.Y);

            // dot is this move's signed distance along the drag direction in pixels; a positive
            // value grows the scale.
            float dot = Vector2.Dot(dir, diff);

            //~ Still need a way to unify 1 axis, 2 axis, and 3 axis cases.
            //~ Calc Translate* referecnes, they are the unified x, y, z movment displacements
            //~ then default scale uses them, and also, the unified displacements are used
            //~ by other cases where 1, 2, or 3 axis are involved.

            bool xAxis = false;
            bool yAxis = false;
            bool zAxis = false;

            // The axis flags follow the same index-to-axis mapping as
            // OnMouseEffectiveMove_Original.
            if (this.selectedAxisIndex1 != -1 && this.selectedAxisIndex2 != -1 && this.selectedAxisIndex3 != -1)
            {
                xAxis = true;
                yAxis = true;
                zAxis = true;
            }
            else if (this.selectedAxisIndex1 != -1 && this.selectedAxisIndex2 != -1)
            {
                if (this.selectedAxisIndex1 != 0 && this.selectedAxisIndex2 != 0)
                {
                    xAxis = false;
                    yAxis = true;
                    zAxis = true;
                }
                else if (this.selectedAxisIndex1 != 1 && this.selectedAxisIndex2 != 1)
                {
                    xAxis = true;
                    yAxis = false;
                    zAxis = true;
                }
                else
                {
                    xAxis = true;
                    yAxis = true;
                    zAxis = false;
                }
            }
            else if (this.selectedAxisIndex1 != -1)
            {
                if (this.selectedAxisIndex1 == 0)
                {
                    xAxis = true;
                }
                else if (this.selectedAxisIndex1 == 1)
                {
                    yAxis = true;
                }
                else
                {
                    zAxis = true;
                }
            }

            // Stepped scaling is delegated to My3DUtil.ComputeScaleValue, which receives every
            // accumulator by reference and updates them.
            if (steppingEnabled)
            {
                My3DUtil.ComputeScaleValue(dot, MayaStyleScaleStepping, MayaStyleScaleSteppingAbsolute,
                    xAxis, yAxis, zAxis, steppingEnabled, stepValueScale, iniMousePt, iniMoveEffect,
                    ref freeScaled, ref accumulatedPerformedScale, ref accumulatedScale, ref stepPos,
                    ref freeScaledAbs, ref accumulatedPerformedScaleAbs, ref accumulatedScaleAbs, ref refAbsScale, ref sd);
            }
            else
            {
                refAbsScale = null;
                sd = Vector3.Zero;

                // manSize converts pixels into scale units, and sensitive is how far, in pixels, a
                // drag must build up before one step is taken. Example: ManipulatorSize 200 with a
                // divider of 100 gives manSize 2 and a threshold of 0.3.
                float manSize = ((float)ManipulatorSize) / scaleBallStandardSizeDivider;
                float sensitive = 0.15f * manSize;
                float newDot = dot;

                // second is the relative change from this move; 0 means no change.
                float second = 0;

                if (MayaStyleScaleStepping)
                {
                    if (MayaStyleScaleSteppingAbsolute)
                    {//Maya新版
						// Additive mode: newScaleAbs is an amount added to the scale, not a
						// factor.
						bool continued = false;
						float newScaleAbs = 0;
						if (steppingEnabled)
						{
							if (freeScaledAbs)
							{
								freeScaledAbs = false;
								// After free scaling, the first step snaps the running sum to the
								// next multiple of stepValueScale in the drag direction; % keeps
								// the sign of the sum. Example: step 0.5 and sum 1.2 leave
								// remainder 0.2, so dragging up adds 0.3 (to 1.5) and dragging
								// down adds -0.2 (to 1.0). A sum of -1.2 gives +0.2 (to -1.0) or
								// -0.3 (to -1.5).
								float remainder = accumulatedPerformedScaleAbs % stepValueScale;
								if (remainder < 0)
								{
									if (newDot > 0)
									{
                                        newScaleAbs = (-remainder);
									}
									else
									{
                                        newScaleAbs = (-stepValueScale - remainder);
									}
								}
								else
								{
									if (newDot > 0)
									{
                                        newScaleAbs = (stepValueScale - remainder);
									}
									else
									{
                                        newScaleAbs = (-remainder);
									}
								}
							}
							else
							{
								// Small moves build up in accumulatedScaleAbs. Once the buildup
								// passes sensitive, exactly one step is applied in its direction
								// and the buildup restarts.
								float newGrow = accumulatedScaleAbs + newDot;
								if (Math.Abs(newGrow) > sensitive)
								{
                                    newScaleAbs = (newGrow > 0 ? 1 : -1) * stepValueScale;
									accumulatedScaleAbs = 0;
								}
								else
								{
									accumulatedScaleAbs = newGrow;
                                    newScaleAbs = 0;
								}
							}
							continued = true;
						}

						if (!continued)
						{
							freeScaledAbs = true;
                            // Free additive amount: pixels divided by manSize.
                            newScaleAbs = (newDot / manSize);
						}

                        // Only the selected axes receive the amount.
                        Vector3 effectVect = Vector3.Zero;

                        if (xAxis)
                        {
                            effectVect.X = (newScaleAbs);
                        }

                        if (yAxis)
                        {
                            effectVect.Y = (newScaleAbs);
                        }

                        if (zAxis)
                        {
                            effectVect.Z = (newScaleAbs);
                        }

                        refAbsScale = new ReferenceVector3(effectVect);
                        // Keeps the running sum that the snapping above and the value display both
                        // read.
                        accumulatedPerformedScaleAbs += newScaleAbs;
					}

					if (!MayaStyleScaleSteppingAbsolute)
					{//Maya舊式
						bool continued = false;
						if (steppingEnabled)
						{
							// After free scaling, the first step moves to the nearest grid value 1
							// ± n·stepValueScale on the side of the drag, rather than stepping
							// from an off-grid value.
							if (freeScaled)
							{
								freeScaled = false;
								float rat;
								// Below 1 the grid is walked downward from 1 until a value under
								// the current scale is found. r0 is the last value not under it
								// and r1 is the first value under it.
								if (accumulatedPerformedScale < 1f)
								{
									float r0 = 1f;
									float r1 = 1f;
									float r1a = 1f;
									int r1apos = 0;
									while (true)
									{
										r1a = 1f - ((float)r1apos) * stepValueScale;
                                        if (r1a < accumulatedPerformedScale)
										{
											r1 = r1a;
											r1apos++;
											break;
										}
										r0 = r1a;
										r1apos++;
									}

                                        if (newDot > 0)
                                        {
                                            rat = r0;
                                            this.stepPos = -(r1apos - 1);
                                        }
                                        else
                                        {
                                            rat = r1;
                                            this.stepPos = -(r1apos - 2);
                                        }
								}
								else
								{
									float r0 = 1f;
									float r1 = 1f;
									float r1a = 1f;
									int r1apos = 0;
									// Example: a current scale of 1.6 with step 0.25 passes 1,
									// 1.25 and 1.5 and stops at 1.75 with r1apos 4. Dragging up
									// targets 1.75 (stepPos 3) and dragging down targets 1.5
									// (stepPos 2).
									while (true)
									{
										r1a = 1f + ((float)r1apos) * stepValueScale;
                                        if (r1a > accumulatedPerformedScale)
										{
											r1 = r1a;
											r1apos++;
											break;
										}
										r0 = r1a;
										r1apos++;
									}

                                        if (newDot > 0)
                                        {
                                            rat = r1;
                                            stepPos = r1apos - 1;
                                        }
                                        else
                                        {
                                            rat = r0;
                                            stepPos = r1apos - 2;
                                        }
								}
                                    // The grid target is divided by the current total so that
                                    // second becomes the ratio still needed. Example: a target of
                                    // 1.75 from 1.6 gives second 0.09375.
                                    rat *= (1f/accumulatedPerformedScale);
                                    // A target at or below zero would collapse or flip the scale,
                                    // so no change is made and stepPos returns to 0.
                                    if (rat > 0.000001f)
									{
                                        second = (rat - 1f);
									}
									else
									{
                                        second = (0);
										stepPos = 0;
									}
							}
							else
							{
                                // Small moves accumulate until the threshold is crossed. Then
                                // stepPos moves one grid position and the ratio to that grid value
                                // is applied.
                                float newGrow = accumulatedScale + newDot;
								if (Math.Abs(newGrow) > sensitive)
								{
									int bakStepPos = this.stepPos;
                                    if (newGrow > 0)
									{
										stepPos++;
									}
									else
									{
										stepPos--;
									}
                                    float rat = 1F + (stepPos) * stepValueScale;
                                        rat *= (1f/accumulatedPerformedScale);
                                        // If the new grid value would be zero or negative, the
                                        // move is dropped and stepPos is restored.
                                        if (rat > 0.000001f)
										{
                                            second = (rat - 1f);
										}
										else
										{
                                            second = (0);
											stepPos = bakStepPos;
										}
									accumulatedScale = 0;
								}
								else
								{
									accumulatedScale = newGrow;
								}
							}
							continued = true;
						}

						if (!continued)
						{
							freeScaled = true;
							// Relative change from this move alone, replaced below when a start
							// point exists.
							second = (newDot / manSize);

                            // With a start point, the target total is 1 + (total drag / manSize),
                            // and second is its ratio to the current total.
                            // accumulatedPerformedScale then ends equal to that target whatever
                            // path the mouse took. Example: manSize 100 and a drag of 50 give a
                            // target of 1.5, so from 1.2 second is 0.25.
                            if (iniMousePt != null)
                            {
                                float iniMoveEff = iniMoveEffect / manSize;
                                // Clamping keeps the target total positive, so dragging far inward
                                // cannot reach zero or invert the scale.
                                if (iniMoveEff < -0.99999f) iniMoveEff = -0.99999f;

                                float iniRat = (1f + iniMoveEff) / accumulatedPerformedScale;
                                // Guards the division for a current total of zero or a non-finite
                                // result by making the ratio 1, which means no change.
                                if (float.IsInfinity(iniRat) || float.IsNaN(iniRat)) iniRat = 1;
                                second = ((iniRat) - 1f);
                            }
						}
					}
				}
				else
				{
					// Multiplicative mode: each step multiplies or divides the scale by
					// stepValueScale.
					bool continued = false;
					if (steppingEnabled)
					{
						if (freeScaled)
						{
							freeScaled = false;
							float rat;
							// Snapping walks powers of stepValueScale from 1 until the current
							// total is passed, then targets the power on the side of the drag.
							if (accumulatedPerformedScale < 1f)
							{
								float r0 = 1f;
								float r1 = 1f;
								float r1a = 1f;
								// Example: step 2 and total 0.3 visit 0.5 and then 0.25, so
								// dragging up targets 0.5 and dragging down targets 0.25.
								while (true)
								{
									r1a *= (1f / stepValueScale);
                                    if (r1a < accumulatedPerformedScale)
									{
										r1 = r1a;
										break;
									}
									r0 = r1a;
								}

                                    if (newDot > 0)
                                    {
                                        rat = r0;
                                    }
                                    else
                                    {
                                        rat = r1;
                                    }
							}
							else
							{
								float r0 = 1f;
								float r1 = 1f;
								float r1a = 1f;
								// Example: step 2 and total 3 visit 2 and then 4, so dragging up
								// targets 4 (second 1/3) and dragging down targets 2.
								while (true)
								{
									r1a *= stepValueScale;
                                    if (r1a > accumulatedPerformedScale)
									{
										r1 = r1a;
										break;
									}
									r0 = r1a;
								}

                                    if (newDot > 0)
                                    {
                                        rat = r1;
                                    }
                                    else
                                    {
                                        rat = r0;
                                    }
							}
                                rat *= (1f/accumulatedPerformedScale);
                                second = (rat-1f);
						}
						else
						{
                            float newGrow = accumulatedScale + newDot;
							// Crossing the threshold applies one factor of stepValueScale when
							// growing or its inverse when shrinking. For example, step 2 gives
							// second 1 or -0.5.
							if (Math.Abs(newGrow) > sensitive)
							{
									float rat;
                                    if (newGrow > 0)
                                    {
                                        rat = stepValueScale;
                                    }
                                    else
                                    {
                                        rat = 1f / stepValueScale;
                                    }
                                    second = (rat-1f);
								accumulatedScale = 0;
							}
							else
							{
								accumulatedScale = newGrow;
							}
						}
						continued = true;
					}
				
					if (!continued)
					{
						freeScaled = true;
						second = (newDot / manSize);

                        if (iniMousePt != null)
                        {
                            float iniMoveEff = iniMoveEffect / manSize;
                            if (iniMoveEff < -0.99999f) iniMoveEff = -0.99999f;

                            float iniRat = (1f + iniMoveEff) / accumulatedPerformedScale;
                            if (float.IsInfinity(iniRat) || float.IsNaN(iniRat)) iniRat = 1;
                            second = ((iniRat) - 1f);
                        }
					}
				
					// Keeps 1 + second positive so that a single move can never zero or invert the
					// scale.
					if (second < -0.99999f)
                        second = (-0.99999f);
				}
                // Running total of relative factors. In the additive absolute path second stays 0,
                // so the total is unchanged.
                accumulatedPerformedScale *= (1f + second);

                if (xAxis)
                    sd.X = second;

                if (yAxis)
                    sd.Y = second;

                if (zAxis)
                    sd.Z = second;
            }

            // Totals multiply by each axis's factor; unselected axes have a delta of 0 and keep
            // their totals.
            totalScaleX *= (1f + sd.X);
            totalScaleY *= (1f + sd.Y);
            totalScaleZ *= (1f + sd.Z);

			// The display shows the additive sum when refAbsScale was set, and otherwise the total
			// of the axis in selectedAxisIndex1, which for plane or uniform handles is the first
			// index of the selection.
			if(refAbsScale != null)
			{
				LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = accumulatedPerformedScaleAbs.ToString("f4");
			}
			else if(this.selectedAxisIndex1 == 0)
			{
				LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = totalScaleX.ToString("f4");
			}
			else if(this.selectedAxisIndex1 == 1)
			{
				LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = totalScaleY.ToString("f4");
			}
			else if(this.selectedAxisIndex1 == 2)
			{
				LanlaNor.AbstractGraphicWindow.strTransformationValueDisplay = totalScaleZ.ToString("f4");
			}

			return sd;
		}
		#endregion

		#region Draw 


		#region RenderAxisHead
		/// <summary>
		/// Draws the three sphere heads on top of earlier geometry by clearing the Z buffer first.
		/// Each head is placed at its axis tip and given a material according to the selection.
		/// </summary>
		private void RenderAxisHead()
		{
			this.graphicWindow.ClearZBuffer();
			// The fill mode is saved here and restored at the end, so the heads are always solid
			// without changing the mode used elsewhere.
			FillMode oldFillMode = (FillMode)device.GetRenderState(RenderState.FillMode);
			this.device.SetRenderState(RenderState.FillMode, (int)FillMode.Solid);
			device.SetTexture(0, null);
			this.graphicWindow.device.VertexFormat = CustomVertex.PositionNormal.Format;

			// The scaled sphere has radius axisHeadRadius·scale. Its center is pulled in by that
			// amount toward the gizmo center along the axis sign, so its outer edge meets the tip,
			// and matrixRender then places it with the gizmo.
			device.SetTransform(TransformState.World, Matrix.Scaling(this.scale, this.scale, this.scale) * Matrix.Translation(xAxisPts[3].X - Math.Sign(xAxisPts[3].X) * this.axisHeadRadius * scale, 0, 0) * matrixRender);
            // An axis is highlighted when it appears in any of the three selection indices.
            if(selectedAxisIndex1 == 0 || selectedAxisIndex2 == 0 || selectedAxisIndex3 == 0)
            {
                device.Material = selectedMaterial;
            }
            else
            {
                device.Material = xAxisMaterial;
            }

			DrawAxisCone();

			device.SetTransform(TransformState.World, Matrix.Scaling(this.scale, this.scale, this.scale) * Matrix.Translation(0, yAxisPts[3].Y - Math.Sign(yAxisPts[3].Y) * this.axisHeadRadius * scale, 0) * matrixRender);
            if(selectedAxisIndex1 == 1 || selectedAxisIndex2 == 1 || selectedAxisIndex3 == 1)
            {
                device.Material = selectedMaterial;
            }
            else
            {
                device.Material = yAxisMaterial;
            }

			DrawAxisCone();

			device.SetTransform(TransformState.World, Matrix.Scaling(this.scale, this.scale, this.scale) * Matrix.Translation(0, 0, zAxisPts[3].Z - Math.Sign(zAxisPts[3].Z) * this.axisHeadRadius * scale) * matrixRender);
            if(selectedAxisIndex1 == 2 || selectedAxisIndex2 == 2 || selectedAxisIndex3 == 2)
            {
                device.Material = selectedMaterial;
            }
            else
            {
                device.Material = zAxisMaterial;
            }

			DrawAxisCone();

			this.device.SetRenderState(RenderState.FillMode, (int)oldFillMode);
		}
		#endregion
		#region DrawAxisCone
		private void DrawAxisCone()
		{
				// Relies on meshVerts and meshIndices built by InitializeDeviceObjects and draws
				// one triangle per three indices from system memory.
				this.graphicWindow.device.DrawIndexedUserPrimitives<short, CustomVertex.PositionNormal>(
					PrimitiveType.TriangleList, 0, meshVerts.Length,
					meshIndices.Length / 3, meshIndices, Format.Index16,
					meshVerts, CustomVertex.PositionNormal.Size);
		}
		#endregion

		#region RenderSelectedPane
		private void RenderSelectedPane()
		{
            // The selected color with HighlightColorAlpha as its alpha, which gives a translucent
            // fill.
            int selectedColorCode = System.Drawing.Color.FromArgb(HighlightColorAlpha, selectedColor).ToArgb();

			bool anySelected = false;

            // Uniform selection fills the triangle of the inner corners. The fourth vertex repeats
            // the first, so the fan's second triangle is degenerate and adds nothing.
            if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1 && selectedAxisIndex3 != -1)
			{
				anySelected = true;
                
				this.vertsPane[0].Position = this.xAxisPts[1];
				this.vertsPane[0].Color = selectedColorCode;
				this.vertsPane[1].Position = this.yAxisPts[1];
				this.vertsPane[1].Color = selectedColorCode;
				this.vertsPane[2].Position = this.zAxisPts[1];
				this.vertsPane[2].Color = selectedColorCode;
				this.vertsPane[3].Position = this.xAxisPts[1];
				this.vertsPane[3].Color = selectedColorCode;
			}
			else if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1)
			{
				anySelected = true;

				// Plane selection fills the quad in the order inner, outer, outer, inner, drawn as
				// a two-triangle fan from the first inner corner.
				if ((selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1) 
                    || (selectedAxisIndex1 == 1 && selectedAxisIndex2 == 0))
				{
					this.vertsPane[0].Position = this.xAxisPts[1];
                    this.vertsPane[0].Color = selectedColorCode;
					this.vertsPane[1].Position = this.xAxisPts[2];
                    this.vertsPane[1].Color = selectedColorCode;
					this.vertsPane[2].Position = this.yAxisPts[2];
                    this.vertsPane[2].Color = selectedColorCode;
					this.vertsPane[3].Position = this.yAxisPts[1];
                    this.vertsPane[3].Color = selectedColorCode;
				}
				if ((selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2) 
                    || (selectedAxisIndex1 == 2 && selectedAxisIndex2 == 1))
				{
					this.vertsPane[0].Position = this.yAxisPts[1];
                    this.vertsPane[0].Color = selectedColorCode;
					this.vertsPane[1].Position = this.yAxisPts[2];
                    this.vertsPane[1].Color = selectedColorCode;
					this.vertsPane[2].Position = this.zAxisPts[2];
                    this.vertsPane[2].Color = selectedColorCode;
					this.vertsPane[3].Position = this.zAxisPts[1];
                    this.vertsPane[3].Color = selectedColorCode;
				}
				if ((selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0) 
                    || (selectedAxisIndex1 == 0 && selectedAxisIndex2 == 2))
				{
					this.vertsPane[0].Position = this.zAxisPts[1];
                    this.vertsPane[0].Color = selectedColorCode;
					this.vertsPane[1].Position = this.zAxisPts[2];
                    this.vertsPane[1].Color = selectedColorCode;
					this.vertsPane[2].Position = this.xAxisPts[2];
                    this.vertsPane[2].Color = selectedColorCode;
					this.vertsPane[3].Position = this.xAxisPts[1];
                    this.vertsPane[3].Color = selectedColorCode;
				}
			}

			// Nothing is filled when only a single axis, or nothing, is selected.
			if (anySelected)
			{
                device.VertexFormat = VertexFormat.Position | VertexFormat.Diffuse;
                device.SetTexture(0, null);

                device.SetRenderState(RenderState.AlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
                device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

				Cull  oldCullMode	  = (Cull)device.GetRenderState(RenderState.CullMode);
				bool  lightingEnabled = (device.GetRenderState(RenderState.Lighting) != 0);

                // Culling is off because the pane can face either way as the view turns, and
                // lighting is off so the vertex colors show as given.
                device.SetRenderState(RenderState.CullMode, Cull.None);
				device.SetRenderState(RenderState.Lighting, false);

				this.device.SetTransform (TransformState.World, this.matrixRender);

				device.DrawUserPrimitives<CustomVertex.PositionColored>(PrimitiveType.TriangleFan, 2, vertsPane);

                device.SetRenderState(RenderState.CullMode, oldCullMode);

				device.SetRenderState(RenderState.Lighting, lightingEnabled);

				// Alpha blending is switched off here rather than restored; Render restores the
				// full state afterward.
				device.SetRenderState(RenderState.AlphaBlendEnable, false);
			}
		}
		#endregion

		#region RenderAxisLine
		private void RenderAxisLine()
		{
            // Each axis is drawn as a polyline through its four points, projected by matToProj.
            this.line.Begin();
            if (this.selectedAxisIndex1 == 0 || this.selectedAxisIndex2 == 0 || this.selectedAxisIndex3 == 0)
            {
                line.DrawTransformed(this.xAxisPts, matToProj, new Color4(selectedColor));
            }
            else
            {
                line.DrawTransformed (this.xAxisPts, matToProj, new Color4(xAxisColor));
            }

            if (this.selectedAxisIndex1 == 1 || this.selectedAxisIndex2 == 1 || this.selectedAxisIndex3 == 1)
            {
                line.DrawTransformed (this.yAxisPts, matToProj, new Color4(selectedColor));
            }
            else
            {
                line.DrawTransformed (this.yAxisPts, matToProj, new Color4(yAxisColor));
            }

            if (this.selectedAxisIndex1 == 2 || this.selectedAxisIndex2 == 2 || this.selectedAxisIndex3 == 2)
            {
                line.DrawTransformed (this.zAxisPts, matToProj, new Color4(selectedColor));
            }
            else
            {
                line.DrawTransformed (this.zAxisPts, matToProj, new Color4(zAxisColor));
            }

			Vector3[] vertexs = new Vector3[2];
            System.Drawing.Color highlightColorWithAlpha = System.Drawing.Color.FromArgb(HighlightColorAlpha, selectedColor);

            bool highlightXY;
            // A plane outline is highlighted for uniform selection or when its two axes form the
            // selected pair; otherwise its edges are drawn translucent.
            if (selectedAxisIndex1 == -1 && selectedAxisIndex2 == -1 && selectedAxisIndex3 == -1) highlightXY = false;
            else if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1 && selectedAxisIndex3 != -1) highlightXY = true;
            else if ((selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1) || (selectedAxisIndex1 == 1 && selectedAxisIndex2 == 0)) highlightXY = true;
            else highlightXY = false;

            if (highlightXY)
            {
                vertexs[0] = this.xAxisPts[1];
                vertexs[1] = this.yAxisPts[1];
                line.DrawTransformed(vertexs, matToProj, new Color4(selectedColor));
                if (isAllDirectionsOnly == false)
                {
                    // The outer edge is solid for a plane selection but stays translucent under
                    // uniform selection, whose handle is the central triangle.
                    if (selectedAxisIndex1 == -1 || selectedAxisIndex2 == -1 || selectedAxisIndex3 == -1)
                    {
                        vertexs[0] = this.xAxisPts[2];
                        vertexs[1] = this.yAxisPts[2];
                        line.DrawTransformed(vertexs, matToProj, new Color4(selectedColor));
                    }
                    else
                    {
                        device.SetRenderState<bool>(RenderState.AlphaBlendEnable, true);
                        device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
                        device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

                        vertexs[0] = this.xAxisPts[2];
                        vertexs[1] = this.yAxisPts[2];
                        line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));

                        device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
                    }
                }
            }
            else
            {
                // An unhighlighted plane draws both edges translucent, and the outer edge is left
                // out when isAllDirectionsOnly is set.
                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
                device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

                vertexs[0] = this.xAxisPts[1];
                vertexs[1] = this.yAxisPts[1];
                line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));
                if (isAllDirectionsOnly == false)
                {
                    vertexs[0] = this.xAxisPts[2];
                    vertexs[1] = this.yAxisPts[2];
                    line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));
                }

                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
            }

			// The Y-Z outline follows the same rules as X-Y.
			bool highlightYZ;
            if (selectedAxisIndex1 == -1 && selectedAxisIndex2 == -1 && selectedAxisIndex3 == -1) highlightYZ = false;
            else if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1 && selectedAxisIndex3 != -1) highlightYZ = true;
            else if ((selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2) || (selectedAxisIndex1 == 2 && selectedAxisIndex2 == 1)) highlightYZ = true;
            else highlightYZ = false;

            if (highlightYZ)
            {
                vertexs[0] = this.yAxisPts[1];
                vertexs[1] = this.zAxisPts[1];
                line.DrawTransformed(vertexs, matToProj, new Color4(selectedColor));
                if (isAllDirectionsOnly == false)
                {
                    if (selectedAxisIndex1 == -1 || selectedAxisIndex2 == -1 || selectedAxisIndex3 == -1)
                    {
                        vertexs[0] = this.yAxisPts[2];
                        vertexs[1] = this.zAxisPts[2];
                        line.DrawTransformed(vertexs, matToProj, new Color4(selectedColor));
                    }
                    else
                    {
                        device.SetRenderState<bool>(RenderState.AlphaBlendEnable, true);
                        device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
                        device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

                        vertexs[0] = this.yAxisPts[2];
                        vertexs[1] = this.zAxisPts[2];
                        line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));

                        device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
                    }
                }
            }
            else
            {
                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
                device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

                vertexs[0] = this.yAxisPts[1];
                vertexs[1] = this.zAxisPts[1];
                line.DrawTransformed (vertexs, matToProj, new Color4(highlightColorWithAlpha));
                if (isAllDirectionsOnly == false)
                {
                    vertexs[0] = this.yAxisPts[2];
                    vertexs[1] = this.zAxisPts[2];
                    line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));
                }

                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
            }

			// The Z-X outline follows the same rules as X-Y.
			bool highlightZX;
            if (selectedAxisIndex1 == -1 && selectedAxisIndex2 == -1 && selectedAxisIndex3 == -1) highlightZX = false;
            else if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1 && selectedAxisIndex3 != -1) highlightZX = true;
            else if ((selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0) || (selectedAxisIndex1 == 0 && selectedAxisIndex2 == 2)) highlightZX = true;
            else highlightZX = false;

            if (highlightZX)
            {
                vertexs[0] = this.zAxisPts[1];
                vertexs[1] = this.xAxisPts[1];
                line.DrawTransformed(vertexs, matToProj, new Color4(selectedColor));
                if (isAllDirectionsOnly == false)
                {
                    if (selectedAxisIndex1 == -1 || selectedAxisIndex2 == -1 || selectedAxisIndex3 == -1)
                    {
                        vertexs[0] = this.zAxisPts[2];
                        vertexs[1] = this.xAxisPts[2];
                        line.DrawTransformed(vertexs, matToProj, new Color4(selectedColor));
                    }
                    else
                    {
                        device.SetRenderState<bool>(RenderState.AlphaBlendEnable, true);
                        device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
                        device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

                        vertexs[0] = this.zAxisPts[2];
                        vertexs[1] = this.xAxisPts[2];
                        line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));

                        device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
                    }
                }
            }
			else
			{
                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, true);
                device.SetRenderState(RenderState.SourceBlend, (int)Blend.SourceAlpha);
                device.SetRenderState(RenderState.DestinationBlend, (int)Blend.InverseSourceAlpha);

                vertexs[0] = this.zAxisPts[1];
                vertexs[1] = this.xAxisPts[1];
                line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));
                if (isAllDirectionsOnly == false)
                {
                    vertexs[0] = this.zAxisPts[2];
                    vertexs[1] = this.xAxisPts[2];
                    line.DrawTransformed(vertexs, matToProj, new Color4(highlightColorWithAlpha));
                }

                device.SetRenderState<bool>(RenderState.AlphaBlendEnable, false);
			}

            // Closes the line batch opened at the start, after all axis and plane edges are drawn.
            line.End();
		}
		#endregion


		#region Render and Binding
		public override void Render()
        {
            // All render states are saved first and restored last, so the state changes made by
            // the helpers below do not leak into other drawing.
            graphicWindow.SaveRenderStates();

            // Lighting is on so that the material-colored sphere heads are shaded.
            device.SetRenderState(RenderState.Lighting, true);

            base.Render();//gizmo 3d object

            // Order matters: RenderAxisHead clears the Z buffer, so the heads draw over what
            // base.Render produced; the lines and then the translucent pane follow.
            RenderAxisHead();
            RenderAxisLine();

            RenderSelectedPane();

            graphicWindow.RestoreRenderStates();
        }

        /// <summary>
        /// Releases nothing; the static sphere arrays are shared by all instances.
        /// </summary>
        public override void Dispose()
        {
        }
		#endregion
		#endregion

        /// <summary>
        /// Last projected total drag, used by the fine-increment damping; null means there is no
        /// previous value in this drag.
        /// </summary>
        ReferenceFloat refMoveEffectToIniMousePt = null;

        /// <summary>
        /// Shifts the drag start point by the given offsets so that the total drag measured from it
        /// stays continuous when the caller moves the cursor. ptOld and ptNew are not read.
        /// </summary>
        internal void OffsetMousePoint(Point ptOld, Point ptNew, int difX, int difY)
        {
            if (this.iniMousePt != null)
            {
                iniMousePt.X += difX;
                iniMousePt.Y += difY;
            }
        }
    }//end ScaleGismo
}//end namespace
