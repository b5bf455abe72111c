using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// An open border of a component: the chain of border edges and the vertices along it, in
    /// order. hasBranches marks a border where a vertex joins more than two border edges, which
    /// the bridge and cap tools skip; windingAngle is the total turn along the loop.
    /// </summary>
    public class Border
    {
        public ArrayList vertices = new ArrayList();
        public ArrayList edges = new ArrayList();
        public bool hasBranches;
        public bool selected;
        public bool generalFlag;
        public float windingAngle;
    }
}
