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

        /// <summary>
        /// The world position of this copy: the source vertex through the source frame, then out of the
        /// source object's matrix (its scale kept) and into the instance's transform with its mirror.
        /// </summary>
        public Vector3 WorldPosition {
            get {
                BasicVisibleObject source = (BasicVisibleObject)((Component)this.component).instanceSourceComponent.characterHolder.CharacterObject;
                return Vector3.TransformCoordinate(BaseVertex.ComputeWorldPosition(this.vertex), Matrix.Invert(source.ObjectMatrix) * Matrix.Scaling(source.vScale) * ((CharacterHolder)this.component.characterHolder).InstanceTransformMatrix);
            }
        }
    }
}
