using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ExtrudeEdgeOp : BaseExtrudeOp
    {
        private partial class ExtrudeUnit
        {
            /// <summary>The operation this unit belongs to.</summary>
            public ExtrudeEdgeOp op;
            /// <summary>The component whose open edges this unit extrudes.</summary>
            public Component component;
            /// <summary>OpenEdgeSelectionGroup entries, one per selected edge chain of the component.</summary>
            public ArrayList openEdgeSelectionGroups = new ArrayList();
            /// <summary>Set once the extruded geometry of the unit has been built; moves are ignored before.</summary>
            public bool constructed = false;
            /// <summary>Vertices whose positions the extrusion changes (with their mirrors when symmetry is on).</summary>
            public ArrayList affectedVertices = new ArrayList();
            /// <summary>Which side of the symmetry plane holds the selected edges.</summary>
            public bool hasSelectedPositiveEdge = false;
            public bool hasSelectedNegativeEdge = false;
            /// <summary>Set by SetSmoothingGroup so the smoothing fix runs only once.</summary>
            bool smoothingSorted = false;
            /// <summary>Base-mesh vertex positions in array order, filled by RecordVertexOriginalPositions.</summary>
            ArrayList vertexOriginalPositions = new ArrayList();
        }
    }
}
