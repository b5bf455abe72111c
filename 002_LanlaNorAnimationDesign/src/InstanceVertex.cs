using Microsoft.Win32;

using SlimDX;
using SlimDX.Direct3D9;

using LanlaNor;

namespace LanlaNor.AnimationDesign {
    /// <summary>
    /// Editor vertex tied to one component that refers to the mesh vertex stored in vertex.
    /// </summary>
    public class InstanceVertex : BaseVertex {

        public Vertex vertex;

        public InstanceVertex(Component component, Vertex vertex) :
            base(component) {
                this.vertex = vertex;
        }
    }
}
