using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>Copies all vertices, edges and polygons of source into the empty target.</summary>
        public static void CopyComponentContents(Component source, Component target)
        {
            ArrayList vertices = new ArrayList(), edges = new ArrayList(), polys = new ArrayList();
            foreach (BaseVertex v in source.ar_Vertexs)
            {
                if (v != null)
                {
                    vertices.Add(v);
                }
            }
            foreach (BaseEdge e in source.ar_Edges)
            {
                if (e != null)
                {
                    edges.Add(e);
                }
            }
            foreach (BasePolygon p in source.ar_Polys)
            {
                if (p != null)
                {
                    polys.Add(p);
                }
            }
            CopyComponentContents(target, vertices, edges, polys, false, new Hashtable());
        }

        public static void CopyComponentContents(Component target, ArrayList vertices, ArrayList edges, ArrayList polys, bool keepSelection)
        {
            CopyComponentContents(target, vertices, edges, polys, keepSelection, new Hashtable());
        }

        /// <summary>
        /// Builds copies of the given vertices, edges and polygons (of another component) in
        /// target: vertex j of target copies vertices[j] (its position, in its own local space,
        /// and attributes), then the polygons in order with their materials, then the edges not
        /// made by a polygon. Smooth and attaching groups (with their UVs) follow the originals,
        /// restricted to the copied polygons. olds2News_Vert receives old vertex to new vertex.
        /// With keepSelection the edge and polygon selection flags are copied too.
        /// </summary>
        public static void CopyComponentContents(Component target, ArrayList vertices, ArrayList edges, ArrayList polys, bool keepSelection, Hashtable olds2News_Vert)
        {
            foreach (Vertex ov in vertices)
            {
                Vertex nv = new Vertex(target);
                target.AddVertexIntoArray(nv);
                target.ar_VertexGeometryInfos[nv.vertexIndexInArray] = ov.component.ar_VertexGeometryInfos[ov.vertexIndexInArray];
                Vertex.CopyBasicInfo(ov, nv);
                olds2News_Vert[ov] = nv;
            }
            Hashtable olds2News_Poly = new Hashtable();
            foreach (Polygon op in polys)
            {
                ArrayList corners = new ArrayList();
                foreach (BaseVertex v in BasePolygon.GetVertexArray(op))
                {
                    corners.Add(olds2News_Vert[v]);
                }
                Polygon np;
                CreatePolygon(target, corners, null, out np);
                np.skinMaterial = op.skinMaterial;
                np.hidden = op.hidden;
                np.selected = keepSelection && op.selected;
                olds2News_Poly[op] = np;
            }
            foreach (Edge oe in edges)
            {
                BaseVertex a = (BaseVertex)olds2News_Vert[BaseEdge.GetVertA(oe)], b = (BaseVertex)olds2News_Vert[BaseEdge.GetVertB(oe)];
                if (a == null || b == null)
                {
                    continue;
                }
                BaseEdge ne = BaseVertex.GetCommonEdge(a, b);
                if (ne == null)
                {
                    Edge e = new Edge(target);
                    target.AddEdgeIntoArray(e);
                    BaseEdge.SetVertA(e, a);
                    BaseEdge.SetVertB(e, b);
                    BaseVertex.AddEdge(a, e);
                    BaseVertex.AddEdge(b, e);
                    ne = e;
                }
                ne.selected = keepSelection && oe.selected;
            }

            // Smooth and attaching groups as on the originals.
            foreach (Vertex ov in vertices)
            {
                Vertex nv = (Vertex)olds2News_Vert[ov];
                if (ov.isIsolated || BaseVertex.GetAllPolysFromSmoothGroups(nv).Count == 0)
                {
                    continue;
                }
                BaseComponent sc = ov.component;
                ArrayList smoothGroups = new ArrayList();
                for (int g = 0; g < sc.ar_VertexSmoothGroupInfos[ov.vertexIndexInArray].numSmoothGroups; g++)
                {
                    BasePolygon[] groupPolys = g == 0
                        ? VertexSmoothGroup.GetPolyArray(sc, ref sc.ar_VertexSmoothGroupInfos[ov.vertexIndexInArray].smoothGroup0)
                        : VertexSmoothGroup.GetPolyArray(sc, ref sc.ar_VertexSmoothGroupInfos[ov.vertexIndexInArray].smoothGroupsExtended[g - 1]);
                    ArrayList mapped = MapPolys(groupPolys, olds2News_Poly);
                    if (mapped.Count > 0)
                    {
                        VertexSmoothGroup vsg = new VertexSmoothGroup();
                        VertexSmoothGroup.AssignPolys(ref vsg, mapped);
                        smoothGroups.Add(vsg);
                    }
                }
                target.ar_VertexSmoothGroupInfos[nv.vertexIndexInArray] = new VertexSmoothGroupInfo();
                BaseVertex.AssignSmoothGroups(nv, smoothGroups);
                target.ar_VertexAttachingGroupInfos[nv.vertexIndexInArray] = new VertexAttachingGroupInfo();
                CopyAttachingGroups(nv, ov, olds2News_Poly);
            }
        }

        static ArrayList MapPolys(BasePolygon[] polys, Hashtable map)
        {
            ArrayList mapped = new ArrayList();
            foreach (BasePolygon p in polys)
            {
                object np = map[p];
                if (np != null && !mapped.Contains(np))
                {
                    mapped.Add(np);
                }
            }
            return mapped;
        }

        /// <summary>
        /// Adds to newVertex one attaching group (with the same UV) per attaching group of
        /// oldVertex, holding the polygons polyMap gives for the group's polygons.
        /// </summary>
        static void CopyAttachingGroups(BaseVertex newVertex, BaseVertex oldVertex, Hashtable polyMap)
        {
            BaseComponent sc = oldVertex.component;
            int i = oldVertex.vertexIndexInArray;
            for (int g = 0; g < sc.ar_VertexAttachingGroupInfos[i].numAttachingGroups; g++)
            {
                BasePolygon[] groupPolys = g == 0
                    ? VertexAttachingGroup.GetPolyArray(sc, ref sc.ar_VertexSmoothGroupInfos[i].smoothGroup0, ref sc.ar_VertexAttachingGroupInfos[i].attachingGroup0)
                    : VertexAttachingGroup.GetPolyArray(sc, ref sc.ar_VertexAttachingGroupInfos[i].attachingGroupsExtended[g - 1]);
                ArrayList mapped = MapPolys(groupPolys, polyMap);
                if (mapped.Count > 0)
                {
                    Vector2 uv = BaseVertex.GetUVValue(oldVertex, g);
                    BaseVertex.AddAttachingGroup(newVertex, mapped, uv.X, uv.Y);
                }
            }
            BaseVertex.AssignAttachingSmoothGroup(newVertex);
        }

        /// <summary>
        /// Gives newVertex (in targetComponent) the attaching groups of oldVertex. With
        /// attachGroupsToNewObj the groups' polygons are swapped for their copies in
        /// targetComponent through oldPolyIdxHash (old polygon index to new); otherwise the same
        /// polygons are kept.
        /// </summary>
        public static void CopyComponentContentsAttachingGroup(Component targetComponent, BaseVertex newVertex, BaseVertex oldVertex, bool attachGroupsToNewObj, Hashtable oldPolyIdxHash)
        {
            Hashtable polyMap = new Hashtable();
            foreach (BasePolygon p in BaseVertex.GetAllPolysFromAttachingGroups(oldVertex))
            {
                if (!attachGroupsToNewObj)
                {
                    polyMap[p] = p;
                }
                else if (oldPolyIdxHash[p.polyIndexInArray] != null)
                {
                    polyMap[p] = targetComponent.ar_Polys[(int)oldPolyIdxHash[p.polyIndexInArray]];
                }
            }
            newVertex.component.ar_VertexAttachingGroupInfos[newVertex.vertexIndexInArray] = new VertexAttachingGroupInfo();
            CopyAttachingGroups(newVertex, oldVertex, polyMap);
        }
    }
}
