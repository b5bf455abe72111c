/*
 * Splits mesh polygons around a new centre vertex: spoke edges run from the centre to chosen
 * border vertices, and the original polygon is replaced by one new polygon per spoke.
 * SubDividePolygon handles a polygon whose vertex array has an even length, with spokes to the
 * odd-indexed vertices. SubDivideAdjPolygon instead takes explicit lists of spoke vertices and
 * optional in-between border vertices. Both follow the same order: create the centre vertex and
 * spokes, build and wire the new polygons, repoint the old border vertices and edges at them,
 * derive skin weights, then drop the old polygon. SubDividePolygons delegates to a single-threaded
 * routine and discards its list of new vertices.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using SlimDX;
using System.ComponentModel;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        #region auxilary functions
        /// <summary>
        /// this is for subdividing a single polygon, not for subdividing contiguous polygons
        /// </summary>
        static Polygon[] SubDividePolygon(Component component, Polygon poly, Vector3 centerPos, float centerU, float centerV, bool smoothing, out Vertex newVert)
        {
            // The centre vertex must be registered before its position is written, because the
            // position lives in the component's geometry array at the index assigned on
            // registration.
            newVert = new Vertex(component);
            component.AddVertexIntoComponent(newVert);
            newVert.component.ar_VertexGeometryInfos[newVert.vertexIndexInArray].vPos_XXX = centerPos;

            // The array is read as 2n vertices with spokes only to odd indices, so an 8-entry
            // array gives 4 spokes (to 1, 3, 5, 7) and 4 new polygons.
            BaseVertex[] arVertices = BasePolygon.GetVertexArray(poly);
            Edge[] arEdgesNew = new Edge[arVertices.Length / 2];
            for (int k = 0; k < arVertices.Length / 2; k++)
            {
                Edge newEdge = new Edge(component);
                component.AddEdgeIntoArray(newEdge);
                component.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].vertA = newVert.vertexIndexInArray;
                // Spoke k runs from the centre (vertA) to vertex 2k+1.
                component.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].vertB = ((Vertex)(arVertices[k * 2 + 1])).vertexIndexInArray;

                // Both endpoints list the new edge so adjacency lookups from either end find it.
                BaseVertex.AddEdge(BaseEdge.GetVertA(newEdge), newEdge);
                BaseVertex.AddEdge(BaseEdge.GetVertB(newEdge), newEdge);

                arEdgesNew[k] = newEdge;
            }

            Polygon[] arPolysNew = new Polygon[arVertices.Length / 2];
            ArrayList alNewPolys = new ArrayList();
            ArrayList alPolysForCenterVertex = new ArrayList();
            BaseEdge[] arEdges = BasePolygon.GetEdgeArray(poly);
            for (int k = 0; k < arVertices.Length / 2; k++)
            {
                arPolysNew[k] = new Polygon(component);
                component.AddPolyIntoArray(arPolysNew[k]);
                // Each new polygon inherits the group holder and smooth flags of the polygon it
                // replaces.
                BasePolygon.SetPolygonGroupHolder(arPolysNew[k], poly.polygonGroupHolder);
                arPolysNew[k].smoothFlags |= poly.smoothFlags;

                ArrayList alNewVertexOrder = new ArrayList();
                // Polygon k is the quad 2k+1, 2k+2, 2k+3, centre, wrapping modulo the array
                // length; with 8 vertices, k = 3 gives 7, 0, 1, centre.
                alNewVertexOrder.Add(arVertices[k * 2 + 1]);
                alNewVertexOrder.Add(arVertices[(k * 2 + 2) % arVertices.Length]);
                alNewVertexOrder.Add(arVertices[(k * 2 + 3) % arVertices.Length]);
                alNewVertexOrder.Add(newVert);
                BasePolygon.SetPolygonVertices(arPolysNew[k], BaseVertex.Convert(alNewVertexOrder));

                // Edge i is taken as the one running from vertex i to i+1, so border edges 2k+1
                // and 2k+2 plus spokes k+1 and k close the quad in vertex order.
                BasePolygon.AddEdge(arPolysNew[k], arEdges[k * 2 + 1]);
                BasePolygon.AddEdge(arPolysNew[k], arEdges[(k * 2 + 2) % arEdges.Length]);
                BasePolygon.AddEdge(arPolysNew[k], arEdgesNew[(k + 1) % arEdgesNew.Length]);
                BasePolygon.AddEdge(arPolysNew[k], arEdgesNew[k]);

                alNewPolys.Add(arPolysNew[k]);
                alPolysForCenterVertex.Add(arPolysNew[k]);
            }

            // The centre's smoothing and attaching groups are set only after every new polygon
            // exists, since each call takes the full list.
            BaseVertex.AssignSmoothGroupOneDivisionOnly(newVert, alNewPolys);
            BaseVertex.AddAttachingGroup(newVert, alPolysForCenterVertex, centerU, centerV);
            BaseVertex.AssignAttachingSmoothGroup(newVert);

            for (int k = 0; k < arVertices.Length / 2; k++)
            {
                // Spoke k lies between polygon k-1 (the last one when k = 0) and polygon k,
                // because both contain vertex 2k+1.
                BaseEdge.SetPolyA(arEdgesNew[k], arPolysNew[(k - 1 < 0 ? arVertices.Length / 2 - 1 : k - 1)]);
                BaseEdge.SetPolyB(arEdgesNew[k], arPolysNew[k]);
            }

            for (int k = 0; k < arVertices.Length / 2; k++)
            {
                // Vertex 2k lies only in polygon k-1, so its old-polygon reference is replaced;
                // vertex 2k+1 is shared by polygons k-1 and k, so its reference is split into
                // both.
                Vertex.ReplacePoly((Vertex)arVertices[2 * k], poly, arPolysNew[(k - 1 < 0 ? arVertices.Length / 2 - 1 : k - 1)]);
                Vertex.SplitPoly((Vertex)arVertices[2 * k + 1], poly, arPolysNew[(k - 1 < 0 ? arVertices.Length / 2 - 1 : k - 1)], arPolysNew[k]);
            }

            for (int k = 0; k < arVertices.Length / 2; k++)
            {
                // Likewise border edge 2k belongs to polygon k-1 and edge 2k+1 to polygon k.
                Edge.ReplacePoly((Edge)arEdges[2 * k], poly, arPolysNew[(k - 1 < 0 ? arVertices.Length / 2 - 1 : k - 1)]);
                Edge.ReplacePoly((Edge)arEdges[2 * k + 1], poly, arPolysNew[k]);
            }

            // Centre skin weights come from all vertices of the old polygon; its skin material is
            // read from the local reference after it leaves the component's array.
            Component.ComputeVertexSkinWeightFromNeighbouringVertices(newVert, BaseVertex.Convert(arVertices), component);
            component.RemovePolyFromArray(poly);
            foreach (Polygon polyNew in arPolysNew)
                polyNew.skinMaterial = poly.skinMaterial;

            return arPolysNew;
        }
        static void SubDivideAdjPolygon(Component component, Polygon poly, Vector3 centerPos, float centerU, float centerV, ArrayList arVerticesIndex, ArrayList arNextBorderVertexIndex, out Vertex newVert)
        {
            BaseVertex[] arVertices = BasePolygon.GetVertexArray(poly);

            newVert = new Vertex(component);
            component.AddVertexIntoComponent(newVert);
            newVert.component.ar_VertexGeometryInfos[newVert.vertexIndexInArray].vPos_XXX = centerPos;

            // arVerticesIndex lists, in ring order, the positions in the old vertex array that get
            // spokes; each entry yields one spoke and one new polygon.
            Edge[] arEdgesNew = new Edge[arVerticesIndex.Count];
            for (int k = 0; k < arVerticesIndex.Count; k++)
            {
                Edge newEdge = new Edge(component);
                component.AddEdgeIntoArray(newEdge);

                component.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].vertA = newVert.vertexIndexInArray;
                component.ar_EdgeGeometryInfos[newEdge.edgeIndexInArray].vertB = ((Vertex)(arVertices[(int)arVerticesIndex[k]])).vertexIndexInArray;

                BaseVertex.AddEdge(BaseEdge.GetVertA(newEdge), newEdge);
                BaseVertex.AddEdge(BaseEdge.GetVertB(newEdge), newEdge);

                arEdgesNew[k] = newEdge;
            }

            Polygon[] arPolysNew = new Polygon[arVerticesIndex.Count];
            ArrayList alNewPolys = new ArrayList();
            ArrayList alPolysForCenterVertex = new ArrayList();
            BaseEdge[] arEdges = BasePolygon.GetEdgeArray(poly);
            for (int k = 0; k < arVerticesIndex.Count; k++)
            {
                arPolysNew[k] = new Polygon(component);
                component.AddPolyIntoArray(arPolysNew[k]);
                BasePolygon.SetPolygonGroupHolder(arPolysNew[k], poly.polygonGroupHolder);
                arPolysNew[k].smoothFlags |= poly.smoothFlags;

                ArrayList alNewVertexOrder = new ArrayList();
                alNewVertexOrder.Add(arVertices[(int)arVerticesIndex[k]]);

                // arNextBorderVertexIndex[k] names one border vertex between spoke vertices k and
                // k+1, or -1 for none, making a quad or a triangle. Example: spokes {0, 2, 3} with
                // {1, -1, -1} on a 4-vertex polygon give 0,1,2,centre then 2,3,centre then
                // 3,0,centre.
                int indexVertNextBorder = (int)arNextBorderVertexIndex[k];
                if (indexVertNextBorder != -1)
                    alNewVertexOrder.Add(arVertices[indexVertNextBorder]);

                alNewVertexOrder.Add(arVertices[(int)arVerticesIndex[(k + 1) % arVerticesIndex.Count]]);
                alNewVertexOrder.Add(newVert);
                BasePolygon.SetPolygonVertices(arPolysNew[k], BaseVertex.Convert(alNewVertexOrder));

                // As above, edge i starts at vertex i, so the border edges from the spoke vertex
                // and any in-between vertex come before the two spokes.
                BasePolygon.AddEdge(arPolysNew[k], arEdges[(int)arVerticesIndex[k]]);

                if (indexVertNextBorder != -1)
                    BasePolygon.AddEdge(arPolysNew[k], arEdges[indexVertNextBorder]);

                BasePolygon.AddEdge(arPolysNew[k], arEdgesNew[(k + 1) % arEdgesNew.Length]);
                BasePolygon.AddEdge(arPolysNew[k], arEdgesNew[k]);

                alNewPolys.Add(arPolysNew[k]);
                alPolysForCenterVertex.Add(arPolysNew[k]);
            }

            // Unlike the single-polygon case, this uses the general smoothing-group assignment
            // rather than the one-division variant.
            BaseVertex.AssignSmoothGroupNew(newVert, alNewPolys);
            BaseVertex.AddAttachingGroup(newVert, alPolysForCenterVertex, centerU, centerV);
            BaseVertex.AssignAttachingSmoothGroup(newVert);

            for (int k = 0; k < arVerticesIndex.Count; k++)
            {
                BaseEdge.SetPolyA(arEdgesNew[k], arPolysNew[(k - 1 < 0 ? arVerticesIndex.Count - 1 : k - 1)]);
                BaseEdge.SetPolyB(arEdgesNew[k], arPolysNew[k]);
            }

            for (int k = 0; k < arVerticesIndex.Count; k++)
            {
                // Each spoke vertex is shared by polygons k-1 and k, while an in-between border
                // vertex belongs to polygon k only.
                Vertex.SplitPoly((Vertex)arVertices[(int)arVerticesIndex[k]], poly, arPolysNew[(k - 1 < 0 ? arVerticesIndex.Count - 1 : k - 1)], arPolysNew[k]);

                int indexVertNextBorder = (int)arNextBorderVertexIndex[k];
                if (indexVertNextBorder != -1)
                    Vertex.ReplacePoly((Vertex)arVertices[indexVertNextBorder], poly, arPolysNew[k]);
            }

            for (int k = 0; k < arVerticesIndex.Count; k++)
            {
                // Both the border edge from the spoke vertex and the one from any in-between
                // vertex fall inside polygon k.
                Edge.ReplacePoly((Edge)arEdges[(int)arVerticesIndex[k]], poly, arPolysNew[k]);

                int indexVertNextBorder = (int)arNextBorderVertexIndex[k];
                if (indexVertNextBorder != -1)
                    Edge.ReplacePoly((Edge)arEdges[indexVertNextBorder], poly, arPolysNew[k]);
            }

            // Unlike SubDividePolygon, nothing is returned; callers get only the centre vertex
            // through the out parameter.
            Component.ComputeVertexSkinWeightFromNeighbouringVertices(newVert, BaseVertex.Convert(arVertices), component);
            component.RemovePolyFromArray(poly);
            foreach (Polygon polyNew in arPolysNew)
                polyNew.skinMaterial = poly.skinMaterial;
        }
        #endregion

        /// <summary>
        /// Returns whatever the single-threaded routine returns for the given polygons; the list of
        /// new vertices it reports is dropped.
        /// </summary>
        public static ArrayList SubDividePolygons(Component component, ArrayList polys, bool smoothing, bool smoothingSurroundingPolys)
        {
            ArrayList alNewVertices;
            return SubDividePolygons_SingleThread(component, polys, smoothing, smoothingSurroundingPolys, out alNewVertices);
        }
    }
}
