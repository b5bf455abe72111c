using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using LanlaNor;
using LanlaNor.AnimationDesign;

namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {
        private partial class MeshUpdateLoader
        {
            /// <summary>
            /// Writes the final position of each vertex in the half-open range [startPosition,
            /// endPosition) as its pre-smoothing position plus its smoothing offset. Unless
            /// computeAll is set, only vertices whose transform flag is set are written, and the
            /// rest keep their previous position. For example, a position of (1, 2, 0) before
            /// smoothing with an offset of (0.1, -0.2, 0) gives (1.1, 1.8, 0). The flag, position
            /// and offset arrays must all be at least endPosition long.
            /// </summary>
            private void SetSubdivistionVertexPosition()
            {
                // Both arrays are read into locals once, so the loop does not go back through the
                // component for every vertex.
                bool[] vertexSubdivisionInfosTransformFlag = component.vertexSubdivisionInfosTransformFlag;
                Vector3[] vertexSubdivisionInfosPosBeforeSmooth = component.vertexSubdivisionInfosPosBeforeSmooth;
                for (int i = startPosition; i < endPosition; i++)
                {
                    if (computeAll || vertexSubdivisionInfosTransformFlag[i])
                    {
                        component.ar_VertexGeometryInfos[i].vPos_XXX.X = vertexSubdivisionInfosPosBeforeSmooth[i].X + vertexSubdSmoothingValues[i].X;
                        component.ar_VertexGeometryInfos[i].vPos_XXX.Y = vertexSubdivisionInfosPosBeforeSmooth[i].Y + vertexSubdSmoothingValues[i].Y;
                        component.ar_VertexGeometryInfos[i].vPos_XXX.Z = vertexSubdivisionInfosPosBeforeSmooth[i].Z + vertexSubdSmoothingValues[i].Z;
                    }
                }
            }
            /// <summary>
            /// Drops every reference the loader holds, so a finished loader keeps neither the
            /// component nor its work lists alive. The loader must be given these fields again
            /// before it is used.
            /// </summary>
            public void Clear()
            {
                component = null;
                vertsToInitializeSubdivisionPosition = null;
                newSubdivistionVertsToSetSubdivisionPosition = null;
                vertexSubdSmoothingValuesToReset = null;
                vertsToComputeSmoothValue = null;
                vertexSubdSmoothingValues = null;
                vertsToSetSubdivisionPosition = null;
            }
        }
        /// <summary>
        /// A cell grown from one seed vertex. arVerts always starts with that seed, so a cell is
        /// never empty.
        /// </summary>
        private class VoronoiCell
        {
            public int index;
            public int vert;
            public ArrayList arVerts = new ArrayList();
            public VoronoiCell(int index, int vert)
            {
                this.index = index;
                this.vert = vert;
                this.arVerts.Add(vert);
            }
        }

        /// <summary>
        /// The slide offset for a vertex on an edge loop, taken from the current positions of vertA
        /// and vertB. The value is recomputed on each read, so it follows later edits to those two
        /// vertices.
        /// </summary>
        public class LoopSlideMidPoint
        {
            private Vertex vert;
            private Vertex vertA;
            private Vertex vertB;
            private ReferenceFloat refDistIn;
            public Vector3 Value
            {
                get
                {
                    // The direction runs from vertB towards vertA, using positions from vert's
                    // component. vertA and vertB must therefore belong to that same component.
                    Vector3 result = vert.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;
                    // Without a fixed distance, the result is the A-B difference scaled by the
                    // stretch rate. For example, a difference of (2, 0, 0) with a rate of 0.5
                    // gives (1, 0, 0).
                    result *= Curve.PointStratchRate;
                    Vector3 unit = My3DUtil.NormalizeVector3(result);
                    if (refDistIn != null)
                    {
                        // With a fixed distance, the length is replaced but the direction is kept.
                        // For example, a distance of 3 along the unit vector (1, 0, 0) gives (3,
                        // 0, 0).
                        result = refDistIn.f * unit;
                    }
                    return result;
                }
            }
            public LoopSlideMidPoint(Vertex vert, Vertex vertA, Vertex vertB, ReferenceFloat refDistIn)
            {
                this.vert = vert;
                this.vertA = vertA;
                this.vertB = vertB;
                // The distance is copied into a new ReferenceFloat, so later changes to the
                // caller's object do not move this point. A null distance leaves refDistIn null,
                // and the scaled-difference result is used instead.
                if (refDistIn != null)
                {
                    this.refDistIn = new ReferenceFloat(refDistIn.f);
                }
            }
        }

        /// <summary>
        /// Per-vertex working data for relaxing a vertex loop. processed and blocked are flags that
        /// the relax pass sets on the unit.
        /// </summary>
        public class VertexLoopRelexUnit
        {
            public bool processed;
            public Vertex vert;
            public BaseEdge[] vertex_edges;
            public Edge edge0;
            public Edge edge1;
            public Edge edge2;
            public Edge edge3;
            public Vertex vertA;
            public Vertex vertB;
            public Vertex vertC;
            public Vertex vert0;
            public Vertex vert4;
            public int numSelectedEdges;
            public Vertex[] verts;
            public Curve curve;
            public int segmentIndex;
            public int[] adjVerts;
            public bool blocked;
            public VertexLoopRelexUnit(Vertex vert)
            {
                this.vert = vert;
            }
        }

        /// <summary>
        /// Groups the two relax units (uA, uB) that meet at one vertex, together with that vertex's
        /// edges and whether it is a pole.
        /// </summary>
        public class VertexLoopRelexGroup
        {
            public bool processed;
            public Vertex vert;
            public VertexLoopRelexUnit uA;
            public VertexLoopRelexUnit uB;
            public BaseEdge[] vertEdges;
            public bool allEdgesSelected;
            public Edge e0;
            public Edge e1;
            public bool isPoleVertex;
            public int[] adjVerts;
        }

        /// <summary>
        /// A candidate vertex for convex quad/triangle building. dist is the sort key used by
        /// QuadTriConvexInfoSortClass.
        /// </summary>
        private class QuadTriConvexInfo
        {
            public Vertex vert;
            public int vertIndex;
            public Vector3 dir1;
            public Vector3 dir2;
            public float dist;
            public QuadTriConvexInfo(Vertex vert, int vertIndex, Vector3 dir1, Vector3 dir2, float dist)
            {
                this.vert = vert;
                this.vertIndex = vertIndex;
                this.dir1 = dir1;
                this.dir2 = dir2;
                this.dist = dist;
            }
        }

        /// <summary>
        /// Sorts by dist in ascending order, so the nearest candidate comes first. Equal distances
        /// compare as 0, and ArrayList.Sort does not keep them in a fixed order.
        /// </summary>
        private class QuadTriConvexInfoSortClass : IComparer
        {
            public int Compare(object x, object y)
            {
                QuadTriConvexInfo quadTriConvexInfo = (QuadTriConvexInfo)x;
                QuadTriConvexInfo quadTriConvexInfo2 = (QuadTriConvexInfo)y;
                if (quadTriConvexInfo.dist > quadTriConvexInfo2.dist)
                {
                    return 1;
                }
                if (quadTriConvexInfo.dist < quadTriConvexInfo2.dist)
                {
                    return -1;
                }
                return 0;
            }
        }

        private class QuadTriInfo
        {
            public Vertex vert;
            public float angle;
            public float angleSide;
            public float dist;
            public QuadTriInfo(Vertex vert, float angle, float angleSide, float dist)
            {
                this.vert = vert;
                this.angle = angle;
                this.angleSide = angleSide;
                this.dist = dist;
            }
        }

        /// <summary>
        /// Sorts by angle in descending order, so the widest angle comes first. Only angle is
        /// compared, not angleSide or dist.
        /// </summary>
        private class QuadTriInfoSortClass : IComparer
        {
            public int Compare(object x, object y)
            {
                QuadTriInfo quadTriInfo = (QuadTriInfo)x;
                QuadTriInfo quadTriInfo2 = (QuadTriInfo)y;
                if (quadTriInfo.angle > quadTriInfo2.angle)
                {
                    return -1;
                }
                if (quadTriInfo.angle < quadTriInfo2.angle)
                {
                    return 1;
                }
                return 0;
            }
        }

        public class ScreenSpaceTransformer
        {
            /// <summary>
            /// Maps a world point to pixel coordinates. The perspective divide gives device
            /// coordinates in -1..1. X is mapped left to right, and Y is flipped so that pixel row
            /// 0 is the top. For example, vx = 0 and vy = 1 on an 800x600 view give (400, 0). Z is
            /// the depth after the divide.
            /// </summary>
            public static Vector3 WorldToPixelSpace(Vertex vert, Vector3 worldPos, Matrix viewProjection, float screenWidth, float screenHeight)
            {
                Vector4 vector = Vector4.Transform(new Vector4(worldPos, 1f), viewProjection);
                float vx = vector.X / vector.W;
                float vy = vector.Y / vector.W;
                float z = vector.Z / vector.W;
                float sx = (vx + 1f) * 0.5f * screenWidth;
                float sy = (1f - vy) * 0.5f * screenHeight;
                // A point behind the eye (W <= 0) or on a hidden vertex gets the off-screen marker
                // (-1000, -1000) with depth 0. The divide above can give infinity when W is 0, and
                // this branch overwrites that result.
                if (vector.W <= 0f || BaseVertex.IsHidden(vert))
                {
                    sx = -1000f;
                    sy = -1000f;
                    z = 0f;
                }
                return new Vector3(sx, sy, z);
            }
            /// <summary>
            /// Projects both ends of an edge to pixels after clipping the edge to the view. The
            /// output is the off-screen marker (-1000, -1000, 0) for both ends when the edge is
            /// hidden, when both ends lie before depth 0, when both ends lie beyond depth 1, or
            /// when the clipping call finds nothing visible.
            /// </summary>
            public static void ProjectAndClampLinePoint(ModelDesigner modelDesigner, Edge edge, Vector3 currentPoint, Vector3 siblingPoint, Matrix viewProjection, float screenWidth, float screenHeight, float nearPlane, float farPlane, out Vector3 scrPtCurrent, out Vector3 scrPtSibling)
            {
                Vector4 pointA = Vector4.Transform(new Vector4(currentPoint, 1f), viewProjection);
                Vector4 pointB = Vector4.Transform(new Vector4(siblingPoint, 1f), viewProjection);
                // These divided points are used only for their depth, to test against the 0..1
                // range. The undivided pointA and pointB keep W for the near-plane test below.
                Vector3 point2 = Vector3.TransformCoordinate(currentPoint, viewProjection);
                Vector3 point3 = Vector3.TransformCoordinate(siblingPoint, viewProjection);
                float scrAx = -1000f;
                float scrAy = -1000f;
                float scrAz = 0f;
                float scrBx = -1000f;
                float scrBy = -1000f;
                float scrBz = 0f;
                // An edge is rejected outright only when both ends lie on the same side outside
                // the depth range. An edge that crosses the range goes on to be clipped.
                if (!BaseEdge.IsHidden(edge) && (point2.Z >= 0f || point3.Z >= 0f) && (point2.Z <= 1f || point3.Z <= 1f))
                {
                    scrAx = 0f;
                    scrAy = 0f;
                    scrBx = 0f;
                    scrBy = 0f;
                    // When exactly one end is behind the eye, that end is moved to where W reaches
                    // nearPlane, so the divide below never uses a W <= 0. W is affine in the world
                    // position, so a linear interpolation in world space gives the crossing
                    // exactly. For example, W values of -2 and 6 with a nearPlane of 0.1 give k =
                    // 2.1 / 8 = 0.2625 from the current point.
                    if (pointA.W <= 0f && pointB.W > 0f)
                    {
                        float k = (nearPlane - pointA.W) / (pointB.W - pointA.W);
                        Vector3 linePos = Vector3.Lerp(currentPoint, siblingPoint, k);
                        pointA = Vector4.Transform(new Vector4(linePos, 1f), viewProjection);
                    }
                    else if (pointA.W > 0f && pointB.W <= 0f)
                    {
                        // This is the mirror case, in which the sibling end is behind the eye. k
                        // is still measured from currentPoint, because Lerp runs from currentPoint
                        // to siblingPoint.
                        float k = (nearPlane - pointA.W) / (pointB.W - pointA.W);
                        Vector3 linePos = Vector3.Lerp(currentPoint, siblingPoint, k);
                        pointB = Vector4.Transform(new Vector4(linePos, 1f), viewProjection);
                    }
                    float vx = pointA.X / pointA.W;
                    float vy = pointA.Y / pointA.W;
                    scrAz = pointA.Z / pointA.W;
                    float vx2 = pointB.X / pointB.W;
                    float vy2 = pointB.Y / pointB.W;
                    scrBz = pointB.Z / pointB.W;
                    scrAx = (vx + 1f) * 0.5f * screenWidth;
                    scrAy = (1f - vy) * 0.5f * screenHeight;
                    scrBx = (vx2 + 1f) * 0.5f * screenWidth;
                    scrBy = (1f - vy2) * 0.5f * screenHeight;
                    // If either end is outside the depth range or off the pixel rectangle, the
                    // segment is clipped against the graphic window and both ends are projected
                    // again. The simple projection above is kept only when both ends are already
                    // inside.
                    if (point2.Z < 0f || point2.Z > 1f || point3.Z < 0f || point3.Z > 1f || scrAx < 0f || scrAx > screenWidth || scrAy < 0f || scrAy > screenHeight || scrBx < 0f || scrBx > screenWidth || scrBy < 0f || scrBy > screenHeight)
                    {
                        Vector3 zero = Vector3.Zero;
                        Vector3 zero2 = Vector3.Zero;
                        // The clipped end points come back in the two ref vectors, which start at
                        // zero. A false result means nothing of the edge is visible.
                        if (Character.DrawLineFrom2PointsCliping(null, 0, modelDesigner.graphicWindow, currentPoint, siblingPoint, Matrix.Identity, false, false, true, ref zero, ref zero2))
                        {
                            pointA = Vector4.Transform(new Vector4(zero, 1f), viewProjection);
                            pointB = Vector4.Transform(new Vector4(zero2, 1f), viewProjection);
                            vx = pointA.X / pointA.W;
                            vy = pointA.Y / pointA.W;
                            scrAz = pointA.Z / pointA.W;
                            vx2 = pointB.X / pointB.W;
                            vy2 = pointB.Y / pointB.W;
                            scrBz = pointB.Z / pointB.W;
                            scrAx = (vx + 1f) * 0.5f * screenWidth;
                            scrAy = (1f - vy) * 0.5f * screenHeight;
                            scrBx = (vx2 + 1f) * 0.5f * screenWidth;
                            scrBy = (1f - vy2) * 0.5f * screenHeight;
                        }
                        else
                        {
                            scrAx = -1000f;
                            scrAy = -1000f;
                            scrAz = 0f;
                            scrBx = -1000f;
                            scrBy = -1000f;
                            scrBz = 0f;
                        }
                    }
                }
                scrPtCurrent = new Vector3(scrAx, scrAy, scrAz);
                scrPtSibling = new Vector3(scrBx, scrBy, scrBz);
            }
        }

        private partial class BooleanBlockUnit
        {
            public Component component;
            public Vector3 vCenter;
            public float radius;
            public ArrayList vertices;
            public ArrayList edges;
            public ArrayList polys;
            public ArrayList faces;
            public ArrayList faceEdges;
            public ArrayList faceCutPointHolders;
            public Vector3[] vertexWorldPositions;
            public VertexFaceEdgeInfo[] ar_VertexFaceEdgeInfos;
            public Component.CubicCellContainer cubicCellContainer;
            /// <summary>
            /// Splits the non-null polygons of a component into blocks for boolean operations. Each
            /// block also lists its distinct vertices and edges. A block made only of hidden
            /// polygons is dropped. With oneBlockOnly, all polygons form a single block, and an
            /// empty block is returned if there is nothing else, so the caller always gets one
            /// element. This method overwrites generalFlag on polygons, vertices and edges, and
            /// generalFlag1 on polygons.
            /// </summary>
            public static ArrayList BuildBooleanBlockUnits(Component component, bool oneBlockOnly)
            {
                ArrayList arrayList = new ArrayList();
                ArrayList arrayList2 = new ArrayList();
                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        arrayList2.Add(component.ar_Polys[i]);
                    }
                }
                foreach (Polygon poly in arrayList2)
                {
                    // generalFlag marks "not yet assigned to a block". The grouping below clears
                    // it as polygons are taken.
                    poly.generalFlag = true;
                }
                ArrayList arrayList3 = new ArrayList();
                if (oneBlockOnly)
                {
                    arrayList3.Add(arrayList2);
                }
                else
                {
                    foreach (Polygon poly2 in arrayList2)
                    {
                        // Each polygon that is still unassigned starts a new block. The block is
                        // then grown breadth-first over polygons that share a vertex through that
                        // vertex's smooth groups.
                        if (poly2.generalFlag)
                        {
                            ArrayList arrayList4 = new ArrayList();
                            arrayList3.Add(arrayList4);
                            ArrayList arrayList5 = new ArrayList();
                            ArrayList arrayList6 = new ArrayList();
                            arrayList6.Add(poly2);
                            while (arrayList6.Count > 0)
                            {
                                // Polygons are taken into the block, and marked assigned, at the
                                // start of each round, before their neighbours are collected.
                                // Because of this, a polygon never leads back to one that is
                                // already in the block.
                                foreach (Polygon item in arrayList6)
                                {
                                    arrayList4.Add(item);
                                    item.generalFlag = false;
                                }
                                // The same list object is reused for each round's neighbour lists,
                                // so it is cleared first.
                                ArrayList arrayList7 = arrayList5;
                                arrayList7.Clear();
                                foreach (Polygon poly3 in arrayList6)
                                {
                                    ArrayList arrayList8 = new ArrayList();
                                    BaseVertex[] vertexArray = BasePolygon.GetVertexArray(poly3);
                                    foreach (BaseVertex vertexA in vertexArray)
                                    {
                                        // The first pass over the vertices marks every polygon
                                        // they reach. The second pass collects each marked polygon
                                        // once and clears its mark, so a polygon shared by several
                                        // vertices is listed only once per source polygon.
                                        ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertexA);
                                        foreach (Polygon poly4 in allPolysFromSmoothGroups)
                                        {
                                            poly4.generalFlag1 = true;
                                        }
                                    }
                                    BaseVertex[] array = vertexArray;
                                    foreach (BaseVertex vertexB in array)
                                    {
                                        ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertexB);
                                        foreach (Polygon poly5 in allPolysFromSmoothGroups)
                                        {
                                            if (poly5.generalFlag1)
                                            {
                                                if (poly5.generalFlag)
                                                {
                                                    arrayList8.Add(poly5);
                                                }
                                                poly5.generalFlag1 = false;
                                            }
                                        }
                                    }
                                    arrayList7.Add(arrayList8);
                                }
                                arrayList6.Clear();
                                // Several source polygons in one round can report the same
                                // neighbour. The polygons are marked again here, so the next
                                // frontier takes each polygon only once.
                                foreach (object item2 in arrayList7)
                                {
                                    foreach (Polygon poly6 in (ArrayList)item2)
                                    {
                                        poly6.generalFlag1 = true;
                                    }
                                }
                                foreach (object item3 in arrayList7)
                                {
                                    foreach (Polygon poly7 in (ArrayList)item3)
                                    {
                                        if (poly7.generalFlag1)
                                        {
                                            arrayList6.Add(poly7);
                                            poly7.generalFlag1 = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (ArrayList arrayList9 in arrayList3)
                {
                    ArrayList arrayList10 = new ArrayList();
                    ArrayList arrayList11 = new ArrayList();
                    // isIn becomes true if any polygon in the block is visible. Only such blocks
                    // are kept.
                    bool isIn = false;
                    foreach (Polygon item4 in arrayList9)
                    {
                        if (!item4.hidden)
                        {
                            isIn = true;
                        }
                        BaseVertex[] vertexArray2 = BasePolygon.GetVertexArray(item4);
                        BaseVertex[] array2 = vertexArray2;
                        foreach (BaseVertex baseVertex in array2)
                        {
                            (((Vertex)baseVertex).generalFlag) = true;
                        }
                        BaseEdge[] edgeArray = BasePolygon.GetEdgeArray(item4);
                        BaseEdge[] array3 = edgeArray;
                        foreach (BaseEdge baseEdge in array3)
                        {
                            (((Edge)baseEdge).generalFlag) = true;
                        }
                    }
                    if ((isIn))
                    {
                        foreach (Polygon item5 in arrayList9)
                        {
                            BaseVertex[] array = BasePolygon.GetVertexArray(item5);
                            // The vertex array is cast element by element to Vertex, and the edge
                            // array below to Edge. Every vertex and edge reached here must be of
                            // those types.
                            foreach (Vertex vert in array)
                            {
                                if ((vert.generalFlag))
                                {
                                    (vert.generalFlag) = false;
                                    arrayList10.Add(vert);
                                }
                            }
                            BaseEdge[] array2 = BasePolygon.GetEdgeArray(item5);
                            foreach (Edge edge in array2)
                            {
                                if ((edge.generalFlag))
                                {
                                    (edge.generalFlag) = false;
                                    arrayList11.Add(edge);
                                }
                            }
                        }
                        arrayList.Add(new BooleanBlockUnit(component, arrayList10, arrayList11, arrayList9));
                    }
                }
                if (oneBlockOnly && arrayList.Count == 0)
                {
                    arrayList.Add(new BooleanBlockUnit(component, new ArrayList(), new ArrayList(), new ArrayList()));
                }
                return arrayList;
            }
            /// <summary>
            /// Tests two blocks by their XY extents and their YZ extents together, which covers all
            /// three axes. RectangleF.IntersectsWith uses strict comparisons, so boxes that only
            /// touch on a face do not count.
            /// </summary>
            public static bool Intersect(BooleanBlockUnit blu1, BooleanBlockUnit blu2)
            {
                RectangleF rect2D_ = new RectangleF(blu1.minX, blu1.minY, blu1.maxX - blu1.minX, blu1.maxY - blu1.minY);
                RectangleF rect2D_2 = new RectangleF(blu2.minX, blu2.minY, blu2.maxX - blu2.minX, blu2.maxY - blu2.minY);
                RectangleF rect2D_3 = new RectangleF(blu1.minY, blu1.minZ, blu1.maxY - blu1.minY, blu1.maxZ - blu1.minZ);
                RectangleF rect2D_4 = new RectangleF(blu2.minY, blu2.minZ, blu2.maxY - blu2.minY, blu2.maxZ - blu2.minZ);
                return rect2D_.IntersectsWith(rect2D_2) && rect2D_3.IntersectsWith(rect2D_4);
            }
            /// <summary>
            /// Sets vCenter and radius for both blocks from world-space bounds that are padded by
            /// each component's snap range. For example, X values from 0 to 4 with a snap range of
            /// 1 give a range of -1 to 5: a width of 6 with the centre at 2. The radius is half the
            /// padded box diagonal. If either component has no vertices, neither block is changed.
            /// </summary>
            public static void ComputeCellContainderSize(BooleanBlockUnit blu1, BooleanBlockUnit blu2)
            {
                float oIntVolume = 0f;
                float oIntVolumeRateA = 0f;
                float oIntVolumeRateB = 0f;
                // The loops index ar_VertexGeometryInfos by the length of ar_Vertexs, so that
                // array must be at least as long.
                if (blu1.component.ar_Vertexs.Length != 0 && blu2.component.ar_Vertexs.Length != 0)
                {
                    // The bounds start at +/-float.MaxValue, so the first vertex always replaces
                    // them.
                    float num = 3.40282347E+38f;
                    float num2 = -3.40282347E+38f;
                    float num3 = 3.40282347E+38f;
                    float num4 = -3.40282347E+38f;
                    float num5 = 3.40282347E+38f;
                    float num6 = -3.40282347E+38f;
                    // Positions are moved into world space by the frame's combined transform, so
                    // blocks from differently placed components can be compared.
                    Matrix combinedTransformationMatrix = blu1.component.frame.CombinedTransformationMatrix;
                    for (int i = 0; i < blu1.component.ar_Vertexs.Length; i++)
                    {
                        Vector3 v = Vector3.TransformCoordinate(blu1.component.ar_VertexGeometryInfos[i].vPos_XXX, combinedTransformationMatrix);
                        if (num > v.X)
                        {
                            num = v.X;
                        }
                        if (num2 < v.X)
                        {
                            num2 = v.X;
                        }
                        if (num3 > v.Y)
                        {
                            num3 = v.Y;
                        }
                        if (num4 < v.Y)
                        {
                            num4 = v.Y;
                        }
                        if (num5 > v.Z)
                        {
                            num5 = v.Z;
                        }
                        if (num6 < v.Z)
                        {
                            num6 = v.Z;
                        }
                    }
                    float num7 = My3DUtil.GetSnapRange(blu1.component.boundingRadius);
                    num -= num7;
                    num2 += num7;
                    num3 -= num7;
                    num4 += num7;
                    num5 -= num7;
                    num6 += num7;
                    float num8 = num2 - num;
                    float num9 = num4 - num3;
                    float num10 = num6 - num5;
                    blu1.vCenter = new Vector3(num + 0.5f * num8, num3 + 0.5f * num9, num5 + 0.5f * num10);
                    blu1.radius = 0.5f * (float)Math.Sqrt(num8 * num8 + num9 * num9 + num10 * num10);
                    float num11 = 3.40282347E+38f;
                    float num12 = -3.40282347E+38f;
                    float num13 = 3.40282347E+38f;
                    float num14 = -3.40282347E+38f;
                    float num15 = 3.40282347E+38f;
                    float num16 = -3.40282347E+38f;
                    Matrix combinedTransformationMatrix2 = blu2.component.frame.CombinedTransformationMatrix;
                    for (int j = 0; j < blu2.component.ar_Vertexs.Length; j++)
                    {
                        Vector3 v2 = Vector3.TransformCoordinate(blu2.component.ar_VertexGeometryInfos[j].vPos_XXX, combinedTransformationMatrix2);
                        if (num11 > v2.X)
                        {
                            num11 = v2.X;
                        }
                        if (num12 < v2.X)
                        {
                            num12 = v2.X;
                        }
                        if (num13 > v2.Y)
                        {
                            num13 = v2.Y;
                        }
                        if (num14 < v2.Y)
                        {
                            num14 = v2.Y;
                        }
                        if (num15 > v2.Z)
                        {
                            num15 = v2.Z;
                        }
                        if (num16 < v2.Z)
                        {
                            num16 = v2.Z;
                        }
                    }
                    float num17 = My3DUtil.GetSnapRange(blu2.component.boundingRadius);
                    num11 -= num17;
                    num12 += num17;
                    num13 -= num17;
                    num14 += num17;
                    num15 -= num17;
                    num16 += num17;
                    float num18 = num12 - num11;
                    float num19 = num14 - num13;
                    float num20 = num16 - num15;
                    blu2.vCenter = new Vector3(num11 + 0.5f * num18, num13 + 0.5f * num19, num15 + 0.5f * num20);
                    blu2.radius = 0.5f * (float)Math.Sqrt(num18 * num18 + num19 * num19 + num20 * num20);
                    // The two boxes overlap on each axis from the larger minimum to the smaller
                    // maximum. A negative extent is clamped to 0.
                    float num21 = Math.Max(num, num11);
                    float num22 = Math.Min(num2, num12);
                    float num23 = Math.Max(num3, num13);
                    float num24 = Math.Min(num4, num14);
                    float num25 = Math.Max(num5, num15);
                    float num26 = Math.Min(num6, num16);
                    oIntVolume = Math.Max(0f, num22 - num21);
                    float num27 = Math.Max(0f, num24 - num23);
                    float num28 = Math.Max(0f, num26 - num25);
                    // The overlap rates are computed only when the boxes overlap on all three
                    // axes. Each rate is the overlap diagonal divided by that block's own padded
                    // diagonal. For example, an overlap diagonal of 3 against a block diagonal of
                    // 6 gives 0.5. Because of the padding, neither block diagonal is 0 when its
                    // snap range is positive.
                    if (oIntVolume > 0f && num27 > 0f && num28 > 0f)
                    {
                        float num29 = (float)Math.Sqrt(oIntVolume * oIntVolume + num27 * num27 + num28 * num28);
                        float num30 = (float)Math.Sqrt(num8 * num8 + num9 * num9 + num10 * num10);
                        oIntVolumeRateA = num29 / num30;
                        float num31 = num29;
                        float num32 = (float)Math.Sqrt(num18 * num18 + num19 * num19 + num20 * num20);
                        oIntVolumeRateB = num31 / num32;
                    }
                }
            }
            /// <summary>
            /// Brute-force form of HasOverlapFaces, which checks every pair of faces. The two faces
            /// must have their centres within the snap range on every axis, and each corner of the
            /// face in A must lie within that range of some corner of the face in B. Faces flagged
            /// outsideCutRange on either side are skipped. Returns true on the first such pair.
            /// </summary>
            public static bool HasOverlapFaces_Old(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
            {
                float num = Util.booleanSnapRange_Max(bluA.component, bluB.component);
                bool flag = false;
                for (int i = 0; i < bluA.faces.Count; i++)
                {
                    Face face = (Face)bluA.faces[i];
                    if (!face.outsideCutRange)
                    {
                        foreach (Face face2 in bluB.faces)
                        {
                            if (!face2.outsideCutRange)
                            {
                                Vector3 vector = face2.center - face.center;
                                // The centre test is a cheap per-axis box check done before the
                                // 3x3 corner comparison. It is not a Euclidean distance.
                                if (Math.Abs(vector.X) < num && Math.Abs(vector.Y) < num && Math.Abs(vector.Z) < num)
                                {
                                    bool flag2 = true;
                                    // Each corner of the face in A needs a match, but one corner
                                    // of the face in B may match several corners of A. This test
                                    // is therefore one-sided rather than a one-to-one pairing.
                                    for (int j = 0; j < 3; j++)
                                    {
                                        bool flag3 = false;
                                        Vector3 vA5;
                                        switch (j)
                                        {
                                            case 0:
                                                vA5 = face.vPos0;
                                                break;
                                            case 1:
                                                vA5 = face.vPos1;
                                                break;
                                            default:
                                                vA5 = face.vPos2;
                                                break;
                                        }
                                        for (int k = 0; k < 3; k++)
                                        {
                                            Vector3 vB5;
                                            switch (k)
                                            {
                                                case 0:
                                                    vB5 = face2.vPos0;
                                                    break;
                                                case 1:
                                                    vB5 = face2.vPos1;
                                                    break;
                                                default:
                                                    vB5 = face2.vPos2;
                                                    break;
                                            }
                                            vector = vB5 - vA5;
                                            if (Math.Abs(vector.X) < num && Math.Abs(vector.Y) < num && Math.Abs(vector.Z) < num)
                                            {
                                                flag3 = true;
                                                break;
                                            }
                                        }
                                        if (!flag3)
                                        {
                                            flag2 = false;
                                            break;
                                        }
                                    }
                                    if (flag2)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag)
                                {
                                    break;
                                }
                            }
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                }
                return flag;
            }
            /// <summary>
            /// Same overlap rule as HasOverlapFaces_Old, but the faces in B are taken from bluB's
            /// cell grid instead of all faces. The grid must already be built with face indices in
            /// objectsSecond that point into bluB.faces.
            /// </summary>
            public static bool HasOverlapFaces(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
            {
                float num = Util.booleanSnapRange_Max(bluA.component, bluB.component);
                float num2 = Util.booleanSnapRange_Max(bluA.component, bluB.component);
                for (int i = 0; i < bluA.faces.Count; i++)
                {
                    Face face = (Face)bluA.faces[i];
                    if (!face.outsideCutRange)
                    {
                        Vector3 bxPos = face.bxPos;
                        float bxWx = face.bxWx;
                        float bxWy = face.bxWy;
                        float bxWz = face.bxWz;
                        // The face's bounding box is widened by the snap range on each side, so
                        // that faces of B whose corners lie just outside it are still found.
                        float num3 = num;
                        float num4 = bxPos.X - num3;
                        float num5 = bxPos.X + bxWx + num3;
                        int num6 = 0;
                        // A coordinate at or below the grid origin stays at cell 0, and one past
                        // the far end is clamped to segs - 1. A zero cell size gives infinity or
                        // NaN, which leaves the index at 0. For example, with the origin at 0, a
                        // cell size of 2 and 4 cells, a range from 3.1 to 9 covers cells 1 to 3.
                        if (num4 > bluB.cubicCellContainer.vOrigin.X)
                        {
                            float num7 = (num4 - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                            if (!float.IsInfinity(num7) && !float.IsNaN(num7))
                            {
                                num6 = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)num7);
                            }
                        }
                        int num8 = 0;
                        if (num5 > bluB.cubicCellContainer.vOrigin.X)
                        {
                            float num9 = (num5 - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                            if (!float.IsInfinity(num9) && !float.IsNaN(num9))
                            {
                                num8 = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)num9);
                            }
                        }
                        float num10 = bxPos.Y - num3;
                        float num11 = bxPos.Y + bxWy + num3;
                        int num12 = 0;
                        if (num10 > bluB.cubicCellContainer.vOrigin.Y)
                        {
                            float num13 = (num10 - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                            if (!float.IsInfinity(num13) && !float.IsNaN(num13))
                            {
                                num12 = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)num13);
                            }
                        }
                        int num14 = 0;
                        if (num11 > bluB.cubicCellContainer.vOrigin.Y)
                        {
                            float num15 = (num11 - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                            if (!float.IsInfinity(num15) && !float.IsNaN(num15))
                            {
                                num14 = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)num15);
                            }
                        }
                        float num16 = bxPos.Z - num3;
                        float num17 = bxPos.Z + bxWz + num3;
                        int num18 = 0;
                        if (num16 > bluB.cubicCellContainer.vOrigin.Z)
                        {
                            float num19 = (num16 - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                            if (!float.IsInfinity(num19) && !float.IsNaN(num19))
                            {
                                num18 = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)num19);
                            }
                        }
                        int num20 = 0;
                        if (num17 > bluB.cubicCellContainer.vOrigin.Z)
                        {
                            float num21 = (num17 - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                            if (!float.IsInfinity(num21) && !float.IsNaN(num21))
                            {
                                num20 = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)num21);
                            }
                        }
                        // The first pass clears generalFlag on every face of B in the covered
                        // cells. The second pass reads that flag, so the two passes must stay in
                        // this order and cover the same cells.
                        for (int j = num6; j <= num8; j++)
                        {
                            for (int k = num12; k <= num14; k++)
                            {
                                for (int l = num18; l <= num20; l++)
                                {
                                    if (bluB.cubicCellContainer.cells[j, k, l] != null)
                                    {
                                        ArrayList objectsSecond = bluB.cubicCellContainer.cells[j, k, l].objectsSecond;
                                        if (objectsSecond != null)
                                        {
                                            foreach (int index in objectsSecond)
                                            {
                                                Face face3 = (Face)bluB.faces[index];
                                                (face3.generalFlag) = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        for (int m = num6; m <= num8; m++)
                        {
                            for (int n = num12; n <= num14; n++)
                            {
                                for (int num22 = num18; num22 <= num20; num22++)
                                {
                                    if (bluB.cubicCellContainer.cells[m, n, num22] != null)
                                    {
                                        ArrayList objectsSecond2 = bluB.cubicCellContainer.cells[m, n, num22].objectsSecond;
                                        if (objectsSecond2 != null)
                                        {
                                            foreach (int index2 in objectsSecond2)
                                            {
                                                Face face4 = (Face)bluB.faces[index2];
                                                if (!face4.generalFlag)
                                                {
                                                    if (!face4.outsideCutRange)
                                                    {
                                                        Vector3 vector = face4.center - face.center;
                                                        // This uses the same per-axis centre test and
                                                        // one-sided corner test as HasOverlapFaces_Old, with
                                                        // the same snap range.
                                                        if (Math.Abs(vector.X) < num2 && Math.Abs(vector.Y) < num2 && Math.Abs(vector.Z) < num2)
                                                        {
                                                            bool flag = true;
                                                            for (int num23 = 0; num23 < 3; num23++)
                                                            {
                                                                bool flag2 = false;
                                                                Vector3 vA5;
                                                                switch (num23)
                                                                {
                                                                    case 0:
                                                                        vA5 = face.vPos0;
                                                                        break;
                                                                    case 1:
                                                                        vA5 = face.vPos1;
                                                                        break;
                                                                    default:
                                                                        vA5 = face.vPos2;
                                                                        break;
                                                                }
                                                                for (int num24 = 0; num24 < 3; num24++)
                                                                {
                                                                    Vector3 vB5;
                                                                    switch (num24)
                                                                    {
                                                                        case 0:
                                                                            vB5 = face4.vPos0;
                                                                            break;
                                                                        case 1:
                                                                            vB5 = face4.vPos1;
                                                                            break;
                                                                        default:
                                                                            vB5 = face4.vPos2;
                                                                            break;
                                                                    }
                                                                    vector = vB5 - vA5;
                                                                    if (Math.Abs(vector.X) < num2 && Math.Abs(vector.Y) < num2 && Math.Abs(vector.Z) < num2)
                                                                    {
                                                                        flag2 = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!flag2)
                                                                {
                                                                    flag = false;
                                                                    break;
                                                                }
                                                            }
                                                            if (flag)
                                                            {
                                                                return true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }
    }
}
