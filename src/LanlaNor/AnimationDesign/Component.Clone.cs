using System.Collections;

namespace LanlaNor.AnimationDesign
{
    public partial class Component
    {
        /// <summary>
        /// Copies the settings (base) and then the vertices, edges, polygons and their UV and
        /// smooth groups into the empty component, giving each polygon the material that
        /// materialTable maps its own to.
        /// </summary>
        public override void Clone(BaseComponent component, Hashtable materialTable, Hashtable polyGroupTable, Hashtable edgeGroupTable, Hashtable vertexGroupTable, out ArrayList userNormals)
        {
            base.Clone(component, materialTable, polyGroupTable, edgeGroupTable, vertexGroupTable, out userNormals);
            Util.CopyComponentContents(this, (Component)component);
            foreach (Polygon p in component.ar_Polys)
            {
                if (p != null && p.skinMaterial != null && materialTable != null && materialTable[p.skinMaterial] != null)
                {
                    p.skinMaterial = (SkinMaterial)materialTable[p.skinMaterial];
                }
            }
        }
    }
}
