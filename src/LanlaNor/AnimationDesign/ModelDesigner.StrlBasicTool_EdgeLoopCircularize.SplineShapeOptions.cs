namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        partial class StrlBasicTool_EdgeLoopCircularize
        {
            /// <summary>The loop takes the shape of a spline (curveCharacter) instead of a circle.</summary>
            public bool getShapeFromSpline;
            /// <summary>The spline whose shape the loop takes.</summary>
            public CharacterHolder curveCharacter;
            /// <summary>The vertices are spread at even angles along the circle.</summary>
            public bool evenSpace = true;
            /// <summary>The loop is scaled to follow the surface (silhouette) around it; the preference sets the default.</summary>
            public bool surface = ModelDesigner.SurfaceAlignIsDefaultCircularize;

            partial class CircularizeUnit
            {
                /// <summary>The spline the loop follows when its shape comes from a spline.</summary>
                CharacterHolder curveCharacter;
            }
        }
    }
}
