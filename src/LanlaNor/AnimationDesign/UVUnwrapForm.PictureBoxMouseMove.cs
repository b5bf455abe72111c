/*
 * Handles mouse input for the UV editing view. Form-level mouse events either go to the radial
 * menu while it is active, or are divided by monitorScale and passed on to the pictureBox1
 * handlers. pictureBox1_MouseMove does most of the work. With no button held it finds what is
 * under the cursor and picks a cursor. With a button held it pans, zooms, paints with a brush, or
 * moves, rotates or scales the selection, and the left-drag branch picks its action from the
 * cursor chosen on hover. mouseX/mouseY, mouseDownX/mouseDownY, accumulatedScale and rotatedAngle
 * carry state between events. The file also has helpers that set relax display rates, and virtual
 * item operations whose base versions do nothing or return defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using LanlaNor;


namespace LanlaNor.AnimationDesign
{
    public partial class UVUnwrapForm : FrontOperationForm
    {


        #region mouse operations for picture box

        #region mouse operations controled by pictureBox1

        /// <summary>
        /// When called through UVUnwrapForm_MouseMove, the coordinates have already been divided by
        /// monitorScale. Nothing happens once exited is set.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            if (exited)
            {
                return;
            }
            // While a UDIM tile is captured and a button other than right is held, only the middle
            // button acts. The first such move creates the island drag state and later moves drag
            // the islands. A captured left drag is swallowed by the return.
            if (tileCaptured && e.Button != MouseButtons.Right && e.Button != MouseButtons.None)
            {
                if (e.Button == MouseButtons.Middle)
                {
                    if (this.islandDragMoveInfo == null)
                    {
                        CreateIslandDrag(e);
                    }
                    else
                    {
                        if (this.islandDragMoveInfo != null)
                        {
                            DragMoveIslands(e);
                        }
                    }
                }
                return;
            }


            // Both thresholds scale with GUIScale and round to the nearest pixel. At GUIScale 1.5,
            // checkMinDistance is (int)(6 + 0.5) = 6 and freezeCheckDistance is (int)(12 + 0.5) =
            // 12.
            int checkMinDistance = (int)(My3DUtil.GUIScale * 4f + 0.5f);
            int freezeCheckDistance = (int)(My3DUtil.GUIScale * 8f + 0.5f);

            // Once every button is up, the press flags are cleared so that they do not survive
            // past a release.
            if (e.Button == MouseButtons.None)
            {
                leftMoustBtnDown = rightMouseBtnDown = false;
            }

            // mouseIniMoved latches true once the screen cursor has moved more than 8 * GUIScale
            // pixels on either axis from cursorPosOnLoad. This handler never sets it back to
            // false.
            if (!mouseIniMoved)
            {
                if (Math.Abs(Cursor.Position.X - cursorPosOnLoad.X) > My3DUtil.GUIScale * 8f
                    || Math.Abs(Cursor.Position.Y - cursorPosOnLoad.Y) > My3DUtil.GUIScale * 8f)
                {
                    mouseIniMoved = true;
                }
            }

            if (edgeDetectFreezePt != null)
            {
                int freezeDx = freezeCheckDistance;
                int freezeDy = freezeCheckDistance;
                if (Math.Abs(Cursor.Position.X - edgeDetectFreezePt.X) > freezeDx || Math.Abs(Cursor.Position.Y - edgeDetectFreezePt.Y) > freezeDy)
                {
                    edgeDetectFreezePt = null;
                }
            }

            // The tile hit is recomputed only when the UDIM grid is shown, no vertex or edge click
            // is pending and no button is held. Otherwise calcTileCapture stays false, so a
            // right-button move that gets this far clears tileCaptured.
            bool calcTileCapture = false;
            Point oldTilePt = tilePt;


            if (showUdimGrid && previousClickedUVEdge == null && previousClickedUVVertex == null
                && e.Button == MouseButtons.None  )              
            {
                    ComputeTilePoint(e, ref calcTileCapture);
            }

            // A full render happens only when the capture state or the tile under the cursor
            // changes, not on every move.
            if (tileCaptured != calcTileCapture || oldTilePt != tilePt)
            {
                tileCaptured = calcTileCapture;
                FullRender();
            }


            // While a tile is under the cursor, hover detection and dragging are skipped entirely.
            if (tileCaptured)
            {
                Cursor = normalCursor;
                return;
            }
            else if(freeFormManipulator.cursorOverFreeFormControl && (e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                bool changed = false; 
                if (refLastCursorPt != null)
                {
                    Rectangle viewClientBnds = new Rectangle(cursorResetSize, cursorResetSize, ctrlUVWindow.ClientSize.Width - 2 * cursorResetSize,
                                                                ctrlUVWindow.ClientSize.Height - 2 * cursorResetSize);

                    if (!viewClientBnds.Contains(e.X,e.Y))
                    {
                        Point newMousePos = new Point(refLastCursorPt.X, refLastCursorPt.Y);
                        Rectangle validCursorPosBndsCheck = new Rectangle(2, 2, ctrlUVWindow.ClientSize.Width - checkMinDistance, ctrlUVWindow.ClientSize.Height - checkMinDistance);
                        if (!validCursorPosBndsCheck.Contains(newMousePos.X, newMousePos.Y))
                        {
                            newMousePos = new Point(Math.Max(2, Math.Min(ctrlUVWindow.ClientSize.Width - checkMinDistance, newMousePos.X)), 
                                                    Math.Max(2, Math.Min(ctrlUVWindow.ClientSize.Height - checkMinDistance, newMousePos.Y)));

                        }

                        if (Math.Abs(e.X - newMousePos.X) > 0 || Math.Abs(e.Y - newMousePos.Y) > 0)
                        {
                            int dx = newMousePos.X - e.X;
                            int dy = newMousePos.Y - e.Y;
                                mouseDownX += dx;
                                mouseDownY += dy;

                                mouseX += dx;
                                mouseY += dy;
                                Cursor.Position = ctrlUVWindow.PointToScreen(newMousePos);
                                refLastCursorPt.X = newMousePos.X;
                                refLastCursorPt.Y = newMousePos.Y;


                                changed = true;
                        }
                    }
                }
                {
                    // refLastCursorPt is created lazily. When the cursor was not moved back, it
                    // follows the current position. When it was moved back, it already holds the
                    // new point.
                    if (refLastCursorPt == null)
                    {
                        refLastCursorPt = new ReferencePoint(0, 0);
                    }
                    if (!changed)
                    {
                        refLastCursorPt.X = e.X;
                        refLastCursorPt.Y = e.Y;
                    }
                }
            }

            // The first move after the form is restored from minimized forces one full render.
            if (formMinized && WindowState != FormWindowState.Minimized)
            {
                formMinized = false;
                FullRender();
            }

            // While a clicked vertex or edge is pending, the view is redrawn on every move.
            if (previousClickedUVVertex != null || previousClickedUVEdge != null)
            {
                this.Draw(false);
            }
            // Only the hover branch below sets the vertex under the cursor again, so it is empty
            // during drags.
            underCursorUVVertex = null;
            if (e.Button == MouseButtons.None)
            {
                drawSelectionRect = false;
                mouseOverX = e.X;
                mouseOverY = e.Y;
                // Brush tools always show the brush cursor and skip hit detection.
                if (rdbCenterRelax.Checked || rdbAngleRelax.Checked || rdbBrushSelection.Checked)
                {
                    ctrlUVWindow.Cursor = brushCursor;
                }
                else
                {
                    bool underCursorItemIsOpenMeshEdgeVertex;
                    bool underCursorItemBelongsToSameVertexHolder;
                    bool hasUnderCursorItem;
                    bool hasUnderCursorSelectedItem;
                    // The pending clicked vertex is passed as the source item. The base
                    // DetectUnderCursorItem reports no item, which leaves the normal cursor in
                    // place.
                    DetectUnderCursorItem(e.X, e.Y, previousClickedUVVertex, out underCursorUVVertex, out underCursorItemIsOpenMeshEdgeVertex,
                                            out underCursorItemBelongsToSameVertexHolder, out hasUnderCursorItem, out hasUnderCursorSelectedItem);
                    // In target-move mode, a vertex under the cursor wins over an edge unless an
                    // edge click is pending. Once a vertex has been clicked, hovering another item
                    // shows the weld cursor to mark the second pick.
                    if (IsInTargetMoveMode)
                    {
                        if (underCursorUVVertex != null && previousClickedUVEdge == null)
                        {
                            underCursorUVEdge = null;
                        }
                        else if (previousClickedUVVertex == null)
                        {
                            underCursorUVEdge = GetUnderCursorUVEdge();
                            underCursorUVVertex = null;
                        }

                        if (hasUnderCursorItem)
                        {
                            if (previousClickedUVVertex == null)
                            {
                                ctrlUVWindow.Cursor = vertexCursor;
                            }
                            else
                            {
                                ctrlUVWindow.Cursor = uvWeldCursor;
                            }
                        }
                        if (!hasUnderCursorItem)
                        {
                            ctrlUVWindow.Cursor = normalCursor;
                        }
                    }
                    else if (rdbSymmetry.Checked)
                    {
                        if (hasUnderCursorItem)
                        {
                            ctrlUVWindow.Cursor = vertexCursor;
                        }
                        else
                        {
                            ctrlUVWindow.Cursor = normalCursor;
                        }
                    }
                    else
                    {

                        // Freeform controls are hit-tested first, and only when not frozen and no
                        // selection modifier is held. The cursor reflects the first set flag in
                        // the order Move, Rotate, Scale, MoveU, MoveV, ScaleV, ScaleU.
                        bool cursorIsHittingSomeFreeformCtrl = false;
                        if (inFreeFormMode)
                        {
                            if (this.edgeDetectFreezePt == null && !this.IsAnySelectionOperatorKeyDown)
                            {
                                freeFormManipulator.DetectFunctionFromCursorPoint(e.X, e.Y);
                                cursorIsHittingSomeFreeformCtrl = freeFormManipulator.cursorOverFreeFormControl;
                            }
                            if (cursorIsHittingSomeFreeformCtrl)
                            {
                                if (freeFormManipulator.function_Move)
                                {
                                    ctrlUVWindow.Cursor = moveCursor;
                                }
                                else if (freeFormManipulator.function_Rotate)
                                {
                                    ctrlUVWindow.Cursor = rotateCursor;
                                }
                                else if (freeFormManipulator.function_Scale)
                                {
                                    ctrlUVWindow.Cursor = scaleCursor;
                                }
                                else if (freeFormManipulator.function_MoveU)
                                {
                                    ctrlUVWindow.Cursor = moveCursorU;
                                }
                                else if (freeFormManipulator.function_MoveV)
                                {
                                    ctrlUVWindow.Cursor = moveCursorV;
                                }
                                else if (freeFormManipulator.function_ScaleV)
                                {
                                    ctrlUVWindow.Cursor = scaleCursorV;
                                }
                                else if (freeFormManipulator.function_ScaleU)
                                {
                                    ctrlUVWindow.Cursor = scaleCursorU;
                                }
                            }
                        }
                        if (!cursorIsHittingSomeFreeformCtrl)
                        {

                            if (hasUnderCursorItem)
                            {
                                if (hasUnderCursorSelectedItem && this.edgeDetectFreezePt==null && !this.IsAnySelectionOperatorKeyDown)
                                {
                                    if (inVertexMoveMode || inFreeFormMode)
                                    {
                                        ctrlUVWindow.Cursor = moveCursor;
                                    }
                                    else if (rdbRotate.Checked)
                                    {
                                        ctrlUVWindow.Cursor = rotateCursor;
                                    }
                                    else if (rdbScale.Checked)
                                    {
                                        ctrlUVWindow.Cursor = scaleCursor;
                                    }
                                    else
                                    {
                                        ctrlUVWindow.Cursor = vertexCursor;
                                    }
                                }
                                else if (IsInTargetMoveMode && HasSelectedItem())
                                {
                                    ctrlUVWindow.Cursor = uvWeldCursor;
                                }
                                else
                                {
                                    ctrlUVWindow.Cursor = vertexCursor;
                                }
                            }
                            else
                            {
                                ctrlUVWindow.Cursor = normalCursor;
                            }
                        }
                    }
                }
            }
            else
            {
                // Deltas are measured from the last position handled with a button down.
                // mouseX/mouseY are updated at the end of this branch.
                int dx = e.X - mouseX;
                int dy = e.Y - mouseY;
                
                if (e.Button == MouseButtons.Middle)
                {
                    // A middle drag pans by the raw pixel delta.
                    Shift(new Vector2(dx, dy));
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right drag zooms by d = dy - dx, with each unit multiplying the factor by
                    // 0.99 or 1.01. For example, dx 0 and dy 5 give 0.99^5 ≈ 0.951, and d = 0
                    // gives 1. Dragging down or left gives a factor below 1, and dragging up or
                    // right gives one above 1.
                    float d = dy - dx;
                    if (d > 0)
                    {
                        float s = 1f;
                        for (int k = 0; k < d; k++)
                        {
                            s *= 0.99f;
                        }
                        Zoom(s, true);
                    }
                    else
                    {
                        float s = 1f;
                        for (int k = 0; k < -d; k++)
                        {
                            s *= 1.01f;
                        }
                        Zoom(s, true);
                    }
                }
                else if ((e.Button & MouseButtons.Left) == MouseButtons.Left )
                {
                    // Each move applies one brush stroke, with clicking false so the weight stays
                    // unboosted. The relax tools push UVs to the mesh and refresh all views live
                    // unless the menu item for updating on mouse up only is checked. Brush
                    // selection never triggers this live update.
                    if (rdbCenterRelax.Checked || rdbAngleRelax.Checked || rdbBrushSelection.Checked)
                    {
                        this.ctrlUVWindow.Cursor = this.brushCursor;
                        brushDragging = true;
                        if (PerformBrushAction(e.X, e.Y, false))
                        {
                            objectBrushed = true;
                        }
                        if (!mnuUpdateOnMouseUpOnly.Checked )
                        {
                            if (rdbCenterRelax.Checked || rdbAngleRelax.Checked)
                            {
                                UpdateMeshUVMappings();


                                this.graphicWindow.UpdateAllViews();
                            }
                        }

                        FlipStateUpdateNeeded = true;
                    }
                    else
                    {

                        // directionHolding is true when Control alone is held or another button is
                        // held along with left. It cuts rotation and scale changes to a tenth and
                        // is passed to MoveItems as isFineTransform.
                        bool directionHolding = (ModifierKeys == Keys.Control) || e.Button != MouseButtons.Left;
                        // txPt is the texture's top-left corner in client pixels. The texture is
                        // centred in the client area and shifted by offset. For example, with a
                        // client size of 800x600, a texture of 512x512 and an offset of (10,-20),
                        // txPt is (154,24).
                        Point txCenter = new Point(ctrlUVWindow.ClientSize.Width / 2, ctrlUVWindow.ClientSize.Height / 2);
                        Size txSize = textureSize;
                        Point txPt = new Point(txCenter.X + offset.X - txSize.Width / 2, txCenter.Y + offset.Y - txSize.Height / 2);
                        if (!freeFormManipulator.cursorOverFreeFormControl)
                        {
                            // When a selection modifier was down at the left-button press, the
                            // drag turns into rectangle selection once the last handled position
                            // lies more than rectSelectMinSize from the press point on either
                            // axis, if that switch is allowed.
                            if (this.isAnySelectionOperatorKeyDownOnLMBDown)
                            {
                                bool cx = canChangeToRectSelectOnLMBMove;
                                bool mx = Math.Abs(mouseX - mouseDownX) > rectSelectMinSize;
                                bool my = Math.Abs(mouseY - mouseDownY) > rectSelectMinSize;
                                if (cx && (mx || my))
                                {
                                    this.drawSelectionRect = true;
                                }
                            }
                            else if (moveThresholdSkipped || Math.Abs(e.X - mouseDownX) > ModelDesigner.MinMouseMoveExtrusionThreshold
                                    || Math.Abs(e.Y - mouseDownY) > ModelDesigner.MinMouseMoveExtrusionThreshold)
                            {
                                moveThresholdSkipped = true;

                                if (ctrlUVWindow.Cursor == moveCursor)
                                {
                                    if(this.inDragManipulationMode && !IsAnySelectionOperatorKeyDown)
                                    {
                                        MoveItems(txPt, txSize, dx, dy, directionHolding);
                                        if (!updateOnMouseUpOnly)
                                        {
                                            UpdateMeshUVMappings();
                                        }
                                        FlipStateUpdateNeeded = true;
                                    }

                                }
                                else if (ctrlUVWindow.Cursor == rotateCursor)
                                {

                                    //rotations
                                    float increment = 0f;

                                    // The rotation step is the angle between the vectors from the
                                    // selection's mass centre to the previous and current cursor
                                    // positions, measured with -Z as the reference axis in
                                    // GetAngleBetweenTwoVectors.
                                    Vector2 detA = new Vector2(e.X, e.Y) - selectedItemMassCenter;
                                    Vector2 detB = new Vector2(mouseX, mouseY) - selectedItemMassCenter;
                                    detA = My3DUtil.NormalizeVector2(detA);
                                    detB = My3DUtil.NormalizeVector2(detB);
                                    // If either cursor position sits exactly on the centre, its
                                    // vector is zero, increment stays 0 and RotateItems is called
                                    // with angle 0.
                                    if (detA != Vector2.Zero && detB != Vector2.Zero)
                                    {
                                        float alpha = My3DUtil.GetPositionAngleByTwoAxisValues(detA.X, detA.Y);
                                        float beta = My3DUtil.GetPositionAngleByTwoAxisValues(detB.X, detB.Y);
                                        float storeAngleDif = alpha - beta;

                                        #region AngleBetweenTwoVectors()

                                        storeAngleDif = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(detA.X, detA.Y, 0), new Vector3(detB.X, detB.Y, 0), new Vector3(0, 0, -1));

                                        #endregion

                                        if (directionHolding)
                                        {
                                            storeAngleDif *= 0.1f;
                                        }

                                        // With incremental transforms, ComputeIncreaseValue_Rotate
                                        // folds the step into its ref totals using angleSnapValue,
                                        // and performedRotationAngle is used. Otherwise
                                        // rotatedAngle accumulates. In both cases RotateItems
                                        // receives a running total, not this event's step.
                                        if (IncTransformEnabled)
                                        {
                                            increment = My3DUtil.ComputeIncreaseValue_Rotate(storeAngleDif, angleSnapValue, ref rotatedAngle,
                                                                                                ref performedRotationAngle,
                                                                                                ref lastScaleReading);

                                            increment = performedRotationAngle;
                                        }
                                        else
                                        {
                                            rotatedAngle += storeAngleDif;
                                            increment = rotatedAngle;
                                        }

                                    }
                                    RotateItems(txPt, txSize, selectedItemMassCenter, increment);
                                    if (!updateOnMouseUpOnly)
                                    {
                                        UpdateMeshUVMappings();
                                    }
                                    FlipStateUpdateNeeded = true;

                                }
                                else if (ctrlUVWindow.Cursor == scaleCursor)
                                {
                                    // Scaling uses a pivot x value, whlSize, at mouseDownX minus
                                    // the larger of FreeFormManipulator.minSize and the horizontal
                                    // distance from the mass centre to the press point. The factor
                                    // is the new distance from the pivot divided by the previous
                                    // one. For example, with a press at 400, a centre at 300 (and
                                    // minSize under 100), the pivot is 300; mouseX 420 and e.X 440
                                    // give 140 / 120 ≈ 1.167.
                                    float increment = 1;

                                    Vector2 moveVec = new Vector2(e.X, e.Y) - new Vector2(mouseDownX, mouseDownY);
                                    Vector2 preVec = new Vector2(mouseX, mouseY) - new Vector2(mouseDownX, mouseDownY);

                                    Vector2 mvMass;
                                    float whlSize = mouseDownX - Math.Max(FreeFormManipulator.minSize, Math.Abs(selectedItemMassCenter.X - mouseDownX));
                                    float originalSize = Math.Abs(mouseX - whlSize);

                                    {
                                        increment = Math.Abs(e.X - whlSize) / originalSize;
                                        // A factor that is not finite or lies outside 0.001 to
                                        // 1000 becomes 1. In fine mode the change from 1 is cut to
                                        // a tenth, so 1.167 becomes about 1.0167.
                                        if (float.IsInfinity(increment) || float.IsNaN(increment) || increment < 0.001f || increment > 1000f)
                                        {
                                            increment = 1;
                                        }
                                        else
                                        {
                                            if (directionHolding)
                                            {
                                                float ok = increment - 1;

                                                increment = 1 + Math.Sign(ok) * 0.1f * Math.Abs(ok);
                                            }
                                        }
                                    }

                                    // The scalar factor multiplies both components of
                                    // accumulatedScale, so ScaleItems receives the uniform total
                                    // scale since it was last set.
                                    mvMass = increment * (this.accumulatedScale);
                                    this.accumulatedScale = mvMass;


                                    ScaleItems(txPt, txSize, selectedItemMassCenter, mvMass);
                                    if (!updateOnMouseUpOnly)
                                    {
                                        UpdateMeshUVMappings();
                                    }
                                    FlipStateUpdateNeeded = true;
                                }
                                else
                                {
                                    // With any other cursor, the drag only redraws.
                                    Draw(false);
                                }
                            }
                        }
                        else
                        {
                            // This is a drag that started on a freeform control. The function
                            // flags were set by DetectFunctionFromCursorPoint during hover, and
                            // rotation and scaling pivot on freeFormFunctionPoint instead of the
                            // selection's mass centre.
                            if (freeFormManipulator.function_Move)
                            {
                                MoveItems(txPt, txSize, dx, dy, directionHolding);
                            }
                            else if (freeFormManipulator.function_Rotate)
                            {
                                //rotations
                                float increment = 0f;

                                Vector2 detA = new Vector2(e.X, e.Y) - freeFormFunctionPoint; 
                                Vector2 detB = new Vector2(mouseX, mouseY) - freeFormFunctionPoint;
                                detA = My3DUtil.NormalizeVector2(detA);
                                detB = My3DUtil.NormalizeVector2(detB);
                                if (detA != Vector2.Zero && detB != Vector2.Zero)
                                {
                                    float alpha = My3DUtil.GetPositionAngleByTwoAxisValues(detA.X, detA.Y);
                                    float beta = My3DUtil.GetPositionAngleByTwoAxisValues(detB.X, detB.Y);
                                    float storeAngleDif = alpha - beta;

                                    #region AngleBetweenTwoVectors()

                                    storeAngleDif = My3DUtil.GetAngleBetweenTwoVectors(new Vector3(detA.X, detA.Y, 0), new Vector3(detB.X, detB.Y, 0), new Vector3(0, 0, -1));
                                    #endregion

                                    if (directionHolding)
                                    {
                                        storeAngleDif *= 0.1f;
                                    }

                                    if (IncTransformEnabled)
                                    {
                                        increment = My3DUtil.ComputeIncreaseValue_Rotate(storeAngleDif, angleSnapValue, ref rotatedAngle,
                                                                                        ref performedRotationAngle,
                                                                                        ref lastScaleReading);

                                        increment = performedRotationAngle;
                                    }
                                    else
                                    {
                                        rotatedAngle += storeAngleDif;
                                        increment = rotatedAngle;
                                    }
                                }
                                RotateItems(txPt, txSize, freeFormFunctionPoint, increment);
                            }
                            else if (freeFormManipulator.function_Scale || freeFormManipulator.function_ScaleU || freeFormManipulator.function_ScaleV)
                            {
                                // Each factor is the new distance from the function point divided
                                // by the previous one: on Y for V, on X for U, and the Euclidean
                                // length for uniform scaling. For example, for U with a point at X
                                // 100, mouseX 150 and e.X 160, the factor is 60 / 50 = 1.2. A
                                // previous distance of zero gives an infinite or NaN factor, which
                                // the check below rejects.
                                Vector2 mvMass = new Vector2(1, 1); ;
                                if (freeFormManipulator.function_ScaleV)
                                {
                                    float whlSize = Math.Abs(mouseY - freeFormFunctionPoint.Y);
                                    float originalSize = Math.Abs(e.Y - freeFormFunctionPoint.Y);
                                    mvMass = new Vector2(1, originalSize / whlSize);

                                }
                                else if (freeFormManipulator.function_ScaleU)
                                {
                                    float whlSize = Math.Abs(mouseX - freeFormFunctionPoint.X);
                                    float originalSize = Math.Abs(e.X - freeFormFunctionPoint.X);
                                    mvMass = new Vector2(originalSize / whlSize, 1);

                                }
                                else
                                {
                                    Vector2 newDistance = new Vector2(e.X, e.Y) - freeFormFunctionPoint;
                                    Vector2 oldDistance = new Vector2(mouseX, mouseY) - freeFormFunctionPoint;
                                    float whlSize = oldDistance.Length();
                                    float originalSize = newDistance.Length();
                                    mvMass = new Vector2(originalSize / whlSize, originalSize / whlSize);

                                }

                                if (!float.IsInfinity(mvMass.X) && !float.IsNaN(mvMass.X) && !float.IsInfinity(mvMass.Y) && !float.IsNaN(mvMass.Y) &&
                                    mvMass.X > 0.001f && mvMass.Y > 0.001f && mvMass.X < 1000f && mvMass.Y < 1000f)
                                {
                                    // Fine mode cuts each axis's change from 1 to a tenth, so an
                                    // axis factor of 1.2 becomes 1.02.
                                    if (directionHolding)
                                    {
                                        if (mvMass.X != 1)
                                        {
                                            float ok = mvMass.X - 1;

                                            mvMass.X = 1 + Math.Sign(ok) * 0.1f * Math.Abs(ok);
                                        }

                                        if (mvMass.Y != 1)
                                        {
                                            float nk = mvMass.Y - 1;
                                            mvMass.Y = 1 + Math.Sign(nk) * 0.1f * Math.Abs(nk);

                                        }
                                    }

                                    // The product is stored and applied only when both components
                                    // stay finite, so a bad step leaves accumulatedScale
                                    // unchanged.
                                    mvMass = new Vector2(mvMass.X * accumulatedScale.X, mvMass.Y * accumulatedScale.Y);
                                    if (!float.IsInfinity(mvMass.X) && !float.IsNaN(mvMass.X) && !float.IsInfinity(mvMass.Y) && !float.IsNaN(mvMass.Y))
                                    {
                                        this.accumulatedScale = mvMass;
                                        ScaleItems(txPt, txSize, freeFormFunctionPoint, mvMass);
                                    }
                                }
                            }
                            else if (freeFormManipulator.function_MoveU)
                            {
                                // The single-axis moves pass zero for the other axis.
                                MoveItems(txPt, txSize, dx, 0f, directionHolding);
                            }
                            else if (freeFormManipulator.function_MoveV)
                            {
                                MoveItems(txPt, txSize, 0f, dy, directionHolding);
                            }
                            else
                            {
                                Draw(false);
                            }
                            // This checks the updateOnMouseUpOnly field, not the menu item checked
                            // in the brush branch.
                            if (!updateOnMouseUpOnly)
                            {
                                UpdateMeshUVMappings();
                            }
                            FlipStateUpdateNeeded = true;
                        }
                    }
                }
                // Only button-down moves update mouseX/mouseY. Hover stores the position in
                // mouseOverX/mouseOverY instead.
                mouseX = e.X;
                mouseY = e.Y;
            }

            // Draw(true) is used while a selection rectangle is being dragged.
            if (drawSelectionRect)
            {
                this.Draw(true);
            }

        }

        /// <summary>
        /// GetTextureFocusingPoint is called with the cursor position before zooming. Delta / 10
        /// truncates toward zero, so a notch of 120 gives 12 steps and a factor of 1.01^12 ≈ 1.127,
        /// -120 gives 0.99^12 ≈ 0.886, and a delta under 10 in magnitude gives a factor of 1.
        /// </summary>
        private void pictureBox1_MouseWheel(object sender, MouseEventArgs e)
        {
            GetTextureFocusingPoint(e.X, e.Y);

            int wheel = e.Delta/10;
            if (wheel > 0)
            {
                float scale = 1f;
                for (int k = 0; k < wheel; k++)
                {
                    scale *= 1.01f;
                }
                Zoom(scale, true);
            }
            else
            {
                float scale = 1f;
                for (int k = 0; k < -wheel; k++)
                {
                    scale *= 0.99f;
                }
                Zoom(scale, true);
            }
        }

        /// <summary>
        /// cbxFocus takes focus first, and then the control that raised the event.
        /// </summary>
        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            cbxFocus.Focus();
            ((Control)sender).Focus();
        }

        #endregion

        /// <summary>
        /// Releasing the right button lifts the move block set in UVUnwrapForm_MouseDown. While the
        /// radial menu is active, it receives the release and the picture box does not.
        /// </summary>
        void UVUnwrapForm_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.mouseMoveBlocked = false;
            }
            if(this.graphicWindow.RadialMenuActivated)
            {
                ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.radialMenuManager.OnMouseUp(null, e);
                return;
            }
            int mtx = (int)((e.X / monitorScale.X) + 0.5f);
            int mty = (int)((e.Y / monitorScale.Y) + 0.5f);
            MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, mtx, mty, e.Delta);
            pictureBox1_MouseUp(sender, me);
        }
        /// <summary>
        /// While the radial menu is active, a right press blocks moves until the right release, and
        /// the press goes to the menu. Shift alone with a right press opens the menu and captures
        /// the mouse.
        /// </summary>
        void UVUnwrapForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.graphicWindow.RadialMenuActivated)
            {
                if (e.Button == MouseButtons.Right)
                {
                    this.mouseMoveBlocked = true;
                }
                ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.radialMenuManager.OnMouseDown(null, e);
                return;
            }
            if(e.Button == MouseButtons.Right && ModifierKeys == Keys.Shift )
            {
                this.FireUpRadialMenu();
                this.Capture = true;
                return;
            }


            // A press whose screen position falls inside any of topControls is not forwarded, so
            // clicks on those overlays do not reach the UV view.
            Point mscreenPos = Cursor.Position;
            bool foundSubForm = false;
            foreach (Control tbtmp in this.topControls)
            {
                Point pt = tbtmp.PointToClient(mscreenPos);

                Rectangle clientBnds = new Rectangle(0,0, tbtmp.Width, tbtmp.Height);
                if(clientBnds.Contains(pt))
                {
                    foundSubForm = true;
                    break;
                }
            }
            if (!foundSubForm)
            {
                int mtx = (int)((e.X / monitorScale.X) + 0.5f);
                int mty = (int)((e.Y / monitorScale.Y) + 0.5f);
                MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, mtx, mty, e.Delta);
                pictureBox1_MouseDown(sender, me);
            }

        }
        /// <summary>
        /// Moves are dropped while blocked. The radial menu receives only right-button or no-button
        /// moves, and the picture box receives none while the menu is active.
        /// </summary>
        void UVUnwrapForm_MouseMove(object sender, MouseEventArgs e)
        {
            if(this.mouseMoveBlocked)
            {
                return;
            }
            if (this.graphicWindow.RadialMenuActivated)
            {
                if(e.Button == MouseButtons.Right || e.Button == MouseButtons.None)
                {
                    ((AnimationDesignGraphicWindow)this.graphicWindow).modelDesigner.radialMenuManager.OnMouseMove(e);
                }
                return;
            }
            int mtx = (int)((e.X / monitorScale.X) + 0.5f);
            int mty = (int)((e.Y / monitorScale.Y) + 0.5f);
            MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, mtx, mty, e.Delta);
            pictureBox1_MouseMove(sender, me);
        }
        /// <summary>
        /// Wheel input is ignored while the radial menu is active.
        /// </summary>
        void UVUnwrapForm_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.graphicWindow.RadialMenuActivated)
            {
                return;
            }

            int mtx = (int)((e.X / monitorScale.X) + 0.5f);
            int mty = (int)((e.Y / monitorScale.Y) + 0.5f);
            MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, mtx, mty, e.Delta);
            pictureBox1_MouseWheel(sender, me);

        }
        void UVUnwrapForm_MouseEnter(object sender, EventArgs e)
        {
            pictureBox1_MouseEnter(sender, e);
        }

        #endregion


        #region utility methods for setting UI speed and display position

        /// <summary>
        /// The checked menu item maps to 0, 10, 100 or 1000 display frames. The _1 item maps to 0,
        /// the same as having none checked.
        /// </summary>
        protected virtual float NumRrelaxDisplayFrames
        {
            get
            {
                int dftVal = 0;
                if (this.mnuSimulationDisplay_1.Checked)
                {
                    dftVal = 0;
                }
                else if (this.mnuSimulationDisplay_10.Checked)
                {
                    dftVal = 10;
                }
                else if (this.mnuSimulationDisplay_100.Checked)
                {
                    dftVal = 100;
                }
                else if (this.mnuSimulationDisplay_1000.Checked)
                {
                    dftVal = 1000;
                }

                return dftVal;
            }
        }

        /// <summary>
        /// minDisplayMinutes is spread over the display frames, capped by loop and floored at 1.
        /// For example, with 100 frames and a loop of 40, the result is minDisplayMinutes / 40.
        /// With 0 frames it returns 0.
        /// </summary>
        public virtual float GetMinRelaxDisplayTimeInterval(int loop)
        {
            float displayFrames = this.NumRrelaxDisplayFrames;
            if (displayFrames > 0)
            {
                return minDisplayMinutes / Math.Max(1, Math.Min(displayFrames, loop));
            }
            return 0;
        }

        /// <summary>
        /// Returns how many iterations pass between position displays, from a number of displays
        /// that grows in steps with loop. For example, a loop of 5 gives 1, 50 gives 5, 500 gives
        /// 10, 5000 gives 50 and 50000 gives 100.
        /// </summary>
        public int GetInterationPosDisplayInterval(int loop)
        {
            int maxPosInterval;
            if (loop <= 10)
            {
                maxPosInterval = loop;
            }
            else if (loop <= 100)
            {
                maxPosInterval = 10;
            }
            else if (loop <= 1000)
            {
                maxPosInterval = 50;
            }
            else if (loop <= 10000)
            {
                maxPosInterval = 100;
            }
            else
            {
                maxPosInterval = loop / 100;
            }
            int posInterval = loop / maxPosInterval;
            return Math.Max(1, posInterval);
        }

        /// <summary>
        /// Enters relax mode and saves the form title and the two point-count label texts. It
        /// returns the iteration stride between displays, for example 250 / 100 = 2, or 0 when no
        /// display frames are set.
        /// </summary>
        public int OnStartRelaxing(int loop)
        {
            this.inRelaxingMode = true;
            this.thisText = this.Text;
            this.lblTotalPointsText = this.lblTotalPoints.Text;
            this.lblSelectedPointsText = this.lblSelectedPoints.Text;

            if (this.NumRrelaxDisplayFrames > 0)
            {
                return Math.Max(1, (int)(loop / NumRrelaxDisplayFrames));
            }
            return 0;
        }

        /// <summary>
        /// Restores the two label texts saved by OnStartRelaxing.
        /// </summary>
        public void OnEndRelaxing()
        {
            this.inRelaxingMode = false;
            lblTotalPoints.Text = lblTotalPointsText;
            lblSelectedPoints.Text = lblSelectedPointsText;
        }

        public void DisplayInterationPosition(int pos)
        {
        }
        #endregion


        #region tools radio button and cbxResetView Click, cbxPan/cbxZoom CheckedChanged


        /// <summary>
        /// A pending clicked vertex is cleared first. Otherwise ClearSelection runs, and when it
        /// returns false every tool radio button is unchecked.
        /// </summary>
        private void OnMouseDoubleClick()
        {
            bool hasBtnChecked;
            if (this.previousClickedUVVertex != null)
            {
                this.previousClickedUVVertex = null;
                this.Draw(false);
                hasBtnChecked = true;
            }
            else
            {
                hasBtnChecked = ClearSelection();
            }

            if (!hasBtnChecked)
            {
                foreach (RadioButton rdb in toolRdbs)
                {
                    rdb.Checked = false;
                }
            }
        }

        private bool HasNoActiveTool()
        {
            foreach (RadioButton rdb in toolRdbs)
            {
                if (rdb.Checked)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared by cbxPan and cbxZoom. A focused, meaning user-clicked, box cannot be unchecked
        /// by clicking it again. Checking one clears the other, and that change runs while the
        /// other box is not focused, so the re-check guard does not block it. Image indices 1/0
        /// (pan) and 3/2 (zoom) show the checked and unchecked states.
        /// </summary>
        private void cbxPan_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbtn = (CheckBox)sender;
            if (cbtn.Focused && !cbtn.Checked)
            {
                cbtn.Checked = true;
            }

            if (cbtn == cbxPan)
            {
                if (cbtn.Checked)
                {
                    cbtn.ImageIndex = 1;
                }
                else
                {
                    cbtn.ImageIndex = 0;
                }
                if (cbtn.Focused && cbtn.Checked)
                {
                    this.cbxZoom.Checked = false;
                }
            }
            else
            {
                if (cbtn.Checked)
                {
                    cbtn.ImageIndex = 3;
                }
                else
                {
                    cbtn.ImageIndex = 2;
                }
                if (cbtn.Focused && cbtn.Checked)
                {
                    this.cbxPan.Checked = false;
                }

            }
        }

        private void cbxResetView_Click(object sender, EventArgs e)
        {
            ResetView();
            FullRender();
        }


        #endregion

        #region PerformBrushAction

        /// <summary>
        /// A click makes the brush five times stronger, capped at 1: a weight of 0.1 becomes 0.5
        /// and 0.3 becomes 1. Task 0 is centre relax, 1 angle relax and 2 brush selection, and with
        /// none checked it stays 0.
        /// </summary>
        private bool PerformBrushAction(int x, int y, bool clicking)
        {
            float brushWeight = (float)nudWeight.Value;
            if (clicking)
            {
                brushWeight = Math.Min(1f, 5 * brushWeight);
            }
            int task = 0;
            if (rdbCenterRelax.Checked)
            {
                task = 0;
            }
            else if (rdbAngleRelax.Checked)
            {
                task = 1;
            }
            else if (rdbBrushSelection.Checked)
            {
                task = 2;
            }
            return PerformBrushAction(task, x, y, brushRadius, brushWeight, (int)brushWeightStyle);
        }

        #endregion



        /// <summary>
        /// Only restores the default offset and size. Callers such as cbxResetView_Click render
        /// afterwards.
        /// </summary>
        protected  void ResetView()
        {
            vOffset = vOffsetDefault;
            vSizeInternal = vSizeDefault;
        }


        /// <summary>
        /// Only redraws, unlike ClearLocalKeyStates below, which resets the button flags and the
        /// keyboard state.
        /// </summary>
        public void ClearLocalKeysStates()
        {
            Draw(true);
        }

        public void ClearLocalKeyStates()
        {
            leftMoustBtnDown = false;
            rightMouseBtnDown = false;
            keyboardControler.ClearKeysStatus();
        }

        #region Clear Temporary Selection

        protected virtual void Undo()
        {
        }

        protected virtual void Redo()
        {
        }

        /// <summary>
        /// The base version draws, updates the scene and reports that nothing was cleared, which
        /// makes OnMouseDoubleClick uncheck the tools.
        /// </summary>
        protected virtual bool ClearSelection()
        {
            Draw(true);
            this.UpdateScene(true);
            return false;
        }

        protected virtual void ClearTemporarySelection()
        {

        }

        protected virtual void SelectWeldingSourceVertex(object sourceVertex)
        {

        }

        protected virtual bool SelectVertex(Rectangle rect, bool createMoveKey, bool nX, bool pX, bool nY, bool pY)
        {
            return false;
        }
        protected virtual void CreateTemporaryVertexSelectionKey()
        {

        }

        /// <summary>
        /// The base version reports nothing under the cursor, so the hover code in
        /// pictureBox1_MouseMove falls through to the normal cursor.
        /// </summary>
        protected virtual void DetectUnderCursorItem(int x, int y, object sourceItem, out object underCursorItem, out bool underCursorItemIsOpenMeshEdgeVertex,
                                                            out bool underCursorItemBelongsToSameVertexHolder, out bool hasUnderCursorItem, out bool hasUnderCursorSelectedItem)
        {
            underCursorItem = null;
            underCursorItemIsOpenMeshEdgeVertex = false;
            underCursorItemBelongsToSameVertexHolder = false;
            hasUnderCursorItem = false;
            hasUnderCursorSelectedItem = false;
        }
        #endregion

        /// <summary>
        /// The label follows the same tool priority as the hover cursor choice: move, then rotate,
        /// then scale.
        /// </summary>
        protected string moveKeyString
        {
            get
            {
                if (inVertexMoveMode || inFreeFormMode)
                {
                    return "Move uv vertex";
                }
                if (rdbRotate.Checked)
                {
                    return "Rotate uv vertex";
                }
                if (rdbScale.Checked)
                {
                    return "Scale uv vertex";
                }
                return "Manipulate uv vertex";
            }
        }

        
        public virtual void CreateTemperaryUVMoveKey(string strKey, bool allVertices)
        {


        }

        public virtual void ConfirmUVMoveKey()
        {

        }

        protected virtual void ConfirmUVSelectMoveKey(string strKey)
        {

        }
        

        protected virtual void UnconfirmUVMoveKey()
        {


        }




        /// <summary>
        /// The drag branches of pictureBox1_MouseMove call MoveItems, RotateItems and ScaleItems
        /// with txPt and txSize from the current view. Their base versions leave items unchanged.
        /// </summary>
        protected virtual void MoveItems(Point txPt, Size txSize, float x, float y, bool isFineTransform)
        {

        }

        protected virtual void SaveItemPositions(Point txPt, Size txSize, int x, int y)
        {

        }

        /// <summary>
        /// The base version reports an empty selection with a zero centre and size.
        /// </summary>
        protected virtual void ComputeManipulateInfo(Point txPt, Size txSize, int x, int y, bool updateVertexReferencePosition, 
                                                        out bool hasVerts, out Vector2 selectionCenter, out float selectionWidth, out float selectionHeight)
        {
            hasVerts = false;
            selectionCenter = Vector2.Zero;
            selectionWidth = 0;
            selectionHeight = 0;
        }

        protected virtual void RotateItems(Point txPt, Size txSize, Vector2 center, float angle)
        {

        }

        protected virtual void ScaleItems(Point txPt, Size txSize, Vector2 center, Vector2 scale)
        {

        }

        protected virtual bool HasSelectedItem()
        {
            return false;
        }

        protected virtual void TargetMoveVertex(int x, int y)
        {

        }




        protected virtual void TargetWeld(object objA, object objB)
        {

        }

        protected virtual void TargetEdgeAlign(object objA, object objB)
        {
 
        }


        protected virtual void Flip(bool vertical)
        {

        }

        public virtual void FlipV()
        {

        }

        public virtual void FlipU()
        {

        }

        protected virtual void Relax(int relaxType, int loop, float relaxWeight)
        {
        }


        protected virtual void CreateSymmetryChecker()
        {

        }

        protected virtual void RemoveSymmetryChecker()
        {

        }

        protected virtual void DoSymmetry(object objA, object objB)
        {

        }

        public virtual void AlignUV(bool onU)
        {
        }

        public virtual void EvenSpace()
        {

        }

        protected virtual void RelaxFromExistingUVs()
        {
        }


        protected virtual void LSCMUnfold()
        {
        }



        protected virtual void XAtlasUnfold()
        {

        }

        protected virtual void XAtlasUnfoldWhole()
        {

        }

        protected virtual void ProjectUnwrap()
        {

        }
        





        public virtual void Straighten()
        {

        }

        public virtual void Gridify()
        {

        }

        public virtual void Gridify_Proportional()
        {

        }
       
        protected virtual void IslandAlign(bool onU)
        {
        }

        protected virtual void IslandAlignUOrigin()
        {

        }

        public virtual void OrientIslands()
        {
        }


        protected virtual void Weld()
        {

        }

        protected virtual void Split()
        {

        }

        protected virtual void SnapMove()
        {

        }

        /// <summary>
        /// The base version returns false, so brush drags never set objectBrushed.
        /// </summary>
        protected virtual bool PerformBrushAction(int task, int x, int y, float radius, float weight, int weightStyle)
        {
            return false;
        }

        protected virtual void SelectPolyByUVVertex()
        {

        }

    }
}
