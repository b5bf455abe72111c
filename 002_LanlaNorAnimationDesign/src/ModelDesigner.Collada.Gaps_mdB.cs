using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ModelFormatConverterTopLayer
        {
            private partial class Collada
            {
                /// <summary>
                /// Set while a file is read from its animation scaling style entry: true keeps the
                /// traditional scaling, so a node's "scale_animation" scale is not applied.
                /// </summary>
                private static bool traditionalAnimationScaling = true;

                private partial class Model
                {
                    /// <summary>The top-level nodes of the model, in file order.</summary>
                    public ArrayList nodes = new ArrayList();

                    /// <summary>Each node to the frame built for it.</summary>
                    private Hashtable node_frame_Table = new Hashtable();

                    /// <summary>Frames whose bind pose the skinning steps already applied.</summary>
                    private ArrayList skinedFrames = new ArrayList();
                }
            }
        }
    }
}
