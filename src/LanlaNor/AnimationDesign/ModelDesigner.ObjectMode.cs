namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner
    {
        /// <summary>
        /// What the designer edits and selects: whole bodies (objects), components, the subobject
        /// levels vertex, edge, polygon and border, and the skin and bone levels of a skinned mesh.
        /// none means no level is set.
        /// </summary>
        public enum ObjectMode
        {
            vertex,
            edge,
            polygon,
            border,
            component,
            body,
            skin,
            bone,
            none,
        }
    }
}
