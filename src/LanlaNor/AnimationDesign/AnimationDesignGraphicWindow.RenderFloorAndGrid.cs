/*
 * Draws a viewport's reference grid and its corner axis indicator with Direct3D 9 through SlimDX.
 * RenderFloorAndGrid picks at most one grid per frame. In an orthographic view snapped to an axis
 * it uses one of the three RenderGrid helpers; otherwise it draws the floor grid, and the
 * workplane grid only if no grid was drawn. The chosen path writes grid start point, line counts
 * and spacing, and reference sizes onto CurrentPresentTarget or the window, then publishes
 * visibility flags for other code to read. RenderWorldSpaceAxis draws the view labels and a small
 * axis gizmo whose six axis points are built once and then repositioned, sorted and drawn every
 * call.
 */
using System;
using System.Collections;
using System.Drawing;
using LanlaNor;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        /// <summary>
        /// Order matters: the orthographic grid is tried first, then the floor, and the workplane
        /// only while rendered is still false. So a visible floor or orthographic grid always
        /// suppresses the workplane grid in the same frame.
        /// </summary>
        protected override void RenderFloorAndGrid()
        {
            // A snapshot limited to scene objects returns before the visibility fields at the end
            // are written, so they keep the values from the previous call.
            if (renderingScrSnapShot && SnapShotForm.keepSceneObjectsOnly)
                return;

            // The reference sizes are cleared every frame, so a grid not drawn this frame leaves
            // null rather than a stale size from an earlier frame.
            this.CurrentPresentTarget.refGridSize = null;
            this.CurrentPresentTarget.refFloorSize = null;
            this.CurrentPresentTarget.refWorkplaneSize = null;

            // An orthographic view counts as axis-aligned when its view type is anything other
            // than Custom. For Custom, it counts when two components of the normalized view
            // direction are below ViewDirectionSnapValue, which means the direction lies along the
            // third world axis.
            bool orthographicViewPlane = false;
            if (orthographicView)
            {
                if (WindowViewType != ViewType.Custom && WindowViewType != ViewType.Custom)
                {
                    orthographicViewPlane = true;
                }
                else
                {
                    Vector3 viewVector = vEyeLookAtPt - vEyePt;
                    viewVector.Normalize();

                    float epsilon1 = AbstractGraphicWindow.ViewDirectionSnapValue;
                    // Example with a snap value of 0.01: direction (0.001, 0.002, -1) has X and Y
                    // both under 0.01, so it is looking along Z.
                    if (Math.Abs(viewVector.X) < epsilon1 && Math.Abs(viewVector.Y) < epsilon1)
                    {
                        orthographicViewPlane = true;

                    }
                    else if (Math.Abs(viewVector.X) < epsilon1 && Math.Abs(viewVector.Z) < epsilon1)
                    {
                        orthographicViewPlane = true;

                    }
                    else if (Math.Abs(viewVector.Y) < epsilon1 && Math.Abs(viewVector.Z) < epsilon1)
                    {
                        orthographicViewPlane = true;
                    }

                }
            }
            // The result is written to selectedPresentTarget's cursor helper, not to
            // CurrentPresentTarget, even though this method may be drawing an unselected viewport.
            selectedPresentTarget.cursorClerk.inDirectionalOrthographicView = orthographicViewPlane ;


            bool renderGridPlane = true;
            bool renderWorkplanePlane = true;


            // The hide-while-navigating menu options turn off the grid and the workplane while a
            // preview runs in either the selected or an inactive viewport. The workplane checks
            // below follow the same pattern.
            if (modelDesigner.mainForm.mnuHideGridOnViewportNavigating.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            {
                renderGridPlane = false;
            }
            if (PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideGridOnViewportNavigating.Checked)
            {
                renderGridPlane = false;
            }

            if (modelDesigner.mainForm.mnuHideWorkplaneOnViewportNavigating.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            {
                renderWorkplanePlane = false;
            }
            if (PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideWorkplaneOnViewportNavigating.Checked)
            {
                renderWorkplanePlane = false;
            }


            // rendered tracks whether any grid was drawn. The other flags record which kind was
            // drawn and are copied to fields at the end of the method.
            bool rendered = false;
            bool worldGridRendered = false;
            bool floorGridRendered = false;
            bool workplaneGridRendered = false;
            bool workplanePerpendicular = false;
            bool orthographicGridRendered = false;


            if (renderGridPlane && showGrid && orthographicView )
            {
                // Multisample antialiasing is saved and switched off for the whole orthographic
                // branch, then restored after the branch.
                bool antialiasSaved = this.device.GetRenderState<bool>(RenderState.MultisampleAntialias);
                this.device.SetRenderState(RenderState.MultisampleAntialias, false);

                // Minimum on-screen grid spacing in pixels, scaled by the viewport font scale and
                // rounded to nearest. For example, 8 × 1.5 + 0.5 = 12.5 is truncated to 12.
                int viewGridMinScrnInterval =(int)( OrthgraphicGridMinScrnInterval * viewPortFontScale+ 0.5f);
                bool disableAutoShrinkIntervalWhenSmaller = OrthgraphicGridIntervalAutoShrinkDisabled;
                int numIntervals = orthgraphicGridNumIntervals;
                int numIntervalDivider = 10;
                float gridInterval = orthgraphicGridInterval;
                // For a Direct3D orthographic projection, M11 equals 2 / width, so 2 / M11 gives
                // the visible width in world units. The height follows from the viewport's aspect
                // ratio.
                double viewWidth = 2.0f / this.CurrentPresentTarget.matProjOriginal.M11;
                double viewHeight = (viewWidth * device.Viewport.Height) / device.Viewport.Width;


                if (renderingScrSnapShot)
                {
                    // Snapshots use a square view extent instead of the viewport's aspect ratio.
                    viewHeight = viewWidth;
                }


                double lenghOnScreenHoriizontal = device.Viewport.Width;
                // World distance covered by the minimum pixel spacing. Example: a view 100 units
                // wide on 1000 pixels with a 12-pixel minimum gives 100 / (1000 / 12) = 1.2 units.
                double gridWidthMin = viewWidth / (lenghOnScreenHoriizontal / viewGridMinScrnInterval);

                double gridWidth = 0;
                // With auto-shrink disabled, the spacing starts at gridInterval and only grows by
                // powers of 10 until it reaches gridWidthMin; it is never smaller than
                // gridInterval. Example: interval 1 and minimum 1.2 give 10, and minimum 0.03
                // keeps 1.
                if (disableAutoShrinkIntervalWhenSmaller)
                {
                    gridWidth = gridInterval;
                    int numIntervalMag = 0;
                    while (gridWidth < gridWidthMin)
                    {
                        numIntervalMag++;
                        gridWidth = gridInterval * Math.Pow(10d, numIntervalMag);
                    }
                }
                else
                {
                    // With auto-shrink enabled, the exponent can be negative, so the spacing also
                    // shrinks when zoomed in. Example: interval 1 and minimum 0.03 give log10 =
                    // -1.52, ceiling -1, spacing 0.1. Minimum 1.2 gives ceiling 1, spacing 10.
                    double logNumIntervalMult = Math.Log10(gridWidthMin / gridInterval);
                    logNumIntervalMult = Math.Ceiling(logNumIntervalMult);
                    gridWidth = gridInterval * Math.Pow(numIntervalDivider, logNumIntervalMult);
                }





                // Both extents are replaced by the diagonal of the view rectangle, so the drawn
                // grid square is at least as large as the viewport diagonal in each direction.
                viewWidth = viewHeight = Math.Sqrt(viewWidth * viewWidth + viewHeight * viewHeight);
                // Line counts per direction. Example: a diagonal of 141.4 with spacing 10 gives a
                // ceiling of 15, so 15 segments and 16 lines.
                int numGridSegsH = (int)(Math.Ceiling(viewWidth / gridWidth) + 0.5);
                int numGridSegsV = (int)(Math.Ceiling(viewHeight / gridWidth) + 0.5);
                Vector3 viewVector = vEyeLookAtPt - vEyePt;
                // The view direction is taken into the directional-view-definition space by the
                // inverse matrix, so the axis snap test and the chosen plane are relative to that
                // frame rather than to world axes.
                viewVector = Vector3.TransformNormal(viewVector, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));
                viewVector.Normalize();

                float epsilon = AbstractGraphicWindow.ViewDirectionSnapValue;
                // Looking along Z gives the XY grid, along Y the XZ grid, and along X the ZY grid.
                // Each branch records the spacing as a square reference size.
                if (Math.Abs(viewVector.X) < epsilon && Math.Abs(viewVector.Y) < epsilon)
                {
                    RenderGridFrontBack(numIntervals, viewWidth, viewHeight, gridWidth, numGridSegsH, numGridSegsV);
                    rendered = true;
                    this.CurrentPresentTarget.refGridSize = new ReferenceSizeF((float)gridWidth, (float)gridWidth);
                    orthographicGridRendered = true;
                }
                else if (Math.Abs(viewVector.X) < epsilon && Math.Abs(viewVector.Z) < epsilon)
                {
                    RenderGridTopBottom(numIntervals, viewWidth, viewHeight, gridWidth, numGridSegsH, numGridSegsV);
                    rendered = true;
                    this.CurrentPresentTarget.refGridSize = new ReferenceSizeF((float)gridWidth, (float)gridWidth);
                    orthographicGridRendered = true;
                }
                else if (Math.Abs(viewVector.Y) < epsilon && Math.Abs(viewVector.Z) < epsilon)
                {
                    RenderGridRightLeft(numIntervals, viewWidth, viewHeight, gridWidth, numGridSegsH, numGridSegsV);
                    rendered = true;
                    this.CurrentPresentTarget.refGridSize = new ReferenceSizeF((float)gridWidth, (float)gridWidth);
                    orthographicGridRendered = true;
                }
                else if (floor.Visible)
                {
                    floor.leaveSpaceForAxisRendering = canRenderGridAxis && !workplanePerpendicularToView;
                    floor.renderToBack = RenderGridBehindObjects;
                    // The two floor settings are set only for this call and reset right after, so
                    // other floor renders see them false.
                    floor.Render(!IsPlayingAnimation,out this.CurrentPresentTarget.gridStartPt, out this.CurrentPresentTarget.numGridH,out this.CurrentPresentTarget.numGridV,out this.CurrentPresentTarget.gridSpaceH,out this.CurrentPresentTarget.gridSpaceV);
                    floor.leaveSpaceForAxisRendering = false;
                    floor.renderToBack = false;


                    this.CurrentPresentTarget.refFloorSize = new ReferenceSizeF((float)gridSpaceH, (float)gridSpaceV);
                    rendered = true;
                    worldGridRendered = true;
                    this.CurrentPresentTarget.refFloorSize = new ReferenceSizeF((float)gridSpaceH, (float)gridSpaceV);
                }


                this.device.SetRenderState(RenderState.MultisampleAntialias, antialiasSaved);
            }

            // Reached in perspective views, or when the orthographic branch drew nothing. This
            // path renders the floor without checking floor.Visible, and reserves axis space from
            // canRenderGridAxis alone.
            if (renderGridPlane && showGrid && rendered == false)
            {
                floor.leaveSpaceForAxisRendering = canRenderGridAxis;
                floor.renderToBack = RenderGridBehindObjects;
                floor.Render(!IsPlayingAnimation, out this.CurrentPresentTarget.gridStartPt, out this.CurrentPresentTarget.numGridH, out this.CurrentPresentTarget.numGridV, out this.CurrentPresentTarget.gridSpaceH, out this.CurrentPresentTarget.gridSpaceV);
                floor.leaveSpaceForAxisRendering = false;
                floor.renderToBack = false;
                this.CurrentPresentTarget.refFloorSize = new ReferenceSizeF((float)gridSpaceH, (float)gridSpaceV);
                rendered = true;
                worldGridRendered = true;
            }




            // The workplane grid is drawn only when it is visible and not hidden by navigation.
            // The current viewport must also be selected or the plane locked, and no other grid
            // may have been drawn.
            if (renderWorkplanePlane && workPlane.visible )
            {
                if (IsCurrentPresentTargetSelected || workPlane.locked)
                {
                    if (rendered == false)
                    {
                        // SlimDX uses row vectors, so the scale is applied to the plane mesh
                        // before the workplane transform.
                        Matrix planeMatrix = Matrix.Scaling(workPlane.vScale) * workPlane.matrix;

                        if (workPlane.locked)
                        {
                            // Equivalent to: the directional view matrix is not the default, or
                            // the workplane is aligned to one of the world XY, YZ or ZX planes.
                            if (!AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix ||
                                (AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix &&
                                (modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldXY.value ||
                                 modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldYZ.value ||
                                 modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldZX.value)))
                            {


                                // In a named orthographic view with no workplane operation
                                // running, the view direction is expressed in the workplane's
                                // local space. The Y case keeps the matrix as is. The Z and X
                                // cases insert a 90° rotation about X or Z before the workplane
                                // transform, so the grid is turned toward the view and marked
                                // perpendicular.
                                if (orthographicView && viewType!= ViewType.Custom &&!modelDesigner.IsWorkplaneOpOn)
                                {
                                    Vector3 viewVector = vEyeLookAtPt - vEyePt;
                                    viewVector = Vector3.TransformNormal(viewVector, Matrix.Invert(workPlane.matrix));
                                    viewVector.Normalize();

                                    float epsilon = AbstractGraphicWindow.ViewDirectionSnapValue;
                                    if (Math.Abs(viewVector.X) < epsilon && Math.Abs(viewVector.Y) < epsilon)
                                    {
                                        workplanePerpendicular = true;
                                        planeMatrix = Matrix.Scaling(workPlane.vScale) * Matrix.RotationX(Geometry.DegreeToRadian(90)) * workPlane.matrix;

                                    }
                                    else if (Math.Abs(viewVector.X) < epsilon && Math.Abs(viewVector.Z) < epsilon)
                                    {
                                        workplanePerpendicular = true;

                                    }
                                    else if (Math.Abs(viewVector.Y) < epsilon && Math.Abs(viewVector.Z) < epsilon)
                                    {
                                        workplanePerpendicular = true;
                                        planeMatrix = Matrix.Scaling(workPlane.vScale) * Matrix.RotationZ(Geometry.DegreeToRadian(90)) * workPlane.matrix;
                                    }
                                }
                            }
                        }


                        workplaneFloor.renderToBack = RenderGridBehindObjects;
                        // RenderWorkPlane fills the CurrentPresentTarget grid fields through the
                        // out parameters. The reference size below is computed from that spacing
                        // scaled by the plane's X and Z scale.
                        workplaneFloor.RenderWorkPlane(Floor.WorkplaneGridAlpha, planeMatrix, false,out this.CurrentPresentTarget.gridStartPt, out this.CurrentPresentTarget.numGridH, out this.CurrentPresentTarget.numGridV, out this.CurrentPresentTarget.gridSpaceH, out this.CurrentPresentTarget.gridSpaceV);
                        workplaneFloor.renderToBack = false;

                        refWorkplaneSize = new ReferenceSizeF(workplaneFloor.scale * workplaneFloor.meshSize.Width, workplaneFloor.scale * workplaneFloor.meshSize.Height);

                        this.CurrentPresentTarget.refWorkplaneSize = new ReferenceSizeF((float)(workPlane.vScale.X * gridSpaceH), (float)(workPlane.vScale.Z * gridSpaceV));
                        rendered = true;
                        workplaneGridRendered = true;



                        if (IsCurrentPresentTargetSelected)
                        {
                            // The matrix the workplane was actually drawn with, including any 90°
                            // rotation, is kept only for the selected viewport.
                            workplanePresentMatrix = planeMatrix;
                        }
                    }
                }

            }

            // Other code reads these flags to learn which grid, if any, this frame showed.
            gridVisible = rendered;
            floorGridVisible = worldGridRendered;
            workplaneGridVisible = workplaneGridRendered;
            this.workplanePerpendicularToView= workplanePerpendicular;
            this.orthographicGridVisible = orthographicGridRendered;


        }



        /// <summary>
        /// Draws a grid in the XY plane of the directional-view space. The eye is taken into that
        /// space, a viewWidth × viewHeight window is centered on it, and lines are drawn every
        /// gridWidthWD. The helper writes the grid start, counts and spacing onto the window
        /// fields. Alpha blending is enabled for the lines and only AlphaBlendEnable is switched
        /// back off afterwards.
        /// </summary>
        void RenderGridFrontBack(int numIntervals, double viewWidth, double viewHeight, double gridWidthWD,
            int numGridSegsH, int numGridSegsV)
        {
            this.device.SetRenderState(RenderState.AlphaBlendEnable, true);
            this.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            this.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

            line_WD1.Begin();

            Vector3 worldPos = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));
            Vector3 worldLookAtPos = Vector3.TransformCoordinate(vEyeLookAtPt, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));

            double l = worldPos.X - viewWidth / 2.0;
            double r = worldPos.X + viewWidth / 2.0;
            double t = worldPos.Y - viewHeight / 2.0;
            double b = worldPos.Y + viewHeight / 2.0;

            // Casting to int truncates toward zero, so adding sign × 0.5 rounds to the nearest
            // grid index. Example: l = -23.7 with spacing 10 gives -2.37 - 0.5 = -2.87, then index
            // -2 and start -20.
            int startGridLinePosIndexH = (int)(l / gridWidthWD + Math.Sign(l) * 0.5);
            double startGridLinePosH = startGridLinePosIndexH * gridWidthWD;
            int startGridLinePosIndexV = (int)(t / gridWidthWD + Math.Sign(t) * 0.5);
            double startGridLinePosV = startGridLinePosIndexV * gridWidthWD;

            this.gridStartPt = new Vector3((float)startGridLinePosH, (float)startGridLinePosV, 0);
            this.numGridH = numGridSegsH;
            this.numGridV = numGridSegsV;
            this.gridSpaceH = gridWidthWD;
            this.gridSpaceV = gridWidthWD;

            Vector3 viewVector = My3DUtil.NormalizeVector3(worldLookAtPos - worldPos);
            // The grid depth is the point 0.9 × farViewPlanePos along the view direction from the
            // eye, which keeps it inside the far clipping distance.
            float positionZ = (worldPos + 0.9f * viewVector * (float)this.farViewPlanePos).Z;

            // i holds the absolute grid index, so line colors stay attached to world positions as
            // the view pans.
            int i = startGridLinePosIndexH;
            for (int h = 0; h < numGridSegsH + 1; h++)
            {

                float x = (float)(startGridLinePosH + h * gridWidthWD);
                Vector3 pt1 = new Vector3(x, (float)t, positionZ);
                Vector3 pt2 = new Vector3(x, (float)b, positionZ);

                Vector3[] lineSegPoints = new Vector3[2];
                lineSegPoints[0] = pt1;
                lineSegPoints[1] = pt2;

                int renderColor;
                // With numIntervals 10, index 0 is the line through the origin and gets the axis
                // color. Indices 10, -10 and 20 get the group color, and all others the normal
                // color. C# remainder keeps the sign, so -10 % 10 is still 0.
                if (i % numIntervals == 0)
                {
                    if (i == 0)
                        renderColor = colAxis;
                    else
                        renderColor = colGroup;
                }
                else
                    renderColor = colNormal;
                // The points are in directional-view space, so that matrix comes first in the
                // product, before view and projection.
                line_WD1.DrawTransformed(lineSegPoints, this.CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(renderColor));

                i++;

            }

            int j = startGridLinePosIndexV;
            for (int v = 0; v < numGridSegsV + 1; v++)
            {

                float y = (float)(startGridLinePosV + v * gridWidthWD);

                Vector3 pt1 = new Vector3((float)l, y, positionZ);
                Vector3 pt2 = new Vector3((float)r, y, positionZ);


                Vector3[] lineSegPoints = new Vector3[2];
                lineSegPoints[0] = pt1;
                lineSegPoints[1] = pt2;

                int renderColor;
                if (j % numIntervals == 0)
                {
                    if (j == 0)
                        renderColor = colAxis;
                    else
                        renderColor = colGroup;
                }
                else
                    renderColor = colNormal;
                line_WD1.DrawTransformed(lineSegPoints, this.CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(renderColor));

                j++;


            }

            line_WD1.End();

            this.device.SetRenderState(RenderState.AlphaBlendEnable, false);


        }


        /// <summary>
        /// Same procedure as RenderGridFrontBack, but for the XZ plane. Horizontal indices run
        /// along X, vertical ones along Z, and the grid sits at the computed Y depth.
        /// </summary>
        void RenderGridTopBottom(int numIntervals, double viewWidth, double viewHeight, double gridWidthWD,
                    int numGridSegsH, int numGridSegsV)
        {
            this.device.SetRenderState(RenderState.AlphaBlendEnable, true);
            this.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            this.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
         

            line_WD1.Begin();

            Vector3 worldPos = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));
            Vector3 worldLookAtPos = Vector3.TransformCoordinate(vEyeLookAtPt, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));

            double l = worldPos.X - viewWidth / 2.0;
            double r = worldPos.X + viewWidth / 2.0;
            double t = worldPos.Z - viewHeight / 2.0;
            double b = worldPos.Z + viewHeight / 2.0;

            int startGridLinePosIndexH = (int)(l / gridWidthWD + Math.Sign(l) * 0.5);
            double startGridLinePosH = startGridLinePosIndexH * gridWidthWD;
            int startGridLinePosIndexV = (int)(t / gridWidthWD + Math.Sign(t) * 0.5);
            double startGridLinePosV = startGridLinePosIndexV * gridWidthWD;

            // The start point places the horizontal index on X and the vertical one on Z, matching
            // the plane drawn here.
            this.gridStartPt = new Vector3((float)startGridLinePosH, 0, (float)startGridLinePosV);
            this.numGridH = numGridSegsH;
            this.numGridV = numGridSegsV;
            this.gridSpaceH = gridWidthWD;
            this.gridSpaceV = gridWidthWD;

            Vector3 viewVector = My3DUtil.NormalizeVector3(worldLookAtPos - worldPos);
            float positionY = (worldPos + 0.9f * viewVector * (float)this.farViewPlanePos).Y;

            int i = startGridLinePosIndexH;
            for (int h = 0; h < numGridSegsH + 1; h++)
            {

                float x = (float)(startGridLinePosH + h * gridWidthWD);
                Vector3 pt1 = new Vector3(x, positionY, (float)t);
                Vector3 pt2 = new Vector3(x, positionY, (float)b);


                Vector3[] lineSegPoints = new Vector3[2];
                lineSegPoints[0] = pt1;
                lineSegPoints[1] = pt2;

                int renderColor;
                if (i % numIntervals == 0)
                {
                    if (i == 0)
                        renderColor = colAxis;
                    else
                        renderColor = colGroup;
                }
                else
                    renderColor = colNormal;
                line_WD1.DrawTransformed(lineSegPoints, this.CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(renderColor));

                i++;
            }

           
            int j = startGridLinePosIndexV;
            for (int v = 0; v < numGridSegsV + 1; v++)
            {

                float y = (float)(startGridLinePosV + v * gridWidthWD);
                Vector3 pt1 = new Vector3((float)l, positionY, y);
                Vector3 pt2 = new Vector3((float)r, positionY, y);


                Vector3[] lineSegPoints = new Vector3[2];
                lineSegPoints[0] = pt1;
                lineSegPoints[1] = pt2;

                int renderColor;
                if (j % numIntervals == 0)
                {
                    if (j == 0)
                        renderColor = colAxis;
                    else
                        renderColor = colGroup;
                }
                else
                    renderColor = colNormal;
                line_WD1.DrawTransformed(lineSegPoints, this.CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(renderColor));

                j++;


            }

            line_WD1.End();

            this.device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }

        /// <summary>
        /// Same procedure for the ZY plane. The horizontal extent and index run along Z, the
        /// vertical ones along Y, and the grid sits at the computed X depth.
        /// </summary>
        void RenderGridRightLeft(int numIntervals, double viewWidth, double viewHeight, double gridWidthWD,
                    int numGridSegsH, int numGridSegsV)
        {

            this.device.SetRenderState(RenderState.AlphaBlendEnable, true);
            this.device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            this.device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);

            line_WD1.Begin();

            Vector3 worldPos = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));
            Vector3 worldLookAtPos = Vector3.TransformCoordinate(vEyeLookAtPt, Matrix.Invert(this.CurrentPresentTarget.directionalViewDefinitionMatrix));

            double l = worldPos.Z - viewWidth / 2.0;
            double r = worldPos.Z + viewWidth / 2.0;
            double t = worldPos.Y - viewHeight / 2.0;
            double b = worldPos.Y + viewHeight / 2.0;

            int startGridLinePosIndexH = (int)(l / gridWidthWD + Math.Sign(l) * 0.5);
            double startGridLinePosH = startGridLinePosIndexH * gridWidthWD;
            int startGridLinePosIndexV = (int)(t / gridWidthWD + Math.Sign(t) * 0.5);
            double startGridLinePosV = startGridLinePosIndexV * gridWidthWD;

            // The vertical start goes to Y and the horizontal start to Z, so this vector's
            // component order differs from the other two helpers.
            this.gridStartPt = new Vector3(0, (float)startGridLinePosV, (float)startGridLinePosH);
            this.numGridH = numGridSegsH;
            this.numGridV = numGridSegsV;
            this.gridSpaceH = gridWidthWD;
            this.gridSpaceV = gridWidthWD;

            Vector3 viewVector = My3DUtil.NormalizeVector3(worldLookAtPos - worldPos);
            float positionX = (worldPos + 0.9f * viewVector * (float)this.farViewPlanePos).X;

            int i = startGridLinePosIndexH;
            for (int h = 0; h < numGridSegsH + 1; h++)
            {

                float z = (float)(startGridLinePosH + h * gridWidthWD);
                Vector3 pt1 = new Vector3(positionX, (float)t, z);
                Vector3 pt2 = new Vector3(positionX, (float)b, z);


                Vector3[] lineSegPoints = new Vector3[2];
                lineSegPoints[0] = pt1;
                lineSegPoints[1] = pt2;

                int renderColor;
                if (i % numIntervals == 0)
                {
                    if (i == 0)
                        renderColor = colAxis;
                    else
                        renderColor = colGroup;
                }
                else
                    renderColor = colNormal;
                line_WD1.DrawTransformed(lineSegPoints, this.CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(renderColor));

                i++;
            }



            int j = startGridLinePosIndexV;
            for (int v = 0; v < numGridSegsV + 1; v++)
            {

                float y = (float)(startGridLinePosV + v * gridWidthWD);
                Vector3 pt1 = new Vector3(positionX, y, (float)l);
                Vector3 pt2 = new Vector3(positionX, y, (float)r);


                Vector3[] lineSegPoints = new Vector3[2];
                lineSegPoints[0] = pt1;
                lineSegPoints[1] = pt2;

                int renderColor;
                if (j % numIntervals == 0)
                {
                    if (j == 0)
                        renderColor = colAxis;
                    else
                        renderColor = colGroup;
                }
                else
                    renderColor = colNormal;
                line_WD1.DrawTransformed(lineSegPoints, this.CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(renderColor));

                j++;


            }


            line_WD1.End();

            this.device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }


        /// <summary>
        /// The gizmo's axis lines are drawn with line_WD2, while the grids use line_WD1.
        /// </summary>
        Line axisLine { get { return this.line_WD2; } }

        /// <summary>
        /// Draws the view type and style labels at the top right and a circle gizmo below them
        /// showing the current axis frame. It skips everything while the render size is changing,
        /// or when the hide-labels-while-navigating option applies to an active preview.
        /// </summary>
        private void RenderWorldSpaceAxis(SpriteFont spriteFontUsed)
        {
            if (InRenderSizeChanging)
                return;

            // GetViewportScaledSize converts a base pixel size to this viewport's scale. It is
            // used for every offset below.
            int textPixelSize = GetViewportScaledSize(4);

            bool showViewTypeLabels = ViewportVewTypeLablesVisible;

            bool render= true;
            if (modelDesigner.mainForm.mnuHideViewTypeLabelsOnViewportNavigating.Checked && modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
            {
                render = false;
            }
            if (modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideViewTypeLabelsOnViewportNavigating.Checked)
            {
                render= false;
            }

            if (!render)
                return;

            System.Drawing.Point center;
            SlimDX.Vector2 centerDrawPos;
            string viewTypeString;
            string viewStyleString;

            // The gizmo center is 35 scaled pixels from the right edge and 60 down from the top.
            center = new System.Drawing.Point(device.Viewport.Width - GetViewportScaledSize(35), GetViewportScaledSize(60));
            centerDrawPos = new SlimDX.Vector2(center.X, center.Y);
            


            viewTypeString = base.viewTypeString;
            viewStyleString = base.viewStyleString;
            if (base.CurrentPresentTarget.Is2DPanZoom)
                viewStyleString += "-2D";

            System.Drawing.Rectangle gridSizeTextRect = new System.Drawing.Rectangle();
            System.Drawing.Rectangle viewTypeTextRect = spriteFontUsed.GetDisplayRect(viewTypeString);
            System.Drawing.Rectangle viewStyleTextRect = spriteFontUsed.GetDisplayRect(viewStyleString);

            // The label boxes are padded by textPixelSize on each side, and the text is later
            // drawn textPixelSize in from each box's left edge.
            viewTypeTextRect.Width += 2 * textPixelSize;
            viewStyleTextRect.Width += 2 * textPixelSize;

            // The labels are right-aligned 20 scaled pixels from the render target's right edge:
            // the style label is rightmost, with the type label 4 pixels to its left.
            // gridSizeTextRect is a default rectangle, so the stored grid size text size is zero.
            // The positions and sizes are stored in fields for use outside this method.
            GridSizeTextPos= new System.Drawing.Point(this.CurrentPresentTarget.renderTarget.Width - gridSizeTextRect.Width- GetViewportScaledSize(20), GetViewportScaledSize(2));
            viewTypeTextPos = new System.Drawing.Point(this.CurrentPresentTarget.renderTarget.Width - viewTypeTextRect.Width - viewStyleTextRect.Width -GetViewportScaledSize(4)-GetViewportScaledSize(20), GetViewportScaledSize(2));
            viewStyleTextPos = new System.Drawing.Point(this.CurrentPresentTarget.renderTarget.Width - viewStyleTextRect.Width-GetViewportScaledSize(20), GetViewportScaledSize(2));

            GridSizeTextSize = gridSizeTextRect.Size;
            viewTypeTextSize = viewTypeTextRect.Size;
            viewStyleTextSize = viewStyleTextRect.Size;

            System.Drawing.Size centerSprite = new System.Drawing.Size(GetViewportScaledSize(64), GetViewportScaledSize(64));


            if (showViewTypeLabels)
            {
                headerSprite.Draw(viewTypeTextPos, viewTypeTextSize);
                headerSprite.Draw(viewStyleTextPos, viewStyleTextSize);
            }


            headerSprite.DrawCircle(new System.Drawing.Point(center.X - centerSprite.Width / 2, center.Y - centerSprite.Height / 2), centerSprite);




            

            // Built once and reused. There are two entries for each axis index 0, 1 and 2, one
            // created with false and one with true.
            if (worldAxisPoints == null)
            {
                worldAxisPoints = new ArrayList();
                worldAxisPoints.Add(new WorldAxisPoint(this, (0), ("X"), false));
                worldAxisPoints.Add(new WorldAxisPoint(this, (0), ("X"), true));
                worldAxisPoints.Add(new WorldAxisPoint(this, (1), ("Y"), false));
                worldAxisPoints.Add(new WorldAxisPoint(this, (1), ("Y"), true));
                worldAxisPoints.Add(new WorldAxisPoint(this, (2), ("Z"), false));
                worldAxisPoints.Add(new WorldAxisPoint(this, (2), ("Z"), true));
            }


            float axisLenMag = (float)GetViewportScaledSize(20);

            // The gizmo frame is the directional view matrix, or identity in a workplane-space
            // world Y-up view. An active world axis modification overrides both with its own
            // matrix.
            Matrix axisMatrix =  PresentTarget.GetDirectionalViewDefinitionMatrix2(this.CurrentPresentTarget);
            if (this.CurrentPresentTarget.IsWorkplaneSpaceWorldYUpView)
                axisMatrix = Matrix.Identity;

            WorldAxisModifyInfo worldAxisModifyInfo = modelDesigner.worldAxisModifyInfo;
            if (worldAxisModifyInfo != null)
                axisMatrix = worldAxisModifyInfo.matrix;

            Matrix viewMatrix = axisMatrix * matView;
            // The cube root of |determinant| is the uniform scale contained in the combined
            // matrix, and dividing it out keeps the gizmo a fixed screen size. Example: a
            // determinant of 8 gives scale 2, so the matrix is first scaled by 1/2.
            float viewMatrixScale = (float)Math.Pow(Math.Abs(viewMatrix.Determinant()), (1.0f / 3.0f));
            viewMatrix = Matrix.Invert(Matrix.Scaling(viewMatrixScale, viewMatrixScale, viewMatrixScale)) * viewMatrix;



            foreach (WorldAxisPoint ap in worldAxisPoints)
                ap.SetPosition(axisLenMag, viewMatrix, centerDrawPos);




            // The list is reordered in place each call by WorldAxisPointSortClass, and the draw
            // loop below follows that order.
            if (worldAxisPoints.Count > 1)
                worldAxisPoints.Sort(new WorldAxisPointSortClass());



            // Marks a non-default directional view frame with WP, or with lowercase wp when the
            // target always uses world space as that frame.
            if (AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix == false)
            {
                string markStr = "WP";
                if (this.CurrentPresentTarget.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime)
                    markStr = "wp";
                spriteFontUsed.DrawText((int)centerDrawPos.X+ GetViewportScaledSize(8), (int)centerDrawPos.Y + GetViewportScaledSize(2), Color.White, markStr);


            }

            // Shows the transform input space next to the gizmo. The saved user transform takes
            // precedence over the workplane.
            if (((AnimationDesignForm)mainForm).transformListControl.UseSavedTransformAsInputSpace)
            {
                spriteFontUsed.DrawText((int)centerDrawPos.X + GetViewportScaledSize(4), (int)centerDrawPos.Y - GetViewportScaledSize(18), Color.White, "User");

            }
            else if (((AnimationDesignForm)mainForm).transformListControl.UseWorkplaneAsInputSpace)
            {
                spriteFontUsed.DrawText((int)centerDrawPos.X + GetViewportScaledSize(8), (int)centerDrawPos.Y - GetViewportScaledSize(18), Color.White, "Wp");

            }

            
            foreach (WorldAxisPoint ap in worldAxisPoints)
            {
                // An axis is emphasized if it matches any of the pivot gizmo's three selected axis
                // indices.
                bool pivotAxisSelected = (ap.axisIndex == modelDesigner.transformManager.pivotGismo.selectedAxisIndex1 ||
                    ap.axisIndex == modelDesigner.transformManager.pivotGismo.selectedAxisIndex2 ||
                    ap.axisIndex == modelDesigner.transformManager.pivotGismo.selectedAxisIndex3);

                // Without a modification in progress, each point's own highlighted flag is
                // combined with the pivot selection. During a modification, the x, y or z selected
                // flags from the modification info are used instead.
                if (worldAxisModifyInfo == null)
                {
                    ap.Draw(ap.highlighted | pivotAxisSelected, this.axisLine, spriteFontUsed, centerDrawPos);
                }
                else
                {
                    bool axisSelected = false;
                    switch (ap.axisIndex)
                    {
                        case 0:
                            axisSelected = worldAxisModifyInfo.xSelected;
                            break;
                        case 1:
                            axisSelected = worldAxisModifyInfo.ySelected;
                            break;
                        case 2:
                            axisSelected = worldAxisModifyInfo.zSelected;
                            break;

                    }

                    ap.Draw(axisSelected || pivotAxisSelected, this.axisLine, spriteFontUsed, centerDrawPos);
                }


                
            }


            // A label turns yellow only when the cursor is over it and this viewport is the
            // selected one. Otherwise the type label is black and the style label is white.
            if (showViewTypeLabels)
            {
                Color textColor1;
                if (isViewTypeTextUnderCusor && IsCurrentPresentTargetSelected)
                {
                    textColor1 = Color.Yellow;
                }
                else
                {
                    textColor1 = Color.Black;
                }
                spriteFontUsed.DrawText(viewTypeTextPos.X + textPixelSize, viewTypeTextPos.Y, textColor1, viewTypeString);


                Color textColor2;
                if (isViewStyleTextUnderCusor && IsCurrentPresentTargetSelected)
                {
                    textColor2 = Color.Yellow;
                }
                else
                {
                    textColor2 = Color.White;
                }
                spriteFontUsed.DrawText(viewStyleTextPos.X + textPixelSize, viewStyleTextPos.Y, textColor2, viewStyleString);
            }

        }

    }

}
