namespace LanlaNor.AnimationDesign
{
    using LanlaNor;
    using SlimDX;
    using System.Collections;

    public partial class CharacterHolder : BaseCharacterHolder
    {
        /// <summary>
        /// Adds the edges under the screen point to objects: those of targetComponent, or of every
        /// enabled component when it is null.
        /// </summary>
        public void SelectEdgeAtPoint(float x, float y, Component targetComponent, bool ignoreCulling, bool allowSubdEdges, ArrayList objects)
        {
            if (!this.isMeshObject)
            {
                return;
            }
            foreach (Component comp in this.components)
            {
                if (!comp.Disabled && (targetComponent == null || comp == targetComponent))
                {
                    comp.SelectEdgeAtPoint(x, y, objects, ignoreCulling, allowSubdEdges);
                }
            }
        }

        /// <summary>Builds the polygon cubic cell container of every component for ray picking.</summary>
        public void CreatePolygonCubicCellContainer()
        {
            foreach (Component comp in this.components)
            {
                comp.CreatePolygonCubicCellContainer();
            }
        }

        /// <summary>
        /// Whether the world-space line through rayPt along rayDir passes the object's bounding
        /// sphere, with the object's snap range as slack.
        /// </summary>
        public bool RayRunsThroughBoundingSphere(Vector3 rayPt, Vector3 rayDir)
        {
            this.ComputeBoundingPoints();
            Matrix matW;
            if (this.isInstance)
            {
                matW = Matrix.Scaling(this.instanceSourceCharacterHolder.character.vScale) * this.InstanceTransformMatrix;
            }
            else
            {
                matW = this.character.ObjectMatrix;
            }
            return RayRunsThroughBoundingSphere(rayPt, rayDir, this.boundingPoints, matW, My3DUtil.GetSnapRange(this.boundingRadius));
        }
    }
}
