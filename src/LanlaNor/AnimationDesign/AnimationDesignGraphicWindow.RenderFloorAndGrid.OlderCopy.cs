/*
 * Draws the reference grids behind a viewport, picking which grid to draw from the view state, and
 * then draws the axis gizmo and view labels in the viewport's corner. RenderFloorAndGrid chooses
 * the grid. An orthographic view that looks along an axis of the directional view-definition frame
 * gets a screen-filling line grid from one of three helpers. Otherwise the floor grid is drawn,
 * and a workplane grid may follow on top. Whichever grid is drawn last writes its start point,
 * line counts and spacing into the shared window fields and the present target's reference sizes;
 * the visibility flags are set at the end for later use. RenderWorldSpaceAxis draws the labels and
 * a six-point axis gizmo, and stores the label rectangles for hover tests.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

using SlimDX;
using SlimDX.Direct3D9;

using Vector3 = SlimDX.Vector3;
using Vector4 = SlimDX.Vector4;
using Matrix = SlimDX.Matrix;
using Quaternion = SlimDX.Quaternion;
using Plane = SlimDX.Plane;
using BoundingSphere = SlimDX.BoundingSphere;

using LanlaNor;
using My3DUtil = LanlaNor.My3DUtil;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        #region grid rendering
        /// <summary>
        /// Runs once per viewport render. Nothing is drawn when a snapshot keeps scene objects
        /// only; otherwise the reference sizes are cleared and then refilled by whichever grids are
        /// actually drawn.
        /// </summary>
        protected override void RenderFloorAndGrid()
        {
            // This returns before the reset below, so the reference sizes and visibility flags
            // keep whatever the previous call left in them.
            if (renderingScrSnapShot && LanlaNor.AnimationDesign.SnapShotForm.keepSceneObjectsOnly)
                return;
            // Clearing first means a grid kind that is not drawn this frame leaves its reference
            // size null for readers of the present target.
            CurrentPresentTarget.refGridSize = null;
            CurrentPresentTarget.refFloorSize = null;
            CurrentPresentTarget.refWorkplaneSize = null;
            // floorGridRendered means some grid filled the view, either an orthographic grid or
            // the floor. floorGridIsRendered means the floor mesh grid itself was drawn. Both are
            // published as different visibility flags at the end.
            bool floorGridRendered = false;
            bool floorGridIsRendered = false;
            bool workplaneGridIsRendered = false;
            bool workplanePerpendicularToView = false;
            bool orthographicGridRendered = false;
            bool orthographicGridIsRendered = false;
            Vector3 gridStartPt;
            int numGridH, numGridV;
            double gridSpaceH, gridSpaceV;
            //not render grid is Preview In Selected Viewport is set and current window not in edit state
            bool renderGrid = true;
            bool renderWorkplane = true;
            // Either kind of navigation preview hides the grid, but only while the matching menu
            // option is checked; the workplane follows the same rule with its own option.
            if (modelDesigner.mainForm.mnuHideGridOnViewportNavigating.Checked &&
                modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
                renderGrid = false;
            if (PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideGridOnViewportNavigating.Checked)
                renderGrid = false;

            if (modelDesigner.mainForm.mnuHideWorkplaneOnViewportNavigating.Checked &&
                modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
                renderWorkplane = false;
            if (PreviewEnabledInInactiveViewport && modelDesigner.mainForm.mnuHideWorkplaneOnViewportNavigating.Checked)
                renderWorkplane = false;
            // Decides whether the orthographic view counts as axis-aligned. Preset view types
            // count directly. For User and Last views the normalized look direction must have two
            // components below the snap value. For example, with a snap value of 0.05, a direction
            // of (0.01, 0.02, -0.99) passes the first test.
            if (orthographicView)
            {
                if (WindowViewType != AbstractGraphicWindow.ViewType.User && WindowViewType != AbstractGraphicWindow.ViewType.Last)
                    orthographicGridRendered = true;
                else
                {
                    Vector3 gridDir = vEyeLookAtPt - vEyePt;
                    gridDir.Normalize();
                    double snapValue = AbstractGraphicWindow.ViewDirectionSnapValue;
                    if (Math.Abs(gridDir.X) < snapValue && Math.Abs(gridDir.Y) < snapValue)
                        orthographicGridRendered = true;
                    else if (Math.Abs(gridDir.X) < snapValue && Math.Abs(gridDir.Z) < snapValue)
                        orthographicGridRendered = true;
                    else if (Math.Abs(gridDir.Y) < snapValue && Math.Abs(gridDir.Z) < snapValue)
                        orthographicGridRendered = true;
                }
            }
            // The cursor logic gets this flag even when the grid itself is hidden.
            selectedPresentTarget.cursorClerk.inDirectionalOrthographicView = orthographicGridRendered;
            #region orthographic view grid

            /// Orthographic View: Hit test Part: Orthogonal Grid Must Be renederd Before Workplane
            if (renderGrid && showGrid && orthographicView)
            {
                // The current multisample setting is saved here and put back once the orthographic
                // branch ends, so grid lines are drawn without antialiasing.
                bool renderGridLine = (device.GetRenderState(RenderState.MultisampleAntialias) != 0);
                device.SetRenderState(RenderState.MultisampleAntialias, false); //until we implemnt multismple antializing
                //compute the right grid spacing
                int minOrthgraphicGridScrnSpace = (int)(viewPortFontScale * OrthgraphicGridMinScrnInterval + 0.5f);
                bool autoShriking = OrthgraphicGridIntervalAutoShrinkDisabled;
                int numOtGridIter = orthgraphicGridNumIntervals;
                int densityFactor = 10;
                float firstGridSize = orthgraphicGridInterval;

                // For a standard orthographic projection M11 is 2 divided by the view width, so
                // inverting it gives the visible width in world units. Height follows from the
                // viewport aspect ratio. A snapshot uses a square view.
                double viewWidth = 2f / CurrentPresentTarget.matProjOriginal.M11;
                double viewHeight = viewWidth * device.Viewport.Height / device.Viewport.Width;
                if (renderingScrSnapShot)
                    viewHeight = viewWidth;

                // Despite its name, this is how many minimum-size cells fit across the viewport.
                // Dividing the world width by it gives the world size of one minimum cell. For
                // example, 800 pixels with a 20-pixel minimum gives 40 cells, and a 100-unit wide
                // view then needs spacing of at least 2.5.
                double pixelsPerUnit = (double)(device.Viewport.Width) / (double)(minOrthgraphicGridScrnSpace);

                //now, we need to figure out how many unit squares is required to fill each single pixel.
                double actualGridSpacing = viewWidth / pixelsPerUnit;
                double gridWidthWD = 0.0;

                // Both branches pick a spacing of firstGridSize times a power of ten that is at
                // least the needed spacing. With a first size of 1 and a need of 2.5, both give
                // 10. The loop never goes below the first size. The logarithm branch can go below
                // it: a need of 0.03 gives ceil(log10 0.03) = -1, so the spacing is 0.1.
                if (autoShriking)
                {
                    gridWidthWD = firstGridSize;
                    int i = 0;
                    while (gridWidthWD < actualGridSpacing)
                    {
                        i++;
                        gridWidthWD *= densityFactor;
                    }
                }
                else
                {
                    double pow = Math.Log(actualGridSpacing / firstGridSize, densityFactor);
                    pow = Math.Ceiling(pow);
                    gridWidthWD = firstGridSize * Math.Pow(densityFactor, pow);
                }

                // The diagonal is used for both extents so the grid still covers the viewport
                // however the lines lie on screen. A view of 100 by 75 becomes 125 by 125.
                double maxViewSize = Math.Sqrt(viewWidth * viewWidth + viewHeight * viewHeight);
                viewWidth = maxViewSize;
                viewHeight = maxViewSize;

                // Segment counts are rounded up so the lines span the whole square. For example,
                // 125 divided by 10 gives 13 segments, which means 14 lines.
                int numGridSegsH = (int)(Math.Ceiling(viewWidth / gridWidthWD) + 0.5f);
                int numGridSegsV = (int)(Math.Ceiling(viewHeight / gridWidthWD) + 0.5f);
                /* Get the orientation of the LookAt vector (relative to the view
                 * definition matrix) to determine which plane to render.
                 */
                Vector3 gridDir = vEyeLookAtPt - vEyePt;
                // The look direction is taken into the view-definition frame, so the plane is
                // chosen relative to that frame. A view along Z draws the XY plane, a view along Y
                // draws XZ, and a view along X draws ZY.
                gridDir = Vector3.TransformNormal(gridDir, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
                gridDir.Normalize();
                double snapValue = AbstractGraphicWindow.ViewDirectionSnapValue;
                if (Math.Abs(gridDir.X) < snapValue && Math.Abs(gridDir.Y) < snapValue)
                {
                    RenderGridFrontBack(numOtGridIter, viewWidth, viewHeight, gridWidthWD, numGridSegsH, numGridSegsV);
                    floorGridRendered = true;
                    CurrentPresentTarget.refGridSize = new ReferenceSizeF((float)gridWidthWD, (float)gridWidthWD);
                    orthographicGridIsRendered = true;
                }
                else if (Math.Abs(gridDir.X) < snapValue && Math.Abs(gridDir.Z) < snapValue)
                {
                    RenderGridTopBottom(numOtGridIter, viewWidth, viewHeight, gridWidthWD, numGridSegsH, numGridSegsV);
                    floorGridRendered = true;
                    CurrentPresentTarget.refGridSize = new ReferenceSizeF((float)gridWidthWD, (float)gridWidthWD);
                    orthographicGridIsRendered = true;
                }
                else if (Math.Abs(gridDir.Y) < snapValue && Math.Abs(gridDir.Z) < snapValue)
                {
                    RenderGridRightLeft(numOtGridIter, viewWidth, viewHeight, gridWidthWD, numGridSegsH, numGridSegsV);
                    floorGridRendered = true;
                    CurrentPresentTarget.refGridSize = new ReferenceSizeF((float)gridWidthWD, (float)gridWidthWD);
                    orthographicGridIsRendered = true;
                }
                else
                {
                    // In an oblique orthographic view, the floor is drawn only if it is visible.
                    // Axis space is reserved unless the workplane was perpendicular to the view;
                    // that value is the field written at the end of the previous call, because the
                    // local flag has not been computed yet.
                    if (floor.Visible)
                    {
                        floor.leaveSpaceForAxisRendering = canRenderGridAxis && !this.workplanePerpendicularToView;
                        floor.renderToBack = RenderGridBehindObjects;
                        // The out values describe the floor grid actually drawn. They are copied
                        // into the window fields so that cursor snapping and the grid-size label
                        // use the same spacing.
                        floor.Render(!IsPlayingAnimation, out gridStartPt, out numGridH, out numGridV, out gridSpaceH, out gridSpaceV);
                        floor.leaveSpaceForAxisRendering = false;
                        floor.renderToBack = false;
                        CurrentPresentTarget.refFloorSize = new ReferenceSizeF((float)gridSpaceH, (float)gridSpaceV);
                        this.gridStartPt = gridStartPt;
                        this.numGridH = numGridH;
                        this.numGridV = numGridV;
                        this.gridSpaceH = gridSpaceH;
                        this.gridSpaceV = gridSpaceV;
                        floorGridRendered = true;
                        floorGridIsRendered = true;
                        CurrentPresentTarget.refFloorSize = new ReferenceSizeF((float)gridSpaceH, (float)gridSpaceV);
                    }
                }
                // Puts back the antialiasing state saved before the orthographic grid.
                device.SetRenderState(RenderState.MultisampleAntialias, renderGridLine);
            }
            #endregion

            #region floor axes

            /// Non Orthographic View -> render grid on Floor
            if (renderGrid && showGrid && !floorGridRendered)
            {
                floor.leaveSpaceForAxisRendering = canRenderGridAxis;
                floor.renderToBack = RenderGridBehindObjects;
                floor.Render(!IsPlayingAnimation, out gridStartPt, out numGridH, out numGridV, out gridSpaceH, out gridSpaceV);
                floor.leaveSpaceForAxisRendering = false;
                floor.renderToBack = false;

                CurrentPresentTarget.refFloorSize = new ReferenceSizeF((float)gridSpaceH, (float)gridSpaceV);
                // The workplane block runs later, so this flag is still false here and the floor
                // values are always stored. A workplane drawn below overwrites them.
                if (!workplaneGridIsRendered)
                {
                    this.gridStartPt = gridStartPt;
                    this.numGridH = numGridH;
                    this.numGridV = numGridV;
                    this.gridSpaceH = gridSpaceH;
                    this.gridSpaceV = gridSpaceV;
                }
                floorGridRendered = true;
                floorGridIsRendered = true;
            }

            #endregion

            #region workplane

            /* User defined grid (Workplane).
             */
            if (renderWorkplane && workPlane.visible)
            {
                // The workplane is drawn in the selected viewport, or in every viewport when it is
                // locked. It is never drawn over an orthographic screen grid.
                if (IsCurrentPresentTargetSelected || workPlane.locked)
                {
                    if (!orthographicGridIsRendered)
                    {
                        // With SlimDX row vectors, the scale is applied in the workplane's local
                        // space before its placement matrix.
                        Matrix drawingPlaneMatrix = Matrix.Scaling(workPlane.vScale) * workPlane.matrix;
                        if (workPlane.locked)
                        {
                            // The plane is turned to face the viewer only in these cases: a preset
                            // orthographic view with no workplane operation active, and either a
                            // custom view-definition frame or a workplane aligned to one of the
                            // world planes.
                            if (!AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix ||
                                (AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix &&
                                (modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldXY.value ||
                                modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldYZ.value ||
                                modelDesigner.sceneMiscInfo.isWorkplaneAlingedToWorldZX.value)))
                                if (orthographicView && viewType != AbstractGraphicWindow.ViewType.User && !modelDesigner.IsWorkplaneOpOn)
                                {
                                    Vector3 viewDir = vEyeLookAtPt - vEyePt;
                                    // The look direction is moved into workplane space. The grid
                                    // is sized from the workplane's X and Z scale, so a view along
                                    // local Y already faces it. Views along Z or X need a 90
                                    // degree turn about X or Z first.
                                    viewDir = Vector3.TransformNormal(viewDir, Matrix.Invert(workPlane.matrix));
                                    viewDir.Normalize();
                                    double snapValue = AbstractGraphicWindow.ViewDirectionSnapValue;
                                    if (Math.Abs(viewDir.X) < snapValue && Math.Abs(viewDir.Y) < snapValue)
                                    {
                                        workplanePerpendicularToView = true;
                                        drawingPlaneMatrix = Matrix.Scaling(workPlane.vScale) * Matrix.RotationX(Geometry.DegreeToRadian(90)) * workPlane.matrix;
                                    }
                                    else if (Math.Abs(viewDir.X) < snapValue && Math.Abs(viewDir.Z) < snapValue)
                                    {
                                        workplanePerpendicularToView = true;
                                    }
                                    else if (Math.Abs(viewDir.Y) < snapValue && Math.Abs(viewDir.Z) < snapValue)
                                    {
                                        workplanePerpendicularToView = true;
                                        drawingPlaneMatrix = Matrix.Scaling(workPlane.vScale) * Matrix.RotationZ(Geometry.DegreeToRadian(90)) * workPlane.matrix;
                                    }
                                }
                        }
                        workplaneFloor.renderToBack = RenderGridBehindObjects;
                        // RenderWorkPlane draws with the fixed workplane alpha and returns the
                        // grid layout through the same out parameters as the floor.
                        workplaneFloor.RenderWorkPlane(LanlaNor.AnimationDesign.Floor.WorkplaneGridAlpha,
                            drawingPlaneMatrix, false, out gridStartPt, out numGridH, out numGridV, out gridSpaceH, out gridSpaceV);
                        workplaneFloor.renderToBack = false;
                        // The window field holds the whole mesh extent. The present target instead
                        // gets one cell's size, scaled by the workplane's X and Z scale.
                        refWorkplaneSize = new ReferenceSizeF(workplaneFloor.scale * workplaneFloor.meshSize.Width,
                            workplaneFloor.scale * workplaneFloor.meshSize.Height);
                        CurrentPresentTarget.refWorkplaneSize = new ReferenceSizeF(workPlane.vScale.X*(float)gridSpaceH, workPlane.vScale.Z*(float)gridSpaceV);
                        this.gridStartPt = gridStartPt;
                        this.numGridH = numGridH;
                        this.numGridV = numGridV;
                        this.gridSpaceH = gridSpaceH;
                        this.gridSpaceV = gridSpaceV;
                        workplaneGridIsRendered = true;
                        // Only the selected viewport publishes the matrix it drew with, because
                        // that viewport is the one that gets edited.
                        if (IsCurrentPresentTargetSelected)
                            workplanePresentMatrix = drawingPlaneMatrix;
                    }
                }
            }

            #endregion
            // These flags are set from this frame's results, so anything that reads them later
            // sees which grids are actually on screen.
            gridVisible = floorGridRendered;
            floorGridVisible = floorGridIsRendered;
            workplaneGridVisible = workplaneGridIsRendered;
            // Stored so the next call can decide whether the floor should leave space for its
            // axes.
            this.workplanePerpendicularToView = workplanePerpendicularToView;
            //this will provide information for updating
            orthographicGridVisible = orthographicGridIsRendered;
        }

        /// <summary>
        /// Draws the XY plane of the view-definition frame as lines centred on the eye. Every
        /// numIntervals-th line gets the group colour, and the line through zero gets the axis
        /// colour. The layout is also written into the window's grid fields.
        /// </summary>
        private void RenderGridFrontBack(int numIntervals, double viewWidth, double viewHeight, double gridWidthWD, int numGridSegsH, int numGridSegsV)
        {
            // Standard source-alpha blending, so grid colours with alpha show the scene through
            // them. It is switched off again after End.
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            line_WD1.Begin();

            //compute the position of horiozntal and vertical lines
            Vector3 eyePtTransformed = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
            Vector3 eyeLookAtPtTransformed = Vector3.TransformCoordinate(vEyeLookAtPt, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
            double left = eyePtTransformed.X - viewWidth / 2;
            double right = eyePtTransformed.X + viewWidth / 2;
            double bottom = eyePtTransformed.Y - viewHeight / 2;
            double top = eyePtTransformed.Y + viewHeight / 2;
            // Divides by the spacing and rounds to the nearest whole index, with halves rounded
            // away from zero. A left edge of -37 with spacing 10 gives -3.7 - 0.5 = -4.2,
            // truncated to -4, so the first line is at -40.
            int startGridH = (int)((left / gridWidthWD) + Math.Sign(left) * 0.5);
            int startGridV = (int)((bottom / gridWidthWD) + Math.Sign(bottom) * 0.5);
            double gridLeft = startGridH * gridWidthWD;
            double gridBottom = startGridV * gridWidthWD;
            // These fields overwrite whatever the floor stored, so snapping follows the
            // orthographic grid.
            gridStartPt = new Vector3((float)gridLeft, (float)gridBottom, 0);
            numGridH = numGridSegsH; numGridV = numGridSegsV;
            gridSpaceH = gridWidthWD; gridSpaceV = gridWidthWD;

            //draw the lines
            Vector3 viewDir = My3DUtil.NormalizeVector3(eyeLookAtPtTransformed - eyePtTransformed);
            // The lines sit 90 percent of the far-plane distance along the view direction. Z is
            // used because this view looks along Z, and this keeps the lines inside the far clip
            // plane.
            float lineDepth = (eyePtTransformed + 0.9f * viewDir * farViewPlanePos).Z;
            int curInterval = startGridH;
            // There are numGridSegsH + 1 lines, so every segment has a line on both sides.
            // numIntervals must not be zero, or the modulo throws a DivideByZeroException. In C#,
            // -10 % 10 is 0, so negative indices get the group colour too.
            for (int i = 0; i < (numGridSegsH + 1); i++)
            {
                float curX = (float)(gridLeft + (i * gridWidthWD));
                Vector3 pt1 = new Vector3(curX, (float)bottom, lineDepth);
                Vector3 pt2 = new Vector3(curX, (float)top, lineDepth);
                Vector3[] pts = new Vector3[2] { pt1, pt2 };
                int clr;
                if (curInterval % numIntervals == 0)
                {
                    if (curInterval == 0)
                        clr = colAxis;
                    else
                        clr = colGroup;
                }
                else
                    clr = colNormal;
                // Points are given in the view-definition frame, so that frame's matrix is applied
                // before view and projection.
                line_WD1.DrawTransformed(pts, CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(clr));
                curInterval++;
            }
            //Draw the vertical points
            int curInterval2 = startGridV;
            // The second loop draws lines of constant Y across the same width, walking up from
            // gridBottom.
            for (int i = 0; i < (numGridSegsV + 1); i++)
            {
                float curY = (float)(gridBottom + (i * gridWidthWD));
                Vector3 pt1 = new Vector3((float)left, curY, lineDepth);
                Vector3 pt2 = new Vector3((float)right, curY, lineDepth);
                Vector3[] pts = new Vector3[2] { pt1, pt2 };
                int clr;
                if (curInterval2 % numIntervals == 0)
                    if (curInterval2 == 0)
                        clr = colAxis;
                    else
                        clr = colGroup;
                else
                    clr = colNormal;
                line_WD1.DrawTransformed(pts, CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(clr));
                curInterval2++;
            }
            line_WD1.End();
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }
        /// <summary>
        /// Same as the front/back grid, but in the XZ plane of the view-definition frame. Z is the
        /// vertical grid axis and Y holds the depth.
        /// </summary>
        private void RenderGridTopBottom(int numIntervals, double viewWidth, double viewHeight, double gridWidthWD, int numGridSegsH, int numGridSegsV)
        {
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            line_WD1.Begin();

            //compute the position of horiozntal and vertical lines
            Vector3 eyePtTransformed = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
            Vector3 eyeLookAtPtTransformed = Vector3.TransformCoordinate(vEyeLookAtPt, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
            double left = eyePtTransformed.X - viewWidth / 2;
            double right = eyePtTransformed.X + viewWidth / 2;
            // This view looks along Y, so the second in-plane axis is the eye's Z coordinate.
            double bottom = eyePtTransformed.Z - viewHeight / 2;
            double top = eyePtTransformed.Z + viewHeight / 2;
            int startGridH = (int)((left / gridWidthWD) + Math.Sign(left) * 0.5);
            int startGridV = (int)((bottom / gridWidthWD) + Math.Sign(bottom) * 0.5);
            double gridLeft = startGridH * gridWidthWD;
            double gridBottom = startGridV * gridWidthWD;
            // The start point puts the grid origin on Y = 0, so grid positions are read as X and
            // Z.
            gridStartPt = new Vector3((float)gridLeft, 0, (float)gridBottom); 
            numGridH = numGridSegsH; numGridV = numGridSegsV;
            gridSpaceH = gridWidthWD; gridSpaceV = gridWidthWD;

            //draw the lines
            Vector3 viewDir = My3DUtil.NormalizeVector3(eyeLookAtPtTransformed - eyePtTransformed);
            // The depth is taken on Y because the view runs along Y in this frame.
            float lineDepth = (eyePtTransformed + 0.9f * viewDir * farViewPlanePos).Y;
            int curInterval = startGridH;
            for (int i = 0; i < (numGridSegsH + 1); i++)
            {
                float curX = (float)(gridLeft + (i * gridWidthWD));
                Vector3 pt1 = new Vector3(curX, lineDepth, (float)bottom);
                Vector3 pt2 = new Vector3(curX, lineDepth, (float)top);
                Vector3[] pts = new Vector3[2] { pt1, pt2 };
                int clr;
                if (curInterval % numIntervals == 0)
                {
                    if (curInterval == 0)
                        clr = colAxis;
                    else
                        clr = colGroup;
                }
                else
                    clr = colNormal;
                line_WD1.DrawTransformed(pts, CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(clr));
                curInterval++;
            }
            //Draw the vertical points
            int curInterval2 = startGridV;
            // curY here is a Z coordinate, because this loop draws lines of constant Z.
            for (int i = 0; i < (numGridSegsV + 1); i++)
            {
                float curY = (float)(gridBottom + (i * gridWidthWD));
                Vector3 pt1 = new Vector3((float)left, lineDepth, curY);
                Vector3 pt2 = new Vector3((float)right, lineDepth, curY);
                Vector3[] pts = new Vector3[2] { pt1, pt2 };
                int clr;
                if (curInterval2 % numIntervals == 0)
                    if (curInterval2 == 0)
                        clr = colAxis;
                    else
                        clr = colGroup;
                else
                    clr = colNormal;
                line_WD1.DrawTransformed(pts, CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(clr));
                curInterval2++;
            }
            line_WD1.End();
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }
        /// <summary>
        /// Same as the front/back grid, but in the ZY plane. Z is the horizontal grid axis and the
        /// depth is on X.
        /// </summary>
        private void RenderGridRightLeft(int numIntervals, double viewWidth, double viewHeight, double gridWidthWD, int numGridSegsH, int numGridSegsV)
        {
            device.SetRenderState(RenderState.AlphaBlendEnable, true);
            device.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            device.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            line_WD1.Begin();

            //compute the position of horiozntal and vertical lines
            Vector3 eyePtTransformed = Vector3.TransformCoordinate(vEyePt, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
            Vector3 eyeLookAtPtTransformed = Vector3.TransformCoordinate(vEyeLookAtPt, Matrix.Invert(CurrentPresentTarget.directionalViewDefinitionMatrix));
            // This view looks along X, so the horizontal extent comes from the eye's Z coordinate.
            double left = eyePtTransformed.Z - viewWidth / 2;
            double right = eyePtTransformed.Z + viewWidth / 2;
            double bottom = eyePtTransformed.Y - viewHeight / 2;
            double top = eyePtTransformed.Y + viewHeight / 2;
            int startGridH = (int)((left / gridWidthWD) + Math.Sign(left) * 0.5);
            int startGridV = (int)((bottom / gridWidthWD) + Math.Sign(bottom) * 0.5);
            double gridLeft = startGridH * gridWidthWD;
            double gridBottom = startGridV * gridWidthWD;
            // The start point holds the vertical value in Y and the horizontal value in Z, with X
            // set to 0.
            gridStartPt = new Vector3(0, (float)gridBottom, (float)gridLeft); 
            numGridH = numGridSegsH; numGridV = numGridSegsV;
            gridSpaceH = gridWidthWD; gridSpaceV = gridWidthWD;

            //draw the lines
            Vector3 viewDir = My3DUtil.NormalizeVector3(eyeLookAtPtTransformed - eyePtTransformed);
            // The depth is taken on X because the view runs along X in this frame.
            float lineDepth = (eyePtTransformed + 0.9f * viewDir * farViewPlanePos).X;
            int curInterval = startGridH;
            for (int i = 0; i < (numGridSegsH + 1); i++)
            {
                float curZ = (float)(gridLeft + (i * gridWidthWD));
                Vector3 pt1 = new Vector3(lineDepth, (float)bottom, curZ);
                Vector3 pt2 = new Vector3(lineDepth, (float)top, curZ);
                Vector3[] pts = new Vector3[2] { pt1, pt2 };
                int clr;
                if (curInterval % numIntervals == 0)
                {
                    if (curInterval == 0)
                        clr = colAxis;
                    else
                        clr = colGroup;
                }
                else
                    clr = colNormal;
                line_WD1.DrawTransformed(pts, CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(clr));
                curInterval++;
            }
            //Draw the vertical points
            int curInterval2 = startGridV;
            for (int i = 0; i < (numGridSegsV + 1); i++)
            {
                float curY = (float)(gridBottom + (i * gridWidthWD));
                Vector3 pt1 = new Vector3(lineDepth, curY, (float)left);
                Vector3 pt2 = new Vector3(lineDepth, curY, (float)right);
                Vector3[] pts = new Vector3[2] { pt1, pt2 };
                int clr;
                if (curInterval2 % numIntervals == 0)
                    if (curInterval2 == 0)
                        clr = colAxis;
                    else
                        clr = colGroup;
                else
                    clr = colNormal;
                line_WD1.DrawTransformed(pts, CurrentPresentTarget.directionalViewDefinitionMatrix * matView * matProj, new Color4(clr));
                curInterval2++;
            }
            line_WD1.End();
            device.SetRenderState(RenderState.AlphaBlendEnable, false);
        }
        #endregion

        #region axis rendering
        /// <summary>
        /// The gizmo uses the second line object, so its lines are drawn separately from the grid's
        /// line_WD1.
        /// </summary>
        Line axisLine
        {
            get
            {
                return line_WD2;
            }
        }
        /// <summary>
        /// Draws the corner gizmo and the view-type and view-style labels, and records where the
        /// labels are for hover highlighting. When labels are hidden during navigation, the whole
        /// gizmo is skipped, not only its text.
        /// </summary>
        private void RenderWorldSpaceAxis(SpriteFont spriteFontUsed)
        {
            if (InRenderSizeChanging)
                return;
            int iconSpace = GetViewportScaledSize(4);
            bool renderTextLabel = ViewportVewTypeLablesVisible;
            bool renderText = true;
            if (((AnimationDesignForm)modelDesigner.mainForm).
                mnuHideViewTypeLabelsOnViewportNavigating.Checked &&
                modelDesigner.graphicWindow.PreviewInSelectedViewportEnabled)
                renderText = false;
            if (modelDesigner.graphicWindow.PreviewEnabledInInactiveViewport &&
                ((AnimationDesignForm)modelDesigner.mainForm).
                mnuHideViewTypeLabelsOnViewportNavigating.Checked)
                renderText = false;
            if (!renderText)
                return;
            /* put in the top right corner */
            Point offset = new Point(device.Viewport.Width - GetViewportScaledSize(35), GetViewportScaledSize(60));
            /*
             * Move the center point of all axis to the top right corner
             */
            Vector2 center = new Vector2((float)offset.X, (float)offset.Y);

            string gridSizeStr = "Grid Size : " + My3DUtil.ConvertFloatValueToUnitString((float)(gridSpaceH), 4);
            string viewTypeString = this.viewTypeString;
            string viewStyleString = this.viewStyleString;
            // The suffix makes the style label show when the target is in 2D pan-zoom mode.
            if (CurrentPresentTarget.Is2DPanZoom)
                viewStyleString += "-2D";
            //Measure the view text
            Rectangle gridSizeRect = Rectangle.Empty;
            Rectangle viewTypeRect = spriteFontUsed.GetDisplayRect(viewTypeString);
            Rectangle viewStyleRect = spriteFontUsed.GetDisplayRect(viewStyleString);
            //Thin buffer
            viewTypeRect.Width += 2 * iconSpace;
            viewStyleRect.Width += 2 * iconSpace;
            //Explicitly choose the top right corner.
            GridSizeTextPos = new Point(CurrentPresentTarget.renderTarget.Width - gridSizeRect.Width - GetViewportScaledSize(20),
                GetViewportScaledSize(2));
            // The labels are right-aligned in a row. The style box ends 20 scaled pixels from the
            // right edge, and the type box sits 4 pixels to its left. For example, with a width of
            // 800, style 60 and type 80 at scale 1, the style box starts at 720 and the type box
            // at 636.
            viewTypeTextPos = new Point(CurrentPresentTarget.renderTarget.Width - viewTypeRect.Width - viewStyleRect.Width -
                GetViewportScaledSize(4) - GetViewportScaledSize(20),
                GetViewportScaledSize(2));
            viewStyleTextPos = new Point(CurrentPresentTarget.renderTarget.Width - viewStyleRect.Width - GetViewportScaledSize(20),
                GetViewportScaledSize(2));
            //Store text data for mouse over text highlighting
            GridSizeTextSize = gridSizeRect.Size;
            viewTypeTextSize = viewTypeRect.Size;
            viewStyleTextSize = viewStyleRect.Size;
            //Position the text
            if (renderTextLabel)
            {
                headerSprite.Draw(viewTypeTextPos, viewTypeTextSize);
                headerSprite.Draw(viewStyleTextPos, viewStyleTextSize);
            }
            //Update the backsplash icon size/position
            Size buttonSize = new Size(GetViewportScaledSize(64), GetViewportScaledSize(64));
            
            // A 64-pixel backdrop circle is centred on the gizmo centre.
            headerSprite.DrawCircle(new Point(offset.X - buttonSize.Width / 2, offset.Y - buttonSize.Height / 2), buttonSize);
            //Create a back-to-front rendering sorted list for the world axes (need to determine which axis is closest)
            if (worldAxisPoints == null)
            {
                worldAxisPoints = new ArrayList();
                worldAxisPoints.Add(new WorldAxisPoint(this, 0, "X", false));
                worldAxisPoints.Add(new WorldAxisPoint(this, 0, "X", true));
                worldAxisPoints.Add(new WorldAxisPoint(this, 1, "Y", false));
                worldAxisPoints.Add(new WorldAxisPoint(this, 1, "Y", true));
                worldAxisPoints.Add(new WorldAxisPoint(this, 2, "Z", false));
                worldAxisPoints.Add(new WorldAxisPoint(this, 2, "Z", true));
            }
            float ptDist = GetViewportScaledSize(20);
            // Starts from the view-definition frame. A workplane-space Y-up view uses the world
            // frame instead, and an active world-axis modification replaces both with its own
            // matrix.
            Matrix viewMatrix = PresentTarget.GetDirectionalViewDefinitionMatrix2(CurrentPresentTarget);
            if (CurrentPresentTarget.IsWorkplaneSpaceWorldYUpView)
            {
                viewMatrix = Matrix.Identity;
            }
            WorldAxisModifyInfo worldAxisModifyRefreshInfo = modelDesigner.worldAxisModifyInfo;
            if (worldAxisModifyRefreshInfo != null)
                viewMatrix = worldAxisModifyRefreshInfo.matrix;
            Matrix worldMatrix = viewMatrix * matView;
            // The cube root of the absolute determinant is the average scale of the matrix.
            // Dividing it out keeps the gizmo arms at ptDist pixels at any zoom. A determinant of
            // 8 gives a scale of 2.
            float deter = worldMatrix.Determinant();
            float unifiedScale = (float)Math.Pow(Math.Abs(deter), 0.3333333333333333) * 1.0f;
            worldMatrix = Matrix.Invert(Matrix.Scaling(unifiedScale, unifiedScale, unifiedScale)) * worldMatrix;
            // Each point is positioned ptDist from the centre along its rotated axis before
            // sorting.
            foreach (WorldAxisPoint pt in worldAxisPoints)
            {
                pt.SetPosition(ptDist, worldMatrix, center);
            }
            //Sort by depth
            if (worldAxisPoints.Count > 1)
                worldAxisPoints.Sort(new WorldAxisPointSortClass());
            //Render back-to-front
            if (!AbstractGraphicWindow.PresentTarget.IsDefaultDirectionalViewDefinitionMatrix)
            {
                string viewDefDes = "WP";
                if (CurrentPresentTarget.useWorldSpaceAsDirectionalViewDefinitionMatrixAllTime)
                    viewDefDes = "wp";
                spriteFontUsed.DrawText((int)center.X + GetViewportScaledSize(8), (int)center.Y + GetViewportScaledSize(2), System.Drawing.Color.White, viewDefDes);
            }
            // The input-space tag goes above the gizmo. The saved-transform tag takes priority
            // over the workplane tag.
            if (((AnimationDesignForm)mainForm).transformListControl.UseSavedTransformAsInputSpace)
            {
                spriteFontUsed.DrawText((int)center.X + GetViewportScaledSize(4), (int)center.Y - GetViewportScaledSize(18), System.Drawing.Color.White, "User");
            }
            else
            {
                if (((AnimationDesignForm)mainForm).transformListControl.UseWorkplaneAsInputSpace)
                {
                    spriteFontUsed.DrawText((int)center.X + GetViewportScaledSize(8), (int)center.Y - GetViewportScaledSize(18), System.Drawing.Color.White, "Wp");
                }
            }
            foreach (WorldAxisPoint pt in worldAxisPoints)
            {
                // An axis counts as selected when it matches any of the pivot gizmo's three
                // selected indices. Hover highlighting also lights it up when no modification is
                // active.
                bool selected = ((pt.axisIndex == modelDesigner.transformManager.pivotGismo.selectedAxisIndex1) ||
                      (pt.axisIndex == modelDesigner.transformManager.pivotGismo.selectedAxisIndex2) ||
                      (pt.axisIndex == modelDesigner.transformManager.pivotGismo.selectedAxisIndex3));
                if (worldAxisModifyRefreshInfo == null)
                {
                    pt.Draw(pt.highlighted ? true : selected, axisLine, spriteFontUsed, center);
                }
                else
                {
                    // While the world axes are being modified, that info's per-axis flags are used
                    // instead of the hover highlight.
                    bool isSelected = false;
                    switch (pt.axisIndex)
                    {
                        case 0:
                            {
                                isSelected = worldAxisModifyRefreshInfo.xSelected;
                                break;
                            }
                        case 1:
                            {
                                isSelected = worldAxisModifyRefreshInfo.ySelected;
                                break;
                            }
                        case 2:
                            {
                                isSelected = worldAxisModifyRefreshInfo.zSelected;
                                break;
                            }
                    }
                    pt.Draw(isSelected ? true : selected, axisLine, spriteFontUsed, center);
                }
            }

            //Overlay the text over the top of the sprites
            //Tell them what direction, perspective they're looking in
            //If the text is highlighted, display differently
            if (renderTextLabel)
            {
                Color clr;
                // A label turns yellow only when the mouse is over it in the selected viewport.
                // Otherwise the type text is black and the style text is white.
                if (isViewTypeTextUnderCusor && IsCurrentPresentTargetSelected)
                    clr = System.Drawing.Color.Yellow;
                else
                    clr = System.Drawing.Color.Black;
                spriteFontUsed.DrawText(viewTypeTextPos.X + iconSpace, viewTypeTextPos.Y, clr, viewTypeString);
                if (isViewStyleTextUnderCusor && IsCurrentPresentTargetSelected)
                    clr = System.Drawing.Color.Yellow;
                else
                    clr = System.Drawing.Color.White;
                spriteFontUsed.DrawText(viewStyleTextPos.X + iconSpace, viewStyleTextPos.Y, clr, viewStyleString);    
            }
 
        }
        #endregion
    }
}
