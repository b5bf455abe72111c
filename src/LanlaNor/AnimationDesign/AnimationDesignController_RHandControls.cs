
/*
 * Re-parents a GrannyBone onto one of its own ancestors a fixed number of levels up its current
 * parentBone chain. It then copies that ancestor's boneIndex into parentIndex, so both fields name
 * the same bone. The methods differ only in how many levels they climb.
 */
namespace LanlaNor.AnimationDesign {
    public class AnimationDesignController_RHandControls {
        /// <summary>
        /// Climbs six links: with parents a, b, c, d, e, f above the bone in that order, f becomes
        /// the new parent, and a shorter chain throws NullReferenceException.
        /// </summary>
        public static void GetShoulderFromOrigin(GrannyBone bone) {
            bone.parentBone = bone.parentBone.parentBone.parentBone.parentBone.parentBone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }

        public static void GetHeadFromOrigin(GrannyBone bone) {
            bone.parentBone = bone.parentBone.parentBone.parentBone.parentBone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }

        public static void GetLowerSpine1FromOrigin(GrannyBone bone) {
            bone.parentBone = bone.parentBone.parentBone.parentBone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }

        public static void GetLowerSpineFromOrigin(GrannyBone bone) {
            bone.parentBone = bone.parentBone.parentBone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }

        public static void GetPelvisFromOrigin(GrannyBone bone) {
            bone.parentBone = bone.parentBone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }

        public static void GetHipsFromOrigin(GrannyBone bone) {
            // Assigns the parent to itself, so only parentIndex is refreshed.
            bone.parentBone = bone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }

        public static void GetFeetFromOrigin(GrannyBone bone) {
            bone.parentBone = bone.parentBone.parentBone.parentBone.parentBone.parentBone;
            bone.parentIndex = bone.parentBone.boneIndex;
        }
    }
}
