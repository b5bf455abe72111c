// Stand-in for the FBX SDK's managed wrapper (namespace Fbx): the scene and node as plain data
// holders, as the designer's line-file import fills them.
using System.Collections;

namespace Fbx
{
    /// <summary>
    /// A scene: the list of its nodes.
    /// </summary>
    public class FbxScene
    {
        private readonly ArrayList nodeList = new ArrayList();

        public ArrayList nodes
        {
            get { return this.nodeList; }
        }
    }

    /// <summary>
    /// A named node; a line node holds its spline vertices, the indices where a joined spline's
    /// parts start, and whether the spline is closed.
    /// </summary>
    public class FbxNode
    {
        private readonly string name;
        public ArrayList splineVerts;
        public ArrayList breakPts;
        public bool splineClosed;

        public FbxNode(string name)
        {
            this.name = name;
        }

        public string GetName()
        {
            return this.name;
        }
    }
}
