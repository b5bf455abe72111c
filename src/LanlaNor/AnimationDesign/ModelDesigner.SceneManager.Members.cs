using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        private partial class SceneManager
        {
            public ModelDesigner modelDesigner;
            /// <summary>The scene being read is a new scene, not objects merged into the open one.</summary>
            public bool newScene;
            /// <summary>Folder the scene file is written to; texture files are copied beside it.</summary>
            public string destFilePath;
            /// <summary>Skin materials of the scene, indexed by the objects' material indices.</summary>
            public ArrayList skinMaterials;
            // Vertex, edge and polygon groups of the scene, and for each group the characters in it.
            public ArrayList vertexGroups;
            public ArrayList edgeGroups;
            public ArrayList polygonGroups;
            public ArrayList vertexChs;
            public ArrayList edgeChs;
            public ArrayList polygonChs;

            private partial class ObjectInfo
            {
                /// <summary>The scene manager that saves or loads this object.</summary>
                public SceneManager sceneManager;
                /// <summary>The record only carries polygons for a copy, not a whole object.</summary>
                public bool isForPolyCopyInfo;
                /// <summary>The object belongs to a new scene, so saved hidden states are restored as they are.</summary>
                public bool newScene;
                /// <summary>The characters saved with this object; an instance names its source only if the source is among them.</summary>
                public ArrayList characters = new ArrayList();
                /// <summary>Leave out geometry data a loader can rebuild (a single smooth group, derivable edge info).</summary>
                public static bool OptimizingGeoDataSaving;
            }
        }
    }
}
