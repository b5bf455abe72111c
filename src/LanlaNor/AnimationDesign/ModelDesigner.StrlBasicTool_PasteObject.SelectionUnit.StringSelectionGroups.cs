/*
 * Orders the groups in selectionGroups into one open chain and lines up their orientation frames
 * along it. The first pass repeatedly links chain ends whose centers are nearest, refusing any
 * link that would close a ring, then walks the links into an ordered list. It fits a curve through
 * the centers to build open-loop and closed-loop frames whose X follows the tangent, then passes a
 * consistent up (Y) axis from each group to the next in matrix_XXX. The second pass clears the
 * links, relinks by the smallest twist between up axes, and repeats the up-axis pass in the new
 * order. UnifyMatrices picks one of two unification routines by a flag on op.
 */
#define CONSIDER_COLINEARS
#undef DEBUG_DOODADS
#undef DEBUG_COPYONMESH

#undef NO_SNAP_INITIAL_ORIENTATION

using Microsoft.Win32;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using Color = System.Drawing.Color;
using RectangleF = System.Drawing.RectangleF;


namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class StrlBasicTool_PasteObject : StrlBasicTool_GenericTool
        {
            public partial class SelectionUnit
            {
                /// <summary>
                /// Works only through fields of the groups in selectionGroups: the
                /// adjGroupA/adjGroupB links, index, matrix_XXX, matrixOpenLoop and
                /// matrixCloseLoop. Every element must be a SelectionGroup, since each access casts
                /// to it. With zero groups no walk starts. With one group the chain holds one
                /// entry, so all matrix work is skipped because it needs at least two.
                /// </summary>
                void StringSelectionGroups2()
                {
                    SelectionGroup lastJoinedA, lastJoinedB, previousGroup, currentGroup;
                    int groupIndex;
                
                    {
                        // Numbers each group by its list position before linking. The second pass
                        // renumbers them the same way.
                        for(groupIndex=0; groupIndex < selectionGroups.Count; groupIndex++)
                        {
                            ((SelectionGroup)selectionGroups[groupIndex]).index = groupIndex;
                        }

                        lastJoinedA = (SelectionGroup) null;
                        lastJoinedB = (SelectionGroup) null;
                        bool joined;
                        // Repeats full sweeps until a sweep makes no link. In each sweep every
                        // starting group i can add at most one link, to the eligible partner that
                        // is best for that i alone. Links are never undone, and each one merges
                        // two separate chains, so the loop ends after at most Count - 1 links.
                        do {
                            {
                                joined = false;

                                for(int i=0; i < selectionGroups.Count; i++)
                                {
                                    float bestDistance;

                                    {
                                        // The best score is reset for each i, so a link is chosen
                                        // per group rather than over all pairs at once.
                                        bestDistance = float.MaxValue; //initialize error

                                        SelectionGroup bestGroupA;
                                        SelectionGroup bestGroupB;

                                        {
                                            bestGroupA = null;
                                            bestGroupB = null;

                                            SelectionGroup groupA = (SelectionGroup) selectionGroups[i];

                                            // Slot A is filled before slot B, so a group with a
                                            // free slot has at most one neighbour. Such a group is
                                            // a chain end or stands alone. A group with two
                                            // neighbours sits inside a chain and can take no more
                                            // links.
                                            if(groupA.adjGroupA == null || groupA.adjGroupB == null)
                                            {
                                                //find other

                                                for(int j=i + 1; j < selectionGroups.Count; j++)
                                                {
                                                    // Partners are searched only after position i, so
                                                    // each unordered pair is weighed once per sweep,
                                                    // from its lower index.
                                                    SelectionGroup groupB = (SelectionGroup) selectionGroups[j];

                                                    if(groupB.adjGroupA == null || groupB.adjGroupB == null)
                                                    {
                                                        // Rejects pairs that are already linked to each
                                                        // other. Without this check, the two ends of a
                                                        // two-group chain could gain a second link between
                                                        // the same groups.
                                                        if(groupA.adjGroupA != groupB && groupA.adjGroupB != groupB && groupB.adjGroupA != groupA && groupB.adjGroupB != groupA)
                                                        {
                                                            //check for loop
                                                            bool noLoop = true;

                                                            // A groupB with no neighbours cannot close a ring,
                                                            // so the walk is needed only when it already belongs
                                                            // to a chain.
                                                            if(groupB.adjGroupA != null || groupB.adjGroupB != null)
                                                            {
                                                                //one is not null, so check for loops

                                                                SelectionGroup previous = groupA;
                                                                SelectionGroup current = groupB;

                                                                // Walks away from groupB along its chain. groupB has
                                                                // a free slot, so it is a chain end and the walk
                                                                // runs to the far end. previous starts as groupA,
                                                                // which is not groupB's neighbour, so the first step
                                                                // may take either slot.
                                                                while(true)
                                                                {
                                                                    SelectionGroup next = (SelectionGroup)null;

                                                                    // Steps to the neighbour that is not the group just
                                                                    // left, trying slot A first. A group with no such
                                                                    // neighbour leaves next null and ends the walk.
                                                                    if(current.adjGroupA != null && current.adjGroupA != previous)
                                                                        next = current.adjGroupA;
                                                                    else if(current.adjGroupB != null && current.adjGroupB != previous)
                                                                        next = current.adjGroupB;

                                                                    // Stopping on a return to groupB keeps the walk from
                                                                    // circling a closed ring forever.
                                                                    if(next == null || next == groupB) //end of the loop or all the way back to start of the loop
                                                                        break;

                                                                    // If the far end is groupA, both groups are ends of
                                                                    // the same chain and linking them would close it
                                                                    // into a ring. Example: for a chain A–C–B, the walk
                                                                    // goes B to C to A and sets noLoop false.
                                                                    if(next == groupA)
                                                                    {
                                                                        noLoop = false;
                                                                        break;
                                                                    }
                                                
                                                                    previous = current;
                                                                    current = next;
                                                                }
                                                            }

                                                            if(noLoop)
                                                            {
                                                                float distance;

                                                                // Scores the pair by the straight-line distance
                                                                // between the group centers. Because the test is
                                                                // strict less-than, the earliest of several equally
                                                                // near partners is kept.
                                                                Vector3 delta = groupA.center - groupB.center;                                           

                                                                distance = delta.Length(); //distance between the centers

                                                                if(distance < bestDistance)
                                                                {
                                                                    bestDistance = distance;

                                                                    bestGroupA = groupA;
                                                                    bestGroupB = groupB;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Links the best pair found for this i by filling the
                                            // first empty slot on each side. Both groups were
                                            // checked to have a free slot, so no group ever holds
                                            // more than two neighbours.
                                            if(bestGroupA != null)
                                            {
                                                if(bestGroupA.adjGroupA == null)
                                                    bestGroupA.adjGroupA = bestGroupB;
                                                else
                                                    bestGroupA.adjGroupB = bestGroupB;

                                                if(bestGroupB.adjGroupA == null)
                                                    bestGroupB.adjGroupA = bestGroupA;
                                                else
                                                    bestGroupB.adjGroupB = bestGroupA;

                                                lastJoinedA = bestGroupA;
                                                lastJoinedB = bestGroupB;
                                                // A link made in this sweep means the chains have
                                                // changed, so another full sweep runs to look for
                                                // more.
                                                joined = true;
                                            }
                                        }
                                    }
                                }
                            }
                        } while(joined);

                        previousGroup = (SelectionGroup) null;
                        currentGroup = (SelectionGroup) null;

                        // Because slots fill A first, an empty adjGroupB marks a group with at
                        // most one neighbour. The first such group in list order becomes the start
                        // of the walk. With no groups, currentGroup stays null and nothing below
                        // runs.
                        foreach(SelectionGroup candidate in selectionGroups)
                        {
                            //find an end that has only one connection
                            if (candidate.adjGroupB == null)
                            {
                                currentGroup = candidate;
                                break;
                            }
                        }

                        if(currentGroup != null)
                        {
                            ArrayList chain;

                            //create jump list

                            chain = new ArrayList();

                            // Walks from the start group to the other end and adds each group
                            // once. Each step uses the same not-the-previous-group rule as the
                            // ring check, and a group with no unvisited neighbour ends the walk.
                            while(currentGroup  != null)
                            {
                                chain.Add((object)currentGroup);

                                //look for next group

                                SelectionGroup nextGroup = (SelectionGroup) null;

                                if(currentGroup.adjGroupA != null && currentGroup.adjGroupA != previousGroup)
                                    nextGroup = currentGroup.adjGroupA;
                                else if(currentGroup.adjGroupB != null && currentGroup.adjGroupB != previousGroup)
                                    nextGroup = currentGroup.adjGroupB;

                                previousGroup = currentGroup;
                                currentGroup = nextGroup;
                            }

                            //calculate matrices

                            if(chain.Count == selectionGroups.Count && chain.Count > 1)
                            {
                                // Runs only when the walk reached every group, so chain order
                                // covers all of selectionGroups and there are at least two centers
                                // to fit a curve through.
                                Curve curve = new Curve();

                                curve.points = new ArrayList();

                                foreach(SelectionGroup chainGroup in chain)
                                {
                                    // Adds one CubicPoint per group center in chain order, so
                                    // curve point k belongs to chain[k].
                                    curve.points.Add((object)new CubicPoint(chainGroup.center));
                                }

                                // Pass 0 fits the curve as open and fills matrixOpenLoop. Pass 1
                                // fits it as closed and fills matrixCloseLoop. The tangents are
                                // computed again for each pass because only isEnclosed differs.
                                for(int pass=0; pass < 2; pass++)
                                {
                                    curve.isEnclosed = pass == 1;

                                    // Fills each point's outTangent from the whole point list. It
                                    // must run after isEnclosed is set so that each pass gets its
                                    // own tangents.
                                    CurveCharacter.ComputeDataFromAllPoints(curve, false);

                                    for(int k=0; k < chain.Count; k++)
                                    {
                                        SelectionGroup group = (SelectionGroup) chain[k];

                                        SlimDX.Vector3 tangent = ((CubicPoint) curve.points[k]).outTangent;
                                        // Reads the group's X axis from the first row of
                                        // matrix_XXX and keeps its length, which is carried onto
                                        // the new X below.
                                        SlimDX.Vector3 xAxis = new Vector3(group.matrix_XXX.M11, group.matrix_XXX.M12, group.matrix_XXX.M13);

                                        SlimDX.Vector3 alignedTangent = tangent;

                                        // Flips the tangent into the same half-space as X, so the
                                        // frame turns by at most 90 degrees instead of reversing
                                        // direction.
                                        if(Vector3.Dot(xAxis, alignedTangent) < 0)
                                            alignedTangent = -alignedTangent;

                                        float angle = My3DUtil.GetAngleBetweenTwoVectors(xAxis, alignedTangent);

                                        // Frames already within the snap range of the tangent are
                                        // left alone. For these groups, the open-loop or
                                        // closed-loop matrix is not written in that pass and keeps
                                        // its earlier contents.
                                        if(angle > My3DUtil.snapRangeAngleRadian)
                                        {
                                            //snap to align

                                            Vector3 zAxis = My3DUtil.NormalizeVector3(Vector3.Cross(xAxis, tangent));

                                            // The new Z is the normalised cross product of the old
                                            // X and the unflipped tangent. The new X points along
                                            // the aligned tangent with the old X length, and Y = Z
                                            // × X completes the frame.
                                            xAxis = My3DUtil.NormalizeVector3(alignedTangent) * xAxis.Length();

                                            Vector3 yAxis = Vector3.Cross(zAxis, xAxis);

                                            // Only the upper 3×3 block is written, so the fourth
                                            // row and column of the target matrix keep their
                                            // earlier values.
                                            if(pass == 0)
                                            {
                                                group.matrixOpenLoop.M11 = xAxis.X;
                                                group.matrixOpenLoop.M12 = xAxis.Y;
                                                group.matrixOpenLoop.M13 = xAxis.Z;
                                                group.matrixOpenLoop.M21 = yAxis.X;
                                                group.matrixOpenLoop.M22 = yAxis.Y;
                                                group.matrixOpenLoop.M23 = yAxis.Z;
                                                group.matrixOpenLoop.M31 = zAxis.X;
                                                group.matrixOpenLoop.M32 = zAxis.Y;
                                                group.matrixOpenLoop.M33 = zAxis.Z;
                                            }
                                            else
                                            {
                                                group.matrixCloseLoop.M11 = xAxis.X;
                                                group.matrixCloseLoop.M12 = xAxis.Y;
                                                group.matrixCloseLoop.M13 = xAxis.Z;
                                                group.matrixCloseLoop.M21 = yAxis.X;
                                                group.matrixCloseLoop.M22 = yAxis.Y;
                                                group.matrixCloseLoop.M23 = yAxis.Z;
                                                group.matrixCloseLoop.M31 = zAxis.X;
                                                group.matrixCloseLoop.M32 = zAxis.Y;
                                                group.matrixCloseLoop.M33 = zAxis.Z;
                                            }
                                        }
                                    }
                                }
                            }

                            //refine based on the actual bendy angles
                            if(chain.Count == selectionGroups.Count && chain.Count > 1)
                            {
                                // Starting at k = 1, each step adjusts chain[k] using chain[k-1]'s
                                // matrix_XXX. chain[k] is written back before the next step reads
                                // it as the previous frame, so the first group's up direction
                                // spreads along the whole chain. This reads matrix_XXX, not the
                                // open-loop or closed-loop matrices built just above.
                                for(int k=1; k < chain.Count; k++)
                                {
                                    SelectionGroup groupPrev;
                                    SelectionGroup groupNext;

                                    groupPrev = (SelectionGroup) chain[k - 1];
                                    groupNext = (SelectionGroup) chain[k];

                                    {
                                        Matrix prevMatrix = groupPrev.matrix_XXX;
                                        Matrix nextMatrix = groupNext.matrix_XXX;

                                        Vector3 prevX = new Vector3(prevMatrix.M11, prevMatrix.M12, prevMatrix.M13);
                                        Vector3 prevY = new Vector3(prevMatrix.M21, prevMatrix.M22, prevMatrix.M23);
                                        Vector3 prevZ = new Vector3(prevMatrix.M31, prevMatrix.M32, prevMatrix.M33);

                                        Vector3 nextX = new Vector3(nextMatrix.M11, nextMatrix.M12, nextMatrix.M13);
                                        Vector3 nextY = new Vector3(nextMatrix.M21, nextMatrix.M22, nextMatrix.M23);
                                        Vector3 nextZ = new Vector3(nextMatrix.M31, nextMatrix.M32, nextMatrix.M33);

                                        Matrix rotated = prevMatrix;
                                        float angle = My3DUtil.GetAngleBetweenTwoVectors(prevX, nextX);
                                        // The cross product of the two X axes gives the axis that
                                        // turns the previous X toward the next X.
                                        Vector3 axis = Vector3.Cross(prevX, nextX);

                                        // Turns the previous frame only when the X axes are
                                        // clearly neither parallel nor opposite. Near 0 or π the
                                        // cross product is close to zero and gives no usable axis.
                                        if (angle > My3DUtil.snapRangeAngleRadian && (System.Math.PI - angle) > My3DUtil.snapRangeAngleRadian)
                                        {
                                            //rotate

                                            axis = Vector3.TransformNormal(axis, Matrix.Invert(prevMatrix));

                                            // The axis is taken into the previous frame's local
                                            // space by the inverse matrix. With SlimDX's
                                            // row-vector order, the rotation applies before
                                            // prevMatrix, so the frame turns about the original
                                            // world-space axis and its X swings toward nextX.
                                            rotated = Matrix.RotationAxis(axis, angle) * prevMatrix;
                                        }
                                        else
                                        {
                                            // Opposite X axes inside the snap range get a half
                                            // turn instead. Nearly parallel axes fall through,
                                            // leaving rotated equal to prevMatrix.
                                            if (Vector3.Dot(prevX, nextX) < 0)
                                            {
                                                angle = (float)System.Math.PI;

                                                Vector3 prevYNorm = prevY;
                                                prevYNorm.Normalize();
                                                Vector3 prevZNorm = prevZ;
                                                prevZNorm.Normalize();

                                                Vector3 nextYNorm = nextY;
                                                nextYNorm.Normalize();
                                                Vector3 nextZNorm = nextZ;
                                                nextZNorm.Normalize();

                                                // The half turn is about the previous Y when the two
                                                // Y axes are less aligned than the two Z axes, and
                                                // otherwise about the previous Z. Normalised copies
                                                // are compared so that axis lengths do not bias the
                                                // choice.
                                                if(System.Math.Abs(Vector3.Dot(prevYNorm, nextYNorm)) < System.Math.Abs(Vector3.Dot(prevZNorm, nextZNorm)))
                                                    axis = prevY;
                                                else
                                                    axis = prevZ;

                                                // As in the general case, the world-space axis is
                                                // moved into the previous frame's local space before
                                                // the rotation is built.
                                                axis = Vector3.TransformNormal(axis, Matrix.Invert(prevMatrix));
                                                rotated = Matrix.RotationAxis(axis, angle) * prevMatrix;
                                            }
                                        }

                                        // rotatedY is the previous up, carried so that it sits on
                                        // the next group's X. The next frame's up is matched
                                        // against it.
                                        Vector3 rotatedY = new Vector3(rotated.M21, rotated.M22, rotated.M23);

                                        Matrix targetMatrix = groupNext.matrix_XXX;

                                        Vector3 targetY = new Vector3(targetMatrix.M21, targetMatrix.M22, targetMatrix.M23);
                                        Vector3 targetZ = new Vector3(targetMatrix.M31, targetMatrix.M32, targetMatrix.M33);

                                        Vector3 alignedY = targetY;
                                        Vector3 alignedZ = targetZ;

                                        // Both candidate axes are flipped into rotatedY's
                                        // half-space, so only the lines they lie on are compared,
                                        // not their signs.
                                        if (Vector3.Dot(alignedY, rotatedY) < 0)
                                            alignedY = -alignedY;

                                        if (Vector3.Dot(alignedZ, rotatedY) < 0)
                                            alignedZ = -alignedZ;

                                        float angleY = My3DUtil.GetAngleBetweenTwoVectors(alignedY, rotatedY);
                                        float angleZ = My3DUtil.GetAngleBetweenTwoVectors(alignedZ, rotatedY);

                                        // If Z's line is closer to rotatedY, the frame turns a
                                        // quarter turn about its X: Y becomes the old Z and Z
                                        // becomes the negated old Y, which keeps the frame
                                        // right-handed. Example: with rotatedY (0,1,0), targetY
                                        // (0,0,1) and targetZ (0,-1,0), angleY is 90° and the
                                        // flipped Z gives 0, so Y becomes (0,-1,0) and Z becomes
                                        // (0,0,-1).
                                        if (angleY > angleZ)
                                        {
                                            targetMatrix.M21 = targetZ.X;
                                            targetMatrix.M22 = targetZ.Y;
                                            targetMatrix.M23 = targetZ.Z;

                                            targetMatrix.M31 = -targetY.X;
                                            targetMatrix.M32 = -targetY.Y;
                                            targetMatrix.M33 = -targetY.Z;
                                        }

                                        Vector3 targetUp = new Vector3(targetMatrix.M21, targetMatrix.M22, targetMatrix.M23);

                                        // If the up still points away from rotatedY, Y and Z are
                                        // both negated. This is a half turn about X that keeps X
                                        // and the handedness. In the example, Y (0,-1,0) has a dot
                                        // of -1, so the frame ends with Y (0,1,0) and Z (0,0,1).
                                        if (Vector3.Dot(rotatedY, targetUp) < 0)
                                        {
                                            targetMatrix.M21 = -targetMatrix.M21;
                                            targetMatrix.M22 = -targetMatrix.M22;
                                            targetMatrix.M23 = -targetMatrix.M23;

                                            targetMatrix.M31 = -targetMatrix.M31;
                                            targetMatrix.M32 = -targetMatrix.M32;
                                            targetMatrix.M33 = -targetMatrix.M33;
                                        }

                                        // Matrix is a struct, so the edits above reach the group
                                        // only through this assignment.
                                        groupNext.matrix_XXX = targetMatrix;
                                    }
                                }
                            }
                        }
                    }

                    //----------------------- second pass

                    for(int i=0; i < selectionGroups.Count; i++)
                    {
                        // Clears every link so the second pass builds its chain from scratch. The
                        // matrix_XXX values rewritten in the first pass are kept and drive the new
                        // scoring.
                        SelectionGroup group = (SelectionGroup) selectionGroups[i];

                        group.adjGroupA = null;
                        group.adjGroupB = null;

                        group.index = i;
                    }

                    lastJoinedA = (SelectionGroup) null;
                    lastJoinedB = (SelectionGroup) null;
                    {
                        bool joined;

                        // Uses the same sweep-until-no-link loop as the first pass, with the same
                        // free-slot, duplicate-link and ring checks. Each candidate pair is scored
                        // by the twist between up axes instead of by distance.
                        do {
                            joined = false;
                            for(int i=0; i < selectionGroups.Count; i++)
                            {
                                float bestAngle;

                                {
                                    // The best twist is reset for each i, so each starting group
                                    // picks its own partner.
                                    bestAngle = float.MaxValue; //initialize error
                                    SelectionGroup bestGroupA;
                                    SelectionGroup bestGroupB;
                                    {
                                        bestGroupA = (SelectionGroup) null;
                                        bestGroupB = (SelectionGroup) null;
                                        SelectionGroup groupA = (SelectionGroup) selectionGroups[i];
                                        if(groupA.adjGroupA == null ||groupA.adjGroupB ==null)
                                        {
                                            for(int j=i + 1; j < selectionGroups.Count; j++)
                                            {
                                                SelectionGroup groupB = (SelectionGroup) selectionGroups[j];
                                        
                                                if(groupB.adjGroupA == null ||groupB.adjGroupB ==null)
                                                {
                                                    if(groupA.adjGroupA !=groupB && groupA.adjGroupB !=groupB && groupB.adjGroupA !=groupA && groupB.adjGroupB !=groupA)
                                                    {
                                                        //check for loop
                                                        bool noLoop = true;

                                                        // The ring walk is the same as in the first pass and
                                                        // is skipped when groupB has no neighbours.
                                                        if(groupB.adjGroupA !=null ||groupB.adjGroupB !=null)
                                                        {
                                                            SelectionGroup previous = groupA;
                                                            SelectionGroup current = groupB;

                                                            while(true)
                                                            {
                                                                SelectionGroup next = (SelectionGroup) null;
                                                                if(current.adjGroupA !=null && current.adjGroupA !=previous)
                                                                    next = current.adjGroupA;
                                                                else if(current.adjGroupB !=null && current.adjGroupB !=previous)
                                                                    next = current.adjGroupB;

                                                                if(next == null || next == groupB)
                                                                    break;
                                                                if(next == groupA)
                                                                {
                                                                    //looped all the way around
                                                                    noLoop = false;
                                                                    break;
                                                                }
                                                                previous = current;
                                                                current = next;
                                                            }
                                                        }

                                                        if(noLoop)
                                                        {
                                                            // Carries A's frame onto B's X the same way as the
                                                            // up-axis pass: a turn about the cross axis when the
                                                            // X axes are clearly apart, a half turn about A's Y
                                                            // or Z when they are nearly opposite, and no change
                                                            // when they are nearly parallel.
                                                            SlimDX.Matrix matrixA = groupA.matrix_XXX;
                                                            SlimDX.Matrix matrixB = groupB.matrix_XXX;
                                                            SlimDX.Vector3 xA = new Vector3(matrixA.M11, matrixA.M12, matrixA.M13);
                                                            SlimDX.Vector3 yA = new Vector3(matrixA.M21, matrixA.M22, matrixA.M23);
                                                            SlimDX.Vector3 zA = new Vector3(matrixA.M31, matrixA.M32, matrixA.M33);
                                                            SlimDX.Vector3 xB = new Vector3(matrixB.M11, matrixB.M12, matrixB.M13);
                                                            SlimDX.Vector3 yB = new Vector3(matrixB.M21, matrixB.M22, matrixB.M23);
                                                            SlimDX.Vector3 zB = new Vector3(matrixB.M31, matrixB.M32, matrixB.M33);

                                                            Matrix rotated = matrixA;
                                                            float angle = My3DUtil.GetAngleBetweenTwoVectors(xA, xB);
                                                            Vector3 axis = Vector3.Cross(xA, xB);

                                                            // The same snap window around 0 and π keeps a
                                                            // near-zero cross product from being used as a
                                                            // rotation axis.
                                                            if(angle > My3DUtil.snapRangeAngleRadian && (System.Math.PI - angle) > My3DUtil.snapRangeAngleRadian)
                                                            {
                                                                axis = Vector3.TransformNormal(axis, Matrix.Invert(matrixA));
                                                                rotated = Matrix.RotationAxis(axis, angle) * matrixA;
                                                            }
                                                            else if(Vector3.Dot(xA, xB) < 0f)
                                                            {
                                                                angle = (float) System.Math.PI;

                                                                Vector3 yANorm = yA;
                                                                yANorm.Normalize();
                                                                Vector3 zANorm = zA;
                                                                zANorm.Normalize();
                                                                Vector3 yBNorm = yB;
                                                                yBNorm.Normalize();
                                                                Vector3 zBNorm = zB;
                                                                zBNorm.Normalize();

                                                                // The half-turn axis is chosen by the same rule as
                                                                // before: A's Y when the Y axes agree less than the
                                                                // Z axes do, otherwise A's Z.
                                                                if(System.Math.Abs(Vector3.Dot(yANorm, yBNorm)) < System.Math.Abs(Vector3.Dot(zANorm, zBNorm)))
                                                                    axis = yA;
                                                                else
                                                                    axis = zA;

                                                                axis = Vector3.TransformNormal(axis, Matrix.Invert(matrixA));
                                                                rotated = Matrix.RotationAxis(axis, angle) * matrixA;
                                                            }

                                                            // yA is overwritten with A's carried up, so the
                                                            // score measures the twist left once the X axes
                                                            // agree.
                                                            yA = new Vector3(rotated.M21, rotated.M22, rotated.M23);

                                                            float yAngle = My3DUtil.GetAngleBetweenTwoVectors(yA, yB);
                                                            // Folds the angle so that an up pointing straight
                                                            // down counts as aligned, which keeps the score
                                                            // between 0 and π/2. Example: 2.8 rad becomes π -
                                                            // 2.8, about 0.34 rad.
                                                            yAngle = System.Math.Min(yAngle, (float) System.Math.PI - yAngle);

                                                            // The smallest folded twist wins. Because the test
                                                            // is strict, ties keep the earlier partner in list
                                                            // order.
                                                            if(yAngle < bestAngle)
                                                            {
                                                                bestAngle = yAngle;

                                                                bestGroupA = groupA;
                                                                bestGroupB = groupB;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Links the winning pair by filling the first empty slot
                                        // on each side, as in the first pass.
                                        if(bestGroupA != null)
                                        {
                                            if(bestGroupA.adjGroupA == null) bestGroupA.adjGroupA = bestGroupB;
                                            else                           bestGroupA.adjGroupB = bestGroupB;

                                            if(bestGroupB.adjGroupA == null)  bestGroupB.adjGroupA = bestGroupA;
                                            else                           bestGroupB.adjGroupB = bestGroupA;

                                            lastJoinedA = bestGroupA;
                                            lastJoinedB = bestGroupB;

                                            // Any link in this sweep triggers another sweep over
                                            // the changed chains.
                                            joined = true;
                                        }
                                    }
                                }
                            }
                        } while(joined);

                        previousGroup = (SelectionGroup) null;
                        currentGroup = (SelectionGroup) null;
                        // The walk starts at the first group whose adjGroupB is empty, which is a
                        // chain end because slot A fills first.
                        foreach(SelectionGroup candidate in selectionGroups)
                        {
                            if(candidate.adjGroupB == null)
                            {
                                currentGroup = candidate;
                                break;
                            }
                        }
                        if(currentGroup !=null)
                        {
                            ArrayList chain = new ArrayList();
                            // Walks the new links into chain order, adding each group once and
                            // stepping to the neighbour that was not just visited.
                            while(currentGroup !=null)
                            {
                                chain.Add((object)currentGroup);
                                SelectionGroup nextGroup = (SelectionGroup) null;

                                if(currentGroup.adjGroupA !=null && currentGroup.adjGroupA !=previousGroup)
                                    nextGroup = currentGroup.adjGroupA;
                                else if(currentGroup.adjGroupB !=null && currentGroup.adjGroupB !=previousGroup)
                                    nextGroup = currentGroup.adjGroupB;

                                previousGroup = currentGroup;
                                currentGroup = nextGroup;
                            }
                            
                            //calculate matrices
                            if(chain.Count == selectionGroups.Count && chain.Count > 1)
                            {
                                // Repeats the up-axis pass along the new order. chain[0]'s
                                // matrix_XXX is left as is, and every later group is matched to
                                // the group before it. The open-loop and closed-loop matrices from
                                // the first pass are not rebuilt for this order.
                                for(int k=1; k < chain.Count; k++)
                                {
                                    SelectionGroup groupPrev;
                                    SelectionGroup groupNext;

                                    groupPrev = (SelectionGroup) chain[k - 1];
                                    groupNext = (SelectionGroup) chain[k];

                                    Matrix prevMatrix = groupPrev.matrix_XXX;
                                    Matrix nextMatrix = groupNext.matrix_XXX;

                                    Vector3 prevX = new Vector3(prevMatrix.M11, prevMatrix.M12, prevMatrix.M13);
                                    Vector3 prevY = new Vector3(prevMatrix.M21, prevMatrix.M22, prevMatrix.M23); //up
                                    Vector3 prevZ = new Vector3(prevMatrix.M31, prevMatrix.M32, prevMatrix.M33);
                                    Vector3 nextX = new Vector3(nextMatrix.M11, nextMatrix.M12, nextMatrix.M13);
                                    Vector3 nextY = new Vector3(nextMatrix.M21, nextMatrix.M22, nextMatrix.M23);
                                    Vector3 nextZ = new Vector3(nextMatrix.M31, nextMatrix.M32, nextMatrix.M33);
                                    Matrix rotated = prevMatrix;
                                    float angle = My3DUtil.GetAngleBetweenTwoVectors(prevX, nextX);
                                    Vector3 axis = Vector3.Cross(prevX, nextX);

                                    SlimDX.Vector3 targetY;
                                    SlimDX.Vector3 targetZ;

                                    // The turn about the cross axis applies only when the X axes
                                    // are clearly apart; otherwise the branches below handle
                                    // opposite or parallel axes.
                                    if(angle > My3DUtil.snapRangeAngleRadian && (System.Math.PI - angle) > (double) My3DUtil.snapRangeAngleRadian)
                                    {
                                        axis = Vector3.TransformNormal(axis, Matrix.Invert(prevMatrix));
                                        rotated = Matrix.RotationAxis(axis, angle) * prevMatrix;
                                    }
                                    else if(Vector3.Dot(prevX, nextX) < 0f)
                                    {
                                        angle = (float) System.Math.PI;
                                        Vector3 prevYNorm = prevY;
                                        prevYNorm.Normalize();
                                        Vector3 prevZNorm = prevZ;
                                        prevZNorm.Normalize();
                                        Vector3 nextYNorm = nextY;
                                        nextYNorm.Normalize();
                                        Vector3 nextZNorm = nextZ;
                                        nextZNorm.Normalize();
                                        // Picks the half-turn axis with the same Y-versus-Z
                                        // comparison as in the first pass.
                                        if (System.Math.Abs(Vector3.Dot(prevYNorm, nextYNorm)) < System.Math.Abs(Vector3.Dot(prevZNorm, nextZNorm)))
                                            axis = prevY;
                                        else
                                            axis = prevZ;
                                    
                                        axis = Vector3.TransformNormal(axis, Matrix.Invert(prevMatrix));
                                        rotated = Matrix.RotationAxis(axis, angle) * prevMatrix;
                                    }

                                    // prevY is overwritten with the carried up, so the lines below
                                    // compare against it rather than against the previous group's
                                    // own Y.
                                    prevY = new Vector3(rotated.M21, rotated.M22, rotated.M23);

                                    Matrix targetMatrix = groupNext.matrix_XXX;
                                    targetY = new Vector3(targetMatrix.M21, targetMatrix.M22, targetMatrix.M23);
                                    targetZ = new Vector3(targetMatrix.M31, targetMatrix.M32, targetMatrix.M33);

                                    Vector3 alignedY = targetY;
                                    Vector3 alignedZ = targetZ;

                                    // Flips both candidates into prevY's half-space so that only
                                    // their lines are compared.
                                    if(Vector3.Dot(alignedY, prevY) < 0f)
                                        alignedY = -alignedY;
                                    if(Vector3.Dot(alignedZ, prevY) < 0f)
                                        alignedZ = -alignedZ;

                                    float angleY = My3DUtil.GetAngleBetweenTwoVectors(alignedY, prevY);
                                    float angleZ = My3DUtil.GetAngleBetweenTwoVectors(alignedZ, prevY);
                                    // A quarter turn about X moves the closer Z line into the up
                                    // slot, keeping the frame right-handed.
                                    if (angleY > angleZ)
                                    {
                                        targetMatrix.M21 = targetZ.X;
                                        targetMatrix.M22 = targetZ.Y;
                                        targetMatrix.M23 = targetZ.Z;
                                        
                                        targetMatrix.M31 = -targetY.X;
                                        targetMatrix.M32 = -targetY.Y;
                                        targetMatrix.M33 = -targetY.Z;
                                    }

                                    // A half turn about X makes the up agree in sign with prevY.
                                    if(Vector3.Dot(prevY, new Vector3(targetMatrix.M21, targetMatrix.M22, targetMatrix.M23)) < 0)
                                    {
                                        targetMatrix.M21 = -targetMatrix.M21;
                                        targetMatrix.M22 = -targetMatrix.M22;
                                        targetMatrix.M23 = -targetMatrix.M23;
                                        targetMatrix.M31 = -targetMatrix.M31;
                                        targetMatrix.M32 = -targetMatrix.M32;
                                        targetMatrix.M33 = -targetMatrix.M33;
                                    }

                                    // Writes the struct copy back. The next step reads this group
                                    // as its previous frame.
                                    groupNext.matrix_XXX = targetMatrix;
                                }
                            }
                        }
                    }
                }

                /// <summary>
                /// Chooses between two unification routines. When op.individualPolySelection is
                /// set, it passes op, component and selectionPatches to the three-argument overload
                /// and returns. Otherwise it calls UnifyMatrices_New, so endRun is used only in
                /// that branch.
                /// </summary>
                public void UnifyMatrices(bool endRun)
                {
                    if(op.individualPolySelection)
                    {
                        UnifyMatrices(op, component, selectionPatches);
                        return;
                    }
                    else
                    {
                        UnifyMatrices_New(endRun);
                    }
                }
            }
        }
    }
}
