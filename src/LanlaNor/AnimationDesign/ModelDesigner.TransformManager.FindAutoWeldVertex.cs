using System.Collections;
using SlimDX;
using LanlaNor;

namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class TransformManager
        {
            /// <summary>
            /// Fills the undo manager's auto weld table for a move of vertices: each moved vertex
            /// (vertexLists[i], in components[i]) that lies within the weld reach (half the world
            /// size of an 8-pixel gizmo at it) of a vertex of its component that is neither moved
            /// nor one of the start vertices (selectedVLists[i]) is paired with the nearest one.
            /// </summary>
            public static void FindAutoWeldVertex(ModelDesigner modelDesigner, ArrayList components, ArrayList vertexLists, ArrayList selectedVLists)
            {
                Hashtable table = modelDesigner.undoRedoManager.autoWeldTable;
                table.Clear();
                for (int i = 0; i < components.Count; i++)
                {
                    Component c = (Component)components[i];
                    ArrayList moved = (ArrayList)vertexLists[i];
                    ArrayList selected = (ArrayList)selectedVLists[i];
                    Matrix m = c.frame.CombinedTransformationMatrix;
                    foreach (Vertex v in moved)
                    {
                        if (!BaseVertex.ContainedInComponent(v) || table.ContainsKey(v))
                        {
                            continue;
                        }
                        Vector3 pos = Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX, m);
                        float minDist = 0.5f * My3DUtil.GetGismoWroldSpaceHalfSizeStatic(modelDesigner.graphicWindow, pos, new Vector2(8f, 8f));
                        Vertex nearest = null;
                        foreach (Vertex w in c.ar_Vertexs)
                        {
                            if (w == v || moved.Contains(w) || (selected != null && selected.Contains(w)) || BaseVertex.IsHidden(w))
                            {
                                continue;
                            }
                            float dist = (Vector3.TransformCoordinate(c.ar_VertexGeometryInfos[w.vertexIndexInArray].vPos_XXX, m) - pos).Length();
                            if (dist < minDist)
                            {
                                minDist = dist;
                                nearest = w;
                            }
                        }
                        if (nearest != null)
                        {
                            table[v] = nearest;
                        }
                    }
                }
            }
        }
    }
}
