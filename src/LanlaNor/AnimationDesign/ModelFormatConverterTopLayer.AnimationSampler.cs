using System;
using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            /// <summary>
            /// Samples library animations of a character for the exporters. The sampled poses
            /// are kept per frame in framePoseInfoHolderTable (FrameDerived to FramePoseInfoHolder).
            /// </summary>
            public partial class AnimationSampler
            {
                public Hashtable framePoseInfoHolderTable = new Hashtable();

                /// <summary>
                /// One library animation chosen for export, with the timing read from its index
                /// row and whether its root moves (Dynamic) or stays in place (Static).
                /// </summary>
                public class AnimationSet
                {
                    public enum PositionType { Static, Dynamic }

                    public int characterID;
                    public int meshID;
                    public int actionID;
                    public string typeName;
                    public string groupName;
                    public string originalName;
                    public string name;
                    public int keysPerScale;
                    public int maxScaleReading;
                    public float secondsPerTimeScale;
                    public PositionType positionType = PositionType.Static;
                    public int playbackTypeIndex;

                    public AnimationSet(int characterID, int meshID, int actionID, string typeName, string groupName, string originalName, string name)
                    {
                        this.characterID = characterID;
                        this.meshID = meshID;
                        this.actionID = actionID;
                        this.typeName = typeName;
                        this.groupName = groupName;
                        this.originalName = originalName;
                        this.name = name;
                    }
                }

                /// <summary>
                /// The sampled poses of one frame, in time order.
                /// </summary>
                public class FramePoseInfoHolder
                {
                    public FrameDerived frame;
                    public ArrayList FramePoseInfos = new ArrayList();

                    public FramePoseInfoHolder(FrameDerived frame)
                    {
                        this.frame = frame;
                    }

                    /// <summary>
                    /// The pose of a frame at one sample time: its local matrix, the rotation as
                    /// an axis and angle and as Z angles of the xyz and zyx Euler orders, and the
                    /// animation scale of the frame and of its parent.
                    /// </summary>
                    public class FramePoseInfo
                    {
                        public float time;
                        public Matrix matrix;
                        public Vector3 rotationAxis;
                        public float rotationAngle;
                        public float angleZ_xyz;
                        public float angleZ_zyx;
                        public Vector3 vScaleMatrix;
                        public Vector3 vScaleAnimation;
                        public Vector3 vScaleAnimationParent;
                    }
                }
            }
        }
    }
}
