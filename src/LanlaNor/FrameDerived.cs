/*
 * Extends the Direct3D frame tree with bone data for editing and animating a character: a parent
 * back-link and an owning character (both set by AppendChild), per-frame animation state, editor
 * display data and IK info. Static helpers walk down through FirstChild/Sibling and up through
 * parentFrame to search by name, list children or descendants, test containment, find the chain
 * between two frames, and compose or invert local-to-ancestor matrices that rescale each joint
 * offset by the parent's vScale. The animation values exposed as properties all live in one
 * private FrameActionSettingProperty object, and FrameBlendingObject swaps in its own so several
 * blends can evaluate one frame with separate state. Editor helpers test a cursor ray against a
 * bone, choose its line color from selection flags, and build a default skin envelope with its
 * line vertices. Clone copies a frame's own data, not its tree links, into a new frame for another
 * character.
 */
namespace LanlaNor
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Xml.Serialization;
    using SlimDX;
    using SlimDX.Direct3D9;

    public partial class FrameDerived : Frame
    {
        /// <summary>
        /// Holds every value exposed by the forwarding properties further down (currentStep,
        /// angles, speeds, vScale and the rest); replacing this one object swaps all of them at
        /// once, which FrameBlendingObject.Update relies on.
        /// </summary>
        private FrameActionSettingProperty frameActionSettingProperty = new FrameActionSettingProperty();
        /// <summary>
        /// Shared by every frame: PopulateEnvelopeRenderData writes this packed ARGB value into
        /// each inner envelope vertex, so a change affects envelopes rebuilt afterwards, not ones
        /// already filled.
        /// </summary>
        public static int envelopeInnerColor = Color.OrangeRed.ToArgb();
        public static int envelopeOuterColor = Color.Maroon.ToArgb();
        public float freshScale = 1f;
        public float freshScaleLength = 1f;
        public bool isInAnimation = true;
        /// <summary>
        /// Defaults to the negative X direction of the parent; Clone copies it to the new frame.
        /// </summary>
        public SlimDX.Vector3 vLimitVectorInParent = new SlimDX.Vector3(-1f, 0f, 0f);

        // internal fields
        public SlimDX.Matrix transformPrev = SlimDX.Matrix.Identity;
        /// <summary>
        /// Backing store of CombinedTransformationMatrix; the hit tests, the bone size properties
        /// and SortClass read world positions from it. IsUnderCursor2 calls
        /// character.UpdateFrameMatrices before reading it, IsUnderCursor does not.
        /// </summary>
        public SlimDX.Matrix combined = SlimDX.Matrix.Identity;
        /// <summary>
        /// Exposed read-only through CombinedMatNoSizeScaled; Clone does not copy it, so a clone
        /// starts with identity here until something assigns it.
        /// </summary>
        public SlimDX.Matrix combinedMatToChildren = SlimDX.Matrix.Identity;

        /// <summary>
        /// The character this frame belongs to; AppendChild copies it from the parent, Contains
        /// refuses to relate frames of different characters, and many helpers read its matrices and
        /// mode flags, so it must be set before those helpers run.
        /// </summary>
        public Character character;

        /// <summary>
        /// Links child under parent in the base Frame tree, then sets parentFrame, used by every
        /// upward walk here, and character, inherited from the parent. Both arguments must be
        /// FrameDerived instances or the casts throw InvalidCastException after the base append has
        /// already happened.
        /// </summary>
        public static void AppendChild(Frame parent, Frame child)
        {
            parent.AppendChild(child);
            ((FrameDerived)child).parentFrame = (FrameDerived)parent;
            ((FrameDerived)child).character = ((FrameDerived)parent).character;
        }

        public AnimationDesign.SymmetryBoneStructSettingForm.FrameNode frameNode;
        /// <summary>
        /// Upward link set by AppendChild; null marks the root, which ends the loops in
        /// GetParentFrames and GetFrameCombineToRootFrameMarixInternal and the climbs in
        /// FindDirectTrainedFrames.
        /// </summary>
        public FrameDerived parentFrame;
        /// <summary>
        /// XmlIgnore keeps these references to other frames out of XmlSerializer output, so after
        /// deserialization they are null until code links them again.
        /// </summary>
        [XmlIgnore]
        public FrameDerived mainAnimationBlendFrame;
        [XmlIgnore]
        public FrameDerived animationBlendFrame;
        /// <summary>
        /// FrameBlendingObject.Update evaluates the animation on this primary blend frame rather
        /// than on its own frame, so it must be non-null for any frame driven by a blending object.
        /// </summary>
        [XmlIgnore]
        public FrameDerived primaryAnimationBlendFrame;
        [XmlIgnore]
        public FrameDerived secondaryAnimationBlendFrame;
        public bool generalFlag;
        public bool isInEmbededAnimation;
        /// <summary>
        /// Filter used by FindDirectChildBoneFrames and GetContainingFrames when boneFrameOnly is
        /// true; frames without it are left out, but the descendant walk still visits their
        /// children.
        /// </summary>
        public bool isBoneFrame;
        /// <summary>
        /// Selects the virtual-bone colors in SetLineColor and SetLineColor_1.
        /// </summary>
        public bool isVirtualBoneFrame;
        public bool hasMesh;
        public bool hasStaticMesh;
        public bool hasSkin;

        public bool affectingAnimation;

        public bool isIKEndBone;
        public bool isCascadStopBone;

        /// <summary>
        /// When set, the hit tests take each bone triangle's vertices in reverse order, so the
        /// edge-plane normals keep the orientation the inside test expects; Clone copies it.
        /// </summary>
        public bool isRightHanded;
        public bool isRightHandedChanged;

        /// <summary>
        /// Sort key of LevelSortClass; Clone copies frameLevel but not frameSubLevel.
        /// </summary>
        public int frameLevel;
        public int frameSubLevel;
		
        //stored random value, static, don't need to update during animation updating, doesn't need to be serialized
        [XmlIgnore]
        public ActionRandomValue randValue = null;

        public BoneActionSettings actionSetting;
        public FrameActionStep currentMarkStep;
        public FrameActionStep nextMarkStep;
        public float curveAttachingPosition;
        public SlimDX.Vector3 curveAttachingUpVector;

        /// <summary>
        /// Editor-only data, null until assigned. The hit tests, SortClass, SetLineColor and
        /// BuildDefaultEnvelope dereference it without checking; only PopulateEnvelopeRenderData
        /// returns early when it or its envelope is null.
        /// </summary>
        public DesignPurposeProperties designPurposeProperties;

        /// <summary>
        /// Orders frames by ascending frameLevel for ArrayList.Sort: levels 2 and 5 give -1, so the
        /// level-2 frame sorts first. A null on either side compares equal to anything, and a
        /// non-null object that is not a FrameDerived makes the cast throw. Equal levels return 0,
        /// and ArrayList.Sort is not stable, so frames on one level may come out in any order.
        /// </summary>
        public class LevelSortClass : IComparer
        {
            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                FrameDerived xLeftData = (FrameDerived)left;
                FrameDerived xRightData = (FrameDerived)right;

                if (xLeftData.frameLevel == xRightData.frameLevel)
                {
                    return 0;
                }
                else if (xLeftData.frameLevel < xRightData.frameLevel)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Plain state bag behind the forwarding properties. Its defaults give a finished action
        /// (isActionFinished true), unit scale and a check axis along X; every other field starts
        /// at zero or null. Each FrameDerived and each FrameBlendingObject creates its own
        /// instance.
        /// </summary>
        private class FrameActionSettingProperty
        {
            public FrameActionStep currentStep;
            public int rotateStyle;
            public SlimDX.Vector3 vX;
            public SlimDX.Vector3 vY;
            public SlimDX.Vector3 vZ;
            public float targetPositonAngle;
            public float prevPositionAngle;
            public SlimDX.Vector3 vRotateAxis;
            public float currentAngle;
            public SlimDX.Vector3 vParentCheckAxis;
            public float rotateSpeed;
            public float startPositionAngle;
            public float spinSpeed;
            public ReferenceMatrix swingPivotMat;
            public float swingConeAngle;
            public float swingConeAngleTarget;
            public SlimDX.Vector3 vSwingSpinVectorInParent;
            public float swingSpeed;
            public float swingConeAngleChangeRate;
            public float currentConeAngle;
            public float freeSwingSpeed;
            public float freeSwingConeAngleChangeRate;
            public SlimDX.Vector3 vScaleSaved;
            public SlimDX.Vector3 vScaleRate;
            public SlimDX.Vector3 pivotPosSaved;
            public SlimDX.Vector3 pivotMovingSpeed;
            public bool isActionFinished = true;
            public SlimDX.Vector3 vCheckAxis = new SlimDX.Vector3(1f, 0f, 0f);
            public SlimDX.Vector3 vScale = new SlimDX.Vector3(1f, 1f, 1f);
        }

        /// <summary>
        /// Depth-first pre-order search for the first frame whose Name equals frameName. It covers
        /// frame, its descendants, and also frame's later siblings with their subtrees, because the
        /// recursion follows Sibling as well as FirstChild. Returns null when nothing matches; with
        /// duplicate names the first met in that order wins, e.g. with root R over A and B, and A
        /// over C named like B, a search from R returns C. frame must not be null.
        /// </summary>
        public static FrameDerived GetFrame(string frameName, FrameDerived frame)
        {
            if (frame.Name == frameName)
            {
                return frame;
            }
            else
            {
                if (frame.FirstChild != null)
                {
                    FrameDerived tempFrame = GetFrame(frameName, (FrameDerived)frame.FirstChild);

                    if (tempFrame != null)
                    {
                        return tempFrame;
                    }
                }

                if (frame.Sibling != null)
                {
                    FrameDerived tempFrame = GetFrame(frameName, (FrameDerived)frame.Sibling);

                    if (tempFrame != null)
                    {
                        return tempFrame;
                    }
                }
            }

            return null;
        }

        

        public SlimDX.Vector3 pivotPos;//the pivot position in LS

        //this is a handling value, usually the distance between a bone's pivot point in WS and its parent's pivot point in WS
        public float pivotPtToParentWSLength;

        /// <summary>
        /// Returns true only when frame is the winner among its parent's direct children (bones or
        /// not) that have a positive TransformMatrixPrev.M42 and pass the X-skin check: the winner
        /// is the one with the shortest local offset. The check keeps only the Y and Z part of the
        /// child's offset, maps it through Invert(TransformMatrixPrev) *
        /// CombinedTransformationMatrix, and accepts it when its length is below 0.001 of the
        /// character's ObjectRadius. A null frame or a root gives false.
        /// </summary>
        public static bool IsOnParentXAxis(FrameDerived frame)
        {
            if (frame != null && frame.parentFrame != null)
            {
                // Starting at float.MaxValue makes the first qualifying child win at once; ties
                // keep the earlier child because the comparison below is strict.
                float shortestDis = float.MaxValue;
                FrameDerived tempLeastXSKinFrame = null;

                foreach (FrameDerived tempFrame in FindDirectChildBoneFrames(frame.parentFrame, false))
                {
                    if(tempFrame.TransformMatrixPrev.M42>0)
                    {
                        // Distance to the parent, taken as the length of the translation row of
                        // the child's TransformMatrixPrev.
                        float length = new SlimDX.Vector3(tempFrame.TransformMatrixPrev.M41, tempFrame.TransformMatrixPrev.M42, tempFrame.TransformMatrixPrev.M43).Length();

                    #region X-skin bone checking

                    SlimDX.Vector3 tempVector = new SlimDX.Vector3(0,
                        tempFrame.TransformMatrixPrev.M42,
                        tempFrame.TransformMatrixPrev.M43);

                    tempVector = SlimDX.Vector3.TransformNormal(tempVector, Matrix.Invert(tempFrame.TransformMatrixPrev) * tempFrame.CombinedTransformationMatrix);

                    // Dividing by ObjectRadius scales the threshold with the character's size; an
                    // ObjectRadius of zero yields infinity or NaN here, and both fail the
                    // comparison.
                    if (tempVector.Length() / (tempFrame.character.ObjectRadius) < 0.001f)
                    {
                        if (length < shortestDis)
                        {
                            shortestDis = length;
                            tempLeastXSKinFrame = tempFrame;
                        }
                    }

                    #endregion
                }
                }

                // The comparison is by reference, so the answer is whether frame itself is the
                // winner, not whether any child qualified.
                if (tempLeastXSKinFrame != null && tempLeastXSKinFrame == frame)//only the parent's closest x alighed bone frame will be marked, so just one possibility exist.
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the direct children of frame in FirstChild-then-Sibling order; with
        /// boneFrameOnly false every child is returned regardless of isBoneFrame. A null frame or
        /// one without children yields an empty array, never null, and every child must be a
        /// FrameDerived or the cast throws.
        /// </summary>
        public static FrameDerived[] FindDirectChildBoneFrames(Frame frame, bool boneFrameOnly)//find its direct children
        {
            ArrayList list = new ArrayList();
            if (frame != null && frame.FirstChild != null)
            {
                FrameDerived tempFrame = (FrameDerived)frame.FirstChild;
                if(!boneFrameOnly || tempFrame.isBoneFrame)
                {
                    list.Add(tempFrame);
                }
                Frame current = tempFrame.Sibling;
                while (current != null)
                {
                    if(!boneFrameOnly || ((FrameDerived)current).isBoneFrame)
                    {
                        list.Add((FrameDerived)current);
                    }
                    current = current.Sibling;
                }
            }

            // Copying into a typed array gives callers FrameDerived[] instead of the untyped
            // ArrayList used while collecting.
            FrameDerived[] boneFrames = new FrameDerived[list.Count];        
            for (int i = 0; i < list.Count; i++)
            {
                boneFrames[i] = (FrameDerived)list[i];
            }

            return boneFrames;
        }
                
        /// <summary>
        /// Product of local matrices from frame up to, but not including, the root. In this variant
        /// each translation row comes from TransformationMatrix unscaled, while rotation and scale
        /// still come from TransformMatrixPrev.
        /// </summary>
        public static SlimDX.Matrix GetFrameCombineToRootMatrixOriginal(FrameDerived frame)
        {
            return GetFrameCombineToRootFrameMarixInternal(frame, true);
        }

        /// <summary>
        /// Same walk, but each translation is TransformMatrixPrev's translation multiplied per axis
        /// by the parent's vScale: an offset (2, 0, 0) under a parent with vScale (3, 1, 1)
        /// contributes (6, 0, 0).
        /// </summary>
        public static SlimDX.Matrix GetFrameCombineToRootFrameMarix(FrameDerived frame)
        {
            return GetFrameCombineToRootFrameMarixInternal(frame, false);
        }

        /// <summary>
        /// Starting from identity, multiplies result on the right by each frame's local matrix
        /// going upward, giving L(frame) * L(parent) * ... in the row-vector v * M order SlimDX
        /// uses. Only the translation row of each local matrix is replaced. The root's own matrix
        /// is never included, unlike GetFrameCombineToBaseMarix, and a null frame returns identity.
        /// </summary>
        private static SlimDX.Matrix GetFrameCombineToRootFrameMarixInternal(FrameDerived frame, bool original)
        {
            SlimDX.Matrix result = SlimDX.Matrix.Identity;

            if (frame != null)
            {
                while (frame.parentFrame != null)
                {
                    SlimDX.Matrix tempMatrix = frame.TransformMatrixPrev;

                    //joint position should be recalculated using its parent's scaling factor, but the bone's own scaling factor is not be included.

                    if (frame.parentFrame != null)
                    {                        
                        // TransformCoordinate of the origin yields the chosen matrix's translation
                        // row; multiplying by Scaling(vScale) first scales that row per axis, as
                        // in the example above.
                        SlimDX.Vector3 tempPos = SlimDX.Vector3.TransformCoordinate(SlimDX.Vector3.Zero, original ? frame.TransformationMatrix : (frame.TransformMatrixPrev * SlimDX.Matrix.Scaling(frame.parentFrame.vScale)));
                        tempMatrix.M41 = tempPos.X;
                        tempMatrix.M42 = tempPos.Y;
                        tempMatrix.M43 = tempPos.Z;
                    }

                    result *= tempMatrix;
                    frame = frame.parentFrame;
                }
            }

            return result;
        }

        /// <summary>
        /// Combines up to and including the root, taking each translation from TransformMatrixPrev.
        /// </summary>
        public static SlimDX.Matrix GetFrameCombineToBaseMarix(FrameDerived frame)
        {
            return GetFrameCombineToAParentFrameMarix(frame, null, true);
        }
		
		/// <summary>
		/// usingRenderingMatrix picks TransformMatrixPrev (true) or TransformationMatrix (false) as
		/// the source of each translation; rotation and scale always come from TransformMatrixPrev.
		/// </summary>
		public static SlimDX.Matrix GetFrameCombineToBaseMarix(FrameDerived frame, bool usingRenderingMatrix)
        {
            return GetFrameCombineToAParentFrameMarix(frame, null, usingRenderingMatrix);
        }

        public static SlimDX.Matrix GetFrameCombineToAParentFrameMarix(FrameDerived frame, Frame parentFrame)
        {
            return GetFrameCombineToAParentFrameMarix(frame, parentFrame, true);
        }

        /// <summary>
        /// Multiplies local matrices from frame upward until it reaches parentFrame, which is left
        /// out; passing null includes the root, whose translation stays unscaled because it has no
        /// parent. parentFrame must be null or an ancestor of frame, otherwise the walk passes the
        /// root and the null frame is dereferenced. Example: for Root over A over B, (B, A) returns
        /// L(B) alone and (B, null) returns L(B) * L(A) * L(Root).
        /// </summary>
        public static SlimDX.Matrix GetFrameCombineToAParentFrameMarix(FrameDerived frame, Frame parentFrame, bool usingRenderingMatrix)
        {
            SlimDX.Matrix result = SlimDX.Matrix.Identity;

            if (frame != null)
            {
                while (frame != parentFrame)
                {
                    SlimDX.Matrix tempMatrix = frame.TransformMatrixPrev;

                    //joint position should be recalculated using its parent's scaling factor, but the bone's own scaling factor is not be included.

                    if (frame.parentFrame != null)
                    {
                        // Unlike the root variant, both modes here scale the translation by the
                        // parent's vScale.
                        SlimDX.Vector3 tempPos = SlimDX.Vector3.TransformCoordinate(SlimDX.Vector3.Zero, (usingRenderingMatrix ? frame.TransformMatrixPrev : frame.TransformationMatrix) * SlimDX.Matrix.Scaling(frame.parentFrame.vScale));
                        tempMatrix.M41 = tempPos.X;
                        tempMatrix.M42 = tempPos.Y;
                        tempMatrix.M43 = tempPos.Z;
                    }

                    result *= tempMatrix;
                    frame = frame.parentFrame;
                }
            }
            
            return result;
        }
		
        /// <summary>
        /// Inverts one step of the composition above: given this frame's combined matrix and its
        /// parent's, it returns the local TransformMatrixPrev that reproduces them. It strips the
        /// frame's own vScale from the left of combinedTransformationMat, strips the parent's
        /// vScale from the parent's combined matrix, and multiplies by that result's inverse. A
        /// root frame uses the character's ObjectMatrix in place of a parent. Every vScale
        /// component must be nonzero for the scale inverses to exist.
        /// </summary>
        public static SlimDX.Matrix GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation(FrameDerived frame, SlimDX.Matrix combinedTransformationMat, SlimDX.Matrix parentCombinedTransformationMat)
        {
            if (frame.parentFrame != null)
            {   
                SlimDX.Matrix parentScaleMat = Matrix.Invert(SlimDX.Matrix.Scaling(frame.parentFrame.vScale));

                SlimDX.Matrix parentSuppressScaleCombinedMat = parentScaleMat * parentCombinedTransformationMat;                

                SlimDX.Matrix transformMatrix = Matrix.Invert(Matrix.Scaling(frame.vScale)) * combinedTransformationMat * SlimDX.Matrix.Invert(parentSuppressScaleCombinedMat);
                SlimDX.Vector3 tempPos = SlimDX.Vector3.TransformCoordinate(SlimDX.Vector3.Zero, transformMatrix);
                // Divides the recovered translation by the parent's vScale per axis, undoing the
                // scaling the combine helpers apply to joint offsets: a recovered offset (6, 0, 0)
                // under parent vScale (3, 1, 1) becomes (2, 0, 0).
                tempPos = SlimDX.Vector3.TransformCoordinate(tempPos, Matrix.Invert(SlimDX.Matrix.Scaling(frame.parentFrame.vScale)));
                transformMatrix.M41 = tempPos.X;
                transformMatrix.M42 = tempPos.Y;
                transformMatrix.M43 = tempPos.Z;

                return transformMatrix;
            }
            else
            {
                return Matrix.Invert(Matrix.Scaling(frame.vScale)) * combinedTransformationMat * SlimDX.Matrix.Invert(frame.character.ObjectMatrix);
            }
        }

        /// <summary>
        /// Returns the frames on the path between two frames of one hierarchy. Equal frames give a
        /// one-entry list; if one contains the other, the list runs from the lower frame up to the
        /// upper one whichever argument order is used; otherwise it holds startFrame and its
        /// ancestors below the lowest common ancestor, then endFrame up to and including that
        /// ancestor. A null argument gives an empty list. Both frames must share a root and a
        /// character, since the climb needs some ancestor of startFrame to contain endFrame.
        /// </summary>
        public static ArrayList FindFrameTrainBetweentTwoFrames(FrameDerived startFrame, FrameDerived endFrame)
        {
            ArrayList list = new ArrayList();

            if (startFrame != null && endFrame != null)
            {
                if (startFrame == endFrame)
                {
                    list.Add(startFrame);
                }
                else if (Contains(startFrame, endFrame))
                {
                    list = FindDirectTrainedFrames(startFrame, endFrame);
                }
                else if (Contains(endFrame, startFrame))
                {
                    list = FindDirectTrainedFrames(endFrame, startFrame);
                }
                else
                {
                    // Example: with Root over A and B, A over A1 and B over B1, start A1 and end
                    // B1 give A1, A, B1, B, Root.
                    list.Add(startFrame);

                    FrameDerived parentFrame = startFrame.parentFrame;

                    while (!Contains(parentFrame, endFrame))
                    {
                        list.Add(parentFrame);
                        parentFrame = parentFrame.parentFrame;                        
                    }

                    ArrayList tempList = FindDirectTrainedFrames(parentFrame, endFrame);

                    foreach (FrameDerived tempFrame in tempList)
                    {
                        list.Add(tempFrame);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Lists childFrame, then each parent in turn up to and including leadFrame. leadFrame must
        /// be a proper ancestor of childFrame: the loop adds childFrame's parent before its first
        /// check and stops only on reaching leadFrame, so an equal or unrelated leadFrame walks
        /// past the root and dereferences null.
        /// </summary>
        public static ArrayList FindDirectTrainedFrames(FrameDerived leadFrame, FrameDerived childFrame)
        {
            ArrayList frames = new ArrayList();
            frames.Add(childFrame);
            FrameDerived parentFrame = childFrame.parentFrame;

            while (true)
            {
                frames.Add(parentFrame);

                if (parentFrame == leadFrame)
                {
                    break;
                }
                else
                {
                    parentFrame = parentFrame.parentFrame;
                }
            }

            return frames;
        }

        /// <summary>
        /// Ancestors of frame from its parent up to the root, nearest first; the frame itself is
        /// excluded, and a null or root frame gives an empty list.
        /// </summary>
        public static ArrayList GetParentFrames(FrameDerived frame)
        {
            ArrayList list = new ArrayList();

            if (frame != null)
            {
                while (frame.parentFrame != null)
                {
                    list.Add(frame.parentFrame);

                    frame = frame.parentFrame;
                }
            }

            return list;
        }

        public static ArrayList GetContainingFrames(FrameDerived frame)
        {
            return GetContainingFrames(frame, false);
        }

        /// <summary>
        /// Every descendant of frame, not the frame itself, in depth-first pre-order. boneFrameOnly
        /// filters what is added but never stops the descent, so bone frames below a non-bone frame
        /// still appear.
        /// </summary>
        public static ArrayList GetContainingFrames(FrameDerived frame, bool boneFrameOnly)
        {
            ArrayList containingFrames = new ArrayList();

            if (frame != null && frame.FirstChild != null)
            {
                GetContainingFramesCascade((FrameDerived)frame.FirstChild, containingFrames, boneFrameOnly);//concurrency should be tolerated, no modification will future there.
            }

            return containingFrames;
        }

        /// <summary>
        /// Adds frame, then recurses into its children, then into its next sibling; recursion depth
        /// grows with both tree depth and the length of each sibling chain.
        /// </summary>
        private static void GetContainingFramesCascade(FrameDerived frame, ArrayList containingFrames, bool boneFrameOnly)
        {
            if(!boneFrameOnly || frame.isBoneFrame)
            {
				containingFrames.Add(frame);
            }
			
            if (frame.FirstChild != null)
            {
                GetContainingFramesCascade((FrameDerived)frame.FirstChild, containingFrames, boneFrameOnly);
            }

            if (frame.Sibling != null)
            {
                GetContainingFramesCascade((FrameDerived)frame.Sibling, containingFrames, boneFrameOnly);
            }
        }

        /// <summary>
        /// True when frame is parent itself or any descendant of parent; a null on either side, or
        /// frames of different characters, are never related. Example: with Root over A over A1,
        /// Contains(A, A1) and Contains(A, A) are true, Contains(A1, A) is false.
        /// </summary>
        public static bool Contains(FrameDerived parent, FrameDerived frame)
        {
            if (parent != null && frame != null && parent.character == frame.character)
            {
                if (parent == frame)
                {
                    return true;
                }
                else
                {
                    if (parent.FirstChild != null)
                    {
                        // Entering at the first child and following siblings from there covers
                        // exactly the children of parent and their subtrees, never parent's own
                        // siblings.
                        return ContainsCascade((FrameDerived)parent.FirstChild, frame);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Searches frameInHierarchy, its subtree and the subtrees of its following siblings,
        /// stopping at the first match.
        /// </summary>
        private static bool ContainsCascade(FrameDerived frameInHierarchy, FrameDerived frame)
        {
            if (frameInHierarchy == frame)
            {
                return true;
            }
            else
            {
                if (frameInHierarchy.FirstChild != null)
                {
                    if (ContainsCascade((FrameDerived)frameInHierarchy.FirstChild, frame))
                    {
                        return true;
                    }
                }

                if (frameInHierarchy.Sibling != null)
                {
                    if (ContainsCascade((FrameDerived)frameInHierarchy.Sibling, frame))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// This and the properties below, through pivotMovingSpeed, only forward to the private
        /// frameActionSettingProperty bag, so their values belong to whichever bag is attached at
        /// the moment. vScale is among them and is read by the combine helpers, so attaching
        /// another bag also changes the scale those helpers apply.
        /// </summary>
        public FrameActionStep currentStep
        {
            get
            {
                return frameActionSettingProperty.currentStep;
            }
            set
            {
                frameActionSettingProperty.currentStep = value;
            }
        }

        /// <summary>
        /// Clears the step in the bag attached now; FrameBlendingObject.ResetStep clears its own
        /// bag separately.
        /// </summary>
        public void ResetCurrentStep()
        {
            currentStep = null;
        }

        /// <summary>
        /// Defaults to true through the bag's initializer, so a fresh frame or bag reports a
        /// finished action.
        /// </summary>
        public bool isActionFinished
        {
            get
            {
                return frameActionSettingProperty.isActionFinished;
            }
            set
            {
                frameActionSettingProperty.isActionFinished = value;
            }
        }

        public int rotateStyle
        {
            get
            {
                return frameActionSettingProperty.rotateStyle;
            }
            set
            {
                frameActionSettingProperty.rotateStyle = value;
            }
        }

        public SlimDX.Vector3 vX
        {
            get
            {
                return frameActionSettingProperty.vX;
            }
            set
            {
                frameActionSettingProperty.vX = value;
            }
        }

        public SlimDX.Vector3 vY
        {
            get
            {
                return frameActionSettingProperty.vY;
            }
            set
            {
                frameActionSettingProperty.vY = value;
            }
        }

        public SlimDX.Vector3 vZ
        {
            get
            {
                return frameActionSettingProperty.vZ;
            }
            set
            {
                frameActionSettingProperty.vZ = value;
            }
        }

        public float targetPositonAngle
        {
            get
            {
                return frameActionSettingProperty.targetPositonAngle;
            }
            set
            {
                frameActionSettingProperty.targetPositonAngle = value;
            }
        }

        public float prevPositionAngle
        {
            get
            {
                return frameActionSettingProperty.prevPositionAngle;
            }
            set
            {
                frameActionSettingProperty.prevPositionAngle = value;
            }
        }

        public SlimDX.Vector3 vRotateAxis
        {
            get
            {
                return frameActionSettingProperty.vRotateAxis;
            }
            set
            {
                frameActionSettingProperty.vRotateAxis = value;
            }
        }

        /// <summary>
        /// Defaults to the X axis (1, 0, 0); besides vScale it is the only vector in the bag with a
        /// non-zero default.
        /// </summary>
        public SlimDX.Vector3 vCheckAxis
        {
            get
            {
                return frameActionSettingProperty.vCheckAxis;
            }
            set
            {
                frameActionSettingProperty.vCheckAxis = value;
            }
        }

        public float currentAngle
        {
            get
            {
                return frameActionSettingProperty.currentAngle;
            }
            set
            {
                frameActionSettingProperty.currentAngle = value;
            }
        }

        public SlimDX.Vector3 vParentCheckAxis
        {
            get
            {
                return frameActionSettingProperty.vParentCheckAxis;
            }
            set
            {
                frameActionSettingProperty.vParentCheckAxis = value;
            }
        }

        public float rotateSpeed
        {
            get
            {
                return frameActionSettingProperty.rotateSpeed;
            }
            set
            {
                frameActionSettingProperty.rotateSpeed = value;
            }
        }

        public float startPositionAngle
        {
            get
            {
                return frameActionSettingProperty.startPositionAngle;
            }
            set
            {
                frameActionSettingProperty.startPositionAngle = value;
            }
        }

        public float spinSpeed
        {
            get
            {
                return frameActionSettingProperty.spinSpeed;
            }
            set
            {
                frameActionSettingProperty.spinSpeed = value;
            }
        }

        /// <summary>
        /// ReferenceMatrix is a reference type compared with null, so the stored object is shared
        /// with whoever assigned it; Clone avoids sharing by building a new ReferenceMatrix from
        /// the matrix value.
        /// </summary>
        public ReferenceMatrix swingPivotMat
        {
            get
            {
                return frameActionSettingProperty.swingPivotMat;
            }
            set
            {
                frameActionSettingProperty.swingPivotMat = value;
            }
        }

        public float swingConeAngle
        {
            get
            {
                return frameActionSettingProperty.swingConeAngle;
            }
            set
            {
                frameActionSettingProperty.swingConeAngle = value;
            }
        }

        public float swingConeAngleTarget
        {
            get
            {
                return frameActionSettingProperty.swingConeAngleTarget;
            }
            set
            {
                frameActionSettingProperty.swingConeAngleTarget = value;
            }
        }

        public SlimDX.Vector3 vSwingSpinVectorInParent
        {
            get
            {
                return frameActionSettingProperty.vSwingSpinVectorInParent;
            }
            set
            {
                frameActionSettingProperty.vSwingSpinVectorInParent = value;
            }
        }

        public float swingSpeed
        {
            get
            {
                return frameActionSettingProperty.swingSpeed;
            }
            set
            {
                frameActionSettingProperty.swingSpeed = value;
            }
        }

        public float swingConeAngleChangeRate
        {
            get
            {
                return frameActionSettingProperty.swingConeAngleChangeRate;
            }
            set
            {
                frameActionSettingProperty.swingConeAngleChangeRate = value;
            }
        }

        public float currentConeAngle
        {
            get
            {
                return frameActionSettingProperty.currentConeAngle;
            }
            set
            {
                frameActionSettingProperty.currentConeAngle = value;
            }
        }

        public float freeSwingSpeed
        {
            get
            {
                return frameActionSettingProperty.freeSwingSpeed;
            }
            set
            {
                frameActionSettingProperty.freeSwingSpeed = value;
            }
        }

        public float freeSwingConeAngleChangeRate
        {
            get
            {
                return frameActionSettingProperty.freeSwingConeAngleChangeRate;
            }
            set
            {
                frameActionSettingProperty.freeSwingConeAngleChangeRate = value;
            }
        }

        /// <summary>
        /// Defaults to (1, 1, 1). The combine helpers scale a child's joint offset by its parent's
        /// value and GetFrameTransformMatrixPrevByKnownItsAndParentCombinedTransformation divides
        /// by it; Clone does not copy it, so a cloned frame starts at unit scale.
        /// </summary>
        public SlimDX.Vector3 vScale
        {
            get
            {
                return frameActionSettingProperty.vScale;
            }
            set
            {
                frameActionSettingProperty.vScale = value;
            }
        }

        public SlimDX.Vector3 vScaleSaved
        {
            get
            {
                return frameActionSettingProperty.vScaleSaved;
            }
            set
            {
                frameActionSettingProperty.vScaleSaved = value;
            }
        }

        public SlimDX.Vector3 vScaleRate
        {
            get
            {
                return frameActionSettingProperty.vScaleRate;
            }
            set
            {
                frameActionSettingProperty.vScaleRate = value;
            }
        }

        public SlimDX.Vector3 pivotPosSaved
        {
            get
            {
                return frameActionSettingProperty.pivotPosSaved;
            }
            set
            {
                frameActionSettingProperty.pivotPosSaved = value;
            }
        }

        public SlimDX.Vector3 pivotMovingSpeed
        {
            get
            {
                return frameActionSettingProperty.pivotMovingSpeed;
            }
            set
            {
                frameActionSettingProperty.pivotMovingSpeed = value;
            }
        }

        /// <summary>
        /// Clone copies both thickness fields; only freshThickness is exposed, through the
        /// read-only FreshThickness property.
        /// </summary>
        public float freshThicknessStatic;
        public float freshThickness;

        public float FreshThickness
        {
            get
            {
                return freshThickness;
            }
        }

        /// <summary>
        /// Backed by transformPrev. Most helpers here read a frame's local matrix from this rather
        /// than the base TransformationMatrix; CreateTailingConnection writes both to the same
        /// value.
        /// </summary>
        public SlimDX.Matrix TransformMatrixPrev
        {
            get { return transformPrev; }
            set { transformPrev = value; }
        }

        public SlimDX.Matrix CombinedTransformationMatrix
        {
            get { return combined; }
            set { combined = value; }
        }

        /// <summary>
        /// Read-only view of combinedMatToChildren; there is no setter, so writes go to the public
        /// field.
        /// </summary>
        public SlimDX.Matrix CombinedMatNoSizeScaled
        {
            get { return combinedMatToChildren; }
        }

        /// <summary>
        /// Evaluates one bone action for a frame with its own private state bag. Update attaches
        /// that bag to the frame's primaryAnimationBlendFrame, runs the character's update on it
        /// and reads the resulting local matrix and vScale into matrixUpdate and vScaleUpdate.
        /// Because the bag is moved in on each call, several blending objects can drive the same
        /// blend frame without overwriting each other's step and angle state; the bag stays
        /// attached after Update returns.
        /// </summary>
        public class FrameBlendingObject
        {
            public FrameDerived frame;
            private BoneAction boneAction;
            public SlimDX.Matrix matrixPrev;
            public SlimDX.Vector3 vScalePrev;

            private FrameActionSettingProperty frameActionSettingProperty = new FrameActionSettingProperty();

            public SlimDX.Matrix matrixUpdate;
            public SlimDX.Vector3 vScaleUpdate;
            public SlimDX.Matrix matrixOutput;
            public SlimDX.Vector3 vScaleOutput;

            /// <summary>
            /// Both values are stored as given; frame's primaryAnimationBlendFrame and character
            /// must be set before Update, and boneAction's hashtable must hold a FrameAction for
            /// frame when self-blending is active.
            /// </summary>
            public FrameBlendingObject(FrameDerived frame, BoneAction boneAction)
            {
                this.frame = frame;
                this.boneAction = boneAction;
            }

            public void Update(float timeScaleReading)
            {
                FrameDerived frame_local = frame.primaryAnimationBlendFrame;
                // Attaching the bag before the update is what gives the update this object's
                // state; moved after the call, the update would use whatever bag was attached
                // last.
                frame_local.frameActionSettingProperty = frameActionSettingProperty;
                frame_local.character.UpdateFrameDetail(frame_local, timeScaleReading, boneAction);
                matrixUpdate = frame_local.transformPrev;
                vScaleUpdate = frame_local.vScale;

                // Self-blending with factor p = animationSelfBlendingPos is skipped when p is zero
                // or negative, and when the action's start and end matrices are flagged as equal.
                if (frame_local.character.animationSelfBlendingPos > 0)
                {
                    // Looked up by this object's frame, not by the blend frame; a missing entry
                    // makes the Hashtable return null and the next line throw.
                    FrameAction frameAction = (FrameAction)boneAction.frameActionsHashtable[frame];
                    if (!frameAction.isStartAndEndMatrixTheSame)
                    {
                        FrameActionStep stepForStartCurrent = (FrameActionStep)frameAction.steps[0];
                        matrixUpdate = My3DUtil.InterpulateBetween2Matrices(matrixUpdate, stepForStartCurrent.boneActionSettings.matrix, frame_local.character.animationSelfBlendingPos, false);
                        // Linear blend: with p 0.25, a start vScale of (1, 1, 1) and a first-step
                        // vScale of (2, 2, 2) give (1.25, 1.25, 1.25). The start value is read
                        // from frameAction.frame, not from vScaleUpdate.
                        vScaleUpdate = (1 - frame_local.character.animationSelfBlendingPos) * frameAction.frame.vScale + frame_local.character.animationSelfBlendingPos * stepForStartCurrent.boneActionSettings.vScale;
                    }
                }
            }

            /// <summary>
            /// Copies the current output into the prev fields, so matrixOutput and vScaleOutput
            /// must hold this cycle's result before the call or the previous output is recorded
            /// again.
            /// </summary>
            public void RecordActionResult()
            {
                matrixPrev = matrixOutput;
                vScalePrev = vScaleOutput;
            }

            /// <summary>
            /// Clears only this object's bag; the frame sees it the next time Update attaches that
            /// bag.
            /// </summary>
            public void ResetStep()
            {
                frameActionSettingProperty.currentStep = null;
            }
        }

        /// <summary>
        /// Editor-side data of one frame: naming, symmetry links and flags, the selection and
        /// highlight flags that SetLineColor turns into a color, the bone's drawing geometry and
        /// the skin envelope with its line vertices. The frame passed to the constructor drives the
        /// world-space size and center properties.
        /// </summary>
        public class DesignPurposeProperties
        {
            private FrameDerived frame;
            public string originalFrameName;
            public bool nailingDisabled;
            public bool mirrorAxisIsZ;
            public bool isSymmetryCenterFrame;

            public FrameDerived symmetryCounterPartFrame;
            public bool isLeftSide;
            //Symmetric mirroring properties
            public class SymmetricMirroringProperties
            {
                public float mirrorAngle;
                public float mirrorAngle2;
                public SlimDX.Vector3 mirrorPosition;
                public SlimDX.Vector3 mirrorScale;
                public SlimDX.Vector3 mirrorVector = new SlimDX.Vector3(1, 0, 0);
                public SlimDX.Matrix mirroredMatrix;
                public int numFrameContains;
                public int numDirectChildren;
            }

            /// <summary>
            /// Not copied by Clone, so a cloned frame has no mirroring properties until assigned.
            /// </summary>
            public SymmetricMirroringProperties symmetricMirroringProperties;
            public SlimDX.Vector3 followParentRotateRate;
            public SlimDX.Vector3 followParentMoveRate;

            public SlimDX.Vector3 boneCenterPt;
            public float boneRadius;
            /// <summary>
            /// SetLineColor rewrites the Color of all 24 entries whenever the chosen color changes.
            /// </summary>
            public CustomVertex.PositionNormalColored[] boneVertsLine = new CustomVertex.PositionNormalColored[24];
            public CustomVertex.PositionNormal[] boneVertsTriangle = new CustomVertex.PositionNormal[42];
            /// <summary>
            /// The hit tests loop over all eight slots and dereference each, so every slot must be
            /// filled before a hit test; Clone keeps null slots null.
            /// </summary>
            public SurfaceTriangle[] boneTriangles = new SurfaceTriangle[8];
            /// <summary>
            /// Last color written into boneVertsLine; it starts as default(Color) and is not copied
            /// by Clone, so the first SetLineColor call on a frame or a clone writes the vertices.
            /// </summary>
            public Color boneLineColor;

            public bool isSymmetryLeft;
            public bool isSymmetryRight;
            public bool isSymmetryCenter;
            public bool isSymmetryUnkown;
            public bool selected;
            public bool skinningSelected;

            public bool transormedInSkinMode;

            public bool inSymmetryBranch;

            public bool isSelectingForpinFrame;

            public bool isParentBoneSelected;
            public bool isBoneSelected;
            public bool isSupportBone;

            public bool isSelectedForScaling;
            public bool isSelectedForScalingHighlight;

            public bool isSelectedForParent;
            public bool isSelectedForParentHighlight;

            public bool isBoneInSwingSpinStyleSeting;
            public bool isBoneInSwingSpinStyleSetingHighlight;

            public SlimDX.Vector3[] xAxisGismoPoints;//4: 0 --> pivot world pos, but needs projection
            public SlimDX.Vector3[] yAxisGismoPoints;//4
            public SlimDX.Vector3[] zAxisGismoPoints;//4

            public float pivotLength;
            public float pivotLengthIncreament;

            public float boneWidthLocal;
            public float boneLengthLocal;

            /// <summary>
            /// World-space width: the length of the local Y axis after the combined matrix, times
            /// boneWidthLocal; TransformNormal drops translation. A combined matrix that scales Y
            /// by 2 with boneWidthLocal 0.5 gives 1.
            /// </summary>
            public float BoneWidth
            {
                get
                {
                    return SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(0, 1, 0), frame.CombinedTransformationMatrix).Length() * boneWidthLocal;
                }
            }
            /// <summary>
            /// Same as BoneWidth along the local X axis, scaled by boneLengthLocal.
            /// </summary>
            public float BoneLength
            {
                get
                {
                    return SlimDX.Vector3.TransformNormal(new SlimDX.Vector3(1, 0, 0), frame.CombinedTransformationMatrix).Length() * boneLengthLocal;
                }
            }

            /// <summary>
            /// boneCenterPt is stored in the frame's local space; this maps it through the combined
            /// matrix, the same point SortClass measures distances from.
            /// </summary>
            public SlimDX.Vector3 BoneCenterPt
            {
                get
                {
                    return SlimDX.Vector3.TransformCoordinate(boneCenterPt, frame.CombinedTransformationMatrix);
                }
            }
            
            /// <summary>
            /// Null until assigned, for example by BuildDefaultEnvelope; PopulateEnvelopeRenderData
            /// does nothing while it is null.
            /// </summary>
            public FrameDerived.SkinEnvelope skinEnvelope;            

            //for envelope only
            public CustomVertex.PositionColored[] envelopeVertsInnerXYC = new CustomVertex.PositionColored[5];
            public CustomVertex.PositionColored[] envelopeVertsInnerXZC = new CustomVertex.PositionColored[5];

            /// <summary>
            /// The XY and XZ outline arrays need the ring length plus 2 entries (33 + 2 = 35),
            /// because PopulateEnvelopeRenderData sizes its outline loop from the ring arrays and
            /// writes that many entries.
            /// </summary>
            public CustomVertex.PositionColored[] envelopeVertsInnerXY = new CustomVertex.PositionColored[35];//17*2+1
            public CustomVertex.PositionColored[] envelopeVertsInnerXZ = new CustomVertex.PositionColored[35];

            /// <summary>
            /// 33 points: 32 segments plus a closing point that repeats the first.
            /// </summary>
            public CustomVertex.PositionColored[] envelopeVertsInnerRing1 = new CustomVertex.PositionColored[16 * 2 + 1];
            public CustomVertex.PositionColored[] envelopeVertsInnerRing2 = new CustomVertex.PositionColored[16 * 2 + 1];

            /// <summary>
            /// Five points draw a closed four-sided outline, the last point repeating the first.
            /// </summary>
            public CustomVertex.PositionColored[] envelopeVertsOuterXYC = new CustomVertex.PositionColored[5];
            public CustomVertex.PositionColored[] envelopeVertsOuterXZC = new CustomVertex.PositionColored[5];

            public CustomVertex.PositionColored[] envelopeVertsOuterXY = new CustomVertex.PositionColored[35];//17*2+1
            public CustomVertex.PositionColored[] envelopeVertsOuterXZ = new CustomVertex.PositionColored[35];

            public CustomVertex.PositionColored[] envelopeVertsOuterRing1 = new CustomVertex.PositionColored[16 * 2 + 1];
            public CustomVertex.PositionColored[] envelopeVertsOuterRing2 = new CustomVertex.PositionColored[16 * 2 + 1];

            /// <summary>
            /// Stores the frame; every other field keeps its initializer, so the vertex arrays
            /// exist but hold default entries until filled.
            /// </summary>
            public DesignPurposeProperties(FrameDerived frame)
            {
                this.frame = frame;
            }

            /// <summary>
            /// Builds a copy bound to the given frame. Only the fields assigned here carry over;
            /// bone center, radius, symmetry and highlight flags, gizmo points, mirroring
            /// properties and the line color start from their defaults in the copy.
            /// symmetryCounterPartFrame is shared by reference, not cloned.
            /// </summary>
            public DesignPurposeProperties Clone(FrameDerived frame)
            {
                DesignPurposeProperties p1 = new DesignPurposeProperties(frame);

                p1.originalFrameName = originalFrameName;
                p1.followParentRotateRate = followParentRotateRate;
                p1.followParentMoveRate = followParentMoveRate;
                
                p1.boneWidthLocal = boneWidthLocal;
                p1.boneLengthLocal = boneLengthLocal;
                
                p1.isSymmetryCenterFrame = isSymmetryCenterFrame;
                p1.mirrorAxisIsZ = mirrorAxisIsZ;
                p1.symmetryCounterPartFrame = symmetryCounterPartFrame;
                p1.isLeftSide = isLeftSide;
                p1.selected = selected;
                
                // Decided by the source frame's character, not the target's; outside modifying
                // mode the copy keeps this flag false.
                if (this.frame.character.isInModifying)
                {
                    p1.isBoneInSwingSpinStyleSeting = isBoneInSwingSpinStyleSeting;//avoid changing it accidently in animation page
                }
                
                if (skinEnvelope != null)
                {
                    p1.skinEnvelope = skinEnvelope.Clone();
                }
                
                // CopyTo needs each destination at least as long as its source; the copy's arrays
                // come from the same initializers, so the lengths match unless a source array was
                // replaced by a longer one. The copy gets its own arrays, not shared ones.
                envelopeVertsInnerXYC.CopyTo(p1.envelopeVertsInnerXYC, 0);
                envelopeVertsInnerXZC.CopyTo(p1.envelopeVertsInnerXZC, 0);

                envelopeVertsInnerXY.CopyTo(p1.envelopeVertsInnerXY, 0);
                envelopeVertsInnerXZ.CopyTo(p1.envelopeVertsInnerXZ, 0);

                envelopeVertsInnerRing1.CopyTo(p1.envelopeVertsInnerRing1, 0);
                envelopeVertsInnerRing2.CopyTo(p1.envelopeVertsInnerRing2, 0);

                envelopeVertsOuterXYC.CopyTo(p1.envelopeVertsOuterXYC, 0);
                envelopeVertsOuterXZC.CopyTo(p1.envelopeVertsOuterXZC, 0);

                envelopeVertsOuterXY.CopyTo(p1.envelopeVertsOuterXY, 0);
                envelopeVertsOuterXZ.CopyTo(p1.envelopeVertsOuterXZ, 0);

                envelopeVertsOuterRing1.CopyTo(p1.envelopeVertsOuterRing1, 0);
                envelopeVertsOuterRing2.CopyTo(p1.envelopeVertsOuterRing2, 0);

                boneVertsLine.CopyTo(p1.boneVertsLine, 0);
                boneVertsTriangle.CopyTo(p1.boneVertsTriangle, 0);
                // boneTriangles is rebuilt at the source's length, so unlike the vertex arrays it
                // follows a resized source; each non-null triangle is cloned through
                // SurfaceTriangle.Clone.
                p1.boneTriangles = new SurfaceTriangle[boneTriangles.Length];
                for (int i = 0; i < boneTriangles.Length; i++)
                {
                    if (boneTriangles[i] != null)
                    {
                        p1.boneTriangles[i] = boneTriangles[i].Clone();
                    }
                }
                
                return p1;
            }
        }

        #region IK
        
        /// <summary>
        /// IK data attached to a frame: a plane matrix, two directions, the frames in the master,
        /// slave, fixed and control roles, and three points. The combined-matrix properties below
        /// return identity when their frame is unset, so callers read a neutral transform instead
        /// of checking for null.
        /// </summary>
        public class IKInfo
        {
            public bool canDoRigging;
            public bool isCenterBoneOffSetRigging;
            /// <summary>
            /// Clone does not copy IK data; it gives the new frame a fresh IKInfo with these
            /// defaults.
            /// </summary>
            public ReferenceMatrix ikPlaneMatrix = new ReferenceMatrix(SlimDX.Matrix.Identity);
            public SlimDX.Vector3 vYDir = new SlimDX.Vector3(0, 1, 0);
            public SlimDX.Vector3 vZDirWS = new SlimDX.Vector3(0, 0, 1);
            public FrameDerived masterRigFrame;
            public FrameDerived slaveRigFrame;
            public FrameDerived fixedRigFrame;
            public FrameDerived controlRigFrame;
            public SlimDX.Vector3 pinPt;
            public SlimDX.Vector3 goalPt;
            public SlimDX.Vector3 oldInterPt;

            public SlimDX.Matrix masterRigFrameCombineMat
            {
                get
                {
                    if (masterRigFrame != null)
                    {
                        return masterRigFrame.CombinedTransformationMatrix;
                    }
                    return SlimDX.Matrix.Identity;
                }
            }

            public SlimDX.Matrix slaveRigFrameCombineMat
            {
                get
                {
                    if (slaveRigFrame != null)
                    {
                        return slaveRigFrame.CombinedTransformationMatrix;
                    }
                    return SlimDX.Matrix.Identity;
                }
            }

            public SlimDX.Matrix fixedRigFrameCombineMat
            {
                get
                {
                    if (fixedRigFrame != null)
                    {
                        return fixedRigFrame.CombinedTransformationMatrix;
                    }
                    return SlimDX.Matrix.Identity;
                }
            }

            public SlimDX.Matrix controlRigFrameCombineMat
            {
                get
                {
                    if (controlRigFrame != null)
                    {
                        return controlRigFrame.CombinedTransformationMatrix;
                    }
                    return SlimDX.Matrix.Identity;
                }
            }
        }

        public IKInfo ikInfo;

        #endregion

        /// <summary>
        /// Orders frames by ascending distance from vProjectPt to each frame's bone center in world
        /// space, nearest first: centers 2 and 5 units away give -1, so the 2-unit frame sorts
        /// first. Nulls compare equal to anything, and each frame needs designPurposeProperties.
        /// </summary>
        public class SortClass : IComparer
        {
            private SlimDX.Vector3 vProjectPt;

            public SortClass(SlimDX.Vector3 vProjectPt)
            {
                this.vProjectPt = vProjectPt;
            }

            public int Compare(object left, object right)
            {
                if (left == null || right == null)
                {
                    return 0;
                }

                FrameDerived xLeftData = (FrameDerived)left;
                FrameDerived xRightData = (FrameDerived)right;

                float xLeftDisToProjectPt = (vProjectPt - SlimDX.Vector3.TransformCoordinate(xLeftData.designPurposeProperties.boneCenterPt, xLeftData.CombinedTransformationMatrix)).Length();
                float xRightDisToProjectPt = (vProjectPt - SlimDX.Vector3.TransformCoordinate(xRightData.designPurposeProperties.boneCenterPt, xRightData.CombinedTransformationMatrix)).Length();

                if (xLeftDisToProjectPt == xRightDisToProjectPt)
                {
                    return 0;
                }
                else if (xLeftDisToProjectPt < xRightDisToProjectPt)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Ray test against a bone's drawn shape, identical to IsUnderCursor except that it first
        /// calls character.UpdateFrameMatrices, so whatever that call refreshes is current before
        /// the combined matrix is read.
        /// </summary>
        public static bool IsUnderCursor2(FrameDerived frame, SlimDX.Vector3 projectPt, SlimDX.Vector3 projectDir)
        {
            frame.character.UpdateFrameMatrices();

            //CombinedTransformationMatrix to object space
            SlimDX.Matrix m = Matrix.Invert(frame.CombinedTransformationMatrix);
            // Moving the ray into the frame's local space lets the stored local center, radius and
            // triangles be used as they are; the point goes through TransformCoordinate, the
            // direction through TransformNormal so it picks up no translation.
            projectPt = SlimDX.Vector3.TransformCoordinate(projectPt, m);
            projectDir = SlimDX.Vector3.TransformNormal(projectDir, m);

            // Bounding-sphere rejection, with boneRadius enlarged by 10%, before the per-triangle
            // work.
            if (!My3DUtil.IsProjectionLineGoesThroughObject(-1, frame.designPurposeProperties.boneCenterPt, frame.designPurposeProperties.boneRadius * 1.1f, projectPt, projectDir))
            {
                return false;
            }
            else
            {
                if (SlimDX.Vector3.Dot(projectDir, frame.designPurposeProperties.boneCenterPt - projectPt) < 0)//in the back of camera
                {
                    return false;
                }

                // For each triangle, m1, m2 and m3 are normals of the planes through the ray
                // origin and the edges ab, bc and ca after the handedness swap. The ray crosses
                // the triangle when its direction lies on the same side of all three, and which
                // side counts depends on whether the origin is in front of the triangle along
                // vNormal. The first triangle hit returns true; no hit returns false.
                for (int i = 0; i < frame.designPurposeProperties.boneTriangles.Length; i++)
                {
                    SlimDX.Vector3 va = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt0;
                    SlimDX.Vector3 vb = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt1;
                    SlimDX.Vector3 vc = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt2;

                    // Swapping the first and third vertices reverses the winding, flipping the
                    // sign of all three normals, so mirrored bones pass the same test.
                    if (frame.isRightHanded)
                    {
                        va = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt2;
                        vb = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt1;
                        vc = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt0;
                    }

                    SlimDX.Vector3 m1 = SlimDX.Vector3.Cross(va, vb);//normal of the plane formed by projtPt,pt0,pt1
                    SlimDX.Vector3 m2 = SlimDX.Vector3.Cross(vb, vc);//normal of the plane formed by projtPt,pt0,pt1
                    SlimDX.Vector3 m3 = SlimDX.Vector3.Cross(vc, va);//normal of the plane formed by projtPt,pt0,pt1

                    // Origin in front of the triangle: a hit needs a non-positive dot product with
                    // every normal; the two continue steps together are that single condition.
                    if (SlimDX.Vector3.Dot(projectPt - frame.designPurposeProperties.boneTriangles[i].vCenterPt, frame.designPurposeProperties.boneTriangles[i].vNormal) > 0)
                    {
                        if (SlimDX.Vector3.Dot(projectDir, m1) > 0 || SlimDX.Vector3.Dot(projectDir, m2) > 0)
                        {
                            continue;
                        }

                        if (SlimDX.Vector3.Dot(projectDir, m3) > 0)
                        {
                            continue;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // Origin behind or on the triangle's plane: a hit needs a non-negative dot
                        // product with every normal. Zero products count as hits in both branches,
                        // so a ray grazing an edge is accepted.
                        if (!(SlimDX.Vector3.Dot(projectDir, m1) < 0 || SlimDX.Vector3.Dot(projectDir, m2) < 0 || SlimDX.Vector3.Dot(projectDir, m3) < 0))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Same test as IsUnderCursor2 without updating matrices first, so
        /// CombinedTransformationMatrix must already be current when this is called.
        /// </summary>
        public static bool IsUnderCursor(FrameDerived frame, SlimDX.Vector3 projectPt, SlimDX.Vector3 projectDir)
        {
            //CombinedTransformationMatrix to object space
            SlimDX.Matrix m = Matrix.Invert(frame.CombinedTransformationMatrix);
            projectPt = SlimDX.Vector3.TransformCoordinate(projectPt, m);
            projectDir = SlimDX.Vector3.TransformNormal(projectDir, m);

            if (!My3DUtil.IsProjectionLineGoesThroughObject(-1, frame.designPurposeProperties.boneCenterPt, frame.designPurposeProperties.boneRadius * 1.1f, projectPt, projectDir))
            {
                return false;
            }
            else
            {
                // Only the bone center is checked against the space behind the ray origin; a bone
                // whose center is ahead still has all its triangles tested.
                if (SlimDX.Vector3.Dot(projectDir, frame.designPurposeProperties.boneCenterPt - projectPt) < 0)//in the back of camera
                {
                    return false;
                }

                for (int i = 0; i < frame.designPurposeProperties.boneTriangles.Length; i++)
                {
                    SlimDX.Vector3 va = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt0;
                    SlimDX.Vector3 vb = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt1;
                    SlimDX.Vector3 vc = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt2;

                    if (frame.isRightHanded)
                    {
                        va = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt2;
                        vb = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt1;
                        vc = projectPt - frame.designPurposeProperties.boneTriangles[i].vPt0;
                    }

                    SlimDX.Vector3 m1 = SlimDX.Vector3.Cross(va, vb);//normal of the plane formed by projtPt,pt0,pt1
                    SlimDX.Vector3 m2 = SlimDX.Vector3.Cross(vb, vc);//normal of the plane formed by projtPt,pt0,pt1
                    SlimDX.Vector3 m3 = SlimDX.Vector3.Cross(vc, va);//normal of the plane formed by projtPt,pt0,pt1

                    if (SlimDX.Vector3.Dot(projectPt - frame.designPurposeProperties.boneTriangles[i].vCenterPt, frame.designPurposeProperties.boneTriangles[i].vNormal) > 0)
                    {
                        if (SlimDX.Vector3.Dot(projectDir, m1) > 0 || SlimDX.Vector3.Dot(projectDir, m2) > 0)
                        {
                            continue;
                        }

                        if (SlimDX.Vector3.Dot(projectDir, m3) > 0)
                        {
                            continue;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (!(SlimDX.Vector3.Dot(projectDir, m1) < 0 || SlimDX.Vector3.Dot(projectDir, m2) < 0 || SlimDX.Vector3.Dot(projectDir, m3) < 0))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Picks the bone line color in two stages. The first if-chain takes the first matching
        /// state: symmetry side or center, parent selection, scaling selection, then bone
        /// selection, support, virtual and plain colors that depend on whether the character is
        /// selected for animation design. The overrides after it apply in order, each replacing the
        /// last: pinned blend, selection, skinning, symmetry branch, swing-spin black and highlight
        /// white, so the highlight wins over all. Vertices are rewritten only when the result
        /// differs from boneLineColor.
        /// </summary>
        public static void SetLineColor(FrameDerived frame)
        {
            Color color = Color.Black;

            if (frame.designPurposeProperties.isSymmetryLeft)
            {
                color = Character.boneSupportColor;
            }           
            else if (frame.designPurposeProperties.isSymmetryRight)
            {
                color = Character.boneCharacterSelectedColor;
            }
            else if (frame.designPurposeProperties.isSymmetryCenter)
            {
                // The symmetry center uses the parent-highlight color, so those two states look
                // the same.
                color = Character.boneSelectedForParentHighlightColor;
            }
            else if (frame.designPurposeProperties.isSelectedForParentHighlight)
            {
                color = Character.boneSelectedForParentHighlightColor;
            }
            else if (frame.designPurposeProperties.isSelectedForParent)
            {
                color = Character.boneSelectedForParentColor;
            }
            else if (frame.designPurposeProperties.isSelectedForScalingHighlight)
            {
                color = Character.boneSelectedForScalingHighlightColor;
            }
            else if (frame.designPurposeProperties.isSelectedForScaling)
            {
                color = Character.boneSelectedForScalingColor;
            }
            else
            {
                // Support combined with selection of the bone or its parent gets its own color,
                // checked first so the plain selected colors do not hide it.
                if ((frame.designPurposeProperties.isBoneSelected || frame.designPurposeProperties.isParentBoneSelected) && frame.designPurposeProperties.isSupportBone)
                {
                    color = Character.boneSelectedAndSupportColor;
                }
                else if (frame.designPurposeProperties.isBoneSelected)
                {
                    color = Character.boneSelectedColor;
                }
                else if (frame.designPurposeProperties.isParentBoneSelected)
                {
                    color = Character.boneParentSelectedColor;
                }
                else if (frame.designPurposeProperties.isSupportBone && frame.character.isSelectedForAnimationDesign)
                {
                    color = Character.boneSupportColor;
                }
                else if (frame.designPurposeProperties.isSupportBone && !frame.character.isSelectedForAnimationDesign)
                {
                    color = Character.boneSupportColorDark;
                }
                else if (frame.isVirtualBoneFrame && frame.character.isSelectedForAnimationDesign)
                {
                    color = Character.boneVirtualColorSelected;
                }
                else if (frame.isVirtualBoneFrame && !frame.character.isSelectedForAnimationDesign)
                {
                    color = Character.boneVirtualColorUnselected;
                }
                else if (frame.character.isSelectedForAnimationDesign)
                {
                    color = Character.boneCharacterSelectedColor;
                }
                else
                {
                    color = Character.boneCharacterUnSelectedColor;
                }
            }

            // The chain's result is combined with pinnedFrameColor through ColorOperator.Lerp with
            // 0.5 rather than replaced outright.
            if (frame == frame.character.pinnedFrame || frame.designPurposeProperties.isSelectingForpinFrame)
            {
                color = ColorOperator.Lerp(color, Character.pinnedFrameColor, 0.5f);
            }

            // Applies only while the character is selected, bone selection can be shown and skin
            // symmetry setting is off; otherwise the earlier color stands.
            if (frame.designPurposeProperties.skinningSelected || frame.designPurposeProperties.selected)
            {
                if (frame.character.isSelectedForAnimationDesign && frame.character.canShowBoneSelection && !frame.character.isInSkinSymmetrySetting)
                {
                    color = Character.boneSelectedForScalingColor;
                }
            }

            // Checked after the previous block, so a bone that is skinning-selected ends with the
            // skin color even when both blocks apply.
            if (frame.designPurposeProperties.skinningSelected && !frame.character.isInSkinSymmetrySetting)
            {
                color = Character.boneSkinSelectedColor;
            }

            if (frame.designPurposeProperties.inSymmetryBranch)
            {
                color = Character.boneSelectedForScalingHighlightColor;
            }
            
            if (frame.designPurposeProperties.isBoneInSwingSpinStyleSeting)
            {
                color = Color.Black;
            }

            if (frame.designPurposeProperties.isBoneInSwingSpinStyleSetingHighlight)
            {
                color = Color.White;
            }

            // System.Drawing.Color equality compares name and state as well as ARGB, so switching
            // between a named color and an unnamed one with the same ARGB still rewrites the
            // vertices.
            if (frame.designPurposeProperties.boneLineColor != color)
            {
                frame.designPurposeProperties.boneLineColor = color;

                for (int i = 0; i < frame.designPurposeProperties.boneVertsLine.Length; i++)
                {
                    frame.designPurposeProperties.boneVertsLine[i].Color = color.ToArgb();
                }
            }
        }

        /// <summary>
        /// Variant without the symmetry, skinning and symmetry-branch states. Virtual bones get
        /// their color only when the character is not selected for animation design, since that
        /// test comes after the character-selected one. In modeling mode a bone selected for
        /// scaling is forced back to the scaling color after the pinned blend and swing-spin
        /// overrides; the same write-on-change rule closes the method.
        /// </summary>
        public static void SetLineColor_1(FrameDerived frame)
        {
            Color color = Color.Black;

            if (frame.designPurposeProperties.isSelectedForParentHighlight)
            {
                color = Character.boneSelectedForParentHighlightColor;
            }
            else if (frame.designPurposeProperties.isSelectedForParent)
            {
                color = Character.boneSelectedForParentColor;
            }
            else if (frame.designPurposeProperties.isSelectedForScalingHighlight)
            {
                color = Character.boneSelectedForScalingHighlightColor;
            }
            else if (frame.designPurposeProperties.isSelectedForScaling)
            {
                color = Character.boneSelectedForScalingColor;
            }
            else
            {
                if ((frame.designPurposeProperties.isBoneSelected || frame.designPurposeProperties.isParentBoneSelected) && frame.designPurposeProperties.isSupportBone)
                {
                    color = Character.boneSelectedAndSupportColor;
                }
                else if (frame.designPurposeProperties.isBoneSelected)
                {
                    color = Character.boneSelectedColor;
                }
                else if (frame.designPurposeProperties.isParentBoneSelected)
                {
                    color = Character.boneParentSelectedColor;
                }
                else if (frame.designPurposeProperties.isSupportBone)
                {
                    color = Character.boneSupportColor;
                }
                else if (frame.character.isSelectedForAnimationDesign)
                {
                    color = Character.boneCharacterSelectedColor;
                }
                else if (frame.isVirtualBoneFrame)
                {
                    color = Character.boneVirtualColorUnselected;
                }
                else
                {
                    color = Character.boneCharacterUnSelectedColor;
                }
            }

            if (frame == frame.character.pinnedFrame || frame.designPurposeProperties.isSelectingForpinFrame)
            {
                color = ColorOperator.Lerp(color, Character.pinnedFrameColor, 0.5f);
            }

            if (frame.designPurposeProperties.isBoneInSwingSpinStyleSeting)
            {
                color = Color.Black;
            }

            if (frame.designPurposeProperties.isBoneInSwingSpinStyleSetingHighlight)
            {
                color = Color.White;
            }

            if (frame.character.isInModeling)
            {
                if (frame.designPurposeProperties.isSelectedForScaling)
                {
                    color = Character.boneSelectedForScalingColor;
                }
            }

            if (frame.designPurposeProperties.boneLineColor != color)
            {
                frame.designPurposeProperties.boneLineColor = color;

                for (int i = 0; i < frame.designPurposeProperties.boneVertsLine.Length; i++)
                {
                    frame.designPurposeProperties.boneVertsLine[i].Color = color.ToArgb();
                }
            }
        }

        /// <summary>
        /// Builds rotation m about Cross(X, offset) by the angle between the X axis and
        /// childFrame's offset, the translation of its TransformationMatrix; applies that rotation
        /// to frame through My3DUtil.GetRotatedMatrix; and multiplies each direct child's matrix by
        /// the inverse of m. Returns false with nothing changed when the offset is zero or parallel
        /// to X, true otherwise. Afterwards frame and each child hold equal TransformMatrixPrev and
        /// TransformationMatrix.
        /// </summary>
        public static bool CreateTailingConnection(FrameDerived childFrame, FrameDerived frame, bool updatingBoneData)
        {
            SlimDX.Vector3 xAxis = new SlimDX.Vector3(1, 0, 0);
            SlimDX.Vector3 boneDir = new SlimDX.Vector3(childFrame.TransformationMatrix.M41, childFrame.TransformationMatrix.M42, childFrame.TransformationMatrix.M43);
            SlimDX.Vector3 rotateAxis = SlimDX.Vector3.Cross(xAxis, boneDir);
            rotateAxis.Normalize();

            // A zero or parallel offset makes the cross product zero, and normalizing it gives a
            // zero or NaN vector; both fail this test, which needs a length within 0.1 of 1.
            // Offset (0, 2, 0) gives axis (0, 0, 1) and passes; offset (3, 0, 0) or (-3, 0, 0)
            // fails.
            if (Math.Abs(1 - rotateAxis.Length()) < 0.1f)
            {
                float rotateAngle = My3DUtil.GetAngleBetweenTwoVectors(xAxis, boneDir, rotateAxis);

                SlimDX.Matrix m = Matrix.RotationAxis(rotateAxis, rotateAngle);//this is the rigid matrix

                frame.TransformMatrixPrev = My3DUtil.GetRotatedMatrix(frame.TransformMatrixPrev, rotateAxis, true, rotateAngle);
                frame.TransformMatrixPrev = My3DUtil.RegulateMatrix(frame.TransformMatrixPrev);
                frame.TransformationMatrix = frame.TransformMatrixPrev;

                // Every direct child, bone or not, is counter-rotated, childFrame included if it
                // is one; each child's TransformationMatrix is overwritten with its new
                // TransformMatrixPrev.
                foreach (FrameDerived tempFrame in FindDirectChildBoneFrames(frame, false))
                {
                    tempFrame.TransformMatrixPrev = tempFrame.TransformMatrixPrev * Matrix.Invert(m);
                    tempFrame.TransformationMatrix = tempFrame.TransformMatrixPrev;
                }

                // When updatingBoneData is false, rebuilding the character's drawing data through
                // SetupAnimationDrawingData is left to the caller.
                if (updatingBoneData)
                {
                    frame.character.SetupAnimationDrawingData();
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Envelope shape along the local X axis: a length, inner and outer radii at the start (r1)
        /// and the end (r2), an offset matrix and a cylinder-type flag. isDefault marks one built
        /// by BuildDefaultEnvelope; Copy clears it while Clone keeps it.
        /// </summary>
        public class SkinEnvelope
        {
            public SkinEnvelope()
            {
                
            }

            public bool isDefault;
            public bool cylinderEnvelopeType;
            public SlimDX.Matrix matrix = Matrix.Identity;
            public float length;
            public float r1Inner;
            public float r1Outer;
            public float r2Inner;
            public float r2Outer;

            /// <summary>
            /// Field-by-field copy; SlimDX.Matrix is a value type, so the copy's matrix is
            /// independent of this one.
            /// </summary>
            public SkinEnvelope Clone()
            {
                return new SkinEnvelope()
                {                    
                    cylinderEnvelopeType = cylinderEnvelopeType,
                    isDefault = isDefault,
                    matrix = matrix,
                    length = length,
                    r1Inner = r1Inner,
                    r1Outer = r1Outer,
                    r2Inner = r2Inner,
                    r2Outer = r2Outer
                };
            }

            /// <summary>
            /// Takes the shape of another envelope into this one and sets isDefault false whatever
            /// the source's flag; a null argument throws.
            /// </summary>
            public void Copy(SkinEnvelope skinEnvelope)
            {
                isDefault = false;
                cylinderEnvelopeType = skinEnvelope.cylinderEnvelopeType;
                matrix = skinEnvelope.matrix;
                length = skinEnvelope.length;
                r1Inner = skinEnvelope.r1Inner;
                r1Outer = skinEnvelope.r1Outer;
                r2Inner = skinEnvelope.r2Inner;
                r2Outer = skinEnvelope.r2Outer;
            }
        }

        /// <summary>
        /// Replaces the frame's envelope with one derived from the bone's local size, then rebuilds
        /// its line vertices. The inner radius is 0.75 times half the width and the outer radius 3
        /// times half; the envelope starts lengthShiftBack along X and is shortened by that amount
        /// at both ends. Width 0.4 and length 2 give inner 0.15, outer 0.6, shift min(0.15 + 0.45 /
        /// 4, 2 / 4) = 0.2625 and length 2 - 0.525 = 1.475. designPurposeProperties must be set.
        /// </summary>
        public static void BuildDefaultEnvelope(FrameDerived frame)
        {
            frame.designPurposeProperties.skinEnvelope = new FrameDerived.SkinEnvelope();

            float boneLength = frame.designPurposeProperties.boneLengthLocal;
            float boneWidth = frame.designPurposeProperties.boneWidthLocal;

            float radiusInner = 0.75f * boneWidth / 2;
            float radiusOutter = 3 * boneWidth / 2;

            float extraLength = radiusOutter - radiusInner;

            // The shift is capped at a quarter of the bone length, so the envelope keeps at least
            // half of a non-negative bone length and the Max below only clamps a negative one to
            // zero. Length 0.4 with the widths above gives shift 0.1 and envelope length 0.2.
            float lengthShiftBack = Math.Min(radiusInner + extraLength / 4, boneLength / 4);
            SlimDX.Matrix m1 = Matrix.Translation(lengthShiftBack, 0, 0);

            frame.designPurposeProperties.skinEnvelope.isDefault = true;
            frame.designPurposeProperties.skinEnvelope.matrix = m1;
            frame.designPurposeProperties.skinEnvelope.length = Math.Max(0, boneLength - 2 * lengthShiftBack);
            frame.designPurposeProperties.skinEnvelope.r1Inner = radiusInner;
            frame.designPurposeProperties.skinEnvelope.r1Outer = radiusOutter;
            frame.designPurposeProperties.skinEnvelope.r2Inner = radiusInner;
            frame.designPurposeProperties.skinEnvelope.r2Outer = radiusOutter;

            //refresh envelope
            PopulateEnvelopeRenderData(frame);
        }

        /// <summary>
        /// Fills every envelope line array from the current skinEnvelope in envelope-local
        /// coordinates; skinEnvelope.matrix is not applied here. It builds two rings in the YZ
        /// plane at x = 0 and x = length, XY and XZ outlines made of two half circles joined by
        /// straight edges, and five-point trapezoid outlines. Does nothing when
        /// designPurposeProperties or its envelope is null; call it again after changing any radius
        /// or the length.
        /// </summary>
        public static void PopulateEnvelopeRenderData(FrameDerived frame)
        {
            if (frame.designPurposeProperties != null && frame.designPurposeProperties.skinEnvelope != null)
            {
                int numPt = frame.designPurposeProperties.envelopeVertsInnerRing1.Length;

                // A ring of numPt points has numPt - 1 segments, so with 33 points the step is
                // 2π/32 and the last point, at 2π, lands on the first.
                float angle = (float)(Math.PI * 2) / (numPt - 1);

                for (int i = 0; i < numPt; i++)
                {
                    float tempAngle = angle * i;

                    frame.designPurposeProperties.envelopeVertsInnerRing1[i].Position = new SlimDX.Vector3(0,
                        frame.designPurposeProperties.skinEnvelope.r1Inner * (float)Math.Cos(tempAngle),
                        frame.designPurposeProperties.skinEnvelope.r1Inner * (float)Math.Sin(tempAngle));
                    frame.designPurposeProperties.envelopeVertsInnerRing1[i].Color = envelopeInnerColor;
                    
                    frame.designPurposeProperties.envelopeVertsInnerRing2[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length,
                        frame.designPurposeProperties.skinEnvelope.r2Inner * (float)Math.Cos(tempAngle),
                        frame.designPurposeProperties.skinEnvelope.r2Inner * (float)Math.Sin(tempAngle));
                    frame.designPurposeProperties.envelopeVertsInnerRing2[i].Color = envelopeInnerColor;

                    frame.designPurposeProperties.envelopeVertsOuterRing1[i].Position = new SlimDX.Vector3(0,
                        frame.designPurposeProperties.skinEnvelope.r1Outer * (float)Math.Cos(tempAngle),
                        frame.designPurposeProperties.skinEnvelope.r1Outer * (float)Math.Sin(tempAngle));
                    frame.designPurposeProperties.envelopeVertsOuterRing1[i].Color = envelopeOuterColor;

                    frame.designPurposeProperties.envelopeVertsOuterRing2[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length,
                        frame.designPurposeProperties.skinEnvelope.r2Outer * (float)Math.Cos(tempAngle),
                        frame.designPurposeProperties.skinEnvelope.r2Outer * (float)Math.Sin(tempAngle));
                    frame.designPurposeProperties.envelopeVertsOuterRing2[i].Color = envelopeOuterColor;
                }

                //line loop
                for (int i = 0; i < numPt + 2; i++)
                {
                    // The last index, numPt + 1 = 34, repeats index 0 to close the outline.
                    if (i == numPt + 1)
                    {
                        frame.designPurposeProperties.envelopeVertsInnerXY[i].Position = frame.designPurposeProperties.envelopeVertsInnerXY[0].Position;
                        frame.designPurposeProperties.envelopeVertsInnerXZ[i].Position = frame.designPurposeProperties.envelopeVertsInnerXZ[0].Position;

                        frame.designPurposeProperties.envelopeVertsOuterXY[i].Position = frame.designPurposeProperties.envelopeVertsOuterXY[0].Position;
                        frame.designPurposeProperties.envelopeVertsOuterXZ[i].Position = frame.designPurposeProperties.envelopeVertsOuterXZ[0].Position;

                    }
                    else if (i <= (numPt - 1) / 2)
                    {
                        // Indices 0 to 16 sweep from π/2 to 3π/2 around the origin with radius r1,
                        // the half circle on the negative X side, ending at (0, -r1).
                        float tempAngle = (float)(Math.PI / 2) + angle * i;

                        frame.designPurposeProperties.envelopeVertsInnerXY[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.r1Inner * (float)Math.Cos(tempAngle),
                            frame.designPurposeProperties.skinEnvelope.r1Inner * (float)Math.Sin(tempAngle), 0);
                        frame.designPurposeProperties.envelopeVertsInnerXZ[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.r1Inner * (float)Math.Cos(tempAngle), 0,
                            frame.designPurposeProperties.skinEnvelope.r1Inner * (float)Math.Sin(tempAngle));

                        frame.designPurposeProperties.envelopeVertsOuterXY[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.r1Outer * (float)Math.Cos(tempAngle),
                            frame.designPurposeProperties.skinEnvelope.r1Outer * (float)Math.Sin(tempAngle), 0);
                        frame.designPurposeProperties.envelopeVertsOuterXZ[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.r1Outer * (float)Math.Cos(tempAngle), 0,
                            frame.designPurposeProperties.skinEnvelope.r1Outer * (float)Math.Sin(tempAngle));
                    }
                    else
                    {
                        // Indices 17 to 33 use i - 1 and sweep from 3π/2 to 5π/2 around x = length
                        // with radius r2, the half circle on the positive X side; the step from
                        // index 16 to 17 draws the bottom edge and the closing step from 33 to 34
                        // the top edge.
                        float tempAngle = (float)(Math.PI / 2) + angle * (i - 1);

                        frame.designPurposeProperties.envelopeVertsInnerXY[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length + frame.designPurposeProperties.skinEnvelope.r2Inner * (float)Math.Cos(tempAngle),
                            frame.designPurposeProperties.skinEnvelope.r2Inner * (float)Math.Sin(tempAngle), 0);
                        frame.designPurposeProperties.envelopeVertsInnerXZ[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length + frame.designPurposeProperties.skinEnvelope.r2Inner * (float)Math.Cos(tempAngle), 0,
                            frame.designPurposeProperties.skinEnvelope.r2Inner * (float)Math.Sin(tempAngle));

                        frame.designPurposeProperties.envelopeVertsOuterXY[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length + frame.designPurposeProperties.skinEnvelope.r2Outer * (float)Math.Cos(tempAngle),
                            frame.designPurposeProperties.skinEnvelope.r2Outer * (float)Math.Sin(tempAngle), 0);
                        frame.designPurposeProperties.envelopeVertsOuterXZ[i].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length + frame.designPurposeProperties.skinEnvelope.r2Outer * (float)Math.Cos(tempAngle), 0,
                            frame.designPurposeProperties.skinEnvelope.r2Outer * (float)Math.Sin(tempAngle));
                    }

                    frame.designPurposeProperties.envelopeVertsInnerXY[i].Color = envelopeInnerColor;
                    frame.designPurposeProperties.envelopeVertsInnerXZ[i].Color = envelopeInnerColor;

                    frame.designPurposeProperties.envelopeVertsOuterXY[i].Color = envelopeOuterColor;
                    frame.designPurposeProperties.envelopeVertsOuterXZ[i].Color = envelopeOuterColor;
                }

                //center 5 line
                frame.designPurposeProperties.envelopeVertsInnerXYC[0].Position = new SlimDX.Vector3(0.0f, frame.designPurposeProperties.skinEnvelope.r1Inner, 0.0f);
                // Points 0 to 4 trace (0, r1), (0, -r1), (length, -r2), (length, r2) and back to
                // (0, r1), the straight-sided section in the XY plane; the XZ arrays below repeat
                // it with Z in place of Y.
                frame.designPurposeProperties.envelopeVertsInnerXYC[1].Position = new SlimDX.Vector3(0.0f, -frame.designPurposeProperties.skinEnvelope.r1Inner, 0.0f);
                frame.designPurposeProperties.envelopeVertsInnerXYC[2].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, -frame.designPurposeProperties.skinEnvelope.r2Inner, 0.0f);
                frame.designPurposeProperties.envelopeVertsInnerXYC[3].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, frame.designPurposeProperties.skinEnvelope.r2Inner, 0.0f);
                frame.designPurposeProperties.envelopeVertsInnerXYC[4].Position = new SlimDX.Vector3(0.0f, frame.designPurposeProperties.skinEnvelope.r1Inner, 0.0f);

                frame.designPurposeProperties.envelopeVertsInnerXYC[0].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXYC[1].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXYC[2].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXYC[3].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXYC[4].Color = envelopeInnerColor;

                frame.designPurposeProperties.envelopeVertsInnerXZC[0].Position = new SlimDX.Vector3(0.0f, 0.0f, frame.designPurposeProperties.skinEnvelope.r1Inner);
                frame.designPurposeProperties.envelopeVertsInnerXZC[1].Position = new SlimDX.Vector3(0.0f, 0.0f, -frame.designPurposeProperties.skinEnvelope.r1Inner);
                frame.designPurposeProperties.envelopeVertsInnerXZC[2].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, 0.0f, -frame.designPurposeProperties.skinEnvelope.r2Inner);
                frame.designPurposeProperties.envelopeVertsInnerXZC[3].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, 0.0f, frame.designPurposeProperties.skinEnvelope.r2Inner);
                frame.designPurposeProperties.envelopeVertsInnerXZC[4].Position = new SlimDX.Vector3(0.0f, 0.0f, frame.designPurposeProperties.skinEnvelope.r1Inner);

                frame.designPurposeProperties.envelopeVertsInnerXZC[0].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXZC[1].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXZC[2].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXZC[3].Color = envelopeInnerColor;
                frame.designPurposeProperties.envelopeVertsInnerXZC[4].Color = envelopeInnerColor;

                frame.designPurposeProperties.envelopeVertsOuterXYC[0].Position = new SlimDX.Vector3(0.0f, frame.designPurposeProperties.skinEnvelope.r1Outer, 0.0f);
                frame.designPurposeProperties.envelopeVertsOuterXYC[1].Position = new SlimDX.Vector3(0.0f, -frame.designPurposeProperties.skinEnvelope.r1Outer, 0.0f);
                frame.designPurposeProperties.envelopeVertsOuterXYC[2].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, -frame.designPurposeProperties.skinEnvelope.r2Outer, 0.0f);
                frame.designPurposeProperties.envelopeVertsOuterXYC[3].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, frame.designPurposeProperties.skinEnvelope.r2Outer, 0.0f);
                frame.designPurposeProperties.envelopeVertsOuterXYC[4].Position = new SlimDX.Vector3(0.0f, frame.designPurposeProperties.skinEnvelope.r1Outer, 0.0f);

                frame.designPurposeProperties.envelopeVertsOuterXYC[0].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXYC[1].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXYC[2].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXYC[3].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXYC[4].Color = envelopeOuterColor;

                frame.designPurposeProperties.envelopeVertsOuterXZC[0].Position = new SlimDX.Vector3(0.0f, 0.0f, frame.designPurposeProperties.skinEnvelope.r1Outer);
                frame.designPurposeProperties.envelopeVertsOuterXZC[1].Position = new SlimDX.Vector3(0.0f, 0.0f, -frame.designPurposeProperties.skinEnvelope.r1Outer);
                frame.designPurposeProperties.envelopeVertsOuterXZC[2].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, 0.0f, -frame.designPurposeProperties.skinEnvelope.r2Outer);
                frame.designPurposeProperties.envelopeVertsOuterXZC[3].Position = new SlimDX.Vector3(frame.designPurposeProperties.skinEnvelope.length, 0.0f, frame.designPurposeProperties.skinEnvelope.r2Outer);
                frame.designPurposeProperties.envelopeVertsOuterXZC[4].Position = new SlimDX.Vector3(0.0f, 0.0f, frame.designPurposeProperties.skinEnvelope.r1Outer);

                frame.designPurposeProperties.envelopeVertsOuterXZC[0].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXZC[1].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXZC[2].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXZC[3].Color = envelopeOuterColor;
                frame.designPurposeProperties.envelopeVertsOuterXZC[4].Color = envelopeOuterColor;
            }
        }

        /// <summary>
        /// Creates a frame for another character, copying name, local matrices, flags, level, pivot
        /// and the fresh values; swingPivotMat gets a new ReferenceMatrix and
        /// designPurposeProperties is cloned against the new frame. Tree links, vScale and the
        /// other bag values, frameSubLevel, action settings and blend frames are not copied, and
        /// ikInfo, when present, becomes a fresh default IKInfo.
        /// </summary>
        public FrameDerived Clone(Character character)
        {
            FrameDerived frame = new FrameDerived();

            frame.Name = this.Name;
            frame.TransformationMatrix = this.TransformationMatrix;
            frame.character = character;
            frame.isBoneFrame = this.isBoneFrame;
            frame.isVirtualBoneFrame = this.isVirtualBoneFrame;
            frame.hasMesh = this.hasMesh;
            frame.hasStaticMesh = this.hasStaticMesh;
            frame.hasSkin = this.hasSkin;
            // swingPivotMat and vParentCheckAxis go into the new frame's own bag through the
            // forwarding properties, while the other bag values, such as vScale, keep their
            // defaults.
            frame.swingPivotMat = this.swingPivotMat == null ? null : new ReferenceMatrix(this.swingPivotMat.matrix);
            frame.isRightHanded = this.isRightHanded;
            frame.frameLevel = this.frameLevel;
            frame.transformPrev = this.transformPrev;
            frame.combined = this.combined;
            frame.pivotPos = this.pivotPos;
            frame.vParentCheckAxis = this.vParentCheckAxis;
            frame.vLimitVectorInParent = this.vLimitVectorInParent;
            frame.freshScale = this.freshScale;
            frame.freshScaleLength = this.freshScaleLength;
            frame.freshThicknessStatic = this.freshThicknessStatic;
            frame.freshThickness = this.freshThickness;



            if (this.designPurposeProperties != null)
            {
                // Binding the clone to the new frame makes its size and center properties follow
                // the new frame; the source's character still decides the modifying-mode flag.
                frame.designPurposeProperties = this.designPurposeProperties.Clone(frame);
            }

            if (this.ikInfo != null)
            {
                frame.ikInfo = new IKInfo();
            }

            return frame;
        }
    }
}
