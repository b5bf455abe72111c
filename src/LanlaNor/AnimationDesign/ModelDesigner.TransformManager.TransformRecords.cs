using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        public partial class TransformManager
        {
            /// <summary>
            /// The last move, rotation and scale made with the manipulator, kept so the same
            /// transform can be applied again.
            /// </summary>
            public MotionRecord motionRecord;
            public RotationRecord rotationRecord;
            public ScaleRecord scaleRecord;

            /// <summary>
            /// A move: the total offset (vMove) and the manipulator axis it was made along.
            /// </summary>
            public class MotionRecord
            {
                public Vector3 vMove = Vector3.Zero;
                public Vector3 selectedAxisVector = Vector3.Zero;
            }

            /// <summary>
            /// A rotation: the total angle about manipulator axis spinAxis (0 X, 1 Y, 2 Z), and
            /// the manipulator's transform it was made in.
            /// </summary>
            public class RotationRecord
            {
                public int spinAxis = -1;
                public Matrix rotationMat = Matrix.Identity;
                public float spinAngle;
            }

            /// <summary>
            /// A scale: the total scale factor per axis (vScale, 1 is unchanged), whether it was
            /// uniform, and whether it mirrored.
            /// </summary>
            public class ScaleRecord
            {
                public Vector3 vScale = new Vector3(1, 1, 1);
                public bool isUniformScale;
                public bool mirrorScaling;
            }
        }
    }
}
