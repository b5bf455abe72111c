/*
 * Wraps an Edge and copies its two end vertices, cast to Vertex, into vertA and vertB; with a null
 * source both stay null.
 */
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public class MeshEdge
    {
        public Vertex vertA;
        public Vertex vertB;

        public Edge sourceEdge;

        public MeshEdge(Edge sourceEdge)
        {
            this.sourceEdge = sourceEdge;

            if (this.sourceEdge != null)
            {
                vertA = (Vertex)this.sourceEdge.GetVertA( );
                vertB = (Vertex)this.sourceEdge.GetVertB( );
            }
        }
    }
}
