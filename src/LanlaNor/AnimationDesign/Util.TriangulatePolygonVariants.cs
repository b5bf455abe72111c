using System;
using System.Collections;
using LanlaNor;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        /// <summary>
        /// Splits the quad poly into two triangles along the diagonal from corner slot
        /// rotateOffset to the slot two further on, and returns the triangles.
        /// </summary>
        public static ArrayList TriangulatePolygon_4(Component component, Polygon poly, int rotateOffset)
        {
            ArrayList result = new ArrayList();
            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
            if (verts.Length != 4)
            {
                result.Add(poly);
                return result;
            }
            int start = ((rotateOffset % 4) + 4) % 4;
            Edge edge, edge2;
            Vertex extraVertex;
            Polygon commonPoly, poly1, poly2;
            CreateAnEdgeBtwTwoVertices(component, poly, (Vertex)verts[start], (Vertex)verts[(start + 2) % 4], false, out edge, out edge2, out extraVertex, out commonPoly, out poly1, out poly2);
            if (poly1 != null)
            {
                result.Add(poly1);
            }
            if (poly2 != null)
            {
                result.Add(poly2);
            }
            return result;
        }

        /// <summary>
        /// Triangulates the pentagon poly as a fan from corner slot startSlot.
        /// </summary>
        public static void TriangulatePolygon_5(Component component, Polygon poly, int startSlot)
        {
            TriangulatePolygon(component, poly, startSlot);
        }

        /// <summary>
        /// Splits the hexagon poly, whose corners at firstSlot, firstSlot + 2 and firstSlot + 4
        /// are edge midpoints of a split triangle, into the middle triangle of the midpoints and
        /// the three corner triangles.
        /// </summary>
        public static void TriangulatePolygon_6(Component component, Polygon poly, int firstSlot)
        {
            BaseVertex[] verts = BasePolygon.GetVertexArray(poly);
            if (verts.Length != 6)
            {
                return;
            }
            Vertex m0 = (Vertex)verts[firstSlot % 6];
            Vertex m1 = (Vertex)verts[(firstSlot + 2) % 6];
            Vertex m2 = (Vertex)verts[(firstSlot + 4) % 6];
            Edge edge;
            CreateAnEdgeBtwTwoVertices(component, poly, m0, m1, out edge);
            CreateAnEdgeBtwTwoVertices(component, m1, m2, out edge);
            CreateAnEdgeBtwTwoVertices(component, m2, m0, out edge);
        }

        /// <summary>
        /// Splits poly into a fan around a new vertex at centerPos (UV centerU, centerV) joined
        /// to every corner; see SubDividePolygon.
        /// </summary>
        public static Polygon[] SubDividePolygonFull(Component component, Polygon poly, Vector3 centerPos, float centerU, float centerV, bool smoothing, out Vertex newVert)
        {
            return SubDividePolygon(component, poly, centerPos, centerU, centerV, smoothing, out newVert);
        }
    }
}
