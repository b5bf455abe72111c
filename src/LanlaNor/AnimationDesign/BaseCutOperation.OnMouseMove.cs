/*
 * Handles mouse movement and release for a cut operation. The user drags a screen-space line from
 * slicePtA to slicePtB, and on release that line is handed to the designer's slice operation.
 * OnMouseMove finds a snap point and stores it in refSnapPt, then places slicePtB relative to
 * slicePtA, or translates both points while Space is held. OnMouseUp slices only if both points
 * exist, then clears them, leaves slice-cut mode and resets mode. Both handlers share mode,
 * inSliceCutMode, slicePtA, slicePtB and mousePtSave, and they pass events to the _Core handlers
 * whenever this operation is not the designer's current one.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;

using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class BaseCutOperation : BaseModelingOperation
    {
        /// <summary>
        /// Updates the snap point and the cut line on each mouse move. Events that leave the cut
        /// line untouched are passed on to OnMouseMove_Core.
        /// </summary>
        public override void OnMouseMove( object sender, MouseEventArgs e )
        {
            // A left-button drag with Alt held runs OnMouseMoveWithShiftDown first, and the rest
            // of this handler still runs after it.
            if( e.Button == MouseButtons.Left
                && modelDesigner.mainForm.Key_Alt_Down )
            {
                OnMouseMoveWithShiftDown( e );
            }
            // A snap point is looked up only when this is the current operation and either no
            // button is down or slice-cut mode is on. In every other case refSnapPt ends up null,
            // so the raw cursor position is used, for example during a right-button drag outside
            // slice-cut mode.
            ReferenceVector3 snapPt = null;
            object dummyObj;
            if( modelDesigner.currentOperation == this )
            {
                if( e.Button == MouseButtons.None || inSliceCutMode )
                {
                    snapPt =
                        modelDesigner.GetSnapPoint(
                            false
                            , null
                            , e.X
                            , e.Y
                            , SnapToPlane
                            , SnapToGridPoint
                            , SnapToGridLine
                            , SnapToFace
                            , SnapToPolyCenter
                            , SnapToEdge
                            , SnapToEdgeMidPoint
                            , SnapToVertex
                            , SnapToSpline
                            , SnapToObject
                            , SnapToMesh
                            , null
                            , out dummyObj
                        );
                }
            }
            // refSnapPt is overwritten on every move, including with null, so it never keeps a
            // point from an earlier move.
            refSnapPt = snapPt;
            // When another operation is current, only the core handler runs, after refSnapPt has
            // been cleared above.
            if( modelDesigner.currentOperation != this )
            {
                OnMouseMove_Core( sender, e );
                return;
            }
            string formattedValue = null;
            bool cutStateChanged = false;
            // Starts as the raw cursor position in pixels. It is replaced by the snap point
            // projected to screen space when one was found, and isSnapped records which of the two
            // it holds.
            Vector2 snappedPtScreen = new Vector2( (float)e.X, (float)e.Y );
            bool isSnapped = false;
            var refVector = refSnapPt;
            if( refVector != null )
            {
                snappedPtScreen =
                    modelDesigner.graphicWindow.selectedPresentTarget.cursorClerk.GetScreenPtFromWorldSpacePt( refVector.v );
                isSnapped = true;
            }
            // Hovering with no button pressed only refreshes the snap point above and then defers
            // to the core handler. Cut points change only while a button is held.
            if( e.Button == MouseButtons.None )
            {
                OnMouseMove_Core( sender, e );
                return;
            }
            // mode records which button started the current gesture. Each case acts only while
            // that same button is reported, so pressing a different button never edits the line.
            switch( mode )
            {
                case Mode.lmb:
                    if( e.Button == MouseButtons.Left )
                    {
                        // Outside slice-cut mode a left drag is an ordinary core move. Inside it,
                        // the drag edits the cut line.
                        if( inSliceCutMode )
                        {
                            // Nothing can be placed until the line's start point exists. This
                            // break also skips the mousePtSave update below.
                            if( slicePtA == null )
                            {
                                break;
                            }
                            // Holding Space with both points present translates the whole line
                            // instead of moving only its end point.
                            if( slicePtB != null
                                && modelDesigner.mainForm.Key_Space_Down )
                            {
                                // By default the offset is the cursor travel since the last
                                // handled move, which mousePtSave stores.
                                Vector2 pt = new Vector2( (float)e.X, (float)e.Y );
                                float dx = pt.X - mousePtSave.X;
                                float dy = pt.Y - mousePtSave.Y;
                                // When snapped, the offset is measured from slicePtB to the
                                // snapped screen point instead, so a plain translation lands B
                                // exactly on the snap. For example, B at (50,50) and a snap at
                                // (60,45) give dx=10 and dy=-5.
                                if( isSnapped )
                                {
                                    dx = snappedPtScreen.X - slicePtB.v.X;
                                    dy = snappedPtScreen.Y - slicePtB.v.Y;
                                }
                                // With Shift and Ctrl both held, the line slides only along its
                                // own direction. With Shift alone it moves only horizontally, with
                                // Ctrl alone only vertically, and with neither it moves freely.
                                if( modelDesigner.mainForm.Key_Shift_Down
                                    && modelDesigner.mainForm.Key_Ctrl_Down )
                                {
                                    Vector2 move = new Vector2( dx, dy );
                                    Vector2 lineNorm =
                                        My3DUtil.NormalizeVector2(
                                            new Vector2(
                                                slicePtB.v.X - slicePtA.v.X
                                                , slicePtB.v.Y - slicePtA.v.Y
                                            )
                                        );
                                    // Projects the offset onto the line's unit direction. For a
                                    // line from (0,0) to (10,0), lineNorm is (1,0), so a move of
                                    // (3,4) gives a dot product of 3 and a shift of (3,0) for both
                                    // points.
                                    Vector2 scalar = Vector2.Dot( move, lineNorm ) * lineNorm;
                                    dx = scalar.X;
                                    dy = scalar.Y;
                                    slicePtA.v.X += dx;
                                    slicePtA.v.Y += dy;
                                    slicePtB.v.X += dx;
                                    slicePtB.v.Y += dy;
                                }
                                else if( modelDesigner.mainForm.Key_Shift_Down )
                                {
                                    slicePtA.v.X += dx;
                                    slicePtB.v.X += dx;
                                }
                                else if( modelDesigner.mainForm.Key_Ctrl_Down )
                                {
                                    slicePtA.v.Y += dy;
                                    slicePtB.v.Y += dy;
                                }
                                else
                                {
                                    slicePtA.v.X += dx;
                                    slicePtA.v.Y += dy;
                                    slicePtB.v.X += dx;
                                    slicePtB.v.Y += dy;
                                }
                            }
                            else
                            {
                                // The end point is placed only if the cursor is more than 4 pixels
                                // from slicePtA on at least one axis. With A at (100,100), a
                                // cursor at (103,102) clears slicePtB, and one at (105,100) places
                                // it.
                                if( Math.Abs( snappedPtScreen.X - slicePtA.v.X ) > 4f
                                        || Math.Abs( snappedPtScreen.Y - slicePtA.v.Y ) > 4f )
                                {
                                    // With a horizontal/vertical or step-angle constraint active,
                                    // the end point comes from FindConstraintCutPoint rather than
                                    // from the cursor directly.
                                    if( VHConstrained
                                            || StepConstrained )
                                    {
                                        // The step angle is passed only when step constraint is on
                                        // and the designer has a slice operation. Otherwise null
                                        // is passed.
                                        ReferenceFloat stepConstraint = null;
                                        if( StepConstrained
                                            && modelDesigner.sliceOperation != null )
                                        {
                                            stepConstraint =
                                                new ReferenceFloat(
                                                    modelDesigner.sliceOperation.StepAngle
                                                );
                                        }
                                        // Also returns formattedValue, the text that is shown once
                                        // cutStateChanged is set.
                                        ReferenceVector2 cutPoint =
                                            SliceOperation.FindConstraintCutPoint(
                                                snappedPtScreen
                                                , slicePtA.v
                                                , stepConstraint
                                                , !StepConstrained2
                                                , out formattedValue
                                            );
                                        cutStateChanged = true;
                                        // A null result from the constraint search leaves no end
                                        // point, so a release at this point would not slice.
                                        if( cutPoint != null )
                                        {
                                            slicePtB =
                                                new SlicePoint(
                                                    cutPoint.v
                                                    , isSnapped
                                                );
                                        }
                                        else
                                        {
                                            slicePtB = null;
                                        }
                                    }
                                    else
                                    {
                                        // Without constraints the end point is the cursor or
                                        // snapped position itself, tagged with whether a snap
                                        // produced it.
                                        slicePtB =
                                            new SlicePoint(
                                                new Vector2(
                                                    snappedPtScreen.X
                                                    , snappedPtScreen.Y
                                                )
                                                , isSnapped
                                            );
                                    }
                                }
                                else
                                {
                                    slicePtB = null;
                                }
                            }
                            // Saved after both the Space translation and the end-point placement,
                            // so the next Space move measures travel from this event.
                            mousePtSave = new System.Drawing.Point( e.X, e.Y );
                        }
                        else
                        {
                            // A left drag outside slice-cut mode is handled entirely by the core
                            // handler.
                            OnMouseMove_Core( sender, e );
                        }
                    }
                    break;
                // The right-button gesture edits the cut line just like the left one in slice-cut
                // mode, but it does not require inSliceCutMode. It does still need slicePtA to
                // exist.
                case Mode.rmb:
                    if( e.Button != MouseButtons.Right )
                    {
                        break;
                    }
                    if( slicePtA != null )
                    {
                        // Same translation rules as the left-button branch: Space moves both
                        // points, and Shift, Ctrl or both together limit the direction.
                        if( slicePtB != null
                            && modelDesigner.mainForm.Key_Space_Down )
                        {
                            Vector2 pt = new Vector2( (float)e.X, (float)e.Y );
                            float dx = pt.X - mousePtSave.X;
                            float dy = pt.Y - mousePtSave.Y;
                            if( isSnapped )
                            {
                                dx = snappedPtScreen.X - slicePtB.v.X;
                                dy = snappedPtScreen.Y - slicePtB.v.Y;
                            }
                            if( modelDesigner.mainForm.Key_Shift_Down
                                && modelDesigner.mainForm.Key_Ctrl_Down )
                            {
                                Vector2 move = new Vector2( dx, dy );
                                Vector2 lineNorm =
                                    My3DUtil.NormalizeVector2(
                                        new Vector2(
                                            slicePtB.v.X - slicePtA.v.X
                                            , slicePtB.v.Y - slicePtA.v.Y
                                        )
                                    );
                                Vector2 scalar = Vector2.Dot( move, lineNorm ) * lineNorm;
                                dx = scalar.X;
                                dy = scalar.Y;
                                slicePtA.v.X += dx;
                                slicePtA.v.Y += dy;
                                slicePtB.v.X += dx;
                                slicePtB.v.Y += dy;
                            }
                            else if( modelDesigner.mainForm.Key_Shift_Down )
                            {
                                slicePtA.v.X += dx;
                                slicePtB.v.X += dx;
                            }
                            else if( modelDesigner.mainForm.Key_Ctrl_Down )
                            {
                                slicePtA.v.Y += dy;
                                slicePtB.v.Y += dy;
                            }
                            else
                            {
                                slicePtA.v.X += dx;
                                slicePtA.v.Y += dy;
                                slicePtB.v.X += dx;
                                slicePtB.v.Y += dy;
                            }
                        }
                        else
                        {
                            // Same 4-pixel rule and constraint handling as the left-button branch.
                            if( Math.Abs( snappedPtScreen.X - slicePtA.v.X ) > 4f
                                || Math.Abs( snappedPtScreen.Y - slicePtA.v.Y ) > 4f )
                            {
                                if( VHConstrained
                                    || StepConstrained )
                                {
                                    ReferenceFloat stepConstraint = null;
                                    if( StepConstrained
                                        && modelDesigner.sliceOperation != null )
                                    {
                                        stepConstraint =
                                            new ReferenceFloat(
                                                modelDesigner.sliceOperation.StepAngle
                                            );
                                    }
                                    ReferenceVector2 cutPoint =
                                        SliceOperation.FindConstraintCutPoint(
                                            snappedPtScreen
                                            , slicePtA.v
                                            , stepConstraint
                                            , !StepConstrained2
                                            , out formattedValue
                                        );
                                    cutStateChanged = true;
                                    if( cutPoint != null )
                                    {
                                        slicePtB =
                                            new SlicePoint(
                                                cutPoint.v
                                                , isSnapped
                                            );
                                    }
                                    else
                                    {
                                        slicePtB = null;
                                    }
                                }
                                else
                                {
                                    slicePtB =
                                        new SlicePoint(
                                            new Vector2(
                                                snappedPtScreen.X
                                                , snappedPtScreen.Y
                                            )
                                            , isSnapped
                                        );
                                }
                            }
                            else
                            {
                                slicePtB = null;
                            }
                        }
                        // Only reached when slicePtA exists, so mousePtSave keeps its old value
                        // while no start point has been set.
                        mousePtSave = new System.Drawing.Point( e.X, e.Y );
                    }
                    break;
                // A middle-button drag changes no cut state here. Only the release, which resets
                // mode, affects it.
                case Mode.mmb:
                    if( e.Button != MouseButtons.Middle )
                    {
                        break;
                    }
                    break;
            }
            // The transformation value display is updated only when a constrained search ran. When
            // that happens the origin is cleared and the text is set, possibly to null if the
            // search produced none.
            if( cutStateChanged )
            {
                AbstractGraphicWindow.strTransformationValueDisplay = formattedValue;
                AbstractGraphicWindow.ptTransformationOrigin = null;
            }
        }

        /// <summary>
        /// Finishes the gesture that mode records: it slices if a full line exists, then resets the
        /// cut state. Releases while another operation is current go to OnMouseUp_Core.
        /// </summary>
        public override void OnMouseUp( object sender, MouseEventArgs e )
        {
            if( modelDesigner.currentOperation != this )
            {
                OnMouseUp_Core( sender, e );
                return;
            }
            // A release only counts when it is the same button that started the gesture. Any other
            // button leaves mode and the cut points as they are.
            switch( mode )
            {
                case Mode.lmb:
                    if( e.Button == MouseButtons.Left )
                    {
                        // A left release in slice-cut mode commits the line. Outside slice-cut
                        // mode it is handled by the core handler.
                        if( inSliceCutMode )
                        {
                            // If the drag never got more than 4 pixels from slicePtA, or a
                            // constrained search returned nothing, slicePtB is null and no slice
                            // is made.
                            if( slicePtA != null
                                && slicePtB != null )
                            {
                                // The first argument passed to SliceByScreenLine is true only when
                                // neither endpoint was placed by snapping.
                                bool snapUsed =
                                    !slicePtA.snappingUsed
                                    && !slicePtB.snappingUsed;
                                // The left-button gesture passes false as the last argument, while
                                // the right-button gesture below passes true.
                                modelDesigner.sliceOperation.SliceByScreenLine(
                                    snapUsed
                                    , slicePtA.v
                                    , slicePtB.v
                                    , false
                                );
                            }
                            // The points and slice-cut mode are cleared whether or not a slice
                            // happened, so the next gesture starts from an empty line.
                            slicePtA = null;
                            slicePtB = null;
                            inSliceCutMode = false;
                        }
                        else
                        {
                            OnMouseUp_Core( sender, e );
                        }
                        // mode is reset after every left release, in both slice-cut and core
                        // handling.
                        mode = Mode.none;
                    }
                    break;
                case Mode.rmb:
                    if( e.Button == MouseButtons.Right )
                    {
                        // The right-button release slices whenever both points exist, without
                        // checking inSliceCutMode.
                        if( slicePtA != null
                                    && slicePtB != null )
                        {
                            bool snapUsed =
                                !slicePtA.snappingUsed
                                && !slicePtB.snappingUsed;
                            modelDesigner.sliceOperation.SliceByScreenLine(
                                snapUsed
                                , slicePtA.v
                                , slicePtB.v
                                , true
                            );
                        }
                        // As with the left release, the cut state is cleared even when no slice
                        // was made.
                        slicePtA = null;
                        slicePtB = null;
                        inSliceCutMode = false;
                        mode = Mode.none;
                    }
                    break;
                // A middle release only ends the gesture, because the middle drag changed no cut
                // state.
                case Mode.mmb:
                    if( e.Button == MouseButtons.Middle )
                    {
                        mode = Mode.none;
                    }
                    break;
            }
        }
    }
}
