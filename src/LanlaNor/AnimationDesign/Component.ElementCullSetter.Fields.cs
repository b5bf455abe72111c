using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class Component : LanlaNor.BaseComponent
    {
        private partial class ElementCullSetter
        {
            // The component whose per-element arrays this setter writes, and the mesh whose
            // vertex buffers it refreshes.
            public Component component;
            public MeshContainerDerived mesh;

            // The half-open slice [startPosition, endPosition) of the one work list that is set.
            public int startPosition;
            public int endPosition;
            // Which of the four present slots (0 to 3) the preset jobs write.
            public int presentTargetIndex;
            public bool done;

            // Work lists: Execute handles only the first one that is not null.
            public BaseVertex[] vertsToAdvanceInview;
            public BaseVertex[] verticesToUpdateScreenPosition;
            public BaseVertex[] verticesToUpdateSubobjectRenderData;
            public BasePolygon[] polysToSetFacingStatus;
            public BaseVertex[] vertsToPreset;
            public BaseEdge[] edgesToPreset;
            public BasePolygon[] polysToPreset;
            public BasePolygon[] polysToSetFaceVisibleStatus;
            public BasePolygon[] polysToSetCullStatus;
            public BaseVertex[] vertsToSetCullStatus;
            public BaseEdge[] edgesToSetCullStatus;
            public BasePolygon[] polysToSetCullStatus2;
            public BasePolygon[] polysToSetCameraFacingStatus;
            public BaseVertex[] vertsToReset;
            public BaseEdge[] edgesToReset;
            public BasePolygon[] polysToReset;
            public BaseVertex[] vertsToSetRender;
            public BaseVertex[] vertsToSetRenderInt;
            public BaseVertex[] vertsPositionNormal;
            public BaseVertex[] vertsPositionNormalColored;
            public BaseVertex[] vertsPositionNormalTextured;
            public BaseVertex[] vertsPositionNormalColoredTextured;
        }
    }
}
