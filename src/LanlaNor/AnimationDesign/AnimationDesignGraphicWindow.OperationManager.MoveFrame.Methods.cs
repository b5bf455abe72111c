/*
 * Holds the per-operation state of MoveFrame and RotateBodyOnCurrent. MoveIKBones treats
 * targetFrame as the dragged bone. It uses forceIK to choose fixed tenth-size steps over
 * fractional passes. After each solve it writes the four saved rig positions back into their rig
 * frames.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        public partial class OperationManager
        {
            public partial class MoveFrame : LiveOnOperation
            {
                internal enum Methods
                {
                    single,
                    rigging,
                    cascade,
                }

                FrameDerived targetFrame;
                FrameDerived fetchedFrame;
                ReferenceMatrix scrMat = null;
                bool forceIK;

                Methods method;
                bool moveStyleDoubleChecked;
                bool animationRefreshed;
                bool candoRigging;
                bool isCenterBoneOffSetRigging;
                FrameDerived masterRigFrame;
                FrameDerived slaveRigFrame;
                FrameDerived fixedRigFrame;
                FrameDerived controlRigFrame;
                Vector3 masterRigFramePos;
                Vector3 slaveRigFramePos;
                Vector3 fixedRigFramePos;
                Vector3 controlRigFramePos;

                CurveCharacter curveCharacter = null;
                bool movedOnCurve;
                FrameDerived highlightedCurveAttchingLeadFrame;
                ArrayList modifiedFrames;
                /// <summary>
                /// Set after any non-zero move in MoveIKBones; a zero move leaves it as it was.
                /// </summary>
                bool changed;
                bool keyDisplaySet = false;
                bool showInputControl;
                System.Drawing.Point mouseLeftBtnDownPos;
                internal bool settingIKEndBones;
                internal bool settingCascadStopBones;

                /// <summary>
                /// A null value makes MoveIKBones solve a single joint; otherwise it runs a chain
                /// solve.
                /// </summary>
                FrameDerived IKEndFrame;
                FrameDerived IKCrossFrame;
                /// <summary>
                /// The reversed solve shifts the root after each pass, so this frame's base-space
                /// matrix returns to its pre-pass value.
                /// </summary>
                FrameDerived pinFrame;
                /// <summary>
                /// A null or empty inverse list selects the normal chain solve; the normal list's
                /// last entry is the root-most frame.
                /// </summary>
                ArrayList normalIKChainFrames;
                ArrayList inverseIKChainFrames;
                Vector3 vIKSpinAxis;
                Vector3 vMoveInput;
            }

            private partial class RotateBodyOnCurrent : LiveOnOperation
            {
                Character targetCharacter;
                RotationGismoCurrentPinned rotationGismoCurrent;
                GismoOrientStyle gismoOrientStyle;
                bool changed;
                bool keyDisplaySet = false;
            }
        }
    }
}
