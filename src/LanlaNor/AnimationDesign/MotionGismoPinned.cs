/*
 * Turns a 2D cursor drag on a translation gizmo into moves of character frames, which may be held
 * by a pinned frame. The cursor delta is first scaled into a world-space vector along one selected
 * gizmo axis or a pair of them. It is then applied in one of two ways. A non-StandardObject
 * character's root with no pinned frame moves the character's Position. Every other case
 * pre-multiplies translations into frame TransformMatrixPrev matrices, and in cascade mode walks
 * up through parents with PassCascadeMoveUpward and back down through children with
 * PassCascadeMoveDownward, using each frame's followParentMoveRate. GetWorldSpaceMovedVector and
 * OnWorldSpaceMoveNew split the NewCursorMovedVector setter into its compute and apply halves, and
 * all three read inherited gizmo state captured at mouse-down.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using SlimDX;
using Matrix = SlimDX.Matrix;
using SlimDX.Direct3D9;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Gizmo variant whose moves can keep a pinned frame in place by re-solving the character root
    /// after the selected or acting frame is translated.
    /// </summary>
    public class MotionGismoPinned : FrameMotionGismo
    {
        public MotionGismoPinned(BaseGraphicWindow graphicWindow)
            : base(graphicWindow)
        {


        }
        /// <summary>
        /// When true, the non-cascade branch is taken even if isCascade is set, and the root matrix
        /// is rewritten so the pinned frame itself is displaced; that branch reads pinnedFrame, so
        /// a pinned frame must be set.
        /// </summary>
        public bool isMovingPinnedFrame = false;
        /// <summary>
        /// When false, cascade moves keep only the length of the transformed vector and replace its
        /// direction with the selected unit axis mapped into the frame's local transform, signed by
        /// the direction sign; when true, the transformed vector is applied as computed.
        /// </summary>
        public bool moveOnStaticAxis = false;

        /// <summary>
        /// Cleared at the start of each cascade move and filled by the up and down passes, so after
        /// a move it lists the frames visited by that move; an entry can appear more than once.
        /// </summary>
        public ArrayList affectedFrames = new ArrayList();
        /// <summary>
        /// Does in one step what GetWorldSpaceMovedVector followed by OnWorldSpaceMoveNew does in
        /// two: compute a world vector from the cursor delta, then apply it to the character or its
        /// frames.
        /// </summary>
        public override Vector2 NewCursorMovedVector
        {
            set
            {
                // The zero-length check also keeps the divisions by value.Length() below from
                // dividing by zero.
                if (value.Length() == 0 || selectedFrame == null)
                {
                    return;
                }
                
                // Set before any branch, so even an axis choice that produces no movement still
                // marks the gizmo for update.
                canUpdate = true;

                Character character = selectedFrame.character as Character;
                Vector3 posPrev = character.Position;

                // Only a non-StandardObject character dragged by its root frame can move as a
                // whole through Position; if a frame is pinned, control falls through to the
                // frame-matrix path so the pin can be honoured.
                if (character.TypeName != "StandardObject" && selectedFrame == selectedFrame.character.frameRoot)
                {//Set the next position
                    if (pinnedFrame == null)
                    {
                        float screenCenterPtToEyeLength = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
                        // The gizmo's world position is taken from the translation row of
                        // moveMatrix.
                        float worldPtToEyeScreenDistance = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(new Vector3(moveMatrix.M41, moveMatrix.M42, moveMatrix.M43));
                        Vector3 vPtToEyeInScreen = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(value);
                        float vPtToEyeInScreenLenth = vPtToEyeInScreen.Length();
                        // World length per cursor unit, scaled by the gizmo's distance relative to
                        // the screen centre's distance; e.g. a transformed length of 0.02 for a
                        // cursor length of 2, distances 10 and 5, gives 0.01 * 10 / 5 = 0.02, and
                        // a delta of (10,0) against axis direction (1,0) then moves 0.2.
                        float multiplier = ((vPtToEyeInScreenLenth / value.Length()) * worldPtToEyeScreenDistance / screenCenterPtToEyeLength);
                        // In orthographic view, apparent size does not change with depth, so the
                        // distance ratio is dropped.
                        if (graphicWindow.orthographicView) { multiplier = vPtToEyeInScreenLenth / value.Length(); }
                        // Plane drag: only the pairs (0,1), (1,2) and (2,0) pick axes; any other
                        // pair leaves both directions zero, so no movement results.
                        if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1)
                        {
                            float x = multiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, value);
                            Vector3 v1 = Vector3.Zero;
                            float y = multiplier * Vector2.Dot(this.SelectedAxisIndex2Dir, value);
                            Vector3 v2 = Vector3.Zero;
                            if (selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1)
                            {
                                // Rows 1 to 3 of the SlimDX row-vector matrix are its transformed
                                // X, Y and Z axes.
                                v1 = new Vector3(moveMatrix.M11, moveMatrix.M12, moveMatrix.M13);
                                v2 = new Vector3(moveMatrix.M21, moveMatrix.M22, moveMatrix.M23);
                            }
                            else if (selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2)
                            {

                                v1 = new Vector3(moveMatrix.M21, moveMatrix.M22, moveMatrix.M23);
                                v2 = new Vector3(moveMatrix.M31, moveMatrix.M32, moveMatrix.M33);

                            }
                            else if (selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0)
                            {

                                v1 = new Vector3(moveMatrix.M31, moveMatrix.M32, moveMatrix.M33);
                                v2 = new Vector3(moveMatrix.M11, moveMatrix.M12, moveMatrix.M13);
                            }
                            // Normalizing strips any scale in moveMatrix so that only the
                            // multiplier sets the distance.
                            v1.Normalize(); v2.Normalize();
                            posPrev = posPrev + x * v1 + y * v2;
                        }
                        else
                        {
                            float x = multiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, value);
                            Vector3 v1 = Vector3.Zero;

                            if (selectedAxisIndex1 == 0)
                            {
                                v1 = new Vector3(moveMatrix.M11, moveMatrix.M12, moveMatrix.M13);
                            }
                            else if (selectedAxisIndex1 == 1)
                            {
                                v1 = new Vector3(moveMatrix.M21, moveMatrix.M22, moveMatrix.M23);
                            }
                            else if (selectedAxisIndex1 == 2)
                            {
                                v1 = new Vector3(moveMatrix.M31, moveMatrix.M32, moveMatrix.M33);
                            }
                            v1.Normalize();
                            posPrev = posPrev + x * v1;
                        }
                        // The character is moved as a whole and the method returns, so no frame
                        // matrix is touched in this case.
                        character.Position = posPrev;
                        return;
                    }
                }
                
                // Same screen-to-world scaling as above, used for every frame-matrix move.
                float eyeBaseScreenCenterPtToEyeLength = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
                float eyeBaseWorldPtToEyeScreenDistance = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(new Vector3(moveMatrix.M41, moveMatrix.M42, moveMatrix.M43));
                Vector3 eyeBasevPtToEyeInScreen = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(value);
                float eyeBasevPtToEyeInScreenLenth = eyeBasevPtToEyeInScreen.Length();
                //distance in screen * distance eye2actor-distanceInScreen2eye2actor/eye2actor
                float eyeBaseMultiplier = ((eyeBasevPtToEyeInScreenLenth / value.Length()) * eyeBaseWorldPtToEyeScreenDistance / eyeBaseScreenCenterPtToEyeLength);
                if (graphicWindow.orthographicView) { eyeBaseMultiplier = eyeBasevPtToEyeInScreenLenth / value.Length(); }
                
                
                Matrix frameCombinedTransformMatrix = selectedFrame.CombinedTransformationMatrix;
                // Axes come from the pose recorded at mouse-down rather than the live pose, so
                // their directions stay fixed while the drag keeps changing the frames.
                frameCombinedTransformMatrix =matrix;//Recorded when mouseDown
                Vector3 movedVect = Vector3.Zero;
                
                //Move at the screen axis
                if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1)
                {
                    
                    float eyeBaseValue1 = eyeBaseMultiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, value);
                    Vector3 v1 = Vector3.Zero;
                    float eyeBaseValue2 = eyeBaseMultiplier * Vector2.Dot(this.SelectedAxisIndex2Dir, value);
                    Vector3 v2 = Vector3.Zero;
                    if (selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1)
                    {
                        // TransformNormal ignores translation, giving the frame's X axis in world
                        // space, which is then scaled by its share of the drag.
                        v1 = Vector3.TransformNormal(new Vector3(1, 0, 0),frameCombinedTransformMatrix);
                        v1.Normalize(); v1 *= eyeBaseValue1;
                        v2 = Vector3.TransformNormal(new Vector3(0, 1, 0), frameCombinedTransformMatrix);
                        v2.Normalize(); v2 *= eyeBaseValue2;
                    }
                    else if (selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2)
                    {
                        v1 = Vector3.TransformNormal(new Vector3(0, 1, 0), frameCombinedTransformMatrix);
                        v1.Normalize(); v1 *= eyeBaseValue1;
                        v2 = Vector3.TransformNormal(new Vector3(0, 0, 1), frameCombinedTransformMatrix);
                        v2.Normalize(); v2 *= eyeBaseValue2;
                    }
                    else if (selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0)
                    {
                        v1 = Vector3.TransformNormal(new Vector3(0, 0, 1), frameCombinedTransformMatrix);
                        v1.Normalize(); v1 *= eyeBaseValue1;
                        v2 = Vector3.TransformNormal(new Vector3(1, 0, 0), frameCombinedTransformMatrix);
                        v2.Normalize(); v2 *= eyeBaseValue2;
                    }
                    // Plane moves add the two axis components into one world vector.
                    movedVect = v1 + v2;
                }
                else//Move around the actor's local axis
                {
                    // Single-axis move; an index outside 0 to 2 leaves movedVect zero, so the
                    // later translations do nothing.
                    float eyeBaseValue1 = eyeBaseMultiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, value);
                    if (selectedAxisIndex1 == 0)
                    {
                        movedVect = Vector3.TransformNormal(new Vector3(1, 0, 0), frameCombinedTransformMatrix);
                        movedVect.Normalize(); movedVect *= eyeBaseValue1;
                    }
                    else if (selectedAxisIndex1 == 1)
                    {
                        movedVect = Vector3.TransformNormal(new Vector3(0, 1, 0), frameCombinedTransformMatrix);
                        movedVect.Normalize(); movedVect *= eyeBaseValue1;
                    }
                    else if (selectedAxisIndex1 == 2)
                    {
                        movedVect = Vector3.TransformNormal(new Vector3(0, 0, 1), frameCombinedTransformMatrix);
                        movedVect.Normalize(); movedVect *= eyeBaseValue1;
                    }
                }
                
                //Save the data
                if ((isCascade == false) || isMovingPinnedFrame)
                {
                    // Stays identity unless the pinned root has to be re-solved, which makes the
                    // root formula in the moving-pinned branch reduce to the inverse of the pinned
                    // frame's matrix times a translation.
                    Matrix pinnedFrameCombineMatrixBase = Matrix.Identity;
                    // The world vector is brought into actingFrame's own axes, because the
                    // translation below is pre-multiplied and so acts in that frame's local space.
                    movedVect = Vector3.TransformNormal(movedVect, Matrix.Invert(actingFrame.CombinedTransformationMatrix));
                    if (pinnedFrame != null && isFrameRootAffected)
                    {
                        
                        // Captured before any matrix changes, so it records the pinned frame's
                        // transform at the start of this move.
                        pinnedFrameCombineMatrixBase = FrameDerived.GetFrameCombineToBaseMarix(this.pinnedFrame);
                        // The local move is reversed here; the root is then re-solved so the
                        // pinned frame returns to the base transform captured just above.
                        movedVect = -movedVect;

                    }


                    if (!isMovingPinnedFrame)
                    {
                        // Pre-multiplying applies the translation before the frame's existing
                        // local transform in SlimDX's row-vector order.
                        actingFrame.TransformMatrixPrev = Matrix.Translation(movedVect) * actingFrame.TransformMatrixPrev;
                        if (pinnedFrame != null && isFrameRootAffected)
                        {
                            Matrix pinnedFrameCombineMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinnedFrame);
                            // The new root matrix satisfies pinnedFrameCombineMatrix * root =
                            // base, so the pinned frame's combined matrix equals what was captured
                            // before actingFrame moved.
                            pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedFrameCombineMatrix) * pinnedFrameCombineMatrixBase;
                        }
                        
                    }
                    else
                    {

                        Matrix pinnedFrameCombineMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinnedFrame);
                        // Here the pinned frame's matrix becomes Translation(-movedVect) * base;
                        // when isFrameRootAffected is true, movedVect was already negated, so the
                        // pinned frame gets the original local move, and otherwise base is
                        // identity and it gets the negated move.
                        pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedFrameCombineMatrix) * Matrix.Translation(-movedVect) * pinnedFrameCombineMatrixBase;
                    }
                }
                else
                {
                    // Cascade move with a pinned frame that affects the root: the chain is moved
                    // up from actingFrame and back down, then the root is re-solved.
                    if (pinnedFrame != null && isFrameRootAffected)
                    {
                        // The world vector is negated before any local conversion, unlike the
                        // non-cascade branch, which negates after converting.
                        movedVect = -movedVect;
                        
                        // +1, -1 or 0 from whether the negated move points along, against or
                        // across the selected mouse-down axis; e.g. movedVect (-0.3,0,0) with X
                        // axis (1,0,0) gives -1, and 0 zeroes every axis-rewritten move below.
                        int combineSignAwayFromPinnedFrame = 1;
                        switch (selectedAxisIndex1)
                        {
                            case 0:
                                combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(1f, 0, 0), matrix)));
                                break;
                            case 1:
                                combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 1f, 0), matrix)));
                                break;
                            case 2:
                                combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 0, 1f), matrix)));
                                break;
                        }
                        // Taken before actingFrame or any cascade frame changes, so the root can
                        // be re-solved to it at the end.
                        Matrix pinnedFrameCombineMatrixBase = FrameDerived.GetFrameCombineToBaseMarix(this.pinnedFrame);
                        Vector3 movedVect1 = Vector3.TransformNormal(movedVect, Matrix.Invert(actingFrame.CombinedTransformationMatrix));
                        
                        
                        if (moveOnStaticAxis == false)
                        {
                            Vector3 vectMore = Vector3.Zero;
                            switch (selectedAxisIndex1)
                            {
                                case 0:
                                    vectMore = new Vector3(1f, 0, 0);
                                    break;
                                case 1:
                                    vectMore = new Vector3(0, 1f, 0);
                                    break;
                                case 2:
                                    vectMore = new Vector3(0, 0, 1f);
                                    break;
                            }
                            // The unit axis is mapped through the inverse of the frame's local
                            // matrix; e.g. length 0.5, sign -1 and a mapped axis of (0,1,0) give
                            // (0,-0.5,0).
                            vectMore = Vector3.TransformNormal(vectMore, Matrix.Invert(actingFrame.TransformMatrixPrev));
                            vectMore.Normalize();
                            movedVect1 = combineSignAwayFromPinnedFrame * movedVect1.Length() * vectMore;
                        }

                        // actingFrame moves by the full local amount; the cascade passes below
                        // scale the other frames from it.
                        actingFrame.TransformMatrixPrev = Matrix.Translation(movedVect1) * actingFrame.TransformMatrixPrev;
                        affectedFrames.Clear();
                        // actingFrame is added here and added again as the first entry of
                        // PassCascadeMoveUpward, so it appears twice; Count > 2 therefore holds
                        // only when a parent was reached.
                        affectedFrames.Add(actingFrame);
                        // Starts at 1 and is divided by each followParentMoveRate component
                        // crossed going up; e.g. rates 0.5 and then 0.25 give 1 → 2 → 8.
                        float multiplier1 = 1;
                        PassCascadeMoveUpward(actingFrame, selectedAxisIndex1, ref multiplier1, affectedFrames);

                        if (affectedFrames.Count > 2)
                        {
                            
                            // The last frame added is the highest one the upward walk reached,
                            // where the downward pass starts.
                            FrameDerived frame1 = (FrameDerived)affectedFrames[affectedFrames.Count - 1];
                            
                            // Negating again restores the sign the world vector had before it was
                            // flipped for this branch.
                            Vector3 vect2 = -movedVect;

                            // A frame whose subtree holds the pinned frame is moved the other way,
                            // as Contains decides.
                            if (pinnedFrame != null && FrameDerived.Contains(frame1, pinnedFrame))
                            {

                                vect2 = -vect2;
                            }
                            // The accumulated multiplier scales the move for the top frame before
                            // it is brought into that frame's local space.
                            Vector3 movedVect2 = Vector3.TransformNormal(multiplier1 * vect2, Matrix.Invert(frame1.CombinedTransformationMatrix));
                            if (moveOnStaticAxis == false)
                            {
                                Vector3 vectMore = Vector3.Zero;
                                switch (selectedAxisIndex1)
                                {
                                    case 0:
                                        vectMore = new Vector3(1f, 0, 0);
                                        break;
                                    case 1:
                                        vectMore = new Vector3(0, 1f, 0);
                                        break;
                                    case 2:
                                        vectMore = new Vector3(0, 0, 1f);
                                        break;
                                }
                                // A parentless top frame uses the raw unit axis; otherwise the
                                // axis is mapped into its local matrix like actingFrame's.
                                if (frame1.parentFrame != null)
                                {
                                    vectMore = Vector3.TransformNormal(vectMore, Matrix.Invert(frame1.TransformMatrixPrev));
                                    vectMore.Normalize();
                                }
                                movedVect2 = (vectMore * movedVect2.Length() * (float)combineSignAwayFromPinnedFrame);
                            }
                            frame1.TransformMatrixPrev = Matrix.Translation(movedVect2) * frame1.TransformMatrixPrev;

                            // Walks down from the top frame with the same world direction and
                            // sign; actingFrame is passed as the stop frame, so it is not moved a
                            // second time and its own subtree is not visited.
                            PassCascadeMoveDownward(frame1, selectedAxisIndex1, -movedVect, combineSignAwayFromPinnedFrame, multiplier1,
                                affectedFrames, actingFrame);
                        }
                        Matrix pinnedFrameCombineMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinnedFrame);
                        // Same re-solve as in the non-cascade branch, now after every cascade
                        // frame has moved, so the pinned frame ends at its captured base
                        // transform.
                        pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedFrameCombineMatrix) * pinnedFrameCombineMatrixBase;
                    }
                    else
                    {
                        // Without a pinned root, selectedFrame, not actingFrame, takes the move in
                        // its own local space, with no axis rewrite.
                        Vector3 movedVect1 = Vector3.TransformNormal(movedVect,Matrix.Invert(selectedFrame.CombinedTransformationMatrix));
                        selectedFrame.TransformMatrixPrev = Matrix.Translation(movedVect1) * selectedFrame.TransformMatrixPrev;
                        affectedFrames.Clear();
                        // Sign is taken from the unnegated world vector here, since no flip
                        // happened in this branch.
                        int combineSignAwayFromPinnedFrame = 1;
                        switch (selectedAxisIndex1)
                        {
                            case 0:
                                combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(1f, 0, 0), matrix)));
                                break;
                            case 1:
                                combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 1f, 0), matrix)));
                                break;
                            case 2:
                                combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 0, 1f), matrix)));
                                break;
                        }
                        // No upward walk: multiplier starts at 1 and there is no stop frame, so
                        // every eligible descendant of selectedFrame follows.
                        PassCascadeMoveDownward(selectedFrame, selectedAxisIndex1, movedVect, combineSignAwayFromPinnedFrame, 1,
                                affectedFrames,null);
                    }
                }
                
            }
        }
        /// <summary>
        /// Adds the frame, then climbs to its parent only while the frame's rate on the chosen axis
        /// is nonzero and it is not a cascade stop bone. The frame that ends the chain is still
        /// added. Each climb divides the by-ref multiplier by the rate of the frame being left, and
        /// multiplying back down by the same rates in PassCascadeMoveDownward undoes these
        /// divisions step by step. An axis index outside 0 to 2 ends the walk after the first add.
        /// </summary>
        private void PassCascadeMoveUpward(FrameDerived frame,int axisIndex,ref float multiplier,ArrayList frames)
        {
            if (frame != null)
            {
                frames.Add(frame);
                if (frame.parentFrame != null)
                {
                    Vector3 vMul1 = frame.designPurposeProperties.followParentMoveRate;
                    switch (axisIndex)
                    {
                        case 0:
                            if (vMul1.X != 0 && frame.isCascadStopBone==false)
                            {
                                multiplier = multiplier / vMul1.X;
                                PassCascadeMoveUpward(frame.parentFrame, axisIndex, ref multiplier, frames);
                            }
                            break;
                        case 1:
                            if (vMul1.Y != 0 && frame.isCascadStopBone == false)
                            {
                                multiplier = multiplier / vMul1.Y;
                                PassCascadeMoveUpward(frame.parentFrame, axisIndex, ref multiplier, frames);
                            }
                            break;
                        case 2:
                            if (vMul1.Z != 0 && frame.isCascadStopBone == false)
                            {
                                multiplier = multiplier / vMul1.Z;
                                PassCascadeMoveUpward(frame.parentFrame, axisIndex, ref multiplier, frames);
                            }
                            break;

                    }

                }
            }
        }
        /// <summary>
        /// Adds the frame, then visits its direct child bones depth-first, skipping stopFrame and
        /// any child that has a zero rate on the axis or is a stop bone; a skipped child's whole
        /// branch is left unmoved. Each moved child gets multiplier times its rate times vMoved,
        /// brought into its local space, and is recursed into. Only the starting frame and moved
        /// descendants are added to frames.
        /// </summary>
        private void PassCascadeMoveDownward(FrameDerived frame, int axisIndex,Vector3 vMoved ,int dirSign,float multiplier, ArrayList frames, FrameDerived stopFrame)
        {


            if (frame != null)
            {
                frames.Add(frame);
                // A stopFrame that is itself the start is added but has no children visited.
                if (frame != stopFrame)
                {
                    foreach (FrameDerived frame1 in FrameDerived.FindDirectChildBoneFrames(frame, true))
                    {
                        {
                            Vector3 vMul1 = frame1.designPurposeProperties.followParentMoveRate;
                            float multiplierParent = multiplier;
                            if (frame1 != stopFrame)
                            {
                                bool isToMove = false;
                                Vector3 vectMore = Vector3.Zero;
                                switch (axisIndex)
                                {
                                    case 0:
                                        if (vMul1.X != 0 && frame1.isCascadStopBone == false)
                                        {
                                            // multiplier is a by-value parameter; it is restored
                                            // after each child is moved, so each sibling gets
                                            // only its own rate on top of the parent's.
                                            multiplier = multiplier * vMul1.X;
                                            vectMore = new Vector3(1f, 0, 0);
                                            isToMove = true;
                                        }
                                        break;
                                    case 1:
                                        if (vMul1.Y != 0 && frame1.isCascadStopBone == false)
                                        {
                                            multiplier = multiplier * vMul1.Y;
                                            vectMore = new Vector3(0, 1f, 0);
                                            isToMove = true;
                                        }
                                        break;
                                    case 2:
                                        if (vMul1.Z != 0 && frame1.isCascadStopBone == false)
                                        {
                                            multiplier = multiplier * vMul1.Z;
                                            vectMore = new Vector3(0, 0, 1f);
                                            isToMove = true;
                                        }
                                        break;
                                }
                                if (isToMove)
                                {


                                    Vector3 vv2 = vMoved;

                                    // As with the top frame, a child whose subtree holds the
                                    // pinned frame moves opposite to the others.
                                    if (pinnedFrame != null && FrameDerived.Contains(frame1, pinnedFrame))
                                    {

                                        vv2 = -vv2;
                                    }

                                    // The compounded multiplier scales the world move before it is
                                    // brought into the child's local space.
                                    Vector3 movedVect2 = Vector3.TransformNormal(multiplier * vv2, Matrix.Invert(frame1.CombinedTransformationMatrix));
                                    if (moveOnStaticAxis == false)
                                    {
                                        float movedLen = movedVect2.Length();
                                        vectMore = Vector3.TransformNormal(vectMore, Matrix.Invert(frame1.TransformMatrixPrev));
                                        vectMore.Normalize();
                                        // The length is kept, the direction becomes the mapped
                                        // unit axis, and a dirSign of 0 zeroes the move.
                                        movedVect2 = vectMore * movedLen * (float)dirSign;
                                    }


                                    // Pre-multiplied so the move acts in the child's local space,
                                    // as for actingFrame.
                                    frame1.TransformMatrixPrev = Matrix.Translation(movedVect2) * frame1.TransformMatrixPrev;

                                    // The child's compounded multiplier is passed down, so
                                    // grandchildren multiply their own rate onto it; e.g. 2 × 0.5
                                    // = 1.
                                    PassCascadeMoveDownward(frame1, axisIndex, vMoved, dirSign, multiplier, frames, stopFrame);
                                    multiplier = multiplierParent;

                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the world-space move for a cursor delta without changing any frame, though it
        /// still sets canUpdate. It returns zero for a zero delta, a missing selection or an
        /// unrecognised axis choice. For a movable non-StandardObject root with no pinned frame,
        /// axes come from moveMatrix; otherwise they come from the mouse-down matrix.
        /// </summary>
        public Vector3 GetWorldSpaceMovedVector(Vector2 cursorMovedVector)
        {
             

            // Also keeps the divisions by cursorMovedVector.Length() below from dividing by zero.
            if (cursorMovedVector.Length() == 0 || selectedFrame == null)
            {
                return Vector3.Zero;
            }
            canUpdate = true;
            Character character = selectedFrame.character as Character;

            if (character.TypeName != "StandardObject" && selectedFrame == selectedFrame.character.frameRoot)
            {//Set the next position
                if (pinnedFrame == null)
                {
                    float screenCenterPtToEyeLength = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
                    float worldPtToEyeScreenDistance = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(new Vector3(moveMatrix.M41, moveMatrix.M42, moveMatrix.M43));
                    Vector3 vPtToEyeInScreen = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(cursorMovedVector);
                    float vPtToEyeInScreenLenth = vPtToEyeInScreen.Length();
                    // Same scaling as in the setter; e.g. 0.01 world units per cursor unit,
                    // distances 10 and 5, gives 0.02.
                    float multiplier = ((vPtToEyeInScreenLenth / cursorMovedVector.Length()) * worldPtToEyeScreenDistance / screenCenterPtToEyeLength);
                    if (graphicWindow.orthographicView) { multiplier = vPtToEyeInScreenLenth / cursorMovedVector.Length(); }
                    if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1)
                    {
                        float x = multiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);
                        Vector3 v1 = Vector3.Zero;
                        float y = multiplier * Vector2.Dot(this.SelectedAxisIndex2Dir, cursorMovedVector);
                        Vector3 v2 = Vector3.Zero;
                        if (selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1)
                        {
                            v1 = new Vector3(moveMatrix.M11, moveMatrix.M12, moveMatrix.M13);
                            v2 = new Vector3(moveMatrix.M21, moveMatrix.M22, moveMatrix.M23);
                        }
                        else if (selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2)
                        {

                            v1 = new Vector3(moveMatrix.M21, moveMatrix.M22, moveMatrix.M23);
                            v2 = new Vector3(moveMatrix.M31, moveMatrix.M32, moveMatrix.M33);

                        }
                        else if (selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0)
                        {

                            v1 = new Vector3(moveMatrix.M31, moveMatrix.M32, moveMatrix.M33);
                            v2 = new Vector3(moveMatrix.M11, moveMatrix.M12, moveMatrix.M13);
                        }
                        v1.Normalize(); v2.Normalize();
                        // Plane move along the two normalized gizmo axes, matching what the setter
                        // adds to Position.
                        return x * v1 + y * v2;
                    }
                    else
                    {
                        float x = multiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);
                        Vector3 v1 = Vector3.Zero;

                        if (selectedAxisIndex1 == 0)
                        {
                            v1 = new Vector3(moveMatrix.M11, moveMatrix.M12, moveMatrix.M13);
                        }
                        else if (selectedAxisIndex1 == 1)
                        {
                            v1 = new Vector3(moveMatrix.M21, moveMatrix.M22, moveMatrix.M23);
                        }
                        else if (selectedAxisIndex1 == 2)
                        {
                            v1 = new Vector3(moveMatrix.M31, moveMatrix.M32, moveMatrix.M33);
                        }
                        v1.Normalize();
                        // Single-axis move along the normalized gizmo axis.
                        return x * v1;
                    }
                }
            }

            // Frame path: the scaling is the same, but axes come from the mouse-down matrix below.
            float eyeBaseScreenCenterPtToEyeLength = graphicWindow.cursorClerk.GetScreenCenterPtToEyeLength();
            float eyeBaseWorldPtToEyeScreenDistance = graphicWindow.cursorClerk.GetWorldPtToEyeScreenDistance(new Vector3(moveMatrix.M41, moveMatrix.M42, moveMatrix.M43));
            Vector3 eyeBasevPtToEyeInScreen = graphicWindow.cursorClerk.TransformScreenNormalVectorIntoWoldSpaceNormalVector(cursorMovedVector);
            float eyeBasevPtToEyeInScreenLenth = eyeBasevPtToEyeInScreen.Length();
            //distance in screen * distance eye2actor-distanceInScreen2eye2actor/eye2actor
            float eyeBaseMultiplier = ((eyeBasevPtToEyeInScreenLenth / cursorMovedVector.Length()) * eyeBaseWorldPtToEyeScreenDistance / eyeBaseScreenCenterPtToEyeLength);
            if (graphicWindow.orthographicView) { eyeBaseMultiplier = eyeBasevPtToEyeInScreenLenth / cursorMovedVector.Length(); }


            Matrix frameCombinedTransformMatrix = selectedFrame.CombinedTransformationMatrix;
            // Directions use the pose recorded at mouse-down, so the same cursor delta gives the
            // same vector throughout a drag.
            frameCombinedTransformMatrix = matrix;//Recorded when mouseDown
            Vector3 movedVect = Vector3.Zero;

            //Move at the screen axis
            if (selectedAxisIndex1 != -1 && selectedAxisIndex2 != -1)
            {

                float eyeBaseValue1 = eyeBaseMultiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);
                Vector3 v1 = Vector3.Zero;
                float eyeBaseValue2 = eyeBaseMultiplier * Vector2.Dot(this.SelectedAxisIndex2Dir, cursorMovedVector);
                Vector3 v2 = Vector3.Zero;
                if (selectedAxisIndex1 == 0 && selectedAxisIndex2 == 1)
                {
                    v1 = Vector3.TransformNormal(new Vector3(1, 0, 0), frameCombinedTransformMatrix);
                    v1.Normalize(); v1 *= eyeBaseValue1;
                    v2 = Vector3.TransformNormal(new Vector3(0, 1, 0), frameCombinedTransformMatrix);
                    v2.Normalize(); v2 *= eyeBaseValue2;
                }
                else if (selectedAxisIndex1 == 1 && selectedAxisIndex2 == 2)
                {
                    v1 = Vector3.TransformNormal(new Vector3(0, 1, 0), frameCombinedTransformMatrix);
                    v1.Normalize(); v1 *= eyeBaseValue1;
                    v2 = Vector3.TransformNormal(new Vector3(0, 0, 1), frameCombinedTransformMatrix);
                    v2.Normalize(); v2 *= eyeBaseValue2;
                }
                else if (selectedAxisIndex1 == 2 && selectedAxisIndex2 == 0)
                {
                    v1 = Vector3.TransformNormal(new Vector3(0, 0, 1), frameCombinedTransformMatrix);
                    v1.Normalize(); v1 *= eyeBaseValue1;
                    v2 = Vector3.TransformNormal(new Vector3(1, 0, 0), frameCombinedTransformMatrix);
                    v2.Normalize(); v2 *= eyeBaseValue2;
                }
                movedVect = v1 + v2;
            }
            else//Move around the actor's local axis
            {
                float eyeBaseValue1 = eyeBaseMultiplier * Vector2.Dot(this.SelectedAxisIndex1Dir, cursorMovedVector);
                if (selectedAxisIndex1 == 0)
                {
                    movedVect = Vector3.TransformNormal(new Vector3(1, 0, 0), frameCombinedTransformMatrix);
                    movedVect.Normalize(); movedVect *= eyeBaseValue1;
                }
                else if (selectedAxisIndex1 == 1)
                {
                    movedVect = Vector3.TransformNormal(new Vector3(0, 1, 0), frameCombinedTransformMatrix);
                    movedVect.Normalize(); movedVect *= eyeBaseValue1;
                }
                else if (selectedAxisIndex1 == 2)
                {
                    movedVect = Vector3.TransformNormal(new Vector3(0, 0, 1), frameCombinedTransformMatrix);
                    movedVect.Normalize(); movedVect *= eyeBaseValue1;
                }
            }
            // Zero when the axis indices match none of the handled cases.
            return movedVect;
        }
        /// <summary>
        /// Applies a world-space move, such as one returned by GetWorldSpaceMovedVector, by the
        /// same rules as the second half of the NewCursorMovedVector setter. A zero vector or no
        /// selection does nothing.
        /// </summary>
        public void OnWorldSpaceMoveNew(Vector3 vMoved)
        {
            if (vMoved.Length() == 0 || selectedFrame == null)
            {
                return;
            }
            
            canUpdate = true;

            Character character = selectedFrame.character as Character;
            
            // One combined test replaces the setter's nested checks; a pinned frame sends even the
            // root through the frame-matrix path.
            if (character.TypeName != "StandardObject" && selectedFrame == selectedFrame.character.frameRoot && pinnedFrame == null)
            {
                // The vector is added as given, with no further scaling.
                character.Position = character.Position + vMoved; 
                return;
            }
            
            // From here on, the branches repeat the setter's apply logic with vMoved in place of
            // the computed vector.
            Vector3 movedVect = vMoved;
            //Save the data
            if ((isCascade == false) || isMovingPinnedFrame)
            {
                Matrix pinnedFrameCombineMatrixBase = Matrix.Identity;
                // Local to actingFrame, because the pre-multiplied translation below acts in that
                // frame's space.
                movedVect = Vector3.TransformNormal(movedVect, Matrix.Invert(actingFrame.CombinedTransformationMatrix));
                if (pinnedFrame != null && isFrameRootAffected)
                {
                    
                    pinnedFrameCombineMatrixBase = FrameDerived.GetFrameCombineToBaseMarix(this.pinnedFrame);
                    // Reversed so that re-solving the root against the base captured just above
                    // returns the pinned frame to its start transform.
                    movedVect = -movedVect;
                }
                if (!isMovingPinnedFrame)
                {
                    actingFrame.TransformMatrixPrev = Matrix.Translation(movedVect) * actingFrame.TransformMatrixPrev;
                    if (pinnedFrame != null && isFrameRootAffected)
                    {
                        Matrix pinnedFrameCombineMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinnedFrame);
                        // Solves the root so that the pinned frame's combine-to-root matrix times
                        // the root equals the captured base.
                        pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedFrameCombineMatrix) * pinnedFrameCombineMatrixBase;
                    }
                }
                else
                {
                    
                    Matrix pinnedFrameCombineMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinnedFrame);
                    // With isFrameRootAffected true, the negation above makes this apply the
                    // original local move to the pinned frame; otherwise base is identity and the
                    // pinned frame gets the negated move.
                    pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedFrameCombineMatrix) * Matrix.Translation(-movedVect) * pinnedFrameCombineMatrixBase;
                }
            }
            else
            {
                if (pinnedFrame != null && isFrameRootAffected)
                {
                   // Negated in world space before the sign test and local conversion, as in the
                   // setter.
                   movedVect = -movedVect;
    
                    int combineSignAwayFromPinnedFrame = 1;
                    switch (selectedAxisIndex1)
                    {
                        case 0:
                            // Sign of the negated move along the mouse-down axis; 0 for a
                            // perpendicular move zeroes every rewritten move.
                            combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(1f, 0, 0), matrix)));
                            break;
                        case 1:
                            combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 1f, 0), matrix)));
                            break;
                        case 2:
                            combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 0, 1f), matrix)));
                            break;
                    }
                    // Captured before actingFrame or the cascade frames change.
                    Matrix pinnedFrameCombineMatrixBase = FrameDerived.GetFrameCombineToBaseMarix(this.pinnedFrame);
                    Vector3 movedVect1 = Vector3.TransformNormal(movedVect, Matrix.Invert(actingFrame.CombinedTransformationMatrix));
                    
                    if (moveOnStaticAxis == false)
                    {
                        Vector3 vectMore = Vector3.Zero;
                        switch (selectedAxisIndex1)
                        {
                            case 0:
                                vectMore = new Vector3(1f, 0, 0);
                                break;
                            case 1:
                                vectMore = new Vector3(0, 1f, 0);
                                break;
                            case 2:
                                vectMore = new Vector3(0, 0, 1f);
                                break;
                        }
                        // The unit axis is mapped into actingFrame's local matrix; the length is
                        // kept from the transformed vector and the sign from the dot test.
                        vectMore = Vector3.TransformNormal(vectMore, Matrix.Invert(actingFrame.TransformMatrixPrev));
                        vectMore.Normalize();
                        movedVect1 = combineSignAwayFromPinnedFrame * movedVect1.Length() * vectMore;
                    }
                    actingFrame.TransformMatrixPrev = Matrix.Translation(movedVect1) * actingFrame.TransformMatrixPrev;
                    affectedFrames.Clear();
                    affectedFrames.Add(actingFrame);
                    float multiplier1 = 1;
                    // Fills affectedFrames up the parent chain and leaves multiplier1 as 1 divided
                    // by each crossed rate.
                    PassCascadeMoveUpward(actingFrame, selectedAxisIndex1, ref multiplier1, affectedFrames);

                    // actingFrame is listed twice, so this block runs only when a parent joined
                    // the chain.
                    if (affectedFrames.Count > 2)
                    {
                        
                        // The highest frame reached, where the downward pass begins.
                        FrameDerived frame1 = (FrameDerived)affectedFrames[affectedFrames.Count - 1];
                        Vector3 vect2 = -movedVect;
                        if (pinnedFrame != null && FrameDerived.Contains(frame1, pinnedFrame))
                        {
                            vect2 = -vect2;
                        }
                        // The accumulated multiplier makes the top frame's share large enough that
                        // multiplying back down by the rates scales it toward the acting frame's
                        // level.
                        Vector3 movedVect2 = Vector3.TransformNormal(multiplier1 * vect2, Matrix.Invert(frame1.CombinedTransformationMatrix));
                        if (moveOnStaticAxis == false)
                        {
                            Vector3 vectMore = Vector3.Zero;
                            switch (selectedAxisIndex1)
                            {
                                case 0:
                                    vectMore = new Vector3(1f, 0, 0);
                                    break;
                                case 1:
                                    vectMore = new Vector3(0, 1f, 0);
                                    break;
                                case 2:
                                    vectMore = new Vector3(0, 0, 1f);
                                    break;
                            }
                            if (frame1.parentFrame != null)
                            {
                                vectMore = Vector3.TransformNormal(vectMore, Matrix.Invert(frame1.TransformMatrixPrev));
                                vectMore.Normalize();
                            }
                            movedVect2 = vectMore * movedVect2.Length() * (float)combineSignAwayFromPinnedFrame;
                        }
                        // Pre-multiplied into the top frame's local matrix.
                        frame1.TransformMatrixPrev = Matrix.Translation(movedVect2) * frame1.TransformMatrixPrev;

                        // actingFrame is the stop frame, so the pass neither moves it again nor
                        // enters its subtree.
                        PassCascadeMoveDownward(frame1, selectedAxisIndex1, -movedVect, combineSignAwayFromPinnedFrame, multiplier1,
                            affectedFrames, actingFrame);
                    }
                    Matrix pinnedFrameCombineMatrix = FrameDerived.GetFrameCombineToRootFrameMarix(this.pinnedFrame);
                    // The re-solve runs after all cascade moves, so the pinned frame's combined
                    // transform ends equal to the captured base.
                    pinnedFrame.character.frameRoot.TransformMatrixPrev = Matrix.Invert(pinnedFrameCombineMatrix) * pinnedFrameCombineMatrixBase;
                }
                else
                {
                    // Without a pinned root, selectedFrame takes the move locally and then drives
                    // its descendants.
                    Vector3 movedVect1 = Vector3.TransformNormal(movedVect, Matrix.Invert(selectedFrame.CombinedTransformationMatrix));
                    selectedFrame.TransformMatrixPrev = Matrix.Translation(movedVect1) * selectedFrame.TransformMatrixPrev;
                    affectedFrames.Clear();
                    int combineSignAwayFromPinnedFrame = 1;
                    switch (selectedAxisIndex1)
                    {
                        case 0:
                            // Sign from the unnegated vector along the mouse-down axis.
                            combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(1f, 0, 0), matrix)));
                            break;
                        case 1:
                            combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 1f, 0), matrix)));
                            break;
                        case 2:
                            combineSignAwayFromPinnedFrame = Math.Sign(Vector3.Dot(movedVect, Vector3.TransformNormal(new Vector3(0, 0, 1f), matrix)));
                            break;
                    }
                    // Full descendant pass with multiplier 1 and no stop frame.
                    PassCascadeMoveDownward(selectedFrame, selectedAxisIndex1, movedVect, combineSignAwayFromPinnedFrame, 1,
                            affectedFrames, null);
                }
            }
            
        }
    }
}
