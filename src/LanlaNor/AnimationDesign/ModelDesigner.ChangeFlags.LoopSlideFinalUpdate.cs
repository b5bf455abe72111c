using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ChangeFlags
        {
            /// <summary>Preview or silhouette state changed; the render options are rebuilt on the next frame.</summary>
            public bool renderOptionChanged;
            /// <summary>The view moved; screen-space picking data is rebuilt.</summary>
            public bool viewChanged;
        }

        public partial class LoopSlideInfo
        {
            /// <summary>
            /// Ends the slide: the smoothing data recorded when it started is applied again to the
            /// slid mesh, so its normals follow the new positions.
            /// </summary>
            public void FinalUpdate()
            {
                if (this.vertexSmoothGroupInfoRecorded && this.component != null)
                {
                    BaseComponent.ApplyVertexSmoothGroupInfoRecord(this.component, modelDesigner.IsSymmetryFlagOn);
                    this.vertexSmoothGroupInfoRecorded = false;
                }
            }
        }

        partial class SceneManager
        {
            /// <summary>A matrix read from a scene file, regulated in place (see My3DUtil.RegulateMatrix).</summary>
            public static void RegulateMatrix(ref Matrix matrix)
            {
                matrix = My3DUtil.RegulateMatrix(matrix);
            }
        }

        partial class SceneIO
        {
            /// <summary>Preference: the last auto-saved scene is loaded when the designer starts.</summary>
            public static bool AutoSaveLoad;
        }
    }
}
