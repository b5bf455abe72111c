/*
 * Splits one polygon of a mesh component into smaller polygons and returns the pieces it has
 * finished with. OptimizePolygon first works through a worklist that cuts any polygon whose vertex
 * loop passes the same position twice, within the snap range, by adding an edge between the two
 * matching vertices. It then runs rounds over the remaining polygons. Each polygon is projected
 * onto its own plane and either settled by OptimizePolyTriangleFace or outlined as a GDI+ Region
 * and handed to Util.DivideNGon. Pieces that still need work go to the next round.
 * OptimizePolygon_Old runs only the projection and divide stage, on a single polygon.
 */
using System;


using System.Windows.Forms;

using System.Drawing;

using SlimDX;

using System.Collections;


using DevExpress.XtraEditors;



namespace LanlaNor.AnimationDesign
{
    public partial class Util
    {

        /// <summary>
        /// Returns an ArrayList of Polygon objects, which may include a polygon left unchanged.
        /// hasChanges is only ever set to true here and never cleared, so the caller must
        /// initialise it. When targetEdges &gt; 2, any piece with more than targetEdges edges is
        /// sent to another round. mustDivide, subobjectExpandAmount and isFlatPoly are passed on to
        /// DivideNGon, and makeSureNoConcavePt goes to OptimizePolyTriangleFace.
        /// </summary>
        private static ArrayList OptimizePolygon(
  Polygon pIn,
  int targetEdges,
  bool makeSureNoConcavePt,
  bool mustDivide,
  int subobjectExpandAmount,
  bool isFlatPoly,
  ref bool hasChanges)
        {
            ArrayList willBeReturnedPolygonList = new ArrayList();



            pIn.GetVertexArray();

            pIn.GetEdgeArray();



            //we are going to support arbitrary mesh now

            ArrayList nonSingleShapePolyList = new ArrayList();//I am calling non-single shape poly is arbitrary poly.



            //Divide the arbitrary shaped polygon into several smaller polygons first

            {

                // Every vertex position in the first stage is read from this component's
                // ar_VertexGeometryInfos through each vertex's vertexIndexInArray, so the cast
                // requires pIn.component to be a Component.
                Component c = (Component)pIn.component;
                // not yet-reach target  

                ArrayList workingPolyArray = new ArrayList();



                // Worklist for the first stage: each round checks the current polygons, and the
                // halves of every cut are checked again next round, since one loop can contain
                // several repeated positions.
                workingPolyArray.Add(pIn);



                while (workingPolyArray.Count > 0)
                {

                    ArrayList new_workingPolyArray = new ArrayList();



                    foreach (Polygon p in workingPolyArray)
                    {

                        bool polyIsSingleShape = true;



                        BaseVertex[] va = p.GetVertexArray();



                        // For each vertex i, j runs from 2 to n-3, so the compared vertex is at
                        // least two steps ahead and three behind. With n=6 and i=0, only indices 2
                        // and 3 are tested. Polygons with four or fewer vertices never enter the
                        // inner loop.
                        for (int i = 0; i < va.Length; i++)//if can add vertex
                        {

                            Vertex va_0 = (Vertex)va[i];



                            for (int j = 2; j < va.Length - 2; j++)//try to find vertex occured twice
                            {

                                Vertex va_1 = (Vertex)va[(j + i) % va.Length];



                                // The match is a per-axis box test, where each of |dx|, |dy| and
                                // |dz| must be under generalSnapRange, rather than a Euclidean
                                // distance.
                                if (Math.Abs(c.ar_VertexGeometryInfos[va_0.vertexIndexInArray].vPos_XXX.X -

                                  c.ar_VertexGeometryInfos[va_1.vertexIndexInArray].vPos_XXX.X) < My3DUtil.generalSnapRange
                                 &&
                                    Math.Abs(c.ar_VertexGeometryInfos[va_0.vertexIndexInArray].vPos_XXX.Y -

                                    c.ar_VertexGeometryInfos[va_1.vertexIndexInArray].vPos_XXX.Y) < My3DUtil.generalSnapRange
                                     &&
                                        Math.Abs(c.ar_VertexGeometryInfos[va_0.vertexIndexInArray].vPos_XXX.Z -

                                        c.ar_VertexGeometryInfos[va_1.vertexIndexInArray].vPos_XXX.Z) < My3DUtil.generalSnapRange)


                                {
                                    //break this arbitrary shaped ploy into two different poly.

                                    Edge outEdge;

                                    Edge inEdge;

                                    Vertex outVertex0;

                                    Polygon addedPoly;
                                    Polygon polyA;

                                    Polygon polyB;



                                    //Add edge to break it.

                                    CreateAnEdgeBtwTwoVertices(c, p, va_0, va_1, false, out outEdge,
                                        out inEdge,

                                        out outVertex0,

                                        out addedPoly, out polyA, out polyB);





                                    // Only the two halves go on, and p is dropped from the
                                    // worklist. The break here and the check below stop the scan
                                    // of p, because va was read before the cut.
                                    new_workingPolyArray.Add(polyA);

                                    new_workingPolyArray.Add(polyB);



                                    hasChanges = true;

                                    polyIsSingleShape = false;

                                    break;
                                }
                            }



                            if (polyIsSingleShape == false)

                                break;
                        }



                        // Polygons with no repeated position move on to the second stage.
                        if (polyIsSingleShape == true)

                        {
                            nonSingleShapePolyList.Add(p);

                        }
                    }





                    // Once a round makes no cut, this list is empty and the first stage ends.
                    workingPolyArray = new_workingPolyArray;

                }
            }



            // Then process the single shape poly:

            float nonzerofactor = 1000f;

            // 0.000001 × 1000 = 0.001. This is a minimum edge length measured in the flat
            // coordinates below, which are scaled so the longer side spans 1000.
            float k_add_vertex_minDistance2 = 0.000001f * nonzerofactor;

            // Cosine of Curve.AngleThreshold plus half a degree, with the angle capped at 179.9
            // degrees. Below, a vertex whose cosine is under this value has an angle wider than
            // the threshold, meaning it is close to a straight line.
            float k_MaxCost_add_vertex2 = (float)Math.Cos(Math.Min(Geometry.DegreeToRadian(179.9f),

                Curve.AngleThreshold + Geometry.DegreeToRadian(0.5f)));



            // Each round works on the pieces queued by the previous one. Before dividing, if free
            // polygon slots in ar_Polys are fewer than four per queued polygon, the component
            // grows by at least 100 in the last two counts, and that growth counts as a change.
            while (nonSingleShapePolyList.Count > 0)
            {

                //only divide them if the remaining array space is enough

                if (pIn.component.ar_Polys.Length - pIn.component.lastPolyIndex < 4 * nonSingleShapePolyList.Count)

                {
                    ((Component)pIn.component).AllocateNewGeometryInMemory(0, Math.Max(100, subobjectExpandAmount),

                        Math.Max(100, subobjectExpandAmount));
                    hasChanges = true;
                }

                // Pieces that need another round.
                ArrayList new_nonSingleShape = new ArrayList();



                foreach (Polygon p in nonSingleShapePolyList)
                {

                    // Triangles are passed through untouched unless targetEdges > 2.
                    if (p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX > 3 || targetEdges > 2)

                    {
                        // region and referenceMatrix stay null unless every check below passes,
                        // and a null region returns p unchanged.
                        Region region = null;

                        ReferenceMatrix referenceMatrix = null;



                        Vector3 n = p.GetPolygonNormalBaseOnArea();

                        Vector3 polyCenter = p.GetPolygonBoundingCenter();



                        // A zero normal marks a degenerate polygon, which is returned as is.
                        if (n != Vector3.Zero)
                        {

                            bool justUnite = false;

                            // These start true, so when isFlatPoly is false
                            // OptimizePolyTriangleFace is not called and the condition below
                            // always holds.
                            bool poly_ClearPolyDataBasedofVertexPosition = true;//Which we use as the trigger to do "divide".

                            bool updatePolyBasedOnInspectLater = false;

                            if (isFlatPoly)
                            {

                                OptimizePolyTriangleFace(p, true, true, makeSureNoConcavePt, out justUnite,

                                    out poly_ClearPolyDataBasedofVertexPosition, out updatePolyBasedOnInspectLater);





                            }



                            // Projection is done if the face check asked for it, or if the polygon
                            // still has more edges than the target.
                            if (justUnite || poly_ClearPolyDataBasedofVertexPosition ||

                             updatePolyBasedOnInspectLater ||
                             (targetEdges > 2 && p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX > targetEdges))
                            {
                                // The matrix takes n as its X axis and the bounding centre as its
                                // translation. Once inverted, it maps world points so the centre
                                // sits at the origin, and only Y and Z are kept as in-plane
                                // coordinates.
                                Matrix breakMatrix = My3DUtil.BuildMatrixFromXAxis(n);

                                breakMatrix.M41 = polyCenter.X;

                                breakMatrix.M42 = polyCenter.Y;

                                breakMatrix.M43 = polyCenter.Z;





                                //rotate the triangle to align with the z axis:



                                Matrix anotherBkMatrix = breakMatrix;

                                // anotherBkMatrix keeps the uninverted local-to-world form, which
                                // referenceMatrix needs later.
                                breakMatrix = Matrix.Invert(breakMatrix);





                                BaseVertex[] vertexList = p.GetVertexArray();

                                PointF[] va = new PointF[vertexList.Length];



                                // The bounds start at opposite extremes so that the first vertex
                                // sets all four.
                                float tMin = float.MaxValue;



                                float uMin = float.MaxValue;



                                float tMax = float.MinValue;



                                float uMax = float.MinValue;



                                for (int i = 0; i < va.Length; i++)
                                {

                                    BaseVertex v = vertexList[i];

                                    Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;

                                    Vector3 pt = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, pos.Z), breakMatrix);



                                    // The local Y and Z become the 2D point, and the coordinate
                                    // along the normal is discarded.
                                    va[i].X = pt.Y;

                                    va[i].Y = pt.Z;



                                    if (tMin > pt.Y)
                                        tMin = pt.Y;

                                    if (uMin > pt.Z)
                                        uMin = pt.Z;



                                    if (tMax < pt.Y)
                                        tMax = pt.Y;

                                    if (uMax < pt.Z)
                                        uMax = pt.Z;

                                }



                                //Original Size, all edges x 1000:

                                float width = (tMax - tMin);

                                float height = (uMax - uMin);



                                //So we ignore factor of non-uniform properly here:

                                float maxNumber = Math.Max(width, height);

                                // area_XTimes scales both axes by the same amount so the longer
                                // side becomes 1000. The per-axis factors stretch each side to
                                // 1000 on its own. For width 2 and height 0.5, these give 500, 500
                                // and 2000.
                                float area_XTimes = nonzerofactor / maxNumber;



                                float factor_1000_x = nonzerofactor / width;

                                float factor_1000_y = nonzerofactor / height;



                                // Slivers thinner than the snap range on either axis are rejected.
                                // The NaN and infinity checks catch factors produced by zero or
                                // invalid extents.
                                if (Math.Min(width, height) > My3DUtil.generalSnapRange &&
                                    !float.IsNaN(factor_1000_x) && !float.IsInfinity(factor_1000_x) &&
                                    !float.IsNaN(factor_1000_y) && !float.IsInfinity(factor_1000_y))

                                {
                                    bool addflat_bySimpleDetectionFromEdge_Method = false;

                                    if (isFlatPoly && justUnite == false)

                                    {

                                        // The shape test only applies when the polygon is already
                                        // within the edge target.
                                        if (targetEdges <= 2 || p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX <= targetEdges)
                                        {

                                            // Uniform scaling keeps angles true, unlike the
                                            // per-axis factors. Z is left at zero, so the cross
                                            // products below point along Z only.
                                            Vector3[] flatPoints = new Vector3[va.Length];

                                            Vector3[] faceNormals = new Vector3[va.Length];



                                            for (int i = 0; i < flatPoints.Length; i++)
                                            {

                                                flatPoints[i].X = va[i].X * area_XTimes;

                                                flatPoints[i].Y = va[i].Y * area_XTimes;

                                            }





                                            bool testEdgeToAddNewVertex_planeUnitePossibility = true;

                                            float edgeCollimationRatio_Least = float.MaxValue;

                                            Vector3 parrallelFacePlaneNormal = Vector3.Zero;



                                            for (int i = 0; i < flatPoints.Length; i++)

                                            {

                                                // Neighbour indices wrap, so the first vertex's
                                                // previous one is the last.
                                                int prev_i = (flatPoints.Length + i - 1) % flatPoints.Length;



                                                int next_i = (i + 1) % flatPoints.Length;





                                                Vector3 f0 = flatPoints[prev_i];

                                                Vector3 f1 = flatPoints[i];

                                                Vector3 f2 = flatPoints[next_i];



                                                float d0 = (f0 - f1).Length();

                                                float d2 = (f2 - f1).Length();



                                                // A vertex is skipped if either adjacent edge is
                                                // under 0.001 scaled units, or if the shorter edge
                                                // is at most 1% of the longer. Skipped vertices keep
                                                // a zero entry in faceNormals.
                                                if (d0 > k_add_vertex_minDistance2 && d2 > k_add_vertex_minDistance2 &&

                               Math.Min(d0, d2) / Math.Max(d0, d2) > 0.01f)
                                                {
                                                    Vector3 v0 = f1 - f0;

                                                    v0 = My3DUtil.NormalizeVector3(v0);

                                                    Vector3 v1 = f1 - f2;

                                                    v1 = My3DUtil.NormalizeVector3(v1);



                                                    // Both vectors point into f1 from its neighbours.
                                                    // The sign of their cross product's Z gives the turn
                                                    // direction at f1.
                                                    faceNormals[i] = Vector3.Cross(v1, v0);

                                                    if (v0 == Vector3.Zero || v1 == Vector3.Zero)
                                                    {

                                                        //Do nothing, this one is so minor to cause problem.

                                                    }
                                                    else
                                                    {

                                                        float cos_angle = Vector3.Dot(v0, v1);





                                                        // A vertex angle wider than the threshold makes the
                                                        // whole polygon fail this quick test.
                                                        if (cos_angle < k_MaxCost_add_vertex2)
                                                        {

                                                            testEdgeToAddNewVertex_planeUnitePossibility = false;

                                                            break;

                                                        }

                                                        else

                                                        {

                                                            // The reference normal comes from the vertex whose
                                                            // |cos| is smallest, meaning its angle is nearest 90
                                                            // degrees and its cross product least likely to be
                                                            // near zero.
                                                            float uncollimateVal = Math.Abs(cos_angle);

                                                            if (edgeCollimationRatio_Least > uncollimateVal)
                                                            {

                                                                edgeCollimationRatio_Least = Math.Abs(uncollimateVal);



                                                                parrallelFacePlaneNormal = faceNormals[i];

                                                            }



                                                        }

                                                    }



                                                }

                                            }



                                            if (testEdgeToAddNewVertex_planeUnitePossibility && parrallelFacePlaneNormal != Vector3.Zero)
                                            {

                                                for (int i = 0; i < faceNormals.Length; i++)
                                                {

                                                    // Every vertex must turn the same way as the
                                                    // reference. Zero normals from skipped vertices give
                                                    // a dot of 0, which does not fail the test.
                                                    if (Vector3.Dot(parrallelFacePlaneNormal, faceNormals[i]) < 0)
                                                    {

                                                        testEdgeToAddNewVertex_planeUnitePossibility = false;

                                                        break;

                                                    }

                                                }





                                                if (testEdgeToAddNewVertex_planeUnitePossibility)

                                                {

                                                    // The polygon is convex with no near-straight
                                                    // vertex, so the simple face optimisation is used
                                                    // instead of division.
                                                    addflat_bySimpleDetectionFromEdge_Method = true;

                                                }


                                            }
                                        }




                                    }



                                    if (addflat_bySimpleDetectionFromEdge_Method == true)
                                    {

                                        OptimizePolyTriangleFace(p);

                                        hasChanges = true;

                                    }

                                    else

                                    {

                                        bool testNew_planeFaceUningPossibility = true;

                                        bool testNew_ConcavePossibility = true;

                                        // The fuller face check runs only on polygons with fewer
                                        // than 20 vertices that are within the edge target.
                                        if (p.component.ar_PolyVertexInfos[p.polyIndexInArray].numVertexs_XXX < 20)//Only measure relative small faces
                                        {
                                            if (targetEdges <= 2 || p.component.ar_PolyEdgeInfos[p.polyIndexInArray].numEdges_XXX <= targetEdges)
                                            {
                                                // A true result means the face was handled and no
                                                // region is built.
                                                if (OptimizePolyTriangleFace(p, true,

                                                    out testNew_planeFaceUningPossibility, out testNew_ConcavePossibility))

                                                {

                                                    addflat_bySimpleDetectionFromEdge_Method = true;

                                                    hasChanges = true;

                                                }
                                            }
                                        }

                                        if (addflat_bySimpleDetectionFromEdge_Method == false)
                                        {

                                            // The per-axis stretch fits the outline into roughly a
                                            // 1000 by 1000 box, giving the Region integer-friendly
                                            // scale on both axes.
                                            for (int i = 0; i < va.Length; i++)
                                            {

                                                va[i].X *= factor_1000_x;

                                                va[i].Y *= factor_1000_y;

                                            }





                                            // Every point is marked as a line point, so the path
                                            // is one closed polygon outline. The path is disposed
                                            // once the Region has been built from it.
                                            byte[] vaTypes = new byte[va.Length];

                                            byte bt = (byte)System.Drawing.Drawing2D.PathPointType.Line;

                                            for (int i = 0; i < vaTypes.Length; i++)
                                                vaTypes[i] = bt;

                                            using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath(va, vaTypes))
                                                region = new Region(gp);

                                            // The product maps scaled 2D points back to local
                                            // coordinates and then to world coordinates. Its
                                            // inverse therefore maps world positions into the same
                                            // scaled frame as the region.
                                            referenceMatrix = new ReferenceMatrix(

                                                Matrix.Invert(

                                                Matrix.Scaling(1, 1.0f / factor_1000_x, 1.0f / factor_1000_y) *

                                                anotherBkMatrix));

                                        }



                                    }

                                }
                            }
                        }



                        if (region == null)

                        {
                            willBeReturnedPolygonList.Add(p);
                        }

                        else

                        {
                            // targetEdges > 2 is passed as the flag that tells DivideNGon a target
                            // applies.
                            ArrayList resultLists = Util.DivideNGon((Component)p.component, p,

                                (targetEdges > 2),

                                mustDivide,

                                region,

                                referenceMatrix,

                                subobjectExpandAmount,

                                isFlatPoly,

                                ref hasChanges);



                            if (resultLists.Count > 0)
                            {
                                foreach (Polygon rp in resultLists)
                                {
                                    // Once the side thread is cancelled, every remaining piece is
                                    // returned as is. Nothing more is queued, so the loop ends.
                                    if (AbstractGraphicWindow.IsSideProcessThreadCancelled == true)
                                    {
                                        willBeReturnedPolygonList.Add(rp);

                                    }
                                    else if (
            (targetEdges > 2 && rp.component.ar_PolyEdgeInfos[rp.polyIndexInArray].numEdges_XXX > targetEdges))

                                    {
                                        //For simplfying Cross section cut and keep cases

                                        new_nonSingleShape.Add(rp);

                                    }

                                    else

                                    {

                                        bool testNew_planeFaceUningPossibility = true;

                                        bool testNew_ConcavePossibility = true;



                                        // Pieces over 120 vertices skip the face check through
                                        // short-circuiting and are treated as a failed check,
                                        // leaving both flags true.
                                        if (rp.component.ar_PolyVertexInfos[rp.polyIndexInArray].numVertexs_XXX > 120 ||

                                            OptimizePolyTriangleFace(rp, true,

                                            out testNew_planeFaceUningPossibility, out testNew_ConcavePossibility) == false)

                                        {

                                            // A failed piece is queued again only if the check
                                            // still reports a possible merge or concavity and it
                                            // has more than three edges. Otherwise it is returned.
                                            if ((testNew_planeFaceUningPossibility == true ||
                                                testNew_ConcavePossibility == true) &&
                                                (rp.component.ar_PolyEdgeInfos[rp.polyIndexInArray].numEdges_XXX > 3))

                                            {

                                                new_nonSingleShape.Add(rp);



                                            }
                                            else

                                            {

                                                willBeReturnedPolygonList.Add(rp);

                                            }

                                        }

                                        else

                                        {
                                            willBeReturnedPolygonList.Add(rp);

                                        }



                                    }
                                }
                            }
                            else

                            {
                                // An empty result from DivideNGon returns p unchanged.
                                willBeReturnedPolygonList.Add(p);//willBeReturnedPolygonList does not necessarily need to return yet!!!

                            }

                            // The region belongs to this polygon alone and is disposed once its
                            // pieces are sorted.
                            region.Dispose();

                        }

                    }
                    else

