/*
 * Static helpers for polygons in a component's arrays. They map polygons between a base mesh and
 * its subdivided mesh through index tables, and read or change smoothing groups stored as bits in
 * smoothFlags by way of the masks in My3DUtil.BitInts. They sort quads into concave, convex or
 * flat by splitting each quad along its 0–2 diagonal. They also swap an edge index in a polygon's
 * edge slots and average its vertices' screen positions for the active present target.
 */
using System.Collections;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    public partial class Polygon : BasePolygon
    {
        public class GeoProfile
        {
            public Vector3 vMassCenter;
            public float radius;
        }

        public bool isRandomSelectEnabled;//for patch select

        public Polygon(BaseComponent component)
            : base(component)
        {
        }

        /// <summary>
        /// Uses the subdivided component's polySubdivisionInfosTopParentPolyIndex to find the
        /// parent in baseMeshComponent; it returns null when that table is absent or holds -1 for
        /// this polygon.
        /// </summary>
        public static Polygon GetTopSubParentPoly(Polygon poly)
        {
            Component comp = (Component)poly.component;
            Component topComp = (Component)comp.baseMeshComponent;
            if (comp.polySubdivisionInfosTopParentPolyIndex != null)
            {
                int topIndex = comp.polySubdivisionInfosTopParentPolyIndex[poly.polyIndexInArray];
                if (topIndex > -1)
                {
                    return (Polygon)topComp.ar_Polys[topIndex];
                }
            }
            return null;
        }

        /// <summary>
        /// Reverse lookup: reads the sub-polygon indices stored for this base polygon and fetches
        /// them from mostSubDivisionMeshComponent, returning an empty array when the polygon's
        /// index lies past the end of the table.
        /// </summary>
        public static Polygon[] GetSubPolys(Polygon poly)
        {
            Component comp = (Component)poly.component;
            Component subComp = (Component)comp.mostSubDivisionMeshComponent;
            if (poly.polyIndexInArray > comp.polySubdivisionInfosSubPolyIndices.Length - 1)
                return new Polygon[0];

            Polygon[] polys = new Polygon[comp.polySubdivisionInfosSubPolyIndices[poly.polyIndexInArray].Length];
            for (int i = 0; i < polys.Length; i++)
            {
                polys[i] = (Polygon)subComp.ar_Polys[comp.polySubdivisionInfosSubPolyIndices[poly.polyIndexInArray][i]];
            }
            return polys;
        }
        public struct SubdivisionInfo
        {
            public bool assigned;
        }


        public static bool ContainsSmoothGroup(Polygon poly, int index)
        {
            return ContainsSmoothGroup(poly.smoothFlags, index);
        }
        /// <summary>
        /// The mask is XORed only after checking that all of its bits are set; XOR alone would
        /// switch on a group that was absent. A null poly or an out-of-range index leaves the flags
        /// unchanged.
        /// </summary>
        public static void RemoveSmoothGroup(Polygon poly, int index)
        {
            if (poly != null && index > -1 && index < My3DUtil.BitInts.Length)
            {
                if ((poly.smoothFlags & My3DUtil.BitInts[index]) == My3DUtil.BitInts[index])
                    poly.smoothFlags ^= My3DUtil.BitInts[index];
            }
        }
        public static void AddSmoothGroup(Polygon poly, int index)
        {
            if (poly != null && index > -1 && index < My3DUtil.BitInts.Length)
            {
                // OR is idempotent, so adding a group that is already present changes nothing.
                poly.smoothFlags = poly.smoothFlags | My3DUtil.BitInts[index];
            }
        }
        public static void AddSmoothGroup(Polygon poly, ArrayList indices)
        {
            if (poly != null && indices != null)
            {
                // Each element must be an int; out-of-range indices are skipped by the
                // single-index overload.
                foreach (int index in indices)
                {
                    AddSmoothGroup(poly, index);
                }
            }
        }
        public static ArrayList GetSmoothGroups(Polygon poly)
        {
            return GetSmoothGroups(poly.smoothFlags);
        }

        /// <summary>
        /// returns the first found smoothgroup,  -1 if not found
        /// </summary>
        public static int GetFirstSmoothGroup(Polygon poly)
        {
            // Scans from index 0 upward, so the lowest matching group index is returned.
            for (int i = 0; i < My3DUtil.BitInts.Length; i++)
            {
                if ((My3DUtil.BitInts[i] & poly.smoothFlags) == My3DUtil.BitInts[i])
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// The index must lie in 0..BitInts.Length-1, since it indexes the mask table directly; a
        /// group counts as present only when all bits of its mask are set.
        /// </summary>
        public static bool ContainsSmoothGroup(int flags, int index)
        {
            return (My3DUtil.BitInts[index] & flags) == My3DUtil.BitInts[index];
        }
        /// <summary>
        /// Because flags are passed by value, this overload returns the new value, and the caller
        /// must store it.
        /// </summary>
        public static int RemoveSmoothGroup(int smoothFlags, int index)
        {
            if ((smoothFlags & My3DUtil.BitInts[index]) == My3DUtil.BitInts[index])
            {
                smoothFlags ^= My3DUtil.BitInts[index];
            }
            return smoothFlags;
        }
        public static int AddSmoothGroup(int smoothFlags, int index)
        {
            return smoothFlags = smoothFlags | My3DUtil.BitInts[index];
        }
        /// <summary>
        /// The list must be non-null and every index must be in range, because each one indexes
        /// BitInts directly.
        /// </summary>
        public static int AddSmoothGroup(int smoothFlags, ArrayList indices)
        {
            foreach (int index in indices)
            {
                smoothFlags |= My3DUtil.BitInts[index];
            }
            return smoothFlags;
        }
        /// <summary>
        /// The list holds group indices in ascending order and is empty when no group's mask is
        /// fully set.
        /// </summary>
        public static ArrayList GetSmoothGroups(int flags)
        {
            ArrayList groups = new ArrayList();
            for (int i = 0; i < My3DUtil.BitInts.Length; i++)
            {
                if ((My3DUtil.BitInts[i] & flags) == My3DUtil.BitInts[i])
                {
                    groups.Add(i);
                }
            }
            return groups;
        }

        public static bool IsQuadConcave(Polygon p)
        {
            float angle;
            return IsQuadConcave(p, out angle);
        }

        /// <summary>
        /// Returns false for non-quads and for quads within 0.1 degrees of flat, so IsQuadConcave
        /// and IsQuadConvex can both be false for the same polygon; angle is filled for any quad.
        /// </summary>
        public static bool IsQuadConcave(Polygon p, out float angle)
        {
            angle = 0;
            if (p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX == 4)
            {
                bool isFlat, isConcave;
                GetQuadConcaveConvexStates(p, out isFlat, out isConcave, out angle);
                if (!isFlat)
                    return isConcave;
            }
            return false;
        }

        public static bool IsQuadConvex(Polygon p)
        {
            float angle;
            return IsQuadConvex(p, out angle);
        }
        public static bool IsQuadConvex(Polygon p, out float angle)
        {
            angle = 0;
            if (p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX == 4)
            {
                bool isFlat, isConcave;
                GetQuadConcaveConvexStates(p, out isFlat, out isConcave, out angle);
                if (!isFlat)
                    return !isConcave;
            }
            return false;
        }

        /// <summary>
        /// The quad is split along the diagonal 0–2 into triangles (0,1,2) and (0,2,3); the angle
        /// between their normals says whether it is flat. Where it is not, the side of the fold
        /// decides concave or convex.
        /// </summary>
        static void GetQuadConcaveConvexStates(Polygon p, out bool isFlat, out bool isConcave, out float angle)
        {
            isFlat = true;
            isConcave = false;
            angle = 0f;
            if (p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX == 4)
            {
                BaseComponent comp = p.component;
                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                // v1 and v2 are the same diagonal 0→2, which both triangle normals share.
                Vector3 v0 = (comp.ar_VertexGeometryInfos[verts[1].vertexIndexInArray].vPos_XXX - comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX);
                Vector3 v1 = (comp.ar_VertexGeometryInfos[verts[2].vertexIndexInArray].vPos_XXX - comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX);
                Vector3 n0 = My3DUtil.NormalizeVector3(Vector3.Cross(v0, v1));

                Vector3 v2 = (comp.ar_VertexGeometryInfos[verts[2].vertexIndexInArray].vPos_XXX - comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX);
                Vector3 v3 = (comp.ar_VertexGeometryInfos[verts[3].vertexIndexInArray].vPos_XXX - comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX);
                Vector3 n1 = My3DUtil.NormalizeVector3(Vector3.Cross(v2, v3));

                // Example: a planar quad gives n0 equal to n1, so angle is 0 and isFlat stays true
                // with isConcave false.
                angle = My3DUtil.GetAngleBetweenTwoVectors(n0, n1);
                // Above the threshold, e0 and e1 point from the diagonal's midpoint toward each
                // triangle's centroid, and their sum is compared with the averaged normal nAver.
                if (angle > Geometry.DegreeToRadian(.1f))
                {
                    //average angle bisecting angle n0 n1
                    Vector3 nAver = My3DUtil.NormalizeVector3(n0 + n1);

                    //n0-aver
                    n0 = n0 - Vector3.Dot(n0, nAver) * nAver;

                    //n1-aver
                    n1 = n1 - Vector3.Dot(n1, nAver) * nAver;

                    //center
                    Vector3 c0 = (comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX + comp.ar_VertexGeometryInfos[verts[2].vertexIndexInArray].vPos_XXX) * .5f;

                    //center of 3 verts of first polygon
                    Vector3 center0 = (comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX + comp.ar_VertexGeometryInfos[verts[1].vertexIndexInArray].vPos_XXX + comp.ar_VertexGeometryInfos[verts[2].vertexIndexInArray].vPos_XXX) * .33333334f;

                    //center of 3 verts of second polygon
                    Vector3 center1 = (comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX + comp.ar_VertexGeometryInfos[verts[2].vertexIndexInArray].vPos_XXX + comp.ar_VertexGeometryInfos[verts[3].vertexIndexInArray].vPos_XXX) * .33333334f;

                    //center0-c0
                    Vector3 e0 = My3DUtil.NormalizeVector3(center0 - c0);

                    //center1-c0
                    Vector3 e1 = My3DUtil.NormalizeVector3(center1 - c0);


                    // Removing the components along the diagonal leaves only the perpendicular
                    // offsets of the two centroids from it.
                    Vector3 edgeAver = My3DUtil.NormalizeVector3(comp.ar_VertexGeometryInfos[verts[2].vertexIndexInArray].vPos_XXX - comp.ar_VertexGeometryInfos[verts[0].vertexIndexInArray].vPos_XXX);

                    //e0-(edgeAver
                    e0 = e0 - Vector3.Dot(e0, edgeAver) * edgeAver;

                    //e1-(edgeAver
                    e1 = e1 - Vector3.Dot(e1, edgeAver) * edgeAver;

                    //e0+e1
                    Vector3 eAver = e0 + e1;

                    isFlat = false;
                    // A positive dot means both triangles bend toward the side nAver points to, a
                    // valley seen from the normal, which is reported as concave; zero or negative
                    // is reported as convex.
                    float dot = Vector3.Dot(nAver, eAver);
                    isConcave = dot > 0f;
                }
            }
        }

        /// <summary>
        /// Edge slots 0 to 3 are the named fields edge0..edge3, and slot i from 4 upward is
        /// edgesExtended[i - 4], so slot 5 of a hexagon is edgesExtended[1]. Only the first
        /// matching slot is replaced; with no match nothing changes.
        /// </summary>
        public static void ReplaceEdge(Polygon poly, Edge oldEdge, Edge newEdge)
        {
            for (int i = 0; i < poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].numEdges_XXX; i++)
            {
                switch (i)
                {
                    case 0:
                        if (poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0 == oldEdge.edgeIndexInArray)
                        {
                            poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge0 = newEdge.edgeIndexInArray;
                            return;
                        }
                        break;
                    case 1:
                        if (poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1 == oldEdge.edgeIndexInArray)
                        {
                            poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge1 = newEdge.edgeIndexInArray;
                            return;
                        }
                        break;
                    case 2:
                        if (poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2 == oldEdge.edgeIndexInArray)
                        {
                            poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge2 = newEdge.edgeIndexInArray;
                            return;
                        }
                        break;
                    case 3:
                        if (poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3 == oldEdge.edgeIndexInArray)
                        {
                            poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edge3 = newEdge.edgeIndexInArray;
                            return;

                        }
                        break;
                    default:
                        if (poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[i - 4] == oldEdge.edgeIndexInArray)
                        {
                            poly.component.ar_PolyEdgeInfos[poly.polyIndexInArray].edgesExtended[i - 4] = newEdge.edgeIndexInArray;
                            return;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Picks the screen X and Y arrays of the window's selected present target; an index other
        /// than 1, 2 or 3 falls back to the arrays for target 0.
        /// </summary>
        public static Vector2 GetPolyCenterScrPoint(Polygon p)
        {
            if (p != null)
            {
                Component comp = (Component)p.component;
                int presentTargetIndex = ((AbstractGraphicWindow)comp.modelDesigner.graphicWindow).SelectedPresentTargetIndex;
                float x = 0;
                float y = 0;
                float[] xArray = comp.ar_VertexScrPresentInfosScrX0;
                if (presentTargetIndex == 1)
                    xArray = comp.ar_VertexScrPresentInfosScrX1;
                else if (presentTargetIndex == 2)
                    xArray = comp.ar_VertexScrPresentInfosScrX2;
                else if (presentTargetIndex == 3)
                    xArray = comp.ar_VertexScrPresentInfosScrX3;

                float[] yArray = comp.ar_VertexScrPresentInfosScrY0;
                if (presentTargetIndex == 1)
                    yArray = comp.ar_VertexScrPresentInfosScrY1;
                else if (presentTargetIndex == 2)
                    yArray = comp.ar_VertexScrPresentInfosScrY2;
                else if (presentTargetIndex == 3)
                    yArray = comp.ar_VertexScrPresentInfosScrY3;


                BaseVertex[] verts = BasePolygon.GetVertexArray(p);
                // Each element is cast to Vertex. Example: a triangle with screen x at 10, 20 and
                // 30 yields x 20; a null polygon returns Vector2.Zero.
                foreach (Vertex v in verts)
                {
                    x += xArray[v.vertexIndexInArray];
                    y += yArray[v.vertexIndexInArray];
                }
                return new Vector2(x / (float)verts.Length, y / (float)verts.Length);
            }
            return Vector2.Zero;
        }
    }
}
