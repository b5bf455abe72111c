/*
 * Intersects a component's polygon mesh with a plane and returns the intersection as polylines of
 * 3D positions, each with a closed flag and its route object. It skips planes that miss the cell
 * grid and flags polygons, vertices and edges in cells near the plane. It then puts cut points on
 * vertices within a snap range and on edges whose ends lie on opposite sides. Cut points on each
 * surviving polygon are linked to one another, and that graph is walked from branch points and
 * along plain chains to build routes. Each pass reads what the one before wrote, so order matters.
 */
using System;
using System.IO;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Threading; 
using Microsoft.Win32;
using System.Management;
using System.Reflection.Emit; 
using SlimDX;

#pragma warning disable 1591 // XML comments

namespace LanlaNor.AnimationDesign
{
    using CutPoint_New = ModelDesigner.CutPoint_New;
    using CutJoint_New = ModelDesigner.CutJoint_New;
    using CutRoute_New = ModelDesigner.CutRoute_New;
    using PolygonCutPointInfo = ModelDesigner.PolygonCutPointInfo;

    public partial class Util
    {


        /// <summary>
        /// Fills arPoints with one ArrayList of Vector3 positions per route, arCloseFlags with a
        /// boxed bool per route and cutRoutesOut with the matching CutRoute_New, all three at the
        /// same index. The scratch arrays are passed by value. When one is null or sized wrong, it
        /// is replaced by a local array and the caller never sees what is written into it. Arrays
        /// of the right length are cleared and reused in place. scrPtA and scrPtB only matter when
        /// limitToScrLine is true.
        /// </summary>
        public static void BuildCutRouteInfoFromSlice_New(Component component, bool isForPolygonMultiCutPtsSorting, Vector3 planePt, Vector3 planeNormal, Vector2 scrPtA, Vector2 scrPtB, bool limitToScrLine,
            bool[] ar_VertexCutFlages, bool[] ar_EdgeCutFlages, bool[] ar_PolyCutFlages, float[] ar_VertPositions,
            CutPoint_New[] ar_Vert_CutPts, CutPoint_New[] ar_Edge_CutPts, PolygonCutPointInfo[] ar_PolyCutPointInfos,   
             out ArrayList arPoints, out ArrayList arCloseFlags, out ArrayList cutRoutesOut)
        {
            // Created first so that every early return below still hands the caller a non-null,
            // empty list.
            cutRoutesOut = new ArrayList();


            // Picks the screen-space vertex arrays for the presentation target selected in the
            // graphic window. Indexes 1 to 3 choose the matching set, and any other value,
            // including 0, falls back to set 0. The X, Y and Z arrays are chosen by the same
            // index, so a vertex's screen point and depth come from one projection. They are read
            // only by the screen-line test in the polygon pass.
            int selectedPresentTargetIndex = component.modelDesigner.graphicWindow.SelectedPresentTargetIndex;
            float[] ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX0;
            if (selectedPresentTargetIndex == 1)
                ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX1;
            else if (selectedPresentTargetIndex == 2)
                ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX2;
            else if (selectedPresentTargetIndex == 3)
                ar_VertexScrPresentInfosScrX = component.ar_VertexScrPresentInfosScrX3;

            float[] ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY0;
            if (selectedPresentTargetIndex == 1)
                ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY1;
            else if (selectedPresentTargetIndex == 2)
                ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY2;
            else if (selectedPresentTargetIndex == 3)
                ar_VertexScrPresentInfosScrY = component.ar_VertexScrPresentInfosScrY3;

            float[] ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ0;
            if (selectedPresentTargetIndex == 1)
                ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ1;
            else if (selectedPresentTargetIndex == 2)
                ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ2;
            else if (selectedPresentTargetIndex == 3)
                ar_VertexScrPresentInfosScrZ = component.ar_VertexScrPresentInfosScrZ3;


            // Both outputs exist before the first early return. A component with no polygons, or a
            // plane missing its cell grid, therefore yields three empty lists rather than nulls.
            arPoints = new ArrayList();
            arCloseFlags = new ArrayList();

            if (component.ar_Polys.Length == 0)
                return;

            // When the call is not for multi cut point sorting, the plane arrives in world space.
            // It is moved into the component's local space with the inverse of its frame's
            // combined transform, so it can be compared with the local vertex positions used
            // below. In sorting mode the plane is taken as given.
            if (!isForPolygonMultiCutPtsSorting)
            {
                planePt = Vector3.TransformCoordinate(planePt, Matrix.Invert(component.frame.CombinedTransformationMatrix));
                planeNormal = Vector3.TransformNormal(planeNormal, Matrix.Invert(component.frame.CombinedTransformationMatrix));
            }


            Matrix m = My3DUtil.BuildMatrixFromXAxis(planeNormal);
            // Unit plane normal. Every distance test below is Vector3.Dot(p - planePt, vX), the
            // signed distance of p from the plane: positive on the side the normal points to,
            // negative on the other, near zero on the plane. For example, with the plane through
            // the origin and normal (0, 2, 0), vX is (0, 1, 0) and a vertex at (5, -3, 1) lies at
            // distance -3.
            Vector3 vX = My3DUtil.NormalizeVector3(planeNormal);
            m.M41 = planePt.X;
            m.M42 = planePt.Y;
            m.M43 = planePt.Z;
            m = Matrix.Invert(m);



            // Quick rejection against the whole cell grid. The box centre is min plus half the
            // width on each axis. 0.55 times the box diagonal is a radius a little over half the
            // diagonal, so every corner lies inside it. With widths 2, 2 and 1 the diagonal is 3
            // and the radius 1.65. A plane 2 units from the centre cannot touch the mesh, so the
            // method returns with empty outputs before the polygons' cut marks are reset.
            if (component.polygonCubicCellContainer2 != null && component.polygonCubicCellContainer2.polyCells != null)
            {
                Vector3 vPolyCellContainerCenter = new Vector3(component.polygonCubicCellContainer2.minX + .5f * component.polygonCubicCellContainer2.widthX,
                    component.polygonCubicCellContainer2.minY + .5f * component.polygonCubicCellContainer2.widthY,
                    component.polygonCubicCellContainer2.minZ + .5f * component.polygonCubicCellContainer2.widthZ);

                float maxLengthPolyCellContainer = 0.55f * (float)Math.Sqrt(component.polygonCubicCellContainer2.widthX * component.polygonCubicCellContainer2.widthX + component.polygonCubicCellContainer2.widthY * component.polygonCubicCellContainer2.widthY + component.polygonCubicCellContainer2.widthZ * component.polygonCubicCellContainer2.widthZ);

                if (Math.Abs(Vector3.Dot(vPolyCellContainerCenter - planePt, vX)) > maxLengthPolyCellContainer)
                {
                    return;
                }
            }



            // Clears the cut marks left on each polygon by a previous slice; the polygon pass sets
            // cut again only on polygons that are actually crossed. Null slots are skipped, and
            // polyIndexInArray is the index into ar_PolygonModelingAidInfos.
            foreach (Polygon poly in component.ar_Polys)
            {
                if (poly == null)
                    continue;
                component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cuts = null;
                component.ar_PolygonModelingAidInfos[poly.polyIndexInArray].cut = false;
            }

            // Screen positions are refreshed only when the screen-line filter will read them and
            // the plane came in world space. In sorting mode the arrays are used as they stand.
            if (!isForPolygonMultiCutPtsSorting && limitToScrLine)
            {
                component.UpdateVertexScreenPositionInfo();
            }

            // Vertices closer to the plane than this range are treated as lying on it. The range
            // is derived from the component's bounding radius, so it scales with the model.
            float snapRange = My3DUtil.GetSnapRange_Fine(component.boundingRadius);
            float snapRange2 = 2 * snapRange;

            // The scratch arrays are indexed by vertex, edge or polygon index, so each must match
            // the component's current array length. A missing or mismatched array, as after the
            // mesh changed size, is replaced by a fresh one.
            if (ar_VertexCutFlages == null || ar_VertexCutFlages.Length != component.ar_Vertexs.Length)
                ar_VertexCutFlages = new bool[component.ar_Vertexs.Length];
            if (ar_EdgeCutFlages == null || ar_EdgeCutFlages.Length != component.ar_Edges.Length)
                ar_EdgeCutFlages = new bool[component.ar_Edges.Length];
            if (ar_PolyCutFlages == null || ar_PolyCutFlages.Length != component.ar_Polys.Length)
                ar_PolyCutFlages = new bool[component.ar_Polys.Length];

            if (ar_VertPositions == null || ar_VertPositions.Length != component.ar_Vertexs.Length)
                ar_VertPositions = new float[component.ar_Vertexs.Length];

            if (ar_Vert_CutPts == null || ar_Vert_CutPts.Length != component.ar_Vertexs.Length)
                ar_Vert_CutPts = new CutPoint_New[component.ar_Vertexs.Length];
            if (ar_Edge_CutPts == null || ar_Edge_CutPts.Length != component.ar_Edges.Length)
                ar_Edge_CutPts = new CutPoint_New[component.ar_Edges.Length];

            // Reset before use, because reused arrays still hold the previous slice's flags and
            // cut points. Every later pass assumes false and null as the starting state.
            for (int vi = 0; vi < ar_VertexCutFlages.Length; ++vi)
                ar_VertexCutFlages[vi] = false;
            for (int ei = 0; ei < ar_EdgeCutFlages.Length; ++ei)
                ar_EdgeCutFlages[ei] = false;
            for (int pi = 0; pi < ar_PolyCutFlages.Length; ++pi)
                ar_PolyCutFlages[pi] = false;

            for (int i = 0; i < ar_Vert_CutPts.Length; ++i)
                ar_Vert_CutPts[i] = null;
            for (int i = 0; i < ar_Edge_CutPts.Length; ++i)
                ar_Edge_CutPts[i] = null;


            // Will collect every cut point created in this call, vertex ones first and then edge
            // ones. The route-building stages below work from this list.
            ArrayList closeArCutPointsOut = new ArrayList();


            // Broad phase: when a cell grid exists, only polygons in cells near the plane become
            // candidates. cellRange2 is 0.55 times one cell's diagonal. A cell counts when its
            // centre is closer to the plane than that, which covers any cell the plane passes
            // through. With steps of 1, 1 and 1 the diagonal is about 1.732 and the range about
            // 0.95.
            if (component.polygonCubicCellContainer2 != null && component.polygonCubicCellContainer2.polyCells != null)
            {
                float cellRange2 = 0.55f * (float)Math.Sqrt(component.polygonCubicCellContainer2.incX * component.polygonCubicCellContainer2.incX + component.polygonCubicCellContainer2.incY * component.polygonCubicCellContainer2.incY + component.polygonCubicCellContainer2.incZ * component.polygonCubicCellContainer2.incZ);

                // Cells are addressed as [x, y, z]. Empty cells and cells with no polygon list are
                // skipped before the distance test.
                int numX = component.polygonCubicCellContainer2.polyCells.GetLength(0);
                int numY = component.polygonCubicCellContainer2.polyCells.GetLength(1);
                int numZ = component.polygonCubicCellContainer2.polyCells.GetLength(2);

                for (int i = 0; i < numX; ++i)
                {
                    for (int j = 0; j < numY; ++j)
                    {
                        for (int k = 0; k < numZ; ++k)
                        {
                            if (component.polygonCubicCellContainer2.polyCells[i, j, k] == null)
                                continue;
                            if (component.polygonCubicCellContainer2.polyCells[i, j, k].polys == null)
                                continue;
                            if (Math.Abs(Vector3.Dot(component.polygonCubicCellContainer2.polyCells[i, j, k].vCenter - planePt, vX)) < cellRange2)
                            {



                                // Polygon indexes listed in the cell are marked in
                                // ar_PolyCutFlages. Because the test is Length < 1, with
                                // multithreading on the serial loop only runs for an empty list,
                                // where it does nothing; any non-empty list goes to the parallel
                                // branch. A polygon listed in several cells is simply marked
                                // again.
                                if (AbstractGraphicWindow.MultiThreadingDisabled || component.polygonCubicCellContainer2.polyCells[i, j, k].polys.Length < 1)
                                {
                                    for (int pca = 0; pca < component.polygonCubicCellContainer2.polyCells[i, j, k].polys.Length; ++pca)
                                        ar_PolyCutFlages[component.polygonCubicCellContainer2.polyCells[i, j, k].polys[pca]] = true;
                                }
                                else
                                {
                                    {
                                        int arLength = component.polygonCubicCellContainer2.polyCells[i, j, k].polys.Length;
                                        // Partitioner.Create(0, n) splits the index range into
                                        // chunks, and each task walks its chunk from Item1 up to,
                                        // but not including, Item2. Parallel.ForEach returns only
                                        // after every chunk is done, so the captured cell indexes
                                        // i, j and k do not change while the tasks read them.
                                        System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, arLength),
                                        (range, loopState) =>
                                        {
                                            int iterations = range.Item1;
                                            while (iterations < range.Item2)
                                            {
                                                ar_PolyCutFlages[component.polygonCubicCellContainer2.polyCells[i, j, k].polys[iterations]] = true;
                                                ++iterations;
                                            }
                                        });
                                    }

                                }

                            }
                        }
                    }
                }