                    {
                        willBeReturnedPolygonList.Add(p);//Perhaps, you would like to do SplitEgdes for polyIndex? NO! That is overkill!

                    }

                }



                // The loop ends in the first round that queues nothing.
                nonSingleShapePolyList = new_nonSingleShape;

            }



            return willBeReturnedPolygonList;


        }



        /// <summary>
        /// Same projection and region building as the second stage above. It runs only on polygons
        /// with more than three edges and has no edge target, no coincident-vertex cut and no
        /// memory growth. The region and matrix are built once from p and reused for every piece.
        /// </summary>
        private static ArrayList OptimizePolygon_Old(Polygon p, bool mustDivide)

        {
            ArrayList willBeReturnedPolygonList = new ArrayList();



            if (p.NumPolyEdges_XXX() > 3)

            {
                Region region = null;

                ReferenceMatrix referenceMatrix = null;



                Vector3 n = p.GetPolygonNormalBaseOnArea();

                Vector3 polyCenter = p.GetPolygonBoundingCenter();



                if (n != Vector3.Zero)

                {
                    Matrix breakMatrix = My3DUtil.BuildMatrixFromXAxis(n);



                    breakMatrix.M41 = polyCenter.X;

                    breakMatrix.M42 = polyCenter.Y;

                    breakMatrix.M43 = polyCenter.Z;





                    //rotate the triangle to align with the z axis:



                    Matrix anotherBkMatrix = breakMatrix;

                    breakMatrix = Matrix.Invert(breakMatrix);





                    BaseVertex[] vertexList = p.GetVertexArray();

                    PointF[] va = new PointF[vertexList.Length];



                    float tMin = float.MaxValue;



                    float uMin = float.MaxValue;



                    float tMax = float.MinValue;



                    float uMax = float.MinValue;



                    for (int i = 0; i < va.Length; i++)
                    {

                        BaseVertex v = vertexList[i];

                        Vector3 pos = v.component.ar_VertexGeometryInfos[v.vertexIndexInArray].vPos_XXX;

                        Vector3 pt = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, pos.Z), breakMatrix);



                        va[i] = new PointF(pt.Y, pt.Z);



                        if (tMin > pt.Y)
                            tMin = pt.Y;

                        if (uMin > pt.Z)
                            uMin = pt.Z;



                        if (tMax < pt.Y)
                            tMax = pt.Y;

                        if (uMax < pt.Z)
                            uMax = pt.Z;

                    }



                    //Original Size, all edges x 1000:

                    float width = (tMax - tMin);

                    float height = (uMax - uMin);



                    //So we ignore factor of non-uniform properly here:

                    float maxNumber = Math.Max(width, height);

                    float area_OriTimes = 1000f / maxNumber;//We adjust (scale up) by the max number 1000

                    float factor_1000_x = 1000f / width;

                    float factor_1000_y = 1000f / height;



                    if (Math.Min(width, height) > My3DUtil.generalSnapRange &&
                        !float.IsNaN(factor_1000_x) && !float.IsInfinity(factor_1000_x) &&
                        !float.IsNaN(factor_1000_y) && !float.IsInfinity(factor_1000_y))

                    {

                        for (int i = 0; i < va.Length; i++)

                        {

                            va[i].X *= factor_1000_x;

                            va[i].Y *= factor_1000_y;

                        }





                        byte[] vaTypes = new byte[va.Length];

                        byte bt = (byte)System.Drawing.Drawing2D.PathPointType.Line;

                        for (int i = 0; i < vaTypes.Length; i++)
                            vaTypes[i] = bt;





                        using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath(va, vaTypes))
                            region = new Region(gp);



                        referenceMatrix = new ReferenceMatrix(

                               Matrix.Invert(

                                Matrix.Scaling(1, 1.0f / factor_1000_x, 1.0f / factor_1000_y)

                                * anotherBkMatrix)
                                );

                    }

                }



                if (region == null)
                {

                    willBeReturnedPolygonList.Add(p);

                }

                else

                {
                    ArrayList poly = new ArrayList();

                    poly.Add(p);



                    while (poly.Count > 0)

                    {
                        ArrayList new_poly = new ArrayList();



                        foreach (Polygon np in poly)

                        {
                            bool hasChanges = false;



                            // Each piece np is divided against the region taken from the whole of
                            // p. hasChanges is local and its value is discarded.
                            ArrayList result =

                                Util.DivideNGon((Component)p.component, np, true, mustDivide, region, referenceMatrix, 0, false, ref hasChanges);



                            if (result.Count > 0)
                            {
                                foreach (Polygon rp in result)
                                {
                                    bool planeFaceUningPossibility;

                                    bool concavePossibility;

                                    // A piece that fails the face check is divided again only if a
                                    // merge or concavity is still possible and it has more than
                                    // three edges.
                                    if (OptimizePolyTriangleFace(rp, true, out planeFaceUningPossibility, out concavePossibility) == false)

                                    {
                                        if ((planeFaceUningPossibility || concavePossibility) && rp.NumPolyEdges_XXX() > 3)

                                        {
                                            new_poly.Add(rp);

                                        }
                                        else

                                        {
                                            willBeReturnedPolygonList.Add(rp);

                                        }


                                    }

                                    else

                                    {
                                        willBeReturnedPolygonList.Add(rp);

                                    }
                                }

                                // continue skips the line below, so a piece that was divided is
                                // never returned itself.
                                continue;
                            }

                            // An empty result means np could not be divided, so it is returned as
                            // is.
                            willBeReturnedPolygonList.Add(np);

                        }

                        poly = new_poly;
                    }



                    region.Dispose();

                }



            }

            else

            {
                willBeReturnedPolygonList.Add(p);

            }
            return willBeReturnedPolygonList;
        }
    }
}
