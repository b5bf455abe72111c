using System;
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Everything one action key is made from: the character, how its position moves, its style,
    /// attaching, binding and constraint frames, and whether the key is recorded for undo.
    /// </summary>
    public class KeyStruct
    {
        /// <summary>
        /// Mesh explosion values copied into the new step.
        /// </summary>
        public class MeshExplosionSettingSet
        {
            public float explosionSize;
            public bool isSwirling;
            public float explosionGravity;
        }

        public Character character;
        public string description;
        public bool recordKeyNeeded = true;
        public bool dummyRunNeeded;
        public Vector3 positionIncreament = Vector3.Zero;
        public bool affectFollowingStepsPos;
        public BoneActionStep.Style style = BoneActionStep.Style.undefined;
        public bool isStyleIn;
        public FrameDerived frameAttachTo;
        public bool isCancelAttaching;
        public bool useParentScale;
        public ArrayList bindingFrames;
        public FrameDerived[] attachingToCurveFrames;
        /// <summary>
        /// NaN when the key sets no position along the curve.
        /// </summary>
        public float curveAttachingPos = float.NaN;
        public bool reverseCurveAttaching;
        public FrameDerived[] stringConstraintFrames;
        public bool isCancellingStringConstraint;
        public MeshExplosionSettingSet meshExplosionSettingSet;

        public KeyStruct(string description)
        {
            this.description = description;
        }

        public KeyStruct(Character character, BoneActionStep.Style style, bool isStyleIn, bool recordKeyNeeded, string description)
            : this(description)
        {
            this.character = character;
            this.style = style;
            this.isStyleIn = isStyleIn;
            this.recordKeyNeeded = recordKeyNeeded;
        }

        public KeyStruct(Character character, ArrayList bindingFrames, string description)
            : this(description)
        {
            this.character = character;
            this.bindingFrames = bindingFrames;
        }

        /// <summary>
        /// Attaching to (or leaving) a curve: a free-style key that does not move the object.
        /// </summary>
        public KeyStruct(Character character, FrameDerived frameAttachTo, bool isCancelAttaching, bool useParentScale, FrameDerived[] attachingToCurveFrames, float curveAttachingPos, bool reverseCurveAttaching, bool recordKeyNeeded, bool dummyRunNeeded, string description)
            : this(description)
        {
            this.character = character;
            this.style = BoneActionStep.Style.free;
            this.isStyleIn = true;
            this.frameAttachTo = frameAttachTo;
            this.isCancelAttaching = isCancelAttaching;
            this.useParentScale = useParentScale;
            this.attachingToCurveFrames = attachingToCurveFrames;
            this.curveAttachingPos = curveAttachingPos;
            this.reverseCurveAttaching = reverseCurveAttaching;
            this.recordKeyNeeded = recordKeyNeeded;
            this.dummyRunNeeded = dummyRunNeeded;
        }

        public KeyStruct(Character character, FrameDerived[] stringConstraintFrames, bool isCancellingStringConstraint, string description)
            : this(description)
        {
            this.character = character;
            this.stringConstraintFrames = stringConstraintFrames;
            this.isCancellingStringConstraint = isCancellingStringConstraint;
        }
    }
}