                // Expands each candidate polygon to its vertices and edges, so that only those are
                // measured against the plane. The serial loop runs when multithreading is off or
                // there are no polygons.
                if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Polys.Length < 1)
                {
                    for (int poi = 0; poi < component.ar_Polys.Length; ++poi)
                    {
                        if (component.ar_Polys[poi] == null)
                            continue;
                        if (!ar_PolyCutFlages[poi])
                            continue;

                        // A polygon stores its first four vertex indexes in vertex0 to vertex3 and
                        // the rest in vertexsExtended, so slot i of 4 or more reads
                        // vertexsExtended[i - 4]. For a hexagon, slots 4 and 5 read entries 0 and
                        // 1.
                        for (int i = 0; i < component.ar_PolyVertexInfos[poi].numVertexs_XXX; ++i)
                        {
                            switch (i)
                            {
                                case 0:
                                    ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex0] = true;
                                    break;
                                case 1:
                                    ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex1] = true;
                                    break;
                                case 2:
                                    ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex2] = true;
                                    break;
                                case 3:
                                    ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex3] = true;
                                    break;
                                default:
                                    ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertexsExtended[i - 4]] = true;
                                    break;
                            }
                        }

                        // Edges follow the same layout: edge0 to edge3, then edgesExtended[i - 4]
                        // for the fifth edge onward.
                        for (int i = 0; i < component.ar_PolyEdgeInfos[poi].numEdges_XXX; ++i)
                        {
                            switch (i)
                            {
                                case 0:
                                    ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge0] = true;
                                    break;
                                case 1:
                                    ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge1] = true;
                                    break;
                                case 2:
                                    ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge2] = true;
                                    break;
                                case 3:
                                    ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge3] = true;
                                    break;
                                default:
                                    ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edgesExtended[i - 4]] = true;
                                    break;
                            }
                        }

                    }
                }
                else
                {
                    // Parallel form of the same expansion, over chunks of polygon indexes.
                    // Neighbouring polygons share vertices and edges, so several tasks may set the
                    // same flag, always to true.
                    int arLength = component.ar_Polys.Length;
                    System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, arLength),
                    (range, loopState) =>
                    {
                        int iterations = range.Item1;
                        while (iterations < range.Item2)
                        {
                            int poi = iterations;
                            // The index is advanced before any continue. Skipping a null or
                            // unmarked polygon therefore moves on to the next one instead of
                            // revisiting it.
                            ++iterations;

                            if (component.ar_Polys[poi] == null)
                                continue;
                            if (!ar_PolyCutFlages[poi])
                                continue;

                            for (int i = 0; i < component.ar_PolyVertexInfos[poi].numVertexs_XXX; ++i)
                            {
                                switch (i)
                                {
                                    case 0:
                                        ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex0] = true;
                                        break;
                                    case 1:
                                        ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex1] = true;
                                        break;
                                    case 2:
                                        ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex2] = true;
                                        break;
                                    case 3:
                                        ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertex3] = true;
                                        break;
                                    default:
                                        ar_VertexCutFlages[component.ar_PolyVertexInfos[poi].vertexsExtended[i - 4]] = true;
                                        break;
                                }
                            }

                            for (int i = 0; i < component.ar_PolyEdgeInfos[poi].numEdges_XXX; ++i)
                            {
                                switch (i)
                                {
                                    case 0:
                                        ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge0] = true;
                                        break;
                                    case 1:
                                        ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge1] = true;
                                        break;
                                    case 2:
                                        ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge2] = true;
                                        break;
                                    case 3:
                                        ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edge3] = true;
                                        break;
                                    default:
                                        ar_EdgeCutFlages[component.ar_PolyEdgeInfos[poi].edgesExtended[i - 4]] = true;
                                        break;
                                }
                            }

                        }
                    });

                }

                // The polygon flags have served to choose candidates and are cleared here. The
                // edge pass then sets them again only for polygons next to an actual cut.
                for (int i = 0; i < ar_PolyCutFlages.Length; ++i)
                    ar_PolyCutFlages[i] = false;

            }
            else
            {
                // Without a cell grid there is no broad phase: every vertex and edge is measured.
                // The polygon flags stay false from the reset above until the edge pass marks
                // them.
                for (int i = 0; i < ar_VertexCutFlages.Length; ++i)
                    ar_VertexCutFlages[i] = true;
                for (int i = 0; i < ar_EdgeCutFlages.Length; ++i)
                    ar_EdgeCutFlages[i] = true;
            }


            // Vertex pass. Each candidate vertex gets its signed distance stored in
            // ar_VertPositions for the edge pass. Within snapRange of the plane, the vertex itself
            // becomes a cut point and its flag stays true; otherwise the flag turns false. With
            // snapRange 0.01, a distance of 0.004 gives a vertex cut point and -0.3 gives none.
            // Afterwards, a true flag on a non-null vertex means it has a cut point.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Vertexs.Length < 1)
            {
                for (int vi = 0; vi < component.ar_Vertexs.Length; ++vi)
                {
                    if (component.ar_Vertexs[vi] == null)
                        continue;
                    if (!ar_VertexCutFlages[vi])
                        continue;

                    ar_VertPositions[vi] = Vector3.Dot(component.ar_VertexGeometryInfos[vi].vPos_XXX - planePt, vX);
                    if (Math.Abs(ar_VertPositions[vi]) < snapRange)
                    {
                        ar_VertexCutFlages[vi] = true;
                        CutPoint_New cp = new CutPoint_New();
                        cp.vertex = component.ar_Vertexs[vi];
                        ar_Vert_CutPts[vi] = cp;
                    }
                    else
                    {
                        ar_VertexCutFlages[vi] = false;
                    }
                }
            }
            else
            {
                int arLength = component.ar_Vertexs.Length;
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, arLength),
                    (u, loopStateVerts) =>
                    {
                        // The same test over chunks of vertex indexes; each task writes only the
                        // slots of its own vertices. The index is advanced first, so every
                        // continue moves on.
                        int iterations = u.Item1;
                        while (iterations < u.Item2)
                        {
                            int vi = iterations;
                            ++iterations;

                            if (component.ar_Vertexs[vi] == null)
                                continue;
                            if (!ar_VertexCutFlages[vi])
                                continue;

                            ar_VertPositions[vi] = Vector3.Dot(component.ar_VertexGeometryInfos[vi].vPos_XXX - planePt, vX);

                            if (Math.Abs(ar_VertPositions[vi]) < snapRange)
                            {
                                ar_VertexCutFlages[vi] = true;
                                CutPoint_New cp = new CutPoint_New();
                                cp.vertex = component.ar_Vertexs[vi];
                                ar_Vert_CutPts[vi] = cp;
                            }
                            else
                            {
                                ar_VertexCutFlages[vi] = false;
                            }

                        }
                    });
            }

            // Edge pass, which needs every vertex distance and vertex cut point from the pass
            // above. Only candidate edges are examined. Each one that touches the cut marks its
            // polygons for the polygon pass.
            if (AbstractGraphicWindow.MultiThreadingDisabled || component.ar_Edges.Length < 1)
            {
                for (int ei = 0; ei < component.ar_Edges.Length; ++ei)
                {
                    if (component.ar_Edges[ei] == null)
                        continue;
                    if (!ar_EdgeCutFlages[ei])
                        continue;

                    float pos1 = ar_VertPositions[component.ar_EdgeGeometryInfos[ei].vertA];
                    float pos2 = ar_VertPositions[component.ar_EdgeGeometryInfos[ei].vertB];

                    // An edge gets its own cut point only when neither end is already a cut point.
                    // A plane passing through a vertex therefore yields one cut point there, not
                    // one per edge meeting at it. When an end is a vertex cut point this block is
                    // skipped and the edge's flag stays true.
                    if (ar_Vert_CutPts[component.ar_EdgeGeometryInfos[ei].vertA] == null && ar_Vert_CutPts[component.ar_EdgeGeometryInfos[ei].vertB] == null)
                    {
                        // Opposite signs mean the ends lie on opposite sides of the plane. A
                        // negative product also means both distances are non-zero, so the
                        // denominator is positive. The crossing lies at fraction |pos1| / (|pos1|
                        // + |pos2|) along the edge from vertA: with pos1 = 0.2 and pos2 = -0.6 it
                        // is 0.2 / 0.8 = 0.25. A product of zero or more means no crossing and
                        // clears the flag.
                        if (pos1 * pos2 < 0)
                        {
                            ar_EdgeCutFlages[ei] = true;
                            float pos = Math.Abs(pos1) / (Math.Abs(pos1) + Math.Abs(pos2));
                            CutPoint_New cp = new CutPoint_New();
                            cp.edge = component.ar_Edges[ei];
                            cp.edgePosition = pos;
                            ar_Edge_CutPts[ei] = cp;
                        }
                        else
                        {
                            ar_EdgeCutFlages[ei] = false;

                        }
                    }

                    // An edge touches the cut if it has its own cut point or if either end is a
                    // cut vertex; -1 in vertA or vertB marks a missing end. The polygons on both
                    // sides of the edge, polyA and polyB, with -1 meaning none, are then marked
                    // for the polygon pass.
                    bool edgeHasAttachedCutPointsFlag = ar_EdgeCutFlages[ei];
                    if (!edgeHasAttachedCutPointsFlag)
                    {
                        if (component.ar_EdgeGeometryInfos[ei].vertA > -1 && ar_VertexCutFlages[component.ar_EdgeGeometryInfos[ei].vertA])
                            edgeHasAttachedCutPointsFlag = true;
                        else if (component.ar_EdgeGeometryInfos[ei].vertB > -1 && ar_VertexCutFlages[component.ar_EdgeGeometryInfos[ei].vertB])
                            edgeHasAttachedCutPointsFlag = true;
                    }
                    if (edgeHasAttachedCutPointsFlag)
                    {
                        if (component.ar_EdgeGeometryInfos[ei].polyA > -1)
                            ar_PolyCutFlages[component.ar_EdgeGeometryInfos[ei].polyA] = true;
                        if (component.ar_EdgeGeometryInfos[ei].polyB > -1)
                            ar_PolyCutFlages[component.ar_EdgeGeometryInfos[ei].polyB] = true;
                    }
                }
            }
            else
            {
                // Parallel form of the edge pass. Vertex flags and distances are only read here,
                // because the vertex pass has finished. Neighbouring edges may mark the same
                // polygon, always to true.
                int arLength = component.ar_Edges.Length;
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, arLength),
                    (u, loopStateEdges) =>
                    {
                        int iterations = u.Item1;
                        while (iterations < u.Item2)
                        {

                            int ei = iterations;
                            ++iterations;

                            if (component.ar_Edges[ei] == null)
                                continue;
                            if (!ar_EdgeCutFlages[ei])
                                continue;

                            float pos1 = ar_VertPositions[component.ar_EdgeGeometryInfos[ei].vertA];
                            float pos2 = ar_VertPositions[component.ar_EdgeGeometryInfos[ei].vertB];

                            if (ar_Vert_CutPts[component.ar_EdgeGeometryInfos[ei].vertA] == null && ar_Vert_CutPts[component.ar_EdgeGeometryInfos[ei].vertB] == null)
                            {
                                if (pos1 * pos2 < 0)
                                {
                                    ar_EdgeCutFlages[ei] = true;
                                    float pos = Math.Abs(pos1) / (Math.Abs(pos1) + Math.Abs(pos2));
                                    CutPoint_New cp = new CutPoint_New();
                                    cp.edge = component.ar_Edges[ei];
                                    cp.edgePosition = pos;
                                    ar_Edge_CutPts[ei] = cp;
                                }
                                else
                                {
                                    ar_EdgeCutFlages[ei] = false;

                                }
                            }

                            bool edgeHasAttachedCutPointsFlag = ar_EdgeCutFlages[ei];
                            if (!edgeHasAttachedCutPointsFlag)
                            { 
                                if (component.ar_EdgeGeometryInfos[ei].vertA > -1 && ar_VertexCutFlages[component.ar_EdgeGeometryInfos[ei].vertA])
                                    edgeHasAttachedCutPointsFlag = true;
                                else if (component.ar_EdgeGeometryInfos[ei].vertB > -1 && ar_VertexCutFlages[component.ar_EdgeGeometryInfos[ei].vertB])
                                    edgeHasAttachedCutPointsFlag = true;
                            }
                            if (edgeHasAttachedCutPointsFlag)
                            {
                                if (component.ar_EdgeGeometryInfos[ei].polyA > -1)
                                    ar_PolyCutFlages[component.ar_EdgeGeometryInfos[ei].polyA] = true;
                                if (component.ar_EdgeGeometryInfos[ei].polyB > -1)
                                    ar_PolyCutFlages[component.ar_EdgeGeometryInfos[ei].polyB] = true;
                            }

                        }
                    });
            }

            // Gathers the cut points in vertex index order, then in edge index order. This list
            // later decides which points lie on branch routes and which form plain chains.
            for (int ci = 0; ci < ar_Vert_CutPts.Length; ++ci)
            {
                if (ar_Vert_CutPts[ci] != null)
                {
                    closeArCutPointsOut.Add(ar_Vert_CutPts[ci]);
                }
            }
            for (int ci = 0; ci < ar_Edge_CutPts.Length; ++ci)
            {
                if (ar_Edge_CutPts[ci] != null)
                {
                    closeArCutPointsOut.Add(ar_Edge_CutPts[ci]);
                }
            }



            // Polygon pass: links the cut points found on each marked polygon. Hidden polygons are
            // skipped, so they add no links between cut points.
            int numPolys = component.ar_Polys.Length;
            if (AbstractGraphicWindow.MultiThreadingDisabled || numPolys < 1)              
            {
                for (int poi = 0; poi < numPolys; ++poi)
                {
                    if (component.ar_Polys[poi] == null)
                        continue;
                    if (!ar_PolyCutFlages[poi])
                        continue;

                    Polygon polyCut = ((Polygon)component.ar_Polys[poi]);
                    if (polyCut.hidden)
                        continue;

                    bool polyHasAttachedCutPointsFlag = false;
                    // With limitToScrLine, the cut is limited to polygons under the screen segment
                    // from scrPtA to scrPtB. A polygon qualifies when the screen projection of one
                    // of its edges crosses the segment. Failing that, it qualifies when one of its
                    // vertices with screen depth strictly between 0 and 1 lies on the segment
                    // within a tolerance of 2. Edges for which GetEdgeScreenPoints returns false
                    // are not counted.
                    if (limitToScrLine)
                    {
                        foreach (Edge edge in BasePolygon.GetEdgeArray(polyCut))
                        {
                            float p1X, p1Y, p2X, p2Y;
                            if (component.GetEdgeScreenPoints(edge, out p1X, out p1Y, out p2X, out p2Y) && My3DUtil.TwoLinesIntersect(new Vector2(p1X, p1Y), new Vector2(p2X, p2Y), scrPtA, scrPtB))
                            {
                                polyHasAttachedCutPointsFlag = true;
                                break;
                            }
                        }

                        if (!polyHasAttachedCutPointsFlag)
                        {
                            foreach (Vertex v in BasePolygon.GetVertexArray(polyCut))
                            {
                                if (ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] < 1 && My3DUtil.FindMouseOverLinePosition(new System.Drawing.PointF(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray], ar_VertexScrPresentInfosScrY[v.vertexIndexInArray]), new System.Drawing.PointF(scrPtA.X, scrPtA.Y), new System.Drawing.PointF(scrPtB.X, scrPtB.Y), 2, out float pos))
                                {
                                    polyHasAttachedCutPointsFlag = true;
                                    break;
                                }
                            }
                        }


                    }
                    else
                    {
                        polyHasAttachedCutPointsFlag = true;
                    }


                    if (polyHasAttachedCutPointsFlag)
                    {
                        // Marks the polygon as cut for the modelling aids before its cut points
                        // are linked.
                        component.ar_PolygonModelingAidInfos[poi].cut = true;

                        // Links every cut point on this polygon to every other one, vertex cut
                        // points first, then edge cut points. The first point waits in cp00 and
                        // the second is linked to cp00. Each later point is linked to cp00, cp01
                        // and every point kept in arFurtherCutPts. With three points A, B and C
                        // the links are A–B, then C–A and C–B. A polygon crossed at two points
                        // gets a single link.
                        int numCutPts = 0;
                        CutPoint_New cp00 = null;
                        CutPoint_New cp01 = null;
                        ArrayList arFurtherCutPts = null;

                        CutPoint_New cpX;
                        for (int e = 0; e < component.ar_PolyVertexInfos[poi].numVertexs_XXX; ++e)
                        {
                            cpX = null;
                            switch (e)
                            {
                                case 0:
                                    cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex0];
                                    break;
                                case 1:
                                    cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex1];
                                    break;
                                case 2:
                                    cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex2];
                                    break;
                                case 3:
                                    cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex3];
                                    break;
                                default:
                                    cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertexsExtended[e - 4]];
                                    break;
                            }

                            if (cpX != null)
                            {
                                numCutPts++;
                                if (cp00 == null)
                                {
                                    cp00 = cpX;
                                }
                                else if (cp01 == null)
                                {
                                    cp01 = cpX;
                                    cpX.SetAdjCutPoint(cp00);
                                    cp00.SetAdjCutPoint(cpX);
                                }
                                else
                                {
                                    cpX.SetAdjCutPoint(cp00);
                                    cp00.SetAdjCutPoint(cpX);
                                    cpX.SetAdjCutPoint(cp01);
                                    cp01.SetAdjCutPoint(cpX);
                                    if (arFurtherCutPts != null)
                                    {
                                        for (int i = 0; i < arFurtherCutPts.Count; ++i)
                                        {
                                            cpX.SetAdjCutPoint((CutPoint_New)arFurtherCutPts[i]);
                                            ((CutPoint_New)arFurtherCutPts[i]).SetAdjCutPoint(cpX);
                                        }
                                    }
                                    if (arFurtherCutPts == null)
                                        arFurtherCutPts = new ArrayList();
                                    arFurtherCutPts.Add(cpX);
                                }
                            }
                        }

                        // Edge cut points join the same clique as the vertex cut points above, so
                        // a polygon's edge and vertex cut points link to each other. A cut point
                        // on an edge shared by two polygons is linked inside both, which chains
                        // the segments of neighbouring polygons together.
                        for (int e = 0; e < component.ar_PolyEdgeInfos[poi].numEdges_XXX; ++e)
                        {
                            cpX = null;
                            switch (e)
                            {
                                case 0:
                                    cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge0];
                                    break;
                                case 1:
                                    cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge1];
                                    break;
                                case 2:
                                    cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge2];
                                    break;
                                case 3:
                                    cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge3];
                                    break;
                                default:
                                    cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edgesExtended[e - 4]];
                                    break;
                            }

                            if (cpX != null)
                            {
                                numCutPts++;
                                if (cp00 == null)
                                {
                                    cp00 = cpX;
                                }
                                else if (cp01 == null)
                                {
                                    cp01 = cpX;
                                    cpX.SetAdjCutPoint(cp00);
                                    cp00.SetAdjCutPoint(cpX);
                                }
                                else
                                {
                                    cpX.SetAdjCutPoint(cp00);
                                    cp00.SetAdjCutPoint(cpX);
                                    cpX.SetAdjCutPoint(cp01);
                                    cp01.SetAdjCutPoint(cpX);
                                    if (arFurtherCutPts != null)
                                    {
                                        for (int i = 0; i < arFurtherCutPts.Count; ++i)
                                        {
                                            cpX.SetAdjCutPoint((CutPoint_New)arFurtherCutPts[i]);
                                            ((CutPoint_New)arFurtherCutPts[i]).SetAdjCutPoint(cpX);
                                        }
                                    }
                                    if (arFurtherCutPts == null)
                                        arFurtherCutPts = new ArrayList();
                                    arFurtherCutPts.Add(cpX);
                                }
                            }

                        }

                    }

                }
            }
            else
            {
                // Parallel form of the polygon pass, over chunks of polygon indexes. cp00, cp01
                // and arFurtherCutPts are declared inside the loop body, so each polygon starts
                // its own clique.
                int arLength = numPolys;
                System.Collections.ArrayList[] arPolyCutPts = new ArrayList[numPolys];
                System.Threading.Tasks.Parallel.ForEach(System.Collections.Concurrent.Partitioner.Create(0, arLength),
                    (u, loopStateEdges) =>
                    {
                        int iterations = u.Item1;
                        while (iterations < u.Item2)
                        {
                            int poi = iterations;
                            // The index is advanced first, so skipped polygons do not stall the
                            // chunk.
                            ++iterations;
                            if (component.ar_Polys[poi] == null)
                                continue;
                            if (!ar_PolyCutFlages[poi])
                                continue;

                            Polygon polyCut = ((Polygon)component.ar_Polys[poi]);
                            if (polyCut.hidden)
                                continue;

                            bool polyHasAttachedCutPointsFlag = false;
                            if (limitToScrLine)
                            {
                                foreach (Edge edge in BasePolygon.GetEdgeArray(polyCut))
                                {
                                    if (component.GetEdgeScreenPoints(edge, out float p1X, out float p1Y, out float p2X, out float p2Y) && My3DUtil.TwoLinesIntersect(new Vector2(p1X, p1Y), new Vector2(p2X, p2Y), scrPtA, scrPtB))
                                    {
                                        polyHasAttachedCutPointsFlag = true;
                                        break;
                                    }
                                }

                                if (!polyHasAttachedCutPointsFlag)
                                {
                                    foreach (Vertex v in BasePolygon.GetVertexArray(polyCut))
                                    {
                                        if (ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] > 0 && ar_VertexScrPresentInfosScrZ[v.vertexIndexInArray] < 1 && My3DUtil.FindMouseOverLinePosition(new System.Drawing.PointF(ar_VertexScrPresentInfosScrX[v.vertexIndexInArray], ar_VertexScrPresentInfosScrY[v.vertexIndexInArray]), new System.Drawing.PointF(scrPtA.X, scrPtA.Y), new System.Drawing.PointF(scrPtB.X, scrPtB.Y), 2, out float pos))
                                        {
                                            polyHasAttachedCutPointsFlag = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                polyHasAttachedCutPointsFlag = true;
                            }

                            if (polyHasAttachedCutPointsFlag)
                            {
                                component.ar_PolygonModelingAidInfos[poi].cut = true;

                                int numCutPts = 0;
                                CutPoint_New cp00 = null;
                                CutPoint_New cp01 = null;
                                ArrayList arFurtherCutPts = null;

                                CutPoint_New cpX;
                                for (int e = 0; e < component.ar_PolyVertexInfos[poi].numVertexs_XXX; ++e)
                                {
                                    cpX = null;
                                    switch (e)
                                    {
                                        case 0:
                                            cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex0];
                                            break;
                                        case 1:
                                            cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex1];
                                            break;
                                        case 2:
                                            cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex2];
                                            break;
                                        case 3:
                                            cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertex3];
                                            break;
                                        default:
                                            cpX = ar_Vert_CutPts[component.ar_PolyVertexInfos[poi].vertexsExtended[e - 4]];
                                            break;
                                    }

                                    if (cpX != null)
                                    {
                                        numCutPts++;
                                        if (cp00 == null)
                                        {
                                            cp00 = cpX;
                                        }
                                        else if (cp01 == null)
                                        {
                                            cp01 = cpX;
                                            cpX.SetAdjCutPoint(cp00);
                                            cp00.SetAdjCutPoint(cpX);
                                        }
                                        else
                                        {
                                            cpX.SetAdjCutPoint(cp00);
                                            cp00.SetAdjCutPoint(cpX);
                                            cpX.SetAdjCutPoint(cp01);
                                            cp01.SetAdjCutPoint(cpX);
                                            if (arFurtherCutPts != null)
                                            {
                                                for (int i = 0; i < arFurtherCutPts.Count; ++i)
                                                {
                                                    cpX.SetAdjCutPoint((CutPoint_New)arFurtherCutPts[i]);
                                                    ((CutPoint_New)arFurtherCutPts[i]).SetAdjCutPoint(cpX);
                                                }
                                            }
                                            if (arFurtherCutPts == null)
                                                arFurtherCutPts = new ArrayList();
                                            arFurtherCutPts.Add(cpX);
                                        }
                                    }
                                }

                                for (int e = 0; e < component.ar_PolyEdgeInfos[poi].numEdges_XXX; ++e)
                                {
                                    cpX = null;
                                    switch (e)
                                    {
                                        case 0:
                                            cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge0];
                                            break;
                                        case 1:
                                            cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge1];
                                            break;
                                        case 2:
                                            cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge2];
                                            break;
                                        case 3:
                                            cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edge3];
                                            break;
                                        default:
                                            cpX = ar_Edge_CutPts[component.ar_PolyEdgeInfos[poi].edgesExtended[e - 4]];
                                            break;
                                    }

                                    if (cpX != null)
                                    {
                                        numCutPts++;
                                        if (cp00 == null)
                                        {
                                            cp00 = cpX;
                                        }
                                        else if (cp01 == null)
                                        {
                                            cp01 = cpX;
                                            cpX.SetAdjCutPoint(cp00);
                                            cp00.SetAdjCutPoint(cpX);
                                        }
                                        else
                                        {
                                            cpX.SetAdjCutPoint(cp00);
                                            cp00.SetAdjCutPoint(cpX);
                                            cpX.SetAdjCutPoint(cp01);
                                            cp01.SetAdjCutPoint(cpX);
                                            if (arFurtherCutPts != null)
                                            {
                                                for (int i = 0; i < arFurtherCutPts.Count; ++i)
                                                {
                                                    cpX.SetAdjCutPoint((CutPoint_New)arFurtherCutPts[i]);
                                                    ((CutPoint_New)arFurtherCutPts[i]).SetAdjCutPoint(cpX);
                                                }
                                            }
                                            if (arFurtherCutPts == null)
                                                arFurtherCutPts = new ArrayList();
                                            arFurtherCutPts.Add(cpX);
                                        }
                                    }

                                }

                            }
                        }
                    });

                for (int poi = 0; poi < component.ar_Polys.Length; ++poi)
                {
                    if (arPolyCutPts[poi] != null)
                    {
                        if (isForPolygonMultiCutPtsSorting)
                            return;
                        SortPolygonAdjCutPoints(component.ar_Polys[poi], arPolyCutPts[poi], planePt, planeNormal);
                    }
                }
            }

            // sorting
            ArrayList arCutPtsConnectings = new ArrayList();
            // Cut points with more than two neighbours are branch points where routes split. They
            // become the starting joints for the branch-route stage; a plain chain point has at
            // most two neighbours.
            foreach (CutPoint_New cp in closeArCutPointsOut)
            {
                if (cp.numAdjPts > 2)
                    arCutPtsConnectings.Add(cp);
            }
            // generalFlag1 marks branch points not yet reached. Each round takes the first
            // still-marked one and grows the joints reachable from it with
            // GrowCutRouteFromCutJointNew_New. It adds those joints to arCutJoints and unmarks
            // each joint's cut point, so a branch point reached from an earlier one starts no
            // round of its own. The loop ends when no branch point is still marked.
            ArrayList arCutJoints = new ArrayList();
            foreach (object _cp in arCutPtsConnectings)
            {
                ((CutPoint_New)_cp).generalFlag1 = true;
            }
            while (true)
            {
                CutPoint_New cp = null;
                foreach (CutPoint_New _cp in arCutPtsConnectings)
                {
                    if (_cp.generalFlag1)
                    {
                        cp = _cp;
                        break;
                    }
                }
                if (cp == null)
                    break;

                ArrayList arCutJoints2 = new ArrayList();
                GrowCutRouteFromCutJointNew_New(cp, null, arCutJoints2, true);
                foreach (CutJoint_New _cj in arCutJoints2)
                {
                    arCutJoints.Add(_cj);
                    _cj.cutPoint.generalFlag1 = false;
                }
            }
            // addedToCutRoute is cleared on every cut point before the route joining below uses it
            // as a scratch mark.
            foreach (object _cp in closeArCutPointsOut)
            {
                ((CutPoint_New)_cp).addedToCutRoute = false;
            }
            // Separates points that are not reached from any branch. All cut points start marked,
            // then every point on a route attached to a joint's cut point is unmarked. A cut point
            // keeps its routes as cutRoute0 followed by cutRoutes_Extended, hence index i - 1 for
            // i of 1 or more.
            foreach (object _cp in closeArCutPointsOut)
            {
                ((CutPoint_New)_cp).generalFlag = true;
            }
            foreach (CutJoint_New cj in arCutJoints)
            {
                for (int i = 0; i < cj.cutPoint.numCutRoutes; ++i)
                {
                    CutRoute_New mcutRoute = null;
                    if (i == 0)
                    {
                        mcutRoute = cj.cutPoint.cutRoute0;
                    }
                    else
                    {
                        mcutRoute = (CutRoute_New)cj.cutPoint.cutRoutes_Extended[i - 1];
                    }
                    foreach (object _cp in mcutRoute.cutPoints)
                    {
                        ((CutPoint_New)_cp).generalFlag = false;
                    }
                }
            }

            // Points left marked lie off every branch route. They are handled as simple chains and
            // loops after the branch routes are written.
            ArrayList arCutPointsToCheck = new ArrayList();
            foreach (CutPoint_New cp in closeArCutPointsOut)
            {
                if (cp.generalFlag)
                    arCutPointsToCheck.Add(cp);
            }

            // Groups the joints into connected sets by breadth-first search over routes. flag1
            // means not yet placed in any set, and flag means already queued. Each route leads to
            // the joints at its two ends, cutJointA and cutJointB, which are queued once each.
            // Every list added to arCutPoints_To_be_Used holds one connected set, starting with
            // the joint that seeded it.
            ArrayList arCutPoints_To_be_Used = new ArrayList();
            foreach (object _cj in arCutJoints)
            {
                ((CutJoint_New)_cj).flag1 = true;
            }
            while (true)
            {
                CutJoint_New cj = null;
                foreach (CutJoint_New _cj in arCutJoints)
                {
                    if (_cj.flag1)
                    {
                        cj = _cj;
                        break;
                    }
                }
                if (cj == null)
                    break;

                ArrayList arCutJointsToBeUsed = new ArrayList();
                arCutPoints_To_be_Used.Add(arCutJointsToBeUsed);

                ArrayList arCutJoints2 = new ArrayList();
                arCutJoints2.Add(cj);
                cj.flag = true;
                while (arCutJoints2.Count > 0)
                {
                    foreach (CutJoint_New cjX in arCutJoints2)
                    {
                        cjX.flag1 = false;
                        arCutJointsToBeUsed.Add(cjX);
                    }

                    ArrayList arCutJoints3 = new ArrayList();
                    foreach (CutJoint_New cjX in arCutJoints2)
                    {
                        for (int i = 0; i < cjX.cutPoint.numCutRoutes; ++i)
                        {
                            CutRoute_New cutRoute = null;
                            if (i == 0)
                            {
                                cutRoute = cjX.cutPoint.cutRoute0;
                            }
                            else
                            {
                                cutRoute = (CutRoute_New)cjX.cutPoint.cutRoutes_Extended[i - 1];
                            }

                            if (cutRoute.cutJointA != null)
                            {
                                if (!cutRoute.cutJointA.flag)
                                {
                                    arCutJoints3.Add(cutRoute.cutJointA);
                                    cutRoute.cutJointA.flag = true;
                                }

                            }
                            if (cutRoute.cutJointB != null)
                            {
                                if (!cutRoute.cutJointB.flag)
                                {
                                    arCutJoints3.Add(cutRoute.cutJointB);
                                    cutRoute.cutJointB.flag = true;
                                }

                            }
                        }
                    }
                    // The joints found in this round become the next frontier. The search stops
                    // when a round finds no joint that is not already queued.
                    arCutJoints2 = arCutJoints3;
                }
            }

            // Builds output for each connected set of joints. Routes are grown from the cut point
            // of the set's first joint into arCutRoutes, with cutRoute0 as the first route.
            foreach (ArrayList arCutJointsToBeUsed in arCutPoints_To_be_Used)
            {
                ArrayList arCutRoutes = new ArrayList();
                CutRoute_New cutRoute0 = new CutRoute_New();
                arCutRoutes.Add(cutRoute0);

                CutPoint_New cp1 = ((CutJoint_New)arCutJointsToBeUsed[0]).cutPoint;
                CutPoint_New cpX = null;

                GrowCutRouteNew_New(cp1, null, true, true, cutRoute0, arCutRoutes, false, ref cpX, true, true);

                // Joins pairs of routes that start at the same cut point into one longer route.
                // Only the longest joined candidate is kept, in slot 0 of falseArCutRoutes.
                ArrayList falseArCutRoutes = new ArrayList();
                for (int i = 0; i < arCutRoutes.Count; ++i)
                {
                    CutRoute_New cutRouteAA = (CutRoute_New)arCutRoutes[i];

                    bool falseFlg = false;
                    for (int j = i + 1; j < arCutRoutes.Count; ++j)
                    {
                        CutRoute_New cutRouteBB = (CutRoute_New)arCutRoutes[j];

                        // The lists hold objects, so start points are compared as references: only
                        // the very same cut point matches.
                        if (cutRouteAA.cutPoints[0] == cutRouteBB.cutPoints[0])
                        {
                            // The joined length is both counts minus one, since the shared start
                            // appears once. A pair is tried only when there is no candidate yet,
                            // or when it would be longer than the one in slot 0.
                            if (falseArCutRoutes.Count == 0 || cutRouteAA.cutPoints.Count + cutRouteBB.cutPoints.Count - 1 > ((CutRoute_New)falseArCutRoutes[0]).cutPoints.Count)
                            {
                                // Overlap test: AA's points are unmarked, then BB's are marked.
                                // Any AA point other than the shared start that is still marked
                                // also lies on BB, and the pair is rejected.
                                foreach (object cp10 in cutRouteAA.cutPoints)
                                {
                                    ((CutPoint_New)cp10).addedToCutRoute = false;

                                }
                                foreach (object cp10 in cutRouteBB.cutPoints)
                                {
                                    ((CutPoint_New)cp10).addedToCutRoute = true;

                                }

                                bool failedFlag = false;
                                foreach (CutPoint_New cp10 in cutRouteAA.cutPoints)
                                {
                                    if (cp10 != cutRouteBB.cutPoints[0] && cp10.addedToCutRoute)
                                    { failedFlag = true; break; }
                                }
                                // The joined route runs backwards along BB, leaving out its start,
                                // and then forwards along AA. With AA = [P, Q, R] and BB = [P, S,
                                // T] it becomes [T, S, P, Q, R], five points, 3 + 3 - 1. It takes
                                // over slot 0, and the point list of the route it replaces is
                                // emptied first.
                                if (!failedFlag)
                                {
                                    ArrayList arCutPts = new ArrayList();
                                    for (int k = cutRouteBB.cutPoints.Count - 1; k > 0; --k)
                                    {
                                        arCutPts.Add(cutRouteBB.cutPoints[k]);
                                    }
                                    foreach (CutPoint_New cp10 in cutRouteAA.cutPoints)
                                    {
                                        arCutPts.Add(cp10);
                                    }
                                    CutRoute_New cutRouteM = new CutRoute_New();
                                    cutRouteM.cutPoints = arCutPts;
                                    if (falseArCutRoutes.Count == 0)
                                    {
                                        falseArCutRoutes.Add(cutRouteM);
                                    }
                                    else
                                    {
                                        ((CutRoute_New)falseArCutRoutes[0]).cutPoints.Clear();
                                        falseArCutRoutes[0] = cutRouteM;
                                    }
                                    falseFlg = true;
                                }




                            }
                        }
                    }
                    // A route that joined with no later route is kept whole. One that did join is
                    // represented by the joined candidate instead.
                    if (!falseFlg)
                    {
                        falseArCutRoutes.Add(cutRouteAA);
                    }

                }

                // Picks the route with the most cut points; length here is a point count, not a
                // distance. The strict comparison keeps the first route on a tie, and if every
                // route is empty nothing is chosen.
                CutRoute_New cutRoute1 = null;
                float maxLen = 0;
                CutRoute_New cutRouteAA2 = null;
                CutRoute_New cutRouteBB2 = null;
                CutRoute_New cutRouteCC2 = null;
                foreach (CutRoute_New cutRoute in falseArCutRoutes)
                {
                    float length = cutRoute.cutPoints.Count;
                    if (maxLen < length)
                    {
                        maxLen = length;
                        cutRoute1 = cutRoute;
                    }

                }

                ArrayList arCutRoutes2 = new ArrayList();
                if (cutRoute1 != null)
                    arCutRoutes2.Add(cutRoute1);
                if (cutRouteAA2 != null)
                    arCutRoutes2.Add(cutRouteAA2);
                if (cutRouteBB2 != null)
                    arCutRoutes2.Add(cutRouteBB2);
                if (cutRouteCC2 != null)
                    arCutRoutes2.Add(cutRouteCC2);
                foreach (CutRoute_New cutRoute1X in arCutRoutes2)
                {
                    // Only a route with at least two cut points can form a line.
                    if (cutRoute1X.cutPoints.Count >= 2)
                    {
                        // Collects the route's positions in order. A route already closed whose
                        // last point repeats its first stops one short, so the closing point is
                        // not listed twice.
                        ArrayList arPoints1 = new ArrayList();
                        for (int i = 0; i < cutRoute1X.cutPoints.Count; ++i)
                        {
                            if (cutRoute1X.closed && i == cutRoute1X.cutPoints.Count - 1 && cutRoute1X.cutPoints[0] == cutRoute1X.cutPoints[i])
                                break;
                            CutPoint_New cp2 = (CutPoint_New)cutRoute1X.cutPoints[i];


                            arPoints1.Add(CutPoint_New.GetPosition(cp2));


                        }

                        // Decides whether the route is closed, trying each test only while it is
                        // still open. The tests are: the first point is a neighbour of the last;
                        // the last is a neighbour of the first; either end reaches the other
                        // through one intermediate neighbour. A point's neighbours are adjCp0,
                        // adjCp1 and then adjCutPts_Extended, hence index i - 2.
                        if (arPoints1.Count > 1)
                        {
                            CutPoint_New cutPointFirst = (CutPoint_New)cutRoute1X.cutPoints[0];
                            CutPoint_New cutPointLast = (CutPoint_New)cutRoute1X.cutPoints[cutRoute1X.cutPoints.Count - 1];

                            if (cutPointFirst.numAdjPts > 0)
                            {
                                CutPoint_New cutPoint = cutPointFirst;
                                for (int i = 0; i < cutPoint.numAdjPts; ++i)
                                {
                                    CutPoint_New pt;
                                    switch (i)
                                    {
                                        case 0:
                                            pt = cutPoint.adjCp0;
                                            break;
                                        case 1:
                                            pt = cutPoint.adjCp1;
                                            break;
                                        default:
                                            pt =(CutPoint_New)cutPoint.adjCutPts_Extended[i - 2];
                                            break;
                                    }
                                    if (pt == cutPointLast)
                                    {
                                        cutRoute1X.closed = true;
                                        break;
                                    }
                                }
                            }
                            if (cutRoute1X.closed == false && cutPointLast.numAdjPts > 0)
                            {
                                CutPoint_New cutPoint = cutPointLast;
                                for (int i = 0; i < cutPoint.numAdjPts; ++i)
                                {
                                    CutPoint_New pt;
                                    switch (i)
                                    {
                                        case 0:
                                            pt = cutPoint.adjCp0;
                                            break;
                                        case 1:
                                            pt = cutPoint.adjCp1;
                                            break;
                                        default:
                                            pt = (CutPoint_New)cutPoint.adjCutPts_Extended[i - 2];
                                            break;
                                    }
                                    if (pt == cutPointFirst)
                                    {
                                        cutRoute1X.closed = true;
                                        break;
                                    }
                                }
                            }
                            // Two-step test from the first point: if a neighbour of the first
                            // point has the last point among its own neighbours, the route is
                            // closed.
                            if (cutRoute1X.closed == false && cutPointFirst.numAdjPts > 0)
                            {
                                CutPoint_New cutPoint = cutPointFirst;
                                for (int i = 0; i < cutPoint.numAdjPts; ++i)
                                {
                                    CutPoint_New adjCutPoint;
                                    switch (i)
                                    {
                                        case 0:
                                            adjCutPoint = cutPoint.adjCp0;
                                            break;
                                        case 1:
                                            adjCutPoint = cutPoint.adjCp1;
                                            break;
                                        default:
                                            adjCutPoint = (CutPoint_New)cutPoint.adjCutPts_Extended[i - 2];
                                            break;
                                    }

                                    if (adjCutPoint.numAdjPts > 0)
                                    {
                                        for (int k = 0; k < adjCutPoint.numAdjPts; ++k)
                                        {
                                            CutPoint_New adjCutPoint2;
                                            switch (k)
                                            {
                                                case 0:
                                                    adjCutPoint2 = adjCutPoint.adjCp0;
                                                    break;
                                                case 1:
                                                    adjCutPoint2 = adjCutPoint.adjCp1;
                                                    break;
                                                default:
                                                    adjCutPoint2 = (CutPoint_New)adjCutPoint.adjCutPts_Extended[k - 2];
                                                    break;
                                            }

                                            if (adjCutPoint2 == cutPointLast)
                                            {
                                                cutRoute1X.closed = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (cutRoute1X.closed)
                                        break;
                                }
                            }

                            // The same two-step test from the last point back to the first.
                            if (cutRoute1X.closed == false && cutPointLast.numAdjPts > 0)
                            {
                                CutPoint_New cutPoint = cutPointLast;
                                for (int i = 0; i < cutPoint.numAdjPts; ++i)
                                {
                                    CutPoint_New adjCutPoint;
                                    switch (i)
                                    {
                                        case 0:
                                            adjCutPoint = cutPoint.adjCp0;
                                            break;
                                        case 1:
                                            adjCutPoint = cutPoint.adjCp1;
                                            break;
                                        default:
                                            adjCutPoint = (CutPoint_New)cutPoint.adjCutPts_Extended[i - 2];
                                            break;
                                    }

                                    if (adjCutPoint.numAdjPts > 0)
                                    {
                                        for (int k = 0; k < adjCutPoint.numAdjPts; ++k)
                                        {
                                            CutPoint_New adjCutPoint2;
                                            switch (k)
                                            {
                                                case 0:
                                                    adjCutPoint2 = adjCutPoint.adjCp0;
                                                    break;
                                                case 1:
                                                    adjCutPoint2 = adjCutPoint.adjCp1;
                                                    break;
                                                default:
                                                    adjCutPoint2 = (CutPoint_New)adjCutPoint.adjCutPts_Extended[k - 2];
                                                    break;
                                            }

                                            if (adjCutPoint2 == cutPointFirst)
                                            {
                                                cutRoute1X.closed = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (cutRoute1X.closed)
                                        break;
                                }
                            }

                            // Last fallback: a route whose ends are closer than a tenth of its
                            // polyline length counts as closed. The length is summed over
                            // consecutive point positions. With segments totalling 5.0 and ends
                            // 0.3 apart, 0.3 < 0.5 and the route is closed, while ends 0.6 apart
                            // leave it open.
                            if (cutRoute1X.closed == false)
                            {
                                float edgeLength = 0;
                                for (int i = 0; i < cutRoute1X.cutPoints.Count - 1; ++i)
                                {
                                    SlimDX.Vector3 v0 = CutPoint_New.GetPosition((CutPoint_New)cutRoute1X.cutPoints[i]);
                                    SlimDX.Vector3 v1 = CutPoint_New.GetPosition((CutPoint_New)cutRoute1X.cutPoints[i + 1]);
                                    edgeLength += (v0 - v1).Length();
                                }
                                SlimDX.Vector3 v000 = CutPoint_New.GetPosition((CutPoint_New)cutRoute1X.cutPoints[0]);
                                SlimDX.Vector3 v001 = CutPoint_New.GetPosition((CutPoint_New)cutRoute1X.cutPoints[cutRoute1X.cutPoints.Count - 1]);
                                if ((v000 - v001).Length() < edgeLength / 10)
                                {
                                    cutRoute1X.closed = true;
                                }
                            }


                            // The three outputs are appended together, so index k in each
                            // describes the same route. A route found closed by the tests above
                            // keeps every position already listed.
                            arPoints.Add(arPoints1);
                            arCloseFlags.Add(cutRoute1X.closed);


                            cutRoutesOut.Add(cutRoute1X);

                        }

                    }
                }
            } 

            // Plain-chain stage for cut points off every branch route. generalFlag1 marks points
            // not yet placed. Each round takes the first marked point, builds the route through it
            // and unmarks the route's points, so each chain or loop is built once.
            ArrayList arCutPts_To_be_Used_XXX = new ArrayList();
            foreach (object _cp in arCutPointsToCheck)
            {
                ((CutPoint_New)_cp).generalFlag1 = true;
            }

            while (arCutPointsToCheck.Count > 0)
            {
                CutPoint_New cp = null;
                foreach (CutPoint_New _cp in arCutPointsToCheck)
                {
                    if (_cp.generalFlag1)
                    {
                        cp = _cp;
                        break;
                    }
                }
                if (cp == null)
                    break;

                // A point with no neighbours, or one flagged isLoopCut, forms no route here and is
                // only unmarked.
                if (cp.numAdjPts == 0 || cp.isLoopCut)
                {
                    cp.generalFlag1 = false;
                }
                else if (cp.numAdjPts == 1)
                {
                    // A single neighbour means the point ends an open chain, so one growth from it
                    // walks along that chain.
                    CutRoute_New cutRouteNew = new CutRoute_New();
                    ArrayList cutRouts = new ArrayList();
                    CutPoint_New cpX = null;
                    GrowCutRouteNew_New(cp, null, true, true, cutRouteNew, cutRouts, false, ref cpX, true, true);
                    arCutPts_To_be_Used_XXX.Add(cutRouteNew);
                    foreach (object _cp in cutRouteNew.cutPoints)
                    {
                        ((CutPoint_New)_cp).generalFlag1 = false;
                    }
                }
                else if (cp.numAdjPts == 2)
                {
                    // Two neighbours put the point inside a chain or on a loop, and the route
                    // first grows towards adjCp0. If that closes the route, the start point is
                    // appended again so the list ends where it began. Otherwise a second growth
                    // towards adjCp1, with the third argument false, adds the other side to the
                    // same route.
                    CutRoute_New cutRouteNew = new CutRoute_New();
                    ArrayList cutRouts = new ArrayList();
                    CutPoint_New cpX = null;
                    GrowCutRouteNew_New(cp, cp.adjCp0, true, true, cutRouteNew, cutRouts, false, ref cpX, true, true);
                    if (cutRouteNew.closed == false)
                        GrowCutRouteNew_New(cp, cp.adjCp1, false, true, cutRouteNew, cutRouts, false, ref cpX, true, true);
                    else
                        cutRouteNew.cutPoints.Add(cutRouteNew.cutPoints[0]);
                    arCutPts_To_be_Used_XXX.Add(cutRouteNew);
                    foreach (object _cp in cutRouteNew.cutPoints)
                    {
                        ((CutPoint_New)_cp).generalFlag1 = false;
                    }
                }
            }

            foreach (CutRoute_New cutRoute in arCutPts_To_be_Used_XXX)
            {
                // Positions of the chain in order. A closed route's last entry is dropped, since
                // the closing branch above repeats the start point at the end.
                ArrayList arPoints1 = new ArrayList();
                for (int i = 0; i < cutRoute.cutPoints.Count; ++i)
                {
                    if (cutRoute.closed && i == cutRoute.cutPoints.Count - 1)
                        break;
                    CutPoint_New cp2 = (CutPoint_New)cutRoute.cutPoints[i];
                    arPoints1.Add(CutPoint_New.GetPosition(cp2));
                }
                bool partOfSimulatedCloseRouteFlag = false;
                // A route is left out of the output when any consecutive pair of its points shares
                // a hidden polygon. Pairs that share no polygon do not count.
                for(int i=0; i<cutRoute.cutPoints.Count-1; ++i)
                {
                    CutPoint_New cp0X = (CutPoint_New)cutRoute.cutPoints[i];
                    CutPoint_New cp1X = (CutPoint_New)cutRoute.cutPoints[i+1];
                    ArrayList arCommon_Polygons_XXX1 = CutPoint_New.GetCommonPolygonsBtw2CutPoints(cp0X, cp1X);
                    if (arCommon_Polygons_XXX1.Count > 0)
                    {
                        bool allPolysAreVisible = true;
                        foreach (Polygon polyX in arCommon_Polygons_XXX1)
                        {
                            if (polyX.hidden)
                            {
                                allPolysAreVisible = false;
                                break;
                            }
                        }
                        if (!allPolysAreVisible)
                        {
                            partOfSimulatedCloseRouteFlag = true;
                            break;
                        }
                    }
                }

                // An open route needs at least two positions, and a closed one needs at least
                // three, the fewest that enclose an area. As with the branch routes, the three
                // outputs grow together at the same index.
                if ((!cutRoute.closed && arPoints1.Count > 1) || (cutRoute.closed && arPoints1.Count > 2))
                {
                    if (!partOfSimulatedCloseRouteFlag)
                    { 
                        arPoints.Add(arPoints1);
                        arCloseFlags.Add(cutRoute.closed);


                        cutRoutesOut.Add(cutRoute);
                    }
                }
            } 
        }




    }
}


#pragma warning restore 1591
