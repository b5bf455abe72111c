namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class SceneManager
        {
            /// <summary>The scene being read is a new scene, not objects merged into the open one.</summary>
            public bool newScene;

            private partial class ObjectInfo
            {
                /// <summary>The scene manager that saves or loads this object.</summary>
                public SceneManager sceneManager;
                /// <summary>The record only carries polygons for a copy, not a whole object.</summary>
                public bool isForPolyCopyInfo;
                /// <summary>The object belongs to a new scene, so saved hidden states are restored as they are.</summary>
                public bool newScene;
            }
        }
    }
}
