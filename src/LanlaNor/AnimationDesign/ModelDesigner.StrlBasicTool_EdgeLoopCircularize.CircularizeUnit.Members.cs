using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        partial class StrlBasicTool_EdgeLoopCircularize
        {
            partial class CircularizeUnit
            {
                StrlBasicTool_EdgeLoopCircularize op;
                Component component;
                /// <summary>Frame the circle is laid in; null derives the plane from the vertices.</summary>
                ReferenceMatrix refMat;
                /// <summary>Polygons whose shape is evened out after the loop is made round.</summary>
                ArrayList polysToOptimize = new ArrayList();

                // Per edge loop (same index in each list): its ordered vertices, centre, plane
                // normal, rotation axis, average radius, and each vertex's radius and direction.
                ArrayList arVerts = new ArrayList();
                ArrayList arVertsToCirculate = new ArrayList();
                ArrayList selectionCenters = new ArrayList();
                ArrayList planeNormals = new ArrayList();
                ArrayList rotationAxises = new ArrayList();
                ArrayList aveRadius = new ArrayList();
                ArrayList arVertRadius = new ArrayList();
                ArrayList arVertDirs = new ArrayList();
                /// <summary>Per loop, each vertex's position along the centre axis.</summary>
                Hashtable[] vertPositionsInCenterAxisTables;
                /// <summary>Every vertex the circularize moves, symmetric partners included.</summary>
                ArrayList affectedVertices = new ArrayList();
            }
        }
    }
}
