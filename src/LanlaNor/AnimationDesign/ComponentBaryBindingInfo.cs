using System;
using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// Barycentric bindings of one component's vertices onto the triangles of a face component,
    /// gathered vertex by vertex and then completed: one vertex info per bound vertex, one face
    /// info per triangle of the face component (polygon by polygon, n - 2 triangles each).
    /// </summary>
    public class ComponentBaryBindingInfo
    {
        public BaseComponent component_Face;
        public BaseComponent component_Bound;
        public VertexBaryBindingInfo[] ar_VertexBaryBindingInfos;
        public FaceBaryBindingInfo[] ar_FaceBaryBindingInfos;
        /// <summary>
        /// Per triangle, the bound vertex indices collected so far; Complete turns them into
        /// FaceBaryBindingInfo.verts.
        /// </summary>
        public ArrayList[] bindingVertexIndices;

        public ComponentBaryBindingInfo(BaseComponent component_Face, BaseComponent component_Bound)
        {
            this.component_Face = component_Face;
            this.component_Bound = component_Bound;
            this.ar_VertexBaryBindingInfos = new VertexBaryBindingInfo[component_Bound.ar_Vertexs.Length];
            int numFaces = 0;
            for (int p = 0; p < component_Face.ar_Polys.Length; p++)
            {
                numFaces += component_Face.ar_PolyVertexInfos[p].numVertexs_XXX - 2;
            }
            this.ar_FaceBaryBindingInfos = new FaceBaryBindingInfo[numFaces];
            this.bindingVertexIndices = new ArrayList[numFaces];
        }

        /// <summary>
        /// Turns the per-triangle index lists into int arrays; triangles no vertex hit keep verts
        /// null.
        /// </summary>
        public void Complete()
        {
            for (int f = 0; f < this.bindingVertexIndices.Length; f++)
            {
                ArrayList list = this.bindingVertexIndices[f];
                if (list != null && list.Count > 0)
                {
                    this.ar_FaceBaryBindingInfos[f].verts = new int[list.Count];
                    for (int i = 0; i < list.Count; i++)
                    {
                        this.ar_FaceBaryBindingInfos[f].verts[i] = (int)list[i];
                    }
                    list.Clear();
                }
            }
        }
    }
}
