/*
 * Collects mesh helpers nested in Util: writing smoothed subdivision positions back into a
 * component, small record and comparer classes for vertex loops and QuadTri sorting, projecting
 * world points and edges to pixel coordinates, and splitting a component into boolean block units.
 * For booleans, BuildBooleanBlockUnits partitions polygons into connected groups.
 * ComputeCellContainderSize gives two units padded world-space centers and radii. Intersect and
 * HasOverlapFaces then test two units against each other, and HasOverlapFaces needs each unit's
 * faces, their outsideCutRange flags and the second unit's cubicCellContainer filled first.
 * Several routines use the generalFlag and generalFlag1 fields of polygons, vertices, edges and
 * faces as scratch marks and overwrite them.
 */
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
            /// Writes the final subdivision position of each vertex in [startPosition, endPosition)
            /// as its pre-smoothing position plus its smoothing offset. Unless computeAll is true,
            /// only vertices whose transform flag is set are written, and the others keep their
            /// current vPos_XXX. The three arrays are read at the same vertex index, so each must
            /// reach at least endPosition - 1. Example: a pre-smooth position (1, 2, 0) with offset
            /// (0.1, -0.2, 0) becomes (1.1, 1.8, 0).
            /// </summary>
            private void SetSubdivistionVertexPosition()
            {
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
            /// Drops the loader's references to the component and its work arrays. Afterwards the
            /// loader must be set up again before SetSubdivistionVertexPosition runs, because that
            /// method dereferences component.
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
        /// Holds a cell built around one seed vertex: index identifies the cell, vert is the seed,
        /// and arVerts lists the cell's vertices, starting with the seed itself.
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
        /// Gives an offset vector between two vertices, optionally fixed to a stored length. Both
        /// vertices are read through vert's component, so vertA and vertB must index into that
        /// component's geometry array.
        /// </summary>
        public class LoopSlideMidPoint
        {
            private Vertex vert;
            private Vertex vertA;
            private Vertex vertB;
            private ReferenceFloat refDistIn;
            /// <summary>
            /// Returns (A - B) scaled by Curve.PointStratchRate; when a distance was captured, the
            /// direction is kept and the length becomes that distance. Example: A - B = (4, 0, 0)
            /// and rate 0.5 give (2, 0, 0); with a stored distance of 3 the result is (3, 0, 0).
            /// Positions are read again on every get, so the value follows later vertex moves.
            /// </summary>
            public Vector3 Value
            {
                get
                {
                    Vector3 result = vert.component.ar_VertexGeometryInfos[vertA.vertexIndexInArray].vPos_XXX - vert.component.ar_VertexGeometryInfos[vertB.vertexIndexInArray].vPos_XXX;
                    result *= Curve.PointStratchRate;
                    Vector3 unit = My3DUtil.NormalizeVector3(result);
                    if (refDistIn != null)
                    {
                        result = refDistIn.f * unit;
                    }
                    return result;
                }
            }
            /// <summary>
            /// The distance is copied into a new ReferenceFloat, so later changes to the caller's
            /// object do not change this midpoint's length. A null distance leaves the raw scaled
            /// difference in use.
            /// </summary>
            public LoopSlideMidPoint(Vertex vert, Vertex vertA, Vertex vertB, ReferenceFloat refDistIn)
            {
                this.vert = vert;
                this.vertA = vertA;
                this.vertB = vertB;
                if (refDistIn != null)
                {
                    this.refDistIn = new ReferenceFloat(refDistIn.f);
                }
            }
        }

        /// <summary>
        /// Data record for one vertex in VertexLoopRelex processing. Only vert is set here; every
        /// other field, including the processed and blocked flags, keeps its default until the
        /// caller fills it.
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
        /// Data record pairing two units (uA, uB) around one vertex. It has no constructor, so all
        /// fields start at their defaults.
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
        /// Record of a vertex, its index, two direction vectors and a distance; dist is the only
        /// key QuadTriConvexInfoSortClass sorts on.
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
        /// Orders QuadTriConvexInfo items by ascending dist for ArrayList.Sort. Equal distances
        /// compare as 0, and a NaN distance also yields 0 because both comparisons are false, so
        /// such an item is treated as equal to everything.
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

        /// <summary>
        /// Record of a vertex with two angles and a distance; QuadTriInfoSortClass sorts on angle
        /// alone.
        /// </summary>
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
        /// Orders QuadTriInfo items by descending angle, so after ArrayList.Sort the largest angle
        /// comes first. angleSide and dist do not affect the order.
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

        /// <summary>
        /// Static helpers that map world-space points to pixel coordinates through a
        /// view-projection matrix, using (-1000, -1000, 0) as the marker for a point that cannot be
        /// shown.
        /// </summary>
        public class ScreenSpaceTransformer
        {
            /// <summary>
            /// Transforms worldPos to clip space and divides by W to get normalized device
            /// coordinates. It then maps x from [-1, 1] to [0, screenWidth] and y from [1, -1] to
            /// [0, screenHeight], so pixel y grows downward, and returns the divided z as depth.
            /// Example: on an 800 by 600 screen, NDC (0, 0) gives (400, 300) and NDC (-1, 1) gives
            /// (0, 0). A point with W &lt;= 0 lies at or behind the eye, and its divided values
            /// mean nothing, so the marker is returned; hidden vertices also get the marker.
            /// </summary>
            public static Vector3 WorldToPixelSpace(Vertex vert, Vector3 worldPos, Matrix viewProjection, float screenWidth, float screenHeight)
            {
                Vector4 clipPos = Vector4.Transform(new Vector4(worldPos, 1f), viewProjection);
                float vx = clipPos.X / clipPos.W;
                float vy = clipPos.Y / clipPos.W;
                float z = clipPos.Z / clipPos.W;
                float sx = (vx + 1f) * 0.5f * screenWidth;
                float sy = (1f - vy) * 0.5f * screenHeight;
                if (clipPos.W <= 0f || BaseVertex.IsHidden(vert))
                {
                    sx = -1000f;
                    sy = -1000f;
                    z = 0f;
                }
                return new Vector3(sx, sy, z);
            }
            /// <summary>
            /// Projects an edge's two world endpoints to pixel coordinates and clips the segment.
            /// Both outputs start as the (-1000, -1000, 0) marker and stay so when the edge is
            /// hidden, when both divided depths are below 0, or when both are above 1. Otherwise
            /// the ends are projected, and a segment whose W crosses into non-positive values is
            /// cut at W = nearPlane. Any end still outside depth [0, 1] or outside the screen
            /// rectangle sends the segment to a second clip through
            /// Character.DrawLineFrom2PointsCliping.
            /// </summary>
            public static void ProjectAndClampLinePoint(ModelDesigner modelDesigner, Edge edge, Vector3 currentPoint, Vector3 siblingPoint, Matrix viewProjection, float screenWidth, float screenHeight, float nearPlane, float farPlane, out Vector3 scrPtCurrent, out Vector3 scrPtSibling)
            {
                // pointA and pointB keep W, which the near-plane cut needs. point2 and point3 are
                // the same points after the divide by W and are used only in the depth tests.
                Vector4 pointA = Vector4.Transform(new Vector4(currentPoint, 1f), viewProjection);
                Vector4 pointB = Vector4.Transform(new Vector4(siblingPoint, 1f), viewProjection);
                Vector3 point2 = Vector3.TransformCoordinate(currentPoint, viewProjection);
                Vector3 point3 = Vector3.TransformCoordinate(siblingPoint, viewProjection);
                float scrAx = -1000f;
                float scrAy = -1000f;
                float scrAz = 0f;
                float scrBx = -1000f;
                float scrBy = -1000f;
                float scrBz = 0f;
                if (!BaseEdge.IsHidden(edge) && (point2.Z >= 0f || point3.Z >= 0f) && (point2.Z <= 1f || point3.Z <= 1f))
                {
                    scrAx = 0f;
                    scrAy = 0f;
                    scrBx = 0f;
                    scrBy = 0f;
                    // When exactly one end has W <= 0, the segment is cut where W equals
                    // nearPlane. W is an affine function of the world point, so k = (nearPlane -
                    // Wa) / (Wb - Wa) along current-to-sibling lands at W = nearPlane. Example: Wa
                    // = -2, Wb = 6 and nearPlane 1 give k = 3/8. The end with non-positive W is
                    // replaced by the re-projected cut point; the other end is kept.
                    if (pointA.W <= 0f && pointB.W > 0f)
                    {
                        float k = (nearPlane - pointA.W) / (pointB.W - pointA.W);
                        Vector3 linePos = Vector3.Lerp(currentPoint, siblingPoint, k);
                        pointA = Vector4.Transform(new Vector4(linePos, 1f), viewProjection);
                    }
                    else if (pointA.W > 0f && pointB.W <= 0f)
                    {
                        float k = (nearPlane - pointA.W) / (pointB.W - pointA.W);
                        Vector3 linePos = Vector3.Lerp(currentPoint, siblingPoint, k);
                        pointB = Vector4.Transform(new Vector4(linePos, 1f), viewProjection);
                    }
                    // The divide by W gives NDC; the z values become the returned depths, and x
                    // and y are mapped to pixels exactly as in WorldToPixelSpace.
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
                    // One end outside depth [0, 1] or outside the pixel rectangle makes the whole
                    // segment be clipped again from the original world endpoints, not from the
                    // near-plane cut ones.
                    if (point2.Z < 0f || point2.Z > 1f || point3.Z < 0f || point3.Z > 1f || scrAx < 0f || scrAx > screenWidth || scrAy < 0f || scrAy > screenHeight || scrBx < 0f || scrBx > screenWidth || scrBy < 0f || scrBy > screenHeight)
                    {
                        Vector3 zero = Vector3.Zero;
                        Vector3 zero2 = Vector3.Zero;
                        // The call gets the world endpoints, the designer's graphic window and an
                        // identity matrix. When it returns true, zero and zero2 are taken as the
                        // clipped world endpoints and projected the same way; when it returns
                        // false, both outputs go back to the marker.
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
            /// <summary>
            /// Center and half-diagonal of the padded world-space box that
            /// ComputeCellContainderSize sets.
            /// </summary>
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
            /// <summary>
            /// Spatial grid over this unit's faces. When the unit is the second argument of
            /// HasOverlapFaces, its cells' objectsSecond lists are read as indices into faces.
            /// </summary>
            public Component.CubicCellContainer cubicCellContainer;
            /// <summary>
            /// Splits a component's polygons into boolean block units. With oneBlockOnly, all
            /// non-null polygons form one group. Otherwise polygons are grouped by flood fill, two
            /// polygons being linked when one is returned by GetAllPolysFromSmoothGroups for a
            /// vertex of the other. A group whose polygons are all hidden produces no unit. With
            /// oneBlockOnly the result is never empty, because an empty unit is added when none was
            /// built.
            /// </summary>
            public static ArrayList BuildBooleanBlockUnits(Component component, bool oneBlockOnly)
            {
                ArrayList blockUnits = new ArrayList();
                ArrayList polys = new ArrayList();
                // Null slots in ar_Polys are skipped, so an array with gaps is accepted.
                for (int i = 0; i < component.ar_Polys.Length; i++)
                {
                    if (component.ar_Polys[i] != null)
                    {
                        polys.Add(component.ar_Polys[i]);
                    }
                }
                // Here generalFlag true means the polygon is not yet in a group; the flood fill
                // clears it as polygons are taken.
                foreach (Polygon poly in polys)
                {
                    poly.generalFlag = true;
                }
                ArrayList polyGroups = new ArrayList();
                if (oneBlockOnly)
                {
                    polyGroups.Add(polys);
                }
                else
                {
                    // Each polygon still flagged starts a new group, which grows breadth first.
                    // roundPolys is the current frontier: all of its polygons join the group and
                    // lose generalFlag before their neighbours are gathered.
                    foreach (Polygon poly2 in polys)
                    {
                        if (poly2.generalFlag)
                        {
                            ArrayList group = new ArrayList();
                            polyGroups.Add(group);
                            ArrayList neighbourLists = new ArrayList();
                            ArrayList roundPolys = new ArrayList();
                            roundPolys.Add(poly2);
                            while (roundPolys.Count > 0)
                            {
                                foreach (Polygon item in roundPolys)
                                {
                                    group.Add(item);
                                    item.generalFlag = false;
                                }
                                neighbourLists.Clear();
                                foreach (Polygon poly3 in roundPolys)
                                {
                                    // Neighbours are gathered in two passes with generalFlag1 as a
                                    // mark. The first pass marks every polygon reached through
                                    // this polygon's vertices; the second takes each marked one
                                    // once, keeps it only if still ungrouped, and clears the mark.
                                    // Example: a quad whose four vertices all reach the same
                                    // adjacent polygon lists it once, not four times. The marks
                                    // end cleared as long as GetAllPolysFromSmoothGroups returns
                                    // the same polygons in both passes.
                                    ArrayList neighbours = new ArrayList();
                                    BaseVertex[] vertexArray = BasePolygon.GetVertexArray(poly3);
                                    foreach (BaseVertex vertexA in vertexArray)
                                    {
                                        ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertexA);
                                        foreach (Polygon poly4 in allPolysFromSmoothGroups)
                                        {
                                            poly4.generalFlag1 = true;
                                        }
                                    }
                                    foreach (BaseVertex vertexB in vertexArray)
                                    {
                                        ArrayList allPolysFromSmoothGroups = BaseVertex.GetAllPolysFromSmoothGroups(vertexB);
                                        foreach (Polygon poly5 in allPolysFromSmoothGroups)
                                        {
                                            if (poly5.generalFlag1)
                                            {
                                                if (poly5.generalFlag)
                                                {
                                                    neighbours.Add(poly5);
                                                }
                                                poly5.generalFlag1 = false;
                                            }
                                        }
                                    }
                                    neighbourLists.Add(neighbours);
                                }
                                // The per-polygon neighbour lists can share polygons, so the same
                                // mark-then-take step over all lists builds the next frontier with
                                // each polygon once. An empty frontier ends the group.
                                roundPolys.Clear();
                                foreach (object item2 in neighbourLists)
                                {
                                    foreach (Polygon poly6 in (ArrayList)item2)
                                    {
                                        poly6.generalFlag1 = true;
                                    }
                                }
                                foreach (object item3 in neighbourLists)
                                {
                                    foreach (Polygon poly7 in (ArrayList)item3)
                                    {
                                        if (poly7.generalFlag1)
                                        {
                                            roundPolys.Add(poly7);
                                            poly7.generalFlag1 = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // For each group, vertices and edges are first all marked, then gathered on first
                // sight with the mark cleared. A vertex or edge shared by several polygons of the
                // group thus appears once in the block's lists.
                foreach (ArrayList groupPolys in polyGroups)
                {
                    ArrayList blockVertices = new ArrayList();
                    ArrayList blockEdges = new ArrayList();
                    // isIn becomes true when at least one polygon of the group is not hidden; only
                    // such groups become units.
                    bool isIn = false;
                    foreach (Polygon item4 in groupPolys)
                    {
                        if (!item4.hidden)
                        {
                            isIn = true;
                        }
                        BaseVertex[] vertexArray2 = BasePolygon.GetVertexArray(item4);
                        foreach (BaseVertex baseVertex in vertexArray2)
                        {
                            (((Vertex)baseVertex).generalFlag) = true;
                        }
                        BaseEdge[] edgeArray = BasePolygon.GetEdgeArray(item4);
                        foreach (BaseEdge baseEdge in edgeArray)
                        {
                            (((Edge)baseEdge).generalFlag) = true;
                        }
                    }
                    if ((isIn))
                    {
                        foreach (Polygon item5 in groupPolys)
                        {
                            BaseVertex[] polyVertices = BasePolygon.GetVertexArray(item5);
                            foreach (Vertex vert in polyVertices)
                            {
                                if ((vert.generalFlag))
                                {
                                    (vert.generalFlag) = false;
                                    blockVertices.Add(vert);
                                }
                            }
                            BaseEdge[] polyEdges = BasePolygon.GetEdgeArray(item5);
                            foreach (Edge edge in polyEdges)
                            {
                                if ((edge.generalFlag))
                                {
                                    (edge.generalFlag) = false;
                                    blockEdges.Add(edge);
                                }
                            }
                        }
                        blockUnits.Add(new BooleanBlockUnit(component, blockVertices, blockEdges, groupPolys));
                    }
                }
                // In single-block mode callers get a unit even when every polygon is hidden or the
                // component has none.
                if (oneBlockOnly && blockUnits.Count == 0)
                {
                    blockUnits.Add(new BooleanBlockUnit(component, new ArrayList(), new ArrayList(), new ArrayList()));
                }
                return blockUnits;
            }
            /// <summary>
            /// Tests the two units' stored boxes (minX through maxZ) by comparing their XY
            /// rectangles and their YZ rectangles. Together these cover all three axes, so the
            /// result matches a 3D box test. RectangleF.IntersectsWith uses strict comparisons, so
            /// boxes that only touch count as apart. Example: X ranges [0, 1] and [1, 2] do not
            /// intersect.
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
            /// For each unit, finds the world-space box of its whole component's vertices through
            /// frame.CombinedTransformationMatrix. It pads the box on every side by
            /// My3DUtil.GetSnapRange of the component's boundingRadius, then stores the box center
            /// in vCenter and half its diagonal in radius. Example: a box from (0, 0, 0) to (2, 2,
            /// 1) with no padding gives vCenter (1, 1, 0.5) and radius 1.5. If either component has
            /// no vertices, neither unit is changed.
            /// </summary>
            public static void ComputeCellContainderSize(BooleanBlockUnit blu1, BooleanBlockUnit blu2)
            {
                float oIntVolume = 0f;
                float oIntVolumeRateA = 0f;
                float oIntVolumeRateB = 0f;
                if (blu1.component.ar_Vertexs.Length != 0 && blu2.component.ar_Vertexs.Length != 0)
                {
                    // Starting at plus or minus float.MaxValue lets the first vertex set every
                    // bound.
                    float minXA = float.MaxValue;
                    float maxXA = -float.MaxValue;
                    float minYA = float.MaxValue;
                    float maxYA = -float.MaxValue;
                    float minZA = float.MaxValue;
                    float maxZA = -float.MaxValue;
                    Matrix combinedTransformationMatrix = blu1.component.frame.CombinedTransformationMatrix;
                    // ar_Vertexs.Length bounds the loop, so ar_VertexGeometryInfos must have at
                    // least that many entries.
                    for (int i = 0; i < blu1.component.ar_Vertexs.Length; i++)
                    {
                        Vector3 v = Vector3.TransformCoordinate(blu1.component.ar_VertexGeometryInfos[i].vPos_XXX, combinedTransformationMatrix);
                        if (minXA > v.X)
                        {
                            minXA = v.X;
                        }
                        if (maxXA < v.X)
                        {
                            maxXA = v.X;
                        }
                        if (minYA > v.Y)
                        {
                            minYA = v.Y;
                        }
                        if (maxYA < v.Y)
                        {
                            maxYA = v.Y;
                        }
                        if (minZA > v.Z)
                        {
                            minZA = v.Z;
                        }
                        if (maxZA < v.Z)
                        {
                            maxZA = v.Z;
                        }
                    }
                    float snapA = My3DUtil.GetSnapRange(blu1.component.boundingRadius);
                    minXA -= snapA;
                    maxXA += snapA;
                    minYA -= snapA;
                    maxYA += snapA;
                    minZA -= snapA;
                    maxZA += snapA;
                    float sizeXA = maxXA - minXA;
                    float sizeYA = maxYA - minYA;
                    float sizeZA = maxZA - minZA;
                    blu1.vCenter = new Vector3(minXA + 0.5f * sizeXA, minYA + 0.5f * sizeYA, minZA + 0.5f * sizeZA);
                    blu1.radius = 0.5f * (float)Math.Sqrt(sizeXA * sizeXA + sizeYA * sizeYA + sizeZA * sizeZA);
                    float minXB = float.MaxValue;
                    float maxXB = -float.MaxValue;
                    float minYB = float.MaxValue;
                    float maxYB = -float.MaxValue;
                    float minZB = float.MaxValue;
                    float maxZB = -float.MaxValue;
                    Matrix combinedTransformationMatrix2 = blu2.component.frame.CombinedTransformationMatrix;
                    for (int j = 0; j < blu2.component.ar_Vertexs.Length; j++)
                    {
                        Vector3 v2 = Vector3.TransformCoordinate(blu2.component.ar_VertexGeometryInfos[j].vPos_XXX, combinedTransformationMatrix2);
                        if (minXB > v2.X)
                        {
                            minXB = v2.X;
                        }
                        if (maxXB < v2.X)
                        {
                            maxXB = v2.X;
                        }
                        if (minYB > v2.Y)
                        {
                            minYB = v2.Y;
                        }
                        if (maxYB < v2.Y)
                        {
                            maxYB = v2.Y;
                        }
                        if (minZB > v2.Z)
                        {
                            minZB = v2.Z;
                        }
                        if (maxZB < v2.Z)
                        {
                            maxZB = v2.Z;
                        }
                    }
                    float snapB = My3DUtil.GetSnapRange(blu2.component.boundingRadius);
                    minXB -= snapB;
                    maxXB += snapB;
                    minYB -= snapB;
                    maxYB += snapB;
                    minZB -= snapB;
                    maxZB += snapB;
                    float sizeXB = maxXB - minXB;
                    float sizeYB = maxYB - minYB;
                    float sizeZB = maxZB - minZB;
                    blu2.vCenter = new Vector3(minXB + 0.5f * sizeXB, minYB + 0.5f * sizeYB, minZB + 0.5f * sizeZB);
                    blu2.radius = 0.5f * (float)Math.Sqrt(sizeXB * sizeXB + sizeYB * sizeYB + sizeZB * sizeZB);
                    // Overlap of the two padded boxes on each axis, clamped at zero when they are
                    // apart on that axis; oIntVolume holds the X extent.
                    float overlapMinX = Math.Max(minXA, minXB);
                    float overlapMaxX = Math.Min(maxXA, maxXB);
                    float overlapMinY = Math.Max(minYA, minYB);
                    float overlapMaxY = Math.Min(maxYA, maxYB);
                    float overlapMinZ = Math.Max(minZA, minZB);
                    float overlapMaxZ = Math.Min(maxZA, maxZB);
                    oIntVolume = Math.Max(0f, overlapMaxX - overlapMinX);
                    float overlapY = Math.Max(0f, overlapMaxY - overlapMinY);
                    float overlapZ = Math.Max(0f, overlapMaxZ - overlapMinZ);
                    // The ratios are computed only when the boxes overlap on all three axes: the
                    // overlap box's diagonal divided by each box's own diagonal. Example: an
                    // overlap of 1 by 2 by 2 (diagonal 3) against a box with diagonal 6 gives 0.5.
                    if (oIntVolume > 0f && overlapY > 0f && overlapZ > 0f)
                    {
                        float overlapDiagonal = (float)Math.Sqrt(oIntVolume * oIntVolume + overlapY * overlapY + overlapZ * overlapZ);
                        float diagonalA = (float)Math.Sqrt(sizeXA * sizeXA + sizeYA * sizeYA + sizeZA * sizeZA);
                        oIntVolumeRateA = overlapDiagonal / diagonalA;
                        float diagonalB = (float)Math.Sqrt(sizeXB * sizeXB + sizeYB * sizeYB + sizeZB * sizeZB);
                        oIntVolumeRateB = overlapDiagonal / diagonalB;
                    }
                }
            }
            /// <summary>
            /// Compares every face of bluA with every face of bluB, skipping faces flagged
            /// outsideCutRange, and returns true at the first matching pair. A pair matches when
            /// their centers differ by less than the snap range on each axis and each of A's three
            /// corners has some corner of B within the snap range on each axis. This is an
            /// axis-aligned box check, not a Euclidean distance. It is one-way: B's corners are not
            /// checked against A's, and several A corners may match the same B corner.
            /// </summary>
            public static bool HasOverlapFaces_Old(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
            {
                float snapRange = Util.booleanSnapRange_Max(bluA.component, bluB.component);
                bool found = false;
                for (int i = 0; i < bluA.faces.Count; i++)
                {
                    Face face = (Face)bluA.faces[i];
                    if (!face.outsideCutRange)
                    {
                        foreach (Face face2 in bluB.faces)
                        {
                            if (!face2.outsideCutRange)
                            {
                                Vector3 offset = face2.center - face.center;
                                if (Math.Abs(offset.X) < snapRange && Math.Abs(offset.Y) < snapRange && Math.Abs(offset.Z) < snapRange)
                                {
                                    bool allCornersNear = true;
                                    // The switch maps j to vPos0, vPos1 or vPos2 so the corners
                                    // can be looped over.
                                    for (int j = 0; j < 3; j++)
                                    {
                                        bool cornerNear = false;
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
                                            offset = vB5 - vA5;
                                            if (Math.Abs(offset.X) < snapRange && Math.Abs(offset.Y) < snapRange && Math.Abs(offset.Z) < snapRange)
                                            {
                                                cornerNear = true;
                                                break;
                                            }
                                        }
                                        if (!cornerNear)
                                        {
                                            allCornersNear = false;
                                            break;
                                        }
                                    }
                                    if (allCornersNear)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                // found carries the result out of the nested loops through these
                                // breaks.
                                if (found)
                                {
                                    break;
                                }
                            }
                        }
                        if (found)
                        {
                            break;
                        }
                    }
                }
                return found;
            }
            /// <summary>
            /// Uses the same matching rule as HasOverlapFaces_Old, but each face of bluA is
            /// compared only with bluB faces listed in the grid cells that its padded bounding box
            /// covers. bluB.cubicCellContainer must therefore already be built over bluB.faces.
            /// Returns true on the first pair whose centers, and all three A corners, lie within
            /// the snap range of B on every axis.
            /// </summary>
            public static bool HasOverlapFaces(BooleanBlockUnit bluA, BooleanBlockUnit bluB)
            {
                float snapRange = Util.booleanSnapRange_Max(bluA.component, bluB.component);
                float snapRange2 = Util.booleanSnapRange_Max(bluA.component, bluB.component);
                for (int i = 0; i < bluA.faces.Count; i++)
                {
                    Face face = (Face)bluA.faces[i];
                    if (!face.outsideCutRange)
                    {
                        // The face's box runs from bxPos to bxPos plus (bxWx, bxWy, bxWz); growing
                        // it by snapRange keeps faces just across a cell border in the search.
                        Vector3 bxPos = face.bxPos;
                        float bxWx = face.bxWx;
                        float bxWy = face.bxWy;
                        float bxWz = face.bxWz;
                        float minX = bxPos.X - snapRange;
                        float maxX = bxPos.X + bxWx + snapRange;
                        // Each bound becomes a cell index by (coordinate - vOrigin) / inc,
                        // truncated and capped at segs - 1. Coordinates at or below the origin
                        // stay at cell 0, and an infinite or NaN quotient, such as one from a zero
                        // inc, also leaves 0. Example: with origin 0, incX 2 and segsX 4, minX 5.3
                        // gives cell 2, and maxX 9 gives 4, capped to 3.
                        int firstCellX = 0;
                        if (minX > bluB.cubicCellContainer.vOrigin.X)
                        {
                            float cellX = (minX - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                            if (!float.IsInfinity(cellX) && !float.IsNaN(cellX))
                            {
                                firstCellX = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)cellX);
                            }
                        }
                        int lastCellX = 0;
                        if (maxX > bluB.cubicCellContainer.vOrigin.X)
                        {
                            float cellXEnd = (maxX - bluB.cubicCellContainer.vOrigin.X) / bluB.cubicCellContainer.incX;
                            if (!float.IsInfinity(cellXEnd) && !float.IsNaN(cellXEnd))
                            {
                                lastCellX = Math.Min(bluB.cubicCellContainer.segsX - 1, (int)cellXEnd);
                            }
                        }
                        float minY = bxPos.Y - snapRange;
                        float maxY = bxPos.Y + bxWy + snapRange;
                        int firstCellY = 0;
                        if (minY > bluB.cubicCellContainer.vOrigin.Y)
                        {
                            float cellY = (minY - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                            if (!float.IsInfinity(cellY) && !float.IsNaN(cellY))
                            {
                                firstCellY = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)cellY);
                            }
                        }
                        int lastCellY = 0;
                        if (maxY > bluB.cubicCellContainer.vOrigin.Y)
                        {
                            float cellYEnd = (maxY - bluB.cubicCellContainer.vOrigin.Y) / bluB.cubicCellContainer.incY;
                            if (!float.IsInfinity(cellYEnd) && !float.IsNaN(cellYEnd))
                            {
                                lastCellY = Math.Min(bluB.cubicCellContainer.segsY - 1, (int)cellYEnd);
                            }
                        }
                        float minZ = bxPos.Z - snapRange;
                        float maxZ = bxPos.Z + bxWz + snapRange;
                        int firstCellZ = 0;
                        if (minZ > bluB.cubicCellContainer.vOrigin.Z)
                        {
                            float cellZ = (minZ - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                            if (!float.IsInfinity(cellZ) && !float.IsNaN(cellZ))
                            {
                                firstCellZ = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)cellZ);
                            }
                        }
                        int lastCellZ = 0;
                        if (maxZ > bluB.cubicCellContainer.vOrigin.Z)
                        {
                            float cellZEnd = (maxZ - bluB.cubicCellContainer.vOrigin.Z) / bluB.cubicCellContainer.incZ;
                            if (!float.IsInfinity(cellZEnd) && !float.IsNaN(cellZEnd))
                            {
                                lastCellZ = Math.Min(bluB.cubicCellContainer.segsZ - 1, (int)cellZEnd);
                            }
                        }
                        // The first pass clears generalFlag on every bluB face listed in the
                        // covered cells, so the !generalFlag test in the second pass admits each
                        // of them; a face listed in several cells is tested once per cell.
                        for (int j = firstCellX; j <= lastCellX; j++)
                        {
                            for (int k = firstCellY; k <= lastCellY; k++)
                            {
                                for (int l = firstCellZ; l <= lastCellZ; l++)
                                {
                                    // Cells and their objectsSecond lists can be null and are
                                    // skipped.
                                    if (bluB.cubicCellContainer.cells[j, k, l] != null)
                                    {
                                        ArrayList objectsSecond = bluB.cubicCellContainer.cells[j, k, l].objectsSecond;
                                        if (objectsSecond != null)
                                        {
                                            // objectsSecond holds int indices into bluB.faces.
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
                        for (int m = firstCellX; m <= lastCellX; m++)
                        {
                            for (int n = firstCellY; n <= lastCellY; n++)
                            {
                                for (int cellIndexZ = firstCellZ; cellIndexZ <= lastCellZ; cellIndexZ++)
                                {
                                    if (bluB.cubicCellContainer.cells[m, n, cellIndexZ] != null)
                                    {
                                        ArrayList objectsSecond2 = bluB.cubicCellContainer.cells[m, n, cellIndexZ].objectsSecond;
                                        if (objectsSecond2 != null)
                                        {
                                            foreach (int index2 in objectsSecond2)
                                            {
                                                Face face4 = (Face)bluB.faces[index2];
                                                if (!face4.generalFlag)
                                                {
                                                    if (!face4.outsideCutRange)
                                                    {
                                                        // The center check comes first; only faces whose
                                                        // centers lie within snapRange2 on every axis go on
                                                        // to the corner test.
                                                        Vector3 offset = face4.center - face.center;
                                                        if (Math.Abs(offset.X) < snapRange2 && Math.Abs(offset.Y) < snapRange2 && Math.Abs(offset.Z) < snapRange2)
                                                        {
                                                            bool allCornersNear = true;
                                                            for (int cornerA = 0; cornerA < 3; cornerA++)
                                                            {
                                                                bool cornerNear = false;
                                                                Vector3 vA5;
                                                                switch (cornerA)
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
                                                                for (int cornerB = 0; cornerB < 3; cornerB++)
                                                                {
                                                                    Vector3 vB5;
                                                                    switch (cornerB)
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
                                                                    offset = vB5 - vA5;
                                                                    if (Math.Abs(offset.X) < snapRange2 && Math.Abs(offset.Y) < snapRange2 && Math.Abs(offset.Z) < snapRange2)
                                                                    {
                                                                        cornerNear = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!cornerNear)
                                                                {
                                                                    allCornersNear = false;
                                                                    break;
                                                                }
                                                            }
                                                            // The first matching pair ends the whole search, and
                                                            // generalFlag stays cleared on the bluB faces of the
                                                            // cells already covered.
                                                            if (allCornersNear)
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
                // Reached when no face of bluA matched, including when bluA has no faces or all of
                // them are outsideCutRange.
                return false;
            }
        }
    }
}
